/*
 * Nested query classes of FileListView17 that each turn the source items into one ordered and
 * filtered sequence for the list view. The three Enumerate methods share the same pipeline. First
 * they sort Source by a class-specific key (IsContentTypeFolder, IsMarked or LastAccessTime), in
 * the direction given by QueryContext.SortAscending. Next they let the leading node's query
 * reshape the sequence, and then they let each named, writable, non-removed node append through
 * its Sorter. Last, they apply the predicate from BuildPredicate, ANDed with FilterExpression when
 * one is set. Whenever a step sets Continue to false, Enumerate returns null, and Clone rebuilds a
 * query from its FileNames and ParameterExpr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView17 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class ColumnFourQuery<ItemType> : FileListView17.QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Returns a lazily evaluated sequence; Continue is true unless the leading node, a
            /// Sorter or BuildPredicate asked to stop, in which case the result is null.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool Continue)
            {
                Continue = true;
                // When Source is IQueryable the Queryable overload keeps the ordering as an
                // expression tree for its provider; otherwise Enumerable sorts in memory. Since
                // false orders before true, an ascending sort puts items whose IsContentTypeFolder
                // is false ahead of folders, and a descending sort reverses that.
                IEnumerable<ItemType> eTEntity = (IEnumerable<ItemType>)(
                    QueryContext.SortAscending ?
                    (Source is System.Linq.IQueryable<ItemType>)
                      ?
                      (IEnumerable<ItemType>)(Source as System.Linq.IQueryable<ItemType>).OrderBy(d => (d as Data.FileSystemVShellDB.FileEntry9).IsContentTypeFolder)
                      :
                      Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileEntry9).IsContentTypeFolder)
                    :
                       (Source is System.Linq.IQueryable<ItemType>)
                      ?
                      (IEnumerable<ItemType>)(Source as System.Linq.IQueryable<ItemType>).OrderByDescending(d => (d as Data.FileSystemVShellDB.FileEntry9).IsContentTypeFolder)
                      :
                      Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileEntry9).IsContentTypeFolder)
                    );
                // The leading node may replace eTEntity through the ref argument, so every later
                // step works on its output rather than on the freshly sorted sequence.
                if (QueryContext.LeadingNode != null)
                {
                    QueryContext.LeadingNode.Query.Apply<ItemType>(ref eTEntity, out Continue);
                    if (!Continue) return null;
                }
                // With FileNames null or empty, no node appends, and FileNames still goes to
                // BuildPredicate below.
                if (this.FileNames != null && this.FileNames.Length > 0)
                {
                    FileNode[] VMCollection = QueryContext.AllNodes;
                    // String array Contains uses the default ordinal, case-sensitive string
                    // equality, so "Doc" does not match a node named "doc"; the Where is deferred
                    // and runs during the foreach.
                    IEnumerable<FileNode> hVMCollection = VMCollection.Where(d => this.FileNames.Contains(d.Name));
                    FileNode[] WMCollection = QueryContext.RemovedNodes;
                    foreach (FileNode vmEnumerator in hVMCollection)
                    {
                        // Only the node itself and its direct parent are checked for IsReadOnly; a
                        // read-only grandparent does not exclude a node.
                        if (vmEnumerator.IsReadOnly || (vmEnumerator.ParentNode != null && vmEnumerator.ParentNode.IsReadOnly)) continue;
                        bool isRemovedFunction = false;
                        // Linear scan by Name over RemovedNodes, so the work grows with matched
                        // nodes times removed nodes; a removed node with the same name excludes
                        // the candidate even if it is a different object.
                        foreach (FileNode vmrvm in WMCollection)
                        {
                            if (vmrvm.Name == vmEnumerator.Name)
                            {
                                isRemovedFunction = true;
                                break;
                            }
                        }
                        if (!isRemovedFunction)
                        {
                            AppendResult appendResult;
                            // Each Append receives the sequence as left by the previous node, so
                            // the append order follows the order of AllNodes.
                            vmEnumerator.Sorter.Append<ItemType>(ref eTEntity, QueryContext.SortAscending, out appendResult, out Continue);
                            if (!Continue) return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> whereExpression = null;
                Func<ItemType, bool> wherePredicate = null;
                Func<ItemType, bool> combinedPredicate = null;
                ParameterExpression parameterExpression;
                // Reusing FilterExpression's own parameter lets its body be joined with the built
                // predicate under a single lambda; otherwise a parameter named "d" is created once
                // and cached in this.parameter for later calls.
                if (this.FilterExpression != null)
                    parameterExpression = this.FilterExpression.Parameters[0];
                else
                {
                    if (this.parameter == null) this.parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameterExpression = this.parameter;
                }
                // BuildPredicate fills both an expression form and a delegate form of the
                // condition for this entry; either may come back null, meaning it adds no
                // condition.
                this.BuildPredicate(entry, this.FileNames, parameterExpression, out whereExpression, out wherePredicate, out Continue);
                if (!Continue) return null;
                if (this.FilterExpression != null)
                {
                    if (whereExpression != null)
                    {
                        // AndAlso short-circuits, so FilterExpression's body is evaluated only for
                        // items that pass the built condition; the resulting lambda is bound to
                        // parameterExpression, the same parameter handed to BuildPredicate.
                        System.Linq.Expressions.BinaryExpression expression = System.Linq.Expressions.Expression.AndAlso(
                        whereExpression.Body, this.FilterExpression.Body);
                        whereExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
                                expression, parameterExpression
                            );
                        // Delegate twin of the combined expression for the in-memory path; it
                        // captures the local wherePredicate, so later reassignments of that
                        // variable would change what it calls.
                        combinedPredicate = d => wherePredicate(d) && this.FilterPredicate(d);
                    }
                    else
                    {
                        // No built condition, so the filter alone is used in both forms.
                        whereExpression = this.FilterExpression;
                        wherePredicate = this.FilterPredicate;
                    }
                }

                // If neither BuildPredicate nor FilterExpression produced a condition, the
                // sequence is returned sorted and appended but unfiltered.
                if (whereExpression != null)
                {
                    // The runtime type of eTEntity decides the overload. An IQueryable receives
                    // the expression so the provider can translate it. An in-memory sequence
                    // receives combinedPredicate when both conditions exist, and otherwise the
                    // lone wherePredicate.
                    if (eTEntity is System.Linq.IQueryable<ItemType>)
                    { eTEntity = (eTEntity as System.Linq.IQueryable<ItemType>).Where(whereExpression); }
                    else
                    { eTEntity = eTEntity.Where(combinedPredicate != null ? combinedPredicate : wherePredicate); }
                }
                // Nothing has been enumerated yet; sorting, appends already folded into the
                // sequence, and filtering run when the caller iterates.
                return eTEntity;
            }
        }

        /// <summary>
        /// Same pipeline as ColumnFourQuery, ordering instead by the IsMarked flag, so an ascending
        /// sort lists unmarked items before marked ones.
        /// </summary>
        public class MarkedItemsQuery<ItemType> : FileListView17.QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Names of nodes whose Sorter may append results; also forwarded to BuildPredicate.
            /// </summary>
            protected string[] FileNames = null;
            public MarkedItemsQuery(string[] fileNames)
            {
                FileNames = fileNames;
            }
            /// <summary>
            /// The clone receives the same array reference, not a copy, so changing an element of
            /// FileNames is seen by both queries.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileListView17.MarkedItemsQuery<ItemType>(
                    FileNames
                    )
                {
                    ParameterExpr = this.ParameterExpr
                };
            }
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool Continue)
            {
                Continue = true;
                // Key is IsMarked; each item is cast to FileEntry9 to read it.
                IEnumerable<ItemType> eTEntity = (IEnumerable<ItemType>)(
                    QueryContext.SortAscending ?
                    (Source is System.Linq.IQueryable<ItemType>)
                      ?
                      (IEnumerable<ItemType>)(Source as System.Linq.IQueryable<ItemType>).OrderBy(d => (d as Data.FileSystemVShellDB.FileEntry9).IsMarked)
                      :
                      Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileEntry9).IsMarked)
                    :
                       (Source is System.Linq.IQueryable<ItemType>)
                      ?
                      (IEnumerable<ItemType>)(Source as System.Linq.IQueryable<ItemType>).OrderByDescending(d => (d as Data.FileSystemVShellDB.FileEntry9).IsMarked)
                      :
                      Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileEntry9).IsMarked)
                    );
                // The leading node's query runs before any per-name append, as in ColumnFourQuery.
                if (QueryContext.LeadingNode != null)
                {
                    QueryContext.LeadingNode.Query.Apply<ItemType>(ref eTEntity, out Continue);
                    if (!Continue) return null;
                }
                // Empty or null FileNames skips the append loop entirely.
                if (this.FileNames != null && this.FileNames.Length > 0)
                {
                    FileNode[] VMCollection = QueryContext.AllNodes;
                    IEnumerable<FileNode> hVMCollection = VMCollection.Where(d => this.FileNames.Contains(d.Name));
                    FileNode[] WMCollection = QueryContext.RemovedNodes;
                    foreach (FileNode vmEnumerator in hVMCollection)
                    {
                        // Nodes that are read-only, or whose immediate parent is, never append.
                        if (vmEnumerator.IsReadOnly || (vmEnumerator.ParentNode != null && vmEnumerator.ParentNode.IsReadOnly)) continue;
                        bool isRemovedFunction = false;
                        foreach (FileNode vmrvm in WMCollection)
                        {
                            if (vmrvm.Name == vmEnumerator.Name)
                            {
                                isRemovedFunction = true;
                                break;
                            }
                        }
                        if (!isRemovedFunction)
                        {
                            AppendResult appendResult;
                            // A false Continue from any Sorter aborts the whole enumeration with
                            // null, discarding appends already made.
                            vmEnumerator.Sorter.Append<ItemType>(ref eTEntity, QueryContext.SortAscending, out appendResult, out Continue);
                            if (!Continue) return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> whereExpression = null;
                Func<ItemType, bool> wherePredicate = null;
                Func<ItemType, bool> combinedPredicate = null;
                ParameterExpression parameterExpression;
                // Parameter is chosen so the built condition and FilterExpression can share one
                // lambda parameter.
                if (this.FilterExpression != null)
                    parameterExpression = this.FilterExpression.Parameters[0];
                else
                {
                    if (this.parameter == null) this.parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameterExpression = this.parameter;
                }
                // BuildPredicate may stop the query, or may return no condition at all.
                this.BuildPredicate(entry, this.FileNames, parameterExpression, out whereExpression, out wherePredicate, out Continue);
                if (!Continue) return null;
                if (this.FilterExpression != null)
                {
                    if (whereExpression != null)
                    {
                        System.Linq.Expressions.BinaryExpression expression = System.Linq.Expressions.Expression.AndAlso(
                        whereExpression.Body, this.FilterExpression.Body);
                        whereExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
                                expression, parameterExpression
                            );
                        // Short-circuit delegate for the in-memory path when both conditions
                        // exist.
                        combinedPredicate = d => wherePredicate(d) && this.FilterPredicate(d);
                    }
                    else
                    {
                        whereExpression = this.FilterExpression;
                        wherePredicate = this.FilterPredicate;
                    }
                }

                if (whereExpression != null)
                {
                    // IQueryable gets the expression; an in-memory sequence gets whichever
                    // delegate exists.
                    if (eTEntity is System.Linq.IQueryable<ItemType>)
                    { eTEntity = (eTEntity as System.Linq.IQueryable<ItemType>).Where(whereExpression); }
                    else
                    { eTEntity = eTEntity.Where(combinedPredicate != null ? combinedPredicate : wherePredicate); }
                }
                // Deferred sequence; the work happens on the caller's enumeration.
                return eTEntity;
            }
        }

        /// <summary>
        /// Same pipeline again, ordered by LastAccessTime, so an ascending sort lists the least
        /// recently accessed items first.
        /// </summary>
        public class ModifiedItemsQuery<ItemType> : FileListView17.QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Names whose nodes may append; null or empty means no appends.
            /// </summary>
            protected string[] FileNames = null;
            public ModifiedItemsQuery(string[] fileNames)
            {
                FileNames = fileNames;
            }
            /// <summary>
            /// Copies FileNames by reference and carries ParameterExpr across to the new instance.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileListView17.ModifiedItemsQuery<ItemType>(
                    FileNames
                    )
                {
                    ParameterExpr = this.ParameterExpr
                };
            }
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool Continue)
            {
                Continue = true;
                // DateTime ordering: ascending puts the earliest LastAccessTime first, descending
                // the latest.
                IEnumerable<ItemType> eTEntity = (IEnumerable<ItemType>)(
                    QueryContext.SortAscending ?
                    (Source is System.Linq.IQueryable<ItemType>)
                      ?
                      (IEnumerable<ItemType>)(Source as System.Linq.IQueryable<ItemType>).OrderBy(d => (d as Data.FileSystemVShellDB.FileEntry9).LastAccessTime)
                      :
                      Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileEntry9).LastAccessTime)
                    :
                       (Source is System.Linq.IQueryable<ItemType>)
                      ?
                      (IEnumerable<ItemType>)(Source as System.Linq.IQueryable<ItemType>).OrderByDescending(d => (d as Data.FileSystemVShellDB.FileEntry9).LastAccessTime)
                      :
                      Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileEntry9).LastAccessTime)
                    );
                // Leading node query runs first; returning null here skips appends and filtering.
                if (QueryContext.LeadingNode != null)
                {
                    QueryContext.LeadingNode.Query.Apply<ItemType>(ref eTEntity, out Continue);
                    if (!Continue) return null;
                }
                if (this.FileNames != null && this.FileNames.Length > 0)
                {
                    FileNode[] VMCollection = QueryContext.AllNodes;
                    IEnumerable<FileNode> hVMCollection = VMCollection.Where(d => this.FileNames.Contains(d.Name));
                    FileNode[] WMCollection = QueryContext.RemovedNodes;
                    foreach (FileNode vmEnumerator in hVMCollection)
                    {
                        // Skip nodes that are read-only or have a read-only immediate parent.
                        if (vmEnumerator.IsReadOnly || (vmEnumerator.ParentNode != null && vmEnumerator.ParentNode.IsReadOnly)) continue;
                        bool isRemovedFunction = false;
                        // Name-only check against RemovedNodes; a match excludes the node from
                        // appending.
                        foreach (FileNode vmrvm in WMCollection)
                        {
                            if (vmrvm.Name == vmEnumerator.Name)
                            {
                                isRemovedFunction = true;
                                break;
                            }
                        }
                        if (!isRemovedFunction)
                        {
                            AppendResult appendResult;
                            // Sort direction is passed on so the Sorter can place appended items
                            // consistently with the main ordering.
                            vmEnumerator.Sorter.Append<ItemType>(ref eTEntity, QueryContext.SortAscending, out appendResult, out Continue);
                            if (!Continue) return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> whereExpression = null;
                Func<ItemType, bool> wherePredicate = null;
                Func<ItemType, bool> combinedPredicate = null;
                ParameterExpression parameterExpression;
                // Reuse the filter's parameter when there is one so both expression bodies bind to
                // it.
                if (this.FilterExpression != null)
                    parameterExpression = this.FilterExpression.Parameters[0];
                else
                {
                    if (this.parameter == null) this.parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameterExpression = this.parameter;
                }
                // Stop here, returning null, if BuildPredicate clears Continue.
                this.BuildPredicate(entry, this.FileNames, parameterExpression, out whereExpression, out wherePredicate, out Continue);
                if (!Continue) return null;
                if (this.FilterExpression != null)
                {
                    if (whereExpression != null)
                    {
                        System.Linq.Expressions.BinaryExpression expression = System.Linq.Expressions.Expression.AndAlso(
                        whereExpression.Body, this.FilterExpression.Body);
                        whereExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
                                expression, parameterExpression
                            );
                        // Both delegates must return true; FilterPredicate is skipped when
                        // wherePredicate fails.
                        combinedPredicate = d => wherePredicate(d) && this.FilterPredicate(d);
                    }
                    else
                    {
                        whereExpression = this.FilterExpression;
                        wherePredicate = this.FilterPredicate;
                    }
                }

                if (whereExpression != null)
                {
                    // Expression path for IQueryable, delegate path otherwise.
                    if (eTEntity is System.Linq.IQueryable<ItemType>)
                    { eTEntity = (eTEntity as System.Linq.IQueryable<ItemType>).Where(whereExpression); }
                    else
                    { eTEntity = eTEntity.Where(combinedPredicate != null ? combinedPredicate : wherePredicate); }
                }
                return eTEntity;
            }
        }

        public partial class NameFilteredSizeQuery<ItemType> : FileListView17.QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Names handed in through the constructor; Clone passes the same array on.
            /// </summary>
            protected string[] FileNames = null;
            public NameFilteredSizeQuery(string[] fileNames)
            {
                FileNames = fileNames;
            }
            /// <summary>
            /// Produces a new NameFilteredSizeQuery over the same FileNames array with
            /// ParameterExpr copied across.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileListView17.NameFilteredSizeQuery<ItemType>(
                    FileNames
                    )
                {
                    ParameterExpr = this.ParameterExpr
                };
            }
        }
    }
}
