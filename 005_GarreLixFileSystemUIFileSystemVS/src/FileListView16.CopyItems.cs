/*
 * Defines sortable column types nested in FileListView16. Each one ties a fixed display name to
 * one fixed member and adds an OrderBy/ThenBy on that member to a query or in-memory sequence
 * passed by ref. A caller uses Append to add one sort key, or ApplyChain to add this key and then
 * hand the rewritten sequence to result.NextLink. Append reads SortContext.CachedParameter and
 * SortContext.CachedMemberSource, and the overload that takes a ParameterExpression writes
 * CachedParameter, so later shorter Append calls reuse that parameter. BuildColumns fills Items
 * with instances of the sibling column types, depending on FileSystemSyncView.IsInitialized,
 * DisableDefaultSort and ColumnSource.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView16 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class CloseFileItem<ItemType> : AppendResult
        {
            /// <summary>
            /// Fills Items with one fresh instance of each sibling column type except CloseFileItem
            /// itself. That gives 8 entries, or 24 when FileSystemSyncView.IsInitialized is true,
            /// plus one more if a GroupMarker is found. Each entry is built with its four-flag
            /// constructor.
            /// </summary>
            protected override void BuildColumns()
            {
                // The first eight columns are always present, whatever the initialization state.
                // Their order here is the order they have in Items.
                System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileListView16.CoreShellItem<ItemType>(false, false, false, false), new FileListView16.FileIdAscOptions<ItemType>(true, false, false, true), new FileListView16.FileIdOptions1<ItemType>(true, false, false, true), new FileListView16.FileIdOptions3<ItemType>(true, true, false, true), new FileListView16.CopyItem<ItemType>(true, false, false, false), new FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false), new FileListView16.FileIdOptions6<ItemType>(true, false, false, false), new FileListView16.BooleanColumn<ItemType>(true, false, false, false) });
                // This group of fifteen columns is added only once FileSystemSyncView reports it
                // is initialized; before that, Items holds just the first eight.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] { new FileListView16.ExportItem<ItemType>(false, false, false, true), new FileListView16.FileIdOptions10<ItemType>(false, false, false, true), new FileListView16.ComputedColumn<ItemType>(true, false, false, true), new FileListView16.DecryptItem<ItemType>(true, true, true, false), new FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false), new FileListView16.FileIdOptions14<ItemType>(true, true, false, true), new FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false), new FileListView16.FileIdOptions16<ItemType>(false, false, true, false), new FileListView16.ArchiveShellItem<ItemType>(false, false, false, false), new FileListView16.FileIdOptions18<ItemType>(true, true, true, false), new FileListView16.AboutItem<ItemType>(true, true, true, false), new FileListView16.FileIdOptions20<ItemType>(true, true, false, false), new FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false), new FileListView16.CompactTableLayout<ItemType>(true, true, false, false), new FileListView16.DesktopShellItem<ItemType>(true, true, false, true) });
                // IsInitialized is read a second time here, so CloneableFieldSpec is added only if
                // it is still true at this point. Unlike the others, it is built with the
                // three-flag constructor.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] { new FileListView16.CloneableFieldSpec<ItemType>(false, false, false) });
                // When this builder's DisableDefaultSort is true, the columns keep whatever flag
                // their constructors left and no GroupMarker is added.
                if (!DisableDefaultSort)
                {
                    // Clears DisableDefaultSort on every column built above. The clearing happens
                    // before any GroupMarker is appended, so a marker taken from ColumnSource
                    // keeps its own flag unchanged.
                    foreach (AppendResult column in columns)
                        column.DisableDefaultSort = false;
                    // With no ColumnSource, Items ends with the locally built columns and holds no
                    // group marker.
                    if (ColumnSource != null)
                    {
                        // The scan goes in ColumnSource.Columns order, so the first GroupMarker
                        // found is the one chosen.
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            if (candidate is GroupMarker)
                            {
                                // The existing marker object is added as is, not copied with
                                // CreateCopy, so Items and ColumnSource share that instance.
                                columns.Add(candidate);
                                // Stops after the first match, so at most one GroupMarker is ever
                                // appended, even if ColumnSource holds several.
                                break;
                            }
                        }
                    }
                }
                // Items gets an array snapshot of the list. Later changes to the local list would
                // not reach it.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Sort column whose key is a DateTime? member read from each element. It uses the same
        /// Append and ApplyChain flow as the other column types here.
        /// </summary>
        public class FileIdOptions3<ItemType> : AppendResult
        {
            /// <summary>
            /// Leaves every flag at the value the base class gives it. CreateCopy uses this
            /// constructor.
            /// </summary>
            public FileIdOptions3()
            {
            }
            /// <summary>
            /// Sets three flags and leaves IsRequired at the value the base class gives it.
            /// </summary>
            public FileIdOptions3(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            /// <summary>
            /// The four-flag form used for this type in the sibling BuildColumns lists, for example
            /// (true, true, false, true).
            /// </summary>
            public FileIdOptions3(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            /// <summary>
            /// The copy comes from the parameterless constructor, so none of this instance's flag
            /// values are passed to it.
            /// </summary>
            public override AppendResult CreateCopy()
            {
                return new FileIdOptions3<ItemType>();
            }
            /// <summary>
            /// Display name only. Sorting uses the member named by Property, not this text.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "ReceivedDateTime";
                }
            }
            /// <summary>
            /// Member name that Append hands to Expression.PropertyOrField. It must match a
            /// property or field on the element type, or building the expression throws.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "__130370852";
                }
            }
            /// <summary>
            /// Always reads null and ignores assignment. Chaining through ApplyChain follows
            /// result.NextLink, not this property.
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
            /// Adds this column's key and then, if a NextLink exists, lets that column add the next
            /// key to the same ref sequence. Because the first key yields an ordered sequence, the
            /// next column takes the ThenBy path in its Append.
            /// </summary>
            public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult result;
                // Uses the overload with no direction, so the key is sorted in the
                // DefaultAscending direction.
                this.Append<TElement>(ref Enum, out result, out succeeded);
                // Append always reports success and returns this, so the chain goes on to this
                // column's NextLink whenever it is set. A false succeeded from a later link stops
                // any link after it.
                if (result.NextLink != null && succeeded) result.NextLink.ApplyChain<TElement>(ref Enum, out succeeded);
            }
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                // default(bool?) is null, which makes the next overload fall back to
                // DefaultAscending.
                this.Append<TElement>(ref Enum, default(bool?), out result, out succeeded);
            }
            /// <summary>
            /// Builds the key lambda over the shared parameter, then rewrites Enum with a first or
            /// later ordering. It chooses by two things: whether Enum is queryable, and whether it
            /// already carries an ordering.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                // Success is set before any work, so an exception while building the expression is
                // the only way this method fails.
                succeeded = true;
                result = this;
                // Example: ascending null with DefaultAscending true gives OrderBy or ThenBy, and
                // ascending false always gives the Descending form.
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Reuses a parameter cached by an earlier call, so several keys on one query share
                // one parameter object. Otherwise it makes a new parameter of type ItemType named
                // d.
                System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                System.Linq.Expressions.Expression source;
                // With no cached member source, the key reads the member straight off the element
                // (d.member). Otherwise the member is read from the cached source expression,
                // which must contain the parameter used below.
                if (SortContext.CachedMemberSource == null) source = parameter; else source = SortContext.CachedMemberSource;
                // The as-cast yields null unless the lambda is exactly Func<TElement, DateTime?>.
                // That needs TElement to be the parameter's type and the member to be DateTime?;
                // if it is null, Compile on the next line throws.
                System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.DateTime>>> keyExpr = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "__130370852"), new System.Linq.Expressions.ParameterExpression[] { parameter }) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.DateTime>>>;
                // Compiled delegate for the in-memory branches. The expression tree itself goes to
                // the Queryable branches so a query provider can translate it.
                System.Func<TElement, System.Nullable<System.DateTime>> keySelector = keyExpr.Compile();
                // Uses ThenBy only when the query's expression type is already IOrderedQueryable,
                // as it is after an earlier Queryable.OrderBy. A query that merely implements
                // IOrderedQueryable gets OrderBy instead. In LINQ to Objects,
                // Comparer<DateTime?>.Default puts null keys before any date when sorting
                // ascending.
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                    Enum = isAscending ? System.Linq.Queryable.ThenBy<TElement, System.DateTime?>(Enum as System.Linq.IOrderedQueryable<TElement>, keyExpr) : System.Linq.Queryable.ThenByDescending<TElement, System.DateTime?>(Enum as System.Linq.IOrderedQueryable<TElement>, keyExpr);
                else if (Enum is System.Linq.IQueryable<TElement>)
                    Enum = isAscending ? System.Linq.Queryable.OrderBy<TElement, System.DateTime?>(Enum as System.Linq.IQueryable<TElement>, keyExpr) : System.Linq.Queryable.OrderByDescending<TElement, System.DateTime?>(Enum as System.Linq.IQueryable<TElement>, keyExpr);
                else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
                    Enum = isAscending ? System.Linq.Enumerable.ThenBy<TElement, System.DateTime?>(Enum as System.Linq.IOrderedEnumerable<TElement>, keySelector) : System.Linq.Enumerable.ThenByDescending<TElement, System.DateTime?>(Enum as System.Linq.IOrderedEnumerable<TElement>, keySelector);
                else
                    Enum = isAscending ? System.Linq.Enumerable.OrderBy<TElement, System.DateTime?>(Enum, keySelector) : System.Linq.Enumerable.OrderByDescending<TElement, System.DateTime?>(Enum, keySelector);
            }
            /// <summary>
            /// Same sort step, but the caller supplies the parameter and member source, for example
            /// to sort on a member reached through another object. The parameter is also stored for
            /// later calls.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                // A null ascending again defers to DefaultAscending.
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Stored before the lambda is built. Later calls to the shorter Append reuse this
                // parameter, but CachedMemberSource is not updated here.
                SortContext.CachedParameter = ParameterExpr;
                // memberSource must be built over ParameterExpr, or the lambda refers to an
                // unbound parameter and Compile fails.
                System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.DateTime>>> keyExpr = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__130370852"), new System.Linq.Expressions.ParameterExpression[] { ParameterExpr }) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.DateTime>>>;
                // Compiled even when Enum is queryable, so a non-compilable expression throws on
                // every path.
                System.Func<TElement, System.Nullable<System.DateTime>> keySelector = keyExpr.Compile();
                // Same four-way choice as the shorter overload: Queryable or Enumerable, then a
                // first or later ordering key.
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                    Enum = isAscending ? System.Linq.Queryable.ThenBy<TElement, System.DateTime?>(Enum as System.Linq.IOrderedQueryable<TElement>, keyExpr) : System.Linq.Queryable.ThenByDescending<TElement, System.DateTime?>(Enum as System.Linq.IOrderedQueryable<TElement>, keyExpr);
                else if (Enum is System.Linq.IQueryable<TElement>)
                    Enum = isAscending ? System.Linq.Queryable.OrderBy<TElement, System.DateTime?>(Enum as System.Linq.IQueryable<TElement>, keyExpr) : System.Linq.Queryable.OrderByDescending<TElement, System.DateTime?>(Enum as System.Linq.IQueryable<TElement>, keyExpr);
                else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
                    Enum = isAscending ? System.Linq.Enumerable.ThenBy<TElement, System.DateTime?>(Enum as System.Linq.IOrderedEnumerable<TElement>, keySelector) : System.Linq.Enumerable.ThenByDescending<TElement, System.DateTime?>(Enum as System.Linq.IOrderedEnumerable<TElement>, keySelector);
                else
                    Enum = isAscending ? System.Linq.Enumerable.OrderBy<TElement, System.DateTime?>(Enum, keySelector) : System.Linq.Enumerable.OrderByDescending<TElement, System.DateTime?>(Enum, keySelector);
            }
            /// <summary>
            /// Builds the column list without FileIdOptions3 itself but with CloseFileItem.
            /// Otherwise it has the same gating, flag reset and GroupMarker step as the other
            /// BuildColumns.
            /// </summary>
            protected override void BuildColumns()
            {
                // Eight base columns; the fourth position holds CloseFileItem where
                // CloseFileItem's own list holds FileIdOptions3.
                System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileListView16.CoreShellItem<ItemType>(false, false, false, false), new FileListView16.FileIdAscOptions<ItemType>(true, false, false, true), new FileListView16.FileIdOptions1<ItemType>(true, false, false, true), new FileListView16.CloseFileItem<ItemType>(true, false, false, true), new FileListView16.CopyItem<ItemType>(true, false, false, false), new FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false), new FileListView16.FileIdOptions6<ItemType>(true, false, false, false), new FileListView16.BooleanColumn<ItemType>(true, false, false, false) });
                // Adds the same fifteen columns, only while FileSystemSyncView is initialized.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] { new FileListView16.ExportItem<ItemType>(false, false, false, true), new FileListView16.FileIdOptions10<ItemType>(false, false, false, true), new FileListView16.ComputedColumn<ItemType>(true, false, false, true), new FileListView16.DecryptItem<ItemType>(true, true, true, false), new FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false), new FileListView16.FileIdOptions14<ItemType>(true, true, false, true), new FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false), new FileListView16.FileIdOptions16<ItemType>(false, false, true, false), new FileListView16.ArchiveShellItem<ItemType>(false, false, false, false), new FileListView16.FileIdOptions18<ItemType>(true, true, true, false), new FileListView16.AboutItem<ItemType>(true, true, true, false), new FileListView16.FileIdOptions20<ItemType>(true, true, false, false), new FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false), new FileListView16.CompactTableLayout<ItemType>(true, true, false, false), new FileListView16.DesktopShellItem<ItemType>(true, true, false, true) });
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] { new FileListView16.CloneableFieldSpec<ItemType>(false, false, false) });
                // Skips the flag reset and the GroupMarker search when this builder has
                // DisableDefaultSort set.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                        column.DisableDefaultSort = false;
                    if (ColumnSource != null)
                    {
                        // Takes only the first GroupMarker in ColumnSource.Columns, and adds that
                        // same instance.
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
                // Items ends up with 8, 24 or 25 entries, following the same rules as the other
                // column lists.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Sort column whose key is a string member read from each element. Apart from the key
        /// type, it behaves like FileIdOptions3.
        /// </summary>
        public class CopyItem<ItemType> : AppendResult
        {
            /// <summary>
            /// Used by CreateCopy. Every flag stays at the value the base class gives it.
            /// </summary>
            public CopyItem()
            {
            }
            /// <summary>
            /// The three-flag form leaves IsRequired unchanged.
            /// </summary>
            public CopyItem(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public CopyItem(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            /// <summary>
            /// The fresh copy carries none of this instance's flags.
            /// </summary>
            public override AppendResult CreateCopy()
            {
                return new CopyItem<ItemType>();
            }
            public override string Name
            {
                get
                {
                    return "GroupID";
                }
            }
            /// <summary>
            /// Member name passed to PropertyOrField. The member's type must be string for the key
            /// lambda cast to succeed.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "_865653210";
                }
            }
            /// <summary>
            /// Fixed at null. Assignments are discarded.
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
            /// Adds this key, then passes the ref sequence to result.NextLink, which is this
            /// column's NextLink since Append returns this.
            /// </summary>
            public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out succeeded);
                if (result.NextLink != null && succeeded) result.NextLink.ApplyChain<TElement>(ref Enum, out succeeded);
            }
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                // Null direction means DefaultAscending decides the order.
                this.Append<TElement>(ref Enum, default(bool?), out result, out succeeded);
            }
            /// <summary>
            /// String version of the sort step. The lambda is typed Func&lt;TElement, string&gt;.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Shares one parameter across keys when SortContext already holds one, so keys
                // combined on one query agree on the parameter.
                System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                System.Linq.Expressions.Expression source;
                if (SortContext.CachedMemberSource == null) source = parameter; else source = SortContext.CachedMemberSource;
                // A member that is not string, or a TElement that differs from the parameter's
                // type, makes this cast null.
                System.Linq.Expressions.Expression<System.Func<TElement, string>> keyExpr = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "_865653210"), new System.Linq.Expressions.ParameterExpression[] { parameter }) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                System.Func<TElement, string> keySelector = keyExpr.Compile();
                // For the in-memory paths, Comparer<string>.Default decides the order. It compares
                // culture-sensitively and puts null before any string when ascending.
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                    Enum = isAscending ? System.Linq.Queryable.ThenBy<TElement, string>(Enum as System.Linq.IOrderedQueryable<TElement>, keyExpr) : System.Linq.Queryable.ThenByDescending<TElement, string>(Enum as System.Linq.IOrderedQueryable<TElement>, keyExpr);
                else if (Enum is System.Linq.IQueryable<TElement>)
                    Enum = isAscending ? System.Linq.Queryable.OrderBy<TElement, string>(Enum as System.Linq.IQueryable<TElement>, keyExpr) : System.Linq.Queryable.OrderByDescending<TElement, string>(Enum as System.Linq.IQueryable<TElement>, keyExpr);
                else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
                    Enum = isAscending ? System.Linq.Enumerable.ThenBy<TElement, string>(Enum as System.Linq.IOrderedEnumerable<TElement>, keySelector) : System.Linq.Enumerable.ThenByDescending<TElement, string>(Enum as System.Linq.IOrderedEnumerable<TElement>, keySelector);
                else
                    Enum = isAscending ? System.Linq.Enumerable.OrderBy<TElement, string>(Enum, keySelector) : System.Linq.Enumerable.OrderByDescending<TElement, string>(Enum, keySelector);
            }
            /// <summary>
            /// Caller-supplied parameter and member source. The parameter is cached in SortContext
            /// for later shorter Append calls.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Replaces any earlier cached parameter. From now on, all columns that build their
                // own lambdas use this one.
                SortContext.CachedParameter = ParameterExpr;
                System.Linq.Expressions.Expression<System.Func<TElement, string>> keyExpr = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_865653210"), new System.Linq.Expressions.ParameterExpression[] { ParameterExpr }) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                // Delegate for IEnumerable sources. Queryable sources receive keyExpr.
                System.Func<TElement, string> keySelector = keyExpr.Compile();
                // ThenBy is chosen only when the query expression is already typed as ordered, so
                // that earlier keys stay primary.
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                    Enum = isAscending ? System.Linq.Queryable.ThenBy<TElement, string>(Enum as System.Linq.IOrderedQueryable<TElement>, keyExpr) : System.Linq.Queryable.ThenByDescending<TElement, string>(Enum as System.Linq.IOrderedQueryable<TElement>, keyExpr);
                else if (Enum is System.Linq.IQueryable<TElement>)
                    Enum = isAscending ? System.Linq.Queryable.OrderBy<TElement, string>(Enum as System.Linq.IQueryable<TElement>, keyExpr) : System.Linq.Queryable.OrderByDescending<TElement, string>(Enum as System.Linq.IQueryable<TElement>, keyExpr);
                else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
                    Enum = isAscending ? System.Linq.Enumerable.ThenBy<TElement, string>(Enum as System.Linq.IOrderedEnumerable<TElement>, keySelector) : System.Linq.Enumerable.ThenByDescending<TElement, string>(Enum as System.Linq.IOrderedEnumerable<TElement>, keySelector);
                else
                    Enum = isAscending ? System.Linq.Enumerable.OrderBy<TElement, string>(Enum, keySelector) : System.Linq.Enumerable.OrderByDescending<TElement, string>(Enum, keySelector);
            }
            /// <summary>
            /// List without CopyItem, holding CloseFileItem and FileIdOptions3 in its place. The
            /// gating and GroupMarker rules match the other lists.
            /// </summary>
            protected override void BuildColumns()
            {
                // The eight columns always present, in fixed order.
                System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileListView16.CoreShellItem<ItemType>(false, false, false, false), new FileListView16.FileIdAscOptions<ItemType>(true, false, false, true), new FileListView16.FileIdOptions1<ItemType>(true, false, false, true), new FileListView16.CloseFileItem<ItemType>(true, false, false, true), new FileListView16.FileIdOptions3<ItemType>(true, true, false, true), new FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false), new FileListView16.FileIdOptions6<ItemType>(true, false, false, false), new FileListView16.BooleanColumn<ItemType>(true, false, false, false) });
                // Fifteen more columns, added only after FileSystemSyncView is initialized.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] { new FileListView16.ExportItem<ItemType>(false, false, false, true), new FileListView16.FileIdOptions10<ItemType>(false, false, false, true), new FileListView16.ComputedColumn<ItemType>(true, false, false, true), new FileListView16.DecryptItem<ItemType>(true, true, true, false), new FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false), new FileListView16.FileIdOptions14<ItemType>(true, true, false, true), new FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false), new FileListView16.FileIdOptions16<ItemType>(false, false, true, false), new FileListView16.ArchiveShellItem<ItemType>(false, false, false, false), new FileListView16.FileIdOptions18<ItemType>(true, true, true, false), new FileListView16.AboutItem<ItemType>(true, true, true, false), new FileListView16.FileIdOptions20<ItemType>(true, true, false, false), new FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false), new FileListView16.CompactTableLayout<ItemType>(true, true, false, false), new FileListView16.DesktopShellItem<ItemType>(true, true, false, true) });
                // CloneableFieldSpec is added last among the built columns, under a second read of
                // IsInitialized.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] { new FileListView16.CloneableFieldSpec<ItemType>(false, false, false) });
                if (!DisableDefaultSort)
                {
                    // Resets the flag only on columns built here. The GroupMarker added below is
                    // left untouched.
                    foreach (AppendResult column in columns)
                        column.DisableDefaultSort = false;
                    if (ColumnSource != null)
                    {
                        // ColumnSource may list several GroupMarker objects, but the loop stops at
                        // the first.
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
                // Snapshot copied into Items. Editing the local list afterwards would not change
                // it.
                Items = columns.ToArray();
            }
        }
        public partial class ColumnSetBuilder<ItemType> : AppendResult
        {
            /// <summary>
            /// Sort column with a string key. This type defines no BuildColumns of its own here,
            /// and its flags stay at the value the base class gives them.
            /// </summary>
            public ColumnSetBuilder()
            {
            }
            /// <summary>
            /// Sets three flags; IsRequired keeps its prior value.
            /// </summary>
            public ColumnSetBuilder(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            /// <summary>
            /// Four-flag form used in the sibling lists, as (true, false, false, false).
            /// </summary>
            public ColumnSetBuilder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            /// <summary>
            /// Copies only the type. The flags are not carried over.
            /// </summary>
            public override AppendResult CreateCopy()
            {
                return new ColumnSetBuilder<ItemType>();
            }
            /// <summary>
            /// Text for display. Sorting ignores it.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "OriginalMsgID";
                }
            }
            /// <summary>
            /// Name of the string member the key lambda reads.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "_332149393";
                }
            }
            /// <summary>
            /// Never reports a next column. ApplyChain uses result.NextLink.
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
            /// Appends this key first, then lets result.NextLink add a ThenBy on the already
            /// ordered sequence.
            /// </summary>
            public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out succeeded);
                if (result.NextLink != null && succeeded) result.NextLink.ApplyChain<TElement>(ref Enum, out succeeded);
            }
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                // Forwards with a null direction, so DefaultAscending applies.
                this.Append<TElement>(ref Enum, default(bool?), out result, out succeeded);
            }
            /// <summary>
            /// Builds the string key lambda over the cached or new parameter and rewrites Enum with
            /// OrderBy or ThenBy, ascending or descending.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // The cached parameter comes from an earlier call to the expression-supplying
                // Append, if one happened.
                System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                System.Linq.Expressions.Expression source;
                // CachedMemberSource, when set, has to be an expression over the same parameter
                // chosen above.
                if (SortContext.CachedMemberSource == null) source = parameter; else source = SortContext.CachedMemberSource;
                // The cast is null unless the member is string and TElement equals the parameter's
                // type. Compile then throws.
                System.Linq.Expressions.Expression<System.Func<TElement, string>> keyExpr = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "_332149393"), new System.Linq.Expressions.ParameterExpression[] { parameter }) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                System.Func<TElement, string> keySelector = keyExpr.Compile();
                // A source already ordered through Queryable gets ThenBy. Any other queryable gets
                // a fresh OrderBy, and in-memory sources are handled by the Enumerable branches.
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                    Enum = isAscending ? System.Linq.Queryable.ThenBy<TElement, string>(Enum as System.Linq.IOrderedQueryable<TElement>, keyExpr) : System.Linq.Queryable.ThenByDescending<TElement, string>(Enum as System.Linq.IOrderedQueryable<TElement>, keyExpr);
                else if (Enum is System.Linq.IQueryable<TElement>)
                    Enum = isAscending ? System.Linq.Queryable.OrderBy<TElement, string>(Enum as System.Linq.IQueryable<TElement>, keyExpr) : System.Linq.Queryable.OrderByDescending<TElement, string>(Enum as System.Linq.IQueryable<TElement>, keyExpr);
                else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
                    Enum = isAscending ? System.Linq.Enumerable.ThenBy<TElement, string>(Enum as System.Linq.IOrderedEnumerable<TElement>, keySelector) : System.Linq.Enumerable.ThenByDescending<TElement, string>(Enum as System.Linq.IOrderedEnumerable<TElement>, keySelector);
                else
                    Enum = isAscending ? System.Linq.Enumerable.OrderBy<TElement, string>(Enum, keySelector) : System.Linq.Enumerable.OrderByDescending<TElement, string>(Enum, keySelector);
            }
            /// <summary>
            /// Lets the caller pass the parameter and the member path. It stores the parameter for
            /// later calls.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Written before the lambda is built, so even a failure below leaves the new
                // parameter cached.
                SortContext.CachedParameter = ParameterExpr;
                // memberSource must have type with a string member of this name, built on
                // ParameterExpr.
                System.Linq.Expressions.Expression<System.Func<TElement, string>> keyExpr = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_332149393"), new System.Linq.Expressions.ParameterExpression[] { ParameterExpr }) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                System.Func<TElement, string> keySelector = keyExpr.Compile();
                // Four-way choice on Enum: ordered query, plain query, ordered sequence, plain
                // sequence. Each one gets ThenBy or OrderBy in the chosen direction.
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                    Enum = isAscending ? System.Linq.Queryable.ThenBy<TElement, string>(Enum as System.Linq.IOrderedQueryable<TElement>, keyExpr) : System.Linq.Queryable.ThenByDescending<TElement, string>(Enum as System.Linq.IOrderedQueryable<TElement>, keyExpr);
                else if (Enum is System.Linq.IQueryable<TElement>)
                    Enum = isAscending ? System.Linq.Queryable.OrderBy<TElement, string>(Enum as System.Linq.IQueryable<TElement>, keyExpr) : System.Linq.Queryable.OrderByDescending<TElement, string>(Enum as System.Linq.IQueryable<TElement>, keyExpr);
                else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
                    Enum = isAscending ? System.Linq.Enumerable.ThenBy<TElement, string>(Enum as System.Linq.IOrderedEnumerable<TElement>, keySelector) : System.Linq.Enumerable.ThenByDescending<TElement, string>(Enum as System.Linq.IOrderedEnumerable<TElement>, keySelector);
                else
                    Enum = isAscending ? System.Linq.Enumerable.OrderBy<TElement, string>(Enum, keySelector) : System.Linq.Enumerable.OrderByDescending<TElement, string>(Enum, keySelector);
            }
        }
    }
}
