namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>The exif image's nullable bool sort key (005's FileListView12.BoolQuery): the file's IsDirectory column.</summary>
	public partial class FileEntry15
	{
		public System.Nullable<bool> BoolValue { get { return this.IsDirectory; } }
	}
}
