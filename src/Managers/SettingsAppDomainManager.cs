/*
 * Keeps one spare isolated application domain ready, each hosting a SettingsClassProxy, so a
 * caller can take a proxy without waiting for a domain to be built.
 * GetSettingsClassProxyFromNewAppDomain hands out the spare under a lock, building one first if
 * none is ready, and clears the spare id. It then starts a background thread that builds the next
 * spare. Domains are tracked by Guid in a shared dictionary, and the spare id is the one entry the
 * release methods treat differently. Each SettingsAppDomain creates its domain, unwraps the remote
 * proxy and registers a lease sponsor, then unregisters the sponsor and unloads the domain on
 * Dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using ZENMETRA.Common.Localization.Extensions;
using ZENMETRA.Common.Types.Patterns;
using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Services.Settings.ControlPanel.Settings;

namespace ZENMETRA.Services.Settings.ControlPanel.Managers
{
    internal class SettingsAppDomainManager : NSingleton<SettingsAppDomainManager>
    {
        #region Variables

        /// <summary>
        /// Holds every live domain under the id handed out to callers; entries leave only through
        /// ReleaseAppDomain.
        /// </summary>
        private ConcurrentDictionary<Guid, SettingsAppDomain> appDomains = new ConcurrentDictionary<Guid, SettingsAppDomain>();

        /// <summary>
        /// Id of the domain built but not yet handed out, with Guid.Empty meaning no spare is
        /// ready; CreateNewAppDomain sets it, and taking or releasing that domain clears it.
        /// </summary>
        private Guid unusedAppDomainId = Guid.Empty;

        /// <summary>
        /// Serializes the check and set of unusedAppDomainId between the caller and the background
        /// builder, so they neither both build a spare nor both take the same one.
        /// </summary>
        private object _lock = new object();

        #endregion

        #region Public Methods

        /// <summary>
        /// The out id identifies the domain behind the returned proxy; the caller passes it to
        /// ReleaseAppDomain, or relies on ReleaseUnusedAppDomains, once finished.
        /// </summary>
        public SettingsClassProxy GetSettingsClassProxyFromNewAppDomain(out Guid id)
        {
            SettingsClassProxy settingsProxy = null;

            lock (_lock)
            {
                if (this.unusedAppDomainId == Guid.Empty)
                {
                    // Builds synchronously while the lock is held; CreateNewAppDomain takes the
                    // same lock again, which works because Monitor locks are reentrant on one
                    // thread.
                    this.CreateNewAppDomain();
                }

                id = this.unusedAppDomainId;
                settingsProxy = this.appDomains[unusedAppDomainId].proxy;
                // Clearing the id marks the domain as taken, so the next CreateNewAppDomain call
                // builds a fresh spare instead of returning early.
                this.unusedAppDomainId = Guid.Empty;
            }

            // Set before the thread starts, so that thread, which has no culture of its own, uses
            // the configured language as its UI culture.
            CultureInfo.DefaultThreadCurrentUICulture = ControlPanelSettingsProxy.Instance().Settings.CurrentLanguage.ToCultureInfo();
            // Builds the next spare off the caller's thread, so the next request usually finds one
            // ready.
            var oThread = new Thread(CreateNewAppDomain);
            oThread.Start();

            return settingsProxy;
        }

        /// <summary>
        /// An unknown id does nothing; a known one is disposed, which unloads its domain, and is
        /// then removed.
        /// </summary>
        public void ReleaseAppDomain(Guid id)
        {
            SettingsAppDomain app;

            if (this.appDomains.ContainsKey(id))
            {
                this.appDomains[id].Dispose();
                appDomains.TryRemove(id, out app);

                // If the spare itself was released, clearing the id lets the next request build a
                // new one.
                if (this.unusedAppDomainId == id)
                {
                    this.unusedAppDomainId = Guid.Empty;
                }
            }
        }

        public void ReleaseAllAppDomains()
        {
            // The keys are copied into a list first because ReleaseAppDomain removes entries
            // during the loop.
            foreach (var id in this.appDomains.Keys.ToList())
            {
                this.ReleaseAppDomain(id);
            }
        }

        /// <summary>
        /// Releases every domain except the current spare, which includes domains already handed
        /// out to callers.
        /// </summary>
        public void ReleaseUnusedAppDomains()
        {
            foreach (var id in this.appDomains.Keys.ToList())
            {
                if (this.unusedAppDomainId != id)
                {
                    this.ReleaseAppDomain(id);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs both on a requesting thread and on the background thread; the early return keeps at
        /// most one spare at a time.
        /// </summary>
        private void CreateNewAppDomain()
        {
            lock (_lock)
            {
                if (unusedAppDomainId != Guid.Empty)
                {
                    return;
                }

                // A fresh Guid is never already a key, so AddOrUpdate here only adds.
                Guid id = Guid.NewGuid();

                SettingsAppDomain appDomain = new SettingsAppDomain(id.ToString());
                appDomains.AddOrUpdate(id, appDomain, (k, v) => appDomain);

                unusedAppDomainId = id;
            }
        }

        #endregion
    }

    /// <summary>
    /// Owns one application domain and the proxy created inside it, plus the lease and sponsor that
    /// keep that proxy reachable until Dispose.
    /// </summary>
    internal class SettingsAppDomain: IDisposable
    {
        internal AppDomain newAppDomain;
        internal SettingsClassProxy proxy = null;

        internal SettingsSponsor sponsor;
        internal System.Runtime.Remoting.Lifetime.ILease lease;

        public SettingsAppDomain(string domainName)
        {
            this.CreateNewAppDomain(domainName);
        }

        private void CreateNewAppDomain(string domainName)
        {
            AppDomainSetup settings = new AppDomainSetup();

            // The new domain reuses this domain's application base and private bin path, so it
            // resolves assemblies from the same folders.
            settings.ApplicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            settings.PrivateBinPath = AppDomain.CurrentDomain.SetupInformation.PrivateBinPath;
            // MultiDomainHost shares strong-named assemblies across domains and loads the other
            // assemblies separately in each one.
            settings.LoaderOptimization = LoaderOptimization.MultiDomainHost;

            newAppDomain = AppDomain.CreateDomain(domainName, null, settings);
            // SettingsClassProxy derives from MarshalByRefObject, so the object is built inside
            // the new domain and this side receives a remoting proxy; its methods run in that
            // domain.
            proxy = (SettingsClassProxy)newAppDomain.CreateInstanceAndUnwrap(Assembly.GetExecutingAssembly().FullName, typeof(SettingsClassProxy).FullName);

            sponsor = new SettingsSponsor();
            // Registering the sponsor on the proxy's lease lets remoting renew the object's
            // lifetime instead of disconnecting it while this wrapper holds it.
            lease = (System.Runtime.Remoting.Lifetime.ILease)RemotingServices.GetLifetimeService(proxy);
            lease.Register(sponsor);
        }

        /// <summary>
        /// Unregisters the sponsor before unloading the domain, then drops every reference. Any
        /// exception is swallowed, so Dispose does not throw.
        /// </summary>
        private void UnloadAppDomain()
        {
            try
            {
                if (lease.Assigned() && sponsor.Assigned())
                {
                    lease.Unregister(sponsor);
                }

                if (newAppDomain.Assigned())
                {
                    AppDomain.Unload(newAppDomain);
                }

                newAppDomain = null;
                proxy = null;

                sponsor = null;
                lease = null;
            }
            catch { }
        }

        public void Dispose()
        {
            this.UnloadAppDomain();
        }
    }
}
