using System;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// An item of SortableItemList12 over one loaded image row: the hub's loader (FileSystemSyncView) and the
	/// page name it BookmarkArgs, the rest of the view FileItemViewModel (whose page is SortableItemList12 and
	/// whose record is the image row, ShareEntity), so it is that view model under the loader's names: its
	/// record (Entity: DataContext), the update flags (IsUpdated: IsModified, HasUpdates: AnyModified), the
	/// two record flags the page chooses items by (InMainView: the record's hidden flag IsExpanded, IsPinned:
	/// its pinned flag IsLoaded), the hooks the page calls (SetIndexed, Reset: OnActivated, OnDeactivated;
	/// Refresh rebinds the record) and the values its sort columns read (the record's own where RecordBase
	/// carries them; the image row's Size).
	/// </summary>
	public class BookmarkArgs : FileItemViewModel
	{
		public BookmarkArgs()
		{
		}

		public BookmarkArgs(ShareEntity entity) : base(entity)
		{
		}

		/// <summary>
		/// The loader only asks for an item without a record and sets Entity itself; as
		/// FileItemViewModel.Create makes them, a new item starts modified.
		/// </summary>
		public static BookmarkArgs CreateInstance(bool withoutEntity)
		{
			BookmarkArgs created = new BookmarkArgs();
			created.IsModified = true;
			return created;
		}

		public static bool HasUpdates { get { return AnyModified; } set { AnyModified = value; } }

		public ShareEntity Entity { get { return DataContext; } set { DataContext = value; } }
		public bool IsUpdated { get { return IsModified; } set { IsModified = value; } }
		public bool IsPinned { get { return IsLoaded; } set { IsLoaded = value; } }
		public bool InMainView { get { return IsExpanded; } set { IsExpanded = value; } }
		public string Name { get { return Record == null ? null : Record.Name; } }
		public string Owner { get { return Record == null ? null : Record.Owner; } }
		public double? Score { get { return Record == null ? null : Record.Score; } }
		public string Code { get; set; }
		public double? Size { get { return Entity == null ? null : Entity.Size; } }
		public DateTime? Date { get; set; }
		public double? Weight { get; set; }

		public void SetIndexed()
		{
			OnActivated();
		}

		public void Reset()
		{
			OnDeactivated();
		}

		public void Refresh()
		{
			UpdateFromEntity(DataContext);
		}
	}
}
