/*
 * Builds the sorted and filtered item sequences behind a file list. Each Enumerate first sorts
 * Source by one entry property (ModifiedDate, OptionalFlag or Flag). It then lets the context's
 * primary column sorter and any named, enabled, not-yet-sorted columns extend that order. Last, it
 * narrows the sequence with the filter from BuildPredicate, joined to any FilterExpression.
 * Queryable operators are used when the sequence is an IQueryable, so the work stays in the
 * expression tree; Enumerable operators are used otherwise. Any failing step sets succeeded to
 * false and returns null.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System.Linq;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    public partial class FileListView17 : System.Windows.DependencyObject, IPagedDocument {
        public partial class DateSortQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// Returns a lazy sequence. succeeded starts true and turns false only when a sorter or
            /// BuildPredicate fails, in which case null comes back instead of a partial query.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean succeeded) {
                succeeded = true;
                System.Collections.Generic.IEnumerable<ItemType> result;
                // The first key is ModifiedDate in the direction QueryContext gives. For example,
                // with IsAscending true the oldest entries lead before any column sorter is
                // applied.
                if (QueryContext.IsAscending) {
                    // An IQueryable source gets Queryable.OrderBy, so the key lambda stays an
                    // expression tree for its provider. A plain collection such as a list is
                    // sorted in memory by Enumerable.OrderBy. Each item is read through an as-cast
                    // to FileEntry9 and its IFileEntry view.
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).ModifiedDate);
                    else
                        result = System.Linq.Enumerable.OrderBy(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).ModifiedDate);
                } else {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).ModifiedDate);
                    else
                        result = System.Linq.Enumerable.OrderByDescending(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).ModifiedDate);
                }
                // The primary column's sorter receives result by reference and may replace it. If
                // it reports failure, nothing after it runs.
                if (QueryContext.PrimaryColumn != null) {
                    QueryContext.PrimaryColumn.Sorter.ApplyChain<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // Extra sorters come only from columns named in FileNames. A null or empty array
                // skips this block.
                if (FileNames != null && FileNames.Length > 0) {
                    // Names match by the default string equality, which is exact and
                    // case-sensitive. The columns come out in AllColumns order, not in FileNames
                    // order.
                    var columns = from d in QueryContext.AllColumns where FileNames.Contains(d.Name) select d;
                    var sortColumns = QueryContext.SortColumns;
                    foreach (var column in columns) {
                        // A column is skipped when it or its parent is disabled. && binds tighter
                        // than ||, so the parent is only tested when it exists.
                        if (column.IsDisabled || column.Parent != null && column.Parent.IsDisabled)
                            continue;
                        var found = false;
                        // Linear scan of the active sort columns by name. For example, with
                        // FileNames {"Size","Name"} and Name already sorted, only Size reaches
                        // Append.
                        foreach (var sorted in sortColumns) {
                            if (sorted.Name == column.Name) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            AppendResult appendResult;
                            // Each Append gets the result left by the previous step, in the same
                            // direction as the main key. A false succeeded abandons the whole
                            // query.
                            column.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                // filter is the expression form used on IQueryable results, and predicate is the
                // delegate form used in memory. combined holds the delegate AND of both when a
                // FilterExpression is also set.
                System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> filter = null;
                System.Func<ItemType, System.Boolean> predicate = null;
                System.Func<ItemType, System.Boolean> combined = null;
                System.Linq.Expressions.ParameterExpression param;
                // The parameter has to be the very object that the FilterExpression body refers
                // to, because both bodies are later joined under one lambda. A new
                // ParameterExpression, even one with the same name, would leave that body unbound.
                if (FilterExpression != null)
                    param = FilterExpression.Parameters[0];
                else {
                    // Without a FilterExpression, one parameter is created lazily and kept in the
                    // parameter field, so later calls on this query reuse it.
                    if (parameter == null)
                        parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    param = parameter;
                }
                // BuildPredicate receives the entry, the name array and the chosen parameter. It
                // yields both an expression and a delegate, and a null filter is treated below as
                // having no condition of its own.
                BuildPredicate(entry, FileNames, param, out filter, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                // If both the built filter and FilterExpression exist, they become one AndAlso
                // lambda plus a combined delegate. If only FilterExpression exists, it is used as
                // is with FilterPredicate. If neither exists, filter stays null and no Where is
                // added.
                if (FilterExpression != null) {
                    if (filter != null) {
                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(System.Linq.Expressions.Expression.AndAlso(filter.Body, FilterExpression.Body), param);
                        combined = d => predicate(d) && FilterPredicate(d);
                    } else {
                        filter = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // The IQueryable test looks at result as the sorters left it, not at Source,
                // because the sorters above may have replaced it by reference.
                if (filter != null) {
                    // For in-memory results, combined is taken when set and predicate otherwise,
                    // so the delegate path tests the same conditions as the expression path.
                    if (result is System.Linq.IQueryable<ItemType>)
                        result = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(result), filter);
                    else
                        result = System.Linq.Enumerable.Where(result, combined ?? predicate);
                }
                // Nothing has been enumerated yet. Sorting and filtering happen when the caller
                // iterates the returned sequence.
                return result;
            }
        }
        /// <summary>
        /// Keyed on OptionalFlag. Every later step matches the date query, with the column names
        /// held in NameFilter.
        /// </summary>
        public class NullableFlagSortedQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// These names both pick the extra sorters and go to BuildPredicate. Null or empty
            /// means no extra sorters.
            /// </summary>
            protected System.String[] NameFilter = null;
            /// <summary>
            /// Stores the given array reference as is, so later changes to that array are seen by
            /// this query.
            /// </summary>
            public NullableFlagSortedQuery(System.String[] names) {
                NameFilter = names;
            }
            /// <summary>
            /// The copy shares the same NameFilter array and carries over ParameterExpr. No other
            /// state of this instance is set on it here.
            /// </summary>
            public override IQueryCopy Clone() {
                return new NullableFlagSortedQuery<ItemType>(NameFilter) { ParameterExpr = ParameterExpr };
            }
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean succeeded) {
                succeeded = true;
                System.Collections.Generic.IEnumerable<ItemType> result;
                // OptionalFlag is the first key. With IsAscending false, the largest values come
                // first.
                if (QueryContext.IsAscending) {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).OptionalFlag);
                    else
                        result = System.Linq.Enumerable.OrderBy(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).OptionalFlag);
                } else {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).OptionalFlag);
                    else
                        result = System.Linq.Enumerable.OrderByDescending(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).OptionalFlag);
                }
                // A failing primary sorter ends the call with null before the named columns are
                // looked at.
                if (QueryContext.PrimaryColumn != null) {
                    QueryContext.PrimaryColumn.Sorter.ApplyChain<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }
                if (NameFilter != null && NameFilter.Length > 0) {
                    var columns = from d in QueryContext.AllColumns where NameFilter.Contains(d.Name) select d;
                    var sortColumns = QueryContext.SortColumns;
                    foreach (var column in columns) {
                        // Named columns that are disabled, or sit under a disabled parent, add no
                        // sorter.
                        if (column.IsDisabled || column.Parent != null && column.Parent.IsDisabled)
                            continue;
                        var found = false;
                        foreach (var sorted in sortColumns) {
                            if (sorted.Name == column.Name) {
                                found = true;
                                break;
                            }
                        }
                        // Only a named column not already in SortColumns is appended, so this loop
                        // never adds a second sorter for an active sort column.
                        if (!found) {
                            AppendResult appendResult;
                            column.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> filter = null;
                System.Func<ItemType, System.Boolean> predicate = null;
                System.Func<ItemType, System.Boolean> combined = null;
                System.Linq.Expressions.ParameterExpression param;
                // Reusing the FilterExpression parameter is what lets its body be ANDed with the
                // built filter in one lambda.
                if (FilterExpression != null)
                    param = FilterExpression.Parameters[0];
                else {
                    if (parameter == null)
                        parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    param = parameter;
                }
                BuildPredicate(entry, NameFilter, param, out filter, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                if (FilterExpression != null) {
                    if (filter != null) {
                        // Both bodies are rebound under param into one expression, while combined
                        // builds the same AND from the two delegates for the in-memory path.
                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(System.Linq.Expressions.Expression.AndAlso(filter.Body, FilterExpression.Body), param);
                        combined = d => predicate(d) && FilterPredicate(d);
                    } else {
                        filter = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (filter != null) {
                    // Queryable.Where keeps the filter as an expression, so a provider-backed
                    // result can apply it in its own query.
                    if (result is System.Linq.IQueryable<ItemType>)
                        result = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(result), filter);
                    else
                        result = System.Linq.Enumerable.Where(result, combined ?? predicate);
                }
                return result;
            }
        }
        /// <summary>
        /// Same pipeline again, keyed on Flag.
        /// </summary>
        public class FlagSortedQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            protected System.String[] NameFilter = null;
            public FlagSortedQuery(System.String[] names) {
                NameFilter = names;
            }
            public override IQueryCopy Clone() {
                // The clone gets the same name array reference and ParameterExpr.
                return new FlagSortedQuery<ItemType>(NameFilter) { ParameterExpr = ParameterExpr };
            }
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean succeeded) {
                succeeded = true;
                System.Collections.Generic.IEnumerable<ItemType> result;
                // With IsAscending true, lower Flag values come first, and the column sorters
                // below then refine the order.
                if (QueryContext.IsAscending) {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).Flag);
                    else
                        result = System.Linq.Enumerable.OrderBy(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).Flag);
                } else {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).Flag);
                    else
                        result = System.Linq.Enumerable.OrderByDescending(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).Flag);
                }
                if (QueryContext.PrimaryColumn != null) {
                    QueryContext.PrimaryColumn.Sorter.ApplyChain<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // The NameFilter names pick extra sort columns here and are passed to
                // BuildPredicate further down.
                if (NameFilter != null && NameFilter.Length > 0) {
                    var columns = from d in QueryContext.AllColumns where NameFilter.Contains(d.Name) select d;
                    var sortColumns = QueryContext.SortColumns;
                    foreach (var column in columns) {
                        if (column.IsDisabled || column.Parent != null && column.Parent.IsDisabled)
                            continue;
                        var found = false;
                        foreach (var sorted in sortColumns) {
                            if (sorted.Name == column.Name) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            AppendResult appendResult;
                            // The sort direction for appended columns always follows
                            // QueryContext.IsAscending, the same as the Flag key.
                            column.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> filter = null;
                System.Func<ItemType, System.Boolean> predicate = null;
                System.Func<ItemType, System.Boolean> combined = null;
                System.Linq.Expressions.ParameterExpression param;
                // When there is no FilterExpression, the cached parameter field supplies one
                // ParameterExpression for every call.
                if (FilterExpression != null)
                    param = FilterExpression.Parameters[0];
                else {
                    if (parameter == null)
                        parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    param = parameter;
                }
                BuildPredicate(entry, NameFilter, param, out filter, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                // An own filter and FilterExpression are joined with AndAlso; when there is no own
                // filter, FilterExpression and FilterPredicate stand alone.
                if (FilterExpression != null) {
                    if (filter != null) {
                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(System.Linq.Expressions.Expression.AndAlso(filter.Body, FilterExpression.Body), param);
                        combined = d => predicate(d) && FilterPredicate(d);
                    } else {
                        filter = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (filter != null) {
                    if (result is System.Linq.IQueryable<ItemType>)
                        result = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(result), filter);
                    else
                        result = System.Linq.Enumerable.Where(result, combined ?? predicate);
                }
                // On success this is the sorted and possibly filtered sequence; on any failure the
                // method has already returned null.
                return result;
            }
        }
        public partial class CloneableQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// Holds the names this query was built with, so that Clone can pass them on.
            /// </summary>
            protected System.String[] NameFilter = null;
            public CloneableQuery(System.String[] names) {
                NameFilter = names;
            }
            /// <summary>
            /// Rebuilds the query from the same name array and copies ParameterExpr across to the
            /// new instance.
            /// </summary>
            public override IQueryCopy Clone() {
                return new CloneableQuery<ItemType>(NameFilter) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
