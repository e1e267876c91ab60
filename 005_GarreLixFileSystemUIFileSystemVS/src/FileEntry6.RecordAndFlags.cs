using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The entry's record, its change flags and its factory under the names the data source views
	/// (DataSourceView, FileListControl) hand records to it by: the record (Entity), the entry's change
	/// flag (IsEntityChanged) and the shared one it raises (HasAnyEntityDataChanged), and Create.
	/// </summary>
	public partial class FileEntry6
	{
		public FileRecord10 Data { get { return Entity; } set { Entity = value; } }
		public FileRecord10 Entry { get { return Entity; } set { Entity = value; } }

		public bool IsModified { get { return IsEntityChanged; } set { IsEntityChanged = value; } }
		public bool IsChanged { get { return IsEntityChanged; } set { IsEntityChanged = value; } }

		public static bool EntitiesChanged { get { return HasAnyEntityDataChanged; } set { HasAnyEntityDataChanged = value; } }
		public static bool HasModifications { get { return HasAnyEntityDataChanged; } set { HasAnyEntityDataChanged = value; } }
		public static bool AnyChanged { get { return HasAnyEntityDataChanged; } set { HasAnyEntityDataChanged = value; } }

		public static FileEntry6 CreateNode(bool withoutEntity) { return Create(withoutEntity); }
	}
}
