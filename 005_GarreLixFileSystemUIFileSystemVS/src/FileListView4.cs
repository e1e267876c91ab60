/*
 * Builds sorted, filtered sequences of file entries for FileListView4. Three of the nested views
 * run the same BuildQuery pipeline. Each orders Source by one key that it reads from FileEntry5
 * through IFileEntry, using the direction in QueryContext.SortAscending. It then lets the
 * context's primary node sorter chain and the named sort nodes extend that order, and finally
 * applies the filter from BuildFilter, FilterExpression and FilterFunc. An IQueryable source gets
 * expression trees that the provider can translate, and a plain sequence gets delegates. A failing
 * step sets succeeded to false and returns null.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System;
    using System.Collections.Generic;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using Expression = System.Linq.Expressions.Expression;

    public partial class FileListView4 : DependencyObject, IPagedDocument
    {
#region //Declaration:  FileSystemVShellUILayer  GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView4.SortByTextKeyView<ItemType> : FileListView4.FileQueryBase<ItemType>
        public partial class SortByTextKeyView<ItemType> 
            : FileListView4.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's NameOfFile (__1325259344).
            protected override string[] SortFields { get { return new[] { "NameOfFile" }; } }
            /// <summary>
            /// Runs the whole pipeline in a fixed order: root sort, primary chain, named node
            /// sorters, then filter. Filtering comes last, so it wraps the ordered sequence rather
            /// than the raw Source. On any failure the return is null and succeeded is false, so
            /// callers must check succeeded before they use the result.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry filterEntry, out bool succeeded)
            {
                #region InitializeVariables
                #region IEnumerable<ItemType> result
                // The sorter calls below take this variable by ref and can swap in a new sequence,
                // so its runtime type is tested again before the filter is applied.
                IEnumerable<ItemType> result;
                #endregion

                #region IEnumerable<FileNode> selectedNodes
                IEnumerable<FileNode> selectedNodes;
                #endregion

                #region FileNode[] appliedNodes
                FileNode[] appliedNodes;
                #endregion

                #region bool alreadyApplied
                bool alreadyApplied;
                #endregion

                #region AppendResult appendResult
                AppendResult appendResult;
                #endregion

                #region Expression<Func<ItemType, bool>> whereExpression
                Expression<Func<ItemType, bool>> whereExpression;
                #endregion

                #region Func<ItemType, bool> combinedPredicate
                Func<ItemType, bool> combinedPredicate;
                #endregion

                #region ParameterExpression parameter
                ParameterExpression parameter;
                #endregion
                #endregion

                // Starts as true, so a build in which no step reports failure returns the query;
                // each later step that sets it to false returns null at once.
                succeeded = true;
                // The same flag picks the root direction here and is passed to every appended node
                // sorter below, so those sorters share the root's direction.
                if (QueryContext.SortAscending == true)
                {
                    // An IQueryable source needs an expression-tree key selector, because passing
                    // a Func would bind to Enumerable.OrderBy and sort in memory instead of
                    // letting the provider translate the ordering.
                    var sourceQuery = Source as IQueryable<ItemType>;
                    if ((sourceQuery == null))
                    {
                        // In-memory path: each entry is cast with as to FileEntry5 and its
                        // __1325259344 value is read through IFileEntry. Example: keys "b", "a",
                        // "c" come out as "a", "b", "c".
                        result = Source.OrderBy<ItemType, string>(((Func<ItemType, string>)((ItemType d) => 
                            ((IFileEntry)(d as FileEntry5)).__1325259344)));
                    }
                    else
                    {
                        var query = sourceQuery.AsQueryable<ItemType>();
                        // Builds d => (d as FileEntry5).__1325259344 by hand. The getter's
                        // MethodInfo is found on IFileEntry with an empty parameter-type array,
                        // which selects the parameterless accessor, and Expression.Property takes
                        // that accessor to form the member access.
                        var keyParameter = Expression.Parameter(typeof(ItemType), "d");
                        result = query.OrderBy<ItemType, string>(Expression.Lambda<Func<ItemType, string>>(Expression.Property(Expression.TypeAs(keyParameter, typeof(FileEntry5)), typeof(IFileEntry).GetMethod("get___1325259344", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), new ParameterExpression[] {
                                    keyParameter}));
                    }
                }
                else
                {
                    // Descending mirror of the branch above: the same key and the same
                    // query/in-memory split, so keys "b", "a", "c" come out as "c", "b", "a".
                    var sourceQuery = Source as IQueryable<ItemType>;
                    if ((sourceQuery == null))
                    {
                        result = Source.OrderByDescending<ItemType, string>(((Func<ItemType, string>)((ItemType d) => 
                            ((IFileEntry)(d as FileEntry5)).__1325259344)));
                    }
                    else
                    {
                        var query = sourceQuery.AsQueryable<ItemType>();
                        var keyParameter = Expression.Parameter(typeof(ItemType), "d");
                        result = query.OrderByDescending<ItemType, string>(Expression.Lambda<Func<ItemType, string>>(Expression.Property(Expression.TypeAs(keyParameter, typeof(FileEntry5)), typeof(IFileEntry).GetMethod("get___1325259344", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), new ParameterExpression[] {
                                    keyParameter}));
                    }
                }
                // When a primary node exists, its sorter chain is applied to the already-ordered
                // result by ref. A failure here stops the build before any named nodes or filters
                // are touched.
                if ((QueryContext.PrimaryNode != null))
                {
                    QueryContext.PrimaryNode.Sorter.ApplyChain<ItemType>(ref result, out succeeded);
                    if ((succeeded == false)) { return null; }
                }
                // Named sort nodes are appended only when names were supplied; a null or empty
                // array goes straight to filtering.
                if (((TextSortNames != null)
                            && (TextSortNames.Length > 0)))
                {
                    // The applied-node list is read once, and every selected node is compared
                    // against this one snapshot.
                    appliedNodes = QueryContext.AppliedNodes;
                    // Keeps the order of QueryContext.SortNodes, not the order of the names array,
                    // and is evaluated lazily by the foreach. Example: names {"B","A"} with
                    // SortNodes [A, B, C] yields A, then B. Contains uses ordinal string equality,
                    // so "name" does not match a node named "Name".
                    selectedNodes = QueryContext.SortNodes.Where(new System.Func<FileNode, bool>((FileNode d) => TextSortNames.Contains<string>(d.Name)));
                    foreach (var p in selectedNodes)
                    {
                        // Skips a node that is excluded itself or whose direct parent is excluded;
                        // only that one parent level is checked.
                        if (((p.IsExcluded == true)
                                    || ((p.Parent != null)
                                    && (p.Parent.IsExcluded == true))))
                        {
                            continue;
                        }
                        // Reset for each node. The match below compares only names, so any applied
                        // node with the same name, even a different instance, stops this node from
                        // being appended again. Example: AppliedNodes [A] and selected [A, B]
                        // append only B.
                        alreadyApplied = false;
                        foreach (var t in appliedNodes)
                        {
                            if ((t.Name == p.Name))
                            {
                                alreadyApplied = true;
                                break;
                            }
                        }
                        if ((alreadyApplied == false))
                        {
                            // Each remaining node's sorter extends result in place, in selection
                            // order and with the shared direction.
                            p.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.SortAscending), out appendResult, out succeeded);
                            // One failing append discards the whole build, including sorters that
                            // earlier nodes already appended.
                            if ((succeeded == false)) { return null; }
                        }
                    }
                }
                whereExpression = default(Expression<Func<ItemType, bool>>);
                Func<ItemType, bool> predicate = default(Func<ItemType, bool>);
                combinedPredicate = default(Func<ItemType, bool>);
                // The filter parameter must be the one FilterExpression already uses.
                // BuildFilter's expression and FilterExpression.Body then refer to the same
                // ParameterExpression, which lets them be joined under one lambda below.
                if ((FilterExpression != null))
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    // With no filter expression, a parameter is created once and stored in
                    // FilterParameter, so later builds on this instance reuse that same instance.
                    if ((FilterParameter == null))
                    {
                        FilterParameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = FilterParameter;
                }
                // BuildFilter gets filterEntry and this view's names, and returns a where
                // expression for query sources together with a delegate for in-memory ones.
                BuildFilter(filterEntry, TextSortNames, parameter, out whereExpression, out predicate, out succeeded);
                if ((succeeded == false)) { return null; }
                // Three cases follow: BuildFilter's filter alone (no FilterExpression), both
                // filters joined, or FilterExpression alone when BuildFilter produced no
                // expression.
                if ((FilterExpression != null))
                {
                    if ((whereExpression != null))
                    {
                        // AndAlso joins the two bodies under the shared parameter. The delegate
                        // twin checks predicate first and calls FilterFunc only when predicate
                        // returns true, matching the short-circuit of AndAlso.
                        whereExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(whereExpression.Body, FilterExpression.Body), new ParameterExpression[] {
                                        parameter});
                        combinedPredicate = (ItemType d) => ((predicate(d) == true)
                                        && (FilterFunc(d) == true));
                    }
                    else
                    {
                        // Only FilterExpression applies, so predicate is replaced by FilterFunc to
                        // give the in-memory branch a delegate that matches the expression.
                        whereExpression = FilterExpression;
                        predicate = FilterFunc;
                    }
                }
                // With no filter at all, result stays ordered but unfiltered.
                if ((whereExpression != null))
                {
                    // Tests the current result and not Source, since the sorter calls above may
                    // have replaced the sequence.
                    var resultQuery = result as IQueryable<ItemType>;
                    if ((resultQuery != null))
                    {
                        result = resultQuery.AsQueryable<ItemType>().Where<ItemType>(whereExpression);
                    }
                    else
                    {
                        // combinedPredicate is set only when both filters exist; otherwise
                        // predicate carries the single filter that applies.
                        result = result.Where<ItemType>(combinedPredicate ?? predicate);
                    }
                }
                // The LINQ operators applied in this method are deferred, so key reads and filters
                // written here run only when the caller enumerates the result.
                return result;
            }
        }
        #endregion

#region //Declaration:  FileSystemVShellUILayer  GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView4.SortByNumberKeyView<ItemType> : FileListView4.FileQueryBase<ItemType>
        /// <summary>
        /// Same pipeline as the text-key view. The root key is the long __446967716, and
        /// NumberSortNames, set through the constructor, drives both the appended node sorters and
        /// BuildFilter.
        /// </summary>
        public class SortByNumberKeyView<ItemType> 
            : FileListView4.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's FileSize (__446967716).
            protected override string[] SortFields { get { return new[] { "FileSize" }; } }
            /// <summary>
            /// Names of the sort nodes to append and to pass to BuildFilter; null or empty skips
            /// the appending step.
            /// </summary>
            protected string[] NumberSortNames = null;

            /// <summary>
            /// Stores the caller's array reference without copying it, so later changes to that
            /// array show up in this view's builds.
            /// </summary>
            public SortByNumberKeyView(string[] names)
            {
                this.NumberSortNames = names;
            }

            /// <summary>
            /// The copy gets the same names array and ParameterExpr. Nothing else set on this
            /// instance is carried over by this method.
            /// </summary>
            public override IQueryCopy CreateCopy()
            {
                var copy = new FileListView4.SortByNumberKeyView<ItemType>(this.NumberSortNames);
                copy.ParameterExpr = this.ParameterExpr;
                return copy;
            }

            /// <summary>
            /// Orders by the numeric key. Example: values 300, 20, 1000 give 20, 300, 1000
            /// ascending and 1000, 300, 20 descending. The node and filter steps then follow
            /// exactly as in the text-key view.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry filterEntry, out bool succeeded)
            {
                #region InitializeVariables
                #region IEnumerable<ItemType> result
                IEnumerable<ItemType> result;
                #endregion

                #region IEnumerable<FileNode> selectedNodes
                IEnumerable<FileNode> selectedNodes;
                #endregion

                #region FileNode[] appliedNodes
                FileNode[] appliedNodes;
                #endregion

                #region bool alreadyApplied
                bool alreadyApplied;
                #endregion

                #region AppendResult appendResult
                AppendResult appendResult;
                #endregion

                #region Expression<Func<ItemType, bool>> whereExpression
                Expression<Func<ItemType, bool>> whereExpression;
                #endregion

                #region Func<ItemType, bool> combinedPredicate
                Func<ItemType, bool> combinedPredicate;
                #endregion

                #region ParameterExpression parameter
                ParameterExpression parameter;
                #endregion
                #endregion

                succeeded = true;
                // Only an exact true picks ascending; false selects the descending branch below.
                if (QueryContext.SortAscending == true)
                {
                    var sourceQuery = Source as IQueryable<ItemType>;
                    if ((sourceQuery == null))
                    {
                        // In-memory numeric key, read after casting each entry to FileEntry5
                        // through IFileEntry.
                        result = Source.OrderBy<ItemType, long>(((Func<ItemType, long>)((ItemType d) => 
                            ((IFileEntry)(d as FileEntry5)).__446967716)));
                    }
                    else
                    {
                        var query = sourceQuery.AsQueryable<ItemType>();
                        var keyParameter = Expression.Parameter(typeof(ItemType), "d");
                        // Expression-tree form of the same key, so an IQueryable provider can
                        // translate the numeric ordering.
                        result = query.OrderBy<ItemType, long>(Expression.Lambda<Func<ItemType, long>>(Expression.Property(Expression.TypeAs(keyParameter, typeof(FileEntry5)), typeof(IFileEntry).GetMethod("get___446967716", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), new ParameterExpression[] {
                                    keyParameter}));
                    }
                }
                else
                {
                    var sourceQuery = Source as IQueryable<ItemType>;
                    if ((sourceQuery == null))
                    {
                        result = Source.OrderByDescending<ItemType, long>(((Func<ItemType, long>)((ItemType d) => 
                            ((IFileEntry)(d as FileEntry5)).__446967716)));
                    }
                    else
                    {
                        var query = sourceQuery.AsQueryable<ItemType>();
                        var keyParameter = Expression.Parameter(typeof(ItemType), "d");
                        // Descending expression tree; apart from the direction it is built the
                        // same way as the ascending one.
                        result = query.OrderByDescending<ItemType, long>(Expression.Lambda<Func<ItemType, long>>(Expression.Property(Expression.TypeAs(keyParameter, typeof(FileEntry5)), typeof(IFileEntry).GetMethod("get___446967716", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), new ParameterExpression[] {
                                    keyParameter}));
                    }
                }
                if ((QueryContext.PrimaryNode != null))
                {
                    // Primary chain first; any named nodes are appended after it.
                    QueryContext.PrimaryNode.Sorter.ApplyChain<ItemType>(ref result, out succeeded);
                    if ((succeeded == false)) { return null; }
                }
                if (((NumberSortNames != null)
                            && (NumberSortNames.Length > 0)))
                {
                    appliedNodes = QueryContext.AppliedNodes;
                    // Selection follows SortNodes order and matches names with ordinal equality.
                    selectedNodes = QueryContext.SortNodes.Where(new System.Func<FileNode, bool>((FileNode d) => NumberSortNames.Contains<string>(d.Name)));
                    foreach (var p in selectedNodes)
                    {
                        // A node is left out when it or its direct parent is excluded.
                        if (((p.IsExcluded == true)
                                    || ((p.Parent != null)
                                    && (p.Parent.IsExcluded == true))))
                        {
                            continue;
                        }
                        alreadyApplied = false;
                        foreach (var t in appliedNodes)
                        {
                            // A name match against any applied node means this sorter is already
                            // part of the chain, so it is not appended twice.
                            if ((t.Name == p.Name))
                            {
                                alreadyApplied = true;
                                break;
                            }
                        }
                        if ((alreadyApplied == false))
                        {
                            // The shared direction flag is wrapped in a bool? for Append.
                            p.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.SortAscending), out appendResult, out succeeded);
                            if ((succeeded == false)) { return null; }
                        }
                    }
                }
                whereExpression = default(Expression<Func<ItemType, bool>>);
                Func<ItemType, bool> predicate = default(Func<ItemType, bool>);
                combinedPredicate = default(Func<ItemType, bool>);
                // Reuses FilterExpression's own parameter, so that the two bodies can later share
                // one lambda.
                if ((FilterExpression != null))
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    if ((FilterParameter == null))
                    {
                        FilterParameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = FilterParameter;
                }
                // The filter is derived from NumberSortNames, the same names that chose the
                // appended sorters.
                BuildFilter(filterEntry, NumberSortNames, parameter, out whereExpression, out predicate, out succeeded);
                if ((succeeded == false)) { return null; }
                if ((FilterExpression != null))
                {
                    if ((whereExpression != null))
                    {
                        // Both filters: one expression for providers and one delegate for
                        // in-memory sequences, each requiring both conditions.
                        whereExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(whereExpression.Body, FilterExpression.Body), new ParameterExpression[] {
                                        parameter});
                        combinedPredicate = (ItemType d) => ((predicate(d) == true)
                                        && (FilterFunc(d) == true));
                    }
                    else
                    {
                        whereExpression = FilterExpression;
                        predicate = FilterFunc;
                    }
                }
                if ((whereExpression != null))
                {
                    var resultQuery = result as IQueryable<ItemType>;
                    if ((resultQuery != null))
                    {
                        // A provider-backed result gets the expression; the delegate is used only
                        // for plain sequences.
                        result = resultQuery.AsQueryable<ItemType>().Where<ItemType>(whereExpression);
                    }
                    else
                    {
                        // Falls back to predicate whenever only one filter source applied.
                        result = result.Where<ItemType>(combinedPredicate ?? predicate);
                    }
                }
                return result;
            }
        }
        #endregion

#region //Declaration:  FileSystemVShellUILayer  GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView4.SortBySecondaryTextKeyView<ItemType> : FileListView4.FileQueryBase<ItemType>
        /// <summary>
        /// Same pipeline with the string key __1301504490 as the root order. SecondaryTextSortNames
        /// drives both the node selection and BuildFilter.
        /// </summary>
        public class SortBySecondaryTextKeyView<ItemType> 
            : FileListView4.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's FileExt (__1301504490).
            protected override string[] SortFields { get { return new[] { "FileExt" }; } }
            /// <summary>
            /// Names used for appending node sorters and for BuildFilter; null or empty skips the
            /// appending step.
            /// </summary>
            protected string[] SecondaryTextSortNames = null;

            /// <summary>
            /// Keeps the caller's array reference as is.
            /// </summary>
            public SortBySecondaryTextKeyView(string[] names)
            {
                this.SecondaryTextSortNames = names;
            }

            /// <summary>
            /// Copies the names reference and ParameterExpr into a fresh view.
            /// </summary>
            public override IQueryCopy CreateCopy()
            {
                var copy = new FileListView4.SortBySecondaryTextKeyView<ItemType>(this.SecondaryTextSortNames);
                copy.ParameterExpr = this.ParameterExpr;
                return copy;
            }

            /// <summary>
            /// Example: keys "txt", "cs", "xml" ascending give "cs", "txt", "xml". The rest of the
            /// steps match the other views.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry filterEntry, out bool succeeded)
            {
                #region InitializeVariables
                #region IEnumerable<ItemType> result
                IEnumerable<ItemType> result;
                #endregion

                #region IEnumerable<FileNode> selectedNodes
                IEnumerable<FileNode> selectedNodes;
                #endregion

                #region FileNode[] appliedNodes
                FileNode[] appliedNodes;
                #endregion

                #region bool alreadyApplied
                bool alreadyApplied;
                #endregion

                #region AppendResult appendResult
                AppendResult appendResult;
                #endregion

                #region Expression<Func<ItemType, bool>> whereExpression
                Expression<Func<ItemType, bool>> whereExpression;
                #endregion

                #region Func<ItemType, bool> combinedPredicate
                Func<ItemType, bool> combinedPredicate;
                #endregion

                #region ParameterExpression parameter
                ParameterExpression parameter;
                #endregion
                #endregion

                succeeded = true;
                if (QueryContext.SortAscending == true)
                {
                    var sourceQuery = Source as IQueryable<ItemType>;
                    if ((sourceQuery == null))
                    {
                        // Delegate key for in-memory sources, read through IFileEntry after the
                        // as-cast to FileEntry5.
                        result = Source.OrderBy<ItemType, string>(((Func<ItemType, string>)((ItemType d) => 
                            ((IFileEntry)(d as FileEntry5)).__1301504490)));
                    }
                    else
                    {
                        var query = sourceQuery.AsQueryable<ItemType>();
                        var keyParameter = Expression.Parameter(typeof(ItemType), "d");
                        // Hand-built lambda so an IQueryable source keeps the ordering
                        // translatable.
                        result = query.OrderBy<ItemType, string>(Expression.Lambda<Func<ItemType, string>>(Expression.Property(Expression.TypeAs(keyParameter, typeof(FileEntry5)), typeof(IFileEntry).GetMethod("get___1301504490", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), new ParameterExpression[] {
                                    keyParameter}));
                    }
                }
                else
                {
                    var sourceQuery = Source as IQueryable<ItemType>;
                    if ((sourceQuery == null))
                    {
                        result = Source.OrderByDescending<ItemType, string>(((Func<ItemType, string>)((ItemType d) => 
                            ((IFileEntry)(d as FileEntry5)).__1301504490)));
                    }
                    else
                    {
                        var query = sourceQuery.AsQueryable<ItemType>();
                        var keyParameter = Expression.Parameter(typeof(ItemType), "d");
                        // Descending counterpart of the expression tree above.
                        result = query.OrderByDescending<ItemType, string>(Expression.Lambda<Func<ItemType, string>>(Expression.Property(Expression.TypeAs(keyParameter, typeof(FileEntry5)), typeof(IFileEntry).GetMethod("get___1301504490", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), new ParameterExpression[] {
                                    keyParameter}));
                    }
                }
                if ((QueryContext.PrimaryNode != null))
                {
                    // Primary chain failure returns null before any node sorters or filters are
                    // applied.
                    QueryContext.PrimaryNode.Sorter.ApplyChain<ItemType>(ref result, out succeeded);
                    if ((succeeded == false)) { return null; }
                }
                if (((SecondaryTextSortNames != null)
                            && (SecondaryTextSortNames.Length > 0)))
                {
                    appliedNodes = QueryContext.AppliedNodes;
                    // Nodes are picked by ordinal name match, in SortNodes order.
                    selectedNodes = QueryContext.SortNodes.Where(new System.Func<FileNode, bool>((FileNode d) => SecondaryTextSortNames.Contains<string>(d.Name)));
                    foreach (var p in selectedNodes)
                    {
                        // An excluded node or a node with an excluded direct parent adds no
                        // sorter.
                        if (((p.IsExcluded == true)
                                    || ((p.Parent != null)
                                    && (p.Parent.IsExcluded == true))))
                        {
                            continue;
                        }
                        alreadyApplied = false;
                        foreach (var t in appliedNodes)
                        {
                            if ((t.Name == p.Name))
                            {
                                alreadyApplied = true;
                                break;
                            }
                        }
                        // Appends only names not already present in the applied snapshot.
                        if ((alreadyApplied == false))
                        {
                            p.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.SortAscending), out appendResult, out succeeded);
                            if ((succeeded == false)) { return null; }
                        }
                    }
                }
                whereExpression = default(Expression<Func<ItemType, bool>>);
                Func<ItemType, bool> predicate = default(Func<ItemType, bool>);
                combinedPredicate = default(Func<ItemType, bool>);
                if ((FilterExpression != null))
                {
                    // The parameter comes from FilterExpression when one exists, so the bodies can
                    // be combined.
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    if ((FilterParameter == null))
                    {
                        // Created lazily once and then reused on later builds of this instance.
                        FilterParameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = FilterParameter;
                }
                BuildFilter(filterEntry, SecondaryTextSortNames, parameter, out whereExpression, out predicate, out succeeded);
                if ((succeeded == false)) { return null; }
                if ((FilterExpression != null))
                {
                    if ((whereExpression != null))
                    {
                        // Joins BuildFilter's body with FilterExpression's body under the shared
                        // parameter.
                        whereExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(whereExpression.Body, FilterExpression.Body), new ParameterExpression[] {
                                        parameter});
                        combinedPredicate = (ItemType d) => ((predicate(d) == true)
                                        && (FilterFunc(d) == true));
                    }
                    else
                    {
                        whereExpression = FilterExpression;
                        predicate = FilterFunc;
                    }
                }
                if ((whereExpression != null))
                {
                    var resultQuery = result as IQueryable<ItemType>;
                    if ((resultQuery != null))
                    {
                        // Provider path applies the expression tree.
                        result = resultQuery.AsQueryable<ItemType>().Where<ItemType>(whereExpression);
                    }
                    else
                    {
                        // In-memory path applies the combined delegate, or the single one when
                        // only one filter exists.
                        result = result.Where<ItemType>(combinedPredicate ?? predicate);
                    }
                }
                return result;
            }
        }
        #endregion

#region //Declaration:  FileSystemVShellUILayer  GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView4.NullableBoolOrderQuery<ItemType> : FileListView4.FileQueryBase<ItemType>
        public partial class NullableBoolOrderQuery<ItemType> 
            : FileListView4.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Names supplied at construction; CreateCopy passes the same array to the copy.
            /// </summary>
            protected string[] FlagSortNames = null;

            /// <summary>
            /// Stores the array reference without copying it.
            /// </summary>
            public NullableBoolOrderQuery(string[] names)
            {
                this.FlagSortNames = names;
            }

            /// <summary>
            /// Copy carries the names array and ParameterExpr, and nothing else set on this
            /// instance.
            /// </summary>
            public override IQueryCopy CreateCopy()
            {
                var copy = new FileListView4.NullableBoolOrderQuery<ItemType>(this.FlagSortNames);
                copy.ParameterExpr = this.ParameterExpr;
                return copy;
            }
        }
        #endregion
    }
}
