/*
 * Builds query objects that turn a source sequence of file entries into an ordered, filtered
 * sequence for the list control. FirstFlagQuery, SecondFlagQuery and ThirdFlagQuery each run the
 * same ApplyQuery pipeline and differ only in the FileRecord23 member used as the first sort key.
 * The pipeline orders by that member in the direction given by QueryContext.SortAscending, applies
 * the context's primary sorter, and appends sorters for named, enabled nodes that are not already
 * sorted. It then narrows the result with a filter from BuildFilter, optionally joined with
 * ExtraFilterExpression. A queryable source keeps expression-tree operators so a provider can
 * translate them, while a plain sequence uses delegates; if any step reports failure through ok,
 * the method returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListControl2 : DependencyObject, IPagedDocument
    {
        public partial class FirstFlagQuery<ItemType> : QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Returns the ordered, filtered items for target, or null with ok set to false when
            /// the primary sorter, an appended sorter or BuildFilter fails. The LINQ ordering and
            /// Where calls made here are deferred, so they take effect when the caller enumerates
            /// the result.
            /// </summary>
            public override IEnumerable<ItemType> ApplyQuery(IFileEntry target, out bool ok)
            {
                IEnumerable<ItemType> items;
                // Starts as success so that a run with no sorter and no filter step still reports
                // ok.
                ok = true;
                // The first key is this class's FileRecord23 member. SortAscending also goes to
                // every appended sorter below, so secondary keys follow the same direction.
                if (QueryContext.SortAscending)
                {
                    // A queryable source is ordered through Queryable, so the lambda stays an
                    // expression tree that a provider can translate; any other source is ordered
                    // in memory with Enumerable.
                    if (Source is IQueryable<ItemType>)
                    {
                        items = Source.AsQueryable().OrderBy(d => (d as FileRecord23)._685334087);
                    }
                    else
                    {
                        items = Source.OrderBy(d => (d as FileRecord23)._685334087);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        items = Source.AsQueryable().OrderByDescending(d => (d as FileRecord23)._685334087);
                    }
                    else
                    {
                        items = Source.OrderByDescending(d => (d as FileRecord23)._685334087);
                    }
                }
                // The context's primary sorter runs after the member ordering and before the
                // appended node sorters; changing this order changes which keys the later steps
                // build on.
                if (QueryContext.PrimarySortNode != null)
                {
                    QueryContext.PrimarySortNode.Sorter.ApplyTo<ItemType>(ref items, out ok);
                    if (!ok)
                    {
                        return null;
                    }
                }
                // Runs only when names were given. A null or empty FileNames adds no sorters, but
                // it is still passed to BuildFilter below.
                if (FileNames != null && FileNames.Length > 0)
                {
                    var nodes = QueryContext.Nodes;
                    // Selects context nodes whose Name appears in FileNames, visiting them in the
                    // order of QueryContext.Nodes, not the order of FileNames.
                    foreach (FileNode node in from d in nodes
                                              where FileNames.Contains(d.Name)
                                              select d)
                    {
                        // Skips a node that is disabled or whose direct parent is disabled;
                        // ancestors above the parent are not checked.
                        if (!(node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)))
                        {
                            // Matching by name against SortedNodes keeps an already sorted node
                            // from being appended twice. Example: FileNames {"a","b"} with "a"
                            // already in SortedNodes appends only b's sorter, provided b and its
                            // parent are enabled.
                            bool alreadySorted = false;
                            var sortedNodes = QueryContext.SortedNodes;
                            foreach (FileNode sorted in sortedNodes)
                            {
                                if (sorted.Name == node.Name)
                                {
                                    alreadySorted = true;
                                    break;
                                }
                            }
                            if (!alreadySorted)
                            {
                                // Append takes items by reference and may replace it; if it fails,
                                // the whole query returns null.
                                node.Sorter.Append<ItemType>(ref items, QueryContext.SortAscending, out var appendResult, out ok);
                                if (!ok)
                                {
                                    return null;
                                }
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression parameter;
                if (ExtraFilterExpression != null)
                {
                    // Reusing the extra filter's own parameter and passing it to BuildFilter lets
                    // both filter bodies be placed under one lambda below.
                    parameter = ExtraFilterExpression.Parameters[0];
                }
                else
                {
                    // With no extra filter, a parameter named d is created once and kept in
                    // CachedParameter for later calls.
                    parameter = CachedParameter ?? (CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                }
                // BuildFilter gives both an expression form and a delegate form of the filter for
                // target and FileNames. A null filterExpr is treated below as no filter.
                BuildFilter(target, FileNames, parameter, out filterExpr, out var filter, out ok);
                if (!ok)
                {
                    return null;
                }
                if (ExtraFilterExpression != null)
                {
                    if (filterExpr != null)
                    {
                        // AndAlso evaluates the extra condition only for items that pass
                        // BuildFilter's condition; the delegate below repeats this short-circuit
                        // for in-memory sequences.
                        var body = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, ExtraFilterExpression.Body);
                        filterExpr = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combinedFilter = delegate (ItemType d)
                        {
                            if (filter(d) == true)
                            {
                                return ExtraFilter(d) == true;
                            }
                            return false;
                        };
                    }
                    else
                    {
                        // With no filter from BuildFilter, the extra filter is used alone, in both
                        // its expression and delegate forms.
                        filterExpr = ExtraFilterExpression;
                        filter = ExtraFilter;
                    }
                }
                // With no filter of any kind, the ordered items are returned as they are.
                if (filterExpr != null)
                {
                    // Checks the sorted result rather than Source, because the sorter steps above
                    // may have replaced the sequence.
                    if (items is IQueryable<ItemType>)
                    {
                        items = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(items), filterExpr);
                    }
                    else
                    {
                        // combinedFilter is set only when both filters exist; otherwise filter
                        // holds whichever single delegate applies.
                        items = System.Linq.Enumerable.Where(items, combinedFilter ?? filter);
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Runs the same pipeline as FirstFlagQuery with FileRecord23._258222084 as the first key,
        /// and fixes its file names at construction.
        /// </summary>
        public class SecondFlagQuery<ItemType> : QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Stores the caller's array itself, so later changes to its elements show up in this
            /// query and in its clones.
            /// </summary>
            public SecondFlagQuery(string[] fileNames)
            {
                FileNames = fileNames;
            }

            /// <summary>
            /// The clone shares the FileNames array and takes the same ParameterExpr value; this
            /// initializer sets nothing else.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new SecondFlagQuery<ItemType>(FileNames)
                {
                    ParameterExpr = ParameterExpr
                };
            }

            /// <summary>
            /// Orders by _258222084 first, then applies the primary sorter, the appended node
            /// sorters and the filter as in FirstFlagQuery. It returns null with ok false at the
            /// first failing step.
            /// </summary>
            public override IEnumerable<ItemType> ApplyQuery(IFileEntry target, out bool ok)
            {
                IEnumerable<ItemType> items;
                ok = true;
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        // A queryable source keeps the key lambda as an expression tree; line
                        // order below mirrors the ascending branch.
                        items = Source.AsQueryable().OrderBy(d => (d as FileRecord23)._258222084);
                    }
                    else
                    {
                        items = Source.OrderBy(d => (d as FileRecord23)._258222084);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        items = Source.AsQueryable().OrderByDescending(d => (d as FileRecord23)._258222084);
                    }
                    else
                    {
                        items = Source.OrderByDescending(d => (d as FileRecord23)._258222084);
                    }
                }
                // The primary sorter must come before the appended sorters so that they extend its
                // ordering rather than precede it.
                if (QueryContext.PrimarySortNode != null)
                {
                    QueryContext.PrimarySortNode.Sorter.ApplyTo<ItemType>(ref items, out ok);
                    if (!ok)
                    {
                        return null;
                    }
                }
                if (FileNames != null && FileNames.Length > 0)
                {
                    var nodes = QueryContext.Nodes;
                    foreach (FileNode node in from d in nodes
                                              where FileNames.Contains(d.Name)
                                              select d)
                    {
                        // Nodes that are disabled, or whose direct parent is disabled, add no
                        // sorter.
                        if (!(node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)))
                        {
                            bool alreadySorted = false;
                            var sortedNodes = QueryContext.SortedNodes;
                            // A node already present in SortedNodes by name is skipped, so its key
                            // is not added again.
                            foreach (FileNode sorted in sortedNodes)
                            {
                                if (sorted.Name == node.Name)
                                {
                                    alreadySorted = true;
                                    break;
                                }
                            }
                            if (!alreadySorted)
                            {
                                // The shared SortAscending direction also applies to this appended
                                // key; a failure ends the query with null.
                                node.Sorter.Append<ItemType>(ref items, QueryContext.SortAscending, out var appendResult, out ok);
                                if (!ok)
                                {
                                    return null;
                                }
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression parameter;
                if (ExtraFilterExpression != null)
                {
                    // Both filter bodies must refer to one parameter object for the combined
                    // lambda to bind, so the extra filter's parameter is reused.
                    parameter = ExtraFilterExpression.Parameters[0];
                }
                else
                {
                    parameter = CachedParameter ?? (CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                }
                BuildFilter(target, FileNames, parameter, out filterExpr, out var filter, out ok);
                if (!ok)
                {
                    return null;
                }
                if (ExtraFilterExpression != null)
                {
                    if (filterExpr != null)
                    {
                        // Items must pass BuildFilter's condition before the extra condition is
                        // evaluated.
                        var body = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, ExtraFilterExpression.Body);
                        filterExpr = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combinedFilter = delegate (ItemType d)
                        {
                            if (filter(d) == true)
                            {
                                return ExtraFilter(d) == true;
                            }
                            return false;
                        };
                    }
                    else
                    {
                        filterExpr = ExtraFilterExpression;
                        filter = ExtraFilter;
                    }
                }
                if (filterExpr != null)
                {
                    // Tests items, not Source, because the sorters above may have replaced the
                    // sequence.
                    if (items is IQueryable<ItemType>)
                    {
                        items = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(items), filterExpr);
                    }
                    else
                    {
                        items = System.Linq.Enumerable.Where(items, combinedFilter ?? filter);
                    }
                }
                return items;
            }

            /// <summary>
            /// Names of the nodes whose sorters may be appended, also passed to BuildFilter; null
            /// means no names.
            /// </summary>
            protected string[] FileNames = null;
        }

        /// <summary>
        /// Runs the same pipeline as FirstFlagQuery with FileRecord23._1349288798 as the first key,
        /// and fixes its file names at construction.
        /// </summary>
        public class ThirdFlagQuery<ItemType> : QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Keeps a reference to the caller's array rather than a copy.
            /// </summary>
            public ThirdFlagQuery(string[] fileNames)
            {
                FileNames = fileNames;
            }

            /// <summary>
            /// The clone shares the FileNames array and copies ParameterExpr; the constructor sets
            /// nothing beyond FileNames.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new ThirdFlagQuery<ItemType>(FileNames)
                {
                    ParameterExpr = ParameterExpr
                };
            }

            /// <summary>
            /// Orders by _1349288798, then applies the primary sorter, the node sorters and the
            /// filter, returning null with ok false at the first failure.
            /// </summary>
            public override IEnumerable<ItemType> ApplyQuery(IFileEntry target, out bool ok)
            {
                IEnumerable<ItemType> items;
                ok = true;
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        items = Source.AsQueryable().OrderBy(d => (d as FileRecord23)._1349288798);
                    }
                    else
                    {
                        items = Source.OrderBy(d => (d as FileRecord23)._1349288798);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        items = Source.AsQueryable().OrderByDescending(d => (d as FileRecord23)._1349288798);
                    }
                    else
                    {
                        items = Source.OrderByDescending(d => (d as FileRecord23)._1349288798);
                    }
                }
                if (QueryContext.PrimarySortNode != null)
                {
                    QueryContext.PrimarySortNode.Sorter.ApplyTo<ItemType>(ref items, out ok);
                    if (!ok)
                    {
                        return null;
                    }
                }
                // A null or empty FileNames skips appending sorters but still reaches BuildFilter.
                if (FileNames != null && FileNames.Length > 0)
                {
                    var nodes = QueryContext.Nodes;
                    foreach (FileNode node in from d in nodes
                                              where FileNames.Contains(d.Name)
                                              select d)
                    {
                        if (!(node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)))
                        {
                            bool alreadySorted = false;
                            var sortedNodes = QueryContext.SortedNodes;
                            foreach (FileNode sorted in sortedNodes)
                            {
                                if (sorted.Name == node.Name)
                                {
                                    alreadySorted = true;
                                    break;
                                }
                            }
                            if (!alreadySorted)
                            {
                                // Appended sorters use the same direction as the first key.
                                node.Sorter.Append<ItemType>(ref items, QueryContext.SortAscending, out var appendResult, out ok);
                                if (!ok)
                                {
                                    return null;
                                }
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression parameter;
                if (ExtraFilterExpression != null)
                {
                    parameter = ExtraFilterExpression.Parameters[0];
                }
                else
                {
                    // Creates the fallback parameter only once per instance and reuses it on later
                    // calls.
                    parameter = CachedParameter ?? (CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                }
                BuildFilter(target, FileNames, parameter, out filterExpr, out var filter, out ok);
                if (!ok)
                {
                    return null;
                }
                if (ExtraFilterExpression != null)
                {
                    if (filterExpr != null)
                    {
                        // The combined expression and the delegate below must stay equivalent,
                        // because which one runs depends on whether items is queryable.
                        var body = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, ExtraFilterExpression.Body);
                        filterExpr = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combinedFilter = delegate (ItemType d)
                        {
                            if (filter(d) == true)
                            {
                                return ExtraFilter(d) == true;
                            }
                            return false;
                        };
                    }
                    else
                    {
                        filterExpr = ExtraFilterExpression;
                        filter = ExtraFilter;
                    }
                }
                if (filterExpr != null)
                {
                    if (items is IQueryable<ItemType>)
                    {
                        items = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(items), filterExpr);
                    }
                    else
                    {
                        // combinedFilter exists only when both BuildFilter and the extra filter
                        // supplied a condition.
                        items = System.Linq.Enumerable.Where(items, combinedFilter ?? filter);
                    }
                }
                return items;
            }

            /// <summary>
            /// Node names used for appended sorting and for BuildFilter; null stands for no names.
            /// </summary>
            protected string[] FileNames = null;
        }

        public partial class CheckedFileQuery<ItemType> : QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Holds the caller's array by reference; a null value is stored as given.
            /// </summary>
            public CheckedFileQuery(string[] fileNames)
            {
                FileNames = fileNames;
            }

            /// <summary>
            /// Copies the query by passing the same FileNames array and carrying over
            /// ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new CheckedFileQuery<ItemType>(FileNames)
                {
                    ParameterExpr = ParameterExpr
                };
            }

            /// <summary>
            /// File names given at construction and shared with every clone.
            /// </summary>
            protected string[] FileNames = null;
        }
    }
}
