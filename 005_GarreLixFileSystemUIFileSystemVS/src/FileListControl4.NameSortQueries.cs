/*
 * Builds sorted and filtered LINQ queries over record entries for a file list, with one nested
 * stage class for each primary sort key. Each BuildQuery first orders Source by a fixed property
 * of C.RecordEntry. It then lets the current sort column chain its own ordering, appends orderings
 * for the named columns that are visible and not yet ordered, and finally ANDs a filter from
 * BuildFilter with any FilterExpression already set on the stage. When Source is an IQueryable,
 * the key and the filter stay expression trees so a query provider can translate them; otherwise
 * delegates run in memory. A false ok from any sorter or filter step stops the build and yields
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows;
using C = GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListControl4 : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Query stage whose primary order is the string property __1178241997 of C.RecordEntry;
        /// the two flag stages below repeat the same pipeline with a different key.
        /// </summary>
        public class NameSortQuery2<ItemType> : FilterStageBase<ItemType> where ItemType : C.RecordEntry
        {
            /// <summary>
            /// Names of columns that add secondary orderings and are passed on to BuildFilter; null
            /// or empty skips the appended orderings, but BuildFilter still receives the value.
            /// </summary>
            protected string[] selectedNames = null;

            public NameSortQuery2(string[] names)
            {
                // The array is stored as given, so a caller who later changes its elements changes
                // what this stage appends and filters on.
                selectedNames = names;
            }

            /// <summary>
            /// The new stage gets the same array reference, not a copy; only selectedNames and
            /// ParameterExpr are set by this initializer.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new NameSortQuery2<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Returns the ordered and filtered sequence, or null with ok false when a sorter or
            /// BuildFilter reports failure; entry is only passed through to BuildFilter.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(C.FileEntry17 entry, out bool ok)
            {
                ok = true;
                IEnumerable<ItemType> result;
                // In the provider branch the key is built as an expression tree rather than a
                // delegate, so OrderBy stays on IQueryable and can be translated instead of
                // forcing in-memory evaluation.
                if (Source is IQueryable<ItemType>)
                {
                    IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();
                    ParameterExpression keyParameter = Expression.Parameter(typeof(ItemType), "d");
                    // The getter is looked up by reflection, including non-public ones; if no such
                    // method exists, GetMethod returns null and Expression.Property throws, so
                    // this name must stay in step with the property read in the delegate branch
                    // below.
                    Expression<Func<ItemType, string>> key = Expression.Lambda<Func<ItemType, string>>(Expression.Property(keyParameter, typeof(C.RecordEntry).GetMethod("get___1178241997", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)), keyParameter);
                    result = QueryContext.SortAscending ? query.OrderBy(key) : query.OrderByDescending(key);
                }
                else
                {
                    // In-memory branch with the same key and direction as the expression above, so
                    // both paths give the same primary order.
                    result = QueryContext.SortAscending ? Source.OrderBy(d => d.__1178241997) : Source.OrderByDescending(d => d.__1178241997);
                }
                // ApplyChain takes result by ref and may replace it, so later steps work on
                // whatever it leaves.
                if (QueryContext.CurrentSortColumn != null)
                {
                    QueryContext.CurrentSortColumn.Sorter.ApplyChain<ItemType>(ref result, out ok);
                    if (!ok) return null;
                }
                // Example: with selectedNames {"Size","Date"} and OrderedColumns holding "Date",
                // only Size is appended, and only if neither Size nor its parent is hidden;
                // appended columns follow the order of QueryContext.Columns, not of selectedNames.
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    IEnumerable<FileNode> columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name));
                    FileNode[] orderedColumns = QueryContext.OrderedColumns;
                    foreach (FileNode column in columns)
                    {
                        // && binds tighter than ||, so the parent test runs only when a parent
                        // exists.
                        if (column.IsHidden || column.Parent != null && column.Parent.IsHidden)
                            continue;
                        // Linear scan by name, so that a column already in OrderedColumns is not
                        // appended a second time.
                        bool alreadyOrdered = false;
                        foreach (FileNode ordered in orderedColumns)
                        {
                            if (ordered.Name == column.Name) { alreadyOrdered = true; break; }
                        }
                        if (!alreadyOrdered)
                        {
                            AppendResult appendResult;
                            // Appended orderings use the same direction as the primary key; a
                            // failing Append returns null at once, discarding the orderings built
                            // so far.
                            column.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out ok);
                            if (!ok) return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                // The filter built below must share the ParameterExpression of FilterExpression,
                // because the two bodies are joined into one lambda with a single parameter; a
                // different parameter object would leave one body unbound.
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    // Created once and cached in DefaultParameter, so later builds reuse the same
                    // parameter object.
                    if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                // BuildFilter returns an expression and a matching delegate over this parameter;
                // on failure the build stops before any Where is added.
                BuildFilter(entry, selectedNames, parameter, out filter, out predicate, out ok);
                if (!ok) return null;
                // Three cases: both filters present are ANDed, only FilterExpression is used as
                // is, or only the BuildFilter result is kept; with neither, no Where is added.
                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        // AndAlso short-circuits, so the FilterExpression condition is evaluated
                        // only for items that pass the built filter.
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
                        // Delegate twin of the combined expression for the in-memory path,
                        // evaluated in the same order.
                        combined = d => predicate(d) && CompiledFilter(d);
                    }
                    else
                    {
                        filter = FilterExpression;
                        predicate = CompiledFilter;
                    }
                }
                // Filtering depends on the expression being non-null; a predicate from BuildFilter
                // that comes without an expression is not applied.
                if (filter != null)
                {
                    // The test is made on the current result rather than on Source, because the
                    // sorter calls may have replaced it. The queryable path uses the expression;
                    // the other path uses the combined delegate when one was made, otherwise the
                    // single predicate.
                    if (result is IQueryable<ItemType>) result = ((IQueryable<ItemType>)result).AsQueryable().Where(filter);
                    else result = result.Where(combined ?? predicate);
                }
                return result;
            }
        }

        /// <summary>
        /// Same pipeline as NameSortQuery2, with the primary key taken from the nullable boolean
        /// property _1005881434.
        /// </summary>
        public class FlagSortQuery<ItemType> : FilterStageBase<ItemType> where ItemType : C.RecordEntry
        {
            protected string[] selectedNames = null;

            public FlagSortQuery(string[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Clone()
            {
                return new FlagSortQuery<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> BuildQuery(C.FileEntry17 entry, out bool ok)
            {
                ok = true;
                IEnumerable<ItemType> result;
                if (Source is IQueryable<ItemType>)
                {
                    IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();
                    ParameterExpression keyParameter = Expression.Parameter(typeof(ItemType), "d");
                    // The key lambda returns bool?, matching the property type; in memory the
                    // default comparer puts null before false before true when ascending, and
                    // reverses that order when descending.
                    Expression<Func<ItemType, bool?>> key = Expression.Lambda<Func<ItemType, bool?>>(Expression.Property(keyParameter, typeof(C.RecordEntry).GetMethod("get__1005881434", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)), keyParameter);
                    result = QueryContext.SortAscending ? query.OrderBy(key) : query.OrderByDescending(key);
                }
                else
                {
                    // The delegate branch reads the same property as the reflected getter above,
                    // keeping both paths in the same order.
                    result = QueryContext.SortAscending ? Source.OrderBy(d => d._1005881434) : Source.OrderByDescending(d => d._1005881434);
                }
                if (QueryContext.CurrentSortColumn != null)
                {
                    QueryContext.CurrentSortColumn.Sorter.ApplyChain<ItemType>(ref result, out ok);
                    if (!ok) return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    IEnumerable<FileNode> columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name));
                    FileNode[] orderedColumns = QueryContext.OrderedColumns;
                    foreach (FileNode column in columns)
                    {
                        if (column.IsHidden || column.Parent != null && column.Parent.IsHidden)
                            continue;
                        bool alreadyOrdered = false;
                        foreach (FileNode ordered in orderedColumns)
                        {
                            if (ordered.Name == column.Name) { alreadyOrdered = true; break; }
                        }
                        if (!alreadyOrdered)
                        {
                            AppendResult appendResult;
                            column.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out ok);
                            if (!ok) return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                // Receives the same selectedNames as the appended orderings, so one name list
                // drives both the extra sort columns and the filter.
                BuildFilter(entry, selectedNames, parameter, out filter, out predicate, out ok);
                if (!ok) return null;
                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
                        combined = d => predicate(d) && CompiledFilter(d);
                    }
                    else
                    {
                        filter = FilterExpression;
                        predicate = CompiledFilter;
                    }
                }
                if (filter != null)
                {
                    if (result is IQueryable<ItemType>) result = ((IQueryable<ItemType>)result).AsQueryable().Where(filter);
                    else result = result.Where(combined ?? predicate);
                }
                return result;
            }
        }

        /// <summary>
        /// Same pipeline again, keyed on the nullable boolean property __737663749.
        /// </summary>
        public class SecondFlagSortQuery<ItemType> : FilterStageBase<ItemType> where ItemType : C.RecordEntry
        {
            protected string[] selectedNames = null;

            public SecondFlagSortQuery(string[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Clone()
            {
                return new SecondFlagSortQuery<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> BuildQuery(C.FileEntry17 entry, out bool ok)
            {
                ok = true;
                IEnumerable<ItemType> result;
                if (Source is IQueryable<ItemType>)
                {
                    IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();
                    ParameterExpression keyParameter = Expression.Parameter(typeof(ItemType), "d");
                    // The reflection lookup of get___737663749 must stay in step with the property
                    // read in the delegate branch, or the two paths would sort differently.
                    Expression<Func<ItemType, bool?>> key = Expression.Lambda<Func<ItemType, bool?>>(Expression.Property(keyParameter, typeof(C.RecordEntry).GetMethod("get___737663749", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)), keyParameter);
                    result = QueryContext.SortAscending ? query.OrderBy(key) : query.OrderByDescending(key);
                }
                else
                {
                    result = QueryContext.SortAscending ? Source.OrderBy(d => d.__737663749) : Source.OrderByDescending(d => d.__737663749);
                }
                if (QueryContext.CurrentSortColumn != null)
                {
                    QueryContext.CurrentSortColumn.Sorter.ApplyChain<ItemType>(ref result, out ok);
                    if (!ok) return null;
                }
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    IEnumerable<FileNode> columns = QueryContext.Columns.Where(d => selectedNames.Contains(d.Name));
                    FileNode[] orderedColumns = QueryContext.OrderedColumns;
                    foreach (FileNode column in columns)
                    {
                        if (column.IsHidden || column.Parent != null && column.Parent.IsHidden)
                            continue;
                        bool alreadyOrdered = false;
                        foreach (FileNode ordered in orderedColumns)
                        {
                            if (ordered.Name == column.Name) { alreadyOrdered = true; break; }
                        }
                        if (!alreadyOrdered)
                        {
                            AppendResult appendResult;
                            // The direction comes from QueryContext at build time, so flipping
                            // SortAscending later affects only queries built afterwards.
                            column.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out ok);
                            if (!ok) return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                BuildFilter(entry, selectedNames, parameter, out filter, out predicate, out ok);
                if (!ok) return null;
                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
                        combined = d => predicate(d) && CompiledFilter(d);
                    }
                    else
                    {
                        filter = FilterExpression;
                        predicate = CompiledFilter;
                    }
                }
                if (filter != null)
                {
                    if (result is IQueryable<ItemType>) result = ((IQueryable<ItemType>)result).AsQueryable().Where(filter);
                    else result = result.Where(combined ?? predicate);
                }
                return result;
            }
        }

        public partial class CopyQuery<ItemType> : FilterStageBase<ItemType> where ItemType : C.RecordEntry
        {
            /// <summary>
            /// Holds only the name list here; Clone carries it and ParameterExpr into a new
            /// CopyQuery, as the sort stages do.
            /// </summary>
            protected string[] selectedNames = null;

            public CopyQuery(string[] names)
            {
                selectedNames = names;
            }

            public override IQueryCopy Clone()
            {
                return new CopyQuery<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
