namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The key AudioStreamViewModel's mark order sorts the entries by: its record's Key (our choice).
	/// </summary>
	public partial class DirectoryItem
	{
		public string Id { get { return DataContext == null ? null : DataContext.Key; } }
	}
}
