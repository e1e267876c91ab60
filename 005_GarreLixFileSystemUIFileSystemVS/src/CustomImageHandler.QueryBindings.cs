/*
 * Four generic query sources over FileRecord2-derived items, each turning a record into a sorted,
 * filtered sequence through the same ReadRecords pipeline. The classes differ only in the key of
 * the first sort and in where their node names come from. The pipeline sorts Source by that key
 * and lets the context's OrderNode sorter reorder the result. It then appends the sorters of named
 * context nodes not yet applied, ANDs the filter built for the record with any FilterExpression,
 * and applies it. Queryable sources stay queryable, so ordering and filtering reach the provider
 * as expressions, while plain sequences use compiled delegates; a failing step sets ok to false
 * and returns null.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    using System.Linq;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System.Linq.Expressions;
    using Expression = System.Linq.Expressions.Expression;

    partial class CustomImageHandler
    {
        public partial class FileIdPathBinding<ItemType> : CustomImageHandler.QuerySource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2
        {
            /// <summary>
            /// Result is Source ordered by ApplicationId, in the direction set by
            /// QueryContext.SortAscending, then refined by sorters and filtered for record. When ok
            /// comes back false the result is null, so callers must check ok before enumerating.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> ReadRecords(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2 record, out bool ok)
            {
                // ok starts true so that a run with no OrderNode, no names and a successful
                // BuildFilter reports success.
                ok = true;
                // The cast to IEnumerable gives both arms of the conditional a common type, which
                // IOrderedQueryable and IOrderedEnumerable alone lack. The IQueryable test picks
                // Queryable.OrderBy so a provider receives an expression tree instead of the rows
                // being ordered in memory.
                System.Collections.Generic.IEnumerable<ItemType> d = QueryContext.SortAscending ?
                       (Source is IQueryable<ItemType> ? 
                          (System.Collections.Generic.IEnumerable<ItemType>)Queryable.AsQueryable(Source).OrderBy(r => r.ApplicationId) :
                          Source.OrderBy(r => r.ApplicationId)) :
                           (Source is IQueryable<ItemType> ?
                             (System.Collections.Generic.IEnumerable<ItemType>)Queryable.AsQueryable(Source).OrderByDescending(r => r.ApplicationId) :
                              Source.OrderByDescending(r => r.ApplicationId));
                // The order node's sorter may replace d through ref, and its failure aborts the
                // whole read.
                if (QueryContext.OrderNode != null)
                {
                    QueryContext.OrderNode.Sorter.Apply(ref d, out ok);
                    if (!ok) { return null; }
                }
                // A null or empty OrderColumns skips the appending step entirely.
                if (OrderColumns != null && OrderColumns.Length > 0)
                {
                    // Only context nodes whose Name is in the list are candidates; a listed name
                    // with no matching node adds nothing.
                    var candidates = QueryContext.Nodes.Where(n => OrderColumns.Contains(n.Name));
                    var appliedNodes = QueryContext.AppliedNodes;
                    foreach (var node in candidates)
                    {
                        // A node is skipped when it or its immediate parent is disabled; ancestors
                        // above the parent are not checked.
                        if (node.IsDisabled) continue;
                        if (node.Parent != null && node.Parent.IsDisabled) continue;
                        // A linear search with ordinal string equality keeps a node already in
                        // AppliedNodes from being sorted twice. Example: names {"A","B"} with "B"
                        // already applied appends only A's sorter.
                        var found = false;
                        foreach (var applied in appliedNodes)
                        {
                            if (applied.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            // Each appended sorter gets the same direction flag as the primary
                            // sort and is added in candidate order.
                            node.Sorter.Append(ref d, QueryContext.SortAscending, out AppendResult appendResult, out ok);
                            if (!ok) { return null; }
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> combined = null;
                Func<ItemType, bool> predicate = null;
                // Taking FilterExpression's own parameter lets its Body be merged with the built
                // filter below; AndAlso over two lambda bodies only compiles when both use one
                // ParameterExpression instance. Without a FilterExpression, a parameter named "d"
                // is created once and cached in parameter for later calls.
                var param = FilterExpression != null ? FilterExpression.Parameters[0] : (parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d")));
                // BuildFilter returns both an expression and a delegate for record; the code below
                // treats a null filter as no record filter.
                BuildFilter(record, OrderColumns, param, out filter, out predicate, out ok);
                if (!ok) { return null; }
                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        // Both bodies share param, so the AndAlso is valid. combined mirrors it
                        // for the in-memory path, calling CompiledFilter only when the built
                        // predicate passes.
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), new ParameterExpression[] { param });
                        combined = r => (predicate(r) && CompiledFilter(r));
                    }
                    else
                    {
                        // With no record filter, FilterExpression applies alone, paired with
                        // CompiledFilter for the in-memory path.
                        filter = FilterExpression;
                        predicate = CompiledFilter;
                    }
                }
                // Queryable.Where gets the expression tree; Enumerable.Where gets combined when
                // both filters exist, otherwise the single predicate. With no filter at all the
                // sorted d is returned unchanged.
                if (filter != null) d = d is IQueryable<ItemType> ? Queryable.Where(Queryable.AsQueryable(d), filter) : Enumerable.Where(d, combined ?? predicate);
                return d;
            }
        }
        /// <summary>
        /// Query source whose primary sort key is FileId, with the node names used for appended
        /// sorts and filtering supplied at construction.
        /// </summary>
        public class ApplicationPathBinding<ItemType> : CustomImageHandler.QuerySource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2
        {
            /// <summary>
            /// Names of context nodes this binding appends sorters for and passes to BuildFilter.
            /// </summary>
            protected string[] filterNames = null;
            public ApplicationPathBinding(string[] names) { filterNames = names; }
            /// <summary>
            /// The copy shares the same names array rather than a clone and carries ParameterExpr
            /// over; any other state starts as a fresh instance leaves it.
            /// </summary>
            public override IQueryCopy CreateCopy()
            {
                return new ApplicationPathBinding<ItemType>(filterNames) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// Same pipeline as FileIdPathBinding.ReadRecords, but the first order is by FileId and
            /// filterNames selects the nodes.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> ReadRecords(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2 record, out bool ok)
            {
                ok = true;
                // Queryable sources stay queryable here so the FileId ordering can be translated
                // by their provider.
                System.Collections.Generic.IEnumerable<ItemType> d = QueryContext.SortAscending ?
                       (Source is IQueryable<ItemType> ? 
                          (System.Collections.Generic.IEnumerable<ItemType>)Queryable.AsQueryable(Source).OrderBy(r => r.FileId) :
                          Source.OrderBy(r => r.FileId)) :
                           (Source is IQueryable<ItemType> ?
                             (System.Collections.Generic.IEnumerable<ItemType>)Queryable.AsQueryable(Source).OrderByDescending(r => r.FileId) :
                              Source.OrderByDescending(r => r.FileId));
                if (QueryContext.OrderNode != null)
                {
                    QueryContext.OrderNode.Sorter.Apply(ref d, out ok);
                    if (!ok) { return null; }
                }
                if (filterNames != null && filterNames.Length > 0)
                {
                    // A listed name with no node in QueryContext.Nodes is silently ignored.
                    var candidates = QueryContext.Nodes.Where(n => filterNames.Contains(n.Name));
                    var appliedNodes = QueryContext.AppliedNodes;
                    foreach (var node in candidates)
                    {
                        // Disabled nodes, or nodes under a disabled parent, contribute neither a
                        // sort nor a failure.
                        if (node.IsDisabled) continue;
                        if (node.Parent != null && node.Parent.IsDisabled) continue;
                        var found = false;
                        foreach (var applied in appliedNodes)
                        {
                            if (applied.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            // Any Append failure returns null at once, discarding orderings
                            // already stacked on d.
                            node.Sorter.Append(ref d, QueryContext.SortAscending, out AppendResult appendResult, out ok);
                            if (!ok) { return null; }
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> combined = null;
                Func<ItemType, bool> predicate = null;
                // The shared parameter keeps the merged lambda at the AndAlso below compilable.
                var param = FilterExpression != null ? FilterExpression.Parameters[0] : (parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d")));
                BuildFilter(record, filterNames, param, out filter, out predicate, out ok);
                if (!ok) { return null; }
                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), new ParameterExpression[] { param });
                        combined = r => (predicate(r) && CompiledFilter(r));
                    }
                    else
                    {
                        filter = FilterExpression;
                        predicate = CompiledFilter;
                    }
                }
                // combined exists only when both a record filter and FilterExpression are present;
                // otherwise the single predicate applies.
                if (filter != null) d = d is IQueryable<ItemType> ? Queryable.Where(Queryable.AsQueryable(d), filter) : Enumerable.Where(d, combined ?? predicate);
                return d;
            }
        }
        /// <summary>
        /// Query source whose primary sort key is Size, otherwise following the same pipeline as
        /// the other bindings.
        /// </summary>
        public class CompositeKeyBinding<ItemType> : CustomImageHandler.QuerySource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2
        {
            protected string[] filterNames = null;
            /// <summary>
            /// The array is stored by reference, so later changes to it by the caller show up in
            /// later reads.
            /// </summary>
            public CompositeKeyBinding(string[] names) { filterNames = names; }
            public override IQueryCopy CreateCopy()
            {
                // Copies share the names array with the original.
                return new CompositeKeyBinding<ItemType>(filterNames) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// Records come back ordered by Size, then by any order-node and appended sorts, then
            /// filtered for record.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> ReadRecords(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2 record, out bool ok)
            {
                ok = true;
                System.Collections.Generic.IEnumerable<ItemType> d = QueryContext.SortAscending ?
                       (Source is IQueryable<ItemType> ? 
                          (System.Collections.Generic.IEnumerable<ItemType>)Queryable.AsQueryable(Source).OrderBy(r => r.Size) :
                          Source.OrderBy(r => r.Size)) :
                           (Source is IQueryable<ItemType> ?
                             (System.Collections.Generic.IEnumerable<ItemType>)Queryable.AsQueryable(Source).OrderByDescending(r => r.Size) :
                              Source.OrderByDescending(r => r.Size));
                // Runs before the appended sorters so those refine the order-node result rather
                // than being replaced by it.
                if (QueryContext.OrderNode != null)
                {
                    QueryContext.OrderNode.Sorter.Apply(ref d, out ok);
                    if (!ok) { return null; }
                }
                if (filterNames != null && filterNames.Length > 0)
                {
                    var candidates = QueryContext.Nodes.Where(n => filterNames.Contains(n.Name));
                    var appliedNodes = QueryContext.AppliedNodes;
                    foreach (var node in candidates)
                    {
                        if (node.IsDisabled) continue;
                        // Only the immediate parent's flag is consulted.
                        if (node.Parent != null && node.Parent.IsDisabled) continue;
                        var found = false;
                        foreach (var applied in appliedNodes)
                        {
                            if (applied.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            node.Sorter.Append(ref d, QueryContext.SortAscending, out AppendResult appendResult, out ok);
                            if (!ok) { return null; }
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> combined = null;
                Func<ItemType, bool> predicate = null;
                var param = FilterExpression != null ? FilterExpression.Parameters[0] : (parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d")));
                // filterNames is passed even when null; its handling there is left to BuildFilter.
                BuildFilter(record, filterNames, param, out filter, out predicate, out ok);
                if (!ok) { return null; }
                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        // Rebuilding the lambda over param yields one expression a provider can
                        // translate whole.
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), new ParameterExpression[] { param });
                        combined = r => (predicate(r) && CompiledFilter(r));
                    }
                    else
                    {
                        filter = FilterExpression;
                        predicate = CompiledFilter;
                    }
                }
                // Enumeration is deferred; no rows are read by the OrderBy or Where calls here.
                if (filter != null) d = d is IQueryable<ItemType> ? Queryable.Where(Queryable.AsQueryable(d), filter) : Enumerable.Where(d, combined ?? predicate);
                return d;
            }
        }
        public partial class CompositeKeyLookupBinding<ItemType> : CustomImageHandler.QuerySource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2
        {
            /// <summary>
            /// Names of context nodes whose sorters and filters this lookup binding applies.
            /// </summary>
            protected string[] filterNames = null;
            public CompositeKeyLookupBinding(string[] names) { filterNames = names; }
            /// <summary>
            /// The copy keeps the same names and ParameterExpr, so it sorts and filters as the
            /// original does.
            /// </summary>
            public override IQueryCopy CreateCopy()
            {
                return new CompositeKeyLookupBinding<ItemType>(filterNames) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// Same pipeline as the other bindings, with the first order by TypeName.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> ReadRecords(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2 record, out bool ok)
            {
                ok = true;
                // TypeName ordering uses the default string comparer in memory, or whatever the
                // provider applies for queryable sources.
                System.Collections.Generic.IEnumerable<ItemType> d = QueryContext.SortAscending ?
                       (Source is IQueryable<ItemType> ? 
                          (System.Collections.Generic.IEnumerable<ItemType>)Queryable.AsQueryable(Source).OrderBy(r => r.TypeName) :
                          Source.OrderBy(r => r.TypeName)) :
                           (Source is IQueryable<ItemType> ?
                             (System.Collections.Generic.IEnumerable<ItemType>)Queryable.AsQueryable(Source).OrderByDescending(r => r.TypeName) :
                              Source.OrderByDescending(r => r.TypeName));
                if (QueryContext.OrderNode != null)
                {
                    QueryContext.OrderNode.Sorter.Apply(ref d, out ok);
                    if (!ok) { return null; }
                }
                if (filterNames != null && filterNames.Length > 0)
                {
                    var candidates = QueryContext.Nodes.Where(n => filterNames.Contains(n.Name));
                    // AppliedNodes is read once before the loop, so nodes appended inside it are
                    // not added to this snapshot.
                    var appliedNodes = QueryContext.AppliedNodes;
                    foreach (var node in candidates)
                    {
                        if (node.IsDisabled) continue;
                        if (node.Parent != null && node.Parent.IsDisabled) continue;
                        var found = false;
                        foreach (var applied in appliedNodes)
                        {
                            if (applied.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            // Each node's sorter runs after the TypeName and order-node orderings.
                            node.Sorter.Append(ref d, QueryContext.SortAscending, out AppendResult appendResult, out ok);
                            if (!ok) { return null; }
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> combined = null;
                Func<ItemType, bool> predicate = null;
                // The parameter is cached on first use, so repeated reads reuse one instance.
                var param = FilterExpression != null ? FilterExpression.Parameters[0] : (parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d")));
                BuildFilter(record, filterNames, param, out filter, out predicate, out ok);
                if (!ok) { return null; }
                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), new ParameterExpression[] { param });
                        combined = r => (predicate(r) && CompiledFilter(r));
                    }
                    else
                    {
                        filter = FilterExpression;
                        predicate = CompiledFilter;
                    }
                }
                // Queryable d gets the expression tree and other d gets a delegate, matching the
                // split made in the first sort.
                if (filter != null) d = d is IQueryable<ItemType> ? Queryable.Where(Queryable.AsQueryable(d), filter) : Enumerable.Where(d, combined ?? predicate);
                // A null return never happens on success; an unfiltered read returns the sorted
                // sequence.
                return d;
            }
        }
    }
}
