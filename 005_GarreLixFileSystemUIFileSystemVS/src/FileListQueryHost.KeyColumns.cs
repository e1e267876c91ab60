/*
 * Builds LINQ queries for several column data sources of a file list. Each ExecuteQuery starts
 * from Source, applies a first ordering and any chained sorts, adds per-column sorts, then filters
 * with a predicate from BuildPredicate, joined with FilterExpression when one is set. When Source
 * is an IQueryable, ordering and filtering are built as expression trees so the query provider can
 * translate them; otherwise compiled delegates run over plain enumerables. Sort criteria derived
 * from AppendResult each add one key, pick OrderBy or ThenBy by inspecting the sequence they
 * receive, and follow NextSort links to add further keys. Every step reports failure through a
 * succeeded flag, and the query methods return null as soon as a step fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Automation.Peers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Reflection;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListQueryHost : DependencyObject, IPagedDocument
    {
        public partial class CompositeKeyColumn<ItemType> : DataSourceHolder<ItemType> where ItemType : FileRecord10
        {
            internal sealed partial class LabelQueryClosure
            {
                /// <summary>
                /// Combines the closure's own predicate with the owner's filter delegate. Because
                /// &amp;&amp; short-circuits, FilterDelegate runs only for items that Predicate
                /// already accepts. Both Predicate and Owner must be assigned before the first
                /// call.
                /// </summary>
                public bool IsMatch(ItemType d)
                {
                    return Predicate(d) && Owner.FilterDelegate(d);
                }
            }
        }
    }
}
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListQueryHost
    {
        /// <summary>
        /// Data source whose query orders by one nullable boolean key, optionally adds sorts for
        /// the named columns that are not already sorted, then filters.
        /// </summary>
        public class CompositeKeySpec<ItemType> : DataSourceHolder<ItemType> where ItemType : FileRecord10
        {
            /// <summary>
            /// Delegates cached per closed generic type, created on first use by ExecuteQuery for
            /// non-queryable sources. They are shared by every instance with the same ItemType.
            /// </summary>
            private static Func<ItemType, bool?> ascendingKeySelector;
            private static Func<ItemType, bool?> descendingKeySelector;

            /// <summary>
            /// Column names that pick which entries of QueryContext.Columns get an extra sort key
            /// and which names are passed to BuildPredicate. Null or empty skips the extra sorts.
            /// </summary>
            protected string[] selectedNames = null;

            public CompositeKeySpec(string[] names) { selectedNames = names; }

            /// <summary>
            /// The copy shares the same names array and takes over ParameterExpr, so both instances
            /// build predicates against the same parameter.
            /// </summary>
            public override IQueryCopy CreateCopy()
            {
                var d = new CompositeKeySpec<ItemType>(selectedNames) { ParameterExpr = this.ParameterExpr };
                return d;
            }

            /// <summary>
            /// Returns the ordered and filtered sequence, or null with succeeded false when a
            /// chained sort, a column sort or BuildPredicate fails. The result is lazy, so nothing
            /// runs against Source until it is enumerated.
            /// </summary>
            public override IEnumerable<ItemType> ExecuteQuery(FileRecord10 filter, out bool succeeded)
            {
                IEnumerable<ItemType> d;
                IEnumerable<FileNode> e;
                FileNode[] f;
                bool p;
                AppendResult t;
                System.Linq.Expressions.Expression<Func<ItemType, bool>> v;
                Func<ItemType, bool> x;
                System.Linq.Expressions.ParameterExpression ar;
                Func<FileNode, bool> @as = null;
                Func<ItemType, bool> by = null;
                // Filter state for the delegate path. Owner lets Matches reach FilterDelegate, and
                // Predicate is filled in by BuildPredicate below.
                var cb = new FilterClosure();
                cb.Owner = this;
                succeeded = true;
                // The direction only switches between OrderBy and OrderByDescending. Both branches
                // use the same key.
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        // For a queryable source, the key is built as an expression that calls the
                        // property getter found by reflection. This keeps the ordering
                        // translatable by the provider instead of forcing a compiled delegate.
                        var query = ((IQueryable<ItemType>)Source).AsQueryable();
                        var param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        var key = System.Linq.Expressions.Expression.Property(param, typeof(FileRecord10).GetMethod("get__889596124", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new System.Type[] { }, null));
                        d = query.OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool?>>(key, param));
                    }
                    else
                    {
                        // Plain enumerables use the cached static delegate. It is created once on
                        // first use and reused on later calls.
                        if (ascendingKeySelector == null) ascendingKeySelector = new Func<ItemType, bool?>(SelectAscendingKey); d = Source.OrderBy(ascendingKeySelector);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var query = ((IQueryable<ItemType>)Source).AsQueryable();
                        var param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        var key = System.Linq.Expressions.Expression.Property(param, typeof(FileRecord10).GetMethod("get__889596124", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new System.Type[] { }, null));
                        d = query.OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool?>>(key, param));
                    }
                    else
                    {
                        // The descending selector returns the same key as the ascending one. Only
                        // OrderByDescending reverses the order.
                        if (descendingKeySelector == null) descendingKeySelector = new Func<ItemType, bool?>(SelectDescendingKey); d = Source.OrderByDescending(descendingKeySelector);
                    }
                }

                // Chained sorts from the context are applied right after the first ordering, so
                // their keys act as tie-breakers for it.
                if (QueryContext.NextSort != null)
                {
                    QueryContext.NextSort.Sorter.ApplyChain<ItemType>(ref d, out succeeded);
                    if (!succeeded) return null;
                }

                // Adds a sort for each selected column unless it is hidden, its ColumnSource is
                // hidden, or a node with the same name is already in SortedNodes. For example,
                // with selectedNames {A, B}, visible columns A, B and C, and SortedNodes holding
                // B, only A gets a sort appended.
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    FileNode[] fte = QueryContext.Columns;
                    @as = @as != null ? @as : ((System.Func<FileNode, bool>)(_ => selectedNames.Contains(_.Name)));
                    e = System.Linq.Enumerable.Where<FileNode>(fte, @as);
                    f = QueryContext.SortedNodes;
                    p = false;
                    // Columns are visited in QueryContext.Columns order, not selectedNames order,
                    // so that order sets sort priority.
                    foreach (var o in e)
                    {
                        if (o.IsHidden || o.ColumnSource != null && o.ColumnSource.IsHidden) continue;
                        p = false;

                        // Linear name comparison against the already-sorted nodes. It stops at the
                        // first match, and p marks the column as already covered.
                        foreach (var s in f)
                        {
                            if (s.Name == o.Name)
                            {
                                p = true;
                                break;
                            }
                        }

                        if (!p)
                        {
                            // Each column sort uses the context direction and is appended after
                            // the earlier keys, so later columns only break ties.
                            o.Sorter.Append<ItemType>(ref d, QueryContext.IsAscending, out t, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }

                v = null;
                cb.Predicate = null;
                x = null;
                // The predicate must be built on the same ParameterExpression as FilterExpression;
                // otherwise its body could not be merged with the filter body under one lambda.
                // Without a filter, a parameter is created once and kept in the
                // parameterExpression field for later calls.
                if (FilterExpression != null) ar = FilterExpression.Parameters[0];
                else
                {
                    if (parameterExpression == null) parameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    ar = parameterExpression;
                }
                // Produces both an expression form (v) and a delegate form (cb.Predicate) of the
                // filter for the given record and names. Either may be null when there is nothing
                // to filter on.
                BuildPredicate(filter, selectedNames, ar, out v, out cb.Predicate, out succeeded);
                if (!succeeded) return null;

                if (FilterExpression != null)
                {
                    if (v != null)
                    {
                        // The two bodies are joined with AndAlso over the shared parameter. For
                        // example, body A from BuildPredicate and filter body B become one lambda
                        // A && B.
                        var body = System.Linq.Expressions.Expression.AndAlso(v.Body, FilterExpression.Body);
                        v = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, ar);
                        by = by != null ? by : new Func<ItemType, bool>(cb.Matches);
                        x = by;
                    }
                    else
                    {
                        // With no built predicate, the stored filter is used alone, in both
                        // expression and delegate form.
                        v = FilterExpression;
                        cb.Predicate = FilterDelegate;
                    }
                }

                // With neither a built predicate nor a FilterExpression, v stays null and the
                // sequence is returned unfiltered.
                if (v != null)
                {
                    // Queryable sequences take the expression so the provider can translate it.
                    // Enumerables take the combined delegate when one exists, otherwise the single
                    // predicate.
                    if (d is IQueryable<ItemType>) d = ((IQueryable<ItemType>)d).AsQueryable().Where(v);
                    else d = d.Where(x != null ? x : cb.Predicate);
                }

                return d;
            }
            /// <summary>
            /// Reads the nullable boolean key for in-memory ordering. A null key is ordered by the
            /// default comparer for bool?.
            /// </summary>
            private static bool? SelectAscendingKey(ItemType d)
            {
                var e = d._889596124;
                return e;
            }

            private static bool? SelectDescendingKey(ItemType d)
            {
                var e = d._889596124;
                return e;
            }

            /// <summary>
            /// Holds the predicate from BuildPredicate together with the owning data source, so the
            /// combined test can be passed as one delegate.
            /// </summary>
            internal sealed class FilterClosure
            {
                public Func<ItemType, bool> Predicate;
                public GarreLix.FileSystem.UI.FileSystemVShellDB.FileListQueryHost.CompositeKeySpec<ItemType> Owner;

                public FilterClosure()
                {
                }

                public bool Matches(ItemType d)
                {
                    return Predicate(d) && Owner.FilterDelegate(d);
                }
            }
        }
    }
}
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListQueryHost
    {
        /// <summary>
        /// Data source that first sorts by the context sorter and its chained sorts, then by each
        /// node in the given array, and finally filters using the nodes' names.
        /// </summary>
        public class FileKeysColumn<ItemType> : DataSourceHolder<ItemType> where ItemType : FileRecord10
        {
            /// <summary>
            /// Fixed identifiers reported by this source type. The values are opaque strings and
            /// are returned unchanged.
            /// </summary>
            public override string SourceKind
            {
                get
                {
                    return "__1107162288";
                }
            }

            public override string SourceTag
            {
                get
                {
                    return "__717780871";
                }
            }

            /// <summary>
            /// Nodes whose Sorter each add one key after the context sorts, and whose Name values
            /// are passed to BuildPredicate.
            /// </summary>
            protected FileNode[] selectedNames = null;

            public FileKeysColumn(FileNode[] nodes) { selectedNames = nodes; }

            public override IQueryCopy CreateCopy()
            {
                var d = new FileKeysColumn<ItemType>(selectedNames) { ParameterExpr = this.ParameterExpr };
                return d;
            }

            /// <summary>
            /// Returns the sorted and filtered sequence, or null with succeeded false as soon as
            /// any sort step or BuildPredicate fails.
            /// </summary>
            public override IEnumerable<ItemType> ExecuteQuery(FileRecord10 filter, out bool succeeded)
            {
                IEnumerable<ItemType> e;
                AppendResult f;
                System.Linq.Expressions.Expression<Func<ItemType, bool>> p;
                Func<ItemType, bool> s;
                System.Linq.Expressions.ParameterExpression t;
                var v = new List<string>();
                Func<ItemType, bool> ar = null;
                var @as = new FilterClosure();
                @as.Owner = this;
                succeeded = true;
                // Both directions wrap Source in the same identity projection. The projected
                // sequence is not typed as ordered, which is the test Append uses to choose
                // OrderBy over ThenBy, so the first sort below starts a fresh ordering. The
                // direction itself is passed to the sorters.
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var query = ((IQueryable<ItemType>)Source).AsQueryable();
                        var param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        e = query.Select(System.Linq.Expressions.Expression.Lambda<Func<ItemType, ItemType>>(param, param));
                    }
                    else e = System.Linq.Enumerable.Select<ItemType, ItemType>(Source, ((Func<ItemType, ItemType>)(d => d)));
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var query = ((IQueryable<ItemType>)Source).AsQueryable();
                        var param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        e = query.Select(System.Linq.Expressions.Expression.Lambda<Func<ItemType, ItemType>>(param, param));
                    }
                    else e = System.Linq.Enumerable.Select<ItemType, ItemType>(Source, ((Func<ItemType, ItemType>)(d => d)));
                }

                // The context sorter supplies the first key. Its result f can carry a NextSort
                // chain, which is applied next so its keys rank before the node sorts.
                QueryContext.Sorter.Append<ItemType>(ref e, QueryContext.IsAscending, out f, out succeeded);
                if (!succeeded) return null;

                if (f != null && f.NextSort != null)
                {
                    f.NextSort.ApplyChain<ItemType>(ref e, out succeeded);
                    if (!succeeded) return null;
                }

                if (selectedNames != null && selectedNames.Length > 0)
                {
                    // Node sorts follow in array order, each appended as a further tie-breaker. f
                    // is overwritten on each pass and is not read afterwards.
                    foreach (var op in selectedNames)
                    {
                        op.Sorter.Append<ItemType>(ref e, QueryContext.IsAscending, out f, out succeeded);
                        if (!succeeded) return null;
                    }
                }

                p = null;
                @as.Predicate = null;
                s = null;

                // The filter's own parameter is reused so the built predicate and FilterExpression
                // can share one lambda parameter.
                if (FilterExpression != null) t = FilterExpression.Parameters[0];
                else
                {
                    if (parameterExpression == null) parameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    t = parameterExpression;
                }

                // Names are collected only when selectedNames is non-null; otherwise BuildPredicate
                // receives an empty array.
                if (selectedNames != null) foreach (var op in selectedNames) v.Add(op.Name);

                // The names list is converted to an array in node order for BuildPredicate. The
                // expression result goes to p and the delegate result to the closure.
                BuildPredicate(filter, v.ToArray(), t, out p, out @as.Predicate, out succeeded);
                if (!succeeded) return null;

                if (FilterExpression != null)
                {
                    if (p != null)
                    {
                        // Joins the built predicate and the stored filter with a short-circuit AND
                        // over the shared parameter t.
                        System.Linq.Expressions.BinaryExpression dy = System.Linq.Expressions.Expression.AndAlso(p.Body, FilterExpression.Body);
                        p = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(dy, t);
                        ar = ar != null ? ar : new Func<ItemType, bool>(@as.Matches);
                        s = ar;
                    }
                    else
                    {
                        // With no built predicate, the stored filter applies alone, in both
                        // expression and delegate form.
                        p = FilterExpression;
                        @as.Predicate = FilterDelegate;
                    }
                }

                if (p != null)
                {
                    // Queryable sequences keep the filter as an expression. Enumerables use the
                    // combined Matches delegate when both parts exist, else the single predicate.
                    if (e is IQueryable<ItemType>) e = ((IQueryable<ItemType>)e).AsQueryable().Where(p);
                    else e = e.Where(s != null ? s : @as.Predicate);
                }

                return e;
            }

            /// <summary>
            /// Pairs the delegate from BuildPredicate with this data source, so Matches can apply
            /// both that delegate and FilterDelegate.
            /// </summary>
            internal sealed class FilterClosure
            {
                public Func<ItemType, bool> Predicate;
                public GarreLix.FileSystem.UI.FileSystemVShellDB.FileListQueryHost.FileKeysColumn<ItemType> Owner;

                public FilterClosure()
                {
                }

                public bool Matches(ItemType d)
                {
                    return Predicate(d) && Owner.FilterDelegate(d);
                }
            }
        }
    }
}
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListQueryHost
    {
        /// <summary>
        /// Data source that orders the same way as FileKeysColumn: context sorter, its chained
        /// sorts, then each node's sorter, followed by filtering on the node names. It differs only
        /// in the fixed SourceKind value.
        /// </summary>
        public class KeysColumn<ItemType> : DataSourceHolder<ItemType> where ItemType : FileRecord10
        {
            public override string SourceKind
            {
                get
                {
                    return "__686863125";
                }
            }

            public override string SourceTag
            {
                get
                {
                    return "__717780871";
                }
            }

            /// <summary>
            /// Nodes whose sorters add keys after the context sorts and whose names drive
            /// BuildPredicate. Null or empty adds no node sorts.
            /// </summary>
            protected FileNode[] selectedNames = null;

            public KeysColumn(FileNode[] nodes) { selectedNames = nodes; }

            public override IQueryCopy CreateCopy()
            {
                var d = new KeysColumn<ItemType>(selectedNames) { ParameterExpr = this.ParameterExpr };
                return d;
            }

            /// <summary>
            /// Returns the query as a lazy sequence, or null with succeeded false when a sort step
            /// or BuildPredicate fails.
            /// </summary>
            public override IEnumerable<ItemType> ExecuteQuery(FileRecord10 filter, out bool succeeded)
            {
                IEnumerable<ItemType> d;
                AppendResult e;
                System.Linq.Expressions.Expression<Func<ItemType, bool>> p;
                Func<ItemType, bool> s;
                System.Linq.Expressions.ParameterExpression t;
                var v = new List<string>();
                Func<ItemType, bool> ar = null;
                var @as = new FilterClosure();
                @as.Owner = this;
                succeeded = true;
                // The identity projection is built the same way in both directions. The direction
                // only matters to the Append calls that follow.
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var query = ((IQueryable<ItemType>)Source).AsQueryable();
                        var param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        d = query.Select(System.Linq.Expressions.Expression.Lambda<Func<ItemType, ItemType>>(param, param));
                    }
                    else d = System.Linq.Enumerable.Select<ItemType, ItemType>(Source, ((Func<ItemType, ItemType>)(_ => _)));
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var query = ((IQueryable<ItemType>)Source).AsQueryable();
                        var param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        d = query.Select(System.Linq.Expressions.Expression.Lambda<Func<ItemType, ItemType>>(param, param));
                    }
                    else d = System.Linq.Enumerable.Select<ItemType, ItemType>(Source, ((Func<ItemType, ItemType>)(_ => _)));
                }

                // The first key comes from the context sorter, and any NextSort chain from its
                // result is applied before the node sorts.
                QueryContext.Sorter.Append<ItemType>(ref d, QueryContext.IsAscending, out e, out succeeded);
                if (!succeeded) return null;

                if (e != null && e.NextSort != null)
                {
                    e.NextSort.ApplyChain<ItemType>(ref d, out succeeded);
                    if (!succeeded) return null;
                }

                if (selectedNames != null && selectedNames.Length > 0)
                {
                    // Each node adds one more key, in array order, after the context sorts.
                    foreach (var op in selectedNames)
                    {
                        op.Sorter.Append<ItemType>(ref d, QueryContext.IsAscending, out e, out succeeded);
                        if (!succeeded) return null;
                    }
                }

                p = null;
                @as.Predicate = null;
                s = null;

                if (FilterExpression != null) t = FilterExpression.Parameters[0];
                else
                {
                    if (parameterExpression == null) parameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    t = parameterExpression;
                }

                // With a null selectedNames no names are collected, matching the sorting loop
                // above, which also tolerates null.
                if (selectedNames != null) foreach (var op in selectedNames) v.Add(op.Name);
                // Builds expression and delegate forms of the filter from the record and the
                // collected names. On failure the query stops with null.
                BuildPredicate(filter, v.ToArray(), t, out p, out @as.Predicate, out succeeded);
                if (!succeeded) return null;

                if (FilterExpression != null)
                {
                    if (p != null)
                    {
                        // Both bodies refer to parameter t, so they can sit under one lambda
                        // joined by AndAlso.
                        System.Linq.Expressions.BinaryExpression cd = System.Linq.Expressions.Expression.AndAlso(p.Body, FilterExpression.Body);
                        p = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(cd, t);
                        ar = ar != null ? ar : new Func<ItemType, bool>(@as.Matches);
                        s = ar;
                    }
                    else
                    {
                        p = FilterExpression;
                        @as.Predicate = FilterDelegate;
                    }
                }

                if (p != null)
                {
                    // The expression form is used for queryables, and the delegate form for
                    // enumerables.
                    if (d is IQueryable<ItemType>) d = ((IQueryable<ItemType>)d).AsQueryable().Where(p);
                    else d = d.Where(s != null ? s : @as.Predicate);
                }

                return d;
            }

            /// <summary>
            /// Carries the built delegate and this data source, so the combined test can be passed
            /// to Where as a single delegate.
            /// </summary>
            internal sealed class FilterClosure
            {
                public Func<ItemType, bool> Predicate;
                public GarreLix.FileSystem.UI.FileSystemVShellDB.FileListQueryHost.KeysColumn<ItemType> Owner;

                public FilterClosure()
                {
                }

                public bool Matches(ItemType d)
                {
                    return Predicate(d) && Owner.FilterDelegate(d);
                }
            }
        }
    }
}
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListQueryHost
    {
        /// <summary>
        /// Sort criterion that orders by one string member and has no Next of its own.
        /// BuildCriteria assembles the list of criteria that make up its Items.
        /// </summary>
        public class FileIdSortSpec<ItemType> : AppendResult
        {
            public FileIdSortSpec() { }

            /// <summary>
            /// The three-argument form leaves IsRequired at its default and sets the other three
            /// flags.
            /// </summary>
            public FileIdSortSpec(bool isFileAttribute, bool isSet, bool isNegated) { this.IsFileAttribute = isFileAttribute; this.IsSet = isSet; this.IsNegated = isNegated; }

            public FileIdSortSpec(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) { this.IsFileAttribute = isFileAttribute; this.IsSet = isSet; this.IsRequired = isRequired; this.IsNegated = isNegated; }

            /// <summary>
            /// Returns a fresh instance from the parameterless constructor, so flags set through
            /// the other constructors are not carried into the clone.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileIdSortSpec<ItemType>();
            }

            public override string Name
            {
                get
                {
                    return "ApplicationID";
                }
            }

            public override string Property
            {
                get
                {
                    return "__189434894";
                }
            }

            /// <summary>
            /// Next always reads as null and ignores assignments. Further keys are reached only
            /// through the NextSort of the result returned by Append.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                set
                {

                }
            }

            /// <summary>
            /// Appends this key, then follows the result's NextSort recursively. Each link adds a
            /// tie-breaker, and the chain stops once a step reports failure.
            /// </summary>
            public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult d;
                this.Append<TElement>(ref Enum, out d, out succeeded);
                if (d.NextSort != null && succeeded)
                    d.NextSort.ApplyChain<TElement>(ref Enum, out succeeded);
            }

            /// <summary>
            /// Passing null as the direction makes the full overload fall back to DefaultAscending.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                this.Append<TElement>(ref Enum, null, out result, out succeeded);
            }

            /// <summary>
            /// Adds this criterion's string key to Enum, reusing the parameter and member source
            /// cached in SortContext when they are set. It always reports success and returns
            /// itself as the result.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
                System.Linq.Expressions.Expression<Func<TElement, string>> e;
                System.Linq.Expressions.ParameterExpression f;
                // Without a cached parameter, a new one is made. The key is then read directly
                // from that parameter.
                if (SortContext.CachedParameter == null) f = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                else f = SortContext.CachedParameter;
                Func<TElement, string> o;
                if (SortContext.CachedMemberSource == null)
                {
                    System.Linq.Expressions.MemberExpression key = System.Linq.Expressions.Expression.PropertyOrField(f, "__189434894");
                    e = System.Linq.Expressions.Expression.Lambda(key, f) as System.Linq.Expressions.Expression<Func<TElement, string>>;
                }
                else
                {
                    // With a cached member source, the key is read from that expression instead,
                    // while the lambda still binds the cached or new parameter f.
                    System.Linq.Expressions.MemberExpression key = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__189434894");
                    e = System.Linq.Expressions.Expression.Lambda(key, f) as System.Linq.Expressions.Expression<Func<TElement, string>>;
                }
                // A compiled delegate is needed for the in-memory branches. Queryables receive the
                // expression itself.
                o = e.Compile();
                // Many queryables implement IOrderedQueryable even when unsorted, so the static
                // type of their expression is checked as well. Only a sequence produced by OrderBy
                // or ThenBy gets ThenBy; other queryables start a new ordering.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (d) Enum = ((IOrderedQueryable<TElement>)Enum).ThenBy(e);
                    else Enum = ((IOrderedQueryable<TElement>)Enum).ThenByDescending(e);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (d) Enum = ((IQueryable<TElement>)Enum).OrderBy(e);
                    else Enum = ((IQueryable<TElement>)Enum).OrderByDescending(e);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (d) Enum = ((IOrderedEnumerable<TElement>)Enum).ThenBy(o);
                    else Enum = ((IOrderedEnumerable<TElement>)Enum).ThenByDescending(o);
                }
                else
                {
                    if (d) Enum = Enum.OrderBy(o);
                    else Enum = Enum.OrderByDescending(o);
                }
            }

            /// <summary>
            /// Same ordering as the overload above, but the caller supplies the parameter and
            /// member source. The parameter is stored in SortContext.CachedParameter, so later
            /// Append calls without one reuse it. The member source is not stored.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                // Builds a lambda that reads the key from memberSource, bound to the supplied
                // parameter. memberSource has to be an expression over that parameter for the
                // compiled delegate to use the element.
                System.Linq.Expressions.Expression<Func<TElement, string>> e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__189434894"), new System.Linq.Expressions.ParameterExpression[] { parameter }) as System.Linq.Expressions.Expression<Func<TElement, string>>;
                Func<TElement, string> f = e.Compile();
                // Uses the same ordered-versus-unordered test as the other overload to choose
                // ThenBy or a new OrderBy.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (d) Enum = ((IOrderedQueryable<TElement>)Enum).ThenBy(e);
                    else Enum = ((IOrderedQueryable<TElement>)Enum).ThenByDescending(e);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (d) Enum = ((IQueryable<TElement>)Enum).OrderBy(e);
                    else Enum = ((IQueryable<TElement>)Enum).OrderByDescending(e);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (d) Enum = ((IOrderedEnumerable<TElement>)Enum).ThenBy(f);
                    else Enum = ((IOrderedEnumerable<TElement>)Enum).ThenByDescending(f);
                }
                else
                {
                    if (d) Enum = Enum.OrderBy(f);
                    else Enum = Enum.OrderByDescending(f);
                }
            }

            /// <summary>
            /// Assembles the criteria list in a fixed order: four base criteria, two reference
            /// nodes when FileSystemSyncView is initialized, and the first GroupMarker from
            /// SortSource unless default sorting is disabled. The list then becomes Items.
            /// </summary>
            protected override void BuildCriteria()
            {
                List<AppendResult> d;
                AppendResult e;
                AppendResult[] f = new AppendResult[4];
                // ApplicationIdSortSpec's four-argument constructor takes isFileAttribute, isSet,
                // isRequired and isNegated, so this entry has all four flags false.
                f[0] = new ApplicationIdSortSpec<ItemType>(false, false, false, false);
                f[1] = new AssocWeightSortCriterion<ItemType>(true, true, false, false);
                f[2] = new CmdLineSortCriterion<ItemType>(true, false, false, false);
                f[3] = new CompositeKeyOrder<ItemType>(true, true, true, false);
                d = new List<AppendResult>(f);
                if (FileSystemSyncView.IsInitialized)
                {
                    f = new AppendResult[2];
                    f[0] = new DataProcApplicationRefNode<ItemType>(false, false, false);
                    f[1] = new FileWebUrlRefNode<ItemType>(false, false, false);
                    d.AddRange(f);
                }
                // When default sorting is on, each gathered criterion has DisableDefaultSort
                // cleared before the group marker is looked up.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult o in d)
                    {
                        e = o;
                        e.DisableDefaultSort = false;
                    }
                    if (SortSource != null)
                    {
                        // Only the first GroupMarker in SortSource.Criteria is added, at the end
                        // of the list. The loop stops there even if more markers follow.
                        foreach (AppendResult x in SortSource.Criteria)
                        {
                            e = x;
                            if (e is GroupMarker)
                            {
                                d.Add(e);
                                break;
                            }
                        }
                    }
                }
                // Items receives a new array, so later changes to the list do not affect it.
                Items = d.ToArray();
            }
        }
    }
}
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListQueryHost
    {
        public partial class ApplicationIdSortSpec<ItemType> : AppendResult
        {
            public ApplicationIdSortSpec() { }

            /// <summary>
            /// Leaves IsRequired at its default and sets the other three flags.
            /// </summary>
            public ApplicationIdSortSpec(bool isFileAttribute, bool isSet, bool isNegated) { this.IsFileAttribute = isFileAttribute; this.IsSet = isSet; this.IsNegated = isNegated; }

            public ApplicationIdSortSpec(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) { this.IsFileAttribute = isFileAttribute; this.IsSet = isSet; this.IsRequired = isRequired; this.IsNegated = isNegated; }

            /// <summary>
            /// The clone is built without arguments, so it starts with default flag values
            /// regardless of how this instance was constructed.
            /// </summary>
            public override AppendResult Clone()
            {
                return new ApplicationIdSortSpec<ItemType>();
            }

            public override string Name
            {
                get
                {
                    return "FileID";
                }
            }

            public override string Property
            {
                get
                {
                    return "__390303800";
                }
            }

            /// <summary>
            /// Next is fixed at null, and assignments are discarded. Chaining goes through NextSort
            /// on the Append result.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                set
                {

                }
            }

            /// <summary>
            /// Appends this criterion and then walks the NextSort chain of the result, stopping at
            /// the first step that fails.
            /// </summary>
            public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult d;
                this.Append<TElement>(ref Enum, out d, out succeeded);
                if (d.NextSort != null && succeeded)
                    d.NextSort.ApplyChain<TElement>(ref Enum, out succeeded);
            }

            /// <summary>
            /// Delegates with a null direction, so the ordering falls back to DefaultAscending.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                this.Append<TElement>(ref Enum, null, out result, out succeeded);
            }
        }
    }
}
