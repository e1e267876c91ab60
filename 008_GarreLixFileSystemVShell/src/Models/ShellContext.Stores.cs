using System.Collections.ObjectModel;

namespace GarreLix.FileSystem.VShell.Models
{
	public partial class ShellContext
	{
		/// <summary>
		/// The shell's stores (the hub's one list, VirtualShellManager.DisplayItems), which the backups control
		/// reads its first store's root nodes from.
		/// </summary>
		public static ObservableCollection<BackupStore> BackupStores
		{
			get { return VirtualShellManager.DisplayItems; }
		}
	}
}
