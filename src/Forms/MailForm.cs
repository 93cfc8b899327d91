/*
 * Shows mail settings in one labelled row per field and reads them back. The constructor fills the
 * fields from the given settings, or from new defaults when none are given. GetSettings builds a
 * new object from the fields, trimming every text except the password. CheckInputs runs on that
 * object and focuses the first field that fails. UpdateEnabled ties the Exchange version box to
 * the client type, and the credentials to open relay.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using ZENMETRA.Common.Types.Settings.Globals;
using ZENMETRA.Services.Settings.ControlPanel.Forms.BaseForms;
using ZENMETRA.Services.Settings.ControlPanel.Resources;

namespace ZENMETRA.Services.Settings.ControlPanel.Forms
{
    /// <summary>
    /// Edits a copy of MailSettings; GetSettings hands the edited values back, CheckInputs tells
    /// whether they are enough to send mail.
    /// </summary>
    public class MailForm : DialogBaseForm
    {
        internal RadTextBox txtFrom;
        internal RadTextBox txtServerAddress;
        internal NumericUpDown numPortNumber;
        internal RadTextBox txtUserName;
        internal RadTextBox txtPassword;
        internal CheckBox chkUseSsl;
        internal ComboBox cbEMailClientType;
        internal ComboBox cbExchangeVersion;
        internal CheckBox chkOpenRelay;
        /// <summary>
        /// One label per field, in field order; a field's Tag holds its index into this array.
        /// </summary>
        private RadLabel[] labels;
        private RadButton btnOk;
        private RadButton btnCancel;

        public MailForm(MailSettings settings)
        {
            this.InitializeComponent();

            this.Text = Translator.Translate(ContentEnum.EMailSettings, false);
            // The order of these texts must match the fields array in InitializeComponent, or
            // labels will name the wrong fields.
            var texts = new[] { ContentEnum.From, ContentEnum.ServerAddress, ContentEnum.PortNumber, ContentEnum.UserName,
                ContentEnum.Password, ContentEnum.UseSsl, ContentEnum.EMailClientType, ContentEnum.ExchangeVersion, ContentEnum.OpenRelay };
            for (int i = 0; i < texts.Length; i++)
                this.labels[i].Text = Translator.Translate(texts[i], false);
            this.btnOk.Text = Translator.Translate(ContentEnum.Ok, false);
            this.btnCancel.Text = Translator.Translate(ContentEnum.Cancel, false);

            settings = settings ?? new MailSettings();
            this.txtFrom.Text = settings.From;
            this.txtServerAddress.Text = settings.ServerAddress;
            // The port is clamped into the box's range before assignment, since NumericUpDown
            // throws on an out-of-range Value: 70000 shows as 65535 and -1 as 0.
            this.numPortNumber.Value = Math.Max(this.numPortNumber.Minimum, Math.Min(this.numPortNumber.Maximum, settings.PortNumber));
            this.txtUserName.Text = settings.UserName;
            this.txtPassword.Text = settings.Password;
            this.chkUseSsl.Checked = settings.UseSsl;
            this.cbEMailClientType.SelectedItem = settings.EMailClientType;
            this.cbExchangeVersion.SelectedItem = settings.ExchangeVersion;
            this.chkOpenRelay.Checked = settings.OpenRelay;
            // The handlers fire only on changes, so the initial enabled state is set here once.
            this.UpdateEnabled(this, EventArgs.Empty);
        }

        public MailSettings GetSettings()
        {
            return new MailSettings
            {
                From = this.txtFrom.Text.Trim(),
                ServerAddress = this.txtServerAddress.Text.Trim(),
                PortNumber = (int)this.numPortNumber.Value,
                UserName = this.txtUserName.Text.Trim(),
                Password = this.txtPassword.Text,
                UseSsl = this.chkUseSsl.Checked,
                EMailClientType = (EMailClientType)this.cbEMailClientType.SelectedItem,
                ExchangeVersion = (ExchangeVersionType)this.cbExchangeVersion.SelectedItem,
                OpenRelay = this.chkOpenRelay.Checked
            };
        }

        /// <summary>
        /// False, after a message naming the field, when a field needed to send mail is empty or
        /// the port is outside 1-65535. User name and password are not needed with open relay.
        /// </summary>
        public bool CheckInputs()
        {
            var settings = this.GetSettings();
            Control field = null;
            string text = null;

            // Fields are checked in screen order and only the first failure is reported: with From
            // empty and the port at 0, From is named.
            if (string.IsNullOrEmpty(settings.From)) field = this.txtFrom;
            else if (string.IsNullOrEmpty(settings.ServerAddress)) field = this.txtServerAddress;
            else if (settings.PortNumber < 1 || settings.PortNumber > 65535)
            {
                field = this.numPortNumber;
                text = Translator.Translate(ContentEnum.PortNumber, false) + " (1 - 65535)";
            }
            else if (!settings.OpenRelay && string.IsNullOrEmpty(settings.UserName)) field = this.txtUserName;
            else if (!settings.OpenRelay && string.IsNullOrEmpty(settings.Password)) field = this.txtPassword;

            if (field == null)
                return true;

            // The label beside the field names it.
            text = text ?? this.labels[(int)field.Tag].Text;
            // No owner: under Mono the finalizer of an owned message box lays out its owner,
            // which may be finalized already.
            RadMessageBox.Show(text, Translator.Translate(ContentEnum.Error, false), MessageBoxButtons.OK, RadMessageIcon.Error);
            // Focus moves to the failing field so it can be corrected at once.
            field.Focus();
            return false;
        }

        private void UpdateEnabled(object sender, EventArgs e)
        {
            // The version box is used only for the Exchange client type.
            this.cbExchangeVersion.Enabled = (EMailClientType)this.cbEMailClientType.SelectedItem == EMailClientType.Exchange;
            this.txtUserName.Enabled = this.txtPassword.Enabled = !this.chkOpenRelay.Checked;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Rows sit 30 pixels apart. Each field's Tag is its row index, which CheckInputs uses to
        /// find the label that names the field.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtFrom = new RadTextBox();
            this.txtServerAddress = new RadTextBox();
            this.numPortNumber = new NumericUpDown();
            this.txtUserName = new RadTextBox();
            this.txtPassword = new RadTextBox();
            this.chkUseSsl = new CheckBox();
            this.cbEMailClientType = new ComboBox();
            this.cbExchangeVersion = new ComboBox();
            this.chkOpenRelay = new CheckBox();
            this.btnOk = new RadButton();
            this.btnCancel = new RadButton();
            this.SuspendLayout();
            // 
            // numPortNumber
            // 
            this.numPortNumber.Maximum = 65535;
            this.numPortNumber.Minimum = 0;
            // 
            // txtPassword
            // 
            this.txtPassword.PasswordChar = '*';
            // 
            // cbEMailClientType, cbExchangeVersion
            // 
            this.cbEMailClientType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbEMailClientType.Items.AddRange(new object[] { EMailClientType.Smtp, EMailClientType.Exchange });
            this.cbEMailClientType.SelectedIndex = 0;
            this.cbEMailClientType.SelectedIndexChanged += new EventHandler(this.UpdateEnabled);
            this.cbExchangeVersion.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (ExchangeVersionType version in Enum.GetValues(typeof(ExchangeVersionType)))
                this.cbExchangeVersion.Items.Add(version);
            this.cbExchangeVersion.SelectedIndex = 0;
            this.chkOpenRelay.CheckedChanged += new EventHandler(this.UpdateEnabled);
            // 
            // one row per field: its label on the left, the field on the right
            // 
            var fields = new Control[] { this.txtFrom, this.txtServerAddress, this.numPortNumber, this.txtUserName, this.txtPassword,
                this.chkUseSsl, this.cbEMailClientType, this.cbExchangeVersion, this.chkOpenRelay };
            this.labels = new RadLabel[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                this.labels[i] = new RadLabel { Location = new Point(12, 15 + i * 30), Size = new Size(140, 18) };
                fields[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                fields[i].Location = new Point(158, 12 + i * 30);
                fields[i].Size = new Size(230, 20);
                fields[i].TabIndex = i;
                fields[i].Tag = i;
                this.Controls.Add(this.labels[i]);
                this.Controls.Add(fields[i]);
            }
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(180, 288);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(101, 24);
            this.btnOk.TabIndex = 9;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(287, 288);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(101, 24);
            this.btnCancel.TabIndex = 10;
            // 
            // MailForm
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            // The border style comes first: under Mono a later change shrinks the client area.
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ClientSize = new Size(400, 324);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MailForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
