/*
 * Turns a Source of FileRecord11-derived items into a sorted, filtered sequence, in four nested
 * query sources that differ only in the key they sort by first: FileId, ApplicationId, NumericKey
 * or TertiaryKey. Each Query call runs its steps in a fixed order: a primary sort in the direction
 * of QueryContext.IsAscending, then the current node's sorter, then sorters for named, visible
 * columns not already applied, then a Where built from BuildPredicate and any FilterExpression.
 * Every step picks Queryable or Enumerable operators by whether the sequence is still IQueryable,
 * so a query provider can keep translating the chain. The out success flag starts true, and the
 * first failing step clears it and makes Query return null. The three Clone overrides build a new
 * source sharing the same FilterNames array and ParameterExpr.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml.Linq;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using TableAttribute = System.Data.Linq.Mapping.TableAttribute;

    partial class FileLibraryViewModel : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class FileIdFieldSource<ItemType> : CachedQuery<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11
        {
            /// <summary>
            /// On success the result is a deferred query; on failure it is null with success false,
            /// so callers must test success rather than the sequence.
            /// </summary>
            public override IEnumerable<ItemType> Query(

                    Data.FileSystemVShellDB.FileRecord11 filterRecord, out bool success)

            {
                // Reassigned at each stage so every operator wraps the previous one; nothing runs
                // until the caller enumerates the result.
                IEnumerable<ItemType> d;
                success = true;

                // Example: FileIds 3, 1, 2 come out 1, 2, 3 when ascending and 3, 2, 1 otherwise.
                if (QueryContext.IsAscending)
                {
                    // An IQueryable source gets Queryable.OrderBy, so the key selector stays an
                    // expression tree the provider can translate; any other sequence is sorted in
                    // memory by Enumerable.OrderBy.
                    if (Source is System.Linq.IQueryable<ItemType>)

                        d = System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable<ItemType>(Source),

                            (r) => r.FileId);

                    else

                        d = System.Linq.Enumerable.OrderBy(Source, (r) => r.FileId);

                }

                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        d = System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable<ItemType>(Source), (r) => r.FileId);
                    else
                        d = System.Linq.Enumerable.OrderByDescending(Source, (r) => r.FileId);
                }

                #region Members
                // Read once so the null test and the ApplyTo call use the same node.
                var currentNode = QueryContext.CurrentNode;

                if (currentNode != null)
                {

                    // ApplyTo receives d by reference and may replace it; on failure the method
                    // stops before any column sorter or filter is added.
                    currentNode.Sorter.ApplyTo<ItemType>(ref d, out success); if (!success) return null;
                }
                #endregion
                #region Columns Extensions
                // A null or empty FilterNames skips every column sorter.
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Nodes come out in AllNodes order, not FilterNames order, and names with no
                    // matching node are ignored.
                    var ft = QueryContext.AllNodes.Where(n => FilterNames.Contains(n.Name));

                    var appliedNodes = QueryContext.AppliedNodes;
                    AppendResult appendResult;

                    foreach (var o in ft)
                    {
                        // A node is skipped when it or its direct parent is hidden; only one
                        // parent level is checked.
                        if (o.IsHidden || (o.Parent != null && o.Parent.IsHidden))
                        {
                            continue;
                        }
                        bool b = false;
                        // Matching by name against AppliedNodes keeps a column from being sorted
                        // twice. Example: FilterNames {"Size", "Date"} with Size already applied
                        // appends only Date's sorter.
                        foreach (var item in appliedNodes)
                        {
                            if (item.Name == o.Name)

                            { b = true; break; }
                        }
                        // Append also receives d by reference and uses the primary sort's
                        // direction; the first failure aborts the whole query with null.
                        if (!b)

                        { o.Sorter.Append<ItemType>(ref d, QueryContext.IsAscending, out appendResult, out success); if (!success) return null; }
                    }
                }
                #endregion

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicateExpr = null;
                Func<ItemType, bool> predicate = null;
                // With a FilterExpression its own parameter is reused, so the built body and
                // FilterExpression.Body refer to one ParameterExpression; otherwise the parameter
                // field is created once, named d, and reused on later calls.
                ParameterExpression param = FilterExpression == null ? (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) : FilterExpression.Parameters[0];

                // BuildPredicate turns filterRecord and FilterNames into an expression form and a
                // delegate form of the test; predicateExpr may come back null, which the checks
                // below handle.
                BuildPredicate(filterRecord, FilterNames, param, out predicateExpr, out predicate, out success); if (!success) return null;

                if (FilterExpression != null)

                {

                    if (predicateExpr != null)

                    {

                        // AndAlso joins the two bodies under param, which is valid only because
                        // both were built on that same parameter. The delegate is copied into
                        // basePredicate first, so the new lambda calls the old predicate and not
                        // itself.
                        predicateExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(predicateExpr.Body, FilterExpression.Body), param);

                        { var basePredicate = predicate; predicate = (r) => basePredicate(r) && FilterDelegate(r); }

                    }

                    else

                    {

                        // Without a built predicate, the external filter is used alone in both
                        // forms.
                        predicateExpr = FilterExpression;

                        predicate = FilterDelegate;

                    }

                }

                // When neither side produced a predicate, no Where is added and the sorted
                // sequence is returned as is.
                if (predicateExpr != null)

                {

                    // Tests d, not Source, because the sorters may have replaced it; an IQueryable
                    // keeps the filter as a translatable expression, and anything else is filtered
                    // in memory by the delegate.
                    if (d is System.Linq.IQueryable<ItemType>)

                        d = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable<ItemType>(d), predicateExpr);

                    else

                        d = System.Linq.Enumerable.Where(d, predicate);

                }

                // Still unevaluated: enumeration runs the sort, the sorters and the filter
                // together.
                return d;
            }
        }
        /// <summary>
        /// Runs the same pipeline as FileIdFieldSource.Query, with ApplicationId as the primary
        /// sort key.
        /// </summary>
        public class ApplicationIdFieldSource<ItemType> : CachedQuery<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11
        {
            /// <summary>
            /// Column names matched against QueryContext.AllNodes for extra sorters and passed to
            /// BuildPredicate.
            /// </summary>
            protected string[] FilterNames = null;

            /// <summary>
            /// With params, callers pass names inline or as an array; an array argument is stored
            /// as that same array instance.
            /// </summary>
            public ApplicationIdFieldSource(params string[] filterNames) { FilterNames = filterNames; }
            public override IQueryCopy Clone()
            {
                // The clone shares the FilterNames array and copies ParameterExpr, so changing the
                // array's elements affects both instances.
                return new ApplicationIdFieldSource<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Query(

                    Data.FileSystemVShellDB.FileRecord11 filterRecord, out bool success)

            {
                IEnumerable<ItemType> d;
                success = true;

                // Example: ApplicationIds 7, 2 come out 2, 7 when ascending and 7, 2 otherwise.
                if (QueryContext.IsAscending)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)

                        d = System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable<ItemType>(Source),

                            (r) => r.ApplicationId);

                    else

                        d = System.Linq.Enumerable.OrderBy(Source, (r) => r.ApplicationId);

                }

                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        d = System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable<ItemType>(Source), (r) => r.ApplicationId);
                    else
                        d = System.Linq.Enumerable.OrderByDescending(Source, (r) => r.ApplicationId);
                }

                #region Members
                var currentNode = QueryContext.CurrentNode;

                if (currentNode != null)
                {

                    // A failing current-node sorter returns null here, before any column sorter
                    // runs.
                    currentNode.Sorter.ApplyTo<ItemType>(ref d, out success); if (!success) return null;
                }
                #endregion
                #region Columns Extensions
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    var ft = QueryContext.AllNodes.Where(n => FilterNames.Contains(n.Name));

                    var appliedNodes = QueryContext.AppliedNodes;
                    AppendResult appendResult;

                    foreach (var o in ft)
                    {
                        // A hidden node, or a node with a hidden direct parent, adds no sorter.
                        if (o.IsHidden || (o.Parent != null && o.Parent.IsHidden))
                        {
                            continue;
                        }
                        bool b = false;
                        foreach (var item in appliedNodes)
                        {
                            if (item.Name == o.Name)

                            { b = true; break; }
                        }
                        // Only columns absent from AppliedNodes get a sorter, in the shared
                        // direction.
                        if (!b)

                        { o.Sorter.Append<ItemType>(ref d, QueryContext.IsAscending, out appendResult, out success); if (!success) return null; }
                    }
                }
                #endregion

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicateExpr = null;
                Func<ItemType, bool> predicate = null;
                // The parameter must be the one FilterExpression uses, or the AndAlso below would
                // join bodies over different parameters.
                ParameterExpression param = FilterExpression == null ? (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) : FilterExpression.Parameters[0];

                BuildPredicate(filterRecord, FilterNames, param, out predicateExpr, out predicate, out success); if (!success) return null;

                if (FilterExpression != null)

                {

                    if (predicateExpr != null)

                    {

                        // Combined expression and combined delegate stay in step so either path
                        // filters the same way.
                        predicateExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(predicateExpr.Body, FilterExpression.Body), param);

                        { var basePredicate = predicate; predicate = (r) => basePredicate(r) && FilterDelegate(r); }

                    }

                    else

                    {

                        predicateExpr = FilterExpression;

                        predicate = FilterDelegate;

                    }

                }

                if (predicateExpr != null)

                {

                    // After the sorters, d may no longer be IQueryable, so the filter form is
                    // chosen from d.
                    if (d is System.Linq.IQueryable<ItemType>)

                        d = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable<ItemType>(d), predicateExpr);

                    else

                        d = System.Linq.Enumerable.Where(d, predicate);

                }

                // Null is returned only through the failure paths above; an empty match is an
                // empty sequence.
                return d;
            }
        }
        /// <summary>
        /// Runs the same steps as the other sources, ordered first by NumericKey.
        /// </summary>
        public class CompositeKeySource<ItemType> : CachedQuery<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11
        {
            protected string[] FilterNames = null;

            /// <summary>
            /// A call with no names leaves an empty array, which also skips the column sorters.
            /// </summary>
            public CompositeKeySource(params string[] filterNames) { FilterNames = filterNames; }
            public override IQueryCopy Clone()
            {
                // Shares the FilterNames array with the clone and copies ParameterExpr.
                return new CompositeKeySource<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Query(

                    Data.FileSystemVShellDB.FileRecord11 filterRecord, out bool success)

            {
                IEnumerable<ItemType> d;
                success = true;

                // Example: NumericKey values 10, 2, 5 come out 2, 5, 10 ascending or 10, 5, 2
                // descending.
                if (QueryContext.IsAscending)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)

                        d = System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable<ItemType>(Source),

                            (r) => r.NumericKey);

                    else

                        d = System.Linq.Enumerable.OrderBy(Source, (r) => r.NumericKey);

                }

                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        d = System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable<ItemType>(Source), (r) => r.NumericKey);
                    else
                        d = System.Linq.Enumerable.OrderByDescending(Source, (r) => r.NumericKey);
                }

                #region Members
                var currentNode = QueryContext.CurrentNode;

                if (currentNode != null)
                {

                    // The current node's sorter runs before the column sorters, so it acts on the
                    // NumericKey ordering first.
                    currentNode.Sorter.ApplyTo<ItemType>(ref d, out success); if (!success) return null;
                }
                #endregion
                #region Columns Extensions
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    var ft = QueryContext.AllNodes.Where(n => FilterNames.Contains(n.Name));

                    var appliedNodes = QueryContext.AppliedNodes;
                    AppendResult appendResult;

                    foreach (var o in ft)
                    {
                        // Nodes hidden directly or through their parent are left out.
                        if (o.IsHidden || (o.Parent != null && o.Parent.IsHidden))
                        {
                            continue;
                        }
                        bool b = false;
                        foreach (var item in appliedNodes)
                        {
                            if (item.Name == o.Name)

                            { b = true; break; }
                        }
                        // Append runs only for columns not yet in AppliedNodes.
                        if (!b)

                        { o.Sorter.Append<ItemType>(ref d, QueryContext.IsAscending, out appendResult, out success); if (!success) return null; }
                    }
                }
                #endregion

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicateExpr = null;
                Func<ItemType, bool> predicate = null;
                ParameterExpression param = FilterExpression == null ? (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) : FilterExpression.Parameters[0];

                // A BuildPredicate failure returns null before any Where is added.
                BuildPredicate(filterRecord, FilterNames, param, out predicateExpr, out predicate, out success); if (!success) return null;

                if (FilterExpression != null)

                {

                    if (predicateExpr != null)

                    {

                        // Both bodies share param, so the combined lambda binds every reference.
                        predicateExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(predicateExpr.Body, FilterExpression.Body), param);

                        { var basePredicate = predicate; predicate = (r) => basePredicate(r) && FilterDelegate(r); }

                    }

                    else

                    {

                        predicateExpr = FilterExpression;

                        predicate = FilterDelegate;

                    }

                }

                if (predicateExpr != null)

                {

                    // An IQueryable gets the expression filter and anything else gets the
                    // delegate.
                    if (d is System.Linq.IQueryable<ItemType>)

                        d = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable<ItemType>(d), predicateExpr);

                    else

                        d = System.Linq.Enumerable.Where(d, predicate);

                }

                // The returned sequence is still deferred.
                return d;
            }
        }
        public partial class AndFilter<ItemType> : CachedQuery<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11
        {
            /// <summary>
            /// Column names for the extra sorters and the predicate; this source sorts first by
            /// TertiaryKey.
            /// </summary>
            protected string[] FilterNames = null;

            public AndFilter(params string[] filterNames) { FilterNames = filterNames; }
            public override IQueryCopy Clone()
            {
                // The clone shares the FilterNames array and copies ParameterExpr.
                return new AndFilter<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Query(

                    Data.FileSystemVShellDB.FileRecord11 filterRecord, out bool success)

            {
                IEnumerable<ItemType> d;
                success = true;

                // Example: TertiaryKey values b, a come out a, b when ascending.
                if (QueryContext.IsAscending)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)

                        d = System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable<ItemType>(Source),

                            (r) => r.TertiaryKey);

                    else

                        d = System.Linq.Enumerable.OrderBy(Source, (r) => r.TertiaryKey);

                }

                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        d = System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable<ItemType>(Source), (r) => r.TertiaryKey);
                    else
                        d = System.Linq.Enumerable.OrderByDescending(Source, (r) => r.TertiaryKey);
                }

                #region Members
                var currentNode = QueryContext.CurrentNode;

                if (currentNode != null)
                {

                    // ApplyTo may replace d; a failure ends the query with null.
                    currentNode.Sorter.ApplyTo<ItemType>(ref d, out success); if (!success) return null;
                }
                #endregion
                #region Columns Extensions
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    var ft = QueryContext.AllNodes.Where(n => FilterNames.Contains(n.Name));

                    var appliedNodes = QueryContext.AppliedNodes;
                    AppendResult appendResult;

                    foreach (var o in ft)
                    {
                        if (o.IsHidden || (o.Parent != null && o.Parent.IsHidden))
                        {
                            continue;
                        }
                        bool b = false;
                        foreach (var item in appliedNodes)
                        {
                            if (item.Name == o.Name)

                            { b = true; break; }
                        }
                        // Skips columns already applied by name, then appends with the shared
                        // direction.
                        if (!b)

                        { o.Sorter.Append<ItemType>(ref d, QueryContext.IsAscending, out appendResult, out success); if (!success) return null; }
                    }
                }
                #endregion

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicateExpr = null;
                Func<ItemType, bool> predicate = null;
                ParameterExpression param = FilterExpression == null ? (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) : FilterExpression.Parameters[0];

                // predicateExpr and predicate are built on param so they can be joined with
                // FilterExpression.
                BuildPredicate(filterRecord, FilterNames, param, out predicateExpr, out predicate, out success); if (!success) return null;

                if (FilterExpression != null)

                {

                    if (predicateExpr != null)

                    {

                        // basePredicate holds the earlier delegate, so the composed lambda does
                        // not call itself.
                        predicateExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(predicateExpr.Body, FilterExpression.Body), param);

                        { var basePredicate = predicate; predicate = (r) => basePredicate(r) && FilterDelegate(r); }

                    }

                    else

                    {

                        predicateExpr = FilterExpression;

                        predicate = FilterDelegate;

                    }

                }

                if (predicateExpr != null)

                {

                    // The choice between expression and delegate follows the current d, not
                    // Source.
                    if (d is System.Linq.IQueryable<ItemType>)

                        d = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable<ItemType>(d), predicateExpr);

                    else

                        d = System.Linq.Enumerable.Where(d, predicate);

                }

                // Enumerating the result runs every step added above.
                return d;
            }
        }
    }

}
