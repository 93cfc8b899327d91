// Stand-in for a settings library handed out by the settings service: a sample settings class using every rule and editor of the grid.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZENMETRA.Common.Types.Settings;
using ZENMETRA.Common.Types.Settings.Globals;
using ZENMETRA.Services.Settings.Shared;

namespace ZENMETRA.Service.Settings.Customs
{
    public static class SettingHelper
    {
        public static string GetSettingsClassName() => typeof(SampleSettings).FullName;
    }

    [Serializable]
    public class SampleSettings
    {
        private const string Editors = "ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomEditors.";
        private const string Program = ", ZENMETRA.Services.Settings.ControlPanel";
        private const string BaseEditor = "Telerik.WinControls.UI.BaseInputEditor, Telerik.WinControls";

        [Category("General"), DisplayName("Retry count"), Description("#1# How often a failed call is retried (0 to 10).")]
        [MinValue(0), MaxValue(10)]
        public int RetryCount { get; set; } = 3;

        [Category("General"), DisplayName("Cache size (%)"), Description("#2# Share of memory used for the cache (0 to 100).")]
        [NSetting(MinValue = 0, MaxValue = 100)]
        public int CacheSizePercent { get; set; } = 50;

        [Category("General"), DisplayName("Timeout (s)"), Description("#3# Call timeout in seconds; must be a multiple of 5.")]
        [DynamicValidation("if (TimeoutSeconds % 5 != 0) throw new Exception(\"Timeout must be a multiple of 5\");")]
        public int TimeoutSeconds { get; set; } = 30;

        [Category("General"), DisplayName("Notes"), Description("#4# Free text, edited in a multi-line window.")]
        [CustomEditor("ZENMETRA.Services.Settings.ControlPanel.Forms.RichTextBoxForm, ZENMETRA.Services.Settings.ControlPanel, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]
        public string Notes { get; set; } = string.Empty;

        [Category("General"), DisplayName("Log file"), Description("#5# File the service writes its log to.")]
        [Editor(Editors + "OpenFileEditor" + Program, BaseEditor)]
        public string LogFile { get; set; }

        [Category("General"), DisplayName("Data folder"), Description("#6# Folder for exported data.")]
        [Editor(Editors + "OpenFolderEditor" + Program, BaseEditor)]
        public string DataFolder { get; set; }

        [Category("Collections"), DisplayName("Allowed hosts"), Description("#1# Host names allowed to call; no duplicates.")]
        [UniqueCollectionValute("")]
        public string[] AllowedHosts { get; set; } = new string[0];

        [Category("Collections"), DisplayName("Users"), Description("#2# User accounts; each name only once.")]
        [Editor(Editors + "CustomCollectionEditor" + Program, BaseEditor), UniqueCollectionValute("Name")]
        public List<SampleUser> Users { get; set; } = new List<SampleUser>();

        [Category("Collections"), DisplayName("Tags"), Description("#3# Free labels.")]
        [Editor(Editors + "CustomCollectionEditor" + Program, BaseEditor)]
        public List<string> Tags { get; set; } = new List<string>();

        [Category("Connections"), DisplayName("Database"), Description("#1# Connection string of the database.")]
        [NSetting(Type = NSettingType.ConnectionString), Editor(Editors + "ConnectionStringEditor" + Program, BaseEditor)]
        public string ConnectionString { get; set; }

        [Category("Connections"), DisplayName("Mail"), Description("#2# Mail server used for notices.")]
        [Editor(Editors + "MailEditor" + Program, BaseEditor)]
        public MailSettings Mail { get; set; } = new MailSettings();

        [Category("Connections"), DisplayName("Settings service"), Description("#3# REST address of the settings service.")]
        [RestBindingServiceAddress]
        public string SettingsServiceAddress { get; set; }

        [Category("Connections"), DisplayName("Report service"), Description("#4# NetTcp address of the report service.")]
        [NetTcpBindingServiceAddress]
        public string ReportServiceAddress { get; set; }

        [Category("Connections"), DisplayName("Backup"), Description("#5# Backup options.")]
        // The converter sits on the property, not the class: on the class, Newtonsoft would write the object as a string.
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public BackupOptions Backup { get; set; } = new BackupOptions();

        [Browsable(false), RestBindingServiceAddress]
        public string LegacyServiceAddress { get; set; }
    }

    [Serializable]
    public class SampleUser
    {
        [DisplayName("Name"), Description("#1# Login name.")]
        public string Name { get; set; }

        [DisplayName("Role"), Description("#2# Role of the user.")]
        public string Role { get; set; }

        public override string ToString() => Name;
    }

    [Serializable]
    public class BackupOptions
    {
        [DisplayName("Backup service"), Description("#1# NetTcp address of the backup service.")]
        [NetTcpBindingServiceAddress]
        public string BackupServiceAddress { get; set; }

        [DisplayName("Keep days"), Description("#2# Days a backup is kept (1 to 365).")]
        [MinValue(1), MaxValue(365)]
        public int KeepDays { get; set; } = 7;

        public override string ToString() => BackupServiceAddress;
    }
}
