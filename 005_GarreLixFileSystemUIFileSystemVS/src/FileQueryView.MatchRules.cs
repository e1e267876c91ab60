/*
 * Defines sort criteria nested in FileQueryView. Each BuildRules fills Items with the other
 * criteria, leaving out its own type, adds a larger set when FileSystemSyncView.IsInitialized,
 * and, unless default sorting is disabled, appends the first GroupMarker column. InListRule and
 * LikeRule also order a sequence by one string member: the Append overloads pick OrderBy or
 * ThenBy, on an expression-tree or an in-memory source, depending on whether an ordering is
 * already in place. Criteria applied one after another through ApplyChain therefore become
 * primary, secondary and later keys. The parameter-taking Append stores its parameter in
 * SortContext.CachedParameter, which the simpler overload later reuses, so call order matters.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    public partial class FileQueryView : DependencyObject, IPagedDocument
    {
        public partial class DefaultRuleSet<ItemType> : SortCriterion
        {
            /// <summary>
            /// Fills Items with every sibling criterion except DefaultRuleSet itself. Worked count:
            /// 8 entries always, plus 15 and then 1 more when FileSystemSyncView.IsInitialized,
            /// giving 24. One GroupMarker may follow, giving 25.
            /// </summary>
            protected override void BuildRules()
            {
                List<SortCriterion> rules;
                SortCriterion rule;
                // Base entries present whatever the sync state. The four flags are passed
                // positionally to each constructor as isFileAttribute, isSet, isRequired and
                // isNegated, so their order must match the four-argument constructors.
                rules = new List<SortCriterion>(
                        new SortCriterion[] 
                        {
                            new ColumnGroup<ItemType>(false, false, false, false),
                            new AppTitleColumn<ItemType>(true, false, false, true),
                            new AppVersionColumn<ItemType>(true, false, false, true),
                            new AppCopyrightColumn<ItemType>(true, false, false, false),
                            new DescriptionNode<ItemType>(true, false, false, false),
                            new FavoriteShellEntry<ItemType>(true, false, false, true),
                            new InListRule<ItemType>(true, false, false, true),
                            new LikeRule<ItemType>(true, false, false, true),
                        });

                // Criteria that are offered only once the sync view has been initialized. When the
                // flag is false the list stops at the 8 base entries.
                if (FileSystemSyncView.IsInitialized)
                {
                    rules.AddRange(new SortCriterion[]
                    {
                        new AssemblyNameRule<ItemType>(false, false, false, true),
                        new CompanyNameRule<ItemType>(false, false, false, true),
                        new BetweenRule<ItemType>(true, false, false, true),
                        new AndGroupRule<ItemType>(true, true, true, false),
                        new BookmarkShellEntry<ItemType>(true, false, false, false),
                        new FormNode<ItemType>(true, true, false, true),
                        new ArchiveCatalogPage<ItemType>(false, false, true, false),
                        new MethodNode<ItemType>(false, false, true, false),
                        new DefaultLayout<ItemType>(false, false, false, false),
                        new ButtonNode<ItemType>(true, true, true, false),
                        new ListNode<ItemType>(true, true, true, false),
                        new ArchiveEntryBuilder<ItemType>(true, true, false, false),
                        new BooleanRule<ItemType>(true, true, false, false),
                        new IdentityRule<ItemType>(true, true, false, false),
                        new FilterRuleSet<ItemType>(true, true, false, true)
                    });
                }

                // Checked a second time so that ExtraNode always lands after the 15 entries above,
                // making it the last generated entry. ExtraNode is built with the three-flag
                // constructor, so its isRequired value is left at whatever default the type gives
                // it.
                if (FileSystemSyncView.IsInitialized)
                {
                    rules.AddRange(new SortCriterion[] { new ExtraNode<ItemType>(false, false, false) });
                }

                // Runs only when this criterion's own DisableDefaultSort is false. That setting is
                // passed down by clearing the flag on every generated child.
                if (!DisableDefaultSort)
                {
                    // Touches only the generated entries. The GroupMarker added below is appended
                    // later, so its own DisableDefaultSort value is left as it was.
                    foreach (var item in rules)
                    {
                        rule = item;
                        rule.DisableDefaultSort = false;
                    }

                    // With no ColumnSource, or with no GroupMarker among its columns, nothing is
                    // appended and Items holds only the generated criteria.
                    if (ColumnSource != null)
                    {
                        foreach (var column in ColumnSource.Columns)
                        {
                            rule = column;
                            // Only the first GroupMarker is taken; the break ignores any later
                            // ones. The column instance itself is added, not a copy, so Items and
                            // ColumnSource.Columns share that object.
                            if (rule is GroupMarker)
                            {
                                rules.Add(rule);
                                break;
                            } 
                        }
                    }
                }

                // Items is replaced wholesale by an array snapshot of the list, so the result
                // reflects only this build.
                Items = rules.ToArray();

            }
        }

        /// <summary>
        /// A criterion that sorts by a single string member of the item, named by Property. It also
        /// builds its own list of sibling criteria.
        /// </summary>
        public class InListRule<ItemType> : SortCriterion
        {
            /// <summary>
            /// Leaves every flag at its default. Clone uses this constructor.
            /// </summary>
            public InListRule() { }
            /// <summary>
            /// The three-flag form does not assign IsRequired, so that flag keeps its default.
            /// </summary>
            public InListRule(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            /// <summary>
            /// Sets all four flags, in the same order used by every BuildRules call in this
            /// document.
            /// </summary>
            public InListRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            /// <summary>
            /// Returns a fresh instance made with the parameterless constructor, so none of this
            /// instance's flag values or chain links are carried over.
            /// </summary>
            public override SortCriterion Clone()
            {
                return new InListRule<ItemType>();
            }

            /// <summary>
            /// Display name of the criterion, given as a fixed literal.
            /// </summary>
            public override string Name { get { return "AppRuntimeVersion"; } }
            /// <summary>
            /// Member name read from each item by the Append overloads. The lambda built there uses
            /// this same literal, so the two must stay identical.
            /// </summary>
            public override string Property { get { return "__28005136"; } }
            /// <summary>
            /// Always reads as null and ignores assignments. Chaining instead goes through
            /// NextInChain, as ApplyChain shows.
            /// </summary>
            public override SortCriterion Next { get { return null; } set { } }

            /// <summary>
            /// Applies this criterion, then hands the sequence to the next criterion in the chain,
            /// which does the same. Recursion stops at the first criterion whose NextInChain is
            /// null, or as soon as a step reports failure.
            /// </summary>
            public override void ApplyChain<TElement>(
                ref System.Collections.Generic.IEnumerable<TElement> Enum,
                out bool success)
            {
                SortCriterion last;
                // Append sets last to this instance, so the check below follows this criterion's
                // own NextInChain.
                Append<TElement>(ref Enum, out last, out success);
                // The Append overloads in this class only ever set success to true, so here the
                // walk stops only when NextInChain is null.
                if (last.NextInChain != null && success)
                    last.NextInChain.ApplyChain<TElement>(ref Enum, out success);
            }
            /// <summary>
            /// Sorts using DefaultAscending as the direction, by passing a null ascending value to
            /// the overload below.
            /// </summary>
            public override void Append<TElement>(
                ref System.Collections.Generic.IEnumerable<TElement> Enum,
                out SortCriterion last,
                out bool success)
            {
                Append<TElement>(ref Enum, null, out last, out success);
            }
            /// <summary>
            /// Adds one ordering step on the Property member, in the direction given by ascending
            /// or, when that is null, DefaultAscending.
            /// </summary>
            public override void Append<TElement>(
                ref System.Collections.Generic.IEnumerable<TElement> Enum,
                bool? ascending,
                out SortCriterion last,
                out bool success)
            {
                // Both out values are set before any expression work, and success is never changed
                // afterwards.
                success = true;
                last = this;
                bool isAscending = ascending != null ? ascending.Value : DefaultAscending;

                // Reuses a parameter cached by an earlier call to the parameter-taking overload,
                // so expressions built across the chain share one ParameterExpression. Only when
                // nothing is cached is a new one made, typed as ItemType.
                System.Linq.Expressions.ParameterExpression parameter =
                    SortContext.CachedParameter != null ? SortContext.CachedParameter : System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                // Builds an expression of the form d => d.member, reading from the cached member
                // source if one exists and from the parameter otherwise. The as cast yields an
                // Expression<Func<TElement,string>> only when the parameter type is TElement and
                // the member is string-typed; otherwise lambda is null and the Compile call that
                // follows fails.
                System.Linq.Expressions.Expression<System.Func<TElement, string>> lambda =
                    System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(
                            SortContext.CachedMemberSource != null ? SortContext.CachedMemberSource : parameter,
                            "__28005136"),
                        new System.Linq.Expressions.ParameterExpression[] { parameter }
                        ) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;

                // The compiled delegate is used only by the two in-memory branches. The queryable
                // branches keep the expression tree so a query provider can translate it.
                System.Func<TElement, string> orderFunc = lambda.Compile();

                // Standard queryables can implement IOrderedQueryable even before any ordering is
                // applied. The static type of the query's expression equals
                // IOrderedQueryable<TElement> only when the last operator was an OrderBy or
                // ThenBy, so only then is a secondary ThenBy key added.
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                {
                    if (isAscending) Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(lambda);
                    else Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(lambda);
                }
                else if (Enum is System.Linq.IQueryable<TElement>)
                {
                    // An unordered queryable starts a new ordering, which becomes the primary key
                    // for later criteria.
                    if (isAscending) Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(lambda);
                    else Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(lambda);
                }
                else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
                {
                    // An in-memory sequence that is already ordered gets a secondary key. For
                    // example, a List first sorted by another criterion arrives here, so ties from
                    // that key are broken by this member.
                    if (isAscending) Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(orderFunc);
                    else Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(orderFunc);
                }
                else
                {
                    // A plain in-memory sequence, such as a List on the first step of a chain,
                    // gets its primary ordering with the compiled delegate. The result is an
                    // IOrderedEnumerable, so the next criterion in the chain takes the ThenBy
                    // branch.
                    if (isAscending) Enum = Enum.OrderBy(orderFunc);
                    else Enum = Enum.OrderByDescending(orderFunc);
                }
            }

            /// <summary>
            /// Variant that takes the parameter and the source of the member explicitly.
            /// memberSource must be expressed in terms of parameter, because the lambda binds only
            /// that parameter.
            /// </summary>
            public override void Append<TElement>(
                System.Linq.Expressions.ParameterExpression parameter,
                System.Linq.Expressions.Expression memberSource,
                ref System.Collections.Generic.IEnumerable<TElement> Enum,
                bool? ascending,
                out SortCriterion last,
                out bool success)
            {
                // The direction is chosen exactly as in the overload above: the ascending argument
                // when given, otherwise DefaultAscending.
                success = true;
                last = this;
                bool isAscending = ascending != null ? ascending.Value : DefaultAscending;
                // Stores the parameter in shared SortContext state, so a later call to the
                // ascending-only overload reuses it. This overload does not set
                // CachedMemberSource.
                SortContext.CachedParameter = parameter;

                // Reads the Property member directly from the given memberSource, with no fallback
                // to the cache. The same as-cast condition applies as in the overload above.
                System.Linq.Expressions.Expression<System.Func<TElement, string>> lambda =
                    System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(memberSource,
                            "__28005136"),
                        new System.Linq.Expressions.ParameterExpression[] { parameter }
                        ) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;

                System.Func<TElement, string> orderFunc = lambda.Compile();

                // The same four-way choice as the other overload. ThenBy is used only when a prior
                // ordering is provably present, either in the query expression or in the in-memory
                // type.
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                {
                    if (isAscending) Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(lambda);
                    else Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(lambda);
                }
                else if (Enum is System.Linq.IQueryable<TElement>)
                {
                    if (isAscending) Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(lambda);
                    else Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(lambda);
                }
                else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
                {
                    // Secondary key on an already ordered in-memory sequence.
                    if (isAscending) Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(orderFunc);
                    else Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(orderFunc);
                }
                else
                {
                    // First ordering of an in-memory sequence.
                    if (isAscending) Enum = Enum.OrderBy(orderFunc);
                    else Enum = Enum.OrderByDescending(orderFunc);
                }
            }

            /// <summary>
            /// Built like DefaultRuleSet's list, except that here DefaultRuleSet is included and
            /// InListRule, this type, is left out. With sync initialized this again yields 24
            /// entries before any GroupMarker.
            /// </summary>
            protected override void BuildRules()
            {
                List<SortCriterion> rules;
                SortCriterion rule;
                rules = new List<SortCriterion>(
                        new SortCriterion[] 
                        {
                            new ColumnGroup<ItemType>(false, false, false, false),
                            new AppTitleColumn<ItemType>(true, false, false, true),
                            new AppVersionColumn<ItemType>(true, false, false, true),
                            new AppCopyrightColumn<ItemType>(true, false, false, false),
                            new DescriptionNode<ItemType>(true, false, false, false),
                            new FavoriteShellEntry<ItemType>(true, false, false, true),
                            new DefaultRuleSet<ItemType>(true, false, false, true),
                            new LikeRule<ItemType>(true, false, false, true),
                        });

                // The same 15 sync-only criteria as DefaultRuleSet, added only when the flag is
                // true.
                if (FileSystemSyncView.IsInitialized)
                {
                    rules.AddRange(new SortCriterion[]
                    {
                        new AssemblyNameRule<ItemType>(false, false, false, true),
                        new CompanyNameRule<ItemType>(false, false, false, true),
                        new BetweenRule<ItemType>(true, false, false, true),
                        new AndGroupRule<ItemType>(true, true, true, false),
                        new BookmarkShellEntry<ItemType>(true, false, false, false),
                        new FormNode<ItemType>(true, true, false, true),
                        new ArchiveCatalogPage<ItemType>(false, false, true, false),
                        new MethodNode<ItemType>(false, false, true, false),
                        new DefaultLayout<ItemType>(false, false, false, false),
                        new ButtonNode<ItemType>(true, true, true, false),
                        new ListNode<ItemType>(true, true, true, false),
                        new ArchiveEntryBuilder<ItemType>(true, true, false, false),
                        new BooleanRule<ItemType>(true, true, false, false),
                        new IdentityRule<ItemType>(true, true, false, false),
                        new FilterRuleSet<ItemType>(true, true, false, true)
                    });
                }

                // ExtraNode goes last among the generated entries.
                if (FileSystemSyncView.IsInitialized)
                {
                    rules.AddRange(new SortCriterion[] { new ExtraNode<ItemType>(false, false, false) });
                }

                // Clearing the flag on the children happens only when this criterion does not
                // disable default sorting itself.
                if (!DisableDefaultSort)
                {
                    foreach (var item in rules)
                    {
                        rule = item;
                        rule.DisableDefaultSort = false;
                    }

                    // Appends at most one GroupMarker, the first one found, and shares that
                    // instance with ColumnSource.
                    if (ColumnSource != null)
                    {
                        foreach (var column in ColumnSource.Columns)
                        {
                            rule = column;
                            if (rule is GroupMarker)
                            {
                                rules.Add(rule);
                                break;
                            } 
                        }
                    }
                }

                // The array snapshot replaces any earlier Items.
                Items = rules.ToArray();

            }
        }

        /// <summary>
        /// Sorts by a different string member than InListRule, named by Property, using the same
        /// ordering logic. Its BuildRules leaves out LikeRule itself.
        /// </summary>
        public class LikeRule<ItemType> : SortCriterion
        {
            /// <summary>
            /// Parameterless form used by Clone; all flags keep their defaults.
            /// </summary>
            public LikeRule() { }
            /// <summary>
            /// IsRequired is not assigned in this form.
            /// </summary>
            public LikeRule(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public LikeRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            /// <summary>
            /// A new default instance; this instance's flags are not copied.
            /// </summary>
            public override SortCriterion Clone()
            {
                return new LikeRule<ItemType>();
            }

            /// <summary>
            /// Fixed display name for this criterion.
            /// </summary>
            public override string Name { get { return "AppTargetFramework"; } }
            /// <summary>
            /// Must match the member literal used in both Append overloads below.
            /// </summary>
            public override string Property { get { return "__577856699"; } }
            /// <summary>
            /// Always null; assignments are discarded.
            /// </summary>
            public override SortCriterion Next { get { return null; } set { } }

            /// <summary>
            /// Applies this ordering, then continues down the NextInChain links, stopping at the
            /// first null link.
            /// </summary>
            public override void ApplyChain<TElement>(
                ref System.Collections.Generic.IEnumerable<TElement> Enum,
                out bool success)
            {
                SortCriterion last;
                Append<TElement>(ref Enum, out last, out success);
                // last is this instance, because Append sets it, so the walk follows this
                // criterion's NextInChain.
                if (last.NextInChain != null && success)
                    last.NextInChain.ApplyChain<TElement>(ref Enum, out success);
            }
            /// <summary>
            /// Sorts in DefaultAscending order by passing null as the direction.
            /// </summary>
            public override void Append<TElement>(
                ref System.Collections.Generic.IEnumerable<TElement> Enum,
                out SortCriterion last,
                out bool success)
            {
                Append<TElement>(ref Enum, null, out last, out success);
            }
            /// <summary>
            /// Builds a key selector on the Property member and adds it as a primary or secondary
            /// ordering.
            /// </summary>
            public override void Append<TElement>(
                ref System.Collections.Generic.IEnumerable<TElement> Enum,
                bool? ascending,
                out SortCriterion last,
                out bool success)
            {
                success = true;
                // This criterion is the end of the step it adds, which ApplyChain relies on.
                last = this;
                bool isAscending = ascending != null ? ascending.Value : DefaultAscending;

                // A parameter cached by the explicit overload takes priority, so all steps in one
                // chain bind the same parameter.
                System.Linq.Expressions.ParameterExpression parameter =
                    SortContext.CachedParameter != null ? SortContext.CachedParameter : System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                // Uses CachedMemberSource when set, otherwise the parameter itself. The cast
                // succeeds only for a string member on TElement; otherwise lambda is null.
                System.Linq.Expressions.Expression<System.Func<TElement, string>> lambda =
                    System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(
                            SortContext.CachedMemberSource != null ? SortContext.CachedMemberSource : parameter,
                            "__577856699"),
                        new System.Linq.Expressions.ParameterExpression[] { parameter }
                        ) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;

                System.Func<TElement, string> orderFunc = lambda.Compile();

                // ThenBy on a queryable only when its expression's static type shows an OrderBy or
                // ThenBy was the last operator, since the interface test alone does not prove
                // that.
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                {
                    if (isAscending) Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(lambda);
                    else Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(lambda);
                }
                else if (Enum is System.Linq.IQueryable<TElement>)
                {
                    // Starts the ordering on an unordered queryable with the expression tree.
                    if (isAscending) Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(lambda);
                    else Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(lambda);
                }
                else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
                {
                    // Adds a tie-breaking key to an in-memory ordering.
                    if (isAscending) Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(orderFunc);
                    else Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(orderFunc);
                }
                else
                {
                    // Begins the ordering of a plain in-memory sequence.
                    if (isAscending) Enum = Enum.OrderBy(orderFunc);
                    else Enum = Enum.OrderByDescending(orderFunc);
                }
            }

            /// <summary>
            /// Explicit-parameter variant; memberSource must be built over parameter.
            /// </summary>
            public override void Append<TElement>(
                System.Linq.Expressions.ParameterExpression parameter,
                System.Linq.Expressions.Expression memberSource,
                ref System.Collections.Generic.IEnumerable<TElement> Enum,
                bool? ascending,
                out SortCriterion last,
                out bool success)
            {
                success = true;
                last = this;
                bool isAscending = ascending != null ? ascending.Value : DefaultAscending;
                // Shared cache write, read back by the ascending-only overload on later calls.
                SortContext.CachedParameter = parameter;

                // Reads the member from memberSource directly, with no fallback.
                System.Linq.Expressions.Expression<System.Func<TElement, string>> lambda =
                    System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(memberSource,
                            "__577856699"),
                        new System.Linq.Expressions.ParameterExpression[] { parameter }
                        ) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;

                System.Func<TElement, string> orderFunc = lambda.Compile();

                // Same branch selection as the overload above.
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                {
                    if (isAscending) Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(lambda);
                    else Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(lambda);
                }
                else if (Enum is System.Linq.IQueryable<TElement>)
                {
                    if (isAscending) Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(lambda);
                    else Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(lambda);
                }
                else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
                {
                    if (isAscending) Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(orderFunc);
                    else Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(orderFunc);
                }
                else
                {
                    // Primary in-memory ordering, so a following criterion will take the ThenBy
                    // branch.
                    if (isAscending) Enum = Enum.OrderBy(orderFunc);
                    else Enum = Enum.OrderByDescending(orderFunc);
                }
            }

            /// <summary>
            /// The generated list includes DefaultRuleSet and InListRule but not LikeRule itself: 8
            /// base entries, or 24 with sync initialized.
            /// </summary>
            protected override void BuildRules()
            {
                List<SortCriterion> rules;
                SortCriterion rule;
                // Base entries that are present regardless of the sync state.
                rules = new List<SortCriterion>(
                        new SortCriterion[] 
                        {
                            new ColumnGroup<ItemType>(false, false, false, false),
                            new AppTitleColumn<ItemType>(true, false, false, true),
                            new AppVersionColumn<ItemType>(true, false, false, true),
                            new AppCopyrightColumn<ItemType>(true, false, false, false),
                            new DescriptionNode<ItemType>(true, false, false, false),
                            new FavoriteShellEntry<ItemType>(true, false, false, true),
                            new DefaultRuleSet<ItemType>(true, false, false, true),
                            new InListRule<ItemType>(true, false, false, true),
                        });

                // Sync-only additions, the same 15 entries as in the other lists.
                if (FileSystemSyncView.IsInitialized)
                {
                    rules.AddRange(new SortCriterion[]
                    {
                        new AssemblyNameRule<ItemType>(false, false, false, true),
                        new CompanyNameRule<ItemType>(false, false, false, true),
                        new BetweenRule<ItemType>(true, false, false, true),
                        new AndGroupRule<ItemType>(true, true, true, false),
                        new BookmarkShellEntry<ItemType>(true, false, false, false),
                        new FormNode<ItemType>(true, true, false, true),
                        new ArchiveCatalogPage<ItemType>(false, false, true, false),
                        new MethodNode<ItemType>(false, false, true, false),
                        new DefaultLayout<ItemType>(false, false, false, false),
                        new ButtonNode<ItemType>(true, true, true, false),
                        new ListNode<ItemType>(true, true, true, false),
                        new ArchiveEntryBuilder<ItemType>(true, true, false, false),
                        new BooleanRule<ItemType>(true, true, false, false),
                        new IdentityRule<ItemType>(true, true, false, false),
                        new FilterRuleSet<ItemType>(true, true, false, true)
                    });
                }

                // Appended last, after the sync-only group.
                if (FileSystemSyncView.IsInitialized)
                {
                    rules.AddRange(new SortCriterion[] { new ExtraNode<ItemType>(false, false, false) });
                }

                // When this criterion disables default sorting, neither the flag reset nor the
                // GroupMarker step happens, and Items holds only the generated entries.
                if (!DisableDefaultSort)
                {
                    foreach (var item in rules)
                    {
                        rule = item;
                        rule.DisableDefaultSort = false;
                    }

                    // Searches the columns in order and stops at the first GroupMarker.
                    if (ColumnSource != null)
                    {
                        foreach (var column in ColumnSource.Columns)
                        {
                            rule = column;
                            // Only a column that is a GroupMarker is taken; every other column is
                            // skipped.
                            if (rule is GroupMarker)
                            {
                                rules.Add(rule);
                                break;
                            } 
                        }
                    }
                }

                // Assigned last, so Items changes only once the list is complete.
                Items = rules.ToArray();

            }
        }

        /// <summary>
        /// Extends FileListView10.DateSort with its own list of sibling criteria. Copies come from
        /// CreateEmpty rather than Clone.
        /// </summary>
        public class AssemblyNameRule<ItemType> : FileListView10.DateSort<ItemType>
        {
            public AssemblyNameRule() { }
            public AssemblyNameRule(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated){ }
            public AssemblyNameRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated) { }
            /// <summary>
            /// Returns a default-constructed instance, so flags set on this one are not carried
            /// over.
            /// </summary>
            public override SortCriterion CreateEmpty()
            {
                return new AssemblyNameRule<ItemType>();
            }
            /// <summary>
            /// Here the three list-based types DefaultRuleSet, InListRule and LikeRule are all in
            /// the base list, giving 9 entries. The sync-only group then omits AssemblyNameRule,
            /// giving 14, so the initialized total is still 24.
            /// </summary>
            protected override void BuildRules()
            {
                List<SortCriterion> rules;
                SortCriterion rule;
                // Nine base entries, including all three types defined earlier in this document.
                rules = new List<SortCriterion>(
                        new SortCriterion[] 
                        {
                            new ColumnGroup<ItemType>(false, false, false, false),
                            new AppTitleColumn<ItemType>(true, false, false, true),
                            new AppVersionColumn<ItemType>(true, false, false, true),
                            new AppCopyrightColumn<ItemType>(true, false, false, false),
                            new DescriptionNode<ItemType>(true, false, false, false),
                            new FavoriteShellEntry<ItemType>(true, false, false, true),
                            new DefaultRuleSet<ItemType>(true, false, false, true),
                            new InListRule<ItemType>(true, false, false, true),
                            new LikeRule<ItemType>(true, false, false, true),
                        });

                // The sync-only group without this type's own entry.
                if (FileSystemSyncView.IsInitialized)
                {
                    rules.AddRange(new SortCriterion[]
                    {
                        new CompanyNameRule<ItemType>(false, false, false, true),
                        new BetweenRule<ItemType>(true, false, false, true),
                        new AndGroupRule<ItemType>(true, true, true, false),
                        new BookmarkShellEntry<ItemType>(true, false, false, false),
                        new FormNode<ItemType>(true, true, false, true),
                        new ArchiveCatalogPage<ItemType>(false, false, true, false),
                        new MethodNode<ItemType>(false, false, true, false),
                        new DefaultLayout<ItemType>(false, false, false, false),
                        new ButtonNode<ItemType>(true, true, true, false),
                        new ListNode<ItemType>(true, true, true, false),
                        new ArchiveEntryBuilder<ItemType>(true, true, false, false),
                        new BooleanRule<ItemType>(true, true, false, false),
                        new IdentityRule<ItemType>(true, true, false, false),
                        new FilterRuleSet<ItemType>(true, true, false, true)
                    });
                }

                // ExtraNode remains the final generated entry.
                if (FileSystemSyncView.IsInitialized)
                {
                    rules.AddRange(new SortCriterion[] { new ExtraNode<ItemType>(false, false, false) });
                }

                // Child flags are reset only when this criterion allows default sorting.
                if (!DisableDefaultSort)
                {
                    foreach (var item in rules)
                    {
                        rule = item;
                        rule.DisableDefaultSort = false;
                    }

                    // A null ColumnSource skips the GroupMarker search entirely.
                    if (ColumnSource != null)
                    {
                        foreach (var column in ColumnSource.Columns)
                        {
                            rule = column;
                            if (rule is GroupMarker)
                            {
                                rules.Add(rule);
                                break;
                            } 
                        }
                    }
                }

                // Array snapshot of the finished list.
                Items = rules.ToArray();

            }
        }

        /// <summary>
        /// Extends FileListView10.HiddenFilter with a sibling list that leaves out CompanyNameRule
        /// itself.
        /// </summary>
        public class CompanyNameRule<ItemType> : FileListView10.HiddenFilter<ItemType>
        {
            public CompanyNameRule() { }
            public CompanyNameRule(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated) { }
            public CompanyNameRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated) { }
            /// <summary>
            /// Fresh default instance; flag values are not copied.
            /// </summary>
            public override SortCriterion Clone()
            {
                return new CompanyNameRule<ItemType>();
            }
            /// <summary>
            /// Same shape as AssemblyNameRule's list, with AssemblyNameRule included and
            /// CompanyNameRule omitted: 9 base entries plus 14 sync-only entries plus ExtraNode.
            /// </summary>
            protected override void BuildRules()
            {
                List<SortCriterion> rules;
                SortCriterion rule;
                // Base entries, including the list-based types defined above.
                rules = new List<SortCriterion>(
                        new SortCriterion[] 
                        {
                            new ColumnGroup<ItemType>(false, false, false, false),
                            new AppTitleColumn<ItemType>(true, false, false, true),
                            new AppVersionColumn<ItemType>(true, false, false, true),
                            new AppCopyrightColumn<ItemType>(true, false, false, false),
                            new DescriptionNode<ItemType>(true, false, false, false),
                            new FavoriteShellEntry<ItemType>(true, false, false, true),
                            new DefaultRuleSet<ItemType>(true, false, false, true),
                            new InListRule<ItemType>(true, false, false, true),
                            new LikeRule<ItemType>(true, false, false, true),
                        });

                // Fourteen sync-only entries, which skip this type.
                if (FileSystemSyncView.IsInitialized)
                {
                    rules.AddRange(new SortCriterion[]
                    {
                        new AssemblyNameRule<ItemType>(false, false, false, true),
                        new BetweenRule<ItemType>(true, false, false, true),
                        new AndGroupRule<ItemType>(true, true, true, false),
                        new BookmarkShellEntry<ItemType>(true, false, false, false),
                        new FormNode<ItemType>(true, true, false, true),
                        new ArchiveCatalogPage<ItemType>(false, false, true, false),
                        new MethodNode<ItemType>(false, false, true, false),
                        new DefaultLayout<ItemType>(false, false, false, false),
                        new ButtonNode<ItemType>(true, true, true, false),
                        new ListNode<ItemType>(true, true, true, false),
                        new ArchiveEntryBuilder<ItemType>(true, true, false, false),
                        new BooleanRule<ItemType>(true, true, false, false),
                        new IdentityRule<ItemType>(true, true, false, false),
                        new FilterRuleSet<ItemType>(true, true, false, true)
                    });
                }

                // Adds ExtraNode only while the sync view is initialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    rules.AddRange(new SortCriterion[] { new ExtraNode<ItemType>(false, false, false) });
                }

                // Passes a cleared DisableDefaultSort down to each generated child.
                if (!DisableDefaultSort)
                {
                    foreach (var item in rules)
                    {
                        rule = item;
                        rule.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        // The first GroupMarker column, if any, is shared into Items as the same
                        // instance.
                        foreach (var column in ColumnSource.Columns)
                        {
                            rule = column;
                            if (rule is GroupMarker)
                            {
                                rules.Add(rule);
                                break;
                            } 
                        }
                    }
                }

                // Replaces Items with the completed list.
                Items = rules.ToArray();

            }
        }

        public partial class BetweenRule<ItemType> : FileListView10.FolderFilter<ItemType>
        {
            /// <summary>
            /// Leaves all flags at their defaults; Clone relies on this form.
            /// </summary>
            public BetweenRule() { }
            /// <summary>
            /// Forwards the three flags to the FolderFilter base constructor unchanged.
            /// </summary>
            public BetweenRule(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated) { }
            public BetweenRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated) { }
            /// <summary>
            /// Returns a default instance, not a copy of this one's flags.
            /// </summary>
            public override SortCriterion Clone()
            {
                return new BetweenRule<ItemType>();
            }
        }
    }
}
