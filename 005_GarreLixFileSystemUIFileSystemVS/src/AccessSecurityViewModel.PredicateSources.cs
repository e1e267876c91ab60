/*
 * Four nested providers turn their Source into a sorted, filtered sequence of DataRecord8 items,
 * each keyed on its own field: AccessIdSource on _1400332094, AccessNameSource on the bool
 * __538537694, AccessLevelSource on __1804580148 and AccessOwnerSource on _1578177539. Each
 * GetItems orders by that key in the direction set by SortOptions._566407612, lets
 * SortOptions._909329986 re-sort the result, and then appends secondary sort fields whose names
 * are in the provider's name list and are not excluded. It then gets a predicate from
 * BuildPredicate and ANDs it with FilterExpression, using an expression tree for IQueryable
 * sequences and delegates for in-memory ones. If a sort step or BuildPredicate reports failure,
 * the call returns null with succeeded false. The nested context classes keep the predicate and
 * owner alive so a deferred Where can require both conditions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class AccessSecurityViewModel
    {
        #region AccessIdSource
        public partial class AccessIdSource<ItemType> : DataProvider<ItemType> where ItemType : class, Data.FileSystemVShellDB.DataRecord8
        {
            /// <summary>
            /// Builds the result by chaining LINQ operators onto Source, so callers get a composed
            /// query and not a list. The out flag is the only failure signal: a null return always
            /// comes with succeeded false, so check the flag before using the sequence.
            /// </summary>
            public override IEnumerable<ItemType> GetItems(Data.FileSystemVShellDB.DataRecord8 filterRecord, out bool succeeded)
            {
                IEnumerable<ItemType> items;
                // Holds the predicate and a back-reference to this provider on a heap object, so
                // the Matches delegate still works when the deferred Where runs after this method
                // returns.
                var context = new NamePredicateContext();
                context.Owner = this;
                // Starts as true so the flag stays true when no later step reports failure; each
                // step that writes it is followed by an early return on false.
                succeeded = true;
                var source = this.Source;
                // True selects ascending order. The same value is passed to every Append call
                // below, so secondary keys follow the primary key's direction.
                if (SortOptions._566407612)
                {
                    // On an IQueryable the lambda becomes an expression tree the provider can
                    // translate. An in-memory sequence gets a plain delegate instead.
                    if (source is IQueryable<ItemType>)
                        items = ((IQueryable<ItemType>)source).OrderBy(d => d._1400332094);
                    else
                    {
                        // The delegate is created on first use and reused on later calls, so the
                        // in-memory path does not allocate a new one each time.
                        if (ascendingNameSelector == null)
                            ascendingNameSelector = new Func<ItemType, string>(SelectNameAscending);
                        items = source.OrderBy(ascendingNameSelector);
                    }
                }
                else
                {
                    if (source is IQueryable<ItemType>)
                        items = ((IQueryable<ItemType>)source).OrderByDescending(d => d._1400332094);
                    else
                    {
                        if (descendingNameSelector == null)
                            descendingNameSelector = new Func<ItemType, string>(SelectNameDescending);
                        items = source.OrderByDescending(descendingNameSelector);
                    }
                }
                // Optional extra sort step. ApplySort may replace items through the ref parameter,
                // and a failure it reports aborts the whole call.
                if (SortOptions._909329986 != null)
                {
                    SortOptions._909329986._377027632.ApplySort<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // A null or empty name list skips all secondary sorting. The same list is still
                // passed to BuildPredicate below.
                if (IncludedNames != null && IncludedNames.Length > 0)
                {
                    // Keeps only sort fields whose Name is in IncludedNames. Example: names
                    // {"A","B"} and fields A, B, C give A and B.
                    IEnumerable<SortField> fields = SortOptions._976691184.Where(MatchesFilterName);
                    SortField[] excluded = SortOptions.__1125584296;
                    foreach (SortField field in fields)
                    {
                        // && binds tighter than ||, so a field is skipped when its own _213761316
                        // is set, or when it has a non-null _426120368 whose _213761316 is set.
                        if (field._213761316 || field._426120368 != null && field._426120368._213761316)
                            continue;
                        bool found = false;
                        // Linear scan by exact Name. A field whose name is listed in __1125584296
                        // is never appended. Continuing the example, if B is listed there, only A
                        // is appended.
                        foreach (SortField other in excluded)
                        {
                            if (other.Name == field.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            SortCriterion criterion;
                            // Adds this field as a further ordering key on items, in place through
                            // ref. A reported failure returns null at once, so fields after it are
                            // not applied.
                            field._377027632.Append<ItemType>(ref items, SortOptions._566407612, out criterion, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> predicateExpression = null;
                context.Predicate = null;
                Func<ItemType, bool> combinedPredicate = null;
                System.Linq.Expressions.ParameterExpression parameter;
                // The new predicate must use the same ParameterExpression as FilterExpression,
                // otherwise the body combined below would refer to a parameter the resulting
                // lambda does not declare. Without a FilterExpression, one parameter is created
                // once and cached in RootParameter.
                if (FilterExpression != null) parameter = FilterExpression.
                   Parameters[0];
                else parameter = RootParameter ??
                    (RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")); 
                // Produces the filter both as an expression, for the queryable path, and as a
                // delegate stored straight into context.Predicate, for the in-memory path. Either
                // can be null when there is nothing to filter.
                BuildPredicate(filterRecord, IncludedNames, parameter, out predicateExpression, out context.Predicate, out succeeded);
                if (!succeeded) return null;
     
                // Merges the built predicate with FilterExpression so that an item must pass both.
                if (FilterExpression != null)
                {
                    if (predicateExpression != null)
                    {
                        // AndAlso short-circuits, so FilterExpression's body is skipped for items
                        // the built predicate already rejects.
                        var body = System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.
                            Body);
                        predicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        // The in-memory counterpart of the combined expression: Matches checks
                        // context.Predicate and then Owner.CompiledPredicate.
                        combinedPredicate = context.Matches;
                    }
                    else 
                    {
                        // With no built predicate, FilterExpression is used alone, and
                        // CompiledPredicate becomes the delegate applied on the in-memory path.
                        predicateExpression = FilterExpression;
                        context.Predicate = CompiledPredicate;
                    }
                }
                // When neither a built predicate nor a FilterExpression exists, items is returned
                // sorted but unfiltered.
                if (predicateExpression != null) 
                {
                    // The type is tested after sorting, so this follows whatever ApplySort and
                    // Append produced. Queryable results get the expression. Others get
                    // combinedPredicate when both filters apply, else context.Predicate.
                    items = items is IQueryable<ItemType> ? ((IQueryable<ItemType>)items).Where(predicateExpression) : 
                        items.Where(combinedPredicate ?? context.Predicate);
                }
                return items;
            }

            /// <summary>
            /// Returns the key only; the ascending or descending direction comes from whether the
            /// caller uses OrderBy or OrderByDescending.
            /// </summary>
            private static string SelectNameAscending(ItemType d)
            {
                return d._1400332094;
            }

            /// <summary>
            /// Same key as SelectNameAscending. The descending order comes from OrderByDescending
            /// at the call site.
            /// </summary>
            private static string SelectNameDescending(ItemType d)
            {
                return d._1400332094;
            }

            /// <summary>
            /// Uses string equality on the array, so matching is exact and case-sensitive.
            /// </summary>
            private bool MatchesFilterName(SortField d)
            {
                return IncludedNames.Contains(d.Name);
            }

            /// <summary>
            /// Lets a single delegate, Matches, evaluate two predicates while keeping both
            /// reachable after GetItems returns.
            /// </summary>
            internal sealed class NamePredicateContext
            {
                public Func<ItemType, bool> Predicate;
                public AccessIdSource<ItemType> Owner;

                public bool Matches(ItemType d)
                {
                    // Short-circuits, so CompiledPredicate runs only for items that Predicate
                    // accepts.
                    return Predicate(d) && Owner.CompiledPredicate(d);
                }
            }
        }
        #endregion
        #region AccessNameSource
        /// <summary>
        /// Same pipeline as AccessIdSource, ordering by the bool __538537694 and taking its name
        /// list from the constructor.
        /// </summary>
        public class AccessNameSource<ItemType> : DataProvider<ItemType> where ItemType : class, Data.FileSystemVShellDB.DataRecord8
        {
            /// <summary>
            /// Static fields of a generic class exist once per ItemType, so each closed type caches
            /// its own pair of delegates.
            /// </summary>
            private static Func<ItemType, bool> ascendingFlagSelector;
            private static Func<ItemType, bool> descendingFlagSelector;
            protected string[] filterNames = null;

            /// <summary>
            /// Stores the caller's array reference without copying it, so later changes to that
            /// array change which sort fields and names this provider uses.
            /// </summary>
            public AccessNameSource(string[] names)
            {
                filterNames = names;
            }

            /// <summary>
            /// Carries over only filterNames, the same array reference, and __1768156952 through
            /// this expression.
            /// </summary>
            public override FilterClone Clone()
            {
                return new AccessNameSource<ItemType>(filterNames) { __1768156952 = __1768156952 };
            }

            /// <summary>
            /// Follows the same steps and failure rules as AccessIdSource.GetItems, with
            /// filterNames as the name list.
            /// </summary>
            public override IEnumerable<ItemType> GetItems(Data.FileSystemVShellDB.DataRecord8 filterRecord, out bool succeeded)
            {
                IEnumerable<ItemType> items;
                var context = new FlagPredicateContext();
                context.Owner = this;
                succeeded = true;
                var source = this.Source;
                // On a bool key, ascending order puts false before true. For example, items with
                // false, true, false sort as false, false, true, and descending gives true, false,
                // false.
                if (SortOptions._566407612)
                {
                    if (source is IQueryable<ItemType>)
                        items = ((IQueryable<ItemType>)source).OrderBy(d => d.__538537694);
                    else
                    {
                        if (ascendingFlagSelector == null)
                            ascendingFlagSelector = new Func<ItemType, bool>(SelectFlagAscending);
                        items = source.OrderBy(ascendingFlagSelector);
                    }
                }
                else
                {
                    if (source is IQueryable<ItemType>)
                        items = ((IQueryable<ItemType>)source).OrderByDescending(d => d.__538537694);
                    else
                    {
                        if (descendingFlagSelector == null)
                            descendingFlagSelector = new Func<ItemType, bool>(SelectFlagDescending);
                        items = source.OrderByDescending(descendingFlagSelector);
                    }
                }
                if (SortOptions._909329986 != null)
                {
                    SortOptions._909329986._377027632.ApplySort<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // A null or empty filterNames skips secondary sorting; it does not cause a
                // failure.
                if (filterNames != null && filterNames.Length > 0)
                {
                    IEnumerable<SortField> fields = SortOptions._976691184.Where(MatchesFilterName);
                    SortField[] excluded = SortOptions.__1125584296;
                    foreach (SortField field in fields)
                    {
                        if (field._213761316 || field._426120368 != null && field._426120368._213761316)
                            continue;
                        bool found = false;
                        foreach (SortField other in excluded)
                        {
                            if (other.Name == field.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            SortCriterion criterion;
                            field._377027632.Append<ItemType>(ref items, SortOptions._566407612, out criterion, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> predicateExpression = null;
                context.Predicate = null;
                Func<ItemType, bool> combinedPredicate = null;
                System.Linq.Expressions.ParameterExpression parameter;
                // Reuses FilterExpression's parameter so the AndAlso body below stays bound to the
                // lambda's single parameter.
                if (FilterExpression != null) parameter = FilterExpression.
                   Parameters[0];
                else parameter = RootParameter ??
                    (RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")); 
                // Filters with filterNames, the same list that selected the secondary sort fields
                // above.
                BuildPredicate(filterRecord, filterNames, parameter, out predicateExpression, out context.Predicate, out succeeded);
                if (!succeeded) return null;
     
                if (FilterExpression != null)
                {
                    if (predicateExpression != null)
                    {
                        var body = System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.
                            Body);
                        predicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        // Matches requires both the built delegate and CompiledPredicate when the
                        // sequence is not queryable.
                        combinedPredicate = context.Matches;
                    }
                    else 
                    {
                        predicateExpression = FilterExpression;
                        context.Predicate = CompiledPredicate;
                    }
                }
                if (predicateExpression != null) 
                {
                    // The queryable and in-memory paths must apply the same condition, so each
                    // branch above sets the expression and the delegate together.
                    items = items is IQueryable<ItemType> ? ((IQueryable<ItemType>)items).Where(predicateExpression) : 
                        items.Where(combinedPredicate ?? context.Predicate);
                }
                return items;
            }

            /// <summary>
            /// Returns the raw flag; OrderBy and OrderByDescending set the direction.
            /// </summary>
            private static bool SelectFlagAscending(ItemType d)
            {
                return d.__538537694;
            }

            private static bool SelectFlagDescending(ItemType d)
            {
                return d.__538537694;
            }

            /// <summary>
            /// Exact, case-sensitive match of a sort field's Name against filterNames.
            /// </summary>
            private bool MatchesFilterName(SortField d)
            {
                return filterNames.Contains(d.Name);
            }

            internal sealed class FlagPredicateContext
            {
                public Func<ItemType, bool> Predicate;
                public AccessNameSource<ItemType> Owner;

                public bool Matches(ItemType d)
                {
                    // CompiledPredicate is reached only for items that Predicate accepts.
                    return Predicate(d) && Owner.CompiledPredicate(d);
                }
            }
        }
        #endregion
        #region AccessLevelSource
        /// <summary>
        /// Same pipeline as AccessNameSource, ordering by the string __1804580148.
        /// </summary>
        public class AccessLevelSource<ItemType> : DataProvider<ItemType> where ItemType : class, Data.FileSystemVShellDB.DataRecord8
        {
            /// <summary>
            /// One pair of cached key delegates per ItemType, created lazily inside GetItems.
            /// </summary>
            private static Func<ItemType, string> ascendingKeySelector;
            private static Func<ItemType, string> descendingKeySelector;
            protected string[] filterNames = null;

            /// <summary>
            /// Keeps the given array itself; null or empty disables secondary sorting.
            /// </summary>
            public AccessLevelSource(string[] names)
            {
                filterNames = names;
            }

            /// <summary>
            /// Builds a new provider over the same filterNames array and copies __1768156952.
            /// </summary>
            public override FilterClone Clone()
            {
                return new AccessLevelSource<ItemType>(filterNames) { __1768156952 = __1768156952 };
            }

            /// <summary>
            /// Same steps, checks and null-on-failure contract as the other GetItems methods, keyed
            /// on __1804580148.
            /// </summary>
            public override IEnumerable<ItemType> GetItems(Data.FileSystemVShellDB.DataRecord8 filterRecord, out bool succeeded)
            {
                IEnumerable<ItemType> items;
                var context = new KeyPredicateContext();
                context.Owner = this;
                succeeded = true;
                var source = this.Source;
                // String keys order by the default comparer: ascending with true, descending with
                // false.
                if (SortOptions._566407612)
                {
                    if (source is IQueryable<ItemType>)
                        items = ((IQueryable<ItemType>)source).OrderBy(d => d.__1804580148);
                    else
                    {
                        if (ascendingKeySelector == null)
                            ascendingKeySelector = new Func<ItemType, string>(SelectKeyAscending);
                        items = source.OrderBy(ascendingKeySelector);
                    }
                }
                else
                {
                    if (source is IQueryable<ItemType>)
                        items = ((IQueryable<ItemType>)source).OrderByDescending(d => d.__1804580148);
                    else
                    {
                        if (descendingKeySelector == null)
                            descendingKeySelector = new Func<ItemType, string>(SelectKeyDescending);
                        items = source.OrderByDescending(descendingKeySelector);
                    }
                }
                // A failure from the optional re-sort returns null before any secondary field is
                // appended.
                if (SortOptions._909329986 != null)
                {
                    SortOptions._909329986._377027632.ApplySort<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                if (filterNames != null && filterNames.Length > 0)
                {
                    IEnumerable<SortField> fields = SortOptions._976691184.Where(MatchesFilterName);
                    SortField[] excluded = SortOptions.__1125584296;
                    foreach (SortField field in fields)
                    {
                        // Skips the field when its own _213761316 is set, or when a non-null
                        // _426120368 has _213761316 set.
                        if (field._213761316 || field._426120368 != null && field._426120368._213761316)
                            continue;
                        bool found = false;
                        foreach (SortField other in excluded)
                        {
                            if (other.Name == field.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            SortCriterion criterion;
                            // The direction flag is shared with the primary sort, so all keys run
                            // the same way.
                            field._377027632.Append<ItemType>(ref items, SortOptions._566407612, out criterion, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> predicateExpression = null;
                context.Predicate = null;
                Func<ItemType, bool> combinedPredicate = null;
                System.Linq.Expressions.ParameterExpression parameter;
                if (FilterExpression != null) parameter = FilterExpression.
                   Parameters[0];
                else parameter = RootParameter ??
                    (RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")); 
                // A failure here returns null even though sorting succeeded.
                BuildPredicate(filterRecord, filterNames, parameter, out predicateExpression, out context.Predicate, out succeeded);
                if (!succeeded) return null;
     
                if (FilterExpression != null)
                {
                    if (predicateExpression != null)
                    {
                        var body = System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.
                            Body);
                        // Pairs the combined expression with its delegate form for sequences that
                        // are not queryable.
                        predicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combinedPredicate = context.Matches;
                    }
                    else 
                    {
                        predicateExpression = FilterExpression;
                        context.Predicate = CompiledPredicate;
                    }
                }
                if (predicateExpression != null) 
                {
                    // Chooses the expression or delegate form from the runtime type of the sorted
                    // sequence.
                    items = items is IQueryable<ItemType> ? ((IQueryable<ItemType>)items).Where(predicateExpression) : 
                        items.Where(combinedPredicate ?? context.Predicate);
                }
                return items;
            }

            private static string SelectKeyAscending(ItemType d)
            {
                // Shared key for both directions; only the LINQ operator at the call site differs.
                return d.__1804580148;
            }

            private static string SelectKeyDescending(ItemType d)
            {
                return d.__1804580148;
            }

            private bool MatchesFilterName(SortField d)
            {
                // Case-sensitive membership test against filterNames.
                return filterNames.Contains(d.Name);
            }

            internal sealed class KeyPredicateContext
            {
                /// <summary>
                /// Set by BuildPredicate, or replaced by CompiledPredicate when only
                /// FilterExpression applies.
                /// </summary>
                public Func<ItemType, bool> Predicate;
                public AccessLevelSource<ItemType> Owner;

                public bool Matches(ItemType d)
                {
                    return Predicate(d) && Owner.CompiledPredicate(d);
                }
            }
        }
        #endregion
        #region AccessOwnerSource
        public partial class AccessOwnerSource<ItemType> : DataProvider<ItemType> where ItemType : class, Data.FileSystemVShellDB.DataRecord8
        {
            /// <summary>
            /// Lazily created delegates, one pair per ItemType, used only when Source is not an
            /// IQueryable.
            /// </summary>
            private static Func<ItemType, string> ascendingCodeSelector;
            private static Func<ItemType, string> descendingCodeSelector;
            protected string[] filterNames = null;

            /// <summary>
            /// Stores the array reference; filterNames is protected, so subclasses can read or
            /// replace it.
            /// </summary>
            public AccessOwnerSource(string[] names)
            {
                filterNames = names;
            }

            /// <summary>
            /// The clone shares filterNames with this instance and takes over __1768156952.
            /// </summary>
            public override FilterClone Clone()
            {
                return new AccessOwnerSource<ItemType>(filterNames) { __1768156952 = __1768156952 };
            }

            /// <summary>
            /// Same ordering, secondary-sort, predicate and failure steps as the other providers,
            /// keyed on _1578177539.
            /// </summary>
            public override IEnumerable<ItemType> GetItems(Data.FileSystemVShellDB.DataRecord8 filterRecord, out bool succeeded)
            {
                IEnumerable<ItemType> items;
                var context = new CodePredicateContext();
                context.Owner = this;
                succeeded = true;
                var source = this.Source;
                // Picks OrderBy or OrderByDescending from the shared direction flag before any
                // other sort step runs.
                if (SortOptions._566407612)
                {
                    if (source is IQueryable<ItemType>)
                        items = ((IQueryable<ItemType>)source).OrderBy(d => d._1578177539);
                    else
                    {
                        if (ascendingCodeSelector == null)
                            ascendingCodeSelector = new Func<ItemType, string>(SelectCodeAscending);
                        items = source.OrderBy(ascendingCodeSelector);
                    }
                }
                else
                {
                    if (source is IQueryable<ItemType>)
                        items = ((IQueryable<ItemType>)source).OrderByDescending(d => d._1578177539);
                    else
                    {
                        if (descendingCodeSelector == null)
                            descendingCodeSelector = new Func<ItemType, string>(SelectCodeDescending);
                        items = source.OrderByDescending(descendingCodeSelector);
                    }
                }
                if (SortOptions._909329986 != null)
                {
                    SortOptions._909329986._377027632.ApplySort<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                if (filterNames != null && filterNames.Length > 0)
                {
                    // Fields are taken in SortOptions._976691184 order, so the order of that list
                    // sets the tie-break order.
                    IEnumerable<SortField> fields = SortOptions._976691184.Where(MatchesFilterName);
                    SortField[] excluded = SortOptions.__1125584296;
                    foreach (SortField field in fields)
                    {
                        if (field._213761316 || field._426120368 != null && field._426120368._213761316)
                            continue;
                        bool found = false;
                        foreach (SortField other in excluded)
                        {
                            if (other.Name == field.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            SortCriterion criterion;
                            field._377027632.Append<ItemType>(ref items, SortOptions._566407612, out criterion, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> predicateExpression = null;
                context.Predicate = null;
                Func<ItemType, bool> combinedPredicate = null;
                System.Linq.Expressions.ParameterExpression parameter;
                // The parameter is taken before BuildPredicate so the built predicate and
                // FilterExpression share it.
                if (FilterExpression != null) parameter = FilterExpression.
                   Parameters[0];
                else parameter = RootParameter ??
                    (RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")); 
                BuildPredicate(filterRecord, filterNames, parameter, out predicateExpression, out context.Predicate, out succeeded);
                if (!succeeded) return null;
     
                // The predicate and FilterExpression are combined only when FilterExpression is
                // set; otherwise the built predicate is used alone.
                if (FilterExpression != null)
                {
                    if (predicateExpression != null)
                    {
                        var body = System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.
                            Body);
                        // Wraps the combined body in a new lambda over the shared parameter for
                        // the queryable path.
                        predicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        // context.Matches combines Predicate with Owner.CompiledPredicate.
                        combinedPredicate = context.Matches;
                    }
                    else 
                    {
                        // Only FilterExpression applies, so its expression and CompiledPredicate
                        // become the filter for each path.
                        predicateExpression = FilterExpression;
                        context.Predicate = CompiledPredicate;
                    }
                }
                // A null expression here means there is no filter at all, and items are returned
                // sorted only.
                if (predicateExpression != null) 
                {
                    items = items is IQueryable<ItemType> ? ((IQueryable<ItemType>)items).Where(predicateExpression) : 
                        items.Where(combinedPredicate ?? context.Predicate);
                }
                return items;
            }

            private static string SelectCodeAscending(ItemType d)
            {
                // Both selectors return _1578177539 unchanged.
                return d._1578177539;
            }

            private static string SelectCodeDescending(ItemType d)
            {
                return d._1578177539;
            }

            private bool MatchesFilterName(SortField d)
            {
                // Exact string match of the sort field's Name against filterNames.
                return filterNames.Contains(d.Name);
            }

            internal sealed partial class CodePredicateContext
            {
                /// <summary>
                /// Predicate holds the built delegate, and Owner gives Matches access to
                /// CompiledPredicate.
                /// </summary>
                public Func<ItemType, bool> Predicate;
                public AccessOwnerSource<ItemType> Owner;

                public bool Matches(ItemType d)
                {
                    // Returns false as soon as Predicate rejects an item, without calling
                    // CompiledPredicate.
                    return Predicate(d) && Owner.CompiledPredicate(d);
                }
            }
        }
        #endregion
    }
}
