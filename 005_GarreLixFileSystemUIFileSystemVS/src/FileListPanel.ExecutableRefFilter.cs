/*
 * Two nodes for a chain of AppendResult objects that build a LINQ member-access path step by step:
 * each node passes a ParameterExpression and a member expression on to its Next node.
 * ExecutableRefFilter adds one PropertyOrField access to the path, taking the parameter and source
 * from its own SortContext cache when one is set. CurrentTableFilter adds no access and clears the
 * member source, so the node after it starts again from the bare parameter. Nodes share state only
 * by writing CachedParameter and CachedMemberSource into Next.SortContext before calling
 * Next.Append, so that order must be kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Data.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using System.Collections;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileListPanel : DependencyObject, IPagedDocument {
        public partial class ExecutableRefFilter<ItemType> : AppendResult {
            public override AppendResult Clone() {
                AppendResult d = base.Clone();
                (d as FileListPanel.ExecutableRefFilter<ItemType>).@set = @set;
                return d;
            }
            public override string Name {
                get { return "FileExecutableRef"; }
            }
            /// <summary>
            /// The same string literal is passed to Expression.PropertyOrField in both Append
            /// overloads below.
            /// </summary>
            public override string Property {
                get { return "_1379721780"; }
            }
            public override AppendResult Next {
                get {
                    return nextNode;
                }
                set {
                    nextNode = value;
                }
            }
            /// <summary>
            /// Append reports the last node it reached; that node's Continuation runs only when
            /// proceed is still true. If Next is null, last stays null and nothing more runs.
            /// </summary>
            public override void Execute<TElement>(ref IEnumerable<TElement> Enum, out bool proceed) {
                AppendResult last;
                this.Append(ref Enum, out last, out proceed);
                if (last != null && last.Continuation != null && proceed)
                    (last.Continuation).Execute(ref Enum, out proceed);
            }
            /// <summary>
            /// Delegates with a null direction.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool proceed) {
                Append<TElement>(ref Enum, null, out last, out proceed);
            }
            /// <summary>
            /// Entry point for the first node: if Next is null it returns with proceed true, last
            /// null and Enum unchanged. Otherwise, with an empty cache, param is a new "d" of
            /// ItemType and body is d.&lt;Property&gt;.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? direction, out AppendResult last, out bool proceed) {
                proceed = true;
                last = null;
                if (Next != null) {
                    ParameterExpression param;
                    Expression body;
                    // Reusing the cached ParameterExpression keeps one parameter instance across
                    // the chain, which a lambda built over the final body needs to be valid.
                    if (SortContext.CachedParameter == null)
                        param = Expression.Parameter(typeof(ItemType), "d");
                    else
                        param = SortContext.CachedParameter;
                    // A member source left by an earlier node makes this access extend that path
                    // instead of starting at the parameter.
                    if (SortContext.CachedMemberSource == null)
                        body = Expression.PropertyOrField(param, "_1379721780");
                    else
                        body = Expression.PropertyOrField(SortContext.CachedMemberSource, "_1379721780");
                    // Next reads its cache while handling the call, so it is filled before
                    // Next.Append.
                    Next.SortContext.CachedParameter = param;
                    Next.SortContext.CachedMemberSource = body;
                    Next.Append<TElement>(param, body, ref Enum, direction, out last, out proceed);
                }
            }
            /// <summary>
            /// Overload called by a previous node. It records the incoming parameter and member in
            /// its own cache, then adds one access: if member is d.X, Next receives
            /// d.X.&lt;Property&gt;.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression member, ref IEnumerable<TElement> Enum, bool? direction, out AppendResult last, out bool proceed) {
                proceed = true;
                last = null;
                if (Next != null) {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = member;
                    member = Expression.PropertyOrField(member, "_1379721780");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = member;
                    Next.Append<TElement>(parameter, member, ref Enum, direction, out last, out proceed);
                }
            }

            /// <summary>
            /// Each row's sort link is gathered and its Query disabled, so the items start out inactive until
            /// something enables them.
            /// </summary>
            protected override void Initialize() {
                // BuildRows(true) runs before OrderedRows is read, so the loop sees the built
                // rows.
                @set = new FileListView3();
                @set.BuildRows(true);
                List<AppendResult> Pending = new List<AppendResult>();
                foreach (FileNode item in @set.OrderedRows) {
                    Pending.Add(item.Sorter);
                    item.Query.IsEnabled = false;
                }
                // Items ends with one Sorter per row, in OrderedRows order.
                Items = Pending.ToArray();

            }
        }

        /// <summary>
        /// A group-only marker whose nodes add no member access and pass a null member source
        /// onward.
        /// </summary>
        public class CurrentTableFilter<ItemType> : GroupMarker {

            public override string FilterKind {
                get {
                    return "_662402951";
                }
            }

            private AppendResult nextNode = null;
            public CurrentTableFilter() {
                IsGroupOnly = true;
            }
            public override string Name {
                get { return "CurrentTable"; }
            }
            public override string Property
            {
                get { return "__1879299157"; }
            }
            public override AppendResult Next {
                get {
                    return nextNode;
                }
                set {
                    nextNode = value;
                }
            }
            /// <summary>
            /// Returns a fresh instance; nothing is copied, so the new node's Next is null.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new CurrentTableFilter<ItemType>();
            }

            public override void Execute<TElement>(ref IEnumerable<TElement> Enum, out bool proceed) {
                AppendResult last;
                this.Append(ref Enum, out last, out proceed);
                if (last != null && last.Continuation != null && proceed)
                    (last.Continuation).Execute(ref Enum, out proceed);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool proceed) {
                Append<TElement>(ref Enum, null, out last, out proceed);
            }
            /// <summary>
            /// Clears the member source and calls Next's overload without a parameter or member. An
            /// ExecutableRefFilter after this node therefore builds param.&lt;Property&gt; from the
            /// cached parameter, not a longer path.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? direction, out AppendResult last, out bool proceed) {
                proceed = true;
                last = null;
                if (Next != null) {
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append<TElement>(ref Enum, direction, out last, out proceed);
                }
            }
            /// <summary>
            /// The incoming member is ignored; only the parameter is kept, and the path restarts as
            /// in the overload above.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression member, ref IEnumerable<TElement> Enum, bool? direction, out AppendResult last, out bool proceed) {
                proceed = true;
                last = null;
                if (Next != null) {
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append<TElement>(ref Enum, direction, out last, out proceed);
                }
            }
            /// <summary>
            /// This node keeps no items, so there is nothing to set up.
            /// </summary>
            protected override void Initialize() { }
        }
        /// <summary>
        /// Delegate signatures: no arguments returning a view, no arguments returning a count, a
        /// start and count pair, and a single view.
        /// </summary>
        private delegate SortableItemView CreatePageBlockDelegate();

        private delegate int CountGetter();

        private delegate void AppendPagesDelegate(int start, int count);

        private delegate void AddPageBlockDelegate(SortableItemView view);
    }
}
