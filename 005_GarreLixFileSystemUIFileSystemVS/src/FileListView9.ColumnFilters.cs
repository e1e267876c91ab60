/*
 * Builds the sortable column objects that FileListView9 uses to order a list of items, each one a
 * subclass of AppendResult. FileIdOrderFilter and FileIdGroupFilter each read one member of the
 * item by name and turn it into an OrderBy or ThenBy step, on either an IQueryable expression or
 * an in-memory sequence. ApplyAndAdvance applies a column and then passes the same sequence on to
 * the column stored in its _909329986 member, so several columns stack into primary and secondary
 * keys. SortContext.CachedParameter and CachedMemberSource are state that the Append overloads
 * share, and the explicit-parameter overload writes one of them. Each class's InitializeChildren
 * fills Items with the other columns, and that list depends on FileSystemSyncView.IsInitialized
 * and DisableDefaultSort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections;
using System.Windows.Controls;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView9 : DependencyObject, IPagedDocument
    {
        public partial class FileIdEqualityFilter<ItemType> : AppendResult
        {
            #region InitializeChildren
            /// <summary>
            /// Fills Items with every known column except this one. When
            /// FileSystemSyncView.IsInitialized is true that gives 3 + 15 + 1 = 19 entries, plus at
            /// most one GroupMarker, so 20 at most. When it is false only the 3 FileId columns
            /// remain, or 4 with a marker.
            /// </summary>
            protected override void InitializeChildren()
            {
                // These three FileId siblings are always present. The other classes below build
                // the same kind of list, each leaving itself out.
                List<AppendResult> items =
                    new List<AppendResult>
                    {                        
                        new FileIdSortColumn<ItemType>(false, false, false, false)
                        , new FileIdOrderFilter<ItemType>(true, false, false, false)
                        , new FileIdGroupFilter<ItemType>(true, true, false, false)
                    };

                // This block and the RootFilter block after it use the same condition, so they are
                // either both added or both skipped. RootFilter therefore always comes after the
                // 15 columns here.
                if (FileSystemSyncView.IsInitialized) items.AddRange(new AppendResult[] {
                        new NameFilter<ItemType>(false, false, false, true)
                        , new SizeFilter<ItemType>(false, false, false, true)
                        , new ExtFilter<ItemType>(true, false, false, true)
                        , new CreateTimeFilter<ItemType>(true, true, true, false)
                        , new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false)
                        , new AdminToolbarCatalog<ItemType>(true, true, false, true)
                        , new ReportToolbarCatalog<ItemType>(false, false, true, false)
                        , new GroupFilter<ItemType>(false, false, true, false)
                        , new MinimalToolbarCatalog<ItemType>(false, false, false, false)
                        , new RangeFilter<ItemType>(true, true, true, false)
                        , new ExtendedCommandSet<ItemType>(true, true, true, false)
                        , new AuditColumnSet<ItemType>(true, true, false, false)
                        , new CompactColumnSet<ItemType>(true, true, false, false)
                        , new ReverseFilter<ItemType>(true, true, false, false)
                        , new CountFilter<ItemType>(true, true, false, true)
                    });
                // RootFilter uses the three-flag constructor form, unlike the four-flag form used
                // for every entry above.
                if (FileSystemSyncView.IsInitialized) items.AddRange(new AppendResult[] {
                        new RootFilter<ItemType>(false, false, false)
                    });

                // If this column's own DisableDefaultSort is true, the children keep whatever flag
                // their constructors left them and no GroupMarker is added.
                if (!DisableDefaultSort)
                {
                    // This runs before the GroupMarker is appended. The marker comes from
                    // ColumnSource and is not one of the new instances, so its flag is left
                    // untouched.
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    // Only the first GroupMarker in ColumnSource.Columns is taken, because of the
                    // break. It is added last, after RootFilter. A null ColumnSource simply adds
                    // no marker.
                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker) { items.Add(item); break; }
                }

                // Items holds a snapshot array, so adding to the list later does not change it.
                Items = items.ToArray();
            }
            #endregion
        }

        /// <summary>
        /// Sort column keyed on the string member named by Property. Next is fixed to null, and
        /// chaining goes through _909329986 in ApplyAndAdvance.
        /// </summary>
        public class FileIdOrderFilter<ItemType> : AppendResult
        {
            /// <summary>
            /// Leaves every flag at its default. CreateCopy uses this constructor.
            /// </summary>
            public FileIdOrderFilter() { }
            /// <summary>
            /// IsRequired is not assigned here and keeps its default.
            /// </summary>
            public FileIdOrderFilter(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated;
            }
            /// <summary>
            /// Flag order is isFileAttribute, isSet, isRequired, isNegated, which matches the
            /// argument lists used in the InitializeChildren methods.
            /// </summary>
            public FileIdOrderFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a fresh instance built with the parameterless constructor, so the flags set
            /// on this instance are not carried into the copy.
            /// </summary>
            public override AppendResult CreateCopy()
            {
                return new FileIdOrderFilter<ItemType>();
            }


            /// <summary>
            /// Display name only. Sorting uses the member string returned by Property.
            /// </summary>
            public override string Name
            {
                get { return "MediaDescription"; }
            }
            /// <summary>
            /// Returns the same member name that both Append overloads pass to
            /// Expression.PropertyOrField, so the two must be changed together.
            /// </summary>
            public override string Property
            {
                get { return "_1679200658"; }
            }

            /// <summary>
            /// The getter always returns null and the setter discards its value, so assigning Next
            /// has no effect on this class.
            /// </summary>
            public override AppendResult Next { get { return null; } set { } }


            #region ApplyAndAdvance
            /// <summary>
            /// Sorts by this column with the default direction. It then hands the already-sorted
            /// sequence to the column in _909329986, which adds its own key as a ThenBy. The chain
            /// continues until a link's _909329986 is null.
            /// </summary>
            public override void ApplyAndAdvance<TElement>(ref IEnumerable<TElement> Enum, out bool hasNext) {
                AppendResult current;
                // Append always sets current to this and hasNext to true, so the check below comes
                // down to whether this column's _909329986 is set.
                Append<TElement>(ref Enum, out current, out hasNext);
                // Recursion through _909329986 means a cycle in that chain would never stop. Each
                // link reuses the same Enum variable, so the last link's result is what the caller
                // receives.
                if (current._909329986 != null && hasNext)
                    current._909329986.ApplyAndAdvance<TElement>(ref Enum, out hasNext);
            }
            #endregion

            #region Append
            /// <param name="current">текущий процесс</param>
            /// <param name="hasNext">наличие следующего процесса</param>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult current, out bool hasNext)
            {
                // A null direction makes the next overload fall back to DefaultAscending.
                Append<TElement>(ref Enum, null, out current, out hasNext);
            }

            /// <summary>
            /// Wraps Enum in one more ordering step and returns at once. Nothing is enumerated
            /// here, so the member is read only when the caller iterates the result.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult current, out bool hasNext)
            {
                // This overload never ends a chain itself. Stopping is left to _909329986 being
                // null.
                hasNext = true; current = this;
                // An explicit true or false always overrides DefaultAscending. For example,
                // passing false sorts descending even when DefaultAscending is true.
                bool isAscending = !ascending.HasValue ? DefaultAscending : ascending.Value;

                // Reuses the parameter cached by the explicit-parameter overload when one exists,
                // so the lambda binds to the same parameter object that any cached member source
                // refers to. Otherwise it creates a new parameter of ItemType named d.
                ParameterExpression parameter = SortContext.CachedParameter == null
                    ? Expression.Parameter(typeof(ItemType), "d")
                    : SortContext.CachedParameter;
                // With a cached member source, the member is read from that expression instead of
                // directly from the parameter. This lets the key be taken from a nested expression
                // built elsewhere.
                MemberExpression member = SortContext.CachedMemberSource == null
                    ? Expression.PropertyOrField(parameter, "_1679200658")
                    : Expression.PropertyOrField(SortContext.CachedMemberSource, "_1679200658");
                // The as-cast succeeds only when TElement is exactly ItemType and the member's
                // type is string. Otherwise between is null and the Compile call below throws.
                Expression<Func<TElement, string>> between =
                    Expression.Lambda(member, parameter) as Expression<Func<TElement, string>>;

                #region Compile
                // The delegate is used only by the two in-memory branches. Query branches pass the
                // expression tree so that a query provider can translate it.
                Func<TElement, string> compiled =
                    between.Compile();
                #endregion

                // The Expression.Type check separates a query that has really been ordered from
                // one that only implements IOrderedQueryable, as an AsQueryable wrapper does. If
                // the previous step was OrderBy, this column becomes a secondary key through
                // ThenBy; otherwise it starts a new ordering. For example, Name and then this
                // column give OrderBy(name).ThenBy(this member).
                if (isAscending)
                    Enum = Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)
                        ? (Enum as IOrderedQueryable<TElement>).ThenBy<TElement, string>(between)
                        : Enum is IQueryable<TElement>
                            ? (Enum as IQueryable<TElement>).OrderBy<TElement, string>(between)
                            : Enum is IOrderedEnumerable<TElement>
                                ? (Enum as IOrderedEnumerable<TElement>).ThenBy<TElement, string>(compiled)
                                : Enum.OrderBy<TElement, string>(compiled)
                        ;
                else
                    Enum = Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)
                        ? (Enum as IOrderedQueryable<TElement>).ThenByDescending<TElement, string>(between)
                        : Enum is IQueryable<TElement>
                            ? (Enum as IQueryable<TElement>).OrderByDescending<TElement, string>(between)
                            : Enum is IOrderedEnumerable<TElement>
                                ? (Enum as IOrderedEnumerable<TElement>).ThenByDescending<TElement, string>(compiled)
                                : Enum.OrderByDescending<TElement, string>(compiled)
                        ;
            }
            #endregion


            /// <param name="current">текущий процесс</param>
            /// <param name="hasNext">наличие следующего процесса</param>
            public override void Append<TElement>
                (ParameterExpression parameter
                , Expression source
                , ref IEnumerable<TElement> Enum
                , bool? ascending, out AppendResult current, out bool hasNext)
            {
                // Like the other Append, but the caller supplies the lambda parameter and the
                // expression the member is read from. CachedMemberSource is not consulted here.
                hasNext = true; current = this;
                bool isAscending = !ascending.HasValue ? DefaultAscending : ascending.Value;

                // Writes to shared SortContext state. Later calls to the cache-reading Append on
                // any column reuse this parameter instead of creating their own, so the order of
                // these calls matters.
                SortContext.CachedParameter = parameter;
                // The member is read from source, not from parameter. Source must therefore be
                // built on the same parameter, or Compile cannot bind it. The same TElement and
                // string type rules apply as for the cast above.
                Expression<Func<TElement, string>> between =
                    Expression.Lambda(Expression.PropertyOrField(source, "_1679200658"), parameter) as Expression<Func<TElement, string>>;
                // The delegate is compiled on every call, even on the query branches, which use
                // only between.
                Func<TElement, string> compiled =
                    between.Compile();
                // Same dispatch as the cache-reading overload: ThenBy when the query was already
                // ordered, otherwise OrderBy, with delegates used for in-memory sequences.
                if (isAscending)
                    Enum = Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)
                        ? (Enum as IOrderedQueryable<TElement>).ThenBy<TElement, string>(between)
                        : Enum is IQueryable<TElement>
                            ? (Enum as IQueryable<TElement>).OrderBy<TElement, string>(between)
                            : Enum is IOrderedEnumerable<TElement>
                                ? (Enum as IOrderedEnumerable<TElement>).ThenBy<TElement, string>(compiled)
                                : Enum.OrderBy<TElement, string>(compiled)
                        ;
                else
                    Enum = Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)
                        ? (Enum as IOrderedQueryable<TElement>).ThenByDescending<TElement, string>(between)
                        : Enum is IQueryable<TElement>
                            ? (Enum as IQueryable<TElement>).OrderByDescending<TElement, string>(between)
                            : Enum is IOrderedEnumerable<TElement>
                                ? (Enum as IOrderedEnumerable<TElement>).ThenByDescending<TElement, string>(compiled)
                                : Enum.OrderByDescending<TElement, string>(compiled)
                        ;
            }



            #region InitializeChildren
            /// <summary>
            /// Same layout as FileIdEqualityFilter.InitializeChildren, but FileIdEqualityFilter
            /// takes this class's place among the three fixed siblings.
            /// </summary>
            protected override void InitializeChildren()
            {
                List<AppendResult> items =
                    new List<AppendResult>
                    {                        
                        new FileIdSortColumn<ItemType>(false, false, false, false)
                        , new FileIdEqualityFilter<ItemType>(true, false, false, false)
                        , new FileIdGroupFilter<ItemType>(true, true, false, false)
                    };

                // Gated on FileSystemSyncView.IsInitialized, so a column built before
                // initialization gets only the FileId siblings and possibly a GroupMarker.
                if (FileSystemSyncView.IsInitialized) items.AddRange(new AppendResult[] {
                        new NameFilter<ItemType>(false, false, false, true)
                        , new SizeFilter<ItemType>(false, false, false, true)
                        , new ExtFilter<ItemType>(true, false, false, true)
                        , new CreateTimeFilter<ItemType>(true, true, true, false)
                        , new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false)
                        , new AdminToolbarCatalog<ItemType>(true, true, false, true)
                        , new ReportToolbarCatalog<ItemType>(false, false, true, false)
                        , new GroupFilter<ItemType>(false, false, true, false)
                        , new MinimalToolbarCatalog<ItemType>(false, false, false, false)
                        , new RangeFilter<ItemType>(true, true, true, false)
                        , new ExtendedCommandSet<ItemType>(true, true, true, false)
                        , new AuditColumnSet<ItemType>(true, true, false, false)
                        , new CompactColumnSet<ItemType>(true, true, false, false)
                        , new ReverseFilter<ItemType>(true, true, false, false)
                        , new CountFilter<ItemType>(true, true, false, true)
                    });
                if (FileSystemSyncView.IsInitialized) items.AddRange(new AppendResult[] {
                        new RootFilter<ItemType>(false, false, false)
                    });

                // The children's flags are reset only while this column's own default sort is
                // enabled.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    // Adds the first GroupMarker found, if any, as the last entry.
                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker) { items.Add(item); break; }
                }

                Items = items.ToArray();
            }
            #endregion
        }

        /// <summary>
        /// Sort column whose key is a nullable double member named by Property. Apart from the key
        /// type it works the same way as FileIdOrderFilter.
        /// </summary>
        public class FileIdGroupFilter<ItemType> : AppendResult
        {
            public FileIdGroupFilter() { }
            /// <summary>
            /// IsRequired stays at its default with this overload.
            /// </summary>
            public FileIdGroupFilter(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated;
            }
            public FileIdGroupFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated;
            }

            /// <summary>
            /// Like FileIdOrderFilter.CreateCopy, the copy starts with default flags.
            /// </summary>
            public override AppendResult CreateCopy()
            {
                return new FileIdGroupFilter<ItemType>();
            }


            public override string Name
            {
                get { return "MediaRating"; }
            }
            public override string Property
            {
                // Must match the member name used in both Append overloads below.
                get { return "__592675569"; }
            }

            /// <summary>
            /// Next is inert here as well. Chaining relies on _909329986.
            /// </summary>
            public override AppendResult Next { get { return null; } set { } }


            #region ApplyAndAdvance
            /// <summary>
            /// Applies this column with the default direction, then follows _909329986 for the next
            /// key, exactly as in FileIdOrderFilter.
            /// </summary>
            public override void ApplyAndAdvance<TElement>(ref IEnumerable<TElement> Enum, out bool hasNext) {
                AppendResult current;
                Append<TElement>(ref Enum, out current, out hasNext);
                if (current._909329986 != null && hasNext)
                    current._909329986.ApplyAndAdvance<TElement>(ref Enum, out hasNext);
            }
            #endregion

            #region Append
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult current, out bool hasNext)
            {
                // A null direction means DefaultAscending decides.
                Append<TElement>(ref Enum, null, out current, out hasNext);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult current, out bool hasNext)
            {
                // Always reports itself as current with hasNext set to true.
                hasNext = true; current = this;
                bool isAscending = !ascending.HasValue ? DefaultAscending : ascending.Value;

                // The parameter and member source come from SortContext when they are cached, as
                // in FileIdOrderFilter, so both columns bind to one shared parameter.
                ParameterExpression parameter = SortContext.CachedParameter == null
                    ? Expression.Parameter(typeof(ItemType), "d")
                    : SortContext.CachedParameter;
                MemberExpression member = SortContext.CachedMemberSource == null
                    ? Expression.PropertyOrField(parameter, "__592675569")
                    : Expression.PropertyOrField(SortContext.CachedMemberSource, "__592675569");
                // The cast requires the member to be double? exactly, and TElement to equal
                // ItemType. A double or float member would give a null expression here.
                Expression<Func<TElement, double?>> between =
                    Expression.Lambda(member, parameter) as Expression<Func<TElement, double?>>;

                #region Compile
                // For in-memory sequences, the default comparer for double? puts null before every
                // value. Ascending {3.5, null, 1.0} becomes null, 1.0, 3.5, and descending gives
                // 3.5, 1.0, null.
                Func<TElement, double?> compiled =
                    between.Compile();
                #endregion

                // Nulls are placed by the query provider for IQueryable sources and by the default
                // comparer for enumerables, so the two paths may place nulls differently.
                if (isAscending)
                    Enum = Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)
                        ? (Enum as IOrderedQueryable<TElement>).ThenBy<TElement, double?>(between)
                        : Enum is IQueryable<TElement>
                            ? (Enum as IQueryable<TElement>).OrderBy<TElement, double?>(between)
                            : Enum is IOrderedEnumerable<TElement>
                                ? (Enum as IOrderedEnumerable<TElement>).ThenBy<TElement, double?>(compiled)
                                : Enum.OrderBy<TElement, double?>(compiled)
                        ;
                else
                    Enum = Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)
                        ? (Enum as IOrderedQueryable<TElement>).ThenByDescending<TElement, double?>(between)
                        : Enum is IQueryable<TElement>
                            ? (Enum as IQueryable<TElement>).OrderByDescending<TElement, double?>(between)
                            : Enum is IOrderedEnumerable<TElement>
                                ? (Enum as IOrderedEnumerable<TElement>).ThenByDescending<TElement, double?>(compiled)
                                : Enum.OrderByDescending<TElement, double?>(compiled)
                        ;
            }
            #endregion


            /// <summary>
            /// This overload has no parameter doc comments, but its arguments mean the same as in
            /// FileIdOrderFilter's explicit-parameter Append.
            /// </summary>
            public override void Append<TElement>
                (ParameterExpression parameter
                , Expression source
                , ref IEnumerable<TElement> Enum
                , bool? ascending, out AppendResult current, out bool hasNext)
            {
                hasNext = true; current = this;
                bool isAscending = !ascending.HasValue ? DefaultAscending : ascending.Value;

                // Overwrites the shared cached parameter, just as FileIdOrderFilter does.
                // Whichever column runs this overload last decides what later cache-reading calls
                // bind to.
                SortContext.CachedParameter = parameter;
                // The member is read from source with a double? key. The same exact-type cast rule
                // applies.
                Expression<Func<TElement, double?>> between =
                    Expression.Lambda(Expression.PropertyOrField(source, "__592675569"), parameter) as Expression<Func<TElement, double?>>;
                Func<TElement, double?> compiled =
                    between.Compile();
                // Ordered queries get ThenBy, other queries get OrderBy, and enumerables use the
                // compiled delegate.
                if (isAscending)
                    Enum = Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)
                        ? (Enum as IOrderedQueryable<TElement>).ThenBy<TElement, double?>(between)
                        : Enum is IQueryable<TElement>
                            ? (Enum as IQueryable<TElement>).OrderBy<TElement, double?>(between)
                            : Enum is IOrderedEnumerable<TElement>
                                ? (Enum as IOrderedEnumerable<TElement>).ThenBy<TElement, double?>(compiled)
                                : Enum.OrderBy<TElement, double?>(compiled)
                        ;
                else
                    Enum = Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)
                        ? (Enum as IOrderedQueryable<TElement>).ThenByDescending<TElement, double?>(between)
                        : Enum is IQueryable<TElement>
                            ? (Enum as IQueryable<TElement>).OrderByDescending<TElement, double?>(between)
                            : Enum is IOrderedEnumerable<TElement>
                                ? (Enum as IOrderedEnumerable<TElement>).ThenByDescending<TElement, double?>(compiled)
                                : Enum.OrderByDescending<TElement, double?>(compiled)
                        ;
            }



            #region InitializeChildren
            /// <summary>
            /// Lists the three other FileId columns, then the shared optional set, then RootFilter.
            /// </summary>
            protected override void InitializeChildren()
            {
                List<AppendResult> items =
                    new List<AppendResult>
                    {                        
                        new FileIdSortColumn<ItemType>(false, false, false, false)
                        , new FileIdEqualityFilter<ItemType>(true, false, false, false)
                        , new FileIdOrderFilter<ItemType>(true, false, false, false)
                    };

                // The 15 optional columns appear only once FileSystemSyncView is initialized.
                if (FileSystemSyncView.IsInitialized) items.AddRange(new AppendResult[] {
                        new NameFilter<ItemType>(false, false, false, true)
                        , new SizeFilter<ItemType>(false, false, false, true)
                        , new ExtFilter<ItemType>(true, false, false, true)
                        , new CreateTimeFilter<ItemType>(true, true, true, false)
                        , new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false)
                        , new AdminToolbarCatalog<ItemType>(true, true, false, true)
                        , new ReportToolbarCatalog<ItemType>(false, false, true, false)
                        , new GroupFilter<ItemType>(false, false, true, false)
                        , new MinimalToolbarCatalog<ItemType>(false, false, false, false)
                        , new RangeFilter<ItemType>(true, true, true, false)
                        , new ExtendedCommandSet<ItemType>(true, true, true, false)
                        , new AuditColumnSet<ItemType>(true, true, false, false)
                        , new CompactColumnSet<ItemType>(true, true, false, false)
                        , new ReverseFilter<ItemType>(true, true, false, false)
                        , new CountFilter<ItemType>(true, true, false, true)
                    });
                if (FileSystemSyncView.IsInitialized) items.AddRange(new AppendResult[] {
                        new RootFilter<ItemType>(false, false, false)
                    });

                // The flag reset and GroupMarker step work as in the classes above.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker) { items.Add(item); break; }
                }

                Items = items.ToArray();
            }
            #endregion
        }

        /// <summary>
        /// A column whose sort behavior is inherited from FileListView10.DateSort. This class adds
        /// only constructors, CreateEmpty and its own child list.
        /// </summary>
        public class NameFilter<ItemType> : FileListView10.DateSort<ItemType>
        {
            public NameFilter() { }
            /// <summary>
            /// The constructors pass every flag straight to the base class.
            /// </summary>
            public NameFilter(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated) { }
            public NameFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated) { }

            /// <summary>
            /// Overrides CreateEmpty, not CreateCopy as the sibling classes do. CreateCopy behavior
            /// therefore comes from DateSort.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                return new NameFilter<ItemType>();
            }

            #region InitializeChildren
            /// <summary>
            /// All four FileId columns are listed because this class is not one of them. This
            /// column is left out of the optional set, which leaves 14 entries there.
            /// </summary>
            protected override void InitializeChildren()
            {
                List<AppendResult> items =
                    new List<AppendResult>
                    {                        
                        new FileIdSortColumn<ItemType>(false, false, false, false)
                        , new FileIdEqualityFilter<ItemType>(true, false, false, false)
                        , new FileIdOrderFilter<ItemType>(true, false, false, false)
                        , new FileIdGroupFilter<ItemType>(true, true, false, false)
                    };

                // With 4 fixed + 14 optional + 1 RootFilter, the list holds 19 entries before any
                // GroupMarker.
                if (FileSystemSyncView.IsInitialized) items.AddRange(new AppendResult[] {
                        new SizeFilter<ItemType>(false, false, false, true)
                        , new ExtFilter<ItemType>(true, false, false, true)
                        , new CreateTimeFilter<ItemType>(true, true, true, false)
                        , new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false)
                        , new AdminToolbarCatalog<ItemType>(true, true, false, true)
                        , new ReportToolbarCatalog<ItemType>(false, false, true, false)
                        , new GroupFilter<ItemType>(false, false, true, false)
                        , new MinimalToolbarCatalog<ItemType>(false, false, false, false)
                        , new RangeFilter<ItemType>(true, true, true, false)
                        , new ExtendedCommandSet<ItemType>(true, true, true, false)
                        , new AuditColumnSet<ItemType>(true, true, false, false)
                        , new CompactColumnSet<ItemType>(true, true, false, false)
                        , new ReverseFilter<ItemType>(true, true, false, false)
                        , new CountFilter<ItemType>(true, true, false, true)
                    });
                // Uses the same IsInitialized check as the block above, so RootFilter appears only
                // together with the optional columns.
                if (FileSystemSyncView.IsInitialized) items.AddRange(new AppendResult[] {
                        new RootFilter<ItemType>(false, false, false)
                    });

                // Child flags are reset only while default sort is enabled on this column.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker) { items.Add(item); break; }
                }

                // The array replaces any earlier Items value.
                Items = items.ToArray();
            }
            #endregion
        }

        /// <summary>
        /// Sort and filter behavior comes from FileListView10.HiddenFilter. This class supplies
        /// constructors, CreateCopy and its child list.
        /// </summary>
        public class SizeFilter<ItemType> : FileListView10.HiddenFilter<ItemType>
        {
            public SizeFilter() { }
            /// <summary>
            /// Flags pass unchanged to HiddenFilter.
            /// </summary>
            public SizeFilter(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated) { }
            public SizeFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated) { }

            /// <summary>
            /// Returns an instance with default flags, not a copy of this one's flags.
            /// </summary>
            public override AppendResult CreateCopy()
            {
                return new SizeFilter<ItemType>();
            }

            #region InitializeChildren
            /// <summary>
            /// The same four FileId columns as NameFilter, with SizeFilter left out of the optional
            /// set in its place.
            /// </summary>
            protected override void InitializeChildren()
            {
                List<AppendResult> items =
                    new List<AppendResult>
                    {                        
                        new FileIdSortColumn<ItemType>(false, false, false, false)
                        , new FileIdEqualityFilter<ItemType>(true, false, false, false)
                        , new FileIdOrderFilter<ItemType>(true, false, false, false)
                        , new FileIdGroupFilter<ItemType>(true, true, false, false)
                    };

                // NameFilter is kept in this list and SizeFilter is dropped, so the count is again
                // 14.
                if (FileSystemSyncView.IsInitialized) items.AddRange(new AppendResult[] {
                        new NameFilter<ItemType>(false, false, false, true)
                        , new ExtFilter<ItemType>(true, false, false, true)
                        , new CreateTimeFilter<ItemType>(true, true, true, false)
                        , new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false)
                        , new AdminToolbarCatalog<ItemType>(true, true, false, true)
                        , new ReportToolbarCatalog<ItemType>(false, false, true, false)
                        , new GroupFilter<ItemType>(false, false, true, false)
                        , new MinimalToolbarCatalog<ItemType>(false, false, false, false)
                        , new RangeFilter<ItemType>(true, true, true, false)
                        , new ExtendedCommandSet<ItemType>(true, true, true, false)
                        , new AuditColumnSet<ItemType>(true, true, false, false)
                        , new CompactColumnSet<ItemType>(true, true, false, false)
                        , new ReverseFilter<ItemType>(true, true, false, false)
                        , new CountFilter<ItemType>(true, true, false, true)
                    });
                // RootFilter is added last among the generated columns, subject to the same
                // initialization check.
                if (FileSystemSyncView.IsInitialized) items.AddRange(new AppendResult[] {
                        new RootFilter<ItemType>(false, false, false)
                    });

                // The GroupMarker, if found, is appended after RootFilter.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker) { items.Add(item); break; }
                }

                // Publishes the assembled list as an array.
                Items = items.ToArray();
            }
            #endregion
        }

        /// <summary>
        /// Built on FileListView10.FolderFilter, which supplies the sort and filter logic. Only
        /// construction and the child list are defined here.
        /// </summary>
        public class ExtFilter<ItemType> : FileListView10.FolderFilter<ItemType>
        {
            public ExtFilter() { }
            /// <summary>
            /// Both constructors forward their flags to FolderFilter.
            /// </summary>
            public ExtFilter(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated) { }
            public ExtFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated) { }

            /// <summary>
            /// The copy starts with default flags.
            /// </summary>
            public override AppendResult CreateCopy()
            {
                return new ExtFilter<ItemType>();
            }

            #region InitializeChildren
            /// <summary>
            /// The four FileId columns come first, then the optional set without ExtFilter.
            /// </summary>
            protected override void InitializeChildren()
            {
                List<AppendResult> items =
                    new List<AppendResult>
                    {                        
                        new FileIdSortColumn<ItemType>(false, false, false, false)
                        , new FileIdEqualityFilter<ItemType>(true, false, false, false)
                        , new FileIdOrderFilter<ItemType>(true, false, false, false)
                        , new FileIdGroupFilter<ItemType>(true, true, false, false)
                    };

                // Both NameFilter and SizeFilter appear here, and ExtFilter does not.
                if (FileSystemSyncView.IsInitialized) items.AddRange(new AppendResult[] {
                        new NameFilter<ItemType>(false, false, false, true)
                        , new SizeFilter<ItemType>(false, false, false, true)
                        , new CreateTimeFilter<ItemType>(true, true, true, false)
                        , new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false)
                        , new AdminToolbarCatalog<ItemType>(true, true, false, true)
                        , new ReportToolbarCatalog<ItemType>(false, false, true, false)
                        , new GroupFilter<ItemType>(false, false, true, false)
                        , new MinimalToolbarCatalog<ItemType>(false, false, false, false)
                        , new RangeFilter<ItemType>(true, true, true, false)
                        , new ExtendedCommandSet<ItemType>(true, true, true, false)
                        , new AuditColumnSet<ItemType>(true, true, false, false)
                        , new CompactColumnSet<ItemType>(true, true, false, false)
                        , new ReverseFilter<ItemType>(true, true, false, false)
                        , new CountFilter<ItemType>(true, true, false, true)
                    });
                // Added only when FileSystemSyncView.IsInitialized is true.
                if (FileSystemSyncView.IsInitialized) items.AddRange(new AppendResult[] {
                        new RootFilter<ItemType>(false, false, false)
                    });

                // Child flags are reset and a GroupMarker is added only when this column does not
                // disable default sort.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker) { items.Add(item); break; }
                }

                // The final Items array holds at most 20 entries: 19 generated ones plus one
                // GroupMarker.
                Items = items.ToArray();
            }
            #endregion
        }

        public partial class CreateTimeFilter<ItemType> : FileListView10.ExtensionSort<ItemType>
        {
            /// <summary>
            /// Both the defaults and the flag values are handled by FileListView10.ExtensionSort
            /// through these forwarding constructors.
            /// </summary>
            public CreateTimeFilter() { }
            public CreateTimeFilter(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated) { }
            /// <summary>
            /// Uses the same four-flag order as the other columns: isFileAttribute, isSet,
            /// isRequired, isNegated.
            /// </summary>
            public CreateTimeFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated) { }
        }
    }
}
