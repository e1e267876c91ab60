using System;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The relations of FileItemView that FileItemView.cs does not hold (its data streams' loader after
	/// LoadLogs(), Notes, Applications, Browseables, Images, MediaStreams, Histories), in the form of the
	/// relations it does hold: a lazy property, a synchronous loader taking the page's paging, and an
	/// asynchronous one whose load context (FileItemView.LoadContexts.cs) ends in the matching End method.
	/// </summary>
	public partial class FileItemView
	{
		#region FileNodeDataStreams (DataStreams), loaded through LoadLogs
		public void LoadLogs(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh && this.dataStreamsCache != null)
				return;
			if (this.dataStreamsCache == null)
				this.dataStreamsCache = new FileNodeDataStream();
			if (this.dataStreamsCache.PreloadPages != pageIndex)
			{
				this.dataStreamsCache.PreloadPages = pageIndex;
				this.dataStreamsCache.MaxFetchPages = pageIndex;
			}
			if (this.dataStreamsCache.CurrentPageIndex != pageSize)
				this.dataStreamsCache.CurrentPageIndex = pageSize;
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(DataContext as AccessKeyEntry).IsDataStreamsLoaded = false;
				this.dataStreamsCache.NodeSource = (DataContext as AccessKeyEntry).DataStreams;
			}
			else
			{
				if (Refresh)
					(DataContext as Data.FileSystemVShellDB.FileSystemItem).DataStreamsStale = true;
				this.dataStreamsCache.StreamSource = (DataContext as Data.FileSystemVShellDB.FileSystemItem).DataStreams;
			}
			this.dataStreamsCache.Reload();
		}

		public IAsyncResult BeginLoadDataStreams(Dispatcher uiDispatcher, AsyncCallback callback, object stateObject)
		{
			if (this.page != null && this.page.ActiveFilter != null)
				return this.BeginLoadDataStreams(this.page.ActiveFilter.VisiblePageCount, this.page.ActiveFilter.CurrentPageIndex, false, uiDispatcher, callback, stateObject);
			return this.BeginLoadDataStreams(20, 50, false, uiDispatcher, callback, stateObject);
		}

		public IAsyncResult BeginLoadDataStreams(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object stateObject)
		{
			SixthLoadContext o = new SixthLoadContext();
			o.PageIndex = pageIndex;
			o.PageSize = pageSize;
			o.Refresh = Refresh;
			o.UiDispatcher = uiDispatcher;
			o.Callback = callback;
			o.StateObject = stateObject;
			o.Owner = this;
			return StartLoad(o.Execute, o.OnCompleted, this.dataStreamsCache != null, Refresh, uiDispatcher, callback, stateObject);
		}

		public void EndLoadDataStreams(IAsyncResult result, AsyncCallback callback)
		{
			this.dataStreamsLoadDone = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndLoadDataStreams), new object[] { result, callback });
			else
			{
				this.dataStreamsCache.Reload();
				if (callback != null)
					callback(result);
			}
		}

		#endregion

		#region Notes
		/// <summary>
		/// Loaded on first read through LoadNotes. Assigning null drops it; other values are ignored.
		/// </summary>
		public FileNoteViewModel Notes
		{
			get
			{
				if (this.notesCache == null)
					this.LoadNotes();
				return this.notesCache;
			}
			set
			{
				if (value == null)
					this.notesCache = null;
			}
		}

		public void LoadNotes()
		{
			if (this.page != null && this.page.ActiveFilter != null)
				this.LoadNotes(this.page.ActiveFilter.VisiblePageCount, this.page.ActiveFilter.CurrentPageIndex, false);
			else
				this.LoadNotes(20, 50, false);
		}

		public void LoadNotes(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh && this.notesCache != null)
				return;
			if (this.notesCache == null)
				this.notesCache = new FileNoteViewModel();
			if (this.notesCache.CurrentPageIndex3 != pageIndex)
			{
				this.notesCache.CurrentPageIndex3 = pageIndex;
				this.notesCache.PageWindowSize = pageIndex;
			}
			if (this.notesCache.CurrentPageIndex != pageSize)
				this.notesCache.CurrentPageIndex = pageSize;
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(DataContext as AccessKeyEntry).IsNotesLoaded = false;
				this.notesCache.FileDataItems = (DataContext as AccessKeyEntry).Notes;
			}
			else
			{
				if (Refresh)
					(DataContext as Data.FileSystemVShellDB.FileSystemItem).NotesStale = true;
				this.notesCache.NoteDataItems = (DataContext as Data.FileSystemVShellDB.FileSystemItem).Notes;
			}
			this.notesCache.Reload();
		}

		public IAsyncResult BeginLoadNotes(Dispatcher uiDispatcher, AsyncCallback callback, object stateObject)
		{
			if (this.page != null && this.page.ActiveFilter != null)
				return this.BeginLoadNotes(this.page.ActiveFilter.VisiblePageCount, this.page.ActiveFilter.CurrentPageIndex, false, uiDispatcher, callback, stateObject);
			return this.BeginLoadNotes(20, 50, false, uiDispatcher, callback, stateObject);
		}

		public IAsyncResult BeginLoadNotes(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object stateObject)
		{
			SeventhLoadContext o = new SeventhLoadContext();
			o.PageIndex = pageIndex;
			o.PageSize = pageSize;
			o.Refresh = Refresh;
			o.UiDispatcher = uiDispatcher;
			o.Callback = callback;
			o.StateObject = stateObject;
			o.Owner = this;
			return StartLoad(o.Execute, o.OnCompleted, this.notesCache != null, Refresh, uiDispatcher, callback, stateObject);
		}

		public void EndLoadNotes(IAsyncResult result, AsyncCallback callback)
		{
			this.notesLoadDone = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndLoadNotes), new object[] { result, callback });
			else
			{
				this.notesCache.Reload();
				if (callback != null)
					callback(result);
			}
		}

		#endregion

		#region Applications
		/// <summary>
		/// Loaded on first read through LoadApplications. Assigning null drops it; other values are ignored.
		/// </summary>
		public FileQueryView Applications
		{
			get
			{
				if (this.applicationsCache == null)
					this.LoadApplications();
				return this.applicationsCache;
			}
			set
			{
				if (value == null)
					this.applicationsCache = null;
			}
		}

		public void LoadApplications()
		{
			if (this.page != null && this.page.ActiveFilter != null)
				this.LoadApplications(this.page.ActiveFilter.VisiblePageCount, this.page.ActiveFilter.CurrentPageIndex, false);
			else
				this.LoadApplications(20, 50, false);
		}

		/// <summary>
		/// Only the record before initialization holds this set, so afterwards the view is reloaded unbound.
		/// </summary>
		public void LoadApplications(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh && this.applicationsCache != null)
				return;
			if (this.applicationsCache == null)
				this.applicationsCache = new FileQueryView();
			if (this.applicationsCache.VisiblePageCount != pageIndex)
			{
				this.applicationsCache.VisiblePageCount = pageIndex;
				this.applicationsCache.PageWindowSize = pageIndex;
			}
			if (this.applicationsCache.PageSize != pageSize)
				this.applicationsCache.PageSize = pageSize;
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(DataContext as AccessKeyEntry).IsApplicationsLoaded = false;
				this.applicationsCache.Records = (DataContext as AccessKeyEntry).Applications;
			}
			this.applicationsCache.Reload();
		}

		public IAsyncResult BeginLoadApplications(Dispatcher uiDispatcher, AsyncCallback callback, object stateObject)
		{
			if (this.page != null && this.page.ActiveFilter != null)
				return this.BeginLoadApplications(this.page.ActiveFilter.VisiblePageCount, this.page.ActiveFilter.CurrentPageIndex, false, uiDispatcher, callback, stateObject);
			return this.BeginLoadApplications(20, 50, false, uiDispatcher, callback, stateObject);
		}

		public IAsyncResult BeginLoadApplications(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object stateObject)
		{
			EighthLoadContext o = new EighthLoadContext();
			o.PageIndex = pageIndex;
			o.PageSize = pageSize;
			o.Refresh = Refresh;
			o.UiDispatcher = uiDispatcher;
			o.Callback = callback;
			o.StateObject = stateObject;
			o.Owner = this;
			return StartLoad(o.Execute, o.OnCompleted, this.applicationsCache != null, Refresh, uiDispatcher, callback, stateObject);
		}

		public void EndLoadApplications(IAsyncResult result, AsyncCallback callback)
		{
			this.applicationsLoadDone = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndLoadApplications), new object[] { result, callback });
			else
			{
				this.applicationsCache.Reload();
				if (callback != null)
					callback(result);
			}
		}

		#endregion

		#region Browseables
		/// <summary>
		/// Loaded on first read through LoadBrowseables. Assigning null drops it; other values are ignored.
		/// </summary>
		public FileColumns Browseables
		{
			get
			{
				if (this.browseablesCache == null)
					this.LoadBrowseables();
				return this.browseablesCache;
			}
			set
			{
				if (value == null)
					this.browseablesCache = null;
			}
		}

		public void LoadBrowseables()
		{
			if (this.page != null && this.page.ActiveFilter != null)
				this.LoadBrowseables(this.page.ActiveFilter.VisiblePageCount, this.page.ActiveFilter.CurrentPageIndex, false);
			else
				this.LoadBrowseables(20, 50, false);
		}

		/// <summary>
		/// Only the record before initialization holds this set, so afterwards the view is reloaded unbound.
		/// </summary>
		public void LoadBrowseables(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh && this.browseablesCache != null)
				return;
			if (this.browseablesCache == null)
				this.browseablesCache = new FileColumns();
			if (this.browseablesCache.VisiblePageCount != pageIndex)
			{
				this.browseablesCache.VisiblePageCount = pageIndex;
				this.browseablesCache.PageWindowSize = pageIndex;
			}
			if (this.browseablesCache.PageSize != pageSize)
				this.browseablesCache.PageSize = pageSize;
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(DataContext as AccessKeyEntry).IsBrowseablesLoaded = false;
				this.browseablesCache.Records = (DataContext as AccessKeyEntry).Browseables;
			}
			this.browseablesCache.Reload();
		}

		public IAsyncResult BeginLoadBrowseables(Dispatcher uiDispatcher, AsyncCallback callback, object stateObject)
		{
			if (this.page != null && this.page.ActiveFilter != null)
				return this.BeginLoadBrowseables(this.page.ActiveFilter.VisiblePageCount, this.page.ActiveFilter.CurrentPageIndex, false, uiDispatcher, callback, stateObject);
			return this.BeginLoadBrowseables(20, 50, false, uiDispatcher, callback, stateObject);
		}

		public IAsyncResult BeginLoadBrowseables(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object stateObject)
		{
			NinthLoadContext o = new NinthLoadContext();
			o.PageIndex = pageIndex;
			o.PageSize = pageSize;
			o.Refresh = Refresh;
			o.UiDispatcher = uiDispatcher;
			o.Callback = callback;
			o.StateObject = stateObject;
			o.Owner = this;
			return StartLoad(o.Execute, o.OnCompleted, this.browseablesCache != null, Refresh, uiDispatcher, callback, stateObject);
		}

		public void EndLoadBrowseables(IAsyncResult result, AsyncCallback callback)
		{
			this.browseablesLoadDone = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndLoadBrowseables), new object[] { result, callback });
			else
			{
				this.browseablesCache.Reload();
				if (callback != null)
					callback(result);
			}
		}

		#endregion

		#region Images
		/// <summary>
		/// Loaded on first read through LoadImages. Assigning null drops it; other values are ignored.
		/// </summary>
		public FileListView17 Images
		{
			get
			{
				if (this.imagesCache == null)
					this.LoadImages();
				return this.imagesCache;
			}
			set
			{
				if (value == null)
					this.imagesCache = null;
			}
		}

		public void LoadImages()
		{
			if (this.page != null && this.page.ActiveFilter != null)
				this.LoadImages(this.page.ActiveFilter.VisiblePageCount, this.page.ActiveFilter.CurrentPageIndex, false);
			else
				this.LoadImages(20, 50, false);
		}

		/// <summary>
		/// Only the record before initialization holds this set, so afterwards the view is reloaded unbound.
		/// </summary>
		public void LoadImages(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh && this.imagesCache != null)
				return;
			if (this.imagesCache == null)
				this.imagesCache = new FileListView17();
			if (this.imagesCache.VisiblePageCount != pageIndex)
			{
				this.imagesCache.VisiblePageCount = pageIndex;
				this.imagesCache.PageWindow = pageIndex;
			}
			if (this.imagesCache.CurrentPageIndex != pageSize)
				this.imagesCache.CurrentPageIndex = pageSize;
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(DataContext as AccessKeyEntry).IsImagesLoaded = false;
				this.imagesCache.Entries = (DataContext as AccessKeyEntry).Images;
			}
			this.imagesCache.Reload();
		}

		public IAsyncResult BeginLoadImages(Dispatcher uiDispatcher, AsyncCallback callback, object stateObject)
		{
			if (this.page != null && this.page.ActiveFilter != null)
				return this.BeginLoadImages(this.page.ActiveFilter.VisiblePageCount, this.page.ActiveFilter.CurrentPageIndex, false, uiDispatcher, callback, stateObject);
			return this.BeginLoadImages(20, 50, false, uiDispatcher, callback, stateObject);
		}

		public IAsyncResult BeginLoadImages(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object stateObject)
		{
			TenthLoadContext o = new TenthLoadContext();
			o.PageIndex = pageIndex;
			o.PageSize = pageSize;
			o.Refresh = Refresh;
			o.UiDispatcher = uiDispatcher;
			o.Callback = callback;
			o.StateObject = stateObject;
			o.Owner = this;
			return StartLoad(o.Execute, o.OnCompleted, this.imagesCache != null, Refresh, uiDispatcher, callback, stateObject);
		}

		public void EndLoadImages(IAsyncResult result, AsyncCallback callback)
		{
			this.imagesLoadDone = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndLoadImages), new object[] { result, callback });
			else
			{
				this.imagesCache.Reload();
				if (callback != null)
					callback(result);
			}
		}

		#endregion

		#region MediaStreams
		/// <summary>
		/// Loaded on first read through LoadMediaStreams. Assigning null drops it; other values are ignored.
		/// </summary>
		public FileListView9 MediaStreams
		{
			get
			{
				if (this.mediaStreamsCache == null)
					this.LoadMediaStreams();
				return this.mediaStreamsCache;
			}
			set
			{
				if (value == null)
					this.mediaStreamsCache = null;
			}
		}

		public void LoadMediaStreams()
		{
			if (this.page != null && this.page.ActiveFilter != null)
				this.LoadMediaStreams(this.page.ActiveFilter.VisiblePageCount, this.page.ActiveFilter.CurrentPageIndex, false);
			else
				this.LoadMediaStreams(20, 50, false);
		}

		/// <summary>
		/// Only the record before initialization holds this set, so afterwards the view is reloaded unbound.
		/// </summary>
		public void LoadMediaStreams(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh && this.mediaStreamsCache != null)
				return;
			if (this.mediaStreamsCache == null)
				this.mediaStreamsCache = new FileListView9();
			if (this.mediaStreamsCache.VisiblePageCount != pageIndex)
			{
				this.mediaStreamsCache.VisiblePageCount = pageIndex;
				this.mediaStreamsCache.PageWindowSize = pageIndex;
			}
			if (this.mediaStreamsCache.PageSize != pageSize)
				this.mediaStreamsCache.PageSize = pageSize;
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(DataContext as AccessKeyEntry).IsMediaStreamsLoaded = false;
				this.mediaStreamsCache.FileMetadata = (DataContext as AccessKeyEntry).MediaStreams;
			}
			this.mediaStreamsCache.Reload();
		}

		public IAsyncResult BeginLoadMediaStreams(Dispatcher uiDispatcher, AsyncCallback callback, object stateObject)
		{
			if (this.page != null && this.page.ActiveFilter != null)
				return this.BeginLoadMediaStreams(this.page.ActiveFilter.VisiblePageCount, this.page.ActiveFilter.CurrentPageIndex, false, uiDispatcher, callback, stateObject);
			return this.BeginLoadMediaStreams(20, 50, false, uiDispatcher, callback, stateObject);
		}

		public IAsyncResult BeginLoadMediaStreams(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object stateObject)
		{
			EleventhLoadContext o = new EleventhLoadContext();
			o.PageIndex = pageIndex;
			o.PageSize = pageSize;
			o.Refresh = Refresh;
			o.UiDispatcher = uiDispatcher;
			o.Callback = callback;
			o.StateObject = stateObject;
			o.Owner = this;
			return StartLoad(o.Execute, o.OnCompleted, this.mediaStreamsCache != null, Refresh, uiDispatcher, callback, stateObject);
		}

		public void EndLoadMediaStreams(IAsyncResult result, AsyncCallback callback)
		{
			this.mediaStreamsLoadDone = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndLoadMediaStreams), new object[] { result, callback });
			else
			{
				this.mediaStreamsCache.Reload();
				if (callback != null)
					callback(result);
			}
		}

		#endregion

		#region Histories
		/// <summary>
		/// Loaded on first read through LoadHistories. Assigning null drops it; other values are ignored.
		/// </summary>
		public FileListView16 Histories
		{
			get
			{
				if (this.historiesLoader == null)
					this.LoadHistories();
				return this.historiesLoader;
			}
			set
			{
				if (value == null)
					this.historiesLoader = null;
			}
		}

		public void LoadHistories()
		{
			if (this.page != null && this.page.ActiveFilter != null)
				this.LoadHistories(this.page.ActiveFilter.VisiblePageCount, this.page.ActiveFilter.CurrentPageIndex, false);
			else
				this.LoadHistories(20, 50, false);
		}

		/// <summary>
		/// Only the record before initialization holds this set, so afterwards the view is reloaded unbound.
		/// </summary>
		public void LoadHistories(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh && this.historiesLoader != null)
				return;
			if (this.historiesLoader == null)
				this.historiesLoader = new FileListView16();
			if (this.historiesLoader.PagingThreshold != pageIndex)
			{
				this.historiesLoader.PagingThreshold = pageIndex;
				this.historiesLoader.PagingStep = pageIndex;
			}
			if (this.historiesLoader.CurrentPageIndex != pageSize)
				this.historiesLoader.CurrentPageIndex = pageSize;
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(DataContext as AccessKeyEntry).IsHistoriesLoaded = false;
				this.historiesLoader.Records = (DataContext as AccessKeyEntry).Histories;
			}
			this.historiesLoader.Reload();
		}

		public IAsyncResult BeginLoadHistories(Dispatcher uiDispatcher, AsyncCallback callback, object stateObject)
		{
			if (this.page != null && this.page.ActiveFilter != null)
				return this.BeginLoadHistories(this.page.ActiveFilter.VisiblePageCount, this.page.ActiveFilter.CurrentPageIndex, false, uiDispatcher, callback, stateObject);
			return this.BeginLoadHistories(20, 50, false, uiDispatcher, callback, stateObject);
		}

		public IAsyncResult BeginLoadHistories(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object stateObject)
		{
			TwelfthLoadContext o = new TwelfthLoadContext();
			o.PageIndex = pageIndex;
			o.PageSize = pageSize;
			o.Refresh = Refresh;
			o.UiDispatcher = uiDispatcher;
			o.Callback = callback;
			o.StateObject = stateObject;
			o.Owner = this;
			return StartLoad(o.Execute, o.OnCompleted, this.historiesLoader != null, Refresh, uiDispatcher, callback, stateObject);
		}

		public void EndLoadHistories(IAsyncResult result, AsyncCallback callback)
		{
			this.historiesLoadDone = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(EndLoadHistories), new object[] { result, callback });
			else
			{
				this.historiesLoader.Reload();
				if (callback != null)
					callback(result);
			}
		}

		#endregion
		/// <summary>
		/// The shared start of the asynchronous loads: a relation already built and not refreshed completes
		/// at once on the calling thread with a result that only carries the state, and null is returned;
		/// otherwise the load context runs on a pool thread, and the End method marshals to uiDispatcher.
		/// </summary>
		private IAsyncResult StartLoad(Action execute, AsyncCallback completed, bool built, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object stateObject)
		{
			if (!Refresh && built)
			{
				if (callback != null)
				{
					CompletedAsyncResult d = new CompletedAsyncResult();
					d.AsyncState = stateObject;
					callback(d);
				}
				return null;
			}
			this.dispatcher = uiDispatcher;
			return execute.BeginInvoke(completed, stateObject);
		}
	}
}
