/*
 * Keeps four lazily built paged views (auditCache, customAudioStreamCache, customVideoStreamCache,
 * eMailCache), each fed from the ExtFolderFileNodes of the CacheItem behind Source and narrowed to
 * a single entry type. Each view can be loaded synchronously or through a Begin/End pair. The
 * Begin method hands the work to a context object on a background delegate. The End method records
 * a loaded flag and marshals onto the dispatcher that Begin stored in the shared dispatcher field.
 * Siblings gathers documents from every related collection, and Filters builds and caches the
 * table definitions once.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	public partial class FileSystemViewModel : System.Windows.DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Brings auditCache in line with the requested page count and index, then reloads it;
		/// without Refresh, an existing cache is left untouched.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		public void UpdatePageState(int visiblePageCount, int pageIndex, bool Refresh)
		{
			// An existing cache is only rebuilt on request, so repeated calls with Refresh false
			// cost nothing after the first.
			if (!Refresh && auditCache != null)
				return;
			if (auditCache == null)
				auditCache = new FileListView6();
			// The page count drives two settings, VisiblePageCount and PageWindowSize, and both
			// change together. For example, a cache at 10 asked for 20 ends with both set to 20; a
			// cache already at 20 keeps both as they are.
			if (auditCache.VisiblePageCount != visiblePageCount)
			{
				auditCache.VisiblePageCount = visiblePageCount;
				auditCache.PageWindowSize = visiblePageCount;
			}
			if (auditCache.CurrentPageIndex != pageIndex)
				auditCache.CurrentPageIndex = pageIndex;
			// The item source is only attached once FileSystemSyncView is initialized; before that
			// the view reloads with whatever source it already has. Here Source must be a
			// CacheItem, or the cast yields null and the member access throws.
			if (FileSystemSyncView.IsInitialized)
			{
				auditCache.ItemsSource = (Source as Data.FileSystemVShellDB.CacheItem).ExtFolderFileNodes.OfType<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10>();
			}
			auditCache.Reload();
		}

		/// <summary>
		/// Uses the current folder's page count and index when Page and its CurrentFolder exist,
		/// and otherwise falls back to the fixed values 20 and 50.
		/// </summary>
		public System.IAsyncResult BeginLoadPageState(System.Windows.Threading.Dispatcher uiDispatcher, System.AsyncCallback callback, object state)
		{
			if (Page != null && Page.CurrentFolder != null)
				return BeginLoadPageState(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false, uiDispatcher, callback, state);
			return BeginLoadPageState(20, 50, false, uiDispatcher, callback, state);
		}

		/// <summary>
		/// Bundles the parameters, dispatcher, callback and caller state into a MediaLoadContext
		/// that owns the background step. The page count is stored as Generation and the index as
		/// Mode.
		/// </summary>
		public System.IAsyncResult BeginLoadPageState(int visiblePageCount, int pageIndex, bool Refresh, System.Windows.Threading.Dispatcher uiDispatcher, System.AsyncCallback callback, object state)
		{
			MediaLoadContext context = new MediaLoadContext();
			context.Generation = visiblePageCount;
			context.Mode = pageIndex;
			context.UiDispatcher = uiDispatcher;
			context.Callback = callback;
			context.CallbackState = state;
			context.Owner = this;
			// When the cache already exists and no refresh is asked for, nothing is loaded. The
			// caller's callback runs at once on the calling thread with a CompletedAsyncResult
			// carrying its state, and the method returns null instead of a pending result.
			if (!Refresh && auditCache != null)
			{
				if (context.Callback != null)
				{
					CompletedAsyncResult completed = new CompletedAsyncResult();
					completed.AsyncState = context.CallbackState;
					context.Callback(completed);
				}
				return null;
			}
			// The dispatcher field is shared by all four Begin methods, and the End methods
			// marshal through whichever dispatcher was stored last, so Begin must run before its
			// End.
			dispatcher = context.UiDispatcher;
			// Delegate BeginInvoke runs context.RefreshMedia asynchronously, and
			// context.EndRefreshMedia becomes the completion callback, with the caller's state
			// passed as the async state.
			System.Action work = new System.Action(context.RefreshMedia);
			return work.BeginInvoke(new System.AsyncCallback(context.EndRefreshMedia), context.CallbackState);
		}

		/// <summary>
		/// Sets pageStateLoaded before any thread check. When called off the UI thread, it
		/// re-invokes itself synchronously through the stored dispatcher with the same arguments,
		/// so the reload and the callback only run on the dispatcher's thread.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		public void EndLoadPageState(System.IAsyncResult result, System.AsyncCallback callback)
		{
			pageStateLoaded = true;
			if (!dispatcher.CheckAccess())
			{
				dispatcher.Invoke(new AsyncInvoker(EndLoadPageState), new object[] { result, callback });
			}
			else
			{
				auditCache.Reload();
				if (callback != null)
					callback(result);
			}
		}

		/// <summary>
		/// Reading this property triggers a synchronous load the first time, so the first access
		/// may reload from Source.
		/// </summary>
		public FileSystemVShellView ExtFileCustomAudioStreams
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				if (customAudioStreamCache == null)
					LoadFolderEntryState();
				return customAudioStreamCache;
			}

			// Only null is honoured. Assigning null drops the cache so the next read rebuilds it;
			// any other value is ignored.
			set
			{
				if (value == null)
					customAudioStreamCache = null;
			}
		}

		[System.Diagnostics.DebuggerStepThrough()]
		public void LoadFolderEntryState()
		{
			if (Page != null && Page.CurrentFolder != null)
				LoadFolderEntryState(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false);
			else
				LoadFolderEntryState(20, 50, false);
		}

		/// <summary>
		/// Follows the same steps as UpdatePageState. On this view the page count is written to
		/// MinimumRows and VisibleCount, and CurrentPageIndex is compared before it is set.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		public void LoadFolderEntryState(int visiblePageCount, int pageIndex, bool Refresh)
		{
			if (!Refresh && customAudioStreamCache != null)
				return;
			if (customAudioStreamCache == null)
				customAudioStreamCache = new FileSystemVShellView();
			if (customAudioStreamCache.MinimumRows != visiblePageCount)
			{
				customAudioStreamCache.MinimumRows = visiblePageCount;
				customAudioStreamCache.VisibleCount = visiblePageCount;
			}
			if (customAudioStreamCache.CurrentPageIndex != pageIndex)
				customAudioStreamCache.CurrentPageIndex = pageIndex;
			if (FileSystemSyncView.IsInitialized)
			{
				// Narrows the shared ExtFolderFileNodes to FileEntry12 items; each cached view
				// uses its own entry type over the same source.
				customAudioStreamCache.ItemSource = (Source as Data.FileSystemVShellDB.CacheItem).ExtFolderFileNodes.OfType<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>();
			}
			customAudioStreamCache.Reload();
		}

		public System.IAsyncResult BeginLoadFolderEntryState(System.Windows.Threading.Dispatcher uiDispatcher, System.AsyncCallback callback, object state)
		{
			if (Page != null && Page.CurrentFolder != null)
				return BeginLoadFolderEntryState(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false, uiDispatcher, callback, state);
			return BeginLoadFolderEntryState(20, 50, false, uiDispatcher, callback, state);
		}

		/// <summary>
		/// Same shortcut and background path as BeginLoadPageState, using FolderEntryAsyncState
		/// with RefreshItems as the work and CompleteRefresh as the completion.
		/// </summary>
		public System.IAsyncResult BeginLoadFolderEntryState(int visiblePageCount, int pageIndex, bool Refresh, System.Windows.Threading.Dispatcher uiDispatcher, System.AsyncCallback callback, object state)
		{
			FolderEntryAsyncState context = new FolderEntryAsyncState();
			context.Generation = visiblePageCount;
			context.Mode = pageIndex;
			context.UiDispatcher = uiDispatcher;
			context.Callback = callback;
			context.AsyncState = state;
			context.Owner = this;
			if (!Refresh && customAudioStreamCache != null)
			{
				if (context.Callback != null)
				{
					CompletedAsyncResult completed = new CompletedAsyncResult();
					completed.AsyncState = context.AsyncState;
					context.Callback(completed);
				}
				return null;
			}
			dispatcher = context.UiDispatcher;
			System.Action work = new System.Action(context.RefreshItems);
			return work.BeginInvoke(new System.AsyncCallback(context.CompleteRefresh), context.AsyncState);
		}

		/// <summary>
		/// Sets fileStateLoaded and, once on the dispatcher thread, reloads customAudioStreamCache
		/// before invoking the callback.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		public void EndLoadFileState(System.IAsyncResult result, System.AsyncCallback callback)
		{
			fileStateLoaded = true;
			if (!dispatcher.CheckAccess())
			{
				dispatcher.Invoke(new AsyncInvoker(EndLoadFileState), new object[] { result, callback });
			}
			else
			{
				customAudioStreamCache.Reload();
				if (callback != null)
					callback(result);
			}
		}

		/// <summary>
		/// Lazily loads through LoadFileState on first read; a null assignment clears it for
		/// rebuilding.
		/// </summary>
		public FileListView15 ExtFileCustomVideoStreams
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				if (customVideoStreamCache == null)
					LoadFileState();
				return customVideoStreamCache;
			}

			set
			{
				if (value == null)
					customVideoStreamCache = null;
			}
		}

		[System.Diagnostics.DebuggerStepThrough()]
		public void LoadFileState()
		{
			if (Page != null && Page.CurrentFolder != null)
				LoadFileState(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false);
			else
				LoadFileState(20, 50, false);
		}

		/// <summary>
		/// Page count goes to VisiblePageCount and PageWindowSize together, and the source is
		/// narrowed to FileItem entries when FileSystemSyncView is initialized.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		public void LoadFileState(int visiblePageCount, int pageIndex, bool Refresh)
		{
			if (!Refresh && customVideoStreamCache != null)
				return;
			if (customVideoStreamCache == null)
				customVideoStreamCache = new FileListView15();
			if (customVideoStreamCache.VisiblePageCount != visiblePageCount)
			{
				customVideoStreamCache.VisiblePageCount = visiblePageCount;
				customVideoStreamCache.PageWindowSize = visiblePageCount;
			}
			if (customVideoStreamCache.CurrentPageIndex != pageIndex)
				customVideoStreamCache.CurrentPageIndex = pageIndex;
			if (FileSystemSyncView.IsInitialized)
			{
				customVideoStreamCache.ItemsSource = (Source as Data.FileSystemVShellDB.CacheItem).ExtFolderFileNodes.OfType<GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem>();
			}
			customVideoStreamCache.Reload();
		}

		public System.IAsyncResult BeginLoadFileState(System.Windows.Threading.Dispatcher uiDispatcher, System.AsyncCallback callback, object state)
		{
			if (Page != null && Page.CurrentFolder != null)
				return BeginLoadFileState(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false, uiDispatcher, callback, state);
			return BeginLoadFileState(20, 50, false, uiDispatcher, callback, state);
		}

		/// <summary>
		/// Unlike the two Begin methods above, the context here stores the page count as ItemCount
		/// and the index as SelectedIndex.
		/// </summary>
		public System.IAsyncResult BeginLoadFileState(int visiblePageCount, int pageIndex, bool Refresh, System.Windows.Threading.Dispatcher uiDispatcher, System.AsyncCallback callback, object state)
		{
			FileAsyncState context = new FileAsyncState();
			context.ItemCount = visiblePageCount;
			context.SelectedIndex = pageIndex;
			context.UiDispatcher = uiDispatcher;
			context.Callback = callback;
			context.AsyncState = state;
			context.Owner = this;
			if (!Refresh && customVideoStreamCache != null)
			{
				if (context.Callback != null)
				{
					CompletedAsyncResult completed = new CompletedAsyncResult();
					completed.AsyncState = context.AsyncState;
					context.Callback(completed);
				}
				return null;
			}
			dispatcher = context.UiDispatcher;
			System.Action work = new System.Action(context.RefreshItems);
			return work.BeginInvoke(new System.AsyncCallback(context.CompleteRefresh), context.AsyncState);
		}

		/// <summary>
		/// Sets folderEntryStateLoaded and, on the dispatcher thread, reloads
		/// customVideoStreamCache before calling back.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		public void EndLoadFolderEntryState(System.IAsyncResult result, System.AsyncCallback callback)
		{
			folderEntryStateLoaded = true;
			if (!dispatcher.CheckAccess())
			{
				dispatcher.Invoke(new AsyncInvoker(EndLoadFolderEntryState), new object[] { result, callback });
			}
			else
			{
				customVideoStreamCache.Reload();
				if (callback != null)
					callback(result);
			}
		}

		/// <summary>
		/// Built on first read by LoadFolderState; setting it to null forces a rebuild on the next
		/// read.
		/// </summary>
		public FileListFilter ExtFileEMails
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				if (eMailCache == null)
					LoadFolderState();
				return eMailCache;
			}

			set
			{
				if (value == null)
					eMailCache = null;
			}
		}

		[System.Diagnostics.DebuggerStepThrough()]
		public void LoadFolderState()
		{
			if (Page != null && Page.CurrentFolder != null)
				LoadFolderState(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false);
			else
				LoadFolderState(20, 50, false);
		}

		[System.Diagnostics.DebuggerStepThrough()]
		public void LoadFolderState(int visiblePageCount, int pageIndex, bool Refresh)
		{
			if (!Refresh && eMailCache != null)
				return;
			if (eMailCache == null)
				eMailCache = new FileListFilter();
			if (eMailCache.VisiblePageCount != visiblePageCount)
			{
				eMailCache.VisiblePageCount = visiblePageCount;
				eMailCache.PageWindowSize = visiblePageCount;
			}
			if (eMailCache.CurrentPageIndex != pageIndex)
				eMailCache.CurrentPageIndex = pageIndex;
			if (FileSystemSyncView.IsInitialized)
			{
				// Narrows the shared node collection to FileEntry2 items for this view.
				eMailCache.ItemsSource = (Source as Data.FileSystemVShellDB.CacheItem).ExtFolderFileNodes.OfType<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2>();
			}
			eMailCache.Reload();
		}

		public System.IAsyncResult BeginLoadFolderState(System.Windows.Threading.Dispatcher uiDispatcher, System.AsyncCallback callback, object state)
		{
			if (Page != null && Page.CurrentFolder != null)
				return BeginLoadFolderState(Page.CurrentFolder.VisiblePageCount, Page.CurrentFolder.CurrentPageIndex, false, uiDispatcher, callback, state);
			return BeginLoadFolderState(20, 50, false, uiDispatcher, callback, state);
		}

		/// <summary>
		/// Uses FolderAsyncState with the same immediate-completion shortcut when eMailCache exists
		/// and Refresh is false.
		/// </summary>
		public System.IAsyncResult BeginLoadFolderState(int visiblePageCount, int pageIndex, bool Refresh, System.Windows.Threading.Dispatcher uiDispatcher, System.AsyncCallback callback, object state)
		{
			FolderAsyncState context = new FolderAsyncState();
			context.ItemCount = visiblePageCount;
			context.SelectedIndex = pageIndex;
			context.UiDispatcher = uiDispatcher;
			context.Callback = callback;
			context.AsyncState = state;
			context.Owner = this;
			if (!Refresh && eMailCache != null)
			{
				if (context.Callback != null)
				{
					CompletedAsyncResult completed = new CompletedAsyncResult();
					completed.AsyncState = context.AsyncState;
					context.Callback(completed);
				}
				return null;
			}
			dispatcher = context.UiDispatcher;
			System.Action work = new System.Action(context.RefreshItems);
			return work.BeginInvoke(new System.AsyncCallback(context.CompleteRefresh), context.AsyncState);
		}

		/// <summary>
		/// Sets folderStateLoaded, then reloads eMailCache and calls back once on the dispatcher
		/// thread.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		public void EndLoadFolderState(System.IAsyncResult result, System.AsyncCallback callback)
		{
			folderStateLoaded = true;
			if (!dispatcher.CheckAccess())
			{
				dispatcher.Invoke(new AsyncInvoker(EndLoadFolderState), new object[] { result, callback });
			}
			else
			{
				eMailCache.Reload();
				if (callback != null)
					callback(result);
			}
		}

		protected IDocumentEntity[] ExtraNodes
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return null;
			}
		}

		public bool IsReadOnly2
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Builds a fresh array on every read by calling GetDocuments on each collection in a fixed
		/// order. The ten base collections come first, then the extension collections, then Files2
		/// and finally Folders.
		/// </summary>
		public IDocumentEntity[] Siblings
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				IPagedDocument[] sources = new IPagedDocument[]
				{
					AccessSecurities,
					ExtAccessSecurities,
					ExtFolderFileNodes,
					FileBackupDomains,
					FileDataFeedAgents,
					FileLinks,
					FolderEntries,
					FolderEntryAccesses,
					FolderEntryNotes,
					FolderLinks
				};
				List<IDocumentEntity> entities = new List<IDocumentEntity>();
				foreach (IPagedDocument source in sources)
					entities.AddRange(source.GetDocuments());
				// The eighteen extension collections are only included while FileSystemSyncView is
				// not initialized. Reading the three lazy properties among them can trigger their
				// synchronous loads.
				if (!FileSystemSyncView.IsInitialized)
				{
					sources = new IPagedDocument[]
					{
						ExtFileApplications,
						ExtFileBrowseables,
						ExtFileImages,
						ExtFileMediaStreams,
						ExtFileMessages,
						ExtFileExecutables,
						ExtFileLibraries,
						ExtFileCustomAppDatas,
						ExtFileMicrosoftOffices,
						ExtFileWebUrls,
						ExtFileWebUrlIEs,
						ExtFileImageExifs,
						ExtFileVectorGraphics,
						ExtFileAudioStreams,
						ExtFileVideoStreams,
						ExtFileCustomAudioStreams,
						ExtFileCustomVideoStreams,
						ExtFileEMails
					};
					foreach (IPagedDocument source in sources)
						entities.AddRange(source.GetDocuments());
				}
				entities.AddRange(Files2.GetDocuments());
				entities.AddRange(Folders.GetDocuments());
				return entities.ToArray();
			}
		}

		/// <summary>
		/// Builds the twelve PageHost definitions on the first read and returns the same cached
		/// array afterwards. Each host gets a kind, a base kind, a table name and an intermediate
		/// flag.
		/// </summary>
		public PageHost[] Filters
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				if (tableDefinitions == null)
				{
					List<PageHost> hosts = new List<PageHost>();
					Action<RecordKind, RecordKind, string, bool> add = (kind, baseKind, name, isIntermediate) =>
					{
						// A host comes from FileSystemSyncView.ViewFactory when one is set,
						// otherwise from a plain PageHost, so the factory seen on the first read
						// decides every cached host.
						PageHost host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
						host.Kind = kind;
						host.BaseKind = baseKind;
						host.Name = name;
						host.IsIntermediate = isIntermediate;
						hosts.Add(host);
					};
					add(RecordKind.Value5, RecordKind.Value5, "AccessSecuritys", false);
					add(RecordKind.Value77, RecordKind.Value5, "Ext_AccessSecuritys", false);
					// Only this entry is marked intermediate. It shares its base kind with Files,
					// and several other entries also have a base kind that differs from their own
					// kind.
					add(RecordKind.Value78, RecordKind.Value38, "Ext_Folder_FileNodes", true);
					add(RecordKind.Value15, RecordKind.Value15, "FileBackupDomains", false);
					add(RecordKind.Value26, RecordKind.Value26, "FileDataFeedAgents", false);
					add(RecordKind.Value34, RecordKind.Value34, "FileLinks", false);
					add(RecordKind.Value47, RecordKind.Value47, "FolderEntrys", false);
					add(RecordKind.Value48, RecordKind.Value48, "FolderEntryAccesss", false);
					add(RecordKind.Value50, RecordKind.Value50, "FolderEntryNotes", false);
					add(RecordKind.Value51, RecordKind.Value51, "FolderLinks", false);
					add(RecordKind.Value74, RecordKind.Value38, "Files", false);
					add(RecordKind.Value82, RecordKind.Value46, "Folders", false);
					tableDefinitions = hosts.ToArray();
				}
				return tableDefinitions;
			}

			// Only null is acted on, by clearing the cached definitions so the next read rebuilds
			// them; non-null values are ignored.
			[System.Diagnostics.DebuggerStepThrough()]
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			set
			{
				if (value == null)
					tableDefinitions = null;
			}
		}
	}
}
#pragma warning restore 1591
