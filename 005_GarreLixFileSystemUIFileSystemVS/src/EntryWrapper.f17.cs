namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The shared change flag the wrapper raises (HasPendingChanges) and its factory (Create), under the
	/// names the shell item catalog (ShellItemCatalog) hands records to it by.
	/// </summary>
	public partial class EntryWrapper
	{
		public static bool AnyModified { get { return HasPendingChanges; } set { HasPendingChanges = value; } }

		public static EntryWrapper CreateNode(bool empty) { return Create(empty); }
	}
}
