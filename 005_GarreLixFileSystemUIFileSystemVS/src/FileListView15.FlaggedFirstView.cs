/*
 * Declares FlaggedFirstView, a query type holding a name array; Clone returns a new instance
 * sharing that array and ParameterExpr.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    #region " CUSTOMIZE_FILESYSTEMVSHELLDB_280520151 "

    public partial class FileListView15 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class FlaggedFirstView<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Null until the constructor assigns it.
            /// </summary>
            protected string[] NameFilter = null;

            public FlaggedFirstView( string[] names ) { NameFilter = names; }
            public override IQueryCopy Clone(  ) { return new FlaggedFirstView<ItemType>(NameFilter){ ParameterExpr = ParameterExpr }; }
        }
    }

    #endregion " CUSTOMIZE_FILESYSTEMVSHELLDB_280520151 "
}
