/*
 * These nested query classes turn Source into a deferred, sorted and filtered sequence of file
 * entries. Each BuildQuery shown here follows the same steps. It first orders Source by one
 * nullable boolean property of IFileEntry, read through a FileRecord13 cast. It then lets the
 * context's sorted node chain its own ordering and appends sorts for requested, writable columns
 * that are not among the original nodes. Last, it applies a filter built from criteria, combined
 * with any preset FilterExpression. A failing step ends the build with null.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Collections.Generic;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView8 : DependencyObject, IPagedDocument
	{
		public partial class DescriptorQueryFour<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// Nothing is enumerated here: the result is a deferred LINQ chain. When bOutSuccess
			/// comes back false, the method returns null, so callers must check the flag before
			/// using the list.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(IFileEntry criteria, out bool bOutSuccess)
			{
				bOutSuccess = true;
				IEnumerable<ItemType> list;
				// Both branches use the same key and differ only in direction. With bool? keys the
				// default comparer puts null first, so ascending yields null, false, true, and
				// descending yields true, false, null.
				if (QueryContext.SortAscending)
				{
					// A queryable source gets an expression tree so its provider can translate the
					// ordering. An in-memory source gets a plain delegate. Each branch keeps the
					// list queryable only if Source already was.
					if (Source is IQueryable<ItemType>)
					{
						// The key lambda is typed Func<ItemType, bool?>. The property is found by
						// reflecting the getter named get___1947635438 on IFileEntry and reading
						// it off a TypeAs to FileRecord13. An item of another type gives null from
						// the cast, and reading the key off null throws once it is evaluated.
						var orderParameter = Expression.Parameter(typeof(ItemType), "d");
						list = ((IQueryable<ItemType>)Source).OrderBy(Expression.Lambda<Func<ItemType, bool?>>(
							Expression.Property(Expression.TypeAs(orderParameter, typeof(FileRecord13)), typeof(IFileEntry).GetMethod("get___1947635438", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)), orderParameter));
					}
					else
						list = Source.OrderBy(d => ((IFileEntry)(d as FileRecord13)).__1947635438);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						var orderParameter = Expression.Parameter(typeof(ItemType), "d");
						list = ((IQueryable<ItemType>)Source).OrderByDescending(Expression.Lambda<Func<ItemType, bool?>>(
							Expression.Property(Expression.TypeAs(orderParameter, typeof(FileRecord13)), typeof(IFileEntry).GetMethod("get___1947635438", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)), orderParameter));
					}
					else
						list = Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord13)).__1947635438);
				}

				// The sorter gets the list by ref and may replace it, so the primary order above
				// is already in place when its chain is added. On failure the whole build stops.
				if (QueryContext.SortedNode != null)
				{
					QueryContext.SortedNode.Sorter.ApplyChain<ItemType>(ref list, out bOutSuccess);
					if (!bOutSuccess)
						return null;
				}

				// Only names that match a node in AllNodes take part; a name with no matching node
				// is ignored. For example, with RequestedNames {"A","B"} and OriginalNodes holding
				// "A", only B gets an appended sort, if it and its parent are writable.
				if (RequestedNames != null && RequestedNames.Length > 0)
				{
					// This query runs lazily in the foreach below. If AllNodes has two nodes with
					// the same requested name, both are visited.
					var collection = from d in QueryContext.AllNodes
									 where RequestedNames.Contains(d.Name)
									 select d;

					var originalStates = QueryContext.OriginalNodes;

					foreach (var field in collection)
					{
						if (field.IsReadOnly || (field.Parent != null && field.Parent.IsReadOnly))
							continue;

						bool bInOriginalStates = false;

						// This is a linear scan by name for each candidate field. A match means
						// the column is already part of the original ordering, so appending it
						// again is skipped.
						foreach (var originalState in originalStates)
						{
							if (originalState.Name == field.Name)
							{
								bInOriginalStates = true;
								break;
							}
						}

						if (!bInOriginalStates)
						{
							AppendResult result;
							// The appended sort uses the same direction as the primary key. A
							// failure here abandons the list built so far.
							field.Sorter.Append<ItemType>(ref list, QueryContext.SortAscending, out result, out bOutSuccess);
							if (!bOutSuccess)
								return null;
						}
					}
				}

				// filter is the expression form used for queryable lists, and predicate is its
				// delegate form for in-memory lists. combined holds the delegate only when both a
				// built filter and the preset filter apply.
				Expression<Func<ItemType, bool>> filter = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;

				// When a preset FilterExpression exists, its own parameter must be reused.
				// Otherwise the AndAlso body below would refer to two different
				// ParameterExpressions, and the combined lambda could not bind both. Without a
				// preset, one cached parameter is created on first use and kept for later calls.
				ParameterExpression filterParameter;
				if (FilterExpression != null)
					filterParameter = FilterExpression.Parameters[0];
				else
				{
					if (CachedParameter == null)
						CachedParameter = Expression.Parameter(typeof(ItemType), "d");
					filterParameter = CachedParameter;
				}
				// BuildFilter may return a null filter when criteria and names yield no condition.
				// In that case, with no preset either, the list is returned unfiltered.
				BuildFilter(criteria, RequestedNames, filterParameter, out filter, out predicate, out bOutSuccess);
				if (!bOutSuccess)
					return null;

				if (FilterExpression != null)
				{
					if (filter != null)
					{
						// AndAlso short-circuits, so the criteria filter is tested first and the
						// preset body runs only for items that pass it.
						var body = Expression.AndAlso(filter.Body, FilterExpression.Body);
						filter = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { filterParameter });
						// This delegate mirrors the combined expression for sources that are not
						// queryable.
						combined = d => predicate(d) && CompiledFilter(d);
					}
					else
					{
						// With no criteria filter, the preset is used as-is in both its expression
						// and its compiled form.
						filter = FilterExpression;
						predicate = CompiledFilter;
					}
				}

				if (filter != null)
				{
					// The test uses the list's current runtime type, which ordering and the
					// sorters may have changed. A queryable list takes the expression, and any
					// other list takes combined when it is set or else predicate.
					if (list is IQueryable<ItemType>)
						list = ((IQueryable<ItemType>)list).Where(filter);
					else
						list = list.Where(combined ?? predicate);
				}

				return list;
			}
		}
		/// <summary>
		/// This class runs the same pipeline as DescriptorQueryFour, but its primary key is
		/// __208263238.
		/// </summary>
		public class SecondarySortQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// These names drive both the appended column sorts and the filter built by
			/// BuildFilter. A null or empty array skips the appended sorts.
			/// </summary>
			protected string[] RequestedNames = null;

			public SecondarySortQuery(string[] names)
			{
				RequestedNames = names;
			}

			/// <summary>
			/// The copy shares the same names array by reference and copies ParameterExpr. No other
			/// state is set on it here.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new SecondarySortQuery<ItemType>(RequestedNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> BuildQuery(IFileEntry criteria, out bool bOutSuccess)
			{
				bOutSuccess = true;
				IEnumerable<ItemType> list;
				if (QueryContext.SortAscending)
				{
					if (Source is IQueryable<ItemType>)
					{
						var orderParameter = Expression.Parameter(typeof(ItemType), "d");
						// As above, the getter is found by reflection under the name
						// get___208263238, and a non-FileRecord13 item gives a null target.
						list = ((IQueryable<ItemType>)Source).OrderBy(Expression.Lambda<Func<ItemType, bool?>>(
							Expression.Property(Expression.TypeAs(orderParameter, typeof(FileRecord13)), typeof(IFileEntry).GetMethod("get___208263238", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)), orderParameter));
					}
					else
						list = Source.OrderBy(d => ((IFileEntry)(d as FileRecord13)).__208263238);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						var orderParameter = Expression.Parameter(typeof(ItemType), "d");
						list = ((IQueryable<ItemType>)Source).OrderByDescending(Expression.Lambda<Func<ItemType, bool?>>(
							Expression.Property(Expression.TypeAs(orderParameter, typeof(FileRecord13)), typeof(IFileEntry).GetMethod("get___208263238", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)), orderParameter));
					}
					else
						list = Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord13)).__208263238);
				}

				// The chaining, appending and filtering steps below match DescriptorQueryFour step
				// for step, including returning null on the first failure.
				if (QueryContext.SortedNode != null)
				{
					QueryContext.SortedNode.Sorter.ApplyChain<ItemType>(ref list, out bOutSuccess);
					if (!bOutSuccess)
						return null;
				}

				if (RequestedNames != null && RequestedNames.Length > 0)
				{
					var collection = from d in QueryContext.AllNodes
									 where RequestedNames.Contains(d.Name)
									 select d;

					var originalStates = QueryContext.OriginalNodes;

					foreach (var field in collection)
					{
						if (field.IsReadOnly || (field.Parent != null && field.Parent.IsReadOnly))
							continue;

						bool bInOriginalStates = false;

						foreach (var originalState in originalStates)
						{
							if (originalState.Name == field.Name)
							{
								bInOriginalStates = true;
								break;
							}
						}

						if (!bInOriginalStates)
						{
							AppendResult result;
							field.Sorter.Append<ItemType>(ref list, QueryContext.SortAscending, out result, out bOutSuccess);
							if (!bOutSuccess)
								return null;
						}
					}
				}

				Expression<Func<ItemType, bool>> filter = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;

				ParameterExpression filterParameter;
				if (FilterExpression != null)
					filterParameter = FilterExpression.Parameters[0];
				else
				{
					if (CachedParameter == null)
						CachedParameter = Expression.Parameter(typeof(ItemType), "d");
					filterParameter = CachedParameter;
				}
				BuildFilter(criteria, RequestedNames, filterParameter, out filter, out predicate, out bOutSuccess);
				if (!bOutSuccess)
					return null;

				if (FilterExpression != null)
				{
					if (filter != null)
					{
						// The preset parameter is reused here so that both bodies share one bound
						// parameter.
						var body = Expression.AndAlso(filter.Body, FilterExpression.Body);
						filter = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { filterParameter });
						combined = d => predicate(d) && CompiledFilter(d);
					}
					else
					{
						filter = FilterExpression;
						predicate = CompiledFilter;
					}
				}

				if (filter != null)
				{
					if (list is IQueryable<ItemType>)
						list = ((IQueryable<ItemType>)list).Where(filter);
					else
						list = list.Where(combined ?? predicate);
				}

				return list;
			}
		}
		/// <summary>
		/// This class is the same pipeline again, with _575200213 as its primary ordering key.
		/// </summary>
		public class TertiarySortQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] RequestedNames = null;

			/// <summary>
			/// The array is kept by reference, not copied, so later changes by the caller show up
			/// in the query.
			/// </summary>
			public TertiarySortQuery(string[] names)
			{
				RequestedNames = names;
			}

			public override IQueryCopy Clone()
			{
				// Only the names and ParameterExpr carry over to the copy.
				return new TertiarySortQuery<ItemType>(RequestedNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> BuildQuery(IFileEntry criteria, out bool bOutSuccess)
			{
				bOutSuccess = true;
				IEnumerable<ItemType> list;
				if (QueryContext.SortAscending)
				{
					if (Source is IQueryable<ItemType>)
					{
						var orderParameter = Expression.Parameter(typeof(ItemType), "d");
						// This key is found by reflecting the getter named get__575200213, with
						// the same FileRecord13 cast as the other queries.
						list = ((IQueryable<ItemType>)Source).OrderBy(Expression.Lambda<Func<ItemType, bool?>>(
							Expression.Property(Expression.TypeAs(orderParameter, typeof(FileRecord13)), typeof(IFileEntry).GetMethod("get__575200213", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)), orderParameter));
					}
					else
						list = Source.OrderBy(d => ((IFileEntry)(d as FileRecord13))._575200213);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						var orderParameter = Expression.Parameter(typeof(ItemType), "d");
						list = ((IQueryable<ItemType>)Source).OrderByDescending(Expression.Lambda<Func<ItemType, bool?>>(
							Expression.Property(Expression.TypeAs(orderParameter, typeof(FileRecord13)), typeof(IFileEntry).GetMethod("get__575200213", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)), orderParameter));
					}
					else
						list = Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord13))._575200213);
				}

				if (QueryContext.SortedNode != null)
				{
					QueryContext.SortedNode.Sorter.ApplyChain<ItemType>(ref list, out bOutSuccess);
					if (!bOutSuccess)
						return null;
				}

				// Candidate columns are skipped when they or their parent are read-only, or when
				// their name is already among OriginalNodes.
				if (RequestedNames != null && RequestedNames.Length > 0)
				{
					var collection = from d in QueryContext.AllNodes
									 where RequestedNames.Contains(d.Name)
									 select d;

					var originalStates = QueryContext.OriginalNodes;

					foreach (var field in collection)
					{
						if (field.IsReadOnly || (field.Parent != null && field.Parent.IsReadOnly))
							continue;

						bool bInOriginalStates = false;

						foreach (var originalState in originalStates)
						{
							if (originalState.Name == field.Name)
							{
								bInOriginalStates = true;
								break;
							}
						}

						if (!bInOriginalStates)
						{
							AppendResult result;
							field.Sorter.Append<ItemType>(ref list, QueryContext.SortAscending, out result, out bOutSuccess);
							if (!bOutSuccess)
								return null;
						}
					}
				}

				Expression<Func<ItemType, bool>> filter = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;

				ParameterExpression filterParameter;
				if (FilterExpression != null)
					filterParameter = FilterExpression.Parameters[0];
				else
				{
					if (CachedParameter == null)
						CachedParameter = Expression.Parameter(typeof(ItemType), "d");
					filterParameter = CachedParameter;
				}
				BuildFilter(criteria, RequestedNames, filterParameter, out filter, out predicate, out bOutSuccess);
				if (!bOutSuccess)
					return null;

				if (FilterExpression != null)
				{
					if (filter != null)
					{
						// This lambda reuses the preset's parameter, as in the other queries.
						var body = Expression.AndAlso(filter.Body, FilterExpression.Body);
						filter = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { filterParameter });
						combined = d => predicate(d) && CompiledFilter(d);
					}
					else
					{
						filter = FilterExpression;
						predicate = CompiledFilter;
					}
				}

				if (filter != null)
				{
					if (list is IQueryable<ItemType>)
						list = ((IQueryable<ItemType>)list).Where(filter);
					else
						list = list.Where(combined ?? predicate);
				}

				return list;
			}
		}
		public partial class PlainQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// This class keeps the same names array as the other queries, set only by the
			/// constructor.
			/// </summary>
			protected string[] RequestedNames = null;

			public PlainQuery(string[] names)
			{
				RequestedNames = names;
			}

			/// <summary>
			/// The copy is built from the shared names array and the current ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new PlainQuery<ItemType>(RequestedNames) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
