/*
 * Three nested state classes run the same refresh sequence for different views of the owning
 * FileSystemViewModel. Each clears a loaded flag on the owner and locks the owner; it then either
 * reports an already completed result or rebuilds a view object on the UI thread and fills it.
 * Each class filters the owner's CacheItem nodes down to one item type: FileEntry12, FileItem or
 * FileEntry2. RefreshItems must run before CompleteRefresh, because the skip flag it sets decides
 * whether CompleteRefresh calls the owner's matching End method.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;




namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemViewModel : System.Windows.DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		private sealed partial class FolderEntryAsyncState
		{
			/// <summary>
			/// Set only on the early-return path of RefreshItems; it stops CompleteRefresh from
			/// calling EndLoadFileState a second time for the same refresh.
			/// </summary>
			bool fileStateSkipped;
			public void RefreshItems()
			{
				Owner.fileStateLoaded = false;
				lock (Owner)
				{
					// The flag was cleared just before the lock, so this branch is taken only if
					// another thread set fileStateLoaded to true in between. In that case the
					// refresh finishes through a CompletedAsyncResult carrying the caller's
					// AsyncState instead of rebuilding the view.
					if (Owner.fileStateLoaded)
					{
						var e_ = new CompletedAsyncResult();
						e_.AsyncState = AsyncState;
						fileStateSkipped = true;
						Owner.EndLoadFileState(e_, Callback);
						return;
					}
					// Dispatcher.Invoke blocks until CreateViewState has run on the UI thread, so
					// the new FileSystemVShellView exists before the properties below are set;
					// every refresh replaces the previous view object.
					UiDispatcher.Invoke(new Action(CreateViewState));
					// MinimumRows and VisibleCount are both set to Generation, but only when
					// MinimumRows differs from it.
					if (!(Owner.customAudioStreamCache.MinimumRows == Generation))
					{
						Owner.customAudioStreamCache.MinimumRows = Generation;
						Owner.customAudioStreamCache.VisibleCount = Generation;
					}
					if (!(Owner.customAudioStreamCache.CurrentPageIndex == Mode))
						Owner.customAudioStreamCache.CurrentPageIndex = Mode;
					// Source must be a CacheItem: otherwise the as cast yields null and reading
					// ExtFolderFileNodes throws NullReferenceException. The query itself is
					// deferred, so nodes are filtered when the view enumerates ItemSource, not
					// here.
					if (FileSystemSyncView.IsInitialized)
						Owner.customAudioStreamCache.ItemSource = (from d in (Owner.Source as CacheItem).ExtFolderFileNodes
																	where IsFolderItem(d)
																	select AsFolderItem(d));
				}
			}
			public void CompleteRefresh(IAsyncResult ar)
			{
				if (!fileStateSkipped) Owner.EndLoadFileState(ar, Callback);
			}
			private void CreateViewState()
			{
				Owner.customAudioStreamCache = new FileSystemVShellView();
			}
			private static bool IsFolderItem(Data.FileSystemVShellDB.FileSystemItem d)
			{
				return d is FileEntry12;
			}
			private static FileEntry12 AsFolderItem(Data.FileSystemVShellDB.FileSystemItem d)
			{
				return d as FileEntry12;
			}
		}
		/// <summary>
		/// Same sequence as FolderEntryAsyncState, but driven by ItemCount and SelectedIndex. It is
		/// tracked by folderEntryStateLoaded and fills a FileListView15 with FileItem nodes.
		/// </summary>
		private sealed class FileAsyncState
		{
			public FileSystemViewModel Owner;
			public int ItemCount;
			public int SelectedIndex;
			public Dispatcher UiDispatcher;
			public AsyncCallback Callback;
			public object AsyncState;
			bool folderEntryStateSkipped;
			public void RefreshItems()
			{
				Owner.folderEntryStateLoaded = false;
				lock (Owner)
				{
					if (Owner.folderEntryStateLoaded)
					{
						var e_ = new CompletedAsyncResult();
						e_.AsyncState = AsyncState;
						folderEntryStateSkipped = true;
						Owner.EndLoadFolderEntryState(e_, Callback);
						return;
					}
					UiDispatcher.Invoke(new Action(CreateViewState));
					if (!(Owner.customVideoStreamCache.MinimumRows == ItemCount))
					{
						Owner.customVideoStreamCache.MinimumRows = ItemCount;
						Owner.customVideoStreamCache.VisibleCount = ItemCount;
					}
					if (!(Owner.customVideoStreamCache.CurrentPageIndex == SelectedIndex))
						Owner.customVideoStreamCache.CurrentPageIndex = SelectedIndex;
					if (FileSystemSyncView.IsInitialized)
						Owner.customVideoStreamCache.ItemSource = (from d in (Owner.Source as CacheItem).ExtFolderFileNodes
																	where IsFileItem(d)
																	select AsFileItem(d));
				}
			}
			public void CompleteRefresh(IAsyncResult ar)
			{
				if (!folderEntryStateSkipped) Owner.EndLoadFolderEntryState(ar, Callback);
			}
			private void CreateViewState()
			{
				Owner.customVideoStreamCache = new FileListView15();
			}
			private static bool IsFileItem(Data.FileSystemVShellDB.FileSystemItem d)
			{
				return d is Data.FileSystemVShellDB.FileItem;
			}
			private static Data.FileSystemVShellDB.FileItem AsFileItem(Data.FileSystemVShellDB.FileSystemItem d)
			{
				return d as Data.FileSystemVShellDB.FileItem;
			}
		}
		/// <summary>
		/// Same sequence again, tracked by folderStateLoaded and finishing through
		/// EndLoadFolderState; it fills a FileListFilter with FileEntry2 nodes.
		/// </summary>
		private sealed class FolderAsyncState
		{
			public FileSystemViewModel Owner;
			public int ItemCount;
			public int SelectedIndex;
			public Dispatcher UiDispatcher;
			public AsyncCallback Callback;
			public object AsyncState;
			bool folderStateSkipped;
			public void RefreshItems()
			{
				Owner.folderStateLoaded = false;
				lock (Owner)
				{
					if (Owner.folderStateLoaded)
					{
						var e_ = new CompletedAsyncResult();
						e_.AsyncState = AsyncState;
						folderStateSkipped = true;
						Owner.EndLoadFolderState(e_, Callback);
						return;
					}
					UiDispatcher.Invoke(new Action(CreateViewState));
					if (!(Owner.eMailCache.MinimumRows == ItemCount))
					{
						Owner.eMailCache.MinimumRows = ItemCount;
						Owner.eMailCache.VisibleCount = ItemCount;
					}
					if (!(Owner.eMailCache.CurrentPageIndex == SelectedIndex))
						Owner.eMailCache.CurrentPageIndex = SelectedIndex;
					if (FileSystemSyncView.IsInitialized)
						Owner.eMailCache.ItemSource = (from d in (Owner.Source as CacheItem).ExtFolderFileNodes
													  where IsShareItem(d)
													  select AsShareItem(d));
				}
			}
			public void CompleteRefresh(IAsyncResult ar)
			{
				if (!folderStateSkipped) Owner.EndLoadFolderState(ar, Callback);
			}
			private void CreateViewState()
			{
				Owner.eMailCache = new FileListFilter();
			}
			private static bool IsShareItem(Data.FileSystemVShellDB.FileSystemItem d)
			{
				return d is FileEntry2;
			}
			private static FileEntry2 AsShareItem(Data.FileSystemVShellDB.FileSystemItem d)
			{
				return d as FileEntry2;
			}
		}
	}
}
