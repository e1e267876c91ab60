/*
 * Nested query classes of FileListView3 that turn Source into a sorted, paged, column-augmented
 * and filtered sequence of file entries. Each ScopedQueryBy class's ApplyQuery sorts by one
 * nullable boolean property reached through FileEntry13. The sort is ascending when
 * QueryContext._IsOrderByEnabled is set and descending otherwise. Next it applies the context's
 * skip/take and appends force-included columns that match the name filters. Last, it ANDs a
 * dynamically built filter with TreeMain. Queryable sources keep expression trees throughout so
 * the chain stays an IQueryable, while other sources get delegates; a failing stage sets ExecuteOK
 * false and the result becomes null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GarreLix.FileSystem.UI;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;
// file:RecycledFilter.cs
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
   public partial class FileListView3 : DependencyObject, IPagedDocument  {
     #region ScopedQueryByPrimary
     public partial class ScopedQueryByPrimary<ItemType>:QueryBase<ItemType> where ItemType:IFileEntry {
        #region  ApplyQuery
        /// <summary>
        /// Entry is used only to build the dynamic filter near the end. ExecuteOK starts true and
        /// each later stage can turn it false, which makes the method yield null.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<ItemType> ApplyQuery(IFileEntry Entry,out bool ExecuteOK)
        {
            System.Collections.Generic.IEnumerable<ItemType> theResult=null;
            ExecuteOK=true;
            // There is no unsorted path: Source is always ordered, either ascending (flag set) or
            // descending (flag clear), by the _575200213 property.
            if(QueryContext._IsOrderByEnabled)
            {
              // For an IQueryable source the key is built as an expression tree instead of a
              // lambda delegate, so the query provider receives a translatable OrderBy rather than
              // an opaque delegate.
              if(Source is IQueryable<ItemType>) {
                  var p= Expression.Parameter(typeof(ItemType),"d");
                  // The getter get__575200213 is looked up on IFileEntry by reflection with an
                  // empty parameter list, and TypeAs converts the parameter to FileEntry13 before
                  // the property is read.
                  var SelectR = Expression.Property(Expression.TypeAs(p,typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get__575200213",System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public, null, new Type[]{}, null));
                  // The lambda must be typed Func<ItemType, bool?> to match the property's type,
                  // since Expression.Lambda throws when the body type and the delegate's return
                  // type disagree.
                  var keySelector = Expression.Lambda<Func<ItemType,System.Nullable<System.Boolean>>>(SelectR, p);
                   // Non-queryable sources take the next line instead and sort in memory through a
                   // delegate; LINQ to Objects puts null keys before false and false before true.
                   theResult=Queryable.OrderBy(Source as IQueryable<ItemType>,keySelector); }
              else theResult=Enumerable.OrderBy(Source,d=>((IFileEntry)(d as FileEntry13))._575200213);
            }
            else
            {
              // Key construction is identical to the ascending branch; only OrderByDescending
              // differs, so in memory true keys come first and nulls last.
              if(Source is IQueryable<ItemType>) {
                  var p= Expression.Parameter(typeof(ItemType),"d");
                  var SelectR = Expression.Property(Expression.TypeAs(p,typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get__575200213",System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public, null, new Type[]{}, null));
                  var keySelector = Expression.Lambda<Func<ItemType,System.Nullable<System.Boolean>>>(SelectR, p);
                   theResult=Queryable.OrderByDescending(Source as IQueryable<ItemType>,keySelector); }
              else theResult=Enumerable.OrderByDescending(Source,d=>((IFileEntry)(d as FileEntry13))._575200213);
            }
            // Paging runs right after sorting and before columns and filters. _ApplyFTPSkipTake
            // may replace theResult through ref, and a reported failure aborts with null.
            if(QueryContext._FilterSortingSkipTake!=null)
            {
                QueryContext._FilterSortingSkipTake._FTPData._ApplyFTPSkipTake<ItemType>(ref theResult,out ExecuteOK);               
                if(!ExecuteOK) return null;
            }
            // Column appending happens only for a non-empty filter array; a null or empty one goes
            // straight to the filter stage.
            if(FilterNames!=null && FilterNames.Length>0)
                {
                   // Candidates are the force-included columns whose Name appears in FilterNames.
                   var TempL_1026=QueryContext._ForceIncludeColumns.Where(d=>FilterNames.Contains(d.Name));
                   // The columns the context already includes. A candidate whose name is found
                   // here is not appended a second time.
                   var TempL_1028=QueryContext.__IncludeColumns;
                   foreach(var ColumnToken in TempL_1026)
                       {
                           // A column is skipped when it, or its parent if it has one, is marked
                           // always hidden.
                           if(ColumnToken._IsAlwaysHidden || (ColumnToken._Parent!=null && ColumnToken._Parent._IsAlwaysHidden)) continue;
                           // hide becomes true when the candidate's name already appears in
                           // __IncludeColumns, and the inner loop stops at the first match.
                           // Example: filters {"A","B"}, force-include columns A, B, C and
                           // included columns {B}: C is never a candidate, B is found and skipped,
                           // and only A is appended.
                           bool hide=false;
                           foreach(var ColumnToken1 in TempL_1028 )
                           {
                             if(ColumnToken1.Name==ColumnToken.Name)
                               {
                                    hide=true;
                                    break;
                               }
                           }
                           if(!hide)
                           {
                            AppendResult SortInfo;
                            // Each append may rewrite theResult through ref, so columns take
                            // effect in the order of _ForceIncludeColumns. The current sort
                            // direction is passed as a bool?, and the first failing append returns
                            // null at once.
                            ColumnToken._OwnerColumn.Append<ItemType>(ref theResult,new System.Nullable<bool>(QueryContext._IsOrderByEnabled),out SortInfo,out ExecuteOK);
                            if(!ExecuteOK) return null;
                           }
                       }
                }
                // TreeMainBuffer is the expression form of the final filter, and MapThatApplies
                // and DynamiclyGeneratedLifterDelegate are its delegate forms; which one is
                // applied depends on whether theResult is still IQueryable.
                System.Linq.Expressions.Expression<System.Func<ItemType,bool>> TreeMainBuffer=null;               
                System.Func<ItemType, bool> MapThatApplies=null;
                System.Func<ItemType, bool> DynamiclyGeneratedLifterDelegate=null;
                System.Linq.Expressions.ParameterExpression __Parameter__=null;
                // When TreeMain exists, its own parameter is reused so the dynamic filter is built
                // over the same ParameterExpression, because the AndAlso below merges two bodies
                // into one lambda and that only binds if both refer to one parameter object.
                // Otherwise a parameter is created once and kept in _CachedParameter for later
                // calls.
                if(TreeMain!=null) __Parameter__=TreeMain.Parameters[0];
                else {if(_CachedParameter==null)_CachedParameter=Expression.Parameter(typeof(ItemType),"d");__Parameter__=_CachedParameter;}                
                // Builds the dynamic filter from Entry and the name filters. A null TreeMainBuffer
                // coming back is treated below as having no dynamic filter.
                _SafelyApplyDynamicTreeFiler(Entry,FilterNames,__Parameter__,out TreeMainBuffer,out MapThatApplies,out ExecuteOK);
                // Failure here nulls theResult instead of returning early, so the method still
                // ends with null and ExecuteOK false.
                if(!ExecuteOK) theResult=null;
                else
                {
                    if(TreeMain!=null)
                    {
                        if(TreeMainBuffer!=null)
                        {
                            // The dynamic filter is tested first, and AndAlso short-circuits, so
                            // TreeMain's body is never evaluated for rows the dynamic filter
                            // rejects.
                            var StrongTypingExpression=Expression.AndAlso(TreeMainBuffer.Body, TreeMain.Body);
                            TreeMainBuffer=Expression.Lambda<System.Func<ItemType, bool>>(StrongTypingExpression,__Parameter__) ;
                            // The in-memory counterpart keeps the same order and short-circuit,
                            // combining the two delegates.
                            DynamiclyGeneratedLifterDelegate=d=>MapThatApplies(d) && TreeMapMain(d);
                        }
                        else
                        {
                            // With no dynamic filter, TreeMain and TreeMapMain are used alone.
                            // With no TreeMain, the dynamic filter and its delegate from the call
                            // above are used alone.
                            TreeMainBuffer=TreeMain;
                            MapThatApplies=TreeMapMain;
                        }
                    }
                    // If neither filter exists, no Where is added and the sorted, paged sequence
                    // is returned unchanged. Otherwise queryables get the expression, and other
                    // sequences get the combined delegate when one was built, else MapThatApplies.
                    if(TreeMainBuffer!=null)
                    {  
                        if(theResult is IQueryable<ItemType>)theResult=((IQueryable<ItemType>)theResult).Where(TreeMainBuffer);
                        else theResult=theResult.Where(DynamiclyGeneratedLifterDelegate??MapThatApplies);
                    }
                    
                }
        return theResult; }
     #endregion
     }
     #endregion
        #region  ScopedQueryBySecondary
        /// <summary>
        /// Runs the same pipeline as ScopedQueryByPrimary, but sorts by _685334087 and takes its
        /// names from its own NameFilters field.
        /// </summary>
        public class ScopedQueryBySecondary<ItemType>:QueryBase<ItemType> where ItemType:IFileEntry {
        /// <summary>
        /// These names both pick force-included columns and feed the dynamic filter builder. A null
        /// or empty array skips column appending, but the dynamic filter is still requested.
        /// </summary>
        protected string[] NameFilters=null;
        /// <summary>
        /// The array is stored by reference, so later changes to the caller's array are seen by
        /// this query.
        /// </summary>
        public ScopedQueryBySecondary ( string[] NameFilters) {this.NameFilters=NameFilters;}
        /// <summary>
        /// The copy shares the same NameFilters array and ParameterExpr as the original, so
        /// changing that array affects both queries.
        /// </summary>
        public override IQueryCopy Clone() {return new ScopedQueryBySecondary<ItemType>(NameFilters){ParameterExpr=ParameterExpr};}
        #region  ApplyQuery
        /// <summary>
        /// A failure in paging, column appending or filter building gives null with ExecuteOK
        /// false.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<ItemType> ApplyQuery(IFileEntry Entry,out bool ExecuteOK)
        {
            System.Collections.Generic.IEnumerable<ItemType> theResult=null;
            ExecuteOK=true;
            if(QueryContext._IsOrderByEnabled)
            {
              if(Source is IQueryable<ItemType>) {
                  var p= Expression.Parameter(typeof(ItemType),"d");
                  // The key is _685334087. Ascending or descending is chosen by _IsOrderByEnabled
                  // just as in the primary query.
                  var SelectR = Expression.Property(Expression.TypeAs(p,typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get__685334087",System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public, null, new Type[]{}, null));
                  var keySelector = Expression.Lambda<Func<ItemType,System.Nullable<System.Boolean>>>(SelectR, p);
                   theResult=Queryable.OrderBy(Source as IQueryable<ItemType>,keySelector); }
              else theResult=Enumerable.OrderBy(Source,d=>((IFileEntry)(d as FileEntry13))._685334087);
            }
            else
            {
              if(Source is IQueryable<ItemType>) {
                  var p= Expression.Parameter(typeof(ItemType),"d");
                  var SelectR = Expression.Property(Expression.TypeAs(p,typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get__685334087",System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public, null, new Type[]{}, null));
                  var keySelector = Expression.Lambda<Func<ItemType,System.Nullable<System.Boolean>>>(SelectR, p);
                   theResult=Queryable.OrderByDescending(Source as IQueryable<ItemType>,keySelector); }
              else theResult=Enumerable.OrderByDescending(Source,d=>((IFileEntry)(d as FileEntry13))._685334087);
            }
            // Paging always comes after the sort, so skip/take counts rows in _685334087 order.
            if(QueryContext._FilterSortingSkipTake!=null)
            {
                QueryContext._FilterSortingSkipTake._FTPData._ApplyFTPSkipTake<ItemType>(ref theResult,out ExecuteOK);               
                if(!ExecuteOK) return null;
            }
            // Column matching uses NameFilters here in place of FilterNames.
            if(NameFilters!=null && NameFilters.Length>0)
                {
                   var TempL_1026=QueryContext._ForceIncludeColumns.Where(d=>NameFilters.Contains(d.Name));
                   var TempL_1028=QueryContext.__IncludeColumns;
                   foreach(var ColumnToken in TempL_1026)
                       {
                           // Always-hidden columns, including those whose parent is always hidden,
                           // are never appended even when named in the filters.
                           if(ColumnToken._IsAlwaysHidden || (ColumnToken._Parent!=null && ColumnToken._Parent._IsAlwaysHidden)) continue;
                           bool hide=false;
                           foreach(var ColumnToken1 in TempL_1028 )
                           {
                             if(ColumnToken1.Name==ColumnToken.Name)
                               {
                                    hide=true;
                                    break;
                               }
                           }
                           if(!hide)
                           {
                            AppendResult SortInfo;
                            // Each matching column not already in __IncludeColumns is appended in
                            // turn, and any failure returns null.
                            ColumnToken._OwnerColumn.Append<ItemType>(ref theResult,new System.Nullable<bool>(QueryContext._IsOrderByEnabled),out SortInfo,out ExecuteOK);
                            if(!ExecuteOK) return null;
                           }
                       }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType,bool>> TreeMainBuffer=null;               
                System.Func<ItemType, bool> MapThatApplies=null;
                System.Func<ItemType, bool> DynamiclyGeneratedLifterDelegate=null;
                System.Linq.Expressions.ParameterExpression __Parameter__=null;
                // Reusing TreeMain's parameter keeps the dynamic filter and TreeMain joinable into
                // one lambda.
                if(TreeMain!=null) __Parameter__=TreeMain.Parameters[0];
                else {if(_CachedParameter==null)_CachedParameter=Expression.Parameter(typeof(ItemType),"d");__Parameter__=_CachedParameter;}                
                // NameFilters is passed to the filter builder whether or not it is empty.
                _SafelyApplyDynamicTreeFiler(Entry,NameFilters,__Parameter__,out TreeMainBuffer,out MapThatApplies,out ExecuteOK);
                if(!ExecuteOK) theResult=null;
                else
                {
                    if(TreeMain!=null)
                    {
                        if(TreeMainBuffer!=null)
                        {
                            // Both filters must hold, with the dynamic one checked first.
                            var StrongTypingExpression=Expression.AndAlso(TreeMainBuffer.Body, TreeMain.Body);
                            TreeMainBuffer=Expression.Lambda<System.Func<ItemType, bool>>(StrongTypingExpression,__Parameter__) ;
                            DynamiclyGeneratedLifterDelegate=d=>MapThatApplies(d) && TreeMapMain(d);
                        }
                        else
                        {
                            TreeMainBuffer=TreeMain;
                            MapThatApplies=TreeMapMain;
                        }
                    }
                    if(TreeMainBuffer!=null)
                    {  
                        // The expression is used while theResult is still IQueryable; otherwise a
                        // delegate filters in memory.
                        if(theResult is IQueryable<ItemType>)theResult=((IQueryable<ItemType>)theResult).Where(TreeMainBuffer);
                        else theResult=theResult.Where(DynamiclyGeneratedLifterDelegate??MapThatApplies);
                    }
                    
                }
        return theResult; }
     #endregion
     }
     #endregion
        #region  ScopedQueryByTertiary
        /// <summary>
        /// The same pipeline again, with the sort key _258222084 and its own NameFilters.
        /// </summary>
        public class ScopedQueryByTertiary<ItemType>:QueryBase<ItemType> where ItemType:IFileEntry {
        protected string[] NameFilters=null;
        /// <summary>
        /// Keeps a reference to the given array, which may be null.
        /// </summary>
        public ScopedQueryByTertiary ( string[] NameFilters) {this.NameFilters=NameFilters;}
        /// <summary>
        /// The clone shares NameFilters and ParameterExpr with this instance.
        /// </summary>
        public override IQueryCopy Clone() {return new ScopedQueryByTertiary<ItemType>(NameFilters){ParameterExpr=ParameterExpr};}
        #region  ApplyQuery
        public override System.Collections.Generic.IEnumerable<ItemType> ApplyQuery(IFileEntry Entry,out bool ExecuteOK)
        {
            System.Collections.Generic.IEnumerable<ItemType> theResult=null;
            ExecuteOK=true;
            if(QueryContext._IsOrderByEnabled)
            {
              if(Source is IQueryable<ItemType>) {
                  var p= Expression.Parameter(typeof(ItemType),"d");
                  // Reads _258222084 through its getter found on IFileEntry, after TypeAs to
                  // FileEntry13, to form the queryable sort key.
                  var SelectR = Expression.Property(Expression.TypeAs(p,typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get__258222084",System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public, null, new Type[]{}, null));
                  var keySelector = Expression.Lambda<Func<ItemType,System.Nullable<System.Boolean>>>(SelectR, p);
                   theResult=Queryable.OrderBy(Source as IQueryable<ItemType>,keySelector); }
              else theResult=Enumerable.OrderBy(Source,d=>((IFileEntry)(d as FileEntry13))._258222084);
            }
            else
            {
              if(Source is IQueryable<ItemType>) {
                  var p= Expression.Parameter(typeof(ItemType),"d");
                  var SelectR = Expression.Property(Expression.TypeAs(p,typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get__258222084",System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public, null, new Type[]{}, null));
                  var keySelector = Expression.Lambda<Func<ItemType,System.Nullable<System.Boolean>>>(SelectR, p);
                   theResult=Queryable.OrderByDescending(Source as IQueryable<ItemType>,keySelector); }
              else theResult=Enumerable.OrderByDescending(Source,d=>((IFileEntry)(d as FileEntry13))._258222084);
            }
            if(QueryContext._FilterSortingSkipTake!=null)
            {
                // Skip/take here counts rows in _258222084 order, because it follows the sort.
                QueryContext._FilterSortingSkipTake._FTPData._ApplyFTPSkipTake<ItemType>(ref theResult,out ExecuteOK);               
                if(!ExecuteOK) return null;
            }
            if(NameFilters!=null && NameFilters.Length>0)
                {
                   var TempL_1026=QueryContext._ForceIncludeColumns.Where(d=>NameFilters.Contains(d.Name));
                   var TempL_1028=QueryContext.__IncludeColumns;
                   foreach(var ColumnToken in TempL_1026)
                       {
                           // A hidden column or a column with a hidden parent is passed over
                           // before any name comparison against __IncludeColumns.
                           if(ColumnToken._IsAlwaysHidden || (ColumnToken._Parent!=null && ColumnToken._Parent._IsAlwaysHidden)) continue;
                           bool hide=false;
                           foreach(var ColumnToken1 in TempL_1028 )
                           {
                             if(ColumnToken1.Name==ColumnToken.Name)
                               {
                                    hide=true;
                                    break;
                               }
                           }
                           if(!hide)
                           {
                            AppendResult SortInfo;
                            ColumnToken._OwnerColumn.Append<ItemType>(ref theResult,new System.Nullable<bool>(QueryContext._IsOrderByEnabled),out SortInfo,out ExecuteOK);
                            if(!ExecuteOK) return null;
                           }
                       }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType,bool>> TreeMainBuffer=null;               
                System.Func<ItemType, bool> MapThatApplies=null;
                System.Func<ItemType, bool> DynamiclyGeneratedLifterDelegate=null;
                System.Linq.Expressions.ParameterExpression __Parameter__=null;
                // Without TreeMain, the parameter cached from an earlier call is reused, or
                // created and cached on first use.
                if(TreeMain!=null) __Parameter__=TreeMain.Parameters[0];
                else {if(_CachedParameter==null)_CachedParameter=Expression.Parameter(typeof(ItemType),"d");__Parameter__=_CachedParameter;}                
                _SafelyApplyDynamicTreeFiler(Entry,NameFilters,__Parameter__,out TreeMainBuffer,out MapThatApplies,out ExecuteOK);
                if(!ExecuteOK) theResult=null;
                else
                {
                    if(TreeMain!=null)
                    {
                        if(TreeMainBuffer!=null)
                        {
                            // Merges the dynamic filter's body with TreeMain's body into one
                            // predicate over the shared parameter.
                            var StrongTypingExpression=Expression.AndAlso(TreeMainBuffer.Body, TreeMain.Body);
                            TreeMainBuffer=Expression.Lambda<System.Func<ItemType, bool>>(StrongTypingExpression,__Parameter__) ;
                            DynamiclyGeneratedLifterDelegate=d=>MapThatApplies(d) && TreeMapMain(d);
                        }
                        else
                        {
                            TreeMainBuffer=TreeMain;
                            MapThatApplies=TreeMapMain;
                        }
                    }
                    if(TreeMainBuffer!=null)
                    {  
                        // Queryables get the merged expression so filtering stays with the
                        // provider. Other sequences use the combined delegate or, when none was
                        // built, MapThatApplies.
                        if(theResult is IQueryable<ItemType>)theResult=((IQueryable<ItemType>)theResult).Where(TreeMainBuffer);
                        else theResult=theResult.Where(DynamiclyGeneratedLifterDelegate??MapThatApplies);
                    }
                    
                }
        return theResult; }
     #endregion
     }
     #endregion
        #region  ScopedQueryPlain
        public partial class ScopedQueryPlain<ItemType>:QueryBase<ItemType> where ItemType:IFileEntry {
        /// <summary>
        /// Names kept for the query, stored by reference and possibly null.
        /// </summary>
        protected string[] NameFilters=null;
        /// <summary>
        /// Stores the given array without copying it.
        /// </summary>
        public ScopedQueryPlain ( string[] NameFilters) {this.NameFilters=NameFilters;}
        /// <summary>
        /// The copy gets the same NameFilters array and ParameterExpr as this instance.
        /// </summary>
        public override IQueryCopy Clone() {return new ScopedQueryPlain<ItemType>(NameFilters){ParameterExpr=ParameterExpr};}
     }
     #endregion
   }
}
