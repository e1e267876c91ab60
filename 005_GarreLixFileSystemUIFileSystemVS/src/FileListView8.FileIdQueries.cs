/*
 * Builds the lazily evaluated LINQ queries behind the file list view. Each query type sorts Source
 * by one string key read from the item cast to FileRecord13, in the direction QueryContext gives.
 * The primary sort node then chains its orderings, and further sort nodes named in the query's
 * name array are appended unless already applied. Last, a filter from BuildFilter, combined with
 * any preset FilterExpression, is added. IQueryable sources get expression trees a provider can
 * translate, other sources get delegates run in memory. A false success from ApplyChain, Append or
 * BuildFilter makes BuildQuery return null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using System.Windows;
using System.Windows.Controls;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

using System.Reflection;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView8 : DependencyObject, IPagedDocument
    {
        public partial class FileIdFilterQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Composes sort, extra sorts and filter onto Source without running anything; the
            /// returned sequence is enumerated later by the caller, who must check success first
            /// because null is returned on failure.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out Boolean success)
            {
                IEnumerable<ItemType> result;
            
                    // Starts as true so that a query needing no chain, append or filter step still
                    // reports success; each later step may overwrite it.
                    success = true;
                    if (QueryContext.IsAscending)
                    {
                        // Chooses between a translatable expression tree and a plain delegate; the
                        // branch taken fixes whether later steps see an IQueryable or an in-memory
                        // ordered sequence.
                        if (Source is IQueryable<ItemType>)
                        {
                            ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            // Hand-builds d => (d as FileRecord13).<getter>, looking the getter up
                            // by name on FileRecord7 with public and non-public instance flags; if
                            // GetMethod finds nothing it returns null and Expression.Property
                            // throws ArgumentNullException.
                            result = Source.AsQueryable().OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, String>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(FileRecord13)), typeof(FileRecord7).GetMethod("get__2049225517", BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance, null, new Type[0], null)), param));
                        }
                        else
                        {
                            // In memory, an item that is not a FileRecord13 makes the as-cast
                            // yield null, so reading the key throws NullReferenceException.
                            result = Source.OrderBy(d => ((d as FileRecord13)._2049225517));
                        }
                    }
                    else
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            // Same key expression as the ascending branch, only the ordering call
                            // differs.
                            result = Source.AsQueryable().OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, String>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(FileRecord13)), typeof(FileRecord7).GetMethod("get__2049225517", BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance, null, new Type[0], null)), param));
                        }
                        else
                        {
                            result = Source.OrderByDescending(d => ((d as FileRecord13)._2049225517));
                        }
                    }
            
                    // ApplyChain receives result by ref and may replace it with a further-ordered
                    // sequence.
                    if (QueryContext.PrimarySortNode != null)
                    {
                        QueryContext.PrimarySortNode.Sorter.ApplyChain(ref result, out success);
                        if (!success) return null;
                    }
            
                    // With no column names, no extra sort nodes are appended, but BuildFilter
                    // below still runs with the null or empty array.
                    if (Columns != null && Columns.Length > 0)
                    {
                        // Nodes already applied to the context; any matching name below is skipped
                        // so the same sort is not added twice.
                        FileNode[] o = QueryContext.AppliedNodes;
                        // Only sort nodes whose Name occurs in Columns are considered, in
                        // SortNodes order, not Columns order.
                        foreach (FileNode node in from d in QueryContext.SortNodes where Columns.Contains(d.Name) select d)
                        {
                            // Skips a node that is disabled or whose direct parent is disabled;
                            // only one parent level is checked.
                            if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)) continue;
            
                            // Linear name match against the applied nodes, e.g. Columns {"A","B"}
                            // with "A" already applied appends only B.
                            Boolean applied = false;
                            foreach (FileNode other in o)
                            {
                                if (other.Name == node.Name)
                                {
                                    applied = true;
                                    break;
                                }
                            }
                            if (applied) continue;
            
                            AppendResult appendResult;
                            // Appends this node's ordering using the query's current direction, so
                            // every appended key sorts the same way as the main key.
                            node.Sorter.Append(ref result, new Boolean?(QueryContext.IsAscending), out appendResult, out success);
                            if (!success) return null;
                        }
                    }
            
                    Expression<Func<ItemType, Boolean>> filterExpr = null;
                    Func<ItemType, Boolean> filterFunc = null;
                    Func<ItemType, Boolean> combinedFunc = null;
                    // The filter must reuse FilterExpression's own parameter, or else one cached
                    // FilterParameter created on first use, because the AndAlso below joins two
                    // bodies under one lambda and each body has to reference that same
                    // ParameterExpression instance.
                    ParameterExpression parameter = FilterExpression != null ? FilterExpression.Parameters[0] : (FilterParameter != null ? FilterParameter : (FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
            
                    // BuildFilter fills both an expression and a delegate form of the filter;
                    // filterExpr may stay null when it yields nothing to filter on.
                    this.BuildFilter(entry, Columns, parameter, out filterExpr, out filterFunc, out success);
                    if (!success) return null;
            
                    if (FilterExpression != null)
                    {
                        if (filterExpr != null)
                        {
                            // The built filter comes first in AndAlso, so its test runs before the
                            // preset FilterExpression body and short-circuits it.
                            BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
                            filterExpr = System.Linq.Expressions.Expression.Lambda<Func<ItemType, Boolean>>(body, parameter);
            
                            // Delegate twin of the combined expression, used only on the in-memory
                            // path; it captures the local filterFunc and the FilterFunc delegate.
                            combinedFunc = new Func<ItemType, Boolean>(d => filterFunc(d) && FilterFunc(d));
                        }
                        else
                        {
                            // No filter of its own, so the preset expression and delegate are used
                            // unchanged.
                            filterExpr = FilterExpression;
                            filterFunc = FilterFunc;
                        }
                    }
            
                    // With neither a built nor a preset filter, the sorted sequence is returned as
                    // is.
                    if (filterExpr != null)
                    {
                        // The expression form keeps an IQueryable translatable; otherwise the
                        // combined delegate is preferred, falling back to filterFunc when only one
                        // filter exists.
                        if (result is IQueryable<ItemType>)
                            result = ((IQueryable<ItemType>)result).Where(filterExpr);
                        else
                            result = result.Where(combinedFunc != null ? combinedFunc : filterFunc);
                    }
                    // Still unexecuted: sorting and filtering happen when the caller enumerates
                    // this sequence.
                    return result;
            }
        }
        /// <summary>
        /// Same pipeline as FileIdFilterQuery, but sorting by a different string getter and taking
        /// its name list from the constructor instead of Columns.
        /// </summary>
        public class FileIdSearchQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Names used both to pick sort nodes to append and as input to BuildFilter; the passed
            /// array is stored by reference, so later changes to it affect this query.
            /// </summary>
            protected String[] NameFilter = null;
            public FileIdSearchQuery(String[] names)
            {
                NameFilter = names;
            }
            /// <summary>
            /// The clone gets the same NameFilter array reference and ParameterExpr; any other
            /// state it needs is not set here.
            /// </summary>
            public override IQueryCopy CloneQuery()
            {
                return new FileIdSearchQuery<ItemType>(NameFilter) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// Identical in flow to the filter query's BuildQuery; only the sort key and the name
            /// source differ.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out Boolean success)
            {
                IEnumerable<ItemType> result;
            
                    success = true;
                    if (QueryContext.IsAscending)
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            // Builds the key d => (d as FileRecord13).<getter>, the getter found
                            // by name on FileRecord7 as in the filter query.
                            result = Source.AsQueryable().OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, String>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(FileRecord13)), typeof(FileRecord7).GetMethod("get__922657072", BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance, null, new Type[0], null)), param));
                        }
                        else
                        {
                            // Items that are not FileRecord13 make this in-memory key lookup
                            // throw.
                            result = Source.OrderBy(d => ((d as FileRecord13)._922657072));
                        }
                    }
                    else
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            result = Source.AsQueryable().OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, String>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(FileRecord13)), typeof(FileRecord7).GetMethod("get__922657072", BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance, null, new Type[0], null)), param));
                        }
                        else
                        {
                            result = Source.OrderByDescending(d => ((d as FileRecord13)._922657072));
                        }
                    }
            
                    if (QueryContext.PrimarySortNode != null)
                    {
                        QueryContext.PrimarySortNode.Sorter.ApplyChain(ref result, out success);
                        if (!success) return null;
                    }
            
                    // A null or empty NameFilter skips appending named sort nodes entirely.
                    if (NameFilter != null && NameFilter.Length > 0)
                    {
                        FileNode[] o = QueryContext.AppliedNodes;
                        // Nodes are taken in SortNodes order, not in NameFilter order.
                        foreach (FileNode node in from d in QueryContext.SortNodes where NameFilter.Contains(d.Name) select d)
                        {
                            if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)) continue;
            
                            Boolean applied = false;
                            foreach (FileNode other in o)
                            {
                                if (other.Name == node.Name)
                                {
                                    applied = true;
                                    break;
                                }
                            }
                            if (applied) continue;
            
                            AppendResult appendResult;
                            node.Sorter.Append(ref result, new Boolean?(QueryContext.IsAscending), out appendResult, out success);
                            if (!success) return null;
                        }
                    }
            
                    Expression<Func<ItemType, Boolean>> filterExpr = null;
                    Func<ItemType, Boolean> filterFunc = null;
                    Func<ItemType, Boolean> combinedFunc = null;
                    // Reuses FilterExpression's parameter when present, else the cached
                    // FilterParameter, so the combined lambda below refers to one parameter
                    // instance.
                    ParameterExpression parameter = FilterExpression != null ? FilterExpression.Parameters[0] : (FilterParameter != null ? FilterParameter : (FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
            
                    // NameFilter goes to BuildFilter as the column list, so the same names drive
                    // both appended sorting and filtering.
                    this.BuildFilter(entry, NameFilter, parameter, out filterExpr, out filterFunc, out success);
                    if (!success) return null;
            
                    if (FilterExpression != null)
                    {
                        if (filterExpr != null)
                        {
                            BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
                            filterExpr = System.Linq.Expressions.Expression.Lambda<Func<ItemType, Boolean>>(body, parameter);
            
                            // Used only when result is not an IQueryable.
                            combinedFunc = new Func<ItemType, Boolean>(d => filterFunc(d) && FilterFunc(d));
                        }
                        else
                        {
                            filterExpr = FilterExpression;
                            filterFunc = FilterFunc;
                        }
                    }
            
                    if (filterExpr != null)
                    {
                        if (result is IQueryable<ItemType>)
                            result = ((IQueryable<ItemType>)result).Where(filterExpr);
                        else
                            result = result.Where(combinedFunc != null ? combinedFunc : filterFunc);
                    }
                    // Null is returned only on a failed step; otherwise this is a deferred,
                    // possibly filtered, ordered sequence.
                    return result;
            }
        }
        /// <summary>
        /// Same pipeline again, differing from the search query only in the getter used as the main
        /// sort key.
        /// </summary>
        public class FileIdGroupQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Stored by reference and shared with clones made by CloneQuery.
            /// </summary>
            protected String[] NameFilter = null;
            public FileIdGroupQuery(String[] names)
            {
                NameFilter = names;
            }
            public override IQueryCopy CloneQuery()
            {
                // The copy shares NameFilter and ParameterExpr with this instance.
                return new FileIdGroupQuery<ItemType>(NameFilter) { ParameterExpr = ParameterExpr };
            }
            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out Boolean success)
            {
                IEnumerable<ItemType> result;
            
                    success = true;
                    if (QueryContext.IsAscending)
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            // Main key expression built from a third getter looked up by name on
                            // FileRecord7.
                            result = Source.AsQueryable().OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, String>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(FileRecord13)), typeof(FileRecord7).GetMethod("get___2110921807", BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance, null, new Type[0], null)), param));
                        }
                        else
                        {
                            // In-memory counterpart of the key expression; throws for items that
                            // are not FileRecord13.
                            result = Source.OrderBy(d => ((d as FileRecord13).__2110921807));
                        }
                    }
                    else
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            result = Source.AsQueryable().OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, String>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(FileRecord13)), typeof(FileRecord7).GetMethod("get___2110921807", BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance, null, new Type[0], null)), param));
                        }
                        else
                        {
                            result = Source.OrderByDescending(d => ((d as FileRecord13).__2110921807));
                        }
                    }
            
                    if (QueryContext.PrimarySortNode != null)
                    {
                        QueryContext.PrimarySortNode.Sorter.ApplyChain(ref result, out success);
                        if (!success) return null;
                    }
            
                    // Named sort nodes are appended only for a non-empty NameFilter, and only
                    // those not yet applied and not disabled.
                    if (NameFilter != null && NameFilter.Length > 0)
                    {
                        FileNode[] o = QueryContext.AppliedNodes;
                        foreach (FileNode node in from d in QueryContext.SortNodes where NameFilter.Contains(d.Name) select d)
                        {
                            if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)) continue;
            
                            Boolean applied = false;
                            foreach (FileNode other in o)
                            {
                                if (other.Name == node.Name)
                                {
                                    applied = true;
                                    break;
                                }
                            }
                            if (applied) continue;
            
                            AppendResult appendResult;
                            node.Sorter.Append(ref result, new Boolean?(QueryContext.IsAscending), out appendResult, out success);
                            if (!success) return null;
                        }
                    }
            
                    Expression<Func<ItemType, Boolean>> filterExpr = null;
                    Func<ItemType, Boolean> filterFunc = null;
                    Func<ItemType, Boolean> combinedFunc = null;
                    ParameterExpression parameter = FilterExpression != null ? FilterExpression.Parameters[0] : (FilterParameter != null ? FilterParameter : (FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
            
                    // Filter built from the same names that selected the appended sort nodes.
                    this.BuildFilter(entry, NameFilter, parameter, out filterExpr, out filterFunc, out success);
                    if (!success) return null;
            
                    if (FilterExpression != null)
                    {
                        if (filterExpr != null)
                        {
                            BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
                            filterExpr = System.Linq.Expressions.Expression.Lambda<Func<ItemType, Boolean>>(body, parameter);
            
                            combinedFunc = new Func<ItemType, Boolean>(d => filterFunc(d) && FilterFunc(d));
                        }
                        else
                        {
                            filterExpr = FilterExpression;
                            filterFunc = FilterFunc;
                        }
                    }
            
                    if (filterExpr != null)
                    {
                        if (result is IQueryable<ItemType>)
                            result = ((IQueryable<ItemType>)result).Where(filterExpr);
                        else
                            result = result.Where(combinedFunc != null ? combinedFunc : filterFunc);
                    }
                    // Null here always comes with success set to false.
                    return result;
            }
        }
        public partial class FileIdLinkQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Holds the names given to the constructor; the array is kept by reference, not
            /// copied.
            /// </summary>
            protected String[] FileNames = null;
            /// <summary>
            /// A null or empty array is stored as given.
            /// </summary>
            public FileIdLinkQuery(String[] names)
            {
                FileNames = names;
            }
            /// <summary>
            /// The copy shares the same FileNames array and ParameterExpr with this instance.
            /// </summary>
            public override IQueryCopy CloneQuery()
            {
                return new FileIdLinkQuery<ItemType>(FileNames) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
