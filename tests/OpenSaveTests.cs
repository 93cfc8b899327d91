/*
 * Tests drive the settings control panel against the service that the "service" collection fixture
 * starts. Entry takes a DTO from the listing of visible entries. Show opens the settings form
 * through a SettingsClassProxy while a ModalCloser edits RetryCount and answers the dialog. Stored
 * reads back what the service now holds for Reports.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENMETRA.Services.Settings.ControlPanel.Managers;
using ZENMETRA.Services.Settings.ControlPanel.Wrappers;
using ZENMETRA.Services.Settings.Contracts.Client;
using ZENMETRA.Services.Settings.Contracts.ServiceHost;

namespace ZENMETRA.Services.Settings.ControlPanel.Tests
{
    /// <summary>Opening an entry: library download, the settings form, OK saves and Cancel does not.</summary>
    [Collection("service")]
    public class OpenSaveTests
    {
        private static SettingsDTO Entry(string id)
        {
            // First throws when the id is not among the first 100 visible entries.
            var request = new SearchSettingsRequest { PageNumber = 1, PageSize = 100, IsVisible = true };
            return SettingsConnectProxy.GetAllSettings(request).First(d => d.Id == id);
        }

        private static SettingsDTO Show(SettingsDTO dto, DialogResult result, out bool changed)
        {
            var proxy = new SettingsClassProxy();
            using (new ModalCloser(result, f => f is AppSettingsForm, f =>
            {
                var settings = ((AppSettingsForm)f).PropertyGridObject;
                // Writing 7 for OK and 9 for Cancel lets the Cancel run prove nothing was saved,
                // because the stored text must still contain 7.
                settings.GetType().GetProperty("RetryCount").SetValue(settings, result == DialogResult.OK ? 7 : 9);
            }))
            {
                dto = proxy.InstantiateAndShowObject(dto, out changed);
            }
            // The save happens only when the proxy reports a change, so a cancelled dialog leaves
            // the service untouched.
            if (changed) proxy.SaveSetting(dto);
            return dto;
        }

        private static GetSettingResponse Stored()
        {
            // AppId 2 and Version 1.0 match the AppId_2_Version_1.0 folder that the download
            // writes into.
            return SettingsServiceConnect.Instance().GetSettings(new GetSettingsRequest { AppId = 2, Id = "Reports", Version = "1.0" });
        }

        [Fact]
        public void OkSavesTheEditedSettingsAndCancelLeavesThem()
        {
            var dto = Entry("Reports");
            SettingsClassProxy.RefreshDTO(dto);
            var dll = Path.Combine(SettingsClassProxy.GetTempFolder(), "AppId_2_Version_1.0", "ZENMETRA.Service.Settings.CustomsReports.dll");
            Assert.True(File.Exists(dll));
            // The .rv file beside the library holds the row version it was downloaded with, so it
            // matches the service until the next save.
            Assert.Equal(Stored().AppSettingsRowVersion, File.ReadAllBytes(dll + ".rv"));

            bool changed;
            dto = Show(dto, DialogResult.OK, out changed);
            Assert.True(changed);
            Assert.Contains("\"RetryCount\":7", Stored().AppSettings);
            // Saving moves the service's row version on, while the file keeps the one from the
            // download.
            Assert.NotEqual(File.ReadAllBytes(dll + ".rv"), Stored().AppSettingsRowVersion);

            Show(dto, DialogResult.Cancel, out changed);
            Assert.False(changed);
            Assert.Contains("\"RetryCount\":7", Stored().AppSettings);
        }

        [Fact]
        public void EachCallerGetsTheIdOfItsOwnAppDomain()
        {
            var manager = SettingsAppDomainManager.Instance();
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            // The private appDomains dictionary is read to check which proxy each id belongs to.
            var domains = (ConcurrentDictionary<Guid, SettingsAppDomain>)typeof(SettingsAppDomainManager).GetField("appDomains", flags).GetValue(manager);
            Guid id, otherId = Guid.Empty;
            SettingsClassProxy proxy, other = null;
            var caller = new Thread(() => other = manager.GetSettingsClassProxyFromNewAppDomain(out otherId));
            // Holding the manager's own lock makes the started thread block inside its call, and
            // the loop waits until it is blocked.
            lock (typeof(SettingsAppDomainManager).GetField("_lock", flags).GetValue(manager))
            {
                caller.Start();
                while (caller.ThreadState != ThreadState.WaitSleepJoin) Thread.Sleep(10);
                // While the other caller waits, this one takes the spare domain and the next spare is made.
                proxy = manager.GetSettingsClassProxyFromNewAppDomain(out id);
                typeof(SettingsAppDomainManager).GetMethod("CreateNewAppDomain", flags).Invoke(manager, null);
            }
            caller.Join();
            try
            {
                // Each caller's out id must lead to its own proxy and not to the one the other
                // caller got.
                Assert.Same(proxy, domains[id].proxy);
                Assert.Same(other, domains[otherId].proxy);
            }
            finally
            {
                // Both domains are released even when an assertion fails, so no test leaves them
                // in the manager.
                manager.ReleaseAppDomain(id);
                manager.ReleaseAppDomain(otherId);
            }
        }

        [Fact]
        public void EntryTheServiceCannotGiveShowsTheErrorAndGoesOn()
        {
            using (var control = new Control())
            using (var closer = new ModalCloser())
            {
                control.OpenSelectedSetting(new SettingsDTO { AppId = 99, Id = "Gone", Version = "1.0" });
                // The default ModalCloser cancels every new modal form and records its text, so
                // the error box is closed and checked here.
                Assert.Contains(closer.Texts, t => t.StartsWith("Hata") && t.Contains("99"));
            }
        }
    }
}
