using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// FileListView13's item: the view model over one of its records (an office file), on the page
	/// that shows it, found again through the view's query.
	/// </summary>
	public class AudioItem : FileItemView
	{
		public AudioItem()
		{
		}

		public AudioItem(IFileEntry entity)
			: base(entity)
		{
		}

		public new MicrosoftOfficeItem page { get; set; }

		/// <summary>
		/// The view's query, which the item's record is found again through.
		/// </summary>
		public FileListView10.ColumnFilter Table { get { return Repository; } set { Repository = value; } }

		/// <summary>
		/// Whether the item's record was handed to the store: its record's committed flag (CommitChanges
		/// inserts only items not yet persisted, deletes only persisted ones).
		/// </summary>
		public bool IsPersisted
		{
			get { return Record != null && Record.IsCommitted; }
			set { if (Record != null) Record.IsCommitted = value; }
		}

		/// <summary>
		/// The record's deleted flag: RemoveDeleted sets it on the persisted items it takes off their pages.
		/// </summary>
		public bool IsDeleted
		{
			get { return Record != null && Record.IsDeleted; }
			set { if (Record != null) Record.IsDeleted = value; }
		}

		/// <summary>
		/// Keeps the item off the pages its view loads: a deleted item handed to AddPendingItem is marked,
		/// DiscardChanges clears the mark.
		/// </summary>
		public bool IsDirty { get; set; }

		/// <summary>
		/// The view takes the item's edits into its record before it queues it: the item is clean again.
		/// </summary>
		public void ApplyChanges()
		{
			IsModified = false;
		}
	}
}
