using System;
using System.ServiceModel;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using ZENMETRA.Common.Localization;
using ZENMETRA.Services.Settings.ControlPanel.Constants;
using ZENMETRA.Services.Settings.ControlPanel.DTOs;
using ZENMETRA.Services.Settings.ControlPanel.Enums;
using ZENMETRA.Services.Settings.ControlPanel.Forms;
using ZENMETRA.Services.Settings.ControlPanel.Resources;
using ZENMETRA.Services.Settings.Shared.Interface;

namespace ZENMETRA.Services.Settings.ControlPanel
{
    /// <summary>
    /// Handlers receive the newly chosen language.
    /// </summary>
    public delegate void ChangeCurrentCultureInfo(LanguageTypeEnum languageType);

    /// <summary>
    /// None is the zero value, so an unset field means no sorting or grouping.
    /// </summary>
    enum SortAndGroupType
    {
        None,
        Name,
        Version,
        Category
    }
}
