
/*
 * Produces the items for a SortedFilterQuery and lets it be copied. Apply sorts Source on the
 * nullable-bool key _226531243, read from each item taken as FileRecord26. It then applies the
 * primary node's rule and the rules of the enabled, non-excluded nodes named in FilterNames, and
 * ends with a Where from BuildFilter, joined with FilterExpression when both supply a condition.
 * Expression trees are kept for queryable sequences and delegates are used otherwise. Any failing
 * step returns null with success false. SortedPredicateCapture supplies the delegates the
 * in-memory combined filter reads.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileQueryView
    {
        public class SortedFilterQuery<ItemType> :
            FileQueryBase<ItemType>
            where ItemType :
            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {

            /// <summary>
            /// Names of the nodes whose rules this query appends. When null or empty, the append
            /// stage is skipped, though the value is still passed to BuildFilter.
            /// </summary>
            protected string[] FilterNames = null;
            public SortedFilterQuery(
                string[] filterNames
                )
            {
                FilterNames = filterNames;
            }

            /// <summary>
            /// The clone receives the same FilterNames array reference and ParameterExpr, so both
            /// queries share one names array instead of separate copies.
            /// </summary>
            public override IFileQueryState Clone()
            {
                return
                    new SortedFilterQuery<ItemType>(
                        FilterNames)
                        {
                            ParameterExpr = ParameterExpr
                        };
            }

            /// <summary>
            /// The stages run sort, primary rule, named rules, filter, each consuming what the
            /// previous one produced, so their order fixes both the rows and their sequence. The
            /// OrderBy and Where added here run their selectors only when the result is enumerated.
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


                // Built once, then reused for every node. Names are compared with the default
                // case-sensitive ordinal string equality, so "Logs" and "logs" do not match.
                System.Func<
                FileNode,
                bool
                > nameMatcher = null;

                // In-memory delegate used when BuildFilter and FilterExpression both give a
                // condition; it is bound to capture.MatchBoth.
                System.Func<
                        ItemType,
                        bool
                    > combinedFilter = null;


                // A fresh capture per call. MatchBoth reads NamePredicate when the filter runs, so
                // it sees what BuildFilter stored.
                var capture = new SortedPredicateCapture();
                capture.Owner = this;

                // Later steps that can fail overwrite success, and the first false ends Apply with
                // a null result.
                success = true;

                System.Collections.Generic.IEnumerable<
                ItemType
                > result;

                // Sort stage. Under the default comparer for bool?, null ranks below false and
                // false below true. Ascending gives null, false, true, and descending gives true,
                // false, null. OrderBy is stable, so equal keys keep their Source order.
                if (QueryContext.SortAscending)
                {

                    // Queryable sources receive the key as an expression tree for the provider to
                    // translate; plain sequences sort with a lambda in memory.
                    if (Source is System.Linq.IQueryable<
                ItemType
            >)
                    {
                        System.Linq.IQueryable<
                    ItemType
                > queryable = System.Linq.Queryable.AsQueryable<
                        ItemType
                        >(Source);

                        // The lambda below must list this exact ParameterExpression instance that
                        // the body refers to, or the tree is not valid.
                        var itemParam = System.Linq.Expressions.Expression.Parameter(
                            typeof(
                                ItemType
                                ),
                            "d"
                            );

                        // Converts d to FileRecord26 with TypeAs, then reads the property whose
                        // getter is fetched by name from IFileEntry, public or non-public. The
                        // empty Type array chooses the parameterless getter.
                        var label = System.Linq.Expressions.Expression.Property(
                            System.Linq.Expressions.Expression.TypeAs(
                                    itemParam,
                                    typeof(
                                        GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26
                                        )
                                    ),
                                    typeof(
                                        GarreLix.FileSystem.Data.FileSystemVShellDB.
                                    IFileEntry).GetMethod("get__226531243",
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
                        // The in-memory key reads IFileEntry's _226531243 on the item taken as
                        // FileRecord26, the member the tree reaches by its getter, so both paths
                        // sort alike.
                        items = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(
                        this.Source,
                        new System.Func<
                            ItemType,
                            System.Nullable<bool>
                        >(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26))._226531243));
                    }
                }
                else
                {
                    // This branch matches the ascending one except for OrderByDescending. A change
                    // to the key has to be made in all four copies.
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
                                    IFileEntry).GetMethod("get__226531243",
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
                        >(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26))._226531243));
                    }
                }



                // The primary node's rule works on the sorted items through ref and may replace
                // them. A false success returns before named nodes are applied.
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

                // Example: FilterNames {"P","Q"} and AllNodes P, Q, R, with Q in ExcludedNodes and
                // P enabled under an enabled parent. Only P's rule is appended. R is unnamed and Q
                // is excluded by name. Appends follow AllNodes order.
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
                        // Only the node itself and its immediate parent are checked, so a disabled
                        // grandparent does not cause a skip.
                        if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled))
                            continue;

                        // Excluded nodes block this one by equal Name, not by identity. The inner
                        // loop stops at the first match.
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

                        // The rule gets items by ref together with the sort direction. A false
                        // success returns null at once, leaving later nodes unapplied.
                        node.Rule.Append<ItemType>(
                                ref items, QueryContext.SortAscending,
                                out criterion, out success);
                        if (!success)
                        {
                            return null;
                        }
                    }
                }

                // These are reset so that a null expression after BuildFilter means it supplied no
                // condition.
                expression = null;
                capture.NamePredicate = null;

                filter = null;

                // Taking FilterExpression's own parameter allows its body to be merged with
                // BuildFilter's under a single lambda. Without one, the query's cached
                // DefaultParameter is used.
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    // Created on the first call that needs it and kept on the query, so later
                    // calls on this instance reuse the same parameter.
                    if (DefaultParameter == null)
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(
                            typeof(
                                ItemType
                                ),
                            "d"
                            );
                    parameter = DefaultParameter;
                }

                // BuildFilter returns an expression and its delegate form. The delegate is stored
                // in capture for MatchBoth.
                BuildFilter(entry, FilterNames, parameter, out expression, out capture.NamePredicate, out success);

                if (!success)
                {
                    return null;
                }

                // With no condition from either source, no Where is added. With one only from
                // BuildFilter, its pair is used. With only FilterExpression, it and FilterFunc are
                // used. With both, the bodies are joined by AndAlso and the delegate is MatchBoth.
                if (FilterExpression != null)
                {
                    if (expression != null)
                    {
                        // AndAlso tests FilterExpression's body only for items that pass
                        // BuildFilter's condition. Both bodies share the one parameter, so the new
                        // lambda lists just that.
                        expression = System.Linq.Expressions.Expression.Lambda<System.Func<
                                            ItemType,
                                            bool
                                            >>(System.Linq.Expressions.Expression.AndAlso(
                                                        expression.Body,
                                                        FilterExpression.Body
                                            ),
                                            new System.Linq.Expressions.ParameterExpression[]{
                                            parameter});

                        // MatchBoth mirrors, for in-memory sequences, the both-conditions rule of
                        // the joined tree.
                        combinedFilter = combinedFilter ?? new System.Func<
                                ItemType,
                                bool
                                >(capture.MatchBoth);




                        filter = combinedFilter;
                    }
                    else
                    {
                        // Only FilterExpression applies, so FilterFunc goes into the capture slot
                        // and the in-memory Where below reaches it through filter ??
                        // capture.NamePredicate.
                        expression = FilterExpression;
                        capture.NamePredicate = FilterFunc;
                    }
                }

                // items is tested instead of Source, because the rules may have replaced the
                // sequence. Queryables get the tree; others get filter when set and otherwise the
                // delegate in capture.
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
            /// Holds the delegates behind the combined in-memory filter. The fields are read at
            /// each MatchBoth call, so their values at enumeration time apply.
            /// </summary>
            internal sealed class SortedPredicateCapture
            {

                public System.Func<ItemType, bool> NamePredicate;
                public SortedFilterQuery<ItemType> Owner;
                public SortedPredicateCapture()
                {
                }
                /// <summary>
                /// Accepts an item only when NamePredicate and then the owner's FilterFunc both
                /// return true. FilterFunc is not evaluated for items NamePredicate rejects.
                /// </summary>
                public bool MatchBoth(ItemType d)
                    => NamePredicate.Invoke(d) && Owner.FilterFunc.Invoke(d);
            }
        }

    }
}
