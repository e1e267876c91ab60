/*
 * Orders a sequence of file-list items by one nullable-bool member per rule, and builds the list
 * of column rules that a chain can use. Each Append overload builds a lambda that reads a fixed
 * member from the item. It compiles that lambda. It then applies OrderBy or ThenBy, on IQueryable
 * or IEnumerable, depending on whether the incoming sequence is already ordered. The rules share
 * SortContext: the overload that takes an explicit ParameterExpression stores it in
 * SortContext.CachedParameter, and the shorter overloads reuse that parameter and any cached
 * member source. ContinueSort runs a rule's Append and then hands the reordered sequence to
 * NextInChain while proceed stays true. BuildColumns fills Items with a fixed set of rules, plus
 * optional extras chosen by global and instance state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView10
    {

        #region Sort Column Rules

        public partial class ColumnSortChain<ItemType>
        {
            #region Append Function Methods

            /// <summary>
            /// Sorts Enum in place by the member named "_258222084", using the expression state
            /// already held in SortContext rather than a parameter passed by the caller; result is
            /// always this rule and proceed is always true.
            /// </summary>
            public override void Append<T>(ref IEnumerable<T> Enum, Nullable<bool> sortAscending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                // A null sortAscending falls back to DefaultAscending, while an explicit value
                // wins: false gives a descending sort even when DefaultAscending is true.
                bool ascending = (sortAscending != null) ? sortAscending.Value : DefaultAscending;
                ParameterExpression parameter;
                // Reusing the cached parameter matters because a lambda body may only refer to the
                // ParameterExpression instance in its own parameter list; a fresh "d" parameter is
                // made only when nothing is cached yet.
                if (SortContext.CachedParameter == null)
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                else
                    parameter = SortContext.CachedParameter;
                Expression<Func<T, System.Nullable<bool>>> keySelector;
                // When a cached member source exists, the member is read from it instead of from
                // the item itself; that source must be rooted in the same parameter chosen above,
                // or Compile fails with an undefined-variable error.
                if (SortContext.CachedMemberSource == null)
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "_258222084"), parameter) as Expression<Func<T, System.Nullable<bool>>>;
                else
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_258222084"), parameter) as Expression<Func<T, System.Nullable<bool>>>;
                // The `as` cast above yields null unless T is ItemType and the member is bool?, so
                // Compile then throws a NullReferenceException; callers must keep those types in
                // line.
                Func<T, System.Nullable<bool>> compiledSelector = keySelector.Compile();
                // Checking the expression's type and not just the interface tells a truly ordered
                // query apart from a plain queryable that happens to implement IOrderedQueryable;
                // ThenBy is only valid after an earlier OrderBy.
                if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                {
                    // ThenBy keeps the earlier keys primary and breaks ties with this key; with
                    // the default comparer, ascending puts null first, then false, then true, and
                    // descending reverses that.
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<T>)
                {
                    // Unordered query: this key becomes the primary sort, and the expression tree
                    // is passed so a query provider can translate it.
                    if (ascending)
                        Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<T>)
                {
                    // Already-ordered in-memory sequence: the compiled delegate is used, because
                    // LINQ to Objects takes a Func rather than an expression.
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledSelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
                }
                else
                {
                    // Any other sequence starts a new ordering here, replacing no previous keys.
                    if (ascending)
                        Enum = Enum.OrderBy(compiledSelector);
                    else
                        Enum = Enum.OrderByDescending(compiledSelector);
                }
            }

            /// <summary>
            /// Variant of Append that takes the parameter and member source from the caller; it
            /// records the parameter so later calls of the shorter overload build lambdas over the
            /// same instance.
            /// </summary>
            public override void Append<T>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<T> Enum, Nullable<bool> sortAscending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                bool ascending = (sortAscending != null) ? sortAscending.Value : DefaultAscending;
                // Only the parameter is cached here; SortContext.CachedMemberSource is left as it
                // was.
                SortContext.CachedParameter = parameter;
                // memberSource must be built on the given parameter, and the member must be a
                // bool? on it; otherwise the cast or Compile fails as in the shorter overload.
                Expression<Func<T, System.Nullable<bool>>> keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "_258222084"), parameter) as Expression<Func<T, System.Nullable<bool>>>;
                Func<T, System.Nullable<bool>> compiledSelector = keySelector.Compile();
                // Same four-way dispatch as the shorter overload: an ordered query gets ThenBy,
                // any other query gets OrderBy, an ordered enumerable gets ThenBy with the
                // delegate, and anything else gets OrderBy with the delegate.
                if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<T>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<T>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledSelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(compiledSelector);
                    else
                        Enum = Enum.OrderByDescending(compiledSelector);
                }
            }

            #endregion

            /// <summary>
            /// Rebuilds Items from scratch on each call, so changes to the flags or ColumnSource
            /// made after a call take effect only on the next rebuild.
            /// </summary>
            protected override void BuildColumns()
            {
                // Sixteen rules, each given four flags; the array keeps this order, and the
                // optional entries below are appended after them.
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[]
                {
                    new BasicFilter<ItemType>(false, false, false, false),
                    new DateSort<ItemType>(false, false, false, true),
                    new HiddenFilter<ItemType>(false, false, false, true),
                    new FolderFilter<ItemType>(true, false, false, true),
                    new ExtensionSort<ItemType>(true, true, true, false),
                    new ArchiveFilter2<ItemType>(true, false, false, false),
                    new CreateTimeSort<ItemType>(true, true, false, true),
                    new FileExistsFilter<ItemType>(false, false, true, false),
                    new CreatedSort<ItemType>(false, false, true, false),
                    new AccessedSort<ItemType>(false, false, false, false),
                    new AttributeSort<ItemType>(true, true, true, false),
                    new EncryptedSort<ItemType>(true, true, true, false),
                    new DateSortRule<ItemType>(true, true, false, false),
                    new CompressedFilter<ItemType>(true, true, false, false),
                    new ChecksumSort<ItemType>(true, true, false, false),
                    new LastWriteRule<ItemType>(true, true, false, true)
                });
                // ArchiveSort is added only while FileSystemSyncView reports it is initialized,
                // which gives seventeen entries instead of sixteen.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] { new ArchiveSort<ItemType>(false, false, false) });
                // When the chain's own DisableDefaultSort is set, this block is skipped entirely,
                // so each new rule keeps whatever default it was created with and no group marker
                // is added.
                if (!DisableDefaultSort)
                {
                    // Clears DisableDefaultSort on every rule built above, including ArchiveSort
                    // when it was added.
                    foreach (AppendResult column in columns)
                        column.DisableDefaultSort = false;
                    // With no ColumnSource, no group marker can be appended.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            // Only the first GroupMarker found is appended; the break stops the
                            // scan, so later markers in ColumnSource are ignored.
                            if (candidate is GroupMarker)
                            {
                                columns.Add(candidate);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced with a new array, so callers that held the previous array keep
                // its old contents.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Sort rule for the member named "_1349288798", reported under the name "IsSystem"; it
        /// follows the same Append pattern as the chain above.
        /// </summary>
        public class SystemFlagColumn<ItemType> : AppendResult
        {

            public SystemFlagColumn()
            {
            }

            /// <summary>
            /// Three-flag form; IsRequired is left at its default value.
            /// </summary>
            public SystemFlagColumn(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Four-flag form in the order isFileAttribute, isSet, isRequired, isNegated, which is
            /// the order the rule lists in BuildColumns pass.
            /// </summary>
            public SystemFlagColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a new rule built with the parameterless constructor, so none of this
            /// instance's flags are carried over.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new SystemFlagColumn<ItemType>();
            }

            #region Properties

            public override string Name
            {
                get { return "IsSystem"; }
            }

            /// <summary>
            /// Holds the same member string that Append uses literally, so a rename must change
            /// both places.
            /// </summary>
            public override string Property
            {
                get { return "_1349288798"; }
            }

            /// <summary>
            /// Always reads null and discards assignments; chaining in ContinueSort goes through
            /// NextInChain instead.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return (null);
                }
                set
                {
                }
            }

            #endregion Properties
            #region Inherited Methods

            /// <summary>
            /// Sorts by this rule's key, then passes the same ref sequence down the chain; each
            /// link adds its ordering on top of the ones before it.
            /// </summary>
            public override void ContinueSort<T>(ref IEnumerable<T> Enum, out Boolean proceed)
            {
                AppendResult result;
                Append<T>(ref Enum, out result, out proceed);
                // Recursion stops at the first link with no NextInChain or when a link sets
                // proceed to false.
                if (result.NextInChain != null && proceed)
                    result.NextInChain.ContinueSort(ref Enum, out proceed);
            }
            #endregion Inherited Methods

            #region Append Function Methods

            /// <summary>
            /// Passes null for the direction, so DefaultAscending decides.
            /// </summary>
            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool proceed)
            {
                Append<T>(ref Enum, null, out result, out proceed);
            }

            /// <summary>
            /// Same algorithm as the chain's Append, reading "_1349288798" instead; the parameter
            /// and member source come from SortContext.
            /// </summary>
            public override void Append<T>(ref IEnumerable<T> Enum, Nullable<bool> sortAscending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                bool ascending = (sortAscending != null) ? sortAscending.Value : DefaultAscending;
                ParameterExpression parameter;
                // A new "d" parameter is made only when SortContext holds none; otherwise the
                // shared one is reused so the lambda's body and parameter list agree.
                if (SortContext.CachedParameter == null)
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                else
                    parameter = SortContext.CachedParameter;
                Expression<Func<T, System.Nullable<bool>>> keySelector;
                // Without a cached member source, the member is read straight off the item
                // parameter.
                if (SortContext.CachedMemberSource == null)
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "_1349288798"), parameter) as Expression<Func<T, System.Nullable<bool>>>;
                else
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_1349288798"), parameter) as Expression<Func<T, System.Nullable<bool>>>;
                Func<T, System.Nullable<bool>> compiledSelector = keySelector.Compile();
                // An ordered query takes ThenBy with the expression tree; a plain query takes
                // OrderBy; in-memory sequences use the compiled delegate.
                if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<T>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<T>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledSelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(compiledSelector);
                    else
                        Enum = Enum.OrderByDescending(compiledSelector);
                }
            }

            /// <summary>
            /// Records the caller's parameter in SortContext before building the lambda, so later
            /// shorter-overload calls build on the same instance.
            /// </summary>
            public override void Append<T>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<T> Enum, Nullable<bool> sortAscending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                bool ascending = (sortAscending != null) ? sortAscending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                // memberSource must be rooted in the given parameter and expose a bool? member by
                // this name, or the cast yields null and Compile throws.
                Expression<Func<T, System.Nullable<bool>>> keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "_1349288798"), parameter) as Expression<Func<T, System.Nullable<bool>>>;
                Func<T, System.Nullable<bool>> compiledSelector = keySelector.Compile();
                if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<T>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<T>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledSelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(compiledSelector);
                    else
                        Enum = Enum.OrderByDescending(compiledSelector);
                }
            }
            #endregion

            /// <summary>
            /// Builds the same sixteen base rules as the chain, plus optional ArchiveSort and group
            /// marker, and replaces Items with the result.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[]
                {
                    new BasicFilter<ItemType>(false, false, false, false),
                    new DateSort<ItemType>(false, false, false, true),
                    new HiddenFilter<ItemType>(false, false, false, true),
                    new FolderFilter<ItemType>(true, false, false, true),
                    new ExtensionSort<ItemType>(true, true, true, false),
                    new ArchiveFilter2<ItemType>(true, false, false, false),
                    new CreateTimeSort<ItemType>(true, true, false, true),
                    new FileExistsFilter<ItemType>(false, false, true, false),
                    new CreatedSort<ItemType>(false, false, true, false),
                    new AccessedSort<ItemType>(false, false, false, false),
                    new AttributeSort<ItemType>(true, true, true, false),
                    new EncryptedSort<ItemType>(true, true, true, false),
                    new DateSortRule<ItemType>(true, true, false, false),
                    new CompressedFilter<ItemType>(true, true, false, false),
                    new ChecksumSort<ItemType>(true, true, false, false),
                    new LastWriteRule<ItemType>(true, true, false, true)
                });
                // The optional ArchiveSort is added only when FileSystemSyncView.IsInitialized is
                // true.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] { new ArchiveSort<ItemType>(false, false, false) });
                // Skipped when DisableDefaultSort is set, leaving the rules' own defaults
                // untouched.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                        column.DisableDefaultSort = false;
                    // Scans ColumnSource.Columns for a GroupMarker and appends the first one only.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            if (candidate is GroupMarker)
                            {
                                columns.Add(candidate);
                                break;
                            }
                        }
                    }
                }
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Sort rule for the member named "_1614066864", shown as "IsTemporary"; its Append
        /// overloads follow the same pattern as the other rules here.
        /// </summary>
        public class TemporaryFlagColumn<ItemType> : AppendResult
        {

            public TemporaryFlagColumn()
            {
            }

            /// <summary>
            /// IsRequired keeps its default in this form.
            /// </summary>
            public TemporaryFlagColumn(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Sets all four flags in the same order that the BuildColumns lists use.
            /// </summary>
            public TemporaryFlagColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// The fresh instance has default flags, not copies of this one's.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new TemporaryFlagColumn<ItemType>();
            }

            #region Properties

            public override string Name
            {
                get { return "IsTemporary"; }
            }

            /// <summary>
            /// Keep in step with the literal member name in both Append overloads below.
            /// </summary>
            public override string Property
            {
                get { return "_1614066864"; }
            }

            /// <summary>
            /// Always null, and the setter ignores its value; the chain is followed through
            /// NextInChain.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return (null);
                }
                set
                {
                }
            }

            #endregion Properties
            #region Inherited Methods

            /// <summary>
            /// Applies this key, then continues down NextInChain while proceed is true.
            /// </summary>
            public override void ContinueSort<T>(ref IEnumerable<T> Enum, out Boolean proceed)
            {
                AppendResult result;
                Append<T>(ref Enum, out result, out proceed);
                if (result.NextInChain != null && proceed)
                    result.NextInChain.ContinueSort(ref Enum, out proceed);
            }
            #endregion Inherited Methods

            #region Append Function Methods

            /// <summary>
            /// A null direction means DefaultAscending is used.
            /// </summary>
            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool proceed)
            {
                Append<T>(ref Enum, null, out result, out proceed);
            }

            /// <summary>
            /// Builds the key selector from SortContext's cached parameter or member source,
            /// compiles it, and orders Enum by it.
            /// </summary>
            public override void Append<T>(ref IEnumerable<T> Enum, Nullable<bool> sortAscending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                bool ascending = (sortAscending != null) ? sortAscending.Value : DefaultAscending;
                ParameterExpression parameter;
                if (SortContext.CachedParameter == null)
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                else
                    parameter = SortContext.CachedParameter;
                Expression<Func<T, System.Nullable<bool>>> keySelector;
                // The cached member source, when set, replaces the bare parameter as the object
                // whose "_1614066864" member is read.
                if (SortContext.CachedMemberSource == null)
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "_1614066864"), parameter) as Expression<Func<T, System.Nullable<bool>>>;
                else
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_1614066864"), parameter) as Expression<Func<T, System.Nullable<bool>>>;
                Func<T, System.Nullable<bool>> compiledSelector = keySelector.Compile();
                // The expression-type test separates a query that was already ordered, where
                // ThenBy keeps the earlier keys, from one that was not.
                if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<T>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<T>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledSelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(compiledSelector);
                    else
                        Enum = Enum.OrderByDescending(compiledSelector);
                }
            }

            /// <summary>
            /// Caller-supplied parameter and member source; the parameter is cached so the next
            /// chained rule can reuse it.
            /// </summary>
            public override void Append<T>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<T> Enum, Nullable<bool> sortAscending, out AppendResult result, out bool proceed)
            {
                proceed = true;
                result = this;
                bool ascending = (sortAscending != null) ? sortAscending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                // The cast is null unless T matches the lambda's parameter type and the member is
                // bool?.
                Expression<Func<T, System.Nullable<bool>>> keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "_1614066864"), parameter) as Expression<Func<T, System.Nullable<bool>>>;
                Func<T, System.Nullable<bool>> compiledSelector = keySelector.Compile();
                if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<T>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<T>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledSelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(compiledSelector);
                    else
                        Enum = Enum.OrderByDescending(compiledSelector);
                }
            }
            #endregion

            /// <summary>
            /// Rebuilds Items each call; the presence of ArchiveSort and a GroupMarker depends on
            /// state at the time of the call.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[]
                {
                    new BasicFilter<ItemType>(false, false, false, false),
                    new DateSort<ItemType>(false, false, false, true),
                    new HiddenFilter<ItemType>(false, false, false, true),
                    new FolderFilter<ItemType>(true, false, false, true),
                    new ExtensionSort<ItemType>(true, true, true, false),
                    new ArchiveFilter2<ItemType>(true, false, false, false),
                    new CreateTimeSort<ItemType>(true, true, false, true),
                    new FileExistsFilter<ItemType>(false, false, true, false),
                    new CreatedSort<ItemType>(false, false, true, false),
                    new AccessedSort<ItemType>(false, false, false, false),
                    new AttributeSort<ItemType>(true, true, true, false),
                    new EncryptedSort<ItemType>(true, true, true, false),
                    new DateSortRule<ItemType>(true, true, false, false),
                    new CompressedFilter<ItemType>(true, true, false, false),
                    new ChecksumSort<ItemType>(true, true, false, false),
                    new LastWriteRule<ItemType>(true, true, false, true)
                });
                // ArchiveSort gets only three flags, unlike the four-flag rules above.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] { new ArchiveSort<ItemType>(false, false, false) });
                // With DisableDefaultSort false, every listed rule is switched back on, and the
                // first group marker from ColumnSource, if any, is appended.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                        column.DisableDefaultSort = false;
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            if (candidate is GroupMarker)
                            {
                                columns.Add(candidate);
                                break;
                            }
                        }
                    }
                }
                Items = columns.ToArray();
            }
        }

        public partial class DateSortRule<ItemType> : AppendResult
        {


            /// <summary>
            /// Leaves every flag at its default; CreateInstance uses this form.
            /// </summary>
            public DateSortRule()
            {
            }


            public DateSortRule(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Flags are taken in the order isFileAttribute, isSet, isRequired, isNegated.
            /// </summary>
            public DateSortRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }


            /// <summary>
            /// The returned rule has default flags, not a copy of this one's.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new DateSortRule<ItemType>();
            }

            #region Properties

            public override string Name
            {
                get { return "LastAccess"; }
            }

            /// <summary>
            /// Shown under the name "LastAccess"; the member string here is the key name this rule
            /// exposes.
            /// </summary>
            public override string Property
            {

                get { return "__2089201813"; }
            }

            /// <summary>
            /// Always reads null and ignores writes; links between rules go through NextInChain.
            /// </summary>
            public override AppendResult Next
            {
                get 
                {
                    return (null);
                }
                set
                {
                }
            }

            #endregion Properties
            #region Inherited Methods



            /// <summary>
            /// Applies this rule through the two-out-parameter Append, then recurses into
            /// NextInChain until a link reports proceed false or the chain ends.
            /// </summary>
            public override void ContinueSort<T>(ref IEnumerable<T> Enum, out Boolean proceed)
            {

                AppendResult result;
                Append<T>(ref Enum, out result, out proceed);
                if (result.NextInChain != null && proceed)
                    result.NextInChain.ContinueSort(ref Enum, out proceed);
            }
            #endregion Inherited Methods

            #region Append Function Methods

            /// <summary>
            /// Passes null for sortAscending, leaving the direction to the overload that takes a
            /// nullable direction.
            /// </summary>
            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool proceed)
            {
                Append<T>(ref Enum, null, out result, out proceed);
            }

            #endregion



        }



        #endregion
    }
}
