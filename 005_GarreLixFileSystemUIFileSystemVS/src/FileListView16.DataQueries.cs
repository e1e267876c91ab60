/*
 * Nested query sources for the file list view that each order a sequence of file entries by one
 * key read through FileRecord29, then layer sorting and filtering on top. FileIdSource15 orders by
 * the bool _1278711427, FileIdSource16 by IsReadOnly, and FileIdSource17 by the int __1911286021.
 * Every Enumerate follows the same pipeline: primary order by the direction in QueryContext, then
 * the sort column's chain, then sorters for any named columns not already ordered, then a filter
 * from BuildFilter joined with FilterExpression. Each step uses expression trees when the sequence
 * is IQueryable and delegates otherwise. Any step that reports failure makes Enumerate return null
 * with ok set to false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.Data;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView16 : DependencyObject, IPagedDocument
    {
        #region DataQueries

        public partial class FileIdSource15<ItemType> : FileQueryBase<ItemType> where ItemType: IFileEntry
        {
            /// <summary>
            /// Builds the ordered and filtered sequence for entry. ok starts true and is only
            /// cleared by ApplyChain, Append or BuildFilter, and each of those failures returns
            /// null at once.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
            {
                IEnumerable<ItemType> result; ok = true;
                // The primary key runs ascending or descending by QueryContext.IsAscending, and
                // the same flag is passed to the column sorters appended below, so all appended
                // keys follow one direction.
                if (QueryContext.IsAscending) // isAscending
                {
                    // For an IQueryable source the key is built as an expression tree rather than
                    // a delegate, so a query provider gets an expression it can translate instead
                    // of opaque code.
                    if (Source is IQueryable<ItemType>) {
                        // The lambda casts the parameter with TypeAs to FileRecord29 and reads the
                        // property through its IFileEntry getter, found by reflection with an
                        // empty parameter list. This mirrors what the delegate branch does in
                        // memory.
                        var query = Source.AsQueryable(); var parameter = Expression.Parameter(typeof(ItemType), "d"); var keySelector = Expression.Lambda<Func<ItemType, bool>>(Expression.Property(Expression.TypeAs(parameter, typeof(FileRecord29)), typeof(IFileEntry).GetMethod("get__1278711427", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)), parameter);
                        result = query.OrderBy<ItemType, bool>(keySelector);
                    }
                    else {
                        // In-memory path: each item is read as FileRecord29 through its IFileEntry
                        // view and the bool key orders false before true when ascending.
                        result = Source.OrderBy<ItemType, bool>(delegate(ItemType d) { return ((IFileEntry)(d as FileRecord29))._1278711427; });
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>) {
                        var query = Source.AsQueryable(); var parameter = Expression.Parameter(typeof(ItemType), "d"); var keySelector = Expression.Lambda<Func<ItemType, bool>>(Expression.Property(Expression.TypeAs(parameter, typeof(FileRecord29)), typeof(IFileEntry).GetMethod("get__1278711427", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)), parameter);
                        result = query.OrderByDescending<ItemType, bool>(keySelector);
                    }
                    else {
                        result = Source.OrderByDescending<ItemType, bool>(delegate(ItemType d) { return ((IFileEntry)(d as FileRecord29))._1278711427; });
                    }
                }

                // With no sort column the sequence keeps only the primary order plus whatever the
                // named columns append.
                if (QueryContext.SortColumn != null)
                {
                    // result is passed by reference so the sorter can replace it with its own
                    // extended sequence, and ok reports whether that worked.
                    QueryContext.SortColumn.Sorter.ApplyChain<ItemType>(ref result, out ok);
                    if (!ok) { return null; }
                }

                // Appends sorters for named columns that the user's ordering does not already
                // cover. For example, with names {"A","B"} and "A" among the ordered columns, only
                // B's sorter is appended, and only if neither B nor its parent is excluded.
                if (FilterNames != null && FilterNames.Length > 0)
                { var columns = QueryContext.AllColumns; var matchedColumns = from d in columns where FilterNames.Contains(d.Name) select d; var orderedColumns = QueryContext.OrderedColumns; foreach (var l in matchedColumns)
                    { if (l.IsExcluded || (l.Parent != null && l.Parent.IsExcluded)) { continue; }

                        // Linear scan by ordinal name equality over the ordered columns, stopping
                        // at the first match.
                        bool isIncluded = false; foreach (var i in orderedColumns) { if (i.Name == l.Name) { isIncluded = true; break; } }

                        if (!isIncluded)
                        {
                            // Append also replaces result by reference and uses the current
                            // direction; the left mode it returns is not read here.
                            AppendResult leftMode; l.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out leftMode, out ok);
                            if (!ok) { return null; }
                        }

                    }
                }

                // Expression form for IQueryable sequences, single delegate from BuildFilter, and
                // a delegate that joins it with CompiledFilter.
                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> filter = null;
                Func<ItemType, bool> combinedFilter = null;

                // When FilterExpression exists its own parameter is reused, so the AndAlso below
                // binds one parameter object. Otherwise QueryParameter is created once and cached,
                // so later calls reuse it.
                var filterParameter = FilterExpression != null ? FilterExpression.Parameters[0] : (QueryParameter ?? (QueryParameter = Expression.Parameter(typeof(ItemType), "d")));

                // BuildFilter may give back a null expression; then only FilterExpression, if any,
                // filters the result.
                BuildFilter(entry, FilterNames, filterParameter, out filterExpression, out filter, out ok);
                if (!ok) { return null; }

                if (FilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        // Both bodies are joined under filterParameter; a lambda whose body
                        // referred to a different parameter object could not be compiled or
                        // translated.
                        var body = Expression.AndAlso(filterExpression.Body, FilterExpression.Body); filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, filterParameter);
                        // The in-memory twin of the AndAlso, with the same short-circuit:
                        // CompiledFilter only runs on items that pass filter.
                        combinedFilter = d => filter(d) && CompiledFilter(d);
                    }
                    else
                    {
                        // With no built filter, FilterExpression and its compiled form are used
                        // unchanged for both paths.
                        filterExpression = FilterExpression;
                        filter = CompiledFilter;
                    }
                }

                // IQueryable results get the expression; in-memory results get the combined
                // delegate when one was built, else the single delegate. When filterExpression is
                // null no Where is applied and the ordered sequence is returned as it stands.
                if (filterExpression != null) 
        		{ result = result is IQueryable<ItemType> ? (result as IQueryable<ItemType>).Where(filterExpression) : result.Where(combinedFilter != null ? combinedFilter : filter); }

                    // Nothing has run yet: the LINQ operators are deferred until a caller
                    // enumerates the result.
                    return result; 
	
            }
        }
        /// <summary>
        /// Same pipeline as FileIdSource15, with IsReadOnly as the bool primary key.
        /// </summary>
        public class FileIdSource16<ItemType> : FileQueryBase<ItemType> where ItemType: IFileEntry
        {
            /// <summary>
            /// Column names used both to pick extra sorters and to feed BuildFilter; null or empty
            /// skips the appended sorters.
            /// </summary>
            protected string[] FilterNames = null;

            /// <summary>
            /// Keeps the array reference as given, so a caller changing the array later changes
            /// this query.
            /// </summary>
            public FileIdSource16(string[] names) { FilterNames = names; }

            /// <summary>
            /// The copy shares the FilterNames array and ParameterExpr with this instance rather
            /// than copying them.
            /// </summary>
            public override IQueryCopy Clone()
            { return new FileIdSource16<ItemType>(FilterNames) { ParameterExpr = ParameterExpr }; }

            /// <summary>
            /// Returns null with ok false at the first failing step, exactly as in FileIdSource15.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
            {
                IEnumerable<ItemType> result; ok = true;
                if (QueryContext.IsAscending) // isAscending
                {
                    if (Source is IQueryable<ItemType>) {
                        // Expression-tree key reading IsReadOnly through the IFileEntry getter on
                        // the FileRecord29 cast.
                        var query = Source.AsQueryable(); var parameter = Expression.Parameter(typeof(ItemType), "d"); var keySelector = Expression.Lambda<Func<ItemType, bool>>(Expression.Property(Expression.TypeAs(parameter, typeof(FileRecord29)), typeof(IFileEntry).GetMethod("get_IsReadOnly", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)), parameter);
                        result = query.OrderBy<ItemType, bool>(keySelector);
                    }
                    else {
                        // Ascending puts writable entries (false) before read-only ones (true).
                        result = Source.OrderBy<ItemType, bool>(delegate(ItemType d) { return ((IFileEntry)(d as FileRecord29)).IsReadOnly; });
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>) {
                        var query = Source.AsQueryable(); var parameter = Expression.Parameter(typeof(ItemType), "d"); var keySelector = Expression.Lambda<Func<ItemType, bool>>(Expression.Property(Expression.TypeAs(parameter, typeof(FileRecord29)), typeof(IFileEntry).GetMethod("get_IsReadOnly", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)), parameter);
                        result = query.OrderByDescending<ItemType, bool>(keySelector);
                    }
                    else {
                        result = Source.OrderByDescending<ItemType, bool>(delegate(ItemType d) { return ((IFileEntry)(d as FileRecord29)).IsReadOnly; });
                    }
                }

                if (QueryContext.SortColumn != null)
                {
                    QueryContext.SortColumn.Sorter.ApplyChain<ItemType>(ref result, out ok);
                    if (!ok) { return null; }
                }

                // Named columns already in the ordered list, excluded ones and those under an
                // excluded parent are skipped.
                if (FilterNames != null && FilterNames.Length > 0)
                { var columns = QueryContext.AllColumns; var matchedColumns = from d in columns where FilterNames.Contains(d.Name) select d; var orderedColumns = QueryContext.OrderedColumns; foreach (var l in matchedColumns)
                    { if (l.IsExcluded || (l.Parent != null && l.Parent.IsExcluded)) { continue; }

                        bool isIncluded = false; foreach (var i in orderedColumns) { if (i.Name == l.Name) { isIncluded = true; break; } }

                        if (!isIncluded)
                        {
                            AppendResult leftMode; l.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out leftMode, out ok);
                            if (!ok) { return null; }
                        }

                    }
                }

                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> filter = null;
                Func<ItemType, bool> combinedFilter = null;

                // Shares one parameter between the built filter and FilterExpression, falling back
                // to the cached QueryParameter.
                var filterParameter = FilterExpression != null ? FilterExpression.Parameters[0] : (QueryParameter ?? (QueryParameter = Expression.Parameter(typeof(ItemType), "d")));

                BuildFilter(entry, FilterNames, filterParameter, out filterExpression, out filter, out ok);
                if (!ok) { return null; }

                if (FilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        // Joined filter for IQueryable sequences, paired with the short-circuiting
                        // delegate for in-memory ones.
                        var body = Expression.AndAlso(filterExpression.Body, FilterExpression.Body); filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, filterParameter);
                        combinedFilter = d => filter(d) && CompiledFilter(d);
                    }
                    else
                    {
                        filterExpression = FilterExpression;
                        filter = CompiledFilter;
                    }
                }

                // Picks the expression or delegate form by the runtime shape of result after all
                // sorting steps.
                if (filterExpression != null) 
        		{ result = result is IQueryable<ItemType> ? (result as IQueryable<ItemType>).Where(filterExpression) : result.Where(combinedFilter != null ? combinedFilter : filter); }

                    return result; 
	
            }
        }
        /// <summary>
        /// Same pipeline as the other sources, but the primary key is the int __1911286021, so the
        /// lambdas and OrderBy calls are typed with int instead of bool.
        /// </summary>
        public class FileIdSource17<ItemType> : FileQueryBase<ItemType> where ItemType: IFileEntry
        {
            protected string[] FilterNames = null;

            public FileIdSource17(string[] names) { FilterNames = names; }

            public override IQueryCopy Clone()
            { return new FileIdSource17<ItemType>(FilterNames) { ParameterExpr = ParameterExpr }; }

            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
            {
                IEnumerable<ItemType> result; ok = true;
                if (QueryContext.IsAscending) // isAscending
                {
                    if (Source is IQueryable<ItemType>) {
                        // The lambda is typed Func<ItemType, int> to match the int getter found by
                        // reflection.
                        var query = Source.AsQueryable(); var parameter = Expression.Parameter(typeof(ItemType), "d"); var keySelector = Expression.Lambda<Func<ItemType, int>>(Expression.Property(Expression.TypeAs(parameter, typeof(FileRecord29)), typeof(IFileEntry).GetMethod("get___1911286021", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)), parameter);
                        result = query.OrderBy<ItemType, int>(keySelector);
                    }
                    else {
                        // In-memory int key; ascending gives smaller values first, e.g. 2, 5, 9.
                        result = Source.OrderBy<ItemType, int>(delegate(ItemType d) { return ((IFileEntry)(d as FileRecord29)).__1911286021; });
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>) {
                        var query = Source.AsQueryable(); var parameter = Expression.Parameter(typeof(ItemType), "d"); var keySelector = Expression.Lambda<Func<ItemType, int>>(Expression.Property(Expression.TypeAs(parameter, typeof(FileRecord29)), typeof(IFileEntry).GetMethod("get___1911286021", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)), parameter);
                        result = query.OrderByDescending<ItemType, int>(keySelector);
                    }
                    else {
                        // Descending reverses that to 9, 5, 2 before the sort column and appended
                        // sorters run.
                        result = Source.OrderByDescending<ItemType, int>(delegate(ItemType d) { return ((IFileEntry)(d as FileRecord29)).__1911286021; });
                    }
                }

                if (QueryContext.SortColumn != null)
                {
                    QueryContext.SortColumn.Sorter.ApplyChain<ItemType>(ref result, out ok);
                    if (!ok) { return null; }
                }

                // Same extra-sorter selection over FilterNames as in the other sources.
                if (FilterNames != null && FilterNames.Length > 0)
                { var columns = QueryContext.AllColumns; var matchedColumns = from d in columns where FilterNames.Contains(d.Name) select d; var orderedColumns = QueryContext.OrderedColumns; foreach (var l in matchedColumns)
                    { if (l.IsExcluded || (l.Parent != null && l.Parent.IsExcluded)) { continue; }

                        bool isIncluded = false; foreach (var i in orderedColumns) { if (i.Name == l.Name) { isIncluded = true; break; } }

                        if (!isIncluded)
                        {
                            AppendResult leftMode; l.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out leftMode, out ok);
                            if (!ok) { return null; }
                        }

                    }
                }

                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> filter = null;
                Func<ItemType, bool> combinedFilter = null;

                var filterParameter = FilterExpression != null ? FilterExpression.Parameters[0] : (QueryParameter ?? (QueryParameter = Expression.Parameter(typeof(ItemType), "d")));

                BuildFilter(entry, FilterNames, filterParameter, out filterExpression, out filter, out ok);
                if (!ok) { return null; }

                if (FilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        var body = Expression.AndAlso(filterExpression.Body, FilterExpression.Body); filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, filterParameter);
                        // The delegate form evaluates filter first and CompiledFilter only for
                        // items that pass it.
                        combinedFilter = d => filter(d) && CompiledFilter(d);
                    }
                    else
                    {
                        filterExpression = FilterExpression;
                        filter = CompiledFilter;
                    }
                }

                if (filterExpression != null) 
        		{ result = result is IQueryable<ItemType> ? (result as IQueryable<ItemType>).Where(filterExpression) : result.Where(combinedFilter != null ? combinedFilter : filter); }

                    // Returns the deferred sequence, or the unfiltered ordered one when no filter
                    // expression exists.
                    return result; 
	
            }
        }
        public partial class NullableFlagSorter<ItemType> : FileQueryBase<ItemType> where ItemType: IFileEntry
        {
            /// <summary>
            /// Names stored by the constructor and handed on unchanged by Clone.
            /// </summary>
            protected string[] FilterNames = null;

            /// <summary>
            /// Stores the array reference without copying it.
            /// </summary>
            public NullableFlagSorter(string[] names) { FilterNames = names; }

            /// <summary>
            /// The clone shares the FilterNames array and ParameterExpr with the original.
            /// </summary>
            public override IQueryCopy Clone()
            { return new NullableFlagSorter<ItemType>(FilterNames) { ParameterExpr = ParameterExpr }; }
        }
        #endregion
    
    }
}
