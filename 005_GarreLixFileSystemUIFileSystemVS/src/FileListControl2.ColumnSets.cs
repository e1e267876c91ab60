/*
 * Builds the ordered entry lists of a family of generic column sets nested in FileListControl2.
 * Each set overrides one build hook (InitializeChain, BuildFilters or BuildColumns), fills a local
 * list and publishes it once as its Items array. Every builder takes the same path: nine standard
 * entries, then a 14- or 15-entry extended block and ColumnSpec20 only while the static
 * FileSystemSyncView.IsInitialized is true. An unlocked set then gets an unlock pass and the first
 * GroupMarker of ColumnSource.Columns. Extended blocks construct new sibling set instances, and
 * each set type here that appears in that block leaves itself out.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System.Windows;
    public partial class FileListControl2 : DependencyObject, IPagedDocument {
        public partial class DefaultColumnSet<ItemType> : FileListView10.IsDirectorySort<ItemType> {
            /// <summary>
            /// Builds Items in a fixed order. First come the nine standard entries. Then, when
            /// FileSystemSyncView.IsInitialized, the extended block and ColumnSpec20 follow. Last,
            /// if the set is unlocked, comes the first separator of ColumnSource. Position in
            /// Items follows this order, so reordering the assignments reorders the list.
            /// </summary>
            protected override void InitializeChain() {
                // items is the one working list that every later step appends to. Items is
                // assigned from it only at the end, so Items never shows a partly built set.
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;
                // entries is a scratch buffer. Each block allocates a fresh array of exactly its
                // size and copies it into items with AddRange, so reassigning entries later never
                // changes what items already holds.
                AppendResult[] entries = new AppendResult[9];
                // The same nine standard constructor calls, with the same flag values, open every
                // builder in this file. BannerEntry is the only standard entry built with all four
                // flags false.
                entries[0] = new FileListControl2.BannerEntry<ItemType>(false, false, false, false);
                entries[1] = new FileListControl2.ColumnSpec02<ItemType>(true, false, false, true);
                entries[2] = new FileListControl2.ColumnSpec03<ItemType>(true, false, false, true);
                entries[3] = new FileListControl2.ColumnSpec04<ItemType>(true, false, false, false);
                entries[4] = new FileListControl2.ColumnSpec05<ItemType>(true, false, false, false);
                entries[5] = new FileListControl2.ColumnSpec06<ItemType>(true, false, false, true);
                entries[6] = new FileListControl2.ColumnSpec07<ItemType>(true, false, false, true);
                entries[7] = new FileListControl2.ColumnSpec08<ItemType>(true, false, false, true);
                entries[8] = new FileListControl2.ColumnSpec09<ItemType>(true, false, false, true);
                // The List constructor copies the nine references out of entries. Replacing
                // entries with a new array below therefore leaves these nine in place at indexes 0
                // to 8.
                items = new System.Collections.Generic.List<AppendResult>(entries);
                // The static flag is read here and read again for ColumnSpec20. Each read gates
                // its own block, so the two blocks appear together only while the flag keeps the
                // same value across both reads.
                if ((FileSystemSyncView.IsInitialized)) {
                    // extended is a second name for the same list, not a copy. AddRange through it
                    // grows items directly.
                    System.Collections.Generic.List<AppendResult> extended = items;
                    entries = new AppendResult[15];
                    entries[0] = new FileListControl2.ButtonEntry<ItemType>(false, false, false, true);
                    entries[1] = new FileListControl2.AuthorColumn<ItemType>(false, false, false, true);
                    entries[2] = new FileListControl2.ColumnSpec12<ItemType>(true, false, false, true);
                    entries[3] = new FileListControl2.CheckEntry<ItemType>(true, true, true, false);
                    entries[4] = new FileListControl2.ColumnSpec14<ItemType>(true, false, false, false);
                    entries[5] = new FileListControl2.ColumnSpec15<ItemType>(true, true, false, true);
                    // Slots 6 to 8 hold new CompactColumnSet, DetailColumnSet and
                    // ExtendedColumnSet objects. This list therefore carries other column sets as
                    // entries, side by side with plain columns.
                    entries[6] = new FileListControl2.CompactColumnSet<ItemType>(false, false, true, false);
                    entries[7] = new FileListControl2.DetailColumnSet<ItemType>(false, false, true, false);
                    // Of the nested sets, only ExtendedColumnSet is built with all four flags
                    // false. CompactColumnSet and DetailColumnSet get the third flag set to true.
                    entries[8] = new FileListControl2.ExtendedColumnSet<ItemType>(false, false, false, false);
                    // CountColumn and ActionEntry follow the nested sets at slots 9 and 10. A
                    // CountColumn or ActionEntry set builds its own list without its own slot, and
                    // the later entries shift down by one.
                    entries[9] = new FileListControl2.CountColumn<ItemType>(true, true, true, false);
                    entries[10] = new FileListControl2.ActionEntry<ItemType>(true, true, true, false);
                    entries[11] = new FileListControl2.ArchiveColumnSet<ItemType>(true, true, false, false);
                    entries[12] = new FileListControl2.ColumnSpec17<ItemType>(true, true, false, false);
                    entries[13] = new FileListControl2.ColumnSpec18<ItemType>(true, true, false, false);
                    entries[14] = new FileListControl2.ColumnSpec19<ItemType>(true, true, false, true);
                    // Fifteen entries are appended here, so with the sync view initialized the
                    // list holds 9 + 15 = 24 entries before ColumnSpec20.
                    extended.AddRange(entries);
                }
                // This is a separate check after the extended block, so ColumnSpec20 always comes
                // after that whole block. Here it lands at index 24.
                if ((FileSystemSyncView.IsInitialized)) {
                    System.Collections.Generic.List<AppendResult> trailing = items;
                    entries = new AppendResult[1];
                    // ColumnSpec20 is the only entry in these builders created with the three-flag
                    // constructor.
                    entries[0] = new FileListControl2.ColumnSpec20<ItemType>(false, false, false);
                    trailing.AddRange(entries);
                }
                // A locked set skips both the unlock pass and the separator. Its entries keep the
                // lock state their constructors gave them, and no GroupMarker is appended even
                // when ColumnSource holds one.
                if ((IsLocked == false)) {
                    // This loop runs before the separator is added. The separator taken from
                    // ColumnSource therefore keeps its own IsLocked value and is not unlocked
                    // here.
                    foreach (AppendResult entry in items) {
                        item = entry;
                        // The property is set through a reference to the entry object in the list,
                        // so the unlocked state is what Items exposes after the final assignment.
                        item.IsLocked = false;
                    }
                    // With no ColumnSource, the set ends after its own entries.
                    if ((ColumnSource != null)) {
                        // The scan follows the enumeration order of ColumnSource.Columns, so the
                        // separator taken is the first one in that order.
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            item = candidate;
                            // Only the first GroupMarker is taken. The break ends the scan, so
                            // later separators and every non-separator item of the source are
                            // ignored. If the source holds no separator, nothing is appended.
                            if ((item is GroupMarker)) {
                                // The added item is the same instance held in
                                // ColumnSource.Columns. This set and the source share it
                                // rather than each owning a copy.
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items is assigned once, after every step, from a snapshot array, so later
                // changes to items do not reach it. With the sync view initialized and a separator
                // found, this gives 9 + 15 + 1 + 1 = 26 entries. Without the sync view it gives 9,
                // or 10 with a separator.
                Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// This column set derives from FileListView10.FileExistsFilter. Its InitializeChain has
        /// the same shape as DefaultColumnSet's, but its extended block has 14 entries and leaves
        /// out CompactColumnSet.
        /// </summary>
        public class CompactColumnSet<ItemType> : FileListView10.FileExistsFilter<ItemType> {
            /// <summary>
            /// The parameterless constructor passes no flags to the base. Clone builds its copy
            /// through this constructor.
            /// </summary>
            public CompactColumnSet() {
            }
            
            /// <summary>
            /// This overload takes option1, option2 and option4, with no option3, and forwards them
            /// unchanged to the matching base constructor.
            /// </summary>
            public CompactColumnSet(bool option1, bool option2, bool option4) : 
                    base(option1, option2, option4) {
            }
            
            /// <summary>
            /// This overload forwards all four flags to the base. The extended blocks in this file
            /// build CompactColumnSet through it, with only the third flag true.
            /// </summary>
            public CompactColumnSet(bool option1, bool option2, bool option3, bool option4) : 
                    base(option1, option2, option3, option4) {
            }
            
            /// <summary>
            /// Clone returns a new instance from the parameterless constructor. No constructor
            /// arguments given to this instance reach the copy, and the copy shares no entries with
            /// it.
            /// </summary>
            public override AppendResult Clone() {
                return new FileListControl2.CompactColumnSet<ItemType>();
            }
            
            /// <summary>
            /// With the sync view initialized and a separator found, this builds 9 + 14 + 1 + 1 =
            /// 25 entries. That is one fewer than DefaultColumnSet, because CompactColumnSet is
            /// missing from the extended block.
            /// </summary>
            protected override void InitializeChain() {
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;
                AppendResult[] entries = new AppendResult[9];
                entries[0] = new FileListControl2.BannerEntry<ItemType>(false, false, false, false);
                entries[1] = new FileListControl2.ColumnSpec02<ItemType>(true, false, false, true);
                entries[2] = new FileListControl2.ColumnSpec03<ItemType>(true, false, false, true);
                entries[3] = new FileListControl2.ColumnSpec04<ItemType>(true, false, false, false);
                entries[4] = new FileListControl2.ColumnSpec05<ItemType>(true, false, false, false);
                entries[5] = new FileListControl2.ColumnSpec06<ItemType>(true, false, false, true);
                entries[6] = new FileListControl2.ColumnSpec07<ItemType>(true, false, false, true);
                entries[7] = new FileListControl2.ColumnSpec08<ItemType>(true, false, false, true);
                entries[8] = new FileListControl2.ColumnSpec09<ItemType>(true, false, false, true);
                items = new System.Collections.Generic.List<AppendResult>(entries);
                if ((FileSystemSyncView.IsInitialized)) {
                    System.Collections.Generic.List<AppendResult> extended = items;
                    // Fourteen slots. Compared with DefaultColumnSet's block, CompactColumnSet is
                    // dropped and each later entry moves down one index, so DetailColumnSet sits
                    // at slot 6 and ColumnSpec19 at slot 13.
                    entries = new AppendResult[14];
                    entries[0] = new FileListControl2.ButtonEntry<ItemType>(false, false, false, true);
                    entries[1] = new FileListControl2.AuthorColumn<ItemType>(false, false, false, true);
                    entries[2] = new FileListControl2.ColumnSpec12<ItemType>(true, false, false, true);
                    entries[3] = new FileListControl2.CheckEntry<ItemType>(true, true, true, false);
                    entries[4] = new FileListControl2.ColumnSpec14<ItemType>(true, false, false, false);
                    entries[5] = new FileListControl2.ColumnSpec15<ItemType>(true, true, false, true);
                    entries[6] = new FileListControl2.DetailColumnSet<ItemType>(false, false, true, false);
                    entries[7] = new FileListControl2.ExtendedColumnSet<ItemType>(false, false, false, false);
                    entries[8] = new FileListControl2.CountColumn<ItemType>(true, true, true, false);
                    entries[9] = new FileListControl2.ActionEntry<ItemType>(true, true, true, false);
                    entries[10] = new FileListControl2.ArchiveColumnSet<ItemType>(true, true, false, false);
                    entries[11] = new FileListControl2.ColumnSpec17<ItemType>(true, true, false, false);
                    entries[12] = new FileListControl2.ColumnSpec18<ItemType>(true, true, false, false);
                    entries[13] = new FileListControl2.ColumnSpec19<ItemType>(true, true, false, true);
                    extended.AddRange(entries);
                }
                if ((FileSystemSyncView.IsInitialized)) {
                    System.Collections.Generic.List<AppendResult> trailing = items;
                    entries = new AppendResult[1];
                    // With a 14-entry block, ColumnSpec20 lands at index 9 + 14 = 23.
                    entries[0] = new FileListControl2.ColumnSpec20<ItemType>(false, false, false);
                    trailing.AddRange(entries);
                }
                // Only the instance's own IsLocked decides this step. The set's lock state is read
                // here and never changed by this method.
                if ((IsLocked == false)) {
                    foreach (AppendResult entry in items) {
                        item = entry;
                        // The unlock reaches only entries in items at this point. The separator
                        // added below is not yet in the list.
                        item.IsLocked = false;
                    }
                    if ((ColumnSource != null)) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            item = candidate;
                            // The is test also matches subclasses of GroupMarker, so a derived
                            // marker counts as the first separator too.
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Each run assigns a new array to Items. Earlier contents are replaced, not
                // merged, so running the builder twice does not double the entries.
                Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// This column set derives from FileListView10.CreatedSort. Its InitializeChain builds the
        /// common list, with a 14-entry extended block that leaves out DetailColumnSet.
        /// </summary>
        public class DetailColumnSet<ItemType> : FileListView10.CreatedSort<ItemType> {
            /// <summary>
            /// The parameterless constructor is the one Clone uses to make copies.
            /// </summary>
            public DetailColumnSet() {
            }
            
            /// <summary>
            /// This overload forwards option1, option2 and option4 to the base.
            /// </summary>
            public DetailColumnSet(bool option1, bool option2, bool option4) : 
                    base(option1, option2, option4) {
            }
            
            /// <summary>
            /// This overload forwards four flags to the base. The extended blocks here build
            /// DetailColumnSet through it, with only the third flag true.
            /// </summary>
            public DetailColumnSet(bool option1, bool option2, bool option3, bool option4) : 
                    base(option1, option2, option3, option4) {
            }
            
            /// <summary>
            /// Clone makes a new DetailColumnSet through the parameterless constructor, so no
            /// constructor arguments carry over to the copy.
            /// </summary>
            public override AppendResult Clone() {
                return new FileListControl2.DetailColumnSet<ItemType>();
            }
            
            /// <summary>
            /// The result has 9 entries when the sync view is not initialized and 24 when it is,
            /// plus one more when the set is unlocked and ColumnSource yields a GroupMarker.
            /// </summary>
            protected override void InitializeChain() {
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;
                AppendResult[] entries = new AppendResult[9];
                entries[0] = new FileListControl2.BannerEntry<ItemType>(false, false, false, false);
                entries[1] = new FileListControl2.ColumnSpec02<ItemType>(true, false, false, true);
                entries[2] = new FileListControl2.ColumnSpec03<ItemType>(true, false, false, true);
                entries[3] = new FileListControl2.ColumnSpec04<ItemType>(true, false, false, false);
                entries[4] = new FileListControl2.ColumnSpec05<ItemType>(true, false, false, false);
                entries[5] = new FileListControl2.ColumnSpec06<ItemType>(true, false, false, true);
                entries[6] = new FileListControl2.ColumnSpec07<ItemType>(true, false, false, true);
                entries[7] = new FileListControl2.ColumnSpec08<ItemType>(true, false, false, true);
                entries[8] = new FileListControl2.ColumnSpec09<ItemType>(true, false, false, true);
                items = new System.Collections.Generic.List<AppendResult>(entries);
                if ((FileSystemSyncView.IsInitialized)) {
                    System.Collections.Generic.List<AppendResult> extended = items;
                    // Fourteen slots. CompactColumnSet stays at slot 6 and ExtendedColumnSet moves
                    // up to slot 7 to fill the gap left by DetailColumnSet.
                    entries = new AppendResult[14];
                    entries[0] = new FileListControl2.ButtonEntry<ItemType>(false, false, false, true);
                    entries[1] = new FileListControl2.AuthorColumn<ItemType>(false, false, false, true);
                    entries[2] = new FileListControl2.ColumnSpec12<ItemType>(true, false, false, true);
                    entries[3] = new FileListControl2.CheckEntry<ItemType>(true, true, true, false);
                    entries[4] = new FileListControl2.ColumnSpec14<ItemType>(true, false, false, false);
                    entries[5] = new FileListControl2.ColumnSpec15<ItemType>(true, true, false, true);
                    // This nested CompactColumnSet is a new object, separate from any other set's
                    // entries, and is built with only its third flag true.
                    entries[6] = new FileListControl2.CompactColumnSet<ItemType>(false, false, true, false);
                    entries[7] = new FileListControl2.ExtendedColumnSet<ItemType>(false, false, false, false);
                    entries[8] = new FileListControl2.CountColumn<ItemType>(true, true, true, false);
                    entries[9] = new FileListControl2.ActionEntry<ItemType>(true, true, true, false);
                    entries[10] = new FileListControl2.ArchiveColumnSet<ItemType>(true, true, false, false);
                    entries[11] = new FileListControl2.ColumnSpec17<ItemType>(true, true, false, false);
                    entries[12] = new FileListControl2.ColumnSpec18<ItemType>(true, true, false, false);
                    entries[13] = new FileListControl2.ColumnSpec19<ItemType>(true, true, false, true);
                    extended.AddRange(entries);
                }
                if ((FileSystemSyncView.IsInitialized)) {
                    System.Collections.Generic.List<AppendResult> trailing = items;
                    entries = new AppendResult[1];
                    entries[0] = new FileListControl2.ColumnSpec20<ItemType>(false, false, false);
                    trailing.AddRange(entries);
                }
                // If the set is locked, the list ends at ColumnSpec20, or at the nine standard
                // entries when the sync view is off.
                if ((IsLocked == false)) {
                    foreach (AppendResult entry in items) {
                        item = entry;
                        item.IsLocked = false;
                    }
                    // A null ColumnSource skips the scan entirely. A ColumnSource whose Columns
                    // holds no GroupMarker leaves the total at 24 with the sync view initialized.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            item = candidate;
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items gets a snapshot array. Appending to items after this line would not change
                // Items.
                Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// This column set derives from FileListView10.AccessedSort. It overrides BuildFilters
        /// instead of InitializeChain, but builds the same shape of list, and its 14-entry extended
        /// block leaves out ExtendedColumnSet.
        /// </summary>
        public class ExtendedColumnSet<ItemType> : FileListView10.AccessedSort<ItemType> {
            public ExtendedColumnSet() {
            }
            
            /// <summary>
            /// This overload forwards option1, option2 and option4 to AccessedSort.
            /// </summary>
            public ExtendedColumnSet(bool option1, bool option2, bool option4) : 
                    base(option1, option2, option4) {
            }
            
            /// <summary>
            /// This overload forwards four flags to AccessedSort. The extended blocks here build
            /// ExtendedColumnSet through it with all four flags false.
            /// </summary>
            public ExtendedColumnSet(bool option1, bool option2, bool option3, bool option4) : 
                    base(option1, option2, option3, option4) {
            }
            
            /// <summary>
            /// Clone returns a new ExtendedColumnSet made without arguments, so the copy takes none
            /// of this instance's constructor flags.
            /// </summary>
            public override AppendResult Clone() {
                return new FileListControl2.ExtendedColumnSet<ItemType>();
            }
            
            /// <summary>
            /// The entry order matches the other builders step for step. Only the name of the hook
            /// differs, so the base type decides when this list is built.
            /// </summary>
            protected override void BuildFilters() {
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;
                AppendResult[] entries = new AppendResult[9];
                entries[0] = new FileListControl2.BannerEntry<ItemType>(false, false, false, false);
                entries[1] = new FileListControl2.ColumnSpec02<ItemType>(true, false, false, true);
                entries[2] = new FileListControl2.ColumnSpec03<ItemType>(true, false, false, true);
                entries[3] = new FileListControl2.ColumnSpec04<ItemType>(true, false, false, false);
                entries[4] = new FileListControl2.ColumnSpec05<ItemType>(true, false, false, false);
                entries[5] = new FileListControl2.ColumnSpec06<ItemType>(true, false, false, true);
                entries[6] = new FileListControl2.ColumnSpec07<ItemType>(true, false, false, true);
                entries[7] = new FileListControl2.ColumnSpec08<ItemType>(true, false, false, true);
                entries[8] = new FileListControl2.ColumnSpec09<ItemType>(true, false, false, true);
                items = new System.Collections.Generic.List<AppendResult>(entries);
                if ((FileSystemSyncView.IsInitialized)) {
                    System.Collections.Generic.List<AppendResult> extended = items;
                    // Fourteen slots. CompactColumnSet and DetailColumnSet keep slots 6 and 7, and
                    // every entry from CountColumn on moves down one index.
                    entries = new AppendResult[14];
                    entries[0] = new FileListControl2.ButtonEntry<ItemType>(false, false, false, true);
                    entries[1] = new FileListControl2.AuthorColumn<ItemType>(false, false, false, true);
                    entries[2] = new FileListControl2.ColumnSpec12<ItemType>(true, false, false, true);
                    entries[3] = new FileListControl2.CheckEntry<ItemType>(true, true, true, false);
                    entries[4] = new FileListControl2.ColumnSpec14<ItemType>(true, false, false, false);
                    entries[5] = new FileListControl2.ColumnSpec15<ItemType>(true, true, false, true);
                    entries[6] = new FileListControl2.CompactColumnSet<ItemType>(false, false, true, false);
                    entries[7] = new FileListControl2.DetailColumnSet<ItemType>(false, false, true, false);
                    // CountColumn sits at slot 8 here, where DefaultColumnSet has it at slot 9.
                    entries[8] = new FileListControl2.CountColumn<ItemType>(true, true, true, false);
                    entries[9] = new FileListControl2.ActionEntry<ItemType>(true, true, true, false);
                    entries[10] = new FileListControl2.ArchiveColumnSet<ItemType>(true, true, false, false);
                    entries[11] = new FileListControl2.ColumnSpec17<ItemType>(true, true, false, false);
                    entries[12] = new FileListControl2.ColumnSpec18<ItemType>(true, true, false, false);
                    entries[13] = new FileListControl2.ColumnSpec19<ItemType>(true, true, false, true);
                    extended.AddRange(entries);
                }
                if ((FileSystemSyncView.IsInitialized)) {
                    System.Collections.Generic.List<AppendResult> trailing = items;
                    entries = new AppendResult[1];
                    entries[0] = new FileListControl2.ColumnSpec20<ItemType>(false, false, false);
                    // ColumnSpec20 is appended last among the built entries, at index 23.
                    trailing.AddRange(entries);
                }
                // Unlocking happens only after both sync-view blocks, so it also covers the
                // extended entries and ColumnSpec20 when they are present.
                if ((IsLocked == false)) {
                    foreach (AppendResult entry in items) {
                        item = entry;
                        item.IsLocked = false;
                    }
                    if ((ColumnSource != null)) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            item = candidate;
                            if ((item is GroupMarker)) {
                                // The entry added is the GroupMarker from ColumnSource.Columns,
                                // not one built here. Changes made to it through either list show
                                // up in both.
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // With the sync view initialized, an unlocked set and a separator found, Items
                // ends up with 25 entries.
                Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// This column set derives from FileListView10.ArchiveFilter and overrides BuildFilters.
        /// FullColumnSet is not among the extended entries, so its block keeps all 15, as in
        /// DefaultColumnSet.
        /// </summary>
        public class FullColumnSet<ItemType> : FileListView10.ArchiveFilter<ItemType> {
            public FullColumnSet() {
            }
            
            /// <summary>
            /// This overload forwards option1, option2 and option4 to ArchiveFilter.
            /// </summary>
            public FullColumnSet(bool option1, bool option2, bool option4) : 
                    base(option1, option2, option4) {
            }
            
            /// <summary>
            /// This overload forwards four flags to ArchiveFilter.
            /// </summary>
            public FullColumnSet(bool option1, bool option2, bool option3, bool option4) : 
                    base(option1, option2, option3, option4) {
            }
            
            /// <summary>
            /// Clone creates a new FullColumnSet through the parameterless constructor, so the copy
            /// receives no constructor flags from this instance.
            /// </summary>
            public override AppendResult Clone() {
                return new FileListControl2.FullColumnSet<ItemType>();
            }
            
            /// <summary>
            /// With the sync view initialized and a separator found, this builds 9 + 15 + 1 + 1 =
            /// 26 entries, the same count as DefaultColumnSet and PreviewColumnSet.
            /// </summary>
            protected override void BuildFilters() {
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;
                AppendResult[] entries = new AppendResult[9];
                entries[0] = new FileListControl2.BannerEntry<ItemType>(false, false, false, false);
                entries[1] = new FileListControl2.ColumnSpec02<ItemType>(true, false, false, true);
                entries[2] = new FileListControl2.ColumnSpec03<ItemType>(true, false, false, true);
                entries[3] = new FileListControl2.ColumnSpec04<ItemType>(true, false, false, false);
                entries[4] = new FileListControl2.ColumnSpec05<ItemType>(true, false, false, false);
                entries[5] = new FileListControl2.ColumnSpec06<ItemType>(true, false, false, true);
                entries[6] = new FileListControl2.ColumnSpec07<ItemType>(true, false, false, true);
                entries[7] = new FileListControl2.ColumnSpec08<ItemType>(true, false, false, true);
                entries[8] = new FileListControl2.ColumnSpec09<ItemType>(true, false, false, true);
                items = new System.Collections.Generic.List<AppendResult>(entries);
                if ((FileSystemSyncView.IsInitialized)) {
                    System.Collections.Generic.List<AppendResult> extended = items;
                    // Fifteen slots, holding all five sibling sets (Compact, Detail, Extended,
                    // CountColumn, ActionEntry) at slots 6 to 10.
                    entries = new AppendResult[15];
                    entries[0] = new FileListControl2.ButtonEntry<ItemType>(false, false, false, true);
                    entries[1] = new FileListControl2.AuthorColumn<ItemType>(false, false, false, true);
                    entries[2] = new FileListControl2.ColumnSpec12<ItemType>(true, false, false, true);
                    entries[3] = new FileListControl2.CheckEntry<ItemType>(true, true, true, false);
                    entries[4] = new FileListControl2.ColumnSpec14<ItemType>(true, false, false, false);
                    entries[5] = new FileListControl2.ColumnSpec15<ItemType>(true, true, false, true);
                    // Each nested sibling set is created fresh on every run, so repeated builds do
                    // not reuse earlier nested objects.
                    entries[6] = new FileListControl2.CompactColumnSet<ItemType>(false, false, true, false);
                    entries[7] = new FileListControl2.DetailColumnSet<ItemType>(false, false, true, false);
                    entries[8] = new FileListControl2.ExtendedColumnSet<ItemType>(false, false, false, false);
                    entries[9] = new FileListControl2.CountColumn<ItemType>(true, true, true, false);
                    entries[10] = new FileListControl2.ActionEntry<ItemType>(true, true, true, false);
                    entries[11] = new FileListControl2.ArchiveColumnSet<ItemType>(true, true, false, false);
                    entries[12] = new FileListControl2.ColumnSpec17<ItemType>(true, true, false, false);
                    entries[13] = new FileListControl2.ColumnSpec18<ItemType>(true, true, false, false);
                    entries[14] = new FileListControl2.ColumnSpec19<ItemType>(true, true, false, true);
                    extended.AddRange(entries);
                }
                // This second read of the flag adds ColumnSpec20 at index 24, directly after the
                // fifteen extended entries.
                if ((FileSystemSyncView.IsInitialized)) {
                    System.Collections.Generic.List<AppendResult> trailing = items;
                    entries = new AppendResult[1];
                    entries[0] = new FileListControl2.ColumnSpec20<ItemType>(false, false, false);
                    trailing.AddRange(entries);
                }
                // The unlock pass and the separator scan run only for an unlocked set, and in that
                // order, so the appended separator is never part of the unlock pass.
                if ((IsLocked == false)) {
                    foreach (AppendResult entry in items) {
                        item = entry;
                        item.IsLocked = false;
                    }
                    if ((ColumnSource != null)) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            item = candidate;
                            // The loop stops at the first match, so a source with several
                            // GroupMarkers still adds exactly one.
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced with a new array holding 9, 10, 25 or 26 entries, depending on
                // the sync view, the lock state and whether a separator is found.
                Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// This column set derives from FileListView10.AttributeSort and overrides BuildFilters.
        /// Its 14-entry extended block leaves out CountColumn.
        /// </summary>
        public class CountColumn<ItemType> : FileListView10.AttributeSort<ItemType> {
            public CountColumn() {
            }
            
            /// <summary>
            /// This overload forwards option1, option2 and option4 to AttributeSort.
            /// </summary>
            public CountColumn(bool option1, bool option2, bool option4) : 
                    base(option1, option2, option4) {
            }
            
            /// <summary>
            /// This overload forwards four flags to AttributeSort. The extended blocks here build
            /// CountColumn through it with the first three flags true.
            /// </summary>
            public CountColumn(bool option1, bool option2, bool option3, bool option4) : 
                    base(option1, option2, option3, option4) {
            }
            
            /// <summary>
            /// Clone returns a new CountColumn made by the parameterless constructor, so no
            /// constructor flags reach it.
            /// </summary>
            public override AppendResult Clone() {
                return new FileListControl2.CountColumn<ItemType>();
            }
            
            /// <summary>
            /// With the sync view initialized, the list has 9 standard entries, 14 extended entries
            /// and ColumnSpec20, which is 24, and 25 once a separator is appended.
            /// </summary>
            protected override void BuildFilters() {
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;
                AppendResult[] entries = new AppendResult[9];
                entries[0] = new FileListControl2.BannerEntry<ItemType>(false, false, false, false);
                entries[1] = new FileListControl2.ColumnSpec02<ItemType>(true, false, false, true);
                entries[2] = new FileListControl2.ColumnSpec03<ItemType>(true, false, false, true);
                entries[3] = new FileListControl2.ColumnSpec04<ItemType>(true, false, false, false);
                entries[4] = new FileListControl2.ColumnSpec05<ItemType>(true, false, false, false);
                entries[5] = new FileListControl2.ColumnSpec06<ItemType>(true, false, false, true);
                entries[6] = new FileListControl2.ColumnSpec07<ItemType>(true, false, false, true);
                entries[7] = new FileListControl2.ColumnSpec08<ItemType>(true, false, false, true);
                entries[8] = new FileListControl2.ColumnSpec09<ItemType>(true, false, false, true);
                items = new System.Collections.Generic.List<AppendResult>(entries);
                if ((FileSystemSyncView.IsInitialized)) {
                    System.Collections.Generic.List<AppendResult> extended = items;
                    // Fourteen slots. All three nested sets remain, and CountColumn is dropped
                    // from slot 9.
                    entries = new AppendResult[14];
                    entries[0] = new FileListControl2.ButtonEntry<ItemType>(false, false, false, true);
                    entries[1] = new FileListControl2.AuthorColumn<ItemType>(false, false, false, true);
                    entries[2] = new FileListControl2.ColumnSpec12<ItemType>(true, false, false, true);
                    entries[3] = new FileListControl2.CheckEntry<ItemType>(true, true, true, false);
                    entries[4] = new FileListControl2.ColumnSpec14<ItemType>(true, false, false, false);
                    entries[5] = new FileListControl2.ColumnSpec15<ItemType>(true, true, false, true);
                    entries[6] = new FileListControl2.CompactColumnSet<ItemType>(false, false, true, false);
                    entries[7] = new FileListControl2.DetailColumnSet<ItemType>(false, false, true, false);
                    entries[8] = new FileListControl2.ExtendedColumnSet<ItemType>(false, false, false, false);
                    // ActionEntry moves up to slot 9 to take the place of the omitted CountColumn,
                    // and each later entry also moves up one.
                    entries[9] = new FileListControl2.ActionEntry<ItemType>(true, true, true, false);
                    entries[10] = new FileListControl2.ArchiveColumnSet<ItemType>(true, true, false, false);
                    entries[11] = new FileListControl2.ColumnSpec17<ItemType>(true, true, false, false);
                    entries[12] = new FileListControl2.ColumnSpec18<ItemType>(true, true, false, false);
                    entries[13] = new FileListControl2.ColumnSpec19<ItemType>(true, true, false, true);
                    extended.AddRange(entries);
                }
                if ((FileSystemSyncView.IsInitialized)) {
                    System.Collections.Generic.List<AppendResult> trailing = items;
                    entries = new AppendResult[1];
                    entries[0] = new FileListControl2.ColumnSpec20<ItemType>(false, false, false);
                    trailing.AddRange(entries);
                }
                // When the set is locked, nothing from ColumnSource is consulted at all.
                if ((IsLocked == false)) {
                    foreach (AppendResult entry in items) {
                        item = entry;
                        item.IsLocked = false;
                    }
                    if ((ColumnSource != null)) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            item = candidate;
                            // The is test skips every non-marker column in the source, so only a
                            // GroupMarker instance can be appended here.
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // The final array keeps the build order exactly: standard entries, extended
                // entries, ColumnSpec20, then the separator.
                Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// This column set derives from FileListView10.DefaultColumnSet, which the qualifier marks
        /// as the type under FileListView10 rather than the DefaultColumnSet nested in
        /// FileListControl2. It overrides BuildColumns with a full 15-entry extended block.
        /// </summary>
        public class PreviewColumnSet<ItemType> : FileListView10.DefaultColumnSet<ItemType> {
            public PreviewColumnSet() {
            }
            
            /// <summary>
            /// This overload forwards option1, option2 and option4 to the FileListView10 base.
            /// </summary>
            public PreviewColumnSet(bool option1, bool option2, bool option4) : 
                    base(option1, option2, option4) {
            }
            
            /// <summary>
            /// This overload forwards four flags to the FileListView10 base.
            /// </summary>
            public PreviewColumnSet(bool option1, bool option2, bool option3, bool option4) : 
                    base(option1, option2, option3, option4) {
            }
            
            /// <summary>
            /// Clone creates a new PreviewColumnSet through the parameterless constructor, so no
            /// constructor flags are passed to the copy.
            /// </summary>
            public override AppendResult Clone() {
                return new FileListControl2.PreviewColumnSet<ItemType>();
            }
            
            /// <summary>
            /// PreviewColumnSet is not among the extended entries, so its list is the full one: 26
            /// entries with the sync view initialized and a separator found.
            /// </summary>
            protected override void BuildColumns() {
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;
                AppendResult[] entries = new AppendResult[9];
                entries[0] = new FileListControl2.BannerEntry<ItemType>(false, false, false, false);
                entries[1] = new FileListControl2.ColumnSpec02<ItemType>(true, false, false, true);
                entries[2] = new FileListControl2.ColumnSpec03<ItemType>(true, false, false, true);
                entries[3] = new FileListControl2.ColumnSpec04<ItemType>(true, false, false, false);
                entries[4] = new FileListControl2.ColumnSpec05<ItemType>(true, false, false, false);
                entries[5] = new FileListControl2.ColumnSpec06<ItemType>(true, false, false, true);
                entries[6] = new FileListControl2.ColumnSpec07<ItemType>(true, false, false, true);
                entries[7] = new FileListControl2.ColumnSpec08<ItemType>(true, false, false, true);
                entries[8] = new FileListControl2.ColumnSpec09<ItemType>(true, false, false, true);
                items = new System.Collections.Generic.List<AppendResult>(entries);
                if ((FileSystemSyncView.IsInitialized)) {
                    System.Collections.Generic.List<AppendResult> extended = items;
                    // Fifteen slots, in the same order as DefaultColumnSet's block.
                    entries = new AppendResult[15];
                    entries[0] = new FileListControl2.ButtonEntry<ItemType>(false, false, false, true);
                    entries[1] = new FileListControl2.AuthorColumn<ItemType>(false, false, false, true);
                    entries[2] = new FileListControl2.ColumnSpec12<ItemType>(true, false, false, true);
                    entries[3] = new FileListControl2.CheckEntry<ItemType>(true, true, true, false);
                    entries[4] = new FileListControl2.ColumnSpec14<ItemType>(true, false, false, false);
                    entries[5] = new FileListControl2.ColumnSpec15<ItemType>(true, true, false, true);
                    entries[6] = new FileListControl2.CompactColumnSet<ItemType>(false, false, true, false);
                    entries[7] = new FileListControl2.DetailColumnSet<ItemType>(false, false, true, false);
                    entries[8] = new FileListControl2.ExtendedColumnSet<ItemType>(false, false, false, false);
                    entries[9] = new FileListControl2.CountColumn<ItemType>(true, true, true, false);
                    entries[10] = new FileListControl2.ActionEntry<ItemType>(true, true, true, false);
                    entries[11] = new FileListControl2.ArchiveColumnSet<ItemType>(true, true, false, false);
                    entries[12] = new FileListControl2.ColumnSpec17<ItemType>(true, true, false, false);
                    entries[13] = new FileListControl2.ColumnSpec18<ItemType>(true, true, false, false);
                    entries[14] = new FileListControl2.ColumnSpec19<ItemType>(true, true, false, true);
                    extended.AddRange(entries);
                }
                // The second flag check puts ColumnSpec20 at index 24, after all fifteen extended
                // entries.
                if ((FileSystemSyncView.IsInitialized)) {
                    System.Collections.Generic.List<AppendResult> trailing = items;
                    entries = new AppendResult[1];
                    entries[0] = new FileListControl2.ColumnSpec20<ItemType>(false, false, false);
                    trailing.AddRange(entries);
                }
                if ((IsLocked == false)) {
                    foreach (AppendResult entry in items) {
                        item = entry;
                        item.IsLocked = false;
                    }
                    // With no ColumnSource, an unlocked set ends after ColumnSpec20, or after the
                    // nine standard entries when the sync view is off.
                    if ((ColumnSource != null)) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            item = candidate;
                            if ((item is GroupMarker)) {
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced by a fresh array. Later changes to the local list do not reach
                // it.
                Items = items.ToArray();
            }
        }
        
        /// <summary>
        /// This column set derives from FileListView10.EncryptedSort. It overrides BuildColumns,
        /// and its extended block omits ActionEntry.
        /// </summary>
        public class ActionEntry<ItemType> : FileListView10.EncryptedSort<ItemType> {
            public ActionEntry() {
            }
            
            /// <summary>
            /// This overload forwards option1, option2 and option4 to EncryptedSort.
            /// </summary>
            public ActionEntry(bool option1, bool option2, bool option4) : 
                    base(option1, option2, option4) {
            }
            
            /// <summary>
            /// This overload forwards four flags to EncryptedSort. The extended blocks here build
            /// ActionEntry through it with the first three flags true.
            /// </summary>
            public ActionEntry(bool option1, bool option2, bool option3, bool option4) : 
                    base(option1, option2, option3, option4) {
            }
            
            /// <summary>
            /// Clone returns a new ActionEntry made with no arguments, so the copy does not receive
            /// this instance's constructor flags.
            /// </summary>
            public override AppendResult Clone() {
                return new FileListControl2.ActionEntry<ItemType>();
            }
            
            /// <summary>
            /// 9 standard entries, 14 extended, ColumnSpec20, then at most one shared separator
            /// from ColumnSource.
            /// </summary>
            protected override void BuildColumns() {
                System.Collections.Generic.List<AppendResult> items;
                AppendResult item;
                AppendResult[] entries = new AppendResult[9];
                entries[0] = new FileListControl2.BannerEntry<ItemType>(false, false, false, false);
                entries[1] = new FileListControl2.ColumnSpec02<ItemType>(true, false, false, true);
                entries[2] = new FileListControl2.ColumnSpec03<ItemType>(true, false, false, true);
                entries[3] = new FileListControl2.ColumnSpec04<ItemType>(true, false, false, false);
                entries[4] = new FileListControl2.ColumnSpec05<ItemType>(true, false, false, false);
                entries[5] = new FileListControl2.ColumnSpec06<ItemType>(true, false, false, true);
                entries[6] = new FileListControl2.ColumnSpec07<ItemType>(true, false, false, true);
                entries[7] = new FileListControl2.ColumnSpec08<ItemType>(true, false, false, true);
                entries[8] = new FileListControl2.ColumnSpec09<ItemType>(true, false, false, true);
                items = new System.Collections.Generic.List<AppendResult>(entries);
                if ((FileSystemSyncView.IsInitialized)) {
                    System.Collections.Generic.List<AppendResult> extended = items;
                    // Fourteen slots. ArchiveColumnSet moves up to slot 10 to fill the gap left by
                    // ActionEntry, and ColumnSpec19 ends at slot 13.
                    entries = new AppendResult[14];
                    entries[0] = new FileListControl2.ButtonEntry<ItemType>(false, false, false, true);
                    entries[1] = new FileListControl2.AuthorColumn<ItemType>(false, false, false, true);
                    entries[2] = new FileListControl2.ColumnSpec12<ItemType>(true, false, false, true);
                    entries[3] = new FileListControl2.CheckEntry<ItemType>(true, true, true, false);
                    entries[4] = new FileListControl2.ColumnSpec14<ItemType>(true, false, false, false);
                    entries[5] = new FileListControl2.ColumnSpec15<ItemType>(true, true, false, true);
                    entries[6] = new FileListControl2.CompactColumnSet<ItemType>(false, false, true, false);
                    entries[7] = new FileListControl2.DetailColumnSet<ItemType>(false, false, true, false);
                    entries[8] = new FileListControl2.ExtendedColumnSet<ItemType>(false, false, false, false);
                    entries[9] = new FileListControl2.CountColumn<ItemType>(true, true, true, false);
                    entries[10] = new FileListControl2.ArchiveColumnSet<ItemType>(true, true, false, false);
                    entries[11] = new FileListControl2.ColumnSpec17<ItemType>(true, true, false, false);
                    entries[12] = new FileListControl2.ColumnSpec18<ItemType>(true, true, false, false);
                    entries[13] = new FileListControl2.ColumnSpec19<ItemType>(true, true, false, true);
                    extended.AddRange(entries);
                }
                if ((FileSystemSyncView.IsInitialized)) {
                    System.Collections.Generic.List<AppendResult> trailing = items;
                    entries = new AppendResult[1];
                    entries[0] = new FileListControl2.ColumnSpec20<ItemType>(false, false, false);
                    trailing.AddRange(entries);
                }
                // Worked count: with the sync view initialized, an unlocked set and one
                // GroupMarker found, Items holds 9 + 14 + 1 + 1 = 25 entries. A locked set stops
                // at 24.
                if ((IsLocked == false)) {
                    foreach (AppendResult entry in items) {
                        item = entry;
                        item.IsLocked = false;
                    }
                    if ((ColumnSource != null)) {
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            item = candidate;
                            if ((item is GroupMarker)) {
                                // The separator joins the list without having its IsLocked
                                // changed, since the unlock loop has already finished.
                                items.Add(item);
                                break;
                            }
                        }
                    }
                }
                // This is the only place Items is set in this builder, so callers see either the
                // old array or the complete new one.
                Items = items.ToArray();
            }
        }
        
        public partial class EntryCatalogBase<ItemType> : FileListView10.HiddenSort<ItemType> {
            /// <summary>
            /// EntryCatalogBase derives from FileListView10.HiddenSort. Its parameterless
            /// constructor is the one Clone uses.
            /// </summary>
            public EntryCatalogBase() {
            }
            
            /// <summary>
            /// This overload forwards option1, option2 and option4 to HiddenSort.
            /// </summary>
            public EntryCatalogBase(bool option1, bool option2, bool option4) : 
                    base(option1, option2, option4) {
            }
            
            /// <summary>
            /// This overload forwards four flags to HiddenSort.
            /// </summary>
            public EntryCatalogBase(bool option1, bool option2, bool option3, bool option4) : 
                    base(option1, option2, option3, option4) {
            }
            
            /// <summary>
            /// Clone returns a new EntryCatalogBase through the parameterless constructor, so no
            /// constructor flags pass to the copy.
            /// </summary>
            public override AppendResult Clone() {
                return new FileListControl2.EntryCatalogBase<ItemType>();
            }
        }
    }
}
