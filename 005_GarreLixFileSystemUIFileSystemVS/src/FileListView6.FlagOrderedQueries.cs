/*
 * Builds the lazily evaluated, sorted and filtered item sequences behind a FileListView6 page,
 * with one query class per leading sort key: FileName, PrimaryFlag or SecondaryFlag of
 * FileEntry10. Each BuildQuery runs the same pipeline: it orders Source by its key in the
 * direction of QueryContext.SortAscending, lets the primary sort node's sorter apply its ordering,
 * and appends the sorters of named sort nodes that are not already applied. It then adds a Where
 * built by BuildFilter and merged with any FilterExpression. An IQueryable source stays on the
 * expression-tree path so its provider can translate the whole chain, and any other source uses
 * delegates. A failing step sets succeeded to false and returns null, so callers check the flag
 * before using the result.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileListView6 : DependencyObject, IPagedDocument {
        public partial class NameOrderedQuery<ItemType> : FileListView6.FileQueryBase<ItemType>
        where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: its FileName, the root's FileID (__390303800).
            protected override string[] SortFields { get { return new[] { "FileID" }; } }
            /// <summary>
            /// Nothing is enumerated here: each step only composes e, so Source is read when the
            /// caller iterates the returned sequence.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out Boolean succeeded)
            {
                // Starts true so that a query with no primary sort node, no matching names and no
                // filter reports success; later steps overwrite it through their out parameters.
                succeeded = true;
                IEnumerable<ItemType> e = null;
                Expression<Func<ItemType, Boolean>> x = null;
                if (QueryContext.SortAscending)
                {
                    // The IQueryable branch passes a lambda that becomes an expression tree, so
                    // the source's provider can translate the sort; the other branch sorts in
                    // memory with Enumerable.OrderBy.
                    if (Source is IQueryable<ItemType>) e = (Source as IQueryable<ItemType>).AsQueryable().OrderBy((ItemType d) => (d as Data.FileSystemVShellDB.FileEntry10).FileName); else e = Source.OrderBy<ItemType, String>((ItemType d) => (d as Data.FileSystemVShellDB.FileEntry10).FileName);
                }
                else
                {
                    if (Source is IQueryable<ItemType>) e = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending((ItemType d) => (d as Data.FileSystemVShellDB.FileEntry10).FileName); else e = Source.OrderByDescending<ItemType, String>((ItemType d) => (d as Data.FileSystemVShellDB.FileEntry10).FileName);
                }
                // e is passed by ref so the sorter can replace the sequence with one that carries
                // its ordering; a false succeeded abandons the whole query.
                if (QueryContext.PrimarySortNode != null)
                {
                    QueryContext.PrimarySortNode.Sorter.ApplyOrdering<ItemType>(ref e, out succeeded);
                    if (!succeeded) return null;
                }
                // Appends a sorter for each sort node named in ColumnNames, in SortNodes order,
                // skipping nodes that are disabled, nodes whose parent is disabled, and nodes
                // whose name is already in AppliedSortNodes. For example, ColumnNames {"Size",
                // "Type"} with "Size" already applied appends only the Type sorter. Null or empty
                // ColumnNames skips this step.
                if (ColumnNames != null && ColumnNames.Length > 0)
                {
                    FileNode[] appliedNodes = QueryContext.AppliedSortNodes;
                    foreach (FileNode p in QueryContext.SortNodes.Where<FileNode>(d => (ColumnNames).Contains(d.Name)))
                    {
                        if (p.IsDisabled || p.Parent != null && p.Parent.IsDisabled) continue;
                        Boolean found = false;
                        foreach (FileNode q in appliedNodes)
                        {
                            // Matching uses Name only, with ordinal string equality, so two
                            // distinct nodes that share a name count as the same column.
                            if (q.Name == p.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult appendResult;
                            // Appended nodes sort in the query's overall direction rather than in
                            // a direction of their own.
                            p.Sorter.Append<ItemType>(ref e, QueryContext.SortAscending, out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                x = null;
                Func<ItemType, Boolean> predicate = null;
                Func<ItemType, Boolean> combined = null;
                // Reusing FilterExpression's own parameter lets its body and BuildFilter's body be
                // joined under one lambda below. When there is no FilterExpression, a parameter
                // named d is created once and cached in FilterParameter, so later calls build on
                // the same instance.
                ParameterExpression parameter = (FilterExpression != null ? FilterExpression.Parameters[0] : (FilterParameter = (FilterParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))));
                // BuildFilter returns both an expression x for queryable sources and a delegate
                // predicate for in-memory sources, given entry and ColumnNames.
                BuildFilter(entry, ColumnNames, parameter, out x, out predicate, out succeeded);
                if (!succeeded) return null;
                if (FilterExpression != null)
                {
                    if (x != null)
                    {
                        // AndAlso short-circuits, so FilterExpression's test runs only for items
                        // that pass BuildFilter's condition; the combined delegate keeps the same
                        // order for in-memory sources.
                        BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(x.Body, FilterExpression.Body);
                        x = System.Linq.Expressions.Expression.Lambda<Func<ItemType, Boolean>>(body, parameter);
                        combined = v => predicate(v) && FilterPredicate(v);
                    }
                    else
                    {
                        // When BuildFilter produced no condition, the extra filter is used alone
                        // on both paths.
                        x = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // If neither BuildFilter nor FilterExpression produced a condition, x stays null
                // and e is returned without a Where.
                if (x != null)
                {
                    // The queryable path takes the expression so the provider can translate it.
                    // The in-memory path uses combined when both conditions were present and
                    // predicate otherwise.
                    if (e is IQueryable<ItemType>) e = (e as IQueryable<ItemType>).AsQueryable<ItemType>().Where<ItemType>(x); else e = e.Where<ItemType>((combined != null ? combined : predicate));
                }
                return e;
            }
        }
        /// <summary>
        /// Runs the same pipeline as NameOrderedQuery, but the leading key is PrimaryFlag, and the
        /// names that select extra sort nodes and feed BuildFilter come from FlagFilters.
        /// </summary>
        public class FlagOrderedQuery<ItemType> : FileListView6.FileQueryBase<ItemType>
        where ItemType : IFileEntry
        {
            /// <summary>
            /// When null or empty, no sort nodes are appended, but the value is still passed to
            /// BuildFilter.
            /// </summary>
            protected String[] FlagFilters = null;
            public FlagOrderedQuery(String[] names)
            {
                FlagFilters = names;
            }
            /// <summary>
            /// The copy shares the original's names array and carries over ParameterExpr through
            /// the initializer.
            /// </summary>
            public override IQueryCopy CloneQuery()
            {
                return new FileListView6.FlagOrderedQuery<ItemType>(FlagFilters) { ParameterExpr = ParameterExpr };
            }
            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out Boolean succeeded)
            {
                succeeded = true;
                IEnumerable<ItemType> e = null;
                Expression<Func<ItemType, Boolean>> x = null;
                if (QueryContext.SortAscending)
                {
                    // PrimaryFlag is a Boolean?, so on the in-memory path ascending order puts
                    // null keys first, then false, then true; descending order reverses this.
                    if (Source is IQueryable<ItemType>) e = (Source as IQueryable<ItemType>).AsQueryable().OrderBy((ItemType d) => (d as Data.FileSystemVShellDB.FileEntry10).PrimaryFlag); else e = Source.OrderBy<ItemType, Boolean?>((ItemType d) => (d as Data.FileSystemVShellDB.FileEntry10).PrimaryFlag);
                }
                else
                {
                    if (Source is IQueryable<ItemType>) e = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending((ItemType d) => (d as Data.FileSystemVShellDB.FileEntry10).PrimaryFlag); else e = Source.OrderByDescending<ItemType, Boolean?>((ItemType d) => (d as Data.FileSystemVShellDB.FileEntry10).PrimaryFlag);
                }
                if (QueryContext.PrimarySortNode != null)
                {
                    // Same rule as in NameOrderedQuery: a sorter failure returns null with
                    // succeeded false.
                    QueryContext.PrimarySortNode.Sorter.ApplyOrdering<ItemType>(ref e, out succeeded);
                    if (!succeeded) return null;
                }
                // Same name-matched append as in NameOrderedQuery, driven here by FlagFilters:
                // skip disabled nodes and names already applied.
                if (FlagFilters != null && FlagFilters.Length > 0)
                {
                    FileNode[] appliedNodes = QueryContext.AppliedSortNodes;
                    foreach (FileNode p in QueryContext.SortNodes.Where<FileNode>(d => (FlagFilters).Contains(d.Name)))
                    {
                        if (p.IsDisabled || p.Parent != null && p.Parent.IsDisabled) continue;
                        Boolean found = false;
                        foreach (FileNode q in appliedNodes)
                        {
                            if (q.Name == p.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult appendResult;
                            p.Sorter.Append<ItemType>(ref e, QueryContext.SortAscending, out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                x = null;
                Func<ItemType, Boolean> predicate = null;
                Func<ItemType, Boolean> combined = null;
                // Same shared-parameter rule: FilterExpression's parameter is used when it exists,
                // otherwise the cached FilterParameter.
                ParameterExpression parameter = (FilterExpression != null ? FilterExpression.Parameters[0] : (FilterParameter = (FilterParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))));
                // The flag names passed here shape the filter in the same way ColumnNames does for
                // the name-ordered query.
                BuildFilter(entry, FlagFilters, parameter, out x, out predicate, out succeeded);
                if (!succeeded) return null;
                if (FilterExpression != null)
                {
                    if (x != null)
                    {
                        BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(x.Body, FilterExpression.Body);
                        x = System.Linq.Expressions.Expression.Lambda<Func<ItemType, Boolean>>(body, parameter);
                        combined = v => predicate(v) && FilterPredicate(v);
                    }
                    else
                    {
                        x = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (x != null)
                {
                    // The Where is chosen by the shape of e after sorting, so a queryable source
                    // keeps its whole chain as one expression.
                    if (e is IQueryable<ItemType>) e = (e as IQueryable<ItemType>).AsQueryable<ItemType>().Where<ItemType>(x); else e = e.Where<ItemType>((combined != null ? combined : predicate));
                }
                return e;
            }
        }
        /// <summary>
        /// Runs the identical pipeline keyed on SecondaryFlag, with StatusFilters selecting the
        /// extra sort nodes and feeding the filter.
        /// </summary>
        public class SecondFlagOrderedQuery<ItemType> : FileListView6.FileQueryBase<ItemType>
        where ItemType : IFileEntry
        {
            /// <summary>
            /// When null or empty, no extra sort nodes are appended, but the value still reaches
            /// BuildFilter.
            /// </summary>
            protected String[] StatusFilters = null;
            public SecondFlagOrderedQuery(String[] names)
            {
                StatusFilters = names;
            }
            public override IQueryCopy CloneQuery()
            {
                // The clone shares StatusFilters by reference and copies ParameterExpr.
                return new FileListView6.SecondFlagOrderedQuery<ItemType>(StatusFilters) { ParameterExpr = ParameterExpr };
            }
            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out Boolean succeeded)
            {
                succeeded = true;
                IEnumerable<ItemType> e = null;
                Expression<Func<ItemType, Boolean>> x = null;
                if (QueryContext.SortAscending)
                {
                    // SecondaryFlag is a Boolean?, so nulls sort before false and true when
                    // ascending on the in-memory path.
                    if (Source is IQueryable<ItemType>) e = (Source as IQueryable<ItemType>).AsQueryable().OrderBy((ItemType d) => (d as Data.FileSystemVShellDB.FileEntry10).SecondaryFlag); else e = Source.OrderBy<ItemType, Boolean?>((ItemType d) => (d as Data.FileSystemVShellDB.FileEntry10).SecondaryFlag);
                }
                else
                {
                    if (Source is IQueryable<ItemType>) e = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending((ItemType d) => (d as Data.FileSystemVShellDB.FileEntry10).SecondaryFlag); else e = Source.OrderByDescending<ItemType, Boolean?>((ItemType d) => (d as Data.FileSystemVShellDB.FileEntry10).SecondaryFlag);
                }
                if (QueryContext.PrimarySortNode != null)
                {
                    QueryContext.PrimarySortNode.Sorter.ApplyOrdering<ItemType>(ref e, out succeeded);
                    if (!succeeded) return null;
                }
                if (StatusFilters != null && StatusFilters.Length > 0)
                {
                    FileNode[] appliedNodes = QueryContext.AppliedSortNodes;
                    // Only nodes whose Name appears in StatusFilters are considered, and they are
                    // taken in SortNodes order, not in array order.
                    foreach (FileNode p in QueryContext.SortNodes.Where<FileNode>(d => (StatusFilters).Contains(d.Name)))
                    {
                        if (p.IsDisabled || p.Parent != null && p.Parent.IsDisabled) continue;
                        Boolean found = false;
                        foreach (FileNode q in appliedNodes)
                        {
                            if (q.Name == p.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult appendResult;
                            p.Sorter.Append<ItemType>(ref e, QueryContext.SortAscending, out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                x = null;
                Func<ItemType, Boolean> predicate = null;
                Func<ItemType, Boolean> combined = null;
                ParameterExpression parameter = (FilterExpression != null ? FilterExpression.Parameters[0] : (FilterParameter = (FilterParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))));
                // A BuildFilter failure returns null even though the sorters above may already
                // have been appended to e.
                BuildFilter(entry, StatusFilters, parameter, out x, out predicate, out succeeded);
                if (!succeeded) return null;
                if (FilterExpression != null)
                {
                    if (x != null)
                    {
                        BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(x.Body, FilterExpression.Body);
                        x = System.Linq.Expressions.Expression.Lambda<Func<ItemType, Boolean>>(body, parameter);
                        combined = v => predicate(v) && FilterPredicate(v);
                    }
                    else
                    {
                        x = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (x != null)
                {
                    // combined is set only when both BuildFilter and FilterExpression supplied
                    // conditions.
                    if (e is IQueryable<ItemType>) e = (e as IQueryable<ItemType>).AsQueryable<ItemType>().Where<ItemType>(x); else e = e.Where<ItemType>((combined != null ? combined : predicate));
                }
                return e;
            }
        }
        public partial class NameFilterQuery<ItemType> : FileListView6.FileQueryBase<ItemType>
        where ItemType : IFileEntry
        {
            /// <summary>
            /// Names this query passes on; this part of the class only stores them and copies them
            /// when cloned.
            /// </summary>
            protected String[] FilterNames = null;
            public NameFilterQuery(String[] names)
            {
                FilterNames = names;
            }
            public override IQueryCopy CloneQuery()
            {
                // Like the other query classes, the clone shares FilterNames and copies
                // ParameterExpr.
                return new FileListView6.NameFilterQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
