/*
 * Builds the item sequence that a file list shows, by ordering a source, applying an optional
 * primary sort node, appending sorts for named nodes, and then filtering. Each BuildQuery takes
 * the same steps in the same order: sort by one key in the direction of
 * QueryContext.SortAscending, let QueryContext.PrimarySortNode reorder, append sorters for named
 * nodes that are not yet sorted, then AND the filter from BuildFilter with FilterExpression. A
 * step that reports failure makes BuildQuery return null with success false, so callers must check
 * success before using the result. When the source is IQueryable, the query stays an expression
 * tree; otherwise it runs through in-memory delegates.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileListControl : System.Windows.DependencyObject, IPagedDocument {
        public partial class FilterOnlyQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// Returns a lazy sequence ordered by FileName. A null result with success false means
            /// a sorter or BuildFilter refused the query.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success) {
                success = true;
                System.Collections.Generic.IEnumerable<ItemType> e;
                // The base key is chosen here and every later step builds on it, so a primary or
                // appended sort refines this FileName order rather than replacing the source
                // order.
                if (QueryContext.SortAscending) {
                    // A Queryable source keeps the key selector as an expression, so a provider
                    // can translate the ordering. An Enumerable source compiles it to a delegate
                    // and sorts in memory.
                    if (this.Source is System.Linq.IQueryable<ItemType>) {
                        e = System.Linq.Queryable.OrderBy<ItemType, string>(System.Linq.Queryable.AsQueryable<ItemType>(this.Source), (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)).FileName);
                    }
                    else {
                        // On this in-memory path each item must be a FileRecord7. Any other item
                        // becomes null through the as-cast, and reading FileName from it throws
                        // NullReferenceException.
                        e = System.Linq.Enumerable.OrderBy<ItemType, string>(this.Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)).FileName);
                    }
                }
                else {
                    if (this.Source is System.Linq.IQueryable<ItemType>) {
                        e = System.Linq.Queryable.OrderByDescending<ItemType, string>(System.Linq.Queryable.AsQueryable<ItemType>(this.Source), (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)).FileName);
                    }
                    else {
                        e = System.Linq.Enumerable.OrderByDescending<ItemType, string>(this.Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)).FileName);
                    }
                }

                // ApplyOrdering gets e by reference and may swap in a reordered sequence. Its
                // success value overwrites the true set above.
                if (QueryContext.PrimarySortNode != null) {
                    QueryContext.PrimarySortNode.Sorter.ApplyOrdering<ItemType>(ref e, out success);

                    if (!success) {
                        return null;
                    }
                }

                // A null or empty FilterNames array skips the whole append step, leaving the
                // ordering from the steps above.
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    System.Collections.Generic.IEnumerable<FileNode> nodes;

                    // Contains uses default string equality, which is case-sensitive, so a filter
                    // of {"Docs"} picks a node named "Docs" but not one named "docs". Where is
                    // lazy and runs while the loop below enumerates.
                    nodes = System.Linq.Enumerable.Where<FileNode>(QueryContext.AllNodes, (FileNode d) => System.Linq.Enumerable.Contains<string>(FilterNames, d.Name));
                    // Nodes already in SortedNodes already take part in the ordering, so the loop
                    // below only appends those not listed here.
                    FileNode[] sortedNodes = QueryContext.SortedNodes;

                    foreach (FileNode node in nodes) {
                        // An excluded node, or one whose direct parent is excluded, adds no
                        // ordering. Only the immediate parent is checked, not ancestors further
                        // up.
                        if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded)) {
                            continue;
                        }

                        bool found = false;
                        // The match is by Name alone, a linear scan for each candidate node. A
                        // node counts as sorted when any sorted node shares its name.
                        foreach (FileNode sorted in sortedNodes) {
                            if (sorted.Name == node.Name) {
                                found = true;
                                break;
                            }
                        }

                        if (!found) {
                            // The appended ordering follows the same SortAscending direction as
                            // the base key, so the sort direction stays the same across keys. A
                            // failed append ends the build with a null result.
                            node.Sorter.Append<ItemType>(ref e, QueryContext.SortAscending, out var appendResult, out success);

                            if (!success) {
                                return null;
                            }
                        }
                    }

                }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combined = null;
                System.Linq.Expressions.ParameterExpression parameter;

                // The filter from BuildFilter and FilterExpression are joined into one lambda
                // later, so both bodies must refer to the same ParameterExpression. Reusing
                // FilterExpression's parameter gives that.
                if (FilterExpression != null) {
                    parameter = FilterExpression.Parameters[0];
                }
                else {
                    // The default parameter is created once and cached in DefaultParameter, so
                    // repeated builds hand BuildFilter the same parameter object.
                    if (DefaultParameter == null) {
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }

                    parameter = DefaultParameter;
                }

                // BuildFilter yields both an expression (for the Queryable path) and a matching
                // delegate (for the in-memory path). Either may come back null when there is
                // nothing to filter.
                BuildFilter(entry, FilterNames, parameter, out filter, out predicate, out success);

                if (!success) {
                    return null;
                }

                if (FilterExpression != null) {
                    if (filter != null) {
                        // AndAlso short-circuits, so FilterExpression is only evaluated for items
                        // that pass the built filter. The new lambda is valid because both bodies
                        // use the same parameter.
                        var body = System.Linq.Expressions.Expression.AndAlso(filter.Body, FilterExpression.Body);

                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] { parameter } );
                        // The in-memory twin of the joined expression. It is kept apart from
                        // predicate because the Enumerable path below picks combined first when it
                        // is set.
                        combined = (ItemType d) => predicate(d) && FilterFunc(d);
                    }
                    else {
                        // With no built filter, FilterExpression alone becomes the filter, and
                        // FilterFunc serves as its delegate form.
                        filter = FilterExpression;
                        predicate = FilterFunc;
                    }
                }

                // With neither a built filter nor FilterExpression, the ordered sequence is
                // returned unfiltered.
                if (filter != null) {
                    // Only an IQueryable e can take the expression. The type of e comes from the
                    // source and from any sorter that replaced it.
                    if (e is System.Linq.IQueryable<ItemType>) {
                        e = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(e), filter);
                    }
                    else {
                        // combined is set only when both filters exist. Otherwise predicate is
                        // either BuildFilter's delegate or FilterFunc.
                        e = System.Linq.Enumerable.Where<ItemType>(e, combined != null ? combined : predicate);
                    }
                }

                // Nothing has run yet. Ordering and filtering happen when the caller enumerates e.
                return e;
            }
        }
        /// <summary>
        /// Takes the same steps as the FileName query above but keys the base order on FlagValue.
        /// Its own Names array drives both the appended sorts and BuildFilter.
        /// </summary>
        public class SortedByFlagQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// The set of node names used to pick extra sorters and passed to BuildFilter. It may
            /// be null, which skips the append step.
            /// </summary>
            protected string[] Names = null;

            /// <summary>
            /// Stores the caller's array reference, so later changes to that array show up in later
            /// builds.
            /// </summary>
            public SortedByFlagQuery(string[] names) {
                this.Names = names;
            }

            /// <summary>
            /// The clone shares the same Names array and takes over ParameterExpr from this
            /// instance.
            /// </summary>
            public override IQueryCopy Clone() {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl.SortedByFlagQuery<ItemType>(this.Names) { ParameterExpr = this.ParameterExpr };
            }

            /// <summary>
            /// Same flow and failure contract as the FileName query, but the base key is FlagValue.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success) {
                success = true;
                System.Collections.Generic.IEnumerable<ItemType> e;
                if (QueryContext.SortAscending) {
                    if (this.Source is System.Linq.IQueryable<ItemType>) {
                        // The key is a nullable bool. Comparer<bool?>.Default puts null first, so
                        // ascending gives null, false, true and descending gives true, false,
                        // null.
                        e = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(this.Source), (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)).FlagValue);
                    }
                    else {
                        e = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(this.Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)).FlagValue);
                    }
                }
                else {
                    if (this.Source is System.Linq.IQueryable<ItemType>) {
                        e = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(this.Source), (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)).FlagValue);
                    }
                    else {
                        e = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<bool>>(this.Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)).FlagValue);
                    }
                }

                if (QueryContext.PrimarySortNode != null) {
                    QueryContext.PrimarySortNode.Sorter.ApplyOrdering<ItemType>(ref e, out success);

                    if (!success) {
                        return null;
                    }
                }

                // The append step is driven by Names instead of FilterNames, with the same
                // exclusion and already-sorted checks.
                if (Names != null && Names.Length > 0)
                {
                    System.Collections.Generic.IEnumerable<FileNode> nodes;

                    nodes = System.Linq.Enumerable.Where<FileNode>(QueryContext.AllNodes, (FileNode d) => System.Linq.Enumerable.Contains<string>(Names, d.Name));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;

                    foreach (FileNode node in nodes) {
                        if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded)) {
                            continue;
                        }

                        bool found = false;
                        foreach (FileNode sorted in sortedNodes) {
                            if (sorted.Name == node.Name) {
                                found = true;
                                break;
                            }
                        }

                        if (!found) {
                            node.Sorter.Append<ItemType>(ref e, QueryContext.SortAscending, out var appendResult, out success);

                            if (!success) {
                                return null;
                            }
                        }
                    }

                }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combined = null;
                System.Linq.Expressions.ParameterExpression parameter;

                if (FilterExpression != null) {
                    parameter = FilterExpression.Parameters[0];
                }
                else {
                    // Lazily creates the shared default parameter, as in the FileName query, so
                    // the built filter and any later join stay on one ParameterExpression.
                    if (DefaultParameter == null) {
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }

                    parameter = DefaultParameter;
                }
                
                // Names also serves as the filter input, so the same names both add sorters and
                // shape the filter.
                BuildFilter(entry, Names, parameter, out filter, out predicate, out success);

                if (!success) {
                    return null;
                }

                // When both filters exist, they are joined as an AndAlso expression plus a
                // matching delegate, so either path filters the same way.
                if (FilterExpression != null) {
                    if (filter != null) {
                        var body = System.Linq.Expressions.Expression.AndAlso(filter.Body, FilterExpression.Body);

                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] { parameter } );
                        combined = (ItemType d) => predicate(d) && FilterFunc(d);
                    }
                    else {
                        filter = FilterExpression;
                        predicate = FilterFunc;
                    }
                }

                if (filter != null) {
                    if (e is System.Linq.IQueryable<ItemType>) {
                        e = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(e), filter);
                    }
                    else {
                        // Falls back to predicate when only one filter exists, whether that came
                        // from BuildFilter or FilterExpression.
                        e = System.Linq.Enumerable.Where<ItemType>(e, combined != null ? combined : predicate);
                    }
                }

                return e;
            }
        }
        /// <summary>
        /// Same pipeline keyed on StateValue. Nulls sort before false and true when ascending.
        /// </summary>
        public class SortedByStateQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// Names for the appended sorters and for BuildFilter. Null or empty skips appending.
            /// </summary>
            protected string[] Names = null;

            /// <summary>
            /// Keeps the array reference as given, without copying.
            /// </summary>
            public SortedByStateQuery(string[] names) {
                this.Names = names;
            }

            /// <summary>
            /// The copy shares the Names array and takes over ParameterExpr, so it builds the same
            /// ordering and filter inputs.
            /// </summary>
            public override IQueryCopy Clone() {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl.SortedByStateQuery<ItemType>(this.Names) { ParameterExpr = this.ParameterExpr };
            }

            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success) {
                success = true;
                System.Collections.Generic.IEnumerable<ItemType> e;
                if (QueryContext.SortAscending) {
                    if (this.Source is System.Linq.IQueryable<ItemType>) {
                        // On the in-memory path, items must be FileRecord7 for the StateValue key
                        // to be read. Null keys sort first.
                        e = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(this.Source), (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)).StateValue);
                    }
                    else {
                        e = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(this.Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)).StateValue);
                    }
                }
                else {
                    if (this.Source is System.Linq.IQueryable<ItemType>) {
                        e = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(this.Source), (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)).StateValue);
                    }
                    else {
                        e = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<bool>>(this.Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)).StateValue);
                    }
                }

                if (QueryContext.PrimarySortNode != null) {
                    QueryContext.PrimarySortNode.Sorter.ApplyOrdering<ItemType>(ref e, out success);

                    if (!success) {
                        return null;
                    }
                }

                // The block runs only for a non-empty Names array and appends sorters for eligible
                // nodes that are not yet sorted.
                if (Names != null && Names.Length > 0)
                {
                    System.Collections.Generic.IEnumerable<FileNode> nodes;

                    nodes = System.Linq.Enumerable.Where<FileNode>(QueryContext.AllNodes, (FileNode d) => System.Linq.Enumerable.Contains<string>(Names, d.Name));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;

                    foreach (FileNode node in nodes) {
                        if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded)) {
                            continue;
                        }

                        bool found = false;
                        foreach (FileNode sorted in sortedNodes) {
                            if (sorted.Name == node.Name) {
                                found = true;
                                break;
                            }
                        }

                        if (!found) {
                            // The appended ordering uses the current sort direction. A failure
                            // stops the build and returns null.
                            node.Sorter.Append<ItemType>(ref e, QueryContext.SortAscending, out var appendResult, out success);

                            if (!success) {
                                return null;
                            }
                        }
                    }

                }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combined = null;
                System.Linq.Expressions.ParameterExpression parameter;

                if (FilterExpression != null) {
                    parameter = FilterExpression.Parameters[0];
                }
                else {
                    if (DefaultParameter == null) {
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }

                    parameter = DefaultParameter;
                }
                
                // An unsuccessful BuildFilter ends the query here, before any filter is attached.
                BuildFilter(entry, Names, parameter, out filter, out predicate, out success);

                if (!success) {
                    return null;
                }

                if (FilterExpression != null) {
                    if (filter != null) {
                        var body = System.Linq.Expressions.Expression.AndAlso(filter.Body, FilterExpression.Body);

                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] { parameter } );
                        combined = (ItemType d) => predicate(d) && FilterFunc(d);
                    }
                    else {
                        filter = FilterExpression;
                        predicate = FilterFunc;
                    }
                }

                // The filter is attached last, after all orderings, so it narrows the already
                // ordered sequence.
                if (filter != null) {
                    if (e is System.Linq.IQueryable<ItemType>) {
                        e = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(e), filter);
                    }
                    else {
                        e = System.Linq.Enumerable.Where<ItemType>(e, combined != null ? combined : predicate);
                    }
                }

                return e;
            }
        }
        public partial class NameFilterQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// Names given at construction, kept as the same array reference.
            /// </summary>
            protected string[] Names = null;

            public NameFilterQuery(string[] names) {
                this.Names = names;
            }

            /// <summary>
            /// The clone shares the Names array and takes over ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone() {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl.NameFilterQuery<ItemType>(this.Names) { ParameterExpr = this.ParameterExpr };
            }
        }
    }
}
