/*
 * Shared string constants used by this program: a theme name, property names, short Turkish
 * labels, composite format templates, a settings assembly name and other identifiers, a
 * folder-name template, and Turkish service status messages. Being const, each value is compiled
 * into any code that reads it.
 */
namespace ZENMETRA.Services.Settings.ControlPanel.Constants
{
    public class StringConstants
    {
        public const string VisualStudio2012Light = "VisualStudio2012Light";
        /// <summary>
        /// Turkish labels: Hata is "Error", Ad is "Name", Kategori is "Category", Versiyon is
        /// "Version" and Yok is "None".
        /// </summary>
        public const string Hata = "Hata";
        public const string Bounds = "Bounds";
        public const string Name = "Name";
        public const string Group = "Group";
        public const string Version = "Version";
        public const string Ad = "Ad";
        public const string Kategori = "Kategori";
        public const string Versiyon = "Versiyon";
        public const string Yok = "Yok";
        /// <summary>
        /// Joins two parts and appends the extension; for example ("icons\\", "Mail") gives
        /// "icons\\Mail.png".
        /// </summary>
        public const string ZeroOneDotPng = "{0}{1}.png";
        public const string SettingsLibraryAssemblyName = "ZENMETRA.Service.Settings.Customs";
        public const string SettingHelper = "SettingHelper";
        /// <summary>
        /// Joins two parts with a dot, so ("Settings", "dll") gives "Settings.dll".
        /// </summary>
        public const string ZeroDotOne = "{0}.{1}";
        public const string ZeroOne = "{0}{1}";
        public const string ZeroOneTwoThree = "{0}{1}{2}{3}";
        public const string ZeroOneTwoThreeFourFive = "{0}{1}{2}{3}{4}{5}";
        public const string Dot = ".";
        public const string Backslash = "\\";
        public const string dll = "dll";
        public const string GetSettingsClassName = "GetSettingsClassName";
        public const string Null = "Null";
        public const string Temp = "Temp";
        /// <summary>
        /// Builds a folder name; for example an id of 7 and a version of "2.1" give
        /// "AppId_7_Version_2.1".
        /// </summary>
        public const string SettingFolderTemplate = "AppId_{0}_Version_{1}";
        /// <summary>
        /// Turkish user-facing messages: the service address must not be empty, the service is
        /// closing, is closed, or has faulted.
        /// </summary>
        public const string Message_ServiceEndPointNotFound = "Servis adres bilgisi boş olamaz";
        public const string Message_ServiceClosing = "Servis kapatılıyor";
        public const string Message_ServiceClosed = "Servis kapatıldı";
        public const string Message_ServiceFaulted = "Servis faulted";

    }
}
