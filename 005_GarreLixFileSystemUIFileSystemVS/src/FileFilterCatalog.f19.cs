using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileFilterCatalog
	{
		/// <summary>
		/// The folder item of a key, as the folder link view model (FolderLinkViewModel.FolderAccountNode)
		/// finds it through the hub: the record the catalog's source of the current layout finds by the key,
		/// under the one item a title has (itemCache2, as the pages share pinned records), in the shape of
		/// AudioColumns' FindItem12. Null when no record has the key.
		/// </summary>
		public FileSystemDataSource FindItem13(string key)
		{
			ColumnFilterBase query;
			if (!FileSystemSyncView.IsInitialized) query = FileSource;
			else query = FolderSource;
			if (query == null) return null;
			FileRecord18 record = query.GetFilterTerm(key);
			if (record == null) return null;
			FileSystemDataSource item;
			if (itemCache2.TryGetValue(record.Title.ToString(), out item)) item.Data = record;
			else
			{
				item = new FileSystemDataSource(record);
				itemCache2.Add(record.Title.ToString(), item);
			}
			item.Context = query;
			return item;
		}
	}
}
