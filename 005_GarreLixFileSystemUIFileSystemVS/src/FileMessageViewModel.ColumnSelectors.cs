namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;

	public partial class FileMessageViewModel
	{
		private delegate VirtualPage CreatePageDelegate();

		private delegate void AddPageDelegate(VirtualPage page);

		/// <summary>
		/// The column node a filter column is bound to: allItems' entry at index, the list built first if
		/// it is not yet. The view builds eight nodes, those of its message columns (the first eight of the
		/// message list FileListView16, whose column indices its filter columns take); the file columns
		/// NameOfFile, FileSize, FileExt, CreateTime and LastWrite (8, 9, 10, 13, 22), which its records do
		/// not carry, get no node (our choice: they stay, unbound, where reading them threw).
		/// </summary>
		private FileNode ColumnNode(int index)
		{
			if (allItems == null) BuildColumnDefinitions(false);
			return index < allItems.Count ? allItems[index] : null;
		}

		public partial class EmptySelector<ItemType>
		{
			/// <summary>
			/// The source with no ordering of its own: only the record's key filter (BuildFilter over
			/// Keys) and the view's current filter (SetFilter) narrow it.
			/// </summary>
			public override IEnumerable<ItemType> GetItems(FileRecord14 record, out bool succeeded)
			{
				IEnumerable<ItemType> items = Source;
				Expression<Func<ItemType, bool>> expression;
				Func<ItemType, bool> compiled;
				ParameterExpression d = WhereExpression != null ? WhereExpression.Parameters[0]
					: (RootParameter ?? (RootParameter = Expression.Parameter(typeof(ItemType), "d")));
				BuildFilter(record, Keys, d, out expression, out compiled, out succeeded);
				if (!succeeded) return null;
				if (expression != null)
					items = items is IQueryable<ItemType> ? (items as IQueryable<ItemType>).Where(expression) : items.Where(compiled);
				if (WhereExpression != null)
					items = items is IQueryable<ItemType> ? (items as IQueryable<ItemType>).Where(WhereExpression) : items.Where(WhereCompiled);
				return items;
			}
		}

		/// <summary>
		/// The FileID column's item source: the items in the order of their Label (the column
		/// FileID stands for in Match), narrowed like EmptySelector's.
		/// </summary>
		public class FileIdSelector<ItemType> : EmptySelector<ItemType> where ItemType : FileRecord14
		{
			public FileIdSelector(string[] keys) : base(keys) { }
			public override IQueryCopy Clone() { return new FileIdSelector<ItemType>(Keys) { ParameterExpr = ParameterExpr }; }
			public override IEnumerable<ItemType> GetItems(FileRecord14 record, out bool succeeded)
			{
				IEnumerable<ItemType> items = base.GetItems(record, out succeeded);
				if (items == null) return null;
				return items is IQueryable<ItemType> ? (items as IQueryable<ItemType>).OrderBy(d => d.Label) : items.OrderBy(d => d.Label);
			}
		}

		// The other FileID nodes of BuildColumnDefinitions select the same way (our choice: the
		// names tell no other rule for one FileID column).
		public class FileIdNestedSelector<ItemType> : FileIdSelector<ItemType> where ItemType : FileRecord14
		{
			public FileIdNestedSelector(string[] keys) : base(keys) { }
			public override IQueryCopy Clone() { return new FileIdNestedSelector<ItemType>(Keys) { ParameterExpr = ParameterExpr }; }
		}
		public class FileIdGroupSelector<ItemType> : FileIdSelector<ItemType> where ItemType : FileRecord14
		{
			public FileIdGroupSelector(string[] keys) : base(keys) { }
			public override IQueryCopy Clone() { return new FileIdGroupSelector<ItemType>(Keys) { ParameterExpr = ParameterExpr }; }
		}
		public class FileIdFlagSelector<ItemType> : FileIdSelector<ItemType> where ItemType : FileRecord14
		{
			public FileIdFlagSelector(string[] keys) : base(keys) { }
			public override IQueryCopy Clone() { return new FileIdFlagSelector<ItemType>(Keys) { ParameterExpr = ParameterExpr }; }
		}
		public class FileIdRangeSelector<ItemType> : FileIdSelector<ItemType> where ItemType : FileRecord14
		{
			public FileIdRangeSelector(string[] keys) : base(keys) { }
			public override IQueryCopy Clone() { return new FileIdRangeSelector<ItemType>(Keys) { ParameterExpr = ParameterExpr }; }
		}
		public class FileIdSortSelector<ItemType> : FileIdSelector<ItemType> where ItemType : FileRecord14
		{
			public FileIdSortSelector(string[] keys) : base(keys) { }
			public override IQueryCopy Clone() { return new FileIdSortSelector<ItemType>(Keys) { ParameterExpr = ParameterExpr }; }
		}
		public class FileIdCountSelector<ItemType> : FileIdSelector<ItemType> where ItemType : FileRecord14
		{
			public FileIdCountSelector(string[] keys) : base(keys) { }
			public override IQueryCopy Clone() { return new FileIdCountSelector<ItemType>(Keys) { ParameterExpr = ParameterExpr }; }
		}
		public class FileIdLastSelector<ItemType> : FileIdSelector<ItemType> where ItemType : FileRecord14
		{
			public FileIdLastSelector(string[] keys) : base(keys) { }
			public override IQueryCopy Clone() { return new FileIdLastSelector<ItemType>(Keys) { ParameterExpr = ParameterExpr }; }
		}

		/// <summary>
		/// The empty node's sort step: it leaves the sequence as it is.
		/// </summary>
		public class NoOperator<ItemType> : AppendResult
		{
			public NoOperator() { }
			public NoOperator(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
		}

		// The FileID nodes' sort steps order by Label under the name FileID, as FileListView4's
		// FileIdOrder does.
		public class FileIdEqualsOperator<ItemType> : FileListView4.FileIdOrder<ItemType>
		{
			public FileIdEqualsOperator() { }
			public FileIdEqualsOperator(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override AppendResult CreateInstance() { return new FileIdEqualsOperator<ItemType>(); }
		}
		public class FileIdNestedOperator<ItemType> : FileListView4.FileIdOrder<ItemType>
		{
			public FileIdNestedOperator() { }
			public FileIdNestedOperator(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override AppendResult CreateInstance() { return new FileIdNestedOperator<ItemType>(); }
		}
		public class FileIdGroupOperator<ItemType> : FileListView4.FileIdOrder<ItemType>
		{
			public FileIdGroupOperator() { }
			public FileIdGroupOperator(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override AppendResult CreateInstance() { return new FileIdGroupOperator<ItemType>(); }
		}
		public class FileIdFlagOperator<ItemType> : FileListView4.FileIdOrder<ItemType>
		{
			public FileIdFlagOperator() { }
			public FileIdFlagOperator(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override AppendResult CreateInstance() { return new FileIdFlagOperator<ItemType>(); }
		}
		public class FileIdRangeOperator<ItemType> : FileListView4.FileIdOrder<ItemType>
		{
			public FileIdRangeOperator() { }
			public FileIdRangeOperator(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override AppendResult CreateInstance() { return new FileIdRangeOperator<ItemType>(); }
		}
		public class FileIdSortOperator<ItemType> : FileListView4.FileIdOrder<ItemType>
		{
			public FileIdSortOperator() { }
			public FileIdSortOperator(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override AppendResult CreateInstance() { return new FileIdSortOperator<ItemType>(); }
		}
		public class FileIdCountOperator<ItemType> : FileListView4.FileIdOrder<ItemType>
		{
			public FileIdCountOperator() { }
			public FileIdCountOperator(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override AppendResult CreateInstance() { return new FileIdCountOperator<ItemType>(); }
		}
		public class FileIdLastOperator<ItemType> : FileListView4.FileIdOrder<ItemType>
		{
			public FileIdLastOperator() { }
			public FileIdLastOperator(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override AppendResult CreateInstance() { return new FileIdLastOperator<ItemType>(); }
		}
	}
}
