/*
 * Builds the row sequence for a file list. NameListQuery, PinnedQuery and ArchivedQuery each order
 * their Source by one FileEntry10 member, ascending or descending by QueryContext._566407612, and
 * let QueryContext._909329986 rework the result. Each then appends the QueryContext._976691184
 * nodes whose names are in its list, unless a flag or a duplicate check rules them out. Finally
 * each applies a filter built by _147161953, combined with __1510851633 and __1488656347 when
 * those are set. The three differ only in the sort key and where the name list comes from, and any
 * failing step makes ApplyFilters return null.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView6 : DependencyObject, IPagedDocument
    {
	    public partial class NameListQuery<ItemType> : FileQueryBase<ItemType>
		    where ItemType : IFileEntry
	    {
	        // Its own order, first in a page's continuation: the root's IsEncrypted (__1455719150).
	        protected override string[] SortFields { get { return new[] { "IsEncrypted" }; } }
	        /// <summary>
	        /// Execute the View given a DataContext (Big Performance implication - Must take care in this execute function
	        /// </summary>
	        /// <param name="context">DataContext to query with</param>
	        public override IEnumerable<ItemType> ApplyFilters(IFileEntry context, out Boolean success)
	        {
		        // success starts true so a run with no failing step reports success; each later
		        // step may set it false, and the method then returns null rather than a partial
		        // sequence.
		        success = true;
		        IEnumerable<ItemType> result;
		        AppendResult appendResult;
			
	    		{
	    			// True sorts ascending, false descending; the same flag is later passed to
	    			// Append so appended rows can follow the same direction.
	    			if (QueryContext._566407612)
	    			{
	    				// An IQueryable source keeps the sort in its expression tree for the
	    				// provider to translate; any other source is sorted in memory by LINQ to
	    				// Objects.
	    				if (Source is IQueryable<ItemType>)
	    					result = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileEntry10).__1455719150);
	    				else
	    					result = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileEntry10).__1455719150);
	    			}
	    			else
	    			{
	    				if (Source is IQueryable<ItemType>)
	    					result = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileEntry10).__1455719150);
	    				else
	    					result = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileEntry10).__1455719150);
	    			}
	    		}

	            // The optional QueryContext._909329986 receives the ordered sequence by ref and
	            // may replace it; a false success stops the query here.
	            if (QueryContext._909329986 != null)
		            QueryContext._909329986._377027632.__1968430632(ref result, out success);
	            if (! success) return null;
	    		

    		// A null or empty FileNames skips the whole append step.
    		if ((FileNames != null) && (FileNames.Length > 0))
    		{
    			// Candidates are QueryContext._976691184 nodes whose Name occurs in FileNames;
    			// Contains on a string array uses exact, case-sensitive string equality.
    			foreach (FileNode column in (from d in QueryContext._976691184 where FileNames.Contains(d.Name) select d))
    			{
    	            // A node is skipped when its own _213761316 is set, or when its _426120368
    	            // exists and has _213761316 set.
    	            if (column._213761316) continue;
    				if (column._426120368 != null && column._426120368._213761316) continue;

    				Boolean found = false;

    				// Linear scan by Name over QueryContext.__1125584296; with 3 candidates and 10
    				// entries this is up to 30 comparisons, and a match means the node is not
    				// appended.
    				foreach (FileNode selected in QueryContext.__1125584296)
    				{
    					if (selected.Name == column.Name)
    					{
    						found = true;
    						break;
    					}
    				}
				
    				if (! found)
    				{
                        // Append may replace result by ref, so each append builds on the previous
                        // one and appends follow QueryContext._976691184 order, not FileNames
                        // order.
                        column._377027632.Append<ItemType>(ref result, QueryContext._566407612, out appendResult, out success);
                        if (! success) return null;
    				}
    			}
    		}
    

    		// filterExpression serves IQueryable results and the delegates serve in-memory ones,
    		// so both must express the same test.
    		Expression<Func<ItemType, bool>> filterExpression = null;
    		Func<ItemType, bool> 		 filterPredicate = null;
    		Func<ItemType, bool> 		 combinedPredicate = null;

    		// Taking the parameter from __1510851633 lets its body be AndAlso-joined below without
    		// rebinding; otherwise a parameter named d is created once and cached in _1860837233
    		// for later calls.
    		ParameterExpression parameter = __1510851633 != null ? __1510851633.Parameters[0] : _1860837233 ?? (_1860837233 = Expression.Parameter(typeof(ItemType), "d"));
    		
            // _147161953 fills the expression and delegate against that parameter; a false success
            // returns null.
            _147161953(context, FileNames, parameter, out filterExpression, out filterPredicate, out success);
            if (! success) return null;

    		if (__1510851633 != null)
    		{
    			// With both filters present, the bodies are joined under the shared parameter, and
    			// the in-memory delegate calls both with short-circuit: an item failing
    			// filterPredicate never reaches __1488656347.
    			if (filterExpression != null)
    			{ filterExpression = Expression.Lambda<Func<ItemType, Boolean>>(Expression.AndAlso(filterExpression.Body, __1510851633.Body), new[] { parameter });
    			  combinedPredicate = 	 d =>  filterPredicate(d)  && __1488656347(d); }
    			else
    			{ filterExpression = __1510851633;
    			  filterPredicate = __1488656347; }
    		}
    
    		// If filterExpression stays null, the sorted and appended sequence is returned without
    		// filtering.
    		if (filterExpression != null)
    		{	if (result is IQueryable<ItemType>)
    				result = result.AsQueryable().Where(filterExpression); // Suitable for Derived Classes (More efficient)
    			else
    				result = result.Where(combinedPredicate ?? filterPredicate);
    		}
    
    		// The OrderBy and Where steps are deferred, so they run when the caller enumerates the
    		// returned sequence.
    		return result; 
    	}
	    }
	
	    /// <summary>
	    /// Same steps as NameListQuery.ApplyFilters, but sorted by FileEntry10._226531243 and using
	    /// the names given to the constructor.
	    /// </summary>
	    public class PinnedQuery<ItemType> : FileQueryBase<ItemType>
		    where ItemType : IFileEntry
	    {
	    	// Its own order, first in a page's continuation: the root's IsHidden (_226531243).
	    	protected override string[] SortFields { get { return new[] { "IsHidden" }; } }
	    	/// <summary>
	    	/// Set only by the constructor; null or empty disables the append step.
	    	/// </summary>
	    	protected String[] fileNames = null;

	    	public PinnedQuery(String[] names) { fileNames = names; }
	
	    	public override IQueryCopy CloneQuery()
	    	{
	    		// The copy shares the same fileNames array and ParameterExpr, so changing the
	    		// array's contents affects both queries.
	    		return new PinnedQuery<ItemType>(fileNames) { ParameterExpr = ParameterExpr };
	    	}
	
	        /// <summary>
	        /// Execute the View given a DataContext (Big Performance implication - Must take care in this execute function
	        /// </summary>
	        /// <param name="context">DataContext to query with</param>
	        public override IEnumerable<ItemType> ApplyFilters(IFileEntry context, out Boolean success)
	        {
		        success = true;
		        IEnumerable<ItemType> result;
		        AppendResult appendResult;
			
	    		{
	    			// Ascending on _226531243 when QueryContext._566407612 is true.
	    			if (QueryContext._566407612)
	    			{
	    				if (Source is IQueryable<ItemType>)
	    					result = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileEntry10)._226531243);
	    				else
	    					result = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileEntry10)._226531243);
	    			}
	    			else
	    			{
	    				if (Source is IQueryable<ItemType>)
	    					result = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileEntry10)._226531243);
	    				else
	    					result = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileEntry10)._226531243);
	    			}
	    		}
	    
	            if (QueryContext._909329986 != null)
		            QueryContext._909329986._377027632.__1968430632(ref result, out success);
	            if (! success) return null;
	    		

    		// Same skip rules and duplicate check against QueryContext.__1125584296 as
    		// NameListQuery, applied to the constructor's list.
    		if ((fileNames != null) && (fileNames.Length > 0))
    		{
    			foreach (FileNode column in (from d in QueryContext._976691184 where fileNames.Contains(d.Name) select d))
    			{
    	            if (column._213761316) continue;
    				if (column._426120368 != null && column._426120368._213761316) continue;

    				Boolean found = false;

    				foreach (FileNode selected in QueryContext.__1125584296)
    				{
    					if (selected.Name == column.Name)
    					{
    						found = true;
    						break;
    					}
    				}
				
    				if (! found)
    				{
                        // A false success from any single append ends the whole query with null,
                        // discarding earlier appends.
                        column._377027632.Append<ItemType>(ref result, QueryContext._566407612, out appendResult, out success);
                        if (! success) return null;
    				}
    			}
    		}
    

    		Expression<Func<ItemType, bool>> filterExpression = null;
    		Func<ItemType, bool> 		 filterPredicate = null;
    		Func<ItemType, bool> 		 combinedPredicate = null;

    		// Same parameter choice as NameListQuery, so this class shares the cached _1860837233
    		// handling.
    		ParameterExpression parameter = __1510851633 != null ? __1510851633.Parameters[0] : _1860837233 ?? (_1860837233 = Expression.Parameter(typeof(ItemType), "d"));
    		
            // _147161953 receives the same list used for appending.
            _147161953(context, fileNames, parameter, out filterExpression, out filterPredicate, out success);
            if (! success) return null;

    		if (__1510851633 != null)
    		{
    			if (filterExpression != null)
    			{ filterExpression = Expression.Lambda<Func<ItemType, Boolean>>(Expression.AndAlso(filterExpression.Body, __1510851633.Body), new[] { parameter });
    			  // The delegate captures filterPredicate as assigned by _147161953 just above.
    			  combinedPredicate = 	 d =>  filterPredicate(d)  && __1488656347(d); }
    			else
    			{ filterExpression = __1510851633;
    			  filterPredicate = __1488656347; }
    		}
    
    		if (filterExpression != null)
    		{	if (result is IQueryable<ItemType>)
    				result = result.AsQueryable().Where(filterExpression); // Suitable for Derived Classes (More efficient)
    			else
    				result = result.Where(combinedPredicate ?? filterPredicate);
    		}
    
    		return result; 
    	}
	    }
	
	    /// <summary>
	    /// Same steps again, sorted by FileEntry10.__1947635438 with names given to the
	    /// constructor.
	    /// </summary>
	    public class ArchivedQuery<ItemType> : FileQueryBase<ItemType>
		    where ItemType : IFileEntry
	    {
	    	// Its own order, first in a page's continuation: the root's IsNormal (__1947635438).
	    	protected override string[] SortFields { get { return new[] { "IsNormal" }; } }
	    	protected String[] fileNames = null;

	    	public ArchivedQuery(String[] names) { fileNames = names; }
	
	    	public override IQueryCopy CloneQuery()
	    	{
	    		// Like PinnedQuery, the copy reuses the names array reference and ParameterExpr.
	    		return new ArchivedQuery<ItemType>(fileNames) { ParameterExpr = ParameterExpr };
	    	}


	        /// <summary>
	        /// Execute the View given a DataContext (Big Performance implication - Must take care in this execute function
	        /// </summary>
	        /// <param name="context">DataContext to query with</param>
	        public override IEnumerable<ItemType> ApplyFilters(IFileEntry context, out Boolean success)
	        {
		        success = true;
		        IEnumerable<ItemType> result;
		        AppendResult appendResult;
			
	    		{
	    			// Ascending on __1947635438 when QueryContext._566407612 is true.
	    			if (QueryContext._566407612)
	    			{
	    				if (Source is IQueryable<ItemType>)
	    					result = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileEntry10).__1947635438);
	    				else
	    					result = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileEntry10).__1947635438);
	    			}
	    			else
	    			{
	    				if (Source is IQueryable<ItemType>)
	    					result = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileEntry10).__1947635438);
	    				else
	    					result = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileEntry10).__1947635438);
	    			}
	    		}

	            // Runs after sorting, so QueryContext._909329986 sees the ordered sequence.
	            if (QueryContext._909329986 != null)
		            QueryContext._909329986._377027632.__1968430632(ref result, out success);
	            if (! success) return null;

    		// Null or empty fileNames skips appending and goes straight to filtering.
    		if ((fileNames != null) && (fileNames.Length > 0))
    		{
    			foreach (FileNode column in (from d in QueryContext._976691184 where fileNames.Contains(d.Name) select d))
    			{
    	            if (column._213761316) continue;
    				if (column._426120368 != null && column._426120368._213761316) continue;

    				Boolean found = false;

    				foreach (FileNode selected in QueryContext.__1125584296)
    				{
    					if (selected.Name == column.Name)
    					{
    						found = true;
    						break;
    					}
    				}
				
    				if (! found)
    				{
                        column._377027632.Append<ItemType>(ref result, QueryContext._566407612, out appendResult, out success);
                        if (! success) return null;
    				}
    			}
    		}
    

    		Expression<Func<ItemType, bool>> filterExpression = null;
    		Func<ItemType, bool> 		 filterPredicate = null;
    		Func<ItemType, bool> 		 combinedPredicate = null;

    		ParameterExpression parameter = __1510851633 != null ? __1510851633.Parameters[0] : _1860837233 ?? (_1860837233 = Expression.Parameter(typeof(ItemType), "d"));
    		
            // _147161953 receives the constructor's fileNames, the same list used for appending.
            _147161953(context, fileNames, parameter, out filterExpression, out filterPredicate, out success);
            if (! success) return null;

    		if (__1510851633 != null)
    		{
    			if (filterExpression != null)
    			{ filterExpression = Expression.Lambda<Func<ItemType, Boolean>>(Expression.AndAlso(filterExpression.Body, __1510851633.Body), new[] { parameter });
    			  combinedPredicate = 	 d =>  filterPredicate(d)  && __1488656347(d); }
    			else
    			{ filterExpression = __1510851633;
    			  filterPredicate = __1488656347; }
    		}
    
    		// An IQueryable result gets the expression form; otherwise combinedPredicate is used
    		// when both filters were set, else filterPredicate.
    		if (filterExpression != null)
    		{	if (result is IQueryable<ItemType>)
    				result = result.AsQueryable().Where(filterExpression); // Suitable for Derived Classes (More efficient)
    			else
    				result = result.Where(combinedPredicate ?? filterPredicate);
    		}
    
    		return result; 
    	}
	    }


    	public partial class NameFilterQuery2<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
	    {
	        /// <summary>
	        /// Holds the name list passed to the constructor.
	        /// </summary>
	        protected String[] fileNames = null;

	        public NameFilterQuery2(String[] names) { fileNames = names; }

	        public override IQueryCopy CloneQuery()
	        {
		        // The copy reuses the names array reference and ParameterExpr, as the other query
		        // classes do.
		        return new NameFilterQuery2<ItemType>(fileNames) { ParameterExpr = ParameterExpr };
	        }
	    }
    }
	
}
