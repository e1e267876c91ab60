using System;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.Tests.UIControls;
using Xunit;
using FileEntry15 = GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15;
using FileNode = GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode;

namespace GarreLix.Tests
{
   // The image list's size query (FileListView12.SizeSortQuery, a FileQueryBase; FileListView10's own query base makes a
   // filter root in its static set-up, which needs PresentationCore) over image records (006's FileEntry15) in memory,
   // through the entry point the view pages with (Enumerate): its own order (__1918805074, the record's Revision) in the
   // context's direction, then the chain of the context's sort node, then the filter. The view applies a parsed filter
   // root (ApplyFilter), a WPF node; here the filter is the expression ApplyFilter compiles a root into (ExtraFilter).
   public class FileQueryTests
   {
      static FileListView12.SizeSortQuery<FileEntry15> Query(AppendResult sortRule)
      {
	 var rows = new[] { "c3", "b1", "a3", "d2" }.Select(r => new FileEntry15 { FileName = r, FileType = r.Substring(0, 1), Revision = r[1] - '0', FileSize = r == "d2" ? 0 : 10 });
	 var query = new FileListView12.SizeSortQuery<FileEntry15>(new[] { "FileID" }) { Source = rows.ToList() };
	 query.QueryContext.IsAscending = false;
	 query.QueryContext.SortNode = new FileNode(null, sortRule, 0);
	 return query;
      }

      [Fact]
      public void SizeQueryOrdersByItsChainThenFilters()
      {
	 // The view's name column (NameColumn, by Label) breaks the tie between a and c.
	 var query = Query(new FileListView12.NameColumn<FileEntry15>(false, false, false));
	 query.ExtraFilter = (Expression<Func<FileEntry15, bool>>)(d => d.FileSize > 0);

	 bool succeeded;
	 Assert.Equal(new[] { "a", "c", "b" }, query.Enumerate(null, out succeeded).Select(f => f.Label));
	 Assert.True(succeeded);
      }

      // The part of that key filter Mono can run: the key column FileID resolves into the record's member (through
      // the Match the query bases share); a column other than FileID does not.
      [Fact]
      public void TheKeyColumnResolvesIntoTheRecordsMember()
      {
	 bool succeeded;
	 Assert.Equal("FileID == _2049591891.__390303800", Query(null).GetKeyText(new FileEntry15(), new[] { "FileID" }, out succeeded));
	 Assert.True(succeeded);
	 Assert.Null(Query(null).GetKeyText(new FileEntry15(), new[] { "AudioTitle" }, out succeeded));
	 Assert.False(succeeded);
      }

      // The view's next load (TryLoadPages) hands the last record of the page before to Enumerate: the query
      // builds that record's key filter (FileID, parsed into the view's filter root CameraFilterNode, a WPF
      // node) instead of reporting failure, and keeps the records of that key.
      [WpfFact]
      public void PagingPastTheFirstPageFiltersOnTheLastRecordsKey()
      {
	 var query = Query(new FileListView12.NameColumn<FileEntry15>(false, false, false));
	 bool succeeded;
	 FileEntry15 last = query.Enumerate(null, out succeeded).Take(2).Last();
	 Assert.Equal(new[] { "c3" }, query.Enumerate(last, out succeeded).Select(f => f.__390303800));
	 Assert.True(succeeded);
      }

      // A sort node whose rule orders on a member the record lacks (the video list's SizeOrder on image records): the
      // chain fails as it builds the key, and the query hands the error on.
      [Fact]
      public void ASortOnAMemberTheRecordLacksThrows()
      {
	 var query = Query(new FileListView15.SizeOrder<FileEntry15>());
	 Assert.Contains("FileEntry15", Assert.Throws<ArgumentException>(() => query.Enumerate(null, out _)).Message);
      }
   }
}
