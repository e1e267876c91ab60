#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System;
	using System.Linq;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Threading;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;

	public partial class FileSystemViewModel : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged {

		private sealed partial class CacheRefreshOperation {
			private static FileRecord23 CastToRootEntry(Data.FileSystemVShellDB.FileSystemItem d) => d as FileRecord23;
		}

		private sealed class FolderLoadContext {
			public FileSystemViewModel Owner;
			public int Generation;
			public int Mode;
			public Dispatcher UiDispatcher;
			public AsyncCallback Callback;
			public object CallbackState;

			bool settingsSkipped;
			public void RefreshFolders()
			{
				CompletedAsyncResult result;
				Owner.settingsRefreshed = false;
				lock(Owner)
				{
					if (Owner.settingsRefreshed) {
						result = new CompletedAsyncResult();
						result.AsyncState = CallbackState;
						settingsSkipped = true;
						Owner.EndLoadSettings(result, Callback);
						return;
					}
					UiDispatcher.Invoke(new Action(ResetFolderModel));
					if (Owner.customAppDataCache.Offset != Generation)
					{
						Owner.customAppDataCache.Offset = Generation;
						Owner.customAppDataCache.WindowSize = Generation;
					}
					if (Owner.customAppDataCache.CurrentPageIndex != Mode) Owner.customAppDataCache.CurrentPageIndex = Mode;
					if (!FileSystemSyncView.IsInitialized) return;
					Owner.customAppDataCache.DataItems =
						(Owner.Source as CacheItem).ExtFolderFileNodes.Where(IsFolderEntry).Select(AsFolderEntry);
				}
			}
			public void EndRefreshFolders(IAsyncResult ar) { if (!settingsSkipped) Owner.EndLoadSettings(ar, Callback); }

			private void ResetFolderModel()
			{
				Owner.customAppDataCache = new FileListView4();
			}

			private static bool IsFolderEntry(Data.FileSystemVShellDB.FileSystemItem d) => d is FileEntry5;
			private static FileEntry5 AsFolderEntry(Data.FileSystemVShellDB.FileSystemItem d) => d as FileEntry5;
		}

		private sealed class CountsRefreshOperation {
			public FileSystemViewModel Owner;
			public int Generation;
			public int Mode;
			public Dispatcher UiDispatcher;
			public AsyncCallback Callback;
			public object CallbackState;

			bool countsSkipped;
			public void RefreshFiles()
			{
				CompletedAsyncResult result;
				Owner.countsRefreshed = false;
				lock(Owner)
				{
					if (Owner.countsRefreshed) {
						result = new CompletedAsyncResult();
						result.AsyncState = CallbackState;
						countsSkipped = true;
						Owner.EndLoadCounts(result, Callback);
						return;
					}
					UiDispatcher.Invoke(new Action(ResetFileModel));
					if (Owner.countsCache.PageIndex != Generation)
					{
						Owner.countsCache.PageIndex = Generation;
						Owner.countsCache.PageGap = Generation;
					}
					if (Owner.countsCache.CurrentPageIndex != Mode) Owner.countsCache.CurrentPageIndex = Mode;
					if (!FileSystemSyncView.IsInitialized) return;
					Owner.countsCache.SourceRecords =
						(Owner.Source as CacheItem).ExtFolderFileNodes.Where(IsFileEntry).Select(AsFileEntry);
				}
			}
			public void EndRefreshFiles(IAsyncResult ar) { if (!countsSkipped) Owner.EndLoadCounts(ar, Callback); }

			private void ResetFileModel()
			{
				Owner.countsCache = new FileListView13();
			}

			private static bool IsFileEntry(Data.FileSystemVShellDB.FileSystemItem d) => d is Data.FileSystemVShellDB.FileEntry4;
			private static Data.FileSystemVShellDB.FileEntry4 AsFileEntry(Data.FileSystemVShellDB.FileSystemItem d) => d as Data.FileSystemVShellDB.FileEntry4;
		}

		private sealed class LinkLoadContext {
			public FileSystemViewModel Owner;
			public int Generation;
			public int Mode;
			public Dispatcher UiDispatcher;
			public AsyncCallback Callback;
			public object CallbackState;

			bool recordsSkipped;
			public void RefreshLinks()
			{
				CompletedAsyncResult result;
				Owner.recordsRefreshed = false;
				lock(Owner)
				{
					if (Owner.recordsRefreshed) {
						result = new CompletedAsyncResult();
						result.AsyncState = CallbackState;
						recordsSkipped = true;
						Owner.EndLoadRecords(result, Callback);
						return;
					}
					UiDispatcher.Invoke(new Action(ResetLinkModel));
					if (Owner.extFileWebUrls.Offset != Generation)
					{
						Owner.extFileWebUrls.Offset = Generation;
						Owner.extFileWebUrls.WindowSize = Generation;
					}
					if (Owner.extFileWebUrls.TakeCount != Mode) Owner.extFileWebUrls.TakeCount = Mode;
					if (!FileSystemSyncView.IsInitialized) return;
					Owner.extFileWebUrls.DataItems =
						(Owner.Source as CacheItem).ExtFolderFileNodes.Where(IsLinkEntry).Select(AsLinkEntry);
				}
			}
			public void EndRefreshLinks(IAsyncResult ar) { if (!recordsSkipped) Owner.EndLoadRecords(ar, Callback); }

			private void ResetLinkModel()
			{
				Owner.extFileWebUrls = new FileListControl();
			}

			private static bool IsLinkEntry(Data.FileSystemVShellDB.FileSystemItem d) => d is FileRecord7;
			private static FileRecord7 AsLinkEntry(Data.FileSystemVShellDB.FileSystemItem d) => d as FileRecord7;
		}

		private sealed class DriveLoadContext {
			public FileSystemViewModel Owner;
			public int Generation;
			public int Mode;
			public Dispatcher UiDispatcher;
			public AsyncCallback Callback;
			public object CallbackState;

			bool summarySkipped;
			public void RefreshDrives()
			{
				CompletedAsyncResult result;
				Owner.summaryRefreshed = false;
				lock(Owner)
				{
					if (Owner.summaryRefreshed) {
						result = new CompletedAsyncResult();
						result.AsyncState = CallbackState;
						summarySkipped = true;
						Owner.EndLoadSummary(result, Callback);
						return;
					}
					UiDispatcher.Invoke(new Action(ResetDriveModel));
					if (Owner.extFileWebUrlIEs.CurrentPageIndex5 != Generation)
					{
						Owner.extFileWebUrlIEs.CurrentPageIndex5 = Generation;
						Owner.extFileWebUrlIEs.MinPages = Generation;
					}
					if (Owner.extFileWebUrlIEs.CurrentPageIndex != Mode) Owner.extFileWebUrlIEs.CurrentPageIndex = Mode;
					if (!FileSystemSyncView.IsInitialized) return;
					Owner.extFileWebUrlIEs.FileEntries =
						(Owner.Source as CacheItem).ExtFolderFileNodes.Where(IsDriveEntry).Select(AsDriveEntry);
				}
			}
			public void EndRefreshDrives(IAsyncResult ar) { if (!summarySkipped) Owner.EndLoadSummary(ar, Callback); }

			private void ResetDriveModel()
			{
				Owner.extFileWebUrlIEs = new FileListView8();
			}

			private static bool IsDriveEntry(Data.FileSystemVShellDB.FileSystemItem d) => d is FileRecord13;
			private static FileRecord13 AsDriveEntry(Data.FileSystemVShellDB.FileSystemItem d) => d as FileRecord13;
		}

		private sealed class ArchiveLoadContext {
			public FileSystemViewModel Owner;
			public int Generation;
			public int Mode;
			public Dispatcher UiDispatcher;
			public AsyncCallback Callback;
			public object CallbackState;

			bool detailSkipped;
			public void RefreshArchives()
			{
				CompletedAsyncResult result;
				Owner.detailRefreshed = false;
				lock(Owner)
				{
					if (Owner.detailRefreshed) {
						result = new CompletedAsyncResult();
						result.AsyncState = CallbackState;
						detailSkipped = true;
						Owner.EndLoadDetail(result, Callback);
						return;
					}
					UiDispatcher.Invoke(new Action(ResetArchiveModel));
					if (Owner.detailCache.Offset != Generation)
					{
						Owner.detailCache.Offset = Generation;
						Owner.detailCache.WindowSize = Generation;
					}
					if (Owner.detailCache.CurrentPageIndex != Mode) Owner.detailCache.CurrentPageIndex = Mode;
					if (!FileSystemSyncView.IsInitialized) return;
					Owner.detailCache.DataItems =
						(Owner.Source as CacheItem).ExtFolderFileNodes.Where(IsArchiveEntry).Select(AsArchiveEntry);
				}
			}
			public void EndRefreshArchives(IAsyncResult ar) { if (!detailSkipped) Owner.EndLoadDetail(ar, Callback); }

			private void ResetArchiveModel()
			{
				Owner.detailCache = new FileListView12();
			}

			private static bool IsArchiveEntry(Data.FileSystemVShellDB.FileSystemItem d) => d is FileEntry15;
			private static FileEntry15 AsArchiveEntry(Data.FileSystemVShellDB.FileSystemItem d) => d as FileEntry15;
		}

		private sealed class HistoryRefreshOperation {
			public FileSystemViewModel Owner;
			public int Generation;
			public int Mode;
			public Dispatcher UiDispatcher;
			public AsyncCallback Callback;
			public object CallbackState;

			bool historySkipped;
			public void RefreshImages()
			{
				CompletedAsyncResult result;
				Owner.historyRefreshed = false;
				lock(Owner)
				{
					if (Owner.historyRefreshed) {
						result = new CompletedAsyncResult();
						result.AsyncState = CallbackState;
						historySkipped = true;
						Owner.EndLoadHistory(result, Callback);
						return;
					}
					UiDispatcher.Invoke(new Action(ResetImageModel));
					if (Owner.extFileVectorGraphics.Offset != Generation)
					{
						Owner.extFileVectorGraphics.Offset = Generation;
						Owner.extFileVectorGraphics.WindowSize = Generation;
					}
					if (Owner.extFileVectorGraphics.CurrentPageIndex != Mode) Owner.extFileVectorGraphics.CurrentPageIndex = Mode;
					if (!FileSystemSyncView.IsInitialized) return;
					Owner.extFileVectorGraphics.DataItems =
						(Owner.Source as CacheItem).ExtFolderFileNodes.Where(IsImageEntry).Select(AsImageEntry);
				}
			}
			public void EndRefreshImages(IAsyncResult ar) { if (!historySkipped) Owner.EndLoadHistory(ar, Callback); }

			private void ResetImageModel()
			{
				Owner.extFileVectorGraphics = new FileListView7();
			}

			private static bool IsImageEntry(Data.FileSystemVShellDB.FileSystemItem d) => d is Data.FileSystemVShellDB.FileEntry3;
			private static Data.FileSystemVShellDB.FileEntry3 AsImageEntry(Data.FileSystemVShellDB.FileSystemItem d) => d as Data.FileSystemVShellDB.FileEntry3;
		}

		private sealed class DocumentLoadContext {
			public FileSystemViewModel Owner;
			public int Generation;
			public int Mode;
			public Dispatcher UiDispatcher;
			public AsyncCallback Callback;
			public object CallbackState;

			bool statusSkipped;
			public void RefreshDocuments()
			{
				CompletedAsyncResult result;
				Owner.statusRefreshed = false;
				lock(Owner)
				{
					if (Owner.statusRefreshed) {
						result = new CompletedAsyncResult();
						result.AsyncState = CallbackState;
						statusSkipped = true;
						Owner.EndLoadStatus(result, Callback);
						return;
					}
					UiDispatcher.Invoke(new Action(ResetDocumentModel));
					if (Owner.audioStreamCache.Offset != Generation)
					{
						Owner.audioStreamCache.Offset = Generation;
						Owner.audioStreamCache.WindowSize = Generation;
					}
					if (Owner.audioStreamCache.CurrentPageIndex != Mode) Owner.audioStreamCache.CurrentPageIndex = Mode;
					if (!FileSystemSyncView.IsInitialized) return;
					Owner.audioStreamCache.DataItems =
						(Owner.Source as CacheItem).ExtFolderFileNodes.Where(IsDocumentEntry).Select(AsDocumentEntry);
				}
			}
			public void EndRefreshDocuments(IAsyncResult ar) { if (!statusSkipped) Owner.EndLoadStatus(ar, Callback); }

			private void ResetDocumentModel()
			{
				Owner.audioStreamCache = new FileListView();
			}

			private static bool IsDocumentEntry(Data.FileSystemVShellDB.FileSystemItem d) => d is AudioRecord;
			private static AudioRecord AsDocumentEntry(Data.FileSystemVShellDB.FileSystemItem d) => d as AudioRecord;
		}

		private sealed class MediaLoadContext {
			public FileSystemViewModel Owner;
			public int Generation;
			public int Mode;
			public Dispatcher UiDispatcher;
			public AsyncCallback Callback;
			public object CallbackState;

			bool pageStateSkipped;
			public void RefreshMedia()
			{
				CompletedAsyncResult result;
				Owner.pageStateLoaded = false;
				lock(Owner)
				{
					if (Owner.pageStateLoaded) {
						result = new CompletedAsyncResult();
						result.AsyncState = CallbackState;
						pageStateSkipped = true;
						Owner.EndLoadPageState(result, Callback);
						return;
					}
					UiDispatcher.Invoke(new Action(ResetMediaModel));
					if (Owner.auditCache.Offset != Generation)
					{
						Owner.auditCache.Offset = Generation;
						Owner.auditCache.WindowSize = Generation;
					}
					if (Owner.auditCache.CurrentPageIndex != Mode) Owner.auditCache.CurrentPageIndex = Mode;
					if (!FileSystemSyncView.IsInitialized) return;
					Owner.auditCache.DataItems =
						(Owner.Source as CacheItem).ExtFolderFileNodes.Where(IsMediaEntry).Select(AsMediaEntry);
				}
			}
			public void EndRefreshMedia(IAsyncResult ar) { if (!pageStateSkipped) Owner.EndLoadPageState(ar, Callback); }

			private void ResetMediaModel()
			{
				Owner.auditCache = new FileListView6();
			}

			private static bool IsMediaEntry(Data.FileSystemVShellDB.FileSystemItem d) => d is Data.FileSystemVShellDB.FileEntry10;
			private static Data.FileSystemVShellDB.FileEntry10 AsMediaEntry(Data.FileSystemVShellDB.FileSystemItem d) => d as Data.FileSystemVShellDB.FileEntry10;
		}

		private sealed partial class FolderEntryAsyncState {
			public FileSystemViewModel Owner;
			public int Generation;
			public int Mode;
			public Dispatcher UiDispatcher;
			public AsyncCallback Callback;
			public object AsyncState;
		}

	}
}
#pragma warning restore 1591
