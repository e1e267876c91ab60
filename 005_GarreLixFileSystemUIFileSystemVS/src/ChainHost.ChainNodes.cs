/*
 * Defines the nodes of a chain that turns a series of member names into nested LINQ member-access
 * expressions over ItemType, plus the builder that decides which nodes are offered.
 * ChainNodeBuilder fills its Items with four fixed sort steps, adds two reference nodes when
 * FileSystemSyncView is initialized, and adds the first group marker found in ColumnSource. On
 * Append, each reference node takes the parameter and member path cached in its SortContext, or
 * starts a new parameter "d". It extends that path by its own member, writes both into Next's
 * SortContext and calls Next. Walk then continues into the ChainedResult of the last result for as
 * long as proceed stays true. ColumnRuleSummary passes the parameter on but clears the path, so
 * the node after it starts again from the parameter.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    
    
    public partial class ChainHost : global::System.Windows.DependencyObject, global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument {
        
        public partial class ChainNodeBuilder<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult {
            /// <summary>
            /// Fills Items in a fixed order: the four sort steps first, then the two reference
            /// nodes if the sync view is initialized, then at most one group marker from
            /// ColumnSource. Each call creates new node instances and replaces Items.
            /// </summary>
            protected override void BuildNodes()
            {
                global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> nodes = new global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(
                                        new GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                                            new GarreLix.FileSystem.UI.FileSystemVShellDB.ChainHost.ApplicationIdSortRule<ItemType>(false, false, false, false),
                                            new GarreLix.FileSystem.UI.FileSystemVShellDB.ChainHost.FileIdSortRule<ItemType>(false, false, false, false),
                                            new GarreLix.FileSystem.UI.FileSystemVShellDB.ChainHost.AssocWeightSortStep<ItemType>(true, true, false, false),
                                            new GarreLix.FileSystem.UI.FileSystemVShellDB.ChainHost.CmdLineParametersSortStep<ItemType>(true, false, false, false)
                                            });
                // The two reference nodes are offered only when the sync view reports initialized;
                // otherwise Items holds just the four sort steps, plus any group marker added
                // below.
                if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
                    nodes.AddRange(new GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                                new GarreLix.FileSystem.UI.FileSystemVShellDB.ChainHost.ApplicationRefNode<ItemType>(false, false, false),
                                new GarreLix.FileSystem.UI.FileSystemVShellDB.ChainHost.ColumnRuleFieldListAlt<ItemType>(false, false, false)

                    });
                }
                // When the builder's own DisableDefaultSort is set, the nodes keep the values
                // their constructors gave them, and no group marker is appended.
                if (!DisableDefaultSort)
                {
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult item in nodes)
                    {
                        GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult node = item;
                        // Clears the flag on every node gathered so far; the group marker added
                        // below is not touched by this loop.
                        node.DisableDefaultSort = false;
                    }

                    // A null ColumnSource simply skips the group marker.
                    if (ColumnSource != null)
                    {
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult column in ColumnSource.Columns)
                        {
                            GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult node = column;

                            // Only a GroupMarker column is taken, and the break stops at the first
                            // one, so Items ends with at most one group marker even if several
                            // columns qualify.
                            if (node as GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker != null)
                            {
                                nodes.Add(node);
                                break;
                            }

                        }
                    }
                }
                Items = nodes.ToArray();
            }
        }

        /// <summary>
        /// Group-only chain node that adds one member access, named by Property, to the expression
        /// path and forwards the result to Next. It applies no sort or filter itself, and Enum is
        /// handed to Next as it arrived.
        /// </summary>
        public class ApplicationRefNode<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult {
            
            /// <summary>
            /// Backing store for Next; while it is null, both Append overloads leave every
            /// SortContext untouched.
            /// </summary>
            private GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult nextNode = null;

            /// <summary>
            /// Query whose sorted items supply this node's Items; it is replaced in BuildNodes and
            /// assigned onto clones in CloneNode.
            /// </summary>
            protected global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDataQuery @set = null;

            /// <summary>
            /// Used by CreateEmpty; every flag except IsGroupOnly and DisableDefaultSort keeps its
            /// default value.
            /// </summary>
            public ApplicationRefNode()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public ApplicationRefNode(bool isFileAttribute, bool isSet, bool isNegated) : base()
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }

            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateEmpty()
            {
                return new ApplicationRefNode<ItemType>();
            }
            
            /// <summary>
            /// The as-cast requires base.CloneNode to return an ApplicationRefNode&lt;ItemType&gt;;
            /// any other type makes the cast null, and the assignment then throws
            /// NullReferenceException.
            /// </summary>
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CloneNode()
            {
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult copy;
                copy = base.CloneNode();
                (copy as global::GarreLix.FileSystem.UI.FileSystemVShellDB.ChainHost.ApplicationRefNode<ItemType>).@set = @set;
                return copy;
            }

            public override string Name {
                get {
                    return "DataProcApplicationRef";
                }
            }
            
            /// <summary>
            /// Same literal that Append passes to PropertyOrField, so the two have to change
            /// together.
            /// </summary>
            public override string Property {
                get {
                    return "__1933373991";
                }
            }
            
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next {
                get {
                    return nextNode;
                }
                set {
                    nextNode = value;
                }
            }
            
            /// <summary>
            /// Runs this node's Append, then recurses into the returned result's ChainedResult only
            /// if proceed is still true and both are non-null. A null lastResult, as returned when
            /// Next is null, ends the walk.
            /// </summary>
            public override void Walk<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out bool proceed
)
            {
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult lastResult;
                Append(ref Enum, out lastResult, out proceed);

                if (lastResult != null && lastResult.ChainedResult != null && proceed)
                    lastResult.ChainedResult.Walk(ref Enum, out proceed);
            }
            
            public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult lastResult, out bool proceed
)
            {
                // Entry point without a direction: null is passed along, leaving the choice to the
                // nodes further down.
                this.Append(ref Enum, null, out lastResult, out proceed);
            }
            
            public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, bool? direction, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult lastResult, out bool proceed
)
            {
                // proceed defaults to true and lastResult to null, so a node without Next lets a
                // caller's walk continue but gives it nothing to chain into.
                proceed = true;
                lastResult = null;
                if ((Next != null)) {
                    global::System.Linq.Expressions.Expression memberSource;
                    // Reuses the parameter cached by an earlier node so every step of one chain
                    // refers to the same ParameterExpression; only the first node creates a new
                    // one, named d, of type ItemType.
                    System.Linq.Expressions.ParameterExpression parameter = ((SortContext.CachedParameter ==
                                null)
                                ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType ), "d")
                                : SortContext.CachedParameter
                                );
                    // With no cached path, the access is built on the parameter itself (d.Member);
                    // with one, it is appended to it, so a cached d.A becomes d.A.Member.
                    // PropertyOrField throws ArgumentException if the type has no such member.
                    if ((SortContext.CachedMemberSource == null)) {
                        memberSource = System.Linq.Expressions.Expression.PropertyOrField(parameter, "__1933373991");
                    }
                    else {
                        memberSource = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1933373991"
                );
                    }
                    // Next reads its starting point from its own SortContext, so the parameter and
                    // the extended path must be written there before its Append runs.
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberSource;
                    // The expression overload is called so that Next extends memberSource rather
                    // than restarting from its own context; lastResult and proceed come entirely
                    // from Next.
                    Next.Append(parameter, memberSource, ref Enum, direction, out lastResult, out proceed);
                }
            }
            
            /// <summary>
            /// Called by a previous node with the path built so far. It records that path in this
            /// node's context, extends it by one member and forwards it, so three reference nodes
            /// in a row hand d.A.B.C to the fourth.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref global::System.Collections.Generic.IEnumerable<TElement> Enum, bool? direction
            , out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult lastResult, out bool proceed)
            {
                proceed = true;
                lastResult = null;
                if ((Next != null)) {
                    // Storing the incoming values lets a later root-level Append on this node
                    // resume from the same path instead of from a new parameter.
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = memberSource;
                    memberSource = System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1933373991");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberSource;
                    Next.Append(parameter, memberSource, ref Enum, direction, out lastResult, out proceed);
                }
            }

            protected override void BuildNodes()
            {
                @set = new GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDataQuery();
                @set.BuildColumns(true);
                System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> nodes = new global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>();
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode fileNode in @set.SortedItems)
                {
                    nodes.Add(fileNode.Rule);
                    fileNode.Rule.DisableDefaultSort = false;
                }

                Items = nodes.ToArray();
            }
        }

        /// <summary>
        /// Chains exactly like ApplicationRefNode; it differs only in its member name, its Name and
        /// the FileListControl2 that supplies its Items.
        /// </summary>
        public class ColumnRuleFieldListAlt<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult {
            
            private GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult nextNode = null;

            /// <summary>
            /// Source of Items, rebuilt by BuildNodes and assigned onto clones by CloneNode.
            /// </summary>
            protected global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl2 @set = null;

            public ColumnRuleFieldListAlt()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public ColumnRuleFieldListAlt(bool isFileAttribute, bool isSet, bool isNegated) : base()
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }

            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateEmpty()
            {
                return new ColumnRuleFieldListAlt<ItemType>();
            }
            
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CloneNode()
            {
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult copy;
                copy = base.CloneNode();
                (copy as global::GarreLix.FileSystem.UI.FileSystemVShellDB.ChainHost.ColumnRuleFieldListAlt<ItemType>).@set = @set;
                return copy;
            }

            public override string Name {
                get {
                    return "FileLibraryRef";
                }
            }
            
            /// <summary>
            /// Must match the literal used in both PropertyOrField calls below.
            /// </summary>
            public override string Property {
                get {
                    return "__161971179";
                }
            }
            
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next {
                get {
                    return nextNode;
                }
                set {
                    nextNode = value;
                }
            }
            
            public override void Walk<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out bool proceed
)
            {
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult lastResult;
                Append(ref Enum, out lastResult, out proceed);

                if (lastResult != null && lastResult.ChainedResult != null && proceed)
                    lastResult.ChainedResult.Walk(ref Enum, out proceed);
            }
            
            public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult lastResult, out bool proceed
)
            {
                this.Append(ref Enum, null, out lastResult, out proceed);
            }
            
            /// <summary>
            /// Same path logic as ApplicationRefNode: reuse the cached parameter, extend the cached
            /// path or start at the parameter, then hand both to Next.
            /// </summary>
            public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, bool? direction, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult lastResult, out bool proceed
)
            {
                proceed = true;
                lastResult = null;
                if ((Next != null)) {
                    global::System.Linq.Expressions.Expression memberSource;
                    System.Linq.Expressions.ParameterExpression parameter = ((SortContext.CachedParameter ==
                                null)
                                ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType ), "d")
                                : SortContext.CachedParameter
                                );
                    if ((SortContext.CachedMemberSource == null)) {
                        memberSource = System.Linq.Expressions.Expression.PropertyOrField(parameter, "__161971179");
                    }
                    else {
                        memberSource = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__161971179"
                );
                    }
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberSource;
                    Next.Append(parameter, memberSource, ref Enum, direction, out lastResult, out proceed);
                }
            }
            
            /// <summary>
            /// Records the incoming path, extends it by this node's member and forwards it.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref global::System.Collections.Generic.IEnumerable<TElement> Enum, bool? direction
            , out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult lastResult, out bool proceed)
            {
                proceed = true;
                lastResult = null;
                if ((Next != null)) {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = memberSource;
                    memberSource = System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__161971179");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = memberSource;
                    Next.Append(parameter, memberSource, ref Enum, direction, out lastResult, out proceed);
                }
            }

            protected override void BuildNodes()
            {
                @set = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl2();
                @set.BuildColumns(true);
                System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> nodes = new global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>();
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode fileNode in @set.SortedItems)
                {
                    nodes.Add(fileNode.Rule);
                    fileNode.Rule.DisableDefaultSort = false;
                }

                Items = nodes.ToArray();
            }
        }

        /// <summary>
        /// Group marker that adds no member of its own. It forwards the shared parameter to Next
        /// but clears the path, so the node after it builds its accesses from the parameter again.
        /// </summary>
        public class ColumnRuleSummary<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker {
            
            public override string TableKey {
                get {
                    return "__1306717922";
                }
            }
            
            private GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult nextNode = null;

            /// <summary>
            /// Unlike the reference nodes, this constructor leaves DisableDefaultSort at its
            /// default value.
            /// </summary>
            public ColumnRuleSummary()
            {
                IsGroupOnly = true;
            }
            
            public override string Name {
                get {
                    return "CurrentTable";
                }
            }
            
            public override string Property {
                get {
                    return "__1879299157";
                }
            }
            
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next {
                get {
                    return nextNode;
                }
                set {
                    nextNode = value;
                }
            }
            
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateEmpty()
            {
                return new ColumnRuleSummary<ItemType>();
            }
            
            /// <summary>
            /// Same walk as the reference nodes: continue into ChainedResult only while proceed is
            /// true.
            /// </summary>
            public override void Walk<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out bool proceed
)
            {
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult lastResult;
                Append(ref Enum, out lastResult, out proceed);

                if (lastResult != null && lastResult.ChainedResult != null && proceed)
                    lastResult.ChainedResult.Walk(ref Enum, out proceed);
            }
            
            public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult lastResult, out bool proceed
)
            {
                this.Append(ref Enum, null, out lastResult, out proceed);
            }
            
            public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, bool? direction, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult lastResult, out bool proceed
)
            {
                proceed = true;
                lastResult = null;
                if ((Next != null)) {
                    // CachedMemberSource is nulled so Next starts at the parameter. A path d.A
                    // before this marker is therefore followed by d.B rather than d.A.B. If this
                    // node's own CachedParameter is null, Next creates a new parameter.
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    Next.SortContext.CachedMemberSource = null;
                    // The root overload is called, not the expression overload, because the root
                    // overload is the one that reads the context just reset.
                    Next.Append(ref Enum, direction, out lastResult, out proceed);
                }
            }
            
            /// <summary>
            /// Reached from a reference node: it keeps the parameter, drops the incoming
            /// memberSource, and restarts Next from the parameter as the other overload does.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref global::System.Collections.Generic.IEnumerable<TElement> Enum, bool? direction
            , out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult lastResult, out bool proceed)
            {
                proceed = true;
                lastResult = null;
                if ((Next != null)) {
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append(ref Enum, direction, out lastResult, out proceed);
                }
            }

            /// <summary>
            /// Items is not assigned here, so it keeps whatever value it already had.
            /// </summary>
            protected override void BuildNodes()
            {
            }
        }
        
        /// <summary>
        /// Delegate that produces one ItemListModel2 page.
        /// </summary>
        private delegate global::GarreLix.FileSystem.UI.FileSystemVShellDB.ItemListModel2
                    CreatePageDelegate();

        /// <summary>
        /// Delegate that returns an item count.
        /// </summary>
        private delegate int CountProvider();

        /// <summary>
        /// Delegate that takes a start index and a count of pages to append.
        /// </summary>
        private delegate void AppendPagesDelegate(int start, int count);

        /// <summary>
        /// Delegate that receives a single page to add.
        /// </summary>
        private delegate void AddPageDelegate(global::GarreLix.FileSystem.UI.FileSystemVShellDB.ItemListModel2 page);
    }
}
