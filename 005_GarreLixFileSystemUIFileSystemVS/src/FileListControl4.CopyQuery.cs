/*
 * Nested query stages of FileListControl4 each turn the Source sequence into a composed,
 * still-deferred query and return it from BuildQuery. CopyQuery, SecondarySortQuery and
 * TertiarySortQuery first order Source by PrimarySortText, SecondarySortText or TertiarySortText,
 * then run the QueryContext continuation chain, then let each selected node's Stage append to the
 * query. PassThroughQuery instead keeps Source order, appends through QueryContext.Stage, its
 * returned continuation and its column nodes. Every stage then ANDs a filter from BuildFilter with
 * its own FilterExpression and applies it with Where. Any step that reports failure makes
 * BuildQuery return null with succeeded false.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    #region FileListControl4
    public partial class FileListControl4 : System.Windows.DependencyObject,  GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument
    {
        #region Public Class CopyQuery
        public partial class CopyQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl4.FilterStageBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry
        {
            /// <summary>
            /// Builds the query as one chain: ordering, continuation, node appends, then filtering.
            /// Each step reassigns d, so later steps wrap the earlier ones. The LINQ operators used
            /// here are deferred, so Source itself is not enumerated by these calls. The first
            /// failing step returns null, and the steps after it do not run.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry17 entry, out bool succeeded)
            {
                // d is assigned in both branches below, so it always holds an ordered query before
                // any later step touches it.
                System.Collections.Generic.IEnumerable<ItemType> d;
                // Anything other than true selects descending order.
                if (QueryContext.SortAscending == true)
                {
                    // A queryable Source goes through Queryable.OrderBy so the sort stays an
                    // expression tree a provider can translate. Any other sequence, such as a
                    // List, gets Enumerable.OrderBy and is sorted in memory when enumerated.
                    if (Source is System.Linq.IQueryable<ItemType>) d = System.Linq.Queryable.OrderBy((System.Linq.IQueryable<ItemType>)Source.AsQueryable(), p => p.PrimarySortText); else d = System.Linq.Enumerable.OrderBy(Source, p => p.PrimarySortText);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>) d = System.Linq.Queryable.OrderByDescending((System.Linq.IQueryable<ItemType>)Source.AsQueryable(), p => p.PrimarySortText); else d = System.Linq.Enumerable.OrderByDescending(Source, p => p.PrimarySortText);
                }
                // The continuation receives d by ref and may replace it. It runs after ordering
                // and before the node appends, so anything it adds sits beneath their additions.
                if (QueryContext.Continuation != null)
                {
                    QueryContext.Continuation.Stage.ApplyChain<ItemType>(ref d, out succeeded);
                    if (!succeeded) return null;
                }
                // --- Extensionpart für Child-Objekte (Unterklasse) ---
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    // Enumerable.Contains compares names with the default string equality, so
                    // matching is case-sensitive. The nodes come out in AllNodes order, not
                    // selectedNames order. A repeated name in selectedNames does not repeat a
                    // node.
                    System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> kls = System.Linq.Enumerable.Where(QueryContext.AllNodes, s => selectedNames.Contains(s.Name));
                    // The node loop below scans this array by name, so a selected node whose name
                    // also appears here is left out of the append step.
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] exclusivePartnerList = QueryContext.ExclusiveNodes;
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode kl in kls)
                    {
                        // Because && binds tighter than ||, a node is skipped if it is hidden or
                        // if its direct parent exists and is hidden. Only one parent level is
                        // checked.
                        if (kl.IsHidden || kl.Parent != null && kl.Parent.IsHidden) continue;
                        bool isExclusiveId = false;
                        // This is a linear name match. For example, with selectedNames {"A","B"}
                        // and an exclusive node named "B", only node A's stage appends.
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode u in exclusivePartnerList)
                        {
                            if (u.Name == kl.Name)
                            {
                                isExclusiveId = true;
                                break;
                            }
                        }
                        if (!isExclusiveId)
                        {
                            // Each append builds on the d left by the previous node, so the
                            // AllNodes order decides how the appends nest. The AppendResult is not
                            // used here.
                            kl.Stage.Append(ref d, QueryContext.SortAscending, out AppendResult virt, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                // funcHold stays null unless both a new filter and the stage's own
                // FilterExpression exist.
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expNew = null;
                System.Func<ItemType, bool> funcHold = null;
                // When FilterExpression exists, its own parameter is reused so the AndAlso body
                // below refers to a single ParameterExpression. Otherwise CachedParameter is
                // created once and kept for later calls.
                System.Linq.Expressions.ParameterExpression par = this.FilterExpression != null ? ((System.Linq.Expressions.LambdaExpression)this.FilterExpression).Parameters[0] : CachedParameter == null ? CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : CachedParameter;
                // BuildFilter is given the same parameter, so its expression body can be merged
                // with FilterExpression.Body without rebinding.
                BuildFilter(entry, selectedNames, par, out expNew, out System.Func<ItemType, bool> funcNew, out succeeded);
                if (!succeeded) return null;
                // There are four cases. With both filters, they are ANDed. With only the stage
                // filter, it is used alone. With only the new filter, it stays as is. With
                // neither, expNew stays null and no Where is added.
                if (this.FilterExpression != null)
                {
                    if (expNew != null)
                    {
                        // The new filter's body comes first, so a provider evaluates it before the
                        // stage's own condition.
                        System.Linq.Expressions.BinaryExpression and = System.Linq.Expressions.Expression.AndAlso(expNew.Body, this.FilterExpression.Body);
                        expNew = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(and, par);
                        // The delegate twin of the combined expression short-circuits:
                        // CompiledFilter runs only for items that pass funcNew.
                        funcHold = (item) => funcNew(item) && this.CompiledFilter(item);
                    }
                    else
                    {
                        expNew = this.FilterExpression;
                        funcNew = this.CompiledFilter;
                    }
                }
                // The runtime type of d after the appends decides the branch. For example, with a
                // List source, a FilterExpression and a null new filter, expNew is
                // FilterExpression and funcHold is null, so Enumerable.Where(d, CompiledFilter) is
                // applied.
                if (expNew != null) d = d is System.Linq.IQueryable<ItemType> ? System.Linq.Queryable.Where((System.Linq.IQueryable<ItemType>)d, expNew) : System.Linq.Enumerable.Where(d, funcHold ?? funcNew); 
                return d;
            }
        }
        #endregion
        #region Public Class SecondarySortQuery
        /// <summary>
        /// Runs the same pipeline as CopyQuery but keys the ordering on SecondarySortText.
        /// </summary>
        public class SecondarySortQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl4.FilterStageBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry
        {
            /// <summary>
            /// These names select the nodes for the append step and are also handed to BuildFilter.
            /// Null or empty skips the append step.
            /// </summary>
            protected string[] selectedNames = null;
            public SecondarySortQuery(string[] names)
            {
                selectedNames = names;
            }
            /// <summary>
            /// The clone gets the same array reference, not a copy, and ParameterExpr is the only
            /// other value carried over.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl4.SecondarySortQuery<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// This uses the same sequence of steps as CopyQuery.BuildQuery, with SecondarySortText
            /// as the ordering key.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry17 entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> d;
                if (QueryContext.SortAscending == true)
                {
                    if (Source is System.Linq.IQueryable<ItemType>) d = System.Linq.Queryable.OrderBy((System.Linq.IQueryable<ItemType>)Source.AsQueryable(), p => p.SecondarySortText); else d = System.Linq.Enumerable.OrderBy(Source, p => p.SecondarySortText);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>) d = System.Linq.Queryable.OrderByDescending((System.Linq.IQueryable<ItemType>)Source.AsQueryable(), p => p.SecondarySortText); else d = System.Linq.Enumerable.OrderByDescending(Source, p => p.SecondarySortText);
                }
                // The continuation runs on the secondary-ordered query before any node appends.
                if (QueryContext.Continuation != null)
                {
                    QueryContext.Continuation.Stage.ApplyChain<ItemType>(ref d, out succeeded);
                    if (!succeeded) return null;
                }
                // --- Extensionpart für Child-Objekte (Unterklasse) ---
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> kls = System.Linq.Enumerable.Where(QueryContext.AllNodes, s => selectedNames.Contains(s.Name));
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] exclusivePartnerList = QueryContext.ExclusiveNodes;
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode kl in kls)
                    {
                        // A node is skipped if it is hidden or its direct parent is hidden, and
                        // both checks happen before the exclusive-name scan.
                        if (kl.IsHidden || kl.Parent != null && kl.Parent.IsHidden) continue;
                        bool isExclusiveId = false;
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode u in exclusivePartnerList)
                        {
                            if (u.Name == kl.Name)
                            {
                                isExclusiveId = true;
                                break;
                            }
                        }
                        if (!isExclusiveId)
                        {
                            // Appends run in AllNodes order, and a failure stops the loop at once.
                            kl.Stage.Append(ref d, QueryContext.SortAscending, out AppendResult virt, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expNew = null;
                System.Func<ItemType, bool> funcHold = null;
                // The parameter is either the FilterExpression's own parameter or the lazily
                // cached one, so the merged lambda binds a single parameter.
                System.Linq.Expressions.ParameterExpression par = this.FilterExpression != null ? ((System.Linq.Expressions.LambdaExpression)this.FilterExpression).Parameters[0] : CachedParameter == null ? CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : CachedParameter;
                BuildFilter(entry, selectedNames, par, out expNew, out System.Func<ItemType, bool> funcNew, out succeeded);
                if (!succeeded) return null;
                if (this.FilterExpression != null)
                {
                    if (expNew != null)
                    {
                        System.Linq.Expressions.BinaryExpression and = System.Linq.Expressions.Expression.AndAlso(expNew.Body, this.FilterExpression.Body);
                        expNew = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(and, par);
                        funcHold = (item) => funcNew(item) && this.CompiledFilter(item);
                    }
                    else
                    {
                        expNew = this.FilterExpression;
                        funcNew = this.CompiledFilter;
                    }
                }
                // The expression goes to a queryable d; otherwise the combined delegate is
                // preferred over funcNew when both filters exist.
                if (expNew != null) d = d is System.Linq.IQueryable<ItemType> ? System.Linq.Queryable.Where((System.Linq.IQueryable<ItemType>)d, expNew) : System.Linq.Enumerable.Where(d, funcHold ?? funcNew); 
                return d;
            }
        }
        #endregion
        #region Public Class TertiarySortQuery
        /// <summary>
        /// Runs the same pipeline as CopyQuery but keys the ordering on TertiarySortText.
        /// </summary>
        public class TertiarySortQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl4.FilterStageBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry
        {
            /// <summary>
            /// Null or empty skips the node appends, but the value is still passed to BuildFilter
            /// as is.
            /// </summary>
            protected string[] selectedNames = null;
            public TertiarySortQuery(string[] names)
            {
                selectedNames = names;
            }
            /// <summary>
            /// The array is shared with the clone, and only ParameterExpr is set on the new
            /// instance besides the names.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl4.TertiarySortQuery<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// This follows the CopyQuery steps with TertiarySortText as the ordering key.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry17 entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> d;
                if (QueryContext.SortAscending == true)
                {
                    if (Source is System.Linq.IQueryable<ItemType>) d = System.Linq.Queryable.OrderBy((System.Linq.IQueryable<ItemType>)Source.AsQueryable(), p => p.TertiarySortText); else d = System.Linq.Enumerable.OrderBy(Source, p => p.TertiarySortText);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>) d = System.Linq.Queryable.OrderByDescending((System.Linq.IQueryable<ItemType>)Source.AsQueryable(), p => p.TertiarySortText); else d = System.Linq.Enumerable.OrderByDescending(Source, p => p.TertiarySortText);
                }
                if (QueryContext.Continuation != null)
                {
                    QueryContext.Continuation.Stage.ApplyChain<ItemType>(ref d, out succeeded);
                    if (!succeeded) return null;
                }
                // --- Extensionpart für Child-Objekte (Unterklasse) ---
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    // Names are matched against AllNodes case-sensitively, and the appends happen
                    // in AllNodes order.
                    System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> kls = System.Linq.Enumerable.Where(QueryContext.AllNodes, s => selectedNames.Contains(s.Name));
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] exclusivePartnerList = QueryContext.ExclusiveNodes;
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode kl in kls)
                    {
                        if (kl.IsHidden || kl.Parent != null && kl.Parent.IsHidden) continue;
                        bool isExclusiveId = false;
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode u in exclusivePartnerList)
                        {
                            if (u.Name == kl.Name)
                            {
                                isExclusiveId = true;
                                break;
                            }
                        }
                        if (!isExclusiveId)
                        {
                            // Each visible, non-exclusive node's stage wraps the current d in
                            // turn.
                            kl.Stage.Append(ref d, QueryContext.SortAscending, out AppendResult virt, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expNew = null;
                System.Func<ItemType, bool> funcHold = null;
                // Reusing one parameter keeps the AndAlso body at the combine step bound to the
                // lambda built from it.
                System.Linq.Expressions.ParameterExpression par = this.FilterExpression != null ? ((System.Linq.Expressions.LambdaExpression)this.FilterExpression).Parameters[0] : CachedParameter == null ? CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : CachedParameter;
                BuildFilter(entry, selectedNames, par, out expNew, out System.Func<ItemType, bool> funcNew, out succeeded);
                if (!succeeded) return null;
                if (this.FilterExpression != null)
                {
                    if (expNew != null)
                    {
                        System.Linq.Expressions.BinaryExpression and = System.Linq.Expressions.Expression.AndAlso(expNew.Body, this.FilterExpression.Body);
                        expNew = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(and, par);
                        funcHold = (item) => funcNew(item) && this.CompiledFilter(item);
                    }
                    else
                    {
                        expNew = this.FilterExpression;
                        funcNew = this.CompiledFilter;
                    }
                }
                // When only BuildFilter produced a filter, funcHold is null and funcNew from
                // BuildFilter is used.
                if (expNew != null) d = d is System.Linq.IQueryable<ItemType> ? System.Linq.Queryable.Where((System.Linq.IQueryable<ItemType>)d, expNew) : System.Linq.Enumerable.Where(d, funcHold ?? funcNew); 
                return d;
            }
        }
        #endregion
        #region Public Class PassThroughQuery
        /// <summary>
        /// Keeps Source order, appends through the context stage and any continuation it returns,
        /// then appends each column node before filtering.
        /// </summary>
        public class PassThroughQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl4.FilterStageBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry
        {
            public override string Label { get { return "_335992329"; } }
            public override string Category { get { return "__60981764"; } }
            /// <summary>
            /// The column nodes are appended in array order, and their names feed BuildFilter.
            /// </summary>
            protected GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] selectedColumns = null;
            public PassThroughQuery(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] columns)
            {
                selectedColumns = columns;
            }
            /// <summary>
            /// The clone shares the column array and copies ParameterExpr.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl4.PassThroughQuery<ItemType>(selectedColumns) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// The order of steps is: identity projection, then QueryContext.Stage append, then its
            /// continuation, then the column appends, then the filter.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry17 entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> d;
                if (QueryContext.SortAscending == true)
                {
                    // The identity Select gives d a fresh query over Source while keeping it
                    // queryable when Source is. Both sort directions produce the same projection;
                    // the direction only reaches the Append calls.
                    if (Source is System.Linq.IQueryable<ItemType>) d = System.Linq.Queryable.Select((System.Linq.IQueryable<ItemType>)Source.AsQueryable(), i => i); else d = System.Linq.Enumerable.Select(Source, i => i);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>) d = System.Linq.Queryable.Select((System.Linq.IQueryable<ItemType>)Source.AsQueryable(), i => i); else d = System.Linq.Enumerable.Select(Source, i => i);
                }
                // Here the append comes before any continuation, and its AppendResult supplies the
                // continuation to run.
                QueryContext.Stage.Append(ref d, QueryContext.SortAscending, out AppendResult result, out succeeded);
                if (!succeeded) return null;
                // A null result or a result with no continuation skips the chain step.
                if (result != null && result.Continuation != null)
                {
                    result.Continuation.ApplyChain<ItemType>(ref d, out succeeded);
                    if (!succeeded) return null;
                }
                // --- Extensionpart für Parent-Objekte (Zuordnungstabellen (N:1)) ---
                if (selectedColumns != null && selectedColumns.Length > 0)
                {
                    // Unlike the sort stages, there is no hidden or exclusive check here. Every
                    // column is appended, and a column listed twice appends twice.
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode o in selectedColumns)
                    {
                        o.Stage.Append(ref d, QueryContext.SortAscending, out AppendResult virt, out succeeded);
                        if (!succeeded) return null;
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expNew = null;
                System.Func<ItemType, bool> funcHold = null;
                // This is the same parameter choice as the other stages, so the combined lambda
                // binds one parameter.
                System.Linq.Expressions.ParameterExpression par = this.FilterExpression != null ? ((System.Linq.Expressions.LambdaExpression)this.FilterExpression).Parameters[0] : CachedParameter == null ? CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : CachedParameter;
                System.Collections.Generic.List<string> kvpNames = new System.Collections.Generic.List<string>();
                // With null columns, kvpNames stays empty and BuildFilter receives a zero-length
                // array rather than null.
                if (selectedColumns != null) foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode kvp in selectedColumns) kvpNames.Add(kvp.Name);
                BuildFilter(entry, kvpNames.ToArray(), par, out expNew, out System.Func<ItemType, bool> funcNew, out succeeded);
                if (!succeeded) return null;
                if (this.FilterExpression != null)
                {
                    if (expNew != null)
                    {
                        System.Linq.Expressions.BinaryExpression and = System.Linq.Expressions.Expression.AndAlso(expNew.Body, this.FilterExpression.Body);
                        expNew = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(and, par);
                        funcHold = (item) => funcNew(item) && this.CompiledFilter(item);
                    }
                    else
                    {
                        expNew = this.FilterExpression;
                        funcNew = this.CompiledFilter;
                    }
                }
                // The runtime type of d after all the appends picks Queryable.Where with the
                // expression or Enumerable.Where with the delegate.
                if (expNew != null) d = d is System.Linq.IQueryable<ItemType> ? System.Linq.Queryable.Where((System.Linq.IQueryable<ItemType>)d, expNew) : System.Linq.Enumerable.Where(d, funcHold ?? funcNew); 
                return d;
            }
        }
        #endregion
        #region Public Class FilteredQuery
        public partial class FilteredQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl4.FilterStageBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry
        {
            public override string Label { get { return "__599009805"; } }
            public override string Category { get { return "__60981764"; } }
            /// <summary>
            /// This holds the column array exactly as passed in. Clone hands the same reference to
            /// the copy.
            /// </summary>
            protected GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] SortKeys = null;
            public FilteredQuery(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] columns)
            {
                SortKeys = columns;
            }
            /// <summary>
            /// The clone shares SortKeys and copies ParameterExpr only.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl4.FilteredQuery<ItemType>(SortKeys) { ParameterExpr = ParameterExpr };
            }
        }
        #endregion
    }
    #endregion
}
