using ZENMETRA.Common.Utils.Extensions;
using Microsoft.Data.ConnectionUI;
using System;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using ZENMETRA.Platform.Desktop.Editors;
using ZENMETRA.Services.Settings.ControlPanel.Resources;

namespace ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomElements
{
    /// <summary>
    /// Browse element that holds a database connection string and displays it with password entries
    /// removed. Setting ConnectionString refreshes the displayed Value, and the Delete key clears
    /// both. The browse button opens the data connection dialog. For SQL Server, that dialog
    /// refuses to close with OK until a database is chosen. The accepted string has its Unicode
    /// flags stripped before it is stored.
    /// </summary>
    public class ConnectionStringElement : RadBrowseEditorElement
    {
        /// <summary>
        /// Holds the real connection string; the base Value carries only the masked copy for
        /// display.
        /// </summary>
        string _connectionString = string.Empty;
        public ConnectionStringElement()
            : base()
        {
            this.KeyUp += new KeyEventHandler(ConnectionStringElement_KeyUp);
        }

        void ConnectionStringElement_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    // Assigning through the property also blanks the displayed text via SetValue.
                    ConnectionString = String.Empty;
                    break;
            }
        }

        public string ConnectionString
        {
            get
            {
                return _connectionString;
            }
            set
            {
                _connectionString = value;
                SetValue();
            }
        }

        internal static string GetConnectionStringWithoutPassword(string connectionString)
        {
            if (connectionString.NotAssigned())
            {
                return connectionString;
            }

            // Splits on semicolons and drops empty pieces, then keeps parts that do not start with
            // "password" in any letter case; e.g. "Data Source=db;Password=x;User ID=u" becomes
            // "Data Source=db;User ID=u".
            string[] words = connectionString.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

            return String.Join(";", words.Where(p => !p.ToLowerInvariant().StartsWith("password")));
        }

        protected override void OnBrowseButtonClick(EventArgs e)
        {
            ChangeConnectionString();
        }

        private void ChangeConnectionString()
        {
            DataConnectionDialog dialog = ConnectionStringEditorHelper.GetDialogForm(ConnectionString, true);
            dialog.FormClosing += new FormClosingEventHandler(dialog_FormClosing);
            // A cancelled dialog leaves the stored string unchanged; the dialog is disposed after
            // either result.
            if (DataConnectionDialog.Show(dialog) == DialogResult.OK)
            {
                ConnectionString = ReplaceUnicode(dialog.ConnectionString);
            }
            dialog.Dispose();
        }

        void dialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            DataConnectionDialog dialog = (DataConnectionDialog)sender;
            string connectionString = dialog.ConnectionString;

            if (dialog.DialogResult == DialogResult.OK)
            {
                if (dialog.SelectedDataSource == DataSource.SqlDataSource)
                {
                    // Only these two capitalizations of the Initial Catalog keyword are checked;
                    // cancelling the close keeps the dialog open so the user can pick a database.
                    if (!connectionString.Contains("initial catalog") && !connectionString.Contains("Initial Catalog"))
                    {
                        RadMessageBox.Show(dialog, ContentEnum.SelectDatabase.Translate(), ContentEnum.Error.Translate(), MessageBoxButtons.OK, RadMessageIcon.Error);
                        e.Cancel = true;
                    }
                }
            }
        }

        private string ReplaceUnicode(String ConnectionInfo)
        {
            return ConnectionInfo.Replace("Unicode=True", "").Replace("Unicode=False", "");
        }

        private void SetValue()
        {
            // Errors while setting the display text are swallowed, so the stored connection string
            // stays assigned even if display fails.
            try
            {
                Value = GetConnectionStringWithoutPassword(ConnectionString);
            }
            catch
            {
                //ignored
            }
        }
    }
}
