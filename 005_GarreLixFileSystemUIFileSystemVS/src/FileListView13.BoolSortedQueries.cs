/*
 * Three query classes each order a sequence of file entries by one property read through
 * FileEntry4, then layer further sorting and filtering on it; a fourth class only holds filter
 * names and can clone itself. Each Execute runs four stages in a fixed order. First comes the
 * primary sort, then the group column's sorter chain, then secondary sorters taken from
 * QueryContext nodes named in the filter names, and last a Where built from BuildFilter and
 * FilterExpression. A stage that reports failure through its out flag makes Execute return null
 * with succeeded false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	public partial class FileListView13 {
		public partial class DateSortedQuery<ItemType> : UI.FileSystemVShellDB.FileListView13.FileQueryBase<ItemType> where ItemType: Data.FileSystemVShellDB.IFileEntry {
			/// <summary>
			/// Builds the result only from deferred LINQ operators and sorter calls and hands it
			/// back for the caller to enumerate; null is returned only together with succeeded set
			/// to false.
			/// </summary>
			public override IEnumerable<ItemType> Execute(Data.FileSystemVShellDB.IFileEntry entry, out Boolean succeeded) {
				IEnumerable<ItemType> result;
				IEnumerable<FileNode> nodes;
				FileNode[] excluded;
				AppendResult appendResult;
				Expression<Func<ItemType, Boolean>> filterExpr;
				Func<ItemType, Boolean> filterFunc;
				ParameterExpression parameter;
				Func<FileNode, Boolean> nameMatch = null;
				Func<ItemType, Boolean> combined = null;
				succeeded = true;
				// The same SortAscending flag also goes to every secondary sorter's Append later
				// on, so the primary and secondary orderings share one direction.
				if (QueryContext.SortAscending) {
					// An IQueryable Source gets an expression tree so its provider can translate
					// the ordering. Any other sequence goes to the else branch and is sorted by a
					// delegate, where the default comparer for Nullable<DateTime> puts null keys
					// first ascending and last descending.
					if (Source is IQueryable<ItemType>) {
						var query = (Source as IQueryable<ItemType>).AsQueryable();
						// Items are read through an as-cast to FileEntry4, so the ordering expects
						// every item to be a FileEntry4; for any other item the cast yields null
						// before the property is read.
						var param = Expression.Parameter(typeof(ItemType), "d");
						// The getter is looked up by name on IFileEntry so the lambda's body is a
						// property access a query provider can inspect, rather than opaque
						// compiled code.
						var property = Expression.Property(Expression.TypeAs(param, typeof(Data.FileSystemVShellDB.FileEntry4)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1124629653", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { }, null));
						// Expression.Lambda checks that the body's type equals the delegate's
						// return type, so the property must be exactly Nullable<DateTime> here.
						result = query.OrderBy(Expression.Lambda<Func<ItemType, Nullable<DateTime>>>(property, param));
					} else result = Enumerable.OrderBy(Source, d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4)).__1124629653);
				} else {
					if (Source is IQueryable<ItemType>) {
						var query = (Source as IQueryable<ItemType>).AsQueryable();
						var param = Expression.Parameter(typeof(ItemType), "d");
						var property = Expression.Property(Expression.TypeAs(param, typeof(Data.FileSystemVShellDB.FileEntry4)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1124629653", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { }, null));
						result = query.OrderByDescending(Expression.Lambda<Func<ItemType, Nullable<DateTime>>>(property, param));
					} else result = Enumerable.OrderByDescending(Source, d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4)).__1124629653);
				}
				// The group sorter receives the primary-sorted sequence by ref and may replace it,
				// so grouping is applied after the primary sort and before any secondary sorter.
				if (QueryContext.GroupColumn != null) {
					QueryContext.GroupColumn.Sorter.ApplyChain<ItemType>(ref result, out succeeded);
					if (!succeeded) return null;
				}
				// A null or empty filterNames skips this stage. Otherwise nodes are taken in
				// QueryContext.Nodes order and matched with case-sensitive default string
				// equality.
				if (filterNames != null && filterNames.Length > 0) {
					var allNodes = QueryContext.Nodes;
					if (nameMatch == null) nameMatch = d => filterNames.Contains(d.Name);
					nodes = Enumerable.Where(allNodes, nameMatch);
					excluded = QueryContext.SortNodes;
					foreach (var node in nodes) {
						// Only the node and its direct parent are checked for IsDisabled; a
						// disabled grandparent does not stop the node.
						if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)) continue;

						Boolean skip = false;
						// Names already in SortNodes are skipped. For example, with filterNames
						// {"Size","Name"} and a SortNodes entry named "Name", only the enabled
						// "Size" node's sorter is appended.
						foreach (var other in excluded) {
							if (other.Name == node.Name) {
								skip = true;
								break;
							}
						}
						if (skip) continue;
						// Each Append takes the current result by ref, so sorters chain in node
						// order. The first failure abandons everything and returns null.
						node.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out succeeded);
						if (!succeeded) return null;
					}
				}
				filterExpr = null;
				filterFunc = null;
				// The parameter is taken from FilterExpression when there is one, so BuildFilter's
				// body and FilterExpression's body refer to the same ParameterExpression and can
				// be joined with AndAlso. Otherwise DefaultParameter is created once and reused
				// across calls.
				parameter = FilterExpression != null ? FilterExpression.Parameters[0] : (DefaultParameter = DefaultParameter ?? Expression.Parameter(typeof(ItemType), "d"));
				// BuildFilter may leave filterExpr and filterFunc null, which means it adds no
				// condition of its own.
				BuildFilter(entry, filterNames, parameter, out filterExpr, out filterFunc, out succeeded);
				if (!succeeded) return null;
				if (FilterExpression != null) {
					if (filterExpr != null) {
						// AndAlso evaluates BuildFilter's condition first and short-circuits, so
						// FilterExpression's body is not evaluated for items BuildFilter already
						// rejects.
						var both = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
						filterExpr = Expression.Lambda<Func<ItemType, Boolean>>(both, parameter);
						// This is the in-memory counterpart of the joined expression: the closure
						// calls filterFunc and then FilterPredicate for each item.
						combined = d => filterFunc(d) && FilterPredicate(d);
					} else {
						// With nothing from BuildFilter, the external filter applies on its own,
						// in both its expression and its delegate form.
						filterExpr = FilterExpression;
						filterFunc = FilterPredicate;
					}
				}
				// When neither source supplies a filter, the sorted result is returned unfiltered.
				// Otherwise a queryable result gets the expression, and an in-memory one gets
				// combined if both filters exist, else filterFunc.
				if (filterExpr != null) {
					if (result is IQueryable<ItemType>) result = (result as IQueryable<ItemType>).AsQueryable().Where(filterExpr);
					else result = result.Where(combined ?? filterFunc);
				}
				return result;
			}
		}

		/// <summary>
		/// Runs the same pipeline as DateSortedQuery, but the primary key is a
		/// Nullable&lt;Boolean&gt; property.
		/// </summary>
		public class FlagSortedQuery2<ItemType> : UI.FileSystemVShellDB.FileListView13.FileQueryBase<ItemType> where ItemType: Data.FileSystemVShellDB.IFileEntry {
			protected string[] filterNames = null;
			/// <summary>
			/// The array reference is kept as given; a null or empty array turns off the
			/// secondary-sorter stage.
			/// </summary>
			public FlagSortedQuery2(string[] names) {
				filterNames = names;
			}
			/// <summary>
			/// The copy shares the same filterNames array and ParameterExpr; this initializer
			/// copies no other state.
			/// </summary>
			public override IQueryCopy Clone() {
				var copy = new UI.FileSystemVShellDB.FileListView13.FlagSortedQuery2<ItemType>(filterNames) { ParameterExpr = ParameterExpr };
				return copy;
			}
			public override IEnumerable<ItemType> Execute(Data.FileSystemVShellDB.IFileEntry entry, out Boolean succeeded) {
				IEnumerable<ItemType> result;
				IEnumerable<FileNode> nodes;
				FileNode[] excluded;
				AppendResult appendResult;
				Expression<Func<ItemType, Boolean>> filterExpr;
				Func<ItemType, Boolean> filterFunc;
				ParameterExpression parameter;
				Func<FileNode, Boolean> nameMatch = null;
				Func<ItemType, Boolean> combined = null;
				succeeded = true;
				if (QueryContext.SortAscending) {
					if (Source is IQueryable<ItemType>) {
						var query = (Source as IQueryable<ItemType>).AsQueryable();
						var param = Expression.Parameter(typeof(ItemType), "d");
						// In the in-memory path the default comparer for Nullable<Boolean> orders
						// null before false before true when ascending.
						var property = Expression.Property(Expression.TypeAs(param, typeof(Data.FileSystemVShellDB.FileEntry4)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1539410377", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { }, null));
						// The lambda is typed to Nullable<Boolean>, so the property's declared
						// type must match it exactly.
						result = query.OrderBy(Expression.Lambda<Func<ItemType, Nullable<Boolean>>>(property, param));
					} else result = Enumerable.OrderBy(Source, d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4)).__1539410377);
				} else {
					if (Source is IQueryable<ItemType>) {
						var query = (Source as IQueryable<ItemType>).AsQueryable();
						var param = Expression.Parameter(typeof(ItemType), "d");
						var property = Expression.Property(Expression.TypeAs(param, typeof(Data.FileSystemVShellDB.FileEntry4)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1539410377", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { }, null));
						result = query.OrderByDescending(Expression.Lambda<Func<ItemType, Nullable<Boolean>>>(property, param));
					} else result = Enumerable.OrderByDescending(Source, d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4)).__1539410377);
				}
				// The group chain runs on the flag-ordered sequence before any name-matched
				// sorter, just as in the other queries.
				if (QueryContext.GroupColumn != null) {
					QueryContext.GroupColumn.Sorter.ApplyChain<ItemType>(ref result, out succeeded);
					if (!succeeded) return null;
				}
				if (filterNames != null && filterNames.Length > 0) {
					var allNodes = QueryContext.Nodes;
					if (nameMatch == null) nameMatch = d => filterNames.Contains(d.Name);
					nodes = Enumerable.Where(allNodes, nameMatch);
					excluded = QueryContext.SortNodes;
					foreach (var node in nodes) {
						if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)) continue;

						Boolean skip = false;
						foreach (var other in excluded) {
							if (other.Name == node.Name) {
								skip = true;
								break;
							}
						}
						if (skip) continue;
						node.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out succeeded);
						if (!succeeded) return null;
					}
				}
				filterExpr = null;
				filterFunc = null;
				// Sharing one parameter keeps the later AndAlso valid, because both lambda bodies
				// must bind the same ParameterExpression.
				parameter = FilterExpression != null ? FilterExpression.Parameters[0] : (DefaultParameter = DefaultParameter ?? Expression.Parameter(typeof(ItemType), "d"));
				BuildFilter(entry, filterNames, parameter, out filterExpr, out filterFunc, out succeeded);
				if (!succeeded) return null;
				if (FilterExpression != null) {
					if (filterExpr != null) {
						var both = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
						filterExpr = Expression.Lambda<Func<ItemType, Boolean>>(both, parameter);
						combined = d => filterFunc(d) && FilterPredicate(d);
					} else {
						filterExpr = FilterExpression;
						filterFunc = FilterPredicate;
					}
				}
				// Where is applied after all sorting, so it filters the fully ordered sequence.
				if (filterExpr != null) {
					if (result is IQueryable<ItemType>) result = (result as IQueryable<ItemType>).AsQueryable().Where(filterExpr);
					else result = result.Where(combined ?? filterFunc);
				}
				return result;
			}
		}

		/// <summary>
		/// Follows the same pipeline, keyed on a non-nullable Boolean, so ascending order puts
		/// false before true.
		/// </summary>
		public class BoolSortedQuery<ItemType> : UI.FileSystemVShellDB.FileListView13.FileQueryBase<ItemType> where ItemType: Data.FileSystemVShellDB.IFileEntry {
			protected string[] filterNames = null;
			public BoolSortedQuery(string[] names) {
				filterNames = names;
			}
			/// <summary>
			/// The clone gets the same names array, so a change made through either instance is
			/// seen by both.
			/// </summary>
			public override IQueryCopy Clone() {
				var copy = new UI.FileSystemVShellDB.FileListView13.BoolSortedQuery<ItemType>(filterNames) { ParameterExpr = ParameterExpr };
				return copy;
			}
			public override IEnumerable<ItemType> Execute(Data.FileSystemVShellDB.IFileEntry entry, out Boolean succeeded) {
				IEnumerable<ItemType> result;
				IEnumerable<FileNode> nodes;
				FileNode[] excluded;
				AppendResult appendResult;
				Expression<Func<ItemType, Boolean>> filterExpr;
				Func<ItemType, Boolean> filterFunc;
				ParameterExpression parameter;
				Func<FileNode, Boolean> nameMatch = null;
				Func<ItemType, Boolean> combined = null;
				succeeded = true;
				if (QueryContext.SortAscending) {
					if (Source is IQueryable<ItemType>) {
						var query = (Source as IQueryable<ItemType>).AsQueryable();
						var param = Expression.Parameter(typeof(ItemType), "d");
						// Func<ItemType, Boolean> requires the property to be a plain Boolean; a
						// nullable property would make Expression.Lambda throw.
						var property = Expression.Property(Expression.TypeAs(param, typeof(Data.FileSystemVShellDB.FileEntry4)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1278711427", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { }, null));
						result = query.OrderBy(Expression.Lambda<Func<ItemType, Boolean>>(property, param));
					} else result = Enumerable.OrderBy(Source, d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4))._1278711427);
				} else {
					if (Source is IQueryable<ItemType>) {
						var query = (Source as IQueryable<ItemType>).AsQueryable();
						var param = Expression.Parameter(typeof(ItemType), "d");
						var property = Expression.Property(Expression.TypeAs(param, typeof(Data.FileSystemVShellDB.FileEntry4)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1278711427", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { }, null));
						result = query.OrderByDescending(Expression.Lambda<Func<ItemType, Boolean>>(property, param));
					} else result = Enumerable.OrderByDescending(Source, d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4))._1278711427);
				}
				if (QueryContext.GroupColumn != null) {
					QueryContext.GroupColumn.Sorter.ApplyChain<ItemType>(ref result, out succeeded);
					if (!succeeded) return null;
				}
				// Matched nodes are visited in QueryContext.Nodes order, not in the order of
				// filterNames.
				if (filterNames != null && filterNames.Length > 0) {
					var allNodes = QueryContext.Nodes;
					if (nameMatch == null) nameMatch = d => filterNames.Contains(d.Name);
					nodes = Enumerable.Where(allNodes, nameMatch);
					excluded = QueryContext.SortNodes;
					foreach (var node in nodes) {
						if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)) continue;

						Boolean skip = false;
						foreach (var other in excluded) {
							if (other.Name == node.Name) {
								skip = true;
								break;
							}
						}
						if (skip) continue;
						node.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out succeeded);
						if (!succeeded) return null;
					}
				}
				filterExpr = null;
				filterFunc = null;
				// The parameter chosen here must be the one BuildFilter builds against, or the
				// joined lambda would refer to an unbound parameter.
				parameter = FilterExpression != null ? FilterExpression.Parameters[0] : (DefaultParameter = DefaultParameter ?? Expression.Parameter(typeof(ItemType), "d"));
				BuildFilter(entry, filterNames, parameter, out filterExpr, out filterFunc, out succeeded);
				if (!succeeded) return null;
				if (FilterExpression != null) {
					if (filterExpr != null) {
						var both = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
						filterExpr = Expression.Lambda<Func<ItemType, Boolean>>(both, parameter);
						combined = d => filterFunc(d) && FilterPredicate(d);
					} else {
						filterExpr = FilterExpression;
						filterFunc = FilterPredicate;
					}
				}
				// A queryable result keeps an expression-based Where so the provider can still
				// translate it.
				if (filterExpr != null) {
					if (result is IQueryable<ItemType>) result = (result as IQueryable<ItemType>).AsQueryable().Where(filterExpr);
					else result = result.Where(combined ?? filterFunc);
				}
				return result;
			}
		}

		public partial class NameFilterQuery<ItemType> : UI.FileSystemVShellDB.FileListView13.FileQueryBase<ItemType> where ItemType: Data.FileSystemVShellDB.IFileEntry {
			/// <summary>
			/// The names are held without copying or validation; null is allowed.
			/// </summary>
			protected string[] FilterNames = null;
			public NameFilterQuery(string[] names) {
				FilterNames = names;
			}
			/// <summary>
			/// The copy is built from the same FilterNames reference and ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone() {
				var copy = new UI.FileSystemVShellDB.FileListView13.NameFilterQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
				return copy;
			}
		}
	}
}

#pragma warning restore 1591
