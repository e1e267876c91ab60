namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The shared change flag the wrapper raises (HasPendingChanges) and its factory (Create), under the
	/// names the shell item catalog (ShellItemCatalog) and the library list (FileListControl2) hand records to it by.
	/// </summary>
	public partial class EntryWrapper
	{
		public static bool AnyModified { get { return HasPendingChanges; } set { HasPendingChanges = value; } }

		public static EntryWrapper CreateNode(bool empty) { return Create(empty); }
		public static EntryWrapper CreateChild(bool empty) { return Create(empty); }

		/// <summary>The wrapper's record and its change flag under the names FileListControl2 hands records by.</summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 Entry { get { return Entity; } set { Entity = value; } }
		public bool IsChanged { get { return IsModified; } set { IsModified = value; } }
	}
}
