/*
 * Supplies fixed identity data to the localization resource pool: the app type
 * "SettingsControlPanel" and version 1.0. Extension resources, tenant id and connection string are
 * all returned as null.
 */
using ZENMETRA.Common.Localization;
using System;
using ZENMETRA.Common.Localization.ResourcePool;

namespace ZENMETRA.Services.Settings.ControlPanel.Resources
{
    public class SettingsControlPanelResourcePoolProvider : INLanguageResourcePoolProvider
    {
        public NLanguageResourceAssemblyInfo[] GetExtensionResources()
        {
            return null;
        }

        public string GetAppType()
        {
            return "SettingsControlPanel";
        }

        public decimal GetAppVersion()
        {
            return 1.0M;
        }

        public Guid? GetTenantId()
        {
            return null;
        }

        public string GetConnectionString()
        {
            return null;
        }
    }
}
