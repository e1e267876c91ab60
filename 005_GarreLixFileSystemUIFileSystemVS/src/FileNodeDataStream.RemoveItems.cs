using System.Collections.ObjectModel;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileNodeDataStream
	{
		/// <summary>
		/// Items of deleted records (FileListView10): every item of the same _297584970 leaves the current
		/// page, or pinnedItems when no page is selected, and the cache.
		/// </summary>
		public void RemoveItems(FileEntryViewModel[] items)
		{
			foreach (FileEntryViewModel item in items)
			{
				ObservableCollection<FileEntryViewModel> list = CurrentPage == null ? pinnedItems : CurrentPage.Items;
				if (list != null)
					foreach (FileEntryViewModel listed in list.Where(other => other._297584970 == item._297584970).ToArray())
						list.Remove(listed);
				if (item._297584970 != null)
					filterCache.Remove(item._297584970.ToString());
			}
		}
	}
}
