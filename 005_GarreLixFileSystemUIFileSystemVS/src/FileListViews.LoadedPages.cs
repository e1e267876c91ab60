using System.Collections.ObjectModel;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView
	{
		/// <summary>
		/// The loaded pages, under the name the hub adds the page it opens for new rows by.
		/// </summary>
		public ObservableCollection<SortableFileList> Pages { get { return loadedPages; } set { loadedPages = value; } }
	}

	public partial class FileListView4
	{
		/// <summary>
		/// The loaded pages, under the name the hub adds the page it opens for new rows by.
		/// </summary>
		public ObservableCollection<StepSequencer> Pages { get { return allPages; } set { allPages = value; } }
	}
}
