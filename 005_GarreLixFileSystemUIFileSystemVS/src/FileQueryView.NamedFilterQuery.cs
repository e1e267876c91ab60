
/*
 * Produces the item sequence for a query narrowed by a set of node names. Apply sorts Source on a
 * nullable-bool key read from each item taken as FileRecord26, lets the primary node's rule work
 * on the result, then appends the rule of each enabled, non-excluded node whose name is in
 * FilterNames, and finally adds a Where built by BuildFilter, merged with FilterExpression when
 * both exist. Queryable sequences keep expression trees so their provider can translate them,
 * while other sequences get delegates. A failing step sets success to false and makes Apply return
 * null. NamedPredicateCapture carries the delegates that the combined in-memory filter reads.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileQueryView
    {
        public class NamedFilterQuery<ItemType> :
            FileQueryBase<ItemType>
            where ItemType :
            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {

            /// <summary>
            /// Node names this query selects. When null or empty, Apply skips the node-append
            /// stage, but the value is still handed to BuildFilter.
            /// </summary>
            protected string[] FilterNames = null;
            public NamedFilterQuery(
                string[] filterNames
                )
            {
                FilterNames = filterNames;
            }
            /// <summary>
            /// The new query gets the same FilterNames array reference and ParameterExpr, so the
            /// two queries share one names array rather than each holding a copy.
            /// </summary>
            public override IFileQueryState Clone()
            {
                return
                    new NamedFilterQuery<ItemType>(
                        FilterNames)
                        {
                            ParameterExpr = ParameterExpr
                        };
            }

            /// <summary>
            /// The stages run in a fixed order: sort, primary rule, named node rules, filter. Each
            /// stage works on whatever the earlier one left in items, so reordering them changes
            /// both which rows come back and their order. The OrderBy and Where calls added here
            /// are deferred, so their key selectors and predicates run only when the caller
            /// enumerates the result.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Apply(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
            {
                System.Collections.Generic.IEnumerable<
                    ItemType
                > items;
                System.Collections.Generic.IEnumerable<FileNode> selectedNodes;
                FileNode[] excludedNodes;
                bool excluded;
                SortCriterion criterion;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expression;
                System.Func<
                    ItemType,
                    bool
                > filter;
                System.Linq.Expressions.ParameterExpression parameter;


                // Created on first use and then reused. It tests each node's Name against
                // FilterNames with the default string equality, which is ordinal and
                // case-sensitive, so a node named "Docs" is not picked by the filter name "docs".
                System.Func<
                FileNode,
                bool
                > nameMatcher = null;

                // Delegate for the in-memory path when both BuildFilter and FilterExpression
                // supply a condition; it is bound to capture.MatchBoth.
                System.Func<
                        ItemType,
                        bool
                    > combinedFilter = null;


                // One capture per Apply call. MatchBoth reads its fields when the filter runs, so
                // whatever BuildFilter writes into NamePredicate is what the in-memory filter
                // tests.
                var capture = new NamedPredicateCapture();
                capture.Owner = this;

                // Each later step that can fail overwrites success, and the first false ends Apply
                // with a null result.
                success = true;

                System.Collections.Generic.IEnumerable<
                ItemType
                > result;

                // Sort stage. With the default comparer for bool?, null sorts below false and
                // false below true. Ascending therefore yields null, false, true, and descending
                // yields true, false, null. Items with equal keys keep their Source order, because
                // OrderBy is stable.
                if (QueryContext.SortAscending)
                {

                    // A queryable Source gets the key as an expression tree so the provider can
                    // translate the ordering. A plain sequence gets a lambda instead.
                    if (Source is System.Linq.IQueryable<
                ItemType
            >)
                    {
                        System.Linq.IQueryable<
                    ItemType
                > queryable = System.Linq.Queryable.AsQueryable<
                        ItemType
                        >(Source);

                        // The lambda below must list this same ParameterExpression instance that
                        // the body uses, or the tree is not valid.
                        var itemParam = System.Linq.Expressions.Expression.Parameter(
                            typeof(
                                ItemType
                                ),
                            "d"
                            );

                        // Converts d to FileRecord26 with TypeAs, then reads the property whose
                        // getter is looked up by name on IFileEntry, public or non-public. The
                        // empty Type array picks the parameterless getter.
                        var label = System.Linq.Expressions.Expression.Property(
                            System.Linq.Expressions.Expression.TypeAs(
                                    itemParam,
                                    typeof(
                                        GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26
                                        )
                                    ),
                                    typeof(
                                        GarreLix.FileSystem.Data.FileSystemVShellDB.
                                    IFileEntry).GetMethod("get___1455719150",
                                        System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                                        null, new System.Type[] { }, null));


                        // Queryable.OrderBy adds the ordering to the provider's expression instead
                        // of sorting in memory.
                        items = System.Linq.Queryable.OrderBy(queryable,
                            System.Linq.Expressions.Expression.Lambda<System.Func<
                                ItemType,
                                System.Nullable<bool>
                                >>(label, new System.Linq.Expressions.ParameterExpression[]{
                            itemParam}));
                    }
                    else
                    {
                        // The in-memory path reads __1455719150 through IFileEntry on the item
                        // taken as FileRecord26, the same member the tree above reaches through
                        // its getter, so both paths sort on one key.
                        items = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(
                        this.Source,
                        new System.Func<
                            ItemType,
                            System.Nullable<bool>
                        >(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)).__1455719150));
                    }
                }
                else
                {
                    // This branch mirrors the ascending one and differs only in using
                    // OrderByDescending. A change to the key must be made in all four places.
                    if (Source is System.Linq.IQueryable<
                ItemType
            >)
                    {
                        System.Linq.IQueryable<
                    ItemType
                > queryable = System.Linq.Queryable.AsQueryable<
                        ItemType
                        >(Source);

                        var itemParam = System.Linq.Expressions.Expression.Parameter(
                            typeof(
                                ItemType
                                ),
                            @"d"
                            );

                        var label = System.Linq.Expressions.Expression.Property(
                            System.Linq.Expressions.Expression.TypeAs(
                                    itemParam,
                                    typeof(
                                        GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26
                                        )
                                    ),
                                    typeof(
                                        GarreLix.FileSystem.Data.FileSystemVShellDB.
                                    IFileEntry).GetMethod("get___1455719150",
                                        System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                                        null, new System.Type[] { }, null));


                        items = System.Linq.Queryable.OrderByDescending(queryable,
                            System.Linq.Expressions.Expression.Lambda<System.Func<
                                ItemType,
                                System.Nullable<bool>
                                >>(label, new System.Linq.Expressions.ParameterExpression[]{
                            itemParam}));
                    }
                    else
                    {
                        items =
                            System.Linq.Enumerable.OrderByDescending<
                                ItemType
                            , System.Nullable<bool>>(
                        this.Source,
                        new System.Func<
                            ItemType,
                            System.Nullable<bool>
                        >(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)).__1455719150));
                    }
                }



                // The primary node's rule receives the sorted sequence by ref and may replace it.
                // A false success stops Apply before any named node is touched.
                if (QueryContext.PrimaryNode != null)
                {
                    QueryContext.PrimaryNode.Rule.Apply<
                        ItemType
                    >(
                        ref items,
                        out success
                        );
                    if (!success)
                    {
                        return null;
                    }
                }

                // Example: FilterNames {"A","B"} and AllNodes A, B, C, with B listed in
                // ExcludedNodes and A and its parent enabled. Only A's rule is appended, because C
                // is not named and B is excluded. Rules are appended in AllNodes order.
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    var allNodes = QueryContext.AllNodes;
                    selectedNodes = System.Linq.Enumerable.Where<
                        GarreLix.FileSystem.UI.FileSystemVShellDB.
                    FileNode
                    >(allNodes,
                    nameMatcher ?? (nameMatcher = d => System.Linq.Enumerable.Contains<string>(FilterNames, d.Name)));

                    excludedNodes = QueryContext.ExcludedNodes;

                    foreach (var node in selectedNodes)
                    {
                        // Only the direct parent is checked, so a node under an enabled parent but
                        // a disabled grandparent is still used.
                        if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled))
                            continue;

                        // Exclusion is matched by Name, not by reference. Any excluded node with
                        // an equal name blocks this one, and the scan stops at the first match.
                        excluded = false;
                        foreach (var excludedNode in excludedNodes)
                        {
                            if (excludedNode.Name == node.Name)
                            {
                                excluded = true;
                                break;
                            }
                        }

                        if (excluded)
                            continue;

                        // Each rule may replace items through ref and is told the current sort
                        // direction. A false success aborts Apply with null, and nodes not yet
                        // visited are not applied.
                        node.Rule.Append<ItemType>(
                                ref items, QueryContext.SortAscending,
                                out criterion, out success);
                        if (!success)
                        {
                            return null;
                        }
                    }
                }

                // The filter locals are reset before BuildFilter fills them, so a null expression
                // afterwards means BuildFilter supplied no condition.
                expression = null;
                capture.NamePredicate = null;

                filter = null;

                // Reusing FilterExpression's own parameter lets its body be joined with
                // BuildFilter's body under one lambda. Without a FilterExpression, the query's
                // DefaultParameter is used instead.
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    // DefaultParameter is created once and kept on the query object, so every
                    // Apply on the same instance hands BuildFilter the same parameter.
                    if (DefaultParameter == null)
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(
                            typeof(
                                ItemType
                                ),
                            "d"
                            );
                    parameter = DefaultParameter;
                }

                // BuildFilter writes both an expression and its delegate form. The delegate goes
                // straight into capture so MatchBoth can read it later.
                BuildFilter(entry, FilterNames, parameter, out expression, out capture.NamePredicate, out success);

                if (!success)
                {
                    return null;
                }

                // There are four cases. If neither source gives a condition, no Where is added. If
                // only BuildFilter does, its expression and delegate are used. If only
                // FilterExpression does, it and FilterFunc are used. If both do, the bodies are
                // joined with AndAlso and the delegate is MatchBoth.
                if (FilterExpression != null)
                {
                    if (expression != null)
                    {
                        // AndAlso short-circuits, so an item failing BuildFilter's condition is
                        // never tested against FilterExpression. Both bodies refer to the shared
                        // parameter, which is why the new lambda lists only that one.
                        expression = System.Linq.Expressions.Expression.Lambda<System.Func<
                                            ItemType,
                                            bool
                                            >>(System.Linq.Expressions.Expression.AndAlso(
                                                        expression.Body,
                                                        FilterExpression.Body
                                            ),
                                            new System.Linq.Expressions.ParameterExpression[]{
                                            parameter});

                        // MatchBoth gives the in-memory path the same both-conditions meaning as
                        // the joined tree.
                        combinedFilter = combinedFilter ?? new System.Func<
                                ItemType,
                                bool
                                >(capture.MatchBoth);




                        filter = combinedFilter;
                    }
                    else
                    {
                        // Only FilterExpression applies here. FilterFunc is placed in the capture
                        // slot so the in-memory path below picks it up through filter ??
                        // capture.NamePredicate.
                        expression = FilterExpression;
                        capture.NamePredicate = FilterFunc;
                    }
                }

                // The check is made on items, not on Source, because the rules above may have
                // replaced the sequence. A queryable gets the expression tree; anything else gets
                // filter when both conditions exist and otherwise the single delegate held in
                // capture.
                if (expression != null)
                {
                    if (items is System.Linq.IQueryable<ItemType>)
                        items = System.Linq.Queryable.Where(
                            System.Linq.Queryable.AsQueryable(items
                             ), expression);
                    else
                        items = System.Linq.Enumerable.Where(items, filter ?? capture.NamePredicate);
                }

                result = items;

                return result;
            }

            /// <summary>
            /// Holds the delegates behind the combined in-memory filter. The fields are read each
            /// time MatchBoth runs, not when the delegate is created, so their values at
            /// enumeration time are the ones that count.
            /// </summary>
            internal sealed class NamedPredicateCapture
            {

                public System.Func<ItemType, bool> NamePredicate;
                public NamedFilterQuery<ItemType> Owner;
                public NamedPredicateCapture()
                {
                }
                /// <summary>
                /// True only when NamePredicate and then the owner's FilterFunc both accept the
                /// item. FilterFunc is not called for items that NamePredicate rejects.
                /// </summary>
                public bool MatchBoth(ItemType d)
                    => NamePredicate.Invoke(d) && Owner.FilterFunc.Invoke(d);
            }
        }

    }
}
