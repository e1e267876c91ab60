/*
 * Nested filters that order a file-entry source by one flag (primary, secondary or tertiary), add
 * any sort from the context's filter and from named columns that are not entity properties, and
 * then narrow the result with a predicate built from the same names. Each ApplyFilter returns the
 * ordered and filtered sequence. If any step clears needConditionFilter, it returns null instead.
 * The ordering and predicate are built as expression trees when the current sequence is
 * IQueryable, and as in-memory delegates otherwise. The Clone overrides rebuild a filter from its
 * name array and ParentFilter.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Data.Linq;
	using System.Linq;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	using System.Windows;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	
	public partial class FileSystemVShellView : DependencyObject, IPagedDocument
	
	{
		public partial class PrimarySortedFilter<ItemType> : FileQueryBase<ItemType> where ItemType: IFileEntry
		{
			/// <summary>
			/// Works in stages: order by PrimaryFlag, apply the context filter's sort, append sorts
			/// for the requested non-entity columns, then apply a Where built by
			/// BuildWherePredicate and merged with ExpressionParameter. Each stage may clear
			/// needConditionFilter, and the method returns null as soon as that happens.
			/// </summary>
			public override IEnumerable<ItemType> ApplyFilter( 
			     IFileEntry parentInstance
			    ,out Boolean needConditionFilter)
			{
				IEnumerable<ItemType> ret;			 
				// Starts as true, so the early returns only happen when a later step explicitly
				// sets it to false.
				needConditionFilter = true;
			 
				// For an IQueryable source, the Queryable overload keeps the key selector as an
				// expression that the query provider can translate. For a plain enumerable, the
				// Enumerable overload sorts in memory. The key is read through a FileEntry12 view
				// of each item.
				if (QueryContext.SortAscending) 
				    if (Source is IQueryable<ItemType>) 
				        ret = Source.AsQueryable().OrderBy( d => ((IFileEntry)(d as FileEntry12)).PrimaryFlag );
				    else
				        ret = Source.OrderBy(d => ((IFileEntry)(d as FileEntry12)).PrimaryFlag);
				else
				    if (Source is IQueryable<ItemType>) 
				        ret = Source.AsQueryable().OrderByDescending( d => ((IFileEntry)(d as FileEntry12)).PrimaryFlag );
				    else
				        ret = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry12)).PrimaryFlag);
			    

				if(QueryContext.Filter != null)
			    {
				    // ApplyTo receives ret by reference, so it can replace the ordered sequence.
				    // It also sets needConditionFilter, which is checked right after.
				    QueryContext.Filter.SortColumn.ApplyTo<ItemType>(ref ret, out needConditionFilter);
				    if (!needConditionFilter)
				        return null;
			    }
				    
			    // With null or empty column names, the extra sorts are skipped and ret keeps only
			    // the flag and context sorts.
			    if (ColumnNames != null && ColumnNames.Length > 0)
			    {
			
			        var AllProperties = QueryContext.AllProperties;
			        var TestProperties = 
				        from p in AllProperties	
				            where ColumnNames.Contains(p.Name) 
				            select p;
			 
				    var EntityProperties = QueryContext.EntityProperties;
				    foreach (var p in TestProperties)
				    {
					    // A property is skipped if it is inherited, or if its helper source is
					    // inherited.
					    if ((p.IsInherited) || ((p.HelperPropertySource != null) && (p.HelperPropertySource.IsInherited)) )
						    continue;
				   
					    Boolean rc = false;
					    // Linear search by name. Only names that are not entity properties get an
					    // appended sort. For example, with columns {"A","B"} and entity properties
					    // containing "A", only B is appended.
					    foreach(var eP in EntityProperties)
						    if (eP.Name == p.Name) 
						    {
							    rc = true;
							    break;
						    }
				   
					    if (!rc)
					    {
						    AppendResult appendResult;
					        // The sort is appended in the same direction as the flag sort.
					        // appendResult is not read afterwards.
					        p.SortColumn.Append<ItemType>(ref ret, QueryContext.SortAscending, out appendResult, out needConditionFilter);
						    if (!needConditionFilter)
					            return null;
					    }
					}
				}
			
				Expression<Func<ItemType,Boolean>> c = null;
			    Func<ItemType,Boolean> del = null;		 
				ParameterExpression parameter;
				// The predicate must be built over the same ParameterExpression as
				// ExpressionParameter. Otherwise the merged AndAlso body would refer to a
				// parameter that the new lambda does not bind.
				if (this.ExpressionParameter != null)
				    parameter = ExpressionParameter.Parameters[0];
				else
				{
				    // Created once and cached on the instance, so repeated calls reuse the same
				    // parameter.
				    if (DefaultParameter == null)
				        DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
				    parameter = DefaultParameter;
				}
			    // Builds both forms of the predicate: an expression c for IQueryable sources and a
			    // delegate del for in-memory sources.
			    this.BuildWherePredicate(parentInstance, ColumnNames, parameter, out c, out del, out needConditionFilter);
 
			    if (!needConditionFilter)
			       return null;
 
				if (this.ExpressionParameter != null)
				{
				    if (c != null)
				    {
					    // Joining the two bodies is valid only because both were built over the
					    // same parameter chosen above.
					    var p = Expression.AndAlso(c.Body, this.ExpressionParameter.Body);
				        c = Expression.Lambda<Func<ItemType,Boolean>>(p, parameter);
				        // Local copies are captured because del is reassigned next. A closure over
				        // del itself would end up calling the new delegate recursively.
				        Func<ItemType, Boolean> d = this.BaseDelegate;
				        Func<ItemType, Boolean> inner = del;
                        
				        del = delegate(ItemType d1) {
                                 // Short-circuits, so BaseDelegate runs only for items that pass
                                 // the column predicate.
                                 return inner(d1) && d(d1);
				      };
				    }
				    else
				    {
				        // When no column predicate was built, the existing expression and its
				        // delegate are used alone.
				        c = this.ExpressionParameter;
				        del = this.BaseDelegate;
				    }
				}
 
			    // When c is null, no Where is added and the sequence is returned ordered only.
			    if (c != null)
               			ret = ret is IQueryable<ItemType> ? ret.AsQueryable().Where( c) :  ret.Where( del ?? del);
				    
				return ret;
			}
		}
				
		/// <summary>
		/// Same pipeline as PrimarySortedFilter, but ordered by SecondaryFlag and driven by the
		/// names passed to the constructor.
		/// </summary>
		public class SecondarySortedFilter<ItemType> : FileQueryBase<ItemType> where ItemType: IFileEntry
		{
			/// <summary>
			/// Column names used both to append sorts and to build the predicate. They may be null
			/// or empty, in which case no column sorts are appended.
			/// </summary>
			protected String[] names = null;
	
			/// <summary>
			/// Stores the caller's array reference, so later changes to that array are seen by this
			/// filter.
			/// </summary>
			public SecondarySortedFilter(String[] parameters)
			{ 		  
				names = parameters;
			}
			
			/// <summary>
			/// The clone shares the same names array and copies ParentFilter.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new SecondarySortedFilter<ItemType>(names) { ParentFilter = this.ParentFilter };			
			}
			
			/// <summary>
			/// Identical in steps and early-null rules to the primary version. Only the flag key
			/// and the name source differ.
			/// </summary>
			public override IEnumerable<ItemType> ApplyFilter(
			     IFileEntry parentInstance
			    ,out Boolean needConditionFilter)
			{
				IEnumerable<ItemType> ret;			 
				needConditionFilter = true;
			 
				// Sort direction comes from the shared query context, so the flag sort and the
				// appended column sorts follow the same order.
				if (QueryContext.SortAscending) 
				    if (Source is IQueryable<ItemType>) 
				        ret = Source.AsQueryable().OrderBy( d => ((IFileEntry)(d as FileEntry12)).SecondaryFlag );
				    else
				        ret = Source.OrderBy(d => ((IFileEntry)(d as FileEntry12)).SecondaryFlag);
				else
				    if (Source is IQueryable<ItemType>) 
				        ret = Source.AsQueryable().OrderByDescending( d => ((IFileEntry)(d as FileEntry12)).SecondaryFlag );
				    else
				        ret = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry12)).SecondaryFlag);
			    

				if(QueryContext.Filter != null)
			    {
				    // May replace ret and clear needConditionFilter. When it is cleared, the
				    // method returns null.
				    QueryContext.Filter.SortColumn.ApplyTo<ItemType>(ref ret, out needConditionFilter);
				    if (!needConditionFilter)
				        return null;
			    }
				    
			    if (names != null && names.Length > 0)
			    {
			
			        var AllProperties = QueryContext.AllProperties;
			        var TestProperties = 
				        from p in AllProperties	
				            where names.Contains(p.Name) 
				            select p;
			 
				    var EntityProperties = QueryContext.EntityProperties;
				    foreach (var p in TestProperties)
				    {
					    if ((p.IsInherited) || ((p.HelperPropertySource != null) && (p.HelperPropertySource.IsInherited)) )
						    continue;
				   
					    Boolean rc = false;
					    foreach(var eP in EntityProperties)
						    if (eP.Name == p.Name) 
						    {
							    rc = true;
							    break;
						    }
				   
					    if (!rc)
					    {
						    AppendResult appendResult;
					        // Appends a sort on this non-entity column. Returns null if the append
					        // clears needConditionFilter.
					        p.SortColumn.Append<ItemType>(ref ret, QueryContext.SortAscending, out appendResult, out needConditionFilter);
						    if (!needConditionFilter)
					            return null;
					    }
					}
				}
			
				Expression<Func<ItemType,Boolean>> c = null;
			    Func<ItemType,Boolean> del = null;		 
				ParameterExpression parameter;
				// Reuses ExpressionParameter's parameter so the later AndAlso merge binds a single
				// parameter.
				if (this.ExpressionParameter != null)
				    parameter = ExpressionParameter.Parameters[0];
				else
				{
				    if (DefaultParameter == null)
				        DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
				    parameter = DefaultParameter;
				}
			    this.BuildWherePredicate(parentInstance, names, parameter, out c, out del, out needConditionFilter);
 
			    if (!needConditionFilter)
			       return null;
 
				if (this.ExpressionParameter != null)
				{
				    if (c != null)
				    {
					    var p = Expression.AndAlso(c.Body, this.ExpressionParameter.Body);
				        c = Expression.Lambda<Func<ItemType,Boolean>>(p, parameter);
				        Func<ItemType, Boolean> d = this.BaseDelegate;
				        Func<ItemType, Boolean> inner = del;
                        
				        // del is copied into inner first so this delegate does not call itself.
				        del = delegate(ItemType d1) {
                                 return inner(d1) && d(d1);
				      };
				    }
				    else
				    {
				        c = this.ExpressionParameter;
				        del = this.BaseDelegate;
				    }
				}
 
			    if (c != null)
               			ret = ret is IQueryable<ItemType> ? ret.AsQueryable().Where( c) :  ret.Where( del ?? del);
				    
				return ret;
			}
		}		
		
		/// <summary>
		/// Same pipeline again, ordered by TertiaryFlag.
		/// </summary>
		public class TertiarySortedFilter<ItemType> : FileQueryBase<ItemType> where ItemType: IFileEntry
		{
			/// <summary>
			/// Names for appended sorts and the predicate. They may be null or empty, in which case
			/// no column sorts are appended.
			/// </summary>
			protected String[] names = null;
	
			/// <summary>
			/// Keeps the passed array reference without copying it.
			/// </summary>
			public TertiarySortedFilter(String[] parameters)
			{ 		  
				names = parameters;
			}
			
			/// <summary>
			/// The clone shares the names array and copies ParentFilter.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new TertiarySortedFilter<ItemType>(names) { ParentFilter = this.ParentFilter };			
			}
			
			public override IEnumerable<ItemType> ApplyFilter(
			     IFileEntry parentInstance
			    ,out Boolean needConditionFilter)
			{
				IEnumerable<ItemType> ret;			 
				needConditionFilter = true;
			 
				if (QueryContext.SortAscending) 
				    if (Source is IQueryable<ItemType>) 
				        ret = Source.AsQueryable().OrderBy( d => ((IFileEntry)(d as FileEntry12)).TertiaryFlag );
				    else
				        ret = Source.OrderBy(d => ((IFileEntry)(d as FileEntry12)).TertiaryFlag);
				else
				    if (Source is IQueryable<ItemType>) 
				        ret = Source.AsQueryable().OrderByDescending( d => ((IFileEntry)(d as FileEntry12)).TertiaryFlag );
				    else
				        ret = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry12)).TertiaryFlag);
			    

				if(QueryContext.Filter != null)
			    {
				    QueryContext.Filter.SortColumn.ApplyTo<ItemType>(ref ret, out needConditionFilter);
				    if (!needConditionFilter)
				        return null;
			    }
				    
			    if (names != null && names.Length > 0)
			    {
			
			        var AllProperties = QueryContext.AllProperties;
			        var TestProperties = 
				        from p in AllProperties	
				            where names.Contains(p.Name) 
				            select p;
			 
				    var EntityProperties = QueryContext.EntityProperties;
				    foreach (var p in TestProperties)
				    {
					    if ((p.IsInherited) || ((p.HelperPropertySource != null) && (p.HelperPropertySource.IsInherited)) )
						    continue;
				   
					    Boolean rc = false;
					    foreach(var eP in EntityProperties)
						    if (eP.Name == p.Name) 
						    {
							    rc = true;
							    break;
						    }
				   
					    if (!rc)
					    {
						    AppendResult appendResult;
					        // Appended in QueryContext.SortAscending direction. Returns null if
					        // needConditionFilter comes back false.
					        p.SortColumn.Append<ItemType>(ref ret, QueryContext.SortAscending, out appendResult, out needConditionFilter);
						    if (!needConditionFilter)
					            return null;
					    }
					}
				}
			
				Expression<Func<ItemType,Boolean>> c = null;
			    Func<ItemType,Boolean> del = null;		 
				ParameterExpression parameter;
				if (this.ExpressionParameter != null)
				    parameter = ExpressionParameter.Parameters[0];
				else
				{
				    if (DefaultParameter == null)
				        DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
				    parameter = DefaultParameter;
				}
			    this.BuildWherePredicate(parentInstance, names, parameter, out c, out del, out needConditionFilter);
 
			    if (!needConditionFilter)
			       return null;
 
				if (this.ExpressionParameter != null)
				{
				    if (c != null)
				    {
					    var p = Expression.AndAlso(c.Body, this.ExpressionParameter.Body);
				        c = Expression.Lambda<Func<ItemType,Boolean>>(p, parameter);
				        Func<ItemType, Boolean> d = this.BaseDelegate;
				        Func<ItemType, Boolean> inner = del;
                        
				        // Combined delegate that requires both the column predicate and
				        // BaseDelegate to pass.
				        del = delegate(ItemType d1) {
                                 return inner(d1) && d(d1);
				      };
				    }
				    else
				    {
				        c = this.ExpressionParameter;
				        del = this.BaseDelegate;
				    }
				}
 
			    if (c != null)
               			ret = ret is IQueryable<ItemType> ? ret.AsQueryable().Where( c) :  ret.Where( del ?? del);
				    
				return ret;
			}
		}

		public partial class ClonableSortedFilter<ItemType> : FileQueryBase<ItemType> where ItemType: IFileEntry
		{
			/// <summary>
			/// Names given at construction. They are handed unchanged to the clone.
			/// </summary>
			protected String[] FilterNames = null;
	
			/// <summary>
			/// Stores the array reference as given.
			/// </summary>
			public ClonableSortedFilter(String[] parameters)
			{ 		  
				FilterNames = parameters;
			}
			
			/// <summary>
			/// The clone shares FilterNames and copies ParentFilter.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new ClonableSortedFilter<ItemType>(FilterNames) { ParentFilter = this.ParentFilter };			
			}
		}
	}
}
