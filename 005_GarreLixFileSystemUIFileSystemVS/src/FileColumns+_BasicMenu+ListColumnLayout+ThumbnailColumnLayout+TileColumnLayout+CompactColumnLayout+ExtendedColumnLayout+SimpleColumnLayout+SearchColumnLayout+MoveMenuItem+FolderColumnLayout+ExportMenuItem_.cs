/*
 * Builds the column sets for a family of nested generic layouts under FileColumns, each deriving
 * from a different FileListView10 base and overriding that base's build hook. Each build starts a
 * list with ColumnEntry01. When FileSystemSyncView.IsInitialized reads true, it adds a fixed batch
 * of entries and then ColumnEntry13. Unless the layout's own DisableDefaultSort is set, it clears
 * that flag on every entry and appends the first GroupMarker in ColumnSource.Columns. The result
 * is published through Items as an array, and each layout's factory override returns a new
 * instance from the parameterless constructor.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Collections.Generic;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq;
    using System.Windows;

    public partial class FileColumns : DependencyObject, IPagedDocument
    {

        // Nested Types
        public partial class BasicMenu<ItemType> : FileListView10.NormalSort<ItemType>
        {
            /// <summary>
            /// Rebuilds Items from scratch on every call. ColumnEntry01 is always first, and a
            /// GroupMarker, when one is added, is always last. Worked count: with the sync view
            /// initialized, default sort not disabled and a GroupMarker in ColumnSource, the array
            /// holds 1 + 15 + 1 + 1 = 18 entries. With the view not initialized and ColumnSource
            /// null, it holds 1.
            /// </summary>
            protected override void BuildColumns()
            {
                // A working list local to this call, so entries from an earlier build never carry
                // over.
                List<AppendResult> list;
                // Reused as the loop variable in both passes below; it holds nothing between them.
                AppendResult entry;
                // Seeded with ColumnEntry01 before any flag is read, so even when
                // FileSystemSyncView is not initialized the layout still has one column.
                list = new List<AppendResult>(new AppendResult[] { new FileColumns.ColumnEntry01<ItemType>(false, false, false, false) });
                // While this reads false, the fifteen-entry batch is skipped and Items ends up as
                // just the seed, plus a GroupMarker if one is found.
                if (FileSystemSyncView.IsInitialized)
                {
                    // Fifteen entries in a fixed order: ColumnEntry02 to ColumnEntry06,
                    // CheckColumn, ColumnEntry08 to ColumnEntry12, then new SearchColumnLayout,
                    // MoveMenuItem, FolderColumnLayout and ExportMenuItem layouts as nested
                    // entries. Each gets four flags through its four-argument constructor. Moving
                    // an item in this array changes its index in Items.
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry02<ItemType>(false, false, false, true), new FileColumns.ColumnEntry03<ItemType>(false, false, false, true), new FileColumns.ColumnEntry04<ItemType>(true, false, false, true), new FileColumns.ColumnEntry05<ItemType>(true, true, true, false), new FileColumns.ColumnEntry06<ItemType>(true, false, false, false), new FileColumns.CheckColumn<ItemType>(true, true, false, true), new FileColumns.ColumnEntry08<ItemType>(false, false, true, false), new FileColumns.ColumnEntry09<ItemType>(false, false, true, false), new FileColumns.ColumnEntry10<ItemType>(false, false, false, false), new FileColumns.ColumnEntry11<ItemType>(true, true, true, false), new FileColumns.ColumnEntry12<ItemType>(true, true, true, false), new FileColumns.SearchColumnLayout<ItemType>(true, true, false, false), new FileColumns.MoveMenuItem<ItemType>(true, true, false, false), new FileColumns.FolderColumnLayout<ItemType>(true, true, false, false), new FileColumns.ExportMenuItem<ItemType>(true, true, false, true) });
                }
                // A second read of the same flag, so ColumnEntry13 is added after the batch and
                // only when the flag reads true. With the flag true it lands at index 16 (seed 0,
                // batch 1 to 15).
                if (FileSystemSyncView.IsInitialized)
                {
                    // ColumnEntry13 is the one entry built through the three-flag constructor
                    // form.
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry13<ItemType>(false, false, false) });
                }
                // When this layout's own DisableDefaultSort is true, both steps inside are
                // skipped. The entries keep the value their construction gave them, and no
                // GroupMarker is searched for.
                if (!DisableDefaultSort)
                {
                    // Covers the seed, the batch and ColumnEntry13 only; the GroupMarker is
                    // appended after this loop and keeps its own flag.
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        // Writes false on every child, whatever the entry held before, so a layout
                        // that does not disable default sort also leaves it enabled in all of its
                        // entries.
                        entry.DisableDefaultSort = false;
                    }
                    // A null ColumnSource just skips the group lookup; the build still finishes
                    // and assigns Items.
                    if (ColumnSource != null)
                    {
                        // Walks ColumnSource.Columns in the order it yields them. Entries already
                        // in list are not inspected.
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            // A type test, so any subclass of GroupMarker also matches.
                            if (entry is GroupMarker)
                            {
                                // Added as found in ColumnSource rather than built anew, and after
                                // the DisableDefaultSort pass.
                                list.Add(entry);
                                // Stops at the first match, so at most one GroupMarker is appended
                                // per build and any later ones are ignored.
                                break;
                            }
                        }
                    }
                }
                // ToArray copies the list, so Items holds the finished set and is not changed by
                // the list afterwards; this assignment is the only output of the method.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Thumbnail layout over NotContentIndexedFilter. Its hook is BuildItems rather than
        /// BuildColumns, but the entries it produces match BasicMenu's one for one.
        /// </summary>
        public class ThumbnailColumnLayout<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
        {

            // Constructors
            public ThumbnailColumnLayout()
            {
            }

            /// <summary>
            /// Passes the three flags straight to NotContentIndexedFilter; this class keeps no
            /// fields of its own.
            /// </summary>
            public ThumbnailColumnLayout(bool first, bool second, bool last) : base(first, second, last)
            {
            }

            /// <summary>
            /// The four-flag form used when this layout appears as an entry inside the other
            /// layouts' batches.
            /// </summary>
            public ThumbnailColumnLayout(bool first, bool second, bool third, bool last) : base(first, second, third, last)
            {
            }

            /// <summary>
            /// Does not copy this instance. It returns a new ThumbnailColumnLayout from the
            /// parameterless constructor, so flags given to the other constructors are not passed
            /// to the result.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileColumns.ThumbnailColumnLayout<ItemType>();
            }

            // Methods
            protected override void BuildItems()
            {
                // Same steps as BasicMenu.BuildColumns, under the base's BuildItems hook.
                List<AppendResult> list;
                AppendResult entry;
                // The seed column goes in first, so its index stays 0 whatever follows.
                list = new List<AppendResult>(new AppendResult[] { new FileColumns.ColumnEntry01<ItemType>(false, false, false, false) });
                // Example: with the flag false, DisableDefaultSort false and one GroupMarker in
                // ColumnSource, Items becomes [ColumnEntry01, that GroupMarker], length 2.
                if (FileSystemSyncView.IsInitialized)
                {
                    // Includes a ThumbnailColumnLayout-free batch of nested layouts:
                    // SearchColumnLayout, MoveMenuItem, FolderColumnLayout and ExportMenuItem, all
                    // built with four flags.
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry02<ItemType>(false, false, false, true), new FileColumns.ColumnEntry03<ItemType>(false, false, false, true), new FileColumns.ColumnEntry04<ItemType>(true, false, false, true), new FileColumns.ColumnEntry05<ItemType>(true, true, true, false), new FileColumns.ColumnEntry06<ItemType>(true, false, false, false), new FileColumns.CheckColumn<ItemType>(true, true, false, true), new FileColumns.ColumnEntry08<ItemType>(false, false, true, false), new FileColumns.ColumnEntry09<ItemType>(false, false, true, false), new FileColumns.ColumnEntry10<ItemType>(false, false, false, false), new FileColumns.ColumnEntry11<ItemType>(true, true, true, false), new FileColumns.ColumnEntry12<ItemType>(true, true, true, false), new FileColumns.SearchColumnLayout<ItemType>(true, true, false, false), new FileColumns.MoveMenuItem<ItemType>(true, true, false, false), new FileColumns.FolderColumnLayout<ItemType>(true, true, false, false), new FileColumns.ExportMenuItem<ItemType>(true, true, false, true) });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry13<ItemType>(false, false, false) });
                }
                // Example: DisableDefaultSort true with the flag set gives 17 entries and no
                // GroupMarker, even if ColumnSource holds one.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        // Only the children's flags are written here; this layout's own
                        // DisableDefaultSort is read, not changed.
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // If Columns is empty, the loop does nothing and the list keeps its 1 or
                        // 17 entries.
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Replaces any earlier Items array, so calling BuildItems twice leaves only the
                // second result.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Tile layout over OfflineFilter, with the same BuildItems steps as the thumbnail layout;
        /// its factory override is CreateInstance.
        /// </summary>
        public class TileColumnLayout<ItemType> : FileListView10.OfflineFilter<ItemType>
        {

            // Constructors
            public TileColumnLayout()
            {
            }

            /// <summary>
            /// Three flags are forwarded to OfflineFilter unchanged.
            /// </summary>
            public TileColumnLayout(bool first, bool second, bool last) : base(first, second, last)
            {
            }

            /// <summary>
            /// The four-flag overload, forwarded in the same order: first, second, third, last.
            /// </summary>
            public TileColumnLayout(bool first, bool second, bool third, bool last) : base(first, second, third, last)
            {
            }

            /// <summary>
            /// Builds a new TileColumnLayout through the parameterless constructor; no flag or
            /// Items state is copied from this instance.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileColumns.TileColumnLayout<ItemType>();
            }

            // Methods
            protected override void BuildItems()
            {
                List<AppendResult> list;
                AppendResult entry;
                // Index 0 is always ColumnEntry01 in the resulting Items.
                list = new List<AppendResult>(new AppendResult[] { new FileColumns.ColumnEntry01<ItemType>(false, false, false, false) });
                // Gates the fifteen-entry batch, the same batch BasicMenu adds.
                if (FileSystemSyncView.IsInitialized)
                {
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry02<ItemType>(false, false, false, true), new FileColumns.ColumnEntry03<ItemType>(false, false, false, true), new FileColumns.ColumnEntry04<ItemType>(true, false, false, true), new FileColumns.ColumnEntry05<ItemType>(true, true, true, false), new FileColumns.ColumnEntry06<ItemType>(true, false, false, false), new FileColumns.CheckColumn<ItemType>(true, true, false, true), new FileColumns.ColumnEntry08<ItemType>(false, false, true, false), new FileColumns.ColumnEntry09<ItemType>(false, false, true, false), new FileColumns.ColumnEntry10<ItemType>(false, false, false, false), new FileColumns.ColumnEntry11<ItemType>(true, true, true, false), new FileColumns.ColumnEntry12<ItemType>(true, true, true, false), new FileColumns.SearchColumnLayout<ItemType>(true, true, false, false), new FileColumns.MoveMenuItem<ItemType>(true, true, false, false), new FileColumns.FolderColumnLayout<ItemType>(true, true, false, false), new FileColumns.ExportMenuItem<ItemType>(true, true, false, true) });
                }
                // Because this second check follows the first, ColumnEntry13 can only come after
                // the batch and never before it.
                if (FileSystemSyncView.IsInitialized)
                {
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry13<ItemType>(false, false, false) });
                }
                // Skipping this block also skips the ColumnSource lookup, so a layout with default
                // sort disabled never gets a GroupMarker.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        // Assigned after every entry is created, so the constructors' flags are
                        // read first and then overridden here.
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // The search stops at the first GroupMarker; later ones are ignored.
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // The only result of BuildItems; nothing is returned.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// List layout over ReparsePointFilter; BuildItems follows the same steps as the thumbnail
        /// and tile layouts.
        /// </summary>
        public class ListColumnLayout<ItemType> : FileListView10.ReparsePointFilter<ItemType>
        {

            // Constructors
            public ListColumnLayout()
            {
            }

            /// <summary>
            /// Three flags go to ReparsePointFilter as given.
            /// </summary>
            public ListColumnLayout(bool first, bool second, bool last) : base(first, second, last)
            {
            }

            /// <summary>
            /// Four flags go to ReparsePointFilter in the same order.
            /// </summary>
            public ListColumnLayout(bool first, bool second, bool third, bool last) : base(first, second, third, last)
            {
            }

            /// <summary>
            /// Returns a new ListColumnLayout from the parameterless constructor.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileColumns.ListColumnLayout<ItemType>();
            }

            // Methods
            protected override void BuildItems()
            {
                List<AppendResult> list;
                AppendResult entry;
                // Seed entry built with four false flags, as in every layout here.
                list = new List<AppendResult>(new AppendResult[] { new FileColumns.ColumnEntry01<ItemType>(false, false, false, false) });
                if (FileSystemSyncView.IsInitialized)
                {
                    // Carries all four nested layouts. The Search, Move and Folder layouts below
                    // each leave their own type out of this batch.
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry02<ItemType>(false, false, false, true), new FileColumns.ColumnEntry03<ItemType>(false, false, false, true), new FileColumns.ColumnEntry04<ItemType>(true, false, false, true), new FileColumns.ColumnEntry05<ItemType>(true, true, true, false), new FileColumns.ColumnEntry06<ItemType>(true, false, false, false), new FileColumns.CheckColumn<ItemType>(true, true, false, true), new FileColumns.ColumnEntry08<ItemType>(false, false, true, false), new FileColumns.ColumnEntry09<ItemType>(false, false, true, false), new FileColumns.ColumnEntry10<ItemType>(false, false, false, false), new FileColumns.ColumnEntry11<ItemType>(true, true, true, false), new FileColumns.ColumnEntry12<ItemType>(true, true, true, false), new FileColumns.SearchColumnLayout<ItemType>(true, true, false, false), new FileColumns.MoveMenuItem<ItemType>(true, true, false, false), new FileColumns.FolderColumnLayout<ItemType>(true, true, false, false), new FileColumns.ExportMenuItem<ItemType>(true, true, false, true) });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    // Adds one entry, so the flag-true count before any GroupMarker is 17.
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry13<ItemType>(false, false, false) });
                }
                // Guarded by this layout's own DisableDefaultSort, inherited from
                // ReparsePointFilter.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        // Children end with DisableDefaultSort false whenever this layout's own
                        // value is false.
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // With ColumnSource null this loop is never reached.
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Assigns the finished array in one step, so Items never holds a partly built
                // list.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Compact layout over ColumnSortChain. Like BasicMenu it overrides BuildColumns, and it
        /// produces the same entries.
        /// </summary>
        public class CompactColumnLayout<ItemType> : FileListView10.ColumnSortChain<ItemType>
        {

            // Constructors
            public CompactColumnLayout()
            {
            }

            /// <summary>
            /// Three-flag form forwarded to ColumnSortChain.
            /// </summary>
            public CompactColumnLayout(bool first, bool second, bool last) : base(first, second, last)
            {
            }

            /// <summary>
            /// Four-flag form forwarded to ColumnSortChain.
            /// </summary>
            public CompactColumnLayout(bool first, bool second, bool third, bool last) : base(first, second, third, last)
            {
            }

            /// <summary>
            /// Returns a new CompactColumnLayout from the parameterless constructor, not a copy of
            /// this one.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileColumns.CompactColumnLayout<ItemType>();
            }

            // Methods
            protected override void BuildColumns()
            {
                List<AppendResult> list;
                AppendResult entry;
                // Seed first, so the count is at least 1 on every path.
                list = new List<AppendResult>(new AppendResult[] { new FileColumns.ColumnEntry01<ItemType>(false, false, false, false) });
                if (FileSystemSyncView.IsInitialized)
                {
                    // Same fifteen entries and order as BasicMenu's batch.
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry02<ItemType>(false, false, false, true), new FileColumns.ColumnEntry03<ItemType>(false, false, false, true), new FileColumns.ColumnEntry04<ItemType>(true, false, false, true), new FileColumns.ColumnEntry05<ItemType>(true, true, true, false), new FileColumns.ColumnEntry06<ItemType>(true, false, false, false), new FileColumns.CheckColumn<ItemType>(true, true, false, true), new FileColumns.ColumnEntry08<ItemType>(false, false, true, false), new FileColumns.ColumnEntry09<ItemType>(false, false, true, false), new FileColumns.ColumnEntry10<ItemType>(false, false, false, false), new FileColumns.ColumnEntry11<ItemType>(true, true, true, false), new FileColumns.ColumnEntry12<ItemType>(true, true, true, false), new FileColumns.SearchColumnLayout<ItemType>(true, true, false, false), new FileColumns.MoveMenuItem<ItemType>(true, true, false, false), new FileColumns.FolderColumnLayout<ItemType>(true, true, false, false), new FileColumns.ExportMenuItem<ItemType>(true, true, false, true) });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry13<ItemType>(false, false, false) });
                }
                // Both default-sort steps depend on this single test.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            // Matching is by runtime type, not by position in Columns.
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Items receives a copy of the list made by ToArray.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Extended layout over SystemFlagColumn, with a BuildColumns override identical to the
        /// compact layout's.
        /// </summary>
        public class ExtendedColumnLayout<ItemType> : FileListView10.SystemFlagColumn<ItemType>
        {

            // Constructors
            public ExtendedColumnLayout()
            {
            }

            /// <summary>
            /// Forwards three flags to SystemFlagColumn.
            /// </summary>
            public ExtendedColumnLayout(bool first, bool second, bool last) : base(first, second, last)
            {
            }

            /// <summary>
            /// Forwards four flags to SystemFlagColumn.
            /// </summary>
            public ExtendedColumnLayout(bool first, bool second, bool third, bool last) : base(first, second, third, last)
            {
            }

            /// <summary>
            /// Returns a new ExtendedColumnLayout from the parameterless constructor.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileColumns.ExtendedColumnLayout<ItemType>();
            }

            // Methods
            protected override void BuildColumns()
            {
                List<AppendResult> list;
                AppendResult entry;
                list = new List<AppendResult>(new AppendResult[] { new FileColumns.ColumnEntry01<ItemType>(false, false, false, false) });
                if (FileSystemSyncView.IsInitialized)
                {
                    // All four nested layouts are included, as in BasicMenu.
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry02<ItemType>(false, false, false, true), new FileColumns.ColumnEntry03<ItemType>(false, false, false, true), new FileColumns.ColumnEntry04<ItemType>(true, false, false, true), new FileColumns.ColumnEntry05<ItemType>(true, true, true, false), new FileColumns.ColumnEntry06<ItemType>(true, false, false, false), new FileColumns.CheckColumn<ItemType>(true, true, false, true), new FileColumns.ColumnEntry08<ItemType>(false, false, true, false), new FileColumns.ColumnEntry09<ItemType>(false, false, true, false), new FileColumns.ColumnEntry10<ItemType>(false, false, false, false), new FileColumns.ColumnEntry11<ItemType>(true, true, true, false), new FileColumns.ColumnEntry12<ItemType>(true, true, true, false), new FileColumns.SearchColumnLayout<ItemType>(true, true, false, false), new FileColumns.MoveMenuItem<ItemType>(true, true, false, false), new FileColumns.FolderColumnLayout<ItemType>(true, true, false, false), new FileColumns.ExportMenuItem<ItemType>(true, true, false, true) });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    // ColumnEntry13 goes last among the fixed entries.
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry13<ItemType>(false, false, false) });
                }
                // Example: DisableDefaultSort false, flag true, ColumnSource null gives 17
                // entries, all with DisableDefaultSort false.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            if (entry is GroupMarker)
                            {
                                // Appended once at most, after every fixed entry.
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Replaces the previous array on every call.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Simple layout over TemporaryFlagColumn, producing the same entries through BuildColumns.
        /// </summary>
        public class SimpleColumnLayout<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
        {

            // Constructors
            public SimpleColumnLayout()
            {
            }

            /// <summary>
            /// Forwards three flags to TemporaryFlagColumn.
            /// </summary>
            public SimpleColumnLayout(bool first, bool second, bool last) : base(first, second, last)
            {
            }

            /// <summary>
            /// Forwards four flags to TemporaryFlagColumn.
            /// </summary>
            public SimpleColumnLayout(bool first, bool second, bool third, bool last) : base(first, second, third, last)
            {
            }

            /// <summary>
            /// Returns a new SimpleColumnLayout from the parameterless constructor.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileColumns.SimpleColumnLayout<ItemType>();
            }

            // Methods
            protected override void BuildColumns()
            {
                List<AppendResult> list;
                AppendResult entry;
                list = new List<AppendResult>(new AppendResult[] { new FileColumns.ColumnEntry01<ItemType>(false, false, false, false) });
                if (FileSystemSyncView.IsInitialized)
                {
                    // Same fifteen entries as the other full batches.
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry02<ItemType>(false, false, false, true), new FileColumns.ColumnEntry03<ItemType>(false, false, false, true), new FileColumns.ColumnEntry04<ItemType>(true, false, false, true), new FileColumns.ColumnEntry05<ItemType>(true, true, true, false), new FileColumns.ColumnEntry06<ItemType>(true, false, false, false), new FileColumns.CheckColumn<ItemType>(true, true, false, true), new FileColumns.ColumnEntry08<ItemType>(false, false, true, false), new FileColumns.ColumnEntry09<ItemType>(false, false, true, false), new FileColumns.ColumnEntry10<ItemType>(false, false, false, false), new FileColumns.ColumnEntry11<ItemType>(true, true, true, false), new FileColumns.ColumnEntry12<ItemType>(true, true, true, false), new FileColumns.SearchColumnLayout<ItemType>(true, true, false, false), new FileColumns.MoveMenuItem<ItemType>(true, true, false, false), new FileColumns.FolderColumnLayout<ItemType>(true, true, false, false), new FileColumns.ExportMenuItem<ItemType>(true, true, false, true) });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry13<ItemType>(false, false, false) });
                }
                // When true on this layout, child flags are left as constructed.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // Scans until the first GroupMarker or the end of Columns.
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Publishes the built array through Items.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Search layout over DateSortRule. Its batch leaves out SearchColumnLayout itself, so it
        /// adds one entry fewer than BasicMenu.
        /// </summary>
        public class SearchColumnLayout<ItemType> : FileListView10.DateSortRule<ItemType>
        {

            // Constructors
            public SearchColumnLayout()
            {
            }

            /// <summary>
            /// Three flags forwarded to DateSortRule.
            /// </summary>
            public SearchColumnLayout(bool first, bool second, bool last) : base(first, second, last)
            {
            }

            /// <summary>
            /// The four-flag form, which the other layouts use when they nest a SearchColumnLayout.
            /// </summary>
            public SearchColumnLayout(bool first, bool second, bool third, bool last) : base(first, second, third, last)
            {
            }

            /// <summary>
            /// Returns a new SearchColumnLayout from the parameterless constructor.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileColumns.SearchColumnLayout<ItemType>();
            }

            // Methods
            protected override void BuildColumns()
            {
                List<AppendResult> list;
                AppendResult entry;
                // Seed matches the other layouts.
                list = new List<AppendResult>(new AppendResult[] { new FileColumns.ColumnEntry01<ItemType>(false, false, false, false) });
                if (FileSystemSyncView.IsInitialized)
                {
                    // Fourteen entries, running straight from ColumnEntry12 to MoveMenuItem. With
                    // the flag set and a GroupMarker found, Items has 1 + 14 + 1 + 1 = 17 entries.
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry02<ItemType>(false, false, false, true), new FileColumns.ColumnEntry03<ItemType>(false, false, false, true), new FileColumns.ColumnEntry04<ItemType>(true, false, false, true), new FileColumns.ColumnEntry05<ItemType>(true, true, true, false), new FileColumns.ColumnEntry06<ItemType>(true, false, false, false), new FileColumns.CheckColumn<ItemType>(true, true, false, true), new FileColumns.ColumnEntry08<ItemType>(false, false, true, false), new FileColumns.ColumnEntry09<ItemType>(false, false, true, false), new FileColumns.ColumnEntry10<ItemType>(false, false, false, false), new FileColumns.ColumnEntry11<ItemType>(true, true, true, false), new FileColumns.ColumnEntry12<ItemType>(true, true, true, false), new FileColumns.MoveMenuItem<ItemType>(true, true, false, false), new FileColumns.FolderColumnLayout<ItemType>(true, true, false, false), new FileColumns.ExportMenuItem<ItemType>(true, true, false, true) });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    // With the shorter batch, ColumnEntry13 sits at index 15 here instead of 16.
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry13<ItemType>(false, false, false) });
                }
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        // Applied to the 16 fixed entries at most.
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            if (entry is GroupMarker)
                            {
                                // The GroupMarker ends up at index 16 when the flag is true.
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Items is the built array.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Move layout over CompressedFilter; its factory override is named CreateNew, and its
        /// batch leaves out MoveMenuItem.
        /// </summary>
        public class MoveMenuItem<ItemType> : FileListView10.CompressedFilter<ItemType>
        {

            // Constructors
            public MoveMenuItem()
            {
            }

            /// <summary>
            /// Three flags forwarded to CompressedFilter.
            /// </summary>
            public MoveMenuItem(bool first, bool second, bool last) : base(first, second, last)
            {
            }

            /// <summary>
            /// Four-flag form, used where other layouts nest a MoveMenuItem.
            /// </summary>
            public MoveMenuItem(bool first, bool second, bool third, bool last) : base(first, second, third, last)
            {
            }

            /// <summary>
            /// Returns a new MoveMenuItem from the parameterless constructor.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new FileColumns.MoveMenuItem<ItemType>();
            }

            // Methods
            protected override void BuildColumns()
            {
                List<AppendResult> list;
                AppendResult entry;
                list = new List<AppendResult>(new AppendResult[] { new FileColumns.ColumnEntry01<ItemType>(false, false, false, false) });
                if (FileSystemSyncView.IsInitialized)
                {
                    // Fourteen entries, with SearchColumnLayout followed directly by
                    // FolderColumnLayout and ExportMenuItem, since MoveMenuItem is absent.
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry02<ItemType>(false, false, false, true), new FileColumns.ColumnEntry03<ItemType>(false, false, false, true), new FileColumns.ColumnEntry04<ItemType>(true, false, false, true), new FileColumns.ColumnEntry05<ItemType>(true, true, true, false), new FileColumns.ColumnEntry06<ItemType>(true, false, false, false), new FileColumns.CheckColumn<ItemType>(true, true, false, true), new FileColumns.ColumnEntry08<ItemType>(false, false, true, false), new FileColumns.ColumnEntry09<ItemType>(false, false, true, false), new FileColumns.ColumnEntry10<ItemType>(false, false, false, false), new FileColumns.ColumnEntry11<ItemType>(true, true, true, false), new FileColumns.ColumnEntry12<ItemType>(true, true, true, false), new FileColumns.SearchColumnLayout<ItemType>(true, true, false, false), new FileColumns.FolderColumnLayout<ItemType>(true, true, false, false), new FileColumns.ExportMenuItem<ItemType>(true, true, false, true) });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    // ColumnEntry13 lands at index 15 with this shorter batch.
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry13<ItemType>(false, false, false) });
                }
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        // Overrides each child's DisableDefaultSort with false.
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            // Only the first matching column is taken.
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // The array replaces any previous Items.
                Items = list.ToArray();
            }
        }

        /// <summary>
        /// Folder layout over ChecksumSort. Its batch leaves out FolderColumnLayout, and its
        /// factory is CreateNew.
        /// </summary>
        public class FolderColumnLayout<ItemType> : FileListView10.ChecksumSort<ItemType>
        {

            // Constructors
            public FolderColumnLayout()
            {
            }

            /// <summary>
            /// Three flags forwarded to ChecksumSort.
            /// </summary>
            public FolderColumnLayout(bool first, bool second, bool last) : base(first, second, last)
            {
            }

            /// <summary>
            /// Four-flag form, used where other layouts nest a FolderColumnLayout.
            /// </summary>
            public FolderColumnLayout(bool first, bool second, bool third, bool last) : base(first, second, third, last)
            {
            }

            /// <summary>
            /// Returns a new FolderColumnLayout from the parameterless constructor.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new FileColumns.FolderColumnLayout<ItemType>();
            }

            // Methods
            protected override void BuildColumns()
            {
                List<AppendResult> list;
                AppendResult entry;
                list = new List<AppendResult>(new AppendResult[] { new FileColumns.ColumnEntry01<ItemType>(false, false, false, false) });
                if (FileSystemSyncView.IsInitialized)
                {
                    // Fourteen entries, with MoveMenuItem followed directly by ExportMenuItem,
                    // since FolderColumnLayout is absent.
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry02<ItemType>(false, false, false, true), new FileColumns.ColumnEntry03<ItemType>(false, false, false, true), new FileColumns.ColumnEntry04<ItemType>(true, false, false, true), new FileColumns.ColumnEntry05<ItemType>(true, true, true, false), new FileColumns.ColumnEntry06<ItemType>(true, false, false, false), new FileColumns.CheckColumn<ItemType>(true, true, false, true), new FileColumns.ColumnEntry08<ItemType>(false, false, true, false), new FileColumns.ColumnEntry09<ItemType>(false, false, true, false), new FileColumns.ColumnEntry10<ItemType>(false, false, false, false), new FileColumns.ColumnEntry11<ItemType>(true, true, true, false), new FileColumns.ColumnEntry12<ItemType>(true, true, true, false), new FileColumns.SearchColumnLayout<ItemType>(true, true, false, false), new FileColumns.MoveMenuItem<ItemType>(true, true, false, false), new FileColumns.ExportMenuItem<ItemType>(true, true, false, true) });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    // ColumnEntry13 again sits at index 15.
                    list.AddRange(new AppendResult[] { new FileColumns.ColumnEntry13<ItemType>(false, false, false) });
                }
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        // Each fixed entry gets false here.
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            if (entry is GroupMarker)
                            {
                                // Appended last, after ColumnEntry13.
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // The built array becomes Items.
                Items = list.ToArray();
            }
        }

        public partial class ExportMenuItem<ItemType> : FileListView10.LastWriteRule<ItemType>
        {

            // Constructors
            public ExportMenuItem()
            {
            }

            /// <summary>
            /// Three flags forwarded to LastWriteRule. This declaration of ExportMenuItem adds no
            /// build override of its own.
            /// </summary>
            public ExportMenuItem(bool first, bool second, bool last) : base(first, second, last)
            {
            }

            /// <summary>
            /// Four-flag form, the one every full batch in this file uses when it nests an
            /// ExportMenuItem.
            /// </summary>
            public ExportMenuItem(bool first, bool second, bool third, bool last) : base(first, second, third, last)
            {
            }

            /// <summary>
            /// Returns a new ExportMenuItem from the parameterless constructor, so flags passed to
            /// this instance do not reach the result.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new FileColumns.ExportMenuItem<ItemType>();
            }
        }
    }
}
