/*
 * Switches the main window's list to Turkish through its menu item and checks the translated
 * texts, the changed window title and the saved language. It then switches back to English and
 * checks the English texts and the saved choice again, so later tests in the collection start in
 * English.
 */
using System.IO;
using System.Linq;
using Telerik.WinControls.UI;
using Xunit;
using ZENMETRA.Common.Localization;
using ZENMETRA.Services.Settings.ControlPanel.Settings;

namespace ZENMETRA.Services.Settings.ControlPanel.Tests
{
    /// <summary>Changing the language: texts, window title, and the saved choice.</summary>
    [Collection("service")]
    public class LanguageTests
    {
        [Fact]
        public void TurkishChoiceRetranslatesTheTextsAndComesBackAtTheNextStart()
        {
            using (var form = Program.CreateMainForm())
            {
                var list = form.Controls.OfType<uscGroups>().Single();
                // ListTests.Field reads the control's private field by name.
                var turkish = ListTests.Field<RadMenuButtonItem>(list, "rmbTurkish");
                try
                {
                    turkish.PerformClick();
                    Assert.Equal("Sırala:", ListTests.Field<CommandBarLabel>(list, "lblSort").Text);
                    Assert.Equal("Ad", ListTests.Field<RadListView>(list, "lwSettingsMenu").Columns["Name"].HeaderText);
                    Assert.Equal("Ad", ListTests.Field<CommandBarDropDownList>(list, "commandBarDropDownSort").Items[1].Text);
                    Assert.Equal("İkon Görünümü", ListTests.Field<CommandBarToggleButton>(list, "btnIconView").ToolTipText);
                    // Only checks that the title moved away from the English one, not its Turkish
                    // wording.
                    Assert.NotEqual("Settings Service", form.Text);
                    // A new proxy reads the saved settings, so this shows the choice was stored,
                    // not only held by the open form.
                    Assert.Equal(LanguageTypeEnum.Turkish, new ControlPanelSettingsProxy().Settings.CurrentLanguage);
                }
                finally
                {
                    // Done in finally so a failed assertion above still puts the English language
                    // back for the other tests.
                    ListTests.Field<RadMenuButtonItem>(list, "rmbEnglish").PerformClick();
                }
                Assert.Equal("Sort:", ListTests.Field<CommandBarLabel>(list, "lblSort").Text);
                Assert.Equal("Refresh", ListTests.Field<CommandBarButton>(list, "cbbRefresh").ToolTipText);
                Assert.Equal(LanguageTypeEnum.English, new ControlPanelSettingsProxy().Settings.CurrentLanguage);
            }
        }
    }
}
