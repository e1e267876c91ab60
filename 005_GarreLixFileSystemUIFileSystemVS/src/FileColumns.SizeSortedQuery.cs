namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileColumns
	{
		public partial class SizeSortedQuery<T>
		{
			/// <summary>
			/// The names of the tables whose columns follow the size key, as in NameSortedQuery.
			/// </summary>
			protected string[] FileNames = null;

			public SizeSortedQuery(string[] fileNames) : base()
			{
				this.FileNames = fileNames;
			}

			public override IQueryCopy Clone()
			{
				return new SizeSortedQuery<T>(FileNames) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
