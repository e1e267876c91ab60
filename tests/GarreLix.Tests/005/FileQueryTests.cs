using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.Tests.UIControls;
using Xunit;
using FileNode = GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode;

namespace GarreLix.Tests
{
   // The query base (FileQueryBase) as a file list's column query runs it over a source in memory: the query's own
   // order (FileListView10's size query, descending when the view's context says so), the order a view's column
   // query starts its chain with. Its static set-up makes a filter root, a WPF node: Windows only.
   public class FileQueryTests
   {
      [WpfFact]
      public void SizeQueryOrdersItsSourceByTheViewsDirection()
      {
	 var rows = new[] { 3L, 10L, 1L, 7L }.Select(size => new FileNode { FileName = "f" + size, Revision = size }).ToList();
	 var query = new FileListView10.SizeOrderQuery<FileNode>(null) { Source = rows };
	 query.QueryContext.IsAscending = false;

	 bool succeeded;
	 IEnumerable<FileNode> items = query.Enumerate(null, out succeeded);

	 Assert.True(succeeded);
	 Assert.Equal(new[] { "f10", "f7", "f3", "f1" }, items.Select(f => f.FileName));
      }
   }
}
