// Stand-in for the maker's settings service contracts library (ZENMETRA.Services.Settings.Contracts): data types of the service calls.
using System;
using System.Collections.Generic;
using ZENMETRA.Platform.Services.Client.Base;

namespace ZENMETRA.Platform.Services.Client.Base
{
    public enum ServiceBindingTypes { NetTcp, Rest }
}

namespace ZENMETRA.Services.Settings.Contracts.ServiceHost
{
    public enum NServiceCallStatus { Success, Fail }

    [Serializable]
    public class NServiceCallResult
    {
        public NServiceCallStatus CallStatus { get; set; }
        public string CallStatusText { get; set; }
    }

    [Serializable]
    public class SettingsDTO
    {
        public int? AppId { get; set; }
        public string Id { get; set; }
        public string Version { get; set; }
        public string DisplayName { get; set; }
        public byte[] Icon { get; set; }
        public string Setting { get; set; }
        public int? SettingsGroupId { get; set; }
    }

    [Serializable]
    public class SettingsGroupDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    [Serializable]
    public class SearchSettingsRequest
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public bool IsVisible { get; set; }
        public string DisplayNameSubstring { get; set; }
        public string GroupNameSubstring { get; set; }
        public string IdSubstring { get; set; }
        public string VersionSubstring { get; set; }
    }

    [Serializable]
    public class GetSettingsRequest
    {
        public int AppId { get; set; }
        public string Id { get; set; }
        public string Version { get; set; }
    }

    [Serializable]
    public class UpdateSettingsRequest
    {
        public int AppId { get; set; }
        public string Id { get; set; }
        public string Version { get; set; }
        public string Settings { get; set; }
        public bool CheckSchema { get; set; }
    }

    [Serializable]
    public class CheckServiceStatusRequest
    {
        public string ServiceAddress { get; set; }
        public ServiceBindingTypes ServiceBindingType { get; set; }
    }

    [Serializable]
    public class GetSettingsGroupsResponse : NServiceCallResult { public SettingsGroupDTO[] Groups { get; set; } }

    [Serializable]
    public class SettingsResponse : NServiceCallResult { public SettingsDTO[] SettingDTOs { get; set; } }

    [Serializable]
    public class GetSettingResponse : NServiceCallResult
    {
        public string AppSettings { get; set; }
        public byte[] AppSettingsRowVersion { get; set; }
    }

    [Serializable]
    public class FormLibrary
    {
        public string FileName { get; set; }
        public byte[] FileContent { get; set; }
    }

    [Serializable]
    public class SettingsLibraryResponse : NServiceCallResult
    {
        public byte[] Library { get; set; }
        public List<FormLibrary> FormLibraries { get; set; }
    }

    [Serializable]
    public class CheckServiceStatusResponse : NServiceCallResult { public bool IsAlive { get; set; } }
}
