namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The folder item's query, stored flag and write-back under the names the folder catalog
	/// (FileFilterCatalog) reads them by when it pages, submits and reverts its items: the query is
	/// Context, the stored flag the record's IsPublished (as IsDirty holds it), and the step before a
	/// submit copies the item's values into its record (CopyToEntity).
	/// </summary>
	public partial class FileSystemDataSource
	{
		public FileFilterCatalog.ColumnFilterBase Source { get { return Context; } set { Context = value; } }

		public bool IsPersisted { get { return IsPublished; } set { IsPublished = value; } }

		public void Prepare() { CopyToEntity(); }
	}
}
