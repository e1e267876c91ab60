/*
 * Builds the ordered and filtered item sequences for a file list, with one query class per sort
 * key. Each BuildQuery follows the same fixed path. It orders Source by its own key, either
 * ascending or descending as QueryContext asks. It lets the primary sort node's Sorter refine that
 * order, then appends sorters for the named nodes not already sorted. Last, it narrows the result
 * with BuildFilter's predicate joined to any FilterExpression. Each step works through IQueryable
 * expression trees when Source is queryable, and through in-memory delegates when it is not.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView6
    {
        public partial class NameFilterQuery<ItemType> : FileListView6.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
                // Its own order, first in a page's continuation: the root's MimeType (_1826570197).
                protected override string[] SortFields { get { return new[] { "MimeType" }; } }
                /// <summary>
                /// Returns the query through a deferred pipeline and reports through success
                /// whether every stage worked. On failure the result is null rather than an empty
                /// sequence, so callers must check success first.
                /// </summary>
                public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean success)
                {
                    System.Collections.Generic.IEnumerable<ItemType> s;
                    
                    // Starts true and stays true unless ApplySort, Append or BuildFilter sets it
                    // false, and each of those is followed by an early return.
                    success = true;
                    
                    if (QueryContext.SortAscending)
                    {
                        // A queryable Source keeps the ordering as an expression tree that the
                        // provider can translate; any other enumerable gets a compiled lambda
                        // instead.
                        if(Source is System.Linq.IQueryable<ItemType>)
                        {
                            // AsQueryable on something that is already IQueryable<ItemType> hands
                            // back that same object, so this only fixes the static type.
                            System.Linq.IQueryable<ItemType> iq = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                            System.Linq.Expressions.ParameterExpression pe37405 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            // The key is read through an `as` cast to FileEntry10, using the
                            // getter that reflection finds on IFileEntry. The ordering therefore
                            // assumes that Source items are FileEntry10 instances.
                            System.Linq.Expressions.MemberExpression me37405 = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(pe37405, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1826570197", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null));
                            // The lambda's result type must match the getter's return type, here
                            // string, or Expression.Lambda throws.
                            s = System.Linq.Queryable.OrderBy(iq, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.String>>(me37405, pe37405)); 
                
                        }
                        else
                            s = System.Linq.Enumerable.OrderBy(Source, d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)._1826570197 );
                    }
                    else
                    {
                        if(Source is System.Linq.IQueryable<ItemType>)
                        {
                            System.Linq.IQueryable<ItemType> iq = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                            System.Linq.Expressions.ParameterExpression pe28841 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            System.Linq.Expressions.MemberExpression me28841 = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(pe28841, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1826570197", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null));
                            s = System.Linq.Queryable.OrderByDescending(iq, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.String>>(me28841, pe28841));
                
                        }
                        else
                            s = System.Linq.Enumerable.OrderByDescending(Source, d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)._1826570197 );
                    }
                
                    // The primary node's sorter gets the sequence by ref, so it can replace it
                    // with a further-ordered one. This step runs after this class's own order and
                    // before the appended sorters.
                    if(QueryContext.PrimarySortNode != null)
                    { 
                        QueryContext.PrimarySortNode.Sorter.ApplySort<ItemType>(ref s, out success);
                        if(!success)
                            return null;
                    }
                
                    // A null or empty FilterNames skips the whole append stage, and the sequence
                    // keeps only the orders applied so far.
                    if(FilterNames != null && FilterNames.Length > 0)
                    {
                        System.Collections.Generic.IEnumerable<FileNode> sub;
                        // Deferred query, enumerated by the foreach below; Contains scans
                        // FilterNames linearly for every node in AllNodes.
                        sub = from node in QueryContext.AllNodes where FilterNames.Contains(node.Name) select node;
                        FileNode[] pv = QueryContext.SortedNodes;
                        foreach(FileNode ft in sub)
                        {
                            // The && binds tighter than ||, so the referenced node is checked only
                            // when it exists. A node is skipped if it or its referenced node is
                            // excluded.
                            if(ft.IsExcluded || ft.ReferencedNode != null && ft.ReferencedNode.IsExcluded)
                                continue;
                
                            System.Boolean found = false;
                            // A node that already appears in SortedNodes by Name is not appended
                            // again. For example, with SortedNodes named A and B, a filtered node
                            // B is skipped and a filtered node C is appended.
                            foreach(FileNode vr in pv)
                                if(vr.Name == ft.Name)
                                {
                                    found = true;
                                    break;
                                }
                            if(found)
                                continue;
                
                            AppendResult mx;
                            // Each appended sorter extends the order in AllNodes enumeration
                            // order, using the same direction as the base sort. The first failure
                            // aborts the whole build.
                            ft.Sorter.Append<ItemType>(ref s, QueryContext.SortAscending, out mx, out success);
                            if(!success)
                                return null;
                        }
                    }
                
                    System.Linq.Expressions.Expression<System.Func<ItemType, bool>> fPn4Ex = null;
                    System.Func<ItemType, bool> fDn4Ex = null;
                    System.Func<ItemType, bool> fDn4ExAll = null;
                    // BuildFilter's body and FilterExpression's body must share one
                    // ParameterExpression to be joined under one lambda. So the caller's parameter
                    // is reused, or else one is created once and cached in FilterParameter for
                    // later calls.
                    System.Linq.Expressions.ParameterExpression peParam = FilterExpression != null ? FilterExpression.Parameters[0] : (FilterParameter ?? (FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
                    // Produces both forms of the built-in predicate: an expression tree for
                    // queryable sequences and a delegate for in-memory ones. Either may come back
                    // null when there is nothing to filter.
                    BuildFilter(entry, FilterNames, peParam, out fPn4Ex, out fDn4Ex, out success);
                    if(!success)
                        return null;
                
                    if(FilterExpression != null) // create filter
                    {
                        if(fPn4Ex != null) 
                        {
                            // The two bodies are joined with AndAlso over the shared peParam, so a
                            // row must pass both predicates.
                            fPn4Ex = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(fPn4Ex.Body, FilterExpression.Body), peParam);
                            // The delegate form combines the same two tests with &&, so
                            // FilterDelegate runs only for items that the built filter accepts.
                            fDn4ExAll = (d) => { return (fDn4Ex(d) && FilterDelegate(d)); };
                        }
                        else
                        {
                            // With no built filter, the caller's expression and delegate are used
                            // unchanged.
                            fPn4Ex = FilterExpression;
                            fDn4Ex = FilterDelegate;
                        }
                    }
                    // When neither a built filter nor a FilterExpression exists, no Where is
                    // added.
                    if(fPn4Ex != null) // filter
                    {
                        // The sort and append steps may have changed the sequence's kind, so the
                        // check is made on the current sequence and not on Source.
                        if (s is System.Linq.IQueryable<ItemType>)
                            s = System.Linq.Queryable.Where(((System.Linq.IQueryable<ItemType>)s).AsQueryable(), fPn4Ex);
                        else
                            s = System.Linq.Enumerable.Where(s, fDn4ExAll ?? fDn4Ex);
                    }
                
                
                    // Nothing has run yet; ordering and filtering happen when the caller
                    // enumerates the sequence.
                    return s;
                }
        }
        /// <summary>
        /// Orders entries by the nullable DateTime key __1124629653 and keeps its own FilterNames
        /// list, which limits the nodes whose sorters get appended.
        /// </summary>
        public class DateSortedView<ItemType> : FileListView6.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
                        // Its own order, first in a page's continuation: the root's CreateTime (__1124629653).
                        protected override string[] SortFields { get { return new[] { "CreateTime" }; } }
                        /// <summary>
                        /// Null leaves the append stage out of BuildQuery.
                        /// </summary>
                        protected System.String[] FilterNames = null;
                        public DateSortedView(System.String[] filterNames) { FilterNames = filterNames; }
                        /// <summary>
                        /// The copy shares the same FilterNames array reference and takes over
                        /// ParameterExpr.
                        /// </summary>
                        public override IQueryCopy Clone()
                        {
                            return new FileListView6.DateSortedView<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
                        }
                
                /// <summary>
                /// Runs the same pipeline as the other views, but its first key is a DateTime?. On
                /// failure it returns null with success false.
                /// </summary>
                public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean success)
                {
                    System.Collections.Generic.IEnumerable<ItemType> d;
                    
                    success = true;
                    
                    if (QueryContext.SortAscending)
                    {
                        if(Source is System.Linq.IQueryable<ItemType>)
                        {
                            System.Linq.IQueryable<ItemType> iq = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                            System.Linq.Expressions.ParameterExpression pe37405 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            System.Linq.Expressions.MemberExpression me37405 = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(pe37405, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1124629653", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null));
                            // The lambda must be typed as Nullable<DateTime> to match the getter.
                            // In memory, null dates sort before every real date in ascending
                            // order.
                            d = System.Linq.Queryable.OrderBy(iq, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(me37405, pe37405)); 
                
                        }
                        else
                            d = System.Linq.Enumerable.OrderBy(Source, x => (x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10).__1124629653 );
                    }
                    else
                    {
                        if(Source is System.Linq.IQueryable<ItemType>)
                        {
                            System.Linq.IQueryable<ItemType> iq = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                            System.Linq.Expressions.ParameterExpression pe28841 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            System.Linq.Expressions.MemberExpression me28841 = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(pe28841, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1124629653", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null));
                            // Descending reverses that, so entries without a date come last.
                            d = System.Linq.Queryable.OrderByDescending(iq, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(me28841, pe28841));
                
                        }
                        else
                            d = System.Linq.Enumerable.OrderByDescending(Source, x => (x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10).__1124629653 );
                    }
                
                    // The primary sorter refines the date order and can replace d; a failure stops
                    // the build.
                    if(QueryContext.PrimarySortNode != null)
                    { 
                        QueryContext.PrimarySortNode.Sorter.ApplySort<ItemType>(ref d, out success);
                        if(!success)
                            return null;
                    }
                
                    if(FilterNames != null && FilterNames.Length > 0)
                    {
                        System.Collections.Generic.IEnumerable<FileNode> sub;
                        // Looks up the nodes whose names are in this view's FilterNames, in
                        // AllNodes order.
                        sub = from node in QueryContext.AllNodes where FilterNames.Contains(node.Name) select node;
                        FileNode[] pv = QueryContext.SortedNodes;
                        foreach(FileNode ft in sub)
                        {
                            // Excluded nodes, and nodes whose referenced node is excluded, add no
                            // sort.
                            if(ft.IsExcluded || ft.ReferencedNode != null && ft.ReferencedNode.IsExcluded)
                                continue;
                
                            System.Boolean found = false;
                            // The match is made by exact Name equality against the nodes that are
                            // already sorted.
                            foreach(FileNode vr in pv)
                                if(vr.Name == ft.Name)
                                {
                                    found = true;
                                    break;
                                }
                            if(found)
                                continue;
                
                            AppendResult mx;
                            // Appending can fail for a single node, and then the partly built
                            // sequence is dropped.
                            ft.Sorter.Append<ItemType>(ref d, QueryContext.SortAscending, out mx, out success);
                            if(!success)
                                return null;
                        }
                    }
                
                    System.Linq.Expressions.Expression<System.Func<ItemType, bool>> fPn27K = null;
                    System.Func<ItemType, bool> fDn27K = null;
                    System.Func<ItemType, bool> fDn27KAll = null;
                    // The parameter is reused so that the filter bodies can be combined without a
                    // parameter the lambda does not bind.
                    System.Linq.Expressions.ParameterExpression peParam = FilterExpression != null ? FilterExpression.Parameters[0] : (FilterParameter ?? (FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
                    BuildFilter(entry, FilterNames, peParam, out fPn27K, out fDn27K, out success);
                    if(!success)
                        return null;
                
                    if(FilterExpression != null) // create filter
                    {
                        if(fPn27K != null) 
                        {
                            // Both conditions must hold; the combined lambda uses peParam, which
                            // both bodies reference.
                            fPn27K = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(fPn27K.Body, FilterExpression.Body), peParam);
                            fDn27KAll = (x) => { return (fDn27K(x) && FilterDelegate(x)); };
                        }
                        else
                        {
                            fPn27K = FilterExpression;
                            fDn27K = FilterDelegate;
                        }
                    }
                    // Only a non-null predicate adds a Where stage.
                    if(fPn27K != null) // filter
                    {
                        // Queryable sequences take the expression and others take the delegate, so
                        // the provider never receives a compiled delegate.
                        if (d is System.Linq.IQueryable<ItemType>)
                            d = System.Linq.Queryable.Where(((System.Linq.IQueryable<ItemType>)d).AsQueryable(), fPn27K);
                        else
                            d = System.Linq.Enumerable.Where(d, fDn27KAll ?? fDn27K);
                    }
                
                
                    // Returned lazily, so later changes to Source are seen when the caller
                    // enumerates.
                    return d;
                }
        }
        /// <summary>
        /// Orders entries by the nullable Boolean key __1539410377, then applies the shared primary
        /// sort, append and filter steps.
        /// </summary>
        public class FlagSortedView<ItemType> : FileListView6.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
                        // Its own order, first in a page's continuation: the root's IsDirectory (__1539410377).
                        protected override string[] SortFields { get { return new[] { "IsDirectory" }; } }
                        protected System.String[] FilterNames = null;
                        /// <summary>
                        /// The given array is stored as it is, and the view later reads it during
                        /// each BuildQuery.
                        /// </summary>
                        public FlagSortedView(System.String[] filterNames) { FilterNames = filterNames; }
                        public override IQueryCopy Clone()
                        {
                            // The clone gets the same FilterNames array and the current
                            // ParameterExpr.
                            return new FileListView6.FlagSortedView<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
                        }
                
                /// <summary>
                /// Produces the ordered and filtered sequence for the flag key; success tells
                /// whether the result can be used.
                /// </summary>
                public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean success)
                {
                    System.Collections.Generic.IEnumerable<ItemType> b;
                    
                    success = true;
                    
                    if (QueryContext.SortAscending)
                    {
                        if(Source is System.Linq.IQueryable<ItemType>)
                        {
                            System.Linq.IQueryable<ItemType> iq = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                            System.Linq.Expressions.ParameterExpression pe37405 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            System.Linq.Expressions.MemberExpression me37405 = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(pe37405, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1539410377", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null));
                            // The lambda's result type is Nullable<bool>. In memory, ascending
                            // order puts null first, then false, then true; for example, null,
                            // true and false become null, false, true.
                            b = System.Linq.Queryable.OrderBy(iq, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(me37405, pe37405)); 
                
                        }
                        else
                            b = System.Linq.Enumerable.OrderBy(Source, d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10).__1539410377 );
                    }
                    else
                    {
                        if(Source is System.Linq.IQueryable<ItemType>)
                        {
                            System.Linq.IQueryable<ItemType> iq = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                            System.Linq.Expressions.ParameterExpression pe28841 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            System.Linq.Expressions.MemberExpression me28841 = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(pe28841, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1539410377", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null));
                            b = System.Linq.Queryable.OrderByDescending(iq, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(me28841, pe28841));
                
                        }
                        else
                            b = System.Linq.Enumerable.OrderByDescending(Source, d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10).__1539410377 );
                    }
                
                    if(QueryContext.PrimarySortNode != null)
                    { 
                        // The sorter may wrap b in further ordering; on failure the method returns
                        // null at once.
                        QueryContext.PrimarySortNode.Sorter.ApplySort<ItemType>(ref b, out success);
                        if(!success)
                            return null;
                    }
                
                    if(FilterNames != null && FilterNames.Length > 0)
                    {
                        System.Collections.Generic.IEnumerable<FileNode> sub;
                        // The query is evaluated only when the foreach walks it.
                        sub = from node in QueryContext.AllNodes where FilterNames.Contains(node.Name) select node;
                        FileNode[] pv = QueryContext.SortedNodes;
                        foreach(FileNode ft in sub)
                        {
                            // An excluded node contributes no ordering, even when its name is
                            // listed.
                            if(ft.IsExcluded || ft.ReferencedNode != null && ft.ReferencedNode.IsExcluded)
                                continue;
                
                            System.Boolean found = false;
                            // For each candidate this is a linear scan over SortedNodes, so the
                            // cost grows with both list sizes.
                            foreach(FileNode vr in pv)
                                if(vr.Name == ft.Name)
                                {
                                    found = true;
                                    break;
                                }
                            if(found)
                                continue;
                
                            AppendResult mx;
                            // The direction passed here matches the one used for the base order.
                            ft.Sorter.Append<ItemType>(ref b, QueryContext.SortAscending, out mx, out success);
                            if(!success)
                                return null;
                        }
                    }
                
                    System.Linq.Expressions.Expression<System.Func<ItemType, bool>> fPn66Q = null;
                    System.Func<ItemType, bool> fDn66Q = null;
                    System.Func<ItemType, bool> fDn66QAll = null;
                    // Using FilterExpression's own parameter keeps its body valid when that body
                    // is placed inside a new lambda.
                    System.Linq.Expressions.ParameterExpression peParam = FilterExpression != null ? FilterExpression.Parameters[0] : (FilterParameter ?? (FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
                    BuildFilter(entry, FilterNames, peParam, out fPn66Q, out fDn66Q, out success);
                    if(!success)
                        return null;
                
                    if(FilterExpression != null) // create filter
                    {
                        if(fPn66Q != null) 
                        {
                            // The combined tree ties BuildFilter's condition to FilterExpression
                            // with a short-circuit AND.
                            fPn66Q = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(fPn66Q.Body, FilterExpression.Body), peParam);
                            // The closure reads the fDn66Q local, whose value is fixed by this
                            // point.
                            fDn66QAll = (h) => { return (fDn66Q(h) && FilterDelegate(h)); };
                        }
                        else
                        {
                            fPn66Q = FilterExpression;
                            fDn66Q = FilterDelegate;
                        }
                    }
                    if(fPn66Q != null) // filter
                    {
                        // The sequence's current type picks which predicate form is applied.
                        if (b is System.Linq.IQueryable<ItemType>)
                            b = System.Linq.Queryable.Where(((System.Linq.IQueryable<ItemType>)b).AsQueryable(), fPn66Q);
                        else
                            b = System.Linq.Enumerable.Where(b, fDn66QAll ?? fDn66Q);
                    }
                
                
                    // The result is still an unevaluated query.
                    return b;
                }
        }
        public partial class FlaggedFileFilter<ItemType> : FileListView6.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
                        /// <summary>
                        /// Holds the names passed to the constructor, or null if none were given.
                        /// </summary>
                        protected System.String[] FileNames = null;
                        public FlaggedFileFilter(System.String[] fileNames) { FileNames = fileNames; }
                        public override IQueryCopy Clone()
                        {
                            // The copy shares this instance's FileNames array and takes over
                            // ParameterExpr.
                            return new FileListView6.FlaggedFileFilter<ItemType>(FileNames) { ParameterExpr = ParameterExpr };
                        }
        }
    }
}
