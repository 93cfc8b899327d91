using System;
using System.Windows.Forms;
using ZENMETRA.Common.Localization.ResourcePool;
using ZENMETRA.Services.Settings.ControlPanel.Resources;

namespace ZENMETRA.Services.Settings.ControlPanel
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(CreateMainForm());
        }

        /// <summary>
        /// Registers this application with the localization resource pool and builds the main
        /// window, as the start does.
        /// </summary>
        internal static MainForm CreateMainForm()
        {
            NLanguageResourcePool.RegisterProvider(new SettingsControlPanelResourcePoolProvider());
            return new MainForm();
        }
    }
}
