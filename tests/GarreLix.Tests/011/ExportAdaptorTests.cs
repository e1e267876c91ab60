using System;
using System.IO;
using System.Linq;
using GarreLix.Assemblies;
using GarreLix.FileSystem.VShell.Plugins;
using Xunit;

namespace GarreLix.Tests
{
   public partial class ExportAdaptorTests
   {
      // A processor that rejects records named *.bad, refuses the context "deny" and throws on "boom".
      const string Processor = @"
using System; using GarreLix.FileSystem.VShell.Plugins;
public class Rejecter : MarshalByRefObject, IVShellFileNodeProcessor
{
   public string ID { get; set; }
   public virtual string Name { get { return ""Rejecter""; } set { } }
   public string Summary { get { return ""rejects *.bad""; } set { } }
   public string Description { get; set; }
   public string ContextExprTemplate { get { return """"; } }
   public string ContextExpr { get { return """"; } }
   public ContextParamKey[] ContextParams { get { return new ContextParamKey[0]; } }
   public ValuesInfo ContextParamValues(string key) { return null; }
   public string ErrorMsg { get; set; }
   public bool IsContextPersistable { get { return false; } }
   public bool IsSequentialRequired { get { return false; } }
   public bool? Startup(IVShellCallbackServer cbserver, string sessionId, string options) { return true; }
   public bool? SetupContext(string contextexpr) { return contextexpr != ""deny""; }
   public bool? LoadContext(string ID, string setID) { return true; }
   public void SaveContext(string ID, string setID) { }
   public void TearDown() { }
   public void TranslateString(ref string str) { }
   public IVShellExtension Clone() { return new Rejecter(); }
   public FileProcessHandler Processing { get; set; }
   public FileProcessHandler Processed { get; set; }
   public FileBatchHandler BatchProcessing { get; set; }
   public FileBatchHandler BatchProcessed { get; set; }
   public FileSysNodeSetInfo BatchInfo { get; set; }
   public FileSysNodeRecord[] NodesInfo { get; set; }
   public string ExecutionTrace { get; set; }
   public void BatchEnter(FileSysNodeSetInfo batch) { }
   public void BatchExit(FileSysNodeSetInfo batch) { }
   public virtual void Process(FileSysNodeRecord[] files, FileSysNodeSetInfo batch)
   {
      foreach (var f in files)
      {
         if (f.Name == ""boom"") throw new InvalidOperationException(""cannot handle boom"");
         f.Status = f.Name.EndsWith("".bad"") ? PipelineStatus.Exception : PipelineStatus.Completed;
      }
      NodesInfo = files;
   }
   public void ProcessAsync(FileSysNodeRecord[] files, FileSysNodeSetInfo batch, FileProcessFinishedAsyncCallback completed, object state) { Process(files, batch); }
}";

      // The adaptor runs in its own domain, as the shell's plug-in host creates it, and probes a
      // temporary folder holding the compiled processor.
      static ExportAdaptor StartAdaptor(string source, out AppDomain host, out PluginDescriptor[] plugins)
      {
	 string dir = PluginCompiler.NewDir();
	 PluginCompiler.Compile(Path.Combine(dir, "rejecter" + Guid.NewGuid().ToString("N") + ".dll"), source, "FileSysVShellAdaptor.dll", "CGWAttributes.dll");
	 // A plug-in folder holds the contract assemblies its plug-ins were built against (copied
	 // beside them); the probing domain loads them from there.
	 foreach (string contract in new[] { "FileSysVShellAdaptor.dll", "CGWAttributes.dll" })
	    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, contract), Path.Combine(dir, contract));
	 host = AppDomain.CreateDomain("plugin-host", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
	 var adaptor = (ExportAdaptor)host.CreateInstanceAndUnwrap("FileSysVShellAdaptor", typeof(ExportAdaptor).FullName);
	 adaptor.SetupAdaptor();
	 string error;
	 AssemblyEntry[] found = adaptor.ProbeFileHandlers(dir, out error);
	 Assert.True(error == null, error);
	 plugins = Assert.Single(found).Descriptors;
	 return adaptor;
      }

      static ExportAdaptor StartAdaptor(out AppDomain host, out string procId)
      {
	 PluginDescriptor[] plugins;
	 ExportAdaptor adaptor = StartAdaptor(Processor, out host, out plugins);
	 PluginDescriptor plugin = Assert.Single(plugins);
	 Assert.Equal("Rejecter", plugin.Name);
	 procId = plugin.ID;
	 return adaptor;
      }

      static ProcessInstruction[] Job(string procId, string context)
      {
	 return new[] { new ProcessInstruction { ProcID = procId, Order = 1, ContextExpr = context } };
      }

      static FileSysNodeRecord Record(string id, string name)
      {
	 return new FileSysNodeRecord { ID = id, Name = name };
      }

      [Fact]
      public void RunsProbedProcessorOverRecordsAndReportsEachStatus()
      {
	 AppDomain host; string procId;
	 ExportAdaptor adaptor = StartAdaptor(out host, out procId);
	 try
	 {
	    Assert.True(adaptor.SetupProcessing(null, "s1", "", Job(procId, "")));
	    adaptor.ProcessFileSet(new[] { Record("1", "a.txt"), Record("2", "b.bad") }, new FileSysNodeSetInfo { ID = "b1" });

	    Assert.Equal(new[] { PipelineStatus.Completed, PipelineStatus.Exception }, adaptor.NodesInfo.Select(n => n.Status).ToArray());
	    Assert.Equal(PipelineStatus.Completed, adaptor.BatchInfo.Status);
	    Assert.Equal("Rejecter", adaptor.BatchInfo.CurrentHandler);
	 }
	 finally { AppDomain.Unload(host); }
      }

      [Fact]
      public void RefusedContextStopsSetupWithTheProcessorsName()
      {
	 AppDomain host; string procId;
	 ExportAdaptor adaptor = StartAdaptor(out host, out procId);
	 try
	 {
	    Assert.False(adaptor.SetupProcessing(null, "s1", "", Job(procId, "deny")));
	    Assert.Contains("Rejecter", adaptor.ErrorMsg);
	 }
	 finally { AppDomain.Unload(host); }
      }

      // A job whose processor was not probed (or whose plug-in is gone) stops setup with the processor's ID.
      [Fact]
      public void JobForNoProbedProcessorStopsSetupWithItsId()
      {
	 AppDomain host; string procId;
	 ExportAdaptor adaptor = StartAdaptor(out host, out procId);
	 try
	 {
	    Assert.False(adaptor.SetupProcessing(null, "s1", "", Job("no such processor", "")));
	    Assert.Contains("no such processor", adaptor.ErrorMsg);
	 }
	 finally { AppDomain.Unload(host); }
      }

      [Fact]
      public void ThrowingProcessorMarksTheBatchFailedWithTheException()
      {
	 AppDomain host; string procId;
	 ExportAdaptor adaptor = StartAdaptor(out host, out procId);
	 try
	 {
	    Assert.True(adaptor.SetupProcessing(null, "s1", "", Job(procId, "")));
	    adaptor.ProcessFileSet(new[] { Record("1", "boom") }, new FileSysNodeSetInfo { ID = "b1" });

	    Assert.Equal(PipelineStatus.Exception, adaptor.BatchInfo.Status);
	    Assert.Contains("cannot handle boom", adaptor.BatchInfo.Message);
	 }
	 finally { AppDomain.Unload(host); }
      }
   }
}
