/*
 * Sorts the file grid by a single string member of each item: each step class reads the member
 * named by its Property value and wraps the sequence in an OrderBy or ThenBy clause. A caller
 * passes the sequence by reference to Append or AppendAll. The step builds a key lambda, reusing
 * the parameter and member source cached in SortContext, and picks the queryable or in-memory
 * operator from the sequence's runtime type. AppendAll applies the step and then passes the
 * sequence to the Chained step while residual stays true. BuildSteps fills Items with fresh
 * instances of sibling steps, adding more once FileSystemSyncView is initialized. FilterPredicate
 * joins its own predicate with the owner's compiled filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Windows.Controls;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileGridView : DependencyObject, IPagedDocument
    {
        public partial class NullableDoubleSortQuery<ItemType> : ExpressionQueryProvider<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord
        {
            internal sealed partial class FilterPredicate
            {
                /// <summary>
                /// Empty constructor; Predicate and Owner are not assigned here, so both must be
                /// available before Matches runs.
                /// </summary>
                public FilterPredicate()
                {
                }

                /// <summary>
                /// True only when both tests pass; because &amp;&amp; short-circuits, the owner's
                /// compiled filter is never invoked for an item that Predicate rejects.
                /// </summary>
                public bool Matches(ItemType d)
                {
                    return Predicate(d) && Owner.CompiledFilter(d);
                }
            }
        }

        /// <summary>
        /// Sort step keyed on the string member named by Property; each Append call adds exactly
        /// one ordering clause, and further steps are reached through Chained, not Next.
        /// </summary>
        public class FileIdSortStep<ItemType> : AppendResult
        {
            #region FileID
            /// <summary>
            /// Parameterless form used by Clone; the flag properties keep whatever values the base
            /// type starts them with.
            /// </summary>
            public FileIdSortStep()
            {
            }

            /// <summary>
            /// Three-flag form: sets the attribute, set and negation flags and leaves IsRequired
            /// untouched.
            /// </summary>
            public FileIdSortStep(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Four-flag form in the order (isFileAttribute, isSet, isRequired, isNegated), the
            /// same order the BuildSteps argument lists follow; e.g. (true, true, false, false)
            /// sets IsFileAttribute and IsSet and clears IsRequired and IsNegated.
            /// </summary>
            public FileIdSortStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Builds a fresh instance through the parameterless constructor; no flag values are
            /// passed to it.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileGridView.FileIdSortStep<ItemType>();
            }

            /// <summary>
            /// Label for this step; the key lambdas do not use it, they read the member named by
            /// Property.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "FileID";
                }
            }

            /// <summary>
            /// Member name read through PropertyOrField in both Append overloads; the literal is
            /// repeated there, so changing only this getter would leave the lambdas reading the old
            /// member.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "__390303800";
                }
            }

            /// <summary>
            /// Always reads null and discards any assignment.
            /// </summary>
            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            /// <summary>
            /// Applies this step, then hands the sequence to Chained.AppendAll while residual is
            /// true. Append returns this as next and sets residual to true, so the chain continues
            /// whenever Chained is non-null. E.g. with a list and a Chained step B: this step gives
            /// OrderBy(key), then B sees an IOrderedEnumerable and adds ThenBy. The recursion stops
            /// at the first step whose Chained is null or that reports residual false.
            /// </summary>
            public override void AppendAll<ENUM>(ref IEnumerable<ENUM> Enum, out bool residual)
            {
                AppendResult next;
                Append(ref Enum, out next, out residual);
                if (next.Chained != null)
                {
                    if (residual == true)
                        next.Chained.AppendAll(ref Enum, out residual);
                }
            }

            /// <summary>
            /// Passes a null direction, so the overload below falls back to DefaultAscending.
            /// </summary>
            public override void Append<ENUM>(ref IEnumerable<ENUM> Enum, out AppendResult AppendTo, out bool residual)
            {
                Append(ref Enum, null, out AppendTo, out residual);
            }

            /// <summary>
            /// Adds one ordering clause. The key is the member read from
            /// SortContext.CachedMemberSource when that is set, otherwise from the lambda parameter
            /// itself. An ordered query gets ThenBy with the expression tree, any other IQueryable
            /// gets OrderBy, an IOrderedEnumerable gets ThenBy with the compiled delegate, and
            /// anything else gets OrderBy.
            /// </summary>
            public override void Append<ENUM>(ref IEnumerable<ENUM> Enum, bool? ascending, out AppendResult AppendTo, out bool residual)
            {
                // Always reports residual and returns itself, which is what lets AppendAll move on
                // to Chained.
                residual = true;
                AppendTo = this;
                // An explicit direction wins; null uses DefaultAscending. E.g. ascending = false
                // always yields OrderByDescending or ThenByDescending.
                var ascend = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Reuses the parameter stored by the source-taking overload so the lambda shares
                // it; without one a new parameter d of type ItemType is created.
                var parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                // PropertyOrField throws ArgumentException if the member does not exist. The
                // as-cast succeeds only when ENUM is the parameter's type and the member is a
                // string; otherwise expr is null and the Compile call below throws
                // NullReferenceException.
                System.Linq.Expressions.Expression<System.Func<ENUM, string>> expr =
                    (SortContext.CachedMemberSource == null ?
                    System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(
                        parameter, "__390303800"), parameter) :
                    System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource,
                        "__390303800"), parameter)) as System.Linq.Expressions.Expression<System.Func<ENUM, string>>;
                // The compiled delegate serves only the two in-memory branches; the queryable
                // branches pass the expression tree so the query provider can translate it.
                var keySelector = expr.Compile();
                // Tests the expression's type, not only the interface. A prior Queryable OrderBy
                // or ThenBy produces a call typed IOrderedQueryable<ENUM>. A source such as
                // AsQueryable over a list implements the interface but has a different expression
                // type, so it gets OrderBy here rather than ThenBy.
                if (Enum is System.Linq.IOrderedQueryable<ENUM> && (Enum as System.Linq.IQueryable<ENUM>).Expression.Type == typeof(System.Linq.IOrderedQueryable<ENUM>))
                    Enum = ascend == true ? (Enum as System.Linq.IOrderedQueryable<ENUM>).ThenBy(expr) : (Enum as System.Linq.IOrderedQueryable<ENUM>).ThenByDescending(expr);
                else if (Enum is System.Linq.IQueryable<ENUM>)
                    Enum = ascend == true ? (Enum as System.Linq.IQueryable<ENUM>).OrderBy(expr) : (Enum as System.Linq.IQueryable<ENUM>).OrderByDescending(expr);
                else if (Enum is IOrderedEnumerable<ENUM>)
                    Enum = ascend == true ? (Enum as System.Linq.IOrderedEnumerable<ENUM>).ThenBy(keySelector) : (Enum as System.Linq.IOrderedEnumerable<ENUM>).ThenByDescending(keySelector);
                else
                    Enum = ascend == true ? Enum.OrderBy(keySelector) : Enum.OrderByDescending(keySelector);
            }

            /// <summary>
            /// Variant for a caller that supplies both the lambda parameter and the expression the
            /// member is read from. It stores the parameter in SortContext.CachedParameter but
            /// leaves CachedMemberSource unchanged. The ordering clause is chosen as in the
            /// overload above.
            /// </summary>
            public override void Append<ENUM>(
                ParameterExpression parameter, System.Linq.Expressions.Expression source, ref IEnumerable<ENUM> Enum, bool? ascending,
                out AppendResult AppendTo, out bool residual)
            {
                // Same contract as the other overload: residual is true and the step returns
                // itself.
                residual = true;
                AppendTo = this;
                var ascend = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Shared side effect: later calls to the overload above build their lambdas on
                // this parameter until the cache is overwritten.
                SortContext.CachedParameter = parameter;
                // The cast needs source to expose a string member with this name and parameter to
                // be of type ENUM, or expr is null.
                System.Linq.Expressions.Expression<System.Func<ENUM, string>> expr =
                    System.Linq.Expressions.Expression.Lambda(
                    System.Linq.Expressions.Expression.PropertyOrField(
                    source, "__390303800"), parameter) as System.Linq.Expressions.Expression<System.Func<ENUM, string>>;
                // The delegate is compiled on every call, including the queryable paths that do
                // not use it.
                var keySelector = expr.Compile();
                // The order of these tests matters: an IOrderedQueryable is also an IQueryable,
                // and an IOrderedEnumerable is also an IEnumerable, so the more specific cases
                // must come first.
                if (Enum is System.Linq.IOrderedQueryable<ENUM> && (Enum as System.Linq.IQueryable<ENUM>).Expression.Type == typeof(System.Linq.IOrderedQueryable<ENUM>))
                    Enum = ascend == true ? (Enum as System.Linq.IOrderedQueryable<ENUM>).ThenBy(expr) : (Enum as System.Linq.IOrderedQueryable<ENUM>).ThenByDescending(expr);
                else if (Enum is System.Linq.IQueryable<ENUM>)
                    Enum = ascend == true ? (Enum as System.Linq.IQueryable<ENUM>).OrderBy(expr) : (Enum as System.Linq.IQueryable<ENUM>).OrderByDescending(expr);
                else if (Enum is IOrderedEnumerable<ENUM>)
                    Enum = ascend == true ? (Enum as System.Linq.IOrderedEnumerable<ENUM>).ThenBy(keySelector) : (Enum as System.Linq.IOrderedEnumerable<ENUM>).ThenByDescending(keySelector);
                else
                    Enum = ascend == true ? Enum.OrderBy(keySelector) : Enum.OrderByDescending(keySelector);
            }

            /// <summary>
            /// Fills Items with fresh instances of the other sort steps; this class itself is not
            /// among them. The list grows in stages: three base steps, then fifteen more and
            /// ColumnSortStep16 when FileSystemSyncView is initialized, then one GroupMarker column
            /// when default sorting is on. E.g. initialized, default sort on and a GroupMarker in
            /// ColumnSource gives 3 + 15 + 1 + 1 = 20 items; uninitialized with default sort
            /// disabled gives 3.
            /// </summary>
            protected override void BuildSteps()
            {
                // Base steps, added regardless of initialization; each uses the four-argument
                // constructor.
                List<AppendResult> columnCollectionArray =
                new List<AppendResult>(new AppendResult[] {
                new FileGridView.FileIdFlags<ItemType> (true, false, false, false),
                new FileGridView.MediaDescriptionSortStep<ItemType> (true, false, false, false),
                new FileGridView.MediaRatingSortRule<ItemType>     (true, true, false, false),
                });

                // The extra column steps are offered only once FileSystemSyncView reports
                // initialization.
                if (FileSystemSyncView.IsInitialized)
                {
                    // Fifteen steps, appended in the order they will appear in Items.
                    columnCollectionArray.AddRange(new AppendResult[] {
                    new FileGridView.ColumnSortStep01<ItemType>        (false, false, false, true),
                    new FileGridView.ColumnSortStep02<ItemType>          (false, false, false, true),
                    new FileGridView.ColumnSortStep03<ItemType>   (true, false, false, true),
                    new FileGridView.ColumnSortStep04<ItemType>     (true, true, true, false),
                    new FileGridView.ColumnSortStep05<ItemType>      (true, false, false, false),
                    new FileGridView.ColumnSortStep06<ItemType>        (true, true, false, true),
                    new FileGridView.ColumnSortStep07<ItemType>          (false, false, true, false),
                    new FileGridView.ColumnSortStep08<ItemType>            (false, false, true, false),
                    new FileGridView.BasicRuleSet<ItemType>                  (false, false, false, false),

                    new FileGridView.ArchiveRuleSet<ItemType>         (true, true, true, false),
                    new FileGridView.ColumnSortStep11<ItemType>         (true, true, true, false),
                    new FileGridView.ArchiveToolbar<ItemType>          (true, true, false, false),
                    new FileGridView.ColumnSortStep13<ItemType>        (true, true, false, false),
                    new FileGridView.ArchiveColumns<ItemType>     (true, true, false, false),

                    new FileGridView.ColumnSortStep15<ItemType>     (true, true, false, true),
                    });
                }

                // Same condition checked again; ColumnSortStep16 is built with three arguments, so
                // its IsRequired is not set here.
                if (FileSystemSyncView.IsInitialized)
                {
                    columnCollectionArray.AddRange(new AppendResult[] {
                    new FileGridView.ColumnSortStep16<ItemType> (false, false, false)
                    });
                }
                // When default sorting is on, every step listed so far is explicitly marked as not
                // disabled, and the first grouping column is appended.
                if (!DisableDefaultSort)
                {
                    // Runs before the GroupMarker is added, so that column's DisableDefaultSort
                    // keeps its own value.
                    for (var i = 0; i < columnCollectionArray.Count; i++)
                        columnCollectionArray[i].DisableDefaultSort = false;

                    // Only the first GroupMarker in ColumnSource.Columns is added, and it is that
                    // same object rather than a new one; with no ColumnSource or no marker,
                    // nothing is added.
                    if (ColumnSource != null)
                        foreach (AppendResult foo in ColumnSource.Columns)
                            if (foo is GroupMarker)
                            {
                                columnCollectionArray.Add(foo);
                                break;
                            }
                }

                // Replaces Items with an array snapshot of the list, dropping any earlier
                // contents.
                Items = columnCollectionArray.ToArray();
            }
            #endregion
        }

        /// <summary>
        /// Same mechanics as FileIdSortStep, keyed on a different string member; its BuildSteps
        /// puts FileIdSortStep first, so its base list has four entries.
        /// </summary>
        public class MediaUriSortStep<ItemType> : AppendResult
        {
            #region MediaUri
            /// <summary>
            /// Parameterless form used by Clone.
            /// </summary>
            public MediaUriSortStep()
            {
            }

            /// <summary>
            /// Three-flag form; IsRequired is left untouched.
            /// </summary>
            public MediaUriSortStep(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Flags in the order (isFileAttribute, isSet, isRequired, isNegated).
            /// </summary>
            public MediaUriSortStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a fresh instance made with the parameterless constructor.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileGridView.MediaUriSortStep<ItemType>();
            }

            /// <summary>
            /// Label only; the key lambdas use Property.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "MediaUri";
                }
            }

            /// <summary>
            /// Must match the literal passed to PropertyOrField in both Append overloads below.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "__1393520307";
                }
            }

            /// <summary>
            /// Reads null and ignores writes; AppendAll follows Chained instead.
            /// </summary>
            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            /// <summary>
            /// Applies this step, then recurses into Chained while residual stays true; since
            /// Append returns this with residual true, only a null Chained stops it here.
            /// </summary>
            public override void AppendAll<ENUM>(ref IEnumerable<ENUM> Enum, out bool residual)
            {
                AppendResult next;
                Append(ref Enum, out next, out residual);
                if (next.Chained != null)
                {
                    if (residual == true)
                        next.Chained.AppendAll(ref Enum, out residual);
                }
            }

            /// <summary>
            /// Defers to the direction-taking overload with null, so DefaultAscending decides.
            /// </summary>
            public override void Append<ENUM>(ref IEnumerable<ENUM> Enum, out AppendResult AppendTo, out bool residual)
            {
                Append(ref Enum, null, out AppendTo, out residual);
            }

            /// <summary>
            /// Adds OrderBy or ThenBy on this member, choosing by the sequence's runtime type as in
            /// FileIdSortStep.
            /// </summary>
            public override void Append<ENUM>(ref IEnumerable<ENUM> Enum, bool? ascending, out AppendResult AppendTo, out bool residual)
            {
                residual = true;
                AppendTo = this;
                // Explicit direction first, DefaultAscending otherwise.
                var ascend = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Shares the cached parameter when one exists, so this key and the caller's other
                // expressions use the same parameter.
                var parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                // A null CachedMemberSource means the member is read directly from the parameter.
                // The as-cast yields null unless ENUM is the parameter's type and the member is a
                // string.
                System.Linq.Expressions.Expression<System.Func<ENUM, string>> expr =
                    (SortContext.CachedMemberSource == null ?
                    System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(
                        parameter, "__1393520307"), parameter) :
                    System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource,
                        "__1393520307"), parameter)) as System.Linq.Expressions.Expression<System.Func<ENUM, string>>;
                // Used only when the sequence is not an IQueryable.
                var keySelector = expr.Compile();
                // A source that merely implements IOrderedQueryable, without a prior OrderBy, gets
                // OrderBy here.
                if (Enum is System.Linq.IOrderedQueryable<ENUM> && (Enum as System.Linq.IQueryable<ENUM>).Expression.Type == typeof(System.Linq.IOrderedQueryable<ENUM>))
                    Enum = ascend == true ? (Enum as System.Linq.IOrderedQueryable<ENUM>).ThenBy(expr) : (Enum as System.Linq.IOrderedQueryable<ENUM>).ThenByDescending(expr);
                else if (Enum is System.Linq.IQueryable<ENUM>)
                    Enum = ascend == true ? (Enum as System.Linq.IQueryable<ENUM>).OrderBy(expr) : (Enum as System.Linq.IQueryable<ENUM>).OrderByDescending(expr);
                else if (Enum is IOrderedEnumerable<ENUM>)
                    Enum = ascend == true ? (Enum as System.Linq.IOrderedEnumerable<ENUM>).ThenBy(keySelector) : (Enum as System.Linq.IOrderedEnumerable<ENUM>).ThenByDescending(keySelector);
                else
                    Enum = ascend == true ? Enum.OrderBy(keySelector) : Enum.OrderByDescending(keySelector);
            }

            /// <summary>
            /// Stores the supplied parameter in the shared cache and builds the key from source,
            /// not from CachedMemberSource.
            /// </summary>
            public override void Append<ENUM>(
                ParameterExpression parameter, System.Linq.Expressions.Expression source, ref IEnumerable<ENUM> Enum, bool? ascending,
                out AppendResult AppendTo, out bool residual)
            {
                residual = true;
                AppendTo = this;
                var ascend = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Affects later calls to the overload above on the same SortContext.
                SortContext.CachedParameter = parameter;
                // source must expose a string member with this name for the cast to produce a
                // lambda.
                System.Linq.Expressions.Expression<System.Func<ENUM, string>> expr =
                    System.Linq.Expressions.Expression.Lambda(
                    System.Linq.Expressions.Expression.PropertyOrField(
                    source, "__1393520307"), parameter) as System.Linq.Expressions.Expression<System.Func<ENUM, string>>;
                var keySelector = expr.Compile();
                // Most specific sequence types are tested first.
                if (Enum is System.Linq.IOrderedQueryable<ENUM> && (Enum as System.Linq.IQueryable<ENUM>).Expression.Type == typeof(System.Linq.IOrderedQueryable<ENUM>))
                    Enum = ascend == true ? (Enum as System.Linq.IOrderedQueryable<ENUM>).ThenBy(expr) : (Enum as System.Linq.IOrderedQueryable<ENUM>).ThenByDescending(expr);
                else if (Enum is System.Linq.IQueryable<ENUM>)
                    Enum = ascend == true ? (Enum as System.Linq.IQueryable<ENUM>).OrderBy(expr) : (Enum as System.Linq.IQueryable<ENUM>).OrderByDescending(expr);
                else if (Enum is IOrderedEnumerable<ENUM>)
                    Enum = ascend == true ? (Enum as System.Linq.IOrderedEnumerable<ENUM>).ThenBy(keySelector) : (Enum as System.Linq.IOrderedEnumerable<ENUM>).ThenByDescending(keySelector);
                else
                    Enum = ascend == true ? Enum.OrderBy(keySelector) : Enum.OrderByDescending(keySelector);
            }

            /// <summary>
            /// Same staged construction as in FileIdSortStep, with FileIdSortStep added to the base
            /// list. Initialized with default sort on and a GroupMarker present, this gives 4 + 15
            /// + 1 + 1 = 21 items.
            /// </summary>
            protected override void BuildSteps()
            {
                // Four base steps that do not depend on initialization.
                List<AppendResult> columnCollectionArray =
                new List<AppendResult>(new AppendResult[] {
                new FileGridView.FileIdSortStep<ItemType>  (false, false, false, false),
                new FileGridView.FileIdFlags<ItemType> (true, false, false, false),
                new FileGridView.MediaDescriptionSortStep<ItemType> (true, false, false, false),
                new FileGridView.MediaRatingSortRule<ItemType>     (true, true, false, false),
                });

                // Extra steps only once FileSystemSyncView is initialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    columnCollectionArray.AddRange(new AppendResult[] {
                    new FileGridView.ColumnSortStep01<ItemType>        (false, false, false, true),
                    new FileGridView.ColumnSortStep02<ItemType>          (false, false, false, true),
                    new FileGridView.ColumnSortStep03<ItemType>   (true, false, false, true),
                    new FileGridView.ColumnSortStep04<ItemType>     (true, true, true, false),
                    new FileGridView.ColumnSortStep05<ItemType>      (true, false, false, false),
                    new FileGridView.ColumnSortStep06<ItemType>        (true, true, false, true),
                    new FileGridView.ColumnSortStep07<ItemType>          (false, false, true, false),
                    new FileGridView.ColumnSortStep08<ItemType>            (false, false, true, false),
                    new FileGridView.BasicRuleSet<ItemType>                  (false, false, false, false),

                    new FileGridView.ArchiveRuleSet<ItemType>         (true, true, true, false),
                    new FileGridView.ColumnSortStep11<ItemType>         (true, true, true, false),
                    new FileGridView.ArchiveToolbar<ItemType>          (true, true, false, false),
                    new FileGridView.ColumnSortStep13<ItemType>        (true, true, false, false),
                    new FileGridView.ArchiveColumns<ItemType>     (true, true, false, false),

                    new FileGridView.ColumnSortStep15<ItemType>     (true, true, false, true),
                    });
                }

                // Adds ColumnSortStep16 through its three-argument constructor.
                if (FileSystemSyncView.IsInitialized)
                {
                    columnCollectionArray.AddRange(new AppendResult[] {
                    new FileGridView.ColumnSortStep16<ItemType> (false, false, false)
                    });
                }
                // Clears DisableDefaultSort on every step built above, before any GroupMarker is
                // appended.
                if (!DisableDefaultSort)
                {
                    for (var i = 0; i < columnCollectionArray.Count; i++)
                        columnCollectionArray[i].DisableDefaultSort = false;

                    // Appends the first GroupMarker column as is, if one exists.
                    if (ColumnSource != null)
                        foreach (AppendResult foo in ColumnSource.Columns)
                            if (foo is GroupMarker)
                            {
                                columnCollectionArray.Add(foo);
                                break;
                            }
                }

                // Items becomes a new array; the list is not kept.
                Items = columnCollectionArray.ToArray();
            }
            #endregion
        }

        /// <summary>
        /// Sort step whose Name returns MediaCopyright; its keys read the member named by Property,
        /// and its base list holds FileIdSortStep, MediaDescriptionSortStep and
        /// MediaRatingSortRule.
        /// </summary>
        public class FileIdFlags<ItemType> : AppendResult
        {
            #region MediaCopyright
            /// <summary>
            /// Parameterless form used by Clone.
            /// </summary>
            public FileIdFlags()
            {
            }

            /// <summary>
            /// Three-flag form; IsRequired is left untouched.
            /// </summary>
            public FileIdFlags(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Flags in the order (isFileAttribute, isSet, isRequired, isNegated).
            /// </summary>
            public FileIdFlags(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a fresh instance made with the parameterless constructor.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileGridView.FileIdFlags<ItemType>();
            }

            /// <summary>
            /// Label only; not used when building keys.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "MediaCopyright";
                }
            }

            /// <summary>
            /// Repeated verbatim in both Append overloads; change all three together.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "__147452562";
                }
            }

            /// <summary>
            /// Always null; writes are discarded.
            /// </summary>
            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            /// <summary>
            /// Applies this step, then Chained.AppendAll while residual is true, which is always
            /// the case after this class's Append.
            /// </summary>
            public override void AppendAll<ENUM>(ref IEnumerable<ENUM> Enum, out bool residual)
            {
                AppendResult next;
                Append(ref Enum, out next, out residual);
                if (next.Chained != null)
                {
                    if (residual == true)
                        next.Chained.AppendAll(ref Enum, out residual);
                }
            }

            /// <summary>
            /// Null direction, so DefaultAscending applies.
            /// </summary>
            public override void Append<ENUM>(ref IEnumerable<ENUM> Enum, out AppendResult AppendTo, out bool residual)
            {
                Append(ref Enum, null, out AppendTo, out residual);
            }

            /// <summary>
            /// One ordering clause on this member, chosen from the sequence's runtime type.
            /// </summary>
            public override void Append<ENUM>(ref IEnumerable<ENUM> Enum, bool? ascending, out AppendResult AppendTo, out bool residual)
            {
                residual = true;
                AppendTo = this;
                // Explicit direction first, DefaultAscending otherwise.
                var ascend = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Cached parameter when present, else a new d of ItemType.
                var parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                // Reads the member from CachedMemberSource when set; expr is null unless ENUM
                // matches the parameter type and the member is a string.
                System.Linq.Expressions.Expression<System.Func<ENUM, string>> expr =
                    (SortContext.CachedMemberSource == null ?
                    System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(
                        parameter, "__147452562"), parameter) :
                    System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource,
                        "__147452562"), parameter)) as System.Linq.Expressions.Expression<System.Func<ENUM, string>>;
                // Needed only for the in-memory branches.
                var keySelector = expr.Compile();
                // ThenBy is used only when the query's expression is typed IOrderedQueryable, i.e.
                // after a Queryable OrderBy or ThenBy.
                if (Enum is System.Linq.IOrderedQueryable<ENUM> && (Enum as System.Linq.IQueryable<ENUM>).Expression.Type == typeof(System.Linq.IOrderedQueryable<ENUM>))
                    Enum = ascend == true ? (Enum as System.Linq.IOrderedQueryable<ENUM>).ThenBy(expr) : (Enum as System.Linq.IOrderedQueryable<ENUM>).ThenByDescending(expr);
                else if (Enum is System.Linq.IQueryable<ENUM>)
                    Enum = ascend == true ? (Enum as System.Linq.IQueryable<ENUM>).OrderBy(expr) : (Enum as System.Linq.IQueryable<ENUM>).OrderByDescending(expr);
                else if (Enum is IOrderedEnumerable<ENUM>)
                    Enum = ascend == true ? (Enum as System.Linq.IOrderedEnumerable<ENUM>).ThenBy(keySelector) : (Enum as System.Linq.IOrderedEnumerable<ENUM>).ThenByDescending(keySelector);
                else
                    Enum = ascend == true ? Enum.OrderBy(keySelector) : Enum.OrderByDescending(keySelector);
            }

            /// <summary>
            /// Caller-supplied parameter and source; the parameter is written to SortContext for
            /// later calls.
            /// </summary>
            public override void Append<ENUM>(
                ParameterExpression parameter, System.Linq.Expressions.Expression source, ref IEnumerable<ENUM> Enum, bool? ascending,
                out AppendResult AppendTo, out bool residual)
            {
                residual = true;
                AppendTo = this;
                var ascend = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Shared state: overwrites any previously cached parameter.
                SortContext.CachedParameter = parameter;
                // Key read from source; the cast yields null unless the member is a string and
                // parameter is of type ENUM.
                System.Linq.Expressions.Expression<System.Func<ENUM, string>> expr =
                    System.Linq.Expressions.Expression.Lambda(
                    System.Linq.Expressions.Expression.PropertyOrField(
                    source, "__147452562"), parameter) as System.Linq.Expressions.Expression<System.Func<ENUM, string>>;
                var keySelector = expr.Compile();
                // The same four-way choice as the other overload.
                if (Enum is System.Linq.IOrderedQueryable<ENUM> && (Enum as System.Linq.IQueryable<ENUM>).Expression.Type == typeof(System.Linq.IOrderedQueryable<ENUM>))
                    Enum = ascend == true ? (Enum as System.Linq.IOrderedQueryable<ENUM>).ThenBy(expr) : (Enum as System.Linq.IOrderedQueryable<ENUM>).ThenByDescending(expr);
                else if (Enum is System.Linq.IQueryable<ENUM>)
                    Enum = ascend == true ? (Enum as System.Linq.IQueryable<ENUM>).OrderBy(expr) : (Enum as System.Linq.IQueryable<ENUM>).OrderByDescending(expr);
                else if (Enum is IOrderedEnumerable<ENUM>)
                    Enum = ascend == true ? (Enum as System.Linq.IOrderedEnumerable<ENUM>).ThenBy(keySelector) : (Enum as System.Linq.IOrderedEnumerable<ENUM>).ThenByDescending(keySelector);
                else
                    Enum = ascend == true ? Enum.OrderBy(keySelector) : Enum.OrderByDescending(keySelector);
            }

            /// <summary>
            /// Builds Items from the other steps: three base steps, the initialized-only additions,
            /// and one GroupMarker when default sorting is on.
            /// </summary>
            protected override void BuildSteps()
            {
                // Base list without this class itself.
                List<AppendResult> columnCollectionArray =
                new List<AppendResult>(new AppendResult[] {
                new FileGridView.FileIdSortStep<ItemType>  (false, false, false, false),
                new FileGridView.MediaDescriptionSortStep<ItemType> (true, false, false, false),
                new FileGridView.MediaRatingSortRule<ItemType>     (true, true, false, false),
                });

                // Extra column steps only after FileSystemSyncView is initialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    columnCollectionArray.AddRange(new AppendResult[] {
                    new FileGridView.ColumnSortStep01<ItemType>        (false, false, false, true),
                    new FileGridView.ColumnSortStep02<ItemType>          (false, false, false, true),
                    new FileGridView.ColumnSortStep03<ItemType>   (true, false, false, true),
                    new FileGridView.ColumnSortStep04<ItemType>     (true, true, true, false),
                    new FileGridView.ColumnSortStep05<ItemType>      (true, false, false, false),
                    new FileGridView.ColumnSortStep06<ItemType>        (true, true, false, true),
                    new FileGridView.ColumnSortStep07<ItemType>          (false, false, true, false),
                    new FileGridView.ColumnSortStep08<ItemType>            (false, false, true, false),
                    new FileGridView.BasicRuleSet<ItemType>                  (false, false, false, false),

                    new FileGridView.ArchiveRuleSet<ItemType>         (true, true, true, false),
                    new FileGridView.ColumnSortStep11<ItemType>         (true, true, true, false),
                    new FileGridView.ArchiveToolbar<ItemType>          (true, true, false, false),
                    new FileGridView.ColumnSortStep13<ItemType>        (true, true, false, false),
                    new FileGridView.ArchiveColumns<ItemType>     (true, true, false, false),

                    new FileGridView.ColumnSortStep15<ItemType>     (true, true, false, true),
                    });
                }

                // ColumnSortStep16 is added under the same condition, with three constructor
                // arguments.
                if (FileSystemSyncView.IsInitialized)
                {
                    columnCollectionArray.AddRange(new AppendResult[] {
                    new FileGridView.ColumnSortStep16<ItemType> (false, false, false)
                    });
                }
                // Marks every listed step as not disabled, then appends the first grouping column.
                if (!DisableDefaultSort)
                {
                    for (var i = 0; i < columnCollectionArray.Count; i++)
                        columnCollectionArray[i].DisableDefaultSort = false;

                    // Only the first GroupMarker is taken; nothing is added if ColumnSource is
                    // null.
                    if (ColumnSource != null)
                        foreach (AppendResult foo in ColumnSource.Columns)
                            if (foo is GroupMarker)
                            {
                                columnCollectionArray.Add(foo);
                                break;
                            }
                }

                // Replaces Items with an array snapshot.
                Items = columnCollectionArray.ToArray();
            }
            #endregion
        }

        public partial class MediaDescriptionSortStep<ItemType> : AppendResult
        {
            #region MediaDescription
            /// <summary>
            /// Parameterless form used by Clone.
            /// </summary>
            public MediaDescriptionSortStep()
            {
            }

            /// <summary>
            /// Three-flag form; IsRequired is left untouched.
            /// </summary>
            public MediaDescriptionSortStep(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Flags in the order (isFileAttribute, isSet, isRequired, isNegated).
            /// </summary>
            public MediaDescriptionSortStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a fresh instance made with the parameterless constructor.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileGridView.MediaDescriptionSortStep<ItemType>();
            }

            /// <summary>
            /// Label for the step; keys use Property.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "MediaDescription";
                }
            }

            /// <summary>
            /// Member name this step's keys are built from.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "_1679200658";
                }
            }

            /// <summary>
            /// Always null; writes are discarded.
            /// </summary>
            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            /// <summary>
            /// Applies this step and then continues with Chained while residual is true.
            /// </summary>
            public override void AppendAll<ENUM>(ref IEnumerable<ENUM> Enum, out bool residual)
            {
                AppendResult next;
                Append(ref Enum, out next, out residual);
                if (next.Chained != null)
                {
                    if (residual == true)
                        next.Chained.AppendAll(ref Enum, out residual);
                }
            }

            public override void Append<ENUM>(ref IEnumerable<ENUM> Enum, out AppendResult AppendTo, out bool residual)
            {
                // Forwards with a null direction to the overload that takes one, so the default
                // direction decides.
                Append(ref Enum, null, out AppendTo, out residual);
            }
            #endregion
        }
    }
}
