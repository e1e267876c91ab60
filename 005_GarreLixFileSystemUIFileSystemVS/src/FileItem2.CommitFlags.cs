namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The commit flags FileSearchQueries keeps on its entries, under the roles the other wrappers give
	/// them (ItemHooks.cs, FileItem6.CommitFlags.cs): submitted is the item's visible flag (IsSelectable), pinned
	/// its live-data flag (IsBound), deleted, removed and marked for delete the record's IsDeleted, updated
	/// the item's IsDirty and the shared PendingUpdate its AnyDirty; Mode is its DisplayMode and Prepare
	/// writes its keys into the record.
	/// </summary>
	public partial class FileItem2
	{
		public bool IsSubmitted { get { return IsSelectable; } set { IsSelectable = value; } }
		public bool IsPinned { get { return IsBound; } set { IsBound = value; } }
		public bool IsDeleted
		{
			get { return Entity != null && Entity.IsDeleted; }
			set { if (Entity != null) Entity.IsDeleted = value; }
		}
		public bool IsRemoved { get { return IsDeleted; } set { IsDeleted = value; } }
		public bool IsMarkedForDelete { get { return IsDeleted; } set { IsDeleted = value; } }
		public bool IsUpdated { get { return IsDirty; } set { IsDirty = value; } }
		public static bool PendingUpdate { get { return AnyDirty; } set { AnyDirty = value; } }
		public ContentMode Mode { get { return DisplayMode; } set { DisplayMode = value; } }

		public void Prepare() { if (currentEntity != null) SyncIdentifiers(); }
	}
}
