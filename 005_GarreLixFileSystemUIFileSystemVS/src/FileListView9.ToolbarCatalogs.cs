/*
 * Fills the Items array of a family of nested generic list components. Ten of the nested classes
 * override one build hook of their FileListView10 base. Each of those builds lays out the same
 * sibling set in a fixed order: four FileId entries first, then a larger block of catalogs and
 * filters and a RootFilter, both added only while FileSystemSyncView.IsInitialized is true. Seven
 * of the ten leave their own type out of that block. When the component's DisableDefaultSort is
 * false, the build clears that flag on every entry it created and then appends the first
 * GroupMarker found in ColumnSource.Columns. An eleventh class, DefaultCommandSet, only adds
 * constructors, and every class has a copy hook that returns a new instance of its own type made
 * with the parameterless constructor.
 */
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Linq;
using System.Collections.Generic;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileListView9 : System.Windows.DependencyObject, IPagedDocument {
        
        public partial class CreateTimeFilter<ItemType> : FileListView10.ExtensionSort<ItemType> {
            
            /// <summary>
            /// Produces a new CreateTimeFilter over the same ItemType through the parameterless
            /// constructor. No argument is passed, so the call hands over neither this instance's
            /// Items nor any option flags.
            /// </summary>
            public override AppendResult CreateInstance() {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CreateTimeFilter<ItemType>();
            }
            
            /// <summary>
            /// Rebuilds Items in four stages: the fixed FileId head, the block guarded by
            /// FileSystemSyncView.IsInitialized, RootFilter under the same guard, then the
            /// GroupMarker tail. Traced count: with the flag true, DisableDefaultSort false and a
            /// GroupMarker in ColumnSource, the result is 4 + 14 + 1 + 1 = 20 entries. With the
            /// flag false and ColumnSource null, it is only the 4 head entries.
            /// </summary>
            protected override void BuildItemList() {
                // Entries are collected in a local list first, so this method assigns Items once,
                // at the end, rather than growing it step by step.
                System.Collections.Generic.List<AppendResult> items;
                // Shared by both loops below as the handle for the entry being processed.
                AppendResult item;

                // The four FileId entries are added unconditionally and always lead the array, so
                // Items holds at least these four even when the sync view is not initialised. Each
                // one passes its own fixed set of four flags to its constructor.
                items = new System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdSortColumn<ItemType>(false, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdEqualityFilter<ItemType>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdOrderFilter<ItemType>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdGroupFilter<ItemType>(true, true, false, false)});
                // Adds fourteen entries only while FileSystemSyncView.IsInitialized is true.
                // CreateTimeFilter itself is named nowhere in this list. The order written here is
                // the order the entries take in Items.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.NameFilter<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.SizeFilter<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtFilter<ItemType>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReadOnlyToolbarCatalog<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AdminToolbarCatalog<ItemType>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReportToolbarCatalog<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.GroupFilter<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.MinimalToolbarCatalog<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RangeFilter<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtendedCommandSet<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AuditColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CompactColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReverseFilter<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CountFilter<ItemType>(true, true, false, true)});
                }
                // The flag is read again in a separate block, so RootFilter, the only entry built
                // with three flags, lands after CountFilter whenever the flag is true.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RootFilter<ItemType>(false, false, false)});
                }
                // Only when this component's own DisableDefaultSort is false are the entries reset
                // and the GroupMarker tail looked up. When it is true, the entries keep what their
                // constructors set and nothing from ColumnSource is added.
                if ((DisableDefaultSort == false)) {
                    // Resets DisableDefaultSort on every entry built so far. Because this runs
                    // before the GroupMarker is appended, that appended column keeps whatever
                    // value it already had.
                    foreach (AppendResult entry in items) {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // With no ColumnSource the tail step is skipped, and Items ends with
                    // RootFilter or, if the sync view is not initialised, with FileIdGroupFilter.
                    if ((ColumnSource != null)) {
                        // Columns are walked in their stored order, so when several GroupMarker
                        // columns exist, the earliest one is the one picked.
                        foreach (AppendResult column in ColumnSource.Columns) {
                            item = column;
                            // Only the first GroupMarker is appended, and break ends the scan. Two
                            // markers in Columns still give one tail entry; none gives no tail at
                            // all.
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // ToArray copies the list into a new array of exactly the built length, and that
                // array replaces Items.
                Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// Catalog over SortChain whose InitializeSteps builds the shared sibling set. Its own type
        /// is not in the list and CreateTimeFilter is, so the guarded block has fifteen entries.
        /// </summary>
        public class CompactToolbarCatalog<TItem> : FileListView10.SortChain<TItem> {
            
            /// <summary>
            /// Parameterless constructor, the one CreateInstance uses to produce a fresh catalog.
            /// </summary>
            public CompactToolbarCatalog() {
            }

            /// <summary>
            /// Three-flag overload forwarded unchanged to the SortChain base. The builds in this
            /// file use a three-flag constructor only for RootFilter.
            /// </summary>
            public CompactToolbarCatalog(bool firstOption, bool secondOption, bool lastOption) 
                    : base(firstOption, secondOption, lastOption) {
            }

            /// <summary>
            /// Four-flag overload forwarded in the same order to the base. Every sibling entry
            /// other than RootFilter is created with four flags.
            /// </summary>
            public CompactToolbarCatalog(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) 
                    : base(firstOption, secondOption, thirdOption, lastOption) {
            }
            
            /// <summary>
            /// Returns a new CompactToolbarCatalog of the same TItem from the parameterless
            /// constructor. Like CreateTimeFilter, it overrides CreateInstance rather than Clone.
            /// </summary>
            public override AppendResult CreateInstance() {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CompactToolbarCatalog<TItem>();
            }
            
            /// <summary>
            /// With the sync view initialised, the guarded block adds 15 entries, so the full build
            /// is 4 + 15 + 1 = 20 entries before any GroupMarker and 21 with one.
            /// </summary>
            protected override void InitializeSteps() {
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;

                // The FileId head comes first here too. FileIdSortColumn is the only one of the
                // four built with all flags false.
                items = new System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdSortColumn<TItem>(false, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdEqualityFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdOrderFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdGroupFilter<TItem>(true, true, false, false)});
                // Guarded block: CreateTimeFilter sits fourth in it, right after ExtFilter, and
                // CompactToolbarCatalog never appears.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.NameFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.SizeFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtFilter<TItem>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CreateTimeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReadOnlyToolbarCatalog<TItem>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AdminToolbarCatalog<TItem>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReportToolbarCatalog<TItem>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.GroupFilter<TItem>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.MinimalToolbarCatalog<TItem>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RangeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtendedCommandSet<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AuditColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CompactColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReverseFilter<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CountFilter<TItem>(true, true, false, true)});
                }
                // RootFilter is appended after the guarded block under a second read of the same
                // flag.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RootFilter<TItem>(false, false, false)});
                }
                // This catalog's DisableDefaultSort gates both the reset loop and the GroupMarker
                // lookup; with it true, Items stops at RootFilter or at the FileId head.
                if ((DisableDefaultSort == false)) {
                    // Clears the flag on the head, block and RootFilter entries, but not on the
                    // GroupMarker added afterwards.
                    foreach (AppendResult entry in items) {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // A null ColumnSource leaves the array without a GroupMarker tail.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult column in ColumnSource.Columns) {
                            item = column;
                            // The first GroupMarker wins and the loop stops there, so at most one
                            // column is taken from ColumnSource.
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // The finished list becomes Items as a fresh array.
                Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// Catalog over ArchiveFilter2 whose InitializeSteps leaves ReadOnlyToolbarCatalog out of
        /// the guarded block, so that block has fourteen entries.
        /// </summary>
        public class ReadOnlyToolbarCatalog<TItem> : FileListView10.ArchiveFilter2<TItem> {
            
            /// <summary>
            /// Parameterless constructor, used by Clone.
            /// </summary>
            public ReadOnlyToolbarCatalog() {
            }

            /// <summary>
            /// Three-flag overload passed straight to ArchiveFilter2.
            /// </summary>
            public ReadOnlyToolbarCatalog(bool firstOption, bool secondOption, bool lastOption) 
                    : base(firstOption, secondOption, lastOption) {
            }

            /// <summary>
            /// Four-flag overload, the form in which sibling builds create this catalog, with the
            /// flags true, false, false, false.
            /// </summary>
            public ReadOnlyToolbarCatalog(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) 
                    : base(firstOption, secondOption, thirdOption, lastOption) {
            }
            
            /// <summary>
            /// Returns a new ReadOnlyToolbarCatalog of the same TItem without passing any state
            /// from this instance.
            /// </summary>
            public override AppendResult Clone() {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReadOnlyToolbarCatalog<TItem>();
            }
            
            /// <summary>
            /// Example: sync view initialised and DisableDefaultSort true gives 4 + 14 + 1 = 19
            /// entries, with no flag reset and no ColumnSource lookup.
            /// </summary>
            protected override void InitializeSteps() {
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;

                // The head is identical to the other builds: the four FileId entries in the same
                // order with the same flags.
                items = new System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdSortColumn<TItem>(false, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdEqualityFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdOrderFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdGroupFilter<TItem>(true, true, false, false)});
                // Guarded block without this type, so AdminToolbarCatalog follows CreateTimeFilter
                // directly.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.NameFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.SizeFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtFilter<TItem>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CreateTimeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AdminToolbarCatalog<TItem>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReportToolbarCatalog<TItem>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.GroupFilter<TItem>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.MinimalToolbarCatalog<TItem>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RangeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtendedCommandSet<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AuditColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CompactColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReverseFilter<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CountFilter<TItem>(true, true, false, true)});
                }
                // RootFilter again closes the guarded part of the array.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RootFilter<TItem>(false, false, false)});
                }
                // The reset and the tail lookup happen only when this catalog's DisableDefaultSort
                // is false.
                if ((DisableDefaultSort == false)) {
                    // Sets DisableDefaultSort to false on each built entry, whatever its
                    // constructor chose.
                    foreach (AppendResult entry in items) {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // No ColumnSource means no GroupMarker tail.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult column in ColumnSource.Columns) {
                            item = column;
                            // Appends only the first GroupMarker and then breaks out.
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced by an array copy of the list.
                Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// Catalog over CreateTimeSort whose InitializeSteps omits AdminToolbarCatalog from the
        /// guarded block, leaving fourteen entries.
        /// </summary>
        public class AdminToolbarCatalog<TItem> : FileListView10.CreateTimeSort<TItem> {
            
            /// <summary>
            /// Parameterless constructor that Clone relies on.
            /// </summary>
            public AdminToolbarCatalog() {
            }

            /// <summary>
            /// Three-flag overload forwarded to CreateTimeSort.
            /// </summary>
            public AdminToolbarCatalog(bool firstOption, bool secondOption, bool lastOption) 
                    : base(firstOption, secondOption, lastOption) {
            }

            /// <summary>
            /// Four-flag overload. Sibling builds create this catalog with true, true, false, true.
            /// </summary>
            public AdminToolbarCatalog(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) 
                    : base(firstOption, secondOption, thirdOption, lastOption) {
            }
            
            /// <summary>
            /// Returns a new AdminToolbarCatalog of the same TItem built with no arguments.
            /// </summary>
            public override AppendResult Clone() {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AdminToolbarCatalog<TItem>();
            }
            
            /// <summary>
            /// Example: sync view not initialised, DisableDefaultSort false and a GroupMarker
            /// somewhere in ColumnSource gives 4 + 1 = 5 entries, and only the four FileId entries
            /// have their flag reset.
            /// </summary>
            protected override void InitializeSteps() {
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;

                // The four FileId entries are built whatever the sync view state is.
                items = new System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdSortColumn<TItem>(false, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdEqualityFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdOrderFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdGroupFilter<TItem>(true, true, false, false)});
                // Guarded block without this type, so ReportToolbarCatalog follows
                // ReadOnlyToolbarCatalog directly.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.NameFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.SizeFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtFilter<TItem>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CreateTimeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReadOnlyToolbarCatalog<TItem>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReportToolbarCatalog<TItem>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.GroupFilter<TItem>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.MinimalToolbarCatalog<TItem>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RangeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtendedCommandSet<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AuditColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CompactColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReverseFilter<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CountFilter<TItem>(true, true, false, true)});
                }
                // The second check of the same flag adds RootFilter as the last guarded entry.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RootFilter<TItem>(false, false, false)});
                }
                // Gate for the reset and the GroupMarker tail.
                if ((DisableDefaultSort == false)) {
                    // Resets DisableDefaultSort on every entry created above.
                    foreach (AppendResult entry in items) {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // Without a ColumnSource the tail is skipped.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult column in ColumnSource.Columns) {
                            item = column;
                            // The first GroupMarker found is appended; the break leaves any later
                            // markers out.
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Publishes the built entries as a new Items array.
                Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// Catalog over IsDirectorySort whose InitializeChain lists all fifteen guarded entries,
        /// because its own type is not among them.
        /// </summary>
        public class ArchiveToolbarCatalog<TItem> : FileListView10.IsDirectorySort<TItem> {
            
            /// <summary>
            /// Parameterless constructor used by Clone.
            /// </summary>
            public ArchiveToolbarCatalog() {
            }

            /// <summary>
            /// Three-flag overload forwarded to IsDirectorySort.
            /// </summary>
            public ArchiveToolbarCatalog(bool firstOption, bool secondOption, bool lastOption) 
                    : base(firstOption, secondOption, lastOption) {
            }

            /// <summary>
            /// Four-flag overload forwarded to IsDirectorySort in the same order.
            /// </summary>
            public ArchiveToolbarCatalog(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) 
                    : base(firstOption, secondOption, thirdOption, lastOption) {
            }
            
            /// <summary>
            /// Returns a new ArchiveToolbarCatalog of the same TItem, carrying over nothing from
            /// this instance.
            /// </summary>
            public override AppendResult Clone() {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ArchiveToolbarCatalog<TItem>();
            }
            
            /// <summary>
            /// Traced count with the sync view initialised: 4 + 15 + 1 = 20 entries.
            /// DisableDefaultSort false plus a GroupMarker in ColumnSource makes 21.
            /// </summary>
            protected override void InitializeChain() {
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;

                // Head of four FileId entries, always present and always first.
                items = new System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdSortColumn<TItem>(false, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdEqualityFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdOrderFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdGroupFilter<TItem>(true, true, false, false)});
                // Guarded block in the full order, from NameFilter to CountFilter, with
                // CreateTimeFilter fourth.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.NameFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.SizeFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtFilter<TItem>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CreateTimeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReadOnlyToolbarCatalog<TItem>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AdminToolbarCatalog<TItem>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReportToolbarCatalog<TItem>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.GroupFilter<TItem>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.MinimalToolbarCatalog<TItem>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RangeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtendedCommandSet<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AuditColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CompactColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReverseFilter<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CountFilter<TItem>(true, true, false, true)});
                }
                // RootFilter comes after CountFilter when the flag is true.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RootFilter<TItem>(false, false, false)});
                }
                // The remaining steps run only when DisableDefaultSort on this catalog is false.
                if ((DisableDefaultSort == false)) {
                    // Clears the flag on each entry built so far.
                    foreach (AppendResult entry in items) {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // A null ColumnSource ends the build without a GroupMarker.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult column in ColumnSource.Columns) {
                            item = column;
                            // Stops at the first GroupMarker, so at most one is added.
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // The list is copied into a new array that becomes Items.
                Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// Catalog over FileExistsFilter whose InitializeChain omits ReportToolbarCatalog from the
        /// guarded block, leaving fourteen entries.
        /// </summary>
        public class ReportToolbarCatalog<TItem> : FileListView10.FileExistsFilter<TItem> {
            
            /// <summary>
            /// Parameterless constructor, the one Clone calls.
            /// </summary>
            public ReportToolbarCatalog() {
            }

            /// <summary>
            /// Three-flag overload passed to FileExistsFilter.
            /// </summary>
            public ReportToolbarCatalog(bool firstOption, bool secondOption, bool lastOption) 
                    : base(firstOption, secondOption, lastOption) {
            }

            /// <summary>
            /// Four-flag overload. Sibling builds create this catalog with false, false, true,
            /// false.
            /// </summary>
            public ReportToolbarCatalog(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) 
                    : base(firstOption, secondOption, thirdOption, lastOption) {
            }
            
            /// <summary>
            /// Returns a new ReportToolbarCatalog of the same TItem without copying state through
            /// the call.
            /// </summary>
            public override AppendResult Clone() {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReportToolbarCatalog<TItem>();
            }
            
            /// <summary>
            /// Example: sync view initialised, DisableDefaultSort false and ColumnSource null gives
            /// 4 + 14 + 1 = 19 entries, all with DisableDefaultSort reset to false.
            /// </summary>
            protected override void InitializeChain() {
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;

                // Same fixed FileId head as every other build here.
                items = new System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdSortColumn<TItem>(false, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdEqualityFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdOrderFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdGroupFilter<TItem>(true, true, false, false)});
                // Guarded block without this type, so GroupFilter follows AdminToolbarCatalog
                // directly.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.NameFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.SizeFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtFilter<TItem>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CreateTimeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReadOnlyToolbarCatalog<TItem>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AdminToolbarCatalog<TItem>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.GroupFilter<TItem>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.MinimalToolbarCatalog<TItem>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RangeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtendedCommandSet<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AuditColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CompactColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReverseFilter<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CountFilter<TItem>(true, true, false, true)});
                }
                // RootFilter under a second check of IsInitialized.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RootFilter<TItem>(false, false, false)});
                }
                // Gate for the reset loop and the ColumnSource scan.
                if ((DisableDefaultSort == false)) {
                    // Resets DisableDefaultSort on each built entry.
                    foreach (AppendResult entry in items) {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // Skips the tail step when ColumnSource is null.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult column in ColumnSource.Columns) {
                            item = column;
                            // Takes the first GroupMarker only, then breaks.
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items becomes a fresh array of the collected entries.
                Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// Catalog over CreatedSort whose InitializeChain omits GroupFilter from the guarded block,
        /// leaving fourteen entries.
        /// </summary>
        public class GroupFilter<TItem> : FileListView10.CreatedSort<TItem> {
            
            /// <summary>
            /// Parameterless constructor used by Clone.
            /// </summary>
            public GroupFilter() {
            }

            /// <summary>
            /// Three-flag overload forwarded to CreatedSort.
            /// </summary>
            public GroupFilter(bool firstOption, bool secondOption, bool lastOption) 
                    : base(firstOption, secondOption, lastOption) {
            }

            /// <summary>
            /// Four-flag overload. Sibling builds create GroupFilter with false, false, true,
            /// false.
            /// </summary>
            public GroupFilter(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) 
                    : base(firstOption, secondOption, thirdOption, lastOption) {
            }
            
            /// <summary>
            /// Returns a new GroupFilter of the same TItem through the parameterless constructor.
            /// </summary>
            public override AppendResult Clone() {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.GroupFilter<TItem>();
            }
            
            /// <summary>
            /// Traced count with the sync view not initialised and DisableDefaultSort true: only
            /// the four FileId entries, untouched by any reset.
            /// </summary>
            protected override void InitializeChain() {
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;

                // The FileId head is added before any flag is checked.
                items = new System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdSortColumn<TItem>(false, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdEqualityFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdOrderFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdGroupFilter<TItem>(true, true, false, false)});
                // Guarded block without this type, so MinimalToolbarCatalog follows
                // ReportToolbarCatalog directly.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.NameFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.SizeFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtFilter<TItem>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CreateTimeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReadOnlyToolbarCatalog<TItem>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AdminToolbarCatalog<TItem>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReportToolbarCatalog<TItem>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.MinimalToolbarCatalog<TItem>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RangeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtendedCommandSet<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AuditColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CompactColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReverseFilter<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CountFilter<TItem>(true, true, false, true)});
                }
                // Appends RootFilter after CountFilter on a second read of the flag.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RootFilter<TItem>(false, false, false)});
                }
                // Reset and tail lookup only when DisableDefaultSort is false here.
                if ((DisableDefaultSort == false)) {
                    // Sets DisableDefaultSort to false on every entry built so far.
                    foreach (AppendResult entry in items) {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // No ColumnSource, no GroupMarker tail.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult column in ColumnSource.Columns) {
                            item = column;
                            // Only the first GroupMarker column is appended.
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Replaces Items with an array copy of the list.
                Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// Catalog over AccessedSort whose BuildFilters omits MinimalToolbarCatalog from the
        /// guarded block, leaving fourteen entries.
        /// </summary>
        public class MinimalToolbarCatalog<TItem> : FileListView10.AccessedSort<TItem> {
            
            /// <summary>
            /// Parameterless constructor used by Clone.
            /// </summary>
            public MinimalToolbarCatalog() {
            }

            /// <summary>
            /// Three-flag overload forwarded to AccessedSort.
            /// </summary>
            public MinimalToolbarCatalog(bool firstOption, bool secondOption, bool lastOption) 
                    : base(firstOption, secondOption, lastOption) {
            }

            /// <summary>
            /// Four-flag overload. Sibling builds create this catalog with all four flags false.
            /// </summary>
            public MinimalToolbarCatalog(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) 
                    : base(firstOption, secondOption, thirdOption, lastOption) {
            }
            
            /// <summary>
            /// Returns a new MinimalToolbarCatalog of the same TItem built with no arguments.
            /// </summary>
            public override AppendResult Clone() {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.MinimalToolbarCatalog<TItem>();
            }
            
            /// <summary>
            /// Example: sync view initialised, DisableDefaultSort false and two GroupMarker columns
            /// gives 4 + 14 + 1 + 1 = 20 entries, because the scan stops at the first marker.
            /// </summary>
            protected override void BuildFilters() {
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;

                // Four FileId entries start the list unconditionally.
                items = new System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdSortColumn<TItem>(false, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdEqualityFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdOrderFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdGroupFilter<TItem>(true, true, false, false)});
                // Guarded block without this type, so RangeFilter follows GroupFilter directly.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.NameFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.SizeFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtFilter<TItem>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CreateTimeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReadOnlyToolbarCatalog<TItem>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AdminToolbarCatalog<TItem>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReportToolbarCatalog<TItem>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.GroupFilter<TItem>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RangeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtendedCommandSet<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AuditColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CompactColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReverseFilter<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CountFilter<TItem>(true, true, false, true)});
                }
                // RootFilter is added after the guarded block on a second check.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RootFilter<TItem>(false, false, false)});
                }
                // Gate for resetting entries and looking up the GroupMarker.
                if ((DisableDefaultSort == false)) {
                    // Clears DisableDefaultSort on each entry created so far.
                    foreach (AppendResult entry in items) {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // A null ColumnSource skips the scan.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult column in ColumnSource.Columns) {
                            item = column;
                            // Appends the first GroupMarker and stops scanning.
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items is set to a new array holding the built entries.
                Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// Catalog over ArchiveFilter whose BuildFilters lists all fifteen guarded entries, since
        /// its own type is not among them.
        /// </summary>
        public class SearchToolbarCatalog<TItem> : FileListView10.ArchiveFilter<TItem> {
            
            /// <summary>
            /// Parameterless constructor, used by Clone.
            /// </summary>
            public SearchToolbarCatalog() {
            }

            /// <summary>
            /// Three-flag overload forwarded to ArchiveFilter.
            /// </summary>
            public SearchToolbarCatalog(bool firstOption, bool secondOption, bool lastOption) 
                    : base(firstOption, secondOption, lastOption) {
            }

            /// <summary>
            /// Four-flag overload forwarded to ArchiveFilter in the same order.
            /// </summary>
            public SearchToolbarCatalog(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) 
                    : base(firstOption, secondOption, thirdOption, lastOption) {
            }
            
            /// <summary>
            /// Returns a new SearchToolbarCatalog of the same TItem, carrying nothing over from
            /// this instance.
            /// </summary>
            public override AppendResult Clone() {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.SearchToolbarCatalog<TItem>();
            }
            
            /// <summary>
            /// Builds the same 4 + 15 + 1 = 20 entries as ArchiveToolbarCatalog when the sync view
            /// is initialised, plus at most one GroupMarker.
            /// </summary>
            protected override void BuildFilters() {
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;

                // Same FileId head as the other builds, in the same order and with the same flags.
                items = new System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdSortColumn<TItem>(false, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdEqualityFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdOrderFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdGroupFilter<TItem>(true, true, false, false)});
                // Full guarded block with CreateTimeFilter included.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.NameFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.SizeFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtFilter<TItem>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CreateTimeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReadOnlyToolbarCatalog<TItem>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AdminToolbarCatalog<TItem>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReportToolbarCatalog<TItem>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.GroupFilter<TItem>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.MinimalToolbarCatalog<TItem>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RangeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtendedCommandSet<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AuditColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CompactColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReverseFilter<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CountFilter<TItem>(true, true, false, true)});
                }
                // RootFilter follows CountFilter when the flag holds.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RootFilter<TItem>(false, false, false)});
                }
                // The reset and the tail both depend on DisableDefaultSort being false.
                if ((DisableDefaultSort == false)) {
                    // Resets the flag on every built entry before the tail is added.
                    foreach (AppendResult entry in items) {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // Without a ColumnSource the build ends here.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult column in ColumnSource.Columns) {
                            item = column;
                            // The first GroupMarker is appended and the loop exits.
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // The list becomes the new Items array.
                Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// Catalog over AttributeSort whose BuildFilters omits RangeFilter from the guarded block,
        /// leaving fourteen entries.
        /// </summary>
        public class RangeFilter<TItem> : FileListView10.AttributeSort<TItem> {
            
            /// <summary>
            /// Parameterless constructor used by Clone.
            /// </summary>
            public RangeFilter() {
            }

            /// <summary>
            /// Three-flag overload forwarded to AttributeSort.
            /// </summary>
            public RangeFilter(bool firstOption, bool secondOption, bool lastOption) 
                    : base(firstOption, secondOption, lastOption) {
            }

            /// <summary>
            /// Four-flag overload. Sibling builds create RangeFilter with true, true, true, false.
            /// </summary>
            public RangeFilter(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) 
                    : base(firstOption, secondOption, thirdOption, lastOption) {
            }
            
            /// <summary>
            /// Returns a new RangeFilter of the same TItem from the parameterless constructor.
            /// </summary>
            public override AppendResult Clone() {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RangeFilter<TItem>();
            }
            
            /// <summary>
            /// Traced count with the sync view initialised, DisableDefaultSort false and a
            /// GroupMarker present: 4 + 14 + 1 + 1 = 20 entries, with the marker last.
            /// </summary>
            protected override void BuildFilters() {
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;

                // Fixed FileId head, added before any condition.
                items = new System.Collections.Generic.List<AppendResult>(
                    new AppendResult[] {
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdSortColumn<TItem>(false, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdEqualityFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdOrderFilter<TItem>(true, false, false, false),
                        new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.FileIdGroupFilter<TItem>(true, true, false, false)});
                // Guarded block without this type, so ExtendedCommandSet follows
                // MinimalToolbarCatalog directly.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.NameFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.SizeFilter<TItem>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtFilter<TItem>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CreateTimeFilter<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReadOnlyToolbarCatalog<TItem>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AdminToolbarCatalog<TItem>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReportToolbarCatalog<TItem>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.GroupFilter<TItem>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.MinimalToolbarCatalog<TItem>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ExtendedCommandSet<TItem>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.AuditColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CompactColumnSet<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.ReverseFilter<TItem>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.CountFilter<TItem>(true, true, false, true)});
                }
                // RootFilter is appended on a second read of IsInitialized.
                if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)) {
                    items.AddRange(
                        new AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.RootFilter<TItem>(false, false, false)});
                }
                // Resetting and the ColumnSource lookup happen only when DisableDefaultSort is
                // false.
                if ((DisableDefaultSort == false)) {
                    // Sets DisableDefaultSort to false on each entry built above.
                    foreach (AppendResult entry in items) {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // A null ColumnSource leaves the array without a tail.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult column in ColumnSource.Columns) {
                            item = column;
                            // At most one GroupMarker is appended: the first one found.
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced by a new array of the entries.
                Items = items.ToArray();
            }
        }

        public partial class DefaultCommandSet<ItemType> : FileListView10.DefaultColumnSet<ItemType> {

            /// <summary>
            /// Parameterless constructor, the one Clone uses.
            /// </summary>
            public DefaultCommandSet() {
            }

            /// <summary>
            /// Three-flag overload forwarded to DefaultColumnSet.
            /// </summary>
            public DefaultCommandSet(bool firstOption, bool secondOption, bool lastOption) 
                    : base(firstOption, secondOption, lastOption) {
            }

            /// <summary>
            /// Four-flag overload forwarded to DefaultColumnSet in the same order.
            /// </summary>
            public DefaultCommandSet(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) 
                    : base(firstOption, secondOption, thirdOption, lastOption) {
            }

            /// <summary>
            /// Returns a new DefaultCommandSet of the same ItemType built with no arguments, so
            /// none of this instance's flags pass through the call.
            /// </summary>
            public override AppendResult Clone() {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9.DefaultCommandSet<ItemType>();
            }
        }
    }
}
