/*
 * Provides four query steps for EntryQueryView that turn a cached entity Source into an ordered,
 * filtered sequence. Three of them sort Source by one nullable key, in the direction given by
 * QueryContext.IsAscending. They then let QueryContext.Next adjust the result, append the columns
 * of selected nodes that are not already ordered, and narrow the result with a filter from
 * BuildFilter merged with any FilterExpression. ProjectionQuery instead starts from an identity
 * projection, appends QueryContext.Column and the column of each given node, and then filters the
 * same way. IQueryable sources stay as expression trees, other sources go through delegates, and
 * any step that reports failure through success makes Execute return null.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Expression = System.Linq.Expressions.Expression;
    using System.Windows;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;

    public partial class EntryQueryView : System.Windows.DependencyObject, IPagedDocument
    {

        /// <summary>
        /// Sorts Source by the nullable Score value, then applies the shared selection and filter
        /// stages described in Execute.
        /// </summary>
        public class ScoreSortQuery<ItemType> : EntryQueryView.CachedEntitySource<ItemType> where ItemType : class, global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource
        {

            /// <summary>
            /// Names whose matching nodes may get their columns appended, and which are also handed
            /// to BuildFilter; null or empty skips the append stage but is still passed on.
            /// </summary>
            protected string[] SelectedNames = null;

            public ScoreSortQuery(string[] names)
            {
                this.SelectedNames = names;
            }

            /// <summary>
            /// The copy shares the same names array by reference rather than copying it, and the
            /// initializer carries over only ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return (new EntryQueryView.ScoreSortQuery<ItemType>(SelectedNames)
                {ParameterExpr=this.ParameterExpr});
            }

            /// <summary>
            /// Runs the stages in a fixed order: sort Source, apply QueryContext.Next, append
            /// missing selected columns, then filter. The filter must come last because it wraps
            /// whatever sequence the earlier stages produced. success starts true and is
            /// overwritten by each callee; as soon as one reports false, the partly built result is
            /// dropped and null is returned.
            /// </summary>
            public override IEnumerable<ItemType> Execute(DataSource dataSource, out bool success)
            {
                IEnumerable<ItemType> result;
                success = true;
                // Queryable is used only when Source really is IQueryable, so a provider can
                // translate the key lambda; otherwise LINQ to Objects sorts in memory. In LINQ to
                // Objects a null key sorts before any value, so scores {2.5, null, 1.0} come out
                // as null, 1.0, 2.5 ascending and 2.5, 1.0, null descending.
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        result = Queryable.OrderBy<ItemType, double?>(Queryable.AsQueryable<ItemType>(Source), d => d.Score);
                    }
                    else
                    {
                        result = Enumerable.OrderBy<ItemType, double?>(Source, d => d.Score);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        result = Queryable.OrderByDescending<ItemType, double?>(Queryable.AsQueryable<ItemType>(Source), d => d.Score);
                    }
                    else
                    {
                        result = Enumerable.OrderByDescending<ItemType, double?>(Source, d => d.Score);
                    }
                }
                // Next.Column may replace result through the ref parameter, so this must run on
                // the freshly ordered sequence and before any append or filter stage.
                if (QueryContext.Next != null)
                {
                    QueryContext.Next.Column.ApplyTo<ItemType>(ref result, out success);
                    if (!success)
                    {
                        return null;
                    }
                }
                // Only nodes from QueryContext.Nodes whose Name appears in SelectedNames are
                // considered. For example, with names {"a", "b"}, nodes a, b and c, and
                // OrderedNodes holding only a, c is never looked at, a is skipped as already
                // ordered, and only b's column is appended.
                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    IEnumerable<FileNode> selected = Enumerable.Where<FileNode>(QueryContext.Nodes, IsSelectedName);
                    FileNode[] ordered = QueryContext.OrderedNodes;
                    foreach (FileNode node in selected)
                    {
                        // The hidden check looks at the node and its direct parent only; a hidden
                        // grandparent does not skip the node.
                        if (node.IsHidden || (node.Parent != null && node.Parent.IsHidden))
                        {
                            continue;
                        }
                        bool found = false;
                        // Linear search with string ==, so matching is ordinal and case-sensitive.
                        // Cost grows with selected nodes times ordered nodes, and two selected
                        // nodes sharing an unordered name both get appended.
                        foreach (FileNode other in ordered)
                        {
                            if (other.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult appended;
                            // The append keeps the query's current direction. The AppendResult
                            // output is not used here, only success.
                            node.Column.Append<ItemType>(ref result, new bool?(QueryContext.IsAscending), out appended, out success);
                            if (!success)
                            {
                                return null;
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                // The merged filter needs one ParameterExpression in both bodies, so an existing
                // FilterExpression supplies it. Otherwise DefaultParameter is created once, named
                // "d", and reused on later runs.
                if (FilterExpression != null)
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    if (DefaultParameter == null)
                    {
                        DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = DefaultParameter;
                }
                // BuildFilter receives the raw SelectedNames, which may be null, and yields both
                // an expression form and a delegate form of the filter; either may come back null
                // when there is nothing to filter.
                BuildFilter(dataSource, SelectedNames, parameter, out filterExpr, out predicate, out success);
                if (!success)
                {
                    return null;
                }
                if (FilterExpression != null)
                {
                    if (filterExpr != null)
                    {
                        // AndAlso short-circuits, so FilterExpression's body is evaluated only for
                        // items that pass the built filter. Rebuilding the lambda over the shared
                        // parameter keeps both bodies bound to the same argument.
                        BinaryExpression body = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        // The delegate twin of the merged expression, used when result is not
                        // IQueryable. It captures predicate and is evaluated lazily on
                        // enumeration.
                        combined = d => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        // With nothing built, the existing filter is used alone, in both
                        // expression and delegate form.
                        filterExpr = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (filterExpr != null)
                {
                    // The expression form is applied only when result is still IQueryable. After
                    // an Enumerable sort it is not, so the delegate path runs and combined is
                    // preferred over predicate when both exist.
                    if (result is IQueryable<ItemType>)
                    {
                        result = Queryable.Where<ItemType>(Queryable.AsQueryable<ItemType>(result), filterExpr);
                    }
                    else
                    {
                        result = Enumerable.Where<ItemType>(result, combined ?? predicate);
                    }
                }
                return result;
            }

            /// <summary>
            /// Used only after SelectedNames has been checked as non-null and non-empty; the match
            /// is exact and case-sensitive.
            /// </summary>
            private bool IsSelectedName(FileNode d)
            {
                return Enumerable.Contains<string>(SelectedNames, d.Name);
            }
        }

        /// <summary>
        /// Same pipeline as ScoreSortQuery, but sorts on the nullable long member _2055796050.
        /// </summary>
        public class LongSortQuery<ItemType> : EntryQueryView.CachedEntitySource<ItemType> where ItemType : class, global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource
        {

            protected string[] SelectedNames = null;

            public LongSortQuery(string[] names)
            {
                this.SelectedNames = names;
            }

            public override IQueryCopy Clone()
            {
                return (new EntryQueryView.LongSortQuery<ItemType>(SelectedNames)
                {ParameterExpr=this.ParameterExpr});
            }

            public override IEnumerable<ItemType> Execute(DataSource dataSource, out bool success)
            {
                IEnumerable<ItemType> result;
                success = true;
                // Nulls in _2055796050 sort first ascending and last descending under LINQ to
                // Objects, as with Score.
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        result = Queryable.OrderBy<ItemType, long?>(Queryable.AsQueryable<ItemType>(Source), d => d._2055796050);
                    }
                    else
                    {
                        result = Enumerable.OrderBy<ItemType, long?>(Source, d => d._2055796050);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        result = Queryable.OrderByDescending<ItemType, long?>(Queryable.AsQueryable<ItemType>(Source), d => d._2055796050);
                    }
                    else
                    {
                        result = Enumerable.OrderByDescending<ItemType, long?>(Source, d => d._2055796050);
                    }
                }
                if (QueryContext.Next != null)
                {
                    // Must run before the append stage so that the appended columns apply to the
                    // sequence Next.Column produced.
                    QueryContext.Next.Column.ApplyTo<ItemType>(ref result, out success);
                    if (!success)
                    {
                        return null;
                    }
                }
                // Appends the columns of selected nodes that are visible and not already in
                // OrderedNodes, matched by exact name.
                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    IEnumerable<FileNode> selected = Enumerable.Where<FileNode>(QueryContext.Nodes, IsSelectedName);
                    FileNode[] ordered = QueryContext.OrderedNodes;
                    foreach (FileNode node in selected)
                    {
                        // Skips a node that is hidden or whose direct parent is hidden.
                        if (node.IsHidden || (node.Parent != null && node.Parent.IsHidden))
                        {
                            continue;
                        }
                        bool found = false;
                        foreach (FileNode other in ordered)
                        {
                            if (other.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult appended;
                            node.Column.Append<ItemType>(ref result, new bool?(QueryContext.IsAscending), out appended, out success);
                            if (!success)
                            {
                                return null;
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (FilterExpression != null)
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    if (DefaultParameter == null)
                    {
                        DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = DefaultParameter;
                }
                // Passes the possibly null SelectedNames straight to BuildFilter, as
                // ScoreSortQuery does.
                BuildFilter(dataSource, SelectedNames, parameter, out filterExpr, out predicate, out success);
                if (!success)
                {
                    return null;
                }
                if (FilterExpression != null)
                {
                    if (filterExpr != null)
                    {
                        // Both bodies already use the chosen parameter, so they can be joined
                        // without rewriting either one.
                        BinaryExpression body = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combined = d => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        filterExpr = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (filterExpr != null)
                {
                    // A provider sequence gets the merged expression; in-memory sequences get the
                    // combined delegate, or predicate alone.
                    if (result is IQueryable<ItemType>)
                    {
                        result = Queryable.Where<ItemType>(Queryable.AsQueryable<ItemType>(result), filterExpr);
                    }
                    else
                    {
                        result = Enumerable.Where<ItemType>(result, combined ?? predicate);
                    }
                }
                return result;
            }

            private bool IsSelectedName(FileNode d)
            {
                return Enumerable.Contains<string>(SelectedNames, d.Name);
            }
        }

        /// <summary>
        /// Same pipeline as the other two sort steps, keyed on the nullable long member
        /// _1368088964.
        /// </summary>
        public class SecondarySortQuery<ItemType> : EntryQueryView.CachedEntitySource<ItemType> where ItemType : class, global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource
        {

            protected string[] SelectedNames = null;

            public SecondarySortQuery(string[] names)
            {
                this.SelectedNames = names;
            }

            public override IQueryCopy Clone()
            {
                return (new EntryQueryView.SecondarySortQuery<ItemType>(SelectedNames)
                {ParameterExpr=this.ParameterExpr});
            }

            public override IEnumerable<ItemType> Execute(DataSource dataSource, out bool success)
            {
                IEnumerable<ItemType> result;
                success = true;
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        // Keeping Queryable here keeps the sort inside the provider's expression
                        // tree instead of pulling Source into memory.
                        result = Queryable.OrderBy<ItemType, long?>(Queryable.AsQueryable<ItemType>(Source), d => d._1368088964);
                    }
                    else
                    {
                        result = Enumerable.OrderBy<ItemType, long?>(Source, d => d._1368088964);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        result = Queryable.OrderByDescending<ItemType, long?>(Queryable.AsQueryable<ItemType>(Source), d => d._1368088964);
                    }
                    else
                    {
                        result = Enumerable.OrderByDescending<ItemType, long?>(Source, d => d._1368088964);
                    }
                }
                if (QueryContext.Next != null)
                {
                    // A failure here aborts before any selected column is appended.
                    QueryContext.Next.Column.ApplyTo<ItemType>(ref result, out success);
                    if (!success)
                    {
                        return null;
                    }
                }
                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    IEnumerable<FileNode> selected = Enumerable.Where<FileNode>(QueryContext.Nodes, IsSelectedName);
                    FileNode[] ordered = QueryContext.OrderedNodes;
                    // Only visible nodes not already ordered by name get appended, each in the
                    // current direction.
                    foreach (FileNode node in selected)
                    {
                        if (node.IsHidden || (node.Parent != null && node.Parent.IsHidden))
                        {
                            continue;
                        }
                        bool found = false;
                        foreach (FileNode other in ordered)
                        {
                            if (other.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult appended;
                            node.Column.Append<ItemType>(ref result, new bool?(QueryContext.IsAscending), out appended, out success);
                            if (!success)
                            {
                                return null;
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (FilterExpression != null)
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    if (DefaultParameter == null)
                    {
                        DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = DefaultParameter;
                }
                // With no selected names and no FilterExpression, both outputs may be null and
                // result is returned sorted but unfiltered.
                BuildFilter(dataSource, SelectedNames, parameter, out filterExpr, out predicate, out success);
                if (!success)
                {
                    return null;
                }
                if (FilterExpression != null)
                {
                    if (filterExpr != null)
                    {
                        BinaryExpression body = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        // Lazily combines both delegates, in the same order as the merged
                        // expression.
                        combined = d => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        filterExpr = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (filterExpr != null)
                {
                    if (result is IQueryable<ItemType>)
                    {
                        result = Queryable.Where<ItemType>(Queryable.AsQueryable<ItemType>(result), filterExpr);
                    }
                    else
                    {
                        // combined is null unless both filters existed, so the ?? falls back to
                        // predicate, which may be the one copied from FilterPredicate.
                        result = Enumerable.Where<ItemType>(result, combined ?? predicate);
                    }
                }
                return result;
            }

            private bool IsSelectedName(FileNode d)
            {
                return Enumerable.Contains<string>(SelectedNames, d.Name);
            }
        }

        /// <summary>
        /// Builds its result from QueryContext.Column and explicit FileNode columns rather than
        /// from a sort key, then filters by those nodes' names.
        /// </summary>
        public class ProjectionQuery<ItemType> : EntryQueryView.CachedEntitySource<ItemType> where ItemType : class, global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource
        {

            /// <summary>
            /// Returns a fixed string.
            /// </summary>
            public override string Caption
            {

                get
                {
                    return "_1464534588";
                }
            }

            public override string Description
            {

                get
                {
                    return "_1508652526";
                }
            }

            /// <summary>
            /// Unlike the sort steps, these are node objects; their Name values feed the filter and
            /// their columns are appended in array order.
            /// </summary>
            protected FileNode[] SelectedNames = null;

            public ProjectionQuery(FileNode[] names)
            {
                this.SelectedNames = names;
            }

            /// <summary>
            /// The copy shares the same node array by reference and carries over only
            /// ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return (new EntryQueryView.ProjectionQuery<ItemType>(SelectedNames)
                {ParameterExpr=this.ParameterExpr});
            }

            /// <summary>
            /// Order matters: the context column first, then its follow-up from AppendResult, then
            /// each given node's column, then the filter. Each Append or ApplyTo may replace result
            /// through ref, and any failure returns null.
            /// </summary>
            public override IEnumerable<ItemType> Execute(DataSource dataSource, out bool success)
            {
                IEnumerable<ItemType> result;
                AppendResult appended;
                success = true;
                // Both branches build the same identity projection, so IsAscending only affects
                // the Append calls below. The projection still yields a new sequence over Source
                // in place of the Source reference itself.
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        result = Queryable.Select<ItemType, ItemType>(Queryable.AsQueryable<ItemType>(Source), d => d);
                    }
                    else
                    {
                        result = Enumerable.Select<ItemType, ItemType>(Source, d => d);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        result = Queryable.Select<ItemType, ItemType>(Queryable.AsQueryable<ItemType>(Source), d => d);
                    }
                    else
                    {
                        result = Enumerable.Select<ItemType, ItemType>(Source, d => d);
                    }
                }
                // The AppendResult from this call decides whether a follow-up step runs next.
                QueryContext.Column.Append<ItemType>(ref result, new bool?(QueryContext.IsAscending), out appended, out success);
                if (!success)
                {
                    return null;
                }
                // Runs the follow-up only when the append reported one; a null AppendResult or
                // Next is simply skipped.
                if (appended != null && appended.Next != null)
                {
                    appended.Next.ApplyTo<ItemType>(ref result, out success);
                    if (!success)
                    {
                        return null;
                    }
                }
                // Every given node is appended in array order, with no hidden check and no
                // comparison against OrderedNodes, so duplicates in the array are appended twice.
                // appended is overwritten on each pass and not read afterward.
                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    int index = 0;
                    while (index < SelectedNames.Length)
                    {
                        FileNode node = SelectedNames[index];
                        node.Column.Append<ItemType>(ref result, new bool?(QueryContext.IsAscending), out appended, out success);
                        if (!success)
                        {
                            return null;
                        }
                        index = index + 1;
                    }
                }
                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (FilterExpression != null)
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    if (DefaultParameter == null)
                    {
                        DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = DefaultParameter;
                }
                // Collects each node's Name for BuildFilter. When SelectedNames is null an empty
                // array is passed rather than null, so {nodeA, nodeB} gives {"a", "b"} and null
                // gives {}.
                List<string> names = new List<string>();
                if (SelectedNames != null)
                {
                    int position = 0;
                    while (position < SelectedNames.Length)
                    {
                        FileNode node = SelectedNames[position];
                        names.Add(node.Name);
                        position = position + 1;
                    }
                }
                BuildFilter(dataSource, names.ToArray(), parameter, out filterExpr, out predicate, out success);
                if (!success)
                {
                    return null;
                }
                if (FilterExpression != null)
                {
                    if (filterExpr != null)
                    {
                        // Joins the built filter and FilterExpression over the single parameter
                        // chosen above.
                        BinaryExpression body = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combined = d => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        filterExpr = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (filterExpr != null)
                {
                    // Expression form for IQueryable results; otherwise the combined delegate or
                    // predicate is applied in memory.
                    if (result is IQueryable<ItemType>)
                    {
                        result = Queryable.Where<ItemType>(Queryable.AsQueryable<ItemType>(result), filterExpr);
                    }
                    else
                    {
                        result = Enumerable.Where<ItemType>(result, combined ?? predicate);
                    }
                }
                return result;
            }
        }
    }
}
