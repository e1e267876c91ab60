/*
 * Defines a family of nested generic column sets whose build override assembles an ordered
 * AppendResult list and publishes it as the Items array. Each build starts from four fixed
 * entries. It adds fourteen or fifteen sibling sets and then an ActionColumn only while
 * FileSystemSyncView.IsInitialized is true. Unless the builder's own DisableDefaultSort is set, it
 * clears that flag on every collected entry and appends the first GroupMarker found in
 * ColumnSource.Columns. The override name follows each base class, but the bodies match; most
 * lists leave out their own type, while FullToolbarLayout, ExpandedToolbarLayout and
 * ServerToolbarLayout include all fifteen.
 */
#pragma warning disable 162
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Media.Animation;
	using System.Windows.Controls.Primitives;
		public partial class FileListView6 : DependencyObject, IPagedDocument {
		public partial class CommentColumn<ItemType>: FileListView10.ArchiveFilter2<ItemType> {
			/// <summary>
			/// Rebuilds Items from a fresh local list on each call, so nothing from an earlier
			/// build carries over. Worked count: with IsInitialized true, the list holds 4 fixed
			/// entries, 14 siblings and the ActionColumn, which makes 19. It holds 20 when
			/// ColumnSource supplies a GroupMarker and DisableDefaultSort is false. With
			/// IsInitialized false, it holds 4 entries, or 5 with a GroupMarker.
			/// </summary>
			protected override void InitializeSteps() {
				// These four entries are added whatever the initialization state and always lead
				// the list in this order. FileIdColumn gets every flag false, FolderItem and
				// FileItem get only the first flag, and ArchiveItem gets the first two.
				var columns = new List<AppendResult>() {
					new FileIdColumn<ItemType>(false, false, false, false),
					new FolderItem<ItemType>(true, false, false, false),
					new FileItem<ItemType>(true, false, false, false),
					new ArchiveItem<ItemType>(true, true, false, false),
				};
				// When the sync view is not initialized, this block is skipped and so is the
				// ActionColumn block below. This list omits CommentColumn itself. ExportColumn's
				// four-argument constructor maps (true, true, false, true) to isKey, isVisible and
				// isDefault set, with isReadOnly clear.
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new DateColumn<ItemType>(false, false, false, true),
						new GroupedColumn<ItemType>(false, false, false, true),
						new PathColumn<ItemType>(true, false, false, true),
						new AttributesColumn<ItemType>(true, true, true, false),
						new ExportColumn<ItemType>(true, true, false, true),
						new ChecksumColumn<ItemType>(false, false, true, false),
						new CachedItem<ItemType>(false, false, true, false),
						new DebugToolbarLayout<ItemType>(false, false, false, false),
						new ArchiveToolbarLayout<ItemType>(true, true, true, false),
						new FlagColumn<ItemType>(true, true, true, false),
						new FlatLayout<ItemType>(true, true, false, false),
						new MaskedColumn<ItemType>(true, true, false, false),
						new ColumnSet<ItemType>(true, true, false, false),
						new AlternateColumnSet<ItemType>(true, true, false, true),
					});
				}
				// This second block tests the same condition. Because it runs after the siblings
				// are added, ActionColumn sits after all of them and is last unless a GroupMarker
				// is appended. It uses the three-argument constructor form.
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new ActionColumn<ItemType>(false, false, false),
					});
				}
				// Holds the current entry for both loops below; it only ever refers to an item of
				// the local list or of ColumnSource.Columns.
				AppendResult column;
				// Propagation and the GroupMarker lookup run only when this builder's own
				// DisableDefaultSort is false. When it is true, each entry keeps whatever its
				// constructor set and no GroupMarker is added.
				if (!DisableDefaultSort) {
					foreach (var item in columns) {
						column = item;
						// Each fixed, sibling and ActionColumn entry is set to false, matching
						// this builder. The GroupMarker appended afterwards is not visited by this
						// loop.
						column.DisableDefaultSort = false;
					}
					// A null ColumnSource skips the lookup, and the list ends with the
					// ActionColumn or with the fixed entries.
					if (this.ColumnSource != null) {
						foreach (var source in this.ColumnSource.Columns) {
							column = source;
							// The type test picks only the first GroupMarker, and break stops the
							// scan so later ones are ignored. If there is none, nothing is
							// appended. The entry is taken from ColumnSource as it stands rather
							// than newly constructed.
							if (column is GroupMarker) {
								columns.Add(column);
								break;
							}
						}
					}
				}
				// ToArray copies the list at this point, so Items reflects exactly the entries
				// gathered above.
				Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Column set built on CreateTimeSort. Its list includes CommentColumn but leaves out
		/// ExportColumn itself. Elsewhere in this file it is created as (true, true, false, true).
		/// </summary>
		public class ExportColumn<ItemType>: FileListView10.CreateTimeSort<ItemType> {
			/// <summary>
			/// Parameterless form, which Clone relies on; flags stay at whatever the base sets by
			/// default.
			/// </summary>
			public ExportColumn() {
			}
			/// <summary>
			/// Three-flag form: isKey, isVisible and isDefault go to the base, and isReadOnly is
			/// left to the base.
			/// </summary>
			public ExportColumn(bool isKey, bool isVisible, bool isDefault) : base(isKey, isVisible, isDefault) {
			}
			/// <summary>
			/// Four-flag form used by every sibling list in this file, in the order isKey,
			/// isVisible, isReadOnly, isDefault.
			/// </summary>
			public ExportColumn(bool isKey, bool isVisible, bool isReadOnly, bool isDefault) : base(isKey, isVisible, isReadOnly, isDefault) {
			}
			/// <summary>
			/// Returns a fresh instance from the parameterless constructor, so the flags and Items
			/// of this instance are not carried into the result.
			/// </summary>
			public override AppendResult Clone() {
				return new ExportColumn<ItemType>();
			}
			/// <summary>
			/// Builds the same shape as CommentColumn's list, except that CommentColumn appears
			/// here with (true, false, false, false) and ExportColumn is absent. That gives 19
			/// entries when initialized, plus any GroupMarker.
			/// </summary>
			protected override void InitializeSteps() {
				var columns = new List<AppendResult>() {
					new FileIdColumn<ItemType>(false, false, false, false),
					new FolderItem<ItemType>(true, false, false, false),
					new FileItem<ItemType>(true, false, false, false),
					new ArchiveItem<ItemType>(true, true, false, false),
				};
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new DateColumn<ItemType>(false, false, false, true),
						new GroupedColumn<ItemType>(false, false, false, true),
						new PathColumn<ItemType>(true, false, false, true),
						new AttributesColumn<ItemType>(true, true, true, false),
						new CommentColumn<ItemType>(true, false, false, false),
						new ChecksumColumn<ItemType>(false, false, true, false),
						new CachedItem<ItemType>(false, false, true, false),
						new DebugToolbarLayout<ItemType>(false, false, false, false),
						new ArchiveToolbarLayout<ItemType>(true, true, true, false),
						new FlagColumn<ItemType>(true, true, true, false),
						new FlatLayout<ItemType>(true, true, false, false),
						new MaskedColumn<ItemType>(true, true, false, false),
						new ColumnSet<ItemType>(true, true, false, false),
						new AlternateColumnSet<ItemType>(true, true, false, true),
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new ActionColumn<ItemType>(false, false, false),
					});
				}
				AppendResult column;
				// Same gate as in the other builders: a builder with DisableDefaultSort true
				// neither resets its entries nor pulls in a GroupMarker.
				if (!DisableDefaultSort) {
					foreach (var item in columns) {
						column = item;
						column.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						foreach (var source in this.ColumnSource.Columns) {
							column = source;
							if (column is GroupMarker) {
								columns.Add(column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Column set on IsDirectorySort whose list contains all fifteen siblings, CommentColumn
		/// and ExportColumn included.
		/// </summary>
		public class FullToolbarLayout<ItemType>: FileListView10.IsDirectorySort<ItemType> {
			public FullToolbarLayout() {
			}
			public FullToolbarLayout(bool isKey, bool isVisible, bool isDefault) : base(isKey, isVisible, isDefault) {
			}
			public FullToolbarLayout(bool isKey, bool isVisible, bool isReadOnly, bool isDefault) : base(isKey, isVisible, isReadOnly, isDefault) {
			}
			public override AppendResult Clone() {
				// A new instance with base-default flags; nothing of this instance is copied.
				return new FullToolbarLayout<ItemType>();
			}
			/// <summary>
			/// Runs through InitializeChain rather than InitializeSteps, with the same steps.
			/// Worked count: 4 fixed entries, 15 siblings and the ActionColumn make 20 entries when
			/// initialized, or 21 with a GroupMarker. Uninitialized, it still yields only the four
			/// fixed entries.
			/// </summary>
			protected override void InitializeChain() {
				var columns = new List<AppendResult>() {
					new FileIdColumn<ItemType>(false, false, false, false),
					new FolderItem<ItemType>(true, false, false, false),
					new FileItem<ItemType>(true, false, false, false),
					new ArchiveItem<ItemType>(true, true, false, false),
				};
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new DateColumn<ItemType>(false, false, false, true),
						new GroupedColumn<ItemType>(false, false, false, true),
						new PathColumn<ItemType>(true, false, false, true),
						new AttributesColumn<ItemType>(true, true, true, false),
						new CommentColumn<ItemType>(true, false, false, false),
						new ExportColumn<ItemType>(true, true, false, true),
						new ChecksumColumn<ItemType>(false, false, true, false),
						new CachedItem<ItemType>(false, false, true, false),
						new DebugToolbarLayout<ItemType>(false, false, false, false),
						new ArchiveToolbarLayout<ItemType>(true, true, true, false),
						new FlagColumn<ItemType>(true, true, true, false),
						new FlatLayout<ItemType>(true, true, false, false),
						new MaskedColumn<ItemType>(true, true, false, false),
						new ColumnSet<ItemType>(true, true, false, false),
						new AlternateColumnSet<ItemType>(true, true, false, true),
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new ActionColumn<ItemType>(false, false, false),
					});
				}
				AppendResult column;
				if (!DisableDefaultSort) {
					foreach (var item in columns) {
						column = item;
						column.DisableDefaultSort = false;
					}
					// The GroupMarker is appended after the reset loop, so it keeps its own
					// DisableDefaultSort value.
					if (this.ColumnSource != null) {
						foreach (var source in this.ColumnSource.Columns) {
							column = source;
							if (column is GroupMarker) {
								columns.Add(column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Column set on FileExistsFilter whose list leaves out ChecksumColumn. Other lists create
		/// it as (false, false, true, false), which sets only isReadOnly.
		/// </summary>
		public class ChecksumColumn<ItemType>: FileListView10.FileExistsFilter<ItemType> {
			public ChecksumColumn() {
			}
			public ChecksumColumn(bool isKey, bool isVisible, bool isDefault) : base(isKey, isVisible, isDefault) {
			}
			/// <summary>
			/// Passes all four flags straight to the base constructor in the same order.
			/// </summary>
			public ChecksumColumn(bool isKey, bool isVisible, bool isReadOnly, bool isDefault) : base(isKey, isVisible, isReadOnly, isDefault) {
			}
			public override AppendResult Clone() {
				return new ChecksumColumn<ItemType>();
			}
			/// <summary>
			/// InitializeChain build: 4 fixed entries, then 14 siblings including CommentColumn and
			/// ExportColumn, then ActionColumn when initialized.
			/// </summary>
			protected override void InitializeChain() {
				var columns = new List<AppendResult>() {
					new FileIdColumn<ItemType>(false, false, false, false),
					new FolderItem<ItemType>(true, false, false, false),
					new FileItem<ItemType>(true, false, false, false),
					new ArchiveItem<ItemType>(true, true, false, false),
				};
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new DateColumn<ItemType>(false, false, false, true),
						new GroupedColumn<ItemType>(false, false, false, true),
						new PathColumn<ItemType>(true, false, false, true),
						new AttributesColumn<ItemType>(true, true, true, false),
						new CommentColumn<ItemType>(true, false, false, false),
						new ExportColumn<ItemType>(true, true, false, true),
						new CachedItem<ItemType>(false, false, true, false),
						new DebugToolbarLayout<ItemType>(false, false, false, false),
						new ArchiveToolbarLayout<ItemType>(true, true, true, false),
						new FlagColumn<ItemType>(true, true, true, false),
						new FlatLayout<ItemType>(true, true, false, false),
						new MaskedColumn<ItemType>(true, true, false, false),
						new ColumnSet<ItemType>(true, true, false, false),
						new AlternateColumnSet<ItemType>(true, true, false, true),
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new ActionColumn<ItemType>(false, false, false),
					});
				}
				AppendResult column;
				if (!DisableDefaultSort) {
					foreach (var item in columns) {
						column = item;
						column.DisableDefaultSort = false;
					}
					// Only ColumnSource.Columns is scanned; entries already in the local list are
					// never tested for GroupMarker.
					if (this.ColumnSource != null) {
						foreach (var source in this.ColumnSource.Columns) {
							column = source;
							if (column is GroupMarker) {
								columns.Add(column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Column set on CreatedSort whose list leaves out CachedItem. Like ChecksumColumn, it is
		/// created elsewhere with only isReadOnly set.
		/// </summary>
		public class CachedItem<ItemType>: FileListView10.CreatedSort<ItemType> {
			public CachedItem() {
			}
			public CachedItem(bool isKey, bool isVisible, bool isDefault) : base(isKey, isVisible, isDefault) {
			}
			public CachedItem(bool isKey, bool isVisible, bool isReadOnly, bool isDefault) : base(isKey, isVisible, isReadOnly, isDefault) {
			}
			public override AppendResult Clone() {
				// Clone ignores the four constructor flags and any built Items.
				return new CachedItem<ItemType>();
			}
			/// <summary>
			/// Identical steps to the other builders. ChecksumColumn is present here and CachedItem
			/// is absent, so the initialized count is 19 before any GroupMarker.
			/// </summary>
			protected override void InitializeChain() {
				var columns = new List<AppendResult>() {
					new FileIdColumn<ItemType>(false, false, false, false),
					new FolderItem<ItemType>(true, false, false, false),
					new FileItem<ItemType>(true, false, false, false),
					new ArchiveItem<ItemType>(true, true, false, false),
				};
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new DateColumn<ItemType>(false, false, false, true),
						new GroupedColumn<ItemType>(false, false, false, true),
						new PathColumn<ItemType>(true, false, false, true),
						new AttributesColumn<ItemType>(true, true, true, false),
						new CommentColumn<ItemType>(true, false, false, false),
						new ExportColumn<ItemType>(true, true, false, true),
						new ChecksumColumn<ItemType>(false, false, true, false),
						new DebugToolbarLayout<ItemType>(false, false, false, false),
						new ArchiveToolbarLayout<ItemType>(true, true, true, false),
						new FlagColumn<ItemType>(true, true, true, false),
						new FlatLayout<ItemType>(true, true, false, false),
						new MaskedColumn<ItemType>(true, true, false, false),
						new ColumnSet<ItemType>(true, true, false, false),
						new AlternateColumnSet<ItemType>(true, true, false, true),
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new ActionColumn<ItemType>(false, false, false),
					});
				}
				AppendResult column;
				// With DisableDefaultSort true on this builder, the loop and the lookup are both
				// bypassed, and Items gets the list exactly as constructed.
				if (!DisableDefaultSort) {
					foreach (var item in columns) {
						column = item;
						column.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						foreach (var source in this.ColumnSource.Columns) {
							column = source;
							if (column is GroupMarker) {
								columns.Add(column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Column set on AccessedSort, built through BuildFilters. Every sibling list here creates
		/// it with all four flags false.
		/// </summary>
		public class DebugToolbarLayout<ItemType>: FileListView10.AccessedSort<ItemType> {
			public DebugToolbarLayout() {
			}
			public DebugToolbarLayout(bool isKey, bool isVisible, bool isDefault) : base(isKey, isVisible, isDefault) {
			}
			public DebugToolbarLayout(bool isKey, bool isVisible, bool isReadOnly, bool isDefault) : base(isKey, isVisible, isReadOnly, isDefault) {
			}
			public override AppendResult Clone() {
				// Returns a new default instance rather than a copy.
				return new DebugToolbarLayout<ItemType>();
			}
			/// <summary>
			/// BuildFilters assembles 4 fixed entries and, when initialized, 14 siblings that leave
			/// out DebugToolbarLayout, followed by ActionColumn.
			/// </summary>
			protected override void BuildFilters() {
				var columns = new List<AppendResult>() {
					new FileIdColumn<ItemType>(false, false, false, false),
					new FolderItem<ItemType>(true, false, false, false),
					new FileItem<ItemType>(true, false, false, false),
					new ArchiveItem<ItemType>(true, true, false, false),
				};
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new DateColumn<ItemType>(false, false, false, true),
						new GroupedColumn<ItemType>(false, false, false, true),
						new PathColumn<ItemType>(true, false, false, true),
						new AttributesColumn<ItemType>(true, true, true, false),
						new CommentColumn<ItemType>(true, false, false, false),
						new ExportColumn<ItemType>(true, true, false, true),
						new ChecksumColumn<ItemType>(false, false, true, false),
						new CachedItem<ItemType>(false, false, true, false),
						new ArchiveToolbarLayout<ItemType>(true, true, true, false),
						new FlagColumn<ItemType>(true, true, true, false),
						new FlatLayout<ItemType>(true, true, false, false),
						new MaskedColumn<ItemType>(true, true, false, false),
						new ColumnSet<ItemType>(true, true, false, false),
						new AlternateColumnSet<ItemType>(true, true, false, true),
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new ActionColumn<ItemType>(false, false, false),
					});
				}
				AppendResult column;
				if (!DisableDefaultSort) {
					foreach (var item in columns) {
						column = item;
						column.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						// Only the first GroupMarker found is added; the scan stops there.
						foreach (var source in this.ColumnSource.Columns) {
							column = source;
							if (column is GroupMarker) {
								columns.Add(column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Column set on ArchiveFilter that, like FullToolbarLayout, lists all fifteen siblings.
		/// With IsInitialized true it yields 20 entries before any GroupMarker.
		/// </summary>
		public class ExpandedToolbarLayout<ItemType>: FileListView10.ArchiveFilter<ItemType> {
			public ExpandedToolbarLayout() {
			}
			public ExpandedToolbarLayout(bool isKey, bool isVisible, bool isDefault) : base(isKey, isVisible, isDefault) {
			}
			public ExpandedToolbarLayout(bool isKey, bool isVisible, bool isReadOnly, bool isDefault) : base(isKey, isVisible, isReadOnly, isDefault) {
			}
			public override AppendResult Clone() {
				return new ExpandedToolbarLayout<ItemType>();
			}
			/// <summary>
			/// The builder reaches BuildFilters; the steps are unchanged from the other builders.
			/// </summary>
			protected override void BuildFilters() {
				var columns = new List<AppendResult>() {
					new FileIdColumn<ItemType>(false, false, false, false),
					new FolderItem<ItemType>(true, false, false, false),
					new FileItem<ItemType>(true, false, false, false),
					new ArchiveItem<ItemType>(true, true, false, false),
				};
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new DateColumn<ItemType>(false, false, false, true),
						new GroupedColumn<ItemType>(false, false, false, true),
						new PathColumn<ItemType>(true, false, false, true),
						new AttributesColumn<ItemType>(true, true, true, false),
						new CommentColumn<ItemType>(true, false, false, false),
						new ExportColumn<ItemType>(true, true, false, true),
						new ChecksumColumn<ItemType>(false, false, true, false),
						new CachedItem<ItemType>(false, false, true, false),
						new DebugToolbarLayout<ItemType>(false, false, false, false),
						new ArchiveToolbarLayout<ItemType>(true, true, true, false),
						new FlagColumn<ItemType>(true, true, true, false),
						new FlatLayout<ItemType>(true, true, false, false),
						new MaskedColumn<ItemType>(true, true, false, false),
						new ColumnSet<ItemType>(true, true, false, false),
						new AlternateColumnSet<ItemType>(true, true, false, true),
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new ActionColumn<ItemType>(false, false, false),
					});
				}
				AppendResult column;
				if (!DisableDefaultSort) {
					foreach (var item in columns) {
						column = item;
						column.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						foreach (var source in this.ColumnSource.Columns) {
							column = source;
							if (column is GroupMarker) {
								columns.Add(column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Column set on AttributeSort whose list leaves out ArchiveToolbarLayout. Other lists
		/// create it as (true, true, true, false): isKey, isVisible and isReadOnly set, isDefault
		/// clear.
		/// </summary>
		public class ArchiveToolbarLayout<ItemType>: FileListView10.AttributeSort<ItemType> {
			public ArchiveToolbarLayout() {
			}
			public ArchiveToolbarLayout(bool isKey, bool isVisible, bool isDefault) : base(isKey, isVisible, isDefault) {
			}
			public ArchiveToolbarLayout(bool isKey, bool isVisible, bool isReadOnly, bool isDefault) : base(isKey, isVisible, isReadOnly, isDefault) {
			}
			public override AppendResult Clone() {
				// Clone produces a parameterless instance, so the (true, true, true, false) flags
				// used elsewhere are not kept.
				return new ArchiveToolbarLayout<ItemType>();
			}
			/// <summary>
			/// BuildFilters yields 19 entries when initialized. DebugToolbarLayout and FlagColumn
			/// are adjacent here because ArchiveToolbarLayout is skipped between them.
			/// </summary>
			protected override void BuildFilters() {
				var columns = new List<AppendResult>() {
					new FileIdColumn<ItemType>(false, false, false, false),
					new FolderItem<ItemType>(true, false, false, false),
					new FileItem<ItemType>(true, false, false, false),
					new ArchiveItem<ItemType>(true, true, false, false),
				};
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new DateColumn<ItemType>(false, false, false, true),
						new GroupedColumn<ItemType>(false, false, false, true),
						new PathColumn<ItemType>(true, false, false, true),
						new AttributesColumn<ItemType>(true, true, true, false),
						new CommentColumn<ItemType>(true, false, false, false),
						new ExportColumn<ItemType>(true, true, false, true),
						new ChecksumColumn<ItemType>(false, false, true, false),
						new CachedItem<ItemType>(false, false, true, false),
						new DebugToolbarLayout<ItemType>(false, false, false, false),
						new FlagColumn<ItemType>(true, true, true, false),
						new FlatLayout<ItemType>(true, true, false, false),
						new MaskedColumn<ItemType>(true, true, false, false),
						new ColumnSet<ItemType>(true, true, false, false),
						new AlternateColumnSet<ItemType>(true, true, false, true),
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new ActionColumn<ItemType>(false, false, false),
					});
				}
				AppendResult column;
				if (!DisableDefaultSort) {
					foreach (var item in columns) {
						column = item;
						column.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						foreach (var source in this.ColumnSource.Columns) {
							column = source;
							if (column is GroupMarker) {
								columns.Add(column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Column set on DefaultColumnSet that includes all fifteen siblings and builds them
		/// through BuildColumns.
		/// </summary>
		public class ServerToolbarLayout<ItemType>: FileListView10.DefaultColumnSet<ItemType> {
			public ServerToolbarLayout() {
			}
			public ServerToolbarLayout(bool isKey, bool isVisible, bool isDefault) : base(isKey, isVisible, isDefault) {
			}
			public ServerToolbarLayout(bool isKey, bool isVisible, bool isReadOnly, bool isDefault) : base(isKey, isVisible, isReadOnly, isDefault) {
			}
			public override AppendResult Clone() {
				return new ServerToolbarLayout<ItemType>();
			}
			/// <summary>
			/// With IsInitialized false, the result has just the four fixed entries, plus one
			/// GroupMarker when DisableDefaultSort is false and ColumnSource has one.
			/// </summary>
			protected override void BuildColumns() {
				var columns = new List<AppendResult>() {
					new FileIdColumn<ItemType>(false, false, false, false),
					new FolderItem<ItemType>(true, false, false, false),
					new FileItem<ItemType>(true, false, false, false),
					new ArchiveItem<ItemType>(true, true, false, false),
				};
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new DateColumn<ItemType>(false, false, false, true),
						new GroupedColumn<ItemType>(false, false, false, true),
						new PathColumn<ItemType>(true, false, false, true),
						new AttributesColumn<ItemType>(true, true, true, false),
						new CommentColumn<ItemType>(true, false, false, false),
						new ExportColumn<ItemType>(true, true, false, true),
						new ChecksumColumn<ItemType>(false, false, true, false),
						new CachedItem<ItemType>(false, false, true, false),
						new DebugToolbarLayout<ItemType>(false, false, false, false),
						new ArchiveToolbarLayout<ItemType>(true, true, true, false),
						new FlagColumn<ItemType>(true, true, true, false),
						new FlatLayout<ItemType>(true, true, false, false),
						new MaskedColumn<ItemType>(true, true, false, false),
						new ColumnSet<ItemType>(true, true, false, false),
						new AlternateColumnSet<ItemType>(true, true, false, true),
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new ActionColumn<ItemType>(false, false, false),
					});
				}
				AppendResult column;
				if (!DisableDefaultSort) {
					foreach (var item in columns) {
						column = item;
						column.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						foreach (var source in this.ColumnSource.Columns) {
							column = source;
							if (column is GroupMarker) {
								columns.Add(column);
								break;
							}
						}
					}
				}
				// Items is replaced as a whole on each build, never appended to.
				Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Column set on EncryptedSort whose list leaves out FlagColumn. Other lists create it as
		/// (true, true, true, false).
		/// </summary>
		public class FlagColumn<ItemType>: FileListView10.EncryptedSort<ItemType> {
			public FlagColumn() {
			}
			public FlagColumn(bool isKey, bool isVisible, bool isDefault) : base(isKey, isVisible, isDefault) {
			}
			public FlagColumn(bool isKey, bool isVisible, bool isReadOnly, bool isDefault) : base(isKey, isVisible, isReadOnly, isDefault) {
			}
			public override AppendResult Clone() {
				// Returns a fresh default FlagColumn without the flags or Items of this one.
				return new FlagColumn<ItemType>();
			}
			/// <summary>
			/// BuildColumns: 4 fixed entries, then 14 siblings ending with AlternateColumnSet, then
			/// ActionColumn, then at most one GroupMarker.
			/// </summary>
			protected override void BuildColumns() {
				var columns = new List<AppendResult>() {
					new FileIdColumn<ItemType>(false, false, false, false),
					new FolderItem<ItemType>(true, false, false, false),
					new FileItem<ItemType>(true, false, false, false),
					new ArchiveItem<ItemType>(true, true, false, false),
				};
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new DateColumn<ItemType>(false, false, false, true),
						new GroupedColumn<ItemType>(false, false, false, true),
						new PathColumn<ItemType>(true, false, false, true),
						new AttributesColumn<ItemType>(true, true, true, false),
						new CommentColumn<ItemType>(true, false, false, false),
						new ExportColumn<ItemType>(true, true, false, true),
						new ChecksumColumn<ItemType>(false, false, true, false),
						new CachedItem<ItemType>(false, false, true, false),
						new DebugToolbarLayout<ItemType>(false, false, false, false),
						new ArchiveToolbarLayout<ItemType>(true, true, true, false),
						new FlatLayout<ItemType>(true, true, false, false),
						new MaskedColumn<ItemType>(true, true, false, false),
						new ColumnSet<ItemType>(true, true, false, false),
						new AlternateColumnSet<ItemType>(true, true, false, true),
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					columns.AddRange(new AppendResult[] {
						new ActionColumn<ItemType>(false, false, false),
					});
				}
				AppendResult column;
				// Resetting to false only matters for entries whose constructors or bases may have
				// set DisableDefaultSort otherwise; the target value is always false.
				if (!DisableDefaultSort) {
					foreach (var item in columns) {
						column = item;
						column.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						foreach (var source in this.ColumnSource.Columns) {
							column = source;
							if (column is GroupMarker) {
								columns.Add(column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		public partial class DefaultLayout<ItemType>: FileListView10.HiddenSort<ItemType> {
			/// <summary>
			/// In this part, DefaultLayout has only constructors and Clone and no list builder.
			/// </summary>
			public DefaultLayout() {
			}
			public DefaultLayout(bool isKey, bool isVisible, bool isDefault) : base(isKey, isVisible, isDefault) {
			}
			public DefaultLayout(bool isKey, bool isVisible, bool isReadOnly, bool isDefault) : base(isKey, isVisible, isReadOnly, isDefault) {
			}
			/// <summary>
			/// Clone builds a new DefaultLayout with the parameterless constructor.
			/// </summary>
			public override AppendResult Clone() {
				return new DefaultLayout<ItemType>();
			}
		}
	}
}
#pragma warning restore 162
