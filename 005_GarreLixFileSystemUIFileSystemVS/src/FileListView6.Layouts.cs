/*
 * Defines a set of generic layout types nested in FileListView6. Each one derives from a different
 * FileListView10 base and fills its Items array with a list of column and layout entries. Each of
 * the ten build methods follows the same steps. It starts from four fixed entries. It adds fifteen
 * more, then one ActionColumn, when FileSystemSyncView.IsInitialized is true. When the layout's
 * DisableDefaultSort is false, it clears that flag on every collected entry and appends the first
 * GroupMarker found in ColumnSource.Columns. FlatLayout and MaskedColumn each leave their own type
 * out of the list. Most layouts also return a fresh parameterless instance from a Clone,
 * CreateInstance or CreateNew override.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Globalization;
	using global::System.Linq.Expressions;
	using global::System.Windows;
	using global::System.Windows.Media;

	using global::System.Data.Linq;

	using global::System.Linq;


	public partial class FileListView6 : global::System.Windows.DependencyObject, global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument
	{
		public partial class DefaultLayout<ItemType> :
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.HiddenSort<ItemType>
		{
			/// <summary>
			/// Rebuilds Items from scratch on every call, and the outcome depends on state read at
			/// that moment. Take the case where FileSystemSyncView.IsInitialized is true,
			/// DisableDefaultSort is false and ColumnSource holds a GroupMarker: the result has 4 +
			/// 15 + 1 + 1 = 21 entries. With IsInitialized false the result has 4 entries, or 5
			/// when a marker is found.
			/// </summary>
			protected override void BuildColumns()
			{
				// These four entries appear in every outcome and are created anew on each call, so
				// two builds never share these entry objects.
				List<AppendResult> results = new List<AppendResult>(new AppendResult[]{new FileIdColumn<ItemType>(false, 
                  false, false, false), new FolderItem<ItemType>(true, false, false, false), new FileItem<ItemType>(true, 
                  false, false, false), new ArchiveItem<ItemType>(true, true, false, false)});
				// The fifteen extra entries appear only when FileSystemSyncView reports itself
				// initialized. They include other layout types from this file, such as FlatLayout,
				// MaskedColumn and ColumnSet. If it is not initialized at build time, the list
				// keeps only its four fixed entries.
				if (FileSystemSyncView.IsInitialized) {
					// Per the FlatLayout and MaskedColumn constructors shown below, four flags map
					// to allowAdd, allowRemove, outOfTransaction and allowModify in that order. So
					// FlatLayout(true, true, false, false) allows add and remove but not modify.
					results.AddRange(new AppendResult[]{new DateColumn<ItemType>(false, false, false, true), new 
                      GroupedColumn<ItemType>(false, false, false, true), new PathColumn<ItemType>(true, false, false, true), new 
                      AttributesColumn<ItemType>(true, true, true, false), new CommentColumn<ItemType>(true, false, false, false), new 
                      ExportColumn<ItemType>(true, true, false, true), new ChecksumColumn<ItemType>(false, false, true, false), new 
                      CachedItem<ItemType>(false, false, true, false), new DebugToolbarLayout<ItemType>(false, false, false, false), new 
                      ArchiveToolbarLayout<ItemType>(true, true, true, false), new FlagColumn<ItemType>(true, true, true, false), new 
                      FlatLayout<ItemType>(true, true, false, false), new MaskedColumn<ItemType>(true, true, false, false), new 
                      ColumnSet<ItemType>(true, true, false, false), new AlternateColumnSet<ItemType>(true, true, false, true)});
				}
				// ActionColumn is appended after all fifteen entries above, so it is the last
				// entry unless a group marker follows. Unlike the other entries, it takes three
				// flags.
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new ActionColumn<ItemType>(false, false, false)});
				}
				// When this layout keeps its default sort, that setting is pushed onto every entry
				// collected so far. When DisableDefaultSort is true, the entries keep whatever
				// their constructors set, and no group marker is appended.
				if (!DisableDefaultSort) {
					foreach (AppendResult result in results) {
						result.DisableDefaultSort = false;
					}
					// A null ColumnSource just skips the marker step rather than failing.
					if (ColumnSource != null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							// The break means only the first GroupMarker is taken, and if none
							// exists nothing is appended. The object added is the same instance
							// held in ColumnSource.Columns, not a copy. It is added after the
							// reset loop, so its own DisableDefaultSort is left as it was.
							if (column is GroupMarker) {
								results.Add(column);
								break;
							}
						}
					}
				}
				// Items is replaced by a new array rather than modified in place, so a reference
				// to the previous array keeps the old entries.
				Items = results.ToArray();
			}
		}

		/// <summary>
		/// Layout over FileListView10.NormalSort whose column build matches DefaultLayout's entry
		/// for entry. Its constructors only forward their permission flags to the base.
		/// </summary>
		public class CompactLayout<ItemType> :
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.NormalSort<ItemType>
		{
			public CompactLayout()
			{
			}

			public CompactLayout(bool allowAdd, bool allowRemove, bool allowModify)
				: base(allowAdd, allowRemove, allowModify)
			{
			}

			/// <summary>
			/// This overload inserts outOfTransaction as the third argument, between allowRemove
			/// and allowModify.
			/// </summary>
			public CompactLayout(bool allowAdd, bool allowRemove, bool outOfTransaction, bool allowModify)
				: base(allowAdd, allowRemove, outOfTransaction, allowModify)
			{
			}

			/// <summary>
			/// Returns a new CompactLayout made with the parameterless constructor, so flags passed
			/// to this instance's constructors are not carried into the copy.
			/// </summary>
			public override AppendResult Clone()
			{
				return new CompactLayout<ItemType>();
			}

			/// <summary>
			/// Same build as DefaultLayout. For example, with sync uninitialized and
			/// DisableDefaultSort true, Items ends up with exactly the four fixed entries.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> results = new List<AppendResult>(new AppendResult[]{new FileIdColumn<ItemType>(false, 
                  false, false, false), new FolderItem<ItemType>(true, false, false, false), new FileItem<ItemType>(true, 
                  false, false, false), new ArchiveItem<ItemType>(true, true, false, false)});
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new DateColumn<ItemType>(false, false, false, true), new 
                      GroupedColumn<ItemType>(false, false, false, true), new PathColumn<ItemType>(true, false, false, true), new 
                      AttributesColumn<ItemType>(true, true, true, false), new CommentColumn<ItemType>(true, false, false, false), new 
                      ExportColumn<ItemType>(true, true, false, true), new ChecksumColumn<ItemType>(false, false, true, false), new 
                      CachedItem<ItemType>(false, false, true, false), new DebugToolbarLayout<ItemType>(false, false, false, false), new 
                      ArchiveToolbarLayout<ItemType>(true, true, true, false), new FlagColumn<ItemType>(true, true, true, false), new 
                      FlatLayout<ItemType>(true, true, false, false), new MaskedColumn<ItemType>(true, true, false, false), new 
                      ColumnSet<ItemType>(true, true, false, false), new AlternateColumnSet<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new ActionColumn<ItemType>(false, false, false)});
				}
				// The reset loop runs before the marker step, so it touches 20 entries when sync
				// is initialized and 4 otherwise.
				if (!DisableDefaultSort) {
					foreach (AppendResult result in results) {
						result.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							if (column is GroupMarker) {
								results.Add(column);
								break;
							}
						}
					}
				}
				Items = results.ToArray();
			}
		}

		/// <summary>
		/// Layout over FileListView10.NotContentIndexedFilter. It overrides BuildItems rather than
		/// BuildColumns, but fills Items with the same list as DefaultLayout.
		/// </summary>
		public class WideLayout<ItemType> :
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.NotContentIndexedFilter<ItemType>
		{
			public WideLayout()
			{
			}

			public WideLayout(bool allowAdd, bool allowRemove, bool allowModify)
				: base(allowAdd, allowRemove, allowModify)
			{
			}

			public WideLayout(bool allowAdd, bool allowRemove, bool outOfTransaction,
				bool allowModify)
				: base(allowAdd, allowRemove, outOfTransaction, allowModify)
			{
			}

			/// <summary>
			/// Fresh instance from the parameterless constructor; no flags or Items of this
			/// instance are copied.
			/// </summary>
			public override AppendResult Clone()
			{
				return new WideLayout<ItemType>();
			}

			protected override void BuildItems()
			{
				List<AppendResult> results = new List<AppendResult>(new AppendResult[]{new FileIdColumn<ItemType>(false, 
                  false, false, false), new FolderItem<ItemType>(true, false, false, false), new FileItem<ItemType>(true, 
                  false, false, false), new ArchiveItem<ItemType>(true, true, false, false)});
				// Entries keep this order in Items. With the fixed four at indices 0 to 3,
				// DateColumn lands at index 4, AlternateColumnSet at 18 and ActionColumn at 19.
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new DateColumn<ItemType>(false, false, false, true), new 
                      GroupedColumn<ItemType>(false, false, false, true), new PathColumn<ItemType>(true, false, false, true), new 
                      AttributesColumn<ItemType>(true, true, true, false), new CommentColumn<ItemType>(true, false, false, false), new 
                      ExportColumn<ItemType>(true, true, false, true), new ChecksumColumn<ItemType>(false, false, true, false), new 
                      CachedItem<ItemType>(false, false, true, false), new DebugToolbarLayout<ItemType>(false, false, false, false), new 
                      ArchiveToolbarLayout<ItemType>(true, true, true, false), new FlagColumn<ItemType>(true, true, true, false), new 
                      FlatLayout<ItemType>(true, true, false, false), new MaskedColumn<ItemType>(true, true, false, false), new 
                      ColumnSet<ItemType>(true, true, false, false), new AlternateColumnSet<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new ActionColumn<ItemType>(false, false, false)});
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult result in results) {
						result.DisableDefaultSort = false;
					}
					// Skipped when ColumnSource is null, leaving the list at 20 entries with sync
					// initialized.
					if (ColumnSource != null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							if (column is GroupMarker) {
								results.Add(column);
								break;
							}
						}
					}
				}
				Items = results.ToArray();
			}
		}

		/// <summary>
		/// Layout over FileListView10.OfflineFilter. It also builds through BuildItems, and its
		/// copy method is named CreateInstance.
		/// </summary>
		public class ListLayout<ItemType> :
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.OfflineFilter<ItemType>
		{
			public ListLayout()
			{
			}

			public ListLayout(bool allowAdd, bool allowRemove, bool allowModify)
				: base(allowAdd, allowRemove, allowModify)
			{
			}

			public ListLayout(bool allowAdd, bool allowRemove, bool outOfTransaction,
				bool allowModify)
				: base(allowAdd, allowRemove, outOfTransaction, allowModify)
			{
			}

			/// <summary>
			/// Gives a fresh ListLayout from the parameterless constructor; nothing from this
			/// instance is carried over.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new ListLayout<ItemType>();
			}

			protected override void BuildItems()
			{
				List<AppendResult> results = new List<AppendResult>(new AppendResult[]{new FileIdColumn<ItemType>(false, 
                  false, false, false), new FolderItem<ItemType>(true, false, false, false), new FileItem<ItemType>(true, 
                  false, false, false), new ArchiveItem<ItemType>(true, true, false, false)});
				// When IsInitialized is true, both this block and the ActionColumn block run,
				// adding 16 entries beyond the fixed four.
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new DateColumn<ItemType>(false, false, false, true), new 
                      GroupedColumn<ItemType>(false, false, false, true), new PathColumn<ItemType>(true, false, false, true), new 
                      AttributesColumn<ItemType>(true, true, true, false), new CommentColumn<ItemType>(true, false, false, false), new 
                      ExportColumn<ItemType>(true, true, false, true), new ChecksumColumn<ItemType>(false, false, true, false), new 
                      CachedItem<ItemType>(false, false, true, false), new DebugToolbarLayout<ItemType>(false, false, false, false), new 
                      ArchiveToolbarLayout<ItemType>(true, true, true, false), new FlagColumn<ItemType>(true, true, true, false), new 
                      FlatLayout<ItemType>(true, true, false, false), new MaskedColumn<ItemType>(true, true, false, false), new 
                      ColumnSet<ItemType>(true, true, false, false), new AlternateColumnSet<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new ActionColumn<ItemType>(false, false, false)});
				}
				// With DisableDefaultSort true, this whole step is bypassed, and Items holds 4 or
				// 20 entries depending only on sync state.
				if (!DisableDefaultSort) {
					foreach (AppendResult result in results) {
						result.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							if (column is GroupMarker) {
								results.Add(column);
								break;
							}
						}
					}
				}
				Items = results.ToArray();
			}
		}

		/// <summary>
		/// Layout over FileListView10.ReparsePointFilter that builds through BuildItems with the
		/// same entry list as DefaultLayout.
		/// </summary>
		public class GridLayout<ItemType> :
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ReparsePointFilter<ItemType>
		{
			public GridLayout()
			{
			}

			public GridLayout(bool allowAdd, bool allowRemove, bool allowModify)
				: base(allowAdd, allowRemove, allowModify)
			{
			}

			public GridLayout(bool allowAdd, bool allowRemove, bool outOfTransaction,
				bool allowModify)
				: base(allowAdd, allowRemove, outOfTransaction, allowModify)
			{
			}

			/// <summary>
			/// Returns a new GridLayout from the parameterless constructor, independent of this
			/// instance's flags.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new GridLayout<ItemType>();
			}

			protected override void BuildItems()
			{
				// Same four starting entries as every other layout here, rebuilt on each call.
				List<AppendResult> results = new List<AppendResult>(new AppendResult[]{new FileIdColumn<ItemType>(false, 
                  false, false, false), new FolderItem<ItemType>(true, false, false, false), new FileItem<ItemType>(true, 
                  false, false, false), new ArchiveItem<ItemType>(true, true, false, false)});
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new DateColumn<ItemType>(false, false, false, true), new 
                      GroupedColumn<ItemType>(false, false, false, true), new PathColumn<ItemType>(true, false, false, true), new 
                      AttributesColumn<ItemType>(true, true, true, false), new CommentColumn<ItemType>(true, false, false, false), new 
                      ExportColumn<ItemType>(true, true, false, true), new ChecksumColumn<ItemType>(false, false, true, false), new 
                      CachedItem<ItemType>(false, false, true, false), new DebugToolbarLayout<ItemType>(false, false, false, false), new 
                      ArchiveToolbarLayout<ItemType>(true, true, true, false), new FlagColumn<ItemType>(true, true, true, false), new 
                      FlatLayout<ItemType>(true, true, false, false), new MaskedColumn<ItemType>(true, true, false, false), new 
                      ColumnSet<ItemType>(true, true, false, false), new AlternateColumnSet<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new ActionColumn<ItemType>(false, false, false)});
				}
				// The reset assigns false outright, so any true value an entry's constructor set
				// is overwritten.
				if (!DisableDefaultSort) {
					foreach (AppendResult result in results) {
						result.DisableDefaultSort = false;
					}
					// Only the first GroupMarker in ColumnSource.Columns is appended, even if
					// several exist.
					if (ColumnSource != null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							if (column is GroupMarker) {
								results.Add(column);
								break;
							}
						}
					}
				}
				Items = results.ToArray();
			}
		}

		/// <summary>
		/// Layout over FileListView10.ColumnSortChain that builds through BuildColumns with the
		/// same entry list as DefaultLayout.
		/// </summary>
		public class TreeLayout<ItemType> :
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ColumnSortChain<ItemType>
		{
			public TreeLayout()
			{
			}

			public TreeLayout(bool allowAdd, bool allowRemove, bool allowModify)
				: base(allowAdd, allowRemove, allowModify)
			{
			}

			public TreeLayout(bool allowAdd, bool allowRemove, bool outOfTransaction,
				bool allowModify)
				: base(allowAdd, allowRemove, outOfTransaction, allowModify)
			{
			}

			public override AppendResult CreateInstance()
			{
				return new TreeLayout<ItemType>();
			}

			/// <summary>
			/// Items is rebuilt on each call, so a change to FileSystemSyncView, DisableDefaultSort
			/// or ColumnSource shows up only after the next build.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> results = new List<AppendResult>(new AppendResult[]{new FileIdColumn<ItemType>(false, 
                  false, false, false), new FolderItem<ItemType>(true, false, false, false), new FileItem<ItemType>(true, 
                  false, false, false), new ArchiveItem<ItemType>(true, true, false, false)});
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new DateColumn<ItemType>(false, false, false, true), new 
                      GroupedColumn<ItemType>(false, false, false, true), new PathColumn<ItemType>(true, false, false, true), new 
                      AttributesColumn<ItemType>(true, true, true, false), new CommentColumn<ItemType>(true, false, false, false), new 
                      ExportColumn<ItemType>(true, true, false, true), new ChecksumColumn<ItemType>(false, false, true, false), new 
                      CachedItem<ItemType>(false, false, true, false), new DebugToolbarLayout<ItemType>(false, false, false, false), new 
                      ArchiveToolbarLayout<ItemType>(true, true, true, false), new FlagColumn<ItemType>(true, true, true, false), new 
                      FlatLayout<ItemType>(true, true, false, false), new MaskedColumn<ItemType>(true, true, false, false), new 
                      ColumnSet<ItemType>(true, true, false, false), new AlternateColumnSet<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new ActionColumn<ItemType>(false, false, false)});
				}
				// Entries get DisableDefaultSort set to false only when this layout's own flag is
				// false; the layout's setting decides the entries', not the other way round.
				if (!DisableDefaultSort) {
					foreach (AppendResult result in results) {
						result.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							if (column is GroupMarker) {
								results.Add(column);
								break;
							}
						}
					}
				}
				Items = results.ToArray();
			}
		}

		/// <summary>
		/// Layout over FileListView10.SystemFlagColumn with the same column build as DefaultLayout.
		/// </summary>
		public class SplitLayout<ItemType> :
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.SystemFlagColumn<ItemType>
		{
			public SplitLayout()
			{
			}

			public SplitLayout(bool allowAdd, bool allowRemove, bool allowModify)
				: base(allowAdd, allowRemove, allowModify)
			{
			}

			public SplitLayout(bool allowAdd, bool allowRemove, bool outOfTransaction,
				bool allowModify)
				: base(allowAdd, allowRemove, outOfTransaction, allowModify)
			{
			}

			public override AppendResult CreateInstance()
			{
				return new SplitLayout<ItemType>();
			}

			/// <summary>
			/// Builds the full list of up to 21 entries: 4 fixed, 15 with sync, 1 ActionColumn and
			/// 1 group marker.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> results = new List<AppendResult>(new AppendResult[]{new FileIdColumn<ItemType>(false, 
                  false, false, false), new FolderItem<ItemType>(true, false, false, false), new FileItem<ItemType>(true, 
                  false, false, false), new ArchiveItem<ItemType>(true, true, false, false)});
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new DateColumn<ItemType>(false, false, false, true), new 
                      GroupedColumn<ItemType>(false, false, false, true), new PathColumn<ItemType>(true, false, false, true), new 
                      AttributesColumn<ItemType>(true, true, true, false), new CommentColumn<ItemType>(true, false, false, false), new 
                      ExportColumn<ItemType>(true, true, false, true), new ChecksumColumn<ItemType>(false, false, true, false), new 
                      CachedItem<ItemType>(false, false, true, false), new DebugToolbarLayout<ItemType>(false, false, false, false), new 
                      ArchiveToolbarLayout<ItemType>(true, true, true, false), new FlagColumn<ItemType>(true, true, true, false), new 
                      FlatLayout<ItemType>(true, true, false, false), new MaskedColumn<ItemType>(true, true, false, false), new 
                      ColumnSet<ItemType>(true, true, false, false), new AlternateColumnSet<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new ActionColumn<ItemType>(false, false, false)});
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult result in results) {
						result.DisableDefaultSort = false;
					}
					// The marker search walks ColumnSource.Columns in order and stops at the first
					// match, so a later GroupMarker never replaces an earlier one.
					if (ColumnSource != null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							if (column is GroupMarker) {
								results.Add(column);
								break;
							}
						}
					}
				}
				Items = results.ToArray();
			}
		}

		/// <summary>
		/// Layout over FileListView10.TemporaryFlagColumn with the same column build as
		/// DefaultLayout.
		/// </summary>
		public class DockLayout<ItemType> :
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.TemporaryFlagColumn<ItemType>
		{
			public DockLayout()
			{
			}

			public DockLayout(bool allowAdd, bool allowRemove, bool allowModify)
				: base(allowAdd, allowRemove, allowModify)
			{
			}

			public DockLayout(bool allowAdd, bool allowRemove, bool outOfTransaction,
				bool allowModify)
				: base(allowAdd, allowRemove, outOfTransaction, allowModify)
			{
			}

			public override AppendResult CreateInstance()
			{
				return new DockLayout<ItemType>();
			}

			/// <summary>
			/// Same build as DefaultLayout; the only inputs are sync state, DisableDefaultSort and
			/// ColumnSource.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> results = new List<AppendResult>(new AppendResult[]{new FileIdColumn<ItemType>(false, 
                  false, false, false), new FolderItem<ItemType>(true, false, false, false), new FileItem<ItemType>(true, 
                  false, false, false), new ArchiveItem<ItemType>(true, true, false, false)});
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new DateColumn<ItemType>(false, false, false, true), new 
                      GroupedColumn<ItemType>(false, false, false, true), new PathColumn<ItemType>(true, false, false, true), new 
                      AttributesColumn<ItemType>(true, true, true, false), new CommentColumn<ItemType>(true, false, false, false), new 
                      ExportColumn<ItemType>(true, true, false, true), new ChecksumColumn<ItemType>(false, false, true, false), new 
                      CachedItem<ItemType>(false, false, true, false), new DebugToolbarLayout<ItemType>(false, false, false, false), new 
                      ArchiveToolbarLayout<ItemType>(true, true, true, false), new FlagColumn<ItemType>(true, true, true, false), new 
                      FlatLayout<ItemType>(true, true, false, false), new MaskedColumn<ItemType>(true, true, false, false), new 
                      ColumnSet<ItemType>(true, true, false, false), new AlternateColumnSet<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new ActionColumn<ItemType>(false, false, false)});
				}
				// When the flag is true, neither the reset nor the marker append runs.
				if (!DisableDefaultSort) {
					foreach (AppendResult result in results) {
						result.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							if (column is GroupMarker) {
								results.Add(column);
								break;
							}
						}
					}
				}
				Items = results.ToArray();
			}
		}

		/// <summary>
		/// Layout over FileListView10.DateSortRule. Unlike the other layouts, its list contains no
		/// FlatLayout entry.
		/// </summary>
		public class FlatLayout<ItemType> :
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.DateSortRule<ItemType>
		{
			public FlatLayout()
			{
			}

			/// <summary>
			/// Forwards allowAdd, allowRemove and allowModify to the DateSortRule base unchanged.
			/// </summary>
			public FlatLayout(bool allowAdd, bool allowRemove, bool allowModify)
				: base(allowAdd, allowRemove, allowModify)
			{
			}

			/// <summary>
			/// Adds outOfTransaction as the third argument, which is the order the four-flag
			/// FlatLayout entries in the other layouts' lists follow.
			/// </summary>
			public FlatLayout(bool allowAdd, bool allowRemove, bool outOfTransaction,
				bool allowModify)
				: base(allowAdd, allowRemove, outOfTransaction, allowModify)
			{
			}

			/// <summary>
			/// New FlatLayout from the parameterless constructor; permission flags of this instance
			/// are not passed on.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FlatLayout<ItemType>();
			}

			protected override void BuildColumns()
			{
				List<AppendResult> results = new List<AppendResult>(new AppendResult[]{new FileIdColumn<ItemType>(false, 
                  false, false, false), new FolderItem<ItemType>(true, false, false, false), new FileItem<ItemType>(true, 
                  false, false, false), new ArchiveItem<ItemType>(true, true, false, false)});
				// This block has fourteen entries because FlatLayout is left out. The initialized
				// list is therefore 4 + 14 + 1 = 19 entries, or 20 with a group marker. ColumnSet
				// sits at index 16 instead of 17.
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new DateColumn<ItemType>(false, false, false, true), new 
                      GroupedColumn<ItemType>(false, false, false, true), new PathColumn<ItemType>(true, false, false, true), new 
                      AttributesColumn<ItemType>(true, true, true, false), new CommentColumn<ItemType>(true, false, false, false), new 
                      ExportColumn<ItemType>(true, true, false, true), new ChecksumColumn<ItemType>(false, false, true, false), new 
                      CachedItem<ItemType>(false, false, true, false), new DebugToolbarLayout<ItemType>(false, false, false, false), new 
                      ArchiveToolbarLayout<ItemType>(true, true, true, false), new FlagColumn<ItemType>(true, true, true, false), new 
                      MaskedColumn<ItemType>(true, true, false, false), new ColumnSet<ItemType>(true, true, false, 
                      false), new AlternateColumnSet<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new ActionColumn<ItemType>(false, false, false)});
				}
				// Same sort propagation and marker step as the other layouts, applied to the
				// shorter list.
				if (!DisableDefaultSort) {
					foreach (AppendResult result in results) {
						result.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							if (column is GroupMarker) {
								results.Add(column);
								break;
							}
						}
					}
				}
				Items = results.ToArray();
			}
		}

		/// <summary>
		/// Layout over FileListView10.CompressedFilter. Its copy method is named CreateNew, and its
		/// list leaves out a MaskedColumn entry.
		/// </summary>
		public class MaskedColumn<ItemType> :
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CompressedFilter<ItemType>
		{
			public MaskedColumn()
			{
			}

			public MaskedColumn(bool allowAdd, bool allowRemove, bool allowModify)
				: base(allowAdd, allowRemove, allowModify)
			{
			}

			/// <summary>
			/// The four-flag order here (allowAdd, allowRemove, outOfTransaction, allowModify)
			/// matches MaskedColumn(true, true, false, false) in the other lists: add and remove
			/// allowed, modify not.
			/// </summary>
			public MaskedColumn(bool allowAdd, bool allowRemove, bool outOfTransaction,
				bool allowModify)
				: base(allowAdd, allowRemove, outOfTransaction, allowModify)
			{
			}

			/// <summary>
			/// Returns a fresh MaskedColumn from the parameterless constructor.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new MaskedColumn<ItemType>();
			}

			protected override void BuildColumns()
			{
				List<AppendResult> results = new List<AppendResult>(new AppendResult[]{new FileIdColumn<ItemType>(false, 
                  false, false, false), new FolderItem<ItemType>(true, false, false, false), new FileItem<ItemType>(true, 
                  false, false, false), new ArchiveItem<ItemType>(true, true, false, false)});
				if (FileSystemSyncView.IsInitialized) {
					// Fourteen entries: MaskedColumn is absent but FlatLayout is present at index
					// 15. ColumnSet therefore moves to index 16 and ActionColumn to 18.
					results.AddRange(new AppendResult[]{new DateColumn<ItemType>(false, false, false, true), new 
                      GroupedColumn<ItemType>(false, false, false, true), new PathColumn<ItemType>(true, false, false, true), new 
                      AttributesColumn<ItemType>(true, true, true, false), new CommentColumn<ItemType>(true, false, false, false), new 
                      ExportColumn<ItemType>(true, true, false, true), new ChecksumColumn<ItemType>(false, false, true, false), new 
                      CachedItem<ItemType>(false, false, true, false), new DebugToolbarLayout<ItemType>(false, false, false, false), new 
                      ArchiveToolbarLayout<ItemType>(true, true, true, false), new FlagColumn<ItemType>(true, true, true, false), new 
                      FlatLayout<ItemType>(true, true, false, false), new ColumnSet<ItemType>(true, true, false, 
                      false), new AlternateColumnSet<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized) {
					results.AddRange(new AppendResult[]{new ActionColumn<ItemType>(false, false, false)});
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult result in results) {
						result.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							if (column is GroupMarker) {
								results.Add(column);
								break;
							}
						}
					}
				}
				// Items holds 18 or 19 entries when sync is initialized, depending on the marker
				// step, or 4 or 5 when it is not.
				Items = results.ToArray();
			}
		}

		public partial class ColumnSet<ItemType> :
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ChecksumSort<ItemType>
		{
			/// <summary>
			/// Parameterless constructor that adds nothing beyond the implicit ChecksumSort base
			/// constructor call.
			/// </summary>
			public ColumnSet()
			{
			}
		}
	}
}
