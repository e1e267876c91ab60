using System;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// The link of a folder node to the backup node that holds it (VShellNode.TryLoadBackup finds the backup
	/// node, in the folder's Backup_Folders set, whose links name the folder): the backups control shows the
	/// backup node (SelectedStore) of the folder it is given. Both are held weakly.
	/// </summary>
	public class BackupFolderLink
	{
		WeakReference _folderRef;
		WeakReference _storeRef;

		public BackupFolderLink(VShellNode folder, VShellNode store)
		{
			_folderRef = new WeakReference(folder);
			_storeRef = new WeakReference(store);
		}

		public VShellNode Folder
		{
			get { return _folderRef.Target as VShellNode; }
		}

		public VShellNode SelectedStore
		{
			get { return _storeRef.Target as VShellNode; }
		}
	}
}
