/*
 * Sorts a sequence of file entries by one of three flag values read from FileEntry13, then adds
 * more sorting and filtering on top. Each Execute takes its direction from
 * QueryContext.SortAscending. When Source is an IQueryable, the work stays an IQueryable so the
 * provider can translate it; otherwise it runs through in-memory LINQ. After the flag ordering,
 * the context's primary sort node gets a turn, sorters are appended for named sort nodes not yet
 * applied, and the filter from BuildFilter is ANDed with any FilterExpr the query holds. A false
 * ok from any step stops the pipeline and returns null.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView3
	{
		public partial class FlagAOrderedQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Returns null with ok false when the primary sort, an appended sorter or BuildFilter
			/// reports failure; otherwise returns the ordered and possibly filtered sequence, still
			/// an IQueryable when Source was one.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entity, out bool ok)
			{
				System.Collections.Generic.IEnumerable<ItemType> result;
				ok = true;
				// The ordering key is FlagA read through an "as FileEntry13" cast. The Queryable
				// overloads keep the lambda as an expression tree for the provider, while the
				// Enumerable overloads compile it to a delegate.
				if (QueryContext.SortAscending) result = Source is System.Linq.IQueryable<ItemType> ? (System.Collections.Generic.IEnumerable<ItemType>)System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable(Source), d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).FlagA) : System.Linq.Enumerable.OrderBy(Source, d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).FlagA);
				else result = Source is System.Linq.IQueryable<ItemType> ? (System.Collections.Generic.IEnumerable<ItemType>)System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable(Source), d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).FlagA) : System.Linq.Enumerable.OrderByDescending(Source, d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).FlagA);
				// Runs after the flag ordering and may replace result through the ref parameter.
				// Its ok is passed straight back to the caller.
				if (QueryContext.PrimarySortNode != null) { QueryContext.PrimarySortNode.Sorter.ApplySort(ref result, out ok); if (!ok) return null; }
				// A null or empty FilterNames skips the appending loop entirely, so only the flag
				// ordering and the primary sort take effect.
				if (FilterNames != null && FilterNames.Length > 0)
				{
					foreach (var node in System.Linq.Enumerable.Where(QueryContext.SortNodes, d => System.Linq.Enumerable.Contains(FilterNames, d.Name)))
					{
						// A node is skipped if it or its direct parent is disabled; only one level
						// of parent is checked.
						if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)) continue;
						bool applied = false;
						// Nodes are matched by Name, not by reference. For example, with SortNodes
						// "Size" and "Date", FilterNames {"Date"} and AppliedNodes already holding
						// a "Date", nothing is appended.
						foreach (var other in QueryContext.AppliedNodes) { if (other.Name == node.Name) { applied = true; break; } }
						// Every appended sorter uses the same direction as the flag ordering, and
						// the first failing Append ends Execute with null.
						if (!applied) { node.Sorter.Append(ref result, QueryContext.SortAscending, out AppendResult appendResult, out ok); if (!ok) return null; }
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr = null;
				System.Func<ItemType, bool> combinedFilter = null;
				// The AndAlso combination below needs both lambda bodies to share one
				// ParameterExpression, so FilterExpr's own parameter is reused. Otherwise a
				// parameter named "d" is created once and cached in DefaultParameter.
				System.Linq.Expressions.ParameterExpression parameter = FilterExpr != null ? FilterExpr.Parameters[0] : (DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				// Produces a matching expression and delegate for the same filter; either may come
				// back null when there is nothing to filter on.
				BuildFilter(entity, FilterNames, parameter, out filterExpr, out System.Func<ItemType, bool> filterFunc, out ok);
				if (ok)
				{
					if (FilterExpr != null)
					{
						if (filterExpr != null)
						{
							// Joins the two bodies into a single lambda over the shared parameter,
							// so a query provider sees one predicate.
							filterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, FilterExpr.Body), parameter);
							// The delegate counterpart of the combined expression, used only on
							// the in-memory path. It captures the local filterFunc.
							combinedFilter = d => filterFunc(d) && FilterFunc(d);
						}
						else { filterExpr = FilterExpr; filterFunc = FilterFunc; }
					}
					// The IQueryable path filters with the expression and the in-memory path with
					// a delegate. No filter at all is applied when neither BuildFilter nor
					// FilterExpr supplied one.
					if (filterExpr != null) result = result is System.Linq.IQueryable<ItemType> ? System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(result), filterExpr) : System.Linq.Enumerable.Where(result, combinedFilter ?? filterFunc);
					return result;
				}
				else return null;
			}
		}

		/// <summary>
		/// Same pipeline as FlagAOrderedQuery, but ordered by FlagB.
		/// </summary>
		public class FlagBOrderedQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// The names array selects which sort nodes may be appended and is also handed to
			/// BuildFilter.
			/// </summary>
			protected string[] FilterNames = null; public FlagBOrderedQuery(string[] names) { FilterNames = names; }
			/// <summary>
			/// The copy shares the same FilterNames array instance and parameter expression. Other
			/// state is not carried over here.
			/// </summary>
			public override IQueryCopy CloneQuery() { return new FlagBOrderedQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr }; }
			public override System.Collections.Generic.IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entity, out bool ok)
			{
				System.Collections.Generic.IEnumerable<ItemType> result;
				ok = true;
				// Orders by FlagB through the FileEntry13 cast, keeping the IQueryable path when
				// Source supports it.
				if (QueryContext.SortAscending) result = Source is System.Linq.IQueryable<ItemType> ? (System.Collections.Generic.IEnumerable<ItemType>)System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable(Source), d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).FlagB) : System.Linq.Enumerable.OrderBy(Source, d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).FlagB);
				else result = Source is System.Linq.IQueryable<ItemType> ? (System.Collections.Generic.IEnumerable<ItemType>)System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable(Source), d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).FlagB) : System.Linq.Enumerable.OrderByDescending(Source, d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).FlagB);
				if (QueryContext.PrimarySortNode != null) { QueryContext.PrimarySortNode.Sorter.ApplySort(ref result, out ok); if (!ok) return null; }
				if (FilterNames != null && FilterNames.Length > 0)
				{
					foreach (var node in System.Linq.Enumerable.Where(QueryContext.SortNodes, d => System.Linq.Enumerable.Contains(FilterNames, d.Name)))
					{
						if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)) continue;
						bool applied = false;
						foreach (var other in QueryContext.AppliedNodes) { if (other.Name == node.Name) { applied = true; break; } }
						// Stops at the first sorter whose Append reports failure.
						if (!applied) { node.Sorter.Append(ref result, QueryContext.SortAscending, out AppendResult appendResult, out ok); if (!ok) return null; }
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr = null;
				System.Func<ItemType, bool> combinedFilter = null;
				// Reuses FilterExpr's parameter so the two lambda bodies can be combined in one
				// expression.
				System.Linq.Expressions.ParameterExpression parameter = FilterExpr != null ? FilterExpr.Parameters[0] : (DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				BuildFilter(entity, FilterNames, parameter, out filterExpr, out System.Func<ItemType, bool> filterFunc, out ok);
				if (ok)
				{
					if (FilterExpr != null)
					{
						if (filterExpr != null)
						{
							filterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, FilterExpr.Body), parameter);
							combinedFilter = d => filterFunc(d) && FilterFunc(d);
						}
						else { filterExpr = FilterExpr; filterFunc = FilterFunc; }
					}
					// Applies either the combined or the single filter, choosing expression or
					// delegate to match the kind of result.
					if (filterExpr != null) result = result is System.Linq.IQueryable<ItemType> ? System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(result), filterExpr) : System.Linq.Enumerable.Where(result, combinedFilter ?? filterFunc);
					return result;
				}
				else return null;
			}
		}

		/// <summary>
		/// Same pipeline as FlagAOrderedQuery, but ordered by FlagC.
		/// </summary>
		public class FlagCOrderedQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			protected string[] FilterNames = null; public FlagCOrderedQuery(string[] names) { FilterNames = names; }
			/// <summary>
			/// Shares FilterNames and ParameterExpr with the original, like the FlagB clone.
			/// </summary>
			public override IQueryCopy CloneQuery() { return new FlagCOrderedQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr }; }
			public override System.Collections.Generic.IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entity, out bool ok)
			{
				System.Collections.Generic.IEnumerable<ItemType> result;
				ok = true;
				// Orders by FlagC, ascending or descending as the context says.
				if (QueryContext.SortAscending) result = Source is System.Linq.IQueryable<ItemType> ? (System.Collections.Generic.IEnumerable<ItemType>)System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable(Source), d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).FlagC) : System.Linq.Enumerable.OrderBy(Source, d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).FlagC);
				else result = Source is System.Linq.IQueryable<ItemType> ? (System.Collections.Generic.IEnumerable<ItemType>)System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable(Source), d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).FlagC) : System.Linq.Enumerable.OrderByDescending(Source, d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).FlagC);
				if (QueryContext.PrimarySortNode != null) { QueryContext.PrimarySortNode.Sorter.ApplySort(ref result, out ok); if (!ok) return null; }
				if (FilterNames != null && FilterNames.Length > 0)
				{
					// Only sort nodes whose Name appears in FilterNames are considered for
					// appending.
					foreach (var node in System.Linq.Enumerable.Where(QueryContext.SortNodes, d => System.Linq.Enumerable.Contains(FilterNames, d.Name)))
					{
						if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)) continue;
						bool applied = false;
						foreach (var other in QueryContext.AppliedNodes) { if (other.Name == node.Name) { applied = true; break; } }
						if (!applied) { node.Sorter.Append(ref result, QueryContext.SortAscending, out AppendResult appendResult, out ok); if (!ok) return null; }
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr = null;
				System.Func<ItemType, bool> combinedFilter = null;
				// A cached DefaultParameter is created only on the first call that has no
				// FilterExpr.
				System.Linq.Expressions.ParameterExpression parameter = FilterExpr != null ? FilterExpr.Parameters[0] : (DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				BuildFilter(entity, FilterNames, parameter, out filterExpr, out System.Func<ItemType, bool> filterFunc, out ok);
				if (ok)
				{
					if (FilterExpr != null)
					{
						if (filterExpr != null)
						{
							// Builds one lambda whose body requires both predicates to hold.
							filterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, FilterExpr.Body), parameter);
							combinedFilter = d => filterFunc(d) && FilterFunc(d);
						}
						else { filterExpr = FilterExpr; filterFunc = FilterFunc; }
					}
					// With no filter from either source, result keeps only its ordering.
					if (filterExpr != null) result = result is System.Linq.IQueryable<ItemType> ? System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(result), filterExpr) : System.Linq.Enumerable.Where(result, combinedFilter ?? filterFunc);
					return result;
				}
				else return null;
			}
		}

		public partial class ScopedQueryByPrimary<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Holds the names it is given. Its CloneQuery below rebuilds from this same array.
			/// </summary>
			protected string[] FilterNames = null; public ScopedQueryByPrimary(string[] names) { FilterNames = names; }
			/// <summary>
			/// Builds a new query over the same names and copies ParameterExpr, the same way the
			/// FlagB and FlagC clones do.
			/// </summary>
			public override IQueryCopy CloneQuery() { return new ScopedQueryByPrimary<ItemType>(FilterNames) { ParameterExpr = ParameterExpr }; }
		}
	}
}

#pragma warning restore 1591
