/*
 * Builds the column sets of a file list view: eight nested classes (FileListView and seven
 * column-set classes) each fill Items with the same ordered array of column objects. Every build
 * starts with nine core entries. While FileSystemSyncView.IsInitialized reads true it appends
 * fifteen more and then ExifSortCriterion31. Unless the set's DisableDefaultSort is true, it then
 * clears DisableDefaultSort on each built entry and appends the first GroupMarker found in
 * ColumnSource.Columns. The classes differ only in their FileListView10 base, in whether the build
 * hook is BuildColumns or BuildItems, and in whether the copy hook is Clone or CreateInstance;
 * each copy hook returns a new parameterless instance of its own class. DefaultColumnSet adds only
 * constructors and a copy hook here, and an instance of it is one of the entries every set builds.
 */
using System.Collections.Generic;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView12 : DependencyObject, IPagedDocument
    {
        public partial class FileListView<ItemType> : FileListView10.HiddenSort<ItemType>
        {
            /// <summary>
            /// Rebuilds Items from scratch on each call, replacing any earlier array. The result
            /// has 9 entries while FileSystemSyncView.IsInitialized is false and 25 while it is
            /// true at both checks. At most one GroupMarker from ColumnSource is added after those.
            /// </summary>
            protected override void BuildColumns()
            {
                // List order becomes Items order: the core entries take indexes 0 to 8, with
                // NameColumn first and ModifiedColumn last. Inserting an entry here shifts the
                // index of every later entry, including the synced entries and the GroupMarker
                // appended below. The four bools are passed positionally to each column's
                // constructor.
                var columns = new List<AppendResult>
                {
                    new FileListView12.NameColumn<ItemType>(false, false, false, false),
                    new FileListView12.SizeColumn<ItemType>(true, false, false, false),
                    new FileListView12.DateColumn<ItemType>(true, false, false, false),
                    new FileListView12.TypeColumn<ItemType>(true, false, false, false),
                    new FileListView12.ArchiveNode<ItemType>(true, true, false, false),
                    new FileListView12.OwnerColumn<ItemType>(true, false, false, false),
                    new FileListView12.PathColumn<ItemType>(true, false, false, false),
                    new FileListView12.CopyrightSort<ItemType>(true, true, false, false),
                    new FileListView12.ModifiedColumn<ItemType>(true, true, false, false)
                };
                // The fifteen sync-dependent entries are appended only while FileSystemSyncView
                // reports initialized. When it does not, the set keeps just the nine core entries,
                // and the loops below work on those alone.
                if (FileSystemSyncView.IsInitialized)
                {
                    // AddRange keeps the array order, so these entries sit at indexes 9 to 23,
                    // directly after ModifiedColumn. An instance of DefaultColumnSet, itself a
                    // column-set class, is among them.
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView12.CheckColumn2<ItemType>(false, false, false, true),
                        new FileListView12.CheckColumn<ItemType>(false, false, false, true),
                        new FileListView12.ApertureColumn<ItemType>(true, false, false, true),
                        new FileListView12.ActionColumn2<ItemType>(true, true, true, false),
                        new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false),
                        new FileListView12.TagColumn<ItemType>(true, true, false, true),
                        new FileListView12.AccessColumn<ItemType>(false, false, true, false),
                        new FileListView12.CommentColumn<ItemType>(false, false, true, false),
                        new FileListView12.CommentColumn2<ItemType>(false, false, false, false),
                        new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false),
                        new FileListView12.CardView<ItemType>(true, true, true, false),
                        new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false),
                        new FileListView12.ActionColumn<ItemType>(true, true, false, false),
                        new FileListView12.ChecksumColumn<ItemType>(true, true, false, false),
                        new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)
                    });
                }
                // The flag is read again here rather than reused from the first check.
                // ExifSortCriterion31 therefore lands at index 24 when both reads are true, but at
                // index 9 if the first read was false and this one true.
                if (FileSystemSyncView.IsInitialized)
                {
                    // This is the only entry built with three bools, so it goes through a
                    // different constructor overload from the others.
                    columns.Add(new FileListView12.ExifSortCriterion31<ItemType>(false, false, false));
                }
                // The set's own DisableDefaultSort gates both steps below. When it is true, the
                // built entries keep whatever DisableDefaultSort their constructors left, and no
                // GroupMarker is copied in.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        // Each built entry is forced to DisableDefaultSort = false, overriding any
                        // value its constructor chose. The GroupMarker added afterwards is not
                        // part of this loop, so its own flag is left as it was.
                        column.DisableDefaultSort = false;
                    }
                    // A null ColumnSource skips the GroupMarker step, leaving the list at its
                    // built size.
                    if (ColumnSource != null)
                    {
                        // Only the first GroupMarker in ColumnSource.Columns is taken. A source
                        // holding three markers still adds one, so 25 built entries become 26; a
                        // source with none leaves 25.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                // The same marker object found in ColumnSource is appended after
                                // all built entries; it is not constructed here.
                                columns.Add(column);
                                // Without this break, every GroupMarker in the source would be
                                // appended.
                                break;
                            }
                        }
                    }
                }
                // ToArray snapshots the list, so Items holds a separate array and later changes to
                // the local list would not reach it.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column set on the FileListView10.NormalSort base. It overrides BuildColumns with the
        /// same entry list as FileListView and uses Clone as its copy hook.
        /// </summary>
        public class ExtendedColumnSet<ItemType> : FileListView10.NormalSort<ItemType>
        {
            /// <summary>
            /// This parameterless constructor is the one Clone calls, so a clone gets the base
            /// defaults instead of the flags this instance was built with.
            /// </summary>
            public ExtendedColumnSet()
            {
            }

            /// <summary>
            /// Forwards visible, sortable and editable to the NormalSort base unchanged; this
            /// overload passes no filterable value.
            /// </summary>
            public ExtendedColumnSet(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// Four-flag overload. The arguments reach the base in the order they arrive, with
            /// filterable third and editable last.
            /// </summary>
            public ExtendedColumnSet(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// Nothing from this instance is passed to the returned object: neither its constructor
            /// flags, its DisableDefaultSort nor its ColumnSource.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView12.ExtendedColumnSet<ItemType>();
            }

            /// <summary>
            /// Gives the same layout as FileListView.BuildColumns. For example, with the sync view
            /// uninitialized, DisableDefaultSort false and a ColumnSource holding one GroupMarker,
            /// Items ends with 10 entries: the nine core columns with DisableDefaultSort cleared,
            /// then the marker.
            /// </summary>
            protected override void BuildColumns()
            {
                // These nine are added unconditionally, so even the smallest result starts with
                // NameColumn at index 0.
                var columns = new List<AppendResult>
                {
                    new FileListView12.NameColumn<ItemType>(false, false, false, false),
                    new FileListView12.SizeColumn<ItemType>(true, false, false, false),
                    new FileListView12.DateColumn<ItemType>(true, false, false, false),
                    new FileListView12.TypeColumn<ItemType>(true, false, false, false),
                    new FileListView12.ArchiveNode<ItemType>(true, true, false, false),
                    new FileListView12.OwnerColumn<ItemType>(true, false, false, false),
                    new FileListView12.PathColumn<ItemType>(true, false, false, false),
                    new FileListView12.CopyrightSort<ItemType>(true, true, false, false),
                    new FileListView12.ModifiedColumn<ItemType>(true, true, false, false)
                };
                // Branch for an initialized sync view. It and the check just below together decide
                // whether the array grows by 0 or 16 entries.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView12.CheckColumn2<ItemType>(false, false, false, true),
                        new FileListView12.CheckColumn<ItemType>(false, false, false, true),
                        new FileListView12.ApertureColumn<ItemType>(true, false, false, true),
                        new FileListView12.ActionColumn2<ItemType>(true, true, true, false),
                        new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false),
                        new FileListView12.TagColumn<ItemType>(true, true, false, true),
                        new FileListView12.AccessColumn<ItemType>(false, false, true, false),
                        new FileListView12.CommentColumn<ItemType>(false, false, true, false),
                        new FileListView12.CommentColumn2<ItemType>(false, false, false, false),
                        new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false),
                        new FileListView12.CardView<ItemType>(true, true, true, false),
                        new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false),
                        new FileListView12.ActionColumn<ItemType>(true, true, false, false),
                        new FileListView12.ChecksumColumn<ItemType>(true, true, false, false),
                        new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)
                    });
                }
                // Separate check for the single three-argument entry, which follows the fifteen
                // synced ones when both checks pass.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new FileListView12.ExifSortCriterion31<ItemType>(false, false, false));
                }
                // When DisableDefaultSort on this set is true, the method ends with only the built
                // entries; ColumnSource is not read.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        // Runs over every entry built so far, core and synced alike, before any
                        // marker is added.
                        column.DisableDefaultSort = false;
                    }
                    // ColumnSource may be null, and in that case the result has no GroupMarker.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            // The test is a type check, so a column of any class deriving from
                            // GroupMarker also matches.
                            if (column is GroupMarker)
                            {
                                // The marker always goes last, after ExifSortCriterion31 when that
                                // entry is present.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // The finished list is copied into a new array on each call.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column set on the FileListView10.NotContentIndexedFilter base. It builds through
        /// BuildItems instead of BuildColumns but produces the same entry list.
        /// </summary>
        public class ReadOnlyColumnSet<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
        {
            /// <summary>
            /// Used by Clone, so copies start from the base's parameterless defaults.
            /// </summary>
            public ReadOnlyColumnSet()
            {
            }

            /// <summary>
            /// Passes the three flags straight to NotContentIndexedFilter.
            /// </summary>
            public ReadOnlyColumnSet(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// Passes all four flags, filterable included, to the base constructor.
            /// </summary>
            public ReadOnlyColumnSet(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// Returns a fresh ReadOnlyColumnSet; no Items or ColumnSource from this instance are
            /// carried to it.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView12.ReadOnlyColumnSet<ItemType>();
            }

            /// <summary>
            /// Same build as the other sets, but hooked into BuildItems. Whatever calls the base's
            /// BuildItems gets this list: 9 entries with the sync view off, 25 with it on, plus an
            /// optional GroupMarker.
            /// </summary>
            protected override void BuildItems()
            {
                // The core block is identical to the other sets, so a column added to one set's
                // core block appears only in that set.
                var columns = new List<AppendResult>
                {
                    new FileListView12.NameColumn<ItemType>(false, false, false, false),
                    new FileListView12.SizeColumn<ItemType>(true, false, false, false),
                    new FileListView12.DateColumn<ItemType>(true, false, false, false),
                    new FileListView12.TypeColumn<ItemType>(true, false, false, false),
                    new FileListView12.ArchiveNode<ItemType>(true, true, false, false),
                    new FileListView12.OwnerColumn<ItemType>(true, false, false, false),
                    new FileListView12.PathColumn<ItemType>(true, false, false, false),
                    new FileListView12.CopyrightSort<ItemType>(true, true, false, false),
                    new FileListView12.ModifiedColumn<ItemType>(true, true, false, false)
                };
                // The fifteen synced entries include CheckColumn2 and CheckColumn, which are built
                // with the first two flags false.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView12.CheckColumn2<ItemType>(false, false, false, true),
                        new FileListView12.CheckColumn<ItemType>(false, false, false, true),
                        new FileListView12.ApertureColumn<ItemType>(true, false, false, true),
                        new FileListView12.ActionColumn2<ItemType>(true, true, true, false),
                        new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false),
                        new FileListView12.TagColumn<ItemType>(true, true, false, true),
                        new FileListView12.AccessColumn<ItemType>(false, false, true, false),
                        new FileListView12.CommentColumn<ItemType>(false, false, true, false),
                        new FileListView12.CommentColumn2<ItemType>(false, false, false, false),
                        new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false),
                        new FileListView12.CardView<ItemType>(true, true, true, false),
                        new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false),
                        new FileListView12.ActionColumn<ItemType>(true, true, false, false),
                        new FileListView12.ChecksumColumn<ItemType>(true, true, false, false),
                        new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)
                    });
                }
                // Read again after the AddRange, so the outcome depends on the flag's value at
                // this moment.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new FileListView12.ExifSortCriterion31<ItemType>(false, false, false));
                }
                // Skipping this block leaves each column's DisableDefaultSort as its constructor
                // set it.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        // Entries are reset one by one; no single flag on the set is changed here.
                        column.DisableDefaultSort = false;
                    }
                    // Without a ColumnSource there is nothing to scan, and the array keeps its
                    // built count.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            // Non-marker columns in ColumnSource are passed over and never copied
                            // into this set.
                            if (column is GroupMarker)
                            {
                                // The appended marker is placed after all entries this method
                                // built.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items now refers to a new array; any previous array is no longer the one Items
                // points to.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column set on the FileListView10.OfflineFilter base. It uses CreateInstance as its copy
        /// hook and BuildItems as its build hook.
        /// </summary>
        public class CompactColumnSet<ItemType> : FileListView10.OfflineFilter<ItemType>
        {
            /// <summary>
            /// CreateInstance relies on this constructor, so new instances get the base defaults.
            /// </summary>
            public CompactColumnSet()
            {
            }

            /// <summary>
            /// Three-flag overload, forwarded unchanged to OfflineFilter.
            /// </summary>
            public CompactColumnSet(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// Four-flag overload, forwarded unchanged to OfflineFilter.
            /// </summary>
            public CompactColumnSet(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// Always returns a new CompactColumnSet of the same ItemType, built without arguments.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileListView12.CompactColumnSet<ItemType>();
            }

            /// <summary>
            /// Builds the same ordered entries as the other sets. With the sync view on and no
            /// ColumnSource, Items has 25 entries, ending with ExifSortCriterion31.
            /// </summary>
            protected override void BuildItems()
            {
                var columns = new List<AppendResult>
                {
                    new FileListView12.NameColumn<ItemType>(false, false, false, false),
                    new FileListView12.SizeColumn<ItemType>(true, false, false, false),
                    new FileListView12.DateColumn<ItemType>(true, false, false, false),
                    new FileListView12.TypeColumn<ItemType>(true, false, false, false),
                    new FileListView12.ArchiveNode<ItemType>(true, true, false, false),
                    new FileListView12.OwnerColumn<ItemType>(true, false, false, false),
                    new FileListView12.PathColumn<ItemType>(true, false, false, false),
                    new FileListView12.CopyrightSort<ItemType>(true, true, false, false),
                    new FileListView12.ModifiedColumn<ItemType>(true, true, false, false)
                };
                // Sync-dependent block. Skipping it also removes ActionColumn2, TagColumn and
                // ChecksumColumn2 from the set.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView12.CheckColumn2<ItemType>(false, false, false, true),
                        new FileListView12.CheckColumn<ItemType>(false, false, false, true),
                        new FileListView12.ApertureColumn<ItemType>(true, false, false, true),
                        new FileListView12.ActionColumn2<ItemType>(true, true, true, false),
                        new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false),
                        new FileListView12.TagColumn<ItemType>(true, true, false, true),
                        new FileListView12.AccessColumn<ItemType>(false, false, true, false),
                        new FileListView12.CommentColumn<ItemType>(false, false, true, false),
                        new FileListView12.CommentColumn2<ItemType>(false, false, false, false),
                        new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false),
                        new FileListView12.CardView<ItemType>(true, true, true, false),
                        new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false),
                        new FileListView12.ActionColumn<ItemType>(true, true, false, false),
                        new FileListView12.ChecksumColumn<ItemType>(true, true, false, false),
                        new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)
                    });
                }
                // ExifSortCriterion31 depends on the same flag, but is added in its own step.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new FileListView12.ExifSortCriterion31<ItemType>(false, false, false));
                }
                // Both the per-column reset and the marker copy depend on this one check.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        // Overrides the value each column received at construction.
                        column.DisableDefaultSort = false;
                    }
                    // The marker step needs a non-null ColumnSource.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            // The first matching column ends the search.
                            if (column is GroupMarker)
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Converts the finished list into the array stored in Items.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column set on the FileListView10.ReparsePointFilter base, with the shared entry list
        /// built in BuildItems.
        /// </summary>
        public class WideColumnSet<ItemType> : FileListView10.ReparsePointFilter<ItemType>
        {
            /// <summary>
            /// Parameterless form, used by CreateInstance.
            /// </summary>
            public WideColumnSet()
            {
            }

            /// <summary>
            /// Forwards three flags to ReparsePointFilter.
            /// </summary>
            public WideColumnSet(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// Forwards four flags to ReparsePointFilter in arrival order.
            /// </summary>
            public WideColumnSet(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// The copy starts empty of this instance's settings; only the type and ItemType carry
            /// over.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileListView12.WideColumnSet<ItemType>();
            }

            /// <summary>
            /// Same layout again. For example, with the sync view on, DisableDefaultSort false and
            /// a ColumnSource whose Columns hold a GroupMarker at any position, Items has 26
            /// entries and the marker is at index 25.
            /// </summary>
            protected override void BuildItems()
            {
                var columns = new List<AppendResult>
                {
                    new FileListView12.NameColumn<ItemType>(false, false, false, false),
                    new FileListView12.SizeColumn<ItemType>(true, false, false, false),
                    new FileListView12.DateColumn<ItemType>(true, false, false, false),
                    new FileListView12.TypeColumn<ItemType>(true, false, false, false),
                    new FileListView12.ArchiveNode<ItemType>(true, true, false, false),
                    new FileListView12.OwnerColumn<ItemType>(true, false, false, false),
                    new FileListView12.PathColumn<ItemType>(true, false, false, false),
                    new FileListView12.CopyrightSort<ItemType>(true, true, false, false),
                    new FileListView12.ModifiedColumn<ItemType>(true, true, false, false)
                };
                // Adds fifteen entries only when the sync view is initialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView12.CheckColumn2<ItemType>(false, false, false, true),
                        new FileListView12.CheckColumn<ItemType>(false, false, false, true),
                        new FileListView12.ApertureColumn<ItemType>(true, false, false, true),
                        new FileListView12.ActionColumn2<ItemType>(true, true, true, false),
                        new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false),
                        new FileListView12.TagColumn<ItemType>(true, true, false, true),
                        new FileListView12.AccessColumn<ItemType>(false, false, true, false),
                        new FileListView12.CommentColumn<ItemType>(false, false, true, false),
                        new FileListView12.CommentColumn2<ItemType>(false, false, false, false),
                        new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false),
                        new FileListView12.CardView<ItemType>(true, true, true, false),
                        new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false),
                        new FileListView12.ActionColumn<ItemType>(true, true, false, false),
                        new FileListView12.ChecksumColumn<ItemType>(true, true, false, false),
                        new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)
                    });
                }
                // Adds the three-argument Exif entry under the same condition, checked again.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new FileListView12.ExifSortCriterion31<ItemType>(false, false, false));
                }
                // A true DisableDefaultSort on the set skips both the reset and the marker lookup.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        // Clears the flag on every entry built above.
                        column.DisableDefaultSort = false;
                    }
                    // The GroupMarker lookup runs only when a source is set.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            // Matches by type, not by position in the source.
                            if (column is GroupMarker)
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Stores the result as a new array.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column set on the FileListView10.ColumnSortChain base, building through BuildColumns and
        /// copying through CreateInstance.
        /// </summary>
        public class FilteredColumnSet<ItemType> : FileListView10.ColumnSortChain<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used when CreateInstance makes a copy.
            /// </summary>
            public FilteredColumnSet()
            {
            }

            /// <summary>
            /// Three-flag constructor that only forwards to ColumnSortChain.
            /// </summary>
            public FilteredColumnSet(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// Four-flag constructor that only forwards to ColumnSortChain.
            /// </summary>
            public FilteredColumnSet(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// Returns a new FilteredColumnSet with default settings.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileListView12.FilteredColumnSet<ItemType>();
            }

            /// <summary>
            /// Repeats the shared build. With both sync checks false and DisableDefaultSort true,
            /// Items is exactly the nine core entries, untouched after construction.
            /// </summary>
            protected override void BuildColumns()
            {
                var columns = new List<AppendResult>
                {
                    new FileListView12.NameColumn<ItemType>(false, false, false, false),
                    new FileListView12.SizeColumn<ItemType>(true, false, false, false),
                    new FileListView12.DateColumn<ItemType>(true, false, false, false),
                    new FileListView12.TypeColumn<ItemType>(true, false, false, false),
                    new FileListView12.ArchiveNode<ItemType>(true, true, false, false),
                    new FileListView12.OwnerColumn<ItemType>(true, false, false, false),
                    new FileListView12.PathColumn<ItemType>(true, false, false, false),
                    new FileListView12.CopyrightSort<ItemType>(true, true, false, false),
                    new FileListView12.ModifiedColumn<ItemType>(true, true, false, false)
                };
                // The sync flag decides whether the fifteen optional entries are built at all.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView12.CheckColumn2<ItemType>(false, false, false, true),
                        new FileListView12.CheckColumn<ItemType>(false, false, false, true),
                        new FileListView12.ApertureColumn<ItemType>(true, false, false, true),
                        new FileListView12.ActionColumn2<ItemType>(true, true, true, false),
                        new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false),
                        new FileListView12.TagColumn<ItemType>(true, true, false, true),
                        new FileListView12.AccessColumn<ItemType>(false, false, true, false),
                        new FileListView12.CommentColumn<ItemType>(false, false, true, false),
                        new FileListView12.CommentColumn2<ItemType>(false, false, false, false),
                        new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false),
                        new FileListView12.CardView<ItemType>(true, true, true, false),
                        new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false),
                        new FileListView12.ActionColumn<ItemType>(true, true, false, false),
                        new FileListView12.ChecksumColumn<ItemType>(true, true, false, false),
                        new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)
                    });
                }
                // A separate read of the flag for the final Exif entry.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new FileListView12.ExifSortCriterion31<ItemType>(false, false, false));
                }
                // The reset and the marker copy both run only when default sorting is allowed for
                // the set.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        // Sets each built column's DisableDefaultSort to false.
                        column.DisableDefaultSort = false;
                    }
                    // Null ColumnSource means no marker is added.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            // Only a GroupMarker is taken from the source.
                            if (column is GroupMarker)
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Publishes the built list as the Items array.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column set on the FileListView10.SystemFlagColumn base, with the shared entry list built
        /// in BuildColumns.
        /// </summary>
        public class GroupedColumnSet<ItemType> : FileListView10.SystemFlagColumn<ItemType>
        {
            /// <summary>
            /// Default constructor, the one CreateInstance uses.
            /// </summary>
            public GroupedColumnSet()
            {
            }

            /// <summary>
            /// Forwards three flags to SystemFlagColumn.
            /// </summary>
            public GroupedColumnSet(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// Forwards four flags to SystemFlagColumn.
            /// </summary>
            public GroupedColumnSet(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// New GroupedColumnSet built without arguments.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileListView12.GroupedColumnSet<ItemType>();
            }

            /// <summary>
            /// Shared build again. The possible entry counts are 9, 10, 25 or 26, depending on the
            /// sync flag and on whether a GroupMarker is copied in, assuming both sync checks read
            /// the same value.
            /// </summary>
            protected override void BuildColumns()
            {
                var columns = new List<AppendResult>
                {
                    new FileListView12.NameColumn<ItemType>(false, false, false, false),
                    new FileListView12.SizeColumn<ItemType>(true, false, false, false),
                    new FileListView12.DateColumn<ItemType>(true, false, false, false),
                    new FileListView12.TypeColumn<ItemType>(true, false, false, false),
                    new FileListView12.ArchiveNode<ItemType>(true, true, false, false),
                    new FileListView12.OwnerColumn<ItemType>(true, false, false, false),
                    new FileListView12.PathColumn<ItemType>(true, false, false, false),
                    new FileListView12.CopyrightSort<ItemType>(true, true, false, false),
                    new FileListView12.ModifiedColumn<ItemType>(true, true, false, false)
                };
                // Fifteen extra entries appear only after the sync view is initialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView12.CheckColumn2<ItemType>(false, false, false, true),
                        new FileListView12.CheckColumn<ItemType>(false, false, false, true),
                        new FileListView12.ApertureColumn<ItemType>(true, false, false, true),
                        new FileListView12.ActionColumn2<ItemType>(true, true, true, false),
                        new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false),
                        new FileListView12.TagColumn<ItemType>(true, true, false, true),
                        new FileListView12.AccessColumn<ItemType>(false, false, true, false),
                        new FileListView12.CommentColumn<ItemType>(false, false, true, false),
                        new FileListView12.CommentColumn2<ItemType>(false, false, false, false),
                        new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false),
                        new FileListView12.CardView<ItemType>(true, true, true, false),
                        new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false),
                        new FileListView12.ActionColumn<ItemType>(true, true, false, false),
                        new FileListView12.ChecksumColumn<ItemType>(true, true, false, false),
                        new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)
                    });
                }
                // The single three-argument entry follows under the same condition.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new FileListView12.ExifSortCriterion31<ItemType>(false, false, false));
                }
                // Gate for the reset loop and the marker copy.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        // Each entry's flag is cleared regardless of its type.
                        column.DisableDefaultSort = false;
                    }
                    // Skips the marker lookup when no source is set.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            // The first GroupMarker found is the only one added.
                            if (column is GroupMarker)
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Assigns the finished array to Items.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column set on the FileListView10.TemporaryFlagColumn base, with the shared entry list
        /// built in BuildColumns.
        /// </summary>
        public class SortedColumnSet<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
        {
            /// <summary>
            /// Used by CreateInstance to make copies.
            /// </summary>
            public SortedColumnSet()
            {
            }

            /// <summary>
            /// Three-flag overload, forwarded unchanged to TemporaryFlagColumn.
            /// </summary>
            public SortedColumnSet(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// Four-flag overload, forwarded unchanged to TemporaryFlagColumn.
            /// </summary>
            public SortedColumnSet(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// Returns a fresh SortedColumnSet; this instance's flags are not copied.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileListView12.SortedColumnSet<ItemType>();
            }

            /// <summary>
            /// Last copy of the shared build. The ordering rules here are the same as for the other
            /// sets, so changing the list here alone makes this set diverge from them.
            /// </summary>
            protected override void BuildColumns()
            {
                var columns = new List<AppendResult>
                {
                    new FileListView12.NameColumn<ItemType>(false, false, false, false),
                    new FileListView12.SizeColumn<ItemType>(true, false, false, false),
                    new FileListView12.DateColumn<ItemType>(true, false, false, false),
                    new FileListView12.TypeColumn<ItemType>(true, false, false, false),
                    new FileListView12.ArchiveNode<ItemType>(true, true, false, false),
                    new FileListView12.OwnerColumn<ItemType>(true, false, false, false),
                    new FileListView12.PathColumn<ItemType>(true, false, false, false),
                    new FileListView12.CopyrightSort<ItemType>(true, true, false, false),
                    new FileListView12.ModifiedColumn<ItemType>(true, true, false, false)
                };
                // Synced entries are added only while the sync view reports initialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView12.CheckColumn2<ItemType>(false, false, false, true),
                        new FileListView12.CheckColumn<ItemType>(false, false, false, true),
                        new FileListView12.ApertureColumn<ItemType>(true, false, false, true),
                        new FileListView12.ActionColumn2<ItemType>(true, true, true, false),
                        new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false),
                        new FileListView12.TagColumn<ItemType>(true, true, false, true),
                        new FileListView12.AccessColumn<ItemType>(false, false, true, false),
                        new FileListView12.CommentColumn<ItemType>(false, false, true, false),
                        new FileListView12.CommentColumn2<ItemType>(false, false, false, false),
                        new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false),
                        new FileListView12.CardView<ItemType>(true, true, true, false),
                        new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false),
                        new FileListView12.ActionColumn<ItemType>(true, true, false, false),
                        new FileListView12.ChecksumColumn<ItemType>(true, true, false, false),
                        new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)
                    });
                }
                // Appends the Exif entry under a second read of the flag.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new FileListView12.ExifSortCriterion31<ItemType>(false, false, false));
                }
                // Runs the reset and the marker lookup only when the set allows default sorting.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        // Clears DisableDefaultSort on each built entry.
                        column.DisableDefaultSort = false;
                    }
                    // No source, no marker.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            // Matches the first GroupMarker in the source.
                            if (column is GroupMarker)
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Stores the list as the new Items array.
                Items = columns.ToArray();
            }
        }

        public partial class DefaultColumnSet<ItemType> : FileListView10.DateSortRule<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, called by CreateInstance. DefaultColumnSet does not
            /// override a build method here, so its entries come from the DateSortRule base.
            /// </summary>
            public DefaultColumnSet()
            {
            }

            /// <summary>
            /// Forwards three flags to DateSortRule. This overload is not used by the builds above,
            /// which all construct DefaultColumnSet with four flags.
            /// </summary>
            public DefaultColumnSet(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// Four-flag overload. Each build above uses it with visible and sortable true and the
            /// other two false.
            /// </summary>
            public DefaultColumnSet(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// Copy hook for DefaultColumnSet. The new instance is built without arguments, so it
            /// does not inherit the true, true, false, false flags the builds pass in.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileListView12.DefaultColumnSet<ItemType>();
            }
        }
    }
}
