/*
 * Drives the custom editors without a user: their button and closing handlers are called directly
 * or by reflection, and ModalCloser instances catch the message boxes and close the modal forms
 * they open. The tests cover duplicate keys in CollectionForm, required fields in MailForm, the
 * catalog rule of the connection dialog, and OK versus Cancel in a custom settings form.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Data.ConnectionUI;
using Xunit;
using ZENMETRA.Common.Types.Settings.Globals;
using ZENMETRA.Platform.Desktop.Editors;
using ZENMETRA.Services.Settings.ControlPanel.Forms;
using ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomElements;

namespace ZENMETRA.Services.Settings.ControlPanel.Tests
{
    /// <summary>
    /// Item type for the collection test; Name is the property given to CollectionForm as the key
    /// to keep unique.
    /// </summary>
    public class User
    {
        public string Name { get; set; }
        public string Role { get; set; }
    }

    /// <summary>The custom editors and their dialogs.</summary>
    public class EditorTests
    {
        /// <summary>
        /// Invokes the non-public OnBrowseButtonClick as a click on the element's browse button
        /// would, which opens the element's settings form modally.
        /// </summary>
        private static void Browse(object element)
        {
            element.GetType().GetMethod("OnBrowseButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(element, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void CollectionFormRefusesDuplicateKeysAndGivesTheEditedCollection()
        {
            var users = new List<User> { new User { Name = "ann" }, new User { Name = "bob" } };
            using (var form = new CollectionForm(users, true, "Name"))
            {
                // Add appends a third item at index 2 of editItems, after copies of "ann" and
                // "bob"; the test then gives it the name "ann".
                form.btnAdd_Click(null, EventArgs.Empty);
                ((User)form.editItems[2]).Name = "ann";
                using (var closer = new ModalCloser())
                {
                    // Two items named "ann" should make OK show a message naming the duplicate and
                    // leave the form open.
                    form.btnOk_Click(null, EventArgs.Empty);
                    Assert.Contains(closer.Texts, t => t.Contains("'ann'"));
                }
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                ((User)form.editItems[2]).Name = "cid";
                // After renaming the new item to "cid" the keys are unique and OK is accepted.
                form.btnOk_Click(null, EventArgs.Empty);
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(new[] { "ann", "bob", "cid" }, ((List<User>)form.Instance).ConvertAll(u => u.Name));
                // The edits went into a new list given back by Instance, so the list passed in
                // still holds its two users.
                Assert.Equal(2, users.Count);
            }
        }

        [Fact]
        public void CollectionFormEditsSimpleItemsAndChecksTheirValues()
        {
            // With an empty key name the items themselves, here strings, are compared for
            // duplicates.
            using (var form = new CollectionForm(new[] { "x" }, true, string.Empty))
            {
                form.btnAdd_Click(null, EventArgs.Empty);
                using (new ModalCloser())
                {
                    form.btnOk_Click(null, EventArgs.Empty); // "" is new, no duplicate
                }
                // Instance comes back as an array, the same kind of collection that was passed in.
                Assert.Equal(new[] { "x", string.Empty }, (string[])form.Instance);
            }
        }

        [Fact]
        public void MailFormNamesTheMissingFieldAndOpenRelayNeedsNoAccount()
        {
            // No UserName or Password is set, so the first check fails and its message names the
            // user field.
            var settings = new MailSettings { From = "a@b.c", ServerAddress = "smtp.b.c", PortNumber = 25 };
            using (var form = new MailForm(settings))
            using (var closer = new ModalCloser())
            {
                Assert.False(form.CheckInputs());
                Assert.Contains(closer.Texts, t => t.Contains("User"));
                // An open relay needs no account, so the same settings now pass.
                form.chkOpenRelay.Checked = true;
                Assert.True(form.CheckInputs());
                // A server address of only a space counts as missing.
                form.txtServerAddress.Text = " ";
                Assert.False(form.CheckInputs());
                // GetSettings still carries the open relay choice after the inputs stopped
                // passing.
                Assert.True(form.GetSettings().OpenRelay);
            }
        }

        [Fact]
        public void ConnectionStringIsShownWithoutPasswordAndSqlNeedsACatalog()
        {
            // Value drops the Password part and keeps the other parts in their order.
            var element = new ConnectionStringElement { ConnectionString = "Data Source=db;Password=secret;User ID=sa" };
            Assert.Equal("Data Source=db;User ID=sa", element.Value);

            var dialog = ConnectionStringEditorHelper.GetDialogForm("Data Source=db", true);
            dialog.SelectedDataSource = DataSource.SqlDataSource;
            dialog.DialogResult = DialogResult.OK;
            // Starts with Cancel false; the handler sets it to true to keep the dialog open.
            var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
            var handler = typeof(ConnectionStringElement).GetMethod("dialog_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance);
            using (var closer = new ModalCloser())
            {
                // An SQL source without Initial Catalog is expected to cancel the close and show a
                // message.
                handler.Invoke(element, new object[] { dialog, closing });
                Assert.True(closing.Cancel);
                Assert.NotEmpty(closer.Texts);
            }
            dialog.ConnectionString = "Data Source=db;Initial Catalog=x";
            closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
            // Called outside any ModalCloser, so with a catalog present the handler is expected to
            // show no message and let the dialog close.
            handler.Invoke(element, new object[] { dialog, closing });
            Assert.False(closing.Cancel);
        }

        [Fact]
        public void CustomSettingsFormKeepsTheTextOnOkAndDropsItOnCancel()
        {
            // Settings starts as "old", so the Cancel run below can show that it is left
            // unchanged.
            var element = new GenericCustomSettingsElement(typeof(RichTextBoxForm), "{}") { Settings = "old" };
            // Stands in for a user who types two lines and presses OK, so the line break must
            // reach Settings as it was typed.
            Action<Form> type = f =>
            {
                f.Controls["radTextBox1"].Text = "line 1" + Environment.NewLine + "line 2";
                ((Button)f.Controls["btnOk"]).PerformClick();
            };
            // Text typed before a Cancel close must be dropped, leaving Settings at "old".
            using (new ModalCloser(DialogResult.Cancel, f => f is RichTextBoxForm, f => f.Controls["radTextBox1"].Text = "dropped"))
            {
                Browse(element);
            }
            Assert.Equal("old", element.Settings);
            using (new ModalCloser(DialogResult.OK, f => f is RichTextBoxForm, type))
            {
                Browse(element);
            }
            Assert.Equal("line 1" + Environment.NewLine + "line 2", element.Settings);
        }
    }
}
