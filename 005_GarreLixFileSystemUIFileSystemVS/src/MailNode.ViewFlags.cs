using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What PagedFileView4 keeps on its items: the entry source an item was loaded from (its CacheHost),
	/// its key (the record's _1302352103, the key the view indexes its items by), the commit flags
	/// (submitted: IsHidden; pinned: in the view's index; deleted; changed since the last commit), its
	/// state (its Mode) and, shared by all items, whether any changed since the last commit.
	/// </summary>
	public partial class MailNode
	{
		private bool isHidden;

		public static bool HasChanges { get; set; }

		public PagedFileView4.EntrySourceBase Source { get { return this.CacheHost; } set { this.CacheHost = value; } }
		public string Id { get { return this.entity == null ? null : this.entity._1302352103; } }
		public ContentMode State { get { return this.Mode; } set { this.Mode = value; } }
		public bool IsPinned { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsChanged { get; set; }

		/// <summary>
		/// Copies the item's edited values into its record before the view inserts the record.
		/// </summary>
		public void PrepareInsert()
		{
			if (this.entity != null) this.CopyValuesToEntity();
		}
	}
}
