/*
 * Builds deferred LINQ queries that order file entries and then narrow them, in three query
 * classes built the same way that differ in the bool? property they order by first and in where
 * their column names come from. Each Enumerate orders Source by that key, lets the context's sort
 * column and then any named columns not already sorted add their ordering, then builds a filter
 * from BuildPredicate and FilterExpression and applies it with Where. IQueryable sources get
 * expression trees so a provider can translate them, and other sequences get plain delegates. A
 * failed step returns null with succeeded false.
 */
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
partial class FileListFilter {
public partial class PlainFilter<ItemType>:FileQueryBase<ItemType> where ItemType:IFileEntry {
	/// <summary>
	/// succeeded starts true and is overwritten by each later step that reports an outcome, so the
	/// caller sees the result of the last step run; entry is used only by BuildPredicate.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,out bool succeeded) { 
		System.Collections.Generic.IEnumerable<ItemType> dt;
		succeeded=true;
// Both branches build the same key, one with OrderBy and one with OrderByDescending, chosen by
// QueryContext.IsAscending.
if(QueryContext.IsAscending) {
    // An IQueryable source needs an expression tree rather than a delegate, otherwise
    // Enumerable.OrderBy would pull the ordering into memory instead of passing it to the query
    // provider.
    if(Source is System.Linq.IQueryable<ItemType>) {
        System.Linq.IQueryable<ItemType> d=(Source as System.Linq.IQueryable<ItemType>);
        // This one parameter object must appear both in the body and in the Lambda call, or
        // compiling the tree fails on an unbound variable.
        System.Linq.Expressions.ParameterExpression param=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
        // Forms d as FileEntry2 followed by a read of _685334087, found through its getter
        // get__685334087 on IFileEntry among public and non-public instance members with no
        // parameters; Expression.Property accepts that accessor method in place of a PropertyInfo.
        System.Linq.Expressions.MemberExpression body=System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param,typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__685334087",System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance,null,new System.Type[]{},null));
        System.Linq.Expressions.ParameterExpression[] parameters=new System.Linq.Expressions.ParameterExpression[1];
        parameters[0]=param;
        // Wraps the property read in a typed Expression<Func<ItemType, bool?>> that
        // Queryable.OrderBy can hand to the provider.
        System.Linq.Expressions.Expression<System.Func<ItemType,System.Nullable<bool>>>f=System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,System.Nullable<bool>>>(body,parameters);
        dt=System.Linq.Queryable.OrderBy<ItemType,System.Nullable<bool>>(d,f);
    } else {
        // In-memory path: each item is cast through object to FileEntry2 and _685334087 is read
        // through the IFileEntry view. LINQ to Objects orders bool? with null lowest, so keys
        // true, null, false come out null, false, true here and true, false, null in the
        // descending branch.
        dt=System.Linq.Enumerable.OrderBy<ItemType,System.Nullable<bool>>(Source,new System.Func<ItemType,System.Nullable<bool>>((ItemType d)=>{ return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2))._685334087; }));
    }
} else {
    if(Source is System.Linq.IQueryable<ItemType>) {
        System.Linq.IQueryable<ItemType> d=(Source as System.Linq.IQueryable<ItemType>);
        System.Linq.Expressions.ParameterExpression param=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
        System.Linq.Expressions.MemberExpression body=System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param,typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__685334087",System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance,null,new System.Type[]{},null));
        System.Linq.Expressions.ParameterExpression[] parameters=new System.Linq.Expressions.ParameterExpression[1];
        parameters[0]=param;
        System.Linq.Expressions.Expression<System.Func<ItemType,System.Nullable<bool>>>f=System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,System.Nullable<bool>>>(body,parameters);
        dt=System.Linq.Queryable.OrderByDescending<ItemType,System.Nullable<bool>>(d,f);
    } else {
        dt=System.Linq.Enumerable.OrderByDescending<ItemType,System.Nullable<bool>>(Source,new System.Func<ItemType,System.Nullable<bool>>((ItemType d)=>{ return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2))._685334087; }));
    }
}
// ApplySort takes dt by ref and may replace it; it runs after the first key so it receives the
// already ordered sequence, and its failure ends the call with null.
if(QueryContext.SortColumn != null) { QueryContext.SortColumn.SortNode.ApplySort(ref dt,out succeeded); if(!succeeded) { return null; } }
// For each context column whose Name is in ExcludedNames, skip it when it or its parent is
// Disabled or when SortedColumns already holds a column of that Name; every other one appends its
// ordering to dt in the current direction. Example: ExcludedNames A and B with B already sorted
// appends only A, if A and its parent are enabled. The first failed Append returns null.
if(ExcludedNames != null && ExcludedNames.Length>0) { System.Collections.Generic.IEnumerable<FileNode>f=QueryContext.Columns.Where(d=>{ return ExcludedNames.Contains(d.Name); }); FileNode[]g=QueryContext.SortedColumns; foreach(FileNode p in f) { if(p.Disabled || (p.Parent != null && p.Parent.Disabled)) { continue; } bool s=false; foreach(FileNode t in g) { if(t.Name == p.Name) { s=true; break; } } if(!s) { AppendResult result; p.SortNode.Append(ref dt,QueryContext.IsAscending,out result,out succeeded); if(!succeeded) { return null; } } } }
{
System.Linq.Expressions.Expression<System.Func<ItemType,bool>>filterExpr=null;
System.Func<ItemType,bool> predicate=null;
System.Func<ItemType,bool>combined=null;
System.Linq.Expressions.ParameterExpression param;
// All filter bodies must share one ParameterExpression: FilterExpression's own parameter when it
// exists, since its body refers to that object, otherwise the parameter field, created on first
// use and reused by later calls. Joining bodies built over different parameter objects would leave
// one of them unbound.
if(FilterExpression != null) { param=FilterExpression.Parameters[0]; } else { if(parameter == null) { parameter=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d"); } param=parameter; }
// BuildPredicate gets the entry, the excluded names and the shared parameter, and gives back an
// expression form and a delegate form of its filter.
BuildPredicate(entry,ExcludedNames,param,out filterExpr,out predicate,out succeeded);
// A failed predicate build abandons the query, discarding the ordering already set up.
if(!succeeded) { return null; }
// With both filters present, their bodies are joined with AndAlso in a new lambda over param,
// BuildPredicate's part first so it short-circuits the other, and combined joins the two delegates
// the same way for the in-memory path. With only FilterExpression, it and FilterPredicate are used
// as they are; with no FilterExpression, BuildPredicate's results stand alone.
if(FilterExpression != null) { if(filterExpr != null) { System.Linq.Expressions.Expression body=System.Linq.Expressions.Expression.AndAlso(filterExpr.Body,FilterExpression.Body); System.Linq.Expressions.ParameterExpression[] parameters=new System.Linq.Expressions.ParameterExpression[1]; parameters[0]=param; filterExpr=System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,bool>>(body,parameters); combined=(ItemType d)=>{ return predicate.Invoke(d) && FilterPredicate.Invoke(d); }; } else { filterExpr=FilterExpression; predicate=FilterPredicate; } }
// Filtering happens only when an expression exists: IQueryable sequences get the expression for
// the provider, others get combined when both filters were joined and predicate otherwise. Where
// keeps the order built above.
if(filterExpr != null) { if(dt is System.Linq.IQueryable<ItemType>) { dt=System.Linq.Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)dt),filterExpr); } else { dt=System.Linq.Enumerable.Where<ItemType>(dt,((combined == null)?predicate:combined)); } }
}
// The LINQ steps here are deferred, so ordering and filtering run only when the caller enumerates
// dt.
return dt;
 }
}
/// <summary>
/// Same pipeline as PlainFilter, but ordered first by _258222084 and driven by the names given at
/// construction instead of ExcludedNames.
/// </summary>
public class SecondarySortedQuery<ItemType>:FileQueryBase<ItemType> where ItemType:IFileEntry {
    /// <summary>
    /// Selects which context columns append their ordering and is handed to BuildPredicate; null or
    /// empty skips the column appends.
    /// </summary>
    protected string[] FilterNames=null;
    public SecondarySortedQuery(string[] names) {
        FilterNames = names;
    }
    /// <summary>
    /// The copy shares the same FilterNames array rather than a duplicate and carries over
    /// ParameterExpr.
    /// </summary>
    public override IQueryCopy Clone() { 
        return new SecondarySortedQuery<ItemType>(FilterNames){ParameterExpr = ParameterExpr};
    }
	/// <summary>
	/// Matches PlainFilter.Enumerate step for step apart from the key property and the name list,
	/// so a change to one of the three must be made in all of them to keep them consistent.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,out bool succeeded) { 
		System.Collections.Generic.IEnumerable<ItemType> dt;
		succeeded=true;
if(QueryContext.IsAscending) {
    if(Source is System.Linq.IQueryable<ItemType>) {
        System.Linq.IQueryable<ItemType> d=(Source as System.Linq.IQueryable<ItemType>);
        System.Linq.Expressions.ParameterExpression param=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
        // The getter get__258222084 is looked up on IFileEntry and read off d as FileEntry2 to
        // form the provider-side key.
        System.Linq.Expressions.MemberExpression body=System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param,typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__258222084",System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance,null,new System.Type[]{},null));
        System.Linq.Expressions.ParameterExpression[] parameters=new System.Linq.Expressions.ParameterExpression[1];
        parameters[0]=param;
        System.Linq.Expressions.Expression<System.Func<ItemType,System.Nullable<bool>>>f=System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,System.Nullable<bool>>>(body,parameters);
        dt=System.Linq.Queryable.OrderBy<ItemType,System.Nullable<bool>>(d,f);
    } else {
        // In-memory key: each item is cast through object to FileEntry2 and _258222084 is read via
        // IFileEntry, with null keys ordered lowest.
        dt=System.Linq.Enumerable.OrderBy<ItemType,System.Nullable<bool>>(Source,new System.Func<ItemType,System.Nullable<bool>>((ItemType d)=>{ return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2))._258222084; }));
    }
} else {
    if(Source is System.Linq.IQueryable<ItemType>) {
        System.Linq.IQueryable<ItemType> d=(Source as System.Linq.IQueryable<ItemType>);
        System.Linq.Expressions.ParameterExpression param=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
        System.Linq.Expressions.MemberExpression body=System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param,typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__258222084",System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance,null,new System.Type[]{},null));
        System.Linq.Expressions.ParameterExpression[] parameters=new System.Linq.Expressions.ParameterExpression[1];
        parameters[0]=param;
        System.Linq.Expressions.Expression<System.Func<ItemType,System.Nullable<bool>>>f=System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,System.Nullable<bool>>>(body,parameters);
        dt=System.Linq.Queryable.OrderByDescending<ItemType,System.Nullable<bool>>(d,f);
    } else {
        dt=System.Linq.Enumerable.OrderByDescending<ItemType,System.Nullable<bool>>(Source,new System.Func<ItemType,System.Nullable<bool>>((ItemType d)=>{ return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2))._258222084; }));
    }
}
// The sort column is applied on top of the first key and may replace dt through the ref; failure
// returns null.
if(QueryContext.SortColumn != null) { QueryContext.SortColumn.SortNode.ApplySort(ref dt,out succeeded); if(!succeeded) { return null; } }
// Appends ordering for each enabled column named in FilterNames whose parent is not disabled and
// whose Name SortedColumns does not already hold; a failed Append returns null.
if(FilterNames != null && FilterNames.Length>0) { System.Collections.Generic.IEnumerable<FileNode>f=QueryContext.Columns.Where(d=>{ return FilterNames.Contains(d.Name); }); FileNode[]g=QueryContext.SortedColumns; foreach(FileNode p in f) { if(p.Disabled || (p.Parent != null && p.Parent.Disabled)) { continue; } bool s=false; foreach(FileNode t in g) { if(t.Name == p.Name) { s=true; break; } } if(!s) { AppendResult result; p.SortNode.Append(ref dt,QueryContext.IsAscending,out result,out succeeded); if(!succeeded) { return null; } } } }
{
System.Linq.Expressions.Expression<System.Func<ItemType,bool>>filterExpr=null;
System.Func<ItemType,bool> predicate=null;
System.Func<ItemType,bool>combined=null;
System.Linq.Expressions.ParameterExpression param;
// Shares FilterExpression's parameter when present, else the lazily created parameter field, so
// the joined bodies refer to one object.
if(FilterExpression != null) { param=FilterExpression.Parameters[0]; } else { if(parameter == null) { parameter=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d"); } param=parameter; }
// The filter is built from FilterNames, where PlainFilter passes ExcludedNames.
BuildPredicate(entry,FilterNames,param,out filterExpr,out predicate,out succeeded);
if(!succeeded) { return null; }
// Joins BuildPredicate's filter and FilterExpression with AndAlso, BuildPredicate first, and
// mirrors that in combined; a lone FilterExpression is used together with FilterPredicate.
if(FilterExpression != null) { if(filterExpr != null) { System.Linq.Expressions.Expression body=System.Linq.Expressions.Expression.AndAlso(filterExpr.Body,FilterExpression.Body); System.Linq.Expressions.ParameterExpression[] parameters=new System.Linq.Expressions.ParameterExpression[1]; parameters[0]=param; filterExpr=System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,bool>>(body,parameters); combined=(ItemType d)=>{ return predicate.Invoke(d) && FilterPredicate.Invoke(d); }; } else { filterExpr=FilterExpression; predicate=FilterPredicate; } }
// Expression for IQueryable sequences, delegate otherwise; without an expression no filtering is
// applied.
if(filterExpr != null) { if(dt is System.Linq.IQueryable<ItemType>) { dt=System.Linq.Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)dt),filterExpr); } else { dt=System.Linq.Enumerable.Where<ItemType>(dt,((combined == null)?predicate:combined)); } }
}
return dt;
 }
}
/// <summary>
/// Third variant of the same pipeline, keyed first on _1349288798, with its names taken from the
/// constructor.
/// </summary>
public class TertiarySortedQuery<ItemType>:FileQueryBase<ItemType> where ItemType:IFileEntry {
    /// <summary>
    /// Names for both the appended column orderings and BuildPredicate; null or empty skips only
    /// the appends.
    /// </summary>
    protected string[] FilterNames=null;
    public TertiarySortedQuery(string[] names) {
        FilterNames = names;
    }
    /// <summary>
    /// The clone shares the FilterNames array and copies ParameterExpr.
    /// </summary>
    public override IQueryCopy Clone() { 
        return new TertiarySortedQuery<ItemType>(FilterNames){ParameterExpr = ParameterExpr};
    }
	/// <summary>
	/// Follows PlainFilter.Enumerate exactly apart from the first key and the use of FilterNames.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,out bool succeeded) { 
		System.Collections.Generic.IEnumerable<ItemType> dt;
		succeeded=true;
if(QueryContext.IsAscending) {
    if(Source is System.Linq.IQueryable<ItemType>) {
        System.Linq.IQueryable<ItemType> d=(Source as System.Linq.IQueryable<ItemType>);
        System.Linq.Expressions.ParameterExpression param=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
        // Expression key: d as FileEntry2, then the property behind get__1349288798 on IFileEntry.
        System.Linq.Expressions.MemberExpression body=System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param,typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1349288798",System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance,null,new System.Type[]{},null));
        System.Linq.Expressions.ParameterExpression[] parameters=new System.Linq.Expressions.ParameterExpression[1];
        parameters[0]=param;
        System.Linq.Expressions.Expression<System.Func<ItemType,System.Nullable<bool>>>f=System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,System.Nullable<bool>>>(body,parameters);
        dt=System.Linq.Queryable.OrderBy<ItemType,System.Nullable<bool>>(d,f);
    } else {
        // Delegate key for non-queryable sources; bool? values order null, false, true ascending.
        dt=System.Linq.Enumerable.OrderBy<ItemType,System.Nullable<bool>>(Source,new System.Func<ItemType,System.Nullable<bool>>((ItemType d)=>{ return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2))._1349288798; }));
    }
} else {
    if(Source is System.Linq.IQueryable<ItemType>) {
        System.Linq.IQueryable<ItemType> d=(Source as System.Linq.IQueryable<ItemType>);
        System.Linq.Expressions.ParameterExpression param=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
        System.Linq.Expressions.MemberExpression body=System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param,typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1349288798",System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance,null,new System.Type[]{},null));
        System.Linq.Expressions.ParameterExpression[] parameters=new System.Linq.Expressions.ParameterExpression[1];
        parameters[0]=param;
        System.Linq.Expressions.Expression<System.Func<ItemType,System.Nullable<bool>>>f=System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,System.Nullable<bool>>>(body,parameters);
        dt=System.Linq.Queryable.OrderByDescending<ItemType,System.Nullable<bool>>(d,f);
    } else {
        dt=System.Linq.Enumerable.OrderByDescending<ItemType,System.Nullable<bool>>(Source,new System.Func<ItemType,System.Nullable<bool>>((ItemType d)=>{ return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2))._1349288798; }));
    }
}
// The sort column refines nothing until the first key is set, so it must stay after it; failure
// stops with null.
if(QueryContext.SortColumn != null) { QueryContext.SortColumn.SortNode.ApplySort(ref dt,out succeeded); if(!succeeded) { return null; } }
// Appends ordering for enabled FilterNames columns not yet in SortedColumns, stopping with null at
// the first failed Append.
if(FilterNames != null && FilterNames.Length>0) { System.Collections.Generic.IEnumerable<FileNode>f=QueryContext.Columns.Where(d=>{ return FilterNames.Contains(d.Name); }); FileNode[]g=QueryContext.SortedColumns; foreach(FileNode p in f) { if(p.Disabled || (p.Parent != null && p.Parent.Disabled)) { continue; } bool s=false; foreach(FileNode t in g) { if(t.Name == p.Name) { s=true; break; } } if(!s) { AppendResult result; p.SortNode.Append(ref dt,QueryContext.IsAscending,out result,out succeeded); if(!succeeded) { return null; } } } }
{
System.Linq.Expressions.Expression<System.Func<ItemType,bool>>filterExpr=null;
System.Func<ItemType,bool> predicate=null;
System.Func<ItemType,bool>combined=null;
System.Linq.Expressions.ParameterExpression param;
// One parameter object for every filter body, taken from FilterExpression or the cached parameter
// field.
if(FilterExpression != null) { param=FilterExpression.Parameters[0]; } else { if(parameter == null) { parameter=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d"); } param=parameter; }
// Filter built from FilterNames; its failure returns null on the next line.
BuildPredicate(entry,FilterNames,param,out filterExpr,out predicate,out succeeded);
if(!succeeded) { return null; }
// Both filters present: AndAlso of the bodies plus the combined delegate; otherwise
// FilterExpression with FilterPredicate alone, or BuildPredicate's output alone.
if(FilterExpression != null) { if(filterExpr != null) { System.Linq.Expressions.Expression body=System.Linq.Expressions.Expression.AndAlso(filterExpr.Body,FilterExpression.Body); System.Linq.Expressions.ParameterExpression[] parameters=new System.Linq.Expressions.ParameterExpression[1]; parameters[0]=param; filterExpr=System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,bool>>(body,parameters); combined=(ItemType d)=>{ return predicate.Invoke(d) && FilterPredicate.Invoke(d); }; } else { filterExpr=FilterExpression; predicate=FilterPredicate; } }
// Applies the expression to IQueryable sequences and the matching delegate to others, keeping the
// earlier order.
if(filterExpr != null) { if(dt is System.Linq.IQueryable<ItemType>) { dt=System.Linq.Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)dt),filterExpr); } else { dt=System.Linq.Enumerable.Where<ItemType>(dt,((combined == null)?predicate:combined)); } }
}
// Returns the deferred query, which runs when enumerated.
return dt;
 }
}
}
}
