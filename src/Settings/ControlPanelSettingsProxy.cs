/*
 * Loads the control panel settings from a JSON file when the singleton proxy is constructed. If
 * the file is missing, it creates settings with US English as the language and writes them out.
 * SaveSettings rewrites the whole file from the Settings property.
 */
using System.IO;
using ZENMETRA.Common.Localization;
using ZENMETRA.Common.Types.Patterns;
using ZENMETRA.Common.Utils;
using ZENMETRA.Common.Utils.Serialization;


namespace ZENMETRA.Services.Settings.ControlPanel.Settings
{
    public class ControlPanelSettingsProxy : NSingleton<ControlPanelSettingsProxy>
    {
        public ControlPanelSettings Settings { get; set; }

        /// <summary>
        /// A relative path, so the file is read and written in the process's current directory.
        /// </summary>
        private string fileName = "CurrentSettings.config";

        public ControlPanelSettingsProxy()
        {
            if (File.Exists(fileName))
            {
                Settings = NSerializer.JSONLight.Deserialize<ControlPanelSettings>(File.ReadAllText(fileName));
            }
            else
            {
                Settings = new ControlPanelSettings { CurrentLanguage = LanguageTypeEnum.en_US };
                SaveSettings();
            }
        }

        private object _lock = new object();
        public void SaveSettings()
        {
            File.WriteAllText(fileName, NSerializer.JSONLight.Serialize<ControlPanelSettings>(Settings));
        }
    }
}
