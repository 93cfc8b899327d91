/*
 * Checks that ServicesDashBoard.GatherServices finds the service addresses in the settings,
 * including ones inside nested objects, and skips properties marked not browsable. It also checks
 * that a dashboard loaded with chosen entries reports each entry's state after CheckAll, with one
 * entry pointing at the fixture's own service.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENMETRA.Services.Settings.ControlPanel.DTOs;
using ZENMETRA.Services.Settings.ControlPanel.Enums;
using ZENMETRA.Services.Settings.ControlPanel.Forms;

namespace ZENMETRA.Services.Settings.ControlPanel.Tests
{
    /// <summary>The services dashboard: addresses found in the settings, each checked.</summary>
    [Collection("service")]
    public class DashboardTests
    {
        /// <summary>
        /// Shared with the other classes of the "service" collection; its Address is the base of
        /// the running test service and is joined with "api" below.
        /// </summary>
        private readonly ServiceFixture service;

        public DashboardTests(ServiceFixture service)
        {
            this.service = service;
        }

        [Fact]
        public void DashboardListsTheSettingsAddressesAndTheirStates()
        {
            var services = ServicesDashBoard.GatherServices();
            // Putting the DTO type name in front of the address lets one string check both the
            // binding kind and the address.
            var addresses = services.Select(s => s.GetType().Name + " " + s.ServiceAddress).ToList();
            Assert.Contains("RestServiceInfoDTO http://127.0.0.1:8731/api", addresses);
            Assert.Contains("NetTcpServiceInfoDTO net.tcp://127.0.0.1:8799/ReportService", addresses);
            Assert.Contains("NetTcpServiceInfoDTO net.tcp://127.0.0.1:8731/BackupService", addresses); // nested object
            Assert.DoesNotContain(addresses, a => a.Contains("legacy")); // [Browsable(false)]

            var own = new RestServiceInfoDTO { Name = "Own", ServiceAddress = this.service.Address + "api" };
            using (var form = new ServicesDashBoard())
            {
                // The rows keep this order, the ReportService entry first and the fixture's REST
                // entry second, which is what rows[0] and rows[1] below rely on.
                form.LoadServices(services.Where(s => s.ServiceAddress.Contains("8799")).Concat(new[] { own }));
                form.CheckAll();
                var rows = form.lvServices.Items.Cast<ListViewItem>().ToList();
                Assert.Equal(ServiceStates.Disconnected, ServicesDashBoard.GetState(rows[0]));
                Assert.Equal(ServiceStates.Connected, ServicesDashBoard.GetState(rows[1]));
                // The third column shows the binding kind of the row.
                Assert.Equal("REST", rows[1].SubItems[2].Text);
            }
        }
    }
}
