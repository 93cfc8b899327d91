/*
 * A modal editor for settings held as one string, exposed through ICustomSettingsForm.
 * ShowDialogForm loads the current Settings into the multiline box, shows the dialog and returns
 * true only for an OK result. The OK click handler copies the text back into Settings before the
 * dialog closes, so callers should read Settings after a true result. Cancel or Escape leaves
 * Settings as it was.
 */
using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Services.Settings.ControlPanel.Resources;
using ZENMETRA.Services.Settings.Shared.Interface;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZENMETRA.Services.Settings.ControlPanel.Forms
{
    public class RichTextBoxForm : Telerik.WinControls.UI.RadForm, ICustomSettingsForm
    {
        private string _settings;
        private IContainer components;
        private Telerik.WinControls.UI.RadButton btnCancel;
        private Telerik.WinControls.UI.RadButton btnOk;
        private Telerik.WinControls.UI.RadTextBox radTextBox1;

        public RichTextBoxForm()
        {
            this.InitializeComponent();

            // Runs after InitializeComponent so the translated captions replace the designer's
            // fixed Turkish texts.
            this.btnCancel.Text = Translator.Translate(ContentEnum.Cancel, false);
            this.btnOk.Text = Translator.Translate(ContentEnum.Ok, false);
        }

        public virtual object Settings
        {
            get => this._settings;
            // The cast throws InvalidCastException for a value that is not a string. Null passes
            // through the cast.
            set => this._settings = (string)value;
        }

        /// <summary>
        /// Reports string, matching the cast in the Settings setter.
        /// </summary>
        public virtual Type GetSettingsType()
        {
            return typeof(string);
        }

        public bool ShowDialogForm()
        {
            return this.Internal_ShowDialogForm();
        }

        private bool Internal_ShowDialogForm()
        {
            string data = (string)this.Settings;

            // A value that NotAssigned flags is shown as an empty box.
            if (data.NotAssigned())
                data = string.Empty;

            this.radTextBox1.Text = data;
            return this.ShowDialog() == DialogResult.OK;
        }

        private void radTextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            // Return puts the line break at the caret, and the caret follows it.
            if (e.KeyCode != Keys.Return)
                return;

            // For example, Enter with the caret at 3 in "abcdef" gives "abc\r\ndef", and the caret
            // moves to 5, just after the inserted break.
            var caret = this.radTextBox1.SelectionStart;
            this.radTextBox1.Text = this.radTextBox1.Text.Insert(caret, Environment.NewLine);
            this.radTextBox1.Select(caret + Environment.NewLine.Length, 0);
            this.radTextBox1.ScrollToCaret();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Runs before DialogResult is set, because setting it closes the modal dialog and
            // ShowDialogForm then returns true.
            this.Settings = this.radTextBox1.Text;
            this.DialogResult = DialogResult.OK;
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btnCancel = new Telerik.WinControls.UI.RadButton();
            this.btnOk = new Telerik.WinControls.UI.RadButton();
            this.radTextBox1 = new Telerik.WinControls.UI.RadTextBox();
            ((ISupportInitialize)(this.btnCancel)).BeginInit();
            ((ISupportInitialize)(this.btnOk)).BeginInit();
            ((ISupportInitialize)(this.radTextBox1)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(315, 378);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(101, 24);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Vazgeç";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(208, 378);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(101, 24);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "Tamam";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // radTextBox1
            // 
            this.radTextBox1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
            | (AnchorStyles.Left | AnchorStyles.Right));
            this.radTextBox1.AutoSize = false;
            this.radTextBox1.Location = new System.Drawing.Point(3, 3);
            this.radTextBox1.Multiline = true;
            this.radTextBox1.Name = "radTextBox1";
            this.radTextBox1.ScrollBars = ScrollBars.Both;
            this.radTextBox1.Size = new System.Drawing.Size(413, 366);
            this.radTextBox1.TabIndex = 9;
            this.radTextBox1.TabStop = false;
            this.radTextBox1.KeyDown += new KeyEventHandler(this.radTextBox1_KeyDown);
            // 
            // RichTextBoxForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(419, 415);
            this.Controls.Add(this.radTextBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.KeyPreview = true;
            this.Name = "RichTextBoxForm";
            this.RootElement.ApplyShapeToControl = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "RichTextBoxForm";
            ((ISupportInitialize)(this.btnCancel)).EndInit();
            ((ISupportInitialize)(this.btnOk)).EndInit();
            ((ISupportInitialize)(this.radTextBox1)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
