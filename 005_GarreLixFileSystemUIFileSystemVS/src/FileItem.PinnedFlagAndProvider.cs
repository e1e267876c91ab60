namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The record's pinned flag and the provider that loads the record, under the names ColumnSorting's
	/// pages choose and set them by.
	/// </summary>
	public partial class FileItem
	{
		public bool IsPinned { get { return ReadFromEntity; } set { ReadFromEntity = value; } }
		public ColumnSorting.ProviderBase Provider { get { return Owner; } set { Owner = value; } }
	}
}
