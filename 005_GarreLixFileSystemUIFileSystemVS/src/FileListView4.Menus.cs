/*
 * Builds, for a family of nested generic list entries, the ordered set of sibling entries that
 * each one stores in Items. Every entry type forwards its four flags to a FileListView10 base
 * class, and its Clone returns a new instance made by the parameterless constructor. Each type
 * except GridLayoutSetA overrides one build method, and each of those methods runs the same
 * sequence. It starts from a FileIdOrder entry and appends a wider block of entries and a
 * CountColumn only while the static FileSystemSyncView.IsInitialized is true. Unless
 * DisableDefaultSort is set, it then clears that flag on each entry and appends the first
 * GroupMarker found in ColumnSource.Columns. CompactMenu, ExtendedMenu, AttributeColumn,
 * PermissionColumn, LinkColumn and ChecksumColumn leave themselves out of their own middle block,
 * while DefaultMenu, FullMenu, ExtraMenu and AdvancedMenu list all fifteen middle entries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView4 : DependencyObject, IPagedDocument
    {
        public partial class DefaultMenu<ItemType> : FileListView10.SortChain<ItemType>
        {
            /// <summary>
            /// Fills Items with the default menu's entry set. With IsInitialized true and
            /// DisableDefaultSort false, the result is FileIdOrder, fifteen middle entries,
            /// CountColumn and at most one GroupMarker, which makes 17 or 18 entries. With
            /// IsInitialized false it is FileIdOrder alone, plus the optional marker.
            /// </summary>
            protected override void InitializeSteps()
            {
                // Local working list. It is rebuilt from scratch on every call, so calling the
                // method again replaces Items instead of adding to it.
                List<AppendResult> items;
                // One variable serves both the flag-clearing pass and the GroupMarker search
                // below.
                AppendResult item;
                // FileIdOrder goes in first, with all four flags false, whatever the state of
                // FileSystemSyncView. Items therefore always holds at least one entry after this
                // method.
                items =
                new List<AppendResult>(new AppendResult[] { new FileListView4.FileIdOrder<ItemType>(false, false, false, false) });
                // The rest of the set depends on shared static state. If IsInitialized is false
                // when this runs, the middle block is skipped entirely and is not added later.
                if (FileSystemSyncView.IsInitialized)
                {
                    // List order becomes the order of Items. For the types shown here, the
                    // booleans map to isVisible, isSortable, isGrouped and isDefault. For example,
                    // CompactMenu(true, false, false, false) is visible only, and
                    // AttributeColumn(false, false, true, false) is grouped only.
                    items.AddRange(new AppendResult[] { new FileListView4.IconColumn<ItemType>(false, false, false, true), new FileListView4.FolderEntry<ItemType>(false, false, false, true), new FileListView4.DateColumn<ItemType>(true, false, false, true), new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false), new FileListView4.CompactMenu<ItemType>(true, false, false, false), new FileListView4.ExtendedMenu<ItemType>(true, true, false, true), new FileListView4.AttributeColumn<ItemType>(false, false, true, false), new FileListView4.PermissionColumn<ItemType>(false, false, true, false), new FileListView4.LinkColumn<ItemType>(false, false, false, false), new FileListView4.ChecksumColumn<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true) });
                }
                // Tested a second time so that CountColumn lands after the whole middle block and
                // directly before any group marker.
                if (FileSystemSyncView.IsInitialized)
                {
                    // Uses the three-argument form, so no grouping flag is passed for this entry.
                    items.AddRange(new AppendResult[] { new FileListView4.CountColumn<ItemType>(false, false, false) });
                }
                // If this menu has DisableDefaultSort set, both the clearing pass and the marker
                // search are skipped, and every entry keeps the flag its constructor left.
                if (!DisableDefaultSort)
                {
                    // Walks every entry added so far, including FileIdOrder and CountColumn, so
                    // each child follows default sorting whenever its parent does.
                    foreach (AppendResult entry in items)
                    {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // A null ColumnSource skips only the marker search. The entries built above
                    // still reach Items.
                    if (ColumnSource != null)
                    {
                        // Scans the columns in order and breaks at the first GroupMarker, so at
                        // most one marker is appended. For example, with Columns [X, g1, g2], only
                        // g1 is appended.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            item = column;
                            if (item is GroupMarker)
                            {
                                // The marker is appended after the clearing loop, so its own
                                // DisableDefaultSort value is not reset here. It is always the
                                // last entry when present.
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // ToArray copies the list into a new array, so Items shares no storage with the
                // local list.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Entry type based on ArchiveFilter2. Its own entry set excludes CompactMenu.
        /// </summary>
        public class CompactMenu<ItemType> : FileListView10.ArchiveFilter2<ItemType>
        {
            /// <summary>
            /// Parameterless form, also used by Clone. It sets no flags beyond what the base class
            /// does by default.
            /// </summary>
            public CompactMenu()
            {
            }
            /// <summary>
            /// Three-flag form. It passes visibility, sort and default through unchanged, with no
            /// grouping flag.
            /// </summary>
            public CompactMenu(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault)
            {
            }
            /// <summary>
            /// Four-flag form used by the builders here. For example, (true, false, false, false)
            /// gives a visible entry that is not sortable, grouped or default.
            /// </summary>
            public CompactMenu(bool isVisible, bool isSortable, bool isGrouped, bool isDefault) : base(isVisible, isSortable, isGrouped, isDefault)
            {
            }
            /// <summary>
            /// Creates a fresh CompactMenu through the parameterless constructor. Flags passed to
            /// the other constructors are not carried into the result.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView4.CompactMenu<ItemType>();
            }
            /// <summary>
            /// Same sequence as the default menu, but CompactMenu is absent from its own middle
            /// block. A full result is 1 + 14 + 1 = 16 entries, or 17 with a group marker.
            /// </summary>
            protected override void InitializeSteps()
            {
                List<AppendResult> items;
                AppendResult item;
                // FileIdOrder is always first, with no condition.
                items =
                new List<AppendResult>(new AppendResult[] { new FileListView4.FileIdOrder<ItemType>(false, false, false, false) });
                // Without IsInitialized, only FileIdOrder and perhaps a marker remain.
                if (FileSystemSyncView.IsInitialized)
                {
                    // ExtendedMenu follows SortOrderVariant4 directly because the CompactMenu slot
                    // is left out of this list.
                    items.AddRange(new AppendResult[] { new FileListView4.IconColumn<ItemType>(false, false, false, true), new FileListView4.FolderEntry<ItemType>(false, false, false, true), new FileListView4.DateColumn<ItemType>(true, false, false, true), new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false), new FileListView4.ExtendedMenu<ItemType>(true, true, false, true), new FileListView4.AttributeColumn<ItemType>(false, false, true, false), new FileListView4.PermissionColumn<ItemType>(false, false, true, false), new FileListView4.LinkColumn<ItemType>(false, false, false, false), new FileListView4.ChecksumColumn<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true) });
                }
                // Second IsInitialized test, which keeps CountColumn after the middle block.
                if (FileSystemSyncView.IsInitialized)
                {
                    items.AddRange(new AppendResult[] { new FileListView4.CountColumn<ItemType>(false, false, false) });
                }
                // A menu created with DisableDefaultSort set keeps its entries' flags untouched.
                if (!DisableDefaultSort)
                {
                    // Clears the flag on each of the up to 16 entries built above.
                    foreach (AppendResult entry in items)
                    {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // Marker search needs a ColumnSource; when it is null, the step is skipped
                    // silently.
                    if (ColumnSource != null)
                    {
                        // Only the first GroupMarker in ColumnSource.Columns is taken.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            item = column;
                            if (item is GroupMarker)
                            {
                                // Appended after the clearing pass, so its flag is left as it is.
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Replaces any previous Items array with a new copy.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Entry type based on CreateTimeSort. Its own entry set excludes ExtendedMenu.
        /// </summary>
        public class ExtendedMenu<ItemType> : FileListView10.CreateTimeSort<ItemType>
        {
            /// <summary>
            /// Parameterless form; Clone relies on it.
            /// </summary>
            public ExtendedMenu()
            {
            }
            /// <summary>
            /// Three-flag form with no grouping argument.
            /// </summary>
            public ExtendedMenu(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault)
            {
            }
            /// <summary>
            /// Four-flag form. Builders here use (true, true, false, true), which is visible,
            /// sortable and default but not grouped.
            /// </summary>
            public ExtendedMenu(bool isVisible, bool isSortable, bool isGrouped, bool isDefault) : base(isVisible, isSortable, isGrouped, isDefault)
            {
            }
            /// <summary>
            /// Returns a new ExtendedMenu built without arguments, so the clone starts from default
            /// flags.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView4.ExtendedMenu<ItemType>();
            }
            /// <summary>
            /// Builds a set that has CompactMenu but not ExtendedMenu in the middle block, giving
            /// 16 entries plus an optional marker when IsInitialized is true.
            /// </summary>
            protected override void InitializeSteps()
            {
                List<AppendResult> items;
                AppendResult item;
                // First entry, added unconditionally.
                items =
                new List<AppendResult>(new AppendResult[] { new FileListView4.FileIdOrder<ItemType>(false, false, false, false) });
                // Gate for the fourteen middle entries.
                if (FileSystemSyncView.IsInitialized)
                {
                    // CompactMenu follows SortOrderVariant4 directly, and AttributeColumn follows
                    // CompactMenu.
                    items.AddRange(new AppendResult[] { new FileListView4.IconColumn<ItemType>(false, false, false, true), new FileListView4.FolderEntry<ItemType>(false, false, false, true), new FileListView4.DateColumn<ItemType>(true, false, false, true), new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false), new FileListView4.CompactMenu<ItemType>(true, false, false, false), new FileListView4.AttributeColumn<ItemType>(false, false, true, false), new FileListView4.PermissionColumn<ItemType>(false, false, true, false), new FileListView4.LinkColumn<ItemType>(false, false, false, false), new FileListView4.ChecksumColumn<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true) });
                }
                // CountColumn is added only under the same condition as the middle block.
                if (FileSystemSyncView.IsInitialized)
                {
                    items.AddRange(new AppendResult[] { new FileListView4.CountColumn<ItemType>(false, false, false) });
                }
                // Clearing and marker steps run only while this entry's DisableDefaultSort is
                // false.
                if (!DisableDefaultSort)
                {
                    // Every entry in the local list gets DisableDefaultSort = false.
                    foreach (AppendResult entry in items)
                    {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // Skips the marker lookup when ColumnSource is null.
                    if (ColumnSource != null)
                    {
                        // Stops at the first GroupMarker, so later markers are ignored.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            item = column;
                            if (item is GroupMarker)
                            {
                                // The marker is always the final entry when present.
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items holds a new array on every call.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Entry type based on IsDirectorySort. It overrides InitializeChain rather than
        /// InitializeSteps.
        /// </summary>
        public class FullMenu<ItemType> : FileListView10.IsDirectorySort<ItemType>
        {
            /// <summary>
            /// Parameterless form used by Clone.
            /// </summary>
            public FullMenu()
            {
            }
            /// <summary>
            /// Three-flag form.
            /// </summary>
            public FullMenu(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault)
            {
            }
            /// <summary>
            /// Four-flag form passing visibility, sort, grouping and default to the base.
            /// </summary>
            public FullMenu(bool isVisible, bool isSortable, bool isGrouped, bool isDefault) : base(isVisible, isSortable, isGrouped, isDefault)
            {
            }
            /// <summary>
            /// Returns a new FullMenu with default flags.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView4.FullMenu<ItemType>();
            }
            /// <summary>
            /// Lists all fifteen middle entries, CompactMenu and ExtendedMenu included. A full
            /// result is 17 entries, or 18 with a marker.
            /// </summary>
            protected override void InitializeChain()
            {
                List<AppendResult> items;
                AppendResult item;
                // FileIdOrder first, with all flags false.
                items =
                new List<AppendResult>(new AppendResult[] { new FileListView4.FileIdOrder<ItemType>(false, false, false, false) });
                // Middle block only while FileSystemSyncView reports initialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    // Same order as the default menu's block.
                    items.AddRange(new AppendResult[] { new FileListView4.IconColumn<ItemType>(false, false, false, true), new FileListView4.FolderEntry<ItemType>(false, false, false, true), new FileListView4.DateColumn<ItemType>(true, false, false, true), new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false), new FileListView4.CompactMenu<ItemType>(true, false, false, false), new FileListView4.ExtendedMenu<ItemType>(true, true, false, true), new FileListView4.AttributeColumn<ItemType>(false, false, true, false), new FileListView4.PermissionColumn<ItemType>(false, false, true, false), new FileListView4.LinkColumn<ItemType>(false, false, false, false), new FileListView4.ChecksumColumn<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true) });
                }
                // CountColumn goes after the middle block.
                if (FileSystemSyncView.IsInitialized)
                {
                    items.AddRange(new AppendResult[] { new FileListView4.CountColumn<ItemType>(false, false, false) });
                }
                // When DisableDefaultSort is set on this entry, both of the following steps are
                // skipped.
                if (!DisableDefaultSort)
                {
                    // Clears the flag on each built entry.
                    foreach (AppendResult entry in items)
                    {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // No ColumnSource means no marker.
                    if (ColumnSource != null)
                    {
                        // First GroupMarker only.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            item = column;
                            if (item is GroupMarker)
                            {
                                // Added after the clearing loop, so its flag is not changed.
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Stores a copied array in Items.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Entry type based on FileExistsFilter. Its own entry set excludes AttributeColumn.
        /// </summary>
        public class AttributeColumn<ItemType> : FileListView10.FileExistsFilter<ItemType>
        {
            /// <summary>
            /// Parameterless form used by Clone.
            /// </summary>
            public AttributeColumn()
            {
            }
            /// <summary>
            /// Three-flag form.
            /// </summary>
            public AttributeColumn(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault)
            {
            }
            /// <summary>
            /// Four-flag form. Builders here use (false, false, true, false), which sets only the
            /// grouping flag.
            /// </summary>
            public AttributeColumn(bool isVisible, bool isSortable, bool isGrouped, bool isDefault) : base(isVisible, isSortable, isGrouped, isDefault)
            {
            }
            /// <summary>
            /// The clone is built without arguments, so it does not keep the grouping flag of the
            /// original.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView4.AttributeColumn<ItemType>();
            }
            /// <summary>
            /// Same sequence, but AttributeColumn is absent from its own middle block, so
            /// PermissionColumn follows ExtendedMenu directly.
            /// </summary>
            protected override void InitializeChain()
            {
                List<AppendResult> items;
                AppendResult item;
                // Unconditional first entry.
                items =
                new List<AppendResult>(new AppendResult[] { new FileListView4.FileIdOrder<ItemType>(false, false, false, false) });
                // Middle block depends on the shared static state.
                if (FileSystemSyncView.IsInitialized)
                {
                    // Fourteen entries; AttributeColumn is not among them.
                    items.AddRange(new AppendResult[] { new FileListView4.IconColumn<ItemType>(false, false, false, true), new FileListView4.FolderEntry<ItemType>(false, false, false, true), new FileListView4.DateColumn<ItemType>(true, false, false, true), new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false), new FileListView4.CompactMenu<ItemType>(true, false, false, false), new FileListView4.ExtendedMenu<ItemType>(true, true, false, true), new FileListView4.PermissionColumn<ItemType>(false, false, true, false), new FileListView4.LinkColumn<ItemType>(false, false, false, false), new FileListView4.ChecksumColumn<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true) });
                }
                // CountColumn under the same condition.
                if (FileSystemSyncView.IsInitialized)
                {
                    items.AddRange(new AppendResult[] { new FileListView4.CountColumn<ItemType>(false, false, false) });
                }
                // Guards both the flag reset and the marker step.
                if (!DisableDefaultSort)
                {
                    // Resets DisableDefaultSort on each listed entry.
                    foreach (AppendResult entry in items)
                    {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // A null ColumnSource skips the marker.
                    if (ColumnSource != null)
                    {
                        // Takes only the first matching marker.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            item = column;
                            if (item is GroupMarker)
                            {
                                // The marker stays last and is not reset.
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced with a new array.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Entry type based on CreatedSort. Its own entry set excludes PermissionColumn.
        /// </summary>
        public class PermissionColumn<ItemType> : FileListView10.CreatedSort<ItemType>
        {
            /// <summary>
            /// Parameterless form used by Clone.
            /// </summary>
            public PermissionColumn()
            {
            }
            /// <summary>
            /// Three-flag form.
            /// </summary>
            public PermissionColumn(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault)
            {
            }
            /// <summary>
            /// Four-flag form; builders here use (false, false, true, false).
            /// </summary>
            public PermissionColumn(bool isVisible, bool isSortable, bool isGrouped, bool isDefault) : base(isVisible, isSortable, isGrouped, isDefault)
            {
            }
            /// <summary>
            /// Returns a new PermissionColumn with default flags.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView4.PermissionColumn<ItemType>();
            }
            /// <summary>
            /// Same sequence. With PermissionColumn left out, LinkColumn follows AttributeColumn
            /// directly.
            /// </summary>
            protected override void InitializeChain()
            {
                List<AppendResult> items;
                AppendResult item;
                // FileIdOrder is always present.
                items =
                new List<AppendResult>(new AppendResult[] { new FileListView4.FileIdOrder<ItemType>(false, false, false, false) });
                // Fourteen middle entries, only when initialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    items.AddRange(new AppendResult[] { new FileListView4.IconColumn<ItemType>(false, false, false, true), new FileListView4.FolderEntry<ItemType>(false, false, false, true), new FileListView4.DateColumn<ItemType>(true, false, false, true), new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false), new FileListView4.CompactMenu<ItemType>(true, false, false, false), new FileListView4.ExtendedMenu<ItemType>(true, true, false, true), new FileListView4.AttributeColumn<ItemType>(false, false, true, false), new FileListView4.LinkColumn<ItemType>(false, false, false, false), new FileListView4.ChecksumColumn<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true) });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    // CountColumn is last before any marker.
                    items.AddRange(new AppendResult[] { new FileListView4.CountColumn<ItemType>(false, false, false) });
                }
                // Skipped entirely when this entry disables default sort.
                if (!DisableDefaultSort)
                {
                    // Each entry's flag is cleared.
                    foreach (AppendResult entry in items)
                    {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // Marker lookup needs a ColumnSource.
                    if (ColumnSource != null)
                    {
                        // First GroupMarker wins.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            item = column;
                            if (item is GroupMarker)
                            {
                                // Appended after the reset, so its flag is untouched.
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // New array stored in Items.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Entry type based on AccessedSort. It overrides BuildFilters, and its own set excludes
        /// LinkColumn.
        /// </summary>
        public class LinkColumn<ItemType> : FileListView10.AccessedSort<ItemType>
        {
            /// <summary>
            /// Parameterless form used by Clone.
            /// </summary>
            public LinkColumn()
            {
            }
            /// <summary>
            /// Three-flag form.
            /// </summary>
            public LinkColumn(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault)
            {
            }
            /// <summary>
            /// Four-flag form; builders here pass all four as false.
            /// </summary>
            public LinkColumn(bool isVisible, bool isSortable, bool isGrouped, bool isDefault) : base(isVisible, isSortable, isGrouped, isDefault)
            {
            }
            /// <summary>
            /// Returns a new LinkColumn built without arguments.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView4.LinkColumn<ItemType>();
            }
            /// <summary>
            /// Same sequence. With LinkColumn left out, ChecksumColumn follows PermissionColumn
            /// directly.
            /// </summary>
            protected override void BuildFilters()
            {
                List<AppendResult> items;
                AppendResult item;
                // First entry, always added.
                items =
                new List<AppendResult>(new AppendResult[] { new FileListView4.FileIdOrder<ItemType>(false, false, false, false) });
                // Middle block gated on IsInitialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    items.AddRange(new AppendResult[] { new FileListView4.IconColumn<ItemType>(false, false, false, true), new FileListView4.FolderEntry<ItemType>(false, false, false, true), new FileListView4.DateColumn<ItemType>(true, false, false, true), new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false), new FileListView4.CompactMenu<ItemType>(true, false, false, false), new FileListView4.ExtendedMenu<ItemType>(true, true, false, true), new FileListView4.AttributeColumn<ItemType>(false, false, true, false), new FileListView4.PermissionColumn<ItemType>(false, false, true, false), new FileListView4.ChecksumColumn<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true) });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    // CountColumn after the middle block.
                    items.AddRange(new AppendResult[] { new FileListView4.CountColumn<ItemType>(false, false, false) });
                }
                // Both remaining steps depend on DisableDefaultSort being false.
                if (!DisableDefaultSort)
                {
                    // Clears the flag on each entry.
                    foreach (AppendResult entry in items)
                    {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // Null ColumnSource skips the marker.
                    if (ColumnSource != null)
                    {
                        // First GroupMarker only.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            item = column;
                            if (item is GroupMarker)
                            {
                                // The marker ends the list when found.
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items becomes a new array.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Entry type based on ArchiveFilter. Its BuildFilters lists all fifteen middle entries.
        /// </summary>
        public class ExtraMenu<ItemType> : FileListView10.ArchiveFilter<ItemType>
        {
            /// <summary>
            /// Parameterless form used by Clone.
            /// </summary>
            public ExtraMenu()
            {
            }
            /// <summary>
            /// Three-flag form.
            /// </summary>
            public ExtraMenu(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault)
            {
            }
            /// <summary>
            /// Four-flag form.
            /// </summary>
            public ExtraMenu(bool isVisible, bool isSortable, bool isGrouped, bool isDefault) : base(isVisible, isSortable, isGrouped, isDefault)
            {
            }
            /// <summary>
            /// Clone starts from default flags.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView4.ExtraMenu<ItemType>();
            }
            /// <summary>
            /// Builds 17 entries when initialized, plus an optional marker, or just FileIdOrder
            /// otherwise.
            /// </summary>
            protected override void BuildFilters()
            {
                List<AppendResult> items;
                AppendResult item;
                // FileIdOrder first.
                items =
                new List<AppendResult>(new AppendResult[] { new FileListView4.FileIdOrder<ItemType>(false, false, false, false) });
                // Fifteen middle entries when initialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    items.AddRange(new AppendResult[] { new FileListView4.IconColumn<ItemType>(false, false, false, true), new FileListView4.FolderEntry<ItemType>(false, false, false, true), new FileListView4.DateColumn<ItemType>(true, false, false, true), new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false), new FileListView4.CompactMenu<ItemType>(true, false, false, false), new FileListView4.ExtendedMenu<ItemType>(true, true, false, true), new FileListView4.AttributeColumn<ItemType>(false, false, true, false), new FileListView4.PermissionColumn<ItemType>(false, false, true, false), new FileListView4.LinkColumn<ItemType>(false, false, false, false), new FileListView4.ChecksumColumn<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true) });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    // CountColumn next.
                    items.AddRange(new AppendResult[] { new FileListView4.CountColumn<ItemType>(false, false, false) });
                }
                // Flag reset and marker only when this entry does not disable default sort.
                if (!DisableDefaultSort)
                {
                    // Each entry is reset.
                    foreach (AppendResult entry in items)
                    {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // Marker needs a ColumnSource.
                    if (ColumnSource != null)
                    {
                        // Stops at the first marker.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            item = column;
                            if (item is GroupMarker)
                            {
                                // The marker is added last.
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Stored as a new array.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Entry type based on AttributeSort. Its own entry set excludes ChecksumColumn.
        /// </summary>
        public class ChecksumColumn<ItemType> : FileListView10.AttributeSort<ItemType>
        {
            /// <summary>
            /// Parameterless form used by Clone.
            /// </summary>
            public ChecksumColumn()
            {
            }
            /// <summary>
            /// Three-flag form.
            /// </summary>
            public ChecksumColumn(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault)
            {
            }
            /// <summary>
            /// Four-flag form; builders here use (true, true, true, false).
            /// </summary>
            public ChecksumColumn(bool isVisible, bool isSortable, bool isGrouped, bool isDefault) : base(isVisible, isSortable, isGrouped, isDefault)
            {
            }
            /// <summary>
            /// Returns a new ChecksumColumn with default flags.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView4.ChecksumColumn<ItemType>();
            }
            /// <summary>
            /// Same sequence. With ChecksumColumn left out, GridLayoutSetA follows LinkColumn
            /// directly.
            /// </summary>
            protected override void BuildFilters()
            {
                List<AppendResult> items;
                AppendResult item;
                // FileIdOrder first.
                items =
                new List<AppendResult>(new AppendResult[] { new FileListView4.FileIdOrder<ItemType>(false, false, false, false) });
                if (FileSystemSyncView.IsInitialized)
                {
                    // Fourteen middle entries.
                    items.AddRange(new AppendResult[] { new FileListView4.IconColumn<ItemType>(false, false, false, true), new FileListView4.FolderEntry<ItemType>(false, false, false, true), new FileListView4.DateColumn<ItemType>(true, false, false, true), new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false), new FileListView4.CompactMenu<ItemType>(true, false, false, false), new FileListView4.ExtendedMenu<ItemType>(true, true, false, true), new FileListView4.AttributeColumn<ItemType>(false, false, true, false), new FileListView4.PermissionColumn<ItemType>(false, false, true, false), new FileListView4.LinkColumn<ItemType>(false, false, false, false), new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true) });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    // CountColumn after them.
                    items.AddRange(new AppendResult[] { new FileListView4.CountColumn<ItemType>(false, false, false) });
                }
                // Skipped when this entry disables default sort.
                if (!DisableDefaultSort)
                {
                    // Resets each entry's flag.
                    foreach (AppendResult entry in items)
                    {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // Null ColumnSource means no marker.
                    if (ColumnSource != null)
                    {
                        // First marker only.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            item = column;
                            if (item is GroupMarker)
                            {
                                // The marker is appended last and is not reset.
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // New array in Items.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Entry type based on DefaultColumnSet. It overrides BuildColumns and lists all fifteen
        /// middle entries.
        /// </summary>
        public class AdvancedMenu<ItemType> : FileListView10.DefaultColumnSet<ItemType>
        {
            /// <summary>
            /// Parameterless form used by Clone.
            /// </summary>
            public AdvancedMenu()
            {
            }
            /// <summary>
            /// Three-flag form.
            /// </summary>
            public AdvancedMenu(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault)
            {
            }
            /// <summary>
            /// Four-flag form.
            /// </summary>
            public AdvancedMenu(bool isVisible, bool isSortable, bool isGrouped, bool isDefault) : base(isVisible, isSortable, isGrouped, isDefault)
            {
            }
            /// <summary>
            /// Clone is built without arguments.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView4.AdvancedMenu<ItemType>();
            }
            /// <summary>
            /// A full result is 17 entries, or 18 with a marker.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> items;
                AppendResult item;
                // FileIdOrder always first.
                items =
                new List<AppendResult>(new AppendResult[] { new FileListView4.FileIdOrder<ItemType>(false, false, false, false) });
                // Middle block when initialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    items.AddRange(new AppendResult[] { new FileListView4.IconColumn<ItemType>(false, false, false, true), new FileListView4.FolderEntry<ItemType>(false, false, false, true), new FileListView4.DateColumn<ItemType>(true, false, false, true), new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false), new FileListView4.CompactMenu<ItemType>(true, false, false, false), new FileListView4.ExtendedMenu<ItemType>(true, true, false, true), new FileListView4.AttributeColumn<ItemType>(false, false, true, false), new FileListView4.PermissionColumn<ItemType>(false, false, true, false), new FileListView4.LinkColumn<ItemType>(false, false, false, false), new FileListView4.ChecksumColumn<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false), new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false), new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true) });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    // CountColumn follows.
                    items.AddRange(new AppendResult[] { new FileListView4.CountColumn<ItemType>(false, false, false) });
                }
                // Both remaining steps depend on DisableDefaultSort being false.
                if (!DisableDefaultSort)
                {
                    // Resets each entry.
                    foreach (AppendResult entry in items)
                    {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }
                    // Marker step needs a ColumnSource.
                    if (ColumnSource != null)
                    {
                        // First GroupMarker only.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            item = column;
                            if (item is GroupMarker)
                            {
                                // The marker is last when present.
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items replaced with a new array.
                Items = items.ToArray();
            }
        }
        public partial class GridLayoutSetA<ItemType> : FileListView10.EncryptedSort<ItemType>
        {
            /// <summary>
            /// Parameterless form used by Clone. GridLayoutSetA adds no build override, only
            /// constructors and Clone.
            /// </summary>
            public GridLayoutSetA()
            {
            }
            /// <summary>
            /// Three-flag form.
            /// </summary>
            public GridLayoutSetA(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault)
            {
            }
            /// <summary>
            /// Four-flag form; builders here use (true, true, true, false).
            /// </summary>
            public GridLayoutSetA(bool isVisible, bool isSortable, bool isGrouped, bool isDefault) : base(isVisible, isSortable, isGrouped, isDefault)
            {
            }
            /// <summary>
            /// Returns a new GridLayoutSetA with default flags, not copying the original's flags.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView4.GridLayoutSetA<ItemType>();
            }
        }
    }
}
