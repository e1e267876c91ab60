namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The audio entry under the names its list (SortableItemList10.cs) gives its two flags and its load brackets:
	/// IsFlagged the record's hidden flag (IsVisible), IsPinned its pinned flag (UseEntityValue), as the other
	/// items' page flags pair them; Refresh binds the held record again.
	/// </summary>
	public partial class FileItemDto
	{
		public bool IsFlagged { get { return IsVisible; } set { IsVisible = value; } }

		public bool IsPinned { get { return UseEntityValue; } set { UseEntityValue = value; } }

		public void Attach() { Initialize(); }

		public void Detach() { Shutdown(); }

		public void Refresh() { AttachEntity(this.entity); }

		/// <summary>The list's sort value: the entry's only column, its FileID (our choice).</summary>
		public string SortKey { get { return FileId; } }
	}

	/// <summary>
	/// The commit flags AudioStreamViewModel keeps on its entries, under the roles the other wrappers give
	/// them (ItemHooks.cs, FileItem6.CommitFlags.cs): persisted and moved are the visible flag (IsVisible), deleted,
	/// removed and excluded the record's IsDeleted (so page builds leave a queued entry out and a revert
	/// brings it back), changed the entry's IsLoading and the shared IsModified/HasChanges its
	/// IsGlobalLoading (the pair that raises the shared flag as IsDirty does on the other wrappers); Id is the
	/// record's Id, the key of the view's lookup; UpdateEntity writes the FileID into the record.
	/// </summary>
	public partial class FileItemDto
	{
		public string Id { get { return Entity == null ? null : ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).Id; } }
		public bool IsPersisted { get { return IsVisible; } set { IsVisible = value; } }
		public bool IsMoved { get { return IsVisible; } set { IsVisible = value; } }
		public bool IsDeleted
		{
			get { return Entity != null && Entity.IsDeleted; }
			set { if (Entity != null) Entity.IsDeleted = value; }
		}
		public bool IsRemoved { get { return IsDeleted; } set { IsDeleted = value; } }
		public bool IsExcluded { get { return IsDeleted; } set { IsDeleted = value; } }
		public bool IsChanged { get { return IsLoading; } set { IsLoading = value; } }
		public static bool IsModified { get { return IsGlobalLoading; } set { IsGlobalLoading = value; } }
		public static bool HasChanges { get { return IsGlobalLoading; } set { IsGlobalLoading = value; } }

		public void UpdateEntity() { if (this.entity != null) CommitFileId(); }
	}
}
