/*
 * Builds the child entry lists for a family of generic types nested in FileListView6, each list
 * stored as an array of AppendResult in Items. Every list-building method follows the same
 * sequence. It starts from a fixed head of entries and appends further groups, but only while the
 * static FileSystemSyncView.IsInitialized reads true at each check. Then, when the instance's own
 * DisableDefaultSort is false, it clears that flag on every entry and appends the first
 * GroupMarker found in ColumnSource.Columns. FolderItem, FileItem, ArchiveItem, DateColumn,
 * GroupedColumn, PathColumn and AttributesColumn each leave themselves out of the list they build,
 * while listing the others. Each type also has a factory override that returns a fresh instance
 * from its parameterless constructor.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System.Windows;

    public partial class FileListView6 : DependencyObject, IPagedDocument {
        public partial class DefaultColumnSet<ItemType> : FileListView9.MediaUriSortColumn<ItemType> {
            /// <summary>
            /// Rebuilds Items from scratch each time it runs. With IsInitialized true and
            /// DisableDefaultSort false, the result has 7 + 3 + 15 + 1 = 26 entries, or 27 when
            /// ColumnSource holds a GroupMarker. With IsInitialized false it has only the seven
            /// head entries, or eight with the marker.
            /// </summary>
            protected override void InitializeColumns() {
                // Entries keep the order in which they are added here, and ToArray at the end
                // copies them into Items in that same order. The position of each group below is
                // therefore its final position.
                System.Collections.Generic.List<AppendResult> columns;
                // Scratch variable reused by both loops below; it holds the entry currently being
                // handled.
                AppendResult column;
                // The seven-entry head is added whatever the flags say. For the constructors
                // declared in this file, the four booleans mean visible, sortable, filterable and
                // readOnly, in that order.
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new FileListView6.FileIdColumn<ItemType>(false, false, false, false),
                            new FileListView6.IconColumn<ItemType>(true, false, false, true),
                            new FileListView6.ThumbnailColumn<ItemType>(true, true, false, false),
                            new FileListView6.ModifiedColumn<ItemType>(true, true, false, false),
                            new FileListView6.CreatedColumn<ItemType>(true, true, false, false),
                            new FileListView6.AccessedColumn<ItemType>(true, true, false, false),
                            new FileListView6.ExtensionColumn<ItemType>(true, true, false, false)});
                // IsInitialized is read again before each of the three groups, so each group is
                // appended only if the property is true at its own check. The groups always keep
                // this relative order.
                if (FileSystemSyncView.IsInitialized) {
                    // All three of FolderItem, FileItem and ArchiveItem enter here, whereas each
                    // of those types omits itself from the list it builds for itself.
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.FolderItem<ItemType>(true, false, false, false),
                                new FileListView6.FileItem<ItemType>(true, false, false, false),
                                new FileListView6.ArchiveItem<ItemType>(true, true, false, false)});
                }
                // Fifteen entries. By the constructors in this file, DateColumn(false, false,
                // false, true) is not visible, not sortable, not filterable and read-only.
                // AttributesColumn(true, true, true, false) is visible, sortable, filterable and
                // not read-only.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.DateColumn<ItemType>(false, false, false, true),
                                new FileListView6.GroupedColumn<ItemType>(false, false, false, true),
                                new FileListView6.PathColumn<ItemType>(true, false, false, true),
                                new FileListView6.AttributesColumn<ItemType>(true, true, true, false),
                                new FileListView6.CommentColumn<ItemType>(true, false, false, false),
                                new FileListView6.ExportColumn<ItemType>(true, true, false, true),
                                new FileListView6.ChecksumColumn<ItemType>(false, false, true, false),
                                new FileListView6.CachedItem<ItemType>(false, false, true, false),
                                new FileListView6.DebugToolbarLayout<ItemType>(false, false, false, false),
                                new FileListView6.ArchiveToolbarLayout<ItemType>(true, true, true, false),
                                new FileListView6.FlagColumn<ItemType>(true, true, true, false),
                                new FileListView6.FlatLayout<ItemType>(true, true, false, false),
                                new FileListView6.MaskedColumn<ItemType>(true, true, false, false),
                                new FileListView6.ColumnSet<ItemType>(true, true, false, false),
                                new FileListView6.AlternateColumnSet<ItemType>(true, true, false, true)});
                }
                // ActionColumn uses the three-boolean form (visible, sortable, readOnly), so no
                // filterable value is passed. When added, it is the last built entry; only a
                // GroupMarker can follow it.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.ActionColumn<ItemType>(false, false, false)});
                }
                // When this set's own DisableDefaultSort is true, the whole block is skipped. The
                // entries keep whatever value their constructors left, and no marker is looked up.
                if ((DisableDefaultSort == false)) {
                    // Only the entries gathered so far are cleared. The marker appended below is
                    // added after this loop, so its DisableDefaultSort is left as it is.
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // With a null ColumnSource the marker search is skipped and the list is used
                    // exactly as built.
                    if ((this.ColumnSource != null)) {
                        // The scan stops at the first GroupMarker, so at most one marker is
                        // appended however many ColumnSource.Columns holds. If it holds none,
                        // nothing is added.
                        foreach (AppendResult sourceColumn in this.ColumnSource.Columns) {
                            column = sourceColumn;
                            if ((column is GroupMarker)) {
                                // The marker becomes the final entry, after ActionColumn when that
                                // group was added.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // A new array replaces whatever Items held before, so a later run discards the
                // earlier entries and uses freshly constructed ones.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Its own list comes from InitializeChildren. That list holds the seven-entry head plus
        /// FileItem and ArchiveItem, but never FolderItem itself. DefaultColumnSet, FileItem,
        /// ArchiveItem, DateColumn, GroupedColumn, PathColumn, AttributesColumn and
        /// PermissionsColumn all list it, always as (true, false, false, false): visible, not
        /// sortable, not filterable, not read-only.
        /// </summary>
        public class FolderItem<ItemType> : FileListView9.FileIdEqualityFilter<ItemType> {
            /// <summary>
            /// Used by CreateInstance. It forwards no flags, so the base type's parameterless
            /// constructor runs implicitly.
            /// </summary>
            public FolderItem() {
            }

            /// <summary>
            /// Three-flag form; visible, sortable and readOnly are passed to the base unchanged.
            /// </summary>
            public FolderItem(bool visible, bool sortable, bool readOnly) : 
                    base(visible, sortable, readOnly) {
            }

            /// <summary>
            /// Four-flag form, the one every list in this file uses when it builds a FolderItem.
            /// </summary>
            public FolderItem(bool visible, bool sortable, bool filterable, bool readOnly) : 
                    base(visible, sortable, filterable, readOnly) {
            }

            /// <summary>
            /// The result comes from the parameterless constructor, so none of this instance's
            /// flags or entries carry over to it.
            /// </summary>
            public override AppendResult CreateInstance() {
                return new FolderItem<ItemType>();
            }

            /// <summary>
            /// Same steps as DefaultColumnSet.InitializeColumns, except the second group has two
            /// entries instead of three. With IsInitialized true that gives 7 + 2 + 15 + 1 = 25
            /// entries, plus one for a found GroupMarker.
            /// </summary>
            protected override void InitializeChildren() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                // Same seven head entries, with the same flags, as DefaultColumnSet.
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new FileListView6.FileIdColumn<ItemType>(false, false, false, false),
                            new FileListView6.IconColumn<ItemType>(true, false, false, true),
                            new FileListView6.ThumbnailColumn<ItemType>(true, true, false, false),
                            new FileListView6.ModifiedColumn<ItemType>(true, true, false, false),
                            new FileListView6.CreatedColumn<ItemType>(true, true, false, false),
                            new FileListView6.AccessedColumn<ItemType>(true, true, false, false),
                            new FileListView6.ExtensionColumn<ItemType>(true, true, false, false)});
                // FolderItem is absent here; only its two siblings are appended.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.FileItem<ItemType>(true, false, false, false),
                                new FileListView6.ArchiveItem<ItemType>(true, true, false, false)});
                }
                // Identical fifteen-entry group to the one in DefaultColumnSet, in the same order.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.DateColumn<ItemType>(false, false, false, true),
                                new FileListView6.GroupedColumn<ItemType>(false, false, false, true),
                                new FileListView6.PathColumn<ItemType>(true, false, false, true),
                                new FileListView6.AttributesColumn<ItemType>(true, true, true, false),
                                new FileListView6.CommentColumn<ItemType>(true, false, false, false),
                                new FileListView6.ExportColumn<ItemType>(true, true, false, true),
                                new FileListView6.ChecksumColumn<ItemType>(false, false, true, false),
                                new FileListView6.CachedItem<ItemType>(false, false, true, false),
                                new FileListView6.DebugToolbarLayout<ItemType>(false, false, false, false),
                                new FileListView6.ArchiveToolbarLayout<ItemType>(true, true, true, false),
                                new FileListView6.FlagColumn<ItemType>(true, true, true, false),
                                new FileListView6.FlatLayout<ItemType>(true, true, false, false),
                                new FileListView6.MaskedColumn<ItemType>(true, true, false, false),
                                new FileListView6.ColumnSet<ItemType>(true, true, false, false),
                                new FileListView6.AlternateColumnSet<ItemType>(true, true, false, true)});
                }
                // A third separate read of IsInitialized; ActionColumn is added only if this check
                // is true.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.ActionColumn<ItemType>(false, false, false)});
                }
                // Skipped entirely when this FolderItem's DisableDefaultSort is true.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // A null ColumnSource means no marker is appended.
                    if ((this.ColumnSource != null)) {
                        foreach (AppendResult sourceColumn in this.ColumnSource.Columns) {
                            column = sourceColumn;
                            // The first GroupMarker ends the scan; any later ones are never added.
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Replaces Items with the newly built array.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Follows the same pattern as FolderItem, with its factory named CreateCopy. Its own list
        /// carries FolderItem and ArchiveItem but not FileItem. Every list in this file that
        /// includes it builds it as (true, false, false, false).
        /// </summary>
        public class FileItem<ItemType> : FileListView9.FileIdOrderFilter<ItemType> {
            /// <summary>
            /// Parameterless form, used by CreateCopy; no flags are forwarded to the base.
            /// </summary>
            public FileItem() {
            }

            /// <summary>
            /// Three-flag form: visible, sortable, readOnly.
            /// </summary>
            public FileItem(bool visible, bool sortable, bool readOnly) : 
                    base(visible, sortable, readOnly) {
            }

            /// <summary>
            /// Four-flag form used by all lists in this file that contain a FileItem.
            /// </summary>
            public FileItem(bool visible, bool sortable, bool filterable, bool readOnly) : 
                    base(visible, sortable, filterable, readOnly) {
            }

            /// <summary>
            /// Returns a fresh FileItem from the parameterless constructor. Nothing of this
            /// instance's flags or entries is carried over.
            /// </summary>
            public override AppendResult CreateCopy() {
                return new FileItem<ItemType>();
            }

            /// <summary>
            /// With IsInitialized true and no marker, the result is 7 + 2 + 15 + 1 = 25 entries.
            /// With IsInitialized false, it is the seven head entries alone.
            /// </summary>
            protected override void InitializeChildren() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new FileListView6.FileIdColumn<ItemType>(false, false, false, false),
                            new FileListView6.IconColumn<ItemType>(true, false, false, true),
                            new FileListView6.ThumbnailColumn<ItemType>(true, true, false, false),
                            new FileListView6.ModifiedColumn<ItemType>(true, true, false, false),
                            new FileListView6.CreatedColumn<ItemType>(true, true, false, false),
                            new FileListView6.AccessedColumn<ItemType>(true, true, false, false),
                            new FileListView6.ExtensionColumn<ItemType>(true, true, false, false)});
                // FileItem leaves itself out; FolderItem and ArchiveItem are appended in that
                // order.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.FolderItem<ItemType>(true, false, false, false),
                                new FileListView6.ArchiveItem<ItemType>(true, true, false, false)});
                }
                // The fifteen-entry group matches the one used by DefaultColumnSet and FolderItem.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.DateColumn<ItemType>(false, false, false, true),
                                new FileListView6.GroupedColumn<ItemType>(false, false, false, true),
                                new FileListView6.PathColumn<ItemType>(true, false, false, true),
                                new FileListView6.AttributesColumn<ItemType>(true, true, true, false),
                                new FileListView6.CommentColumn<ItemType>(true, false, false, false),
                                new FileListView6.ExportColumn<ItemType>(true, true, false, true),
                                new FileListView6.ChecksumColumn<ItemType>(false, false, true, false),
                                new FileListView6.CachedItem<ItemType>(false, false, true, false),
                                new FileListView6.DebugToolbarLayout<ItemType>(false, false, false, false),
                                new FileListView6.ArchiveToolbarLayout<ItemType>(true, true, true, false),
                                new FileListView6.FlagColumn<ItemType>(true, true, true, false),
                                new FileListView6.FlatLayout<ItemType>(true, true, false, false),
                                new FileListView6.MaskedColumn<ItemType>(true, true, false, false),
                                new FileListView6.ColumnSet<ItemType>(true, true, false, false),
                                new FileListView6.AlternateColumnSet<ItemType>(true, true, false, true)});
                }
                // ActionColumn is added after the fifteen-entry group only when this check passes.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.ActionColumn<ItemType>(false, false, false)});
                }
                // Clearing happens only when this FileItem's own DisableDefaultSort is false.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    if ((this.ColumnSource != null)) {
                        foreach (AppendResult sourceColumn in this.ColumnSource.Columns) {
                            column = sourceColumn;
                            // Only an entry that is a GroupMarker is taken, and only the first
                            // one.
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // The old Items array, if any, is replaced and not merged.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Its own list contains FolderItem and FileItem but not ArchiveItem. Unlike those two,
        /// every list in this file builds it as (true, true, false, false), so it is both visible
        /// and sortable.
        /// </summary>
        public class ArchiveItem<ItemType> : FileListView9.FileIdGroupFilter<ItemType> {
            /// <summary>
            /// Parameterless form, used by CreateCopy.
            /// </summary>
            public ArchiveItem() {
            }

            /// <summary>
            /// Three-flag form passing visible, sortable and readOnly through.
            /// </summary>
            public ArchiveItem(bool visible, bool sortable, bool readOnly) : 
                    base(visible, sortable, readOnly) {
            }

            /// <summary>
            /// Four-flag form used whenever a list in this file includes ArchiveItem.
            /// </summary>
            public ArchiveItem(bool visible, bool sortable, bool filterable, bool readOnly) : 
                    base(visible, sortable, filterable, readOnly) {
            }

            /// <summary>
            /// Produces a new ArchiveItem without this instance's flags or entries.
            /// </summary>
            public override AppendResult CreateCopy() {
                return new ArchiveItem<ItemType>();
            }

            /// <summary>
            /// Same sequence as FolderItem and FileItem. Its two-entry group is FolderItem then
            /// FileItem, giving 25 entries when every IsInitialized check passes and no marker is
            /// found.
            /// </summary>
            protected override void InitializeChildren() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new FileListView6.FileIdColumn<ItemType>(false, false, false, false),
                            new FileListView6.IconColumn<ItemType>(true, false, false, true),
                            new FileListView6.ThumbnailColumn<ItemType>(true, true, false, false),
                            new FileListView6.ModifiedColumn<ItemType>(true, true, false, false),
                            new FileListView6.CreatedColumn<ItemType>(true, true, false, false),
                            new FileListView6.AccessedColumn<ItemType>(true, true, false, false),
                            new FileListView6.ExtensionColumn<ItemType>(true, true, false, false)});
                // Second group: the two siblings, with ArchiveItem itself left out.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.FolderItem<ItemType>(true, false, false, false),
                                new FileListView6.FileItem<ItemType>(true, false, false, false)});
                }
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.DateColumn<ItemType>(false, false, false, true),
                                new FileListView6.GroupedColumn<ItemType>(false, false, false, true),
                                new FileListView6.PathColumn<ItemType>(true, false, false, true),
                                new FileListView6.AttributesColumn<ItemType>(true, true, true, false),
                                new FileListView6.CommentColumn<ItemType>(true, false, false, false),
                                new FileListView6.ExportColumn<ItemType>(true, true, false, true),
                                new FileListView6.ChecksumColumn<ItemType>(false, false, true, false),
                                new FileListView6.CachedItem<ItemType>(false, false, true, false),
                                new FileListView6.DebugToolbarLayout<ItemType>(false, false, false, false),
                                new FileListView6.ArchiveToolbarLayout<ItemType>(true, true, true, false),
                                new FileListView6.FlagColumn<ItemType>(true, true, true, false),
                                new FileListView6.FlatLayout<ItemType>(true, true, false, false),
                                new FileListView6.MaskedColumn<ItemType>(true, true, false, false),
                                new FileListView6.ColumnSet<ItemType>(true, true, false, false),
                                new FileListView6.AlternateColumnSet<ItemType>(true, true, false, true)});
                }
                // ActionColumn again takes the three-flag form.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.ActionColumn<ItemType>(false, false, false)});
                }
                // Both the clearing loop and the marker search depend on this instance's
                // DisableDefaultSort being false.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    if ((this.ColumnSource != null)) {
                        foreach (AppendResult sourceColumn in this.ColumnSource.Columns) {
                            column = sourceColumn;
                            // At most one GroupMarker is appended, and it always goes last.
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items receives a fresh array on each run.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Builds a shorter list through InitializeColumns, and its factory is named CreateEmpty.
        /// The head has four entries instead of seven, with no icon, thumbnail, time or extension
        /// entries, and only two IsInitialized-guarded groups follow. Every list in this file
        /// builds it as (false, false, false, true).
        /// </summary>
        public class DateColumn<ItemType> : FileListView10.DateSort<ItemType> {
            /// <summary>
            /// Parameterless form, used by CreateEmpty.
            /// </summary>
            public DateColumn() {
            }

            /// <summary>
            /// Three-flag form: visible, sortable, readOnly.
            /// </summary>
            public DateColumn(bool visible, bool sortable, bool readOnly) : 
                    base(visible, sortable, readOnly) {
            }

            /// <summary>
            /// Four-flag form; all lists here call it with only readOnly set.
            /// </summary>
            public DateColumn(bool visible, bool sortable, bool filterable, bool readOnly) : 
                    base(visible, sortable, filterable, readOnly) {
            }

            /// <summary>
            /// Returns a new DateColumn with none of this instance's flags or entries.
            /// </summary>
            public override AppendResult CreateEmpty() {
                return new DateColumn<ItemType>();
            }

            /// <summary>
            /// With IsInitialized true and no marker, the result is 4 + 14 + 1 = 19 entries. With
            /// IsInitialized false, only the four head entries remain, or five with a marker.
            /// </summary>
            protected override void InitializeColumns() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                // The four-entry head starts with FileIdColumn, followed by the three item types
                // with their usual flags.
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new FileListView6.FileIdColumn<ItemType>(false, false, false, false),
                            new FileListView6.FolderItem<ItemType>(true, false, false, false),
                            new FileListView6.FileItem<ItemType>(true, false, false, false),
                            new FileListView6.ArchiveItem<ItemType>(true, true, false, false)});
                // Fourteen entries: the usual fifteen-entry group with DateColumn removed.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.GroupedColumn<ItemType>(false, false, false, true),
                                new FileListView6.PathColumn<ItemType>(true, false, false, true),
                                new FileListView6.AttributesColumn<ItemType>(true, true, true, false),
                                new FileListView6.CommentColumn<ItemType>(true, false, false, false),
                                new FileListView6.ExportColumn<ItemType>(true, true, false, true),
                                new FileListView6.ChecksumColumn<ItemType>(false, false, true, false),
                                new FileListView6.CachedItem<ItemType>(false, false, true, false),
                                new FileListView6.DebugToolbarLayout<ItemType>(false, false, false, false),
                                new FileListView6.ArchiveToolbarLayout<ItemType>(true, true, true, false),
                                new FileListView6.FlagColumn<ItemType>(true, true, true, false),
                                new FileListView6.FlatLayout<ItemType>(true, true, false, false),
                                new FileListView6.MaskedColumn<ItemType>(true, true, false, false),
                                new FileListView6.ColumnSet<ItemType>(true, true, false, false),
                                new FileListView6.AlternateColumnSet<ItemType>(true, true, false, true)});
                }
                // The trailing ActionColumn has its own IsInitialized check.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.ActionColumn<ItemType>(false, false, false)});
                }
                // Runs only when this DateColumn's own DisableDefaultSort is false.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    if ((this.ColumnSource != null)) {
                        foreach (AppendResult sourceColumn in this.ColumnSource.Columns) {
                            column = sourceColumn;
                            // The first GroupMarker found ends the scan.
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Replaces Items with the new array.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Follows the same four-entry-head layout as DateColumn, with GroupedColumn omitted from
        /// its own second group. Every list in this file builds it as (false, false, false, true).
        /// </summary>
        public class GroupedColumn<ItemType> : FileListView10.HiddenFilter<ItemType> {
            /// <summary>
            /// Parameterless form, used by CreateInstance.
            /// </summary>
            public GroupedColumn() {
            }

            /// <summary>
            /// Three-flag form.
            /// </summary>
            public GroupedColumn(bool visible, bool sortable, bool readOnly) : 
                    base(visible, sortable, readOnly) {
            }

            /// <summary>
            /// Four-flag form used by every list in this file that includes GroupedColumn.
            /// </summary>
            public GroupedColumn(bool visible, bool sortable, bool filterable, bool readOnly) : 
                    base(visible, sortable, filterable, readOnly) {
            }

            /// <summary>
            /// New instance, with no flags or entries copied from this one.
            /// </summary>
            public override AppendResult CreateInstance() {
                return new GroupedColumn<ItemType>();
            }

            /// <summary>
            /// With every IsInitialized check true, the result is 4 + 14 + 1 = 19 entries, plus an
            /// optional trailing GroupMarker.
            /// </summary>
            protected override void InitializeColumns() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new FileListView6.FileIdColumn<ItemType>(false, false, false, false),
                            new FileListView6.FolderItem<ItemType>(true, false, false, false),
                            new FileListView6.FileItem<ItemType>(true, false, false, false),
                            new FileListView6.ArchiveItem<ItemType>(true, true, false, false)});
                // DateColumn is present here, but GroupedColumn itself is not.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.DateColumn<ItemType>(false, false, false, true),
                                new FileListView6.PathColumn<ItemType>(true, false, false, true),
                                new FileListView6.AttributesColumn<ItemType>(true, true, true, false),
                                new FileListView6.CommentColumn<ItemType>(true, false, false, false),
                                new FileListView6.ExportColumn<ItemType>(true, true, false, true),
                                new FileListView6.ChecksumColumn<ItemType>(false, false, true, false),
                                new FileListView6.CachedItem<ItemType>(false, false, true, false),
                                new FileListView6.DebugToolbarLayout<ItemType>(false, false, false, false),
                                new FileListView6.ArchiveToolbarLayout<ItemType>(true, true, true, false),
                                new FileListView6.FlagColumn<ItemType>(true, true, true, false),
                                new FileListView6.FlatLayout<ItemType>(true, true, false, false),
                                new FileListView6.MaskedColumn<ItemType>(true, true, false, false),
                                new FileListView6.ColumnSet<ItemType>(true, true, false, false),
                                new FileListView6.AlternateColumnSet<ItemType>(true, true, false, true)});
                }
                // ActionColumn is guarded by a separate IsInitialized read.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.ActionColumn<ItemType>(false, false, false)});
                }
                // Skipped when this GroupedColumn's own DisableDefaultSort is true.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    if ((this.ColumnSource != null)) {
                        foreach (AppendResult sourceColumn in this.ColumnSource.Columns) {
                            column = sourceColumn;
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items is overwritten with the newly built array.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Another four-entry-head list builder; PathColumn is missing from its own group. Every
        /// list in this file builds it as (true, false, false, true): visible and read-only, but
        /// neither sortable nor filterable.
        /// </summary>
        public class PathColumn<ItemType> : FileListView10.FolderFilter<ItemType> {
            /// <summary>
            /// Parameterless form, used by CreateInstance.
            /// </summary>
            public PathColumn() {
            }

            /// <summary>
            /// Three-flag form.
            /// </summary>
            public PathColumn(bool visible, bool sortable, bool readOnly) : 
                    base(visible, sortable, readOnly) {
            }

            /// <summary>
            /// Four-flag form, the one the lists in this file call.
            /// </summary>
            public PathColumn(bool visible, bool sortable, bool filterable, bool readOnly) : 
                    base(visible, sortable, filterable, readOnly) {
            }

            /// <summary>
            /// Returns a blank PathColumn from the parameterless constructor.
            /// </summary>
            public override AppendResult CreateInstance() {
                return new PathColumn<ItemType>();
            }

            /// <summary>
            /// The result is 4 + 14 + 1 = 19 entries when both IsInitialized checks pass, then one
            /// more if a GroupMarker is found.
            /// </summary>
            protected override void InitializeColumns() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new FileListView6.FileIdColumn<ItemType>(false, false, false, false),
                            new FileListView6.FolderItem<ItemType>(true, false, false, false),
                            new FileListView6.FileItem<ItemType>(true, false, false, false),
                            new FileListView6.ArchiveItem<ItemType>(true, true, false, false)});
                // The group holds DateColumn and GroupedColumn but omits PathColumn.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.DateColumn<ItemType>(false, false, false, true),
                                new FileListView6.GroupedColumn<ItemType>(false, false, false, true),
                                new FileListView6.AttributesColumn<ItemType>(true, true, true, false),
                                new FileListView6.CommentColumn<ItemType>(true, false, false, false),
                                new FileListView6.ExportColumn<ItemType>(true, true, false, true),
                                new FileListView6.ChecksumColumn<ItemType>(false, false, true, false),
                                new FileListView6.CachedItem<ItemType>(false, false, true, false),
                                new FileListView6.DebugToolbarLayout<ItemType>(false, false, false, false),
                                new FileListView6.ArchiveToolbarLayout<ItemType>(true, true, true, false),
                                new FileListView6.FlagColumn<ItemType>(true, true, true, false),
                                new FileListView6.FlatLayout<ItemType>(true, true, false, false),
                                new FileListView6.MaskedColumn<ItemType>(true, true, false, false),
                                new FileListView6.ColumnSet<ItemType>(true, true, false, false),
                                new FileListView6.AlternateColumnSet<ItemType>(true, true, false, true)});
                }
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.ActionColumn<ItemType>(false, false, false)});
                }
                // Only this instance's DisableDefaultSort decides whether entries are cleared and
                // a marker is sought.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    if ((this.ColumnSource != null)) {
                        foreach (AppendResult sourceColumn in this.ColumnSource.Columns) {
                            column = sourceColumn;
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // The assignment replaces any earlier Items array.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Four-entry-head builder that leaves AttributesColumn out of its own group. It is the
        /// only type declared in this file that every list builds as filterable, always as (true,
        /// true, true, false).
        /// </summary>
        public class AttributesColumn<ItemType> : FileListView10.ExtensionSort<ItemType> {
            /// <summary>
            /// Parameterless form, used by CreateInstance.
            /// </summary>
            public AttributesColumn() {
            }

            /// <summary>
            /// Three-flag form.
            /// </summary>
            public AttributesColumn(bool visible, bool sortable, bool readOnly) : 
                    base(visible, sortable, readOnly) {
            }

            /// <summary>
            /// Four-flag form, the one used by every list in this file that includes
            /// AttributesColumn.
            /// </summary>
            public AttributesColumn(bool visible, bool sortable, bool filterable, bool readOnly) : 
                    base(visible, sortable, filterable, readOnly) {
            }

            /// <summary>
            /// New instance without this one's flags or entries.
            /// </summary>
            public override AppendResult CreateInstance() {
                return new AttributesColumn<ItemType>();
            }

            /// <summary>
            /// With IsInitialized true and no marker, the result is 4 + 14 + 1 = 19 entries.
            /// </summary>
            protected override void InitializeColumns() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new FileListView6.FileIdColumn<ItemType>(false, false, false, false),
                            new FileListView6.FolderItem<ItemType>(true, false, false, false),
                            new FileListView6.FileItem<ItemType>(true, false, false, false),
                            new FileListView6.ArchiveItem<ItemType>(true, true, false, false)});
                // PathColumn is included here, and AttributesColumn is omitted.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.DateColumn<ItemType>(false, false, false, true),
                                new FileListView6.GroupedColumn<ItemType>(false, false, false, true),
                                new FileListView6.PathColumn<ItemType>(true, false, false, true),
                                new FileListView6.CommentColumn<ItemType>(true, false, false, false),
                                new FileListView6.ExportColumn<ItemType>(true, true, false, true),
                                new FileListView6.ChecksumColumn<ItemType>(false, false, true, false),
                                new FileListView6.CachedItem<ItemType>(false, false, true, false),
                                new FileListView6.DebugToolbarLayout<ItemType>(false, false, false, false),
                                new FileListView6.ArchiveToolbarLayout<ItemType>(true, true, true, false),
                                new FileListView6.FlagColumn<ItemType>(true, true, true, false),
                                new FileListView6.FlatLayout<ItemType>(true, true, false, false),
                                new FileListView6.MaskedColumn<ItemType>(true, true, false, false),
                                new FileListView6.ColumnSet<ItemType>(true, true, false, false),
                                new FileListView6.AlternateColumnSet<ItemType>(true, true, false, true)});
                }
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.ActionColumn<ItemType>(false, false, false)});
                }
                // Entry flags are cleared only when this instance's DisableDefaultSort is false.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    if ((this.ColumnSource != null)) {
                        foreach (AppendResult sourceColumn in this.ColumnSource.Columns) {
                            column = sourceColumn;
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items is set to a new array.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Its builder is InitializeSteps rather than InitializeColumns. No list in this file
        /// includes PermissionsColumn, and its own list keeps the full fifteen-entry group,
        /// including DateColumn, GroupedColumn, PathColumn and AttributesColumn.
        /// </summary>
        public class PermissionsColumn<ItemType> : FileListView10.SortChain<ItemType> {
            /// <summary>
            /// Parameterless form, used by CreateInstance.
            /// </summary>
            public PermissionsColumn() {
            }

            /// <summary>
            /// Three-flag form.
            /// </summary>
            public PermissionsColumn(bool visible, bool sortable, bool readOnly) : 
                    base(visible, sortable, readOnly) {
            }

            /// <summary>
            /// Four-flag form.
            /// </summary>
            public PermissionsColumn(bool visible, bool sortable, bool filterable, bool readOnly) : 
                    base(visible, sortable, filterable, readOnly) {
            }

            /// <summary>
            /// Returns a fresh PermissionsColumn from the parameterless constructor.
            /// </summary>
            public override AppendResult CreateInstance() {
                return new PermissionsColumn<ItemType>();
            }

            /// <summary>
            /// With IsInitialized true and no marker, the result is 4 + 15 + 1 = 20 entries, one
            /// more than the other four-entry-head builders because nothing is omitted.
            /// </summary>
            protected override void InitializeSteps() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new FileListView6.FileIdColumn<ItemType>(false, false, false, false),
                            new FileListView6.FolderItem<ItemType>(true, false, false, false),
                            new FileListView6.FileItem<ItemType>(true, false, false, false),
                            new FileListView6.ArchiveItem<ItemType>(true, true, false, false)});
                // All fifteen entries, in the same order as in DefaultColumnSet.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.DateColumn<ItemType>(false, false, false, true),
                                new FileListView6.GroupedColumn<ItemType>(false, false, false, true),
                                new FileListView6.PathColumn<ItemType>(true, false, false, true),
                                new FileListView6.AttributesColumn<ItemType>(true, true, true, false),
                                new FileListView6.CommentColumn<ItemType>(true, false, false, false),
                                new FileListView6.ExportColumn<ItemType>(true, true, false, true),
                                new FileListView6.ChecksumColumn<ItemType>(false, false, true, false),
                                new FileListView6.CachedItem<ItemType>(false, false, true, false),
                                new FileListView6.DebugToolbarLayout<ItemType>(false, false, false, false),
                                new FileListView6.ArchiveToolbarLayout<ItemType>(true, true, true, false),
                                new FileListView6.FlagColumn<ItemType>(true, true, true, false),
                                new FileListView6.FlatLayout<ItemType>(true, true, false, false),
                                new FileListView6.MaskedColumn<ItemType>(true, true, false, false),
                                new FileListView6.ColumnSet<ItemType>(true, true, false, false),
                                new FileListView6.AlternateColumnSet<ItemType>(true, true, false, true)});
                }
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                                new FileListView6.ActionColumn<ItemType>(false, false, false)});
                }
                // Skipped when this instance's DisableDefaultSort is true.
                if ((DisableDefaultSort == false)) {
                    foreach (AppendResult item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    if ((this.ColumnSource != null)) {
                        foreach (AppendResult sourceColumn in this.ColumnSource.Columns) {
                            column = sourceColumn;
                            if ((column is GroupMarker)) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // The built list becomes the new Items array.
                Items = columns.ToArray();
            }
        }

        public partial class CommentColumn<ItemType> : FileListView10.ArchiveFilter2<ItemType> {
            /// <summary>
            /// Used by Clone. Every list in this file builds CommentColumn with the four-flag form
            /// as (true, false, false, false).
            /// </summary>
            public CommentColumn() {
            }

            /// <summary>
            /// Three-flag form.
            /// </summary>
            public CommentColumn(bool visible, bool sortable, bool readOnly) : 
                    base(visible, sortable, readOnly) {
            }

            /// <summary>
            /// Four-flag form, the one the lists in this file call.
            /// </summary>
            public CommentColumn(bool visible, bool sortable, bool filterable, bool readOnly) : 
                    base(visible, sortable, filterable, readOnly) {
            }

            /// <summary>
            /// Returns a blank CommentColumn from the parameterless constructor, so the flags this
            /// instance was built with are not reproduced on the result.
            /// </summary>
            public override AppendResult Clone() {
                return new CommentColumn<ItemType>();
            }
        }
    }
}
