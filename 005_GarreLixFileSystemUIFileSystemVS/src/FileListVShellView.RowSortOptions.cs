/*
 * Defines sort-option nodes, nested in FileListVShellView, that build a chain of LINQ
 * member-access expressions over a sequence. CompositeDescendingSortOptions fills its Items from
 * four fixed options. It adds two row options when FileSystemSyncView.IsInitialized is set, and
 * the first GroupMarker column when default sort is enabled. Each row node takes a parameter named
 * "d" of ItemType, or reuses a cached one, reads one fixed member from it and writes both into
 * Next.SortContext before calling Next. FolderRowSortOptions passes the parameter on but clears
 * the member source, so the node after it builds from the parameter again. AppendToChain follows
 * last.NextChain while more stays true.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
  #pragma warning disable 1591
  using System;
  using System.Collections.Generic;
  using System.Data.Linq;
  using System.Data.Linq.Mapping;
  using System.Linq;
  using System.Linq.Expressions;
  using System.Security.Permissions;
  using System.Windows;
  using System.Windows.Controls;
  
  
  public partial class FileListVShellView : System.Windows.DependencyObject, IPagedDocument {
    
    public partial class CompositeDescendingSortOptions<ItemType> : AppendResult {
        
        /// <summary>
        /// Builds Items in a fixed order: the four options below, then the two row options if the
        /// sync view is initialized, then at most one group-marker column. For example, with the
        /// sync view initialized and a group marker present, Items ends with 4 + 2 + 1 = 7 entries.
        /// </summary>
        protected override void BuildChain() {
            System.Collections.Generic.List<AppendResult> options;
            AppendResult option;
            // The order of this array is the order of the first four entries of Items.
            AppendResult[] initial = new AppendResult[4];
            initial[0] = new FileListVShellView.FileIdSortOptions<ItemType>(false, false, false, false);
            initial[1] = new FileListVShellView.ApplicationIdSortOptions<ItemType>(false, false, false, false);
            initial[2] = new FileListVShellView.CompositeSortOptions<ItemType>(true, true, false, false);
            initial[3] = new FileListVShellView.CompositeAscendingSortOptions<ItemType>(true, false, false, false);
            options = new System.Collections.Generic.List<AppendResult>(initial);
            // When IsInitialized is false, the row options are left out and the list stays at four
            // entries before any column is added.
            if (FileSystemSyncView.IsInitialized) options.AddRange(new AppendResult[] {
                        new FileListVShellView.FileRowSortOptions<ItemType>(false, false, false),
                        new FileListVShellView.ApplicationRowSortOptions<ItemType>(false, false, false)});
            // When DisableDefaultSort is true, each option keeps the flag its constructor set and
            // no column is added.
            if ((DisableDefaultSort == false)) {
                foreach (var item in options) {
                    option = item;
                    option.DisableDefaultSort = false;
                }
                if ((ColumnSource != null)) {
                    // The loop assigns each column to an AppendResult, so ColumnSource.Columns
                    // must hold entries of that type.
                    foreach (var item in ColumnSource.Columns) {
                        option = item;
                        if (option is GroupMarker) {
                            options.Add(option);
                            // The break keeps only the first GroupMarker. If the columns hold two
                            // markers, only the earlier one is appended.
                            break;
                        }
                    }
                }
            }
            // Items is replaced with a new array, so entries from an earlier build do not remain.
            Items = options.ToArray();
        }
    }
    
    /// <summary>
    /// Group-only node that adds one fixed member, "__1933373991", to the expression path and then
    /// hands over to Next.
    /// </summary>
    public class FileRowSortOptions<ItemType> : AppendResult {
        
        /// <summary>
        /// Backs Next. While it is null, both Append overloads return more = true and last = null
        /// and add nothing.
        /// </summary>
        private AppendResult nextNode = null;
        
        /// <summary>
        /// Holds the query created in BuildChain. Clone copies this reference, so a clone and its
        /// source share one query object.
        /// </summary>
        protected ShellDataQuery @set = null;
        
        public FileRowSortOptions() {
            this.IsGroupOnly = true;
            this.DisableDefaultSort = false;
        }
        /// <summary>
        /// The three flags go straight to the base properties. IsGroupOnly is set to true whatever
        /// the arguments are.
        /// </summary>
        public FileRowSortOptions(bool isFileAttribute, bool isSet, bool isNegated) {
            base.IsFileAttribute = isFileAttribute;
            base.IsSet = isSet;
            this.IsGroupOnly = true;
            base.IsNegated = isNegated;
            this.DisableDefaultSort = false;
        }

        public override AppendResult CreateNew() {
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListVShellView.FileRowSortOptions<ItemType>();
        }

        public override AppendResult Clone() {
            // Only @set is copied here. The cast throws InvalidCastException if base.Clone returns
            // an object of another type.
            AppendResult clone = base.Clone();
            ((FileListVShellView.FileRowSortOptions<ItemType>)(clone)).@set = this.@set;
            return clone;
        }

        public override string Name {
            get {
                return "DataProcApplicationRef";
            }
        }

        /// <summary>
        /// The same string is passed to PropertyOrField in both Append overloads, so all three must
        /// change together.
        /// </summary>
        public override string Property {
            get {
                return "__1933373991";
            }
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
        /// Runs Append on this node, then continues into last.NextChain only if last is set and
        /// more is true. The more value returned comes from the last chain reached.
        /// </summary>
        public override void AppendToChain<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out bool more) {
            AppendResult last;
            this.Append<TItem>(ref Enum, out last, out more);
            // If Next is null, last stays null and the chain stops here with more = true.
            if (((((last != null) 
                        && (last.NextChain != null)) 
                        && more) 
                        == true)) {
                last.NextChain.AppendToChain<TItem>(ref Enum, out more);
            }
        }

        public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out AppendResult last, out bool more) {
            this.Append<TItem>(ref Enum, default(bool?), out last, out more);
        }
        
        /// <summary>
        /// Entry point when there is no expression yet. A cached parameter is reused; otherwise a
        /// new one named "d" is made. The member is read from the cached member source if there is
        /// one, else from the parameter itself.
        /// </summary>
        public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? order, out AppendResult last, out bool more) {
            more = true;
            last = null;
            if ((this.Next != null)) {
                System.Linq.Expressions.Expression member;
                System.Linq.Expressions.ParameterExpression parameter;
                if ((SortContext.CachedParameter == null)) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); else parameter = SortContext.CachedParameter;
                if ((SortContext.CachedMemberSource == null)) member = System.Linq.Expressions.Expression.PropertyOrField(parameter, "__1933373991"); else member = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1933373991");
                // These values are written into Next.SortContext before the call, so the next node
                // can reuse this parameter and extend the path from this member.
                this.Next.SortContext.CachedParameter = parameter;
                this.Next.SortContext.CachedMemberSource = member;
                this.Next.Append<TItem>(parameter, member, ref Enum, order, out last, out more);
            }
        }
        
        /// <summary>
        /// Continuation form. It first caches the incoming parameter and expression on this node.
        /// Then it adds its member, so an incoming d.X becomes d.X.__1933373991, and passes that
        /// result to Next.
        /// </summary>
        public override void Append<TItem>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? order, out AppendResult last, out bool more) {
            more = true;
            last = null;
            if ((this.Next != null)) {
                SortContext.CachedParameter = parameter;
                SortContext.CachedMemberSource = expression;
                expression = System.Linq.Expressions.Expression.PropertyOrField(expression, "__1933373991");
                this.Next.SortContext.CachedParameter = parameter;
                this.Next.SortContext.CachedMemberSource = expression;
                this.Next.Append<TItem>(parameter, expression, ref Enum, order, out last, out more);
            }
        }

        /// <summary>
        /// Each call makes a new ShellDataQuery and builds its nodes. Each entry in SortedNodes
        /// adds its SortOptions to Items in that order, with DisableDefaultSort cleared. The typed
        /// foreach casts each element to FileNode and throws if one is not a FileNode.
        /// </summary>
        protected override void BuildChain() {
            this.@set = new ShellDataQuery();
            this.@set.BuildNodes(true);
            System.Collections.Generic.List<AppendResult> options = new System.Collections.Generic.List<AppendResult>();
            foreach (FileNode item in this.@set.SortedNodes) {
                options.Add(item.SortOptions);
                item.SortOptions.DisableDefaultSort = false;
            }
            this.Items = options.ToArray();
        }
    }
    
    /// <summary>
    /// Same pattern as FileRowSortOptions, but the member added to the path is "_1513135462" and
    /// BuildChain draws its nodes from a FileListControl.
    /// </summary>
    public class ApplicationRowSortOptions<ItemType> : AppendResult {
        
        private AppendResult nextNode = null;
        
        /// <summary>
        /// Set by BuildChain and shared by reference with clones through Clone.
        /// </summary>
        protected FileListControl @set = null;
        
        public ApplicationRowSortOptions() {
            this.IsGroupOnly = true;
            this.DisableDefaultSort = false;
        }
        public ApplicationRowSortOptions(bool isFileAttribute, bool isSet, bool isNegated) {
            base.IsFileAttribute = isFileAttribute;
            base.IsSet = isSet;
            this.IsGroupOnly = true;
            base.IsNegated = isNegated;
            this.DisableDefaultSort = false;
        }

        public override AppendResult CreateNew() {
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListVShellView.ApplicationRowSortOptions<ItemType>();
        }

        public override AppendResult Clone() {
            AppendResult clone = base.Clone();
            ((FileListVShellView.ApplicationRowSortOptions<ItemType>)(clone)).@set = this.@set;
            return clone;
        }

        public override string Name {
            get {
                return "FileWebUrlRef";
            }
        }

        /// <summary>
        /// Must match the member name used by both Append overloads below.
        /// </summary>
        public override string Property {
            get {
                return "_1513135462";
            }
        }

        public override AppendResult Next {
            get {
                return nextNode;
            }
            set {
                nextNode = value;
            }
        }

        public override void AppendToChain<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out bool more) {
            AppendResult last;
            this.Append<TItem>(ref Enum, out last, out more);
            if (((((last != null) 
                        && (last.NextChain != null)) 
                        && more) 
                        == true)) {
                last.NextChain.AppendToChain<TItem>(ref Enum, out more);
            }
        }

        public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out AppendResult last, out bool more) {
            this.Append<TItem>(ref Enum, default(bool?), out last, out more);
        }
        
        /// <summary>
        /// With no cached parameter or member source, this produces d._1513135462 on a new
        /// parameter "d".
        /// </summary>
        public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? order, out AppendResult last, out bool more) {
            more = true;
            last = null;
            if ((this.Next != null)) {
                System.Linq.Expressions.Expression member;
                System.Linq.Expressions.ParameterExpression parameter;
                if ((SortContext.CachedParameter == null)) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); else parameter = SortContext.CachedParameter;
                if ((SortContext.CachedMemberSource == null)) member = System.Linq.Expressions.Expression.PropertyOrField(parameter, "_1513135462"); else member = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_1513135462");
                this.Next.SortContext.CachedParameter = parameter;
                this.Next.SortContext.CachedMemberSource = member;
                this.Next.Append<TItem>(parameter, member, ref Enum, order, out last, out more);
            }
        }
        
        /// <summary>
        /// An incoming d.X becomes d.X._1513135462 before it reaches Next.
        /// </summary>
        public override void Append<TItem>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? order, out AppendResult last, out bool more) {
            more = true;
            last = null;
            if ((this.Next != null)) {
                SortContext.CachedParameter = parameter;
                SortContext.CachedMemberSource = expression;
                expression = System.Linq.Expressions.Expression.PropertyOrField(expression, "_1513135462");
                this.Next.SortContext.CachedParameter = parameter;
                this.Next.SortContext.CachedMemberSource = expression;
                this.Next.Append<TItem>(parameter, expression, ref Enum, order, out last, out more);
            }
        }

        /// <summary>
        /// A new FileListControl is built on each call. Items lists the SortOptions of its
        /// SortedNodes in order, with DisableDefaultSort cleared on each.
        /// </summary>
        protected override void BuildChain() {
            this.@set = new FileListControl();
            this.@set.BuildNodes(true);
            System.Collections.Generic.List<AppendResult> options = new System.Collections.Generic.List<AppendResult>();
            foreach (FileNode item in this.@set.SortedNodes) {
                options.Add(item.SortOptions);
                item.SortOptions.DisableDefaultSort = false;
            }
            this.Items = options.ToArray();
        }
    }

    /// <summary>
    /// A GroupMarker that adds no member of its own. It restarts the path: the node after it builds
    /// from the bare parameter again. An instance in ColumnSource.Columns is the kind of column the
    /// composite's BuildChain picks up.
    /// </summary>
    public class FolderRowSortOptions<ItemType> : GroupMarker {
        
        private AppendResult nextNode = null;
        
        public FolderRowSortOptions() {
            this.IsGroupOnly = true;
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

        public override AppendResult Next {
            get {
                return nextNode;
            }
            set {
                nextNode = value;
            }
        }

        /// <summary>
        /// A further fixed member name that the row nodes do not have.
        /// </summary>
        public override string SourceName {
            get {
                return "__665118483";
            }
        }
        
        public override AppendResult CreateNew() {
            return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListVShellView.FolderRowSortOptions<ItemType>();
        }

        public override void AppendToChain<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out bool more) {
            AppendResult last;
            this.Append<TItem>(ref Enum, out last, out more);
            if (((((last != null) 
                        && (last.NextChain != null)) 
                        && more) 
                        == true)) {
                last.NextChain.AppendToChain<TItem>(ref Enum, out more);
            }
        }

        public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out AppendResult last, out bool more) {
            this.Append<TItem>(ref Enum, default(bool?), out last, out more);
        }
        
        /// <summary>
        /// Passes the cached parameter on and sets Next's member source to null. It then calls the
        /// overload without an expression, so Next starts again from the parameter.
        /// </summary>
        public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? order, out AppendResult last, out bool more) {
            more = true;
            last = null;
            if ((this.Next != null)) {
                this.Next.SortContext.CachedParameter = SortContext.CachedParameter;
                this.Next.SortContext.CachedMemberSource = null;
                this.Next.Append<TItem>(ref Enum, order, out last, out more);
            }
        }

        /// <summary>
        /// The incoming expression is dropped. Given d.X, Next does not build on d.X but starts
        /// again from d.
        /// </summary>
        public override void Append<TItem>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? order, out AppendResult last, out bool more) {
            more = true;
            last = null;
            if ((this.Next != null)) {
                this.Next.SortContext.CachedParameter = parameter;
                this.Next.SortContext.CachedMemberSource = null;
                this.Next.Append<TItem>(ref Enum, order, out last, out more);
            }
        }

        /// <summary>
        /// Left empty, so this node builds no Items of its own.
        /// </summary>
        protected override void BuildChain() {
        }
    }

    private delegate SortableItemList20 CreatePageDelegate();

    private delegate int CountProvider();

    private delegate void CommitWindowDelegate(int start, int count);

    /// <summary>
    /// Takes the same SortableItemList20 type that CreatePageDelegate returns.
    /// </summary>
    private delegate void AddPageDelegate(SortableItemList20 page);
  }
  #pragma warning restore 1591
}
