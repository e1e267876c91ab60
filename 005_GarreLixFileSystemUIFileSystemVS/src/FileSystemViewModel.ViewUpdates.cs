/*
 * Lazily builds and refreshes a set of paged list views for the view model, each fed from a
 * collection read either from Source as a FileRecord25 or, once FileSystemSyncView is initialized,
 * from Source as a CacheItem. Most lists follow one pattern: a property whose getter fills a
 * private cache on first read and whose setter only clears it, a parameterless Update that takes
 * paging values from Page.CurrentFolder or falls back to 20 and 50, an Update overload that does
 * the work, and a Begin/End pair that runs that overload off the caller's thread. Each Begin
 * method stores the given Dispatcher in one shared field, which its matching End method uses to
 * get back onto that dispatcher's thread, refresh the cache once more, set a per-list flag and
 * call the caller's callback. A cache that already exists is never rebuilt unless Refresh is true;
 * the Begin path then reports completion at once and returns null.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemViewModel : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Completion step that refreshes the accessSecurities field's pages and then calls the
		/// caller's callback on the dispatcher thread. It takes (IAsyncResult, AsyncCallback),
		/// which is why it can be wrapped in AsyncInvoker below and invoked again on that thread.
		/// </summary>
		public void EndLoadPagedQuery(IAsyncResult ar, AsyncCallback callback)
		{
			// The flag is set on whatever thread calls in, before the hop, so it is already true
			// while the page refresh is still waiting on the dispatcher; the marshalled call sets
			// it a second time.
			this.pagedQueryLoaded = true;
			// Marshal the result in the proper thread.
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndLoadPagedQuery), new object[] { ar, callback });
			else
			{
				// Runs only on the dispatcher thread: the Invoke branch calls this same method
				// again there, where CheckAccess is true. Invoke blocks the calling thread until
				// this refresh and the callback have finished.
				this.accessSecurities.RefreshPages();
				if (callback != null)
					callback(ar);
			}
		}

		/// <summary>
		/// External access securities list for the current Source. Reading it while empty loads it
		/// synchronously on the reading thread.
		/// </summary>
		public AccessSecurityViewModel ExtAccessSecurities
		{
			get
			{
				// First read triggers a full load; later reads return the same instance until the
				// setter clears it.
				if (extAccessSecurityCache == null)
					UpdateExtAccessSecurities();

				return extAccessSecurityCache;
			}
			set
			{
				// Only null is acted on: assigning null drops the cache so the next read reloads,
				// while any non-null value is ignored.
				if (value == null)
					extAccessSecurityCache = null;
			}
		}

		/// <summary>
		/// Uses the current folder's VisiblePageCount and CurrentPageIndex as pageSize and
		/// startRowIndex; with no Page or no CurrentFolder it passes 20 and 50 instead. Refresh is
		/// false, so an existing cache is left as is.
		/// </summary>
		public void UpdateExtAccessSecurities()
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				UpdateExtAccessSecurities(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false);
			else
				UpdateExtAccessSecurities(20, 50, false);
		}

		/// <summary>
		/// Loads the external access securities from the data source.
		/// </summary>
		public void UpdateExtAccessSecurities(int pageSize, int startRowIndex, bool Refresh)
		{
			// Without Refresh, an existing cache is the result and nothing is reloaded; Refresh
			// forces the steps below even on an existing cache.
			if (!Refresh && extAccessSecurityCache != null)
				return;
			// Created on first use only, so a refresh reuses the same instance and anything bound
			// to it keeps its reference.
			if (extAccessSecurityCache == null)
				extAccessSecurityCache = new AccessSecurityViewModel();

			// PageWindow and PageStep are kept equal and only rewritten when the window differs.
			// For example, with no current folder pageSize is 20, so both become 20 on a new cache
			// and stay untouched on later calls with 20.
			if (extAccessSecurityCache.PageWindow != pageSize)
			{
				extAccessSecurityCache.PageWindow = pageSize;
				extAccessSecurityCache.PageStep = pageSize;
			}

			// This list stores startRowIndex in ItemsPerPage; with the fallback values
			// ItemsPerPage becomes 50.
			if (extAccessSecurityCache.ItemsPerPage != startRowIndex)
				extAccessSecurityCache.ItemsPerPage = startRowIndex;
			// Before FileSystemSyncView is initialized Source is read as a FileRecord25,
			// afterwards as a CacheItem. The "as" cast yields null for any other type, so reading
			// a member through it then throws NullReferenceException.
			if (!FileSystemSyncView.IsInitialized)
			{
				// On refresh the record's loaded flag is cleared before its collection is read, so
				// the read on the next line sees the cleared flag.
				if (Refresh)
					(Source as FileRecord25).IsExtAccessSecuritiesLoaded = false;
				// The record path fills CurrentRecords, while the cache path below fills
				// CurrentEntities; only one of the two is assigned per call.
				extAccessSecurityCache.CurrentRecords = (Source as FileRecord25).ExtAccessSecurities;
			}
			else
			{
				// Same ordering as the record path: the refresh request is raised on the cache
				// item before its collection is read.
				if (Refresh)
					(Source as CacheItem).ExtAccessSecuritiesRefreshRequested = true;
				extAccessSecurityCache.CurrentEntities = (Source as CacheItem).ExtAccessSecurities;
			}

			// Runs on the calling thread; on the Begin path that is a worker thread, and
			// EndRefreshPagedQuery refreshes the pages again on the dispatcher thread.
			extAccessSecurityCache.RefreshPages();
		}

		/// <summary>
		/// Loads the external access securities from the data source in the background.
		/// </summary>
		public IAsyncResult BeginUpdateExtAccessSecurities(Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				return BeginUpdateExtAccessSecurities(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, asyncState);
			else
				return BeginUpdateExtAccessSecurities(20, 50, false, dispatcher, callback, asyncState);
		}

		/// <summary>
		/// Background form of UpdateExtAccessSecurities, completed by EndRefreshPagedQuery. The
		/// returned IAsyncResult is null when no work was started, so callers must not rely on it.
		/// </summary>
		public IAsyncResult BeginUpdateExtAccessSecurities(int pageSize, int startRowIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			// Nothing to load: the callback runs at once on the caller's thread with a
			// CompletedAsyncResult carrying asyncState, and no dispatcher is stored.
			if (!Refresh && extAccessSecurityCache != null)
			{
				if (callback != null)
				{
					CompletedAsyncResult ar = new CompletedAsyncResult();
					ar.AsyncState = asyncState;
					callback(ar);
				}
				// Callers see null here rather than the CompletedAsyncResult given to the
				// callback.
				return null;
			}

			// Shared by all End methods in this class, so a later Begin call with another
			// dispatcher replaces this one for every pending completion.
			this.dispatcher = dispatcher;
			// The closure captures the paging arguments so the worker runs exactly this overload
			// with them.
			var op = new Action(() => UpdateExtAccessSecurities(pageSize, startRowIndex, Refresh));
			// Wraps the caller's callback so completion first goes through EndRefreshPagedQuery,
			// which moves it onto the stored dispatcher.
			var cb = new AsyncCallback(ar => EndRefreshPagedQuery(ar, callback));
			// Delegate BeginInvoke runs the action asynchronously and calls cb when it finishes,
			// passing asyncState through.
			return op.BeginInvoke(cb, asyncState);
		}

		/// <summary>
		/// Completion for BeginUpdateExtAccessSecurities: sets pagedQueryRefreshed, then on the
		/// dispatcher thread refreshes extAccessSecurityCache's pages and calls the caller's
		/// callback.
		/// </summary>
		public void EndRefreshPagedQuery(IAsyncResult ar, AsyncCallback callback)
		{
			// Set before marshalling, like the other completion flags in this class.
			this.pagedQueryRefreshed = true;
			// Marshal the result in the proper thread.
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndRefreshPagedQuery), new object[] { ar, callback });
			else
			{
				// Second refresh of the same cache, this time on the dispatcher thread after the
				// worker's load.
				this.extAccessSecurityCache.RefreshPages();
				if (callback != null)
					callback(ar);
			}
		}

		/// <summary>
		/// External folder file nodes list, loaded lazily on first read like ExtAccessSecurities.
		/// </summary>
		public FileListView10 ExtFolderFileNodes
		{
			get
			{
				if (extFolderFileCache == null)
					UpdateExtFolderFileNodes();

				return extFolderFileCache;
			}
			// Null clears the cache; other values are ignored.
			set
			{
				if (value == null)
					extFolderFileCache = null;
			}
		}

		/// <summary>
		/// Same folder-or-fallback selection of pageSize and startRowIndex as the other
		/// parameterless Update methods.
		/// </summary>
		public void UpdateExtFolderFileNodes()
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				UpdateExtFolderFileNodes(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false);
			else
				UpdateExtFolderFileNodes(20, 50, false);
		}

		/// <summary>
		/// Loads the external folder file nodes from the data source.
		/// </summary>
		public void UpdateExtFolderFileNodes(int pageSize, int startRowIndex, bool Refresh)
		{
			// Existing cache without Refresh: returns without touching the view.
			if (!Refresh && extFolderFileCache != null)
				return;
			if (extFolderFileCache == null)
				extFolderFileCache = new FileListView10();

			// VisiblePageCount and LoadBatchSize are both set to pageSize, only when
			// VisiblePageCount differs.
			if (extFolderFileCache.VisiblePageCount != pageSize)
			{
				extFolderFileCache.VisiblePageCount = pageSize;
				extFolderFileCache.LoadBatchSize = pageSize;
			}

			// This list stores startRowIndex in PageSize; the fallback call sets it to 50.
			if (extFolderFileCache.PageSize != startRowIndex)
				extFolderFileCache.PageSize = startRowIndex;
			// Record path sets RecordSource, cache path sets CacheSource, chosen by
			// FileSystemSyncView.IsInitialized.
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(Source as FileRecord25).IsExtFolderFileNodesLoaded = false;
				extFolderFileCache.RecordSource = (Source as FileRecord25).ExtFolderFileNodes;
			}
			else
			{
				if (Refresh)
					(Source as CacheItem).ExtFolderFileNodesRefreshRequested = true;
				extFolderFileCache.CacheSource = (Source as CacheItem).ExtFolderFileNodes;
			}

			// Reload runs here on the calling thread and again in EndLoadItemQuery on the
			// dispatcher thread.
			extFolderFileCache.Reload();
		}

		/// <summary>
		/// Loads the external folder file nodes from the data source in the background.
		/// </summary>
		public IAsyncResult BeginUpdateExtFolderFileNodes(Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				return BeginUpdateExtFolderFileNodes(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, asyncState);
			else
				return BeginUpdateExtFolderFileNodes(20, 50, false, dispatcher, callback, asyncState);
		}

		/// <summary>
		/// Background form of UpdateExtFolderFileNodes, completed by EndLoadItemQuery; returns null
		/// when the cache exists and Refresh is false.
		/// </summary>
		public IAsyncResult BeginUpdateExtFolderFileNodes(int pageSize, int startRowIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (!Refresh && extFolderFileCache != null)
			{
				if (callback != null)
				{
					CompletedAsyncResult ar = new CompletedAsyncResult();
					ar.AsyncState = asyncState;
					callback(ar);
				}
				return null;
			}

			// Overwrites the shared dispatcher field used by every End method.
			this.dispatcher = dispatcher;
			var op = new Action(() => UpdateExtFolderFileNodes(pageSize, startRowIndex, Refresh));
			// Routes completion through EndLoadItemQuery before the caller's callback.
			var cb = new AsyncCallback(ar => EndLoadItemQuery(ar, callback));
			return op.BeginInvoke(cb, asyncState);
		}

		/// <summary>
		/// Completion for BeginUpdateExtFolderFileNodes: sets itemQueryLoaded, hops to the
		/// dispatcher thread, reloads extFolderFileCache there and calls the callback.
		/// </summary>
		public void EndLoadItemQuery(IAsyncResult ar, AsyncCallback callback)
		{
			this.itemQueryLoaded = true;
			// Marshal the result in the proper thread.
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndLoadItemQuery), new object[] { ar, callback });
			else
			{
				this.extFolderFileCache.Reload();
				if (callback != null)
					callback(ar);
			}
		}

		/// <summary>
		/// File backup domains list, held in fileBackupDomainsCache and loaded on first read.
		/// </summary>
		public ColumnSort FileBackupDomains
		{
			get
			{
				if (fileBackupDomainsCache == null)
					UpdateFileBackupDomains();

				return fileBackupDomainsCache;
			}
			set
			{
				if (value == null)
					fileBackupDomainsCache = null;
			}
		}

		public void UpdateFileBackupDomains()
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				UpdateFileBackupDomains(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false);
			else
				UpdateFileBackupDomains(20, 50, false);
		}

		/// <summary>
		/// Loads the file backup domains from the data source.
		/// </summary>
		public void UpdateFileBackupDomains(int pageSize, int startRowIndex, bool Refresh)
		{
			// No reload of an existing cache unless Refresh is true.
			if (!Refresh && fileBackupDomainsCache != null)
				return;
			if (fileBackupDomainsCache == null)
				fileBackupDomainsCache = new ColumnSort();

			// Batch size follows pageSize and is only rewritten when VisiblePageCount differs.
			if (fileBackupDomainsCache.VisiblePageCount != pageSize)
			{
				fileBackupDomainsCache.VisiblePageCount = pageSize;
				fileBackupDomainsCache.LoadBatchSize = pageSize;
			}

			// Here startRowIndex goes into CurrentPageIndex; the fallback call sets it to 50.
			if (fileBackupDomainsCache.CurrentPageIndex != startRowIndex)
				fileBackupDomainsCache.CurrentPageIndex = startRowIndex;
			// Before sync initialization the record's loaded flag is cleared on refresh;
			// afterwards the cache item's refresh request is raised, in both cases before the
			// collection is read.
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(Source as FileRecord25).IsFileBackupDomainsLoaded = false;
				fileBackupDomainsCache.RecordSource = (Source as FileRecord25).FileBackupDomains;
			}
			else
			{
				if (Refresh)
					(Source as CacheItem).FileBackupDomainsRefreshRequested = true;
				fileBackupDomainsCache.CacheSource = (Source as CacheItem).FileBackupDomains;
			}

			fileBackupDomainsCache.Reload();
		}

		/// <summary>
		/// Loads the file backup domains from the data source in the background.
		/// </summary>
		public IAsyncResult BeginUpdateFileBackupDomains(Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				return BeginUpdateFileBackupDomains(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, asyncState);
			else
				return BeginUpdateFileBackupDomains(20, 50, false, dispatcher, callback, asyncState);
		}

		/// <summary>
		/// Background form of UpdateFileBackupDomains, completed by EndLoadNodeQuery; returns null
		/// when it does no work.
		/// </summary>
		public IAsyncResult BeginUpdateFileBackupDomains(int pageSize, int startRowIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (!Refresh && fileBackupDomainsCache != null)
			{
				if (callback != null)
				{
					CompletedAsyncResult ar = new CompletedAsyncResult();
					ar.AsyncState = asyncState;
					callback(ar);
				}
				return null;
			}

			// Replaces the dispatcher every End method marshals to.
			this.dispatcher = dispatcher;
			var op = new Action(() => UpdateFileBackupDomains(pageSize, startRowIndex, Refresh));
			var cb = new AsyncCallback(ar => EndLoadNodeQuery(ar, callback));
			return op.BeginInvoke(cb, asyncState);
		}

		/// <summary>
		/// Completion for BeginUpdateFileBackupDomains: sets nodeQueryLoaded, then reloads
		/// fileBackupDomainsCache and calls the callback on the dispatcher thread.
		/// </summary>
		public void EndLoadNodeQuery(IAsyncResult ar, AsyncCallback callback)
		{
			this.nodeQueryLoaded = true;
			// Marshal the result in the proper thread.
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndLoadNodeQuery), new object[] { ar, callback });
			else
			{
				this.fileBackupDomainsCache.Reload();
				if (callback != null)
					callback(ar);
			}
		}

		/// <summary>
		/// File data feed agents list, cached in fileDataFeedAgentsCache and loaded on first read.
		/// </summary>
		public DataFeedAgent FileDataFeedAgents
		{
			get
			{
				if (fileDataFeedAgentsCache == null)
					UpdateFileDataFeedAgents();

				return fileDataFeedAgentsCache;
			}
			set
			{
				if (value == null)
					fileDataFeedAgentsCache = null;
			}
		}

		public void UpdateFileDataFeedAgents()
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				UpdateFileDataFeedAgents(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false);
			else
				UpdateFileDataFeedAgents(20, 50, false);
		}

		/// <summary>
		/// Loads the file data feed agents from the data source.
		/// </summary>
		public void UpdateFileDataFeedAgents(int pageSize, int startRowIndex, bool Refresh)
		{
			// An existing cache is kept as is unless Refresh is true.
			if (!Refresh && fileDataFeedAgentsCache != null)
				return;
			if (fileDataFeedAgentsCache == null)
				fileDataFeedAgentsCache = new DataFeedAgent();

			// VisiblePageCount and LoadBatchSize track pageSize together.
			if (fileDataFeedAgentsCache.VisiblePageCount != pageSize)
			{
				fileDataFeedAgentsCache.VisiblePageCount = pageSize;
				fileDataFeedAgentsCache.LoadBatchSize = pageSize;
			}

			// startRowIndex is stored in CurrentPageIndex.
			if (fileDataFeedAgentsCache.CurrentPageIndex != startRowIndex)
				fileDataFeedAgentsCache.CurrentPageIndex = startRowIndex;
			// Source is read as FileRecord25 before sync initialization and as CacheItem after it.
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(Source as FileRecord25).IsFileDataFeedAgentsLoaded = false;
				fileDataFeedAgentsCache.RecordSource = (Source as FileRecord25).FileDataFeedAgents;
			}
			else
			{
				if (Refresh)
					(Source as CacheItem).FileDataFeedAgentsRefreshRequested = true;
				fileDataFeedAgentsCache.CacheSource = (Source as CacheItem).FileDataFeedAgents;
			}

			fileDataFeedAgentsCache.Reload();
		}

		/// <summary>
		/// Loads the file data feed agents from the data source in the background.
		/// </summary>
		public IAsyncResult BeginUpdateFileDataFeedAgents(Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				return BeginUpdateFileDataFeedAgents(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, asyncState);
			else
				return BeginUpdateFileDataFeedAgents(20, 50, false, dispatcher, callback, asyncState);
		}

		/// <summary>
		/// Background form of UpdateFileDataFeedAgents, completed by EndLoadSummaryQuery; null when
		/// the cached list is reused.
		/// </summary>
		public IAsyncResult BeginUpdateFileDataFeedAgents(int pageSize, int startRowIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (!Refresh && fileDataFeedAgentsCache != null)
			{
				if (callback != null)
				{
					CompletedAsyncResult ar = new CompletedAsyncResult();
					ar.AsyncState = asyncState;
					callback(ar);
				}
				return null;
			}

			// Shared dispatcher field, overwritten on each started background load.
			this.dispatcher = dispatcher;
			var op = new Action(() => UpdateFileDataFeedAgents(pageSize, startRowIndex, Refresh));
			var cb = new AsyncCallback(ar => EndLoadSummaryQuery(ar, callback));
			return op.BeginInvoke(cb, asyncState);
		}

		/// <summary>
		/// Completion for BeginUpdateFileDataFeedAgents: sets summaryQueryLoaded, then reloads
		/// fileDataFeedAgentsCache and calls the callback on the dispatcher thread.
		/// </summary>
		public void EndLoadSummaryQuery(IAsyncResult ar, AsyncCallback callback)
		{
			this.summaryQueryLoaded = true;
			// Marshal the result in the proper thread.
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndLoadSummaryQuery), new object[] { ar, callback });
			else
			{
				this.fileDataFeedAgentsCache.Reload();
				if (callback != null)
					callback(ar);
			}
		}

		/// <summary>
		/// File links list, cached in fileLinksCache and loaded on first read.
		/// </summary>
		public FileLinkList FileLinks
		{
			get
			{
				if (fileLinksCache == null)
					UpdateFileLinks();

				return fileLinksCache;
			}
			set
			{
				if (value == null)
					fileLinksCache = null;
			}
		}

		public void UpdateFileLinks()
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				UpdateFileLinks(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false);
			else
				UpdateFileLinks(20, 50, false);
		}

		/// <summary>
		/// Loads the file links from the data source.
		/// </summary>
		public void UpdateFileLinks(int pageSize, int startRowIndex, bool Refresh)
		{
			// Refresh is the only way to reload an existing cache.
			if (!Refresh && fileLinksCache != null)
				return;
			if (fileLinksCache == null)
				fileLinksCache = new FileLinkList();

			if (fileLinksCache.VisiblePageCount != pageSize)
			{
				fileLinksCache.VisiblePageCount = pageSize;
				fileLinksCache.LoadBatchSize = pageSize;
			}

			// startRowIndex is stored in CurrentPageIndex.
			if (fileLinksCache.CurrentPageIndex != startRowIndex)
				fileLinksCache.CurrentPageIndex = startRowIndex;
			// Record path sets RecordSource after clearing IsFileLinksLoaded on refresh; cache
			// path sets CacheSource after raising FileLinksRefreshRequested.
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(Source as FileRecord25).IsFileLinksLoaded = false;
				fileLinksCache.RecordSource = (Source as FileRecord25).FileLinks;
			}
			else
			{
				if (Refresh)
					(Source as CacheItem).FileLinksRefreshRequested = true;
				fileLinksCache.CacheSource = (Source as CacheItem).FileLinks;
			}

			fileLinksCache.Reload();
		}

		/// <summary>
		/// Loads the file links from the data source in the background.
		/// </summary>
		public IAsyncResult BeginUpdateFileLinks(Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				return BeginUpdateFileLinks(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, asyncState);
			else
				return BeginUpdateFileLinks(20, 50, false, dispatcher, callback, asyncState);
		}

		/// <summary>
		/// Background form of UpdateFileLinks, completed by EndLoadDetailQuery; null is returned
		/// when no load is started.
		/// </summary>
		public IAsyncResult BeginUpdateFileLinks(int pageSize, int startRowIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (!Refresh && fileLinksCache != null)
			{
				if (callback != null)
				{
					CompletedAsyncResult ar = new CompletedAsyncResult();
					ar.AsyncState = asyncState;
					callback(ar);
				}
				return null;
			}

			this.dispatcher = dispatcher;
			var op = new Action(() => UpdateFileLinks(pageSize, startRowIndex, Refresh));
			var cb = new AsyncCallback(ar => EndLoadDetailQuery(ar, callback));
			return op.BeginInvoke(cb, asyncState);
		}

		/// <summary>
		/// Completion for BeginUpdateFileLinks: sets detailQueryLoaded, then reloads fileLinksCache
		/// and calls the callback on the dispatcher thread.
		/// </summary>
		public void EndLoadDetailQuery(IAsyncResult ar, AsyncCallback callback)
		{
			this.detailQueryLoaded = true;
			// Marshal the result in the proper thread.
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndLoadDetailQuery), new object[] { ar, callback });
			else
			{
				this.fileLinksCache.Reload();
				if (callback != null)
					callback(ar);
			}
		}

		/// <summary>
		/// Files2 list, held in the itemRefreshValue field and loaded on first read.
		/// </summary>
		public FileListView10 Files2
		{
			get
			{
				if (itemRefreshValue == null)
					UpdateFiles2();

				return itemRefreshValue;
			}
			set
			{
				if (value == null)
					itemRefreshValue = null;
			}
		}

		public void UpdateFiles2()
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				UpdateFiles2(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false);
			else
				UpdateFiles2(20, 50, false);
		}

		/// <summary>
		/// Loads the files from the data source.
		/// </summary>
		public void UpdateFiles2(int pageSize, int startRowIndex, bool Refresh)
		{
			// An existing itemRefreshValue is returned untouched unless Refresh is true.
			if (!Refresh && itemRefreshValue != null)
				return;
			if (itemRefreshValue == null)
				itemRefreshValue = new FileListView10();

			if (itemRefreshValue.VisiblePageCount != pageSize)
			{
				itemRefreshValue.VisiblePageCount = pageSize;
				itemRefreshValue.LoadBatchSize = pageSize;
			}

			// Like ExtFolderFileNodes, this list stores startRowIndex in PageSize.
			if (itemRefreshValue.PageSize != startRowIndex)
				itemRefreshValue.PageSize = startRowIndex;
			// On refresh both branches raise a Files2RefreshRequested flag, on the FileRecord25 or
			// the CacheItem, instead of clearing a loaded flag, before Files2 is read.
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(Source as FileRecord25).Files2RefreshRequested = true;
				itemRefreshValue.RecordSource = (Source as FileRecord25).Files2;
			}
			else
			{
				if (Refresh)
					(Source as CacheItem).Files2RefreshRequested = true;
				itemRefreshValue.CacheSource = (Source as CacheItem).Files2;
			}

			itemRefreshValue.Reload();
		}

		/// <summary>
		/// Loads the files from the data source in the background.
		/// </summary>
		public IAsyncResult BeginUpdateFiles2(Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				return BeginUpdateFiles2(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, asyncState);
			else
				return BeginUpdateFiles2(20, 50, false, dispatcher, callback, asyncState);
		}

		/// <summary>
		/// Background form of UpdateFiles2, completed by EndRefreshItemQuery; returns null when
		/// itemRefreshValue is reused.
		/// </summary>
		public IAsyncResult BeginUpdateFiles2(int pageSize, int startRowIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (!Refresh && itemRefreshValue != null)
			{
				if (callback != null)
				{
					CompletedAsyncResult ar = new CompletedAsyncResult();
					ar.AsyncState = asyncState;
					callback(ar);
				}
				return null;
			}

			this.dispatcher = dispatcher;
			var op = new Action(() => UpdateFiles2(pageSize, startRowIndex, Refresh));
			var cb = new AsyncCallback(ar => EndRefreshItemQuery(ar, callback));
			return op.BeginInvoke(cb, asyncState);
		}

		/// <summary>
		/// Completion for BeginUpdateFiles2: sets itemRefreshLoaded, then reloads itemRefreshValue
		/// and calls the callback on the dispatcher thread.
		/// </summary>
		public void EndRefreshItemQuery(IAsyncResult ar, AsyncCallback callback)
		{
			this.itemRefreshLoaded = true;
			// Marshal the result in the proper thread.
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndRefreshItemQuery), new object[] { ar, callback });
			else
			{
				this.itemRefreshValue.Reload();
				if (callback != null)
					callback(ar);
			}
		}

		/// <summary>
		/// Folder entries list, cached in folderEntriesCache and loaded on first read.
		/// </summary>
		public EntryQueryView FolderEntries
		{
			get
			{
				if (folderEntriesCache == null)
					UpdateFolderEntries();

				return folderEntriesCache;
			}
			set
			{
				if (value == null)
					folderEntriesCache = null;
			}
		}

		public void UpdateFolderEntries()
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				UpdateFolderEntries(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false);
			else
				UpdateFolderEntries(20, 50, false);
		}

		/// <summary>
		/// Loads the folder entries from the data source.
		/// </summary>
		public void UpdateFolderEntries(int pageSize, int startRowIndex, bool Refresh)
		{
			// No reload of an existing cache without Refresh.
			if (!Refresh && folderEntriesCache != null)
				return;
			if (folderEntriesCache == null)
				folderEntriesCache = new EntryQueryView();

			if (folderEntriesCache.VisiblePageCount != pageSize)
			{
				folderEntriesCache.VisiblePageCount = pageSize;
				folderEntriesCache.LoadBatchSize = pageSize;
			}

			// startRowIndex is stored in CurrentPageIndex.
			if (folderEntriesCache.CurrentPageIndex != startRowIndex)
				folderEntriesCache.CurrentPageIndex = startRowIndex;
			// Record path clears IsFolderEntriesLoaded on refresh and sets RecordSource; cache
			// path raises FolderEntriesRefreshRequested and sets CacheSource.
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(Source as FileRecord25).IsFolderEntriesLoaded = false;
				folderEntriesCache.RecordSource = (Source as FileRecord25).FolderEntries;
			}
			else
			{
				if (Refresh)
					(Source as CacheItem).FolderEntriesRefreshRequested = true;
				folderEntriesCache.CacheSource = (Source as CacheItem).FolderEntries;
			}

			folderEntriesCache.Reload();
		}

		/// <summary>
		/// Loads the folder entries from the data source in the background.
		/// </summary>
		public IAsyncResult BeginUpdateFolderEntries(Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				return BeginUpdateFolderEntries(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, asyncState);
			else
				return BeginUpdateFolderEntries(20, 50, false, dispatcher, callback, asyncState);
		}

		/// <summary>
		/// Background form of UpdateFolderEntries, completed by EndLoadHistoryQuery; null when no
		/// work is started.
		/// </summary>
		public IAsyncResult BeginUpdateFolderEntries(int pageSize, int startRowIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (!Refresh && folderEntriesCache != null)
			{
				if (callback != null)
				{
					CompletedAsyncResult ar = new CompletedAsyncResult();
					ar.AsyncState = asyncState;
					callback(ar);
				}
				return null;
			}

			this.dispatcher = dispatcher;
			var op = new Action(() => UpdateFolderEntries(pageSize, startRowIndex, Refresh));
			var cb = new AsyncCallback(ar => EndLoadHistoryQuery(ar, callback));
			return op.BeginInvoke(cb, asyncState);
		}

		/// <summary>
		/// Completion for BeginUpdateFolderEntries: sets historyQueryLoaded, then reloads
		/// folderEntriesCache and calls the callback on the dispatcher thread.
		/// </summary>
		public void EndLoadHistoryQuery(IAsyncResult ar, AsyncCallback callback)
		{
			this.historyQueryLoaded = true;
			// Marshal the result in the proper thread.
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndLoadHistoryQuery), new object[] { ar, callback });
			else
			{
				this.folderEntriesCache.Reload();
				if (callback != null)
					callback(ar);
			}
		}

		/// <summary>
		/// Folder entry accesses list, held in the auditQueryValue field and loaded on first read.
		/// </summary>
		public FolderEntryAccessList FolderEntryAccesses
		{
			get
			{
				if (auditQueryValue == null)
					UpdateFolderEntryAccesses();

				return auditQueryValue;
			}
			set
			{
				if (value == null)
					auditQueryValue = null;
			}
		}

		public void UpdateFolderEntryAccesses()
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				UpdateFolderEntryAccesses(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false);
			else
				UpdateFolderEntryAccesses(20, 50, false);
		}

		/// <summary>
		/// Loads the folder entry accesses from the data source.
		/// </summary>
		public void UpdateFolderEntryAccesses(int pageSize, int startRowIndex, bool Refresh)
		{
			// An existing auditQueryValue is kept unless Refresh is true.
			if (!Refresh && auditQueryValue != null)
				return;
			if (auditQueryValue == null)
				auditQueryValue = new FolderEntryAccessList();

			// Like ExtAccessSecurities, this view is sized through PageWindow and PageStep, both
			// set to pageSize when the window differs.
			if (auditQueryValue.PageWindow != pageSize)
			{
				auditQueryValue.PageWindow = pageSize;
				auditQueryValue.PageStep = pageSize;
			}

			// startRowIndex is stored in CurrentPageIndex.
			if (auditQueryValue.CurrentPageIndex != startRowIndex)
				auditQueryValue.CurrentPageIndex = startRowIndex;
			// Record path fills CurrentRecords, cache path fills CurrentEntities; the refresh flag
			// is set before either read.
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(Source as FileRecord25).IsFolderEntryAccessesLoaded = false;
				auditQueryValue.CurrentRecords = (Source as FileRecord25).FolderEntryAccesses;
			}
			else
			{
				if (Refresh)
					(Source as CacheItem).FolderEntryAccessesRefreshRequested = true;
				auditQueryValue.CurrentEntities = (Source as CacheItem).FolderEntryAccesses;
			}

			// Unlike ExtAccessSecurities, this view is finished with Reload rather than
			// RefreshPages.
			auditQueryValue.Reload();
		}

		/// <summary>
		/// Loads the folder entry accesses from the data source in the background.
		/// </summary>
		public IAsyncResult BeginUpdateFolderEntryAccesses(Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				return BeginUpdateFolderEntryAccesses(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, asyncState);
			else
				return BeginUpdateFolderEntryAccesses(20, 50, false, dispatcher, callback, asyncState);
		}

		/// <summary>
		/// Background form of UpdateFolderEntryAccesses, completed by EndLoadAuditQuery; null when
		/// the cache is reused.
		/// </summary>
		public IAsyncResult BeginUpdateFolderEntryAccesses(int pageSize, int startRowIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (!Refresh && auditQueryValue != null)
			{
				if (callback != null)
				{
					CompletedAsyncResult ar = new CompletedAsyncResult();
					ar.AsyncState = asyncState;
					callback(ar);
				}
				return null;
			}

			this.dispatcher = dispatcher;
			var op = new Action(() => UpdateFolderEntryAccesses(pageSize, startRowIndex, Refresh));
			var cb = new AsyncCallback(ar => EndLoadAuditQuery(ar, callback));
			return op.BeginInvoke(cb, asyncState);
		}

		/// <summary>
		/// Completion for BeginUpdateFolderEntryAccesses: sets auditQueryLoaded, then reloads
		/// auditQueryValue and calls the callback on the dispatcher thread.
		/// </summary>
		public void EndLoadAuditQuery(IAsyncResult ar, AsyncCallback callback)
		{
			this.auditQueryLoaded = true;
			// Marshal the result in the proper thread.
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndLoadAuditQuery), new object[] { ar, callback });
			else
			{
				this.auditQueryValue.Reload();
				if (callback != null)
					callback(ar);
			}
		}

		/// <summary>
		/// Folder entry notes page, cached in folderEntryNotesCache and loaded on first read.
		/// </summary>
		public FolderEntryNotePage FolderEntryNotes
		{
			get
			{
				if (folderEntryNotesCache == null)
					UpdateFolderEntryNotes();

				return folderEntryNotesCache;
			}
			set
			{
				if (value == null)
					folderEntryNotesCache = null;
			}
		}

		public void UpdateFolderEntryNotes()
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				UpdateFolderEntryNotes(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false);
			else
				UpdateFolderEntryNotes(20, 50, false);
		}

		/// <summary>
		/// Loads the folder entry notes from the data source.
		/// </summary>
		public void UpdateFolderEntryNotes(int pageSize, int startRowIndex, bool Refresh)
		{
			// An existing cache is reused unless Refresh is true.
			if (!Refresh && folderEntryNotesCache != null)
				return;
			if (folderEntryNotesCache == null)
				folderEntryNotesCache = new FolderEntryNotePage();

			if (folderEntryNotesCache.VisiblePageCount != pageSize)
			{
				folderEntryNotesCache.VisiblePageCount = pageSize;
				folderEntryNotesCache.LoadBatchSize = pageSize;
			}

			// startRowIndex is stored in CurrentPageIndex.
			if (folderEntryNotesCache.CurrentPageIndex != startRowIndex)
				folderEntryNotesCache.CurrentPageIndex = startRowIndex;
			// Record path sets FolderSource and cache path sets NoteSource, after the matching
			// refresh flag when Refresh is true.
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(Source as FileRecord25).IsFolderEntryNotesLoaded = false;
				folderEntryNotesCache.FolderSource = (Source as FileRecord25).FolderEntryNotes;
			}
			else
			{
				if (Refresh)
					(Source as CacheItem).FolderEntryNotesRefreshRequested = true;
				folderEntryNotesCache.NoteSource = (Source as CacheItem).FolderEntryNotes;
			}

			folderEntryNotesCache.Reload();
		}

		/// <summary>
		/// Loads the folder entry notes from the data source in the background.
		/// </summary>
		public IAsyncResult BeginUpdateFolderEntryNotes(Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				return BeginUpdateFolderEntryNotes(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, asyncState);
			else
				return BeginUpdateFolderEntryNotes(20, 50, false, dispatcher, callback, asyncState);
		}

		/// <summary>
		/// Background form of UpdateFolderEntryNotes, completed by EndLoadReportQuery; null when no
		/// load is started.
		/// </summary>
		public IAsyncResult BeginUpdateFolderEntryNotes(int pageSize, int startRowIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (!Refresh && folderEntryNotesCache != null)
			{
				if (callback != null)
				{
					CompletedAsyncResult ar = new CompletedAsyncResult();
					ar.AsyncState = asyncState;
					callback(ar);
				}
				return null;
			}

			this.dispatcher = dispatcher;
			var op = new Action(() => UpdateFolderEntryNotes(pageSize, startRowIndex, Refresh));
			var cb = new AsyncCallback(ar => EndLoadReportQuery(ar, callback));
			return op.BeginInvoke(cb, asyncState);
		}

		/// <summary>
		/// Completion for BeginUpdateFolderEntryNotes: sets reportQueryLoaded, then reloads
		/// folderEntryNotesCache and calls the callback on the dispatcher thread.
		/// </summary>
		public void EndLoadReportQuery(IAsyncResult ar, AsyncCallback callback)
		{
			this.reportQueryLoaded = true;
			// Marshal the result in the proper thread.
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndLoadReportQuery), new object[] { ar, callback });
			else
			{
				this.folderEntryNotesCache.Reload();
				if (callback != null)
					callback(ar);
			}
		}

		/// <summary>
		/// Folder links view. A read while folderLinksCache is null calls SyncStatusQuery and then
		/// returns whatever the field holds afterwards.
		/// </summary>
		public FolderLinkView FolderLinks
		{
			get
			{
				if (folderLinksCache == null)
					SyncStatusQuery();

				return folderLinksCache;
			}
			// Null clears the cache so the next read calls SyncStatusQuery again; other values are
			// ignored.
			set
			{
				if (value == null)
					folderLinksCache = null;
			}
		}

		/// <summary>
		/// Passes the current folder's VisiblePageCount and CurrentPageIndex to ApplyListState with
		/// Refresh false, or 20 and 50 when there is no Page or no CurrentFolder.
		/// </summary>
		public void SyncStatusQuery()
		{
			if (this.Page != null && this.Page.CurrentFolder != null)
				ApplyListState(this.Page.CurrentFolder.VisiblePageCount, this.Page.CurrentFolder.CurrentPageIndex, false);
			else
				ApplyListState(20, 50, false);
		}
	}
}
