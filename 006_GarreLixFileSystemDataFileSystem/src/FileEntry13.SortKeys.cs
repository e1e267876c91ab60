namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The three flag sort keys that FileListView3's FlagA/FlagB/FlagCOrderedQuery order executables by: the
	/// file's first three flag columns in table order (IsHidden, IsArchived, IsSystem).
	/// </summary>
	public partial class FileEntry13
	{
		public System.Nullable<bool> FlagA { get { return this.IsHidden; } }
		public System.Nullable<bool> FlagB { get { return this.IsArchived; } }
		public System.Nullable<bool> FlagC { get { return this.IsSystem; } }
	}
}
