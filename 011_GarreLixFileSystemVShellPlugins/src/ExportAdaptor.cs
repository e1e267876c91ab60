/*
 * Hosts file-processing plugins behind a remotable object. ProbeFileHandlers scans a plugin
 * directory inside its own AppDomain, which is cached per directory, and adds the assembly entries
 * it finds to a running list. SetupProcessing matches each ordered job to a probed processor and
 * builds a new pipeline from those matches. ProcessFileSet or ProcessFileSetAsync then push file
 * sets through that pipeline until FinalizeProcessing tears it down. The pipeline field is shared
 * by ErrorMsg and the processing calls, so SetupProcessing must run first. ShutdownAdaptor, which
 * also runs when this domain unloads, unloads the cached plugin domains.
 */
namespace GarreLix.FileSystem.VShell.Plugins
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Diagnostics;
    using System.Collections.Generic;
    using System.Security.Policy;
    using GarreLix.Assemblies;
    public  class ExportAdaptor : MarshalByRefObject
    {
        #region Handle Delegate Events

        public  FileProcessHandler Processing_ { get; set; }
        public  FileProcessHandler Processed_ { get; set; }
        public  FileBatchHandler BatchProcessing_ { get; set; }
        public  FileBatchHandler BatchProcessed_ { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Merges the pipeline's error with the adaptor's own: with no local error only
        /// pipeline.ErrorMsg is returned, otherwise both are joined by CRLF with the pipeline's
        /// text first; reading it needs the pipeline that SetupProcessing creates.
        /// </summary>
        public string ErrorMsg
        {
            get
            {
                return errorMsg == null ? pipeline.ErrorMsg : pipeline.ErrorMsg + "\r\n" + errorMsg;
            }
            set
            {
                errorMsg = value;
                // Setting null or empty also clears the pipeline's message, so one reset empties
                // both sources; a non-empty value leaves the pipeline's text as it is.
                if (string.IsNullOrEmpty(value))
                    pipeline.ErrorMsg = null;
            }

        }

        #endregion   

        #region Initializers

        /// <summary>
        /// A null lease keeps this remoted object alive until its AppDomain unloads, instead of
        /// letting the default remoting lease expire.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Hooks the resolve handlers into the current domain and routes domain unload to
        /// ShutdownAdaptor; it always returns true.
        /// </summary>
        public bool SetupAdaptor()
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            AppDomain.CurrentDomain.TypeResolve     += new ResolveEventHandler(CurrentDomain_TypeResolve);
            AppDomain.CurrentDomain.DomainUnload    += new EventHandler(CurrentDomain_DomainUnload);
            return true;
        }

        public void ShutdownAdaptor()
        {
            // The flag lets a later call, such as the DomainUnload event after an explicit
            // shutdown, skip unloading the cached domains a second time.
            if (!IsShutdown)
            {
                IsShutdown = true;
                foreach (var q in exeDomains)
                    AppDomain.Unload(q.Value);
            }
        }
        #endregion 
        #region Methods

        /// <summary>
        /// Returns false when a job's ProcID matches no probed processor or its context is
        /// rejected; otherwise returns what pipeline.Startup returns. Jobs are taken in ascending
        /// Order, so handlers join the pipeline in that sequence.
        /// </summary>
        public bool? SetupProcessing(IVShellCallbackServer cbserver, string sessionId, string options, ProcessInstruction[] Jobs)
        {
            pipeline = new VShellFileProcessPipeline();
            pipeline.Host = this;
            pipeline._enumProcessHandlers = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<ProcessInstruction, IVShellFileNodeProcessor>>();

            foreach (var iter in Jobs.OrderBy(d => d.Order))
            {
                // ProcID must match exactly one probed processor type; SingleOrDefault throws when
                // there is more than one, and none stops setup with an error naming the ID.
                var handler = (from a in HandlerImplAssbs.SelectMany(a => a.Descriptors, (a, t) => new { a, t })
                               where a.t.ID == iter.ProcID && a.t.RemoteInstance is IVShellFileNodeProcessor
                               select a.t.RemoteInstance as IVShellFileNodeProcessor).SingleOrDefault();                
                if (handler == null)
                {
                    ErrorMsg = string.Format(Properties.Resources.ProcessorNotFoundFmt, iter.ProcID);
                    return false;
                }

                // The handler takes the job's ID and drops any old error before its context is
                // set.
                handler.ID = iter.ProcID;
                handler.ErrorMsg = null;
                bool? ctx = handler.SetupContext(iter.ContextExpr);
                // Only an explicit false fails; a null result from SetupContext counts as success,
                // just as true does.
                if ((ctx.HasValue) && (!ctx.Value))
                {
                    ErrorMsg = string.Format(Properties.Resources.ContextExprErrorFmt, handler.Name);
                    return false;              
                }
                pipeline._enumProcessHandlers.Add(new System.Collections.Generic.KeyValuePair<ProcessInstruction,IVShellFileNodeProcessor>(iter,handler));
                
            }
            // Clearing here also resets the pipeline's message, through the setter, before Startup
            // runs.
            ErrorMsg = null;
            return pipeline.Startup(cbserver, sessionId, options);
        }

        public void FinalizeProcessing()
        {            
            pipeline.TearDown();
        }

        /// <summary>
        /// Returns every entry found so far across all probed directories, not only this one; a
        /// missing directory returns an empty array and creates no domain.
        /// </summary>
        public AssemblyEntry[] ProbeFileHandlers(string PluginBaseDir, out string errorMsg)
        {
            errorMsg = null;
            if (!Directory.Exists(PluginBaseDir))
                return new AssemblyEntry[0];
            try
            {
                AppDomain domain;
                // One AppDomain per plugin directory, with that directory as ApplicationBase, is
                // reused on later probes of the same path.
                if (!exeDomains.TryGetValue(PluginBaseDir, out domain))
                {
                    AppDomainSetup setup = new AppDomainSetup();
                    setup.ApplicationBase = PluginBaseDir;
                    Evidence evidence = AppDomain.CurrentDomain.Evidence;
                    domain = AppDomain.CreateDomain("assembly browser", evidence, setup);
                    domain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
                    domain.TypeResolve     += new ResolveEventHandler(CurrentDomain_TypeResolve);
                    exeDomains.Add(PluginBaseDir, domain);
                }
                // The scanner runs inside the plugin domain, so the assemblies it inspects are
                // loaded there.
                AssemblyScanner finder = (AssemblyScanner)domain.CreateInstanceAndUnwrap("CGWAttributes", "GarreLix.Assemblies.AssemblyScanner");
                AssemblyEntry[] found = finder.GetAssemblies(PluginBaseDir, typeof(IVShellFileNodeProcessor).AssemblyQualifiedName);
                foreach (var asm in found)
                {
                    string path = asm.BaseDir + "\\" + asm.RelativeDir + asm.Name;
                    string id;
                    // Entries are keyed by full path. A path seen before replaces its old entry in
                    // place and keeps the first ID, so IDs stay stable: probing a directory twice
                    // gives the second entry the first ID and writes it over index idx.
                    if (!pdic.TryGetValue(path, out id))
                    {
                        HandlerImplAssbs.Add(asm);
                        pdic.Add(path, asm.ID);
                    }
                    else
                    {
                        int idx = HandlerImplAssbs.FindIndex(h => h.ID == id);
                        if (idx != -1)
                        {
                            asm.ID = id;
                            HandlerImplAssbs[idx] = asm;
                        }
                    }
                }
                return HandlerImplAssbs.ToArray();
            }
            catch (Exception ex)
            {
                // Each exception in the inner chain adds its type name, message and stack trace,
                // outermost first.
                errorMsg = "";
                for (; ex != null; ex = ex.InnerException)
                    errorMsg += ex.GetType().FullName + "\r\n" + ex.Message + "\r\n" + ex.StackTrace + "\r\n";
                return new AssemblyEntry[0];
            }
        }

        /// <summary>
        /// Unloads and forgets the domain for one directory and ignores any error; entries already
        /// in the probed list stay.
        /// </summary>
        public void ReleaseResources(string PluginBaseDir)
        {
            try
            {
                AppDomain domain;
                if (exeDomains.TryGetValue(PluginBaseDir, out domain))
                {
                    AppDomain.Unload(domain);
                    exeDomains.Remove(PluginBaseDir);
                }
            }
            catch
            {
            }
        }

        public void ProcessFileSet(FileSysNodeRecord[] files, FileSysNodeSetInfo Batch)
        {
            pipeline.Process(files, Batch);
        }

        /// <summary>
        /// Runs ProcessFileSet through a delegate's BeginInvoke; Completed, if set, is called with
        /// null rather than the async result, and state goes only to BeginInvoke.
        /// </summary>
        public void ProcessFileSetAsync(FileSysNodeRecord[] files, FileSysNodeSetInfo Batch, FileProcessFinishedAsyncCallback Completed, object state)
        {
            FileBlockProcessHandler handler = fs => ProcessFileSet(fs, Batch);
            handler.BeginInvoke(files, r =>
            {
                if (Completed != null)
                    Completed(null);
            }, state);
        }
        #endregion

        #region AssemblyResolve

        /// <summary>
        /// Returns the assembly that the assembly resolver matched last, whatever type is asked
        /// for, or null before any match.
        /// </summary>
        private Assembly CurrentDomain_TypeResolve(object sender, ResolveEventArgs args)
        {
            return curr_a;
        }

        /// <summary>
        /// Resolves only assemblies already loaded in the current domain, by exact full name, and
        /// records the match for the type resolver.
        /// </summary>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {                
                if (a.FullName == args.Name)
                {
                    curr_a = a;
                    return a;
                }
            }
            return null;
        }
        
        private void CurrentDomain_DomainUnload(object sender, EventArgs e)
        {
            ShutdownAdaptor();
        }
        #endregion

        #region Pipeline Methods
        /// <summary>
        /// Null until SetupProcessing creates a pipeline; the same holds for NodesInfo.
        /// </summary>
        public FileSysNodeSetInfo BatchInfo
        {
            get
            {
                return pipeline == null ? null : pipeline.BatchInfo;
            }
        }
        public FileSysNodeRecord[] NodesInfo
        {
            get
            {
                return pipeline == null ? null : pipeline.NodesInfo;
            }
        }
        #endregion

        #region Fields

        private Assembly curr_a;
        private string errorMsg = null;
        private bool IsShutdown = false;
        /// <summary>
        /// Grows with each ProbeFileHandlers call; SetupProcessing searches its descriptors for
        /// processors.
        /// </summary>
        private List<AssemblyEntry> HandlerImplAssbs = new List<AssemblyEntry>();
        /// <summary>
        /// Maps an assembly file path to the ID first given to it.
        /// </summary>
        private Dictionary<string, string> pdic = new Dictionary<string, string>();
        /// <summary>
        /// Plugin AppDomains keyed by the directory passed to ProbeFileHandlers.
        /// </summary>
        private Dictionary<string, AppDomain> exeDomains = new Dictionary<string, AppDomain>();
        private VShellFileProcessPipeline pipeline = null;

        #endregion
    }
}
