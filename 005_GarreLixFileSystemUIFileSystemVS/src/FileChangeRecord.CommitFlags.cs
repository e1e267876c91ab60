namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The commit flags AppInfoGrid keeps on its records, under the roles the other wrappers give them
	/// (ItemHooks.cs, FileItem6.CommitFlags.cs): persisted and added are the item's visible flag (IsMatch, the
	/// record's IsHidden), deleted and delete pending the record's IsDeleted, refreshed the item's IsDirty,
	/// the shared IsModified and RefreshPending its AnyDirty; State is its Mode and EndEdit writes its key
	/// into the record.
	/// </summary>
	public partial class FileChangeRecord
	{
		public bool IsPersisted { get { return IsMatch; } set { IsMatch = value; } }
		public bool IsAdded { get { return IsMatch; } set { IsMatch = value; } }
		public bool IsDeleted
		{
			get { return Record != null && Record.IsDeleted; }
			set { if (Record != null) Record.IsDeleted = value; }
		}
		public bool IsDeletePending { get { return IsDeleted; } set { IsDeleted = value; } }
		public bool IsRefreshed { get { return IsDirty; } set { IsDirty = value; } }
		public static bool IsModified { get { return AnyDirty; } set { AnyDirty = value; } }
		public static bool RefreshPending { get { return AnyDirty; } set { AnyDirty = value; } }
		public ContentMode State { get { return Mode; } set { Mode = value; } }

		public void EndEdit() { if (currentEntity != null) PushNameToEntity(); }
	}
}
