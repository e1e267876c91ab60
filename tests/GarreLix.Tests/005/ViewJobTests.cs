using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.Tests.UIControls;
using Xunit;
using FileEntry6 = GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntry6;
using FileNode = GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode;

namespace GarreLix.Tests
{
   // The four jobs of part 005, each through the classes the program joins for it: the file list
   // view FileListVShellView over ApplicationRecord2/DirectoryRecord rows (the hub's TagRecordWriter), the
   // column set FileColumns, the filter language (QueryParser over a SearchNode root) and the hub
   // FileSystemSyncView hearing the data context's events. Every path here reaches the hub or a filter node,
   // which are WPF dependency objects registered with PresentationCore metadata, so they run on Windows only.
   // The hub is static; the tests that set it run one at a time with the other context tests.
   [Collection("data context")]
   public class ViewJobTests
   {

      static FilterExpression Parse(SearchNode root, string text, out bool hasError)
      {
	 root.Context = new RootToken();
	 return QueryParser.ParseQuery(root, text, out hasError);
      }

      // Job 1: the view pages the records handed in as its source, counted through a filter-language text,
      // in the order of its key column.
      [WpfFact]
      public void FileListPagesItsFilteredRecordsByItsKeyColumn()
      {
	 FileSystemSyncView.ResourceAssembly = typeof(QueryParser).Assembly;
	 FileSystemSyncView.IsInitialized = true;
	 var rows = Enumerable.Range(0, 25).Reverse().Select(i => new ApplicationRecord2 { ApplicationId = "A" + i.ToString("00"), FileId = "F" + i, AssocWeight = i }).ToList();
	 var view = new FileListVShellView { FileSource = rows, PageSize = 10 };
	 // The FileID key column (priority 0) orders by the application id.
	 view.RootNode = view.SortedNodes.Single(n => n.Priority == 0);

	 view.ApplyQuery(null);
	 Assert.Equal(25, view.LoadedPageCount);
	 Assert.Equal(3, view.PageCount);

	 bool hasError;
	 FilterExpression filter = Parse(new ApplicationExpression(), "AssocWeight >= 5", out hasError);
	 Assert.False(hasError);
	 view.ApplyQuery(filter);
	 Assert.Equal(20, view.LoadedPageCount);
	 Assert.Equal(2, view.PageCount);
	 Assert.False(view.CanGoToPreviousPage);

	 bool loaded;
	 view.ShiftWindow(1, out loaded);
	 Assert.True(loaded);
	 SortableItemList20 first = view.Groups[0];
	 Assert.Equal(Enumerable.Range(5, 10).Select(i => "A" + i.ToString("00")), first.Items.Select(e => e.Entity.ApplicationID));
	 Assert.True(view.CanGoToNextPage);
      }

      // Job 2: one layout of the column set gives its columns, the set's steps, and each column sorts by
      // its rule; before the sync view is on, the layout offers the file id column alone.
      [WpfFact]
      public void ColumnLayoutGivesItsColumnsAndTheirSortRules()
      {
	 FileSystemSyncView.IsInitialized = true;
	 var layout = new FileColumns.BasicMenu<ApplicationRecord2>();
	 AppendResult[] columns = layout.Items;
	 Assert.Equal(17, columns.Length);
	 Assert.IsType<FileColumns.ColumnEntry01<ApplicationRecord2>>(columns[0]);
	 Assert.IsType<FileColumns.ColumnEntry13<ApplicationRecord2>>(columns[16]);
	 Assert.All(columns, c => Assert.Same(layout, c.ColumnSource));
	 Assert.Equal("FileID", columns[0].Name);

	 IEnumerable<ApplicationRecord2> rows = new[] { "F2", "F1", "F3" }.Select(f => new ApplicationRecord2 { ApplicationId = "A", FileId = f }).ToList();
	 AppendResult last;
	 bool matched;
	 columns[0].Append(ref rows, false, out last, out matched);
	 Assert.True(matched);
	 Assert.Equal(new[] { "F3", "F2", "F1" }, rows.Select(r => r.FileID));

	 FileSystemSyncView.IsInitialized = false;
	 Assert.IsType<FileColumns.ColumnEntry01<ApplicationRecord2>>(Assert.Single(new FileColumns.BasicMenu<ApplicationRecord2>().Items));
      }

