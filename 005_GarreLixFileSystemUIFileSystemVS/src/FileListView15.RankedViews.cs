/*
 * Builds the ordered, filtered sequence of file entries behind a paged file list. Each view's
 * ApplyFilter first orders Source by one FileItem property, using the direction in
 * QueryContext.OrderByAscending. The sorter of QueryContext.Overrides can then refine that order,
 * and the sorters of enabled nodes named in NameFilter are appended. Finally the result is
 * narrowed by the predicate from BuildPredicate, combined with ParentLamda when one exists. If any
 * step reports failure through succeeded, the call ends with null. A queryable Source keeps
 * expression trees; other sources are filtered with delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView15 : DependencyObject, IPagedDocument
    {
        public partial class FlaggedFirstView<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Orders by IsFlagged. Because false sorts before true, ascending lists unflagged
            /// entries first and descending lists flagged ones first. The entry argument is used
            /// only by BuildPredicate. When any step fails, the method returns null and succeeded
            /// is false.
            /// </summary>
            public override IEnumerable<ItemType> ApplyFilter(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> LINQ;
                // Starts as true, so a call with no overrides and no matching nodes reports
                // success unless BuildPredicate says otherwise.
                succeeded = true;
                if (QueryContext.OrderByAscending)
                {
                    // For an IQueryable source, Queryable.OrderBy stores the key selector as an
                    // expression tree for the provider to translate. For any other source,
                    // Enumerable.OrderBy runs the selector in memory.
                    if (Source is IQueryable<ItemType>)
                    {
                        LINQ = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).IsFlagged);
                    }
                    else
                    {
                        LINQ = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).IsFlagged);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        LINQ = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).IsFlagged);
                    }
                    else
                    {
                        LINQ = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).IsFlagged);
                    }
                }
                // Overrides can replace LINQ through ref, so every later step builds on the
                // overridden order rather than on the plain IsFlagged sort.
                if (QueryContext.Overrides != null)
                {
                    QueryContext.Overrides.Sorter.Apply<ItemType>(ref LINQ, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }
#region Managed Joins
                if (NameFilter != null
                    && NameFilter.Length > 0)
                {
                    // Only nodes named in NameFilter are visited. For example, with NameFilter
                    // {"a","b"} and nodes a, b and c, node c is dropped by this query. Node b is
                    // skipped below if it or its parent is disabled. Node a is skipped if
                    // AppliedNodes already holds a node named "a".
                    foreach (FileNode node in from d in QueryContext.Nodes
                                              where NameFilter.Contains(d.Name)
                                              select d)
                    {
                        // Because && binds tighter than ||, this reads: the node is disabled, or
                        // it has a parent and that parent is disabled.
                        if (node.IsDisabled
                            || node.Parent != null
                            && node.Parent.IsDisabled)
                        {
                            continue;
                        }
                        bool alreadyApplied = false;
                        // Nodes are matched by Name, not by reference, so a different node object
                        // with the same name still counts as applied.
                        foreach (FileNode appliedNode in QueryContext.AppliedNodes)
                        {
                            if (appliedNode.Name == node.Name)
                            {
                                alreadyApplied = true;
                                break;
                            }
                        }
                        if (alreadyApplied)
                        {
                            continue;
                        }
                        AppendResult result;
                        // Each sorter receives LINQ by ref and adds to the order built so far, in
                        // the order the query yields the nodes. The result value is not read
                        // afterwards.
                        node.Sorter.Append<ItemType>(ref LINQ,
                            QueryContext.OrderByAscending, out result, out succeeded);
                        if (!succeeded)
                        {
                            return null;
                        }
                    }
                }
#endregion
                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> filterDel = null;
                Func<ItemType, bool> combinedDel = null;
                ParameterExpression parameter;
                // The lambda must reuse the parameter object of ParentLamda. The AndAlso below
                // merges both bodies under one lambda, and a separate ParameterExpression with the
                // same name would be left unbound.
                if (ParentLamda != null)
                {
                    parameter = ParentLamda.Parameters[0];
                }
                else
                {
                    // With no parent, one parameter is created on the first call and reused on
                    // every later call.
                    if (CachedParameter == null)
                    {
                        CachedParameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = CachedParameter;
                }

                // Fills filterExpr and filterDel with this view's own condition over parameter. A
                // null filterExpr means the view adds no condition.
                BuildPredicate(entry, NameFilter, parameter, out filterExpr, out filterDel, out succeeded);
                if (!succeeded)
                {
                    return null;
                }
                if (ParentLamda != null)
                {
                    if (filterExpr != null)
                    {
                        // The view's own test comes first and the parent's second. AndAlso
                        // short-circuits, so the parent's body is evaluated only for entries that
                        // pass the view's own test. combinedDel keeps the same order for in-memory
                        // sources.
                        BinaryExpression body = Expression.AndAlso(filterExpr.Body, ParentLamda.Body);
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] {parameter});
                        combinedDel = (d) => filterDel(d) && ParentDel(d);
                    }
                    else
                    {
                        // With no condition of its own, the view uses the parent's expression and
                        // delegate unchanged.
                        filterExpr = ParentLamda;
                        filterDel = ParentDel;
                    }
                }
                if (filterExpr != null)
                {
                    // LINQ is tested here rather than Source because the override and node sorters
                    // may have replaced it.
                    if (LINQ is IQueryable<ItemType>)
                    {
                        LINQ = LINQ.AsQueryable().Where(filterExpr);
                    }
                    else
                    {
                        // combinedDel is set only when both a parent condition and an own
                        // condition exist. Otherwise filterDel holds either the parent's delegate
                        // or the view's own delegate.
                        LINQ = LINQ.Where(combinedDel ?? filterDel);
                    }
                }
                // When neither the view nor a parent supplies a condition, the ordered sequence is
                // returned unfiltered.
                return LINQ;
            }
        }

        /// <summary>
        /// Runs the same pipeline as FlaggedFirstView, keyed on IsReadOnly: ascending lists
        /// writable entries before read-only ones, and descending reverses that. The names it works
        /// with come through the constructor.
        /// </summary>
        public class ReadOnlyFirstView<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsReadOnly (IsReadOnly).
            protected override string[] SortFields { get { return new[] { "IsReadOnly" }; } }
            /// <summary>
            /// Names of the nodes whose sorters may be appended; the same list is passed to
            /// BuildPredicate. A null or empty array skips the appending step.
            /// </summary>
            protected string[] NameFilter = null;
            public ReadOnlyFirstView(string[] names)
            {
                NameFilter = names;
            }
            /// <summary>
            /// The clone receives the same array instance, not a copy, along with ParameterExpr, so
            /// changing an element of the array affects both views.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new ReadOnlyFirstView<ItemType>(NameFilter)
                {
                    ParameterExpr = ParameterExpr
                };
            }
            public override IEnumerable<ItemType> ApplyFilter(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> LINQ;
                succeeded = true;
                // The direction is read from QueryContext on every call, so changing
                // OrderByAscending between calls changes what the same view returns.
                if (QueryContext.OrderByAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        LINQ = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).IsReadOnly);
                    }
                    else
                    {
                        LINQ = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).IsReadOnly);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        LINQ = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).IsReadOnly);
                    }
                    else
                    {
                        LINQ = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).IsReadOnly);
                    }
                }
                // As in the other views, any override sorter runs before the node sorters, so
                // their order comes after it.
                if (QueryContext.Overrides != null)
                {
                    QueryContext.Overrides.Sorter.Apply<ItemType>(ref LINQ, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }
#region Managed Joins
                if (NameFilter != null
                    && NameFilter.Length > 0)
                {
                    // The same filtering applies: a node must be named in NameFilter, must not be
                    // disabled or have a disabled parent, and must not share a name with an
                    // applied node.
                    foreach (FileNode node in from d in QueryContext.Nodes
                                              where NameFilter.Contains(d.Name)
                                              select d)
                    {
                        if (node.IsDisabled
                            || node.Parent != null
                            && node.Parent.IsDisabled)
                        {
                            continue;
                        }
                        bool alreadyApplied = false;
                        foreach (FileNode appliedNode in QueryContext.AppliedNodes)
                        {
                            if (appliedNode.Name == node.Name)
                            {
                                alreadyApplied = true;
                                break;
                            }
                        }
                        if (alreadyApplied)
                        {
                            continue;
                        }
                        AppendResult result;
                        node.Sorter.Append<ItemType>(ref LINQ,
                            QueryContext.OrderByAscending, out result, out succeeded);
                        if (!succeeded)
                        {
                            return null;
                        }
                    }
                }
#endregion
                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> filterDel = null;
                Func<ItemType, bool> combinedDel = null;
                ParameterExpression parameter;
                // The parameter is reused for the same reason as in FlaggedFirstView: merged
                // bodies must share one parameter object.
                if (ParentLamda != null)
                {
                    parameter = ParentLamda.Parameters[0];
                }
                else
                {
                    if (CachedParameter == null)
                    {
                        CachedParameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = CachedParameter;
                }

                BuildPredicate(entry, NameFilter, parameter, out filterExpr, out filterDel, out succeeded);
                if (!succeeded)
                {
                    return null;
                }
                if (ParentLamda != null)
                {
                    if (filterExpr != null)
                    {
                        // The view's condition comes first and the parent's second, in both the
                        // expression and the delegate.
                        BinaryExpression body = Expression.AndAlso(filterExpr.Body, ParentLamda.Body);
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] {parameter});
                        combinedDel = (d) => filterDel(d) && ParentDel(d);
                    }
                    else
                    {
                        filterExpr = ParentLamda;
                        filterDel = ParentDel;
                    }
                }
                if (filterExpr != null)
                {
                    if (LINQ is IQueryable<ItemType>)
                    {
                        LINQ = LINQ.AsQueryable().Where(filterExpr);
                    }
                    else
                    {
                        // On the in-memory path, the combined delegate is used when it exists;
                        // otherwise the single delegate is used.
                        LINQ = LINQ.Where(combinedDel ?? filterDel);
                    }
                }
                return LINQ;
            }
        }

        /// <summary>
        /// Runs the same pipeline, ordered by the SortKey of each FileItem instead of a flag. The
        /// name list comes from the constructor, and the rest of the work depends on the shared
        /// QueryContext.
        /// </summary>
        public class RankedView<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: its SortKey, the root's VisitPriority (__1911286021).
            protected override string[] SortFields { get { return new[] { "VisitPriority" }; } }
            /// <summary>
            /// A null or empty array skips the node sorters. The array is still passed to
            /// BuildPredicate.
            /// </summary>
            protected string[] NameFilter = null;
            public RankedView(string[] names)
            {
                NameFilter = names;
            }
            /// <summary>
            /// As with the other views, only the names array reference and ParameterExpr are
            /// carried into the new instance.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new RankedView<ItemType>(NameFilter)
                {
                    ParameterExpr = ParameterExpr
                };
            }
            public override IEnumerable<ItemType> ApplyFilter(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> LINQ;
                succeeded = true;
                // The key selector casts each item to FileItem and reads SortKey. The same
                // selector serves both directions; only OrderBy versus OrderByDescending changes.
                if (QueryContext.OrderByAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        LINQ = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).SortKey);
                    }
                    else
                    {
                        LINQ = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).SortKey);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        LINQ = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).SortKey);
                    }
                    else
                    {
                        LINQ = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).SortKey);
                    }
                }
                if (QueryContext.Overrides != null)
                {
                    // If the override sorter reports failure, the call stops before any node
                    // sorter or filter is added.
                    QueryContext.Overrides.Sorter.Apply<ItemType>(ref LINQ, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }
#region Managed Joins
                if (NameFilter != null
                    && NameFilter.Length > 0)
                {
                    foreach (FileNode node in from d in QueryContext.Nodes
                                              where NameFilter.Contains(d.Name)
                                              select d)
                    {
                        if (node.IsDisabled
                            || node.Parent != null
                            && node.Parent.IsDisabled)
                        {
                            continue;
                        }
                        bool alreadyApplied = false;
                        // The applied check is a linear scan by name for each candidate node.
                        foreach (FileNode appliedNode in QueryContext.AppliedNodes)
                        {
                            if (appliedNode.Name == node.Name)
                            {
                                alreadyApplied = true;
                                break;
                            }
                        }
                        if (alreadyApplied)
                        {
                            continue;
                        }
                        AppendResult result;
                        // Appended sorters follow the view's SortKey order in the resulting
                        // sequence.
                        node.Sorter.Append<ItemType>(ref LINQ,
                            QueryContext.OrderByAscending, out result, out succeeded);
                        if (!succeeded)
                        {
                            return null;
                        }
                    }
                }
#endregion
                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> filterDel = null;
                Func<ItemType, bool> combinedDel = null;
                ParameterExpression parameter;
                if (ParentLamda != null)
                {
                    parameter = ParentLamda.Parameters[0];
                }
                else
                {
                    if (CachedParameter == null)
                    {
                        CachedParameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = CachedParameter;
                }

                // Any failure in building the predicate discards the sorted sequence and returns
                // null.
                BuildPredicate(entry, NameFilter, parameter, out filterExpr, out filterDel, out succeeded);
                if (!succeeded)
                {
                    return null;
                }
                if (ParentLamda != null)
                {
                    if (filterExpr != null)
                    {
                        BinaryExpression body = Expression.AndAlso(filterExpr.Body, ParentLamda.Body);
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] {parameter});
                        combinedDel = (d) => filterDel(d) && ParentDel(d);
                    }
                    else
                    {
                        filterExpr = ParentLamda;
                        filterDel = ParentDel;
                    }
                }
                if (filterExpr != null)
                {
                    // After the sorters have run, an IQueryable LINQ still receives the
                    // expression, and any other LINQ receives a delegate.
                    if (LINQ is IQueryable<ItemType>)
                    {
                        LINQ = LINQ.AsQueryable().Where(filterExpr);
                    }
                    else
                    {
                        LINQ = LINQ.Where(combinedDel ?? filterDel);
                    }
                }
                return LINQ;
            }
        }

        public partial class NameFilterQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Holds the names used by this query. It is set only through the constructor and
            /// carried over by Clone.
            /// </summary>
            protected string[] NameFilter = null;
            public NameFilterQuery(string[] names)
            {
                NameFilter = names;
            }
            /// <summary>
            /// Returns a new query over the same names array instance with the same ParameterExpr.
            /// All other members keep the new instance's own values.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new NameFilterQuery<ItemType>(NameFilter)
                {
                    ParameterExpr = ParameterExpr
                };
            }
        }
    }
}
