/*
 * Builds the ordered and filtered item sequences for a file list, with one nested query class per
 * sort key. Each BuildQuery first orders Source by a single property read through a FileEntry4
 * cast. The order is ascending when QueryContext._566407612 is true and descending otherwise,
 * using an expression tree when Source is an IQueryable and a delegate when it is not. The ordered
 * sequence is then passed by ref through QueryContext._909329986 and through the Append step of
 * each selected, non-excluded FileNode, and finally narrowed by a predicate from _147161953 joined
 * with FilterExpression. A step that reports failure ends the build with null, and the Clone
 * overrides copy the name array and __1768156952 into a new instance.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    
    
    public partial class FileListView13 : global::System.Windows.DependencyObject, GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument {
        
        public partial class FlagSortedQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView13.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {

            /// <summary>
            /// Returns the item sequence for this query, or null when a delegated step fails. The
            /// steps run in a fixed order: sort, then the QueryContext._909329986 step, then node
            /// appends, then filtering. Each step works on whatever result the previous one left,
            /// so a later step sees the sorted and possibly replaced sequence. succeeded is
            /// overwritten by each delegated step, so after a null return it holds the false
            /// reported by the step that stopped the build.
            /// </summary>
            public override global::System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                global::System.Collections.Generic.IEnumerable<ItemType> result;
                global::System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> nodes;
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] excludedNodes;
                bool alreadyExcluded;
                GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
                global::System.Func<ItemType, bool> combinedPredicate = null;
                // Set before any branch so that a path which never reaches a delegated step (no
                // _909329986, no names, no filter failure) still reports success.
                succeeded = true;
                // True selects OrderBy and false selects OrderByDescending. The same flag is
                // passed again to every Append call further down.
                if (QueryContext._566407612) {
                    // The type test only chooses how the sort is expressed. An IQueryable gets an
                    // expression tree its provider can interpret, anything else gets a compiled
                    // delegate, and both read the same property.
                    if ((Source is global::System.Linq.IQueryable<ItemType>)) {
                        global::System.Linq.IQueryable<ItemType> queryable = global::System.Linq.Queryable.AsQueryable(Source);
                        global::System.Linq.Expressions.ParameterExpression parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // Builds the body (d as FileEntry4)._1216886533 as a tree. The getter is
                        // found on IFileEntry by its accessor name, with public and non-public
                        // instance binding and an empty parameter list, and Expression.Property
                        // turns that MethodInfo into the member access.
                        global::System.Linq.Expressions.MemberExpression keyExpression = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(parameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1216886533", (global::System.Reflection.BindingFlags.Public | (global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)), null, new global::System.Type[0], null));
                        // The lambda must use the same ParameterExpression object as the body. A
                        // fresh parameter with the same name "d" would leave the body's reference
                        // unbound.
                        result = global::System.Linq.Queryable.OrderBy<ItemType, bool?>(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool?>>(keyExpression, new global::System.Linq.Expressions.ParameterExpression[] {
                                    parameter}));
                    }
                    else {
                        // In memory the key is a bool?, and the default comparer puts null before
                        // false before true. For example, keys {true, null, false} sort ascending
                        // to null, false, true.
                        result = global::System.Linq.Enumerable.OrderBy<ItemType, bool?>(Source, delegate (ItemType d) {
                            // Each item needs to be a FileEntry4 for this read, since the as-cast
                            // yields null otherwise. The key is read only when the sorted sequence
                            // is enumerated, not when OrderBy is called.
                            return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4))._1216886533;
                        });
                    }
                }
                else {
                    if ((Source is global::System.Linq.IQueryable<ItemType>)) {
                        global::System.Linq.IQueryable<ItemType> queryable2 = global::System.Linq.Queryable.AsQueryable(Source);
                        global::System.Linq.Expressions.ParameterExpression parameter2 = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        global::System.Linq.Expressions.MemberExpression keyExpression2 = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(parameter2, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1216886533", (global::System.Reflection.BindingFlags.Public | (global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)), null, new global::System.Type[0], null));
                        result = global::System.Linq.Queryable.OrderByDescending<ItemType, bool?>(queryable2, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool?>>(keyExpression2, new global::System.Linq.Expressions.ParameterExpression[] {
                                    parameter2}));
                    }
                    else {
                        // Descending reverses the bool? order: keys {true, null, false} come out
                        // as true, false, null.
                        result = global::System.Linq.Enumerable.OrderByDescending<ItemType, bool?>(Source, delegate (ItemType d) {
                            return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4))._1216886533;
                        });
                    }
                }
                // This step is optional. When QueryContext._909329986 is set, its _377027632 may
                // replace result through the ref parameter and reports through succeeded. A false
                // return abandons the whole build.
                if ((QueryContext._909329986 != null)) {
                    QueryContext._909329986._377027632.__1968430632(ref result, out succeeded);
                    if ((succeeded == false)) {
                        return null;
                    }
                }
                // Nodes are appended only when SelectedNames has at least one entry. A null or
                // empty array goes straight to the filter stage, though the same array is still
                // handed to _147161953.
                if (((this.SelectedNames != null) 
                            && (this.SelectedNames.Length > 0))) {
                    // Both the candidate nodes and the exclusion list come from QueryContext. Only
                    // nodes whose Name equals an entry of SelectedNames are visited, using exact,
                    // case-sensitive string equality, in the order the nodes sequence yields them.
                    nodes = QueryContext._976691184;
                    excludedNodes = QueryContext.__1125584296;
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node in global::System.Linq.Enumerable.Where(nodes, delegate (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode d) {
                                return global::System.Linq.Enumerable.Contains(this.SelectedNames, d.Name);
                            })) {
                        // A node is skipped when its own _213761316 is true, or when its
                        // _426120368 is non-null and has _213761316 true. Only that one level
                        // above the node is checked.
                        if (((node._213761316 == true) 
                                    || ((node._426120368 != null) 
                                    && (node._426120368._213761316 == true)))) {
                            continue;
                        }
                        // The exclusion check is a linear scan by Name. For example, with
                        // SelectedNames {a, b}, nodes a, b and c, and an excluded node named b: c
                        // is never visited, b is skipped here, and only a reaches Append.
                        alreadyExcluded = false;
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode excluded in excludedNodes) {
                            if ((excluded.Name == node.Name)) {
                                alreadyExcluded = true;
                                break;
                            }
                        }
                        if ((alreadyExcluded == false)) {
                            // Append may rewrite result through ref and receives the same
                            // direction flag used for sorting. If one node fails after earlier
                            // nodes were appended, the method still returns null, so the partly
                            // appended result is discarded.
                            node._377027632.Append(ref result, QueryContext._566407612, out appendResult, out succeeded);
                            if ((succeeded == false)) {
                                return null;
                            }
                        }
                    }
                }
                global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> filterExpression = null;
                global::System.Func<ItemType, bool> filter = null;
                global::System.Func<ItemType, bool> combined = null;
                // The filter parameter is shared deliberately. When FilterExpression exists, its
                // own parameter is reused so the two bodies joined below refer to one
                // ParameterExpression. Otherwise a parameter is created once, cached in
                // _1860837233, and reused by later calls.
                global::System.Linq.Expressions.ParameterExpression filterParameter = ((this.FilterExpression != default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>)) 
                            ? this.FilterExpression.Parameters[0] : (_1860837233 
                                ?? (_1860837233 = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))));
                // _147161953 produces both a tree form and a delegate form of the name-based
                // filter for entry, built over filterParameter. A false succeeded ends the build.
                // A null filterExpression is treated below as no built filter.
                this._147161953(entry, this.SelectedNames, filterParameter, out filterExpression, out filter, out succeeded);
                if ((succeeded == false)) {
                    return null;
                }
                // There are three outcomes. If both filters exist, they are joined. If only
                // FilterExpression exists, it is used alone. If FilterExpression is absent,
                // whatever _147161953 returned stays as it is.
                if ((this.FilterExpression != default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>))) {
                    if ((filterExpression != default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>))) {
                        // AndAlso short-circuits, so the FilterExpression body is not evaluated
                        // for an item the built filter rejects. For example, d => A(d) and d =>
                        // B(d) become d => A(d) && B(d) over the one shared d.
                        global::System.Linq.Expressions.BinaryExpression andBody = global::System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, this.FilterExpression.Body);
                        filterExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(andBody, new global::System.Linq.Expressions.ParameterExpression[] {
                                    filterParameter});
                        // This delegate mirrors the joined tree for in-memory sequences: filter
                        // runs first, and FilterPredicate runs only when filter returns true.
                        combined = delegate (ItemType d) {
                            return (filter(d) && this.FilterPredicate(d));
                        };
                        combinedPredicate = combined;
                    }
                    else {
                        // Only the external filter applies here. FilterPredicate serves as its
                        // delegate form for the in-memory branch.
                        filterExpression = this.FilterExpression;
                        filter = this.FilterPredicate;
                    }
                }
                // When no filter exists at all, result is returned as sorted and appended.
                if ((filterExpression != default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>))) {
                    // The test is on result rather than Source because the ref steps above may
                    // have replaced the sequence with one of a different kind.
                    if ((result is global::System.Linq.IQueryable<ItemType>)) {
                        result = global::System.Linq.Queryable.Where(global::System.Linq.Queryable.AsQueryable(result), filterExpression);
                    }
                    else {
                        // combinedPredicate is non-null only when both filters were joined.
                        // Otherwise filter holds whichever single delegate applies.
                        result = global::System.Linq.Enumerable.Where(result, ((combinedPredicate != default(global::System.Func<ItemType, bool>)) 
                                        ? combinedPredicate : filter));
                    }
                }
                // The result is lazy: sorting, appended parts and filters run when the caller
                // enumerates it, so errors from key reads or predicates surface at that point.
                return result;
            }
        }
        
        public partial class FlagSortedSearchQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView13.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            
            /// <summary>
            /// This array plays the role that SelectedNames plays in FlagSortedQuery. It picks the
            /// FileNodes to append and is passed to _147161953, and only the constructor sets it.
            /// </summary>
            protected string[] searchTerms = null;

            /// <summary>
            /// Stores the array reference as given. A null or empty array skips the node stage of
            /// BuildQuery.
            /// </summary>
            public FlagSortedSearchQuery(string[] firstchar) {
                this.searchTerms = firstchar;
            }

            /// <summary>
            /// The copy receives the same searchTerms reference, so both instances share one array,
            /// and element changes made through either are seen by both. Apart from that, only
            /// __1768156952 is set on the new instance.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView13.FlagSortedSearchQuery<ItemType>(this.searchTerms) {
                        __1768156952 = this.__1768156952,
                };
            }

            /// <summary>
            /// Uses the same pipeline as FlagSortedQuery.BuildQuery, but sorts on the bool?
            /// property __945901087 and matches nodes against searchTerms. The same null, false,
            /// true ascending order applies in memory.
            /// </summary>
            public override global::System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                global::System.Collections.Generic.IEnumerable<ItemType> result;
                global::System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> nodes;
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] excludedNodes;
                bool alreadyExcluded;
                GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
                global::System.Func<ItemType, bool> combinedPredicate = null;
                succeeded = true;
                // True selects ascending order and is also the flag passed to each Append call
                // below.
                if (QueryContext._566407612) {
                    if ((Source is global::System.Linq.IQueryable<ItemType>)) {
                        global::System.Linq.IQueryable<ItemType> queryable = global::System.Linq.Queryable.AsQueryable(Source);
                        global::System.Linq.Expressions.ParameterExpression parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The accessor name given to GetMethod has to name the same property the
                        // delegate branch reads, so that both execution paths sort identically.
                        global::System.Linq.Expressions.MemberExpression keyExpression = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(parameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___945901087", (global::System.Reflection.BindingFlags.Public | (global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)), null, new global::System.Type[0], null));
                        result = global::System.Linq.Queryable.OrderBy<ItemType, bool?>(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool?>>(keyExpression, new global::System.Linq.Expressions.ParameterExpression[] {
                                    parameter}));
                    }
                    else {
                        result = global::System.Linq.Enumerable.OrderBy<ItemType, bool?>(Source, delegate (ItemType d) {
                            return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).__945901087;
                        });
                    }
                }
                else {
                    if ((Source is global::System.Linq.IQueryable<ItemType>)) {
                        global::System.Linq.IQueryable<ItemType> queryable2 = global::System.Linq.Queryable.AsQueryable(Source);
                        global::System.Linq.Expressions.ParameterExpression parameter2 = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        global::System.Linq.Expressions.MemberExpression keyExpression2 = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(parameter2, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___945901087", (global::System.Reflection.BindingFlags.Public | (global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)), null, new global::System.Type[0], null));
                        result = global::System.Linq.Queryable.OrderByDescending<ItemType, bool?>(queryable2, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool?>>(keyExpression2, new global::System.Linq.Expressions.ParameterExpression[] {
                                    parameter2}));
                    }
                    else {
                        // Descending in memory gives true, then false, then null.
                        result = global::System.Linq.Enumerable.OrderByDescending<ItemType, bool?>(Source, delegate (ItemType d) {
                            return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).__945901087;
                        });
                    }
                }
                // This optional QueryContext step can replace result or stop the build, exactly as
                // in FlagSortedQuery.
                if ((QueryContext._909329986 != null)) {
                    QueryContext._909329986._377027632.__1968430632(ref result, out succeeded);
                    if ((succeeded == false)) {
                        return null;
                    }
                }
                // A null or empty searchTerms skips node appends, but the array still reaches
                // _147161953 below.
                if (((this.searchTerms != null) 
                            && (this.searchTerms.Length > 0))) {
                    nodes = QueryContext._976691184;
                    excludedNodes = QueryContext.__1125584296;
                    // Matching is by exact Name equality against searchTerms. Disabled nodes, or
                    // nodes whose _426120368 is disabled, are then skipped, as are names on the
                    // exclusion list.
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node in global::System.Linq.Enumerable.Where(nodes, delegate (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode d) {
                                return global::System.Linq.Enumerable.Contains(this.searchTerms, d.Name);
                            })) {
                        if (((node._213761316 == true) 
                                    || ((node._426120368 != null) 
                                    && (node._426120368._213761316 == true)))) {
                            continue;
                        }
                        alreadyExcluded = false;
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode excluded in excludedNodes) {
                            if ((excluded.Name == node.Name)) {
                                alreadyExcluded = true;
                                break;
                            }
                        }
                        if ((alreadyExcluded == false)) {
                            // A failure here discards everything appended so far by returning
                            // null.
                            node._377027632.Append(ref result, QueryContext._566407612, out appendResult, out succeeded);
                            if ((succeeded == false)) {
                                return null;
                            }
                        }
                    }
                }
                global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> filterExpression = null;
                global::System.Func<ItemType, bool> filter = null;
                global::System.Func<ItemType, bool> combined = null;
                // Reuses FilterExpression's parameter, or the cached _1860837233, so any joined
                // bodies share one parameter.
                global::System.Linq.Expressions.ParameterExpression filterParameter = ((this.FilterExpression != default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>)) 
                            ? this.FilterExpression.Parameters[0] : (_1860837233 
                                ?? (_1860837233 = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))));
                // Builds the search-term filter in both tree and delegate form. Failure ends the
                // build.
                this._147161953(entry, this.searchTerms, filterParameter, out filterExpression, out filter, out succeeded);
                if ((succeeded == false)) {
                    return null;
                }
                if ((this.FilterExpression != default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>))) {
                    if ((filterExpression != default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>))) {
                        global::System.Linq.Expressions.BinaryExpression andBody = global::System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, this.FilterExpression.Body);
                        filterExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(andBody, new global::System.Linq.Expressions.ParameterExpression[] {
                                    filterParameter});
                        combined = delegate (ItemType d) {
                            return (filter(d) && this.FilterPredicate(d));
                        };
                        combinedPredicate = combined;
                    }
                    else {
                        filterExpression = this.FilterExpression;
                        filter = this.FilterPredicate;
                    }
                }
                // The filter is applied last, as a tree for IQueryable results and as a delegate
                // otherwise.
                if ((filterExpression != default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>))) {
                    if ((result is global::System.Linq.IQueryable<ItemType>)) {
                        result = global::System.Linq.Queryable.Where(global::System.Linq.Queryable.AsQueryable(result), filterExpression);
                    }
                    else {
                        result = global::System.Linq.Enumerable.Where(result, ((combinedPredicate != default(global::System.Func<ItemType, bool>)) 
                                        ? combinedPredicate : filter));
                    }
                }
                // Nothing is evaluated until the caller enumerates the result.
                return result;
            }
        }
        
        public partial class IdQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView13.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            
            /// <summary>
            /// The names used to select FileNodes and passed to _147161953; only the constructor
            /// sets them.
            /// </summary>
            protected string[] searchTerms = null;

            /// <summary>
            /// Keeps the caller's array reference; null or empty disables the node stage.
            /// </summary>
            public IdQuery(string[] firstchar) {
                this.searchTerms = firstchar;
            }

            /// <summary>
            /// The clone shares the searchTerms array with this instance and copies only
            /// __1768156952 besides.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView13.IdQuery<ItemType>(this.searchTerms) {
                        __1768156952 = this.__1768156952,
                };
            }

            /// <summary>
            /// Uses the same pipeline as the other BuildQuery methods, with a string key
            /// _1826570197 in place of a bool?. Nodes are matched against searchTerms.
            /// </summary>
            public override global::System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                global::System.Collections.Generic.IEnumerable<ItemType> result;
                global::System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> nodes;
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] excludedNodes;
                bool alreadyExcluded;
                GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
                global::System.Func<ItemType, bool> combinedPredicate = null;
                succeeded = true;
                // True gives ascending order and is forwarded to each Append call.
                if (QueryContext._566407612) {
                    if ((Source is global::System.Linq.IQueryable<ItemType>)) {
                        global::System.Linq.IQueryable<ItemType> queryable = global::System.Linq.Queryable.AsQueryable(Source);
                        global::System.Linq.Expressions.ParameterExpression parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The tree reads _1826570197 through the getter found by name on
                        // IFileEntry, over the same parameter the lambda declares.
                        global::System.Linq.Expressions.MemberExpression keyExpression = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(parameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1826570197", (global::System.Reflection.BindingFlags.Public | (global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)), null, new global::System.Type[0], null));
                        // With a string key, ordering in the IQueryable branch follows the
                        // provider's string comparison rules.
                        result = global::System.Linq.Queryable.OrderBy<ItemType, string>(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, string>>(keyExpression, new global::System.Linq.Expressions.ParameterExpression[] {
                                    parameter}));
                    }
                    else {
                        // In memory the default string comparer puts null first and compares the
                        // rest culture-sensitively. For example, {b, null, a} sorts to null, a, b.
                        result = global::System.Linq.Enumerable.OrderBy<ItemType, string>(Source, delegate (ItemType d) {
                            return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4))._1826570197;
                        });
                    }
                }
                else {
                    if ((Source is global::System.Linq.IQueryable<ItemType>)) {
                        global::System.Linq.IQueryable<ItemType> queryable2 = global::System.Linq.Queryable.AsQueryable(Source);
                        global::System.Linq.Expressions.ParameterExpression parameter2 = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        global::System.Linq.Expressions.MemberExpression keyExpression2 = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(parameter2, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1826570197", (global::System.Reflection.BindingFlags.Public | (global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)), null, new global::System.Type[0], null));
                        result = global::System.Linq.Queryable.OrderByDescending<ItemType, string>(queryable2, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, string>>(keyExpression2, new global::System.Linq.Expressions.ParameterExpression[] {
                                    parameter2}));
                    }
                    else {
                        // Descending in memory reverses that order: {b, null, a} becomes b, a,
                        // null.
                        result = global::System.Linq.Enumerable.OrderByDescending<ItemType, string>(Source, delegate (ItemType d) {
                            return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4))._1826570197;
                        });
                    }
                }
                // Optional QueryContext step that may replace result through ref or stop the
                // build.
                if ((QueryContext._909329986 != null)) {
                    QueryContext._909329986._377027632.__1968430632(ref result, out succeeded);
                    if ((succeeded == false)) {
                        return null;
                    }
                }
                // Node appends run only for a non-empty searchTerms.
                if (((this.searchTerms != null) 
                            && (this.searchTerms.Length > 0))) {
                    nodes = QueryContext._976691184;
                    excludedNodes = QueryContext.__1125584296;
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node in global::System.Linq.Enumerable.Where(nodes, delegate (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode d) {
                                return global::System.Linq.Enumerable.Contains(this.searchTerms, d.Name);
                            })) {
                        if (((node._213761316 == true) 
                                    || ((node._426120368 != null) 
                                    && (node._426120368._213761316 == true)))) {
                            continue;
                        }
                        alreadyExcluded = false;
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode excluded in excludedNodes) {
                            if ((excluded.Name == node.Name)) {
                                alreadyExcluded = true;
                                break;
                            }
                        }
                        if ((alreadyExcluded == false)) {
                            // Append may rewrite result and takes the sort direction flag. Failure
                            // returns null.
                            node._377027632.Append(ref result, QueryContext._566407612, out appendResult, out succeeded);
                            if ((succeeded == false)) {
                                return null;
                            }
                        }
                    }
                }
                global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> filterExpression = null;
                global::System.Func<ItemType, bool> filter = null;
                global::System.Func<ItemType, bool> combined = null;
                global::System.Linq.Expressions.ParameterExpression filterParameter = ((this.FilterExpression != default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>)) 
                            ? this.FilterExpression.Parameters[0] : (_1860837233 
                                ?? (_1860837233 = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))));
                // The name filter for entry is built over the shared parameter so it can be joined
                // with FilterExpression.
                this._147161953(entry, this.searchTerms, filterParameter, out filterExpression, out filter, out succeeded);
                if ((succeeded == false)) {
                    return null;
                }
                if ((this.FilterExpression != default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>))) {
                    if ((filterExpression != default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>))) {
                        global::System.Linq.Expressions.BinaryExpression andBody = global::System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, this.FilterExpression.Body);
                        filterExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(andBody, new global::System.Linq.Expressions.ParameterExpression[] {
                                    filterParameter});
                        combined = delegate (ItemType d) {
                            return (filter(d) && this.FilterPredicate(d));
                        };
                        combinedPredicate = combined;
                    }
                    else {
                        filterExpression = this.FilterExpression;
                        filter = this.FilterPredicate;
                    }
                }
                // The filter is applied as a tree or a delegate, matching the current kind of
                // result, not the kind of Source.
                if ((filterExpression != default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>))) {
                    if ((result is global::System.Linq.IQueryable<ItemType>)) {
                        result = global::System.Linq.Queryable.Where(global::System.Linq.Queryable.AsQueryable(result), filterExpression);
                    }
                    else {
                        result = global::System.Linq.Enumerable.Where(result, ((combinedPredicate != default(global::System.Func<ItemType, bool>)) 
                                        ? combinedPredicate : filter));
                    }
                }
                return result;
            }
        }
        
        public partial class DateSortedQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView13.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            
            /// <summary>
            /// Names handed in through the constructor and copied by Clone.
            /// </summary>
            protected string[] filterNames = null;

            /// <summary>
            /// Stores the array reference without copying it.
            /// </summary>
            public DateSortedQuery(string[] firstchar) {
                this.filterNames = firstchar;
            }

            /// <summary>
            /// The clone shares the filterNames array with this instance and carries over
            /// __1768156952.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView13.DateSortedQuery<ItemType>(this.filterNames) {
                        __1768156952 = this.__1768156952,
                };
            }
        }
    }
}
