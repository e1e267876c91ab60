// AccessSecurityViewModel's sources name the column node SortField (its query lists are the
// column node lists, and its member-path forms take the node).
global using SortField = GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode;
// FileListControl4's filtered query names its column nodes SortKey (its SortKeys are the nodes it
// sorts by, through their SortStage).
global using SortKey = GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// A column node of a query's column tree (IPagedDocument.FindItem hands one back). A view makes
	/// it from the query that resolves the column (the copy that translates it into a member path),
	/// the sort link that appends its ordering, its number among the view's columns, and whether it
	/// is a group (a composite or reference part, which the queries never sort on and the flat lists
	/// join into dotted names). Each file family reads these under its own names; they all read the
	/// same four values, the node's links (Parent: the node whose source a node without its own
	/// hands the work to, Child: the linked node a reference column resolves through) and its text.
	/// A node's name is its sort link's column name unless one is set.
	/// </summary>
	public class FileNode
	{
		private string name;
		private string displayName;
		private FileNode[] pathNodes;

		public FileNode()
		{
		}

		public FileNode(IQueryCopy query, AppendResult sorter, int priority)
		{
			Query = query;
			Sorter = sorter;
			Priority = priority;
			if (query != null && query.ColumnStep == null) query.ColumnStep = sorter;
		}

		public FileNode(IQueryCopy query, AppendResult sorter, int priority, bool isGroup)
			: this(query, sorter, priority)
		{
			IsGroup = isGroup;
		}

		public string Name
		{
			get { return name ?? (Sorter == null ? null : Sorter.Name); }
			set { name = value; }
		}

		public string DisplayName
		{
			get { return displayName ?? Name; }
			set { displayName = value; }
		}

		public IQueryCopy Query { get; set; }
		public AppendResult Sorter { get; set; }
		public int Priority { get; set; }
		public bool IsGroup { get; set; }
		public FileNode Parent { get; set; }
		public FileNode Child { get; set; }

		/// <summary>
		/// The node and the nodes it links to through Child, in that order, unless a list is set.
		/// </summary>
		public FileNode[] PathNodes
		{
			get
			{
				if (pathNodes != null) return pathNodes;
				List<FileNode> path = new List<FileNode>();
				for (FileNode node = this; node != null && !path.Contains(node); node = node.Child) path.Add(node);
				return path.ToArray();
			}
			set { pathNodes = value; }
		}

		/// <summary>
		/// Appends the node's ordering through its sort link.
		/// </summary>
		public void Append<T>(ref IEnumerable<T> items, bool? ascending, out AppendResult last, out bool succeeded)
		{
			Sorter.Append<T>(ref items, ascending, out last, out succeeded);
		}

		public string Path { get; set; }
		public string Description { get; set; }
		public bool IsLast { get; set; }
		public bool _1303951256 { get; set; }
		public bool EndsWithDataColumn { get; set; }
		public object Value { get; set; }
		public object Tag { get; set; }
		public object Data { get; set; }
		public object Metadata { get; set; }
		public object Style { get; set; }
		public object Span { get; set; }
		public object Format { get; set; }
		public object Key { get; set; }
		public object DataType { get; set; }
		public object Condition { get; set; }
		public object ColumnBinding { get; set; }
		public object Direction { get; set; }
		public object __437998305 { get; set; }
		public int Position { get; set; }
		public int Ordinal { get; set; }

		// The text under the families' names.
		public string Text { get { return DisplayName; } set { DisplayName = value; } }
		public string Label { get { return DisplayName; } set { DisplayName = value; } }
		public string Caption { get { return DisplayName; } set { DisplayName = value; } }
		public string DisplayPath { get { return DisplayName; } set { DisplayName = value; } }
		public string _1537474387 { get { return DisplayName; } set { DisplayName = value; } }

		// The query that resolves the column, under the families' names.
		public IQueryCopy TreeSource { get { return Query; } set { Query = value; } }
		public IQueryCopy Translator { get { return Query; } set { Query = value; } }
		public IQueryCopy SortContext { get { return Query; } set { Query = value; } }
		public IQueryCopy QueryContext { get { return Query; } set { Query = value; } }
		public IQueryCopy Source { get { return Query; } set { Query = value; } }
		public IQueryCopy DataSource { get { return Query; } set { Query = value; } }
		public IQueryCopy FileSource { get { return Query; } set { Query = value; } }
		public IQueryCopy FolderSource { get { return Query; } set { Query = value; } }
		public IQueryCopy QuerySource { get { return Query; } set { Query = value; } }
		public IQueryCopy Provider { get { return Query; } set { Query = value; } }
		public IQueryCopy DatabaseQuery { get { return Query; } set { Query = value; } }
		public IQueryCopy Binding { get { return Query; } set { Query = value; } }
		public IQueryCopy DataQuery { get { return Query; } set { Query = value; } }
		public IQueryCopy ArchiveProvider { get { return Query; } set { Query = value; } }
		public IQueryCopy ApplicationSource { get { return Query; } set { Query = value; } }
		public IQueryCopy FileRecords { get { return Query; } set { Query = value; } }
		public IQueryCopy ForeignSource { get { return Query; } set { Query = value; } }
		public IQueryCopy FileDataSource { get { return Query; } set { Query = value; } }
		public IQueryCopy __1131323166 { get { return Query; } set { Query = value; } }
		public IQueryCopy FileLoader { get { return Query; } set { Query = value; } }
		public IQueryCopy FolderTable { get { return Query; } set { Query = value; } }
		public IQueryCopy PrimaryDataSource { get { return Query; } set { Query = value; } }
		public IQueryCopy Builder { get { return Query; } set { Query = value; } }

		// The sort link, under the families' names.
		public AppendResult ItemAppender { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortStage { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Behavior { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortRule { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Rule { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Column { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortColumn { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Handler { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortHandler { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Criterion { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortCriterion { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortStep { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortNode { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortOption { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortOptions { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortAction { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortManager { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Term { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Operator { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Operation { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Operations { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Ordering { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Appender { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Stage { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Accessor { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Filter { get { return Sorter; } set { Sorter = value; } }
		public AppendResult QueryBuilder { get { return Sorter; } set { Sorter = value; } }
		public AppendResult AuxiliaryX { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Methods { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Item { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Node { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Container { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Element { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Curr { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Expression { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Field { get { return Sorter; } set { Sorter = value; } }
		public AppendResult FieldInfo { get { return Sorter; } set { Sorter = value; } }
		public AppendResult DataObject { get { return Sorter; } set { Sorter = value; } }
		public AppendResult addFilter { get { return Sorter; } set { Sorter = value; } }
		public AppendResult _OperationSet { get { return Sorter; } set { Sorter = value; } }
		public AppendResult _377027632 { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortBehavior { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Applier { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Definition { get { return Sorter; } set { Sorter = value; } }
		public AppendResult QueryIDUnsafe { get { return Sorter; } set { Sorter = value; } }
		public AppendResult _OwnerColumn { get { return Sorter; } set { Sorter = value; } }
		public AppendResult _FTPData { get { return Sorter; } set { Sorter = value; } }

		// The node's number, under the families' names.
		public int Index { get { return Priority; } set { Priority = value; } }
		public int Order { get { return Priority; } set { Priority = value; } }
		public int SortOrder { get { return Priority; } set { Priority = value; } }
		public int SortKey { get { return Priority; } set { Priority = value; } }
		public int SortIndex { get { return Priority; } set { Priority = value; } }
		public int Weight { get { return Priority; } set { Priority = value; } }
		public int Rank { get { return Priority; } set { Priority = value; } }
		public int Sequence { get { return Priority; } set { Priority = value; } }
		public int VisiblePriority { get { return Priority; } set { Priority = value; } }
		public int PageCount { get { return Priority; } set { Priority = value; } }
		public int Level { get { return Priority; } set { Priority = value; } }
		public int Depth { get { return Priority; } set { Priority = value; } }
		public int ChildCount { get { return Priority; } set { Priority = value; } }
		public int _647177344 { get { return Priority; } set { Priority = value; } }
		public int __181858359 { get { return Priority; } set { Priority = value; } }

		// The group flag, under the families' names.
		public bool IsGroupOnly { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsComposite { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsCompound { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsNested { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsExpanded { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsContainer { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsDataItemOnly { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsEntityParent { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsEntityReference { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsComplexType { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsRelation { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsReference { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsQualifier { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsNavigation { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsAssociated { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsObject { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsPartial { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsExternal { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsExtension { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsCollection { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsExcluded { get { return IsGroup; } set { IsGroup = value; } }
		public bool Excluded { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsDisabled { get { return IsGroup; } set { IsGroup = value; } }
		public bool Disabled { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsIgnored { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsIgnore { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsHidden { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsSuppressed { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsRestricted { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsLocked { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsFixed { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsAnchor { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsDerived { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsComputed { get { return IsGroup; } set { IsGroup = value; } }
		public bool isCalculated { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsVirtual { get { return IsGroup; } set { IsGroup = value; } }
		public bool Virtual { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsKey { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsKeyField { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsKeyNode { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsPrimary { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsPrimaryKey { get { return IsGroup; } set { IsGroup = value; } }
		public bool bPrimaryKey { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsIndex { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsLink { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsLoaded { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsReadOnly { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsNonSort { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsSortable { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsRootDebugMember { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsOr { get { return IsGroup; } set { IsGroup = value; } }
		public bool Eager { get { return IsGroup; } set { IsGroup = value; } }
		public bool Secondary { get { return IsGroup; } set { IsGroup = value; } }
		public bool SkipAppend { get { return IsGroup; } set { IsGroup = value; } }
		public bool GeneratedDistinctly { get { return IsGroup; } set { IsGroup = value; } }
		public bool ResolveLast { get { return IsGroup; } set { IsGroup = value; } }
		public bool UseLastSegment { get { return IsGroup; } set { IsGroup = value; } }
		public bool LastOnly { get { return IsGroup; } set { IsGroup = value; } }
		public bool LoadDeferred { get { return IsGroup; } set { IsGroup = value; } }
		public bool _HasDependencies { get { return IsGroup; } set { IsGroup = value; } }
		public bool _UseNullMethod { get { return IsGroup; } set { IsGroup = value; } }
		public bool _213761316 { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsAutoField { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsSystem { get { return IsGroup; } set { IsGroup = value; } }
		public bool Inherited { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsInherited { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsAggregated { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsIgnoreForSaveMode { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsPublic { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsSkipped { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsUnsortable { get { return IsGroup; } set { IsGroup = value; } }
		public bool Readonly { get { return IsGroup; } set { IsGroup = value; } }
		public bool UseLast { get { return IsGroup; } set { IsGroup = value; } }
		public bool IsIndirect { get { return IsGroup; } set { IsGroup = value; } }
		public bool LookupOnly { get { return IsGroup; } set { IsGroup = value; } }
		public bool _IsAlwaysHidden { get { return IsGroup; } set { IsGroup = value; } }

		// The parent, under the families' names.
		public FileNode ParentNode { get { return Parent; } set { Parent = value; } }
		public FileNode ParentField { get { return Parent; } set { Parent = value; } }
		public FileNode parentTable { get { return Parent; } set { Parent = value; } }
		public FileNode Owner { get { return Parent; } set { Parent = value; } }
		public FileNode Previous { get { return Parent; } set { Parent = value; } }
		public FileNode Prev { get { return Parent; } set { Parent = value; } }
		public FileNode ColumnSource { get { return Parent; } set { Parent = value; } }
		public FileNode SortSource { get { return Parent; } set { Parent = value; } }
		public FileNode ColumnExtension { get { return Parent; } set { Parent = value; } }
		public FileNode Relation { get { return Parent; } set { Parent = value; } }
		public FileNode RelationToParent { get { return Parent; } set { Parent = value; } }
		public FileNode Link { get { return Parent; } set { Parent = value; } }
		public FileNode LinkTarget { get { return Parent; } set { Parent = value; } }
		public FileNode Reference { get { return Parent; } set { Parent = value; } }
		public FileNode ReferencedNode { get { return Parent; } set { Parent = value; } }
		public FileNode ReferencedField { get { return Parent; } set { Parent = value; } }
		public FileNode ReferencedColumn { get { return Parent; } set { Parent = value; } }
		public FileNode BaseNode { get { return Parent; } set { Parent = value; } }
		public FileNode BaseField { get { return Parent; } set { Parent = value; } }
		public FileNode BaseMemberBinding { get { return Parent; } set { Parent = value; } }
		public FileNode ForeignField { get { return Parent; } set { Parent = value; } }
		public FileNode ForeignKeyRelativeObject { get { return Parent; } set { Parent = value; } }
		public FileNode AssociationTable { get { return Parent; } set { Parent = value; } }
		public FileNode NavigationProperty { get { return Parent; } set { Parent = value; } }
		public FileNode AuxiliaryProperty { get { return Parent; } set { Parent = value; } }
		public FileNode Encapsulating { get { return Parent; } set { Parent = value; } }
		public FileNode Descriptor { get { return Parent; } set { Parent = value; } }
		public FileNode Settings { get { return Parent; } set { Parent = value; } }
		public FileNode Context { get { return Parent; } set { Parent = value; } }
		public FileNode Options { get { return Parent; } set { Parent = value; } }
		public FileNode BrotherX { get { return Parent; } set { Parent = value; } }
		public FileNode bForeignKey { get { return Parent; } set { Parent = value; } }
		public FileNode lookupInfo { get { return Parent; } set { Parent = value; } }
		public FileNode _IndexProperty { get { return Parent; } set { Parent = value; } }
		public FileNode _NullLayerMethodsCollection { get { return Parent; } set { Parent = value; } }
		public FileNode _426120368 { get { return Parent; } set { Parent = value; } }
		public FileNode Mapped { get { return Parent; } set { Parent = value; } }
		public FileNode TableField { get { return Parent; } set { Parent = value; } }
		public FileNode HelperPropertySource { get { return Parent; } set { Parent = value; } }
		public FileNode AssociatedNode { get { return Parent; } set { Parent = value; } }
		public FileNode ParentRule { get { return Parent; } set { Parent = value; } }
		public FileNode Parents { get { return Parent; } set { Parent = value; } }
		public FileNode AccessObject { get { return Parent; } set { Parent = value; } }
		public FileNode _Parent { get { return Parent; } set { Parent = value; } }

		// The linked node, under the families' names.
		public FileNode ChildNode { get { return Child; } set { Child = value; } }
		public FileNode SubNode { get { return Child; } set { Child = value; } }
		public FileNode Inner { get { return Child; } set { Child = value; } }
		public FileNode Linked { get { return Child; } set { Child = value; } }
		public FileNode LinkedNode { get { return Child; } set { Child = value; } }
		public FileNode RelatedNode { get { return Child; } set { Child = value; } }
		public FileNode ReferenceNode { get { return Child; } set { Child = value; } }
		public FileNode Target { get { return Child; } set { Child = value; } }
		public FileNode SortField { get { return Child; } set { Child = value; } }
		public FileNode _909329986 { get { return Child; } set { Child = value; } }

		// The path, under the families' names.
		public FileNode[] Children { get { return PathNodes; } set { PathNodes = value; } }
		public FileNode[] ChildNodes { get { return PathNodes; } set { PathNodes = value; } }
		public FileNode[] Nodes { get { return PathNodes; } set { PathNodes = value; } }
		public FileNode[] AllNodes { get { return PathNodes; } set { PathNodes = value; } }
		public FileNode[] Members { get { return PathNodes; } set { PathNodes = value; } }
		public FileNode[] Descendants { get { return PathNodes; } set { PathNodes = value; } }
		public FileNode[] PathItems { get { return PathNodes; } set { PathNodes = value; } }
		public FileNode[] SortNodes { get { return PathNodes; } set { PathNodes = value; } }
		public FileNode[] SortColumns { get { return PathNodes; } set { PathNodes = value; } }
		public FileNode[] Chain { get { return PathNodes; } set { PathNodes = value; } }
		public FileNode[] __1125584296 { get { return PathNodes; } set { PathNodes = value; } }
	}
}
