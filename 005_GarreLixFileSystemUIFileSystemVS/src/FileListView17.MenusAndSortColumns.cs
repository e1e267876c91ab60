/*
 * Builds the ordered array of child entries that each generic menu or column type nested in
 * FileListView17 exposes through Items. Every builder override starts from the same nine entries.
 * It then appends a second group and a SettableColumn only when FileSystemSyncView.IsInitialized
 * is true. Unless DisableDefaultSort is set, it clears DisableDefaultSort on every entry and
 * appends the first GroupMarker found in ColumnSource.Columns. Several entry types are themselves
 * owners defined here, so the builders construct one another, and six of them leave their own type
 * out of the second group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq.Mapping;
using System.Data.Linq;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileListView17 {
        public partial class DefaultMenu<ItemType> : FileListView10.SortChain<ItemType> {
            /// <summary>
            /// Fills Items for DefaultMenu. Traced case: with IsInitialized true,
            /// DisableDefaultSort false and a GroupMarker in ColumnSource, the array holds 9 + 15 +
            /// 1 + 1 = 26 entries. With IsInitialized false and DisableDefaultSort true, only the 9
            /// fixed entries remain.
            /// </summary>
            protected override void InitializeSteps() {
                List<AppendResult> columns;
                // Scratch reference reused by both loops below; it holds an entry only while that
                // entry is being touched.
                AppendResult column;
                // These nine entries head the final array at indices 0 through 8 whatever the
                // flags are, and each is built with four bool arguments. Changing their order
                // changes the order of Items.
                columns = new List<AppendResult>(new AppendResult[] { 
                    new FileIdSort<ItemType>(false, false, false, false), new ImageTitleSort<ItemType>(true, false, false, false), new DateSortColumn<ItemType>(true, false, false, false), new TakenOnSortCriterion<ItemType>(true, false, false, false), new RatingSortColumn<ItemType>(true, true, false, false), 
                    new AuthorColumn<ItemType>(true, false, false, false), new AuthorSortColumn<ItemType>(true, false, false, false), new DoubleSortColumn<ItemType>(true, true, false, false), new ImageWidthColumn<ItemType>(true, true, false, false) });
                // FileSystemSyncView.IsInitialized is read at the moment this method runs, and
                // nothing here revisits the array if the flag changes later. When true, these 15
                // entries follow the fixed nine at indices 9 through 23.
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new KeywordSortColumn<ItemType>(false, false, false, true), new ArtistSortColumn<ItemType>(false, false, false, true), new AlbumSortColumn<ItemType>(true, false, false, true), new YearSortColumn<ItemType>(true, true, true, false), new CompactMenu<ItemType>(true, false, false, false),
                    new CreatedSortColumn<ItemType>(true, true, false, true), new DurationSortColumn<ItemType>(false, false, true, false), new BitrateSortColumn<ItemType>(false, false, true, false), new HeightSortColumn<ItemType>(false, false, false, false), new ChannelSortColumn<ItemType>(true, true, true, false),
                    new LengthSortColumn<ItemType>(true, true, true, false), new ColorSortColumn<ItemType>(true, true, false, false), new TagSortColumn<ItemType>(true, true, false, false), new GenreSortColumn<ItemType>(true, true, false, false), new ReadOnlyTableLayout<ItemType>(true, true, false, true) });
                // This is a separate read of the same flag, so SettableColumn, built with its
                // three-argument constructor, lands at index 24 after the 15-entry group. When the
                // flag is false, neither group is added.
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new SettableColumn<ItemType>(false, false, false) });
                // When this owner's DisableDefaultSort is true, neither step runs. Entries keep
                // whatever DisableDefaultSort their constructors left, and no GroupMarker is
                // appended.
                if (!DisableDefaultSort) {
                    // Writes false on every entry gathered so far, SettableColumn included. This
                    // runs before the marker is added, so the borrowed GroupMarker's own flag is
                    // left as it was.
                    foreach (AppendResult item in columns) { column = item; column.DisableDefaultSort = false; }
                    // Only the first GroupMarker in ColumnSource.Columns is taken, and break ends
                    // the scan, so any later markers are ignored. The same instance is appended,
                    // not a Clone, so it is shared with ColumnSource. A null ColumnSource or one
                    // with no marker adds nothing.
                    if (ColumnSource != null) foreach (AppendResult candidate in ColumnSource.Columns) { column = candidate; if (column is GroupMarker) { columns.Add(column); break; } }
                }
                // ToArray copies the list, so Items is a fresh array whose order is the order of
                // the Add calls above.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Derives from ArchiveFilter2. Its builder matches DefaultMenu's except that CompactMenu
        /// is left out of its own conditional group.
        /// </summary>
        public class CompactMenu<ItemType> : FileListView10.ArchiveFilter2<ItemType> {
            /// <summary>
            /// Creates an instance without options; all setup comes from the base parameterless
            /// constructor.
            /// </summary>
            public CompactMenu() { }
            /// <summary>
            /// Passes the three bools straight to the matching base constructor; nothing is stored
            /// at this level.
            /// </summary>
            public CompactMenu(bool optionA, bool optionB, bool optionD) : base(optionA, optionB, optionD) { }
            /// <summary>
            /// Four-argument form, forwarded unchanged to the base.
            /// </summary>
            public CompactMenu(bool optionA, bool optionB, bool optionC, bool optionD) : base(optionA, optionB, optionC, optionD) { }
            /// <summary>
            /// Returns a new instance built with the parameterless constructor, so none of the bool
            /// options this instance was created with are passed on.
            /// </summary>
            public override AppendResult Clone() { return new FileListView17.CompactMenu<ItemType>(); }
            /// <summary>
            /// Totals traced through the branches: 9 when the sync flag is false, 23 when it is
            /// true, and 24 when a GroupMarker is also appended.
            /// </summary>
            protected override void InitializeSteps() {
                List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] { 
                    new FileIdSort<ItemType>(false, false, false, false), new ImageTitleSort<ItemType>(true, false, false, false), new DateSortColumn<ItemType>(true, false, false, false), new TakenOnSortCriterion<ItemType>(true, false, false, false), new RatingSortColumn<ItemType>(true, true, false, false), 
                    new AuthorColumn<ItemType>(true, false, false, false), new AuthorSortColumn<ItemType>(true, false, false, false), new DoubleSortColumn<ItemType>(true, true, false, false), new ImageWidthColumn<ItemType>(true, true, false, false) });
                // Fourteen entries. CompactMenu is absent, so CreatedSortColumn follows
                // YearSortColumn directly and the group fills indices 9 through 22.
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new KeywordSortColumn<ItemType>(false, false, false, true), new ArtistSortColumn<ItemType>(false, false, false, true), new AlbumSortColumn<ItemType>(true, false, false, true), new YearSortColumn<ItemType>(true, true, true, false), new CreatedSortColumn<ItemType>(true, true, false, true),
                    new DurationSortColumn<ItemType>(false, false, true, false), new BitrateSortColumn<ItemType>(false, false, true, false), new HeightSortColumn<ItemType>(false, false, false, false), new ChannelSortColumn<ItemType>(true, true, true, false), new LengthSortColumn<ItemType>(true, true, true, false),
                    new ColorSortColumn<ItemType>(true, true, false, false), new TagSortColumn<ItemType>(true, true, false, false), new GenreSortColumn<ItemType>(true, true, false, false), new ReadOnlyTableLayout<ItemType>(true, true, false, true) });
                // With the 14-entry group, SettableColumn sits at index 23.
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new SettableColumn<ItemType>(false, false, false) });
                if (!DisableDefaultSort) {
                    foreach (AppendResult item in columns) { column = item; column.DisableDefaultSort = false; }
                    // The marker, if found, becomes the last entry at index 24.
                    if (ColumnSource != null) foreach (AppendResult candidate in ColumnSource.Columns) { column = candidate; if (column is GroupMarker) { columns.Add(column); break; } }
                }
                // The array replaces Items as a whole; the old array is not modified.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Derives from CreateTimeSort. Its builder leaves CreatedSortColumn out of its own
        /// conditional group, so the group has 14 entries.
        /// </summary>
        public class CreatedSortColumn<ItemType> : FileListView10.CreateTimeSort<ItemType> {
            public CreatedSortColumn() { }
            public CreatedSortColumn(bool optionA, bool optionB, bool optionD) : base(optionA, optionB, optionD) { }
            /// <summary>
            /// Forwards all four bools to CreateTimeSort.
            /// </summary>
            public CreatedSortColumn(bool optionA, bool optionB, bool optionC, bool optionD) : base(optionA, optionB, optionC, optionD) { }
            /// <summary>
            /// Clone ignores this instance's options and state and returns an unconfigured
            /// CreatedSortColumn.
            /// </summary>
            public override AppendResult Clone() { return new FileListView17.CreatedSortColumn<ItemType>(); }
            /// <summary>
            /// Same build order as the other owners: fixed nine, conditional fourteen,
            /// SettableColumn, then an optional GroupMarker.
            /// </summary>
            protected override void InitializeSteps() {
                List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] { 
                    new FileIdSort<ItemType>(false, false, false, false), new ImageTitleSort<ItemType>(true, false, false, false), new DateSortColumn<ItemType>(true, false, false, false), new TakenOnSortCriterion<ItemType>(true, false, false, false), new RatingSortColumn<ItemType>(true, true, false, false), 
                    new AuthorColumn<ItemType>(true, false, false, false), new AuthorSortColumn<ItemType>(true, false, false, false), new DoubleSortColumn<ItemType>(true, true, false, false), new ImageWidthColumn<ItemType>(true, true, false, false) });
                // CompactMenu is followed directly by DurationSortColumn here, because
                // CreatedSortColumn does not list itself.
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new KeywordSortColumn<ItemType>(false, false, false, true), new ArtistSortColumn<ItemType>(false, false, false, true), new AlbumSortColumn<ItemType>(true, false, false, true), new YearSortColumn<ItemType>(true, true, true, false), new CompactMenu<ItemType>(true, false, false, false),
                    new DurationSortColumn<ItemType>(false, false, true, false), new BitrateSortColumn<ItemType>(false, false, true, false), new HeightSortColumn<ItemType>(false, false, false, false), new ChannelSortColumn<ItemType>(true, true, true, false), new LengthSortColumn<ItemType>(true, true, true, false),
                    new ColorSortColumn<ItemType>(true, true, false, false), new TagSortColumn<ItemType>(true, true, false, false), new GenreSortColumn<ItemType>(true, true, false, false), new ReadOnlyTableLayout<ItemType>(true, true, false, true) });
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new SettableColumn<ItemType>(false, false, false) });
                // Skipped entirely when DisableDefaultSort is already true on this column.
                if (!DisableDefaultSort) {
                    foreach (AppendResult item in columns) { column = item; column.DisableDefaultSort = false; }
                    // Appends at most one entry, the first GroupMarker in enumeration order.
                    if (ColumnSource != null) foreach (AppendResult candidate in ColumnSource.Columns) { column = candidate; if (column is GroupMarker) { columns.Add(column); break; } }
                }
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Derives from IsDirectorySort and overrides InitializeChain rather than InitializeSteps.
        /// It builds the full 15-entry group as DefaultMenu does.
        /// </summary>
        public class AdvancedMenu<ItemType> : FileListView10.IsDirectorySort<ItemType> {
            public AdvancedMenu() { }
            public AdvancedMenu(bool optionA, bool optionB, bool optionD) : base(optionA, optionB, optionD) { }
            /// <summary>
            /// Forwards the four bools to IsDirectorySort unchanged.
            /// </summary>
            public AdvancedMenu(bool optionA, bool optionB, bool optionC, bool optionD) : base(optionA, optionB, optionC, optionD) { }
            /// <summary>
            /// Returns an AdvancedMenu created with no options.
            /// </summary>
            public override AppendResult Clone() { return new FileListView17.AdvancedMenu<ItemType>(); }
            /// <summary>
            /// Result length: 9, or 25 when the sync flag is true, or 26 when a GroupMarker is also
            /// found.
            /// </summary>
            protected override void InitializeChain() {
                List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] { 
                    new FileIdSort<ItemType>(false, false, false, false), new ImageTitleSort<ItemType>(true, false, false, false), new DateSortColumn<ItemType>(true, false, false, false), new TakenOnSortCriterion<ItemType>(true, false, false, false), new RatingSortColumn<ItemType>(true, true, false, false), 
                    new AuthorColumn<ItemType>(true, false, false, false), new AuthorSortColumn<ItemType>(true, false, false, false), new DoubleSortColumn<ItemType>(true, true, false, false), new ImageWidthColumn<ItemType>(true, true, false, false) });
                // All fifteen types are present, since AdvancedMenu is not one of the entry types.
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new KeywordSortColumn<ItemType>(false, false, false, true), new ArtistSortColumn<ItemType>(false, false, false, true), new AlbumSortColumn<ItemType>(true, false, false, true), new YearSortColumn<ItemType>(true, true, true, false), new CompactMenu<ItemType>(true, false, false, false),
                    new CreatedSortColumn<ItemType>(true, true, false, true), new DurationSortColumn<ItemType>(false, false, true, false), new BitrateSortColumn<ItemType>(false, false, true, false), new HeightSortColumn<ItemType>(false, false, false, false), new ChannelSortColumn<ItemType>(true, true, true, false), new LengthSortColumn<ItemType>(true, true, true, false),
                    new ColorSortColumn<ItemType>(true, true, false, false), new TagSortColumn<ItemType>(true, true, false, false), new GenreSortColumn<ItemType>(true, true, false, false), new ReadOnlyTableLayout<ItemType>(true, true, false, true) });
                // SettableColumn lands at index 24.
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new SettableColumn<ItemType>(false, false, false) });
                if (!DisableDefaultSort) {
                    foreach (AppendResult item in columns) { column = item; column.DisableDefaultSort = false; }
                    // The appended marker stays shared with ColumnSource.Columns.
                    if (ColumnSource != null) foreach (AppendResult candidate in ColumnSource.Columns) { column = candidate; if (column is GroupMarker) { columns.Add(column); break; } }
                }
                // Items receives the snapshot.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Derives from FileExistsFilter and overrides InitializeChain. Its conditional group omits
        /// DurationSortColumn itself.
        /// </summary>
        public class DurationSortColumn<ItemType> : FileListView10.FileExistsFilter<ItemType> {
            public DurationSortColumn() { }
            public DurationSortColumn(bool optionA, bool optionB, bool optionD) : base(optionA, optionB, optionD) { }
            /// <summary>
            /// Forwards the four bools to FileExistsFilter.
            /// </summary>
            public DurationSortColumn(bool optionA, bool optionB, bool optionC, bool optionD) : base(optionA, optionB, optionC, optionD) { }
            /// <summary>
            /// Returns a DurationSortColumn built without options.
            /// </summary>
            public override AppendResult Clone() { return new FileListView17.DurationSortColumn<ItemType>(); }
            /// <summary>
            /// Totals: 9, 24 with the sync flag set, or 25 with a GroupMarker.
            /// </summary>
            protected override void InitializeChain() {
                List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] { 
                    new FileIdSort<ItemType>(false, false, false, false), new ImageTitleSort<ItemType>(true, false, false, false), new DateSortColumn<ItemType>(true, false, false, false), new TakenOnSortCriterion<ItemType>(true, false, false, false), new RatingSortColumn<ItemType>(true, true, false, false), 
                    new AuthorColumn<ItemType>(true, false, false, false), new AuthorSortColumn<ItemType>(true, false, false, false), new DoubleSortColumn<ItemType>(true, true, false, false), new ImageWidthColumn<ItemType>(true, true, false, false) });
                // CreatedSortColumn is followed directly by BitrateSortColumn, because this type
                // leaves itself out.
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new KeywordSortColumn<ItemType>(false, false, false, true), new ArtistSortColumn<ItemType>(false, false, false, true), new AlbumSortColumn<ItemType>(true, false, false, true), new YearSortColumn<ItemType>(true, true, true, false), new CompactMenu<ItemType>(true, false, false, false),
                    new CreatedSortColumn<ItemType>(true, true, false, true), new BitrateSortColumn<ItemType>(false, false, true, false), new HeightSortColumn<ItemType>(false, false, false, false), new ChannelSortColumn<ItemType>(true, true, true, false), new LengthSortColumn<ItemType>(true, true, true, false),
                    new ColorSortColumn<ItemType>(true, true, false, false), new TagSortColumn<ItemType>(true, true, false, false), new GenreSortColumn<ItemType>(true, true, false, false), new ReadOnlyTableLayout<ItemType>(true, true, false, true) });
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new SettableColumn<ItemType>(false, false, false) });
                if (!DisableDefaultSort) {
                    // Resets DisableDefaultSort on each gathered entry before the marker is added.
                    foreach (AppendResult item in columns) { column = item; column.DisableDefaultSort = false; }
                    if (ColumnSource != null) foreach (AppendResult candidate in ColumnSource.Columns) { column = candidate; if (column is GroupMarker) { columns.Add(column); break; } }
                }
                // Publishes the new array to Items.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Derives from CreatedSort and overrides InitializeChain. Its conditional group omits
        /// BitrateSortColumn.
        /// </summary>
        public class BitrateSortColumn<ItemType> : FileListView10.CreatedSort<ItemType> {
            public BitrateSortColumn() { }
            public BitrateSortColumn(bool optionA, bool optionB, bool optionD) : base(optionA, optionB, optionD) { }
            /// <summary>
            /// Passes the four bools to CreatedSort.
            /// </summary>
            public BitrateSortColumn(bool optionA, bool optionB, bool optionC, bool optionD) : base(optionA, optionB, optionC, optionD) { }
            /// <summary>
            /// Returns a BitrateSortColumn built without options.
            /// </summary>
            public override AppendResult Clone() { return new FileListView17.BitrateSortColumn<ItemType>(); }
            /// <summary>
            /// Totals: 9, 24, or 25, depending on the sync flag and whether a GroupMarker is found.
            /// </summary>
            protected override void InitializeChain() {
                List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] { 
                    new FileIdSort<ItemType>(false, false, false, false), new ImageTitleSort<ItemType>(true, false, false, false), new DateSortColumn<ItemType>(true, false, false, false), new TakenOnSortCriterion<ItemType>(true, false, false, false), new RatingSortColumn<ItemType>(true, true, false, false), 
                    new AuthorColumn<ItemType>(true, false, false, false), new AuthorSortColumn<ItemType>(true, false, false, false), new DoubleSortColumn<ItemType>(true, true, false, false), new ImageWidthColumn<ItemType>(true, true, false, false) });
                // DurationSortColumn is followed directly by HeightSortColumn, because
                // BitrateSortColumn is absent.
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new KeywordSortColumn<ItemType>(false, false, false, true), new ArtistSortColumn<ItemType>(false, false, false, true), new AlbumSortColumn<ItemType>(true, false, false, true), new YearSortColumn<ItemType>(true, true, true, false), new CompactMenu<ItemType>(true, false, false, false),
                    new CreatedSortColumn<ItemType>(true, true, false, true), new DurationSortColumn<ItemType>(false, false, true, false), new HeightSortColumn<ItemType>(false, false, false, false), new ChannelSortColumn<ItemType>(true, true, true, false), new LengthSortColumn<ItemType>(true, true, true, false),
                    new ColorSortColumn<ItemType>(true, true, false, false), new TagSortColumn<ItemType>(true, true, false, false), new GenreSortColumn<ItemType>(true, true, false, false), new ReadOnlyTableLayout<ItemType>(true, true, false, true) });
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new SettableColumn<ItemType>(false, false, false) });
                if (!DisableDefaultSort) {
                    foreach (AppendResult item in columns) { column = item; column.DisableDefaultSort = false; }
                    // Adds nothing when ColumnSource is null.
                    if (ColumnSource != null) foreach (AppendResult candidate in ColumnSource.Columns) { column = candidate; if (column is GroupMarker) { columns.Add(column); break; } }
                }
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Derives from AccessedSort and overrides BuildFilters. Its conditional group omits
        /// HeightSortColumn.
        /// </summary>
        public class HeightSortColumn<ItemType> : FileListView10.AccessedSort<ItemType> {
            public HeightSortColumn() { }
            public HeightSortColumn(bool optionA, bool optionB, bool optionD) : base(optionA, optionB, optionD) { }
            /// <summary>
            /// Forwards the four bools to AccessedSort.
            /// </summary>
            public HeightSortColumn(bool optionA, bool optionB, bool optionC, bool optionD) : base(optionA, optionB, optionC, optionD) { }
            /// <summary>
            /// Returns a HeightSortColumn built without options.
            /// </summary>
            public override AppendResult Clone() { return new FileListView17.HeightSortColumn<ItemType>(); }
            /// <summary>
            /// Totals: 9, 24, or 25, following the same flag checks as the other owners.
            /// </summary>
            protected override void BuildFilters() {
                List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] { 
                    new FileIdSort<ItemType>(false, false, false, false), new ImageTitleSort<ItemType>(true, false, false, false), new DateSortColumn<ItemType>(true, false, false, false), new TakenOnSortCriterion<ItemType>(true, false, false, false), new RatingSortColumn<ItemType>(true, true, false, false), 
                    new AuthorColumn<ItemType>(true, false, false, false), new AuthorSortColumn<ItemType>(true, false, false, false), new DoubleSortColumn<ItemType>(true, true, false, false), new ImageWidthColumn<ItemType>(true, true, false, false) });
                // BitrateSortColumn is followed directly by ChannelSortColumn, because
                // HeightSortColumn is absent.
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new KeywordSortColumn<ItemType>(false, false, false, true), new ArtistSortColumn<ItemType>(false, false, false, true), new AlbumSortColumn<ItemType>(true, false, false, true), new YearSortColumn<ItemType>(true, true, true, false), new CompactMenu<ItemType>(true, false, false, false),
                    new CreatedSortColumn<ItemType>(true, true, false, true), new DurationSortColumn<ItemType>(false, false, true, false), new BitrateSortColumn<ItemType>(false, false, true, false), new ChannelSortColumn<ItemType>(true, true, true, false), new LengthSortColumn<ItemType>(true, true, true, false),
                    new ColorSortColumn<ItemType>(true, true, false, false), new TagSortColumn<ItemType>(true, true, false, false), new GenreSortColumn<ItemType>(true, true, false, false), new ReadOnlyTableLayout<ItemType>(true, true, false, true) });
                // SettableColumn lands at index 23.
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new SettableColumn<ItemType>(false, false, false) });
                if (!DisableDefaultSort) {
                    foreach (AppendResult item in columns) { column = item; column.DisableDefaultSort = false; }
                    // The scan stops at the first GroupMarker.
                    if (ColumnSource != null) foreach (AppendResult candidate in ColumnSource.Columns) { column = candidate; if (column is GroupMarker) { columns.Add(column); break; } }
                }
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Derives from ArchiveFilter and overrides BuildFilters. Like DefaultMenu and
        /// AdvancedMenu, it keeps all fifteen conditional entries.
        /// </summary>
        public class ViewMenu<ItemType> : FileListView10.ArchiveFilter<ItemType> {
            public ViewMenu() { }
            public ViewMenu(bool optionA, bool optionB, bool optionD) : base(optionA, optionB, optionD) { }
            /// <summary>
            /// Forwards the four bools to ArchiveFilter.
            /// </summary>
            public ViewMenu(bool optionA, bool optionB, bool optionC, bool optionD) : base(optionA, optionB, optionC, optionD) { }
            /// <summary>
            /// Returns a ViewMenu built without options.
            /// </summary>
            public override AppendResult Clone() { return new FileListView17.ViewMenu<ItemType>(); }
            /// <summary>
            /// Totals: 9, 25, or 26, depending on the sync flag and the GroupMarker.
            /// </summary>
            protected override void BuildFilters() {
                List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] { 
                    new FileIdSort<ItemType>(false, false, false, false), new ImageTitleSort<ItemType>(true, false, false, false), new DateSortColumn<ItemType>(true, false, false, false), new TakenOnSortCriterion<ItemType>(true, false, false, false), new RatingSortColumn<ItemType>(true, true, false, false), 
                    new AuthorColumn<ItemType>(true, false, false, false), new AuthorSortColumn<ItemType>(true, false, false, false), new DoubleSortColumn<ItemType>(true, true, false, false), new ImageWidthColumn<ItemType>(true, true, false, false) });
                // The group is complete, because ViewMenu is not among its entry types.
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new KeywordSortColumn<ItemType>(false, false, false, true), new ArtistSortColumn<ItemType>(false, false, false, true), new AlbumSortColumn<ItemType>(true, false, false, true), new YearSortColumn<ItemType>(true, true, true, false), new CompactMenu<ItemType>(true, false, false, false),
                    new CreatedSortColumn<ItemType>(true, true, false, true), new DurationSortColumn<ItemType>(false, false, true, false), new BitrateSortColumn<ItemType>(false, false, true, false), new HeightSortColumn<ItemType>(false, false, false, false), new ChannelSortColumn<ItemType>(true, true, true, false), new LengthSortColumn<ItemType>(true, true, true, false),
                    new ColorSortColumn<ItemType>(true, true, false, false), new TagSortColumn<ItemType>(true, true, false, false), new GenreSortColumn<ItemType>(true, true, false, false), new ReadOnlyTableLayout<ItemType>(true, true, false, true) });
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new SettableColumn<ItemType>(false, false, false) });
                // This block runs only while this menu's DisableDefaultSort is false.
                if (!DisableDefaultSort) {
                    foreach (AppendResult item in columns) { column = item; column.DisableDefaultSort = false; }
                    if (ColumnSource != null) foreach (AppendResult candidate in ColumnSource.Columns) { column = candidate; if (column is GroupMarker) { columns.Add(column); break; } }
                }
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Derives from AttributeSort and overrides BuildFilters. Its conditional group omits
        /// ChannelSortColumn.
        /// </summary>
        public class ChannelSortColumn<ItemType> : FileListView10.AttributeSort<ItemType> {
            public ChannelSortColumn() { }
            public ChannelSortColumn(bool optionA, bool optionB, bool optionD) : base(optionA, optionB, optionD) { }
            /// <summary>
            /// Forwards the four bools to AttributeSort.
            /// </summary>
            public ChannelSortColumn(bool optionA, bool optionB, bool optionC, bool optionD) : base(optionA, optionB, optionC, optionD) { }
            /// <summary>
            /// Returns a ChannelSortColumn built without options.
            /// </summary>
            public override AppendResult Clone() { return new FileListView17.ChannelSortColumn<ItemType>(); }
            /// <summary>
            /// Totals: 9, 24, or 25, following the same flag checks.
            /// </summary>
            protected override void BuildFilters() {
                List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] { 
                    new FileIdSort<ItemType>(false, false, false, false), new ImageTitleSort<ItemType>(true, false, false, false), new DateSortColumn<ItemType>(true, false, false, false), new TakenOnSortCriterion<ItemType>(true, false, false, false), new RatingSortColumn<ItemType>(true, true, false, false), 
                    new AuthorColumn<ItemType>(true, false, false, false), new AuthorSortColumn<ItemType>(true, false, false, false), new DoubleSortColumn<ItemType>(true, true, false, false), new ImageWidthColumn<ItemType>(true, true, false, false) });
                // HeightSortColumn is followed directly by LengthSortColumn, because
                // ChannelSortColumn is absent.
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new KeywordSortColumn<ItemType>(false, false, false, true), new ArtistSortColumn<ItemType>(false, false, false, true), new AlbumSortColumn<ItemType>(true, false, false, true), new YearSortColumn<ItemType>(true, true, true, false), new CompactMenu<ItemType>(true, false, false, false),
                    new CreatedSortColumn<ItemType>(true, true, false, true), new DurationSortColumn<ItemType>(false, false, true, false), new BitrateSortColumn<ItemType>(false, false, true, false), new HeightSortColumn<ItemType>(false, false, false, false), new LengthSortColumn<ItemType>(true, true, true, false),
                    new ColorSortColumn<ItemType>(true, true, false, false), new TagSortColumn<ItemType>(true, true, false, false), new GenreSortColumn<ItemType>(true, true, false, false), new ReadOnlyTableLayout<ItemType>(true, true, false, true) });
                if (FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[] { 
                    new SettableColumn<ItemType>(false, false, false) });
                if (!DisableDefaultSort) {
                    foreach (AppendResult item in columns) { column = item; column.DisableDefaultSort = false; }
                    // The GroupMarker is taken from ColumnSource as is and becomes the last entry.
                    if (ColumnSource != null) foreach (AppendResult candidate in ColumnSource.Columns) { column = candidate; if (column is GroupMarker) { columns.Add(column); break; } }
                }
                // Items is replaced with the newly built array.
                Items = columns.ToArray();
            }
        }
        public partial class MinimalMenu<ItemType> : FileListView10.DefaultColumnSet<ItemType> {
            /// <summary>
            /// Takes no options and has an empty body, so construction is whatever
            /// DefaultColumnSet's parameterless constructor does.
            /// </summary>
            public MinimalMenu() { }
        }
    }
}
