namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;

	/// <summary>
	/// The folder's links and backup stores in the form FileSystemDataSource pages them once the hub is
	/// initialized. FolderLinks: the folder's FolderLink rows that are FileFilterOption rows (NumberedRows), so
	/// that the link view's edits reach the folder's own set; null empties the set, as the data source's Discard
	/// hands it. FileBackupStores: the stores as the legacy store view reads them (ItemTag), held in memory and
	/// filled from the folder's own store rows while the list is empty or marked modified
	/// (IsFileBackupStoresModified, which the data source sets to load it again); null, as the data source's
	/// Discard hands it, empties the list and the folder's store set so that both load again. The columns are those
	/// ActiveRecord's list pairs: StoreID = StoreId, IsStoreActive = IsDefault, RootName = StoreKind. Edits of the
	/// list are not written back to the store rows.
	/// </summary>
	public partial class ItemContainer
	{
		public new EntitySet<FileFilterOption> FolderLinks { get { return NumberedRows.Of<FolderLink, FileFilterOption>(base.FolderLinks); } set { if (value == null) base.FolderLinks = null; else base.FolderLinks.Assign(value); } }

		private EntitySet<ItemTag> storeTags = new EntitySet<ItemTag>();

		public new EntitySet<ItemTag> FileBackupStores
		{
			get
			{
				if (FileBackupStoresStale || storeTags.Count == 0)
				{
					storeTags.Clear();
					foreach (FileBackupStore2 store in base.FileBackupStores)
						storeTags.Add(new ItemTag { _1422317499 = store.StoreId, _975546977 = store.IsDefault, __1554702445 = store.StoreKind, BackupFolders = this });
				}
				return storeTags;
			}
			set
			{
				if (value == null)
				{
					storeTags.Clear();
					base.FileBackupStores = null;
				}
				else
					storeTags.Assign(value);
			}
		}
	}
}
