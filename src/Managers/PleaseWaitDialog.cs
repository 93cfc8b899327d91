using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using ZENMETRA.Services.Settings.ControlPanel.Resources;

namespace ZENMETRA.Services.Settings.ControlPanel.Managers
{
    /// <summary>
    /// Small modal dialog shown while CreateBackgroundWorker's work runs; the worker closes it by
    /// setting DialogResult from its own thread.
    /// </summary>
    public class PleaseWaitDialog : RadForm
    {
        private IContainer components;
        internal Label lblInfo;
        private ProgressBar progressBar1;
        private Timer closeTimer;
        private volatile int requestedResult;

        public PleaseWaitDialog(string info)
        {
            this.InitializeComponent();

            this.Text = Translator.Translate(ContentEnum.PleaseWait, false);
            this.lblInfo.Text = info;
        }

        /// <summary>
        /// Remembers the result asked for from any thread. ShowDialog may clear a result that
        /// came before it, and under Mono a modal loop that gets no messages does not notice one
        /// set from another thread, so closeTimer applies it on the dialog's own thread.
        /// </summary>
        public new DialogResult DialogResult
        {
            get { return base.DialogResult; }
            set
            {
                this.requestedResult = (int)value;
                if (!this.InvokeRequired)
                    base.DialogResult = value;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.closeTimer.Start();
        }

        private void closeTimer_Tick(object sender, EventArgs e)
        {
            var result = (DialogResult)this.requestedResult;
            if (result == DialogResult.None)
                return;

            // Set on the dialog's thread, the result ends the modal loop.
            this.closeTimer.Stop();
            base.DialogResult = result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new Container();
            this.lblInfo = new Label();
            this.progressBar1 = new ProgressBar();
            this.closeTimer = new Timer(this.components);
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new Point(12, 12);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(276, 20);
            this.lblInfo.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(12, 40);
            this.progressBar1.MarqueeAnimationSpeed = 30;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(276, 16);
            this.progressBar1.Style = ProgressBarStyle.Marquee;
            // 
            // closeTimer
            // 
            this.closeTimer.Interval = 100;
            this.closeTimer.Tick += new EventHandler(this.closeTimer_Tick);
            // 
            // PleaseWaitDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            // The border style comes first: under Mono a later change shrinks the client area.
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ClientSize = new Size(300, 70);
            this.ControlBox = false;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.progressBar1);
            this.Name = "PleaseWaitDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
