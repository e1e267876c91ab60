namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class ImageSortColumns: global::System.Windows.DependencyObject, global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument {
        /// <summary>
        /// This class declares no constructors, so only the implicit parameterless one exists and
        /// the flag overloads of its siblings are not available on it. Its extended set holds all
        /// 16 types, and this class itself appears in no entry list in this file.
        /// </summary>
        public partial class LegacyRecordColumns<ItemType>: global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.IsDirectorySort<ItemType> {
            /// <summary>
            /// Rebuilds Items from scratch on every call, with new instances for every entry, so
            /// state held by entries from an earlier call is dropped. Example: with the sync view
            /// ready the list holds 9 + 16 + 1 = 26 entries, or 27 with a group marker. Without the
            /// sync view it holds 9, or 10.
            /// </summary>
            protected override void InitializeChain() {
                {
                    global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> items;
                    global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult entry;
                    // The base set is added whatever the sync view state. The constructors take
                    // the four flags by position, so keep each tuple with its type when
                    // reordering. DefaultSortColumn is the only base entry with every flag false.
                    items = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false),
                        });
                    // IsInitialized is read here and read again before AdvancedMenuItem, not once
                    // for both. The two blocks line up only when both reads give the same value.
                    // The extended set goes after the base set, so its entries always follow
                    // HistoryEntry in Items.
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true),
                        });
                    // AdvancedMenuItem is built with three flags, while every other entry gets
                    // four. It is appended after the extended set, so it follows DesktopEntry
                    // whenever both reads of IsInitialized are true.
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false),
                        });
                    // This block runs only when this instance's own DisableDefaultSort is false.
                    // When it is true, the entries keep the flag values their constructors gave
                    // them and no group marker is looked up.
                    if (!this.DisableDefaultSort) {
                        // Forces the flag off on every entry built above, overriding whatever its
                        // constructor set. This runs before the group marker is appended, so the
                        // marker keeps the flag value it already has in ColumnSource.
                        foreach (var item in items) item.DisableDefaultSort = false;
                        // Only ColumnSource is checked for null. Its Columns must be non-null
                        // whenever ColumnSource is set, or the foreach throws. entry holds the
                        // last candidate tested and is used only when that candidate is a
                        // GroupMarker.
                        if (ColumnSource != null) foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult candidate in ColumnSource.Columns) if ((entry = candidate) is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) {
                            // The marker added is the same object held in ColumnSource.Columns,
                            // not a new instance, so both lists share it and a change to it shows
                            // in both.
                            items.Add(entry);
                            // Only the first GroupMarker is taken and later ones are skipped. A
                            // source with no GroupMarker adds nothing, which leaves 9 entries
                            // without the sync view and 26 with it.
                            break;
                        }
                    }
                    // Items gets a new array, so later changes to the local list don't reach it,
                    // and any previous Items array is replaced whole rather than merged.
                    Items = (items).ToArray();
                }
            }
        }
        /// <summary>
        /// Builds the same list as LegacyRecordColumns, except that the extended set leaves out
        /// CompactItemLayout itself. That gives 15 extended entries instead of 16, so 25 entries
        /// with the sync view ready and 26 with a group marker.
        /// </summary>
        public class CompactItemLayout<ItemType>: global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FileExistsFilter<ItemType> {
            public CompactItemLayout(): base() { }
            /// <summary>
            /// This overload has no flagC parameter, so flagC gets whatever value the base type's
            /// three-argument constructor gives it.
            /// </summary>
            public CompactItemLayout(global::System.Boolean flagA, global::System.Boolean flagB, global::System.Boolean flagD): base(flagA, flagB, flagD) { }
            public CompactItemLayout(global::System.Boolean flagA, global::System.Boolean flagB, global::System.Boolean flagC, global::System.Boolean flagD): base(flagA, flagB, flagC, flagD) { }
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone() {
                // Built with the parameterless constructor, so nothing from this instance is
                // passed on. Flags given to this instance's constructor are not carried over, and
                // the clone starts from the base type's defaults. The result is always of this
                // exact type, not the base type.
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompactItemLayout<ItemType>();
            }
            /// <summary>
            /// Same steps as LegacyRecordColumns.InitializeChain. A change to the shared entry list
            /// has to be repeated in every class in this file that builds one.
            /// </summary>
            protected override void InitializeChain() {
                {
                    global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> items;
                    global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult entry;
                    items = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false),
                        });
                    // The extended set here omits CompactItemLayout but keeps ExtendedItemLayout,
                    // ExtendedSortColumnI, DetailItemLayout and BackupMenuItem.
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true),
                        });
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false),
                        });
                    if (!this.DisableDefaultSort) {
                        foreach (var item in items) item.DisableDefaultSort = false;
                        // Takes only the first GroupMarker, the same object as in
                        // ColumnSource.Columns. ColumnSource.Columns itself must not be null when
                        // ColumnSource is set.
                        if (ColumnSource != null) foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult candidate in ColumnSource.Columns) if ((entry = candidate) is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) {
                            items.Add(entry);
                            break;
                        }
                    }
                    // Each call replaces Items whole with a new array.
                    Items = (items).ToArray();
                }
            }
        }
        /// <summary>
        /// Builds the same list as LegacyRecordColumns, but the extended set leaves out
        /// ExtendedItemLayout itself. That gives 25 entries with the sync view ready, or 26 with a
        /// group marker.
        /// </summary>
        public class ExtendedItemLayout<ItemType>: global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CreatedSort<ItemType> {
            public ExtendedItemLayout(): base() { }
            public ExtendedItemLayout(global::System.Boolean flagA, global::System.Boolean flagB, global::System.Boolean flagD): base(flagA, flagB, flagD) { }
            public ExtendedItemLayout(global::System.Boolean flagA, global::System.Boolean flagB, global::System.Boolean flagC, global::System.Boolean flagD): base(flagA, flagB, flagC, flagD) { }
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone() {
                // The clone gets no flags or other state from this instance, only the base type's
                // defaults.
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedItemLayout<ItemType>();
            }
            /// <summary>
            /// Same steps as LegacyRecordColumns.InitializeChain, applied to this class's own list.
            /// </summary>
            protected override void InitializeChain() {
                {
                    global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> items;
                    global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult entry;
                    items = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false),
                        });
                    // The extended set omits ExtendedItemLayout and keeps CompactItemLayout.
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true),
                        });
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false),
                        });
                    // The flags are reset and the marker is looked up only while this instance's
                    // DisableDefaultSort is false.
                    if (!this.DisableDefaultSort) {
                        foreach (var item in items) item.DisableDefaultSort = false;
                        if (ColumnSource != null) foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult candidate in ColumnSource.Columns) if ((entry = candidate) is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) {
                            items.Add(entry);
                            break;
                        }
                    }
                    // Items is replaced whole on every call.
                    Items = (items).ToArray();
                }
            }
        }
        /// <summary>
        /// The hook here is BuildFilters, not InitializeChain, but the body follows the same steps.
        /// The extended set leaves out ExtendedSortColumnI itself, so there are 25 entries with the
        /// sync view ready.
        /// </summary>
        public class ExtendedSortColumnI<ItemType>: global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.AccessedSort<ItemType> {
            public ExtendedSortColumnI(): base() { }
            public ExtendedSortColumnI(global::System.Boolean flagA, global::System.Boolean flagB, global::System.Boolean flagD): base(flagA, flagB, flagD) { }
            public ExtendedSortColumnI(global::System.Boolean flagA, global::System.Boolean flagB, global::System.Boolean flagC, global::System.Boolean flagD): base(flagA, flagB, flagC, flagD) { }
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone() {
                // The clone is built with the parameterless constructor, so no flags are carried
                // over.
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnI<ItemType>();
            }
            /// <summary>
            /// Builds the base set, then the extended set and AdvancedMenuItem when the sync view
            /// is ready, then handles default sorting, in the same order as the other classes.
            /// </summary>
            protected override void BuildFilters() {
                {
                    global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> items;
                    global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult entry;
                    items = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false),
                        });
                    // The extended set omits ExtendedSortColumnI.
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true),
                        });
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false),
                        });
                    // When DisableDefaultSort is true, the entries keep their constructor flags
                    // and no group marker is added.
                    if (!this.DisableDefaultSort) {
                        foreach (var item in items) item.DisableDefaultSort = false;
                        // A null ColumnSource skips the scan, and only the first GroupMarker is
                        // appended.
                        if (ColumnSource != null) foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult candidate in ColumnSource.Columns) if ((entry = candidate) is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) {
                            items.Add(entry);
                            break;
                        }
                    }
                    Items = (items).ToArray();
                }
            }
        }
        /// <summary>
        /// FullItemLayout appears in no list here. Its extended set holds all 16 types, so there
        /// are 26 entries with the sync view ready, or 27 with a group marker.
        /// </summary>
        public class FullItemLayout<ItemType>: global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ArchiveFilter<ItemType> {
            public FullItemLayout(): base() { }
            public FullItemLayout(global::System.Boolean flagA, global::System.Boolean flagB, global::System.Boolean flagD): base(flagA, flagB, flagD) { }
            public FullItemLayout(global::System.Boolean flagA, global::System.Boolean flagB, global::System.Boolean flagC, global::System.Boolean flagD): base(flagA, flagB, flagC, flagD) { }
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone() {
                // The clone carries none of this instance's constructor flags.
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.FullItemLayout<ItemType>();
            }
            /// <summary>
            /// Same steps as ExtendedSortColumnI.BuildFilters, with the full extended set.
            /// </summary>
            protected override void BuildFilters() {
                {
                    global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> items;
                    global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult entry;
                    items = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false),
                        });
                    // Full extended set, with none of its types left out.
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true),
                        });
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false),
                        });
                    if (!this.DisableDefaultSort) {
                        foreach (var item in items) item.DisableDefaultSort = false;
                        // The marker is added by reference from ColumnSource.Columns after the
                        // flag reset, so its own flag is left unchanged.
                        if (ColumnSource != null) foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult candidate in ColumnSource.Columns) if ((entry = candidate) is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) {
                            items.Add(entry);
                            break;
                        }
                    }
                    // Each call replaces Items whole with a new array.
                    Items = (items).ToArray();
                }
            }
        }
        /// <summary>
        /// The extended set leaves out DetailItemLayout itself, which gives 25 entries with the
        /// sync view ready.
        /// </summary>
        public class DetailItemLayout<ItemType>: global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.AttributeSort<ItemType> {
            public DetailItemLayout(): base() { }
            public DetailItemLayout(global::System.Boolean flagA, global::System.Boolean flagB, global::System.Boolean flagD): base(flagA, flagB, flagD) { }
            public DetailItemLayout(global::System.Boolean flagA, global::System.Boolean flagB, global::System.Boolean flagC, global::System.Boolean flagD): base(flagA, flagB, flagC, flagD) { }
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone() {
                // The clone gets the base type's defaults and none of this instance's flags.
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DetailItemLayout<ItemType>();
            }
            /// <summary>
            /// Same steps as the other BuildFilters overrides in this file.
            /// </summary>
            protected override void BuildFilters() {
                {
                    global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> items;
                    global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult entry;
                    items = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false),
                        });
                    // The extended set omits DetailItemLayout and keeps BackupMenuItem.
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true),
                        });
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false),
                        });
                    // The reset and the marker lookup run only when this instance's
                    // DisableDefaultSort is false.
                    if (!this.DisableDefaultSort) {
                        foreach (var item in items) item.DisableDefaultSort = false;
                        // ColumnSource.Columns must not be null when ColumnSource is set, and only
                        // the first GroupMarker is taken.
                        if (ColumnSource != null) foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult candidate in ColumnSource.Columns) if ((entry = candidate) is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) {
                            items.Add(entry);
                            break;
                        }
                    }
                    Items = (items).ToArray();
                }
            }
        }
        /// <summary>
        /// The base type is FileListView10.DefaultColumnSet, but the list below holds
        /// ImageSortColumns.DefaultColumnSet. These are two different types with the same simple
        /// name, so keep the full qualification when editing either.
        /// </summary>
        public class GridItemLayout<ItemType>: global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.DefaultColumnSet<ItemType> {
            public GridItemLayout(): base() { }
            public GridItemLayout(global::System.Boolean flagA, global::System.Boolean flagB, global::System.Boolean flagD): base(flagA, flagB, flagD) { }
            public GridItemLayout(global::System.Boolean flagA, global::System.Boolean flagB, global::System.Boolean flagC, global::System.Boolean flagD): base(flagA, flagB, flagC, flagD) { }
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone() {
                // The clone is built without this instance's flags.
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.GridItemLayout<ItemType>();
            }
            /// <summary>
            /// The hook here is BuildColumns. The body and the full 16-entry extended set match
            /// ListItemLayout.
            /// </summary>
            protected override void BuildColumns() {
                {
                    global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> items;
                    global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult entry;
                    items = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false),
                        });
                    // Full extended set. GridItemLayout itself is never an entry.
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true),
                        });
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false),
                        });
                    // The flags are reset and the marker is looked up only while
                    // DisableDefaultSort is false.
                    if (!this.DisableDefaultSort) {
                        foreach (var item in items) item.DisableDefaultSort = false;
                        // Only the first GroupMarker found is appended, the same object as in
                        // ColumnSource.Columns.
                        if (ColumnSource != null) foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult candidate in ColumnSource.Columns) if ((entry = candidate) is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) {
                            items.Add(entry);
                            break;
                        }
                    }
                    Items = (items).ToArray();
                }
            }
        }
        /// <summary>
        /// The extended set leaves out BackupMenuItem itself, which gives 25 entries with the sync
        /// view ready.
        /// </summary>
        public class BackupMenuItem<ItemType>: global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.EncryptedSort<ItemType> {
            public BackupMenuItem(): base() { }
            public BackupMenuItem(global::System.Boolean flagA, global::System.Boolean flagB, global::System.Boolean flagD): base(flagA, flagB, flagD) { }
            public BackupMenuItem(global::System.Boolean flagA, global::System.Boolean flagB, global::System.Boolean flagC, global::System.Boolean flagD): base(flagA, flagB, flagC, flagD) { }
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone() {
                // The clone gets the base type's defaults, not this instance's flags.
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.BackupMenuItem<ItemType>();
            }
            /// <summary>
            /// Same steps as GridItemLayout.BuildColumns, minus BackupMenuItem in the extended set.
            /// </summary>
            protected override void BuildColumns() {
                {
                    global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> items;
                    global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult entry;
                    items = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false),
                        });
                    // The extended set omits BackupMenuItem and keeps DetailItemLayout.
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true),
                        });
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false),
                        });
                    if (!this.DisableDefaultSort) {
                        // This reset overrides the flag every entry's constructor gave it, and it
                        // comes before the marker is added.
                        foreach (var item in items) item.DisableDefaultSort = false;
                        if (ColumnSource != null) foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult candidate in ColumnSource.Columns) if ((entry = candidate) is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) {
                            items.Add(entry);
                            break;
                        }
                    }
                    // Each call replaces Items whole with a new array.
                    Items = (items).ToArray();
                }
            }
        }
        /// <summary>
        /// ListItemLayout appears in no list here. It builds the full list, so there are 26 entries
        /// with the sync view ready, or 27 with a group marker.
        /// </summary>
        public class ListItemLayout<ItemType>: global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.HiddenSort<ItemType> {
            public ListItemLayout(): base() { }
            public ListItemLayout(global::System.Boolean flagA, global::System.Boolean flagB, global::System.Boolean flagD): base(flagA, flagB, flagD) { }
            public ListItemLayout(global::System.Boolean flagA, global::System.Boolean flagB, global::System.Boolean flagC, global::System.Boolean flagD): base(flagA, flagB, flagC, flagD) { }
            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone() {
                // The clone carries none of this instance's constructor flags.
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ListItemLayout<ItemType>();
            }
            /// <summary>
            /// Same steps as GridItemLayout.BuildColumns.
            /// </summary>
            protected override void BuildColumns() {
                {
                    global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> items;
                    global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult entry;
                    items = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false),
                        });
                    // Full extended set, with none of its types left out.
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true),
                        });
                    if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    items.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
                            new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false),
                        });
                    if (!this.DisableDefaultSort) {
                        foreach (var item in items) item.DisableDefaultSort = false;
                        // A null ColumnSource or a source with no GroupMarker adds nothing, and
                        // only the first marker is taken.
                        if (ColumnSource != null) foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult candidate in ColumnSource.Columns) if ((entry = candidate) is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) {
                            items.Add(entry);
                            break;
                        }
                    }
                    // Items gets a new array on every call, so later changes to the list don't
                    // reach it.
                    Items = (items).ToArray();
                }
            }
        }
    }
}
