/*
 * Orders a file-entry source by one key, lets a parent node's rule and the rules of named sort
 * nodes reshape that ordered sequence, and then narrows it with a filter. The three Execute
 * methods take the same path and differ only in the key (IsReadOnly, SortKey or the nullable
 * ArchiveProperty) and in where the names come from. While the sequence is an IQueryable, the key
 * and filter are built as expression trees so a LINQ provider can translate them; otherwise
 * delegates run as LINQ to Objects. Any step that reports failure ends the method with succeeded
 * false and a null result. The Clone methods return a new query that shares the name array and
 * ParameterExpr.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileListView3 : System.Windows.DependencyObject, IPagedDocument {
        public partial class CopyableQuery2<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// Runs four stages in order on one sequence: ordering, the parent rule, the
            /// name-matched node rules, then the filter. Each later stage receives the previous
            /// stage's sequence, so a stage that returns a non-queryable sequence moves every later
            /// stage onto the delegate path.
            /// </summary>
            public override global::System.Collections.Generic.IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                global::System.Collections.Generic.IEnumerable<ItemType> items;
                global::System.Collections.Generic.IEnumerable<FileNode> matchingNodes;
                FileNode[] appliedNodes;
                bool alreadyApplied;
                AppendResult appendResult;
                global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> filterExpression;
                global::System.Func<ItemType, bool> combined;
                global::System.Func<ItemType, bool> predicate;
                global::System.Linq.Expressions.ParameterExpression parameter;
                // Starts as null and is filled by the ?? assignment where it is first needed, so
                // one delegate instance serves the whole Where call.
                global::System.Func<FileNode, bool> nameMatch = null;
                global::System.Func<ItemType, bool> combinedPredicate = null;
                // Assigned first because an out parameter must be definitely assigned on every
                // path. BuildFilter always runs at the end and its report is the one the caller
                // finally sees.
                succeeded = true;
                global::System.Collections.Generic.IEnumerable<ItemType> result;
                global::System.Linq.Expressions.ParameterExpression itemParameter;
                global::System.Linq.Expressions.ParameterExpression[] parameters;
                // QueryContext.IsAscending chooses OrderBy or OrderByDescending. Append later
                // receives the same flag, so base ordering and appended rules follow one
                // direction.
                if (QueryContext.IsAscending) {
                    // Only an IQueryable source gets an expression-tree key. Any other enumerable
                    // is ordered with a compiled lambda in memory.
                    if (Source is global::System.Linq.IQueryable<ItemType>) {
                        // Source is already IQueryable here, so AsQueryable only gives it the
                        // static type that Queryable.OrderBy needs.
                        global::System.Linq.IQueryable<ItemType> queryable = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        itemParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // Builds d => (d as FileEntry13).IsReadOnly, reading the getter found on
                        // IFileEntry by reflection. The lookup includes non-public instance
                        // members and takes no parameters, so it matches the property getter only.
                        // Items are expected to be FileEntry13; for any other item the as-cast
                        // yields null.
                        global::System.Linq.Expressions.MemberExpression keyProperty = global::System.Linq.Expressions.Expression.Property(
                            global::System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13))
                            , typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_IsReadOnly", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new global::System.Type[] {}, null));
                        parameters = new global::System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = itemParameter;
                        // Bool keys sort false before true, so ascending puts entries whose
                        // IsReadOnly is false first: {true, false, true} becomes {false, true,
                        // true}.
                        items = global::System.Linq.Queryable.OrderBy<ItemType, bool>(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(keyProperty, parameters));
                    }

                    else
                        items = Source.OrderBy((d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)).IsReadOnly);
                }
                else
                {
                    // Mirror of the ascending branch with OrderByDescending, so IsReadOnly true
                    // entries come first.
                    if (Source is global::System.Linq.IQueryable<ItemType>)
                    {
                        global::System.Linq.IQueryable<ItemType> queryable = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        itemParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        global::System.Linq.Expressions.MemberExpression keyProperty = global::System.Linq.Expressions.Expression.Property(
                            global::System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13))
                            , typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_IsReadOnly", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new global::System.Type[] {}, null));
                        parameters = new global::System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = itemParameter;
                        items = global::System.Linq.Queryable.OrderByDescending<ItemType, bool>(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(keyProperty, parameters));

                    }
                    else
                        items = Source.OrderByDescending((d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)).IsReadOnly);
                }
                // A parent node's rule may replace the sequence through the ref argument. Its
                // failure stops the query before any node rule or filter runs.
                if (QueryContext.ParentNode != null) {
                    QueryContext.ParentNode.Rule.Apply<ItemType>(ref items, out succeeded);
                    if (!succeeded) {
                        return null;
                    }
                }
                // A null or empty name list skips the node rules entirely. The filter stage still
                // runs afterwards.
                if (FileNames != null && FileNames.Length > 0) {
                    // Selects the sort nodes whose Name appears in FileNames, using the
                    // Enumerable.Contains extension on the string array. Where is deferred, so the
                    // match is evaluated as the foreach below walks it.
                    matchingNodes = global::System.Linq.Enumerable.Where<FileNode>(QueryContext.SortNodes,
                        nameMatch ?? (nameMatch = new global::System.Func<FileNode, bool>((d) => FileNames.Contains(d.Name))));
                    appliedNodes = QueryContext.AppliedNodes;
                    foreach (FileNode node in matchingNodes) {
                        // Because && binds tighter than ||, this skips a node that is excluded
                        // itself or whose direct parent is excluded. A grandparent's exclusion is
                        // not checked here.
                        if (node.IsExcluded || node.Parent != null && node.Parent.IsExcluded) continue;
                        alreadyApplied = false;
                        // A node counts as already applied when any entry in
                        // QueryContext.AppliedNodes has the same Name, compared by ordinal string
                        // equality. Such a node does not append its rule a second time.
                        foreach (FileNode applied in appliedNodes) {
                            if (applied.Name == node.Name) { alreadyApplied = true; break; }
                        }
                        if (!alreadyApplied) {
                            // Each appended rule receives the sequence produced by the previous
                            // one, so rules stack in the order SortNodes yields them. The first
                            // failure returns null, and later nodes are not visited.
                            node.Rule.Append<ItemType>(ref items, QueryContext.IsAscending, out appendResult, out succeeded);
                            if (!succeeded) {
                                return null;
                            }
                        }
                    }
                }
                filterExpression = null; predicate = null; combined = null;
                // Reusing FilterExpression's own parameter is required. Expression trees bind
                // parameters by object identity, so joining its body with a body built on a
                // different "d" parameter would leave one parameter unbound.
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else {
                    // With no external filter, a parameter is created once and stored on the
                    // instance, so later Execute calls pass the same ParameterExpression to
                    // BuildFilter.
                    if (FilterParameter == null)
                        FilterParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = FilterParameter;
                }
                // Builds both forms of the query's own filter from the entry and the name list: an
                // expression for IQueryable sequences and a predicate for in-memory ones. Either
                // may come back null when there is nothing to filter.
                BuildFilter(entry, FileNames, parameter, out filterExpression, out predicate, out succeeded);
                // A BuildFilter failure discards the ordered and rule-shaped sequence and returns
                // null, the same as an early return would.
                if (!succeeded) result = null;
                else {
                    if (FilterExpression != null) {
                        if (filterExpression != null) {
                            // When both filters exist, they are joined into one lambda whose body
                            // is builtBody && externalBody over the shared parameter. The built
                            // filter is tested first.
                            parameters = new global::System.Linq.Expressions.ParameterExpression[1]; parameters[0] = parameter; filterExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(global::System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), parameters);
                            // This delegate matches the joined expression for the in-memory path.
                            // Its && short-circuits, so FilterFunc runs only for items that pass
                            // the built predicate.
                            combined = (combinedPredicate ?? (combinedPredicate = (d) => predicate(d) && FilterFunc(d)));
                        }
                        else {
                            // When BuildFilter produced no expression, the external filter is used
                            // as it stands, in both its expression and delegate forms.
                            filterExpression = FilterExpression; predicate = FilterFunc;
                        }
                    }
                    // With no filter from either source, the ordered and rule-shaped sequence is
                    // returned unchanged.
                    if (filterExpression != null) {
                        // The queryable test is repeated because a rule may have replaced the
                        // sequence with a plain enumerable. For example, an IQueryable source
                        // filtered here becomes a Queryable.Where call, but after a rule that
                        // returned a List it becomes Enumerable.Where(combined ?? predicate).
                        if (items is global::System.Linq.IQueryable<ItemType>)
                            items = global::System.Linq.Queryable.Where<ItemType>(global::System.Linq.Queryable.AsQueryable<ItemType>(items), filterExpression);
                        else
                            items = global::System.Linq.Enumerable.Where<ItemType>(items, combined ?? predicate);
                    }
                    result = items;
                }
                return result;
            }
        }
        /// <summary>
        /// Same Execute pipeline as above, but the base ordering key is the integer SortKey and the
        /// node rules are matched against the names given at construction.
        /// </summary>
        public class IndexOrderedQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// The array reference passed to the constructor, stored without copying. Clones share
            /// it, so changing an element is visible to every copy.
            /// </summary>
            protected string[] Names = null;
            public IndexOrderedQuery(string[] names) {
                Names = names;
            }
            /// <summary>
            /// Only Names and ParameterExpr carry over through this constructor and initializer.
            /// Each copy gets its own instance around the same shared array.
            /// </summary>
            public override IQueryCopy Clone() {
                return new IndexOrderedQuery<ItemType>(Names) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// Runs the same four stages; only the key in the ordering stage differs.
            /// </summary>
            public override global::System.Collections.Generic.IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                global::System.Collections.Generic.IEnumerable<ItemType> items;
                global::System.Collections.Generic.IEnumerable<FileNode> matchingNodes;
                FileNode[] appliedNodes;
                bool alreadyApplied;
                AppendResult appendResult;
                global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> filterExpression;
                global::System.Func<ItemType, bool> combined;
                global::System.Func<ItemType, bool> predicate;
                global::System.Linq.Expressions.ParameterExpression parameter;
                global::System.Func<FileNode, bool> nameMatch = null;
                global::System.Func<ItemType, bool> combinedPredicate = null;
                succeeded = true;
                global::System.Collections.Generic.IEnumerable<ItemType> result;
                global::System.Linq.Expressions.ParameterExpression itemParameter;
                global::System.Linq.Expressions.ParameterExpression[] parameters;
                if (QueryContext.IsAscending) {
                    if (Source is global::System.Linq.IQueryable<ItemType>) {
                        global::System.Linq.IQueryable<ItemType> queryable = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        itemParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // Builds d => (d as FileEntry13).SortKey through the IFileEntry getter
                        // found by reflection, and it is used as an int key.
                        global::System.Linq.Expressions.MemberExpression keyProperty = global::System.Linq.Expressions.Expression.Property(
                            global::System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13))
                            , typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_SortKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new global::System.Type[] { }, null));
                        parameters = new global::System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = itemParameter;
                        // Integer keys order numerically: SortKeys {3, 1, 2} give 1, 2, 3 here and
                        // 3, 2, 1 in the descending branch.
                        items = global::System.Linq.Queryable.OrderBy<ItemType, int>(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, int>>(keyProperty, parameters));
                    }

                    else
                        items = Source.OrderBy((d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)).SortKey);
                }
                else {
                    // The cast to object does not change the type test; it checks the same
                    // IQueryable interface as the ascending branch.
                    if ((object)Source is global::System.Linq.IQueryable<ItemType>) {
                        global::System.Linq.IQueryable<ItemType> queryable = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        itemParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        global::System.Linq.Expressions.MemberExpression keyProperty = global::System.Linq.Expressions.Expression.Property(
                            global::System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13))
                            , typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_SortKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new global::System.Type[] { }, null));
                        parameters = new global::System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = itemParameter;
                        items = global::System.Linq.Queryable.OrderByDescending<ItemType, int>(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, int>>(keyProperty, parameters));

                    }
                    else
                        items = Source.OrderByDescending((d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)).SortKey);
                }
                if (QueryContext.ParentNode != null) {
                    QueryContext.ParentNode.Rule.Apply<ItemType>(ref items, out succeeded);
                    if (!succeeded) {
                        return null;
                    }
                }
                // Names comes from the constructor. A query made with null or an empty array skips
                // the node rules but still calls BuildFilter below with that value.
                if (Names != null && Names.Length > 0) {
                    matchingNodes = global::System.Linq.Enumerable.Where<FileNode>(QueryContext.SortNodes,
                        nameMatch ?? (nameMatch = new global::System.Func<FileNode, bool>((d) => Names.Contains(d.Name))));
                    appliedNodes = QueryContext.AppliedNodes;
                    foreach (FileNode node in matchingNodes) {
                        if (node.IsExcluded || node.Parent != null && node.Parent.IsExcluded) continue;
                        alreadyApplied = false;
                        foreach (FileNode applied in appliedNodes) {
                            if (applied.Name == node.Name) { alreadyApplied = true; break; }
                        }
                        if (!alreadyApplied) {
                            node.Rule.Append<ItemType>(ref items, QueryContext.IsAscending, out appendResult, out succeeded);
                            if (!succeeded) {
                                return null;
                            }
                        }
                    }
                }
                filterExpression = null; predicate = null; combined = null;
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else {
                    if (FilterParameter == null)
                        FilterParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = FilterParameter;
                }
                // The constructor's names, not any other name list, are passed to BuildFilter, so
                // the same array drives both the node matching and the filter.
                BuildFilter(entry, Names, parameter, out filterExpression, out predicate, out succeeded);
                if (!succeeded) result = null;
                else {
                    if (FilterExpression != null) {
                        if (filterExpression != null) {
                            parameters = new global::System.Linq.Expressions.ParameterExpression[1]; parameters[0] = parameter; filterExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(global::System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), parameters);
                            combined = (combinedPredicate ?? (combinedPredicate = (d) => predicate(d) && FilterFunc(d)));
                        }
                        else {
                            filterExpression = FilterExpression; predicate = FilterFunc;
                        }
                    }
                    if (filterExpression != null) {
                        if (items is global::System.Linq.IQueryable<ItemType>)
                            items = global::System.Linq.Queryable.Where<ItemType>(global::System.Linq.Queryable.AsQueryable<ItemType>(items), filterExpression);
                        else
                            items = global::System.Linq.Enumerable.Where<ItemType>(items, combined ?? predicate);
                    }
                    result = items;
                }
                return result;
            }
        }
        /// <summary>
        /// Same Execute pipeline again, with the nullable bool ArchiveProperty as the ordering key.
        /// </summary>
        public class FlagOrderedQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// The constructor's array, stored by reference and shared with every clone.
            /// </summary>
            protected string[] Names = null;
            public FlagOrderedQuery(string[] names) {
                Names = names;
            }
            /// <summary>
            /// Copies Names and ParameterExpr only, matching the other Clone methods.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FlagOrderedQuery<ItemType>(Names) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// Only the ordering key differs from the two Execute methods above; the rule and
            /// filter stages are the same.
            /// </summary>
            public override global::System.Collections.Generic.IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                global::System.Collections.Generic.IEnumerable<ItemType> items;
                global::System.Collections.Generic.IEnumerable<FileNode> matchingNodes;
                FileNode[] appliedNodes;
                bool alreadyApplied;
                AppendResult appendResult;
                global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> filterExpression;
                global::System.Func<ItemType, bool> combined;
                global::System.Func<ItemType, bool> predicate;
                global::System.Linq.Expressions.ParameterExpression parameter;
                global::System.Func<FileNode, bool> nameMatch = null;
                global::System.Func<ItemType, bool> combinedPredicate = null;
                succeeded = true;
                global::System.Collections.Generic.IEnumerable<ItemType> result;
                global::System.Linq.Expressions.ParameterExpression itemParameter;
                global::System.Linq.Expressions.ParameterExpression[] parameters;
                if (QueryContext.IsAscending) {
                    if (Source is global::System.Linq.IQueryable<ItemType>) {
                        global::System.Linq.IQueryable<ItemType> queryable = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        itemParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The key has type bool?, so the lambda and OrderBy use Func<ItemType,
                        // bool?> rather than bool.
                        global::System.Linq.Expressions.MemberExpression keyProperty = global::System.Linq.Expressions.Expression.Property(
                            global::System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13))
                            , typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_ArchiveProperty", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new global::System.Type[] { }, null));
                        parameters = new global::System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = itemParameter;
                        // On the in-memory path, the default comparer for bool? puts null before
                        // false and false before true. Keys {true, null, false} ascend as null,
                        // false, true and descend as true, false, null. A queryable provider
                        // applies its own null ordering.
                        items = global::System.Linq.Queryable.OrderBy<ItemType, bool?>(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool?>>(keyProperty, parameters));
                    }

                    else
                        items = Source.OrderBy((d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)).ArchiveProperty);
                }
                else {
                    // Same type test as the ascending branch; the object cast does not change the
                    // result.
                    if ((object)Source is global::System.Linq.IQueryable<ItemType>) {
                        global::System.Linq.IQueryable<ItemType> queryable = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        itemParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        global::System.Linq.Expressions.MemberExpression keyProperty = global::System.Linq.Expressions.Expression.Property(
                            global::System.Linq.Expressions.Expression.TypeAs(itemParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13))
                            , typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_ArchiveProperty", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new global::System.Type[] { }, null));
                        parameters = new global::System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = itemParameter;
                        items = global::System.Linq.Queryable.OrderByDescending<ItemType, bool?>(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool?>>(keyProperty, parameters));

                    }
                    else
                        items = Source.OrderByDescending((d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)).ArchiveProperty);
                }
                if (QueryContext.ParentNode != null) {
                    QueryContext.ParentNode.Rule.Apply<ItemType>(ref items, out succeeded);
                    if (!succeeded) {
                        return null;
                    }
                }
                // The node rules are driven by this instance's names, with the same exclusion and
                // already-applied checks as above.
                if (Names != null && Names.Length > 0) {
                    matchingNodes = global::System.Linq.Enumerable.Where<FileNode>(QueryContext.SortNodes,
                        nameMatch ?? (nameMatch = new global::System.Func<FileNode, bool>((d) => Names.Contains(d.Name))));
                    appliedNodes = QueryContext.AppliedNodes;
                    foreach (FileNode node in matchingNodes) {
                        if (node.IsExcluded || node.Parent != null && node.Parent.IsExcluded) continue;
                        alreadyApplied = false;
                        foreach (FileNode applied in appliedNodes) {
                            if (applied.Name == node.Name) { alreadyApplied = true; break; }
                        }
                        if (!alreadyApplied) {
                            node.Rule.Append<ItemType>(ref items, QueryContext.IsAscending, out appendResult, out succeeded);
                            if (!succeeded) {
                                return null;
                            }
                        }
                    }
                }
                filterExpression = null; predicate = null; combined = null;
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else {
                    if (FilterParameter == null)
                        FilterParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = FilterParameter;
                }
                // Same filter build and combination as the other queries, using this instance's
                // names.
                BuildFilter(entry, Names, parameter, out filterExpression, out predicate, out succeeded);
                if (!succeeded) result = null;
                else {
                    if (FilterExpression != null) {
                        if (filterExpression != null) {
                            parameters = new global::System.Linq.Expressions.ParameterExpression[1]; parameters[0] = parameter; filterExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(global::System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), parameters);
                            combined = (combinedPredicate ?? (combinedPredicate = (d) => predicate(d) && FilterFunc(d)));
                        }
                        else {
                            filterExpression = FilterExpression; predicate = FilterFunc;
                        }
                    }
                    if (filterExpression != null) {
                        if (items is global::System.Linq.IQueryable<ItemType>)
                            items = global::System.Linq.Queryable.Where<ItemType>(global::System.Linq.Queryable.AsQueryable<ItemType>(items), filterExpression);
                        else
                            items = global::System.Linq.Enumerable.Where<ItemType>(items, combined ?? predicate);
                    }
                    result = items;
                }
                return result;
            }
        }
        public partial class NameFilterQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// The array passed at construction, kept by reference and shared with clones.
            /// </summary>
            protected string[] Names = null;
            public NameFilterQuery(string[] names) {
                Names = names;
            }
            /// <summary>
            /// Returns a new NameFilterQuery over the same array, carrying ParameterExpr through
            /// the initializer.
            /// </summary>
            public override IQueryCopy Clone() {
                return new NameFilterQuery<ItemType>(Names) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
