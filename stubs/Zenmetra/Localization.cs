// Stand-in for the maker's localization library (ZENMETRA.Common.Localization): languages and enum texts from resources.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using ZENMETRA.Common.Localization.Attributes;
using ZENMETRA.Common.Localization.ResourcePool;

namespace ZENMETRA.Common.Localization
{
    public enum LanguageTypeEnum { Turkish, English, Russian, AzericeLatin, AzericeKiril, en_US = English }
}

namespace ZENMETRA.Common.Localization.Attributes
{
    [AttributeUsage(AttributeTargets.Enum)]
    public class NLanguageResourceAttribute : Attribute
    {
        public NLanguageResourceAttribute(string baseName, Type resourceType) { BaseName = baseName; ResourceType = resourceType; }
        public string BaseName { get; }
        public Type ResourceType { get; }
    }
}

namespace ZENMETRA.Common.Localization.ResourcePool
{
    public class NLanguageResourceAssemblyInfo
    {
        public string BaseName { get; set; }
        public Assembly Assembly { get; set; }
    }

    public interface INLanguageResourcePoolProvider
    {
        NLanguageResourceAssemblyInfo[] GetExtensionResources();
        string GetAppType();
        decimal GetAppVersion();
        Guid? GetTenantId();
        string GetConnectionString();
    }

    public static class NLanguageResourcePool
    {
        public static INLanguageResourcePoolProvider Provider { get; private set; }

        public static void RegisterProvider(INLanguageResourcePoolProvider provider) { Provider = provider; }
    }
}

namespace ZENMETRA.Common.Localization.Extensions
{
    public static class LanguageExtensions
    {
        static readonly ConcurrentDictionary<string, ResourceManager> managers = new ConcurrentDictionary<string, ResourceManager>();

        public static CultureInfo ToCultureInfo(this LanguageTypeEnum language)
        {
            switch (language)
            {
                case LanguageTypeEnum.Turkish: return new CultureInfo("tr-TR");
                case LanguageTypeEnum.Russian: return new CultureInfo("ru-RU");
                case LanguageTypeEnum.AzericeLatin: return new CultureInfo("az-Latn-AZ");
                case LanguageTypeEnum.AzericeKiril: return new CultureInfo("az-Cyrl-AZ");
                default: return new CultureInfo("en-US");
            }
        }

        public static LanguageTypeEnum CultureInfoToLanguageTypeEnum(this CultureInfo culture)
        {
            string name = culture?.Name ?? "";
            if (name.StartsWith("tr", StringComparison.OrdinalIgnoreCase)) return LanguageTypeEnum.Turkish;
            if (name.StartsWith("ru", StringComparison.OrdinalIgnoreCase)) return LanguageTypeEnum.Russian;
            if (name.StartsWith("az-Cyrl", StringComparison.OrdinalIgnoreCase)) return LanguageTypeEnum.AzericeKiril;
            if (name.StartsWith("az", StringComparison.OrdinalIgnoreCase)) return LanguageTypeEnum.AzericeLatin;
            return LanguageTypeEnum.English;
        }

        public static string TranslateFromResourcePool(this Enum value) => Translate(value, Thread.CurrentThread.CurrentUICulture);

        public static string TranslateFromResourcePool(this Enum value, LanguageTypeEnum language) => Translate(value, language.ToCultureInfo());

        static string Translate(Enum value, CultureInfo culture)
        {
            string name = value.ToString();
            var attr = value.GetType().GetCustomAttribute<NLanguageResourceAttribute>();
            string text = null;
            if (attr != null)
                text = Lookup(attr.BaseName, (attr.ResourceType ?? value.GetType()).Assembly, name, culture);
            var extensions = NLanguageResourcePool.Provider?.GetExtensionResources();
            if (text == null && extensions != null)
                foreach (var info in extensions)
                    if (info != null && (text = Lookup(info.BaseName, info.Assembly, name, culture)) != null) break;
            return text ?? name;
        }

        static string Lookup(string baseName, Assembly assembly, string name, CultureInfo culture)
        {
            if (baseName == null || assembly == null) return null;
            try
            {
                var manager = managers.GetOrAdd(baseName + "|" + assembly.FullName, _ => new ResourceManager(baseName, assembly));
                return manager.GetString(name, culture);
            }
            catch (MissingManifestResourceException) { return null; }
        }
    }
}
