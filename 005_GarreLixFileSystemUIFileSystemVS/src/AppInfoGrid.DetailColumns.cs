/*
 * Builds the child column lists of a grid and applies one column's string sort key to a sequence.
 * SortableColumn's two Append overloads build a key selector on a fixed member, then replace the
 * caller's sequence by ref with an OrderBy or ThenBy form that suits its current shape. The second
 * overload stores its parameter in SortContext, so later calls to the first bind to that same
 * ParameterExpression. Each column's InitializeColumns or InitializeSteps assembles sibling
 * columns, adds more only when FileSystemSyncView.IsInitialized, and publishes them as Items. Each
 * CreateEmpty, CreateInstance or Clone returns a fresh default-constructed instance.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Windows;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Collections.Generic;
    public partial class AppInfoGrid : DependencyObject, IPagedDocument {
        public partial class SortableColumn<ItemType> : AppendResult {
            /// <summary>
            /// Adds this column's string key to the ordering of Enum, choosing the key's parameter
            /// and member source from SortContext when earlier calls have filled them. The result
            /// is written back through the ref argument, so the caller sees the new sequence. Like
            /// the LINQ operators it calls, it enumerates nothing here and only wraps Enum.
            /// </summary>
            public override void Append<TSource>(ref System.Collections.Generic.IEnumerable<TSource> Enum, Nullable<bool> ascending, out AppendResult next, out bool handled) {
                // Every path through this method reports the sort as handled and keeps the chain
                // on this column, so a caller sees no fall-through to another column.
                handled = true;
                next = this;
                bool isAscending;
                // A null ascending means the column's DefaultAscending decides. For example, null
                // with DefaultAscending false sorts descending, and an explicit true sorts
                // ascending whatever the default is.
                isAscending = (ascending.HasValue ? ascending.Value : DefaultAscending);
                System.Linq.Expressions.Expression<System.Func<TSource, System.String>> keySelector;
                System.Linq.Expressions.ParameterExpression parameter;
                // A cached parameter is reused because an expression tree must use the very
                // ParameterExpression instance that its body refers to. If CachedMemberSource was
                // built on the cached parameter and a new one were created here, compiling the
                // lambda would fail with an unbound variable.
                if ((SortContext.CachedParameter == null)) {
                    // A new parameter is typed as ItemType, so the lambda built below has the
                    // delegate type Func<ItemType, memberType>. The name "d" has no effect on
                    // evaluation.
                    parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                }
                else {
                    parameter = SortContext.CachedParameter;
                }
                System.Func<TSource, System.String> compiledSelector;
                // With no cached member source, the key is read straight off the parameter, giving
                // a one-step lambda of the form d => d.member.
                if ((SortContext.CachedMemberSource == null)) {
                    System.Linq.Expressions.MemberExpression member;
                    // Expression.PropertyOrField throws ArgumentException if ItemType has no
                    // property or field with this name.
                    member = System.Linq.Expressions.Expression.PropertyOrField(parameter, "__577856699");
                    System.Linq.Expressions.ParameterExpression[] parameters;
                    parameters = new System.Linq.Expressions.ParameterExpression[1];
                    parameters[0] = parameter;
                    // The as cast succeeds only when ItemType equals TSource and the member's type
                    // is string. Otherwise keySelector is null, and the Compile call below throws
                    // NullReferenceException.
                    keySelector = (System.Linq.Expressions.Expression.Lambda(member, parameters) as System.Linq.Expressions.Expression<System.Func<TSource, System.String>>);
                }
                else {
                    System.Linq.Expressions.MemberExpression cachedMember;
                    // The member is read off the cached source expression rather than the
                    // parameter, so a source such as d.Owner yields a key of d.Owner.member. The
                    // lambda is still bound to the parameter chosen above, which must be the one
                    // that the cached source refers to.
                    cachedMember = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__577856699");
                    System.Linq.Expressions.ParameterExpression[] parameters;
                    parameters = new System.Linq.Expressions.ParameterExpression[1];
                    parameters[0] = parameter;
                    keySelector = (System.Linq.Expressions.Expression.Lambda(cachedMember, parameters) as System.Linq.Expressions.Expression<System.Func<TSource, System.String>>);
                }
                // The compiled delegate is used only by the two in-memory branches. The queryable
                // branches pass the expression tree itself, so a query provider can translate the
                // key instead of running it.
                compiledSelector = keySelector.Compile();
                // A query only counts as already sorted when its expression's static type is
                // exactly IOrderedQueryable<TSource>, which is what Queryable.OrderBy and ThenBy
                // produce. A plain AsQueryable source may implement the interface without being
                // sorted, so it takes the OrderBy path instead.
                if ((Enum is System.Linq.IOrderedQueryable<TSource> && (Enum as System.Linq.IQueryable<TSource>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TSource>))) {
                    if (isAscending) {
                        // ThenBy keeps the earlier sort keys primary and uses this column only to
                        // break ties between rows that compare equal on them.
                        Enum = System.Linq.Queryable.ThenBy<TSource, System.String>(((System.Linq.IOrderedQueryable<TSource>)(Enum)), keySelector);
                    }
                    else {
                        Enum = System.Linq.Queryable.ThenByDescending<TSource, System.String>(((System.Linq.IOrderedQueryable<TSource>)(Enum)), keySelector);
                    }
                }
                else {
                    // An unsorted query gets a fresh OrderBy, which makes this column the primary
                    // key.
                    if ((Enum is System.Linq.IQueryable<TSource>)) {
                        if (isAscending) {
                            // The expression form stays inside the query, so a database-backed
                            // provider can sort on the server.
                            Enum = System.Linq.Queryable.OrderBy<TSource, System.String>(((System.Linq.IQueryable<TSource>)(Enum)), keySelector);
                        }
                        else {
                            Enum = System.Linq.Queryable.OrderByDescending<TSource, System.String>(((System.Linq.IQueryable<TSource>)(Enum)), keySelector);
                        }
                    }
                    else {
                        // An in-memory sequence that is already ordered gets a secondary key
                        // through Enumerable.ThenBy. For example, rows already sorted by title and
                        // then sorted on this column keep their title order first.
                        if ((Enum is System.Linq.IOrderedEnumerable<TSource>)) {
                            if (isAscending) {
                                // Comparison uses the default string comparer, under which null
                                // keys sort before any non-null string when ascending.
                                Enum = System.Linq.Enumerable.ThenBy<TSource, System.String>(((System.Linq.IOrderedEnumerable<TSource>)(Enum)), compiledSelector);
                            }
                            else {
                                Enum = System.Linq.Enumerable.ThenByDescending<TSource, System.String>(((System.Linq.IOrderedEnumerable<TSource>)(Enum)), compiledSelector);
                            }
                        }
                        else {
                            // A plain sequence gets a new OrderBy. Enumerable.OrderBy is stable,
                            // so rows with equal keys keep their incoming relative order.
                            if (isAscending) {
                                Enum = System.Linq.Enumerable.OrderBy<TSource, System.String>(Enum, compiledSelector);
                            }
                            else {
                                Enum = System.Linq.Enumerable.OrderByDescending<TSource, System.String>(Enum, compiledSelector);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Same ordering logic as the other overload, but the caller supplies both the lambda
            /// parameter and the expression the member is read from, such as a nested path. It also
            /// records the parameter for later calls.
            /// </summary>
            public override void Append<TSource>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression source, ref 
            System.Collections.Generic.IEnumerable<TSource> Enum, Nullable<bool> ascending, out AppendResult next, out bool handled) {
                // Like the first overload, this one always claims the sort and leaves next on this
                // column.
                handled = true;
                next = this;
                bool isAscending;
                isAscending = (ascending.HasValue ? ascending.Value : DefaultAscending);
                // This write is shared state. Any later call of the parameterless-source overload
                // reuses this parameter instead of creating its own, so calling this overload
                // first ties later key selectors to the same parameter instance.
                SortContext.CachedParameter = parameter;
                System.Linq.Expressions.Expression<System.Func<TSource, System.String>> keySelector;
                // The lambda reads the member off source and is bound to parameter. source must be
                // built on this same parameter, or compiling fails with an unbound variable. The
                // as cast yields null, and Compile then throws, unless the delegate type is
                // exactly Func<TSource, string>.
                keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "__577856699"), new System.Linq.Expressions.ParameterExpression[1] {
                            parameter}) as System.Linq.Expressions.Expression<System.Func<TSource, System.String>>);
                System.Func<TSource, System.String> compiledSelector;
                // Compiled up front so the in-memory branches below can call the key as a plain
                // delegate.
                compiledSelector = keySelector.Compile();
                // Dispatches exactly as the first overload does: a truly sorted query gets ThenBy,
                // an unsorted query gets OrderBy, a sorted in-memory sequence gets ThenBy, and
                // anything else gets OrderBy, each in the chosen direction.
                if ((Enum is System.Linq.IOrderedQueryable<TSource> && (Enum as System.Linq.IQueryable<TSource>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TSource>))) {
                    if (isAscending) {
                        Enum = System.Linq.Queryable.ThenBy<TSource, System.String>(((System.Linq.IOrderedQueryable<TSource>)(Enum)), keySelector);
                    }
                    else {
                        Enum = System.Linq.Queryable.ThenByDescending<TSource, System.String>(((System.Linq.IOrderedQueryable<TSource>)(Enum)), keySelector);
                    }
                }
                else {
                    // Queryable branches keep the key as an expression so the provider can
                    // translate it.
                    if ((Enum is System.Linq.IQueryable<TSource>)) {
                        if (isAscending) {
                            Enum = System.Linq.Queryable.OrderBy<TSource, System.String>(((System.Linq.IQueryable<TSource>)(Enum)), keySelector);
                        }
                        else {
                            Enum = System.Linq.Queryable.OrderByDescending<TSource, System.String>(((System.Linq.IQueryable<TSource>)(Enum)), keySelector);
                        }
                    }
                    else {
                        // Only sequences produced by Enumerable.OrderBy or ThenBy, or other
                        // IOrderedEnumerable implementations, can take a secondary key here.
                        if ((Enum is System.Linq.IOrderedEnumerable<TSource>)) {
                            if (isAscending) {
                                Enum = System.Linq.Enumerable.ThenBy<TSource, System.String>(((System.Linq.IOrderedEnumerable<TSource>)(Enum)), compiledSelector);
                            }
                            else {
                                Enum = System.Linq.Enumerable.ThenByDescending<TSource, System.String>(((System.Linq.IOrderedEnumerable<TSource>)(Enum)), compiledSelector);
                            }
                        }
                        else {
                            // A fresh primary ordering replaces whatever order the plain sequence
                            // had, apart from the stability of ties.
                            if (isAscending) {
                                Enum = System.Linq.Enumerable.OrderBy<TSource, System.String>(Enum, compiledSelector);
                            }
                            else {
                                Enum = System.Linq.Enumerable.OrderByDescending<TSource, System.String>(Enum, compiledSelector);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Builds this column's list of child columns in a fixed order and stores it in Items.
            /// The list holds eight base entries, fifteen more plus one final rule when
            /// FileSystemSyncView.IsInitialized is set, and at most one GroupMarker. For example,
            /// with the flag set and a GroupMarker present in ColumnSource, Items holds 8 + 15 + 1
            /// + 1 = 25 entries; with the flag clear and no marker, it holds 8.
            /// </summary>
            protected override void InitializeColumns() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                // The base entries are created new on every call, and their list order is the
                // order that ends up in Items. This list holds no SortableColumn, since the column
                // does not include another instance of itself.
                columns = new List<AppendResult>(new AppendResult[] {
                        new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false),
                        new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true),
                        new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false),
                        new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false),
                        new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true)});
                // These fifteen entries are added only when the synchronized view has been
                // initialized. Otherwise none of them appear.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new AppInfoGrid.DetailColumnSet<ItemType>(false, false, false, true),
                                new AppInfoGrid.CreatedColumn<ItemType>(false, false, false, true),
                                new AppInfoGrid.AccessColumn<ItemType>(true, false, false, true),
                                new AppInfoGrid.CompactColumnSet2<ItemType>(true, true, true, false),
                                new AppInfoGrid.CountColumn<ItemType>(true, false, false, false),
                                new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true),
                                new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false),
                                new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false),
                                new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false),
                                new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false),
                                new AppInfoGrid.DefaultCatalog<ItemType>(true, true, true, false),
                                new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false),
                                new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false),
                                new AppInfoGrid.AdminItem<ItemType>(true, true, false, false),
                                new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
                }
                // The final rule reads the same flag again and uses the three-flag constructor.
                // Whenever the flag is set at both reads, it lands after the extended entries.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
                }
                // When this column's own DisableDefaultSort is false, every child built above is
                // forced to false as well, whatever its constructor set. When it is true, the
                // children keep their own setting and no GroupMarker is appended.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // Only the first GroupMarker found in ColumnSource.Columns is taken, and the
                    // loop stops there. The existing instance is appended, not a copy, so it is
                    // shared with ColumnSource. A null ColumnSource simply skips the step.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items receives an array copy of the list, so Items does not change until this
                // method runs again.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// A column type whose child list matches SortableColumn's layout, except that
        /// SortableColumn joins the base entries and this type is left out of the extended set.
        /// </summary>
        public class DetailColumnSet<ItemType> : FileListView10.DateSort<ItemType> {
            /// <summary>
            /// The parameterless constructor is the one used by CreateEmpty, so such instances get
            /// only the base type's default flag values.
            /// </summary>
            public DetailColumnSet() {
                return;
            }

            /// <summary>
            /// The three flags are passed unchanged to the base constructor, and their meaning is
            /// decided there.
            /// </summary>
            public DetailColumnSet(bool firstFlag, bool secondFlag, bool lastFlag) : 
                    base(firstFlag, secondFlag, lastFlag) {
                return;
            }

            /// <summary>
            /// The four-flag form is the one used when this type appears in other columns' lists,
            /// for example with (false, false, false, true).
            /// </summary>
            public DetailColumnSet(bool firstFlag, bool secondFlag, bool thirdFlag, bool lastFlag) : 
                    base(firstFlag, secondFlag, thirdFlag, lastFlag) {
                return;
            }

            /// <summary>
            /// Returns a new default-constructed instance. Flags given to this instance through its
            /// constructors are not carried over to the result.
            /// </summary>
            public override AppendResult CreateEmpty() {
                return new AppInfoGrid.DetailColumnSet<ItemType>();
            }

            /// <summary>
            /// The base list holds nine entries here, ending with a SortableColumn. The extended
            /// set holds fourteen, leaving out DetailColumnSet itself. With the flag set, the list
            /// holds 9 + 14 + 1 = 24 entries before any GroupMarker.
            /// </summary>
            protected override void InitializeColumns() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] {
                        new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false),
                        new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true),
                        new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false),
                        new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false),
                        new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true),
                        new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)});
                // The fourteen extended entries are added only when the synchronized view is
                // initialized.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new AppInfoGrid.CreatedColumn<ItemType>(false, false, false, true),
                                new AppInfoGrid.AccessColumn<ItemType>(true, false, false, true),
                                new AppInfoGrid.CompactColumnSet2<ItemType>(true, true, true, false),
                                new AppInfoGrid.CountColumn<ItemType>(true, false, false, false),
                                new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true),
                                new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false),
                                new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false),
                                new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false),
                                new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false),
                                new AppInfoGrid.DefaultCatalog<ItemType>(true, true, true, false),
                                new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false),
                                new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false),
                                new AppInfoGrid.AdminItem<ItemType>(true, true, false, false),
                                new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
                }
                // The final three-flag rule follows the extended entries under the same flag.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
                }
                // Clearing DisableDefaultSort on each child only happens when this column's own
                // flag is false, and the same condition also controls appending the GroupMarker.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // Takes at most one GroupMarker, the first found in ColumnSource.Columns, and
                    // shares that instance.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Publishes a snapshot array, so rebuilding Items always requires another call to
                // this method.
                Items = columns.ToArray();
            }
        }
        
        /// <summary>
        /// A column type whose child list holds the nine base entries and an extended set that
        /// leaves out CreatedColumn itself.
        /// </summary>
        public class CreatedColumn<ItemType> : FileListView10.HiddenFilter<ItemType> {
            /// <summary>
            /// Used by CreateInstance, so it starts from the base type's defaults.
            /// </summary>
            public CreatedColumn() {
                return;
            }

            /// <summary>
            /// The three flags are forwarded to FileListView10.HiddenFilter unchanged.
            /// </summary>
            public CreatedColumn(bool firstFlag, bool secondFlag, bool lastFlag) : 
                    base(firstFlag, secondFlag, lastFlag) {
                return;
            }

            /// <summary>
            /// The four-flag form is the one other column lists use for this type, as (false,
            /// false, false, true).
            /// </summary>
            public CreatedColumn(bool firstFlag, bool secondFlag, bool thirdFlag, bool lastFlag) : 
                    base(firstFlag, secondFlag, thirdFlag, lastFlag) {
                return;
            }

            /// <summary>
            /// The new instance is default-constructed, so it does not inherit this instance's
            /// flags.
            /// </summary>
            public override AppendResult CreateInstance() {
                return new AppInfoGrid.CreatedColumn<ItemType>();
            }

            /// <summary>
            /// Produces 24 entries when FileSystemSyncView.IsInitialized is set (9 base, 14
            /// extended, 1 final rule) and 9 when it is not, plus one GroupMarker if found and
            /// DisableDefaultSort is false.
            /// </summary>
            protected override void InitializeColumns() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] {
                        new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false),
                        new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true),
                        new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false),
                        new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false),
                        new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true),
                        new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)});
                // The extended entries depend on the synchronized view being initialized, so
                // before that the column exposes only the base nine.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new AppInfoGrid.DetailColumnSet<ItemType>(false, false, false, true),
                                new AppInfoGrid.AccessColumn<ItemType>(true, false, false, true),
                                new AppInfoGrid.CompactColumnSet2<ItemType>(true, true, true, false),
                                new AppInfoGrid.CountColumn<ItemType>(true, false, false, false),
                                new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true),
                                new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false),
                                new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false),
                                new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false),
                                new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false),
                                new AppInfoGrid.DefaultCatalog<ItemType>(true, true, true, false),
                                new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false),
                                new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false),
                                new AppInfoGrid.AdminItem<ItemType>(true, true, false, false),
                                new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
                }
                // The last rule uses the three-flag constructor and is added under the same flag.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
                }
                // A true DisableDefaultSort on this column leaves its children's settings as their
                // constructors set them.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // The loop breaks after the first GroupMarker, so later markers in
                    // ColumnSource are ignored.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced with a new array on each call.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// A column type whose child list holds the nine base entries and an extended set that
        /// leaves out AccessColumn itself.
        /// </summary>
        public class AccessColumn<ItemType> : FileListView10.FolderFilter<ItemType> {
            /// <summary>
            /// Used by CreateInstance, so it starts from the base type's defaults.
            /// </summary>
            public AccessColumn() {
                return;
            }

            /// <summary>
            /// Flags are forwarded to FileListView10.FolderFilter, which defines what they control.
            /// </summary>
            public AccessColumn(bool firstFlag, bool secondFlag, bool lastFlag) : 
                    base(firstFlag, secondFlag, lastFlag) {
                return;
            }

            /// <summary>
            /// Other column lists build this type with (true, false, false, true).
            /// </summary>
            public AccessColumn(bool firstFlag, bool secondFlag, bool thirdFlag, bool lastFlag) : 
                    base(firstFlag, secondFlag, thirdFlag, lastFlag) {
                return;
            }

            /// <summary>
            /// The new instance does not copy this instance's flags.
            /// </summary>
            public override AppendResult CreateInstance() {
                return new AppInfoGrid.AccessColumn<ItemType>();
            }

            /// <summary>
            /// Same assembly steps as in the other column types, which yield 24 entries when the
            /// view flag is set and 9 when it is not, plus an optional GroupMarker.
            /// </summary>
            protected override void InitializeColumns() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] {
                        new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false),
                        new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true),
                        new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false),
                        new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false),
                        new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true),
                        new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)});
                // The fourteen extended entries are added only after the synchronized view has
                // been initialized.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new AppInfoGrid.DetailColumnSet<ItemType>(false, false, false, true),
                                new AppInfoGrid.CreatedColumn<ItemType>(false, false, false, true),
                                new AppInfoGrid.CompactColumnSet2<ItemType>(true, true, true, false),
                                new AppInfoGrid.CountColumn<ItemType>(true, false, false, false),
                                new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true),
                                new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false),
                                new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false),
                                new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false),
                                new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false),
                                new AppInfoGrid.DefaultCatalog<ItemType>(true, true, true, false),
                                new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false),
                                new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false),
                                new AppInfoGrid.AdminItem<ItemType>(true, true, false, false),
                                new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
                }
                // The final rule is added under the same flag, after the extended entries.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
                }
                // Children are only reset to DisableDefaultSort = false when this column's own
                // flag is false.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // A null ColumnSource skips marker lookup, leaving Items without a
                    // GroupMarker.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Stores an array copy of the assembled list.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// A column type whose child list holds the nine base entries and an extended set that
        /// leaves out CompactColumnSet2 itself.
        /// </summary>
        public class CompactColumnSet2<ItemType> : FileListView10.ExtensionSort<ItemType> {
            /// <summary>
            /// Used by CreateInstance, so it starts from the base type's defaults.
            /// </summary>
            public CompactColumnSet2() {
                return;
            }

            /// <summary>
            /// Flags are handed to FileListView10.ExtensionSort unchanged.
            /// </summary>
            public CompactColumnSet2(bool firstFlag, bool secondFlag, bool lastFlag) : 
                    base(firstFlag, secondFlag, lastFlag) {
                return;
            }

            /// <summary>
            /// Other column lists construct this type with (true, true, true, false).
            /// </summary>
            public CompactColumnSet2(bool firstFlag, bool secondFlag, bool thirdFlag, bool lastFlag) : 
                    base(firstFlag, secondFlag, thirdFlag, lastFlag) {
                return;
            }

            /// <summary>
            /// Returns a fresh default-constructed instance, so flag values are not carried over.
            /// </summary>
            public override AppendResult CreateInstance() {
                return new AppInfoGrid.CompactColumnSet2<ItemType>();
            }

            /// <summary>
            /// Builds 9 base entries, then 14 extended entries and the final rule when
            /// FileSystemSyncView.IsInitialized is set, giving 24 entries before any GroupMarker.
            /// </summary>
            protected override void InitializeColumns() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] {
                        new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false),
                        new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true),
                        new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false),
                        new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false),
                        new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true),
                        new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)});
                // Without an initialized synchronized view, only the nine base entries remain.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new AppInfoGrid.DetailColumnSet<ItemType>(false, false, false, true),
                                new AppInfoGrid.CreatedColumn<ItemType>(false, false, false, true),
                                new AppInfoGrid.AccessColumn<ItemType>(true, false, false, true),
                                new AppInfoGrid.CountColumn<ItemType>(true, false, false, false),
                                new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true),
                                new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false),
                                new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false),
                                new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false),
                                new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false),
                                new AppInfoGrid.DefaultCatalog<ItemType>(true, true, true, false),
                                new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false),
                                new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false),
                                new AppInfoGrid.AdminItem<ItemType>(true, true, false, false),
                                new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
                }
                // The final three-flag rule is appended under the same flag.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
                }
                // When DisableDefaultSort is false, every child is reset to false and a
                // GroupMarker is looked up.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // Only the first GroupMarker instance from ColumnSource is reused.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items receives the finished list as a new array.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Unlike the others, this column's extended set includes all fifteen sibling types, so its
        /// list can reach 9 + 15 + 1 = 25 entries, or 26 with a GroupMarker. No column list here
        /// contains this type.
        /// </summary>
        public class ExtendedDetailColumnSet<ItemType> : FileListView10.SortChain<ItemType> {
            /// <summary>
            /// Used by CreateInstance, so it starts from the base type's defaults.
            /// </summary>
            public ExtendedDetailColumnSet() {
                return;
            }

            /// <summary>
            /// Flags go unchanged to FileListView10.SortChain.
            /// </summary>
            public ExtendedDetailColumnSet(bool firstFlag, bool secondFlag, bool lastFlag) : 
                    base(firstFlag, secondFlag, lastFlag) {
                return;
            }

            public ExtendedDetailColumnSet(bool firstFlag, bool secondFlag, bool thirdFlag, bool lastFlag) : 
                    base(firstFlag, secondFlag, thirdFlag, lastFlag) {
                return;
            }

            /// <summary>
            /// Returns a new default instance and does not copy this instance's flags.
            /// </summary>
            public override AppendResult CreateInstance() {
                return new AppInfoGrid.ExtendedDetailColumnSet<ItemType>();
            }

            /// <summary>
            /// Overrides InitializeSteps rather than InitializeColumns, but the body assembles and
            /// publishes Items the same way as the other columns.
            /// </summary>
            protected override void InitializeSteps() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] {
                        new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false),
                        new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true),
                        new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false),
                        new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false),
                        new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true),
                        new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)});
                // All fifteen extended types, including CountColumn, are added when the
                // synchronized view is initialized.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new AppInfoGrid.DetailColumnSet<ItemType>(false, false, false, true),
                                new AppInfoGrid.CreatedColumn<ItemType>(false, false, false, true),
                                new AppInfoGrid.AccessColumn<ItemType>(true, false, false, true),
                                new AppInfoGrid.CompactColumnSet2<ItemType>(true, true, true, false),
                                new AppInfoGrid.CountColumn<ItemType>(true, false, false, false),
                                new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true),
                                new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false),
                                new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false),
                                new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false),
                                new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false),
                                new AppInfoGrid.DefaultCatalog<ItemType>(true, true, true, false),
                                new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false),
                                new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false),
                                new AppInfoGrid.AdminItem<ItemType>(true, true, false, false),
                                new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
                }
                // The final rule comes after the extended entries under the same flag.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
                }
                // A false DisableDefaultSort on this column resets every child's flag and enables
                // the GroupMarker lookup.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // At most one GroupMarker is appended, and it is the shared instance from
                    // ColumnSource.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // The list becomes Items as a snapshot array.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// A column type that builds its list in InitializeSteps, with the nine base entries and an
        /// extended set that leaves out CountColumn itself.
        /// </summary>
        public class CountColumn<ItemType> : FileListView10.ArchiveFilter2<ItemType> {
            /// <summary>
            /// Used by Clone, so it starts from the base type's defaults.
            /// </summary>
            public CountColumn() {
                return;
            }

            /// <summary>
            /// Flags are forwarded to FileListView10.ArchiveFilter2 as given.
            /// </summary>
            public CountColumn(bool firstFlag, bool secondFlag, bool lastFlag) : 
                    base(firstFlag, secondFlag, lastFlag) {
                return;
            }

            /// <summary>
            /// Other column lists build this type with (true, false, false, false).
            /// </summary>
            public CountColumn(bool firstFlag, bool secondFlag, bool thirdFlag, bool lastFlag) : 
                    base(firstFlag, secondFlag, thirdFlag, lastFlag) {
                return;
            }

            /// <summary>
            /// Clone returns a new default-constructed instance rather than copying this one's
            /// flags or Items.
            /// </summary>
            public override AppendResult Clone() {
                return new AppInfoGrid.CountColumn<ItemType>();
            }

            /// <summary>
            /// Yields 24 entries when the view flag is set (9 + 14 + 1) and 9 otherwise, plus an
            /// optional GroupMarker.
            /// </summary>
            protected override void InitializeSteps() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] {
                        new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false),
                        new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true),
                        new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false),
                        new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false),
                        new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true),
                        new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true),
                        new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)});
                // The extended entries are added only once the synchronized view is initialized.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new AppInfoGrid.DetailColumnSet<ItemType>(false, false, false, true),
                                new AppInfoGrid.CreatedColumn<ItemType>(false, false, false, true),
                                new AppInfoGrid.AccessColumn<ItemType>(true, false, false, true),
                                new AppInfoGrid.CompactColumnSet2<ItemType>(true, true, true, false),
                                new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true),
                                new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false),
                                new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false),
                                new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false),
                                new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false),
                                new AppInfoGrid.DefaultCatalog<ItemType>(true, true, true, false),
                                new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false),
                                new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false),
                                new AppInfoGrid.AdminItem<ItemType>(true, true, false, false),
                                new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
                }
                // The final three-flag rule is appended under the same flag.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
                }
                // The child reset and the marker lookup both depend on this column's own
                // DisableDefaultSort being false.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // The first GroupMarker in ColumnSource.Columns is shared into this list, and
                    // the loop then stops.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items is set to an array copy of the assembled list.
                Items = columns.ToArray();
            }
        }
        
        public partial class CompressedFolderItem<ItemType> : FileListView10.CreateTimeSort<ItemType> {
            /// <summary>
            /// Used by Clone, so it starts from the base type's defaults.
            /// </summary>
            public CompressedFolderItem() {
                return;
            }

            /// <summary>
            /// The three flags are passed to FileListView10.CreateTimeSort unchanged.
            /// </summary>
            public CompressedFolderItem(bool firstFlag, bool secondFlag, bool lastFlag) : 
                    base(firstFlag, secondFlag, lastFlag) {
                return;
            }

            /// <summary>
            /// Other column lists build this type with (true, true, false, true).
            /// </summary>
            public CompressedFolderItem(bool firstFlag, bool secondFlag, bool thirdFlag, bool lastFlag) : 
                    base(firstFlag, secondFlag, thirdFlag, lastFlag) {
                return;
            }

            /// <summary>
            /// Clone returns a fresh default-constructed instance, so this instance's flags and
            /// state are not copied.
            /// </summary>
            public override AppendResult Clone() {
                return new AppInfoGrid.CompressedFolderItem<ItemType>();
            }
        }
    }
}
