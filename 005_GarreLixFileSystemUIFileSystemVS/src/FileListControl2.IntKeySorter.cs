/*
 * Stores the NameFilter array given at construction and clones into a new sorter that shares that
 * array and the same NextQuery.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListControl2 : System.Windows.DependencyObject, IPagedDocument
	{
		
		#region [ UserClasses : TableViewItem ]
	    public partial class IntKeySorter<ItemType> : QueryBase<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
	    {
				protected string[] NameFilter = null;
			public IntKeySorter(string[] nameFilter)
			{
				NameFilter = nameFilter;
			}

			public override IQueryCopy Clone()
			{
				return new IntKeySorter<ItemType>(NameFilter) {
					NextQuery = NextQuery
				};
			}
		}
		#endregion
	}
}
