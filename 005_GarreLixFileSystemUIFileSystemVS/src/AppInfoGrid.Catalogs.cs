/*
 * Defines column catalogs nested in AppInfoGrid. Each catalog derives from a different
 * FileListView10 base type but fills its Items array the same way. The build method, BuildColumns
 * or BuildItems depending on the class, works in three stages. It starts from nine fixed
 * AppendResult entries. When FileSystemSyncView.IsInitialized is true, it adds a gated block plus
 * ExtendedSortRuleP. Unless the catalog's own DisableDefaultSort is set, it then clears
 * DisableDefaultSort on every entry and appends the first GroupMarker from ColumnSource.Columns.
 * The classes other than DefaultCatalog also have constructors that only forward flags to the
 * base, and a Clone or CreateInstance that returns a fresh parameterless instance.
 */
using System.Runtime.CompilerServices;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {

using global::System;
    using global::System.Collections.Generic;
    using global::System.Data;
    using global::System.Windows.Data;
    using global::System.Windows;
    using global::System.Data.Linq;
    using global::System.Windows.Controls;
public partial class AppInfoGrid : DependencyObject, IPagedDocument {

    public partial class DefaultCatalog<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.EncryptedSort<ItemType> {

        /// <summary>
        /// Rebuilds Items from a new list on every call, so the fixed entries are newly constructed
        /// each time. The result depends on three inputs read at call time:
        /// FileSystemSyncView.IsInitialized, this catalog's DisableDefaultSort and ColumnSource.
        /// Calling it again after any of them changes can give an array of a different length.
        /// </summary>
        protected override void BuildColumns() {
            AppendResult item;
            // Nine entries present in every build, in this order. The order carries straight into
            // Items, so inserting or moving one shifts the index of every entry after it. Each
            // gets four booleans. BaseSortRuleA is the only one of the nine with all four false.
            List<AppendResult> items = new List<AppendResult>(new AppendResult[] {new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false), new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true), new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true), new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false), new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false), new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true), new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true), new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true), new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)});
            // Fourteen more entries are added only while FileSystemSyncView.IsInitialized is true.
            // Unlike the other catalogs' lists, this block has no DefaultCatalog entry. If the
            // flag is false at both checks, the fixed part stays at the nine entries above.
            if ( FileSystemSyncView.IsInitialized ) {
                items.AddRange(new AppendResult[] {new AppInfoGrid.DetailColumnSet<ItemType>(false, false, false, true), new AppInfoGrid.CreatedColumn<ItemType>(false, false, false, true), new AppInfoGrid.AccessColumn<ItemType>(true, false, false, true), new AppInfoGrid.CompactColumnSet2<ItemType>(true, true, true, false), new AppInfoGrid.CountColumn<ItemType>(true, false, false, false), new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true), new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false), new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false), new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false), new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false), new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false), new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false), new AppInfoGrid.AdminItem<ItemType>(true, true, false, false), new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
            };
            // The flag is read a second time. ExtendedSortRuleP, built with a three-argument
            // constructor, sits after the whole gated block, so it lands last among the fixed
            // entries. With the flag true, the list holds 9 + 14 + 1 = 24 entries before the
            // GroupMarker step.
            if ( FileSystemSyncView.IsInitialized ) {
                items.AddRange(new AppendResult[] {new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
            };
            // When this catalog's DisableDefaultSort is true, both steps below are skipped. The
            // entries keep whatever DisableDefaultSort their constructors left, and no GroupMarker
            // is appended.
            if ( !(DisableDefaultSort) ) {
                foreach ( AppendResult entry in items ) {
                    item = entry;
                    // Sets every entry to false, overriding any value a constructor set, so the
                    // children follow the parent's setting. This loop runs before the GroupMarker
                    // is appended, so the marker taken from ColumnSource keeps its own value.
                    item.DisableDefaultSort = false;
                };
                // ColumnSource may be null; in that case the list ends after the fixed entries.
                if (ColumnSource != null) {
                    foreach ( AppendResult t in ColumnSource.Columns ){
                         item = t;
                        // Only the first GroupMarker in ColumnSource.Columns is used, because the
                        // break ends the scan. A source with two markers contributes one, and a
                        // source with none adds nothing. The appended object is the one
                        // ColumnSource holds, placed after all fixed entries.
                        if ( item is GroupMarker ) {
                            items.Add(item);
                            break;
                        };
                    };
                };
            };
            // ToArray copies the list into a new array, so Items has a fixed length. For example,
            // it holds 25 entries when the flag is true and one GroupMarker is found.
            Items = items.ToArray();
        }
    }

    /// <summary>
    /// Catalog over FileListView10.HiddenSort. Its entry list is built like DefaultCatalog's,
    /// except that the gated block also holds a DefaultCatalog entry.
    /// </summary>
    public class ExtendedCatalog<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.HiddenSort<ItemType> {

        /// <summary>
        /// Leaves all flags to the base type's parameterless constructor; Clone creates copies
        /// through this one.
        /// </summary>
        public ExtendedCatalog() {
        }

        /// <summary>
        /// Three-flag form. No third flag is passed, so the base's three-argument constructor
        /// decides it.
        /// </summary>
        public ExtendedCatalog(bool firstFlag, bool secondFlag, bool fourthFlag) : 
                base(firstFlag, secondFlag, fourthFlag) {
        }

        /// <summary>
        /// Passes all four flags to the base unchanged and in the same order.
        /// </summary>
        public ExtendedCatalog(bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag) : 
                base(firstFlag, secondFlag, thirdFlag, fourthFlag) {
        }

        /// <summary>
        /// Returns a new ExtendedCatalog from the parameterless constructor. The flags given to
        /// this instance are not passed to the copy.
        /// </summary>
        public override AppendResult Clone() {
            return new AppInfoGrid.ExtendedCatalog<ItemType>();
        }

        /// <summary>
        /// Same three stages as DefaultCatalog.BuildColumns: fixed entries, entries gated on
        /// FileSystemSyncView.IsInitialized, then the DisableDefaultSort and GroupMarker step.
        /// </summary>
        protected override void BuildColumns() {
            AppendResult item;
            List<AppendResult> items = new List<AppendResult>(new AppendResult[] {new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false), new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true), new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true), new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false), new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false), new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true), new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true), new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true), new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)});
            if ( FileSystemSyncView.IsInitialized ) {
                // Fifteen entries. The eleventh is a DefaultCatalog with flags true, true, true,
                // false. It is held here as an ordinary AppendResult between ExtendedSortRuleJ and
                // ExtendedColumnSet.
                items.AddRange(new AppendResult[] {new AppInfoGrid.DetailColumnSet<ItemType>(false, false, false, true), new AppInfoGrid.CreatedColumn<ItemType>(false, false, false, true), new AppInfoGrid.AccessColumn<ItemType>(true, false, false, true), new AppInfoGrid.CompactColumnSet2<ItemType>(true, true, true, false), new AppInfoGrid.CountColumn<ItemType>(true, false, false, false), new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true), new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false), new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false), new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false), new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false), new AppInfoGrid.DefaultCatalog<ItemType>(true, true, true, false), new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false), new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false), new AppInfoGrid.AdminItem<ItemType>(true, true, false, false), new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
            };
            if ( FileSystemSyncView.IsInitialized ) {
                // Appended after the gated block. With the flag true, the fixed part totals 9 + 15
                // + 1 = 25 entries.
                items.AddRange(new AppendResult[] {new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
            };
            // Gate on this catalog's own DisableDefaultSort; when it is true, the children keep
            // their constructed values and no GroupMarker is added.
            if ( !(DisableDefaultSort) ) {
                foreach ( AppendResult entry in items ) {
                    item = entry;
                    item.DisableDefaultSort = false;
                };
                if (ColumnSource != null) {
                    foreach ( AppendResult t in ColumnSource.Columns ){
                         item = t;
                        // Stops at the first GroupMarker, so at most one entry is taken from
                        // ColumnSource.
                        if ( item is GroupMarker ) {
                            items.Add(item);
                            break;
                        };
                    };
                };
            };
            // Items holds 26 entries when the flag is true, DisableDefaultSort is false and
            // ColumnSource holds a GroupMarker. It holds 9 when the flag is false and ColumnSource
            // is null.
            Items = items.ToArray();
        }
    }

    /// <summary>
    /// Catalog over FileListView10.NormalSort, with the same constructors, copy method and column
    /// build as ExtendedCatalog.
    /// </summary>
    public class ReadOnlyCatalog<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.NormalSort<ItemType> {

        /// <summary>
        /// Leaves all flags to the base; Clone relies on this constructor.
        /// </summary>
        public ReadOnlyCatalog() {
        }

        /// <summary>
        /// Forwards three flags; the base's three-argument constructor settles the missing third
        /// one.
        /// </summary>
        public ReadOnlyCatalog(bool firstFlag, bool secondFlag, bool fourthFlag) : 
                base(firstFlag, secondFlag, fourthFlag) {
        }

        /// <summary>
        /// Forwards all four flags to the base in order.
        /// </summary>
        public ReadOnlyCatalog(bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag) : 
                base(firstFlag, secondFlag, thirdFlag, fourthFlag) {
        }

        /// <summary>
        /// The copy starts from the parameterless constructor, so this instance's flags are not
        /// carried over.
        /// </summary>
        public override AppendResult Clone() {
            return new AppInfoGrid.ReadOnlyCatalog<ItemType>();
        }

        /// <summary>
        /// The list it builds matches ExtendedCatalog's entry for entry, so a change to one list
        /// that should hold for every catalog must be made in each build method.
        /// </summary>
        protected override void BuildColumns() {
            AppendResult item;
            List<AppendResult> items = new List<AppendResult>(new AppendResult[] {new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false), new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true), new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true), new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false), new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false), new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true), new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true), new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true), new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)});
            if ( FileSystemSyncView.IsInitialized ) {
                // Includes the DefaultCatalog entry at position eleven of this block, like the
                // other non-default catalogs.
                items.AddRange(new AppendResult[] {new AppInfoGrid.DetailColumnSet<ItemType>(false, false, false, true), new AppInfoGrid.CreatedColumn<ItemType>(false, false, false, true), new AppInfoGrid.AccessColumn<ItemType>(true, false, false, true), new AppInfoGrid.CompactColumnSet2<ItemType>(true, true, true, false), new AppInfoGrid.CountColumn<ItemType>(true, false, false, false), new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true), new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false), new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false), new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false), new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false), new AppInfoGrid.DefaultCatalog<ItemType>(true, true, true, false), new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false), new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false), new AppInfoGrid.AdminItem<ItemType>(true, true, false, false), new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
            };
            if ( FileSystemSyncView.IsInitialized ) {
                items.AddRange(new AppendResult[] {new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
            };
            // Skipped entirely when this catalog's DisableDefaultSort is true.
            if ( !(DisableDefaultSort) ) {
                foreach ( AppendResult entry in items ) {
                    item = entry;
                    item.DisableDefaultSort = false;
                };
                // A null ColumnSource leaves the list at its fixed entries.
                if (ColumnSource != null) {
                    foreach ( AppendResult t in ColumnSource.Columns ){
                         item = t;
                        if ( item is GroupMarker ) {
                            items.Add(item);
                            break;
                        };
                    };
                };
            };
            // Copies the finished list into Items; the GroupMarker, if any, is always the last
            // element.
            Items = items.ToArray();
        }
    }

    /// <summary>
    /// Catalog over FileListView10.NotContentIndexedFilter. It overrides BuildItems instead of
    /// BuildColumns, but fills Items with the same entries as ExtendedCatalog.
    /// </summary>
    public class SecureCatalog<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.NotContentIndexedFilter<ItemType> {

        /// <summary>
        /// Leaves every flag to the base's parameterless constructor.
        /// </summary>
        public SecureCatalog() {
        }

        /// <summary>
        /// Three-flag form; the third flag is left to the base.
        /// </summary>
        public SecureCatalog(bool firstFlag, bool secondFlag, bool fourthFlag) : 
                base(firstFlag, secondFlag, fourthFlag) {
        }

        /// <summary>
        /// Passes all four flags straight through.
        /// </summary>
        public SecureCatalog(bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag) : 
                base(firstFlag, secondFlag, thirdFlag, fourthFlag) {
        }

        /// <summary>
        /// Returns a fresh SecureCatalog without copying this instance's flags.
        /// </summary>
        public override AppendResult Clone() {
            return new AppInfoGrid.SecureCatalog<ItemType>();
        }

        /// <summary>
        /// Same three stages as the other catalogs, reached through BuildItems because that is the
        /// hook this class overrides.
        /// </summary>
        protected override void BuildItems() {
            AppendResult item;
            List<AppendResult> items = new List<AppendResult>(new AppendResult[] {new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false), new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true), new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true), new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false), new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false), new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true), new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true), new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true), new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)});
            if ( FileSystemSyncView.IsInitialized ) {
                // Gated on FileSystemSyncView.IsInitialized; adds the fifteen-entry block,
                // including DefaultCatalog.
                items.AddRange(new AppendResult[] {new AppInfoGrid.DetailColumnSet<ItemType>(false, false, false, true), new AppInfoGrid.CreatedColumn<ItemType>(false, false, false, true), new AppInfoGrid.AccessColumn<ItemType>(true, false, false, true), new AppInfoGrid.CompactColumnSet2<ItemType>(true, true, true, false), new AppInfoGrid.CountColumn<ItemType>(true, false, false, false), new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true), new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false), new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false), new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false), new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false), new AppInfoGrid.DefaultCatalog<ItemType>(true, true, true, false), new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false), new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false), new AppInfoGrid.AdminItem<ItemType>(true, true, false, false), new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
            };
            if ( FileSystemSyncView.IsInitialized ) {
                // The second read of the flag appends ExtendedSortRuleP after the gated block.
                items.AddRange(new AppendResult[] {new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
            };
            if ( !(DisableDefaultSort) ) {
                foreach ( AppendResult entry in items ) {
                    item = entry;
                    // Resets each child's DisableDefaultSort to false only when the parent's own
                    // is false.
                    item.DisableDefaultSort = false;
                };
                if (ColumnSource != null) {
                    foreach ( AppendResult t in ColumnSource.Columns ){
                         item = t;
                        // Takes only the first GroupMarker from ColumnSource.Columns.
                        if ( item is GroupMarker ) {
                            items.Add(item);
                            break;
                        };
                    };
                };
            };
            // Items ends up with 9, 25 or 26 entries in the cases traced under ExtendedCatalog.
            Items = items.ToArray();
        }
    }

    /// <summary>
    /// Catalog over FileListView10.OfflineFilter. Its copy method is CreateInstance rather than
    /// Clone, and it builds through BuildItems.
    /// </summary>
    public class CompactCatalog<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.OfflineFilter<ItemType> {

        /// <summary>
        /// Parameterless form; CreateInstance uses it.
        /// </summary>
        public CompactCatalog() {
        }

        /// <summary>
        /// Three-flag form; the third flag is left to the base.
        /// </summary>
        public CompactCatalog(bool firstFlag, bool secondFlag, bool fourthFlag) : 
                base(firstFlag, secondFlag, fourthFlag) {
        }

        /// <summary>
        /// Four-flag form forwarded unchanged.
        /// </summary>
        public CompactCatalog(bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag) : 
                base(firstFlag, secondFlag, thirdFlag, fourthFlag) {
        }

        /// <summary>
        /// Returns a new CompactCatalog; none of this instance's flags are passed to it.
        /// </summary>
        public override AppendResult CreateInstance() {
            return new AppInfoGrid.CompactCatalog<ItemType>();
        }

        /// <summary>
        /// Builds the same list as SecureCatalog.BuildItems.
        /// </summary>
        protected override void BuildItems() {
            AppendResult item;
            List<AppendResult> items = new List<AppendResult>(new AppendResult[] {new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false), new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true), new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true), new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false), new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false), new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true), new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true), new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true), new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)});
            if ( FileSystemSyncView.IsInitialized ) {
                // Fifteen gated entries, with DefaultCatalog in the eleventh position.
                items.AddRange(new AppendResult[] {new AppInfoGrid.DetailColumnSet<ItemType>(false, false, false, true), new AppInfoGrid.CreatedColumn<ItemType>(false, false, false, true), new AppInfoGrid.AccessColumn<ItemType>(true, false, false, true), new AppInfoGrid.CompactColumnSet2<ItemType>(true, true, true, false), new AppInfoGrid.CountColumn<ItemType>(true, false, false, false), new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true), new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false), new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false), new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false), new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false), new AppInfoGrid.DefaultCatalog<ItemType>(true, true, true, false), new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false), new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false), new AppInfoGrid.AdminItem<ItemType>(true, true, false, false), new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
            };
            if ( FileSystemSyncView.IsInitialized ) {
                items.AddRange(new AppendResult[] {new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
            };
            // When the parent's DisableDefaultSort is true, this block is skipped and no
            // GroupMarker is appended.
            if ( !(DisableDefaultSort) ) {
                foreach ( AppendResult entry in items ) {
                    item = entry;
                    item.DisableDefaultSort = false;
                };
                if (ColumnSource != null) {
                    foreach ( AppendResult t in ColumnSource.Columns ){
                         item = t;
                        // Ends the scan at the first GroupMarker.
                        if ( item is GroupMarker ) {
                            items.Add(item);
                            break;
                        };
                    };
                };
            };
            // Publishes the list as a new array.
            Items = items.ToArray();
        }
    }

    /// <summary>
    /// Catalog over FileListView10.ReparsePointFilter. It pairs CreateInstance with BuildItems,
    /// like CompactCatalog.
    /// </summary>
    public class ArchiveCatalog<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ReparsePointFilter<ItemType> {

        /// <summary>
        /// Parameterless form used by CreateInstance.
        /// </summary>
        public ArchiveCatalog() {
        }

        /// <summary>
        /// Three-flag form; the third flag is left to the base.
        /// </summary>
        public ArchiveCatalog(bool firstFlag, bool secondFlag, bool fourthFlag) : 
                base(firstFlag, secondFlag, fourthFlag) {
        }

        /// <summary>
        /// All four flags forwarded in order.
        /// </summary>
        public ArchiveCatalog(bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag) : 
                base(firstFlag, secondFlag, thirdFlag, fourthFlag) {
        }

        /// <summary>
        /// Returns a fresh ArchiveCatalog without this instance's flags.
        /// </summary>
        public override AppendResult CreateInstance() {
            return new AppInfoGrid.ArchiveCatalog<ItemType>();
        }

        /// <summary>
        /// Same entry list and order as the other non-default catalogs.
        /// </summary>
        protected override void BuildItems() {
            AppendResult item;
            List<AppendResult> items = new List<AppendResult>(new AppendResult[] {new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false), new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true), new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true), new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false), new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false), new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true), new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true), new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true), new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)});
            if ( FileSystemSyncView.IsInitialized ) {
                // Added only while FileSystemSyncView.IsInitialized is true.
                items.AddRange(new AppendResult[] {new AppInfoGrid.DetailColumnSet<ItemType>(false, false, false, true), new AppInfoGrid.CreatedColumn<ItemType>(false, false, false, true), new AppInfoGrid.AccessColumn<ItemType>(true, false, false, true), new AppInfoGrid.CompactColumnSet2<ItemType>(true, true, true, false), new AppInfoGrid.CountColumn<ItemType>(true, false, false, false), new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true), new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false), new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false), new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false), new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false), new AppInfoGrid.DefaultCatalog<ItemType>(true, true, true, false), new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false), new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false), new AppInfoGrid.AdminItem<ItemType>(true, true, false, false), new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
            };
            if ( FileSystemSyncView.IsInitialized ) {
                // Appended last among the fixed entries, with the three-argument constructor.
                items.AddRange(new AppendResult[] {new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
            };
            if ( !(DisableDefaultSort) ) {
                foreach ( AppendResult entry in items ) {
                    item = entry;
                    // Overrides each entry's own DisableDefaultSort with false.
                    item.DisableDefaultSort = false;
                };
                // With a null ColumnSource, no GroupMarker can be added.
                if (ColumnSource != null) {
                    foreach ( AppendResult t in ColumnSource.Columns ){
                         item = t;
                        if ( item is GroupMarker ) {
                            items.Add(item);
                            break;
                        };
                    };
                };
            };
            // Items keeps the list order: the nine fixed entries, then the gated block,
            // ExtendedSortRuleP and the optional GroupMarker.
            Items = items.ToArray();
        }
    }

    /// <summary>
    /// Catalog over FileListView10.ColumnSortChain. It pairs CreateInstance with BuildColumns.
    /// </summary>
    public class SyncCatalog<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ColumnSortChain<ItemType> {

        /// <summary>
        /// Parameterless form used by CreateInstance.
        /// </summary>
        public SyncCatalog() {
        }

        /// <summary>
        /// Three-flag form; the base decides the third flag.
        /// </summary>
        public SyncCatalog(bool firstFlag, bool secondFlag, bool fourthFlag) : 
                base(firstFlag, secondFlag, fourthFlag) {
        }

        /// <summary>
        /// Four-flag form forwarded unchanged.
        /// </summary>
        public SyncCatalog(bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag) : 
                base(firstFlag, secondFlag, thirdFlag, fourthFlag) {
        }

        /// <summary>
        /// Returns a new SyncCatalog built without this instance's flags.
        /// </summary>
        public override AppendResult CreateInstance() {
            return new AppInfoGrid.SyncCatalog<ItemType>();
        }

        /// <summary>
        /// Same three-stage build as ExtendedCatalog.BuildColumns.
        /// </summary>
        protected override void BuildColumns() {
            AppendResult item;
            List<AppendResult> items = new List<AppendResult>(new AppendResult[] {new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false), new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true), new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true), new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false), new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false), new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true), new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true), new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true), new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)});
            if ( FileSystemSyncView.IsInitialized ) {
                // The fifteen-entry gated block, DefaultCatalog included.
                items.AddRange(new AppendResult[] {new AppInfoGrid.DetailColumnSet<ItemType>(false, false, false, true), new AppInfoGrid.CreatedColumn<ItemType>(false, false, false, true), new AppInfoGrid.AccessColumn<ItemType>(true, false, false, true), new AppInfoGrid.CompactColumnSet2<ItemType>(true, true, true, false), new AppInfoGrid.CountColumn<ItemType>(true, false, false, false), new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true), new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false), new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false), new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false), new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false), new AppInfoGrid.DefaultCatalog<ItemType>(true, true, true, false), new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false), new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false), new AppInfoGrid.AdminItem<ItemType>(true, true, false, false), new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
            };
            if ( FileSystemSyncView.IsInitialized ) {
                // Runs on a second read of the same flag, after the block above.
                items.AddRange(new AppendResult[] {new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
            };
            if ( !(DisableDefaultSort) ) {
                foreach ( AppendResult entry in items ) {
                    item = entry;
                    // Children follow the parent's false DisableDefaultSort.
                    item.DisableDefaultSort = false;
                };
                if (ColumnSource != null) {
                    foreach ( AppendResult t in ColumnSource.Columns ){
                         item = t;
                        // At most one GroupMarker is taken from ColumnSource.
                        if ( item is GroupMarker ) {
                            items.Add(item);
                            break;
                        };
                    };
                };
            };
            // Copies the list into Items as a fixed-length array.
            Items = items.ToArray();
        }
    }

    /// <summary>
    /// Catalog over FileListView10.SystemFlagColumn. It pairs CreateInstance with BuildColumns,
    /// like SyncCatalog.
    /// </summary>
    public class TrashCatalog<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.SystemFlagColumn<ItemType> {

        /// <summary>
        /// Parameterless form used by CreateInstance.
        /// </summary>
        public TrashCatalog() {
        }

        /// <summary>
        /// Three-flag form; the third flag is left to the base.
        /// </summary>
        public TrashCatalog(bool firstFlag, bool secondFlag, bool fourthFlag) : 
                base(firstFlag, secondFlag, fourthFlag) {
        }

        /// <summary>
        /// All four flags passed to the base in order.
        /// </summary>
        public TrashCatalog(bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag) : 
                base(firstFlag, secondFlag, thirdFlag, fourthFlag) {
        }

        /// <summary>
        /// Returns a fresh TrashCatalog; flags are not carried over.
        /// </summary>
        public override AppendResult CreateInstance() {
            return new AppInfoGrid.TrashCatalog<ItemType>();
        }

        /// <summary>
        /// Builds the same entries as SyncCatalog.BuildColumns.
        /// </summary>
        protected override void BuildColumns() {
            AppendResult item;
            List<AppendResult> items = new List<AppendResult>(new AppendResult[] {new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false), new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true), new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true), new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false), new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false), new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true), new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true), new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true), new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)});
            if ( FileSystemSyncView.IsInitialized ) {
                // Gated on FileSystemSyncView.IsInitialized; fifteen entries.
                items.AddRange(new AppendResult[] {new AppInfoGrid.DetailColumnSet<ItemType>(false, false, false, true), new AppInfoGrid.CreatedColumn<ItemType>(false, false, false, true), new AppInfoGrid.AccessColumn<ItemType>(true, false, false, true), new AppInfoGrid.CompactColumnSet2<ItemType>(true, true, true, false), new AppInfoGrid.CountColumn<ItemType>(true, false, false, false), new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true), new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false), new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false), new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false), new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false), new AppInfoGrid.DefaultCatalog<ItemType>(true, true, true, false), new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false), new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false), new AppInfoGrid.AdminItem<ItemType>(true, true, false, false), new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
            };
            if ( FileSystemSyncView.IsInitialized ) {
                // ExtendedSortRuleP follows the gated block.
                items.AddRange(new AppendResult[] {new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
            };
            if ( !(DisableDefaultSort) ) {
                foreach ( AppendResult entry in items ) {
                    item = entry;
                    // Applied to every entry only when this catalog's DisableDefaultSort is false.
                    item.DisableDefaultSort = false;
                };
                if (ColumnSource != null) {
                    foreach ( AppendResult t in ColumnSource.Columns ){
                         item = t;
                        // Only the first GroupMarker in ColumnSource.Columns is appended.
                        if ( item is GroupMarker ) {
                            items.Add(item);
                            break;
                        };
                    };
                };
            };
            // Items is set last, once all entries are in place.
            Items = items.ToArray();
        }
    }

    public partial class DefaultColumnSet<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.TemporaryFlagColumn<ItemType> {

        /// <summary>
        /// DefaultColumnSet over FileListView10.TemporaryFlagColumn defines no build method of its
        /// own. It has the same three constructor forms as the catalogs; this parameterless one is
        /// the form CreateInstance uses.
        /// </summary>
        public DefaultColumnSet() {
        }

        /// <summary>
        /// Three-flag form; the third flag is left to the base.
        /// </summary>
        public DefaultColumnSet(bool firstFlag, bool secondFlag, bool fourthFlag) : 
                base(firstFlag, secondFlag, fourthFlag) {
        }

        /// <summary>
        /// Forwards all four flags to the base unchanged.
        /// </summary>
        public DefaultColumnSet(bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag) : 
                base(firstFlag, secondFlag, thirdFlag, fourthFlag) {
        }

        /// <summary>
        /// Returns a new DefaultColumnSet from the parameterless constructor, so the copy does not
        /// receive this instance's flags.
        /// </summary>
        public override AppendResult CreateInstance() {
            return new AppInfoGrid.DefaultColumnSet<ItemType>();
        }
    }
}
}
