namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileQueryView
	{
		/// <summary>
		/// The column names SortedEntryQuery sorts and filters by, and its copy, as the view's other
		/// queries (NameFilteredQuery) hold them.
		/// </summary>
		public partial class SortedEntryQuery<T>
		{
			protected string[] FilterNames = null;

			public SortedEntryQuery(string[] filterNames) : base()
			{
				this.FilterNames = filterNames;
			}

			public override IQueryCopy Clone()
			{
				SortedEntryQuery<T> copy = new SortedEntryQuery<T>(this.FilterNames);
				copy.ParameterExpr = this.ParameterExpr;
				return copy;
			}
		}
	}
}
