namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The folder entry's title (the DisplayLabel column, Title) under the name the shell item catalog formats its
	/// MetaInfo column by. Our choice: the catalog's second column is the title its tree items show.
	/// </summary>
	public partial class FolderEntry2
	{
		public string __423359324 { get { return this.Title; } }
	}
}
