/*
 * Turns a source sequence of file entries into a sorted, filtered sequence for a paged view. Each
 * BuildQuery first orders Source by one fixed field of the entry. When Source is an IQueryable, it
 * builds an expression tree that a LINQ provider can translate; otherwise it uses a plain lambda.
 * It then lets the context's primary sort column, and any named columns that are neither excluded
 * nor already sorted, append their own ordering. Last, it applies the filter from BuildFilter,
 * joined with any FilterExpression the query already holds, and returns null as soon as any step
 * reports failure through succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemVShellView : DependencyObject, IPagedDocument {
        public partial class NumericSortQuery<ItemType> : FileSystemVShellView.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: the root's MediaRating (__592675569).
            protected override string[] SortFields { get { return new[] { "MediaRating" }; } }
            /// <summary>
            /// The result depends on QueryContext.SortAscending, PrimarySortColumn, Columns and
            /// SortedColumns, on NameFilter, and on the query's own FilterExpression and
            /// FilterPredicate; entry is only handed on to BuildFilter. The OrderBy and Where calls
            /// made here are deferred, so they run when the result is enumerated.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                // Success is the default, so a query with no primary sort column and no name
                // filter, whose BuildFilter succeeds, reports true; every later step overwrites
                // this flag.
                succeeded = true;
                IEnumerable<ItemType> sorted = null;
                if ((this.QueryContext.SortAscending == true)) {
                    // The test uses the runtime type of Source, so an IQueryable held behind an
                    // IEnumerable reference still takes the expression path, and AsQueryable then
                    // hands it back as IQueryable.
                    if ((typeof(IQueryable<ItemType>).IsAssignableFrom(Source.GetType()) == true)) {
                        IQueryable<ItemType> query = Source.AsQueryable();
                        System.Linq.Expressions.ParameterExpression parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // Builds "d as FileEntry12" and reads the property whose getter,
                        // get___592675569, is found by reflection on FileEntry7 among public and
                        // non-public parameterless instance methods; Expression.Property accepts a
                        // getter MethodInfo this way. The lambda below is typed double?, which
                        // must match that property's type or Lambda throws.
                        System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(Data.FileSystemVShellDB.FileEntry12)), typeof(Data.FileSystemVShellDB.FileEntry7).GetMethod("get___592675569", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                        sorted = query.OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, double?>>(member, parameter));
                    }
                    else {
                        // The in-memory path reads the same value through a compiled lambda: cast
                        // with as to FileEntry12, then to FileEntry7, then read __592675569.
                        sorted = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as Data.FileSystemVShellDB.FileEntry12)).__592675569);
                    }
                }
                else {
                    if ((typeof(IQueryable<ItemType>).IsAssignableFrom(Source.GetType()) == true)) {
                        IQueryable<ItemType> query = Source.AsQueryable();
                        System.Linq.Expressions.ParameterExpression parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(Data.FileSystemVShellDB.FileEntry12)), typeof(Data.FileSystemVShellDB.FileEntry7).GetMethod("get___592675569", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                        // The key is the same as in the ascending branch and only
                        // OrderByDescending differs, so any change to the key must be made in both
                        // branches.
                        sorted = query.OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, double?>>(member, parameter));
                    }
                    else {
                        sorted = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as Data.FileSystemVShellDB.FileEntry12)).__592675569);
                    }
                }
                // sorted is passed by ref, so the primary column's sorter may replace the
                // sequence; its succeeded replaces the initial true, and false ends the method
                // with null.
                if ((QueryContext.PrimarySortColumn != null)) {
                    QueryContext.PrimarySortColumn.Sorter.AppendWithRecursive(ref sorted, out succeeded);
                    if ((succeeded == false)) {
                        return null;
                    }
                }
                // Null and empty NameFilter both skip column appending and go straight to
                // filtering.
                if (((NameFilter != null) 
                            && (NameFilter.Length > 0))) {
                    // Columns are matched by exact Name through Contains and visited in
                    // QueryContext.Columns order, so a name repeated in NameFilter still yields
                    // each matching column once.
                    IEnumerable<FileNode> columns = QueryContext.Columns.Where(d => NameFilter.Contains(d.Name));
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (FileNode column in columns) {
                        // A column is skipped when it or its direct parent is excluded; only one
                        // parent level is checked, and a column with no parent depends on its own
                        // flag alone.
                        if (((column.IsExcluded == true) 
                                    || ((column.Parent != null) 
                                    && (column.Parent.IsExcluded == true)))) {
                        }
                        else {
                            // A scan of SortedColumns by name keeps a column that the context
                            // already sorts from getting a second ordering appended.
                            bool alreadySorted = false;
                            foreach (FileNode sortedColumn in sortedColumns) {
                                if ((sortedColumn.Name == column.Name)) {
                                    alreadySorted = true;
                                    break;
                                }
                            }
                            if ((alreadySorted == false)) {
                                AppendResult appendResult;
                                // The appended ordering uses QueryContext.SortAscending, the same
                                // direction as the fixed first key, and may replace sorted through
                                // ref; a failure stops the loop and returns null.
                                column.Sorter.Append(ref sorted, QueryContext.SortAscending, out appendResult, out succeeded);
                                if ((succeeded == false)) {
                                    return null;
                                }
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> compiledFilter = null;
                Func<ItemType, bool> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression itemParameter = null;
                // Reusing the existing FilterExpression's parameter lets the expression built by
                // BuildFilter share one ParameterExpression with it; AndAlso over bodies bound to
                // different parameters would leave one parameter unbound when the lambda is
                // compiled or translated.
                if ((this.FilterExpression != null)) {
                    itemParameter = this.FilterExpression.Parameters[0];
                }
                else {
                    // The parameter is created once and kept in ItemParameter, so later calls on
                    // the same query reuse it.
                    if ((ItemParameter == null)) {
                        ItemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    itemParameter = ItemParameter;
                }
                // BuildFilter fills filterExpression and its delegate form compiledFilter from
                // entry and the names; a null filterExpression means the query adds no filter of
                // its own.
                BuildFilter(entry, NameFilter, itemParameter, out filterExpression, out compiledFilter, out succeeded);
                if ((succeeded == false)) {
                    return null;
                }
                if ((this.FilterExpression != null)) {
                    if ((filterExpression != null)) {
                        // Both conditions must hold. AndAlso short-circuits, so the
                        // FilterExpression body is evaluated only for items that pass the built
                        // filter.
                        System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, this.FilterExpression.Body);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, itemParameter);
                        // This delegate mirrors the combined expression for in-memory sequences:
                        // compiledFilter runs first, and FilterPredicate runs only when it returns
                        // true.
                        combinedFilter = delegate(ItemType d) {
                            return (compiledFilter(d) && this.FilterPredicate(d));
                        };
                    }
                    else {
                        // With no built filter, the query's own expression and predicate are used
                        // unchanged, and combinedFilter stays null, so the delegate choice below
                        // falls back to compiledFilter.
                        filterExpression = this.FilterExpression;
                        compiledFilter = this.FilterPredicate;
                    }
                }
                // Filtering comes after all ordering. The runtime type of sorted, which may now be
                // whatever the sorters returned, picks the expression path or the delegate path.
                if ((filterExpression != null)) {
                    if ((typeof(IQueryable<ItemType>).IsAssignableFrom(sorted.GetType()) == true)) {
                        sorted = sorted.AsQueryable().Where(filterExpression);
                    }
                    else {
                        // combinedFilter is set only when both filters exist; in every other case
                        // compiledFilter holds the one filter in use.
                        sorted = sorted.Where((combinedFilter != null) ? combinedFilter : compiledFilter);
                    }
                }
                // Example: SortAscending is false, a List is Source, there is no primary sort
                // column, NameFilter is {"Size"} where column Size is excluded, and there is no
                // FilterExpression. The result is OrderByDescending on __592675569 with nothing
                // appended, then Where with compiledFilter if BuildFilter returned an expression;
                // otherwise it is the ordered sequence itself.
                return sorted;
            }
        }

        /// <summary>
        /// Runs the same pipeline as NumericSortQuery, but its fixed first key is a string read
        /// through get___1325259344, and its names come from the NameFilters field set by the
        /// constructor.
        /// </summary>
        public class CommentSource<ItemType> : FileSystemVShellView.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: the root's NameOfFile (__1325259344).
            protected override string[] SortFields { get { return new[] { "NameOfFile" }; } }
            /// <summary>
            /// The names given at construction. Null or empty turns off column appending, while
            /// BuildFilter still receives the value.
            /// </summary>
            protected string[] NameFilters = null;
            public CommentSource(string[] names) : 
                    base() {
                NameFilters = names;
            }
            /// <summary>
            /// The copy shares the same NameFilters array and takes over ParameterExpr;
            /// ItemParameter, FilterExpression and QueryContext are not set by this initializer.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileSystemVShellView.CommentSource<ItemType>(NameFilters) { ParameterExpr = ParameterExpr };
            }
            public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                succeeded = true;
                IEnumerable<ItemType> sorted = null;
                if ((this.QueryContext.SortAscending == true)) {
                    if ((typeof(IQueryable<ItemType>).IsAssignableFrom(Source.GetType()) == true)) {
                        IQueryable<ItemType> query = Source.AsQueryable();
                        System.Linq.Expressions.ParameterExpression parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The getter is looked up on IFileEntry, not on FileEntry12, and
                        // Expression.Property resolves the property from it; the lambda type
                        // string must match that property's type.
                        System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(Data.FileSystemVShellDB.FileEntry12)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1325259344", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                        sorted = query.OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(member, parameter));
                    }
                    else {
                        // In memory, OrderBy on strings uses the default comparer, which is
                        // culture-sensitive, while a LINQ provider may apply its own collation, so
                        // the two paths can order names differently.
                        sorted = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry12)).__1325259344);
                    }
                }
                else {
                    if ((typeof(IQueryable<ItemType>).IsAssignableFrom(Source.GetType()) == true)) {
                        IQueryable<ItemType> query = Source.AsQueryable();
                        System.Linq.Expressions.ParameterExpression parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(Data.FileSystemVShellDB.FileEntry12)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1325259344", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                        // This is the descending twin of the ascending expression, with the same
                        // key, parameter and getter lookup.
                        sorted = query.OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(member, parameter));
                    }
                    else {
                        sorted = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry12)).__1325259344);
                    }
                }
                if ((QueryContext.PrimarySortColumn != null)) {
                    // The primary column's sorter may replace sorted through ref, and a false
                    // succeeded returns null before any filter is built.
                    QueryContext.PrimarySortColumn.Sorter.AppendWithRecursive(ref sorted, out succeeded);
                    if ((succeeded == false)) {
                        return null;
                    }
                }
                // Column appending runs only for a non-empty NameFilters; a null array skips it
                // without error.
                if (((NameFilters != null) 
                            && (NameFilters.Length > 0))) {
                    IEnumerable<FileNode> columns = QueryContext.Columns.Where(d => NameFilters.Contains(d.Name));
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (FileNode column in columns) {
                        // A column is left out when it or its immediate parent is excluded;
                        // grandparents are not checked.
                        if (((column.IsExcluded == true) 
                                    || ((column.Parent != null) 
                                    && (column.Parent.IsExcluded == true)))) {
                        }
                        else {
                            // A column already listed in SortedColumns is matched by name and not
                            // appended again.
                            bool alreadySorted = false;
                            foreach (FileNode sortedColumn in sortedColumns) {
                                if ((sortedColumn.Name == column.Name)) {
                                    alreadySorted = true;
                                    break;
                                }
                            }
                            if ((alreadySorted == false)) {
                                AppendResult appendResult;
                                // The direction comes from SortAscending, and a failed append ends
                                // the method with null.
                                column.Sorter.Append(ref sorted, QueryContext.SortAscending, out appendResult, out succeeded);
                                if ((succeeded == false)) {
                                    return null;
                                }
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> compiledFilter = null;
                Func<ItemType, bool> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression itemParameter = null;
                // Taking the parameter from the existing FilterExpression lets the two filter
                // bodies be joined under one parameter further down.
                if ((this.FilterExpression != null)) {
                    itemParameter = this.FilterExpression.Parameters[0];
                }
                else {
                    if ((ItemParameter == null)) {
                        ItemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    itemParameter = ItemParameter;
                }
                // A failure here returns null even though the ordering steps have already
                // succeeded.
                BuildFilter(entry, NameFilters, itemParameter, out filterExpression, out compiledFilter, out succeeded);
                if ((succeeded == false)) {
                    return null;
                }
                // When both filters exist they are joined with AndAlso and a matching delegate;
                // when only the query's own filter exists, it is used unchanged.
                if ((this.FilterExpression != null)) {
                    if ((filterExpression != null)) {
                        System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, this.FilterExpression.Body);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, itemParameter);
                        combinedFilter = delegate(ItemType d) {
                            return (compiledFilter(d) && this.FilterPredicate(d));
                        };
                    }
                    else {
                        filterExpression = this.FilterExpression;
                        compiledFilter = this.FilterPredicate;
                    }
                }
                if ((filterExpression != null)) {
                    // A queryable sequence gets the expression so its provider can translate it;
                    // any other sequence is filtered by delegate.
                    if ((typeof(IQueryable<ItemType>).IsAssignableFrom(sorted.GetType()) == true)) {
                        sorted = sorted.AsQueryable().Where(filterExpression);
                    }
                    else {
                        sorted = sorted.Where((combinedFilter != null) ? combinedFilter : compiledFilter);
                    }
                }
                return sorted;
            }
        }

        /// <summary>
        /// Runs the same pipeline with a long key read through get___446967716. Because long is a
        /// value type, the lambda's Func&lt;ItemType, long&gt; must match the property's type
        /// exactly.
        /// </summary>
        public class LongSortQuery<ItemType> : FileSystemVShellView.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: the root's FileSize (__446967716).
            protected override string[] SortFields { get { return new[] { "FileSize" }; } }
            /// <summary>
            /// Null or empty names skip column appending; the array is also handed to BuildFilter.
            /// </summary>
            protected string[] NameFilters = null;
            public LongSortQuery(string[] names) : 
                    base() {
                NameFilters = names;
            }
            /// <summary>
            /// The clone shares this NameFilters array and copies ParameterExpr, like the other
            /// query types here.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileSystemVShellView.LongSortQuery<ItemType>(NameFilters) { ParameterExpr = ParameterExpr };
            }
            public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                succeeded = true;
                IEnumerable<ItemType> sorted = null;
                if ((this.QueryContext.SortAscending == true)) {
                    if ((typeof(IQueryable<ItemType>).IsAssignableFrom(Source.GetType()) == true)) {
                        IQueryable<ItemType> query = Source.AsQueryable();
                        System.Linq.Expressions.ParameterExpression parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The member access is again "d as FileEntry12" with the getter found on
                        // IFileEntry, and the lambda is typed long to suit that key.
                        System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(Data.FileSystemVShellDB.FileEntry12)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get___446967716", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                        sorted = query.OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, long>>(member, parameter));
                    }
                    else {
                        // The in-memory key reads __446967716 through an IFileEntry cast after the
                        // as-cast to FileEntry12.
                        sorted = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry12)).__446967716);
                    }
                }
                else {
                    if ((typeof(IQueryable<ItemType>).IsAssignableFrom(Source.GetType()) == true)) {
                        IQueryable<ItemType> query = Source.AsQueryable();
                        System.Linq.Expressions.ParameterExpression parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(Data.FileSystemVShellDB.FileEntry12)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get___446967716", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                        // This is the descending twin of the ascending expression; changes to the
                        // key must be made in both branches.
                        sorted = query.OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, long>>(member, parameter));
                    }
                    else {
                        sorted = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry12)).__446967716);
                    }
                }
                if ((QueryContext.PrimarySortColumn != null)) {
                    // The primary sorter runs before the named columns, so its ordering is applied
                    // ahead of theirs.
                    QueryContext.PrimarySortColumn.Sorter.AppendWithRecursive(ref sorted, out succeeded);
                    if ((succeeded == false)) {
                        return null;
                    }
                }
                if (((NameFilters != null) 
                            && (NameFilters.Length > 0))) {
                    IEnumerable<FileNode> columns = QueryContext.Columns.Where(d => NameFilters.Contains(d.Name));
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (FileNode column in columns) {
                        // A column is skipped if it or its direct parent is excluded; otherwise it
                        // is checked against SortedColumns.
                        if (((column.IsExcluded == true) 
                                    || ((column.Parent != null) 
                                    && (column.Parent.IsExcluded == true)))) {
                        }
                        else {
                            bool alreadySorted = false;
                            foreach (FileNode sortedColumn in sortedColumns) {
                                if ((sortedColumn.Name == column.Name)) {
                                    alreadySorted = true;
                                    break;
                                }
                            }
                            if ((alreadySorted == false)) {
                                AppendResult appendResult;
                                // Each appended sorter sees the sequence as the earlier sorters
                                // left it, because sorted is passed by ref through the loop.
                                column.Sorter.Append(ref sorted, QueryContext.SortAscending, out appendResult, out succeeded);
                                if ((succeeded == false)) {
                                    return null;
                                }
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> compiledFilter = null;
                Func<ItemType, bool> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression itemParameter = null;
                // The parameter is borrowed from FilterExpression when present, otherwise the
                // cached ItemParameter is created on first use.
                if ((this.FilterExpression != null)) {
                    itemParameter = this.FilterExpression.Parameters[0];
                }
                else {
                    if ((ItemParameter == null)) {
                        ItemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    itemParameter = ItemParameter;
                }
                // BuildFilter's succeeded decides the outcome here; a false result returns null.
                BuildFilter(entry, NameFilters, itemParameter, out filterExpression, out compiledFilter, out succeeded);
                if ((succeeded == false)) {
                    return null;
                }
                if ((this.FilterExpression != null)) {
                    if ((filterExpression != null)) {
                        // The built filter's body comes first in AndAlso, so it is evaluated
                        // before the query's own FilterExpression body.
                        System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, this.FilterExpression.Body);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, itemParameter);
                        combinedFilter = delegate(ItemType d) {
                            return (compiledFilter(d) && this.FilterPredicate(d));
                        };
                    }
                    else {
                        filterExpression = this.FilterExpression;
                        compiledFilter = this.FilterPredicate;
                    }
                }
                if ((filterExpression != null)) {
                    // sorted's runtime type decides between the provider-translated Where and the
                    // delegate Where.
                    if ((typeof(IQueryable<ItemType>).IsAssignableFrom(sorted.GetType()) == true)) {
                        sorted = sorted.AsQueryable().Where(filterExpression);
                    }
                    else {
                        sorted = sorted.Where((combinedFilter != null) ? combinedFilter : compiledFilter);
                    }
                }
                // The result is ordered first by file size, then by any appended sorters, then
                // filtered.
                return sorted;
            }
        }

        public partial class NameSortQuery<ItemType> : FileSystemVShellView.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// The names given to the constructor, kept for later query building and for Clone.
            /// </summary>
            protected string[] NameFilters = null;
            /// <summary>
            /// The names are stored as given; the array is not copied.
            /// </summary>
            public NameSortQuery(string[] names) : 
                    base() {
                NameFilters = names;
            }
            /// <summary>
            /// The clone reuses the NameFilters array and ParameterExpr, in the same way as the
            /// other query types here.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileSystemVShellView.NameSortQuery<ItemType>(NameFilters) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
