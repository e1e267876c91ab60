/*
 * Reloads the paged cache objects that FileSystemViewModel exposes, one nested operation class per
 * cache, each holding the owner, requested index and count, dispatcher, completion callback and
 * caller state in plain fields. RunRefresh clears the owner's loaded flag for its cache and locks
 * the view model. It then either finishes at once through the matching EndLoad method, or builds a
 * fresh cache object on the dispatcher thread, copies the requested paging values into it and
 * binds it to data from Source. FileSystemSyncView.IsInitialized picks the data: FileRecord25 or
 * CacheItem members for the first three operations, and for the other seven a type-filtered view
 * of CacheItem._907939417, bound only when it is true. OnEndRefresh must follow RunRefresh,
 * because it relies on the skipped flag RunRefresh sets to avoid ending the same load twice.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemViewModel : global::System.Windows.DependencyObject, IDocumentEntity, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{

		private sealed partial class RefreshContext
		{
		/// <summary>
		/// Set only on the short path of RunRefresh; tells OnEndRefresh that EndLoadReportQuery has
		/// already been called for this operation.
		/// </summary>
		bool reportQuerySkipped;
		/// <summary>
		/// Runs the load under a lock on acrg, so two calls of this method on the same acrg never
		/// run the body at once. The finally block releases the lock only if Monitor.Enter recorded
		/// that it was taken, so an exception before or during acquisition leaves no lock held.
		/// </summary>
		public void RunRefresh()
		{
			// The flag is cleared before the lock is taken, so the check below sees true only if
			// other code sets acrg.reportQueryLoaded again between this line and acquiring the
			// lock.
			acrg.reportQueryLoaded = false;
			bool lockTaken = false;
			try
			{
				// Monitor.Enter with ref lockTaken sets the flag only once the lock is held, which
				// lets the finally block decide whether Exit is owed.
				global::System.Threading.Monitor.Enter(acrg, ref lockTaken);
				if(acrg.reportQueryLoaded)
				{
					// Completes synchronously: an already-completed result carrying the caller's
					// State is passed straight to EndLoadReportQuery together with Callback.
					var completed = new CompletedAsyncResult();
					completed.AsyncState = State;
					reportQuerySkipped = true;
					acrg.EndLoadReportQuery(completed, Callback);
				}
				else
				{
					// Invoke is synchronous: it returns only after the dispatcher thread has
					// assigned the new FolderEntryNotePage, so the lines below work on that
					// instance. The lock on acrg stays held while waiting, so code on the
					// dispatcher thread must not need that lock during this call.
					Dispatcher.Invoke((global::System.Action)(() => 
					{
						acrg.folderEntryNotesCache = new FolderEntryNotePage();
					}), null);
					// Both VisiblePageCount and LoadBatchSize take RequestedIndex, but only when
					// VisiblePageCount differs; for example, with RequestedIndex 4 and a fresh
					// page whose VisiblePageCount is already 4, neither is written and
					// LoadBatchSize keeps the value the new page was created with.
					if(acrg.folderEntryNotesCache.VisiblePageCount != RequestedIndex)
					{
						acrg.folderEntryNotesCache.VisiblePageCount = RequestedIndex;
						acrg.folderEntryNotesCache.LoadBatchSize = RequestedIndex;
					}
					// ColumnIndex, not a count, selects the current page here; the property is
					// written only when it changes.
					if(acrg.folderEntryNotesCache.CurrentPageIndex != ColumnIndex)
						acrg.folderEntryNotesCache.CurrentPageIndex = ColumnIndex;
					// Source must be a FileRecord25 when FileSystemSyncView is not initialized and
					// a CacheItem when it is; the as cast yields null otherwise and the member
					// access throws NullReferenceException.
					if(!FileSystemSyncView.IsInitialized)
					{
						// With Refresh set, the FileRecord25 flag is cleared here, while the
						// CacheItem branch below sets its own flag to true; in both branches
						// __1458246842 is read after the flag is written.
						if(Refresh)
							(acrg.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25).__481666274 = false;
						acrg.folderEntryNotesCache.FolderSource = (acrg.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25).__1458246842;
					}
					else
					{
						if(Refresh)
							(acrg.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem).__1789991430 = true;
						acrg.folderEntryNotesCache.NoteSource = (acrg.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem).__1458246842;
					}
				}
			}
			finally
			{
				if(lockTaken)
				{
					global::System.Threading.Monitor.Exit(acrg);
				}
			}
		}
		/// <summary>
		/// Called when the asynchronous load ends; skips EndLoadReportQuery when RunRefresh already
		/// called it, so Callback is not driven twice for one operation. The flag is only
		/// meaningful once RunRefresh has returned.
		/// </summary>
		public void OnEndRefresh(global::System.IAsyncResult ar)
		{
			if (!reportQuerySkipped) acrg.EndLoadReportQuery(ar, Callback);
		}
		}
		/// <summary>
		/// Same flow as RefreshContext, for the owner's folderLinksCache: listLoaded gates the
		/// short path and EndLoadList completes it.
		/// </summary>
		private sealed class ListLoadOperation
		{
		
		/// <summary>
		/// The view model whose flag, cache and Source are used; RunRefresh also locks this
		/// instance.
		/// </summary>
		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemViewModel Owner;
		/// <summary>
		/// Written to both VisiblePageCount and PrefetchPages of the new FolderLinkView.
		/// </summary>
		public int RequestedIndex;
		/// <summary>
		/// Despite its name, becomes CurrentPageIndex of the new view.
		/// </summary>
		public int RequestedCount;
		/// <summary>
		/// When true, RunRefresh writes a flag on Source before reading the link data.
		/// </summary>
		public bool Refresh;
		public global::System.Windows.Threading.Dispatcher Dispatcher;
		public global::System.AsyncCallback Callback;
		public object State;
		/// <summary>
		/// Set when RunRefresh finished through EndLoadList itself; OnEndRefresh then does nothing.
		/// </summary>
		bool listSkipped;
		public void RunRefresh()
		{
			Owner.listLoaded = false;
			bool lockTaken = false;
			try
			{
				global::System.Threading.Monitor.Enter(Owner, ref lockTaken);
				if(Owner.listLoaded)
				{
					var completed = new CompletedAsyncResult();
					completed.AsyncState = State;
					listSkipped = true;
					Owner.EndLoadList(completed, Callback);
				}
				else
				{
					// Blocks until the dispatcher thread has replaced folderLinksCache, with Owner
					// still locked.
					Dispatcher.Invoke((global::System.Action)(() => 
					{
						Owner.folderLinksCache = new FolderLinkView();
					}), null);
					if(Owner.folderLinksCache.VisiblePageCount != RequestedIndex)
					{
						Owner.folderLinksCache.VisiblePageCount = RequestedIndex;
						Owner.folderLinksCache.PrefetchPages = RequestedIndex;
					}
					if(Owner.folderLinksCache.CurrentPageIndex != RequestedCount)
						Owner.folderLinksCache.CurrentPageIndex = RequestedCount;
					// Not initialized: reads _1112710522 from a FileRecord25 source into
					// FolderEntries and, on Refresh, clears __975240863; initialized: reads the
					// same-named member of a CacheItem into FolderLinks and, on Refresh, sets
					// _778785651.
					if(!FileSystemSyncView.IsInitialized)
					{
						if(Refresh)
							(Owner.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25).__975240863 = false;
						Owner.folderLinksCache.FolderEntries = (Owner.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)._1112710522;
					}
					else
					{
						if(Refresh)
							(Owner.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)._778785651 = true;
						Owner.folderLinksCache.FolderLinks = (Owner.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)._1112710522;
					}
				}
			}
			finally
			{
				if(lockTaken)
				{
					global::System.Threading.Monitor.Exit(Owner);
				}
			}
		}
		public void OnEndRefresh(global::System.IAsyncResult ar)
		{
			// EndLoadList is skipped when RunRefresh already ran it on the short path.
			if (!listSkipped) Owner.EndLoadList(ar, Callback);
		}
		}
		/// <summary>
		/// Loads the owner's treeState, a FileFilterCatalog, through EndLoadTree; unlike the two
		/// classes above, Refresh sets _723439887 to true on both source shapes.
		/// </summary>
		private sealed class RefreshContextC
		{
		
		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemViewModel Owner;
		public int RequestedIndex;
		public int RequestedCount;
		public bool Refresh;
		public global::System.Windows.Threading.Dispatcher Dispatcher;
		public global::System.AsyncCallback Callback;
		public object State;
		bool treeSkipped;
		public void RunRefresh()
		{
			Owner.treeLoaded = false;
			bool lockTaken = false;
			try
			{
				global::System.Threading.Monitor.Enter(Owner, ref lockTaken);
				if(Owner.treeLoaded)
				{
					var completed = new CompletedAsyncResult();
					completed.AsyncState = State;
					treeSkipped = true;
					Owner.EndLoadTree(completed, Callback);
				}
				else
				{
					Dispatcher.Invoke((global::System.Action)(() => 
					{
						Owner.treeState = new FileFilterCatalog();
					}), null);
					// MinPages is the value compared; when it differs, both MinPages and
					// MaxVisiblePages become RequestedIndex, so for RequestedIndex 2 both end at
					// 2.
					if(Owner.treeState.MinPages != RequestedIndex)
					{
						Owner.treeState.MinPages = RequestedIndex;
						Owner.treeState.MaxVisiblePages = RequestedIndex;
					}
					if(Owner.treeState.CurrentPageIndex != RequestedCount)
						Owner.treeState.CurrentPageIndex = RequestedCount;
					// Binds _1168290737 into RecordSource for a FileRecord25 source, or into
					// ItemSource for a CacheItem source.
					if(!FileSystemSyncView.IsInitialized)
					{
						if(Refresh)
							(Owner.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)._723439887 = true;
						Owner.treeState.RecordSource = (Owner.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)._1168290737;
					}
					else
					{
						if(Refresh)
							(Owner.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)._723439887 = true;
						Owner.treeState.ItemSource = (Owner.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)._1168290737;
					}
				}
			}
			finally
			{
				if(lockTaken)
				{
					global::System.Threading.Monitor.Exit(Owner);
				}
			}
		}
		public void OnEndRefresh(global::System.IAsyncResult ar)
		{
			// Avoids a second EndLoadTree after the short path.
			if (!treeSkipped) Owner.EndLoadTree(ar, Callback);
		}
		}
		/// <summary>
		/// Loads applicationCache, a FileQueryView, through EndLoadItems; has no Refresh field and
		/// writes no flag on Source.
		/// </summary>
		private sealed class ItemsLoadOperation
		{
		
		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemViewModel Owner;
		public int RequestedIndex;
		public int RequestedCount;
		public global::System.Windows.Threading.Dispatcher Dispatcher;
		public global::System.AsyncCallback Callback;
		public object State;
		bool itemsSkipped;
		public void RunRefresh()
		{
			Owner.itemsLoaded = false;
			bool lockTaken = false;
			try
			{
				global::System.Threading.Monitor.Enter(Owner, ref lockTaken);
				if(Owner.itemsLoaded)
				{
					var completed = new CompletedAsyncResult();
					completed.AsyncState = State;
					itemsSkipped = true;
					Owner.EndLoadItems(completed, Callback);
				}
				else
				{
					Dispatcher.Invoke((global::System.Action)(() => 
					{
						Owner.applicationCache = new FileQueryView();
					}), null);
					// _1032660142 and __1534159268 both receive RequestedIndex, and __2107222399
					// receives RequestedCount, each only when the compared member differs.
					if(Owner.applicationCache._1032660142 != RequestedIndex)
					{
						Owner.applicationCache._1032660142 = RequestedIndex;
						Owner.applicationCache.__1534159268 = RequestedIndex;
					}
					if(Owner.applicationCache.__2107222399 != RequestedCount)
						Owner.applicationCache.__2107222399 = RequestedCount;
					// Data is bound only when FileSystemSyncView is initialized; otherwise
					// _310500694 is not assigned on the new FileQueryView.
					if(FileSystemSyncView.IsInitialized)
					{
						// Keeps only the FileRecord26 entries of the CacheItem's _907939417 and
						// casts each, so null entries and other FileSystemItem types are dropped;
						// a list holding a FileRecord26, a FileRecord31 and a null yields one
						// item. Enumerable.Where is deferred, so the list is read when the result
						// is enumerated, not here.
						Owner.applicationCache._310500694 = global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where((Owner.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)._907939417, (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) => d is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26), (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) => d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26);
					}
				}
			}
			finally
			{
				if(lockTaken)
				{
					global::System.Threading.Monitor.Exit(Owner);
				}
			}
		}
		public void OnEndRefresh(global::System.IAsyncResult ar)
		{
			// Skips EndLoadItems when RunRefresh already completed it.
			if (!itemsSkipped) Owner.EndLoadItems(ar, Callback);
		}
		}
		/// <summary>
		/// Same as ItemsLoadOperation but for browseableCache, a FileColumns, finished by
		/// EndLoadGrid.
		/// </summary>
		private sealed class GridLoadOperation
		{
		
		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemViewModel Owner;
		public int RequestedIndex;
		public int RequestedCount;
		public global::System.Windows.Threading.Dispatcher Dispatcher;
		public global::System.AsyncCallback Callback;
		public object State;
		bool gridSkipped;
		public void RunRefresh()
		{
			Owner.gridLoaded = false;
			bool lockTaken = false;
			try
			{
				global::System.Threading.Monitor.Enter(Owner, ref lockTaken);
				if(Owner.gridLoaded)
				{
					var completed = new CompletedAsyncResult();
					completed.AsyncState = State;
					gridSkipped = true;
					Owner.EndLoadGrid(completed, Callback);
				}
				else
				{
					Dispatcher.Invoke((global::System.Action)(() => 
					{
						Owner.browseableCache = new FileColumns();
					}), null);
					if(Owner.browseableCache._1032660142 != RequestedIndex)
					{
						Owner.browseableCache._1032660142 = RequestedIndex;
						Owner.browseableCache.__1534159268 = RequestedIndex;
					}
					if(Owner.browseableCache.__2107222399 != RequestedCount)
						Owner.browseableCache.__2107222399 = RequestedCount;
					if(FileSystemSyncView.IsInitialized)
					{
						// Same deferred type filter as the items load, keeping FileRecord31
						// entries.
						Owner.browseableCache._310500694 = global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where((Owner.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)._907939417, (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) => d is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31), (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) => d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31);
					}
				}
			}
			finally
			{
				if(lockTaken)
				{
					global::System.Threading.Monitor.Exit(Owner);
				}
			}
		}
		public void OnEndRefresh(global::System.IAsyncResult ar)
		{
			if (!gridSkipped) Owner.EndLoadGrid(ar, Callback);
		}
		}
		/// <summary>
		/// Loads extFileImages, a FileListView17, through EndLoadFilter.
		/// </summary>
		private sealed class FilterLoadOperation
		{
		
		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemViewModel Owner;
		public int RequestedIndex;
		public int RequestedCount;
		public global::System.Windows.Threading.Dispatcher Dispatcher;
		public global::System.AsyncCallback Callback;
		public object State;
		bool filterSkipped;
		public void RunRefresh()
		{
			Owner.filterLoaded = false;
			bool lockTaken = false;
			try
			{
				global::System.Threading.Monitor.Enter(Owner, ref lockTaken);
				if(Owner.filterLoaded)
				{
					var completed = new CompletedAsyncResult();
					completed.AsyncState = State;
					filterSkipped = true;
					Owner.EndLoadFilter(completed, Callback);
				}
				else
				{
					Dispatcher.Invoke((global::System.Action)(() => 
					{
						Owner.extFileImages = new FileListView17();
					}), null);
					// VisiblePageCount and PageWindow take RequestedIndex; CurrentPageIndex takes
					// RequestedCount.
					if(Owner.extFileImages.VisiblePageCount != RequestedIndex)
					{
						Owner.extFileImages.VisiblePageCount = RequestedIndex;
						Owner.extFileImages.PageWindow = RequestedIndex;
					}
					if(Owner.extFileImages.CurrentPageIndex != RequestedCount)
						Owner.extFileImages.CurrentPageIndex = RequestedCount;
					if(FileSystemSyncView.IsInitialized)
					{
						// Binds the FileEntry9 entries of _907939417, filtered lazily, to
						// DataSource.
						Owner.extFileImages.DataSource = global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where((Owner.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)._907939417, (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) => d is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9), (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) => d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9);
					}
				}
			}
			finally
			{
				if(lockTaken)
				{
					global::System.Threading.Monitor.Exit(Owner);
				}
			}
		}
		public void OnEndRefresh(global::System.IAsyncResult ar)
		{
			if (!filterSkipped) Owner.EndLoadFilter(ar, Callback);
		}
		}
		/// <summary>
		/// Loads extFileMediaStreams, a FileListView9, through EndLoadSort; here RequestedCount
		/// sets PageSize rather than a page index.
		/// </summary>
		private sealed class RefreshContextG
		{
		
		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemViewModel Owner;
		public int RequestedIndex;
		public int RequestedCount;
		public global::System.Windows.Threading.Dispatcher Dispatcher;
		public global::System.AsyncCallback Callback;
		public object State;
		bool sortSkipped;
		public void RunRefresh()
		{
			Owner.sortLoaded = false;
			bool lockTaken = false;
			try
			{
				global::System.Threading.Monitor.Enter(Owner, ref lockTaken);
				if(Owner.sortLoaded)
				{
					var completed = new CompletedAsyncResult();
					completed.AsyncState = State;
					sortSkipped = true;
					Owner.EndLoadSort(completed, Callback);
				}
				else
				{
					Dispatcher.Invoke((global::System.Action)(() => 
					{
						Owner.extFileMediaStreams = new FileListView9();
					}), null);
					if(Owner.extFileMediaStreams.VisiblePageCount != RequestedIndex)
					{
						Owner.extFileMediaStreams.VisiblePageCount = RequestedIndex;
						Owner.extFileMediaStreams.PageWindowSize = RequestedIndex;
					}
					if(Owner.extFileMediaStreams.PageSize != RequestedCount)
						Owner.extFileMediaStreams.PageSize = RequestedCount;
					if(FileSystemSyncView.IsInitialized)
					{
						// Lazily filters _907939417 down to FileEntry7 items for FileRecords.
						Owner.extFileMediaStreams.FileRecords = global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where((Owner.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)._907939417, (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) => d is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7), (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) => d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7);
					}
				}
			}
			finally
			{
				if(lockTaken)
				{
					global::System.Threading.Monitor.Exit(Owner);
				}
			}
		}
		public void OnEndRefresh(global::System.IAsyncResult ar)
		{
			if (!sortSkipped) Owner.EndLoadSort(ar, Callback);
		}
		}
		/// <summary>
		/// Loads extFileMessages, a FileListView16, through EndLoadGroup.
		/// </summary>
		private sealed class GroupLoadOperation
		{
		
		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemViewModel Owner;
		public int RequestedIndex;
		public int RequestedCount;
		public global::System.Windows.Threading.Dispatcher Dispatcher;
		public global::System.AsyncCallback Callback;
		public object State;
		bool groupSkipped;
		public void RunRefresh()
		{
			Owner.groupLoaded = false;
			bool lockTaken = false;
			try
			{
				global::System.Threading.Monitor.Enter(Owner, ref lockTaken);
				if(Owner.groupLoaded)
				{
					var completed = new CompletedAsyncResult();
					completed.AsyncState = State;
					groupSkipped = true;
					Owner.EndLoadGroup(completed, Callback);
				}
				else
				{
					Dispatcher.Invoke((global::System.Action)(() => 
					{
						Owner.extFileMessages = new FileListView16();
					}), null);
					// PagingThreshold is the compared member; PagingStep follows it to
					// RequestedIndex.
					if(Owner.extFileMessages.PagingThreshold != RequestedIndex)
					{
						Owner.extFileMessages.PagingThreshold = RequestedIndex;
						Owner.extFileMessages.PagingStep = RequestedIndex;
					}
					if(Owner.extFileMessages.CurrentPageIndex != RequestedCount)
						Owner.extFileMessages.CurrentPageIndex = RequestedCount;
					if(FileSystemSyncView.IsInitialized)
					{
						// Binds the FileRecord29 entries of _907939417 to CustomSource.
						Owner.extFileMessages.CustomSource = global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where((Owner.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)._907939417, (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) => d is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29), (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) => d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29);
					}
				}
			}
			finally
			{
				if(lockTaken)
				{
					global::System.Threading.Monitor.Exit(Owner);
				}
			}
		}
		public void OnEndRefresh(global::System.IAsyncResult ar)
		{
			if (!groupSkipped) Owner.EndLoadGroup(ar, Callback);
		}
		}
		/// <summary>
		/// Loads executableCache, a FileListView3, through EndLoadPager.
		/// </summary>
		private sealed class PagerLoadOperation
		{
		
		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemViewModel Owner;
		public int RequestedIndex;
		public int RequestedCount;
		public global::System.Windows.Threading.Dispatcher Dispatcher;
		public global::System.AsyncCallback Callback;
		public object State;
		bool pagerSkipped;
		public void RunRefresh()
		{
			Owner.pagerLoaded = false;
			bool lockTaken = false;
			try
			{
				global::System.Threading.Monitor.Enter(Owner, ref lockTaken);
				if(Owner.pagerLoaded)
				{
					var completed = new CompletedAsyncResult();
					completed.AsyncState = State;
					pagerSkipped = true;
					Owner.EndLoadPager(completed, Callback);
				}
				else
				{
					Dispatcher.Invoke((global::System.Action)(() => 
					{
						Owner.executableCache = new FileListView3();
					}), null);
					// RequestedIndex goes to PageIndex and PageWindow, RequestedCount to PageSize.
					if(Owner.executableCache.PageIndex != RequestedIndex)
					{
						Owner.executableCache.PageIndex = RequestedIndex;
						Owner.executableCache.PageWindow = RequestedIndex;
					}
					if(Owner.executableCache.PageSize != RequestedCount)
						Owner.executableCache.PageSize = RequestedCount;
					if(FileSystemSyncView.IsInitialized)
					{
						// FileEntry13 entries of _907939417, filtered lazily, become ItemsSource.
						Owner.executableCache.ItemsSource = global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where((Owner.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)._907939417, (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) => d is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13), (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) => d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13);
					}
				}
			}
			finally
			{
				if(lockTaken)
				{
					global::System.Threading.Monitor.Exit(Owner);
				}
			}
		}
		public void OnEndRefresh(global::System.IAsyncResult ar)
		{
			if (!pagerSkipped) Owner.EndLoadPager(ar, Callback);
		}
		}
		private sealed partial class CacheRefreshOperation
		{
		
		/// <summary>
		/// Owner of the cache field replaced by RunRefresh; its cacheRefreshed flag and EndRefresh
		/// complete the load.
		/// </summary>
		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemViewModel Owner;
		public int RequestedIndex;
		public int RequestedCount;
		public global::System.Windows.Threading.Dispatcher Dispatcher;
		public global::System.AsyncCallback Callback;
		public object State;
		bool loadSkipped;
		public void RunRefresh()
		{
			// Same reset-then-lock check as the other operations, here on cacheRefreshed.
			Owner.cacheRefreshed = false;
			bool lockTaken = false;
			try
			{
				global::System.Threading.Monitor.Enter(Owner, ref lockTaken);
				if(Owner.cacheRefreshed)
				{
					var completed = new CompletedAsyncResult();
					completed.AsyncState = State;
					loadSkipped = true;
					Owner.EndRefresh(completed, Callback);
				}
				else
				{
					Dispatcher.Invoke((global::System.Action)(() => 
					{
						// Replaces the owner's cache with a new FileListControl2 on the dispatcher
						// thread.
						Owner.cache = new FileListControl2();
					}), null);
					// PageOffset and PageSpan take RequestedIndex; CurrentPageIndex takes
					// RequestedCount.
					if(Owner.cache.PageOffset != RequestedIndex)
					{
						Owner.cache.PageOffset = RequestedIndex;
						Owner.cache.PageSpan = RequestedIndex;
					}
					if(Owner.cache.CurrentPageIndex != RequestedCount)
						Owner.cache.CurrentPageIndex = RequestedCount;
					if(FileSystemSyncView.IsInitialized)
					{
						// FileRecord23 entries of _907939417 feed RecordRows.
						Owner.cache.RecordRows = global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where((Owner.Source as global::GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)._907939417, (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) => d is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23), (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) => d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23);
					}
				}
			}
			finally
			{
				if(lockTaken)
				{
					global::System.Threading.Monitor.Exit(Owner);
				}
			}
		}
		public void OnEndRefresh(global::System.IAsyncResult ar)
		{
			// EndRefresh runs here only if RunRefresh did not already call it.
			if (!loadSkipped) Owner.EndRefresh(ar, Callback);
		}
		}
	}
}
