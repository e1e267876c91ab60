
/*
 * Produces the items for an OrderedFilterQuery. Source is sorted on the nullable-bool key
 * _1906627346, read from each item taken as FileRecord26. The primary node's rule is then applied,
 * followed by the rules of the enabled, non-excluded nodes named in FilterNames. Last comes a
 * Where from BuildFilter, joined with FilterExpression when both give a condition. Queryable
 * sequences stay expression trees, while other sequences get delegates. The first failing step
 * returns null with success false. OrderedPredicateCapture holds the delegates that the in-memory
 * combined filter consults.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileQueryView
    {
        public partial class OrderedFilterQuery<ItemType> :
            FileQueryBase<ItemType>
            where ItemType :
            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {

            /// <summary>
            /// Sorting comes first, then rules, then filtering, and each stage consumes the items
            /// the previous one left. Moving the filter ahead of the rules, for instance, changes
            /// which rows the rules see. The OrderBy and Where added here are deferred until the
            /// caller enumerates the result.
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


                // Cached after the first use. A node is picked when its Name equals one of
                // FilterNames under the default case-sensitive ordinal string comparison.
                System.Func<
                FileNode,
                bool
                > nameMatcher = null;

                // In-memory delegate used when both condition sources are present; it points at
                // capture.MatchBoth.
                System.Func<
                        ItemType,
                        bool
                    > combinedFilter = null;


                // The capture is local to this call. MatchBoth reads NamePredicate only when it
                // runs, so the value BuildFilter stores there is what the in-memory filter tests.
                var capture = new OrderedPredicateCapture();
                capture.Owner = this;

                // Steps that can fail overwrite success, and the first false ends Apply with null.
                success = true;

                System.Collections.Generic.IEnumerable<
                ItemType
                > result;

                // Sort stage. The comparer for bool? places null below false below true, so
                // ascending yields null, false, true and descending yields true, false, null.
                // OrderBy is stable, so ties keep their Source order.
                if (QueryContext.SortAscending)
                {

                    // The queryable path builds the key as an expression tree for the provider to
                    // translate; other sources sort in memory with a lambda.
                    if (Source is System.Linq.IQueryable<
                ItemType
            >)
                    {
                        System.Linq.IQueryable<
                    ItemType
                > queryable = System.Linq.Queryable.AsQueryable<
                        ItemType
                        >(Source);

                        // The same ParameterExpression instance must appear in both the body and
                        // the lambda's parameter list for the tree to be valid.
                        var itemParam = System.Linq.Expressions.Expression.Parameter(
                            typeof(
                                ItemType
                                ),
                            "d"
                            );

                        // Converts d to FileRecord26 with TypeAs and reads the property whose
                        // getter is found by name on IFileEntry, public or not. The empty Type
                        // array selects the parameterless getter.
                        var label = System.Linq.Expressions.Expression.Property(
                            System.Linq.Expressions.Expression.TypeAs(
                                    itemParam,
                                    typeof(
                                        GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26
                                        )
                                    ),
                                    typeof(
                                        GarreLix.FileSystem.Data.FileSystemVShellDB.
                                    IFileEntry).GetMethod("get__1906627346",
                                        System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                                        null, new System.Type[] { }, null));


                        // Queryable.OrderBy folds the ordering into the provider's expression
                        // instead of sorting rows in memory.
                        items = System.Linq.Queryable.OrderBy(queryable,
                            System.Linq.Expressions.Expression.Lambda<System.Func<
                                ItemType,
                                System.Nullable<bool>
                                >>(label, new System.Linq.Expressions.ParameterExpression[]{
                            itemParam}));
                    }
                    else
                    {
                        // In memory, the item taken as FileRecord26 is read through IFileEntry's
                        // _1906627346, the member the tree above reaches by its getter, so both
                        // paths order on one key.
                        items = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(
                        this.Source,
                        new System.Func<
                            ItemType,
                            System.Nullable<bool>
                        >(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26))._1906627346));
                    }
                }
                else
                {
                    // This is the descending twin of the branch above and differs only in
                    // OrderByDescending. Key changes have to be repeated in all four spots.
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
                                    IFileEntry).GetMethod("get__1906627346",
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
                        >(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26))._1906627346));
                    }
                }



                // The primary node's rule sees the sorted items first and may swap them through
                // ref. A false success returns before any named node runs.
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

                // Example: FilterNames {"X","Y"} and AllNodes X, Y, Z, where Y is excluded and X
                // is enabled under an enabled parent. Only X's rule is appended. Z is not named,
                // and Y is blocked by name.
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
                        // Only the node and its direct parent are checked for IsDisabled. A
                        // disabled ancestor further up does not skip the node.
                        if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled))
                            continue;

                        // An excluded node blocks this one when their Names are equal, whether or
                        // not they are the same object. The scan stops at the first match.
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

                        // The rule may replace items through ref and is given the sort direction.
                        // On failure Apply returns null, and the remaining nodes are not applied.
                        node.Rule.Append<ItemType>(
                                ref items, QueryContext.SortAscending,
                                out criterion, out success);
                        if (!success)
                        {
                            return null;
                        }
                    }
                }

                // Resetting these before BuildFilter means a null expression afterwards signals
                // that BuildFilter supplied no condition.
                expression = null;
                capture.NamePredicate = null;

                filter = null;

                // FilterExpression's own parameter is reused so its body can later share one
                // lambda with BuildFilter's body. Otherwise the cached DefaultParameter is used.
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    // DefaultParameter is made once per query object and reused by every later
                    // Apply on it.
                    if (DefaultParameter == null)
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(
                            typeof(
                                ItemType
                                ),
                            "d"
                            );
                    parameter = DefaultParameter;
                }

                // BuildFilter fills both the expression and the matching delegate. The delegate
                // lands directly in capture for MatchBoth to use.
                BuildFilter(entry, FilterNames, parameter, out expression, out capture.NamePredicate, out success);

                if (!success)
                {
                    return null;
                }

                // If no condition comes from either source, no Where is added. If only BuildFilter
                // gives one, its pair is used. If only FilterExpression gives one, it and
                // FilterFunc are used. If both do, the bodies are joined and the delegate becomes
                // MatchBoth.
                if (FilterExpression != null)
                {
                    if (expression != null)
                    {
                        // AndAlso evaluates FilterExpression's body only for items that pass
                        // BuildFilter's condition. Both bodies use the one shared parameter, so
                        // the new lambda declares only that.
                        expression = System.Linq.Expressions.Expression.Lambda<System.Func<
                                            ItemType,
                                            bool
                                            >>(System.Linq.Expressions.Expression.AndAlso(
                                                        expression.Body,
                                                        FilterExpression.Body
                                            ),
                                            new System.Linq.Expressions.ParameterExpression[]{
                                            parameter});

                        // Gives the in-memory path the same both-must-pass rule that the joined
                        // tree expresses.
                        combinedFilter = combinedFilter ?? new System.Func<
                                ItemType,
                                bool
                                >(capture.MatchBoth);




                        filter = combinedFilter;
                    }
                    else
                    {
                        // With only FilterExpression present, FilterFunc fills the capture slot,
                        // so the in-memory Where below reaches it through filter ??
                        // capture.NamePredicate.
                        expression = FilterExpression;
                        capture.NamePredicate = FilterFunc;
                    }
                }

                // items is tested rather than Source, because a rule may have replaced it.
                // Queryables take the tree; other sequences take filter if set, else the delegate
                // in capture.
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
            /// Carries the delegates for the combined in-memory filter. Its fields are read when
            /// MatchBoth is invoked, so values present at enumeration are what apply.
            /// </summary>
            internal sealed class OrderedPredicateCapture
            {

                public System.Func<ItemType, bool> NamePredicate;
                public OrderedFilterQuery<ItemType> Owner;
                public OrderedPredicateCapture()
                {
                }
                /// <summary>
                /// Passes an item only if NamePredicate accepts it and then the owner's FilterFunc
                /// does. FilterFunc is skipped once NamePredicate rejects the item.
                /// </summary>
                public bool MatchBoth(ItemType d)
                    => NamePredicate.Invoke(d) && Owner.FilterFunc.Invoke(d);
            }
        }

    }
}
