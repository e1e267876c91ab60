namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;

	/// <summary>
	/// The folder's backup stores in the form its data source pages them (005's FileSystemDataSource hands them to
	/// a view typed on ItemDetail, the store row as the current views read it). The list is held in memory and
	/// filled from the folder's own store rows (Files) while it is empty or its loaded flag is cleared, as the
	/// data source clears it to load it again; the columns are those FolderItem pairs: StoreID = StoreId,
	/// IsStoreActive = IsDefault, RootName = StoreKind.
	/// </summary>
	public partial class ActiveRecord
	{
		private EntitySet<ItemDetail> storeRows = new EntitySet<ItemDetail>();

		public EntitySet<ItemDetail> FileBackupStores
		{
			get
			{
				if (!IsFileBackupStoresLoaded || storeRows.Count == 0)
				{
					storeRows.Clear();
					foreach (FileBackupStore store in Files)
						storeRows.Add(new ItemDetail { _1422317499 = store.StoreId, _975546977 = store.IsDefault, __1554702445 = store.StoreKind, BackupFolders = this });
					IsFileBackupStoresLoaded = true;
				}
				return storeRows;
			}
			set { storeRows.Assign(value); }
		}
	}
}
