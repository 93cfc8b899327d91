/*
 * A dialog with four labelled text boxes for name, group, code and version. The constructor sets
 * the translated texts, and InitializeComponent lays out the rows in a loop. OK and Cancel close
 * the dialog through their DialogResult.
 */
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using ZENMETRA.Services.Settings.ControlPanel.Forms.BaseForms;
using ZENMETRA.Services.Settings.ControlPanel.Resources;

namespace ZENMETRA.Services.Settings.ControlPanel.Forms
{
    /// <summary>
    /// Asks for the substrings of name, group, code and version that the detail search sends to
    /// the settings service; uscGroups reads the text boxes after OK.
    /// </summary>
    public class DetailSearchForm : DialogBaseForm
    {
        internal RadTextBox txtName;
        /// <summary>
        /// Field and label order here matches the names array in InitializeComponent, which gives
        /// each control its name.
        /// </summary>
        internal RadTextBox txtGrup;
        internal RadTextBox txtCode;
        internal RadTextBox txtVersion;
        private RadLabel lblName;
        private RadLabel lblGrup;
        private RadLabel lblCode;
        private RadLabel lblVersion;
        private RadButton btnOk;
        private RadButton btnCancel;

        public DetailSearchForm()
        {
            this.InitializeComponent();

            this.Text = Translator.Translate(ContentEnum.FindDetail, false);
            this.lblName.Text = Translator.Translate(ContentEnum.Name, false);
            // The Group text ends with a colon in some languages; the labels carry none.
            this.lblGrup.Text = Translator.Translate(ContentEnum.Group, false).TrimEnd(':');
            this.lblCode.Text = Translator.Translate(ContentEnum.Code, false);
            this.lblVersion.Text = Translator.Translate(ContentEnum.Version, false);
            this.btnOk.Text = Translator.Translate(ContentEnum.Ok, false);
            this.btnCancel.Text = Translator.Translate(ContentEnum.Cancel, false);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Rows sit 32 pixels apart, each label 3 pixels below its box so the texts line up: row 2
        /// puts its box at y 76 and its label at y 79. The boxes take tab stops 0 to 3, ahead of OK
        /// at 4 and Cancel at 5.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtName = new RadTextBox();
            this.txtGrup = new RadTextBox();
            this.txtCode = new RadTextBox();
            this.txtVersion = new RadTextBox();
            this.lblName = new RadLabel();
            this.lblGrup = new RadLabel();
            this.lblCode = new RadLabel();
            this.lblVersion = new RadLabel();
            this.btnOk = new RadButton();
            this.btnCancel = new RadButton();
            this.SuspendLayout();
            var labels = new[] { this.lblName, this.lblGrup, this.lblCode, this.lblVersion };
            var boxes = new[] { this.txtName, this.txtGrup, this.txtCode, this.txtVersion };
            var names = new[] { "Name", "Grup", "Code", "Version" };
            for (int i = 0; i < boxes.Length; i++)
            {
                // 
                // lbl* / txt*: one row each, 32 pixels apart
                // 
                labels[i].Location = new Point(12, 15 + i * 32);
                labels[i].Name = "lbl" + names[i];
                labels[i].Size = new Size(90, 18);
                boxes[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                boxes[i].Location = new Point(108, 12 + i * 32);
                boxes[i].Name = "txt" + names[i];
                boxes[i].Size = new Size(220, 20);
                boxes[i].TabIndex = i;
                this.Controls.Add(labels[i]);
                this.Controls.Add(boxes[i]);
            }
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(120, 146);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(101, 24);
            this.btnOk.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(227, 146);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(101, 24);
            this.btnCancel.TabIndex = 5;
            // 
            // DetailSearchForm
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            // The border style comes first: under Mono a later change shrinks the client area.
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ClientSize = new Size(340, 182);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DetailSearchForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
