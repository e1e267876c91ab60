/*
 * Orders a source of file entries by one key, ascending or descending, and then refines the result
 * in a fixed sequence. First the context's sort node is applied, then ordering handlers are
 * appended for named filter nodes that are not already ordered, and last the entries are filtered
 * by a predicate from BuildPredicate merged with any FilterExpression. Three query classes run
 * this same pipeline and differ only in the key they sort by; NameFilter only holds names and
 * clones itself. When any step reports failure, ApplyTo returns null with success false.
 * IQueryable sources keep expression trees that a provider can translate, and other sources use
 * compiled delegates in memory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Linq;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
public partial class FileListView15
{
    public partial class DoubleSortQuery<ItemType> : FileListView15.QueryBase<ItemType> where ItemType : IFileEntry
    {
        // Its own order, first in a page's continuation: its SortValue, the root's FileSize (__446967716).
        protected override string[] SortFields { get { return new[] { "FileSize" }; } }
        /// <summary>
        /// Builds the query lazily, so nothing is read from Source here. The success flag starts
        /// true, and any step that clears it ends the call with null, so a caller must test success
        /// before it uses the result.
        /// </summary>
        public override IEnumerable<ItemType> ApplyTo(IFileEntry fileEntry, out bool success)
        {
            IEnumerable<ItemType> cur;
            success = true;
            // Any value other than true takes the descending branch. The same flag later sets the
            // direction of the appended handlers, so both levels of ordering match.
            if (QueryContext.Ascending == true)
            {
                // Keeping an IQueryable source as a queryable lets its provider translate the
                // ordering. In memory, an item that is not a FileItem makes the cast yield null,
                // and reading SortValue on that null throws.
                if (Source is IQueryable<ItemType>)
                    cur = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).SortValue);
                else
                    cur = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).SortValue);
            }
            else
            {
                if (Source is IQueryable<ItemType>)
                    cur = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).SortValue);
                else
                    cur = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).SortValue);
            }
            
            // The sort node's handler may replace cur through the ref parameter, for example by
            // adding a secondary ordering or a join.
            if(QueryContext.SortNode != null)
            {
            	QueryContext.SortNode.Handler.Apply<ItemType>(ref cur, out success);
                if(success == false)
                    return null;
            }
            
            if (FilterNames != null && FilterNames.Length > 0)
            {
                var all = QueryContext.AllNodes;
                // Lazy selection of every context node whose name is listed. For example, with
                // FilterNames {"A","B"}, only nodes named A or B are visited.
                var joinList = all.Where(d => FilterNames.Contains(d.Name));
                var lastOB = QueryContext.OrderedNodes;
                foreach (var cFK in joinList)
                {
                    // Skips a node that is excluded or whose direct parent is excluded; only one
                    // level of parent is checked.
                    if ((cFK.IsExcluded == true) || (cFK.Parent != null && cFK.Parent.IsExcluded == true))
                        continue;
                    bool inner = false;
                    // Matches by name against the nodes already in the ordering. If OrderedNodes
                    // already holds "A", only "B" gets a handler appended, so no key is ordered
                    // twice.
                    foreach (var lFK in lastOB)
                    {
                        if (lFK.Name == cFK.Name)
                        {
                            inner = true;
                            break;
                        }
                    }
                    if (inner == false)
                    {
                        AppendResult appendResult;
                    	// The append result is not read afterward; only success decides whether
                    	// the pipeline goes on.
                    	cFK.Handler.Append<ItemType>(ref cur, QueryContext.Ascending, out appendResult, out success);
                        if(success == false)
                            return null;
                    }
                }
            }
            
            Expression<Func<ItemType, bool>> predicate = null;
            Func<ItemType, bool> hookpredicate = null;
            Func<ItemType, bool> fun = null;
            
            // The combined predicate must share the exact ParameterExpression used by
            // FilterExpression. Otherwise the merged body would refer to a parameter that the new
            // lambda does not bind.
            ParameterExpression baseexp;
            if(FilterExpression != null)
                baseexp = FilterExpression.Parameters[0];
            else
            {
                // Created once and cached, so later calls build predicates over the same parameter
                // object.
                if(DefaultParameter == null)
                    DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                baseexp = DefaultParameter;
            }
            // Yields an expression form for queryable sources and a delegate form for in-memory
            // sources, both built for the same filter names.
            BuildPredicate(fileEntry, FilterNames, baseexp, out predicate, out hookpredicate, out success);
            if(success == false)
                return null;
            
            if (FilterExpression != null)
            {
                if(predicate != null)
                {
                    // Joins the two conditions with a short-circuit AND, so FilterExpression is
                    // tested only where the built predicate holds.
                    var body = Expression.AndAlso(predicate.Body, FilterExpression.Body);
                    predicate = Expression.Lambda<Func<ItemType, bool>>(body, baseexp);
                    // The in-memory counterpart of the merged expression, evaluating the two
                    // delegates in the same order.
                    fun = new Func<ItemType, bool>(c => hookpredicate(c) && FilterFunc(c));
                }
                else
                {
                    // With nothing built from the names, the caller's filter is used as it stands,
                    // in both its expression and delegate forms.
                    predicate = FilterExpression;
                    hookpredicate = FilterFunc;
                }
            }
            
            // Filtering depends only on the expression form: when predicate is null, no filter is
            // applied, even if a delegate exists.
            if (predicate != null)
            {
                // Handlers may have turned cur into a plain enumerable, so the form is checked
                // again here rather than taken from Source.
                if (cur is IQueryable<ItemType>)
                    cur = (cur as IQueryable<ItemType>).Where(predicate);
                else
                    cur = cur.Where(fun == null ? hookpredicate : fun);
            }
            
            return cur;
        }
    }
    /// <summary>
    /// Same pipeline as DoubleSortQuery, keyed by FileName.
    /// </summary>
    public class NameSortQuery2<ItemType> : FileListView15.QueryBase<ItemType> where ItemType : IFileEntry
    {
        // Its own order, first in a page's continuation: its FileName, the root's FileID (__390303800).
        protected override string[] SortFields { get { return new[] { "FileID" }; } }
        /// <summary>
        /// Names of the context nodes whose handlers are appended and whose conditions
        /// BuildPredicate turns into a filter; null or empty skips the append step.
        /// </summary>
        protected string[] FilterNames = null;
        public NameSortQuery2(string[] filterNames)
        {
             FilterNames = filterNames;
        }
        public override IQueryCopy CloneQuery()
        {
            // The copy shares the same filter-name array and ParameterExpr; nothing else carries
            // over from this instance.
            return new FileListView15.NameSortQuery2<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
        }
        public override IEnumerable<ItemType> ApplyTo(IFileEntry fileEntry, out bool success)
        {
            IEnumerable<ItemType> cur;
            success = true;
            // Anything but true sorts by FileName descending.
            if (QueryContext.Ascending == true)
            {
                if (Source is IQueryable<ItemType>)
                    cur = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).FileName);
                else
                    cur = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).FileName);
            }
            else
            {
                // FileName descending, again keeping a queryable source translatable.
                if (Source is IQueryable<ItemType>)
                    cur = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).FileName);
                else
                    cur = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).FileName);
            }
            
            if(QueryContext.SortNode != null)
            {
            	// Stops at the first failing step, before any handler is appended.
            	QueryContext.SortNode.Handler.Apply<ItemType>(ref cur, out success);
                if(success == false)
                    return null;
            }
            
            if (FilterNames != null && FilterNames.Length > 0)
            {
                var all = QueryContext.AllNodes;
                var joinList = all.Where(d => FilterNames.Contains(d.Name));
                var lastOB = QueryContext.OrderedNodes;
                foreach (var cFK in joinList)
                {
                    // Nodes that are excluded, or whose direct parent is excluded, add no
                    // ordering.
                    if ((cFK.IsExcluded == true) || (cFK.Parent != null && cFK.Parent.IsExcluded == true))
                        continue;
                    bool inner = false;
                    // A name already in OrderedNodes is not appended a second time.
                    foreach (var lFK in lastOB)
                    {
                        if (lFK.Name == cFK.Name)
                        {
                            inner = true;
                            break;
                        }
                    }
                    if (inner == false)
                    {
                        AppendResult appendResult;
                    	cFK.Handler.Append<ItemType>(ref cur, QueryContext.Ascending, out appendResult, out success);
                        if(success == false)
                            return null;
                    }
                }
            }
            
            Expression<Func<ItemType, bool>> predicate = null;
            Func<ItemType, bool> hookpredicate = null;
            Func<ItemType, bool> fun = null;
            
            // Reuses FilterExpression's own parameter so the merged lambda stays bound.
            ParameterExpression baseexp;
            if(FilterExpression != null)
                baseexp = FilterExpression.Parameters[0];
            else
            {
                if(DefaultParameter == null)
                    DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                baseexp = DefaultParameter;
            }
            BuildPredicate(fileEntry, FilterNames, baseexp, out predicate, out hookpredicate, out success);
            if(success == false)
                return null;
            
            // Merges the caller's filter with the built predicate in both the expression and the
            // delegate form.
            if (FilterExpression != null)
            {
                if(predicate != null)
                {
                    var body = Expression.AndAlso(predicate.Body, FilterExpression.Body);
                    predicate = Expression.Lambda<Func<ItemType, bool>>(body, baseexp);
                    fun = new Func<ItemType, bool>(c => hookpredicate(c) && FilterFunc(c));
                }
                else
                {
                    predicate = FilterExpression;
                    hookpredicate = FilterFunc;
                }
            }
            
            if (predicate != null)
            {
                // Expression form for providers, delegate form for in-memory sequences.
                if (cur is IQueryable<ItemType>)
                    cur = (cur as IQueryable<ItemType>).Where(predicate);
                else
                    cur = cur.Where(fun == null ? hookpredicate : fun);
            }
            
            return cur;
        }
    }
    /// <summary>
    /// Same pipeline keyed by Timestamp.
    /// </summary>
    public class TimestampSortQuery<ItemType> : FileListView15.QueryBase<ItemType> where ItemType : IFileEntry
    {
        // Its own order, first in a page's continuation: its Timestamp, the root's LastAccess (__2089201813).
        protected override string[] SortFields { get { return new[] { "LastAccess" }; } }
        /// <summary>
        /// The same role as in NameSortQuery2: it drives the appended handlers and the built
        /// predicate.
        /// </summary>
        protected string[] FilterNames = null;
        public TimestampSortQuery(string[] filterNames)
        {
             FilterNames = filterNames;
        }
        public override IQueryCopy CloneQuery()
        {
            // Shares FilterNames and ParameterExpr with the original query.
            return new FileListView15.TimestampSortQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
        }
        public override IEnumerable<ItemType> ApplyTo(IFileEntry fileEntry, out bool success)
        {
            IEnumerable<ItemType> cur;
            success = true;
            // Anything but true sorts by Timestamp descending.
            if (QueryContext.Ascending == true)
            {
                if (Source is IQueryable<ItemType>)
                    cur = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).Timestamp);
                else
                    cur = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).Timestamp);
            }
            else
            {
                // Descending Timestamp order, kept as a queryable when the source is one.
                if (Source is IQueryable<ItemType>)
                    cur = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).Timestamp);
                else
                    cur = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).Timestamp);
            }
            
            if(QueryContext.SortNode != null)
            {
            	// The sort node's handler runs before any named nodes are appended.
            	QueryContext.SortNode.Handler.Apply<ItemType>(ref cur, out success);
                if(success == false)
                    return null;
            }
            
            if (FilterNames != null && FilterNames.Length > 0)
            {
                var all = QueryContext.AllNodes;
                var joinList = all.Where(d => FilterNames.Contains(d.Name));
                var lastOB = QueryContext.OrderedNodes;
                foreach (var cFK in joinList)
                {
                    // Excluded nodes, and nodes directly under an excluded parent, are skipped.
                    if ((cFK.IsExcluded == true) || (cFK.Parent != null && cFK.Parent.IsExcluded == true))
                        continue;
                    bool inner = false;
                    // Name match against nodes that are already ordered prevents a duplicate
                    // ordering.
                    foreach (var lFK in lastOB)
                    {
                        if (lFK.Name == cFK.Name)
                        {
                            inner = true;
                            break;
                        }
                    }
                    if (inner == false)
                    {
                        AppendResult appendResult;
                    	cFK.Handler.Append<ItemType>(ref cur, QueryContext.Ascending, out appendResult, out success);
                        if(success == false)
                            return null;
                    }
                }
            }
            
            Expression<Func<ItemType, bool>> predicate = null;
            Func<ItemType, bool> hookpredicate = null;
            Func<ItemType, bool> fun = null;
            
            // Parameter choice decides whether the bodies can be merged into one valid lambda.
            ParameterExpression baseexp;
            if(FilterExpression != null)
                baseexp = FilterExpression.Parameters[0];
            else
            {
                if(DefaultParameter == null)
                    DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                baseexp = DefaultParameter;
            }
            BuildPredicate(fileEntry, FilterNames, baseexp, out predicate, out hookpredicate, out success);
            if(success == false)
                return null;
            
            // The built predicate and FilterExpression are ANDed together when both exist.
            if (FilterExpression != null)
            {
                if(predicate != null)
                {
                    var body = Expression.AndAlso(predicate.Body, FilterExpression.Body);
                    predicate = Expression.Lambda<Func<ItemType, bool>>(body, baseexp);
                    fun = new Func<ItemType, bool>(c => hookpredicate(c) && FilterFunc(c));
                }
                else
                {
                    predicate = FilterExpression;
                    hookpredicate = FilterFunc;
                }
            }
            
            // No expression predicate means the sequence is returned unfiltered.
            if (predicate != null)
            {
                if (cur is IQueryable<ItemType>)
                    cur = (cur as IQueryable<ItemType>).Where(predicate);
                else
                    cur = cur.Where(fun == null ? hookpredicate : fun);
            }
            
            return cur;
        }
    }
    public partial class NameFilter<ItemType> : FileListView15.QueryBase<ItemType> where ItemType : IFileEntry
    {
        /// <summary>
        /// Filter names only, with no sort key; the constructor stores them as given, including
        /// null.
        /// </summary>
        protected string[] FilterNames = null;
        public NameFilter(string[] filterNames)
        {
             FilterNames = filterNames;
        }
        public override IQueryCopy CloneQuery()
        {
            // Carries FilterNames and ParameterExpr into the copy, as the sort queries do.
            return new FileListView15.NameFilter<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
        }
    }
}
}
