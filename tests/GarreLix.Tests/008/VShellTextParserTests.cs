using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.Models;
using GarreLix.FileSystem.VShell.Parsers;
using GarreLix.FileSystem.VShell.Plugins;
using FolderNode = GarreLix.FileSystem.VShell.Models.FolderNode;
using TreeItem = GarreLix.FileSystem.VShell.Models.TreeItem;
using Xunit;

namespace GarreLix.Tests
{
   public class VShellTextParserTests
   {
      // Reads text from pos as an editor does, one filter step after another, up to end.
      static int Read(VShellTextParser parser, string text, int pos, int end)
      {
	 ParseToken previous = null;
	 while (pos < end)
	 {
	    int consumed, error;
	    List<ParseToken> tokens;
	    Assert.True(parser.TryGetInsertions(pos, text, previous, out consumed, out tokens, out error), "no match at " + pos);
	    pos += consumed;
	    previous = tokens.Last();
	 }
	 return pos;
      }

      static FolderNode Root(out string dir)
      {
	 dir = Path.Combine(Path.GetTempPath(), "glx-tree-" + Guid.NewGuid().ToString("N"));
	 Directory.CreateDirectory(Path.Combine(dir, "docs"));
	 File.WriteAllText(Path.Combine(dir, "report.txt"), "");
	 File.WriteAllText(Path.Combine(dir, "readme.md"), "");
	 var root = new FolderNode("Data", dir);
	 PluginPaths.Roots.Add(root);
	 return root;
      }

      [Fact]
      public void ParserCompletesAPathUnderItsRootAndTheParameterListCarriesIt()
      {
	 string dir;
	 FolderNode root = Root(out dir);
	 try
	 {
	    string sep = Path.DirectorySeparatorChar.ToString();
	    var parser = new VShellTextParser { SourceText = "\"" };
	    object reached = null;
	    parser.PathCompleted = (node, relative, tokens) => reached = node;

	    // The opening quote, the root and its separator are read; what may follow "re" is listed.
	    string typed = "\"Data" + sep + "re";
	    int pos = Read(parser, typed, 0, typed.Length - 2);
	    parser.BeginGetHits(Dispatcher.CurrentDispatcher, null);
	    List<ParseToken> hits; string message;
	    Assert.True(parser.TryGetHits(pos, "re", out hits, out message));
	    Assert.Equal(new[] { "readme.md", "report.txt" }, hits.Select(h => h.Text).ToArray());
	    Assert.Equal(ResultStatus.Ambiguous, parser.Status);
	    // By default the case of what is typed doesn't count.
	    Assert.True(parser.IgnoreCase);
	    Assert.True(parser.TryGetHits(pos, "RE", out hits, out message));
	    Assert.Equal(new[] { "readme.md", "report.txt" }, hits.Select(h => h.Text).ToArray());

	    // One completion taken and the path closed: the parser reaches the file.
	    string text = typed.Substring(0, pos) + "report.txt\"";
	    Read(parser, text, pos, text.Length);
	    var file = Assert.IsType<TreeItem>(reached);
	    Assert.Equal(Path.Combine(dir, "report.txt"), file.FullName);

	    // The completed path goes into the plug-in's context-parameter list after its "mode".
	    var parameters = new ContextParamNode { Key = new ContextParamKey("mode", "string", false, null), Value = new ParamValue { Value = "copy" } };
	    parameters.InsertAfter("mode", new ContextParamNode { Key = new ContextParamKey("path", "string", false, null), Value = new ParamValue { Value = file.FullName } });
	    Assert.Equal("mode=copy;path=" + file.FullName + ";", parameters.Format("", "=", ";"));
	    // A key that names no parameter puts the new one after this node and keeps those behind it.
	    parameters.InsertAfter("target", new ContextParamNode { Key = new ContextParamKey("target", "string", false, null), Value = new ParamValue { Value = "b" } });
	    Assert.Equal("mode=copy;target=b;path=" + file.FullName + ";", parameters.Format("", "=", ";"));
	 }
	 finally
	 {
	    PluginPaths.Roots.Remove(root);
	    Directory.Delete(dir, true);
	 }
      }

      [Fact]
      public void EntryThatIsNotInTheFolderStopsThePathWhereItStands()
      {
	 string dir;
	 FolderNode root = Root(out dir);
	 try
	 {
	    var parser = new VShellTextParser { SourceText = "\"" };
	    string text = "\"Data" + Path.DirectorySeparatorChar + "report.doc\"";
	    int pos = Read(parser, text, 0, 6);
	    parser.BeginGetHits(Dispatcher.CurrentDispatcher, null);
	    int consumed, error; List<ParseToken> tokens;
	    Assert.False(parser.TryGetInsertions(pos, text, null, out consumed, out tokens, out error));
	    Assert.Equal(ResultStatus.NoMatch, parser.Status);
	    Assert.Equal(pos, error);
	 }
	 finally
	 {
	    PluginPaths.Roots.Remove(root);
	    Directory.Delete(dir, true);
	 }
      }
   }
}
