/*
 * Builds sort steps for EntryQueryView. Each column adds one ordering key to a sequence passed by
 * ref, and the key is read from one fixed member of ItemType. The Append overloads build a key
 * lambda from a parameter and member source kept in SortContext. They then pick Queryable or
 * Enumerable operators, and OrderBy or ThenBy, depending on whether the sequence already carries
 * an ordering. ColumnSortStepFour, Five and Six use ApplyToChain to apply their own key and then
 * hand the sequence to their Successor, so later columns become secondary keys. BuildColumns
 * collects sibling columns into Items and adds extras when FileSystemSyncView.IsInitialized;
 * unless DisableDefaultSort is set, it also adds the first GroupMarker from ColumnSource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class EntryQueryView : DependencyObject, IPagedDocument
    {
        public partial class PropertySortColumn<ItemType> : AppendResult
        {
            /// <summary>
            /// Passes a null direction, so DefaultAscending decides the sort order.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool handled)
            {
                Append(ref Enum, default(Nullable<bool>), out result, out handled);
            }
            /// <summary>
            /// Appends the string key _1800041906 to Enum. The key lambda is built from
            /// SortContext's cached parameter and member source when they are present. An already
            /// ordered sequence gets ThenBy/ThenByDescending; any other sequence gets
            /// OrderBy/OrderByDescending.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, Nullable<bool> ascending, out AppendResult result, out bool handled)
            {
                // handled is always true and result is always this, so a caller continuing from
                // result reaches this same instance's Successor.
                handled = true;
                result = this;

                // An explicit direction wins. For example, ascending null with DefaultAscending
                // false gives OrderByDescending, while ascending true gives OrderBy whatever
                // DefaultAscending is.
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Expression.Lambda infers the delegate type from the parameter and body, so the
                // as-casts below give a typed lambda only when TElement is ItemType and the
                // member's type matches exactly.
                Expression<Func<TElement, string>> f;
                // The cached parameter is reused so that a cached member source built on it stays
                // bound to the lambda's own parameter; without one, a fresh ItemType parameter
                // named d is made.
                ParameterExpression parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                // With no cached member source, the key is d._1800041906 read directly from the
                // element. Otherwise the key is read off CachedMemberSource, which has to be built
                // on the same parameter, or Compile fails on an unbound variable.
                if (SortContext.CachedMemberSource == null)
                    f = Expression.Lambda(Expression.PropertyOrField(parameter, "_1800041906"), parameter) as Expression<Func<TElement, string>>;
                else
                    f = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_1800041906"), parameter) as Expression<Func<TElement, string>>;

                // The queryable branches use the expression tree f so a provider can translate it,
                // and the in-memory branches use this compiled delegate.
                Func<TElement, string> keySelector = f.Compile();
                // Being IOrderedQueryable is not enough to tell whether the sequence is sorted: a
                // List wrapped by AsQueryable is an EnumerableQuery, which implements
                // IOrderedQueryable before any OrderBy. The query's Expression.Type becomes
                // IOrderedQueryable<TElement> only after Queryable.OrderBy or ThenBy. Traced: the
                // first column on list.AsQueryable() gets OrderBy, and a second column then sees
                // that type and gets ThenBy, keeping the first key primary. In memory, the result
                // of Enumerable.OrderBy is IOrderedEnumerable, so the same pattern gives ThenBy
                // there, and a plain sequence starts a new ordering.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                    if (isAscending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(f);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(f);
                else if (Enum is IQueryable<TElement>)
                    if (isAscending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(f);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(f);
                else if (Enum is IOrderedEnumerable<TElement>)
                    if (isAscending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
                else
                    if (isAscending)
                        Enum = Enum.OrderBy(keySelector);
                    else
                        Enum = Enum.OrderByDescending(keySelector);

            }
            /// <summary>
            /// Lets the caller supply the lambda parameter and the expression the member is read
            /// from. memberSource must be ParameterExpr itself or be built on it, since
            /// ParameterExpr is the lambda's only parameter.
            /// </summary>
            public override void Append<TElement>(ParameterExpression ParameterExpr, Expression memberSource, ref IEnumerable<TElement> Enum, Nullable<bool> ascending, out AppendResult result, out bool handled)
            {
                // As in the other overloads, this call always reports handled and returns itself
                // as result.
                handled = true;
                result = this;

                // A null ascending falls back to DefaultAscending here too.
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Stores ParameterExpr in SortContext.CachedParameter so later two-argument Append
                // calls build their lambdas on it. CachedMemberSource is left unchanged, so those
                // later calls read from whatever member source is already cached, or from the
                // parameter if none is.
                SortContext.CachedParameter = ParameterExpr;
                // The cast succeeds only when ParameterExpr is of type TElement and the member is
                // string.
                Expression<Func<TElement, string>> f = Expression.Lambda(Expression.PropertyOrField(memberSource, "_1800041906"), ParameterExpr) as Expression<Func<TElement, string>>;
                Func<TElement, string> keySelector = f.Compile();
                // Same ordered/unordered branch choice as the overload above, but keyed off the
                // caller-supplied member source.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                    if (isAscending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(f);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(f);
                else if (Enum is IQueryable<TElement>)
                    if (isAscending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(f);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(f);
                else if (Enum is IOrderedEnumerable<TElement>)
                    if (isAscending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
                else
                    if (isAscending)
                        Enum = Enum.OrderBy(keySelector);
                    else
                        Enum = Enum.OrderByDescending(keySelector);

            }
            /// <summary>
            /// Rebuilds Items as the list of sibling sort columns offered alongside this one. It
            /// has seven fixed entries, four more when FileSystemSyncView.IsInitialized, and,
            /// unless DisableDefaultSort is set, one GroupMarker, for at most 12 entries.
            /// </summary>
            protected override void BuildColumns()
            {
                // PropertySortColumn is not among its own rules. The three ColumnSortStep types
                // are built with IsFileAttribute and IsSet true and IsRequired and IsNegated
                // false, by their four-argument constructors below.
                List<AppendResult> rules = new List<AppendResult>(new AppendResult[] {
                    new EntryIdSort<ItemType>(false, false, false, false), 
                    new DescendingSortColumn<ItemType>(false, false, false, false), 
                    new ColumnSortStepTwo<ItemType>(false, false, false, false), 
                    new ColumnSortStepThree<ItemType>(true, true, false, false),
                    new ColumnSortStepFour<ItemType>(true, true, false, false),
                    new ColumnSortStepFive<ItemType>(true, true, false, false),
                    new ColumnSortStepSix<ItemType>(true, true, false, false)
                });
                // These four extra columns are added only after FileSystemSyncView reports
                // initialization, and they use three-argument constructors.
                if (FileSystemSyncView.IsInitialized)
                    rules.AddRange(new AppendResult[] {
                        new EntryCategoryRef<ItemType>(true, false, false), 
                        new FileSysTypeRef<ItemType>(true, false, false), 
                        new ExtensionSortColumn<ItemType>(true, false, false), 
                        new OptionalSortStepFour<ItemType>(true, false, false)
                    });
                // When this column allows default sorting, the flag is cleared on every rule and a
                // grouping column is added. When it does not, each rule keeps the flag its
                // constructor left and no GroupMarker is added.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in rules)
                    {
                        // This sets DisableDefaultSort to false on every rule, overriding anything
                        // a constructor set.
                        column.DisableDefaultSort = false;
                    }
                    // A null ColumnSource simply means no GroupMarker is added.
                    if (ColumnSource != null)
                        foreach (AppendResult existing in ColumnSource.Columns)
                        {
                            if (existing is GroupMarker)
                            {
                                // The existing instance from ColumnSource is reused, not copied,
                                // so Items and ColumnSource.Columns share it.
                                rules.Add(existing);
                                // The break keeps only the first GroupMarker, even if ColumnSource
                                // holds several.
                                break;
                            }
                        }
                }
                // Items is replaced with an array snapshot, so later changes to the rules list are
                // not seen.
                Items = rules.ToArray();
            }
        }
        /// <summary>
        /// A sort column on the nullable double member Score, chained to the next column through
        /// Successor.
        /// </summary>
        public class ColumnSortStepFour<ItemType> : AppendResult
        {
            /// <summary>
            /// Leaves IsFileAttribute, IsSet, IsRequired and IsNegated at their defaults;
            /// CreateEmpty uses this constructor.
            /// </summary>
            public ColumnSortStepFour()
            {
            }
            /// <summary>
            /// This form leaves IsRequired at its default.
            /// </summary>
            public ColumnSortStepFour( bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public ColumnSortStepFour( bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            /// <summary>
            /// Returns a fresh instance with default flags, without copying this column's flags or
            /// Successor.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                return new ColumnSortStepFour<ItemType>();
            }
            public override string Name
            {
                get { return "Score"; }
            }
            /// <summary>
            /// Property names the same member that the Append overloads read.
            /// </summary>
            public override string Property
            {
                get { return "Score"; }
            }
            /// <summary>
            /// Next always returns null and its setter discards the value; chaining goes through
            /// Successor instead.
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
            /// Applies this column's key first and then passes the sorted sequence to the
            /// Successor's ApplyToChain. Traced on a List: this column calls OrderBy on Score, the
            /// result is IOrderedEnumerable, and a ColumnSortStepFive successor then adds ThenBy on
            /// its member.
            /// </summary>
            public override void ApplyToChain<TElement>(ref IEnumerable<TElement> Enum, out bool handled)
            {

                AppendResult next;
                // The two-argument Append is used, so every column in the chain sorts in its
                // DefaultAscending direction.
                Append(ref Enum, out next, out handled);
                // Append returns this, so next.Successor is this column's own Successor. Recursion
                // stops at the first column without one. handled is overwritten at each step, so
                // it ends as the last column's value.
                if (next.Successor != null && handled)
                    next.Successor.ApplyToChain(ref Enum, out handled);
            }

            /// <summary>
            /// A null direction defers to DefaultAscending.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool handled)
            {
                Append(ref Enum, default(Nullable<bool>), out result, out handled);
            }
            /// <summary>
            /// Same building and branching as PropertySortColumn's Append, but the key is Score of
            /// type double?, so the casts need Score to be exactly double? on ItemType.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, Nullable<bool> ascending, out AppendResult result, out bool handled)
            {
                handled = true;
                result = this;

                // In LINQ to Objects, the default comparer puts a null Score before every value
                // when ascending and after every value when descending.
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                Expression<Func<TElement, Nullable<double>>> f;
                // The cached parameter is reused when present, so a cached member source stays
                // bound to it.
                ParameterExpression parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                // With no cached member source, the key is d.Score read from the element itself.
                if (SortContext.CachedMemberSource == null)
                    f = Expression.Lambda(Expression.PropertyOrField(parameter, "Score"), parameter) as Expression<Func<TElement, Nullable<double>>>;
                else
                    f = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "Score"), parameter) as Expression<Func<TElement, Nullable<double>>>;

                // The compiled delegate serves the IOrderedEnumerable and plain IEnumerable
                // branches.
                Func<TElement, Nullable<double>> keySelector = f.Compile();
                // ThenBy is chosen only when the query expression already ends in an ordering, as
                // explained for PropertySortColumn.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                    if (isAscending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(f);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(f);
                else if (Enum is IQueryable<TElement>)
                    if (isAscending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(f);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(f);
                else if (Enum is IOrderedEnumerable<TElement>)
                    if (isAscending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
                else
                    if (isAscending)
                        Enum = Enum.OrderBy(keySelector);
                    else
                        Enum = Enum.OrderByDescending(keySelector);

            }
            /// <summary>
            /// memberSource must be built on ParameterExpr, or Compile fails on an unbound
            /// variable.
            /// </summary>
            public override void Append<TElement>(ParameterExpression ParameterExpr, Expression memberSource, ref IEnumerable<TElement> Enum, Nullable<bool> ascending, out AppendResult result, out bool handled)
            {
                handled = true;
                result = this;

                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Later two-argument Append calls reuse this parameter, while the cached member
                // source stays as it was.
                SortContext.CachedParameter = ParameterExpr;
                // The cast needs ParameterExpr to be of type TElement and Score to be double?.
                Expression<Func<TElement, Nullable<double>>> f = Expression.Lambda(Expression.PropertyOrField(memberSource, "Score"), ParameterExpr) as Expression<Func<TElement, Nullable<double>>>;
                Func<TElement, Nullable<double>> keySelector = f.Compile();
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                    if (isAscending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(f);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(f);
                else if (Enum is IQueryable<TElement>)
                    if (isAscending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(f);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(f);
                else if (Enum is IOrderedEnumerable<TElement>)
                    if (isAscending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
                else
                    if (isAscending)
                        Enum = Enum.OrderBy(keySelector);
                    else
                        Enum = Enum.OrderByDescending(keySelector);

            }
            /// <summary>
            /// Builds Items without ColumnSortStepFour, giving six fixed entries, ten when
            /// FileSystemSyncView.IsInitialized, and eleven with a GroupMarker.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> rules = new List<AppendResult>(new AppendResult[] {
                    new EntryIdSort<ItemType>(false, false, false, false), 
                    new DescendingSortColumn<ItemType>(false, false, false, false), 
                    new ColumnSortStepTwo<ItemType>(false, false, false, false), 
                    new ColumnSortStepThree<ItemType>(true, true, false, false),
                    new ColumnSortStepFive<ItemType>(true, true, false, false),
                    new ColumnSortStepSix<ItemType>(true, true, false, false)
                });
                // The same four extras are added only once FileSystemSyncView is initialized.
                if (FileSystemSyncView.IsInitialized)
                    rules.AddRange(new AppendResult[] {
                        new EntryCategoryRef<ItemType>(true, false, false), 
                        new FileSysTypeRef<ItemType>(true, false, false), 
                        new ExtensionSortColumn<ItemType>(true, false, false), 
                        new OptionalSortStepFour<ItemType>(true, false, false)
                    });
                // When this column's DisableDefaultSort is set, the rules keep their constructor
                // flags and no GroupMarker is added.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in rules)
                    {
                        // This clears the flag on every rule, fixed and extra alike.
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult existing in ColumnSource.Columns)
                        {
                            // Only the first GroupMarker found in ColumnSource.Columns is
                            // appended.
                            if (existing is GroupMarker)
                            {
                                rules.Add(existing);
                                break;
                            }
                        }
                }
                // Items becomes a new array and is not merged with earlier contents.
                Items = rules.ToArray();
            }
        }
        /// <summary>
        /// A sort column whose display Name is TimeOfStay and whose key is the nullable long member
        /// _2055796050.
        /// </summary>
        public class ColumnSortStepFive<ItemType> : AppendResult
        {
            /// <summary>
            /// Used by CreateEmpty; all flags stay at their defaults.
            /// </summary>
            public ColumnSortStepFive()
            {
            }
            public ColumnSortStepFive( bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public ColumnSortStepFive( bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            public override AppendResult CreateEmpty()
            {
                return new ColumnSortStepFive<ItemType>();
            }
            /// <summary>
            /// Name is only the display text; the sort key comes from Property.
            /// </summary>
            public override string Name
            {
                get { return "TimeOfStay"; }
            }
            public override string Property
            {
                // This is the member name the Append overloads pass to PropertyOrField.
                get { return "_2055796050"; }
            }
            /// <summary>
            /// Next is fixed at null; ApplyToChain follows Successor instead.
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
            /// Applies _2055796050 as a key and then lets the successor add its key as a ThenBy,
            /// because the result of this step is already ordered.
            /// </summary>
            public override void ApplyToChain<TElement>(ref IEnumerable<TElement> Enum, out bool handled)
            {

                AppendResult next;
                Append(ref Enum, out next, out handled);
                if (next.Successor != null && handled)
                    next.Successor.ApplyToChain(ref Enum, out handled);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool handled)
            {
                Append(ref Enum, default(Nullable<bool>), out result, out handled);
            }
            /// <summary>
            /// The key is long?, so the casts need _2055796050 to be exactly long? and TElement to
            /// be ItemType.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, Nullable<bool> ascending, out AppendResult result, out bool handled)
            {
                handled = true;
                result = this;

                // For example, ascending null with DefaultAscending true sorts smallest first.
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                Expression<Func<TElement, Nullable<long>>> f;
                // The cached parameter keeps a cached member source bound; otherwise a fresh
                // parameter d of ItemType is made.
                ParameterExpression parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                if (SortContext.CachedMemberSource == null)
                    f = Expression.Lambda(Expression.PropertyOrField(parameter, "_2055796050"), parameter) as Expression<Func<TElement, Nullable<long>>>;
                else
                    f = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_2055796050"), parameter) as Expression<Func<TElement, Nullable<long>>>;

                // The queryable branches use f, and the in-memory branches use this delegate.
                Func<TElement, Nullable<long>> keySelector = f.Compile();
                // Same OrderBy versus ThenBy rule as the other columns: ThenBy only once an
                // ordering exists.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                    if (isAscending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(f);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(f);
                else if (Enum is IQueryable<TElement>)
                    if (isAscending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(f);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(f);
                else if (Enum is IOrderedEnumerable<TElement>)
                    if (isAscending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
                else
                    if (isAscending)
                        Enum = Enum.OrderBy(keySelector);
                    else
                        Enum = Enum.OrderByDescending(keySelector);

            }
            /// <summary>
            /// The caller's ParameterExpr becomes the lambda's parameter, so memberSource has to be
            /// built on it.
            /// </summary>
            public override void Append<TElement>(ParameterExpression ParameterExpr, Expression memberSource, ref IEnumerable<TElement> Enum, Nullable<bool> ascending, out AppendResult result, out bool handled)
            {
                handled = true;
                result = this;

                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Later two-argument Append calls pick this parameter up from SortContext.
                SortContext.CachedParameter = ParameterExpr;
                Expression<Func<TElement, Nullable<long>>> f = Expression.Lambda(Expression.PropertyOrField(memberSource, "_2055796050"), ParameterExpr) as Expression<Func<TElement, Nullable<long>>>;
                Func<TElement, Nullable<long>> keySelector = f.Compile();
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                    if (isAscending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(f);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(f);
                else if (Enum is IQueryable<TElement>)
                    if (isAscending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(f);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(f);
                else if (Enum is IOrderedEnumerable<TElement>)
                    if (isAscending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
                else
                    if (isAscending)
                        Enum = Enum.OrderBy(keySelector);
                    else
                        Enum = Enum.OrderByDescending(keySelector);

            }
            /// <summary>
            /// Builds Items without ColumnSortStepFive: six fixed entries, plus four when
            /// FileSystemSyncView.IsInitialized, plus one GroupMarker unless DisableDefaultSort is
            /// set.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> rules = new List<AppendResult>(new AppendResult[] {
                    new EntryIdSort<ItemType>(false, false, false, false), 
                    new DescendingSortColumn<ItemType>(false, false, false, false), 
                    new ColumnSortStepTwo<ItemType>(false, false, false, false), 
                    new ColumnSortStepThree<ItemType>(true, true, false, false),
                    new ColumnSortStepFour<ItemType>(true, true, false, false),
                    new ColumnSortStepSix<ItemType>(true, true, false, false)
                });
                // The extras depend only on FileSystemSyncView's state at the time of this call.
                if (FileSystemSyncView.IsInitialized)
                    rules.AddRange(new AppendResult[] {
                        new EntryCategoryRef<ItemType>(true, false, false), 
                        new FileSysTypeRef<ItemType>(true, false, false), 
                        new ExtensionSortColumn<ItemType>(true, false, false), 
                        new OptionalSortStepFour<ItemType>(true, false, false)
                    });
                // When this column's DisableDefaultSort is set, this block is skipped entirely.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in rules)
                    {
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult existing in ColumnSource.Columns)
                        {
                            // The first GroupMarker ends the search.
                            if (existing is GroupMarker)
                            {
                                rules.Add(existing);
                                break;
                            }
                        }
                }
                // The result replaces Items wholesale.
                Items = rules.ToArray();
            }
        }
        public partial class ColumnSortStepSix<ItemType> : AppendResult
        {
            /// <summary>
            /// Leaves all flags at their defaults, as CreateEmpty requires.
            /// </summary>
            public ColumnSortStepSix()
            {
            }
            public ColumnSortStepSix( bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            /// <summary>
            /// This form sets all four flags, including IsRequired.
            /// </summary>
            public ColumnSortStepSix( bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            public override AppendResult CreateEmpty()
            {
                return new ColumnSortStepSix<ItemType>();
            }
            /// <summary>
            /// Name is TotalBytes, while the key member is _1368088964.
            /// </summary>
            public override string Name
            {
                get { return "TotalBytes"; }
            }
            public override string Property
            {
                get { return "_1368088964"; }
            }
            /// <summary>
            /// Next always returns null and its setter discards the value.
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
            /// Sorts by _1368088964 first and then hands the sequence to Successor, which continues
            /// the chain.
            /// </summary>
            public override void ApplyToChain<TElement>(ref IEnumerable<TElement> Enum, out bool handled)
            {

                AppendResult next;
                Append(ref Enum, out next, out handled);
                // Only a handled step continues to the successor, and Append here always reports
                // handled.
                if (next.Successor != null && handled)
                    next.Successor.ApplyToChain(ref Enum, out handled);
            }

            /// <summary>
            /// Forwards with a null direction so DefaultAscending applies.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool handled)
            {
                Append(ref Enum, default(Nullable<bool>), out result, out handled);
            }
            /// <summary>
            /// The key is _1368088964 of type long?, read off SortContext's cached member source
            /// when one exists, else directly off the element.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, Nullable<bool> ascending, out AppendResult result, out bool handled)
            {
                handled = true;
                result = this;

                // A direction given by the caller overrides DefaultAscending.
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                Expression<Func<TElement, Nullable<long>>> f;
                // The cached parameter is reused when present; otherwise a parameter d of ItemType
                // is made.
                ParameterExpression parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                if (SortContext.CachedMemberSource == null)
                    f = Expression.Lambda(Expression.PropertyOrField(parameter, "_1368088964"), parameter) as Expression<Func<TElement, Nullable<long>>>;
                else
                    f = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_1368088964"), parameter) as Expression<Func<TElement, Nullable<long>>>;

                // The IOrderedEnumerable and plain-sequence branches use this compiled delegate,
                // and the queryable branches use f.
                Func<TElement, Nullable<long>> keySelector = f.Compile();
                // As in the other columns, an existing ordering is extended with ThenBy and
                // anything else starts one with OrderBy.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                    if (isAscending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(f);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(f);
                else if (Enum is IQueryable<TElement>)
                    if (isAscending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(f);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(f);
                else if (Enum is IOrderedEnumerable<TElement>)
                    if (isAscending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
                else
                    if (isAscending)
                        Enum = Enum.OrderBy(keySelector);
                    else
                        Enum = Enum.OrderByDescending(keySelector);

            }
        }
    }
}
