using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GarreLix.Assemblies;
using GarreLix.FileSystem.VShell.Plugins;
using Xunit;

namespace GarreLix.Tests
{
   // The shell's plug-in host (PluginLoader) over a folder of the test's own. Its domains are made and
   // unloaded in the same collection as the 011 adaptor tests' (Mono can crash when that runs in parallel).
   [Collection("plug-in domains")]
   public class PluginLoaderTests
   {
      // Notes itself on each record, announces it to the host before and after, and completes it.
      const string Marker = @"
using System; using GarreLix.FileSystem.VShell.Plugins;
public class Marker : MarshalByRefObject, IVShellFileNodeProcessor
{
   public string ID { get; set; }
   public string Name { get { return ""Marker""; } set { } }
   public string Summary { get { return ""marks records""; } set { } }
   public string Description { get; set; }
   public string ContextExprTemplate { get { return """"; } }
   public string ContextExpr { get { return """"; } }
   public ContextParamKey[] ContextParams { get { return new ContextParamKey[0]; } }
   public ValuesInfo ContextParamValues(string key) { return null; }
   public string ErrorMsg { get; set; }
   public bool IsContextPersistable { get { return false; } }
   public bool IsSequentialRequired { get { return false; } }
   public bool? Startup(IVShellCallbackServer cbserver, string sessionId, string options) { return true; }
   public bool? SetupContext(string contextexpr) { return true; }
   public bool? LoadContext(string ID, string setID) { return true; }
   public void SaveContext(string ID, string setID) { }
   public void TearDown() { }
   public void TranslateString(ref string str) { }
   public IVShellExtension Clone() { return new Marker(); }
   public FileProcessHandler Processing { get; set; }
   public FileProcessHandler Processed { get; set; }
   public FileBatchHandler BatchProcessing { get; set; }
   public FileBatchHandler BatchProcessed { get; set; }
   public FileSysNodeSetInfo BatchInfo { get; set; }
   public FileSysNodeRecord[] NodesInfo { get; set; }
   public string ExecutionTrace { get; set; }
   public void BatchEnter(FileSysNodeSetInfo batch) { }
   public void BatchExit(FileSysNodeSetInfo batch) { }
   public void Process(FileSysNodeRecord[] files, FileSysNodeSetInfo batch)
   {
      foreach (var f in files)
      {
         if (Processing != null) Processing(f);
         f.Message += Name + "";"";
         f.Status = PipelineStatus.Completed;
         if (Processed != null) Processed(f);
      }
      NodesInfo = files;
   }
   public void ProcessAsync(FileSysNodeRecord[] files, FileSysNodeSetInfo batch, FileProcessFinishedAsyncCallback completed, object state) { Process(files, batch); }
}";

      internal static string PluginFolder()
      {
	 string dir = PluginCompiler.NewDir();
	 PluginCompiler.Compile(Path.Combine(dir, "marker.dll"), Marker, "FileSysVShellAdaptor.dll", "CGWAttributes.dll");
	 foreach (string contract in new[] { "FileSysVShellAdaptor.dll", "CGWAttributes.dll" })
	    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, contract), Path.Combine(dir, contract));
	 return dir;
      }

      // Starts the host over the folder and waits for its probe; returns the plug-ins it lists.
      static PluginDescriptor[] Start(string dir)
      {
	 var probed = new ManualResetEvent(false);
	 PluginLoader.LoadPlugins(dir, r => probed.Set());
	 Assert.True(probed.WaitOne(TimeSpan.FromMinutes(1)));
	 return PluginLoader.loadedHandlers.Where(a => a.BaseDir.TrimEnd('\\', '/') == dir).SelectMany(a => a.Descriptors).ToArray();
      }

      static FileSysNodeRecord[] Run(string procId, params string[] names)
      {
	 Assert.True(PluginLoader.adaptor.SetupProcessing(null, "s1", "", new[] { new ProcessInstruction { ProcID = procId, Order = 1, SendPostprocessEvents = true } }));
	 FileSysNodeRecord[] nodes = names.Select((n, i) => new FileSysNodeRecord { ID = i.ToString(), Name = n }).ToArray();
	 foreach (FileSysNodeRecord node in nodes)
	    PluginLoader.processor.Process(node);
	 Assert.True(SpinWait.SpinUntil(() => nodes.All(n => n.Status != PipelineStatus.New), TimeSpan.FromMinutes(1)));
	 return nodes;
      }

      [Fact]
      public void HostListsTheFoldersPluginsRunsOneOverANodeSetAndShutdownUnloadsIt()
      {
	 string dir = PluginFolder();
	 try
	 {
	    PluginDescriptor plugin = Assert.Single(Start(dir));
	    Assert.Equal("Marker", plugin.Name);

	    var announced = new List<string>();
	    FileProcessHandler completed = f => { lock (announced) announced.Add(f.Name); };
	    PluginLoader.handlers.FileProcessCompleted += completed;
	    try
	    {
	       FileSysNodeRecord[] nodes = Run(plugin.ID, "a.txt", "b.txt");
	       Assert.All(nodes, n => Assert.Equal(PipelineStatus.Completed, n.Status));
	       Assert.All(nodes, n => Assert.Equal("Marker;", n.Message));
	       Assert.True(SpinWait.SpinUntil(() => { lock (announced) return announced.Count == 2; }, TimeSpan.FromMinutes(1)));
	       Assert.Equal(new[] { "a.txt", "b.txt" }, announced.OrderBy(n => n).ToArray());
	    }
	    finally { PluginLoader.handlers.FileProcessCompleted -= completed; }

	    ExportAdaptor unloaded = PluginLoader.adaptor;
	    PluginLoader.Shutdown();
	    Assert.Throws<AppDomainUnloadedException>(() => unloaded.NodesInfo);
	    Assert.Empty(PluginLoader.loadedHandlers);
	 }
	 finally { PluginLoader.Shutdown(); }
      }

      [Fact]
      public void HostStartsAgainAfterShutdown()
      {
	 string dir = PluginFolder();
	 try
	 {
	    Start(dir);
	    PluginLoader.Shutdown();
	    PluginDescriptor plugin = Assert.Single(Start(dir));
	    Assert.Equal(PipelineStatus.Completed, Assert.Single(Run(plugin.ID, "a.txt")).Status);
	 }
	 finally { PluginLoader.Shutdown(); }
      }
   }

   [Collection("plug-in domains")]
   public partial class ExportAdaptorTests
   {
   }
}
