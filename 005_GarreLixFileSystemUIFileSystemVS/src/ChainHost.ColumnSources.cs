/*
 * Four nested query sources of ChainHost each turn their Source sequence into an ordered, filtered
 * sequence, each sorted on one fixed member of the record type. Each Enumerate runs the same steps
 * in a fixed order. It first orders by that member in the direction given by
 * QueryContext.IsAscending. Then it lets QueryContext.SortNode rework that order and appends the
 * eager nodes named in the class's name list. Last, it applies the filter from BuildFilter, joined
 * by AND with any FilterExpression. IQueryable sources get expression trees that their provider
 * can translate; other sources get compiled delegates, and a failing step ends the run with null
 * and success false.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	// *** Sort ***
	
	public partial class ChainHost : System.Windows.DependencyObject, IPagedDocument {
		
		public partial class ColumnFilteredSource<ItemType> : ChainHost.FilterableSource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 {
			
			/// <summary>
			/// Builds a deferred pipeline and does not run it: nothing reads Source until the
			/// caller enumerates the returned sequence. The sort key is __189434894, and the eager
			/// nodes and the filter are chosen by ColumnNames.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 filterRecord, out bool success) {
				
				// Starts true, so a run with no SortNode, no names and a successful BuildFilter
				// reports success. Each later step that fails overwrites it with false and returns
				// at once.
				success = true;
				System.Collections.Generic.IEnumerable<ItemType> results;
				if (QueryContext.IsAscending) {
					// The type test picks the Queryable overloads, so the ordering stays an
					// expression the provider can translate instead of being pulled into memory.
					if (Source is System.Linq.IQueryable<ItemType>) {
						// When Source is already an IQueryable<ItemType>, AsQueryable hands back
						// that same query, so OrderBy is composed onto its provider.
						System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// The getter is looked up on FileRecord11 with public, non-public and
						// instance flags, so it is found even if it is not public.
						// Expression.Property resolves the property that owns that accessor.
						// Because ItemType derives from FileRecord11, a parameter of type ItemType
						// can read it.
						System.Linq.Expressions.MemberExpression prop = System.Linq.Expressions.Expression.Property(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11).GetMethod("get___189434894", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {}, null));
						// The lambda's result type must be string, the type of the property, or
						// Expression.Lambda throws when it builds the key selector.
						results = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(prop, param));
					}
					else results = System.Linq.Enumerable.OrderBy(Source, d => d.__189434894);
				}
				else {
					// Same lookup as the ascending branch, with OrderByDescending; the two
					// branches differ only in direction.
					if (Source is System.Linq.IQueryable<ItemType>) {
						System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression prop = System.Linq.Expressions.Expression.Property(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11).GetMethod("get___189434894", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {}, null));
						results = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(prop, param));
					}
					else results = System.Linq.Enumerable.OrderByDescending(Source, d => d.__189434894);
				}
				// SortNode's handler gets the already ordered sequence by ref and may replace it,
				// so what it does builds on the primary key order set above.
				if (QueryContext.SortNode != null) {
					QueryContext.SortNode.Handler.ApplySort(ref results, out success);
					// Returns null so the caller gets no part-built sequence; success is false
					// here.
					if (!success) return null;
				}
				// With ColumnNames null or empty no eager node is appended, but BuildFilter below
				// still runs with the same names.
				if (ColumnNames != null && ColumnNames.Length > 0) {
					// Keeps only eager nodes whose Name is in ColumnNames. For example, with names
					// {"A","B"} and eager nodes A, B and C, node C is dropped here.
					var eagers = System.Linq.Enumerable.Where(QueryContext.EagerNodes, d => System.Linq.Enumerable.Contains(ColumnNames, d.Name));
					var appended = QueryContext.AppendedNodes;
					foreach (var eager in eagers) {
						// A node is skipped when it or its direct parent is excluded; only one
						// parent level is checked.
						if (eager.IsExcluded || (eager.Parent != null && eager.Parent.IsExcluded)) continue;
						bool skip = false;
						// Linear scan by name: an eager node already in AppendedNodes is not
						// appended again. With names {"A","B"} and B already appended, only A
						// reaches Append.
						foreach (var append in appended) {
							if (append.Name == eager.Name) {
								skip = true;
								break;
							}
						}
						if (!skip) {
							// Append may wrap or replace results by ref and gets the same
							// direction as the primary sort; the first failure stops the loop and
							// the method.
							eager.Handler.Append(ref results, QueryContext.IsAscending, out AppendResult appendResult, out success);
							if (!success) return null;
						}
					}
				}
				// Stays null when neither BuildFilter nor FilterExpression yields a condition, and
				// then results are returned unfiltered.
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
				System.Func<ItemType, bool> combinedFilter = null;
				System.Linq.Expressions.ParameterExpression firstFilterParameter;
				// BuildFilter must build on the same ParameterExpression object as
				// FilterExpression, because AndAlso below merges the two bodies under one lambda.
				// A body that uses a different parameter object fails when the lambda is compiled.
				if (FilterExpression != null) firstFilterParameter = FilterExpression.Parameters[0];
				else {
					// The parameter is created once and cached in the field, so later calls hand
					// BuildFilter the same object.
					if (parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					firstFilterParameter = parameter;
				}
				// Produces both forms of the filter for the same names: an expression for
				// IQueryable results and a delegate for in-memory results.
				BuildFilter(filterRecord, ColumnNames, firstFilterParameter, out filterExpression, out System.Func<ItemType, bool> filterPredicate, out success);
				if (!success) return null;
				
				//all Ext props are "and"
				if (FilterExpression != null) {
					if (filterExpression != null) {
						// AndAlso short-circuits, so the BuildFilter condition runs first and
						// FilterExpression is not evaluated for rows it already rejects.
						System.Linq.Expressions.BinaryExpression combined = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
						filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combined, firstFilterParameter);
						combinedFilter = d => filterPredicate(d) && FilterDelegate(d); //do not compile the two, because result can be IQueryable
					} else {
						// With only FilterExpression present, its expression and FilterDelegate
						// stand in for the missing BuildFilter pair.
						filterExpression = FilterExpression;
						filterPredicate = FilterDelegate;
					}
				}
				if (filterExpression != null) {
					// The Where on IQueryable keeps the whole chain translatable. The in-memory
					// Where keeps the order built above and prefers combinedFilter, which is set
					// only when both filters exist.
					if (results is System.Linq.IQueryable<ItemType>) results = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable<ItemType>(results), filterExpression);
					else results = System.Linq.Enumerable.Where(results, combinedFilter ?? filterPredicate);
				}
				
				// Still deferred. Ordering, appends and filter all run when the caller enumerates
				// the sequence.
				return results;
				
			}
		}
		
		/// <summary>
		/// Same pipeline as ColumnFilteredSource, but it sorts on the string member __390303800 and
		/// takes its names from FilterNames, which the constructor sets.
		/// </summary>
		public class ColumnSourceAppId<ItemType> : ChainHost.FilterableSource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 {
			
			/// <summary>
			/// Chooses both the eager nodes and the BuildFilter names. Null or empty disables eager
			/// appends.
			/// </summary>
			protected string[] FilterNames = null;
			public ColumnSourceAppId(string[] filterNames) {
				// Stores the caller's array reference without copying it, so later changes to that
				// array change this source's names.
				FilterNames = filterNames;
			}
			
			/// <summary>
			/// The clone shares the same FilterNames array and ParameterExpr. Its other state is
			/// whatever a newly constructed instance holds.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() {
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.ChainHost.ColumnSourceAppId<ItemType>(FilterNames) {
					ParameterExpr = this.ParameterExpr};
			}
			
			/// <summary>
			/// For in-memory sources, string keys order with the default string comparer, which
			/// puts null before every other value.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 filterRecord, out bool success) {
				
				success = true;
				System.Collections.Generic.IEnumerable<ItemType> results;
				if (QueryContext.IsAscending) {
					if (Source is System.Linq.IQueryable<ItemType>) {
						System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// Reflection lookup of the getter for __390303800; the lambda below must
						// then return string.
						System.Linq.Expressions.MemberExpression prop = System.Linq.Expressions.Expression.Property(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11).GetMethod("get___390303800", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {}, null));
						results = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(prop, param));
					}
					else results = System.Linq.Enumerable.OrderBy(Source, d => d.__390303800);
				}
				else {
					// Descending branch: with keys "b", null and "a", in-memory ordering gives
					// "b", "a", null.
					if (Source is System.Linq.IQueryable<ItemType>) {
						System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression prop = System.Linq.Expressions.Expression.Property(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11).GetMethod("get___390303800", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {}, null));
						results = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(prop, param));
					}
					else results = System.Linq.Enumerable.OrderByDescending(Source, d => d.__390303800);
				}
				// The handler's order is layered on the __390303800 order, not on Source's raw
				// order.
				if (QueryContext.SortNode != null) {
					QueryContext.SortNode.Handler.ApplySort(ref results, out success);
					if (!success) return null;
				}
				if (FilterNames != null && FilterNames.Length > 0) {
					// Name match uses Contains on the array, a plain equality test, so case
					// differences keep a node out.
					var eagers = System.Linq.Enumerable.Where(QueryContext.EagerNodes, d => System.Linq.Enumerable.Contains(FilterNames, d.Name));
					var appended = QueryContext.AppendedNodes;
					foreach (var eager in eagers) {
						// An excluded grandparent does not hide a node; only the node and its
						// direct parent are tested.
						if (eager.IsExcluded || (eager.Parent != null && eager.Parent.IsExcluded)) continue;
						bool skip = false;
						foreach (var append in appended) {
							if (append.Name == eager.Name) {
								skip = true;
								break;
							}
						}
						if (!skip) {
							// The appendResult out value is not read here; only success decides
							// whether to continue.
							eager.Handler.Append(ref results, QueryContext.IsAscending, out AppendResult appendResult, out success);
							if (!success) return null;
						}
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
				System.Func<ItemType, bool> combinedFilter = null;
				System.Linq.Expressions.ParameterExpression firstFilterParameter;
				if (FilterExpression != null) firstFilterParameter = FilterExpression.Parameters[0];
				else {
					// The field is shared by every call on this instance, so a ParameterExpr
					// copied by Clone leaves this cache to be rebuilt.
					if (parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					firstFilterParameter = parameter;
				}
				// Receives FilterNames, the same list that picked the eager nodes, so appends and
				// filters follow one name set.
				BuildFilter(filterRecord, FilterNames, firstFilterParameter, out filterExpression, out System.Func<ItemType, bool> filterPredicate, out success);
				if (!success) return null;
				
				//all Ext props are "and"
				if (FilterExpression != null) {
					if (filterExpression != null) {
						// The combined body reads firstFilterParameter, which is
						// FilterExpression's own parameter, so both halves refer to one variable.
						System.Linq.Expressions.BinaryExpression combined = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
						filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combined, firstFilterParameter);
						combinedFilter = d => filterPredicate(d) && FilterDelegate(d); //do not compile the two, because result can be IQueryable
					} else {
						filterExpression = FilterExpression;
						filterPredicate = FilterDelegate;
					}
				}
				if (filterExpression != null) {
					// When the eager appends turned results into a non-queryable sequence, the
					// delegate branch runs even though Source was IQueryable.
					if (results is System.Linq.IQueryable<ItemType>) results = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable<ItemType>(results), filterExpression);
					else results = System.Linq.Enumerable.Where(results, combinedFilter ?? filterPredicate);
				}
				
				return results;
				
			}
		}
		
		/// <summary>
		/// Like the other sources, except the sort key __1486825202 is a nullable double, so the
		/// ordering lambdas must return Nullable&lt;double&gt;.
		/// </summary>
		public class ColumnSourceCompositeKey<ItemType> : ChainHost.FilterableSource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 {
			
			protected string[] FilterNames = null;
			public ColumnSourceCompositeKey(string[] filterNames) {
				FilterNames = filterNames;
			}
			
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() {
				// Shares the FilterNames array with the original, as in the other Clone methods.
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.ChainHost.ColumnSourceCompositeKey<ItemType>(FilterNames) {
					ParameterExpr = this.ParameterExpr};
			}
			
			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 filterRecord, out bool success) {
				
				success = true;
				System.Collections.Generic.IEnumerable<ItemType> results;
				// For in-memory sources, null keys come first in ascending order: keys 2.5, null
				// and 1.0 give null, 1.0, 2.5.
				if (QueryContext.IsAscending) {
					if (Source is System.Linq.IQueryable<ItemType>) {
						System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression prop = System.Linq.Expressions.Expression.Property(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11).GetMethod("get___1486825202", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {}, null));
						// The lambda type must match the Nullable<double> property. A
						// Func<ItemType, double> would make Expression.Lambda throw.
						results = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<double>>>(prop, param));
					}
					else results = System.Linq.Enumerable.OrderBy(Source, d => d.__1486825202);
				}
				else {
					// Descending reverses that: keys 2.5, null and 1.0 give 2.5, 1.0, null in
					// memory. A query provider may place nulls differently.
					if (Source is System.Linq.IQueryable<ItemType>) {
						System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression prop = System.Linq.Expressions.Expression.Property(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11).GetMethod("get___1486825202", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {}, null));
						results = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<double>>>(prop, param));
					}
					else results = System.Linq.Enumerable.OrderByDescending(Source, d => d.__1486825202);
				}
				if (QueryContext.SortNode != null) {
					// Runs after the numeric ordering, so the handler gets a sequence already
					// sorted on __1486825202.
					QueryContext.SortNode.Handler.ApplySort(ref results, out success);
					if (!success) return null;
				}
				if (FilterNames != null && FilterNames.Length > 0) {
					var eagers = System.Linq.Enumerable.Where(QueryContext.EagerNodes, d => System.Linq.Enumerable.Contains(FilterNames, d.Name));
					var appended = QueryContext.AppendedNodes;
					foreach (var eager in eagers) {
						// Excluded nodes are skipped before the name check against AppendedNodes,
						// so they never reach Append.
						if (eager.IsExcluded || (eager.Parent != null && eager.Parent.IsExcluded)) continue;
						bool skip = false;
						foreach (var append in appended) {
							if (append.Name == eager.Name) {
								skip = true;
								break;
							}
						}
						if (!skip) {
							eager.Handler.Append(ref results, QueryContext.IsAscending, out AppendResult appendResult, out success);
							if (!success) return null;
						}
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
				System.Func<ItemType, bool> combinedFilter = null;
				System.Linq.Expressions.ParameterExpression firstFilterParameter;
				if (FilterExpression != null) firstFilterParameter = FilterExpression.Parameters[0];
				else {
					if (parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					firstFilterParameter = parameter;
				}
				// A false success from BuildFilter discards the ordering and appends built so far.
				BuildFilter(filterRecord, FilterNames, firstFilterParameter, out filterExpression, out System.Func<ItemType, bool> filterPredicate, out success);
				if (!success) return null;
				
				//all Ext props are "and"
				if (FilterExpression != null) {
					if (filterExpression != null) {
						System.Linq.Expressions.BinaryExpression combined = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
						filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combined, firstFilterParameter);
						combinedFilter = d => filterPredicate(d) && FilterDelegate(d); //do not compile the two, because result can be IQueryable
					} else {
						filterExpression = FilterExpression;
						filterPredicate = FilterDelegate;
					}
				}
				if (filterExpression != null) {
					// The filter runs after ordering. Filtering does not change the relative order
					// of the rows it keeps.
					if (results is System.Linq.IQueryable<ItemType>) results = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable<ItemType>(results), filterExpression);
					else results = System.Linq.Enumerable.Where(results, combinedFilter ?? filterPredicate);
				}
				
				return results;
				
			}
		}
		
		public partial class ColumnSourceCompositeIndex<ItemType> : ChainHost.FilterableSource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 {
			
			/// <summary>
			/// Array of names for this index source, used for eager appends and BuildFilter alike.
			/// </summary>
			protected string[] FilterNames = null;
			public ColumnSourceCompositeIndex(string[] filterNames) {
				// No null check: a null array is allowed and only turns off eager appends.
				FilterNames = filterNames;
			}
			
			/// <summary>
			/// The copy gets the same names and ParameterExpr. Source and QueryContext are not
			/// carried over here.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() {
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.ChainHost.ColumnSourceCompositeIndex<ItemType>(FilterNames) {
					ParameterExpr = this.ParameterExpr};
			}
			
			/// <summary>
			/// Sorts on the string member __433524127 and otherwise follows the shared steps.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 filterRecord, out bool success) {
				
				success = true;
				System.Collections.Generic.IEnumerable<ItemType> results;
				if (QueryContext.IsAscending) {
					if (Source is System.Linq.IQueryable<ItemType>) {
						System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// Same reflection pattern as the other sources, aimed at the getter for
						// __433524127.
						System.Linq.Expressions.MemberExpression prop = System.Linq.Expressions.Expression.Property(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11).GetMethod("get___433524127", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {}, null));
						results = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(prop, param));
					}
					else results = System.Linq.Enumerable.OrderBy(Source, d => d.__433524127);
				}
				else {
					if (Source is System.Linq.IQueryable<ItemType>) {
						System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression prop = System.Linq.Expressions.Expression.Property(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11).GetMethod("get___433524127", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {}, null));
						results = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(prop, param));
					}
					else results = System.Linq.Enumerable.OrderByDescending(Source, d => d.__433524127);
				}
				// Without a SortNode the result keeps just the single-key order from above.
				if (QueryContext.SortNode != null) {
					QueryContext.SortNode.Handler.ApplySort(ref results, out success);
					if (!success) return null;
				}
				if (FilterNames != null && FilterNames.Length > 0) {
					// The Where is deferred and is enumerated once by the foreach below.
					var eagers = System.Linq.Enumerable.Where(QueryContext.EagerNodes, d => System.Linq.Enumerable.Contains(FilterNames, d.Name));
					var appended = QueryContext.AppendedNodes;
					foreach (var eager in eagers) {
						if (eager.IsExcluded || (eager.Parent != null && eager.Parent.IsExcluded)) continue;
						bool skip = false;
						foreach (var append in appended) {
							if (append.Name == eager.Name) {
								skip = true;
								break;
							}
						}
						if (!skip) {
							eager.Handler.Append(ref results, QueryContext.IsAscending, out AppendResult appendResult, out success);
							// Stops at the first failing Append. Nodes already appended are lost,
							// since null is returned.
							if (!success) return null;
						}
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
				System.Func<ItemType, bool> combinedFilter = null;
				System.Linq.Expressions.ParameterExpression firstFilterParameter;
				if (FilterExpression != null) firstFilterParameter = FilterExpression.Parameters[0];
				else {
					// Built only when FilterExpression is null, so in that case BuildFilter's
					// lambda is the only condition.
					if (parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					firstFilterParameter = parameter;
				}
				BuildFilter(filterRecord, FilterNames, firstFilterParameter, out filterExpression, out System.Func<ItemType, bool> filterPredicate, out success);
				if (!success) return null;
				
				//all Ext props are "and"
				if (FilterExpression != null) {
					if (filterExpression != null) {
						System.Linq.Expressions.BinaryExpression combined = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
						filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combined, firstFilterParameter);
						// Both delegates are captured by the closure and called on each row when
						// the sequence is enumerated.
						combinedFilter = d => filterPredicate(d) && FilterDelegate(d); //do not compile the two, because result can be IQueryable
					} else {
						filterExpression = FilterExpression;
						filterPredicate = FilterDelegate;
					}
				}
				if (filterExpression != null) {
					// An empty expression result never reaches here, because filterExpression is
					// null exactly when no filter exists.
					if (results is System.Linq.IQueryable<ItemType>) results = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable<ItemType>(results), filterExpression);
					else results = System.Linq.Enumerable.Where(results, combinedFilter ?? filterPredicate);
				}
				
				// On success the same sequence object can be enumerated again, rerunning the whole
				// deferred chain.
				return results;
				
			}
		}
	}
}
#pragma warning restore 1591
