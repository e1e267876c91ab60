namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The sort keys that FileListView15's DoubleSortQuery and TimestampSortQuery order video files by: the
	/// file's size and its last change.
	/// </summary>
	public partial class FileItem
	{
		public long SortValue { get { return this.FileSize; } }
		public System.Nullable<System.DateTime> Timestamp { get { return this.ModifiedDate; } }
	}
}
