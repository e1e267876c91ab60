/*
 * A filter stage that keeps the filter names given to its constructor and carries them and
 * ParameterExpr into its clones.
 */
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB{
		public partial class FileListControl4:DependencyObject
				{

						public partial class NameSortQuery<ItemType>:FileListControl4.FilterStageBase<ItemType>
				where ItemType:Data.FileSystemVShellDB.RecordEntry
				{
						protected string[] FilterNames=null;
						public NameSortQuery (string[] filterNames)
								{
										FilterNames=filterNames;
								}

						public override IQueryCopy CloneSource()
								{
										// The clone gets the same names array, not a copy of it.
										return new NameSortQuery<ItemType>(FilterNames){ParameterExpr=ParameterExpr};
								}

				}
		}
}
