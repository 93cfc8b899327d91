// Stand-in for the maker's settings attributes (ZENMETRA.Services.Settings.Shared, ZENMETRA.Service.Settings.Customs, ZENMETRA.Common.Types.Settings).
using System;

namespace ZENMETRA.Services.Settings.Shared
{
    public static class SettingHelper
    {
        // Put in front of a property's description; must stay regex-safe (the grid matches it with \d*).
        public const string SettingsPropertyOrderFormat = "#{0}# ";
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class MaxValueAttribute : Attribute
    {
        public MaxValueAttribute(double value) { Value = value; }
        public double Value { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class MinValueAttribute : Attribute
    {
        public MinValueAttribute(double value) { Value = value; }
        public double Value { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class NetTcpBindingServiceAddressAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class RestBindingServiceAddressAttribute : Attribute { }
}

namespace ZENMETRA.Services.Settings.Shared.Interface
{
    public interface ICustomSettingsForm
    {
        object Settings { get; set; }
        Type GetSettingsType();
        bool ShowDialogForm();
    }
}

namespace ZENMETRA.Service.Settings.Customs
{
    [AttributeUsage(AttributeTargets.Property)]
    public class CustomEditorAttribute : Attribute
    {
        public CustomEditorAttribute(string customFormAssemblyQualifiedName) { CustomFormAssemblyQualifiedName = customFormAssemblyQualifiedName; }
        public string CustomFormAssemblyQualifiedName { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class DynamicValidationAttribute : Attribute
    {
        public DynamicValidationAttribute(string validationScript) { ValidationScript = validationScript; }
        public string ValidationScript { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class UniqueCollectionValuteAttribute : Attribute
    {
        public UniqueCollectionValuteAttribute(string key) { Key = key; }
        public string Key { get; }
    }
}

namespace ZENMETRA.Common.Types.Settings
{
    public enum NSettingType { None, ConnectionString }

    [AttributeUsage(AttributeTargets.Property)]
    public class NSettingAttribute : Attribute
    {
        public NSettingType Type { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
    }
}
