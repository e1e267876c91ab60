/*
 * Builds the list of SortCriterion entries that eight nested generic criterion types publish
 * through their Items array, and lets each type produce a fresh instance of itself. Every builder
 * override starts from the same nine entries. While FileSystemSyncView.IsInitialized is true it
 * adds a larger block and then ExtraNode. When the instance's own DisableDefaultSort is false, it
 * clears that flag on every built entry and appends the first GroupMarker found in
 * SortSource.Criteria. The larger block leaves out the builder's own type wherever that type
 * belongs to it, and DefaultLayout contributes only constructors and Clone here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    #region Classes

    public partial class FileQueryView : DependencyObject, IPagedDocument
    {
        #region Определения типов

        public partial class BetweenRule<ItemType> : FileListView10.FolderFilter<ItemType>
        {
            /// <summary>
            /// Fills Items for BetweenRule. With FileSystemSyncView.IsInitialized true, the list
            /// holds 9 base entries, 14 block entries and ExtraNode, 24 in all. With it false, only
            /// the 9 base entries remain. Either total grows by one when DisableDefaultSort is
            /// false and SortSource supplies a GroupMarker, so the possible sizes are 9, 10, 24 or
            /// 25.
            /// </summary>
            protected override void BuildEntries()
            {
                // Working list that grows in the order written, so Items keeps that order: base
                // entries first, then the block, then ExtraNode, then any marker.
                List<SortCriterion> entries;
                // Local reused by both loops below to reach each criterion through the
                // SortCriterion type.
                SortCriterion entry;
                
                // The nine base entries every builder in this file starts with, ColumnGroup first
                // and LikeRule last. Each takes four boolean arguments, and only ColumnGroup gets
                // all four false.
                entries = new List<SortCriterion>(new SortCriterion[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ColumnGroup<ItemType>(false,false,false,false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppTitleColumn<ItemType>(true,false,false,true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppVersionColumn<ItemType>(true,false,false,true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppCopyrightColumn<ItemType>(true,false,false,false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DescriptionNode<ItemType>(true,false,false,false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FavoriteShellEntry<ItemType>(true,false,false,true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultRuleSet<ItemType>(true,false,false,true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.InListRule<ItemType>(true,false,false,true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.LikeRule<ItemType>(true,false,false,true)});
                // The block exists only while FileSystemSyncView.IsInitialized is true; otherwise
                // the page offers only the nine base entries.
                if (FileSystemSyncView.IsInitialized)
                {
                    // Fourteen entries; BetweenRule is the one left out here. AndGroupRule,
                    // ButtonNode and ListNode are the only ones given true for all of the first
                    // three arguments. DefaultLayout gets all four false, which by its shown
                    // constructor means isVisible, isSortable, isGroupable and isDefault are all
                    // false.
                    entries.AddRange(new SortCriterion[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AssemblyNameRule<ItemType>(false,false,false,true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.CompanyNameRule<ItemType>(false,false,false,true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AndGroupRule<ItemType>(true,true,true,false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BookmarkShellEntry<ItemType>(true,false,false,false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FormNode<ItemType>(true,true,false,true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveCatalogPage<ItemType>(false,false,true,false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.MethodNode<ItemType>(false,false,true,false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultLayout<ItemType>(false,false,false,false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ButtonNode<ItemType>(true,true,true,false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ListNode<ItemType>(true,true,true,false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveEntryBuilder<ItemType>(true,true,false,false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BooleanRule<ItemType>(true,true,false,false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.IdentityRule<ItemType>(true,true,false,false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FilterRuleSet<ItemType>(true,true,false,true)});
                }
                
                // Tested separately from the block above, so when ExtraNode is added it sits after
                // the fourteen block entries and before any GroupMarker appended later.
                if (FileSystemSyncView.IsInitialized)
                {
                    // ExtraNode is the only entry in any builder here that is created with three
                    // arguments instead of four.
                    entries.AddRange(new SortCriterion[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ExtraNode<ItemType>(false,false,false)});
                }
                
                // When this instance's DisableDefaultSort is true, the built entries keep whatever
                // flag their constructors left and no GroupMarker is taken from SortSource; both
                // steps below run only when it is false.
                if (!DisableDefaultSort)
                {
                    // Clears the flag on every built entry so each one matches this instance's
                    // setting. This loop runs before the marker is appended, so the marker's own
                    // flag is left as SortSource had it.
                    foreach (SortCriterion item in  entries)
                    {
                        // List elements are references, so setting the flag through this local
                        // changes the entry stored in the list.
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }
                    
                    // Without a SortSource nothing more is appended, and the entries end with
                    // ExtraNode or, when the sync view is not initialized, with LikeRule.
                    if (SortSource != null)
                    {
                        // Scans the criteria in their order. For example, with criteria [X,
                        // GroupMarker A, GroupMarker B], only A is appended, and it becomes the
                        // last element of Items.
                        foreach (SortCriterion criterion in SortSource.Criteria)
                        {
                            entry = criterion;
                            // Matches by runtime type, so any subclass of GroupMarker also
                            // qualifies.
                            if (entry is GroupMarker)
                            {
                                // The appended marker is the object taken from
                                // SortSource.Criteria, not one built here.
                                entries.Add(entry);
                                // Leaving after the first match keeps the count of appended
                                // markers at zero or one.
                                break;
                            }
                        }
                    }
                }
                // Snapshots the list into a new array and replaces Items with it; later changes to
                // the local list would not reach Items.
                Items = entries.ToArray();
            }
        }

        /// <summary>
        /// Derives from FileListView10.ExtensionSort. Its entry list matches BetweenRule's except
        /// that the block holds BetweenRule instead of AndGroupRule.
        /// </summary>
        public class AndGroupRule<ItemType> : FileListView10.ExtensionSort<ItemType>
        {
            /// <summary>
            /// Parameterless form used by CreateVariant; the flags come from the base parameterless
            /// constructor.
            /// </summary>
            public AndGroupRule() { }
            /// <summary>
            /// Three-flag form passed to the base unchanged, with no groupable argument.
            /// </summary>
            public AndGroupRule(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault) { }
            /// <summary>
            /// Four-flag form. The builders in this file create AndGroupRule with isVisible,
            /// isSortable and isGroupable true and isDefault false.
            /// </summary>
            public AndGroupRule(bool isVisible, bool isSortable, bool isGroupable, bool isDefault) : base(isVisible, isSortable, isGroupable, isDefault) { }

            /// <summary>
            /// Returns a new AndGroupRule from the parameterless constructor, so the flags given to
            /// this instance are not passed on. This type and FullCatalogPage name this override
            /// CreateVariant, while the others name it Clone.
            /// </summary>
            public override SortCriterion CreateVariant() { return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AndGroupRule<ItemType>(); }

            /// <summary>
            /// Same steps as BetweenRule's builder: 9 base entries, then 14 block entries and
            /// ExtraNode while FileSystemSyncView.IsInitialized is true, giving 24, then an
            /// optional GroupMarker.
            /// </summary>
            protected override void BuildEntries()
            {
                // Built fresh on each call, so repeated calls do not accumulate entries.
                List<SortCriterion> entries;
                SortCriterion entry;

                // Same nine base entries in the same order as every builder here, so the first
                // nine Items of these pages line up position by position.
                entries = new List<SortCriterion>(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ColumnGroup<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppTitleColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppVersionColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppCopyrightColumn<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DescriptionNode<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FavoriteShellEntry<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultRuleSet<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.InListRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.LikeRule<ItemType>(true, false, false, true) });
                // False here leaves only the nine base entries plus the optional marker.
                if (FileSystemSyncView.IsInitialized)
                {
                    // BetweenRule comes right after CompanyNameRule with (true, false, false,
                    // true), and AndGroupRule itself is absent, so no AndGroupRule is created
                    // among its own entries.
                    entries.AddRange(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AssemblyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.CompanyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BetweenRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BookmarkShellEntry<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FormNode<ItemType>(true, true, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveCatalogPage<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.MethodNode<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultLayout<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ButtonNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ListNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveEntryBuilder<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BooleanRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.IdentityRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FilterRuleSet<ItemType>(true, true, false, true) });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    // Added under the same condition as the block, as entry 24.
                    entries.AddRange(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ExtraNode<ItemType>(false, false, false) });
                }

                // Gate for both the flag reset and the marker lookup below.
                if (!DisableDefaultSort)
                {
                    foreach (SortCriterion item in entries)
                    {
                        entry = item;
                        // Writes false even on entries whose constructors may already have set it,
                        // so each entry ends with the same value.
                        entry.DisableDefaultSort = false;
                    }

                    // A null SortSource is skipped instead of dereferenced.
                    if (SortSource != null)
                    {
                        // The first GroupMarker in SortSource.Criteria wins, and later ones are
                        // ignored.
                        foreach (SortCriterion criterion in SortSource.Criteria)
                        {
                            entry = criterion;
                            if (entry is GroupMarker)
                            {
                                // Appended after ExtraNode, so when present the marker is always
                                // the last element.
                                entries.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // New array each call; for example, with the sync view initialized and a marker
                // found, it holds 25 entries.
                Items = entries.ToArray();
            }
        }

        /// <summary>
        /// Derives from FileListView10.SortChain. No builder in this file creates a
        /// FullCatalogPage, so its block has nothing to leave out and keeps all fifteen entries.
        /// </summary>
        public class FullCatalogPage<ItemType> : FileListView10.SortChain<ItemType>
        {
            /// <summary>
            /// Used by CreateVariant; the flags are left to the base parameterless constructor.
            /// </summary>
            public FullCatalogPage() { }
            /// <summary>
            /// Three-flag form forwarded to the base unchanged.
            /// </summary>
            public FullCatalogPage(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault) { }
            /// <summary>
            /// Four-flag form forwarded to the base unchanged.
            /// </summary>
            public FullCatalogPage(bool isVisible, bool isSortable, bool isGroupable, bool isDefault) : base(isVisible, isSortable, isGroupable, isDefault) { }

            /// <summary>
            /// Fresh FullCatalogPage without the flags passed to this instance's constructor.
            /// </summary>
            public override SortCriterion CreateVariant() { return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FullCatalogPage<ItemType>(); }

            /// <summary>
            /// Builds Items under the name InitializeSteps. The totals are one larger than in the
            /// fourteen-entry builders: 9 + 15 + 1 = 25 when FileSystemSyncView.IsInitialized is
            /// true, and 26 with a marker.
            /// </summary>
            protected override void InitializeSteps()
            {
                List<SortCriterion> entries;
                SortCriterion entry;

                // Base nine, identical to the other builders.
                entries = new List<SortCriterion>(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ColumnGroup<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppTitleColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppVersionColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppCopyrightColumn<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DescriptionNode<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FavoriteShellEntry<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultRuleSet<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.InListRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.LikeRule<ItemType>(true, false, false, true) });
                if (FileSystemSyncView.IsInitialized)
                {
                    // Fifteen entries, with BetweenRule and AndGroupRule both present, third and
                    // fourth, after AssemblyNameRule and CompanyNameRule.
                    entries.AddRange(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AssemblyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.CompanyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BetweenRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AndGroupRule<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BookmarkShellEntry<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FormNode<ItemType>(true, true, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveCatalogPage<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.MethodNode<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultLayout<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ButtonNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ListNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveEntryBuilder<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BooleanRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.IdentityRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FilterRuleSet<ItemType>(true, true, false, true) });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    // Entry 25 when initialized.
                    entries.AddRange(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ExtraNode<ItemType>(false, false, false) });
                }

                // Skipping this block leaves both the constructor flags and the absence of a
                // marker as they are.
                if (!DisableDefaultSort)
                {
                    foreach (SortCriterion item in entries)
                    {
                        entry = item;
                        // Reset happens before the marker is appended, so the marker is not
                        // included in it.
                        entry.DisableDefaultSort = false;
                    }

                    if (SortSource != null)
                    {
                        // Stops at the first GroupMarker; if there is none, Items ends with
                        // ExtraNode.
                        foreach (SortCriterion criterion in SortSource.Criteria)
                        {
                            entry = criterion;
                            if (entry is GroupMarker)
                            {
                                entries.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Publishes the assembled entries as a new array.
                Items = entries.ToArray();
            }
        }

        /// <summary>
        /// Derives from FileListView10.ArchiveFilter2. Its block leaves out BookmarkShellEntry and
        /// keeps the other fourteen.
        /// </summary>
        public class BookmarkShellEntry<ItemType> : FileListView10.ArchiveFilter2<ItemType>
        {
            /// <summary>
            /// Parameterless form relied on by Clone.
            /// </summary>
            public BookmarkShellEntry() { }
            /// <summary>
            /// Three-flag form forwarded to the base unchanged.
            /// </summary>
            public BookmarkShellEntry(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault) { }
            /// <summary>
            /// Four-flag form. The builders here create BookmarkShellEntry with only isVisible
            /// true.
            /// </summary>
            public BookmarkShellEntry(bool isVisible, bool isSortable, bool isGroupable, bool isDefault) : base(isVisible, isSortable, isGroupable, isDefault) { }

            /// <summary>
            /// Clone returns a new instance from the parameterless constructor and carries none of
            /// this instance's constructor flags or state.
            /// </summary>
            public override SortCriterion Clone() { return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BookmarkShellEntry<ItemType>(); }

            /// <summary>
            /// Builds Items under the name InitializeSteps: 24 entries when
            /// FileSystemSyncView.IsInitialized is true, 9 when it is false, and one more in either
            /// case when a GroupMarker is appended.
            /// </summary>
            protected override void InitializeSteps()
            {
                List<SortCriterion> entries;
                SortCriterion entry;

                // Base nine, same order as elsewhere.
                entries = new List<SortCriterion>(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ColumnGroup<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppTitleColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppVersionColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppCopyrightColumn<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DescriptionNode<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FavoriteShellEntry<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultRuleSet<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.InListRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.LikeRule<ItemType>(true, false, false, true) });
                if (FileSystemSyncView.IsInitialized)
                {
                    // Between AndGroupRule and FormNode the block skips BookmarkShellEntry, which
                    // keeps this type out of its own entries.
                    entries.AddRange(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AssemblyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.CompanyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BetweenRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AndGroupRule<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FormNode<ItemType>(true, true, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveCatalogPage<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.MethodNode<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultLayout<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ButtonNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ListNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveEntryBuilder<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BooleanRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.IdentityRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FilterRuleSet<ItemType>(true, true, false, true) });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    // Last built entry when initialized.
                    entries.AddRange(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ExtraNode<ItemType>(false, false, false) });
                }

                // When true, no reset and no marker.
                if (!DisableDefaultSort)
                {
                    foreach (SortCriterion item in entries)
                    {
                        entry = item;
                        // Applied to all 24 or 9 entries built so far.
                        entry.DisableDefaultSort = false;
                    }

                    if (SortSource != null)
                    {
                        // Takes only the first GroupMarker from SortSource.Criteria.
                        foreach (SortCriterion criterion in SortSource.Criteria)
                        {
                            entry = criterion;
                            if (entry is GroupMarker)
                            {
                                entries.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Replaces Items with the assembled array.
                Items = entries.ToArray();
            }
        }

        /// <summary>
        /// Derives from FileListView10.CreateTimeSort. Its block leaves out FormNode and keeps the
        /// other fourteen.
        /// </summary>
        public class FormNode<ItemType> : FileListView10.CreateTimeSort<ItemType>
        {
            /// <summary>
            /// Parameterless form relied on by Clone.
            /// </summary>
            public FormNode() { }
            /// <summary>
            /// Three-flag form forwarded to the base.
            /// </summary>
            public FormNode(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault) { }
            /// <summary>
            /// Four-flag form. The builders here pass isVisible, isSortable and isDefault true and
            /// isGroupable false.
            /// </summary>
            public FormNode(bool isVisible, bool isSortable, bool isGroupable, bool isDefault) : base(isVisible, isSortable, isGroupable, isDefault) { }

            /// <summary>
            /// New FormNode without the flags of this instance.
            /// </summary>
            public override SortCriterion Clone() { return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FormNode<ItemType>(); }

            /// <summary>
            /// Builds Items under the name InitializeSteps with the same counts as
            /// BookmarkShellEntry's builder: 24 initialized, 9 otherwise, plus an optional marker.
            /// </summary>
            protected override void InitializeSteps()
            {
                List<SortCriterion> entries;
                SortCriterion entry;

                // Base nine, same as the other builders.
                entries = new List<SortCriterion>(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ColumnGroup<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppTitleColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppVersionColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppCopyrightColumn<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DescriptionNode<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FavoriteShellEntry<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultRuleSet<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.InListRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.LikeRule<ItemType>(true, false, false, true) });
                if (FileSystemSyncView.IsInitialized)
                {
                    // BookmarkShellEntry is followed directly by ArchiveCatalogPage because
                    // FormNode, which sits between them in other blocks, is omitted.
                    entries.AddRange(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AssemblyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.CompanyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BetweenRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AndGroupRule<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BookmarkShellEntry<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveCatalogPage<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.MethodNode<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultLayout<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ButtonNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ListNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveEntryBuilder<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BooleanRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.IdentityRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FilterRuleSet<ItemType>(true, true, false, true) });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    // Present only while FileSystemSyncView.IsInitialized is true.
                    entries.AddRange(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ExtraNode<ItemType>(false, false, false) });
                }

                // A true flag leaves the constructor defaults in place and skips the marker.
                if (!DisableDefaultSort)
                {
                    foreach (SortCriterion item in entries)
                    {
                        entry = item;
                        // Writes false on every built entry.
                        entry.DisableDefaultSort = false;
                    }

                    if (SortSource != null)
                    {
                        // Searches SortSource.Criteria in order for a GroupMarker.
                        foreach (SortCriterion criterion in SortSource.Criteria)
                        {
                            entry = criterion;
                            if (entry is GroupMarker)
                            {
                                entries.Add(entry);
                                // At most one marker is appended.
                                break;
                            }
                        }
                    }
                }
                // Items becomes a new array of the assembled entries.
                Items = entries.ToArray();
            }
        }

        /// <summary>
        /// Derives from FileListView10.IsDirectorySort. Like FullCatalogPage, it appears in no
        /// block here, so its block keeps all fifteen entries.
        /// </summary>
        public class LargeCatalogPage<ItemType> : FileListView10.IsDirectorySort<ItemType>
        {
            /// <summary>
            /// Parameterless form relied on by Clone.
            /// </summary>
            public LargeCatalogPage() { }
            /// <summary>
            /// Three-flag form forwarded to the base.
            /// </summary>
            public LargeCatalogPage(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault) { }
            /// <summary>
            /// Four-flag form forwarded to the base.
            /// </summary>
            public LargeCatalogPage(bool isVisible, bool isSortable, bool isGroupable, bool isDefault) : base(isVisible, isSortable, isGroupable, isDefault) { }

            /// <summary>
            /// Clone gives a fresh LargeCatalogPage with default flags from the parameterless
            /// constructor.
            /// </summary>
            public override SortCriterion Clone() { return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.LargeCatalogPage<ItemType>(); }

            /// <summary>
            /// Builds Items under the name InitializeChain. Its lists equal FullCatalogPage's: 25
            /// entries initialized, 9 otherwise, plus an optional marker.
            /// </summary>
            protected override void InitializeChain()
            {
                List<SortCriterion> entries;
                SortCriterion entry;

                // Base nine again.
                entries = new List<SortCriterion>(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ColumnGroup<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppTitleColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppVersionColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppCopyrightColumn<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DescriptionNode<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FavoriteShellEntry<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultRuleSet<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.InListRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.LikeRule<ItemType>(true, false, false, true) });
                if (FileSystemSyncView.IsInitialized)
                {
                    // Same fifteen entries in the same order as FullCatalogPage's block.
                    entries.AddRange(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AssemblyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.CompanyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BetweenRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AndGroupRule<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BookmarkShellEntry<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FormNode<ItemType>(true, true, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveCatalogPage<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.MethodNode<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultLayout<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ButtonNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ListNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveEntryBuilder<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BooleanRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.IdentityRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FilterRuleSet<ItemType>(true, true, false, true) });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    // Entry 25 when initialized.
                    entries.AddRange(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ExtraNode<ItemType>(false, false, false) });
                }

                // Both later steps depend on this being false.
                if (!DisableDefaultSort)
                {
                    foreach (SortCriterion item in entries)
                    {
                        entry = item;
                        // Every built entry is set to false.
                        entry.DisableDefaultSort = false;
                    }

                    if (SortSource != null)
                    {
                        // The first GroupMarker found is appended, and the scan ends there.
                        foreach (SortCriterion criterion in SortSource.Criteria)
                        {
                            entry = criterion;
                            if (entry is GroupMarker)
                            {
                                entries.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // New array assigned to Items.
                Items = entries.ToArray();
            }
        }

        /// <summary>
        /// Derives from FileListView10.FileExistsFilter. Its block leaves out ArchiveCatalogPage
        /// and keeps the other fourteen.
        /// </summary>
        public class ArchiveCatalogPage<ItemType> : FileListView10.FileExistsFilter<ItemType>
        {
            /// <summary>
            /// Parameterless form relied on by Clone.
            /// </summary>
            public ArchiveCatalogPage() { }
            /// <summary>
            /// Three-flag form forwarded to the base.
            /// </summary>
            public ArchiveCatalogPage(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault) { }
            /// <summary>
            /// Four-flag form. The builders here pass only isGroupable true.
            /// </summary>
            public ArchiveCatalogPage(bool isVisible, bool isSortable, bool isGroupable, bool isDefault) : base(isVisible, isSortable, isGroupable, isDefault) { }

            /// <summary>
            /// Clone returns a new ArchiveCatalogPage without this instance's flags.
            /// </summary>
            public override SortCriterion Clone() { return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveCatalogPage<ItemType>(); }

            /// <summary>
            /// Builds Items under the name InitializeChain: 24 entries when
            /// FileSystemSyncView.IsInitialized is true, 9 when false, plus an optional marker.
            /// </summary>
            protected override void InitializeChain()
            {
                List<SortCriterion> entries;
                SortCriterion entry;

                // Base nine.
                entries = new List<SortCriterion>(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ColumnGroup<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppTitleColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppVersionColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppCopyrightColumn<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DescriptionNode<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FavoriteShellEntry<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultRuleSet<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.InListRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.LikeRule<ItemType>(true, false, false, true) });
                if (FileSystemSyncView.IsInitialized)
                {
                    // FormNode is followed directly by MethodNode, since ArchiveCatalogPage is the
                    // entry left out.
                    entries.AddRange(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AssemblyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.CompanyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BetweenRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AndGroupRule<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BookmarkShellEntry<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FormNode<ItemType>(true, true, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.MethodNode<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultLayout<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ButtonNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ListNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveEntryBuilder<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BooleanRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.IdentityRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FilterRuleSet<ItemType>(true, true, false, true) });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    // Last built entry when initialized.
                    entries.AddRange(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ExtraNode<ItemType>(false, false, false) });
                }

                // True skips both the reset and the marker.
                if (!DisableDefaultSort)
                {
                    foreach (SortCriterion item in entries)
                    {
                        entry = item;
                        // Clears the flag on each built entry.
                        entry.DisableDefaultSort = false;
                    }

                    if (SortSource != null)
                    {
                        // Appends only the first GroupMarker from SortSource.Criteria.
                        foreach (SortCriterion criterion in SortSource.Criteria)
                        {
                            entry = criterion;
                            if (entry is GroupMarker)
                            {
                                entries.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Replaces Items with the new array.
                Items = entries.ToArray();
            }
        }

        /// <summary>
        /// Derives from FileListView10.CreatedSort. Its block leaves out MethodNode and keeps the
        /// other fourteen.
        /// </summary>
        public class MethodNode<ItemType> : FileListView10.CreatedSort<ItemType>
        {
            /// <summary>
            /// Parameterless form relied on by Clone.
            /// </summary>
            public MethodNode() { }
            /// <summary>
            /// Three-flag form forwarded to the base.
            /// </summary>
            public MethodNode(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault) { }
            /// <summary>
            /// Four-flag form. The builders here pass only isGroupable true, the same as
            /// ArchiveCatalogPage.
            /// </summary>
            public MethodNode(bool isVisible, bool isSortable, bool isGroupable, bool isDefault) : base(isVisible, isSortable, isGroupable, isDefault) { }

            /// <summary>
            /// New MethodNode built without this instance's flags.
            /// </summary>
            public override SortCriterion Clone() { return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.MethodNode<ItemType>(); }

            /// <summary>
            /// Builds Items under the name InitializeChain with the same counts as the other
            /// fourteen-entry builders: 24 initialized, 9 otherwise, plus an optional marker.
            /// </summary>
            protected override void InitializeChain()
            {
                List<SortCriterion> entries;
                SortCriterion entry;

                // Base nine.
                entries = new List<SortCriterion>(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ColumnGroup<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppTitleColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppVersionColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppCopyrightColumn<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DescriptionNode<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FavoriteShellEntry<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultRuleSet<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.InListRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.LikeRule<ItemType>(true, false, false, true) });
                if (FileSystemSyncView.IsInitialized)
                {
                    // ArchiveCatalogPage is followed directly by DefaultLayout because MethodNode
                    // is omitted.
                    entries.AddRange(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AssemblyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.CompanyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BetweenRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AndGroupRule<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BookmarkShellEntry<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FormNode<ItemType>(true, true, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveCatalogPage<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultLayout<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ButtonNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ListNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveEntryBuilder<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BooleanRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.IdentityRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FilterRuleSet<ItemType>(true, true, false, true) });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    // Entry 24 when initialized.
                    entries.AddRange(new SortCriterion[] { new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ExtraNode<ItemType>(false, false, false) });
                }

                // Gate for the reset and marker steps.
                if (!DisableDefaultSort)
                {
                    foreach (SortCriterion item in entries)
                    {
                        entry = item;
                        // Every built entry ends with the flag false.
                        entry.DisableDefaultSort = false;
                    }

                    if (SortSource != null)
                    {
                        // Scans for the first GroupMarker only.
                        foreach (SortCriterion criterion in SortSource.Criteria)
                        {
                            entry = criterion;
                            if (entry is GroupMarker)
                            {
                                entries.Add(entry);
                                break;
                            }
                        }
                    }
                }
                // Items becomes the newly built array.
                Items = entries.ToArray();
            }
        }  

        public partial class DefaultLayout<ItemType> : FileListView10.AccessedSort<ItemType>
        {
            /// <summary>
            /// Parameterless form relied on by Clone. This partial class here declares no entry
            /// builder of its own.
            /// </summary>
            public DefaultLayout() { }
            /// <summary>
            /// Three-flag form forwarded to FileListView10.AccessedSort.
            /// </summary>
            public DefaultLayout(bool isVisible, bool isSortable, bool isDefault) : base(isVisible, isSortable, isDefault) { }
            /// <summary>
            /// Four-flag form. Every block here creates DefaultLayout with all four flags false.
            /// </summary>
            public DefaultLayout(bool isVisible, bool isSortable, bool isGroupable, bool isDefault) : base(isVisible, isSortable, isGroupable, isDefault) { }

            /// <summary>
            /// Clone returns a new DefaultLayout from the parameterless constructor, without this
            /// instance's flags.
            /// </summary>
            public override SortCriterion Clone() { return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultLayout<ItemType>(); }
        }

        #endregion
    }
  #endregion

}
