using System.Collections;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListControl2
	{
		/// <summary>The registered Description and IsAscending properties under the names their accessors read.</summary>
		public static System.Windows.DependencyProperty __1601966735Property { get { return DescriptionProperty; } }
		public static System.Windows.DependencyProperty __711777139Property { get { return IsAscendingProperty; } }

		/// <summary>
		/// The column names FlaggedItemQuery sorts and filters by, and its copy, as the list's other
		/// queries (FilteredItemQuery) hold them.
		/// </summary>
		public partial class FlaggedItemQuery<ItemType>
		{
			protected string[] NameFilter = null;

			public FlaggedItemQuery(string[] nameFilter)
			{
				NameFilter = nameFilter;
			}

			public override IQueryCopy Clone()
			{
				return new FlaggedItemQuery<ItemType>(NameFilter) { ParameterExpr = this.ParameterExpr };
			}
		}

		/// <summary>
		/// The lambda parameter a query's copy carries over, under the name the flag sorters (BoolFlagSorter,
		/// ReadOnlySorter) copy it by.
		/// </summary>
		public abstract partial class QueryBase<ItemType>
		{
			public System.Linq.Expressions.ParameterExpression NextQuery { get { return ParameterExpr; } set { ParameterExpr = value; } }
		}

		/// <summary>
		/// The column names PrimaryKeyQuery sorts and filters by, given when the list builds its nodes, and
		/// its copy, as the list's other queries (SecondaryKeyQuery) hold them.
		/// </summary>
		public partial class PrimaryKeyQuery<ItemType>
		{
			protected string[] nameFilters = null;

			public PrimaryKeyQuery(string[] filters)
			{
				nameFilters = filters;
			}

			public override IQueryCopy Clone()
			{
				return new PrimaryKeyQuery<ItemType>(nameFilters) { ParameterExpr = this.ParameterExpr };
			}
		}

		/// <summary>
		/// The matches AddEntries tests the pending entries and a page's items with: the entry already
		/// listed for the same record, found by the caption the list indexes its entries by (entriesByKey).
		/// </summary>
		private sealed class ItemMatcher
		{
			public FileRecord3 Target;

			public bool MatchesId(FileRecord3 entry)
			{
				return entry.Caption == Target.Caption;
			}
		}

		private sealed class ExistingItemMatcher
		{
			public FileRecord3 Target;

			public bool MatchesId(FileRecord3 entry)
			{
				return entry.Caption == Target.Caption;
			}
		}

		/// <summary>
		/// Entries: every page's entries once all pages are filled (GetDocuments), read when enumerated.
		/// The state it is made with is the iterator's "not yet enumerated" (-2).
		/// </summary>
		private sealed class PageEnumerator : IEnumerable<FileRecord3>
		{
			public FileListControl2 Owner;

			public PageEnumerator(int state)
			{
			}

			public IEnumerator<FileRecord3> GetEnumerator()
			{
				IDocumentEntity[] documents = Owner.GetDocuments();
				if (documents == null) yield break;
				foreach (IDocumentEntity document in documents)
					yield return (FileRecord3)document;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
	}
}
