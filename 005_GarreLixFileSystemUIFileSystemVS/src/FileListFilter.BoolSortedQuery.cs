/*
 * Stores the column names a BoolSortedQuery is created with, and clones the query by passing that
 * same names array to a new instance and copying ParameterExpr onto it.
 */
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
partial class FileListFilter {
    public partial class BoolSortedQuery<ItemType> : FileQueryBase<ItemType> where ItemType:IFileEntry {
#region Variables
#endregion

#region Methods
    protected string[] FieldNames=null;
    public BoolSortedQuery(string[] names) {
        FieldNames = names;
    }
    public override IQueryCopy Clone() { 
        return new BoolSortedQuery<ItemType>(FieldNames){ParameterExpr = ParameterExpr};
    }
#endregion
    }

}
}
