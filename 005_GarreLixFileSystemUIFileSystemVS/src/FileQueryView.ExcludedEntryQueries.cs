/*
 * Three generic query classes sort a source of file entries by one string key each and then narrow
 * the result. The key is read from FileRecord26 and is ascending when QueryContext._566407612 is
 * true, descending otherwise. Each Execute runs the same fixed sequence: sort, an optional step
 * from QueryContext._909329986, Append calls for the selected and not-excluded nodes named in the
 * name array, then one combined Where filter. Any step that reports failure makes Execute return
 * null with succeeded false. NameSortQuery only stores its name array and clones itself.
 */
#region


using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;

using GarreLix.FileSystem.Data.FileSystemVShellDB;


#endregion
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public  partial class FileQueryView : DependencyObject, IPagedDocument
	{
public partial class ExcludedEntryQuery<TItem> : FileQueryView.FileQueryBase<TItem> where TItem : IFileEntry {

/// <summary>
/// Sorts Source by FileRecord26._22386139, then narrows the sorted result. Returns null exactly
/// when a step sets succeeded to false, so callers must check the flag before using the sequence.
/// </summary>
public override IEnumerable<TItem> Execute(IFileEntry entry, out Boolean succeeded) {
	succeeded = true;
	IEnumerable<TItem> result;
		// The branches differ only in OrderBy versus OrderByDescending. The ascending flag is
		// passed again to each Append below, so later criteria follow the same direction.
		if (QueryContext._566407612){
			// An IQueryable source gets an expression tree, which its provider can translate, for
			// example into a store query. A plain sequence gets a compiled delegate and is sorted
			// in memory.
			if (( Source is IQueryable<TItem>) ){
	                IQueryable<TItem> _user = Source.AsQueryable();
	                var pe = Expression.Parameter(typeof(TItem), "d");
	                // TypeAs keeps the tree valid for any TItem. The getter is looked up by name
	                // and must return String, or the cast to Expression<Func<TItem, String>> below
	                // throws InvalidCastException.
	                var ex = Expression.Property(Expression.TypeAs(pe, typeof(FileRecord26)),typeof(FileRecord26).GetMethod("get__22386139", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new Type[]{}, null));
	                result = _user.OrderBy((Expression<Func<TItem, String>>)(Expression.Lambda(ex, new ParameterExpression[]{pe})));
	 } else {
			 // Every item must be a FileRecord26 here, because the as-cast yields null for any
			 // other IFileEntry and reading the key then throws.
			 result = Source.OrderBy(d => (d as FileRecord26)._22386139);
	 }


		} 
		else {
			if (( Source is IQueryable<TItem>) ){
	                IQueryable<TItem> _user = Source.AsQueryable();
	                var pe = Expression.Parameter(typeof(TItem), "d");
	                var ex = Expression.Property(Expression.TypeAs(pe, typeof(FileRecord26)),typeof(FileRecord26).GetMethod("get__22386139", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new Type[]{}, null));
	                result = _user.OrderByDescending((Expression<Func<TItem, String>>)(Expression.Lambda(ex, new ParameterExpression[]{pe})));
	 } else {
			 result = Source.OrderByDescending(d => (d as FileRecord26)._22386139);
	 }


		}


	// When the context carries _909329986, its _377027632 may rewrite the sorted sequence in place
	// through the ref argument before any node criteria are appended.
	if (QueryContext._909329986 != null){
		QueryContext._909329986._377027632.__1968430632(ref result, out succeeded);

		if (!succeeded) return null;
			}


	
	// Worked case: FilterNames is {"a","b"} and _976691184 holds nodes a, b and c. Only a and b
	// are selected. If b's name is also in __1125584296, only a calls Append. An empty or null
	// FilterNames skips this whole block.
	if (FilterNames != null && FilterNames.Length > 0) {
		// Contains and == both compare names with ordinal, case-sensitive equality, so "A" does
		// not match "a".
		IEnumerable<FileNode> selectedNodes = QueryContext._976691184.Where(d => FilterNames.Contains(d.Name));
		FileNode[] excludedNodes = QueryContext.__1125584296;
		foreach (FileNode node in selectedNodes) {
			// A node is skipped when its own _213761316 is set or when its non-null _426120368 has
			// _213761316 set. The && binds tighter than ||, so the null check guards only the
			// second test.
			if (node._213761316 || node._426120368 != null && node._426120368._213761316)
				continue;
			bool found = false;
			foreach (FileNode other in excludedNodes) {
				if (other.Name == node.Name) {
					found = true;
					break;
				}
			}
			if (!found) {
				SortCriterion appendResult;
				// Append adds to result through the ref argument, so each appended node builds on
				// the sequence left by the previous one. The first failure stops the loop and
				// discards the partial result.
				node._377027632.Append(ref result, QueryContext._566407612, out appendResult, out succeeded);
				if (!succeeded) return null;
			}
		}
	}

			                                    Expression<Func<TItem,Boolean>> filterExpression = null;
			                                    Func<TItem,Boolean> extraPredicate = null;
			                                    Func<TItem,Boolean> combinedPredicate = null;
			                                    ParameterExpression parameter;
			                                    // Reusing the parameter of __1510851633 lets its
			                                    // body be joined with AndAlso to the new filter's
			                                    // body. Expression trees require one
			                                    // ParameterExpression object throughout, not just
			                                    // one with the same name.
			                                    if (__1510851633 != null) {
			                                        parameter = __1510851633.Parameters[0];
			                                    }
			                                    else {
			                                        // The fallback parameter is created once and cached
			                                        // in _1860837233, so repeated Execute calls hand
			                                        // _147161953 the same object.
			                                        parameter = (_1860837233 ?? (_1860837233 = Expression.Parameter(typeof(TItem), "d")));
			                                    }
                            // _147161953 builds both a tree form and a delegate form of the filter
                            // from the entry and the names, so the filter can be applied to either
                            // kind of source.
                            _147161953(entry, FilterNames, parameter, out filterExpression, out extraPredicate, out succeeded);
			
							if (!succeeded) 
								return null;
						if (__1510851633 != null){
							if (filterExpression != null) {
								// When both filters exist they are combined with AndAlso, which
								// short-circuits: __1510851633 is evaluated only where the new
								// filter is true. The delegate pair below keeps the same order for
								// in-memory sources.
								var lambdaBody = Expression.AndAlso(filterExpression.Body, __1510851633.Body);
								filterExpression = Expression.Lambda<Func<TItem, Boolean>>(lambdaBody, parameter);
				combinedPredicate = (d => extraPredicate(d) && __1488656347(d));
							}
							else {
								// With no new filter, the stored pair __1510851633 and
								// __1488656347 is used alone, and combinedPredicate stays null.
								filterExpression = __1510851633;
				extraPredicate = __1488656347;
							}
						}


						if (filterExpression != null) {
								// The tree form goes to IQueryable results. Otherwise the combined
								// delegate is used if built, and the single delegate if not.
								if (result is IQueryable<TItem>) result = ((IQueryable<TItem>)result).Where(filterExpression);
								else result = result.Where((combinedPredicate ?? extraPredicate));
						}


	return result;
}	

	}
/// <summary>
/// Runs the same pipeline as ExcludedEntryQuery, but sorts by FileRecord26.__1995697734 and reads
/// its names from NameFilter.
/// </summary>
public class SortedBySecondaryKeyQuery<TItem> : FileQueryView.FileQueryBase<TItem> where TItem : IFileEntry {

/// <summary>
/// Names of the nodes whose criteria Execute appends. A null or empty array skips that block.
/// </summary>
protected  string[] NameFilter = null;
           public SortedBySecondaryKeyQuery(string[] names) {
              NameFilter = names;
           }
/// <summary>
/// The clone shares the same NameFilter array reference, so changes to the array's elements affect
/// both instances. Of the remaining state, only __1768156952 is carried over.
/// </summary>
public override IFileQueryState CloneQuery(){
          var blank = new SortedBySecondaryKeyQuery<TItem>(this.NameFilter)
          {__1768156952=this.__1768156952};

          return  blank;
 }

public override IEnumerable<TItem> Execute(IFileEntry entry, out Boolean succeeded) {
	succeeded = true;
	IEnumerable<TItem> result;
		if (QueryContext._566407612){
			if (( Source is IQueryable<TItem>) ){
	                IQueryable<TItem> _user = Source.AsQueryable();
	                var pe = Expression.Parameter(typeof(TItem), "d");
	                // The getter must return String, since the lambda is cast to a String-keyed
	                // selector.
	                var ex = Expression.Property(Expression.TypeAs(pe, typeof(FileRecord26)),typeof(FileRecord26).GetMethod("get___1995697734", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new Type[]{}, null));
	                result = _user.OrderBy((Expression<Func<TItem, String>>)(Expression.Lambda(ex, new ParameterExpression[]{pe})));
	 } else {
			 result = Source.OrderBy(d => (d as FileRecord26).__1995697734);
	 }


		} 
		else {
			if (( Source is IQueryable<TItem>) ){
	                IQueryable<TItem> _user = Source.AsQueryable();
	                var pe = Expression.Parameter(typeof(TItem), "d");
	                var ex = Expression.Property(Expression.TypeAs(pe, typeof(FileRecord26)),typeof(FileRecord26).GetMethod("get___1995697734", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new Type[]{}, null));
	                result = _user.OrderByDescending((Expression<Func<TItem, String>>)(Expression.Lambda(ex, new ParameterExpression[]{pe})));
	 } else {
			 result = Source.OrderByDescending(d => (d as FileRecord26).__1995697734);
	 }


		}


	if (QueryContext._909329986 != null){
		QueryContext._909329986._377027632.__1968430632(ref result, out succeeded);

		if (!succeeded) return null;
			}


	
	// Same selection as above: named nodes that are not flagged by _213761316 on themselves or
	// their _426120368, and whose names are not in __1125584296.
	if (NameFilter != null && NameFilter.Length > 0) {
		IEnumerable<FileNode> selectedNodes = QueryContext._976691184.Where(d => NameFilter.Contains(d.Name));
		FileNode[] excludedNodes = QueryContext.__1125584296;
		foreach (FileNode node in selectedNodes) {
			if (node._213761316 || node._426120368 != null && node._426120368._213761316)
				continue;
			bool found = false;
			foreach (FileNode other in excludedNodes) {
				if (other.Name == node.Name) {
					found = true;
					break;
				}
			}
			if (!found) {
				SortCriterion appendResult;
				node._377027632.Append(ref result, QueryContext._566407612, out appendResult, out succeeded);
				if (!succeeded) return null;
			}
		}
	}

			                                    Expression<Func<TItem,Boolean>> filterExpression = null;
			                                    Func<TItem,Boolean> extraPredicate = null;
			                                    Func<TItem,Boolean> combinedPredicate = null;
			                                    ParameterExpression parameter;
			                                    if (__1510851633 != null) {
			                                        parameter = __1510851633.Parameters[0];
			                                    }
			                                    else {
			                                        parameter = (_1860837233 ?? (_1860837233 = Expression.Parameter(typeof(TItem), "d")));
			                                    }
                            // As in ExcludedEntryQuery, the returned filter is joined with
                            // __1510851633 when both exist and is applied as a tree or as a
                            // delegate according to the result's type.
                            _147161953(entry, NameFilter, parameter, out filterExpression, out extraPredicate, out succeeded);
			
							if (!succeeded) 
								return null;
						if (__1510851633 != null){
							if (filterExpression != null) {
								var lambdaBody = Expression.AndAlso(filterExpression.Body, __1510851633.Body);
								filterExpression = Expression.Lambda<Func<TItem, Boolean>>(lambdaBody, parameter);
				combinedPredicate = (d => extraPredicate(d) && __1488656347(d));
							}
							else {
								filterExpression = __1510851633;
				extraPredicate = __1488656347;
							}
						}


						if (filterExpression != null) {
								if (result is IQueryable<TItem>) result = ((IQueryable<TItem>)result).Where(filterExpression);
								else result = result.Where((combinedPredicate ?? extraPredicate));
						}


	return result;
}	

	}
/// <summary>
/// Identical pipeline, keyed on FileRecord26._709795905, a third sort key alongside the two above.
/// </summary>
public class SortedByTertiaryKeyQuery<TItem> : FileQueryView.FileQueryBase<TItem> where TItem : IFileEntry {

protected  string[] NameFilter = null;
           public SortedByTertiaryKeyQuery(string[] names) {
              NameFilter = names;
           }
/// <summary>
/// Copies the name array reference and __1768156952, the same fields the other clones copy.
/// </summary>
public override IFileQueryState CloneQuery(){
          var blank = new SortedByTertiaryKeyQuery<TItem>(this.NameFilter)
          {__1768156952=this.__1768156952};

          return  blank;
 }

public override IEnumerable<TItem> Execute(IFileEntry entry, out Boolean succeeded) {
	succeeded = true;
	IEnumerable<TItem> result;
		if (QueryContext._566407612){
			if (( Source is IQueryable<TItem>) ){
	                IQueryable<TItem> _user = Source.AsQueryable();
	                var pe = Expression.Parameter(typeof(TItem), "d");
	                // A getter name that does not exist would make GetMethod return null, and
	                // Expression.Property then throws before any sorting starts.
	                var ex = Expression.Property(Expression.TypeAs(pe, typeof(FileRecord26)),typeof(FileRecord26).GetMethod("get__709795905", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new Type[]{}, null));
	                result = _user.OrderBy((Expression<Func<TItem, String>>)(Expression.Lambda(ex, new ParameterExpression[]{pe})));
	 } else {
			 result = Source.OrderBy(d => (d as FileRecord26)._709795905);
	 }


		} 
		else {
			if (( Source is IQueryable<TItem>) ){
	                IQueryable<TItem> _user = Source.AsQueryable();
	                var pe = Expression.Parameter(typeof(TItem), "d");
	                var ex = Expression.Property(Expression.TypeAs(pe, typeof(FileRecord26)),typeof(FileRecord26).GetMethod("get__709795905", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new Type[]{}, null));
	                result = _user.OrderByDescending((Expression<Func<TItem, String>>)(Expression.Lambda(ex, new ParameterExpression[]{pe})));
	 } else {
			 result = Source.OrderByDescending(d => (d as FileRecord26)._709795905);
	 }


		}


	if (QueryContext._909329986 != null){
		QueryContext._909329986._377027632.__1968430632(ref result, out succeeded);

		if (!succeeded) return null;
			}


	
	// Append runs once per qualifying node, in the order _976691184 yields them, which fixes the
	// order in which criteria are layered.
	if (NameFilter != null && NameFilter.Length > 0) {
		IEnumerable<FileNode> selectedNodes = QueryContext._976691184.Where(d => NameFilter.Contains(d.Name));
		FileNode[] excludedNodes = QueryContext.__1125584296;
		foreach (FileNode node in selectedNodes) {
			if (node._213761316 || node._426120368 != null && node._426120368._213761316)
				continue;
			bool found = false;
			foreach (FileNode other in excludedNodes) {
				if (other.Name == node.Name) {
					found = true;
					break;
				}
			}
			if (!found) {
				SortCriterion appendResult;
				node._377027632.Append(ref result, QueryContext._566407612, out appendResult, out succeeded);
				if (!succeeded) return null;
			}
		}
	}

			                                    Expression<Func<TItem,Boolean>> filterExpression = null;
			                                    Func<TItem,Boolean> extraPredicate = null;
			                                    Func<TItem,Boolean> combinedPredicate = null;
			                                    ParameterExpression parameter;
			                                    if (__1510851633 != null) {
			                                        parameter = __1510851633.Parameters[0];
			                                    }
			                                    else {
			                                        parameter = (_1860837233 ?? (_1860837233 = Expression.Parameter(typeof(TItem), "d")));
			                                    }
                            _147161953(entry, NameFilter, parameter, out filterExpression, out extraPredicate, out succeeded);
			
							if (!succeeded) 
								return null;
						if (__1510851633 != null){
							if (filterExpression != null) {
								var lambdaBody = Expression.AndAlso(filterExpression.Body, __1510851633.Body);
								filterExpression = Expression.Lambda<Func<TItem, Boolean>>(lambdaBody, parameter);
				combinedPredicate = (d => extraPredicate(d) && __1488656347(d));
							}
							else {
								filterExpression = __1510851633;
				extraPredicate = __1488656347;
							}
						}


						if (filterExpression != null) {
								if (result is IQueryable<TItem>) result = ((IQueryable<TItem>)result).Where(filterExpression);
								else result = result.Where((combinedPredicate ?? extraPredicate));
						}


	return result;
}	

	}
    public partial class NameSortQuery<ItemType> : FileQueryView.FileQueryBase<ItemType> where ItemType : IFileEntry {

/// <summary>
/// Only stored here and copied by CloneQuery. Callers of this class read it elsewhere.
/// </summary>
protected  string[] FilterNames = null;
           public NameSortQuery(string[] names) {
              FilterNames = names;
           }
public override IFileQueryState CloneQuery(){
          var blank = new NameSortQuery<ItemType>(this.FilterNames)
          {__1768156952=this.__1768156952};

          return  blank;
 }

	}



	}
}
