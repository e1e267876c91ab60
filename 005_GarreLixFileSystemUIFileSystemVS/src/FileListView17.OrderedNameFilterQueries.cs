/*
 * Builds ordered and filtered sequences of file entries for the list view, in three query classes
 * whose Enumerate bodies differ only in which nullable flag of FileEntry9 gives the first sort
 * key. Each Enumerate call sorts Source by that flag in the direction of QueryContext.IsAscending,
 * lets the primary column's sorter reorder the result, and appends the sorters of named columns
 * that are not already sorted. It then narrows the sequence with the test from BuildPredicate,
 * joined with FilterExpression when one is set. IQueryable sequences stay on the Queryable path as
 * expression trees, and other sequences use delegates. A failed sorter or predicate build ends the
 * call with null.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    public partial class
    FileListView17 : System.Windows.DependencyObject, IPagedDocument {
        public partial class OrderedNameFilterQuery<ItemType> :
        QueryBase<ItemType> where ItemType :
        IFileEntry {
            /// <summary>
            /// Runs its stages in a fixed order: flag sort, primary-column sort, appended column
            /// sorts, then filtering. Filtering comes last, so it wraps whatever ordered sequence
            /// the sorters left. The entry argument is used only by BuildPredicate.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok) {
                System.Collections.Generic.IEnumerable<ItemType> result;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter;
                System.Func<ItemType, bool> combined;
                System.Func<ItemType, bool> predicate;
                System.Linq.Expressions.ParameterExpression param;
                // Starts as success, and each later stage may overwrite ok through its out
                // parameter; result is returned only if every stage left ok true.
                ok = true;
                // The first key is a bool?, so the default comparer orders null before false
                // before true. For example, entries flagged null, true, false come out null,
                // false, true when ascending, and true, false, null when descending.
                if (QueryContext.IsAscending) {
                    // Keeping an IQueryable source on the Queryable path hands the ordering to its
                    // provider as an expression tree instead of sorting in memory.
                    if (Source is System.Linq.IQueryable<ItemType>) {
                        var query = System.Linq.Queryable.AsQueryable(Source);
                        var arg = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
                        // The key is built by hand as (d as FileEntry9).CompressedProperty, using
                        // the getter found on IFileEntry by reflection. The lambda below is typed
                        // Func<ItemType, bool?>, so Expression.Lambda accepts it only while that
                        // property is a bool?.
                        var key = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(arg,typeof(
                        Data.FileSystemVShellDB.FileEntry9)),typeof(IFileEntry).GetMethod("get_CompressedProperty",System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,null,new System.Type[] {},null));
                        result = System.Linq.Queryable.OrderBy(query,System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,bool?>>(key,new System.Linq.Expressions.ParameterExpression[] {arg}));
                    } else result = System.Linq.Enumerable.OrderBy(Source,(ItemType d) => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry9)).CompressedProperty);
                } else {
                    // Uses the same key as the ascending branch, with OrderByDescending on both
                    // paths.
                    if (Source is System.Linq.IQueryable<ItemType>) {
                        var query = System.Linq.Queryable.AsQueryable(Source);
                        var arg = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
                        var key = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(arg,typeof(
                        Data.FileSystemVShellDB.FileEntry9)),typeof(IFileEntry).GetMethod("get_CompressedProperty",System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,null,new System.Type[] {},null));
                        result = System.Linq.Queryable.OrderByDescending(query,System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,bool?>>(key,new System.Linq.Expressions.ParameterExpression[] {arg}));
                    } else result = System.Linq.Enumerable.OrderByDescending(Source,(ItemType d) => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry9)).CompressedProperty);
                }
                // With no primary column, the flag order stands alone as the ordering at this
                // point.
                if (QueryContext.PrimaryColumn != null) {
                    // The sorter receives result by reference and may replace it, so the later
                    // stages build on whatever sequence it leaves.
                    QueryContext.PrimaryColumn.Sorter.ApplySort(ref result, out ok);
                    if (!ok) return null;
                }
                // A null or empty FilterNames skips the appended sorts entirely, and the flow goes
                // straight to filtering.
                if (FilterNames != null && FilterNames.Length > 0) {
                    // Columns are visited in QueryContext.Columns order, not in FilterNames order,
                    // and names absent from Columns are ignored. For example, FilterNames
                    // {"Size","Name"} with Columns Name, Size, Date visits Name and then Size.
                    var columns = System.Linq.Enumerable.Where(QueryContext.Columns,(FileNode d) => System.Linq.Enumerable.Contains<string>(FilterNames,d.Name));
                    FileNode[] sortColumns = QueryContext.SortColumns;
                    foreach (var column in columns) {
                        // A column is skipped when it or its direct parent is disabled; only one
                        // parent level is checked.
                        if (column.IsDisabled || (column.Parent != null && column.Parent.IsDisabled)) continue;
                        bool found = false;
                        // Matching by Name, a column already in SortColumns is left out so that it
                        // is not sorted twice. Continuing the example, with Name in SortColumns
                        // only Size gets appended.
                        foreach (var sorted in sortColumns)
                            if (sorted.Name == column.Name) {
                                found = true;
                                break;
                            }
                        if (found) continue;
                        AppendResult appended;
                        // Each append uses the same direction as the flag sort and may again
                        // replace result by reference.
                        column.Sorter.Append(ref result,QueryContext.IsAscending,out appended,out ok);
                        if (!ok) return null;
                    }
                }
                filter = null;
                predicate = null;
                combined = null;
                // BuildPredicate must build its body on the same ParameterExpression as
                // FilterExpression. Otherwise the AndAlso merge below would refer to a parameter
                // that the new lambda does not declare, and building that lambda would fail.
                if (FilterExpression != null) param = FilterExpression.Parameters[0]; else {
                    // The parameter is created once and cached in the parameter field, so later
                    // calls without a FilterExpression reuse the same instance.
                    if (parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    param = parameter;
                }
                // BuildPredicate returns one test in two forms: filter for the Queryable path and
                // predicate for in-memory filtering.
                BuildPredicate(entry, FilterNames, param, out filter, out predicate, out ok);
                if (!ok) return null;
                if (FilterExpression != null) {
                    if (filter != null) {
                        // AndAlso short-circuits, so FilterExpression is evaluated only for items
                        // that passed the built test.
                        System.Linq.Expressions.BinaryExpression both = System.Linq.Expressions.Expression.AndAlso(filter.Body, FilterExpression.Body);
                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(both, param);
                        // This is the delegate twin of the merged expression, testing in the same
                        // order, for sequences that are not IQueryable.
                        combined = (ItemType d) => predicate(d) && FilterPredicate(d);
                    } else {
                        // With no built test, the expression and delegate of FilterExpression are
                        // used unchanged.
                        filter = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // The type of result after the sorters picks the path. An IQueryable gets the
                // expression filter, and any other sequence gets combined when it is set and
                // predicate otherwise.
                if (filter != null)
                    result = !(result is System.Linq.IQueryable<ItemType>) ? System.Linq.Enumerable.Where(result, (combined != null) ? combined : predicate) : System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(result), filter);
                // The OrderBy and Where calls in this method are deferred, so no item is sorted or
                // tested until the caller enumerates the returned sequence.
                return result;
            }
        }
        
        /// <summary>
        /// Runs the same pipeline as OrderedNameFilterQuery, but the first sort key is
        /// DeviceProperty.
        /// </summary>
        public class OrderedNameFilterQueryAlt<ItemType> :
        QueryBase<ItemType> where ItemType :
        IFileEntry {
            /// <summary>
            /// Holds the names of the columns whose sorters get appended, and the names passed on
            /// to BuildPredicate. A null or empty array turns the appending off.
            /// </summary>
            protected string[] FilterNames = null;
            public OrderedNameFilterQueryAlt(string[] filterNames) {
                FilterNames = filterNames;
            }
            /// <summary>
            /// The copy keeps the same FilterNames array instance rather than a new array, and it
            /// carries ParameterExpr over.
            /// </summary>
            public override IQueryCopy Clone() {
                return new OrderedNameFilterQueryAlt<ItemType>(FilterNames) {
                    ParameterExpr = this.ParameterExpr
                };
            }
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok) {
                System.Collections.Generic.IEnumerable<ItemType> result;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter;
                System.Func<ItemType, bool> combined;
                System.Func<ItemType, bool> predicate;
                System.Linq.Expressions.ParameterExpression param;
                ok = true;
                if (QueryContext.IsAscending) {
                    if (Source is System.Linq.IQueryable<ItemType>) {
                        var query = System.Linq.Queryable.AsQueryable(Source);
                        var arg = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
                        // The key is built like the CompressedProperty key, so DeviceProperty must
                        // likewise be a bool? on IFileEntry for the lambda to build.
                        var key = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(arg,typeof(
                        Data.FileSystemVShellDB.FileEntry9)),typeof(IFileEntry).GetMethod("get_DeviceProperty",System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,null,new System.Type[] {},null));
                        result = System.Linq.Queryable.OrderBy(query,System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,bool?>>(key,new System.Linq.Expressions.ParameterExpression[] {arg}));
                    } else result = System.Linq.Enumerable.OrderBy(Source,(ItemType d) => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry9)).DeviceProperty);
                } else {
                    if (Source is System.Linq.IQueryable<ItemType>) {
                        var query = System.Linq.Queryable.AsQueryable(Source);
                        var arg = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
                        var key = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(arg,typeof(
                        Data.FileSystemVShellDB.FileEntry9)),typeof(IFileEntry).GetMethod("get_DeviceProperty",System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,null,new System.Type[] {},null));
                        result = System.Linq.Queryable.OrderByDescending(query,System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,bool?>>(key,new System.Linq.Expressions.ParameterExpression[] {arg}));
                    } else result = System.Linq.Enumerable.OrderByDescending(Source,(ItemType d) => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry9)).DeviceProperty);
                }
                if (QueryContext.PrimaryColumn != null) {
                    QueryContext.PrimaryColumn.Sorter.ApplySort(ref result, out ok);
                    // A failed primary sort returns null at once, so neither the appended sorts
                    // nor the filter run.
                    if (!ok) return null;
                }
                if (FilterNames != null && FilterNames.Length > 0) {
                    var columns = System.Linq.Enumerable.Where(QueryContext.Columns,(FileNode d) => System.Linq.Enumerable.Contains<string>(FilterNames,d.Name));
                    FileNode[] sortColumns = QueryContext.SortColumns;
                    foreach (var column in columns) {
                        if (column.IsDisabled || (column.Parent != null && column.Parent.IsDisabled)) continue;
                        bool found = false;
                        foreach (var sorted in sortColumns)
                            if (sorted.Name == column.Name) {
                                found = true;
                                break;
                            }
                        if (found) continue;
                        AppendResult appended;
                        column.Sorter.Append(ref result,QueryContext.IsAscending,out appended,out ok);
                        if (!ok) return null;
                    }
                }
                filter = null;
                predicate = null;
                combined = null;
                if (FilterExpression != null) param = FilterExpression.Parameters[0]; else {
                    if (parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    param = parameter;
                }
                BuildPredicate(entry, FilterNames, param, out filter, out predicate, out ok);
                if (!ok) return null;
                if (FilterExpression != null) {
                    if (filter != null) {
                        System.Linq.Expressions.BinaryExpression both = System.Linq.Expressions.Expression.AndAlso(filter.Body, FilterExpression.Body);
                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(both, param);
                        combined = (ItemType d) => predicate(d) && FilterPredicate(d);
                    } else {
                        filter = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (filter != null)
                    result = !(result is System.Linq.IQueryable<ItemType>) ? System.Linq.Enumerable.Where(result, (combined != null) ? combined : predicate) : System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(result), filter);
                return result;
            }
        }
        
        /// <summary>
        /// A third copy of the pipeline, keyed on __1455719150.
        /// </summary>
        public class OrderedNameFilterQueryThird<ItemType> :
        QueryBase<ItemType> where ItemType :
        IFileEntry {
            /// <summary>
            /// Plays the same role as FilterNames in OrderedNameFilterQueryAlt.
            /// </summary>
            protected string[] FilterNames = null;
            public OrderedNameFilterQueryThird(string[] filterNames) {
                FilterNames = filterNames;
            }
            /// <summary>
            /// The clone shares the FilterNames array and takes over ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone() {
                return new OrderedNameFilterQueryThird<ItemType>(FilterNames) {
                    ParameterExpr = this.ParameterExpr
                };
            }
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok) {
                System.Collections.Generic.IEnumerable<ItemType> result;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter;
                System.Func<ItemType, bool> combined;
                System.Func<ItemType, bool> predicate;
                System.Linq.Expressions.ParameterExpression param;
                ok = true;
                if (QueryContext.IsAscending) {
                    if (Source is System.Linq.IQueryable<ItemType>) {
                        var query = System.Linq.Queryable.AsQueryable(Source);
                        var arg = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
                        // The getter is looked up by the name get___1455719150. If no such method
                        // exists, GetMethod returns null and Expression.Property throws, so this
                        // string must match the property used in the enumerable branch.
                        var key = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(arg,typeof(
                        Data.FileSystemVShellDB.FileEntry9)),typeof(IFileEntry).GetMethod("get___1455719150",System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,null,new System.Type[] {},null));
                        result = System.Linq.Queryable.OrderBy(query,System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,bool?>>(key,new System.Linq.Expressions.ParameterExpression[] {arg}));
                    } else result = System.Linq.Enumerable.OrderBy(Source,(ItemType d) => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry9)).__1455719150);
                } else {
                    if (Source is System.Linq.IQueryable<ItemType>) {
                        var query = System.Linq.Queryable.AsQueryable(Source);
                        var arg = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
                        var key = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(arg,typeof(
                        Data.FileSystemVShellDB.FileEntry9)),typeof(IFileEntry).GetMethod("get___1455719150",System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,null,new System.Type[] {},null));
                        result = System.Linq.Queryable.OrderByDescending(query,System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,bool?>>(key,new System.Linq.Expressions.ParameterExpression[] {arg}));
                    } else result = System.Linq.Enumerable.OrderByDescending(Source,(ItemType d) => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry9)).__1455719150);
                }
                if (QueryContext.PrimaryColumn != null) {
                    QueryContext.PrimaryColumn.Sorter.ApplySort(ref result, out ok);
                    if (!ok) return null;
                }
                if (FilterNames != null && FilterNames.Length > 0) {
                    var columns = System.Linq.Enumerable.Where(QueryContext.Columns,(FileNode d) => System.Linq.Enumerable.Contains<string>(FilterNames,d.Name));
                    FileNode[] sortColumns = QueryContext.SortColumns;
                    foreach (var column in columns) {
                        if (column.IsDisabled || (column.Parent != null && column.Parent.IsDisabled)) continue;
                        bool found = false;
                        foreach (var sorted in sortColumns)
                            if (sorted.Name == column.Name) {
                                found = true;
                                break;
                            }
                        if (found) continue;
                        AppendResult appended;
                        column.Sorter.Append(ref result,QueryContext.IsAscending,out appended,out ok);
                        if (!ok) return null;
                    }
                }
                filter = null;
                predicate = null;
                combined = null;
                if (FilterExpression != null) param = FilterExpression.Parameters[0]; else {
                    if (parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    param = parameter;
                }
                BuildPredicate(entry, FilterNames, param, out filter, out predicate, out ok);
                if (!ok) return null;
                if (FilterExpression != null) {
                    if (filter != null) {
                        System.Linq.Expressions.BinaryExpression both = System.Linq.Expressions.Expression.AndAlso(filter.Body, FilterExpression.Body);
                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(both, param);
                        combined = (ItemType d) => predicate(d) && FilterPredicate(d);
                    } else {
                        filter = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (filter != null)
                    result = !(result is System.Linq.IQueryable<ItemType>) ? System.Linq.Enumerable.Where(result, (combined != null) ? combined : predicate) : System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(result), filter);
                return result;
            }
        }
        
        public partial class ByFlagFirstQuery<ItemType> :
        QueryBase<ItemType> where ItemType :
        IFileEntry {
            /// <summary>
            /// Holds names for this query; the members shown here only store them and copy them.
            /// </summary>
            protected string[] FileNames = null;
            public ByFlagFirstQuery(string[] fileNames) {
                FileNames = fileNames;
            }
            /// <summary>
            /// Like the other clones, it shares the FileNames array rather than copying it, and it
            /// takes over ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone() {
                return new ByFlagFirstQuery<ItemType>(FileNames) {
                    ParameterExpr = this.ParameterExpr
                };
            }
        }
    }
}
