using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The members of FileListVShellView's entry that its view reads under names this class did not hold:
	/// the record (Entity) and the provider it reloads from (EntityRepository) under the hidden names its
	/// pages set them by, its record's stale flag, whether the entry is selected for AllItems, and the
	/// detached flag that keeps an entry out of its group (AddItems puts a detached entry in the key map
	/// only, RemoveDeleted detaches the persisted entries it takes out of their groups) and its record's
	/// deleted flag.
	/// </summary>
	public partial class FileEntry6
	{
		public FileRecord10 _960416491
		{
			get { return Entity; }
			set { Entity = value; }
		}

		public FileListVShellView.PageProvider __175856770
		{
			get { return EntityRepository; }
			set { EntityRepository = value; }
		}

		/// <summary>
		/// The record's own flag, as IsPinned and IsEntityHidden read theirs; without a record the
		/// entry counts as flagged and stays off the page.
		/// </summary>
		public bool _52993035
		{
			get { return (Entity != null) ? Entity._52993035 : true; }
		}

		/// <summary>
		/// The entries that AllItems hands out: those selected.
		/// </summary>
		public bool __673771354
		{
			get { return IsSelected == true; }
		}

		public bool IsDetached { get; set; }

		/// <summary>
		/// The record's deleted flag: MarkForRemoval sets it on a persisted entry, RollbackChanges clears it.
		/// </summary>
		public bool IsDeleted
		{
			get { return Entity != null && Entity.IsDeleted; }
			set { if (Entity != null) Entity.IsDeleted = value; }
		}
	}
}
