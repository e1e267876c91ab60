using System.Collections.Generic;
using System.Collections.ObjectModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// FileListView13's page: its view, the items added to it or changed on it before they are saved,
	/// the records it was loaded from and the record the next page starts after.
	/// </summary>
	public class MicrosoftOfficeItem : RecordPage<AudioItem>
	{
		public enum PageSide
		{
			Ascending,
			Descending
		}

		public FileListView13 Document { get; set; }
		public ItemMappedHandler Source { get; set; }
		public ObservableCollection<AudioItem> AddedItems { get; set; }
		public ObservableCollection<AudioItem> ChangedItems { get; set; }

		/// <summary>
		/// The view's commit and discard read the added items under this name.
		/// </summary>
		public ObservableCollection<AudioItem> Entries { get { return AddedItems; } set { AddedItems = value; } }

		/// <summary>
		/// The records of a page whose items are made only when it is shown (AddPage).
		/// </summary>
		public IEnumerable<Data.FileSystemVShellDB.FileEntry4> Records { get; set; }

		public IFileEntry LastEntry { get; set; }

		/// <summary>
		/// The view's sort column when the page was made, and the direction per column index.
		/// </summary>
		public int Level { get; set; }
		public PageSide[] Sides { get; set; } = new PageSide[7];
	}
}
