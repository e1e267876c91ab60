/*
 * Defines nine nested generic item-set classes and the FileIdTagOptions class inside
 * FileListView8. Each item set derives from a different FileListView10 base and collects child
 * entries into the inherited Items array. Each item set passes its boolean flags to its base. Each
 * has a Clone or CreateInstance override that returns a new instance, and a BuildColumns or
 * BuildItems override that fills Items. A build starts with an EmptyColumnOptions entry, then adds
 * the FileId and menu entries only while FileSystemSyncView.IsInitialized is true. When the set's
 * DisableDefaultSort is false, it clears that flag on every built entry and appends the first
 * GroupMarker found in ColumnSource.Columns. Items is assigned once, at the end of each build,
 * from the finished list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView8 : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Item set derived from FileListView10.DefaultColumnSet, with its entries built in
        /// BuildColumns below. Clone returns an instance of it typed as AppendResult, so an item
        /// set is itself an AppendResult and can sit inside another set's entry array.
        /// </summary>
        public class DefaultItemSet<ItemType> : FileListView10.DefaultColumnSet<ItemType>
        {
			/// <summary>
			/// Parameterless constructor passes nothing of its own and leaves every flag to the
			/// base's parameterless constructor. Clone relies on this form.
			/// </summary>
			public DefaultItemSet() : base() { }
			/// <summary>
			/// The three-flag overload forwards arguments named flag1, flag2 and flag4 to the
			/// matching base overload. There is no flag3 parameter, so that value is whatever the
			/// base's three-flag overload sets.
			/// </summary>
			public DefaultItemSet(Boolean flag1, Boolean flag2, Boolean flag4) : base(flag1, flag2, flag4) { }
			/// <summary>
			/// The four-flag overload passes all four values unchanged and in order. Most entries
			/// built below are created through this form; FileIdArrayOptions is the exception and
			/// uses three flags.
			/// </summary>
			public DefaultItemSet(Boolean flag1, Boolean flag2, Boolean flag3, Boolean flag4) : base(flag1, flag2, flag3, flag4) { }
			
            /// <summary>
            /// Returns a new DefaultItemSet made with the parameterless constructor. Flag values
            /// given to this instance's constructor are not passed to the returned object.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView8.DefaultItemSet<ItemType>();
            }
            
            /// <summary>
            /// Collects the set's entries in a list and stores them in Items. Example:
            /// IsInitialized is true, DisableDefaultSort is false, and ColumnSource.Columns holds
            /// two GroupMarker entries. Items then has 18 entries: EmptyColumnOptions, the fifteen
            /// listed entries, FileIdArrayOptions and the first GroupMarker. If IsInitialized is
            /// false and DisableDefaultSort is true, Items holds only EmptyColumnOptions.
            /// </summary>
            protected override void BuildColumns()
            {
                {
                // EmptyColumnOptions always comes first and is never removed, so Items is never
                // empty and index 0 is the same in every branch below.
                var v = new List<AppendResult>(new AppendResult[]
                {
                    new EmptyColumnOptions<ItemType>(false, false, false, false),
                });

                // The main group of entries depends on FileSystemSyncView.IsInitialized, read when
                // the build runs. When the flag is true, an appended GroupMarker lands at index
                // 17. When it is false, the GroupMarker lands at index 1, straight after
                // EmptyColumnOptions.
                if (FileSystemSyncView.IsInitialized)
                {
                    // Entries keep this order in Items. The list includes a CompactItemSet built
                    // with flags (true, true, true, false), so one item set nests another.
                    // CompactItemSet's own build leaves itself out of its list.
                    v.AddRange(new AppendResult[]{
                    new ContextMenuNode<ItemType>(false, false, false, true),
                    new FileIdExtOptions<ItemType>(false, false, false, true),
                    new ExtensionMenuNode<ItemType>(true, false, false, true),
                    new FileListView8.ButtonItem<ItemType>(true, true, true, false),
                    new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
                    new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
                    new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
                    new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
                    new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
                    new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
                    new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
                    new FileListView8.ContextItem<ItemType>(true, true, false, false),
                    new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
                }

                // IsInitialized is read a second time for FileIdArrayOptions. That entry is added
                // alone, after the fifteen entries, and is the only one built with the three-flag
                // constructor.
                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]
                    {
                    new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});
                }

                // The sort step runs only when this set's own DisableDefaultSort is false. When it
                // is true, the built entries keep whatever DisableDefaultSort value their
                // constructors set, and no GroupMarker is appended.
                if ((DisableDefaultSort == false))
                {
                    // Sets DisableDefaultSort to false on every entry built so far, including
                    // EmptyColumnOptions and FileIdArrayOptions. This loop runs before the
                    // GroupMarker is appended, so that entry's own flag is left unchanged.
                    foreach (var x in v)
                    {
                        x.DisableDefaultSort = false;
                    }

                    // When ColumnSource is null, the set ends without any group marker and Items
                    // holds only the entries built above.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult i in ColumnSource.Columns)
                        {
                            // The as cast gives null for any column that is not a GroupMarker,
                            // which is how the loop skips ordinary columns.
                            var x = (i as GroupMarker);

                            if ((x  != null ))
                            {
                                // The object from ColumnSource.Columns is added as it is, not a
                                // new instance, so the same object appears both in
                                // ColumnSource.Columns and in this set's Items.
                                v.Add(i);
                                // Stopping at the first match means at most one GroupMarker is
                                // added. Later GroupMarker entries in ColumnSource.Columns are
                                // never looked at.
                                break;
                            }
                        }
                    }
                }

                // Items is set once, from the finished list, so every conditional step above has
                // already run when the array is created.
                Items = v.ToArray();
                }
            }
        }

        /// <summary>
        /// Item set derived from FileListView10.EncryptedSort. Each of the other eight item sets in
        /// this file puts a CompactItemSet built with (true, true, true, false) into its own entry
        /// list.
        /// </summary>
        public class CompactItemSet<ItemType> : FileListView10.EncryptedSort<ItemType>
        {
			public CompactItemSet() : base() { }
			/// <summary>
			/// Same flag forwarding as DefaultItemSet: the three-flag form has no flag3 parameter
			/// and leaves that value to the base overload.
			/// </summary>
			public CompactItemSet(Boolean flag1, Boolean flag2, Boolean flag4) : base(flag1, flag2, flag4) { }
			public CompactItemSet(Boolean flag1, Boolean flag2, Boolean flag3, Boolean flag4) : base(flag1, flag2, flag3, flag4) { }
			
            /// <summary>
            /// Clone returns a new CompactItemSet from the parameterless constructor, not a copy
            /// that keeps the flags given to this instance.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView8.CompactItemSet<ItemType>();
            }
            
            /// <summary>
            /// Follows the same steps as DefaultItemSet.BuildColumns, except that the initialized
            /// branch adds fourteen entries and no nested CompactItemSet. With IsInitialized true
            /// and DisableDefaultSort false, Items has 16 entries, or 17 when ColumnSource supplies
            /// a GroupMarker.
            /// </summary>
            protected override void BuildColumns()
            {
                {
                var v = new List<AppendResult>(new AppendResult[]
                {
                    new EmptyColumnOptions<ItemType>(false, false, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    // This is the one list without a CompactItemSet, so building a CompactItemSet
                    // here creates no further CompactItemSet. FileIdVersionOptions is followed
                    // directly by FileIdTagOptions.
                    v.AddRange(new AppendResult[]{
                    new ContextMenuNode<ItemType>(false, false, false, true),
                    new FileIdExtOptions<ItemType>(false, false, false, true),
                    new ExtensionMenuNode<ItemType>(true, false, false, true),
                    new FileListView8.ButtonItem<ItemType>(true, true, true, false),
                    new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
                    new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
                    new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
                    new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
                    new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
                    new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
                    new FileListView8.ContextItem<ItemType>(true, true, false, false),
                    new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
                }

                // Because the list above is one entry shorter, FileIdArrayOptions lands at index
                // 15 here, one place earlier than in the other item sets.
                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]
                    {
                    new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});
                }

                // As in DefaultItemSet, clearing the flag on entries and appending a GroupMarker
                // happen only when this set's DisableDefaultSort is false.
                if ((DisableDefaultSort == false))
                {
                    foreach (var x in v)
                    {
                        x.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult i in ColumnSource.Columns)
                        {
                            var x = (i as GroupMarker);

                            if ((x  != null ))
                            {
                                // With the fourteen-entry list, the borrowed GroupMarker ends up
                                // at index 16 when IsInitialized is true, or at index 1 when it is
                                // false.
                                v.Add(i);
                                break;
                            }
                        }
                    }
                }

                // Items is set once from the finished list, as in every other build in this file.
                Items = v.ToArray();
                }
            }
        }

        /// <summary>
        /// Item set derived from FileListView10.HiddenSort. Its build adds the same entries in the
        /// same order as DefaultItemSet's, nested CompactItemSet included; the base class is the
        /// part that differs.
        /// </summary>
        public class ExpandedItemSet<ItemType> : FileListView10.HiddenSort<ItemType>
        {
			public ExpandedItemSet() : base() { }
			/// <summary>
			/// The three-flag overload again has no flag3 parameter and forwards the other three
			/// values to HiddenSort's matching overload.
			/// </summary>
			public ExpandedItemSet(Boolean flag1, Boolean flag2, Boolean flag4) : base(flag1, flag2, flag4) { }
			public ExpandedItemSet(Boolean flag1, Boolean flag2, Boolean flag3, Boolean flag4) : base(flag1, flag2, flag3, flag4) { }
			
            /// <summary>
            /// Clone returns a new ExpandedItemSet from the parameterless constructor, without the
            /// flags of this instance.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView8.ExpandedItemSet<ItemType>();
            }
            
            /// <summary>
            /// Builds up to 17 entries from the shared list and FileIdArrayOptions, then adds at
            /// most one GroupMarker taken from ColumnSource.
            /// </summary>
            protected override void BuildColumns()
            {
                {
                var v = new List<AppendResult>(new AppendResult[]
                {
                    new EmptyColumnOptions<ItemType>(false, false, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]{
                    new ContextMenuNode<ItemType>(false, false, false, true),
                    new FileIdExtOptions<ItemType>(false, false, false, true),
                    new ExtensionMenuNode<ItemType>(true, false, false, true),
                    new FileListView8.ButtonItem<ItemType>(true, true, true, false),
                    new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
                    new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
                    new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
                    new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
                    new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
                    new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
                    new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
                    new FileListView8.ContextItem<ItemType>(true, true, false, false),
                    new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]
                    {
                    new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});
                }

                // Example: with DisableDefaultSort true and IsInitialized false, this block is
                // skipped, so Items is just the single EmptyColumnOptions entry.
                if ((DisableDefaultSort == false))
                {
                    foreach (var x in v)
                    {
                        x.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult i in ColumnSource.Columns)
                        {
                            var x = (i as GroupMarker);

                            if ((x  != null ))
                            {
                                // The borrowed GroupMarker is the last entry in Items.
                                v.Add(i);
                                break;
                            }
                        }
                    }
                }

                // Items is set once from the finished list.
                Items = v.ToArray();
                }
            }
        }

        /// <summary>
        /// Item set derived from FileListView10.NormalSort. It builds the same fifteen-entry list,
        /// with the nested CompactItemSet, as DefaultItemSet.
        /// </summary>
        public class ReducedItemSet<ItemType> : FileListView10.NormalSort<ItemType>
        {
			public ReducedItemSet() : base() { }
			/// <summary>
			/// Three-flag overload with no flag3 parameter; flag3 is left to NormalSort's matching
			/// overload.
			/// </summary>
			public ReducedItemSet(Boolean flag1, Boolean flag2, Boolean flag4) : base(flag1, flag2, flag4) { }
			public ReducedItemSet(Boolean flag1, Boolean flag2, Boolean flag3, Boolean flag4) : base(flag1, flag2, flag3, flag4) { }
			
            /// <summary>
            /// Clone returns a new ReducedItemSet made with no flags.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileListView8.ReducedItemSet<ItemType>();
            }
            
            /// <summary>
            /// Same build as DefaultItemSet: EmptyColumnOptions, the IsInitialized entries,
            /// FileIdArrayOptions, then the optional GroupMarker.
            /// </summary>
            protected override void BuildColumns()
            {
                {
                var v = new List<AppendResult>(new AppendResult[]
                {
                    new EmptyColumnOptions<ItemType>(false, false, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]{
                    new ContextMenuNode<ItemType>(false, false, false, true),
                    new FileIdExtOptions<ItemType>(false, false, false, true),
                    new ExtensionMenuNode<ItemType>(true, false, false, true),
                    new FileListView8.ButtonItem<ItemType>(true, true, true, false),
                    new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
                    new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
                    new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
                    new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
                    new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
                    new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
                    new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
                    new FileListView8.ContextItem<ItemType>(true, true, false, false),
                    new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]
                    {
                    new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});
                }

                // When DisableDefaultSort is false, the cleared flag is passed down to each built
                // entry before ColumnSource is searched.
                if ((DisableDefaultSort == false))
                {
                    foreach (var x in v)
                    {
                        x.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult i in ColumnSource.Columns)
                        {
                            var x = (i as GroupMarker);

                            if ((x  != null ))
                            {
                                // Only the first GroupMarker found is kept, and the object is
                                // shared with ColumnSource.Columns.
                                v.Add(i);
                                break;
                            }
                        }
                    }
                }

                // Items is set once from the finished list.
                Items = v.ToArray();
                }
            }
        }

        /// <summary>
        /// Item set derived from FileListView10.NotContentIndexedFilter. Its fill method is
        /// BuildItems rather than BuildColumns, but the entries and their order match
        /// DefaultItemSet's.
        /// </summary>
        public class ArchivedItemSet<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
        {
			public ArchivedItemSet() : base() { }
			/// <summary>
			/// Three-flag overload with no flag3 parameter, forwarded to NotContentIndexedFilter's
			/// matching overload.
			/// </summary>
			public ArchivedItemSet(Boolean flag1, Boolean flag2, Boolean flag4) : base(flag1, flag2, flag4) { }
			public ArchivedItemSet(Boolean flag1, Boolean flag2, Boolean flag3, Boolean flag4) : base(flag1, flag2, flag3, flag4) { }
			
            public override AppendResult Clone()
            {
                // Clone returns a new ArchivedItemSet from the parameterless constructor.
                return new FileListView8.ArchivedItemSet<ItemType>();
            }
            
            /// <summary>
            /// Overrides BuildItems, the fill method this base expects. The body still writes Items
            /// and reads ColumnSource.Columns exactly as the BuildColumns versions do.
            /// </summary>
            protected override void BuildItems()
            {
                {
                var v = new List<AppendResult>(new AppendResult[]
                {
                    new EmptyColumnOptions<ItemType>(false, false, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]{
                    new ContextMenuNode<ItemType>(false, false, false, true),
                    new FileIdExtOptions<ItemType>(false, false, false, true),
                    new ExtensionMenuNode<ItemType>(true, false, false, true),
                    new FileListView8.ButtonItem<ItemType>(true, true, true, false),
                    new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
                    new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
                    new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
                    new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
                    new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
                    new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
                    new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
                    new FileListView8.ContextItem<ItemType>(true, true, false, false),
                    new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
                }

                // FileIdArrayOptions is added after the fifteen entries only when IsInitialized
                // reads true here.
                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]
                    {
                    new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});
                }

                // Skipped entirely when DisableDefaultSort is true, leaving entry flags as
                // constructed and adding no GroupMarker.
                if ((DisableDefaultSort == false))
                {
                    foreach (var x in v)
                    {
                        x.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult i in ColumnSource.Columns)
                        {
                            var x = (i as GroupMarker);

                            if ((x  != null ))
                            {
                                v.Add(i);
                                break;
                            }
                        }
                    }
                }

                // Items is set once from the finished list.
                Items = v.ToArray();
                }
            }
        }

        /// <summary>
        /// Item set derived from FileListView10.OfflineFilter. It fills entries through BuildItems,
        /// like ArchivedItemSet.
        /// </summary>
        public class SharedItemSet<ItemType> : FileListView10.OfflineFilter<ItemType>
        {
			public SharedItemSet() : base() { }
			/// <summary>
			/// Three-flag overload with no flag3 parameter, forwarded to OfflineFilter's matching
			/// overload.
			/// </summary>
			public SharedItemSet(Boolean flag1, Boolean flag2, Boolean flag4) : base(flag1, flag2, flag4) { }
			public SharedItemSet(Boolean flag1, Boolean flag2, Boolean flag3, Boolean flag4) : base(flag1, flag2, flag3, flag4) { }
			
            /// <summary>
            /// For this base, the method that returns a new instance is CreateInstance rather than
            /// Clone. It returns a SharedItemSet built with the parameterless constructor.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileListView8.SharedItemSet<ItemType>();
            }
            
            /// <summary>
            /// Same steps as ArchivedItemSet.BuildItems, producing up to 18 entries when
            /// IsInitialized is true and a GroupMarker is found.
            /// </summary>
            protected override void BuildItems()
            {
                {
                var v = new List<AppendResult>(new AppendResult[]
                {
                    new EmptyColumnOptions<ItemType>(false, false, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]{
                    new ContextMenuNode<ItemType>(false, false, false, true),
                    new FileIdExtOptions<ItemType>(false, false, false, true),
                    new ExtensionMenuNode<ItemType>(true, false, false, true),
                    new FileListView8.ButtonItem<ItemType>(true, true, true, false),
                    new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
                    new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
                    new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
                    new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
                    new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
                    new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
                    new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
                    new FileListView8.ContextItem<ItemType>(true, true, false, false),
                    new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]
                    {
                    new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});
                }

                if ((DisableDefaultSort == false))
                {
                    foreach (var x in v)
                    {
                        x.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult i in ColumnSource.Columns)
                        {
                            var x = (i as GroupMarker);

                            if ((x  != null ))
                            {
                                // The added GroupMarker is the same object found in
                                // ColumnSource.Columns.
                                v.Add(i);
                                break;
                            }
                        }
                    }
                }

                // Items is set once from the finished list.
                Items = v.ToArray();
                }
            }
        }

        /// <summary>
        /// Item set derived from FileListView10.ReparsePointFilter. Like SharedItemSet, it pairs
        /// CreateInstance with BuildItems.
        /// </summary>
        public class LockedItemSet<ItemType> : FileListView10.ReparsePointFilter<ItemType>
        {
			public LockedItemSet() : base() { }
			/// <summary>
			/// Three-flag overload with no flag3 parameter, forwarded to ReparsePointFilter's
			/// matching overload.
			/// </summary>
			public LockedItemSet(Boolean flag1, Boolean flag2, Boolean flag4) : base(flag1, flag2, flag4) { }
			public LockedItemSet(Boolean flag1, Boolean flag2, Boolean flag3, Boolean flag4) : base(flag1, flag2, flag3, flag4) { }
			
            /// <summary>
            /// CreateInstance returns a new LockedItemSet with default flags, not those of this
            /// instance.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileListView8.LockedItemSet<ItemType>();
            }
            
            /// <summary>
            /// Builds the same list as the other fifteen-entry sets. With IsInitialized false, only
            /// EmptyColumnOptions and, when found, a GroupMarker remain.
            /// </summary>
            protected override void BuildItems()
            {
                {
                var v = new List<AppendResult>(new AppendResult[]
                {
                    new EmptyColumnOptions<ItemType>(false, false, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]{
                    new ContextMenuNode<ItemType>(false, false, false, true),
                    new FileIdExtOptions<ItemType>(false, false, false, true),
                    new ExtensionMenuNode<ItemType>(true, false, false, true),
                    new FileListView8.ButtonItem<ItemType>(true, true, true, false),
                    new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
                    new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
                    new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
                    new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
                    new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
                    new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
                    new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
                    new FileListView8.ContextItem<ItemType>(true, true, false, false),
                    new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]
                    {
                    new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});
                }

                // When DisableDefaultSort is false, every built entry has its flag set to false
                // before the group search runs.
                if ((DisableDefaultSort == false))
                {
                    foreach (var x in v)
                    {
                        x.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult i in ColumnSource.Columns)
                        {
                            var x = (i as GroupMarker);

                            if ((x  != null ))
                            {
                                v.Add(i);
                                break;
                            }
                        }
                    }
                }

                // Items is set once from the finished list.
                Items = v.ToArray();
                }
            }
        }

        /// <summary>
        /// Item set derived from FileListView10.ColumnSortChain. It uses CreateInstance for new
        /// instances and BuildColumns for its entries.
        /// </summary>
        public class HiddenItemSet<ItemType> : FileListView10.ColumnSortChain<ItemType>
        {
			public HiddenItemSet() : base() { }
			/// <summary>
			/// Three-flag overload with no flag3 parameter, forwarded to ColumnSortChain's matching
			/// overload.
			/// </summary>
			public HiddenItemSet(Boolean flag1, Boolean flag2, Boolean flag4) : base(flag1, flag2, flag4) { }
			public HiddenItemSet(Boolean flag1, Boolean flag2, Boolean flag3, Boolean flag4) : base(flag1, flag2, flag3, flag4) { }
			
            /// <summary>
            /// CreateInstance returns a new HiddenItemSet made with the parameterless constructor.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileListView8.HiddenItemSet<ItemType>();
            }
            
            /// <summary>
            /// Same build as DefaultItemSet.BuildColumns. Example: IsInitialized true,
            /// DisableDefaultSort true gives 17 entries and no GroupMarker.
            /// </summary>
            protected override void BuildColumns()
            {
                {
                var v = new List<AppendResult>(new AppendResult[]
                {
                    new EmptyColumnOptions<ItemType>(false, false, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]{
                    new ContextMenuNode<ItemType>(false, false, false, true),
                    new FileIdExtOptions<ItemType>(false, false, false, true),
                    new ExtensionMenuNode<ItemType>(true, false, false, true),
                    new FileListView8.ButtonItem<ItemType>(true, true, true, false),
                    new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
                    new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
                    new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
                    new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
                    new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
                    new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
                    new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
                    new FileListView8.ContextItem<ItemType>(true, true, false, false),
                    new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]
                    {
                    new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});
                }

                if ((DisableDefaultSort == false))
                {
                    foreach (var x in v)
                    {
                        x.DisableDefaultSort = false;
                    }

                    // With ColumnSource null, the search is skipped and no GroupMarker is added.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult i in ColumnSource.Columns)
                        {
                            var x = (i as GroupMarker);

                            if ((x  != null ))
                            {
                                v.Add(i);
                                break;
                            }
                        }
                    }
                }

                // Items is set once from the finished list.
                Items = v.ToArray();
                }
            }
        }

        /// <summary>
        /// Item set derived from FileListView10.SystemFlagColumn, pairing CreateInstance with
        /// BuildColumns.
        /// </summary>
        public class PinnedItemSet<ItemType> : FileListView10.SystemFlagColumn<ItemType>
        {
			public PinnedItemSet() : base() { }
			/// <summary>
			/// Three-flag overload with no flag3 parameter, forwarded to SystemFlagColumn's
			/// matching overload.
			/// </summary>
			public PinnedItemSet(Boolean flag1, Boolean flag2, Boolean flag4) : base(flag1, flag2, flag4) { }
			public PinnedItemSet(Boolean flag1, Boolean flag2, Boolean flag3, Boolean flag4) : base(flag1, flag2, flag3, flag4) { }
			
            /// <summary>
            /// CreateInstance returns a new PinnedItemSet with default flags.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileListView8.PinnedItemSet<ItemType>();
            }
            
            /// <summary>
            /// Builds EmptyColumnOptions, the fifteen IsInitialized entries and FileIdArrayOptions,
            /// then at most one GroupMarker, in that order.
            /// </summary>
            protected override void BuildColumns()
            {
                {
                var v = new List<AppendResult>(new AppendResult[]
                {
                    new EmptyColumnOptions<ItemType>(false, false, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]{
                    new ContextMenuNode<ItemType>(false, false, false, true),
                    new FileIdExtOptions<ItemType>(false, false, false, true),
                    new ExtensionMenuNode<ItemType>(true, false, false, true),
                    new FileListView8.ButtonItem<ItemType>(true, true, true, false),
                    new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
                    new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
                    new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
                    new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
                    new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
                    new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
                    new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
                    new FileListView8.ContextItem<ItemType>(true, true, false, false),
                    new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]
                    {
                    new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});
                }

                if ((DisableDefaultSort == false))
                {
                    foreach (var x in v)
                    {
                        x.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult i in ColumnSource.Columns)
                        {
                            var x = (i as GroupMarker);

                            if ((x  != null ))
                            {
                                // Only the first GroupMarker in ColumnSource.Columns is added; the
                                // loop stops there.
                                v.Add(i);
                                break;
                            }
                        }
                    }
                }

                // Items is set once from the finished list.
                Items = v.ToArray();
                }
            }
        }

        /// <summary>
        /// Item set derived from FileListView10.TemporaryFlagColumn, pairing CreateInstance with
        /// BuildColumns.
        /// </summary>
        public class FilteredItemSet<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
        {
			public FilteredItemSet() : base() { }
			/// <summary>
			/// Three-flag overload with no flag3 parameter, forwarded to TemporaryFlagColumn's
			/// matching overload.
			/// </summary>
			public FilteredItemSet(Boolean flag1, Boolean flag2, Boolean flag4) : base(flag1, flag2, flag4) { }
			public FilteredItemSet(Boolean flag1, Boolean flag2, Boolean flag3, Boolean flag4) : base(flag1, flag2, flag3, flag4) { }
			
            /// <summary>
            /// CreateInstance returns a new FilteredItemSet made with the parameterless
            /// constructor.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileListView8.FilteredItemSet<ItemType>();
            }
            
            /// <summary>
            /// Same build as DefaultItemSet.BuildColumns. With IsInitialized false and
            /// DisableDefaultSort false, Items is EmptyColumnOptions plus, if ColumnSource has one,
            /// a GroupMarker.
            /// </summary>
            protected override void BuildColumns()
            {
                {
                var v = new List<AppendResult>(new AppendResult[]
                {
                    new EmptyColumnOptions<ItemType>(false, false, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]{
                    new ContextMenuNode<ItemType>(false, false, false, true),
                    new FileIdExtOptions<ItemType>(false, false, false, true),
                    new ExtensionMenuNode<ItemType>(true, false, false, true),
                    new FileListView8.ButtonItem<ItemType>(true, true, true, false),
                    new FileListView8.FileIdPathOptions<ItemType>(true, false, false, false),
                    new FileListView8.FileIdCreateOptions<ItemType>(true, true, false, true),
                    new FileListView8.FileIdWriteOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdHashOptions<ItemType>(false, false, true, false),
                    new FileListView8.FileIdOwnerOptions<ItemType>(false, false, false, false),
                    new FileListView8.FileIdVersionOptions<ItemType>(true, true, true, false),
                    new FileListView8.CompactItemSet<ItemType>(true, true, true, false),
                    new FileListView8.FileIdTagOptions<ItemType>(true, true, false, false),
                    new FileListView8.FileIdFolderOptions<ItemType>(true, true, false, false),
                    new FileListView8.ContextItem<ItemType>(true, true, false, false),
                    new FileListView8.FileIdParentOptions<ItemType>(true, true, false, true)});
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    v.AddRange(new AppendResult[]
                    {
                    new FileListView8.FileIdArrayOptions<ItemType>(false, false, false)});
                }

                // The sort step depends only on this set's own DisableDefaultSort, not on
                // IsInitialized.
                if ((DisableDefaultSort == false))
                {
                    foreach (var x in v)
                    {
                        x.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult i in ColumnSource.Columns)
                        {
                            var x = (i as GroupMarker);

                            if ((x  != null ))
                            {
                                v.Add(i);
                                break;
                            }
                        }
                    }
                }

                // Items is set once from the finished list.
                Items = v.ToArray();
                }
            }
        }

        public partial class FileIdTagOptions<ItemType> : FileListView10.DateSortRule<ItemType>
        {
			/// <summary>
			/// FileIdTagOptions is a partial class derived from FileListView10.DateSortRule, and
			/// this part adds only constructors and CreateInstance. The item sets above create it
			/// through the four-flag form with (true, true, false, false).
			/// </summary>
			public FileIdTagOptions() : base() { }
			/// <summary>
			/// Three-flag overload with no flag3 parameter, forwarded to DateSortRule's matching
			/// overload.
			/// </summary>
			public FileIdTagOptions(Boolean flag1, Boolean flag2, Boolean flag4) : base(flag1, flag2, flag4) { }
			public FileIdTagOptions(Boolean flag1, Boolean flag2, Boolean flag3, Boolean flag4) : base(flag1, flag2, flag3, flag4) { }
			
            /// <summary>
            /// CreateInstance returns a new FileIdTagOptions from the parameterless constructor, so
            /// the returned object does not keep this instance's flags.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileListView8.FileIdTagOptions<ItemType>();
            }
        }
    }
}
