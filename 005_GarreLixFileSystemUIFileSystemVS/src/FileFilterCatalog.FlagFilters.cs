/*
 * Defines sort keys that order a sequence of items by one nullable-boolean member of each item,
 * and the default column lists those keys build. Each flag filter builds a lambda over ItemType
 * and chooses OrderBy or ThenBy depending on whether the incoming sequence is already ordered. On
 * query sources it passes the expression tree; on in-memory sources it passes the compiled
 * delegate. ApplyFilter runs Append on the key itself, then hands the reordered sequence to
 * NextInChain, so a linked chain produces a primary key followed by secondary keys. The
 * expression-based Append overload records its parameter in SortContext.CachedParameter, and the
 * plain overload reuses it on later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileFilterCatalog : DependencyObject, IPagedDocument {
        public partial class FolderIdLinkRule<ItemType> : AppendResult {
            /// <summary>
            /// Fills Items with this rule's default column set. It holds twelve fixed entries, plus
            /// the two child rules when FileSystemSyncView.IsInitialized is true, plus at most one
            /// GroupMarker taken from ColumnSource when default sorting is enabled. This list omits
            /// FolderIdLinkRule itself, while the flag filters below hold thirteen fixed entries.
            /// Example: an initialized view with a GroupMarker column gives 12 + 2 + 1 = 15 items.
            /// </summary>
            protected override void BuildFilters() {
                // Entries keep this order in Items, so a position in this initializer is the same
                // position in the final array.
                var BaseSortDescriptions = new List<AppendResult> { 
                    new DefaultRowRule<ItemType>(false, false, false, false), 
                    new DisplayNameColumn<ItemType>(false, false, false, false),
                    new BackupRootColumn<ItemType>(true, true, true, false),
                    new BytesUnderColumn<ItemType>(true, true, false, false),
                    new FolderIdFilterRule<ItemType>(true, true, false, false),
                    new FolderExistsColumn<ItemType>(false, false, true, false),
                    new CreateTimeColumn<ItemType>(true, true, false, false),
                    new FolderIdMarkRule<ItemType>(true, true, true, false),
                    new FolderIdStatusRule<ItemType>(true, true, false, false),
                    new FolderIdPinRule<ItemType>(true, true, false, false),
                    new CompositeSortColumn<ItemType>(true, true, false, false),
                    new FolderIdHideRule<ItemType>(true, true, false, false),
                };
                // The child rules go after all fixed entries, so when present they sit at
                // zero-based positions 12 and 13 of this list.
                if (FileSystemSyncView.IsInitialized) {
                    BaseSortDescriptions.AddRange(new AppendResult[] {
                    new ChildListRule<ItemType>(true, false, false),
                    new ChildTreeRule<ItemType>(true, false, false),
                        });
                }
                // When this object's DisableDefaultSort is set, each entry keeps the flags it was
                // constructed with and no GroupMarker is looked up, so Items holds only the fixed
                // and child entries.
                if (!DisableDefaultSort) {
                    foreach (var csd in BaseSortDescriptions) {
                        var _csd = csd;

                        // Clears DisableDefaultSort on every entry collected so far, including the
                        // child rules; the GroupMarker appended afterwards is not touched.
                        // AppendResult is a class, so _csd refers to the same object and the
                        // assignment changes the list entry itself.
                        _csd.DisableDefaultSort = false;
                    }

                    // ColumnSource is read once into a local, so the null check and the loop work
                    // on the same instance.
                    var _ColumnSource = ColumnSource;
                    
                    if (_ColumnSource != null) {
                        // The foreach casts each column to AppendResult, so a column of any other
                        // type throws InvalidCastException here.
                        foreach (AppendResult _sd in _ColumnSource.Columns) {
                            if (_sd is GroupMarker) {
                                BaseSortDescriptions.Add(_sd);
                                
                                // Only the first GroupMarker found is appended and later ones are
                                // ignored. An empty or marker-free Columns list adds nothing.
                                break;
                            }
                        }
                    }
                }
                
                // Items is replaced by a fresh array, so later changes to the local list cannot
                // reach it, and each call rebuilds the set from scratch instead of adding to it.
                Items = BaseSortDescriptions.ToArray();
            }
        }
        
        /// <summary>
        /// Sort key on the ArchiveProperty member of each item, ordered as a nullable boolean.
        /// </summary>
        public class ArchiveFlagFilter<ItemType> : AppendResult {
            public ArchiveFlagFilter() {}

            /// <summary>
            /// In this form the first argument sets IsFileAttribute, the second IsSet and the third
            /// IsNegated; IsRequired keeps whatever value the base type gives it.
            /// </summary>
            public ArchiveFlagFilter(
                bool _SortEnabled,
                bool _SortAscending,
                bool _IsSorted) {
                
                IsFileAttribute = _SortEnabled;
                IsSet = _SortAscending;
                IsNegated = _IsSorted;
            }

            /// <summary>
            /// Same as the three-argument form, except that the third argument sets IsRequired and
            /// the fourth sets IsNegated.
            /// </summary>
            public ArchiveFlagFilter(
                bool _SortEnabled,
                bool _SortAscending,
                bool _IsNoViewSort,
                bool _IsSorted) {
                
                IsFileAttribute = _SortEnabled;
                IsSet = _SortAscending;
                IsRequired = _IsNoViewSort;
                IsNegated = _IsSorted;
            }

            /// <summary>
            /// Returns a new instance built with the parameterless constructor, so none of this
            /// object's flags, chain link or direction settings carry over.
            /// </summary>
            public override AppendResult CreateNew() {
                return new ArchiveFlagFilter<ItemType>();
            }
            
            public override string Name {
                get { return "IsArchive"; }
            }
            
            /// <summary>
            /// This must match the member name hard-coded in both Append overloads; if one is
            /// changed without the other, Property no longer names the member actually sorted on.
            /// </summary>
            public override string Property {
                get { return "ArchiveProperty"; }
            }
            
            /// <summary>
            /// Always reads null and discards any assigned value; chaining goes through
            /// NextInChain, which ApplyFilter follows.
            /// </summary>
            public override AppendResult Next {
                get { return null; }
                set {}
            }

            /// <summary>
            /// Applies this key, then each key linked through NextInChain in turn, each one sorting
            /// the result of the one before. Every linked key adds one level of recursion.
            /// </summary>
            public override void ApplyFilter<TElem>(ref IEnumerable<TElem> Enum, out bool _Mode) {
                AppendResult NextContentSortDescription;
                Append(ref Enum, out NextContentSortDescription, out _Mode);
                
                // Append here always sets _Mode to true and the next description to this object,
                // so the test reduces to whether NextInChain is set. Enum is already ordered at
                // this point, so a next key that is one of these flag filters takes its ThenBy
                // branch. Example: the chain Archive to Compressed sorts by ArchiveProperty and
                // breaks ties by CompressedProperty.
                if (NextContentSortDescription.NextInChain != null && _Mode == true)
                    NextContentSortDescription.NextInChain.ApplyFilter(ref Enum, out _Mode);
            }

            /// <summary>
            /// Passes null as the direction, so the sort falls back to DefaultAscending.
            /// </summary>
            public override void Append<TElem>(ref IEnumerable<TElem> Enum, out AppendResult NextContentSortDescription, out bool _Mode) {
                Append(ref Enum, null, out NextContentSortDescription, out _Mode);
            }

            /// <summary>
            /// Builds the lambda item =&gt; item.ArchiveProperty, adds it as a sort key and
            /// replaces Enum with the result. The sequence is not enumerated here, because OrderBy
            /// and ThenBy run deferred.
            /// </summary>
            public override void Append<TElem>(ref IEnumerable<TElem> Enum, bool? isSortAscending, out AppendResult NextContentSortDescription, out bool _Mode) {
                _Mode = true;
                NextContentSortDescription = this;
                
                // A null direction means DefaultAscending; an explicit true or false overrides it
                // for this call only.
                var _isSortAscending = isSortAscending ?? DefaultAscending;
                // Reuses the parameter cached by the expression-based overload, so lambdas built
                // in the same context share one parameter object. If none is cached, a new
                // parameter of type ItemType named d is made.
                var parameter_IsArchive = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Expression propertySource = parameter_IsArchive;
                // When a cached member source is present, the member is read from that expression
                // rather than directly from the parameter. The lambda still takes the item as its
                // parameter, so the key can sort on a member of a nested object.
                if (SortContext.CachedMemberSource != null)
                    propertySource = SortContext.CachedMemberSource;
                // PropertyOrField throws ArgumentException if the source has no ArchiveProperty
                // member. If TElem is not the parameter's type, or the member is not bool?, the as
                // cast yields null and the Compile call below throws NullReferenceException.
                var LambdaProperty = Expression.Lambda(Expression.PropertyOrField(propertySource, "ArchiveProperty"), parameter_IsArchive) as Expression<Func<TElem, bool?>>;
                var _LambdaProperty = LambdaProperty.Compile();

                // The type test alone is not enough, because a source such as EnumerableQuery
                // implements IOrderedQueryable before any ordering is applied. Requiring the query
                // expression's type to be IOrderedQueryable confirms that an earlier OrderBy or
                // ThenBy produced it, so ThenBy keeps that earlier key as the primary one.
                if (Enum is IOrderedQueryable<TElem> && (Enum as IQueryable<TElem>).Expression.Type == typeof(IOrderedQueryable<TElem>)) {
                    if (_isSortAscending)
                        Enum = (Enum as IOrderedQueryable<TElem>).ThenBy(LambdaProperty);
                    else
                        Enum = (Enum as IOrderedQueryable<TElem>).ThenByDescending(LambdaProperty);
                }

                else if (Enum is IQueryable<TElem>) {
                    // For an unordered query, OrderBy starts a new ordering and receives the
                    // expression tree, so the query provider gets the key as an expression rather
                    // than as the compiled delegate.
                    if (_isSortAscending)
                        Enum = (Enum as IQueryable<TElem>).OrderBy(LambdaProperty);
                    else
                        Enum = (Enum as IQueryable<TElem>).OrderByDescending(LambdaProperty);
                }

                else if (Enum is IOrderedEnumerable<TElem>) {
                    // For an in-memory sequence that is already ordered, ThenBy adds this key as a
                    // secondary key. Nullable booleans compare null before false before true, so
                    // ascending on the values {true, null, false} gives null, false, true within
                    // each tie group.
                    if (_isSortAscending)
                        Enum = (Enum as IOrderedEnumerable<TElem>).ThenBy(_LambdaProperty);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElem>).ThenByDescending(_LambdaProperty);
                }
        
                else {
                    // Any other sequence, such as a list or array, gets a fresh OrderBy on the
                    // compiled delegate. Descending on {true, null, false} gives true, false,
                    // null, and LINQ's ordering is stable, so items with equal values keep their
                    // input order.
                    if (_isSortAscending)
                        Enum = Enum.OrderBy(_LambdaProperty);
                    else
                        Enum = Enum.OrderByDescending(_LambdaProperty);
                }
            }

            /// <summary>
            /// Variant for callers that supply the lambda parameter and the expression holding the
            /// member, for example a path into a nested object. It records the parameter for later
            /// plain Append calls, then sorts exactly as the plain overload does.
            /// </summary>
            public override void Append<TElem>(ParameterExpression _parameter, Expression _Expression, ref IEnumerable<TElem> Enum, bool? isSortAscending, out AppendResult NextContentSortDescription, out bool _Mode) {
                _Mode = true;
                NextContentSortDescription = this;
                
                var _isSortAscending = isSortAscending ?? DefaultAscending;
                // The parameter is cached only when its type is ItemType; for any other type the
                // cache is cleared to null, so later plain Append calls make their own parameter.
                // SortContext.CachedMemberSource is left unchanged here. If _parameter is null,
                // reading its Type throws NullReferenceException before anything is sorted.
                SortContext.CachedParameter = _parameter.Type == typeof(ItemType) ? _parameter : null;
                var parameter_IsArchive = _parameter;
                // The member is read from _Expression. Any parameter that expression uses must be
                // _parameter, or Compile throws InvalidOperationException; the bool? and TElem
                // rules of the plain overload apply to the cast as well.
                var LambdaProperty = Expression.Lambda(Expression.PropertyOrField(_Expression, "ArchiveProperty"), parameter_IsArchive) as Expression<Func<TElem, bool?>>;
                var _LambdaProperty = LambdaProperty.Compile();

                // Same four-way choice as the plain overload, driven only by the runtime type of
                // Enum.
                if (Enum is IOrderedQueryable<TElem> && (Enum as IQueryable<TElem>).Expression.Type == typeof(IOrderedQueryable<TElem>)) {
                    if (_isSortAscending)
                        Enum = (Enum as IOrderedQueryable<TElem>).ThenBy(LambdaProperty);
                    else
                        Enum = (Enum as IOrderedQueryable<TElem>).ThenByDescending(LambdaProperty);
                }

                else if (Enum is IQueryable<TElem>) {
                    if (_isSortAscending)
                        Enum = (Enum as IQueryable<TElem>).OrderBy(LambdaProperty);
                    else
                        Enum = (Enum as IQueryable<TElem>).OrderByDescending(LambdaProperty);
                }

                else if (Enum is IOrderedEnumerable<TElem>) {
                    if (_isSortAscending)
                        Enum = (Enum as IOrderedEnumerable<TElem>).ThenBy(_LambdaProperty);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElem>).ThenByDescending(_LambdaProperty);
                }
        
                else {
                    if (_isSortAscending)
                        Enum = Enum.OrderBy(_LambdaProperty);
                    else
                        Enum = Enum.OrderByDescending(_LambdaProperty);
                }
            }
            
            /// <summary>
            /// Same list as FolderIdLinkRule.BuildFilters, with FolderIdLinkRule added after
            /// CreateTimeColumn, giving thirteen fixed entries. With an initialized view and a
            /// GroupMarker column, Items ends with 13 + 2 + 1 = 16 entries.
            /// </summary>
            protected override void BuildFilters() {
                var BaseSortDescriptions = new List<AppendResult> { 
                    new DefaultRowRule<ItemType>(false, false, false, false),
                    new DisplayNameColumn<ItemType>(false, false, false, false),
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
                    new FolderIdHideRule<ItemType>(true, true, false, false),
                };
                // Here the child rules land at zero-based positions 13 and 14.
                if (FileSystemSyncView.IsInitialized) {
                    BaseSortDescriptions.AddRange(new AppendResult[] {
                    new ChildListRule<ItemType>(true, false, false),
                    new ChildTreeRule<ItemType>(true, false, false),
                        });
                }
                // Entry flags are cleared and the first GroupMarker is appended only when this
                // filter's own DisableDefaultSort is false.
                if (!DisableDefaultSort) {
                    foreach (var csd in BaseSortDescriptions) {
                        var _csd = csd;

                        _csd.DisableDefaultSort = false;
                    }

                    var _ColumnSource = ColumnSource;
                    
                    if (_ColumnSource != null) {
                        foreach (AppendResult _sd in _ColumnSource.Columns) {
                            if (_sd is GroupMarker) {
                                BaseSortDescriptions.Add(_sd);
                                
                                break;
                            }
                        }
                    }
                }
                
                Items = BaseSortDescriptions.ToArray();
            }
        }

        /// <summary>
        /// Sort key on CompressedProperty. It mirrors ArchiveFlagFilter member for member and
        /// differs only in the member name and in the type CreateNew returns.
        /// </summary>
        public class CompressedFlagFilter<ItemType> : AppendResult {
            public CompressedFlagFilter() {}

            public CompressedFlagFilter(
                bool _SortEnabled,
                bool _SortAscending,
                bool _IsSorted) {
                
                IsFileAttribute = _SortEnabled;
                IsSet = _SortAscending;
                IsNegated = _IsSorted;
            }

            public CompressedFlagFilter(
                bool _SortEnabled,
                bool _SortAscending,
                bool _IsNoViewSort,
                bool _IsSorted) {
                
                IsFileAttribute = _SortEnabled;
                IsSet = _SortAscending;
                IsRequired = _IsNoViewSort;
                IsNegated = _IsSorted;
            }

            /// <summary>
            /// The new instance is a CompressedFlagFilter, so a copy stays the same kind of key,
            /// though with default flags.
            /// </summary>
            public override AppendResult CreateNew() {
                return new CompressedFlagFilter<ItemType>();
            }
            
            public override string Name {
                get { return "IsCompressed"; }
            }
            
            public override string Property {
                get { return "CompressedProperty"; }
            }
            
            public override AppendResult Next {
                get { return null; }
                set {}
            }

            /// <summary>
            /// Example: with NextInChain unset, CompressedProperty alone orders the sequence and
            /// the call ends after Append.
            /// </summary>
            public override void ApplyFilter<TElem>(ref IEnumerable<TElem> Enum, out bool _Mode) {
                AppendResult NextContentSortDescription;
                Append(ref Enum, out NextContentSortDescription, out _Mode);
                
                if (NextContentSortDescription.NextInChain != null && _Mode == true)
                    NextContentSortDescription.NextInChain.ApplyFilter(ref Enum, out _Mode);
            }

            public override void Append<TElem>(ref IEnumerable<TElem> Enum, out AppendResult NextContentSortDescription, out bool _Mode) {
                Append(ref Enum, null, out NextContentSortDescription, out _Mode);
            }

            public override void Append<TElem>(ref IEnumerable<TElem> Enum, bool? isSortAscending, out AppendResult NextContentSortDescription, out bool _Mode) {
                _Mode = true;
                NextContentSortDescription = this;
                
                var _isSortAscending = isSortAscending ?? DefaultAscending;
                // The expression system treats two separate parameters named d as different, so
                // reusing the cached one keeps this key bound to the parameter the
                // expression-based overload recorded.
                var parameter_IsCompressed = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Expression propertySource = parameter_IsCompressed;
                if (SortContext.CachedMemberSource != null)
                    propertySource = SortContext.CachedMemberSource;
                var LambdaProperty = Expression.Lambda(Expression.PropertyOrField(propertySource, "CompressedProperty"), parameter_IsCompressed) as Expression<Func<TElem, bool?>>;
                var _LambdaProperty = LambdaProperty.Compile();

                // For a query whose last step was an OrderByDescending on another key, this adds
                // CompressedProperty as a tie-breaker and keeps that earlier order.
                if (Enum is IOrderedQueryable<TElem> && (Enum as IQueryable<TElem>).Expression.Type == typeof(IOrderedQueryable<TElem>)) {
                    if (_isSortAscending)
                        Enum = (Enum as IOrderedQueryable<TElem>).ThenBy(LambdaProperty);
                    else
                        Enum = (Enum as IOrderedQueryable<TElem>).ThenByDescending(LambdaProperty);
                }

                else if (Enum is IQueryable<TElem>) {
                    if (_isSortAscending)
                        Enum = (Enum as IQueryable<TElem>).OrderBy(LambdaProperty);
                    else
                        Enum = (Enum as IQueryable<TElem>).OrderByDescending(LambdaProperty);
                }

                else if (Enum is IOrderedEnumerable<TElem>) {
                    if (_isSortAscending)
                        Enum = (Enum as IOrderedEnumerable<TElem>).ThenBy(_LambdaProperty);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElem>).ThenByDescending(_LambdaProperty);
                }
        
                else {
                    if (_isSortAscending)
                        Enum = Enum.OrderBy(_LambdaProperty);
                    else
                        Enum = Enum.OrderByDescending(_LambdaProperty);
                }
            }

            /// <summary>
            /// SortContext keeps the parameter recorded here after the call returns, so call order
            /// matters: a plain Append that runs afterwards and reads the same SortContext binds to
            /// this parameter.
            /// </summary>
            public override void Append<TElem>(ParameterExpression _parameter, Expression _Expression, ref IEnumerable<TElem> Enum, bool? isSortAscending, out AppendResult NextContentSortDescription, out bool _Mode) {
                _Mode = true;
                NextContentSortDescription = this;
                
                var _isSortAscending = isSortAscending ?? DefaultAscending;
                SortContext.CachedParameter = _parameter.Type == typeof(ItemType) ? _parameter : null;
                var parameter_IsCompressed = _parameter;
                var LambdaProperty = Expression.Lambda(Expression.PropertyOrField(_Expression, "CompressedProperty"), parameter_IsCompressed) as Expression<Func<TElem, bool?>>;
                var _LambdaProperty = LambdaProperty.Compile();

                if (Enum is IOrderedQueryable<TElem> && (Enum as IQueryable<TElem>).Expression.Type == typeof(IOrderedQueryable<TElem>)) {
                    if (_isSortAscending)
                        Enum = (Enum as IOrderedQueryable<TElem>).ThenBy(LambdaProperty);
                    else
                        Enum = (Enum as IOrderedQueryable<TElem>).ThenByDescending(LambdaProperty);
                }

                else if (Enum is IQueryable<TElem>) {
                    if (_isSortAscending)
                        Enum = (Enum as IQueryable<TElem>).OrderBy(LambdaProperty);
                    else
                        Enum = (Enum as IQueryable<TElem>).OrderByDescending(LambdaProperty);
                }

                else if (Enum is IOrderedEnumerable<TElem>) {
                    if (_isSortAscending)
                        Enum = (Enum as IOrderedEnumerable<TElem>).ThenBy(_LambdaProperty);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElem>).ThenByDescending(_LambdaProperty);
                }
        
                else {
                    if (_isSortAscending)
                        Enum = Enum.OrderBy(_LambdaProperty);
                    else
                        Enum = Enum.OrderByDescending(_LambdaProperty);
                }
            }
            
            /// <summary>
            /// Builds the same thirteen fixed entries. Items is rebuilt on every call, so calling
            /// BuildFilters twice does not duplicate entries.
            /// </summary>
            protected override void BuildFilters() {
                var BaseSortDescriptions = new List<AppendResult> { 
                    new DefaultRowRule<ItemType>(false, false, false, false),
                    new DisplayNameColumn<ItemType>(false, false, false, false),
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
                    new FolderIdHideRule<ItemType>(true, true, false, false),
                };
                if (FileSystemSyncView.IsInitialized) {
                    BaseSortDescriptions.AddRange(new AppendResult[] {
                    new ChildListRule<ItemType>(true, false, false),
                    new ChildTreeRule<ItemType>(true, false, false),
                        });
                }
                if (!DisableDefaultSort) {
                    foreach (var csd in BaseSortDescriptions) {
                        var _csd = csd;

                        _csd.DisableDefaultSort = false;
                    }

                    var _ColumnSource = ColumnSource;
                    
                    if (_ColumnSource != null) {
                        foreach (AppendResult _sd in _ColumnSource.Columns) {
                            if (_sd is GroupMarker) {
                                BaseSortDescriptions.Add(_sd);
                                
                                break;
                            }
                        }
                    }
                }
                
                Items = BaseSortDescriptions.ToArray();
            }
        }

        /// <summary>
        /// Sort key on DeviceProperty, with the same shape as the two filters above.
        /// </summary>
        public class DeviceFlagFilter<ItemType> : AppendResult {
            public DeviceFlagFilter() {}

            public DeviceFlagFilter(
                bool _SortEnabled,
                bool _SortAscending,
                bool _IsSorted) {
                
                IsFileAttribute = _SortEnabled;
                IsSet = _SortAscending;
                IsNegated = _IsSorted;
            }

            public DeviceFlagFilter(
                bool _SortEnabled,
                bool _SortAscending,
                bool _IsNoViewSort,
                bool _IsSorted) {
                
                IsFileAttribute = _SortEnabled;
                IsSet = _SortAscending;
                IsRequired = _IsNoViewSort;
                IsNegated = _IsSorted;
            }

            public override AppendResult CreateNew() {
                return new DeviceFlagFilter<ItemType>();
            }
            
            public override string Name {
                get { return "IsDevice"; }
            }
            
            public override string Property {
                get { return "DeviceProperty"; }
            }
            
            public override AppendResult Next {
                get { return null; }
                set {}
            }

            public override void ApplyFilter<TElem>(ref IEnumerable<TElem> Enum, out bool _Mode) {
                AppendResult NextContentSortDescription;
                Append(ref Enum, out NextContentSortDescription, out _Mode);
                
                if (NextContentSortDescription.NextInChain != null && _Mode == true)
                    NextContentSortDescription.NextInChain.ApplyFilter(ref Enum, out _Mode);
            }

            public override void Append<TElem>(ref IEnumerable<TElem> Enum, out AppendResult NextContentSortDescription, out bool _Mode) {
                Append(ref Enum, null, out NextContentSortDescription, out _Mode);
            }

            public override void Append<TElem>(ref IEnumerable<TElem> Enum, bool? isSortAscending, out AppendResult NextContentSortDescription, out bool _Mode) {
                _Mode = true;
                NextContentSortDescription = this;
                
                var _isSortAscending = isSortAscending ?? DefaultAscending;
                // With no cached parameter, each call makes a new parameter object, so lambdas
                // from separate calls do not share it.
                var parameter_IsDevice = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Expression propertySource = parameter_IsDevice;
                if (SortContext.CachedMemberSource != null)
                    propertySource = SortContext.CachedMemberSource;
                var LambdaProperty = Expression.Lambda(Expression.PropertyOrField(propertySource, "DeviceProperty"), parameter_IsDevice) as Expression<Func<TElem, bool?>>;
                var _LambdaProperty = LambdaProperty.Compile();

                if (Enum is IOrderedQueryable<TElem> && (Enum as IQueryable<TElem>).Expression.Type == typeof(IOrderedQueryable<TElem>)) {
                    if (_isSortAscending)
                        Enum = (Enum as IOrderedQueryable<TElem>).ThenBy(LambdaProperty);
                    else
                        Enum = (Enum as IOrderedQueryable<TElem>).ThenByDescending(LambdaProperty);
                }

                else if (Enum is IQueryable<TElem>) {
                    if (_isSortAscending)
                        Enum = (Enum as IQueryable<TElem>).OrderBy(LambdaProperty);
                    else
                        Enum = (Enum as IQueryable<TElem>).OrderByDescending(LambdaProperty);
                }

                else if (Enum is IOrderedEnumerable<TElem>) {
                    if (_isSortAscending)
                        Enum = (Enum as IOrderedEnumerable<TElem>).ThenBy(_LambdaProperty);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElem>).ThenByDescending(_LambdaProperty);
                }
        
                else {
                    if (_isSortAscending)
                        Enum = Enum.OrderBy(_LambdaProperty);
                    else
                        Enum = Enum.OrderByDescending(_LambdaProperty);
                }
            }

            public override void Append<TElem>(ParameterExpression _parameter, Expression _Expression, ref IEnumerable<TElem> Enum, bool? isSortAscending, out AppendResult NextContentSortDescription, out bool _Mode) {
                _Mode = true;
                NextContentSortDescription = this;
                
                var _isSortAscending = isSortAscending ?? DefaultAscending;
                // Overwrites whatever parameter an earlier call cached, so only the most recent
                // expression-based call decides what plain calls reuse.
                SortContext.CachedParameter = _parameter.Type == typeof(ItemType) ? _parameter : null;
                var parameter_IsDevice = _parameter;
                var LambdaProperty = Expression.Lambda(Expression.PropertyOrField(_Expression, "DeviceProperty"), parameter_IsDevice) as Expression<Func<TElem, bool?>>;
                var _LambdaProperty = LambdaProperty.Compile();

                if (Enum is IOrderedQueryable<TElem> && (Enum as IQueryable<TElem>).Expression.Type == typeof(IOrderedQueryable<TElem>)) {
                    if (_isSortAscending)
                        Enum = (Enum as IOrderedQueryable<TElem>).ThenBy(LambdaProperty);
                    else
                        Enum = (Enum as IOrderedQueryable<TElem>).ThenByDescending(LambdaProperty);
                }

                else if (Enum is IQueryable<TElem>) {
                    if (_isSortAscending)
                        Enum = (Enum as IQueryable<TElem>).OrderBy(LambdaProperty);
                    else
                        Enum = (Enum as IQueryable<TElem>).OrderByDescending(LambdaProperty);
                }

                else if (Enum is IOrderedEnumerable<TElem>) {
                    if (_isSortAscending)
                        Enum = (Enum as IOrderedEnumerable<TElem>).ThenBy(_LambdaProperty);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElem>).ThenByDescending(_LambdaProperty);
                }
        
                else {
                    if (_isSortAscending)
                        Enum = Enum.OrderBy(_LambdaProperty);
                    else
                        Enum = Enum.OrderByDescending(_LambdaProperty);
                }
            }
            
            /// <summary>
            /// Same thirteen fixed entries as the other flag filters, in the same order.
            /// </summary>
            protected override void BuildFilters() {
                var BaseSortDescriptions = new List<AppendResult> { 
                    new DefaultRowRule<ItemType>(false, false, false, false),
                    new DisplayNameColumn<ItemType>(false, false, false, false),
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
                    new FolderIdHideRule<ItemType>(true, true, false, false),
                };
                if (FileSystemSyncView.IsInitialized) {
                    BaseSortDescriptions.AddRange(new AppendResult[] {
                    new ChildListRule<ItemType>(true, false, false),
                    new ChildTreeRule<ItemType>(true, false, false),
                        });
                }
                if (!DisableDefaultSort) {
                    foreach (var csd in BaseSortDescriptions) {
                        var _csd = csd;

                        _csd.DisableDefaultSort = false;
                    }

                    var _ColumnSource = ColumnSource;
                    
                    if (_ColumnSource != null) {
                        foreach (AppendResult _sd in _ColumnSource.Columns) {
                            if (_sd is GroupMarker) {
                                BaseSortDescriptions.Add(_sd);
                                
                                break;
                            }
                        }
                    }
                }
                
                Items = BaseSortDescriptions.ToArray();
            }
        }

        public partial class DirectoryFlagFilter<ItemType> : AppendResult {
            /// <summary>
            /// Leaves every flag at its base default; CreateNew relies on this constructor.
            /// </summary>
            public DirectoryFlagFilter() {}

            public DirectoryFlagFilter(
                bool _SortEnabled,
                bool _SortAscending,
                bool _IsSorted) {
                
                IsFileAttribute = _SortEnabled;
                IsSet = _SortAscending;
                IsNegated = _IsSorted;
            }

            public DirectoryFlagFilter(
                bool _SortEnabled,
                bool _SortAscending,
                bool _IsNoViewSort,
                bool _IsSorted) {
                
                IsFileAttribute = _SortEnabled;
                IsSet = _SortAscending;
                IsRequired = _IsNoViewSort;
                IsNegated = _IsSorted;
            }

            public override AppendResult CreateNew() {
                return new DirectoryFlagFilter<ItemType>();
            }
            
            public override string Name {
                get { return "IsDirectory"; }
            }
            
            /// <summary>
            /// Code that looks up the sorted member through Property must use this exact string,
            /// since it does not follow the pattern of the other three filters.
            /// </summary>
            public override string Property {
                get { return "__1539410377"; }
            }
            
            public override AppendResult Next {
                get { return null; }
                set {}
            }

            /// <summary>
            /// Calls the two-argument Append of this type, then follows NextInChain the same way
            /// the other filters do.
            /// </summary>
            public override void ApplyFilter<TElem>(ref IEnumerable<TElem> Enum, out bool _Mode) {
                AppendResult NextContentSortDescription;
                Append(ref Enum, out NextContentSortDescription, out _Mode);
                
                if (NextContentSortDescription.NextInChain != null && _Mode == true)
                    NextContentSortDescription.NextInChain.ApplyFilter(ref Enum, out _Mode);
            }
        }
    }
}
