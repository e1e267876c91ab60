/*
 * Builds, for several nested generic classes of the view, the ordered array of child entries that
 * each one stores in its Items property. Every builder starts its list with a BasicMenuItem and,
 * each time FileSystemSyncView.IsInitialized reads true, appends one of four fixed groups of
 * sibling entries, leaving out only the class doing the building. Each entry is constructed with
 * its own set of three or four flags. When the builder's own DisableDefaultSort is false, it
 * clears that flag on every entry it created and then appends the first IShellSeparator found in
 * ColumnSource.Columns. Most classes also have a factory override that returns a new instance
 * built with the parameterless constructor.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Collections.Generic;
    using System.Windows;

    using System.Linq;


    using GarreLix.FileSystem.UI;

    using Linq = System.Linq;

    public partial class FileSystemVShellView : DependencyObject, IPagedDocument
    {
        public partial class ColumnLayout<ItemType> : FileListView.AlbumCriterion<ItemType>
        {
            /// <summary>
            /// Fills Items for a ColumnLayout, which is the one sibling missing from its own list.
            /// Traced with IsInitialized true and DisableDefaultSort false: 1 BasicMenuItem + 8 + 3
            /// + 15 + 1 GroupLayout gives 28 entries, and a separator found in ColumnSource makes
            /// 29. With IsInitialized false, only the BasicMenuItem is created, so Items holds 1
            /// entry, or 2 with a separator.
            /// </summary>
            protected override void BuildItems()
            {
                // The order of the AddRange calls below fixes the order of the final array.
                // BasicMenuItem is at index 0, the first group at 1–8, the second at 9–11, the
                // third at 12–26, GroupLayout at 27 and any separator at 28.
                List<AppendResult> entries;
                // This scratch variable is shared by both loops below. Because it is typed
                // AppendResult, each element of ColumnSource.Columns must convert to AppendResult
                // when it is assigned here.
                AppendResult entry;
                // The BasicMenuItem is added before any condition is checked, with all four flags
                // false, so the list is never empty even when nothing else is appended.
                entries = new List<AppendResult>(new AppendResult[] {
                                new BasicMenuItem<ItemType>(false, false, false, false)
                                });
                // Each of the four groups reads IsInitialized on its own. A group is appended only
                // if the flag is true at the moment of its own check.
                if (FileSystemSyncView.IsInitialized)
                {
                    // For classes whose constructors are shown in this file, the four flags go to
                    // REFRESH_ACTIONS, COMPUTE_ACTIONS, INTEGRITY_ACTIONS and DEPOSIT_ACTIONS in
                    // that order. For example, TypeLayout receives REFRESH and COMPUTE true,
                    // INTEGRITY false and DEPOSIT true.
                    entries.AddRange(new AppendResult[] {
                                    new NewMenuEntry<ItemType>(true, false, false, true),
                                    new FileMenuEntry<ItemType>(true, false, false, true),
                                    new DateLayout<ItemType>(true, false, false, true),
                                    new TypeLayout<ItemType>(true, true, false, true),
                                    new LengthLayout<ItemType>(true, true, false, false),
                                    new HelpMenuEntry<ItemType>(true, false, false, false),
                                    new PathLayout<ItemType>(true, true, false, false),
                                    new ModeLayout<ItemType>(true, false, false, true)
                                    });
                }
                // This group of three entries lands at indices 9 to 11, directly after the eight
                // layout siblings.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new AttrLayout<ItemType>(true, false, false, false),
                                    new ActionMenuItem<ItemType>(true, false, false, false),
                                    new ComboColumn<ItemType>(true, true, false, false)
                                    });
                }
                // The largest group holds fifteen entries. It is the only group that sets the
                // third flag to true on some entries (CompactShellRules, ExportMenuEntry,
                // CodecLayout, DeferredShellItem, CompactShellView).
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new ArchiveShellItem<ItemType>(false, false, false, true),
                                    new ContextMenuItem<ItemType>(false, false, false, true),
                                    new CheckedMenuItem<ItemType>(true, false, false, true),
                                    new CompactShellRules<ItemType>(true, true, true, false),
                                    new BitrateLayout<ItemType>(true, false, false, false),
                                    new ChannelLayout<ItemType>(true, true, false, true),
                                    new ExportMenuEntry<ItemType>(false, false, true, false),
                                    new CodecLayout<ItemType>(false, false, true, false),
                                    new ArchiveMenuEntry<ItemType>(false, false, false, false),
                                    new DeferredShellItem<ItemType>(true, true, true, false),
                                    new CompactShellView<ItemType>(true, true, true, false),
                                    new ExtendedColumnLayout<ItemType>(true, true, false, false),
                                    new CompactColumnLayout<ItemType>(true, true, false, false),
                                    new DiscLayout<ItemType>(true, true, false, false),
                                    new ExtendedShellItem<ItemType>(true, true, false, true)
                                    });
                }
                // GroupLayout is the only entry created with three flags, so it uses its
                // three-argument constructor. It is the last entry this method creates.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new GroupLayout<ItemType>(false, false, false)
                                    });
                }
                // The reset and the separator lookup both run only while this builder's own
                // default sort is enabled. When it is disabled, the created entries keep the flags
                // set by their constructors and no separator is appended.
                if (!DisableDefaultSort)
                {
                    // This loop covers only the entries built above. It runs before the separator
                    // is appended, so the entry taken from ColumnSource keeps its own
                    // DisableDefaultSort value.
                    foreach (var current in entries)
                    {
                        entry = current;
                        // After this step every created child has default sorting enabled,
                        // whatever its constructor arguments were.
                        entry.DisableDefaultSort = false;
                    }
                    // If ColumnSource is null, the lookup is skipped and the list ends with
                    // GroupLayout, or with BasicMenuItem when nothing else was added.
                    if (ColumnSource != null)
                    {
                        // The columns are scanned in ColumnSource order, so the earliest separator
                        // wins.
                        foreach (var candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            // A runtime type test picks out separators. Other columns are passed
                            // over and never added.
                            if (entry is IShellSeparator)
                            {
                                // This entry is the existing column object taken from
                                // ColumnSource, not a newly constructed one. It is appended after
                                // every created entry.
                                entries.Add(entry);
                                // Stopping at the first match caps the number of separators added
                                // at one.
                                break;
                            }
                        }
                    }
                }
                // Each call replaces Items with a new array built from the list, so Items shows
                // the full result only after the method finishes.
                Items = entries.ToArray();
            }
        }

        /// <summary>
        /// Entry class that builds its column set in BuildColumns, following the same steps as
        /// ColumnLayout.BuildItems but with its own sibling list.
        /// </summary>
        public class FileMenuEntry<ItemType> : FileListView.GenreCriterion<ItemType>
        {
            /// <summary>
            /// This parameterless constructor is the one CreateEmpty uses, so instances made there
            /// take the base class defaults for every flag.
            /// </summary>
            public FileMenuEntry() { }
            /// <summary>
            /// Passes the three flags unchanged to the base constructor, in the same order.
            /// </summary>
            public FileMenuEntry(bool REFRESH_ACTIONS, bool COMPUTE_ACTIONS, bool DEPOSIT_ACTIONS) : base(REFRESH_ACTIONS, COMPUTE_ACTIONS, DEPOSIT_ACTIONS) { }
            /// <summary>
            /// Passes the four flags unchanged to the base constructor. The builders above call
            /// this overload with values such as (true, false, false, true).
            /// </summary>
            public FileMenuEntry(bool REFRESH_ACTIONS, bool COMPUTE_ACTIONS, bool INTEGRITY_ACTIONS, bool DEPOSIT_ACTIONS) : base(REFRESH_ACTIONS, COMPUTE_ACTIONS, INTEGRITY_ACTIONS, DEPOSIT_ACTIONS) { }
            /// <summary>
            /// Returns a new, unconfigured FileMenuEntry of the same ItemType. The builder's result
            /// is not carried over, because only the parameterless constructor runs.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                return new FileSystemVShellView.FileMenuEntry<ItemType>();
            }

            /// <summary>
            /// Builds the same 28-entry layout as ColumnLayout.BuildItems, but FileMenuEntry is
            /// left out of its own list. ColumnLayout takes index 2 with flags (true, false, false,
            /// true), so the indices of the other entries stay the same.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> entries;
                AppendResult entry;
                entries = new List<AppendResult>(new AppendResult[] {
                                new BasicMenuItem<ItemType>(false, false, false, false)
                                });
                // Only this first group differs from one builder to the next. The groups that
                // follow are identical in content and order in every builder in this file.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new NewMenuEntry<ItemType>(true, false, false, true),
                                    new ColumnLayout<ItemType>(true, false, false, true),
                                    new DateLayout<ItemType>(true, false, false, true),
                                    new TypeLayout<ItemType>(true, true, false, true),
                                    new LengthLayout<ItemType>(true, true, false, false),
                                    new HelpMenuEntry<ItemType>(true, false, false, false),
                                    new PathLayout<ItemType>(true, true, false, false),
                                    new ModeLayout<ItemType>(true, false, false, true)
                                    });
                }
                // Same three entries as the other builders, placed right after the eight layout
                // siblings.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new AttrLayout<ItemType>(true, false, false, false),
                                    new ActionMenuItem<ItemType>(true, false, false, false),
                                    new ComboColumn<ItemType>(true, true, false, false)
                                    });
                }
                // Fifteen entries follow, taking indices 12 to 26 when every group was added.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new ArchiveShellItem<ItemType>(false, false, false, true),
                                    new ContextMenuItem<ItemType>(false, false, false, true),
                                    new CheckedMenuItem<ItemType>(true, false, false, true),
                                    new CompactShellRules<ItemType>(true, true, true, false),
                                    new BitrateLayout<ItemType>(true, false, false, false),
                                    new ChannelLayout<ItemType>(true, true, false, true),
                                    new ExportMenuEntry<ItemType>(false, false, true, false),
                                    new CodecLayout<ItemType>(false, false, true, false),
                                    new ArchiveMenuEntry<ItemType>(false, false, false, false),
                                    new DeferredShellItem<ItemType>(true, true, true, false),
                                    new CompactShellView<ItemType>(true, true, true, false),
                                    new ExtendedColumnLayout<ItemType>(true, true, false, false),
                                    new CompactColumnLayout<ItemType>(true, true, false, false),
                                    new DiscLayout<ItemType>(true, true, false, false),
                                    new ExtendedShellItem<ItemType>(true, true, false, true)
                                    });
                }
                // The single GroupLayout entry is appended last among the created entries.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new GroupLayout<ItemType>(false, false, false)
                                    });
                }
                // Re-enables default sort on every created entry, then looks for a separator, both
                // only while this instance's DisableDefaultSort is false.
                if (!DisableDefaultSort)
                {
                    foreach (var current in entries)
                    {
                        entry = current;
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // Only the first IShellSeparator in ColumnSource.Columns is taken.
                        foreach (var candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            if (entry is IShellSeparator)
                            {
                                entries.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Replaces Items with a new array built from the list, including any separator.
                Items = entries.ToArray();
            }
        }

        /// <summary>
        /// Sibling class that builds its column list without a DateLayout entry, in the same order
        /// as FileMenuEntry.BuildColumns.
        /// </summary>
        public class DateLayout<ItemType> : FileListView.AudioAuthorSortColumn<ItemType>
        {
            /// <summary>
            /// Used by CreateNew, so a new copy starts from the base class defaults.
            /// </summary>
            public DateLayout() { }
            /// <summary>
            /// Three-flag overload, passed straight to the base constructor.
            /// </summary>
            public DateLayout(bool REFRESH_ACTIONS, bool COMPUTE_ACTIONS, bool DEPOSIT_ACTIONS)
                : base(REFRESH_ACTIONS, COMPUTE_ACTIONS, DEPOSIT_ACTIONS)
            { }
            /// <summary>
            /// Four-flag overload. In the sibling builders, DateLayout is always created with
            /// REFRESH and DEPOSIT true and the other two false.
            /// </summary>
            public DateLayout(bool REFRESH_ACTIONS, bool COMPUTE_ACTIONS, bool INTEGRITY_ACTIONS, bool DEPOSIT_ACTIONS) : base(REFRESH_ACTIONS, COMPUTE_ACTIONS, INTEGRITY_ACTIONS, DEPOSIT_ACTIONS) { }
            /// <summary>
            /// Returns a new DateLayout built with the parameterless constructor, so no flag values
            /// are copied from this instance.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new FileSystemVShellView.DateLayout<ItemType>();
            }

            /// <summary>
            /// Gives the same counts as the other builders: 28 created entries when every group is
            /// added, or 1 when none are. At index 2 is ColumnLayout and at index 3 is
            /// FileMenuEntry, which fill the place DateLayout holds in other lists.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> entries;
                AppendResult entry;
                entries = new List<AppendResult>(new AppendResult[] {
                                new BasicMenuItem<ItemType>(false, false, false, false)
                                });
                // The eight-entry sibling group for this class goes from NewMenuEntry to
                // ModeLayout, with DateLayout left out.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new NewMenuEntry<ItemType>(true, false, false, true),
                                    new ColumnLayout<ItemType>(true, false, false, true),
                                    new FileMenuEntry<ItemType>(true, false, false, true),
                                    new TypeLayout<ItemType>(true, true, false, true),
                                    new LengthLayout<ItemType>(true, true, false, false),
                                    new HelpMenuEntry<ItemType>(true, false, false, false),
                                    new PathLayout<ItemType>(true, true, false, false),
                                    new ModeLayout<ItemType>(true, false, false, true)
                                    });
                }
                // A later read of IsInitialized decides this group on its own.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new AttrLayout<ItemType>(true, false, false, false),
                                    new ActionMenuItem<ItemType>(true, false, false, false),
                                    new ComboColumn<ItemType>(true, true, false, false)
                                    });
                }
                // This group adds the same fifteen entries with the same flags as in every other
                // builder.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new ArchiveShellItem<ItemType>(false, false, false, true),
                                    new ContextMenuItem<ItemType>(false, false, false, true),
                                    new CheckedMenuItem<ItemType>(true, false, false, true),
                                    new CompactShellRules<ItemType>(true, true, true, false),
                                    new BitrateLayout<ItemType>(true, false, false, false),
                                    new ChannelLayout<ItemType>(true, true, false, true),
                                    new ExportMenuEntry<ItemType>(false, false, true, false),
                                    new CodecLayout<ItemType>(false, false, true, false),
                                    new ArchiveMenuEntry<ItemType>(false, false, false, false),
                                    new DeferredShellItem<ItemType>(true, true, true, false),
                                    new CompactShellView<ItemType>(true, true, true, false),
                                    new ExtendedColumnLayout<ItemType>(true, true, false, false),
                                    new CompactColumnLayout<ItemType>(true, true, false, false),
                                    new DiscLayout<ItemType>(true, true, false, false),
                                    new ExtendedShellItem<ItemType>(true, true, false, true)
                                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new GroupLayout<ItemType>(false, false, false)
                                    });
                }
                // The flag checked here belongs to the DateLayout being built, not to any child.
                if (!DisableDefaultSort)
                {
                    foreach (var current in entries)
                    {
                        entry = current;
                        // Writing false here overrides whatever DisableDefaultSort value each
                        // child's constructor set.
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // ColumnSource must be non-null to reach this loop. An empty Columns
                        // sequence adds nothing.
                        foreach (var candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            if (entry is IShellSeparator)
                            {
                                entries.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // The finished array, in the order listed above, becomes this instance's Items.
                Items = entries.ToArray();
            }
        }

        /// <summary>
        /// Sibling class whose BuildColumns leaves TypeLayout out of the first group and otherwise
        /// matches the other builders.
        /// </summary>
        public class TypeLayout<ItemType> : FileListView.AudioLengthSortColumn<ItemType>
        {
            /// <summary>
            /// Parameterless form used by CreateNew.
            /// </summary>
            public TypeLayout() { }
            public TypeLayout(bool REFRESH_ACTIONS, bool COMPUTE_ACTIONS, bool DEPOSIT_ACTIONS) : base(REFRESH_ACTIONS, COMPUTE_ACTIONS, DEPOSIT_ACTIONS) { }
            /// <summary>
            /// In the other builders, TypeLayout is created here with REFRESH and COMPUTE true,
            /// INTEGRITY false and DEPOSIT true.
            /// </summary>
            public TypeLayout(bool REFRESH_ACTIONS, bool COMPUTE_ACTIONS, bool INTEGRITY_ACTIONS, bool DEPOSIT_ACTIONS) : base(REFRESH_ACTIONS, COMPUTE_ACTIONS, INTEGRITY_ACTIONS, DEPOSIT_ACTIONS) { }
            /// <summary>
            /// Each call returns a new, separate instance rather than this one.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new FileSystemVShellView.TypeLayout<ItemType>();
            }

            /// <summary>
            /// DateLayout takes index 4 here with flags (true, false, false, true). LengthLayout
            /// follows at index 5.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> entries;
                AppendResult entry;
                entries = new List<AppendResult>(new AppendResult[] {
                                new BasicMenuItem<ItemType>(false, false, false, false)
                                });
                // The first group has eight entries, so the indices of later groups stay the same
                // in every builder.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new NewMenuEntry<ItemType>(true, false, false, true),
                                    new ColumnLayout<ItemType>(true, false, false, true),
                                    new FileMenuEntry<ItemType>(true, false, false, true),
                                    new DateLayout<ItemType>(true, false, false, true),
                                    new LengthLayout<ItemType>(true, true, false, false),
                                    new HelpMenuEntry<ItemType>(true, false, false, false),
                                    new PathLayout<ItemType>(true, true, false, false),
                                    new ModeLayout<ItemType>(true, false, false, true)
                                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new AttrLayout<ItemType>(true, false, false, false),
                                    new ActionMenuItem<ItemType>(true, false, false, false),
                                    new ComboColumn<ItemType>(true, true, false, false)
                                    });
                }
                // Unlike the first group, these fifteen entries do not depend on which class is
                // building.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new ArchiveShellItem<ItemType>(false, false, false, true),
                                    new ContextMenuItem<ItemType>(false, false, false, true),
                                    new CheckedMenuItem<ItemType>(true, false, false, true),
                                    new CompactShellRules<ItemType>(true, true, true, false),
                                    new BitrateLayout<ItemType>(true, false, false, false),
                                    new ChannelLayout<ItemType>(true, true, false, true),
                                    new ExportMenuEntry<ItemType>(false, false, true, false),
                                    new CodecLayout<ItemType>(false, false, true, false),
                                    new ArchiveMenuEntry<ItemType>(false, false, false, false),
                                    new DeferredShellItem<ItemType>(true, true, true, false),
                                    new CompactShellView<ItemType>(true, true, true, false),
                                    new ExtendedColumnLayout<ItemType>(true, true, false, false),
                                    new CompactColumnLayout<ItemType>(true, true, false, false),
                                    new DiscLayout<ItemType>(true, true, false, false),
                                    new ExtendedShellItem<ItemType>(true, true, false, true)
                                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new GroupLayout<ItemType>(false, false, false)
                                    });
                }
                // If this TypeLayout has DisableDefaultSort set, the children's constructor
                // defaults remain in force.
                if (!DisableDefaultSort)
                {
                    foreach (var current in entries)
                    {
                        entry = current;
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (var candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            // Columns that are not IShellSeparator are skipped without effect.
                            if (entry is IShellSeparator)
                            {
                                entries.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Publishes the result. Calling the method again builds a new set of child
                // instances.
                Items = entries.ToArray();
            }
        }

        /// <summary>
        /// Sibling class that fills Items from InitializeRules instead of BuildColumns, using the
        /// same steps.
        /// </summary>
        public class LengthLayout<ItemType> : FileListView.AudioTrackNumberSortColumn<ItemType>
        {
            /// <summary>
            /// Parameterless form used by CreateNew.
            /// </summary>
            public LengthLayout()
            {
            }
            public LengthLayout(bool REFRESH_ACTIONS, bool COMPUTE_ACTIONS, bool DEPOSIT_ACTIONS) : base(REFRESH_ACTIONS, COMPUTE_ACTIONS, DEPOSIT_ACTIONS) { }
            /// <summary>
            /// In the other builders, LengthLayout is created here with REFRESH and COMPUTE true
            /// and the last two flags false.
            /// </summary>
            public LengthLayout(bool REFRESH_ACTIONS, bool COMPUTE_ACTIONS, bool INTEGRITY_ACTIONS, bool DEPOSIT_ACTIONS) : base(REFRESH_ACTIONS, COMPUTE_ACTIONS, INTEGRITY_ACTIONS, DEPOSIT_ACTIONS) { }
            /// <summary>
            /// Returns a new LengthLayout of the same ItemType.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new FileSystemVShellView.LengthLayout<ItemType>();
            }

            /// <summary>
            /// The first group leaves out LengthLayout, and TypeLayout moves to index 5. With
            /// IsInitialized true, ColumnSource non-null and one separator in Columns, Items ends
            /// with 29 entries and the separator last.
            /// </summary>
            protected override void InitializeRules()
            {
                List<AppendResult> entries;
                AppendResult entry;
                entries = new List<AppendResult>(new AppendResult[] {
                                new BasicMenuItem<ItemType>(false, false, false, false)
                                });
                // Each group below is guarded by its own IsInitialized check, matching the other
                // builders.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new NewMenuEntry<ItemType>(true, false, false, true),
                                    new ColumnLayout<ItemType>(true, false, false, true),
                                    new FileMenuEntry<ItemType>(true, false, false, true),
                                    new DateLayout<ItemType>(true, false, false, true),
                                    new TypeLayout<ItemType>(true, true, false, true),
                                    new HelpMenuEntry<ItemType>(true, false, false, false),
                                    new PathLayout<ItemType>(true, true, false, false),
                                    new ModeLayout<ItemType>(true, false, false, true)
                                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new AttrLayout<ItemType>(true, false, false, false),
                                    new ActionMenuItem<ItemType>(true, false, false, false),
                                    new ComboColumn<ItemType>(true, true, false, false)
                                    });
                }
                // The group with every feature entry has fifteen entries, placed after the three
                // at indices 9 to 11.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new ArchiveShellItem<ItemType>(false, false, false, true),
                                    new ContextMenuItem<ItemType>(false, false, false, true),
                                    new CheckedMenuItem<ItemType>(true, false, false, true),
                                    new CompactShellRules<ItemType>(true, true, true, false),
                                    new BitrateLayout<ItemType>(true, false, false, false),
                                    new ChannelLayout<ItemType>(true, true, false, true),
                                    new ExportMenuEntry<ItemType>(false, false, true, false),
                                    new CodecLayout<ItemType>(false, false, true, false),
                                    new ArchiveMenuEntry<ItemType>(false, false, false, false),
                                    new DeferredShellItem<ItemType>(true, true, true, false),
                                    new CompactShellView<ItemType>(true, true, true, false),
                                    new ExtendedColumnLayout<ItemType>(true, true, false, false),
                                    new CompactColumnLayout<ItemType>(true, true, false, false),
                                    new DiscLayout<ItemType>(true, true, false, false),
                                    new ExtendedShellItem<ItemType>(true, true, false, true)
                                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new GroupLayout<ItemType>(false, false, false)
                                    });
                }
                // Only this instance's DisableDefaultSort controls the reset and the separator
                // lookup.
                if (!DisableDefaultSort)
                {
                    foreach (var current in entries)
                    {
                        entry = current;
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (var candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            // The first separator found stops the scan, so separators after it in
                            // Columns are ignored.
                            if (entry is IShellSeparator)
                            {
                                entries.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // The final array, with the separator (if any) as the last element.
                Items = entries.ToArray();
            }
        }

        /// <summary>
        /// Sibling class whose InitializeRules leaves HelpMenuEntry out of the first group.
        /// </summary>
        public class HelpMenuEntry<ItemType> : FileListView.AlbumAuthorSortRule<ItemType>
        {
            /// <summary>
            /// Parameterless form returned by CreateEmpty.
            /// </summary>
            public HelpMenuEntry()
            {
            }
            public HelpMenuEntry(bool REFRESH_ACTIONS, bool COMPUTE_ACTIONS, bool DEPOSIT_ACTIONS) : base(REFRESH_ACTIONS, COMPUTE_ACTIONS, DEPOSIT_ACTIONS) { }
            /// <summary>
            /// In the other builders, HelpMenuEntry is always created with only REFRESH set to
            /// true.
            /// </summary>
            public HelpMenuEntry(bool REFRESH_ACTIONS, bool COMPUTE_ACTIONS, bool INTEGRITY_ACTIONS, bool DEPOSIT_ACTIONS) : base(REFRESH_ACTIONS, COMPUTE_ACTIONS, INTEGRITY_ACTIONS, DEPOSIT_ACTIONS) { }
            /// <summary>
            /// Returns a new HelpMenuEntry instead of a copy, so rules built on this instance are
            /// not shared with it.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                return new FileSystemVShellView.HelpMenuEntry<ItemType>();
            }

            /// <summary>
            /// Same steps as the other builders. PathLayout moves up to index 7, next to
            /// LengthLayout at 6, because HelpMenuEntry is left out.
            /// </summary>
            protected override void InitializeRules()
            {
                List<AppendResult> entries;
                AppendResult entry;
                entries = new List<AppendResult>(new AppendResult[] {
                                new BasicMenuItem<ItemType>(false, false, false, false)
                                });
                // NewMenuEntry stays at index 1 in every builder, since it is always the first
                // sibling added.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new NewMenuEntry<ItemType>(true, false, false, true),
                                    new ColumnLayout<ItemType>(true, false, false, true),
                                    new FileMenuEntry<ItemType>(true, false, false, true),
                                    new DateLayout<ItemType>(true, false, false, true),
                                    new TypeLayout<ItemType>(true, true, false, true),
                                    new LengthLayout<ItemType>(true, true, false, false),
                                    new PathLayout<ItemType>(true, true, false, false),
                                    new ModeLayout<ItemType>(true, false, false, true)
                                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new AttrLayout<ItemType>(true, false, false, false),
                                    new ActionMenuItem<ItemType>(true, false, false, false),
                                    new ComboColumn<ItemType>(true, true, false, false)
                                    });
                }
                // These fifteen entries are added in the same order here as in every other
                // builder.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new ArchiveShellItem<ItemType>(false, false, false, true),
                                    new ContextMenuItem<ItemType>(false, false, false, true),
                                    new CheckedMenuItem<ItemType>(true, false, false, true),
                                    new CompactShellRules<ItemType>(true, true, true, false),
                                    new BitrateLayout<ItemType>(true, false, false, false),
                                    new ChannelLayout<ItemType>(true, true, false, true),
                                    new ExportMenuEntry<ItemType>(false, false, true, false),
                                    new CodecLayout<ItemType>(false, false, true, false),
                                    new ArchiveMenuEntry<ItemType>(false, false, false, false),
                                    new DeferredShellItem<ItemType>(true, true, true, false),
                                    new CompactShellView<ItemType>(true, true, true, false),
                                    new ExtendedColumnLayout<ItemType>(true, true, false, false),
                                    new CompactColumnLayout<ItemType>(true, true, false, false),
                                    new DiscLayout<ItemType>(true, true, false, false),
                                    new ExtendedShellItem<ItemType>(true, true, false, true)
                                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new GroupLayout<ItemType>(false, false, false)
                                    });
                }
                // The separator lookup below runs only on this branch, so disabling default sort
                // also leaves out the separator.
                if (!DisableDefaultSort)
                {
                    foreach (var current in entries)
                    {
                        entry = current;
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        // The scan stops after the first IShellSeparator is added.
                        foreach (var candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            if (entry is IShellSeparator)
                            {
                                entries.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Items is assigned once at the end, after all appends.
                Items = entries.ToArray();
            }
        }

        /// <summary>
        /// Sibling class whose InitializeRules leaves PathLayout out of the first group.
        /// </summary>
        public class PathLayout<ItemType> : FileListView.BitRateSortRule<ItemType>
        {
            /// <summary>
            /// Parameterless form used by CreateEmpty.
            /// </summary>
            public PathLayout()
            {
            }
            public PathLayout(bool REFRESH_ACTIONS, bool COMPUTE_ACTIONS, bool DEPOSIT_ACTIONS) : base(REFRESH_ACTIONS, COMPUTE_ACTIONS, DEPOSIT_ACTIONS) { }
            /// <summary>
            /// In the other builders, PathLayout is created here with REFRESH and COMPUTE true and
            /// the last two flags false.
            /// </summary>
            public PathLayout(bool REFRESH_ACTIONS, bool COMPUTE_ACTIONS, bool INTEGRITY_ACTIONS, bool DEPOSIT_ACTIONS) : base(REFRESH_ACTIONS, COMPUTE_ACTIONS, INTEGRITY_ACTIONS, DEPOSIT_ACTIONS) { }
            /// <summary>
            /// Returns a new PathLayout of the same ItemType, set up only by the parameterless
            /// constructor.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                return new FileSystemVShellView.PathLayout<ItemType>();
            }

            /// <summary>
            /// Follows the same steps as the other builders. HelpMenuEntry sits at index 7 and
            /// ModeLayout at 8, right before the three-entry group.
            /// </summary>
            protected override void InitializeRules()
            {
                List<AppendResult> entries;
                AppendResult entry;
                entries = new List<AppendResult>(new AppendResult[] {
                                new BasicMenuItem<ItemType>(false, false, false, false)
                                });
                // When IsInitialized is false at every check, only BasicMenuItem and possibly a
                // separator make up Items.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new NewMenuEntry<ItemType>(true, false, false, true),
                                    new ColumnLayout<ItemType>(true, false, false, true),
                                    new FileMenuEntry<ItemType>(true, false, false, true),
                                    new DateLayout<ItemType>(true, false, false, true),
                                    new TypeLayout<ItemType>(true, true, false, true),
                                    new LengthLayout<ItemType>(true, true, false, false),
                                    new HelpMenuEntry<ItemType>(true, false, false, false),
                                    new ModeLayout<ItemType>(true, false, false, true)
                                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new AttrLayout<ItemType>(true, false, false, false),
                                    new ActionMenuItem<ItemType>(true, false, false, false),
                                    new ComboColumn<ItemType>(true, true, false, false)
                                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new ArchiveShellItem<ItemType>(false, false, false, true),
                                    new ContextMenuItem<ItemType>(false, false, false, true),
                                    new CheckedMenuItem<ItemType>(true, false, false, true),
                                    new CompactShellRules<ItemType>(true, true, true, false),
                                    new BitrateLayout<ItemType>(true, false, false, false),
                                    new ChannelLayout<ItemType>(true, true, false, true),
                                    new ExportMenuEntry<ItemType>(false, false, true, false),
                                    new CodecLayout<ItemType>(false, false, true, false),
                                    new ArchiveMenuEntry<ItemType>(false, false, false, false),
                                    new DeferredShellItem<ItemType>(true, true, true, false),
                                    new CompactShellView<ItemType>(true, true, true, false),
                                    new ExtendedColumnLayout<ItemType>(true, true, false, false),
                                    new CompactColumnLayout<ItemType>(true, true, false, false),
                                    new DiscLayout<ItemType>(true, true, false, false),
                                    new ExtendedShellItem<ItemType>(true, true, false, true)
                                    });
                }
                // GroupLayout uses the three-flag constructor with all flags false.
                if (FileSystemSyncView.IsInitialized)
                {
                    entries.AddRange(new AppendResult[] {
                                    new GroupLayout<ItemType>(false, false, false)
                                    });
                }
                // This test controls both the reset of the children's flags and whether a
                // separator is added.
                if (!DisableDefaultSort)
                {
                    foreach (var current in entries)
                    {
                        entry = current;
                        entry.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (var candidate in ColumnSource.Columns)
                        {
                            entry = candidate;
                            if (entry is IShellSeparator)
                            {
                                entries.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Stores the built list as an array in Items.
                Items = entries.ToArray();
            }
        }

        public partial class ModeLayout<ItemType> : FileListView.PropertySortColumn<ItemType>
        {
            /// <summary>
            /// ModeLayout appears in every builder's first group but builds no list of its own
            /// here. Only its constructors and factory are defined in this part.
            /// </summary>
            public ModeLayout() { }
            public ModeLayout(bool REFRESH_ACTIONS, bool COMPUTE_ACTIONS, bool DEPOSIT_ACTIONS) : base(REFRESH_ACTIONS, COMPUTE_ACTIONS, DEPOSIT_ACTIONS) { }
            /// <summary>
            /// The builders create it with REFRESH and DEPOSIT true and the middle two flags false.
            /// </summary>
            public ModeLayout(bool REFRESH_ACTIONS, bool COMPUTE_ACTIONS, bool INTEGRITY_ACTIONS, bool DEPOSIT_ACTIONS) : base(REFRESH_ACTIONS, COMPUTE_ACTIONS, INTEGRITY_ACTIONS, DEPOSIT_ACTIONS) { }
            /// <summary>
            /// Returns a new ModeLayout built with the parameterless constructor.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                return new FileSystemVShellView.ModeLayout<ItemType>();
            }
        }
    }
}
