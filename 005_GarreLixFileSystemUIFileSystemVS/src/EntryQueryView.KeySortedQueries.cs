/*
 * Builds ordered, filtered item sequences for the entry query view. There is one query class per
 * key: the int member __2045281002, the string member _860114865, the nullable DateTime member
 * _380215588 and the string member _1800041906. Each Execute follows the same pipeline. It first
 * orders Source by its key, using an expression tree when Source is IQueryable and a cached
 * delegate when it is not. Then the primary sort column, and each selected visible column that is
 * not already sorted, can add ordering. Finally it builds the column filter, ANDs it with
 * FilterExpression when that is set, and applies it. A failing step clears succeeded and makes
 * Execute return null at once. Otherwise the result is a deferred sequence that a per-call closure
 * object helps filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class EntryQueryView : DependencyObject, IPagedDocument {
        /// <summary>Provides sorting by Id value.</summary>
        /// <typeparam name="ItemType">Entity type.</typeparam>
        public partial class IdSortedQuery<ItemType> : CachedEntitySource<ItemType>
            where ItemType : class, DataSource {

            /// <summary>
            /// Builds the result as a deferred chain of LINQ operators over Source. succeeded
            /// starts true and is only cleared by the ordering, append and filter steps, each of
            /// which makes the method return null immediately, so a null return means failure
            /// rather than an empty result.
            /// </summary>
            public override IEnumerable<ItemType> Execute(DataSource dataSource, out bool succeeded) {
                IEnumerable<ItemType> sorted;
                Func<FileNode, bool> isSelected = null;
                Func<ItemType, bool> combined = null;
                // A fresh closure per call holds this call's column filter. A later Execute cannot
                // change the filter that an earlier returned sequence still tests through Matches.
                var closure = new IdQueryClosure();
                closure.owner = this;
                succeeded = true;
                // Direction comes from QueryContext.IsAscending alone, and the same flag is also
                // passed to each appended column sorter below.
                if (QueryContext.IsAscending) {
                    // A queryable source gets an expression tree instead of a delegate, so its
                    // provider can translate the ordering itself rather than calling compiled code
                    // on each item.
                    if (Source is IQueryable<ItemType>) {
                        var q = Queryable.AsQueryable(Source);
                        ParameterExpression arg = Expression.Parameter(typeof(ItemType), "d");
                        // The key lambda d => d.__2045281002 is built by hand. GetMethod finds the
                        // parameterless instance getter get___2045281002 on DataSource, public or
                        // not, and Expression.Property turns that accessor into a property access
                        // on the parameter.
                        MemberExpression property = Expression.Property(arg, typeof(DataSource).GetMethod("get___2045281002", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        sorted = Queryable.OrderBy(q, Expression.Lambda<Func<ItemType, int>>(property, new[] { arg }));
                    } else {
                        // The key delegate is created once and kept in SortIndexAscending, so
                        // later calls reuse it instead of allocating a new one.
                        if (SortIndexAscending == null) SortIndexAscending = SelectId;
                        // Enumerable.OrderBy is stable, so items with equal keys keep their Source
                        // order. For example, a=3, b=1, c=3 comes out as b, a, c.
                        sorted = Enumerable.OrderBy(Source, SortIndexAscending);
                    }
                } else {
                    // The descending branch mirrors the ascending one, switching only to
                    // OrderByDescending.
                    if (Source is IQueryable<ItemType>) {
                        var q = Queryable.AsQueryable(Source);
                        ParameterExpression arg = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression property = Expression.Property(arg, typeof(DataSource).GetMethod("get___2045281002", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        sorted = Queryable.OrderByDescending(q, Expression.Lambda<Func<ItemType, int>>(property, new[] { arg }));
                    } else {
                        // SelectIdDescending reads the same key as SelectId, so the reversal comes
                        // from OrderByDescending alone. Keys 3, 1, 2 come out as 3, 2, 1.
                        if (SortIndexDescending == null) SortIndexDescending = SelectIdDescending;
                        sorted = Enumerable.OrderByDescending(Source, SortIndexDescending);
                    }
                }

                // The primary column's sorter receives sorted by reference and may replace it with
                // a further-ordered sequence. If it fails, the whole query is abandoned.
                if (QueryContext.PrimarySortColumn != null) {
                    QueryContext.PrimarySortColumn.Sorter.ApplyOrdering<ItemType>(ref sorted, out succeeded); if (!succeeded) return null;
                }

                // Secondary ordering runs only when column names were given. A null or empty
                // IndexFilterNames skips straight to filtering.
                if (IndexFilterNames != null && IndexFilterNames.Length > 0) {
                    FileNode[] allColumns = QueryContext.AllColumns;
                    if (isSelected == null) isSelected = IsSelectedName;
                    // Columns are taken in AllColumns order, not in IndexFilterNames order. A name
                    // listed twice still selects its column once, and a name with no matching
                    // column adds nothing.
                    var selected = Enumerable.Where(allColumns, isSelected);
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (var column in selected) {
                        // Hidden columns, and columns whose parent is hidden, add no ordering.
                        // Only the direct parent is checked, not further ancestors.
                        if (column.IsHidden
                            || (column.Parent != null && column.Parent.IsHidden)
                        ) { continue; }
                        // A column whose Name already appears among QueryContext.SortedColumns is
                        // skipped, so the same key is not ordered twice. The match uses exact,
                        // case-sensitive string equality.
                        var alreadySorted = false;
                        foreach (var sortedColumn in sortedColumns) {
                            if (sortedColumn.Name == column.Name) { alreadySorted = true; break; }
                        }
                        if (!alreadySorted) {
                            AppendResult appendResult;
                            // Each remaining column's sorter may extend sorted in the current
                            // direction. A failure stops the query with a null result.
                            column.Sorter.Append<ItemType>(ref sorted, QueryContext.IsAscending, out appendResult, out succeeded); if (!succeeded) return null;
                        }
                    }
                }

                // filterExpression ends up as the tree form of the final filter, and
                // closure.filter or combined as its delegate form. The two must agree, because
                // which one runs depends only on whether sorted is still queryable.
                Expression<Func<ItemType, bool>> filterExpression = null;
                closure.filter = null;

                ParameterExpression parameter;
                // The built filter must use the very same ParameterExpression as FilterExpression.
                // Their bodies are joined under one lambda, and a body referring to another
                // parameter object would not be bound by that lambda.
                if (FilterExpression != null) {
                    parameter = FilterExpression.Parameters[0];
                } else {
                    // Without a FilterExpression, a parameter is created once and kept in
                    // DefaultParameter, so repeated calls hand BuildFilter the same parameter
                    // object.
                    if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                // BuildFilter gives two matching forms of the column filter: an
                // expression tree for queries and a delegate, stored in closure.filter, for
                // in-memory lists. Either may come back null when there is nothing to filter.
                BuildFilter(dataSource, IndexFilterNames, parameter, out filterExpression, out closure.filter, out succeeded);
                // When filter building fails, the ordering built so far is discarded and null is
                // returned.
                if (!succeeded) return null;

                if (FilterExpression != null) {
                    // When both filters exist, the built filter comes first in the AndAlso.
                    // Matches uses the same order in memory, so FilterPredicate only runs on items
                    // that already passed the column filter.
                    if (filterExpression != null) {
                        var body = Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, new[] { parameter });
                        if (combined == null) combined = closure.Matches;
                    } else {
                        // With no column filter, FilterExpression and FilterPredicate are used
                        // unchanged as the tree and delegate forms.
                        filterExpression = FilterExpression;
                        closure.filter = FilterPredicate;
                    }
                }
                // Filtering is applied after ordering and is skipped entirely when neither filter
                // exists. The choice of tree or delegate follows the ordered sequence, not Source,
                // so a sorter that left it non-queryable switches it to the delegate.
                if (filterExpression != null) {
                    if (sorted is IQueryable<ItemType>) sorted = Queryable.Where(Queryable.AsQueryable(sorted), filterExpression);
                    else sorted = Enumerable.Where(sorted, (combined ?? closure.filter));
                }

                // Returned unevaluated: the ordering, filters and getters run each time the caller
                // enumerates the sequence.
                return sorted;
            }

            /// <summary>
            /// Reads the same int member that the queryable branch reaches through
            /// get___2045281002, so both branches order by one value.
            /// </summary>
            private static int SelectId(ItemType d) {
                var id = d.__2045281002;
                return id;
            }

            /// <summary>
            /// Returns exactly what SelectId returns; only OrderByDescending makes the order
            /// descending.
            /// </summary>
            private static int SelectIdDescending(ItemType d) {
                var id = d.__2045281002;
                return id;
            }

            /// <summary>
            /// Used as the Where predicate over QueryContext.AllColumns, and only after Execute has
            /// checked that IndexFilterNames is non-empty. Contains is a linear, case-sensitive
            /// match, so a name differing only in case selects nothing.
            /// </summary>
            private bool IsSelectedName(FileNode d) {
                return IndexFilterNames.Contains(d.Name);
            }

            /// <summary>
            /// This class holds state for the Matches delegate. filter is set inside Execute before
            /// Matches can be used, and owner gives access to FilterPredicate.
            /// </summary>
            internal sealed class IdQueryClosure {
                /// <summary>
                /// Set on each call from BuildFilter's delegate output; Matches calls it first.
                /// </summary>
                public Func<ItemType, bool> filter;
                /// <summary>
                /// Back reference through which Matches reaches this query's FilterPredicate.
                /// </summary>
                public IdSortedQuery<ItemType> owner;
                /// <summary>
                /// Execute hands out Matches only when both a built filter and FilterExpression
                /// exist, so filter has been set by then.
                /// </summary>
                public bool Matches(ItemType d) {
                    return filter(d) && owner.FilterPredicate(d);
                }
            }
        }

        /// <summary>Provides sorting by name value.</summary>
        /// <typeparam name="ItemType">Entity type.</typeparam>
        public class NameSortedQuery<ItemType> : CachedEntitySource<ItemType>
            where ItemType : class, DataSource {
            /// <summary>
            /// Static, so each is created once per closed generic type and shared by all its
            /// instances. That is possible because they wrap static methods and hold no instance
            /// state.
            /// </summary>
            private static Func<ItemType, string> nameAscendingKey;
            private static Func<ItemType, string> nameDescendingKey;
            /// <summary>Names of the selected columns.</summary>
            protected string[] selectedNames = null;
            /// <summary>Creates new instance of sorter.</summary>
            /// <param name="names">Names of the selected columns.</param>
            public NameSortedQuery(string[] names) {
                // The array is kept by reference, not copied. Later changes to it by the caller
                // change which columns this query appends and filters on.
                selectedNames = names;
            }
            /// <summary>Creates a copy of current sorter.</summary>
            /// <returns>The copy of current sorter.</returns>
            public override IQueryCopy Clone() {
                // The clone shares the same selectedNames array and takes over ParameterExpr.
                return new NameSortedQuery<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Same pipeline as IdSortedQuery.Execute, keyed on the string member _860114865 and
            /// driven by selectedNames for the column steps.
            /// </summary>
            public override IEnumerable<ItemType> Execute(DataSource dataSource, out bool succeeded) {
                IEnumerable<ItemType> sorted;
                Func<FileNode, bool> isSelected = null;
                Func<ItemType, bool> combined = null;
                var closure = new NameQueryClosure();
                closure.owner = this;
                succeeded = true;
                if (QueryContext.IsAscending) {
                    if (Source is IQueryable<ItemType>) {
                        var q = Queryable.AsQueryable(Source);
                        ParameterExpression arg = Expression.Parameter(typeof(ItemType), "d");
                        // Builds d => d._860114865 from the getter get__860114865, typed as a
                        // string key to match Func<ItemType, string>.
                        MemberExpression property = Expression.Property(arg, typeof(DataSource).GetMethod("get__860114865", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        sorted = Queryable.OrderBy(q, Expression.Lambda<Func<ItemType, string>>(property, new[] { arg }));
                    } else {
                        if (nameAscendingKey == null) nameAscendingKey = SelectName;
                        // In memory, strings are compared by the default string comparer, which is
                        // culture-sensitive, and a null name sorts before every non-null name.
                        sorted = Enumerable.OrderBy(Source, nameAscendingKey);
                    }
                } else {
                    if (Source is IQueryable<ItemType>) {
                        var q = Queryable.AsQueryable(Source);
                        ParameterExpression arg = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression property = Expression.Property(arg, typeof(DataSource).GetMethod("get__860114865", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        sorted = Queryable.OrderByDescending(q, Expression.Lambda<Func<ItemType, string>>(property, new[] { arg }));
                    } else {
                        if (nameDescendingKey == null) nameDescendingKey = SelectNameDescending;
                        // Descending reverses that comparison, so null names come last.
                        sorted = Enumerable.OrderByDescending(Source, nameDescendingKey);
                    }
                }

                if (QueryContext.PrimarySortColumn != null) {
                    QueryContext.PrimarySortColumn.Sorter.ApplyOrdering<ItemType>(ref sorted, out succeeded); if (!succeeded) return null;
                }

                // A null or empty selectedNames skips the append step only; BuildFilter below
                // still receives it.
                if (selectedNames != null && selectedNames.Length > 0) {
                    FileNode[] allColumns = QueryContext.AllColumns;
                    if (isSelected == null) isSelected = IsSelectedName;
                    var selected = Enumerable.Where(allColumns, isSelected);
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (var column in selected) {
                        if (column.IsHidden
                            || (column.Parent != null && column.Parent.IsHidden)
                        ) { continue; }
                        var alreadySorted = false;
                        foreach (var sortedColumn in sortedColumns) {
                            if (sortedColumn.Name == column.Name) { alreadySorted = true; break; }
                        }
                        if (!alreadySorted) {
                            AppendResult appendResult;
                            column.Sorter.Append<ItemType>(ref sorted, QueryContext.IsAscending, out appendResult, out succeeded); if (!succeeded) return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> filterExpression = null;
                closure.filter = null;

                ParameterExpression parameter;
                if (FilterExpression != null) {
                    parameter = FilterExpression.Parameters[0];
                } else {
                    if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                // BuildFilter runs even when selectedNames is null or empty and decides itself
                // whether any column filter results.
                BuildFilter(dataSource, selectedNames, parameter, out filterExpression, out closure.filter, out succeeded);
                if (!succeeded) return null;

                if (FilterExpression != null) {
                    if (filterExpression != null) {
                        var body = Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, new[] { parameter });
                        // Matches tests closure.filter first and then this query's
                        // FilterPredicate.
                        if (combined == null) combined = closure.Matches;
                    } else {
                        filterExpression = FilterExpression;
                        closure.filter = FilterPredicate;
                    }
                }
                if (filterExpression != null) {
                    if (sorted is IQueryable<ItemType>) sorted = Queryable.Where(Queryable.AsQueryable(sorted), filterExpression);
                    else sorted = Enumerable.Where(sorted, (combined ?? closure.filter));
                }

                // Deferred like the other queries; nothing is ordered or filtered until
                // enumeration.
                return sorted;
            }

            /// <summary>
            /// Reads the member that the queryable branch reaches through get__860114865.
            /// </summary>
            private static string SelectName(ItemType d) {
                var name = d._860114865;
                return name;
            }

            private static string SelectNameDescending(ItemType d) {
                var name = d._860114865;
                return name;
            }

            /// <summary>
            /// Case-sensitive linear match against selectedNames; only reached after Execute has
            /// checked that the array is non-empty.
            /// </summary>
            private bool IsSelectedName(FileNode d) {
                return selectedNames.Contains(d.Name);
            }

            /// <summary>
            /// Per-call holder with the same role as IdQueryClosure: filter comes from BuildFilter,
            /// and owner supplies FilterPredicate.
            /// </summary>
            internal sealed class NameQueryClosure {
                public Func<ItemType, bool> filter;
                public NameSortedQuery<ItemType> owner;
                public bool Matches(ItemType d) {
                    return filter(d) && owner.FilterPredicate(d);
                }
            }
        }

        /// <summary>Provides sorting by modification time.</summary>
        /// <typeparam name="ItemType">Entity type.</typeparam>
        public class ModifiedSortedQuery<ItemType> : CachedEntitySource<ItemType>
            where ItemType : class, DataSource {
            /// <summary>
            /// Nullable keys: in memory, Comparer&lt;DateTime?&gt;.Default treats null as lower
            /// than any date.
            /// </summary>
            private static Func<ItemType, DateTime?> modifiedAscendingKey;
            private static Func<ItemType, DateTime?> modifiedDescendingKey;
            /// <summary>Names of the selected columns.</summary>
            protected string[] selectedNames = null;
            /// <summary>Creates new instance of sorter.</summary>
            /// <param name="names">Names of the selected columns.</param>
            public ModifiedSortedQuery(string[] names) {
                // Stores the caller's array itself, so the caller's later edits show up in this
                // query.
                selectedNames = names;
            }
            /// <summary>Creates a copy of current sorter.</summary>
            /// <returns>The copy of current sorter.</returns>
            public override IQueryCopy Clone() {
                // The copy shares selectedNames and takes over ParameterExpr.
                return new ModifiedSortedQuery<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Same pipeline again, keyed on the nullable DateTime member _380215588.
            /// </summary>
            public override IEnumerable<ItemType> Execute(DataSource dataSource, out bool succeeded) {
                IEnumerable<ItemType> sorted;
                Func<FileNode, bool> isSelected = null;
                Func<ItemType, bool> combined = null;
                var closure = new ModifiedQueryClosure();
                closure.owner = this;
                succeeded = true;
                if (QueryContext.IsAscending) {
                    if (Source is IQueryable<ItemType>) {
                        var q = Queryable.AsQueryable(Source);
                        ParameterExpression arg = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression property = Expression.Property(arg, typeof(DataSource).GetMethod("get__380215588", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        // The lambda is typed Func<ItemType, DateTime?>, so the getter's return
                        // type must be DateTime? for Expression.Lambda to accept the body.
                        sorted = Queryable.OrderBy(q, Expression.Lambda<Func<ItemType, DateTime?>>(property, new[] { arg }));
                    } else {
                        if (modifiedAscendingKey == null) modifiedAscendingKey = SelectModified;
                        // With t1 earlier than t2, values t2, null, t1 come out as null, t1, t2.
                        sorted = Enumerable.OrderBy(Source, modifiedAscendingKey);
                    }
                } else {
                    if (Source is IQueryable<ItemType>) {
                        var q = Queryable.AsQueryable(Source);
                        ParameterExpression arg = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression property = Expression.Property(arg, typeof(DataSource).GetMethod("get__380215588", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        sorted = Queryable.OrderByDescending(q, Expression.Lambda<Func<ItemType, DateTime?>>(property, new[] { arg }));
                    } else {
                        if (modifiedDescendingKey == null) modifiedDescendingKey = SelectModifiedDescending;
                        // The same values in descending order give t2, t1, null.
                        sorted = Enumerable.OrderByDescending(Source, modifiedDescendingKey);
                    }
                }

                if (QueryContext.PrimarySortColumn != null) {
                    QueryContext.PrimarySortColumn.Sorter.ApplyOrdering<ItemType>(ref sorted, out succeeded); if (!succeeded) return null;
                }

                // Column steps use selectedNames, with the same hidden and already-sorted checks
                // as the other queries.
                if (selectedNames != null && selectedNames.Length > 0) {
                    FileNode[] allColumns = QueryContext.AllColumns;
                    if (isSelected == null) isSelected = IsSelectedName;
                    var selected = Enumerable.Where(allColumns, isSelected);
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (var column in selected) {
                        if (column.IsHidden
                            || (column.Parent != null && column.Parent.IsHidden)
                        ) { continue; }
                        var alreadySorted = false;
                        foreach (var sortedColumn in sortedColumns) {
                            if (sortedColumn.Name == column.Name) { alreadySorted = true; break; }
                        }
                        if (!alreadySorted) {
                            AppendResult appendResult;
                            column.Sorter.Append<ItemType>(ref sorted, QueryContext.IsAscending, out appendResult, out succeeded); if (!succeeded) return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> filterExpression = null;
                closure.filter = null;

                ParameterExpression parameter;
                if (FilterExpression != null) {
                    parameter = FilterExpression.Parameters[0];
                } else {
                    if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                // The parameter chosen above keeps the built filter and FilterExpression on one
                // lambda parameter.
                BuildFilter(dataSource, selectedNames, parameter, out filterExpression, out closure.filter, out succeeded);
                if (!succeeded) return null;

                if (FilterExpression != null) {
                    if (filterExpression != null) {
                        var body = Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, new[] { parameter });
                        // Matches joins the column filter and FilterPredicate in the same order as
                        // the AndAlso tree.
                        if (combined == null) combined = closure.Matches;
                    } else {
                        filterExpression = FilterExpression;
                        closure.filter = FilterPredicate;
                    }
                }
                if (filterExpression != null) {
                    if (sorted is IQueryable<ItemType>) sorted = Queryable.Where(Queryable.AsQueryable(sorted), filterExpression);
                    else sorted = Enumerable.Where(sorted, (combined ?? closure.filter));
                }

                return sorted;
            }

            /// <summary>
            /// Reads the member that the queryable branch reaches through get__380215588; it may be
            /// null.
            /// </summary>
            private static DateTime? SelectModified(ItemType d) {
                var modified = d._380215588;
                return modified;
            }

            /// <summary>
            /// Same value as SelectModified; only OrderByDescending reverses the order.
            /// </summary>
            private static DateTime? SelectModifiedDescending(ItemType d) {
                var modified = d._380215588;
                return modified;
            }

            private bool IsSelectedName(FileNode d) {
                return selectedNames.Contains(d.Name);
            }

            /// <summary>
            /// Per-call holder: filter is set from BuildFilter, and owner gives Matches access to
            /// FilterPredicate.
            /// </summary>
            internal sealed class ModifiedQueryClosure {
                public Func<ItemType, bool> filter;
                public ModifiedSortedQuery<ItemType> owner;
                public bool Matches(ItemType d) {
                    return filter(d) && owner.FilterPredicate(d);
                }
            }
        }

        /// <summary>Provides sorting by path value.</summary>
        /// <typeparam name="ItemType">Entity type.</typeparam>
        public partial class FilterQuery<ItemType> : CachedEntitySource<ItemType>
            where ItemType : class, DataSource {
            /// <summary>
            /// Static key caches shared by every instance of the same closed generic type.
            /// </summary>
            private static Func<ItemType, string> pathAscendingKey;
            private static Func<ItemType, string> pathDescendingKey;
            /// <summary>Names of the selected columns.</summary>
            protected string[] selectedNames = null;
            /// <summary>Creates new instance of sorter.</summary>
            /// <param name="names">Names of the selected columns.</param>
            public FilterQuery(string[] names) {
                // Keeps the array by reference, as the other queries do.
                selectedNames = names;
            }
            /// <summary>Creates a copy of current sorter.</summary>
            /// <returns>The copy of current sorter.</returns>
            public override IQueryCopy Clone() {
                // The copy shares selectedNames and takes over ParameterExpr.
                return new FilterQuery<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Same pipeline, keyed on the string member _1800041906. Its per-call closure is a
            /// CombinedFilterScope, used only through its owner, filter and Matches members.
            /// </summary>
            public override IEnumerable<ItemType> Execute(DataSource dataSource, out bool succeeded) {
                IEnumerable<ItemType> sorted;
                Func<FileNode, bool> isSelected = null;
                Func<ItemType, bool> combined = null;
                var closure = new CombinedFilterScope();
                closure.owner = this;
                succeeded = true;
                if (QueryContext.IsAscending) {
                    if (Source is IQueryable<ItemType>) {
                        var q = Queryable.AsQueryable(Source);
                        ParameterExpression arg = Expression.Parameter(typeof(ItemType), "d");
                        // Builds d => d._1800041906 through the getter get__1800041906.
                        MemberExpression property = Expression.Property(arg, typeof(DataSource).GetMethod("get__1800041906", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        sorted = Queryable.OrderBy(q, Expression.Lambda<Func<ItemType, string>>(property, new[] { arg }));
                    } else {
                        if (pathAscendingKey == null) pathAscendingKey = SelectPath;
                        // In memory, ordering uses the default culture-sensitive string
                        // comparison, with null values first.
                        sorted = Enumerable.OrderBy(Source, pathAscendingKey);
                    }
                } else {
                    if (Source is IQueryable<ItemType>) {
                        var q = Queryable.AsQueryable(Source);
                        ParameterExpression arg = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression property = Expression.Property(arg, typeof(DataSource).GetMethod("get__1800041906", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        sorted = Queryable.OrderByDescending(q, Expression.Lambda<Func<ItemType, string>>(property, new[] { arg }));
                    } else {
                        if (pathDescendingKey == null) pathDescendingKey = SelectPathDescending;
                        sorted = Enumerable.OrderByDescending(Source, pathDescendingKey);
                    }
                }

                if (QueryContext.PrimarySortColumn != null) {
                    QueryContext.PrimarySortColumn.Sorter.ApplyOrdering<ItemType>(ref sorted, out succeeded); if (!succeeded) return null;
                }

                // Secondary ordering is skipped for a null or empty selectedNames, but filtering
                // still runs.
                if (selectedNames != null && selectedNames.Length > 0) {
                    FileNode[] allColumns = QueryContext.AllColumns;
                    if (isSelected == null) isSelected = IsSelectedName;
                    var selected = Enumerable.Where(allColumns, isSelected);
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (var column in selected) {
                        if (column.IsHidden
                            || (column.Parent != null && column.Parent.IsHidden)
                        ) { continue; }
                        var alreadySorted = false;
                        foreach (var sortedColumn in sortedColumns) {
                            if (sortedColumn.Name == column.Name) { alreadySorted = true; break; }
                        }
                        if (!alreadySorted) {
                            AppendResult appendResult;
                            column.Sorter.Append<ItemType>(ref sorted, QueryContext.IsAscending, out appendResult, out succeeded); if (!succeeded) return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> filterExpression = null;
                closure.filter = null;

                ParameterExpression parameter;
                if (FilterExpression != null) {
                    parameter = FilterExpression.Parameters[0];
                } else {
                    if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                // The built filter and its delegate land in the closure, so Matches can later test
                // them with FilterPredicate.
                BuildFilter(dataSource, selectedNames, parameter, out filterExpression, out closure.filter, out succeeded);
                if (!succeeded) return null;

                if (FilterExpression != null) {
                    if (filterExpression != null) {
                        var body = Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, new[] { parameter });
                        // Only reached when both filters exist, so closure.filter is set before
                        // Matches can run.
                        if (combined == null) combined = closure.Matches;
                    } else {
                        filterExpression = FilterExpression;
                        closure.filter = FilterPredicate;
                    }
                }
                if (filterExpression != null) {
                    if (sorted is IQueryable<ItemType>) sorted = Queryable.Where(Queryable.AsQueryable(sorted), filterExpression);
                    else sorted = Enumerable.Where(sorted, (combined ?? closure.filter));
                }

                // A null result here means a step failed; otherwise the sequence is still
                // unevaluated.
                return sorted;
            }

            /// <summary>
            /// Reads the member that the queryable branch reaches through get__1800041906.
            /// </summary>
            private static string SelectPath(ItemType d) {
                var path = d._1800041906;
                return path;
            }

            /// <summary>
            /// Returns the same value as SelectPath; direction comes from OrderByDescending.
            /// </summary>
            private static string SelectPathDescending(ItemType d) {
                var path = d._1800041906;
                return path;
            }

            /// <summary>
            /// Case-sensitive match of a column name against selectedNames, used only after the
            /// non-empty check.
            /// </summary>
            private bool IsSelectedName(FileNode d) {
                return selectedNames.Contains(d.Name);
            }
        }
    }
}
