namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// What DocumentPager's sources (005 DocumentPager.DataSource/FlagSortedQuery) read on an Office file
	/// row: its label, which their translator gives as the FileID column and by which the pager keys and
	/// finds its items, so it is the row's FileID; Flag, the column FlagSortedQuery orders by, the row's one
	/// flag IsXmlBased; and _IsPath, the rows FindRecord skips, where the other pagers' sources skip the
	/// deleted rows (our choice: the row's IsDeleted).
	/// </summary>
	public partial class FolderEntry5
	{
		public override string Label { get { return this.FileId; } set { this.FileId = value; } }

		public System.Nullable<bool> Flag { get { return this.IsFavorite; } set { this.IsFavorite = value; } }

		public bool _IsPath { get { return this.IsDeleted; } set { this.IsDeleted = value; } }
	}
}