      // Job 2, the sort rules alone (no hub, so this runs under Mono): the list's application id rule, then
      // the column set's file id column descending, order the records as one chain (OrderBy, then ThenBy).
      [Fact]
      public void ColumnSortRulesChainOverTheRecords()
      {
	 IEnumerable<ApplicationRecord2> rows = new[] { "b2", "a1", "b3", "a2" }.Select(s => new ApplicationRecord2 { ApplicationId = s.Substring(0, 1), FileId = s.Substring(1) }).ToList();
	 AppendResult last;
	 bool matched;
	 new FileListVShellView.FileIdSortOptions<ApplicationRecord2>(false, false, false).Append(ref rows, true, out last, out matched);
	 Assert.True(matched);
	 new FileColumns.ColumnEntry01<ApplicationRecord2>().Append(ref rows, false, out last, out matched);
	 Assert.True(matched);
	 Assert.Equal(new[] { "a2", "a1", "b3", "b2" }, rows.Select(r => r.ApplicationID + r.FileID));
      }

      // A column that sorted rows through a related member (the folder each holder row holds) then sorts a list of
      // its own rows with the plain Append: its key is read over its own rows, not over the holder's parameter.
      [Fact]
      public void ColumnSortsItsOwnRowsAfterSortingThroughARelatedMember()
      {
	 var column = new FileFilterCatalog.TemporaryColumn<ItemContainer>();
	 var folders = new bool?[] { true, false, true }.Select(f => new ItemContainer { _1614066864 = f }).ToList();
	 IEnumerable<FolderHolder> holders = folders.Select(f => new FolderHolder { Folder = f }).ToList();
	 ParameterExpression h = Expression.Parameter(typeof(FolderHolder), "h");
	 AppendResult last;
	 bool matched;
	 column.Append(h, Expression.Property(h, "Folder"), ref holders, true, out last, out matched);
	 Assert.Equal(new bool?[] { false, true, true }, holders.Select(o => o.Folder._1614066864));

	 IEnumerable<ItemContainer> rows = folders;
	 column.Append(ref rows, false, out last, out matched);
	 Assert.True(matched);
	 Assert.Equal(new bool?[] { true, true, false }, rows.Select(f => f._1614066864));
      }

      class FolderHolder { public ItemContainer Folder { get; set; } }

      // Job 3: a filter text becomes a LINQ expression over the records that selects the matching ones; a
      // field the grammar lacks fails as the parser fails.
      [WpfFact]
      public void FilterTextBecomesAnExpressionThatSelectsTheRecords()
      {
	 FileSystemSyncView.ResourceAssembly = typeof(QueryParser).Assembly;
	 bool hasError;
	 FilterExpression root = Parse(new MetaFilterLeaf(), "FileID == b || MetaInfo contains x", out hasError);
	 Assert.False(hasError);

	 ParameterExpression d = Expression.Parameter(typeof(FolderEntry2), "d");
	 string text;
	 Func<FolderEntry2, bool> test = Expression.Lambda<Func<FolderEntry2, bool>>(root.ToExpression(d, out text), d).Compile();
	 var entries = new[] { new FolderEntry2 { Name = "a", Title = "y" }, new FolderEntry2 { Name = "b", Title = "y" }, new FolderEntry2 { Name = "c", Title = "axb" }, new FolderEntry2 { Name = "e" } };
	 Assert.Equal(new[] { "b", "c" }, entries.Where(test).Select(e => e.Name));

	 Assert.Null(Parse(new MetaFilterLeaf(), "Size == 1", out hasError));
	 Assert.True(hasError);
      }

