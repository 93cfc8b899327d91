/*
 * Entry points used by the control panel to work with one setting. Each first refreshes the DTO
 * and its library files through SettingsClassProxy.RefreshDTO. It then takes a proxy from a
 * separate domain and does its work through that proxy. Opening shows the editor, saves if
 * changed, and then releases every domain except the spare. Reading addresses releases only its
 * own domain. Errors are logged; opening also shows the message, and reading returns an empty
 * list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENMETRA.Common.Types.Patterns;
using ZENMETRA.Common.Utils.Diagnostics.Tracing;
using ZENMETRA.Services.Settings.ControlPanel.Constants;
using ZENMETRA.Services.Settings.ControlPanel.DTOs;
using ZENMETRA.Services.Settings.Contracts.ServiceHost;

namespace ZENMETRA.Services.Settings.ControlPanel.Managers
{
    static class SettingsSerializationManager
    {
        public static void OpenSelectedSetting(this Control control, ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto)
        {
            try
            {
                Internal_OpenSelectedSetting(control, dto);
            }
            catch (Exception exc)
            {
                NTrace.Instance().Error(exc);
                Telerik.WinControls.RadMessageBox.Show(control, exc.Message, StringConstants.Hata); 
            }
        }

        private static void Internal_OpenSelectedSetting(this Control control, ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto)
        {
            SettingsClassProxy.RefreshDTO(dto);
            bool settingsChanged = false;
            Guid contextId;

            // The proxy lives in another domain, so the editor form and the loaded setting
            // libraries stay there and are discarded when that domain is unloaded.
            SettingsClassProxy proxy = SettingsAppDomainManager.Instance().GetSettingsClassProxyFromNewAppDomain(out contextId);
            try
            {
                dto = proxy.InstantiateAndShowObject(dto, out settingsChanged);

                if (settingsChanged)
                {
                    proxy.SaveSetting(dto);
                }
            }
            finally
            {
                // This also releases the domain just used, since only the spare is kept.
                SettingsAppDomainManager.Instance().ReleaseUnusedAppDomains();
            }
        }

        public static List<ServiceInfoDTOBase> GetServiceAddress(ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto)
        {
            try
            {
                return Internal_GetServiceAddress(dto);
            }
            catch (Exception exc)
            {
                NTrace.Instance().Error(exc);
                return new List<ServiceInfoDTOBase>();
            }
        }

        private static List<ServiceInfoDTOBase> Internal_GetServiceAddress(ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto)
        {
            SettingsClassProxy.RefreshDTO(dto);
            Guid contextId;
            SettingsClassProxy proxy = SettingsAppDomainManager.Instance().GetSettingsClassProxyFromNewAppDomain(out contextId);
            try
            {
                return proxy.GetServiceAddress(dto);
            }
            finally
            {
                // Releases only the domain this call took, leaving the spare and any other domain
                // in use untouched.
                SettingsAppDomainManager.Instance().ReleaseAppDomain(contextId);
            }
        }
    }
}
