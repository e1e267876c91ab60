namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;

	public partial class FileListView2
	{
		/// <summary>
		/// The caches and the shared filter that FileListView2.SearchFilters.cs reads through TableQuery&lt;ItemType&gt;, and
		/// the directory lookup that SearchFilterBase asks for.
		/// </summary>
		public abstract partial class TableQuery<ItemType>
		{
			/// <summary>
			/// ApplyFilterKey caches a null filter under this node, since a dictionary key cannot be null.
			/// </summary>
			private static FilterExpression defaultKey = new FileFilterGroup();

			/// <summary>
			/// ApplyFilterKey's cache, per filter node: the expression, the filter text and the compiled predicate.
			/// </summary>
			private static Dictionary<FilterExpression, ArrayList> filterCache = new Dictionary<FilterExpression, ArrayList>();

			/// <summary>
			/// The key-text predicates, per directory label and key text: the expression, the predicate and the
			/// parameter they were built on.
			/// </summary>
			private static Dictionary<string, ArrayList> filterTextCache = new Dictionary<string, ArrayList>();

			/// <summary>
			/// The filter ANDed together for every query of this ItemType, and its compiled form.
			/// </summary>
			private static Expression<Func<ItemType, bool>> sharedFilter = null;

			private static Func<ItemType, bool> sharedPredicate = null;

			/// <summary>
			/// The directory of Source with the given label that passes the applied filter: the expression for a
			/// query source, the compiled predicate in memory. SingleOrDefault throws when two share the label.
			/// </summary>
			public override DirectoryEntity FindDirectory(string label)
			{
				if (Source == null)
					return null;
				if (compiledFilter == null)
					return Source.Where(d => d.Label == label).SingleOrDefault();
				if (Source is IQueryable<ItemType>)
					return Source.AsQueryable().Where(d => d.Label == label).Where(compiledFilter).SingleOrDefault();
				return Source.Where(d => d.Label == label).Where(compiledPredicate).SingleOrDefault();
			}
		}
	}
}
