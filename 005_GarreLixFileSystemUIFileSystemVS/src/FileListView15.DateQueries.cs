/*
 * Nested query classes of FileListView15 that turn a source of file entries into an ordered and
 * filtered sequence. Each query method first orders the inherited Source by one field (creation
 * time, file size or last write time), ascending or descending as the shared QueryContext says. It
 * then applies the context's sort node sorter and appends the sorters of named, enabled nodes that
 * are not already sorted. Last, it builds a filter with BuildFilter and ANDs it with any
 * FilterExpression. When a sorter or BuildFilter reports failure, the method returns null with
 * success false; the name-filtered classes carry their names array and ParameterExpr into
 * CloneWithState copies.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    
    
    public partial class FileListView15 : DependencyObject, IPagedDocument {
        
        public partial class DateCreatedQuery<ItemType> : QueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: its CreationTime, the root's CreateTime (__1124629653).
            protected override string[] SortFields { get { return new[] { "CreateTime" }; } }
            
            /// <summary>
            /// Orders by CreationTime, then layers sorters and filters on that order; entry is used
            /// only by BuildFilter. Until something is enumerated, the OrderBy and Where stages
            /// stay deferred LINQ calls.
            /// </summary>
            public override IEnumerable<ItemType> QueryByCreated(Data.FileSystemVShellDB.IFileEntry entry, out bool success) {
                IEnumerable<ItemType> fte;
                // A false IsAscending picks the descending branch; the same flag later sets the
                // direction of every appended node sorter.
                if ((QueryContext.IsAscending == true)) {
                    // Testing for IQueryable keeps the ordering as an expression tree a query
                    // provider can translate; a plain sequence gets the in-memory Enumerable
                    // overload instead.
                    if ((base.Source is IQueryable<ItemType>)) {
                        fte = System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable(base.Source), d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileItem)).CreationTime);
                    }
                    else {
                        // The key selector reads CreationTime through an as-cast to FileItem, so
                        // in memory each element has to be a FileItem; any other IFileEntry
                        // becomes null before the property read.
                        fte = System.Linq.Enumerable.OrderBy(base.Source, d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileItem)).CreationTime);
                    }
                }
                else {
                    if ((base.Source is IQueryable<ItemType>)) {
                        fte = System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable(base.Source), d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileItem)).CreationTime);
                    }
                    else {
                        fte = System.Linq.Enumerable.OrderByDescending(base.Source, d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileItem)).CreationTime);
                    }
                }
                // Starts as true so that a query with no sort node and no names still reports
                // success when no later step resets it.
                success = true;
                if ((QueryContext.SortNode != null)) {
                    // Apply receives the sequence by ref and may replace it; the sorted result,
                    // whatever its type, feeds every later stage.
                    QueryContext.SortNode.Sorter.Apply(ref fte, out success);
                    if ((success == false)) {
                        return null;
                    }
                }
                // The name-driven stage runs only for a non-null, non-empty FilterNames; with null
                // or an empty array no node sorter is appended.
                if ((((FilterNames != null) 
                            && (FilterNames.Length > 0)) == true)) {
                    // Array Contains compares names with the default string equality, which is
                    // ordinal and case-sensitive, so "Size" does not match "size".
                    System.Collections.Generic.IEnumerable<FileNode> matchingNodes = System.Linq.Enumerable.Where(QueryContext.AllNodes, d => System.Linq.Enumerable.Contains(FilterNames, d.Name));
                    // Read once and scanned for each candidate; for example, with FilterNames
                    // {"Size","Name"} and a sorted node named "Name", only the "Size" node appends
                    // its sorter.
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode node in matchingNodes) {
                        // A node is skipped if it or its direct parent is disabled; nodes further
                        // up the tree are not checked here.
                        if (((node.IsDisabled == true) 
                                    || (((node.Parent != null) 
                                                && (node.Parent.IsDisabled == true)) == true))) {
                            continue;
                        }
                        // Matching is by Name, not by reference, so a different node with the same
                        // name as a sorted one is treated as already sorted.
                        bool alreadySorted = false;
                        foreach (FileNode sorted in sortedNodes) {
                            if ((sorted.Name == node.Name)) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if ((alreadySorted == false)) {
                            // Each appended sorter gets the query's direction; appendResult is not
                            // read afterwards, and a false success ends the query with null.
                            node.Sorter.Append(ref fte, new Nullable<bool>(QueryContext.IsAscending), out AppendResult appendResult, out success);
                            if ((success == false)) {
                                return null;
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                System.Linq.Expressions.ParameterExpression parameter;
                // Reusing FilterExpression's own parameter lets its body be joined with the built
                // filter under one lambda without rebinding.
                if ((FilterExpression != null)) {
                    parameter = FilterExpression.Parameters[0];
                }
                else {
                    // With no FilterExpression, one ParameterExpression named "d" is created on
                    // first use and cached, so later calls on this instance pass the same
                    // parameter object.
                    if ((DefaultParameter == null)) {
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = DefaultParameter;
                }
                // Gets both an expression form and a delegate form of the name/entry filter; the
                // two forms serve the IQueryable and the in-memory paths below.
                BuildFilter(entry, FilterNames, parameter, out filterExpression, out predicate, out success);
                if ((success == false)) {
                    return null;
                }
                if ((FilterExpression != null)) {
                    if ((filterExpression != null)) {
                        // Both bodies are joined with AndAlso under the shared parameter, so in
                        // the tree the built filter is tested first and FilterExpression only when
                        // it passes.
                        System.Linq.Expressions.BinaryExpression andAlso = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(andAlso, new System.Linq.Expressions.ParameterExpression[] {
                                    parameter});
                        // The in-memory counterpart of the joined tree: FilterFunc runs only for
                        // items the built predicate accepts.
                        combined = (d => 
                            {
                                return (predicate(d) && FilterFunc(d));
                            });
                    }
                    else {
                        // With no built filter, FilterExpression and FilterFunc are used unchanged
                        // for the two paths.
                        filterExpression = FilterExpression;
                        predicate = FilterFunc;
                    }
                }
                // When neither filter exists, the ordered and sorted sequence is returned without
                // a Where.
                if ((filterExpression != null)) {
                    // Checked again here because Apply or Append may have replaced fte; a
                    // queryable gets the expression, anything else the delegate, preferring the
                    // combined one.
                    if ((fte is IQueryable<ItemType>)) {
                        fte = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(fte), filterExpression);
                    }
                    else {
                        fte = System.Linq.Enumerable.Where(fte, (combined ?? predicate));
                    }
                }
                return fte;
            }
        }

        /// <summary>
        /// Follows the same order, sort, append and filter steps as the creation-time query but
        /// keys on FileSize and takes its node names from the constructor.
        /// </summary>
        public class SizeQuery<ItemType> : QueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: its FileSize, the root's FileSize (__446967716).
            protected override string[] SortFields { get { return new[] { "FileSize" }; } }
            
            /// <summary>
            /// Names used both to pick node sorters to append and as BuildFilter input; null or
            /// empty turns the append stage off.
            /// </summary>
            protected string[] SizeNameFilter = null;
            
            /// <summary>
            /// Only the array reference is stored, so later changes to the caller's array change
            /// what this query filters on.
            /// </summary>
            public SizeQuery(string[] names) {
                this.SizeNameFilter = names;
            }
            
            /// <summary>
            /// The object initializer carries over only the names array, which is shared rather
            /// than copied, and ParameterExpr.
            /// </summary>
            public override QueryState CloneWithState() {
                return new FileListView15.SizeQuery<ItemType>(this.SizeNameFilter) {
                    ParameterExpr = this.ParameterExpr
                };
            }
            
            /// <summary>
            /// Example: a descending query over sizes 10, 300 and 42 yields 300, 42, 10 before any
            /// sort node or appended sorter reorders it.
            /// </summary>
            public override IEnumerable<ItemType> QueryBySize(Data.FileSystemVShellDB.IFileEntry entry, out bool success) {
                IEnumerable<ItemType> fte;
                if ((QueryContext.IsAscending == true)) {
                    if ((base.Source is IQueryable<ItemType>)) {
                        fte = System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable(base.Source), d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileItem)).FileSize);
                    }
                    else {
                        // As in the other queries, each element has to be a FileItem in memory,
                        // because the as-cast feeds FileSize.
                        fte = System.Linq.Enumerable.OrderBy(base.Source, d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileItem)).FileSize);
                    }
                }
                else {
                    if ((base.Source is IQueryable<ItemType>)) {
                        fte = System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable(base.Source), d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileItem)).FileSize);
                    }
                    else {
                        fte = System.Linq.Enumerable.OrderByDescending(base.Source, d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileItem)).FileSize);
                    }
                }
                success = true;
                if ((QueryContext.SortNode != null)) {
                    // A failing sort node sorter ends the query with null before any name-driven
                    // sorter is appended.
                    QueryContext.SortNode.Sorter.Apply(ref fte, out success);
                    if ((success == false)) {
                        return null;
                    }
                }
                if ((((SizeNameFilter != null) 
                            && (SizeNameFilter.Length > 0)) == true)) {
                    // Same case-sensitive name match as elsewhere, against SizeNameFilter instead
                    // of FilterNames.
                    System.Collections.Generic.IEnumerable<FileNode> matchingNodes = System.Linq.Enumerable.Where(QueryContext.AllNodes, d => System.Linq.Enumerable.Contains(SizeNameFilter, d.Name));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode node in matchingNodes) {
                        if (((node.IsDisabled == true) 
                                    || (((node.Parent != null) 
                                                && (node.Parent.IsDisabled == true)) == true))) {
                            continue;
                        }
                        bool alreadySorted = false;
                        foreach (FileNode sorted in sortedNodes) {
                            if ((sorted.Name == node.Name)) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if ((alreadySorted == false)) {
                            // Direction follows IsAscending, so appended sorters agree with the
                            // FileSize order.
                            node.Sorter.Append(ref fte, new Nullable<bool>(QueryContext.IsAscending), out AppendResult appendResult, out success);
                            if ((success == false)) {
                                return null;
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                System.Linq.Expressions.ParameterExpression parameter;
                if ((FilterExpression != null)) {
                    parameter = FilterExpression.Parameters[0];
                }
                else {
                    if ((DefaultParameter == null)) {
                        // Cached on the instance, so repeated calls reuse one parameter object.
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = DefaultParameter;
                }
                // The size names, not FilterNames, go into the filter build.
                BuildFilter(entry, SizeNameFilter, parameter, out filterExpression, out predicate, out success);
                if ((success == false)) {
                    return null;
                }
                if ((FilterExpression != null)) {
                    if ((filterExpression != null)) {
                        // Joined under FilterExpression's parameter, which BuildFilter also
                        // received.
                        System.Linq.Expressions.BinaryExpression andAlso = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(andAlso, new System.Linq.Expressions.ParameterExpression[] {
                                    parameter});
                        combined = (d => 
                            {
                                return (predicate(d) && FilterFunc(d));
                            });
                    }
                    else {
                        filterExpression = FilterExpression;
                        predicate = FilterFunc;
                    }
                }
                if ((filterExpression != null)) {
                    if ((fte is IQueryable<ItemType>)) {
                        // fte is tested again because the sorters may have turned it into a plain
                        // sequence.
                        fte = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(fte), filterExpression);
                    }
                    else {
                        fte = System.Linq.Enumerable.Where(fte, (combined ?? predicate));
                    }
                }
                return fte;
            }
        }

        /// <summary>
        /// Same steps as the size query, ordered by LastWriteTime and driven by ModifiedNameFilter.
        /// </summary>
        public class DateModifiedQuery<ItemType> : QueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: its LastWriteTime, the root's LastWrite (_1879829469).
            protected override string[] SortFields { get { return new[] { "LastWrite" }; } }
            
            /// <summary>
            /// Null or empty skips the append stage; otherwise it picks node sorters and feeds
            /// BuildFilter.
            /// </summary>
            protected string[] ModifiedNameFilter = null;
            
            /// <summary>
            /// Stores the caller's array reference as-is.
            /// </summary>
            public DateModifiedQuery(string[] names) {
                this.ModifiedNameFilter = names;
            }
            
            /// <summary>
            /// The clone shares the names array and copies ParameterExpr; nothing else is set by
            /// this initializer.
            /// </summary>
            public override QueryState CloneWithState() {
                return new FileListView15.DateModifiedQuery<ItemType>(this.ModifiedNameFilter) {
                    ParameterExpr = this.ParameterExpr
                };
            }
            
            /// <summary>
            /// Example: ascending over write times of Monday, Friday and Wednesday gives Monday,
            /// Wednesday, Friday before sorters apply.
            /// </summary>
            public override IEnumerable<ItemType> QueryByModified(Data.FileSystemVShellDB.IFileEntry entry, out bool success) {
                IEnumerable<ItemType> fte;
                if ((QueryContext.IsAscending == true)) {
                    if ((base.Source is IQueryable<ItemType>)) {
                        fte = System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable(base.Source), d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileItem)).LastWriteTime);
                    }
                    else {
                        // Requires FileItem elements in memory, since LastWriteTime is read
                        // through the as-cast.
                        fte = System.Linq.Enumerable.OrderBy(base.Source, d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileItem)).LastWriteTime);
                    }
                }
                else {
                    if ((base.Source is IQueryable<ItemType>)) {
                        fte = System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable(base.Source), d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileItem)).LastWriteTime);
                    }
                    else {
                        fte = System.Linq.Enumerable.OrderByDescending(base.Source, d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileItem)).LastWriteTime);
                    }
                }
                success = true;
                if ((QueryContext.SortNode != null)) {
                    // Sort node failure stops the query and returns null.
                    QueryContext.SortNode.Sorter.Apply(ref fte, out success);
                    if ((success == false)) {
                        return null;
                    }
                }
                if ((((ModifiedNameFilter != null) 
                            && (ModifiedNameFilter.Length > 0)) == true)) {
                    // Selects nodes whose Name is in ModifiedNameFilter, using case-sensitive
                    // equality.
                    System.Collections.Generic.IEnumerable<FileNode> matchingNodes = System.Linq.Enumerable.Where(QueryContext.AllNodes, d => System.Linq.Enumerable.Contains(ModifiedNameFilter, d.Name));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode node in matchingNodes) {
                        if (((node.IsDisabled == true) 
                                    || (((node.Parent != null) 
                                                && (node.Parent.IsDisabled == true)) == true))) {
                            continue;
                        }
                        bool alreadySorted = false;
                        foreach (FileNode sorted in sortedNodes) {
                            if ((sorted.Name == node.Name)) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if ((alreadySorted == false)) {
                            // Appended only for enabled nodes whose name is not among SortedNodes.
                            node.Sorter.Append(ref fte, new Nullable<bool>(QueryContext.IsAscending), out AppendResult appendResult, out success);
                            if ((success == false)) {
                                return null;
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                System.Linq.Expressions.ParameterExpression parameter;
                if ((FilterExpression != null)) {
                    parameter = FilterExpression.Parameters[0];
                }
                else {
                    if ((DefaultParameter == null)) {
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = DefaultParameter;
                }
                // Modified-query names drive the built filter.
                BuildFilter(entry, ModifiedNameFilter, parameter, out filterExpression, out predicate, out success);
                if ((success == false)) {
                    return null;
                }
                if ((FilterExpression != null)) {
                    if ((filterExpression != null)) {
                        // The two filter bodies share one parameter, so the new lambda binds both.
                        System.Linq.Expressions.BinaryExpression andAlso = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(andAlso, new System.Linq.Expressions.ParameterExpression[] {
                                    parameter});
                        combined = (d => 
                            {
                                return (predicate(d) && FilterFunc(d));
                            });
                    }
                    else {
                        filterExpression = FilterExpression;
                        predicate = FilterFunc;
                    }
                }
                if ((filterExpression != null)) {
                    if ((fte is IQueryable<ItemType>)) {
                        // Queryable sources take the expression; others take combined or the plain
                        // predicate.
                        fte = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(fte), filterExpression);
                    }
                    else {
                        fte = System.Linq.Enumerable.Where(fte, (combined ?? predicate));
                    }
                }
                return fte;
            }
        }

        public partial class AccessedQuery<ItemType> : QueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry {
            
            /// <summary>
            /// Names passed in at construction; held for this query's name-driven sorting and
            /// filtering.
            /// </summary>
            protected string[] AccessedNameFilter = null;
            
            /// <summary>
            /// Keeps the reference, not a copy, of the names array.
            /// </summary>
            public AccessedQuery(string[] names) {
                this.AccessedNameFilter = names;
            }
            
            /// <summary>
            /// The copy gets the same names array reference and ParameterExpr.
            /// </summary>
            public override QueryState CloneWithState() {
                return new FileListView15.AccessedQuery<ItemType>(this.AccessedNameFilter) {
                    ParameterExpr = this.ParameterExpr
                };
            }
        }
    }
}
