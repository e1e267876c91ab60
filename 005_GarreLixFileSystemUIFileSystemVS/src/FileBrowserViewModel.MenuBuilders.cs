/*
 * Builds, for several kinds of browser entries, the ordered array of AppendResult entries that
 * each builder publishes through Items. Most builder classes nested in FileBrowserViewModel follow
 * one pattern: constructors that forward their flags unchanged to a FileListView10 base, a factory
 * override that returns a fresh parameterless instance, and a build override that assembles a
 * list, optionally clears DisableDefaultSort on each entry and appends a GroupMarker taken from
 * ColumnSource. The build reads FileSystemSyncView.IsInitialized, the builder's own
 * DisableDefaultSort and ColumnSource at the moment it runs, so changing them later does not alter
 * an Items array already built.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileBrowserViewModel : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class DirectoryMenuBuilder<ItemType> : FileListView10.EncryptedSort<ItemType>
        {
            /// <summary>
            /// Assembles Items in four steps: a FileIdSort entry, then fourteen menu and column
            /// entries plus an ExtraMenuItem when FileSystemSyncView is initialized, then, unless
            /// DisableDefaultSort is set, a reset of each entry and an optional GroupMarker from
            /// ColumnSource. Unlike the other builders, this list leaves out DirectoryMenuBuilder
            /// itself. Example: initialized, DisableDefaultSort false and a ColumnSource holding
            /// one GroupMarker gives 1 + 14 + 1 + 1 = 17 entries. Not initialized with
            /// DisableDefaultSort true gives the FileIdSort entry alone.
            /// </summary>
            protected override void BuildColumns()
            {
                System.Collections.Generic.List<AppendResult> list;
                AppendResult entry;

                // FileIdSort goes in before any check and nothing removes it, so Items is never
                // empty after this build and its first element is always this sort entry.
                list = new System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false), });
                // The fourteen entries are added only once FileSystemSyncView reports
                // initialization. Their position in this array sets their order in Items, so
                // inserting or moving one shifts the index of every later entry.
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new OpenMenuItem<ItemType>(false, false, false, true), new CopyMenuItem<ItemType>(false, false, false, true), new PasteMenuItem<ItemType>(true, false, false, true), new RenameMenuItem<ItemType>(true, true, true, false), new DeleteMenuItem<ItemType>(true, false, false, false), new PropertiesMenuItem<ItemType>(true, true, false, true), new NewFolderMenuItem<ItemType>(false, false, true, false), new NewFileMenuItem<ItemType>(false, false, true, false), new SendToMenuItem<ItemType>(false, false, false, false), new ShareMenuItem<ItemType>(true, true, true, false), new ComputerMenuBuilder<ItemType>(true, true, false, false), new ExtendedColumnSet<ItemType>(true, true, false, false), new PinMenuItem<ItemType>(true, true, false, false), new ArchivedColumnSet<ItemType>(true, true, false, true)});
                // ExtraMenuItem is behind the same initialization check and is appended after the
                // main group, so when present it follows ArchivedColumnSet. It is the only entry
                // here built with the three-flag constructor.
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ExtraMenuItem<ItemType>(false, false, false)});
                // When DisableDefaultSort is true, both the reset loop and the GroupMarker lookup
                // are skipped. The entries then keep whatever DisableDefaultSort value their
                // constructors gave them, and no marker is appended.
                if (!DisableDefaultSort)
                {
                    // Clears DisableDefaultSort on every entry gathered so far, matching the
                    // builder's own false setting. It runs before the GroupMarker lookup, so a
                    // marker appended below is not touched by this loop.
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }

                    // A null ColumnSource only means that no GroupMarker is appended. The entries
                    // already gathered are still published.
                    if (ColumnSource != null)
                    {
                        // Scans the source columns in their own order and copies across only the
                        // first one that is a GroupMarker. If ColumnSource.Columns holds none, the
                        // list is left as it is.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            entry = column;
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                // Stops at the first match, so at most one GroupMarker is appended
                                // even when the source holds several.
                                break;
                            }
                        }
                    }
                }

                // Publishes the list as a new array. Items is replaced as a whole on each build
                // rather than added to.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Builder on FileListView10.HiddenSort whose build produces the full fifteen-entry group,
        /// with DirectoryMenuBuilder included.
        /// </summary>
        public class FileMenuBuilder<ItemType> : FileListView10.HiddenSort<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, the one Clone uses. It leaves every flag at the base
            /// default.
            /// </summary>
            public FileMenuBuilder()
            {
            }

            /// <summary>
            /// Three-flag form. The values reach the base constructor unchanged and in the same
            /// order.
            /// </summary>
            public FileMenuBuilder(bool enabled, bool visible, bool selected) : base(
                enabled, visible, selected)
            {
            }

            /// <summary>
            /// Four-flag form, which adds grouped between visible and selected. The entries created
            /// in the build lists use this four-argument shape, for example (true, true, false,
            /// true).
            /// </summary>
            public FileMenuBuilder(bool enabled, bool visible, bool grouped, bool selected) : base(enabled
                , visible, grouped, selected)
            {
            }

            /// <summary>
            /// Returns a fresh FileMenuBuilder made with the parameterless constructor. None of the
            /// flags passed to this instance's constructor are passed to the new one.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileBrowserViewModel.FileMenuBuilder<ItemType>();
            }

            /// <summary>
            /// Follows the same steps as DirectoryMenuBuilder's build, but the initialized group
            /// also holds a DirectoryMenuBuilder entry, so it has fifteen entries. Trace:
            /// initialized with DisableDefaultSort true gives 1 FileIdSort + 15 + 1 ExtraMenuItem =
            /// 17 entries, and no GroupMarker lookup takes place.
            /// </summary>
            protected override void BuildColumns()
            {
                System.Collections.Generic.List<AppendResult> list;
                AppendResult entry;

                list = new System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false), });
                // DirectoryMenuBuilder is the eleventh entry of this group. It is created with
                // (true, true, true, false) and sits between ShareMenuItem and
                // ComputerMenuBuilder.
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new OpenMenuItem<ItemType>(false, false, false, true), new CopyMenuItem<ItemType>(false, false, false, true), new PasteMenuItem<ItemType>(true, false, false, true), new RenameMenuItem<ItemType>(true, true, true, false), new DeleteMenuItem<ItemType>(true, false, false, false), new PropertiesMenuItem<ItemType>(true, true, false, true), new NewFolderMenuItem<ItemType>(false, false, true, false), new NewFileMenuItem<ItemType>(false, false, true, false), new SendToMenuItem<ItemType>(false, false, false, false), new ShareMenuItem<ItemType>(true, true, true, false), new DirectoryMenuBuilder<ItemType>(true, true, true, false), new ComputerMenuBuilder<ItemType>(true, true, false, false), new ExtendedColumnSet<ItemType>(true, true, false, false), new PinMenuItem<ItemType>(true, true, false, false), new ArchivedColumnSet<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ExtraMenuItem<ItemType>(false, false, false)});
                // The reset and the GroupMarker append go together: both happen only when
                // DisableDefaultSort is false.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            entry = column;
                            // Only the type test decides what is copied across. Other column kinds
                            // in ColumnSource are never added to this builder's Items.
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }

                // With DisableDefaultSort false, FileSystemSyncView initialized and a GroupMarker
                // found, the array ends with that marker and holds 18 entries.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Builder on FileListView10.NormalSort. Its build lists the same entries in the same order
        /// as FileMenuBuilder's.
        /// </summary>
        public class FolderMenuBuilder<ItemType> : FileListView10.NormalSort<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by Clone below.
            /// </summary>
            public FolderMenuBuilder()
            {
            }

            /// <summary>
            /// Forwards the three flags to NormalSort unchanged.
            /// </summary>
            public FolderMenuBuilder(bool enabled, bool visible, bool selected) : base(enabled, visible
                , selected)
            {
            }

            /// <summary>
            /// Forwards the four flags to NormalSort in the order received.
            /// </summary>
            public FolderMenuBuilder(bool enabled, bool visible, bool grouped, bool selected) : base(
                enabled, visible, grouped, selected)
            {
            }

            /// <summary>
            /// Returns a new FolderMenuBuilder built without arguments, so none of this instance's
            /// constructor flags are carried over.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileBrowserViewModel.FolderMenuBuilder<ItemType>();
            }

            /// <summary>
            /// Same steps as FileMenuBuilder: FileIdSort first, then the fifteen-entry group and
            /// ExtraMenuItem when initialized, then the optional reset and GroupMarker append.
            /// </summary>
            protected override void BuildColumns()
            {
                System.Collections.Generic.List<AppendResult> list;
                AppendResult entry;

                list = new System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false), });
                // FolderMenuBuilder does not appear in this group. DirectoryMenuBuilder and
                // ComputerMenuBuilder do.
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new OpenMenuItem<ItemType>(false, false, false, true), new CopyMenuItem<ItemType>(false, false, false, true), new PasteMenuItem<ItemType>(true, false, false, true), new RenameMenuItem<ItemType>(true, true, true, false), new DeleteMenuItem<ItemType>(true, false, false, false), new PropertiesMenuItem<ItemType>(true, true, false, true), new NewFolderMenuItem<ItemType>(false, false, true, false), new NewFileMenuItem<ItemType>(false, false, true, false), new SendToMenuItem<ItemType>(false, false, false, false), new ShareMenuItem<ItemType>(true, true, true, false), new DirectoryMenuBuilder<ItemType>(true, true, true, false), new ComputerMenuBuilder<ItemType>(true, true, false, false), new ExtendedColumnSet<ItemType>(true, true, false, false), new PinMenuItem<ItemType>(true, true, false, false), new ArchivedColumnSet<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ExtraMenuItem<ItemType>(false, false, false)});
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            entry = column;
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                // Once a marker is found, later columns in ColumnSource are not
                                // examined.
                                break;
                            }
                        }
                    }
                }

                // An uninitialized view with DisableDefaultSort false and no marker still yields
                // one entry, the FileIdSort.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Builder on FileListView10.NotContentIndexedFilter. Unlike the builders above, it
        /// overrides BuildItems rather than BuildColumns, yet it fills Items with the same entries.
        /// </summary>
        public class DriveMenuBuilder<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by Clone below.
            /// </summary>
            public DriveMenuBuilder()
            {
            }

            public DriveMenuBuilder(bool enabled, bool visible, bool selected) : base(enabled, visible
                , selected)
            {
            }

            /// <summary>
            /// Four-flag constructor. The flags pass to NotContentIndexedFilter unchanged.
            /// </summary>
            public DriveMenuBuilder(bool enabled, bool visible, bool grouped, bool selected) : base(
                enabled, visible, grouped, selected)
            {
            }

            public override AppendResult Clone()
            {
                // The new instance starts from defaults, not from this builder's flags.
                return new FileBrowserViewModel.DriveMenuBuilder<ItemType>();
            }

            /// <summary>
            /// Builds the same sequence as the column builders: FileIdSort, then the fifteen-entry
            /// group and ExtraMenuItem when FileSystemSyncView is initialized, then the reset and
            /// GroupMarker steps when DisableDefaultSort is false.
            /// </summary>
            protected override void BuildItems()
            {
                System.Collections.Generic.List<AppendResult> list;
                AppendResult entry;

                list = new System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false), });
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new OpenMenuItem<ItemType>(false, false, false, true), new CopyMenuItem<ItemType>(false, false, false, true), new PasteMenuItem<ItemType>(true, false, false, true), new RenameMenuItem<ItemType>(true, true, true, false), new DeleteMenuItem<ItemType>(true, false, false, false), new PropertiesMenuItem<ItemType>(true, true, false, true), new NewFolderMenuItem<ItemType>(false, false, true, false), new NewFileMenuItem<ItemType>(false, false, true, false), new SendToMenuItem<ItemType>(false, false, false, false), new ShareMenuItem<ItemType>(true, true, true, false), new DirectoryMenuBuilder<ItemType>(true, true, true, false), new ComputerMenuBuilder<ItemType>(true, true, false, false), new ExtendedColumnSet<ItemType>(true, true, false, false), new PinMenuItem<ItemType>(true, true, false, false), new ArchivedColumnSet<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ExtraMenuItem<ItemType>(false, false, false)});
                // DisableDefaultSort here is the builder's own value, inherited from its base. It
                // alone decides whether the two following steps run.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }

                    // If ColumnSource is null, the scan is skipped without error, and Items ends
                    // after ExtraMenuItem or after FileIdSort.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            entry = column;
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }

                // Example: initialized, DisableDefaultSort false, no GroupMarker in ColumnSource
                // gives 17 entries.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Builder on FileListView10.OfflineFilter. Its factory override is CreateInstance rather
        /// than Clone, and it fills Items through BuildItems.
        /// </summary>
        public class ShortcutMenuBuilder<ItemType> : FileListView10.OfflineFilter<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by CreateInstance.
            /// </summary>
            public ShortcutMenuBuilder()
            {
            }

            public ShortcutMenuBuilder(bool enabled, bool visible, bool selected) : base(enabled
                , visible, selected)
            {
            }

            /// <summary>
            /// Hands enabled, visible, grouped and selected to OfflineFilter in that order.
            /// </summary>
            public ShortcutMenuBuilder(bool enabled, bool visible, bool grouped, bool selected) : base(
                enabled, visible, grouped, selected)
            {
            }

            /// <summary>
            /// Returns a ShortcutMenuBuilder built without arguments. Flags given to this instance
            /// are not passed on.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileBrowserViewModel.ShortcutMenuBuilder<ItemType>();
            }

            /// <summary>
            /// Builds the fifteen-entry variant with DirectoryMenuBuilder and ComputerMenuBuilder
            /// both present, and no ShortcutMenuBuilder entry.
            /// </summary>
            protected override void BuildItems()
            {
                System.Collections.Generic.List<AppendResult> list;
                AppendResult entry;

                list = new System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false), });
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new OpenMenuItem<ItemType>(false, false, false, true), new CopyMenuItem<ItemType>(false, false, false, true), new PasteMenuItem<ItemType>(true, false, false, true), new RenameMenuItem<ItemType>(true, true, true, false), new DeleteMenuItem<ItemType>(true, false, false, false), new PropertiesMenuItem<ItemType>(true, true, false, true), new NewFolderMenuItem<ItemType>(false, false, true, false), new NewFileMenuItem<ItemType>(false, false, true, false), new SendToMenuItem<ItemType>(false, false, false, false), new ShareMenuItem<ItemType>(true, true, true, false), new DirectoryMenuBuilder<ItemType>(true, true, true, false), new ComputerMenuBuilder<ItemType>(true, true, false, false), new ExtendedColumnSet<ItemType>(true, true, false, false), new PinMenuItem<ItemType>(true, true, false, false), new ArchivedColumnSet<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ExtraMenuItem<ItemType>(false, false, false)});
                // Skipping this block leaves the entries with their constructor settings, and no
                // GroupMarker is added.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            // Each source column is tested as it comes. The first GroupMarker ends
                            // the scan.
                            entry = column;
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }

                // The array holds 1, 2, 17 or 18 entries, depending on initialization and on
                // whether a marker is appended.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Builder on FileListView10.ReparsePointFilter. Like ShortcutMenuBuilder, it uses
        /// CreateInstance and BuildItems.
        /// </summary>
        public class LibraryMenuBuilder<ItemType> : FileListView10.ReparsePointFilter<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by CreateInstance.
            /// </summary>
            public LibraryMenuBuilder()
            {
            }

            public LibraryMenuBuilder(bool enabled, bool visible, bool selected) : base(enabled
                , visible, selected)
            {
            }

            /// <summary>
            /// Passes its four flags to ReparsePointFilter unchanged.
            /// </summary>
            public LibraryMenuBuilder(bool enabled, bool visible, bool grouped, bool selected) : base(
                enabled, visible, grouped, selected)
            {
            }

            /// <summary>
            /// Produces a default LibraryMenuBuilder. Constructor flags are not copied.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileBrowserViewModel.LibraryMenuBuilder<ItemType>();
            }

            /// <summary>
            /// Same entries and order as the other fifteen-entry builds. LibraryMenuBuilder itself
            /// is not among them.
            /// </summary>
            protected override void BuildItems()
            {
                System.Collections.Generic.List<AppendResult> list;
                AppendResult entry;

                list = new System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false), });
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new OpenMenuItem<ItemType>(false, false, false, true), new CopyMenuItem<ItemType>(false, false, false, true), new PasteMenuItem<ItemType>(true, false, false, true), new RenameMenuItem<ItemType>(true, true, true, false), new DeleteMenuItem<ItemType>(true, false, false, false), new PropertiesMenuItem<ItemType>(true, true, false, true), new NewFolderMenuItem<ItemType>(false, false, true, false), new NewFileMenuItem<ItemType>(false, false, true, false), new SendToMenuItem<ItemType>(false, false, false, false), new ShareMenuItem<ItemType>(true, true, true, false), new DirectoryMenuBuilder<ItemType>(true, true, true, false), new ComputerMenuBuilder<ItemType>(true, true, false, false), new ExtendedColumnSet<ItemType>(true, true, false, false), new PinMenuItem<ItemType>(true, true, false, false), new ArchivedColumnSet<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ExtraMenuItem<ItemType>(false, false, false)});
                // The reset runs over every entry in the list, including ExtraMenuItem when it was
                // added.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            entry = column;
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }

                // Replaces Items with the assembled array.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Builder on FileListView10.ColumnSortChain, using CreateInstance as its factory and
        /// BuildColumns as its build.
        /// </summary>
        public class NetworkMenuBuilder<ItemType> : FileListView10.ColumnSortChain<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by CreateInstance.
            /// </summary>
            public NetworkMenuBuilder()
            {
            }

            public NetworkMenuBuilder(bool enabled, bool visible, bool selected) : base(enabled
                , visible, selected)
            {
            }

            /// <summary>
            /// Forwards the four flags to ColumnSortChain in the order received.
            /// </summary>
            public NetworkMenuBuilder(bool enabled, bool visible, bool grouped, bool selected) : base(
                enabled, visible, grouped, selected)
            {
            }

            /// <summary>
            /// Returns a fresh NetworkMenuBuilder with default flags.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileBrowserViewModel.NetworkMenuBuilder<ItemType>();
            }

            /// <summary>
            /// Builds the fifteen-entry variant: FileIdSort, the initialized group with
            /// DirectoryMenuBuilder and ComputerMenuBuilder, ExtraMenuItem, then the optional reset
            /// and GroupMarker.
            /// </summary>
            protected override void BuildColumns()
            {
                System.Collections.Generic.List<AppendResult> list;
                AppendResult entry;

                list = new System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false), });
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new OpenMenuItem<ItemType>(false, false, false, true), new CopyMenuItem<ItemType>(false, false, false, true), new PasteMenuItem<ItemType>(true, false, false, true), new RenameMenuItem<ItemType>(true, true, true, false), new DeleteMenuItem<ItemType>(true, false, false, false), new PropertiesMenuItem<ItemType>(true, true, false, true), new NewFolderMenuItem<ItemType>(false, false, true, false), new NewFileMenuItem<ItemType>(false, false, true, false), new SendToMenuItem<ItemType>(false, false, false, false), new ShareMenuItem<ItemType>(true, true, true, false), new DirectoryMenuBuilder<ItemType>(true, true, true, false), new ComputerMenuBuilder<ItemType>(true, true, false, false), new ExtendedColumnSet<ItemType>(true, true, false, false), new PinMenuItem<ItemType>(true, true, false, false), new ArchivedColumnSet<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ExtraMenuItem<ItemType>(false, false, false)});
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        // Sets the flag to false on each entry, so every entry agrees with this
                        // builder's own setting.
                        entry.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            entry = column;
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                // At most one GroupMarker is added. It is the last element of
                                // Items.
                                break;
                            }
                        }
                    }
                }

                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Builder on FileListView10.SystemFlagColumn. It creates copies through CreateInstance and
        /// fills Items through BuildColumns.
        /// </summary>
        public class RecycleBinMenuBuilder<ItemType> : FileListView10.SystemFlagColumn<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by CreateInstance.
            /// </summary>
            public RecycleBinMenuBuilder()
            {
            }

            public RecycleBinMenuBuilder(bool enabled, bool visible, bool selected) : base(enabled
                , visible, selected)
            {
            }

            /// <summary>
            /// The four flags reach SystemFlagColumn unchanged.
            /// </summary>
            public RecycleBinMenuBuilder(bool enabled, bool visible, bool grouped, bool selected) : base(
                enabled, visible, grouped, selected)
            {
            }

            /// <summary>
            /// The copy starts from defaults and does not carry this builder's flags.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileBrowserViewModel.RecycleBinMenuBuilder<ItemType>();
            }

            /// <summary>
            /// Produces the same fifteen-entry layout as NetworkMenuBuilder's build. No
            /// RecycleBinMenuBuilder entry is included.
            /// </summary>
            protected override void BuildColumns()
            {
                System.Collections.Generic.List<AppendResult> list;
                AppendResult entry;

                list = new System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false), });
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new OpenMenuItem<ItemType>(false, false, false, true), new CopyMenuItem<ItemType>(false, false, false, true), new PasteMenuItem<ItemType>(true, false, false, true), new RenameMenuItem<ItemType>(true, true, true, false), new DeleteMenuItem<ItemType>(true, false, false, false), new PropertiesMenuItem<ItemType>(true, true, false, true), new NewFolderMenuItem<ItemType>(false, false, true, false), new NewFileMenuItem<ItemType>(false, false, true, false), new SendToMenuItem<ItemType>(false, false, false, false), new ShareMenuItem<ItemType>(true, true, true, false), new DirectoryMenuBuilder<ItemType>(true, true, true, false), new ComputerMenuBuilder<ItemType>(true, true, false, false), new ExtendedColumnSet<ItemType>(true, true, false, false), new PinMenuItem<ItemType>(true, true, false, false), new ArchivedColumnSet<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ExtraMenuItem<ItemType>(false, false, false)});
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }

                    // Without a ColumnSource, the GroupMarker step contributes nothing.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            entry = column;
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }

                // Items is rebuilt from scratch each time this method runs.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Builder on FileListView10.TemporaryFlagColumn, with CreateInstance and BuildColumns
        /// overrides.
        /// </summary>
        public class SearchMenuBuilder<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by CreateInstance.
            /// </summary>
            public SearchMenuBuilder()
            {
            }

            public SearchMenuBuilder(bool enabled, bool visible, bool selected) : base(enabled
                , visible, selected)
            {
            }

            /// <summary>
            /// Passes enabled, visible, grouped and selected through to TemporaryFlagColumn.
            /// </summary>
            public SearchMenuBuilder(bool enabled, bool visible, bool grouped, bool selected) : base(
                enabled, visible, grouped, selected)
            {
            }

            /// <summary>
            /// Returns a default SearchMenuBuilder. The flags of this instance are not passed on.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileBrowserViewModel.SearchMenuBuilder<ItemType>();
            }

            /// <summary>
            /// Same fifteen-entry layout as the other builders. No SearchMenuBuilder entry is
            /// included.
            /// </summary>
            protected override void BuildColumns()
            {
                System.Collections.Generic.List<AppendResult> list;
                AppendResult entry;

                list = new System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false), });
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new OpenMenuItem<ItemType>(false, false, false, true), new CopyMenuItem<ItemType>(false, false, false, true), new PasteMenuItem<ItemType>(true, false, false, true), new RenameMenuItem<ItemType>(true, true, true, false), new DeleteMenuItem<ItemType>(true, false, false, false), new PropertiesMenuItem<ItemType>(true, true, false, true), new NewFolderMenuItem<ItemType>(false, false, true, false), new NewFileMenuItem<ItemType>(false, false, true, false), new SendToMenuItem<ItemType>(false, false, false, false), new ShareMenuItem<ItemType>(true, true, true, false), new DirectoryMenuBuilder<ItemType>(true, true, true, false), new ComputerMenuBuilder<ItemType>(true, true, false, false), new ExtendedColumnSet<ItemType>(true, true, false, false), new PinMenuItem<ItemType>(true, true, false, false), new ArchivedColumnSet<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ExtraMenuItem<ItemType>(false, false, false)});
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            entry = column;
                            if (entry is GroupMarker)
                            {
                                // Only a GroupMarker from ColumnSource is copied. The first one
                                // found ends the scan.
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }

                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Builder on FileListView10.DateSortRule. Its four-flag constructor uses its own parameter
        /// names, and its build leaves out ComputerMenuBuilder.
        /// </summary>
        public class ComputerMenuBuilder<ItemType> : FileListView10.DateSortRule<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by CreateInstance.
            /// </summary>
            public ComputerMenuBuilder()
            {
            }

            /// <summary>
            /// Three-flag form, forwarded to DateSortRule unchanged.
            /// </summary>
            public ComputerMenuBuilder(bool enabled, bool visible, bool selected) : base(enabled
                , visible, selected)
            {
            }

            /// <summary>
            /// Forwards auto_renumber, include_full_path, include_implicit_hardlink_chain_steps and
            /// exclude_sys_last_checked to the base in that order. The other builders' lists create
            /// this type with (true, true, false, false).
            /// </summary>
            public ComputerMenuBuilder(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps, bool exclude_sys_last_checked) : base(
                auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked)
            {
            }

            /// <summary>
            /// Returns a ComputerMenuBuilder built without arguments, so the four flags above are
            /// not carried into it.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileBrowserViewModel.ComputerMenuBuilder<ItemType>();
            }

            /// <summary>
            /// Leaves ComputerMenuBuilder out of its own group, so the group has fourteen entries:
            /// DirectoryMenuBuilder follows ShareMenuItem and is followed directly by
            /// ExtendedColumnSet. Trace: initialized, DisableDefaultSort false, one GroupMarker in
            /// ColumnSource gives 1 + 14 + 1 + 1 = 17 entries.
            /// </summary>
            protected override void BuildColumns()
            {
                System.Collections.Generic.List<AppendResult> list;
                AppendResult entry;

                list = new System.Collections.Generic.List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false), });
                // This is the one list here that has DirectoryMenuBuilder but not
                // ComputerMenuBuilder. Keep that in mind when editing the shared entry order.
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new OpenMenuItem<ItemType>(false, false, false, true), new CopyMenuItem<ItemType>(false, false, false, true), new PasteMenuItem<ItemType>(true, false, false, true), new RenameMenuItem<ItemType>(true, true, true, false), new DeleteMenuItem<ItemType>(true, false, false, false), new PropertiesMenuItem<ItemType>(true, true, false, true), new NewFolderMenuItem<ItemType>(false, false, true, false), new NewFileMenuItem<ItemType>(false, false, true, false), new SendToMenuItem<ItemType>(false, false, false, false), new ShareMenuItem<ItemType>(true, true, true, false), new DirectoryMenuBuilder<ItemType>(true, true, true, false), new ExtendedColumnSet<ItemType>(true, true, false, false), new PinMenuItem<ItemType>(true, true, false, false), new ArchivedColumnSet<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ExtraMenuItem<ItemType>(false, false, false)});
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            entry = column;
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }

                // Publishes the assembled array. ExtraMenuItem, when present, comes before any
                // GroupMarker.
                Items = list.ToArray();
            }
        }

        public partial class ExtendedColumnSet<ItemType> : FileListView10.CompressedFilter<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by CreateNew. ExtendedColumnSet has no build override
            /// here and takes its column behavior from FileListView10.CompressedFilter.
            /// </summary>
            public ExtendedColumnSet()
            {
            }

            public ExtendedColumnSet(bool enabled, bool visible, bool selected) : base(enabled, visible
                , selected)
            {
            }

            /// <summary>
            /// Forwards the four flags to CompressedFilter in order. The builders' lists create
            /// this type with (true, true, false, false).
            /// </summary>
            public ExtendedColumnSet(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps, bool exclude_sys_last_checked) : base(
                auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked)
            {
            }

            /// <summary>
            /// Returns a new ExtendedColumnSet made with the parameterless constructor, so flags
            /// such as (true, true, false, false) given at creation are not carried into the
            /// result.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new FileBrowserViewModel.ExtendedColumnSet<ItemType>();
            }
        }
    }
}
