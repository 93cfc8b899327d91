// Stand-in for the maker's common library (ZENMETRA.Common): singleton, value extensions, tracing and JSON serializers.
using System;
using System.Collections.Generic;

namespace ZENMETRA.Common.Types.Patterns
{
    public class NSingleton<T> where T : class
    {
        static readonly Lazy<T> instance = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true), true);

        public static T Instance() => instance.Value;
    }
}

namespace ZENMETRA.Common.Utils.Extensions
{
    public static class ObjectExtensions
    {
        public static bool Assigned<T>(this T value) => value != null && !(value is string s && s.Length == 0);

        public static bool NotAssigned<T>(this T value) => !value.Assigned();

        public static List<T> ToList<T>(this Array array)
        {
            var list = new List<T>();
            if (array != null) foreach (var item in array) list.Add((T)item);
            return list;
        }
    }
}

namespace ZENMETRA.Common.Utils.Diagnostics.Tracing
{
    public class NTrace : ZENMETRA.Common.Types.Patterns.NSingleton<NTrace>
    {
        public void Error(Exception exception) => System.Diagnostics.Trace.TraceError(exception?.ToString());

        public void Error(string message, bool flush)
        {
            System.Diagnostics.Trace.TraceError(message);
            if (flush) System.Diagnostics.Trace.Flush();
        }
    }
}

namespace ZENMETRA.Common.Utils.Serialization
{
    using Newtonsoft.Json;

    public class NJsonSerializer
    {
        readonly JsonSerializerSettings settings;

        public NJsonSerializer(JsonSerializerSettings settings) { this.settings = settings; }

        public string Serialize<T>(T value) => JsonConvert.SerializeObject(value, typeof(T), settings);
        public string Serialize(object value) => JsonConvert.SerializeObject(value, settings);
        public T Deserialize<T>(string text) => JsonConvert.DeserializeObject<T>(text, settings);
        public object Deserialize(string text, Type type) => JsonConvert.DeserializeObject(text, type, settings);
    }

    public static class NSerializer
    {
        public static readonly NJsonSerializer JSONSimple = new NJsonSerializer(new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
        // Light: leaves out null values.
        public static readonly NJsonSerializer JSONLight = new NJsonSerializer(new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace, NullValueHandling = NullValueHandling.Ignore });
    }
}
