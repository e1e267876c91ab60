/*
 * Builds, for several nested generic view builders, the ordered array of column and command
 * entries that each one exposes through Items. Every BuildItems or BuildColumns override runs the
 * same pipeline. It starts with nine base entries. It then adds a larger block and a single
 * ExtraColumn, but only while FileSystemSyncView.IsInitialized is true. Unless the builder's own
 * DisableDefaultSort is set, it then clears DisableDefaultSort on every gathered entry and appends
 * the first GroupMarker found in SortSource.Criteria. The finished list is copied into Items as an
 * array, and each factory method returns a fresh builder made with the parameterless constructor.
 */
using System.Collections.Generic;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView7 : DependencyObject, IPagedDocument
    {
        public partial class CatalogVariantI<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
        {
            /// <summary>
            /// Assembles Items for this catalog variant. If FileSystemSyncView is not initialized,
            /// Items holds only the nine base entries. Once it is initialized, Items holds 9 + 15 +
            /// 1 = 25 entries, or 26 when a GroupMarker is picked up from SortSource. The order of
            /// entries here is the order of Items, so inserting an entry in the middle of a block
            /// shifts the index of every later one.
            /// </summary>
            protected override void BuildItems()
            {
                // These nine entries are present whatever the sync view state and always occupy
                // indexes 0 to 8. FileIdSorter is the only one constructed with all four flags
                // false; every other base entry passes true first.
                var baseColumns = new AppendResult[] {
				new FileIdSorter<ItemType>(false, false, false, false),
				new FileColumnSet<ItemType>(true, false, false, false),
				new DateColumn<ItemType>(true, false, false, false),
				new ShellSizeField<ItemType>(true, false, false, false),
				new OwnerColumn<ItemType>(true, true, false, false),
				new AttributesColumn<ItemType>(true, false, false, false),
				new PathColumn<ItemType>(true, false, false, false),
				new ShellPathField<ItemType>(true, true, false, false),
				new ShellTagField<ItemType>(true, true, false, false),
				};
                // Copying into a List lets the conditional blocks and the GroupMarker be appended
                // in place; the baseColumns array itself is left unchanged.
                var columns = new List<AppendResult>(baseColumns);
                // IsInitialized is read at the moment this method runs. If the sync view becomes
                // initialized later, the current Items does not change; the extra entries appear
                // only when the items are built again.
                if (FileSystemSyncView.IsInitialized)
                {
                    // These fifteen entries land at indexes 9 to 23 of Items. DetailViewBuilder,
                    // PreviewViewBuilder and DefaultColumnSet have their constructors shown below.
                    // By those parameter names, (true, true, false, false) makes each of them
                    // visible and sortable but neither groupable nor optional.
                    columns.AddRange(new AppendResult[] {
					new DocumentCommandSet<ItemType>(false, false, false, true),
					new HiddenSizeColumn<ItemType>(false, false, false, true),
					new HiddenDateColumn<ItemType>(true, false, false, true),
					new SolutionCommandSet<ItemType>(true, true, true, false),
					new CodeCommandSet<ItemType>(true, false, false, false),
					new DesignerCommandSet<ItemType>(true, true, false, true),
					new ChecksumColumn<ItemType>(false, false, true, false),
					new CatalogVariantA<ItemType>(false, false, true, false),
					new CatalogVariantB<ItemType>(false, false, false, false),
					new CatalogVariantD<ItemType>(true, true, true, false),
					new CatalogVariantF<ItemType>(true, true, true, false),
					new DetailViewBuilder<ItemType>(true, true, false, false),
					new PreviewViewBuilder<ItemType>(true, true, false, false),
					new DefaultColumnSet<ItemType>(true, true, false, false),
					new ArchiveColumn<ItemType>(true, true, false, true),
					});
                }

                // This repeats the same condition as the block above. ExtraColumn is therefore
                // present exactly when that block is, and always sits right after it, at index 24.
                // It uses the three-flag constructor form.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
					new ExtraColumn<ItemType>(false, false, false),
					});
                }

                // Both the sort-flag pass and the GroupMarker lookup depend on this builder's own
                // DisableDefaultSort. When it is true, entries keep whatever DisableDefaultSort
                // their constructors gave them, and no GroupMarker is added.
                if (!DisableDefaultSort)
                {
                    // Every gathered entry, base and conditional alike, has DisableDefaultSort
                    // cleared. A builder that allows default sorting therefore passes that on to
                    // all of its children.
                    foreach (var column in columns)
                    {
                        // item holds the same reference as the list element, so the property set
                        // here lands on the entry stored in columns.
                        var item = column;
                        item.DisableDefaultSort = false;
                    }
                    // A null SortSource skips the lookup entirely. Otherwise Criteria is scanned
                    // in order and only the first GroupMarker is appended. With criteria [a, g1,
                    // g2], where g1 and g2 are GroupMarkers, Items ends with g1 and g2 is ignored.
                    if (SortSource != null)
                        foreach (var candidate in SortSource.Criteria)
                        {
                            var item = candidate;
                            if (item is GroupMarker)
                            {
                                // The marker is appended after the sort-flag pass, so its own
                                // DisableDefaultSort is left as it was, and it is always the last
                                // element of Items.
                                columns.Add(item);
                                break;
                            }
                        }
                }


                // ToArray copies the list, so Items is a snapshot. Each run replaces the previous
                // array rather than adding to it.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builder based on FileListView10.OfflineFilter. Its BuildItems yields the same entries,
        /// in the same order, as the catalog variant above; only the base type differs.
        /// </summary>
        public class CompactViewBuilder<ItemType> : FileListView10.OfflineFilter<ItemType>
        {
            /// <summary>
            /// This is the form CreateInstance uses, so all flags are left at whatever the base
            /// type's parameterless constructor sets.
            /// </summary>
            public CompactViewBuilder()
            {
            }

            /// <summary>
            /// The three-flag form takes no groupable flag and passes its arguments to the base
            /// unchanged.
            /// </summary>
            public CompactViewBuilder(bool isVisible, bool isSortable, bool isOptional)
                : base(isVisible, isSortable, isOptional)
            {
            }

            /// <summary>
            /// The four-flag form, with flags in the order visible, sortable, groupable, optional,
            /// is the same shape the entry lists in this file use.
            /// </summary>
            public CompactViewBuilder(bool isVisible, bool isSortable, bool isGroupable, bool isOptional)
                : base(isVisible, isSortable, isGroupable, isOptional)
            {
            }

            /// <summary>
            /// Returns a new builder from the parameterless constructor. Flags given to this
            /// instance through the other constructors are therefore not carried into the copy.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new CompactViewBuilder<ItemType>();
            }
            /// <summary>
            /// Follows the same steps as the catalog variant's BuildItems, giving 9, 25 or 26
            /// entries under the same conditions.
            /// </summary>
            protected override void BuildItems()
            {
                var baseColumns = new AppendResult[] {
				new FileIdSorter<ItemType>(false, false, false, false),
				new FileColumnSet<ItemType>(true, false, false, false),
				new DateColumn<ItemType>(true, false, false, false),
				new ShellSizeField<ItemType>(true, false, false, false),
				new OwnerColumn<ItemType>(true, true, false, false),
				new AttributesColumn<ItemType>(true, false, false, false),
				new PathColumn<ItemType>(true, false, false, false),
				new ShellPathField<ItemType>(true, true, false, false),
				new ShellTagField<ItemType>(true, true, false, false),
				};
                var columns = new List<AppendResult>(baseColumns);
                // Together, this check and the one after the block decide between the 9-entry
                // result and the 25-entry one.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
					new DocumentCommandSet<ItemType>(false, false, false, true),
					new HiddenSizeColumn<ItemType>(false, false, false, true),
					new HiddenDateColumn<ItemType>(true, false, false, true),
					new SolutionCommandSet<ItemType>(true, true, true, false),
					new CodeCommandSet<ItemType>(true, false, false, false),
					new DesignerCommandSet<ItemType>(true, true, false, true),
					new ChecksumColumn<ItemType>(false, false, true, false),
					new CatalogVariantA<ItemType>(false, false, true, false),
					new CatalogVariantB<ItemType>(false, false, false, false),
					new CatalogVariantD<ItemType>(true, true, true, false),
					new CatalogVariantF<ItemType>(true, true, true, false),
					new DetailViewBuilder<ItemType>(true, true, false, false),
					new PreviewViewBuilder<ItemType>(true, true, false, false),
					new DefaultColumnSet<ItemType>(true, true, false, false),
					new ArchiveColumn<ItemType>(true, true, false, true),
					});
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
					new ExtraColumn<ItemType>(false, false, false),
					});
                }

                if (!DisableDefaultSort)
                {
                    foreach (var column in columns)
                    {
                        var item = column;
                        item.DisableDefaultSort = false;
                    }
                    if (SortSource != null)
                        foreach (var candidate in SortSource.Criteria)
                        {
                            var item = candidate;
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                }


                // Items is assigned only at this point, so if any constructor above throws, Items
                // keeps the array from the previous build.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builder based on FileListView10.ReparsePointFilter. Its constructors, factory and
        /// BuildItems match CompactViewBuilder, so any difference in behaviour comes from the base
        /// type.
        /// </summary>
        public class WideViewBuilder<ItemType> : FileListView10.ReparsePointFilter<ItemType>
        {
            public WideViewBuilder()
            {
            }

            public WideViewBuilder(bool isVisible, bool isSortable, bool isOptional)
                : base(isVisible, isSortable, isOptional)
            {
            }

            public WideViewBuilder(bool isVisible, bool isSortable, bool isGroupable, bool isOptional)
                : base(isVisible, isSortable, isGroupable, isOptional)
            {
            }

            /// <summary>
            /// Always returns a WideViewBuilder built without flags, regardless of how this
            /// instance was constructed.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new WideViewBuilder<ItemType>();
            }
            /// <summary>
            /// Overrides BuildItems, as CompactViewBuilder does, and fills Items with the same
            /// entries.
            /// </summary>
            protected override void BuildItems()
            {
                var baseColumns = new AppendResult[] {
				new FileIdSorter<ItemType>(false, false, false, false),
				new FileColumnSet<ItemType>(true, false, false, false),
				new DateColumn<ItemType>(true, false, false, false),
				new ShellSizeField<ItemType>(true, false, false, false),
				new OwnerColumn<ItemType>(true, true, false, false),
				new AttributesColumn<ItemType>(true, false, false, false),
				new PathColumn<ItemType>(true, false, false, false),
				new ShellPathField<ItemType>(true, true, false, false),
				new ShellTagField<ItemType>(true, true, false, false),
				};
                var columns = new List<AppendResult>(baseColumns);
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
					new DocumentCommandSet<ItemType>(false, false, false, true),
					new HiddenSizeColumn<ItemType>(false, false, false, true),
					new HiddenDateColumn<ItemType>(true, false, false, true),
					new SolutionCommandSet<ItemType>(true, true, true, false),
					new CodeCommandSet<ItemType>(true, false, false, false),
					new DesignerCommandSet<ItemType>(true, true, false, true),
					new ChecksumColumn<ItemType>(false, false, true, false),
					new CatalogVariantA<ItemType>(false, false, true, false),
					new CatalogVariantB<ItemType>(false, false, false, false),
					new CatalogVariantD<ItemType>(true, true, true, false),
					new CatalogVariantF<ItemType>(true, true, true, false),
					new DetailViewBuilder<ItemType>(true, true, false, false),
					new PreviewViewBuilder<ItemType>(true, true, false, false),
					new DefaultColumnSet<ItemType>(true, true, false, false),
					new ArchiveColumn<ItemType>(true, true, false, true),
					});
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
					new ExtraColumn<ItemType>(false, false, false),
					});
                }

                // With DisableDefaultSort true, a build done while the sync view is initialized
                // has exactly 25 entries, because no GroupMarker is looked for.
                if (!DisableDefaultSort)
                {
                    foreach (var column in columns)
                    {
                        var item = column;
                        item.DisableDefaultSort = false;
                    }
                    if (SortSource != null)
                        foreach (var candidate in SortSource.Criteria)
                        {
                            var item = candidate;
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                // break ends the scan at the first marker, so later criteria are
                                // not even type-tested.
                                break;
                            }
                        }
                }


                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builder based on FileListView10.ColumnSortChain. It overrides BuildColumns rather than
        /// BuildItems, but the entries it writes to Items match the builders above.
        /// </summary>
        public class GridViewBuilder<ItemType> : FileListView10.ColumnSortChain<ItemType>
        {
            public GridViewBuilder()
            {
            }

            public GridViewBuilder(bool isVisible, bool isSortable, bool isOptional)
                : base(isVisible, isSortable, isOptional)
            {
            }

            public GridViewBuilder(bool isVisible, bool isSortable, bool isGroupable, bool isOptional)
                : base(isVisible, isSortable, isGroupable, isOptional)
            {
            }

            public override AppendResult CreateInstance()
            {
                return new GridViewBuilder<ItemType>();
            }
            /// <summary>
            /// BuildColumns still assigns Items. For example, if the sync view is not initialized
            /// and SortSource holds a GroupMarker, Items is the nine base entries plus that marker,
            /// ten in all.
            /// </summary>
            protected override void BuildColumns()
            {
                var baseColumns = new AppendResult[] {
				new FileIdSorter<ItemType>(false, false, false, false),
				new FileColumnSet<ItemType>(true, false, false, false),
				new DateColumn<ItemType>(true, false, false, false),
				new ShellSizeField<ItemType>(true, false, false, false),
				new OwnerColumn<ItemType>(true, true, false, false),
				new AttributesColumn<ItemType>(true, false, false, false),
				new PathColumn<ItemType>(true, false, false, false),
				new ShellPathField<ItemType>(true, true, false, false),
				new ShellTagField<ItemType>(true, true, false, false),
				};
                var columns = new List<AppendResult>(baseColumns);
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
					new DocumentCommandSet<ItemType>(false, false, false, true),
					new HiddenSizeColumn<ItemType>(false, false, false, true),
					new HiddenDateColumn<ItemType>(true, false, false, true),
					new SolutionCommandSet<ItemType>(true, true, true, false),
					new CodeCommandSet<ItemType>(true, false, false, false),
					new DesignerCommandSet<ItemType>(true, true, false, true),
					new ChecksumColumn<ItemType>(false, false, true, false),
					new CatalogVariantA<ItemType>(false, false, true, false),
					new CatalogVariantB<ItemType>(false, false, false, false),
					new CatalogVariantD<ItemType>(true, true, true, false),
					new CatalogVariantF<ItemType>(true, true, true, false),
					new DetailViewBuilder<ItemType>(true, true, false, false),
					new PreviewViewBuilder<ItemType>(true, true, false, false),
					new DefaultColumnSet<ItemType>(true, true, false, false),
					new ArchiveColumn<ItemType>(true, true, false, true),
					});
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
					new ExtraColumn<ItemType>(false, false, false),
					});
                }

                if (!DisableDefaultSort)
                {
                    foreach (var column in columns)
                    {
                        var item = column;
                        // Setting false on an entry that is already false has no effect, so this
                        // pass only changes entries whose constructors set DisableDefaultSort to
                        // true.
                        item.DisableDefaultSort = false;
                    }
                    if (SortSource != null)
                        foreach (var candidate in SortSource.Criteria)
                        {
                            var item = candidate;
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                }


                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builder based on FileListView10.SystemFlagColumn. Apart from the base type it matches
        /// GridViewBuilder, including the BuildColumns override.
        /// </summary>
        public class TreeViewBuilder<ItemType> : FileListView10.SystemFlagColumn<ItemType>
        {
            public TreeViewBuilder()
            {
            }

            public TreeViewBuilder(bool isVisible, bool isSortable, bool isOptional)
                : base(isVisible, isSortable, isOptional)
            {
            }

            public TreeViewBuilder(bool isVisible, bool isSortable, bool isGroupable, bool isOptional)
                : base(isVisible, isSortable, isGroupable, isOptional)
            {
            }

            public override AppendResult CreateInstance()
            {
                return new TreeViewBuilder<ItemType>();
            }
            /// <summary>
            /// With IsInitialized true and SortSource null, this gives 25 entries, and ExtraColumn
            /// is the last one.
            /// </summary>
            protected override void BuildColumns()
            {
                var baseColumns = new AppendResult[] {
				new FileIdSorter<ItemType>(false, false, false, false),
				new FileColumnSet<ItemType>(true, false, false, false),
				new DateColumn<ItemType>(true, false, false, false),
				new ShellSizeField<ItemType>(true, false, false, false),
				new OwnerColumn<ItemType>(true, true, false, false),
				new AttributesColumn<ItemType>(true, false, false, false),
				new PathColumn<ItemType>(true, false, false, false),
				new ShellPathField<ItemType>(true, true, false, false),
				new ShellTagField<ItemType>(true, true, false, false),
				};
                var columns = new List<AppendResult>(baseColumns);
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
					new DocumentCommandSet<ItemType>(false, false, false, true),
					new HiddenSizeColumn<ItemType>(false, false, false, true),
					new HiddenDateColumn<ItemType>(true, false, false, true),
					new SolutionCommandSet<ItemType>(true, true, true, false),
					new CodeCommandSet<ItemType>(true, false, false, false),
					new DesignerCommandSet<ItemType>(true, true, false, true),
					new ChecksumColumn<ItemType>(false, false, true, false),
					new CatalogVariantA<ItemType>(false, false, true, false),
					new CatalogVariantB<ItemType>(false, false, false, false),
					new CatalogVariantD<ItemType>(true, true, true, false),
					new CatalogVariantF<ItemType>(true, true, true, false),
					new DetailViewBuilder<ItemType>(true, true, false, false),
					new PreviewViewBuilder<ItemType>(true, true, false, false),
					new DefaultColumnSet<ItemType>(true, true, false, false),
					new ArchiveColumn<ItemType>(true, true, false, true),
					});
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
					new ExtraColumn<ItemType>(false, false, false),
					});
                }

                if (!DisableDefaultSort)
                {
                    foreach (var column in columns)
                    {
                        var item = column;
                        item.DisableDefaultSort = false;
                    }
                    // SortSource is read only during this build. If it is reassigned later, Items
                    // keeps the marker found here until BuildColumns runs again.
                    if (SortSource != null)
                        foreach (var candidate in SortSource.Criteria)
                        {
                            var item = candidate;
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                }


                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builder based on FileListView10.TemporaryFlagColumn, with the same constructors, factory
        /// and BuildColumns as GridViewBuilder.
        /// </summary>
        public class ListViewBuilder<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
        {
            public ListViewBuilder()
            {
            }

            public ListViewBuilder(bool isVisible, bool isSortable, bool isOptional)
                : base(isVisible, isSortable, isOptional)
            {
            }

            public ListViewBuilder(bool isVisible, bool isSortable, bool isGroupable, bool isOptional)
                : base(isVisible, isSortable, isGroupable, isOptional)
            {
            }

            public override AppendResult CreateInstance()
            {
                return new ListViewBuilder<ItemType>();
            }
            /// <summary>
            /// The GroupMarker, when present, is the only entry that comes from outside this
            /// method; every other entry is constructed here on each run.
            /// </summary>
            protected override void BuildColumns()
            {
                var baseColumns = new AppendResult[] {
				new FileIdSorter<ItemType>(false, false, false, false),
				new FileColumnSet<ItemType>(true, false, false, false),
				new DateColumn<ItemType>(true, false, false, false),
				new ShellSizeField<ItemType>(true, false, false, false),
				new OwnerColumn<ItemType>(true, true, false, false),
				new AttributesColumn<ItemType>(true, false, false, false),
				new PathColumn<ItemType>(true, false, false, false),
				new ShellPathField<ItemType>(true, true, false, false),
				new ShellTagField<ItemType>(true, true, false, false),
				};
                var columns = new List<AppendResult>(baseColumns);
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
					new DocumentCommandSet<ItemType>(false, false, false, true),
					new HiddenSizeColumn<ItemType>(false, false, false, true),
					new HiddenDateColumn<ItemType>(true, false, false, true),
					new SolutionCommandSet<ItemType>(true, true, true, false),
					new CodeCommandSet<ItemType>(true, false, false, false),
					new DesignerCommandSet<ItemType>(true, true, false, true),
					new ChecksumColumn<ItemType>(false, false, true, false),
					new CatalogVariantA<ItemType>(false, false, true, false),
					new CatalogVariantB<ItemType>(false, false, false, false),
					new CatalogVariantD<ItemType>(true, true, true, false),
					new CatalogVariantF<ItemType>(true, true, true, false),
					new DetailViewBuilder<ItemType>(true, true, false, false),
					new PreviewViewBuilder<ItemType>(true, true, false, false),
					new DefaultColumnSet<ItemType>(true, true, false, false),
					new ArchiveColumn<ItemType>(true, true, false, true),
					});
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
					new ExtraColumn<ItemType>(false, false, false),
					});
                }

                if (!DisableDefaultSort)
                {
                    // By this point columns always holds at least the nine base entries, so this
                    // pass is never over an empty list.
                    foreach (var column in columns)
                    {
                        var item = column;
                        item.DisableDefaultSort = false;
                    }
                    if (SortSource != null)
                        foreach (var candidate in SortSource.Criteria)
                        {
                            var item = candidate;
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                }


                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builder based on FileListView10.DateSortRule. It differs from the builders above in its
        /// conditional block, which includes PreviewViewBuilder but no DetailViewBuilder and so has
        /// 14 entries.
        /// </summary>
        public class DetailViewBuilder<ItemType> : FileListView10.DateSortRule<ItemType>
        {
            public DetailViewBuilder()
            {
            }

            public DetailViewBuilder(bool isVisible, bool isSortable, bool isOptional)
                : base(isVisible, isSortable, isOptional)
            {
            }

            public DetailViewBuilder(bool isVisible, bool isSortable, bool isGroupable, bool isOptional)
                : base(isVisible, isSortable, isGroupable, isOptional)
            {
            }

            /// <summary>
            /// Returns a flagless DetailViewBuilder. The other builders instead construct
            /// DetailViewBuilder directly with (true, true, false, false) inside their conditional
            /// blocks.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new DetailViewBuilder<ItemType>();
            }
            /// <summary>
            /// For this builder Items holds 9 entries when the sync view is not initialized. When
            /// initialized it holds 9 + 14 + 1 = 24, or 25 with a GroupMarker.
            /// </summary>
            protected override void BuildColumns()
            {
                var baseColumns = new AppendResult[] {
				new FileIdSorter<ItemType>(false, false, false, false),
				new FileColumnSet<ItemType>(true, false, false, false),
				new DateColumn<ItemType>(true, false, false, false),
				new ShellSizeField<ItemType>(true, false, false, false),
				new OwnerColumn<ItemType>(true, true, false, false),
				new AttributesColumn<ItemType>(true, false, false, false),
				new PathColumn<ItemType>(true, false, false, false),
				new ShellPathField<ItemType>(true, true, false, false),
				new ShellTagField<ItemType>(true, true, false, false),
				};
                var columns = new List<AppendResult>(baseColumns);
                if (FileSystemSyncView.IsInitialized)
                {
                    // Only DetailViewBuilder is left out of the shared list. PreviewViewBuilder
                    // therefore follows CatalogVariantF directly at index 20, DefaultColumnSet is
                    // at 21, ArchiveColumn at 22, and ExtraColumn ends up at 23.
                    columns.AddRange(new AppendResult[] {
					new DocumentCommandSet<ItemType>(false, false, false, true),
					new HiddenSizeColumn<ItemType>(false, false, false, true),
					new HiddenDateColumn<ItemType>(true, false, false, true),
					new SolutionCommandSet<ItemType>(true, true, true, false),
					new CodeCommandSet<ItemType>(true, false, false, false),
					new DesignerCommandSet<ItemType>(true, true, false, true),
					new ChecksumColumn<ItemType>(false, false, true, false),
					new CatalogVariantA<ItemType>(false, false, true, false),
					new CatalogVariantB<ItemType>(false, false, false, false),
					new CatalogVariantD<ItemType>(true, true, true, false),
					new CatalogVariantF<ItemType>(true, true, true, false),
					new PreviewViewBuilder<ItemType>(true, true, false, false),
					new DefaultColumnSet<ItemType>(true, true, false, false),
					new ArchiveColumn<ItemType>(true, true, false, true),
					});
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
					new ExtraColumn<ItemType>(false, false, false),
					});
                }

                if (!DisableDefaultSort)
                {
                    foreach (var column in columns)
                    {
                        var item = column;
                        item.DisableDefaultSort = false;
                    }
                    if (SortSource != null)
                        foreach (var candidate in SortSource.Criteria)
                        {
                            var item = candidate;
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                }


                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builder based on FileListView10.CompressedFilter. Its factory is named CreateNew rather
        /// than CreateInstance, and its conditional block leaves out PreviewViewBuilder while
        /// keeping DetailViewBuilder.
        /// </summary>
        public class PreviewViewBuilder<ItemType> : FileListView10.CompressedFilter<ItemType>
        {
            public PreviewViewBuilder()
            {
            }

            public PreviewViewBuilder(bool isVisible, bool isSortable, bool isOptional)
                : base(isVisible, isSortable, isOptional)
            {
            }

            public PreviewViewBuilder(bool isVisible, bool isSortable, bool isGroupable, bool isOptional)
                : base(isVisible, isSortable, isGroupable, isOptional)
            {
            }

            /// <summary>
            /// CreateNew matches the factory name in DefaultColumnSet rather than the
            /// CreateInstance used by the other builders. Like them, it returns an instance made
            /// with the parameterless constructor.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new PreviewViewBuilder<ItemType>();
            }
            protected override void BuildColumns()
            {
                var baseColumns = new AppendResult[] {
				new FileIdSorter<ItemType>(false, false, false, false),
				new FileColumnSet<ItemType>(true, false, false, false),
				new DateColumn<ItemType>(true, false, false, false),
				new ShellSizeField<ItemType>(true, false, false, false),
				new OwnerColumn<ItemType>(true, true, false, false),
				new AttributesColumn<ItemType>(true, false, false, false),
				new PathColumn<ItemType>(true, false, false, false),
				new ShellPathField<ItemType>(true, true, false, false),
				new ShellTagField<ItemType>(true, true, false, false),
				};
                var columns = new List<AppendResult>(baseColumns);
                if (FileSystemSyncView.IsInitialized)
                {
                    // Fourteen entries, with DetailViewBuilder at index 20 and DefaultColumnSet at
                    // 21. This gives the same counts as DetailViewBuilder: 24, or 25 with a
                    // GroupMarker.
                    columns.AddRange(new AppendResult[] {
					new DocumentCommandSet<ItemType>(false, false, false, true),
					new HiddenSizeColumn<ItemType>(false, false, false, true),
					new HiddenDateColumn<ItemType>(true, false, false, true),
					new SolutionCommandSet<ItemType>(true, true, true, false),
					new CodeCommandSet<ItemType>(true, false, false, false),
					new DesignerCommandSet<ItemType>(true, true, false, true),
					new ChecksumColumn<ItemType>(false, false, true, false),
					new CatalogVariantA<ItemType>(false, false, true, false),
					new CatalogVariantB<ItemType>(false, false, false, false),
					new CatalogVariantD<ItemType>(true, true, true, false),
					new CatalogVariantF<ItemType>(true, true, true, false),
					new DetailViewBuilder<ItemType>(true, true, false, false),
					new DefaultColumnSet<ItemType>(true, true, false, false),
					new ArchiveColumn<ItemType>(true, true, false, true),
					});
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
					new ExtraColumn<ItemType>(false, false, false),
					});
                }

                if (!DisableDefaultSort)
                {
                    foreach (var column in columns)
                    {
                        var item = column;
                        item.DisableDefaultSort = false;
                    }
                    // As in the other builders, the lookup runs only when default sorting is
                    // allowed, and it adds at most one entry.
                    if (SortSource != null)
                        foreach (var candidate in SortSource.Criteria)
                        {
                            var item = candidate;
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                }


                Items = columns.ToArray();
            }
        }
        public partial class DefaultColumnSet<ItemType> : FileListView10.ChecksumSort<ItemType>
        {
            /// <summary>
            /// DefaultColumnSet, based on FileListView10.ChecksumSort, has no build method in this
            /// part and supplies only constructors and a factory. Every builder here adds it while
            /// the sync view is initialized.
            /// </summary>
            public DefaultColumnSet()
            {
            }

            public DefaultColumnSet(bool isVisible, bool isSortable, bool isOptional)
                : base(isVisible, isSortable, isOptional)
            {
            }

            /// <summary>
            /// This is the four-flag form the builders use, always with (true, true, false, false):
            /// visible and sortable, not groupable or optional.
            /// </summary>
            public DefaultColumnSet(bool isVisible, bool isSortable, bool isGroupable, bool isOptional)
                : base(isVisible, isSortable, isGroupable, isOptional)
            {
            }

            /// <summary>
            /// Returns a DefaultColumnSet built without flags, in the same way as the builders' own
            /// factories.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new DefaultColumnSet<ItemType>();
            }
        }

    }
}
