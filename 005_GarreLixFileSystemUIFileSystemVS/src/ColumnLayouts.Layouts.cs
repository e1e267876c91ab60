/*
 * Builds the item lists for a set of generic list-view layouts nested in ColumnLayouts, each
 * deriving from a different FileListView10 base. Every layout except BasicLayout overrides one
 * build step (InitializeChain, BuildFilters or BuildColumns). That step assembles nine fixed
 * entries, and while FileSystemSyncView.IsInitialized is true it adds a larger optional block and
 * a CloneableColumn. It may then clear DisableDefaultSort on each entry and append the first
 * GroupMarker from ColumnSource, and it publishes the result through Items. Each layout leaves its
 * own type out of its optional block, so the layouts name one another, and Clone always builds a
 * fresh instance through the parameterless constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ColumnLayouts : DependencyObject, IPagedDocument
    {
        public partial class AdvancedLayout<ItemType>
            : FileListView10.CreatedSort<ItemType>
        {
            /// <summary>
            /// Assembles Items for this layout. The nine fixed entries are always present, and both
            /// IsInitialized checks passing gives 9 + 14 + 1 = 24 entries. An appended GroupMarker
            /// adds one more, so the final array holds 9 or 10 entries when not initialized and 24
            /// or 25 when initialized.
            /// </summary>
            protected override void InitializeChain()
            {
                // The list starts from a fixed array so the later AddRange and Add calls can
                // extend it, and the order written here is the order the entries keep in Items.
                // Every entry built in this method is a new instance created on each call.
                var items = new List<AppendResult>(new AppendResult[]{
                    #region Items
                    new EmptyQuery<ItemType>(false,false,false,false),
                    new OpenCommand<ItemType>(true,false,false,false),
                    new SaveCommand<ItemType>(true,false,false,false),
                    new ExportCommand<ItemType>(true,false,false,false),
                    new ArchiveSetting<ItemType>(true,true,false,false),
                    new CacheSetting<ItemType>(true,false,false,false),
                    new LogSetting<ItemType>(true,false,false,false),
                    new RefreshCommand<ItemType>(true,true,false,false),
                    new HelpCommand<ItemType>(true,true,false,false),
                    #endregion
                });
                // The optional block depends on the static FileSystemSyncView.IsInitialized value
                // read at the moment this method runs. An Items array that was already built is
                // not revisited when that value changes later.
                if (FileSystemSyncView.IsInitialized)
                {
                    #region Additional items
                    // Fourteen entries. AdvancedLayout is absent from its own list, while
                    // CompactLayout, ReportLayout and PrintLayout are present.
                    // CompactLayout(false,false,false,false) goes through that class's four-flag
                    // constructor with hasParentRoute, dependency, externalLaunch and
                    // isDebugVersion all false.
                    items.AddRange(new AppendResult[]{
                        new SettingsCommand<ItemType>(false,false,false,true),
                        new FolderDefaults<ItemType>(false,false,false,true),
                        new ArchiveDefaults<ItemType>(true,false,false,true),
                        new ExitCommand<ItemType>(true,true,true,false),
                        new LegacyDefaults<ItemType>(true,false,false,false),
                        new ReadOnlyDefaults<ItemType>(true,true,false,true),
                        new CopyCommand<ItemType>(false,false,true,false),
                        new CompactLayout<ItemType>(false,false,false,false),
                        new ReportLayout<ItemType>(true,true,true,false),
                        new PrintLayout<ItemType>(true,true,true,false),
                        new ArchiveColumnLayout<ItemType>(true,true,false,false),
                        new BackupColumnLayout<ItemType>(true,true,false,false),
                        new CutCommand<ItemType>(true,true,false,false),
                        new ExtendedColumnLayout<ItemType>(true,true,false,true),
                    });
                    #endregion
                }
                #region Column items
                // The flag is read again in a separate check, so CloneableColumn always follows
                // the optional block and becomes entry 24 when both checks pass.
                if (FileSystemSyncView.IsInitialized)
                {
                    // CloneableColumn is the only entry in this method built with three flags
                    // rather than four.
                    items.AddRange(new AppendResult[]{
                    new CloneableColumn<ItemType>(false,false,false)
                    });
                }
                #endregion
                // This is the layout's own DisableDefaultSort. When it is true, the entries keep
                // the DisableDefaultSort values their constructors left them with, and no
                // GroupMarker is looked up.
                if (!DisableDefaultSort)
                {
                    // The reset runs before the GroupMarker is appended, so the marker taken from
                    // ColumnSource keeps its own DisableDefaultSort value.
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    // A null ColumnSource skips the scan entirely, and the list stays at 9 or 24
                    // entries.
                    if (ColumnSource != null)
                        foreach (AppendResult column in ColumnSource.Columns)
                            if (column is GroupMarker)
                            {
                                // Only the first GroupMarker found in ColumnSource.Columns order
                                // is taken. It lands at the very end, after CloneableColumn when
                                // that entry is present.
                                items.Add(column);
                                // Stopping at the first match means at most one GroupMarker is
                                // appended, even if the source holds several. With none, the loop
                                // ends without adding anything.
                                break;
                            }
                }


                // ToArray takes a snapshot and the local list goes out of scope. Later changes to
                // ColumnSource or to the static flag reach Items only when the build step runs
                // again.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Layout on the AccessedSort base. Its BuildFilters matches AdvancedLayout's
        /// InitializeChain except that the optional block names AdvancedLayout where that one names
        /// CompactLayout.
        /// </summary>
        public class CompactLayout<ItemType>
            : FileListView10.AccessedSort<ItemType>
        {
            /// <summary>
            /// Leaves all flags to AccessedSort's parameterless constructor. Clone builds its
            /// result through this constructor.
            /// </summary>
            public CompactLayout() { }
            /// <summary>
            /// Passes three flags unchanged to AccessedSort. No externalLaunch value is given, so
            /// the matching base overload decides how that flag is set.
            /// </summary>
            public CompactLayout(
                    bool hasParentRoute,
                    bool dependency,
                    bool isDebugVersion
                )
                : base(hasParentRoute, dependency, isDebugVersion) { }
            /// <summary>
            /// Four-flag form used by the other layouts' lists. For example,
            /// CompactLayout(false,false,false,false) passes false for hasParentRoute, dependency,
            /// externalLaunch and isDebugVersion.
            /// </summary>
            public CompactLayout(
                    bool hasParentRoute,
                    bool dependency,
                    bool externalLaunch,
                    bool isDebugVersion
                )
                : base(hasParentRoute, dependency, externalLaunch, isDebugVersion) { }
            /// <summary>
            /// Reads nothing from this instance: any flags given to the other constructors and any
            /// Items already built are not carried into the returned object.
            /// </summary>
            public override AppendResult Clone()
            {
                return new CompactLayout<ItemType>();
            }
            /// <summary>
            /// Follows the same order of steps as AdvancedLayout's InitializeChain: fixed entries,
            /// optional block, CloneableColumn, then the DisableDefaultSort and GroupMarker step.
            /// Items ends with 9, 10, 24 or 25 entries.
            /// </summary>
            protected override void BuildFilters()
            {
                var items = new List<AppendResult>(new AppendResult[]{
                    #region Items
                    new EmptyQuery<ItemType>(false,false,false,false),
                    new OpenCommand<ItemType>(true,false,false,false),
                    new SaveCommand<ItemType>(true,false,false,false),
                    new ExportCommand<ItemType>(true,false,false,false),
                    new ArchiveSetting<ItemType>(true,true,false,false),
                    new CacheSetting<ItemType>(true,false,false,false),
                    new LogSetting<ItemType>(true,false,false,false),
                    new RefreshCommand<ItemType>(true,true,false,false),
                    new HelpCommand<ItemType>(true,true,false,false),
                    #endregion
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    #region Additional items
                    // Fourteen entries. CompactLayout is left out and
                    // AdvancedLayout(false,false,true,false) takes its eighth slot.
                    items.AddRange(new AppendResult[]{
                        new SettingsCommand<ItemType>(false,false,false,true),
                        new FolderDefaults<ItemType>(false,false,false,true),
                        new ArchiveDefaults<ItemType>(true,false,false,true),
                        new ExitCommand<ItemType>(true,true,true,false),
                        new LegacyDefaults<ItemType>(true,false,false,false),
                        new ReadOnlyDefaults<ItemType>(true,true,false,true),
                        new CopyCommand<ItemType>(false,false,true,false),
                        new AdvancedLayout<ItemType>(false,false,true,false),
                        new ReportLayout<ItemType>(true,true,true,false),
                        new PrintLayout<ItemType>(true,true,true,false),
                        new ArchiveColumnLayout<ItemType>(true,true,false,false),
                        new BackupColumnLayout<ItemType>(true,true,false,false),
                        new CutCommand<ItemType>(true,true,false,false),
                        new ExtendedColumnLayout<ItemType>(true,true,false,true),
                    });
                    #endregion
                }
                #region Column items
                // A second, separate read of the flag; when both reads are true, CloneableColumn
                // becomes entry 24.
                if (FileSystemSyncView.IsInitialized)
                {
                    items.AddRange(new AppendResult[]{
                    new CloneableColumn<ItemType>(false,false,false)
                    });
                }
                #endregion
                if (!DisableDefaultSort)
                {
                    // Every entry built above, CloneableColumn included, ends with
                    // DisableDefaultSort false. The GroupMarker added below is not touched.
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    if (ColumnSource != null)
                        foreach (AppendResult column in ColumnSource.Columns)
                            if (column is GroupMarker)
                            {
                                items.Add(column);
                                // Ends the scan after the first GroupMarker, so a source with
                                // three markers still adds exactly one.
                                break;
                            }
                }


                // Publishes a new array on each call, replacing whatever Items held before.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Layout on the ArchiveFilter base. ExtendedLayout never appears in any list, so its own
        /// optional block can include all four of AdvancedLayout, CompactLayout, ReportLayout and
        /// PrintLayout.
        /// </summary>
        public class ExtendedLayout<ItemType>
            : FileListView10.ArchiveFilter<ItemType>
        {
            /// <summary>
            /// Parameterless form that Clone builds on.
            /// </summary>
            public ExtendedLayout() { }
            public ExtendedLayout(
                    bool hasParentRoute,
                    bool dependency,
                    bool isDebugVersion
                )
                : base(hasParentRoute, dependency, isDebugVersion) { }
            /// <summary>
            /// Four-flag form forwarding every value to ArchiveFilter in the same order.
            /// </summary>
            public ExtendedLayout(
                    bool hasParentRoute,
                    bool dependency,
                    bool externalLaunch,
                    bool isDebugVersion
                )
                : base(hasParentRoute, dependency, externalLaunch, isDebugVersion) { }
            public override AppendResult Clone()
            {
                // The copy starts from the parameterless constructor and does not copy this
                // instance's flags or Items.
                return new ExtendedLayout<ItemType>();
            }
            /// <summary>
            /// With both IsInitialized checks true, the list holds 9 + 15 + 1 = 25 entries, or 26
            /// once a GroupMarker is appended. Otherwise it holds 9 or 10.
            /// </summary>
            protected override void BuildFilters()
            {
                var items = new List<AppendResult>(new AppendResult[]{
                    #region Items
                    new EmptyQuery<ItemType>(false,false,false,false),
                    new OpenCommand<ItemType>(true,false,false,false),
                    new SaveCommand<ItemType>(true,false,false,false),
                    new ExportCommand<ItemType>(true,false,false,false),
                    new ArchiveSetting<ItemType>(true,true,false,false),
                    new CacheSetting<ItemType>(true,false,false,false),
                    new LogSetting<ItemType>(true,false,false,false),
                    new RefreshCommand<ItemType>(true,true,false,false),
                    new HelpCommand<ItemType>(true,true,false,false),
                    #endregion
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    #region Additional items
                    // Fifteen entries, one more than in the Advanced, Compact, Report and Print
                    // lists, because no layout here has to be left out.
                    items.AddRange(new AppendResult[]{
                        new SettingsCommand<ItemType>(false,false,false,true),
                        new FolderDefaults<ItemType>(false,false,false,true),
                        new ArchiveDefaults<ItemType>(true,false,false,true),
                        new ExitCommand<ItemType>(true,true,true,false),
                        new LegacyDefaults<ItemType>(true,false,false,false),
                        new ReadOnlyDefaults<ItemType>(true,true,false,true),
                        new CopyCommand<ItemType>(false,false,true,false),
                        new AdvancedLayout<ItemType>(false,false,true,false),
                        new CompactLayout<ItemType>(false,false,false,false),
                        new ReportLayout<ItemType>(true,true,true,false),
                        new PrintLayout<ItemType>(true,true,true,false),
                        new ArchiveColumnLayout<ItemType>(true,true,false,false),
                        new BackupColumnLayout<ItemType>(true,true,false,false),
                        new CutCommand<ItemType>(true,true,false,false),
                        new ExtendedColumnLayout<ItemType>(true,true,false,true),
                    });
                    #endregion
                }
                #region Column items
                // CloneableColumn becomes entry 25 here because the optional block is one entry
                // longer.
                if (FileSystemSyncView.IsInitialized)
                {
                    items.AddRange(new AppendResult[]{
                    new CloneableColumn<ItemType>(false,false,false)
                    });
                }
                #endregion
                // Skipped entirely when DisableDefaultSort is true, which leaves the list at 9 or
                // 25 entries.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    // The scan runs only for a non-null ColumnSource, and it looks only at entries
                    // whose runtime type is GroupMarker.
                    if (ColumnSource != null)
                        foreach (AppendResult column in ColumnSource.Columns)
                            if (column is GroupMarker)
                            {
                                items.Add(column);
                                break;
                            }
                }
                // Items is replaced wholesale. The optional entries are missing from it if the
                // flag was false during this call.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Layout on the AttributeSort base, built through BuildFilters. Its optional block leaves
        /// out ReportLayout itself and keeps AdvancedLayout, CompactLayout and PrintLayout.
        /// </summary>
        public class ReportLayout<ItemType>
            : FileListView10.AttributeSort<ItemType>
        {
            /// <summary>
            /// Parameterless form used by Clone.
            /// </summary>
            public ReportLayout() { }
            public ReportLayout(
                    bool hasParentRoute,
                    bool dependency,
                    bool isDebugVersion
                )
                : base(hasParentRoute, dependency, isDebugVersion) { }
            /// <summary>
            /// Four-flag form. The ReportLayout(true,true,true,false) entries in the other lists
            /// arrive here with hasParentRoute, dependency and externalLaunch true and
            /// isDebugVersion false.
            /// </summary>
            public ReportLayout(
                    bool hasParentRoute,
                    bool dependency,
                    bool externalLaunch,
                    bool isDebugVersion
                )
                : base(hasParentRoute, dependency, externalLaunch, isDebugVersion) { }
            public override AppendResult Clone()
            {
                // Returns a new ReportLayout without copying flags or the built Items.
                return new ReportLayout<ItemType>();
            }
            /// <summary>
            /// Yields 9, 10, 24 or 25 entries, the same counts as AdvancedLayout and CompactLayout,
            /// since its optional block also leaves one layout out.
            /// </summary>
            protected override void BuildFilters()
            {
                var items = new List<AppendResult>(new AppendResult[]{
                    #region Items
                    new EmptyQuery<ItemType>(false,false,false,false),
                    new OpenCommand<ItemType>(true,false,false,false),
                    new SaveCommand<ItemType>(true,false,false,false),
                    new ExportCommand<ItemType>(true,false,false,false),
                    new ArchiveSetting<ItemType>(true,true,false,false),
                    new CacheSetting<ItemType>(true,false,false,false),
                    new LogSetting<ItemType>(true,false,false,false),
                    new RefreshCommand<ItemType>(true,true,false,false),
                    new HelpCommand<ItemType>(true,true,false,false),
                    #endregion
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    #region Additional items
                    // Fourteen entries. PrintLayout(true,true,true,false) sits between
                    // CompactLayout and ArchiveColumnLayout.
                    items.AddRange(new AppendResult[]{
                        new SettingsCommand<ItemType>(false,false,false,true),
                        new FolderDefaults<ItemType>(false,false,false,true),
                        new ArchiveDefaults<ItemType>(true,false,false,true),
                        new ExitCommand<ItemType>(true,true,true,false),
                        new LegacyDefaults<ItemType>(true,false,false,false),
                        new ReadOnlyDefaults<ItemType>(true,true,false,true),
                        new CopyCommand<ItemType>(false,false,true,false),
                        new AdvancedLayout<ItemType>(false,false,true,false),
                        new CompactLayout<ItemType>(false,false,false,false),
                        new PrintLayout<ItemType>(true,true,true,false),
                        new ArchiveColumnLayout<ItemType>(true,true,false,false),
                        new BackupColumnLayout<ItemType>(true,true,false,false),
                        new CutCommand<ItemType>(true,true,false,false),
                        new ExtendedColumnLayout<ItemType>(true,true,false,true),
                    });
                    #endregion
                }
                #region Column items
                // When both checks pass, CloneableColumn becomes entry 24.
                if (FileSystemSyncView.IsInitialized)
                {
                    items.AddRange(new AppendResult[]{
                    new CloneableColumn<ItemType>(false,false,false)
                    });
                }
                #endregion
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    if (ColumnSource != null)
                        foreach (AppendResult column in ColumnSource.Columns)
                            if (column is GroupMarker)
                            {
                                // The appended marker follows CloneableColumn and never had its
                                // DisableDefaultSort reset by the loop above.
                                items.Add(column);
                                break;
                            }
                }
                // Snapshot of the list as built in this call.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Layout on the DefaultColumnSet base, whose build step is BuildColumns. PreviewLayout
        /// does not appear in any list, so its optional block includes all four named layouts.
        /// </summary>
        public class PreviewLayout<ItemType>
            : FileListView10.DefaultColumnSet<ItemType>
        {
            /// <summary>
            /// Parameterless form; Clone depends on it.
            /// </summary>
            public PreviewLayout() { }
            public PreviewLayout(
                    bool hasParentRoute,
                    bool dependency,
                    bool isDebugVersion
                )
                : base(hasParentRoute, dependency, isDebugVersion) { }
            /// <summary>
            /// Four-flag form passing hasParentRoute, dependency, externalLaunch and isDebugVersion
            /// to DefaultColumnSet in that order.
            /// </summary>
            public PreviewLayout(
                    bool hasParentRoute,
                    bool dependency,
                    bool externalLaunch,
                    bool isDebugVersion
                )
                : base(hasParentRoute, dependency, externalLaunch, isDebugVersion) { }
            public override AppendResult Clone()
            {
                // Builds a fresh PreviewLayout from the parameterless constructor. Nothing is
                // copied from this instance.
                return new PreviewLayout<ItemType>();
            }
            /// <summary>
            /// With both checks true, the result is 25 entries, or 26 with a GroupMarker. Without
            /// the flag it is 9 or 10.
            /// </summary>
            protected override void BuildColumns()
            {
                var items = new List<AppendResult>(new AppendResult[]{
                    #region Items
                    new EmptyQuery<ItemType>(false,false,false,false),
                    new OpenCommand<ItemType>(true,false,false,false),
                    new SaveCommand<ItemType>(true,false,false,false),
                    new ExportCommand<ItemType>(true,false,false,false),
                    new ArchiveSetting<ItemType>(true,true,false,false),
                    new CacheSetting<ItemType>(true,false,false,false),
                    new LogSetting<ItemType>(true,false,false,false),
                    new RefreshCommand<ItemType>(true,true,false,false),
                    new HelpCommand<ItemType>(true,true,false,false),
                    #endregion
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    #region Additional items
                    // Fifteen entries, identical in order to ExtendedLayout's block.
                    items.AddRange(new AppendResult[]{
                        new SettingsCommand<ItemType>(false,false,false,true),
                        new FolderDefaults<ItemType>(false,false,false,true),
                        new ArchiveDefaults<ItemType>(true,false,false,true),
                        new ExitCommand<ItemType>(true,true,true,false),
                        new LegacyDefaults<ItemType>(true,false,false,false),
                        new ReadOnlyDefaults<ItemType>(true,true,false,true),
                        new CopyCommand<ItemType>(false,false,true,false),
                        new AdvancedLayout<ItemType>(false,false,true,false),
                        new CompactLayout<ItemType>(false,false,false,false),
                        new ReportLayout<ItemType>(true,true,true,false),
                        new PrintLayout<ItemType>(true,true,true,false),
                        new ArchiveColumnLayout<ItemType>(true,true,false,false),
                        new BackupColumnLayout<ItemType>(true,true,false,false),
                        new CutCommand<ItemType>(true,true,false,false),
                        new ExtendedColumnLayout<ItemType>(true,true,false,true),
                    });
                    #endregion
                }
                #region Column items
                if (FileSystemSyncView.IsInitialized)
                {
                    // CloneableColumn is entry 25 when both checks pass.
                    items.AddRange(new AppendResult[]{
                    new CloneableColumn<ItemType>(false,false,false)
                    });
                }
                #endregion
                if (!DisableDefaultSort)
                {
                    // Clears DisableDefaultSort on all 9 or 25 entries built so far.
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    if (ColumnSource != null)
                        foreach (AppendResult column in ColumnSource.Columns)
                            if (column is GroupMarker)
                            {
                                items.Add(column);
                                break;
                            }
                }
                // Publishes the array that the base class exposes as Items.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Layout on the EncryptedSort base, built through BuildColumns. Its optional block leaves
        /// out PrintLayout itself.
        /// </summary>
        public class PrintLayout<ItemType>
            : FileListView10.EncryptedSort<ItemType>
        {
            /// <summary>
            /// Parameterless form used by Clone.
            /// </summary>
            public PrintLayout() { }
            public PrintLayout(
                    bool hasParentRoute,
                    bool dependency,
                    bool isDebugVersion
                )
                : base(hasParentRoute, dependency, isDebugVersion) { }
            /// <summary>
            /// Four-flag form. The PrintLayout(true,true,true,false) entries in the other lists
            /// arrive here with the first three flags true and isDebugVersion false.
            /// </summary>
            public PrintLayout(
                    bool hasParentRoute,
                    bool dependency,
                    bool externalLaunch,
                    bool isDebugVersion
                )
                : base(hasParentRoute, dependency, externalLaunch, isDebugVersion) { }
            public override AppendResult Clone()
            {
                // Returns a new PrintLayout without carrying over this instance's flags.
                return new PrintLayout<ItemType>();
            }
            /// <summary>
            /// Yields 9, 10, 24 or 25 entries, matching the layouts whose optional block is
            /// fourteen long.
            /// </summary>
            protected override void BuildColumns()
            {
                var items = new List<AppendResult>(new AppendResult[]{
                    #region Items
                    new EmptyQuery<ItemType>(false,false,false,false),
                    new OpenCommand<ItemType>(true,false,false,false),
                    new SaveCommand<ItemType>(true,false,false,false),
                    new ExportCommand<ItemType>(true,false,false,false),
                    new ArchiveSetting<ItemType>(true,true,false,false),
                    new CacheSetting<ItemType>(true,false,false,false),
                    new LogSetting<ItemType>(true,false,false,false),
                    new RefreshCommand<ItemType>(true,true,false,false),
                    new HelpCommand<ItemType>(true,true,false,false),
                    #endregion
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    #region Additional items
                    // Fourteen entries. ReportLayout is now the last layout before
                    // ArchiveColumnLayout.
                    items.AddRange(new AppendResult[]{
                        new SettingsCommand<ItemType>(false,false,false,true),
                        new FolderDefaults<ItemType>(false,false,false,true),
                        new ArchiveDefaults<ItemType>(true,false,false,true),
                        new ExitCommand<ItemType>(true,true,true,false),
                        new LegacyDefaults<ItemType>(true,false,false,false),
                        new ReadOnlyDefaults<ItemType>(true,true,false,true),
                        new CopyCommand<ItemType>(false,false,true,false),
                        new AdvancedLayout<ItemType>(false,false,true,false),
                        new CompactLayout<ItemType>(false,false,false,false),
                        new ReportLayout<ItemType>(true,true,true,false),
                        new ArchiveColumnLayout<ItemType>(true,true,false,false),
                        new BackupColumnLayout<ItemType>(true,true,false,false),
                        new CutCommand<ItemType>(true,true,false,false),
                        new ExtendedColumnLayout<ItemType>(true,true,false,true),
                    });
                    #endregion
                }
                #region Column items
                // CloneableColumn is entry 24 when both checks pass.
                if (FileSystemSyncView.IsInitialized)
                {
                    items.AddRange(new AppendResult[]{
                    new CloneableColumn<ItemType>(false,false,false)
                    });
                }
                #endregion
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    if (ColumnSource != null)
                        foreach (AppendResult column in ColumnSource.Columns)
                            if (column is GroupMarker)
                            {
                                // Appended after CloneableColumn, as the final entry.
                                items.Add(column);
                                break;
                            }
                }
                // Any earlier Items array is replaced, not merged.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Layout on the HiddenSort base, built through BuildColumns. ArchiveLayout is a different
        /// type from ArchiveColumnLayout, which still appears in its optional block, so that block
        /// keeps all fifteen entries.
        /// </summary>
        public class ArchiveLayout<ItemType>
            : FileListView10.HiddenSort<ItemType>
        {
            /// <summary>
            /// Parameterless form used by Clone.
            /// </summary>
            public ArchiveLayout() { }
            public ArchiveLayout(
                    bool hasParentRoute,
                    bool dependency,
                    bool isDebugVersion
                )
                : base(hasParentRoute, dependency, isDebugVersion) { }
            /// <summary>
            /// Four-flag form forwarding every value to HiddenSort in the same order.
            /// </summary>
            public ArchiveLayout(
                    bool hasParentRoute,
                    bool dependency,
                    bool externalLaunch,
                    bool isDebugVersion
                )
                : base(hasParentRoute, dependency, externalLaunch, isDebugVersion) { }
            public override AppendResult Clone()
            {
                // A fresh ArchiveLayout; flags and Items from this instance are not copied.
                return new ArchiveLayout<ItemType>();
            }
            /// <summary>
            /// With both checks true there are 25 entries, or 26 with a GroupMarker. Otherwise
            /// there are 9 or 10.
            /// </summary>
            protected override void BuildColumns()
            {
                var items = new List<AppendResult>(new AppendResult[]{
                    #region Items
                    new EmptyQuery<ItemType>(false,false,false,false),
                    new OpenCommand<ItemType>(true,false,false,false),
                    new SaveCommand<ItemType>(true,false,false,false),
                    new ExportCommand<ItemType>(true,false,false,false),
                    new ArchiveSetting<ItemType>(true,true,false,false),
                    new CacheSetting<ItemType>(true,false,false,false),
                    new LogSetting<ItemType>(true,false,false,false),
                    new RefreshCommand<ItemType>(true,true,false,false),
                    new HelpCommand<ItemType>(true,true,false,false),
                    #endregion
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    #region Additional items
                    // Fifteen entries, including all four named layouts and
                    // ArchiveColumnLayout(true,true,false,false).
                    items.AddRange(new AppendResult[]{
                        new SettingsCommand<ItemType>(false,false,false,true),
                        new FolderDefaults<ItemType>(false,false,false,true),
                        new ArchiveDefaults<ItemType>(true,false,false,true),
                        new ExitCommand<ItemType>(true,true,true,false),
                        new LegacyDefaults<ItemType>(true,false,false,false),
                        new ReadOnlyDefaults<ItemType>(true,true,false,true),
                        new CopyCommand<ItemType>(false,false,true,false),
                        new AdvancedLayout<ItemType>(false,false,true,false),
                        new CompactLayout<ItemType>(false,false,false,false),
                        new ReportLayout<ItemType>(true,true,true,false),
                        new PrintLayout<ItemType>(true,true,true,false),
                        new ArchiveColumnLayout<ItemType>(true,true,false,false),
                        new BackupColumnLayout<ItemType>(true,true,false,false),
                        new CutCommand<ItemType>(true,true,false,false),
                        new ExtendedColumnLayout<ItemType>(true,true,false,true),
                    });
                    #endregion
                }
                #region Column items
                if (FileSystemSyncView.IsInitialized)
                {
                    items.AddRange(new AppendResult[]{
                    new CloneableColumn<ItemType>(false,false,false)
                    });
                }
                #endregion
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    // A null ColumnSource leaves the list at 9 or 25 entries.
                    if (ColumnSource != null)
                        foreach (AppendResult column in ColumnSource.Columns)
                            if (column is GroupMarker)
                            {
                                items.Add(column);
                                break;
                            }
                }
                // Publishes the snapshot; the local list is not kept.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Layout on the NormalSort base, built through BuildColumns. SecureLayout is not listed
        /// anywhere, so its optional block holds the same fifteen entries as ExtendedLayout,
        /// PreviewLayout and ArchiveLayout.
        /// </summary>
        public class SecureLayout<ItemType>
            : FileListView10.NormalSort<ItemType>
        {
            /// <summary>
            /// Parameterless form used by Clone.
            /// </summary>
            public SecureLayout() { }
            public SecureLayout(
                    bool hasParentRoute,
                    bool dependency,
                    bool isDebugVersion
                )
                : base(hasParentRoute, dependency, isDebugVersion) { }
            /// <summary>
            /// Four-flag form forwarding every value to NormalSort unchanged.
            /// </summary>
            public SecureLayout(
                    bool hasParentRoute,
                    bool dependency,
                    bool externalLaunch,
                    bool isDebugVersion
                )
                : base(hasParentRoute, dependency, externalLaunch, isDebugVersion) { }
            public override AppendResult Clone()
            {
                // Returns a new SecureLayout that starts from default state.
                return new SecureLayout<ItemType>();
            }
            /// <summary>
            /// Counts are 9 or 10 entries without the flag and 25 or 26 with it.
            /// </summary>
            protected override void BuildColumns()
            {
                var items = new List<AppendResult>(new AppendResult[]{
                    #region Items
                    new EmptyQuery<ItemType>(false,false,false,false),
                    new OpenCommand<ItemType>(true,false,false,false),
                    new SaveCommand<ItemType>(true,false,false,false),
                    new ExportCommand<ItemType>(true,false,false,false),
                    new ArchiveSetting<ItemType>(true,true,false,false),
                    new CacheSetting<ItemType>(true,false,false,false),
                    new LogSetting<ItemType>(true,false,false,false),
                    new RefreshCommand<ItemType>(true,true,false,false),
                    new HelpCommand<ItemType>(true,true,false,false),
                    #endregion
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    #region Additional items
                    // Fifteen entries in the same order as the ArchiveLayout block.
                    items.AddRange(new AppendResult[]{
                        new SettingsCommand<ItemType>(false,false,false,true),
                        new FolderDefaults<ItemType>(false,false,false,true),
                        new ArchiveDefaults<ItemType>(true,false,false,true),
                        new ExitCommand<ItemType>(true,true,true,false),
                        new LegacyDefaults<ItemType>(true,false,false,false),
                        new ReadOnlyDefaults<ItemType>(true,true,false,true),
                        new CopyCommand<ItemType>(false,false,true,false),
                        new AdvancedLayout<ItemType>(false,false,true,false),
                        new CompactLayout<ItemType>(false,false,false,false),
                        new ReportLayout<ItemType>(true,true,true,false),
                        new PrintLayout<ItemType>(true,true,true,false),
                        new ArchiveColumnLayout<ItemType>(true,true,false,false),
                        new BackupColumnLayout<ItemType>(true,true,false,false),
                        new CutCommand<ItemType>(true,true,false,false),
                        new ExtendedColumnLayout<ItemType>(true,true,false,true),
                    });
                    #endregion
                }
                #region Column items
                if (FileSystemSyncView.IsInitialized)
                {
                    items.AddRange(new AppendResult[]{
                    new CloneableColumn<ItemType>(false,false,false)
                    });
                }
                #endregion
                if (!DisableDefaultSort)
                {
                    // Sets false on each built entry before the marker scan, so the order of these
                    // two steps decides which entries are reset.
                    foreach (AppendResult item in items) item.DisableDefaultSort = false;
                    if (ColumnSource != null)
                        foreach (AppendResult column in ColumnSource.Columns)
                            if (column is GroupMarker)
                            {
                                items.Add(column);
                                break;
                            }
                }
                // The final array, at most 26 long here.
                Items = items.ToArray();
            }
        }

        public partial class BasicLayout<ItemType>
            : FileListView10.NotContentIndexedFilter<ItemType>
        {
            /// <summary>
            /// BasicLayout declares no build step override, so whatever item list it has comes from
            /// NotContentIndexedFilter. The parameterless constructor is the one Clone uses.
            /// </summary>
            public BasicLayout() { }
            /// <summary>
            /// Passes three flags to NotContentIndexedFilter and leaves externalLaunch to that
            /// overload.
            /// </summary>
            public BasicLayout(
                    bool hasParentRoute,
                    bool dependency,
                    bool isDebugVersion
                )
                : base(hasParentRoute, dependency, isDebugVersion) { }
            /// <summary>
            /// Four-flag form forwarding all values unchanged.
            /// </summary>
            public BasicLayout(
                    bool hasParentRoute,
                    bool dependency,
                    bool externalLaunch,
                    bool isDebugVersion
                )
                : base(hasParentRoute, dependency, externalLaunch, isDebugVersion) { }
            public override AppendResult Clone()
            {
                // Like the other layouts, the copy starts from defaults and does not copy flags
                // passed to the other constructors.
                return new BasicLayout<ItemType>();
            }
        }
    }
}
