/*
 * Sorts a sequence of file entries by one of three flags, then adds a column sort, orderings for
 * named columns and filters before returning it. FirstFlagQuery, SecondFlagQuery and
 * ThirdFlagQuery run the same Execute pipeline and differ only in the flag used as the first sort
 * key. The steps are: order by the flag, apply QueryContext.SortNode, append orderings for the
 * listed columns that are not yet applied, then build and apply the filter. Queryable sources stay
 * queryable and other sources use in-memory LINQ. A failure in a later step sets succeeded to
 * false and makes Execute return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Linq.Expressions;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListControl : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class FirstFlagQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Builds the sequence in a fixed order: sort by FirstFlag, apply the context's sort
            /// column, append orderings for the listed columns, then filter. Nothing runs here,
            /// because each step only composes deferred LINQ. A null return means an ordering or
            /// filter step reported failure through succeeded.
            /// </summary>
            public override IEnumerable<ItemType> Execute(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> items;
                // Starts as true so that it stays true when no step below reports a failure.
                succeeded = true;
                // The same QueryContext.IsAscending also sets the direction for the appended
                // column orderings further down.
                if (QueryContext.IsAscending)
                {
                    // Queryable sources take the expression-tree overload so the flag sort stays
                    // part of the query. Other sources are ordered in memory with a compiled
                    // delegate.
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord7)).FirstFlag);
                    else
                        items = Source.OrderBy(d => ((IFileEntry)(d as FileRecord7)).FirstFlag);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord7)).FirstFlag);
                    else
                        items = Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord7)).FirstFlag);
                }
                // ApplyOrdering rewrites items through the ref parameter. A failure stops the
                // pipeline before any column is appended.
                if (QueryContext.SortNode != null)
                {
                    QueryContext.SortNode.Column.ApplyOrdering<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // A null or empty ColumnNames skips the column step, so only the flag and SortNode
                // orderings apply.
                if (ColumnNames != null && ColumnNames.Length > 0)
                {
                    // Nodes are matched to ColumnNames by exact name. A name that has no node in
                    // AllNodes is skipped.
                    IEnumerable<FileNode> nodes = QueryContext.AllNodes.Where(d => ColumnNames.Contains(d.Name));
                    FileNode[] appliedNodes = QueryContext.AppliedNodes;
                    foreach (FileNode node in nodes)
                    {
                        // A node is skipped when it, or its direct parent, is excluded. Only one
                        // parent level is checked.
                        if (node.IsExcluded || node.Parent != null && node.Parent.IsExcluded)
                            continue;
                        bool found = false;
                        // Skips a column that already appears in AppliedNodes so that it is not
                        // appended twice. For example, with ColumnNames {"A","B"} and AppliedNodes
                        // holding "B", only A's ordering is appended.
                        foreach (FileNode applied in appliedNodes)
                        {
                            if (applied.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult result;
                            // Appends in the same direction as the flag sort, and each call works
                            // on the output of the previous one, so orderings stack in AllNodes
                            // order.
                            node.Column.Append<ItemType>(ref items, QueryContext.IsAscending, out result, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> filterFunc = null;
                Func<ItemType, bool> combinedFilter = null;
                // Reuses FilterExpression's own parameter because AndAlso can only join the two
                // bodies if both refer to the same ParameterExpression instance. Without it, the
                // combined lambda would contain an unbound parameter.
                ParameterExpression parameter;
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    // When no outside filter exists, a parameter named "d" is created once and
                    // cached in filterParameter so later calls reuse it.
                    if (filterParameter == null)
                        filterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = filterParameter;
                }
                // BuildFilter receives the shared parameter so that any expression it builds can
                // be merged with FilterExpression below. Either output may come back null when
                // there is nothing to filter.
                BuildFilter(entry, ColumnNames, parameter, out filterExpression, out filterFunc, out succeeded);
                if (!succeeded)
                    return null;
                // There are three cases. With both filters present, the bodies are joined with
                // AndAlso and the delegates are joined in combinedFilter. With only
                // FilterExpression, it is used on its own. With only the built filter, it is left
                // unchanged.
                if (FilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body),
                                                                                 new ParameterExpression[] { parameter });
                        // This is the in-memory counterpart of the joined expression. It is used
                        // when items is not queryable, and FilterFunc is only called for entries
                        // that pass filterFunc.
                        combinedFilter = d => filterFunc(d) && FilterFunc(d);
                    }
                    else
                    {
                        filterExpression = FilterExpression;
                        filterFunc = FilterFunc;
                    }
                }
                // The check is on items after ordering, not on Source. The expression is used for
                // queryable sequences and the delegate otherwise. Where keeps the order set above.
                if (filterExpression != null)
                {
                    if (items is IQueryable<ItemType>)
                        items = items.AsQueryable().Where(filterExpression);
                    else
                        items = items.Where(combinedFilter ?? filterFunc);
                }
                return items;
            }
        }

        /// <summary>
        /// Runs the same pipeline as FirstFlagQuery but uses SecondFlag as the first sort key.
        /// </summary>
        public class SecondFlagQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Holds the column names whose orderings Execute may append. The constructor assigns
            /// it, and it may be null.
            /// </summary>
            protected string[] ColumnNames = null;

            public SecondFlagQuery(string[] columnNames)
            {
                ColumnNames = columnNames;
            }

            /// <summary>
            /// The copy shares the same ColumnNames array and carries over ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileListControl.SecondFlagQuery<ItemType>(ColumnNames) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Uses the same steps and failure handling as FirstFlagQuery.Execute, with SecondFlag
            /// as the leading sort key.
            /// </summary>
            public override IEnumerable<ItemType> Execute(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> items;
                succeeded = true;
                if (QueryContext.IsAscending)
                {
                    // Keeps the flag ordering as an expression tree when Source is queryable.
                    // Otherwise it orders in memory.
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord7)).SecondFlag);
                    else
                        items = Source.OrderBy(d => ((IFileEntry)(d as FileRecord7)).SecondFlag);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord7)).SecondFlag);
                    else
                        items = Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord7)).SecondFlag);
                }
                if (QueryContext.SortNode != null)
                {
                    QueryContext.SortNode.Column.ApplyOrdering<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // Appends orderings only for listed columns that are not excluded, whose parent is
                // not excluded, and that are not already in AppliedNodes.
                if (ColumnNames != null && ColumnNames.Length > 0)
                {
                    IEnumerable<FileNode> nodes = QueryContext.AllNodes.Where(d => ColumnNames.Contains(d.Name));
                    FileNode[] appliedNodes = QueryContext.AppliedNodes;
                    foreach (FileNode node in nodes)
                    {
                        if (node.IsExcluded || node.Parent != null && node.Parent.IsExcluded)
                            continue;
                        bool found = false;
                        foreach (FileNode applied in appliedNodes)
                        {
                            if (applied.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult result;
                            node.Column.Append<ItemType>(ref items, QueryContext.IsAscending, out result, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> filterFunc = null;
                Func<ItemType, bool> combinedFilter = null;
                ParameterExpression parameter;
                // The shared parameter lets the built filter body and FilterExpression's body be
                // joined in a single lambda.
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    if (filterParameter == null)
                        filterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = filterParameter;
                }
                BuildFilter(entry, ColumnNames, parameter, out filterExpression, out filterFunc, out succeeded);
                if (!succeeded)
                    return null;
                if (FilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        // Joins the two filter bodies so that a queryable source gets one Where
                        // with both conditions.
                        filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body),
                                                                                 new ParameterExpression[] { parameter });
                        combinedFilter = d => filterFunc(d) && FilterFunc(d);
                    }
                    else
                    {
                        filterExpression = FilterExpression;
                        filterFunc = FilterFunc;
                    }
                }
                // Uses the expression for queryable items and the combined delegate, or filterFunc
                // alone, for in-memory items.
                if (filterExpression != null)
                {
                    if (items is IQueryable<ItemType>)
                        items = items.AsQueryable().Where(filterExpression);
                    else
                        items = items.Where(combinedFilter ?? filterFunc);
                }
                return items;
            }
        }

        /// <summary>
        /// Runs the same pipeline as FirstFlagQuery but uses ThirdFlag as the first sort key.
        /// </summary>
        public class ThirdFlagQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType : IFileEntry
        {
            protected string[] ColumnNames = null;

            public ThirdFlagQuery(string[] columnNames)
            {
                ColumnNames = columnNames;
            }

            /// <summary>
            /// The copy keeps the same ColumnNames array and ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileListControl.ThirdFlagQuery<ItemType>(ColumnNames) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Uses the same steps as the other flag queries, with ThirdFlag as the first ordering.
            /// </summary>
            public override IEnumerable<ItemType> Execute(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> items;
                succeeded = true;
                if (QueryContext.IsAscending)
                {
                    // Direction comes from QueryContext.IsAscending. Queryable sources keep the
                    // sort in the query.
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord7)).ThirdFlag);
                    else
                        items = Source.OrderBy(d => ((IFileEntry)(d as FileRecord7)).ThirdFlag);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord7)).ThirdFlag);
                    else
                        items = Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord7)).ThirdFlag);
                }
                if (QueryContext.SortNode != null)
                {
                    QueryContext.SortNode.Column.ApplyOrdering<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // Each remaining column's ordering is appended in AllNodes order, and the first
                // failure returns null.
                if (ColumnNames != null && ColumnNames.Length > 0)
                {
                    IEnumerable<FileNode> nodes = QueryContext.AllNodes.Where(d => ColumnNames.Contains(d.Name));
                    FileNode[] appliedNodes = QueryContext.AppliedNodes;
                    foreach (FileNode node in nodes)
                    {
                        if (node.IsExcluded || node.Parent != null && node.Parent.IsExcluded)
                            continue;
                        bool found = false;
                        foreach (FileNode applied in appliedNodes)
                        {
                            if (applied.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult result;
                            node.Column.Append<ItemType>(ref items, QueryContext.IsAscending, out result, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> filterFunc = null;
                Func<ItemType, bool> combinedFilter = null;
                ParameterExpression parameter;
                // FilterExpression's parameter is reused when it exists. Otherwise the cached "d"
                // parameter is used.
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    if (filterParameter == null)
                        filterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = filterParameter;
                }
                BuildFilter(entry, ColumnNames, parameter, out filterExpression, out filterFunc, out succeeded);
                if (!succeeded)
                    return null;
                if (FilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        // Both bodies refer to the same parameter, so the AndAlso lambda is valid.
                        filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body),
                                                                                 new ParameterExpression[] { parameter });
                        combinedFilter = d => filterFunc(d) && FilterFunc(d);
                    }
                    else
                    {
                        filterExpression = FilterExpression;
                        filterFunc = FilterFunc;
                    }
                }
                // Filtering runs last, so it sees the fully ordered sequence and does not change
                // its order.
                if (filterExpression != null)
                {
                    if (items is IQueryable<ItemType>)
                        items = items.AsQueryable().Where(filterExpression);
                    else
                        items = items.Where(combinedFilter ?? filterFunc);
                }
                return items;
            }
        }

        public partial class FlagSortQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Column names passed in at construction. Clone copies this reference into the new
            /// instance.
            /// </summary>
            protected string[] ColumnNames = null;

            public FlagSortQuery(string[] columnNames)
            {
                ColumnNames = columnNames;
            }

            /// <summary>
            /// Creates a new query with the same ColumnNames array and ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileListControl.FlagSortQuery<ItemType>(ColumnNames) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
