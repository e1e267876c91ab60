using System.Collections.Generic;
using System.Collections.ObjectModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// DocumentPager's page, in the shape of the other views' pages (PageTypes.cs): its view and the handler
	/// it is given, the items selected or added while it was not shown, the slot it is sorted on with the
	/// state of each slot, the entity the next page starts after, and the unread query AddPage reads its
	/// items from.
	/// </summary>
	public class FileGroup2 : RecordPage<FileItem2>
	{
		public enum PageSlotState
		{
			Idle,
			Loading
		}

		public DocumentPager Document { get; set; }
		public MergeCellHandler Context { get; set; }
		public ObservableCollection<FileItem2> SelectedItems { get; set; }
		public ObservableCollection<FileItem2> AddedItems { get; set; }

		/// <summary>
		/// The page's items not yet stored, which the view commits: the page's second collection.
		/// </summary>
		public ObservableCollection<FileItem2> NewItems { get { return SelectedItems; } set { SelectedItems = value; } }
		public int SlotIndex { get; set; }
		public PageSlotState[] SlotStates { get; set; } = new PageSlotState[7];
		public FileEntity LastEntity { get; set; }
		public IEnumerable<FileEntity> PendingEntities { get; set; }
	}
}
