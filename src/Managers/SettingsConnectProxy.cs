/*
 * Static wrappers over the settings service client. ConnectService asks the service whether an
 * address is alive, using the NetTcp binding only for an exact NetTcpServiceInfoDTO and Rest
 * otherwise; any exception counts as not alive. The other two methods return the service's groups
 * or settings and throw with the service's status text when the call fails.
 */
using System;
using ZENMETRA.Platform.Services.Client.Base;
using ZENMETRA.Services.Settings.ControlPanel.DTOs;
using ZENMETRA.Services.Settings.Contracts.Client;
using ZENMETRA.Services.Settings.Contracts.ServiceHost;

namespace ZENMETRA.Services.Settings.ControlPanel.Managers
{
    public class SettingsConnectProxy
    {
        public static Boolean ConnectService(ServiceInfoDTOBase dto)
        {
            try
            {
                CheckServiceStatusResponse result = SettingsServiceConnect.Instance().CheckServiceStatus(new CheckServiceStatusRequest()
                {
                    ServiceAddress = dto.ServiceAddress,
                    ServiceBindingType = dto.GetType() == typeof(NetTcpServiceInfoDTO) ? ServiceBindingTypes.NetTcp : ServiceBindingTypes.Rest
                });

                return result.IsAlive;
            }
            catch
            {
                return false;
            }
        }

        public static ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsGroupDTO[] GetAllSettingsGroup()
        {
            GetSettingsGroupsResponse response = SettingsServiceConnect.Instance().GetAllSettingsGroups();

            if (response.CallStatus == NServiceCallStatus.Fail)
            {
                throw new Exception(response.CallStatusText);
            }

            return response.Groups;
        }

        public static ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO[] GetAllSettings(ZENMETRA.Services.Settings.Contracts.ServiceHost.SearchSettingsRequest request)
        {
            SettingsResponse response = SettingsServiceConnect.Instance().GetAllSettings(request);

            if (response.CallStatus == NServiceCallStatus.Fail)
            {
                throw new Exception(response.CallStatusText);
            }

            return response.SettingDTOs;
        }
    }
}
