/*
 * Builds sorted and filtered item sequences for a file list, with one nested query class per sort
 * key: checked state, last-modified time and file size. Each Query method runs the same pipeline.
 * It orders Source by its key in the direction given by QueryContext.SortAscending, lets
 * QueryContext.BaseSort re-sort the result, appends sorters of named nodes not yet in
 * QueryContext.AppliedNodes, and then applies a filter built from BuildFilter and the optional
 * ExtraFilter. When a step reports failure, the call ends with null and success false. IQueryable
 * sequences keep expression trees so a provider can translate them, while other sequences use
 * compiled delegates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListControl2 : DependencyObject, IPagedDocument
    {
        public partial class CheckedFileQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Returns the items ordered by their IsChecked value, or null when BaseSort, a node
            /// sorter or BuildFilter reports failure. The entry argument is used only by
            /// BuildFilter.
            /// </summary>
            public override IEnumerable<ItemType> Query(IFileEntry entry, out bool success)
            {

                IEnumerable<ItemType> result;

                {
                    result = Source;
                    if (QueryContext.SortAscending)
                    {
                        // Queryable.OrderBy keeps an expression tree that a query provider can
                        // translate, whereas Enumerable.OrderBy sorts the items in memory. The
                        // same queryable-or-enumerable split recurs at each step below.
                        if (Source is IQueryable<ItemType>)
                        {
                            // In ascending order false sorts before true, so unchecked items come
                            // first; descending puts checked items first. Each item is read as
                            // FileRecord23 to reach IsChecked.
                            result = ((((Source as IQueryable<ItemType>).AsQueryable())).OrderBy(d => (((d) as FileRecord23)).IsChecked));
                        }
                        else
                        {
                            result = Source.OrderBy(d => (((d) as FileRecord23)).IsChecked);
                        }
                    }
                    else
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            result = ((((Source as IQueryable<ItemType>).AsQueryable())).OrderByDescending(d => (((d) as FileRecord23)).IsChecked));
                        }
                        else
                        {
                            result = Source.OrderByDescending(d => (((d) as FileRecord23)).IsChecked);
                        }
                    }
                    // Success starts true so that, when neither BaseSort nor any node sorter runs,
                    // the method still reports success until BuildFilter sets it again.
                    success = true;
                    if (QueryContext.BaseSort != null)
                    {
                        // ApplySort receives result by reference and may replace it with a
                        // further-ordered sequence. If it reports false, the query stops here.
                        QueryContext.BaseSort.Sorter.ApplySort<ItemType>(ref result, out success);
                        if (!success)
                        {
                            return null;
                        }
                    }
                    // A null or empty name list skips the node step entirely, so only the key sort
                    // and BaseSort shape the order.
                    if ((FileNames != null) && (FileNames.Length > 0))
                    {
                        FileNode[] allNodes = QueryContext.AllNodes;
                        // Selects every node in QueryContext.AllNodes whose Name occurs in
                        // FileNames. The match is exact and case-sensitive, and names that match
                        // no node add nothing.
                        IEnumerable<FileNode> selectedNodes = allNodes.Where((d) => FileNames.Contains(d.Name));
                        var appliedNodes = QueryContext.AppliedNodes;
                        foreach (var node in selectedNodes)
                        {
                            // Skips nodes that are hidden or whose direct parent is hidden; only
                            // the immediate parent is checked, not further ancestors.
                            if ((node.IsHidden == true) || ((node.Parent != null) && (node.Parent.IsHidden == true)))
                            {
                                continue;
                            }
                            // A node whose name already appears in AppliedNodes is skipped, so its
                            // sorter is not appended again. Example: with FileNames {"a","b"}, "a"
                            // already in AppliedNodes and neither node hidden, only b's sorter
                            // runs.
                            bool alreadyApplied = false;
                            foreach (var applied in appliedNodes)
                            {
                                if (applied.Name == node.Name)
                                {
                                    alreadyApplied = true;
                                    break;
                                }
                            }
                            if (!alreadyApplied)
                            {
                                AppendResult appendResult;
                                // Append takes result by reference along with the current sort
                                // direction. Any node that reports failure ends the query with
                                // null.
                                node.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out success);
                                if (!success)
                                {
                                    return null;
                                }
                            }
                        }
                    }
                    Expression<Func<ItemType, bool>> filterExpression = null;
                    Func<ItemType, bool> filterPredicate = null;
                    Func<ItemType, bool> combinedPredicate = null;
                    // The body from BuildFilter and ExtraFilter's body must refer to one
                    // ParameterExpression to be joined with AndAlso below. So ExtraFilter's own
                    // parameter is reused when present; otherwise DefaultParameter is created once
                    // and cached on the query for later calls.
                    var parameter = ExtraFilter?.Parameters[0] ?? (DefaultParameter ?? (DefaultParameter = Expression.Parameter(typeof(ItemType), "d")));
                    // BuildFilter yields an expression for queryable results and a delegate for
                    // in-memory ones. A null filterExpression is treated below as having no built
                    // filter.
                    BuildFilter(entry, FileNames, parameter, out filterExpression, out filterPredicate, out success);
                    if (!success)
                    {
                        return null;
                    }
                    if (ExtraFilter != null)
                    {
                        if (filterExpression != null)
                        {

                            // The joined body keeps an item only when both the built condition and
                            // ExtraFilter's condition hold.
                            var combinedBody = Expression.AndAlso(filterExpression.Body, ExtraFilter.Body);

                            filterExpression = Expression.Lambda<Func<ItemType, bool>>(combinedBody, parameter);
                            // This delegate mirrors the combined expression for non-queryable
                            // results, capturing filterPredicate in the closure.
                            combinedPredicate = d => filterPredicate(d) && ExtraPredicate(d);

                        }
                        else
                        {
                            // With no built filter, ExtraFilter and its delegate ExtraPredicate
                            // are used on their own.
                            filterExpression = ExtraFilter;
                            filterPredicate = ExtraPredicate;
                        }
                    }
                    if (filterExpression != null)
                    {
                        // The test is on result rather than Source, because BaseSort or a node
                        // sorter may have replaced the sequence with one of a different kind.
                        if (result is IQueryable<ItemType>)
                        {
                            result = (((result as IQueryable<ItemType>).AsQueryable())).Where(filterExpression);
                        }
                        else
                        {
                            // combinedPredicate is set only when both filters exist; otherwise the
                            // single available delegate is used. Where keeps the existing order,
                            // so filtering after sorting does not disturb the ordering.
                            result = result.Where(combinedPredicate ?? filterPredicate);
                        }
                    }
                    // The LINQ operators applied in this method are deferred, so they run when the
                    // caller iterates the returned sequence.
                    return result;

                }

            }
        }

        /// <summary>
        /// Orders items by FileRecord23.LastModified. It then applies the same BaseSort, node and
        /// filter steps as CheckedFileQuery, driven by NameFilter.
        /// </summary>
        public class DateModifiedQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {

            /// <summary>
            /// Names whose matching nodes may have their sorters appended; the array is also handed
            /// to BuildFilter. Null or empty skips the node step.
            /// </summary>
            protected String[] NameFilter = null;

            /// <summary>
            /// Stores the array as given; a null array is accepted.
            /// </summary>
            public  DateModifiedQuery(String[] names)
            {
                NameFilter = names;
            }


            /// <summary>
            /// The clone shares this query's NameFilter array rather than copying it, and receives
            /// ParameterExpr through the initializer.
            /// </summary>
            public override IQueryClone Clone()
            {
                return new DateModifiedQuery<ItemType>(NameFilter)
                {
                    ParameterExpr = ParameterExpr
                };
            }

            /// <summary>
            /// Returns items ordered by LastModified, or null with success false when BaseSort, a
            /// node sorter or BuildFilter fails.
            /// </summary>
            public override IEnumerable<ItemType> Query(IFileEntry entry, out bool success)
            {

                IEnumerable<ItemType> result;

                {
                    result = Source;
                    if (QueryContext.SortAscending)
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            // Ascending puts the smallest LastModified values first; descending
                            // puts the largest first.
                            result = ((((Source as IQueryable<ItemType>).AsQueryable())).OrderBy(d => (((d) as FileRecord23)).LastModified));
                        }
                        else
                        {
                            result = Source.OrderBy(d => (((d) as FileRecord23)).LastModified);
                        }
                    }
                    else
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            result = ((((Source as IQueryable<ItemType>).AsQueryable())).OrderByDescending(d => (((d) as FileRecord23)).LastModified));
                        }
                        else
                        {
                            result = Source.OrderByDescending(d => (((d) as FileRecord23)).LastModified);
                        }
                    }
                    success = true;
                    if (QueryContext.BaseSort != null)
                    {
                        QueryContext.BaseSort.Sorter.ApplySort<ItemType>(ref result, out success);
                        if (!success)
                        {
                            return null;
                        }
                    }
                    if ((NameFilter != null) && (NameFilter.Length > 0))
                    {
                        FileNode[] allNodes = QueryContext.AllNodes;
                        IEnumerable<FileNode> selectedNodes = allNodes.Where((d) => NameFilter.Contains(d.Name));
                        var appliedNodes = QueryContext.AppliedNodes;
                        foreach (var node in selectedNodes)
                        {
                            if ((node.IsHidden == true) || ((node.Parent != null) && (node.Parent.IsHidden == true)))
                            {
                                continue;
                            }
                            bool alreadyApplied = false;
                            foreach (var applied in appliedNodes)
                            {
                                if (applied.Name == node.Name)
                                {
                                    alreadyApplied = true;
                                    break;
                                }
                            }
                            if (!alreadyApplied)
                            {
                                AppendResult appendResult;
                                node.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out success);
                                if (!success)
                                {
                                    return null;
                                }
                            }
                        }
                    }
                    Expression<Func<ItemType, bool>> filterExpression = null;
                    Func<ItemType, bool> filterPredicate = null;
                    Func<ItemType, bool> combinedPredicate = null;
                    // A parameter cached in DefaultParameter by an earlier call is reused here, so
                    // repeated queries share one parameter object.
                    var parameter = ExtraFilter?.Parameters[0] ?? (DefaultParameter ?? (DefaultParameter = Expression.Parameter(typeof(ItemType), "d")));
                    BuildFilter(entry, NameFilter, parameter, out filterExpression, out filterPredicate, out success);
                    if (!success)
                    {
                        return null;
                    }
                    if (ExtraFilter != null)
                    {
                        if (filterExpression != null)
                        {

                            var combinedBody = Expression.AndAlso(filterExpression.Body, ExtraFilter.Body);

                            filterExpression = Expression.Lambda<Func<ItemType, bool>>(combinedBody, parameter);
                            combinedPredicate = d => filterPredicate(d) && ExtraPredicate(d);

                        }
                        else
                        {
                            filterExpression = ExtraFilter;
                            filterPredicate = ExtraPredicate;
                        }
                    }
                    if (filterExpression != null)
                    {
                        if (result is IQueryable<ItemType>)
                        {
                            result = (((result as IQueryable<ItemType>).AsQueryable())).Where(filterExpression);
                        }
                        else
                        {
                            // Only delegates are used on this path; the expression built above
                            // matters only for queryable results.
                            result = result.Where(combinedPredicate ?? filterPredicate);
                        }
                    }
                    return result;

                }

            }
        }

        /// <summary>
        /// Orders items by FileRecord23.FileSize, with ascending putting the smallest sizes first,
        /// before running the shared BaseSort, node and filter steps.
        /// </summary>
        public class FileSizeQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {

            /// <summary>
            /// Drives both node selection and BuildFilter for this query, in the same way as in
            /// DateModifiedQuery.
            /// </summary>
            protected String[] NameFilter = null;

            public  FileSizeQuery(String[] names)
            {
                NameFilter = names;
            }


            /// <summary>
            /// Shares the NameFilter array with the clone and copies ParameterExpr.
            /// </summary>
            public override IQueryClone Clone()
            {
                return new FileSizeQuery<ItemType>(NameFilter)
                {
                    ParameterExpr = ParameterExpr
                };
            }

            /// <summary>
            /// Returns items ordered by FileSize, or null with success false on the first failing
            /// sorter or filter build.
            /// </summary>
            public override IEnumerable<ItemType> Query(IFileEntry entry, out bool success)
            {

                IEnumerable<ItemType> result;

                {
                    result = Source;
                    if (QueryContext.SortAscending)
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            result = ((((Source as IQueryable<ItemType>).AsQueryable())).OrderBy(d => (((d) as FileRecord23)).FileSize));
                        }
                        else
                        {
                            result = Source.OrderBy(d => (((d) as FileRecord23)).FileSize);
                        }
                    }
                    else
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            result = ((((Source as IQueryable<ItemType>).AsQueryable())).OrderByDescending(d => (((d) as FileRecord23)).FileSize));
                        }
                        else
                        {
                            result = Source.OrderByDescending(d => (((d) as FileRecord23)).FileSize);
                        }
                    }
                    success = true;
                    if (QueryContext.BaseSort != null)
                    {
                        QueryContext.BaseSort.Sorter.ApplySort<ItemType>(ref result, out success);
                        if (!success)
                        {
                            return null;
                        }
                    }
                    if ((NameFilter != null) && (NameFilter.Length > 0))
                    {
                        FileNode[] allNodes = QueryContext.AllNodes;
                        IEnumerable<FileNode> selectedNodes = allNodes.Where((d) => NameFilter.Contains(d.Name));
                        var appliedNodes = QueryContext.AppliedNodes;
                        foreach (var node in selectedNodes)
                        {
                            // A node is skipped when it is hidden itself or sits under a hidden
                            // parent, matching the other queries.
                            if ((node.IsHidden == true) || ((node.Parent != null) && (node.Parent.IsHidden == true)))
                            {
                                continue;
                            }
                            bool alreadyApplied = false;
                            foreach (var applied in appliedNodes)
                            {
                                if (applied.Name == node.Name)
                                {
                                    alreadyApplied = true;
                                    break;
                                }
                            }
                            if (!alreadyApplied)
                            {
                                AppendResult appendResult;
                                node.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out success);
                                if (!success)
                                {
                                    return null;
                                }
                            }
                        }
                    }
                    Expression<Func<ItemType, bool>> filterExpression = null;
                    Func<ItemType, bool> filterPredicate = null;
                    Func<ItemType, bool> combinedPredicate = null;
                    var parameter = ExtraFilter?.Parameters[0] ?? (DefaultParameter ?? (DefaultParameter = Expression.Parameter(typeof(ItemType), "d")));
                    // The NameFilter array is passed through unchanged, even when it is null or
                    // empty.
                    BuildFilter(entry, NameFilter, parameter, out filterExpression, out filterPredicate, out success);
                    if (!success)
                    {
                        return null;
                    }
                    if (ExtraFilter != null)
                    {
                        if (filterExpression != null)
                        {

                            var combinedBody = Expression.AndAlso(filterExpression.Body, ExtraFilter.Body);

                            filterExpression = Expression.Lambda<Func<ItemType, bool>>(combinedBody, parameter);
                            combinedPredicate = d => filterPredicate(d) && ExtraPredicate(d);

                        }
                        else
                        {
                            filterExpression = ExtraFilter;
                            filterPredicate = ExtraPredicate;
                        }
                    }
                    if (filterExpression != null)
                    {
                        if (result is IQueryable<ItemType>)
                        {
                            result = (((result as IQueryable<ItemType>).AsQueryable())).Where(filterExpression);
                        }
                        else
                        {
                            // When both filters exist, an item must satisfy filterPredicate and
                            // ExtraPredicate to remain.
                            result = result.Where(combinedPredicate ?? filterPredicate);
                        }
                    }
                    return result;

                }

            }
        }

        public partial class DateRangeQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {

            /// <summary>
            /// Names captured by the constructor and passed unchanged to clones.
            /// </summary>
            protected String[] FileNames = null;

            /// <summary>
            /// Stores the array as given, without a copy or a null check.
            /// </summary>
            public  DateRangeQuery(String[] names)
            {
                FileNames = names;
            }


            /// <summary>
            /// Like the other clones, this shares the FileNames array and copies ParameterExpr into
            /// a new DateRangeQuery of the same item type.
            /// </summary>
            public override IQueryClone Clone()
            {
                return new DateRangeQuery<ItemType>(FileNames)
                {
                    ParameterExpr = ParameterExpr
                };
            }
        }
    }
}
