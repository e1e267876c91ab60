/*
 * Sort columns that order a LINQ sequence by one member of the item type, each naming that member
 * by a fixed string in `Expression.PropertyOrField`. Every `Append` builds a one-parameter lambda
 * over that member and picks `ThenBy`/`ThenByDescending`, or `OrderBy`/`OrderByDescending`, from
 * the runtime shape of the sequence: an ordered query, any query, an ordered in-memory sequence,
 * or a plain enumerable. The overloads share `SortContext.CachedParameter` and
 * `SortContext.CachedMemberSource`, so a call that supplies its own parameter affects later calls
 * that don't. `ApplyTo` walks `NextInChain`, adding each column's key after the previous one.
 * `BuildColumns` fills `Items` with the sibling columns, minus the building column itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Linq;
using System.Data.Linq.Mapping;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileFilterCatalog : System.Windows.DependencyObject, IPagedDocument {
        
        public partial class DisplayNameColumn<ItemType>:AppendResult {
            
            /// <summary>
            /// Adds this column's key to `Enum` in place, using the shared parameter and member
            /// source when they are set, or a fresh parameter of `ItemType` otherwise.
            /// `_last_Expression` is always this column and `_Continue` is always true, so a caller
            /// that follows the chain simply moves on to the next column.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> _Ascending, out AppendResult _last_Expression, out bool _Continue) {
                _Continue = true;
                _last_Expression = this;
                // A null `_Ascending` means "use this column's default". For example, null with
                // `DefaultAscending` true takes the ascending branches, while an explicit false
                // forces descending whatever the default is.
                bool Ascending = _Ascending.HasValue ? _Ascending.Value : DefaultAscending;
                System.Linq.Expressions.Expression<System.Func<TElement, string>> sortExpression;
                ParameterExpression arg;
                // Reusing the cached `ParameterExpression` instance matters because expression
                // trees bind parameters by reference. A body built from a member source that
                // mentions the cached parameter only works inside a lambda that declares that same
                // instance.
                if (SortContext.CachedParameter == null) {
                    arg = Expression.Parameter(typeof(ItemType), "d");
                }
                else {
                    arg = SortContext.CachedParameter;
                }
                System.Func<TElement, string> sortFunc;
                // When a member source is cached, the member is read from it rather than from the
                // lambda's parameter, so the key can come from an object reached through the item
                // instead of the item itself.
                if (SortContext.CachedMemberSource == null) {
                    sortExpression = Expression.Lambda(Expression.PropertyOrField(arg, "__1866732736"), new ParameterExpression[] {
                                arg}) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                }
                else {
                    sortExpression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__1866732736"), new ParameterExpression[] {
                                arg}) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                }
                // The compiled delegate serves the two in-memory branches. The query branches pass
                // the expression tree itself so the provider can translate it.
                sortFunc = sortExpression.Compile();
                // `Queryable.OrderBy` and `ThenBy` return a query whose `Expression.Type` is
                // `IOrderedQueryable<TElement>`. Checking that type, not just the interface, tells
                // a query that already has a sort key apart from a source that merely implements
                // the interface. `ThenBy` is used only in the first case, where it adds a
                // secondary key.
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(sortExpression);
                    }
                    else {
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(sortExpression);
                    }
                    return;
                }
                // An unordered query gets a new primary key. This test comes before the in-memory
                // ones so a query stays a query and is not pulled into memory by
                // `Enumerable.OrderBy`.
                if (Enum is System.Linq.IQueryable<TElement>) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(sortExpression);
                    }
                    else {
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(sortExpression);
                    }
                    return;
                }
                // An in-memory result of an earlier `OrderBy` keeps its existing keys as primary.
                // For example, names already sorted ascending with this key appended by `ThenBy`
                // only reorders items whose earlier keys tie.
                if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(sortFunc);
                    }
                    else {
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(sortFunc);
                    }
                    return;
                }
                // Any other enumerable, such as a list or array, is sorted in memory with the
                // compiled delegate. The sort is deferred until enumeration.
                if (Ascending) {
                    Enum = Enum.OrderBy(sortFunc);
                    return;
                }
                Enum = Enum.OrderByDescending(sortFunc);
            }
            
            /// <summary>
            /// Caller-driven variant: the caller supplies the lambda parameter and the expression
            /// the member is read from, so the key can be a member of a nested object while the
            /// lambda still takes the item. The ordering dispatch that follows matches the first
            /// overload.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression _parameter, System.Linq.Expressions.Expression _property, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> _Ascending, out AppendResult _last_Expression, out bool _Continue) {
                _Continue = true;
                _last_Expression = this;
                bool Ascending = _Ascending.HasValue ? _Ascending.Value : DefaultAscending;
                // Side effect on shared state: the parameter is remembered only when its type is
                // exactly `ItemType`, and otherwise the cache is cleared. Later calls to the first
                // overload on any column sharing `SortContext` then reuse or rebuild their
                // parameter accordingly.
                SortContext.CachedParameter = _parameter.Type == typeof(ItemType) ? _parameter : null;
                // The same exact-type rule applies as in the other overload. Here the delegate's
                // input type is `_parameter.Type`, so it must equal `TElement` for the cast to
                // yield a non-null expression.
                System.Linq.Expressions.Expression<System.Func<TElement, string>> sortExpression = Expression.Lambda(Expression.PropertyOrField(_property, "__1866732736"), new ParameterExpression[] {
                            _parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                System.Func<TElement, string> sortFunc = sortExpression.Compile();
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(sortExpression);
                    }
                    else {
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(sortExpression);
                    }
                    return;
                }
                if (Enum is System.Linq.IQueryable<TElement>) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(sortExpression);
                    }
                    else {
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(sortExpression);
                    }
                    return;
                }
                if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(sortFunc);
                    }
                    else {
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(sortFunc);
                    }
                    return;
                }
                if (Ascending) {
                    Enum = Enum.OrderBy(sortFunc);
                    return;
                }
                Enum = Enum.OrderByDescending(sortFunc);
            }
            
            /// <summary>
            /// Rebuilds `Items` from scratch on every call, so earlier contents are replaced rather
            /// than merged.
            /// </summary>
            protected override void BuildColumns() {
                AppendResult _last_Expression;
                // Twelve sibling columns in fixed order, leaving out this column itself. The flag
                // arguments go to each sibling's constructor. For `BackupRootColumn(true, true,
                // true, false)`, the shown constructor sets `IsFileAttribute`, `IsSet` and
                // `IsRequired` to true and `IsNegated` to false.
                System.Collections.Generic.List<AppendResult> _new_list = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                                new DefaultRowRule<ItemType>(false, false, false, false),
                                new BackupRootColumn<ItemType>(true, true, true, false),
                                new BytesUnderColumn<ItemType>(true, true, false, false),
                                new FolderIdFilterRule<ItemType>(true, true, false, false),
                                new FolderExistsColumn<ItemType>(false, false, true, false),
                                new CreateTimeColumn<ItemType>(true, true, false, false),
                                new FolderIdLinkRule<ItemType>(false, false, false, false),
                                new FolderIdMarkRule<ItemType>(true, true, true, false),
                                new FolderIdStatusRule<ItemType>(true, true, false, false),
                                new FolderIdPinRule<ItemType>(true, true, false, false),
                                new CompositeSortColumn<ItemType>(true, true, false, false),
                                new FolderIdHideRule<ItemType>(true, true, false, false)});
                // Two more entries are appended only while `FileSystemSyncView.IsInitialized`
                // holds, giving 14 entries instead of 12.
                if (FileSystemSyncView.IsInitialized) {
                    _new_list.AddRange(new AppendResult[] {
                                    new ChildListRule<ItemType>(true, false, false),
                                    new ChildTreeRule<ItemType>(true, false, false)});
                }
                // When this column allows default sorting, each sibling is switched to allow it as
                // well, and the first `GroupMarker` from `ColumnSource` is appended. That gives at
                // most 15 entries. When this column disables default sorting, neither step runs
                // and the siblings keep their own setting.
                if (!this.DisableDefaultSort) {
                    foreach (AppendResult _md in _new_list) {
                        _last_Expression = _md;
                        _last_Expression.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null) {
                        // Scans `ColumnSource.Columns` in order and stops at the first
                        // `GroupMarker`, so at most one marker is added. A source without one adds
                        // nothing.
                        foreach (AppendResult _md in this.ColumnSource.Columns) {
                            _last_Expression = _md;
                            if ((_last_Expression is GroupMarker)) {
                                _new_list.Add(_last_Expression);
                                break;
                            }
                        }
                    }
                }
                // `Items` receives an array copy of the list, so later changes to `_new_list`
                // would not reach it.
                this.Items = _new_list.ToArray();
            }
        }
        
        /// <summary>
        /// A sort column whose key is a `bool?` member of `ItemType`. Its `Append` logic mirrors
        /// the string column's, with only the key type and member string differing.
        /// </summary>
        public class BackupRootColumn<ItemType>:AppendResult {
            
            public BackupRootColumn() {
            }
            
            /// <summary>
            /// The three-flag form sets `IsFileAttribute`, `IsSet` and `IsNegated` and leaves
            /// `IsRequired` untouched. Only the four-flag form below assigns `IsRequired`.
            /// </summary>
            public BackupRootColumn(bool _isregardless, bool _istyped, bool _convertandappend) {
                this.IsFileAttribute = _isregardless;
                this.IsSet = _istyped;
                this.IsNegated = _convertandappend;
            }
            
            /// <summary>
            /// Arguments map in order onto `IsFileAttribute`, `IsSet`, `IsRequired` and
            /// `IsNegated`.
            /// </summary>
            public BackupRootColumn(bool _isregardless, bool _istyped, bool _ispatterntype, bool _convertandappend) {
                this.IsFileAttribute = _isregardless;
                this.IsSet = _istyped;
                this.IsRequired = _ispatterntype;
                this.IsNegated = _convertandappend;
            }
            
            /// <summary>
            /// Returns a fresh instance from the parameterless constructor, so the four flags are
            /// not copied from this instance.
            /// </summary>
            public override AppendResult Clone() {
                return new BackupRootColumn<ItemType>();
            }
            
            /// <summary>
            /// `Name` is a readable label returned as a constant. The member the sort actually
            /// reads is the separate string in `Property`.
            /// </summary>
            public override string Name {get {
                    return "IsBackupRoot";
                }
            }
            
            /// <summary>
            /// The member name used verbatim by `PropertyOrField` in both `Append` overloads. It
            /// must match a property or field on the sorted type, or building the expression
            /// throws.
            /// </summary>
            public override string Property {get {
                    return "__1490582052";
                }
            }
            
            /// <summary>
            /// `Next` always reads null and any value assigned to it is dropped. Chaining goes
            /// through `NextInChain` instead.
            /// </summary>
            public override AppendResult Next {get {
                    return null;
                }set {
                }
            }
            
            /// <summary>
            /// Applies this column, then recurses into `NextInChain` while `_Continue` stays true.
            /// For a query chain A→B→C, A adds `OrderBy`, and the resulting ordered expression
            /// makes B and C add `ThenBy`. Each column uses its default direction, because the
            /// overload called here passes no direction.
            /// </summary>
            public override void ApplyTo<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool _Continue) {
                AppendResult _last_Expression;
                this.Append(ref Enum, out _last_Expression, out _Continue);
                if (((_Continue && (_last_Expression.NextInChain != null)))) {
                    _last_Expression.NextInChain.ApplyTo(ref Enum, out _Continue);
                }
            }
            
            /// <summary>
            /// Passes a null direction, so `DefaultAscending` decides the sort direction.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult _last_Expression, out bool _Continue) {
                this.Append(ref Enum, null, out _last_Expression, out _Continue);
            }
            
            /// <summary>
            /// The key is `bool?`. In memory, `Comparer&lt;bool?&gt;.Default` places null before
            /// false and false before true, so ascending yields null, false, true, and descending
            /// reverses that.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> _Ascending, out AppendResult _last_Expression, out bool _Continue) {
                _Continue = true;
                _last_Expression = this;
                bool Ascending = _Ascending.HasValue ? _Ascending.Value : DefaultAscending;
                System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<bool>>> sortExpression;
                ParameterExpression arg;
                // This uses the same shared-parameter reuse as the other columns, so the parameter
                // instance matches any cached member source built over it.
                if (SortContext.CachedParameter == null) {
                    arg = Expression.Parameter(typeof(ItemType), "d");
                }
                else {
                    arg = SortContext.CachedParameter;
                }
                System.Func<TElement, System.Nullable<bool>> sortFunc;
                if (SortContext.CachedMemberSource == null) {
                    // The member must be declared as `bool?` exactly. A plain `bool` member would
                    // make the lambda a `Func<ItemType, bool>`, the cast would give null, and
                    // `Compile` would throw.
                    sortExpression = Expression.Lambda(Expression.PropertyOrField(arg, "__1490582052"), new ParameterExpression[] {
                                arg}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<bool>>>;
                }
                else {
                    sortExpression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__1490582052"), new ParameterExpression[] {
                                arg}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<bool>>>;
                }
                sortFunc = sortExpression.Compile();
                // An already ordered query gets this key as a secondary key, with the same
                // expression-type test as the other columns.
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(sortExpression);
                    }
                    else {
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(sortExpression);
                    }
                    return;
                }
                // An unordered query starts its ordering with this key and keeps the tree
                // translatable by the provider.
                if (Enum is System.Linq.IQueryable<TElement>) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(sortExpression);
                    }
                    else {
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(sortExpression);
                    }
                    return;
                }
                // An in-memory sorted sequence gets a tie-breaking key through the compiled
                // delegate.
                if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(sortFunc);
                    }
                    else {
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(sortFunc);
                    }
                    return;
                }
                // A plain enumerable is ordered in memory. `Enumerable.OrderBy` is stable, so rows
                // with equal keys keep their source order.
                if (Ascending) {
                    Enum = Enum.OrderBy(sortFunc);
                    return;
                }
                Enum = Enum.OrderByDescending(sortFunc);
            }
            
            /// <summary>
            /// Caller-supplied parameter and member source, as in the string column. The delegate
            /// type is `Func&lt;_parameter.Type, bool?&gt;`.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression _parameter, System.Linq.Expressions.Expression _property, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> _Ascending, out AppendResult _last_Expression, out bool _Continue) {
                _Continue = true;
                _last_Expression = this;
                bool Ascending = _Ascending.HasValue ? _Ascending.Value : DefaultAscending;
                // Writes the shared cache that the other `Append` overload reads, keeping the
                // parameter only if it is typed as `ItemType`.
                SortContext.CachedParameter = _parameter.Type == typeof(ItemType) ? _parameter : null;
                System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<bool>>> sortExpression = Expression.Lambda(Expression.PropertyOrField(_property, "__1490582052"), new ParameterExpression[] {
                            _parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<bool>>>;
                System.Func<TElement, System.Nullable<bool>> sortFunc = sortExpression.Compile();
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(sortExpression);
                    }
                    else {
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(sortExpression);
                    }
                    return;
                }
                if (Enum is System.Linq.IQueryable<TElement>) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(sortExpression);
                    }
                    else {
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(sortExpression);
                    }
                    return;
                }
                if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(sortFunc);
                    }
                    else {
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(sortFunc);
                    }
                    return;
                }
                if (Ascending) {
                    Enum = Enum.OrderBy(sortFunc);
                    return;
                }
                Enum = Enum.OrderByDescending(sortFunc);
            }
            
            /// <summary>
            /// Same construction as the other columns, but this list includes `DisplayNameColumn`
            /// and leaves out `BackupRootColumn`, so the result never contains the building column.
            /// </summary>
            protected override void BuildColumns() {
                AppendResult _last_Expression;
                System.Collections.Generic.List<AppendResult> _new_list = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                                new DefaultRowRule<ItemType>(false, false, false, false),
                                new DisplayNameColumn<ItemType>(false, false, false, false),
                                new BytesUnderColumn<ItemType>(true, true, false, false),
                                new FolderIdFilterRule<ItemType>(true, true, false, false),
                                new FolderExistsColumn<ItemType>(false, false, true, false),
                                new CreateTimeColumn<ItemType>(true, true, false, false),
                                new FolderIdLinkRule<ItemType>(false, false, false, false),
                                new FolderIdMarkRule<ItemType>(true, true, true, false),
                                new FolderIdStatusRule<ItemType>(true, true, false, false),
                                new FolderIdPinRule<ItemType>(true, true, false, false),
                                new CompositeSortColumn<ItemType>(true, true, false, false),
                                new FolderIdHideRule<ItemType>(true, true, false, false)});
                // The optional two entries depend on `FileSystemSyncView.IsInitialized` at the
                // moment `BuildColumns` runs, not when the column was created.
                if (FileSystemSyncView.IsInitialized) {
                    _new_list.AddRange(new AppendResult[] {
                                    new ChildListRule<ItemType>(true, false, false),
                                    new ChildTreeRule<ItemType>(true, false, false)});
                }
                // Only with default sorting allowed are the siblings re-enabled and a group marker
                // appended.
                if (!this.DisableDefaultSort) {
                    foreach (AppendResult _md in _new_list) {
                        _last_Expression = _md;
                        _last_Expression.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null) {
                        foreach (AppendResult _md in this.ColumnSource.Columns) {
                            _last_Expression = _md;
                            if ((_last_Expression is GroupMarker)) {
                                _new_list.Add(_last_Expression);
                                break;
                            }
                        }
                    }
                }
                // Stores the finished set as an array snapshot.
                this.Items = _new_list.ToArray();
            }
        }
        
        /// <summary>
        /// A sort column keyed on a `long?` member of `ItemType`, otherwise built like the other
        /// columns.
        /// </summary>
        public class BytesUnderColumn<ItemType>:AppendResult {
            
            public BytesUnderColumn() {
            }
            
            /// <summary>
            /// Sets three of the four flags. `IsRequired` is left as the parameterless construction
            /// leaves it.
            /// </summary>
            public BytesUnderColumn(bool _isregardless, bool _istyped, bool _convertandappend) {
                this.IsFileAttribute = _isregardless;
                this.IsSet = _istyped;
                this.IsNegated = _convertandappend;
            }
            
            /// <summary>
            /// Sets all four flags in argument order. In the sibling lists this column is created
            /// with `true, true, false, false`.
            /// </summary>
            public BytesUnderColumn(bool _isregardless, bool _istyped, bool _ispatterntype, bool _convertandappend) {
                this.IsFileAttribute = _isregardless;
                this.IsSet = _istyped;
                this.IsRequired = _ispatterntype;
                this.IsNegated = _convertandappend;
            }
            
            /// <summary>
            /// The copy starts from the parameterless constructor and carries none of this
            /// instance's flag values.
            /// </summary>
            public override AppendResult Clone() {
                return new BytesUnderColumn<ItemType>();
            }
            
            /// <summary>
            /// A constant label, kept separate from the member string in `Property`.
            /// </summary>
            public override string Name {get {
                    return "BytesUnder";
                }
            }
            
            /// <summary>
            /// Both `Append` overloads read the member named by this string. A rename on the sorted
            /// type must be mirrored in the literals inside `Append`, because those repeat the
            /// string instead of reading `Property`.
            /// </summary>
            public override string Property {get {
                    return "__1830044452";
                }
            }
            
            /// <summary>
            /// Reads as null whatever is assigned.
            /// </summary>
            public override AppendResult Next {get {
                    return null;
                }set {
                }
            }
            
            /// <summary>
            /// Sorts by this column and continues down `NextInChain`. The recursion stops at the
            /// first null link, and it also stops when `_Continue` comes back false.
            /// </summary>
            public override void ApplyTo<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool _Continue) {
                AppendResult _last_Expression;
                this.Append(ref Enum, out _last_Expression, out _Continue);
                if (((_Continue && (_last_Expression.NextInChain != null)))) {
                    _last_Expression.NextInChain.ApplyTo(ref Enum, out _Continue);
                }
            }
            
            /// <summary>
            /// Defers the direction to `DefaultAscending` by passing null.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult _last_Expression, out bool _Continue) {
                this.Append(ref Enum, null, out _last_Expression, out _Continue);
            }
            
            /// <summary>
            /// The key is `long?`. In memory, nulls sort before any number, so ascending keys 5,
            /// null, 2 give null, 2, 5, and descending gives 5, 2, null.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> _Ascending, out AppendResult _last_Expression, out bool _Continue) {
                _Continue = true;
                _last_Expression = this;
                bool Ascending = _Ascending.HasValue ? _Ascending.Value : DefaultAscending;
                System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<long>>> sortExpression;
                ParameterExpression arg;
                if (SortContext.CachedParameter == null) {
                    arg = Expression.Parameter(typeof(ItemType), "d");
                }
                else {
                    arg = SortContext.CachedParameter;
                }
                System.Func<TElement, System.Nullable<long>> sortFunc;
                if (SortContext.CachedMemberSource == null) {
                    sortExpression = Expression.Lambda(Expression.PropertyOrField(arg, "__1830044452"), new ParameterExpression[] {
                                arg}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<long>>>;
                }
                else {
                    // With a cached member source, the value is read from that expression rather
                    // than from `arg`, while the lambda still declares `arg` as its parameter.
                    sortExpression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__1830044452"), new ParameterExpression[] {
                                arg}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<long>>>;
                }
                sortFunc = sortExpression.Compile();
                // The secondary-key path applies only when the query's last operator already
                // produced an ordered expression.
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(sortExpression);
                    }
                    else {
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(sortExpression);
                    }
                    return;
                }
                // A query without an ordering gets this key as its primary key.
                if (Enum is System.Linq.IQueryable<TElement>) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(sortExpression);
                    }
                    else {
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(sortExpression);
                    }
                    return;
                }
                // The in-memory `ThenBy` keeps the earlier keys and uses this one only to break
                // ties.
                if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(sortFunc);
                    }
                    else {
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(sortFunc);
                    }
                    return;
                }
                // The last resort is an in-memory sort of an arbitrary enumerable with the
                // compiled delegate.
                if (Ascending) {
                    Enum = Enum.OrderBy(sortFunc);
                    return;
                }
                Enum = Enum.OrderByDescending(sortFunc);
            }
            
            /// <summary>
            /// The caller supplies the parameter and the object the member is read from. The result
            /// depends on `_parameter.Type` equaling `TElement`.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression _parameter, System.Linq.Expressions.Expression _property, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> _Ascending, out AppendResult _last_Expression, out bool _Continue) {
                _Continue = true;
                _last_Expression = this;
                bool Ascending = _Ascending.HasValue ? _Ascending.Value : DefaultAscending;
                // Updates the shared cached parameter, clearing it when the parameter's type is
                // not `ItemType`.
                SortContext.CachedParameter = _parameter.Type == typeof(ItemType) ? _parameter : null;
                System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<long>>> sortExpression = Expression.Lambda(Expression.PropertyOrField(_property, "__1830044452"), new ParameterExpression[] {
                            _parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<long>>>;
                System.Func<TElement, System.Nullable<long>> sortFunc = sortExpression.Compile();
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(sortExpression);
                    }
                    else {
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(sortExpression);
                    }
                    return;
                }
                if (Enum is System.Linq.IQueryable<TElement>) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(sortExpression);
                    }
                    else {
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(sortExpression);
                    }
                    return;
                }
                if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(sortFunc);
                    }
                    else {
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(sortFunc);
                    }
                    return;
                }
                if (Ascending) {
                    Enum = Enum.OrderBy(sortFunc);
                    return;
                }
                Enum = Enum.OrderByDescending(sortFunc);
            }
            
            /// <summary>
            /// Builds the sibling set without `BytesUnderColumn`, keeping the same fixed order for
            /// the rest.
            /// </summary>
            protected override void BuildColumns() {
                AppendResult _last_Expression;
                System.Collections.Generic.List<AppendResult> _new_list = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                                new DefaultRowRule<ItemType>(false, false, false, false),
                                new DisplayNameColumn<ItemType>(false, false, false, false),
                                new BackupRootColumn<ItemType>(true, true, true, false),
                                new FolderIdFilterRule<ItemType>(true, true, false, false),
                                new FolderExistsColumn<ItemType>(false, false, true, false),
                                new CreateTimeColumn<ItemType>(true, true, false, false),
                                new FolderIdLinkRule<ItemType>(false, false, false, false),
                                new FolderIdMarkRule<ItemType>(true, true, true, false),
                                new FolderIdStatusRule<ItemType>(true, true, false, false),
                                new FolderIdPinRule<ItemType>(true, true, false, false),
                                new CompositeSortColumn<ItemType>(true, true, false, false),
                                new FolderIdHideRule<ItemType>(true, true, false, false)});
                // The optional entries are present only while the sync view reports it is
                // initialized.
                if (FileSystemSyncView.IsInitialized) {
                    _new_list.AddRange(new AppendResult[] {
                                    new ChildListRule<ItemType>(true, false, false),
                                    new ChildTreeRule<ItemType>(true, false, false)});
                }
                // Re-enables default sorting on each sibling before the group marker is
                // considered.
                if (!this.DisableDefaultSort) {
                    foreach (AppendResult _md in _new_list) {
                        _last_Expression = _md;
                        _last_Expression.DisableDefaultSort = false;
                    }
                    // A null `ColumnSource` adds no group marker. Otherwise the first marker found
                    // is appended.
                    if (this.ColumnSource != null) {
                        foreach (AppendResult _md in this.ColumnSource.Columns) {
                            _last_Expression = _md;
                            if ((_last_Expression is GroupMarker)) {
                                _new_list.Add(_last_Expression);
                                break;
                            }
                        }
                    }
                }
                // `Items` is replaced by the new array.
                this.Items = _new_list.ToArray();
            }
        }
        
        public partial class FolderIdFilterRule<ItemType>:AppendResult {
            
            /// <summary>
            /// Creates the column with flags unset by this constructor.
            /// </summary>
            public FolderIdFilterRule() {
            }
            
            /// <summary>
            /// Leaves `IsRequired` unassigned, unlike the four-argument form.
            /// </summary>
            public FolderIdFilterRule(bool _isregardless, bool _istyped, bool _convertandappend) {
                this.IsFileAttribute = _isregardless;
                this.IsSet = _istyped;
                this.IsNegated = _convertandappend;
            }
            
            /// <summary>
            /// In the sibling lists this column is created with `true, true, false, false`, setting
            /// `IsFileAttribute` and `IsSet` only.
            /// </summary>
            public FolderIdFilterRule(bool _isregardless, bool _istyped, bool _ispatterntype, bool _convertandappend) {
                this.IsFileAttribute = _isregardless;
                this.IsSet = _istyped;
                this.IsRequired = _ispatterntype;
                this.IsNegated = _convertandappend;
            }
            
            /// <summary>
            /// Produces a new default instance rather than copying flag values.
            /// </summary>
            public override AppendResult Clone() {
                return new FolderIdFilterRule<ItemType>();
            }
            
            /// <summary>
            /// This label is a constant, independent of the member string the sort reads.
            /// </summary>
            public override string Name {get {
                    return "TotalBytes";
                }
            }
            
            /// <summary>
            /// Member name passed to `PropertyOrField`. Note it has one leading underscore, unlike
            /// the other columns' strings.
            /// </summary>
            public override string Property {get {
                    return "_1368088964";
                }
            }
            
            /// <summary>
            /// The getter is fixed at null and the setter ignores its value.
            /// </summary>
            public override AppendResult Next {get {
                    return null;
                }set {
                }
            }
            
            /// <summary>
            /// Applies this key, then hands the sequence to `NextInChain`, which receives the
            /// already reordered `Enum`.
            /// </summary>
            public override void ApplyTo<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool _Continue) {
                AppendResult _last_Expression;
                this.Append(ref Enum, out _last_Expression, out _Continue);
                if (((_Continue && (_last_Expression.NextInChain != null)))) {
                    _last_Expression.NextInChain.ApplyTo(ref Enum, out _Continue);
                }
            }
            
            /// <summary>
            /// Passes no direction, so `DefaultAscending` is used.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult _last_Expression, out bool _Continue) {
                this.Append(ref Enum, null, out _last_Expression, out _Continue);
            }
            
            /// <summary>
            /// `long?` key with the same reuse of the shared parameter and member source as the
            /// other columns.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> _Ascending, out AppendResult _last_Expression, out bool _Continue) {
                _Continue = true;
                _last_Expression = this;
                bool Ascending = _Ascending.HasValue ? _Ascending.Value : DefaultAscending;
                System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<long>>> sortExpression;
                ParameterExpression arg;
                if (SortContext.CachedParameter == null) {
                    arg = Expression.Parameter(typeof(ItemType), "d");
                }
                else {
                    arg = SortContext.CachedParameter;
                }
                System.Func<TElement, System.Nullable<long>> sortFunc;
                // The member must have type `long?` exactly for the cast to a `long?` lambda to
                // succeed.
                if (SortContext.CachedMemberSource == null) {
                    sortExpression = Expression.Lambda(Expression.PropertyOrField(arg, "_1368088964"), new ParameterExpression[] {
                                arg}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<long>>>;
                }
                else {
                    sortExpression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_1368088964"), new ParameterExpression[] {
                                arg}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<long>>>;
                }
                sortFunc = sortExpression.Compile();
                // An ordered query gets this as an extra key.
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(sortExpression);
                    }
                    else {
                        Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(sortExpression);
                    }
                    return;
                }
                // An unordered query starts its ordering here.
                if (Enum is System.Linq.IQueryable<TElement>) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(sortExpression);
                    }
                    else {
                        Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(sortExpression);
                    }
                    return;
                }
                // An in-memory ordered sequence gets a tie-breaking key.
                if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
                    if (Ascending) {
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(sortFunc);
                    }
                    else {
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(sortFunc);
                    }
                    return;
                }
                // A plain enumerable is sorted in memory, with nulls placed first when ascending.
                if (Ascending) {
                    Enum = Enum.OrderBy(sortFunc);
                    return;
                }
                Enum = Enum.OrderByDescending(sortFunc);
            }
        }
    }
}
