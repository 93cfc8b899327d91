/*
 * Shows each service address found in the settings entries, with whether the settings service
 * reaches it. When the form is shown, a background step gathers the addresses, loads one row per
 * service and starts a check of each row. A one-second timer counts down from RefreshSeconds and
 * starts all the checks again at zero. A row's state lives in its ImageKey, which GetState reads
 * back, so a row marked Control is skipped until its check returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using ZENMETRA.Services.Settings.ControlPanel.Constants;
using ZENMETRA.Services.Settings.ControlPanel.DTOs;
using ZENMETRA.Services.Settings.ControlPanel.Enums;
using ZENMETRA.Services.Settings.ControlPanel.Managers;
using ZENMETRA.Services.Settings.ControlPanel.Resources;
using ZENMETRA.Services.Settings.Contracts.ServiceHost;

namespace ZENMETRA.Services.Settings.ControlPanel.Forms
{
    /// <summary>
    /// Lists the service addresses found in the settings of every entry and shows whether the
    /// settings service reaches each of them, checked again every RefreshSeconds. The static and
    /// internal methods let a test gather, load and check without showing the form.
    /// </summary>
    public class ServicesDashBoard : RadForm
    {
        /// <summary>
        /// Both the starting value of the countdown and the value it returns to after each round of
        /// checks.
        /// </summary>
        internal const int RefreshSeconds = 30;

        private System.ComponentModel.IContainer components;
        internal ListView lvServices;
        private ColumnHeader colName;
        private ColumnHeader colAddress;
        private ColumnHeader colBinding;
        private ColumnHeader colState;
        private ImageList imageList1;
        internal Label lblUpdate;
        private System.Windows.Forms.Timer countdownTimer;
        /// <summary>
        /// Seconds left before the next round; the timer handler counts it down.
        /// </summary>
        internal int secondsLeft = RefreshSeconds;

        public ServicesDashBoard()
        {
            this.InitializeComponent();

            this.Text = Translator.Translate(ContentEnum.Services, false);
            this.colName.Text = Translator.Translate(ContentEnum.Name, false);
            this.colAddress.Text = Translator.Translate(ContentEnum.ServerAddress, false);
            // Images are keyed by state name, the same text SetState writes to ImageKey and
            // GetState parses.
            this.imageList1.Images.Add(ServiceStates.Control.ToString(), Properties.Resources.server);
            this.imageList1.Images.Add(ServiceStates.Connected.ToString(), Properties.Resources.Connected);
            this.imageList1.Images.Add(ServiceStates.Disconnected.ToString(), Properties.Resources.Disconnected);
        }

        /// <summary>
        /// The service addresses held by the settings of every visible entry of the settings
        /// service. Throws when the service cannot list its entries.
        /// </summary>
        internal static List<ServiceInfoDTOBase> GatherServices()
        {
            var result = new List<ServiceInfoDTOBase>();
            // Only the first page of up to 10000 visible entries is read.
            var request = new SearchSettingsRequest { PageNumber = 1, PageSize = 10000, IsVisible = true };
            // An address that several entries hold is listed once.
            foreach (var dto in SettingsConnectProxy.GetAllSettings(request) ?? new SettingsDTO[0])
                foreach (var service in SettingsSerializationManager.GetServiceAddress(dto))
                    if (!result.Any(s => s.GetType() == service.GetType() && s.ServiceAddress == service.ServiceAddress))
                        result.Add(service);
            return result;
        }

        internal static ServiceStates CheckService(ServiceInfoDTOBase service)
        {
            return SettingsConnectProxy.ConnectService(service) ? ServiceStates.Connected : ServiceStates.Disconnected;
        }

        /// <summary>
        /// One row per service: display name (or name), address, binding and state; Tag holds the
        /// service.
        /// </summary>
        internal void LoadServices(IEnumerable<ServiceInfoDTOBase> services)
        {
            this.lvServices.BeginUpdate();
            this.lvServices.Items.Clear();
            foreach (var service in services)
            {
                // The display name is used when present, otherwise the name.
                var item = new ListViewItem(string.IsNullOrEmpty(service.DisplayName) ? service.Name : service.DisplayName) { Tag = service };
                item.SubItems.Add(service.ServiceAddress);
                // NetTcpServiceInfoDTO shows as NetTcp; any other type shows as REST.
                item.SubItems.Add(service is NetTcpServiceInfoDTO ? "NetTcp" : "REST");
                // An empty state cell makes SubItems[3] exist before SetState writes to it.
                item.SubItems.Add(string.Empty);
                item.ToolTipText = service.Description;
                this.lvServices.Items.Add(item);
                // Rows start as Disconnected, not Control, so CheckAll checks them.
                this.SetState(item, ServiceStates.Disconnected);
            }
            this.lvServices.EndUpdate();
        }

        internal static ServiceStates GetState(ListViewItem item)
        {
            // Parsing works only because SetState always stores a state name in ImageKey.
            return (ServiceStates)Enum.Parse(typeof(ServiceStates), item.ImageKey);
        }

        internal void SetState(ListViewItem item, ServiceStates state)
        {
            item.ImageKey = state.ToString();
            // Sub-item 3 is the State column, after name, address and binding.
            item.SubItems[3].Text = state.ToString();
        }

        /// <summary>
        /// Marks every row not already being checked as Control and checks it on a pool thread;
        /// the result comes back to the form's thread. Without a handle the check runs in place.
        /// </summary>
        internal void CheckAll()
        {
            foreach (ListViewItem item in this.lvServices.Items)
            {
                // Skipping a row still marked Control keeps a slow service from being checked
                // twice at once, for example when one check outlasts the 30 seconds.
                if (GetState(item) == ServiceStates.Control)
                    continue;
                this.SetState(item, ServiceStates.Control);
                var service = (ServiceInfoDTOBase)item.Tag;
                if (!this.IsHandleCreated)
                {
                    // BeginInvoke needs a window handle, so without one the check runs on the
                    // calling thread.
                    this.SetState(item, CheckService(service));
                    continue;
                }
                // Each work item captures this iteration's row and service.
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    var state = CheckService(service);
                    try
                    {
                        // The result is posted to the form's thread; the IsDisposed test and the
                        // catch together cover a form closed while the check ran.
                        if (!this.IsDisposed)
                            this.BeginInvoke(new Action(() => this.SetState(item, state)));
                    }
                    catch (InvalidOperationException)
                    {
                        // The dashboard was closed while the check ran.
                    }
                });
            }
        }

        internal void ShowCountdown()
        {
            // The translated text takes the remaining seconds as its argument.
            this.lblUpdate.Text = string.Format(Translator.Translate(ContentEnum.UpdateInSeconds, false), this.secondsLeft);
        }

        private void countdownTimer_Tick(object sender, EventArgs e)
        {
            // The decrement comes first, so with 30 the checks run on the 30th tick, and the label
            // then shows 30 again.
            if (--this.secondsLeft <= 0)
            {
                this.secondsLeft = RefreshSeconds;
                this.CheckAll();
            }
            this.ShowCountdown();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // The worker calls Invoke on this form, so it starts once the form is shown.
            string error = null;
            // A failure to gather leaves an empty list, so the completion step still runs; the
            // message is kept in error.
            this.CreateBackgroundWorker(() =>
            {
                try
                {
                    return GatherServices();
                }
                catch (Exception exc)
                {
                    error = exc.Message;
                    return new List<ServiceInfoDTOBase>();
                }
            }, services =>
            {
                // The timer starts only after the rows are loaded and the first checks have begun.
                this.LoadServices(services);
                this.CheckAll();
                this.ShowCountdown();
                this.countdownTimer.Start();
            }, Translator.Translate(ContentEnum.ServicesLoading, false));

            if (error != null)
                RadMessageBox.Show(error, Translator.Translate(ContentEnum.Error, false), MessageBoxButtons.OK, RadMessageIcon.Error);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // The dashboard has no buttons; Escape closes it.
            if (keyData == Keys.Escape)
            {
                this.Close();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Stopping the timer keeps a closed dashboard from starting new rounds of checks.
            this.countdownTimer.Stop();
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The container also holds the image list and the timer, which are created with it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The columns are added as name, address, binding and state, the same order as each row's
        /// sub-items.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lvServices = new ListView();
            this.colName = new ColumnHeader();
            this.colAddress = new ColumnHeader();
            this.colBinding = new ColumnHeader();
            this.colState = new ColumnHeader();
            this.imageList1 = new ImageList(this.components);
            this.lblUpdate = new Label();
            this.countdownTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lvServices
            // 
            this.lvServices.Columns.AddRange(new ColumnHeader[] { this.colName, this.colAddress, this.colBinding, this.colState });
            this.lvServices.Dock = DockStyle.Fill;
            this.lvServices.FullRowSelect = true;
            this.lvServices.MultiSelect = false;
            this.lvServices.Name = "lvServices";
            this.lvServices.ShowItemToolTips = true;
            this.lvServices.SmallImageList = this.imageList1;
            this.lvServices.TabIndex = 0;
            this.lvServices.View = View.Details;
            this.colName.Width = 200;
            this.colAddress.Width = 300;
            this.colBinding.Text = "Binding";
            this.colBinding.Width = 70;
            this.colState.Text = "State";
            this.colState.Width = 100;
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new Size(16, 16);
            // 
            // lblUpdate
            // 
            this.lblUpdate.Dock = DockStyle.Bottom;
            this.lblUpdate.Name = "lblUpdate";
            this.lblUpdate.Padding = new Padding(4, 0, 0, 0);
            this.lblUpdate.Size = new Size(684, 24);
            this.lblUpdate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // countdownTimer
            // 
            this.countdownTimer.Interval = 1000;
            this.countdownTimer.Tick += new EventHandler(this.countdownTimer_Tick);
            // 
            // ServicesDashBoard
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(684, 361);
            this.Controls.Add(this.lvServices);
            this.Controls.Add(this.lblUpdate);
            this.Name = "ServicesDashBoard";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ThemeName = StringConstants.VisualStudio2012Light;
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
