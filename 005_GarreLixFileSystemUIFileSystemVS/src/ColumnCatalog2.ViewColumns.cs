/*
 * Defines several nested column-set types that each assemble an ordered list of ColumnCatalog2
 * column objects and publish it as Items, plus a group node that passes sort appends on to a
 * chained successor. Each BuildColumns (BuildSteps in ArchiveColumn) starts from the same nine
 * entries. It then appends a larger block and then CopyableViewColumn, but only while
 * FileSystemSyncView.IsInitialized is true. Unless DisableDefaultSort is set, it clears
 * DisableDefaultSort on every gathered entry and adds the first GroupMarker found in
 * ColumnSource.Columns. ChecksumColumn, ColumnItem, LabelColumn and ArchiveColumn leave their own
 * type out of their lists. CurrentTableNode, itself a GroupMarker, holds no columns: its Append
 * overloads hand the parameter expression to Next, and Advance then runs any continuation the
 * append returned.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Collections.Generic;
    using System.Linq.Expressions;

    public partial class ColumnCatalog2 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class DefaultViewColumns<ItemType> : FileListView10.ColumnSortChain<ItemType>
        {
            /// <summary>
            /// Builds the list in four stages whose order fixes positions in Items: nine fixed
            /// entries, the flag-gated block, CopyableViewColumn, then an optional borrowed group
            /// marker. Example: flag true, DisableDefaultSort false and a marker present gives 9 +
            /// 15 + 1 + 1 = 26 Items; flag false and no ColumnSource gives 9.
            /// </summary>
            protected override void BuildColumns()
            {
                // These nine entries are added regardless of any flag, always in this order. The
                // four bool arguments differ per entry and are passed straight to each column's
                // constructor, so changing one changes only that entry.
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[]
                {
                    new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false),
                    new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false),
                    new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false),
                    new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false),
                    new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false),
                    new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false)
                });
                // The flag is read when BuildColumns runs, and Items is assigned once at the end.
                // A later change to the flag shows up only when the list is built again.
                if (FileSystemSyncView.IsInitialized)
                {
                    // Fifteen entries. With the flag true the list grows from 9 to 24 before
                    // CopyableViewColumn is added.
                    columns.AddRange(new AppendResult[]
                    {
                        new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true),
                        new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true),
                        new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true),
                        new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false),
                        new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false),
                        new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true),
                        new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false),
                        new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false),
                        new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false),
                        new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false),
                        new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false),
                        new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false),
                        new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false),
                        new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false),
                        new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true)
                    });
                }
                // This tests the same flag as the block above, so either both stages run or
                // neither does. When they run, CopyableViewColumn is always the 25th entry.
                if (FileSystemSyncView.IsInitialized)
                {
                    // CopyableViewColumn is built with its three-argument constructor, the only
                    // parameterised one that type declares.
                    columns.AddRange(new AppendResult[]
                    {
                        new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false)
                    });
                }
                // When DisableDefaultSort is true on this set, each entry keeps the flag value its
                // constructor gave it and no group marker is appended.
                if (!DisableDefaultSort)
                {
                    // This loop covers only the objects created above, because the marker is not
                    // yet in the list.
                    foreach (AppendResult column in columns)
                    {
                        // Runs before the marker is added, so a marker taken from ColumnSource
                        // keeps its own DisableDefaultSort value untouched.
                        column.DisableDefaultSort = false;
                    }
                    // A null ColumnSource skips the marker step. The list then ends with
                    // CopyableViewColumn, or with the ninth fixed entry if the flag was false.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            // The type test matches any GroupMarker, including CurrentTableNode
                            // declared below. The object added is the same reference held by
                            // ColumnSource.Columns, not a new instance.
                            if (column is GroupMarker)
                            {
                                columns.Add(column);
                                // Stops at the first match, so at most one marker is appended.
                                // With no match the list stays as it was.
                                break;
                            }
                        }
                    }
                }
                // Replaces Items with a fresh array on every build. Every entry except the
                // borrowed marker is a newly constructed object.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Same column set as DefaultViewColumns, built on the SystemFlagColumn base, with its own
        /// constructors and CreateInstance.
        /// </summary>
        public class ReadOnlyViewColumns<ItemType> : FileListView10.SystemFlagColumn<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, the one that CreateInstance uses.
            /// </summary>
            public ReadOnlyViewColumns()
            {
            }
            /// <summary>
            /// Three-flag form. There is no option3 parameter here, and option1, option2 and
            /// option4 are passed to the base's three-argument constructor in that order.
            /// </summary>
            public ReadOnlyViewColumns(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {
            }
            /// <summary>
            /// Four-flag form, passing every flag through unchanged.
            /// </summary>
            public ReadOnlyViewColumns(bool option1, bool option2, bool option3, bool option4)
                : base(option1, option2, option3, option4)
            {
            }
            /// <summary>
            /// The result comes from the parameterless constructor, so flags given to this
            /// instance's constructor are not handed to the new one.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new ColumnCatalog2.ReadOnlyViewColumns<ItemType>();
            }
            /// <summary>
            /// Same stages and same entries as DefaultViewColumns.BuildColumns. A change to one of
            /// these lists has to be repeated here to keep the sets equal.
            /// </summary>
            protected override void BuildColumns()
            {
                // Same nine leading entries, with the same constructor arguments.
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[]
                {
                    new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false),
                    new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false),
                    new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false),
                    new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false),
                    new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false),
                    new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false)
                });
                // Flag-gated block of fifteen, which includes every one of ChecksumColumn,
                // ColumnItem, LabelColumn and ArchiveColumn.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true),
                        new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true),
                        new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true),
                        new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false),
                        new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false),
                        new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true),
                        new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false),
                        new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false),
                        new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false),
                        new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false),
                        new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false),
                        new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false),
                        new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false),
                        new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false),
                        new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true)
                    });
                }
                // Second gate on the same flag; CopyableViewColumn ends up as entry 25.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false)
                    });
                }
                // Skipped entirely when this set's DisableDefaultSort is true.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            // First GroupMarker from ColumnSource only; at most one is added.
                            if (column is GroupMarker)
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items is published last, after every stage has run.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Same column set again, on the TemporaryFlagColumn base.
        /// </summary>
        public class SortableViewColumns<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
        {
            public SortableViewColumns()
            {
            }
            /// <summary>
            /// Three-flag form. It passes option1, option2 and option4; no option3 is accepted.
            /// </summary>
            public SortableViewColumns(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {
            }
            public SortableViewColumns(bool option1, bool option2, bool option3, bool option4)
                : base(option1, option2, option3, option4)
            {
            }
            /// <summary>
            /// Returns a new instance from the parameterless constructor, so no constructor flags
            /// are carried over.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new ColumnCatalog2.SortableViewColumns<ItemType>();
            }
            /// <summary>
            /// Same build as DefaultViewColumns.BuildColumns, entry for entry.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[]
                {
                    new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false),
                    new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false),
                    new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false),
                    new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false),
                    new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false),
                    new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false)
                });
                // Flag-gated block of fifteen.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true),
                        new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true),
                        new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true),
                        new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false),
                        new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false),
                        new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true),
                        new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false),
                        new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false),
                        new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false),
                        new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false),
                        new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false),
                        new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false),
                        new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false),
                        new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false),
                        new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true)
                    });
                }
                // Appends CopyableViewColumn under the same flag.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false)
                    });
                }
                // Clears entry flags and borrows a marker only when this set's DisableDefaultSort
                // is false.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Publishes the assembled list.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type on the DateSortRule base. Other sets list it as one of their entries, and it
        /// also builds a set of its own.
        /// </summary>
        public class ChecksumColumn<ItemType> : FileListView10.DateSortRule<ItemType>
        {
            public ChecksumColumn()
            {
            }
            /// <summary>
            /// Three-flag form. It passes option1, option2 and option4 to the base.
            /// </summary>
            public ChecksumColumn(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {
            }
            public ChecksumColumn(bool option1, bool option2, bool option3, bool option4)
                : base(option1, option2, option3, option4)
            {
            }
            /// <summary>
            /// New instance from the parameterless constructor, without this instance's flags.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new ColumnCatalog2.ChecksumColumn<ItemType>();
            }
            /// <summary>
            /// Differs from the default build only by leaving ChecksumColumn out of its own list.
            /// The gated block therefore has 14 entries: 9 + 14 + 1 = 24 with the flag true, or 25
            /// with a marker.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[]
                {
                    new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false),
                    new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false),
                    new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false),
                    new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false),
                    new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false),
                    new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false)
                });
                // Fourteen entries. No ChecksumColumn appears here, although ColumnItem,
                // LabelColumn and ArchiveColumn are all present.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true),
                        new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true),
                        new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true),
                        new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false),
                        new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false),
                        new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true),
                        new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false),
                        new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false),
                        new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false),
                        new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false),
                        new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false),
                        new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false),
                        new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false),
                        new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true)
                    });
                }
                // Same flag again; with it true, CopyableViewColumn is entry 24.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false)
                    });
                }
                // Entry flags are cleared and a marker is borrowed only when DisableDefaultSort is
                // false.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Publishes the list of 9, 24 or 25 entries.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type on the CompressedFilter base. Its copy method is CreateNew rather than
        /// CreateInstance.
        /// </summary>
        public class ColumnItem<ItemType> : FileListView10.CompressedFilter<ItemType>
        {
            public ColumnItem()
            {
            }
            /// <summary>
            /// Three-flag form. It passes option1, option2 and option4.
            /// </summary>
            public ColumnItem(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {
            }
            public ColumnItem(bool option1, bool option2, bool option3, bool option4)
                : base(option1, option2, option3, option4)
            {
            }
            /// <summary>
            /// New instance from the parameterless constructor; no flags are carried over.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new ColumnCatalog2.ColumnItem<ItemType>();
            }
            /// <summary>
            /// Same stages as the default build, but ColumnItem leaves itself out of the gated
            /// block, which holds 14 entries.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[]
                {
                    new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false),
                    new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false),
                    new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false),
                    new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false),
                    new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false),
                    new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false)
                });
                // Fourteen entries. ChecksumColumn is followed directly by LabelColumn because
                // ColumnItem is absent.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true),
                        new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true),
                        new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true),
                        new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false),
                        new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false),
                        new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true),
                        new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false),
                        new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false),
                        new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false),
                        new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false),
                        new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false),
                        new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false),
                        new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false),
                        new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true)
                    });
                }
                // CopyableViewColumn follows when the flag is true.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false)
                    });
                }
                // Skipped when DisableDefaultSort is true.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Publishes the list.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type on the ChecksumSort base, built the same way as ColumnItem.
        /// </summary>
        public class LabelColumn<ItemType> : FileListView10.ChecksumSort<ItemType>
        {
            public LabelColumn()
            {
            }
            /// <summary>
            /// Three-flag form. It passes option1, option2 and option4.
            /// </summary>
            public LabelColumn(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {
            }
            public LabelColumn(bool option1, bool option2, bool option3, bool option4)
                : base(option1, option2, option3, option4)
            {
            }
            /// <summary>
            /// New instance from the parameterless constructor.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new ColumnCatalog2.LabelColumn<ItemType>();
            }
            /// <summary>
            /// Same stages as the default build, but LabelColumn leaves itself out of the gated
            /// block.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[]
                {
                    new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false),
                    new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false),
                    new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false),
                    new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false),
                    new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false),
                    new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false)
                });
                // Fourteen entries. ColumnItem is followed directly by ArchiveColumn because
                // LabelColumn is absent.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true),
                        new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true),
                        new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true),
                        new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false),
                        new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false),
                        new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true),
                        new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false),
                        new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false),
                        new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false),
                        new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false),
                        new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false),
                        new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false),
                        new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false),
                        new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true)
                    });
                }
                // CopyableViewColumn follows under the same flag.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false)
                    });
                }
                // Entry flags are cleared and a marker is borrowed only when DisableDefaultSort is
                // false.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Publishes the list.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type on the LastWriteRule base.
        /// </summary>
        public class ArchiveColumn<ItemType> : FileListView10.LastWriteRule<ItemType>
        {
            public ArchiveColumn()
            {
            }
            /// <summary>
            /// Three-flag form. It passes option1, option2 and option4.
            /// </summary>
            public ArchiveColumn(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {
            }
            public ArchiveColumn(bool option1, bool option2, bool option3, bool option4)
                : base(option1, option2, option3, option4)
            {
            }
            /// <summary>
            /// New instance from the parameterless constructor.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new ColumnCatalog2.ArchiveColumn<ItemType>();
            }
            /// <summary>
            /// Overrides BuildSteps rather than BuildColumns. The body matches the other builds
            /// except that ArchiveColumn is left out, so the gated block ends at LabelColumn.
            /// </summary>
            protected override void BuildSteps()
            {
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[]
                {
                    new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false),
                    new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false),
                    new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false),
                    new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false),
                    new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false),
                    new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false),
                    new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false)
                });
                // Fourteen entries, with no ArchiveColumn.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true),
                        new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true),
                        new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true),
                        new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false),
                        new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false),
                        new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true),
                        new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false),
                        new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false),
                        new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false),
                        new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false),
                        new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false),
                        new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false),
                        new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false),
                        new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false)
                    });
                }
                // CopyableViewColumn is appended under the same flag.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                        new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false)
                    });
                }
                // Skipped when DisableDefaultSort is true.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Publishes the list.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type on the ArchiveSort base. It declares no build of its own and is appended
        /// last, before any marker, in every set above.
        /// </summary>
        public class CopyableViewColumn<ItemType> : FileListView10.ArchiveSort<ItemType>
        {
            public CopyableViewColumn()
            {
            }
            /// <summary>
            /// Only a three-flag constructor is declared here. Every set in this file calls it with
            /// all three flags false.
            /// </summary>
            public CopyableViewColumn(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {
            }
            public override AppendResult CreateNew()
            {
                return new ColumnCatalog2.CopyableViewColumn<ItemType>();
            }
            public override AppendResult CloneWithSet()
            {
                // Requires the base result to be a CopyableViewColumn. Otherwise the as cast
                // yields null and the assignment on the next line throws NullReferenceException.
                AppendResult copy = base.CloneWithSet();
                (copy as ColumnCatalog2.CopyableViewColumn<ItemType>).@set = @set;
                return copy;
            }
        }

        /// <summary>
        /// Group node that contributes no columns. As a GroupMarker, it is the kind of object the
        /// set builds above may borrow from ColumnSource.
        /// </summary>
        public class CurrentTableNode<ItemType> : GroupMarker
        {
            /// <summary>
            /// Fixed key, the same for every instance.
            /// </summary>
            public override string TableKey
            {
                get { return "_1362131974"; }
            }

            /// <summary>
            /// Backing field for Next. It stays null until a successor is assigned, and while null
            /// the Append overloads only report success.
            /// </summary>
            private AppendResult nextNode = null;

            /// <summary>
            /// Marks the node as group-only when it is constructed.
            /// </summary>
            public CurrentTableNode()
            {
                IsGroupOnly = true;
            }

            /// <summary>
            /// Fixed name string returned for every instance.
            /// </summary>
            public override string Name
            {
                get { return "CurrentTable"; }
            }

            /// <summary>
            /// Fixed property string, the same for every instance.
            /// </summary>
            public override string Property
            {
                get { return "__1879299157"; }
            }

            /// <summary>
            /// Read-write link to the successor that receives every append.
            /// </summary>
            public override AppendResult Next
            {
                get { return nextNode; }
                set { nextNode = value; }
            }

            /// <summary>
            /// The new node starts with Next null, because the successor link is not copied.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new ColumnCatalog2.CurrentTableNode<ItemType>();
            }

            /// <summary>
            /// Appends through this node first. Only if that succeeded and returned a result with a
            /// Continuation does it advance the continuation on the same Enum, and that call's
            /// succeeded overwrites the first.
            /// </summary>
            public override void Advance<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult result;
                // Result and succeeded come from Next. With no Next, result stays null and the
                // continuation step below is skipped.
                this.Append<TElement>(ref Enum, out result, out succeeded);
                // All three conditions are needed: a null result or null Continuation would fail
                // on member access, and a failed append ends the chain here.
                if (result != null && result.Continuation != null && succeeded)
                {
                    // Enum is passed by ref, so the continuation sees any replacement made by the
                    // append.
                    result.Continuation.Advance<TElement>(ref Enum, out succeeded);
                }
            }

            /// <summary>
            /// Shorthand that forwards with sortOrder null (default(bool?)).
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                this.Append<TElement>(ref Enum, default(bool?), out result, out succeeded);
            }

            /// <summary>
            /// Both out values are set before the null check, so a node without a successor still
            /// returns succeeded true and result null with Enum unchanged.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? sortOrder, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = null;
                if (Next != null)
                {
                    // Next works on this node's parameter expression. Its Body is cleared so that
                    // no body left from an earlier call is carried into this append.
                    Next.SortContext.ParameterExpr = SortContext.ParameterExpr;
                    Next.SortContext.Body = null;
                    // result, succeeded and any replacement of Enum all come from Next.
                    Next.Append<TElement>(ref Enum, sortOrder, out result, out succeeded);
                }
            }

            /// <summary>
            /// Same as the overload above, except Next receives the caller's parameter; the
            /// expression argument is not passed on.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression expression, ref IEnumerable<TElement> Enum, bool? sortOrder, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = null;
                if (Next != null)
                {
                    // Takes the caller's parameter in place of this node's
                    // SortContext.ParameterExpr.
                    Next.SortContext.ParameterExpr = parameter;
                    Next.SortContext.Body = null;
                    // Delegates to the sortOrder overload on Next, the same call the overload
                    // above makes.
                    Next.Append<TElement>(ref Enum, sortOrder, out result, out succeeded);
                }
            }

            /// <summary>
            /// Builds nothing, so Items is not set by this node.
            /// </summary>
            protected override void BuildColumns()
            {
            }
        }

        /// <summary>
        /// Type for a parameterless method that returns a SortableItemList8.
        /// </summary>
        private delegate SortableItemList8 ColumnFactory();
    }
}
