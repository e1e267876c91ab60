/*
 * Builds the ordered and filtered item sequence for a paged audio-stream view, and defines the
 * sort rules it uses. ColumnQuery.LoadSource orders the source by each item's Label, lets the
 * query context's sort node and any newly requested columns add further orderings, and then
 * applies a Where condition built from the record and any stored where expression. Any step that
 * reports failure ends the call with null. DefaultRule turns a Label key into OrderBy or ThenBy
 * calls, sharing a parameter through SortContext. DefaultRule and the sort groups each fill Items
 * with their sibling rules and at most one GroupMarker.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Linq;
    using System.Data.Linq;
    using System.Reflection;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    
    
    public partial class AudioStreamViewModel : System.Windows.DependencyObject, IPagedDocument {
        
        public partial class ColumnQuery<ItemType> : AudioStreamViewModel.Provider<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord12 {
            /// <summary>
            /// Returns the ordered, filtered sequence, or null when a nested sort, a column rule or
            /// BuildPredicate reports failure; in that case _issuccess is false. The record is used
            /// only by BuildPredicate. The order of steps matters. The Label ordering comes first,
            /// so rules appended afterwards can see an ordered sequence and extend it with ThenBy
            /// instead of starting a new sort. The Where runs last, on top of the finished
            /// ordering.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> LoadSource(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord12 record, out bool _issuccess) {
                System.Collections.Generic.IEnumerable<ItemType> enumerable2;
                System.Collections.Generic.IEnumerable<FileNode> enumerable;
                FileNode[] _currentprops;
                bool _isfound;
                AppendResult appendmode;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> condition;
                System.Func<ItemType, bool> _condition;
                System.Linq.Expressions.ParameterExpression _parm;
                System.Func<FileNode, bool> predicate = null;
                // FilterState carries the delegate that BuildPredicate produces, and through Owner
                // it can reach this query's whereFunc. This lets MatchesPredicate combine the two
                // filters when the sequence is later enumerated.
                FilterState state = new FilterState();
                state.Owner = this;
                
                // Set to true so that a call passing every step reports success. Each later step
                // overwrites it through its out argument, and a false value returns at once.
                _issuccess = true;
                if (QueryContext.IsAscending) {
                    // A queryable source needs the key as an expression tree, so that its LINQ
                    // provider can translate it. The tree d => d.Label is bound through the
                    // get_Label accessor of FileRecord12, which ItemType is constrained to derive
                    // from.
                    if (Source is System.Linq.IQueryable<ItemType>) {
                        System.Linq.IQueryable<ItemType> asqueryable = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression keyparm = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // GetMethod asks for a parameterless instance accessor, public or not.
                        // Expression.Property accepts a property accessor MethodInfo and resolves
                        // it to the property itself.
                        System.Linq.Expressions.MemberExpression keymember = System.Linq.Expressions.Expression.Property(keyparm, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord12).GetMethod("get_Label", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] keyparms = new System.Linq.Expressions.ParameterExpression[1];
                        keyparms[0] = keyparm;
                        // The result is an IOrderedQueryable whose expression is an OrderBy call,
                        // which is what DefaultRule.Append checks before choosing ThenBy.
                        enumerable2 = System.Linq.Queryable.OrderBy(asqueryable, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(keymember, keyparms));
                    }
                    else {
                        // An in-memory source only needs a delegate. It is built once and kept in
                        // a static field, and a generic type's statics exist once per closed
                        // ItemType, so each item type keeps its own cached selector.
                        if ((AscendingKeySelector == null)) {
                            AscendingKeySelector = new System.Func<ItemType, string>(SelectFileIdAscending);
                        }
                        enumerable2 = System.Linq.Enumerable.OrderBy<ItemType, string>(Source, AscendingKeySelector);
                    }
                }
                else {
                    // Same as the ascending branch but with OrderByDescending. The key is still
                    // Label; only the direction changes.
                    if (Source is System.Linq.IQueryable<ItemType>) {
                        System.Linq.IQueryable<ItemType> asqueryable2 = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression keyparm2 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression keymember2 = System.Linq.Expressions.Expression.Property(keyparm2, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord12).GetMethod("get_Label", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] keyparms2 = new System.Linq.Expressions.ParameterExpression[1];
                        keyparms2[0] = keyparm2;
                        enumerable2 = System.Linq.Queryable.OrderByDescending(asqueryable2, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(keymember2, keyparms2));
                    }
                    else {
                        // The descending selector also reads Label. The reversed order comes from
                        // OrderByDescending, not from the key.
                        if ((DescendingKeySelector == null)) {
                            DescendingKeySelector = new System.Func<ItemType, string>(SelectFileIdDescending);
                        }
                        enumerable2 = System.Linq.Enumerable.OrderByDescending<ItemType, string>(Source, DescendingKeySelector);
                    }
                }
                // A sort node may add further orderings on top of the Label ordering and rewrites
                // enumerable2 in place through ref. For example, if its rule is a DefaultRule, the
                // queryable is already ordered, so it adds ThenBy(d => d.Label) in its default
                // direction and then continues with any NextRule.
                if ((QueryContext.SortNode != null)) {
                    QueryContext.SortNode.Rule.ApplyNestedSort<ItemType>(ref enumerable2, out _issuccess);
                    if ((_issuccess == false)) {
                        return null;
                    }
                }
                // Column ordering runs only for requested columns. A null or empty Columns array
                // skips this whole block, and otherwise QueryContext.Columns is narrowed to nodes
                // whose Name appears in Columns.
                if (((Columns != null) 
                            && (0 < Columns.Length))) {
                    FileNode[] allcolumns = QueryContext.Columns;
                    if ((predicate == null)) {
                        predicate = new System.Func<FileNode, bool>(IsRequestedColumn);
                    }
                    enumerable = System.Linq.Enumerable.Where<FileNode>(allcolumns, predicate);
                    _currentprops = QueryContext.CurrentColumns;
                    // Where is deferred, so IsRequestedColumn runs while this loop walks the
                    // filtered nodes.
                    foreach (FileNode prop in enumerable) {
                        // A node flagged SkipAppend, on itself or on its ColumnSource, adds no
                        // ordering.
                        if ((prop.SkipAppend 
                                    || ((prop.ColumnSource != null) 
                                    && prop.ColumnSource.SkipAppend))) {
                            continue;
                        }
                        // A linear, exact-match search by Name through the current columns. A
                        // column that is already shown is not appended again, so it cannot add a
                        // second key. For example, with Columns {"A","B"} and CurrentColumns
                        // holding only A, only B's rule is appended.
                        _isfound = false;
                        for (int i = 0; (i < _currentprops.Length); i = (i + 1)) {
                            FileNode currentprop = _currentprops[i];
                            if ((currentprop.Name == prop.Name)) {
                                _isfound = true;
                                break;
                            }
                        }
                        if ((_isfound == false)) {
                            // Appended rules follow the query's overall direction, and appendmode
                            // is not read afterwards. On failure the partly built sequence is
                            // dropped and null is returned.
                            prop.Rule.Append<ItemType>(ref enumerable2, new System.Nullable<bool>(QueryContext.IsAscending), out appendmode, out _issuccess);
                            if ((_issuccess == false)) {
                                return null;
                            }
                        }
                    }
                }
                // Clears all three filter outputs, so the branches below start from having no
                // condition.
                condition = null;
                state.Predicate = null;
                _condition = null;
                // The built predicate has to use the same parameter as the stored where
                // expression; otherwise their two bodies could not be joined with AndAlso under
                // one lambda. Without a stored expression, a parameter named d is created once and
                // kept in the parameter field for later calls.
                if ((whereExpression != null)) {
                    _parm = whereExpression.Parameters[0];
                }
                else {
                    if ((parameter == null)) {
                        parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    _parm = parameter;
                }
                // BuildPredicate returns the record and column filter in two forms: an expression
                // for queryables, and a delegate written straight into state.Predicate for
                // in-memory sequences. A null condition means no built filter.
                this.BuildPredicate(record, Columns, _parm, out condition, out state.Predicate, out _issuccess);
                if ((_issuccess == false)) {
                    return null;
                }
                bool ifStmtResult1 = (whereExpression != null);
                // With a stored where expression the filters are ANDed. The expression bodies
                // share _parm. The delegate form goes through MatchesPredicate, and because &&
                // short-circuits, whereFunc runs only for items the built predicate accepts.
                if (ifStmtResult1) {
                    if (condition != null) {
                        System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(condition.Body, whereExpression.Body);
                        System.Linq.Expressions.ParameterExpression[] bodyparms = new System.Linq.Expressions.ParameterExpression[1];
                        bodyparms[0] = _parm;
                        // Wrapping the joined body in a new lambda over _parm keeps a single
                        // parameter that both halves refer to.
                        condition = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, bodyparms);
                        _condition = new System.Func<ItemType, bool>(state.MatchesPredicate);
                    }
                    else {
                        // With no built condition, the stored where expression and its delegate
                        // are used as they are.
                        condition = whereExpression;
                        state.Predicate = whereFunc;
                    }
                }
                // Filtering happens only when an expression condition exists. The type of the
                // current sequence decides whether the expression or a delegate is applied.
                bool ifStmtResult = (condition != null);
                    
                if (ifStmtResult) {
                    if ((enumerable2 is System.Linq.IQueryable<ItemType>)) {
                        // Queryable.Where receives the expression, so the provider can translate
                        // it together with the ordering.
                        enumerable2 = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(enumerable2), condition);
                    }
                    else {
                        // The combined delegate is used when one was made. Otherwise
                        // state.Predicate holds either BuildPredicate's delegate or whereFunc.
                        enumerable2 = System.Linq.Enumerable.Where(enumerable2, _condition != null ? _condition : state.Predicate);
                    }
                }
                // Nothing has been enumerated yet. Ordering and filtering run when the caller
                // iterates, and the delegates and FilterState are read at that point.
                return enumerable2;
            }
            
            /// <summary>
            /// Static and filled lazily by LoadSource, one pair per closed ItemType. Both are used
            /// only for non-queryable sources.
            /// </summary>
            private static System.Func<ItemType, string> AscendingKeySelector;
            private static System.Func<ItemType, string> DescendingKeySelector;

            /// <summary>
            /// Both selectors return the item's Label; the caller applies the direction.
            /// </summary>
            private static string SelectFileIdAscending(ItemType d) {
                string result = d.Label;
                return result;
            }
            
            private static string SelectFileIdDescending(ItemType d) {
                string result = d.Label;
                return result;
            }
            
            /// <summary>
            /// Uses Enumerable.Contains with the default string comparer, so names must match
            /// exactly, including case. LoadSource checks that Columns is non-null before this
            /// runs.
            /// </summary>
            private bool IsRequestedColumn(FileNode d) {
                return Columns.Contains<string>(d.Name);
            }
            
            /// <summary>
            /// Holds what MatchesPredicate needs after it is handed out as a Func. Predicate is set
            /// through out by BuildPredicate, or replaced by whereFunc.
            /// </summary>
            internal sealed class FilterState {
                public System.Func<ItemType, bool> Predicate;
                public AudioStreamViewModel.ColumnQuery<ItemType> Owner;
                
                /// <summary>
                /// Both delegates are invoked, in this order, for each item that reaches this
                /// method during enumeration.
                /// </summary>
                public bool MatchesPredicate(ItemType d) {
                    return Predicate.Invoke(d) && Owner.whereFunc.Invoke(d);
                }
            }
        }
        
        /// <summary>
        /// Sort rule for the Label key. It reports the name FileID and the property Label, has no
        /// Next, and adds OrderBy or ThenBy through whichever LINQ API fits the sequence.
        /// </summary>
        public class DefaultRule<ItemType> : AppendResult {
            
            public DefaultRule() {
            }
            
            /// <summary>
            /// The three-flag form leaves IsRequired unassigned here.
            /// </summary>
            public DefaultRule(bool _isfileattribute, bool _isset, bool _isnegated) {
                this.IsFileAttribute = _isfileattribute;
                this.IsSet = _isset;
                this.IsNegated = _isnegated;
            }
            
            public DefaultRule(bool _isfileattribute, bool _isset, bool _isrequired, bool _isnegated) {
                this.IsFileAttribute = _isfileattribute;
                this.IsSet = _isset;
                this.IsRequired = _isrequired;
                this.IsNegated = _isnegated;
            }
            
            /// <summary>
            /// Returns a rule with default flags; this instance's flags are not copied.
            /// </summary>
            public override AppendResult CreateNew() {
                return new AudioStreamViewModel.DefaultRule<ItemType>();
            }
            
            /// <summary>
            /// The rule is identified as FileID, while the member it actually sorts on is Label.
            /// </summary>
            public override string Name {
                get {
                    return "FileID";
                }
            }
            
            public override string Property {
                get {
                    return "Label";
                }
            }
            
            /// <summary>
            /// There is no successor. The getter returns null, and any assigned value is discarded.
            /// </summary>
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            
            /// <summary>
            /// Appends this rule's ordering in its default direction, then passes the sequence to
            /// NextRule, so a chain of rules becomes OrderBy followed by ThenBy calls. Append
            /// returns this as its result, so m.NextRule is this rule's own NextRule. Recursion
            /// stops at a rule with no NextRule, or at the first failure.
            /// </summary>
            public override void ApplyNestedSort<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool _issuccess) {
                AppendResult m;
                this.Append(ref Enum, out m, out _issuccess);
                if (((m.NextRule != null) 
                            && (_issuccess == true))) {
                    m.NextRule.ApplyNestedSort(ref Enum, out _issuccess);
                }
            }
            
            /// <summary>
            /// A null direction makes the full overload fall back to DefaultAscending.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult _result, out bool _issuccess) {
                this.Append(ref Enum, default(Nullable<bool>), out _result, out _issuccess);
            }
            
            /// <summary>
            /// Always reports success and returns itself. For example, isascorder null with
            /// DefaultAscending true sorts ascending, while isascorder false sorts descending
            /// whatever the default is.
            /// </summary>
            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, Nullable<bool> isascorder, out AppendResult _result, out bool _issuccess) {
                _issuccess = true;
                _result = this;
                bool _isascorder = isascorder.HasValue ? isascorder.Value : this.DefaultAscending;
                System.Linq.Expressions.Expression<System.Func<TElement, string>> lambda;
                System.Linq.Expressions.ParameterExpression p6;
                // A parameter cached in SortContext by the explicit-parameter overload is reused,
                // so keys built across rules share one parameter. Otherwise a new parameter of
                // type ItemType named d is made.
                if (SortContext.CachedParameter==null) { p6 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); } else { p6 = SortContext.CachedParameter; }
                System.Linq.Expressions.MemberExpression func;
                System.Linq.Expressions.ParameterExpression[] lambdaparms = new System.Linq.Expressions.ParameterExpression[1];
                lambdaparms[0] = p6;
                // The key reads Label either from the parameter or from a cached member source,
                // and is bound to that parameter. The as cast gives a lambda only when the
                // parameter's type is exactly TElement, so TElement must be ItemType or the cached
                // parameter's type.
                if (SortContext.CachedMemberSource==null) { func = System.Linq.Expressions.Expression.PropertyOrField(p6, "Label"); } else { func = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "Label"); } lambda = System.Linq.Expressions.Expression.Lambda(func, lambdaparms) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                // The compiled delegate serves the in-memory branches; the queryable branches pass
                // the expression itself.
                System.Func<TElement, string> selector = lambda.Compile();
                // ThenBy is used only when the queryable's expression is itself an ordering call,
                // whose type is IOrderedQueryable. A queryable that merely implements the ordered
                // interface over a plain expression gets OrderBy, because ThenBy needs an existing
                // ordering to extend. For example, after LoadSource's OrderBy(d => d.Label), this
                // adds ThenBy(d => d.Label).
                if ((Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))) {
                    if (_isascorder){
                        Enum = System.Linq.Queryable.ThenBy(((System.Linq.IOrderedQueryable<TElement>)(Enum)), lambda);
                    } else {
                        Enum = System.Linq.Queryable.ThenByDescending(((System.Linq.IOrderedQueryable<TElement>)(Enum)), lambda);
                    }
                }
                else {
                    // Unordered queryable: a new ordering is started, built from the expression.
                    if ((Enum is System.Linq.IQueryable<TElement>)) {
                        if (_isascorder){
                            Enum = System.Linq.Queryable.OrderBy(((System.Linq.IQueryable<TElement>)(Enum)), lambda);
                        } else {
                            Enum = System.Linq.Queryable.OrderByDescending(((System.Linq.IQueryable<TElement>)(Enum)), lambda);
                        }
                    }
                    else {
                        // In memory, an existing IOrderedEnumerable is extended; anything else
                        // starts a new ordering. An ordered sequence wrapped by another operator,
                        // such as Where, no longer has the interface and gets OrderBy.
                        if ((Enum is System.Linq.IOrderedEnumerable<TElement>)) {
                            if (_isascorder){
                                Enum = System.Linq.Enumerable.ThenBy(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), selector);
                            } else {
                                Enum = System.Linq.Enumerable.ThenByDescending(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), selector);
                            }
                        }
                        else {
                            if (_isascorder){
                                Enum = System.Linq.Enumerable.OrderBy(Enum, selector);
                            } else {
                                Enum = System.Linq.Enumerable.OrderByDescending(Enum, selector);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Same dispatch as the overload above, except the caller supplies the parameter and
            /// the expression whose Label is read. For example, if memberSource is a member reached
            /// from parameterExpr, the key becomes that member's Label.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, Nullable<bool> isascorder, out AppendResult _result, out bool _issuccess) {
                _issuccess = true;
                _result = this;
                bool _isascorder = isascorder.HasValue ? isascorder.Value : this.DefaultAscending;
                // Stored so that later Append calls without a parameter reuse this one.
                // CachedMemberSource is left unchanged.
                SortContext.CachedParameter = parameterExpr;
                System.Linq.Expressions.Expression<System.Func<TElement, string>> lambda = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "Label"), new System.Linq.Expressions.ParameterExpression[] {
                                parameterExpr}) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                // Compiled even when a queryable branch uses only the expression.
                System.Func<TElement, string> selector = lambda.Compile();
                // Same ordering rule as the other overload: ThenBy only after a real ordering
                // call, OrderBy otherwise.
                if ((Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))) {
                    if (_isascorder){
                        Enum = System.Linq.Queryable.ThenBy(((System.Linq.IOrderedQueryable<TElement>)(Enum)), lambda);
                    } else {
                        Enum = System.Linq.Queryable.ThenByDescending(((System.Linq.IOrderedQueryable<TElement>)(Enum)), lambda);
                    }
                }
                else {
                    if ((Enum is System.Linq.IQueryable<TElement>)) {
                        if (_isascorder){
                            Enum = System.Linq.Queryable.OrderBy(((System.Linq.IQueryable<TElement>)(Enum)), lambda);
                        } else {
                            Enum = System.Linq.Queryable.OrderByDescending(((System.Linq.IQueryable<TElement>)(Enum)), lambda);
                        }
                    }
                    else {
                        if ((Enum is System.Linq.IOrderedEnumerable<TElement>)) {
                            if (_isascorder){
                                Enum = System.Linq.Enumerable.ThenBy(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), selector);
                            } else {
                                Enum = System.Linq.Enumerable.ThenByDescending(((System.Linq.IOrderedEnumerable<TElement>)(Enum)), selector);
                            }
                        }
                        else {
                            if (_isascorder){
                                Enum = System.Linq.Enumerable.OrderBy(Enum, selector);
                            } else {
                                Enum = System.Linq.Enumerable.OrderByDescending(Enum, selector);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Fills Items with a new instance of each sibling rule, none of them a DefaultRule,
            /// each built with fixed flags. All four blocks test FileSystemSyncView.IsInitialized,
            /// and each block is skipped when that flag reads false.
            /// </summary>
            protected override void BuildChildren() {
                System.Collections.Generic.List<AppendResult> listproperties = new System.Collections.Generic.List<AppendResult>(new AppendResult[0]);
                bool ifStmtResult2 = FileSystemSyncView.IsInitialized;
                if (ifStmtResult2) {
                    // Constructor arguments are, in order, the file-attribute, set, required and
                    // negated flags.
                    listproperties.AddRange(new AppendResult[] {
                                        new AudioStreamViewModel.FileDateSortGroup<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.EditMenuItem<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.FileTypeSortGroup<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.FileNameSortGroup<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.CompressedRule<ItemType>(true, true, false, true),
                                        new AudioStreamViewModel.EncryptedRule<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.ExecutableRule<ItemType>(true, false, false, false),
                                        new AudioStreamViewModel.FileAccessedSortRule<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.FileOwnerSortRule<ItemType>(true, false, false, true)});
                }
                // Read again for each block, so a block is added only if the flag is set at that
                // moment.
                bool ifStmtResult1 = FileSystemSyncView.IsInitialized;
                if (ifStmtResult1) {
                    listproperties.AddRange(new AppendResult[] {
                                        new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
                                        new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
                                        new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false)});
                }
                bool ifStmtResult = FileSystemSyncView.IsInitialized;
                if (ifStmtResult) {
                    // The largest block; several of its rules are built with the file-attribute
                    // flag false.
                    listproperties.AddRange(new AppendResult[] {
                                        new AudioStreamViewModel.FileHashSortRule<ItemType>(false, false, false, true),
                                        new AudioStreamViewModel.FileRules<ItemType>(false, false, false, true),
                                        new AudioStreamViewModel.ArchiveRules<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.FileSecuritySortRule<ItemType>(true, true, true, false),
                                        new AudioStreamViewModel.FileLocationSortRule<ItemType>(true, false, false, false),
                                        new AudioStreamViewModel.ExtendedShellLayout<ItemType>(true, true, false, true),
                                        new AudioStreamViewModel.FileCompressionSortRule<ItemType>(false, false, true, false),
                                        new AudioStreamViewModel.AccessColumn<ItemType>(false, false, true, false),
                                        new AudioStreamViewModel.AboutMenuItem<ItemType>(false, false, false, false),
                                        new AudioStreamViewModel.DetailShellLayout<ItemType>(true, true, true, false),
                                        new AudioStreamViewModel.CompactDetailShellLayout<ItemType>(true, true, true, false),
                                        new AudioStreamViewModel.AccountMenuItem<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.FileRatingSortRule<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.FileCommentSortRule<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.CompactColumnSet<ItemType>(true, true, false, true)});
                }
                bool ifStmtResult3 = FileSystemSyncView.IsInitialized;
                if (ifStmtResult3) {
                    // ExitMenuItem is built with the three-flag constructor, which takes no
                    // required flag.
                    listproperties.AddRange(new AppendResult[] {
                                        new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false)});
                }
                // Unless this rule disables default sorting, every child has its
                // DisableDefaultSort cleared, and the first GroupMarker among the column source's
                // columns, if any, is added at the end. The break limits this to one marker. When
                // this rule does disable it, the children are left as constructed and no marker is
                // added.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult prop in listproperties) {
                        prop.DisableDefaultSort = false;
                    }
                    if ((ColumnSource != null)) {
                        // Only the column source's own Columns are searched; a null ColumnSource
                        // adds nothing.
                        foreach (AppendResult subprop in ColumnSource.Columns) {
                            if ((subprop is GroupMarker)) {
                                listproperties.Add(subprop);
                                break;
                            }
                        }
                    }
                }
                // ToArray takes a snapshot, so later list changes would not reach Items.
                this.Items = listproperties.ToArray();
            }
        }
        
        /// <summary>
        /// Sort group whose BuildCriteria puts a DefaultRule first, then every sibling rule except
        /// FileDateSortGroup. It uses the same flags, DisableDefaultSort handling and GroupMarker
        /// handling as DefaultRule.BuildChildren.
        /// </summary>
        public class FileDateSortGroup<ItemType> : FileListView.TitleCriterion<ItemType> {
            
            public FileDateSortGroup() {
            }
            
            public FileDateSortGroup(bool _isfileattribute, bool _isset, bool _isnegated) : 
                    base(_isfileattribute, _isset, _isnegated) {
            }
            
            public FileDateSortGroup(bool _isfileattribute, bool _isset, bool _isrequired, bool _isnegated) : 
                    base(_isfileattribute, _isset, _isrequired, _isnegated) {
            }
            
            /// <summary>
            /// Returns a fresh instance with default flags; nothing is copied from this one.
            /// </summary>
            public override AppendResult CreateInstance() {
                return new AudioStreamViewModel.FileDateSortGroup<ItemType>();
            }
            
            protected override void BuildCriteria() {
                // DefaultRule is added before any IsInitialized check, so Items always holds at
                // least this Label rule.
                System.Collections.Generic.List<AppendResult> listproperties = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false)});
                bool ifStmtResult2 = FileSystemSyncView.IsInitialized;
                // Same block as in DefaultRule.BuildChildren, except that FileDateSortGroup is
                // left out.
                if (ifStmtResult2) {
                    listproperties.AddRange(new AppendResult[] {
                                        new AudioStreamViewModel.EditMenuItem<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.FileTypeSortGroup<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.FileNameSortGroup<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.CompressedRule<ItemType>(true, true, false, true),
                                        new AudioStreamViewModel.EncryptedRule<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.ExecutableRule<ItemType>(true, false, false, false),
                                        new AudioStreamViewModel.FileAccessedSortRule<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.FileOwnerSortRule<ItemType>(true, false, false, true)});
                }
                bool ifStmtResult1 = FileSystemSyncView.IsInitialized;
                if (ifStmtResult1) {
                    listproperties.AddRange(new AppendResult[] {
                                        new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
                                        new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
                                        new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false)});
                }
                bool ifStmtResult = FileSystemSyncView.IsInitialized;
                if (ifStmtResult) {
                    listproperties.AddRange(new AppendResult[] {
                                        new AudioStreamViewModel.FileHashSortRule<ItemType>(false, false, false, true),
                                        new AudioStreamViewModel.FileRules<ItemType>(false, false, false, true),
                                        new AudioStreamViewModel.ArchiveRules<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.FileSecuritySortRule<ItemType>(true, true, true, false),
                                        new AudioStreamViewModel.FileLocationSortRule<ItemType>(true, false, false, false),
                                        new AudioStreamViewModel.ExtendedShellLayout<ItemType>(true, true, false, true),
                                        new AudioStreamViewModel.FileCompressionSortRule<ItemType>(false, false, true, false),
                                        new AudioStreamViewModel.AccessColumn<ItemType>(false, false, true, false),
                                        new AudioStreamViewModel.AboutMenuItem<ItemType>(false, false, false, false),
                                        new AudioStreamViewModel.DetailShellLayout<ItemType>(true, true, true, false),
                                        new AudioStreamViewModel.CompactDetailShellLayout<ItemType>(true, true, true, false),
                                        new AudioStreamViewModel.AccountMenuItem<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.FileRatingSortRule<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.FileCommentSortRule<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.CompactColumnSet<ItemType>(true, true, false, true)});
                }
                bool ifStmtResult3 = FileSystemSyncView.IsInitialized;
                if (ifStmtResult3) {
                    listproperties.AddRange(new AppendResult[] {
                                        new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false)});
                }
                // Clears the children's DisableDefaultSort and adds at most one GroupMarker, as in
                // DefaultRule.BuildChildren.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult prop in listproperties) {
                        prop.DisableDefaultSort = false;
                    }
                    if ((ColumnSource != null)) {
                        foreach (AppendResult subprop in ColumnSource.Columns) {
                            if ((subprop is GroupMarker)) {
                                listproperties.Add(subprop);
                                break;
                            }
                        }
                    }
                }
                this.Items = listproperties.ToArray();
            }
        }
        
        /// <summary>
        /// Same pattern as FileDateSortGroup under AlbumCriterion, with its children built by
        /// BuildItems.
        /// </summary>
        public class EditMenuItem<ItemType> : FileListView.AlbumCriterion<ItemType> {
            
            public EditMenuItem() {
            }
            
            public EditMenuItem(bool _isfileattribute, bool _isset, bool _isnegated) : 
                    base(_isfileattribute, _isset, _isnegated) {
            }
            
            public EditMenuItem(bool _isfileattribute, bool _isset, bool _isrequired, bool _isnegated) : 
                    base(_isfileattribute, _isset, _isrequired, _isnegated) {
            }
            
            public override AppendResult CreateInstance() {
                return new AudioStreamViewModel.EditMenuItem<ItemType>();
            }
            
            protected override void BuildItems() {
                // Starts with a DefaultRule, then the siblings without EditMenuItem itself.
                System.Collections.Generic.List<AppendResult> listproperties = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false)});
                bool ifStmtResult2 = FileSystemSyncView.IsInitialized;
                if (ifStmtResult2) {
                    listproperties.AddRange(new AppendResult[] {
                                        new AudioStreamViewModel.FileDateSortGroup<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.FileTypeSortGroup<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.FileNameSortGroup<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.CompressedRule<ItemType>(true, true, false, true),
                                        new AudioStreamViewModel.EncryptedRule<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.ExecutableRule<ItemType>(true, false, false, false),
                                        new AudioStreamViewModel.FileAccessedSortRule<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.FileOwnerSortRule<ItemType>(true, false, false, true)});
                }
                bool ifStmtResult1 = FileSystemSyncView.IsInitialized;
                if (ifStmtResult1) {
                    listproperties.AddRange(new AppendResult[] {
                                        new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
                                        new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
                                        new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false)});
                }
                bool ifStmtResult = FileSystemSyncView.IsInitialized;
                if (ifStmtResult) {
                    listproperties.AddRange(new AppendResult[] {
                                        new AudioStreamViewModel.FileHashSortRule<ItemType>(false, false, false, true),
                                        new AudioStreamViewModel.FileRules<ItemType>(false, false, false, true),
                                        new AudioStreamViewModel.ArchiveRules<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.FileSecuritySortRule<ItemType>(true, true, true, false),
                                        new AudioStreamViewModel.FileLocationSortRule<ItemType>(true, false, false, false),
                                        new AudioStreamViewModel.ExtendedShellLayout<ItemType>(true, true, false, true),
                                        new AudioStreamViewModel.FileCompressionSortRule<ItemType>(false, false, true, false),
                                        new AudioStreamViewModel.AccessColumn<ItemType>(false, false, true, false),
                                        new AudioStreamViewModel.AboutMenuItem<ItemType>(false, false, false, false),
                                        new AudioStreamViewModel.DetailShellLayout<ItemType>(true, true, true, false),
                                        new AudioStreamViewModel.CompactDetailShellLayout<ItemType>(true, true, true, false),
                                        new AudioStreamViewModel.AccountMenuItem<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.FileRatingSortRule<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.FileCommentSortRule<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.CompactColumnSet<ItemType>(true, true, false, true)});
                }
                bool ifStmtResult3 = FileSystemSyncView.IsInitialized;
                if (ifStmtResult3) {
                    listproperties.AddRange(new AppendResult[] {
                                        new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false)});
                }
                // Same reset and single GroupMarker step as in the other builders.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult prop in listproperties) {
                        prop.DisableDefaultSort = false;
                    }
                    if ((ColumnSource != null)) {
                        foreach (AppendResult subprop in ColumnSource.Columns) {
                            if ((subprop is GroupMarker)) {
                                listproperties.Add(subprop);
                                break;
                            }
                        }
                    }
                }
                this.Items = listproperties.ToArray();
            }
        }
        
        /// <summary>
        /// Same pattern under GenreCriterion. Here the factory is CreateEmpty and the children come
        /// from BuildColumns.
        /// </summary>
        public class FileTypeSortGroup<ItemType> : FileListView.GenreCriterion<ItemType> {
            
            public FileTypeSortGroup() {
            }
            
            public FileTypeSortGroup(bool _isfileattribute, bool _isset, bool _isnegated) : 
                    base(_isfileattribute, _isset, _isnegated) {
            }
            
            public FileTypeSortGroup(bool _isfileattribute, bool _isset, bool _isrequired, bool _isnegated) : 
                    base(_isfileattribute, _isset, _isrequired, _isnegated) {
            }
            
            /// <summary>
            /// Returns a fresh instance with default flags.
            /// </summary>
            public override AppendResult CreateEmpty() {
                return new AudioStreamViewModel.FileTypeSortGroup<ItemType>();
            }
            
            protected override void BuildColumns() {
                // Starts with a DefaultRule, then the siblings without FileTypeSortGroup itself.
                System.Collections.Generic.List<AppendResult> listproperties = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false)});
                bool ifStmtResult2 = FileSystemSyncView.IsInitialized;
                if (ifStmtResult2) {
                    listproperties.AddRange(new AppendResult[] {
                                        new AudioStreamViewModel.FileDateSortGroup<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.EditMenuItem<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.FileNameSortGroup<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.CompressedRule<ItemType>(true, true, false, true),
                                        new AudioStreamViewModel.EncryptedRule<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.ExecutableRule<ItemType>(true, false, false, false),
                                        new AudioStreamViewModel.FileAccessedSortRule<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.FileOwnerSortRule<ItemType>(true, false, false, true)});
                }
                bool ifStmtResult1 = FileSystemSyncView.IsInitialized;
                if (ifStmtResult1) {
                    listproperties.AddRange(new AppendResult[] {
                                        new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
                                        new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
                                        new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false)});
                }
                bool ifStmtResult = FileSystemSyncView.IsInitialized;
                if (ifStmtResult) {
                    listproperties.AddRange(new AppendResult[] {
                                        new AudioStreamViewModel.FileHashSortRule<ItemType>(false, false, false, true),
                                        new AudioStreamViewModel.FileRules<ItemType>(false, false, false, true),
                                        new AudioStreamViewModel.ArchiveRules<ItemType>(true, false, false, true),
                                        new AudioStreamViewModel.FileSecuritySortRule<ItemType>(true, true, true, false),
                                        new AudioStreamViewModel.FileLocationSortRule<ItemType>(true, false, false, false),
                                        new AudioStreamViewModel.ExtendedShellLayout<ItemType>(true, true, false, true),
                                        new AudioStreamViewModel.FileCompressionSortRule<ItemType>(false, false, true, false),
                                        new AudioStreamViewModel.AccessColumn<ItemType>(false, false, true, false),
                                        new AudioStreamViewModel.AboutMenuItem<ItemType>(false, false, false, false),
                                        new AudioStreamViewModel.DetailShellLayout<ItemType>(true, true, true, false),
                                        new AudioStreamViewModel.CompactDetailShellLayout<ItemType>(true, true, true, false),
                                        new AudioStreamViewModel.AccountMenuItem<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.FileRatingSortRule<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.FileCommentSortRule<ItemType>(true, true, false, false),
                                        new AudioStreamViewModel.CompactColumnSet<ItemType>(true, true, false, true)});
                }
                bool ifStmtResult3 = FileSystemSyncView.IsInitialized;
                if (ifStmtResult3) {
                    listproperties.AddRange(new AppendResult[] {
                                        new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false)});
                }
                // Same reset and single GroupMarker step as in the other builders.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult prop in listproperties) {
                        prop.DisableDefaultSort = false;
                    }
                    if ((ColumnSource != null)) {
                        foreach (AppendResult subprop in ColumnSource.Columns) {
                            if ((subprop is GroupMarker)) {
                                listproperties.Add(subprop);
                                break;
                            }
                        }
                    }
                }
                this.Items = listproperties.ToArray();
            }
        }
        
        public partial class FileNameSortGroup<ItemType> : FileListView.AudioAuthorSortColumn<ItemType> {
            
            public FileNameSortGroup() {
            }
            
            /// <summary>
            /// Passes the three flags unchanged to the AudioAuthorSortColumn base.
            /// </summary>
            public FileNameSortGroup(bool _isfileattribute, bool _isset, bool _isnegated) : 
                    base(_isfileattribute, _isset, _isnegated) {
            }
        }
    }
}
