/*
 * Nested query classes of FileListView12 each build a lazily composed sequence over Source in four
 * stages: order by one string property of FileEntry15, let the context's primary sort node
 * re-sort, append orderings from named nodes, then filter by a predicate from BuildPredicate,
 * ANDed with the base FilterExpression when one is set. The ordering key becomes an expression
 * tree when Source is IQueryable and a delegate otherwise, and the final filter follows whichever
 * kind of sequence results. Any step that reports failure makes the build method return null with
 * succeeded false. The builders share QueryContext (SortAscending, PrimarySortNode, AllNodes,
 * SortedNodes) and the lazily created DefaultParameter.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Windows;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    
    
    public partial class FileListView12 : DependencyObject, IPagedDocument {
        
        /// <summary>
        /// Builds a sequence ordered first by FileEntry15.__1572714342 and filtered by the document
        /// names given at construction.
        /// </summary>
        public class DocumentNameQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: the root's CameraManufacturer (__1572714342).
            protected override string[] SortFields { get { return new[] { "CameraManufacturer" }; } }
            
            /// <summary>
            /// Names used in two places: choosing which nodes append further orderings, and the
            /// predicate from BuildPredicate. A null or empty array skips the append stage but is
            /// still passed to BuildPredicate.
            /// </summary>
            protected string[] DocumentNameFilter = null;
            
            /// <summary>
            /// Stores the caller's array reference as is; null is accepted and simply disables the
            /// append stage.
            /// </summary>
            public DocumentNameQuery(string[] names) {
                this.DocumentNameFilter = names;
            }
            
            /// <summary>
            /// The copy gets the same names array reference and the current ParameterExpr; the
            /// object initializer sets ParameterExpr after the constructor has stored the names.
            /// </summary>
            public override IQueryCopy CloneDocumentQuery() {
                return new DocumentNameQuery<ItemType>(this.DocumentNameFilter) {
                            ParameterExpr = this.ParameterExpr};
            }
            
            /// <summary>
            /// Returns the composed sequence, or null when the primary sort, an appended sort or
            /// BuildPredicate reports failure; succeeded starts true and is overwritten by each of
            /// those calls in turn.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildDocumentQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                succeeded = true;
                System.Collections.Generic.IEnumerable<ItemType> items;
                // The four branches below differ only in direction (OrderBy or OrderByDescending)
                // and in sequence kind (Queryable or Enumerable); the key is the same in all of
                // them.
                if (QueryContext.SortAscending) {
                    // Queryable.OrderBy needs an Expression<Func<,>>, so the key selector is built
                    // as a tree here; this keeps items an IQueryable, which the final filter step
                    // tests for before choosing Queryable.Where.
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        // Because the check above passed, AsQueryable hands back Source itself
                        // typed as IQueryable rather than wrapping it.
                        System.Linq.IQueryable<ItemType> source = System.Linq.Queryable.AsQueryable(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // Builds the body (d as FileEntry15).__1572714342 by finding the property
                        // getter through reflection with public, non-public and instance flags and
                        // an empty parameter list; Expression.Property accepts a getter MethodInfo
                        // in place of a PropertyInfo.
                        System.Linq.Expressions.MemberExpression sourceExpression = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15).GetMethod("get___1572714342", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] tmp10AF = new System.Linq.Expressions.ParameterExpression[1];
                        tmp10AF[0] = param;
                        // The lambda is typed Func<ItemType, string>, so the body must produce a
                        // string for Expression.Lambda to build it.
                        items = System.Linq.Queryable.OrderBy(source, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(sourceExpression, tmp10AF));
                    }
                    else {
                        // In-memory path: for example, a List<ItemType> as Source reaches here,
                        // items becomes an ordered Enumerable sequence, and the final filter
                        // therefore uses the delegate rather than the expression.
                        items = System.Linq.Enumerable.OrderBy(Source, ((ItemType d) => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15).__1572714342));
                    }
                }
                else {
                    // Descending mirror of the ascending branches above, taken when
                    // QueryContext.SortAscending is false.
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> source = System.Linq.Queryable.AsQueryable(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression sourceExpression = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15).GetMethod("get___1572714342", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] tmp10B0 = new System.Linq.Expressions.ParameterExpression[1];
                        tmp10B0[0] = param;
                        items = System.Linq.Queryable.OrderByDescending(source, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(sourceExpression, tmp10B0));
                    }
                    else {
                        items = System.Linq.Enumerable.OrderByDescending(Source, ((ItemType d) => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15).__1572714342));
                    }
                }
                // The primary sort node's sorter receives items by ref and may replace it with a
                // re-sorted sequence; a failure ends the build here before any appended sorts or
                // filters are added.
                if ((QueryContext.PrimarySortNode != null)) {
                    QueryContext.PrimarySortNode.Sorter.ApplyTo(ref items, out succeeded);
                    if ((succeeded == false)) {
                        return null;
                    }
                }
                // The append stage runs only when at least one name was supplied.
                if (((this.DocumentNameFilter != null) 
                            && (this.DocumentNameFilter.Length > 0))) {
                    // Deferred: the name match against AllNodes runs as the foreach below
                    // enumerates it. Every node whose Name is in the array matches, so two nodes
                    // that share a name both match.
                    System.Collections.Generic.IEnumerable<FileNode> matchingNodes = System.Linq.Enumerable.Where(QueryContext.AllNodes, ((FileNode d) => System.Linq.Enumerable.Contains(DocumentNameFilter, d.Name)));
                    // Read once, so every matched node is checked against the same SortedNodes
                    // array.
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode b_fk in matchingNodes) {
                        // A node is skipped when it or its direct parent is excluded; only one
                        // level of parent is checked.
                        if (((b_fk.IsExcluded == true) 
                                    || ((b_fk.Parent != null) 
                                    && (b_fk.Parent.IsExcluded == true)))) {
                            continue;
                        }
                        // Linear scan by name: a node whose name already appears in SortedNodes is
                        // not appended again. With names {"A","B"} and SortedNodes holding a node
                        // named "A", only B's sorter appends.
                        bool alreadySorted = false;
                        foreach (FileNode fk2 in sortedNodes) {
                            if ((fk2.Name == b_fk.Name)) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if ((alreadySorted == false)) {
                            // Appends this node's ordering in the context's current direction; a
                            // failure returns null right away, so later matching nodes are not
                            // applied.
                            b_fk.Sorter.Append(ref items, new bool?(QueryContext.SortAscending), out AppendResult appendResult, out succeeded);
                            if ((succeeded == false)) {
                                return null;
                            }
                        }
                    }
                }
                // Filter stage: filterExpression and predicate receive BuildPredicate's results,
                // and combinedFilter is set only when both filters exist.
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
                System.Func<ItemType, bool> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression parameter;
                // Reusing the base filter's own parameter lets both bodies refer to the same
                // ParameterExpression when they are joined with AndAlso; a body built on a
                // different parameter object would leave an unbound parameter in the combined
                // lambda.
                if ((FilterExpression != null)) {
                    parameter = FilterExpression.Parameters[0];
                }
                else {
                    // Created on first need and kept in DefaultParameter, so later builds reuse
                    // the same parameter object.
                    if ((DefaultParameter == null)) {
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = DefaultParameter;
                }
                // Produces both an expression and a delegate form of the name predicate, built on
                // the chosen parameter; on failure the build returns null.
                BuildPredicate(entry, DocumentNameFilter, parameter, out filterExpression, out System.Func<ItemType, bool> predicate, out succeeded);
                if ((succeeded == false)) {
                    return null;
                }
                // Three outcomes: both filters exist, so they are ANDed; only the base filter
                // exists, so it is used alone; or the base is null, so BuildPredicate's result is
                // used unchanged, and when that is also null no filtering happens.
                if ((FilterExpression != null)) {
                    if ((filterExpression != null)) {
                        System.Linq.Expressions.ParameterExpression[] tmp10B1 = new System.Linq.Expressions.ParameterExpression[1];
                        tmp10B1[0] = parameter;
                        // AndAlso short-circuits, so an item that fails this query's own predicate
                        // is never tested against the base filter body.
                        System.Linq.Expressions.Expression<System.Func<ItemType, bool>> combinedExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), tmp10B1);
                        if ((combinedFilter == null)) {
                            // Delegate counterpart of the combined expression, used when items is
                            // not IQueryable; it captures the local predicate and the base
                            // FilterFunc.
                            combinedFilter = (ItemType d) => (predicate(d) && FilterFunc(d));
                        }
                        filterExpression = combinedExpression;
                    }
                    else {
                        // With no own predicate, the base expression and FilterFunc stand in for
                        // both forms, so the branches below still have a matching pair.
                        filterExpression = FilterExpression;
                        predicate = FilterFunc;
                    }
                }
                if ((filterExpression != null)) {
                    // The choice follows the sequence actually built, not Source: an IQueryable
                    // gets the expression, so a query provider can translate it.
                    if ((items is System.Linq.IQueryable<ItemType>)) {
                        items = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(items), filterExpression);
                    }
                    else {
                        // combinedFilter takes precedence when both filters exist; otherwise
                        // predicate is used, which may be the base FilterFunc assigned above.
                        items = System.Linq.Enumerable.Where(items, ((combinedFilter != null) ? combinedFilter : predicate));
                    }
                }
                // The Queryable and Enumerable operators applied in this method defer their work
                // until the caller enumerates the result.
                return items;
            }
        }
        
        /// <summary>
        /// Same four-stage build as DocumentNameQuery, ordered first by FileEntry15._1335598681 and
        /// using folder names for the append and filter stages.
        /// </summary>
        public class FolderNameQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: the root's GPSAltitude (_1335598681).
            protected override string[] SortFields { get { return new[] { "GPSAltitude" }; } }
            
            /// <summary>
            /// A null or empty array skips the append stage; the value is still passed to
            /// BuildPredicate.
            /// </summary>
            protected string[] FolderNameFilter = null;
            
            /// <summary>
            /// Keeps the caller's array reference; later changes to that array are seen by this
            /// query and by its copies.
            /// </summary>
            public FolderNameQuery(string[] names) {
                this.FolderNameFilter = names;
            }
            
            /// <summary>
            /// Copies the names reference and ParameterExpr into a fresh FolderNameQuery; every
            /// other member is left at the values the constructor gives it.
            /// </summary>
            public override IQueryCopy CloneFolderQuery() {
                return new FolderNameQuery<ItemType>(this.FolderNameFilter) {
                            ParameterExpr = this.ParameterExpr};
            }
            
            /// <summary>
            /// Returns the composed sequence, or null with succeeded false when the primary sort,
            /// an appended sort or BuildPredicate fails.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildFolderQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                succeeded = true;
                System.Collections.Generic.IEnumerable<ItemType> items;
                if (QueryContext.SortAscending) {
                    // The tree-built key keeps items IQueryable so the final stage can use
                    // Queryable.Where.
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> source = System.Linq.Queryable.AsQueryable(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The key body is (d as FileEntry15)._1335598681, resolved from its getter
                        // found through reflection with an empty parameter list.
                        System.Linq.Expressions.MemberExpression sourceExpression = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15).GetMethod("get__1335598681", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] tmp10B6 = new System.Linq.Expressions.ParameterExpression[1];
                        tmp10B6[0] = param;
                        items = System.Linq.Queryable.OrderBy(source, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(sourceExpression, tmp10B6));
                    }
                    else {
                        // The delegate key is used when Source is an in-memory sequence; the final
                        // stage then filters with a delegate.
                        items = System.Linq.Enumerable.OrderBy(Source, ((ItemType d) => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)._1335598681));
                    }
                }
                else {
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> source = System.Linq.Queryable.AsQueryable(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression sourceExpression = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15).GetMethod("get__1335598681", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] tmp10B7 = new System.Linq.Expressions.ParameterExpression[1];
                        tmp10B7[0] = param;
                        items = System.Linq.Queryable.OrderByDescending(source, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(sourceExpression, tmp10B7));
                    }
                    else {
                        items = System.Linq.Enumerable.OrderByDescending(Source, ((ItemType d) => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)._1335598681));
                    }
                }
                // A failure in the primary sort ends the build before the folder-name stage.
                if ((QueryContext.PrimarySortNode != null)) {
                    QueryContext.PrimarySortNode.Sorter.ApplyTo(ref items, out succeeded);
                    if ((succeeded == false)) {
                        return null;
                    }
                }
                if (((this.FolderNameFilter != null) 
                            && (this.FolderNameFilter.Length > 0))) {
                    // Matches every node in AllNodes whose Name is in FolderNameFilter; it is
                    // evaluated lazily by the loop below.
                    System.Collections.Generic.IEnumerable<FileNode> matchingNodes = System.Linq.Enumerable.Where(QueryContext.AllNodes, ((FileNode d) => System.Linq.Enumerable.Contains(FolderNameFilter, d.Name)));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode b_fk in matchingNodes) {
                        // Nodes that are excluded, or whose direct parent is excluded, add no
                        // ordering.
                        if (((b_fk.IsExcluded == true) 
                                    || ((b_fk.Parent != null) 
                                    && (b_fk.Parent.IsExcluded == true)))) {
                            continue;
                        }
                        bool alreadySorted = false;
                        // A node named in SortedNodes is skipped, so its ordering is not applied a
                        // second time.
                        foreach (FileNode fk2 in sortedNodes) {
                            if ((fk2.Name == b_fk.Name)) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if ((alreadySorted == false)) {
                            // The appended ordering follows QueryContext.SortAscending; the first
                            // failure aborts the whole build.
                            b_fk.Sorter.Append(ref items, new bool?(QueryContext.SortAscending), out AppendResult appendResult, out succeeded);
                            if ((succeeded == false)) {
                                return null;
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
                System.Func<ItemType, bool> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression parameter;
                // The base filter's parameter is reused so that the AndAlso below joins two bodies
                // built on the same parameter object.
                if ((FilterExpression != null)) {
                    parameter = FilterExpression.Parameters[0];
                }
                else {
                    if ((DefaultParameter == null)) {
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = DefaultParameter;
                }
                // Folder names go to BuildPredicate together with the entry and the chosen
                // parameter.
                BuildPredicate(entry, FolderNameFilter, parameter, out filterExpression, out System.Func<ItemType, bool> predicate, out succeeded);
                if ((succeeded == false)) {
                    return null;
                }
                if ((FilterExpression != null)) {
                    if ((filterExpression != null)) {
                        System.Linq.Expressions.ParameterExpression[] tmp10B8 = new System.Linq.Expressions.ParameterExpression[1];
                        tmp10B8[0] = parameter;
                        // The own predicate body comes first, so the base filter body is evaluated
                        // only for items it accepts.
                        System.Linq.Expressions.Expression<System.Func<ItemType, bool>> combinedExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), tmp10B8);
                        if ((combinedFilter == null)) {
                            combinedFilter = (ItemType d) => (predicate(d) && FilterFunc(d));
                        }
                        filterExpression = combinedExpression;
                    }
                    else {
                        // Without an own predicate the base filter is used unchanged, in both
                        // expression and delegate form.
                        filterExpression = FilterExpression;
                        predicate = FilterFunc;
                    }
                }
                // A null filterExpression here means no filter exists at all, and the ordered
                // sequence is returned as is.
                if ((filterExpression != null)) {
                    if ((items is System.Linq.IQueryable<ItemType>)) {
                        items = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(items), filterExpression);
                    }
                    else {
                        // Enumerable path: the combined delegate when both filters exist,
                        // otherwise the single predicate.
                        items = System.Linq.Enumerable.Where(items, ((combinedFilter != null) ? combinedFilter : predicate));
                    }
                }
                return items;
            }
        }
        
        public partial class FileNameQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: the root's CameraModel (__1907284182).
            protected override string[] SortFields { get { return new[] { "CameraModel" }; } }
            
            /// <summary>
            /// Same four-stage build as the two queries above, ordered first by
            /// FileEntry15.__1907284182 and taking its names from FileNameFilter.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildFileQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                succeeded = true;
                System.Collections.Generic.IEnumerable<ItemType> items;
                if (QueryContext.SortAscending) {
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> source = System.Linq.Queryable.AsQueryable(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The getter is looked up by name through reflection with an empty
                        // parameter list and wrapped as the key body (d as
                        // FileEntry15).__1907284182.
                        System.Linq.Expressions.MemberExpression sourceExpression = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15).GetMethod("get___1907284182", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] tmp10BD = new System.Linq.Expressions.ParameterExpression[1];
                        tmp10BD[0] = param;
                        items = System.Linq.Queryable.OrderBy(source, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(sourceExpression, tmp10BD));
                    }
                    else {
                        // In-memory path; the final stage will filter with a delegate because
                        // items is not IQueryable.
                        items = System.Linq.Enumerable.OrderBy(Source, ((ItemType d) => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15).__1907284182));
                    }
                }
                else {
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> source = System.Linq.Queryable.AsQueryable(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression sourceExpression = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15).GetMethod("get___1907284182", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] tmp10BE = new System.Linq.Expressions.ParameterExpression[1];
                        tmp10BE[0] = param;
                        items = System.Linq.Queryable.OrderByDescending(source, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(sourceExpression, tmp10BE));
                    }
                    else {
                        items = System.Linq.Enumerable.OrderByDescending(Source, ((ItemType d) => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15).__1907284182));
                    }
                }
                // The primary sort node re-sorts first, so the appended file-name orderings come
                // after it.
                if ((QueryContext.PrimarySortNode != null)) {
                    QueryContext.PrimarySortNode.Sorter.ApplyTo(ref items, out succeeded);
                    if ((succeeded == false)) {
                        return null;
                    }
                }
                // The name stage runs only when FileNameFilter holds at least one name.
                if (((this.FileNameFilter != null) 
                            && (this.FileNameFilter.Length > 0))) {
                    System.Collections.Generic.IEnumerable<FileNode> matchingNodes = System.Linq.Enumerable.Where(QueryContext.AllNodes, ((FileNode d) => System.Linq.Enumerable.Contains(FileNameFilter, d.Name)));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode b_fk in matchingNodes) {
                        // Excluded nodes, and nodes whose direct parent is excluded, add no
                        // ordering.
                        if (((b_fk.IsExcluded == true) 
                                    || ((b_fk.Parent != null) 
                                    && (b_fk.Parent.IsExcluded == true)))) {
                            continue;
                        }
                        bool alreadySorted = false;
                        // A linear scan by name keeps nodes already in SortedNodes from being
                        // appended twice.
                        foreach (FileNode fk2 in sortedNodes) {
                            if ((fk2.Name == b_fk.Name)) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if ((alreadySorted == false)) {
                            // Each appended ordering uses the context's direction; the first
                            // failure returns null.
                            b_fk.Sorter.Append(ref items, new bool?(QueryContext.SortAscending), out AppendResult appendResult, out succeeded);
                            if ((succeeded == false)) {
                                return null;
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
                System.Func<ItemType, bool> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression parameter;
                if ((FilterExpression != null)) {
                    parameter = FilterExpression.Parameters[0];
                }
                else {
                    // The default parameter is created once and then reused by later builds.
                    if ((DefaultParameter == null)) {
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = DefaultParameter;
                }
                // FileNameFilter, the entry and the chosen parameter feed BuildPredicate; a
                // failure returns null.
                BuildPredicate(entry, FileNameFilter, parameter, out filterExpression, out System.Func<ItemType, bool> predicate, out succeeded);
                if ((succeeded == false)) {
                    return null;
                }
                if ((FilterExpression != null)) {
                    if ((filterExpression != null)) {
                        System.Linq.Expressions.ParameterExpression[] tmp10BF = new System.Linq.Expressions.ParameterExpression[1];
                        tmp10BF[0] = parameter;
                        // Own predicate AND base filter, joined on the shared parameter.
                        System.Linq.Expressions.Expression<System.Func<ItemType, bool>> combinedExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), tmp10BF);
                        if ((combinedFilter == null)) {
                            combinedFilter = (ItemType d) => (predicate(d) && FilterFunc(d));
                        }
                        filterExpression = combinedExpression;
                    }
                    else {
                        filterExpression = FilterExpression;
                        predicate = FilterFunc;
                    }
                }
                // The expression is used only when the built sequence is IQueryable, the delegate
                // otherwise.
                if ((filterExpression != null)) {
                    if ((items is System.Linq.IQueryable<ItemType>)) {
                        items = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(items), filterExpression);
                    }
                    else {
                        items = System.Linq.Enumerable.Where(items, ((combinedFilter != null) ? combinedFilter : predicate));
                    }
                }
                return items;
            }
        }
        
        public partial class FolderListQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            
            /// <summary>
            /// Names handed to the constructor; a null value is stored as given.
            /// </summary>
            protected string[] FilterNames = null;
            
            /// <summary>
            /// Keeps the caller's array reference rather than a copy.
            /// </summary>
            public FolderListQuery(string[] names) {
                this.FilterNames = names;
            }
            
            /// <summary>
            /// The copy shares the names reference and ParameterExpr with this instance.
            /// </summary>
            public override IQueryCopy CloneFolderListQuery() {
                return new FolderListQuery<ItemType>(this.FilterNames) {
                            ParameterExpr = this.ParameterExpr};
            }
        }
    }
}
