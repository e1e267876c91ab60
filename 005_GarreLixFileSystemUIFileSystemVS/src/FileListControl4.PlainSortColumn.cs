/*
 * Builds sort-and-filter LINQ pipelines over file-list records, using expression trees when the
 * sequence is an IQueryable and compiled delegates when it is an in-memory sequence.
 * FilteredQuery.BuildQuery starts from Source and lets the context sorter and its continuation add
 * orderings. It then appends one ordering per sort key, builds a filter from the entry and the key
 * names, and applies the filter with Where. Each sort-column stage reads one fixed member from the
 * item, or from a member source, and uses OrderBy on an unordered sequence and ThenBy on an
 * ordered one, so the first stage gives the primary key and later stages break ties. The stages
 * share SortContext: the overload that takes a parameter stores it, and the other overloads read
 * it back. BuildStages gives each stage a list of companion stages, plus two more when
 * FileSystemSyncView is initialized and one TerminalStage taken from ColumnSource.
 */
using System;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListControl4 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class FilteredQuery<ItemType> : FilterStageBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry
        {
            /// <summary>
            /// Returns the ordered and filtered query, or null with succeeded false as soon as any
            /// sorter, continuation or filter step fails. The result is deferred, so nothing runs
            /// against Source until the caller enumerates it.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry17 entry, out Boolean succeeded)
            {
                succeeded = true;
                System.Collections.Generic.IEnumerable<ItemType> MainQuery;
                // The identity Select keeps an IQueryable source queryable. The explicit
                // expression cast makes the compiler pick Queryable.Select, so the later stages
                // see an IQueryable and choose their expression-tree overloads instead of compiled
                // delegates.
                if (QueryContext.SortAscending)
                    MainQuery = Source is IQueryable<ItemType>
                        ? Source.AsQueryable<ItemType>().Select((System.Linq.Expressions.Expression<Func<ItemType, ItemType>>)(d => d))
                        : Source.Select(d => d);
                else
                    MainQuery = Source is IQueryable<ItemType>
                        ? Source.AsQueryable<ItemType>().Select((System.Linq.Expressions.Expression<Func<ItemType, ItemType>>)(d => d))
                        : Source.Select(d => d);

                QueryStage stageResult;

                // The context sorter runs before the sort keys, so its ordering is the outermost
                // one and every key appended below can only refine it.
                QueryContext.Sorter.Append(ref MainQuery, QueryContext.SortAscending, out stageResult, out succeeded);

                // A failed stage aborts the whole build. The caller gets null rather than a
                // half-sorted query.
                if (!succeeded)
                    return null;

                // A stage can hand on to further stages through Continuation. ApplyChain appends
                // each of them in turn, with the stages' own default direction, and reports
                // failure through succeeded.
                if (stageResult != null && stageResult.Continuation != null)
                {
                    stageResult.Continuation.ApplyChain(ref MainQuery, out succeeded);

                    if (!succeeded)
                        return null;
                }

                // Keys are appended in array order. For stages like the ones below, an already
                // ordered input gets ThenBy, so with keys [A, B] rows are sorted by the sorter
                // first, then A, then B. stageResult is overwritten on each pass and is not read
                // again.
                if (SortKeys != null && SortKeys.Length > 0)
                    foreach (FileNode sortKey in SortKeys)
                    {
                        sortKey.Sorter.Append(ref MainQuery, QueryContext.SortAscending, out stageResult, out succeeded);

                        if (!succeeded)
                            return null;
                    }


                // The expression form serves IQueryable sources and the delegate form serves
                // in-memory ones. combinedPredicate is set only when both the built filter and the
                // stored FilterExpression exist.
                System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combinedPredicate = null;

                // Reuses the stored FilterExpression's parameter when there is one, because its
                // body refers to that exact ParameterExpression object. Merging it with AndAlso
                // into a new lambda only works if both bodies share it. Otherwise one parameter is
                // created once and cached in FilterParameter for later builds.
                System.Linq.Expressions.ParameterExpression parameter = this.FilterExpression != null
                    ? this.FilterExpression.Parameters[0] :
                    this.FilterParameter ??
                    (this.FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));

                // The sort key names are handed to BuildFilter alongside the entry. An empty or
                // null SortKeys gives an empty array, not null.
                System.Collections.Generic.List<String> names = new System.Collections.Generic.List<string>();

                if (SortKeys != null)
                    foreach (FileNode sortKey in SortKeys)
                        names.Add(sortKey.Name);

                // BuildFilter produces both forms of the same filter through out parameters, using
                // the shared parameter so its expression can be joined with FilterExpression
                // below.
                this.BuildFilter(entry, names.ToArray(), parameter, out filterExpression, out predicate, out succeeded);

                if (!succeeded)
                    return null;

                // When a stored filter exists, it is ANDed with the built one, or it stands alone
                // if BuildFilter produced no expression.
                if (this.FilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        // The in-memory path uses this delegate. The && short-circuits, so
                        // CompiledFilter runs only on items the built predicate already accepted.
                        combinedPredicate = (item) =>
                            predicate(item) && CompiledFilter(item);

                        // The queryable path joins both bodies with AndAlso under the shared
                        // parameter into one lambda, so the provider receives a single Where
                        // condition.
                        filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, this.FilterExpression.Body),
                            new System.Linq.Expressions.ParameterExpression[] { parameter });
                    }
                    else
                    {
                        // With no built filter, the stored expression and its compiled delegate
                        // are used unchanged.
                        filterExpression = this.FilterExpression;
                        predicate = this.CompiledFilter;
                    }
                }

                // No Where is added when filterExpression is null. An IQueryable gets the
                // expression so the provider can translate it; any other sequence gets the
                // combined delegate, or the single predicate if there is no combined one.
                if (filterExpression != null)
                    if (MainQuery is IQueryable<ItemType>)
                        MainQuery = (MainQuery as IQueryable<ItemType>).Where(filterExpression);
                    else
                        MainQuery = MainQuery.Where(combinedPredicate ?? predicate);

                return MainQuery;
            }
        }

        /// <summary>
        /// A sort stage that orders by the string member _1422317499 and reports its Name as
        /// StoreID. It follows the same Append/ApplyChain pattern as the other sort columns in this
        /// file.
        /// </summary>
        public class PlainSortColumn<ItemType> : QueryStage
        {
            public PlainSortColumn() { }
            /// <summary>
            /// The flags only record how the stage is configured. This three-argument form leaves
            /// IsRequired at its default, while the four-argument form below sets it.
            /// </summary>
            public PlainSortColumn(Boolean isFileAttribute, Boolean isSet, Boolean isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
            public PlainSortColumn(Boolean isFileAttribute, Boolean isSet, Boolean isRequired, Boolean isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }


            /// <summary>
            /// Returns a new instance built with the parameterless constructor.
            /// </summary>
            public override QueryStage Clone() { return new FileListControl4.PlainSortColumn<ItemType>(); }




            public override string Name { get { return "StoreID"; } }


            /// <summary>
            /// Property must stay the same string as the member name used in both key selectors
            /// below, since nothing derives one from the other.
            /// </summary>
            public override string Property { get { return "_1422317499"; } }



            /// <summary>
            /// Next always reads null and its setter discards the value. Chaining is done through
            /// Continuation in ApplyChain instead.
            /// </summary>
            public override QueryStage Next { get { return null; } set { } }


            /// <summary>
            /// Appends this column with its default direction, then lets any continuation append
            /// after it. Because Append sets stageResult to this stage, the Continuation followed
            /// is this stage's own. The continuation is skipped when the append failed.
            /// </summary>
            public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool succeeded)
            {
                QueryStage stageResult;
                Append(ref Enum, out stageResult, out succeeded);

                if (stageResult.Continuation != null && succeeded)
                    stageResult.Continuation.ApplyChain(ref Enum, out succeeded);
            }

            /// <summary>
            /// Passing null for ascending makes the main overload fall back to DefaultAscending.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out QueryStage result, out bool succeeded)
            {
                Append(ref Enum, null, out result, out succeeded);
            }



            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out QueryStage result, out bool succeeded)
            {
                succeeded = true;
                result = this;

                // An explicit direction wins. For example, ascending = false sorts descending even
                // if DefaultAscending is true, and null uses DefaultAscending.
                bool sortAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

                // Reuses the parameter cached in SortContext, so a cached member source built on
                // that parameter stays bound to the lambda's own parameter. Without a cache, a
                // fresh parameter named d is created.
                System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                // Builds the key lambda d => source._1422317499, where source is the cached member
                // source or the parameter itself. The result is typed as a string-valued selector
                // over TElement.
                System.Linq.Expressions.Expression<Func<TElement, string>> keySelector =
                    System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(
                            SortContext.CachedMemberSource ?? parameter,
                            "_1422317499"),
                        parameter) as System.Linq.Expressions.Expression<Func<TElement, string>>;

                // The compiled delegate is used only by the two in-memory branches below. The
                // queryable branches pass the expression so the provider can translate it.
                Func<TElement, string> keySelector_Compiled = keySelector.Compile();

                // An IQueryable can implement IOrderedQueryable even before any OrderBy has been
                // applied. For that reason, the static type of its Expression is checked as well,
                // and only a query whose last call produced IOrderedQueryable gets ThenBy. The
                // first column on a plain query therefore gets OrderBy, and a second column gets
                // ThenBy.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                    Enum = sortAscending ? (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector) : (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<TElement>)
                    Enum = sortAscending ? (Enum as IQueryable<TElement>).OrderBy(keySelector) : (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<TElement>)
                    Enum = sortAscending ? (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelector_Compiled) : (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelector_Compiled);
                else
                    Enum = sortAscending ? Enum.OrderBy(keySelector_Compiled) : Enum.OrderByDescending(keySelector_Compiled);
            }

            /// <summary>
            /// Used when the caller supplies the parameter and the member source explicitly. The
            /// parameter is cached in SortContext for later calls of the other overload, while
            /// memberSource is used directly and not cached here.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out QueryStage result, out bool succeeded)
            {
                succeeded = true;
                result = this;

                bool sortAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;

                System.Linq.Expressions.Expression<Func<TElement, string>> keySelector =
                    System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(
                            memberSource,
                            "_1422317499"),
                        parameter) as System.Linq.Expressions.Expression<Func<TElement, string>>;

                Func<TElement, string> keySelector_Compiled = keySelector.Compile();

                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                    Enum = sortAscending ? (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector) : (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<TElement>)
                    Enum = sortAscending ? (Enum as IQueryable<TElement>).OrderBy(keySelector) : (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<TElement>)
                    Enum = sortAscending ? (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelector_Compiled) : (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelector_Compiled);
                else
                    Enum = sortAscending ? Enum.OrderBy(keySelector_Compiled) : Enum.OrderByDescending(keySelector_Compiled);
            }





            /// <summary>
            /// Fills Items with the stages that accompany this column. Every call replaces the
            /// previous array.
            /// </summary>
            protected override void BuildStages()
            {
                // There are thirteen companion stages in a fixed order, each with its flags given
                // by its constructor. This column is not in its own list, and
                // AllocationFailedOrder's list below is the same with this column in its first
                // slot.
                System.Collections.Generic.List<QueryStage> stages = new System.Collections.Generic.List<QueryStage>(new QueryStage[]
                {
                    new AllocationFailedOrder<ItemType>(false, false, true, false)
                    ,new CompositeColumn<ItemType>(false, false, true, false)
                    ,new ReadOnlyFlagOrder<ItemType>(false, false, true, false)
                    ,new SortByAccess<ItemType>(false, false, false, false)
                    ,new CreatedDateOrder<ItemType>(false, false, false, false)
                    ,new ModifiedDateOrder<ItemType>(false, false, false, false)
                    ,new FlaggedSortColumn<ItemType>(false, false, false, false)
                    ,new PlainSortColumnB<ItemType>(false, false, false, false)
                    ,new FilterByNameStage<ItemType>(true, true, true, false)
                    ,new FilterByTypeStage<ItemType>(true, true, true, false)
                    ,new FilterByStatusStage<ItemType>(true, false, false, false)
                    ,new CompositeSortColumn<ItemType>(true, false, false, false)
                    ,new FilterBySizeStage<ItemType>(true, false, false, false)
                });

                // The two reference columns are added after the thirteen only when
                // FileSystemSyncView is initialized. They use the three-argument constructors, so
                // IsRequired is left unset.
                if (FileSystemSyncView.IsInitialized)
                    stages.AddRange(new QueryStage[]
                {
                    new AccountSystemRefColumn<ItemType>(false, false, false)
                    ,new ApplContextRefColumn<ItemType>(false, false, false)
                });

                // While default sorting is enabled, the flag is cleared on each listed stage. At
                // most one stage from ColumnSource is appended: the break stops at the first
                // TerminalStage found.
                if (!DisableDefaultSort)
                {
                    foreach (QueryStage item in stages)
                        item.DisableDefaultSort = false;

                    if (ColumnSource != null)
                        foreach (QueryStage item in ColumnSource.Columns)
                        {
                            if (item is TerminalStage)
                            {
                                stages.Add(item);
                                break;
                            }
                        }
                }
                Items = stages.ToArray();
            }
        }
        /// <summary>
        /// A sort stage that orders by the boolean member _2084052876 and reports its Name as
        /// AllocationFailed. With a bool key, ascending puts false before true and descending puts
        /// true first.
        /// </summary>
        public class AllocationFailedOrder<ItemType> : QueryStage
        {
            public AllocationFailedOrder() { }
            public AllocationFailedOrder(Boolean isFileAttribute, Boolean isSet, Boolean isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
            /// <summary>
            /// The four-argument form also sets IsRequired. The three-argument form leaves it at
            /// its default.
            /// </summary>
            public AllocationFailedOrder(Boolean isFileAttribute, Boolean isSet, Boolean isRequired, Boolean isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }


            public override QueryStage Clone() { return new FileListControl4.AllocationFailedOrder<ItemType>(); }




            public override string Name { get { return "AllocationFailed"; } }


            /// <summary>
            /// Property must match the member name in both key selectors below.
            /// </summary>
            public override string Property { get { return "_2084052876"; } }



            /// <summary>
            /// Next always reads null and ignores assignments. Follow-on stages come through
            /// Continuation.
            /// </summary>
            public override QueryStage Next { get { return null; } set { } }


            /// <summary>
            /// Appends this column with its default direction, then follows this stage's
            /// Continuation, but only if the append succeeded.
            /// </summary>
            public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool succeeded)
            {
                QueryStage stageResult;
                Append(ref Enum, out stageResult, out succeeded);

                if (stageResult.Continuation != null && succeeded)
                    stageResult.Continuation.ApplyChain(ref Enum, out succeeded);
            }

            /// <summary>
            /// A null direction means DefaultAscending in the main overload.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out QueryStage result, out bool succeeded)
            {
                Append(ref Enum, null, out result, out succeeded);
            }



            /// <summary>
            /// Same flow as the string column above, but with a boolean key. For example, the keys
            /// [true, false, true] sort ascending as false, true, true.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out QueryStage result, out bool succeeded)
            {
                succeeded = true;
                result = this;

                bool sortAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

                // The cached parameter keeps a cached member source and this lambda bound to the
                // same ParameterExpression. Otherwise a new d parameter is made.
                System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                // Builds d => source._2084052876 as a bool-valued selector, where source is the
                // cached member source or the parameter.
                System.Linq.Expressions.Expression<Func<TElement, bool>> keySelector =
                    System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(
                            SortContext.CachedMemberSource ?? parameter,
                            "_2084052876"),
                        parameter) as System.Linq.Expressions.Expression<Func<TElement, bool>>;

                Func<TElement, bool> keySelector_Compiled = keySelector.Compile();

                // The expression-type check separates a query that really has an OrderBy, which
                // gets ThenBy, from one that only implements IOrderedQueryable, which gets
                // OrderBy. The in-memory branches then use the compiled delegate.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                    Enum = sortAscending ? (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector) : (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<TElement>)
                    Enum = sortAscending ? (Enum as IQueryable<TElement>).OrderBy(keySelector) : (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<TElement>)
                    Enum = sortAscending ? (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelector_Compiled) : (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelector_Compiled);
                else
                    Enum = sortAscending ? Enum.OrderBy(keySelector_Compiled) : Enum.OrderByDescending(keySelector_Compiled);
            }

            /// <summary>
            /// Takes the parameter and member source from the caller, stores the parameter in
            /// SortContext.CachedParameter, and reads the member from memberSource directly.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out QueryStage result, out bool succeeded)
            {
                succeeded = true;
                result = this;

                bool sortAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Later calls of the other overload pick this parameter up through SortContext, so
                // their lambdas share it.
                SortContext.CachedParameter = parameter;

                System.Linq.Expressions.Expression<Func<TElement, bool>> keySelector =
                    System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(
                            memberSource,
                            "_2084052876"),
                        parameter) as System.Linq.Expressions.Expression<Func<TElement, bool>>;

                Func<TElement, bool> keySelector_Compiled = keySelector.Compile();

                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                    Enum = sortAscending ? (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector) : (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<TElement>)
                    Enum = sortAscending ? (Enum as IQueryable<TElement>).OrderBy(keySelector) : (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<TElement>)
                    Enum = sortAscending ? (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelector_Compiled) : (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelector_Compiled);
                else
                    Enum = sortAscending ? Enum.OrderBy(keySelector_Compiled) : Enum.OrderByDescending(keySelector_Compiled);
            }





            /// <summary>
            /// Same companion list as PlainSortColumn's, except that PlainSortColumn takes the
            /// first slot in place of this column.
            /// </summary>
            protected override void BuildStages()
            {
                System.Collections.Generic.List<QueryStage> stages = new System.Collections.Generic.List<QueryStage>(new QueryStage[]
                {
                    new PlainSortColumn<ItemType>(false, false, false, false)
                    ,new CompositeColumn<ItemType>(false, false, true, false)
                    ,new ReadOnlyFlagOrder<ItemType>(false, false, true, false)
                    ,new SortByAccess<ItemType>(false, false, false, false)
                    ,new CreatedDateOrder<ItemType>(false, false, false, false)
                    ,new ModifiedDateOrder<ItemType>(false, false, false, false)
                    ,new FlaggedSortColumn<ItemType>(false, false, false, false)
                    ,new PlainSortColumnB<ItemType>(false, false, false, false)
                    ,new FilterByNameStage<ItemType>(true, true, true, false)
                    ,new FilterByTypeStage<ItemType>(true, true, true, false)
                    ,new FilterByStatusStage<ItemType>(true, false, false, false)
                    ,new CompositeSortColumn<ItemType>(true, false, false, false)
                    ,new FilterBySizeStage<ItemType>(true, false, false, false)
                });

                // The two reference columns are added only when FileSystemSyncView is initialized.
                if (FileSystemSyncView.IsInitialized)
                    stages.AddRange(new QueryStage[]
                {
                    new AccountSystemRefColumn<ItemType>(false, false, false)
                    ,new ApplContextRefColumn<ItemType>(false, false, false)
                });

                // With default sorting enabled, the flag is cleared on each listed stage and only
                // the first TerminalStage from ColumnSource is appended.
                if (!DisableDefaultSort)
                {
                    foreach (QueryStage item in stages)
                        item.DisableDefaultSort = false;

                    if (ColumnSource != null)
                        foreach (QueryStage item in ColumnSource.Columns)
                        {
                            if (item is TerminalStage)
                            {
                                stages.Add(item);
                                break;
                            }
                        }
                }
                Items = stages.ToArray();
            }
        }
        public partial class CompositeColumn<ItemType> : QueryStage
        {
            /// <summary>
            /// A sort stage that orders by the boolean member _975546977 and reports its Name as
            /// IsStoreActive. Ascending puts false before true.
            /// </summary>
            public CompositeColumn() { }
            public CompositeColumn(Boolean isFileAttribute, Boolean isSet, Boolean isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
            public CompositeColumn(Boolean isFileAttribute, Boolean isSet, Boolean isRequired, Boolean isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }


            public override QueryStage Clone() { return new FileListControl4.CompositeColumn<ItemType>(); }




            public override string Name { get { return "IsStoreActive"; } }


            /// <summary>
            /// Property must stay the same string as the member name in both key selectors below.
            /// </summary>
            public override string Property { get { return "_975546977"; } }



            /// <summary>
            /// Next always reads null and ignores assignments. Chaining goes through Continuation.
            /// </summary>
            public override QueryStage Next { get { return null; } set { } }


            /// <summary>
            /// Appends this column with its default direction, then follows this stage's
            /// Continuation only if the append succeeded.
            /// </summary>
            public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool succeeded)
            {
                QueryStage stageResult;
                Append(ref Enum, out stageResult, out succeeded);

                if (stageResult.Continuation != null && succeeded)
                    stageResult.Continuation.ApplyChain(ref Enum, out succeeded);
            }

            /// <summary>
            /// Passing null selects DefaultAscending in the main overload.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out QueryStage result, out bool succeeded)
            {
                Append(ref Enum, null, out result, out succeeded);
            }



            /// <summary>
            /// Orders by the boolean member, using OrderBy or ThenBy on the same rules as the other
            /// columns.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out QueryStage result, out bool succeeded)
            {
                succeeded = true;
                result = this;

                bool sortAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

                // The cached parameter is reused so a cached member source and this lambda refer
                // to one ParameterExpression. Otherwise a fresh d is created.
                System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                // Builds d => source._975546977 as a bool-valued selector over TElement.
                System.Linq.Expressions.Expression<Func<TElement, bool>> keySelector =
                    System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(
                            SortContext.CachedMemberSource ?? parameter,
                            "_975546977"),
                        parameter) as System.Linq.Expressions.Expression<Func<TElement, bool>>;

                Func<TElement, bool> keySelector_Compiled = keySelector.Compile();

                // A query counts as ordered only if its Expression's type is IOrderedQueryable.
                // Then this column becomes a ThenBy tie-breaker; otherwise it starts a new
                // OrderBy.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                    Enum = sortAscending ? (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector) : (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<TElement>)
                    Enum = sortAscending ? (Enum as IQueryable<TElement>).OrderBy(keySelector) : (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<TElement>)
                    Enum = sortAscending ? (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelector_Compiled) : (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelector_Compiled);
                else
                    Enum = sortAscending ? Enum.OrderBy(keySelector_Compiled) : Enum.OrderByDescending(keySelector_Compiled);
            }

            /// <summary>
            /// Uses the caller's parameter and member source. It records the parameter in
            /// SortContext but leaves any cached member source as it was.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out QueryStage result, out bool succeeded)
            {
                succeeded = true;
                result = this;

                bool sortAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Storing the parameter lets later calls of the parameterless overload build
                // lambdas on the same ParameterExpression.
                SortContext.CachedParameter = parameter;

                System.Linq.Expressions.Expression<Func<TElement, bool>> keySelector =
                    System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(
                            memberSource,
                            "_975546977"),
                        parameter) as System.Linq.Expressions.Expression<Func<TElement, bool>>;

                Func<TElement, bool> keySelector_Compiled = keySelector.Compile();

                // An in-memory sequence that is already ordered keeps its earlier keys as primary
                // through ThenBy. Any other sequence gets a fresh OrderBy using the compiled
                // delegate.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                    Enum = sortAscending ? (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector) : (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<TElement>)
                    Enum = sortAscending ? (Enum as IQueryable<TElement>).OrderBy(keySelector) : (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<TElement>)
                    Enum = sortAscending ? (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelector_Compiled) : (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelector_Compiled);
                else
                    Enum = sortAscending ? Enum.OrderBy(keySelector_Compiled) : Enum.OrderByDescending(keySelector_Compiled);
            }
        }
    }


}
