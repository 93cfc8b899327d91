using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using ZENMETRA.Services.Settings.ControlPanel.Constants;
using ZENMETRA.Services.Settings.ControlPanel.Managers;
using ZENMETRA.Services.Settings.ControlPanel.Resources;

namespace ZENMETRA.Services.Settings.ControlPanel.Wrappers
{
    /// <summary>
    /// Shows one entry's settings object in a property grid. OK closes with DialogResult.OK only
    /// when every edited item passes its checks. Built by SettingsClassProxy inside the settings
    /// AppDomain, often on a background thread, so the constructor creates no window handle.
    /// </summary>
    public class AppSettingsForm : RadForm
    {
        internal RadPropertyGrid radPropertyGrid1;
        internal RadButton btnOk;
        internal RadButton btnCancel;
        private Panel pnlButtons;

        public AppSettingsForm()
        {
            // The provider is a static of this AppDomain; it must be in place before the grid is built.
            PropertyGridLocalizationProvider.CurrentProvider = new PropGridLocalizationProvider();

            this.InitializeComponent();

            this.btnOk.Text = Translator.Translate(ContentEnum.Ok, false);
            this.btnCancel.Text = Translator.Translate(ContentEnum.Cancel, false);
            this.radPropertyGrid1.InitializePropertyGrid();
        }

        /// <summary>
        /// The grid's selected object. CreateBackgroundWorker sets it from its worker thread, so
        /// the setter hands the work to the form's thread when needed.
        /// </summary>
        public object PropertyGridObject
        {
            get { return this.radPropertyGrid1.SelectedObject; }
            set
            {
                if (this.InvokeRequired)
                    this.Invoke(new Action(() => this.radPropertyGrid1.SelectedObject = value));
                else
                    this.radPropertyGrid1.SelectedObject = value;
            }
        }

        /// <summary>
        /// Shows the entry's icon (ICO or any image format) as the form's icon; no or unreadable
        /// bytes keep the default icon.
        /// </summary>
        public void SetIcon(byte[] icon)
        {
            // Called on the UI thread just before CreateBackgroundWorker, whose worker calls Invoke
            // on this form before it is shown. Invoke throws while the form has no handle, so the
            // handle is made here, on the thread that will show the form.
            if (!this.IsHandleCreated)
                this.CreateHandle();

            if (icon == null || icon.Length == 0)
                return;

            try
            {
                if (icon.Length > 4 && icon[0] == 0 && icon[1] == 0 && icon[2] == 1 && icon[3] == 0)
                {
                    this.Icon = new Icon(new MemoryStream(icon));
                }
                else
                {
                    using (var bitmap = new Bitmap(new MemoryStream(icon)))
                        this.Icon = Icon.FromHandle(bitmap.GetHicon());
                }
                this.ShowIcon = true;
            }
            catch (Exception)
            {
                // An icon that cannot be read leaves the default one.
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // CheckAllProp shows the error of the first item that fails, and the form stays open.
            if (this.radPropertyGrid1.CheckAllProp())
                this.DialogResult = DialogResult.OK;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            // Under Mono this AppDomain has its own X connection, which nothing reads once
            // ShowDialog returns, so the requests that take the window off the screen would stay
            // unsent. Hide it here and make a round trip (reading the cursor position) to send them.
            this.Hide();
            var unused = Cursor.Position;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.radPropertyGrid1 = new RadPropertyGrid();
            this.pnlButtons = new Panel();
            this.btnOk = new RadButton();
            this.btnCancel = new RadButton();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // radPropertyGrid1
            // 
            this.radPropertyGrid1.Dock = DockStyle.Fill;
            this.radPropertyGrid1.Name = "radPropertyGrid1";
            this.radPropertyGrid1.TabIndex = 0;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnOk);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new Size(584, 36);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.Location = new Point(370, 6);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(101, 24);
            this.btnOk.TabIndex = 1;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(477, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(101, 24);
            this.btnCancel.TabIndex = 2;
            // 
            // AppSettingsForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(584, 561);
            this.Controls.Add(this.radPropertyGrid1);
            this.Controls.Add(this.pnlButtons);
            this.Name = "AppSettingsForm";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ThemeName = StringConstants.VisualStudio2012Light;
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
