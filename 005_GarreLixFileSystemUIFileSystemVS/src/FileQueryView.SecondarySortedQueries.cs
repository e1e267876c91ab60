/*
 * Builds ordered, filtered sequences of file entries for the query view. CompressedQuery,
 * SecondarySortedQuery and TertiarySortedQuery each implement QueryFiles with the same pipeline
 * and differ only in the nullable boolean member used as the first sort key (_685334087,
 * _258222084 or _1349288798) and in the name list they read. The pipeline orders Source by that
 * key in the direction of QueryContext.IsAscending, lets QueryContext.SortField's sorter reorder
 * the result, and appends sorts for the named scheme fields that are neither keys nor already
 * sorted. It then applies a filter from BuildFilter, joined with ExtraFilterExpression when one is
 * set, and returns null with succeeded false as soon as any step fails. FlagSortQuery here only
 * stores its name list and clones itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows;
using GarreLix.FileSystem.Data;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileQueryView : System.Windows.DependencyObject, IPagedDocument
    {

        public partial class CompressedQuery<ItemType> : FileQueryView.FileQueryBase<ItemType> where ItemType : IFileEntry
        {

            /// <summary>
            /// Returns the ordered and filtered entries, or null with succeeded false. QueryContext
            /// and Source are read without null checks, so both must be set before this is called.
            /// The argument entry is only passed on to BuildFilter.
            /// </summary>
            public override IEnumerable<ItemType> QueryFiles(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> result;
                succeeded = true;
                // The direction chosen here is also passed to every appended field sort below, so
                // the whole ordering runs one way.
                if (QueryContext.IsAscending)
                {
                    // A queryable source gets an expression tree instead of a delegate, so its
                    // provider can translate the ordering rather than run it in memory.
                    if (Source is IQueryable<ItemType>)
                    {
                        var queryable = Source.AsQueryable();
                        var keyParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The key expression casts the parameter to FileRecord26 with TypeAs and
                        // reads the getter found by reflection on IFileEntry. The lambda's result
                        // type is Nullable<bool>, which must match that getter's return type or
                        // Expression.Lambda throws.
                        var keyProperty = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(FileRecord26)), typeof(IFileEntry).GetMethod("get__685334087", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                        result = System.Linq.Queryable.OrderBy(queryable, System.Linq.Expressions.Expression.Lambda<Func<ItemType, Nullable<bool>>>(keyProperty, keyParameter));
                    }
                    else
                    {
                        // In-memory path. The default comparer for Nullable<bool> puts null before
                        // false and false before true, so ascending order gives null, false, true
                        // and descending order gives the reverse.
                        result = System.Linq.Enumerable.OrderBy(Source, (ItemType d) => ((IFileEntry)((object)d as FileRecord26))._685334087);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var queryable = Source.AsQueryable();
                        var keyParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        var keyProperty = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(FileRecord26)), typeof(IFileEntry).GetMethod("get__685334087", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                        result = System.Linq.Queryable.OrderByDescending(queryable, System.Linq.Expressions.Expression.Lambda<Func<ItemType, Nullable<bool>>>(keyProperty, keyParameter));
                    }
                    else
                    {
                        result = System.Linq.Enumerable.OrderByDescending(Source, (ItemType d) => ((IFileEntry)((object)d as FileRecord26))._685334087);
                    }
                }

                // The sorter receives result by reference and may replace it. Whatever it returns
                // is the input to the appended sorts and to the filter.
                if (QueryContext.SortField != null)
                {
                    QueryContext.SortField.Sorter.ApplySort<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }

                // A null or empty name list skips the appended sorts entirely and goes straight to
                // filtering.
                if (CompressedFilterNames != null && CompressedFilterNames.Length > 0)
                {
                    FileNode[] schemeFields = QueryContext.SchemeFields;
                    // The loop walks SchemeFields, not the name list, so appended sorts follow the
                    // scheme's field order, and a name repeated in the list still picks its field
                    // only once. For example, with names {"B","A"} and scheme order A, B, field A
                    // is appended before B.
                    var selectedFields = schemeFields.Where((FileNode d) => CompressedFilterNames.Contains(d.Name));
                    FileNode[] sortedFields = QueryContext.SortedFields;
                    foreach (FileNode field in selectedFields)
                    {
                        // A field that is a key, or that references a key field, is skipped and
                        // never appended.
                        if (field.IsKey || (field.ReferencedField != null && field.ReferencedField.IsKey))
                        {
                            continue;
                        }

                        var alreadySorted = false;
                        // Names are compared with ==, which is ordinal and case-sensitive. If
                        // SortedFields already holds "A", the field A is not appended a second
                        // time.
                        foreach (FileNode sorted in sortedFields)
                        {
                            if (sorted.Name == field.Name)
                            {
                                alreadySorted = true;
                                break;
                            }
                        }

                        if (!alreadySorted)
                        {
                            AppendResult appendResult;
                            // appendResult is written by the sorter but not read afterwards. Only
                            // succeeded decides whether the pipeline continues.
                            field.Sorter.Append<ItemType>(ref result, new Nullable<bool>(QueryContext.IsAscending), out appendResult, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                }

                System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> filter = null;
                Func<ItemType, bool> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression parameter;
                // The filter must use the same ParameterExpression as ExtraFilterExpression.
                // Otherwise the AndAlso body below would refer to two different parameters, and
                // the combined lambda could not be compiled.
                if (ExtraFilterExpression != null)
                {
                    parameter = ExtraFilterExpression.Parameters[0];
                }
                else
                {
                    // The default parameter is created once and cached, so later calls build
                    // filters over the same parameter object.
                    if (DefaultParameter == null)
                    {
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = DefaultParameter;
                }

                // BuildFilter overwrites succeeded, so a failure here returns null even though
                // every sort step succeeded.
                BuildFilter(entry, CompressedFilterNames, parameter, out filterExpression, out filter, out succeeded);
                if (!succeeded)
                {
                    return null;
                }

                // Four cases follow. If both filters are null, nothing is filtered. If only the
                // built filter exists, it is used alone. If only the extra filter exists, it is
                // used alone. If both exist, they are joined with AND.
                if (ExtraFilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        // Both bodies share the parameter chosen above, so the AND can be wrapped
                        // in one lambda.
                        var body = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] { parameter });
                        // This delegate is used only on the in-memory path. It is assigned only
                        // when both filters exist, and it captures the local filter variable.
                        combinedFilter = (ItemType d) => filter(d) && ExtraFilter(d);
                    }
                    else
                    {
                        // With no built filter, the extra filter is used unchanged in both its
                        // expression and delegate forms.
                        filterExpression = ExtraFilterExpression;
                        filter = ExtraFilter;
                    }
                }

                if (filterExpression != null)
                {
                    // The check is on result, not Source, because the sorters above may have
                    // replaced the sequence with a different type.
                    if (result is IQueryable<ItemType>)
                    {
                        result = System.Linq.Queryable.Where(result.AsQueryable(), filterExpression);
                    }
                    else
                    {
                        // When combinedFilter is null, filter is used instead. It is non-null
                        // whenever filterExpression is, as long as BuildFilter fills both forms
                        // together.
                        result = System.Linq.Enumerable.Where(result, combinedFilter ?? filter);
                    }
                }

                return result;
            }

        }

        /// <summary>
        /// Query whose first sort key is the nullable boolean _258222084. All other steps match
        /// CompressedQuery, with NameFilters taking the place of CompressedFilterNames.
        /// </summary>
        public class SecondarySortedQuery<ItemType> : FileQueryView.FileQueryBase<ItemType> where ItemType : IFileEntry
        {

            /// <summary>
            /// Names of the scheme fields to append as extra sorts and to pass to BuildFilter. Null
            /// or empty means no appended sorts.
            /// </summary>
            protected string[] NameFilters = null;

            public SecondarySortedQuery(string[] names)
            {
                NameFilters = names;
            }

            /// <summary>
            /// Only NameFilters and ParameterExpr carry over to the copy, and the copy holds the
            /// same array reference rather than a new array.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileQueryView.SecondarySortedQuery<ItemType>(NameFilters) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Returns null with succeeded false if ApplySort, any Append or BuildFilter fails.
            /// Otherwise it returns the sorted and optionally filtered sequence.
            /// </summary>
            public override IEnumerable<ItemType> QueryFiles(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> result;
                succeeded = true;
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var queryable = Source.AsQueryable();
                        var keyParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The reflected getter name and the FileRecord26 cast must stay in step
                        // with the member read by the in-memory lambda two branches below, or the
                        // two paths would sort differently.
                        var keyProperty = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(FileRecord26)), typeof(IFileEntry).GetMethod("get__258222084", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                        result = System.Linq.Queryable.OrderBy(queryable, System.Linq.Expressions.Expression.Lambda<Func<ItemType, Nullable<bool>>>(keyProperty, keyParameter));
                    }
                    else
                    {
                        result = System.Linq.Enumerable.OrderBy(Source, (ItemType d) => ((IFileEntry)((object)d as FileRecord26))._258222084);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var queryable = Source.AsQueryable();
                        var keyParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        var keyProperty = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(FileRecord26)), typeof(IFileEntry).GetMethod("get__258222084", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                        result = System.Linq.Queryable.OrderByDescending(queryable, System.Linq.Expressions.Expression.Lambda<Func<ItemType, Nullable<bool>>>(keyProperty, keyParameter));
                    }
                    else
                    {
                        result = System.Linq.Enumerable.OrderByDescending(Source, (ItemType d) => ((IFileEntry)((object)d as FileRecord26))._258222084);
                    }
                }

                if (QueryContext.SortField != null)
                {
                    QueryContext.SortField.Sorter.ApplySort<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }

                // Each listed field that is not a key and not yet in QueryContext.SortedFields
                // adds one more sort level, in scheme order.
                if (NameFilters != null && NameFilters.Length > 0)
                {
                    FileNode[] schemeFields = QueryContext.SchemeFields;
                    // A listed name that matches no scheme field is silently ignored here.
                    var selectedFields = schemeFields.Where((FileNode d) => NameFilters.Contains(d.Name));
                    FileNode[] sortedFields = QueryContext.SortedFields;
                    foreach (FileNode field in selectedFields)
                    {
                        if (field.IsKey || (field.ReferencedField != null && field.ReferencedField.IsKey))
                        {
                            continue;
                        }

                        var alreadySorted = false;
                        foreach (FileNode sorted in sortedFields)
                        {
                            if (sorted.Name == field.Name)
                            {
                                alreadySorted = true;
                                break;
                            }
                        }

                        if (!alreadySorted)
                        {
                            AppendResult appendResult;
                            field.Sorter.Append<ItemType>(ref result, new Nullable<bool>(QueryContext.IsAscending), out appendResult, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                }

                System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> filter = null;
                Func<ItemType, bool> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression parameter;
                // Reusing the extra filter's parameter keeps the AND-combined lambda built below
                // valid.
                if (ExtraFilterExpression != null)
                {
                    parameter = ExtraFilterExpression.Parameters[0];
                }
                else
                {
                    if (DefaultParameter == null)
                    {
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = DefaultParameter;
                }

                BuildFilter(entry, NameFilters, parameter, out filterExpression, out filter, out succeeded);
                if (!succeeded)
                {
                    return null;
                }

                if (ExtraFilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        var body = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] { parameter });
                        combinedFilter = (ItemType d) => filter(d) && ExtraFilter(d);
                    }
                    else
                    {
                        filterExpression = ExtraFilterExpression;
                        filter = ExtraFilter;
                    }
                }

                if (filterExpression != null)
                {
                    if (result is IQueryable<ItemType>)
                    {
                        // The expression form is passed so a query provider can translate the
                        // filter. It already contains the extra filter when one exists.
                        result = System.Linq.Queryable.Where(result.AsQueryable(), filterExpression);
                    }
                    else
                    {
                        result = System.Linq.Enumerable.Where(result, combinedFilter ?? filter);
                    }
                }

                return result;
            }

        }

        /// <summary>
        /// Query whose first sort key is the nullable boolean _1349288798. The rest of the pipeline
        /// is the same as in SecondarySortedQuery.
        /// </summary>
        public class TertiarySortedQuery<ItemType> : FileQueryView.FileQueryBase<ItemType> where ItemType : IFileEntry
        {

            protected string[] NameFilters = null;

            public TertiarySortedQuery(string[] names)
            {
                NameFilters = names;
            }

            public override IQueryCopy Clone()
            {
                // The clone shares this instance's NameFilters array and ParameterExpr. Any other
                // state starts at its defaults.
                return new FileQueryView.TertiarySortedQuery<ItemType>(NameFilters) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> QueryFiles(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> result;
                succeeded = true;
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var queryable = Source.AsQueryable();
                        var keyParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The expression-tree key for a queryable source. The getter name passed
                        // to reflection must name a parameterless instance getter on IFileEntry,
                        // or GetMethod returns null.
                        var keyProperty = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(FileRecord26)), typeof(IFileEntry).GetMethod("get__1349288798", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                        result = System.Linq.Queryable.OrderBy(queryable, System.Linq.Expressions.Expression.Lambda<Func<ItemType, Nullable<bool>>>(keyProperty, keyParameter));
                    }
                    else
                    {
                        result = System.Linq.Enumerable.OrderBy(Source, (ItemType d) => ((IFileEntry)((object)d as FileRecord26))._1349288798);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var queryable = Source.AsQueryable();
                        var keyParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        var keyProperty = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(FileRecord26)), typeof(IFileEntry).GetMethod("get__1349288798", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                        result = System.Linq.Queryable.OrderByDescending(queryable, System.Linq.Expressions.Expression.Lambda<Func<ItemType, Nullable<bool>>>(keyProperty, keyParameter));
                    }
                    else
                    {
                        result = System.Linq.Enumerable.OrderByDescending(Source, (ItemType d) => ((IFileEntry)((object)d as FileRecord26))._1349288798);
                    }
                }

                if (QueryContext.SortField != null)
                {
                    QueryContext.SortField.Sorter.ApplySort<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }

                if (NameFilters != null && NameFilters.Length > 0)
                {
                    FileNode[] schemeFields = QueryContext.SchemeFields;
                    // Fields are chosen by exact name match against the scheme. Their order comes
                    // from QueryContext.SchemeFields.
                    var selectedFields = schemeFields.Where((FileNode d) => NameFilters.Contains(d.Name));
                    FileNode[] sortedFields = QueryContext.SortedFields;
                    foreach (FileNode field in selectedFields)
                    {
                        if (field.IsKey || (field.ReferencedField != null && field.ReferencedField.IsKey))
                        {
                            continue;
                        }

                        var alreadySorted = false;
                        foreach (FileNode sorted in sortedFields)
                        {
                            if (sorted.Name == field.Name)
                            {
                                alreadySorted = true;
                                break;
                            }
                        }

                        if (!alreadySorted)
                        {
                            AppendResult appendResult;
                            field.Sorter.Append<ItemType>(ref result, new Nullable<bool>(QueryContext.IsAscending), out appendResult, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                }

                System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> filter = null;
                Func<ItemType, bool> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression parameter;
                if (ExtraFilterExpression != null)
                {
                    parameter = ExtraFilterExpression.Parameters[0];
                }
                else
                {
                    if (DefaultParameter == null)
                    {
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = DefaultParameter;
                }

                BuildFilter(entry, NameFilters, parameter, out filterExpression, out filter, out succeeded);
                if (!succeeded)
                {
                    return null;
                }

                if (ExtraFilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        var body = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] { parameter });
                        // In memory, filter runs first and ExtraFilter runs only for entries that
                        // pass it, through && short-circuiting.
                        combinedFilter = (ItemType d) => filter(d) && ExtraFilter(d);
                    }
                    else
                    {
                        filterExpression = ExtraFilterExpression;
                        filter = ExtraFilter;
                    }
                }

                if (filterExpression != null)
                {
                    if (result is IQueryable<ItemType>)
                    {
                        result = System.Linq.Queryable.Where(result.AsQueryable(), filterExpression);
                    }
                    else
                    {
                        // If the sorters left a non-queryable sequence, filtering happens with
                        // delegates, even when Source was queryable.
                        result = System.Linq.Enumerable.Where(result, combinedFilter ?? filter);
                    }
                }

                return result;
            }

        }

        public partial class FlagSortQuery<ItemType> : FileQueryView.FileQueryBase<ItemType> where ItemType : IFileEntry
        {

            /// <summary>
            /// Name list supplied at construction and handed on unchanged by Clone.
            /// </summary>
            protected string[] FileNames = null;

            public FlagSortQuery(string[] names)
            {
                FileNames = names;
            }

            public override IQueryCopy Clone()
            {
                // The copy receives the same FileNames array reference and the current
                // ParameterExpr.
                return new FileQueryView.FlagSortQuery<ItemType>(FileNames) { ParameterExpr = ParameterExpr };
            }

        }

    }

}
