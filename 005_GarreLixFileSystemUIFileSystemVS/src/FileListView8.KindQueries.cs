/*
 * Nested query types build a sorted, filtered sequence of file entries for the list view from a
 * shared Source and QueryContext. Each BuildQuery runs the same pipeline: a primary ordering on
 * one string key, then the chained sort from the context's sort column, then appended sorters for
 * the named nodes not yet sorted, then a filter from BuildFilter joined with any preset filter.
 * The classes differ only in the member that forms the primary key. Sequences that are IQueryable
 * stay as expression trees for the query provider; others fall back to delegates. Any failed step
 * sets success to false and returns null.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    
    public partial class FileListView8 : System.Windows.DependencyObject, IPagedDocument {

        public partial class FileIdLinkQuery<ItemType> : FileListView8.FileQueryBase<ItemType>
        where ItemType : IFileEntry {

            /// <summary>
            /// Nothing is read from Source here: OrderBy, the sorter calls and Where only compose a
            /// deferred query, and rows are fetched when the caller enumerates the result. Callers
            /// must check success first, since every failure path returns null rather than an empty
            /// sequence.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool success) {
                success = true;
                IEnumerable<ItemType> query;
                // The primary key sets the base order; later sorters work on this query and can
                // replace it through their ref parameter.
                if ((QueryContext.SortAscending == true)) {
                    // An IQueryable source takes the Queryable overload, so the key lambda becomes
                    // an expression tree the provider can translate. A plain enumerable gets a
                    // compiled delegate and is sorted in memory with the default string comparer.
                    if ((Source is IQueryable<ItemType>)) {
                        query = ((IQueryable<ItemType>)(Source)).AsQueryable().OrderBy<ItemType, string>(d => ((FileRecord7)(d as FileRecord13))._739430690);
                    }
                    else {
                        query = Source.OrderBy<ItemType, string>(d => ((FileRecord7)(d as FileRecord13))._739430690);
                    }
                }
                else {
                    if ((Source is IQueryable<ItemType>)) {
                        query = ((IQueryable<ItemType>)(Source)).AsQueryable().OrderByDescending<ItemType, string>(d => ((FileRecord7)(d as FileRecord13))._739430690);
                    }
                    else {
                        query = Source.OrderByDescending<ItemType, string>(d => ((FileRecord7)(d as FileRecord13))._739430690);
                    }
                }
                // With no active sort column the chain is skipped and only the primary key orders
                // the rows.
                if ((QueryContext.SortColumn != null)) {
                    QueryContext.SortColumn.Sorter.ApplyChain<ItemType>(ref query, out success);
                    if ((success == false)) {
                        return null;
                    }
                }
                // A null or empty name list skips appending per-node sorters, but the filter step
                // below still runs.
                if (((FileNames != null) 
                            && (FileNames.Length > 0))) {
                    // Matching is by exact Name, so every node sharing a listed name is selected,
                    // not just the first one.
                    IEnumerable<FileNode> selectedNodes = QueryContext.AllNodes.Where(d => FileNames.Contains(d.Name));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode node in selectedNodes) {
                        // Only the node's own flag and its direct parent's flag are checked;
                        // exclusion further up the tree is not tested here.
                        if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded)) {
                            continue;
                        }
                        // A node whose name already appears in SortedNodes is skipped so its
                        // sorter is not applied twice. For example, with FileNames {"a","b"} and
                        // SortedNodes holding "a", only "b" gets its sorter appended.
                        bool alreadySorted = false;
                        foreach (FileNode sorted in sortedNodes) {
                            if (sorted.Name == node.Name) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted) {
                            AppendResult appendResult;
                            // Appends in the order AllNodes yields the selected nodes, and each
                            // sorter may wrap or replace query. A failure stops the loop at once,
                            // and no later node is appended.
                            node.Sorter.Append<ItemType>(ref query, QueryContext.SortAscending, out appendResult, out success);
                            if ((success == false)) {
                                return null;
                            }
                        }
                    }
                }
                // NeutralExpr serves the IQueryable path and NeutralPredicate or NeutralFunc serve
                // the in-memory path. The two forms are kept side by side so either kind of
                // sequence can be filtered.
                System.Linq.Expressions.Expression<Func<ItemType, bool>> NeutralExpr = null;
                Func<ItemType, bool> NeutralFunc = null;
                Func<ItemType, bool> NeutralPredicate = null;
                System.Linq.Expressions.ParameterExpression NeutralParam;
                // The parameter of the preset FilterExpression is reused so the filter built below
                // and the preset body refer to the same ParameterExpression. A lambda whose body
                // mentions a different parameter object cannot be bound.
                if ((FilterExpression != null)) {
                    NeutralParam = FilterExpression.Parameters[0];
                }
                else {
                    // With no preset filter, a parameter is created once and cached on the
                    // instance, so repeated BuildQuery calls hand BuildFilter the same parameter.
                    if ((FilterParameter == null)) {
                        FilterParameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    NeutralParam = FilterParameter;
                }
                // BuildFilter receives the entry and the name list and returns an expression and a
                // matching predicate. It may return a null expression, and then no filter of its
                // own is applied.
                BuildFilter(entry, FileNames, NeutralParam, out NeutralExpr, out NeutralPredicate, out success);
                if ((success == false)) {
                    return null;
                }
                // Without a preset FilterExpression the BuildFilter result is used unchanged.
                if ((FilterExpression != null)) {
                    if ((NeutralExpr != null)) {
                        // AndAlso short-circuits, so the preset body is evaluated only for rows
                        // the built filter accepts. The combined lambda is rebuilt over the shared
                        // parameter so both bodies stay bound.
                        var NeutralExpr2 = Expression.AndAlso(NeutralExpr.Body, FilterExpression.Body);
                        System.Linq.Expressions.ParameterExpression[] NeutralParam2 = new System.Linq.Expressions.ParameterExpression[1];
                        NeutralParam2[0] = NeutralParam;
                        NeutralExpr = Expression.Lambda<Func<ItemType, bool>>(NeutralExpr2, NeutralParam2);
                        // This delegate mirrors the combined expression for the in-memory path. It
                        // captures NeutralPredicate and runs only when the query is enumerated.
                        NeutralFunc = ((ItemType d) => {
                            return (NeutralPredicate(d) && FilterFunc(d));
                        });
                    }
                    else {
                        // When BuildFilter produced no expression, the preset filter stands alone
                        // in both its expression and delegate forms.
                        NeutralExpr = FilterExpression;
                        NeutralPredicate = FilterFunc;
                    }
                }
                // When neither BuildFilter nor a preset filter gives an expression, the sorted
                // query is returned unfiltered.
                if ((NeutralExpr != null)) {
                    // The type is tested again here because the sorter calls above may have
                    // replaced the query with one that is not IQueryable.
                    if ((query is IQueryable<ItemType>)) {
                        query = ((IQueryable<ItemType>)(query)).AsQueryable().Where(NeutralExpr);
                    }
                    else {
                        // The combined delegate is preferred when present. Otherwise
                        // NeutralPredicate holds either BuildFilter's predicate or the preset
                        // FilterFunc.
                        query = query.Where(((NeutralFunc != null) 
                                        ? NeutralFunc : NeutralPredicate));
                    }
                }
                // The result is still deferred; enumerating it runs the sort and filter against
                // Source.
                return query;
            }
        }

        /// <summary>
        /// Runs the same pipeline as above, but the primary order comes from a string member read
        /// through a FileRecord31 cast.
        /// </summary>
        public class KindQuery<ItemType> : FileListView8.FileQueryBase<ItemType>
        where ItemType : IFileEntry {

            /// <summary>
            /// Names of the nodes whose sorters are appended and which BuildFilter receives; null
            /// or empty disables the per-node append.
            /// </summary>
            protected string[] FileNames = null;

            /// <summary>
            /// The array reference is stored as given, so later changes to the caller's array show
            /// up in this query.
            /// </summary>
            public KindQuery(string[] fileNames) {
                FileNames = fileNames;
            }

            /// <summary>
            /// The clone shares the same FileNames array and copies ParameterExpr. The initializer
            /// sets no other members, so any other state has to be set on the copy again.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView8.KindQuery<ItemType>(FileNames) {
                    ParameterExpr = ParameterExpr};
            }

            /// <summary>
            /// Sorting, sorter chaining, per-node appends and filter joining follow the same steps
            /// and failure returns as the pipeline above; only the primary key member differs.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool success) {
                success = true;
                IEnumerable<ItemType> query;
                if ((QueryContext.SortAscending == true)) {
                    if ((Source is IQueryable<ItemType>)) {
                        query = ((IQueryable<ItemType>)(Source)).AsQueryable().OrderBy<ItemType, string>(d => ((FileRecord31)(d as FileRecord13)).__411199474);
                    }
                    else {
                        query = Source.OrderBy<ItemType, string>(d => ((FileRecord31)(d as FileRecord13)).__411199474);
                    }
                }
                else {
                    if ((Source is IQueryable<ItemType>)) {
                        query = ((IQueryable<ItemType>)(Source)).AsQueryable().OrderByDescending<ItemType, string>(d => ((FileRecord31)(d as FileRecord13)).__411199474);
                    }
                    else {
                        query = Source.OrderByDescending<ItemType, string>(d => ((FileRecord31)(d as FileRecord13)).__411199474);
                    }
                }
                if ((QueryContext.SortColumn != null)) {
                    QueryContext.SortColumn.Sorter.ApplyChain<ItemType>(ref query, out success);
                    if ((success == false)) {
                        return null;
                    }
                }
                if (((FileNames != null) 
                            && (FileNames.Length > 0))) {
                    IEnumerable<FileNode> selectedNodes = QueryContext.AllNodes.Where(d => FileNames.Contains(d.Name));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode node in selectedNodes) {
                        if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded)) {
                            continue;
                        }
                        bool alreadySorted = false;
                        foreach (FileNode sorted in sortedNodes) {
                            if (sorted.Name == node.Name) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted) {
                            AppendResult appendResult;
                            node.Sorter.Append<ItemType>(ref query, QueryContext.SortAscending, out appendResult, out success);
                            if ((success == false)) {
                                return null;
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> NeutralExpr = null;
                Func<ItemType, bool> NeutralFunc = null;
                Func<ItemType, bool> NeutralPredicate = null;
                System.Linq.Expressions.ParameterExpression NeutralParam;
                if ((FilterExpression != null)) {
                    NeutralParam = FilterExpression.Parameters[0];
                }
                else {
                    if ((FilterParameter == null)) {
                        FilterParameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    NeutralParam = FilterParameter;
                }
                BuildFilter(entry, FileNames, NeutralParam, out NeutralExpr, out NeutralPredicate, out success);
                if ((success == false)) {
                    return null;
                }
                if ((FilterExpression != null)) {
                    if ((NeutralExpr != null)) {
                        var NeutralExpr2 = Expression.AndAlso(NeutralExpr.Body, FilterExpression.Body);
                        System.Linq.Expressions.ParameterExpression[] NeutralParam2 = new System.Linq.Expressions.ParameterExpression[1];
                        NeutralParam2[0] = NeutralParam;
                        NeutralExpr = Expression.Lambda<Func<ItemType, bool>>(NeutralExpr2, NeutralParam2);
                        NeutralFunc = ((ItemType d) => {
                            return (NeutralPredicate(d) && FilterFunc(d));
                        });
                    }
                    else {
                        NeutralExpr = FilterExpression;
                        NeutralPredicate = FilterFunc;
                    }
                }
                if ((NeutralExpr != null)) {
                    if ((query is IQueryable<ItemType>)) {
                        query = ((IQueryable<ItemType>)(query)).AsQueryable().Where(NeutralExpr);
                    }
                    else {
                        query = query.Where(((NeutralFunc != null) 
                                        ? NeutralFunc : NeutralPredicate));
                    }
                }
                return query;
            }
        }

        public class DateQuery<ItemType> : FileListView8.FileQueryBase<ItemType>
        where ItemType : IFileEntry {

            /// <summary>
            /// Same role as in the other queries: it selects the nodes to append and is passed on
            /// to BuildFilter.
            /// </summary>
            protected string[] FileNames = null;

            /// <summary>
            /// Keeps the caller's array reference without copying it.
            /// </summary>
            public DateQuery(string[] fileNames) {
                FileNames = fileNames;
            }

            /// <summary>
            /// Shares FileNames with the original and copies ParameterExpr only.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView8.DateQuery<ItemType>(FileNames) {
                    ParameterExpr = ParameterExpr};
            }

            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool success) {
                success = true;
                IEnumerable<ItemType> query;
                if ((QueryContext.SortAscending == true)) {
                    if ((Source is IQueryable<ItemType>)) {
                        // The key is a string read through the IFileEntry interface, so rows are
                        // ordered by string comparison of that value, not by any other type.
                        query = ((IQueryable<ItemType>)(Source)).AsQueryable().OrderBy<ItemType, string>(d => ((IFileEntry)(d as FileRecord13)).__1325259344);
                    }
                    else {
                        query = Source.OrderBy<ItemType, string>(d => ((IFileEntry)(d as FileRecord13)).__1325259344);
                    }
                }
                else {
                    if ((Source is IQueryable<ItemType>)) {
                        query = ((IQueryable<ItemType>)(Source)).AsQueryable().OrderByDescending<ItemType, string>(d => ((IFileEntry)(d as FileRecord13)).__1325259344);
                    }
                    else {
                        query = Source.OrderByDescending<ItemType, string>(d => ((IFileEntry)(d as FileRecord13)).__1325259344);
                    }
                }
                // From here on, the steps match the other BuildQuery methods, including a null
                // return whenever success becomes false.
                if ((QueryContext.SortColumn != null)) {
                    QueryContext.SortColumn.Sorter.ApplyChain<ItemType>(ref query, out success);
                    if ((success == false)) {
                        return null;
                    }
                }
                if (((FileNames != null) 
                            && (FileNames.Length > 0))) {
                    IEnumerable<FileNode> selectedNodes = QueryContext.AllNodes.Where(d => FileNames.Contains(d.Name));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode node in selectedNodes) {
                        if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded)) {
                            continue;
                        }
                        bool alreadySorted = false;
                        foreach (FileNode sorted in sortedNodes) {
                            if (sorted.Name == node.Name) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted) {
                            AppendResult appendResult;
                            node.Sorter.Append<ItemType>(ref query, QueryContext.SortAscending, out appendResult, out success);
                            if ((success == false)) {
                                return null;
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> NeutralExpr = null;
                Func<ItemType, bool> NeutralFunc = null;
                Func<ItemType, bool> NeutralPredicate = null;
                System.Linq.Expressions.ParameterExpression NeutralParam;
                if ((FilterExpression != null)) {
                    NeutralParam = FilterExpression.Parameters[0];
                }
                else {
                    if ((FilterParameter == null)) {
                        FilterParameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    NeutralParam = FilterParameter;
                }
                BuildFilter(entry, FileNames, NeutralParam, out NeutralExpr, out NeutralPredicate, out success);
                if ((success == false)) {
                    return null;
                }
                if ((FilterExpression != null)) {
                    if ((NeutralExpr != null)) {
                        var NeutralExpr2 = Expression.AndAlso(NeutralExpr.Body, FilterExpression.Body);
                        System.Linq.Expressions.ParameterExpression[] NeutralParam2 = new System.Linq.Expressions.ParameterExpression[1];
                        NeutralParam2[0] = NeutralParam;
                        NeutralExpr = Expression.Lambda<Func<ItemType, bool>>(NeutralExpr2, NeutralParam2);
                        NeutralFunc = ((ItemType d) => {
                            return (NeutralPredicate(d) && FilterFunc(d));
                        });
                    }
                    else {
                        NeutralExpr = FilterExpression;
                        NeutralPredicate = FilterFunc;
                    }
                }
                if ((NeutralExpr != null)) {
                    if ((query is IQueryable<ItemType>)) {
                        query = ((IQueryable<ItemType>)(query)).AsQueryable().Where(NeutralExpr);
                    }
                    else {
                        query = query.Where(((NeutralFunc != null) 
                                        ? NeutralFunc : NeutralPredicate));
                    }
                }
                return query;
            }
        }

        public partial class FileIdExtQuery<ItemType> : FileListView8.FileQueryBase<ItemType>
        where ItemType : IFileEntry {

            /// <summary>
            /// Stored as passed and handed unchanged to any copy made by Clone.
            /// </summary>
            protected string[] FileNames = null;

            /// <summary>
            /// The array is kept by reference, so callers should not change it after building the
            /// query.
            /// </summary>
            public FileIdExtQuery(string[] fileNames) {
                FileNames = fileNames;
            }

            /// <summary>
            /// Like the other queries, the copy shares the name array and carries over
            /// ParameterExpr, so both instances read the same names.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView8.FileIdExtQuery<ItemType>(FileNames) {
                    ParameterExpr = ParameterExpr};
            }
        }
    }
}
