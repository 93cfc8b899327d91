/*
 * Singleton holding the control panel's saved user preferences, which are the selected display
 * language.
 */
using ZENMETRA.Common.Localization;
using ZENMETRA.Common.Types.Patterns;

namespace ZENMETRA.Services.Settings.ControlPanel.Settings
{
    public class ControlPanelSettings : NSingleton<ControlPanelSettings>
    {
        public LanguageTypeEnum CurrentLanguage { get; set; }
    }
}
