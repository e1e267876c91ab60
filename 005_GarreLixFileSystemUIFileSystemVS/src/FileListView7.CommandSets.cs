/*
 * Builds, for a set of generic nested builders, the ordered array of AppendResult entries each one
 * exposes through Items. Every builder runs the same recipe in its override (BuildItems,
 * InitializeSteps or InitializeChain, depending on its base). It starts with nine fixed entries.
 * Only while FileSystemSyncView.IsInitialized is true does it add the sibling builders, catalog,
 * view and archive entries, then ExtraColumn. When the builder's own DisableDefaultSort is false,
 * each generated entry has that flag cleared, and the first GroupMarker in ColumnSource.Columns is
 * appended. The builders create one another, and none lists itself.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileListView7 : System.Windows.DependencyObject, IPagedDocument {
        public partial class DocumentCommandSet<ItemType> : FileListView10.DateSort<ItemType> {
            /// <summary>
            /// Fills Items for DocumentCommandSet. With FileSystemSyncView.IsInitialized false the
            /// result holds the nine base entries. With it true it holds 9 + 14 + 1 = 24. One more
            /// is added if a GroupMarker is taken from ColumnSource, so an initialized view with a
            /// GroupMarker available ends with 25 entries.
            /// </summary>
            protected override void BuildItems() {
                // Working list whose order becomes the order of Items, so moving or inserting an
                // element here changes the sequence consumers see.
                System.Collections.Generic.List<AppendResult> columns;
                // Holds whichever element the current loop is handling; it carries nothing between
                // the two loops below.
                AppendResult column;
                // The nine entries every builder in this file starts with, in the same order and
                // with the same flags. FileIdSorter is the only one with all four flags false.
                // OwnerColumn, ShellPathField and ShellTagField are the three with the second flag
                // true.
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                        new FileListView7.FileIdSorter<ItemType>(false, false, false, false),
                        new FileListView7.FileColumnSet<ItemType>(true, false, false, false),
                        new FileListView7.DateColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellSizeField<ItemType>(true, false, false, false),
                        new FileListView7.OwnerColumn<ItemType>(true, true, false, false),
                        new FileListView7.AttributesColumn<ItemType>(true, false, false, false),
                        new FileListView7.PathColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellPathField<ItemType>(true, true, false, false),
                        new FileListView7.ShellTagField<ItemType>(true, true, false, false)});
                // The second group is added only when FileSystemSyncView.IsInitialized is true;
                // otherwise Items ends up with the base nine, plus a GroupMarker if one is found.
                // DocumentCommandSet is left out of its own group, which leaves 14 entries.
                if (FileSystemSyncView.IsInitialized) {
                    // AddRange appends after the base nine, so these occupy indexes 9 to 22.
                    // HiddenSizeColumn, HiddenDateColumn, DesignerCommandSet and ArchiveColumn are
                    // the four built here with the last flag true.
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true),
                            new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true),
                            new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false),
                            new FileListView7.CodeCommandSet<ItemType>(true, false, false, false),
                            new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true),
                            new FileListView7.ChecksumColumn<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantA<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantB<ItemType>(false, false, false, false),
                            new FileListView7.CatalogVariantD<ItemType>(true, true, true, false),
                            new FileListView7.CatalogVariantF<ItemType>(true, true, true, false),
                            new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false),
                            new FileListView7.ArchiveColumn<ItemType>(true, true, false, true)});
                }
                // IsInitialized is read again on its own, and ExtraColumn is appended after the
                // 14-entry group, so it sits at index 23 as the last generated entry.
                if (FileSystemSyncView.IsInitialized) {
                    // ExtraColumn is the only entry built with three flags rather than four.
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.ExtraColumn<ItemType>(false, false, false)});
                }
                // The reset and the GroupMarker lookup both run only when this builder's
                // DisableDefaultSort is false. With it true, each entry keeps whatever its
                // constructor left and nothing is taken from ColumnSource.
                if (!DisableDefaultSort) {
                    // Clears DisableDefaultSort on every generated entry, so the builder's false
                    // setting carries down to all of them. This runs before the GroupMarker is
                    // appended, so that entry keeps the flag it has in ColumnSource.
                    foreach (var item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // A null ColumnSource skips the lookup, and Items then holds only the
                    // generated entries.
                    if (ColumnSource != null) {
                        // Walks ColumnSource.Columns in order, appends the first entry that is a
                        // GroupMarker and stops. Later GroupMarkers are ignored, and nothing is
                        // added when there is none. The appended reference is the object
                        // ColumnSource holds, not a new instance.
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if (column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items gets a new array copied from the list, so nothing done to the list
                // afterwards reaches Items.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builder on FileListView10.HiddenFilter that runs the shared recipe. Its second group
        /// starts with DocumentCommandSet and leaves out HiddenSizeColumn itself.
        /// </summary>
        public class HiddenSizeColumn<ItemType> : FileListView10.HiddenFilter<ItemType> {
            /// <summary>
            /// Empty-bodied constructor, the one CreateEmpty calls, so instances made that way
            /// receive none of the option flags.
            /// </summary>
            public HiddenSizeColumn() {
            }

            /// <summary>
            /// Three-flag form that forwards optionA, optionB and optionD to the base unchanged; no
            /// optionC is passed from here.
            /// </summary>
            public HiddenSizeColumn(bool optionA, bool optionB, bool optionD
                ) : base(optionA, optionB, optionD) {
            }

            /// <summary>
            /// Four-flag form, the one the other builders' lists use for this class, always with
            /// (false, false, false, true).
            /// </summary>
            public HiddenSizeColumn(bool optionA, bool optionB, bool 
                optionC, bool optionD) : base(optionA, optionB, 
                optionC, optionD) {
            }
            /// <summary>
            /// Returns a new instance from the parameterless constructor; flags given to this
            /// instance are not handed to it.
            /// </summary>
            public override AppendResult CreateEmpty() {
                return new HiddenSizeColumn<ItemType>();
            }
            /// <summary>
            /// Same steps as DocumentCommandSet's BuildItems, giving 9, 24 or 25 entries.
            /// DocumentCommandSet(false, false, false, true) replaces HiddenSizeColumn at index 9.
            /// </summary>
            protected override void BuildItems() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                        new FileListView7.FileIdSorter<ItemType>(false, false, false, false),
                        new FileListView7.FileColumnSet<ItemType>(true, false, false, false),
                        new FileListView7.DateColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellSizeField<ItemType>(true, false, false, false),
                        new FileListView7.OwnerColumn<ItemType>(true, true, false, false),
                        new FileListView7.AttributesColumn<ItemType>(true, false, false, false),
                        new FileListView7.PathColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellPathField<ItemType>(true, true, false, false),
                        new FileListView7.ShellTagField<ItemType>(true, true, false, false)});
                // Only while IsInitialized is true; the 14 entries here are the other six builders
                // plus the catalog, view and archive entries.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true),
                            new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true),
                            new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false),
                            new FileListView7.CodeCommandSet<ItemType>(true, false, false, false),
                            new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true),
                            new FileListView7.ChecksumColumn<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantA<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantB<ItemType>(false, false, false, false),
                            new FileListView7.CatalogVariantD<ItemType>(true, true, true, false),
                            new FileListView7.CatalogVariantF<ItemType>(true, true, true, false),
                            new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false),
                            new FileListView7.ArchiveColumn<ItemType>(true, true, false, true)});
                }
                // Second, separate IsInitialized check that appends ExtraColumn as the last
                // generated entry, at index 23.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.ExtraColumn<ItemType>(false, false, false)});
                }
                // Skipped entirely when this builder's DisableDefaultSort is true; then entries
                // keep their constructor state and no GroupMarker is added.
                if (!DisableDefaultSort) {
                    // Sets DisableDefaultSort false on each of the 9 or 24 generated entries
                    // before any GroupMarker is appended.
                    foreach (var item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // With ColumnSource null the GroupMarker step is skipped and the count stays
                    // at 9 or 24.
                    if (ColumnSource != null) {
                        // Only the first GroupMarker is taken; the break stops the scan so a
                        // second one is never appended.
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if (column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Publishes a fresh array built from the list; the list itself is not kept.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builder on FileListView10.FolderFilter running the shared recipe. Its second group
        /// includes DocumentCommandSet and HiddenSizeColumn but not HiddenDateColumn itself.
        /// </summary>
        public class HiddenDateColumn<ItemType> : FileListView10.FolderFilter<ItemType> {
            /// <summary>
            /// Parameterless constructor with an empty body, used by CreateEmpty.
            /// </summary>
            public HiddenDateColumn() {
            }

            /// <summary>
            /// Passes optionA, optionB and optionD straight to the base's three-flag constructor.
            /// </summary>
            public HiddenDateColumn(bool optionA, bool optionB, bool optionD
                ) : base(optionA, optionB, optionD) {
            }

            /// <summary>
            /// Four-flag form, the one the other builders' lists use for this class, with (true,
            /// false, false, true).
            /// </summary>
            public HiddenDateColumn(bool optionA, bool optionB, bool 
                optionC, bool optionD) : base(optionA, optionB, 
                optionC, optionD) {
            }
            /// <summary>
            /// Produces a blank HiddenDateColumn through the parameterless constructor; none of
            /// this instance's flags is copied.
            /// </summary>
            public override AppendResult CreateEmpty() {
                return new HiddenDateColumn<ItemType>();
            }
            /// <summary>
            /// Same recipe again, giving 9, 24 or 25 entries. The second group has
            /// DocumentCommandSet and HiddenSizeColumn at indexes 9 and 10, and SolutionCommandSet
            /// follows at 11.
            /// </summary>
            protected override void BuildItems() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                        new FileListView7.FileIdSorter<ItemType>(false, false, false, false),
                        new FileListView7.FileColumnSet<ItemType>(true, false, false, false),
                        new FileListView7.DateColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellSizeField<ItemType>(true, false, false, false),
                        new FileListView7.OwnerColumn<ItemType>(true, true, false, false),
                        new FileListView7.AttributesColumn<ItemType>(true, false, false, false),
                        new FileListView7.PathColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellPathField<ItemType>(true, true, false, false),
                        new FileListView7.ShellTagField<ItemType>(true, true, false, false)});
                // The 14 extra entries depend on FileSystemSyncView.IsInitialized; with it false
                // this builder exposes only the base nine.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true),
                            new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true),
                            new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false),
                            new FileListView7.CodeCommandSet<ItemType>(true, false, false, false),
                            new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true),
                            new FileListView7.ChecksumColumn<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantA<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantB<ItemType>(false, false, false, false),
                            new FileListView7.CatalogVariantD<ItemType>(true, true, true, false),
                            new FileListView7.CatalogVariantF<ItemType>(true, true, true, false),
                            new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false),
                            new FileListView7.ArchiveColumn<ItemType>(true, true, false, true)});
                }
                // Appends ExtraColumn last, at index 23, under its own IsInitialized check.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.ExtraColumn<ItemType>(false, false, false)});
                }
                // When DisableDefaultSort is true the builder leaves every entry's flag as
                // constructed and does not consult ColumnSource.
                if (!DisableDefaultSort) {
                    // Resets every generated entry's DisableDefaultSort to false, matching the
                    // builder's own setting.
                    foreach (var item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // Without a ColumnSource no GroupMarker can be appended.
                    if (ColumnSource != null) {
                        // Takes the first GroupMarker in ColumnSource.Columns, adding the same
                        // object rather than a copy, and stops there.
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if (column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced wholesale by a new array of the list's current contents.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builder on FileListView10.ExtensionSort with the shared recipe. Its second group leaves
        /// out SolutionCommandSet; the other builders' lists include it with (true, true, true,
        /// false).
        /// </summary>
        public class SolutionCommandSet<ItemType> : FileListView10.ExtensionSort<ItemType> {
            /// <summary>
            /// Empty parameterless constructor; CreateEmpty builds new instances through it.
            /// </summary>
            public SolutionCommandSet() {
            }

            /// <summary>
            /// Three-flag constructor forwarding optionA, optionB and optionD to ExtensionSort.
            /// </summary>
            public SolutionCommandSet(bool optionA, bool optionB, bool 
                optionD) : base(optionA, optionB, optionD) {
            }

            /// <summary>
            /// Four-flag constructor, the form used whenever this class appears in another
            /// builder's list.
            /// </summary>
            public SolutionCommandSet(bool optionA, bool optionB, bool 
                optionC, bool optionD) : base(optionA, optionB, 
                optionC, optionD) {
            }
            /// <summary>
            /// Returns a new, flag-less SolutionCommandSet rather than one built with this
            /// instance's flags.
            /// </summary>
            public override AppendResult CreateEmpty() {
                return new SolutionCommandSet<ItemType>();
            }
            /// <summary>
            /// Builds 9, 24 or 25 entries. In the second group CodeCommandSet directly follows
            /// HiddenDateColumn, because this class is absent from it.
            /// </summary>
            protected override void BuildItems() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                        new FileListView7.FileIdSorter<ItemType>(false, false, false, false),
                        new FileListView7.FileColumnSet<ItemType>(true, false, false, false),
                        new FileListView7.DateColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellSizeField<ItemType>(true, false, false, false),
                        new FileListView7.OwnerColumn<ItemType>(true, true, false, false),
                        new FileListView7.AttributesColumn<ItemType>(true, false, false, false),
                        new FileListView7.PathColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellPathField<ItemType>(true, true, false, false),
                        new FileListView7.ShellTagField<ItemType>(true, true, false, false)});
                // Only when FileSystemSyncView.IsInitialized is true; the group has
                // DocumentCommandSet, HiddenSizeColumn, HiddenDateColumn, CodeCommandSet and
                // DesignerCommandSet ahead of ChecksumColumn.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true),
                            new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true),
                            new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true),
                            new FileListView7.CodeCommandSet<ItemType>(true, false, false, false),
                            new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true),
                            new FileListView7.ChecksumColumn<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantA<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantB<ItemType>(false, false, false, false),
                            new FileListView7.CatalogVariantD<ItemType>(true, true, true, false),
                            new FileListView7.CatalogVariantF<ItemType>(true, true, true, false),
                            new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false),
                            new FileListView7.ArchiveColumn<ItemType>(true, true, false, true)});
                }
                // Separate check that puts ExtraColumn at index 23, after the 14-entry group.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.ExtraColumn<ItemType>(false, false, false)});
                }
                // Reset and GroupMarker lookup happen only while this builder's DisableDefaultSort
                // is false.
                if (!DisableDefaultSort) {
                    // Clears DisableDefaultSort on the generated entries; a GroupMarker added next
                    // is not touched.
                    foreach (var item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // A null ColumnSource leaves the list at 9 or 24 entries.
                    if (ColumnSource != null) {
                        // Appends at most one GroupMarker, the first found, and leaves the list
                        // unchanged if ColumnSource has none.
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if (column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Copies the list into a new array for Items.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builder on FileListView10.SortChain. It appears in no other builder's list, so its
        /// second group carries every sibling and has 15 entries instead of 14.
        /// </summary>
        public class ClassCommandSet<ItemType> : FileListView10.SortChain<ItemType> {
            /// <summary>
            /// Parameterless constructor with nothing in its body, used by CreateEmpty.
            /// </summary>
            public ClassCommandSet() {
            }

            /// <summary>
            /// Hands optionA, optionB and optionD to SortChain's three-flag constructor.
            /// </summary>
            public ClassCommandSet(bool optionA, bool optionB, bool 
                optionD) : base(optionA, optionB, optionD) {
            }

            /// <summary>
            /// Four-flag constructor passing all four options through to SortChain.
            /// </summary>
            public ClassCommandSet(bool optionA, bool optionB, bool 
                optionC, bool optionD) : base(optionA, optionB, 
                optionC, optionD) {
            }
            /// <summary>
            /// Creates a blank ClassCommandSet; none of this instance's flags is passed to it.
            /// </summary>
            public override AppendResult CreateEmpty() {
                return new ClassCommandSet<ItemType>();
            }
            /// <summary>
            /// Runs the shared recipe from InitializeSteps, SortChain's hook. The counts are
            /// larger: 9 when not initialized, else 9 + 15 + 1 = 25, and 26 when a GroupMarker is
            /// appended.
            /// </summary>
            protected override void InitializeSteps() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                        new FileListView7.FileIdSorter<ItemType>(false, false, false, false),
                        new FileListView7.FileColumnSet<ItemType>(true, false, false, false),
                        new FileListView7.DateColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellSizeField<ItemType>(true, false, false, false),
                        new FileListView7.OwnerColumn<ItemType>(true, true, false, false),
                        new FileListView7.AttributesColumn<ItemType>(true, false, false, false),
                        new FileListView7.PathColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellPathField<ItemType>(true, true, false, false),
                        new FileListView7.ShellTagField<ItemType>(true, true, false, false)});
                // The 15 entries are DocumentCommandSet through DesignerCommandSet,
                // ChecksumColumn, the four catalog variants, the two view builders,
                // DefaultColumnSet and ArchiveColumn, in that order.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true),
                            new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true),
                            new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true),
                            new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false),
                            new FileListView7.CodeCommandSet<ItemType>(true, false, false, false),
                            new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true),
                            new FileListView7.ChecksumColumn<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantA<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantB<ItemType>(false, false, false, false),
                            new FileListView7.CatalogVariantD<ItemType>(true, true, true, false),
                            new FileListView7.CatalogVariantF<ItemType>(true, true, true, false),
                            new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false),
                            new FileListView7.ArchiveColumn<ItemType>(true, true, false, true)});
                }
                // ExtraColumn lands at index 24 here, one later than in the 14-entry builders.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.ExtraColumn<ItemType>(false, false, false)});
                }
                // Nothing below runs when DisableDefaultSort is true on this builder.
                if (!DisableDefaultSort) {
                    // Clears DisableDefaultSort on all 25 generated entries (or 9 when not
                    // initialized).
                    foreach (var item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // Skips the lookup when ColumnSource is null.
                    if (ColumnSource != null) {
                        // First GroupMarker wins and ends the scan; it becomes entry 26 in the
                        // initialized case.
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if (column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items receives a new array holding the list's current contents.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builder on FileListView10.ArchiveFilter2. Its list leaves out CodeCommandSet; the other
        /// lists include it as (true, false, false, false).
        /// </summary>
        public class CodeCommandSet<ItemType> : FileListView10.ArchiveFilter2<ItemType> {
            /// <summary>
            /// Empty constructor, the one Clone calls.
            /// </summary>
            public CodeCommandSet() {
            }

            /// <summary>
            /// Forwards optionA, optionB and optionD to ArchiveFilter2.
            /// </summary>
            public CodeCommandSet(bool optionA, bool optionB, bool 
                optionD) : base(optionA, optionB, optionD) {
            }

            /// <summary>
            /// Four-flag form used by the other builders' lists.
            /// </summary>
            public CodeCommandSet(bool optionA, bool optionB, bool 
                optionC, bool optionD) : base(optionA, optionB, 
                optionC, optionD) {
            }
            /// <summary>
            /// Returns a new CodeCommandSet from the parameterless constructor, so the clone
            /// carries none of this instance's flags or built Items.
            /// </summary>
            public override AppendResult Clone() {
                return new CodeCommandSet<ItemType>();
            }
            /// <summary>
            /// Shared recipe inside InitializeSteps, giving 9, 24 or 25 entries. DesignerCommandSet
            /// follows SolutionCommandSet directly in the second group.
            /// </summary>
            protected override void InitializeSteps() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                        new FileListView7.FileIdSorter<ItemType>(false, false, false, false),
                        new FileListView7.FileColumnSet<ItemType>(true, false, false, false),
                        new FileListView7.DateColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellSizeField<ItemType>(true, false, false, false),
                        new FileListView7.OwnerColumn<ItemType>(true, true, false, false),
                        new FileListView7.AttributesColumn<ItemType>(true, false, false, false),
                        new FileListView7.PathColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellPathField<ItemType>(true, true, false, false),
                        new FileListView7.ShellTagField<ItemType>(true, true, false, false)});
                // Added only while FileSystemSyncView.IsInitialized holds; 14 entries, none of
                // them CodeCommandSet.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true),
                            new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true),
                            new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true),
                            new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false),
                            new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true),
                            new FileListView7.ChecksumColumn<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantA<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantB<ItemType>(false, false, false, false),
                            new FileListView7.CatalogVariantD<ItemType>(true, true, true, false),
                            new FileListView7.CatalogVariantF<ItemType>(true, true, true, false),
                            new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false),
                            new FileListView7.ArchiveColumn<ItemType>(true, true, false, true)});
                }
                // Places ExtraColumn at index 23 under its own IsInitialized check.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.ExtraColumn<ItemType>(false, false, false)});
                }
                // With DisableDefaultSort true, the generated entries keep their constructor flags
                // and ColumnSource is ignored.
                if (!DisableDefaultSort) {
                    // Resets DisableDefaultSort to false on every generated entry.
                    foreach (var item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // No ColumnSource means no GroupMarker entry.
                    if (ColumnSource != null) {
                        // Adds only the first GroupMarker found, by reference.
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if (column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items becomes a fresh array copy of the list.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builder on FileListView10.CreateTimeSort that omits DesignerCommandSet from its own
        /// second group. The other lists build it with (true, true, false, true).
        /// </summary>
        public class DesignerCommandSet<ItemType> : FileListView10.CreateTimeSort<ItemType> {
            /// <summary>
            /// Empty constructor that Clone relies on.
            /// </summary>
            public DesignerCommandSet() {
            }

            /// <summary>
            /// Sends optionA, optionB and optionD to CreateTimeSort's three-flag constructor.
            /// </summary>
            public DesignerCommandSet(bool optionA, bool optionB, bool 
                optionD) : base(optionA, optionB, optionD) {
            }

            /// <summary>
            /// Four-flag constructor, used when other builders list this class.
            /// </summary>
            public DesignerCommandSet(bool optionA, bool optionB, bool 
                optionC, bool optionD) : base(optionA, optionB, 
                optionC, optionD) {
            }
            /// <summary>
            /// Clone gives back a new, unconfigured DesignerCommandSet rather than a copy of this
            /// one's flags or Items.
            /// </summary>
            public override AppendResult Clone() {
                return new DesignerCommandSet<ItemType>();
            }
            /// <summary>
            /// InitializeSteps override with the shared recipe. ChecksumColumn directly follows
            /// CodeCommandSet here, and the total is 9, 24 or 25.
            /// </summary>
            protected override void InitializeSteps() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                        new FileListView7.FileIdSorter<ItemType>(false, false, false, false),
                        new FileListView7.FileColumnSet<ItemType>(true, false, false, false),
                        new FileListView7.DateColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellSizeField<ItemType>(true, false, false, false),
                        new FileListView7.OwnerColumn<ItemType>(true, true, false, false),
                        new FileListView7.AttributesColumn<ItemType>(true, false, false, false),
                        new FileListView7.PathColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellPathField<ItemType>(true, true, false, false),
                        new FileListView7.ShellTagField<ItemType>(true, true, false, false)});
                // FileSystemSyncView.IsInitialized gates all 14 entries of this group.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true),
                            new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true),
                            new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true),
                            new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false),
                            new FileListView7.CodeCommandSet<ItemType>(true, false, false, false),
                            new FileListView7.ChecksumColumn<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantA<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantB<ItemType>(false, false, false, false),
                            new FileListView7.CatalogVariantD<ItemType>(true, true, true, false),
                            new FileListView7.CatalogVariantF<ItemType>(true, true, true, false),
                            new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false),
                            new FileListView7.ArchiveColumn<ItemType>(true, true, false, true)});
                }
                // ExtraColumn goes last among generated entries, at index 23.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.ExtraColumn<ItemType>(false, false, false)});
                }
                // Both the reset and the GroupMarker step depend on this builder's
                // DisableDefaultSort being false.
                if (!DisableDefaultSort) {
                    // Every generated entry gets DisableDefaultSort set to false.
                    foreach (var item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // Null ColumnSource means the GroupMarker step does nothing.
                    if (ColumnSource != null) {
                        // Stops after the first GroupMarker, so at most one is appended.
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if (column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Stores a new array of the list in Items.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builder on FileListView10.IsDirectorySort. Like ClassCommandSet it appears in no list,
        /// so its second group holds all 15 siblings.
        /// </summary>
        public class ResourceCommandSet<ItemType> : FileListView10.IsDirectorySort<ItemType> {
            /// <summary>
            /// Empty-bodied constructor used by Clone.
            /// </summary>
            public ResourceCommandSet() {
            }

            /// <summary>
            /// Forwards optionA, optionB and optionD to IsDirectorySort.
            /// </summary>
            public ResourceCommandSet(bool optionA, bool optionB, bool 
                optionD) : base(optionA, optionB, optionD) {
            }

            /// <summary>
            /// Four-flag constructor passing every option on to the base.
            /// </summary>
            public ResourceCommandSet(bool optionA, bool optionB, bool 
                optionC, bool optionD) : base(optionA, optionB, 
                optionC, optionD) {
            }
            /// <summary>
            /// Returns a new ResourceCommandSet with no flags from this instance.
            /// </summary>
            public override AppendResult Clone() {
                return new ResourceCommandSet<ItemType>();
            }
            /// <summary>
            /// Shared recipe in InitializeChain, IsDirectorySort's hook. It gives 9, 25 or 26
            /// entries, the same counts as ClassCommandSet.
            /// </summary>
            protected override void InitializeChain() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                        new FileListView7.FileIdSorter<ItemType>(false, false, false, false),
                        new FileListView7.FileColumnSet<ItemType>(true, false, false, false),
                        new FileListView7.DateColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellSizeField<ItemType>(true, false, false, false),
                        new FileListView7.OwnerColumn<ItemType>(true, true, false, false),
                        new FileListView7.AttributesColumn<ItemType>(true, false, false, false),
                        new FileListView7.PathColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellPathField<ItemType>(true, true, false, false),
                        new FileListView7.ShellTagField<ItemType>(true, true, false, false)});
                // 15 entries, only while initialized; DocumentCommandSet sits at index 9 and
                // ArchiveColumn at index 23.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true),
                            new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true),
                            new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true),
                            new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false),
                            new FileListView7.CodeCommandSet<ItemType>(true, false, false, false),
                            new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true),
                            new FileListView7.ChecksumColumn<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantA<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantB<ItemType>(false, false, false, false),
                            new FileListView7.CatalogVariantD<ItemType>(true, true, true, false),
                            new FileListView7.CatalogVariantF<ItemType>(true, true, true, false),
                            new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false),
                            new FileListView7.ArchiveColumn<ItemType>(true, true, false, true)});
                }
                // ExtraColumn follows at index 24.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.ExtraColumn<ItemType>(false, false, false)});
                }
                // Skipped when DisableDefaultSort is true on this builder.
                if (!DisableDefaultSort) {
                    // Clears DisableDefaultSort on each generated entry.
                    foreach (var item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // Nothing is borrowed when ColumnSource is null.
                    if (ColumnSource != null) {
                        // The first GroupMarker, if any, is appended and ends the scan.
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if (column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items is a new array copied from the list.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builder on FileListView10.FileExistsFilter, left out of its own list. The other builders
        /// build it with (false, false, true, false).
        /// </summary>
        public class ChecksumColumn<ItemType> : FileListView10.FileExistsFilter<ItemType> {
            /// <summary>
            /// Parameterless constructor with an empty body, used by Clone.
            /// </summary>
            public ChecksumColumn() {
            }

            /// <summary>
            /// Passes optionA, optionB and optionD to FileExistsFilter.
            /// </summary>
            public ChecksumColumn(bool optionA, bool optionB, bool 
                optionD) : base(optionA, optionB, optionD) {
            }

            /// <summary>
            /// Four-flag constructor used by the other lists.
            /// </summary>
            public ChecksumColumn(bool optionA, bool optionB, bool 
                optionC, bool optionD) : base(optionA, optionB, 
                optionC, optionD) {
            }
            /// <summary>
            /// The clone is a fresh ChecksumColumn from the parameterless constructor, without this
            /// instance's flags or Items.
            /// </summary>
            public override AppendResult Clone() {
                return new ChecksumColumn<ItemType>();
            }
            /// <summary>
            /// InitializeChain override with the shared recipe. CatalogVariantA directly follows
            /// DesignerCommandSet, and the total is 9, 24 or 25.
            /// </summary>
            protected override void InitializeChain() {
                System.Collections.Generic.List<AppendResult> columns;
                AppendResult column;
                columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                        new FileListView7.FileIdSorter<ItemType>(false, false, false, false),
                        new FileListView7.FileColumnSet<ItemType>(true, false, false, false),
                        new FileListView7.DateColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellSizeField<ItemType>(true, false, false, false),
                        new FileListView7.OwnerColumn<ItemType>(true, true, false, false),
                        new FileListView7.AttributesColumn<ItemType>(true, false, false, false),
                        new FileListView7.PathColumn<ItemType>(true, false, false, false),
                        new FileListView7.ShellPathField<ItemType>(true, true, false, false),
                        new FileListView7.ShellTagField<ItemType>(true, true, false, false)});
                // 14 entries, added only while FileSystemSyncView.IsInitialized is true.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true),
                            new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true),
                            new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true),
                            new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false),
                            new FileListView7.CodeCommandSet<ItemType>(true, false, false, false),
                            new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true),
                            new FileListView7.CatalogVariantA<ItemType>(false, false, true, false),
                            new FileListView7.CatalogVariantB<ItemType>(false, false, false, false),
                            new FileListView7.CatalogVariantD<ItemType>(true, true, true, false),
                            new FileListView7.CatalogVariantF<ItemType>(true, true, true, false),
                            new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false),
                            new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false),
                            new FileListView7.ArchiveColumn<ItemType>(true, true, false, true)});
                }
                // ExtraColumn is appended at index 23 as the last generated entry.
                if (FileSystemSyncView.IsInitialized) {
                    columns.AddRange(new AppendResult[] {
                            new FileListView7.ExtraColumn<ItemType>(false, false, false)});
                }
                // When DisableDefaultSort is true the entries keep their own flags and no
                // GroupMarker is sought.
                if (!DisableDefaultSort) {
                    // Resets DisableDefaultSort to false across the generated entries.
                    foreach (var item in columns) {
                        column = item;
                        column.DisableDefaultSort = false;
                    }
                    // Without ColumnSource the list keeps its 9 or 24 entries.
                    if (ColumnSource != null) {
                        // Appends the first GroupMarker only, as the same object ColumnSource
                        // holds.
                        foreach (AppendResult candidate in ColumnSource.Columns) {
                            column = candidate;
                            if (column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Final step: Items gets a new array built from the list.
                Items = columns.ToArray();
            }
        }
        public partial class CatalogVariantA<ItemType> : FileListView10.CreatedSort<ItemType> {
            /// <summary>
            /// Empty parameterless constructor.
            /// </summary>
            public CatalogVariantA() {
            }
        }
    }
}
