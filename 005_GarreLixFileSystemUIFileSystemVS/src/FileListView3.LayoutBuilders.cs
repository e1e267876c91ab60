/*
 * Nested builders of FileListView3 each fill their Items array with a fixed, ordered set of column
 * and menu objects for the ItemType being listed. Every builder starts with the same nine base
 * entries. It appends a block of toolbar, menu and layout entries, plus a trailing SettableColumn,
 * only while FileSystemSyncView.IsInitialized is true. Then, unless its own DisableDefaultSort is
 * set, it clears that flag on every collected entry and appends the first GroupMarker found in
 * ColumnSource.Columns. Builders that appear in that block leave their own type out of the list
 * they build, while HelpMenuItem, FullLayoutBuilder and WideLayoutBuilder keep all fifteen block
 * entries. The list is filled in an overridden hook named InitializeSteps, InitializeChain or
 * BuildFilters, depending on the base class, and each hook ends by copying the list into Items.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Animation;
using System.Data.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView3 : DependencyObject, IPagedDocument
	{
		#region Help menu item.
		public partial class HelpMenuItem<ItemType> : FileListView10.SortChain<ItemType>
		{
			/// <summary>
			/// Rebuilds Items on each call in three stages: nine base entries, then sixteen more
			/// when FileSystemSyncView.IsInitialized is true, then at most one GroupMarker taken
			/// from ColumnSource. With the view initialized and a GroupMarker present, the result
			/// holds 9 + 15 + 1 + 1 = 26 entries. With the view not initialized and ColumnSource
			/// null, it holds just the nine base entries.
			/// </summary>
			protected override void InitializeSteps ( )
			{
				// These nine entries are added whatever the view state, so they always sit at the
				// front of Items, with FileIdColumn at index 0 and RecycleMenuItem at index 8.
				List<AppendResult> columns = new List<AppendResult>
				{
					new FileIdColumn<ItemType> ( false, false, false, false )
					,new FileSetColumn<ItemType> ( true, false, false, true )
					,new FolderSetColumn<ItemType> ( true, false, false, true )
					,new ArchiveSetColumn<ItemType> ( true, false, false, false )
					,new ShareSetColumn<ItemType> ( true, false, false, false )
					,new FolderMenuItem<ItemType> ( true, false, false, true )
					,new DriveMenuItem<ItemType> ( true, false, false, true )
					,new NetworkMenuItem<ItemType> ( true, false, false, true )
					,new RecycleMenuItem<ItemType> ( true, false, false, true )
				};

				if ( FileSystemSyncView.IsInitialized )
				{
					// All fifteen toolbar, menu and layout entries are kept here, because
					// HelpMenuItem is not one of them. The layout builders below declare their
					// four booleans as visible, sortable, filterable, editable. So
					// CustomLayoutBuilder(true, true, true, false) is visible, sortable and
					// filterable but not editable.
					columns.AddRange ( new AppendResult[]
					{
						new ToolbarItem<ItemType> ( false, false, false, true )
						,new SearchMenuItem<ItemType> ( false, false, false, true )
						,new ViewMenuItem<ItemType> ( true, false, false, true )
						,new SortMenuItem<ItemType> ( true, true, true, false )
						,new ExtendedLayoutBuilder<ItemType> ( true, false, false, false )
						,new CompactLayoutBuilder<ItemType> ( true, true, false, true )
						,new MixedLayoutBuilder<ItemType> ( false, false, true, false )
						,new SplitLayoutBuilder<ItemType> ( false, false, true, false )
						,new MinimalLayoutBuilder<ItemType> ( false, false, false, false )
						,new CustomLayoutBuilder<ItemType> ( true, true, true, false )
						,new ReducedShellPanel<ItemType> ( true, true, true, false )
						,new WideColumnLayout<ItemType> ( true, true, false, false )
						,new ReducedColumnLayout<ItemType> ( true, true, false, false )
						,new AltColumnLayout<ItemType> ( true, true, false, false )
						,new MinimalColumnLayout<ItemType> ( true, true, false, true )
					} );
				}

				// This block is separate from the one above, so SettableColumn lands after the
				// whole layout block whenever it is added. It is the only entry in the list built
				// with three booleans.
				if ( FileSystemSyncView.IsInitialized )
				{
					columns.AddRange ( new AppendResult[]
					{
						new SettableColumn<ItemType> ( false, false, false )
					} );
				}

				// Both the flag reset and the GroupMarker lookup depend on this builder's own
				// DisableDefaultSort. When that flag is true, the entries keep the flag they were
				// constructed with, and no GroupMarker is added.
				if ( !DisableDefaultSort )
				{
					// This loop runs before the GroupMarker is appended, so it resets only the
					// entries created above. The column taken from ColumnSource keeps its own
					// DisableDefaultSort value.
					foreach ( AppendResult item in columns )
					{
						item.DisableDefaultSort = false;
					}

					// A null ColumnSource skips the lookup. Items then ends with SettableColumn or
					// with RecycleMenuItem, depending on the view state.
					if ( ColumnSource != null )
					{
						foreach ( AppendResult sourceColumn in ColumnSource.Columns )
						{
							// The break means only the first GroupMarker is taken. If
							// ColumnSource.Columns is empty or holds none, nothing is appended.
							if ( sourceColumn is GroupMarker )
							{
								columns.Add ( sourceColumn );
								break;
							}
						}
					}
				}

				// ToArray copies the local list, so Items is replaced with a new array each time
				// this hook runs rather than being extended.
				Items = columns.ToArray ( );
			}
		}
		#endregion

		#region Extended layout builder.
		/// <summary>
		/// This layout builder derives from FileListView10.ArchiveFilter2. Its column set matches
		/// HelpMenuItem's, except that its own type is left out of the layout block.
		/// </summary>
		public class ExtendedLayoutBuilder<ItemType> : FileListView10.ArchiveFilter2<ItemType>
		{
			/// <summary>
			/// Clone relies on this constructor, which passes no flags to the base.
			/// </summary>
			public ExtendedLayoutBuilder ( )
			{
			}

			/// <summary>
			/// The three-flag form forwards visible, sortable and editable to the base in that
			/// order and takes no filterable flag.
			/// </summary>
			public ExtendedLayoutBuilder ( bool visible, bool sortable, bool editable ) : base ( visible, sortable, editable )
			{
			}

			/// <summary>
			/// Every layout-builder entry in the column lists uses this form. For example,
			/// ExtendedLayoutBuilder(true, false, false, false) is visible only: not sortable,
			/// filterable or editable.
			/// </summary>
			public ExtendedLayoutBuilder ( bool visible, bool sortable, bool filterable, bool editable ) : base ( visible, sortable, filterable, editable )
			{
			}

			/// <summary>
			/// Returns a new instance from the parameterless constructor, so none of this
			/// instance's constructor arguments, Items or DisableDefaultSort value are handed to
			/// the clone.
			/// </summary>
			public override AppendResult Clone ( )
			{
				return new ExtendedLayoutBuilder<ItemType> ( );
			}

			/// <summary>
			/// Follows the same three stages as HelpMenuItem but adds 14 block entries instead of
			/// 15. With the view initialized, that gives 24 entries, or 25 when a GroupMarker is
			/// found.
			/// </summary>
			protected override void InitializeSteps ( )
			{
				List<AppendResult> columns = new List<AppendResult>
				{
					new FileIdColumn<ItemType> ( false, false, false, false )
					,new FileSetColumn<ItemType> ( true, false, false, true )
					,new FolderSetColumn<ItemType> ( true, false, false, true )
					,new ArchiveSetColumn<ItemType> ( true, false, false, false )
					,new ShareSetColumn<ItemType> ( true, false, false, false )
					,new FolderMenuItem<ItemType> ( true, false, false, true )
					,new DriveMenuItem<ItemType> ( true, false, false, true )
					,new NetworkMenuItem<ItemType> ( true, false, false, true )
					,new RecycleMenuItem<ItemType> ( true, false, false, true )
				};

				if ( FileSystemSyncView.IsInitialized )
				{
					// ExtendedLayoutBuilder is absent from this block, so the list holds no
					// instance of its own type. CompactLayoutBuilder moves up to follow
					// SortMenuItem directly.
					columns.AddRange ( new AppendResult[]
					{
						new ToolbarItem<ItemType> ( false, false, false, true )
						,new SearchMenuItem<ItemType> ( false, false, false, true )
						,new ViewMenuItem<ItemType> ( true, false, false, true )
						,new SortMenuItem<ItemType> ( true, true, true, false )
						,new CompactLayoutBuilder<ItemType> ( true, true, false, true )
						,new MixedLayoutBuilder<ItemType> ( false, false, true, false )
						,new SplitLayoutBuilder<ItemType> ( false, false, true, false )
						,new MinimalLayoutBuilder<ItemType> ( false, false, false, false )
						,new CustomLayoutBuilder<ItemType> ( true, true, true, false )
						,new ReducedShellPanel<ItemType> ( true, true, true, false )
						,new WideColumnLayout<ItemType> ( true, true, false, false )
						,new ReducedColumnLayout<ItemType> ( true, true, false, false )
						,new AltColumnLayout<ItemType> ( true, true, false, false )
						,new MinimalColumnLayout<ItemType> ( true, true, false, true )
					} );
				}

				if ( FileSystemSyncView.IsInitialized )
				{
					columns.AddRange ( new AppendResult[]
					{
						new SettableColumn<ItemType> ( false, false, false )
					} );
				}

				// Entries are reset only when this builder's flag is false, which makes their flag
				// agree with it. A builder with DisableDefaultSort set leaves them untouched.
				if ( !DisableDefaultSort )
				{
					foreach ( AppendResult item in columns )
					{
						item.DisableDefaultSort = false;
					}

					if ( ColumnSource != null )
					{
						foreach ( AppendResult sourceColumn in ColumnSource.Columns )
						{
							if ( sourceColumn is GroupMarker )
							{
								columns.Add ( sourceColumn );
								break;
							}
						}
					}
				}

				Items = columns.ToArray ( );
			}
		}
		#endregion

		#region Compact layout builder.
		/// <summary>
		/// Built on FileListView10.CreateTimeSort. Its InitializeSteps uses the shared pattern
		/// without a CompactLayoutBuilder entry.
		/// </summary>
		public class CompactLayoutBuilder<ItemType> : FileListView10.CreateTimeSort<ItemType>
		{
			public CompactLayoutBuilder ( )
			{
			}

			public CompactLayoutBuilder ( bool visible, bool sortable, bool editable ) : base ( visible, sortable, editable )
			{
			}

			/// <summary>
			/// The lists construct this type as CompactLayoutBuilder(true, true, false, true):
			/// visible, sortable, not filterable, editable.
			/// </summary>
			public CompactLayoutBuilder ( bool visible, bool sortable, bool filterable, bool editable ) : base ( visible, sortable, filterable, editable )
			{
			}

			/// <summary>
			/// The clone comes only from the parameterless constructor and carries over none of the
			/// current instance's state.
			/// </summary>
			public override AppendResult Clone ( )
			{
				return new CompactLayoutBuilder<ItemType> ( );
			}

			protected override void InitializeSteps ( )
			{
				List<AppendResult> columns = new List<AppendResult>
				{
					new FileIdColumn<ItemType> ( false, false, false, false )
					,new FileSetColumn<ItemType> ( true, false, false, true )
					,new FolderSetColumn<ItemType> ( true, false, false, true )
					,new ArchiveSetColumn<ItemType> ( true, false, false, false )
					,new ShareSetColumn<ItemType> ( true, false, false, false )
					,new FolderMenuItem<ItemType> ( true, false, false, true )
					,new DriveMenuItem<ItemType> ( true, false, false, true )
					,new NetworkMenuItem<ItemType> ( true, false, false, true )
					,new RecycleMenuItem<ItemType> ( true, false, false, true )
				};

				if ( FileSystemSyncView.IsInitialized )
				{
					// This block has fourteen entries: ExtendedLayoutBuilder stays and
					// CompactLayoutBuilder is dropped, so MixedLayoutBuilder follows
					// ExtendedLayoutBuilder directly.
					columns.AddRange ( new AppendResult[]
					{
						new ToolbarItem<ItemType> ( false, false, false, true )
						,new SearchMenuItem<ItemType> ( false, false, false, true )
						,new ViewMenuItem<ItemType> ( true, false, false, true )
						,new SortMenuItem<ItemType> ( true, true, true, false )
						,new ExtendedLayoutBuilder<ItemType> ( true, false, false, false )
						,new MixedLayoutBuilder<ItemType> ( false, false, true, false )
						,new SplitLayoutBuilder<ItemType> ( false, false, true, false )
						,new MinimalLayoutBuilder<ItemType> ( false, false, false, false )
						,new CustomLayoutBuilder<ItemType> ( true, true, true, false )
						,new ReducedShellPanel<ItemType> ( true, true, true, false )
						,new WideColumnLayout<ItemType> ( true, true, false, false )
						,new ReducedColumnLayout<ItemType> ( true, true, false, false )
						,new AltColumnLayout<ItemType> ( true, true, false, false )
						,new MinimalColumnLayout<ItemType> ( true, true, false, true )
					} );
				}

				if ( FileSystemSyncView.IsInitialized )
				{
					columns.AddRange ( new AppendResult[]
					{
						new SettableColumn<ItemType> ( false, false, false )
					} );
				}

				if ( !DisableDefaultSort )
				{
					foreach ( AppendResult item in columns )
					{
						item.DisableDefaultSort = false;
					}

					// The search walks ColumnSource.Columns in order and stops at the first match,
					// so any later GroupMarker is ignored.
					if ( ColumnSource != null )
					{
						foreach ( AppendResult sourceColumn in ColumnSource.Columns )
						{
							if ( sourceColumn is GroupMarker )
							{
								columns.Add ( sourceColumn );
								break;
							}
						}
					}
				}

				Items = columns.ToArray ( );
			}
		}
		#endregion

		#region Full layout builder.
		/// <summary>
		/// Built on FileListView10.IsDirectorySort, this builder overrides InitializeChain rather
		/// than InitializeSteps. FullLayoutBuilder is not among the layout entries, so like
		/// HelpMenuItem it keeps all fifteen of them.
		/// </summary>
		public class FullLayoutBuilder<ItemType> : FileListView10.IsDirectorySort<ItemType>
		{
			public FullLayoutBuilder ( )
			{
			}

			public FullLayoutBuilder ( bool visible, bool sortable, bool editable ) : base ( visible, sortable, editable )
			{
			}

			/// <summary>
			/// Forwards all four flags to the IsDirectorySort base unchanged. No list here creates
			/// a FullLayoutBuilder, so the values come only from outside callers.
			/// </summary>
			public FullLayoutBuilder ( bool visible, bool sortable, bool filterable, bool editable ) : base ( visible, sortable, filterable, editable )
			{
			}

			public override AppendResult Clone ( )
			{
				return new FullLayoutBuilder<ItemType> ( );
			}

			/// <summary>
			/// With the view initialized and a GroupMarker found, Items ends with 26 entries: 9
			/// base, 15 block, SettableColumn, then the marker.
			/// </summary>
			protected override void InitializeChain ( )
			{
				List<AppendResult> columns = new List<AppendResult>
				{
					new FileIdColumn<ItemType> ( false, false, false, false )
					,new FileSetColumn<ItemType> ( true, false, false, true )
					,new FolderSetColumn<ItemType> ( true, false, false, true )
					,new ArchiveSetColumn<ItemType> ( true, false, false, false )
					,new ShareSetColumn<ItemType> ( true, false, false, false )
					,new FolderMenuItem<ItemType> ( true, false, false, true )
					,new DriveMenuItem<ItemType> ( true, false, false, true )
					,new NetworkMenuItem<ItemType> ( true, false, false, true )
					,new RecycleMenuItem<ItemType> ( true, false, false, true )
				};

				if ( FileSystemSyncView.IsInitialized )
				{
					columns.AddRange ( new AppendResult[]
					{
						new ToolbarItem<ItemType> ( false, false, false, true )
						,new SearchMenuItem<ItemType> ( false, false, false, true )
						,new ViewMenuItem<ItemType> ( true, false, false, true )
						,new SortMenuItem<ItemType> ( true, true, true, false )
						,new ExtendedLayoutBuilder<ItemType> ( true, false, false, false )
						,new CompactLayoutBuilder<ItemType> ( true, true, false, true )
						,new MixedLayoutBuilder<ItemType> ( false, false, true, false )
						,new SplitLayoutBuilder<ItemType> ( false, false, true, false )
						,new MinimalLayoutBuilder<ItemType> ( false, false, false, false )
						,new CustomLayoutBuilder<ItemType> ( true, true, true, false )
						,new ReducedShellPanel<ItemType> ( true, true, true, false )
						,new WideColumnLayout<ItemType> ( true, true, false, false )
						,new ReducedColumnLayout<ItemType> ( true, true, false, false )
						,new AltColumnLayout<ItemType> ( true, true, false, false )
						,new MinimalColumnLayout<ItemType> ( true, true, false, true )
					} );
				}

				if ( FileSystemSyncView.IsInitialized )
				{
					columns.AddRange ( new AppendResult[]
					{
						new SettableColumn<ItemType> ( false, false, false )
					} );
				}

				if ( !DisableDefaultSort )
				{
					foreach ( AppendResult item in columns )
					{
						item.DisableDefaultSort = false;
					}

					// When ColumnSource is null, no marker is appended and the count stays at 9 or
					// 25.
					if ( ColumnSource != null )
					{
						foreach ( AppendResult sourceColumn in ColumnSource.Columns )
						{
							if ( sourceColumn is GroupMarker )
							{
								columns.Add ( sourceColumn );
								break;
							}
						}
					}
				}

				Items = columns.ToArray ( );
			}
		}
		#endregion

		#region Mixed layout builder.
		/// <summary>
		/// Derives from FileListView10.FileExistsFilter and fills its list in InitializeChain. The
		/// layout block leaves out MixedLayoutBuilder.
		/// </summary>
		public class MixedLayoutBuilder<ItemType> : FileListView10.FileExistsFilter<ItemType>
		{
			public MixedLayoutBuilder ( )
			{
			}

			public MixedLayoutBuilder ( bool visible, bool sortable, bool editable ) : base ( visible, sortable, editable )
			{
			}

			/// <summary>
			/// The lists create this type as MixedLayoutBuilder(false, false, true, false): hidden,
			/// not sortable, filterable, not editable.
			/// </summary>
			public MixedLayoutBuilder ( bool visible, bool sortable, bool filterable, bool editable ) : base ( visible, sortable, filterable, editable )
			{
			}

			public override AppendResult Clone ( )
			{
				return new MixedLayoutBuilder<ItemType> ( );
			}

			protected override void InitializeChain ( )
			{
				List<AppendResult> columns = new List<AppendResult>
				{
					new FileIdColumn<ItemType> ( false, false, false, false )
					,new FileSetColumn<ItemType> ( true, false, false, true )
					,new FolderSetColumn<ItemType> ( true, false, false, true )
					,new ArchiveSetColumn<ItemType> ( true, false, false, false )
					,new ShareSetColumn<ItemType> ( true, false, false, false )
					,new FolderMenuItem<ItemType> ( true, false, false, true )
					,new DriveMenuItem<ItemType> ( true, false, false, true )
					,new NetworkMenuItem<ItemType> ( true, false, false, true )
					,new RecycleMenuItem<ItemType> ( true, false, false, true )
				};

				if ( FileSystemSyncView.IsInitialized )
				{
					// With the MixedLayoutBuilder entry absent, SplitLayoutBuilder moves up to
					// follow CompactLayoutBuilder.
					columns.AddRange ( new AppendResult[]
					{
						new ToolbarItem<ItemType> ( false, false, false, true )
						,new SearchMenuItem<ItemType> ( false, false, false, true )
						,new ViewMenuItem<ItemType> ( true, false, false, true )
						,new SortMenuItem<ItemType> ( true, true, true, false )
						,new ExtendedLayoutBuilder<ItemType> ( true, false, false, false )
						,new CompactLayoutBuilder<ItemType> ( true, true, false, true )
						,new SplitLayoutBuilder<ItemType> ( false, false, true, false )
						,new MinimalLayoutBuilder<ItemType> ( false, false, false, false )
						,new CustomLayoutBuilder<ItemType> ( true, true, true, false )
						,new ReducedShellPanel<ItemType> ( true, true, true, false )
						,new WideColumnLayout<ItemType> ( true, true, false, false )
						,new ReducedColumnLayout<ItemType> ( true, true, false, false )
						,new AltColumnLayout<ItemType> ( true, true, false, false )
						,new MinimalColumnLayout<ItemType> ( true, true, false, true )
					} );
				}

				if ( FileSystemSyncView.IsInitialized )
				{
					columns.AddRange ( new AppendResult[]
					{
						new SettableColumn<ItemType> ( false, false, false )
					} );
				}

				if ( !DisableDefaultSort )
				{
					foreach ( AppendResult item in columns )
					{
						item.DisableDefaultSort = false;
					}

					if ( ColumnSource != null )
					{
						foreach ( AppendResult sourceColumn in ColumnSource.Columns )
						{
							if ( sourceColumn is GroupMarker )
							{
								columns.Add ( sourceColumn );
								break;
							}
						}
					}
				}

				// Items changes only at this point. If any entry's constructor throws earlier,
				// Items keeps whatever it held before.
				Items = columns.ToArray ( );
			}
		}
		#endregion

		#region Split layout builder.
		/// <summary>
		/// Derives from FileListView10.CreatedSort. InitializeChain builds the shared list without
		/// a SplitLayoutBuilder entry.
		/// </summary>
		public class SplitLayoutBuilder<ItemType> : FileListView10.CreatedSort<ItemType>
		{
			public SplitLayoutBuilder ( )
			{
			}

			public SplitLayoutBuilder ( bool visible, bool sortable, bool editable ) : base ( visible, sortable, editable )
			{
			}

			/// <summary>
			/// Other lists construct it as SplitLayoutBuilder(false, false, true, false), the same
			/// four flags as MixedLayoutBuilder.
			/// </summary>
			public SplitLayoutBuilder ( bool visible, bool sortable, bool filterable, bool editable ) : base ( visible, sortable, filterable, editable )
			{
			}

			public override AppendResult Clone ( )
			{
				return new SplitLayoutBuilder<ItemType> ( );
			}

			protected override void InitializeChain ( )
			{
				List<AppendResult> columns = new List<AppendResult>
				{
					new FileIdColumn<ItemType> ( false, false, false, false )
					,new FileSetColumn<ItemType> ( true, false, false, true )
					,new FolderSetColumn<ItemType> ( true, false, false, true )
					,new ArchiveSetColumn<ItemType> ( true, false, false, false )
					,new ShareSetColumn<ItemType> ( true, false, false, false )
					,new FolderMenuItem<ItemType> ( true, false, false, true )
					,new DriveMenuItem<ItemType> ( true, false, false, true )
					,new NetworkMenuItem<ItemType> ( true, false, false, true )
					,new RecycleMenuItem<ItemType> ( true, false, false, true )
				};

				if ( FileSystemSyncView.IsInitialized )
				{
					// This block has fourteen entries, with MinimalLayoutBuilder directly after
					// MixedLayoutBuilder because SplitLayoutBuilder is left out.
					columns.AddRange ( new AppendResult[]
					{
						new ToolbarItem<ItemType> ( false, false, false, true )
						,new SearchMenuItem<ItemType> ( false, false, false, true )
						,new ViewMenuItem<ItemType> ( true, false, false, true )
						,new SortMenuItem<ItemType> ( true, true, true, false )
						,new ExtendedLayoutBuilder<ItemType> ( true, false, false, false )
						,new CompactLayoutBuilder<ItemType> ( true, true, false, true )
						,new MixedLayoutBuilder<ItemType> ( false, false, true, false )
						,new MinimalLayoutBuilder<ItemType> ( false, false, false, false )
						,new CustomLayoutBuilder<ItemType> ( true, true, true, false )
						,new ReducedShellPanel<ItemType> ( true, true, true, false )
						,new WideColumnLayout<ItemType> ( true, true, false, false )
						,new ReducedColumnLayout<ItemType> ( true, true, false, false )
						,new AltColumnLayout<ItemType> ( true, true, false, false )
						,new MinimalColumnLayout<ItemType> ( true, true, false, true )
					} );
				}

				if ( FileSystemSyncView.IsInitialized )
				{
					columns.AddRange ( new AppendResult[]
					{
						new SettableColumn<ItemType> ( false, false, false )
					} );
				}

				if ( !DisableDefaultSort )
				{
					foreach ( AppendResult item in columns )
					{
						item.DisableDefaultSort = false;
					}

					// Only reached while this builder's DisableDefaultSort is false. A non-null
					// ColumnSource with no GroupMarker leaves the list at 9 or 24 entries.
					if ( ColumnSource != null )
					{
						foreach ( AppendResult sourceColumn in ColumnSource.Columns )
						{
							if ( sourceColumn is GroupMarker )
							{
								columns.Add ( sourceColumn );
								break;
							}
						}
					}
				}

				Items = columns.ToArray ( );
			}
		}
		#endregion

		#region Minimal layout builder.
		/// <summary>
		/// Derives from FileListView10.AccessedSort and overrides BuildFilters, yet its body builds
		/// the same column list as the other builders, minus its own type.
		/// </summary>
		public class MinimalLayoutBuilder<ItemType> : FileListView10.AccessedSort<ItemType>
		{
			public MinimalLayoutBuilder ( )
			{
			}

			public MinimalLayoutBuilder ( bool visible, bool sortable, bool editable ) : base ( visible, sortable, editable )
			{
			}

			/// <summary>
			/// Created in the lists as MinimalLayoutBuilder(false, false, false, false), so every
			/// flag it passes to the base is false.
			/// </summary>
			public MinimalLayoutBuilder ( bool visible, bool sortable, bool filterable, bool editable ) : base ( visible, sortable, filterable, editable )
			{
			}

			public override AppendResult Clone ( )
			{
				return new MinimalLayoutBuilder<ItemType> ( );
			}

			protected override void BuildFilters ( )
			{
				List<AppendResult> columns = new List<AppendResult>
				{
					new FileIdColumn<ItemType> ( false, false, false, false )
					,new FileSetColumn<ItemType> ( true, false, false, true )
					,new FolderSetColumn<ItemType> ( true, false, false, true )
					,new ArchiveSetColumn<ItemType> ( true, false, false, false )
					,new ShareSetColumn<ItemType> ( true, false, false, false )
					,new FolderMenuItem<ItemType> ( true, false, false, true )
					,new DriveMenuItem<ItemType> ( true, false, false, true )
					,new NetworkMenuItem<ItemType> ( true, false, false, true )
					,new RecycleMenuItem<ItemType> ( true, false, false, true )
				};

				if ( FileSystemSyncView.IsInitialized )
				{
					// With the MinimalLayoutBuilder entry left out, CustomLayoutBuilder follows
					// SplitLayoutBuilder.
					columns.AddRange ( new AppendResult[]
					{
						new ToolbarItem<ItemType> ( false, false, false, true )
						,new SearchMenuItem<ItemType> ( false, false, false, true )
						,new ViewMenuItem<ItemType> ( true, false, false, true )
						,new SortMenuItem<ItemType> ( true, true, true, false )
						,new ExtendedLayoutBuilder<ItemType> ( true, false, false, false )
						,new CompactLayoutBuilder<ItemType> ( true, true, false, true )
						,new MixedLayoutBuilder<ItemType> ( false, false, true, false )
						,new SplitLayoutBuilder<ItemType> ( false, false, true, false )
						,new CustomLayoutBuilder<ItemType> ( true, true, true, false )
						,new ReducedShellPanel<ItemType> ( true, true, true, false )
						,new WideColumnLayout<ItemType> ( true, true, false, false )
						,new ReducedColumnLayout<ItemType> ( true, true, false, false )
						,new AltColumnLayout<ItemType> ( true, true, false, false )
						,new MinimalColumnLayout<ItemType> ( true, true, false, true )
					} );
				}

				if ( FileSystemSyncView.IsInitialized )
				{
					columns.AddRange ( new AppendResult[]
					{
						new SettableColumn<ItemType> ( false, false, false )
					} );
				}

				if ( !DisableDefaultSort )
				{
					foreach ( AppendResult item in columns )
					{
						item.DisableDefaultSort = false;
					}

					if ( ColumnSource != null )
					{
						foreach ( AppendResult sourceColumn in ColumnSource.Columns )
						{
							if ( sourceColumn is GroupMarker )
							{
								columns.Add ( sourceColumn );
								break;
							}
						}
					}
				}

				// The array holds 9 entries when the view is not initialized, or 24 when it is,
				// plus one if a GroupMarker was taken.
				Items = columns.ToArray ( );
			}
		}
		#endregion

		#region Wide layout builder.
		/// <summary>
		/// Derives from FileListView10.ArchiveFilter and overrides BuildFilters. No list here
		/// creates a WideLayoutBuilder, so its own list keeps all fifteen block entries.
		/// </summary>
		public class WideLayoutBuilder<ItemType> : FileListView10.ArchiveFilter<ItemType>
		{
			public WideLayoutBuilder ( )
			{
			}

			public WideLayoutBuilder ( bool visible, bool sortable, bool editable ) : base ( visible, sortable, editable )
			{
			}

			public WideLayoutBuilder ( bool visible, bool sortable, bool filterable, bool editable ) : base ( visible, sortable, filterable, editable )
			{
			}

			public override AppendResult Clone ( )
			{
				return new WideLayoutBuilder<ItemType> ( );
			}

			/// <summary>
			/// Yields 25 entries with the view initialized and no GroupMarker, and 9 with the view
			/// not initialized and no GroupMarker.
			/// </summary>
			protected override void BuildFilters ( )
			{
				List<AppendResult> columns = new List<AppendResult>
				{
					new FileIdColumn<ItemType> ( false, false, false, false )
					,new FileSetColumn<ItemType> ( true, false, false, true )
					,new FolderSetColumn<ItemType> ( true, false, false, true )
					,new ArchiveSetColumn<ItemType> ( true, false, false, false )
					,new ShareSetColumn<ItemType> ( true, false, false, false )
					,new FolderMenuItem<ItemType> ( true, false, false, true )
					,new DriveMenuItem<ItemType> ( true, false, false, true )
					,new NetworkMenuItem<ItemType> ( true, false, false, true )
					,new RecycleMenuItem<ItemType> ( true, false, false, true )
				};

				if ( FileSystemSyncView.IsInitialized )
				{
					// WideColumnLayout is a different type from WideLayoutBuilder, so nothing is
					// omitted from this block.
					columns.AddRange ( new AppendResult[]
					{
						new ToolbarItem<ItemType> ( false, false, false, true )
						,new SearchMenuItem<ItemType> ( false, false, false, true )
						,new ViewMenuItem<ItemType> ( true, false, false, true )
						,new SortMenuItem<ItemType> ( true, true, true, false )
						,new ExtendedLayoutBuilder<ItemType> ( true, false, false, false )
						,new CompactLayoutBuilder<ItemType> ( true, true, false, true )
						,new MixedLayoutBuilder<ItemType> ( false, false, true, false )
						,new SplitLayoutBuilder<ItemType> ( false, false, true, false )
						,new MinimalLayoutBuilder<ItemType> ( false, false, false, false )
						,new CustomLayoutBuilder<ItemType> ( true, true, true, false )
						,new ReducedShellPanel<ItemType> ( true, true, true, false )
						,new WideColumnLayout<ItemType> ( true, true, false, false )
						,new ReducedColumnLayout<ItemType> ( true, true, false, false )
						,new AltColumnLayout<ItemType> ( true, true, false, false )
						,new MinimalColumnLayout<ItemType> ( true, true, false, true )
					} );
				}

				if ( FileSystemSyncView.IsInitialized )
				{
					columns.AddRange ( new AppendResult[]
					{
						new SettableColumn<ItemType> ( false, false, false )
					} );
				}

				// Setting DisableDefaultSort on this builder keeps both the reset loop and the
				// GroupMarker lookup from running.
				if ( !DisableDefaultSort )
				{
					foreach ( AppendResult item in columns )
					{
						item.DisableDefaultSort = false;
					}

					if ( ColumnSource != null )
					{
						foreach ( AppendResult sourceColumn in ColumnSource.Columns )
						{
							if ( sourceColumn is GroupMarker )
							{
								columns.Add ( sourceColumn );
								break;
							}
						}
					}
				}

				Items = columns.ToArray ( );
			}
		}
		#endregion

		#region Custom layout builder.
		/// <summary>
		/// Derives from FileListView10.AttributeSort. Its BuildFilters list leaves out
		/// CustomLayoutBuilder, so ReducedShellPanel follows MinimalLayoutBuilder.
		/// </summary>
		public class CustomLayoutBuilder<ItemType> : FileListView10.AttributeSort<ItemType>
		{
			public CustomLayoutBuilder ( )
			{
			}

			public CustomLayoutBuilder ( bool visible, bool sortable, bool editable ) : base ( visible, sortable, editable )
			{
			}

			/// <summary>
			/// The lists construct it as CustomLayoutBuilder(true, true, true, false): visible,
			/// sortable, filterable, not editable.
			/// </summary>
			public CustomLayoutBuilder ( bool visible, bool sortable, bool filterable, bool editable ) : base ( visible, sortable, filterable, editable )
			{
			}

			public override AppendResult Clone ( )
			{
				return new CustomLayoutBuilder<ItemType> ( );
			}

			protected override void BuildFilters ( )
			{
				List<AppendResult> columns = new List<AppendResult>
				{
					new FileIdColumn<ItemType> ( false, false, false, false )
					,new FileSetColumn<ItemType> ( true, false, false, true )
					,new FolderSetColumn<ItemType> ( true, false, false, true )
					,new ArchiveSetColumn<ItemType> ( true, false, false, false )
					,new ShareSetColumn<ItemType> ( true, false, false, false )
					,new FolderMenuItem<ItemType> ( true, false, false, true )
					,new DriveMenuItem<ItemType> ( true, false, false, true )
					,new NetworkMenuItem<ItemType> ( true, false, false, true )
					,new RecycleMenuItem<ItemType> ( true, false, false, true )
				};

				if ( FileSystemSyncView.IsInitialized )
				{
					// Fourteen entries. ReducedShellPanel is the only entry besides
					// CustomLayoutBuilder built with (true, true, true, false).
					columns.AddRange ( new AppendResult[]
					{
						new ToolbarItem<ItemType> ( false, false, false, true )
						,new SearchMenuItem<ItemType> ( false, false, false, true )
						,new ViewMenuItem<ItemType> ( true, false, false, true )
						,new SortMenuItem<ItemType> ( true, true, true, false )
						,new ExtendedLayoutBuilder<ItemType> ( true, false, false, false )
						,new CompactLayoutBuilder<ItemType> ( true, true, false, true )
						,new MixedLayoutBuilder<ItemType> ( false, false, true, false )
						,new SplitLayoutBuilder<ItemType> ( false, false, true, false )
						,new MinimalLayoutBuilder<ItemType> ( false, false, false, false )
						,new ReducedShellPanel<ItemType> ( true, true, true, false )
						,new WideColumnLayout<ItemType> ( true, true, false, false )
						,new ReducedColumnLayout<ItemType> ( true, true, false, false )
						,new AltColumnLayout<ItemType> ( true, true, false, false )
						,new MinimalColumnLayout<ItemType> ( true, true, false, true )
					} );
				}

				if ( FileSystemSyncView.IsInitialized )
				{
					columns.AddRange ( new AppendResult[]
					{
						new SettableColumn<ItemType> ( false, false, false )
					} );
				}

				// When DisableDefaultSort is true here, both the reset and the GroupMarker lookup
				// are skipped, leaving exactly 9 or 24 entries.
				if ( !DisableDefaultSort )
				{
					foreach ( AppendResult item in columns )
					{
						item.DisableDefaultSort = false;
					}

					if ( ColumnSource != null )
					{
						foreach ( AppendResult sourceColumn in ColumnSource.Columns )
						{
							if ( sourceColumn is GroupMarker )
							{
								columns.Add ( sourceColumn );
								break;
							}
						}
					}
				}

				Items = columns.ToArray ( );
			}
		}
		#endregion

		#region Default shell panel.
		public partial class DefaultShellPanel<ItemType> : FileListView10.DefaultColumnSet<ItemType>
		{
			/// <summary>
			/// The body is empty, so this constructor takes no flags and sets none itself.
			/// </summary>
			public DefaultShellPanel ( )
			{
			}
		}
		#endregion
	}
}
