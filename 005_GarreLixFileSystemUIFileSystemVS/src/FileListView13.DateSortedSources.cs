/*
 * Builds ordered and filtered item sequences for a paged file list. Each query class sorts its
 * Source by one nullable key, ascending or descending according to QueryContext._566407612. It
 * then lets QueryContext._909329986 and the FileNodes matching SelectedNames append to the
 * sequence, and finally narrows it with a filter built from filterEntry and an optional stored
 * expression. Queryable sources get expression trees that a provider can translate; other sources
 * get in-memory delegates. Every stage reports through the succeeded out parameter, and ApplyQuery
 * returns null as soon as one stage fails. A state object created per call carries the filter
 * predicate and the owning query, so the combined lambda and Matches can reach both.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    
    
    #region Dattabase
    
    public partial class FileListView13 : System.Windows.DependencyObject, IPagedDocument {
        #region Inner data model filters
        
        public partial class LimitQuery<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            
            /// <summary>
            /// Produces this query's items in four stages: sort, context append, per-node append,
            /// then filter. Succeeded starts true and each delegated step overwrites it. A false
            /// value returns null at once, so callers must test succeeded before touching the
            /// result. OrderBy and Where are deferred operators, so the sorting and filtering they
            /// add run only when the returned sequence is enumerated.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> ApplyQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry filterEntry, out bool succeeded) {
                System.Collections.Generic.IEnumerable<ItemType> items;
                System.Collections.Generic.IEnumerable<FileNode> matchedNodes;
                
                FileNode[] appliedNodes;
                
                bool alreadyApplied;
                
                AppendResult appendResult;
                
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr;
                
                System.Func<ItemType, bool> combinedPredicate;
                
                System.Linq.Expressions.ParameterExpression parameter;
                
                // Both matchers start null and are built on first use within this call; the
                // lambdas capture SelectedNames and state.
                System.Func<FileNode, bool> nameMatcher = null;
                
                System.Func<ItemType, bool> combinedMatcher = null;
                
                // Created for each call, so the predicate stored below belongs to this call only;
                // Owner lets the combined lambda call back into this query.
                FileListView13.LimitQuery<ItemType>.SizeFilterState state = new FileListView13.LimitQuery<ItemType>.SizeFilterState();
                state.Owner = this;
                succeeded = true;
                // A value of true sorts ascending; anything else sorts descending. In memory the
                // default comparer ranks a null key below every value, so keys 5, null, 3 come out
                // as null, 3, 5 here.
                if ((QueryContext._566407612 == true)) {
                    // A queryable source gets an expression-tree key selector that its provider
                    // can translate; any other source is sorted in memory with a delegate.
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // Builds d => (d as FileEntry4).<property> from the parameterless getter
                        // get___1918805074 declared on IFileEntry, searching public and non-public
                        // instance methods. Expression.Property accepts a getter MethodInfo in
                        // place of a property.
                        System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1918805074", (System.Reflection.BindingFlags.Public 
                                        | (System.Reflection.BindingFlags.NonPublic 
                                        | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = param;
                        // The lambda's result type is long?, which must match the getter's return
                        // type, or Expression.Lambda throws.
                        items = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<long>>>(member, parameters));
                    }
                    else {
                        // In-memory form of the same key, read through the IFileEntry interface
                        // after the FileEntry4 cast.
                        items = System.Linq.Enumerable.OrderBy(Source, ((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4))).__1918805074));
                    }
                }
                else {
                    // Same key as the ascending branch, largest first. In memory, keys 5, null, 3
                    // come out as 5, 3, null, so null keys go last here.
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1918805074", (System.Reflection.BindingFlags.Public 
                                        | (System.Reflection.BindingFlags.NonPublic 
                                        | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = param;
                        items = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<long>>>(member, parameters));
                    }
                    else {
                        items = System.Linq.Enumerable.OrderByDescending(Source, ((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4))).__1918805074));
                    }
                }
                // When present, _909329986._377027632 may replace the sorted sequence through the
                // ref parameter, and its succeeded replaces the initial true.
                if ((QueryContext._909329986 != null)) {
                    QueryContext._909329986._377027632.__1968430632(ref items, out succeeded);
                    if ((succeeded == false)) {
                        return null;
                    }
                }
                // A null SelectedNames and an empty one both skip the named-node appends.
                if (((SelectedNames == null) 
                            == false)) {
                    if ((SelectedNames.Length > 0)) {
                        FileNode[] nodes = QueryContext._976691184;

                        if ((nameMatcher == null)) {
                            nameMatcher = ((FileNode d) => System.Linq.Enumerable.Contains(SelectedNames, d.Name));
                        }

                        // Keeps the context's nodes whose Name appears in SelectedNames, using
                        // default string equality, which is ordinal and case-sensitive. Example:
                        // names {"a","b"} against nodes a, c, b yields a then b, in node order. A
                        // name repeated in SelectedNames does not repeat a node.
                        matchedNodes = System.Linq.Enumerable.Where(nodes, nameMatcher);
                        appliedNodes = QueryContext.__1125584296;
                        foreach (FileNode node in matchedNodes) {
                            // Skips a node whose own _213761316 is set, or whose _426120368 exists
                            // and has _213761316 set; only that one level of _426120368 is
                            // checked.
                            if ((node._213761316 
                                        || (((node._426120368 == null) 
                                        == false) 
                                        && (node._426120368._213761316 == true)))) {
                                continue;
                            }
                            // Linear name scan against QueryContext.__1125584296. Example: applied
                            // {"a"} with matched a and b appends only b. For n matched and m
                            // applied nodes this costs n×m comparisons.
                            alreadyApplied = false;
                            foreach (FileNode applied in appliedNodes) {
                                if ((applied.Name == node.Name)) {
                                    alreadyApplied = true;
                                    break;
                                }
                            }
                            if ((alreadyApplied == false)) {
                                // The node appends to items through ref and receives the same
                                // direction flag used for sorting, wrapped as a nullable bool. A
                                // false succeeded aborts the whole call with null, even after
                                // earlier nodes have appended.
                                node._377027632.Append(ref items, new System.Nullable<bool>(QueryContext._566407612), out appendResult, out succeeded);
                                if ((succeeded == false)) {
                                    return null;
                                }
                            }
                        }
                    }
                }
                // Starts the filter stage with no expression, no predicate and no combined
                // delegate, so later checks see only what this call produced.
                filterExpr = null;
                state.Predicate = null;
                combinedPredicate = null;
                // Takes the parameter of the stored expression __1510851633 when it exists, so the
                // generated body and the stored body refer to one ParameterExpression. AndAlso
                // below merges the bodies without rebinding, and a body that used a different
                // parameter object would be left unbound in the new lambda.
                if ((__1510851633 != null)) {
                    parameter = __1510851633.Parameters[0];
                }
                else {
                    // Without a stored expression, a parameter named d is created once, cached in
                    // _1860837233, and reused on later calls.
                    if ((_1860837233 == null)) {
                        _1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }

                    parameter = _1860837233;
                }
                // _147161953 returns the filter for filterEntry and SelectedNames in two forms: an
                // expression over parameter, and a delegate written straight into state.Predicate.
                // A null filterExpr means no generated filter.
                _147161953(filterEntry, SelectedNames, parameter, out filterExpr, out state.Predicate, out succeeded);
                if ((succeeded == false)) {
                    return null;
                }
                // With a stored expression, a generated filter is combined with it as
                // generated-then-stored under short-circuit AndAlso. Without a generated filter,
                // the stored pair is used alone.
                if ((__1510851633 != null)) {
                    if ((filterExpr != null)) {
                        System.Linq.Expressions.BinaryExpression andExpr = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, __1510851633.Body);
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = parameter;
                        filterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(andExpr, parameters);

                        if ((combinedMatcher == null)) {
                            // Delegate twin of the combined expression. It reads state.Predicate
                            // when it runs, not when it is built.
                            combinedMatcher = ((ItemType d) => (state.Predicate(d) && state.Owner.__1488656347(d)));
                        }

                        combinedPredicate = combinedMatcher;
                    }
                    else {
                        // The stored expression and its delegate __1488656347 take over, replacing
                        // the delegate _147161953 wrote into state.Predicate.
                        filterExpr = __1510851633;
                        state.Predicate = __1488656347;
                    }
                }
                // With no filter expression, items is returned sorted and appended but unfiltered.
                // The queryable check is made on items after the append steps, so an append that
                // returned a plain enumerable moves the filter onto the delegate path.
                if ((filterExpr != null)) {
                    if ((items is System.Linq.IQueryable<ItemType>)) {
                        items = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(items), filterExpr);
                    }
                    else {
                        // Uses the combined delegate when both filters apply and state.Predicate
                        // otherwise, mirroring the expression chosen above.
                        items = System.Linq.Enumerable.Where(items, ((combinedPredicate == null) 
                                        ? state.Predicate
                                        : combinedPredicate));
                    }
                }
                return items;
            }

            /// <summary>
            /// Closure holder for one ApplyQuery call: the active predicate and the query that owns
            /// the stored delegate __1488656347.
            /// </summary>
            internal sealed class SizeFilterState {
                
                public System.Func<ItemType, bool> Predicate;
                
                public FileListView13.LimitQuery<ItemType> Owner;
                
                public SizeFilterState() {
                }

                /// <summary>
                /// Same test as the combined lambda. Predicate and Owner must both be set, and
                /// __1488656347 runs only for items that Predicate accepts.
                /// </summary>
                public bool Matches(ItemType d) {
                    return (Predicate(d) && Owner.__1488656347(d));
                }
            }
        }
        
        /// <summary>
        /// Same pipeline as LimitQuery, sorted by the nullable DateTime key exposed by
        /// get__380215588. A null SelectedNames from the constructor disables the named-node
        /// appends.
        /// </summary>
        public class DateModifiedSortedSource<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            
            /// <summary>
            /// Held by reference; Clone hands the same array to the copy.
            /// </summary>
            protected string[] SelectedNames = null;
            
            public DateModifiedSortedSource(string[] names) {
                SelectedNames = names;
            }

            /// <summary>
            /// The copy keeps this SelectedNames array (shared, not duplicated) and the value of
            /// __1768156952.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView13.DateModifiedSortedSource<ItemType>(this.SelectedNames) {
                    __1768156952 = this.__1768156952
                };
            }
            
            /// <summary>
            /// Follows the LimitQuery.ApplyQuery stages step for step; only the sort key and its
            /// type differ.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> ApplyQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry filterEntry, out bool succeeded) {
                System.Collections.Generic.IEnumerable<ItemType> items;
                System.Collections.Generic.IEnumerable<FileNode> matchedNodes;
                
                FileNode[] appliedNodes;
                
                bool alreadyApplied;
                
                AppendResult appendResult;
                
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr;
                
                System.Func<ItemType, bool> combinedPredicate;
                
                System.Linq.Expressions.ParameterExpression parameter;
                
                System.Func<FileNode, bool> nameMatcher = null;
                
                System.Func<ItemType, bool> combinedMatcher = null;
                
                FileListView13.DateModifiedSortedSource<ItemType>.DateModifiedFilterState state = new FileListView13.DateModifiedSortedSource<ItemType>.DateModifiedFilterState();
                state.Owner = this;
                succeeded = true;
                // True gives oldest-first; other values give newest-first. In memory, entries with
                // a null DateTime key sort first in this ascending branch.
                if ((QueryContext._566407612 == true)) {
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // Resolves get__380215588 on IFileEntry, including non-public instance
                        // getters, and reads it on the FileEntry4 view of the parameter.
                        System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__380215588", (System.Reflection.BindingFlags.Public 
                                        | (System.Reflection.BindingFlags.NonPublic 
                                        | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = param;
                        // The DateTime? result type must match what get__380215588 returns, or
                        // building the lambda throws.
                        items = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(member, parameters));
                    }
                    else {
                        // Delegate form of the date key for sources that are not queryable.
                        items = System.Linq.Enumerable.OrderBy(Source, ((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)))._380215588));
                    }
                }
                else {
                    // Newest-first ordering; in memory, null dates end up last.
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__380215588", (System.Reflection.BindingFlags.Public 
                                        | (System.Reflection.BindingFlags.NonPublic 
                                        | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = param;
                        items = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(member, parameters));
                    }
                    else {
                        items = System.Linq.Enumerable.OrderByDescending(Source, ((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)))._380215588));
                    }
                }
                // Context append runs after sorting, so whatever it adds is not reordered by the
                // date key.
                if ((QueryContext._909329986 != null)) {
                    QueryContext._909329986._377027632.__1968430632(ref items, out succeeded);
                    if ((succeeded == false)) {
                        return null;
                    }
                }
                if (((SelectedNames == null) 
                            == false)) {
                    // Only a non-empty name list reaches the node lookup.
                    if ((SelectedNames.Length > 0)) {
                        FileNode[] nodes = QueryContext._976691184;

                        if ((nameMatcher == null)) {
                            nameMatcher = ((FileNode d) => System.Linq.Enumerable.Contains(SelectedNames, d.Name));
                        }

                        matchedNodes = System.Linq.Enumerable.Where(nodes, nameMatcher);
                        appliedNodes = QueryContext.__1125584296;
                        foreach (FileNode node in matchedNodes) {
                            // Hidden by the same two flags as in LimitQuery: the node's own
                            // _213761316, or that of its _426120368.
                            if ((node._213761316 
                                        || (((node._426120368 == null) 
                                        == false) 
                                        && (node._426120368._213761316 == true)))) {
                                continue;
                            }
                            alreadyApplied = false;
                            // Names already present in QueryContext.__1125584296 are matched
                            // exactly, so "A" and "a" count as different nodes.
                            foreach (FileNode applied in appliedNodes) {
                                if ((applied.Name == node.Name)) {
                                    alreadyApplied = true;
                                    break;
                                }
                            }
                            if ((alreadyApplied == false)) {
                                // Each qualifying node may append; the first failure discards the
                                // sequence built so far and returns null.
                                node._377027632.Append(ref items, new System.Nullable<bool>(QueryContext._566407612), out appendResult, out succeeded);
                                if ((succeeded == false)) {
                                    return null;
                                }
                            }
                        }
                    }
                }
                filterExpr = null;
                state.Predicate = null;
                combinedPredicate = null;
                // Parameter choice keeps the generated and stored filter bodies on one shared
                // parameter.
                if ((__1510851633 != null)) {
                    parameter = __1510851633.Parameters[0];
                }
                else {
                    if ((_1860837233 == null)) {
                        _1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }

                    parameter = _1860837233;
                }
                // The generated filter may depend on SelectedNames as well as filterEntry.
                _147161953(filterEntry, SelectedNames, parameter, out filterExpr, out state.Predicate, out succeeded);
                if ((succeeded == false)) {
                    return null;
                }
                // The stored expression always applies when present, either on its own or ANDed
                // after the generated filter.
                if ((__1510851633 != null)) {
                    if ((filterExpr != null)) {
                        System.Linq.Expressions.BinaryExpression andExpr = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, __1510851633.Body);
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = parameter;
                        filterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(andExpr, parameters);

                        if ((combinedMatcher == null)) {
                            combinedMatcher = ((ItemType d) => (state.Predicate(d) && state.Owner.__1488656347(d)));
                        }

                        combinedPredicate = combinedMatcher;
                    }
                    else {
                        filterExpr = __1510851633;
                        state.Predicate = __1488656347;
                    }
                }
                if ((filterExpr != null)) {
                    // A sequence that is still queryable after the appends receives the
                    // expression; otherwise the matching delegate is used.
                    if ((items is System.Linq.IQueryable<ItemType>)) {
                        items = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(items), filterExpr);
                    }
                    else {
                        items = System.Linq.Enumerable.Where(items, ((combinedPredicate == null) 
                                        ? state.Predicate
                                        : combinedPredicate));
                    }
                }
                // The result may be null only when succeeded is false.
                return items;
            }

            /// <summary>
            /// Per-call holder like SizeFilterState, but typed for DateModifiedSortedSource.
            /// </summary>
            internal sealed class DateModifiedFilterState {
                
                public System.Func<ItemType, bool> Predicate;
                
                public FileListView13.DateModifiedSortedSource<ItemType> Owner;
                
                public DateModifiedFilterState() {
                }

                /// <summary>
                /// Short-circuits: the owner's __1488656347 is never evaluated for items that
                /// Predicate rejects.
                /// </summary>
                public bool Matches(ItemType d) {
                    return (Predicate(d) && Owner.__1488656347(d));
                }
            }
        }
        
        /// <summary>
        /// Same pipeline again, sorted by the nullable DateTime key exposed by get__1879829469.
        /// </summary>
        public class DateCreatedSortedSource<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            
            /// <summary>
            /// Stays null or empty to skip the named-node appends.
            /// </summary>
            protected string[] SelectedNames = null;
            
            public DateCreatedSortedSource(string[] names) {
                SelectedNames = names;
            }

            /// <summary>
            /// Clone passes the same names array and copies __1768156952, so changing the array's
            /// elements affects both instances.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView13.DateCreatedSortedSource<ItemType>(this.SelectedNames) {
                    __1768156952 = this.__1768156952
                };
            }
            
            /// <summary>
            /// Mirrors DateModifiedSortedSource.ApplyQuery, with get__1879829469 as the key.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> ApplyQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry filterEntry, out bool succeeded) {
                System.Collections.Generic.IEnumerable<ItemType> items;
                System.Collections.Generic.IEnumerable<FileNode> matchedNodes;
                
                FileNode[] appliedNodes;
                
                bool alreadyApplied;
                
                AppendResult appendResult;
                
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr;
                
                System.Func<ItemType, bool> combinedPredicate;
                
                System.Linq.Expressions.ParameterExpression parameter;
                
                System.Func<FileNode, bool> nameMatcher = null;
                
                System.Func<ItemType, bool> combinedMatcher = null;
                
                FileListView13.DateCreatedSortedSource<ItemType>.DateCreatedFilterState state = new FileListView13.DateCreatedSortedSource<ItemType>.DateCreatedFilterState();
                state.Owner = this;
                succeeded = true;
                // True sorts the date key ascending; otherwise descending.
                if ((QueryContext._566407612 == true)) {
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // Key getter get__1879829469 on IFileEntry, applied after the FileEntry4
                        // TypeAs conversion.
                        System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1879829469", (System.Reflection.BindingFlags.Public 
                                        | (System.Reflection.BindingFlags.NonPublic 
                                        | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = param;
                        // Expression.Lambda requires the getter to return DateTime?.
                        items = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(member, parameters));
                    }
                    else {
                        // In-memory path used when Source is not queryable.
                        items = System.Linq.Enumerable.OrderBy(Source, ((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)))._1879829469));
                    }
                }
                else {
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1879829469", (System.Reflection.BindingFlags.Public 
                                        | (System.Reflection.BindingFlags.NonPublic 
                                        | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = param;
                        // Queryable descending sort; where nulls land is up to the provider.
                        items = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(member, parameters));
                    }
                    else {
                        // In memory, null dates sort after every real date in this branch.
                        items = System.Linq.Enumerable.OrderByDescending(Source, ((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)))._1879829469));
                    }
                }
                // Context append comes before node appends, so nodes append to the sequence as the
                // context left it.
                if ((QueryContext._909329986 != null)) {
                    QueryContext._909329986._377027632.__1968430632(ref items, out succeeded);
                    if ((succeeded == false)) {
                        return null;
                    }
                }
                if (((SelectedNames == null) 
                            == false)) {
                    if ((SelectedNames.Length > 0)) {
                        // Candidates come from QueryContext._976691184; a node listed twice there
                        // can match and append twice.
                        FileNode[] nodes = QueryContext._976691184;

                        if ((nameMatcher == null)) {
                            nameMatcher = ((FileNode d) => System.Linq.Enumerable.Contains(SelectedNames, d.Name));
                        }

                        matchedNodes = System.Linq.Enumerable.Where(nodes, nameMatcher);
                        appliedNodes = QueryContext.__1125584296;
                        foreach (FileNode node in matchedNodes) {
                            // Flagged nodes, or nodes whose _426120368 is flagged, are skipped
                            // before the applied-name scan.
                            if ((node._213761316 
                                        || (((node._426120368 == null) 
                                        == false) 
                                        && (node._426120368._213761316 == true)))) {
                                continue;
                            }
                            alreadyApplied = false;
                            foreach (FileNode applied in appliedNodes) {
                                if ((applied.Name == node.Name)) {
                                    alreadyApplied = true;
                                    break;
                                }
                            }
                            if ((alreadyApplied == false)) {
                                // Append may replace items through ref; later nodes and the filter
                                // then see the replaced sequence.
                                node._377027632.Append(ref items, new System.Nullable<bool>(QueryContext._566407612), out appendResult, out succeeded);
                                if ((succeeded == false)) {
                                    return null;
                                }
                            }
                        }
                    }
                }
                filterExpr = null;
                state.Predicate = null;
                combinedPredicate = null;
                // Reuses the stored expression's parameter, or creates and caches one named d in
                // _1860837233.
                if ((__1510851633 != null)) {
                    parameter = __1510851633.Parameters[0];
                }
                else {
                    if ((_1860837233 == null)) {
                        _1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }

                    parameter = _1860837233;
                }
                // The delegate output goes straight into state.Predicate, which the lambdas below
                // read when they run.
                _147161953(filterEntry, SelectedNames, parameter, out filterExpr, out state.Predicate, out succeeded);
                if ((succeeded == false)) {
                    return null;
                }
                // Combining keeps the expression and delegate paths equivalent: both test the
                // generated filter first, then the stored one.
                if ((__1510851633 != null)) {
                    if ((filterExpr != null)) {
                        System.Linq.Expressions.BinaryExpression andExpr = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, __1510851633.Body);
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = parameter;
                        filterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(andExpr, parameters);

                        if ((combinedMatcher == null)) {
                            combinedMatcher = ((ItemType d) => (state.Predicate(d) && state.Owner.__1488656347(d)));
                        }

                        combinedPredicate = combinedMatcher;
                    }
                    else {
                        filterExpr = __1510851633;
                        state.Predicate = __1488656347;
                    }
                }
                // Applies nothing when neither a generated nor a stored expression exists.
                if ((filterExpr != null)) {
                    if ((items is System.Linq.IQueryable<ItemType>)) {
                        items = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(items), filterExpr);
                    }
                    else {
                        items = System.Linq.Enumerable.Where(items, ((combinedPredicate == null) 
                                        ? state.Predicate
                                        : combinedPredicate));
                    }
                }
                return items;
            }

            /// <summary>
            /// Per-call holder typed for DateCreatedSortedSource.
            /// </summary>
            internal sealed class DateCreatedFilterState {
                
                public System.Func<ItemType, bool> Predicate;
                
                public FileListView13.DateCreatedSortedSource<ItemType> Owner;
                
                public DateCreatedFilterState() {
                }

                /// <summary>
                /// Evaluates Predicate first; __1488656347 runs only on items that pass it.
                /// </summary>
                public bool Matches(ItemType d) {
                    return (Predicate(d) && Owner.__1488656347(d));
                }
            }
        }
        
        public partial class AllColumnsQuery<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {

	        /// <summary>
	        /// Returns the same fixed string for every instance and every ItemType.
	        /// </summary>
	        public override string Key {
                get {
                    return "__1255615041";
                }
            }
            
            /// <summary>
            /// Nodes given to the constructor, stored as passed and possibly null.
            /// </summary>
            protected FileNode[] SelectedItems = null;
            
            public AllColumnsQuery(FileNode[] items) {
                SelectedItems = items;
            }
            
            /// <summary>
            /// The copy shares the SelectedItems array and copies __1768156952.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView13.AllColumnsQuery<ItemType>(this.SelectedItems) {
                    __1768156952 = this.__1768156952
                };
            }
        }
        #endregion
    }
    #endregion
}
