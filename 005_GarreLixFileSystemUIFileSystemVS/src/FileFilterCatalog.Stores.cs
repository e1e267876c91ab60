using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The catalog's callbacks for the context's record sets (the stores its constructor makes and
	/// AttachDataContextHandlers hooks up), in the shape of the catalog's other store callbacks
	/// (OnFolderDataChanged, OnFolderItemsReset): a set's loaded records that are the catalog's own
	/// (ItemContainer) reach it on the interface thread, the unpinned ones as new items (AddItems), the
	/// pinned ones as changes of the items shown (NotifyItemsChanged); the callbacks that get the list by
	/// reference before a change leave it as it is, as OnFolderItemsReset does.
	/// </summary>
	public partial class FileFilterCatalog
	{
		void OnRecordsChanged(RecordBase sender, List<RecordBase> result, string NodeName) { OnStoreLoaded(sender, result, NodeName); }
		void OnFilesChanged(RecordBase sender, List<RecordBase> result, string NodeName) { OnStoreLoaded(sender, result, NodeName); }
		void OnFoldersChanged(RecordBase sender, List<RecordBase> result, string NodeName) { OnStoreLoaded(sender, result, NodeName); }
		void OnLinksChanged(RecordBase sender, List<RecordBase> result, string NodeName) { OnStoreLoaded(sender, result, NodeName); }
		void OnLinkEntriesChanged(RecordBase sender, List<RecordBase> result, string NodeName) { OnStoreLoaded(sender, result, NodeName); }
		void OnEntriesChanged(RecordBase sender, List<RecordBase> result, string NodeName) { OnStoreLoaded(sender, result, NodeName); }
		void OnEntryItemsChanged(RecordBase sender, List<RecordBase> result, string NodeName) { OnStoreLoaded(sender, result, NodeName); }
		void OnFolderItemsChanged(RecordBase sender, List<RecordBase> result, string NodeName) { OnStoreLoaded(sender, result, NodeName); }
		void OnFileItemsChanged(RecordBase sender, List<RecordBase> result, string NodeName) { OnStoreLoaded(sender, result, NodeName); }
		void OnFilePermissionsChanged(RecordBase sender, List<RecordBase> result, string NodeName) { OnStoreLoaded(sender, result, NodeName); }

		void OnLinksChanging(RecordBase sender, ref List<RecordBase> result, string NodeName) { }
		void OnEntriesChanging(RecordBase sender, ref List<RecordBase> result, string NodeName) { }
		void OnFolderItemsChanging(RecordBase sender, ref List<RecordBase> result, string NodeName) { }
		void OnFilePermissionsChanging(RecordBase sender, ref List<RecordBase> result, string NodeName) { }

		void OnStoreLoaded(RecordBase sender, List<RecordBase> result, string NodeName)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new FolderStore(OnStoreLoaded), new object[] { sender, result, NodeName });
				return;
			}
			List<FileSystemDataSource> items = new List<FileSystemDataSource>();
			foreach (ItemContainer container in result.OfType<ItemContainer>().Where(x => !((RecordBase)(object)x).IsPinned))
				items.Add(new FileSystemDataSource(container));
			if (items.Count > 0)
			{
				AddItems(items.ToArray());
				items.Clear();
			}
			foreach (ItemContainer container in result.OfType<ItemContainer>().Where(x => ((RecordBase)(object)x).IsPinned))
			{
				FileSystemDataSource item = new FileSystemDataSource(container);
				item.IsModified = true;
				FileSystemDataSource.IsRefreshing = true;
				items.Add(item);
			}
			if (items.Count > 0) NotifyItemsChanged(items.ToArray());
		}
	}
}
