using System.Collections.Generic;
using System.Collections.ObjectModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// FileListView12's page (its image exif records): its view, the items added to it before they are
	/// saved, the records it was loaded from and the record the next page starts after.
	/// </summary>
	public class ImageExifItem : RecordPage<EncryptedItem>
	{
		public FileListView12 Document { get; set; }
		public ObservableCollection<EncryptedItem> AddedItems { get; set; }

		/// <summary>
		/// The records of a page whose items are made only when it is shown (AddPage).
		/// </summary>
		public IEnumerable<Data.FileSystemVShellDB.FileEntry15> Records { get; set; }

		public IFileEntry LastEntry { get; set; }

		/// <summary>
		/// The view's sort column when the page was made; SortFlags holds the direction per column.
		/// </summary>
		public int Level { get; set; }
	}
}