      // Job 4: a record the context inserts on SubmitChanges reaches, through the hub, the view that shows
      // its kind and the page its host has open.
      [WpfFact]
      public void InsertedRecordReachesTheViewThatShowsIt()
      {
	 var con = new RecordingConnection();
	 object context = Activator.CreateInstance(typeof(FileSystemVShellDataContext), (IDbConnection)con);
	 context.GetType().GetProperty("Transaction").SetValue(context, new RecordingTransaction(con), null);
	 FileSystemSyncView.ResourceAssembly = typeof(QueryParser).Assembly;
	 FileSystemSyncView.IsInitialized = true;
	 // The test project does not reference System.Data.Linq, so the hub's context is set by reflection.
	 typeof(FileSystemSyncView).GetField("DataContext").SetValue(null, context);
	 var view = new FileListVShellView { FileSource = new List<ApplicationRecord2>() };
	 FileSystemSyncView.TagRecordWriter = view;
	 var hub = new FileSystemSyncView();
	 try
	 {
	    var page = new ChildView { IsAttached = true };
	    var host = new PageHost { IsAttached = true, CurrentPage = page };
	    view.Observers.Add(new WeakReference(host));

	    var record = new ApplicationRecord2 { ApplicationId = "0d3c5a9e-1b2f-4a6c-9e8d-7f6a5b4c3d2e", FileId = "6f9619ff-8b86-d011-b42d-00c04fc964ff" };
	    Reflected.Call(typeof(FileSystemVShellDataContext).GetMethod("GetTable", Type.EmptyTypes).MakeGenericMethod(typeof(ApplicationRecord2)).Invoke(context, null), "InsertOnSubmit", record);
	    Reflected.Call(context, "SubmitChanges");

	    Assert.Contains(con.Executed, c => c.StartsWith("INSERT INTO"));
	    FileEntry6 shown = Assert.IsType<FileEntry6>(Assert.Single(page.Items));
	    Assert.Same(record, shown.Entity);
	    Assert.IsAssignableFrom<FileListVShellView.TableSource<ApplicationRecord2>>(shown.EntityRepository);
	    GC.KeepAlive(host);
	 }
	 finally
	 {
	    // The hub's handlers stay on the context's static events; they are taken off again so that the
	    // other context tests' submits do not reach this hub.
	    foreach (var e in typeof(FileSystemVShellDataContext).GetEvents())
	    {
	       Type[] args = e.EventHandlerType.GetMethod("Invoke").GetParameters().Select(p => p.ParameterType).ToArray();
	       foreach (var m in typeof(FileSystemSyncView).GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
		  if (m.ReturnType == typeof(void) && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(args))
		     e.RemoveEventHandler(null, Delegate.CreateDelegate(e.EventHandlerType, hub, m));
	    }
	    FileSystemSyncView.TagRecordWriter = null;
	    typeof(FileSystemSyncView).GetField("DataContext").SetValue(null, null);
	 }
      }

      // AddEntries before the sync view is on: the view tracks the entry as pending, on the directory
      // records' source (it took the application records' source, which that mode has not built).
      [WpfFact]
      public void AddedEntryIsPendingOnTheDirectorySourceBeforeTheHubIsOn()
      {
	 FileSystemSyncView.ResourceAssembly = typeof(QueryParser).Assembly;
	 FileSystemSyncView.IsInitialized = false;
	 var view = new FileListVShellView { ApplicationSource = new List<DirectoryRecord>() };
	 var entry = new FileEntry6(new DirectoryRecord { ApplicationId = "A", FileId = "F" });

	 view.AddEntries(new[] { entry });

	 Assert.True(view.HasPendingChanges);
	 Assert.Equal(new[] { entry }, view.GetAllEntries());
	 Assert.IsAssignableFrom<FileListVShellView.TableSource<DirectoryRecord>>(entry.EntityRepository);
	 view.MarkForRemoval(entry);
	 Assert.True(view.HasPendingRemovals);
      }
   }
}
