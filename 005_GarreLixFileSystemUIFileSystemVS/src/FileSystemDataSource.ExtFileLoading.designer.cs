using System;
using System.Linq;
using System.Data.Linq;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Data.Linq;
using System.Data.Linq.Mapping;


#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemDataSource : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		public IAsyncResult BeginLoadFileEMails(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadFileEMails(page.Document.PageIndex, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadFileEMails(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadFileEMails(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.fileEMails != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadColumns(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnFileEMailsLoaded(r, callback)), state);
		}

		public void OnFileEMailsLoaded(IAsyncResult result, AsyncCallback callback)
		{
			cacheRefreshed = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnFileEMailsLoaded), result, callback);
			else
			{
				this.fileEMails.Refresh();
				if (callback != null)
					callback(result);
			}
		}

		public FileQueryView ExtFileApplications
		{
			get
			{
				if (this.extFileApplications == null)
				{
					LoadExtFileApplications();
				}
				return this.extFileApplications;
			}
			set
			{
				if (value == null)
					this.extFileApplications = null;
			}
		}
		public void LoadExtFileApplications()
		{
			if (page != null && page.Document != null)
				LoadExtFileApplications(page.Document.PageIndex, page.Document.CurrentPageIndex, false);
            else
			    LoadExtFileApplications(20, 50, false);
		}

		public void LoadExtFileApplications(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh)
				if (this.extFileApplications != null)
					return;
			if (this.extFileApplications == null)
				this.extFileApplications = new FileQueryView();
			if (!(this.extFileApplications.PageIndex == pageIndex))
			{
				this.extFileApplications.PageIndex = pageIndex;
				this.extFileApplications.PageWindow = pageIndex;
			}
			if (!(this.extFileApplications.PageSize == pageSize))
				this.extFileApplications.PageSize = pageSize;
			if (FileSystemSyncView.IsInitialized)
				this.extFileApplications.ItemsSource = 
					from d in (this.Data as global::GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).Items
					where d is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26
					select (d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26);
			this.extFileApplications.Refresh();
		}

		public IAsyncResult BeginLoadExtFileApplications(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileApplications(page.Document.PageIndex, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileApplications(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadExtFileApplications(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileApplications != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileApplications(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileApplicationsLoaded(r, callback)), state);
		}

		public void OnExtFileApplicationsLoaded(IAsyncResult result, AsyncCallback callback)
		{
			foldersLoaded2 = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileApplicationsLoaded), result, callback);
			else
			{
				this.extFileApplications.Refresh();
				if (callback != null)
					callback(result);
			}
		}

		public FileColumns ExtFileBrowseables
		{
			get
			{
				if (this.extFileBrowseables == null)
				{
					LoadExtFileBrowseables();
				}
				return this.extFileBrowseables;
			}
			set
			{
				if (value == null)
					this.extFileBrowseables = null;
			}
		}
		public void LoadExtFileBrowseables()
		{
			if (page != null && page.Document != null)
				LoadExtFileBrowseables(page.Document.PageIndex, page.Document.CurrentPageIndex, false);
            else
			    LoadExtFileBrowseables(20, 50, false);
		}

		public void LoadExtFileBrowseables(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh)
				if (this.extFileBrowseables != null)
					return;
			if (this.extFileBrowseables == null)
				this.extFileBrowseables = new FileColumns();
			if (!(this.extFileBrowseables.PageIndex == pageIndex))
			{
				this.extFileBrowseables.PageIndex = pageIndex;
				this.extFileBrowseables.PageWindow = pageIndex;
			}
			if (!(this.extFileBrowseables.PageSize == pageSize))
				this.extFileBrowseables.PageSize = pageSize;
			if (FileSystemSyncView.IsInitialized)
				this.extFileBrowseables.ItemsSource = 
					from d in (this.Data as global::GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).Items
					where d is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31
					select (d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31);
			this.extFileBrowseables.Refresh();
		}

		public IAsyncResult BeginLoadExtFileBrowseables(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileBrowseables(page.Document.PageIndex, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileBrowseables(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadExtFileBrowseables(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileBrowseables != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileBrowseables(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileBrowseablesLoaded(r, callback)), state);
		}

		public void OnExtFileBrowseablesLoaded(IAsyncResult result, AsyncCallback callback)
		{
			filesLoaded = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileBrowseablesLoaded), result, callback);
			else
			{
				this.extFileBrowseables.Refresh();
				if (callback != null)
					callback(result);
			}
		}

		public FileListView17 ExtFileImages
		{
			get
			{
				if (this.extFileImages == null)
				{
					LoadExtFileImages();
				}
				return this.extFileImages;
			}
			set
			{
				if (value == null)
					this.extFileImages = null;
			}
		}
		public void LoadExtFileImages()
		{
			if (page != null && page.Document != null)
				LoadExtFileImages(page.Document.PageIndex, page.Document.CurrentPageIndex, false);
            else
			    LoadExtFileImages(20, 50, false);
		}

		public void LoadExtFileImages(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh)
				if (this.extFileImages != null)
					return;
			if (this.extFileImages == null)
				this.extFileImages = new FileListView17();
			if (!(this.extFileImages.VisiblePageCount == pageIndex))
			{
				this.extFileImages.VisiblePageCount = pageIndex;
				this.extFileImages.PageWindow = pageIndex;
			}
			if (!(this.extFileImages.CurrentPageIndex == pageSize))
				this.extFileImages.CurrentPageIndex = pageSize;
			if (FileSystemSyncView.IsInitialized)
				this.extFileImages.DataSource = 
					from d in (this.Data as global::GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).Items
					where d is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9
					select (d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9);
			this.extFileImages.Reload();
		}

		public IAsyncResult BeginLoadExtFileImages(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileImages(page.Document.PageIndex, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileImages(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadExtFileImages(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileImages != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileImages(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileImagesLoaded(r, callback)), state);
		}

		public void OnExtFileImagesLoaded(IAsyncResult result, AsyncCallback callback)
		{
			linksLoaded = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileImagesLoaded), result, callback);
			else
			{
				this.extFileImages.Reload();
				if (callback != null)
					callback(result);
			}
		}

		public FileListView9 ExtFileMediaStreams
		{
			get
			{
				if (this.extFileMediaStreams == null)
				{
					LoadExtFileMediaStreams();
				}
				return this.extFileMediaStreams;
			}
			set
			{
				if (value == null)
					this.extFileMediaStreams = null;
			}
		}
		public void LoadExtFileMediaStreams()
		{
			if (page != null && page.Document != null)
				LoadExtFileMediaStreams(page.Document.PageIndex, page.Document.CurrentPageIndex, false);
            else
			    LoadExtFileMediaStreams(20, 50, false);
		}

		public void LoadExtFileMediaStreams(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh)
				if (this.extFileMediaStreams != null)
					return;
			if (this.extFileMediaStreams == null)
				this.extFileMediaStreams = new FileListView9();
			if (!(this.extFileMediaStreams.VisiblePageCount == pageIndex))
			{
				this.extFileMediaStreams.VisiblePageCount = pageIndex;
				this.extFileMediaStreams.PageWindowSize = pageIndex;
			}
			if (!(this.extFileMediaStreams.PageSize == pageSize))
				this.extFileMediaStreams.PageSize = pageSize;
			if (FileSystemSyncView.IsInitialized)
				this.extFileMediaStreams.FileRecords = 
					from d in (this.Data as global::GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).Items
					where d is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7
					select (d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7);
			this.extFileMediaStreams.Refresh();
		}

		public IAsyncResult BeginLoadExtFileMediaStreams(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileMediaStreams(page.Document.PageIndex, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileMediaStreams(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadExtFileMediaStreams(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileMediaStreams != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileMediaStreams(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileMediaStreamsLoaded(r, callback)), state);
		}

		public void OnExtFileMediaStreamsLoaded(IAsyncResult result, AsyncCallback callback)
		{
			sharesLoaded = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileMediaStreamsLoaded), result, callback);
			else
			{
				this.extFileMediaStreams.Refresh();
				if (callback != null)
					callback(result);
			}
		}

		public FileListView16 ExtFileMessages
		{
			get
			{
				if (this.extFileMessages == null)
				{
					LoadExtFileMessages();
				}
				return this.extFileMessages;
			}
			set
			{
				if (value == null)
					this.extFileMessages = null;
			}
		}
		public void LoadExtFileMessages()
		{
			if (page != null && page.Document != null)
				LoadExtFileMessages(page.Document.PageIndex, page.Document.CurrentPageIndex, false);
            else
			    LoadExtFileMessages(20, 50, false);
		}

		public void LoadExtFileMessages(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh)
				if (this.extFileMessages != null)
					return;
			if (this.extFileMessages == null)
				this.extFileMessages = new FileListView16();
			if (!(this.extFileMessages.PagingThreshold == pageIndex))
			{
				this.extFileMessages.PagingThreshold = pageIndex;
				this.extFileMessages.PagingStep = pageIndex;
			}
			if (!(this.extFileMessages.CurrentPageIndex == pageSize))
				this.extFileMessages.CurrentPageIndex = pageSize;
			if (FileSystemSyncView.IsInitialized)
				this.extFileMessages.CustomSource = 
					from d in (this.Data as global::GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).Items
					where d is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29
					select (d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29);
			this.extFileMessages.Reload();
		}

		public IAsyncResult BeginLoadExtFileMessages(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileMessages(page.Document.PageIndex, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileMessages(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadExtFileMessages(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileMessages != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileMessages(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileMessagesLoaded(r, callback)), state);
		}

		public void OnExtFileMessagesLoaded(IAsyncResult result, AsyncCallback callback)
		{
			tagsLoaded2 = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileMessagesLoaded), result, callback);
			else
			{
				this.extFileMessages.Reload();
				if (callback != null)
					callback(result);
			}
		}

		public FileListView3 ExtFileExecutables
		{
			get
			{
				if (this.extFileExecutables == null)
				{
					LoadExtFileExecutables();
				}
				return this.extFileExecutables;
			}
			set
			{
				if (value == null)
					this.extFileExecutables = null;
			}
		}
		public void LoadExtFileExecutables()
		{
			if (page != null && page.Document != null)
				LoadExtFileExecutables(page.Document.PageIndex, page.Document.CurrentPageIndex, false);
            else
			    LoadExtFileExecutables(20, 50, false);
		}

		public void LoadExtFileExecutables(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh)
				if (this.extFileExecutables != null)
					return;
			if (this.extFileExecutables == null)
				this.extFileExecutables = new FileListView3();
			if (!(this.extFileExecutables.PageIndex == pageIndex))
			{
				this.extFileExecutables.PageIndex = pageIndex;
				this.extFileExecutables.PageWindow = pageIndex;
			}
			if (!(this.extFileExecutables.PageSize == pageSize))
				this.extFileExecutables.PageSize = pageSize;
			if (FileSystemSyncView.IsInitialized)
				this.extFileExecutables.ItemsSource = 
					from d in (this.Data as global::GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).Items
					where d is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13
					select (d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13);
			this.extFileExecutables.Refresh();
		}

		public IAsyncResult BeginLoadExtFileExecutables(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileExecutables(page.Document.PageIndex, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileExecutables(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadExtFileExecutables(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileExecutables != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileExecutables(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileExecutablesLoaded(r, callback)), state);
		}

		public void OnExtFileExecutablesLoaded(IAsyncResult result, AsyncCallback callback)
		{
			archivesLoaded = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileExecutablesLoaded), result, callback);
			else
			{
				this.extFileExecutables.Refresh();
				if (callback != null)
					callback(result);
			}
		}

		public FileListControl2 ExtFileLibraries
		{
			get
			{
				if (this.extFileLibraries == null)
				{
					LoadExtFileLibraries();
				}
				return this.extFileLibraries;
			}
			set
			{
				if (value == null)
					this.extFileLibraries = null;
			}
		}
		public void LoadExtFileLibraries()
		{
			if (page != null && page.Document != null)
				LoadExtFileLibraries(page.Document.PageIndex, page.Document.CurrentPageIndex, false);
            else
			    LoadExtFileLibraries(20, 50, false);
		}

		public void LoadExtFileLibraries(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh)
				if (this.extFileLibraries != null)
					return;
			if (this.extFileLibraries == null)
				this.extFileLibraries = new FileListControl2();
			if (!(this.extFileLibraries.PageOffset == pageIndex))
			{
				this.extFileLibraries.PageOffset = pageIndex;
				this.extFileLibraries.PageSpan = pageIndex;
			}
			if (!(this.extFileLibraries.CurrentPageIndex == pageSize))
				this.extFileLibraries.CurrentPageIndex = pageSize;
			if (FileSystemSyncView.IsInitialized)
				this.extFileLibraries.RecordRows = 
					from d in (this.Data as global::GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).Items
					where d is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23
					select (d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23);
			this.extFileLibraries.Reload();
		}

		public IAsyncResult BeginLoadExtFileLibraries(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
				return BeginLoadExtFileLibraries(page.Document.PageIndex, page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			return BeginLoadExtFileLibraries(20, 50, false, dispatcher, callback, state);
		}

		public IAsyncResult BeginLoadExtFileLibraries(int pageIndex, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && this.extFileLibraries != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult() { AsyncState = state });
				return null;
			}
			this.dispatcher = dispatcher;
			var v = new Action(() => LoadExtFileLibraries(pageIndex, pageSize, Refresh));
			return v.BeginInvoke(new AsyncCallback(r => OnExtFileLibrariesLoaded(r, callback)), state);
		}

		public void OnExtFileLibrariesLoaded(IAsyncResult result, AsyncCallback callback)
		{
			volumesLoaded = true;
			if (!this.dispatcher.CheckAccess())
				this.dispatcher.Invoke(new AsyncInvoker(OnExtFileLibrariesLoaded), result, callback);
			else
			{
				this.extFileLibraries.Reload();
				if (callback != null)
					callback(result);
			}
		}

		public FileListView4 ExtFileCustomAppDatas
		{
			get
			{
				if (this.extFileCustomAppData == null)
				{
					LoadExtFileCustomAppDatas();
				}
				return this.extFileCustomAppData;
			}
			set
			{
				if (value == null)
					this.extFileCustomAppData = null;
			}
		}
		public void LoadExtFileCustomAppDatas()
		{
			if (page != null && page.Document != null)
				LoadExtFileCustomAppDatas(page.Document.PageIndex, page.Document.CurrentPageIndex, false);
            else
			    LoadExtFileCustomAppDatas(20, 50, false);
		}

		public void LoadExtFileCustomAppDatas(int pageIndex, int pageSize, bool Refresh)
		{
			if (!Refresh)
				if (this.extFileCustomAppData != null)
					return;
			if (this.extFileCustomAppData == null)
				this.extFileCustomAppData = new FileListView4();
			if (!(this.extFileCustomAppData.PageIndex == pageIndex))
			{
				this.extFileCustomAppData.PageIndex = pageIndex;
				this.extFileCustomAppData.PageWindow = pageIndex;
			}
			if (!(this.extFileCustomAppData.PageSize == pageSize))
				this.extFileCustomAppData.PageSize = pageSize;
			if (FileSystemSyncView.IsInitialized)
				this.extFileCustomAppData.ItemsSource = 
					from d in (this.Data as global::GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).Items
					where d is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5
					select (d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5);
			this.extFileCustomAppData.Refresh();
		}
	}
}
#pragma warning restore 1591
