/*
 * Three query classes build an ordered, filtered sequence of file entries from Source, and a
 * fourth provides only a constructor and Clone. Each BuildQuery first orders by one nullable bool
 * read through the item cast to FileEntry12. It uses Queryable with a hand-built expression tree
 * when Source is IQueryable, so a provider can translate it, and Enumerable with a delegate
 * otherwise. It then applies the primary sort node's sorter and appends sorters for the named
 * fulltext nodes not already in SortedNodes. Last, it filters by the fulltext predicate, the
 * junction predicate, or both joined with AndAlso. Any failing step makes it return null with
 * success false.
 */
using System;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemVShellView : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class ClonableSortedFilter<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its own order, first in a page's continuation: the root's IsNotContentIndexed (__208263238).
			protected override string[] SortFields { get { return new[] { "IsNotContentIndexed" }; } }
			/// <summary>
			/// Steps run in a fixed order: own key, primary sorter, appended sorters, then the
			/// predicate. The ordering stages run before the filter, so each Where wraps the
			/// already ordered sequence.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool success)
			{
    			System.Collections.Generic.IEnumerable<ItemType> result;
				// Starts true so a call that hits no failing step reports success; each later step
				// may overwrite it, and every false is returned at once as null.
				success = true;
				if (QueryContext.IsAscending)
				{
					// The type test decides how the key is expressed: an expression tree keeps the
					// query composable for an IQueryable provider, while a plain sequence is
					// ordered in memory with a compiled lambda.
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						System.Linq.IQueryable<ItemType> q = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression p = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// The key is a property access built from the getter method found by
						// reflection on IFileEntry, applied to the parameter after a TypeAs to
						// FileEntry12, so items are expected to be FileEntry12 instances.
						System.Linq.Expressions.MemberExpression m = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(p, typeof(FileEntry12)), typeof(IFileEntry).GetMethod("get___208263238", (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), null, new System.Type[] { }, null));
						// With a bool? key, the in-memory comparer puts null before false before
						// true, so keys {true, null, false} come out null, false, true here and
						// true, false, null in the descending branch.
						result = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(q, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool> >>(m, new System.Linq.Expressions.ParameterExpression[] { p }));
					}
					else
						result = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(Source, (ItemType d) => ((IFileEntry)(d as FileEntry12)).__208263238);
				}
				else
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						System.Linq.IQueryable<ItemType> q = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression p = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression m = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(p, typeof(FileEntry12)), typeof(IFileEntry).GetMethod("get___208263238", (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), null, new System.Type[] { }, null));
						result = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(q, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool> >>(m, new System.Linq.Expressions.ParameterExpression[] { p }));
					}
					else
						result = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<bool>>(Source, (ItemType d) => ((IFileEntry)(d as FileEntry12)).__208263238);
				}
				// The sorter receives result by ref and may replace it with a further ordered
				// sequence; if it reports failure the method stops with null.
				if (QueryContext.PrimarySortNode != null)
				{
					QueryContext.PrimarySortNode.Sorter.ApplyTo<ItemType>(ref result, out success);
					if (!success)
						return null;
				}
				// A null or empty FilterNames skips appending sorters entirely, leaving only the
				// own key and the primary sorter.
				if (FilterNames != null && FilterNames.Length > 0)
				{
					// Lazily keeps the FulltextNodes whose Name appears in FilterNames, in
					// FulltextNodes order: with nodes A, B, C and FilterNames {"C", "A"}, the loop
					// visits A then C.
					System.Collections.Generic.IEnumerable<FileNode> fulltextProperties = System.Linq.Enumerable.Where<FileNode>(QueryContext.FulltextNodes, (FileNode d) => System.Linq.Enumerable.Contains<string>(FilterNames, d.Name));
					FileNode[] foundProperties = QueryContext.SortedNodes;
			        foreach (FileNode propertyDefinition in fulltextProperties)
					{
						// A node is skipped if it or its direct parent is excluded; only one level
						// of parent is checked.
						if (propertyDefinition.IsExcluded || (propertyDefinition.ParentNode != null && propertyDefinition.ParentNode.IsExcluded))
							continue;
						bool flag = false;
                    	// A linear scan by name over SortedNodes, so a property that already has a
                    	// sort node is not appended a second time.
                    	foreach (FileNode p in foundProperties)
							if (p.Name == propertyDefinition.Name)
							{
								flag = true;
								break;
							}
						if (!flag)
						{
							AppendResult relativePriority;
							// The appended sorter follows the same direction as the query;
							// relativePriority is received and not used afterwards.
							propertyDefinition.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out relativePriority, out success);
							if (!success)
								return null;
						}
					}
				}
				// ex is the predicate as an expression tree for the IQueryable path; the two
				// delegates serve the in-memory path.
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> ex = null;
				System.Func<ItemType, bool> fulltextPredicateEx = null;
				System.Func<ItemType, bool> junctionPredicateEx = null;
				System.Linq.Expressions.ParameterExpression itemParameter;
				// The junction predicate's own parameter is reused so the body built by AndAlso
				// below refers to the single parameter the new lambda declares; a different
				// parameter would leave the junction body unbound.
				if (junctionPredicate != null)
					itemParameter = junctionPredicate.Parameters[0];
				else
				{
					// The parameter is created once and kept in itemParameterCache, so later
					// builds of this query share the same ParameterExpression.
					if (itemParameterCache == null)
						itemParameterCache = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					itemParameter = itemParameterCache;
				}
				// Fills ex with the fulltext predicate tree over itemParameter and
				// junctionPredicateEx with its delegate form, either of which may be null when
				// there is nothing to filter.
				BuildFulltextPredicate(entry, FilterNames, itemParameter, out ex, out junctionPredicateEx, out success);
				if (!success)
					return null;
				if (junctionPredicate != null)
				{
					if (ex != null)
					{
						// Both bodies are written against itemParameter, which is why they can be
						// joined into one lambda with a single parameter.
						System.Linq.Expressions.BinaryExpression b = System.Linq.Expressions.Expression.AndAlso(ex.Body, junctionPredicate.Body);
						ex = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool> >(b, new System.Linq.Expressions.ParameterExpression[] { itemParameter });
						// The in-memory form mirrors the tree: an item passes only when both the
						// fulltext delegate and junctionPredicate_ return true, and the second is
						// not called when the first fails.
						fulltextPredicateEx = (ItemType d) => junctionPredicateEx(d) && junctionPredicate_(d);
					}
					else
					{
						// With no fulltext predicate the junction predicate stands alone, and
						// junctionPredicateEx is reused to carry its delegate form.
						ex = junctionPredicate;
						junctionPredicateEx = junctionPredicate_;
					}
				}
				// When neither predicate exists, the ordered result is returned unfiltered.
				if (ex != null)
				{
					// Tests result rather than Source because the sorters above may have replaced
					// it. In memory, fulltextPredicateEx is set only in the combined case;
					// otherwise junctionPredicateEx holds whichever single predicate exists.
					if (result is System.Linq.IQueryable<ItemType>)
						result = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(result), ex);
					else
						result = System.Linq.Enumerable.Where<ItemType>(result, fulltextPredicateEx ?? junctionPredicateEx);
				}
				return result;
    		}
		}
		/// <summary>
		/// Same build steps as ClonableSortedFilter, keyed on _575200213 and carrying its own
		/// FilterNames and Clone.
		/// </summary>
		public class SecondarySortQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its own order, first in a page's continuation: the root's IsOffline (_575200213).
			protected override string[] SortFields { get { return new[] { "IsOffline" }; } }
			/// <summary>
			/// The fulltext property names that drive both the appended sorters and the fulltext
			/// predicate; null means none.
			/// </summary>
			protected string[] FilterNames = null;
			/// <summary>
			/// Stores the caller's array reference as given, without copying it.
			/// </summary>
			public SecondarySortQuery(string[] names){FilterNames = names;}
			public override IQueryCopy Clone()
			{
				// The copy shares the same FilterNames array and ParameterExpr; no other state is
				// set by this initializer.
				return new SecondarySortQuery<ItemType>(FilterNames) {ParameterExpr = this.ParameterExpr};
			}
			/// <summary>
			/// A failure in any stage returns null; a query with no predicates returns the ordered
			/// sequence itself.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool success)
			{
    			System.Collections.Generic.IEnumerable<ItemType> result;
				success = true;
				if (QueryContext.IsAscending)
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						System.Linq.IQueryable<ItemType> q = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression p = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// The getter is located by name on IFileEntry and applied to the item cast
						// to FileEntry12, as in the first class.
						System.Linq.Expressions.MemberExpression m = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(p, typeof(FileEntry12)), typeof(IFileEntry).GetMethod("get__575200213", (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), null, new System.Type[] { }, null));
						result = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(q, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool> >>(m, new System.Linq.Expressions.ParameterExpression[] { p }));
					}
					else
						result = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(Source, (ItemType d) => ((IFileEntry)(d as FileEntry12))._575200213);
				}
				else
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						System.Linq.IQueryable<ItemType> q = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression p = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression m = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(p, typeof(FileEntry12)), typeof(IFileEntry).GetMethod("get__575200213", (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), null, new System.Type[] { }, null));
						result = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(q, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool> >>(m, new System.Linq.Expressions.ParameterExpression[] { p }));
					}
					else
						result = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<bool>>(Source, (ItemType d) => ((IFileEntry)(d as FileEntry12))._575200213);
				}
				// The primary sorter is applied after this class's own key, the same order as in
				// the first class.
				if (QueryContext.PrimarySortNode != null)
				{
					QueryContext.PrimarySortNode.Sorter.ApplyTo<ItemType>(ref result, out success);
					if (!success)
						return null;
				}
				if (FilterNames != null && FilterNames.Length > 0)
				{
					// Only nodes named in FilterNames are considered, in FulltextNodes order.
					System.Collections.Generic.IEnumerable<FileNode> fulltextProperties = System.Linq.Enumerable.Where<FileNode>(QueryContext.FulltextNodes, (FileNode d) => System.Linq.Enumerable.Contains<string>(FilterNames, d.Name));
					FileNode[] foundProperties = QueryContext.SortedNodes;
			        foreach (FileNode propertyDefinition in fulltextProperties)
					{
						if (propertyDefinition.IsExcluded || (propertyDefinition.ParentNode != null && propertyDefinition.ParentNode.IsExcluded))
							continue;
						bool flag = false;
                    	foreach (FileNode p in foundProperties)
							if (p.Name == propertyDefinition.Name)
							{
								flag = true;
								break;
							}
						if (!flag)
						{
							AppendResult relativePriority;
							propertyDefinition.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out relativePriority, out success);
							if (!success)
								return null;
						}
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> ex = null;
				System.Func<ItemType, bool> fulltextPredicateEx = null;
				System.Func<ItemType, bool> junctionPredicateEx = null;
				System.Linq.Expressions.ParameterExpression itemParameter;
				// Parameter reuse here keeps the junction body and the fulltext body bound to one
				// lambda parameter.
				if (junctionPredicate != null)
					itemParameter = junctionPredicate.Parameters[0];
				else
				{
					if (itemParameterCache == null)
						itemParameterCache = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					itemParameter = itemParameterCache;
				}
				BuildFulltextPredicate(entry, FilterNames, itemParameter, out ex, out junctionPredicateEx, out success);
				if (!success)
					return null;
				if (junctionPredicate != null)
				{
					if (ex != null)
					{
						System.Linq.Expressions.BinaryExpression b = System.Linq.Expressions.Expression.AndAlso(ex.Body, junctionPredicate.Body);
						ex = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool> >(b, new System.Linq.Expressions.ParameterExpression[] { itemParameter });
						fulltextPredicateEx = (ItemType d) => junctionPredicateEx(d) && junctionPredicate_(d);
					}
					else
					{
						ex = junctionPredicate;
						junctionPredicateEx = junctionPredicate_;
					}
				}
				// An IQueryable result gets the tree; otherwise the combined delegate is used, or
				// else the single one.
				if (ex != null)
				{
					if (result is System.Linq.IQueryable<ItemType>)
						result = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(result), ex);
					else
						result = System.Linq.Enumerable.Where<ItemType>(result, fulltextPredicateEx ?? junctionPredicateEx);
				}
				return result;
    		}
		}
		/// <summary>
		/// Same build steps again, keyed on _685334087.
		/// </summary>
		public class TertiarySortQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its own order, first in a page's continuation: the root's IsReparsePoint (_685334087).
			protected override string[] SortFields { get { return new[] { "IsReparsePoint" }; } }
			protected string[] FilterNames = null;
			/// <summary>
			/// Keeps the caller's array reference; Clone below passes that same reference on.
			/// </summary>
			public TertiarySortQuery(string[] names){FilterNames = names;}
			public override IQueryCopy Clone()
			{
				return new TertiarySortQuery<ItemType>(FilterNames) {ParameterExpr = this.ParameterExpr};
			}
			public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool success)
			{
    			System.Collections.Generic.IEnumerable<ItemType> result;
				success = true;
				if (QueryContext.IsAscending)
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						System.Linq.IQueryable<ItemType> q = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression p = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// Same reflection lookup by getter name, for _685334087.
						System.Linq.Expressions.MemberExpression m = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(p, typeof(FileEntry12)), typeof(IFileEntry).GetMethod("get__685334087", (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), null, new System.Type[] { }, null));
						result = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(q, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool> >>(m, new System.Linq.Expressions.ParameterExpression[] { p }));
					}
					else
						result = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(Source, (ItemType d) => ((IFileEntry)(d as FileEntry12))._685334087);
				}
				else
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						System.Linq.IQueryable<ItemType> q = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression p = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression m = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(p, typeof(FileEntry12)), typeof(IFileEntry).GetMethod("get__685334087", (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), null, new System.Type[] { }, null));
						result = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(q, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool> >>(m, new System.Linq.Expressions.ParameterExpression[] { p }));
					}
					else
						result = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<bool>>(Source, (ItemType d) => ((IFileEntry)(d as FileEntry12))._685334087);
				}
				// A failing primary sorter ends the build with null.
				if (QueryContext.PrimarySortNode != null)
				{
					QueryContext.PrimarySortNode.Sorter.ApplyTo<ItemType>(ref result, out success);
					if (!success)
						return null;
				}
				if (FilterNames != null && FilterNames.Length > 0)
				{
					// Names missing from FulltextNodes are ignored without error.
					System.Collections.Generic.IEnumerable<FileNode> fulltextProperties = System.Linq.Enumerable.Where<FileNode>(QueryContext.FulltextNodes, (FileNode d) => System.Linq.Enumerable.Contains<string>(FilterNames, d.Name));
					FileNode[] foundProperties = QueryContext.SortedNodes;
			        foreach (FileNode propertyDefinition in fulltextProperties)
					{
						if (propertyDefinition.IsExcluded || (propertyDefinition.ParentNode != null && propertyDefinition.ParentNode.IsExcluded))
							continue;
						bool flag = false;
                    	foreach (FileNode p in foundProperties)
							if (p.Name == propertyDefinition.Name)
							{
								flag = true;
								break;
							}
						if (!flag)
						{
							AppendResult relativePriority;
							propertyDefinition.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out relativePriority, out success);
							if (!success)
								return null;
						}
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> ex = null;
				System.Func<ItemType, bool> fulltextPredicateEx = null;
				System.Func<ItemType, bool> junctionPredicateEx = null;
				System.Linq.Expressions.ParameterExpression itemParameter;
				// The item parameter is chosen the same way as in the other two classes.
				if (junctionPredicate != null)
					itemParameter = junctionPredicate.Parameters[0];
				else
				{
					if (itemParameterCache == null)
						itemParameterCache = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					itemParameter = itemParameterCache;
				}
				BuildFulltextPredicate(entry, FilterNames, itemParameter, out ex, out junctionPredicateEx, out success);
				if (!success)
					return null;
				if (junctionPredicate != null)
				{
					if (ex != null)
					{
						System.Linq.Expressions.BinaryExpression b = System.Linq.Expressions.Expression.AndAlso(ex.Body, junctionPredicate.Body);
						ex = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool> >(b, new System.Linq.Expressions.ParameterExpression[] { itemParameter });
						fulltextPredicateEx = (ItemType d) => junctionPredicateEx(d) && junctionPredicate_(d);
					}
					else
					{
						ex = junctionPredicate;
						junctionPredicateEx = junctionPredicate_;
					}
				}
				// No predicate leaves result as the ordered sequence.
				if (ex != null)
				{
					if (result is System.Linq.IQueryable<ItemType>)
						result = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(result), ex);
					else
						result = System.Linq.Enumerable.Where<ItemType>(result, fulltextPredicateEx ?? junctionPredicateEx);
				}
				return result;
    		}
		}
		public partial class FlagOneQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// Holds the names passed to the constructor; null means no named properties.
			/// </summary>
			protected string[] FilterNames = null;
			public FlagOneQuery(string[] names){FilterNames = names;}
			public override IQueryCopy Clone()
			{
				// The clone receives the same FilterNames array and ParameterExpr as this
				// instance.
				return new FlagOneQuery<ItemType>(FilterNames) {ParameterExpr = this.ParameterExpr};
			}
		}
	}
}
