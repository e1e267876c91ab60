/*
 * Builds the ordered list of sort and grouping nodes for a pipeline, and defines nodes that extend
 * a LINQ member-access expression by one property step before handing it on.
 * PipelineBuilder.BuildNodes puts four fixed steps first. It adds the two reference nodes only
 * when FileSystemSyncView.IsInitialized, and may append one GroupMarker taken from ColumnSource.
 * When appending, a reference node builds or reuses a ParameterExpression and a member expression
 * and writes them into Next.SortContext before calling Next. CurrentTableNode passes the parameter
 * on but clears the member source, so the next node starts its chain from the parameter again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemShellView : DependencyObject, IPagedDocument
    {
        public partial class PipelineBuilder<ItemType> : AppendResult
        {
            /// <summary>
            /// The order of the list below becomes the order of Items: the two sort steps first,
            /// then the two columns, then any conditional nodes.
            /// </summary>
            protected override void BuildNodes()
            {
                List<AppendResult> nodes = new List<AppendResult>()
                {
                    new ApplicationIdSortStep<ItemType>(false, false, false, false),
                    new FileIdSortStep<ItemType>(false, false, false, false),
                    new AssocWeightColumn<ItemType>(true, true, false, false),
                    new CmdLineParametersColumn<ItemType>(true, false, false, false),
                };
                // When FileSystemSyncView is not initialized, the two reference nodes are left
                // out, so Items holds only the four fixed steps plus at most one group marker.
                if (FileSystemSyncView.IsInitialized)
                {
                    nodes.AddRange(new AppendResult[]
                    {
                        new DataProcApplicationRefNode<ItemType>(false, false, false),
                        new FileCustomAudioStreamRefNode<ItemType>(false, false, false),
                    });
                }
                // The reset loop runs before the group marker is added, so only the nodes built
                // here have DisableDefaultSort cleared. The marker taken from ColumnSource keeps
                // its own flag.
                if (!DisableDefaultSort)
                {
                    AppendResult node;
                    foreach (AppendResult item in nodes)
                    {
                        node = item;
                        node.DisableDefaultSort = false;
                    }
                    // Only the first GroupMarker found in ColumnSource.Columns is appended, and
                    // the break stops the search there. A null ColumnSource, or one without a
                    // marker, adds nothing.
                    if (ColumnSource != null)
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            node = column;
                            if (node is GroupMarker)
                            {
                                nodes.Add(node);
                                break;
                            }
                        }
                }
                // Replaces Items as a whole, so nodes from an earlier BuildNodes call are dropped.
                Items = nodes.ToArray();
            }
        }

        /// <summary>
        /// Group-only node that adds one property access to the expression it receives, then
        /// forwards the call to Next. It adds no step of its own to Enum.
        /// </summary>
        public class DataProcApplicationRefNode<ItemType> : AppendResult
        {
            /// <summary>
            /// Backing field for Next. While it is null, every Append overload returns succeeded =
            /// true with next = null and does nothing else.
            /// </summary>
            AppendResult nextNode = null;
            /// <summary>
            /// Query object whose sorted items become this node's Items. It is replaced each time
            /// BuildNodes runs.
            /// </summary>
            protected ShellDataQuery @set = null;

            /// <summary>
            /// Used by CreateInstance. IsFileAttribute, IsSet and IsNegated keep whatever default
            /// the base type gives them.
            /// </summary>
            public DataProcApplicationRefNode()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public DataProcApplicationRefNode(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute; 
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }
            
            public override AppendResult CreateInstance()
            {
                return new DataProcApplicationRefNode<ItemType>();
            }
            public override AppendResult CloneNode()
            {
                AppendResult clone = base.CloneNode();
                (clone as DataProcApplicationRefNode<ItemType>).@set = @set;
                
                return clone;
            }

            public override string Name
            {
                get { return "DataProcApplicationRef"; }
            }

            public override string Property
            {
                get { return "__1933373991"; }
            }

            public override AppendResult Next
            {
                get { return nextNode; }
                set { nextNode = value; }
            }

            /// <summary>
            /// Runs Append, then continues from the node that Append returns through next, via its
            /// ChainNext. A failed step, or a null next or ChainNext, ends the chain. succeeded
            /// reflects only the last call made.
            /// </summary>
            public override void AppendChain<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out bool succeeded)
            {
                AppendResult next;
                Append(ref Enum, out next, out succeeded);
                if(next != null && next.ChainNext != null && succeeded)
                    next.ChainNext.AppendChain(ref Enum, out succeeded);
            }

            /// <summary>
            /// Forwards with a null direction, so whichever node finally orders the sequence gets
            /// no explicit direction.
            /// </summary>
            public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out AppendResult next, out bool succeeded)
            {
                Append(ref Enum, default(bool?), out next, out succeeded);
            }
            /// <summary>
            /// Starts the member chain here. If there is no cached parameter, a new parameter named
            /// "d" of type ItemType is made. The access is then built on the cached member source
            /// when one exists, or else on the parameter. For example, with an empty cache the
            /// result is d.&lt;Property&gt;.
            /// </summary>
            public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, 
                bool? direction, out AppendResult next, out bool succeeded)
            {
                succeeded = true;
                next = null;

                if (Next != null)
                {
                    ParameterExpression parameter = (SortContext.CachedParameter == null)
                        ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
                        : SortContext.CachedParameter;
                    System.Linq.Expressions.Expression memberExpr
                            = (SortContext.CachedMemberSource == null)
                                ? System.Linq.Expressions.Expression.PropertyOrField(parameter, 
"__1933373991"
)
                                : System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource,
"__1933373991"
);

                    // Next's context is set before the call, so Next reads the extended chain
                    // rather than a stale one.
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberExpr;
                    Next.Append<T>(parameter, memberExpr, ref Enum, direction, out next, out succeeded);
                }
            }

            /// <summary>
            /// Called by a preceding node with the chain built so far. This node keeps the incoming
            /// pair in its own SortContext. It hands Next the chain extended by one step, so an
            /// incoming d.X reaches Next as d.X.&lt;Property&gt;.
            /// </summary>
            public override void Append<T>(ParameterExpression ParameterExpr, Expression memberExpr, ref System.Collections.Generic.IEnumerable<T> Enum, 
                bool? direction, out AppendResult next, out bool succeeded)
            {
                succeeded = true;
                next = null;

                if (Next != null)
                {
                    SortContext.CachedParameter = ParameterExpr;
                    SortContext.CachedMemberSource = memberExpr;
                    // Reassigning the parameter here means Next gets the extended expression,
                    // while this node's SortContext still holds the unextended one.
                    memberExpr = Expression.PropertyOrField(memberExpr, 
"__1933373991"
);

                    Next.SortContext.CachedParameter = ParameterExpr;
                    Next.SortContext.CachedMemberSource = memberExpr;
                    Next.Append<T>(ParameterExpr, memberExpr, ref Enum, direction, out next, out succeeded);
                }
            }

            /// <summary>
            /// Builds a fresh ShellDataQuery on every call. Items lists its nodes in SortedItems
            /// order, and DisableDefaultSort is cleared on each of them.
            /// </summary>
            protected override void BuildNodes()
            {
                @set = new ShellDataQuery();
                @set.BuildNodes(true);

                List<AppendResult> nodes = new List<AppendResult>();
                foreach (FileNode fileNode in @set.SortedItems)
                {
                    nodes.Add(fileNode.Node);
                    fileNode.Node.DisableDefaultSort = false;
                }

                Items = nodes.ToArray();
            }
        }

        /// <summary>
        /// Follows the same pattern as DataProcApplicationRefNode, but its source is
        /// FileSystemVShellView and it adds a different member name to the chain.
        /// </summary>
        public class FileCustomAudioStreamRefNode<ItemType> : AppendResult
        {
            AppendResult nextNode = null;
            /// <summary>
            /// Set by BuildNodes and shared by reference with clones through CloneNode.
            /// </summary>
            protected FileSystemVShellView @set = null;
            
            public FileCustomAudioStreamRefNode()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public FileCustomAudioStreamRefNode(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute; 
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }
            
            public override AppendResult CreateInstance()
            {
                return new FileCustomAudioStreamRefNode<ItemType>();
            }
            public override AppendResult CloneNode()
            {
                AppendResult clone = base.CloneNode();
                (clone as FileCustomAudioStreamRefNode<ItemType>).@set = @set;
                
                return clone;
            }

            public override string Name
            {
                get { return "FileCustomAudioStreamRef"; }
            }

            public override string Property
            {
                get { return "__1485211145"; }
            }

            public override AppendResult Next
            {
                get { return nextNode; }
                set { nextNode = value; }
            }

            /// <summary>
            /// Follows the returned next through ChainNext only after a successful Append, as in
            /// the sibling node above.
            /// </summary>
            public override void AppendChain<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out bool succeeded)
            {
                AppendResult next;
                Append(ref Enum, out next, out succeeded);
                if(next != null && next.ChainNext != null && succeeded)
                    next.ChainNext.AppendChain(ref Enum, out succeeded);
            }

            public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out AppendResult next, out bool succeeded)
            {
                Append(ref Enum, default(bool?), out next, out succeeded);
            }
            /// <summary>
            /// Starts the chain from the cached parameter and member source when they exist, or
            /// else from a new "d" parameter. It then passes the result to Next's expression
            /// overload.
            /// </summary>
            public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, 
                bool? direction, out AppendResult next, out bool succeeded)
            {
                succeeded = true;
                next = null;

                if (Next != null)
                {
                    ParameterExpression parameter = (SortContext.CachedParameter == null)
                        ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
                        : SortContext.CachedParameter;
                    System.Linq.Expressions.Expression memberExpr
                            = (SortContext.CachedMemberSource == null)
                                ? System.Linq.Expressions.Expression.PropertyOrField(parameter, 
"__1485211145"
)
                                : System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource,
"__1485211145"
);

                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberExpr;
                    Next.Append<T>(parameter, memberExpr, ref Enum, direction, out next, out succeeded);
                }
            }

            /// <summary>
            /// Stores the incoming chain in its own SortContext, extends it by this node's member,
            /// and passes the longer chain to Next.
            /// </summary>
            public override void Append<T>(ParameterExpression ParameterExpr, Expression memberExpr, ref System.Collections.Generic.IEnumerable<T> Enum, 
                bool? direction, out AppendResult next, out bool succeeded)
            {
                succeeded = true;
                next = null;

                if (Next != null)
                {
                    SortContext.CachedParameter = ParameterExpr;
                    SortContext.CachedMemberSource = memberExpr;
                    memberExpr = Expression.PropertyOrField(memberExpr, 
"__1485211145"
);

                    Next.SortContext.CachedParameter = ParameterExpr;
                    Next.SortContext.CachedMemberSource = memberExpr;
                    Next.Append<T>(ParameterExpr, memberExpr, ref Enum, direction, out next, out succeeded);
                }
            }

            /// <summary>
            /// Each call creates and builds a new FileSystemVShellView, replacing any earlier one.
            /// Items then takes its SortedItems nodes in order, each with DisableDefaultSort
            /// cleared.
            /// </summary>
            protected override void BuildNodes()
            {
                @set = new FileSystemVShellView();
                @set.BuildNodes(true);

                List<AppendResult> nodes = new List<AppendResult>();
                foreach (FileNode fileNode in @set.SortedItems)
                {
                    nodes.Add(fileNode.Node);
                    fileNode.Node.DisableDefaultSort = false;
                }

                Items = nodes.ToArray();
            }
        }
        
        /// <summary>
        /// Group marker that ends a member chain. It forwards only the parameter and sets Next's
        /// member source to null, so a reference node after it builds its access directly on the
        /// parameter again.
        /// </summary>
        public class CurrentTableNode<ItemType> : GroupMarker
        {
            public override string LookupKey { get { return 
"__576167907"
; } }
            AppendResult nextNode = null;
            public CurrentTableNode() 
            { 
                IsGroupOnly = true;
            }

            public override string Name
            {
                get { return "CurrentTable"; }
            }

            public override string Property
            {
                get { return "__1879299157"; }
            }

            public override AppendResult Next
            {
                get { return nextNode; }
                set { nextNode = value; }
            }

            public override AppendResult CreateInstance()
            {
                return new CurrentTableNode<ItemType>();
            }

            public override void AppendChain<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out bool succeeded)
            {
                AppendResult next;
                Append(ref Enum, out next, out succeeded);
                if (next != null && next.ChainNext != null && succeeded)
                    next.ChainNext.AppendChain(ref Enum, out succeeded);
            }
            public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out AppendResult next, out bool succeeded)
            {
                Append(ref Enum, default(bool?), out next, out succeeded);
            }
            /// <summary>
            /// Passes on this node's own cached parameter, which may be null. In that case a
            /// reference node after it creates a new "d" parameter.
            /// </summary>
            public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum,
                bool? direction, out AppendResult next, out bool succeeded)
            {
                succeeded = true;
                next = null;

                if (Next != null)
                {
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    Next.SortContext.CachedMemberSource = null;

                    // Calls Next's non-expression overload, so Next treats itself as the start of
                    // a new chain.
                    Next.Append<T>(ref Enum, direction, out next, out succeeded);
                }
            }

            /// <summary>
            /// The incoming memberExpr is dropped. Only the parameter reaches Next, which then
            /// starts its chain from that parameter.
            /// </summary>
            public override void Append<T>(ParameterExpression ParameterExpr, Expression memberExpr, ref System.Collections.Generic.IEnumerable<T> Enum,
                bool? direction, out AppendResult next, out bool succeeded)
            {
                succeeded = true;
                next = null;

                if (Next != null)
                {
                    Next.SortContext.CachedParameter = ParameterExpr;
                    Next.SortContext.CachedMemberSource = null;

                    Next.Append<T>(ref Enum, direction, out next, out succeeded);
                }
            }

            /// <summary>
            /// Empty, so this node never sets Items itself.
            /// </summary>
            protected override void BuildNodes()
            {
            }
        }

        /// <summary>
        /// Private delegate shapes used for paging: creating a page model, computing an index,
        /// appending count pages from index, and adding one page.
        /// </summary>
        private delegate SortableListModel CreatePageDelegate();
        private delegate int ComputeIndexDelegate();
        private delegate void AppendPagesDelegate(int index, int count);
        private delegate void AddPageDelegate(SortableListModel page);
    }
}
