using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	partial class FileFilterCatalog
	{
		public partial class PlainQuery<ItemType>
		{
			/// <summary>
			/// The plain query of the catalog: it leaves the source in its own order (no column of its own
			/// comes first), then applies the current sort chain, the named columns not sorted yet and the
			/// filter, as the catalog's ordered queries do after their first key. Returns null on failure.
			/// </summary>
			public override IEnumerable<ItemType> EnumerateSource(FileRecord18 filterRecord, out bool succeeded)
			{
				succeeded = true;
				IEnumerable<ItemType> items = Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).Select(d => d) : Source.Select(d => d);

				if (QueryContext.CurrentSortNode != null)
				{
					QueryContext.CurrentSortNode.SortHandler.ApplyTo(ref items, out succeeded);
					if (succeeded == false) return default(IEnumerable<ItemType>);
				}
				if (FilterNames != null && FilterNames.Length > 0)
				{
					var values = QueryContext.Columns.Where(ddd => FilterNames.Contains(ddd.Name));
					var sortColumns = QueryContext.SortColumns;
					foreach (var column in values)
					{
						if (column.IsExcluded == true || (column.LinkedNode != null && column.LinkedNode.IsExcluded == true)) continue;
						if (sortColumns.Any(col => col.Name == column.Name)) continue;
						AppendResult appendResult;
						column.SortHandler.Append(ref items, QueryContext.SortAscending, out appendResult, out succeeded);
						if (succeeded == false) return default(IEnumerable<ItemType>);
					}
				}

				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression filterParameter;
				if (FilterExpression != null)
					filterParameter = FilterExpression.Parameters[0];
				else
				{
					if (parameterExpression == null) parameterExpression = Expression.Parameter(typeof(ItemType), "d");
					filterParameter = parameterExpression;
				}
				BuildExpression(filterRecord, FilterNames, filterParameter, out expression, out predicate, out succeeded);
				if (succeeded == false) return null;

				if (FilterExpression != null)
				{
					if (expression != null)
					{
						expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, FilterExpression.Body), filterParameter);
						combined = item => predicate(item) && CompiledFilter(item);
					}
					else
					{
						expression = FilterExpression;
						predicate = CompiledFilter;
					}
				}
				if (expression != null)
					items = (items is IQueryable<ItemType>) ? ((IQueryable<ItemType>)items).Where(expression) : items.Where(combined != null ? combined : predicate);
				return items;
			}
		}
	}
}
