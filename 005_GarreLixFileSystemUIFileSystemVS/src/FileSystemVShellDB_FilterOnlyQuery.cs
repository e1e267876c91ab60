/*
 * Holds the filter names for a query that, judging by Clone, is rebuilt from those names and
 * ParameterExpr alone.
 */
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    partial class 
    FileSystemVShellView
    {
        // отдам ключ сортировки
        public partial class FilterOnlyQuery<ItemType>: FileQueryBase<ItemType>
            where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            protected string[] FilterNames;

			public FilterOnlyQuery(string[] names)
			 : base()
			{
				 FilterNames = names;
			}
			
			public override IQueryCopy Clone()
			{
				// The new query shares the same names array reference instead of copying it.
				return new FilterOnlyQuery<ItemType>(FilterNames){ParameterExpr=ParameterExpr};
			}
        }
    }
}
