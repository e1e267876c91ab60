using System.Collections.Generic;
using System.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	public partial class Folder
	{
		/// <summary>
		/// The categories the folder carries, as the shell's plug-in callback looks them up (by the category's
		/// name, walking up the folders): its backup stores (FileBackupStores) as one "Backup_Folders" category,
		/// one store group per backup domain, whose origin is this folder (the folder the stores back up). A
		/// folder without backup stores carries none. Read from the rows each time (our choice: no other
		/// category of a folder is kept anywhere).
		/// </summary>
		public List<FolderCategory> FolderCategories
		{
			get
			{
				List<FolderCategory> categories = new List<FolderCategory>();
				List<FileBackupStore2> stores = FileBackupStores.ToList();
				if (stores.Count == 0)
					return categories;
				FolderCategory backups = new FolderCategory();
				backups._The_categories = new CategoryDefinition { Name = "Backup_Folders" };
				foreach (var domain in stores.GroupBy(d => d.DomainId))
				{
					BackupStoreGroup group = new BackupStoreGroup();
					group.Origin = new BackupStoreOrigin();
					group.Origin.Locations.Add(this);
					foreach (FileBackupStore2 store in domain)
					{
						// The callback takes the enabled records (RecordBase.IsEnabled): a store is enabled
						// while its row is active (IsStoreActive, which the rows map as IsDefault).
						store.IsEnabled = store.IsDefault;
						store.CategoryGroup = group;
						group.Records.Add(store);
					}
					backups.StoreGroups.Add(group);
				}
				categories.Add(backups);
				return categories;
			}
		}
	}
}
