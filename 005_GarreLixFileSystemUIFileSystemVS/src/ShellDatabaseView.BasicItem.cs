/*
 * Builds LINQ sort and filter pipelines over FileRecord30 items. It works on an IQueryable when
 * the source is one, so a query provider receives expression trees, and falls back to compiled
 * delegates over a plain IEnumerable otherwise. FileIdTokenSource.FetchItems runs a fixed
 * pipeline: a base ordering, then the context's sort node, then extra keys for the selected
 * columns, then a combined filter, and it reports failure through its success flag. The sort-rule
 * classes each add one string-keyed ordering, using ThenBy when the sequence is already ordered
 * and OrderBy otherwise. They share SortContext.CachedParameter and CachedMemberSource, so a call
 * to the parameter-taking Append stores the parameter that later plain Append calls reuse. Their
 * BuildSortSteps methods assemble the list of related rules into Items, gated by
 * FileSystemSyncView.IsInitialized.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class ShellDatabaseView : global::System.Windows.DependencyObject, global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument {
        /// <summary>
        /// A cursor that holds an optional list of column names. FetchItems uses those names both
        /// to add sort keys and to feed BuildFilter.
        /// </summary>
        public class FileIdTokenSource<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.EntryCursor<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30 {
            /// <summary>
            /// A null or empty array means no extra column keys are appended in FetchItems. It is
            /// still passed to BuildFilter as it stands, null included.
            /// </summary>
            protected global::System.String[] selectedNames = null;
            
            /// <summary>
            /// Stores the caller's array reference directly, so later changes the caller makes to
            /// that array are seen by this cursor and by copies made from it.
            /// </summary>
            public FileIdTokenSource(global::System.String[] names) {
                this.selectedNames = names;
            }
            
            /// <summary>
            /// The copy shares the same names array and takes over ParameterExpr through the object
            /// initializer. No other member is set here.
            /// </summary>
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy CreateCopy() {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.FileIdTokenSource<ItemType>(selectedNames) {ParameterExpr=ParameterExpr};
            }
            
            /// <summary>
            /// Returns the ordered and filtered sequence, or null with success set to false as soon
            /// as any sort or filter stage fails. Callers should test success (or null) before
            /// enumerating. The stages run in a fixed order: base key, SortNode, selected-column
            /// keys, then Where. Each later ordering becomes a ThenBy on the earlier ones, so the
            /// base key stays primary.
            /// </summary>
            public override global::System.Collections.Generic.IEnumerable<ItemType> FetchItems(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30 record, out global::System.Boolean success) {
                global::System.Collections.Generic.IEnumerable<ItemType> result;
                global::System.Collections.Generic.IEnumerable<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> selectedColumns;
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] sortColumns;
                global::System.Boolean _InList;
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult _orderItem;
                global::System.Linq.Expressions.Expression<global::System.Func<ItemType, global::System.Boolean>> _lambdaWhere;
                global::System.Func<ItemType, global::System.Boolean> _lambdaWhere_;
                global::System.Linq.Expressions.ParameterExpression _p;
                {
                    // Starts optimistic. Each later stage that can fail overwrites success and
                    // returns early.
                    success = true;
                    // The base key is always applied first, in the direction given by
                    // QueryContext.IsAscending. This makes result an ordered sequence, so the
                    // Append calls below extend it with ThenBy instead of restarting the ordering.
                    if (base.QueryContext.IsAscending) {
                        // For a queryable source, the key is built as an expression tree so the
                        // provider can translate it, instead of running a local delegate.
                        global::System.Linq.IQueryable<ItemType> __source = Source as global::System.Linq.IQueryable<ItemType>;
                        if (__source != null) {
                            global::System.Linq.Expressions.ParameterExpression param = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            // Finds the property getter through reflection, matching public or
                            // non-public instance members with no parameters. Expression.Property
                            // with a get-accessor MethodInfo yields the property access. The
                            // getter must exist on FileRecord30, because a null MethodInfo makes
                            // Expression.Property throw.
                            global::System.Linq.Expressions.MemberExpression exp = global::System.Linq.Expressions.Expression.Property(param, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30).GetMethod("get___1340673056", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, new global::System.Type[] {}, null));
                            // The lambda is typed Func<ItemType, int?>, so the getter must return
                            // a nullable Int32. Expression.Lambda rejects a body of any other
                            // type.
                            result = global::System.Linq.Queryable.OrderBy(__source, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, global::System.Nullable<global::System.Int32>>>(exp, new global::System.Linq.Expressions.ParameterExpression[] {param}));
                        }
                        else {
                            // The in-memory path reads the same member through a delegate, so both
                            // paths sort by the same key.
                            global::System.Collections.Generic.IEnumerable<ItemType> items = Source;
                            result = global::System.Linq.Enumerable.OrderBy(items, o => o.__1340673056);
                        }
                    }
                    else {
                        // Mirrors the ascending branch with OrderByDescending, for queryable and
                        // in-memory sources alike.
                        global::System.Linq.IQueryable<ItemType> __source = Source as global::System.Linq.IQueryable<ItemType>;
                        if (__source != null) {
                            global::System.Linq.Expressions.ParameterExpression param = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            global::System.Linq.Expressions.MemberExpression exp = global::System.Linq.Expressions.Expression.Property(param, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30).GetMethod("get___1340673056", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, new global::System.Type[] {}, null));
                            result = global::System.Linq.Queryable.OrderByDescending(__source, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, global::System.Nullable<global::System.Int32>>>(exp, new global::System.Linq.Expressions.ParameterExpression[] {param}));
                        }
                        else {
                            global::System.Collections.Generic.IEnumerable<ItemType> items = Source;
                            result = global::System.Linq.Enumerable.OrderByDescending(items, arg => arg.__1340673056);
                        }
                    }
                    // The context's sort node may add its own chain of keys. It replaces result
                    // through the ref parameter, and failure stops the whole fetch with a null
                    // result.
                    if (base.QueryContext.SortNode != null) {
                        base.QueryContext.SortNode.Sorter.SortInPlace<ItemType>(ref result, out success);
                        if (!success) return null;
                    }
                    // Selected columns are taken in the order of QueryContext.Columns, not the
                    // order of selectedNames, because Where keeps the source order. For example,
                    // with names {B, A} and columns [A, B, C], A is processed before B.
                    if (this.selectedNames != null && this.selectedNames.Length > 0) {
                        selectedColumns = global::System.Linq.Enumerable.Where<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode>(base.QueryContext.Columns, d => global::System.Linq.Enumerable.Contains(selectedNames, d.Name));
                        sortColumns = base.QueryContext.SortColumns;
                        
                        foreach (FileNode item in selectedColumns) {
                            // Excluded columns, and columns whose ColumnSource is excluded, add no
                            // sort key.
                            if (item.IsExcluded) continue;
                            if (item.ColumnSource != null && item.ColumnSource.IsExcluded) continue;
                            // Linear scan over the sort columns, matched by name, so a column that
                            // already has an explicit sort key is not added a second time. For
                            // example, with selected names {A, B} and sort columns [A], only B is
                            // appended.
                            _InList = false;
                            foreach (FileNode item2 in sortColumns) {
                                if (item2.Name == item.Name) {
                                    _InList = true;
                                    break;
                                }
                            }
                            if (!_InList) {
                                // Each appended key uses the query's direction rather than the
                                // column's own default. The out _orderItem value is not used
                                // afterwards.
                                item.Sorter.Append<ItemType>(ref result, base.QueryContext.IsAscending, out _orderItem, out success);
                                if (!success) return null;
                            }
                        }
                    }
                    // Three filter forms are tracked: the expression tree for queryables, the
                    // plain delegate from BuildFilter, and a combined delegate used when
                    // BuildFilter and filterExpression both apply.
                    _lambdaWhere = null;
                    global::System.Func<ItemType, global::System.Boolean> __lambdaWhere = null;
                    _lambdaWhere_ = null;
                    // Reusing the existing filter's parameter lets the two lambda bodies be joined
                    // with AndAlso under one parameter. Otherwise rowParameter is used, and it is
                    // created once and kept in the field for later calls.
                    if (filterExpression != null) {
                        _p = filterExpression.Parameters[0];
                    }
                    else if (rowParameter != null) _p = rowParameter;
                    else _p = rowParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    // BuildFilter gets the record, the selected names and the shared parameter. It
                    // may return null for either output, and a failure ends the fetch with null.
                    BuildFilter(record, selectedNames, _p, out _lambdaWhere, out __lambdaWhere, out success);
                    if (!success) return null;
                    if (filterExpression != null) {
                        if (_lambdaWhere != null) {
                            // AndAlso short-circuits, so the BuildFilter condition is evaluated
                            // first and filterExpression only for rows that pass it. This join is
                            // valid only because both bodies refer to the same parameter _p.
                            global::System.Linq.Expressions.BinaryExpression _and = global::System.Linq.Expressions.Expression.AndAlso(_lambdaWhere.Body, filterExpression.Body);
                            _lambdaWhere = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, global::System.Boolean>>(_and, new global::System.Linq.Expressions.ParameterExpression[] {_p});
                            // The delegate form of the same conjunction, used when the sequence is
                            // not queryable. It captures __lambdaWhere and compiledFilter.
                            _lambdaWhere_ = d => __lambdaWhere(d) && compiledFilter(d);
                        }
                        else {
                            // BuildFilter produced no condition, so the existing filter and its
                            // compiled delegate are used alone.
                            _lambdaWhere = filterExpression;
                            __lambdaWhere = base.compiledFilter;
                        }
                    }
                    // No Where is added when neither source produced a condition, so result keeps
                    // only its ordering.
                    if (_lambdaWhere != null) {
                        // Where is applied after the ordering calls. On a queryable it is appended
                        // to the expression, and on an in-memory sequence it filters the ordered
                        // output, so the order is kept either way.
                        global::System.Linq.IQueryable<ItemType> queryable = result as global::System.Linq.IQueryable<ItemType>;
                        if (queryable != null) {
                            result = global::System.Linq.Queryable.Where(queryable, _lambdaWhere);
                        }
                        else result = global::System.Linq.Enumerable.Where(result, (_lambdaWhere_ != null ? _lambdaWhere_ : __lambdaWhere));
                    }
                }
                // The returned sequence is deferred: neither sorting nor filtering has run yet,
                // and both run when the caller enumerates it.
                return result;
            }
        }
        
        /// <summary>
        /// A single-key sort rule with display name FileID that orders by a string member. Next
        /// always returns null and its setter discards the value, so this rule never chains to a
        /// following rule through Next.
        /// </summary>
        public class BasicItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult {
            public BasicItem() {
            }
            
            /// <summary>
            /// Sets three of the flags. IsRequired keeps whatever value the base class gives it.
            /// </summary>
            public BasicItem(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            
            /// <summary>
            /// Four-flag form used by the BuildSortSteps lists, in the order isFileAttribute,
            /// isSet, isRequired, isNegated.
            /// </summary>
            public BasicItem(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isRequired, global::System.Boolean isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            
            /// <summary>
            /// The copy is built with the parameterless constructor, and nothing here sets its
            /// flags.
            /// </summary>
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateCopy() {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.BasicItem<ItemType>();
            }
            
            /// <summary>
            /// Display name only. The member that is actually sorted on is the one named in
            /// Property.
            /// </summary>
            public override global::System.String Name {
                get {
                    return "FileID";
                }
            }
            
            /// <summary>
            /// The member name returned here matches the literal used in both Append overloads
            /// below. Those overloads repeat the literal instead of reading this property, so a
            /// change here must be made in all three places.
            /// </summary>
            public override global::System.String Property {
                get {
                    return "__390303800";
                }
            }
            
            /// <summary>
            /// The setter ignores the value, so assigning Next has no effect on this rule.
            /// </summary>
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            
            /// <summary>
            /// Append always reports this rule as the last one appended, so lastRule.SortNode is
            /// this rule's own SortNode. That node runs only when the first step succeeded, and its
            /// success value replaces this one.
            /// </summary>
            public override void SortInPlace<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum, out global::System.Boolean success) {
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult lastRule;
                Append<TEntity>(ref Enum, out lastRule, out success);
                if (lastRule.SortNode != null && success) lastRule.SortNode.SortInPlace<TEntity>(ref Enum, out success);
            }
            
            /// <summary>
            /// Passing null for the direction makes the next overload fall back to
            /// DefaultAscending.
            /// </summary>
            public override void Append<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appended, out global::System.Boolean success) {
                Append<TEntity>(ref Enum, null, out appended, out success);
            }
            
            /// <summary>
            /// Adds this rule's key to Enum, choosing among four cases by the runtime shape of the
            /// sequence. It always reports success and returns itself as the appended rule.
            /// </summary>
            public override void Append<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum, global::System.Nullable<global::System.Boolean> ascending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appended, out global::System.Boolean success) {
                success = true;
                appended = this;
                global::System.Boolean _isAsc = (ascending.HasValue ? ascending.Value : DefaultAscending);
                global::System.Linq.Expressions.Expression<global::System.Func<TEntity, global::System.String>> _expsor;
                // Reuses the parameter stored by an earlier parameter-taking Append, so keys built
                // at different times share one parameter. Otherwise a fresh parameter of ItemType
                // is made.
                global::System.Linq.Expressions.ParameterExpression p = (SortContext.CachedParameter == null ? global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter);
                global::System.Func<TEntity, global::System.String> _expsorf;
                if (SortContext.CachedMemberSource != null) {
                    // When a member source is cached, the key is read from that expression rather
                    // than from the parameter itself. The lambda still takes p as its only
                    // parameter.
                    _expsor = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__390303800"), new System.Linq.Expressions.ParameterExpression[] {p}) as global::System.Linq.Expressions.Expression<global::System.Func<TEntity, global::System.String>>;
                }
                else _expsor = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(p, "__390303800"), new System.Linq.Expressions.ParameterExpression[] {p}) as global::System.Linq.Expressions.Expression<global::System.Func<TEntity, global::System.String>>;
                // Compiled up front because the two in-memory branches need a delegate. The
                // queryable branches pass the expression instead.
                _expsorf = _expsor.Compile();
                // Many queryables implement IOrderedQueryable even before any ordering is applied,
                // so the interface check alone is not enough. The expression's static type equals
                // IOrderedQueryable<TEntity> only after an OrderBy-style call. For example, the
                // output of FetchItems' Queryable.OrderBy takes ThenBy here, while a bare source
                // takes OrderBy below.
                if (Enum is global::System.Linq.IOrderedQueryable<TEntity> && (Enum as global::System.Linq.IQueryable<TEntity>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TEntity>)) {
                    if (_isAsc) Enum = global::System.Linq.Queryable.ThenBy(Enum as global::System.Linq.IOrderedQueryable<TEntity>
, _expsor); 
                    else Enum = global::System.Linq.Queryable.ThenByDescending(Enum as global::System.Linq.IOrderedQueryable<TEntity>
, _expsor); 
                }
                else if (Enum is global::System.Linq.IQueryable<TEntity>) {
                    // A queryable with no ordering yet gets this key as its primary sort.
                    if (_isAsc) Enum = global::System.Linq.Queryable.OrderBy(Enum as global::System.Linq.IQueryable<TEntity>
, _expsor); 
                    else Enum = global::System.Linq.Queryable.OrderByDescending(Enum as global::System.Linq.IQueryable<TEntity>
, _expsor); 
                }
                else if (Enum is global::System.Linq.IOrderedEnumerable<TEntity>) {
                    // An already sorted in-memory sequence keeps its earlier keys, and this key
                    // only breaks ties.
                    if (_isAsc) Enum = global::System.Linq.Enumerable.ThenBy(Enum as global::System.Linq.IOrderedEnumerable<TEntity>
, _expsorf); 
                    else Enum = global::System.Linq.Enumerable.ThenByDescending(Enum as global::System.Linq.IOrderedEnumerable<TEntity>
, _expsorf); 
                }
                else {
                    // An unsorted in-memory sequence starts a new ordering on this key.
                    if (_isAsc) Enum = global::System.Linq.Enumerable.OrderBy(Enum, _expsorf); 
                    else Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, _expsorf); 
                }
            }
            
            /// <summary>
            /// Builds the key from a caller-supplied member source and parameter. It stores the
            /// parameter in SortContext.CachedParameter, so later calls to the other overload reuse
            /// it. CachedMemberSource is left unchanged.
            /// </summary>
            public override void Append<TEntity>(global::System.Linq.Expressions.ParameterExpression parameter, global::System.Linq.Expressions.Expression memberSource, ref global::System.Collections.Generic.IEnumerable<TEntity> Enum, global::System.Nullable<global::System.Boolean> ascending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appended, out global::System.Boolean success) {
                success = true;
                appended = this;
                global::System.Boolean _isAsc = (ascending.HasValue ? ascending.Value : DefaultAscending);
                SortContext.CachedParameter = parameter;
                // The lambda's only parameter is the given one, so memberSource must be an
                // expression over that same parameter for the lambda to be valid.
                global::System.Linq.Expressions.Expression<global::System.Func<TEntity, global::System.String>> _expsor = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__390303800"), new System.Linq.Expressions.ParameterExpression[] {parameter}) as global::System.Linq.Expressions.Expression<global::System.Func<TEntity, global::System.String>>;
                global::System.Func<TEntity, global::System.String> _expsorf = _expsor.Compile();
                // Same four-way choice as the other overload: ThenBy or ThenByDescending on an
                // ordered queryable, OrderBy on any other queryable, then the same pair for
                // in-memory sequences.
                if (Enum is global::System.Linq.IOrderedQueryable<TEntity> && (Enum as global::System.Linq.IQueryable<TEntity>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TEntity>)) {
                    if (_isAsc) Enum = global::System.Linq.Queryable.ThenBy(Enum as global::System.Linq.IOrderedQueryable<TEntity>
, _expsor); 
                    else Enum = global::System.Linq.Queryable.ThenByDescending(Enum as global::System.Linq.IOrderedQueryable<TEntity>
, _expsor); 
                }
                else if (Enum is global::System.Linq.IQueryable<TEntity>) {
                    if (_isAsc) Enum = global::System.Linq.Queryable.OrderBy(Enum as global::System.Linq.IQueryable<TEntity>
, _expsor); 
                    else Enum = global::System.Linq.Queryable.OrderByDescending(Enum as global::System.Linq.IQueryable<TEntity>
, _expsor); 
                }
                else if (Enum is global::System.Linq.IOrderedEnumerable<TEntity>) {
                    if (_isAsc) Enum = global::System.Linq.Enumerable.ThenBy(Enum as global::System.Linq.IOrderedEnumerable<TEntity>
, _expsorf); 
                    else Enum = global::System.Linq.Enumerable.ThenByDescending(Enum as global::System.Linq.IOrderedEnumerable<TEntity>
, _expsorf); 
                }
                else {
                    if (_isAsc) Enum = global::System.Linq.Enumerable.OrderBy(Enum, _expsorf); 
                    else Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, _expsorf); 
                }
            }
            
            /// <summary>
            /// Fills Items with the rules related to this one, in list order. Four rules are always
            /// present. With IsInitialized true at each check, 8, then 15, then 1 more are added,
            /// for 28 in all, and one GroupMarker may be appended after them.
            /// </summary>
            protected override void BuildSortSteps() {
                global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> list;
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult _grouper;
                // The first four entries do not depend on initialization. Their flags follow the
                // four-argument order isFileAttribute, isSet, isRequired, isNegated.
                list = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.MsgToSort<ItemType>(true, false, false, true), 
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.HiddenItem<ItemType>(true, false, false, false), 
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ActiveFieldRule<ItemType>(true, false, false, false), 
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ElevatedItem<ItemType>(true, true, false, false)});
                // The static flag is read again at each gated block, so each block depends on its
                // value at the time of its own check.
                if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
                    list.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ExtendedColumnSet<ItemType>(true, false, false, true), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.CompactColumnSet<ItemType>(true, false, false, true), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ArchiveColumnSet<ItemType>(true, false, false, true), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.HelpMenuItem<ItemType>(true, true, false, true), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ArchivedItem<ItemType>(true, false, false, false), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.AboutMenuItem<ItemType>(true, false, false, false), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.FullItemSet<ItemType>(true, false, false, false), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ReducedItemSet<ItemType>(true, false, false, false)});
                }
                // Second gated group of 15 rules, appended after the first group so it comes later
                // in Items.
                if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
                    list.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ProfileItemSet<ItemType>(false, false, false, true), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ArchiveItemSet<ItemType>(false, false, false, true), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.RestoreMenuItem<ItemType>(true, false, false, true), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ReportMenuItem<ItemType>(true, true, true, false), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.FolderTreeView<ItemType>(true, false, false, false), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.EncryptedItem<ItemType>(true, true, false, true), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ImportMenuItem<ItemType>(false, false, true, false), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ExplorerLayout<ItemType>(false, false, true, false), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.LockMenuItem<ItemType>(false, false, false, false), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.RemoteItem<ItemType>(true, true, true, false), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ExtendedLayout<ItemType>(true, true, true, false), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ReportColumnSet<ItemType>(true, true, false, false), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.AuditColumnSet<ItemType>(true, true, false, false), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.CommentMenuItem<ItemType>(true, true, false, false), 
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.HistoryMenuItem<ItemType>(true, true, false, true)});
                }
                if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
                    // DebugMenuItem uses the three-flag constructor, so it sets no IsRequired
                    // value of its own.
                    list.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                                    new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.DebugMenuItem<ItemType>(false, false, false)});
                }
                // Only when this rule keeps its default sort is default sorting re-enabled on
                // every collected rule and a group marker looked for.
                if (!DisableDefaultSort) {
                    foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult item in list) {
                        _grouper = item;
                        _grouper.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null) {
                        // Only the first GroupMarker among the source's columns is added, and it
                        // goes after all other rules. Without a ColumnSource, no marker is added.
                        foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult _tItem in ColumnSource.Columns) {
                            _grouper = _tItem;
                            if (_grouper is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) {
                                list.Add(_grouper);
                                break;
                            }
                        }
                    }
                }
                // Replaces Items with a new array built from the list, so later changes to the
                // local list do not reach Items.
                this.Items = list.ToArray();
            }
        }
        
        /// <summary>
        /// A single-key sort rule with display name MsgTo. It uses the same ordering steps as
        /// BasicItem, but they are factored into ApplyOrdering.
        /// </summary>
        public class MsgToSort<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult {
            public MsgToSort() {
            }
            
            /// <summary>
            /// Three-flag form. IsRequired keeps the base class value.
            /// </summary>
            public MsgToSort(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            
            public MsgToSort(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isRequired, global::System.Boolean isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            
            /// <summary>
            /// The copy is built with the parameterless constructor, and nothing here sets its
            /// flags.
            /// </summary>
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateCopy() {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.MsgToSort<ItemType>();
            }
            
            public override global::System.String Name {
                get {
                    return "MsgTo";
                }
            }
            
            /// <summary>
            /// The member name repeated as a literal in both Append overloads below, so these must
            /// be changed together.
            /// </summary>
            public override global::System.String Property {
                get {
                    return "_1894252926";
                }
            }
            
            /// <summary>
            /// The getter always returns null and the setter ignores the value, so this rule never
            /// chains through Next.
            /// </summary>
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            
            /// <summary>
            /// Append reports this rule as the appended one, so the chained step uses this rule's
            /// own SortNode, and only after a successful append.
            /// </summary>
            public override void SortInPlace<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum, out global::System.Boolean success) {
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult lastRule;
                Append<TEntity>(ref Enum, out lastRule, out success);
                if (lastRule.SortNode != null && success) lastRule.SortNode.SortInPlace<TEntity>(ref Enum, out success);
            }
            
            public override void Append<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appended, out global::System.Boolean success) {
                Append<TEntity>(ref Enum, null, out appended, out success);
            }
            
            /// <summary>
            /// Reports success and itself without checks. The ordering work is done in
            /// ApplyOrdering.
            /// </summary>
            public override void Append<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum, global::System.Nullable<global::System.Boolean> ascending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appended, out global::System.Boolean success) {
                success = true;
                appended = this;
                global::System.Boolean _isAsc = (ascending.HasValue ? ascending.Value : DefaultAscending);
                // Shares a cached parameter when one exists, so the key can join expressions built
                // earlier over that parameter.
                global::System.Linq.Expressions.ParameterExpression p = (SortContext.CachedParameter == null ? global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter);
                // A cached member source takes precedence over the parameter as the object whose
                // member is read.
                global::System.Linq.Expressions.Expression source = (SortContext.CachedMemberSource != null ? SortContext.CachedMemberSource : p);
                global::System.Linq.Expressions.Expression<global::System.Func<TEntity, global::System.String>> _expsor = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(source, "_1894252926"), new System.Linq.Expressions.ParameterExpression[] {p}) as global::System.Linq.Expressions.Expression<global::System.Func<TEntity, global::System.String>>;
                ApplyOrdering<TEntity>(ref Enum, _expsor, _isAsc);
            }
            
            /// <summary>
            /// Records the parameter for later plain Append calls before building the key from
            /// memberSource.
            /// </summary>
            public override void Append<TEntity>(global::System.Linq.Expressions.ParameterExpression parameter, global::System.Linq.Expressions.Expression memberSource, ref global::System.Collections.Generic.IEnumerable<TEntity> Enum, global::System.Nullable<global::System.Boolean> ascending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appended, out global::System.Boolean success) {
                success = true;
                appended = this;
                global::System.Boolean _isAsc = (ascending.HasValue ? ascending.Value : DefaultAscending);
                SortContext.CachedParameter = parameter;
                global::System.Linq.Expressions.Expression<global::System.Func<TEntity, global::System.String>> _expsor = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_1894252926"), new System.Linq.Expressions.ParameterExpression[] {parameter}) as global::System.Linq.Expressions.Expression<global::System.Func<TEntity, global::System.String>>;
                ApplyOrdering<TEntity>(ref Enum, _expsor, _isAsc);
            }
            
            /// <summary>
            /// Appends one string key to Enum. It uses ThenBy variants when Enum is already ordered
            /// and OrderBy variants otherwise, and expressions for queryables and the compiled
            /// delegate for in-memory sequences.
            /// </summary>
            private static void ApplyOrdering<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum, global::System.Linq.Expressions.Expression<global::System.Func<TEntity, global::System.String>> _expsor, global::System.Boolean _isAsc) {
                global::System.Func<TEntity, global::System.String> _expsorf = _expsor.Compile();
                // The expression-type test tells a queryable that has actually been ordered apart
                // from one whose type only implements IOrderedQueryable. Only the former can take
                // ThenBy.
                if (Enum is global::System.Linq.IOrderedQueryable<TEntity> && (Enum as global::System.Linq.IQueryable<TEntity>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TEntity>)) {
                    global::System.Linq.IOrderedQueryable<TEntity> ordered = Enum as global::System.Linq.IOrderedQueryable<TEntity>;
                    Enum = _isAsc ? global::System.Linq.Queryable.ThenBy(ordered, _expsor) : global::System.Linq.Queryable.ThenByDescending(ordered, _expsor);
                }
                else if (Enum is global::System.Linq.IQueryable<TEntity>) {
                    global::System.Linq.IQueryable<TEntity> query = Enum as global::System.Linq.IQueryable<TEntity>;
                    Enum = _isAsc ? global::System.Linq.Queryable.OrderBy(query, _expsor) : global::System.Linq.Queryable.OrderByDescending(query, _expsor);
                }
                else if (Enum is global::System.Linq.IOrderedEnumerable<TEntity>) {
                    global::System.Linq.IOrderedEnumerable<TEntity> orderedItems = Enum as global::System.Linq.IOrderedEnumerable<TEntity>;
                    Enum = _isAsc ? global::System.Linq.Enumerable.ThenBy(orderedItems, _expsorf) : global::System.Linq.Enumerable.ThenByDescending(orderedItems, _expsorf);
                }
                else {
                    Enum = _isAsc ? global::System.Linq.Enumerable.OrderBy(Enum, _expsorf) : global::System.Linq.Enumerable.OrderByDescending(Enum, _expsorf);
                }
            }
            
            /// <summary>
            /// Same rule list as BasicItem.BuildSortSteps, except that the first entry is a
            /// BasicItem built with all four flags false instead of a MsgToSort.
            /// </summary>
            protected override void BuildSortSteps() {
                global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> list;
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult _grouper;
                // The first gated block uses this value read once at the start. The two later
                // blocks read the static property again at their own checks.
                global::System.Boolean enabled = global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized;
                list = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>();
                list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.BasicItem<ItemType>(false, false, false, false));
                list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.HiddenItem<ItemType>(true, false, false, false));
                list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ActiveFieldRule<ItemType>(true, false, false, false));
                list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ElevatedItem<ItemType>(true, true, false, false));
                if (enabled) {
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ExtendedColumnSet<ItemType>(true, false, false, true));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.CompactColumnSet<ItemType>(true, false, false, true));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ArchiveColumnSet<ItemType>(true, false, false, true));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.HelpMenuItem<ItemType>(true, true, false, true));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ArchivedItem<ItemType>(true, false, false, false));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.AboutMenuItem<ItemType>(true, false, false, false));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.FullItemSet<ItemType>(true, false, false, false));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ReducedItemSet<ItemType>(true, false, false, false));
                }
                if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ProfileItemSet<ItemType>(false, false, false, true));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ArchiveItemSet<ItemType>(false, false, false, true));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.RestoreMenuItem<ItemType>(true, false, false, true));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ReportMenuItem<ItemType>(true, true, true, false));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.FolderTreeView<ItemType>(true, false, false, false));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.EncryptedItem<ItemType>(true, true, false, true));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ImportMenuItem<ItemType>(false, false, true, false));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ExplorerLayout<ItemType>(false, false, true, false));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.LockMenuItem<ItemType>(false, false, false, false));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.RemoteItem<ItemType>(true, true, true, false));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ExtendedLayout<ItemType>(true, true, true, false));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.ReportColumnSet<ItemType>(true, true, false, false));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.AuditColumnSet<ItemType>(true, true, false, false));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.CommentMenuItem<ItemType>(true, true, false, false));
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.HistoryMenuItem<ItemType>(true, true, false, true));
                }
                // A single DebugMenuItem closes the list before any group marker is added.
                if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
                    list.Add(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.DebugMenuItem<ItemType>(false, false, false));
                }
                // Re-enables default sorting on every collected rule and appends the first
                // GroupMarker from the column source, only when this rule's own default sort is
                // on.
                if (!DisableDefaultSort) {
                    foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult item in list) {
                        _grouper = item;
                        _grouper.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null) {
                        foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult _tItem in ColumnSource.Columns) {
                            _grouper = _tItem;
                            if (_grouper is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) {
                                list.Add(_grouper);
                                break;
                            }
                        }
                    }
                }
                // Items gets a new array, so the list is not shared with Items.
                this.Items = list.ToArray();
            }
        }
        
        public partial class HiddenItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult {
            /// <summary>
            /// Sort rule with display name MsgCc. The parameterless constructor is the one
            /// CreateCopy uses.
            /// </summary>
            public HiddenItem() {
            }
            
            /// <summary>
            /// Three-flag form. IsRequired keeps the base class value.
            /// </summary>
            public HiddenItem(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            
            /// <summary>
            /// Four-flag form used by the BuildSortSteps lists, in the order isFileAttribute,
            /// isSet, isRequired, isNegated.
            /// </summary>
            public HiddenItem(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isRequired, global::System.Boolean isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            
            /// <summary>
            /// The copy is built with the parameterless constructor, and nothing here sets its
            /// flags.
            /// </summary>
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateCopy() {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.HiddenItem<ItemType>();
            }
            
            public override global::System.String Name {
                get {
                    return "MsgCc";
                }
            }
            
            /// <summary>
            /// The member that this rule's ordering key is expected to read.
            /// </summary>
            public override global::System.String Property {
                get {
                    return "_1198777124";
                }
            }
            
            /// <summary>
            /// The getter always returns null and the setter ignores the value, so this rule does
            /// not chain through Next.
            /// </summary>
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            
            /// <summary>
            /// Appends this rule's key, then runs the SortNode of the rule reported as appended,
            /// only when the append succeeded.
            /// </summary>
            public override void SortInPlace<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum, out global::System.Boolean success) {
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult lastRule;
                Append<TEntity>(ref Enum, out lastRule, out success);
                if (lastRule.SortNode != null && success) lastRule.SortNode.SortInPlace<TEntity>(ref Enum, out success);
            }
            
            /// <summary>
            /// Passes null for the direction, leaving the choice to the direction-taking Append
            /// overload.
            /// </summary>
            public override void Append<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appended, out global::System.Boolean success) {
                Append<TEntity>(ref Enum, null, out appended, out success);
            }
        }
    }
}
