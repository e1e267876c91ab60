/*
 * Builds nested query types of FileListFilter that each turn a Source sequence into a sorted,
 * filtered sequence of file entries. Each Enumerate first orders by one fixed key of the entry
 * viewed as FileEntry2 (primary, secondary or tertiary). It then lets the current sort node of the
 * shared QueryContext re-sort, appends sorters for named filter nodes not yet sorted, and finally
 * applies a Where built from BuildPredicate and any FilterExpression. When a sorter or
 * BuildPredicate reports isPrepared false, Enumerate stops and returns null. Queryable sources
 * stay queryable so expression trees reach the provider, while other sources use delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListFilter : System.Windows.DependencyObject, IPagedDocument
    {
        #region Inherited Hierarchy For FileQueryBase
        public partial class AlternateQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Builds the query lazily, so nothing is evaluated here. The flag starts true and is
            /// overwritten by each step that can fail, and each early null return here follows such
            /// a false.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry viewSource, out bool isPrepared)
            {
                isPrepared = true;
                IEnumerable<ItemType> _myExp_ = null;
                // The base order uses PrimaryKey, and its direction comes from the shared
                // QueryContext, so the later appended sorters follow the same direction.
                if (QueryContext.SortAscending)
                {
                    // Testing for IQueryable keeps the key selector as an expression tree for a
                    // query provider; otherwise Enumerable.OrderBy runs the lambda in memory.
                    if (Source is IQueryable<ItemType>)
                        _myExp_ = Source.AsQueryable().OrderBy(d => (d as FileEntry2).PrimaryKey);
                    else _myExp_ = Source.OrderBy(d => (d as FileEntry2).PrimaryKey);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        _myExp_ = Source.AsQueryable().OrderByDescending(d => (d as FileEntry2).PrimaryKey);
                    else _myExp_ = Source.OrderByDescending(d => (d as FileEntry2).PrimaryKey);
                }

                // The chosen sort node is applied after the key ordering and gets the sequence by
                // ref, so its sorter may replace it.
                if (QueryContext.CurrentSortNode != null)
                {
                    QueryContext.CurrentSortNode.Sorter.ApplySort<ItemType>(ref _myExp_, out isPrepared);
                    if (!isPrepared)
                        return null;
                }

                // Named filter nodes also add ordering; with null or empty FilterNames this whole
                // step is skipped.
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    IEnumerable<FileNode> nodes = QueryContext.AllNodes.Where(d => FilterNames.Contains(d.Name));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode p in nodes)
                    {
                        // && binds tighter than ||, so a node is skipped when it is a key itself
                        // or when its referenced node is a key.
                        if (p.IsKey || p.ReferencedNode != null && p.ReferencedNode.IsKey)
                            continue;
                        bool found = false;
                        // Linear scan by name. For example, FilterNames {"Size","Name"} with Name
                        // already in SortedNodes appends a sorter only for Size, if Size is not a
                        // key.
                        foreach (FileNode t in sortedNodes)
                        {
                            if (t.Name == p.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult result;
                            // The append uses the same direction as the base order and may also
                            // replace the sequence through the ref.
                            p.Sorter.Append<ItemType>(ref _myExp_, QueryContext.SortAscending, out result, out isPrepared);
                            if (!isPrepared)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                // Two bodies can be joined with AndAlso only if they share one
                // ParameterExpression, so an existing FilterExpression supplies it; otherwise the
                // field parameter is created once and reused on later calls.
                ParameterExpression pe;
                if (FilterExpression != null)
                    pe = FilterExpression.Parameters[0];
                else
                {
                    if (parameter == null)
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    pe = parameter;
                }
                // BuildPredicate yields the filter both as an expression tree and as a delegate,
                // so either path below can use it; filterExpr may come back null.
                BuildPredicate(viewSource, FilterNames, pe, out filterExpr, out predicate, out isPrepared);
                if (!isPrepared)
                    return null;
                if (FilterExpression != null)
                {
                    if (filterExpr != null)
                    {
                        // For example, a built filter x and a FilterExpression y become one lambda
                        // "x AndAlso y" over pe, and combined does the same for the delegate path.
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpr.Body, FilterExpression.Body), pe);
                        combined = d => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        // With no built filter, the FilterExpression and FilterPredicate are used
                        // alone.
                        filterExpr = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // When neither filter exists, the sorted sequence is returned unfiltered.
                if (filterExpr != null)
                {
                    // Queryables take the tree; in-memory sequences prefer combined, which is set
                    // only when both filters exist.
                    if (_myExp_ is IQueryable<ItemType>)
                        _myExp_ = _myExp_.AsQueryable().Where(filterExpr);
                    else _myExp_ = _myExp_.Where(combined != null ? combined : predicate);
                }
                return _myExp_;
            }
        }

        /// <summary>
        /// Runs the same pipeline as AlternateQuery.Enumerate, but the base order is SecondaryKey.
        /// </summary>
        public class SecondaryKeyQuery<TSource> : FileQueryBase<TSource> where TSource : IFileEntry
        {
            /// <summary>
            /// Names of nodes that take part in both sorting and filtering; null or empty skips the
            /// append step.
            /// </summary>
            protected string[] FilterNames = null;

            public SecondaryKeyQuery(string[] FilterNames)
            {
                this.FilterNames = FilterNames;
            }

            /// <summary>
            /// The copy shares this FilterNames array and ParameterExpr; nothing else is carried
            /// over by this initializer.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new SecondaryKeyQuery<TSource>(FilterNames) { ParameterExpr = ParameterExpr };
            }


            #region FileQueryBase Members

            /// <summary>
            /// Same steps and null-on-unprepared rule as the primary-key version, keyed on
            /// SecondaryKey.
            /// </summary>
            public override IEnumerable<TSource> Enumerate(IFileEntry viewSource, out bool isPrepared)
            {
                isPrepared = true;
                IEnumerable<TSource> _myExp_ = null;
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<TSource>)
                        _myExp_ = Source.AsQueryable().OrderBy(d => (d as FileEntry2).SecondaryKey);
                    else _myExp_ = Source.OrderBy(d => (d as FileEntry2).SecondaryKey);
                }
                else
                {
                    if (Source is IQueryable<TSource>)
                        _myExp_ = Source.AsQueryable().OrderByDescending(d => (d as FileEntry2).SecondaryKey);
                    else _myExp_ = Source.OrderByDescending(d => (d as FileEntry2).SecondaryKey);
                }

                // The current sort node refines the SecondaryKey order and may replace the
                // sequence through the ref.
                if (QueryContext.CurrentSortNode != null)
                {
                    QueryContext.CurrentSortNode.Sorter.ApplySort<TSource>(ref _myExp_, out isPrepared);
                    if (!isPrepared)
                        return null;
                }

                // Non-key filter nodes missing from SortedNodes each get their sorter appended in
                // QueryContext's direction.
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    IEnumerable<FileNode> nodes = QueryContext.AllNodes.Where(d => FilterNames.Contains(d.Name));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode p in nodes)
                    {
                        if (p.IsKey || p.ReferencedNode != null && p.ReferencedNode.IsKey)
                            continue;
                        bool found = false;
                        foreach (FileNode t in sortedNodes)
                        {
                            if (t.Name == p.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult result;
                            // A false isPrepared from any appended sorter abandons the whole
                            // query.
                            p.Sorter.Append<TSource>(ref _myExp_, QueryContext.SortAscending, out result, out isPrepared);
                            if (!isPrepared)
                                return null;
                        }
                    }
                }

                Expression<Func<TSource, bool>> filterExpr = null;
                Func<TSource, bool> predicate = null;
                Func<TSource, bool> combined = null;
                ParameterExpression pe;
                // The shared parameter lets the built filter and FilterExpression be joined into
                // one lambda.
                if (FilterExpression != null)
                    pe = FilterExpression.Parameters[0];
                else
                {
                    if (parameter == null)
                        parameter = Expression.Parameter(typeof(TSource), "d");
                    pe = parameter;
                }
                BuildPredicate(viewSource, FilterNames, pe, out filterExpr, out predicate, out isPrepared);
                if (!isPrepared)
                    return null;
                if (FilterExpression != null)
                {
                    if (filterExpr != null)
                    {
                        // Both trees are merged over pe; the delegate pair is merged separately
                        // for non-queryable sources.
                        filterExpr = Expression.Lambda<Func<TSource, bool>>(Expression.AndAlso(filterExpr.Body, FilterExpression.Body), pe);
                        combined = d => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        filterExpr = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // No filter leaves the ordered sequence as it is.
                if (filterExpr != null)
                {
                    if (_myExp_ is IQueryable<TSource>)
                        _myExp_ = _myExp_.AsQueryable().Where(filterExpr);
                    else _myExp_ = _myExp_.Where(combined != null ? combined : predicate);
                }
                return _myExp_;
            }
            #endregion
        }

        /// <summary>
        /// Runs the same pipeline again, with TertiaryKey as the base order.
        /// </summary>
        public class TertiaryKeyQuery<TSource> : FileQueryBase<TSource> where TSource : IFileEntry
        {
            /// <summary>
            /// Null or empty FilterNames skips the append step.
            /// </summary>
            protected string[] FilterNames = null;

            public TertiaryKeyQuery(string[] FilterNames)
            {
                this.FilterNames = FilterNames;
            }

            /// <summary>
            /// Copies only FilterNames, shared by reference, and ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new TertiaryKeyQuery<TSource>(FilterNames) { ParameterExpr = ParameterExpr };
            }


            #region FileQueryBase Members

            /// <summary>
            /// Orders by TertiaryKey, then applies the current sort node, appended sorters and the
            /// filter, returning null if any step is not prepared.
            /// </summary>
            public override IEnumerable<TSource> Enumerate(IFileEntry viewSource, out bool isPrepared)
            {
                isPrepared = true;
                IEnumerable<TSource> _myExp_ = null;
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<TSource>)
                        _myExp_ = Source.AsQueryable().OrderBy(d => (d as FileEntry2).TertiaryKey);
                    else _myExp_ = Source.OrderBy(d => (d as FileEntry2).TertiaryKey);
                }
                else
                {
                    if (Source is IQueryable<TSource>)
                        _myExp_ = Source.AsQueryable().OrderByDescending(d => (d as FileEntry2).TertiaryKey);
                    else _myExp_ = Source.OrderByDescending(d => (d as FileEntry2).TertiaryKey);
                }

                // The current sort node may replace the TertiaryKey order through the ref.
                if (QueryContext.CurrentSortNode != null)
                {
                    QueryContext.CurrentSortNode.Sorter.ApplySort<TSource>(ref _myExp_, out isPrepared);
                    if (!isPrepared)
                        return null;
                }

                // Only filter nodes that are not keys and not already sorted add ordering.
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    IEnumerable<FileNode> nodes = QueryContext.AllNodes.Where(d => FilterNames.Contains(d.Name));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode p in nodes)
                    {
                        // Skips key nodes and nodes whose referenced node is a key.
                        if (p.IsKey || p.ReferencedNode != null && p.ReferencedNode.IsKey)
                            continue;
                        bool found = false;
                        foreach (FileNode t in sortedNodes)
                        {
                            if (t.Name == p.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult result;
                            p.Sorter.Append<TSource>(ref _myExp_, QueryContext.SortAscending, out result, out isPrepared);
                            if (!isPrepared)
                                return null;
                        }
                    }
                }

                Expression<Func<TSource, bool>> filterExpr = null;
                Func<TSource, bool> predicate = null;
                Func<TSource, bool> combined = null;
                // FilterExpression's own parameter is reused so its body stays valid after
                // merging.
                ParameterExpression pe;
                if (FilterExpression != null)
                    pe = FilterExpression.Parameters[0];
                else
                {
                    if (parameter == null)
                        parameter = Expression.Parameter(typeof(TSource), "d");
                    pe = parameter;
                }
                BuildPredicate(viewSource, FilterNames, pe, out filterExpr, out predicate, out isPrepared);
                if (!isPrepared)
                    return null;
                if (FilterExpression != null)
                {
                    if (filterExpr != null)
                    {
                        // The built filter and FilterExpression are joined with AndAlso so both
                        // must hold.
                        filterExpr = Expression.Lambda<Func<TSource, bool>>(Expression.AndAlso(filterExpr.Body, FilterExpression.Body), pe);
                        combined = d => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        filterExpr = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // Queryables receive the tree and other sequences the delegate.
                if (filterExpr != null)
                {
                    if (_myExp_ is IQueryable<TSource>)
                        _myExp_ = _myExp_.AsQueryable().Where(filterExpr);
                    else _myExp_ = _myExp_.Where(combined != null ? combined : predicate);
                }
                return _myExp_;
            }
            #endregion
        }

        public partial class IntKeyQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Holds the names later passed to the query steps.
            /// </summary>
            protected string[] FilterNames = null;

            /// <summary>
            /// Stores the array reference as given, without copying it.
            /// </summary>
            public IntKeyQuery(string[] FilterNames)
            {
                this.FilterNames = FilterNames;
            }

            /// <summary>
            /// The copy shares FilterNames and ParameterExpr with this instance.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new IntKeyQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }
        }
        #endregion
    }
}
