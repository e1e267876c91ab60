namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The folder entry's id (the EntryID column, Name) under the name the shell item catalog sorts entries by.
	/// </summary>
	public partial class FolderEntry2
	{
		public string __390303800 { get { return this.Name; } }
	}
}
