using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// FileListView3's item view over a FileEntry13 record (the one FileChangeWrapper.Archive hands out):
	/// its page and the query it was loaded from, the record under the names the view reads it by, and the
	/// flags that the view's commit, revert and page loads set and read. A join item stands for a record
	/// that is already listed and is kept off the pages. Caption, ViewMode and IsDirty are FileItemView's
	/// registered properties.
	/// </summary>
	public class ArchiveItem : FileItemView
	{
		public ArchiveItem()
		{
		}

		public ArchiveItem(IFileEntry entity) : base(entity)
		{
		}

		public new DocumentPage2 page { get; set; }
		public FileListView3.QueryBase<Data.FileSystemVShellDB.FileEntry13> Source { get; set; }
		public FileListView3.QueryBase<Data.FileSystemVShellDB.FileEntry13> QuerySource { get { return Source; } set { Source = value; } }
		public new IFileEntry Record { get { return DataContext; } set { DataContext = value; } }
		public IFileEntry Entity { get { return DataContext; } }
		public bool IsPersisted { get; set; }
		public bool IsDetached { get; set; }
		public bool IsChanged { get; set; }
		public bool IsJoinItem { get; set; }

		public string Caption
		{
			get { return (string)GetValue(CaptionProperty); }
			set { SetValue(CaptionProperty, value); }
		}

		public bool IsDirty
		{
			get { return (bool)GetValue(IsDirtyProperty); }
			set { SetValue(IsDirtyProperty, value); }
		}

		/// <summary>
		/// Closes the item's edit before the view queues its record: the edit is over, so it is no longer dirty.
		/// </summary>
		public void EndEdit()
		{
			IsDirty = false;
		}
	}

	/// <summary>
	/// FileListView9's item view over a FileEntry7 record (SortableItemList6's items): its page and the
	/// query it was loaded from, the flags that the view's commit, remove and page loads set and read, and
	/// the values its page filters and sorts by (the record's name and score; the path and the check are
	/// the item's own). A tracked item is one the view keeps a record of; removing it marks it dirty.
	/// </summary>
	public class TempItem : FileItemView
	{
		public TempItem()
		{
		}

		public TempItem(IFileEntry entity) : base(entity)
		{
		}

		public new SortableItemList6 page { get; set; }
		public FileListView9.FileQueryBase<Data.FileSystemVShellDB.FileEntry7> Source { get; set; }
		public bool IsPersisted { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsTracked { get; set; }
		public bool HasChanges { get; set; }
		public bool IsChecked { get; set; }
		public string Path { get; set; }
		public string Name { get { return Record == null ? null : Record.Name; } }
		public double? Score { get { return Record == null ? null : Record.Score; } }

		public string Caption
		{
			get { return (string)GetValue(CaptionProperty); }
			set { SetValue(CaptionProperty, value); }
		}

		public bool IsDirty
		{
			get { return (bool)GetValue(IsDirtyProperty); }
			set { SetValue(IsDirtyProperty, value); }
		}

		/// <summary>
		/// The view takes the item's edits into its record before it queues it: the item is clean again.
		/// </summary>
		public void AcceptChanges()
		{
			IsDirty = false;
			HasChanges = false;
		}

		public void NotifyAdded()
		{
			IsTracked = true;
		}

		public void NotifyRemoved()
		{
			IsTracked = false;
		}

		public void Refresh()
		{
			if (Record != null) Record.NeedsRefresh = true;
		}
	}
}
