// Stand-in for the settings service: a small HTTP server serving groups, entries, settings libraries, updates and service checks as JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using ZENMETRA.Services.Settings.Contracts.ServiceHost;
using ZENMETRA.Platform.Services.Client.Base;

namespace SettingsService
{
    public class SettingsServer
    {
        public class Entry
        {
            public int AppId { get; set; }
            public string Id { get; set; }
            public string Version { get; set; }
            public string DisplayName { get; set; }
            public bool IsVisible { get; set; }
            public int? SettingsGroupId { get; set; }
            public byte[] Icon { get; set; }
            public string Setting { get; set; }
            public string Library { get; set; }
            public List<string> FormLibraries { get; set; }
            [JsonIgnore] public long RowVersion = 1;
        }

        public class Data
        {
            public List<SettingsGroupDTO> Groups { get; set; } = new List<SettingsGroupDTO>();
            public List<Entry> Entries { get; set; } = new List<Entry>();
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly Data data;
        private readonly string libraryFile;
        private readonly string baseDir = AppDomain.CurrentDomain.BaseDirectory;
        private readonly object sync = new object();

        public string Prefix { get; }

        // dataFile: the JSON file of groups and entries; libraryFile (optional): one library file handed out for every
        // entry instead of the file each entry names (relative names are taken from this program's folder).
        public SettingsServer(string prefix, string dataFile, string libraryFile = null)
        {
            Prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
            data = JsonConvert.DeserializeObject<Data>(File.ReadAllText(Path.Combine(baseDir, dataFile)));
            this.libraryFile = libraryFile;
            listener.Prefixes.Add(Prefix);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "SettingsServer" }.Start();
        }

