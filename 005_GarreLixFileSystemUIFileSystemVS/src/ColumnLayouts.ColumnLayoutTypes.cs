/*
 * Nested generic column layouts inside ColumnLayouts, each deriving from a different
 * FileListView10 base, fill one ordered list of AppendResult columns in their build override. The
 * list starts with nine fixed columns. When FileSystemSyncView.IsInitialized is true it gains
 * fifteen more, or fourteen in ArchiveColumnLayout and BackupColumnLayout, which leave out their
 * own type, and then a CloneableColumn. Unless DisableDefaultSort is set, the flag is then cleared
 * on every column and the first GroupMarker from ColumnSource is appended, and the list is stored
 * in Items as an array. CreateInstance or CreateNew returns a new object of the same type through
 * its parameterless constructor.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using GarreLix;
using GarreLix.FileSystem.UI;
using System.Windows.Documents;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// Интерфейс пользователя файлового проводника
	/// </summary>
	public partial class ColumnLayouts: DependencyObject, IPagedDocument
	{
		/// <remarks/>
		public partial class BasicLayout<ItemType>: FileListView10.NotContentIndexedFilter<ItemType>
		{
			/// <remarks/>
			protected override void BuildItems()
			{
				// Fill in columns:
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
						new EmptyQuery<ItemType>(false, false, false, false),
						new OpenCommand<ItemType>(true, false, false, false),
						new SaveCommand<ItemType>(true, false, false, false),
						new ExportCommand<ItemType>(true, false, false, false),
						new ArchiveSetting<ItemType>(true, true, false, false),
						new CacheSetting<ItemType>(true, false, false, false),
						new LogSetting<ItemType>(true, false, false, false),
						new RefreshCommand<ItemType>(true, true, false, false),
						new HelpCommand<ItemType>(true, true, false, false)});
				// The fifteen extra columns depend on FileSystemSyncView.IsInitialized at the
				// moment BuildItems runs; with the flag false the layout keeps only the nine base
				// columns above, and because Items is assigned only at the end of this method, a
				// later change of the flag shows up only when the columns are built again.
				if (FileSystemSyncView.IsInitialized)
				{
					// AddRange appends these entries after the base columns in the listed order,
					// so the base columns keep indexes 0 to 8. ArchiveColumnLayout and
					// BackupColumnLayout, declared further down as layouts of their own, are used
					// here as ordinary column entries.
					columns.AddRange(new AppendResult[]{
						new SettingsCommand<ItemType>(false, false, false, true),
						new FolderDefaults<ItemType>(false, false, false, true),
						new ArchiveDefaults<ItemType>(true, false, false, true),
						new ExitCommand<ItemType>(true, true, true, false),
						new LegacyDefaults<ItemType>(true, false, false, false),
						new ReadOnlyDefaults<ItemType>(true, true, false, true),
						new CopyCommand<ItemType>(false, false, true, false),
						new AdvancedLayout<ItemType>(false, false, true, false),
						new CompactLayout<ItemType>(false, false, false, false),
						new ReportLayout<ItemType>(true, true, true, false),
						new PrintLayout<ItemType>(true, true, true, false),
						new ArchiveColumnLayout<ItemType>(true, true, false, false),
						new BackupColumnLayout<ItemType>(true, true, false, false),
						new CutCommand<ItemType>(true, true, false, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, true)});
				}
				// CloneableColumn is added under its own check after the fifteen-column block, so
				// when both checks pass it sits at index 24 (9 + 15), right after
				// ExtendedColumnLayout.
				if (FileSystemSyncView.IsInitialized)
				{
					// The only entry in the list built with the three-argument constructor form.
					columns.AddRange(new AppendResult[]{
						new CloneableColumn<ItemType>(false, false, false)});
				}
				// With DisableDefaultSort set on the layout, both the per-column reset and the
				// GroupMarker append are skipped, so each column keeps whatever DisableDefaultSort
				// value its constructor left it with.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
					{
						// Every column collected so far, CloneableColumn included, gets the flag
						// cleared; the GroupMarker appended below is added after this loop and is
						// not touched by it.
						column.DisableDefaultSort = false;
					}
					// A null ColumnSource only means no marker is appended; the columns built
					// above stay as they are.
					if (ColumnSource != null)
					{
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							// The type test picks the first GroupMarker in ColumnSource.Columns
							// order, and entries of any other type are passed over.
							if (sourceColumn is GroupMarker)
							{
								columns.Add(sourceColumn);
								// Stopping at the first match keeps at most one marker in the
								// layout even when the source holds several.
								break;
							}
						}
					}
				}
				// Items receives an array built from the list, so later edits to the local list
				// cannot reach it. Example: IsInitialized true, default sort enabled and a marker
				// in ColumnSource give 9 + 15 + 1 + 1 = 26 items; IsInitialized false with
				// DisableDefaultSort set gives just the 9 base columns.
				Items = columns.ToArray();
			}
		}

		/// <remarks/>
		public class ShellColumnLayout<ItemType>: FileListView10.OfflineFilter<ItemType>
		{
			
			/// <remarks/>
			public ShellColumnLayout()
			{
			}

			/// <remarks/>
			public ShellColumnLayout(bool visible, bool sortable, bool extended): 
					base(visible, sortable, extended)
			{
			}

			/// <remarks/>
			public ShellColumnLayout(bool visible, bool sortable, bool editable, bool extended): 
					base(visible, sortable, editable, extended)
			{
			}

			/// <remarks/>
			public override AppendResult CreateInstance()
			{
				// The copy comes from the parameterless constructor, so values passed to the
				// three- or four-argument constructors of this object are not carried over to the
				// new one.
				return new ShellColumnLayout<ItemType>();
			}

			/// <remarks/>
			protected override void BuildItems()
			{
				// Fill in columns:
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
						new EmptyQuery<ItemType>(false, false, false, false),
						new OpenCommand<ItemType>(true, false, false, false),
						new SaveCommand<ItemType>(true, false, false, false),
						new ExportCommand<ItemType>(true, false, false, false),
						new ArchiveSetting<ItemType>(true, true, false, false),
						new CacheSetting<ItemType>(true, false, false, false),
						new LogSetting<ItemType>(true, false, false, false),
						new RefreshCommand<ItemType>(true, true, false, false),
						new HelpCommand<ItemType>(true, true, false, false)});
				// The column list and both conditions match BasicLayout.BuildItems entry for
				// entry; this layout differs from it only in deriving from OfflineFilter and in
				// having its own constructors and CreateInstance.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
						new SettingsCommand<ItemType>(false, false, false, true),
						new FolderDefaults<ItemType>(false, false, false, true),
						new ArchiveDefaults<ItemType>(true, false, false, true),
						new ExitCommand<ItemType>(true, true, true, false),
						new LegacyDefaults<ItemType>(true, false, false, false),
						new ReadOnlyDefaults<ItemType>(true, true, false, true),
						new CopyCommand<ItemType>(false, false, true, false),
						new AdvancedLayout<ItemType>(false, false, true, false),
						new CompactLayout<ItemType>(false, false, false, false),
						new ReportLayout<ItemType>(true, true, true, false),
						new PrintLayout<ItemType>(true, true, true, false),
						new ArchiveColumnLayout<ItemType>(true, true, false, false),
						new BackupColumnLayout<ItemType>(true, true, false, false),
						new CutCommand<ItemType>(true, true, false, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
						new CloneableColumn<ItemType>(false, false, false)});
				}
				// Skipped entirely when the layout's own DisableDefaultSort is true, leaving the
				// constructor values of each column and no marker.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
					{
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						// Scans the source columns in order; a source without a GroupMarker adds
						// nothing.
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							if (sourceColumn is GroupMarker)
							{
								columns.Add(sourceColumn);
								// At most one marker is taken, the first one found.
								break;
							}
						}
					}
				}
				// Worked count: IsInitialized false with default sort enabled and a marker in the
				// source yields 9 + 1 = 10 items, the marker at index 9.
				Items = columns.ToArray();
			}
		}

		/// <remarks/>
		public class DriveColumnLayout<ItemType>: FileListView10.ReparsePointFilter<ItemType>
		{
			
			/// <remarks/>
			public DriveColumnLayout()
			{
			}

			/// <remarks/>
			public DriveColumnLayout(bool visible, bool sortable, bool extended): 
					base(visible, sortable, extended)
			{
			}

			/// <remarks/>
			public DriveColumnLayout(bool visible, bool sortable, bool editable, bool extended): 
					base(visible, sortable, editable, extended)
			{
			}

			/// <remarks/>
			public override AppendResult CreateInstance()
			{
				// A fresh DriveColumnLayout from the parameterless constructor; flags given to the
				// other constructors on this object are not passed to it.
				return new DriveColumnLayout<ItemType>();
			}

			/// <remarks/>
			protected override void BuildItems()
			{
				// Fill in columns:
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
						new EmptyQuery<ItemType>(false, false, false, false),
						new OpenCommand<ItemType>(true, false, false, false),
						new SaveCommand<ItemType>(true, false, false, false),
						new ExportCommand<ItemType>(true, false, false, false),
						new ArchiveSetting<ItemType>(true, true, false, false),
						new CacheSetting<ItemType>(true, false, false, false),
						new LogSetting<ItemType>(true, false, false, false),
						new RefreshCommand<ItemType>(true, true, false, false),
						new HelpCommand<ItemType>(true, true, false, false)});
				// Same fifteen-column block as the other layouts, added only while
				// FileSystemSyncView.IsInitialized reads true; the base here is
				// ReparsePointFilter.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
						new SettingsCommand<ItemType>(false, false, false, true),
						new FolderDefaults<ItemType>(false, false, false, true),
						new ArchiveDefaults<ItemType>(true, false, false, true),
						new ExitCommand<ItemType>(true, true, true, false),
						new LegacyDefaults<ItemType>(true, false, false, false),
						new ReadOnlyDefaults<ItemType>(true, true, false, true),
						new CopyCommand<ItemType>(false, false, true, false),
						new AdvancedLayout<ItemType>(false, false, true, false),
						new CompactLayout<ItemType>(false, false, false, false),
						new ReportLayout<ItemType>(true, true, true, false),
						new PrintLayout<ItemType>(true, true, true, false),
						new ArchiveColumnLayout<ItemType>(true, true, false, false),
						new BackupColumnLayout<ItemType>(true, true, false, false),
						new CutCommand<ItemType>(true, true, false, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
						new CloneableColumn<ItemType>(false, false, false)});
				}
				// Resetting DisableDefaultSort on each column and appending the marker both hang
				// on this one condition, so they always happen together or not at all.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
					{
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						// A ColumnSource whose Columns holds no GroupMarker leaves the list
						// unchanged.
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							if (sourceColumn is GroupMarker)
							{
								columns.Add(sourceColumn);
								break;
							}
						}
					}
				}
				// Items holds 9, 24 or 25 entries from the flag checks, plus one when a marker was
				// appended.
				Items = columns.ToArray();
			}
		}

		/// <remarks/>
		public class FolderColumnLayout<ItemType>: FileListView10.ColumnSortChain<ItemType>
		{
			
			/// <remarks/>
			public FolderColumnLayout()
			{
			}

			/// <remarks/>
			public FolderColumnLayout(bool visible, bool sortable, bool extended): 
					base(visible, sortable, extended)
			{
			}

			/// <remarks/>
			public FolderColumnLayout(bool visible, bool sortable, bool editable, bool extended): 
					base(visible, sortable, editable, extended)
			{
			}

			/// <remarks/>
			public override AppendResult CreateInstance()
			{
				// Returns a new FolderColumnLayout from the parameterless constructor, ignoring
				// the flags this instance was built with.
				return new FolderColumnLayout<ItemType>();
			}

			/// <remarks/>
			protected override void BuildColumns()
			{
				// Fill in columns:
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
						new EmptyQuery<ItemType>(false, false, false, false),
						new OpenCommand<ItemType>(true, false, false, false),
						new SaveCommand<ItemType>(true, false, false, false),
						new ExportCommand<ItemType>(true, false, false, false),
						new ArchiveSetting<ItemType>(true, true, false, false),
						new CacheSetting<ItemType>(true, false, false, false),
						new LogSetting<ItemType>(true, false, false, false),
						new RefreshCommand<ItemType>(true, true, false, false),
						new HelpCommand<ItemType>(true, true, false, false)});
				// This override is BuildColumns rather than BuildItems, yet it fills the same list
				// under the same conditions and ends by writing the same Items property.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
						new SettingsCommand<ItemType>(false, false, false, true),
						new FolderDefaults<ItemType>(false, false, false, true),
						new ArchiveDefaults<ItemType>(true, false, false, true),
						new ExitCommand<ItemType>(true, true, true, false),
						new LegacyDefaults<ItemType>(true, false, false, false),
						new ReadOnlyDefaults<ItemType>(true, true, false, true),
						new CopyCommand<ItemType>(false, false, true, false),
						new AdvancedLayout<ItemType>(false, false, true, false),
						new CompactLayout<ItemType>(false, false, false, false),
						new ReportLayout<ItemType>(true, true, true, false),
						new PrintLayout<ItemType>(true, true, true, false),
						new ArchiveColumnLayout<ItemType>(true, true, false, false),
						new BackupColumnLayout<ItemType>(true, true, false, false),
						new CutCommand<ItemType>(true, true, false, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
						new CloneableColumn<ItemType>(false, false, false)});
				}
				// When DisableDefaultSort is false, every collected column is set to false as well
				// before the marker search.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
					{
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							if (sourceColumn is GroupMarker)
							{
								columns.Add(sourceColumn);
								break;
							}
						}
					}
				}
				// With both IsInitialized checks passing and no marker found, Items has 25
				// entries, CloneableColumn last at index 24.
				Items = columns.ToArray();
			}
		}

		/// <remarks/>
		public class SearchColumnLayout<ItemType>: FileListView10.SystemFlagColumn<ItemType>
		{
			
			/// <remarks/>
			public SearchColumnLayout()
			{
			}

			/// <remarks/>
			public SearchColumnLayout(bool visible, bool sortable, bool extended): 
					base(visible, sortable, extended)
			{
			}

			/// <remarks/>
			public SearchColumnLayout(bool visible, bool sortable, bool editable, bool extended): 
					base(visible, sortable, editable, extended)
			{
			}

			/// <remarks/>
			public override AppendResult CreateInstance()
			{
				// Parameterless copy of this layout type; constructor flags are not copied.
				return new SearchColumnLayout<ItemType>();
			}

			/// <remarks/>
			protected override void BuildColumns()
			{
				// Fill in columns:
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
						new EmptyQuery<ItemType>(false, false, false, false),
						new OpenCommand<ItemType>(true, false, false, false),
						new SaveCommand<ItemType>(true, false, false, false),
						new ExportCommand<ItemType>(true, false, false, false),
						new ArchiveSetting<ItemType>(true, true, false, false),
						new CacheSetting<ItemType>(true, false, false, false),
						new LogSetting<ItemType>(true, false, false, false),
						new RefreshCommand<ItemType>(true, true, false, false),
						new HelpCommand<ItemType>(true, true, false, false)});
				// Appends the fifteen extra columns, ArchiveColumnLayout and BackupColumnLayout
				// among them, only while IsInitialized is true.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
						new SettingsCommand<ItemType>(false, false, false, true),
						new FolderDefaults<ItemType>(false, false, false, true),
						new ArchiveDefaults<ItemType>(true, false, false, true),
						new ExitCommand<ItemType>(true, true, true, false),
						new LegacyDefaults<ItemType>(true, false, false, false),
						new ReadOnlyDefaults<ItemType>(true, true, false, true),
						new CopyCommand<ItemType>(false, false, true, false),
						new AdvancedLayout<ItemType>(false, false, true, false),
						new CompactLayout<ItemType>(false, false, false, false),
						new ReportLayout<ItemType>(true, true, true, false),
						new PrintLayout<ItemType>(true, true, true, false),
						new ArchiveColumnLayout<ItemType>(true, true, false, false),
						new BackupColumnLayout<ItemType>(true, true, false, false),
						new CutCommand<ItemType>(true, true, false, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
						new CloneableColumn<ItemType>(false, false, false)});
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
					{
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							if (sourceColumn is GroupMarker)
							{
								columns.Add(sourceColumn);
								break;
							}
						}
					}
				}
				// The array stored in Items follows the list order: base columns, the conditional
				// block, CloneableColumn, then the optional marker.
				Items = columns.ToArray();
			}
		}

		/// <remarks/>
		public class TransferColumnLayout<ItemType>: FileListView10.TemporaryFlagColumn<ItemType>
		{
			
			/// <remarks/>
			public TransferColumnLayout()
			{
			}

			/// <remarks/>
			public TransferColumnLayout(bool visible, bool sortable, bool extended): 
					base(visible, sortable, extended)
			{
			}

			/// <remarks/>
			public TransferColumnLayout(bool visible, bool sortable, bool editable, bool extended): 
					base(visible, sortable, editable, extended)
			{
			}

			/// <remarks/>
			public override AppendResult CreateInstance()
			{
				// New TransferColumnLayout from the parameterless constructor; nothing from this
				// instance is copied.
				return new TransferColumnLayout<ItemType>();
			}

			/// <remarks/>
			protected override void BuildColumns()
			{
				// Fill in columns:
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
						new EmptyQuery<ItemType>(false, false, false, false),
						new OpenCommand<ItemType>(true, false, false, false),
						new SaveCommand<ItemType>(true, false, false, false),
						new ExportCommand<ItemType>(true, false, false, false),
						new ArchiveSetting<ItemType>(true, true, false, false),
						new CacheSetting<ItemType>(true, false, false, false),
						new LogSetting<ItemType>(true, false, false, false),
						new RefreshCommand<ItemType>(true, true, false, false),
						new HelpCommand<ItemType>(true, true, false, false)});
				// Same conditional block as the other layouts; this one derives from
				// TemporaryFlagColumn.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
						new SettingsCommand<ItemType>(false, false, false, true),
						new FolderDefaults<ItemType>(false, false, false, true),
						new ArchiveDefaults<ItemType>(true, false, false, true),
						new ExitCommand<ItemType>(true, true, true, false),
						new LegacyDefaults<ItemType>(true, false, false, false),
						new ReadOnlyDefaults<ItemType>(true, true, false, true),
						new CopyCommand<ItemType>(false, false, true, false),
						new AdvancedLayout<ItemType>(false, false, true, false),
						new CompactLayout<ItemType>(false, false, false, false),
						new ReportLayout<ItemType>(true, true, true, false),
						new PrintLayout<ItemType>(true, true, true, false),
						new ArchiveColumnLayout<ItemType>(true, true, false, false),
						new BackupColumnLayout<ItemType>(true, true, false, false),
						new CutCommand<ItemType>(true, true, false, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
						new CloneableColumn<ItemType>(false, false, false)});
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
					{
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							if (sourceColumn is GroupMarker)
							{
								columns.Add(sourceColumn);
								break;
							}
						}
					}
				}
				// Items is replaced as a whole each time BuildColumns runs rather than appended
				// to.
				Items = columns.ToArray();
			}
		}

		/// <remarks/>
		public class ArchiveColumnLayout<ItemType>: FileListView10.DateSortRule<ItemType>
		{
			
			/// <remarks/>
			public ArchiveColumnLayout()
			{
			}

			/// <remarks/>
			public ArchiveColumnLayout(bool visible, bool sortable, bool extended): 
					base(visible, sortable, extended)
			{
			}

			/// <remarks/>
			public ArchiveColumnLayout(bool visible, bool sortable, bool editable, bool extended): 
					base(visible, sortable, editable, extended)
			{
			}

			/// <remarks/>
			public override AppendResult CreateInstance()
			{
				// New ArchiveColumnLayout from the parameterless constructor, with none of this
				// instance's constructor flags.
				return new ArchiveColumnLayout<ItemType>();
			}

			/// <remarks/>
			protected override void BuildColumns()
			{
				// Fill in columns:
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
						new EmptyQuery<ItemType>(false, false, false, false),
						new OpenCommand<ItemType>(true, false, false, false),
						new SaveCommand<ItemType>(true, false, false, false),
						new ExportCommand<ItemType>(true, false, false, false),
						new ArchiveSetting<ItemType>(true, true, false, false),
						new CacheSetting<ItemType>(true, false, false, false),
						new LogSetting<ItemType>(true, false, false, false),
						new RefreshCommand<ItemType>(true, true, false, false),
						new HelpCommand<ItemType>(true, true, false, false)});
				if (FileSystemSyncView.IsInitialized)
				{
					// This block has fourteen entries: it lists BackupColumnLayout but not
					// ArchiveColumnLayout, so this layout never contains an entry of its own type.
					columns.AddRange(new AppendResult[]{
						new SettingsCommand<ItemType>(false, false, false, true),
						new FolderDefaults<ItemType>(false, false, false, true),
						new ArchiveDefaults<ItemType>(true, false, false, true),
						new ExitCommand<ItemType>(true, true, true, false),
						new LegacyDefaults<ItemType>(true, false, false, false),
						new ReadOnlyDefaults<ItemType>(true, true, false, true),
						new CopyCommand<ItemType>(false, false, true, false),
						new AdvancedLayout<ItemType>(false, false, true, false),
						new CompactLayout<ItemType>(false, false, false, false),
						new ReportLayout<ItemType>(true, true, true, false),
						new PrintLayout<ItemType>(true, true, true, false),
						new BackupColumnLayout<ItemType>(true, true, false, false),
						new CutCommand<ItemType>(true, true, false, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, true)});
				}
				// With fourteen extra columns, CloneableColumn lands at index 23 (9 + 14) here
				// instead of 24.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
						new CloneableColumn<ItemType>(false, false, false)});
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
					{
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							if (sourceColumn is GroupMarker)
							{
								columns.Add(sourceColumn);
								break;
							}
						}
					}
				}
				// Item counts for this layout are 9, 23 or 24 from the flag checks, plus one for a
				// marker, so 25 at most.
				Items = columns.ToArray();
			}
		}

		/// <remarks/>
		public class BackupColumnLayout<ItemType>: FileListView10.CompressedFilter<ItemType>
		{
			
			/// <remarks/>
			public BackupColumnLayout()
			{
			}

			/// <remarks/>
			public BackupColumnLayout(bool visible, bool sortable, bool extended): 
					base(visible, sortable, extended)
			{
			}

			/// <remarks/>
			public BackupColumnLayout(bool visible, bool sortable, bool editable, bool extended): 
					base(visible, sortable, editable, extended)
			{
			}

			/// <remarks/>
			public override AppendResult CreateNew()
			{
				// This layout overrides CreateNew rather than CreateInstance; it still returns a
				// parameterless-constructed instance of its own type.
				return new BackupColumnLayout<ItemType>();
			}

			/// <remarks/>
			protected override void BuildColumns()
			{
				// Fill in columns:
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
						new EmptyQuery<ItemType>(false, false, false, false),
						new OpenCommand<ItemType>(true, false, false, false),
						new SaveCommand<ItemType>(true, false, false, false),
						new ExportCommand<ItemType>(true, false, false, false),
						new ArchiveSetting<ItemType>(true, true, false, false),
						new CacheSetting<ItemType>(true, false, false, false),
						new LogSetting<ItemType>(true, false, false, false),
						new RefreshCommand<ItemType>(true, true, false, false),
						new HelpCommand<ItemType>(true, true, false, false)});
				if (FileSystemSyncView.IsInitialized)
				{
					// Fourteen entries again: ArchiveColumnLayout is kept and BackupColumnLayout
					// is left out, so the layout holds no entry of its own type.
					columns.AddRange(new AppendResult[]{
						new SettingsCommand<ItemType>(false, false, false, true),
						new FolderDefaults<ItemType>(false, false, false, true),
						new ArchiveDefaults<ItemType>(true, false, false, true),
						new ExitCommand<ItemType>(true, true, true, false),
						new LegacyDefaults<ItemType>(true, false, false, false),
						new ReadOnlyDefaults<ItemType>(true, true, false, true),
						new CopyCommand<ItemType>(false, false, true, false),
						new AdvancedLayout<ItemType>(false, false, true, false),
						new CompactLayout<ItemType>(false, false, false, false),
						new ReportLayout<ItemType>(true, true, true, false),
						new PrintLayout<ItemType>(true, true, true, false),
						new ArchiveColumnLayout<ItemType>(true, true, false, false),
						new CutCommand<ItemType>(true, true, false, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
						new CloneableColumn<ItemType>(false, false, false)});
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
					{
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							if (sourceColumn is GroupMarker)
							{
								columns.Add(sourceColumn);
								break;
							}
						}
					}
				}
				// As in ArchiveColumnLayout, the largest result is 9 + 14 + 1 + 1 = 25 items.
				Items = columns.ToArray();
			}
		}

		/// <remarks/>
		public partial class CutCommand<ItemType>: FileListView10.ChecksumSort<ItemType>
		{
			
			/// <remarks/>
			public CutCommand()
			{
			}

			/// <remarks/>
			public CutCommand(bool visible, bool sortable, bool extended): 
					base(visible, sortable, extended)
			{
			}

			/// <remarks/>
			public CutCommand(bool visible, bool sortable, bool editable, bool extended): 
					base(visible, sortable, editable, extended)
			{
			}

			/// <remarks/>
			public override AppendResult CreateNew()
			{
				// Returns a parameterless-constructed CutCommand through CreateNew; CutCommand
				// itself adds no column-building override of its own.
				return new CutCommand<ItemType>();
			}
		}
	}
}
