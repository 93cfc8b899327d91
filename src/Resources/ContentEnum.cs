/*
 * Keys for localized text. The attribute names the Content resource base name and the Content
 * type, and members such as ContentEnum.Cancel and ContentEnum.SettingsService are passed to
 * Translator.Translate elsewhere in this code.
 */
using ZENMETRA.Common.Localization.Attributes;

namespace ZENMETRA.Services.Settings.ControlPanel.Resources
{
    [NLanguageResource("ZENMETRA.Services.Settings.ControlPanel.Resources.Content", typeof(Content))]
    public enum ContentEnum
    {
        /// <summary>
        /// Ok is 0 and each later member is one more. Inserting or reordering members changes the
        /// numbers of every member after that point.
        /// </summary>
        Ok,
        Cancel,
        Save,
        Add,
        Remove,
        ListForm,
        PropertyNotFound,
        FindDetail,
        Group,
        Name,
        Code,
        Version,
        From,
        EMailClientType,
        WithoutSubject,
        WithoutContent,
        UseSsl,
        EMailSettings,
        SmtpSettings,
        ServerAddress,
        PortNumber,
        UserName,
        Password,
        ExchangeVersion,
        OpenRelay,
        FillAutomatic,
        Test,
        SaveMail,
        InProgress,
        PleaseWait,
        Services,
        UpdateInSeconds,
        ServicesLoading,
        Reset,
        Edit,
        Expand,
        Collapse,
        ShowDescription,
        ShowToolbar,
        /// <summary>
        /// Kept as Sort1, with its digit, exactly as declared.
        /// </summary>
        Sort1,
        NoSort,
        Alphabetical,
        Category,
        CategorizedAlphabetical,
        MinimumValue,
        MaximumValue,
        Error,
        SelectDatabase,
        Filter,
        Refresh,
        None,
        SettingsService,
        ListView,
        IconView,
        /// <summary>
        /// The last member, so adding a new key here leaves every existing number unchanged.
        /// </summary>
        DetailView
    }
}
