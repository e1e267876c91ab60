/*
 * Nested query classes that produce an ordered, optionally filtered sequence of file entries for a
 * FileListView. Enumerate first sorts Source by one key read through IFileEntry on each entry cast
 * to AudioRecord, ascending or descending according to QueryContext.SortAscending. It then lets
 * the current column's sorter extend the ordering, appends sorters for visible named columns not
 * yet in QueryContext.SortColumns, and finally merges the predicate from BuildPredicate with any
 * FilterExpression. Any step that reports failure through succeeded ends the call with a null
 * sequence. Clone creates a fresh instance that carries over the column names and ParameterExpr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView
    {
        #region Классы поиска и сортировки

        /// <summary>
        ///     Поиск и сортировка по свойству типа 'Int32' класса 'AudioRecord'.
        /// </summary>
        public partial class IntKeyOrdering<ItemType> : FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Runs four stages in a fixed order: primary sort, chained column sort, appended sorts
            /// for named columns, then filtering. Each sorting stage receives the sequence built by
            /// the one before it.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(IFileEntry entry,
                out bool succeeded)
            {
                var result = default(IEnumerable<ItemType>);
                var items = default(IEnumerable<ItemType>);
                var matchingColumns = default(IEnumerable<FileNode>);
                var sortColumns = new FileNode[default(int)];
                var alreadySorted = default(bool);
                var appendResult = default(AppendResult);
                var filter = default(Expression<Func<ItemType, bool>>);
                Func<ItemType, bool> combinedPredicate = null;
                var lambdaParameter = default(ParameterExpression);
                Func<FileNode, bool> nameMatch = null;
                Func<ItemType, bool> combined = null;
                // Starts as true so that a call with no current column, no names and a successful
                // BuildPredicate reports success. Each later stage overwrites it and returns null
                // on false.
                succeeded = true;
                // The direction is read once here. The same flag is later passed to Append, so
                // every appended column sorts in the same direction as the primary key.
                if (QueryContext.SortAscending)
                {
                    // For a queryable source the key selector is built as an expression tree, so a
                    // LINQ provider can translate the ordering. Any other source is ordered in
                    // memory through a delegate.
                    if (Source is IQueryable<ItemType>)
                    {
                        var queryable = Source.AsQueryable();
                        var itemParam = Expression.Parameter(typeof (ItemType), "d");
                        // Builds the member access from the SortKey getter found on IFileEntry.
                        // TypeAs mirrors the as-cast in GetSortKey, so both branches read the key
                        // the same way.
                        var keyProperty = Expression.Property
                            (Expression.TypeAs(itemParam, typeof (AudioRecord)),
                                typeof (IFileEntry).GetMethod
                                    ("get_SortKey",
                                        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance,
                                        null,
                                        new Type[default(int)],
                                        null));
                        var parameters = new ParameterExpression[] {itemParam};
                        // Ordering through Queryable.OrderBy keeps items an IQueryable. Because of
                        // that, the runtime type check before filtering later picks the
                        // expression-based Where.
                        items = queryable.OrderBy(Expression.Lambda<Func<ItemType, int>>(keyProperty, parameters));
                    }
                    else
                        items = ((Source.OrderBy
                            (new
                                Func<ItemType, int>(
                                    GetSortKey))));
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var
                            queryable = Source.AsQueryable();
                        var itemParam = Expression.Parameter(typeof (ItemType), "d");
                        var keyProperty = Expression.Property
                            (Expression.TypeAs(itemParam, typeof (AudioRecord)),
                                typeof (IFileEntry).GetMethod
                                    ("get_SortKey",
                                        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance,
                                        null,
                                        new Type[default(int)],
                                        null));
                        var parameters = new ParameterExpression[] {itemParam};
                        items = queryable.OrderByDescending(Expression.Lambda<Func<ItemType, int>>(keyProperty, parameters));
                    }
                    else
                        items =
                            ((Source.OrderByDescending
                                (new
                                    Func<ItemType, int>(
                                        GetSortKeyAlt))));
                }
                // ApplyChain takes items by ref, so the current column's sorter can replace the
                // sequence with its own extended ordering.
                if (QueryContext.CurrentColumn != null)
                {
                    QueryContext.CurrentColumn.Sorter.ApplyChain(ref items, out succeeded);
                    if (!succeeded)
                        return default(IEnumerable<ItemType>);
                }
                // Extra sorting applies only when at least one column name was supplied. A null or
                // empty array skips straight to filtering.
                if (selectedNames != null && selectedNames.Length > default(int))
                {
                    var allColumns = QueryContext.Columns;
                    if (nameMatch == null)
                        nameMatch = (d => selectedNames.Contains(d.Name));
                    // Where is deferred here. The name test against selectedNames runs column by
                    // column as the foreach below enumerates QueryContext.Columns.
                    matchingColumns = allColumns.Where(nameMatch);
                    sortColumns = QueryContext.SortColumns;
                    foreach (var column in matchingColumns)
                    {
                        // A column is skipped when it is hidden itself or when its direct parent
                        // is hidden. Only one level of parent is checked.
                        if (column.IsHidden || (column.Parent != null && column.Parent.IsHidden))
                            continue;
                        alreadySorted = false;
                        // Linear name comparison against the active sort columns prevents sorting
                        // twice by the same column. Example: with names {"A","B"} and SortColumns
                        // holding "A", only B's sorter is appended.
                        foreach (var sorted in sortColumns)
                        {
                            if (sorted.Name != (column.Name)) continue;
                            alreadySorted = true;
                            break;
                        }
                        if (alreadySorted) continue;
                        // Append also takes items by ref, so each appended column builds on the
                        // ordering from the previous one. The iteration order of
                        // QueryContext.Columns decides their priority.
                        column.Sorter.Append
                            (ref items, QueryContext.SortAscending, out appendResult, out succeeded);
                        if (!succeeded)
                            return default(IEnumerable<ItemType>);
                    }
                }

                filter = null;
                var predicate = default(Func<ItemType, bool>);
                // Reusing the parameter of FilterExpression lets its body and the body from
                // BuildPredicate be joined with AndAlso under one ParameterExpression. Otherwise
                // the cached parameter field is created once and reused on later calls.
                if (FilterExpression != null)
                    lambdaParameter = FilterExpression.Parameters[default(int)];
                else
                    lambdaParameter = parameter ??
                          (parameter = Expression.Parameter(typeof (ItemType), "d"));
                // BuildPredicate returns the same condition in two forms: an expression for
                // queryable sequences and a delegate for in-memory ones.
                BuildPredicate(entry, selectedNames, lambdaParameter,
                    out filter, out predicate, out succeeded);
                if (!succeeded)
                    return default(IEnumerable<ItemType>);
                // Merges the two conditions case by case. With both present, the expression bodies
                // and the delegates are each joined with a short-circuit AND. With only
                // FilterExpression present, it replaces both outputs. Without FilterExpression,
                // the output of BuildPredicate is used unchanged.
                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        filter =
                            Expression.Lambda<Func<ItemType, bool>>
                                (Expression.AndAlso(filter.Body,
                                    FilterExpression.Body), lambdaParameter);
                        // The delegate form has to match the merged expression. This keeps
                        // in-memory sequences filtered by the same two conditions as queryable
                        // ones.
                        combinedPredicate =
                            (combined =
                                (d => predicate(d) && FilterPredicate(d))
                                    );
                    }
                    else
                    {
                        filter = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // Filtering is applied only when an expression exists; a null filter leaves the
                // sorted sequence unfiltered. The path is then chosen by the runtime type of
                // items, not of Source.
                if (filter != null)
                    if (items is IQueryable<ItemType>)
                        items = items.AsQueryable().Where(filter);
                    else
                        items = items.Where(combinedPredicate ?? predicate);

                // The returned sequence is still deferred. Sorting and filtering run only when the
                // caller enumerates it.
                result = items;
                return result;
            }

            /// <summary>
            /// Delegate key for the ascending in-memory path. It reads SortKey through the
            /// IFileEntry interface after the as-cast to AudioRecord.
            /// </summary>
            private static int GetSortKey(ItemType d)
            {
                return ((IFileEntry)(d as AudioRecord)).SortKey;
            }

            /// <summary>
            /// Delegate key for the descending in-memory path. It reads the same SortKey value as
            /// GetSortKey.
            /// </summary>
            private static int GetSortKeyAlt(ItemType d)
            {
                return ((IFileEntry)(d as AudioRecord)).SortKey;
            }
        }

        /// <summary>
        ///     Поиск и сортировка по свойству типа 'Nullable`1' класса 'AudioRecord'.
        /// </summary>
        public class FlagSortedQuery<ItemType> : FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Names of columns whose sorters are appended after the primary ordering. The same
            /// array is also passed to BuildPredicate.
            /// </summary>
            protected string[] selectedNames = null;

            /// <summary>
            /// Keeps the reference to the caller's array, so later changes to its elements are seen
            /// by this query.
            /// </summary>
            public FlagSortedQuery(string[] names)
            {
                selectedNames = names;
            }

            /// <summary>
            /// The copy receives the same names array reference and the same ParameterExpr. Any
            /// filter expressions built from that parameter stay compatible with the clone.
            /// </summary>
            public override IQueryCopy Clone()
            {
                var copy = new FlagSortedQuery<ItemType>(selectedNames)
                {
                    ParameterExpr = ParameterExpr
                };
                return copy;
            }

            /// <summary>
            /// Follows the same four-stage flow as IntKeyOrdering, but the primary key is the
            /// nullable ArchiveProperty flag.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(IFileEntry entry,
                out bool succeeded)
            {
                var result = default(IEnumerable<ItemType>);
                var items = default(IEnumerable<ItemType>);
                var matchingColumns = default(IEnumerable<FileNode>);
                var sortColumns = new FileNode[default(int)];
                var alreadySorted = default(bool);
                var appendResult = default(AppendResult);
                var filter = default(Expression<Func<ItemType, bool>>);
                Func<ItemType, bool> combinedPredicate = null;
                var lambdaParameter = default(ParameterExpression);
                Func<FileNode, bool> nameMatch = null;
                Func<ItemType, bool> combined = null;
                succeeded = true;
                // For nullable keys, the default comparer ranks null below any value. Example:
                // flags {true, null, false} sort ascending as null, false, true, and descending as
                // true, false, null.
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var queryable = Source.AsQueryable();
                        var itemParam = Expression.Parameter(typeof (ItemType), "d");
                        // The getter is looked up on IFileEntry and declared as bool?. The lambda
                        // below must therefore be typed Func<ItemType, bool?>, or
                        // Expression.Lambda rejects the body type.
                        var keyProperty = Expression.Property
                            (Expression.TypeAs(itemParam, typeof (AudioRecord)),
                                typeof (IFileEntry).GetMethod
                                    ("get_ArchiveProperty",
                                        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance,
                                        null,
                                        new Type[default(int)],
                                        null));
                        var parameters = new ParameterExpression[] {itemParam};
                        items = queryable.OrderBy(Expression.Lambda<Func<ItemType, bool?>>(keyProperty, parameters));
                    }
                    else
                        items = ((Source.OrderBy
                            (new
                                Func<ItemType, bool?>(
                                    GetFlagKey))));
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var
                            queryable = Source.AsQueryable();
                        var itemParam = Expression.Parameter(typeof (ItemType), "d");
                        var keyProperty = Expression.Property
                            (Expression.TypeAs(itemParam, typeof (AudioRecord)),
                                typeof (IFileEntry).GetMethod
                                    ("get_ArchiveProperty",
                                        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance,
                                        null,
                                        new Type[default(int)],
                                        null));
                        var parameters = new ParameterExpression[] {itemParam};
                        // Descending order through the queryable path keeps items an IQueryable
                        // for the later expression-based Where.
                        items = queryable
                            .OrderByDescending(Expression.Lambda<Func<ItemType, bool?>>(keyProperty, parameters));
                    }
                    else
                        items =
                            ((Source.OrderByDescending
                                (new
                                    Func<ItemType, bool?>(
                                        GetFlagKeyAlt))));
                }
                if (QueryContext.CurrentColumn != null)
                {
                    // The chain step is identical across these query classes and does not depend
                    // on which flag was used as the primary key.
                    QueryContext.CurrentColumn.Sorter.ApplyChain(ref items, out succeeded);
                    if (!succeeded)
                        return default(IEnumerable<ItemType>);
                }
                if (selectedNames != null && selectedNames.Length > default(int))
                {
                    // Column selection is the same as in IntKeyOrdering: visible named columns not
                    // already sorted are appended in column order.
                    var allColumns = QueryContext.Columns;
                    if (nameMatch == null)
                        nameMatch = (d => selectedNames.Contains(d.Name));
                    matchingColumns = allColumns.Where(nameMatch);
                    sortColumns = QueryContext.SortColumns;
                    foreach (var column in matchingColumns)
                    {
                        if (column.IsHidden || (column.Parent != null && column.Parent.IsHidden))
                            continue;
                        alreadySorted = false;
                        foreach (var sorted in sortColumns)
                        {
                            if (sorted.Name != (column.Name)) continue;
                            alreadySorted = true;
                            break;
                        }
                        if (alreadySorted) continue;
                        column.Sorter.Append
                            (ref items, QueryContext.SortAscending, out appendResult, out succeeded);
                        if (!succeeded)
                            return default(IEnumerable<ItemType>);
                    }
                }

                filter = null;
                var predicate = default(Func<ItemType, bool>);
                // When FilterExpression exists, its own parameter is shared with BuildPredicate,
                // so the AndAlso merge refers to a single parameter.
                if (FilterExpression != null)
                    lambdaParameter = FilterExpression.Parameters[default(int)];
                else
                    lambdaParameter = parameter ??
                          (parameter = Expression.Parameter(typeof (ItemType), "d"));
                BuildPredicate(entry, selectedNames, lambdaParameter,
                    out filter, out predicate, out succeeded);
                if (!succeeded)
                    return default(IEnumerable<ItemType>);
                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        filter =
                            Expression.Lambda<Func<ItemType, bool>>
                                (Expression.AndAlso(filter.Body,
                                    FilterExpression.Body), lambdaParameter);
                        // The merged delegate calls predicate first; FilterPredicate runs only for
                        // entries that pass it.
                        combinedPredicate =
                            (combined =
                                (d => predicate(d) && FilterPredicate(d))
                                    );
                    }
                    else
                    {
                        filter = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (filter != null)
                    if (items is IQueryable<ItemType>)
                        items = items.AsQueryable().Where(filter);
                    else
                        items = items.Where(combinedPredicate ?? predicate);

                result = items;
                return result;
            }

            /// <summary>
            /// Ascending in-memory key: the ArchiveProperty value read through IFileEntry, where
            /// null sorts before false.
            /// </summary>
            private static bool? GetFlagKey(ItemType d)
            {
                return ((IFileEntry)(d as AudioRecord)).ArchiveProperty;
            }

            /// <summary>
            /// Descending in-memory key. It returns the same ArchiveProperty value, and
            /// OrderByDescending reverses the order.
            /// </summary>
            private static bool? GetFlagKeyAlt(ItemType d)
            {
                return ((IFileEntry)(d as AudioRecord)).ArchiveProperty;
            }
        }

        /// <summary>
        ///     Поиск и сортировка по свойству типа 'Nullable`1' класса 'AudioRecord'.
        /// </summary>
        public class StateSortedQuery<ItemType> : FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Column names used both to append extra sorters and to build the filter. A null or
            /// empty array disables the appended sorting.
            /// </summary>
            protected string[] selectedNames = null;

            /// <summary>
            /// Stores the array reference as given; Clone hands the same reference to the new
            /// instance.
            /// </summary>
            public StateSortedQuery(string[] names)
            {
                selectedNames = names;
            }

            /// <summary>
            /// Produces an independent query object that shares the names array and the parameter
            /// expression with this one.
            /// </summary>
            public override IQueryCopy Clone()
            {
                var copy = new StateSortedQuery<ItemType>(selectedNames)
                {
                    ParameterExpr = ParameterExpr
                };
                return copy;
            }

            /// <summary>
            /// Same pipeline as FlagSortedQuery, with CompressedProperty as the nullable primary
            /// key. Entries with a null value sort first ascending and last descending.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(IFileEntry entry,
                out bool succeeded)
            {
                var result = default(IEnumerable<ItemType>);
                var items = default(IEnumerable<ItemType>);
                var matchingColumns = default(IEnumerable<FileNode>);
                var sortColumns = new FileNode[default(int)];
                var alreadySorted = default(bool);
                var appendResult = default(AppendResult);
                var filter = default(Expression<Func<ItemType, bool>>);
                Func<ItemType, bool> combinedPredicate = null;
                var lambdaParameter = default(ParameterExpression);
                Func<FileNode, bool> nameMatch = null;
                Func<ItemType, bool> combined = null;
                succeeded = true;
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var queryable = Source.AsQueryable();
                        var itemParam = Expression.Parameter(typeof (ItemType), "d");
                        // Reads CompressedProperty through its IFileEntry getter on the entry cast
                        // with TypeAs to AudioRecord, matching the in-memory key methods.
                        var keyProperty = Expression.Property
                            (Expression.TypeAs(itemParam, typeof (AudioRecord)),
                                typeof (IFileEntry).GetMethod
                                    ("get_CompressedProperty",
                                        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance,
                                        null,
                                        new Type[default(int)],
                                        null));
                        var parameters = new ParameterExpression[] {itemParam};
                        items = queryable.OrderBy(Expression.Lambda<Func<ItemType, bool?>>(keyProperty, parameters));
                    }
                    else
                        items = ((Source.OrderBy
                            (new
                                Func<ItemType, bool?>(
                                    GetStateKey))));
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var
                            queryable = Source.AsQueryable();
                        var itemParam = Expression.Parameter(typeof (ItemType), "d");
                        var keyProperty = Expression.Property
                            (Expression.TypeAs(itemParam, typeof (AudioRecord)),
                                typeof (IFileEntry).GetMethod
                                    ("get_CompressedProperty",
                                        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance,
                                        null,
                                        new Type[default(int)],
                                        null));
                        var parameters = new ParameterExpression[] {itemParam};
                        items = queryable
                            .OrderByDescending(Expression.Lambda<Func<ItemType, bool?>>(keyProperty, parameters));
                    }
                    else
                        items =
                            ((Source.OrderByDescending
                                (new
                                    Func<ItemType, bool?>(
                                        GetStateKeyAlt))));
                }
                if (QueryContext.CurrentColumn != null)
                {
                    // A false result from ApplyChain ends the call before any appended sorting or
                    // filtering runs.
                    QueryContext.CurrentColumn.Sorter.ApplyChain(ref items, out succeeded);
                    if (!succeeded)
                        return default(IEnumerable<ItemType>);
                }
                if (selectedNames != null && selectedNames.Length > default(int))
                {
                    var allColumns = QueryContext.Columns;
                    if (nameMatch == null)
                        nameMatch = (d => selectedNames.Contains(d.Name));
                    matchingColumns = allColumns.Where(nameMatch);
                    sortColumns = QueryContext.SortColumns;
                    foreach (var column in matchingColumns)
                    {
                        if (column.IsHidden || (column.Parent != null && column.Parent.IsHidden))
                            continue;
                        alreadySorted = false;
                        foreach (var sorted in sortColumns)
                        {
                            if (sorted.Name != (column.Name)) continue;
                            alreadySorted = true;
                            break;
                        }
                        if (alreadySorted) continue;
                        // Append receives the shared sort direction, so an appended column never
                        // reverses the primary direction.
                        column.Sorter.Append
                            (ref items, QueryContext.SortAscending, out appendResult, out succeeded);
                        if (!succeeded)
                            return default(IEnumerable<ItemType>);
                    }
                }

                filter = null;
                var predicate = default(Func<ItemType, bool>);
                if (FilterExpression != null)
                    lambdaParameter = FilterExpression.Parameters[default(int)];
                else
                    lambdaParameter = parameter ??
                          (parameter = Expression.Parameter(typeof (ItemType), "d"));
                // A false succeeded from BuildPredicate discards the sorted sequence and returns
                // null.
                BuildPredicate(entry, selectedNames, lambdaParameter,
                    out filter, out predicate, out succeeded);
                if (!succeeded)
                    return default(IEnumerable<ItemType>);
                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        // The merged lambda reuses lambdaParameter, which is the parameter already
                        // referenced by the FilterExpression body.
                        filter =
                            Expression.Lambda<Func<ItemType, bool>>
                                (Expression.AndAlso(filter.Body,
                                    FilterExpression.Body), lambdaParameter);
                        combinedPredicate =
                            (combined =
                                (d => predicate(d) && FilterPredicate(d))
                                    );
                    }
                    else
                    {
                        filter = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // The ordering built above is kept; Where only removes entries and does not
                // reorder them.
                if (filter != null)
                    if (items is IQueryable<ItemType>)
                        items = items.AsQueryable().Where(filter);
                    else
                        items = items.Where(combinedPredicate ?? predicate);

                result = items;
                return result;
            }

            /// <summary>
            /// Ascending in-memory key reading CompressedProperty through the IFileEntry interface.
            /// </summary>
            private static bool? GetStateKey(ItemType d)
            {
                return ((IFileEntry)(d as AudioRecord)).CompressedProperty;
            }

            /// <summary>
            /// Descending in-memory key, returning the same CompressedProperty value for
            /// OrderByDescending.
            /// </summary>
            private static bool? GetStateKeyAlt(ItemType d)
            {
                return ((IFileEntry)(d as AudioRecord)).CompressedProperty;
            }
        }

        /// <summary>
        ///     Поиск и сортировка по свойству типа 'Nullable`1'.
        /// </summary>
        public partial class CopyableFileQuery<ItemType> : FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Column names given at construction. Clone passes them on to the copy.
            /// </summary>
            protected string[] Names = null;

            /// <summary>
            /// Stores the reference to the supplied array; no element copy is made here.
            /// </summary>
            public CopyableFileQuery(string[] names)
            {
                Names = names;
            }

            /// <summary>
            /// Creates a new CopyableFileQuery with the same Names reference and ParameterExpr, so
            /// expressions built on that parameter stay valid for the copy.
            /// </summary>
            public override IQueryCopy Clone()
            {
                var copy = new CopyableFileQuery<ItemType>(Names)
                {
                    ParameterExpr = ParameterExpr
                };
                return copy;
            }
        }
        #endregion
    }
}
#pragma warning restore 1591
