/*
 * Orders sequences of grid items by one string member per step class, named by the member literal
 * each class reads. A step's Append builds a lambda that reads that member from ItemType. It
 * applies the lambda as OrderBy or ThenBy, ascending or descending, and swaps the result into the
 * caller's ref sequence: queryables get the expression tree, in-memory sequences get the compiled
 * delegate. ApplySort adds the step's key, then passes the same sequence to its Successor, so a
 * chain of steps gives one primary key followed by tie-breaking keys. The overload that takes a
 * ParameterExpression stores it in SortContext.CachedParameter, which the plain overload reuses on
 * later calls. BuildSteps in three of the classes fills Items with sibling steps, extends the list
 * when FileSystemSyncView.IsInitialized, and appends the first GroupMarker column when default
 * sorting is on.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    
    
    public partial class AppInfoGrid : global::System.Windows.DependencyObject, IPagedDocument {
        
        #region GenerateDefaultOrderedSubClasses
            public partial class AppVersionSorter<ItemType> : AppendResult {
            #region BackPatch
                  #region SearchHandleEnumerableExtensionMethod
                        /// <summary>
                        /// Adds this step's key to Enum and returns through the out parameters
                        /// instead of a return value. The lambda is typed for ItemType, and the
                        /// as-cast below yields an Expression&lt;Func&lt;T,string&gt;&gt; only when
                        /// T is ItemType and the member is a string, so callers must pass matching
                        /// types.
                        /// </summary>
                        public override void Append<T>( ref System.Collections.Generic.IEnumerable<T> Enum , bool? ascending , out AppendResult result , out bool handled ) {
                            handled = true;
                            // Returning this lets ApplySort-style callers follow this instance's
                            // Successor; handled is set before any work, so a caller sees true
                            // even if a later line throws.
                            result = this;

	                        // An explicit direction wins over the default: passing false sorts
	                        // descending even when DefaultAscending is true, and passing null
	                        // leaves the choice to DefaultAscending.
	                        bool isAscending = ascending != null ? (bool)ascending : DefaultAscending;
                            // Reusing the cached ParameterExpression keeps this lambda bound to
                            // the same parameter object as expressions built by the parameter
                            // overload; without a cached one, a fresh parameter of type ItemType
                            // named "d" is made.
                            var p = ( SortContext.CachedParameter == null )? global::System.Linq.Expressions.Expression.Parameter( typeof( ItemType ) , "d" ) : SortContext.CachedParameter;
                            // The member is read from SortContext.CachedMemberSource when one is
                            // set, otherwise straight from the parameter; the lambda's only
                            // parameter is p in both cases.
                            var x = global::System.Linq.Expressions.Expression.Lambda( global::System.Linq.Expressions.Expression.PropertyOrField( (SortContext.CachedMemberSource == null)? p : SortContext.CachedMemberSource, "__1507389540" ) , p ) as global::System.Linq.Expressions.Expression<global::System.Func<T , string>>;
                            // The compiled delegate serves the two in-memory branches, while the
                            // expression x is kept for the queryable branches so a LINQ provider
                            // can translate the key rather than run .NET code.
                            var d = x.Compile();
                            
                            // Implementing IOrderedQueryable<T> is not enough to chain with
                            // ThenBy, because some sources implement it before any ordering call.
                            // Only a query whose Expression.Type is IOrderedQueryable<T>, as
                            // Queryable.OrderBy produces, has a primary key to extend. Queryable
                            // tests come before enumerable tests so that a source implementing
                            // both keeps the expression path.
                            if( Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>) ) {
                                // Example: a query already ordered by a title member becomes title
                                // ascending, then this member ascending; descending reverses only
                                // this key, not the earlier one.
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IOrderedQueryable<T> ).ThenBy( x );
                                else
                                    Enum = ( Enum as System.Linq.IOrderedQueryable<T> ).ThenByDescending( x );
                            }
                            else if( Enum is System.Linq.IQueryable<T> ) {
                                // Reached by an unordered queryable; OrderBy makes this member the
                                // primary key and returns an IOrderedQueryable that a following
                                // step will extend with ThenBy.
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IQueryable<T> ).OrderBy( x );
                                else
                                    Enum = ( Enum as System.Linq.IQueryable<T> ).OrderByDescending( x );
                            }
                            else if( Enum is System.Linq.IOrderedEnumerable<T> ) {
                                // An in-memory sequence already ordered by an earlier step keeps
                                // that order, and this key only breaks ties: rows
                                // (K=B,V=2),(K=A,V=9),(K=A,V=1) ordered by K then ThenBy V
                                // ascending give (A,1),(A,9),(B,2).
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IOrderedEnumerable<T> ).ThenBy( d );
                                else
                                    Enum = ( Enum as System.Linq.IOrderedEnumerable<T> ).ThenByDescending( d );
                            }
                            else {			
                                // Plain sequences start a new ordering here. Enumerable.OrderBy is
                                // deferred and stable, and with the default string comparer null
                                // keys sort before any text when ascending. A null Enum fails
                                // every type test above and reaches this call, which throws
                                // ArgumentNullException.
                                if (isAscending)
                                    Enum = Enum.OrderBy( d );
                                else
                                    Enum = Enum.OrderByDescending( d );
                            }      
                        }
                  #endregion SearchHandleEnumerableExtensionMethod
                    #region GenerateXCtor
                        /// <summary>
                        /// Variant used when the caller supplies the lambda parameter and the
                        /// expression to read the member from, for example a nested member of
                        /// parameterExpr. memberSource must expose the member and be built over
                        /// parameterExpr, whose type must be T for the cast to succeed.
                        /// </summary>
                        public override void Append<T>( global::System.Linq.Expressions.ParameterExpression parameterExpr , global::System.Linq.Expressions.Expression memberSource , ref System.Collections.Generic.IEnumerable<T> Enum , bool? ascending , out AppendResult result , out bool handled ) {
                            handled = true;
                            result = this;

                            bool isAscending = ascending != null ? (bool)ascending : DefaultAscending;
                            // Side effect that outlives the call: later plain Append calls pick up
                            // this parameter through SortContext.CachedParameter.
                            // CachedMemberSource is not written here, so they still read from
                            // their own source.
                            SortContext.CachedParameter = parameterExpr;
                            // The body reads from memberSource as given, with no fallback to the
                            // parameter, unlike the plain overload.
                            var x = ( global::System.Linq.Expressions.Expression.Lambda( global::System.Linq.Expressions.Expression.PropertyOrField( memberSource ,"__1507389540" ) , new global::System.Linq.Expressions.ParameterExpression[] { parameterExpr } ) as global::System.Linq.Expressions.Expression<global::System.Func<T , string>> );
                            // Compiled whatever branch runs below, so a mismatched expression
                            // fails here even when Enum is a queryable.
                            var d =  x.Compile() ;
                            
                            // The same four-way dispatch as the plain overload; a change to one
                            // branch order or test needs the same change there to keep both entry
                            // points sorting alike.
                            if( Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>) ) {
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IOrderedQueryable<T> ).ThenBy( x );
                                else
                                    Enum = ( Enum as System.Linq.IOrderedQueryable<T> ).ThenByDescending( x );
                            }
                            else if( Enum is System.Linq.IQueryable<T> ) {
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IQueryable<T> ).OrderBy( x );
                                else
                                    Enum = ( Enum as System.Linq.IQueryable<T> ).OrderByDescending( x );
                            }
                            else if( Enum is System.Linq.IOrderedEnumerable<T> ) {
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IOrderedEnumerable<T> ).ThenBy( d );
                                else
                                    Enum = ( Enum as System.Linq.IOrderedEnumerable<T> ).ThenByDescending( d );
                            }
                            else {			
                                // Descending on a plain sequence: keys "b","a",null give
                                // "b","a",null, because null is the smallest string for the
                                // default comparer.
                                if (isAscending)
                                    Enum = Enum.OrderBy( d );
                                else
                                    Enum = Enum.OrderByDescending( d );
                            }              
                        }
                    #endregion GenerateXCtor
                #endregion BackPatch
                /// <summary>
                /// Builds the ordered array of sibling step instances in Items. The order of the
                /// literals below is the order of Items, so inserting a step shifts every later
                /// index.
                /// </summary>
                protected override void BuildSteps() {
                    // The base list holds eight sibling classes and leaves AppVersionSorter itself
                    // out. Constructor flags map positionally to IsFileAttribute, IsSet,
                    // IsRequired and IsNegated, so (true,false,false,true) sets IsFileAttribute
                    // and IsNegated only.
                    var steps = new List<AppendResult>( new AppendResult[]{
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.BaseSortRuleA<ItemType>( false , false , false , false ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AppTitleSorter<ItemType>( true , false , false , true ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.BaseSortRuleD<ItemType>( true , false , false , false ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.BaseSortRuleE<ItemType>( true , false , false , false ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.DownloadsItem<ItemType>( true , false , false , true ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AppRuntimeTypeRule<ItemType>( true , false , false , true ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AppRuntimeVersionRule<ItemType>( true , false , false , true ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.SortableColumn<ItemType>( true , false , false , true )
                    } ); 

                    // Fifteen more steps are added only when FileSystemSyncView.IsInitialized is
                    // true; otherwise Items ends up with the eight base steps plus at most one
                    // GroupMarker.
                    if( FileSystemSyncView.IsInitialized ) 
                        steps.AddRange( new AppendResult[]{
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.DetailColumnSet<ItemType>( false , false , false , true ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CreatedColumn<ItemType>( false , false , false , true ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AccessColumn<ItemType>( true , false , false , true ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CompactColumnSet2<ItemType>( true , true , true , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CountColumn<ItemType>( true , false , false , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CompressedFolderItem<ItemType>( true , true , false , true ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CompactMenuBuilder<ItemType>( false , false , true , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.DetailMenuBuilder<ItemType>( false , false , true , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.ExtendedSortRuleI<ItemType>( false , false , false , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.ExtendedSortRuleJ<ItemType>( true , true , true , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.DefaultCatalog<ItemType>( true , true , true , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.ExtendedColumnSet<ItemType>( true , true , false , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CompactColumnSet<ItemType>( true , true , false , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AdminItem<ItemType>( true , true , false , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.ExtendedSortRuleO<ItemType>( true , true , false , true )
                        } );

                    // A second test of the same flag appends ExtendedSortRuleP after the fifteen,
                    // giving 24 steps when initialized. Its three-argument constructor leaves
                    // IsRequired as the base class sets it.
                    if( FileSystemSyncView.IsInitialized ) 
                        steps.AddRange( new AppendResult[]{
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.ExtendedSortRuleP<ItemType>( false , false , false )
                    } ); 
                
                    // When default sorting is disabled on this instance, the steps keep the
                    // DisableDefaultSort values their constructors left and no GroupMarker column
                    // is added.
                    if ( !DisableDefaultSort ) {
                        // Clears the flag on every listed step, including ones whose constructors
                        // might have set it, so the whole list follows this instance's setting.
                        foreach( AppendResult step in steps ) step.DisableDefaultSort = false;

                        // A null ColumnSource skips the scan. The foreach casts each element of
                        // Columns to AppendResult, so an element of another type throws
                        // InvalidCastException.
                        if ( ColumnSource != null ) 
                            foreach( AppendResult column in ColumnSource.Columns ) 
                                if( column is GroupMarker ){
                                    // The GroupMarker is appended after all fixed steps, so it is
                                    // the last entry in Items.
                                    steps.Add( column );
                                    // Stops at the first match; further GroupMarker columns are
                                    // never added.
                                    break;
                                }
                    }

                    // ToArray snapshots the list, so Items is a new array on each BuildSteps call
                    // and does not follow later changes to steps.
                    Items = steps.ToArray();
                            
                } // BuildSteps
            } // class AppVersionSorter
            /////////////////////////////////////////////////////////////////////
            public class BaseSortRuleD<ItemType> : AppendResult {
                /// <summary>
                /// Used by CreateNew; leaves every flag as the base class initializes it.
                /// </summary>
                public BaseSortRuleD() { }
                /// <summary>
                /// Three-flag form that does not touch IsRequired.
                /// </summary>
                public BaseSortRuleD( bool isFileAttribute , bool isSet , bool isNegated ) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
                /// <summary>
                /// Four-flag form used by the BuildSteps lists; arguments are positional, so
                /// swapping two literals there silently changes the flags.
                /// </summary>
                public BaseSortRuleD( bool isFileAttribute , bool isSet , bool isRequired , bool isNegated ) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }

                /// <summary>
                /// Returns a new, unconfigured instance of the same closed generic type; flags,
                /// Successor and DefaultAscending are not copied from this one.
                /// </summary>
                public override AppendResult CreateNew() {
                    return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.BaseSortRuleD<ItemType>();
                }                              

                /// <summary>
                /// Name and Property differ: Name is a display label, while Property is the member
                /// name that both Append overloads read.
                /// </summary>
                public override string Name { get { return "AppCopyright"; } }
                /// <summary>
                /// Must equal the member literal used in both Append overloads of this class;
                /// changing one without the others makes the two disagree.
                /// </summary>
                public override string Property { get { return "__285682996"; } }
                
                /// <summary>
                /// Next always reads null and ignores writes, so chaining between these steps runs
                /// through Successor, not Next.
                /// </summary>
                public override AppendResult Next { get { return null; } set { } }

            #region BackPatch
                  #region SearchHandleEnumerableExtensionMethod
                        /// <summary>
                        /// Applies the whole chain starting here: this step adds its key, then the
                        /// Successor adds its own, and so on. For steps A→B→C on a list, the result
                        /// is OrderBy(A).ThenBy(B).ThenBy(C) with each step's default direction.
                        /// </summary>
                        public override void ApplySort<T>( ref System.Collections.Generic.IEnumerable<T> Enum , out bool handled ) {
                            AppendResult result;
                            // Goes through the two-argument overload, which passes a null
                            // direction, so each step in the chain uses its own DefaultAscending.
                            Append( ref Enum , out result , out handled );
                            // Recursion ends at a step with no Successor or when handled comes
                            // back false. The successor's call overwrites handled, so the caller
                            // sees the value from the last step that ran.
                            if( !( result.Successor == null ) && handled )
                                result.Successor.ApplySort( ref Enum , out handled );						
                        }

                        /// <summary>
                        /// Null direction means DefaultAscending decides in the overload below.
                        /// </summary>
                        public override void Append<T>( ref System.Collections.Generic.IEnumerable<T> Enum ,  out AppendResult result , out bool handled ) { Append( ref Enum , default(bool?) , out result , out handled ); }
                        
                        /// <summary>
                        /// Same algorithm as in AppVersionSorter; only the member literal differs,
                        /// so the two must be edited together.
                        /// </summary>
                        public override void Append<T>( ref System.Collections.Generic.IEnumerable<T> Enum , bool? ascending , out AppendResult result , out bool handled ) {
                            handled = true;
                            result = this;

	                        bool isAscending = ascending != null ? (bool)ascending : DefaultAscending;
                            // With no cached parameter, each call makes its own parameter, so
                            // lambdas from separate calls do not share one ParameterExpression.
                            var p = ( SortContext.CachedParameter == null )? global::System.Linq.Expressions.Expression.Parameter( typeof( ItemType ) , "d" ) : SortContext.CachedParameter;
                            // The key is the member named by Property above, read from
                            // CachedMemberSource when that is set.
                            var x = global::System.Linq.Expressions.Expression.Lambda( global::System.Linq.Expressions.Expression.PropertyOrField( (SortContext.CachedMemberSource == null)? p : SortContext.CachedMemberSource, "__285682996" ) , p ) as global::System.Linq.Expressions.Expression<global::System.Func<T , string>>;
                            // Compilation runs on every call; nothing here caches the delegate
                            // between calls.
                            var d = x.Compile();

                            // Example: a context query already passed through OrderBy on another
                            // member gets ThenBy on this one, and the provider sees one ordering
                            // with two keys.
                            if( Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>) ) {
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IOrderedQueryable<T> ).ThenBy( x );
                                else
                                    Enum = ( Enum as System.Linq.IOrderedQueryable<T> ).ThenByDescending( x );
                            }
                            else if( Enum is System.Linq.IQueryable<T> ) {
                                // An untouched queryable gets this member as its primary key.
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IQueryable<T> ).OrderBy( x );
                                else
                                    Enum = ( Enum as System.Linq.IQueryable<T> ).OrderByDescending( x );
                            }
                            else if( Enum is System.Linq.IOrderedEnumerable<T> ) {
                                // Secondary key over an in-memory order that an earlier step made.
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IOrderedEnumerable<T> ).ThenBy( d );
                                else
                                    Enum = ( Enum as System.Linq.IOrderedEnumerable<T> ).ThenByDescending( d );
                            }
                            else {			
                                // No earlier order exists, so this member becomes the primary key
                                // of a new deferred sort; an empty sequence stays empty.
                                if (isAscending)
                                    Enum = Enum.OrderBy( d );
                                else
                                    Enum = Enum.OrderByDescending( d );
                            }      
                        }
                  #endregion SearchHandleEnumerableExtensionMethod
                    #region GenerateXCtor
                        /// <summary>
                        /// Parameter-supplied variant. The caller must have built memberSource over
                        /// parameterExpr, and parameterExpr.Type must be T.
                        /// </summary>
                        public override void Append<T>( global::System.Linq.Expressions.ParameterExpression parameterExpr , global::System.Linq.Expressions.Expression memberSource , ref System.Collections.Generic.IEnumerable<T> Enum , bool? ascending , out AppendResult result , out bool handled ) {
                            handled = true;
                            result = this;

                            bool isAscending = ascending != null ? (bool)ascending : DefaultAscending;
                            // Later plain Append calls reuse this parameter, so expressions built
                            // by different steps in one pass can share it.
                            SortContext.CachedParameter = parameterExpr;
                            // Unlike the plain overload, there is no fallback to the parameter:
                            // memberSource is the only object the member is read from.
                            var x = ( global::System.Linq.Expressions.Expression.Lambda( global::System.Linq.Expressions.Expression.PropertyOrField( memberSource ,"__285682996" ) , new global::System.Linq.Expressions.ParameterExpression[] { parameterExpr } ) as global::System.Linq.Expressions.Expression<global::System.Func<T , string>> );
                            var d =  x.Compile() ;
                            
                            // Dispatch order matters: the queryable checks must precede the
                            // enumerable ones, or a provider-backed source would be sorted in
                            // memory through the delegate.
                            if( Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>) ) {
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IOrderedQueryable<T> ).ThenBy( x );
                                else
                                    Enum = ( Enum as System.Linq.IOrderedQueryable<T> ).ThenByDescending( x );
                            }
                            else if( Enum is System.Linq.IQueryable<T> ) {
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IQueryable<T> ).OrderBy( x );
                                else
                                    Enum = ( Enum as System.Linq.IQueryable<T> ).OrderByDescending( x );
                            }
                            else if( Enum is System.Linq.IOrderedEnumerable<T> ) {
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IOrderedEnumerable<T> ).ThenBy( d );
                                else
                                    Enum = ( Enum as System.Linq.IOrderedEnumerable<T> ).ThenByDescending( d );
                            }
                            else {			
                                if (isAscending)
                                    Enum = Enum.OrderBy( d );
                                else
                                    Enum = Enum.OrderByDescending( d );
                            }              
                        }
                    #endregion GenerateXCtor
                #endregion BackPatch
                /// <summary>
                /// Builds Items for this class; apart from the class itself, the siblings appear in
                /// the same relative order as in AppVersionSorter's list.
                /// </summary>
                protected override void BuildSteps() {
                    // Leaves BaseSortRuleD out and includes AppVersionSorter in third place.
                    var steps = new List<AppendResult>( new AppendResult[]{
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.BaseSortRuleA<ItemType>( false , false , false , false ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AppTitleSorter<ItemType>( true , false , false , true ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AppVersionSorter<ItemType>( true , false , false , true ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.BaseSortRuleE<ItemType>( true , false , false , false ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.DownloadsItem<ItemType>( true , false , false , true ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AppRuntimeTypeRule<ItemType>( true , false , false , true ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AppRuntimeVersionRule<ItemType>( true , false , false , true ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.SortableColumn<ItemType>( true , false , false , true )
                    } ); 

                    // Extra fifteen steps, present only when FileSystemSyncView.IsInitialized is
                    // true.
                    if( FileSystemSyncView.IsInitialized ) 
                        steps.AddRange( new AppendResult[]{
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.DetailColumnSet<ItemType>( false , false , false , true ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CreatedColumn<ItemType>( false , false , false , true ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AccessColumn<ItemType>( true , false , false , true ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CompactColumnSet2<ItemType>( true , true , true , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CountColumn<ItemType>( true , false , false , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CompressedFolderItem<ItemType>( true , true , false , true ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CompactMenuBuilder<ItemType>( false , false , true , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.DetailMenuBuilder<ItemType>( false , false , true , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.ExtendedSortRuleI<ItemType>( false , false , false , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.ExtendedSortRuleJ<ItemType>( true , true , true , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.DefaultCatalog<ItemType>( true , true , true , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.ExtendedColumnSet<ItemType>( true , true , false , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CompactColumnSet<ItemType>( true , true , false , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AdminItem<ItemType>( true , true , false , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.ExtendedSortRuleO<ItemType>( true , true , false , true )
                        } );

                    // Adds ExtendedSortRuleP last under the same flag, for 24 fixed steps in
                    // total.
                    if( FileSystemSyncView.IsInitialized ) 
                        steps.AddRange( new AppendResult[]{
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.ExtendedSortRuleP<ItemType>( false , false , false )
                    } ); 

                    // With defaults enabled, every step is re-enabled and one GroupMarker may be
                    // added; with defaults disabled, neither happens.
                    if ( !DisableDefaultSort ) {
                        foreach( AppendResult step in steps ) step.DisableDefaultSort = false;

                        // The scan needs a ColumnSource; when it is null, Items holds only the
                        // fixed steps.
                        if ( ColumnSource != null ) 
                            foreach( AppendResult column in ColumnSource.Columns ) 
                                if( column is GroupMarker ){
                                    // Only the first GroupMarker found is added, at the end of the
                                    // list.
                                    steps.Add( column );
                                    break;
                                }
                    }

                    // Replaces Items with a fresh array built from the list above.
                    Items = steps.ToArray();
                            
                } // BuildSteps
            } // class BaseSortRuleD
            /////////////////////////////////////////////////////////////////////
            public class BaseSortRuleE<ItemType> : AppendResult {
                /// <summary>
                /// Parameterless form used by CreateNew; no flags are set.
                /// </summary>
                public BaseSortRuleE() { }
                /// <summary>
                /// Leaves IsRequired untouched.
                /// </summary>
                public BaseSortRuleE( bool isFileAttribute , bool isSet , bool isNegated ) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
                /// <summary>
                /// Sets all four flags positionally.
                /// </summary>
                public BaseSortRuleE( bool isFileAttribute , bool isSet , bool isRequired , bool isNegated ) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }

                /// <summary>
                /// Gives a blank instance of the same type; state such as Successor is not carried
                /// over.
                /// </summary>
                public override AppendResult CreateNew() {
                    return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.BaseSortRuleE<ItemType>();
                }                              

                /// <summary>
                /// Label only; sorting uses Property.
                /// </summary>
                public override string Name { get { return "AppDescription"; } }
                /// <summary>
                /// Member name read by both Append overloads of this class; keep the three in step.
                /// </summary>
                public override string Property { get { return "_22386139"; } }
                
                /// <summary>
                /// Reads as null and discards writes; the chain uses Successor.
                /// </summary>
                public override AppendResult Next { get { return null; } set { } }

            #region BackPatch
                  #region SearchHandleEnumerableExtensionMethod
                        /// <summary>
                        /// Adds this step's key, then hands the same ref sequence to the Successor
                        /// until the chain ends or a step reports handled false.
                        /// </summary>
                        public override void ApplySort<T>( ref System.Collections.Generic.IEnumerable<T> Enum , out bool handled ) {
                            AppendResult result;
                            Append( ref Enum , out result , out handled );
                            // result is this, so this tests this step's own Successor; a two-step
                            // chain with this step first yields OrderBy here and ThenBy in the
                            // next step.
                            if( !( result.Successor == null ) && handled )
                                result.Successor.ApplySort( ref Enum , out handled );						
                        }

                        /// <summary>
                        /// Forwards with a null direction so DefaultAscending applies.
                        /// </summary>
                        public override void Append<T>( ref System.Collections.Generic.IEnumerable<T> Enum ,  out AppendResult result , out bool handled ) { Append( ref Enum , default(bool?) , out result , out handled ); }
                        
                        /// <summary>
                        /// Same dispatch as the other step classes, keyed on this class's member.
                        /// </summary>
                        public override void Append<T>( ref System.Collections.Generic.IEnumerable<T> Enum , bool? ascending , out AppendResult result , out bool handled ) {
                            handled = true;
                            result = this;

	                        // Example: ascending null with DefaultAscending false gives a
	                        // descending sort on this member.
	                        bool isAscending = ascending != null ? (bool)ascending : DefaultAscending;
                            // Shares the cached parameter when one was stored by a
                            // parameter-overload call, keeping expression parameters consistent
                            // across steps.
                            var p = ( SortContext.CachedParameter == null )? global::System.Linq.Expressions.Expression.Parameter( typeof( ItemType ) , "d" ) : SortContext.CachedParameter;
                            // The cast succeeds only when T is ItemType and this member is a
                            // string.
                            var x = global::System.Linq.Expressions.Expression.Lambda( global::System.Linq.Expressions.Expression.PropertyOrField( (SortContext.CachedMemberSource == null)? p : SortContext.CachedMemberSource, "_22386139" ) , p ) as global::System.Linq.Expressions.Expression<global::System.Func<T , string>>;
                            var d = x.Compile();

                            // Extends an existing queryable ordering only when the query's
                            // expression type shows OrderBy was already applied.
                            if( Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>) ) {
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IOrderedQueryable<T> ).ThenBy( x );
                                else
                                    Enum = ( Enum as System.Linq.IOrderedQueryable<T> ).ThenByDescending( x );
                            }
                            else if( Enum is System.Linq.IQueryable<T> ) {
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IQueryable<T> ).OrderBy( x );
                                else
                                    Enum = ( Enum as System.Linq.IQueryable<T> ).OrderByDescending( x );
                            }
                            else if( Enum is System.Linq.IOrderedEnumerable<T> ) {
                                // Keeps the in-memory order from earlier steps and sorts only
                                // within ties.
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IOrderedEnumerable<T> ).ThenBy( d );
                                else
                                    Enum = ( Enum as System.Linq.IOrderedEnumerable<T> ).ThenByDescending( d );
                            }
                            else {			
                                // Starts a new in-memory ordering on this member; enumeration is
                                // deferred until the caller iterates Enum.
                                if (isAscending)
                                    Enum = Enum.OrderBy( d );
                                else
                                    Enum = Enum.OrderByDescending( d );
                            }      
                        }
                  #endregion SearchHandleEnumerableExtensionMethod
                    #region GenerateXCtor
                        /// <summary>
                        /// Parameter-supplied form; memberSource must be built over parameterExpr
                        /// and expose the member.
                        /// </summary>
                        public override void Append<T>( global::System.Linq.Expressions.ParameterExpression parameterExpr , global::System.Linq.Expressions.Expression memberSource , ref System.Collections.Generic.IEnumerable<T> Enum , bool? ascending , out AppendResult result , out bool handled ) {
                            handled = true;
                            result = this;

                            bool isAscending = ascending != null ? (bool)ascending : DefaultAscending;
                            // Stored for later plain Append calls; CachedMemberSource is left
                            // unchanged.
                            SortContext.CachedParameter = parameterExpr;
                            // Reads the member from memberSource only.
                            var x = ( global::System.Linq.Expressions.Expression.Lambda( global::System.Linq.Expressions.Expression.PropertyOrField( memberSource ,"_22386139" ) , new global::System.Linq.Expressions.ParameterExpression[] { parameterExpr } ) as global::System.Linq.Expressions.Expression<global::System.Func<T , string>> );
                            var d =  x.Compile() ;
                            
                            // Same four branches as the plain overload; keep them identical when
                            // editing.
                            if( Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>) ) {
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IOrderedQueryable<T> ).ThenBy( x );
                                else
                                    Enum = ( Enum as System.Linq.IOrderedQueryable<T> ).ThenByDescending( x );
                            }
                            else if( Enum is System.Linq.IQueryable<T> ) {
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IQueryable<T> ).OrderBy( x );
                                else
                                    Enum = ( Enum as System.Linq.IQueryable<T> ).OrderByDescending( x );
                            }
                            else if( Enum is System.Linq.IOrderedEnumerable<T> ) {
                                if (isAscending)
                                    Enum = ( Enum as System.Linq.IOrderedEnumerable<T> ).ThenBy( d );
                                else
                                    Enum = ( Enum as System.Linq.IOrderedEnumerable<T> ).ThenByDescending( d );
                            }
                            else {			
                                if (isAscending)
                                    Enum = Enum.OrderBy( d );
                                else
                                    Enum = Enum.OrderByDescending( d );
                            }              
                        }
                    #endregion GenerateXCtor
                #endregion BackPatch
                /// <summary>
                /// Fills Items with this class's siblings in fixed order, then the optional
                /// sync-view steps and GroupMarker.
                /// </summary>
                protected override void BuildSteps() {
                    // Omits BaseSortRuleE and places BaseSortRuleD fourth, after AppVersionSorter.
                    var steps = new List<AppendResult>( new AppendResult[]{
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.BaseSortRuleA<ItemType>( false , false , false , false ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AppTitleSorter<ItemType>( true , false , false , true ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AppVersionSorter<ItemType>( true , false , false , true ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.BaseSortRuleD<ItemType>( true , false , false , false ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.DownloadsItem<ItemType>( true , false , false , true ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AppRuntimeTypeRule<ItemType>( true , false , false , true ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AppRuntimeVersionRule<ItemType>( true , false , false , true ),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.SortableColumn<ItemType>( true , false , false , true )
                    } ); 

                    // Fifteen steps added only while FileSystemSyncView.IsInitialized is true.
                    if( FileSystemSyncView.IsInitialized ) 
                        steps.AddRange( new AppendResult[]{
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.DetailColumnSet<ItemType>( false , false , false , true ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CreatedColumn<ItemType>( false , false , false , true ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AccessColumn<ItemType>( true , false , false , true ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CompactColumnSet2<ItemType>( true , true , true , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CountColumn<ItemType>( true , false , false , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CompressedFolderItem<ItemType>( true , true , false , true ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CompactMenuBuilder<ItemType>( false , false , true , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.DetailMenuBuilder<ItemType>( false , false , true , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.ExtendedSortRuleI<ItemType>( false , false , false , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.ExtendedSortRuleJ<ItemType>( true , true , true , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.DefaultCatalog<ItemType>( true , true , true , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.ExtendedColumnSet<ItemType>( true , true , false , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.CompactColumnSet<ItemType>( true , true , false , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.AdminItem<ItemType>( true , true , false , false ),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.ExtendedSortRuleO<ItemType>( true , true , false , true )
                        } );

                    // ExtendedSortRuleP goes last among the fixed steps under the same condition.
                    if( FileSystemSyncView.IsInitialized ) 
                        steps.AddRange( new AppendResult[]{
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.ExtendedSortRuleP<ItemType>( false , false , false )
                    } ); 

                    // Skipping this block keeps each step's own DisableDefaultSort value and adds
                    // no GroupMarker.
                    if ( !DisableDefaultSort ) {
                        foreach( AppendResult step in steps ) step.DisableDefaultSort = false;

                        if ( ColumnSource != null ) 
                            foreach( AppendResult column in ColumnSource.Columns ) 
                                if( column is GroupMarker ){
                                    // Appends the first GroupMarker column after all fixed steps,
                                    // then stops scanning.
                                    steps.Add( column );
                                    break;
                                }
                    }

                    // Items becomes a new array; earlier arrays are not modified.
                    Items = steps.ToArray();
                            
                } // BuildSteps
            } // class BaseSortRuleE
            /////////////////////////////////////////////////////////////////////
            public partial class DownloadsItem<ItemType> : AppendResult {
                /// <summary>
                /// Used by CreateNew; no flags are set here.
                /// </summary>
                public DownloadsItem() { }
                /// <summary>
                /// Three-flag form; IsRequired keeps its base-class value.
                /// </summary>
                public DownloadsItem( bool isFileAttribute , bool isSet , bool isNegated ) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
                /// <summary>
                /// Four-flag form as used in the BuildSteps lists above.
                /// </summary>
                public DownloadsItem( bool isFileAttribute , bool isSet , bool isRequired , bool isNegated ) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }

                /// <summary>
                /// New instance of the same type without this instance's flags or Successor.
                /// </summary>
                public override AppendResult CreateNew() {
                    return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppInfoGrid.DownloadsItem<ItemType>();
                }                              

                /// <summary>
                /// Display label; the sort key comes from Property.
                /// </summary>
                public override string Name { get { return "AppProducer"; } }
                /// <summary>
                /// Member name that this class's sort key reads.
                /// </summary>
                public override string Property { get { return "__1995697734"; } }
                
                /// <summary>
                /// Always null; writes are ignored, so Successor carries the chain.
                /// </summary>
                public override AppendResult Next { get { return null; } set { } }

            #region BackPatch
                  #region SearchHandleEnumerableExtensionMethod
                        /// <summary>
                        /// Runs this step, then each Successor in turn, on the same ref sequence.
                        /// </summary>
                        public override void ApplySort<T>( ref System.Collections.Generic.IEnumerable<T> Enum , out bool handled ) {
                            AppendResult result;
                            Append( ref Enum , out result , out handled );
                            // Continues only while a Successor exists and the last step reported
                            // handled.
                            if( !( result.Successor == null ) && handled )
                                result.Successor.ApplySort( ref Enum , out handled );						
                        }

                        /// <summary>
                        /// Passes a null direction, so the three-argument Append uses
                        /// DefaultAscending.
                        /// </summary>
                        public override void Append<T>( ref System.Collections.Generic.IEnumerable<T> Enum ,  out AppendResult result , out bool handled ) { Append( ref Enum , default(bool?) , out result , out handled ); }
                  #endregion SearchHandleEnumerableExtensionMethod
                #endregion BackPatch
            } // class DownloadsItem
        #endregion GenerateDefaultOrderedSubClasses     
    }
}
#pragma warning restore 1591
