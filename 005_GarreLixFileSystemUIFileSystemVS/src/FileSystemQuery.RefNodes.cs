/*
 * Defines sort and grouping rule nodes that build LINQ member-access paths over items of a generic
 * type. CompositeKeySortRule gathers a fixed set of child rules and can add the two reference
 * nodes and one group marker column. When asked to append, each reference node extends a parameter
 * and member expression by its own member. It hands both to its Next node through that node's
 * SortContext, so a chain of nodes yields one path such as d.A.B. CurrentTableNode cuts the path
 * back to the bare parameter, and after a segment succeeds AppendChain moves on to the Successor
 * of the last node reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemQuery : DependencyObject, IPagedDocument
    {
        public partial class CompositeKeySortRule<ItemType> : AppendResult
        {
            /// <summary>
            /// Builds the children in a fixed order: the four column sort rules first. The two
            /// reference nodes follow only when FileSystemSyncView is initialized, then at most one
            /// GroupMarker from ColumnSource. When DisableDefaultSort is true, the children keep
            /// the flags their constructors gave them and no marker is added.
            /// </summary>
            protected override void BuildChildren()
            {
                List<AppendResult> Dependsot = 
                    new List<AppendResult>(new AppendResult[] {
                        new ApplicationIdSort<ItemType>(false, false, false, false),
                        new AppIdRule<ItemType>(false, false, false, false),
                        new AssocWeightSortRule<ItemType>(true, true, false, false),
                        new CmdLineParametersSortRule<ItemType>(true, false, false, false)
                    });
                if (FileSystemSyncView.IsInitialized)
                {
                    Dependsot.AddRange(new AppendResult[] {
                        new DataProcApplicationRefNode<ItemType>(false, false, false),
                        new FileCustomVideoStreamRefNode<ItemType>(false, false, false)
                    });
                }
                if (!DisableDefaultSort)
                {
                    // Clears DisableDefaultSort on every child collected so far, so each applies
                    // its default sort as this parent does.
                    foreach (AppendResult item in Dependsot)
                    {
                        AppendResult dependonj = item;
                        dependonj.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // Only the first GroupMarker in column order is taken, because the break
                        // ends the scan; a null ColumnSource adds no marker.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker) { Dependsot.Add(column); break; }
                        }
                    }
                }
                // Items is replaced by a new array on each build, so children from an earlier
                // build are dropped rather than merged.
                Items = Dependsot.ToArray();
            }
        }

        /// <summary>
        /// Group-only rule that adds its member to the expression path; its children are the rules
        /// of the items a ShellDataQuery lists.
        /// </summary>
        public class DataProcApplicationRefNode<ItemType> : AppendResult
        {
            /// <summary>
            /// Backing field for Next; while it is null every Append reports success with a null
            /// last node, so AppendChain stops at this node.
            /// </summary>
            AppendResult nextNode = null;
            /// <summary>
            /// The query built by BuildChildren; CloneNode copies this field onto clones.
            /// </summary>
            protected ShellDataQuery @set = null;

            public DataProcApplicationRefNode()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            /// <summary>
            /// Both constructors mark the node group-only and enable default sort; this one also
            /// sets the attribute, set and negation flags.
            /// </summary>
            public DataProcApplicationRefNode(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute; IsSet = isSet; IsGroupOnly = true;
                IsNegated = isNegated; DisableDefaultSort = false;
            }

            public override AppendResult CreateNew()
            {
                return new DataProcApplicationRefNode<ItemType>();
            }

            /// <summary>
            /// The cast relies on base.CloneNode returning an instance of this type; otherwise the
            /// cast gives null and the assignment throws.
            /// </summary>
            public override AppendResult CloneNode()
            {
                AppendResult DO = base.CloneNode();
                (DO as DataProcApplicationRefNode<ItemType>).@set = @set;
                return DO;
            }

            public override string Name { get { return "DataProcApplicationRef"; } }
            /// <summary>
            /// Property returns the same member name that both expression-building Append overloads
            /// pass to PropertyOrField.
            /// </summary>
            public override string Property { get { return "__1933373991"; } }

            public override AppendResult Next { get { return nextNode; } set { nextNode = value; } }

            /// <summary>
            /// Appends this node's segment and continues from the last node's Successor with the
            /// same Enum, but only when the segment succeeded and that Successor exists.
            /// </summary>
            public override void AppendChain<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out bool success)
            {
                AppendResult last;
                Append<TItem>(ref Enum, out last, out success);
                if (last != null && last.Successor != null && success) last.Successor.AppendChain<TItem>(ref Enum, out success);
            }

            public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out AppendResult last, out bool success)
            {
                Append<TItem>(ref Enum, null, out last, out success);
            }

            /// <summary>
            /// With an empty SortContext this creates the parameter d of type ItemType and builds
            /// d.member; with cached values it reuses them, so a cached d.A becomes d.A.member.
            /// Both results are stored on Next before Next builds further, and PropertyOrField
            /// throws ArgumentException if the target type lacks the member.
            /// </summary>
            public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? option, out AppendResult last, out bool success)
            {
                success = true; last = null;
                if (Next != null)
                {
                    System.Linq.Expressions.Expression prop;  System.Linq.Expressions.ParameterExpression parm;
                    if (SortContext.CachedParameter == null) parm = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); else parm = SortContext.CachedParameter;
                    if (SortContext.CachedMemberSource == null) { prop = System.Linq.Expressions.Expression.PropertyOrField(parm, "__1933373991"); }
                    else { prop = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1933373991"); }
                    Next.SortContext.CachedParameter = parm; Next.SortContext.CachedMemberSource = prop;

                    Next.Append<TItem>(parm, prop, ref Enum, option, out last, out success);
                }
            }

            /// <summary>
            /// Continues a path handed in by a previous node. The incoming parameter and expression
            /// are cached on this node first, so a later call to the other overload resumes from
            /// the same point. The expression is then extended by one member for Next.
            /// </summary>
            public override void Append<TItem>(
                        System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref IEnumerable<TItem> Enum,
                        bool? option, out AppendResult last, out bool success)
            {
                success = true; last = null;
                if (Next != null)
                {
                    SortContext.CachedParameter = parameter; SortContext.CachedMemberSource = expression;

                    expression = System.Linq.Expressions.Expression.PropertyOrField(expression, "__1933373991");
                    Next.SortContext.CachedParameter = parameter; Next.SortContext.CachedMemberSource = expression;

                    Next.Append<TItem>(parameter, expression, ref Enum, option, out last, out success);
                }
            }

            /// <summary>
            /// Builds a fresh ShellDataQuery on each call and takes the Rule of each sorted item as
            /// a child, in sorted order, with default sort enabled.
            /// </summary>
            protected override void BuildChildren()
            {
                @set = new ShellDataQuery();
                @set.BuildItemList(true);
                List<AppendResult> Dependsot = new List<AppendResult>();
                foreach (FileNode item in @set.SortedItems)
                {
                    Dependsot.Add(item.Rule);
                    item.Rule.DisableDefaultSort = false;
                }
                Items = Dependsot.ToArray();
            }
        }

        /// <summary>
        /// Works like DataProcApplicationRefNode, with its own member name and children taken from
        /// a FileListView15 item list.
        /// </summary>
        public class FileCustomVideoStreamRefNode<ItemType> : AppendResult
        {
            AppendResult nextNode = null;
            protected FileListView15 @set = null;

            public FileCustomVideoStreamRefNode()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public FileCustomVideoStreamRefNode(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute; IsSet = isSet; IsGroupOnly = true;
                IsNegated = isNegated; DisableDefaultSort = false;
            }

            public override AppendResult CreateNew()
            {
                return new FileCustomVideoStreamRefNode<ItemType>();
            }

            public override AppendResult CloneNode()
            {
                AppendResult DO = base.CloneNode();
                (DO as FileCustomVideoStreamRefNode<ItemType>).@set = @set;
                return DO;
            }

            public override string Name { get { return "FileCustomVideoStreamRef"; } }
            public override string Property { get { return "_226769615"; } }

            public override AppendResult Next { get { return nextNode; } set { nextNode = value; } }

            public override void AppendChain<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out bool success)
            {
                AppendResult last;
                Append<TItem>(ref Enum, out last, out success);
                if (last != null && last.Successor != null && success) last.Successor.AppendChain<TItem>(ref Enum, out success);
            }

            public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out AppendResult last, out bool success)
            {
                Append<TItem>(ref Enum, null, out last, out success);
            }

            /// <summary>
            /// Starts d.member or extends the cached path the same way DataProcApplicationRefNode
            /// does, using this node's member name.
            /// </summary>
            public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? option, out AppendResult last, out bool success)
            {
                success = true; last = null;
                if (Next != null)
                {
                    System.Linq.Expressions.Expression prop;  System.Linq.Expressions.ParameterExpression parm;
                    if (SortContext.CachedParameter == null) parm = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); else parm = SortContext.CachedParameter;
                    if (SortContext.CachedMemberSource == null) { prop = System.Linq.Expressions.Expression.PropertyOrField(parm, "_226769615"); }
                    else { prop = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_226769615"); }
                    Next.SortContext.CachedParameter = parm; Next.SortContext.CachedMemberSource = prop;

                    Next.Append<TItem>(parm, prop, ref Enum, option, out last, out success);
                }
            }

            /// <summary>
            /// Caches the incoming path on this node, then passes it to Next extended by this
            /// node's member.
            /// </summary>
            public override void Append<TItem>(
                        System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref IEnumerable<TItem> Enum,
                        bool? option, out AppendResult last, out bool success)
            {
                success = true; last = null;
                if (Next != null)
                {
                    SortContext.CachedParameter = parameter; SortContext.CachedMemberSource = expression;

                    expression = System.Linq.Expressions.Expression.PropertyOrField(expression, "_226769615");
                    Next.SortContext.CachedParameter = parameter; Next.SortContext.CachedMemberSource = expression;

                    Next.Append<TItem>(parameter, expression, ref Enum, option, out last, out success);
                }
            }

            /// <summary>
            /// A new FileListView15 is built on each call, so Items follows its current sorted item
            /// list.
            /// </summary>
            protected override void BuildChildren()
            {
                @set = new FileListView15();
                @set.BuildItemList(true);
                List<AppendResult> Dependsot = new List<AppendResult>();
                foreach (FileNode item in @set.SortedItems)
                {
                    Dependsot.Add(item.Rule);
                    item.Rule.DisableDefaultSort = false;
                }
                Items = Dependsot.ToArray();
            }
        }

        /// <summary>
        /// Group marker that adds no member to the path. It hands Next only the parameter and
        /// clears the member source, so whatever Next builds starts again from the bare parameter.
        /// </summary>
        public class CurrentTableNode<ItemType> : GroupMarker
        {
            public override string TableTypeCode
            {
                get
                {
                    return "__626048178";
                }
            }

            AppendResult nextNode = null;

            public CurrentTableNode()
            {
                IsGroupOnly = true;
            }

            public override string Name { get { return "CurrentTable"; } }
            public override string Property { get { return "__1879299157"; } }

            public override AppendResult Next { get { return nextNode; } set { nextNode = value; } }

            public override AppendResult CreateNew()
            {
                return new CurrentTableNode<ItemType>();
            }

            public override void AppendChain<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out bool success)
            {
                AppendResult last;
                Append<TItem>(ref Enum, out last, out success);
                if (last != null && last.Successor != null && success) last.Successor.AppendChain<TItem>(ref Enum, out success);
            }

            public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out AppendResult last, out bool success)
            {
                Append<TItem>(ref Enum, null, out last, out success);
            }

            public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? option, out AppendResult last, out bool success)
            {
                success = true; last = null;
                if (Next != null)
                {
                    // The parameter is kept but the member source is cleared, and Next is called
                    // through its plain overload. A reference node placed next therefore begins a
                    // new path d.member from the same parameter.
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    Next.SortContext.CachedMemberSource = null;

                    Next.Append<TItem>(ref Enum, option, out last, out success);
                }
            }

            public override void Append<TItem>
                        (System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref IEnumerable<TItem> Enum,
                        bool? option, out AppendResult last, out bool success)
            {
                success = true; last = null;
                if (Next != null)
                {
                    // The incoming expression is dropped here and only the parameter survives, so
                    // a path d.A.B arriving at this node leaves Next to start from d again.
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = null;

                    Next.Append<TItem>(ref Enum, option, out last, out success);
                }
            }

            /// <summary>
            /// This marker has no children.
            /// </summary>
            protected override void BuildChildren()
            {
            }
        }

        private delegate SortableItemSource GetGroupDelegate();
        private delegate int GetCountDelegate();
        private delegate void SetPositionDelegate(int start, int count);
        private delegate void GroupActionDelegate(SortableItemSource source);
    }
}
