/*
 * Builds the entry lists of a set of nested generic layout types in FileQueryView, filling each
 * layout's Items array with AppendResult entries that are created anew on every build call. Each
 * build method first makes the same nine base entries. While FileSystemSyncView.IsInitialized is
 * true, it then appends a group of further entries and an ExtraNode. Last, unless
 * DisableDefaultSort is set, it clears DisableDefaultSort on the built entries and appends the
 * first GroupMarker found in ColumnSource.Columns. The layouts differ in their FileListView10 base
 * class, in which build override they use (BuildFilters, BuildColumns or BuildItems) and in their
 * sync group, where DefaultLayout, ButtonNode and ListNode each leave out their own type.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Data.Linq;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Linq;
    using System.Data.Linq.Mapping;
    using System.Xml.Serialization;
    using System.Windows.Controls;

    public partial class FileQueryView : DependencyObject, IPagedDocument
    {
        public partial class DefaultLayout<ItemType> : FileListView10.AccessedSort<ItemType>
        {
            /// <summary>
            /// Builds the entries in a fixed order: nine base entries, the sync-only group,
            /// ExtraNode, then at most one GroupMarker. Every layout below repeats these steps,
            /// differing only in which layouts appear in the sync group, so an order change here
            /// has to be made in each of them.
            /// </summary>
            protected override void BuildFilters() {
                List<AppendResult> BaseList;
                AppendResult CurrentClassName;
                // The nine base entries take indexes 0 to 8 in this same order in every layout
                // here, and ColumnGroup comes first with all four flags false. The list is created
                // on each call, so every BuildFilters run makes new entry objects instead of
                // reusing those from an earlier run.
                BaseList = new List<AppendResult>(
                    new AppendResult[] { 
                        new FileQueryView.ColumnGroup<ItemType>(false,false,false,false), 
                        new FileQueryView.AppTitleColumn<ItemType>(true,false,false,true), 
                        new FileQueryView.AppVersionColumn<ItemType>(true,false,false,true), 
                        new FileQueryView.AppCopyrightColumn<ItemType>(true,false,false,false), 
                        new FileQueryView.DescriptionNode<ItemType>(true,false,false,false), 
                        new FileQueryView.FavoriteShellEntry<ItemType>(true,false,false,true), 
                        new FileQueryView.DefaultRuleSet<ItemType>(true,false,false,true), 
                        new FileQueryView.InListRule<ItemType>(true,false,false,true), 
                        new FileQueryView.LikeRule<ItemType>(true,false,false,true),
                    });
                // The sync group adds 14 entries at indexes 9 to 22. It holds ButtonNode and
                // ListNode, which are layout types of this file, but no DefaultLayout, so this
                // layout never places an instance of its own type in its list.
                if(FileSystemSyncView.IsInitialized) {
                    BaseList.AddRange(new AppendResult[] { 
                        new FileQueryView.AssemblyNameRule<ItemType>(false,false,false,true), 
                        new FileQueryView.CompanyNameRule<ItemType>(false,false,false,true), 
                        new FileQueryView.BetweenRule<ItemType>(true,false,false,true), 
                        new FileQueryView.AndGroupRule<ItemType>(true,true,true,false), 
                        new FileQueryView.BookmarkShellEntry<ItemType>(true,false,false,false), 
                        new FileQueryView.FormNode<ItemType>(true,true,false,true), 
                        new FileQueryView.ArchiveCatalogPage<ItemType>(false,false,true,false), 
                        new FileQueryView.MethodNode<ItemType>(false,false,true,false), 
                        new FileQueryView.ButtonNode<ItemType>(true,true,true,false), 
                        new FileQueryView.ListNode<ItemType>(true,true,true,false), 
                        new FileQueryView.ArchiveEntryBuilder<ItemType>(true,true,false,false), 
                        new FileQueryView.BooleanRule<ItemType>(true,true,false,false), 
                        new FileQueryView.IdentityRule<ItemType>(true,true,false,false), 
                        new FileQueryView.FilterRuleSet<ItemType>(true,true,false,true),
                    });
                }
                // ExtraNode is gated by its own read of IsInitialized and is built with the
                // three-argument constructor. Because it comes after the sync group, it lands at
                // index 23 when sync is ready, just before any GroupMarker.
                if(FileSystemSyncView.IsInitialized) {
                    BaseList.AddRange(new AppendResult[] { 
                        new FileQueryView.ExtraNode<ItemType>(false,false,false),
                    });
                }
                // When DisableDefaultSort is set, both the reset loop and the GroupMarker step are
                // skipped. Items then holds only the built-in entries, 24 with sync ready or 9
                // without, and each keeps whatever DisableDefaultSort value it was built with.
                if(!DisableDefaultSort) {
                    foreach (AppendResult item in BaseList) {
                        // This loop runs before the extension column is added, so it clears
                        // DisableDefaultSort on the built-in entries only. An GroupMarker taken
                        // from ColumnSource keeps whatever value it already had.
                        CurrentClassName = item; CurrentClassName.DisableDefaultSort = false;
                    }
                    // A null ColumnSource skips the search, which leaves the count set by sync
                    // state alone, 24 or 9 here. Entries of Columns that are not GroupMarker are
                    // passed over without effect.
                    if(ColumnSource != null) {
                        foreach(AppendResult item in ColumnSource.Columns) {
                            CurrentClassName = item;
                            // Only the first GroupMarker in ColumnSource.Columns is appended,
                            // and the break keeps it to at most one even when the source holds
                            // several. A source with no GroupMarker adds nothing.
                            if(CurrentClassName is GroupMarker) {
                                BaseList.Add(CurrentClassName);
                                break;
                            }
                        }
                    }
                }
                // ToArray copies the list in order, so later changes to BaseList do not reach
                // Items. With sync ready and one GroupMarker in the source, this layout gets 9 +
                // 14 + 1 + 1 = 25 entries. Before sync is ready it gets 9, or 10 with the
                // extension.
                Items = BaseList.ToArray();
            }
        }
        /// <summary>
        /// Layout on the ArchiveFilter base that builds its list in BuildFilters, as DefaultLayout
        /// does, but whose sync group also holds a DefaultLayout entry. No layout in this file adds
        /// a CompactLayout to its own group.
        /// </summary>
        public class CompactLayout<ItemType> : FileListView10.ArchiveFilter<ItemType>
        {
            /// <summary>
            /// Clone uses this parameterless constructor, which leaves all setup to the base
            /// class's parameterless constructor.
            /// </summary>
            public CompactLayout() {
            }
            /// <summary>
            /// The three- and four-flag overloads pass their arguments unchanged to the matching
            /// base constructor and add nothing of their own. Wherever a layout type is listed as
            /// an entry in this file, it is built with the four-flag form.
            /// </summary>
            public CompactLayout(bool visible, bool readOnly, bool sortable) : 
                    base(visible, readOnly, sortable) {
            }
            public CompactLayout(bool visible, bool readOnly, bool extended, bool sortable) : 
                    base(visible, readOnly, extended, sortable) {
            }
            /// <summary>
            /// The copy comes from the parameterless constructor alone, so no constructor argument
            /// and no built Items of this instance are handed to it.
            /// </summary>
            public override AppendResult Clone() {
                return new FileQueryView.CompactLayout<ItemType>();
            }
            /// <summary>
            /// Runs the same steps as DefaultLayout.BuildFilters, and only the sync group differs.
            /// Traced with sync ready and a GroupMarker in ColumnSource, the result is 9 base + 15
            /// group + ExtraNode + GroupMarker = 26 entries.
            /// </summary>
            protected override void BuildFilters() {
                List<AppendResult> BaseList;
                AppendResult CurrentClassName;
                BaseList = new List<AppendResult>(
                    new AppendResult[] { 
                        new FileQueryView.ColumnGroup<ItemType>(false,false,false,false), 
                        new FileQueryView.AppTitleColumn<ItemType>(true,false,false,true), 
                        new FileQueryView.AppVersionColumn<ItemType>(true,false,false,true), 
                        new FileQueryView.AppCopyrightColumn<ItemType>(true,false,false,false), 
                        new FileQueryView.DescriptionNode<ItemType>(true,false,false,false), 
                        new FileQueryView.FavoriteShellEntry<ItemType>(true,false,false,true), 
                        new FileQueryView.DefaultRuleSet<ItemType>(true,false,false,true), 
                        new FileQueryView.InListRule<ItemType>(true,false,false,true), 
                        new FileQueryView.LikeRule<ItemType>(true,false,false,true),
                    });
                // This group has 15 entries at indexes 9 to 23. It is DefaultLayout's 14 plus a
                // DefaultLayout entry that sits after MethodNode and has all four flags false.
                if(FileSystemSyncView.IsInitialized) {
                    BaseList.AddRange(new AppendResult[] { 
                        new FileQueryView.AssemblyNameRule<ItemType>(false,false,false,true), 
                        new FileQueryView.CompanyNameRule<ItemType>(false,false,false,true), 
                        new FileQueryView.BetweenRule<ItemType>(true,false,false,true), 
                        new FileQueryView.AndGroupRule<ItemType>(true,true,true,false), 
                        new FileQueryView.BookmarkShellEntry<ItemType>(true,false,false,false), 
                        new FileQueryView.FormNode<ItemType>(true,true,false,true), 
                        new FileQueryView.ArchiveCatalogPage<ItemType>(false,false,true,false), 
                        new FileQueryView.MethodNode<ItemType>(false,false,true,false), 
                        new FileQueryView.DefaultLayout<ItemType>(false,false,false,false), 
                        new FileQueryView.ButtonNode<ItemType>(true,true,true,false), 
                        new FileQueryView.ListNode<ItemType>(true,true,true,false), 
                        new FileQueryView.ArchiveEntryBuilder<ItemType>(true,true,false,false), 
                        new FileQueryView.BooleanRule<ItemType>(true,true,false,false), 
                        new FileQueryView.IdentityRule<ItemType>(true,true,false,false), 
                        new FileQueryView.FilterRuleSet<ItemType>(true,true,false,true),
                    });
                }
                // ExtraNode follows the 15-entry group, so it sits at index 24 once sync is ready.
                if(FileSystemSyncView.IsInitialized) {
                    BaseList.AddRange(new AppendResult[] { 
                        new FileQueryView.ExtraNode<ItemType>(false,false,false),
                    });
                }
                // When this block is skipped, 25 built-in entries remain with sync ready, or 9
                // without, and no GroupMarker is added.
                if(!DisableDefaultSort) {
                    foreach (AppendResult item in BaseList) {
                        CurrentClassName = item; CurrentClassName.DisableDefaultSort = false;
                    }
                    if(ColumnSource != null) {
                        foreach(AppendResult item in ColumnSource.Columns) {
                            CurrentClassName = item;
                            // As in DefaultLayout, at most one GroupMarker is taken, and it is
                            // always the first one found.
                            if(CurrentClassName is GroupMarker) {
                                BaseList.Add(CurrentClassName);
                                break;
                            }
                        }
                    }
                }
                // Items gets a new array on each call, with 25 or 26 entries once sync is ready
                // and 9 or 10 before.
                Items = BaseList.ToArray();
            }
        }
        /// <summary>
        /// Layout on the AttributeSort base, built in BuildFilters. Other layouts in this file put
        /// it in their sync group with the flags (true,true,true,false), and its own group leaves
        /// ButtonNode out.
        /// </summary>
        public class ButtonNode<ItemType> : FileListView10.AttributeSort<ItemType>
        {
            public ButtonNode() {
            }
            public ButtonNode(bool visible, bool readOnly, bool sortable) : 
                    base(visible, readOnly, sortable) {
            }
            public ButtonNode(bool visible, bool readOnly, bool extended, bool sortable) : 
                    base(visible, readOnly, extended, sortable) {
            }
            /// <summary>
            /// As in the other layouts, Clone returns a fresh ButtonNode from the parameterless
            /// constructor and passes it none of this instance's state.
            /// </summary>
            public override AppendResult Clone() {
                return new FileQueryView.ButtonNode<ItemType>();
            }
            /// <summary>
            /// With sync ready this gives 9 base + 14 group + ExtraNode = 24 built-in entries, or
            /// 25 with a GroupMarker taken from ColumnSource.
            /// </summary>
            protected override void BuildFilters() {
                List<AppendResult> BaseList;
                AppendResult CurrentClassName;
                BaseList = new List<AppendResult>(
                    new AppendResult[] { 
                        new FileQueryView.ColumnGroup<ItemType>(false,false,false,false), 
                        new FileQueryView.AppTitleColumn<ItemType>(true,false,false,true), 
                        new FileQueryView.AppVersionColumn<ItemType>(true,false,false,true), 
                        new FileQueryView.AppCopyrightColumn<ItemType>(true,false,false,false), 
                        new FileQueryView.DescriptionNode<ItemType>(true,false,false,false), 
                        new FileQueryView.FavoriteShellEntry<ItemType>(true,false,false,true), 
                        new FileQueryView.DefaultRuleSet<ItemType>(true,false,false,true), 
                        new FileQueryView.InListRule<ItemType>(true,false,false,true), 
                        new FileQueryView.LikeRule<ItemType>(true,false,false,true),
                    });
                // This 14-entry group keeps DefaultLayout and ListNode but drops ButtonNode, so
                // ListNode comes straight after DefaultLayout.
                if(FileSystemSyncView.IsInitialized) {
                    BaseList.AddRange(new AppendResult[] { 
                        new FileQueryView.AssemblyNameRule<ItemType>(false,false,false,true), 
                        new FileQueryView.CompanyNameRule<ItemType>(false,false,false,true), 
                        new FileQueryView.BetweenRule<ItemType>(true,false,false,true), 
                        new FileQueryView.AndGroupRule<ItemType>(true,true,true,false), 
                        new FileQueryView.BookmarkShellEntry<ItemType>(true,false,false,false), 
                        new FileQueryView.FormNode<ItemType>(true,true,false,true), 
                        new FileQueryView.ArchiveCatalogPage<ItemType>(false,false,true,false), 
                        new FileQueryView.MethodNode<ItemType>(false,false,true,false), 
                        new FileQueryView.DefaultLayout<ItemType>(false,false,false,false), 
                        new FileQueryView.ListNode<ItemType>(true,true,true,false), 
                        new FileQueryView.ArchiveEntryBuilder<ItemType>(true,true,false,false), 
                        new FileQueryView.BooleanRule<ItemType>(true,true,false,false), 
                        new FileQueryView.IdentityRule<ItemType>(true,true,false,false), 
                        new FileQueryView.FilterRuleSet<ItemType>(true,true,false,true),
                    });
                }
                // ExtraNode lands at index 23 here, one place earlier than in CompactLayout,
                // because this group is one entry shorter.
                if(FileSystemSyncView.IsInitialized) {
                    BaseList.AddRange(new AppendResult[] { 
                        new FileQueryView.ExtraNode<ItemType>(false,false,false),
                    });
                }
                // The GroupMarker step also depends on this flag. With DisableDefaultSort set, the
                // list stops at 24 entries even if ColumnSource holds a GroupMarker.
                if(!DisableDefaultSort) {
                    foreach (AppendResult item in BaseList) {
                        CurrentClassName = item; CurrentClassName.DisableDefaultSort = false;
                    }
                    if(ColumnSource != null) {
                        foreach(AppendResult item in ColumnSource.Columns) {
                            CurrentClassName = item;
                            // As in DefaultLayout, at most one GroupMarker is taken, and it is
                            // always the first one found.
                            if(CurrentClassName is GroupMarker) {
                                BaseList.Add(CurrentClassName);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced as a whole and not appended to, so no entry from an earlier
                // build survives a rebuild.
                Items = BaseList.ToArray();
            }
        }
        /// <summary>
        /// Layout on the DefaultColumnSet base. It fills Items from BuildColumns instead of
        /// BuildFilters and uses the same 15-entry sync group as CompactLayout.
        /// </summary>
        public class WideLayout<ItemType> : FileListView10.DefaultColumnSet<ItemType>
        {
            public WideLayout() {
            }
            public WideLayout(bool visible, bool readOnly, bool sortable) : 
                    base(visible, readOnly, sortable) {
            }
            public WideLayout(bool visible, bool readOnly, bool extended, bool sortable) : 
                    base(visible, readOnly, extended, sortable) {
            }
            public override AppendResult Clone() {
                return new FileQueryView.WideLayout<ItemType>();
            }
            /// <summary>
            /// Runs the same steps as the BuildFilters layouts above, but inside the
            /// column-building override of its base. With sync ready the result is 25 built-in
            /// entries, plus one GroupMarker when DisableDefaultSort is clear and ColumnSource
            /// holds one.
            /// </summary>
            protected override void BuildColumns() {
                List<AppendResult> BaseList;
                AppendResult CurrentClassName;
                BaseList = new List<AppendResult>(
                    new AppendResult[] { 
                        new FileQueryView.ColumnGroup<ItemType>(false,false,false,false), 
                        new FileQueryView.AppTitleColumn<ItemType>(true,false,false,true), 
                        new FileQueryView.AppVersionColumn<ItemType>(true,false,false,true), 
                        new FileQueryView.AppCopyrightColumn<ItemType>(true,false,false,false), 
                        new FileQueryView.DescriptionNode<ItemType>(true,false,false,false), 
                        new FileQueryView.FavoriteShellEntry<ItemType>(true,false,false,true), 
                        new FileQueryView.DefaultRuleSet<ItemType>(true,false,false,true), 
                        new FileQueryView.InListRule<ItemType>(true,false,false,true), 
                        new FileQueryView.LikeRule<ItemType>(true,false,false,true),
                    });
                // Group of 15 at indexes 9 to 23, in which DefaultLayout, ButtonNode and ListNode
                // follow MethodNode in that order.
                if(FileSystemSyncView.IsInitialized) {
                    BaseList.AddRange(new AppendResult[] { 
                        new FileQueryView.AssemblyNameRule<ItemType>(false,false,false,true), 
                        new FileQueryView.CompanyNameRule<ItemType>(false,false,false,true), 
                        new FileQueryView.BetweenRule<ItemType>(true,false,false,true), 
                        new FileQueryView.AndGroupRule<ItemType>(true,true,true,false), 
                        new FileQueryView.BookmarkShellEntry<ItemType>(true,false,false,false), 
                        new FileQueryView.FormNode<ItemType>(true,true,false,true), 
                        new FileQueryView.ArchiveCatalogPage<ItemType>(false,false,true,false), 
                        new FileQueryView.MethodNode<ItemType>(false,false,true,false), 
                        new FileQueryView.DefaultLayout<ItemType>(false,false,false,false), 
                        new FileQueryView.ButtonNode<ItemType>(true,true,true,false), 
                        new FileQueryView.ListNode<ItemType>(true,true,true,false), 
                        new FileQueryView.ArchiveEntryBuilder<ItemType>(true,true,false,false), 
                        new FileQueryView.BooleanRule<ItemType>(true,true,false,false), 
                        new FileQueryView.IdentityRule<ItemType>(true,true,false,false), 
                        new FileQueryView.FilterRuleSet<ItemType>(true,true,false,true),
                    });
                }
                // ExtraNode goes to index 24 once sync is ready.
                if(FileSystemSyncView.IsInitialized) {
                    BaseList.AddRange(new AppendResult[] { 
                        new FileQueryView.ExtraNode<ItemType>(false,false,false),
                    });
                }
                if(!DisableDefaultSort) {
                    foreach (AppendResult item in BaseList) {
                        CurrentClassName = item; CurrentClassName.DisableDefaultSort = false;
                    }
                    if(ColumnSource != null) {
                        foreach(AppendResult item in ColumnSource.Columns) {
                            CurrentClassName = item;
                            // The first GroupMarker ends the walk, so one found at the front of
                            // Columns stops the loop at once. When Columns holds none, the whole
                            // collection is walked and nothing is added.
                            if(CurrentClassName is GroupMarker) {
                                BaseList.Add(CurrentClassName);
                                break;
                            }
                        }
                    }
                }
                // Items ends with 9, 10, 25 or 26 entries, depending on sync state and on whether
                // a GroupMarker was appended.
                Items = BaseList.ToArray();
            }
        }
        /// <summary>
        /// Layout on the EncryptedSort base, built in BuildColumns. Other layouts put it in their
        /// sync groups with the flags (true,true,true,false), and its own group leaves ListNode
        /// out.
        /// </summary>
        public class ListNode<ItemType> : FileListView10.EncryptedSort<ItemType>
        {
            public ListNode() {
            }
            public ListNode(bool visible, bool readOnly, bool sortable) : 
                    base(visible, readOnly, sortable) {
            }
            public ListNode(bool visible, bool readOnly, bool extended, bool sortable) : 
                    base(visible, readOnly, extended, sortable) {
            }
            public override AppendResult Clone() {
                return new FileQueryView.ListNode<ItemType>();
            }
            /// <summary>
            /// With sync ready this gives 9 + 14 + 1 = 24 built-in entries, the same count as
            /// ButtonNode, or 25 with a GroupMarker.
            /// </summary>
            protected override void BuildColumns() {
                List<AppendResult> BaseList;
                AppendResult CurrentClassName;
                BaseList = new List<AppendResult>(
                    new AppendResult[] { 
                        new FileQueryView.ColumnGroup<ItemType>(false,false,false,false), 
                        new FileQueryView.AppTitleColumn<ItemType>(true,false,false,true), 
                        new FileQueryView.AppVersionColumn<ItemType>(true,false,false,true), 
                        new FileQueryView.AppCopyrightColumn<ItemType>(true,false,false,false), 
                        new FileQueryView.DescriptionNode<ItemType>(true,false,false,false), 
                        new FileQueryView.FavoriteShellEntry<ItemType>(true,false,false,true), 
                        new FileQueryView.DefaultRuleSet<ItemType>(true,false,false,true), 
                        new FileQueryView.InListRule<ItemType>(true,false,false,true), 
                        new FileQueryView.LikeRule<ItemType>(true,false,false,true),
                    });
                // This 14-entry group keeps DefaultLayout and ButtonNode but drops ListNode, so
                // ButtonNode is followed directly by ArchiveEntryBuilder.
                if(FileSystemSyncView.IsInitialized) {
                    BaseList.AddRange(new AppendResult[] { 
                        new FileQueryView.AssemblyNameRule<ItemType>(false,false,false,true), 
                        new FileQueryView.CompanyNameRule<ItemType>(false,false,false,true), 
                        new FileQueryView.BetweenRule<ItemType>(true,false,false,true), 
                        new FileQueryView.AndGroupRule<ItemType>(true,true,true,false), 
                        new FileQueryView.BookmarkShellEntry<ItemType>(true,false,false,false), 
                        new FileQueryView.FormNode<ItemType>(true,true,false,true), 
                        new FileQueryView.ArchiveCatalogPage<ItemType>(false,false,true,false), 
                        new FileQueryView.MethodNode<ItemType>(false,false,true,false), 
                        new FileQueryView.DefaultLayout<ItemType>(false,false,false,false), 
                        new FileQueryView.ButtonNode<ItemType>(true,true,true,false), 
                        new FileQueryView.ArchiveEntryBuilder<ItemType>(true,true,false,false), 
                        new FileQueryView.BooleanRule<ItemType>(true,true,false,false), 
                        new FileQueryView.IdentityRule<ItemType>(true,true,false,false), 
                        new FileQueryView.FilterRuleSet<ItemType>(true,true,false,true),
                    });
                }
                if(FileSystemSyncView.IsInitialized) {
                    BaseList.AddRange(new AppendResult[] { 
                        new FileQueryView.ExtraNode<ItemType>(false,false,false),
                    });
                }
                // When sync is ready the ExtraNode is already in the list at this point, so the
                // reset also reaches it.
                if(!DisableDefaultSort) {
                    foreach (AppendResult item in BaseList) {
                        CurrentClassName = item; CurrentClassName.DisableDefaultSort = false;
                    }
                    if(ColumnSource != null) {
                        foreach(AppendResult item in ColumnSource.Columns) {
                            CurrentClassName = item;
                            if(CurrentClassName is GroupMarker) {
                                BaseList.Add(CurrentClassName);
                                break;
                            }
                        }
                    }
                }
                // Once sync is ready the array holds 24 or 25 entries, with ExtraNode at index 23
                // and any GroupMarker at index 24.
                Items = BaseList.ToArray();
            }
        }
        /// <summary>
        /// Layout on the HiddenSort base, built in BuildColumns, with the 15-entry sync group it
        /// shares with CompactLayout, WideLayout, PrintLayout and DetailLayout.
        /// </summary>
        public class ReadOnlyLayout<ItemType> : FileListView10.HiddenSort<ItemType>
        {
            public ReadOnlyLayout() {
            }
            public ReadOnlyLayout(bool visible, bool readOnly, bool sortable) : 
                    base(visible, readOnly, sortable) {
            }
            public ReadOnlyLayout(bool visible, bool readOnly, bool extended, bool sortable) : 
                    base(visible, readOnly, extended, sortable) {
            }
            /// <summary>
            /// Returns a new ReadOnlyLayout from the parameterless constructor, carrying none of
            /// this instance's state.
            /// </summary>
            public override AppendResult Clone() {
                return new FileQueryView.ReadOnlyLayout<ItemType>();
            }
            /// <summary>
            /// Differs from WideLayout only in its base class. The counts are 25 or 26 with sync
            /// ready and 9 or 10 without.
            /// </summary>
            protected override void BuildColumns() {
                List<AppendResult> BaseList;
                AppendResult CurrentClassName;
                BaseList = new List<AppendResult>(
                    new AppendResult[] { 
                        new FileQueryView.ColumnGroup<ItemType>(false,false,false,false), 
                        new FileQueryView.AppTitleColumn<ItemType>(true,false,false,true), 
                        new FileQueryView.AppVersionColumn<ItemType>(true,false,false,true), 
                        new FileQueryView.AppCopyrightColumn<ItemType>(true,false,false,false), 
                        new FileQueryView.DescriptionNode<ItemType>(true,false,false,false), 
                        new FileQueryView.FavoriteShellEntry<ItemType>(true,false,false,true), 
                        new FileQueryView.DefaultRuleSet<ItemType>(true,false,false,true), 
                        new FileQueryView.InListRule<ItemType>(true,false,false,true), 
                        new FileQueryView.LikeRule<ItemType>(true,false,false,true),
                    });
                // Of this group's 15 entries, DefaultLayout, ButtonNode and ListNode are layout
                // types of this file that each have an entry list of their own. ReadOnlyLayout is
                // not among them.
                if(FileSystemSyncView.IsInitialized) {
                    BaseList.AddRange(new AppendResult[] { 
                        new FileQueryView.AssemblyNameRule<ItemType>(false,false,false,true), 
                        new FileQueryView.CompanyNameRule<ItemType>(false,false,false,true), 
                        new FileQueryView.BetweenRule<ItemType>(true,false,false,true), 
                        new FileQueryView.AndGroupRule<ItemType>(true,true,true,false), 
                        new FileQueryView.BookmarkShellEntry<ItemType>(true,false,false,false), 
                        new FileQueryView.FormNode<ItemType>(true,true,false,true), 
                        new FileQueryView.ArchiveCatalogPage<ItemType>(false,false,true,false), 
                        new FileQueryView.MethodNode<ItemType>(false,false,true,false), 
                        new FileQueryView.DefaultLayout<ItemType>(false,false,false,false), 
                        new FileQueryView.ButtonNode<ItemType>(true,true,true,false), 
                        new FileQueryView.ListNode<ItemType>(true,true,true,false), 
                        new FileQueryView.ArchiveEntryBuilder<ItemType>(true,true,false,false), 
                        new FileQueryView.BooleanRule<ItemType>(true,true,false,false), 
                        new FileQueryView.IdentityRule<ItemType>(true,true,false,false), 
                        new FileQueryView.FilterRuleSet<ItemType>(true,true,false,true),
                    });
                }
                if(FileSystemSyncView.IsInitialized) {
                    BaseList.AddRange(new AppendResult[] { 
                        new FileQueryView.ExtraNode<ItemType>(false,false,false),
                    });
                }
                // The reset and the GroupMarker step both sit inside this check, so a
                // DisableDefaultSort of true leaves 25 or 9 entries.
                if(!DisableDefaultSort) {
                    foreach (AppendResult item in BaseList) {
                        CurrentClassName = item; CurrentClassName.DisableDefaultSort = false;
                    }
                    if(ColumnSource != null) {
                        foreach(AppendResult item in ColumnSource.Columns) {
                            CurrentClassName = item;
                            if(CurrentClassName is GroupMarker) {
                                BaseList.Add(CurrentClassName);
                                break;
                            }
                        }
                    }
                }
                // The built-in entries are new objects from this call, while an appended
                // GroupMarker is the one found in ColumnSource.Columns.
                Items = BaseList.ToArray();
            }
        }
        public partial class BaseEntryBuilder<ItemType> : FileListView10.OfflineFilter<ItemType>
        {
            /// <summary>
            /// The constructors of BaseEntryBuilder forward their flags to the OfflineFilter base
            /// and do nothing else.
            /// </summary>
            public BaseEntryBuilder() {
            }
            public BaseEntryBuilder(bool visible, bool readOnly, bool sortable) : 
                    base(visible, readOnly, sortable) {
            }
            public BaseEntryBuilder(bool visible, bool readOnly, bool extended, bool sortable) : 
                    base(visible, readOnly, extended, sortable) {
            }
            /// <summary>
            /// Here CreateInstance fills the role that Clone plays in the other types. It returns a
            /// new BaseEntryBuilder from the parameterless constructor, carrying none of this
            /// instance's state.
            /// </summary>
            public override AppendResult CreateInstance() {
                return new FileQueryView.BaseEntryBuilder<ItemType>();
            }
        }
        /// <summary>
        /// Layout on the NotContentIndexedFilter base that fills Items from BuildItems, the third
        /// build override name used in this file. It has the same 15-entry sync group as
        /// WideLayout.
        /// </summary>
        public class PrintLayout<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
        {
            public PrintLayout() {
            }
            public PrintLayout(bool visible, bool readOnly, bool sortable) : 
                    base(visible, readOnly, sortable) {
            }
            public PrintLayout(bool visible, bool readOnly, bool extended, bool sortable) : 
                    base(visible, readOnly, extended, sortable) {
            }
            public override AppendResult Clone() {
                return new FileQueryView.PrintLayout<ItemType>();
            }
            /// <summary>
            /// Same steps and counts as WideLayout: 25 built-in entries with sync ready, and 26
            /// when DisableDefaultSort is clear and ColumnSource offers a GroupMarker.
            /// </summary>
            protected override void BuildItems() {
                List<AppendResult> BaseList;
                AppendResult CurrentClassName;
                BaseList = new List<AppendResult>(
                    new AppendResult[] { 
                        new FileQueryView.ColumnGroup<ItemType>(false,false,false,false), 
                        new FileQueryView.AppTitleColumn<ItemType>(true,false,false,true), 
                        new FileQueryView.AppVersionColumn<ItemType>(true,false,false,true), 
                        new FileQueryView.AppCopyrightColumn<ItemType>(true,false,false,false), 
                        new FileQueryView.DescriptionNode<ItemType>(true,false,false,false), 
                        new FileQueryView.FavoriteShellEntry<ItemType>(true,false,false,true), 
                        new FileQueryView.DefaultRuleSet<ItemType>(true,false,false,true), 
                        new FileQueryView.InListRule<ItemType>(true,false,false,true), 
                        new FileQueryView.LikeRule<ItemType>(true,false,false,true),
                    });
                // Each of the two sync checks reads FileSystemSyncView.IsInitialized on its own.
                // When both reads are true, the group and ExtraNode together add 16 entries after
                // the base nine.
                if(FileSystemSyncView.IsInitialized) {
                    BaseList.AddRange(new AppendResult[] { 
                        new FileQueryView.AssemblyNameRule<ItemType>(false,false,false,true), 
                        new FileQueryView.CompanyNameRule<ItemType>(false,false,false,true), 
                        new FileQueryView.BetweenRule<ItemType>(true,false,false,true), 
                        new FileQueryView.AndGroupRule<ItemType>(true,true,true,false), 
                        new FileQueryView.BookmarkShellEntry<ItemType>(true,false,false,false), 
                        new FileQueryView.FormNode<ItemType>(true,true,false,true), 
                        new FileQueryView.ArchiveCatalogPage<ItemType>(false,false,true,false), 
                        new FileQueryView.MethodNode<ItemType>(false,false,true,false), 
                        new FileQueryView.DefaultLayout<ItemType>(false,false,false,false), 
                        new FileQueryView.ButtonNode<ItemType>(true,true,true,false), 
                        new FileQueryView.ListNode<ItemType>(true,true,true,false), 
                        new FileQueryView.ArchiveEntryBuilder<ItemType>(true,true,false,false), 
                        new FileQueryView.BooleanRule<ItemType>(true,true,false,false), 
                        new FileQueryView.IdentityRule<ItemType>(true,true,false,false), 
                        new FileQueryView.FilterRuleSet<ItemType>(true,true,false,true),
                    });
                }
                if(FileSystemSyncView.IsInitialized) {
                    BaseList.AddRange(new AppendResult[] { 
                        new FileQueryView.ExtraNode<ItemType>(false,false,false),
                    });
                }
                // Clearing the flag touches only entries already in the list, that is the base
                // nine, the group and ExtraNode when present.
                if(!DisableDefaultSort) {
                    foreach (AppendResult item in BaseList) {
                        CurrentClassName = item; CurrentClassName.DisableDefaultSort = false;
                    }
                    if(ColumnSource != null) {
                        foreach(AppendResult item in ColumnSource.Columns) {
                            CurrentClassName = item;
                            if(CurrentClassName is GroupMarker) {
                                BaseList.Add(CurrentClassName);
                                break;
                            }
                        }
                    }
                }
                // Items starts with ColumnGroup at index 0 in every case.
                Items = BaseList.ToArray();
            }
        }
        /// <summary>
        /// Layout on the NormalSort base, built in BuildColumns, with the 15-entry sync group of
        /// WideLayout and ReadOnlyLayout.
        /// </summary>
        public class DetailLayout<ItemType> : FileListView10.NormalSort<ItemType>
        {
            public DetailLayout() {
            }
            public DetailLayout(bool visible, bool readOnly, bool sortable) : 
                    base(visible, readOnly, sortable) {
            }
            public DetailLayout(bool visible, bool readOnly, bool extended, bool sortable) : 
                    base(visible, readOnly, extended, sortable) {
            }
            public override AppendResult Clone() {
                return new FileQueryView.DetailLayout<ItemType>();
            }
            /// <summary>
            /// Before sync is ready only the base nine exist. If DisableDefaultSort is clear and
            /// ColumnSource has a GroupMarker, the first one becomes index 9 and Items has 10
            /// entries.
            /// </summary>
            protected override void BuildColumns() {
                List<AppendResult> BaseList;
                AppendResult CurrentClassName;
                BaseList = new List<AppendResult>(
                    new AppendResult[] { 
                        new FileQueryView.ColumnGroup<ItemType>(false,false,false,false), 
                        new FileQueryView.AppTitleColumn<ItemType>(true,false,false,true), 
                        new FileQueryView.AppVersionColumn<ItemType>(true,false,false,true), 
                        new FileQueryView.AppCopyrightColumn<ItemType>(true,false,false,false), 
                        new FileQueryView.DescriptionNode<ItemType>(true,false,false,false), 
                        new FileQueryView.FavoriteShellEntry<ItemType>(true,false,false,true), 
                        new FileQueryView.DefaultRuleSet<ItemType>(true,false,false,true), 
                        new FileQueryView.InListRule<ItemType>(true,false,false,true), 
                        new FileQueryView.LikeRule<ItemType>(true,false,false,true),
                    });
                // With sync ready these 15 entries fill indexes 9 to 23, after the base nine and
                // before ExtraNode.
                if(FileSystemSyncView.IsInitialized) {
                    BaseList.AddRange(new AppendResult[] { 
                        new FileQueryView.AssemblyNameRule<ItemType>(false,false,false,true), 
                        new FileQueryView.CompanyNameRule<ItemType>(false,false,false,true), 
                        new FileQueryView.BetweenRule<ItemType>(true,false,false,true), 
                        new FileQueryView.AndGroupRule<ItemType>(true,true,true,false), 
                        new FileQueryView.BookmarkShellEntry<ItemType>(true,false,false,false), 
                        new FileQueryView.FormNode<ItemType>(true,true,false,true), 
                        new FileQueryView.ArchiveCatalogPage<ItemType>(false,false,true,false), 
                        new FileQueryView.MethodNode<ItemType>(false,false,true,false), 
                        new FileQueryView.DefaultLayout<ItemType>(false,false,false,false), 
                        new FileQueryView.ButtonNode<ItemType>(true,true,true,false), 
                        new FileQueryView.ListNode<ItemType>(true,true,true,false), 
                        new FileQueryView.ArchiveEntryBuilder<ItemType>(true,true,false,false), 
                        new FileQueryView.BooleanRule<ItemType>(true,true,false,false), 
                        new FileQueryView.IdentityRule<ItemType>(true,true,false,false), 
                        new FileQueryView.FilterRuleSet<ItemType>(true,true,false,true),
                    });
                }
                if(FileSystemSyncView.IsInitialized) {
                    BaseList.AddRange(new AppendResult[] { 
                        new FileQueryView.ExtraNode<ItemType>(false,false,false),
                    });
                }
                // The flag is read once here, so the reset and the GroupMarker search either both
                // run or are both skipped.
                if(!DisableDefaultSort) {
                    foreach (AppendResult item in BaseList) {
                        CurrentClassName = item; CurrentClassName.DisableDefaultSort = false;
                    }
                    // A ColumnSource whose Columns hold no GroupMarker adds nothing, so the count
                    // stays at 25 or 9.
                    if(ColumnSource != null) {
                        foreach(AppendResult item in ColumnSource.Columns) {
                            CurrentClassName = item;
                            if(CurrentClassName is GroupMarker) {
                                BaseList.Add(CurrentClassName);
                                break;
                            }
                        }
                    }
                }
                // In the final array ColumnGroup is always at index 0, and an appended
                // GroupMarker, when there is one, is always last.
                Items = BaseList.ToArray();
            }
        }
    }
}
