/*
 * Builds sorted and filtered item sequences for a file list. ItemListQuery.Enumerate starts from
 * Source and passes it through several sorters: the query context's sorter, that sorter's
 * successor chain, then each criterion's sorter. It then adds a Where filter made from
 * BuildPredicate and FilterExpression. Each sort class orders a sequence by one string member,
 * named by its Property value, and picks OrderBy or ThenBy in expression-tree or delegate form to
 * match what the sequence already is. The classes share SortContext, where one Append overload
 * caches a parameter that the other reuses. Each InitializeSteps fills Items with instances of
 * other sort classes, adding more when FileSystemSyncView.IsInitialized is set.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Linq;
    using System;
    using System.Linq.Expressions;
    using Expression = System.Linq.Expressions.Expression;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System.Windows;
    using System.Windows.Controls;
    public partial class FileListView17 : DependencyObject, IPagedDocument
    {
        public partial class ItemListQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Returns Source sorted and then filtered, or null with success false as soon as any
            /// sorter or BuildPredicate reports failure. The entry argument is used only to build
            /// the predicate.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool success)
            {
                // Starts optimistic; every later failure check returns null straight away, so a
                // caller must test success before using the result.
                success = true;
                IEnumerable<ItemType> items;
                // Either branch wraps Source in an identity Select, so the sorters below get a new
                // sequence to reassign through ref. An IQueryable stays IQueryable, which keeps
                // the later sort and filter steps in expression-tree form for the provider.
                if (QueryContext.IsAscending)
                    items = (Source is IQueryable<ItemType> ? ((IQueryable<ItemType>)Source).Select(d => d) : Source.Select(d => d));
                else
                    items = (Source is IQueryable<ItemType> ? ((IQueryable<ItemType>)Source).Select(d => d) : Source.Select(d => d));
                AppendResult result;
                // The primary sort comes first, so its OrderBy becomes the main key and every
                // later sorter lands on the ThenBy path. This call passes the context's direction
                // explicitly rather than letting the sorter fall back to DefaultAscending.
                QueryContext.Sorter.Append(ref items, QueryContext.IsAscending, out result, out success);
                if (!success)
                    return null;
                // The sorter hands itself back as result, and its Successor chain is applied next.
                // Each link calls Append and then its own Successor, stopping at the first
                // failure.
                if (result != null && result.Successor != null)
                {
                    result.Successor.ApplyChain(ref items, out success);
                    if (!success)
                        return null;
                }
                // Criteria being null or empty both skip this block. Each criterion's sorter adds
                // one more ThenBy key in the same direction as the primary sort.
                if (Criteria != null)
                {
                    if (Criteria.Length > 0)
                    {
                        foreach (FileNode node in Criteria)
                        {
                            // A failure from any criterion sorter abandons the whole query,
                            // including sort keys already added.
                            node.Sorter.Append(ref items, QueryContext.IsAscending, out result, out success);
                            if (!success)
                                return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combinedPredicate = null;
                // The predicate must use the same ParameterExpression as FilterExpression, or
                // joining the two bodies with AndAlso would give a lambda with an unbound
                // parameter. With no FilterExpression, one parameter is created once, kept in the
                // parameter field and reused on later calls.
                ParameterExpression param = (FilterExpression == null ? (parameter == null ? parameter = Expression.Parameter(typeof(ItemType), "d") : parameter) : FilterExpression.Parameters[0]);
                // Collects the criterion names in Criteria order for BuildPredicate. When Criteria
                // is null this stays empty and an empty array is passed.
                List<string> names = new List<string>();
                if (Criteria != null)
                foreach (FileNode node in Criteria)
                {
                    names.Add(node.Name);
                }
                // BuildPredicate supplies both forms of the same test: an expression for queryable
                // sources and a delegate for in-memory ones. Either may come back null when there
                // is nothing to filter on.
                BuildPredicate(entry, names.ToArray(), param, out filterExpression, out predicate, out success);
                if (!success)
                    return null;
                // When both filters exist they are joined, so an item must pass both. When only
                // FilterExpression exists it is used alone.
                if (FilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        // Reuses the built body and FilterExpression's body under the shared param
                        // from above, so the combined tree has one parameter.
                        filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpression.Body, FilterExpression.Body), param);
                        // Delegate counterpart of the joined expression. The && stops before
                        // FilterPredicate when the built predicate already rejects the item.
                        combinedPredicate = (d => predicate.Invoke(d) && FilterPredicate.Invoke(d));
                    }
                    else
                    {
                        // No predicate came from BuildPredicate, so the external filter and its
                        // delegate are taken as they are.
                        filterExpression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // With no filter expression at all, items is returned sorted but unfiltered.
                if (filterExpression != null)
                {
                    // A Where added after OrderBy or ThenBy keeps the order already set. For
                    // queryables the expression form lets the provider translate the filter;
                    // in-memory sequences use the combined delegate when one was built, otherwise
                    // the single predicate.
                    if (items is IQueryable<ItemType>)
                        items = ((IQueryable<ItemType>) items).Where(filterExpression);
                    else
                        items = items.Where(combinedPredicate != null ? combinedPredicate : predicate);
                }
                return items;
            }
        }
        /// <summary>
        /// Sort step keyed by the member whose name Property returns, with Name "FileID". Its
        /// Append overloads add that key as a primary or secondary ordering.
        /// </summary>
        public class FileIdSort<ItemType> : AppendResult
        {
            public FileIdSort()
            {
            }
            public FileIdSort(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            public FileIdSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            /// <summary>
            /// The copy comes from the parameterless constructor, so the flags set by the other
            /// constructors are not carried over from this instance.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileIdSort<ItemType>();
            }
            public override string Name
            {
                get
                {
                    return "FileID";
                }
            }
            /// <summary>
            /// Returns the same member name the Append overloads pass to PropertyOrField, so both
            /// refer to one member.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "__390303800";
                }
            }
            /// <summary>
            /// The getter always returns null and the setter discards the value; chaining in this
            /// class goes through Successor instead.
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
            /// Append is called with no direction, so DefaultAscending applies. The result out
            /// value is this instance, so the recursion continues through this.Successor and stops
            /// at the first step that reports failure.
            /// </summary>
            public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool success)
            {
                AppendResult current;
                Append(ref Enum, out current, out success);
                if (current.Successor != null && success)
                    current.Successor.ApplyChain(ref Enum, out success);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool success)
            {
                Append(ref Enum, default(bool?), out result, out success);
            }
            /// <summary>
            /// When sortAscending is null the direction comes from DefaultAscending. For example,
            /// ApplyChain passes null, while Enumerate passes QueryContext.IsAscending. This
            /// overload never sets success to false.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = this;
                bool ascending = (sortAscending.HasValue ? sortAscending.Value : DefaultAscending);
                // Reuses the parameter cached by the parameter-taking Append overload when there
                // is one. Otherwise it makes a new one typed as ItemType.
                ParameterExpression param = (SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter);
                // With a cached member source, the key is read from a member of that expression
                // instead of from the parameter itself. Either way the lambda body reads the
                // member named by Property.
                Expression<Func<TElement, string>> keySelector = (SortContext.CachedMemberSource == null ? Expression.Lambda(Expression.PropertyOrField(param, "__390303800"), param) : Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__390303800"), param)) as Expression<Func<TElement, string>>;
                // The compiled delegate is used only for in-memory sequences. Queryables get the
                // expression tree so a provider can translate it.
                Func<TElement, string> compiledKey = keySelector.Compile();
                // Queryable providers may return objects that implement IOrderedQueryable even
                // before any OrderBy. Only an expression typed IOrderedQueryable, as produced by
                // OrderBy or ThenBy, shows a real ordering exists. Example: Select(d => d) on a
                // queryable has type IQueryable, so this step does OrderBy; the next sorter then
                // sees an ordered expression and does ThenBy.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else
                    if (Enum is IQueryable<TElement>)
                {
                    // There is no prior ordering, so this key becomes the primary one and replaces
                    // any order the provider might give.
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else
                        if (Enum is IOrderedEnumerable<TElement>)
                {
                    // An in-memory sequence already ordered by an earlier step keeps that order as
                    // the major key, and this member breaks ties.
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
                }
                else
                {
                    // A plain enumerable, such as a list passed through Select, gets a new
                    // ordering. Its result is an IOrderedEnumerable, so the next step takes the
                    // ThenBy branch.
                    if (ascending)
                        Enum = Enum.OrderBy(compiledKey);
                    else
                        Enum = Enum.OrderByDescending(compiledKey);
                }
            }
            /// <summary>
            /// Takes the lambda parameter and the member's owner expression from the caller, so the
            /// key can be read from an expression built on that parameter rather than from the
            /// parameter directly.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = this;
                bool ascending = (sortAscending.HasValue ? sortAscending.Value : DefaultAscending);
                // Stores the parameter in SortContext so later calls to the other Append overload
                // build their keys on this same parameter.
                SortContext.CachedParameter = parameter;
                // The lambda binds the given parameter and reads the member named by Property from
                // source. source must be built on that parameter for the tree to be complete.
                Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, "__390303800"), parameter) as Expression<Func<TElement, string>>;
                Func<TElement, string> compiledKey = keySelector.Compile();
                // Same four-way choice as the other overload: real queryable ordering, then
                // queryable, then in-memory ordering, then plain enumerable.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else
                    if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else
                        if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(compiledKey);
                    else
                        Enum = Enum.OrderByDescending(compiledKey);
                }
            }
            /// <summary>
            /// Builds this step's Items list: 8 fixed sort steps, plus 16 more when
            /// FileSystemSyncView.IsInitialized is set, plus at most one GroupMarker column. That
            /// gives between 8 and 25 entries, and this class itself is not among them.
            /// </summary>
            protected override void InitializeSteps()
            {
                // Each constructor's four flags are passed in order as isFileAttribute, isSet,
                // isRequired and isNegated.
                List<AppendResult> steps = new List<AppendResult> {
                        new ImageTitleSort<ItemType>(true, false, false, false), 
                        new DateSortColumn<ItemType>(true, false, false, false), 
                        new TakenOnSortCriterion<ItemType>(true, false, false, false), 
                        new RatingSortColumn<ItemType>(true, true, false, false), 
                        new AuthorColumn<ItemType>(true, false, false, false), 
                        new AuthorSortColumn<ItemType>(true, false, false, false), 
                        new DoubleSortColumn<ItemType>(true, true, false, false), 
                        new ImageWidthColumn<ItemType>(true, true, false, false)};
                // These 15 steps are added only once FileSystemSyncView reports it is initialized.
                // Before that the list holds just the 8 base steps.
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[] {
                            new KeywordSortColumn<ItemType>(false, false, false, true), 
                            new ArtistSortColumn<ItemType>(false, false, false, true), 
                            new AlbumSortColumn<ItemType>(true, false, false, true), 
                            new YearSortColumn<ItemType>(true, true, true, false), 
                            new CompactMenu<ItemType>(true, false, false, false), 
                            new CreatedSortColumn<ItemType>(true, true, false, true), 
                            new DurationSortColumn<ItemType>(false, false, true, false), 
                            new BitrateSortColumn<ItemType>(false, false, true, false), 
                            new HeightSortColumn<ItemType>(false, false, false, false), 
                            new ChannelSortColumn<ItemType>(true, true, true, false), 
                            new LengthSortColumn<ItemType>(true, true, true, false), 
                            new ColorSortColumn<ItemType>(true, true, false, false), 
                            new TagSortColumn<ItemType>(true, true, false, false), 
                            new GenreSortColumn<ItemType>(true, true, false, false), 
                            new ReadOnlyTableLayout<ItemType>(true, true, false, true)
                        });
                }
                // Checks the flag again on its own. SettableColumn uses the three-argument
                // constructor, so its IsRequired is left at the base default.
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[] {
                            new SettableColumn<ItemType>(false, false, false)
                        });
                }
                // When this step has default sorting disabled, the child steps keep their own
                // DisableDefaultSort values and no group column is added.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult step in steps)
                    {
                        // Re-enables default sorting on every step collected so far. The
                        // GroupMarker added below is not touched by this loop.
                        step.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            // Only the first GroupMarker in ColumnSource.Columns is appended, and
                            // it goes last, after every sort step. The loop stops at it, so later
                            // markers are ignored.
                            if (column is GroupMarker)
                            {
                                steps.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items receives a snapshot array, so later changes to the local list would not
                // reach it.
                Items = steps.ToArray();
            }
        }
        /// <summary>
        /// Sort step with Name "ImageTitle". It works like FileIdSort but keys on the member named
        /// by its own Property value.
        /// </summary>
        public class ImageTitleSort<ItemType> : AppendResult
        {
            public ImageTitleSort()
            {
            }
            public ImageTitleSort(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            public ImageTitleSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            /// <summary>
            /// Like FileIdSort.Clone, the copy starts from the parameterless constructor and does
            /// not take this instance's flags.
            /// </summary>
            public override AppendResult Clone()
            {
                return new ImageTitleSort<ItemType>();
            }
            public override string Name
            {
                get
                {
                    return "ImageTitle";
                }
            }
            public override string Property
            {
                get
                {
                    return "__1473732534";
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
            /// Same chaining as FileIdSort.ApplyChain: sort with the default direction, then hand
            /// the sequence to this.Successor while success holds.
            /// </summary>
            public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool success)
            {
                AppendResult current;
                Append(ref Enum, out current, out success);
                if (current.Successor != null && success)
                    current.Successor.ApplyChain(ref Enum, out success);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool success)
            {
                Append(ref Enum, default(bool?), out result, out success);
            }
            /// <summary>
            /// Direction falls back to DefaultAscending when sortAscending is null, exactly as in
            /// FileIdSort.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = this;
                bool ascending = (sortAscending.HasValue ? sortAscending.Value : DefaultAscending);
                ParameterExpression param = (SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter);
                // The member name here must match what Property returns. The cached member source,
                // when present, replaces the parameter as the expression the member is read from.
                Expression<Func<TElement, string>> keySelector = (SortContext.CachedMemberSource == null ? Expression.Lambda(Expression.PropertyOrField(param, "__1473732534"), param) : Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__1473732534"), param)) as Expression<Func<TElement, string>>;
                Func<TElement, string> compiledKey = keySelector.Compile();
                // An OrderBy is chosen only when no real ordering exists yet, so applying this
                // step after another turns it into a secondary key.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else
                    if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else
                        if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(compiledKey);
                    else
                        Enum = Enum.OrderByDescending(compiledKey);
                }
            }
            /// <summary>
            /// Also caches the caller's parameter in SortContext for the parameterless Append
            /// overload to pick up on later calls.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = this;
                bool ascending = (sortAscending.HasValue ? sortAscending.Value : DefaultAscending);
                SortContext.CachedParameter = parameter;
                Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, "__1473732534"), parameter) as Expression<Func<TElement, string>>;
                Func<TElement, string> compiledKey = keySelector.Compile();
                // Same selection between queryable and in-memory forms as the other Append
                // overload of this class.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else
                    if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else
                        if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
                }
                else
                {
                    if (ascending)
                        Enum = Enum.OrderBy(compiledKey);
                    else
                        Enum = Enum.OrderByDescending(compiledKey);
                }
            }
            /// <summary>
            /// Mirrors FileIdSort.InitializeSteps, with FileIdSort in the first slot in place of
            /// this class, and the same conditional groups, re-enabling loop and GroupMarker rule.
            /// </summary>
            protected override void InitializeSteps()
            {
                // FileIdSort is created with all four flags false, unlike the other base steps,
                // which set isFileAttribute.
                List<AppendResult> steps = new List<AppendResult> {
                        new FileIdSort<ItemType>(false, false, false, false), 
                        new DateSortColumn<ItemType>(true, false, false, false), 
                        new TakenOnSortCriterion<ItemType>(true, false, false, false), 
                        new RatingSortColumn<ItemType>(true, true, false, false), 
                        new AuthorColumn<ItemType>(true, false, false, false), 
                        new AuthorSortColumn<ItemType>(true, false, false, false), 
                        new DoubleSortColumn<ItemType>(true, true, false, false), 
                        new ImageWidthColumn<ItemType>(true, true, false, false)};
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[] {
                            new KeywordSortColumn<ItemType>(false, false, false, true), 
                            new ArtistSortColumn<ItemType>(false, false, false, true), 
                            new AlbumSortColumn<ItemType>(true, false, false, true), 
                            new YearSortColumn<ItemType>(true, true, true, false), 
                            new CompactMenu<ItemType>(true, false, false, false), 
                            new CreatedSortColumn<ItemType>(true, true, false, true), 
                            new DurationSortColumn<ItemType>(false, false, true, false), 
                            new BitrateSortColumn<ItemType>(false, false, true, false), 
                            new HeightSortColumn<ItemType>(false, false, false, false), 
                            new ChannelSortColumn<ItemType>(true, true, true, false), 
                            new LengthSortColumn<ItemType>(true, true, true, false), 
                            new ColorSortColumn<ItemType>(true, true, false, false), 
                            new TagSortColumn<ItemType>(true, true, false, false), 
                            new GenreSortColumn<ItemType>(true, true, false, false), 
                            new ReadOnlyTableLayout<ItemType>(true, true, false, true)
                        });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[] {
                            new SettableColumn<ItemType>(false, false, false)
                        });
                }
                // As in FileIdSort, the re-enabling loop and the GroupMarker append happen only
                // while this step's own DisableDefaultSort is false.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult step in steps)
                    {
                        step.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                steps.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items = steps.ToArray();
            }
        }
        public partial class DateSortColumn<ItemType> : AppendResult
        {
            /// <summary>
            /// The parameterless constructor leaves every flag at the base default; Clone relies on
            /// it.
            /// </summary>
            public DateSortColumn()
            {
            }
            public DateSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            public DateSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            /// <summary>
            /// Returns a fresh DateSortColumn with default flags rather than a copy of this
            /// instance's settings.
            /// </summary>
            public override AppendResult Clone()
            {
                return new DateSortColumn<ItemType>();
            }
            /// <summary>
            /// Name returns "ImageSubject", so lookups by Name find this class under that value
            /// rather than under its type name.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "ImageSubject";
                }
            }
            public override string Property
            {
                get
                {
                    return "__2032496829";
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
            /// Chains like the other sort steps: Append with the default direction, then
            /// this.Successor's ApplyChain if one exists and success holds.
            /// </summary>
            public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool success)
            {
                AppendResult current;
                Append(ref Enum, out current, out success);
                if (current.Successor != null && success)
                    current.Successor.ApplyChain(ref Enum, out success);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool success)
            {
                Append(ref Enum, default(bool?), out result, out success);
            }
            /// <summary>
            /// Applies the member named by Property as the next sort key, with direction from
            /// sortAscending or else DefaultAscending.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = this;
                bool ascending = (sortAscending.HasValue ? sortAscending.Value : DefaultAscending);
                ParameterExpression param = (SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter);
                // The key reads from SortContext.CachedMemberSource when one is cached; otherwise
                // it reads from the parameter.
                Expression<Func<TElement, string>> keySelector = (SortContext.CachedMemberSource == null ? Expression.Lambda(Expression.PropertyOrField(param, "__2032496829"), param) : Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__2032496829"), param)) as Expression<Func<TElement, string>>;
                Func<TElement, string> compiledKey = keySelector.Compile();
                // An ordered expression type means an earlier OrderBy ran on this queryable, so
                // this key is added with ThenBy and does not reset that order.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else
                    if (Enum is IQueryable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else
                        if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (ascending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
                }
                else
                {
                    // The fallback for unordered in-memory sequences: this key becomes the primary
                    // ordering, and the result is an IOrderedEnumerable for any step after it.
                    if (ascending)
                        Enum = Enum.OrderBy(compiledKey);
                    else
                        Enum = Enum.OrderByDescending(compiledKey);
                }
            }
        }
    }
}
