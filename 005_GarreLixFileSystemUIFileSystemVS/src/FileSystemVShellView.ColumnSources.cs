namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;

	/// <summary>
	/// The view's column sources that BuildNodes pairs with its steps (nodes 0 to 6), the summary
	/// node's query, and the three context handlers the constructor binds. Each column source orders
	/// by the column its step and FilterCriterion name (AudioTitle, AudioAlbum ...), through the
	/// same sort, chain and filter steps as the view's other sources (PathSource).
	/// </summary>
	public partial class FileSystemVShellView
	{
		public abstract class ColumnKeySource<ItemType, TKey> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			protected ColumnKeySource(string[] filterNames)
			{
				FilterNames = filterNames;
			}

			/// <summary>The column the source orders by.</summary>
			protected abstract Expression<Func<ItemType, TKey>> KeySelector { get; }

			public override IEnumerable<ItemType> BuildQuery(IFileEntry filterEntry, out bool succeeded)
			{
				IEnumerable<ItemType> ordered;
				succeeded = true;
				Expression<Func<ItemType, TKey>> key = KeySelector;
				if (Source is IQueryable<ItemType>)
					ordered = QueryContext.SortAscending ? (Source as IQueryable<ItemType>).OrderBy(key) : (Source as IQueryable<ItemType>).OrderByDescending(key);
				else
					ordered = QueryContext.SortAscending ? Source.OrderBy(key.Compile()) : Source.OrderByDescending(key.Compile());
				if (QueryContext.SortColumn != null)
				{
					QueryContext.SortColumn.Sorter.ApplyChain<ItemType>(ref ordered, out succeeded);
					if (!succeeded)
						return null;
				}
				if (FilterNames != null && FilterNames.Length > 0)
				{
					FileNode[] appliedColumns = QueryContext.AppliedColumns;
					foreach (FileNode column in QueryContext.AllColumns.Where(d => FilterNames.Contains(d.Name)))
					{
						if (column.IsExcluded || (column.Parent != null && column.Parent.IsExcluded))
							continue;
						if (appliedColumns.Any(d => d.Name == column.Name))
							continue;
						AppendResult appendResult;
						column.Sorter.Append<ItemType>(ref ordered, QueryContext.SortAscending, out appendResult, out succeeded);
						if (!succeeded)
							return null;
					}
				}
				Expression<Func<ItemType, bool>> filterExpression;
				Func<ItemType, bool> filter;
				Func<ItemType, bool> combinedFilter = null;
				ParameterExpression filterParameter = RowStaticFilter != null
					? RowStaticFilter.Parameters[0]
					: (DefaultParameter ?? (DefaultParameter = Expression.Parameter(typeof(ItemType), "d")));
				BuildFilterExpression(filterEntry, FilterNames, filterParameter, out filterExpression, out filter, out succeeded);
				if (!succeeded)
					return null;
				if (RowStaticFilter != null)
				{
					if (filterExpression != null)
					{
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpression.Body, RowStaticFilter.Body), filterParameter);
						combinedFilter = d => filter(d) && RowFilter(d);
					}
					else
					{
						filterExpression = RowStaticFilter;
						filter = RowFilter;
					}
				}
				if (filterExpression != null)
				{
					if (ordered is IQueryable<ItemType>)
						ordered = (ordered as IQueryable<ItemType>).Where(filterExpression);
					else
						ordered = ordered.Where(combinedFilter ?? filter);
				}
				return ordered;
			}
		}

		/// <summary>The root node's source (no columns): the records in key (FileID) order.</summary>
		public class EmptySource<ItemType> : ColumnKeySource<ItemType, string> where ItemType : IFileEntry
		{
			// Its own order, first in a page's continuation: the root's FileID (__390303800).
			protected override string[] SortFields { get { return new[] { "FileID" }; } }
			public EmptySource(string[] filterNames) : base(filterNames) { }
			public override IQueryCopy Clone() { return new EmptySource<ItemType>(FilterNames) { ParameterExpr = ParameterExpr }; }
			protected override Expression<Func<ItemType, string>> KeySelector { get { return d => d.__390303800; } }
		}

		public class TitleSource<ItemType> : ColumnKeySource<ItemType, string> where ItemType : IFileEntry
		{
			public TitleSource(string[] filterNames) : base(filterNames) { }
			public override IQueryCopy Clone() { return new TitleSource<ItemType>(FilterNames) { ParameterExpr = ParameterExpr }; }
			protected override Expression<Func<ItemType, string>> KeySelector { get { return d => (d as FileEntry12).AudioTitle; } }
		}

		public class ColumnSource<ItemType> : ColumnKeySource<ItemType, string> where ItemType : IFileEntry
		{
			public ColumnSource(string[] filterNames) : base(filterNames) { }
			public override IQueryCopy Clone() { return new ColumnSource<ItemType>(FilterNames) { ParameterExpr = ParameterExpr }; }
			protected override Expression<Func<ItemType, string>> KeySelector { get { return d => (d as FileEntry12).AudioAlbum; } }
		}

		public class SizeSource<ItemType> : ColumnKeySource<ItemType, string> where ItemType : IFileEntry
		{
			public SizeSource(string[] filterNames) : base(filterNames) { }
			public override IQueryCopy Clone() { return new SizeSource<ItemType>(FilterNames) { ParameterExpr = ParameterExpr }; }
			protected override Expression<Func<ItemType, string>> KeySelector { get { return d => (d as FileEntry12).AudioGenre; } }
		}

		public class DateSource<ItemType> : ColumnKeySource<ItemType, string> where ItemType : IFileEntry
		{
			public DateSource(string[] filterNames) : base(filterNames) { }
			public override IQueryCopy Clone() { return new DateSource<ItemType>(FilterNames) { ParameterExpr = ParameterExpr }; }
			protected override Expression<Func<ItemType, string>> KeySelector { get { return d => (d as FileEntry12).AudioAuthor; } }
		}

		public class TypeSource<ItemType> : ColumnKeySource<ItemType, TimeSpan?> where ItemType : IFileEntry
		{
			public TypeSource(string[] filterNames) : base(filterNames) { }
			public override IQueryCopy Clone() { return new TypeSource<ItemType>(FilterNames) { ParameterExpr = ParameterExpr }; }
			protected override Expression<Func<ItemType, TimeSpan?>> KeySelector { get { return d => (d as FileEntry12).AudioLength; } }
		}

		public class LengthSource<ItemType> : ColumnKeySource<ItemType, int?> where ItemType : IFileEntry
		{
			public LengthSource(string[] filterNames) : base(filterNames) { }
			public override IQueryCopy Clone() { return new LengthSource<ItemType>(FilterNames) { ParameterExpr = ParameterExpr }; }
			protected override Expression<Func<ItemType, int?>> KeySelector { get { return d => (d as FileEntry12).TrackNumber; } }
		}

		/// <summary>
		/// The summary node's query over the root nodes, with no filter of its own (as the other
		/// views' EmptyQuery): a name yields an empty path, a node passes to its child.
		/// </summary>
		public class SummarySource : IQueryCopy
		{
			private FileNode[] selectedNames = null;

			public SummarySource(FileNode[] names)
			{
				selectedNames = names;
			}

			public override string TypeKey { get { return "__1040545276"; } }
			public override string ItemTypeKey { get { return "__1040545276"; } }

			public override FilterExpression CreateFilter()
			{
				return null;
			}

			public override IQueryCopy Clone()
			{
				return new SummarySource(selectedNames) { ParameterExpr = ParameterExpr };
			}

			public override string BuildPath(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded)
			{
				succeeded = true;
				hasValue = true;
				depth++;
				return "";
			}

			public override string BuildPath(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded)
			{
				depth++;
				return node.Child.Query.BuildPath(item, node.Child, ref depth, ref isProperty, out hasValue, out succeeded);
			}

			public override string BuildPath(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded)
			{
				depth++;
				return node.Child.Query.BuildPath(item, node.Child, prefix, ref depth, ref isProperty, out hasValue, out succeeded);
			}
		}

		/// <summary>
		/// The context's inserted, updated and deleted records: those of the view's table
		/// (FileEntry12) go through LoadRecords, which indexes them and tells the live pages.
		/// </summary>
		private void __132225506(RecordBase sender, List<ArchiveRecord> items, string setName)
		{
			LoadTableRecords(items);
		}

		private void _696958505(RecordBase sender, ref List<ArchiveRecord> items, string setName)
		{
			LoadTableRecords(items);
		}

		private void __1472927421(RecordBase sender, List<DataRecord3> items, string setName)
		{
			LoadTableRecords(items);
		}

		private void LoadTableRecords(IEnumerable<RecordBase> items)
		{
			if (items == null)
				return;
			RecordBase[] records = items.Where(d => (object)d is FileEntry12).ToArray();
			if (records.Length > 0)
				LoadRecords(records);
		}
	}
}
