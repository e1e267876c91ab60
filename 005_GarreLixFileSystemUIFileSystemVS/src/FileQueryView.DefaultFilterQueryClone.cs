
/*
 * Lets a DefaultFilterQuery be duplicated. Clone builds a new query over the same FilterNames
 * array and copies ParameterExpr. Because only the array reference is passed, the copy and its
 * source share one array, and editing its elements in either shows in both.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileQueryView
    {
        public partial class DefaultFilterQuery<ItemType> :
            FileQueryBase<ItemType>
            where ItemType :
            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {

            protected string[] FilterNames = null;
            public DefaultFilterQuery(
                string[] filterNames
                )
            {
                FilterNames = filterNames;
            }

            public override IFileQueryState Clone()
            {
                return
                    new DefaultFilterQuery<ItemType>(
                        FilterNames)
                        {
                            ParameterExpr = ParameterExpr
                        };
            }
        }

    }
}
