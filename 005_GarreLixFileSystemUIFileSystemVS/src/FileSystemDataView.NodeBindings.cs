using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemDataView
	{
		/// <summary>
		/// Node 4's binding (the group node): records ordered by IsSelected first, then by the active sort
		/// node and the selected columns that are not keys, then the key filter (as CustomImageHandler's
		/// CompositeKeyGroupBinding, whose flag column is IsSelected here).
		/// </summary>
		public class CompositeKeyLinked<ItemType> : DataSourceBinding<ItemType> where ItemType : RecordBase, DataRecord2
		{
			protected string[] SelectedColumns = null;
			public CompositeKeyLinked(string[] selectedColumns)
			{
				SelectedColumns = selectedColumns;
			}
			public override IQueryCopy Copy()
			{
				return new CompositeKeyLinked<ItemType>(SelectedColumns) { ParameterExpr = ParameterExpr };
			}
			public override IEnumerable<ItemType> EnumerateFrom(DataRecord2 record, out bool proceed)
			{
				proceed = true;
				IEnumerable<ItemType> items;
				if (QueryContext.SortAscending)
				{
					if (Source as IQueryable<ItemType> != null)
						items = from d in (Source as IQueryable<ItemType>).AsQueryable() orderby d.IsSelected select d;
					else
						items = from d in Source orderby d.IsSelected select d;
				}
				else
				{
					if (Source as IQueryable<ItemType> != null)
						items = from d in (Source as IQueryable<ItemType>).AsQueryable() orderby d.IsSelected descending select d;
					else
						items = from d in Source orderby d.IsSelected descending select d;
				}
				if (QueryContext.ActiveSortNode != null)
				{
					QueryContext.ActiveSortNode.Accessor.ApplyOrder<ItemType>(ref items, out proceed);
					if (!proceed) return null;
				}
				if ((SelectedColumns != null) && (SelectedColumns.Length > 0))
				{
					IEnumerable<FileNode> selectedNodes = from d in QueryContext.AllNodes where SelectedColumns.Contains(d.Name) select d;
					FileNode[] keyNodes = QueryContext.KeyNodes;
					AppendResult appendResult;
					foreach (FileNode node in selectedNodes)
					{
						if (node.IsHidden || (node.Parent != null) && (node.Parent.IsHidden)) continue;
						if (keyNodes.Any(k => k.Name == node.Name)) continue;
						node.Accessor.Append<ItemType>(ref items, QueryContext.SortAscending, out appendResult, out proceed);
						if (!proceed) return null;
					}
				}
				return FilterFrom(this, record, SelectedColumns, items, out proceed);
			}
		}

		/// <summary>
		/// Node 5's binding: the records in the context's sort order, refined by every given (key) node,
		/// then the key filter (as CustomImageHandler's ChildrenBinding).
		/// </summary>
		public class ExportSelectionBinding<ItemType> : DataSourceBinding<ItemType> where ItemType : RecordBase, DataRecord2
		{
			public override string TypeName { get { return "__1107162288"; } }
			public override string SourceName { get { return "__467003715"; } }
			protected FileNode[] KeyNodes = null;
			public ExportSelectionBinding(FileNode[] keyNodes)
			{
				KeyNodes = keyNodes;
			}
			public override IQueryCopy Copy()
			{
				return new ExportSelectionBinding<ItemType>(KeyNodes) { ParameterExpr = ParameterExpr };
			}
			public override IEnumerable<ItemType> EnumerateFrom(DataRecord2 record, out bool proceed)
			{
				return OrderedByNodes(this, record, KeyNodes, out proceed);
			}
		}

		/// <summary>
		/// Node 6's binding: as ExportSelectionBinding under its own name (as CustomImageHandler's
		/// ChildrenListBinding beside ChildrenBinding).
		/// </summary>
		public class ExportRecordBinding<ItemType> : DataSourceBinding<ItemType> where ItemType : RecordBase, DataRecord2
		{
			public override string TypeName { get { return "__1505500569"; } }
			public override string SourceName { get { return "__467003715"; } }
			protected FileNode[] KeyNodes = null;
			public ExportRecordBinding(FileNode[] keyNodes)
			{
				KeyNodes = keyNodes;
			}
			public override IQueryCopy Copy()
			{
				return new ExportRecordBinding<ItemType>(KeyNodes) { ParameterExpr = ParameterExpr };
			}
			public override IEnumerable<ItemType> EnumerateFrom(DataRecord2 record, out bool proceed)
			{
				return OrderedByNodes(this, record, KeyNodes, out proceed);
			}
		}

		/// <summary>The records of a binding in the context's sort order, then each given node's order, then the key filter.</summary>
		private static IEnumerable<ItemType> OrderedByNodes<ItemType>(DataSourceBinding<ItemType> binding, DataRecord2 record, FileNode[] nodes, out bool proceed) where ItemType : RecordBase, DataRecord2
		{
			proceed = true;
			IEnumerable<ItemType> items;
			if (binding.Source is IQueryable<ItemType>)
				items = from d in (binding.Source as IQueryable<ItemType>).AsQueryable() select d;
			else
				items = from d in binding.Source select d;
			AppendResult appended = null;
			if (binding.QueryContext.SortOption != null)
			{
				binding.QueryContext.SortOption.Append<ItemType>(ref items, binding.QueryContext.SortAscending, out appended, out proceed);
				if (!proceed) return null;
				if (appended != null && appended.Successor != null)
				{
					appended.Successor.ApplyTo<ItemType>(ref items, out proceed);
					if (!proceed) return null;
				}
			}
			List<string> names = new List<string>();
			if (nodes != null)
			{
				foreach (FileNode node in nodes)
				{
					node.Accessor.Append<ItemType>(ref items, binding.QueryContext.SortAscending, out appended, out proceed);
					if (!proceed) return null;
					names.Add(node.Name);
				}
			}
			return FilterFrom(binding, record, names.ToArray(), items, out proceed);
		}

		/// <summary>The key filter after record (BuildPredicate), joined with the binding's own filter expression.</summary>
		private static IEnumerable<ItemType> FilterFrom<ItemType>(DataSourceBinding<ItemType> binding, DataRecord2 record, string[] keys, IEnumerable<ItemType> items, out bool proceed) where ItemType : RecordBase, DataRecord2
		{
			return binding.ApplyKeyFilter(record, keys, items, out proceed);
		}

		public abstract partial class DataSourceBinding<ItemType>
		{
			internal IEnumerable<ItemType> ApplyKeyFilter(DataRecord2 record, string[] keys, IEnumerable<ItemType> items, out bool proceed)
			{
				Expression<Func<ItemType, bool>> predicate = null;
				Func<ItemType, bool> combined = null;
				Func<ItemType, bool> extraFilter = null;
				ParameterExpression param = filterExpression == null ? (parameter == null ? parameter = Expression.Parameter(typeof(ItemType), "d") : parameter) : filterExpression.Parameters[0];
				BuildPredicate(record, keys, param, out predicate, out extraFilter, out proceed);
				if (!proceed) return null;
				if (filterExpression != null)
				{
					if (predicate != null)
					{
						predicate = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(predicate.Body, filterExpression.Body), param);
						Func<ItemType, bool> first = extraFilter;
						combined = d => first(d) && compiledFilter(d);
					}
					else
					{
						predicate = filterExpression;
						extraFilter = compiledFilter;
					}
				}
				if (predicate != null)
				{
					if (items as IQueryable<ItemType> != null)
						items = (items as IQueryable<ItemType>).AsQueryable().Where(predicate);
					else
						items = items.Where(combined != null ? combined : extraFilter);
				}
				return items;
			}
		}
	}
}
