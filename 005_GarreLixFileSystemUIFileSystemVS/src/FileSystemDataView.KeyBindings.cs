/*
 * Four generic bindings each turn a record source into an ordered, filtered sequence of records
 * for a data view. Every EnumerateFrom runs the same steps in the same order. It orders the source
 * by one record property (Name, Label, Size or Path2) in the direction QueryContext.SortAscending
 * gives, then lets the active sort node's accessor reorder it. Next, each selected, visible,
 * non-key column node's accessor may extend the sequence, and finally a predicate built from the
 * record is ANDed with the stored filter. Any step that reports proceed as false ends the call
 * with null, and Copy clones a binding with its selected columns and ParameterExpr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data;
using System.Linq.Expressions;
using System.Collections;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemDataView
    {
        public partial class FileIdKeyBinding<ItemType> : DataSourceBinding<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase, global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2
        {
            /// <summary>
            /// Returns null as soon as the sort accessor, a column append or BuildPredicate reports
            /// a stop; otherwise returns a deferred sequence, so the OrderBy and Where steps built
            /// here run only when the caller enumerates it.
            /// </summary>
            public override IEnumerable<ItemType> EnumerateFrom(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 record, out bool proceed)
            {
                // Starts as true; each later step that can stop overwrites it through its own out
                // argument before it is tested.
                proceed = true;
                IEnumerable<ItemType> items;
                // Name is the first ordering key here; with SortAscending true, records named "b",
                // "a", "c" come out as "a", "b", "c" before any further ordering.
                if (QueryContext.SortAscending)
                {
                    // The cast decides which overload the query syntax binds to: on IQueryable it
                    // is Queryable.OrderBy, building an expression tree a provider can translate,
                    // while on a plain sequence it is Enumerable.OrderBy, sorting in memory.
                    if (Source as IQueryable<ItemType> != null)
                        items = from d in (Source as IQueryable<ItemType>).AsQueryable()
                                orderby d.Name
                                select d;
                    else
                        items = from d in Source
                                orderby d.Name
                                select d;
                }
                else
                {
                    // Same provider-or-memory split as the ascending branch, with the key order
                    // reversed.
                    if (Source as IQueryable<ItemType> != null)
                        items = from d in (Source as IQueryable<ItemType>).AsQueryable()
                                orderby d.Name descending
                                select d;
                    else
                        items = from d in Source
                                orderby d.Name descending
                                select d;
                }
                // The active sort node's accessor gets items by reference, so it can replace the
                // sequence that the later steps build on.
                if (QueryContext.ActiveSortNode != null)
                {
                    QueryContext.ActiveSortNode.Accessor.ApplyOrder<ItemType>(ref items, out proceed);
                    // A stop from the sort accessor abandons the whole query; the caller gets
                    // null, not a partly built sequence.
                    if (!proceed) return null;
                };
                // A null or empty SelectedColumns skips the append step entirely, leaving only
                // ordering and filtering.
                if ((SelectedColumns != null) && (SelectedColumns.Length > 0))
                {
                    // Nodes come out in QueryContext.AllNodes order, not SelectedColumns order,
                    // and a name listed twice in SelectedColumns still yields each matching node
                    // once; matching is exact, case-sensitive string equality.
                    IEnumerable<FileNode> selectedNodes = from d in QueryContext.AllNodes
                                                          where SelectedColumns.Contains(d.Name)
                                                          select d;
                    // Columns that are already key nodes are left out of the append step, compared
                    // by name only.
                    FileNode[] keyNodes = QueryContext.KeyNodes;
                    AppendResult appendResult;
                    // Each append can replace items, so later nodes build on the sequence left by
                    // earlier ones.
                    foreach (FileNode node in selectedNodes)
                    {
                        // A node is skipped when it or its direct parent is hidden; only one level
                        // of parent is checked.
                        if (node.IsHidden ||
                            (node.Parent != null) && (node.Parent.IsHidden)) continue;
                        bool found = false;
                        // Linear search by name: for a node named "Size" with key nodes "Name" and
                        // "Size", found turns true on the second entry and the node is not
                        // appended.
                        foreach (FileNode keyNode in keyNodes)
                        {
                            if (keyNode.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        // Only non-key, visible columns reach their accessor, which may replace
                        // items and can stop the query through proceed.
                        if (!found)
                        {
                            // The current sort direction is passed along with the sequence; a
                            // false proceed ends the call at once, even if earlier columns were
                            // already appended.
                            node.Accessor.Append<ItemType>(ref items, QueryContext.SortAscending, out appendResult, out proceed);
                            if (!proceed) return null;
                        }
                    }
                }
                // predicate is the expression form used when items is still IQueryable;
                // extraFilter and combined are the delegate forms used for in-memory sequences.
                Expression<Func<ItemType, bool>> predicate = null;
                Func<ItemType, bool> combined = null;
                Func<ItemType, bool> extraFilter = null;
                // When a stored filter exists its own parameter is reused, because AndAlso below
                // splices filterExpression.Body into a new lambda and that body refers to its
                // original parameter. A fresh parameter there would leave the body's references
                // unbound. Without a filter, the parameter field is created on the first call and
                // reused afterwards.
                ParameterExpression param = filterExpression == null ? (parameter == null ? parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : parameter) : filterExpression.Parameters[0];
                // BuildPredicate gets the same parameter so its expression body shares it with the
                // stored filter, and hands back both an expression and a delegate form of the
                // record-based condition.
                BuildPredicate(record,
                    SelectedColumns, param, out predicate, out extraFilter, out proceed);
                if (!proceed) return null;
                // With a stored filter, the record-based condition comes first and the stored
                // filter second; AndAlso short-circuits, so the stored filter is only tested on
                // rows the record condition accepts.
                if (filterExpression != null)
                {
                    if (predicate != null)
                    {
                        predicate =
                            System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(predicate.Body,
                            filterExpression.Body), param);
                        // Delegate counterpart of the combined expression, evaluated in the same
                        // left-to-right order.
                        combined = delegate(ItemType d) {
                            return extraFilter(d) && compiledFilter(d);
                        };
                    }
                    else
                    {
                        // With no record-based condition, the stored filter stands alone in both
                        // its expression and compiled forms.
                        predicate = filterExpression;
                        extraFilter = compiledFilter;
                    }
                }
                // A null predicate means no filter: items is returned with only the ordering and
                // appends applied.
                if (predicate != null)
                {
                    // If the sequence is still IQueryable after ordering and appends, the
                    // expression goes to Queryable.Where for the provider to translate. Otherwise
                    // the combined delegate, or extraFilter alone, filters in memory.
                    if (items as IQueryable<ItemType> != null)
                        items = (items as IQueryable<ItemType>).AsQueryable().Where(predicate);
                    else items = items.Where(combined != null ? combined : extraFilter);
                };
                // Nothing has been enumerated yet; the caller's iteration drives the sorting and
                // filtering.
                return items;
            }
        }

        /// <summary>
        /// Same pipeline as the name view, with Label (the file id) as the primary sort field.
        /// </summary>
        public class ApplicationIdKeyBinding<ItemType> : DataSourceBinding<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase, global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2
        {
            /// <summary>
            /// Column names to show; they are passed to BuildPredicate and matched against node
            /// names when deciding which columns to append.
            /// </summary>
            protected string[] SelectedColumns = null;
            public ApplicationIdKeyBinding(string[] selectedColumns)
            {
                SelectedColumns = selectedColumns;
            }
            /// <summary>
            /// The clone holds the same SelectedColumns array instance, not a copy, and carries
            /// ParameterExpr over through the initializer.
            /// </summary>
            public override IQueryCopy Copy()
            {
                return new ApplicationIdKeyBinding<ItemType>(SelectedColumns) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// Sorted by Label (the file id) first; the stopping rules and filter combination match the name
            /// view.
            /// </summary>
            public override IEnumerable<ItemType> EnumerateFrom(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 record, out bool proceed)
            {
                // As in the name-ordered binding, proceed begins true and each step that can stop
                // overwrites it.
                proceed = true;
                IEnumerable<ItemType> items;
                // Label replaces Name as the first key, and the IQueryable test again picks
                // provider-side or in-memory sorting.
                if (QueryContext.SortAscending)
                {
                    if (Source as IQueryable<ItemType> != null)
                        items = from d in (Source as IQueryable<ItemType>).AsQueryable()
                                orderby d.Label
                                select d;
                    else
                        items = from d in Source
                                orderby d.Label
                                select d;
                }
                else
                {
                    if (Source as IQueryable<ItemType> != null)
                        items = from d in (Source as IQueryable<ItemType>).AsQueryable()
                                orderby d.Label descending
                                select d;
                    else
                        items = from d in Source
                                orderby d.Label descending
                                select d;
                }
                // Any reordering by the active sort node is applied on top of the Label ordering.
                if (QueryContext.ActiveSortNode != null)
                {
                    QueryContext.ActiveSortNode.Accessor.ApplyOrder<ItemType>(ref items, out proceed);
                    // A stop here returns null before any column is appended or any filter is
                    // built.
                    if (!proceed) return null;
                };
                // Appending runs only when at least one column is selected.
                if ((SelectedColumns != null) && (SelectedColumns.Length > 0))
                {
                    IEnumerable<FileNode> selectedNodes = from d in QueryContext.AllNodes
                                                          where SelectedColumns.Contains(d.Name)
                                                          select d;
                    FileNode[] keyNodes = QueryContext.KeyNodes;
                    AppendResult appendResult;
                    foreach (FileNode node in selectedNodes)
                    {
                        // A hidden node, or one whose immediate parent is hidden, is never
                        // appended.
                        if (node.IsHidden ||
                            (node.Parent != null) && (node.Parent.IsHidden)) continue;
                        bool found = false;
                        foreach (FileNode keyNode in keyNodes)
                        {
                            if (keyNode.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        // Key columns matched by name above are skipped, so they reach no
                        // accessor.
                        if (!found)
                        {
                            node.Accessor.Append<ItemType>(ref items, QueryContext.SortAscending, out appendResult, out proceed);
                            if (!proceed) return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> predicate = null;
                Func<ItemType, bool> combined = null;
                Func<ItemType, bool> extraFilter = null;
                // Shares the stored filter's parameter when there is one, so the combined lambda
                // below has a single bound parameter.
                ParameterExpression param = filterExpression == null ? (parameter == null ? parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : parameter) : filterExpression.Parameters[0];
                BuildPredicate(record,
                    SelectedColumns, param, out predicate, out extraFilter, out proceed);
                if (!proceed) return null;
                // The record condition and the stored filter are joined by AndAlso in expression
                // form and by && in delegate form.
                if (filterExpression != null)
                {
                    if (predicate != null)
                    {
                        predicate =
                            System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(predicate.Body,
                            filterExpression.Body), param);
                        combined = delegate(ItemType d) {
                            return extraFilter(d) && compiledFilter(d);
                        };
                    }
                    else
                    {
                        predicate = filterExpression;
                        extraFilter = compiledFilter;
                    }
                }
                // The final filter form follows whether the sequence is still IQueryable after
                // every earlier step.
                if (predicate != null)
                {
                    if (items as IQueryable<ItemType> != null)
                        items = (items as IQueryable<ItemType>).AsQueryable().Where(predicate);
                    else items = items.Where(combined != null ? combined : extraFilter);
                };
                return items;
            }
        }

        /// <summary>
        /// Binding whose first ordering key is the record's Size property; the sort, append, stop
        /// and filter steps match the other bindings.
        /// </summary>
        public class CompositeKeyBinding<ItemType> : DataSourceBinding<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase, global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2
        {
            protected string[] SelectedColumns = null;
            public CompositeKeyBinding(string[] selectedColumns)
            {
                SelectedColumns = selectedColumns;
            }
            /// <summary>
            /// The clone shares the same SelectedColumns array and copies ParameterExpr, so later
            /// changes to that array show up in both.
            /// </summary>
            public override IQueryCopy Copy()
            {
                return new CompositeKeyBinding<ItemType>(SelectedColumns) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// Returns null on the first stop from the sort accessor, a column append or
            /// BuildPredicate; otherwise returns the deferred sequence.
            /// </summary>
            public override IEnumerable<ItemType> EnumerateFrom(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 record, out bool proceed)
            {
                proceed = true;
                IEnumerable<ItemType> items;
                // Size ascending or descending, chosen by QueryContext.SortAscending, with
                // provider-side sorting when Source is IQueryable.
                if (QueryContext.SortAscending)
                {
                    if (Source as IQueryable<ItemType> != null)
                        items = from d in (Source as IQueryable<ItemType>).AsQueryable()
                                orderby d.Size
                                select d;
                    else
                        items = from d in Source
                                orderby d.Size
                                select d;
                }
                else
                {
                    if (Source as IQueryable<ItemType> != null)
                        items = from d in (Source as IQueryable<ItemType>).AsQueryable()
                                orderby d.Size descending
                                select d;
                    else
                        items = from d in Source
                                orderby d.Size descending
                                select d;
                }
                // The active sort node's accessor may replace the Size-ordered sequence through
                // the ref argument.
                if (QueryContext.ActiveSortNode != null)
                {
                    QueryContext.ActiveSortNode.Accessor.ApplyOrder<ItemType>(ref items, out proceed);
                    if (!proceed) return null;
                };
                // With columns selected, each visible non-key column node gets a chance to extend
                // the sequence, in AllNodes order.
                if ((SelectedColumns != null) && (SelectedColumns.Length > 0))
                {
                    IEnumerable<FileNode> selectedNodes = from d in QueryContext.AllNodes
                                                          where SelectedColumns.Contains(d.Name)
                                                          select d;
                    FileNode[] keyNodes = QueryContext.KeyNodes;
                    AppendResult appendResult;
                    foreach (FileNode node in selectedNodes)
                    {
                        if (node.IsHidden ||
                            (node.Parent != null) && (node.Parent.IsHidden)) continue;
                        bool found = false;
                        foreach (FileNode keyNode in keyNodes)
                        {
                            if (keyNode.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            // The accessor may replace items; a false proceed returns null at
                            // once.
                            node.Accessor.Append<ItemType>(ref items, QueryContext.SortAscending, out appendResult, out proceed);
                            if (!proceed) return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> predicate = null;
                Func<ItemType, bool> combined = null;
                Func<ItemType, bool> extraFilter = null;
                // Reusing the filter's parameter keeps the AndAlso body and the new lambda bound
                // to the same ParameterExpression.
                ParameterExpression param = filterExpression == null ? (parameter == null ? parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : parameter) : filterExpression.Parameters[0];
                BuildPredicate(record,
                    SelectedColumns, param, out predicate, out extraFilter, out proceed);
                if (!proceed) return null;
                // With no stored filter, the record-based predicate and extraFilter from
                // BuildPredicate are used unchanged.
                if (filterExpression != null)
                {
                    if (predicate != null)
                    {
                        predicate =
                            System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(predicate.Body,
                            filterExpression.Body), param);
                        combined = delegate(ItemType d) {
                            return extraFilter(d) && compiledFilter(d);
                        };
                    }
                    else
                    {
                        predicate = filterExpression;
                        extraFilter = compiledFilter;
                    }
                }
                // A non-null predicate is applied as an expression on IQueryable sequences and as
                // a delegate otherwise.
                if (predicate != null)
                {
                    if (items as IQueryable<ItemType> != null)
                        items = (items as IQueryable<ItemType>).AsQueryable().Where(predicate);
                    else items = items.Where(combined != null ? combined : extraFilter);
                };
                return items;
            }
        }

        public partial class CompositeKeyRefresh<ItemType> : DataSourceBinding<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase, global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2
        {
            /// <summary>
            /// Column names used both to pick which nodes to append and as input to BuildPredicate.
            /// </summary>
            protected string[] SelectedColumns = null;
            public CompositeKeyRefresh(string[] selectedColumns)
            {
                SelectedColumns = selectedColumns;
            }
            /// <summary>
            /// The clone gets the same column array reference and ParameterExpr.
            /// </summary>
            public override IQueryCopy Copy()
            {
                return new CompositeKeyRefresh<ItemType>(SelectedColumns) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// Sorted by Path2 (the command line parameters) first; the rest of the pipeline matches the other views.
            /// </summary>
            public override IEnumerable<ItemType> EnumerateFrom(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 record, out bool proceed)
            {
                proceed = true;
                IEnumerable<ItemType> items;
                // Path2 is the first ordering key, ascending or descending by
                // QueryContext.SortAscending.
                if (QueryContext.SortAscending)
                {
                    if (Source as IQueryable<ItemType> != null)
                        items = from d in (Source as IQueryable<ItemType>).AsQueryable()
                                orderby d.Path2
                                select d;
                    else
                        items = from d in Source
                                orderby d.Path2
                                select d;
                }
                else
                {
                    if (Source as IQueryable<ItemType> != null)
                        items = from d in (Source as IQueryable<ItemType>).AsQueryable()
                                orderby d.Path2 descending
                                select d;
                    else
                        items = from d in Source
                                orderby d.Path2 descending
                                select d;
                }
                // The active sort node's ordering is applied after the Path2 ordering, through the
                // ref argument.
                if (QueryContext.ActiveSortNode != null)
                {
                    QueryContext.ActiveSortNode.Accessor.ApplyOrder<ItemType>(ref items, out proceed);
                    if (!proceed) return null;
                };
                // Skipped when no columns are selected.
                if ((SelectedColumns != null) && (SelectedColumns.Length > 0))
                {
                    IEnumerable<FileNode> selectedNodes = from d in QueryContext.AllNodes
                                                          where SelectedColumns.Contains(d.Name)
                                                          select d;
                    FileNode[] keyNodes = QueryContext.KeyNodes;
                    AppendResult appendResult;
                    foreach (FileNode node in selectedNodes)
                    {
                        // The visibility check looks at the node and its direct parent only.
                        if (node.IsHidden ||
                            (node.Parent != null) && (node.Parent.IsHidden)) continue;
                        bool found = false;
                        foreach (FileNode keyNode in keyNodes)
                        {
                            if (keyNode.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            // Each non-key column's accessor can extend or replace items, or stop
                            // the query with a false proceed.
                            node.Accessor.Append<ItemType>(ref items, QueryContext.SortAscending, out appendResult, out proceed);
                            if (!proceed) return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> predicate = null;
                Func<ItemType, bool> combined = null;
                Func<ItemType, bool> extraFilter = null;
                // The same parameter must run through the record predicate and the stored filter
                // so that AndAlso yields one valid lambda.
                ParameterExpression param = filterExpression == null ? (parameter == null ? parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : parameter) : filterExpression.Parameters[0];
                BuildPredicate(record,
                    SelectedColumns, param, out predicate, out extraFilter, out proceed);
                if (!proceed) return null;
                // Combination rule: both conditions are joined with AndAlso, or the stored filter
                // alone is used when BuildPredicate returned no predicate.
                if (filterExpression != null)
                {
                    if (predicate != null)
                    {
                        predicate =
                            System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(predicate.Body,
                            filterExpression.Body), param);
                        combined = delegate(ItemType d) {
                            return extraFilter(d) && compiledFilter(d);
                        };
                    }
                    else
                    {
                        predicate = filterExpression;
                        extraFilter = compiledFilter;
                    }
                }
                // The IQueryable test picks the expression or delegate form of the final filter.
                if (predicate != null)
                {
                    if (items as IQueryable<ItemType> != null)
                        items = (items as IQueryable<ItemType>).AsQueryable().Where(predicate);
                    else items = items.Where(combined != null ? combined : extraFilter);
                };
                // Returned unenumerated, like the other bindings; filtering and sorting run when
                // the caller iterates.
                return items;
            }
        }
    }
}
