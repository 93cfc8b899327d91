using System;
using System.Windows.Forms;
using ZENMETRA.Common.Types.Settings.Globals;
using ZENMETRA.Common.Utils.Serialization;
using ZENMETRA.Services.Settings.ControlPanel.Forms;
using Telerik.WinControls.UI;

namespace ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomElements
{
    /// <summary>
    /// Browse element that edits MailSettings in a MailForm. On OK, the form's settings replace
    /// Settings and their ToString becomes the displayed text.
    /// </summary>
    public class MailElement : RadBrowseEditorElement
    {
        public MailElement()
            : base()
        {
        }

        public MailSettings Settings { get; set; }

        protected override void OnBrowseButtonClick(EventArgs e)
        {
            ChangeMailSettings();
        }

        void ChangeMailSettings()
        {
            // The form starts from the current Settings, which MailEditor sets to a new
            // MailSettings when it is given no value.
            MailForm frm = new MailForm(this.Settings);
            frm.FormClosing += new FormClosingEventHandler(dialog_FormClosing);

            if (frm.ShowDialog() == DialogResult.OK)
            {
                this.Settings = frm.GetSettings();
                Value = Settings.ToString();
            }
            frm.Dispose();
        }

        void dialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            var dialog = (MailForm)sender;

            if (dialog.DialogResult != DialogResult.OK)
            { 
                return;
            }

            // A close with OK is blocked while CheckInputs fails, keeping the form open for
            // correction; other results close without validation.
            e.Cancel = !dialog.CheckInputs();
        }
    }
}
