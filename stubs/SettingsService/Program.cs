// Stand-in for the settings service: console host of SettingsServer; address from the argument or App.config.
using System;
using System.Configuration;
using System.Threading;

namespace SettingsService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["SettingsServiceAddress"];
            var server = new SettingsServer(prefix, ConfigurationManager.AppSettings["SettingsDataFile"]);
            server.Start();
            Console.WriteLine("Settings service stand-in listening on {0} (Ctrl+C stops it).", server.Prefix);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
