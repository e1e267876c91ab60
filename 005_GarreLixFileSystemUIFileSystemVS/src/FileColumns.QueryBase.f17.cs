using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileColumns
	{
		public abstract partial class QueryBase<ItemType>
		{
			private FileListView10.ColumnFilter columnFilter = null;

			/// <summary>
			/// The record of Source with the given label that passes the applied filter: the expression for a
			/// query source, the compiled predicate in memory (as FileListView10's query base finds its records).
			/// </summary>
			public IFileEntry FindRecord(string label)
			{
				if (Source == null)
					return null;
				if (FilterExpression == null)
					return Source.Where(d => d.Label == label).SingleOrDefault();
				if (Source is IQueryable<ItemType>)
					return Source.AsQueryable().Where(d => d.Label == label).Where(FilterExpression).SingleOrDefault();
				return Source.Where(d => d.Label == label).Where(FilterPredicate).SingleOrDefault();
			}

			/// <summary>
			/// The query as the list items and pages of FileListControl, FileListView8 and FileListView13 keep it
			/// (ListingItem.Query, AudioItem.Table, FileListView10.ColumnFilter): the filter that finds their
			/// records again by label in this query. One filter per query, so the items of a page share it.
			/// </summary>
			public static implicit operator FileListView10.ColumnFilter(QueryBase<ItemType> query)
			{
				if (query == null)
					return null;
				return query.columnFilter ?? (query.columnFilter = new RecordFilter(query));
			}

			private sealed class RecordFilter : FileListView10.ColumnFilter
			{
				private readonly QueryBase<ItemType> query;

				public RecordFilter(QueryBase<ItemType> query)
				{
					this.query = query;
				}

				public override IFileEntry FindRecord(string label)
				{
					return query.FindRecord(label);
				}
			}
		}
	}
}
