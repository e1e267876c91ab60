/*
 * Sorts a sequence by one member of its items at a time. Each nested rule builds a LINQ key
 * selector that reads a named member, then adds it to Enum either as a new OrderBy or as a ThenBy
 * tie-breaker, ascending or descending. Queryable sources receive the expression tree; in-memory
 * sequences receive the compiled delegate. The overload that takes a ParameterExpression stores it
 * in SortContext.CachedParameter, and the shorter overloads reuse that parameter and
 * SortContext.CachedMemberSource, so later keys bind to the same lambda parameter. ApplyChain
 * follows NextInChain links so the first rule applied becomes the primary key, and BuildColumns
 * fills Items with the sibling rules.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Collections;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB{
    public partial class FileFilterCatalog : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class FolderIdFilterRule<ItemType> : AppendResult
        {
            /// <summary>
            /// Sorts by the long? member "_1368088964", read from the caller's source expression
            /// and bound to ParameterExpr. Afterwards SortContext.CachedParameter holds
            /// ParameterExpr when its type is ItemType and null otherwise, so rules applied later
            /// through the short Append overloads either share this parameter or create their own.
            /// </summary>
            public override void Append<TElement>(ParameterExpression ParameterExpr, Expression source, ref IEnumerable<TElement> Enum, bool? ascendingOverride, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = this;
                // A non-null override wins over DefaultAscending. For example, an override of
                // false gives a descending sort even when DefaultAscending is true, and a null
                // override falls back to DefaultAscending.
                var ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                SortContext.CachedParameter = ParameterExpr.Type == typeof(ItemType) ? ParameterExpr : null;
                // The untyped Lambda call infers its delegate type from the parameter and member
                // types. The "as" cast therefore yields a selector only when ParameterExpr is of
                // type TElement and the member is exactly long?, and yields null in any other
                // case.
                var keySelector =
                    Expression.Lambda(
                        Expression.PropertyOrField(source, "_1368088964"),
                        ParameterExpr) as Expression<System.Func<TElement, long?>>;
                // The compiled delegate is used only by the two in-memory branches below. The
                // queryable branches pass keySelector itself so the query provider can read the
                // tree.
                var keyFunc = keySelector.Compile();
                // AsQueryable sources already implement IOrderedQueryable before any sort, so the
                // interface test alone cannot show that an order exists. Checking the type of the
                // query's Expression as well lets ThenBy run only on a query whose expression is
                // typed IOrderedQueryable<TElement>. Every other queryable falls through to
                // OrderBy.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    // ThenBy keeps the earlier keys as primary and uses this member only to break
                    // ties.
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keyFunc);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyFunc);
                }
                else
                {
                    // With no prior order, OrderBy starts a fresh sort. Enumerable.OrderBy is
                    // stable, so items with equal keys keep their incoming order. The default
                    // long? comparer places null below any value: keys 5, null, 2 sort ascending
                    // as null, 2, 5.
                    if (ascending)
                        Enum = Enum.OrderBy(keyFunc);
                    else
                        Enum = Enum.OrderByDescending(keyFunc);
                }
            }

            /// <summary>
            /// Fills Items with twelve sibling rules, every rule in this list except this class, in
            /// a fixed order. The two child rules are added when the sync view is initialized, and
            /// one GroupMarker column may be added at the end. Items is replaced wholesale on each
            /// call rather than appended to.
            /// </summary>
            protected override void BuildColumns()
            {
                var steps =
                new List<AppendResult>{
                    new DefaultRowRule<ItemType>(false,false,false, false),
                    new DisplayNameColumn<ItemType>(false,false,false, false),
                    new BackupRootColumn<ItemType>(true,true,true, false),
                    new BytesUnderColumn<ItemType>(true,true,false, false),
                    new FolderExistsColumn<ItemType>(false,false,true, false),
                    new CreateTimeColumn<ItemType>(true,true,false, false),
                    new FolderIdLinkRule<ItemType>(false,false,false, false),
                    new FolderIdMarkRule<ItemType>(true,true,true, false),

                    new FolderIdStatusRule<ItemType>(true,true,false, false),
                    new FolderIdPinRule<ItemType>(true,true,false, false),
                    new CompositeSortColumn<ItemType>(true,true,false, false),
                    new FolderIdHideRule<ItemType>(true,true,false, false)
                };
                // ChildListRule and ChildTreeRule use the three-argument constructors, so
                // IsRequired keeps its default for them.
                if ((FileSystemSyncView.IsInitialized))
                {
                    steps.AddRange(
                        new AppendResult[]{
                        new ChildListRule<ItemType>(true,false,false),
                        new ChildTreeRule<ItemType>(true,false,false),
                    });
                }
                // The DisableDefaultSort flag is cleared on each step only when this rule's own
                // flag is clear. When it is set, the steps keep the values their constructors
                // left.
                if (!DisableDefaultSort)
                {
                    foreach (var item in steps)
                    {
                        item.DisableDefaultSort = false;
                    };
                    if (ColumnSource != null)
                    {
                        // Only the first GroupMarker found in ColumnSource.Columns is added, and
                        // the break stops the scan there. The same column instance is shared with
                        // ColumnSource, not copied.
                        foreach (var item in ColumnSource.Columns)
                        {
                            if (item is GroupMarker)
                            {
                                steps.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items becomes a snapshot array, so later changes to the local list cannot reach
                // it.
                Items = steps.ToArray();
            }
        }
        /// <summary>
        /// Rule that sorts items by the bool member "__311408515".
        /// </summary>
        public class FolderExistsColumn<ItemType> : AppendResult
        {
            public FolderExistsColumn()
            {
            }

            /// <summary>
            /// This overload leaves IsRequired at its default. Use the four-argument form to set
            /// it.
            /// </summary>
            public FolderExistsColumn(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public FolderExistsColumn(bool isFileAttribute, bool isSet, bool isRequired,  bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// The copy is built with the parameterless constructor. It therefore gets default
            /// IsFileAttribute, IsSet, IsRequired and IsNegated values, not this instance's values.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FolderExistsColumn<ItemType>();
            }
            public override string Name
            {
                get
                {
                    return "FolderExists";
                }
            }
            /// <summary>
            /// This string names the same member that both Append overloads pass to
            /// PropertyOrField. The three strings must stay equal, or the key will read a different
            /// member from the one reported here.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "__311408515";
                }
            }
            /// <summary>
            /// Next always reads null and discards assignments, so chaining goes through
            /// NextInChain, as ApplyChain shows.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                set
                {


                }
            }


            /// <summary>
            /// Applies this rule's key, then recurses into NextInChain with the updated Enum. For a
            /// chain A to B on a plain list, A's key becomes OrderBy and B's becomes ThenBy, so A
            /// stays the primary key. The walk stops at a null link or when succeeded comes back
            /// false.
            /// </summary>
            public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult last;
                Append(ref Enum, out last, out succeeded);
                if (last.NextInChain != null && succeeded)
                    last.NextInChain.ApplyChain(ref Enum, out succeeded);
            }

            /// <summary>
            /// Passes a null override, so the sort direction comes from DefaultAscending.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool succeeded)
            {
                Append(ref Enum, null, out last, out succeeded);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum,
                bool? ascendingOverride, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = this;
                var ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                // Reuses the parameter cached by an earlier explicit-parameter Append, so all keys
                // in one sort share a single lambda parameter. Without a cached one, a fresh
                // parameter of type ItemType named "d" is created.
                var parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                // When CachedMemberSource is set, the member is read from that expression instead
                // of from the parameter directly. That source must be of a type that has the
                // member, or PropertyOrField throws.
                Expression target = SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource;
                // The cast succeeds only when the parameter's type is TElement and the member is a
                // bool. Otherwise keySelector is null.
                var keySelector =
                    Expression.Lambda(
                        Expression.PropertyOrField(target, "__311408515"),
                        parameter) as Expression<System.Func<TElement, bool>>;
                var keyFunc = keySelector.Compile();

                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keyFunc);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyFunc);
                }
                else
                {
                    // For bool keys the default order puts false before true, so ascending lists
                    // items whose member is false first.
                    if (ascending)
                        Enum = Enum.OrderBy(keyFunc);
                    else
                        Enum = Enum.OrderByDescending(keyFunc);
                }

            }

            /// <summary>
            /// Same as the explicit overload in FolderIdFilterRule, but reads the bool member
            /// "__311408515" from the supplied source.
            /// </summary>
            public override void Append<TElement>(ParameterExpression ParameterExpr, Expression source, ref IEnumerable<TElement> Enum,
                bool? ascendingOverride, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = this;
                var ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                // This line runs before the selector is built. The cache is therefore updated even
                // if the cast below does not produce a selector.
                SortContext.CachedParameter = ParameterExpr.Type == typeof(ItemType) ? ParameterExpr : null;
                var keySelector =
                    Expression.Lambda(
                        Expression.PropertyOrField(source, "__311408515"),
                        ParameterExpr) as Expression<System.Func<TElement, bool>>;
                var keyFunc = keySelector.Compile();

                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keyFunc);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyFunc);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(keyFunc);
                    else
                        Enum = Enum.OrderByDescending(keyFunc);
                }

            }

            /// <summary>
            /// Builds the same kind of step list as FolderIdFilterRule.BuildColumns. The slot that
            /// held this class there holds FolderIdFilterRule here, so the list again has twelve
            /// rules before the optional additions. Keep the lists in step when adding a rule type.
            /// </summary>
            protected override void BuildColumns()
            {
                var steps =
                new List<AppendResult>{
                    new DefaultRowRule<ItemType>(false,false,false, false),
                    new DisplayNameColumn<ItemType>(false,false,false, false),
                    new BackupRootColumn<ItemType>(true,true,true, false),
                    new BytesUnderColumn<ItemType>(true,true,false, false),
                    new FolderIdFilterRule<ItemType>(true,true,false, false),
                    new CreateTimeColumn<ItemType>(true,true,false, false),
                    new FolderIdLinkRule<ItemType>(false,false,false, false),
                    new FolderIdMarkRule<ItemType>(true,true,true, false),

                    new FolderIdStatusRule<ItemType>(true,true,false, false),
                    new FolderIdPinRule<ItemType>(true,true,false, false),
                    new CompositeSortColumn<ItemType>(true,true,false, false),
                    new FolderIdHideRule<ItemType>(true,true,false, false)
                };
                if ((FileSystemSyncView.IsInitialized))
                {
                    steps.AddRange(
                        new AppendResult[]{
                        new ChildListRule<ItemType>(true,false,false),
                        new ChildTreeRule<ItemType>(true,false,false),
                    });
                }
                if (!DisableDefaultSort)
                {
                    foreach (var item in steps)
                    {
                        item.DisableDefaultSort = false;
                    };
                    if (ColumnSource != null)
                    {
                        foreach (var item in ColumnSource.Columns)
                        {
                            if (item is GroupMarker)
                            {
                                steps.Add(item);
                                break;
                            }
                        }
                    }
                }
                Items = steps.ToArray();
            }

        }
        /// <summary>
        /// Rule that sorts items by the nullable DateTime member "__1124629653".
        /// </summary>
        public class CreateTimeColumn<ItemType> : AppendResult
        {
            public CreateTimeColumn()
            {
            }

            public CreateTimeColumn(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            /// <summary>
            /// The fourth argument sets IsRequired. The order is isFileAttribute, isSet,
            /// isRequired, isNegated, which matches the calls in the step lists.
            /// </summary>
            public CreateTimeColumn(bool isFileAttribute, bool isSet, bool isRequired,  bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult Clone()
            {
                return new CreateTimeColumn<ItemType>();
            }
            public override string Name
            {
                get
                {
                    return "CreateTime";
                }
            }
            public override string Property
            {
                get
                {
                    // Must match the member string used by both Append overloads in this class.
                    return "__1124629653";
                }
            }
            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                set
                {


                }
            }


            public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult last;
                Append(ref Enum, out last, out succeeded);
                if (last.NextInChain != null && succeeded)
                    last.NextInChain.ApplyChain(ref Enum, out succeeded);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool succeeded)
            {
                Append(ref Enum, null, out last, out succeeded);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum,
                bool? ascendingOverride, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = this;
                var ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                // A cached parameter whose type is not ItemType never gets here, because the
                // explicit overload stores null in that case and "d" is created instead.
                var parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Expression target = SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource;
                // The cast needs the member to be exactly DateTime?. A non-nullable DateTime
                // member would give a different delegate type and a null selector.
                var keySelector =
                    Expression.Lambda(
                        Expression.PropertyOrField(target, "__1124629653"),
                        parameter) as Expression<System.Func<TElement, System.DateTime?>>;
                var keyFunc = keySelector.Compile();

                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keyFunc);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyFunc);
                }
                else
                {
                    // With the default comparer, null times sort before every real time when
                    // ascending, and after them when descending.
                    if (ascending)
                        Enum = Enum.OrderBy(keyFunc);
                    else
                        Enum = Enum.OrderByDescending(keyFunc);
                }

            }

            /// <summary>
            /// Reads "__1124629653" from the caller's source expression and binds it to
            /// ParameterExpr. As in the other explicit overloads, it refreshes
            /// SortContext.CachedParameter for later calls.
            /// </summary>
            public override void Append<TElement>(ParameterExpression ParameterExpr, Expression source, ref IEnumerable<TElement> Enum,
                bool? ascendingOverride, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = this;
                var ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                SortContext.CachedParameter = ParameterExpr.Type == typeof(ItemType) ? ParameterExpr : null;
                var keySelector =
                    Expression.Lambda(
                        Expression.PropertyOrField(source, "__1124629653"),
                        ParameterExpr) as Expression<System.Func<TElement, System.DateTime?>>;
                var keyFunc = keySelector.Compile();

                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keyFunc);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyFunc);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(keyFunc);
                    else
                        Enum = Enum.OrderByDescending(keyFunc);
                }

            }

            /// <summary>
            /// The twelve steps here are every rule in this file except this class, with
            /// FolderExistsColumn after FolderIdFilterRule. The optional child rules and
            /// GroupMarker follow the same rules as the other BuildColumns methods.
            /// </summary>
            protected override void BuildColumns()
            {
                var steps =
                new List<AppendResult>{
                    new DefaultRowRule<ItemType>(false,false,false, false),
                    new DisplayNameColumn<ItemType>(false,false,false, false),
                    new BackupRootColumn<ItemType>(true,true,true, false),
                    new BytesUnderColumn<ItemType>(true,true,false, false),
                    new FolderIdFilterRule<ItemType>(true,true,false, false),
                    new FolderExistsColumn<ItemType>(false,false,true, false),

                    new FolderIdLinkRule<ItemType>(false,false,false, false),
                    new FolderIdMarkRule<ItemType>(true,true,true, false),

                    new FolderIdStatusRule<ItemType>(true,true,false, false),
                    new FolderIdPinRule<ItemType>(true,true,false, false),
                    new CompositeSortColumn<ItemType>(true,true,false, false),
                    new FolderIdHideRule<ItemType>(true,true,false, false)
                };
                if ((FileSystemSyncView.IsInitialized))
                {
                    steps.AddRange(
                        new AppendResult[]{
                        new ChildListRule<ItemType>(true,false,false),
                        new ChildTreeRule<ItemType>(true,false,false),
                    });
                }
                if (!DisableDefaultSort)
                {
                    foreach (var item in steps)
                    {
                        item.DisableDefaultSort = false;
                    };
                    if (ColumnSource != null)
                    {
                        foreach (var item in ColumnSource.Columns)
                        {
                            if (item is GroupMarker)
                            {
                                steps.Add(item);
                                break;
                            }
                        }
                    }
                }
                Items = steps.ToArray();
            }

        }
        public partial class FolderIdLinkRule<ItemType> : AppendResult
        {
            /// <summary>
            /// The parameterless constructor leaves all four flags at their defaults, and Clone
            /// relies on it.
            /// </summary>
            public FolderIdLinkRule()
            {
            }

            public FolderIdLinkRule(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public FolderIdLinkRule(bool isFileAttribute, bool isSet, bool isRequired,  bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult Clone()
            {
                return new FolderIdLinkRule<ItemType>();
            }
            public override string Name
            {
                get
                {
                    // The display name differs from the member actually sorted on, which Property
                    // reports as "SortKey".
                    return "VisitPriority";
                }
            }
            public override string Property
            {
                get
                {
                    return "SortKey";
                }
            }
            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                set
                {


                }
            }


            /// <summary>
            /// Same walk as the other rules: this key first, then each NextInChain link as a
            /// tie-breaker while succeeded stays true.
            /// </summary>
            public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult last;
                Append(ref Enum, out last, out succeeded);
                if (last.NextInChain != null && succeeded)
                    last.NextInChain.ApplyChain(ref Enum, out succeeded);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool succeeded)
            {
                Append(ref Enum, null, out last, out succeeded);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum,
                bool? ascendingOverride, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = this;
                var ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                // Shares the lambda parameter with keys appended earlier through the explicit
                // overload, when one of type ItemType was cached.
                var parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Expression target = SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource;
                // The member "SortKey" must be an int for the cast to produce a selector. With
                // ascending order, lower values come first, e.g. 3, 1, 2 sort as 1, 2, 3.
                var keySelector =
                    Expression.Lambda(
                        Expression.PropertyOrField(target, "SortKey"),
                        parameter) as Expression<System.Func<TElement, int>>;
                var keyFunc = keySelector.Compile();

                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keyFunc);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyFunc);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(keyFunc);
                    else
                        Enum = Enum.OrderByDescending(keyFunc);
                }

            }

            /// <summary>
            /// Sorts by "SortKey" on the caller's source expression. Chained after an earlier rule,
            /// it becomes a ThenBy tie-breaker.
            /// </summary>
            public override void Append<TElement>(ParameterExpression ParameterExpr, Expression source, ref IEnumerable<TElement> Enum,
                bool? ascendingOverride, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = this;
                var ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                // A ParameterExpr of another type clears the cache, so later short-form Append
                // calls fall back to a new "d" parameter.
                SortContext.CachedParameter = ParameterExpr.Type == typeof(ItemType) ? ParameterExpr : null;
                var keySelector =
                    Expression.Lambda(
                        Expression.PropertyOrField(source, "SortKey"),
                        ParameterExpr) as Expression<System.Func<TElement, int>>;
                var keyFunc = keySelector.Compile();

                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keyFunc);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyFunc);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(keyFunc);
                    else
                        Enum = Enum.OrderByDescending(keyFunc);
                }

            }
        }
    }
}
