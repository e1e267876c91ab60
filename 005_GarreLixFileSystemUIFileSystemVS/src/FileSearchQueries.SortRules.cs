/*
 * Defines sort rules nested in FileSearchQueries, each of which orders a sequence of items by one
 * member read by name: Label, Size, Path2 or IsSelected. Each rule builds a lambda expression over
 * a parameter. It then either passes the expression tree to Queryable OrderBy/ThenBy or compiles
 * it for Enumerable OrderBy/ThenBy, and it picks ThenBy when the input already carries an
 * ordering, so earlier keys stay primary. The overload that takes a parameter and a source
 * expression stores that parameter in SortContext.CachedParameter, and the plain overload reuses
 * it together with SortContext.CachedMemberSource, so rules applied one after another build their
 * lambdas over one parameter. ApplyChain applies a rule in its default direction and then
 * continues through NextStep while every step reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Controls.Primitives;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using Microsoft.Win32;
using System.Collections.Concurrent;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSearchQueries : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class ApplicationIdFilter<ItemType> : AppendResult
        {
            /// <summary>
            /// Sorts Enum by the Label member of each item and writes the reordered sequence back
            /// through the ref parameter. This overload always reports success and returns itself
            /// as Created. The lambda's parameter and member source come from SortContext when they
            /// are set there.
            /// </summary>
            public override void Append<tTableEnum>(
                ref IEnumerable<tTableEnum> Enum,
                bool? _Ascending,
                out AppendResult Created,
                out bool _OK)
            {
                _OK = true;
                Created = this;
                // A null direction falls back to DefaultAscending. An explicit value wins: passing
                // false sorts descending even when DefaultAscending is true.
                bool Ascending = _Ascending.HasValue ? (bool)(_Ascending) : DefaultAscending;

                Expression<Func<tTableEnum, string>> Key2SortExpression;
                #region ParamOrNot
                // A parameter cached by an earlier call of the d/d_ overload is reused, so this
                // lambda binds the same ParameterExpression object as the one that set the cache.
                // Otherwise a fresh parameter of type ItemType named "d" is created.
                ParameterExpression d;
                if (SortContext.CachedParameter == null)
                    d = Expression.Parameter(typeof(ItemType), "d");
                else
                    d = SortContext.CachedParameter;

                // With no cached member source, Label is read directly off the parameter. With one
                // set, Label is read off that expression instead, while the lambda still binds
                // only d. The cached source must therefore be built over the same parameter.
                if (SortContext.CachedMemberSource == null)
                {
                    // The as-cast yields a typed lambda only when tTableEnum is the parameter's
                    // type and Label's type is exactly string. The Compile call below relies on
                    // the cast having succeeded.
                    Key2SortExpression = Expression.Lambda(Expression.PropertyOrField(
                            d, "Label"), new ParameterExpression[] { d })
                            as Expression<Func<tTableEnum, string>>;
                }
                else
                {
                    Key2SortExpression = Expression.Lambda(Expression.PropertyOrField(
                    SortContext.CachedMemberSource, "Label"), new ParameterExpression[] { d })
                    as Expression<Func<tTableEnum, string>>;
                }
                #endregion ParamOrNot

                // The compiled delegate is used only by the two in-memory branches. The queryable
                // branches pass the expression tree so that the provider can translate it.
                Func<tTableEnum, string> Key2SortExpressionCompiled = Key2SortExpression.Compile();

                // The extra check on Expression.Type separates a queryable that was really ordered
                // by an earlier OrderBy, whose expression node is typed IOrderedQueryable, from a
                // source such as EnumerableQuery that implements IOrderedQueryable without
                // carrying any ordering. ThenBy on the latter would have no primary key to follow.
                if (Enum is IOrderedQueryable<tTableEnum> && (Enum as IQueryable<tTableEnum>).Expression.Type == typeof(IOrderedQueryable<tTableEnum>))
                {
                    if (Ascending)
                        Enum = (Enum as IOrderedQueryable<tTableEnum>).ThenBy(Key2SortExpression);
                    else
                        Enum = (Enum as IOrderedQueryable<tTableEnum>).ThenByDescending(Key2SortExpression);
                }
                else if (Enum is IQueryable<tTableEnum>)
                {
                    // An unordered queryable starts a new ordering, with Label as the primary key.
                    if (Ascending)
                        Enum = (Enum as IQueryable<tTableEnum>).OrderBy(Key2SortExpression);
                    else
                        Enum = (Enum as IQueryable<tTableEnum>).OrderByDescending(Key2SortExpression);
                }
                else if (Enum is IOrderedEnumerable<tTableEnum>)
                {
                    // An in-memory sequence that is already ordered keeps its earlier keys as
                    // primary and uses Label only to break ties. For example, items already sorted
                    // by Size stay grouped by Size, and each group is then ordered by Label.
                    if (Ascending)
                        Enum = (Enum as IOrderedEnumerable<tTableEnum>).ThenBy(Key2SortExpressionCompiled);
                    else
                        Enum = (Enum as IOrderedEnumerable<tTableEnum>).ThenByDescending(Key2SortExpressionCompiled);
                }
                else
                {
                    // Any other sequence is sorted in memory with the compiled delegate. Nothing
                    // runs until Enum is enumerated, because OrderBy is deferred.
                    if (Ascending)
                        Enum = Enum.OrderBy(Key2SortExpressionCompiled);
                    else
                        Enum = Enum.OrderByDescending(Key2SortExpressionCompiled);
                }
            }

            /// <summary>
            /// A variant that takes the parameter d and an expression d_ from the caller, and reads
            /// Label off d_ rather than off d. It also stores d in SortContext, so a later call of
            /// the plain overload in this rule builds its lambda over the same parameter.
            /// </summary>
            public override void Append<tTableEnum>(
                ParameterExpression d, Expression d_,
                ref IEnumerable<tTableEnum> Enum,
                bool? _Ascending,
                out AppendResult Created,
                out bool _OK)
            {
                _OK = true;
                Created = this;
                bool Ascending = _Ascending.HasValue ? (bool)(_Ascending) : DefaultAscending;

                // The cache is written before the lambda is built and is left in place after this
                // method returns.
                SortContext.CachedParameter = d;

                // d_ must be an expression over d, such as a member access on it, because d is the
                // only parameter bound by the lambda.
                Expression<Func<tTableEnum, string>> Key2SortExpression
                    = Expression.Lambda(Expression.PropertyOrField(
                    d_, "Label"), new ParameterExpression[] { d })
                    as Expression<Func<tTableEnum, string>>;

                Func<tTableEnum, string> Key2SortExpressionCompiled = Key2SortExpression.Compile();

                // Uses the same four-way choice as the plain overload: ThenBy for a truly ordered
                // queryable, OrderBy for any other queryable, ThenBy for an ordered in-memory
                // sequence, and OrderBy otherwise.
                if (Enum is IOrderedQueryable<tTableEnum> && (Enum as IQueryable<tTableEnum>).Expression.Type == typeof(IOrderedQueryable<tTableEnum>))
                {
                    if (Ascending)
                        Enum = (Enum as IOrderedQueryable<tTableEnum>).ThenBy(Key2SortExpression);
                    else
                        Enum = (Enum as IOrderedQueryable<tTableEnum>).ThenByDescending(Key2SortExpression);
                }
                else if (Enum is IQueryable<tTableEnum>)
                {
                    if (Ascending)
                        Enum = (Enum as IQueryable<tTableEnum>).OrderBy(Key2SortExpression);
                    else
                        Enum = (Enum as IQueryable<tTableEnum>).OrderByDescending(Key2SortExpression);
                }
                else if (Enum is IOrderedEnumerable<tTableEnum>)
                {
                    if (Ascending)
                        Enum = (Enum as IOrderedEnumerable<tTableEnum>).ThenBy(Key2SortExpressionCompiled);
                    else
                        Enum = (Enum as IOrderedEnumerable<tTableEnum>).ThenByDescending(Key2SortExpressionCompiled);
                }
                else
                {
                    if (Ascending)
                        Enum = Enum.OrderBy(Key2SortExpressionCompiled);
                    else
                        Enum = Enum.OrderByDescending(Key2SortExpressionCompiled);
                }
            }

            /// <summary>
            /// Fills Items with the sort rules available alongside this one. These are the four
            /// other rule types, then two more when the sync view is initialized, and then the
            /// first GroupMarker column when default sorting is on.
            /// </summary>
            protected override void BuildSortChain()
            {
                AppendResult SortObject_;
                // Each entry is created with flags IsFileAttribute, IsSet, IsRequired and
                // IsNegated in that order. The list holds the other rule types and leaves out
                // ApplicationIdFilter itself.
                AppendResult[] SortObjectEnum = new AppendResult[4]{
                new FileSearchQueries.ApplicationFilter<ItemType>(false, false, false, false),
                new FileSearchQueries.AssocWeightSortRule<ItemType>(true, true, false, false),
                new FileSearchQueries.CmdLineParametersSortRule<ItemType>(true, false, false, false),
                new FileSearchQueries.CompositeFilter<ItemType>(true, true, true, false)
            };

                List<AppendResult> SortObjectList = new List<AppendResult>(
                    SortObjectEnum);

                // ApplicationRefFilter and RowFilter are added only when FileSystemSyncView
                // reports that it is initialized. Otherwise Items ends with the four fixed rules,
                // plus the group column if one is added below.
                if (FileSystemSyncView.IsInitialized)
                {
                    SortObjectList.AddRange(new AppendResult[]{
                    new FileSearchQueries.ApplicationRefFilter<ItemType>(false, false, false),
                    new FileSearchQueries.RowFilter<ItemType>(false, false, false)
                    });
                }

                // When this rule has default sorting disabled, the listed rules keep whatever
                // DisableDefaultSort value their constructors gave them, and no group column is
                // added.
                if (!DisableDefaultSort)
                {
                    // Clears DisableDefaultSort on every listed rule, so that each one matches
                    // this rule's enabled state.
                    foreach (AppendResult SortObject__ in SortObjectList)
                    {
                        SortObject_ = SortObject__;
                        SortObject_.DisableDefaultSort = false;
                    }

                    // Only columns of type GroupMarker are considered. When ColumnSource is null,
                    // this step is skipped and Items ends after the fixed and optional rules.
                    if (ColumnSource != null)
                        foreach (AppendResult SortObject_1 in ColumnSource.Columns)
                        {
                            SortObject_ = SortObject_1;
                            if (SortObject_ is GroupMarker)
                            {
                                SortObjectList.Add(SortObject_);
                                // The loop stops at the first GroupMarker, so at most one column
                                // is added. With the sync view initialized and a group column
                                // present, Items holds 4 + 2 + 1 = 7 entries.
                                break;
                            }
                        }
                }

                // Items receives a new array snapshot, so later changes to the local list do not
                // reach it.
                Items = SortObjectList.ToArray();
            }
        }

        /// <summary>
        /// Sorts by the nullable double member Size and reports itself under the name
        /// "AssocWeight". It applies no further rule of its own, because Next always reads null.
        /// </summary>
        public class AssocWeightSortRule<ItemType> : AppendResult
        {
            public AssocWeightSortRule() { }
            /// <summary>
            /// Sets three flags and leaves IsRequired at the value it already has.
            /// </summary>
            public AssocWeightSortRule(bool _IsFileAttribute, bool _IsSet, bool _IsNegated)
            {
                IsFileAttribute = _IsFileAttribute;
                IsSet = _IsSet;
                IsNegated = _IsNegated;
            }
            /// <summary>
            /// The four-flag form is the one BuildSortChain uses. For example, (true, true, false,
            /// false) marks the rule as a file attribute that is set, not required and not negated.
            /// </summary>
            public AssocWeightSortRule(bool _IsFileAttribute, bool _IsSet, bool _IsRequired, bool _IsNegated)
            {
                IsFileAttribute = _IsFileAttribute;
                IsSet = _IsSet;
                IsRequired = _IsRequired;
                IsNegated = _IsNegated;
            }

            /// <summary>
            /// Returns a new rule of the same type built with the parameterless constructor, so no
            /// flag is set from arguments.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                return new FileSearchQueries.AssocWeightSortRule<ItemType>();
            }

            public override string Name
            {
                get
                {
                    return "AssocWeight";
                }
            }

            /// <summary>
            /// Matches the member name that Append reads, so callers that look up the property by
            /// name get the same member this rule sorts on.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "Size";
                }
            }

            /// <summary>
            /// Always reads null and ignores assignment. Chaining goes through NextStep instead.
            /// </summary>
            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            /// <summary>
            /// Applies this rule in its default direction and, if it succeeded, hands the updated
            /// sequence to the next step. Each step sorts the output of the one before it, so the
            /// first rule in the chain becomes the primary key.
            /// </summary>
            public override void ApplyChain<tTableEnum>(
                ref IEnumerable<tTableEnum> Enum,
                out bool _OK)
            {
                AppendResult Created;
                Append<tTableEnum>(ref Enum, out Created, out _OK);
                // Created is always this rule, so the recursion follows this rule's own NextStep.
                // The chain stops at the first step that reports failure or has no NextStep.
                if (Created.NextStep != null && _OK)
                    Created.NextStep.ApplyChain<tTableEnum>(ref Enum, out _OK);
            }

            /// <summary>
            /// The direction-less form used by ApplyChain.
            /// </summary>
            public override void Append<tTableEnum>(
                ref IEnumerable<tTableEnum> Enum,
                out AppendResult Created,
                out bool _OK)
            {
                // Passing null makes the sort use DefaultAscending.
                Append<tTableEnum>(ref Enum, null, out Created, out _OK);
            }

            public override void Append<tTableEnum>(
                ref IEnumerable<tTableEnum> Enum,
                bool? _Ascending,
                out AppendResult Created,
                out bool _OK)
            {
                _OK = true;
                Created = this;
                bool Ascending = _Ascending.HasValue ? (bool)(_Ascending) : DefaultAscending;

                // The key is a nullable double, so Comparer<double?>.Default orders the items and
                // puts null before every number when the sort is ascending.
                Expression<Func<tTableEnum, double?>> Key2SortExpression;
                #region ParamOrNot
                ParameterExpression d;
                if (SortContext.CachedParameter == null)
                    d = Expression.Parameter(typeof(ItemType), "d");
                else
                    d = SortContext.CachedParameter;

                if (SortContext.CachedMemberSource == null)
                {
                    Key2SortExpression = Expression.Lambda(Expression.PropertyOrField(
                            d, "Size"), new ParameterExpression[] { d })
                            as Expression<Func<tTableEnum, double?>>;
                }
                else
                {
                    Key2SortExpression = Expression.Lambda(Expression.PropertyOrField(
                    SortContext.CachedMemberSource, "Size"), new ParameterExpression[] { d })
                    as Expression<Func<tTableEnum, double?>>;
                }
                #endregion ParamOrNot


                // The compiled form is built on every call, including calls whose sequence goes
                // down a queryable branch that uses only the tree.
                Func<tTableEnum, double?> Key2SortExpressionCompiled = Key2SortExpression.Compile();

                // An ordered queryable gets Size as a secondary key. For example, after ordering
                // by Label, items with equal labels are ordered by Size.
                if (Enum is IOrderedQueryable<tTableEnum> && (Enum as IQueryable<tTableEnum>).Expression.Type == typeof(IOrderedQueryable<tTableEnum>))
                {
                    if (Ascending)
                        Enum = (Enum as IOrderedQueryable<tTableEnum>).ThenBy(Key2SortExpression);
                    else
                        Enum = (Enum as IOrderedQueryable<tTableEnum>).ThenByDescending(Key2SortExpression);
                }
                else if (Enum is IQueryable<tTableEnum>)
                {
                    if (Ascending)
                        Enum = (Enum as IQueryable<tTableEnum>).OrderBy(Key2SortExpression);
                    else
                        Enum = (Enum as IQueryable<tTableEnum>).OrderByDescending(Key2SortExpression);
                }
                else if (Enum is IOrderedEnumerable<tTableEnum>)
                {
                    if (Ascending)
                        Enum = (Enum as IOrderedEnumerable<tTableEnum>).ThenBy(Key2SortExpressionCompiled);
                    else
                        Enum = (Enum as IOrderedEnumerable<tTableEnum>).ThenByDescending(Key2SortExpressionCompiled);
                }
                else
                {
                    // An in-memory ascending sort of sizes {3.5, null, 1} yields null, 1, 3.5.
                    // Descending yields 3.5, 1, null.
                    if (Ascending)
                        Enum = Enum.OrderBy(Key2SortExpressionCompiled);
                    else
                        Enum = Enum.OrderByDescending(Key2SortExpressionCompiled);
                }
            }

            /// <summary>
            /// Reads Size off the caller's d_ and caches d in SortContext for later calls of the
            /// plain overload.
            /// </summary>
            public override void Append<tTableEnum>(
                ParameterExpression d, Expression d_,
                ref IEnumerable<tTableEnum> Enum,
                bool? _Ascending,
                out AppendResult Created,
                out bool _OK)
            {
                _OK = true;
                Created = this;
                bool Ascending = _Ascending.HasValue ? (bool)(_Ascending) : DefaultAscending;

                // Overwrites any parameter cached earlier, so the most recent call of this
                // overload decides which parameter later plain calls bind.
                SortContext.CachedParameter = d;

                // The cast succeeds only when tTableEnum is d's type and Size on d_ is exactly
                // double?. Otherwise nothing is left for Compile to work on.
                Expression<Func<tTableEnum, double?>> Key2SortExpression
                    = Expression.Lambda(Expression.PropertyOrField(
                    d_, "Size"), new ParameterExpression[] { d })
                    as Expression<Func<tTableEnum, double?>>;

                Func<tTableEnum, double?> Key2SortExpressionCompiled = Key2SortExpression.Compile();

                if (Enum is IOrderedQueryable<tTableEnum> && (Enum as IQueryable<tTableEnum>).Expression.Type == typeof(IOrderedQueryable<tTableEnum>))
                {
                    if (Ascending)
                        Enum = (Enum as IOrderedQueryable<tTableEnum>).ThenBy(Key2SortExpression);
                    else
                        Enum = (Enum as IOrderedQueryable<tTableEnum>).ThenByDescending(Key2SortExpression);
                }
                else if (Enum is IQueryable<tTableEnum>)
                {
                    if (Ascending)
                        Enum = (Enum as IQueryable<tTableEnum>).OrderBy(Key2SortExpression);
                    else
                        Enum = (Enum as IQueryable<tTableEnum>).OrderByDescending(Key2SortExpression);
                }
                else if (Enum is IOrderedEnumerable<tTableEnum>)
                {
                    if (Ascending)
                        Enum = (Enum as IOrderedEnumerable<tTableEnum>).ThenBy(Key2SortExpressionCompiled);
                    else
                        Enum = (Enum as IOrderedEnumerable<tTableEnum>).ThenByDescending(Key2SortExpressionCompiled);
                }
                else
                {
                    if (Ascending)
                        Enum = Enum.OrderBy(Key2SortExpressionCompiled);
                    else
                        Enum = Enum.OrderByDescending(Key2SortExpressionCompiled);
                }
            }

            /// <summary>
            /// Builds Items like the other rules do, but lists ApplicationIdFilter in place of this
            /// rule's own type.
            /// </summary>
            protected override void BuildSortChain()
            {
                AppendResult SortObject_;
                // The fixed part always holds four rules in this order, and the optional ones
                // follow.
                AppendResult[] SortObjectEnum = new AppendResult[4]{
                new FileSearchQueries.ApplicationFilter<ItemType>(false, false, false, false),
                new FileSearchQueries.ApplicationIdFilter<ItemType>(false, false, false, false),
                new FileSearchQueries.CmdLineParametersSortRule<ItemType>(true, false, false, false),
                new FileSearchQueries.CompositeFilter<ItemType>(true, true, true, false)
            };

                List<AppendResult> SortObjectList = new List<AppendResult>(
                    SortObjectEnum);

                // Appends the two extra rules after the fixed four, so they come later in Items.
                if (FileSystemSyncView.IsInitialized)
                {
                    SortObjectList.AddRange(new AppendResult[]{
                    new FileSearchQueries.ApplicationRefFilter<ItemType>(false, false, false),
                    new FileSearchQueries.RowFilter<ItemType>(false, false, false)
                    });
                }

                // Default sorting being on both clears the flag on every listed rule and allows a
                // group column to be added.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult SortObject__ in SortObjectList)
                    {
                        SortObject_ = SortObject__;
                        SortObject_.DisableDefaultSort = false;
                    }

                    // Scans the columns in order and appends only the first GroupMarker found.
                    if (ColumnSource != null)
                        foreach (AppendResult SortObject_1 in ColumnSource.Columns)
                        {
                            SortObject_ = SortObject_1;
                            if (SortObject_ is GroupMarker)
                            {
                                SortObjectList.Add(SortObject_);
                                break;
                            }
                        }
                }

                // The final count is 4, 5, 6 or 7, depending on the sync view state and on whether
                // a group column is added.
                Items = SortObjectList.ToArray();
            }
        }

        /// <summary>
        /// Sorts by the string member Path2 and reports itself under the name "CmdLineParameters".
        /// Like the other rules, it chains through NextStep rather than Next.
        /// </summary>
        public class CmdLineParametersSortRule<ItemType> : AppendResult
        {
            public CmdLineParametersSortRule() { }
            public CmdLineParametersSortRule(bool _IsFileAttribute, bool _IsSet, bool _IsNegated)
            {
                IsFileAttribute = _IsFileAttribute;
                IsSet = _IsSet;
                IsNegated = _IsNegated;
            }
            public CmdLineParametersSortRule(bool _IsFileAttribute, bool _IsSet, bool _IsRequired, bool _IsNegated)
            {
                IsFileAttribute = _IsFileAttribute;
                IsSet = _IsSet;
                IsRequired = _IsRequired;
                IsNegated = _IsNegated;
            }

            public override AppendResult CreateEmpty()
            {
                return new FileSearchQueries.CmdLineParametersSortRule<ItemType>();
            }

            public override string Name
            {
                get
                {
                    // The name differs from the member that is sorted on, which is given by
                    // Property.
                    return "CmdLineParameters";
                }
            }

            public override string Property
            {
                get
                {
                    // Matches the member string that both Append overloads pass to
                    // PropertyOrField.
                    return "Path2";
                }
            }

            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            /// <summary>
            /// Sorts with the default direction, then continues along NextStep only while _OK stays
            /// true.
            /// </summary>
            public override void ApplyChain<tTableEnum>(
                ref IEnumerable<tTableEnum> Enum,
                out bool _OK)
            {
                AppendResult Created;
                Append<tTableEnum>(ref Enum, out Created, out _OK);
                if (Created.NextStep != null && _OK)
                    Created.NextStep.ApplyChain<tTableEnum>(ref Enum, out _OK);
            }

            public override void Append<tTableEnum>(
                ref IEnumerable<tTableEnum> Enum,
                out AppendResult Created,
                out bool _OK)
            {
                // A null direction here means the sort direction comes from DefaultAscending.
                Append<tTableEnum>(ref Enum, null, out Created, out _OK);
            }

            public override void Append<tTableEnum>(
                ref IEnumerable<tTableEnum> Enum,
                bool? _Ascending,
                out AppendResult Created,
                out bool _OK)
            {
                _OK = true;
                Created = this;
                bool Ascending = _Ascending.HasValue ? (bool)(_Ascending) : DefaultAscending;

                // String keys compare with the default comparer in the in-memory branches, and a
                // null Path2 sorts before any text when ascending.
                Expression<Func<tTableEnum, string>> Key2SortExpression;
                #region ParamOrNot
                ParameterExpression d;
                if (SortContext.CachedParameter == null)
                    d = Expression.Parameter(typeof(ItemType), "d");
                else
                    d = SortContext.CachedParameter;

                if (SortContext.CachedMemberSource == null)
                {
                    // Path2 is looked up by name when the lambda is built, so a member with a
                    // different name makes this call throw rather than sort.
                    Key2SortExpression = Expression.Lambda(Expression.PropertyOrField(
                            d, "Path2"), new ParameterExpression[] { d })
                            as Expression<Func<tTableEnum, string>>;
                }
                else
                {
                    Key2SortExpression = Expression.Lambda(Expression.PropertyOrField(
                    SortContext.CachedMemberSource, "Path2"), new ParameterExpression[] { d })
                    as Expression<Func<tTableEnum, string>>;
                }
                #endregion ParamOrNot


                Func<tTableEnum, string> Key2SortExpressionCompiled = Key2SortExpression.Compile();

                // As in the other rules, a queryable counts as ordered only if its expression node
                // is typed IOrderedQueryable.
                if (Enum is IOrderedQueryable<tTableEnum> && (Enum as IQueryable<tTableEnum>).Expression.Type == typeof(IOrderedQueryable<tTableEnum>))
                {
                    if (Ascending)
                        Enum = (Enum as IOrderedQueryable<tTableEnum>).ThenBy(Key2SortExpression);
                    else
                        Enum = (Enum as IOrderedQueryable<tTableEnum>).ThenByDescending(Key2SortExpression);
                }
                else if (Enum is IQueryable<tTableEnum>)
                {
                    if (Ascending)
                        Enum = (Enum as IQueryable<tTableEnum>).OrderBy(Key2SortExpression);
                    else
                        Enum = (Enum as IQueryable<tTableEnum>).OrderByDescending(Key2SortExpression);
                }
                else if (Enum is IOrderedEnumerable<tTableEnum>)
                {
                    // Earlier in-memory keys stay primary: with an ordering by Size already
                    // applied, Path2 only orders items that have equal sizes.
                    if (Ascending)
                        Enum = (Enum as IOrderedEnumerable<tTableEnum>).ThenBy(Key2SortExpressionCompiled);
                    else
                        Enum = (Enum as IOrderedEnumerable<tTableEnum>).ThenByDescending(Key2SortExpressionCompiled);
                }
                else
                {
                    if (Ascending)
                        Enum = Enum.OrderBy(Key2SortExpressionCompiled);
                    else
                        Enum = Enum.OrderByDescending(Key2SortExpressionCompiled);
                }
            }

            /// <summary>
            /// Reads Path2 off the caller's d_, and records d as the cached parameter before
            /// building the lambda.
            /// </summary>
            public override void Append<tTableEnum>(
                ParameterExpression d, Expression d_,
                ref IEnumerable<tTableEnum> Enum,
                bool? _Ascending,
                out AppendResult Created,
                out bool _OK)
            {
                _OK = true;
                Created = this;
                bool Ascending = _Ascending.HasValue ? (bool)(_Ascending) : DefaultAscending;

                // Once cached here, d is the parameter that later plain Append calls bind.
                SortContext.CachedParameter = d;

                Expression<Func<tTableEnum, string>> Key2SortExpression
                    = Expression.Lambda(Expression.PropertyOrField(
                    d_, "Path2"), new ParameterExpression[] { d })
                    as Expression<Func<tTableEnum, string>>;

                Func<tTableEnum, string> Key2SortExpressionCompiled = Key2SortExpression.Compile();

                if (Enum is IOrderedQueryable<tTableEnum> && (Enum as IQueryable<tTableEnum>).Expression.Type == typeof(IOrderedQueryable<tTableEnum>))
                {
                    if (Ascending)
                        Enum = (Enum as IOrderedQueryable<tTableEnum>).ThenBy(Key2SortExpression);
                    else
                        Enum = (Enum as IOrderedQueryable<tTableEnum>).ThenByDescending(Key2SortExpression);
                }
                else if (Enum is IQueryable<tTableEnum>)
                {
                    if (Ascending)
                        Enum = (Enum as IQueryable<tTableEnum>).OrderBy(Key2SortExpression);
                    else
                        Enum = (Enum as IQueryable<tTableEnum>).OrderByDescending(Key2SortExpression);
                }
                else if (Enum is IOrderedEnumerable<tTableEnum>)
                {
                    if (Ascending)
                        Enum = (Enum as IOrderedEnumerable<tTableEnum>).ThenBy(Key2SortExpressionCompiled);
                    else
                        Enum = (Enum as IOrderedEnumerable<tTableEnum>).ThenByDescending(Key2SortExpressionCompiled);
                }
                else
                {
                    if (Ascending)
                        Enum = Enum.OrderBy(Key2SortExpressionCompiled);
                    else
                        Enum = Enum.OrderByDescending(Key2SortExpressionCompiled);
                }
            }

            /// <summary>
            /// Lists the other rule types, with AssocWeightSortRule in this rule's place, and then
            /// adds the optional rules and the group column under the same conditions as the other
            /// chains.
            /// </summary>
            protected override void BuildSortChain()
            {
                AppendResult SortObject_;
                // The constructor flags match those used in the other chains, so each rule type is
                // configured the same way wherever it appears.
                AppendResult[] SortObjectEnum = new AppendResult[4]{
                new FileSearchQueries.ApplicationFilter<ItemType>(false, false, false, false),
                new FileSearchQueries.ApplicationIdFilter<ItemType>(false, false, false, false),
                new FileSearchQueries.AssocWeightSortRule<ItemType>(true, true, false, false),
                new FileSearchQueries.CompositeFilter<ItemType>(true, true, true, false)
            };

                List<AppendResult> SortObjectList = new List<AppendResult>(
                    SortObjectEnum);

                // Items grows from four to six entries only when FileSystemSyncView is
                // initialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    SortObjectList.AddRange(new AppendResult[]{
                    new FileSearchQueries.ApplicationRefFilter<ItemType>(false, false, false),
                    new FileSearchQueries.RowFilter<ItemType>(false, false, false)
                    });
                }

                if (!DisableDefaultSort)
                {
                    foreach (AppendResult SortObject__ in SortObjectList)
                    {
                        SortObject_ = SortObject__;
                        SortObject_.DisableDefaultSort = false;
                    }

                    // The break below limits Items to a single GroupMarker, even when several
                    // columns are group markers.
                    if (ColumnSource != null)
                        foreach (AppendResult SortObject_1 in ColumnSource.Columns)
                        {
                            SortObject_ = SortObject_1;
                            if (SortObject_ is GroupMarker)
                            {
                                SortObjectList.Add(SortObject_);
                                break;
                            }
                        }
                }

                // Stores the finished list as a new array in Items.
                Items = SortObjectList.ToArray();
            }
        }

        public partial class CompositeFilter<ItemType> : AppendResult
        {
            /// <summary>
            /// Sorts by the nullable bool member IsSelected. Its Name is "RunAsAdmin" while its
            /// Property is "IsSelected".
            /// </summary>
            public CompositeFilter() { }
            public CompositeFilter(bool _IsFileAttribute, bool _IsSet, bool _IsNegated)
            {
                IsFileAttribute = _IsFileAttribute;
                IsSet = _IsSet;
                IsNegated = _IsNegated;
            }
            public CompositeFilter(bool _IsFileAttribute, bool _IsSet, bool _IsRequired, bool _IsNegated)
            {
                IsFileAttribute = _IsFileAttribute;
                IsSet = _IsSet;
                IsRequired = _IsRequired;
                IsNegated = _IsNegated;
            }

            public override AppendResult CreateEmpty()
            {
                return new FileSearchQueries.CompositeFilter<ItemType>();
            }

            public override string Name
            {
                get
                {
                    // Name and Property differ here. Append reads the member given by Property,
                    // not the one given by Name.
                    return "RunAsAdmin";
                }
            }

            public override string Property
            {
                get
                {
                    // The member read by both Append overloads, with key type bool?.
                    return "IsSelected";
                }
            }

            /// <summary>
            /// Reads null and discards writes, so NextStep alone drives chaining.
            /// </summary>
            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            /// <summary>
            /// Sorts by IsSelected in the default direction, and recurses into NextStep when the
            /// step succeeds.
            /// </summary>
            public override void ApplyChain<tTableEnum>(
                ref IEnumerable<tTableEnum> Enum,
                out bool _OK)
            {
                AppendResult Created;
                Append<tTableEnum>(ref Enum, out Created, out _OK);
                if (Created.NextStep != null && _OK)
                    Created.NextStep.ApplyChain<tTableEnum>(ref Enum, out _OK);
            }

            public override void Append<tTableEnum>(
                ref IEnumerable<tTableEnum> Enum,
                out AppendResult Created,
                out bool _OK)
            {
                // A null direction makes the sort use DefaultAscending.
                Append<tTableEnum>(ref Enum, null, out Created, out _OK);
            }

            public override void Append<tTableEnum>(
                ref IEnumerable<tTableEnum> Enum,
                bool? _Ascending,
                out AppendResult Created,
                out bool _OK)
            {
                _OK = true;
                Created = this;
                bool Ascending = _Ascending.HasValue ? (bool)(_Ascending) : DefaultAscending;

                // With Comparer<bool?>.Default, an ascending sort puts null first, then false,
                // then true.
                Expression<Func<tTableEnum, bool?>> Key2SortExpression;
                #region ParamOrNot
                ParameterExpression d;
                if (SortContext.CachedParameter == null)
                    d = Expression.Parameter(typeof(ItemType), "d");
                else
                    d = SortContext.CachedParameter;

                if (SortContext.CachedMemberSource == null)
                {
                    // IsSelected must be exactly bool? on the parameter's type for the typed cast
                    // to succeed.
                    Key2SortExpression = Expression.Lambda(Expression.PropertyOrField(
                            d, "IsSelected"), new ParameterExpression[] { d })
                            as Expression<Func<tTableEnum, bool?>>;
                }
                else
                {
                    Key2SortExpression = Expression.Lambda(Expression.PropertyOrField(
                    SortContext.CachedMemberSource, "IsSelected"), new ParameterExpression[] { d })
                    as Expression<Func<tTableEnum, bool?>>;
                }
                #endregion ParamOrNot


                // Only the in-memory branches use the compiled delegate. The queryable branches
                // keep the tree.
                Func<tTableEnum, bool?> Key2SortExpressionCompiled = Key2SortExpression.Compile();

                // ThenBy is chosen only when a previous OrderBy produced the queryable's
                // expression, so any earlier key stays primary.
                if (Enum is IOrderedQueryable<tTableEnum> && (Enum as IQueryable<tTableEnum>).Expression.Type == typeof(IOrderedQueryable<tTableEnum>))
                {
                    if (Ascending)
                        Enum = (Enum as IOrderedQueryable<tTableEnum>).ThenBy(Key2SortExpression);
                    else
                        Enum = (Enum as IOrderedQueryable<tTableEnum>).ThenByDescending(Key2SortExpression);
                }
                else if (Enum is IQueryable<tTableEnum>)
                {
                    if (Ascending)
                        Enum = (Enum as IQueryable<tTableEnum>).OrderBy(Key2SortExpression);
                    else
                        Enum = (Enum as IQueryable<tTableEnum>).OrderByDescending(Key2SortExpression);
                }
                else if (Enum is IOrderedEnumerable<tTableEnum>)
                {
                    // An ordered sequence of {true, null, false} items with equal earlier keys
                    // comes out as null, false, true when the sort is ascending.
                    if (Ascending)
                        Enum = (Enum as IOrderedEnumerable<tTableEnum>).ThenBy(Key2SortExpressionCompiled);
                    else
                        Enum = (Enum as IOrderedEnumerable<tTableEnum>).ThenByDescending(Key2SortExpressionCompiled);
                }
                else
                {
                    if (Ascending)
                        Enum = Enum.OrderBy(Key2SortExpressionCompiled);
                    else
                        Enum = Enum.OrderByDescending(Key2SortExpressionCompiled);
                }
            }

            /// <summary>
            /// Reads IsSelected off the caller's d_, and caches d for later calls of the plain
            /// overload in this rule.
            /// </summary>
            public override void Append<tTableEnum>(
                ParameterExpression d, Expression d_,
                ref IEnumerable<tTableEnum> Enum,
                bool? _Ascending,
                out AppendResult Created,
                out bool _OK)
            {
                _OK = true;
                Created = this;
                bool Ascending = _Ascending.HasValue ? (bool)(_Ascending) : DefaultAscending;

                // The cached parameter stays set after this call and affects the next plain Append
                // that reads it.
                SortContext.CachedParameter = d;

                // The lambda binds d alone, so d_ must be built over d.
                Expression<Func<tTableEnum, bool?>> Key2SortExpression
                    = Expression.Lambda(Expression.PropertyOrField(
                    d_, "IsSelected"), new ParameterExpression[] { d })
                    as Expression<Func<tTableEnum, bool?>>;

                Func<tTableEnum, bool?> Key2SortExpressionCompiled = Key2SortExpression.Compile();

                if (Enum is IOrderedQueryable<tTableEnum> && (Enum as IQueryable<tTableEnum>).Expression.Type == typeof(IOrderedQueryable<tTableEnum>))
                {
                    if (Ascending)
                        Enum = (Enum as IOrderedQueryable<tTableEnum>).ThenBy(Key2SortExpression);
                    else
                        Enum = (Enum as IOrderedQueryable<tTableEnum>).ThenByDescending(Key2SortExpression);
                }
                else if (Enum is IQueryable<tTableEnum>)
                {
                    if (Ascending)
                        Enum = (Enum as IQueryable<tTableEnum>).OrderBy(Key2SortExpression);
                    else
                        Enum = (Enum as IQueryable<tTableEnum>).OrderByDescending(Key2SortExpression);
                }
                else if (Enum is IOrderedEnumerable<tTableEnum>)
                {
                    if (Ascending)
                        Enum = (Enum as IOrderedEnumerable<tTableEnum>).ThenBy(Key2SortExpressionCompiled);
                    else
                        Enum = (Enum as IOrderedEnumerable<tTableEnum>).ThenByDescending(Key2SortExpressionCompiled);
                }
                else
                {
                    // Unordered in-memory input starts a new ordering by IsSelected, and the
                    // ordering is deferred until Enum is enumerated.
                    if (Ascending)
                        Enum = Enum.OrderBy(Key2SortExpressionCompiled);
                    else
                        Enum = Enum.OrderByDescending(Key2SortExpressionCompiled);
                }
            }
        }
    }
}
