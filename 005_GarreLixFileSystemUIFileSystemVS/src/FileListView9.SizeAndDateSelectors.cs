/*
 * Builds the ordered and filtered sequences of file entries behind the file list view. Each query
 * class first orders its Source by one nullable key read through FileEntry7. It then lets the
 * context's primary sort column chain further orderings, appends orderings for name-filtered
 * columns not yet sorted, and finally narrows the result with a filter. That filter merges the
 * predicate from BuildPredicate with the instance's FilterExpression and FilterPredicate.
 * IQueryable sources get expression trees a query provider can translate, while other sources get
 * compiled delegates, and any step that reports failure through success makes Enumerate return
 * null.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Linq;
    using System.Linq.Expressions;
    using System;

    public partial class FileListView9 : System.Windows.DependencyObject, IPagedDocument {
        
        public partial class DistinctSelector<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            
            /// <summary>
            /// Orders Source by the nullable long key __1918805074, then layers extra orderings and
            /// a filter on top. For example, with SortAscending true and an in-memory list, the
            /// list goes through Enumerable.OrderBy with a lambda. With an IQueryable it goes
            /// through Queryable.OrderBy with the expression d =&gt; (d as
            /// FileEntry7).__1918805074, which the provider can translate instead of running
            /// locally.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success) {
                System.Collections.Generic.IEnumerable<ItemType> sorted;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter;
                System.Func<ItemType, bool> combinedPredicate;
                System.Linq.Expressions.ParameterExpression lambdaParameter;
                System.Linq.Expressions.ParameterExpression keyParameter;
                System.Func<FileNode, bool> nameMatch = null;
                System.Func<ItemType, bool> combined = null;
                // The state object carries the predicate that BuildPredicate hands back through an
                // out argument, together with this query, so that state.Matches can later be bound
                // as a Func combining both tests.
                FileListView9.DistinctSelector<ItemType>.FilterState state = new FileListView9.DistinctSelector<ItemType>.FilterState();
                state.Owner = this;
                // Starts as true so that a path which skips every step able to fail still reports
                // success.
                success = true;
                if (QueryContext.SortAscending) {
                    // The runtime type decides the form of the key selector: an expression tree
                    // keeps the query composable for its provider, and a delegate is used for
                    // everything else.
                    if (Source is System.Linq.IQueryable<ItemType>) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        // The parameter is named "d" to mirror the delegate branch. The getter is
                        // found by reflection on IFileEntry with public, non-public and instance
                        // binding and an empty parameter list, and Expression.Property accepts
                        // that get accessor as the member.
                        keyParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression key =
                            System.Linq.Expressions.Expression.Property(
                                System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)),
                                typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1918805074", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        // The lambda must be typed Func<ItemType, long?> so that it matches the
                        // TKey of Queryable.OrderBy; any other key type would fail when the
                        // generic call binds.
                        sorted = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<long>>(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<long>>>(key, keyParameter));
                    }
                    else {
                        // Reads the same member through the interface cast. The `as` cast yields
                        // null for an item that is not a FileEntry7.
                        sorted = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<long>>(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).__1918805074);
                    }
                }
                else {
                    // Mirrors the ascending branch with the same key, but uses OrderByDescending
                    // for both the queryable and the in-memory case.
                    if (Source is System.Linq.IQueryable<ItemType>) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        keyParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression key =
                            System.Linq.Expressions.Expression.Property(
                                System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)),
                                typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1918805074", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        sorted = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<long>>(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<long>>>(key, keyParameter));
                    }
                    else {
                        sorted = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<long>>(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).__1918805074);
                    }
                }
                // The primary sort column's sorter may replace `sorted` through ref, for example
                // by chaining further orderings. When it reports failure, Enumerate returns null
                // and success stays false for the caller.
                if (QueryContext.PrimarySortColumn != null) {
                    QueryContext.PrimarySortColumn.Sorter.ApplyChain<ItemType>(ref sorted, out success);
                    if (!success) {
                        return null;
                    }
                }
                // Columns are appended as extra sort keys only when NameFilters is a non-empty
                // array; null or empty skips this block entirely.
                if ((NameFilters != null) && (NameFilters.Length > 0)) {
                    FileNode[] columns = QueryContext.Columns;
                    if (nameMatch == null) {
                        // Matches a column when its Name equals one of the NameFilters strings,
                        // using ordinal string equality through Contains.
                        nameMatch = (FileNode d) => System.Linq.Enumerable.Contains<string>(NameFilters, d.Name);
                    }
                    // Where is lazy, so the columns are tested one by one as the foreach below
                    // walks them.
                    System.Collections.Generic.IEnumerable<FileNode> selected = System.Linq.Enumerable.Where<FileNode>(columns, nameMatch);
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (FileNode column in selected) {
                        // Skips a column that is excluded, or whose direct parent is excluded;
                        // only one level of parent is checked.
                        if (column.IsExcluded || ((column.Parent != null) && column.Parent.IsExcluded)) {
                            continue;
                        }
                        bool alreadySorted = false;
                        // Compares by Name against the context's sorted columns so that a column
                        // already in the ordering is not appended a second time. For example, with
                        // NameFilters {"A","B"} and "A" already sorted, only "B" reaches Append.
                        foreach (FileNode done in sortedColumns) {
                            if (done.Name == column.Name) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted) {
                            AppendResult appendResult;
                            // The appended ordering takes the same direction as the primary key.
                            // appendResult is received but not read, and a failure aborts the
                            // whole enumeration with null.
                            column.Sorter.Append<ItemType>(ref sorted, new System.Nullable<bool>(QueryContext.SortAscending), out appendResult, out success);
                            if (!success) {
                                return null;
                            }
                        }
                    }
                }
                filter = null;
                state.Predicate = null;
                combinedPredicate = null;
                // Reusing the FilterExpression's own parameter lets its body and the
                // BuildPredicate body refer to one ParameterExpression. Two separate parameter
                // instances would leave one body unbound once the bodies are joined with AndAlso.
                if (this.FilterExpression != null) {
                    lambdaParameter = this.FilterExpression.Parameters[0];
                }
                else {
                    // Created lazily on the first call and cached on the instance, so later calls
                    // build filters over the same parameter.
                    if (this.parameter == null) {
                        this.parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    lambdaParameter = this.parameter;
                }
                // BuildPredicate returns the filter in two forms: the expression in `filter` for
                // queryable sources and the delegate in state.Predicate for in-memory ones. A null
                // `filter` is treated below as "no filter from this source".
                this.BuildPredicate(entry, NameFilters, lambdaParameter, out filter, out state.Predicate, out success);
                if (!success) {
                    return null;
                }
                // There are three outcomes. Without a FilterExpression, the BuildPredicate results
                // are used as they are. With both filters, they are ANDed. With only the
                // FilterExpression, that expression and FilterPredicate replace the BuildPredicate
                // results.
                if (this.FilterExpression != null) {
                    if (filter != null) {
                        // AndAlso short-circuits, so the BuildPredicate test runs first and the
                        // instance filter is evaluated only for items that pass it.
                        System.Linq.Expressions.BinaryExpression both = System.Linq.Expressions.Expression.AndAlso(filter.Body, this.FilterExpression.Body);
                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(both, lambdaParameter);
                        if (combined == null) {
                            // state.Matches is the delegate counterpart of the AndAlso above, so
                            // the in-memory path applies the same two tests in the same order.
                            combined = new System.Func<ItemType, bool>(state.Matches);
                        }
                        combinedPredicate = combined;
                    }
                    else {
                        filter = this.FilterExpression;
                        state.Predicate = this.FilterPredicate;
                    }
                }
                if (filter != null) {
                    // If the chained sort is still IQueryable, the expression filter is appended
                    // to the query. Otherwise the delegate is used, with the combined one
                    // preferred. For example, when FilterExpression is set and BuildPredicate
                    // produced a filter, an in-memory source is filtered by state.Matches.
                    sorted = ((sorted is System.Linq.IQueryable<ItemType>) ? System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(sorted), filter) : System.Linq.Enumerable.Where<ItemType>(sorted, ((combinedPredicate != null) ? combinedPredicate : state.Predicate)));
                }
                // Returns null only on the failure paths above. The OrderBy and Where operators
                // applied here defer their work until the caller iterates the result.
                return sorted;
            }
            
            /// <summary>
            /// Reads the same key that Enumerate sorts on, through the concrete FileEntry7 member
            /// instead of the interface; a non-FileEntry7 item makes the `as` cast yield null.
            /// </summary>
            static private System.Nullable<long> SizeKey(ItemType d) {
                return ((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).__1918805074;
            }
            
            /// <summary>
            /// Has the same body as SizeKey; the sort direction lives in the choice of OrderBy or
            /// OrderByDescending, not in the key.
            /// </summary>
            static private System.Nullable<long> SizeKeyDescending(ItemType d) {
                return ((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).__1918805074;
            }
            
            /// <summary>
            /// Performs the same membership test as the nameMatch lambda in Enumerate, as an
            /// instance method.
            /// </summary>
            private bool MatchesName(FileNode d) {
                return this.NameFilters.Contains(d.Name);
            }
            
            /// <summary>
            /// Lets a predicate and its owning query travel together so that Matches can be handed
            /// out as a plain Func&lt;ItemType, bool&gt;.
            /// </summary>
            internal sealed class FilterState {
                
                public System.Func<ItemType, bool> Predicate;
                
                public FileListView9.DistinctSelector<ItemType> Owner;
                
                public bool Matches(ItemType d) {
                    // Requires both Predicate and Owner.FilterPredicate to be set. The && means
                    // FilterPredicate runs only for items that Predicate accepts.
                    return (this.Predicate(d) && this.Owner.FilterPredicate(d));
                }
            }
        }
        
        /// <summary>
        /// Runs the same pipeline as DistinctSelector, but orders by the nullable DateTime key
        /// _380215588 and stores its own NameFilters.
        /// </summary>
        public class CreatedOrderedQuery<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            
            static private System.Func<ItemType, System.Nullable<System.DateTime>> createdKeySelector;
            
            static private System.Func<ItemType, System.Nullable<System.DateTime>> createdKeySelectorDescending;
            
            /// <summary>
            /// A null or empty array turns off the appending of name-filtered columns in Enumerate.
            /// </summary>
            protected string[] NameFilters = null;
            
            /// <summary>
            /// Stores the caller's array reference, so later changes to that array show up in this
            /// query.
            /// </summary>
            public CreatedOrderedQuery(string[] nameFilters) {
                this.NameFilters = nameFilters;
            }
            
            /// <summary>
            /// Only NameFilters and ParameterExpr are set on the copy here, and the copy shares the
            /// same NameFilters array as the original.
            /// </summary>
            public override IQueryCopy Clone() {
                FileListView9.CreatedOrderedQuery<ItemType> copy = new FileListView9.CreatedOrderedQuery<ItemType>(this.NameFilters);
                copy.ParameterExpr = this.ParameterExpr;
                return copy;
            }
            
            /// <summary>
            /// Follows the same steps as DistinctSelector.Enumerate: primary key order, then the
            /// primary column chain, then the appended name columns, then the merged filter. Only
            /// the key member and its DateTime? type differ.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success) {
                System.Collections.Generic.IEnumerable<ItemType> sorted;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter;
                System.Func<ItemType, bool> combinedPredicate;
                System.Linq.Expressions.ParameterExpression lambdaParameter;
                System.Linq.Expressions.ParameterExpression keyParameter;
                System.Func<FileNode, bool> nameMatch = null;
                System.Func<ItemType, bool> combined = null;
                // Holds the BuildPredicate delegate and this query, so that state.Matches can
                // apply both tests as one Func.
                FileListView9.CreatedOrderedQuery<ItemType>.CreatedFilterState state = new FileListView9.CreatedOrderedQuery<ItemType>.CreatedFilterState();
                state.Owner = this;
                success = true;
                if (QueryContext.SortAscending) {
                    if (Source is System.Linq.IQueryable<ItemType>) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        // Builds d => (d as FileEntry7)._380215588 through the reflected getter on
                        // IFileEntry, which keeps the ordering translatable for the provider.
                        keyParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression key =
                            System.Linq.Expressions.Expression.Property(
                                System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)),
                                typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__380215588", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        // With the default comparer for Nullable<DateTime>, the in-memory ordering
                        // puts null keys before any value when ascending. A provider decides null
                        // placement itself on the queryable path.
                        sorted = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<System.DateTime>>(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(key, keyParameter));
                    }
                    else {
                        // Falls back to a compiled lambda reading the same key when Source is not
                        // IQueryable.
                        sorted = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<System.DateTime>>(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7))._380215588);
                    }
                }
                else {
                    // Boxing to object does not change the outcome; this is the same IQueryable
                    // test as in the ascending branch.
                    if ((object)Source is System.Linq.IQueryable<ItemType>) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        keyParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression key =
                            System.Linq.Expressions.Expression.Property(
                                System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)),
                                typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__380215588", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        // Descending order over the same DateTime? key, so null keys come last on
                        // the in-memory path.
                        sorted = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<System.DateTime>>(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(key, keyParameter));
                    }
                    else {
                        sorted = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<System.DateTime>>(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7))._380215588);
                    }
                }
                if (QueryContext.PrimarySortColumn != null) {
                    // A failed chain from the primary column ends the enumeration with null before
                    // any filtering is built.
                    QueryContext.PrimarySortColumn.Sorter.ApplyChain<ItemType>(ref sorted, out success);
                    if (!success) {
                        return null;
                    }
                }
                if ((NameFilters != null) && (NameFilters.Length > 0)) {
                    FileNode[] columns = QueryContext.Columns;
                    if (nameMatch == null) {
                        nameMatch = (FileNode d) => System.Linq.Enumerable.Contains<string>(NameFilters, d.Name);
                    }
                    System.Collections.Generic.IEnumerable<FileNode> selected = System.Linq.Enumerable.Where<FileNode>(columns, nameMatch);
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (FileNode column in selected) {
                        // A column is skipped when it or its direct parent is excluded.
                        if (column.IsExcluded || ((column.Parent != null) && column.Parent.IsExcluded)) {
                            continue;
                        }
                        bool alreadySorted = false;
                        // Prevents a column that is already in SortedColumns from being ordered
                        // twice; names are compared with ordinal equality.
                        foreach (FileNode done in sortedColumns) {
                            if (done.Name == column.Name) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted) {
                            AppendResult appendResult;
                            // The ordering is appended in the same direction as the primary key,
                            // and appendResult is not read afterwards.
                            column.Sorter.Append<ItemType>(ref sorted, new System.Nullable<bool>(QueryContext.SortAscending), out appendResult, out success);
                            if (!success) {
                                return null;
                            }
                        }
                    }
                }
                filter = null;
                state.Predicate = null;
                combinedPredicate = null;
                if (this.FilterExpression != null) {
                    // The FilterExpression's parameter is shared so that ANDing both bodies yields
                    // one well-formed lambda.
                    lambdaParameter = this.FilterExpression.Parameters[0];
                }
                else {
                    if (this.parameter == null) {
                        this.parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    lambdaParameter = this.parameter;
                }
                // Fills `filter` and state.Predicate from the entry and NameFilters; failure ends
                // the enumeration with null.
                this.BuildPredicate(entry, NameFilters, lambdaParameter, out filter, out state.Predicate, out success);
                if (!success) {
                    return null;
                }
                if (this.FilterExpression != null) {
                    if (filter != null) {
                        // The BuildPredicate body comes first, so the instance filter runs only
                        // for items that already passed it.
                        System.Linq.Expressions.BinaryExpression both = System.Linq.Expressions.Expression.AndAlso(filter.Body, this.FilterExpression.Body);
                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(both, lambdaParameter);
                        if (combined == null) {
                            combined = new System.Func<ItemType, bool>(state.Matches);
                        }
                        combinedPredicate = combined;
                    }
                    else {
                        filter = this.FilterExpression;
                        // With no filter from BuildPredicate, the instance's own expression and
                        // delegate are used in their place.
                        state.Predicate = this.FilterPredicate;
                    }
                }
                if (filter != null) {
                    // The expression form is used while the sequence is still IQueryable, and the
                    // delegate form once it has become a plain enumerable.
                    sorted = ((sorted is System.Linq.IQueryable<ItemType>) ? System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(sorted), filter) : System.Linq.Enumerable.Where<ItemType>(sorted, ((combinedPredicate != null) ? combinedPredicate : state.Predicate)));
                }
                return sorted;
            }
            
            static private System.Nullable<System.DateTime> CreatedKey(ItemType d) {
                // Reads the key used for ordering in Enumerate; an item that is not a FileEntry7
                // gives null.
                return ((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)._380215588;
            }
            
            static private System.Nullable<System.DateTime> CreatedKeyDescending(ItemType d) {
                // Identical to CreatedKey; the direction is chosen by the ordering call, not by
                // the key selector.
                return ((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)._380215588;
            }
            
            private bool MatchesName(FileNode d) {
                // The same name test as the lambda used to select columns in Enumerate.
                return this.NameFilters.Contains(d.Name);
            }
            
            /// <summary>
            /// Pairs the BuildPredicate delegate with its query so that Matches can test both.
            /// </summary>
            internal sealed class CreatedFilterState {
                
                public System.Func<ItemType, bool> Predicate;
                
                public FileListView9.CreatedOrderedQuery<ItemType> Owner;
                
                public bool Matches(ItemType d) {
                    // Short-circuits: FilterPredicate is evaluated only when Predicate returns
                    // true, and both must be non-null when called.
                    return (this.Predicate(d) && this.Owner.FilterPredicate(d));
                }
            }
        }
        
        /// <summary>
        /// Runs the same pipeline again, ordering by the nullable DateTime key _1879829469 and
        /// keeping its own NameFilters.
        /// </summary>
        public class CountSelector<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            
            static private System.Func<ItemType, System.Nullable<System.DateTime>> modifiedKeySelector;
            
            static private System.Func<ItemType, System.Nullable<System.DateTime>> modifiedKeySelectorDescending;
            
            /// <summary>
            /// Null by default; in Enumerate, null or empty means no name-filtered columns are
            /// appended.
            /// </summary>
            protected string[] NameFilters = null;
            
            /// <summary>
            /// Keeps a reference to the given array rather than a copy.
            /// </summary>
            public CountSelector(string[] nameFilters) {
                this.NameFilters = nameFilters;
            }
            
            /// <summary>
            /// Shares NameFilters and ParameterExpr with the copy; nothing else is assigned here.
            /// </summary>
            public override IQueryCopy Clone() {
                FileListView9.CountSelector<ItemType> copy = new FileListView9.CountSelector<ItemType>(this.NameFilters);
                copy.ParameterExpr = this.ParameterExpr;
                return copy;
            }
            
            /// <summary>
            /// Orders by _1879829469, then runs the same chaining, column appending and filter
            /// merging as the other queries, returning null whenever a step reports failure.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success) {
                System.Collections.Generic.IEnumerable<ItemType> sorted;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter;
                System.Func<ItemType, bool> combinedPredicate;
                System.Linq.Expressions.ParameterExpression lambdaParameter;
                System.Linq.Expressions.ParameterExpression keyParameter;
                System.Func<FileNode, bool> nameMatch = null;
                System.Func<ItemType, bool> combined = null;
                // Collects the delegate that BuildPredicate writes through its out argument, so
                // that Matches can combine it with FilterPredicate.
                FileListView9.CountSelector<ItemType>.ModifiedFilterState state = new FileListView9.CountSelector<ItemType>.ModifiedFilterState();
                state.Owner = this;
                success = true;
                if (QueryContext.SortAscending) {
                    if (Source is System.Linq.IQueryable<ItemType>) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        // Builds an expression tree over the reflected getter so that a query
                        // provider can order by _1879829469 on its side.
                        keyParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression key =
                            System.Linq.Expressions.Expression.Property(
                                System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)),
                                typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1879829469", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        sorted = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<System.DateTime>>(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(key, keyParameter));
                    }
                    else {
                        // In-memory ordering; null keys sort first in ascending order under the
                        // default comparer.
                        sorted = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<System.DateTime>>(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7))._1879829469);
                    }
                }
                else {
                    if ((object)Source is System.Linq.IQueryable<ItemType>) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        keyParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression key =
                            System.Linq.Expressions.Expression.Property(
                                System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)),
                                typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1879829469", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        // Descending variant of the queryable ordering; the key expression is
                        // built the same way as above.
                        sorted = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<System.DateTime>>(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(key, keyParameter));
                    }
                    else {
                        sorted = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<System.DateTime>>(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7))._1879829469);
                    }
                }
                if (QueryContext.PrimarySortColumn != null) {
                    // Lets the primary sort column extend the ordering; its failure ends Enumerate
                    // with null.
                    QueryContext.PrimarySortColumn.Sorter.ApplyChain<ItemType>(ref sorted, out success);
                    if (!success) {
                        return null;
                    }
                }
                if ((NameFilters != null) && (NameFilters.Length > 0)) {
                    FileNode[] columns = QueryContext.Columns;
                    if (nameMatch == null) {
                        nameMatch = (FileNode d) => System.Linq.Enumerable.Contains<string>(NameFilters, d.Name);
                    }
                    // Picks the context columns whose Name appears in NameFilters; this is
                    // evaluated lazily by the foreach below.
                    System.Collections.Generic.IEnumerable<FileNode> selected = System.Linq.Enumerable.Where<FileNode>(columns, nameMatch);
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (FileNode column in selected) {
                        if (column.IsExcluded || ((column.Parent != null) && column.Parent.IsExcluded)) {
                            continue;
                        }
                        bool alreadySorted = false;
                        // Checks the candidate against the columns already sorted so that each
                        // column is ordered at most once.
                        foreach (FileNode done in sortedColumns) {
                            if (done.Name == column.Name) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted) {
                            AppendResult appendResult;
                            // Appends the column's ordering in the primary direction; a failure
                            // returns null.
                            column.Sorter.Append<ItemType>(ref sorted, new System.Nullable<bool>(QueryContext.SortAscending), out appendResult, out success);
                            if (!success) {
                                return null;
                            }
                        }
                    }
                }
                filter = null;
                state.Predicate = null;
                combinedPredicate = null;
                if (this.FilterExpression != null) {
                    lambdaParameter = this.FilterExpression.Parameters[0];
                }
                else {
                    if (this.parameter == null) {
                        // Cached on the instance so that repeated calls reuse one parameter
                        // expression.
                        this.parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    lambdaParameter = this.parameter;
                }
                // Gets the filter as both an expression and a delegate, so that either source kind
                // can be filtered.
                this.BuildPredicate(entry, NameFilters, lambdaParameter, out filter, out state.Predicate, out success);
                if (!success) {
                    return null;
                }
                if (this.FilterExpression != null) {
                    if (filter != null) {
                        // Joins the two bodies over the shared parameter; the BuildPredicate test
                        // is evaluated first.
                        System.Linq.Expressions.BinaryExpression both = System.Linq.Expressions.Expression.AndAlso(filter.Body, this.FilterExpression.Body);
                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(both, lambdaParameter);
                        if (combined == null) {
                            // The delegate twin of the AndAlso expression, used when the sequence
                            // is no longer IQueryable.
                            combined = new System.Func<ItemType, bool>(state.Matches);
                        }
                        combinedPredicate = combined;
                    }
                    else {
                        filter = this.FilterExpression;
                        state.Predicate = this.FilterPredicate;
                    }
                }
                if (filter != null) {
                    // A queryable sort takes the expression filter; an enumerable one takes the
                    // combined delegate when there is one, otherwise state.Predicate.
                    sorted = ((sorted is System.Linq.IQueryable<ItemType>) ? System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(sorted), filter) : System.Linq.Enumerable.Where<ItemType>(sorted, ((combinedPredicate != null) ? combinedPredicate : state.Predicate)));
                }
                return sorted;
            }
            
            static private System.Nullable<System.DateTime> ModifiedKey(ItemType d) {
                // Reads _1879829469 from FileEntry7; the `as` cast yields null for other item
                // types.
                return ((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)._1879829469;
            }
            
            static private System.Nullable<System.DateTime> ModifiedKeyDescending(ItemType d) {
                // Same body as ModifiedKey; the direction comes from the ordering call alone.
                return ((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)._1879829469;
            }
            
            private bool MatchesName(FileNode d) {
                // Tests whether the column's Name is one of the NameFilters strings.
                return this.NameFilters.Contains(d.Name);
            }
            
            /// <summary>
            /// Carries the predicate and the owning query so that Matches can be bound as one
            /// delegate.
            /// </summary>
            internal sealed class ModifiedFilterState {
                
                public System.Func<ItemType, bool> Predicate;
                
                public FileListView9.CountSelector<ItemType> Owner;
                
                public bool Matches(ItemType d) {
                    // Both Predicate and Owner.FilterPredicate must be set; the second runs only
                    // when the first passes.
                    return (this.Predicate(d) && this.Owner.FilterPredicate(d));
                }
            }
        }
        
        public partial class KeyedQuery<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            
            static private System.Func<ItemType, ItemType> KeySelector;
            
            static private System.Func<ItemType, ItemType> KeySelectorDescending;
            
            /// <summary>
            /// Returns a fixed string literal, independent of Columns or any other instance state.
            /// </summary>
            public override string FilterLabel {
                get {
                    return "__2034749623";
                }
            }
            
            /// <summary>
            /// Null by default; set only through the constructor here.
            /// </summary>
            protected FileNode[] Columns = null;
            
            /// <summary>
            /// Stores the given array reference as it is; no copy is made.
            /// </summary>
            public KeyedQuery(FileNode[] columns) {
                this.Columns = columns;
            }
            
            /// <summary>
            /// The copy shares the same Columns array and ParameterExpr as the original.
            /// </summary>
            public override IQueryCopy Clone() {
                FileListView9.KeyedQuery<ItemType> copy = new FileListView9.KeyedQuery<ItemType>(this.Columns);
                copy.ParameterExpr = this.ParameterExpr;
                return copy;
            }
        }
    }
}
