/*
 * Builds the entry lists for a family of generic layouts nested in ShellDatabaseView. Each layout
 * derives from a different FileListView10 base and fills Items in an overridden BuildColumns or
 * BuildItems method. Every build method follows the same path. It starts with nine fixed entries.
 * When FileSystemSyncView.IsInitialized is true it appends fifteen more (fourteen in
 * ExtendedLayout), then a DebugMenuItem. Unless the layout's DisableDefaultSort is set, it clears
 * DisableDefaultSort on each collected entry and appends the first GroupMarker found in
 * ColumnSource.Columns. Clone or CreateInstance return a new instance made with the parameterless
 * constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Windows;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ShellDatabaseView : DependencyObject, IPagedDocument
    {
        public partial class PrimaryLayout<ItemType> : FileListView10.DefaultColumnSet<ItemType>
        {
            /// <summary>
            /// Produces Items from the entries collected below. With IsInitialized true,
            /// DisableDefaultSort false and a GroupMarker in ColumnSource.Columns, the result holds
            /// 9 + 15 + 1 + 1 = 26 entries. With IsInitialized false and DisableDefaultSort true it
            /// holds just the first nine.
            /// </summary>
            protected override void BuildColumns()
            {
                // Working list that grows in stages. It is converted to an array only once, at the
                // end, so the order of the AddRange and Add calls is the order seen in Items.
                List<AppendResult> items;
                // Reused as a temporary for each entry touched in the sort-reset loop and the
                // GroupMarker scan.
                AppendResult entry;
                // These nine entries are always present, whatever the initialization state or sort
                // setting, and BasicItem is always at index 0.
                items = new List<AppendResult>(new AppendResult[]
                {
                    new BasicItem<ItemType>(false, false, false, false),
                    new ExtendedColumnSet<ItemType>(true, false, false, true),
                    new CompactColumnSet<ItemType>(true, false, false, true),
                    new ArchiveColumnSet<ItemType>(true, false, false, true),
                    new HelpMenuItem<ItemType>(true, true, false, true),
                    new ArchivedItem<ItemType>(true, false, false, false),
                    new AboutMenuItem<ItemType>(true, false, false, false),
                    new FullItemSet<ItemType>(true, false, false, false),
                    new ReducedItemSet<ItemType>(true, false, false, false)
                });
                // The fifteen entries below exist only once FileSystemSyncView reports it is
                // initialized. Otherwise the layout stays at the nine base entries plus an
                // optional GroupMarker.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                    new AppendResult[]
                    {
                        new ProfileItemSet<ItemType>(false, false, false, true),
                        new ArchiveItemSet<ItemType>(false, false, false, true),
                        new RestoreMenuItem<ItemType>(true, false, false, true),
                        new ReportMenuItem<ItemType>(true, true, true, false),
                        new FolderTreeView<ItemType>(true, false, false, false),
                        new EncryptedItem<ItemType>(true, true, false, true),
                        new ImportMenuItem<ItemType>(false, false, true, false),
                        new ExplorerLayout<ItemType>(false, false, true, false),
                        new LockMenuItem<ItemType>(false, false, false, false),
                        new RemoteItem<ItemType>(true, true, true, false),
                        new ExtendedLayout<ItemType>(true, true, true, false),
                        new ReportColumnSet<ItemType>(true, true, false, false),
                        new AuditColumnSet<ItemType>(true, true, false, false),
                        new CommentMenuItem<ItemType>(true, true, false, false),
                        new HistoryMenuItem<ItemType>(true, true, false, true)
                    });
                // Reads the same flag a second time, so DebugMenuItem lands after the fifteen
                // gated entries rather than among them. It uses the three-flag constructor, unlike
                // the four-flag entries above.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                    new AppendResult[]
                    {
                        new DebugMenuItem<ItemType>(false, false, false)
                    });
                // When this layout's own DisableDefaultSort is true, the whole block is skipped.
                // Entries then keep the setting their constructors gave them, and no GroupMarker
                // is appended.
                if (!DisableDefaultSort)
                {
                    // Walks only what has been collected so far. The GroupMarker added further
                    // down is appended after this loop ends, so the loop does not reset it.
                    foreach (var item in items)
                    {
                        entry = item;
                        // Every entry is created by a constructor in this method, so this writes
                        // through to the objects held in the list.
                        entry.DisableDefaultSort = false;
                    }
                    // A null ColumnSource simply skips the GroupMarker lookup, leaving the
                    // collected entries as they are.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            entry = column;
                            // The type test picks out GroupMarker among the source columns.
                            // Non-marker columns from ColumnSource are never copied into this
                            // layout.
                            if (entry is GroupMarker)
                            {
                                items.Add(entry);
                                // Stops at the first match, so at most one GroupMarker is added
                                // even if ColumnSource.Columns contains several. If it contains
                                // none, nothing is appended.
                                break;
                            }
                        }
                    }
                }
                // Publishes the final entry sequence as an array snapshot of the working list.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Layout based on FileListView10.EncryptedSort whose column list is the one variant that
        /// leaves out an entry of its own type.
        /// </summary>
        public class ExtendedLayout<ItemType> : FileListView10.EncryptedSort<ItemType>
        {
            /// <summary>
            /// Parameterless form, the one Clone relies on.
            /// </summary>
            public ExtendedLayout() : base() { }
            /// <summary>
            /// Forwards three flags to the matching base overload, with no third flag passed.
            /// </summary>
            public ExtendedLayout(bool firstFlag, bool secondFlag, bool fourthFlag) : base(firstFlag, secondFlag, fourthFlag) { }
            public ExtendedLayout(bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag) : base(firstFlag, secondFlag, thirdFlag, fourthFlag) { }
            /// <summary>
            /// The copy is built with the parameterless constructor, so none of the flags given to
            /// this instance reach the copy.
            /// </summary>
            public override AppendResult Clone() { return new ShellDatabaseView.ExtendedLayout<ItemType>(); }
            /// <summary>
            /// Same steps as PrimaryLayout.BuildColumns, except the gated block adds fourteen
            /// entries. With IsInitialized true, sorting enabled and a GroupMarker present, the
            /// result holds 9 + 14 + 1 + 1 = 25 entries.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> items;
                AppendResult entry;
                items = new List<AppendResult>(new AppendResult[]
                {
                    new BasicItem<ItemType>(false, false, false, false),
                    new ExtendedColumnSet<ItemType>(true, false, false, true),
                    new CompactColumnSet<ItemType>(true, false, false, true),
                    new ArchiveColumnSet<ItemType>(true, false, false, true),
                    new HelpMenuItem<ItemType>(true, true, false, true),
                    new ArchivedItem<ItemType>(true, false, false, false),
                    new AboutMenuItem<ItemType>(true, false, false, false),
                    new FullItemSet<ItemType>(true, false, false, false),
                    new ReducedItemSet<ItemType>(true, false, false, false)
                });
                // Identical to the other layouts' gated block except that there is no
                // ExtendedLayout entry between RemoteItem and ReportColumnSet.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                    new AppendResult[]
                    {
                        new ProfileItemSet<ItemType>(false, false, false, true),
                        new ArchiveItemSet<ItemType>(false, false, false, true),
                        new RestoreMenuItem<ItemType>(true, false, false, true),
                        new ReportMenuItem<ItemType>(true, true, true, false),
                        new FolderTreeView<ItemType>(true, false, false, false),
                        new EncryptedItem<ItemType>(true, true, false, true),
                        new ImportMenuItem<ItemType>(false, false, true, false),
                        new ExplorerLayout<ItemType>(false, false, true, false),
                        new LockMenuItem<ItemType>(false, false, false, false),
                        new RemoteItem<ItemType>(true, true, true, false),
                        new ReportColumnSet<ItemType>(true, true, false, false),
                        new AuditColumnSet<ItemType>(true, true, false, false),
                        new CommentMenuItem<ItemType>(true, true, false, false),
                        new HistoryMenuItem<ItemType>(true, true, false, true)
                    });
                // DebugMenuItem follows HistoryMenuItem here, matching the order used in the other
                // layouts.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                    new AppendResult[]
                    {
                        new DebugMenuItem<ItemType>(false, false, false)
                    });
                // Skipped entirely when DisableDefaultSort is set on this layout, which also
                // suppresses the GroupMarker append.
                if (!DisableDefaultSort)
                {
                    // Resets the sort flag only on the entries gathered so far; a GroupMarker
                    // appended afterwards is left as ColumnSource supplied it.
                    foreach (var item in items)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // Scans the source columns in order and takes only the first GroupMarker.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            entry = column;
                            if (entry is GroupMarker)
                            {
                                items.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Items receives the list as an array, so later edits to the local list are not
                // visible through it.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Layout based on FileListView10.HiddenSort. Its column list matches PrimaryLayout's entry
        /// for entry.
        /// </summary>
        public class CompactLayout<ItemType> : FileListView10.HiddenSort<ItemType>
        {
            public CompactLayout() : base() { }
            public CompactLayout(bool firstFlag, bool secondFlag, bool fourthFlag) : base(firstFlag, secondFlag, fourthFlag) { }
            public CompactLayout(bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag) : base(firstFlag, secondFlag, thirdFlag, fourthFlag) { }
            /// <summary>
            /// Returns a new CompactLayout made with the parameterless constructor, so the flags
            /// passed to this instance are not copied.
            /// </summary>
            public override AppendResult Clone() { return new ShellDatabaseView.CompactLayout<ItemType>(); }
            /// <summary>
            /// Builds Items in the order: nine base entries, fifteen gated entries, DebugMenuItem,
            /// then one optional GroupMarker. That is 26 entries in the fullest case and 9 in the
            /// emptiest.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> items;
                AppendResult entry;
                items = new List<AppendResult>(new AppendResult[]
                {
                    new BasicItem<ItemType>(false, false, false, false),
                    new ExtendedColumnSet<ItemType>(true, false, false, true),
                    new CompactColumnSet<ItemType>(true, false, false, true),
                    new ArchiveColumnSet<ItemType>(true, false, false, true),
                    new HelpMenuItem<ItemType>(true, true, false, true),
                    new ArchivedItem<ItemType>(true, false, false, false),
                    new AboutMenuItem<ItemType>(true, false, false, false),
                    new FullItemSet<ItemType>(true, false, false, false),
                    new ReducedItemSet<ItemType>(true, false, false, false)
                });
                // Included only when FileSystemSyncView.IsInitialized is true. This block contains
                // an ExtendedLayout entry, unlike ExtendedLayout's own list.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                    new AppendResult[]
                    {
                        new ProfileItemSet<ItemType>(false, false, false, true),
                        new ArchiveItemSet<ItemType>(false, false, false, true),
                        new RestoreMenuItem<ItemType>(true, false, false, true),
                        new ReportMenuItem<ItemType>(true, true, true, false),
                        new FolderTreeView<ItemType>(true, false, false, false),
                        new EncryptedItem<ItemType>(true, true, false, true),
                        new ImportMenuItem<ItemType>(false, false, true, false),
                        new ExplorerLayout<ItemType>(false, false, true, false),
                        new LockMenuItem<ItemType>(false, false, false, false),
                        new RemoteItem<ItemType>(true, true, true, false),
                        new ExtendedLayout<ItemType>(true, true, true, false),
                        new ReportColumnSet<ItemType>(true, true, false, false),
                        new AuditColumnSet<ItemType>(true, true, false, false),
                        new CommentMenuItem<ItemType>(true, true, false, false),
                        new HistoryMenuItem<ItemType>(true, true, false, true)
                    });
                // Second, separate check of the same flag, which places DebugMenuItem after the
                // block above.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                    new AppendResult[]
                    {
                        new DebugMenuItem<ItemType>(false, false, false)
                    });
                // With DisableDefaultSort true on this layout, entries keep their constructor
                // settings and no GroupMarker is appended.
                if (!DisableDefaultSort)
                {
                    foreach (var item in items)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // A null ColumnSource never reaches this loop because of the check just
                        // above.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            entry = column;
                            if (entry is GroupMarker)
                            {
                                items.Add(entry);
                                // Exits after the first GroupMarker, so any later markers in the
                                // source are ignored.
                                break;
                            }
                        }
                    }
                }
                // Replaces Items with the finished sequence.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Layout based on FileListView10.NormalSort, with the same entry list as PrimaryLayout and
        /// CompactLayout.
        /// </summary>
        public class WideLayout<ItemType> : FileListView10.NormalSort<ItemType>
        {
            public WideLayout() : base() { }
            public WideLayout(bool firstFlag, bool secondFlag, bool fourthFlag) : base(firstFlag, secondFlag, fourthFlag) { }
            public WideLayout(bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag) : base(firstFlag, secondFlag, thirdFlag, fourthFlag) { }
            /// <summary>
            /// The copy comes from the parameterless constructor, so the flags passed to this
            /// instance do not carry over.
            /// </summary>
            public override AppendResult Clone() { return new ShellDatabaseView.WideLayout<ItemType>(); }
            /// <summary>
            /// Fills Items through the same staged list as the other layouts. The result ranges
            /// from the nine base entries up to 26 when every optional stage contributes.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> items;
                AppendResult entry;
                items = new List<AppendResult>(new AppendResult[]
                {
                    new BasicItem<ItemType>(false, false, false, false),
                    new ExtendedColumnSet<ItemType>(true, false, false, true),
                    new CompactColumnSet<ItemType>(true, false, false, true),
                    new ArchiveColumnSet<ItemType>(true, false, false, true),
                    new HelpMenuItem<ItemType>(true, true, false, true),
                    new ArchivedItem<ItemType>(true, false, false, false),
                    new AboutMenuItem<ItemType>(true, false, false, false),
                    new FullItemSet<ItemType>(true, false, false, false),
                    new ReducedItemSet<ItemType>(true, false, false, false)
                });
                // Fifteen entries that depend on FileSystemSyncView being initialized; they are
                // absent otherwise.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                    new AppendResult[]
                    {
                        new ProfileItemSet<ItemType>(false, false, false, true),
                        new ArchiveItemSet<ItemType>(false, false, false, true),
                        new RestoreMenuItem<ItemType>(true, false, false, true),
                        new ReportMenuItem<ItemType>(true, true, true, false),
                        new FolderTreeView<ItemType>(true, false, false, false),
                        new EncryptedItem<ItemType>(true, true, false, true),
                        new ImportMenuItem<ItemType>(false, false, true, false),
                        new ExplorerLayout<ItemType>(false, false, true, false),
                        new LockMenuItem<ItemType>(false, false, false, false),
                        new RemoteItem<ItemType>(true, true, true, false),
                        new ExtendedLayout<ItemType>(true, true, true, false),
                        new ReportColumnSet<ItemType>(true, true, false, false),
                        new AuditColumnSet<ItemType>(true, true, false, false),
                        new CommentMenuItem<ItemType>(true, true, false, false),
                        new HistoryMenuItem<ItemType>(true, true, false, true)
                    });
                // Appends DebugMenuItem under the same condition, after the fifteen gated entries.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                    new AppendResult[]
                    {
                        new DebugMenuItem<ItemType>(false, false, false)
                    });
                // The reset loop and the GroupMarker append both run only when this layout's
                // DisableDefaultSort is false.
                if (!DisableDefaultSort)
                {
                    foreach (var item in items)
                    {
                        entry = item;
                        // Clears the flag on each entry collected up to this point.
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            entry = column;
                            if (entry is GroupMarker)
                            {
                                // Appends the marker object taken from ColumnSource.Columns
                                // itself; the loop then ends.
                                items.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Stores the assembled entries as this layout's Items.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Layout based on FileListView10.NotContentIndexedFilter. It fills Items through
        /// BuildItems rather than BuildColumns.
        /// </summary>
        public class ReadOnlyLayout<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
        {
            public ReadOnlyLayout() : base() { }
            public ReadOnlyLayout(bool firstFlag, bool secondFlag, bool fourthFlag) : base(firstFlag, secondFlag, fourthFlag) { }
            public ReadOnlyLayout(bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag) : base(firstFlag, secondFlag, thirdFlag, fourthFlag) { }
            /// <summary>
            /// The Clone result is built by the parameterless constructor and gets none of this
            /// instance's flags.
            /// </summary>
            public override AppendResult Clone() { return new ShellDatabaseView.ReadOnlyLayout<ItemType>(); }
            /// <summary>
            /// Same staged assembly as the BuildColumns overrides: nine base entries, fifteen gated
            /// entries and DebugMenuItem when initialized, then at most one GroupMarker when
            /// sorting is not disabled.
            /// </summary>
            protected override void BuildItems()
            {
                List<AppendResult> items;
                AppendResult entry;
                items = new List<AppendResult>(new AppendResult[]
                {
                    new BasicItem<ItemType>(false, false, false, false),
                    new ExtendedColumnSet<ItemType>(true, false, false, true),
                    new CompactColumnSet<ItemType>(true, false, false, true),
                    new ArchiveColumnSet<ItemType>(true, false, false, true),
                    new HelpMenuItem<ItemType>(true, true, false, true),
                    new ArchivedItem<ItemType>(true, false, false, false),
                    new AboutMenuItem<ItemType>(true, false, false, false),
                    new FullItemSet<ItemType>(true, false, false, false),
                    new ReducedItemSet<ItemType>(true, false, false, false)
                });
                // Adds fifteen entries only once FileSystemSyncView.IsInitialized is true.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                    new AppendResult[]
                    {
                        new ProfileItemSet<ItemType>(false, false, false, true),
                        new ArchiveItemSet<ItemType>(false, false, false, true),
                        new RestoreMenuItem<ItemType>(true, false, false, true),
                        new ReportMenuItem<ItemType>(true, true, true, false),
                        new FolderTreeView<ItemType>(true, false, false, false),
                        new EncryptedItem<ItemType>(true, true, false, true),
                        new ImportMenuItem<ItemType>(false, false, true, false),
                        new ExplorerLayout<ItemType>(false, false, true, false),
                        new LockMenuItem<ItemType>(false, false, false, false),
                        new RemoteItem<ItemType>(true, true, true, false),
                        new ExtendedLayout<ItemType>(true, true, true, false),
                        new ReportColumnSet<ItemType>(true, true, false, false),
                        new AuditColumnSet<ItemType>(true, true, false, false),
                        new CommentMenuItem<ItemType>(true, true, false, false),
                        new HistoryMenuItem<ItemType>(true, true, false, true)
                    });
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                    new AppendResult[]
                    {
                        new DebugMenuItem<ItemType>(false, false, false)
                    });
                // DisableDefaultSort true skips both the per-entry reset and the GroupMarker
                // lookup.
                if (!DisableDefaultSort)
                {
                    foreach (var item in items)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // ColumnSource.Columns is searched front to back, and the break below
                        // stops at the first GroupMarker.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            entry = column;
                            if (entry is GroupMarker)
                            {
                                items.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // The final array becomes Items; with IsInitialized false and no marker it holds
                // just the nine base entries.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Layout based on FileListView10.OfflineFilter. It overrides CreateInstance rather than
        /// Clone, and BuildItems rather than BuildColumns.
        /// </summary>
        public class AuditLayout<ItemType> : FileListView10.OfflineFilter<ItemType>
        {
            public AuditLayout() : base() { }
            public AuditLayout(bool firstFlag, bool secondFlag, bool fourthFlag) : base(firstFlag, secondFlag, fourthFlag) { }
            public AuditLayout(bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag) : base(firstFlag, secondFlag, thirdFlag, fourthFlag) { }
            /// <summary>
            /// Makes a new AuditLayout through the parameterless constructor, so constructor flags
            /// from this instance are not passed along.
            /// </summary>
            public override AppendResult CreateInstance() { return new ShellDatabaseView.AuditLayout<ItemType>(); }
            /// <summary>
            /// Assembles Items through the same staged list, reaching 26 entries when initialized,
            /// sorting is enabled and a GroupMarker is found.
            /// </summary>
            protected override void BuildItems()
            {
                List<AppendResult> items;
                AppendResult entry;
                items = new List<AppendResult>(new AppendResult[]
                {
                    new BasicItem<ItemType>(false, false, false, false),
                    new ExtendedColumnSet<ItemType>(true, false, false, true),
                    new CompactColumnSet<ItemType>(true, false, false, true),
                    new ArchiveColumnSet<ItemType>(true, false, false, true),
                    new HelpMenuItem<ItemType>(true, true, false, true),
                    new ArchivedItem<ItemType>(true, false, false, false),
                    new AboutMenuItem<ItemType>(true, false, false, false),
                    new FullItemSet<ItemType>(true, false, false, false),
                    new ReducedItemSet<ItemType>(true, false, false, false)
                });
                // Fifteen entries gated on FileSystemSyncView initialization, including
                // ExtendedLayout.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                    new AppendResult[]
                    {
                        new ProfileItemSet<ItemType>(false, false, false, true),
                        new ArchiveItemSet<ItemType>(false, false, false, true),
                        new RestoreMenuItem<ItemType>(true, false, false, true),
                        new ReportMenuItem<ItemType>(true, true, true, false),
                        new FolderTreeView<ItemType>(true, false, false, false),
                        new EncryptedItem<ItemType>(true, true, false, true),
                        new ImportMenuItem<ItemType>(false, false, true, false),
                        new ExplorerLayout<ItemType>(false, false, true, false),
                        new LockMenuItem<ItemType>(false, false, false, false),
                        new RemoteItem<ItemType>(true, true, true, false),
                        new ExtendedLayout<ItemType>(true, true, true, false),
                        new ReportColumnSet<ItemType>(true, true, false, false),
                        new AuditColumnSet<ItemType>(true, true, false, false),
                        new CommentMenuItem<ItemType>(true, true, false, false),
                        new HistoryMenuItem<ItemType>(true, true, false, true)
                    });
                // DebugMenuItem is added last among the fixed entries, behind the same
                // initialization check.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                    new AppendResult[]
                    {
                        new DebugMenuItem<ItemType>(false, false, false)
                    });
                // Only a layout without DisableDefaultSort resets its entries and picks up a
                // GroupMarker.
                if (!DisableDefaultSort)
                {
                    foreach (var item in items)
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
                                // Adds the first GroupMarker found; the break keeps it to one.
                                items.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Items is set from the finished list.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Layout based on FileListView10.ReparsePointFilter, assembled through CreateInstance and
        /// BuildItems.
        /// </summary>
        public class AdminLayout<ItemType> : FileListView10.ReparsePointFilter<ItemType>
        {
            public AdminLayout() : base() { }
            public AdminLayout(bool firstFlag, bool secondFlag, bool fourthFlag) : base(firstFlag, secondFlag, fourthFlag) { }
            public AdminLayout(bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag) : base(firstFlag, secondFlag, thirdFlag, fourthFlag) { }
            /// <summary>
            /// Returns a new AdminLayout made with the parameterless constructor, without this
            /// instance's flags.
            /// </summary>
            public override AppendResult CreateInstance() { return new ShellDatabaseView.AdminLayout<ItemType>(); }
            /// <summary>
            /// Builds Items with the same three stages as the other layouts; the count runs from 9
            /// up to 26 depending on initialization, the sort setting and ColumnSource.
            /// </summary>
            protected override void BuildItems()
            {
                List<AppendResult> items;
                AppendResult entry;
                items = new List<AppendResult>(new AppendResult[]
                {
                    new BasicItem<ItemType>(false, false, false, false),
                    new ExtendedColumnSet<ItemType>(true, false, false, true),
                    new CompactColumnSet<ItemType>(true, false, false, true),
                    new ArchiveColumnSet<ItemType>(true, false, false, true),
                    new HelpMenuItem<ItemType>(true, true, false, true),
                    new ArchivedItem<ItemType>(true, false, false, false),
                    new AboutMenuItem<ItemType>(true, false, false, false),
                    new FullItemSet<ItemType>(true, false, false, false),
                    new ReducedItemSet<ItemType>(true, false, false, false)
                });
                // Present only when FileSystemSyncView.IsInitialized is true.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                    new AppendResult[]
                    {
                        new ProfileItemSet<ItemType>(false, false, false, true),
                        new ArchiveItemSet<ItemType>(false, false, false, true),
                        new RestoreMenuItem<ItemType>(true, false, false, true),
                        new ReportMenuItem<ItemType>(true, true, true, false),
                        new FolderTreeView<ItemType>(true, false, false, false),
                        new EncryptedItem<ItemType>(true, true, false, true),
                        new ImportMenuItem<ItemType>(false, false, true, false),
                        new ExplorerLayout<ItemType>(false, false, true, false),
                        new LockMenuItem<ItemType>(false, false, false, false),
                        new RemoteItem<ItemType>(true, true, true, false),
                        new ExtendedLayout<ItemType>(true, true, true, false),
                        new ReportColumnSet<ItemType>(true, true, false, false),
                        new AuditColumnSet<ItemType>(true, true, false, false),
                        new CommentMenuItem<ItemType>(true, true, false, false),
                        new HistoryMenuItem<ItemType>(true, true, false, true)
                    });
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                    new AppendResult[]
                    {
                        new DebugMenuItem<ItemType>(false, false, false)
                    });
                // With DisableDefaultSort set, the entries are left as constructed and no
                // GroupMarker is looked up.
                if (!DisableDefaultSort)
                {
                    foreach (var item in items)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // Looks for a GroupMarker among the source columns; only the first one is
                        // taken.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            entry = column;
                            if (entry is GroupMarker)
                            {
                                items.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Publishes the collected entries as Items.
                Items = items.ToArray();
            }
        }
        /// <summary>
        /// Layout based on FileListView10.ColumnSortChain, pairing CreateInstance with a
        /// BuildColumns override.
        /// </summary>
        public class GuestLayout<ItemType> : FileListView10.ColumnSortChain<ItemType>
        {
            public GuestLayout() : base() { }
            public GuestLayout(bool firstFlag, bool secondFlag, bool fourthFlag) : base(firstFlag, secondFlag, fourthFlag) { }
            public GuestLayout(bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag) : base(firstFlag, secondFlag, thirdFlag, fourthFlag) { }
            /// <summary>
            /// The new GuestLayout comes from the parameterless constructor, so this instance's
            /// flags are not passed to it.
            /// </summary>
            public override AppendResult CreateInstance() { return new ShellDatabaseView.GuestLayout<ItemType>(); }
            /// <summary>
            /// Same staged assembly as PrimaryLayout: 9 base entries, 15 gated entries,
            /// DebugMenuItem, and an optional GroupMarker, for at most 26.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> items;
                AppendResult entry;
                items = new List<AppendResult>(new AppendResult[]
                {
                    new BasicItem<ItemType>(false, false, false, false),
                    new ExtendedColumnSet<ItemType>(true, false, false, true),
                    new CompactColumnSet<ItemType>(true, false, false, true),
                    new ArchiveColumnSet<ItemType>(true, false, false, true),
                    new HelpMenuItem<ItemType>(true, true, false, true),
                    new ArchivedItem<ItemType>(true, false, false, false),
                    new AboutMenuItem<ItemType>(true, false, false, false),
                    new FullItemSet<ItemType>(true, false, false, false),
                    new ReducedItemSet<ItemType>(true, false, false, false)
                });
                // Added only once FileSystemSyncView reports initialization.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                    new AppendResult[]
                    {
                        new ProfileItemSet<ItemType>(false, false, false, true),
                        new ArchiveItemSet<ItemType>(false, false, false, true),
                        new RestoreMenuItem<ItemType>(true, false, false, true),
                        new ReportMenuItem<ItemType>(true, true, true, false),
                        new FolderTreeView<ItemType>(true, false, false, false),
                        new EncryptedItem<ItemType>(true, true, false, true),
                        new ImportMenuItem<ItemType>(false, false, true, false),
                        new ExplorerLayout<ItemType>(false, false, true, false),
                        new LockMenuItem<ItemType>(false, false, false, false),
                        new RemoteItem<ItemType>(true, true, true, false),
                        new ExtendedLayout<ItemType>(true, true, true, false),
                        new ReportColumnSet<ItemType>(true, true, false, false),
                        new AuditColumnSet<ItemType>(true, true, false, false),
                        new CommentMenuItem<ItemType>(true, true, false, false),
                        new HistoryMenuItem<ItemType>(true, true, false, true)
                    });
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(
                    new AppendResult[]
                    {
                        new DebugMenuItem<ItemType>(false, false, false)
                    });
                // Reset and GroupMarker append happen only while this layout's DisableDefaultSort
                // is false.
                if (!DisableDefaultSort)
                {
                    foreach (var item in items)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // Scans ColumnSource.Columns and stops at the first GroupMarker, appending
                        // it after every other entry.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            entry = column;
                            if (entry is GroupMarker)
                            {
                                items.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Items ends up holding the entries in the order they were added.
                Items = items.ToArray();
            }
        }
        public partial class DefaultColumnSet<ItemType> : FileListView10.SystemFlagColumn<ItemType>
        {
            /// <summary>
            /// Nested ShellDatabaseView.DefaultColumnSet based on FileListView10.SystemFlagColumn.
            /// It is a different type from the FileListView10.DefaultColumnSet that PrimaryLayout
            /// derives from. It overrides no build method in this code.
            /// </summary>
            public DefaultColumnSet() : base() { }
            /// <summary>
            /// Forwards three flags to the base overload, with no third flag passed.
            /// </summary>
            public DefaultColumnSet(bool firstFlag, bool secondFlag, bool fourthFlag) : base(firstFlag, secondFlag, fourthFlag) { }
            public DefaultColumnSet(bool firstFlag, bool secondFlag, bool thirdFlag, bool fourthFlag) : base(firstFlag, secondFlag, thirdFlag, fourthFlag) { }
            /// <summary>
            /// Returns a new ShellDatabaseView.DefaultColumnSet made with the parameterless
            /// constructor, without the flags given to this instance.
            /// </summary>
            public override AppendResult CreateInstance() { return new ShellDatabaseView.DefaultColumnSet<ItemType>(); }
        }
    }
}
