using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using SettingsService;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENMETRA.Services.Settings.ControlPanel.Tests
{
    /// <summary>Runs the settings service stand-in on a free port and points the program's client at it.</summary>
    public class ServiceFixture : IDisposable
    {
        public ServiceFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            this.Address = "http://127.0.0.1:" + port + "/";
            Environment.SetEnvironmentVariable("SETTINGS_SERVICE_ADDRESS", this.Address);
            this.Server = new SettingsServer(this.Address, "SampleEntries.json");
            this.Server.Start();
        }

        public string Address { get; private set; }
        public SettingsServer Server { get; private set; }

        public void Dispose()
        {
            this.Server.Stop();
        }
    }

    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }

    /// <summary>Closes every modal form that opens while it runs, keeping each one's text.</summary>
    public sealed class ModalCloser : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 200 };
        private readonly HashSet<Form> known = new HashSet<Form>();

        /// <summary>Closes with result the modal forms that which picks (all when null), after before has run on each.</summary>
        public ModalCloser(DialogResult result = DialogResult.Cancel, Func<Form, bool> which = null, Action<Form> before = null)
        {
            foreach (Form f in Application.OpenForms) this.known.Add(f);
            this.timer.Tick += (s, e) =>
            {
                foreach (Form f in new List<Form>(Application.OpenForms.Cast()))
                {
                    if (this.known.Contains(f) || !f.Modal || (which != null && !which(f))) continue;
                    this.known.Add(f);
                    this.Texts.Add(f.Text + ": " + Describe(f));
                    before?.Invoke(f);
                    f.DialogResult = result;
                }
            };
            this.timer.Start();
        }

        public List<string> Texts { get; } = new List<string>();

        private static string Describe(Control c)
        {
            // Mono's message box draws its text itself and keeps it in this field.
            var field = c.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var s = field == null ? string.Empty : (string)field.GetValue(c);
            foreach (Control child in c.Controls) s += child.Text + " " + Describe(child);
            return s;
        }

        public void Dispose()
        {
            this.timer.Dispose();
        }
    }

    internal static class FormCollectionExtensions
    {
        public static IEnumerable<Form> Cast(this FormCollection forms)
        {
            foreach (Form f in forms) yield return f;
        }
    }
}
