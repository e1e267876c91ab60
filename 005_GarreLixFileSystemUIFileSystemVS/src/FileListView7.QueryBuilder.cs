namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The part of QueryBuilder that FileListView7.Sorters.cs reads and that FileListView7.BuildNodes constructs
	/// with (the root column nodes): the columns whose sorts and names it appends, as the other views'
	/// all-columns queries hold theirs.
	/// </summary>
	public partial class FileListView7
	{
		public partial class QueryBuilder<ItemType>
		{
			protected FileNode[] Columns = null;

			public QueryBuilder(FileNode[] columns)
			{
				Columns = columns;
			}

			/// <summary>
			/// The copy shares the column array and ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new QueryBuilder<ItemType>(Columns) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
