/*
 * A base dialog form that closes with Cancel when Escape is pressed and switches its font to bold
 * when it loads. Setting DialogResult on a form shown modally closes that form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace ZENMETRA.Services.Settings.ControlPanel.Forms.BaseForms
{
    public class DialogBaseForm : RadForm
    {
        private IContainer components;

        public DialogBaseForm()
        {
            InitializeComponent();
        }

        private void DialogFormBase_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                this.DialogResult = DialogResult.Cancel;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // KeyPreview makes the form receive key events before the focused child control, so
            // the handler below catches Escape whichever control has focus.
            this.KeyPreview = true;
            this.KeyUp += (sender, keyArgs) =>
            {
                if (keyArgs.KeyCode == Keys.Escape)
                {
                    keyArgs.Handled = true;
                    this.DialogResult = DialogResult.Cancel;
                }
            };

            // The bold font is built from the current one, so the size and family are kept. Child
            // controls that have no font of their own inherit it.
            this.Font = new Font(this.Font, FontStyle.Bold);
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
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // DialogBaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(298, 279);
            this.Name = "DialogBaseForm";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowIcon = false;
            this.Text = "";
            this.ThemeName = "ControlDefault";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
