/*
 * Orders a file list by one fixed member of the item type, choosing at run time between
 * query-provider ordering and in-memory LINQ ordering. Each column's Append builds a one-member
 * lambda, compiles it, and adds it either as the primary key with OrderBy or as a tie-breaker with
 * ThenBy, depending on whether the incoming sequence is already sorted. The overload that takes a
 * parameter stores it in SortContext.CachedParameter, and the plain overload reuses that cached
 * parameter and CachedMemberSource when they are set, so several columns can build lambdas over
 * one shared ParameterExpression. ApplyAll runs a column's Append and then passes the sequence on
 * to NextStage. BuildChain fills Items with a fixed list of sibling columns, adds two optional
 * ones, and may add one terminal stage.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Linq;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    public partial class FileListControl4 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class ModifiedDateOrder<ItemType> : QueryStage
        {
            /// <summary>
            /// Adds this column's key to Enum in place and returns this stage as OldNext.
            /// AllAreOrdered is set to true on every path, so a caller that chains stages will go
            /// on to the next one. A null IsAscending falls back to DefaultAscending. For example,
            /// null with DefaultAscending true sorts ascending, while an explicit false sorts
            /// descending whatever the default is.
            /// </summary>
            public override void Append<TEntityType>(ref IEnumerable<TEntityType> Enum, bool? IsAscending, out QueryStage OldNext, out bool AllAreOrdered)
            {
                AllAreOrdered = true;
                OldNext = this;
                bool IsSortAscendingNofNull = IsAscending.HasValue ? IsAscending.Value : DefaultAscending;

                // Reuses the parameter stored by the parameter-taking overload if there is one, so
                // that lambdas built by different calls share one ParameterExpression. Otherwise a
                // new parameter of type ItemType named d is created.
                var k = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                // When CachedMemberSource is set, the key member is read from that expression,
                // which may reach a nested object through the parameter. Without it, the member is
                // read directly from the parameter.
                Expression source = SortContext.CachedMemberSource == null ? k : SortContext.CachedMemberSource;
                // The as cast yields null unless the lambda's parameter type is TEntityType and
                // the member's type is string. A null here makes Compile on the next line throw a
                // NullReferenceException, so TEntityType must match the parameter's type.
                // PropertyOrField throws an ArgumentException if the source type has no such
                // member.
                Expression<Func<TEntityType, string>> exp = Expression.Lambda(Expression.PropertyOrField(source, "_1245751044"), k) as Expression<Func<TEntityType, string>>;
                // F is the compiled in-memory form of exp and is used only by the two IEnumerable
                // branches. The queryable branches pass exp itself so that the provider can
                // translate it.
                Func<TEntityType, string> F = exp.Compile();

                // An object can implement IOrderedQueryable without having been sorted, so the
                // static type of its expression is also checked. Only when the last call in the
                // tree returned IOrderedQueryable, as after a prior OrderBy, is this key added
                // with ThenBy as a tie-breaker. A queryable whose last call is a Where falls to
                // OrderBy, and this key becomes the primary sort. For in-memory sequences, an
                // IOrderedEnumerable gets ThenBy(F) and anything else gets OrderBy(F).
                if (Enum is IOrderedQueryable<TEntityType> && (Enum as IQueryable<TEntityType>).Expression.Type == typeof(IOrderedQueryable<TEntityType>))
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IOrderedQueryable<TEntityType>).ThenBy(exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TEntityType>).ThenByDescending(exp);
                else if (Enum is IQueryable<TEntityType>)
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IQueryable<TEntityType>).OrderBy(exp);
                    else
                        Enum = (Enum as IQueryable<TEntityType>).OrderByDescending(exp);
                else if (Enum is IOrderedEnumerable<TEntityType>)
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IOrderedEnumerable<TEntityType>).ThenBy(F);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEntityType>).ThenByDescending(F);
                else
                    if (IsSortAscendingNofNull)
                        Enum = Enum.OrderBy(F);
                    else
                        Enum = Enum.OrderByDescending(F);
            }

            /// <summary>
            /// Orders the same way as the overload above, but the caller supplies both the lambda
            /// parameter and the expression the member is read from. CachedMemberSource is not
            /// consulted here.
            /// </summary>
            public override void Append<TEntityType>(System.Linq.Expressions.ParameterExpression parameter, Expression ParameterExpression, ref IEnumerable<TEntityType> Enum, bool? IsAscending, out QueryStage OldNext, out bool AllAreOrdered)
            {
                AllAreOrdered = true;
                OldNext = this;
                bool IsSortAscendingNofNull = IsAscending.HasValue ? IsAscending.Value : DefaultAscending;

                // Stores the parameter so that later calls to the plain overload build their
                // lambdas over this same ParameterExpression. CachedMemberSource is left
                // unchanged.
                SortContext.CachedParameter = parameter;

                // The argument named ParameterExpression is the member source, not the lambda
                // parameter. If it refers to a parameter other than parameter, Compile throws an
                // InvalidOperationException for an unbound variable.
                Expression<Func<TEntityType, string>> exp = Expression.Lambda(Expression.PropertyOrField(ParameterExpression, "_1245751044"), parameter) as Expression<Func<TEntityType, string>>;
                Func<TEntityType, string> F = exp.Compile();

                // Uses the same four-way choice as the plain overload: ThenBy on an already sorted
                // sequence, OrderBy otherwise, with exp for queryables and F for in-memory
                // sequences.
                if (Enum is IOrderedQueryable<TEntityType> && (Enum as IQueryable<TEntityType>).Expression.Type == typeof(IOrderedQueryable<TEntityType>))
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IOrderedQueryable<TEntityType>).ThenBy(exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TEntityType>).ThenByDescending(exp);
                else if (Enum is IQueryable<TEntityType>)
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IQueryable<TEntityType>).OrderBy(exp);
                    else
                        Enum = (Enum as IQueryable<TEntityType>).OrderByDescending(exp);
                else if (Enum is IOrderedEnumerable<TEntityType>)
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IOrderedEnumerable<TEntityType>).ThenBy(F);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEntityType>).ThenByDescending(F);
                else
                    if (IsSortAscendingNofNull)
                        Enum = Enum.OrderBy(F);
                    else
                        Enum = Enum.OrderByDescending(F);
            }

            /// <summary>
            /// Builds Items from thirteen fixed stages, adds two more when FileSystemSyncView is
            /// initialized, and adds at most one terminal stage taken from ColumnSource. The list
            /// names FlaggedSortColumn and the other siblings but not ModifiedDateOrder itself.
            /// </summary>
            protected override void BuildChain()
            {
                // The order of this array becomes the order of Items. For the column types whose
                // four-flag constructors appear here, the bools are stored as IsFileAttribute,
                // IsSet, IsRequired and IsNegated, in that order.
                List<QueryStage> AllColumns = new List<QueryStage>(new QueryStage[]
                    {
                        new PlainSortColumn<ItemType>(false, false, false, false),
                        new AllocationFailedOrder<ItemType>(false, false, true, false),
                        new CompositeColumn<ItemType>(false, false, true, false),
                        new ReadOnlyFlagOrder<ItemType>(false, false, true, false),
                        new SortByAccess<ItemType>(false, false, false, false),
                        new CreatedDateOrder<ItemType>(false, false, false, false),
                        new FlaggedSortColumn<ItemType>(false, false, false, false),
                        new PlainSortColumnB<ItemType>(false, false, false, false),
                        new FilterByNameStage<ItemType>(true, true, true, false),
                        new FilterByTypeStage<ItemType>(true, true, true, false),
                        new FilterByStatusStage<ItemType>(true, false, false, false),
                        new CompositeSortColumn<ItemType>(true, false, false, false),
                        new FilterBySizeStage<ItemType>(true, false, false, false),
                    });

                // Only when the sync view is initialized are the two reference columns appended
                // after the fixed thirteen, giving 15 entries before any terminal stage.
                if (FileSystemSyncView.IsInitialized)
                    AllColumns.AddRange(new QueryStage[]
                {
                    new AccountSystemRefColumn<ItemType>(false, false, false),
                    new ApplContextRefColumn<ItemType>(false, false, false),
                });

                // When default sorting is enabled on this stage, DisableDefaultSort is cleared on
                // every collected column and a terminal stage is looked for. When it is disabled,
                // the columns keep their own setting and no terminal stage is added.
                if (!DisableDefaultSort)
                {
                    foreach (QueryStage column in AllColumns)
                    {
                        column.DisableDefaultSort = false;
                    }

                    if (null != ColumnSource)
                    {
                        foreach (QueryStage column in ColumnSource.Columns)
                        {
                            // Only the first TerminalStage found is taken, because break ends the
                            // scan. A source with two terminal stages contributes one, and a
                            // source with none adds nothing.
                            if (column is TerminalStage)
                            {
                                AllColumns.Add(column);
                                break;
                            }
                        }
                    }
                }

                // List.ToArray copies the list, so Items is a new array on each call and later
                // changes to AllColumns do not reach it.
                Items = AllColumns.ToArray();
            }
        }

        /// <summary>
        /// Sort column whose key is the string member __99687594, reported with the Name
        /// StoreEntryKindDispl.
        /// </summary>
        public class FlaggedSortColumn<ItemType> : QueryStage
        {
            /// <summary>
            /// Used by CreateNew, and leaves all flags at their defaults.
            /// </summary>
            public FlaggedSortColumn()
            {
            }

            /// <summary>
            /// The three-flag form leaves IsRequired unset.
            /// </summary>
            public FlaggedSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }

            public FlaggedSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a new column with default flags. The flags of this instance are not carried
            /// over.
            /// </summary>
            public override QueryStage CreateNew()
            {
                return new FlaggedSortColumn<ItemType>();
            }

            public override string Name { get { return "StoreEntryKindDispl"; } }

            public override string Property { get { return "__99687594"; } }

            /// <summary>
            /// Next always reads as null and ignores any assignment. Chaining to the following
            /// stage goes through NextStage in ApplyAll instead.
            /// </summary>
            public override QueryStage Next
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
            /// Applies this column, then recurses into NextStage while the sequence is still
            /// ordered. Next receives OldNext from Append, which is this instance, so
            /// Next.NextStage is this column's own NextStage. AllAreOrdered ends with the value
            /// reported by the last stage that ran.
            /// </summary>
            public override void ApplyAll<TEntityType>(ref IEnumerable<TEntityType> Enum, out bool AllAreOrdered)
            {
                QueryStage Next;
                this.Append<TEntityType>(ref Enum, out Next, out AllAreOrdered);

                if (null != Next.NextStage && AllAreOrdered)
                    Next.NextStage.ApplyAll<TEntityType>(ref Enum, out AllAreOrdered);
            }

            /// <summary>
            /// Passing a null direction lets DefaultAscending choose the sort order.
            /// </summary>
            public override void Append<TEntityType>(ref IEnumerable<TEntityType> Enum, out QueryStage OldNext, out bool AllAreOrdered)
            {
                Append<TEntityType>(ref Enum, default(bool?), out OldNext, out AllAreOrdered);
            }

            /// <summary>
            /// Same as the ModifiedDateOrder overload but keyed on __99687594. The key is a string,
            /// so in memory it is compared with Comparer&lt;string&gt;.Default, which places a null
            /// value before any string when ascending.
            /// </summary>
            public override void Append<TEntityType>(ref IEnumerable<TEntityType> Enum, bool? IsAscending, out QueryStage OldNext, out bool AllAreOrdered)
            {
                AllAreOrdered = true;
                OldNext = this;
                bool IsSortAscendingNofNull = IsAscending.HasValue ? IsAscending.Value : DefaultAscending;

                // Shares the parameter cached by the parameter-taking overload, or creates a fresh
                // parameter named d.
                var k = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                Expression source = SortContext.CachedMemberSource == null ? k : SortContext.CachedMemberSource;
                // The member must exist on the source's type and be a string, or the cast yields
                // null and Compile fails.
                Expression<Func<TEntityType, string>> exp = Expression.Lambda(Expression.PropertyOrField(source, "__99687594"), k) as Expression<Func<TEntityType, string>>;
                Func<TEntityType, string> F = exp.Compile();

                // For example, a list that came from Enumerable.OrderBy is an IOrderedEnumerable,
                // so this key is appended with ThenBy(F). A plain List goes to OrderBy(F), which
                // makes this key the primary sort.
                if (Enum is IOrderedQueryable<TEntityType> && (Enum as IQueryable<TEntityType>).Expression.Type == typeof(IOrderedQueryable<TEntityType>))
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IOrderedQueryable<TEntityType>).ThenBy(exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TEntityType>).ThenByDescending(exp);
                else if (Enum is IQueryable<TEntityType>)
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IQueryable<TEntityType>).OrderBy(exp);
                    else
                        Enum = (Enum as IQueryable<TEntityType>).OrderByDescending(exp);
                else if (Enum is IOrderedEnumerable<TEntityType>)
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IOrderedEnumerable<TEntityType>).ThenBy(F);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEntityType>).ThenByDescending(F);
                else
                    if (IsSortAscendingNofNull)
                        Enum = Enum.OrderBy(F);
                    else
                        Enum = Enum.OrderByDescending(F);
            }

            /// <summary>
            /// Parameter-taking form keyed on __99687594. The member is read from the supplied
            /// source expression rather than from CachedMemberSource.
            /// </summary>
            public override void Append<TEntityType>(System.Linq.Expressions.ParameterExpression parameter, Expression ParameterExpression, ref IEnumerable<TEntityType> Enum, bool? IsAscending, out QueryStage OldNext, out bool AllAreOrdered)
            {
                AllAreOrdered = true;
                OldNext = this;
                bool IsSortAscendingNofNull = IsAscending.HasValue ? IsAscending.Value : DefaultAscending;

                // Replaces any parameter cached earlier in SortContext.
                SortContext.CachedParameter = parameter;

                Expression<Func<TEntityType, string>> exp = Expression.Lambda(Expression.PropertyOrField(ParameterExpression, "__99687594"), parameter) as Expression<Func<TEntityType, string>>;
                Func<TEntityType, string> F = exp.Compile();

                if (Enum is IOrderedQueryable<TEntityType> && (Enum as IQueryable<TEntityType>).Expression.Type == typeof(IOrderedQueryable<TEntityType>))
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IOrderedQueryable<TEntityType>).ThenBy(exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TEntityType>).ThenByDescending(exp);
                else if (Enum is IQueryable<TEntityType>)
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IQueryable<TEntityType>).OrderBy(exp);
                    else
                        Enum = (Enum as IQueryable<TEntityType>).OrderByDescending(exp);
                else if (Enum is IOrderedEnumerable<TEntityType>)
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IOrderedEnumerable<TEntityType>).ThenBy(F);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEntityType>).ThenByDescending(F);
                else
                    if (IsSortAscendingNofNull)
                        Enum = Enum.OrderBy(F);
                    else
                        Enum = Enum.OrderByDescending(F);
            }

            /// <summary>
            /// Builds the same list as ModifiedDateOrder.BuildChain, except that ModifiedDateOrder
            /// fills the slot where FlaggedSortColumn was, so this column is not in its own list.
            /// </summary>
            protected override void BuildChain()
            {
                List<QueryStage> AllColumns = new List<QueryStage>(new QueryStage[]
                    {
                        new PlainSortColumn<ItemType>(false, false, false, false),
                        new AllocationFailedOrder<ItemType>(false, false, true, false),
                        new CompositeColumn<ItemType>(false, false, true, false),
                        new ReadOnlyFlagOrder<ItemType>(false, false, true, false),
                        new SortByAccess<ItemType>(false, false, false, false),
                        new CreatedDateOrder<ItemType>(false, false, false, false),
                        new ModifiedDateOrder<ItemType>(false, false, false, false),
                        new PlainSortColumnB<ItemType>(false, false, false, false),
                        new FilterByNameStage<ItemType>(true, true, true, false),
                        new FilterByTypeStage<ItemType>(true, true, true, false),
                        new FilterByStatusStage<ItemType>(true, false, false, false),
                        new CompositeSortColumn<ItemType>(true, false, false, false),
                        new FilterBySizeStage<ItemType>(true, false, false, false),
                    });

                // With the sync view initialized, the two reference columns follow the thirteen
                // fixed ones.
                if (FileSystemSyncView.IsInitialized)
                    AllColumns.AddRange(new QueryStage[]
                {
                    new AccountSystemRefColumn<ItemType>(false, false, false),
                    new ApplContextRefColumn<ItemType>(false, false, false),
                });

                // While defaults are enabled, each collected column gets DisableDefaultSort
                // cleared, and the first terminal stage from ColumnSource is appended.
                if (!DisableDefaultSort)
                {
                    foreach (QueryStage column in AllColumns)
                    {
                        column.DisableDefaultSort = false;
                    }

                    if (null != ColumnSource)
                    {
                        foreach (QueryStage column in ColumnSource.Columns)
                        {
                            // The scan stops at the first match, so at most one terminal stage is
                            // added.
                            if (column is TerminalStage)
                            {
                                AllColumns.Add(column);
                                break;
                            }
                        }
                    }
                }

                // Items is replaced wholesale and never merged with earlier contents.
                Items = AllColumns.ToArray();
            }
        }

        /// <summary>
        /// Sort column keyed on the string member __1178241997, with the Name StoreName.
        /// </summary>
        public class PlainSortColumnB<ItemType> : QueryStage
        {
            /// <summary>
            /// Keeps default flags, and is what CreateNew returns.
            /// </summary>
            public PlainSortColumnB()
            {
            }

            /// <summary>
            /// IsRequired is not assigned by this form.
            /// </summary>
            public PlainSortColumnB(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }

            public PlainSortColumnB(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }

            /// <summary>
            /// The new instance does not copy the flags of this one.
            /// </summary>
            public override QueryStage CreateNew()
            {
                return new PlainSortColumnB<ItemType>();
            }

            public override string Name { get { return "StoreName"; } }

            public override string Property { get { return "__1178241997"; } }

            /// <summary>
            /// The getter yields null and the setter discards its value. NextStage carries the
            /// chain.
            /// </summary>
            public override QueryStage Next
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
            /// Runs Append and then the NextStage chain while AllAreOrdered stays true. If
            /// NextStage is null, only this column's ordering is applied.
            /// </summary>
            public override void ApplyAll<TEntityType>(ref IEnumerable<TEntityType> Enum, out bool AllAreOrdered)
            {
                QueryStage Next;
                this.Append<TEntityType>(ref Enum, out Next, out AllAreOrdered);

                if (null != Next.NextStage && AllAreOrdered)
                    Next.NextStage.ApplyAll<TEntityType>(ref Enum, out AllAreOrdered);
            }

            /// <summary>
            /// Forwards with a null direction so that DefaultAscending applies.
            /// </summary>
            public override void Append<TEntityType>(ref IEnumerable<TEntityType> Enum, out QueryStage OldNext, out bool AllAreOrdered)
            {
                Append<TEntityType>(ref Enum, default(bool?), out OldNext, out AllAreOrdered);
            }

            /// <summary>
            /// String-keyed ordering on __1178241997 that reuses the cached parameter and member
            /// source when they are set.
            /// </summary>
            public override void Append<TEntityType>(ref IEnumerable<TEntityType> Enum, bool? IsAscending, out QueryStage OldNext, out bool AllAreOrdered)
            {
                AllAreOrdered = true;
                OldNext = this;
                bool IsSortAscendingNofNull = IsAscending.HasValue ? IsAscending.Value : DefaultAscending;

                var k = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                Expression source = SortContext.CachedMemberSource == null ? k : SortContext.CachedMemberSource;
                // Throws on Compile if the member is not a string or the parameter type differs
                // from TEntityType, because the cast yields null.
                Expression<Func<TEntityType, string>> exp = Expression.Lambda(Expression.PropertyOrField(source, "__1178241997"), k) as Expression<Func<TEntityType, string>>;
                Func<TEntityType, string> F = exp.Compile();

                // An IOrderedQueryable whose expression type is IOrderedQueryable gets ThenBy, any
                // other IQueryable gets OrderBy, and in-memory sequences get the same choice
                // through F.
                if (Enum is IOrderedQueryable<TEntityType> && (Enum as IQueryable<TEntityType>).Expression.Type == typeof(IOrderedQueryable<TEntityType>))
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IOrderedQueryable<TEntityType>).ThenBy(exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TEntityType>).ThenByDescending(exp);
                else if (Enum is IQueryable<TEntityType>)
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IQueryable<TEntityType>).OrderBy(exp);
                    else
                        Enum = (Enum as IQueryable<TEntityType>).OrderByDescending(exp);
                else if (Enum is IOrderedEnumerable<TEntityType>)
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IOrderedEnumerable<TEntityType>).ThenBy(F);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEntityType>).ThenByDescending(F);
                else
                    if (IsSortAscendingNofNull)
                        Enum = Enum.OrderBy(F);
                    else
                        Enum = Enum.OrderByDescending(F);
            }

            /// <summary>
            /// Builds the key from the caller's source expression over the caller's parameter, so
            /// the key may sit on a nested object.
            /// </summary>
            public override void Append<TEntityType>(System.Linq.Expressions.ParameterExpression parameter, Expression ParameterExpression, ref IEnumerable<TEntityType> Enum, bool? IsAscending, out QueryStage OldNext, out bool AllAreOrdered)
            {
                AllAreOrdered = true;
                OldNext = this;
                bool IsSortAscendingNofNull = IsAscending.HasValue ? IsAscending.Value : DefaultAscending;

                // Later plain-overload calls will build their lambdas over this parameter.
                SortContext.CachedParameter = parameter;

                // The source must be built from parameter so that the compiled delegate has no
                // unbound variable.
                Expression<Func<TEntityType, string>> exp = Expression.Lambda(Expression.PropertyOrField(ParameterExpression, "__1178241997"), parameter) as Expression<Func<TEntityType, string>>;
                Func<TEntityType, string> F = exp.Compile();

                if (Enum is IOrderedQueryable<TEntityType> && (Enum as IQueryable<TEntityType>).Expression.Type == typeof(IOrderedQueryable<TEntityType>))
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IOrderedQueryable<TEntityType>).ThenBy(exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TEntityType>).ThenByDescending(exp);
                else if (Enum is IQueryable<TEntityType>)
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IQueryable<TEntityType>).OrderBy(exp);
                    else
                        Enum = (Enum as IQueryable<TEntityType>).OrderByDescending(exp);
                else if (Enum is IOrderedEnumerable<TEntityType>)
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IOrderedEnumerable<TEntityType>).ThenBy(F);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEntityType>).ThenByDescending(F);
                else
                    if (IsSortAscendingNofNull)
                        Enum = Enum.OrderBy(F);
                    else
                        Enum = Enum.OrderByDescending(F);
            }

            /// <summary>
            /// The list names ModifiedDateOrder and FlaggedSortColumn but leaves out
            /// PlainSortColumnB itself, so Items holds the other columns plus optional extras.
            /// </summary>
            protected override void BuildChain()
            {
                List<QueryStage> AllColumns = new List<QueryStage>(new QueryStage[]
                    {
                        new PlainSortColumn<ItemType>(false, false, false, false),
                        new AllocationFailedOrder<ItemType>(false, false, true, false),
                        new CompositeColumn<ItemType>(false, false, true, false),
                        new ReadOnlyFlagOrder<ItemType>(false, false, true, false),
                        new SortByAccess<ItemType>(false, false, false, false),
                        new CreatedDateOrder<ItemType>(false, false, false, false),
                        new ModifiedDateOrder<ItemType>(false, false, false, false),
                        new FlaggedSortColumn<ItemType>(false, false, false, false),
                        new FilterByNameStage<ItemType>(true, true, true, false),
                        new FilterByTypeStage<ItemType>(true, true, true, false),
                        new FilterByStatusStage<ItemType>(true, false, false, false),
                        new CompositeSortColumn<ItemType>(true, false, false, false),
                        new FilterBySizeStage<ItemType>(true, false, false, false),
                    });

                // Two extra columns are added when the sync view has been initialized.
                if (FileSystemSyncView.IsInitialized)
                    AllColumns.AddRange(new QueryStage[]
                {
                    new AccountSystemRefColumn<ItemType>(false, false, false),
                    new ApplContextRefColumn<ItemType>(false, false, false),
                });

                // Clearing DisableDefaultSort on each column happens only when this stage has
                // default sorting enabled.
                if (!DisableDefaultSort)
                {
                    foreach (QueryStage column in AllColumns)
                    {
                        column.DisableDefaultSort = false;
                    }

                    if (null != ColumnSource)
                    {
                        foreach (QueryStage column in ColumnSource.Columns)
                        {
                            // A TerminalStage is added last, after the optional columns, and only
                            // once.
                            if (column is TerminalStage)
                            {
                                AllColumns.Add(column);
                                break;
                            }
                        }
                    }
                }

                // Each call produces a fresh array.
                Items = AllColumns.ToArray();
            }
        }

        public partial class FilterByNameStage<ItemType> : QueryStage
        {
            /// <summary>
            /// Leaves all flags at their defaults, and is the constructor CreateNew uses.
            /// </summary>
            public FilterByNameStage()
            {
            }

            /// <summary>
            /// The three-flag form does not set IsRequired.
            /// </summary>
            public FilterByNameStage(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }

            /// <summary>
            /// Stores the four flags in the same order BuildChain passes them, as in new
            /// FilterByNameStage&lt;ItemType&gt;(true, true, true, false).
            /// </summary>
            public FilterByNameStage(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a fresh stage with default flags rather than a copy of this one.
            /// </summary>
            public override QueryStage CreateNew()
            {
                return new FilterByNameStage<ItemType>();
            }

            /// <summary>
            /// Despite its class name, this stage orders by the bool? member _1005881434 under the
            /// Name IsDefaultStore.
            /// </summary>
            public override string Name { get { return "IsDefaultStore"; } }

            public override string Property { get { return "_1005881434"; } }

            /// <summary>
            /// Always null and never stored, so ApplyAll follows NextStage.
            /// </summary>
            public override QueryStage Next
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
            /// Orders by this stage's key, then continues along NextStage while AllAreOrdered is
            /// true. Next.NextStage is this stage's own NextStage, because Append returns this as
            /// OldNext.
            /// </summary>
            public override void ApplyAll<TEntityType>(ref IEnumerable<TEntityType> Enum, out bool AllAreOrdered)
            {
                QueryStage Next;
                this.Append<TEntityType>(ref Enum, out Next, out AllAreOrdered);

                if (null != Next.NextStage && AllAreOrdered)
                    Next.NextStage.ApplyAll<TEntityType>(ref Enum, out AllAreOrdered);
            }

            /// <summary>
            /// With a null direction, DefaultAscending decides whether the order is ascending or
            /// descending.
            /// </summary>
            public override void Append<TEntityType>(ref IEnumerable<TEntityType> Enum, out QueryStage OldNext, out bool AllAreOrdered)
            {
                Append<TEntityType>(ref Enum, default(bool?), out OldNext, out AllAreOrdered);
            }

            /// <summary>
            /// Orders by a nullable bool. In memory, Comparer&lt;bool?&gt;.Default ranks null below
            /// false and false below true, so ascending gives null, false, true, and descending
            /// gives true, false, null.
            /// </summary>
            public override void Append<TEntityType>(ref IEnumerable<TEntityType> Enum, bool? IsAscending, out QueryStage OldNext, out bool AllAreOrdered)
            {
                AllAreOrdered = true;
                OldNext = this;
                bool IsSortAscendingNofNull = IsAscending.HasValue ? IsAscending.Value : DefaultAscending;

                // Picks up the shared cached parameter if one is set, and otherwise creates a new
                // parameter named d.
                var k = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                Expression source = SortContext.CachedMemberSource == null ? k : SortContext.CachedMemberSource;
                // The member must be of type bool? exactly. A plain bool member gives a
                // Func<TEntityType, bool> lambda, the cast yields null, and Compile throws.
                Expression<Func<TEntityType, bool?>> exp = Expression.Lambda(Expression.PropertyOrField(source, "_1005881434"), k) as Expression<Func<TEntityType, bool?>>;
                Func<TEntityType, bool?> F = exp.Compile();

                // The branch choice is the same as in the other columns: ThenBy only when the
                // input is already sorted, using exp for queryables and F for in-memory sequences.
                if (Enum is IOrderedQueryable<TEntityType> && (Enum as IQueryable<TEntityType>).Expression.Type == typeof(IOrderedQueryable<TEntityType>))
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IOrderedQueryable<TEntityType>).ThenBy(exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TEntityType>).ThenByDescending(exp);
                else if (Enum is IQueryable<TEntityType>)
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IQueryable<TEntityType>).OrderBy(exp);
                    else
                        Enum = (Enum as IQueryable<TEntityType>).OrderByDescending(exp);
                else if (Enum is IOrderedEnumerable<TEntityType>)
                    if (IsSortAscendingNofNull)
                        Enum = (Enum as IOrderedEnumerable<TEntityType>).ThenBy(F);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEntityType>).ThenByDescending(F);
                else
                    if (IsSortAscendingNofNull)
                        Enum = Enum.OrderBy(F);
                    else
                        Enum = Enum.OrderByDescending(F);
            }
        }
    }
}
