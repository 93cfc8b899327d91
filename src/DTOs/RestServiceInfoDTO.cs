/*
 * A serializable service-info type that adds nothing to ServiceInfoDTOBase and differs only by its
 * type.
 */
using System;

namespace ZENMETRA.Services.Settings.ControlPanel.DTOs
{
    [System.SerializableAttribute]
    public class RestServiceInfoDTO : ServiceInfoDTOBase
    {
    }
}
