/*
 * Assembles, for several nested generic classes derived from FileListView10 base types, the
 * ordered array of AppendResult entries that each one stores in Items. Every build override starts
 * from the same nine entries, adds a larger block plus one ExifSortCriterion31 when
 * FileSystemSyncView.IsInitialized is true, and then, unless DisableDefaultSort is set, clears
 * DisableDefaultSort on each assembled entry and appends the first GroupMarker found in
 * ColumnSource.Columns. Classes that list their own type in that larger block leave themselves out
 * of it, so their block has fourteen entries instead of fifteen. The constructors only forward
 * flags to the base type, and each Clone shown builds a fresh instance through the parameterless
 * constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView12 : DependencyObject, IPagedDocument
    {
        public partial class ArchiveMenu<ItemType> : FileListView10.IsDirectorySort<ItemType>
        {
            /// <summary>
            /// Rebuilds Items from scratch on each call. Worked count: with IsInitialized true,
            /// DisableDefaultSort false and a GroupMarker present in ColumnSource.Columns, Items
            /// ends with 9 + 15 + 1 + 1 = 26 entries. With IsInitialized false it holds 9 or 10.
            /// </summary>
            protected override void InitializeChain()
            {
                List<AppendResult> columns;
                // Shared by both loops below as a working reference. Nothing in it carries from
                // one loop to the next.
                AppendResult column;
                // These nine entries are always present and always first, in this order, whatever
                // the other flags are. Of the nine, only NameColumn is built with every flag
                // false.
                columns = new List<AppendResult>(new AppendResult[]
                {
                    new NameColumn<ItemType>(false, false, false, false),
                    new SizeColumn<ItemType>(true, false, false, false),
                    new DateColumn<ItemType>(true, false, false, false),
                    new TypeColumn<ItemType>(true, false, false, false),
                    new ArchiveNode<ItemType>(true, true, false, false),
                    new OwnerColumn<ItemType>(true, false, false, false),
                    new PathColumn<ItemType>(true, false, false, false),
                    new CopyrightSort<ItemType>(true, true, false, false),
                    new ModifiedColumn<ItemType>(true, true, false, false)
                });
                // Adds fifteen entries only under this condition. ArchiveMenu does not appear
                // among them, so this list includes AccessColumn, CommentColumn, CommentColumn2,
                // ChecksumColumn2 and CardView.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CheckColumn2<ItemType>(false, false, false, true),
                        new CheckColumn<ItemType>(false, false, false, true),
                        new ApertureColumn<ItemType>(true, false, false, true),
                        new ActionColumn2<ItemType>(true, true, true, false),
                        new ExifSortCriterion20<ItemType>(true, false, false, false),
                        new TagColumn<ItemType>(true, true, false, true),
                        new AccessColumn<ItemType>(false, false, true, false),
                        new CommentColumn<ItemType>(false, false, true, false),
                        new CommentColumn2<ItemType>(false, false, false, false),
                        new ChecksumColumn2<ItemType>(true, true, true, false),
                        new CardView<ItemType>(true, true, true, false),
                        new DefaultColumnSet<ItemType>(true, true, false, false),
                        new ActionColumn<ItemType>(true, true, false, false),
                        new ChecksumColumn<ItemType>(true, true, false, false),
                        new CameraOwnerSort<ItemType>(true, true, false, true)
                    });
                // Tests the same condition again in a second block, so ExifSortCriterion31 always
                // lands after the fifteen-entry block. It is built with the three-argument
                // constructor, unlike the four-argument entries above.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ExifSortCriterion31<ItemType>(false, false, false)
                    });
                // When DisableDefaultSort is true, the flag loop and the GroupMarker lookup are
                // both skipped, so Items holds only the fixed entries.
                if (!DisableDefaultSort)
                {
                    // Visits every entry assembled so far, including the conditional ones. It runs
                    // before any GroupMarker is appended.
                    foreach (AppendResult element in columns)
                    {
                        column = element;
                        column.DisableDefaultSort = false;
                    }
                    // A null ColumnSource just means no GroupMarker is appended. No exception is
                    // raised here.
                    if (ColumnSource != null)
                    {
                        // Scans in collection order and stops at the first match. If
                        // ColumnSource.Columns has two GroupMarker entries, only the earlier one
                        // is added; if it has none, nothing is added.
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            column = candidate;
                            if (column is GroupMarker)
                            {
                                // Appends the instance taken from ColumnSource itself, not a
                                // clone. Because this happens after the flag loop, this entry's
                                // DisableDefaultSort value is left as it was.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Replaces Items with a new array, so entries from an earlier call are not kept.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type derived from FileListView10.FileExistsFilter. Its InitializeChain follows
        /// the same sequence as ArchiveMenu, except that AccessColumn is absent from its
        /// conditional block.
        /// </summary>
        public class AccessColumn<ItemType> : FileListView10.FileExistsFilter<ItemType>
        {
            /// <summary>
            /// Leaves every flag at whatever the base parameterless constructor sets. Clone relies
            /// on this constructor.
            /// </summary>
            public AccessColumn()
            {
            }

            /// <summary>
            /// Passes its three flags straight to the base constructor and adds no state of its
            /// own.
            /// </summary>
            public AccessColumn(bool first, bool second, bool last)
              : base(first, second, last)
            {
            }

            /// <summary>
            /// This four-flag form is the one used when AccessColumn appears as an entry in other
            /// classes' lists, there as (false, false, true, false).
            /// </summary>
            public AccessColumn(bool first, bool second, bool third, bool last)
              : base(first, second, third, last)
            {
            }

            /// <summary>
            /// Builds the copy through the parameterless constructor, so flag arguments given to
            /// this instance are not passed to the copy.
            /// </summary>
            public override AppendResult Clone()
            {
                return new AccessColumn<ItemType>();
            }

            /// <summary>
            /// Produces at most 9 + 14 + 1 + 1 = 25 entries, one fewer than ArchiveMenu, because
            /// AccessColumn is left out of its own list.
            /// </summary>
            protected override void InitializeChain()
            {
                List<AppendResult> columns;
                AppendResult column;
                // Same nine leading entries as every other build method in this file, which keeps
                // the column order consistent across these classes.
                columns = new List<AppendResult>(new AppendResult[]
                {
                    new NameColumn<ItemType>(false, false, false, false),
                    new SizeColumn<ItemType>(true, false, false, false),
                    new DateColumn<ItemType>(true, false, false, false),
                    new TypeColumn<ItemType>(true, false, false, false),
                    new ArchiveNode<ItemType>(true, true, false, false),
                    new OwnerColumn<ItemType>(true, false, false, false),
                    new PathColumn<ItemType>(true, false, false, false),
                    new CopyrightSort<ItemType>(true, true, false, false),
                    new ModifiedColumn<ItemType>(true, true, false, false)
                });
                // Fourteen entries. This is ArchiveMenu's block with AccessColumn removed, so
                // CommentColumn now directly follows TagColumn.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CheckColumn2<ItemType>(false, false, false, true),
                        new CheckColumn<ItemType>(false, false, false, true),
                        new ApertureColumn<ItemType>(true, false, false, true),
                        new ActionColumn2<ItemType>(true, true, true, false),
                        new ExifSortCriterion20<ItemType>(true, false, false, false),
                        new TagColumn<ItemType>(true, true, false, true),
                        new CommentColumn<ItemType>(false, false, true, false),
                        new CommentColumn2<ItemType>(false, false, false, false),
                        new ChecksumColumn2<ItemType>(true, true, true, false),
                        new CardView<ItemType>(true, true, true, false),
                        new DefaultColumnSet<ItemType>(true, true, false, false),
                        new ActionColumn<ItemType>(true, true, false, false),
                        new ChecksumColumn<ItemType>(true, true, false, false),
                        new CameraOwnerSort<ItemType>(true, true, false, true)
                    });
                // Kept as a separate check after the block above, so ExifSortCriterion31 still
                // comes last among the fixed entries.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ExifSortCriterion31<ItemType>(false, false, false)
                    });
                // Skips both the flag reset and the GroupMarker lookup when DisableDefaultSort is
                // true on this instance.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult element in columns)
                    {
                        column = element;
                        // Clears DisableDefaultSort on each freshly built entry so that none of
                        // them keeps a true value from its constructor.
                        column.DisableDefaultSort = false;
                    }
                    // The GroupMarker step depends only on ColumnSource being non-null. An empty
                    // Columns collection adds nothing.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            column = candidate;
                            if (column is GroupMarker)
                            {
                                // The appended entry is shared with ColumnSource, so changes made
                                // to it through either list are visible in both.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // ToArray fixes the order: the nine base entries, the conditional block,
                // ExifSortCriterion31, then the optional GroupMarker.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type derived from FileListView10.CreatedSort. Its InitializeChain omits
        /// CommentColumn from the conditional block and keeps everything else.
        /// </summary>
        public class CommentColumn<ItemType> : FileListView10.CreatedSort<ItemType>
        {
            /// <summary>
            /// Used by Clone. It sets nothing beyond what the base parameterless constructor does.
            /// </summary>
            public CommentColumn()
            {
            }

            /// <summary>
            /// Three-flag form that forwards to the matching base constructor.
            /// </summary>
            public CommentColumn(bool first, bool second, bool last)
              : base(first, second, last)
            {
            }

            /// <summary>
            /// Other classes in this file create CommentColumn with this form, passing (false,
            /// false, true, false).
            /// </summary>
            public CommentColumn(bool first, bool second, bool third, bool last)
              : base(first, second, third, last)
            {
            }

            /// <summary>
            /// The returned object comes from the parameterless constructor. Its Items is not
            /// copied from this instance and is filled only when its own build method runs.
            /// </summary>
            public override AppendResult Clone()
            {
                return new CommentColumn<ItemType>();
            }

            /// <summary>
            /// Same algorithm as AccessColumn. With IsInitialized true and a GroupMarker found, it
            /// yields 25 entries; with DisableDefaultSort true, it yields 24.
            /// </summary>
            protected override void InitializeChain()
            {
                List<AppendResult> columns;
                AppendResult column;
                // The leading nine entries do not depend on FileSystemSyncView, DisableDefaultSort
                // or ColumnSource.
                columns = new List<AppendResult>(new AppendResult[]
                {
                    new NameColumn<ItemType>(false, false, false, false),
                    new SizeColumn<ItemType>(true, false, false, false),
                    new DateColumn<ItemType>(true, false, false, false),
                    new TypeColumn<ItemType>(true, false, false, false),
                    new ArchiveNode<ItemType>(true, true, false, false),
                    new OwnerColumn<ItemType>(true, false, false, false),
                    new PathColumn<ItemType>(true, false, false, false),
                    new CopyrightSort<ItemType>(true, true, false, false),
                    new ModifiedColumn<ItemType>(true, true, false, false)
                });
                // Fourteen entries. AccessColumn stays, CommentColumn is skipped, and
                // CommentColumn2 directly follows AccessColumn.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CheckColumn2<ItemType>(false, false, false, true),
                        new CheckColumn<ItemType>(false, false, false, true),
                        new ApertureColumn<ItemType>(true, false, false, true),
                        new ActionColumn2<ItemType>(true, true, true, false),
                        new ExifSortCriterion20<ItemType>(true, false, false, false),
                        new TagColumn<ItemType>(true, true, false, true),
                        new AccessColumn<ItemType>(false, false, true, false),
                        new CommentColumn2<ItemType>(false, false, false, false),
                        new ChecksumColumn2<ItemType>(true, true, true, false),
                        new CardView<ItemType>(true, true, true, false),
                        new DefaultColumnSet<ItemType>(true, true, false, false),
                        new ActionColumn<ItemType>(true, true, false, false),
                        new ChecksumColumn<ItemType>(true, true, false, false),
                        new CameraOwnerSort<ItemType>(true, true, false, true)
                    });
                // Appends exactly one entry, and only under the same condition as the block above.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ExifSortCriterion31<ItemType>(false, false, false)
                    });
                // Both remaining steps are guarded by this single negated check.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult element in columns)
                    {
                        column = element;
                        // Applied to every entry in the local list, so entries added by either
                        // IsInitialized block are covered too.
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // Only the first GroupMarker found is appended; the break ends the search
                        // there.
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            column = candidate;
                            if (column is GroupMarker)
                            {
                                // Added as the final entry, after all the fixed ones.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Assigns the finished array as this instance's Items.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type derived from FileListView10.AccessedSort. Its builder overrides BuildFilters
        /// rather than InitializeChain, but the body follows the same steps with CommentColumn2
        /// left out.
        /// </summary>
        public class CommentColumn2<ItemType> : FileListView10.AccessedSort<ItemType>
        {
            /// <summary>
            /// Parameterless form used by Clone.
            /// </summary>
            public CommentColumn2()
            {
            }

            /// <summary>
            /// Forwards three flags to AccessedSort's constructor.
            /// </summary>
            public CommentColumn2(bool first, bool second, bool last)
              : base(first, second, last)
            {
            }

            /// <summary>
            /// Four-flag form. Elsewhere in this file CommentColumn2 is built with all four flags
            /// false.
            /// </summary>
            public CommentColumn2(bool first, bool second, bool third, bool last)
              : base(first, second, third, last)
            {
            }

            /// <summary>
            /// Returns a new CommentColumn2 made with default flags rather than a copy of this
            /// one's settings.
            /// </summary>
            public override AppendResult Clone()
            {
                return new CommentColumn2<ItemType>();
            }

            /// <summary>
            /// Builds Items through the BuildFilters override. The entries, the conditions and the
            /// 25-entry maximum match CommentColumn's InitializeChain.
            /// </summary>
            protected override void BuildFilters()
            {
                List<AppendResult> columns;
                AppendResult column;
                // The fixed nine-entry head, built fresh on every call, so no entries are shared
                // with earlier calls.
                columns = new List<AppendResult>(new AppendResult[]
                {
                    new NameColumn<ItemType>(false, false, false, false),
                    new SizeColumn<ItemType>(true, false, false, false),
                    new DateColumn<ItemType>(true, false, false, false),
                    new TypeColumn<ItemType>(true, false, false, false),
                    new ArchiveNode<ItemType>(true, true, false, false),
                    new OwnerColumn<ItemType>(true, false, false, false),
                    new PathColumn<ItemType>(true, false, false, false),
                    new CopyrightSort<ItemType>(true, true, false, false),
                    new ModifiedColumn<ItemType>(true, true, false, false)
                });
                // Fourteen entries, with CommentColumn2 excluded, so ChecksumColumn2 follows
                // CommentColumn directly.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CheckColumn2<ItemType>(false, false, false, true),
                        new CheckColumn<ItemType>(false, false, false, true),
                        new ApertureColumn<ItemType>(true, false, false, true),
                        new ActionColumn2<ItemType>(true, true, true, false),
                        new ExifSortCriterion20<ItemType>(true, false, false, false),
                        new TagColumn<ItemType>(true, true, false, true),
                        new AccessColumn<ItemType>(false, false, true, false),
                        new CommentColumn<ItemType>(false, false, true, false),
                        new ChecksumColumn2<ItemType>(true, true, true, false),
                        new CardView<ItemType>(true, true, true, false),
                        new DefaultColumnSet<ItemType>(true, true, false, false),
                        new ActionColumn<ItemType>(true, true, false, false),
                        new ChecksumColumn<ItemType>(true, true, false, false),
                        new CameraOwnerSort<ItemType>(true, true, false, true)
                    });
                // Places ExifSortCriterion31 after the conditional block, still before any
                // GroupMarker.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ExifSortCriterion31<ItemType>(false, false, false)
                    });
                // When DisableDefaultSort is true, Items ends up with only the 9 fixed entries, or
                // 24 when IsInitialized is true.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult element in columns)
                    {
                        column = element;
                        // Resets the flag on each entry. The GroupMarker appended below is not
                        // visited because the loop finishes first.
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // Reads ColumnSource.Columns only after the null check above has passed.
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            column = candidate;
                            if (column is GroupMarker)
                            {
                                // The same object is held by ColumnSource and by this list.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Replaces any earlier Items array with the newly built one.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// View type derived from FileListView10.ArchiveFilter. GridView does not appear among the
        /// listed entries, so its BuildFilters adds the full fifteen-entry block.
        /// </summary>
        public class GridView<ItemType> : FileListView10.ArchiveFilter<ItemType>
        {
            /// <summary>
            /// Parameterless constructor that Clone calls.
            /// </summary>
            public GridView()
            {
            }

            /// <summary>
            /// Passes three flags to ArchiveFilter unchanged.
            /// </summary>
            public GridView(bool first, bool second, bool last)
              : base(first, second, last)
            {
            }

            /// <summary>
            /// Passes four flags to ArchiveFilter unchanged.
            /// </summary>
            public GridView(bool first, bool second, bool third, bool last)
              : base(first, second, third, last)
            {
            }

            /// <summary>
            /// The clone is built with default flags and an Items array not yet built.
            /// </summary>
            public override AppendResult Clone()
            {
                return new GridView<ItemType>();
            }

            /// <summary>
            /// Same result as ArchiveMenu's InitializeChain, up to 26 entries, because no entry has
            /// to be excluded here.
            /// </summary>
            protected override void BuildFilters()
            {
                List<AppendResult> columns;
                AppendResult column;
                // The fixed head of nine entries.
                columns = new List<AppendResult>(new AppendResult[]
                {
                    new NameColumn<ItemType>(false, false, false, false),
                    new SizeColumn<ItemType>(true, false, false, false),
                    new DateColumn<ItemType>(true, false, false, false),
                    new TypeColumn<ItemType>(true, false, false, false),
                    new ArchiveNode<ItemType>(true, true, false, false),
                    new OwnerColumn<ItemType>(true, false, false, false),
                    new PathColumn<ItemType>(true, false, false, false),
                    new CopyrightSort<ItemType>(true, true, false, false),
                    new ModifiedColumn<ItemType>(true, true, false, false)
                });
                // All fifteen conditional entries are present, from CheckColumn2 through
                // CameraOwnerSort.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CheckColumn2<ItemType>(false, false, false, true),
                        new CheckColumn<ItemType>(false, false, false, true),
                        new ApertureColumn<ItemType>(true, false, false, true),
                        new ActionColumn2<ItemType>(true, true, true, false),
                        new ExifSortCriterion20<ItemType>(true, false, false, false),
                        new TagColumn<ItemType>(true, true, false, true),
                        new AccessColumn<ItemType>(false, false, true, false),
                        new CommentColumn<ItemType>(false, false, true, false),
                        new CommentColumn2<ItemType>(false, false, false, false),
                        new ChecksumColumn2<ItemType>(true, true, true, false),
                        new CardView<ItemType>(true, true, true, false),
                        new DefaultColumnSet<ItemType>(true, true, false, false),
                        new ActionColumn<ItemType>(true, true, false, false),
                        new ChecksumColumn<ItemType>(true, true, false, false),
                        new CameraOwnerSort<ItemType>(true, true, false, true)
                    });
                // Second guarded block, which holds only ExifSortCriterion31.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ExifSortCriterion31<ItemType>(false, false, false)
                    });
                // Skips the flag reset and the GroupMarker step when DisableDefaultSort is true.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult element in columns)
                    {
                        column = element;
                        // Sets DisableDefaultSort to false on each assembled entry in turn.
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // Linear scan that stops at the first GroupMarker.
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            column = candidate;
                            if (column is GroupMarker)
                            {
                                // Added without cloning, as the last entry.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Converts the list to the array stored in Items.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type derived from FileListView10.AttributeSort. Its BuildFilters omits
        /// ChecksumColumn2 from the conditional block.
        /// </summary>
        public class ChecksumColumn2<ItemType> : FileListView10.AttributeSort<ItemType>
        {
            /// <summary>
            /// Used by Clone. It leaves the flags at the base defaults.
            /// </summary>
            public ChecksumColumn2()
            {
            }

            /// <summary>
            /// Three-flag form that forwards to AttributeSort.
            /// </summary>
            public ChecksumColumn2(bool first, bool second, bool last)
              : base(first, second, last)
            {
            }

            /// <summary>
            /// Other lists build ChecksumColumn2 with this form as (true, true, true, false).
            /// </summary>
            public ChecksumColumn2(bool first, bool second, bool third, bool last)
              : base(first, second, third, last)
            {
            }

            /// <summary>
            /// Creates a new ChecksumColumn2 without carrying over this instance's flags.
            /// </summary>
            public override AppendResult Clone()
            {
                return new ChecksumColumn2<ItemType>();
            }

            /// <summary>
            /// Up to 25 entries: nine fixed, fourteen conditional, ExifSortCriterion31 and one
            /// optional GroupMarker.
            /// </summary>
            protected override void BuildFilters()
            {
                List<AppendResult> columns;
                AppendResult column;
                // Unconditional head of the list.
                columns = new List<AppendResult>(new AppendResult[]
                {
                    new NameColumn<ItemType>(false, false, false, false),
                    new SizeColumn<ItemType>(true, false, false, false),
                    new DateColumn<ItemType>(true, false, false, false),
                    new TypeColumn<ItemType>(true, false, false, false),
                    new ArchiveNode<ItemType>(true, true, false, false),
                    new OwnerColumn<ItemType>(true, false, false, false),
                    new PathColumn<ItemType>(true, false, false, false),
                    new CopyrightSort<ItemType>(true, true, false, false),
                    new ModifiedColumn<ItemType>(true, true, false, false)
                });
                // Fourteen entries. Without ChecksumColumn2, CardView directly follows
                // CommentColumn2.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CheckColumn2<ItemType>(false, false, false, true),
                        new CheckColumn<ItemType>(false, false, false, true),
                        new ApertureColumn<ItemType>(true, false, false, true),
                        new ActionColumn2<ItemType>(true, true, true, false),
                        new ExifSortCriterion20<ItemType>(true, false, false, false),
                        new TagColumn<ItemType>(true, true, false, true),
                        new AccessColumn<ItemType>(false, false, true, false),
                        new CommentColumn<ItemType>(false, false, true, false),
                        new CommentColumn2<ItemType>(false, false, false, false),
                        new CardView<ItemType>(true, true, true, false),
                        new DefaultColumnSet<ItemType>(true, true, false, false),
                        new ActionColumn<ItemType>(true, true, false, false),
                        new ChecksumColumn<ItemType>(true, true, false, false),
                        new CameraOwnerSort<ItemType>(true, true, false, true)
                    });
                // Adds ExifSortCriterion31 after the block under the same condition.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ExifSortCriterion31<ItemType>(false, false, false)
                    });
                // Both following steps run only when DisableDefaultSort is false on this instance.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult element in columns)
                    {
                        column = element;
                        // Clears the flag on each constructed entry.
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // Takes at most one entry from ColumnSource.Columns.
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            column = candidate;
                            if (column is GroupMarker)
                            {
                                // Appends that entry as the list's tail.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Publishes the built array through Items.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// View type derived from FileListView10.DefaultColumnSet. Its builder overrides
        /// BuildColumns, and it lists all fifteen conditional entries because SplitView is not
        /// among them.
        /// </summary>
        public class SplitView<ItemType> : FileListView10.DefaultColumnSet<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by Clone.
            /// </summary>
            public SplitView()
            {
            }

            /// <summary>
            /// Forwards three flags to DefaultColumnSet.
            /// </summary>
            public SplitView(bool first, bool second, bool last)
              : base(first, second, last)
            {
            }

            /// <summary>
            /// Forwards four flags to DefaultColumnSet.
            /// </summary>
            public SplitView(bool first, bool second, bool third, bool last)
              : base(first, second, third, last)
            {
            }

            /// <summary>
            /// Returns a new SplitView made with default flags.
            /// </summary>
            public override AppendResult Clone()
            {
                return new SplitView<ItemType>();
            }

            /// <summary>
            /// BuildColumns gives the same 26-entry maximum as GridView, in the same order.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                AppendResult column;
                // Nine fixed leading entries.
                columns = new List<AppendResult>(new AppendResult[]
                {
                    new NameColumn<ItemType>(false, false, false, false),
                    new SizeColumn<ItemType>(true, false, false, false),
                    new DateColumn<ItemType>(true, false, false, false),
                    new TypeColumn<ItemType>(true, false, false, false),
                    new ArchiveNode<ItemType>(true, true, false, false),
                    new OwnerColumn<ItemType>(true, false, false, false),
                    new PathColumn<ItemType>(true, false, false, false),
                    new CopyrightSort<ItemType>(true, true, false, false),
                    new ModifiedColumn<ItemType>(true, true, false, false)
                });
                // Full fifteen-entry block, with DefaultColumnSet from this file among the
                // entries.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CheckColumn2<ItemType>(false, false, false, true),
                        new CheckColumn<ItemType>(false, false, false, true),
                        new ApertureColumn<ItemType>(true, false, false, true),
                        new ActionColumn2<ItemType>(true, true, true, false),
                        new ExifSortCriterion20<ItemType>(true, false, false, false),
                        new TagColumn<ItemType>(true, true, false, true),
                        new AccessColumn<ItemType>(false, false, true, false),
                        new CommentColumn<ItemType>(false, false, true, false),
                        new CommentColumn2<ItemType>(false, false, false, false),
                        new ChecksumColumn2<ItemType>(true, true, true, false),
                        new CardView<ItemType>(true, true, true, false),
                        new DefaultColumnSet<ItemType>(true, true, false, false),
                        new ActionColumn<ItemType>(true, true, false, false),
                        new ChecksumColumn<ItemType>(true, true, false, false),
                        new CameraOwnerSort<ItemType>(true, true, false, true)
                    });
                // ExifSortCriterion31, added only when IsInitialized is true.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ExifSortCriterion31<ItemType>(false, false, false)
                    });
                // Guard for the flag reset and the GroupMarker step.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult element in columns)
                    {
                        column = element;
                        // Clears the flag on every entry built in this call.
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // Searches ColumnSource.Columns for the first GroupMarker and stops there.
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            column = candidate;
                            if (column is GroupMarker)
                            {
                                // The shared GroupMarker instance becomes the final entry.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Stores the result in Items, replacing any earlier array.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// View type derived from FileListView10.EncryptedSort. Its BuildColumns omits CardView
        /// from the conditional block.
        /// </summary>
        public class CardView<ItemType> : FileListView10.EncryptedSort<ItemType>
        {
            /// <summary>
            /// Parameterless form used by Clone.
            /// </summary>
            public CardView()
            {
            }

            /// <summary>
            /// Forwards three flags to EncryptedSort.
            /// </summary>
            public CardView(bool first, bool second, bool last)
              : base(first, second, last)
            {
            }

            /// <summary>
            /// Other lists build CardView with this form as (true, true, true, false).
            /// </summary>
            public CardView(bool first, bool second, bool third, bool last)
              : base(first, second, third, last)
            {
            }

            /// <summary>
            /// The copy gets default flags, and its Items is built separately.
            /// </summary>
            public override AppendResult Clone()
            {
                return new CardView<ItemType>();
            }

            /// <summary>
            /// Up to 25 entries, with CardView left out of its own list.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                AppendResult column;
                // The same nine-entry head as the other builders.
                columns = new List<AppendResult>(new AppendResult[]
                {
                    new NameColumn<ItemType>(false, false, false, false),
                    new SizeColumn<ItemType>(true, false, false, false),
                    new DateColumn<ItemType>(true, false, false, false),
                    new TypeColumn<ItemType>(true, false, false, false),
                    new ArchiveNode<ItemType>(true, true, false, false),
                    new OwnerColumn<ItemType>(true, false, false, false),
                    new PathColumn<ItemType>(true, false, false, false),
                    new CopyrightSort<ItemType>(true, true, false, false),
                    new ModifiedColumn<ItemType>(true, true, false, false)
                });
                // Fourteen entries. Without CardView, DefaultColumnSet directly follows
                // ChecksumColumn2.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new CheckColumn2<ItemType>(false, false, false, true),
                        new CheckColumn<ItemType>(false, false, false, true),
                        new ApertureColumn<ItemType>(true, false, false, true),
                        new ActionColumn2<ItemType>(true, true, true, false),
                        new ExifSortCriterion20<ItemType>(true, false, false, false),
                        new TagColumn<ItemType>(true, true, false, true),
                        new AccessColumn<ItemType>(false, false, true, false),
                        new CommentColumn<ItemType>(false, false, true, false),
                        new CommentColumn2<ItemType>(false, false, false, false),
                        new ChecksumColumn2<ItemType>(true, true, true, false),
                        new DefaultColumnSet<ItemType>(true, true, false, false),
                        new ActionColumn<ItemType>(true, true, false, false),
                        new ChecksumColumn<ItemType>(true, true, false, false),
                        new CameraOwnerSort<ItemType>(true, true, false, true)
                    });
                // Appends ExifSortCriterion31 after the conditional block.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ExifSortCriterion31<ItemType>(false, false, false)
                    });
                // Skips the last two steps when DisableDefaultSort is true.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult element in columns)
                    {
                        column = element;
                        // Clears DisableDefaultSort on each entry in the list.
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // Looks only for the first GroupMarker in ColumnSource.Columns.
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            column = candidate;
                            if (column is GroupMarker)
                            {
                                // Appends it uncloned as the last entry.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Assigns the final array to Items.
                Items = columns.ToArray();
            }
        }

        public partial class FileListView<ItemType> : FileListView10.HiddenSort<ItemType>
        {
            /// <summary>
            /// This part of FileListView adds only constructors and Clone. It has no build override
            /// here, so its Items comes from whatever HiddenSort provides.
            /// </summary>
            public FileListView()
            {
            }

            /// <summary>
            /// Passes three flags to HiddenSort's constructor.
            /// </summary>
            public FileListView(bool first, bool second, bool last)
              : base(first, second, last)
            {
            }

            /// <summary>
            /// Passes four flags to HiddenSort's constructor.
            /// </summary>
            public FileListView(bool first, bool second, bool third, bool last)
              : base(first, second, third, last)
            {
            }

            /// <summary>
            /// Returns a FileListView made with the parameterless constructor, so the flags given
            /// to this instance are not passed on.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView<ItemType>();
            }
        }
    }
}
