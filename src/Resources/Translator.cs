/*
 * Adds a Translate extension on ContentEnum that looks the value up in the localization resource
 * pool.
 */
using ZENMETRA.Common.Localization;
using ZENMETRA.Common.Localization.Extensions;
using ZENMETRA.Common.Localization.ResourcePool;
using ZENMETRA.Services.Settings.ControlPanel.Resources;

namespace ZENMETRA.Services.Settings.ControlPanel.Resources
{
    public static class Translator
    {
        public static string Translate(this ContentEnum lang, bool isTraceTranslate = false)
        {
            // With isTraceTranslate set, the language comes from the current thread's culture;
            // otherwise TranslateFromResourcePool is called with no language argument.
            return isTraceTranslate ? lang.TranslateFromResourcePool(System.Threading.Thread.CurrentThread.CurrentCulture.CultureInfoToLanguageTypeEnum()) : lang.TranslateFromResourcePool();
        }    
    }
}
