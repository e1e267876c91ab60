/*
 * Builds a query over Source ordered by each entry's IsReadOnly flag, ascending when
 * QueryContext.OrderingAlignment is set and descending otherwise. Queryable sources get an
 * expression tree their provider can translate, and anything else is ordered in memory. The
 * primary sort node's ordering is then appended, followed by the orderings of enabled nodes named
 * in NameFilter that OrderedNodes lacks. Last comes the CheckDaDiMi condition, merged with
 * ExtraFilter. Any failing step returns null with succeeded false, and callers must check
 * succeeded before using the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListControl2 : System.Windows.DependencyObject, IPagedDocument
	{
		
		#region [ UserClasses : TableViewItem ]
	    public class ReadOnlySorter<ItemType> : QueryBase<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
	    {
				/// <summary>
				/// Names of nodes whose orderings are appended after the primary one; null or an
				/// empty array skips that step.
				/// </summary>
				protected string[] NameFilter = null;
			public ReadOnlySorter(string[] nameFilter)
			{
				NameFilter = nameFilter;
			}

			/// <summary>
			/// Only NameFilter and NextQuery are set on the copy, and the array instance is shared
			/// rather than duplicated.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new ReadOnlySorter<ItemType>(NameFilter) {
					NextQuery = NextQuery
				};
			}


			public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				System.Collections.Generic.IEnumerable<ItemType> e;
				
				succeeded = true;

				// For example, IsReadOnly values false, true, false sort in memory as false,
				// false, true when ascending, with equal keys kept in source order; descending
				// puts true first.
				if (QueryContext.OrderingAlignment)
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						var query = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
						var d = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// The getter is found by name on IFileEntry with parameterless lookup, and
						// applied to d cast with TypeAs to FileRecord23.
						var property =
							System.Linq.Expressions.Expression.Property((System.Linq.Expressions.Expression)System.Linq.Expressions.Expression.TypeAs(d,
							typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)),
							typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod(
							"get_IsReadOnly",
							System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
							null, new Type[] { }, null));
						e = System.Linq.Queryable.OrderBy(query,
							System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(property, d));
					}
					else
					{
						// IsReadOnly is read through the entry interface, so any entry can be
						// sorted in memory.
						e = System.Linq.Enumerable.OrderBy<ItemType, bool>(
							Source, (d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)d).IsReadOnly);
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
							"get_IsReadOnly",
							System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
							null, new Type[] { }, null));
						// Same key as the ascending branch, with only the direction reversed.
						e = System.Linq.Queryable.OrderByDescending(query,
							System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(property, d));
					}
					else
					{
						e = System.Linq.Enumerable.OrderByDescending<ItemType, bool>(
							Source, (d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)d).IsReadOnly);
					}
				}

				if (QueryContext.PrimarySortNode != null)
				{
					// The primary node's ordering is added to the sequence already sorted by
					// IsReadOnly; e is passed by ref and may be replaced.
					QueryContext.PrimarySortNode.Sorter.DoAppendOrder<ItemType>(ref e, out succeeded);
					if (!succeeded) return null;
				}
				if (NameFilter != null && NameFilter.Length > 0)
				{
					// Example: NameFilter {"A"} with a node named "A" that is absent from
					// OrderedNodes appends A's ordering, unless A or its parent is disabled.
					IEnumerable<FileNode> nodes = QueryContext.AllNodes.Where(d => NameFilter.Contains(d.Name));
					FileNode[] orderedNodes;
					orderedNodes = QueryContext.OrderedNodes;
					foreach (var node in nodes)
					{
						if (node.IsDisabled || node.Parent != null && node.Parent.IsDisabled)
							continue;
						bool found = false;
						// Compares names with ==, so the match is ordinal and case-sensitive.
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
							// Each appended ordering works on the e produced by the previous step,
							// so the order of AllNodes fixes the order of the tie-breakers.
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
				
				System.Linq.Expressions.ParameterExpression parameter;
				// When merging, ExtraFilter's parameter must be used, because its body already
				// refers to that parameter; a fresh one would leave the merged lambda unbound.
				if (ExtraFilter != null)
					parameter = ExtraFilter.Parameters[0];
				else
					parameter = cachedParameter ?? (cachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
				CheckDaDiMi(entry, NameFilter,
					parameter, out filter, out predicate, out succeeded);
				if (!succeeded)
					return null;

				
				// Four cases: both filters are merged, only ExtraFilter is copied over, only
				// CheckDaDiMi's output is kept, or neither leaves filter null.
				if (ExtraFilter != null)
				{
					if (filter != null)
					{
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
					// A queryable e is filtered with the expression; in memory, combined is used
					// when both filters exist and predicate otherwise.
					if (e is System.Linq.IQueryable<ItemType>)
						e = System.Linq.Queryable.Where(((System.Linq.IQueryable<ItemType>)e).AsQueryable(), filter);
					else
#pragma warning disable 1720
						e = System.Linq.Enumerable.Where(e, combined ?? predicate);
#pragma warning restore 1720
				}
				
				// Returns a deferred query; nothing is read from Source until it is enumerated.
				return e;
			}
		}
		#endregion
	}
}
