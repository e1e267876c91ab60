/*
 * Builds the ordered column-entry arrays for a family of generic layout sets nested in
 * FileListControl, each a thin subclass of a FileListView10 base. Every set forwards its
 * constructor flags to its base and overrides a factory method that returns a fresh,
 * default-constructed instance of itself. The build override starts from a FileIdSort entry. It
 * adds a fixed batch of entries and a SearchBox only while FileSystemSyncView.IsInitialized is
 * true. Unless the set's DisableDefaultSort is set, it then clears DisableDefaultSort on each
 * entry and appends the first GroupMarker from ColumnSource.Columns before storing the result in
 * Items.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListControl
        : DependencyObject,
        IPagedDocument
    {
        /// <summary>
        /// Layout set on the FileListView10.OfflineFilter base. Its constructors only forward
        /// flags, and its BuildItems override fills Items with the fixed entry list below plus an
        /// optional group marker.
        /// </summary>
        public class DenseLayoutSet<ItemType>
            : FileListView10.OfflineFilter<ItemType>
        {
            /// <summary>
            /// Parameterless form leaves every flag choice to the base constructor; the factory
            /// method below relies on this form.
            /// </summary>
            public DenseLayoutSet()
                : base()
            {
            }

            /// <summary>
            /// Forwards flagA, flagB and flagD to the matching three-argument base constructor;
            /// this overload takes no flagC.
            /// </summary>
            public DenseLayoutSet(bool flagA, bool flagB, bool flagD)
                : base(flagA, flagB, flagD)
            {
            }

            /// <summary>
            /// Forwards all four flags, in the same order, to the four-argument base constructor.
            /// </summary>
            public DenseLayoutSet(bool flagA, bool flagB, bool flagC, bool flagD)
                : base(flagA, flagB, flagC, flagD)
            {
            }

            /// <summary>
            /// Produces a new DenseLayoutSet with the same ItemType through the parameterless
            /// constructor, so no flag given to this instance's constructor is passed to the new
            /// one.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new DenseLayoutSet<ItemType>();
            }

            /// <summary>
            /// Replaces Items with a newly built array on every call, so entries from an earlier
            /// call are not kept. It reads FileSystemSyncView.IsInitialized, DisableDefaultSort and
            /// ColumnSource at the moment it runs, so those must already hold their intended
            /// values.
            /// </summary>
            protected override void BuildItems()
            {
                // FileIdSort is placed first in every outcome, including when FileSystemSyncView
                // is not initialized, so the array stored in Items always has at least one entry.
                var columns = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdSort<ItemType>(false, false, false, false),
                });

                // The fifteen entries below are added only when FileSystemSyncView.IsInitialized
                // is true, and their order here is their order in Items, directly after
                // FileIdSort. Example: initialized gives 1 + 15 = 16 entries at this point; not
                // initialized leaves only the 1.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CompactColumnSet2<ItemType>(false, false, false, true),
                        new SummaryColumnSet<ItemType>(false, false, false, true),
                        new ContextMenuItem<ItemType>(true, false, false, true),
                        new AuditColumnSet<ItemType>(true, true, true, false),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ExtendedLayoutSet<ItemType>(true, true, true, false),
                        new ModernLayoutSet<ItemType>(true, true, false, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true),
                    });

                // SearchBox is appended after the batch, so when initialized it sits at index 16,
                // after every other fixed entry. Unlike the four-flag entries above, it is built
                // with three flags.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false),
                    });

                // When this set's own DisableDefaultSort is true, the whole block is skipped. The
                // entries keep whatever DisableDefaultSort values their constructors gave them,
                // and no GroupMarker is appended.
                if (!DisableDefaultSort)
                {
                    // Clears DisableDefaultSort on every entry collected so far. This loop runs
                    // before the marker lookup, so the GroupMarker taken from ColumnSource is not
                    // touched by it.
                    foreach (var column in columns)
                        column.DisableDefaultSort = false;

                    // With no ColumnSource, the lookup is skipped and Items ends with the fixed
                    // entries only.
                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            // Only the first GroupMarker found in ColumnSource.Columns is
                            // appended; the break stops the scan, so a second marker is never
                            // added. Example: initialized, default sort enabled, and a
                            // ColumnSource holding a marker gives 1 + 15 + 1 + 1 = 18 entries.
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                }
                // Stores the finished list as an array; this is the only place the method assigns
                // Items.
                Items = columns.ToArray();
            }

        }

        /// <summary>
        /// Layout set on the FileListView10.ReparsePointFilter base. Its BuildItems produces the
        /// same entry list and marker step as DenseLayoutSet, and CreateInstance serves as its
        /// factory.
        /// </summary>
        public class AltLayoutSet<ItemType>
            : FileListView10.ReparsePointFilter<ItemType>
        {
            /// <summary>
            /// Parameterless form used by CreateInstance; all flag handling is left to the base.
            /// </summary>
            public AltLayoutSet()
                : base()
            {
            }

            /// <summary>
            /// Three-flag overload passes flagA, flagB and flagD straight to the base and takes no
            /// flagC.
            /// </summary>
            public AltLayoutSet(bool flagA, bool flagB, bool flagD)
                : base(flagA, flagB, flagD)
            {
            }

            /// <summary>
            /// Four-flag overload hands every flag to the base unchanged.
            /// </summary>
            public AltLayoutSet(bool flagA, bool flagB, bool flagC, bool flagD)
                : base(flagA, flagB, flagC, flagD)
            {
            }

            /// <summary>
            /// Returns a fresh AltLayoutSet built with default flags; nothing from this instance's
            /// state is handed to the new object.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new AltLayoutSet<ItemType>();
            }

            /// <summary>
            /// For the same FileSystemSyncView state, DisableDefaultSort and ColumnSource, this
            /// yields the same sequence of entry types as DenseLayoutSet, step for step.
            /// </summary>
            protected override void BuildItems()
            {
                var columns = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdSort<ItemType>(false, false, false, false),
                });

                // Example: with FileSystemSyncView not initialized, both this batch and the
                // SearchBox step are skipped. Items then holds FileIdSort plus at most one
                // GroupMarker, which is 1 or 2 entries.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CompactColumnSet2<ItemType>(false, false, false, true),
                        new SummaryColumnSet<ItemType>(false, false, false, true),
                        new ContextMenuItem<ItemType>(true, false, false, true),
                        new AuditColumnSet<ItemType>(true, true, true, false),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ExtendedLayoutSet<ItemType>(true, true, true, false),
                        new ModernLayoutSet<ItemType>(true, true, false, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true),
                    });

                // Tested separately from the batch above; when initialized, SearchBox follows the
                // fifteen batch entries.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false),
                    });

                // Skipped entirely when DisableDefaultSort is true on this set, which also skips
                // appending any group marker.
                if (!DisableDefaultSort)
                {
                    // Resets only the entries built in this call; the marker is added afterwards
                    // and keeps its own setting.
                    foreach (var column in columns)
                        column.DisableDefaultSort = false;

                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            // The first GroupMarker in ColumnSource.Columns ends the scan; entries
                            // of other types are passed over and never copied.
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                }
                // Items receives a new array, replacing whatever it held before.
                Items = columns.ToArray();
            }

        }

        /// <summary>
        /// Layout set on the FileListView10.ColumnSortChain base. Its override is named
        /// BuildColumns rather than BuildItems, but it still fills Items with the shared entry
        /// list.
        /// </summary>
        public class PreviewLayoutSet<ItemType>
            : FileListView10.ColumnSortChain<ItemType>
        {
            /// <summary>
            /// Default constructor, also used by CreateInstance to make new copies.
            /// </summary>
            public PreviewLayoutSet()
                : base()
            {
            }

            /// <summary>
            /// Three-argument form forwards flagA, flagB and flagD to the base.
            /// </summary>
            public PreviewLayoutSet(bool flagA, bool flagB, bool flagD)
                : base(flagA, flagB, flagD)
            {
            }

            /// <summary>
            /// Four-argument form forwards flagA through flagD to the base.
            /// </summary>
            public PreviewLayoutSet(bool flagA, bool flagB, bool flagC, bool flagD)
                : base(flagA, flagB, flagC, flagD)
            {
            }

            /// <summary>
            /// A new PreviewLayoutSet is built with default flags, so flag choices made on this
            /// instance are not carried over.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new PreviewLayoutSet<ItemType>();
            }

            /// <summary>
            /// Builds the entry list in three fixed stages: the leading FileIdSort, then the
            /// initialized-only entries, then the optional marker. Items is set once, at the end.
            /// </summary>
            protected override void BuildColumns()
            {
                var columns = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdSort<ItemType>(false, false, false, false),
                });

                // Adds fifteen entries, each with its own four-flag combination, only when
                // FileSystemSyncView reports it is initialized.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CompactColumnSet2<ItemType>(false, false, false, true),
                        new SummaryColumnSet<ItemType>(false, false, false, true),
                        new ContextMenuItem<ItemType>(true, false, false, true),
                        new AuditColumnSet<ItemType>(true, true, true, false),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ExtendedLayoutSet<ItemType>(true, true, true, false),
                        new ModernLayoutSet<ItemType>(true, true, false, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true),
                    });

                // Appended after the batch, so SearchBox follows ExtendedColumnSet whenever both
                // are present.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false),
                    });

                // A true DisableDefaultSort on this set leaves the collected entries untouched and
                // skips the marker.
                if (!DisableDefaultSort)
                {
                    foreach (var column in columns)
                        column.DisableDefaultSort = false;

                    // The marker lookup needs a ColumnSource; a null one means Items ends with the
                    // fixed entries only.
                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            // Stops at the first GroupMarker, so Items holds at most one marker,
                            // always in last place.
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                }
                // The array is taken after the marker step, so any marker is included.
                Items = columns.ToArray();
            }

        }

        /// <summary>
        /// Layout set on the FileListView10.SystemFlagColumn base. It builds the same entries
        /// through a BuildColumns override and copies itself through CreateInstance.
        /// </summary>
        public class TreeLayoutSet<ItemType>
            : FileListView10.SystemFlagColumn<ItemType>
        {
            /// <summary>
            /// Parameterless constructor; CreateInstance calls this form.
            /// </summary>
            public TreeLayoutSet()
                : base()
            {
            }

            /// <summary>
            /// Passes three flags to the base; this overload has no flagC.
            /// </summary>
            public TreeLayoutSet(bool flagA, bool flagB, bool flagD)
                : base(flagA, flagB, flagD)
            {
            }

            /// <summary>
            /// Passes all four flags to the base in declaration order.
            /// </summary>
            public TreeLayoutSet(bool flagA, bool flagB, bool flagC, bool flagD)
                : base(flagA, flagB, flagC, flagD)
            {
            }

            /// <summary>
            /// Returns a new default-flagged TreeLayoutSet of the same ItemType.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new TreeLayoutSet<ItemType>();
            }

            /// <summary>
            /// The result depends only on FileSystemSyncView.IsInitialized, DisableDefaultSort and
            /// the contents of ColumnSource at call time.
            /// </summary>
            protected override void BuildColumns()
            {
                var columns = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdSort<ItemType>(false, false, false, false),
                });

                // Example: initialized with DisableDefaultSort true yields FileIdSort, these
                // fifteen entries and SearchBox, 17 in total, with no marker.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CompactColumnSet2<ItemType>(false, false, false, true),
                        new SummaryColumnSet<ItemType>(false, false, false, true),
                        new ContextMenuItem<ItemType>(true, false, false, true),
                        new AuditColumnSet<ItemType>(true, true, true, false),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ExtendedLayoutSet<ItemType>(true, true, true, false),
                        new ModernLayoutSet<ItemType>(true, true, false, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true),
                    });

                // When initialized, SearchBox occupies index 16, after FileIdSort at index 0 and
                // the batch at indexes 1 to 15.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false),
                    });

                // The reset loop and the marker step both depend on this single test.
                if (!DisableDefaultSort)
                {
                    // Writes false into each entry's DisableDefaultSort, whatever value its
                    // constructor gave it.
                    foreach (var column in columns)
                        column.DisableDefaultSort = false;

                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            // A GroupMarker found here is appended after the reset loop, so it
                            // keeps its own DisableDefaultSort value.
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                }
                // Items becomes the finished array built in this call.
                Items = columns.ToArray();
            }

        }

        /// <summary>
        /// Layout set on the FileListView10.NormalSort base. Its factory override is Clone, and its
        /// BuildColumns fills Items with the shared entry list.
        /// </summary>
        public class WideLayoutSet<ItemType>
            : FileListView10.NormalSort<ItemType>
        {
            /// <summary>
            /// Default constructor; Clone relies on it.
            /// </summary>
            public WideLayoutSet()
                : base()
            {
            }

            /// <summary>
            /// Three-flag constructor; flagA, flagB and flagD go to the base.
            /// </summary>
            public WideLayoutSet(bool flagA, bool flagB, bool flagD)
                : base(flagA, flagB, flagD)
            {
            }

            /// <summary>
            /// Four-flag constructor; all four go to the base.
            /// </summary>
            public WideLayoutSet(bool flagA, bool flagB, bool flagC, bool flagD)
                : base(flagA, flagB, flagC, flagD)
            {
            }

            /// <summary>
            /// Clone builds a new WideLayoutSet through the parameterless constructor instead of
            /// copying fields, so flags and Items of this instance are not passed on.
            /// </summary>
            public override AppendResult Clone()
            {
                return new WideLayoutSet<ItemType>();
            }

            /// <summary>
            /// Fills Items in the same order as the other sets in this family: FileIdSort, the
            /// batch, SearchBox, then an optional marker.
            /// </summary>
            protected override void BuildColumns()
            {
                var columns = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdSort<ItemType>(false, false, false, false),
                });

                // Example: not initialized with DisableDefaultSort false and a ColumnSource
                // containing a marker gives FileIdSort plus the marker, 2 entries.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CompactColumnSet2<ItemType>(false, false, false, true),
                        new SummaryColumnSet<ItemType>(false, false, false, true),
                        new ContextMenuItem<ItemType>(true, false, false, true),
                        new AuditColumnSet<ItemType>(true, true, true, false),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ExtendedLayoutSet<ItemType>(true, true, true, false),
                        new ModernLayoutSet<ItemType>(true, true, false, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true),
                    });

                // SearchBox is added only under the same initialized condition as the batch.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false),
                    });

                // With DisableDefaultSort true on this set, neither the reset loop nor the marker
                // lookup runs.
                if (!DisableDefaultSort)
                {
                    // Clears DisableDefaultSort on every entry in the list at this point,
                    // including FileIdSort.
                    foreach (var column in columns)
                        column.DisableDefaultSort = false;

                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            // Only GroupMarker entries qualify; the break limits the result to
                            // one.
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                }
                // Assigns the new array to Items.
                Items = columns.ToArray();
            }

        }

        /// <summary>
        /// Layout set on the FileListView10.TemporaryFlagColumn base. It uses CreateInstance as its
        /// factory and BuildColumns to fill Items.
        /// </summary>
        public class GridLayoutSet<ItemType>
            : FileListView10.TemporaryFlagColumn<ItemType>
        {
            /// <summary>
            /// Parameterless form used by CreateInstance.
            /// </summary>
            public GridLayoutSet()
                : base()
            {
            }

            /// <summary>
            /// Three-flag form forwarding flagA, flagB and flagD.
            /// </summary>
            public GridLayoutSet(bool flagA, bool flagB, bool flagD)
                : base(flagA, flagB, flagD)
            {
            }

            /// <summary>
            /// Four-flag form forwarding every flag.
            /// </summary>
            public GridLayoutSet(bool flagA, bool flagB, bool flagC, bool flagD)
                : base(flagA, flagB, flagC, flagD)
            {
            }

            /// <summary>
            /// Returns a new GridLayoutSet with default flags.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new GridLayoutSet<ItemType>();
            }

            /// <summary>
            /// Rebuilds the entry array from the current FileSystemSyncView state and ColumnSource.
            /// </summary>
            protected override void BuildColumns()
            {
                var columns = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdSort<ItemType>(false, false, false, false),
                });

                // These entries appear only while FileSystemSyncView is initialized; otherwise
                // FileIdSort stays alone ahead of the optional marker.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CompactColumnSet2<ItemType>(false, false, false, true),
                        new SummaryColumnSet<ItemType>(false, false, false, true),
                        new ContextMenuItem<ItemType>(true, false, false, true),
                        new AuditColumnSet<ItemType>(true, true, true, false),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ExtendedLayoutSet<ItemType>(true, true, true, false),
                        new ModernLayoutSet<ItemType>(true, true, false, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true),
                    });

                // The SearchBox step repeats the initialized test, so it follows the batch exactly
                // when the batch is present.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false),
                    });

                // DisableDefaultSort on this set controls both the per-entry reset and the marker
                // append.
                if (!DisableDefaultSort)
                {
                    foreach (var column in columns)
                        column.DisableDefaultSort = false;

                    // ColumnSource is read only here, and only when DisableDefaultSort is false.
                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            // The first GroupMarker in ColumnSource.Columns ends the scan once it
                            // has been appended.
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                }
                // Items receives the resulting array.
                Items = columns.ToArray();
            }

        }

        /// <summary>
        /// Layout set on the FileListView10.NotContentIndexedFilter base. It pairs a Clone factory
        /// with a BuildItems override that fills Items with the shared entry list.
        /// </summary>
        public class StandardLayoutSet<ItemType>
            : FileListView10.NotContentIndexedFilter<ItemType>
        {
            /// <summary>
            /// Default constructor, relied on by Clone.
            /// </summary>
            public StandardLayoutSet()
                : base()
            {
            }

            /// <summary>
            /// Forwards flagA, flagB and flagD; flagC is not accepted by this overload.
            /// </summary>
            public StandardLayoutSet(bool flagA, bool flagB, bool flagD)
                : base(flagA, flagB, flagD)
            {
            }

            /// <summary>
            /// Forwards all four flags.
            /// </summary>
            public StandardLayoutSet(bool flagA, bool flagB, bool flagC, bool flagD)
                : base(flagA, flagB, flagC, flagD)
            {
            }

            /// <summary>
            /// Returns a new StandardLayoutSet built with default flags; no state of this instance
            /// is copied.
            /// </summary>
            public override AppendResult Clone()
            {
                return new StandardLayoutSet<ItemType>();
            }

            /// <summary>
            /// Builds Items the same way as BuildItems in DenseLayoutSet and AltLayoutSet.
            /// </summary>
            protected override void BuildItems()
            {
                var columns = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdSort<ItemType>(false, false, false, false),
                });

                // Example: initialized and a ColumnSource without any GroupMarker gives 1 + 15 + 1
                // = 17 entries.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CompactColumnSet2<ItemType>(false, false, false, true),
                        new SummaryColumnSet<ItemType>(false, false, false, true),
                        new ContextMenuItem<ItemType>(true, false, false, true),
                        new AuditColumnSet<ItemType>(true, true, true, false),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ExtendedLayoutSet<ItemType>(true, true, true, false),
                        new ModernLayoutSet<ItemType>(true, true, false, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true),
                    });

                // SearchBox closes the fixed entries whenever FileSystemSyncView is initialized.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false),
                    });

                // When DisableDefaultSort is set on this set, the entries keep their constructor
                // values and no marker is looked up.
                if (!DisableDefaultSort)
                {
                    // Clears the flag on each entry gathered before the marker step.
                    foreach (var column in columns)
                        column.DisableDefaultSort = false;

                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            // A matching GroupMarker is added once, and the scan ends.
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                }
                // The array assigned to Items includes any marker found.
                Items = columns.ToArray();
            }

        }

        public partial class ExtendedLayoutSet<ItemType>
            : FileListView10.EncryptedSort<ItemType>
        {
            /// <summary>
            /// In ExtendedLayoutSet the batch has fourteen entries: the set leaves out an
            /// ExtendedLayoutSet entry of its own, which the other sets in this family include.
            /// </summary>
            protected override void BuildColumns()
            {
                // FileIdSort again takes index 0.
                var columns = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdSort<ItemType>(false, false, false, false),
                });

                // Example: initialized gives 1 + 14 = 15 entries here, so SearchBox lands at index
                // 15, not 16.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CompactColumnSet2<ItemType>(false, false, false, true),
                        new SummaryColumnSet<ItemType>(false, false, false, true),
                        new ContextMenuItem<ItemType>(true, false, false, true),
                        new AuditColumnSet<ItemType>(true, true, true, false),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ModernLayoutSet<ItemType>(true, true, false, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true),
                    });

                // Added only when initialized, directly after ExtendedColumnSet.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false),
                    });

                // The reset loop and the marker append run only while this set's
                // DisableDefaultSort is false.
                if (!DisableDefaultSort)
                {
                    // Clears DisableDefaultSort on all entries gathered so far.
                    foreach (var column in columns)
                        column.DisableDefaultSort = false;

                    // Example: initialized, default sort enabled and a ColumnSource with a marker
                    // gives 1 + 14 + 1 + 1 = 17 entries.
                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            // Appends the first GroupMarker found and stops scanning.
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                }
                // Stores the built array in Items.
                Items = columns.ToArray();
            }

        }

        /// <summary>
        /// Layout set on the FileListView10.HiddenSort base. It copies itself through Clone and
        /// builds the full fifteen-entry batch in BuildColumns.
        /// </summary>
        public class CompactLayoutSet<ItemType>
            : FileListView10.HiddenSort<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by Clone.
            /// </summary>
            public CompactLayoutSet()
                : base()
            {
            }

            /// <summary>
            /// Three-flag constructor forwarding flagA, flagB and flagD.
            /// </summary>
            public CompactLayoutSet(bool flagA, bool flagB, bool flagD)
                : base(flagA, flagB, flagD)
            {
            }

            /// <summary>
            /// Four-flag constructor forwarding every flag.
            /// </summary>
            public CompactLayoutSet(bool flagA, bool flagB, bool flagC, bool flagD)
                : base(flagA, flagB, flagC, flagD)
            {
            }

            /// <summary>
            /// Clone returns a new default-flagged CompactLayoutSet, not a field copy.
            /// </summary>
            public override AppendResult Clone()
            {
                return new CompactLayoutSet<ItemType>();
            }

            /// <summary>
            /// Produces the same entry types as DenseLayoutSet for the same inputs.
            /// </summary>
            protected override void BuildColumns()
            {
                var columns = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdSort<ItemType>(false, false, false, false),
                });

                // Includes both ExtendedLayoutSet and ModernLayoutSet entries, giving fifteen
                // entries when initialized.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CompactColumnSet2<ItemType>(false, false, false, true),
                        new SummaryColumnSet<ItemType>(false, false, false, true),
                        new ContextMenuItem<ItemType>(true, false, false, true),
                        new AuditColumnSet<ItemType>(true, true, true, false),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ExtendedLayoutSet<ItemType>(true, true, true, false),
                        new ModernLayoutSet<ItemType>(true, true, false, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true),
                    });

                // SearchBox follows the batch at index 16 when initialized.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false),
                    });

                // Skipped when this set's DisableDefaultSort is true.
                if (!DisableDefaultSort)
                {
                    // Clears DisableDefaultSort on each collected entry.
                    foreach (var column in columns)
                        column.DisableDefaultSort = false;

                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            // Adds only the first GroupMarker from ColumnSource.Columns.
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                }
                // Assigns the result to Items.
                Items = columns.ToArray();
            }

        }

        /// <summary>
        /// Layout set on the FileListView10.DateSortRule base. Like ExtendedLayoutSet, its batch
        /// leaves out an entry of its own type.
        /// </summary>
        public class ModernLayoutSet<ItemType>
            : FileListView10.DateSortRule<ItemType>
        {
            /// <summary>
            /// Default constructor used by CreateInstance.
            /// </summary>
            public ModernLayoutSet()
                : base()
            {
            }

            /// <summary>
            /// Three-flag constructor forwarding flagA, flagB and flagD.
            /// </summary>
            public ModernLayoutSet(bool flagA, bool flagB, bool flagD)
                : base(flagA, flagB, flagD)
            {
            }

            /// <summary>
            /// Four-flag constructor forwarding every flag.
            /// </summary>
            public ModernLayoutSet(bool flagA, bool flagB, bool flagC, bool flagD)
                : base(flagA, flagB, flagC, flagD)
            {
            }

            /// <summary>
            /// Returns a new ModernLayoutSet with default flags.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new ModernLayoutSet<ItemType>();
            }

            /// <summary>
            /// Builds Items with fourteen batch entries when initialized, because ModernLayoutSet
            /// is not listed in its own batch.
            /// </summary>
            protected override void BuildColumns()
            {
                var columns = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdSort<ItemType>(false, false, false, false),
                });

                // Example: initialized with DisableDefaultSort true gives 1 + 14 + 1 = 16 entries
                // and no marker.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CompactColumnSet2<ItemType>(false, false, false, true),
                        new SummaryColumnSet<ItemType>(false, false, false, true),
                        new ContextMenuItem<ItemType>(true, false, false, true),
                        new AuditColumnSet<ItemType>(true, true, true, false),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ExtendedLayoutSet<ItemType>(true, true, true, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true),
                    });

                // When initialized, SearchBox sits at index 15.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false),
                    });

                // A true DisableDefaultSort leaves the entries as constructed and skips the
                // marker.
                if (!DisableDefaultSort)
                {
                    // Clears DisableDefaultSort on each entry before any marker is appended.
                    foreach (var column in columns)
                        column.DisableDefaultSort = false;

                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            // Takes only the first GroupMarker, then stops.
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                }
                // Stores the array in Items.
                Items = columns.ToArray();
            }

        }

        public partial class FavoritesList<ItemType>
            : FileListView10.CompressedFilter<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, the form CreateNew uses.
            /// </summary>
            public FavoritesList()
                : base()
            {
            }

            /// <summary>
            /// Passes flagA, flagB and flagD to the FileListView10.CompressedFilter base.
            /// </summary>
            public FavoritesList(bool flagA, bool flagB, bool flagD)
                : base(flagA, flagB, flagD)
            {
            }

            /// <summary>
            /// Passes all four flags to the CompressedFilter base.
            /// </summary>
            public FavoritesList(bool flagA, bool flagB, bool flagC, bool flagD)
                : base(flagA, flagB, flagC, flagD)
            {
            }

            /// <summary>
            /// CreateNew returns a new FavoritesList of the same ItemType built with default flags,
            /// so flags given to this instance are not passed on.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new FavoritesList<ItemType>();
            }
        }

    }
}
