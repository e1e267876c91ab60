/*
 * Probes plug-in folders for file handlers through an ExportAdaptor that lives in a separate
 * AppDomain, with all state held in static fields. LoadPlugins skips folders that are missing or
 * already loaded, marks the folder, and runs the probe as an asynchronous delegate call. The first
 * probe creates the domain, the adaptor and its processing hooks under probeLock. Each probe
 * replaces loadedHandlers with what it found. On completion the folder is recorded in
 * probedDirectories before the caller's callback runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security.Policy;
using GarreLix.Assemblies;

namespace GarreLix.FileSystem.VShell.Plugins
{
    public partial class PluginLoader
    {
        /// <summary>
        /// Null until the first probe creates it, and null again after Shutdown; LoadInDomain
        /// builds a new domain only while it is null.
        /// </summary>
        public static ExportAdaptor adaptor = null;

        /// <summary>
        /// Started once, when the adaptor is created.
        /// </summary>
        public static __317154315 processor = new __317154315();
        public static FileProcessingHandlers handlers = new FileProcessingHandlers();

        public static System.Collections.Generic.List<AssemblyEntry> loadedHandlers
            = new System.Collections.Generic.List<AssemblyEntry>();
        /// <summary>
        /// A folder maps to true once a probe has been scheduled for it, before the probe runs, so
        /// a repeated call for that folder returns at once. Shutdown clears it.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, bool> loadedDirectories
            = new System.Collections.Generic.Dictionary<string,bool>();
        /// <summary>
        /// Folders whose probe has finished, with no duplicates; Shutdown leaves this list intact.
        /// </summary>
        internal static List<string> probedDirectories 
            = new List<string>();

        private static AppDomain pluginDomain = null;
        /// <summary>
        /// Serializes domain creation and probes, so folders probed at the same time neither create
        /// two adaptors nor mix their handler lists.
        /// </summary>
        private static readonly object probeLock = new object();

        public static void LoadPlugins()
        {
            LoadPlugins(PluginPaths._1857978494, null);
        }

        public static void LoadPlugins(System.AsyncCallback callback)
        {
            LoadPlugins(PluginPaths._1857978494, callback);
        }

        private sealed class PluginProbe
        {
            public string dir;
            public System.AsyncCallback callback;
            public PluginProbe()
            {
            }
            public void LoadInDomain()
            {
                lock (PluginLoader.probeLock)
                {
                if (PluginLoader.adaptor == null)
                {
                    AppDomainSetup domaininfo = new AppDomainSetup();
                    domaininfo.ApplicationBase
                            = System.AppDomain.CurrentDomain.BaseDirectory;
                    Evidence adevidence = AppDomain.CurrentDomain.Evidence;
                    PluginLoader.pluginDomain = AppDomain.CreateDomain("plugin-host", adevidence, domaininfo);
                    // Creates the adaptor type from the FileSysVShellAdaptor assembly inside the
                    // new domain and unwraps it for use here.
                    PluginLoader.adaptor = PluginLoader.pluginDomain.CreateInstanceAndUnwrap(
                        "FileSysVShellAdaptor",
                        "GarreLix.FileSystem.VShell.Plugins.ExportAdaptor") as
                        GarreLix.FileSystem.VShell.Plugins.ExportAdaptor;
                    PluginLoader.adaptor.SetupAdaptor();
                    // The adaptor's Processing_ and Processed_ hooks call into handlers in this
                    // domain.
                    PluginLoader.adaptor.Processing_ = new FileProcessHandler(PluginLoader.handlers.__1164247116);
                    PluginLoader.adaptor.Processed_ = new FileProcessHandler(PluginLoader.handlers._1738478146);
                    PluginLoader.processor.Start();
                }

                // Because the list is cleared first, loadedHandlers holds only the latest folder's
                // handlers; the status text is discarded.
                PluginLoader.loadedHandlers.Clear();
                string status;
                PluginLoader.loadedHandlers.AddRange(PluginLoader.adaptor.ProbeFileHandlers(dir, out status));
                }
            }
            public void OnProbeCompleted(System.IAsyncResult result)
            {
                lock (PluginLoader.probeLock)
                {
                    if (!PluginLoader.probedDirectories.Contains(dir)) PluginLoader.probedDirectories.Add(dir);
                }
                // The caller's callback runs only after the folder has been recorded.
                if (callback != null) callback(result);
            }
        }

        public static void LoadPlugins(string dir, System.AsyncCallback callback)
        {
            PluginProbe probe = new PluginProbe();
            probe.dir = dir;
            probe.callback = callback;

            bool loaded;

            // && binds tighter than ||, so the method returns when the folder is missing, or when
            // it is already present in loadedDirectories with true.
            if (!Directory.Exists(probe.dir) ||
                PluginLoader.loadedDirectories.TryGetValue(probe.dir, out loaded) && loaded)
                return;

            // The folder is marked before the probe starts, so it stays marked even if the probe
            // fails, until Shutdown.
            PluginLoader.loadedDirectories[probe.dir] = true;
            Action probeAction = new Action(probe.LoadInDomain);
            // BeginInvoke runs LoadInDomain on a thread-pool thread and calls OnProbeCompleted
            // when it finishes; this method returns immediately.
            probeAction.BeginInvoke(new System.AsyncCallback(probe.OnProbeCompleted), null);
        }

        public static void Shutdown()
        {
            if (pluginDomain != null)
                AppDomain.Unload(pluginDomain);
            // The next LoadPlugins (VirtualShellManager.Load after Shutdown) makes a new domain and
            // adaptor and probes its folders again; the plug-ins of the unloaded domain are no longer listed.
            pluginDomain = null;
            adaptor = null;
            loadedHandlers.Clear();
            loadedDirectories.Clear();
        }
    }
}
