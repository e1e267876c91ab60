using System;
using System.Linq;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The extended relations of the folder item that its selectors (Select, Search, Resolve, FindByName and
	/// their Begin forms) name and no file held, in the shape of the ones FileSystemDataSource.ExtFileLoading.designer.cs
	/// holds: each takes the view of its plain counterpart and is loaded as that one is (the same paging
	/// values), once the sync view is initialized from the container's extended file nodes where the plain
	/// relation reads its file nodes (as LoadOperation loads ExtFileEMails), else from the same Items.
	/// </summary>
	public partial class FileSystemDataSource
	{
		public FileListView13 ExtFileMicrosoftOffices
		{
			get
			{
				if (this.extFileMicrosoftOffices == null)
					LoadExtFileMicrosoftOffices();
				return this.extFileMicrosoftOffices;
			}
			set
			{
				if (value == null)
					this.extFileMicrosoftOffices = null;
			}
		}

		public void LoadExtFileMicrosoftOffices()
		{
			if (page != null && page.Document != null)
				LoadExtFileMicrosoftOffices(page.Document.PageIndex, page.Document.CurrentPageIndex, false);
			else
				LoadExtFileMicrosoftOffices(20, 50, false);
		}

		public void LoadExtFileMicrosoftOffices(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh && extFileMicrosoftOffices != null)
				return;
			if (extFileMicrosoftOffices == null)
				extFileMicrosoftOffices = new FileListView13();
			if (!(extFileMicrosoftOffices.PageIndex == pageIndex))
			{
				extFileMicrosoftOffices.PageIndex = pageIndex;
				extFileMicrosoftOffices.PageGap = pageIndex;
			}
			if (!(extFileMicrosoftOffices.CurrentPageIndex == pageSize))
				extFileMicrosoftOffices.CurrentPageIndex = pageSize;
			if (FileSystemSyncView.IsInitialized)
			{
				extFileMicrosoftOffices.SourceRecords = from d in (Data as ItemContainer).Items where d is Data.FileSystemVShellDB.FileEntry4 select d as Data.FileSystemVShellDB.FileEntry4;
			}
			extFileMicrosoftOffices.Reload();
		}

		public IAsyncResult BeginLoadExtFileMicrosoftOffices(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileMicrosoftOffices(page.Document.PageIndex, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileMicrosoftOffices(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadExtFileMicrosoftOffices(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileMicrosoftOffices != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileMicrosoftOffices(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileMicrosoftOfficesLoaded(r, callback)), state);
		}

		public void OnExtFileMicrosoftOfficesLoaded(IAsyncResult result, AsyncCallback callback)
		{
			attachmentsEnded = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileMicrosoftOfficesLoaded), result, callback);
			else
			{
				this.extFileMicrosoftOffices.Reload();
				if (callback != null)
					callback(result);
			}
		}

		/// <summary>
		/// The custom application data list (ExtFileCustomAppDatas) loaded off the UI thread, as the
		/// other Ext lists are: a list already loaded completes at once unless Refresh.
		/// </summary>
		public IAsyncResult BeginLoadExtFileCustomAppDatas(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileCustomAppData != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileCustomAppDatas(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileCustomAppDatasLoaded(r, callback)), state);
		}

		public void OnExtFileCustomAppDatasLoaded(IAsyncResult result, AsyncCallback callback)
		{
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileCustomAppDatasLoaded), result, callback);
			else
			{
				this.extFileCustomAppData.Refresh();
				if (callback != null)
					callback(result);
			}
		}

		public FileListControl ExtFileWebUrls
		{
			get
			{
				if (this.extFileWebUrls == null)
					LoadExtFileWebUrls();
				return this.extFileWebUrls;
			}
			set
			{
				if (value == null)
					this.extFileWebUrls = null;
			}
		}

		public void LoadExtFileWebUrls()
		{
			if (page != null && page.Document != null)
				LoadExtFileWebUrls(page.Document.PageIndex, page.Document.CurrentPageIndex, false);
			else
				LoadExtFileWebUrls(20, 50, false);
		}

		public void LoadExtFileWebUrls(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh && extFileWebUrls != null)
				return;
			if (extFileWebUrls == null)
				extFileWebUrls = new FileListControl();
			if (!(extFileWebUrls.PageIndex == pageIndex))
			{
				extFileWebUrls.PageIndex = pageIndex;
				extFileWebUrls.PageWindow = pageIndex;
			}
			if (!(extFileWebUrls.TakeCount == pageSize))
				extFileWebUrls.TakeCount = pageSize;
			if (FileSystemSyncView.IsInitialized)
			{
				extFileWebUrls.ItemsSource = from d in (Data as ItemContainer).Items where d is FileRecord7 select d as FileRecord7;
			}
			extFileWebUrls.Reload();
		}

		public IAsyncResult BeginLoadExtFileWebUrls(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileWebUrls(page.Document.PageIndex, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileWebUrls(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadExtFileWebUrls(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileWebUrls != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileWebUrls(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileWebUrlsLoaded(r, callback)), state);
		}

		public void OnExtFileWebUrlsLoaded(IAsyncResult result, AsyncCallback callback)
		{
			accountsEnded = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileWebUrlsLoaded), result, callback);
			else
			{
				this.extFileWebUrls.Reload();
				if (callback != null)
					callback(result);
			}
		}

		public FileListView8 ExtFileWebUrlIEs
		{
			get
			{
				if (this.extFileWebUrlIEs == null)
					LoadExtFileWebUrlIEs();
				return this.extFileWebUrlIEs;
			}
			set
			{
				if (value == null)
					this.extFileWebUrlIEs = null;
			}
		}

		public void LoadExtFileWebUrlIEs()
		{
			if (page != null && page.Document != null)
				LoadExtFileWebUrlIEs(page.Document.Offset, page.Document.CurrentPageIndex, false);
			else
				LoadExtFileWebUrlIEs(20, 50, false);
		}

		public void LoadExtFileWebUrlIEs(int pageIndex, int pageSize, bool Refresh)
		{
			if(!Refresh && this.extFileWebUrlIEs != null) return;
			if(this.extFileWebUrlIEs == null)  this.extFileWebUrlIEs = new FileListView8();
			if(this.extFileWebUrlIEs.CurrentPageIndex5 != pageIndex)
			{
				this.extFileWebUrlIEs.CurrentPageIndex5 = pageIndex;
				this.extFileWebUrlIEs.MinPages = pageIndex;
			}
			if(this.extFileWebUrlIEs.CurrentPageIndex != pageSize)
			{
				this.extFileWebUrlIEs.CurrentPageIndex = pageSize;
			}
			if(FileSystemSyncView.IsInitialized)
			{
				this.extFileWebUrlIEs.FileEntries = from node in (Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).ExtFileNodes where node is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13  select (node as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13);
			}
			this.extFileWebUrlIEs.Reload();
		}

		public IAsyncResult BeginLoadExtFileWebUrlIEs(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileWebUrlIEs(page.Document.Offset, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileWebUrlIEs(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadExtFileWebUrlIEs(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileWebUrlIEs != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileWebUrlIEs(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileWebUrlIEsLoaded(r, callback)), state);
		}

		public void OnExtFileWebUrlIEsLoaded(IAsyncResult result, AsyncCallback callback)
		{
			databasesEnded = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileWebUrlIEsLoaded), result, callback);
			else
			{
				this.extFileWebUrlIEs.Reload();
				if (callback != null)
					callback(result);
			}
		}

		public FileListView12 ExtFileImageExifs
		{
			get
			{
				if (this.extFileImageExifs == null)
					LoadExtFileImageExifs();
				return this.extFileImageExifs;
			}
			set
			{
				if (value == null)
					this.extFileImageExifs = null;
			}
		}

		public void LoadExtFileImageExifs()
		{
			if (page != null && page.Document != null)
				LoadExtFileImageExifs(page.Document.Offset, page.Document.CurrentPageIndex, false);
			else
				LoadExtFileImageExifs(20, 50, false);
		}

		public void LoadExtFileImageExifs(int pageIndex, int pageSize, bool Refresh)
		{
			if(!Refresh && this.extFileImageExifs != null) return;
			if(this.extFileImageExifs == null)  this.extFileImageExifs = new FileListView12();
			if(this.extFileImageExifs.Offset != pageIndex)
			{
				this.extFileImageExifs.Offset = pageIndex;
				this.extFileImageExifs.WindowSize = pageIndex;
			}
			if(this.extFileImageExifs.CurrentPageIndex != pageSize)
			{
				this.extFileImageExifs.CurrentPageIndex = pageSize;
			}
			if(FileSystemSyncView.IsInitialized)
			{
				this.extFileImageExifs.DataItems = from node in (Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).ExtFileNodes where node is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15  select (node as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15);
			}
			this.extFileImageExifs.Reload();
		}

		public IAsyncResult BeginLoadExtFileImageExifs(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileImageExifs(page.Document.Offset, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileImageExifs(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadExtFileImageExifs(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileImageExifs != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileImageExifs(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileImageExifsLoaded(r, callback)), state);
		}

		public void OnExtFileImageExifsLoaded(IAsyncResult result, AsyncCallback callback)
		{
			tablesEnded = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileImageExifsLoaded), result, callback);
			else
			{
				this.extFileImageExifs.Reload();
				if (callback != null)
					callback(result);
			}
		}

		public FileListView7 ExtFileVectorGraphics
		{
			get
			{
				if (this.extFileVectorGraphics == null)
					LoadExtFileVectorGraphics();
				return this.extFileVectorGraphics;
			}
			set
			{
				if (value == null)
					this.extFileVectorGraphics = null;
			}
		}

		public void LoadExtFileVectorGraphics()
		{
			if (page != null && page.Document != null)
				LoadExtFileVectorGraphics(page.Document.Offset, page.Document.CurrentPageIndex, false);
			else
				LoadExtFileVectorGraphics(20, 50, false);
		}

		public void LoadExtFileVectorGraphics(int pageIndex, int pageSize, bool Refresh)
		{
			if(!Refresh && this.extFileVectorGraphics != null) return;
			if(this.extFileVectorGraphics == null)  this.extFileVectorGraphics = new FileListView7();
			if(this.extFileVectorGraphics.Offset != pageIndex)
			{
				this.extFileVectorGraphics.Offset = pageIndex;
				this.extFileVectorGraphics.WindowSize = pageIndex;
			}
			if(this.extFileVectorGraphics.CurrentPageIndex != pageSize)
			{
				this.extFileVectorGraphics.CurrentPageIndex = pageSize;
			}
			if(FileSystemSyncView.IsInitialized)
			{
				this.extFileVectorGraphics.DataItems = from node in (Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).ExtFileNodes where node is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3  select (node as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3);
			}
			this.extFileVectorGraphics.Reload();
		}

		public IAsyncResult BeginLoadExtFileVectorGraphics(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileVectorGraphics(page.Document.Offset, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileVectorGraphics(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadExtFileVectorGraphics(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileVectorGraphics != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileVectorGraphics(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileVectorGraphicsLoaded(r, callback)), state);
		}

		public void OnExtFileVectorGraphicsLoaded(IAsyncResult result, AsyncCallback callback)
		{
			viewsEnded = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileVectorGraphicsLoaded), result, callback);
			else
			{
				this.extFileVectorGraphics.Reload();
				if (callback != null)
					callback(result);
			}
		}

		public FileListView ExtFileAudioStreams
		{
			get
			{
				if (this.extFileAudioStreams == null)
					LoadExtFileAudioStreams();
				return this.extFileAudioStreams;
			}
			set
			{
				if (value == null)
					this.extFileAudioStreams = null;
			}
		}

		public void LoadExtFileAudioStreams()
		{
			if (page != null && page.Document != null)
				LoadExtFileAudioStreams(page.Document.Offset, page.Document.CurrentPageIndex, false);
			else
				LoadExtFileAudioStreams(20, 50, false);
		}

		public void LoadExtFileAudioStreams(int pageIndex, int pageSize, bool Refresh)
		{
			if(!Refresh && this.extFileAudioStreams != null) return;
			if(this.extFileAudioStreams == null)  this.extFileAudioStreams = new FileListView();
			if(this.extFileAudioStreams.Offset != pageIndex)
			{
				this.extFileAudioStreams.Offset = pageIndex;
				this.extFileAudioStreams.WindowSize = pageIndex;
			}
			if(this.extFileAudioStreams.CurrentPageIndex != pageSize)
			{
				this.extFileAudioStreams.CurrentPageIndex = pageSize;
			}
			if(FileSystemSyncView.IsInitialized)
			{
				this.extFileAudioStreams.DataItems = from node in (Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).ExtFileNodes where node is GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord  select (node as GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord);
			}
			this.extFileAudioStreams.Reload();
		}

		public IAsyncResult BeginLoadExtFileAudioStreams(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileAudioStreams(page.Document.Offset, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileAudioStreams(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadExtFileAudioStreams(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileAudioStreams != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileAudioStreams(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileAudioStreamsLoaded(r, callback)), state);
		}

		public void OnExtFileAudioStreamsLoaded(IAsyncResult result, AsyncCallback callback)
		{
			proceduresEnded = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileAudioStreamsLoaded), result, callback);
			else
			{
				this.extFileAudioStreams.Reload();
				if (callback != null)
					callback(result);
			}
		}

		public FileListView6 ExtFileVideoStreams
		{
			get
			{
				if (this.extFileVideoStreams == null)
					LoadExtFileVideoStreams();
				return this.extFileVideoStreams;
			}
			set
			{
				if (value == null)
					this.extFileVideoStreams = null;
			}
		}

		public void LoadExtFileVideoStreams()
		{
			if (page != null && page.Document != null)
				LoadExtFileVideoStreams(page.Document.Offset, page.Document.CurrentPageIndex, false);
			else
				LoadExtFileVideoStreams(20, 50, false);
		}

		public void LoadExtFileVideoStreams(int pageIndex, int pageSize, bool Refresh)
		{
			if(!Refresh && this.extFileVideoStreams != null) return;
			if(this.extFileVideoStreams == null)  this.extFileVideoStreams = new FileListView6();
			if(this.extFileVideoStreams.Offset != pageIndex)
			{
				this.extFileVideoStreams.Offset = pageIndex;
				this.extFileVideoStreams.WindowSize = pageIndex;
			}
			if(this.extFileVideoStreams.CurrentPageIndex != pageSize)
			{
				this.extFileVideoStreams.CurrentPageIndex = pageSize;
			}
			if(FileSystemSyncView.IsInitialized)
			{
				this.extFileVideoStreams.DataItems = from node in (Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).ExtFileNodes where node is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10  select (node as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10);
			}
			this.extFileVideoStreams.Reload();
		}

		public IAsyncResult BeginLoadExtFileVideoStreams(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileVideoStreams(page.Document.Offset, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileVideoStreams(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadExtFileVideoStreams(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileVideoStreams != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileVideoStreams(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileVideoStreamsLoaded(r, callback)), state);
		}

		public void OnExtFileVideoStreamsLoaded(IAsyncResult result, AsyncCallback callback)
		{
			triggersEnded = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileVideoStreamsLoaded), result, callback);
			else
			{
				this.extFileVideoStreams.Reload();
				if (callback != null)
					callback(result);
			}
		}

		public FileSystemVShellView ExtFileCustomAudioStreams
		{
			get
			{
				if (this.extFileCustomAudioStreams == null)
					LoadExtFileCustomAudioStreams();
				return this.extFileCustomAudioStreams;
			}
			set
			{
				if (value == null)
					this.extFileCustomAudioStreams = null;
			}
		}

		public void LoadExtFileCustomAudioStreams()
		{
			if (page != null && page.Document != null)
				LoadExtFileCustomAudioStreams(page.Document.Offset, page.Document.CurrentPageIndex, false);
			else
				LoadExtFileCustomAudioStreams(20, 50, false);
		}

		public void LoadExtFileCustomAudioStreams(int pageIndex, int pageSize, bool Refresh)
		{
			if(!Refresh && this.extFileCustomAudioStreams != null) return;
			if(this.extFileCustomAudioStreams == null)  this.extFileCustomAudioStreams = new FileSystemVShellView();
			if(this.extFileCustomAudioStreams.MinimumRows != pageIndex)
			{
				this.extFileCustomAudioStreams.MinimumRows = pageIndex;
				this.extFileCustomAudioStreams.VisibleCount = pageIndex;
			}
			if(this.extFileCustomAudioStreams.CurrentPageIndex != pageSize)
			{
				this.extFileCustomAudioStreams.CurrentPageIndex = pageSize;
			}
			if(FileSystemSyncView.IsInitialized)
			{
				this.extFileCustomAudioStreams.ItemSource = from node in (Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).ExtFileNodes where node is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12  select (node as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12);
			}
			this.extFileCustomAudioStreams.Reload();
		}

		public IAsyncResult BeginLoadExtFileCustomAudioStreams(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileCustomAudioStreams(page.Document.Offset, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileCustomAudioStreams(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadExtFileCustomAudioStreams(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileCustomAudioStreams != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileCustomAudioStreams(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileCustomAudioStreamsLoaded(r, callback)), state);
		}

		public void OnExtFileCustomAudioStreamsLoaded(IAsyncResult result, AsyncCallback callback)
		{
			indexesEnded = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileCustomAudioStreamsLoaded), result, callback);
			else
			{
				this.extFileCustomAudioStreams.Reload();
				if (callback != null)
					callback(result);
			}
		}

		public FileListView15 ExtFileCustomVideoStreams
		{
			get
			{
				if (this.extFileCustomVideoStreams == null)
					LoadExtFileCustomVideoStreams();
				return this.extFileCustomVideoStreams;
			}
			set
			{
				if (value == null)
					this.extFileCustomVideoStreams = null;
			}
		}

		public void LoadExtFileCustomVideoStreams()
		{
			if (page != null && page.Document != null)
				LoadExtFileCustomVideoStreams(page.Document.Offset, page.Document.CurrentPageIndex, false);
			else
				LoadExtFileCustomVideoStreams(20, 50, false);
		}

		public void LoadExtFileCustomVideoStreams(int pageIndex, int pageSize, bool Refresh)
		{
			if(!Refresh && this.extFileCustomVideoStreams != null) return;
			if(this.extFileCustomVideoStreams == null)  this.extFileCustomVideoStreams = new FileListView15();
			if(this.extFileCustomVideoStreams.Offset != pageIndex)
			{
				this.extFileCustomVideoStreams.Offset = pageIndex;
				this.extFileCustomVideoStreams.WindowSize = pageIndex;
			}
			if(this.extFileCustomVideoStreams.CurrentPageIndex != pageSize)
			{
				this.extFileCustomVideoStreams.CurrentPageIndex = pageSize;
			}
			if(FileSystemSyncView.IsInitialized)
			{
				this.extFileCustomVideoStreams.DataItems = from node in (Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).ExtFileNodes where node is GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem  select (node as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem);
			}
			this.extFileCustomVideoStreams.Reload();
		}

		public IAsyncResult BeginLoadExtFileCustomVideoStreams(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileCustomVideoStreams(page.Document.Offset, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileCustomVideoStreams(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadExtFileCustomVideoStreams(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileCustomVideoStreams != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileCustomVideoStreams(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileCustomVideoStreamsLoaded(r, callback)), state);
		}

		public void OnExtFileCustomVideoStreamsLoaded(IAsyncResult result, AsyncCallback callback)
		{
			columnsEnded = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileCustomVideoStreamsLoaded), result, callback);
			else
			{
				this.extFileCustomVideoStreams.Reload();
				if (callback != null)
					callback(result);
			}
		}

		public FileListFilter ExtFileEMails
		{
			get
			{
				if (this.extFileEMails == null)
					LoadExtFileEMails();
				return this.extFileEMails;
			}
			set
			{
				if (value == null)
					this.extFileEMails = null;
			}
		}

		public void LoadExtFileEMails()
		{
			if (page != null && page.Document != null)
				LoadExtFileEMails(page.Document.PageIndex, page.Document.CurrentPageIndex, false);
			else
				LoadExtFileEMails(20, 50, false);
		}

		/// <summary>
		/// The synchronous form of the load LoadOperation runs: the same page settings and the same
		/// records, the container's extended file nodes that are mails.
		/// </summary>
		public void LoadExtFileEMails(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh && this.extFileEMails != null)
				return;
			if (this.extFileEMails == null)
				this.extFileEMails = new FileListFilter();
			if (this.extFileEMails.PageIndex != pageIndex)
			{
				this.extFileEMails.PageIndex = pageIndex;
				this.extFileEMails.RequestedPage = pageIndex;
			}
			if (this.extFileEMails.CurrentPageIndex != pageSize)
				this.extFileEMails.CurrentPageIndex = pageSize;
			if (FileSystemSyncView.IsInitialized)
				this.extFileEMails.FileEntries = (this.Data as ItemContainer).ExtFileNodes.Where(d => d is FileEntry2).Select(d => d as FileEntry2);
			this.extFileEMails.Reload();
		}

		public IAsyncResult BeginLoadExtFileEMails(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileEMails(page.Document.PageIndex, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileEMails(20, 50, false, dispatcher, callback, state);
		}

		/// <summary>
		/// Runs LoadOperation (FileSystemDataSource.LoadOperation.cs) off the caller's thread; CompleteLoad finishes it on
		/// the dispatcher given here.
		/// </summary>
		public IAsyncResult BeginLoadExtFileEMails(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileEMails != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			LoadOperation operation = new LoadOperation { ackt = this, CurrentPage = pageIndex, PageCount = pageSize, Callback = callback, AsyncState = state, Dispatcher = dispatcher };
			return new Action(operation.Run).BeginInvoke(operation.OnLoadCompleted, state);
		}

		/// <summary>
		/// Ends an extended mail load: marks it done (a pass that finds it done returns at once) and reloads
		/// the view on the dispatcher.
		/// </summary>
		public void CompleteLoad(IAsyncResult result, AsyncCallback callback)
		{
			CancelRequested = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(CompleteLoad), result, callback);
			else
			{
				this.extFileEMails.Reload();
				if (callback != null)
					callback(result);
			}
		}

		/// <summary>
		/// Set when an extended mail load has ended; a load pass clears it before it starts.
		/// </summary>
		private bool CancelRequested = false;

		private sealed partial class LoadOperation
		{
			public FileSystemDataSource ackt;
			public int CurrentPage;
			public int PageCount;
			public AsyncCallback Callback;
			public object AsyncState;
			public Dispatcher Dispatcher;
		}
	}
}
