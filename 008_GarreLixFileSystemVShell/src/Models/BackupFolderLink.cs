using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// The link of a folder node to the backup node that holds it (VShellNode.TryLoadBackup finds the backup
	/// node, in the folder's Backup_Folders set, whose links name the folder): the backups control shows the
	/// backup node (SelectedStore) of the folder it is given, in groups (Groups, one per store node the backup
	/// node lists; LoadGroups reads them). Both nodes are held weakly.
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

		public ObservableCollection<ItemGroup2> Groups { get; } = new ObservableCollection<ItemGroup2>();

		/// <summary>
		/// Lists the groups again: one for each node of the backup node's sets (each set read first), then calls
		/// callback. Our choice: the groups are the store nodes the backup node lists in any of its sets.
		/// </summary>
		public void LoadGroups(AsyncCallback callback)
		{
			Groups.Clear();
			VShellNode store = SelectedStore;
			if (store != null)
			{
				store.EnsureLoaded();
				foreach (DispatchedOperation set in store.AllNodes.OfType<DispatchedOperation>())
				{
					set.Populate(null);
					foreach (VShellNode node in set.Items.OfType<VShellNode>())
						Groups.Add(new ItemGroup2(this, node));
				}
			}
			if (callback != null)
				callback(null);
		}
	}
}
