namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ItemRecord
	{
		/// <summary>
		/// The query the item was loaded from, through which its Entity finds its record again by key, as
		/// the other item views hold it (FileItemView's ParentContextRef).
		/// </summary>
		public FileListView10.ColumnFilter ParentContextRef { get; set; }
	}
}
