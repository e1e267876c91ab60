/*
 * Query classes nested in FileColumns that order a sequence of file entries by one nullable flag
 * (pinned, starred or archived) and then add column sort rules and a filter on top. The three
 * Execute methods shown follow the same path: order by the flag in the direction set by
 * QueryContext.SortAscending, apply the current sort column's rule, append rules for named columns
 * not already sorted, then build a filter with BuildFilter and AND it with any extra filter.
 * IQueryable sources stay on Queryable so expression trees reach the provider, while other
 * sequences use Enumerable with compiled delegates. A step that reports failure makes Execute
 * return null with succeeded false.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	using System.Collections;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Linq;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;

	public partial class FileColumns : DependencyObject, IPagedDocument
	{
		public partial class NamedFilterQuery<ItemType> : QueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Orders by IsPinned first, so later sort rules work on an already ordered sequence;
			/// returns null whenever a sort rule or BuildFilter sets succeeded to false.
			/// </summary>
			public override IEnumerable<ItemType> Execute(IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> items;
				IEnumerable<FileNode> nodes;
				FileNode[] sortedColumns;
				Boolean found;
				AppendResult appendResult;
				Expression<Func<ItemType, Boolean>> filterExpression;
				Func<ItemType, Boolean> filterFunc;
				Func<ItemType, Boolean> combinedFunc;
				ParameterExpression parameter;

				// Starts as true so that a query with no sort column, no filter names and no
				// failing step reports success.
				succeeded = true;

				// In LINQ to Objects a null bool? sorts before false, which sorts before true, so
				// ascending puts pinned entries last and descending puts them first.
				if (QueryContext.SortAscending)
				{
					// Checking for IQueryable keeps the ordering as an expression the provider can
					// translate instead of pulling every row into memory.
					if (Source is IQueryable<ItemType>)
					{
						items = Queryable.OrderBy<ItemType, Nullable<Boolean>>(Source.AsQueryable(), (ItemType d) => ((IFileEntry)(d as FileRecord31)).IsPinned);
					}
					else
					{
						items = Enumerable.OrderBy<ItemType, Nullable<Boolean>>(Source, (ItemType d) => ((IFileEntry)(d as FileRecord31)).IsPinned);
					}
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						items = Queryable.OrderByDescending<ItemType, Nullable<Boolean>>(Source.AsQueryable(), (ItemType d) => ((IFileEntry)(d as FileRecord31)).IsPinned);
					}
					else
					{
						items = Enumerable.OrderByDescending<ItemType, Nullable<Boolean>>(Source, (ItemType d) => ((IFileEntry)(d as FileRecord31)).IsPinned);
					}
				}

				if (QueryContext.SortColumn != null)
				{
					// The rule gets the ordered sequence by ref and may replace it with a further
					// ordered one.
					QueryContext.SortColumn.SortRule.Apply<ItemType>(ref items, out succeeded);

					if (!succeeded)
					{
						return null;
					}
				}

				// A null or empty FilterNames skips this step entirely and leaves the order from
				// the flag and sort column.
				if (FilterNames != null && FilterNames.Length > 0)
				{
					// Selects the columns whose Name appears in FilterNames, in the order of
					// AllColumns rather than the order of FilterNames.
					nodes = QueryContext.AllColumns.Where(new Func<FileNode, Boolean>((FileNode d) => FilterNames.Contains(d.Name)));

					sortedColumns = QueryContext.SortedColumns;

					foreach (var node in nodes)
					{
						// A column is skipped if it or its direct parent is excluded; only one
						// level of parent is checked.
						if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))
						{
							continue;
						}

						found = false;

						// Example: FilterNames {"Size","Type"} with "Size" already in
						// SortedColumns appends a rule only for "Type", so no column is ordered
						// twice.
						foreach (FileNode column in sortedColumns)
						{
							if (column.Name == node.Name)
							{
								found = true;

								break;
							}
						}

						if (!found)
						{
							// Appended rules use the same direction as the flag ordering.
							node.SortRule.Append<ItemType>(ref items, QueryContext.SortAscending, out appendResult, out succeeded);

							if (!succeeded)
							{
								return null;
							}
						}
					}
				}

				filterExpression = null;

				filterFunc = null;

				combinedFunc = null;

				// The extra filter's own parameter is reused because its body refers to that exact
				// ParameterExpression; combining it with a body built on a different parameter
				// would leave an unbound variable in the lambda.
				if (ExtraFilterExpression != null)
				{
					parameter = ExtraFilterExpression.Parameters[0];
				}
				else
				{
					// Created once and cached, so repeated calls build filters over the same
					// parameter object.
					if (DefaultParameter == null)
					{
						DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
					}

					parameter = DefaultParameter;
				}

				// Builds both an expression and a delegate form of the filter, so either Queryable
				// or Enumerable can use it below.
				BuildFilter(entry, FilterNames, parameter, out filterExpression, out filterFunc, out succeeded);

				if (!succeeded)
				{
					return null;
				}

				if (ExtraFilterExpression != null)
				{
					if (filterExpression != null)
					{
						// Both bodies share the parameter, so their AND can be wrapped in one
						// lambda over it.
						filterExpression = Expression.Lambda<Func<ItemType, Boolean>>(Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body), parameter);

						// Delegate counterpart of the combined expression, used when items are not
						// IQueryable.
						combinedFunc = (ItemType d) => filterFunc(d) && ExtraFilterFunc(d);
					}
					else
					{
						// With no filter of its own, the extra filter is used by itself in both
						// forms.
						filterExpression = ExtraFilterExpression;

						filterFunc = ExtraFilterFunc;
					}
				}

				// With no filter at all, the ordered sequence is returned unfiltered.
				if (filterExpression != null)
				{
					if (items is IQueryable<ItemType>)
					{
						items = items.AsQueryable().Where(filterExpression);
					}
					else
					{
						// combinedFunc is set only when both filters exist; otherwise filterFunc
						// holds whichever single filter applies.
						items = Enumerable.Where(items, combinedFunc ?? filterFunc);
					}
				}

				// Execution is deferred: ordering and filtering run only when the caller
				// enumerates the result.
				return items;
			}
		}

		/// <summary>
		/// Same pipeline as NamedFilterQuery, but the first ordering key is IsStarred.
		/// </summary>
		public class StarredOrderedQuery<ItemType> : QueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Column names used both to pick extra sort columns and as input to BuildFilter.
			/// </summary>
			protected string[] FilterNames = null;

			public StarredOrderedQuery(string[] filterNames)
			{
				FilterNames = filterNames;
			}

			/// <summary>
			/// The copy holds the same FilterNames array instance and the same ExtraFilter, so
			/// changing that array's contents affects both queries.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new StarredOrderedQuery<ItemType>(FilterNames)
				{
					ExtraFilter = ExtraFilter
				};
			}

			public override IEnumerable<ItemType> Execute(IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> items;
				IEnumerable<FileNode> nodes;
				FileNode[] sortedColumns;
				Boolean found;
				AppendResult appendResult;
				Expression<Func<ItemType, Boolean>> filterExpression;
				Func<ItemType, Boolean> filterFunc;
				Func<ItemType, Boolean> combinedFunc;
				ParameterExpression parameter;

				succeeded = true;

				// Ascending places starred entries after null and unstarred ones; descending
				// places them first.
				if (QueryContext.SortAscending)
				{
					if (Source is IQueryable<ItemType>)
					{
						items = Queryable.OrderBy<ItemType, Nullable<Boolean>>(Source.AsQueryable(), (ItemType d) => ((IFileEntry)(d as FileRecord31)).IsStarred);
					}
					else
					{
						items = Enumerable.OrderBy<ItemType, Nullable<Boolean>>(Source, (ItemType d) => ((IFileEntry)(d as FileRecord31)).IsStarred);
					}
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						items = Queryable.OrderByDescending<ItemType, Nullable<Boolean>>(Source.AsQueryable(), (ItemType d) => ((IFileEntry)(d as FileRecord31)).IsStarred);
					}
					else
					{
						items = Enumerable.OrderByDescending<ItemType, Nullable<Boolean>>(Source, (ItemType d) => ((IFileEntry)(d as FileRecord31)).IsStarred);
					}
				}

				if (QueryContext.SortColumn != null)
				{
					QueryContext.SortColumn.SortRule.Apply<ItemType>(ref items, out succeeded);

					if (!succeeded)
					{
						return null;
					}
				}

				// Same column selection as in NamedFilterQuery: excluded columns and those already
				// in SortedColumns get no appended rule.
				if (FilterNames != null && FilterNames.Length > 0)
				{
					nodes = QueryContext.AllColumns.Where(new Func<FileNode, Boolean>((FileNode d) => FilterNames.Contains(d.Name)));

					sortedColumns = QueryContext.SortedColumns;

					foreach (var node in nodes)
					{
						if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))
						{
							continue;
						}

						found = false;

						foreach (FileNode column in sortedColumns)
						{
							if (column.Name == node.Name)
							{
								found = true;

								break;
							}
						}

						if (!found)
						{
							node.SortRule.Append<ItemType>(ref items, QueryContext.SortAscending, out appendResult, out succeeded);

							if (!succeeded)
							{
								return null;
							}
						}
					}
				}

				filterExpression = null;

				filterFunc = null;

				combinedFunc = null;

				if (ExtraFilterExpression != null)
				{
					parameter = ExtraFilterExpression.Parameters[0];
				}
				else
				{
					if (DefaultParameter == null)
					{
						DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
					}

					parameter = DefaultParameter;
				}

				// From here on the filter building matches NamedFilterQuery step for step.
				BuildFilter(entry, FilterNames, parameter, out filterExpression, out filterFunc, out succeeded);

				if (!succeeded)
				{
					return null;
				}

				if (ExtraFilterExpression != null)
				{
					if (filterExpression != null)
					{
						filterExpression = Expression.Lambda<Func<ItemType, Boolean>>(Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body), parameter);

						combinedFunc = (ItemType d) => filterFunc(d) && ExtraFilterFunc(d);
					}
					else
					{
						filterExpression = ExtraFilterExpression;

						filterFunc = ExtraFilterFunc;
					}
				}

				if (filterExpression != null)
				{
					if (items is IQueryable<ItemType>)
					{
						items = items.AsQueryable().Where(filterExpression);
					}
					else
					{
						items = Enumerable.Where(items, combinedFunc ?? filterFunc);
					}
				}

				return items;
			}
		}

		/// <summary>
		/// Same pipeline again, with IsArchived as the first ordering key.
		/// </summary>
		public class ArchivedOrderedQuery<ItemType> : QueryBase<ItemType>
			where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			public ArchivedOrderedQuery(string[] filterNames)
			{
				FilterNames = filterNames;
			}

			/// <summary>
			/// The clone shares the FilterNames array and ExtraFilter with the original query.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new ArchivedOrderedQuery<ItemType>(FilterNames)
				{
					ExtraFilter = ExtraFilter
				};
			}

			public override IEnumerable<ItemType> Execute(IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> items;
				IEnumerable<FileNode> nodes;
				FileNode[] sortedColumns;
				Boolean found;
				AppendResult appendResult;
				Expression<Func<ItemType, Boolean>> filterExpression;
				Func<ItemType, Boolean> filterFunc;
				Func<ItemType, Boolean> combinedFunc;
				ParameterExpression parameter;

				succeeded = true;

				// Ascending places archived entries after null and non-archived ones; descending
				// places them first.
				if (QueryContext.SortAscending)
				{
					if (Source is IQueryable<ItemType>)
					{
						items = Queryable.OrderBy<ItemType, Nullable<Boolean>>(Source.AsQueryable(), (ItemType d) => ((IFileEntry)(d as FileRecord31)).IsArchived);
					}
					else
					{
						items = Enumerable.OrderBy<ItemType, Nullable<Boolean>>(Source, (ItemType d) => ((IFileEntry)(d as FileRecord31)).IsArchived);
					}
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						items = Queryable.OrderByDescending<ItemType, Nullable<Boolean>>(Source.AsQueryable(), (ItemType d) => ((IFileEntry)(d as FileRecord31)).IsArchived);
					}
					else
					{
						items = Enumerable.OrderByDescending<ItemType, Nullable<Boolean>>(Source, (ItemType d) => ((IFileEntry)(d as FileRecord31)).IsArchived);
					}
				}

				if (QueryContext.SortColumn != null)
				{
					QueryContext.SortColumn.SortRule.Apply<ItemType>(ref items, out succeeded);

					if (!succeeded)
					{
						return null;
					}
				}

				// Names in FilterNames that match no column in AllColumns have no effect on
				// ordering.
				if (FilterNames != null && FilterNames.Length > 0)
				{
					nodes = QueryContext.AllColumns.Where(new Func<FileNode, Boolean>((FileNode d) => FilterNames.Contains(d.Name)));

					sortedColumns = QueryContext.SortedColumns;

					foreach (var node in nodes)
					{
						if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))
						{
							continue;
						}

						found = false;

						foreach (FileNode column in sortedColumns)
						{
							if (column.Name == node.Name)
							{
								found = true;

								break;
							}
						}

						if (!found)
						{
							node.SortRule.Append<ItemType>(ref items, QueryContext.SortAscending, out appendResult, out succeeded);

							if (!succeeded)
							{
								return null;
							}
						}
					}
				}

				filterExpression = null;

				filterFunc = null;

				combinedFunc = null;

				if (ExtraFilterExpression != null)
				{
					parameter = ExtraFilterExpression.Parameters[0];
				}
				else
				{
					if (DefaultParameter == null)
					{
						DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
					}

					parameter = DefaultParameter;
				}

				BuildFilter(entry, FilterNames, parameter, out filterExpression, out filterFunc, out succeeded);

				if (!succeeded)
				{
					return null;
				}

				// An extra filter is ANDed with the built one, so an entry must pass both.
				if (ExtraFilterExpression != null)
				{
					if (filterExpression != null)
					{
						filterExpression = Expression.Lambda<Func<ItemType, Boolean>>(Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body), parameter);

						combinedFunc = (ItemType d) => filterFunc(d) && ExtraFilterFunc(d);
					}
					else
					{
						filterExpression = ExtraFilterExpression;

						filterFunc = ExtraFilterFunc;
					}
				}

				if (filterExpression != null)
				{
					if (items is IQueryable<ItemType>)
					{
						items = items.AsQueryable().Where(filterExpression);
					}
					else
					{
						items = Enumerable.Where(items, combinedFunc ?? filterFunc);
					}
				}

				return items;
			}
		}

		public partial class HiddenOrderedQuery<ItemType> : QueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Filter names passed to the constructor and carried over by Clone.
			/// </summary>
			protected string[] FilterNames = null;

			public HiddenOrderedQuery(string[] filterNames)
			{
				FilterNames = filterNames;
			}

			/// <summary>
			/// Builds a new query with the same filter names and extra filter, sharing the array.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new HiddenOrderedQuery<ItemType>(FilterNames)
				{
					ExtraFilter = ExtraFilter
				};
			}
		}
	}
}

#pragma warning restore 1591
