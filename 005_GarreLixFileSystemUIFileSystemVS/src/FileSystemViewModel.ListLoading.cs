/*
 * Builds, caches and reloads paged views over the view model's Source. These are the folder links,
 * the folders, and several lists that each keep one record type from a CacheItem's FileNodes. Most
 * views follow one shape: a property whose getter builds the view on first read, a parameterless
 * loader that takes page values from Page.CurrentFolder or falls back to 20 and 50, a loader that
 * fills and reloads the view, and a Begin/End pair that runs that loader on a worker thread. A
 * Begin call returns null and calls back at once when the view exists and no refresh is asked.
 * Otherwise completion marshals to the shared dispatcher field, where the view is reloaded and the
 * caller's callback runs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
public partial class FileSystemViewModel : DependencyObject,  IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
{

	/// <summary>
	/// Fills the folder-link view. With Refresh false it returns as soon as the view exists, so
	/// page values passed later are ignored until a refresh. With Refresh true the same instance is
	/// reused and only changed page values are written.
	/// </summary>
	public void ApplyListState(int take, int skip, bool Refresh)
	{
		if(!Refresh && folderLinksCache != null) return;

		if(folderLinksCache == null) folderLinksCache = new  FolderLinkView ();

		// take drives both VisiblePageCount and PrefetchPages, but both are written only when
		// VisiblePageCount differs from take. If PrefetchPages was changed elsewhere while
		// VisiblePageCount already equals take, it is left as it is.
		if(folderLinksCache.VisiblePageCount != take) { folderLinksCache.VisiblePageCount = take; folderLinksCache.PrefetchPages = take; }
		if(folderLinksCache.CurrentPageIndex != skip) folderLinksCache.CurrentPageIndex = skip;

		// Before FileSystemSyncView is initialized, Source must be a FileRecord25; after that it
		// must be a CacheItem. For any other type the as cast yields null and the member access
		// throws NullReferenceException.
		if(!FileSystemSyncView.IsInitialized)
		{
			// FolderLinksLoaded is cleared before FolderLinks is read. This branch binds the
			// view's FolderEntries, while the other branch binds its FolderLinks.
			if(Refresh) (Source as FileRecord25).FolderLinksLoaded = false;
			folderLinksCache.FolderEntries = (Source as FileRecord25).FolderLinks;
		}
		else
		{
			if(Refresh) (Source as CacheItem).RefreshFolderLinks = true;	
				folderLinksCache.FolderLinks = (Source as CacheItem).FolderLinks;
		}

		// Reload runs on whichever thread calls this method. When called from BeginLoadList that
		// is a worker thread, and the completion reloads the view once more on the dispatcher
		// thread.
		folderLinksCache.Reload ();
	}

	/// <summary>
	/// Refresh is always false here, so this overload never rebuilds an existing view. It only
	/// creates one that is missing.
	/// </summary>
	public IAsyncResult BeginLoadList(Dispatcher __1864928444, AsyncCallback callback, object asyncState)
	{
		// this function will try to get always the current page selected!
		if(Page != null && Page.CurrentFolder != null)
			return BeginLoadList(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false, __1864928444, callback, asyncState);
		else
			return BeginLoadList(20, 50, false, __1864928444, callback, asyncState);
	}

	/// <summary>
	/// Runs ApplyListState on a thread-pool thread through the delegate's BeginInvoke and returns
	/// that call's IAsyncResult.
	/// </summary>
	public IAsyncResult BeginLoadList(int take, int skip, bool Refresh, Dispatcher __1864928444, AsyncCallback callback, object asyncState)
	{
		// When the view exists and no refresh is asked, the callback runs synchronously on the
		// calling thread. It receives a CompletedAsyncResult that carries asyncState, and the
		// method then returns null, so callers must accept a null result.
		if(!Refresh && folderLinksCache != null)
		{
			if(callback != null)
			{
				CompletedAsyncResult completed = new CompletedAsyncResult ();
				completed.AsyncState = asyncState;
				callback(completed);
			}

			return null;
		}

		// This one field is shared by every Begin and End method here, and each Begin call
		// overwrites it. The latest call therefore decides where all later End calls marshal. An
		// End method must not run before some Begin has set it.
		dispatcher = __1864928444;
		Action act1 = delegate()
			{
				ApplyListState(take, skip, Refresh);
			};

		AsyncCallback cb = delegate(IAsyncResult acb)
			{
				try
				{
					// EndInvoke rethrows, on this worker thread, any exception that ApplyListState
					// raised. That is why the call sits inside the try.
					act1.EndInvoke(acb);
				}
				catch (Exception error)
				{
					// A failed load is raised on the dispatcher thread and no reload follows.
					dispatcher.BeginInvoke(new Action(delegate { throw new InvalidOperationException(error.Message, error); }));
					return;
				}
				// Set only after a load that did not throw. The caller's callback is skipped on
				// the failure path above, and listLoaded keeps its previous value.
				listLoaded = true;

				// Normally this completion runs on the worker thread, so control passes to
				// EndLoadList through dispatcher.Invoke. That call blocks the worker until the
				// reload and the callback have finished on the dispatcher thread.
				if (!dispatcher.CheckAccess())
				{
					// The argument array must match EndLoadList's parameter order: the
					// IAsyncResult first, then the callback.
					dispatcher.Invoke(new AsyncInvoker(EndLoadList), new object[] {acb, callback});
				}
				else
				{
					// Reached only when the completion already runs on the dispatcher thread.
					folderLinksCache.Reload ();

					if(callback != null)
						callback(acb);
				}
			};

		return act1.BeginInvoke(cb, asyncState);
	}

	/// <summary>
	/// Completes a list load on the dispatcher thread. Called from another thread, it re-invokes
	/// itself with the same arguments; the nested call passes CheckAccess and does the work. As a
	/// result listLoaded is set twice, while the reload and the callback run once.
	/// </summary>
	public void EndLoadList(IAsyncResult result, AsyncCallback callback)
	{
		listLoaded = true;

		if (!dispatcher.CheckAccess())
		{
			dispatcher.Invoke(new AsyncInvoker(EndLoadList), new object[] {result, callback});
		}
		else
		{
			folderLinksCache.Reload ();

			if(callback != null)
				callback(result);
		}
	}

	/// <summary>
	/// Lazy folder tree: a read while treeState is null calls LoadTree with the current folder's
	/// page values. The setter only acts on null, which discards the tree so the next read rebuilds
	/// it. Any non-null value is ignored.
	/// </summary>
	public FileFilterCatalog Folders
	{
		get
		{
			if(treeState == null)
				LoadTree ();

			return treeState;
		}

		set
		{
			if(value == null) treeState = null;
		}
	}

	/// <summary>
	/// Passes Page.CurrentFolder's VisiblePageCount and CurrentPageIndex when both exist, and 20
	/// and 50 otherwise, always with Refresh false.
	/// </summary>
	public void LoadTree()
	{
		if(Page != null && Page.CurrentFolder != null)
			LoadTree(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false);
		else
			LoadTree(20, 50, false);
	}

	/// <summary>
	/// take goes to MinPages and MaxVisiblePages, and skip goes to CurrentPageIndex, each only when
	/// it differs. For example, the fallback LoadTree(20, 50, false) on a new tree ends with 20, 20
	/// and 50.
	/// </summary>
	public void LoadTree(int take, int skip, bool Refresh)
	{
		if(!Refresh && treeState != null) return;

		if(treeState == null) treeState = new  FileFilterCatalog ();

		if(treeState.MinPages != take) { treeState.MinPages = take; treeState.MaxVisiblePages = take; }
		if(treeState.CurrentPageIndex != skip) treeState.CurrentPageIndex = skip;

		// Follows the same Source type rule as ApplyListState. A refresh sets RefreshFolders on
		// whichever record applies, and the tree binds RecordSource in one branch and ItemSource
		// in the other.
		if(!FileSystemSyncView.IsInitialized)
		{
			if(Refresh) (Source as FileRecord25).RefreshFolders = true;
			treeState.RecordSource = (Source as FileRecord25).Folders;
		}
		else
		{
			if(Refresh) (Source as CacheItem).RefreshFolders = true;
			treeState.ItemSource = (Source as CacheItem).Folders;
		}

		treeState.Reload ();
	}

	

	public IAsyncResult BeginLoadTree(Dispatcher __1864928444, AsyncCallback callback, object asyncState)
	{
		// this function will try to get always the current page selected!
		if(Page != null && Page.CurrentFolder != null)
			return BeginLoadTree(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false, __1864928444, callback, asyncState);
		else
			return BeginLoadTree(20, 50, false, __1864928444, callback, asyncState);
	}

	/// <summary>
	/// Follows the same flow as BeginLoadList: with Refresh false and an existing tree, it makes an
	/// immediate callback and returns null; otherwise it runs LoadTree on a worker thread.
	/// </summary>
	public IAsyncResult BeginLoadTree(int take, int skip, bool Refresh, Dispatcher __1864928444, AsyncCallback callback, object asyncState)
	{
		if(!Refresh && treeState != null)
		{
			if(callback != null)
			{
				CompletedAsyncResult completed = new CompletedAsyncResult ();
				completed.AsyncState = asyncState;
				callback(completed);
			}

			return null;
		}

		dispatcher = __1864928444;
		Action act1 = delegate()
			{
				LoadTree(take, skip, Refresh);
			};

		AsyncCallback cb = delegate(IAsyncResult acb)
			{
				treeLoaded = true;

				// From the worker thread, the completion hands over to EndLoadTree on the
				// dispatcher, which reloads the tree there and then calls the callback.
				if (!dispatcher.CheckAccess())
				{
					dispatcher.Invoke(new AsyncInvoker(EndLoadTree), new object[] {acb, callback});
				}
				else
				{
					treeState.Reload ();

					if(callback != null)
						callback(acb);
				}
			};

		return act1.BeginInvoke(cb, asyncState);
	}

	/// <summary>
	/// Uses the same self-marshalling as EndLoadList, for treeState and treeLoaded.
	/// </summary>
	public void EndLoadTree(IAsyncResult result, AsyncCallback callback)
	{
		treeLoaded = true;

		if (!dispatcher.CheckAccess())
		{
			dispatcher.Invoke(new AsyncInvoker(EndLoadTree), new object[] {result, callback});
		}
		else
		{
			treeState.Reload ();

			if(callback != null)
				callback(result);
		}
	}

	/// <summary>
	/// Building the view lazily through LoadItems on first read; the setter only acts on null,
	/// clearing the cache for a rebuild.
	/// </summary>
	public FileQueryView ExtFileApplications
	{
		get
		{
			if(applicationCache == null)
				LoadItems ();

			return applicationCache;
		}

		set
		{
			if(value == null) applicationCache = null;
		}
	}

	public void LoadItems()
	{
		// this function will try to get always the current page selected!
		if(Page != null && Page.CurrentFolder != null)
			LoadItems(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false);
		else
			LoadItems(20, 50, false);
	}

	/// <summary>
	/// A source is attached only once FileSystemSyncView is initialized. Before that, a new view is
	/// reloaded with no source set here, and an existing one keeps its earlier source. Refresh only
	/// bypasses the early return and, unlike the folder paths, sets no flag on Source.
	/// </summary>
	public void LoadItems(int take, int skip, bool Refresh)
	{
		if(!Refresh && applicationCache != null) return;

		if(applicationCache == null) applicationCache = new  FileQueryView ();

		if(applicationCache.VisiblePageCount != take) { applicationCache.VisiblePageCount = take; applicationCache.PageWindow = take; }
		if(applicationCache.CurrentPageIndex != skip) applicationCache.CurrentPageIndex = skip;

		if(FileSystemSyncView.IsInitialized)
		{
			// Keeps the FileNodes entries that are FileRecord26 and casts them. The LINQ query is
			// deferred, so the filtering runs when the view enumerates it, not at this assignment.
			applicationCache.ItemSource = (Source as CacheItem).FileNodes.Where(d => d is FileRecord26).Select(d => d as FileRecord26);
		}
		applicationCache.Reload ();
	}

	public IAsyncResult BeginLoadItems(Dispatcher __1864928444, AsyncCallback callback, object asyncState)
	{
		// this function will try to get always the current page selected!
		if(Page != null && Page.CurrentFolder != null)
			return BeginLoadItems(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false, __1864928444, callback, asyncState);
		else
			return BeginLoadItems(20, 50, false, __1864928444, callback, asyncState);
	}

	/// <summary>
	/// Follows the same immediate-callback and worker-thread flow as BeginLoadTree, for
	/// applicationCache and itemsLoaded.
	/// </summary>
	public IAsyncResult BeginLoadItems(int take, int skip, bool Refresh, Dispatcher __1864928444, AsyncCallback callback, object asyncState)
	{
		if(!Refresh && applicationCache != null)
		{
			if(callback != null)
			{
				CompletedAsyncResult completed = new CompletedAsyncResult ();
				completed.AsyncState = asyncState;
				callback(completed);
			}

			return null;
		}

		dispatcher = __1864928444;
		Action act1 = delegate()
			{
				LoadItems(take, skip, Refresh);
			};

		AsyncCallback cb = delegate(IAsyncResult acb)
			{
				itemsLoaded = true;

				if (!dispatcher.CheckAccess())
				{
					dispatcher.Invoke(new AsyncInvoker(EndLoadItems), new object[] {acb, callback});
				}
				else
				{
					applicationCache.Reload ();

					if(callback != null)
						callback(acb);
				}
			};

		return act1.BeginInvoke(cb, asyncState);
	}

	/// <summary>
	/// Uses the same self-marshalling as EndLoadList, for applicationCache and itemsLoaded.
	/// </summary>
	public void EndLoadItems(IAsyncResult result, AsyncCallback callback)
	{
		itemsLoaded = true;

		if (!dispatcher.CheckAccess())
		{
			dispatcher.Invoke(new AsyncInvoker(EndLoadItems), new object[] {result, callback});
		}
		else
		{
			applicationCache.Reload ();

			if(callback != null)
				callback(result);
		}
	}

	/// <summary>
	/// Built lazily through LoadGrid on first read; assigning null clears it, and other values are
	/// ignored.
	/// </summary>
	public FileColumns ExtFileBrowseables
	{
		get
		{
			if(browseableCache == null)
				LoadGrid ();

			return browseableCache;
		}

		set
		{
			if(value == null) browseableCache = null;
		}
	}

	public void LoadGrid()
	{
		// this function will try to get always the current page selected!
		if(Page != null && Page.CurrentFolder != null)
			LoadGrid(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false);
		else
			LoadGrid(20, 50, false);
	}

	/// <summary>
	/// Follows the LoadItems pattern. take sets VisiblePageCount and PageWindow, and skip sets
	/// CurrentPageIndex.
	/// </summary>
	public void LoadGrid(int take, int skip, bool Refresh)
	{
		if(!Refresh && browseableCache != null) return;

		if(browseableCache == null) browseableCache = new  FileColumns ();

		if(browseableCache.VisiblePageCount != take) { browseableCache.VisiblePageCount = take; browseableCache.PageWindow = take; }
		if(browseableCache.CurrentPageIndex != skip) browseableCache.CurrentPageIndex = skip;

		if(FileSystemSyncView.IsInitialized)
		{
			// Only FileRecord31 entries reach this view, through a deferred query.
			browseableCache.ItemSource = (Source as CacheItem).FileNodes.Where(d => d is FileRecord31).Select(d => d as FileRecord31);
		}
		browseableCache.Reload ();
	}

	public IAsyncResult BeginLoadGrid(Dispatcher __1864928444, AsyncCallback callback, object asyncState)
	{
		// this function will try to get always the current page selected!
		if(Page != null && Page.CurrentFolder != null)
			return BeginLoadGrid(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false, __1864928444, callback, asyncState);
		else
			return BeginLoadGrid(20, 50, false, __1864928444, callback, asyncState);
	}

	/// <summary>
	/// Uses the same Begin flow as the other views, driving LoadGrid and gridLoaded.
	/// </summary>
	public IAsyncResult BeginLoadGrid(int take, int skip, bool Refresh, Dispatcher __1864928444, AsyncCallback callback, object asyncState)
	{
		if(!Refresh && browseableCache != null)
		{
			if(callback != null)
			{
				CompletedAsyncResult completed = new CompletedAsyncResult ();
				completed.AsyncState = asyncState;
				callback(completed);
			}

			return null;
		}

		dispatcher = __1864928444;
		Action act1 = delegate()
			{
				LoadGrid(take, skip, Refresh);
			};

		AsyncCallback cb = delegate(IAsyncResult acb)
			{
				gridLoaded = true;

				if (!dispatcher.CheckAccess())
				{
					dispatcher.Invoke(new AsyncInvoker(EndLoadGrid), new object[] {acb, callback});
				}
				else
				{
					browseableCache.Reload ();

					if(callback != null)
						callback(acb);
				}
			};

		return act1.BeginInvoke(cb, asyncState);
	}

	/// <summary>
	/// Marshals itself to the dispatcher thread if needed, then reloads browseableCache and calls
	/// back.
	/// </summary>
	public void EndLoadGrid(IAsyncResult result, AsyncCallback callback)
	{
		gridLoaded = true;

		if (!dispatcher.CheckAccess())
		{
			dispatcher.Invoke(new AsyncInvoker(EndLoadGrid), new object[] {result, callback});
		}
		else
		{
			browseableCache.Reload ();

			if(callback != null)
				callback(result);
		}
	}

	/// <summary>
	/// Built lazily through LoadFilter; only a null assignment has an effect.
	/// </summary>
	public FileListView17 ExtFileImages
	{
		get
		{
			if(extFileImages == null)
				LoadFilter ();

			return extFileImages;
		}

		set
		{
			if(value == null) extFileImages = null;
		}
	}

	public void LoadFilter()
	{
		// this function will try to get always the current page selected!
		if(Page != null && Page.CurrentFolder != null)
			LoadFilter(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false);
		else
			LoadFilter(20, 50, false);
	}

	/// <summary>
	/// take sets VisiblePageCount and PageWindow, and skip sets CurrentPageIndex. Once
	/// FileSystemSyncView is initialized, the view's DataSource receives the FileEntry9 entries of
	/// FileNodes.
	/// </summary>
	public void LoadFilter(int take, int skip, bool Refresh)
	{
		if(!Refresh && extFileImages != null) return;

		if(extFileImages == null) extFileImages = new  FileListView17 ();

		if(extFileImages.VisiblePageCount != take) { extFileImages.VisiblePageCount = take; extFileImages.PageWindow = take; }
		if(extFileImages.CurrentPageIndex != skip) extFileImages.CurrentPageIndex = skip;

		if(FileSystemSyncView.IsInitialized)
		{
			extFileImages.DataSource = (Source as CacheItem).FileNodes.Where(d => d is Data.FileSystemVShellDB.FileEntry9).Select(d => d as Data.FileSystemVShellDB.FileEntry9);
		}
		extFileImages.Reload ();
	}

	public IAsyncResult BeginLoadFilter(Dispatcher __1864928444, AsyncCallback callback, object asyncState)
	{
		// this function will try to get always the current page selected!
		if(Page != null && Page.CurrentFolder != null)
			return BeginLoadFilter(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false, __1864928444, callback, asyncState);
		else
			return BeginLoadFilter(20, 50, false, __1864928444, callback, asyncState);
	}

	/// <summary>
	/// Uses the same Begin flow, driving LoadFilter and filterLoaded.
	/// </summary>
	public IAsyncResult BeginLoadFilter(int take, int skip, bool Refresh, Dispatcher __1864928444, AsyncCallback callback, object asyncState)
	{
		if(!Refresh && extFileImages != null)
		{
			if(callback != null)
			{
				CompletedAsyncResult completed = new CompletedAsyncResult ();
				completed.AsyncState = asyncState;
				callback(completed);
			}

			return null;
		}

		dispatcher = __1864928444;
		Action act1 = delegate()
			{
				LoadFilter(take, skip, Refresh);
			};

		AsyncCallback cb = delegate(IAsyncResult acb)
			{
				filterLoaded = true;

				if (!dispatcher.CheckAccess())
				{
					dispatcher.Invoke(new AsyncInvoker(EndLoadFilter), new object[] {acb, callback});
				}
				else
				{
					extFileImages.Reload ();

					if(callback != null)
						callback(acb);
				}
			};

		return act1.BeginInvoke(cb, asyncState);
	}

	/// <summary>
	/// Marshals itself to the dispatcher thread if needed, then reloads extFileImages and calls
	/// back.
	/// </summary>
	public void EndLoadFilter(IAsyncResult result, AsyncCallback callback)
	{
		filterLoaded = true;

		if (!dispatcher.CheckAccess())
		{
			dispatcher.Invoke(new AsyncInvoker(EndLoadFilter), new object[] {result, callback});
		}
		else
		{
			extFileImages.Reload ();

			if(callback != null)
				callback(result);
		}
	}

	/// <summary>
	/// Built lazily through LoadSort; only a null assignment has an effect.
	/// </summary>
	public FileListView9 ExtFileMediaStreams
	{
		get
		{
			if(extFileMediaStreams == null)
				LoadSort ();

			return extFileMediaStreams;
		}

		set
		{
			if(value == null) extFileMediaStreams = null;
		}
	}

	public void LoadSort()
	{
		// this function will try to get always the current page selected!
		if(Page != null && Page.CurrentFolder != null)
			LoadSort(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false);
		else
			LoadSort(20, 50, false);
	}

	/// <summary>
	/// Here skip is written to PageSize rather than to a page index, and take sets VisiblePageCount
	/// and PageWindowSize. With the fallback values this gives VisiblePageCount 20, PageWindowSize
	/// 20 and PageSize 50.
	/// </summary>
	public void LoadSort(int take, int skip, bool Refresh)
	{
		if(!Refresh && extFileMediaStreams != null) return;

		if(extFileMediaStreams == null) extFileMediaStreams = new  FileListView9 ();

		if(extFileMediaStreams.VisiblePageCount != take) { extFileMediaStreams.VisiblePageCount = take; extFileMediaStreams.PageWindowSize = take; }
		if(extFileMediaStreams.PageSize != skip) extFileMediaStreams.PageSize = skip;

		if(FileSystemSyncView.IsInitialized)
		{
			// FileEntry7 entries of FileNodes become the view's FileRecords.
			extFileMediaStreams.FileRecords = (Source as CacheItem).FileNodes.Where(d => d is FileEntry7).Select(d => d as FileEntry7);
		}
		extFileMediaStreams.Reload ();
	}

	public IAsyncResult BeginLoadSort(Dispatcher __1864928444, AsyncCallback callback, object asyncState)
	{
		// this function will try to get always the current page selected!
		if(Page != null && Page.CurrentFolder != null)
			return BeginLoadSort(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false, __1864928444, callback, asyncState);
		else
			return BeginLoadSort(20, 50, false, __1864928444, callback, asyncState);
	}

	/// <summary>
	/// Uses the same Begin flow, driving LoadSort and sortLoaded.
	/// </summary>
	public IAsyncResult BeginLoadSort(int take, int skip, bool Refresh, Dispatcher __1864928444, AsyncCallback callback, object asyncState)
	{
		if(!Refresh && extFileMediaStreams != null)
		{
			if(callback != null)
			{
				CompletedAsyncResult completed = new CompletedAsyncResult ();
				completed.AsyncState = asyncState;
				callback(completed);
			}

			return null;
		}

		dispatcher = __1864928444;
		Action act1 = delegate()
			{
				LoadSort(take, skip, Refresh);
			};

		AsyncCallback cb = delegate(IAsyncResult acb)
			{
				sortLoaded = true;

				if (!dispatcher.CheckAccess())
				{
					dispatcher.Invoke(new AsyncInvoker(EndLoadSort), new object[] {acb, callback});
				}
				else
				{
					extFileMediaStreams.Reload ();

					if(callback != null)
						callback(acb);
				}
			};

		return act1.BeginInvoke(cb, asyncState);
	}

	/// <summary>
	/// Marshals itself to the dispatcher thread if needed, then reloads extFileMediaStreams and
	/// calls back.
	/// </summary>
	public void EndLoadSort(IAsyncResult result, AsyncCallback callback)
	{
		sortLoaded = true;

		if (!dispatcher.CheckAccess())
		{
			dispatcher.Invoke(new AsyncInvoker(EndLoadSort), new object[] {result, callback});
		}
		else
		{
			extFileMediaStreams.Reload ();

			if(callback != null)
				callback(result);
		}
	}

	/// <summary>
	/// Built lazily through LoadGroup; only a null assignment has an effect.
	/// </summary>
	public FileListView16 ExtFileMessages
	{
		get
		{
			if(extFileMessages == null)
				LoadGroup ();

			return extFileMessages;
		}

		set
		{
			if(value == null) extFileMessages = null;
		}
	}

	public void LoadGroup()
	{
		// this function will try to get always the current page selected!
		if(Page != null && Page.CurrentFolder != null)
			LoadGroup(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false);
		else
			LoadGroup(20, 50, false);
	}

	/// <summary>
	/// take sets PagingThreshold and PagingStep, and skip sets CurrentPageIndex. Once
	/// FileSystemSyncView is initialized, CustomSource receives the FileRecord29 entries.
	/// </summary>
	public void LoadGroup(int take, int skip, bool Refresh)
	{
		if(!Refresh && extFileMessages != null) return;

		if(extFileMessages == null) extFileMessages = new  FileListView16 ();

		if(extFileMessages.PagingThreshold != take) { extFileMessages.PagingThreshold = take; extFileMessages.PagingStep = take; }
		if(extFileMessages.CurrentPageIndex != skip) extFileMessages.CurrentPageIndex = skip;

		if(FileSystemSyncView.IsInitialized)
		{
			extFileMessages.CustomSource = (Source as CacheItem).FileNodes.Where(d => d is FileRecord29).Select(d => d as FileRecord29);
		}
		extFileMessages.Reload ();
	}

	public IAsyncResult BeginLoadGroup(Dispatcher __1864928444, AsyncCallback callback, object asyncState)
	{
		// this function will try to get always the current page selected!
		if(Page != null && Page.CurrentFolder != null)
			return BeginLoadGroup(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false, __1864928444, callback, asyncState);
		else
			return BeginLoadGroup(20, 50, false, __1864928444, callback, asyncState);
	}

	/// <summary>
	/// Uses the same Begin flow, driving LoadGroup and groupLoaded.
	/// </summary>
	public IAsyncResult BeginLoadGroup(int take, int skip, bool Refresh, Dispatcher __1864928444, AsyncCallback callback, object asyncState)
	{
		if(!Refresh && extFileMessages != null)
		{
			if(callback != null)
			{
				CompletedAsyncResult completed = new CompletedAsyncResult ();
				completed.AsyncState = asyncState;
				callback(completed);
			}

			return null;
		}

		dispatcher = __1864928444;
		Action act1 = delegate()
			{
				LoadGroup(take, skip, Refresh);
			};

		AsyncCallback cb = delegate(IAsyncResult acb)
			{
				groupLoaded = true;

				if (!dispatcher.CheckAccess())
				{
					dispatcher.Invoke(new AsyncInvoker(EndLoadGroup), new object[] {acb, callback});
				}
				else
				{
					extFileMessages.Reload ();

					if(callback != null)
						callback(acb);
				}
			};

		return act1.BeginInvoke(cb, asyncState);
	}

	/// <summary>
	/// Marshals itself to the dispatcher thread if needed, then reloads extFileMessages and calls
	/// back.
	/// </summary>
	public void EndLoadGroup(IAsyncResult result, AsyncCallback callback)
	{
		groupLoaded = true;

		if (!dispatcher.CheckAccess())
		{
			dispatcher.Invoke(new AsyncInvoker(EndLoadGroup), new object[] {result, callback});
		}
		else
		{
			extFileMessages.Reload ();

			if(callback != null)
				callback(result);
		}
	}

	/// <summary>
	/// Built lazily through LoadPager; only a null assignment has an effect.
	/// </summary>
	public FileListView3 ExtFileExecutables
	{
		get
		{
			if(executableCache == null)
				LoadPager ();

			return executableCache;
		}

		set
		{
			if(value == null) executableCache = null;
		}
	}

	public void LoadPager()
	{
		// this function will try to get always the current page selected!
		if(Page != null && Page.CurrentFolder != null)
			LoadPager(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false);
		else
			LoadPager(20, 50, false);
	}

	/// <summary>
	/// take is written to PageIndex and PageWindow, and skip to PageSize. The fallback therefore
	/// gives PageIndex 20, PageWindow 20 and PageSize 50, and only FileEntry13 entries are
	/// attached.
	/// </summary>
	public void LoadPager(int take, int skip, bool Refresh)
	{
		if(!Refresh && executableCache != null) return;

		if(executableCache == null) executableCache = new  FileListView3 ();

		if(executableCache.PageIndex != take) { executableCache.PageIndex = take; executableCache.PageWindow = take; }
		if(executableCache.PageSize != skip) executableCache.PageSize = skip;

		if(FileSystemSyncView.IsInitialized)
		{
			executableCache.ItemsSource = (Source as CacheItem).FileNodes.Where(d => d is FileEntry13).Select(d => d as FileEntry13);
		}
		// This is the view's own Refresh method, not the Refresh parameter. This view is refreshed
		// here and in its completion instead of being reloaded.
		executableCache.Refresh ();
	}

	public IAsyncResult BeginLoadPager(Dispatcher __1864928444, AsyncCallback callback, object asyncState)
	{
		// this function will try to get always the current page selected!
		if(Page != null && Page.CurrentFolder != null)
			return BeginLoadPager(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false, __1864928444, callback, asyncState);
		else
			return BeginLoadPager(20, 50, false, __1864928444, callback, asyncState);
	}

	/// <summary>
	/// Uses the same Begin flow, driving LoadPager and pagerLoaded.
	/// </summary>
	public IAsyncResult BeginLoadPager(int take, int skip, bool Refresh, Dispatcher __1864928444, AsyncCallback callback, object asyncState)
	{
		if(!Refresh && executableCache != null)
		{
			if(callback != null)
			{
				CompletedAsyncResult completed = new CompletedAsyncResult ();
				completed.AsyncState = asyncState;
				callback(completed);
			}

			return null;
		}

		dispatcher = __1864928444;
		Action act1 = delegate()
			{
				LoadPager(take, skip, Refresh);
			};

		AsyncCallback cb = delegate(IAsyncResult acb)
			{
				pagerLoaded = true;

				if (!dispatcher.CheckAccess())
				{
					dispatcher.Invoke(new AsyncInvoker(EndLoadPager), new object[] {acb, callback});
				}
				else
				{
					executableCache.Refresh ();

					if(callback != null)
						callback(acb);
				}
			};

		return act1.BeginInvoke(cb, asyncState);
	}

	/// <summary>
	/// Marshals itself to the dispatcher thread if needed, then calls executableCache.Refresh and
	/// the callback.
	/// </summary>
	public void EndLoadPager(IAsyncResult result, AsyncCallback callback)
	{
		pagerLoaded = true;

		if (!dispatcher.CheckAccess())
		{
			dispatcher.Invoke(new AsyncInvoker(EndLoadPager), new object[] {result, callback});
		}
		else
		{
			executableCache.Refresh ();

			if(callback != null)
				callback(result);
		}
	}

	/// <summary>
	/// A read while cache is null calls ApplySummaryState. Assigning null clears the cache for a
	/// rebuild, and other values are ignored.
	/// </summary>
	public FileListControl2 ExtFileLibraries
	{
		get
		{
			if(cache == null)
				ApplySummaryState ();

			return cache;
		}

		set
		{
			if(value == null) cache = null;
		}
	}

	/// <summary>
	/// Forwards the current folder's VisiblePageCount and CurrentPageIndex, or 20 and 50 when there
	/// is no page or folder, to RefreshCache with Refresh false.
	/// </summary>
	public void ApplySummaryState()
	{
		// this function will try to get always the current page selected!
		if(Page != null && Page.CurrentFolder != null)
			RefreshCache(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false);
		else
			RefreshCache(20, 50, false);
	}
}
}
