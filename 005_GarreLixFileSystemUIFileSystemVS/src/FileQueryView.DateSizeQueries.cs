/*
 * Holds three nested query classes (FlagSortQuery, CreatedDateQuery, SizeQuery) that each return a
 * view of file entries ordered by one FileRecord26 property, plus a partial AccessedDateQuery with
 * its constructor and Clone. Each Apply sorts Source by the context's SortAscending flag, lets
 * QueryContext.BeforeNode's handler rework that sequence, and appends extra sort criteria from
 * requested filter nodes that aren't disabled or already applied. It then builds a filter with
 * BuildFilter and ANDs it with AdvancedFilterExpression when both exist, before applying the
 * result as a Where clause. Any failing step stops the pipeline and returns null with succeeded
 * set to false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.Data;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileQueryView : DependencyObject, IPagedDocument
    {

        #region Subclasses

        public partial class FlagSortQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Orders by the nullable Flag value, then runs the shared pipeline of before-handler,
            /// appended criteria and filter; callers must check succeeded, because every failing
            /// step returns null rather than a partial sequence.
            /// </summary>
            public override IEnumerable<ItemType> Apply(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> sorted;
                // With the default nullable comparer used by LINQ to Objects, ascending puts null
                // before false before true, and descending reverses that order.
                if (QueryContext.SortAscending)
                {
                    // A queryable source keeps the ordering as an expression tree so a provider
                    // can translate it; any other sequence is sorted in memory when enumerated.
                    if (Source is IQueryable<ItemType>)
                        sorted = (Source as IQueryable<ItemType>).AsQueryable().OrderBy<ItemType, bool?>(d => (d as FileRecord26).Flag);
                    else
                        sorted = Source.OrderBy<ItemType, bool?>(d => (d as FileRecord26).Flag);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        sorted = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending<ItemType, bool?>(d => (d as FileRecord26).Flag);
                    else
                        sorted = Source.OrderByDescending<ItemType, bool?>(d => (d as FileRecord26).Flag);
                }

                // Set before the optional steps so that, when none of them runs, the method
                // reports success.
                succeeded = true;

                #region Before events
                // The before-handler receives the already sorted sequence by reference and may
                // replace it, so everything below builds on whatever it leaves in sorted.
                if (this.QueryContext.BeforeNode != null)
                {
                    this.QueryContext.BeforeNode.Handler.Apply(ref sorted, out succeeded);
                    if (!succeeded) return null;
                }
                #endregion

                #region Set up extra filters
                // Null or empty FileNames skips this block entirely, so no extra criteria are
                // appended.
                if (FileNames != null && FileNames.Length > 0)
                {
                    var filterNodes = QueryContext.FilterNodes;
                    // Only filter nodes whose Name appears in FileNames are considered; the query
                    // is deferred and runs during the foreach below.
                    var requestedNodes = from d in filterNodes where FileNames.Contains(d.Name) select d;
                    var appliedNodes = QueryContext.AppliedNodes;
                    SortCriterion appendResult;
                    foreach (var node in requestedNodes)
                    {
                        // A node is skipped when it or its direct parent is disabled; only one
                        // level of parent is checked.
                        if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)) continue;
                        bool alreadyApplied = false;
                        // Linear name match against the applied nodes, so a criterion already
                        // applied isn't added twice. Example: FileNames {"A","B"} with "A" already
                        // applied appends only B.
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
                            // Each handler may rewrite sorted in place; the returned SortCriterion
                            // is not used here, and a failure from any node stops the whole query.
                            node.Handler.Append<ItemType>(ref sorted, QueryContext.SortAscending, out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                #endregion

                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> filterFunc = null;
                Func<ItemType, bool> combinedFunc = null;

                #region AdvancedFilterExpression related
                // Reusing the advanced expression's own parameter lets both lambda bodies refer to
                // one parameter when they are combined below; otherwise a parameter named "d" is
                // created once and cached in FilterParameter for later calls.
                ParameterExpression parameter = AdvancedFilterExpression == null ? (FilterParameter ?? (FilterParameter = Expression.Parameter(typeof(ItemType), "d"))) : AdvancedFilterExpression.Parameters[0];
                // BuildFilter may leave both outputs null, meaning no base filter; failure aborts
                // before any filtering happens.
                BuildFilter(entry, FileNames, parameter, out filterExpression, out filterFunc, out succeeded);
                if (!succeeded) return null;

                // When both filters exist, the expression bodies are joined with AndAlso and the
                // delegates are chained with &&, so each form means "base and advanced".
                if (AdvancedFilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        var body = Expression.AndAlso(filterExpression.Body, AdvancedFilterExpression.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        // The lambda captures the local filterFunc, which keeps its value from
                        // BuildFilter because it isn't reassigned on this path.
                        combinedFunc = d => filterFunc(d) && AdvancedFilterFunc(d);
                    }
                    else
                    {
                        // With no base filter, the advanced filter is used alone in both its
                        // expression and its delegate form.
                        filterExpression = AdvancedFilterExpression;
                        filterFunc = AdvancedFilterFunc;
                    }
                }
                #endregion

                // No filter from either source leaves the sorted sequence unfiltered.
                if (filterExpression != null)
                {
                    // Queryable sequences take the expression so the provider can translate it;
                    // in-memory sequences use the combined delegate when there is one, otherwise
                    // the single filter delegate.
                    if (sorted is IQueryable<ItemType>)
                        sorted = (sorted as IQueryable<ItemType>).AsQueryable().Where<ItemType>(filterExpression);
                    else
                        sorted = sorted.Where<ItemType>(combinedFunc ?? filterFunc);
                }
                // The result is still deferred: nothing is sorted or filtered until the caller
                // enumerates it.
                return sorted;
            }
        }

        /// <summary>
        /// Same pipeline as FlagSortQuery, but the primary key is the nullable CreationTime.
        /// </summary>
        public class CreatedDateQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Names of filter nodes whose handlers should add extra criteria; may be null.
            /// </summary>
            protected string[] FileNames = null;

            public CreatedDateQuery(string[] fileNames)
            {
                this.FileNames = fileNames;
            }

            /// <summary>
            /// The copy shares the same FileNames array reference and takes over ParameterExpr;
            /// other fields start fresh.
            /// </summary>
            public override IFileQueryState Clone()
            {
                return new CreatedDateQuery<ItemType>(FileNames) { ParameterExpr = this.ParameterExpr };
            }

            /// <summary>
            /// Ascending order on DateTime? places entries with no creation time first in memory,
            /// then oldest to newest.
            /// </summary>
            public override IEnumerable<ItemType> Apply(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> sorted;
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<ItemType>)
                        sorted = (Source as IQueryable<ItemType>).AsQueryable().OrderBy<ItemType, DateTime?>(d => (d as FileRecord26).CreationTime);
                    else
                        sorted = Source.OrderBy<ItemType, DateTime?>(d => (d as FileRecord26).CreationTime);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        sorted = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending<ItemType, DateTime?>(d => (d as FileRecord26).CreationTime);
                    else
                        sorted = Source.OrderByDescending<ItemType, DateTime?>(d => (d as FileRecord26).CreationTime);
                }

                succeeded = true;

                #region Before events
                // Before-handler runs after the primary sort, so it sees and may change the
                // ordered sequence.
                if (this.QueryContext.BeforeNode != null)
                {
                    this.QueryContext.BeforeNode.Handler.Apply(ref sorted, out succeeded);
                    if (!succeeded) return null;
                }
                #endregion

                #region Set up extra filters
                // Extra criteria are appended in filter-node order, not in the order of FileNames.
                if (FileNames != null && FileNames.Length > 0)
                {
                    var filterNodes = QueryContext.FilterNodes;
                    var requestedNodes = from d in filterNodes where FileNames.Contains(d.Name) select d;
                    var appliedNodes = QueryContext.AppliedNodes;
                    SortCriterion appendResult;
                    foreach (var node in requestedNodes)
                    {
                        if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)) continue;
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
                            node.Handler.Append<ItemType>(ref sorted, QueryContext.SortAscending, out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                #endregion

                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> filterFunc = null;
                Func<ItemType, bool> combinedFunc = null;

                #region AdvancedFilterExpression related
                // Parameter selection and caching follow the same rules as in FlagSortQuery.
                ParameterExpression parameter = AdvancedFilterExpression == null ? (FilterParameter ?? (FilterParameter = Expression.Parameter(typeof(ItemType), "d"))) : AdvancedFilterExpression.Parameters[0];
                BuildFilter(entry, FileNames, parameter, out filterExpression, out filterFunc, out succeeded);
                if (!succeeded) return null;

                if (AdvancedFilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        var body = Expression.AndAlso(filterExpression.Body, AdvancedFilterExpression.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combinedFunc = d => filterFunc(d) && AdvancedFilterFunc(d);
                    }
                    else
                    {
                        filterExpression = AdvancedFilterExpression;
                        filterFunc = AdvancedFilterFunc;
                    }
                }
                #endregion

                // Queryable sequences get the expression tree; others get the delegate form of the
                // same filter.
                if (filterExpression != null)
                {
                    if (sorted is IQueryable<ItemType>)
                        sorted = (sorted as IQueryable<ItemType>).AsQueryable().Where<ItemType>(filterExpression);
                    else
                        sorted = sorted.Where<ItemType>(combinedFunc ?? filterFunc);
                }
                return sorted;
            }
        }

        /// <summary>
        /// Same pipeline ordered by the nullable Size. Example: sizes null, 200, 0, 10 ascending in
        /// memory give null, 0, 10, 200; descending gives 200, 10, 0, null.
        /// </summary>
        public class SizeQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            protected string[] FileNames = null;

            /// <summary>
            /// The array is stored as given, not copied, so later changes to it affect this query.
            /// </summary>
            public SizeQuery(string[] fileNames)
            {
                this.FileNames = fileNames;
            }

            /// <summary>
            /// Produces a query with the same FileNames and ParameterExpr for reuse as a separate
            /// state object.
            /// </summary>
            public override IFileQueryState Clone()
            {
                return new SizeQuery<ItemType>(FileNames) { ParameterExpr = this.ParameterExpr };
            }

            /// <summary>
            /// Returns null with succeeded false if the before-handler, an appended criterion or
            /// BuildFilter fails.
            /// </summary>
            public override IEnumerable<ItemType> Apply(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> sorted;
                // The Int64? key works with both the queryable and the in-memory sort paths.
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<ItemType>)
                        sorted = (Source as IQueryable<ItemType>).AsQueryable().OrderBy<ItemType, Int64?>(d => (d as FileRecord26).Size);
                    else
                        sorted = Source.OrderBy<ItemType, Int64?>(d => (d as FileRecord26).Size);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        sorted = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending<ItemType, Int64?>(d => (d as FileRecord26).Size);
                    else
                        sorted = Source.OrderByDescending<ItemType, Int64?>(d => (d as FileRecord26).Size);
                }

                succeeded = true;

                #region Before events
                if (this.QueryContext.BeforeNode != null)
                {
                    this.QueryContext.BeforeNode.Handler.Apply(ref sorted, out succeeded);
                    if (!succeeded) return null;
                }
                #endregion

                #region Set up extra filters
                // Disabled nodes and names already in AppliedNodes are skipped, as in the other
                // queries.
                if (FileNames != null && FileNames.Length > 0)
                {
                    var filterNodes = QueryContext.FilterNodes;
                    var requestedNodes = from d in filterNodes where FileNames.Contains(d.Name) select d;
                    var appliedNodes = QueryContext.AppliedNodes;
                    SortCriterion appendResult;
                    foreach (var node in requestedNodes)
                    {
                        if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)) continue;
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
                            node.Handler.Append<ItemType>(ref sorted, QueryContext.SortAscending, out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                #endregion

                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> filterFunc = null;
                Func<ItemType, bool> combinedFunc = null;

                #region AdvancedFilterExpression related
                // A filter built on a different parameter than the advanced one could not be
                // merged into one lambda, so the advanced parameter takes priority.
                ParameterExpression parameter = AdvancedFilterExpression == null ? (FilterParameter ?? (FilterParameter = Expression.Parameter(typeof(ItemType), "d"))) : AdvancedFilterExpression.Parameters[0];
                BuildFilter(entry, FileNames, parameter, out filterExpression, out filterFunc, out succeeded);
                if (!succeeded) return null;

                if (AdvancedFilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        var body = Expression.AndAlso(filterExpression.Body, AdvancedFilterExpression.Body);
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combinedFunc = d => filterFunc(d) && AdvancedFilterFunc(d);
                    }
                    else
                    {
                        filterExpression = AdvancedFilterExpression;
                        filterFunc = AdvancedFilterFunc;
                    }
                }
                #endregion

                // combinedFunc is set only when both filters exist; otherwise filterFunc holds the
                // single delegate.
                if (filterExpression != null)
                {
                    if (sorted is IQueryable<ItemType>)
                        sorted = (sorted as IQueryable<ItemType>).AsQueryable().Where<ItemType>(filterExpression);
                    else
                        sorted = sorted.Where<ItemType>(combinedFunc ?? filterFunc);
                }
                return sorted;
            }
        }

        public partial class AccessedDateQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Names of filter nodes to append as extra criteria; passed in through the constructor
            /// below.
            /// </summary>
            protected string[] FileNames = null;

            public AccessedDateQuery(string[] fileNames)
            {
                this.FileNames = fileNames;
            }

            /// <summary>
            /// Carries FileNames and ParameterExpr into the new instance, as the other query types'
            /// Clone methods do.
            /// </summary>
            public override IFileQueryState Clone()
            {
                return new AccessedDateQuery<ItemType>(FileNames) { ParameterExpr = this.ParameterExpr };
            }
        }
        #endregion
    }
}
