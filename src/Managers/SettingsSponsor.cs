/*
 * Lease sponsor that extends a remote object's lifetime by ten seconds each time its lease asks
 * for renewal.
 */
using System;
using System.Runtime.Remoting.Lifetime;
using System.Security.Permissions;

namespace ZENMETRA.Services.Settings.ControlPanel.Managers
{
    [Serializable, SecurityPermissionAttribute(SecurityAction.Demand, Infrastructure = true)]
    public class SettingsSponsor : ISponsor
    {
        public TimeSpan Renewal(ILease lease)
        {
            return TimeSpan.FromSeconds(10);
        }
    }
}
