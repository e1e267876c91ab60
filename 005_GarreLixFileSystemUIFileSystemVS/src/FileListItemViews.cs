using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// The members the file list views read and set on their item views under names these items did not hold
	// (as ItemViews.cs holds them for FileListView3's and FileListView9's items): the record under the name
	// the view hands it over by, the query it was loaded from (the item's ParentContextRef, through which its
	// DataContext finds the record again), and the flags the views' commit, revert, remove and page loads set
	// and read: persisted/committed (queued for insert once), dirty (taken out of the pages: rebuilt pages
	// leave it off), changed.

	/// <summary>FileListView17's item over a FileEntry9 record.</summary>
	public partial class EncryptedItem
	{
		public IFileEntry Entry { get { return DataContext; } set { DataContext = value; } }
		public FileListView17.QueryBase<Data.FileSystemVShellDB.FileEntry9> Source
		{
			get { return ParentContextRef as FileListView17.QueryBase<Data.FileSystemVShellDB.FileEntry9>; }
			set { ParentContextRef = value; }
		}
		public FileListView17.QueryBase<Data.FileSystemVShellDB.FileEntry9> Filter { get { return Source; } set { Source = value; } }
		public bool IsPersisted { get; set; }
		public bool HasChanges { get { return IsModified; } set { IsModified = value; } }

		public bool IsDirty
		{
			get { return (bool)GetValue(IsDirtyProperty); }
			set { SetValue(IsDirtyProperty, value); }
		}

		/// <summary>
		/// The view takes the item's edits into its record before it queues it: its changes are taken.
		/// </summary>
		public void CommitEdit()
		{
			HasChanges = false;
		}
	}

	/// <summary>FileListView16's item over a FileRecord29 record.</summary>
	public partial class FilterItem
	{
		public IFileEntry Entry { get { return DataContext; } set { DataContext = value; } }
		public FileListView16.FileQueryBase<FileRecord29> Source
		{
			get { return ParentContextRef as FileListView16.FileQueryBase<FileRecord29>; }
			set { ParentContextRef = value; }
		}
		public FileListView16.FileQueryBase<FileRecord29> Filter { get { return Source; } set { Source = value; } }
		public bool IsCommitted { get; set; }
		public bool IsUpdated { get; set; }

		public bool IsDirty
		{
			get { return (bool)GetValue(IsDirtyProperty); }
			set { SetValue(IsDirtyProperty, value); }
		}

		/// <summary>
		/// Closes the item's edit before the view queues its record: the edit is over, so it is no longer dirty.
		/// </summary>
		public void ValidateChanges()
		{
			IsDirty = false;
		}
	}

	/// <summary>FileListView's item over an AudioRecord.</summary>
	public partial class FileEntry4
	{
		public IFileEntry Entry { get { return DataContext; } set { DataContext = value; } }
		public FileListView10.ColumnFilter Source { get { return ParentContextRef; } set { ParentContextRef = value; } }

		/// <summary>
		/// An item that stands for a shortcut's data is kept off the pages it is loaded into.
		/// </summary>
		public bool IsShortcutData { get; set; }
	}

	/// <summary>FileListView8's item over a FileRecord13 record; its record and page are ListingItem's Entity and Page.</summary>
	public partial class FolderListingItem
	{
		public IFileEntry DataContext { get { return Entity; } set { Entity = value; } }
		public DocumentPage page { get { return Page; } set { Page = value; } }
		public FileListView8.FileQueryBase<FileRecord13> Source { get; set; }
		public string Caption { get { return Entity == null ? null : Entity.Caption; } }
		public ContentMode ViewMode { get; set; }
		public bool IsInserted { get; set; }
		public bool IsPinned { get; set; }
		public bool IsDirty { get; set; }
		public bool IsChanged { get; set; }

		/// <summary>
		/// Closes the item's edit before the view queues its record: the edit is over, so it is no longer dirty.
		/// </summary>
		public void EndEdit()
		{
			IsDirty = false;
		}
	}

	/// <summary>FileListView6's item over a file entry; its record is the item's Entity (the item view's DataContext).</summary>
	public partial class ListEntry
	{
		public new SortableItemList5 page { get; set; }
	}

	/// <summary>FileListView4's item; its key is its record's label, under which the view caches it.</summary>
	public partial class ItemRecord
	{
		public string Key { get { return Entity == null ? null : Entity.Label; } }
	}
}
