/*
 * Declares nested generic column-definition types for ColumnLayouts, each subclassing a
 * FileListView17 or FileListView10 base and overriding that base's factory hook and, for all but
 * FolderDefaults, its build hook. Each build override fills a local list of AppendResult entries:
 * EmptyQuery first, then fixed groups of sibling types. The larger groups are added only while
 * FileSystemSyncView.IsInitialized is true, and no list contains an instance of the type that
 * builds it. When the instance's DisableDefaultSort is false, each gathered entry has
 * DisableDefaultSort set to false, and the first GroupMarker found in ColumnSource.Columns, if
 * any, is appended last. The list is then copied into Items as an array, replacing whatever Items
 * held.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnLayouts : System.Windows.DependencyObject, IPagedDocument
	{
		#region Nested Types

		#region ExportCommand
		public partial class ExportCommand<ItemType> : FileListView17.TakenOnSortCriterion<ItemType>
		{			
			/// <summary>
			/// All definitions.
			/// </summary>
			protected override void BuildTakenOnCriteria() {
				// These entries are added whatever the sync view state: EmptyQuery at index 0 and
				// AscendingSort at index 1. With IsInitialized false and no marker appended, Items
				// ends up holding exactly these two.
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult> {
					new EmptyQuery<ItemType>(false, false, false, false),
					new AscendingSort<ItemType>(true, false, false, false)
				};
				// First conditional group has seven sibling definitions and leaves out
				// ExportCommand itself. When IsInitialized is true they take indices 2 to 8.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new OpenCommand<ItemType>(true, false, false, false)
					, new SaveCommand<ItemType>(true, false, false, false)
					, new ArchiveSetting<ItemType>(true, true, false, false)
					, new CacheSetting<ItemType>(true, false, false, false)
					, new LogSetting<ItemType>(true, false, false, false)
					, new RefreshCommand<ItemType>(true, true, false, false)
					, new HelpCommand<ItemType>(true, true, false, false)
					});
				// Fifteen layout and command entries, checked against IsInitialized separately
				// from the group above. With both groups added they fill indices 9 to 23.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new SettingsCommand<ItemType>(false, false, false, true)
					, new FolderDefaults<ItemType>(false, false, false, true)
					, new ArchiveDefaults<ItemType>(true, false, false, true)
					, new ExitCommand<ItemType>(true, true, true, false)
					, new LegacyDefaults<ItemType>(true, false, false, false)
					, new ReadOnlyDefaults<ItemType>(true, true, false, true)
					, new CopyCommand<ItemType>(false, false, true, false)
					, new AdvancedLayout<ItemType>(false, false, true, false)
					, new CompactLayout<ItemType>(false, false, false, false)
					, new ReportLayout<ItemType>(true, true, true, false)
					, new PrintLayout<ItemType>(true, true, true, false)
					, new ArchiveColumnLayout<ItemType>(true, true, false, false)
					, new BackupColumnLayout<ItemType>(true, true, false, false)
					, new CutCommand<ItemType>(true, true, false, false)
					, new ExtendedColumnLayout<ItemType>(true, true, false, true)
					});
				// CloneableColumn is built with a three-flag constructor, unlike the four-flag
				// entries around it. It lands at index 24, making 25 entries when all three
				// IsInitialized checks pass.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new CloneableColumn<ItemType>(false, false, false)
					});
				// Runs only when this instance has not disabled default sorting. When
				// DisableDefaultSort is true, the children keep the flags their constructors gave
				// them and no GroupMarker is taken from ColumnSource.
				if (DisableDefaultSort == false) {
					// Sets the flag to false on every entry gathered so far. This happens before
					// the marker is appended, so the marker added below is not touched by this
					// loop and keeps its own setting.
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;
					// A null ColumnSource skips the marker step and leaves the list as built.
					// ColumnSource.Columns is only read here, never changed.
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker) {
								// Example: with Columns holding [a, g1, g2], where g1 and g2 are
								// GroupMarker, g1 is appended as the last entry (index 25 when
								// every group was added) and g2 is ignored.
								columns.Add(item);
								// Stopping at the first match means at most one marker is
								// appended. If Columns holds no GroupMarker, nothing is added.
								break;
							}
				}
				// Copies the list into a new array and assigns it to Items, replacing any earlier
				// result. Later changes to the local list would not reach Items.
				Items = columns.ToArray();
			}
		}
		#endregion ExportCommand

		#region ArchiveSetting
		/// <summary>
		/// Rating-based definition whose build hook assembles the same catalogue as ExportCommand,
		/// except that an ExportCommand sits where ExportCommand's own list has an ArchiveSetting.
		/// </summary>
		public class ArchiveSetting<ItemType> : FileListView17.RatingSortColumn<ItemType>
		{
			/// <summary>
			/// .ctor
			/// </summary>
			public ArchiveSetting()
				: base()
			{
			}
			/// <summary>
			/// .ctor
			/// </summary>
			public ArchiveSetting(bool firstOption, bool secondOption, bool lastOption)
				: base(firstOption, secondOption, lastOption)
			{
			}
			/// <summary>
			/// .ctor
			/// </summary>
			public ArchiveSetting(bool firstOption, bool secondOption, bool thirdOption, bool lastOption)
				: base(firstOption, secondOption, thirdOption, lastOption)
			{
			}			
			/// <summary>
			/// Creates a new instance of the same type.
			/// </summary>
			/// <returns>A new instance.</returns>
			public override AppendResult CloneRating()
			{
				// Returns a fresh instance made with the parameterless constructor. The flags
				// passed to this instance's three- or four-argument constructor are not carried
				// over.
				return new ArchiveSetting<ItemType>();
			}
			/// <summary>
			/// All definitions.
			/// </summary>
			protected override void BuildRatingCriteria() {
				// As in ExportCommand, EmptyQuery and AscendingSort come first, and the rest
				// depends on IsInitialized and DisableDefaultSort.
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult> {
					new EmptyQuery<ItemType>(false, false, false, false),
					new AscendingSort<ItemType>(true, false, false, false)
				};
				// Seven entries; ExportCommand is at index 4, the slot where ExportCommand's list
				// puts ArchiveSetting, so neither type lists itself.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new OpenCommand<ItemType>(true, false, false, false)
					, new SaveCommand<ItemType>(true, false, false, false)
					, new ExportCommand<ItemType>(true, false, false, false)
					, new CacheSetting<ItemType>(true, false, false, false)
					, new LogSetting<ItemType>(true, false, false, false)
					, new RefreshCommand<ItemType>(true, true, false, false)
					, new HelpCommand<ItemType>(true, true, false, false)
					});
				// The fifteen-entry layout group is identical across ExportCommand, ArchiveSetting
				// and the author, sort and image builders that follow.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new SettingsCommand<ItemType>(false, false, false, true)
					, new FolderDefaults<ItemType>(false, false, false, true)
					, new ArchiveDefaults<ItemType>(true, false, false, true)
					, new ExitCommand<ItemType>(true, true, true, false)
					, new LegacyDefaults<ItemType>(true, false, false, false)
					, new ReadOnlyDefaults<ItemType>(true, true, false, true)
					, new CopyCommand<ItemType>(false, false, true, false)
					, new AdvancedLayout<ItemType>(false, false, true, false)
					, new CompactLayout<ItemType>(false, false, false, false)
					, new ReportLayout<ItemType>(true, true, true, false)
					, new PrintLayout<ItemType>(true, true, true, false)
					, new ArchiveColumnLayout<ItemType>(true, true, false, false)
					, new BackupColumnLayout<ItemType>(true, true, false, false)
					, new CutCommand<ItemType>(true, true, false, false)
					, new ExtendedColumnLayout<ItemType>(true, true, false, true)
					});
				// Index 24 when IsInitialized is true at all three checks.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new CloneableColumn<ItemType>(false, false, false)
					});
				// Same finishing step as in ExportCommand: set DisableDefaultSort to false on each
				// child, then append at most one GroupMarker taken from ColumnSource.Columns.
				if (DisableDefaultSort == false) {
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker) {
								columns.Add(item);
								break;
							}
				}
				// Fully initialized, Items holds 25 entries, or 26 with an appended marker. With
				// IsInitialized false it holds 2 or 3.
				Items = columns.ToArray();
			}
		}
		#endregion ArchiveSetting

		#region TempSetting
		/// <summary>
		/// Image-column-set definition whose first conditional group lists all eight sibling
		/// commands and settings, since TempSetting is not among them.
		/// </summary>
		public class TempSetting<ItemType> : FileListView17.ImageColumnSet<ItemType>
		{
			/// <summary>
			/// .ctor
			/// </summary>
			public TempSetting()
				: base()
			{
			}
			/// <summary>
			/// .ctor
			/// </summary>
			public TempSetting(bool firstOption, bool secondOption, bool lastOption)
				: base(firstOption, secondOption, lastOption)
			{
			}
			/// <summary>
			/// .ctor
			/// </summary>
			public TempSetting(bool firstOption, bool secondOption, bool thirdOption, bool lastOption)
				: base(firstOption, secondOption, thirdOption, lastOption)
			{
			}			
			/// <summary>
			/// Creates a new instance of the same type.
			/// </summary>
			/// <returns>A new instance.</returns>
			public override AppendResult CloneUri()
			{
				// Factory override named CloneUri. Like the other factories here, it returns a
				// default-constructed instance and does not copy option values.
				return new TempSetting<ItemType>();
			}
			/// <summary>
			/// All definitions.
			/// </summary>
			protected override void BuildColumns() {
				// EmptyQuery and AscendingSort are unconditional. When IsInitialized is false,
				// these two plus a possible GroupMarker make up the whole result.
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult> {
					new EmptyQuery<ItemType>(false, false, false, false),
					new AscendingSort<ItemType>(true, false, false, false)
				};
				// Eight entries at indices 2 to 9, one more than the other builders' first group,
				// which moves each later index up by one.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new OpenCommand<ItemType>(true, false, false, false)
					, new SaveCommand<ItemType>(true, false, false, false)
					, new ExportCommand<ItemType>(true, false, false, false)
					, new ArchiveSetting<ItemType>(true, true, false, false)
					, new CacheSetting<ItemType>(true, false, false, false)
					, new LogSetting<ItemType>(true, false, false, false)
					, new RefreshCommand<ItemType>(true, true, false, false)
					, new HelpCommand<ItemType>(true, true, false, false)
					});
				// Fifteen entries at indices 10 to 24 when this check also passes.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new SettingsCommand<ItemType>(false, false, false, true)
					, new FolderDefaults<ItemType>(false, false, false, true)
					, new ArchiveDefaults<ItemType>(true, false, false, true)
					, new ExitCommand<ItemType>(true, true, true, false)
					, new LegacyDefaults<ItemType>(true, false, false, false)
					, new ReadOnlyDefaults<ItemType>(true, true, false, true)
					, new CopyCommand<ItemType>(false, false, true, false)
					, new AdvancedLayout<ItemType>(false, false, true, false)
					, new CompactLayout<ItemType>(false, false, false, false)
					, new ReportLayout<ItemType>(true, true, true, false)
					, new PrintLayout<ItemType>(true, true, true, false)
					, new ArchiveColumnLayout<ItemType>(true, true, false, false)
					, new BackupColumnLayout<ItemType>(true, true, false, false)
					, new CutCommand<ItemType>(true, true, false, false)
					, new ExtendedColumnLayout<ItemType>(true, true, false, true)
					});
				// CloneableColumn lands at index 25, giving 26 entries before any marker.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new CloneableColumn<ItemType>(false, false, false)
					});
				// The condition reads this TempSetting's own DisableDefaultSort. A true value
				// leaves the children's flags and ColumnSource untouched.
				if (DisableDefaultSort == false) {
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker) {
								columns.Add(item);
								break;
							}
				}
				// Example: initialized, DisableDefaultSort false and a GroupMarker in
				// ColumnSource.Columns gives 27 entries, with the marker last at index 26.
				Items = columns.ToArray();
			}
		}
		#endregion TempSetting

		#region CacheSetting
		/// <summary>
		/// Author-column definition whose BuildColumns leaves CacheSetting out of its own first
		/// group.
		/// </summary>
		public class CacheSetting<ItemType> : FileListView17.AuthorColumn<ItemType>
		{
			/// <summary>
			/// .ctor
			/// </summary>
			public CacheSetting()
				: base()
			{
			}
			/// <summary>
			/// .ctor
			/// </summary>
			public CacheSetting(bool firstOption, bool secondOption, bool lastOption)
				: base(firstOption, secondOption, lastOption)
			{
			}
			/// <summary>
			/// .ctor
			/// </summary>
			public CacheSetting(bool firstOption, bool secondOption, bool thirdOption, bool lastOption)
				: base(firstOption, secondOption, thirdOption, lastOption)
			{
			}			
			/// <summary>
			/// Creates a new instance of the same type.
			/// </summary>
			/// <returns>A new instance.</returns>
			public override AppendResult Clone()
			{
				// Returns a new default-constructed CacheSetting, so the copy does not receive the
				// flags this instance was constructed with.
				return new CacheSetting<ItemType>();
			}
			/// <summary>
			/// All definitions.
			/// </summary>
			protected override void BuildColumns() {
				// Both leading entries are added before IsInitialized is checked, so they do not
				// depend on the sync view state.
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult> {
					new EmptyQuery<ItemType>(false, false, false, false),
					new AscendingSort<ItemType>(true, false, false, false)
				};
				// Seven entries: the eight siblings that TempSetting lists, minus CacheSetting,
				// keeping the same relative order.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new OpenCommand<ItemType>(true, false, false, false)
					, new SaveCommand<ItemType>(true, false, false, false)
					, new ExportCommand<ItemType>(true, false, false, false)
					, new ArchiveSetting<ItemType>(true, true, false, false)
					, new LogSetting<ItemType>(true, false, false, false)
					, new RefreshCommand<ItemType>(true, true, false, false)
					, new HelpCommand<ItemType>(true, true, false, false)
					});
				// Checked on its own, so the outcome of the previous IsInitialized check does not
				// decide whether this group is added.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new SettingsCommand<ItemType>(false, false, false, true)
					, new FolderDefaults<ItemType>(false, false, false, true)
					, new ArchiveDefaults<ItemType>(true, false, false, true)
					, new ExitCommand<ItemType>(true, true, true, false)
					, new LegacyDefaults<ItemType>(true, false, false, false)
					, new ReadOnlyDefaults<ItemType>(true, true, false, true)
					, new CopyCommand<ItemType>(false, false, true, false)
					, new AdvancedLayout<ItemType>(false, false, true, false)
					, new CompactLayout<ItemType>(false, false, false, false)
					, new ReportLayout<ItemType>(true, true, true, false)
					, new PrintLayout<ItemType>(true, true, true, false)
					, new ArchiveColumnLayout<ItemType>(true, true, false, false)
					, new BackupColumnLayout<ItemType>(true, true, false, false)
					, new CutCommand<ItemType>(true, true, false, false)
					, new ExtendedColumnLayout<ItemType>(true, true, false, true)
					});
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new CloneableColumn<ItemType>(false, false, false)
					});
				// When false, every child, including those from the IsInitialized groups, gets
				// DisableDefaultSort set to false before the optional marker is appended.
				if (DisableDefaultSort == false) {
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker) {
								columns.Add(item);
								break;
							}
				}
				// Result sizes match ArchiveSetting: 25 or 26 entries when initialized, 2 or 3
				// otherwise.
				Items = columns.ToArray();
			}
		}
		#endregion CacheSetting

		#region LogSetting
		/// <summary>
		/// Author-sort definition whose list omits LogSetting and puts CacheSetting in the slot
		/// where CacheSetting's own list has LogSetting.
		/// </summary>
		public class LogSetting<ItemType> : FileListView17.AuthorSortColumn<ItemType>
		{
			/// <summary>
			/// .ctor
			/// </summary>
			public LogSetting()
				: base()
			{
			}
			/// <summary>
			/// .ctor
			/// </summary>
			public LogSetting(bool firstOption, bool secondOption, bool lastOption)
				: base(firstOption, secondOption, lastOption)
			{
			}
			/// <summary>
			/// .ctor
			/// </summary>
			public LogSetting(bool firstOption, bool secondOption, bool thirdOption, bool lastOption)
				: base(firstOption, secondOption, thirdOption, lastOption)
			{
			}			
			/// <summary>
			/// Creates a new instance of the same type.
			/// </summary>
			/// <returns>A new instance.</returns>
			public override AppendResult Clone()
			{
				// New default-constructed LogSetting; constructor flags of this instance are not
				// passed on.
				return new LogSetting<ItemType>();
			}
			/// <summary>
			/// All definitions.
			/// </summary>
			protected override void BuildColumns() {
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult> {
					new EmptyQuery<ItemType>(false, false, false, false),
					new AscendingSort<ItemType>(true, false, false, false)
				};
				// Seven entries at indices 2 to 8, with CacheSetting at index 6, directly after
				// ArchiveSetting.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new OpenCommand<ItemType>(true, false, false, false)
					, new SaveCommand<ItemType>(true, false, false, false)
					, new ExportCommand<ItemType>(true, false, false, false)
					, new ArchiveSetting<ItemType>(true, true, false, false)
					, new CacheSetting<ItemType>(true, false, false, false)
					, new RefreshCommand<ItemType>(true, true, false, false)
					, new HelpCommand<ItemType>(true, true, false, false)
					});
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new SettingsCommand<ItemType>(false, false, false, true)
					, new FolderDefaults<ItemType>(false, false, false, true)
					, new ArchiveDefaults<ItemType>(true, false, false, true)
					, new ExitCommand<ItemType>(true, true, true, false)
					, new LegacyDefaults<ItemType>(true, false, false, false)
					, new ReadOnlyDefaults<ItemType>(true, true, false, true)
					, new CopyCommand<ItemType>(false, false, true, false)
					, new AdvancedLayout<ItemType>(false, false, true, false)
					, new CompactLayout<ItemType>(false, false, false, false)
					, new ReportLayout<ItemType>(true, true, true, false)
					, new PrintLayout<ItemType>(true, true, true, false)
					, new ArchiveColumnLayout<ItemType>(true, true, false, false)
					, new BackupColumnLayout<ItemType>(true, true, false, false)
					, new CutCommand<ItemType>(true, true, false, false)
					, new ExtendedColumnLayout<ItemType>(true, true, false, true)
					});
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new CloneableColumn<ItemType>(false, false, false)
					});
				// The reset loop covers only the entries built above; the GroupMarker borrowed
				// below is appended after it and keeps its own flag.
				if (DisableDefaultSort == false) {
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker) {
								columns.Add(item);
								break;
							}
				}
				// Each call rebuilds the list from scratch, so Items reflects the IsInitialized
				// and DisableDefaultSort values seen during the latest call.
				Items = columns.ToArray();
			}
		}
		#endregion LogSetting

		#region RefreshCommand
		/// <summary>
		/// Double-sort definition whose first group omits RefreshCommand, so HelpCommand follows
		/// LogSetting directly.
		/// </summary>
		public class RefreshCommand<ItemType> : FileListView17.DoubleSortColumn<ItemType>
		{
			/// <summary>
			/// .ctor
			/// </summary>
			public RefreshCommand()
				: base()
			{
			}
			/// <summary>
			/// .ctor
			/// </summary>
			public RefreshCommand(bool firstOption, bool secondOption, bool lastOption)
				: base(firstOption, secondOption, lastOption)
			{
			}
			/// <summary>
			/// .ctor
			/// </summary>
			public RefreshCommand(bool firstOption, bool secondOption, bool thirdOption, bool lastOption)
				: base(firstOption, secondOption, thirdOption, lastOption)
			{
			}			
			/// <summary>
			/// Creates a new instance of the same type.
			/// </summary>
			/// <returns>A new instance.</returns>
			public override AppendResult Clone()
			{
				// Default-constructed RefreshCommand; none of this instance's constructor flags
				// are copied.
				return new RefreshCommand<ItemType>();
			}
			/// <summary>
			/// All definitions.
			/// </summary>
			protected override void BuildColumns() {
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult> {
					new EmptyQuery<ItemType>(false, false, false, false),
					new AscendingSort<ItemType>(true, false, false, false)
				};
				// Seven entries ending with HelpCommand at index 8 when IsInitialized is true.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new OpenCommand<ItemType>(true, false, false, false)
					, new SaveCommand<ItemType>(true, false, false, false)
					, new ExportCommand<ItemType>(true, false, false, false)
					, new ArchiveSetting<ItemType>(true, true, false, false)
					, new CacheSetting<ItemType>(true, false, false, false)
					, new LogSetting<ItemType>(true, false, false, false)
					, new HelpCommand<ItemType>(true, true, false, false)
					});
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new SettingsCommand<ItemType>(false, false, false, true)
					, new FolderDefaults<ItemType>(false, false, false, true)
					, new ArchiveDefaults<ItemType>(true, false, false, true)
					, new ExitCommand<ItemType>(true, true, true, false)
					, new LegacyDefaults<ItemType>(true, false, false, false)
					, new ReadOnlyDefaults<ItemType>(true, true, false, true)
					, new CopyCommand<ItemType>(false, false, true, false)
					, new AdvancedLayout<ItemType>(false, false, true, false)
					, new CompactLayout<ItemType>(false, false, false, false)
					, new ReportLayout<ItemType>(true, true, true, false)
					, new PrintLayout<ItemType>(true, true, true, false)
					, new ArchiveColumnLayout<ItemType>(true, true, false, false)
					, new BackupColumnLayout<ItemType>(true, true, false, false)
					, new CutCommand<ItemType>(true, true, false, false)
					, new ExtendedColumnLayout<ItemType>(true, true, false, true)
					});
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new CloneableColumn<ItemType>(false, false, false)
					});
				// Same DisableDefaultSort step as the other builders; a false value here also
				// resets entries built with their last flag true, such as ExtendedColumnLayout.
				if (DisableDefaultSort == false) {
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker) {
								columns.Add(item);
								break;
							}
				}
				// 25 entries when fully initialized, 26 with an appended GroupMarker, and 2 or 3
				// otherwise.
				Items = columns.ToArray();
			}
		}
		#endregion RefreshCommand

		#region HelpCommand
		/// <summary>
		/// Image-width definition whose first group ends at RefreshCommand, because HelpCommand is
		/// the one left out.
		/// </summary>
		public class HelpCommand<ItemType> : FileListView17.ImageWidthColumn<ItemType>
		{
			/// <summary>
			/// .ctor
			/// </summary>
			public HelpCommand()
				: base()
			{
			}
			/// <summary>
			/// .ctor
			/// </summary>
			public HelpCommand(bool firstOption, bool secondOption, bool lastOption)
				: base(firstOption, secondOption, lastOption)
			{
			}
			/// <summary>
			/// .ctor
			/// </summary>
			public HelpCommand(bool firstOption, bool secondOption, bool thirdOption, bool lastOption)
				: base(firstOption, secondOption, thirdOption, lastOption)
			{
			}			
			/// <summary>
			/// Creates a new instance of the same type.
			/// </summary>
			/// <returns>A new instance.</returns>
			public override AppendResult Clone()
			{
				// Default-constructed HelpCommand returned as AppendResult; flags from this
				// instance are not carried over.
				return new HelpCommand<ItemType>();
			}
			/// <summary>
			/// All definitions.
			/// </summary>
			protected override void BuildColumns() {
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult> {
					new EmptyQuery<ItemType>(false, false, false, false),
					new AscendingSort<ItemType>(true, false, false, false)
				};
				// Seven entries at indices 2 to 8, with RefreshCommand last at index 8.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new OpenCommand<ItemType>(true, false, false, false)
					, new SaveCommand<ItemType>(true, false, false, false)
					, new ExportCommand<ItemType>(true, false, false, false)
					, new ArchiveSetting<ItemType>(true, true, false, false)
					, new CacheSetting<ItemType>(true, false, false, false)
					, new LogSetting<ItemType>(true, false, false, false)
					, new RefreshCommand<ItemType>(true, true, false, false)
					});
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new SettingsCommand<ItemType>(false, false, false, true)
					, new FolderDefaults<ItemType>(false, false, false, true)
					, new ArchiveDefaults<ItemType>(true, false, false, true)
					, new ExitCommand<ItemType>(true, true, true, false)
					, new LegacyDefaults<ItemType>(true, false, false, false)
					, new ReadOnlyDefaults<ItemType>(true, true, false, true)
					, new CopyCommand<ItemType>(false, false, true, false)
					, new AdvancedLayout<ItemType>(false, false, true, false)
					, new CompactLayout<ItemType>(false, false, false, false)
					, new ReportLayout<ItemType>(true, true, true, false)
					, new PrintLayout<ItemType>(true, true, true, false)
					, new ArchiveColumnLayout<ItemType>(true, true, false, false)
					, new BackupColumnLayout<ItemType>(true, true, false, false)
					, new CutCommand<ItemType>(true, true, false, false)
					, new ExtendedColumnLayout<ItemType>(true, true, false, true)
					});
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new CloneableColumn<ItemType>(false, false, false)
					});
				// When the flag is false, a GroupMarker from ColumnSource.Columns can follow
				// CloneableColumn as the final entry.
				if (DisableDefaultSort == false) {
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker) {
								columns.Add(item);
								break;
							}
				}
				// Items is replaced wholesale by a new array; nothing from an earlier build is
				// kept.
				Items = columns.ToArray();
			}
		}
		#endregion HelpCommand

		#region SettingsCommand
		/// <summary>
		/// Date-sort definition from FileListView10 whose BuildItems differs from the others:
		/// AscendingSort is absent and the eight sibling commands and settings are added
		/// unconditionally.
		/// </summary>
		public class SettingsCommand<ItemType> : FileListView10.DateSort<ItemType>
		{
			/// <summary>
			/// .ctor
			/// </summary>
			public SettingsCommand()
				: base()
			{
			}
			/// <summary>
			/// .ctor
			/// </summary>
			public SettingsCommand(bool firstOption, bool secondOption, bool lastOption)
				: base(firstOption, secondOption, lastOption)
			{
			}
			/// <summary>
			/// .ctor
			/// </summary>
			public SettingsCommand(bool firstOption, bool secondOption, bool thirdOption, bool lastOption)
				: base(firstOption, secondOption, thirdOption, lastOption)
			{
			}			
			/// <summary>
			/// Creates a new instance of the same type.
			/// </summary>
			/// <returns>A new instance.</returns>
			public override AppendResult CreateEmpty()
			{
				// Factory override named CreateEmpty; it returns a default-constructed
				// SettingsCommand without this instance's constructor flags.
				return new SettingsCommand<ItemType>();
			}
			/// <summary>
			/// All definitions.
			/// </summary>
			protected override void BuildItems() {
				// Nine unconditional entries: EmptyQuery at index 0 and the eight siblings at
				// indices 1 to 8, so Items holds at least these nine even with IsInitialized
				// false.
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult> {
					new EmptyQuery<ItemType>(false, false, false, false),
					new OpenCommand<ItemType>(true, false, false, false),
					new SaveCommand<ItemType>(true, false, false, false),
					new ExportCommand<ItemType>(true, false, false, false),
					new ArchiveSetting<ItemType>(true, true, false, false),
					new CacheSetting<ItemType>(true, false, false, false),
					new LogSetting<ItemType>(true, false, false, false),
					new RefreshCommand<ItemType>(true, true, false, false),
					new HelpCommand<ItemType>(true, true, false, false)
				};
				// Fourteen entries, the layout group without SettingsCommand, at indices 9 to 22.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new FolderDefaults<ItemType>(false, false, false, true)
					, new ArchiveDefaults<ItemType>(true, false, false, true)
					, new ExitCommand<ItemType>(true, true, true, false)
					, new LegacyDefaults<ItemType>(true, false, false, false)
					, new ReadOnlyDefaults<ItemType>(true, true, false, true)
					, new CopyCommand<ItemType>(false, false, true, false)
					, new AdvancedLayout<ItemType>(false, false, true, false)
					, new CompactLayout<ItemType>(false, false, false, false)
					, new ReportLayout<ItemType>(true, true, true, false)
					, new PrintLayout<ItemType>(true, true, true, false)
					, new ArchiveColumnLayout<ItemType>(true, true, false, false)
					, new BackupColumnLayout<ItemType>(true, true, false, false)
					, new CutCommand<ItemType>(true, true, false, false)
					, new ExtendedColumnLayout<ItemType>(true, true, false, true)
					});
				// CloneableColumn at index 23; fully initialized, the list has 24 entries.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(new AppendResult[] {
					new CloneableColumn<ItemType>(false, false, false)
					});
				// Same DisableDefaultSort handling as the other builders. With IsInitialized
				// false, it still resets the nine unconditional entries.
				if (DisableDefaultSort == false) {
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker) {
								columns.Add(item);
								break;
							}
				}
				// Items ends with 9, 10, 24 or 25 entries, depending on IsInitialized and on
				// whether a GroupMarker was appended.
				Items = columns.ToArray();
			}
		}
		#endregion SettingsCommand

		#region FolderDefaults
		public partial class FolderDefaults<ItemType> : FileListView10.HiddenFilter<ItemType>
		{
			/// <summary>
			/// .ctor
			/// </summary>
			public FolderDefaults()
				: base()
			{
			}
			/// <summary>
			/// .ctor
			/// </summary>
			public FolderDefaults(bool firstOption, bool secondOption, bool lastOption)
				: base(firstOption, secondOption, lastOption)
			{
			}
			/// <summary>
			/// .ctor
			/// </summary>
			public FolderDefaults(bool firstOption, bool secondOption, bool thirdOption, bool lastOption)
				: base(firstOption, secondOption, thirdOption, lastOption)
			{
			}			
			/// <summary>
			/// Creates a new instance of the same type.
			/// </summary>
			/// <returns>A new instance.</returns>
			public override AppendResult CreateInstance()
			{
				// Returns a default-constructed FolderDefaults. The four flags that the builders
				// above pass to this type are not carried into the new instance.
				return new FolderDefaults<ItemType>();
			}
		}
		#endregion FolderDefaults

		#endregion
	}
}
