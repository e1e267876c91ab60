using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileFilterCatalog
	{
		/// <summary>
		/// The folder item of the record under key (FileItemView.CurrentPage looks its folder page up by its
		/// Description), as the page loads make their items: the record the current source finds under the key,
		/// a pinned one's item kept by its title. Null when the source has no such record. The column node lookup
		/// of IPagedDocument is FindItem's explicit form.
		/// </summary>
		public FileSystemDataSource FindItem(string key)
		{
			FileRecord18 record = FileSystemSyncView.IsInitialized ? FolderSource.GetFilterTerm(key) : FileSource.GetFilterTerm(key);
			if (record == null)
				return null;
			FileSystemDataSource item;
			if (record.IsPinned == true)
			{
				if (itemCache2.TryGetValue(record.Title.ToString(), out item)) item.Data = record;
				else itemCache2.Add(record.Title.ToString(), item = new FileSystemDataSource(record));
			}
			else
				item = new FileSystemDataSource(record);
			if (!FileSystemSyncView.IsInitialized) item.Source = FileSource;
			else item.Source = FolderSource;
			return item;
		}

		/// <summary>
		/// The folder items (FileSystemDataSource and its binders) find their record by key through the
		/// catalog's filter under these names; it is GetFilterTerm.
		/// </summary>
		public abstract partial class ColumnFilterBase
		{
			public FileRecord18 LoadRecord(string key) { return GetFilterTerm(key); }
			public FileRecord18 LoadFileRecord(string key) { return GetFilterTerm(key); }
			public FileRecord18 FindRecord(string key) { return GetFilterTerm(key); }
		}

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
