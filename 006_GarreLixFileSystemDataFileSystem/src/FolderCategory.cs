using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// One category a folder source carries (the shell's plug-in callback reads a source's FolderCategories),
	/// e.g. "Backup_Folders": _The_categories is the category's definition (its Name is the category name),
	/// StoreGroups the store groups filed under it (for Backup_Folders the backup stores, each with its store
	/// records).
	/// </summary>
	public class FolderCategory
	{
		/// <summary>The category this entry files under (read as a CategoryDefinition).</summary>
		public object _The_categories { get; set; }

		public ObservableCollection<BackupStoreGroup> StoreGroups { get; } = new ObservableCollection<BackupStoreGroup>();
	}

	/// <summary>The definition of a folder category.</summary>
	public class CategoryDefinition
	{
		public string Name { get; set; }
	}

	/// <summary>
	/// A group of store records under a category: one backup store, whose Origin holds the folders it backs
	/// up.
	/// </summary>
	public class BackupStoreGroup
	{
		public BackupStoreOrigin Origin { get; set; }

		public ObservableCollection<BackupStoreRecord> Records { get; } = new ObservableCollection<BackupStoreRecord>();
	}

	/// <summary>What a backup store backs up: its source folders (the first is the source domain).</summary>
	public class BackupStoreOrigin
	{
		public List<Folder> Locations { get; } = new List<Folder>();
	}

	/// <summary>
	/// A backup store record of a store group: the group it belongs to (Store) and the folder that holds its
	/// backups (Host). Its row (root path, enabled flag) is a StoreRecordBase, so the store rows carry this
	/// interface.
	/// </summary>
	public interface BackupStoreRecord
	{
		BackupStoreGroup Store { get; }

		Folder Host { get; }
	}
}
