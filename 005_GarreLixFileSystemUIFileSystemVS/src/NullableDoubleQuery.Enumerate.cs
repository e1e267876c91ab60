using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView17
	{
		public partial class NullableDoubleQuery<ItemType>
		{
			/// <summary>
			/// The pipeline of the view's other queries (NullableFlagSortedQuery ...) with the image rating
			/// (_424662796, the nullable double of FileEntry9 that RatingSortColumn, its column in the view's
			/// node list, sorts by) as the first key. Returns null on failure.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				succeeded = true;
				IEnumerable<ItemType> result;
				if (QueryContext.IsAscending)
					result = Source is IQueryable<ItemType> ? Queryable.OrderBy(((IQueryable<ItemType>)Source), d => ((Data.FileSystemVShellDB.FileEntry9)(object)d)._424662796) : Source.OrderBy(d => ((Data.FileSystemVShellDB.FileEntry9)(object)d)._424662796);
				else
					result = Source is IQueryable<ItemType> ? Queryable.OrderByDescending(((IQueryable<ItemType>)Source), d => ((Data.FileSystemVShellDB.FileEntry9)(object)d)._424662796) : Source.OrderByDescending(d => ((Data.FileSystemVShellDB.FileEntry9)(object)d)._424662796);
				if (QueryContext.PrimaryColumn != null)
				{
					QueryContext.PrimaryColumn.Sorter.ApplyChain<ItemType>(ref result, out succeeded);
					if (!succeeded) return null;
				}
				if (FilterNames != null && FilterNames.Length > 0)
				{
					foreach (var column in QueryContext.AllColumns.Where(d => FilterNames.Contains(d.Name)))
					{
						if (column.IsDisabled || column.Parent != null && column.Parent.IsDisabled) continue;
						if (QueryContext.SortColumns.Any(sorted => sorted.Name == column.Name)) continue;
						AppendResult appendResult;
						column.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out appendResult, out succeeded);
						if (!succeeded) return null;
					}
				}
				Expression<Func<ItemType, bool>> filter = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression param;
				if (FilterExpression != null)
					param = FilterExpression.Parameters[0];
				else
				{
					if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d");
					param = parameter;
				}
				BuildPredicate(entry, FilterNames, param, out filter, out predicate, out succeeded);
				if (!succeeded) return null;
				if (FilterExpression != null)
				{
					if (filter != null)
					{
						filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), param);
						combined = d => predicate(d) && FilterPredicate(d);
					}
					else
					{
						filter = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				if (filter != null)
					result = result is IQueryable<ItemType> ? Queryable.Where((IQueryable<ItemType>)result, filter) : result.Where(combined ?? predicate);
				return result;
			}
		}
	}
}
