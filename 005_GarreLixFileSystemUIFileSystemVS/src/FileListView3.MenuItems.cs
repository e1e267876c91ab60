/*
 * Nested item types of FileListView3 that each build a fixed, ordered list of sibling AppendResult
 * entries and store it in their Items property. Each build method seeds the list, appends further
 * groups only while FileSystemSyncView.IsInitialized is true, and ends with SettableColumn. Then,
 * when the builder's own DisableDefaultSort is false, it clears that flag on every collected entry
 * and appends the first GroupMarker found in ColumnSource.Columns. Every list built here leaves
 * out the builder's own type, so FolderMenuItem lists DriveMenuItem but never FolderMenuItem. The
 * copy methods return a fresh instance from the parameterless constructor, and the other
 * constructors pass their flags unchanged to the base types.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView3 : DependencyObject, IPagedDocument
    {
        public partial class FolderMenuItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FavoriteShellEntry<ItemType>
        {
            /// <summary>
            /// Fills Items in three flag-guarded steps. With FileSystemSyncView.IsInitialized true,
            /// the list holds 1 + 7 + 15 + 1 = 24 entries, or 25 if a GroupMarker is found. With it
            /// false, only FileIdColumn remains, giving 1 or 2 entries.
            /// </summary>
            protected override void BuildChildren()
            {
                // FileIdColumn is placed at index 0 before any check, so Items always has at least
                // one entry after this method runs. All four of its flags are false, unlike most
                // of the later entries.
                var items = new
                    List<AppendResult>(new AppendResult[] { new FileListView3.FileIdColumn<ItemType>(false, false, false, false) });
                // These seven set and sibling menu entries take indexes 1 to 7. FolderMenuItem is
                // left out of its own list, while the other three menu siblings are included.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[]
                        {
                            new FileListView3.FileSetColumn<ItemType>(true, false, false, true),
                            new FileListView3.FolderSetColumn<ItemType>(true, false, false, true),
                            new FileListView3.ArchiveSetColumn<ItemType>(true, false, false, false),
                            new FileListView3.ShareSetColumn<ItemType>(true, false, false, false),
                            new FileListView3.DriveMenuItem<ItemType>(true, false, false, true),
                            new FileListView3.NetworkMenuItem<ItemType>(true, false, false, true),
                            new FileListView3.RecycleMenuItem<ItemType>(true, false, false, true)
                        });
                // This fifteen-entry group is appended after the sibling group, so the order of
                // these AddRange calls fixes every later index. With the flag true, ToolbarItem
                // lands at index 8 and MinimalColumnLayout at 22.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[]
                        {
                            new FileListView3.ToolbarItem<ItemType>(false, false, false, true),
                            new FileListView3.SearchMenuItem<ItemType>(false, false, false, true),
                            new FileListView3.ViewMenuItem<ItemType>(true, false, false, true),
                            new FileListView3.SortMenuItem<ItemType>(true, true, true, false),
                            new FileListView3.ExtendedLayoutBuilder<ItemType>(true, false, false, false),
                            new FileListView3.CompactLayoutBuilder<ItemType>(true, true, false, true),
                            new FileListView3.MixedLayoutBuilder<ItemType>(false, false, true, false),
                            new FileListView3.SplitLayoutBuilder<ItemType>(false, false, true, false),
                            new FileListView3.MinimalLayoutBuilder<ItemType>(false, false, false, false),
                            new FileListView3.CustomLayoutBuilder<ItemType>(true, true, true, false),
                            new FileListView3.ReducedShellPanel<ItemType>(true, true, true, false),
                            new FileListView3.WideColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
                        });
                // SettableColumn uses the three-flag constructor and becomes the last fixed entry,
                // at index 23 when all three guarded steps ran.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[] { new FileListView3.SettableColumn<ItemType>(false, false, false) });
                // This reads the builder's own DisableDefaultSort. When it is true, the entries
                // keep whatever value their constructors gave them and no GroupMarker is appended.
                if (!DisableDefaultSort)
                {
                    // The reset runs before the marker is appended. The marker object taken from
                    // ColumnSource.Columns therefore keeps its own DisableDefaultSort value, and
                    // moving the Add above this loop would change that column's flag too.
                    foreach (var item in items)
                        item.DisableDefaultSort = false;
                    // A null ColumnSource skips the marker. Otherwise only the first GroupMarker
                    // is taken because of the break, and if there is none nothing is added, so the
                    // count stays at 24 or 1.
                    if (ColumnSource != null)
                        foreach (var item in ColumnSource.Columns)
                            if (item is GroupMarker) { items.Add(item); break; }
                }
                // Items is replaced by an array copy of the local list, so each build call gives a
                // complete new array rather than adding to the previous one.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Rule-set variant of the menu item whose BuildRules builds the same list shape as
        /// FolderMenuItem. The difference is that it names FolderMenuItem in place of itself.
        /// </summary>
        public class DriveMenuItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultRuleSet<ItemType>
        {
            /// <summary>
            /// The parameterless constructor is the one Clone uses, so a clone gets the base type's
            /// default flags.
            /// </summary>
            public DriveMenuItem() : base()
            {
            }
            /// <summary>
            /// Three-flag overload that hands optionA, optionB and optionD to the base constructor
            /// in the same order. No optionC is passed.
            /// </summary>
            public DriveMenuItem(System.Boolean optionA, System.Boolean optionB,
                System.Boolean optionD) : base(optionA, optionB, optionD)
            {
            }
            /// <summary>
            /// Four-flag overload used by the sibling lists in this file, for example (true, false,
            /// false, true). The flags go to the base type unchanged.
            /// </summary>
            public DriveMenuItem(System.Boolean optionA, System.Boolean optionB, System.Boolean optionC, System.Boolean optionD)
                : base(optionA, optionB, optionC, optionD)
            {
            }
            /// <summary>
            /// Returns a new instance built with no arguments. The flags this instance was created
            /// with and its built Items are not copied into the result.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView3.DriveMenuItem<ItemType>();
            }
            /// <summary>
            /// Builds the same guarded three-step list as FolderMenuItem: 24 entries with the flag
            /// true, 1 without it, plus an optional GroupMarker.
            /// </summary>
            protected override void BuildRules()
            {
                // FileIdColumn is the only entry added regardless of
                // FileSystemSyncView.IsInitialized.
                var items = new
                    List<AppendResult>(new AppendResult[] { new FileListView3.FileIdColumn<ItemType>(false, false, false, false) });
                // Seven sibling entries at indexes 1 to 7. FolderMenuItem appears here at index 5
                // and DriveMenuItem is omitted.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[]
                        {
                            new FileListView3.FileSetColumn<ItemType>(true, false, false, true),
                            new FileListView3.FolderSetColumn<ItemType>(true, false, false, true),
                            new FileListView3.ArchiveSetColumn<ItemType>(true, false, false, false),
                            new FileListView3.ShareSetColumn<ItemType>(true, false, false, false),
                            new FileListView3.FolderMenuItem<ItemType>(true, false, false, true),
                            new FileListView3.NetworkMenuItem<ItemType>(true, false, false, true),
                            new FileListView3.RecycleMenuItem<ItemType>(true, false, false, true)
                        });
                // Fifteen toolbar, menu and layout entries. They are appended only after the
                // sibling group, so with the flag true they occupy indexes 8 to 22.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[]
                        {
                            new FileListView3.ToolbarItem<ItemType>(false, false, false, true),
                            new FileListView3.SearchMenuItem<ItemType>(false, false, false, true),
                            new FileListView3.ViewMenuItem<ItemType>(true, false, false, true),
                            new FileListView3.SortMenuItem<ItemType>(true, true, true, false),
                            new FileListView3.ExtendedLayoutBuilder<ItemType>(true, false, false, false),
                            new FileListView3.CompactLayoutBuilder<ItemType>(true, true, false, true),
                            new FileListView3.MixedLayoutBuilder<ItemType>(false, false, true, false),
                            new FileListView3.SplitLayoutBuilder<ItemType>(false, false, true, false),
                            new FileListView3.MinimalLayoutBuilder<ItemType>(false, false, false, false),
                            new FileListView3.CustomLayoutBuilder<ItemType>(true, true, true, false),
                            new FileListView3.ReducedShellPanel<ItemType>(true, true, true, false),
                            new FileListView3.WideColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
                        });
                // The final fixed entry, SettableColumn, sits at index 23 when initialized.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[] { new FileListView3.SettableColumn<ItemType>(false, false, false) });
                // Only when this rule set's DisableDefaultSort is false are the entries reset and
                // a marker considered.
                if (!DisableDefaultSort)
                {
                    foreach (var item in items)
                        item.DisableDefaultSort = false;
                    // The marker search stops at the first GroupMarker in ColumnSource.Columns. A
                    // null ColumnSource, or one with no marker, adds nothing.
                    if (ColumnSource != null)
                        foreach (var item in ColumnSource.Columns)
                            if (item is GroupMarker) { items.Add(item); break; }
                }
                // The finished list is stored as a new array in Items.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// In-list rule variant that builds the same list, omitting NetworkMenuItem and naming the
        /// other three menu siblings.
        /// </summary>
        public class NetworkMenuItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.InListRule<ItemType>
        {
            /// <summary>
            /// The parameterless constructor used by Clone.
            /// </summary>
            public NetworkMenuItem() : base()
            {
            }
            /// <summary>
            /// Forwards optionA, optionB and optionD to the base three-flag constructor.
            /// </summary>
            public NetworkMenuItem(System.Boolean optionA, System.Boolean optionB,
                System.Boolean optionD) : base(optionA, optionB, optionD)
            {
            }
            /// <summary>
            /// Forwards all four flags to the base constructor. Sibling lists here create this type
            /// with (true, false, false, true).
            /// </summary>
            public NetworkMenuItem(System.Boolean optionA, System.Boolean optionB, System.Boolean optionC, System.Boolean optionD)
                : base(optionA, optionB, optionC, optionD)
            {
            }
            /// <summary>
            /// The copy starts from default constructor state, so it does not repeat this
            /// instance's flags or Items.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView3.NetworkMenuItem<ItemType>();
            }
            /// <summary>
            /// Collects the entry list into Items using the same three guarded steps and the same
            /// optional GroupMarker tail as the other rule sets.
            /// </summary>
            protected override void BuildRules()
            {
                // Index 0 is always FileIdColumn, so even when FileSystemSyncView is not
                // initialized Items holds one entry.
                var items = new
                    List<AppendResult>(new AppendResult[] { new FileListView3.FileIdColumn<ItemType>(false, false, false, false) });
                // Sibling group at indexes 1 to 7, with FolderMenuItem, DriveMenuItem and
                // RecycleMenuItem in that order and no NetworkMenuItem.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[]
                        {
                            new FileListView3.FileSetColumn<ItemType>(true, false, false, true),
                            new FileListView3.FolderSetColumn<ItemType>(true, false, false, true),
                            new FileListView3.ArchiveSetColumn<ItemType>(true, false, false, false),
                            new FileListView3.ShareSetColumn<ItemType>(true, false, false, false),
                            new FileListView3.FolderMenuItem<ItemType>(true, false, false, true),
                            new FileListView3.DriveMenuItem<ItemType>(true, false, false, true),
                            new FileListView3.RecycleMenuItem<ItemType>(true, false, false, true)
                        });
                // The same fifteen-entry group as the other rule sets. It depends on the flag
                // independently of the previous step.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[]
                        {
                            new FileListView3.ToolbarItem<ItemType>(false, false, false, true),
                            new FileListView3.SearchMenuItem<ItemType>(false, false, false, true),
                            new FileListView3.ViewMenuItem<ItemType>(true, false, false, true),
                            new FileListView3.SortMenuItem<ItemType>(true, true, true, false),
                            new FileListView3.ExtendedLayoutBuilder<ItemType>(true, false, false, false),
                            new FileListView3.CompactLayoutBuilder<ItemType>(true, true, false, true),
                            new FileListView3.MixedLayoutBuilder<ItemType>(false, false, true, false),
                            new FileListView3.SplitLayoutBuilder<ItemType>(false, false, true, false),
                            new FileListView3.MinimalLayoutBuilder<ItemType>(false, false, false, false),
                            new FileListView3.CustomLayoutBuilder<ItemType>(true, true, true, false),
                            new FileListView3.ReducedShellPanel<ItemType>(true, true, true, false),
                            new FileListView3.WideColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
                        });
                // Appends SettableColumn as the twenty-fourth entry when the flag is true.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[] { new FileListView3.SettableColumn<ItemType>(false, false, false) });
                // When DisableDefaultSort is true, the build ends with the entries exactly as
                // constructed.
                if (!DisableDefaultSort)
                {
                    foreach (var item in items)
                        item.DisableDefaultSort = false;
                    // Only one GroupMarker can be appended, because the loop breaks at the first
                    // match. It is added after the reset loop, so its flag is left as it was.
                    if (ColumnSource != null)
                        foreach (var item in ColumnSource.Columns)
                            if (item is GroupMarker) { items.Add(item); break; }
                }
                // Items receives a new array of 1, 2, 24 or 25 entries, depending on the flag and
                // the marker.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Like-rule variant that builds the shared list without RecycleMenuItem.
        /// </summary>
        public class RecycleMenuItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.LikeRule<ItemType>
        {
            public RecycleMenuItem() : base()
            {
            }
            public RecycleMenuItem(System.Boolean optionA, System.Boolean optionB,
                System.Boolean optionD) : base(optionA, optionB, optionD)
            {
            }
            public RecycleMenuItem(System.Boolean optionA, System.Boolean optionB, System.Boolean optionC, System.Boolean optionD)
                : base(optionA, optionB, optionC, optionD)
            {
            }
            /// <summary>
            /// The returned copy is constructed with no arguments, so its flags come from the base
            /// defaults.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView3.RecycleMenuItem<ItemType>();
            }
            /// <summary>
            /// Same build sequence as the other rule sets, differing only in the sibling group.
            /// </summary>
            protected override void BuildRules()
            {
                // FileIdColumn seeds the list before any check, keeping Items non-empty.
                var items = new
                    List<AppendResult>(new AppendResult[] { new FileListView3.FileIdColumn<ItemType>(false, false, false, false) });
                // Sibling group ending with NetworkMenuItem at index 7. RecycleMenuItem itself is
                // not listed.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[]
                        {
                            new FileListView3.FileSetColumn<ItemType>(true, false, false, true),
                            new FileListView3.FolderSetColumn<ItemType>(true, false, false, true),
                            new FileListView3.ArchiveSetColumn<ItemType>(true, false, false, false),
                            new FileListView3.ShareSetColumn<ItemType>(true, false, false, false),
                            new FileListView3.FolderMenuItem<ItemType>(true, false, false, true),
                            new FileListView3.DriveMenuItem<ItemType>(true, false, false, true),
                            new FileListView3.NetworkMenuItem<ItemType>(true, false, false, true)
                        });
                // Fifteen further entries that follow at indexes 8 to 22 when initialized.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[]
                        {
                            new FileListView3.ToolbarItem<ItemType>(false, false, false, true),
                            new FileListView3.SearchMenuItem<ItemType>(false, false, false, true),
                            new FileListView3.ViewMenuItem<ItemType>(true, false, false, true),
                            new FileListView3.SortMenuItem<ItemType>(true, true, true, false),
                            new FileListView3.ExtendedLayoutBuilder<ItemType>(true, false, false, false),
                            new FileListView3.CompactLayoutBuilder<ItemType>(true, true, false, true),
                            new FileListView3.MixedLayoutBuilder<ItemType>(false, false, true, false),
                            new FileListView3.SplitLayoutBuilder<ItemType>(false, false, true, false),
                            new FileListView3.MinimalLayoutBuilder<ItemType>(false, false, false, false),
                            new FileListView3.CustomLayoutBuilder<ItemType>(true, true, true, false),
                            new FileListView3.ReducedShellPanel<ItemType>(true, true, true, false),
                            new FileListView3.WideColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
                        });
                // SettableColumn closes the fixed part of the list.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[] { new FileListView3.SettableColumn<ItemType>(false, false, false) });
                // A false DisableDefaultSort clears that flag on all 24 entries, or on the single
                // FileIdColumn when the guarded steps were skipped.
                if (!DisableDefaultSort)
                {
                    foreach (var item in items)
                        item.DisableDefaultSort = false;
                    // With a non-null ColumnSource, the first GroupMarker found is appended last,
                    // for example making a 24-entry list 25 long.
                    if (ColumnSource != null)
                        foreach (var item in ColumnSource.Columns)
                            if (item is GroupMarker) { items.Add(item); break; }
                }
                // The list is turned into a new array and assigned to Items.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Date-sort variant whose BuildItems puts the nine column, set and menu entries before any
        /// check, unlike the four rule-set types above.
        /// </summary>
        public class ToolbarItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.DateSort<ItemType>
        {
            public ToolbarItem() : base()
            {
            }
            public ToolbarItem(System.Boolean optionA, System.Boolean optionB,
                System.Boolean optionD) : base(optionA, optionB, optionD)
            {
            }
            public ToolbarItem(System.Boolean optionA, System.Boolean optionB, System.Boolean optionC, System.Boolean optionD)
                : base(optionA, optionB, optionC, optionD)
            {
            }
            /// <summary>
            /// Its copy method is CreateEmpty rather than Clone. It still returns a parameterless
            /// instance without this instance's flags or Items.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                return new FileListView3.ToolbarItem<ItemType>();
            }
            /// <summary>
            /// With FileSystemSyncView initialized this yields 9 + 14 + 1 = 24 entries. Without it,
            /// 9 entries. Either count can be one higher because of a GroupMarker.
            /// </summary>
            protected override void BuildItems()
            {
                // These nine entries are added regardless of the flag, so Items never drops below
                // 9 entries here, in contrast to the single FileIdColumn in the rule-set builders.
                var items = new List<AppendResult>(
                    new AppendResult[]
                    {
                        new FileListView3.FileIdColumn<ItemType>(false, false, false, false),
                        new FileListView3.FileSetColumn<ItemType>(true, false, false, true),
                        new FileListView3.FolderSetColumn<ItemType>(true, false, false, true),
                        new FileListView3.ArchiveSetColumn<ItemType>(true, false, false, false),
                        new FileListView3.ShareSetColumn<ItemType>(true, false, false, false),
                        new FileListView3.FolderMenuItem<ItemType>(true, false, false, true),
                        new FileListView3.DriveMenuItem<ItemType>(true, false, false, true),
                        new FileListView3.NetworkMenuItem<ItemType>(true, false, false, true),
                        new FileListView3.RecycleMenuItem<ItemType>(true, false, false, true)
                    });
                // Fourteen guarded entries, because ToolbarItem leaves itself out. SearchMenuItem
                // therefore starts this group at index 9.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[]
                        {
                            new FileListView3.SearchMenuItem<ItemType>(false, false, false, true),
                            new FileListView3.ViewMenuItem<ItemType>(true, false, false, true),
                            new FileListView3.SortMenuItem<ItemType>(true, true, true, false),
                            new FileListView3.ExtendedLayoutBuilder<ItemType>(true, false, false, false),
                            new FileListView3.CompactLayoutBuilder<ItemType>(true, true, false, true),
                            new FileListView3.MixedLayoutBuilder<ItemType>(false, false, true, false),
                            new FileListView3.SplitLayoutBuilder<ItemType>(false, false, true, false),
                            new FileListView3.MinimalLayoutBuilder<ItemType>(false, false, false, false),
                            new FileListView3.CustomLayoutBuilder<ItemType>(true, true, true, false),
                            new FileListView3.ReducedShellPanel<ItemType>(true, true, true, false),
                            new FileListView3.WideColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
                        });
                // SettableColumn lands at index 23 when both guarded steps ran.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[] { new FileListView3.SettableColumn<ItemType>(false, false, false) });
                // Checks this builder's own DisableDefaultSort before resetting the entries'
                // flags.
                if (!DisableDefaultSort)
                {
                    foreach (var item in items)
                        item.DisableDefaultSort = false;
                    // Appends at most one GroupMarker, taken from ColumnSource.Columns after the
                    // reset loop, so the marker's own flag is untouched.
                    if (ColumnSource != null)
                        foreach (var item in ColumnSource.Columns)
                            if (item is GroupMarker) { items.Add(item); break; }
                }
                // Stores the result as a new array, replacing any previously built Items.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Hidden-filter variant that builds the nine-entry base plus the guarded groups, omitting
        /// SearchMenuItem.
        /// </summary>
        public class SearchMenuItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.HiddenFilter<ItemType>
        {
            public SearchMenuItem() : base()
            {
            }
            public SearchMenuItem(System.Boolean optionA, System.Boolean optionB,
                System.Boolean optionD) : base(optionA, optionB, optionD)
            {
            }
            public SearchMenuItem(System.Boolean optionA, System.Boolean optionB, System.Boolean optionC, System.Boolean optionD)
                : base(optionA, optionB, optionC, optionD)
            {
            }
            /// <summary>
            /// The copy is a parameterless instance, so the constructor flags are not carried over.
            /// </summary>
            public override AppendResult CreateCopy()
            {
                return new FileListView3.SearchMenuItem<ItemType>();
            }
            /// <summary>
            /// Yields 9 entries when FileSystemSyncView is not initialized and 24 when it is, plus
            /// an optional GroupMarker in either case.
            /// </summary>
            protected override void BuildItems()
            {
                // The unconditional nine entries: FileIdColumn, four set columns and four menu
                // siblings.
                var items = new List<AppendResult>(
                    new AppendResult[]
                    {
                        new FileListView3.FileIdColumn<ItemType>(false, false, false, false),
                        new FileListView3.FileSetColumn<ItemType>(true, false, false, true),
                        new FileListView3.FolderSetColumn<ItemType>(true, false, false, true),
                        new FileListView3.ArchiveSetColumn<ItemType>(true, false, false, false),
                        new FileListView3.ShareSetColumn<ItemType>(true, false, false, false),
                        new FileListView3.FolderMenuItem<ItemType>(true, false, false, true),
                        new FileListView3.DriveMenuItem<ItemType>(true, false, false, true),
                        new FileListView3.NetworkMenuItem<ItemType>(true, false, false, true),
                        new FileListView3.RecycleMenuItem<ItemType>(true, false, false, true)
                    });
                // Guarded group of fourteen, with ToolbarItem first and no SearchMenuItem.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[]
                        {
                            new FileListView3.ToolbarItem<ItemType>(false, false, false, true),
                            new FileListView3.ViewMenuItem<ItemType>(true, false, false, true),
                            new FileListView3.SortMenuItem<ItemType>(true, true, true, false),
                            new FileListView3.ExtendedLayoutBuilder<ItemType>(true, false, false, false),
                            new FileListView3.CompactLayoutBuilder<ItemType>(true, true, false, true),
                            new FileListView3.MixedLayoutBuilder<ItemType>(false, false, true, false),
                            new FileListView3.SplitLayoutBuilder<ItemType>(false, false, true, false),
                            new FileListView3.MinimalLayoutBuilder<ItemType>(false, false, false, false),
                            new FileListView3.CustomLayoutBuilder<ItemType>(true, true, true, false),
                            new FileListView3.ReducedShellPanel<ItemType>(true, true, true, false),
                            new FileListView3.WideColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
                        });
                // Final fixed entry, SettableColumn, added only with the flag true.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[] { new FileListView3.SettableColumn<ItemType>(false, false, false) });
                // When DisableDefaultSort is true, the method goes straight to storing Items.
                if (!DisableDefaultSort)
                {
                    foreach (var item in items)
                        item.DisableDefaultSort = false;
                    // A null ColumnSource is skipped. Otherwise the search stops at the first
                    // GroupMarker, so duplicates further on are ignored.
                    if (ColumnSource != null)
                        foreach (var item in ColumnSource.Columns)
                            if (item is GroupMarker) { items.Add(item); break; }
                }
                // Items becomes a new array of the collected entries.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Folder-filter variant of the same nine-plus-guarded list, omitting ViewMenuItem.
        /// </summary>
        public class ViewMenuItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FolderFilter<ItemType>
        {
            public ViewMenuItem() : base()
            {
            }
            public ViewMenuItem(System.Boolean optionA, System.Boolean optionB,
                System.Boolean optionD) : base(optionA, optionB, optionD)
            {
            }
            public ViewMenuItem(System.Boolean optionA, System.Boolean optionB, System.Boolean optionC, System.Boolean optionD)
                : base(optionA, optionB, optionC, optionD)
            {
            }
            /// <summary>
            /// Returns an instance made by the parameterless constructor, not one configured like
            /// this instance.
            /// </summary>
            public override AppendResult CreateCopy()
            {
                return new FileListView3.ViewMenuItem<ItemType>();
            }
            /// <summary>
            /// Produces 9 or 24 entries depending on FileSystemSyncView.IsInitialized, with room
            /// for one GroupMarker after them.
            /// </summary>
            protected override void BuildItems()
            {
                // Nine entries that do not depend on the flag, so even the uninitialized list
                // includes all four menu siblings.
                var items = new List<AppendResult>(
                    new AppendResult[]
                    {
                        new FileListView3.FileIdColumn<ItemType>(false, false, false, false),
                        new FileListView3.FileSetColumn<ItemType>(true, false, false, true),
                        new FileListView3.FolderSetColumn<ItemType>(true, false, false, true),
                        new FileListView3.ArchiveSetColumn<ItemType>(true, false, false, false),
                        new FileListView3.ShareSetColumn<ItemType>(true, false, false, false),
                        new FileListView3.FolderMenuItem<ItemType>(true, false, false, true),
                        new FileListView3.DriveMenuItem<ItemType>(true, false, false, true),
                        new FileListView3.NetworkMenuItem<ItemType>(true, false, false, true),
                        new FileListView3.RecycleMenuItem<ItemType>(true, false, false, true)
                    });
                // Fourteen guarded entries, going from SearchMenuItem straight to SortMenuItem
                // because ViewMenuItem leaves itself out.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[]
                        {
                            new FileListView3.ToolbarItem<ItemType>(false, false, false, true),
                            new FileListView3.SearchMenuItem<ItemType>(false, false, false, true),
                            new FileListView3.SortMenuItem<ItemType>(true, true, true, false),
                            new FileListView3.ExtendedLayoutBuilder<ItemType>(true, false, false, false),
                            new FileListView3.CompactLayoutBuilder<ItemType>(true, true, false, true),
                            new FileListView3.MixedLayoutBuilder<ItemType>(false, false, true, false),
                            new FileListView3.SplitLayoutBuilder<ItemType>(false, false, true, false),
                            new FileListView3.MinimalLayoutBuilder<ItemType>(false, false, false, false),
                            new FileListView3.CustomLayoutBuilder<ItemType>(true, true, true, false),
                            new FileListView3.ReducedShellPanel<ItemType>(true, true, true, false),
                            new FileListView3.WideColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
                        });
                // Adds SettableColumn as the last fixed entry.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[] { new FileListView3.SettableColumn<ItemType>(false, false, false) });
                // Resetting happens only when this builder's DisableDefaultSort is false.
                if (!DisableDefaultSort)
                {
                    foreach (var item in items)
                        item.DisableDefaultSort = false;
                    // The first GroupMarker in ColumnSource.Columns is appended after the reset,
                    // so it keeps its existing flag.
                    if (ColumnSource != null)
                        foreach (var item in ColumnSource.Columns)
                            if (item is GroupMarker) { items.Add(item); break; }
                }
                // The collected list is copied into a new Items array.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Extension-sort variant building the shared list without SortMenuItem.
        /// </summary>
        public class SortMenuItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ExtensionSort<ItemType>
        {
            public SortMenuItem() : base()
            {
            }
            public SortMenuItem(System.Boolean optionA, System.Boolean optionB,
                System.Boolean optionD) : base(optionA, optionB, optionD)
            {
            }
            public SortMenuItem(System.Boolean optionA, System.Boolean optionB, System.Boolean optionC, System.Boolean optionD)
                : base(optionA, optionB, optionC, optionD)
            {
            }
            /// <summary>
            /// The copy is created with no arguments, so flags such as (true, true, true, false)
            /// used for SortMenuItem elsewhere in this file are not reproduced.
            /// </summary>
            public override AppendResult CreateCopy()
            {
                return new FileListView3.SortMenuItem<ItemType>();
            }
            /// <summary>
            /// With the flag true: 9 + 14 + 1 = 24 entries. With it false: 9. A GroupMarker may add
            /// one more.
            /// </summary>
            protected override void BuildItems()
            {
                // The nine unconditional entries open the list, starting with FileIdColumn at
                // index 0.
                var items = new List<AppendResult>(
                    new AppendResult[]
                    {
                        new FileListView3.FileIdColumn<ItemType>(false, false, false, false),
                        new FileListView3.FileSetColumn<ItemType>(true, false, false, true),
                        new FileListView3.FolderSetColumn<ItemType>(true, false, false, true),
                        new FileListView3.ArchiveSetColumn<ItemType>(true, false, false, false),
                        new FileListView3.ShareSetColumn<ItemType>(true, false, false, false),
                        new FileListView3.FolderMenuItem<ItemType>(true, false, false, true),
                        new FileListView3.DriveMenuItem<ItemType>(true, false, false, true),
                        new FileListView3.NetworkMenuItem<ItemType>(true, false, false, true),
                        new FileListView3.RecycleMenuItem<ItemType>(true, false, false, true)
                    });
                // Fourteen guarded entries, where ViewMenuItem is followed directly by
                // ExtendedLayoutBuilder because SortMenuItem is omitted.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[]
                        {
                            new FileListView3.ToolbarItem<ItemType>(false, false, false, true),
                            new FileListView3.SearchMenuItem<ItemType>(false, false, false, true),
                            new FileListView3.ViewMenuItem<ItemType>(true, false, false, true),
                            new FileListView3.ExtendedLayoutBuilder<ItemType>(true, false, false, false),
                            new FileListView3.CompactLayoutBuilder<ItemType>(true, true, false, true),
                            new FileListView3.MixedLayoutBuilder<ItemType>(false, false, true, false),
                            new FileListView3.SplitLayoutBuilder<ItemType>(false, false, true, false),
                            new FileListView3.MinimalLayoutBuilder<ItemType>(false, false, false, false),
                            new FileListView3.CustomLayoutBuilder<ItemType>(true, true, true, false),
                            new FileListView3.ReducedShellPanel<ItemType>(true, true, true, false),
                            new FileListView3.WideColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
                            new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
                        });
                // SettableColumn is appended as the last fixed entry when initialized.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                        new AppendResult[] { new FileListView3.SettableColumn<ItemType>(false, false, false) });
                // The reset loop and marker lookup are skipped when DisableDefaultSort is true.
                if (!DisableDefaultSort)
                {
                    foreach (var item in items)
                        item.DisableDefaultSort = false;
                    // At most one GroupMarker is added, and none if ColumnSource is null or holds
                    // no marker.
                    if (ColumnSource != null)
                        foreach (var item in ColumnSource.Columns)
                            if (item is GroupMarker) { items.Add(item); break; }
                }
                // Items is assigned a new array built from the list.
                Items = items.ToArray();
            }
        }
        public partial class HelpMenuItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.SortChain<ItemType>
        {
            /// <summary>
            /// HelpMenuItem defines no build override in this file, only constructors and
            /// CreateCopy. The parameterless constructor here is the one CreateCopy uses.
            /// </summary>
            public HelpMenuItem() : base()
            {
            }
            /// <summary>
            /// Passes optionA, optionB and optionD to the base type in the same order.
            /// </summary>
            public HelpMenuItem(System.Boolean optionA, System.Boolean optionB,
                System.Boolean optionD) : base(optionA, optionB, optionD)
            {
            }
            /// <summary>
            /// Passes all four flags to the base type unchanged.
            /// </summary>
            public HelpMenuItem(System.Boolean optionA, System.Boolean optionB, System.Boolean optionC, System.Boolean optionD)
                : base(optionA, optionB, optionC, optionD)
            {
            }
            /// <summary>
            /// Returns a fresh parameterless HelpMenuItem, so the flags this instance was created
            /// with do not carry over.
            /// </summary>
            public override AppendResult CreateCopy()
            {
                return new FileListView3.HelpMenuItem<ItemType>();
            }
        }
    }
}
