/*
 * Declares generic list-layout types nested in FileListView16. Each derives from a FileListView10
 * base and overrides one build hook (InitializeChain, BuildFilters or BuildColumns) that fills
 * Items with a fresh array of AppendResult instances. Every hook follows the same path: nine fixed
 * entries are created; then, while FileSystemSyncView.IsInitialized is true, a block of sibling
 * layout types and one CloneableFieldSpec are appended. When the owner's DisableDefaultSort is
 * false, the created entries get that flag cleared, and the first GroupMarker found in
 * ColumnSource.Columns is appended last. BaseListLayout only adds constructors and Clone.
 */
using System.Data.Linq;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView16 : System.Windows.DependencyObject
	,IPagedDocument
	 {
		#region EmptyShellItemGroup
		public partial class EmptyShellItemGroup<ItemType> :
			FileListView10.FileExistsFilter<ItemType>
		{
			/// <summary>
			/// Forwards b, c and f unchanged to the FileExistsFilter base; this type stores nothing
			/// of its own.
			/// </summary>
			public EmptyShellItemGroup(
				bool b,
				bool c,
				bool f
				)
				: base(b, c, f)
			{

			}
			/// <summary>
			/// Four-flag overload, forwarding b, c, d and f in that order. The sibling lists below
			/// create EmptyShellItemGroup through this overload as (false, false, true, false).
			/// </summary>
			public EmptyShellItemGroup(
				bool b,
				bool c,
				bool d,
				bool f
				)
				: base(b, c, d, f)
			{

			}
			/// <summary>
			/// Clone calls the parameterless constructor, so the flag values this instance was
			/// built with are not passed to the copy.
			/// </summary>
			public override AppendResult Clone() { return new EmptyShellItemGroup<ItemType>(); }
			/// <summary>
			/// Builds the chain that becomes Items. With FileSystemSyncView.IsInitialized false it
			/// holds 9 entries. With it true it holds 9 + 14 + 1 = 24 entries. One more is added
			/// when DisableDefaultSort is false and ColumnSource holds a GroupMarker, giving at
			/// most 25.
			/// </summary>
			protected override void InitializeChain()
			{
				// guard collects the entries in the order they will have in Items.
				List<AppendResult> guard;
				// current is only a holder inside the loops below and carries nothing between
				// calls.
				AppendResult current;
				// These nine entries are created on every call, whatever the sync state. Each call
				// builds new instances rather than reusing those from an earlier call.
				guard = new List<AppendResult>(
					new AppendResult[] {
						new CoreShellItem<ItemType>(false, false,false, false),
						new FileIdAscOptions<ItemType>(true, false,false, true),
						new FileIdOptions1<ItemType>(true, false, false, true),
						new CloseFileItem<ItemType>(true, false, false, true),
						new FileIdOptions3<ItemType>(true, true, false, true),
						new CopyItem<ItemType>(true, false,false, false),
						new ColumnSetBuilder<ItemType>(true, false, false, false),
						new FileIdOptions6<ItemType>(true, false, false, false),
						new BooleanColumn<ItemType>(true, false,false,false)
					}
				);

// Runs only while FileSystemSyncView.IsInitialized is true. The sibling list holds fourteen layout
// types and leaves out EmptyShellItemGroup itself.
if (FileSystemSyncView.IsInitialized) {guard.AddRange(
	new AppendResult[] {
		new ExportItem<ItemType>(false, false,false, true),
		new FileIdOptions10<ItemType>(false, false,false, true),
		new ComputedColumn<ItemType>(true,false, false, true),
		new DecryptItem<ItemType>(true,	true,	true,	false),
		new CompactShellItemGroup<ItemType>(true,	false,	false,	false),
		new FileIdOptions14<ItemType>(true, true, false, true),
		new FileIdOptions16<ItemType>(false, false,true,false),
		new ArchiveShellItem<ItemType>(false,false,	false,	false),
		new FileIdOptions18<ItemType>(true, true, true,	false),
		new AboutItem<ItemType>(true, true, true,	false),
		new FileIdOptions20<ItemType>(true, true, false,	false),
		new ExtendedTableLayout<ItemType>(true,true,	false,	false),
		new CompactTableLayout<ItemType>(true,true,	false,	false),
		new DesktopShellItem<ItemType>(true,true,false, true)
	}
	);
}

// A second check of the same flag adds CloneableFieldSpec through its three-argument constructor,
// so it always sits after every sibling entry.
if (FileSystemSyncView.IsInitialized) {guard.AddRange(
	new AppendResult[] {
		new CloneableFieldSpec<ItemType>(false, false, false)
	}
	);
}

	// The rest runs only when this chain's own DisableDefaultSort is false. Otherwise the entries
	// keep whatever their constructors set, and no GroupMarker is added.
	if (!DisableDefaultSort)
				{
					foreach (AppendResult t in guard)
					{
						current = t;
						// Every entry created above is set to false, matching the owner. This loop
						// runs before the GroupMarker is appended, so that borrowed entry's own
						// setting is left unchanged.
						current.DisableDefaultSort = false;
					}
					// When ColumnSource is null the scan is skipped and the chain ends with the
					// created entries.
					if (ColumnSource != null)
					{
						foreach (AppendResult item in ColumnSource.Columns)
						{
							current = item;
							// The existing object from ColumnSource.Columns is appended, not a new
							// instance.
							if (current is GroupMarker)
							{
								guard.Add(current);
								// break stops at the first match, so a ColumnSource holding
								// several GroupMarker columns still contributes only one.
								break;
							}
						}
					}
				}
				// ToArray fixes the order built above, with the GroupMarker (when present) last.
				// Items is replaced wholesale on every call.
				Items = guard.ToArray();
			}
		}
		#endregion
		#region FileIdOptions16
		/// <summary>
		/// Generic layout on FileListView10.CreatedSort whose InitializeChain override fills Items
		/// with the same pattern as EmptyShellItemGroup.
		/// </summary>
		public class FileIdOptions16<ItemType> :
			FileListView10.CreatedSort<ItemType>
		{
			/// <summary>
			/// Parameterless constructor, reached through Clone; it passes no flags to CreatedSort.
			/// </summary>
			public FileIdOptions16()
			{

			}
			public FileIdOptions16(
				bool b,
				bool c,
				bool f
				)
				: base(b, c, f)
			{

			}
			/// <summary>
			/// The sibling lists create FileIdOptions16 through this overload as (false, false,
			/// true, false).
			/// </summary>
			public FileIdOptions16(
				bool b,
				bool c,
				bool d,
				bool f
				)
				: base(b, c, d, f)
			{

			}
			/// <summary>
			/// The copy starts from the parameterless constructor, so none of the original's flags
			/// carry over.
			/// </summary>
			public override AppendResult Clone() { return new FileIdOptions16<ItemType>(); }
			/// <summary>
			/// Yields 9 entries when not synced, or 24 when synced, plus an optional GroupMarker.
			/// </summary>
			protected override void InitializeChain()
			{
				List<AppendResult> guard;
				AppendResult current;
				guard = new List<AppendResult>(
					new AppendResult[] {
						new CoreShellItem<ItemType>(false, false,false, false),
						new FileIdAscOptions<ItemType>(true, false,false, true),
						new FileIdOptions1<ItemType>(true, false, false, true),
						new CloseFileItem<ItemType>(true, false, false, true),
						new FileIdOptions3<ItemType>(true, true, false, true),
						new CopyItem<ItemType>(true, false,false, false),
						new ColumnSetBuilder<ItemType>(true, false, false, false),
						new FileIdOptions6<ItemType>(true, false, false, false),
						new BooleanColumn<ItemType>(true, false,false,false)
					}
				);

// This list holds EmptyShellItemGroup and leaves out FileIdOptions16. Each of these two types
// creates the other inside its synced block, but neither creates itself.
if (FileSystemSyncView.IsInitialized) {guard.AddRange(
	new AppendResult[] {
		new ExportItem<ItemType>(false, false,false, true),
		new FileIdOptions10<ItemType>(false, false,false, true),
		new ComputedColumn<ItemType>(true,false, false, true),
		new DecryptItem<ItemType>(true,	true,	true,	false),
		new CompactShellItemGroup<ItemType>(true,	false,	false,	false),
		new FileIdOptions14<ItemType>(true, true, false, true),
		new EmptyShellItemGroup<ItemType>(false, false,true,false),
		new ArchiveShellItem<ItemType>(false,false,	false,	false),
		new FileIdOptions18<ItemType>(true, true, true,	false),
		new AboutItem<ItemType>(true, true, true,	false),
		new FileIdOptions20<ItemType>(true, true, false,	false),
		new ExtendedTableLayout<ItemType>(true,true,	false,	false),
		new CompactTableLayout<ItemType>(true,true,	false,	false),
		new DesktopShellItem<ItemType>(true,true,false, true)
	}
	);
}

// CloneableFieldSpec again goes last among the created entries, after the fourteen siblings.
if (FileSystemSyncView.IsInitialized) {guard.AddRange(
	new AppendResult[] {
		new CloneableFieldSpec<ItemType>(false, false, false)
	}
	);
}

	// When the owner's DisableDefaultSort is true, both the flag reset and the GroupMarker lookup
	// are skipped.
	if (!DisableDefaultSort)
				{
					foreach (AppendResult t in guard)
					{
						current = t;
						// Resets only the entries in guard at this point; ColumnSource's own
						// columns are not touched.
						current.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult item in ColumnSource.Columns)
						{
							current = item;
							// The type test picks the first GroupMarker in ColumnSource.Columns
							// order. Any other column type is ignored.
							if (current is GroupMarker)
							{
								guard.Add(current);
								break;
							}
						}
					}
				}
				// For example, synced with a GroupMarker present, Items ends with 25 entries: nine
				// fixed, fourteen siblings, CloneableFieldSpec and the marker.
				Items = guard.ToArray();
			}
		}
		#endregion
		#region ArchiveShellItem
		/// <summary>
		/// Layout on FileListView10.AccessedSort. Its hook is BuildFilters rather than
		/// InitializeChain, but Items is filled the same way.
		/// </summary>
		public class ArchiveShellItem<ItemType> :
			FileListView10.AccessedSort<ItemType>
		{
			/// <summary>
			/// Used by Clone; no flags reach AccessedSort from here.
			/// </summary>
			public ArchiveShellItem()
			{

			}
			public ArchiveShellItem(
				bool b,
				bool c,
				bool f
				)
				: base(b, c, f)
			{

			}
			/// <summary>
			/// The sibling lists create ArchiveShellItem through this overload with all four flags
			/// false.
			/// </summary>
			public ArchiveShellItem(
				bool b,
				bool c,
				bool d,
				bool f
				)
				: base(b, c, d, f)
			{

			}
			public override AppendResult Clone() { return new ArchiveShellItem<ItemType>(); }
			/// <summary>
			/// Same result sizes as the InitializeChain versions: 9 entries unsynced, 24 synced,
			/// and one more with a GroupMarker.
			/// </summary>
			protected override void BuildFilters()
			{
				List<AppendResult> guard;
				AppendResult current;
				// The nine fixed entries and their constructor flags are identical across all
				// build hooks in this file.
				guard = new List<AppendResult>(
					new AppendResult[] {
						new CoreShellItem<ItemType>(false, false,false, false),
						new FileIdAscOptions<ItemType>(true, false,false, true),
						new FileIdOptions1<ItemType>(true, false, false, true),
						new CloseFileItem<ItemType>(true, false, false, true),
						new FileIdOptions3<ItemType>(true, true, false, true),
						new CopyItem<ItemType>(true, false,false, false),
						new ColumnSetBuilder<ItemType>(true, false, false, false),
						new FileIdOptions6<ItemType>(true, false, false, false),
						new BooleanColumn<ItemType>(true, false,false,false)
					}
				);

// Leaves out ArchiveShellItem but includes both EmptyShellItemGroup and FileIdOptions16, giving
// fourteen siblings.
if (FileSystemSyncView.IsInitialized) {guard.AddRange(
	new AppendResult[] {
		new ExportItem<ItemType>(false, false,false, true),
		new FileIdOptions10<ItemType>(false, false,false, true),
		new ComputedColumn<ItemType>(true,false, false, true),
		new DecryptItem<ItemType>(true,	true,	true,	false),
		new CompactShellItemGroup<ItemType>(true,	false,	false,	false),
		new FileIdOptions14<ItemType>(true, true, false, true),
		new EmptyShellItemGroup<ItemType>(false, false,true,false),
		new FileIdOptions16<ItemType>(false, false,true,false),
		new FileIdOptions18<ItemType>(true, true, true,	false),
		new AboutItem<ItemType>(true, true, true,	false),
		new FileIdOptions20<ItemType>(true, true, false,	false),
		new ExtendedTableLayout<ItemType>(true,true,	false,	false),
		new CompactTableLayout<ItemType>(true,true,	false,	false),
		new DesktopShellItem<ItemType>(true,true,false, true)
	}
	);
}

// Reads FileSystemSyncView.IsInitialized again rather than reusing the earlier check.
if (FileSystemSyncView.IsInitialized) {guard.AddRange(
	new AppendResult[] {
		new CloneableFieldSpec<ItemType>(false, false, false)
	}
	);
}
	// The flag reset and marker lookup depend on this layout's own DisableDefaultSort, not on any
	// entry's setting.
	if (!DisableDefaultSort)
				{
					foreach (AppendResult t in guard)
					{
						current = t;
						current.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult item in ColumnSource.Columns)
						{
							current = item;
							// When nothing in ColumnSource.Columns is a GroupMarker, the loop
							// finishes without adding anything.
							if (current is GroupMarker)
							{
								guard.Add(current);
								break;
							}
						}
					}
				}
				// Items is assigned on every path, so an unsynced call with DisableDefaultSort
				// true still yields the nine fixed entries.
				Items = guard.ToArray();
			}
		}
		#endregion
		#region WideListLayout
		/// <summary>
		/// Layout on FileListView10.ArchiveFilter, overriding BuildFilters. No list in this file
		/// creates a WideListLayout.
		/// </summary>
		public class WideListLayout<ItemType> :
			FileListView10.ArchiveFilter<ItemType>
		{
			public WideListLayout()
			{

			}
			public WideListLayout(
				bool b,
				bool c,
				bool f
				)
				: base(b, c, f)
			{

			}
			/// <summary>
			/// Forwards all four flags in order to ArchiveFilter.
			/// </summary>
			public WideListLayout(
				bool b,
				bool c,
				bool d,
				bool f
				)
				: base(b, c, d, f)
			{

			}
			/// <summary>
			/// Clone returns a default-built WideListLayout with no flags from this instance.
			/// </summary>
			public override AppendResult Clone() { return new WideListLayout<ItemType>(); }
			/// <summary>
			/// Its synced block has fifteen siblings, so the count is 9 unsynced, and 9 + 15 + 1 =
			/// 25 synced, or 26 with a GroupMarker.
			/// </summary>
			protected override void BuildFilters()
			{
				List<AppendResult> guard;
				AppendResult current;
				guard = new List<AppendResult>(
					new AppendResult[] {
						new CoreShellItem<ItemType>(false, false,false, false),
						new FileIdAscOptions<ItemType>(true, false,false, true),
						new FileIdOptions1<ItemType>(true, false, false, true),
						new CloseFileItem<ItemType>(true, false, false, true),
						new FileIdOptions3<ItemType>(true, true, false, true),
						new CopyItem<ItemType>(true, false,false, false),
						new ColumnSetBuilder<ItemType>(true, false, false, false),
						new FileIdOptions6<ItemType>(true, false, false, false),
						new BooleanColumn<ItemType>(true, false,false,false)
					}
				);

// Includes every sibling type from the other lists, since WideListLayout has no entry of its own
// to leave out.
if (FileSystemSyncView.IsInitialized) {guard.AddRange(
	new AppendResult[] {
		new ExportItem<ItemType>(false, false,false, true),
		new FileIdOptions10<ItemType>(false, false,false, true),
		new ComputedColumn<ItemType>(true,false, false, true),
		new DecryptItem<ItemType>(true,	true,	true,	false),
		new CompactShellItemGroup<ItemType>(true,	false,	false,	false),
		new FileIdOptions14<ItemType>(true, true, false, true),
		new EmptyShellItemGroup<ItemType>(false, false,true,false),
		new FileIdOptions16<ItemType>(false, false,true,false),
		new ArchiveShellItem<ItemType>(false,false,	false,	false),
		new FileIdOptions18<ItemType>(true, true, true,	false),
		new AboutItem<ItemType>(true, true, true,	false),
		new FileIdOptions20<ItemType>(true, true, false,	false),
		new ExtendedTableLayout<ItemType>(true,true,	false,	false),
		new CompactTableLayout<ItemType>(true,true,	false,	false),
		new DesktopShellItem<ItemType>(true,true,false, true)
	}
	);
}

// CloneableFieldSpec follows the fifteen siblings here, at index 24 of guard.
if (FileSystemSyncView.IsInitialized) {guard.AddRange(
	new AppendResult[] {
		new CloneableFieldSpec<ItemType>(false, false, false)
	}
	);
}

	// Skipped entirely when DisableDefaultSort is true, leaving each entry's flag as its
	// constructor set it.
	if (!DisableDefaultSort)
				{
					foreach (AppendResult t in guard)
					{
						current = t;
						current.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult item in ColumnSource.Columns)
						{
							current = item;
							// Only a GroupMarker is borrowed from ColumnSource; it is added once,
							// at the end.
							if (current is GroupMarker)
							{
								guard.Add(current);
								break;
							}
						}
					}
				}
				// For example, unsynced with ColumnSource null and DisableDefaultSort false, Items
				// has exactly 9 entries, all with DisableDefaultSort false.
				Items = guard.ToArray();
			}
		}
		#endregion
		#region FileIdOptions18
		/// <summary>
		/// Layout on FileListView10.AttributeSort, overriding BuildFilters.
		/// </summary>
		public class FileIdOptions18<ItemType> :
			FileListView10.AttributeSort<ItemType>
		{
			public FileIdOptions18()
			{

			}
			public FileIdOptions18(
				bool b,
				bool c,
				bool f
				)
				: base(b, c, f)
			{

			}
			/// <summary>
			/// The sibling lists create FileIdOptions18 through this overload as (true, true, true,
			/// false).
			/// </summary>
			public FileIdOptions18(
				bool b,
				bool c,
				bool d,
				bool f
				)
				: base(b, c, d, f)
			{

			}
			public override AppendResult Clone() { return new FileIdOptions18<ItemType>(); }
			/// <summary>
			/// Counts match the fourteen-sibling case: 9 unsynced, 24 synced, plus an optional
			/// GroupMarker.
			/// </summary>
			protected override void BuildFilters()
			{
				List<AppendResult> guard;
				AppendResult current;
				guard = new List<AppendResult>(
					new AppendResult[] {
						new CoreShellItem<ItemType>(false, false,false, false),
						new FileIdAscOptions<ItemType>(true, false,false, true),
						new FileIdOptions1<ItemType>(true, false, false, true),
						new CloseFileItem<ItemType>(true, false, false, true),
						new FileIdOptions3<ItemType>(true, true, false, true),
						new CopyItem<ItemType>(true, false,false, false),
						new ColumnSetBuilder<ItemType>(true, false, false, false),
						new FileIdOptions6<ItemType>(true, false, false, false),
						new BooleanColumn<ItemType>(true, false,false,false)
					}
				);

// Leaves out FileIdOptions18 and keeps the other fourteen sibling types.
if (FileSystemSyncView.IsInitialized) {guard.AddRange(
	new AppendResult[] {
		new ExportItem<ItemType>(false, false,false, true),
		new FileIdOptions10<ItemType>(false, false,false, true),
		new ComputedColumn<ItemType>(true,false, false, true),
		new DecryptItem<ItemType>(true,	true,	true,	false),
		new CompactShellItemGroup<ItemType>(true,	false,	false,	false),
		new FileIdOptions14<ItemType>(true, true, false, true),
		new EmptyShellItemGroup<ItemType>(false, false,true,false),
		new FileIdOptions16<ItemType>(false, false,true,false),
		new ArchiveShellItem<ItemType>(false,false,	false,	false),
		new AboutItem<ItemType>(true, true, true,	false),
		new FileIdOptions20<ItemType>(true, true, false,	false),
		new ExtendedTableLayout<ItemType>(true,true,	false,	false),
		new CompactTableLayout<ItemType>(true,true,	false,	false),
		new DesktopShellItem<ItemType>(true,true,false, true)
	}
	);
}

if (FileSystemSyncView.IsInitialized) {guard.AddRange(
	new AppendResult[] {
		new CloneableFieldSpec<ItemType>(false, false, false)
	}
	);
}

	// The owner's DisableDefaultSort gates both following steps together.
	if (!DisableDefaultSort)
				{
					foreach (AppendResult t in guard)
					{
						current = t;
						current.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult item in ColumnSource.Columns)
						{
							current = item;
							// Columns are checked in order, and the scan ends at the first
							// GroupMarker.
							if (current is GroupMarker)
							{
								guard.Add(current);
								break;
							}
						}
					}
				}
				// The marker, when found, is the only entry in Items that was not created by this
				// call.
				Items = guard.ToArray();
			}
		}
		#endregion
		#region DetailListLayout
		/// <summary>
		/// Layout on FileListView10.DefaultColumnSet, overriding BuildColumns. Like WideListLayout,
		/// it is never created by the sibling lists.
		/// </summary>
		public class DetailListLayout<ItemType> :
			FileListView10.DefaultColumnSet<ItemType>
		{
			public DetailListLayout()
			{

			}
			public DetailListLayout(
				bool b,
				bool c,
				bool f
				)
				: base(b, c, f)
			{

			}
			public DetailListLayout(
				bool b,
				bool c,
				bool d,
				bool f
				)
				: base(b, c, d, f)
			{

			}
			/// <summary>
			/// Clone returns a default-built DetailListLayout.
			/// </summary>
			public override AppendResult Clone() { return new DetailListLayout<ItemType>(); }
			/// <summary>
			/// Fills Items through the BuildColumns hook, with fifteen siblings when synced: 25
			/// entries, or 26 with a GroupMarker.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> guard;
				AppendResult current;
				guard = new List<AppendResult>(
					new AppendResult[] {
						new CoreShellItem<ItemType>(false, false,false, false),
						new FileIdAscOptions<ItemType>(true, false,false, true),
						new FileIdOptions1<ItemType>(true, false, false, true),
						new CloseFileItem<ItemType>(true, false, false, true),
						new FileIdOptions3<ItemType>(true, true, false, true),
						new CopyItem<ItemType>(true, false,false, false),
						new ColumnSetBuilder<ItemType>(true, false, false, false),
						new FileIdOptions6<ItemType>(true, false, false, false),
						new BooleanColumn<ItemType>(true, false,false,false)
					}
				);

// Holds all fifteen sibling types, the same list as WideListLayout's.
if (FileSystemSyncView.IsInitialized) {guard.AddRange(
	new AppendResult[] {
		new ExportItem<ItemType>(false, false,false, true),
		new FileIdOptions10<ItemType>(false, false,false, true),
		new ComputedColumn<ItemType>(true,false, false, true),
		new DecryptItem<ItemType>(true,	true,	true,	false),
		new CompactShellItemGroup<ItemType>(true,	false,	false,	false),
		new FileIdOptions14<ItemType>(true, true, false, true),
		new EmptyShellItemGroup<ItemType>(false, false,true,false),
		new FileIdOptions16<ItemType>(false, false,true,false),
		new ArchiveShellItem<ItemType>(false,false,	false,	false),
		new FileIdOptions18<ItemType>(true, true, true,	false),
		new AboutItem<ItemType>(true, true, true,	false),
		new FileIdOptions20<ItemType>(true, true, false,	false),
		new ExtendedTableLayout<ItemType>(true,true,	false,	false),
		new CompactTableLayout<ItemType>(true,true,	false,	false),
		new DesktopShellItem<ItemType>(true,true,false, true)
	}
	);
}

// The one CloneableFieldSpec is created through a three-flag constructor, unlike the four-flag
// sibling entries.
if (FileSystemSyncView.IsInitialized) {guard.AddRange(
	new AppendResult[] {
		new CloneableFieldSpec<ItemType>(false, false, false)
	}
	);
}

	// When this is false, every created entry ends with DisableDefaultSort false.
	if (!DisableDefaultSort)
				{
					foreach (AppendResult t in guard)
					{
						current = t;
						current.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult item in ColumnSource.Columns)
						{
							current = item;
							// A GroupMarker in ColumnSource is shared with this chain rather than
							// copied.
							if (current is GroupMarker)
							{
								guard.Add(current);
								break;
							}
						}
					}
				}
				// Items is rebuilt from scratch on each call to BuildColumns.
				Items = guard.ToArray();
			}
		}
		#endregion
		#region AboutItem
		/// <summary>
		/// Layout on FileListView10.EncryptedSort, overriding BuildColumns.
		/// </summary>
		public class AboutItem<ItemType> :
			FileListView10.EncryptedSort<ItemType>
		{
			public AboutItem()
			{

			}
			public AboutItem(
				bool b,
				bool c,
				bool f
				)
				: base(b, c, f)
			{

			}
			/// <summary>
			/// The sibling lists create AboutItem through this overload as (true, true, true,
			/// false).
			/// </summary>
			public AboutItem(
				bool b,
				bool c,
				bool d,
				bool f
				)
				: base(b, c, d, f)
			{

			}
			public override AppendResult Clone() { return new AboutItem<ItemType>(); }
			/// <summary>
			/// Counts: 9 unsynced, 24 synced, plus one when a GroupMarker is found.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> guard;
				AppendResult current;
				guard = new List<AppendResult>(
					new AppendResult[] {
						new CoreShellItem<ItemType>(false, false,false, false),
						new FileIdAscOptions<ItemType>(true, false,false, true),
						new FileIdOptions1<ItemType>(true, false, false, true),
						new CloseFileItem<ItemType>(true, false, false, true),
						new FileIdOptions3<ItemType>(true, true, false, true),
						new CopyItem<ItemType>(true, false,false, false),
						new ColumnSetBuilder<ItemType>(true, false, false, false),
						new FileIdOptions6<ItemType>(true, false, false, false),
						new BooleanColumn<ItemType>(true, false,false,false)
					}
				);

// Leaves out AboutItem and keeps the other fourteen sibling types.
if (FileSystemSyncView.IsInitialized) {guard.AddRange(
	new AppendResult[] {
		new ExportItem<ItemType>(false, false,false, true),
		new FileIdOptions10<ItemType>(false, false,false, true),
		new ComputedColumn<ItemType>(true,false, false, true),
		new DecryptItem<ItemType>(true,	true,	true,	false),
		new CompactShellItemGroup<ItemType>(true,	false,	false,	false),
		new FileIdOptions14<ItemType>(true, true, false, true),
		new EmptyShellItemGroup<ItemType>(false, false,true,false),
		new FileIdOptions16<ItemType>(false, false,true,false),
		new ArchiveShellItem<ItemType>(false,false,	false,	false),
		new FileIdOptions18<ItemType>(true, true, true,	false),
		new FileIdOptions20<ItemType>(true, true, false,	false),
		new ExtendedTableLayout<ItemType>(true,true,	false,	false),
		new CompactTableLayout<ItemType>(true,true,	false,	false),
		new DesktopShellItem<ItemType>(true,true,false, true)
	}
	);
}

if (FileSystemSyncView.IsInitialized) {guard.AddRange(
	new AppendResult[] {
		new CloneableFieldSpec<ItemType>(false, false, false)
	}
	);
}

	// Same gate as in the other layouts: only a false DisableDefaultSort on this instance enables
	// the steps below.
	if (!DisableDefaultSort)
				{
					foreach (AppendResult t in guard)
					{
						current = t;
						current.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult item in ColumnSource.Columns)
						{
							current = item;
							// The first GroupMarker wins; later ones are not visited.
							if (current is GroupMarker)
							{
								guard.Add(current);
								break;
							}
						}
					}
				}
				// The entry order follows guard exactly.
				Items = guard.ToArray();
			}
		}
		#endregion
		#region ArchiveListLayout
		/// <summary>
		/// Layout on FileListView10.HiddenSort, overriding BuildColumns. It is not created by any
		/// sibling list.
		/// </summary>
		public class ArchiveListLayout<ItemType> :
			FileListView10.HiddenSort<ItemType>
		{
			public ArchiveListLayout()
			{

			}
			public ArchiveListLayout(
				bool b,
				bool c,
				bool f
				)
				: base(b, c, f)
			{

			}
			public ArchiveListLayout(
				bool b,
				bool c,
				bool d,
				bool f
				)
				: base(b, c, d, f)
			{

			}
			/// <summary>
			/// Clone returns a default-built ArchiveListLayout.
			/// </summary>
			public override AppendResult Clone() { return new ArchiveListLayout<ItemType>(); }
			/// <summary>
			/// Has fifteen siblings when synced, so 25 entries, or 26 with a GroupMarker.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> guard;
				AppendResult current;
				guard = new List<AppendResult>(
					new AppendResult[] {
						new CoreShellItem<ItemType>(false, false,false, false),
						new FileIdAscOptions<ItemType>(true, false,false, true),
						new FileIdOptions1<ItemType>(true, false, false, true),
						new CloseFileItem<ItemType>(true, false, false, true),
						new FileIdOptions3<ItemType>(true, true, false, true),
						new CopyItem<ItemType>(true, false,false, false),
						new ColumnSetBuilder<ItemType>(true, false, false, false),
						new FileIdOptions6<ItemType>(true, false, false, false),
						new BooleanColumn<ItemType>(true, false,false,false)
					}
				);

// Holds all fifteen sibling types, matching WideListLayout and DetailListLayout.
if (FileSystemSyncView.IsInitialized) {guard.AddRange(
	new AppendResult[] {
		new ExportItem<ItemType>(false, false,false, true),
		new FileIdOptions10<ItemType>(false, false,false, true),
		new ComputedColumn<ItemType>(true,false, false, true),
		new DecryptItem<ItemType>(true,	true,	true,	false),
		new CompactShellItemGroup<ItemType>(true,	false,	false,	false),
		new FileIdOptions14<ItemType>(true, true, false, true),
		new EmptyShellItemGroup<ItemType>(false, false,true,false),
		new FileIdOptions16<ItemType>(false, false,true,false),
		new ArchiveShellItem<ItemType>(false,false,	false,	false),
		new FileIdOptions18<ItemType>(true, true, true,	false),
		new AboutItem<ItemType>(true, true, true,	false),
		new FileIdOptions20<ItemType>(true, true, false,	false),
		new ExtendedTableLayout<ItemType>(true,true,	false,	false),
		new CompactTableLayout<ItemType>(true,true,	false,	false),
		new DesktopShellItem<ItemType>(true,true,false, true)
	}
	);
}

if (FileSystemSyncView.IsInitialized) {guard.AddRange(
	new AppendResult[] {
		new CloneableFieldSpec<ItemType>(false, false, false)
	}
	);
}

	// On the true path, nothing after this block alters the entries.
	if (!DisableDefaultSort)
				{
					foreach (AppendResult t in guard)
					{
						current = t;
						current.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult item in ColumnSource.Columns)
						{
							current = item;
							// Columns that are not a GroupMarker are skipped.
							if (current is GroupMarker)
							{
								guard.Add(current);
								break;
							}
						}
					}
				}
				// Assigns the final chain whatever branches ran above.
				Items = guard.ToArray();
			}
		}
		#endregion
		#region BaseListLayout
		public partial class BaseListLayout<ItemType> :
			FileListView10.NormalSort<ItemType>
		{
			/// <summary>
			/// BaseListLayout overrides no build hook, so its Items come from whatever NormalSort
			/// does.
			/// </summary>
			public BaseListLayout()
			{

			}
			public BaseListLayout(
				bool b,
				bool c,
				bool f
				)
				: base(b, c, f)
			{

			}
			/// <summary>
			/// Forwards all four flags in order to NormalSort.
			/// </summary>
			public BaseListLayout(
				bool b,
				bool c,
				bool d,
				bool f
				)
				: base(b, c, d, f)
			{

			}
			/// <summary>
			/// Clone returns a default-built BaseListLayout without this instance's flags.
			/// </summary>
			public override AppendResult Clone() { return new BaseListLayout<ItemType>(); }
		}
		#endregion
	}
}
