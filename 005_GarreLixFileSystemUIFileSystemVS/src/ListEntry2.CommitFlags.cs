using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The flags FileListQueryHost reads on its entries that this class did not hold: whether the
	/// entry's record was handed to the store (its record's committed flag, as FileListVShellView's entries
	/// read theirs; CommitChanges inserts only entries not yet submitted and deletes only submitted ones),
	/// and whether the entry was taken off its page (RemoveRemovedItems sets it, AddItems keeps such an entry
	/// in its key map only), and its record's deleted flag, which marks an entry for removal.
	/// </summary>
	public partial class ListEntry2
	{
		public bool IsSubmitted
		{
			get { return Entity.IsCommitted; }
			set { Entity.IsCommitted = value; }
		}

		public bool IsRemoved { get; set; }

		/// <summary>
		/// The record's deleted flag: MarkForRemoval sets it on a submitted entry, DiscardChanges clears it.
		/// </summary>
		public bool IsMarkedForDeletion
		{
			get { return Entity != null && Entity.IsDeleted; }
			set { if (Entity != null) Entity.IsDeleted = value; }
		}
	}
}
