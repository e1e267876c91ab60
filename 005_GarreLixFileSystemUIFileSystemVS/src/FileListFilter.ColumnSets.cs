/*
 * Builds the Items array of FileListFilter's nested column sets from a fixed sequence of
 * AppendResult entries. The file also defines a pass-through group node and two item-ID matchers.
 * Every build override runs the same steps in the same order: nine entries are always added. When
 * FileSystemSyncView.IsInitialized is true, fifteen more follow, or fourteen when the list would
 * contain the building type itself, and then an AuditRule. Finally, unless DisableDefaultSort is
 * set, each entry's DisableDefaultSort is cleared and the first GroupMarker from ColumnSource is
 * appended. The list-building code is repeated in each class, so a change to the default sequence
 * has to be made in every copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections;
using System.Windows;
using GarreLix.FileSystem;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListFilter : DependencyObject, IPagedDocument
    {
        public partial class DefaultColumnSet<ItemType> :
            FileListView10.ReparsePointFilter<ItemType>
        {
            /// <summary>
            /// Items is only replaced at the end of this method, never edited in place. Worked
            /// count: with FileSystemSyncView initialized and a GroupMarker present in
            /// ColumnSource, Items ends with 9 + 15 + 1 + 1 = 26 entries. With it uninitialized and
            /// ColumnSource null, Items holds just the first nine.
            /// </summary>
            protected override void BuildItems()
            {
                // These entries are added unconditionally, and their order here is their order in
                // Items. BaseRule is always first.
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
                    new BaseRule<ItemType>(false, false, false, false),
                    new ArchiveSortOrder<ItemType>(true, false, false, true), 
                    new DateColumn<ItemType>(true, false, false, true), 
                    new RangeRule<ItemType>(true, false, false, true), 
                    new ActionColumn<ItemType>(true, true, false, true), 
                    new FolderShellMenu<ItemType>(true, false, false, false), 
                    new DriveShellMenu<ItemType>(true, false, false, false), 
                    new CutCommand<ItemType>(true, false, false, false), 
                    new CopyCommand<ItemType>(true, false, false, false)
                });

                // Entries that depend on sync state go after the fixed nine. When IsInitialized is
                // false, none of these are added, and neither is the AuditRule below.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[] {
                    new ArchiveShellMenu<ItemType>(false, false, false, true), 
                    new ClipboardShellMenu<ItemType>(false, false, false, true), 
                    new ExtendedRuleSet<ItemType>(true, false, false, true), 
                    new LinkColumn<ItemType>(true, true, true, false), 
                    new LegacyRuleSet<ItemType>(true, false, false, false), 
                    new BasicRuleSet<ItemType>(true, true, false, true), 
                    new CompactRuleSet<ItemType>(false, false, true, false), 
                    new ChecksumColumn<ItemType>(false, false, true, false), 
                    new HelpCommand<ItemType>(false, false, false, false), 
                    new NotEmptyRule<ItemType>(true, true, true, false), 
                    new ReferenceColumn<ItemType>(true, true, true, false), 
                    new CompactColumnSet<ItemType>(true, true, false, false), 
                    new DetailColumnSet<ItemType>(true, true, false, false), 
                    new EmailRule<ItemType>(true, true, false, false), 
                    new CloseViewCommand<ItemType>(true, true, false, true)
                });

                // This is a second check of the same flag. Because it runs after the block above,
                // AuditRule always follows CloseViewCommand when both are present. It uses
                // AuditRule's three-flag constructor with every flag false.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[] {
                    new AuditRule<ItemType>(false, false, false)

                });

                // When the set's own DisableDefaultSort is true, this whole step is skipped. Each
                // entry then keeps the flag its constructor gave it, and no group marker is
                // appended.
                if (!DisableDefaultSort)
                {
                    // Clears the flag on every entry collected so far. The loop walks a snapshot
                    // array and writes to the entries, not to the list.
                    var currentItems = items.ToArray(); foreach (var item
                        in currentItems) item.DisableDefaultSort = false;
                    // A null ColumnSource skips the marker step. Otherwise only the first
                    // GroupMarker in Columns is appended, after AuditRule. With two GroupMarkers
                    // in Columns only the earlier one is added, and with none nothing is added.
                    if (ColumnSource != null) { var columns = ColumnSource.Columns.ToArray(); 
                        foreach (var column in columns) if (column is GroupMarker)
                            { items.Add(column); break; } }
                }

                // Items gets a new array built from the list, so the local list is not shared with
                // it.
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// A column set deriving from ColumnSortChain. Its BuildColumns produces the same sequence
        /// as DefaultColumnSet.BuildItems, including CompactColumnSet, DetailColumnSet, EmailRule
        /// and CloseViewCommand.
        /// </summary>
        public class ReadOnlyColumnSet<ItemType> :
            FileListView10.ColumnSortChain<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, used by CreateInstance. It adds nothing beyond what the
            /// base parameterless constructor does.
            /// </summary>
            public ReadOnlyColumnSet()
            {
            }
            /// <summary>
            /// The three-flag form forwards to the base three-argument constructor. No isOptional
            /// value is passed, so that setting is left to the base.
            /// </summary>
            public ReadOnlyColumnSet(bool isEnabled, bool isVisible, bool isSortable) : 
                    base(isEnabled, isVisible, isSortable) { }
            /// <summary>
            /// The four-flag form passes isEnabled, isVisible, isOptional and isSortable to the
            /// base unchanged.
            /// </summary>
            public ReadOnlyColumnSet(bool isEnabled, bool isVisible, bool isOptional, bool isSortable)
                : base(isEnabled, isVisible, isOptional, isSortable) { }
            /// <summary>
            /// Returns a new instance made with the parameterless constructor. The flags this
            /// instance was constructed with are not carried over to it.
            /// </summary>
            public override AppendResult CreateInstance() { return new ReadOnlyColumnSet<ItemType>(); }

            /// <summary>
            /// Builds into Items the same way as DefaultColumnSet, reaching at most 26 entries when
            /// sync is initialized and a group marker is found.
            /// </summary>
            protected override void BuildColumns()
            {
                // This is the fixed head of nine entries, the same as in every other build method
                // in this file.
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
                    new BaseRule<ItemType>(false, false, false, false),
                    new ArchiveSortOrder<ItemType>(true, false, false, true), 
                    new DateColumn<ItemType>(true, false, false, true), 
                    new RangeRule<ItemType>(true, false, false, true), 
                    new ActionColumn<ItemType>(true, true, false, true), 
                    new FolderShellMenu<ItemType>(true, false, false, false), 
                    new DriveShellMenu<ItemType>(true, false, false, false), 
                    new CutCommand<ItemType>(true, false, false, false), 
                    new CopyCommand<ItemType>(true, false, false, false)
                });

                // These fifteen entries are added only when FileSystemSyncView is initialized.
                // ReadOnlyColumnSet itself is not among them.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[] {
                    new ArchiveShellMenu<ItemType>(false, false, false, true), 
                    new ClipboardShellMenu<ItemType>(false, false, false, true), 
                    new ExtendedRuleSet<ItemType>(true, false, false, true), 
                    new LinkColumn<ItemType>(true, true, true, false), 
                    new LegacyRuleSet<ItemType>(true, false, false, false), 
                    new BasicRuleSet<ItemType>(true, true, false, true), 
                    new CompactRuleSet<ItemType>(false, false, true, false), 
                    new ChecksumColumn<ItemType>(false, false, true, false), 
                    new HelpCommand<ItemType>(false, false, false, false), 
                    new NotEmptyRule<ItemType>(true, true, true, false), 
                    new ReferenceColumn<ItemType>(true, true, true, false), 
                    new CompactColumnSet<ItemType>(true, true, false, false), 
                    new DetailColumnSet<ItemType>(true, true, false, false), 
                    new EmailRule<ItemType>(true, true, false, false), 
                    new CloseViewCommand<ItemType>(true, true, false, true)
                });

                // AuditRule is added under the same condition as the block above, so it is present
                // exactly when those fifteen are.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[] {
                    new AuditRule<ItemType>(false, false, false)

                });


                // This step is skipped when DisableDefaultSort is true.
                if (!DisableDefaultSort)
                {
                    // Sets each collected entry's DisableDefaultSort to false, matching this set's
                    // own setting.
                    var currentItems = items.ToArray(); foreach (var item
                        in currentItems) item.DisableDefaultSort = false;
                    // Appends at most one GroupMarker, the first one in ColumnSource.Columns, at
                    // the end of the list.
                    if (ColumnSource != null) { var columns = ColumnSource.Columns.ToArray(); 
                        foreach (var column in columns) if (column is GroupMarker)
                            { items.Add(column); break; } }
                }

                // The finished list becomes the Items array.
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// A column set deriving from SystemFlagColumn, with the same constructors, factory and
        /// build sequence as ReadOnlyColumnSet.
        /// </summary>
        public class EditableColumnSet< ItemType> :
            FileListView10.SystemFlagColumn<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, used by CreateInstance.
            /// </summary>
            public EditableColumnSet()
            {
            }
            /// <summary>
            /// Forwards three flags to the base and leaves isOptional to the base constructor.
            /// </summary>
            public EditableColumnSet(bool isEnabled, bool isVisible, bool isSortable) : 
                base(isEnabled, isVisible, isSortable) { }
            /// <summary>
            /// Forwards all four flags to the base unchanged.
            /// </summary>
            public EditableColumnSet(bool isEnabled, bool isVisible, bool isOptional, bool isSortable)
                 : base(isEnabled, isVisible, isOptional, isSortable) { }
            /// <summary>
            /// Returns a fresh default instance, not a copy of this one's flags.
            /// </summary>
            public override AppendResult CreateInstance() { 
                return new EditableColumnSet<ItemType>(); }

            /// <summary>
            /// Builds the same entry sequence as the other column sets, with up to 26 entries.
            /// </summary>
            protected override void BuildColumns()
            {
                // The unconditional nine come first.
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
                    new BaseRule<ItemType>(false, false, false, false),
                    new ArchiveSortOrder<ItemType>(true, false, false, true), 
                    new DateColumn<ItemType>(true, false, false, true), 
                    new RangeRule<ItemType>(true, false, false, true), 
                    new ActionColumn<ItemType>(true, true, false, true), 
                    new FolderShellMenu<ItemType>(true, false, false, false), 
                    new DriveShellMenu<ItemType>(true, false, false, false), 
                    new CutCommand<ItemType>(true, false, false, false), 
                    new CopyCommand<ItemType>(true, false, false, false)
                });

                // Adds fifteen entries only when sync is initialized, including CompactColumnSet,
                // DetailColumnSet, EmailRule and CloseViewCommand.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[] {
                    new ArchiveShellMenu<ItemType>(false, false, false, true), 
                    new ClipboardShellMenu<ItemType>(false, false, false, true), 
                    new ExtendedRuleSet<ItemType>(true, false, false, true), 
                    new LinkColumn<ItemType>(true, true, true, false), 
                    new LegacyRuleSet<ItemType>(true, false, false, false), 
                    new BasicRuleSet<ItemType>(true, true, false, true), 
                    new CompactRuleSet<ItemType>(false, false, true, false), 
                    new ChecksumColumn<ItemType>(false, false, true, false), 
                    new HelpCommand<ItemType>(false, false, false, false), 
                    new NotEmptyRule<ItemType>(true, true, true, false), 
                    new ReferenceColumn<ItemType>(true, true, true, false), 
                    new CompactColumnSet<ItemType>(true, true, false, false), 
                    new DetailColumnSet<ItemType>(true, true, false, false), 
                    new EmailRule<ItemType>(true, true, false, false), 
                    new CloseViewCommand<ItemType>(true, true, false, true)
                });

                // AuditRule goes last among the sync-dependent entries.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[] {
                    new AuditRule<ItemType>(false, false, false)

                });


                // With DisableDefaultSort true, the entries keep their constructor flags and no
                // marker is added.
                if (!DisableDefaultSort)
                {
                    // Clears DisableDefaultSort on every entry in the snapshot.
                    var currentItems = items.ToArray(); foreach (var item
                        in currentItems) item.DisableDefaultSort = false;
                    // Stops at the first GroupMarker, so a second marker in Columns is never
                    // appended.
                    if (ColumnSource != null) { var columns = ColumnSource.Columns.ToArray(); 
                        foreach (var column in columns) if (column is GroupMarker)
                            { items.Add(column); break; } }
                }

                // Publishes the list as the Items array.
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// A column set deriving from TemporaryFlagColumn, with the same build sequence as
        /// ReadOnlyColumnSet and EditableColumnSet.
        /// </summary>
        public class SummaryColumnSet<ItemType> :
            FileListView10.TemporaryFlagColumn<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, used by CreateInstance.
            /// </summary>
            public SummaryColumnSet()
            {
            }
            /// <summary>
            /// Three-flag constructor; isOptional is not passed on to the base.
            /// </summary>
            public SummaryColumnSet(bool isEnabled, bool isVisible, bool isSortable)
                : base(isEnabled, isVisible, isSortable) { }
            /// <summary>
            /// Four-flag constructor that passes every flag to the base.
            /// </summary>
            public SummaryColumnSet(bool isEnabled, bool isVisible, bool isOptional, bool isSortable)
                 : base(isEnabled, isVisible, isOptional, isSortable) { }
            /// <summary>
            /// Returns a new default-constructed SummaryColumnSet.
            /// </summary>
            public override AppendResult CreateInstance() { 
                return new SummaryColumnSet<ItemType>(); }

            /// <summary>
            /// Produces up to 26 entries: 9 fixed, 15 that depend on sync, one AuditRule and one
            /// optional group marker.
            /// </summary>
            protected override void BuildColumns()
            {
                // The fixed head of the list, in the order the entries will keep in Items.
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
                    new BaseRule<ItemType>(false, false, false, false),
                    new ArchiveSortOrder<ItemType>(true, false, false, true), 
                    new DateColumn<ItemType>(true, false, false, true), 
                    new RangeRule<ItemType>(true, false, false, true), 
                    new ActionColumn<ItemType>(true, true, false, true), 
                    new FolderShellMenu<ItemType>(true, false, false, false), 
                    new DriveShellMenu<ItemType>(true, false, false, false), 
                    new CutCommand<ItemType>(true, false, false, false), 
                    new CopyCommand<ItemType>(true, false, false, false)
                });

                // Sync-dependent entries. SummaryColumnSet is not among them.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[] {
                    new ArchiveShellMenu<ItemType>(false, false, false, true), 
                    new ClipboardShellMenu<ItemType>(false, false, false, true), 
                    new ExtendedRuleSet<ItemType>(true, false, false, true), 
                    new LinkColumn<ItemType>(true, true, true, false), 
                    new LegacyRuleSet<ItemType>(true, false, false, false), 
                    new BasicRuleSet<ItemType>(true, true, false, true), 
                    new CompactRuleSet<ItemType>(false, false, true, false), 
                    new ChecksumColumn<ItemType>(false, false, true, false), 
                    new HelpCommand<ItemType>(false, false, false, false), 
                    new NotEmptyRule<ItemType>(true, true, true, false), 
                    new ReferenceColumn<ItemType>(true, true, true, false), 
                    new CompactColumnSet<ItemType>(true, true, false, false), 
                    new DetailColumnSet<ItemType>(true, true, false, false), 
                    new EmailRule<ItemType>(true, true, false, false), 
                    new CloseViewCommand<ItemType>(true, true, false, true)
                });

                // Adds AuditRule with all three flags false, when sync is initialized.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[] {
                    new AuditRule<ItemType>(false, false, false)

                });


                // The flag-clearing and marker step runs only when this set's DisableDefaultSort
                // is false.
                if (!DisableDefaultSort)
                {
                    // Each entry gets DisableDefaultSort set to false.
                    var currentItems = items.ToArray(); foreach (var item
                        in currentItems) item.DisableDefaultSort = false;
                    // Adds the first GroupMarker from ColumnSource.Columns, if ColumnSource is not
                    // null and such a column exists.
                    if (ColumnSource != null) { var columns = ColumnSource.Columns.ToArray(); 
                        foreach (var column in columns) if (column is GroupMarker)
                            { items.Add(column); break; } }
                }

                // Replaces Items with the built array.
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// A column set deriving from DateSortRule. Unlike the sets above, its sync-dependent block
        /// leaves out CompactColumnSet itself, so it holds 14 entries and the full list reaches at
        /// most 25.
        /// </summary>
        public class CompactColumnSet<ItemType> :
            FileListView10.DateSortRule<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, used by CreateInstance.
            /// </summary>
            public CompactColumnSet()
            {
            }
            /// <summary>
            /// Three-flag constructor. The build methods elsewhere in this file call the four-flag
            /// form instead.
            /// </summary>
            public CompactColumnSet(bool isEnabled, bool isVisible, bool isSortable)
                : base(isEnabled, isVisible, isSortable) { }
            /// <summary>
            /// Four-flag constructor. The other sets construct it as (true, true, false, false):
            /// enabled, visible, not optional, not sortable.
            /// </summary>
            public CompactColumnSet(bool isEnabled, bool isVisible, bool isOptional, bool isSortable)
                : base(isEnabled, isVisible, isOptional, isSortable) { }
            /// <summary>
            /// Returns a new default instance without this instance's flags.
            /// </summary>
            public override AppendResult CreateInstance() { 
                return new CompactColumnSet<ItemType>(); }

            /// <summary>
            /// Builds the same sequence as the other sets, minus CompactColumnSet.
            /// </summary>
            protected override void BuildColumns()
            {
                // The nine unconditional entries.
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
                    new BaseRule<ItemType>(false, false, false, false),
                    new ArchiveSortOrder<ItemType>(true, false, false, true), 
                    new DateColumn<ItemType>(true, false, false, true), 
                    new RangeRule<ItemType>(true, false, false, true), 
                    new ActionColumn<ItemType>(true, true, false, true), 
                    new FolderShellMenu<ItemType>(true, false, false, false), 
                    new DriveShellMenu<ItemType>(true, false, false, false), 
                    new CutCommand<ItemType>(true, false, false, false), 
                    new CopyCommand<ItemType>(true, false, false, false)
                });

                // Fourteen entries added only when sync is initialized. DetailColumnSet directly
                // follows ReferenceColumn here because CompactColumnSet is left out.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[] {
                    new ArchiveShellMenu<ItemType>(false, false, false, true), 
                    new ClipboardShellMenu<ItemType>(false, false, false, true), 
                    new ExtendedRuleSet<ItemType>(true, false, false, true), 
                    new LinkColumn<ItemType>(true, true, true, false), 
                    new LegacyRuleSet<ItemType>(true, false, false, false), 
                    new BasicRuleSet<ItemType>(true, true, false, true), 
                    new CompactRuleSet<ItemType>(false, false, true, false), 
                    new ChecksumColumn<ItemType>(false, false, true, false), 
                    new HelpCommand<ItemType>(false, false, false, false), 
                    new NotEmptyRule<ItemType>(true, true, true, false), 
                    new ReferenceColumn<ItemType>(true, true, true, false), 
                    new DetailColumnSet<ItemType>(true, true, false, false), 
                    new EmailRule<ItemType>(true, true, false, false), 
                    new CloseViewCommand<ItemType>(true, true, false, true)
                });

                // AuditRule follows CloseViewCommand.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[] {
                    new AuditRule<ItemType>(false, false, false)

                });


                // Skipped entirely when DisableDefaultSort is true.
                if (!DisableDefaultSort)
                {
                    // Clears DisableDefaultSort on every collected entry.
                    var currentItems = items.ToArray(); foreach (var item
                        in currentItems) item.DisableDefaultSort = false;
                    // Appends only the first GroupMarker found.
                    if (ColumnSource != null) { var columns = ColumnSource.Columns.ToArray(); 
                        foreach (var column in columns) if (column is GroupMarker)
                            { items.Add(column); break; } }
                }

                // The list becomes Items.
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// A column set deriving from CompressedFilter. Its factory override is CreateNew, and its
        /// sync-dependent block leaves out DetailColumnSet itself, giving at most 25 entries.
        /// </summary>
        public class DetailColumnSet<ItemType> : 
            FileListView10.CompressedFilter<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, used by CreateNew.
            /// </summary>
            public DetailColumnSet()
            {
            }
            /// <summary>
            /// Three-flag constructor forwarding to the base.
            /// </summary>
            public DetailColumnSet(bool isEnabled, bool isVisible, bool isSortable)
                : base(isEnabled, isVisible, isSortable) { }
            /// <summary>
            /// Four-flag constructor. The other sets construct it as (true, true, false, false).
            /// </summary>
            public DetailColumnSet(bool isEnabled, bool isVisible, bool isOptional, bool isSortable)
                 : base(isEnabled, isVisible, isOptional, isSortable) { }
            /// <summary>
            /// CreateNew returns a default-constructed DetailColumnSet, dropping this instance's
            /// flags.
            /// </summary>
            public override AppendResult CreateNew() { return 
                new DetailColumnSet<ItemType>(); }

            /// <summary>
            /// The same build steps as the other sets, minus DetailColumnSet.
            /// </summary>
            protected override void BuildColumns()
            {
                // The fixed nine entries.
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
                    new BaseRule<ItemType>(false, false, false, false),
                    new ArchiveSortOrder<ItemType>(true, false, false, true), 
                    new DateColumn<ItemType>(true, false, false, true), 
                    new RangeRule<ItemType>(true, false, false, true), 
                    new ActionColumn<ItemType>(true, true, false, true), 
                    new FolderShellMenu<ItemType>(true, false, false, false), 
                    new DriveShellMenu<ItemType>(true, false, false, false), 
                    new CutCommand<ItemType>(true, false, false, false), 
                    new CopyCommand<ItemType>(true, false, false, false)
                });

                // Fourteen sync-dependent entries. CompactColumnSet is followed directly by
                // EmailRule.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[] {
                    new ArchiveShellMenu<ItemType>(false, false, false, true), 
                    new ClipboardShellMenu<ItemType>(false, false, false, true), 
                    new ExtendedRuleSet<ItemType>(true, false, false, true), 
                    new LinkColumn<ItemType>(true, true, true, false), 
                    new LegacyRuleSet<ItemType>(true, false, false, false), 
                    new BasicRuleSet<ItemType>(true, true, false, true), 
                    new CompactRuleSet<ItemType>(false, false, true, false), 
                    new ChecksumColumn<ItemType>(false, false, true, false), 
                    new HelpCommand<ItemType>(false, false, false, false), 
                    new NotEmptyRule<ItemType>(true, true, true, false), 
                    new ReferenceColumn<ItemType>(true, true, true, false), 
                    new CompactColumnSet<ItemType>(true, true, false, false), 
                    new EmailRule<ItemType>(true, true, false, false), 
                    new CloseViewCommand<ItemType>(true, true, false, true)
                });

                // AuditRule follows CloseViewCommand.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[] {
                    new AuditRule<ItemType>(false, false, false)

                });


                // Runs only when DisableDefaultSort is false.
                if (!DisableDefaultSort)
                {
                    // Clears the flag on every collected entry.
                    var currentItems = items.ToArray(); foreach (var item
                        in currentItems) item.DisableDefaultSort = false;
                    // Appends at most one GroupMarker.
                    if (ColumnSource != null) { var columns = ColumnSource.Columns.ToArray(); 
                        foreach (var column in columns) if (column is GroupMarker)
                            { items.Add(column); break; } }
                }

                // The list becomes Items.
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// EmailRule is built here as a column set deriving from ChecksumSort. Its sync-dependent
        /// block leaves out EmailRule itself, so CloseViewCommand follows DetailColumnSet directly.
        /// </summary>
        public class EmailRule<ItemType> :
            FileListView10.ChecksumSort<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, used by CreateNew.
            /// </summary>
            public EmailRule()
            {
            }
            /// <summary>
            /// Three-flag constructor forwarding to the base.
            /// </summary>
            public EmailRule(bool isEnabled, bool isVisible, bool isSortable)
                : base(isEnabled, isVisible, isSortable) { }
            /// <summary>
            /// Four-flag constructor. The other sets construct it as (true, true, false, false).
            /// </summary>
            public EmailRule(bool isEnabled, bool isVisible, bool isOptional, bool isSortable)
                : base(isEnabled, isVisible, isOptional, isSortable) { }
            /// <summary>
            /// Returns a default instance that does not carry this instance's flags.
            /// </summary>
            public override AppendResult CreateNew() { 
                return new EmailRule<ItemType>(); }

            /// <summary>
            /// The shared build sequence without EmailRule, with at most 25 entries.
            /// </summary>
            protected override void BuildColumns()
            {
                // The nine entries added in every case.
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
                    new BaseRule<ItemType>(false, false, false, false),
                    new ArchiveSortOrder<ItemType>(true, false, false, true), 
                    new DateColumn<ItemType>(true, false, false, true), 
                    new RangeRule<ItemType>(true, false, false, true), 
                    new ActionColumn<ItemType>(true, true, false, true), 
                    new FolderShellMenu<ItemType>(true, false, false, false), 
                    new DriveShellMenu<ItemType>(true, false, false, false), 
                    new CutCommand<ItemType>(true, false, false, false), 
                    new CopyCommand<ItemType>(true, false, false, false)
                });

                // Fourteen entries, added only when sync is initialized.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[] {
                    new ArchiveShellMenu<ItemType>(false, false, false, true), 
                    new ClipboardShellMenu<ItemType>(false, false, false, true), 
                    new ExtendedRuleSet<ItemType>(true, false, false, true), 
                    new LinkColumn<ItemType>(true, true, true, false), 
                    new LegacyRuleSet<ItemType>(true, false, false, false), 
                    new BasicRuleSet<ItemType>(true, true, false, true), 
                    new CompactRuleSet<ItemType>(false, false, true, false), 
                    new ChecksumColumn<ItemType>(false, false, true, false), 
                    new HelpCommand<ItemType>(false, false, false, false), 
                    new NotEmptyRule<ItemType>(true, true, true, false), 
                    new ReferenceColumn<ItemType>(true, true, true, false), 
                    new CompactColumnSet<ItemType>(true, true, false, false), 
                    new DetailColumnSet<ItemType>(true, true, false, false), 
                    new CloseViewCommand<ItemType>(true, true, false, true)
                });

                // AuditRule comes last among the sync-dependent entries.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[] {
                    new AuditRule<ItemType>(false, false, false)

                });


                // Skipped when DisableDefaultSort is true.
                if (!DisableDefaultSort)
                {
                    // Sets every entry's DisableDefaultSort to false.
                    var currentItems = items.ToArray(); foreach (var item
                        in currentItems) item.DisableDefaultSort = false;
                    // Appends the first GroupMarker from ColumnSource, if any.
                    if (ColumnSource != null) { var columns = ColumnSource.Columns.ToArray(); 
                        foreach (var column in columns) if (column is GroupMarker)
                            { items.Add(column); break; } }
                }

                // The list becomes Items.
                Items = items.ToArray();
            }
        }

        /// <summary>
        /// A column set deriving from LastWriteRule whose build override is BuildSteps. The
        /// sync-dependent block leaves out CloseViewCommand itself, so AuditRule directly follows
        /// EmailRule, with at most 25 entries in all.
        /// </summary>
        public class CloseViewCommand<ItemType> : 
            FileListView10.LastWriteRule<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, used by CreateNew.
            /// </summary>
            public CloseViewCommand()
            {
            }
            /// <summary>
            /// Three-flag constructor forwarding to the base.
            /// </summary>
            public CloseViewCommand(bool isEnabled, bool isVisible, bool isSortable)
                : base(isEnabled, isVisible, isSortable) { }
            /// <summary>
            /// Four-flag constructor. The other sets construct it as (true, true, false, true):
            /// enabled, visible, not optional, sortable.
            /// </summary>
            public CloseViewCommand(bool isEnabled, bool isVisible, bool isOptional, bool isSortable)
                 : base(isEnabled, isVisible, isOptional, isSortable) { }
            /// <summary>
            /// Returns a default-constructed CloseViewCommand without copying any flags.
            /// </summary>
            public override AppendResult CreateNew() { return 
                new CloseViewCommand<ItemType>(); }

            /// <summary>
            /// Fills Items with the same sequence as the other sets, minus CloseViewCommand.
            /// </summary>
            protected override void BuildSteps()
            {
                // The fixed nine entries.
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
                    new BaseRule<ItemType>(false, false, false, false),
                    new ArchiveSortOrder<ItemType>(true, false, false, true), 
                    new DateColumn<ItemType>(true, false, false, true), 
                    new RangeRule<ItemType>(true, false, false, true), 
                    new ActionColumn<ItemType>(true, true, false, true), 
                    new FolderShellMenu<ItemType>(true, false, false, false), 
                    new DriveShellMenu<ItemType>(true, false, false, false), 
                    new CutCommand<ItemType>(true, false, false, false), 
                    new CopyCommand<ItemType>(true, false, false, false)
                });

                // Fourteen sync-dependent entries, ending with EmailRule.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[] {
                    new ArchiveShellMenu<ItemType>(false, false, false, true), 
                    new ClipboardShellMenu<ItemType>(false, false, false, true), 
                    new ExtendedRuleSet<ItemType>(true, false, false, true), 
                    new LinkColumn<ItemType>(true, true, true, false), 
                    new LegacyRuleSet<ItemType>(true, false, false, false), 
                    new BasicRuleSet<ItemType>(true, true, false, true), 
                    new CompactRuleSet<ItemType>(false, false, true, false), 
                    new ChecksumColumn<ItemType>(false, false, true, false), 
                    new HelpCommand<ItemType>(false, false, false, false), 
                    new NotEmptyRule<ItemType>(true, true, true, false), 
                    new ReferenceColumn<ItemType>(true, true, true, false), 
                    new CompactColumnSet<ItemType>(true, true, false, false), 
                    new DetailColumnSet<ItemType>(true, true, false, false), 
                    new EmailRule<ItemType>(true, true, false, false)
                });

                // AuditRule is placed right after EmailRule in this set.
                if (FileSystemSyncView.IsInitialized)
                    items.AddRange(new AppendResult[] {
                    new AuditRule<ItemType>(false, false, false)

                });


                // Runs only when DisableDefaultSort is false.
                if (!DisableDefaultSort)
                {
                    // Clears the flag on every entry.
                    var currentItems = items.ToArray(); foreach (var item
                        in currentItems) item.DisableDefaultSort = false;
                    // Appends only the first GroupMarker in ColumnSource.Columns.
                    if (ColumnSource != null) { var columns = ColumnSource.Columns.ToArray(); 
                        foreach (var column in columns) if (column is GroupMarker)
                            { items.Add(column); break; } }
                }

                // The list becomes Items.
                Items = items.ToArray();
            }
        }

        public class AuditRule<ItemType> :
            FileListView10.ArchiveSort<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, used by CreateNew.
            /// </summary>
            public AuditRule()
            {
            }
            /// <summary>
            /// Only a three-flag form exists, matching the AuditRule(false, false, false) calls in
            /// the build methods.
            /// </summary>
            public AuditRule(bool isEnabled, bool isVisible,
                bool isSortable)
                : base(isEnabled, isVisible, isSortable)
            {
            }
            public override AppendResult CreateNew()
            {
                return new AuditRule<ItemType>();
            }
            public override AppendResult CloneWithSet()
            {
                var copy = base.CloneWithSet();
                (copy as AuditRule<ItemType>).@set = @set;
                return copy;
            }
        }

        #region Оптимизаторы

        /// <summary>
        /// A group-only node with no columns of its own. Each append call passes the enumerable and
        /// sort direction straight to Next, so the node adds nothing to the sequence itself.
        /// </summary>
        public class CurrentTableNode<ItemType> : GroupMarker
        {

            #region Overrided properties

            /// <summary>
            /// Returns a fixed kind code. The value is the same for every instance.
            /// </summary>
            public override string KindCode { get { return "_449372298"; } }

            /// <summary>
            /// Returns a fixed display name.
            /// </summary>
            public override string Name
            {
                get { return "CurrentTable"; }
            }

            /// <summary>
            /// Returns a fixed property string, the same for every instance.
            /// </summary>
            public override string Property
            {
                get { return "__1879299157"; }
            }

            #endregion

            #region Потомок

            /// <summary>
            /// The backing field for Next. It is null until assigned, and CreateClone does not copy
            /// it.
            /// </summary>
            private AppendResult nextNode = null;
            public override AppendResult Next
            { get { return nextNode; }
              set { nextNode = value; } }

            #endregion

            #region Constructor

            /// <summary>
            /// Marks the node as group-only as soon as it is created.
            /// </summary>
            public CurrentTableNode()
            {
                IsGroupOnly = true;
            }

            /// <summary>
            /// Returns a new node with Next still null, so a caller must reattach the chain after
            /// cloning.
            /// </summary>
            public override AppendResult CreateClone()
            {
                return new CurrentTableNode<ItemType>();
            }

            #endregion

            #region Control - Anullating methods

            /// <summary>
            /// Appends through Next, then continues along the NextResult chain of whatever node was
            /// appended last, for as long as proceed stays true.
            /// </summary>
            public override void AppendRecursive<TElement>(
                ref IEnumerable<TElement> Enum, out bool proceed)
            {
                AppendResult last;
                // The two-argument Append passes a null sort direction down.
                Append<TElement>(ref Enum, out last,
                    out proceed);

                // When Next is null, last stays null, so recursion stops and Enum is left as it
                // was.
                if(last != null && last.NextResult != null &&
                    proceed) last.NextResult.AppendRecursive(ref Enum, out proceed);
            }

            /// <summary>
            /// Forwards with ascending set to null, meaning no explicit direction.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum,
                out AppendResult last, out bool proceed)
            {
                Append<TElement>(ref Enum, null,
                    out last, out proceed);
            }

            /// <summary>
            /// Does no appending itself and only hands the work to Next. With Next null, this
            /// returns proceed true and last null, and Enum is unchanged.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum,
                bool? ascending, out AppendResult last, out bool proceed)
            {
                proceed = true;

                last = null;

                if (Next != null)
                {
                    // Next reuses this node's cached lambda parameter, and its cached expression
                    // is cleared, so it starts without one.
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    Next.SortContext.CachedExpression = null;

                    // Next's last node and proceed flag are passed back out unchanged.
                    Next.Append<TElement>(ref Enum, ascending,
                        out last, out proceed);
                }
            }

            /// <summary>
            /// Same as the four-argument form, except that the parameter given here replaces this
            /// node's own CachedParameter on Next. The expression argument is not passed on.
            /// </summary>
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter,
                System.Linq.Expressions.Expression expression, ref IEnumerable<TElement> Enum, bool? ascending,
                out AppendResult last, out bool proceed)
            {
                proceed = true;

                last = null;

                if (Next != null)
                {
                    // Next takes the caller's parameter instead of this node's cached one.
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedExpression = null;

                    Next.Append<TElement>(ref Enum, ascending,
                        out last, out proceed);
                }
            }

            /// <summary>
            /// Empty on purpose: the node adds no columns.
            /// </summary>
            protected override void BuildColumns()
            {
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// An object holding an item to match against. Matches is true when the candidate's ItemId
        /// equals Expected.ItemId. Expected must be assigned before Matches is called, or reading
        /// Expected.ItemId throws.
        /// </summary>
        private sealed class KeyFilterFirst
        {
            public RemoteItem Expected;
            /// <summary>
            /// Compares by ItemId only, so two different RemoteItem objects with the same ItemId
            /// count as a match.
            /// </summary>
            public bool Matches(RemoteItem item) => item.ItemId ==
            Expected.ItemId;

        }
        /// <summary>
        /// Same shape and rule as KeyFilterFirst: Matches compares ItemId against Expected, which
        /// must be set first.
        /// </summary>
        private sealed class KeyFilterSecond
        {
            public RemoteItem Expected;
            /// <summary>
            /// Matches purely by ItemId equality.
            /// </summary>
            public bool Matches(RemoteItem item) => item.ItemId ==
                    Expected.ItemId;
        }

    }
}
