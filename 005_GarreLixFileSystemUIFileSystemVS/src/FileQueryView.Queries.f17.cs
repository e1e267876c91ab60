using System;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileQueryView
	{
		/// <summary>
		/// The compiled form of the query's extra filter, under the name the view's queries
		/// (SortedEntryQuery, NameFilteredQuery, PathFilteredQuery) run it by in memory.
		/// </summary>
		public abstract partial class FileQueryBase<ItemType>
		{
			public new Func<ItemType, bool> ExtraFilter { get { return FilterPredicate; } set { FilterPredicate = value; } }
		}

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
