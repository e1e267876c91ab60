/*
 * Sorts audio items by adding one ordering key per rule. Each Append body here picks ThenBy when
 * the input already carries an ordering and OrderBy otherwise, passing expression trees to
 * IQueryable inputs and compiled delegates to in-memory ones. ApplyChain runs a rule's Append and
 * then walks NextInChain, so the first rule sets the primary key and each later rule adds a
 * tie-breaker. The overload taking a parameter and member source records the parameter in
 * SortContext.CachedParameter, which the other Append overloads read before making their own.
 * InitializeRules fills Items with sibling rules, adding larger groups when
 * FileSystemSyncView.IsInitialized is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView
    {
        #region AudioTrackNumberSortColumn
        public partial class AudioTrackNumberSortColumn<ItemType> : AppendResult
        {

            /// <summary>
            /// Overridden. Appends expressions to order by the enumeration by '_1405470689'.
            /// </summary>
            public override void Append<TEntity>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult last, out bool proceed)
            {
                // proceed is set to true on every call and last is this rule, so a caller that
                // follows last.NextInChain carries on from this rule.
                proceed = true;
                last = this;
                // A null ascending falls back to DefaultAscending. For example, ascending = false
                // gives a descending sort even when DefaultAscending is true, while ascending =
                // null with DefaultAscending true gives ascending.
                var isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

                // Stores the caller's parameter so that the Append overloads without a parameter
                // argument build their lambdas over this same ParameterExpression. A lambda whose
                // body refers to a parameter it does not declare fails when it is compiled.
                SortContext.CachedParameter = parameter;
                // Builds a lambda from parameter to the _1405470689 member of memberSource. The as
                // cast gives null unless the parameter's type is TEntity and the member's type is
                // int?, and in that case the Compile call below throws.
                var keySelector = System.Linq.Expressions.Expression.Lambda
                (
                   System.Linq.Expressions.Expression.PropertyOrField
                   (
                       memberSource, "_1405470689"
                   ), parameter
                ) as System.Linq.Expressions.Expression<Func<TEntity, int?>>;
                // The compiled delegate is used only by the two in-memory Enumerable branches; the
                // Queryable branches pass the expression tree itself so a query provider can
                // translate it. Compilation runs on every call, whichever branch is taken.
                var compiledSelector = keySelector.Compile();

                // Implementing IOrderedQueryable does not prove an ordering exists, because a list
                // wrapped with AsQueryable already implements it while its expression is a
                // constant of another type. Only an expression typed IOrderedQueryable<TEntity>,
                // as produced by Queryable.OrderBy or ThenBy, takes ThenBy and keeps the earlier
                // key primary. Example: list.AsQueryable() falls through to OrderBy, while
                // list.AsQueryable().OrderBy(x => x.A) gets ThenBy on this key. An in-memory
                // IOrderedEnumerable is extended the same way, and any other sequence starts a
                // fresh ordering.
                if (Enum is System.Linq.IOrderedQueryable<TEntity> && (Enum as System.Linq.IQueryable<TEntity>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TEntity>))
                    if (isAscending)
                        Enum = System.Linq.Queryable.ThenBy(Enum as System.Linq.IOrderedQueryable<TEntity>, keySelector);
                    else
                        Enum = System.Linq.Queryable.ThenByDescending(Enum as System.Linq.IOrderedQueryable<TEntity>, keySelector);
                else if (Enum is System.Linq.IQueryable<TEntity>)
                    if (isAscending)
                        Enum = System.Linq.Queryable.OrderBy(Enum as System.Linq.IQueryable<TEntity>, keySelector);
                    else
                        Enum = System.Linq.Queryable.OrderByDescending(Enum as System.Linq.IQueryable<TEntity>, keySelector);
                else if (Enum is System.Linq.IOrderedEnumerable<TEntity>)
                    if (isAscending)
                        Enum = System.Linq.Enumerable.ThenBy(Enum as System.Linq.IOrderedEnumerable<TEntity>, compiledSelector);
                    else
                        Enum = System.Linq.Enumerable.ThenByDescending(Enum as System.Linq.IOrderedEnumerable<TEntity>, compiledSelector);
                else
                    if (isAscending)
                        Enum = System.Linq.Enumerable.OrderBy(Enum, compiledSelector);
                    else
                        Enum = System.Linq.Enumerable.OrderByDescending(Enum, compiledSelector);
            }

            /// <summary>
            /// Overridden. Initializes this SearchField instance.
            /// </summary>
            protected override void InitializeRules()
            {
                System.Collections.Generic.List<AppendResult> fields;
                // field is only a typed holder, so both the list entries and the ColumnSource
                // columns are handled as AppendResult.
                AppendResult field;

                // The base list holds nine sibling rules and leaves out AudioTrackNumberSortColumn
                // itself. For the rule classes whose constructors appear in this file, the four
                // flags are isFileAttribute, isSet, isRequired and isNegated, in that order.
                fields = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
				new FileIdOrdering<ItemType>(false, false , false, false),
				new TitleCriterion<ItemType>(true, false , false, true),
				new AlbumCriterion<ItemType>(true, false , false, true),
				new GenreCriterion<ItemType>(true, false , false, true),
				new AudioAuthorSortColumn<ItemType>(true, false , false, true),
				new AudioLengthSortColumn<ItemType>(true, true , false, true),
				new AlbumAuthorSortRule<ItemType>(true, false , false, false),
				new BitRateSortRule<ItemType>(true, true , false, false),
				new PropertySortColumn<ItemType>(true, false , false, true)});
                // FileSystemSyncView.IsInitialized is read separately before each of the three
                // extra groups. If it is true at every read, 3 + 15 + 1 = 19 rules are added,
                // giving 28 entries before any GroupMarker. If it is false, only the nine above
                // remain.
                if (FileSystemSyncView.IsInitialized) fields.AddRange(new AppendResult[] {
				new CompactGridColumns<ItemType>(true, false , false, false),
				new WideGridColumns<ItemType>(true, false , false, false),
				new TallGridColumns<ItemType>(true, true , false, false)});

                // Fifteen layout and schema rules are appended here, in the listed order, which
                // Items keeps.
                if (FileSystemSyncView.IsInitialized) fields.AddRange(new AppendResult[] {
				new MinimalGridColumns<ItemType>(false, false , false, true),
				new BasicGridColumns<ItemType>(false, false , false, true),
				new CompactColumnLayout<ItemType>(true, false , false, true),
				new ExtendedColumnLayout<ItemType>(true, true , true, false),
				new ReadOnlyColumnLayout<ItemType>(true, false , false, false),
				new GroupedColumnLayout<ItemType>(true, true , false, true),
				new ListColumnLayout<ItemType>(false, false , true, false),
				new DetailColumnLayout<ItemType>(false, false , true, false),
				new SimpleColumnLayout<ItemType>(false, false , false, false),
				new CompactLayoutProvider<ItemType>(true, true , true, false),
				new MinimalLayoutProvider<ItemType>(true, true , true, false),
				new ArchiveTableSchema<ItemType>(true, true , false, false),
				new AuditTableSchema<ItemType>(true, true , false, false),
				new SummaryTableSchema<ItemType>(true, true , false, false),
				new LegacyTableSchema<ItemType>(true, true , false, true)});
                // This is the only entry built with three arguments instead of four.
                if (FileSystemSyncView.IsInitialized) fields.AddRange(new AppendResult[] {
				new CloneableColumn<ItemType>(false, false , false)});

                // The reset and the GroupMarker lookup run only when this rule's own
                // DisableDefaultSort is false. When it is true, the listed rules keep whatever
                // DisableDefaultSort their constructors gave them, and no ColumnSource column is
                // added.
                if (!DisableDefaultSort) {
                    foreach (var item in fields)
                    {
                        field = item;
                        // Default sorting is re-enabled on every listed rule, including those from
                        // the conditional groups.
                        field.DisableDefaultSort = false;
                    }

                    // A null ColumnSource skips the lookup, so Items then holds only the rules
                    // built above.
                    if (ColumnSource != null)
                        foreach (var column in ColumnSource.Columns)
                        {
                            // Each column is held in an AppendResult local, so the items of
                            // ColumnSource.Columns must convert to AppendResult.
                            field = column;
                            // Only the first GroupMarker is appended, after all the constructed
                            // rules. The break ends the scan, so at most one column is added even
                            // when several qualify.
                            if (field is GroupMarker)
                            {
                                fields.Add(field);
                                break;
                            }
                        }
                }

                // Items gets a new array copied from the list. For example, 28 rules plus one
                // GroupMarker give 29 items, and later changes to the local list do not reach
                // Items.
                Items = fields.ToArray();
            }
        }
        #endregion
        #region AlbumAuthorSortRule
        /// <summary>
        /// A sort rule keyed on the string member __1968144817 with Name AudioAlbumAuthor. Its
        /// Append overloads choose between OrderBy and ThenBy in the same way as the rule above,
        /// and its successor comes from NextInChain rather than Next.
        /// </summary>
        public class AlbumAuthorSortRule<ItemType> : AppendResult
        {

            /// <summary>
            /// Initializes this SearchField instance.
            /// </summary>
            public AlbumAuthorSortRule() : base() { }

            /// <summary>
            /// Initializes this SearchField instance.
            /// </summary>
            public AlbumAuthorSortRule(bool isFileAttribute, bool isSet, bool isNegated)
            {
                // IsRequired is not assigned by this overload, so it keeps whatever value the base
                // constructor leaves.
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Initializes this SearchField instance.
            /// </summary>
            public AlbumAuthorSortRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                // Example: (true, false, false, false), as the sibling lists use it, sets
                // IsFileAttribute to true and IsSet, IsRequired and IsNegated to false.
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Overridden. Returns a new instance of this SearchField.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                // The new rule comes from the parameterless constructor, so none of this
                // instance's flags is carried over to it.
                return new AlbumAuthorSortRule<ItemType>();
            }

            /// <summary>
            /// Overridden. Gets the Name.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "AudioAlbumAuthor";
                }
            }

            /// <summary>
            /// Overridden. Gets the Property.
            /// </summary>
            public override string Property
            {
                get
                {
                    // The key selectors below repeat this literal instead of reading the property,
                    // so changing the string here alone does not change the member that is sorted
                    // on.
                    return "__1968144817";
                }
            }

            /// <summary>
            /// Overridden. Always returns null; assigned values are ignored.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                // Assignments are discarded, so chains are linked through NextInChain, which
                // ApplyChain follows.
                set
                {
                }
            }

            /// <summary>
            /// Overridden. Orders the enumeration by '__1968144817'.
            /// </summary>
            public override void ApplyChain<TEntity>(ref IEnumerable<TEntity> Enum, out bool proceed)
            {
                AppendResult last;
                // This goes through the two-out overload, which passes ascending = null, so
                // DefaultAscending picks the direction for every rule in the chain.
                Append<TEntity>(ref Enum, out last, out proceed);
                // This class's Append always sets proceed to true and last to this, so the walk
                // moves to NextInChain whenever one is set, and the recursion is as deep as the
                // chain is long. Example: AlbumAuthorSortRule followed by BitRateSortRule over a
                // plain list does OrderBy on the album author key. The result is an
                // IOrderedEnumerable, so the bit rate key is then added with ThenBy.
                if (last.NextInChain != null && proceed)
                    last.NextInChain.ApplyChain<TEntity>(ref Enum, out proceed);
            }

            /// <summary>
            /// Overridden. Appends expressions to order by the enumeration by '__1968144817'.
            /// </summary>
            public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, out AppendResult last, out bool proceed)
            {
                // Forwards with ascending = null, leaving the direction to DefaultAscending.
                Append<TEntity>(ref Enum, null, out last, out proceed);
            }

            /// <summary>
            /// Overridden. Appends expressions to order by the enumeration by '__1968144817'.
            /// </summary>
            public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult last, out bool proceed)
            {
                proceed = true;
                last = this;
                // Example: ascending = true sorts ascending whatever DefaultAscending holds, and
                // ascending = null copies DefaultAscending.
                var isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                Expression<Func<TEntity, string>> keySelector;
                ParameterExpression parameter;

                // A cached parameter left by the overload below is reused so that any cached
                // member source built on it stays valid. Without one, a new parameter of type
                // ItemType named d is made, and the as cast below then succeeds only when ItemType
                // and TEntity are the same type.
                if (SortContext.CachedParameter == null)
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                else
                    parameter = SortContext.CachedParameter;

                // With no cached member source the key is read straight from the parameter, as in
                // d => d.__1968144817. Otherwise it is read from SortContext.CachedMemberSource,
                // which must be built on that same parameter for Compile to succeed.
                if (SortContext.CachedMemberSource == null)
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "__1968144817"), parameter) as Expression<Func<TEntity, string>>;
                else
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__1968144817"), parameter) as Expression<Func<TEntity, string>>;

                // The delegate is compiled on every call, though only the Enumerable branches use
                // it.
                var compiledSelector = keySelector.Compile();

                // The same four-way choice as above applies. For in-memory sequences, string keys
                // use the default string comparer, which orders null before any non-null string.
                // For IQueryable inputs, the comparison is left to the provider that runs the
                // expression.
                if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
                    if (isAscending)
                        Enum = System.Linq.Queryable.ThenBy(Enum as IOrderedQueryable<TEntity>, keySelector);
                    else
                        Enum = System.Linq.Queryable.ThenByDescending(Enum as IOrderedQueryable<TEntity>, keySelector);
                else if (Enum is IQueryable<TEntity>)
                    if (isAscending)
                        Enum = System.Linq.Queryable.OrderBy(Enum as IQueryable<TEntity>, keySelector);
                    else
                        Enum = System.Linq.Queryable.OrderByDescending(Enum as IQueryable<TEntity>, keySelector);
                else if (Enum is IOrderedEnumerable<TEntity>)
                    if (isAscending)
                        Enum = System.Linq.Enumerable.ThenBy(Enum as IOrderedEnumerable<TEntity>, compiledSelector);
                    else
                        Enum = System.Linq.Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TEntity>, compiledSelector);
                else
                    if (isAscending)
                        Enum = System.Linq.Enumerable.OrderBy(Enum, compiledSelector);
                    else
                        Enum = System.Linq.Enumerable.OrderByDescending(Enum, compiledSelector);
            }





            /// <summary>
            /// Overridden. Appends expressions to order by the enumeration by '__1968144817'.
            /// </summary>
            public override void Append<TEntity>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult last, out bool proceed)
            {
                // As in the other overloads, proceed is true and last is this, so chaining
                // continues after this rule.
                proceed = true;
                last = this;
                var isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

                // This overload writes CachedParameter but not CachedMemberSource. The overload
                // above reads both, so a later call there uses this parameter together with
                // whatever member source is already cached.
                SortContext.CachedParameter = parameter;
                // The key is taken from the caller's memberSource, which must be reachable from
                // parameter for the lambda to compile; the cast needs a TEntity parameter and a
                // string member.
                var keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "__1968144817"), parameter) as Expression<Func<TEntity, string>>;
                var compiledSelector = keySelector.Compile();

                // Ordered queryables get ThenBy or ThenByDescending, other queryables OrderBy or
                // OrderByDescending, ordered in-memory sequences ThenBy, and anything else a new
                // OrderBy.
                if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
                    if (isAscending)
                        Enum = System.Linq.Queryable.ThenBy(Enum as IOrderedQueryable<TEntity>, keySelector);
                    else
                        Enum = System.Linq.Queryable.ThenByDescending(Enum as IOrderedQueryable<TEntity>, keySelector);
                else if (Enum is IQueryable<TEntity>)
                    if (isAscending)
                        Enum = System.Linq.Queryable.OrderBy(Enum as IQueryable<TEntity>, keySelector);
                    else
                        Enum = System.Linq.Queryable.OrderByDescending(Enum as IQueryable<TEntity>, keySelector);
                else if (Enum is IOrderedEnumerable<TEntity>)
                    if (isAscending)
                        Enum = System.Linq.Enumerable.ThenBy(Enum as IOrderedEnumerable<TEntity>, compiledSelector);
                    else
                        Enum = System.Linq.Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TEntity>, compiledSelector);
                else
                    if (isAscending)
                        Enum = System.Linq.Enumerable.OrderBy(Enum, compiledSelector);
                    else
                        Enum = System.Linq.Enumerable.OrderByDescending(Enum, compiledSelector);
            }

            /// <summary>
            /// Overridden. Initializes this SearchField instance.
            /// </summary>
            protected override void InitializeRules()
            {
                System.Collections.Generic.List<AppendResult> fields;
                AppendResult field;

                // This list also has nine rules, this time including AudioTrackNumberSortColumn
                // and leaving out AlbumAuthorSortRule; the order here sets the order of Items.
                fields = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
				new FileIdOrdering<ItemType>(false, false , false, false),
				new TitleCriterion<ItemType>(true, false , false, true),
				new AlbumCriterion<ItemType>(true, false , false, true),
				new GenreCriterion<ItemType>(true, false , false, true),
				new AudioAuthorSortColumn<ItemType>(true, false , false, true),
				new AudioLengthSortColumn<ItemType>(true, true , false, true),
				new AudioTrackNumberSortColumn<ItemType>(true, true , false, false),
				new BitRateSortRule<ItemType>(true, true , false, false),
				new PropertySortColumn<ItemType>(true, false , false, true)});
                // These three groups are added only while FileSystemSyncView.IsInitialized reads
                // true, bringing the list to 28 entries.
                if (FileSystemSyncView.IsInitialized) fields.AddRange(new AppendResult[] {
				new CompactGridColumns<ItemType>(true, false , false, false),
				new WideGridColumns<ItemType>(true, false , false, false),
				new TallGridColumns<ItemType>(true, true , false, false)});

                if (FileSystemSyncView.IsInitialized) fields.AddRange(new AppendResult[] {
				new MinimalGridColumns<ItemType>(false, false , false, true),
				new BasicGridColumns<ItemType>(false, false , false, true),
				new CompactColumnLayout<ItemType>(true, false , false, true),
				new ExtendedColumnLayout<ItemType>(true, true , true, false),
				new ReadOnlyColumnLayout<ItemType>(true, false , false, false),
				new GroupedColumnLayout<ItemType>(true, true , false, true),
				new ListColumnLayout<ItemType>(false, false , true, false),
				new DetailColumnLayout<ItemType>(false, false , true, false),
				new SimpleColumnLayout<ItemType>(false, false , false, false),
				new CompactLayoutProvider<ItemType>(true, true , true, false),
				new MinimalLayoutProvider<ItemType>(true, true , true, false),
				new ArchiveTableSchema<ItemType>(true, true , false, false),
				new AuditTableSchema<ItemType>(true, true , false, false),
				new SummaryTableSchema<ItemType>(true, true , false, false),
				new LegacyTableSchema<ItemType>(true, true , false, true)});
                if (FileSystemSyncView.IsInitialized) fields.AddRange(new AppendResult[] {
				new CloneableColumn<ItemType>(false, false , false)});

                // Only when this rule allows default sorting are the listed rules reset and a
                // GroupMarker column looked for.
                if (!DisableDefaultSort) {
                    foreach (var item in fields)
                    {
                        field = item;
                        field.DisableDefaultSort = false;
                    }

                    // With no ColumnSource nothing beyond the built rules is added.
                    if (ColumnSource != null)
                        foreach (var column in ColumnSource.Columns)
                        {
                            field = column;
                            // The first GroupMarker found is appended last and the scan stops, so
                            // at most one is added.
                            if (field is GroupMarker)
                            {
                                fields.Add(field);
                                break;
                            }
                        }
                }

                // Items is replaced with a snapshot array of the list.
                Items = fields.ToArray();
            }
        }
        #endregion
        #region BitRateSortRule
        /// <summary>
        /// A sort rule keyed on the nullable integer member __2001715417 with Name AudioBitRate,
        /// built the same way as AlbumAuthorSortRule but with int? keys.
        /// </summary>
        public class BitRateSortRule<ItemType> : AppendResult
        {

            /// <summary>
            /// Initializes this SearchField instance.
            /// </summary>
            public BitRateSortRule() : base() { }

            /// <summary>
            /// Initializes this SearchField instance.
            /// </summary>
            public BitRateSortRule(bool isFileAttribute, bool isSet, bool isNegated)
            {
                // IsRequired is left at the base class value when this three-flag overload is
                // used.
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Initializes this SearchField instance.
            /// </summary>
            public BitRateSortRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                // Example: the sibling lists pass (true, true, false, false), setting
                // IsFileAttribute and IsSet to true and IsRequired and IsNegated to false.
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Overridden. Returns a new instance of this SearchField.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                // Returns a rule built with the parameterless constructor, with flags at their
                // base defaults rather than copied from this rule.
                return new BitRateSortRule<ItemType>();
            }

            /// <summary>
            /// Overridden. Gets the Name.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "AudioBitRate";
                }
            }

            /// <summary>
            /// Overridden. Gets the Property.
            /// </summary>
            public override string Property
            {
                get
                {
                    // The key selectors below use this same literal directly, so the two must be
                    // kept identical by hand.
                    return "__2001715417";
                }
            }

            /// <summary>
            /// Overridden. Always returns null; assigned values are ignored.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                // Values written here are dropped, so ApplyChain's use of NextInChain is the only
                // link to a following rule.
                set
                {
                }
            }

            /// <summary>
            /// Overridden. Orders the enumeration by '__2001715417'.
            /// </summary>
            public override void ApplyChain<TEntity>(ref IEnumerable<TEntity> Enum, out bool proceed)
            {
                AppendResult last;
                // Calls the overload without ascending, so DefaultAscending decides the direction.
                Append<TEntity>(ref Enum, out last, out proceed);
                // The chain continues only while proceed is true and a NextInChain exists. This
                // rule's Append never sets proceed to false, so the walk stops only at the end of
                // the chain.
                if (last.NextInChain != null && proceed)
                    last.NextInChain.ApplyChain<TEntity>(ref Enum, out proceed);
            }

            /// <summary>
            /// Overridden. Appends expressions to order by the enumeration by '__2001715417'.
            /// </summary>
            public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, out AppendResult last, out bool proceed)
            {
                // Forwards with ascending = null.
                Append<TEntity>(ref Enum, null, out last, out proceed);
            }

            /// <summary>
            /// Overridden. Appends expressions to order by the enumeration by '__2001715417'.
            /// </summary>
            public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult last, out bool proceed)
            {
                proceed = true;
                last = this;
                // A null ascending takes DefaultAscending; an explicit true or false overrides it.
                var isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                Expression<Func<TEntity, int?>> keySelector;
                ParameterExpression parameter;

                // Reuses the parameter cached by the explicit-parameter overload. Otherwise it
                // creates a parameter of type ItemType, which requires ItemType to equal TEntity
                // for the cast below to give a non-null lambda.
                if (SortContext.CachedParameter == null)
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                else
                    parameter = SortContext.CachedParameter;

                // Reads __2001715417 from the parameter itself, or from
                // SortContext.CachedMemberSource when one is cached; the member must be of type
                // int? or the as cast yields null.
                if (SortContext.CachedMemberSource == null)
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "__2001715417"), parameter) as Expression<Func<TEntity, int?>>;
                else
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__2001715417"), parameter) as Expression<Func<TEntity, int?>>;

                // Compiled on each call for use by the in-memory branches.
                var compiledSelector = keySelector.Compile();

                // The branches are the same as in the other rules. For in-memory sorting,
                // Comparer<int?>.Default ranks null below every value, so ascending bit rates
                // {320, null, 128} come out as null, 128, 320, and descending gives 320, 128,
                // null.
                if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
                    if (isAscending)
                        Enum = System.Linq.Queryable.ThenBy(Enum as IOrderedQueryable<TEntity>, keySelector);
                    else
                        Enum = System.Linq.Queryable.ThenByDescending(Enum as IOrderedQueryable<TEntity>, keySelector);
                else if (Enum is IQueryable<TEntity>)
                    if (isAscending)
                        Enum = System.Linq.Queryable.OrderBy(Enum as IQueryable<TEntity>, keySelector);
                    else
                        Enum = System.Linq.Queryable.OrderByDescending(Enum as IQueryable<TEntity>, keySelector);
                else if (Enum is IOrderedEnumerable<TEntity>)
                    if (isAscending)
                        Enum = System.Linq.Enumerable.ThenBy(Enum as IOrderedEnumerable<TEntity>, compiledSelector);
                    else
                        Enum = System.Linq.Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TEntity>, compiledSelector);
                else
                    if (isAscending)
                        Enum = System.Linq.Enumerable.OrderBy(Enum, compiledSelector);
                    else
                        Enum = System.Linq.Enumerable.OrderByDescending(Enum, compiledSelector);
            }





            /// <summary>
            /// Overridden. Appends expressions to order by the enumeration by '__2001715417'.
            /// </summary>
            public override void Append<TEntity>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult last, out bool proceed)
            {
                // proceed and last are set as in the other overloads so a chain walk can continue.
                proceed = true;
                last = this;
                var isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

                // Caches the caller's parameter for later calls to the parameterless Append
                // overloads of this rule and its siblings; CachedMemberSource is left as it was.
                SortContext.CachedParameter = parameter;
                // Builds the int? key from memberSource over the given parameter; a mismatch in
                // parameter type or member type makes the cast yield null.
                var keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "__2001715417"), parameter) as Expression<Func<TEntity, int?>>;
                var compiledSelector = keySelector.Compile();

                // An expression typed IOrderedQueryable<TEntity> means an ordering is already
                // present, so this key becomes a tie-breaker. Otherwise it becomes the primary
                // key.
                if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
                    if (isAscending)
                        Enum = System.Linq.Queryable.ThenBy(Enum as IOrderedQueryable<TEntity>, keySelector);
                    else
                        Enum = System.Linq.Queryable.ThenByDescending(Enum as IOrderedQueryable<TEntity>, keySelector);
                else if (Enum is IQueryable<TEntity>)
                    if (isAscending)
                        Enum = System.Linq.Queryable.OrderBy(Enum as IQueryable<TEntity>, keySelector);
                    else
                        Enum = System.Linq.Queryable.OrderByDescending(Enum as IQueryable<TEntity>, keySelector);
                else if (Enum is IOrderedEnumerable<TEntity>)
                    if (isAscending)
                        Enum = System.Linq.Enumerable.ThenBy(Enum as IOrderedEnumerable<TEntity>, compiledSelector);
                    else
                        Enum = System.Linq.Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TEntity>, compiledSelector);
                else
                    if (isAscending)
                        Enum = System.Linq.Enumerable.OrderBy(Enum, compiledSelector);
                    else
                        Enum = System.Linq.Enumerable.OrderByDescending(Enum, compiledSelector);
            }

            /// <summary>
            /// Overridden. Initializes this SearchField instance.
            /// </summary>
            protected override void InitializeRules()
            {
                System.Collections.Generic.List<AppendResult> fields;
                AppendResult field;

                // The nine base rules include AudioTrackNumberSortColumn and AlbumAuthorSortRule
                // but not BitRateSortRule, matching the pattern where each list leaves out its own
                // class.
                fields = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
				new FileIdOrdering<ItemType>(false, false , false, false),
				new TitleCriterion<ItemType>(true, false , false, true),
				new AlbumCriterion<ItemType>(true, false , false, true),
				new GenreCriterion<ItemType>(true, false , false, true),
				new AudioAuthorSortColumn<ItemType>(true, false , false, true),
				new AudioLengthSortColumn<ItemType>(true, true , false, true),
				new AudioTrackNumberSortColumn<ItemType>(true, true , false, false),
				new AlbumAuthorSortRule<ItemType>(true, false , false, false),
				new PropertySortColumn<ItemType>(true, false , false, true)});
                // Each of the following three groups checks FileSystemSyncView.IsInitialized on
                // its own before being appended.
                if (FileSystemSyncView.IsInitialized) fields.AddRange(new AppendResult[] {
				new CompactGridColumns<ItemType>(true, false , false, false),
				new WideGridColumns<ItemType>(true, false , false, false),
				new TallGridColumns<ItemType>(true, true , false, false)});

                if (FileSystemSyncView.IsInitialized) fields.AddRange(new AppendResult[] {
				new MinimalGridColumns<ItemType>(false, false , false, true),
				new BasicGridColumns<ItemType>(false, false , false, true),
				new CompactColumnLayout<ItemType>(true, false , false, true),
				new ExtendedColumnLayout<ItemType>(true, true , true, false),
				new ReadOnlyColumnLayout<ItemType>(true, false , false, false),
				new GroupedColumnLayout<ItemType>(true, true , false, true),
				new ListColumnLayout<ItemType>(false, false , true, false),
				new DetailColumnLayout<ItemType>(false, false , true, false),
				new SimpleColumnLayout<ItemType>(false, false , false, false),
				new CompactLayoutProvider<ItemType>(true, true , true, false),
				new MinimalLayoutProvider<ItemType>(true, true , true, false),
				new ArchiveTableSchema<ItemType>(true, true , false, false),
				new AuditTableSchema<ItemType>(true, true , false, false),
				new SummaryTableSchema<ItemType>(true, true , false, false),
				new LegacyTableSchema<ItemType>(true, true , false, true)});
                // The final conditional entry, CloneableColumn, is built with three flags.
                if (FileSystemSyncView.IsInitialized) fields.AddRange(new AppendResult[] {
				new CloneableColumn<ItemType>(false, false , false)});

                // When DisableDefaultSort is true on this rule, the listed rules are not reset and
                // no GroupMarker is sought.
                if (!DisableDefaultSort) {
                    foreach (var item in fields)
                    {
                        field = item;
                        // Every collected rule, conditional ones included, gets DisableDefaultSort
                        // set to false.
                        field.DisableDefaultSort = false;
                    }

                    // The lookup needs a non-null ColumnSource; otherwise Items holds only the
                    // constructed rules.
                    if (ColumnSource != null)
                        foreach (var column in ColumnSource.Columns)
                        {
                            field = column;
                            // Stops at the first GroupMarker, so at most one is appended after the
                            // built rules.
                            if (field is GroupMarker)
                            {
                                fields.Add(field);
                                break;
                            }
                        }
                }

                // Items is replaced by a new array built from the list.
                Items = fields.ToArray();
            }
        }
        #endregion
        #region PropertySortColumn
        public partial class PropertySortColumn<ItemType> : AppendResult
        {

            /// <summary>
            /// Initializes this SearchField instance.
            /// </summary>
            public PropertySortColumn() : base() { }

            /// <summary>
            /// Initializes this SearchField instance.
            /// </summary>
            public PropertySortColumn(bool isFileAttribute, bool isSet, bool isNegated)
            {
                // This three-flag overload does not touch IsRequired.
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Initializes this SearchField instance.
            /// </summary>
            public PropertySortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                // Example: (true, false, false, true) from the sibling lists sets IsFileAttribute
                // and IsNegated to true and IsSet and IsRequired to false.
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Overridden. Returns a new instance of this SearchField.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                // A fresh rule from the parameterless constructor, with none of this instance's
                // flags copied.
                return new PropertySortColumn<ItemType>();
            }

            /// <summary>
            /// Overridden. Gets the Name.
            /// </summary>
            public override string Name
            {
                get
                {
                    // The Name is AudioYear while the member actually sorted on is the one given
                    // by Property.
                    return "AudioYear";
                }
            }

            /// <summary>
            /// Overridden. Gets the Property.
            /// </summary>
            public override string Property
            {
                get
                {
                    // The member name used by this rule's key selector.
                    return "_1879619971";
                }
            }

            /// <summary>
            /// Overridden. Always returns null; assigned values are ignored.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                // The setter ignores its value, so successors are reached only through
                // NextInChain.
                set
                {
                }
            }

            /// <summary>
            /// Overridden. Orders the enumeration by '_1879619971'.
            /// </summary>
            public override void ApplyChain<TEntity>(ref IEnumerable<TEntity> Enum, out bool proceed)
            {
                AppendResult last;
                // Runs this rule's Append without an explicit direction, so DefaultAscending
                // applies.
                Append<TEntity>(ref Enum, out last, out proceed);
                // The chain continues to NextInChain of the returned last rule only while proceed
                // remains true, giving one recursive ApplyChain call per further link.
                if (last.NextInChain != null && proceed)
                    last.NextInChain.ApplyChain<TEntity>(ref Enum, out proceed);
            }

            /// <summary>
            /// Overridden. Appends expressions to order by the enumeration by '_1879619971'.
            /// </summary>
            public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, out AppendResult last, out bool proceed)
            {
                // Passes ascending = null to the overload that takes a direction, which resolves
                // it to DefaultAscending.
                Append<TEntity>(ref Enum, null, out last, out proceed);
            }
        }
        #endregion
    }
}
