namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// A folder's backup store row as the shell's plug-in callback reads it among a category's store records:
	/// its group (the store's backup domain, as the folder's Backup_Folders category groups them) and the
	/// folder that holds its backups (the row's Folder). The row's own Store (the domain record) keeps its
	/// name, so these are the interface's.
	/// </summary>
	public partial class FileBackupStore2 : BackupStoreRecord
	{
		internal BackupStoreGroup CategoryGroup;

		BackupStoreGroup BackupStoreRecord.Store { get { return CategoryGroup; } }

		Folder BackupStoreRecord.Host { get { return Folder; } }
	}
}
