namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What PagedFileView's role handlers use on its items: a new item for a record they set themselves
	/// (CreateChild, the item's Create), the record under the name they set it by (Data, its Entity), and,
	/// shared by all items, whether any changed since the last commit.
	/// </summary>
	public partial class ListItem2
	{
		public static bool IsModified { get; set; }

		public static ListItem2 CreateChild(bool empty) { return Create(empty); }

		public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource Data { get { return Entity; } set { Entity = value; } }
	}
}
