/*
 * Builds a query over Source that sorts entries by the boolean _1278711427 key, then layers more
 * orderings and filters on top. The sort is ascending when QueryContext.OrderingAlignment is set
 * and descending otherwise. A queryable source gets a hand-built expression tree so its provider
 * can translate the sort, while any other source is sorted in memory. The primary sort node's
 * ordering is appended next, then the orderings of name-filtered nodes not yet ordered, and last
 * the CheckDaDiMi filter merged with ExtraFilter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListControl2 : System.Windows.DependencyObject, IPagedDocument
	{
		
		#region [ UserClasses : TableViewItem ]
	    public class BoolFlagSorter<ItemType> : QueryBase<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
	    {
				/// <summary>
				/// Names of nodes whose sorters are appended after the primary ordering; null or
				/// empty skips that step, and the value is passed to CheckDaDiMi as is.
				/// </summary>
				protected string[] NameFilter = null;
			public BoolFlagSorter(string[] nameFilter)
			{
				NameFilter = nameFilter;
			}

			/// <summary>
			/// The copy shares the same NameFilter array instance and NextQuery reference.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new BoolFlagSorter<ItemType>(NameFilter) {
					NextQuery = NextQuery
				};
			}


			public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				System.Collections.Generic.IEnumerable<ItemType> e;
				
				succeeded = true;

				// In memory, ascending puts false keys before true ones and keeps source order
				// among equal keys; the else branch puts true first.
				if (QueryContext.OrderingAlignment)
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						var query = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
						// The key lambda is built by hand: d is cast with TypeAs to FileRecord23,
						// and the parameterless get__1278711427 getter, looked up on IFileEntry
						// including non-public members, is read from it.
						var d = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var property =
							System.Linq.Expressions.Expression.Property((System.Linq.Expressions.Expression)System.Linq.Expressions.Expression.TypeAs(d,
							typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)),
							typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod(
							"get__1278711427",
							System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
							null, new Type[] { }, null));
						e = System.Linq.Queryable.OrderBy(query,
							System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(property, d));
					}
					else
					{
						// The in-memory key is read through the entry interface, so any entry can
						// be sorted.
						e = System.Linq.Enumerable.OrderBy<ItemType, bool>(
							Source, (d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)d)._1278711427);
					}
				}
				else
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						var query = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
						var d = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var property =
							System.Linq.Expressions.Expression.Property((System.Linq.Expressions.Expression)System.Linq.Expressions.Expression.TypeAs(d,
							typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)),
							typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod(
							"get__1278711427",
							System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
							null, new Type[] { }, null));
						e = System.Linq.Queryable.OrderByDescending(query,
							System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(property, d));
					}
					else
					{
						e = System.Linq.Enumerable.OrderByDescending<ItemType, bool>(
							Source, (d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)d)._1278711427);
					}
				}

				// Runs after the first sort, so the primary node orders the already sorted
				// sequence; e is passed by ref and may be replaced.
				if (QueryContext.PrimarySortNode != null)
				{
					QueryContext.PrimarySortNode.Sorter.DoAppendOrder<ItemType>(ref e, out succeeded);
					if (!succeeded) return null;
				}
				if (NameFilter != null && NameFilter.Length > 0)
				{
					// For example, NameFilter {"A","B"} with OrderedNodes already holding a node
					// named "A" appends only B's ordering, and only if B and its parent are
					// enabled; names are matched ordinally and case-sensitively.
					IEnumerable<FileNode> nodes = QueryContext.AllNodes.Where(d => NameFilter.Contains(d.Name));
					FileNode[] orderedNodes;
					orderedNodes = QueryContext.OrderedNodes;
					foreach (var node in nodes)
					{
						// && binds tighter than ||, so a node is skipped when it or its parent is
						// disabled.
						if (node.IsDisabled || node.Parent != null && node.Parent.IsDisabled)
							continue;
						bool found = false;
						foreach (var ordered in orderedNodes)
						{
							if (ordered.Name == node.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult appendResult;
							node.Sorter.Append<ItemType>(ref e,
								QueryContext.OrderingAlignment, out appendResult, out succeeded);
							if (!succeeded) return null;
						}
					}
				}

				//条件
				System.Linq.Expressions.Expression<Func<ItemType, bool>> filter = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				
				// The merge below puts ExtraFilter's body into a new lambda, so it must share
				// ExtraFilter's own parameter; otherwise one parameter is created once and reused
				// on later calls.
				System.Linq.Expressions.ParameterExpression parameter;
				if (ExtraFilter != null)
					parameter = ExtraFilter.Parameters[0];
				else
					parameter = cachedParameter ?? (cachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
				CheckDaDiMi(entry, NameFilter,
					parameter, out filter, out predicate, out succeeded);
				if (!succeeded)
					return null;

				
				if (ExtraFilter != null)
				{
					if (filter != null)
					{
						// Queryable sources get the merged expression tree, and in-memory sources
						// get combined, which calls the two delegates with short-circuit AND.
						var body = System.Linq.Expressions.Expression.AndAlso(filter.Body,
							ExtraFilter.Body);
						filter = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, parameter);
						//AndAlso
						combined = d =>
							predicate(d) && this.ExtraPredicate(d);
					}
					else
					{
						filter = ExtraFilter;
						predicate = ExtraPredicate;
					}
				}

				
				if (filter != null)
				{
					// With no filter, e keeps only its orderings; combined is set only when both
					// filters exist, otherwise predicate holds whichever one does.
					if (e is System.Linq.IQueryable<ItemType>)
						e = System.Linq.Queryable.Where(((System.Linq.IQueryable<ItemType>)e).AsQueryable(), filter);
					else
#pragma warning disable 1720
						e = System.Linq.Enumerable.Where(e, combined ?? predicate);
#pragma warning restore 1720
				}
				
				// Nothing has been enumerated yet; the query runs when the caller iterates e.
				return e;
			}
		}
		#endregion
	}
}
