/*
 * A serializable abstract base that holds the name, display name, description and address shared
 * by the service-info types, so only its subclasses can be created.
 */
using System;

namespace ZENMETRA.Services.Settings.ControlPanel.DTOs
{
    [System.SerializableAttribute]
    public abstract class ServiceInfoDTOBase
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string ServiceAddress { get; set; }
    }
}
