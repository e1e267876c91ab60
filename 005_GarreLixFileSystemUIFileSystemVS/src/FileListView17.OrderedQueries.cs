/*
 * Builds sorted and filtered sequences of file entries for a file list view. Three nested query
 * types each order the source by a different entry property: read-only flag, sort key or archive
 * flag. A fourth only stores names and clones itself. Each Enumerate call runs one pipeline: a
 * primary order in the direction from QueryContext.IsAscending, then the next sort node's
 * ContinueSort, then Append for each requested, enabled, not-yet-active sort node, and finally a
 * Where from BuildPredicate, optionally AND-ed with FilterExpression. Any stage that reports
 * failure through its out flag ends the call with null.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;

    using System;
    using System.Security.Cryptography;
    using System.Data.Linq;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.Collections.Generic;

    using System.Windows;
    
    using System.Data.Linq.Mapping;
    using System.Data.Linq.SqlClient;
    
    using GarreLix.FileSystem.Data.FileSystemVShellDB;

    public partial class FileListView17 : DependencyObject, IPagedDocument
    {
        public partial class CloneableQuery<ItemType>: FileListView17.QueryBase<ItemType> where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Orders Source by IsReadOnly, then refines and filters it. success starts true and is
            /// cleared only by ContinueSort, Append or BuildPredicate, in which case null comes
            /// back, so callers must test success before using the result.
            /// </summary>
            public override System.Collections.Generic.IEnumerable< ItemType> Enumerate( GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
            {
                System.Collections.Generic.IEnumerable<ItemType> result;
                success= true;
                if(QueryContext.IsAscending)
                {
                    // The IQueryable test decides whether ordering goes to the query provider as
                    // an expression tree or runs in memory through Enumerable. Keeping the
                    // queryable form lets the later Where compose onto the same provider query.
                    if(Source is IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> source=Queryable.AsQueryable<ItemType>(Source);
                        var parameter1=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
                        // Builds the tree for d => (d as FileEntry9).IsReadOnly by hand, reading
                        // the property through the IFileEntry getter found by reflection. The
                        // empty Type[] selects the parameterless getter; if none exists, GetMethod
                        // returns null and Expression.Property throws.
                        var memberExpression1=System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter1,typeof(Data.FileSystemVShellDB.FileEntry9)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_IsReadOnly",System.Reflection.BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance,null,new Type[]{},null));
                       // Ordering by bool puts false before true, so writable entries come first
                       // in ascending order.
                       result=System.Linq.Queryable.OrderBy<ItemType,bool>(source,System.Linq.Expressions.Expression.Lambda<Func<ItemType,bool>>(memberExpression1,parameter1));
                    }
                    else
                    {
                        // In-memory counterpart of the tree above, with the same key and the same
                        // false-then-true order.
                        result=System.Linq.Enumerable.OrderBy<ItemType,bool>(Source,d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).IsReadOnly);
                    }
                }
                else
                {
                    if(Source is IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> source=Queryable.AsQueryable<ItemType>(Source);
                        var parameter1=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
                        var memberExpression1=System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter1,typeof(Data.FileSystemVShellDB.FileEntry9)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_IsReadOnly",System.Reflection.BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance,null,new Type[]{},null));
                       // Descending reverses the key, placing read-only entries ahead of writable
                       // ones.
                       result=System.Linq.Queryable.OrderByDescending<ItemType,bool>(source,System.Linq.Expressions.Expression.Lambda<Func<ItemType,bool>>(memberExpression1,parameter1));
                    }
                    else
                    {
                        result=System.Linq.Enumerable.OrderByDescending<ItemType,bool>(Source,d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).IsReadOnly);
                    }
                }
                // The following sort node refines the primary order. ContinueSort may replace
                // result through ref, so the later IQueryable test sees whatever sequence it hands
                // back.
                if(QueryContext.NextSortNode!=null)
                {
                    QueryContext.NextSortNode.Sorter.ContinueSort<ItemType>(ref result,out success);
                    if(!success)
                    {
                        return(null);
                    }
                }
            // Extra sort nodes are appended only when NameFilter lists names; a null or empty
            // array skips this whole stage.
            if(NameFilter!=null&&NameFilter.Length>0)
            {
                 // Lazy filter over SortNodes, so nodes are visited in SortNodes order, not
                 // NameFilter order. With NameFilter {"Size","Name"} and SortNodes ordered Name,
                 // Size, Name is appended before Size.
                 System.Collections.Generic.IEnumerable<FileNode> requestedNodes= System.Linq.Enumerable.Where<FileNode>(QueryContext.SortNodes,d=>NameFilter.Contains(d.Name));
                    var usedNodes=QueryContext.ActiveNodes;
            foreach(var node in requestedNodes)
            {
                if(node.IsDisabled)
                {
                    continue;
                }
                // Only the direct parent's IsDisabled is checked; a node is skipped when it or its
                // parent is disabled.
                if(node.Parent!=null&&node.Parent.IsDisabled)
                {
                    continue;
                }
                // A node whose name matches any entry in ActiveNodes already takes part in the
                // sort and is skipped. The match is by Name alone, found by a linear scan for each
                // node.
                bool alreadyUsed=false;
                foreach(var usedNode in usedNodes)
                {
                    if(usedNode.Name==node.Name)
                    {
                        alreadyUsed=true;
                        break;
                    }
                }
                if(alreadyUsed)
                {
                    continue;
                }
                AppendResult appendResult;

                // Append receives the current direction and may replace result. A failure ends the
                // whole call with null, discarding the ordering built so far.
                node.Sorter.Append<ItemType>(ref result,QueryContext.IsAscending,out appendResult,out success);
                if(!success)
                {
                    return(null);
                }
            }
            }
                  Expression<Func<ItemType,bool>> expression;
            Func<ItemType,bool> ienumerableExpression;
            Func<ItemType,bool> combinedExpression=null;
            ParameterExpression parameter;
        // The predicate must share FilterExpression's parameter so that joining both bodies with
        // AndAlso yields one lambda whose references to d bind to a single ParameterExpression.
        // Without a FilterExpression, a parameter is created once and cached in this.parameter for
        // later calls.
        if(FilterExpression!=null)
        {
            parameter=FilterExpression.Parameters[0];
        }
        else
        {
            if(this.parameter==null)            
            {
                this.parameter=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
            }
            parameter=this.parameter;
        }
        // BuildPredicate yields two forms over the same parameter: an expression tree for
        // queryable results and a delegate for in-memory ones.
        BuildPredicate(entry,NameFilter,parameter,out expression,out ienumerableExpression,out success);
        if(!success)
        {
            return(null);
        }
        if(FilterExpression!=null)
        {
            if(expression!=null)
            {
                // Both bodies are joined under the shared parameter. The matching delegate
                // evaluates the built predicate first and calls FilterPredicate only when it
                // passes.
                var bodyExpression1=System.Linq.Expressions.Expression.AndAlso(expression.Body,FilterExpression.Body);
                expression=System.Linq.Expressions.Expression.Lambda<Func<ItemType,bool>>(bodyExpression1,parameter);
                combinedExpression=delegate(ItemType d){return(ienumerableExpression(d)&&FilterPredicate(d));};
            }
            else
            {
                // With no predicate of its own, FilterExpression and FilterPredicate stand in for
                // both forms, so the external filter still applies.
                expression=FilterExpression;
                ienumerableExpression=FilterPredicate;
            }
        }
                // When neither BuildPredicate nor FilterExpression supplies an expression, the
                // ordered sequence is returned unfiltered.
                if(expression!=null)
                { 
                    // result may have been replaced by ContinueSort or Append, so the queryable
                    // test is made again here rather than reusing the earlier check on Source.
                    if(result is IQueryable<ItemType>)
                    {
                        result=Queryable.Where<ItemType>(Queryable.AsQueryable<ItemType>(result),expression);
                    }
                    else
                    {
                        // combinedExpression is non-null only when both predicates were present;
                        // otherwise the single delegate is used.
                        result=Enumerable.Where<ItemType>(result, combinedExpression??ienumerableExpression);
                    }
                }
                return(result);
            }
        }
            /// <summary>
            /// Same pipeline, ordered by the integer SortKey, with the requested sort nodes taken
            /// from the names given to the constructor.
            /// </summary>
            public class PriorityOrderedQuery<ItemType>: FileListView17.QueryBase<ItemType> where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names of sort nodes to append after the primary order, also handed to
            /// BuildPredicate; null or empty means none are appended.
            /// </summary>
            protected string[] RequestedNames=null;
            
            
            public PriorityOrderedQuery(String[]names)
            {
                RequestedNames=names;
            }
            /// <summary>
            /// The copy shares the same RequestedNames array instance and takes over ParameterExpr;
            /// this initializer sets no other state.
            /// </summary>
            public override IQueryCopy Clone()
            {
                 return new PriorityOrderedQuery<ItemType>(RequestedNames){ParameterExpr=ParameterExpr};
            }
            
            public override System.Collections.Generic.IEnumerable< ItemType> Enumerate( GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
            {
                System.Collections.Generic.IEnumerable<ItemType> result;
                success= true;
                if(QueryContext.IsAscending)
                {
                    if(Source is IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> source=Queryable.AsQueryable<ItemType>(Source);
                        var parameter1=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
                        var memberExpression1=System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter1,typeof(Data.FileSystemVShellDB.FileEntry9)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_SortKey",System.Reflection.BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance,null,new Type[]{},null));
                       // Integer keys order numerically: SortKey values 3, 1, 2 come out 1, 2, 3
                       // ascending and 3, 2, 1 descending.
                       result=System.Linq.Queryable.OrderBy<ItemType,int>(source,System.Linq.Expressions.Expression.Lambda<Func<ItemType,int>>(memberExpression1,parameter1));
                    }
                    else
                    {
                        // The explicit cast to IFileEntry makes the in-memory key read the same
                        // SortKey getter that the expression tree uses.
                        result=System.Linq.Enumerable.OrderBy<ItemType,int>(Source,d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).SortKey);
                    }
                }
                else
                {
                    if(Source is IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> source=Queryable.AsQueryable<ItemType>(Source);
                        var parameter1=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
                        var memberExpression1=System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter1,typeof(Data.FileSystemVShellDB.FileEntry9)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_SortKey",System.Reflection.BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance,null,new Type[]{},null));
                       result=System.Linq.Queryable.OrderByDescending<ItemType,int>(source,System.Linq.Expressions.Expression.Lambda<Func<ItemType,int>>(memberExpression1,parameter1));
                    }
                    else
                    {
                        result=System.Linq.Enumerable.OrderByDescending<ItemType,int>(Source,d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).SortKey);
                    }
                }
                if(QueryContext.NextSortNode!=null)
                {
                    // A failed refinement returns null before any sort nodes are appended or
                    // filters applied.
                    QueryContext.NextSortNode.Sorter.ContinueSort<ItemType>(ref result,out success);
                    if(!success)
                    {
                        return(null);
                    }
                }
            if(RequestedNames!=null&&RequestedNames.Length>0)
            {
                 // Selection is lazy and follows SortNodes order, as in the read-only query.
                 System.Collections.Generic.IEnumerable<FileNode> requestedNodes= System.Linq.Enumerable.Where<FileNode>(QueryContext.SortNodes,d=>RequestedNames.Contains(d.Name));
                    var usedNodes=QueryContext.ActiveNodes;
            foreach(var node in requestedNodes)
            {
                if(node.IsDisabled)
                {
                    continue;
                }
                if(node.Parent!=null&&node.Parent.IsDisabled)
                {
                    continue;
                }
                bool alreadyUsed=false;
                foreach(var usedNode in usedNodes)
                {
                    if(usedNode.Name==node.Name)
                    {
                        alreadyUsed=true;
                        break;
                    }
                }
                if(alreadyUsed)
                {
                    continue;
                }
                AppendResult appendResult;

                // Each append runs in the same direction as the primary SortKey order.
                node.Sorter.Append<ItemType>(ref result,QueryContext.IsAscending,out appendResult,out success);
                if(!success)
                {
                    return(null);
                }
            }
            }
                  Expression<Func<ItemType,bool>> expression;
            Func<ItemType,bool> ienumerableExpression;
            Func<ItemType,bool> combinedExpression=null;
            ParameterExpression parameter;
        if(FilterExpression!=null)
        {
            parameter=FilterExpression.Parameters[0];
        }
        else
        {
            if(this.parameter==null)            
            {
                this.parameter=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
            }
            parameter=this.parameter;
        }
        // RequestedNames serves both as the list of sort nodes to append and as the name list for
        // the predicate.
        BuildPredicate(entry,RequestedNames,parameter,out expression,out ienumerableExpression,out success);
        if(!success)
        {
            return(null);
        }
        if(FilterExpression!=null)
        {
            if(expression!=null)
            {
                var bodyExpression1=System.Linq.Expressions.Expression.AndAlso(expression.Body,FilterExpression.Body);
                expression=System.Linq.Expressions.Expression.Lambda<Func<ItemType,bool>>(bodyExpression1,parameter);
                // The delegate captures ienumerableExpression, so it reads the value
                // BuildPredicate produced for this call.
                combinedExpression=delegate(ItemType d){return(ienumerableExpression(d)&&FilterPredicate(d));};
            }
            else
            {
                expression=FilterExpression;
                ienumerableExpression=FilterPredicate;
            }
        }
                if(expression!=null)
                { 
                    if(result is IQueryable<ItemType>)
                    {
                        // The queryable branch uses only the combined expression tree; the
                        // delegates apply to in-memory sequences alone.
                        result=Queryable.Where<ItemType>(Queryable.AsQueryable<ItemType>(result),expression);
                    }
                    else
                    {
                        result=Enumerable.Where<ItemType>(result, combinedExpression??ienumerableExpression);
                    }
                }
                return(result);
            }
        }
            /// <summary>
            /// Same pipeline, ordered by the nullable ArchiveProperty.
            /// </summary>
            public class FlagOrderedQuery<ItemType>: FileListView17.QueryBase<ItemType> where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            protected string[] RequestedNames=null;
            
            
            /// <summary>
            /// The names array is stored as given, without copying.
            /// </summary>
            public FlagOrderedQuery(String[]names)
            {
                RequestedNames=names;
            }

            public override IQueryCopy Clone()
            {
                 // Like the other clones, this shares RequestedNames and copies only
                 // ParameterExpr.
                 return new FlagOrderedQuery<ItemType>(RequestedNames){ParameterExpr=ParameterExpr};
            }
            
            public override System.Collections.Generic.IEnumerable< ItemType> Enumerate( GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
            {
                System.Collections.Generic.IEnumerable<ItemType> result;
                success= true;
                if(QueryContext.IsAscending)
                {
                    if(Source is IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> source=Queryable.AsQueryable<ItemType>(Source);
                        var parameter1=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
                        var memberExpression1=System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter1,typeof(Data.FileSystemVShellDB.FileEntry9)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_ArchiveProperty",System.Reflection.BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance,null,new Type[]{},null));
                       // The key type is Boolean? here, so the lambda is typed
                       // Func<ItemType,Boolean?> to match the getter's return type;
                       // Expression.Lambda throws when the body type differs from the delegate's
                       // result type.
                       result=System.Linq.Queryable.OrderBy<ItemType,Boolean?>(source,System.Linq.Expressions.Expression.Lambda<Func<ItemType,Boolean?>>(memberExpression1,parameter1));
                    }
                    else
                    {
                        // In memory, null compares lowest under the default comparer for bool?, so
                        // ascending yields null, false, true and descending yields true, false,
                        // null.
                        result=System.Linq.Enumerable.OrderBy<ItemType,Boolean?>(Source,d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).ArchiveProperty);
                    }
                }
                else
                {
                    if(Source is IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> source=Queryable.AsQueryable<ItemType>(Source);
                        var parameter1=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
                        var memberExpression1=System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter1,typeof(Data.FileSystemVShellDB.FileEntry9)),typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_ArchiveProperty",System.Reflection.BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance,null,new Type[]{},null));
                       result=System.Linq.Queryable.OrderByDescending<ItemType,Boolean?>(source,System.Linq.Expressions.Expression.Lambda<Func<ItemType,Boolean?>>(memberExpression1,parameter1));
                    }
                    else
                    {
                        result=System.Linq.Enumerable.OrderByDescending<ItemType,Boolean?>(Source,d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).ArchiveProperty);
                    }
                }
                if(QueryContext.NextSortNode!=null)
                {
                    // ContinueSort refines the ArchiveProperty order in place through ref.
                    QueryContext.NextSortNode.Sorter.ContinueSort<ItemType>(ref result,out success);
                    if(!success)
                    {
                        return(null);
                    }
                }
            if(RequestedNames!=null&&RequestedNames.Length>0)
            {
                 System.Collections.Generic.IEnumerable<FileNode> requestedNodes= System.Linq.Enumerable.Where<FileNode>(QueryContext.SortNodes,d=>RequestedNames.Contains(d.Name));
                    var usedNodes=QueryContext.ActiveNodes;
            foreach(var node in requestedNodes)
            {
                if(node.IsDisabled)
                {
                    continue;
                }
                if(node.Parent!=null&&node.Parent.IsDisabled)
                {
                    continue;
                }
                bool alreadyUsed=false;
                foreach(var usedNode in usedNodes)
                {
                    if(usedNode.Name==node.Name)
                    {
                        alreadyUsed=true;
                        break;
                    }
                }
                if(alreadyUsed)
                {
                    continue;
                }
                AppendResult appendResult;

                // Skipped nodes are neither appended nor counted toward failure; only an Append
                // call can clear success here.
                node.Sorter.Append<ItemType>(ref result,QueryContext.IsAscending,out appendResult,out success);
                if(!success)
                {
                    return(null);
                }
            }
            }
                  Expression<Func<ItemType,bool>> expression;
            Func<ItemType,bool> ienumerableExpression;
            Func<ItemType,bool> combinedExpression=null;
            ParameterExpression parameter;
        if(FilterExpression!=null)
        {
            parameter=FilterExpression.Parameters[0];
        }
        else
        {
            if(this.parameter==null)            
            {
                this.parameter=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
            }
            parameter=this.parameter;
        }
        // A null return from the predicate stage discards all ordering done above.
        BuildPredicate(entry,RequestedNames,parameter,out expression,out ienumerableExpression,out success);
        if(!success)
        {
            return(null);
        }
        if(FilterExpression!=null)
        {
            if(expression!=null)
            {
                var bodyExpression1=System.Linq.Expressions.Expression.AndAlso(expression.Body,FilterExpression.Body);
                expression=System.Linq.Expressions.Expression.Lambda<Func<ItemType,bool>>(bodyExpression1,parameter);
                // Short-circuit evaluation means FilterPredicate never runs for entries the built
                // predicate already rejects.
                combinedExpression=delegate(ItemType d){return(ienumerableExpression(d)&&FilterPredicate(d));};
            }
            else
            {
                expression=FilterExpression;
                ienumerableExpression=FilterPredicate;
            }
        }
                if(expression!=null)
                { 
                    if(result is IQueryable<ItemType>)
                    {
                        result=Queryable.Where<ItemType>(Queryable.AsQueryable<ItemType>(result),expression);
                    }
                    else
                    {
                        // The in-memory Where is deferred, so predicates run only when the caller
                        // enumerates the result.
                        result=Enumerable.Where<ItemType>(result, combinedExpression??ienumerableExpression);
                    }
                }
                return(result);
            }
        }
            public partial class OrderedNameFilterQuery<ItemType>: FileListView17.QueryBase<ItemType> where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names stored by the constructor; within this code only the constructor and Clone use
            /// them.
            /// </summary>
            protected string[] FilterNames=null;
            
            
            public OrderedNameFilterQuery(String[]names)
            {
                FilterNames=names;
            }

            public override IQueryCopy Clone()
            {
                 // The clone shares the FilterNames array and copies ParameterExpr, matching the
                 // clones of the other query types.
                 return new OrderedNameFilterQuery<ItemType>(FilterNames){ParameterExpr=ParameterExpr};
            }
        }         
    }
}
