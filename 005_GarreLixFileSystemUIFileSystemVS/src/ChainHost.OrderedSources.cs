/*
 * Builds LINQ sort and filter pipelines over file records, and works for both IQueryable sources
 * and in-memory sequences. IQueryable sources get expression trees that a provider can translate;
 * in-memory sequences get compiled delegates. Each sort rule appends one key to a sequence passed
 * by reference, using OrderBy for the first key and ThenBy once the sequence is already ordered,
 * and AppendAndChain follows a rule's NextStep so several rules stack into one multi-key ordering.
 * The column sources build their result in Enumerate: they take Source, add the ordering stages,
 * then build a filter with BuildFilter and AND it with any existing FilterExpression. Every stage
 * reports through an out success flag, and Enumerate returns null as soon as one stage fails,
 * while SortContext and the parameter field carry ParameterExpression objects between calls so
 * separately built lambdas share one parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using GarreLix.FileSystem.Data;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    ///     Database Ordering Extensions
    /// </summary>
    public partial class ChainHost : DependencyObject, IPagedDocument
    {
        #region Typed Ordering Support Classes
        #region Queryable Src
        /// <summary>
        /// Sort rule whose key is the Name2 member of each element; BuildRules also fills Items
        /// with the rule list this rule offers.
        /// </summary>
        public class ApplicationIdSortRule<TItem> : AppendResult
        {
            public ApplicationIdSortRule()
            {

            }
            /// <summary>
            /// Leaves IsRequired at its default value; the four-argument overload below sets it as
            /// well.
            /// </summary>
            public ApplicationIdSortRule(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            public ApplicationIdSortRule
            (
                bool isFileAttribute,
                bool isSet,
                bool isRequired,
                bool isNegated
            )
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            /// <summary>
            /// Returns a fresh, default-constructed rule of the same closed type, so the flag
            /// values of this instance are not carried over.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new ChainHost.ApplicationIdSortRule<TItem>();
            }
            public override string Name
            {
                get { return "ApplicationID"; }
            }

            /// <summary>
            /// The Append overloads name Name2 directly instead of reading this property, so a
            /// change to the key member has to be made in both places.
            /// </summary>
            public override string Property
            {
                get { return "Name2"; }
            }

            /// <summary>
            /// Always reads as null and ignores assignment, so chaining from this rule goes through
            /// NextStep on the result of Append instead.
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
            /// Appends this rule's key, then recurses into the result's NextStep while each step
            /// succeeds; the first failure ends the chain and stays in success. Since Append
            /// returns this, the chain followed is this rule's own NextStep.
            /// </summary>
            public override void AppendAndChain<TElement>(ref IEnumerable<TElement> Enum, out bool success)
            {
                AppendResult result;
                this.Append(ref Enum, out result, out success);
                if (result.NextStep != null && success)
                {
                    result.NextStep.AppendAndChain(ref Enum, out success);
                }
            }

            public override void Append<TElement>
            (
                ref IEnumerable<TElement> Enum,
                out AppendResult result,
                out bool success
            )
            {
                // A null direction makes the overload below use DefaultAscending.
                this.Append(ref Enum, null, out result, out success);
            }

            public override void Append<TElement>
            (
                ref IEnumerable<TElement> Enum,
                Nullable<bool> ascending,
                out AppendResult result,
                out bool success
            )
            {
                success = true;
                result = this;
                // A null ascending falls back to DefaultAscending; for example, ascending = false
                // sorts descending even when DefaultAscending is true.
                bool isAscending = (ascending == null) ? this.DefaultAscending : ascending.Value;
                System.Linq.Expressions.Expression<Func<TElement, string>> keyExpression;
                // Reuses the parameter stored in SortContext by the explicit-parameter overload,
                // so this key lambda binds the same ParameterExpression as lambdas built earlier;
                // without one, a fresh TItem parameter named d is made.
                System.Linq.Expressions.ParameterExpression parameter = 
                    (SortContext.CachedParameter == null) 
                        ? System.Linq.Expressions.Expression.Parameter(typeof(TItem), "d") 
                        : SortContext.CachedParameter;
                // With no cached member source the key is d.Name2; with one, Name2 is read from
                // that expression while the lambda still binds the same parameter.
                if (SortContext.CachedMemberSource == null)
                {
                    // The untyped Lambda has the delegate type Func<TItem, string> when Name2 is a
                    // string, so the as-cast only yields a lambda when TItem and TElement are the
                    // same type.
                    keyExpression = System.Linq.Expressions.Expression.Lambda
                        (
                            System.Linq.Expressions.Expression.PropertyOrField(
                                parameter,
                                "Name2"),
                            new System.Linq.Expressions.ParameterExpression[1] { parameter })
                        as System.Linq.Expressions.Expression<Func<TElement, string>>;
                }
                else
                {
                    keyExpression = System.Linq.Expressions.Expression.Lambda
                        (
                            System.Linq.Expressions.Expression.PropertyOrField(
                                SortContext.CachedMemberSource, 
                                "Name2"),
                            new System.Linq.Expressions.ParameterExpression[1] { parameter })
                        as System.Linq.Expressions.Expression<Func<TElement, string>>;
                }
                // The compiled delegate serves only the in-memory branches; the queryable branches
                // pass the expression tree so the provider can translate it.
                Func<TElement, string> keySelector = keyExpression.Compile();
                // Many queryables implement IOrderedQueryable whether sorted or not, so the static
                // type of the expression is checked too; it is IOrderedQueryable only right after
                // an ordering call. Example: source.OrderBy(x => x.Label) gets ThenBy(d =>
                // d.Name2), making Name2 the second key, but OrderBy followed by Where gets a
                // fresh OrderBy and Name2 becomes the only key.
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                {
                    if (isAscending)
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression);
                    else Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (isAscending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keyExpression);
                    else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keyExpression);
                }
                else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
                {
                    // In-memory sequences produced by OrderBy or ThenBy keep their earlier keys
                    // and gain Name2 as a further key.
                    if (isAscending)
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector);
                    else Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
                }
                else
                {
                    // Any other sequence starts a new ordering on Name2.
                    if (isAscending)
                        Enum = Enum.OrderBy(keySelector);
                    else Enum = Enum.OrderByDescending(keySelector);
                }
            }

            /// <summary>
            /// Same dispatch as the overload above, but the caller supplies both the lambda
            /// parameter and the expression that Name2 is read from.
            /// </summary>
            public override void Append<TElement>
            (
                System.Linq.Expressions.ParameterExpression parameter,
                System.Linq.Expressions.Expression memberSource,
                ref IEnumerable<TElement> Enum,
                Nullable<bool> ascending,
                out AppendResult result,
                out bool success
            )
            {
                success = true;
                result = this;
                bool isAscending = (ascending == null) ? this.DefaultAscending : ascending.Value;
                // Stores the parameter in SortContext so later calls of the overload without one
                // build over the same ParameterExpression; CachedMemberSource is left unchanged
                // here.
                SortContext.CachedParameter = parameter;
                System.Linq.Expressions.Expression<Func<TElement, string>> keyExpression;
                keyExpression = System.Linq.Expressions.Expression.Lambda
                    (
                        System.Linq.Expressions.Expression.PropertyOrField(memberSource, "Name2"),
                        new System.Linq.Expressions.ParameterExpression[1] { parameter })
                    as System.Linq.Expressions.Expression<Func<TElement, string>>;
                Func<TElement, string> keySelector = keyExpression.Compile();
                // Branch choice matches the overload above: ThenBy for an ordered query or ordered
                // sequence, OrderBy for anything else.
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                {
                    if (isAscending)
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression);
                    else Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (isAscending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keyExpression);
                    else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keyExpression);
                }
                else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
                {
                    if (isAscending)
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector);
                    else Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
                }
                else
                {
                    if (isAscending)
                        Enum = Enum.OrderBy(keySelector);
                    else Enum = Enum.OrderByDescending(keySelector);
                }
            }

            /// <summary>
            /// Builds Items in a fixed order: four rules always, two more when FileSystemSyncView
            /// is initialized, and at most one GroupMarker column when default sorting is enabled,
            /// giving four to seven entries.
            /// </summary>
            protected override void BuildRules()
            {
                List<AppendResult> rules =
                    new List<AppendResult>()
                    {
                        new ChainHost.FileIdSortRule<TItem>(false,false,false,false),
                        new ChainHost.AssocWeightSortStep<TItem>(true,true,false,false),
                        new ChainHost.CmdLineParametersSortStep<TItem>(true,false,false,false),
                        new ChainHost.ChainNodeBuilder<TItem>(true,true,true,false)
                    };
                // These extra rules join only once FileSystemSyncView reports it is initialized,
                // and they follow the four base rules.
                if (FileSystemSyncView.IsInitialized)
                {
                    rules.AddRange(new AppendResult[]
                    {
                        new ChainHost.ApplicationRefNode<TItem>(false,false,false),
                        new ChainHost.ColumnRuleFieldListAlt<TItem>(false,false,false)
                    });
                }
                // When default sorting is enabled on this rule, each built rule is explicitly
                // enabled too, so the setting passes down to them.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult rule in rules)
                    {
                        AppendResult current = rule;
                        current.DisableDefaultSort = false;
                    }
                    // Only the first GroupMarker found in ColumnSource.Columns is added, at the
                    // end of the list; a null ColumnSource or no marker adds nothing.
                    if (this.ColumnSource != null)
                    {
                        foreach (AppendResult column in this.ColumnSource.Columns)
                        {
                            AppendResult candidate = column;
                            if (candidate is GroupMarker)
                            {
                                rules.Add(candidate); break;
                            }
                        }
                    }
                }
                // Items is replaced on every call rather than appended to.
                this.Items = rules.ToArray();
            }
        }
        public partial class FileIdSortRule<ItemType> : AppendResult
        {
            public FileIdSortRule()
            {

            }
            /// <summary>
            /// Leaves IsRequired at its default value; the four-argument overload below sets it as
            /// well.
            /// </summary>
            public FileIdSortRule(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            public FileIdSortRule
            (
                bool isFileAttribute,
                bool isSet,
                bool isRequired,
                bool isNegated
            )
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            /// <summary>
            /// Returns a fresh, default-constructed rule, so this instance's flag values are not
            /// copied.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new ChainHost.FileIdSortRule<ItemType>();
            }
            public override string Name
            {
                get { return "FileID"; }
            }

            /// <summary>
            /// Label is the member name this rule reports for its key.
            /// </summary>
            public override string Property
            {
                get { return "Label"; }
            }

            /// <summary>
            /// Always reads as null and ignores assignment; chaining uses NextStep on the Append
            /// result instead.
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
            /// Appends this rule's key, then follows the result's NextStep only while each step
            /// reports success.
            /// </summary>
            public override void AppendAndChain<TElement>(ref IEnumerable<TElement> Enum, out bool success)
            {
                AppendResult result;
                this.Append(ref Enum, out result, out success);
                if (result.NextStep != null && success)
                {
                    result.NextStep.AppendAndChain(ref Enum, out success);
                }
            }

            public override void Append<TElement>
            (
                ref IEnumerable<TElement> Enum,
                out AppendResult result,
                out bool success
            )
            {
                // Passes null for the direction, leaving the choice to the direction-taking
                // overload.
                this.Append(ref Enum, null, out result, out success);
            }
        }
        #endregion
        /// <summary>
        /// Column source whose Enumerate orders by a nullable-bool member first, then applies the
        /// QueryContext sort chain and the sort rules of the named columns, and finally filters.
        /// </summary>
        public class ColumnSourceCompositeOrdered<TItem> : FilterableSource<TItem>
            where TItem : FileRecord11
        {
            /// <summary>
            /// Column names used both for extra sort keys and for BuildFilter; null or empty skips
            /// the per-column sorting.
            /// </summary>
            protected string[] selectedNames = default(string[]);
            public ColumnSourceCompositeOrdered(string[] names)
            {
                this.selectedNames = names;
            }
            /// <summary>
            /// The copy shares the same names array and ParameterExpr as this instance.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new ColumnSourceCompositeOrdered<TItem>(this.selectedNames)
                {
                    ParameterExpr = this.ParameterExpr
                };
            }
            public override IEnumerable<TItem> Enumerate(FileRecord11 record, out bool success)
            {
                IEnumerable<TItem> items = default(IEnumerable<TItem>);
                success = true;
                // The primary key is a nullable bool; in memory the default comparer puts null
                // before false and false before true, so ascending yields null, false, true.
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<TItem>)
                    {
                        // For queryables the key lambda is built from the getter found by
                        // reflection, non-public getters included, so the provider receives a
                        // property access rather than a compiled delegate.
                        System.Linq.Expressions.ParameterExpression
                            itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(TItem), "d");
                        items = (Source as IQueryable<TItem>).OrderBy(
                            System.Linq.Expressions.Expression.Lambda<Func<TItem, Nullable<bool>>>(
                                System.Linq.Expressions.Expression.Property(
                                    itemParameter, typeof(FileRecord11).GetMethod
                                        (
                                            "get__889596124",
                                            System.Reflection.BindingFlags.Public |
                                            System.Reflection.BindingFlags.Instance |
                                            System.Reflection.BindingFlags.NonPublic,
                                            null,
                                            new Type[0],
                                            null
                                        )), new System.Linq.Expressions.ParameterExpression[1] { itemParameter }));
                    }
                    else items = (Source as IEnumerable<TItem>).OrderBy((TItem d) => d._889596124);
                }
                else
                {
                    if (Source is IQueryable<TItem>)
                    {
                        System.Linq.Expressions.ParameterExpression
                            itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(TItem), "d");
                        items = (Source as IQueryable<TItem>).OrderByDescending(
                            System.Linq.Expressions.Expression.Lambda<Func<TItem, Nullable<bool>>>(
                                System.Linq.Expressions.Expression.Property(
                                    itemParameter, typeof(FileRecord11).GetMethod(
                                        "get__889596124",
                                        System.Reflection.BindingFlags.Public |
                                        System.Reflection.BindingFlags.Instance |
                                        System.Reflection.BindingFlags.NonPublic,
                                        null,
                                        new Type[0],
                                        null
                                    )), new System.Linq.Expressions.ParameterExpression[1] { itemParameter }));
                    }
                    else items = (Source as IEnumerable<TItem>).OrderByDescending((TItem d) => d._889596124);
                }
                // Because items is already ordered here, a rule that dispatches like
                // ApplicationIdSortRule.Append adds ThenBy keys after the primary one; a failure
                // returns null instead of a partial sequence.
                if (QueryContext.NextStep != null)
                {
                    QueryContext.NextStep.SortRule.AppendAndChain(ref items, out success);
                    if (!success) return null;
                }
                // Columns are taken in QueryContext.Columns order, not selectedNames order; a
                // column is skipped when it or its source is excluded, or when a column of the
                // same name is already in SortedColumns.
                if (selectedNames != null && this.selectedNames.Length > 0)
                {
                    IEnumerable<FileNode> selectedColumns =
                        QueryContext.Columns.Where((FileNode d) => this.selectedNames.Contains<string>(d.Name));
                    // SortedColumns is read once before the loop.
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (FileNode column in selectedColumns)
                    {
                        if (column.IsExcluded || (column.ColumnSource != null && column.ColumnSource.IsExcluded))
                            continue;
                        bool alreadySorted = false;
                        foreach (FileNode sorted in sortedColumns)
                        {
                            if (sorted.Name == column.Name)
                            {
                                alreadySorted = true; break;
                            }
                        }
                        if (!alreadySorted)
                        {
                            // The returned result is discarded, so NextStep of a column's rule is
                            // not followed here, unlike the chain above.
                            column.SortRule.Append
                                (
                                    ref items,
                                    QueryContext.IsAscending,
                                    out AppendResult result,
                                    out success
                                );
                            if (!success) return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<TItem, bool>> filter = null;
                Func<TItem, bool> combined = null;
                System.Linq.Expressions.ParameterExpression filterParameter;
                // Reusing FilterExpression's own parameter lets its body be ANDed with the new
                // filter body under one lambda; a body built over another ParameterExpression
                // would leave an unbound parameter in the merged tree.
                if (this.FilterExpression != null)
                    filterParameter = this.FilterExpression.Parameters[0];
                else
                {
                    // Otherwise the parameter field is created once and kept, so later calls build
                    // filters over the same parameter.
                    if (parameter == null)
                        parameter = System.Linq.Expressions.Expression.Parameter(typeof(TItem), "d");
                    filterParameter = parameter;
                }
                // Produces both an expression and a delegate form of the column filter, and gets
                // selectedNames as it is, so it may be null.
                this.BuildFilter(record, selectedNames, 
                    filterParameter, out filter, out Func<TItem, bool> predicate, out success);
                if (!success) return null;
                if(this.FilterExpression != null)
                {
                    // Both filters apply: expression bodies are joined with AndAlso for
                    // queryables, and delegates with && for in-memory sequences.
                    if (filter != null)
                    {
                        filter = System.Linq.Expressions.Expression.Lambda<Func<TItem, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(
                                filter.Body, this.FilterExpression.Body), 
                            new System.Linq.Expressions.ParameterExpression[1] { filterParameter });
                        combined = d => predicate(d) && this.FilterDelegate(d);
                    }
                    else
                    {
                        // Without a new filter, the existing FilterExpression and FilterDelegate
                        // are used alone.
                        filter = this.FilterExpression;
                        predicate = this.FilterDelegate;
                    }
                }
                // Filtering happens only when an expression exists; a predicate with no expression
                // is not applied. In memory, Where after the ordering keeps the sort order.
                if (filter != null)
                {
                    if(items is IQueryable<TItem>)
                        items = (items as IQueryable<TItem>).Where(filter);
                    else items = items.Where(
                        combined ?? predicate);
                }
                // The sequence is returned deferred, so sorting and filtering run only when the
                // caller enumerates it.
                return items;
            }
        }
        /// <summary>
        /// Column source whose Enumerate makes QueryContext.SortRule the primary key, follows its
        /// chain, adds each selected field's rule as a further key, then filters on the field
        /// names.
        /// </summary>
        public class ColumnSourceFieldList<TItem> : FilterableSource<TItem>
            where TItem : FileRecord11
        {
            /// <summary>
            /// Key and DisplayKey return fixed identifiers; DisplayKey has the same value as in
            /// ColumnSourceFieldListAlt.
            /// </summary>
            public override string Key
            {
                get { return "__1107162288"; }
            }
            public override string DisplayKey
            {
                get { return "__1306717922"; }
            }
            /// <summary>
            /// Fields whose rules add sort keys and whose names feed BuildFilter; null or empty
            /// adds neither.
            /// </summary>
            protected FileNode[] selectedFields = default(FileNode[]);
            public ColumnSourceFieldList(FileNode[] fields)
            {
                this.selectedFields = fields;
            }
            /// <summary>
            /// The copy shares the same field array and ParameterExpr as this instance.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new ColumnSourceFieldList<TItem>(this.selectedFields)
                {
                    ParameterExpr = this.ParameterExpr
                };
            }
            public override IEnumerable<TItem> Enumerate
            (
                FileRecord11 record,
                out bool success
            )
            {
                IEnumerable<TItem> items;
                success = true;
                // Both direction branches build the same identity projection, and direction
                // reaches the sort only through IsAscending below. The Select hides any ordering
                // Source already had, because its result is neither an IOrderedEnumerable nor
                // typed as an ordered query, so a rule that dispatches like
                // ApplicationIdSortRule.Append starts a new OrderBy.
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<TItem>)
                    {
                        System.Linq.Expressions.ParameterExpression
                            itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(TItem), "d");
                        items = (Source as IQueryable<TItem>).Select
                            (
                                System.Linq.Expressions.Expression.Lambda<Func<TItem, TItem>>(
                                    itemParameter, new System.Linq.Expressions.ParameterExpression[1] { itemParameter }));
                    }
                    else items = (Source as IEnumerable<TItem>).Select((TItem d) => d);
                }
                else
                {
                    if (Source is IQueryable<TItem>)
                    {
                        System.Linq.Expressions.ParameterExpression
                            itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(TItem), "d");
                        items = (Source as IQueryable<TItem>).Select(
                            System.Linq.Expressions.Expression.Lambda<Func<TItem, TItem>>(
                                itemParameter, new System.Linq.Expressions.ParameterExpression[1] { itemParameter }));
                    }
                    else items = (Source as IEnumerable<TItem>).Select((TItem d) => d);
                }
                AppendResult result;
                // The main rule gets an explicit direction, and its NextStep chain is followed
                // only when Append returns a result that has one.
                QueryContext.SortRule.Append(ref items, QueryContext.IsAscending, out result, out success);
                if (!success) return null;
                if (result != null && result.NextStep != null)
                {
                    result.NextStep.AppendAndChain(ref items, out success);
                    if (!success) return null;
                }
                // Fields are appended in array order with no exclusion or already-sorted check;
                // for example, fields A and B give keys main rule, then A, then B.
                if (selectedFields != null && this.selectedFields.Length > 0)
                {
                    foreach (FileNode field in selectedFields)
                    {
                        field.SortRule.Append(ref items, 
                            QueryContext.IsAscending, out result, out success);
                        if (!success) return null;
                    }
                }
                System.Linq.Expressions.Expression<Func<TItem, bool>> filter = null;
                Func<TItem, bool> combined = null;
                System.Linq.Expressions.ParameterExpression filterParameter;
                if (this.FilterExpression != null)
                    filterParameter = this.FilterExpression.Parameters[0];
                else
                {
                    if (parameter == null)
                        parameter = System.Linq.Expressions.Expression.Parameter(typeof(TItem), "d");
                    filterParameter = parameter;
                }
                // Field names form BuildFilter's name list; a null field array gives an empty
                // array rather than null.
                List<string> names = new List<string>();
                if (selectedFields != null)
                    foreach (var field in selectedFields)
                        names.Add(field.Name);
                this.BuildFilter(record, names.ToArray(), 
                    filterParameter, out filter, out Func<TItem, bool> predicate, out success);
                if (!success) return null;
                // Same merge as in ColumnSourceCompositeOrdered: AndAlso for the expressions, &&
                // for the delegates, or the existing filter alone when BuildFilter produced none.
                if (this.FilterExpression != null)
                {
                    if (filter != null)
                    {
                        filter = System.Linq.Expressions.Expression.Lambda<Func<TItem, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(
                                filter.Body, this.FilterExpression.Body), 
                            new System.Linq.Expressions.ParameterExpression[1] { filterParameter });
                        combined = d => predicate(d) && this.FilterDelegate(d);
                    }
                    else
                    {
                        filter = this.FilterExpression;
                        predicate = this.FilterDelegate;
                    }
                }
                // Queryables get the expression form so the provider can translate it; other
                // sequences use the combined delegate when one exists.
                if (filter != null)
                {
                    if (items is IQueryable<TItem>) items = (items as
                            IQueryable<TItem>).Where(filter);
                    else items = items.Where(
                            combined ?? predicate);
                }
                return items;
            }
        }
        /// <summary>
        /// Runs the same pipeline as ColumnSourceFieldList; only Key differs, and DisplayKey has
        /// the same value.
        /// </summary>
        public class ColumnSourceFieldListAlt<TItem> : FilterableSource<TItem>
            where TItem : FileRecord11
        {
            public override string Key
            {
                get { return "__1867345831"; }
            }
            public override string DisplayKey
            {
                get { return "__1306717922"; }
            }
            protected FileNode[] selectedFields = default(FileNode[]);
            public ColumnSourceFieldListAlt(FileNode[] fields)
            {
                this.selectedFields = fields;
            }
            public override IQueryCopy Clone()
            {
                return new ChainHost.ColumnSourceFieldListAlt<TItem>(this.selectedFields)
                {
                    ParameterExpr = this.ParameterExpr
                };
            }
            public override IEnumerable<TItem> Enumerate
                (
                    FileRecord11 record,
                    out bool success
                )
            {
                IEnumerable<TItem> items;
                success = true;
                // As in ColumnSourceFieldList, both branches build the identity projection that
                // drops any existing ordering of Source.
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<TItem>)
                    {
                        System.Linq.Expressions.ParameterExpression
                            itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(TItem), "d");
                        items = (Source as IQueryable<TItem>).Select
                            (
                                System.Linq.Expressions.Expression.Lambda<Func<TItem, TItem>>(
                                    itemParameter, new System.Linq.Expressions.ParameterExpression[1] { itemParameter }));
                    }
                    else items = (Source as IEnumerable<TItem>).Select((TItem d) => d);
                }
                else
                {
                    if (Source is IQueryable<TItem>)
                    {
                        System.Linq.Expressions.ParameterExpression
                            itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(TItem), "d");
                        items = (Source as IQueryable<TItem>).Select
                            (
                                System.Linq.Expressions.Expression.Lambda<Func<TItem, TItem>>(
                                    itemParameter, new System.Linq.Expressions.ParameterExpression[1] { itemParameter }));
                    }
                    else items = (Source as IEnumerable<TItem>).Select((TItem d) => d);
                }
                AppendResult result;
                // The main rule becomes the primary key; a failed append returns null.
                QueryContext.SortRule.Append(ref items, QueryContext.IsAscending, out result, out success);
                if (!success) return null;
                if (result != null && result.NextStep != null)
                {
                    result.NextStep.AppendAndChain(ref items, out success);
                    if (!success) return null;
                }
                // Each field rule adds one more key in array order, with no exclusion check.
                if (selectedFields != null && this.selectedFields.Length > 0)
                {
                    foreach (FileNode field in selectedFields)
                    {
                        field.SortRule.Append(ref items, 
                            QueryContext.IsAscending, out result, out success);
                        if (!success) return null;
                    }
                }
                System.Linq.Expressions.Expression<Func<TItem, bool>> filter = null;
                Func<TItem, bool> combined = null;
                System.Linq.Expressions.ParameterExpression filterParameter;
                // Uses FilterExpression's parameter when present so both bodies share it under
                // AndAlso.
                if (this.FilterExpression != null)
                    filterParameter = this.FilterExpression.Parameters[0];
                else
                {
                    if (parameter == null)
                        parameter = System.Linq.Expressions.Expression.Parameter(typeof(TItem), "d");
                    filterParameter = parameter;
                }
                // A null field array yields an empty name list for BuildFilter.
                List<string> names = new List<string>();
                if (selectedFields != null)
                    foreach (var field in selectedFields)
                        names.Add(field.Name);
                this.BuildFilter(record, names.ToArray(), 
                    filterParameter, out filter, out Func<TItem, bool> predicate, out success);
                if (!success) return null;
                // Merges the new filter with the existing one, or falls back to the existing
                // filter alone.
                if (this.FilterExpression != null)
                {
                    if (filter != null)
                    {
                        filter = System.Linq.Expressions.Expression.Lambda<Func<TItem, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(
                                filter.Body, this.FilterExpression.Body), 
                            new System.Linq.Expressions.ParameterExpression[1] { filterParameter });
                        combined = d => predicate(d) && this.FilterDelegate(d);
                    }
                    else
                    {
                        filter = this.FilterExpression;
                        predicate = this.FilterDelegate;
                    }
                }
                // No Where is added unless an expression filter exists.
                if (filter != null)
                {
                    if (items is IQueryable<TItem>) items = (items as
                            IQueryable<TItem>).Where(filter);
                    else items = items.Where(
                            combined ?? predicate);
                }
                // Returns the deferred, ordered and filtered sequence.
                return items;
            }
        }
        #endregion
    }
}
