/*
 * Nested query classes of FileListView4 turn a source sequence of file entries into an ordered,
 * extended and filtered query that is returned without being run. Each Apply first orders Source
 * by one field of the entry, in the direction set by QueryContext.IsAscending. It keeps the
 * provider-backed IQueryable path when Source offers one and falls back to in-memory LINQ
 * otherwise. It then lets the context's extension rewrite the query, lets each named FileNode that
 * is neither a collection, a member of a collection nor excluded append its own part, and finally
 * adds the filter from BuildFilterExpression joined with any extra filter. A failing step ends
 * Apply with null and succeeded false, and the lambda parameter used when there is no extra filter
 * is cached in DefaultParameter across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    #region public partial FileListView4 class ...
    public partial class FileListView4 : DependencyObject, IPagedDocument
    {
        #region Inner Generic Class ReadOnlySortQuery<T>..................
        public partial class ReadOnlySortQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsReadOnly (IsReadOnly).
            protected override string[] SortFields { get { return new[] { "IsReadOnly" }; } }
            #region Apply<T> ... 
            /// <summary>
            /// Builds the query in a fixed order: sort on IsReadOnly, extension chain, node
            /// appends, then filter. Each later step wraps the query the earlier one left in qC, so
            /// the sort is applied before any append or filter.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Apply(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean succeeded)
            {
                // Holds only the final query; nothing is enumerated inside Apply, so sorting and
                // filtering run when the caller iterates.
                var _dt = default(System.Collections.Generic.IEnumerable<ItemType>);
                System.Linq.IQueryable<ItemType> _i_Q = default(System.Linq.IQueryable<ItemType>);
                System.Collections.Generic.IEnumerable<ItemType> qC = default(System.Collections.Generic.IEnumerable<ItemType>);
                System.Collections.Generic.IEnumerable<FileNode> qD = default(System.Collections.Generic.IEnumerable<FileNode>);
                FileNode[] f2Dt;
                AppendResult recDtx = default(AppendResult);                    // Record data.
                System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> _exp = default(System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>>);
              System.Func<ItemType, System.Boolean> _predicate = default(System.Func<ItemType, System.Boolean>);
                System.Func<ItemType, System.Boolean> filterPredicate = default(System.Func<ItemType, System.Boolean>);

                // Starts true so that a call in which no extension, name or filter step reports
                // failure ends as a success.
                succeeded = true;

                // The same flag is handed to every node's Append below, so the node parts follow
                // the root's direction.
                if (this.QueryContext.IsAscending)
                {
                    // When Source already implements IQueryable, AsQueryable hands it back as it
                    // is, and the key lambda becomes an expression tree for the provider to
                    // translate. A plain sequence is sorted in memory instead.
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        _i_Q = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        // Boolean keys sort false before true, so entries with IsReadOnly values
                        // true, false, true come out as the false one first and then the two true
                        // ones in their source order. The in-memory OrderBy is stable.
                        qC = System.Linq.Queryable.OrderBy<ItemType, System.Boolean>(_i_Q, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).IsReadOnly);
                    }
                    else qC = System.Linq.Enumerable.OrderBy<ItemType, System.Boolean>(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).IsReadOnly);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        _i_Q = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        // Descending reverses this: read-only entries come first. The key is read
                        // through the item viewed as FileEntry5, so items are expected to be of
                        // that type.
                        qC = System.Linq.Queryable.OrderByDescending<ItemType, System.Boolean>(_i_Q, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).IsReadOnly);
                    }
                    else qC = System.Linq.Enumerable.OrderByDescending<ItemType, System.Boolean>(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).IsReadOnly);
                }

                // The extension receives qC by reference and may replace it, and it sees the
                // already ordered query.
                if(this.QueryContext.Extension!=null)
                { // extensions////
                    this.QueryContext.Extension.QueryBuilder.ApplyChain<ItemType>(ref qC, out succeeded);
                    // Null, with succeeded false, is the failure signal; the query built so far is
                    // dropped.
                    if(!succeeded) { return null; }
                }

                // Without names, no node appends anything, and only the filter step below still
                // applies.
                if (FileNames != null && FileNames.Length > 0)
                {
                    f2Dt=this.QueryContext.Nodes;
                    // The match is lazy and runs during the foreach. Contains on a string array
                    // uses default string equality, which is case-sensitive, so "Size" does not
                    // select a node named "size".
                    qD = System.Linq.Enumerable.Where<FileNode>(f2Dt, d => System.Linq.Enumerable.Contains(FileNames, d.Name)); System.Boolean fIsTwana;
                    FileNode[] fExcDts = this.QueryContext.ExcludedNodes;
                    // The loop scans a snapshot of the excluded nodes taken here. ExcludedNodes
                    // must be non-null when names are given, since its Length is read.
                    FileNode[] fExcDts2 = new FileNode[fExcDts.Length];
                    System.Array.Copy(fExcDts, fExcDts2, fExcDts.Length);
                    foreach (var qx in qD)
                    {
                        // Collection nodes add no part of their own at this level.
                        if(qx.IsCollection)
                          continue;  // Only append N:1 related data!

                        // A node whose parent is a collection is also skipped, so only members
                        // reachable without passing through a collection are appended.
                        if (qx.Parent != null && qx.Parent.IsCollection)
                          continue; // This class is included in the parent class!

                        // Reset for every node, so one excluded match does not carry over to the
                        // next.
                        fIsTwana=false;
                        // Exclusion matches by name only. With excluded names {"Owner"}, a node
                        // "Owner" is skipped, while "Folder" goes on to Append.
                        foreach(var qdetail in fExcDts2)
                        {
                            if (qdetail.Name == qx.Name)
                            {
                                fIsTwana=true;break;
                            }
                        }
                        // Append may rewrite qC by reference. recDtx is overwritten on each call.
                        if (!fIsTwana)
                        {
                            // Append Owned Sub-Class...
                            qx.QueryBuilder.Append<ItemType>(ref qC, this.QueryContext.IsAscending, out recDtx, out succeeded);
                            // The first failing node stops Apply; appends already made by earlier
                            // nodes go out with the discarded query.
                            if (!succeeded) { return null; }
                        }

                    }
                }

                // The filter lambda and the extra filter must share one parameter so that their
                // bodies can be joined under a single lambda.
                System.Linq.Expressions.ParameterExpression _prm;

                _exp = null;
                filterPredicate = null;
                _predicate = null;

                // Taking the extra filter's own parameter lets BuildFilterExpression build over
                // it. Otherwise a parameter named "d" is created once, stored in DefaultParameter,
                // and reused on every later call.
                if (this.ExtraFilterExpression != null) _prm = this.ExtraFilterExpression.Parameters[0];
                else _prm = DefaultParameter = ((DefaultParameter != null) ? DefaultParameter : System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));

                // Yields the filter both as an expression, for IQueryable, and as a delegate, for
                // in-memory use. Either may come back null.
                BuildFilterExpression(entry, FileNames,
                            _prm, out _exp, out filterPredicate, out succeeded);

                // A filter-building failure discards the sorted and extended query.
                if (!succeeded) { return null; }

                if (this.ExtraFilterExpression != null)
                {
                    if (_exp != null)
                    {
                        // AndAlso joins the two bodies under _exp's parameter, so the provider
                        // sees one predicate, and the extra condition is checked only when the
                        // first holds.
                        _exp = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(System.Linq.Expressions.Expression.AndAlso(_exp.Body, this.ExtraFilterExpression.Body),
                            _exp.Parameters);

                       // The delegate mirrors the joined expression with short-circuit &&, for
                       // when the query stays in memory.
                       _predicate = d => filterPredicate(d) && this.ExtraFilterFunc(d);
                    }
                    else
                    {
                        // With no filter of its own, the extra filter stands alone in both forms.
                        _exp = this.ExtraFilterExpression;
                        filterPredicate = this.ExtraFilterFunc;
                    }
                }

                // The delegates are used only when an expression exists; a null _exp leaves qC
                // unfiltered.
                if (_exp != null)
                {
                    // The test is on qC as it is now, since the extension or appends may have
                    // changed its kind since the Source check.
                    if (qC is IQueryable<ItemType>) qC = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(qC), _exp);
                    else qC = System.Linq.Enumerable.Where<ItemType>(qC, (_predicate != null ? _predicate : filterPredicate));
                }

                // Returned unexecuted, so any enumeration reruns the whole pipeline against the
                // current data.
                _dt=qC;
                return _dt;
            }
            #endregion ............................................
        }
        #endregion ............................................

        #region Inner Generic Class IndexSortQuery<T>..................
        /// <summary>
        /// Query that orders entries by their Int32 SortKey and then runs the same extension,
        /// node-append and filter steps as the other queries here.
        /// </summary>
        public class IndexSortQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: its SortKey, the root's VisitPriority (__1911286021).
            protected override string[] SortFields { get { return new[] { "VisitPriority" }; } }
            #region ... Variables ................................
            /// <summary>
            /// Names of FileNodes whose parts are appended during Apply; null or empty means no
            /// node is appended.
            /// </summary>
            protected System.String[] FileNames=null;
            #endregion ...........................................

            #region Constructor(fileNames) .................
            /// <summary>
            /// Stores the caller's array itself, not a copy, so later edits to that array change
            /// which nodes Apply selects.
            /// </summary>
            public IndexSortQuery(System.String[] fileNames) 
            { // Constructor for Querying Sorting Member Clause...
                FileNames=fileNames;
            }
            #endregion .........................................

            #region CloneQuery .......
            /// <summary>
            /// Produces an independent query object that shares the name list.
            /// </summary>
            public override IQueryCopy CloneQuery()
            {
                var _dt=default(IQueryState);

                // Beyond the names passed to the constructor, the initializer sets only
                // ParameterExpr, which is copied by reference.
                _dt=new FileListView4.IndexSortQuery<ItemType>(FileNames) { ParameterExpr=this.ParameterExpr };

                return _dt;
            }
            #endregion ................

            #region Apply<T> ... 
            /// <summary>
            /// Same pipeline as the other Apply methods: sort, extension chain, node appends,
            /// filter. Only the sort key differs.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Apply(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean succeeded)
            {
                var _dt = default(System.Collections.Generic.IEnumerable<ItemType>);
                System.Linq.IQueryable<ItemType> _i_Q = default(System.Linq.IQueryable<ItemType>);
                System.Collections.Generic.IEnumerable<ItemType> qC = default(System.Collections.Generic.IEnumerable<ItemType>);
                System.Collections.Generic.IEnumerable<FileNode> qD = default(System.Collections.Generic.IEnumerable<FileNode>);
                FileNode[] f2Dt;
                AppendResult recDtx = default(AppendResult);                    // Record data.
                System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> _exp = default(System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>>);
              System.Func<ItemType, System.Boolean> _predicate = default(System.Func<ItemType, System.Boolean>);
                System.Func<ItemType, System.Boolean> filterPredicate = default(System.Func<ItemType, System.Boolean>);

                succeeded = true;

                if (this.QueryContext.IsAscending)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        _i_Q = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        // Integer keys sort numerically: SortKey values 3, 1, 2 come out as 1, 2,
                        // 3 ascending, and as 3, 2, 1 in the descending branch.
                        qC = System.Linq.Queryable.OrderBy<ItemType, System.Int32>(_i_Q, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).SortKey);
                    }
                    else qC = System.Linq.Enumerable.OrderBy<ItemType, System.Int32>(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).SortKey);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        _i_Q = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        qC = System.Linq.Queryable.OrderByDescending<ItemType, System.Int32>(_i_Q, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).SortKey);
                    }
                    else qC = System.Linq.Enumerable.OrderByDescending<ItemType, System.Int32>(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).SortKey);
                }

                // Runs after the SortKey ordering, so the extension can add further ordering or
                // conditions on top of it.
                if(this.QueryContext.Extension!=null)
                { // extensions////
                    this.QueryContext.Extension.QueryBuilder.ApplyChain<ItemType>(ref qC, out succeeded);
                    // Stops on extension failure before any node or filter work is done.
                    if(!succeeded) { return null; }
                }

                if (FileNames != null && FileNames.Length > 0)
                {
                    f2Dt=this.QueryContext.Nodes;
                    // Only nodes from QueryContext.Nodes whose exact names appear in FileNames are
                    // visited, in the order of Nodes.
                    qD = System.Linq.Enumerable.Where<FileNode>(f2Dt, d => System.Linq.Enumerable.Contains(FileNames, d.Name)); System.Boolean fIsTwana;
                    FileNode[] fExcDts = this.QueryContext.ExcludedNodes;
                    // The copied array is what the exclusion scan reads for every node in this
                    // call.
                    FileNode[] fExcDts2 = new FileNode[fExcDts.Length];
                    System.Array.Copy(fExcDts, fExcDts2, fExcDts.Length);
                    // A node passes when it is not a collection, its parent is not a collection,
                    // and no excluded node has its name.
                    foreach (var qx in qD)
                    {
                        if(qx.IsCollection)
                          continue;  // Only append N:1 related data!

                        if (qx.Parent != null && qx.Parent.IsCollection)
                          continue; // This class is included in the parent class!

                        fIsTwana=false;
                        foreach(var qdetail in fExcDts2)
                        {
                            if (qdetail.Name == qx.Name)
                            {
                                fIsTwana=true;break;
                            }
                        }
                        // The node adds its part in the root's direction.
                        if (!fIsTwana)
                        {
                            // Append Owned Sub-Class...
                            qx.QueryBuilder.Append<ItemType>(ref qC, this.QueryContext.IsAscending, out recDtx, out succeeded);
                            // Null signals failure; nothing appended so far is returned.
                            if (!succeeded) { return null; }
                        }

                    }
                }

                System.Linq.Expressions.ParameterExpression _prm;

                _exp = null;
                filterPredicate = null;
                _predicate = null;

                // Reusing the cached DefaultParameter keeps one ParameterExpression across calls
                // instead of creating a new one each time.
                if (this.ExtraFilterExpression != null) _prm = this.ExtraFilterExpression.Parameters[0];
                else _prm = DefaultParameter = ((DefaultParameter != null) ? DefaultParameter : System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));

                // The entry and the name list are passed on, so the filter can depend on both.
                BuildFilterExpression(entry, FileNames,
                            _prm, out _exp, out filterPredicate, out succeeded);

                if (!succeeded) { return null; }

                if (this.ExtraFilterExpression != null)
                {
                    if (_exp != null)
                    {
                        // Both bodies are assumed to refer to the same parameter, which the shared
                        // _prm above provides.
                        _exp = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(System.Linq.Expressions.Expression.AndAlso(_exp.Body, this.ExtraFilterExpression.Body),
                            _exp.Parameters);

                       // The lambda captures filterPredicate and ExtraFilterFunc and calls them on
                       // each item.
                       _predicate = d => filterPredicate(d) && this.ExtraFilterFunc(d);
                    }
                    else
                    {
                        // The extra filter's own expression already uses its parameter, so it
                        // needs no rebuilding.
                        _exp = this.ExtraFilterExpression;
                        filterPredicate = this.ExtraFilterFunc;
                    }
                }

                if (_exp != null)
                {
                    // A provider-backed query gets the expression; a sequence in memory gets the
                    // joined delegate if one was made, else the plain one.
                    if (qC is IQueryable<ItemType>) qC = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(qC), _exp);
                    else qC = System.Linq.Enumerable.Where<ItemType>(qC, (_predicate != null ? _predicate : filterPredicate));
                }

                // Ordered, extended and filtered, but not executed.
                _dt=qC;
                return _dt;
            }
            #endregion ............................................
        }
        #endregion ............................................

        #region Inner Generic Class NullableSortQuery<T>..................
        /// <summary>
        /// Query that orders entries by the nullable ArchiveProperty and then applies the shared
        /// extension, node-append and filter steps.
        /// </summary>
        public class NullableSortQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsArchive (__834638788).
            protected override string[] SortFields { get { return new[] { "IsArchive" }; } }
            #region ... Variables ................................
            /// <summary>
            /// Name list used to select the FileNodes whose parts Apply appends.
            /// </summary>
            protected System.String[] FileNames=null;
            #endregion ...........................................

            #region Constructor(fileNames) .................
            /// <summary>
            /// Keeps a reference to the given array; passing null leaves Apply with nothing to
            /// append.
            /// </summary>
            public NullableSortQuery(System.String[] fileNames) 
            { // Constructor for Querying Sorting Member Clause...
                FileNames=fileNames;
            }
            #endregion .........................................

            #region CloneQuery .......
            /// <summary>
            /// The copy is a new query with the same names and ParameterExpr.
            /// </summary>
            public override IQueryCopy CloneQuery()
            {
                var _dt=default(IQueryState);

                // Shares the FileNames array with the original query.
                _dt=new FileListView4.NullableSortQuery<ItemType>(FileNames) { ParameterExpr=this.ParameterExpr };

                return _dt;
            }
            #endregion ................

            #region Apply<T> ... 
            /// <summary>
            /// Apply for the nullable key: the pipeline is unchanged, only the ordering key is
            /// Nullable&lt;Boolean&gt;.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Apply(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean succeeded)
            {
                var _dt = default(System.Collections.Generic.IEnumerable<ItemType>);
                System.Linq.IQueryable<ItemType> _i_Q = default(System.Linq.IQueryable<ItemType>);
                System.Collections.Generic.IEnumerable<ItemType> qC = default(System.Collections.Generic.IEnumerable<ItemType>);
                System.Collections.Generic.IEnumerable<FileNode> qD = default(System.Collections.Generic.IEnumerable<FileNode>);
                FileNode[] f2Dt;
                AppendResult recDtx = default(AppendResult);                    // Record data.
                System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> _exp = default(System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>>);
              System.Func<ItemType, System.Boolean> _predicate = default(System.Func<ItemType, System.Boolean>);
                System.Func<ItemType, System.Boolean> filterPredicate = default(System.Func<ItemType, System.Boolean>);

                succeeded = true;

                if (this.QueryContext.IsAscending)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        _i_Q = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        // In memory, the default comparer for bool? puts null first, so ascending
                        // order is null, false, true. Over IQueryable, the provider decides where
                        // nulls go.
                        qC = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<System.Boolean>>(_i_Q, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).ArchiveProperty);
                    }
                    else qC = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<System.Boolean>>(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).ArchiveProperty);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        _i_Q = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        // Descending in memory gives true, false, null: entries without a value
                        // come last.
                        qC = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<System.Boolean>>(_i_Q, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).ArchiveProperty);
                    }
                    else qC = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<System.Boolean>>(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).ArchiveProperty);
                }

                // The extension can rewrite the ordered query in place through ref.
                if(this.QueryContext.Extension!=null)
                { // extensions////
                    this.QueryContext.Extension.QueryBuilder.ApplyChain<ItemType>(ref qC, out succeeded);
                    if(!succeeded) { return null; }
                }

                // Node appends happen only when at least one name was given.
                if (FileNames != null && FileNames.Length > 0)
                {
                    f2Dt=this.QueryContext.Nodes;
                    // Matching uses exact, case-sensitive names.
                    qD = System.Linq.Enumerable.Where<FileNode>(f2Dt, d => System.Linq.Enumerable.Contains(FileNames, d.Name)); System.Boolean fIsTwana;
                    FileNode[] fExcDts = this.QueryContext.ExcludedNodes;
                    FileNode[] fExcDts2 = new FileNode[fExcDts.Length];
                    // The loop below reads this copy, not QueryContext.ExcludedNodes directly.
                    System.Array.Copy(fExcDts, fExcDts2, fExcDts.Length);
                    foreach (var qx in qD)
                    {
                        if(qx.IsCollection)
                          continue;  // Only append N:1 related data!

                        if (qx.Parent != null && qx.Parent.IsCollection)
                          continue; // This class is included in the parent class!

                        fIsTwana=false;
                        // Scans the whole excluded list until a name matches; with k excluded
                        // nodes, each candidate costs up to k comparisons.
                        foreach(var qdetail in fExcDts2)
                        {
                            if (qdetail.Name == qx.Name)
                            {
                                fIsTwana=true;break;
                            }
                        }
                        if (!fIsTwana)
                        {
                            // Append Owned Sub-Class...
                            qx.QueryBuilder.Append<ItemType>(ref qC, this.QueryContext.IsAscending, out recDtx, out succeeded);
                            // A failed Append discards everything built so far.
                            if (!succeeded) { return null; }
                        }

                    }
                }

                System.Linq.Expressions.ParameterExpression _prm;

                _exp = null;
                filterPredicate = null;
                _predicate = null;

                // Taking the extra filter's parameter keeps the joined expression to one
                // parameter.
                if (this.ExtraFilterExpression != null) _prm = this.ExtraFilterExpression.Parameters[0];
                else _prm = DefaultParameter = ((DefaultParameter != null) ? DefaultParameter : System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));

                // Builds the filter over _prm, both as an expression and as a delegate.
                BuildFilterExpression(entry, FileNames,
                            _prm, out _exp, out filterPredicate, out succeeded);

                if (!succeeded) { return null; }

                if (this.ExtraFilterExpression != null)
                {
                    if (_exp != null)
                    {
                        // The combined lambda keeps _exp's parameter list and joins the two bodies
                        // with AndAlso.
                        _exp = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(System.Linq.Expressions.Expression.AndAlso(_exp.Body, this.ExtraFilterExpression.Body),
                            _exp.Parameters);

                       // Short-circuits, so ExtraFilterFunc runs only for items the built filter
                       // accepts.
                       _predicate = d => filterPredicate(d) && this.ExtraFilterFunc(d);
                    }
                    else
                    {
                        // The extra filter is used alone, in both forms.
                        _exp = this.ExtraFilterExpression;
                        filterPredicate = this.ExtraFilterFunc;
                    }
                }

                if (_exp != null)
                {
                    // The choice follows the current kind of qC, since earlier steps may have
                    // replaced it.
                    if (qC is IQueryable<ItemType>) qC = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(qC), _exp);
                    else qC = System.Linq.Enumerable.Where<ItemType>(qC, (_predicate != null ? _predicate : filterPredicate));
                }

                // Returns the deferred query; null is returned only on the failure paths above.
                _dt=qC;
                return _dt;
            }
            #endregion ............................................
        }
        #endregion ............................................

        #region Inner Generic Class FlagOrderedQueryA<T>..................
        public partial class FlagOrderedQueryA<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            #region ... Variables ................................
            /// <summary>
            /// Name list for this query, set once by the constructor and passed on to clones.
            /// </summary>
            protected System.String[] FileNames=null;
            #endregion ...........................................

            #region Constructor(fileNames) .................
            /// <summary>
            /// Keeps the caller's array by reference; the array is not copied.
            /// </summary>
            public FlagOrderedQueryA(System.String[] fileNames) 
            { // Constructor for Querying Sorting Member Clause...
                FileNames=fileNames;
            }
            #endregion .........................................

            #region CloneQuery .......
            /// <summary>
            /// Returns a new FlagOrderedQueryA carrying the same names and ParameterExpr.
            /// </summary>
            public override IQueryCopy CloneQuery()
            {
                var _dt=default(IQueryState);

                // The clone and the original share one FileNames array and one ParameterExpr
                // reference.
                _dt=new FileListView4.FlagOrderedQueryA<ItemType>(FileNames) { ParameterExpr=this.ParameterExpr };

                return _dt;
            }
            #endregion ................
        }
        #endregion ............................................
    } // end of public partial class FileListView4 : DependencyObject, IPagedDocument
    #endregion .............................................
} // end of namespace GarreLix.FileSystem.UI.FileSystemVShellDB