        public void Stop()
        {
            try { listener.Close(); } catch (ObjectDisposedException) { }
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                new Thread(() => Serve(ctx)) { IsBackground = true }.Start();
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            int status = 200;
            string text;
            try
            {
                if (ctx.Request.HttpMethod != "POST")
                {
                    text = "Settings service stand-in is running.\n";
                }
                else
                {
                    string body;
                    using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                    var result = Call(ctx.Request.Url.Segments.Last().Trim('/'), body);
                    if (result == null) { status = 404; text = "Unknown method " + ctx.Request.Url.AbsolutePath; }
                    else text = JsonConvert.SerializeObject(result);
                }
            }
            catch (Exception exc)
            {
                status = 500;
                text = exc.Message;
            }
            try
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = status == 200 && ctx.Request.HttpMethod == "POST" ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        private static T Read<T>(string body) => JsonConvert.DeserializeObject<T>(body) ?? throw new Exception("Empty request.");

        private NServiceCallResult Call(string method, string body)
        {
            switch (method)
            {
                case "GetAllSettingsGroups": return new GetSettingsGroupsResponse { Groups = data.Groups.ToArray() };
                case "GetAllSettings": return GetAllSettings(Read<SearchSettingsRequest>(body));
                case "GetSettings": return GetSettings(Read<GetSettingsRequest>(body));
                case "GetSettingsLibrary": return GetSettingsLibrary(Read<GetSettingsRequest>(body));
                case "UpdateSettings": return UpdateSettings(Read<UpdateSettingsRequest>(body));
                case "CheckServiceStatus": return CheckServiceStatus(Read<CheckServiceStatusRequest>(body));
                default: return null;
            }
        }

        private static bool Has(string value, string part) =>
            string.IsNullOrEmpty(part) || (value != null && value.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0);

        private SettingsResponse GetAllSettings(SearchSettingsRequest r)
        {
            lock (sync)
            {
                var found = data.Entries.Where(e => e.IsVisible == r.IsVisible && Has(e.DisplayName, r.DisplayNameSubstring) && Has(e.Id, r.IdSubstring)
                    && Has(e.Version, r.VersionSubstring) && Has(data.Groups.FirstOrDefault(g => g.Id == e.SettingsGroupId)?.Name, r.GroupNameSubstring));
                if (r.PageSize > 0) found = found.Skip((Math.Max(r.PageNumber, 1) - 1) * r.PageSize).Take(r.PageSize);
                return new SettingsResponse
                {
                    SettingDTOs = found.Select(e => new SettingsDTO { AppId = e.AppId, Id = e.Id, Version = e.Version, DisplayName = e.DisplayName,
                        Icon = e.Icon, Setting = e.Setting, SettingsGroupId = e.SettingsGroupId }).ToArray()
                };
            }
        }

        private Entry Find(int appId, string id, string version) => data.Entries.FirstOrDefault(e => e.AppId == appId
            && string.Equals(e.Id, id, StringComparison.OrdinalIgnoreCase) && string.Equals(e.Version?.Trim(), version?.Trim(), StringComparison.OrdinalIgnoreCase));

        private static T NotFound<T>(int appId, string id, string version) where T : NServiceCallResult, new() =>
            new T { CallStatus = NServiceCallStatus.Fail, CallStatusText = string.Format("No settings entry with AppId {0}, Id '{1}', Version '{2}'.", appId, id, version) };

        private GetSettingResponse GetSettings(GetSettingsRequest r)
        {
            lock (sync)
            {
                var e = Find(r.AppId, r.Id, r.Version);
                if (e == null) return NotFound<GetSettingResponse>(r.AppId, r.Id, r.Version);
                var rowVersion = BitConverter.GetBytes(e.RowVersion);
                if (BitConverter.IsLittleEndian) Array.Reverse(rowVersion);
                return new GetSettingResponse { AppSettings = e.Setting, AppSettingsRowVersion = rowVersion };
            }
        }

        private SettingsLibraryResponse GetSettingsLibrary(GetSettingsRequest r)
        {
            Entry e;
            lock (sync) e = Find(r.AppId, r.Id, r.Version);
            if (e == null) return NotFound<SettingsLibraryResponse>(r.AppId, r.Id, r.Version);
            return new SettingsLibraryResponse
            {
                Library = File.ReadAllBytes(Path.Combine(baseDir, libraryFile ?? e.Library)),
                FormLibraries = (e.FormLibraries ?? new List<string>()).Select(f => new FormLibrary { FileName = f, FileContent = File.ReadAllBytes(Path.Combine(baseDir, f)) }).ToList()
            };
        }

        private NServiceCallResult UpdateSettings(UpdateSettingsRequest r)
        {
            lock (sync)
            {
                var e = Find(r.AppId, r.Id, r.Version);
                if (e == null) return NotFound<NServiceCallResult>(r.AppId, r.Id, r.Version);
                e.Setting = r.Settings;
                e.RowVersion++;
                return new NServiceCallResult();
            }
        }

        private static CheckServiceStatusResponse CheckServiceStatus(CheckServiceStatusRequest r)
        {
            var response = new CheckServiceStatusResponse();
            try
            {
                if (r.ServiceBindingType == ServiceBindingTypes.Rest)
                {
                    var request = (HttpWebRequest)WebRequest.Create(r.ServiceAddress);
                    request.Timeout = request.ReadWriteTimeout = 3000;
                    request.Proxy = null;
                    try { request.GetResponse().Close(); }
                    catch (WebException exc) when (exc.Response != null) { exc.Response.Close(); }
                }
                else
                {
                    var uri = new Uri(r.ServiceAddress);
                    using (var client = new TcpClient())
                    {
                        var wait = client.BeginConnect(uri.Host, uri.Port > 0 ? uri.Port : 808, null, null);
                        if (!wait.AsyncWaitHandle.WaitOne(3000)) throw new TimeoutException("No answer from " + r.ServiceAddress);
                        client.EndConnect(wait);
                    }
                }
                response.IsAlive = true;
            }
            catch (Exception exc)
            {
                response.CallStatusText = exc.Message;
            }
            return response;
        }
    }
}
