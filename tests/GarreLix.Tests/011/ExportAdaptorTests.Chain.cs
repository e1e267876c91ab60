using System;
using System.Linq;
using GarreLix.Assemblies;
using GarreLix.FileSystem.VShell.Plugins;
using Xunit;

namespace GarreLix.Tests
{
   // Part of ExportAdaptorTests, so that its plug-in domains are not made and unloaded while the
   // other tests' are (Mono can crash on that).
   public partial class ExportAdaptorTests
   {
      // Alpha notes itself on each record it is given and completes the record named "a"; Beta,
      // next in the chain, does the same under its own name.
      const string Chain = @"
public class Alpha : Rejecter
{
   public override string Name { get { return ""Alpha""; } set { } }
   public override void Process(FileSysNodeRecord[] files, FileSysNodeSetInfo batch)
   {
      foreach (var f in files)
      {
         f.Message += Name + "";"";
         if (f.Name == ""a"") f.Status = PipelineStatus.Completed;
      }
      NodesInfo = files;
   }
}
public class Beta : Alpha { public override string Name { get { return ""Beta""; } set { } } }";

      [Fact]
      public void NextProcessorGetsOnlyThePendingRecordsWithTheFirstOnesChanges()
      {
	 AppDomain host; PluginDescriptor[] plugins;
	 ExportAdaptor adaptor = StartAdaptor(Processor + Chain, out host, out plugins);
	 try
	 {
	    Func<string, int, ProcessInstruction> job = (name, order) => new ProcessInstruction { ProcID = plugins.Single(p => p.Name == name).ID, Order = order, ContextExpr = "" };
	    Assert.True(adaptor.SetupProcessing(null, "s1", "", new[] { job("Beta", 2), job("Alpha", 1) }));
	    adaptor.ProcessFileSet(new[] { new FileSysNodeRecord { ID = "1", Name = "a" }, new FileSysNodeRecord { ID = "2", Name = "b" } }, new FileSysNodeSetInfo { ID = "b1" });

	    Assert.Equal(new[] { "Alpha;", "Alpha;Beta;" }, adaptor.NodesInfo.Select(n => n.Message).ToArray());
	    Assert.Equal(new[] { PipelineStatus.Completed, PipelineStatus.Completed }, adaptor.NodesInfo.Select(n => n.Status).ToArray());
	 }
	 finally { AppDomain.Unload(host); }
      }
   }
}
