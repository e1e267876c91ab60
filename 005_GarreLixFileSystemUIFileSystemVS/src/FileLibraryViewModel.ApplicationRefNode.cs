/*
 * Defines chain nodes that build LINQ member-access expressions one property at a time, plus a
 * composite rule that assembles a default list of such nodes into Items. A node with a Next link
 * extends a shared ParameterExpression and member path by its own property name. It stores both in
 * the Next node's SortContext and then calls Next.Append, so each link walks one property deeper.
 * Traverse runs Append on a node, then restarts on the returned last node's Successor while
 * canContinue holds. CurrentTableNode passes only the parameter forward and clears the member
 * source, so the node after it starts a fresh path from the parameter.
 */
using GarreLix;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Data.Linq.Mapping;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileLibraryViewModel : DependencyObject, IPagedDocument
    {
        public partial class CompositeIndexRule<ItemType> : AppendResult
        {
            /// <summary>
            /// Items keeps insertion order: four fixed nodes, then two more only when
            /// FileSystemSyncView.IsInitialized, then at most one GroupMarker taken from
            /// ColumnSource. With initialization and a marker found, Items holds 7 entries; without
            /// either, it holds 4.
            /// </summary>
            protected override void Build()
            {
                List<AppendResult> nodes = null;
                AppendResult tn = null;
                // The boolean arguments are passed to each node's constructor as they stand; these
                // four node types take four flags.
                nodes = new List<AppendResult>((new AppendResult[]{
                        new 
                             ApplicationIdSorter<ItemType>(false, false, false, false), 
                        new
                             ApplicationIdFieldRule<ItemType>(false, false, false,false), 
                        new 
                             AssocWeightSort<ItemType>(true, true, false,false), 
                        new 
                             CmdLineParametersSort<ItemType>(true, false, false,false)}));
                if (FileSystemSyncView.IsInitialized)
                {
                    // These two node types take three flags, which map to IsFileAttribute, IsSet
                    // and IsNegated in their constructors below.
                    nodes.AddRange(new AppendResult[]{ new ApplicationRefNode<ItemType>(false, false, false), 
                            new ArrayRowRule<ItemType>(false, false, false) });
                }
                // When this rule has DisableDefaultSort set, the gathered nodes keep the values
                // their constructors gave them, and no GroupMarker is appended.
                if (!this.DisableDefaultSort)
                {
                    // This loop runs before the marker is added, so a marker taken from
                    // ColumnSource keeps its own DisableDefaultSort value.
                    foreach (AppendResult n in nodes)
                    {
                        tn = n;
                        tn.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // The break adds only the first GroupMarker in Criteria order. For
                        // Criteria [A, G1, G2] with G1 and G2 markers, only G1 is appended. The
                        // same instance is added, not a new node.
                        foreach (AppendResult n in ColumnSource.Criteria)
                        {
                            tn = n;
                            if (tn is GroupMarker)
                            {
                                nodes.Add(tn);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced on every call, so earlier contents are dropped.
                Items = nodes.ToArray();
            }
        }

        /// <summary>
        /// Chain node that adds the member "__1933373991" to the expression path it receives. Build
        /// fills Items from a ShellDataQuery's sorted entries.
        /// </summary>
        public class ApplicationRefNode<ItemType> : AppendResult
        {
            /// <summary>
            /// Backing field for Next. While it is null, both Append overloads return a null
            /// lastNode and canContinue true without building any expression.
            /// </summary>
            private AppendResult nextNode = null;
            /// <summary>
            /// Created by Build and handed to clones by CloneNode.
            /// </summary>
            protected ShellDataQuery set = null;
            /// <summary>
            /// Used by CreateEmpty, so the flag properties keep whatever defaults the base
            /// constructor sets.
            /// </summary>
            public ApplicationRefNode()
                : base()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }
            public ApplicationRefNode(bool isFileAttribute, bool isSet, bool isNegated)
                : base()
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }
            public override AppendResult CreateEmpty()
            {
                return new ApplicationRefNode<ItemType>();
            }
            /// <summary>
            /// Relies on base.CloneNode returning an ApplicationRefNode&lt;ItemType&gt;. For any
            /// other type the as-cast gives null and the assignment throws.
            /// </summary>
            public override AppendResult CloneNode()
            {
                AppendResult node = base.CloneNode();
                (node as ApplicationRefNode<ItemType>).set = set;
                return node;
            }
            public override string Name
            {
                get
                {
                    return "DataProcApplicationRef";
                }
            }
            /// <summary>
            /// Returns the same member name that the Append overloads put into their expressions,
            /// so the two must stay equal.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "__1933373991";
                }
            }
            public override AppendResult Next
            {
                get
                {
                    return nextNode;
                }
                set
                {
                    nextNode = value;
                }
            }
            /// <summary>
            /// Recurses through successors: each hop runs Append on the successor, so the depth
            /// equals the number of Successor links followed. A null lastNode, for example from a
            /// node with no Next, ends the walk.
            /// </summary>
            public override void Traverse<TElement>(ref IEnumerable<TElement> Enum, out bool canContinue)
            {
                AppendResult lastNode;
                Append<TElement>(ref Enum, out lastNode, out canContinue);
                if (!(lastNode != null && lastNode.Successor != null && canContinue))
                {
                    return;
                }
                lastNode.Successor.Traverse<TElement>(ref Enum, out canContinue);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult lastNode, out bool canContinue)
            {
                Append<TElement>(ref Enum, null, out lastNode, out canContinue);
            }
            /// <summary>
            /// Entry point with no incoming expression. It reuses the cached parameter, or creates
            /// a new one named "d" of ItemType. The member is built from the cached member source,
            /// or else from the parameter. With no cache this gives d.__1933373991; with a cached
            /// d.X it gives d.X.__1933373991.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? direction, out AppendResult lastNode, out bool canContinue)
            {
                canContinue = true;
                lastNode = null;
                if (Next != null)
                {
                    Expression memberExpression;
                    ParameterExpression parameter;
                    if (SortContext.CachedParameter == null)
                    {
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    else
                    {
                        parameter = SortContext.CachedParameter;
                    }
                    if ((SortContext.CachedMemberSource) == null)
                    {
                        memberExpression = Expression.PropertyOrField(parameter, "__1933373991");
                    }
                    else
                    {
                        memberExpression = Expression.PropertyOrField(SortContext.CachedMemberSource, "__1933373991");
                    }
                    // Next's context is set before the call, so Next and any later link share the
                    // same parameter object.
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberExpression;
                    Next.Append<TElement>(parameter, memberExpression, ref Enum, direction, out lastNode, out canContinue);
                }
            }
            /// <summary>
            /// Records the incoming parameter and path as this node's cache, then extends the path
            /// by one member. Any earlier cache is overwritten, so the path always comes from the
            /// caller, not from an earlier Append.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression memberExpression, ref IEnumerable<TElement> Enum, bool? direction, out AppendResult lastNode, out bool canContinue)
            {
                canContinue = true;
                lastNode = null;
                if (Next != null)
                {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = memberExpression;
                    memberExpression = Expression.PropertyOrField(memberExpression, "__1933373991");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberExpression;
                    Next.Append<TElement>(parameter, memberExpression, ref Enum, direction,
                        out lastNode, out canContinue);
                }
            }
            /// <summary>
            /// Builds a new ShellDataQuery on every call and replaces the one clones share. Items
            /// follows SortedItems order, and each item's Node has DisableDefaultSort cleared.
            /// </summary>
            protected override void Build()
            {
                set = new ShellDataQuery();
                set.BuildEntries(true);
                List<AppendResult> nodes = new List<AppendResult>();
                foreach (FileNode item in set.SortedItems)
                {
                    nodes.Add(item.Node);
                    item.Node.DisableDefaultSort = false;
                }
                Items = nodes.ToArray();
            }
        }

        /// <summary>
        /// Same chain shape as ApplicationRefNode, but it adds the member "__161971179" and takes
        /// its Items from a FileListControl2's columns.
        /// </summary>
        public class ArrayRowRule<ItemType> : AppendResult
        {
            private AppendResult nextNode = null;
            /// <summary>
            /// Created by Build and handed to clones by CloneNode.
            /// </summary>
            protected FileListControl2 set = null;
            public ArrayRowRule()
                : base()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }
            public ArrayRowRule(bool isFileAttribute, bool isSet, bool isNegated)
                : base()
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }
            public override AppendResult CreateEmpty()
            {
                return new ArrayRowRule<ItemType>();
            }
            /// <summary>
            /// As with ApplicationRefNode, base.CloneNode must return this node type, or the
            /// as-cast yields null and the assignment throws.
            /// </summary>
            public override AppendResult CloneNode()
            {
                AppendResult node = base.CloneNode();
                (node as ArrayRowRule<ItemType>).set = set;
                return node;
            }
            public override string Name
            {
                get
                {
                    return "FileLibraryRef";
                }
            }
            public override string Property
            {
                get
                {
                    return "__161971179";
                }
            }
            public override AppendResult Next
            {
                get
                {
                    return nextNode;
                }
                set
                {
                    nextNode = value;
                }
            }
            public override void Traverse<TElement>(ref IEnumerable<TElement> Enum, out bool canContinue)
            {
                AppendResult lastNode;
                Append<TElement>(ref Enum, out lastNode, out canContinue);
                if (!(lastNode != null && lastNode.Successor != null && canContinue))
                {
                    return;
                }
                lastNode.Successor.Traverse<TElement>(ref Enum, out canContinue);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult lastNode, out bool canContinue)
            {
                Append<TElement>(ref Enum, null, out lastNode, out canContinue);
            }
            /// <summary>
            /// With no cache this gives d.__161971179. If the previous link was a CurrentTableNode,
            /// the member source is null, so the path restarts at the parameter.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? direction, out AppendResult lastNode, out bool canContinue)
            {
                canContinue = true;
                lastNode = null;
                if (Next != null)
                {
                    Expression memberExpression;
                    ParameterExpression parameter;
                    if (SortContext.CachedParameter == null)
                    {
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    else
                    {
                        parameter = SortContext.CachedParameter;
                    }
                    if ((SortContext.CachedMemberSource) == null)
                    {
                        memberExpression = Expression.PropertyOrField(parameter, "__161971179");
                    }
                    else
                    {
                        memberExpression = Expression.PropertyOrField(SortContext.CachedMemberSource, "__161971179");
                    }
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberExpression;
                    Next.Append<TElement>(parameter, memberExpression, ref Enum, direction, out lastNode, out canContinue);
                }
            }
            /// <summary>
            /// Overwrites this node's cache with the caller's expressions, then adds one member
            /// before handing off to Next.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression memberExpression, ref IEnumerable<TElement> Enum, bool? direction, out AppendResult lastNode, out bool canContinue)
            {
                canContinue = true;
                lastNode = null;
                if (Next != null)
                {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = memberExpression;
                    memberExpression = Expression.PropertyOrField(memberExpression, "__161971179");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberExpression;
                    Next.Append<TElement>(parameter, memberExpression, ref Enum, direction,
                        out lastNode, out canContinue);
                }
            }
            /// <summary>
            /// Builds its FileListControl2 with BuildColumns(true) and fills Items from SortedItems
            /// in order, clearing DisableDefaultSort on each node.
            /// </summary>
            protected override void Build()
            {
                set = new FileListControl2();
                set.BuildColumns(true);
                List<AppendResult> nodes = new List<AppendResult>();
                foreach (FileNode item in set.SortedItems)
                {
                    nodes.Add(item.Node);
                    item.Node.DisableDefaultSort = false;
                }
                Items = nodes.ToArray();
            }
        }

        /// <summary>
        /// GroupMarker that adds no member of its own. It resets the path so the next link builds
        /// from the parameter again. For example, ApplicationRefNode → CurrentTableNode →
        /// ArrayRowRule yields d.__161971179 for the last link, not d.__1933373991.__161971179.
        /// </summary>
        public class CurrentTableNode<ItemType> : GroupMarker
        {
            public override string Kind
            {
                get
                {
                    return "_105382452";
                }
            }
            private AppendResult nextNode = null;
            /// <summary>
            /// IsGroupOnly is set, but DisableDefaultSort is left at the base default, unlike the
            /// other two node types.
            /// </summary>
            public CurrentTableNode()
                : base()
            {
                IsGroupOnly = true;
            }
            public override string Name
            {
                get
                {
                    return "CurrentTable";
                }
            }
            public override string Property
            {
                get
                {
                    return "__1879299157";
                }
            }
            public override AppendResult Next
            {
                get
                {
                    return nextNode;
                }
                set
                {
                    nextNode = value;
                }
            }
            public override AppendResult CreateEmpty()
            {
                return new CurrentTableNode<ItemType>();
            }
            public override void Traverse<TElement>(ref IEnumerable<TElement> Enum, out bool canContinue)
            {
                AppendResult lastNode;
                Append<TElement>(ref Enum, out lastNode, out canContinue);
                if (!(lastNode != null && lastNode.Successor != null && canContinue))
                {
                    return;
                }
                lastNode.Successor.Traverse<TElement>(ref Enum, out canContinue);
            }
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult lastNode, out bool canContinue)
            {
                Append<TElement>(ref Enum, null, out lastNode, out canContinue);
            }
            /// <summary>
            /// Passes this node's cached parameter, which may be null. In that case an
            /// ApplicationRefNode or ArrayRowRule after it creates a new "d" parameter.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? direction, out AppendResult lastNode, out bool canContinue)
            {
                canContinue = true;
                lastNode = null;

                if (Next != null)
                {
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    // Clearing the member source is what cuts the path. Next then calls its own
                    // parameter-only Append and builds from the parameter.
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append<TElement>(ref Enum, direction, out lastNode, out canContinue);
                }
            }
            /// <summary>
            /// The incoming memberExpression is ignored; only the parameter carries on to Next.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression memberExpression, ref IEnumerable<TElement> Enum, bool? direction, out AppendResult lastNode, out bool canContinue)
            {
                canContinue = true;
                lastNode = null;
                if (Next != null)
                {
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append<TElement>(ref Enum, direction, out lastNode, out canContinue);
                }
            }
            /// <summary>
            /// Empty, so Items is not filled by this node.
            /// </summary>
            protected override void Build()
            {
            }
        }

        /// <summary>
        /// Private delegate types nested in the view model. They cover a provider of a
        /// SortableItemCollection, a count provider, an action taking two indices, and an action
        /// over a collection.
        /// </summary>
        private delegate SortableItemCollection ItemGroupsProvider();
        private delegate int CountProvider();
        private delegate void IndexAction(int first, int second);
        private delegate void NodeAction(SortableItemCollection collection);
    }
}
