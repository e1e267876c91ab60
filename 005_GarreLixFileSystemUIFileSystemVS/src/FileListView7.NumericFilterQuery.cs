/*
 * Keeps the names chosen for a numeric filter query and can copy itself: Clone builds a new
 * instance over the same names array and carries ParameterExpr across.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	public partial class FileListView7 : global::System.Windows.DependencyObject, global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument
	{
	
		public partial class NumericFilterQuery<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView7.QueryBase<ItemType>
			where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{

			protected global::System.String[] SelectedNames = null;

			public NumericFilterQuery(global::System.String[] names)
			{
				SelectedNames = names;
			}

			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() 
			{
				// The copy shares the SelectedNames array reference, so changing its elements
				// affects both instances.
				return new FileListView7.NumericFilterQuery<ItemType>(SelectedNames){
				ParameterExpr            =  ParameterExpr            
				};
			}
		}
	}
}
