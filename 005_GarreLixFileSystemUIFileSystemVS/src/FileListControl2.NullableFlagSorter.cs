/*
 * Builds a query over Source ordered by the nullable boolean __1539410377 key, ascending when
 * QueryContext.OrderingAlignment is set and descending otherwise. A queryable source gets an
 * expression tree for its provider, while other sources are sorted in memory. The primary sort
 * node's ordering is appended next, then the orderings of enabled name-filtered nodes not yet in
 * OrderedNodes. Last comes the CheckDaDiMi filter, joined with ExtraFilter. A failure at any step
 * stops the build with a null result and succeeded false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListControl2 : System.Windows.DependencyObject, IPagedDocument
	{
		
		#region [ UserClasses : TableViewItem ]
	    public partial class NullableFlagSorter<ItemType> : QueryBase<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
	    {
			public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				System.Collections.Generic.IEnumerable<ItemType> e;
				
				succeeded = true;

				// In memory the default nullable comparer ranks null lowest, so keys null, true,
				// false sort as null, false, true ascending and true, false, null descending.
				if (QueryContext.OrderingAlignment)
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						var query = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
						// The property is read through a TypeAs cast to FileRecord23, so the LINQ
						// provider sees the record type.
						var d = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// The parameterless get___1539410377 getter is found on IFileEntry with
						// public and non-public instance flags, and the lambda's result type is
						// bool? to match it.
						var property =
							System.Linq.Expressions.Expression.Property((System.Linq.Expressions.Expression)System.Linq.Expressions.Expression.TypeAs(d,
							typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23)),
							typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod(
							"get___1539410377",
							System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
							null, new Type[] { }, null));
						// The cast to Expression<Func<ItemType, bool?>> picks Queryable.OrderBy,
						// so the sort stays translatable rather than compiled.
						e = System.Linq.Queryable.OrderBy(query,
							System.Linq.Expressions.Expression.Lambda<Func<ItemType, System.Nullable<bool>>>(property, d));
					}
					else
					{
						// Items are read through the entry interface, so any implementation of
						// it can be ordered in memory.
						e = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(
							Source, (d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)d).__1539410377);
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
							"get___1539410377",
							System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
							null, new Type[] { }, null));
						e = System.Linq.Queryable.OrderByDescending(query,
							System.Linq.Expressions.Expression.Lambda<Func<ItemType, System.Nullable<bool>>>(property, d));
					}
					else
					{
						e = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<bool>>(
							Source, (d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)d).__1539410377);
					}
				}

				if (QueryContext.PrimarySortNode != null)
				{
					// Appends the primary node's ordering to the already sorted e; e is replaced
					// by ref and the build stops here if that fails.
					QueryContext.PrimarySortNode.Sorter.DoAppendOrder<ItemType>(ref e, out succeeded);
					if (!succeeded) return null;
				}
				if (NameFilter != null && NameFilter.Length > 0)
				{
					// The set of matching names is evaluated lazily while the loop below runs,
					// once per node in AllNodes.
					IEnumerable<FileNode> nodes = QueryContext.AllNodes.Where(d => NameFilter.Contains(d.Name));
					FileNode[] orderedNodes;
					orderedNodes = QueryContext.OrderedNodes;
					foreach (var node in nodes)
					{
						// A node is skipped when it or its parent is disabled, because && binds
						// tighter than ||.
						if (node.IsDisabled || node.Parent != null && node.Parent.IsDisabled)
							continue;
						bool found = false;
						// Nodes whose name already appears in OrderedNodes are left out, so no
						// ordering is applied twice.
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
				
				System.Linq.Expressions.ParameterExpression parameter;
				// Reusing ExtraFilter's parameter keeps both bodies bound to one
				// ParameterExpression once they are merged; otherwise a cached parameter is made
				// on first use.
				if (ExtraFilter != null)
					parameter = ExtraFilter.Parameters[0];
				else
					parameter = cachedParameter ?? (cachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
				// Fills filter, predicate and succeeded; either output may be null when there is
				// no condition.
				CheckDaDiMi(entry, NameFilter,
					parameter, out filter, out predicate, out succeeded);
				if (!succeeded)
					return null;

				
				if (ExtraFilter != null)
				{
					if (filter != null)
					{
						// The merged expression uses AndAlso, so the second condition is evaluated
						// only when the first holds.
						var body = System.Linq.Expressions.Expression.AndAlso(filter.Body,
							ExtraFilter.Body);
						filter = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, parameter);
						//AndAlso
						combined = d =>
							predicate(d) && this.ExtraPredicate(d);
					}
					else
					{
						// Only ExtraFilter exists here, so it serves as both the expression and
						// the in-memory predicate.
						filter = ExtraFilter;
						predicate = ExtraPredicate;
					}
				}

				
				if (filter != null)
				{
					// Queryable results get the expression; otherwise combined is used when both
					// filters exist, else predicate.
					if (e is System.Linq.IQueryable<ItemType>)
						e = System.Linq.Queryable.Where(((System.Linq.IQueryable<ItemType>)e).AsQueryable(), filter);
					else
#pragma warning disable 1720
						e = System.Linq.Enumerable.Where(e, combined ?? predicate);
#pragma warning restore 1720
				}
				
				// The result is deferred and is evaluated only when the caller enumerates it.
				return e;
			}
		}
		#endregion
	}
}
