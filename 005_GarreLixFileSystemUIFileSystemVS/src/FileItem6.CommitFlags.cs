namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The commit flags CustomImageHandler keeps on its items, under the roles the other wrappers give them
	/// (ItemHooks.cs, StoreItem, FileItem13): saved is the item's visible flag (IsVisible), pinned its
	/// live-data flag (IsEnabled), deleted and pending delete the record's IsDeleted (so page builds leave
	/// a queued item out and a rollback brings it back), changed the item's IsDirty and the shared change
	/// flag IsGlobalDirty; Status is its Mode and Prepare writes its keys into the record.
	/// </summary>
	public partial class FileItem6
	{
		public bool IsSaved { get { return IsVisible; } set { IsVisible = value; } }
		public bool IsPinned { get { return IsEnabled; } set { IsEnabled = value; } }
		public bool IsDeleted
		{
			get { return Entity != null && Entity.IsDeleted; }
			set { if (Entity != null) Entity.IsDeleted = value; }
		}
		public bool IsPendingDelete { get { return IsDeleted; } set { IsDeleted = value; } }
		public bool IsChanged { get { return IsDirty; } set { IsDirty = value; } }
		public static bool HasChanges { get { return IsGlobalDirty; } set { IsGlobalDirty = value; } }
		public ContentMode Status { get { return Mode; } set { Mode = value; } }

		public void Prepare() { if (c_FileDataEntry != null) PushLastLoadedRow(); }
	}
}
