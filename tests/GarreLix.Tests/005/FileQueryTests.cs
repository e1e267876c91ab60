using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.Tests.UIControls;
using Xunit;
using FileEntry12 = GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12;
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
      public void FirstSortStepOverAnUnorderedQueryableStartsTheOrder()
      {
	 // A list's AsQueryable is an IOrderedQueryable by type; FileListView4's first step (FileIdOrder, by Label) must
	 // still start the order with OrderBy rather than a ThenBy that has nothing to follow.
	 IEnumerable<FileEntry15> rows = new[] { "c", "b", "a" }.Select(r => new FileEntry15 { FileName = r, FileType = r }).ToList().AsQueryable().Select(d => d);
	 AppendResult last;
	 bool succeeded;
	 new FileListView4.FileIdOrder<FileEntry15>().Append(ref rows, true, out last, out succeeded);
	 Assert.Equal(new[] { "a", "b", "c" }, rows.Select(f => f.Label));

	 // The same for the audio list's key column (FileListView.FileIdOrdering).
	 rows = new[] { "b", "c", "a" }.Select(r => new FileEntry15 { FileName = r }).ToList().AsQueryable().Select(d => d);
	 new FileListView.FileIdOrdering<FileEntry15>().Append(ref rows, true, out last, out succeeded);
	 Assert.Equal(new[] { "a", "b", "c" }, rows.Select(f => f.__390303800));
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

      // Records that tie on every sort step (Revision, the name column) come out in the order of the key column the
      // continuation ends on (FileID), in the context's direction (descending), not in the source's order.
      [Fact]
      public void RecordsThatTieOnTheSortPathComeOutInKeyOrder()
      {
	 var query = Query(new FileListView12.NameColumn<FileEntry15>(false, false, false));
	 query.Source = new[] { "p2 1", "p3 1", "p0 2", "p1 1" }.Select(r => new FileEntry15 { FileName = r.Substring(0, 2), FileType = "a", Revision = r[3] - '0' }).ToList();

	 bool succeeded;
	 Assert.Equal(new[] { "p0", "p3", "p2", "p1" }, query.Enumerate(null, out succeeded).Select(f => f.__390303800));
      }

      // The part of the next page's filter Mono can run: the text of the records after the last record of the page
      // before, in the order of the keys (the size query's sort path: its Revision, the name column, the key
      // column, each resolved into the record's member), each in the direction it is sorted in (the Revision and
      // the key column descending as the context runs, the name column ascending, its own); the null Revisions
      // follow the others descending, and come first ascending; after a yes/no value false the true ones (the filter
      // language compares yes/no fields only by == and !=); a column the query can't resolve fails it.
      [Fact]
      public void TheContinuationSelectsTheRecordsAfterTheLastOne()
      {
	 bool succeeded;
	 Assert.Equal("LastStay < _2049591891.__1918805074 || LastStay is null"
		      + " || LastStay == _2049591891.__1918805074 && NameOfFile > _2049591891.__1325259344"
		      + " || LastStay == _2049591891.__1918805074 && NameOfFile == _2049591891.__1325259344 && FileID < _2049591891.__390303800",
		      Query(null).GetKeyText(new FileEntry15 { Revision = 2 }, new[] { "LastStay", "NameOfFile", "FileID" }, new[] { false, true, false }, out succeeded));
	 Assert.True(succeeded);
	 Assert.Equal("LastStay is not null || LastStay is null && FileID > _2049591891.__390303800",
		      Query(null).GetKeyText(new FileEntry15(), new[] { "LastStay", "FileID" }, new[] { true, true }, out succeeded));
	 Assert.Equal("IsHidden == true || IsHidden == _2049591891._226531243 && FileID > _2049591891.__390303800",
		      Query(null).GetKeyText(new FileEntry15 { _226531243 = false }, new[] { "IsHidden", "FileID" }, new[] { true, true }, out succeeded));
	 Assert.Null(Query(null).GetKeyText(new FileEntry15(), new[] { "AudioTitle" }, out succeeded));
	 Assert.False(succeeded);

	 // Another view's query names the fields of its own root: the audio list's (FileSystemVShellView, over the
	 // audio criteria) its media rating, not the image list's camera model.
	 var audio = new FileSystemVShellView.NumericSortQuery<FileEntry12>(new[] { "FileID" });
	 Assert.Equal("MediaRating > _2049591891.__592675569", audio.GetKeyText(new FileEntry12 { MediaRating = 4 }, new[] { "MediaRating" }, out succeeded));
	 Assert.Null(audio.GetKeyText(new FileEntry12(), new[] { "CameraModel" }, out succeeded));
      }

      // Eight records (FileID order unlike the sort order: Revision, ties by name) paged by three as the view's
      // TryLoadPages pages them: each page is Enumerate(last).Take(3), last the last record of the page before,
      // until a short page. The sort node is the view's name node as its BuildNodes makes it (named FileID, the
      // column sorts by Label in its own direction, ascending), so descending the names still run ascending.
      // The filters are parsed into the view's root CameraFilterNode, a WPF node.
      static FileListView12.SizeSortQuery<FileEntry15> Eight(bool ascending, string filter)
      {
	 var rows = new[] { "p1 2c", "p2 1b", "p3 3b", "p4 1a", "p5 2b", "p6 4a", "p7 2a", "p8 3a" }.Select(r => new FileEntry15
	 { FileName = r.Substring(0, 2), FileType = r.Substring(4), Revision = r[3] - '0', FileSize = (r[1] - '0') * 10, CameraModel = "p1 p3 p6 p8".Contains(r.Substring(0, 2)) ? "Nikon" : "Canon" });
	 var query = new FileListView12.SizeSortQuery<FileEntry15>(new[] { "FileID" }) { Source = rows.ToList() };
	 query.QueryContext.IsAscending = ascending;
	 query.QueryContext.SortNode = new FileNode(new FileListView12.LabelSortedQuery<FileEntry15>(new string[0]), new FileListView12.NameColumn<FileEntry15>(false, false, false), 0);
	 if (filter != null) query.ApplyFilter(IQueryCopy.ParseCriteria(new CameraFilterNode(), filter, null));
	 return query;
      }

      static string Pages(FileListView12.SizeSortQuery<FileEntry15> query)
      {
	 var pages = new List<string>();
	 FileEntry15 last = null;
	 FileEntry15[] page;
	 do
	 {
	    bool succeeded;
	    page = query.Enumerate(last, out succeeded).Take(3).ToArray();
	    Assert.True(succeeded);
	    if (page.Length > 0) pages.Add(string.Join(" ", page.Select(f => f.__390303800)));
	    last = page.LastOrDefault();
	 } while (page.Length == 3 && pages.Count < 8);
	 return string.Join(" | ", pages);
      }

      [WpfFact]
      public void PagesFollowOneAnotherInSortOrder()
      {
	 Assert.Equal("p4 p2 p7 | p5 p1 p8 | p3 p6", Pages(Eight(true, null)));
	 Assert.Equal("p6 p8 p3 | p7 p5 p1 | p4 p2", Pages(Eight(false, null)));
	 Assert.Equal("p1 p8 p3 | p6", Pages(Eight(true, "CameraModel == Nikon")));
	 Assert.Equal("p6 p8 p3 | p1", Pages(Eight(false, "CameraModel == Nikon")));
	 Assert.Equal("p7 p8 p6", Pages(Eight(true, "FileSize > 50")));
      }

      // A sort node whose rule orders on a member the record lacks (the video list's SizeOrder on image records): the
      // chain fails as it builds the key, and the query hands the error on.
      [Fact]
      public void ASortOnAMemberTheRecordLacksThrows()
      {
	 var query = Query(new FileListView15.SizeOrder<FileEntry15>());
	 Assert.Contains("FileEntry15", Assert.Throws<ArgumentException>(() => query.Enumerate(null, out _)).Message);
      }

      // The name query without columns (FileQueryView.NameProjectionQuery, built with none) over a queryable source: its
      // criterion (the FileID group) starts the order on the identity projection, and the missing columns add no names.
      [Fact]
      public void NameQueryWithoutColumnsOrdersAQueryableSource()
      {
	 var rows = new[] { "c3", "a1", "b2" }.Select(r => new FileEntry15 { FileName = r }).ToList();
	 var query = new FileQueryView.NameProjectionQuery<FileEntry15>(null) { Source = rows.AsQueryable() };
	 query.QueryContext.Criterion = new FileQueryView.ColumnGroup<FileEntry15>();

	 bool succeeded;
	 Assert.Equal(new[] { "a1", "b2", "c3" }, query.GetItems(null, out succeeded).Select(f => f.__390303800));
	 Assert.True(succeeded);
      }
   }
}
