#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Runtime.CompilerServices;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;

	public partial class ShellDatabaseView: DependencyObject, IPagedDocument
 	{
		public partial class FolderTreeView<ItemType>: FileListView10.ArchiveFilter2<ItemType>
 		{
			/// <summary>
			/// Items is replaced on each call with a new array. The second group here has 14
			/// entries and leaves out FolderTreeView itself, while most sibling lists include it.
			/// With FileSystemSyncView.IsInitialized false, Items holds the 9 fixed entries, plus a
			/// GroupMarker if one is found. With it true, the count is 9 + 14 + 1 DebugMenuItem =
			/// 24, so DebugMenuItem sits at index 23 and a marker, if added, at 24. Every entry
			/// except the marker is constructed here; the marker is taken from
			/// ColumnSource.Columns.
			/// </summary>
			protected override void InitializeSteps(){var list = new List<AppendResult>() { 
					new BasicItem<ItemType>(false,false,false,false),
					new ExtendedColumnSet<ItemType>(true,false,false,true),
					new CompactColumnSet<ItemType>(true,false,false,true),
					new ArchiveColumnSet<ItemType>(true,false,false,true),
					new HelpMenuItem<ItemType>(true,true,false,true),
					new ArchivedItem<ItemType>(true,false,false,false),
					new AboutMenuItem<ItemType>(true,false,false,false),
					new FullItemSet<ItemType>(true,false,false,false),
					new ReducedItemSet<ItemType>(true,false,false,false),
					};if (FileSystemSyncView.IsInitialized) list.AddRange(new AppendResult[] { 
					new ProfileItemSet<ItemType>(false,false,false,true),
					new ArchiveItemSet<ItemType>(false,false,false,true),
					new RestoreMenuItem<ItemType>(true,false,false,true),
					new ReportMenuItem<ItemType>(true,true,true,false),
					new EncryptedItem<ItemType>(true,true,false,true),
					new ImportMenuItem<ItemType>(false,false,true,false),
					new ExplorerLayout<ItemType>(false,false,true,false),
					new LockMenuItem<ItemType>(false,false,false,false),
					new RemoteItem<ItemType>(true,true,true,false),
					new ExtendedLayout<ItemType>(true,true,true,false),
					new ReportColumnSet<ItemType>(true,true,false,false),
					new AuditColumnSet<ItemType>(true,true,false,false),
					new CommentMenuItem<ItemType>(true,true,false,false),
					new HistoryMenuItem<ItemType>(true,true,false,true),
					});if (FileSystemSyncView.IsInitialized) list.AddRange(new AppendResult[] { 
					new DebugMenuItem<ItemType>(false,false,false),
					});if (!DisableDefaultSort) { foreach (var entry in list) entry.DisableDefaultSort = false; if (ColumnSource !=null)foreach (var entry in ColumnSource.Columns) if (entry is GroupMarker){list.Add(entry);break;}} Items = list.ToArray();}}
		/// <summary>
		/// Entry built on FileListView10.CreatedSort. Its chain includes FolderTreeView in the
		/// second group but omits ExplorerLayout itself.
		/// </summary>
		public class ExplorerLayout<ItemType>: FileListView10.CreatedSort<ItemType>
 		{
			/// <summary>
			/// Passes nothing to the base, so the flag values come from the parameterless base
			/// constructor. Clone uses this form.
			/// </summary>
			public ExplorerLayout(): base(){}
			/// <summary>
			/// Forwards enabled, sortable and visible unchanged. No filterable value is given, so
			/// the three-argument base constructor decides it.
			/// </summary>
			public ExplorerLayout(bool enabled, bool sortable, bool visible): base(enabled, sortable, visible){}
			/// <summary>
			/// Sibling lists use this form with (false,false,true,false), which reads as
			/// enabled=false, sortable=false, filterable=true, visible=false.
			/// </summary>
			public ExplorerLayout(bool enabled, bool sortable, bool filterable, bool visible): base(enabled, sortable, filterable, visible){}
			/// <summary>
			/// Returns a new instance through the parameterless constructor; neither this
			/// instance's flags nor its Items are passed to it.
			/// </summary>
			public override AppendResult Clone() { return new ShellDatabaseView.ExplorerLayout<ItemType>(); }
			/// <summary>
			/// The final block runs only when this entry's DisableDefaultSort is false. In that
			/// case it writes false into every child's DisableDefaultSort, overriding whatever the
			/// child's constructor set. It then scans ColumnSource.Columns in order and appends the
			/// first GroupMarker it meets. A null ColumnSource, or columns with no marker, leave
			/// the list as it was.
			/// </summary>
			protected override void InitializeChain(){var list = new List<AppendResult>() { 
					new BasicItem<ItemType>(false,false,false,false),
					new ExtendedColumnSet<ItemType>(true,false,false,true),
					new CompactColumnSet<ItemType>(true,false,false,true),
					new ArchiveColumnSet<ItemType>(true,false,false,true),
					new HelpMenuItem<ItemType>(true,true,false,true),
					new ArchivedItem<ItemType>(true,false,false,false),
					new AboutMenuItem<ItemType>(true,false,false,false),
					new FullItemSet<ItemType>(true,false,false,false),
					new ReducedItemSet<ItemType>(true,false,false,false),
					};if (FileSystemSyncView.IsInitialized) list.AddRange(new AppendResult[] { 
					new ProfileItemSet<ItemType>(false,false,false,true),
					new ArchiveItemSet<ItemType>(false,false,false,true),
					new RestoreMenuItem<ItemType>(true,false,false,true),
					new ReportMenuItem<ItemType>(true,true,true,false),
					new FolderTreeView<ItemType>(true,false,false,false),
					new EncryptedItem<ItemType>(true,true,false,true),
					new ImportMenuItem<ItemType>(false,false,true,false),
					new LockMenuItem<ItemType>(false,false,false,false),
					new RemoteItem<ItemType>(true,true,true,false),
					new ExtendedLayout<ItemType>(true,true,true,false),
					new ReportColumnSet<ItemType>(true,true,false,false),
					new AuditColumnSet<ItemType>(true,true,false,false),
					new CommentMenuItem<ItemType>(true,true,false,false),
					new HistoryMenuItem<ItemType>(true,true,false,true),
					});if (FileSystemSyncView.IsInitialized) list.AddRange(new AppendResult[] { 
					new DebugMenuItem<ItemType>(false,false,false),
					});if (!DisableDefaultSort) { foreach (var entry in list) entry.DisableDefaultSort = false; if (ColumnSource !=null)foreach (var entry in ColumnSource.Columns) if (entry is GroupMarker){list.Add(entry);break;}} Items = list.ToArray();}}
		/// <summary>
		/// Entry built on FileListView10.ArchiveFilter. No list here creates a DetailsPane, and its
		/// own second group holds all 15 entries, FolderTreeView and ExplorerLayout included.
		/// </summary>
		public class DetailsPane<ItemType>: FileListView10.ArchiveFilter<ItemType>
 		{
			/// <summary>
			/// Flag values come from the parameterless base constructor. Clone builds its copy this
			/// way.
			/// </summary>
			public DetailsPane(): base(){}
			public DetailsPane(bool enabled, bool sortable, bool visible): base(enabled, sortable, visible){}
			/// <summary>
			/// Forwards all four flags in the order enabled, sortable, filterable, visible, the
			/// same order the list literals use.
			/// </summary>
			public DetailsPane(bool enabled, bool sortable, bool filterable, bool visible): base(enabled, sortable, filterable, visible){}
			/// <summary>
			/// Builds the copy with the parameterless constructor, so the copy starts from the base
			/// defaults.
			/// </summary>
			public override AppendResult Clone() { return new ShellDatabaseView.DetailsPane<ItemType>(); }
			/// <summary>
			/// With FileSystemSyncView.IsInitialized true, the count is 9 fixed + 15 +
			/// DebugMenuItem = 25, or 26 with a GroupMarker. IsInitialized is read once for each
			/// conditional AddRange, so the second group and DebugMenuItem are each guarded by
			/// their own read.
			/// </summary>
			protected override void BuildFilters(){var list = new List<AppendResult>() { 
					new BasicItem<ItemType>(false,false,false,false),
					new ExtendedColumnSet<ItemType>(true,false,false,true),
					new CompactColumnSet<ItemType>(true,false,false,true),
					new ArchiveColumnSet<ItemType>(true,false,false,true),
					new HelpMenuItem<ItemType>(true,true,false,true),
					new ArchivedItem<ItemType>(true,false,false,false),
					new AboutMenuItem<ItemType>(true,false,false,false),
					new FullItemSet<ItemType>(true,false,false,false),
					new ReducedItemSet<ItemType>(true,false,false,false),
					};if (FileSystemSyncView.IsInitialized) list.AddRange(new AppendResult[] { 
					new ProfileItemSet<ItemType>(false,false,false,true),
					new ArchiveItemSet<ItemType>(false,false,false,true),
					new RestoreMenuItem<ItemType>(true,false,false,true),
					new ReportMenuItem<ItemType>(true,true,true,false),
					new FolderTreeView<ItemType>(true,false,false,false),
					new EncryptedItem<ItemType>(true,true,false,true),
					new ImportMenuItem<ItemType>(false,false,true,false),
					new ExplorerLayout<ItemType>(false,false,true,false),
					new LockMenuItem<ItemType>(false,false,false,false),
					new RemoteItem<ItemType>(true,true,true,false),
					new ExtendedLayout<ItemType>(true,true,true,false),
					new ReportColumnSet<ItemType>(true,true,false,false),
					new AuditColumnSet<ItemType>(true,true,false,false),
					new CommentMenuItem<ItemType>(true,true,false,false),
					new HistoryMenuItem<ItemType>(true,true,false,true),
					});if (FileSystemSyncView.IsInitialized) list.AddRange(new AppendResult[] { 
					new DebugMenuItem<ItemType>(false,false,false),
					});if (!DisableDefaultSort) { foreach (var entry in list) entry.DisableDefaultSort = false; if (ColumnSource !=null)foreach (var entry in ColumnSource.Columns) if (entry is GroupMarker){list.Add(entry);break;}} Items = list.ToArray();}}
		/// <summary>
		/// Entry built on FileListView10.AttributeSort. It overrides BuildFilters like DetailsPane
		/// but drops RemoteItem from its own second group, leaving 14 entries.
		/// </summary>
		public class RemoteItem<ItemType>: FileListView10.AttributeSort<ItemType>
 		{
			/// <summary>
			/// Flag values come from the parameterless base constructor, which Clone relies on.
			/// </summary>
			public RemoteItem(): base(){}
			public RemoteItem(bool enabled, bool sortable, bool visible): base(enabled, sortable, visible){}
			/// <summary>
			/// Sibling lists create RemoteItem as (true,true,true,false): enabled, sortable,
			/// filterable, not visible.
			/// </summary>
			public RemoteItem(bool enabled, bool sortable, bool filterable, bool visible): base(enabled, sortable, filterable, visible){}
			/// <summary>
			/// Returns a fresh default-constructed RemoteItem; none of this instance's state is
			/// handed over.
			/// </summary>
			public override AppendResult Clone() { return new ShellDatabaseView.RemoteItem<ItemType>(); }
			/// <summary>
			/// Because the marker is added last, a GroupMarker, when present, always ends Items. It
			/// comes after DebugMenuItem if IsInitialized was true, and after the ninth fixed entry
			/// otherwise.
			/// </summary>
			protected override void BuildFilters(){var list = new List<AppendResult>() { 
					new BasicItem<ItemType>(false,false,false,false),
					new ExtendedColumnSet<ItemType>(true,false,false,true),
					new CompactColumnSet<ItemType>(true,false,false,true),
					new ArchiveColumnSet<ItemType>(true,false,false,true),
					new HelpMenuItem<ItemType>(true,true,false,true),
					new ArchivedItem<ItemType>(true,false,false,false),
					new AboutMenuItem<ItemType>(true,false,false,false),
					new FullItemSet<ItemType>(true,false,false,false),
					new ReducedItemSet<ItemType>(true,false,false,false),
					};if (FileSystemSyncView.IsInitialized) list.AddRange(new AppendResult[] { 
					new ProfileItemSet<ItemType>(false,false,false,true),
					new ArchiveItemSet<ItemType>(false,false,false,true),
					new RestoreMenuItem<ItemType>(true,false,false,true),
					new ReportMenuItem<ItemType>(true,true,true,false),
					new FolderTreeView<ItemType>(true,false,false,false),
					new EncryptedItem<ItemType>(true,true,false,true),
					new ImportMenuItem<ItemType>(false,false,true,false),
					new ExplorerLayout<ItemType>(false,false,true,false),
					new LockMenuItem<ItemType>(false,false,false,false),
					new ExtendedLayout<ItemType>(true,true,true,false),
					new ReportColumnSet<ItemType>(true,true,false,false),
					new AuditColumnSet<ItemType>(true,true,false,false),
					new CommentMenuItem<ItemType>(true,true,false,false),
					new HistoryMenuItem<ItemType>(true,true,false,true),
					});if (FileSystemSyncView.IsInitialized) list.AddRange(new AppendResult[] { 
					new DebugMenuItem<ItemType>(false,false,false),
					});if (!DisableDefaultSort) { foreach (var entry in list) entry.DisableDefaultSort = false; if (ColumnSource !=null)foreach (var entry in ColumnSource.Columns) if (entry is GroupMarker){list.Add(entry);break;}} Items = list.ToArray();}}
		/// <summary>
		/// Entry built on FileListView10.CreateTimeSort. It overrides InitializeSteps, the same
		/// hook FolderTreeView uses, and omits EncryptedItem from its second group.
		/// </summary>
		public class EncryptedItem<ItemType>: FileListView10.CreateTimeSort<ItemType>
 		{
			/// <summary>
			/// Flag values come from the parameterless base constructor. Clone builds its copy this
			/// way.
			/// </summary>
			public EncryptedItem() : base(){}
			public EncryptedItem(bool enabled, bool sortable, bool visible): base(enabled, sortable, visible){}
			/// <summary>
			/// Sibling lists pass (true,true,false,true) here: enabled, sortable, not filterable,
			/// visible.
			/// </summary>
			public EncryptedItem(bool enabled, bool sortable, bool filterable, bool visible): base(enabled, sortable, filterable, visible){}
			public override AppendResult Clone() { return new ShellDatabaseView.EncryptedItem<ItemType>(); }
			/// <summary>
			/// If this entry's DisableDefaultSort is true, the whole final block is skipped.
			/// Children then keep the DisableDefaultSort value their constructors gave them, and no
			/// GroupMarker is appended. If it is false, every child, DebugMenuItem included, is set
			/// to false before Items is taken.
			/// </summary>
			protected override void InitializeSteps(){var list = new List<AppendResult>() { 
					new BasicItem<ItemType>(false,false,false,false),
					new ExtendedColumnSet<ItemType>(true,false,false,true),
					new CompactColumnSet<ItemType>(true,false,false,true),
					new ArchiveColumnSet<ItemType>(true,false,false,true),
					new HelpMenuItem<ItemType>(true,true,false,true),
					new ArchivedItem<ItemType>(true,false,false,false),
					new AboutMenuItem<ItemType>(true,false,false,false),
					new FullItemSet<ItemType>(true,false,false,false),
					new ReducedItemSet<ItemType>(true,false,false,false),
					};if (FileSystemSyncView.IsInitialized) list.AddRange(new AppendResult[] { 
					new ProfileItemSet<ItemType>(false,false,false,true),
					new ArchiveItemSet<ItemType>(false,false,false,true),
					new RestoreMenuItem<ItemType>(true,false,false,true),
					new ReportMenuItem<ItemType>(true,true,true,false),
					new FolderTreeView<ItemType>(true,false,false,false),
					new ImportMenuItem<ItemType>(false,false,true,false),
					new ExplorerLayout<ItemType>(false,false,true,false),
					new LockMenuItem<ItemType>(false,false,false,false),
					new RemoteItem<ItemType>(true,true,true,false),
					new ExtendedLayout<ItemType>(true,true,true,false),
					new ReportColumnSet<ItemType>(true,true,false,false),
					new AuditColumnSet<ItemType>(true,true,false,false),
					new CommentMenuItem<ItemType>(true,true,false,false),
					new HistoryMenuItem<ItemType>(true,true,false,true),
					});if (FileSystemSyncView.IsInitialized) list.AddRange(new AppendResult[] { 
					new DebugMenuItem<ItemType>(false,false,false),
					});if (!DisableDefaultSort) { foreach (var entry in list) entry.DisableDefaultSort = false; if (ColumnSource !=null)foreach (var entry in ColumnSource.Columns) if (entry is GroupMarker){list.Add(entry);break;}} Items = list.ToArray();}}
		public partial class PrimaryLayout<ItemType>: FileListView10.DefaultColumnSet<ItemType>
 		{
			/// <summary>
			/// PrimaryLayout only forwards constructors and Clone to
			/// FileListView10.DefaultColumnSet. It overrides no build hook, and none of the lists
			/// here create it.
			/// </summary>
			public PrimaryLayout() : base(){}
			public PrimaryLayout(bool enabled, bool sortable, bool visible): base(enabled, sortable, visible){}
			/// <summary>
			/// Forwards the four flags unchanged in the order enabled, sortable, filterable,
			/// visible.
			/// </summary>
			public PrimaryLayout(bool enabled, bool sortable, bool filterable, bool visible): base(enabled, sortable, filterable, visible){}
			/// <summary>
			/// The copy is made with the parameterless constructor, so its flags come from the base
			/// defaults.
			/// </summary>
			public override AppendResult Clone() { return new ShellDatabaseView.PrimaryLayout<ItemType>(); }}
		/// <summary>
		/// Entry built on FileListView10.FileExistsFilter. It overrides InitializeChain and leaves
		/// ImportMenuItem out of its own second group.
		/// </summary>
		public class ImportMenuItem<ItemType>: FileListView10.FileExistsFilter<ItemType>
 		{
			/// <summary>
			/// Flag values come from the parameterless base constructor, which Clone uses.
			/// </summary>
			public ImportMenuItem() : base(){}
			public ImportMenuItem(bool enabled, bool sortable, bool visible): base(enabled, sortable, visible){}
			/// <summary>
			/// Sibling lists create this entry as (false,false,true,false): disabled, not sortable,
			/// filterable, hidden.
			/// </summary>
			public ImportMenuItem(bool enabled, bool sortable, bool filterable, bool visible): base(enabled, sortable, filterable, visible){}
			/// <summary>
			/// Returns a new default-constructed ImportMenuItem rather than one carrying this
			/// instance's flags.
			/// </summary>
			public override AppendResult Clone() { return new ShellDatabaseView.ImportMenuItem<ItemType>(); }
			/// <summary>
			/// The loop over ColumnSource.Columns breaks at the first GroupMarker, so at most one
			/// marker is added even when the columns hold several. That marker is the object found
			/// in Columns.
			/// </summary>
			protected override void InitializeChain(){var list = new List<AppendResult>() { 
					new BasicItem<ItemType>(false,false,false,false),
					new ExtendedColumnSet<ItemType>(true,false,false,true),
					new CompactColumnSet<ItemType>(true,false,false,true),
					new ArchiveColumnSet<ItemType>(true,false,false,true),
					new HelpMenuItem<ItemType>(true,true,false,true),
					new ArchivedItem<ItemType>(true,false,false,false),
					new AboutMenuItem<ItemType>(true,false,false,false),
					new FullItemSet<ItemType>(true,false,false,false),
					new ReducedItemSet<ItemType>(true,false,false,false),
					};if (FileSystemSyncView.IsInitialized) list.AddRange(new AppendResult[] { 
					new ProfileItemSet<ItemType>(false,false,false,true),
					new ArchiveItemSet<ItemType>(false,false,false,true),
					new RestoreMenuItem<ItemType>(true,false,false,true),
					new ReportMenuItem<ItemType>(true,true,true,false),
					new FolderTreeView<ItemType>(true,false,false,false),
					new EncryptedItem<ItemType>(true,true,false,true),
					new ExplorerLayout<ItemType>(false,false,true,false),
					new LockMenuItem<ItemType>(false,false,false,false),
					new RemoteItem<ItemType>(true,true,true,false),
					new ExtendedLayout<ItemType>(true,true,true,false),
					new ReportColumnSet<ItemType>(true,true,false,false),
					new AuditColumnSet<ItemType>(true,true,false,false),
					new CommentMenuItem<ItemType>(true,true,false,false),
					new HistoryMenuItem<ItemType>(true,true,false,true),
					});if (FileSystemSyncView.IsInitialized) list.AddRange(new AppendResult[] { 
					new DebugMenuItem<ItemType>(false,false,false),
					});if (!DisableDefaultSort) { foreach (var entry in list) entry.DisableDefaultSort = false; if (ColumnSource !=null)foreach (var entry in ColumnSource.Columns) if (entry is GroupMarker){list.Add(entry);break;}} Items = list.ToArray();}}
		/// <summary>
		/// Entry built on FileListView10.AccessedSort. It overrides BuildFilters and omits
		/// LockMenuItem from its own second group, leaving 14 entries there.
		/// </summary>
		public class LockMenuItem<ItemType>: FileListView10.AccessedSort<ItemType>
 		{
			/// <summary>
			/// Flag values come from the parameterless base constructor. Clone builds its copy this
			/// way.
			/// </summary>
			public LockMenuItem() : base(){}
			public LockMenuItem(bool enabled, bool sortable, bool visible): base(enabled, sortable, visible){}
			/// <summary>
			/// Sibling lists pass (false,false,false,false), so every LockMenuItem created there
			/// starts with all four flags off.
			/// </summary>
			public LockMenuItem(bool enabled, bool sortable, bool filterable, bool visible): base(enabled, sortable, filterable, visible){}
			/// <summary>
			/// Returns a fresh LockMenuItem built without arguments.
			/// </summary>
			public override AppendResult Clone() { return new ShellDatabaseView.LockMenuItem<ItemType>(); }
			/// <summary>
			/// When IsInitialized is true, DebugMenuItem lands at index 23, after 9 fixed and 14
			/// second-group entries. ToArray copies the finished list, so Items receives a new
			/// array on every call.
			/// </summary>
			protected override void BuildFilters(){var list = new List<AppendResult>() { 
					new BasicItem<ItemType>(false,false,false,false),
					new ExtendedColumnSet<ItemType>(true,false,false,true),
					new CompactColumnSet<ItemType>(true,false,false,true),
					new ArchiveColumnSet<ItemType>(true,false,false,true),
					new HelpMenuItem<ItemType>(true,true,false,true),
					new ArchivedItem<ItemType>(true,false,false,false),
					new AboutMenuItem<ItemType>(true,false,false,false),
					new FullItemSet<ItemType>(true,false,false,false),
					new ReducedItemSet<ItemType>(true,false,false,false),
					};if (FileSystemSyncView.IsInitialized) list.AddRange(new AppendResult[] { 
					new ProfileItemSet<ItemType>(false,false,false,true),
					new ArchiveItemSet<ItemType>(false,false,false,true),
					new RestoreMenuItem<ItemType>(true,false,false,true),
					new ReportMenuItem<ItemType>(true,true,true,false),
					new FolderTreeView<ItemType>(true,false,false,false),
					new EncryptedItem<ItemType>(true,true,false,true),
					new ImportMenuItem<ItemType>(false,false,true,false),
					new ExplorerLayout<ItemType>(false,false,true,false),
					new RemoteItem<ItemType>(true,true,true,false),
					new ExtendedLayout<ItemType>(true,true,true,false),
					new ReportColumnSet<ItemType>(true,true,false,false),
					new AuditColumnSet<ItemType>(true,true,false,false),
					new CommentMenuItem<ItemType>(true,true,false,false),
					new HistoryMenuItem<ItemType>(true,true,false,true),
					});if (FileSystemSyncView.IsInitialized) list.AddRange(new AppendResult[] { 
					new DebugMenuItem<ItemType>(false,false,false),
					});if (!DisableDefaultSort) { foreach (var entry in list) entry.DisableDefaultSort = false; if (ColumnSource !=null)foreach (var entry in ColumnSource.Columns) if (entry is GroupMarker){list.Add(entry);break;}} Items = list.ToArray();}}
		/// <summary>
		/// Entry built on FileListView10.IsDirectorySort. Like DetailsPane, no list here creates
		/// it, and its second group carries all 15 entries.
		/// </summary>
		public class ArchiveListView<ItemType>: FileListView10.IsDirectorySort<ItemType>
 		{
			/// <summary>
			/// Flag values come from the parameterless base constructor. Clone builds its copy this
			/// way.
			/// </summary>
			public ArchiveListView(): base(){}
			public ArchiveListView(bool enabled, bool sortable, bool visible): base(enabled, sortable, visible){}
			/// <summary>
			/// Forwards the four flags in the order enabled, sortable, filterable, visible.
			/// </summary>
			public ArchiveListView(bool enabled, bool sortable, bool filterable, bool visible): base(enabled, sortable, filterable, visible){}
			/// <summary>
			/// Returns a new ArchiveListView through the parameterless constructor, so the copy
			/// starts from the base defaults.
			/// </summary>
			public override AppendResult Clone() { return new ShellDatabaseView.ArchiveListView<ItemType>(); }
			/// <summary>
			/// Worked layout with IsInitialized true and DisableDefaultSort false. Indices 0 to 8
			/// hold the fixed entries and 9 to 23 the 15-entry group. DebugMenuItem is at 24, and a
			/// GroupMarker follows at 25 only if ColumnSource is non-null and contains one.
			/// </summary>
			protected override void InitializeChain(){var list = new List<AppendResult>() { 
					new BasicItem<ItemType>(false,false,false,false),
					new ExtendedColumnSet<ItemType>(true,false,false,true),
					new CompactColumnSet<ItemType>(true,false,false,true),
					new ArchiveColumnSet<ItemType>(true,false,false,true),
					new HelpMenuItem<ItemType>(true,true,false,true),
					new ArchivedItem<ItemType>(true,false,false,false),
					new AboutMenuItem<ItemType>(true,false,false,false),
					new FullItemSet<ItemType>(true,false,false,false),
					new ReducedItemSet<ItemType>(true,false,false,false),
					};if (FileSystemSyncView.IsInitialized) list.AddRange(new AppendResult[] { 
					new ProfileItemSet<ItemType>(false,false,false,true),
					new ArchiveItemSet<ItemType>(false,false,false,true),
					new RestoreMenuItem<ItemType>(true,false,false,true),
					new ReportMenuItem<ItemType>(true,true,true,false),
					new FolderTreeView<ItemType>(true,false,false,false),
					new EncryptedItem<ItemType>(true,true,false,true),
					new ImportMenuItem<ItemType>(false,false,true,false),
					new ExplorerLayout<ItemType>(false,false,true,false),
					new LockMenuItem<ItemType>(false,false,false,false),
					new RemoteItem<ItemType>(true,true,true,false),
					new ExtendedLayout<ItemType>(true,true,true,false),
					new ReportColumnSet<ItemType>(true,true,false,false),
					new AuditColumnSet<ItemType>(true,true,false,false),
					new CommentMenuItem<ItemType>(true,true,false,false),
					new HistoryMenuItem<ItemType>(true,true,false,true),
					});if (FileSystemSyncView.IsInitialized) list.AddRange(new AppendResult[] { 
					new DebugMenuItem<ItemType>(false,false,false),
					});if (!DisableDefaultSort) { foreach (var entry in list) entry.DisableDefaultSort = false; if (ColumnSource !=null)foreach (var entry in ColumnSource.Columns) if (entry is GroupMarker){list.Add(entry);break;}} Items = list.ToArray();}}
    }
}
#pragma warning restore 1591
