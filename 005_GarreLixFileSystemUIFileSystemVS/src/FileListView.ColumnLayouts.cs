/*
 * Builds the column arrays for a family of nested, generic column-layout classes of FileListView.
 * Each layout overrides one build hook of its own base (BuildColumns, InitializeSteps,
 * InitializeChain or BuildFilters). In that hook it fills a List of AppendResult with four fixed
 * entries first. When FileSystemSyncView.IsInitialized is true it then adds fourteen or fifteen
 * sibling layouts and a CloneableColumn, and unless DisableDefaultSort is set it appends the first
 * GroupMarker from ColumnSource. The finished list goes into the inherited Items property as a new
 * array, and because the layouts construct one another, every layout named in a sibling list must
 * stay constructible with the four-argument constructor used there.
 */
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class BasicGridColumns<ItemType> : FileListView10.HiddenFilter<ItemType>
        {
            /// <summary>
            /// Fills Items for this layout, and the result length depends on three inputs. With
            /// IsInitialized false the array holds only the four fixed entries. With it true it
            /// holds 4 + 14 + 1 = 19, or 20 when DisableDefaultSort is false and ColumnSource holds
            /// a GroupMarker. Each call creates fresh column instances and replaces Items, so code
            /// that kept the previous array keeps the old instances.
            /// </summary>
            protected override void BuildColumns()
            {
                // These four are added in this order on every call, whatever IsInitialized says,
                // so FileIdOrdering is always Items[0] and they fill indexes 0 to 3. Their
                // arguments are the same in every layout of this file, so the first four columns
                // match across layouts.
                List<AppendResult> columns = new List<AppendResult>
                {
                    new FileListView.FileIdOrdering<ItemType>(false, false, false, false),
                    new FileListView.CompactGridColumns<ItemType>(true, false, false, false),
                    new FileListView.WideGridColumns<ItemType>(true, false, false, false),
                    new FileListView.TallGridColumns<ItemType>(true, true, false, false)
                };
                // Sibling layouts are added only once FileSystemSyncView reports initialized;
                // before that the result is the bare four-entry set. The list below holds no
                // BasicGridColumns, FullColumnLayout or TreeColumnLayout.
                if (FileSystemSyncView.IsInitialized)
                {
                    // AddRange keeps the array order, so these fourteen land at indexes 4 to 17.
                    // Flags differ per entry. For example, ExtendedColumnLayout gets (true, true,
                    // true, false), which its four-argument constructor hands unchanged to its
                    // base as visible, sortable and filterable true and editable false.
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView.MinimalGridColumns<ItemType>(false, false, false, true),
                        new FileListView.CompactColumnLayout<ItemType>(true, false, false, true),
                        new FileListView.ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new FileListView.ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new FileListView.GroupedColumnLayout<ItemType>(true, true, false, true),
                        new FileListView.ListColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.DetailColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.SimpleColumnLayout<ItemType>(false, false, false, false),
                        new FileListView.CompactLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.ArchiveTableSchema<ItemType>(true, true, false, false),
                        new FileListView.AuditTableSchema<ItemType>(true, true, false, false),
                        new FileListView.SummaryTableSchema<ItemType>(true, true, false, false),
                        new FileListView.LegacyTableSchema<ItemType>(true, true, false, true)
                    });
                }
                // A separate check on the same flag adds CloneableColumn after the siblings, at
                // index 18 when both checks pass.
                if (FileSystemSyncView.IsInitialized)
                {
                    // CloneableColumn is the only entry here built with a three-argument
                    // constructor.
                    columns.Add(new FileListView.CloneableColumn<ItemType>(false, false, false));
                }
                // Both the reset loop and the GroupMarker lookup depend on this flag. When this
                // layout's DisableDefaultSort is true, the children keep whatever their
                // constructors set, and no GroupMarker is appended even if ColumnSource has one.
                if (!DisableDefaultSort)
                {
                    // Loops only over the entries gathered so far, so the GroupMarker appended
                    // below is never touched by it. It sits inside the !DisableDefaultSort branch,
                    // so it can only copy false down and never sets a child to true.
                    foreach (AppendResult column in columns)
                    {
                        // Example: with IsInitialized true this writes to all 19 entries; with it
                        // false, only to the 4 fixed ones.
                        column.DisableDefaultSort = false;
                    }
                    // A null ColumnSource skips the lookup, leaving the list at 4 or 19 entries.
                    if (ColumnSource != null)
                    {
                        // Scans in the order ColumnSource.Columns yields its elements. Adding to
                        // columns inside this loop is allowed because columns is a separate local
                        // list, not the collection being enumerated.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            // Elements that are not GroupMarker are passed over. Example: with two
                            // markers in ColumnSource.Columns, only the first is taken.
                            if (column is GroupMarker)
                            {
                                // The element is added as yielded by ColumnSource.Columns, not
                                // re-created, and it goes last, after CloneableColumn.
                                columns.Add(column);
                                // Ends the search at the first match, which limits the result to
                                // at most one marker.
                                break;
                            }
                        }
                    }
                }
                // ToArray copies the list into a new array. Items is assigned once, at the end, so
                // while the list is being built it still holds the previous set.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Runs the same build as BasicGridColumns on a FolderFilter base. Its sibling list
        /// includes BasicGridColumns and leaves out CompactColumnLayout, so it still has fourteen
        /// entries.
        /// </summary>
        public class CompactColumnLayout<ItemType> : FileListView10.FolderFilter<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by CreateInstance. It calls the base's parameterless
            /// constructor implicitly and sets no flags itself.
            /// </summary>
            public CompactColumnLayout()
            {
            }

            /// <summary>
            /// Passes visible, sortable and editable straight to the base, so any filterable
            /// setting comes from the base.
            /// </summary>
            public CompactColumnLayout(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// This is the four-flag form the sibling lists use. For example, (true, false, false,
            /// true) gives visible true, sortable false, filterable false and editable true.
            /// </summary>
            public CompactColumnLayout(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// Returns a new CompactColumnLayout through the parameterless constructor. The flags
            /// and Items of this instance are not passed on; the new object has only what its
            /// base's parameterless constructor sets.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileListView.CompactColumnLayout<ItemType>();
            }

            /// <summary>
            /// Same sequence of steps as BasicGridColumns, giving 4, 19 or 20 entries.
            /// </summary>
            protected override void BuildColumns()
            {
                // This fixed head of the list matches the other layouts in both order and
                // arguments.
                List<AppendResult> columns = new List<AppendResult>
                {
                    new FileListView.FileIdOrdering<ItemType>(false, false, false, false),
                    new FileListView.CompactGridColumns<ItemType>(true, false, false, false),
                    new FileListView.WideGridColumns<ItemType>(true, false, false, false),
                    new FileListView.TallGridColumns<ItemType>(true, true, false, false)
                };
                // Siblings are added only when FileSystemSyncView is initialized; no
                // CompactColumnLayout appears in this list.
                if (FileSystemSyncView.IsInitialized)
                {
                    // BasicGridColumns is created here with (false, false, false, true) at index
                    // 5, the same flags as the MinimalGridColumns before it.
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView.MinimalGridColumns<ItemType>(false, false, false, true),
                        new FileListView.BasicGridColumns<ItemType>(false, false, false, true),
                        new FileListView.ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new FileListView.ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new FileListView.GroupedColumnLayout<ItemType>(true, true, false, true),
                        new FileListView.ListColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.DetailColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.SimpleColumnLayout<ItemType>(false, false, false, false),
                        new FileListView.CompactLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.ArchiveTableSchema<ItemType>(true, true, false, false),
                        new FileListView.AuditTableSchema<ItemType>(true, true, false, false),
                        new FileListView.SummaryTableSchema<ItemType>(true, true, false, false),
                        new FileListView.LegacyTableSchema<ItemType>(true, true, false, true)
                    });
                }
                // A separate check on the same flag places CloneableColumn at index 18 when both
                // checks pass.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new FileListView.CloneableColumn<ItemType>(false, false, false));
                }
                // With DisableDefaultSort true, neither the reset nor the GroupMarker lookup runs.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        // Pushes this layout's false setting onto every gathered entry,
                        // CloneableColumn included.
                        column.DisableDefaultSort = false;
                    }
                    // A null ColumnSource leaves the result at 4 or 19 entries.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            // The first GroupMarker wins, and later ones are not examined.
                            if (column is GroupMarker)
                            {
                                // Added after everything else, so when present it is always the
                                // last entry.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items gets a new array, and the previous entries are no longer in it.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Same build on an ExtensionSort base. Its sibling list includes CompactColumnLayout and
        /// leaves out ExtendedColumnLayout, for fourteen entries.
        /// </summary>
        public class ExtendedColumnLayout<ItemType> : FileListView10.ExtensionSort<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by CreateInstance; only the base's parameterless
            /// constructor runs.
            /// </summary>
            public ExtendedColumnLayout()
            {
            }

            /// <summary>
            /// Forwards the three flags to the base unchanged.
            /// </summary>
            public ExtendedColumnLayout(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// Forwards the four flags unchanged; the sibling lists call it with (true, true, true,
            /// false).
            /// </summary>
            public ExtendedColumnLayout(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// Creates a fresh instance through the parameterless constructor, so nothing of this
            /// instance's flags or Items is copied into it.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileListView.ExtendedColumnLayout<ItemType>();
            }

            /// <summary>
            /// BuildColumns override with the shared steps; the result holds 4, 19 or 20 entries.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns = new List<AppendResult>
                {
                    new FileListView.FileIdOrdering<ItemType>(false, false, false, false),
                    new FileListView.CompactGridColumns<ItemType>(true, false, false, false),
                    new FileListView.WideGridColumns<ItemType>(true, false, false, false),
                    new FileListView.TallGridColumns<ItemType>(true, true, false, false)
                };
                // Siblings are added only when IsInitialized is true; no entry in this list is of
                // this layout's own type.
                if (FileSystemSyncView.IsInitialized)
                {
                    // Fourteen entries, placed at indexes 4 to 17 in the order written.
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView.MinimalGridColumns<ItemType>(false, false, false, true),
                        new FileListView.BasicGridColumns<ItemType>(false, false, false, true),
                        new FileListView.CompactColumnLayout<ItemType>(true, false, false, true),
                        new FileListView.ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new FileListView.GroupedColumnLayout<ItemType>(true, true, false, true),
                        new FileListView.ListColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.DetailColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.SimpleColumnLayout<ItemType>(false, false, false, false),
                        new FileListView.CompactLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.ArchiveTableSchema<ItemType>(true, true, false, false),
                        new FileListView.AuditTableSchema<ItemType>(true, true, false, false),
                        new FileListView.SummaryTableSchema<ItemType>(true, true, false, false),
                        new FileListView.LegacyTableSchema<ItemType>(true, true, false, true)
                    });
                }
                // CloneableColumn follows the siblings at index 18.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new FileListView.CloneableColumn<ItemType>(false, false, false));
                }
                // DisableDefaultSort true skips both the reset and the marker lookup.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        // Only false is ever written here.
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // Walks ColumnSource.Columns in order and stops at the first GroupMarker.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                // The marker is appended after the reset loop, so that loop does
                                // not change its DisableDefaultSort.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Stores the built set in Items as a new array.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Builds in InitializeSteps on a SortChain base. FullColumnLayout appears in no sibling
        /// list of this file, so its own list names all eight layouts that do appear there, fifteen
        /// sibling entries in total.
        /// </summary>
        public class FullColumnLayout<ItemType> : FileListView10.SortChain<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by CreateInstance.
            /// </summary>
            public FullColumnLayout()
            {
            }

            /// <summary>
            /// Forwards the three flags to the base unchanged.
            /// </summary>
            public FullColumnLayout(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// Forwards the four flags to the base unchanged.
            /// </summary>
            public FullColumnLayout(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// Fresh instance through the parameterless constructor; this instance's state is not
            /// copied.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileListView.FullColumnLayout<ItemType>();
            }

            /// <summary>
            /// The steps match the other layouts, but with fifteen siblings the sizes are 4, 20 or
            /// 21. Example: IsInitialized true, DisableDefaultSort false and a GroupMarker in
            /// ColumnSource give 4 + 15 + 1 + 1 = 21.
            /// </summary>
            protected override void InitializeSteps()
            {
                // The four fixed entries sit at indexes 0 to 3, as in every layout here.
                List<AppendResult> columns = new List<AppendResult>
                {
                    new FileListView.FileIdOrdering<ItemType>(false, false, false, false),
                    new FileListView.CompactGridColumns<ItemType>(true, false, false, false),
                    new FileListView.WideGridColumns<ItemType>(true, false, false, false),
                    new FileListView.TallGridColumns<ItemType>(true, true, false, false)
                };
                // Siblings are added only when FileSystemSyncView is initialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    // Fifteen entries at indexes 4 to 18, since this list leaves no layout out.
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView.MinimalGridColumns<ItemType>(false, false, false, true),
                        new FileListView.BasicGridColumns<ItemType>(false, false, false, true),
                        new FileListView.CompactColumnLayout<ItemType>(true, false, false, true),
                        new FileListView.ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new FileListView.ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new FileListView.GroupedColumnLayout<ItemType>(true, true, false, true),
                        new FileListView.ListColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.DetailColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.SimpleColumnLayout<ItemType>(false, false, false, false),
                        new FileListView.CompactLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.ArchiveTableSchema<ItemType>(true, true, false, false),
                        new FileListView.AuditTableSchema<ItemType>(true, true, false, false),
                        new FileListView.SummaryTableSchema<ItemType>(true, true, false, false),
                        new FileListView.LegacyTableSchema<ItemType>(true, true, false, true)
                    });
                }
                // CloneableColumn lands at index 19 here, one later than in the fourteen-sibling
                // layouts.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new FileListView.CloneableColumn<ItemType>(false, false, false));
                }
                // DisableDefaultSort true skips both the reset and the marker lookup.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        // With IsInitialized true this resets 20 entries to false.
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // Only the first GroupMarker in ColumnSource.Columns is taken.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                // Becomes the 21st entry when all conditions hold.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced by a new array built from the list.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Builds in InitializeSteps on an ArchiveFilter2 base and exposes Clone rather than
        /// CreateInstance. Its sibling list leaves out ReadOnlyColumnLayout.
        /// </summary>
        public class ReadOnlyColumnLayout<ItemType> : FileListView10.ArchiveFilter2<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by Clone.
            /// </summary>
            public ReadOnlyColumnLayout()
            {
            }

            /// <summary>
            /// Forwards the three flags to the base unchanged.
            /// </summary>
            public ReadOnlyColumnLayout(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// Forwards the four flags unchanged; the sibling lists call it with (true, false,
            /// false, false).
            /// </summary>
            public ReadOnlyColumnLayout(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// Returns a new ReadOnlyColumnLayout from the parameterless constructor. No flags or
            /// Items of this instance are copied into it.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView.ReadOnlyColumnLayout<ItemType>();
            }

            /// <summary>
            /// The shared build steps, giving 4, 19 or 20 entries.
            /// </summary>
            protected override void InitializeSteps()
            {
                // The fixed head at indexes 0 to 3.
                List<AppendResult> columns = new List<AppendResult>
                {
                    new FileListView.FileIdOrdering<ItemType>(false, false, false, false),
                    new FileListView.CompactGridColumns<ItemType>(true, false, false, false),
                    new FileListView.WideGridColumns<ItemType>(true, false, false, false),
                    new FileListView.TallGridColumns<ItemType>(true, true, false, false)
                };
                // Siblings only when initialized; fourteen of them, without ReadOnlyColumnLayout.
                if (FileSystemSyncView.IsInitialized)
                {
                    // With ReadOnlyColumnLayout absent, GroupedColumnLayout follows
                    // ExtendedColumnLayout directly, at index 8.
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView.MinimalGridColumns<ItemType>(false, false, false, true),
                        new FileListView.BasicGridColumns<ItemType>(false, false, false, true),
                        new FileListView.CompactColumnLayout<ItemType>(true, false, false, true),
                        new FileListView.ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new FileListView.GroupedColumnLayout<ItemType>(true, true, false, true),
                        new FileListView.ListColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.DetailColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.SimpleColumnLayout<ItemType>(false, false, false, false),
                        new FileListView.CompactLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.ArchiveTableSchema<ItemType>(true, true, false, false),
                        new FileListView.AuditTableSchema<ItemType>(true, true, false, false),
                        new FileListView.SummaryTableSchema<ItemType>(true, true, false, false),
                        new FileListView.LegacyTableSchema<ItemType>(true, true, false, true)
                    });
                }
                // CloneableColumn at index 18 when both checks pass.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new FileListView.CloneableColumn<ItemType>(false, false, false));
                }
                // DisableDefaultSort true leaves the child flags untouched and skips the marker
                // lookup.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        // Copies false to each of the 4 or 19 gathered entries.
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // A null ColumnSource was already excluded, so this scan runs only when
                        // one is present.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                // Appended last, as the twentieth entry when IsInitialized is
                                // true.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items takes a new array; the list itself is not kept.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Builds in InitializeSteps on a CreateTimeSort base and exposes Clone. Its sibling list
        /// leaves out GroupedColumnLayout.
        /// </summary>
        public class GroupedColumnLayout<ItemType> : FileListView10.CreateTimeSort<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by Clone.
            /// </summary>
            public GroupedColumnLayout()
            {
            }

            /// <summary>
            /// Forwards the three flags to the base unchanged.
            /// </summary>
            public GroupedColumnLayout(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// Forwards the four flags unchanged; the sibling lists call it with (true, true,
            /// false, true).
            /// </summary>
            public GroupedColumnLayout(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// A fresh instance through the parameterless constructor; this instance's state is not
            /// carried over.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView.GroupedColumnLayout<ItemType>();
            }

            /// <summary>
            /// The shared steps, giving 4, 19 or 20 entries.
            /// </summary>
            protected override void InitializeSteps()
            {
                List<AppendResult> columns = new List<AppendResult>
                {
                    new FileListView.FileIdOrdering<ItemType>(false, false, false, false),
                    new FileListView.CompactGridColumns<ItemType>(true, false, false, false),
                    new FileListView.WideGridColumns<ItemType>(true, false, false, false),
                    new FileListView.TallGridColumns<ItemType>(true, true, false, false)
                };
                // Siblings only when FileSystemSyncView is initialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    // With GroupedColumnLayout absent, ListColumnLayout follows
                    // ReadOnlyColumnLayout directly, at index 9.
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView.MinimalGridColumns<ItemType>(false, false, false, true),
                        new FileListView.BasicGridColumns<ItemType>(false, false, false, true),
                        new FileListView.CompactColumnLayout<ItemType>(true, false, false, true),
                        new FileListView.ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new FileListView.ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new FileListView.ListColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.DetailColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.SimpleColumnLayout<ItemType>(false, false, false, false),
                        new FileListView.CompactLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.ArchiveTableSchema<ItemType>(true, true, false, false),
                        new FileListView.AuditTableSchema<ItemType>(true, true, false, false),
                        new FileListView.SummaryTableSchema<ItemType>(true, true, false, false),
                        new FileListView.LegacyTableSchema<ItemType>(true, true, false, true)
                    });
                }
                // CloneableColumn at index 18.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new FileListView.CloneableColumn<ItemType>(false, false, false));
                }
                // Both later steps are skipped when DisableDefaultSort is true.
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
                            // Only the first GroupMarker is appended; the break below ends the
                            // scan.
                            if (column is GroupMarker)
                            {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced by a new array.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Builds in InitializeChain on an IsDirectorySort base. Like FullColumnLayout, it appears
        /// in no sibling list, so its own list has all fifteen siblings and it yields 4, 20 or 21
        /// entries.
        /// </summary>
        public class TreeColumnLayout<ItemType> : FileListView10.IsDirectorySort<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by Clone.
            /// </summary>
            public TreeColumnLayout()
            {
            }

            /// <summary>
            /// Forwards the three flags to the base unchanged.
            /// </summary>
            public TreeColumnLayout(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// Forwards the four flags to the base unchanged.
            /// </summary>
            public TreeColumnLayout(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// New TreeColumnLayout from the parameterless constructor, with nothing of this
            /// instance copied.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView.TreeColumnLayout<ItemType>();
            }

            /// <summary>
            /// The shared steps, run from the InitializeChain hook.
            /// </summary>
            protected override void InitializeChain()
            {
                List<AppendResult> columns = new List<AppendResult>
                {
                    new FileListView.FileIdOrdering<ItemType>(false, false, false, false),
                    new FileListView.CompactGridColumns<ItemType>(true, false, false, false),
                    new FileListView.WideGridColumns<ItemType>(true, false, false, false),
                    new FileListView.TallGridColumns<ItemType>(true, true, false, false)
                };
                if (FileSystemSyncView.IsInitialized)
                {
                    // Fifteen siblings at indexes 4 to 18, with no layout left out.
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView.MinimalGridColumns<ItemType>(false, false, false, true),
                        new FileListView.BasicGridColumns<ItemType>(false, false, false, true),
                        new FileListView.CompactColumnLayout<ItemType>(true, false, false, true),
                        new FileListView.ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new FileListView.ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new FileListView.GroupedColumnLayout<ItemType>(true, true, false, true),
                        new FileListView.ListColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.DetailColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.SimpleColumnLayout<ItemType>(false, false, false, false),
                        new FileListView.CompactLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.ArchiveTableSchema<ItemType>(true, true, false, false),
                        new FileListView.AuditTableSchema<ItemType>(true, true, false, false),
                        new FileListView.SummaryTableSchema<ItemType>(true, true, false, false),
                        new FileListView.LegacyTableSchema<ItemType>(true, true, false, true)
                    });
                }
                // CloneableColumn at index 19, as in FullColumnLayout.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new FileListView.CloneableColumn<ItemType>(false, false, false));
                }
                // DisableDefaultSort true skips the reset and the marker lookup.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        // With IsInitialized true, 20 entries receive false.
                        column.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                // The appended marker becomes entry 21 when all conditions hold.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items takes the new array.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Builds in InitializeChain on a FileExistsFilter base. Its sibling list leaves out
        /// ListColumnLayout.
        /// </summary>
        public class ListColumnLayout<ItemType> : FileListView10.FileExistsFilter<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by Clone.
            /// </summary>
            public ListColumnLayout()
            {
            }

            /// <summary>
            /// Forwards the three flags to the base unchanged.
            /// </summary>
            public ListColumnLayout(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// Forwards the four flags unchanged; the sibling lists call it with (false, false,
            /// true, false).
            /// </summary>
            public ListColumnLayout(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// Fresh instance via the parameterless constructor; flags and Items are not copied.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView.ListColumnLayout<ItemType>();
            }

            /// <summary>
            /// The shared steps, giving 4, 19 or 20 entries.
            /// </summary>
            protected override void InitializeChain()
            {
                List<AppendResult> columns = new List<AppendResult>
                {
                    new FileListView.FileIdOrdering<ItemType>(false, false, false, false),
                    new FileListView.CompactGridColumns<ItemType>(true, false, false, false),
                    new FileListView.WideGridColumns<ItemType>(true, false, false, false),
                    new FileListView.TallGridColumns<ItemType>(true, true, false, false)
                };
                if (FileSystemSyncView.IsInitialized)
                {
                    // With ListColumnLayout absent, DetailColumnLayout follows GroupedColumnLayout
                    // directly, at index 10.
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView.MinimalGridColumns<ItemType>(false, false, false, true),
                        new FileListView.BasicGridColumns<ItemType>(false, false, false, true),
                        new FileListView.CompactColumnLayout<ItemType>(true, false, false, true),
                        new FileListView.ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new FileListView.ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new FileListView.GroupedColumnLayout<ItemType>(true, true, false, true),
                        new FileListView.DetailColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.SimpleColumnLayout<ItemType>(false, false, false, false),
                        new FileListView.CompactLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.ArchiveTableSchema<ItemType>(true, true, false, false),
                        new FileListView.AuditTableSchema<ItemType>(true, true, false, false),
                        new FileListView.SummaryTableSchema<ItemType>(true, true, false, false),
                        new FileListView.LegacyTableSchema<ItemType>(true, true, false, true)
                    });
                }
                // CloneableColumn at index 18.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new FileListView.CloneableColumn<ItemType>(false, false, false));
                }
                // DisableDefaultSort true skips both later steps.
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
                                // The first GroupMarker found is appended last.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced by a new array.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Builds in InitializeChain on a CreatedSort base. Its sibling list leaves out
        /// DetailColumnLayout.
        /// </summary>
        public class DetailColumnLayout<ItemType> : FileListView10.CreatedSort<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by Clone.
            /// </summary>
            public DetailColumnLayout()
            {
            }

            /// <summary>
            /// Forwards the three flags to the base unchanged.
            /// </summary>
            public DetailColumnLayout(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// Forwards the four flags unchanged; the sibling lists call it with (false, false,
            /// true, false), as for ListColumnLayout.
            /// </summary>
            public DetailColumnLayout(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// Fresh instance via the parameterless constructor; this instance's state is not
            /// copied.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView.DetailColumnLayout<ItemType>();
            }

            /// <summary>
            /// The shared steps, giving 4, 19 or 20 entries.
            /// </summary>
            protected override void InitializeChain()
            {
                List<AppendResult> columns = new List<AppendResult>
                {
                    new FileListView.FileIdOrdering<ItemType>(false, false, false, false),
                    new FileListView.CompactGridColumns<ItemType>(true, false, false, false),
                    new FileListView.WideGridColumns<ItemType>(true, false, false, false),
                    new FileListView.TallGridColumns<ItemType>(true, true, false, false)
                };
                if (FileSystemSyncView.IsInitialized)
                {
                    // With DetailColumnLayout absent, SimpleColumnLayout follows ListColumnLayout
                    // directly, at index 11.
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView.MinimalGridColumns<ItemType>(false, false, false, true),
                        new FileListView.BasicGridColumns<ItemType>(false, false, false, true),
                        new FileListView.CompactColumnLayout<ItemType>(true, false, false, true),
                        new FileListView.ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new FileListView.ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new FileListView.GroupedColumnLayout<ItemType>(true, true, false, true),
                        new FileListView.ListColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.SimpleColumnLayout<ItemType>(false, false, false, false),
                        new FileListView.CompactLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.ArchiveTableSchema<ItemType>(true, true, false, false),
                        new FileListView.AuditTableSchema<ItemType>(true, true, false, false),
                        new FileListView.SummaryTableSchema<ItemType>(true, true, false, false),
                        new FileListView.LegacyTableSchema<ItemType>(true, true, false, true)
                    });
                }
                // CloneableColumn at index 18.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new FileListView.CloneableColumn<ItemType>(false, false, false));
                }
                // DisableDefaultSort true skips both later steps.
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
                                // The first GroupMarker found is appended last.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items takes the new array.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Builds in BuildFilters on an AccessedSort base. Its sibling list leaves out
        /// SimpleColumnLayout.
        /// </summary>
        public class SimpleColumnLayout<ItemType> : FileListView10.AccessedSort<ItemType>
        {
            /// <summary>
            /// Parameterless constructor used by Clone.
            /// </summary>
            public SimpleColumnLayout()
            {
            }

            /// <summary>
            /// Forwards the three flags to the base unchanged.
            /// </summary>
            public SimpleColumnLayout(bool visible, bool sortable, bool editable) : base(visible, sortable, editable)
            {
            }

            /// <summary>
            /// Forwards the four flags unchanged; the sibling lists call it with all four false.
            /// </summary>
            public SimpleColumnLayout(bool visible, bool sortable, bool filterable, bool editable) : base(visible, sortable, filterable, editable)
            {
            }

            /// <summary>
            /// Fresh instance via the parameterless constructor; nothing of this instance is
            /// copied.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView.SimpleColumnLayout<ItemType>();
            }

            /// <summary>
            /// The same steps as the other layouts, run from the BuildFilters hook, giving 4, 19 or
            /// 20 entries.
            /// </summary>
            protected override void BuildFilters()
            {
                List<AppendResult> columns = new List<AppendResult>
                {
                    new FileListView.FileIdOrdering<ItemType>(false, false, false, false),
                    new FileListView.CompactGridColumns<ItemType>(true, false, false, false),
                    new FileListView.WideGridColumns<ItemType>(true, false, false, false),
                    new FileListView.TallGridColumns<ItemType>(true, true, false, false)
                };
                if (FileSystemSyncView.IsInitialized)
                {
                    // With SimpleColumnLayout absent, CompactLayoutProvider follows
                    // DetailColumnLayout directly, at index 12.
                    columns.AddRange(new AppendResult[]
                    {
                        new FileListView.MinimalGridColumns<ItemType>(false, false, false, true),
                        new FileListView.BasicGridColumns<ItemType>(false, false, false, true),
                        new FileListView.CompactColumnLayout<ItemType>(true, false, false, true),
                        new FileListView.ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new FileListView.ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new FileListView.GroupedColumnLayout<ItemType>(true, true, false, true),
                        new FileListView.ListColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.DetailColumnLayout<ItemType>(false, false, true, false),
                        new FileListView.CompactLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new FileListView.ArchiveTableSchema<ItemType>(true, true, false, false),
                        new FileListView.AuditTableSchema<ItemType>(true, true, false, false),
                        new FileListView.SummaryTableSchema<ItemType>(true, true, false, false),
                        new FileListView.LegacyTableSchema<ItemType>(true, true, false, true)
                    });
                }
                // CloneableColumn at index 18.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new FileListView.CloneableColumn<ItemType>(false, false, false));
                }
                // DisableDefaultSort true skips both later steps.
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
                                // The first GroupMarker found is appended last.
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced by a new array.
                Items = columns.ToArray();
            }
        }

        public partial class DefaultLayoutProvider<ItemType> : FileListView10.ArchiveFilter<ItemType>
        {
            /// <summary>
            /// Empty-bodied parameterless constructor; it implicitly runs the ArchiveFilter base's
            /// parameterless constructor.
            /// </summary>
            public DefaultLayoutProvider()
            {
            }
        }
    }
}
