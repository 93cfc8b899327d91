// Stand-in for the maker's settings service client library (ZENMETRA.Services.Settings.Contracts): JSON over HTTP POST to the settings service.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using ZENMETRA.Common.Types.Patterns;
using ZENMETRA.Services.Settings.Contracts.ServiceHost;

namespace ZENMETRA.Services.Settings.Contracts.Constants
{
    public static class StringConstants
    {
        public const string PublicKey = "ZENMETRA.Settings.PublicKey";
    }
}

namespace ZENMETRA.Services.Settings.Contracts.Proxies
{
    public static class SettingsProxyHelper
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

        public static string SerializeSettings(object value, string key) => JsonConvert.SerializeObject(value, settings);

        public static object DeserializeSettings(string text, Type type, string key) =>
            string.IsNullOrWhiteSpace(text) ? Activator.CreateInstance(type) : JsonConvert.DeserializeObject(text, type, settings);
    }
}

namespace ZENMETRA.Services.Settings.Contracts.Client
{
    public class SettingsServiceConnect : NSingleton<SettingsServiceConnect>
    {
        const string AddressKey = "SettingsServiceAddress";
        const int TimeoutMs = 60000;

        public CheckServiceStatusResponse CheckServiceStatus(CheckServiceStatusRequest request) => Call<CheckServiceStatusResponse>("CheckServiceStatus", request);
        public GetSettingsGroupsResponse GetAllSettingsGroups() => Call<GetSettingsGroupsResponse>("GetAllSettingsGroups", new object());
        public SettingsResponse GetAllSettings(SearchSettingsRequest request) => Call<SettingsResponse>("GetAllSettings", request);
        public GetSettingResponse GetSettings(GetSettingsRequest request) => Call<GetSettingResponse>("GetSettings", request);
        public SettingsLibraryResponse GetSettingsLibrary(GetSettingsRequest request) => Call<SettingsLibraryResponse>("GetSettingsLibrary", request);
        public NServiceCallResult UpdateSettings(UpdateSettingsRequest request) => Call<NServiceCallResult>("UpdateSettings", request);

        static T Call<T>(string method, object request)
        {
            var http = (HttpWebRequest)WebRequest.Create(GetAddress() + method);
            http.Method = "POST";
            http.ContentType = "application/json; charset=utf-8";
            http.Timeout = http.ReadWriteTimeout = TimeoutMs;
            http.Proxy = null;
            http.ServicePoint.Expect100Continue = false;
            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request));
            http.ContentLength = body.Length;
            using (var stream = http.GetRequestStream()) stream.Write(body, 0, body.Length);
            try
            {
                using (var response = (HttpWebResponse)http.GetResponse())
                {
                    var text = ReadText(response);
                    if (response.StatusCode != HttpStatusCode.OK)
                        throw new WebException(string.Format("Settings service answered {0}: {1}", (int)response.StatusCode, text));
                    return JsonConvert.DeserializeObject<T>(text);
                }
            }
            catch (WebException e) when (e.Response is HttpWebResponse failed)
            {
                throw new WebException(string.Format("Settings service answered {0}: {1}", (int)failed.StatusCode, ReadText(failed)), e, e.Status, null);
            }
        }

        static string ReadText(WebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8)) return reader.ReadToEnd();
        }

        // Environment variable, then this program's config, then the first *.exe.config in the base directory holding the key.
        static string GetAddress()
        {
            var address = Environment.GetEnvironmentVariable("SETTINGS_SERVICE_ADDRESS");
            if (string.IsNullOrWhiteSpace(address)) address = ConfigurationManager.AppSettings[AddressKey];
            if (string.IsNullOrWhiteSpace(address))
                foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.exe.config").OrderBy(f => f, StringComparer.Ordinal))
                {
                    try
                    {
                        address = XDocument.Load(file).Descendants("appSettings").Elements("add")
                            .FirstOrDefault(e => (string)e.Attribute("key") == AddressKey)?.Attribute("value")?.Value;
                    }
                    catch (Exception) { address = null; }
                    if (!string.IsNullOrWhiteSpace(address)) break;
                }
            if (string.IsNullOrWhiteSpace(address)) throw new ConfigurationErrorsException("No " + AddressKey + " found in the environment or configuration.");
            address = address.Trim();
            return address.EndsWith("/") ? address : address + "/";
        }
    }
}
