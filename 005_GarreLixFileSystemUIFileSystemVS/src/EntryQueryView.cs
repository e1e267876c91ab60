/*
 * Builds filtered, ordered queries over entity collections that may be LINQ to SQL tables,
 * in-memory lists or entity sets, picking expression trees for IQueryable sources and compiled
 * delegates for everything else. CachedEntitySource keeps static state that is shared by every
 * instance with the same ItemType: an accumulated filter held both as an expression and as a
 * compiled predicate, plus result caches that are cleared whenever that filter changes.
 * BuildFilterKey grows the filter, and FindByKey consults it when looking up a single item. The
 * Execute methods of AscendingNameSource and DescendingCodeSource order the source first, then
 * apply the primary sort field and append sort columns for the named fields. After that they add
 * the conditions from BuildFilter and the instance FilterExpression.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region source class : EntryQueryView
    public partial class EntryQueryView : System.Windows.DependencyObject, IPagedDocument {
        #region source class : CachedEntitySource
        public abstract partial class CachedEntitySource<ItemType> : SourceBase where ItemType : class, GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource
        {
            private static FilterExpression DefaultKey = new EntryFilter();
            /// <summary>
            /// Static, so one dictionary serves all instances with the same ItemType. It is cleared
            /// on every BuildFilterKey call, so no cached list survives a change to the shared
            /// filter.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> ArrayListCache = new Dictionary<FilterExpression, ArrayList>();
            protected static Dictionary<string, ArrayList> StringKeyCache = new Dictionary<string, ArrayList>();
            /// <summary>
            /// CompiledFilter and CompiledPredicate are always assigned together, so the expression
            /// used by IQueryable sources and the delegate used in memory describe the same
            /// condition.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> CompiledFilter = null;
            protected static Func<ItemType, bool> CompiledPredicate = null;

            /// <summary>_Adds the expression to the shared filter and returns its key string</summary>
            /// <param name="filter">_This is the expression itself</param>
            /// <returns>_Returns the key string</returns>
            public static String BuildFilterKey(FilterExpression filter)
            {
                // A null filter is the only way to reset the accumulated filter; it also drops
                // cached lists and returns an empty key.
                if (filter==null) {
                    if (ArrayListCache != null) ArrayListCache.Clear();
                    CompiledFilter = null;
                    CompiledPredicate=null;
                    return (""); 
                }
                // Cached lists were built under the previous filter and would no longer match it
                // once a condition is added.
                if (ArrayListCache != null) ArrayListCache.Clear();
                
                string keyString;
                // Without a shared filter the expression is created; otherwise the new condition is appended to it.
                if (CompiledFilter == null) {
                    // The parameter is created once here and reused at the else branch. Each
                    // appended body must refer to this same ParameterExpression; a fresh one would
                    // leave the combined lambda with an unbound variable that Compile rejects.
                    ParameterExpression de = Expression.Parameter(typeof(ItemType), "d");
                    Expression ddd = filter.ToExpression(de, true, out keyString);
                    CompiledFilter = Expression.Lambda<Func<ItemType, bool>>(ddd, new ParameterExpression[] { de });
                    CompiledPredicate = CompiledFilter.Compile();
                } else {
                    // Reuse the parameter of the existing expression and append to its body
                    ParameterExpression de = CompiledFilter.Parameters[0];
                    Expression ddd = filter.ToExpression(de, true, out keyString);
                    // Conditions accumulate: filter A yields d => A, and a later call with B
                    // yields d => A && B. The delegate is recompiled on every call.
                    BinaryExpression bee = Expression.AndAlso(CompiledFilter.Body, ddd);
                    CompiledFilter = Expression.Lambda<Func<ItemType, bool>>(bee, new ParameterExpression[] { de });
                    CompiledPredicate = CompiledFilter.Compile();
                }
                
                // The key describes only the filter passed in this call, not the accumulated
                // condition.
                return keyString;
            }
            
            /// <summary>_Removes a cached expression entry</summary>
            /// <param name="key">_The expression to be removed.</param>
            public void RemoveCached (FilterExpression key)
            {
                // The cache is static, so removing the entry affects every instance sharing this
                // ItemType.
                ArrayListCache.Remove(key);
            }
            
            /// <summary>
            /// Declared with new, so it replaces the base GetCount only when called through this
            /// type. It counts with the instance FilterExpression and FilterPredicate, not the
            /// static accumulated filter. IQueryable sources get the expression so the count can be
            /// translated by the provider; other sources run the delegate.
            /// </summary>
            public new int GetCount()
            {
                // Any failure is shown in a message box and reported as 0, so a result of 0 can
                // mean either no matches or an error.
                try {
                    if (FilterExpression == null)
                        return (Source is IQueryable<ItemType> ? (Source as IQueryable<ItemType>).AsQueryable().Select(d => d).Count() : Source.Select(d => d).Count());
                    return (Source is IQueryable<ItemType> ? (Source as IQueryable<ItemType>).AsQueryable().Select(d => d).Where(FilterExpression).Count() : Source.Select(d => d).Where(FilterPredicate).Count());
                } catch (Exception e) {System.Windows.MessageBox.Show(e.Message);return 0;}
            }
            
            public void InsertOnSubmit(ItemType item)
            {
                // Writes are silently ignored when CanWrite is false, and sources that are neither
                // a Table nor a List are left untouched.
                if (!CanWrite) return;
                // On a Table the insert is only queued until the data context submits changes; a
                // List changes immediately.
                if (Source is System.Data.Linq.Table<ItemType>)
                {
                    (Source as System.Data.Linq.Table<ItemType>).InsertOnSubmit(item);
                }
                else if (Source is List<ItemType>)
                {
                    (Source as List<ItemType>).Add(item);
                }
            }
            
            public void DeleteOnSubmit9(ItemType item)
            {
                if (!CanWrite) return;
                // As in InsertOnSubmit, a Table queues the delete while a List removes the first
                // equal element at once.
                if (Source is System.Data.Linq.Table<ItemType>)
                {
                    (Source as System.Data.Linq.Table<ItemType>).DeleteOnSubmit(item);
                }
                else if (Source is List<ItemType>)
                {
                    (Source as List<ItemType>).Remove(item);
                }
            }
            
            public void AddToEntitySet(ItemType item)
            {
                // Sources that are not entity sets are ignored, as are entity sets with no loaded
                // or assigned values, so adding never forces a load.
                if (Source is System.Data.Linq.EntitySet<ItemType>)
                {
                    System.Data.Linq.EntitySet<ItemType> es = Source as System.Data.Linq.EntitySet<ItemType>;
                    if (es.HasLoadedOrAssignedValues) es.Add(item);
                }
            }
            
            public void RemoveFromEntitySet(ItemType item)
            {
                if (Source is System.Data.Linq.EntitySet<ItemType>)
                {
                    System.Data.Linq.EntitySet<ItemType> es = Source as System.Data.Linq.EntitySet<ItemType>;
                    // Mirrors AddToEntitySet: nothing is removed from an unloaded entity set.
                    if (es.HasLoadedOrAssignedValues) es.Remove(item);
                }
            }
            
            /// <summary>
            /// Deleted items are never returned. With no accumulated filter, an initialized sync
            /// view means the data context item cache is used, and a cache miss yields null without
            /// querying Source; otherwise Source is searched. With a filter, IQueryable sources are
            /// checked first so the filter is applied in the query.
            /// </summary>
            public override GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource FindByKey(String key)
            {
                ItemType found = null;
                GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem cached;
                if (CompiledFilter == null)
                {
                    if (FileSystemSyncView.IsInitialized)
                    {
                        // The cached entry is returned directly as the DataSource result.
                        if (GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.Current.ItemCache.TryGetValue(key, out cached) && !cached.IsDeleted) return cached;
                    }
                    else
                    {
                        // SingleOrDefault throws if more than one non-deleted item shares the key,
                        // and returns null when none matches.
                        found = Source.Where(d => d.Key == key && !d.IsDeleted).SingleOrDefault();
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        // The key condition and the accumulated filter are chained as two Where
                        // calls, so an item must pass both.
                        found = (Source as IQueryable<ItemType>).AsQueryable().Where(d => d.Key == key && !d.IsDeleted).Where(CompiledFilter).SingleOrDefault();
                    }
                    else if (FileSystemSyncView.IsInitialized)
                    {
                        // Here the compiled delegate checks the cached item against the
                        // accumulated filter before returning it.
                        if (GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.Current.ItemCache.TryGetValue(key, out cached) && !cached.IsDeleted && CompiledPredicate((object)cached as ItemType)) return cached;
                    }
                    else
                    {
                        found = Source.Where(d => d.Key == key && !d.IsDeleted).SingleOrDefault();
                    }
                }
                
                return found;
            }
        }
        #endregion
        #region source class : AscendingNameSource
        public class AscendingNameSource<ItemType> : CachedEntitySource<ItemType> where ItemType : class, GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource
        {
            /// <summary>
            /// Names that select fields from QueryContext.Fields, both for the extra sort columns
            /// and for BuildFilter.
            /// </summary>
            protected string[] FilterNames = null;
            public AscendingNameSource(string[] filterNames)
            {
                FilterNames = filterNames;
            }
            public override IQueryCopy Clone()
            {
                // Only the names array reference and ParameterExpr are carried over, so the clone
                // shares the same array.
                return new AscendingNameSource<ItemType>(FilterNames){ParameterExpr=ParameterExpr};
            }

            /// <summary>
            /// succeeded starts true, and each failing step returns null with succeeded false, so
            /// callers must check the flag before using the result.
            /// </summary>
            public override IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource parent, out bool succeeded)
            {
                IEnumerable<ItemType> ordered;
                succeeded = true;
                
                // The base order is always on Key, in the direction given by
                // QueryContext.IsAscending. Queryable.OrderBy keeps an IQueryable source
                // translatable.
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType> )
                    {
                        ordered = (Source as IQueryable<ItemType>).AsQueryable().OrderBy(p => p.Key);
                    }
                    else ordered = Source.OrderBy(d => d.Key);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        ordered = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending(p => p.Key);
                    }
                    else ordered = Source.OrderByDescending(d => d.Key);
                }
                
                if( QueryContext.PrimarySortField != null )
                {
                    // ApplyTo replaces the sequence through ref, layering the primary sort field
                    // on the Key order.
                    QueryContext.PrimarySortField.SortColumn.ApplyTo<ItemType>(ref ordered, out succeeded);
                    if (!succeeded) return null;
                }
                
                if (FilterNames!=null && FilterNames.Length > 0)
                {
                    // Selected fields that are not yet part of the ordering are appended to it.
                    IEnumerable<FileNode> fields = QueryContext.Fields.Where(d => FilterNames.Contains(d.Name));
                    FileNode[] addedFields = QueryContext.AddedFields;
                    AppendResult appendResult;
                    foreach (FileNode f in fields)
                    {
                        // Key fields, and fields that reference a key field, never get an appended
                        // sort column.
                        if ( f.IsKeyField || (f.ReferencedField != null && f.ReferencedField.IsKeyField) ) continue;
                        bool alreadyAdded=false;
                        // Matching is by Name. For example, selected fields A and B with B already
                        // in AddedFields means only A is appended.
                        foreach (FileNode f1 in addedFields )
                        {
                            if( f1.Name == f.Name )
                            {
                                alreadyAdded=true;
                                break;
                            }
                        }
                        if (!alreadyAdded) {
                            // Appended columns use the same direction as the base order.
                            f.SortColumn.Append<ItemType>(ref ordered, QueryContext.IsAscending, out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                    
                IEnumerable<ItemType> returnValue = ordered;
                
                // Now complete the extra where clauses
                Expression<Func<ItemType,bool>> whereExpression = null;
                Func<ItemType,bool> wherePredicate=null;
                Func<ItemType,bool> combinedPredicate=null;
                // Reusing FilterExpression's parameter lets the two bodies be joined at the
                // AndAlso below. Without a custom filter, a parameter is created once and kept in
                // DefaultParameter.
                ParameterExpression parm = (FilterExpression!=null ? FilterExpression.Parameters[0] : (DefaultParameter ?? (DefaultParameter = Expression.Parameter(typeof(ItemType), "d"))));
                // BuildFilter returns the field conditions in both forms, expression and delegate,
                // over parm.
                BuildFilter(parent, FilterNames, parm, out whereExpression, out wherePredicate, out succeeded);
                if (!succeeded) return null;

                // Combine with the custom filter expression
                if (FilterExpression!=null) {
                    if (whereExpression!=null) {
                        // Joining the bodies is only valid because both were built over parm. The
                        // delegate form simply calls both predicates in turn.
                        BinaryExpression bee = Expression.AndAlso(whereExpression.Body,FilterExpression.Body);
                        whereExpression = Expression.Lambda<Func<ItemType,bool>>(bee, new ParameterExpression[] {parm});
                        combinedPredicate = new Func<ItemType, bool>(d => wherePredicate(d) && FilterPredicate(d));
                    } else {
                        // No field conditions were produced, so the custom filter is used alone.
                        whereExpression = FilterExpression;
                        wherePredicate = FilterPredicate;
                    }
                }

                if( whereExpression!=null ) {
                    // When the ordered sequence is still IQueryable, the expression is applied so
                    // the provider can translate it. Otherwise the combined delegate is used if
                    // both filters exist, or the single predicate if only one does.
                    if (returnValue is IQueryable<ItemType> ) returnValue = (returnValue as IQueryable<ItemType>).AsQueryable().Where<ItemType>(whereExpression);
                    else returnValue = returnValue.Where((combinedPredicate!=null ? combinedPredicate : wherePredicate));
                }
                return returnValue;
            }
        }
        #endregion
        #region source class : DescendingCodeSource
        public class DescendingCodeSource<ItemType> : CachedEntitySource<ItemType> where ItemType : class, GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource
        {
            /// <summary>
            /// Plays the same role as FilterNames in AscendingNameSource.
            /// </summary>
            protected string[] CodeFilterNames = null;
            public DescendingCodeSource(string[] filterNames)
            {
                CodeFilterNames = filterNames;
            }
            public override IQueryCopy Clone()
            {
                // As in AscendingNameSource, the clone shares the names array and copies
                // ParameterExpr.
                return new DescendingCodeSource<ItemType>(CodeFilterNames){ParameterExpr=ParameterExpr};
            }

            /// <summary>
            /// Follows the same steps as AscendingNameSource.Execute, except that the base order is
            /// on Code rather than Key. A null result with succeeded false means a sort or filter
            /// step failed.
            /// </summary>
            public override IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource parent, out bool succeeded)
            {
                IEnumerable<ItemType> ordered;
                succeeded = true;
                
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType> )
                    {
                        // The direction comes from QueryContext.IsAscending, so this order can be
                        // ascending despite the class name.
                        ordered = (Source as IQueryable<ItemType>).AsQueryable().OrderBy(p => p.Code);
                    }
                    else ordered = Source.OrderBy(d => d.Code);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        ordered = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending(p => p.Code);
                    }
                    else ordered = Source.OrderByDescending(d => d.Code);
                }
                
                if( QueryContext.PrimarySortField != null )
                {
                    QueryContext.PrimarySortField.SortColumn.ApplyTo<ItemType>(ref ordered, out succeeded);
                    if (!succeeded) return null;
                }
                
                if (CodeFilterNames!=null && CodeFilterNames.Length > 0)
                {
                    // Selected fields that are not yet part of the ordering are appended to it.
                    IEnumerable<FileNode> fields = QueryContext.Fields.Where(d => CodeFilterNames.Contains(d.Name));
                    FileNode[] addedFields = QueryContext.AddedFields;
                    AppendResult appendResult;
                    foreach (FileNode f in fields)
                    {
                        // Key fields are skipped here as well, even though the base order is on
                        // Code.
                        if ( f.IsKeyField || (f.ReferencedField != null && f.ReferencedField.IsKeyField) ) continue;
                        bool alreadyAdded=false;
                        foreach (FileNode f1 in addedFields )
                        {
                            if( f1.Name == f.Name )
                            {
                                alreadyAdded=true;
                                break;
                            }
                        }
                        if (!alreadyAdded) {
                            f.SortColumn.Append<ItemType>(ref ordered, QueryContext.IsAscending, out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                    
                IEnumerable<ItemType> returnValue = ordered;
                
                // Now complete the extra where clauses
                Expression<Func<ItemType,bool>> whereExpression = null;
                Func<ItemType,bool> wherePredicate=null;
                Func<ItemType,bool> combinedPredicate=null;
                // The same parameter must be shared by BuildFilter and FilterExpression so their
                // bodies can be combined below.
                ParameterExpression parm = (FilterExpression!=null ? FilterExpression.Parameters[0] : (DefaultParameter ?? (DefaultParameter = Expression.Parameter(typeof(ItemType), "d"))));
                BuildFilter(parent, CodeFilterNames, parm, out whereExpression, out wherePredicate, out succeeded);
                if (!succeeded) return null;

                // Combine with the custom filter expression
                if (FilterExpression!=null) {
                    if (whereExpression!=null) {
                        // Both bodies use parm, which allows them to be joined into a single
                        // lambda.
                        BinaryExpression bee = Expression.AndAlso(whereExpression.Body,FilterExpression.Body);
                        whereExpression = Expression.Lambda<Func<ItemType,bool>>(bee, new ParameterExpression[] {parm});
                        combinedPredicate = new Func<ItemType, bool>(d => wherePredicate(d) && FilterPredicate(d));
                    } else {
                        whereExpression = FilterExpression;
                        wherePredicate = FilterPredicate;
                    }
                }

                if( whereExpression!=null ) {
                    // The expression is used for queryable sequences and the delegate for
                    // in-memory ones.
                    if (returnValue is IQueryable<ItemType> ) returnValue = (returnValue as IQueryable<ItemType>).AsQueryable().Where<ItemType>(whereExpression);
                    else returnValue = returnValue.Where((combinedPredicate!=null ? combinedPredicate : wherePredicate));
                }
                return returnValue;
            }
        }
        #endregion
        #region source class : IdSortedQuery
        public partial class IdSortedQuery<ItemType> : CachedEntitySource<ItemType> where ItemType : class, GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource
        {
            /// <summary>
            /// Names passed to the constructor and carried over by Clone.
            /// </summary>
            protected string[] IndexFilterNames = null;
            public IdSortedQuery(string[] filterNames)
            {
                IndexFilterNames = filterNames;
            }
            public override IQueryCopy Clone()
            {
                // The clone shares the names array and copies ParameterExpr, like the other
                // sources.
                return new IdSortedQuery<ItemType>(IndexFilterNames){ParameterExpr=ParameterExpr};
            }
        }
        #endregion
	}
	#endregion
}
