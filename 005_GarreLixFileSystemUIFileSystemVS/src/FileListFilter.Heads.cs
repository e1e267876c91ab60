namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListFilter
	{
		public partial class NullableBoolSorter<ItemType>
		{
			/// <summary>
			/// Names of the sort nodes this stage may append, as in BoolSorter; a null or empty array skips that
			/// step.
			/// </summary>
			protected string[] NameFilter = null;

			public NullableBoolSorter(string[] names)
			{
				NameFilter = names;
			}

			public override IQueryCopy CreateCopy()
			{
				return new FileListFilter.NullableBoolSorter<ItemType>(NameFilter) { ParameterExpr = ParameterExpr };
			}
		}

		public partial class DocumentCommandSet<ItemType>
		{
			/// <summary>
			/// The parameterless constructor its Clone makes its copies with, as the view's other columns have.
			/// </summary>
			public DocumentCommandSet()
			{
			}
		}
	}
}
