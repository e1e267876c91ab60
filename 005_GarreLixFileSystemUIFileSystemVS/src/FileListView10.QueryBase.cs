namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Data.Linq;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;

	public partial class FileListView10
	{
		/// <summary>
		/// The caches and the combined filter that FileListView10.cs and FileListView10.Clauses.cs read, the record
		/// lookup that ColumnFilter asks for.
		/// </summary>
		public abstract partial class FileQueryBase<ItemType>
		{
			/// <summary>
			/// The applied filter, its compiled form, the cached lambda parameter and the key-filter builder under
			/// the hidden names the queries built on this base (FileListView7's, through FileListView17.QueryBase)
			/// read them by, and the member a query's copy carries over (the copy's parameter, ParameterExpr).
			/// </summary>
			public Expression<Func<ItemType, bool>> __1510851633 { get { return FilterExpression; } set { FilterExpression = value; } }
			public Func<ItemType, bool> __1488656347 { get { return FilterPredicate; } set { FilterPredicate = value; } }
			public ParameterExpression _1860837233 { get { return parameter; } set { parameter = value; } }
			public ParameterExpression __1768156952 { get { return ParameterExpr; } set { ParameterExpr = value; } }

			protected void _147161953(IFileEntry entity, string[] keys, ParameterExpression d, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool isValid)
			{
				BuildPredicate(entity, keys, d, out expression, out predicate, out isValid);
			}

			/// <summary>
			/// ApplyFilter caches a null filter under this node, since a dictionary key cannot be null.
			/// </summary>
			private static FilterExpression defaultKey = new FileFilterGroup();

			/// <summary>
			/// ApplyFilter's cache, per filter node: the expression, the member path and the compiled predicate.
			/// BuildCombinedFilter empties it when the combined filter changes.
			/// </summary>
			protected static Dictionary<FilterExpression, ArrayList> CachedFilters = new Dictionary<FilterExpression, ArrayList>();

			/// <summary>
			/// BuildPredicate's cache, per entity label and key text: the expression, the predicate and the
			/// parameter it was built on.
			/// </summary>
			protected static Dictionary<string, ArrayList> compiledCache = new Dictionary<string, ArrayList>();

			/// <summary>
			/// The filter that BuildCombinedFilter ANDs together for every query of this ItemType, and its
			/// compiled form.
			/// </summary>
			protected static Expression<Func<ItemType, bool>> CombinedExpression = null;

			protected static Func<ItemType, bool> CombinedPredicate = null;

			/// <summary>
			/// The pipeline of the views' queries (FileListView16.FileIdSource9, FileListView17.SecondKeyQuery): order Source by key in the
			/// context's direction, then by the context's sort column, append the named columns not yet
			/// ordered on, and keep the records that pass the key filter built for entry and the applied
			/// filter. Null with ok false when a step fails.
			/// </summary>
			protected IEnumerable<ItemType> EnumerateOrdered<TKey>(IFileEntry entry, string[] names, Expression<Func<ItemType, TKey>> key, out bool ok)
			{
				IEnumerable<ItemType> result;
				ok = true;
				if (Source is IQueryable<ItemType>)
					result = QueryContext.IsAscending ? ((IQueryable<ItemType>)Source).OrderBy(key) : ((IQueryable<ItemType>)Source).OrderByDescending(key);
				else
					result = QueryContext.IsAscending ? Source.OrderBy(key.Compile()) : Source.OrderByDescending(key.Compile());

				if (QueryContext.SortColumn != null)
				{
					QueryContext.SortColumn.Sorter.ApplyChain<ItemType>(ref result, out ok);
					if (!ok) return null;
				}

				if (names != null && names.Length > 0)
				{
					FileNode[] ordered = QueryContext.OrderedColumns;
					foreach (FileNode column in QueryContext.AllColumns.Where(d => names.Contains(d.Name)))
					{
						if (column.IsExcluded || (column.Parent != null && column.Parent.IsExcluded))
							continue;
						if (ordered.Any(d => d.Name == column.Name))
							continue;
						AppendResult last;
						column.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out last, out ok);
						if (!ok) return null;
					}
				}

				Expression<Func<ItemType, bool>> filterExpression;
				Func<ItemType, bool> filter;
				ParameterExpression filterParameter = FilterExpression != null ? FilterExpression.Parameters[0] : (parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d")));
				BuildPredicate(entry, names, filterParameter, out filterExpression, out filter, out ok);
				if (!ok) return null;

				if (FilterExpression != null)
				{
					if (filterExpression != null)
					{
						Func<ItemType, bool> keyFilter = filter;
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpression.Body, FilterExpression.Body), filterParameter);
						filter = d => keyFilter(d) && FilterPredicate(d);
					}
					else
					{
						filterExpression = FilterExpression;
						filter = FilterPredicate;
					}
				}

				if (filterExpression != null)
					result = result is IQueryable<ItemType> ? ((IQueryable<ItemType>)result).Where(filterExpression) : result.Where(filter);
				return result;
			}

			/// <summary>
			/// The record of Source with the given label that passes the applied filter: the expression for a
			/// query source, the compiled predicate in memory. SingleOrDefault throws when two records share
			/// the label.
			/// </summary>
			public override IFileEntry FindRecord(string label)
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
			/// AddIfLoaded and RemoveIfLoaded touch Source only when it is an EntitySet that has loaded or
			/// assigned values, so that they never force the set to load.
			/// </summary>
			private static bool IsLoadedEntitySet(object source)
			{
				if (source == null || !source.GetType().IsGenericType || source.GetType().GetGenericTypeDefinition() != typeof(EntitySet<>))
					return false;
				return (bool)source.GetType().GetProperty("HasLoadedOrAssignedValues").GetValue(source, null);
			}
		}

		/// <summary>
		/// The part of PrimaryFlagOrder that FileListView10.FlagOrders.cs reads and no file held, as its siblings
		/// SecondFlagOrder and TertiaryFlagOrder hold theirs: the key delegates, made once per ItemType, and
		/// the filter names.
		/// </summary>
		public partial class PrimaryFlagOrder<ItemType>
		{
			private static Func<ItemType, bool?> ascKeySelector;
			private static Func<ItemType, bool?> descKeySelector;
			protected string[] FilterNames = null;

			public PrimaryFlagOrder(string[] filterNames)
			{
				FilterNames = filterNames;
			}

			/// <summary>
			/// The copy shares the filter names and ParameterExpr.
			/// </summary>
			public override IQueryCopy CreateCopy()
			{
				return new PrimaryFlagOrder<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
