/*
 * Each nested generic class here builds an ordered list of AppendResult entries inside the build
 * hook its base type exposes, then stores that list in Items as an array. The list always starts
 * with the same nine entries. When FileSystemSyncView.IsInitialized is true, it then gains a group
 * of sibling types from this file and other ColumnLayouts types, followed by one CloneableColumn.
 * Unless DisableDefaultSort is set, every built entry has its DisableDefaultSort cleared, and the
 * first GroupMarker found in ColumnSource.Columns is appended at the end. CreateNew or Clone
 * returns a fresh instance made with the parameterless constructor.
 */
using System.Collections.Generic;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnLayouts : System.Windows.DependencyObject, GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument
	{
		public partial class FolderDefaults<ItemType> : FileListView10.HiddenFilter<ItemType>
		{
			/// <summary>
			/// Fills Items from scratch on each call, reading FileSystemSyncView.IsInitialized,
			/// DisableDefaultSort and ColumnSource at that moment, so the result depends on when
			/// the base type calls this hook.
			/// </summary>
			protected override void BuildEntries()
			{
				List<AppendResult> entries;
				// These nine entries head the list in this order whatever the other state is; with
				// nothing else added, Items holds exactly nine elements.
				entries = new List<AppendResult>(new AppendResult[]
					{
						new ColumnLayouts.EmptyQuery<ItemType>(false, false, false, false),
						new ColumnLayouts.OpenCommand<ItemType>(true, false, false, false),
						new ColumnLayouts.SaveCommand<ItemType>(true, false, false, false),
						new ColumnLayouts.ExportCommand<ItemType>(true, false, false, false),
						new ColumnLayouts.ArchiveSetting<ItemType>(true, true, false, false),
						new ColumnLayouts.CacheSetting<ItemType>(true, false, false, false),
						new ColumnLayouts.LogSetting<ItemType>(true, false, false, false),
						new ColumnLayouts.RefreshCommand<ItemType>(true, true, false, false),
						new ColumnLayouts.HelpCommand<ItemType>(true, true, false, false),
					});
				// The sibling group leaves out FolderDefaults itself, so it has 14 entries here
				// instead of the 15 that ExtendedDefaults and TempDefaults add. Worked count when
				// initialized: 9 + 14 = 23 entries before CloneableColumn.
				if (FileSystemSyncView.IsInitialized)
					entries.AddRange(new AppendResult[]{
						new ColumnLayouts.SettingsCommand<ItemType>(false, false, false, true),
						new ColumnLayouts.ArchiveDefaults<ItemType>(true, false, false, true),
						new ColumnLayouts.ExitCommand<ItemType>(true, true, true, false),
						new ColumnLayouts.LegacyDefaults<ItemType>(true, false, false, false),
						new ColumnLayouts.ReadOnlyDefaults<ItemType>(true, true, false, true),
						new ColumnLayouts.CopyCommand<ItemType>(false, false, true, false),
						new ColumnLayouts.AdvancedLayout<ItemType>(false, false, true, false),
						new ColumnLayouts.CompactLayout<ItemType>(false, false, false, false),
						new ColumnLayouts.ReportLayout<ItemType>(true, true, true, false),
						new ColumnLayouts.PrintLayout<ItemType>(true, true, true, false),
						new ColumnLayouts.ArchiveColumnLayout<ItemType>(true, true, false, false),
						new ColumnLayouts.BackupColumnLayout<ItemType>(true, true, false, false),
						new ColumnLayouts.CutCommand<ItemType>(true, true, false, false),
						new ColumnLayouts.ExtendedColumnLayout<ItemType>(true, true, false, true),
					});
				// The same condition is tested again, so CloneableColumn is appended only after
				// the sibling group and always lands right behind it, making 24 entries in the
				// initialized case.
				if (FileSystemSyncView.IsInitialized)
					entries.AddRange(new AppendResult[]{
						new ColumnLayouts.CloneableColumn<ItemType>(false, false, false),
					});
				// Both steps inside run only when sorting is not disabled on this instance;
				// otherwise the built entries keep whatever DisableDefaultSort value their
				// constructors gave them.
				if (!DisableDefaultSort)
				{
					// Clears the flag on each entry built above, including CloneableColumn when
					// present, so every child follows the default sort even if its constructor set
					// the flag.
					foreach (AppendResult entry in entries) {
						entry.DisableDefaultSort = false;
					}
				
					// With no ColumnSource, the marker step is skipped and the list ends after the
					// reset loop.
					if (ColumnSource != null)
						foreach (AppendResult entry in ColumnSource.Columns)
							if (entry is GroupMarker)
							{
								// The marker is appended after the reset loop has finished, so its
								// DisableDefaultSort value is left as ColumnSource had it. Worked
								// count: 24 built entries plus this marker gives 25.
								entries.Add(entry);
								// Only the first GroupMarker in ColumnSource.Columns is taken; any
								// later markers are ignored, and if none exists nothing is added.
								break;
							}
				}
				// ToArray copies the list, so Items is a fixed-length snapshot and later changes
				// to the local list would not reach it.
				Items = entries.ToArray();
			}
		}

		/// <summary>
		/// Builds the same entry layout as FolderDefaults on top of a FolderFilter base; its
		/// sibling group holds FolderDefaults but not ArchiveDefaults.
		/// </summary>
		public class ArchiveDefaults<TItem> : FileListView10.FolderFilter<TItem>
		{
			/// <summary>
			/// The parameterless form is the one CreateNew uses.
			/// </summary>
			public ArchiveDefaults() {}
			/// <summary>
			/// The three-argument overload forwards flag1, flag2 and flag4 to the matching base
			/// overload and gives no third flag here.
			/// </summary>
			public ArchiveDefaults(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) {}
			public ArchiveDefaults(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) {}
			/// <summary>
			/// Returns a new ArchiveDefaults built with the parameterless constructor, so none of
			/// the constructor arguments given to this instance are passed along.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new ColumnLayouts.ArchiveDefaults<TItem>();
			}
			
			/// <summary>
			/// Same sequence as in FolderDefaults: fixed head, an initialized-only sibling group,
			/// CloneableColumn, then the sort reset and the borrowed marker.
			/// </summary>
			protected override void BuildEntries()
			{
				List<AppendResult> entries;
				entries = new List<AppendResult>(new AppendResult[]
					{
						new ColumnLayouts.EmptyQuery<TItem>(false, false, false, false),
						new ColumnLayouts.OpenCommand<TItem>(true, false, false, false),
						new ColumnLayouts.SaveCommand<TItem>(true, false, false, false),
						new ColumnLayouts.ExportCommand<TItem>(true, false, false, false),
						new ColumnLayouts.ArchiveSetting<TItem>(true, true, false, false),
						new ColumnLayouts.CacheSetting<TItem>(true, false, false, false),
						new ColumnLayouts.LogSetting<TItem>(true, false, false, false),
						new ColumnLayouts.RefreshCommand<TItem>(true, true, false, false),
						new ColumnLayouts.HelpCommand<TItem>(true, true, false, false),
					});
				// This group places FolderDefaults second, with the flags (false, false, false,
				// true), where the FolderDefaults list places ArchiveDefaults; 14 entries in all.
				if (FileSystemSyncView.IsInitialized)
					entries.AddRange(new AppendResult[]{
						new ColumnLayouts.SettingsCommand<TItem>(false, false, false, true),
						new ColumnLayouts.FolderDefaults<TItem>(false, false, false, true),
						new ColumnLayouts.ExitCommand<TItem>(true, true, true, false),
						new ColumnLayouts.LegacyDefaults<TItem>(true, false, false, false),
						new ColumnLayouts.ReadOnlyDefaults<TItem>(true, true, false, true),
						new ColumnLayouts.CopyCommand<TItem>(false, false, true, false),
						new ColumnLayouts.AdvancedLayout<TItem>(false, false, true, false),
						new ColumnLayouts.CompactLayout<TItem>(false, false, false, false),
						new ColumnLayouts.ReportLayout<TItem>(true, true, true, false),
						new ColumnLayouts.PrintLayout<TItem>(true, true, true, false),
						new ColumnLayouts.ArchiveColumnLayout<TItem>(true, true, false, false),
						new ColumnLayouts.BackupColumnLayout<TItem>(true, true, false, false),
						new ColumnLayouts.CutCommand<TItem>(true, true, false, false),
						new ColumnLayouts.ExtendedColumnLayout<TItem>(true, true, false, true),
					});
				// Appends CloneableColumn after the sibling group, making 24 built entries when
				// initialized.
				if (FileSystemSyncView.IsInitialized)
					entries.AddRange(new AppendResult[]{
						new ColumnLayouts.CloneableColumn<TItem>(false, false, false),
					});
				// When DisableDefaultSort is true, both the flag reset and the GroupMarker lookup
				// are skipped, so Items ends with CloneableColumn or with the nine head entries.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult entry in entries) {
						entry.DisableDefaultSort = false;
					}
				
					// Scans ColumnSource.Columns in order and stops at the first GroupMarker.
					if (ColumnSource != null)
						foreach (AppendResult entry in ColumnSource.Columns)
							if (entry is GroupMarker)
							{
								entries.Add(entry);
								break;
							}
				}
				// Not initialized, sort enabled, marker present: 9 + 1 = 10 elements in Items.
				Items = entries.ToArray();
			}
		}

		/// <summary>
		/// Uses the same layout on an ExtensionSort base; its sibling group holds both defaults
		/// classes but leaves out ExitCommand.
		/// </summary>
		public class ExitCommand<TItem> : FileListView10.ExtensionSort<TItem>
		{
			public ExitCommand() {}
			public ExitCommand(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) {}
			public ExitCommand(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) {}
			/// <summary>
			/// Fresh instance from the parameterless constructor; this instance's entries and flags
			/// are not carried over.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new ColumnLayouts.ExitCommand<TItem>();
			}
			
			/// <summary>
			/// Rebuilds Items in the same three stages as the classes above.
			/// </summary>
			protected override void BuildEntries()
			{
				List<AppendResult> entries;
				entries = new List<AppendResult>(new AppendResult[]
					{
						new ColumnLayouts.EmptyQuery<TItem>(false, false, false, false),
						new ColumnLayouts.OpenCommand<TItem>(true, false, false, false),
						new ColumnLayouts.SaveCommand<TItem>(true, false, false, false),
						new ColumnLayouts.ExportCommand<TItem>(true, false, false, false),
						new ColumnLayouts.ArchiveSetting<TItem>(true, true, false, false),
						new ColumnLayouts.CacheSetting<TItem>(true, false, false, false),
						new ColumnLayouts.LogSetting<TItem>(true, false, false, false),
						new ColumnLayouts.RefreshCommand<TItem>(true, true, false, false),
						new ColumnLayouts.HelpCommand<TItem>(true, true, false, false),
					});
				// 14 siblings: FolderDefaults and ArchiveDefaults come right after
				// SettingsCommand, and LegacyDefaults follows where ExitCommand would sit.
				if (FileSystemSyncView.IsInitialized)
					entries.AddRange(new AppendResult[]{
						new ColumnLayouts.SettingsCommand<TItem>(false, false, false, true),
						new ColumnLayouts.FolderDefaults<TItem>(false, false, false, true),
						new ColumnLayouts.ArchiveDefaults<TItem>(true, false, false, true),
						new ColumnLayouts.LegacyDefaults<TItem>(true, false, false, false),
						new ColumnLayouts.ReadOnlyDefaults<TItem>(true, true, false, true),
						new ColumnLayouts.CopyCommand<TItem>(false, false, true, false),
						new ColumnLayouts.AdvancedLayout<TItem>(false, false, true, false),
						new ColumnLayouts.CompactLayout<TItem>(false, false, false, false),
						new ColumnLayouts.ReportLayout<TItem>(true, true, true, false),
						new ColumnLayouts.PrintLayout<TItem>(true, true, true, false),
						new ColumnLayouts.ArchiveColumnLayout<TItem>(true, true, false, false),
						new ColumnLayouts.BackupColumnLayout<TItem>(true, true, false, false),
						new ColumnLayouts.CutCommand<TItem>(true, true, false, false),
						new ColumnLayouts.ExtendedColumnLayout<TItem>(true, true, false, true),
					});
				// CloneableColumn is built with the three-argument constructor, unlike the
				// four-argument entries before it.
				if (FileSystemSyncView.IsInitialized)
					entries.AddRange(new AppendResult[]{
						new ColumnLayouts.CloneableColumn<TItem>(false, false, false),
					});
				// The reset below touches only entries this method created, never those in
				// ColumnSource.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult entry in entries) {
						entry.DisableDefaultSort = false;
					}
				
					// A null ColumnSource is skipped, and Columns is read only when ColumnSource
					// is non-null.
					if (ColumnSource != null)
						foreach (AppendResult entry in ColumnSource.Columns)
							if (entry is GroupMarker)
							{
								entries.Add(entry);
								break;
							}
				}
				// Publishes the finished array; callers see either the earlier Items or this
				// complete one.
				Items = entries.ToArray();
			}
		}

		/// <summary>
		/// Carries the same entry layout on a SortChain base. ExtendedDefaults does not appear in
		/// any sibling group in this file, and its own group lists all fifteen siblings.
		/// </summary>
		public class ExtendedDefaults<TItem> : FileListView10.SortChain<TItem>
		{
			public ExtendedDefaults() {}
			public ExtendedDefaults(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) {}
			public ExtendedDefaults(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) {}
			/// <summary>
			/// Returns an ExtendedDefaults made with the parameterless constructor.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new ColumnLayouts.ExtendedDefaults<TItem>();
			}
			
			/// <summary>
			/// The base type calls this step-setup hook instead of BuildEntries, but the body
			/// builds the same kind of list.
			/// </summary>
			protected override void InitializeSteps()
			{
				List<AppendResult> entries;
				entries = new List<AppendResult>(new AppendResult[]
					{
						new ColumnLayouts.EmptyQuery<TItem>(false, false, false, false),
						new ColumnLayouts.OpenCommand<TItem>(true, false, false, false),
						new ColumnLayouts.SaveCommand<TItem>(true, false, false, false),
						new ColumnLayouts.ExportCommand<TItem>(true, false, false, false),
						new ColumnLayouts.ArchiveSetting<TItem>(true, true, false, false),
						new ColumnLayouts.CacheSetting<TItem>(true, false, false, false),
						new ColumnLayouts.LogSetting<TItem>(true, false, false, false),
						new ColumnLayouts.RefreshCommand<TItem>(true, true, false, false),
						new ColumnLayouts.HelpCommand<TItem>(true, true, false, false),
					});
				// Nothing is left out of this group: 15 entries, so the initialized list reaches 9
				// + 15 + 1 = 25 before any marker.
				if (FileSystemSyncView.IsInitialized)
					entries.AddRange(new AppendResult[]{
						new ColumnLayouts.SettingsCommand<TItem>(false, false, false, true),
						new ColumnLayouts.FolderDefaults<TItem>(false, false, false, true),
						new ColumnLayouts.ArchiveDefaults<TItem>(true, false, false, true),
						new ColumnLayouts.ExitCommand<TItem>(true, true, true, false),
						new ColumnLayouts.LegacyDefaults<TItem>(true, false, false, false),
						new ColumnLayouts.ReadOnlyDefaults<TItem>(true, true, false, true),
						new ColumnLayouts.CopyCommand<TItem>(false, false, true, false),
						new ColumnLayouts.AdvancedLayout<TItem>(false, false, true, false),
						new ColumnLayouts.CompactLayout<TItem>(false, false, false, false),
						new ColumnLayouts.ReportLayout<TItem>(true, true, true, false),
						new ColumnLayouts.PrintLayout<TItem>(true, true, true, false),
						new ColumnLayouts.ArchiveColumnLayout<TItem>(true, true, false, false),
						new ColumnLayouts.BackupColumnLayout<TItem>(true, true, false, false),
						new ColumnLayouts.CutCommand<TItem>(true, true, false, false),
						new ColumnLayouts.ExtendedColumnLayout<TItem>(true, true, false, true),
					});
				// CloneableColumn stays last among the built entries.
				if (FileSystemSyncView.IsInitialized)
					entries.AddRange(new AppendResult[]{
						new ColumnLayouts.CloneableColumn<TItem>(false, false, false),
					});
				// The flag on this ExtendedDefaults decides whether its children are reset.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult entry in entries) {
						entry.DisableDefaultSort = false;
					}
				
					// Taking the first GroupMarker gives 26 elements when initialized and a marker
					// exists.
					if (ColumnSource != null)
						foreach (AppendResult entry in ColumnSource.Columns)
							if (entry is GroupMarker)
							{
								entries.Add(entry);
								break;
							}
				}
				// Items is replaced as a whole on each call.
				Items = entries.ToArray();
			}
		}

		/// <summary>
		/// Uses the same layout on an ArchiveFilter2 base; here the copy hook is Clone, and the
		/// sibling group leaves out LegacyDefaults.
		/// </summary>
		public class LegacyDefaults<TItem> : FileListView10.ArchiveFilter2<TItem>
		{
			public LegacyDefaults() {}
			public LegacyDefaults(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) {}
			public LegacyDefaults(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) {}
			/// <summary>
			/// Clone gives a new LegacyDefaults from the parameterless constructor; it does not
			/// copy Items or the constructor arguments.
			/// </summary>
			public override AppendResult Clone()
			{
				return new ColumnLayouts.LegacyDefaults<TItem>();
			}
			
			/// <summary>
			/// Builds the list in the same order as ExtendedDefaults, but with one sibling fewer.
			/// </summary>
			protected override void InitializeSteps()
			{
				List<AppendResult> entries;
				entries = new List<AppendResult>(new AppendResult[]
					{
						new ColumnLayouts.EmptyQuery<TItem>(false, false, false, false),
						new ColumnLayouts.OpenCommand<TItem>(true, false, false, false),
						new ColumnLayouts.SaveCommand<TItem>(true, false, false, false),
						new ColumnLayouts.ExportCommand<TItem>(true, false, false, false),
						new ColumnLayouts.ArchiveSetting<TItem>(true, true, false, false),
						new ColumnLayouts.CacheSetting<TItem>(true, false, false, false),
						new ColumnLayouts.LogSetting<TItem>(true, false, false, false),
						new ColumnLayouts.RefreshCommand<TItem>(true, true, false, false),
						new ColumnLayouts.HelpCommand<TItem>(true, true, false, false),
					});
				// 14 siblings: ExitCommand is followed directly by ReadOnlyDefaults because
				// LegacyDefaults is absent.
				if (FileSystemSyncView.IsInitialized)
					entries.AddRange(new AppendResult[]{
						new ColumnLayouts.SettingsCommand<TItem>(false, false, false, true),
						new ColumnLayouts.FolderDefaults<TItem>(false, false, false, true),
						new ColumnLayouts.ArchiveDefaults<TItem>(true, false, false, true),
						new ColumnLayouts.ExitCommand<TItem>(true, true, true, false),
						new ColumnLayouts.ReadOnlyDefaults<TItem>(true, true, false, true),
						new ColumnLayouts.CopyCommand<TItem>(false, false, true, false),
						new ColumnLayouts.AdvancedLayout<TItem>(false, false, true, false),
						new ColumnLayouts.CompactLayout<TItem>(false, false, false, false),
						new ColumnLayouts.ReportLayout<TItem>(true, true, true, false),
						new ColumnLayouts.PrintLayout<TItem>(true, true, true, false),
						new ColumnLayouts.ArchiveColumnLayout<TItem>(true, true, false, false),
						new ColumnLayouts.BackupColumnLayout<TItem>(true, true, false, false),
						new ColumnLayouts.CutCommand<TItem>(true, true, false, false),
						new ColumnLayouts.ExtendedColumnLayout<TItem>(true, true, false, true),
					});
				// Adds the trailing CloneableColumn only when initialized.
				if (FileSystemSyncView.IsInitialized)
					entries.AddRange(new AppendResult[]{
						new ColumnLayouts.CloneableColumn<TItem>(false, false, false),
					});
				// Skipped entirely when this instance disables default sorting.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult entry in entries) {
						entry.DisableDefaultSort = false;
					}
				
					// Looks for a GroupMarker only when a ColumnSource is attached.
					if (ColumnSource != null)
						foreach (AppendResult entry in ColumnSource.Columns)
							if (entry is GroupMarker)
							{
								entries.Add(entry);
								break;
							}
				}
				// Typical initialized result: 24 elements, or 25 with a marker.
				Items = entries.ToArray();
			}
		}

		/// <summary>
		/// Uses the same layout on a CreateTimeSort base; its sibling group leaves out
		/// ReadOnlyDefaults.
		/// </summary>
		public class ReadOnlyDefaults<TItem> : FileListView10.CreateTimeSort<TItem>
		{
			public ReadOnlyDefaults() {}
			public ReadOnlyDefaults(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) {}
			public ReadOnlyDefaults(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) {}
			/// <summary>
			/// Returns a ReadOnlyDefaults from the parameterless constructor.
			/// </summary>
			public override AppendResult Clone()
			{
				return new ColumnLayouts.ReadOnlyDefaults<TItem>();
			}
			
			/// <summary>
			/// Same three-stage build as the other step-setup overrides.
			/// </summary>
			protected override void InitializeSteps()
			{
				List<AppendResult> entries;
				entries = new List<AppendResult>(new AppendResult[]
					{
						new ColumnLayouts.EmptyQuery<TItem>(false, false, false, false),
						new ColumnLayouts.OpenCommand<TItem>(true, false, false, false),
						new ColumnLayouts.SaveCommand<TItem>(true, false, false, false),
						new ColumnLayouts.ExportCommand<TItem>(true, false, false, false),
						new ColumnLayouts.ArchiveSetting<TItem>(true, true, false, false),
						new ColumnLayouts.CacheSetting<TItem>(true, false, false, false),
						new ColumnLayouts.LogSetting<TItem>(true, false, false, false),
						new ColumnLayouts.RefreshCommand<TItem>(true, true, false, false),
						new ColumnLayouts.HelpCommand<TItem>(true, true, false, false),
					});
				// 14 siblings: LegacyDefaults is followed directly by CopyCommand, with
				// ReadOnlyDefaults absent.
				if (FileSystemSyncView.IsInitialized)
					entries.AddRange(new AppendResult[]{
						new ColumnLayouts.SettingsCommand<TItem>(false, false, false, true),
						new ColumnLayouts.FolderDefaults<TItem>(false, false, false, true),
						new ColumnLayouts.ArchiveDefaults<TItem>(true, false, false, true),
						new ColumnLayouts.ExitCommand<TItem>(true, true, true, false),
						new ColumnLayouts.LegacyDefaults<TItem>(true, false, false, false),
						new ColumnLayouts.CopyCommand<TItem>(false, false, true, false),
						new ColumnLayouts.AdvancedLayout<TItem>(false, false, true, false),
						new ColumnLayouts.CompactLayout<TItem>(false, false, false, false),
						new ColumnLayouts.ReportLayout<TItem>(true, true, true, false),
						new ColumnLayouts.PrintLayout<TItem>(true, true, true, false),
						new ColumnLayouts.ArchiveColumnLayout<TItem>(true, true, false, false),
						new ColumnLayouts.BackupColumnLayout<TItem>(true, true, false, false),
						new ColumnLayouts.CutCommand<TItem>(true, true, false, false),
						new ColumnLayouts.ExtendedColumnLayout<TItem>(true, true, false, true),
					});
				// Second initialized-only step: one CloneableColumn.
				if (FileSystemSyncView.IsInitialized)
					entries.AddRange(new AppendResult[]{
						new ColumnLayouts.CloneableColumn<TItem>(false, false, false),
					});
				// Resets are skipped when DisableDefaultSort is true.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult entry in entries) {
						entry.DisableDefaultSort = false;
					}
				
					// Appends the first GroupMarker from ColumnSource, if any.
					if (ColumnSource != null)
						foreach (AppendResult entry in ColumnSource.Columns)
							if (entry is GroupMarker)
							{
								entries.Add(entry);
								break;
							}
				}
				// Stores the array snapshot.
				Items = entries.ToArray();
			}
		}

		/// <summary>
		/// Uses the same layout on an IsDirectorySort base, built in its InitializeChain hook; like
		/// ExtendedDefaults, it never appears in a sibling group here and lists all fifteen
		/// siblings.
		/// </summary>
		public class TempDefaults<TItem> : FileListView10.IsDirectorySort<TItem>
		{
			public TempDefaults() {}
			public TempDefaults(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) {}
			public TempDefaults(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) {}
			/// <summary>
			/// New TempDefaults from the parameterless constructor.
			/// </summary>
			public override AppendResult Clone()
			{
				return new ColumnLayouts.TempDefaults<TItem>();
			}
			
			/// <summary>
			/// The chain-setup hook gives the same contents and order as the ExtendedDefaults step
			/// hook.
			/// </summary>
			protected override void InitializeChain()
			{
				List<AppendResult> entries;
				entries = new List<AppendResult>(new AppendResult[]
					{
						new ColumnLayouts.EmptyQuery<TItem>(false, false, false, false),
						new ColumnLayouts.OpenCommand<TItem>(true, false, false, false),
						new ColumnLayouts.SaveCommand<TItem>(true, false, false, false),
						new ColumnLayouts.ExportCommand<TItem>(true, false, false, false),
						new ColumnLayouts.ArchiveSetting<TItem>(true, true, false, false),
						new ColumnLayouts.CacheSetting<TItem>(true, false, false, false),
						new ColumnLayouts.LogSetting<TItem>(true, false, false, false),
						new ColumnLayouts.RefreshCommand<TItem>(true, true, false, false),
						new ColumnLayouts.HelpCommand<TItem>(true, true, false, false),
					});
				// All 15 siblings, including ReadOnlyDefaults and CopyCommand.
				if (FileSystemSyncView.IsInitialized)
					entries.AddRange(new AppendResult[]{
						new ColumnLayouts.SettingsCommand<TItem>(false, false, false, true),
						new ColumnLayouts.FolderDefaults<TItem>(false, false, false, true),
						new ColumnLayouts.ArchiveDefaults<TItem>(true, false, false, true),
						new ColumnLayouts.ExitCommand<TItem>(true, true, true, false),
						new ColumnLayouts.LegacyDefaults<TItem>(true, false, false, false),
						new ColumnLayouts.ReadOnlyDefaults<TItem>(true, true, false, true),
						new ColumnLayouts.CopyCommand<TItem>(false, false, true, false),
						new ColumnLayouts.AdvancedLayout<TItem>(false, false, true, false),
						new ColumnLayouts.CompactLayout<TItem>(false, false, false, false),
						new ColumnLayouts.ReportLayout<TItem>(true, true, true, false),
						new ColumnLayouts.PrintLayout<TItem>(true, true, true, false),
						new ColumnLayouts.ArchiveColumnLayout<TItem>(true, true, false, false),
						new ColumnLayouts.BackupColumnLayout<TItem>(true, true, false, false),
						new ColumnLayouts.CutCommand<TItem>(true, true, false, false),
						new ColumnLayouts.ExtendedColumnLayout<TItem>(true, true, false, true),
					});
				// When initialized, CloneableColumn is the 25th entry.
				if (FileSystemSyncView.IsInitialized)
					entries.AddRange(new AppendResult[]{
						new ColumnLayouts.CloneableColumn<TItem>(false, false, false),
					});
				// When sorting is enabled, this block clears child flags and borrows a marker.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult entry in entries) {
						entry.DisableDefaultSort = false;
					}
				
					// No marker is added when ColumnSource is null or holds no GroupMarker.
					if (ColumnSource != null)
						foreach (AppendResult entry in ColumnSource.Columns)
							if (entry is GroupMarker)
							{
								entries.Add(entry);
								break;
							}
				}
				// Items holds 9, 10, 25 or 26 elements depending on initialization and the marker.
				Items = entries.ToArray();
			}
		}

		/// <summary>
		/// Uses the same layout on a FileExistsFilter base; its sibling group leaves out
		/// CopyCommand.
		/// </summary>
		public class CopyCommand<TItem> : FileListView10.FileExistsFilter<TItem>
		{
			public CopyCommand() {}
			public CopyCommand(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) {}
			public CopyCommand(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) {}
			/// <summary>
			/// Returns a CopyCommand from the parameterless constructor.
			/// </summary>
			public override AppendResult Clone()
			{
				return new ColumnLayouts.CopyCommand<TItem>();
			}
			
			/// <summary>
			/// Builds the list in the same three stages.
			/// </summary>
			protected override void InitializeChain()
			{
				List<AppendResult> entries;
				entries = new List<AppendResult>(new AppendResult[]
					{
						new ColumnLayouts.EmptyQuery<TItem>(false, false, false, false),
						new ColumnLayouts.OpenCommand<TItem>(true, false, false, false),
						new ColumnLayouts.SaveCommand<TItem>(true, false, false, false),
						new ColumnLayouts.ExportCommand<TItem>(true, false, false, false),
						new ColumnLayouts.ArchiveSetting<TItem>(true, true, false, false),
						new ColumnLayouts.CacheSetting<TItem>(true, false, false, false),
						new ColumnLayouts.LogSetting<TItem>(true, false, false, false),
						new ColumnLayouts.RefreshCommand<TItem>(true, true, false, false),
						new ColumnLayouts.HelpCommand<TItem>(true, true, false, false),
					});
				// 14 siblings: ReadOnlyDefaults is followed directly by AdvancedLayout.
				if (FileSystemSyncView.IsInitialized)
					entries.AddRange(new AppendResult[]{
						new ColumnLayouts.SettingsCommand<TItem>(false, false, false, true),
						new ColumnLayouts.FolderDefaults<TItem>(false, false, false, true),
						new ColumnLayouts.ArchiveDefaults<TItem>(true, false, false, true),
						new ColumnLayouts.ExitCommand<TItem>(true, true, true, false),
						new ColumnLayouts.LegacyDefaults<TItem>(true, false, false, false),
						new ColumnLayouts.ReadOnlyDefaults<TItem>(true, true, false, true),
						new ColumnLayouts.AdvancedLayout<TItem>(false, false, true, false),
						new ColumnLayouts.CompactLayout<TItem>(false, false, false, false),
						new ColumnLayouts.ReportLayout<TItem>(true, true, true, false),
						new ColumnLayouts.PrintLayout<TItem>(true, true, true, false),
						new ColumnLayouts.ArchiveColumnLayout<TItem>(true, true, false, false),
						new ColumnLayouts.BackupColumnLayout<TItem>(true, true, false, false),
						new ColumnLayouts.CutCommand<TItem>(true, true, false, false),
						new ColumnLayouts.ExtendedColumnLayout<TItem>(true, true, false, true),
					});
				// The trailing CloneableColumn depends on the same initialization flag.
				if (FileSystemSyncView.IsInitialized)
					entries.AddRange(new AppendResult[]{
						new ColumnLayouts.CloneableColumn<TItem>(false, false, false),
					});
				// This guard also decides whether ColumnSource is read at all.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult entry in entries) {
						entry.DisableDefaultSort = false;
					}
				
					// Takes the first GroupMarker only.
					if (ColumnSource != null)
						foreach (AppendResult entry in ColumnSource.Columns)
							if (entry is GroupMarker)
							{
								entries.Add(entry);
								break;
							}
				}
				// Array copy of the finished list.
				Items = entries.ToArray();
			}
		}

		public partial class AdvancedLayout<ItemType> : FileListView10.CreatedSort<ItemType>
		{
			/// <summary>
			/// The only constructor Clone uses.
			/// </summary>
			public AdvancedLayout() {}
			/// <summary>
			/// Forwards three flags to the CreatedSort base; flag3 is not given.
			/// </summary>
			public AdvancedLayout(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4) {}
			public AdvancedLayout(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4) {}
			/// <summary>
			/// Returns a bare AdvancedLayout; constructor arguments given to this instance are not
			/// passed along.
			/// </summary>
			public override AppendResult Clone()
			{
				return new ColumnLayouts.AdvancedLayout<ItemType>();
			}
		}
	}
}
