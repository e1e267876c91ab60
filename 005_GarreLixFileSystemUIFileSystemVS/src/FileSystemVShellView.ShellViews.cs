/*
 * Defines ten generic column-set types nested in FileSystemVShellView, each deriving from a
 * different FileListView10 base and passing its three- or four-flag constructors straight to that
 * base. Nine of them override a build method (BuildColumns or BuildItems) that assembles the same
 * ordered list: four fixed entries, then a larger block and a GroupLayout entry only while
 * FileSystemSyncView.IsInitialized is true, then, unless DisableDefaultSort is set, at most one
 * GroupMarker taken from ColumnSource. The finished list is assigned to Items as a new array, so
 * each build replaces the previous set instead of extending it. Every type also overrides Clone or
 * CreateInstance to return a fresh instance of itself. Warning 1591 about missing XML
 * documentation is turned off around the whole file.
 */
#pragma warning disable 1591
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Collections.Generic;
	using System.Windows;
	
	
	public partial class FileSystemVShellView : DependencyObject, IPagedDocument
	{
		#region ВложенныеТипы
		
		/// <summary>
		/// Column set built on DefaultColumnSet. Its build yields 4 entries when FileSystemSyncView
		/// is not initialized and 20 when it is (4 fixed, 15 extra, 1 GroupLayout), plus one more
		/// when a GroupMarker is copied from ColumnSource.
		/// </summary>
		public class ExpandedShellView<ItemType> : FileListView10.DefaultColumnSet<ItemType>
		{
			/// <summary>
			/// Calls the parameterless base constructor; no flags are set here, and the type keeps
			/// no fields of its own.
			/// </summary>
			public ExpandedShellView() : base() { }
			/// <summary>
			/// Passes the three flags unchanged and in the same order to the matching base
			/// constructor.
			/// </summary>
			public ExpandedShellView(
				bool includeChildren,
				bool includeParent,
				bool includeSelf)
				: base(includeChildren, includeParent, includeSelf) { }
			/// <summary>
			/// The four-flag form places includeLocal between includeParent and includeSelf. All
			/// four are bools, so a swapped order would still compile; the order must match the
			/// base signature.
			/// </summary>
			public ExpandedShellView(
				bool includeChildren,
				bool includeParent,
				bool includeLocal,
				bool includeSelf)
				: base(includeChildren, includeParent, includeLocal, includeSelf) { }
			
			/// <summary>
			/// Returns a new ExpandedShellView made with the parameterless constructor, so no flags
			/// given to this instance's constructor are passed on to the new one.
			/// </summary>
			public override AppendResult Clone() { return new ExpandedShellView<ItemType>(); }
			/// <summary>
			/// Rebuilds the whole set on each call and assigns it to Items. The order in which
			/// entries are added to the local list is the order they have in Items.
			/// </summary>
			protected override void BuildColumns()
			{
				// These four entries are always added. With FileSystemSyncView uninitialized and
				// DisableDefaultSort set, the result is exactly these four items.
				var columns = new List<AppendResult>(new AppendResult[]{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false),
				});
				// The 15 entries below, CompactShellView among them, are added only once
				// FileSystemSyncView reports that it is initialized.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new ArchiveShellItem<ItemType>(false, false, false, true),
					new ContextMenuItem<ItemType>(false, false, false, true),
					new CheckedMenuItem<ItemType>(true, false, false, true),
					new CompactShellRules<ItemType>(true, true, true, false),
					new BitrateLayout<ItemType>(true, false, false, false),
					new ChannelLayout<ItemType>(true, true, false, true),
					new ExportMenuEntry<ItemType>(false, false, true, false),
					new CodecLayout<ItemType>(false, false, true, false),
					new ArchiveMenuEntry<ItemType>(false, false, false, false),
					new DeferredShellItem<ItemType>(true, true, true, false),
					new CompactShellView<ItemType>(true, true, true, false),
					new ExtendedColumnLayout<ItemType>(true, true, false, false),
					new CompactColumnLayout<ItemType>(true, true, false, false),
					new DiscLayout<ItemType>(true, true, false, false),
					new ExtendedShellItem<ItemType>(true, true, false, true),
				});
				}
				// A second, separate check of the same flag. GroupLayout therefore always comes
				// after the 15-entry block, and it takes three flags rather than four.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new GroupLayout<ItemType>(false, false, false),
				});
				}
				// When default sorting is not disabled for this set, every entry built so far has
				// its own DisableDefaultSort reset to false, and a GroupMarker may then be
				// appended.
				if (!DisableDefaultSort)
				{
					// This loop runs before the GroupMarker search, so a descriptor copied from
					// ColumnSource keeps whatever DisableDefaultSort value it already had.
					foreach (var column in columns)
					{
						column.DisableDefaultSort = false;
					}
					// If ColumnSource is null, no marker is added; otherwise its Columns are
					// scanned in order.
					if (ColumnSource != null)
					foreach (AppendResult descriptor in ColumnSource.Columns)
					{
						// Only the first GroupMarker counts, because the break ends the scan. A
						// ColumnSource holding two markers still adds one. Example: initialized,
						// sorting enabled and one marker present gives 4 + 15 + 1 + 1 = 21 items.
						if (descriptor is GroupMarker)
						{
							columns.Add(descriptor);
							break;
						}
					}
				}
				// ToArray takes the list as it stands at this point; Items gets an array of the
				// entries in the order they were added.
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Column set on the EncryptedSort base with the same build as ExpandedShellView, except
		/// that its optional block has 14 entries because it leaves out CompactShellView. An
		/// initialized build yields 4 + 14 + 1 = 19 items before any GroupMarker.
		/// </summary>
		public class CompactShellView<ItemType> : FileListView10.EncryptedSort<ItemType>
		{
			/// <summary>
			/// Parameterless form; nothing beyond the base constructor runs.
			/// </summary>
			public CompactShellView() : base() { }
			/// <summary>
			/// Three-flag form, forwarded to EncryptedSort as given.
			/// </summary>
			public CompactShellView(
				bool includeChildren,
				bool includeParent,
				bool includeSelf)
				: base(includeChildren, includeParent, includeSelf) { }
			/// <summary>
			/// Four-flag form; argument order must match the base signature, as every parameter is
			/// a bool.
			/// </summary>
			public CompactShellView(
				bool includeChildren,
				bool includeParent,
				bool includeLocal,
				bool includeSelf)
				: base(includeChildren, includeParent, includeLocal, includeSelf) { }
			
			/// <summary>
			/// Returns a fresh CompactShellView from the parameterless constructor, without this
			/// instance's constructor flags.
			/// </summary>
			public override AppendResult Clone() { return new CompactShellView<ItemType>(); }
			/// <summary>
			/// The only list here that lacks a CompactShellView entry. Changes made to the shared
			/// list in the other types need the same edit here, minus that entry.
			/// </summary>
			protected override void BuildColumns()
			{
				// Same four fixed entries as in every build method of this file. Uninitialized
				// with sorting disabled gives exactly 4 items.
				var columns = new List<AppendResult>(new AppendResult[]{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false),
				});
				// Fourteen entries, added only while FileSystemSyncView.IsInitialized is true.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new ArchiveShellItem<ItemType>(false, false, false, true),
					new ContextMenuItem<ItemType>(false, false, false, true),
					new CheckedMenuItem<ItemType>(true, false, false, true),
					new CompactShellRules<ItemType>(true, true, true, false),
					new BitrateLayout<ItemType>(true, false, false, false),
					new ChannelLayout<ItemType>(true, true, false, true),
					new ExportMenuEntry<ItemType>(false, false, true, false),
					new CodecLayout<ItemType>(false, false, true, false),
					new ArchiveMenuEntry<ItemType>(false, false, false, false),
					new DeferredShellItem<ItemType>(true, true, true, false),
					new ExtendedColumnLayout<ItemType>(true, true, false, false),
					new CompactColumnLayout<ItemType>(true, true, false, false),
					new DiscLayout<ItemType>(true, true, false, false),
					new ExtendedShellItem<ItemType>(true, true, false, true),
				});
				}
				// GroupLayout is added after the block above, under a second check of the same
				// flag.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new GroupLayout<ItemType>(false, false, false),
				});
				}
				// With default sorting enabled, the reset below touches only entries created in
				// this method.
				if (!DisableDefaultSort)
				{
					foreach (var column in columns)
					{
						column.DisableDefaultSort = false;
					}
					// A null ColumnSource skips the marker search entirely.
					if (ColumnSource != null)
					foreach (AppendResult descriptor in ColumnSource.Columns)
					{
						// The break keeps the count to at most one marker. Initialized with a
						// marker present gives 19 + 1 = 20 items.
						if (descriptor is GroupMarker)
						{
							columns.Add(descriptor);
							break;
						}
					}
				}
				// Replaces Items with the newly built array.
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Column set on HiddenSort. Its list matches ExpandedShellView entry for entry, so the
		/// counts 4, 20 and 21 apply here as well.
		/// </summary>
		public class ReadOnlyShellView<ItemType> : FileListView10.HiddenSort<ItemType>
		{
			/// <summary>
			/// Parameterless form relying on the base constructor alone.
			/// </summary>
			public ReadOnlyShellView() : base() { }
			/// <summary>
			/// Three-flag form forwarded unchanged to HiddenSort.
			/// </summary>
			public ReadOnlyShellView(
				bool includeChildren,
				bool includeParent,
				bool includeSelf)
				: base(includeChildren, includeParent, includeSelf) { }
			/// <summary>
			/// Four-flag form; includeLocal is the third argument.
			/// </summary>
			public ReadOnlyShellView(
				bool includeChildren,
				bool includeParent,
				bool includeLocal,
				bool includeSelf)
				: base(includeChildren, includeParent, includeLocal, includeSelf) { }
			
			/// <summary>
			/// Clone returns a new ReadOnlyShellView made without arguments.
			/// </summary>
			public override AppendResult Clone() { return new ReadOnlyShellView<ItemType>(); }
			/// <summary>
			/// Builds the same ordered list as ExpandedShellView and assigns it to Items.
			/// </summary>
			protected override void BuildColumns()
			{
				var columns = new List<AppendResult>(new AppendResult[]{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false),
				});
				// Adds 15 entries, including a CompactShellView column, when FileSystemSyncView is
				// initialized.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new ArchiveShellItem<ItemType>(false, false, false, true),
					new ContextMenuItem<ItemType>(false, false, false, true),
					new CheckedMenuItem<ItemType>(true, false, false, true),
					new CompactShellRules<ItemType>(true, true, true, false),
					new BitrateLayout<ItemType>(true, false, false, false),
					new ChannelLayout<ItemType>(true, true, false, true),
					new ExportMenuEntry<ItemType>(false, false, true, false),
					new CodecLayout<ItemType>(false, false, true, false),
					new ArchiveMenuEntry<ItemType>(false, false, false, false),
					new DeferredShellItem<ItemType>(true, true, true, false),
					new CompactShellView<ItemType>(true, true, true, false),
					new ExtendedColumnLayout<ItemType>(true, true, false, false),
					new CompactColumnLayout<ItemType>(true, true, false, false),
					new DiscLayout<ItemType>(true, true, false, false),
					new ExtendedShellItem<ItemType>(true, true, false, true),
				});
				}
				// Adds GroupLayout under the same condition, always after the 15-entry block.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new GroupLayout<ItemType>(false, false, false),
				});
				}
				// Entries built above get DisableDefaultSort = false only when this set's own
				// DisableDefaultSort is false.
				if (!DisableDefaultSort)
				{
					foreach (var column in columns)
					{
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					foreach (AppendResult descriptor in ColumnSource.Columns)
					{
						// First GroupMarker in ColumnSource.Columns only; later ones are ignored.
						if (descriptor is GroupMarker)
						{
							columns.Add(descriptor);
							break;
						}
					}
				}
				// Items receives 4, 20 or 21 entries depending on the checks above.
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Column set on NormalSort, with a list identical to ExpandedShellView's.
		/// </summary>
		public class ArchivedShellView<ItemType> : FileListView10.NormalSort<ItemType>
		{
			/// <summary>
			/// Parameterless form; the base constructor does all the work.
			/// </summary>
			public ArchivedShellView() : base() { }
			/// <summary>
			/// Three-flag form forwarded to NormalSort.
			/// </summary>
			public ArchivedShellView(
				bool includeChildren,
				bool includeParent,
				bool includeSelf)
				: base(includeChildren, includeParent, includeSelf) { }
			/// <summary>
			/// Four-flag form; order is children, parent, local, self.
			/// </summary>
			public ArchivedShellView(
				bool includeChildren,
				bool includeParent,
				bool includeLocal,
				bool includeSelf)
				: base(includeChildren, includeParent, includeLocal, includeSelf) { }
			
			/// <summary>
			/// Returns a new ArchivedShellView built with no arguments.
			/// </summary>
			public override AppendResult Clone() { return new ArchivedShellView<ItemType>(); }
			/// <summary>
			/// Same build as ExpandedShellView: fixed entries, the conditional blocks, then the
			/// optional marker.
			/// </summary>
			protected override void BuildColumns()
			{
				var columns = new List<AppendResult>(new AppendResult[]{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false),
				});
				// Fifteen entries here when FileSystemSyncView is initialized.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new ArchiveShellItem<ItemType>(false, false, false, true),
					new ContextMenuItem<ItemType>(false, false, false, true),
					new CheckedMenuItem<ItemType>(true, false, false, true),
					new CompactShellRules<ItemType>(true, true, true, false),
					new BitrateLayout<ItemType>(true, false, false, false),
					new ChannelLayout<ItemType>(true, true, false, true),
					new ExportMenuEntry<ItemType>(false, false, true, false),
					new CodecLayout<ItemType>(false, false, true, false),
					new ArchiveMenuEntry<ItemType>(false, false, false, false),
					new DeferredShellItem<ItemType>(true, true, true, false),
					new CompactShellView<ItemType>(true, true, true, false),
					new ExtendedColumnLayout<ItemType>(true, true, false, false),
					new CompactColumnLayout<ItemType>(true, true, false, false),
					new DiscLayout<ItemType>(true, true, false, false),
					new ExtendedShellItem<ItemType>(true, true, false, true),
				});
				}
				// GroupLayout goes last among the built-in entries.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new GroupLayout<ItemType>(false, false, false),
				});
				}
				// Skipped entirely when DisableDefaultSort is true, so neither the reset nor the
				// marker search happens.
				if (!DisableDefaultSort)
				{
					foreach (var column in columns)
					{
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					foreach (AppendResult descriptor in ColumnSource.Columns)
					{
						// Stops at the first GroupMarker found.
						if (descriptor is GroupMarker)
						{
							columns.Add(descriptor);
							break;
						}
					}
				}
				// Assigns the new array to Items.
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Column set on NotContentIndexedFilter. It overrides BuildItems rather than BuildColumns,
		/// but builds the same list as ExpandedShellView.
		/// </summary>
		public class SharedShellView<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
		{
			/// <summary>
			/// Parameterless form with no work of its own.
			/// </summary>
			public SharedShellView() : base() { }
			/// <summary>
			/// Three-flag form passed straight to NotContentIndexedFilter.
			/// </summary>
			public SharedShellView(
				bool includeChildren,
				bool includeParent,
				bool includeSelf)
				: base(includeChildren, includeParent, includeSelf) { }
			/// <summary>
			/// Four-flag form; argument order must match the base.
			/// </summary>
			public SharedShellView(
				bool includeChildren,
				bool includeParent,
				bool includeLocal,
				bool includeSelf)
				: base(includeChildren, includeParent, includeLocal, includeSelf) { }
			
			/// <summary>
			/// Clone returns a new SharedShellView without carrying over flags.
			/// </summary>
			public override AppendResult Clone() { return new SharedShellView<ItemType>(); }
			/// <summary>
			/// BuildItems here assembles columns exactly as the BuildColumns overrides above do and
			/// stores them in Items.
			/// </summary>
			protected override void BuildItems()
			{
				var columns = new List<AppendResult>(new AppendResult[]{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false),
				});
				// Fifteen extra entries, only while FileSystemSyncView is initialized.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new ArchiveShellItem<ItemType>(false, false, false, true),
					new ContextMenuItem<ItemType>(false, false, false, true),
					new CheckedMenuItem<ItemType>(true, false, false, true),
					new CompactShellRules<ItemType>(true, true, true, false),
					new BitrateLayout<ItemType>(true, false, false, false),
					new ChannelLayout<ItemType>(true, true, false, true),
					new ExportMenuEntry<ItemType>(false, false, true, false),
					new CodecLayout<ItemType>(false, false, true, false),
					new ArchiveMenuEntry<ItemType>(false, false, false, false),
					new DeferredShellItem<ItemType>(true, true, true, false),
					new CompactShellView<ItemType>(true, true, true, false),
					new ExtendedColumnLayout<ItemType>(true, true, false, false),
					new CompactColumnLayout<ItemType>(true, true, false, false),
					new DiscLayout<ItemType>(true, true, false, false),
					new ExtendedShellItem<ItemType>(true, true, false, true),
				});
				}
				// GroupLayout appended under the same flag.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new GroupLayout<ItemType>(false, false, false),
				});
				}
				// The DisableDefaultSort reset and the marker search both depend on this single
				// check.
				if (!DisableDefaultSort)
				{
					foreach (var column in columns)
					{
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					foreach (AppendResult descriptor in ColumnSource.Columns)
					{
						// At most one GroupMarker is copied from ColumnSource.
						if (descriptor is GroupMarker)
						{
							columns.Add(descriptor);
							break;
						}
					}
				}
				// Items ends with 4, 5, 20 or 21 entries. Five occurs when uninitialized with a
				// marker present.
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Column set on OfflineFilter, overriding CreateInstance and BuildItems with the shared
		/// list.
		/// </summary>
		public class RemoteShellView<ItemType> : FileListView10.OfflineFilter<ItemType>
		{
			/// <summary>
			/// Parameterless form delegating to the base.
			/// </summary>
			public RemoteShellView() : base() { }
			/// <summary>
			/// Three-flag form forwarded unchanged.
			/// </summary>
			public RemoteShellView(
				bool includeChildren,
				bool includeParent,
				bool includeSelf)
				: base(includeChildren, includeParent, includeSelf) { }
			/// <summary>
			/// Four-flag form forwarded unchanged.
			/// </summary>
			public RemoteShellView(
				bool includeChildren,
				bool includeParent,
				bool includeLocal,
				bool includeSelf)
				: base(includeChildren, includeParent, includeLocal, includeSelf) { }
			
			/// <summary>
			/// CreateInstance returns a new RemoteShellView made with no arguments.
			/// </summary>
			public override AppendResult CreateInstance() { return new RemoteShellView<ItemType>(); }
			/// <summary>
			/// Same list and order as ExpandedShellView, stored in Items.
			/// </summary>
			protected override void BuildItems()
			{
				var columns = new List<AppendResult>(new AppendResult[]{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false),
				});
				// Block of 15 entries gated on FileSystemSyncView.IsInitialized.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new ArchiveShellItem<ItemType>(false, false, false, true),
					new ContextMenuItem<ItemType>(false, false, false, true),
					new CheckedMenuItem<ItemType>(true, false, false, true),
					new CompactShellRules<ItemType>(true, true, true, false),
					new BitrateLayout<ItemType>(true, false, false, false),
					new ChannelLayout<ItemType>(true, true, false, true),
					new ExportMenuEntry<ItemType>(false, false, true, false),
					new CodecLayout<ItemType>(false, false, true, false),
					new ArchiveMenuEntry<ItemType>(false, false, false, false),
					new DeferredShellItem<ItemType>(true, true, true, false),
					new CompactShellView<ItemType>(true, true, true, false),
					new ExtendedColumnLayout<ItemType>(true, true, false, false),
					new CompactColumnLayout<ItemType>(true, true, false, false),
					new DiscLayout<ItemType>(true, true, false, false),
					new ExtendedShellItem<ItemType>(true, true, false, true),
				});
				}
				// GroupLayout follows under a second check of the flag.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new GroupLayout<ItemType>(false, false, false),
				});
				}
				// The per-entry reset to false runs only when this set's DisableDefaultSort is
				// false.
				if (!DisableDefaultSort)
				{
					foreach (var column in columns)
					{
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					foreach (AppendResult descriptor in ColumnSource.Columns)
					{
						// Only the first matching descriptor is appended.
						if (descriptor is GroupMarker)
						{
							columns.Add(descriptor);
							break;
						}
					}
				}
				// Items is replaced by the built array.
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Column set on ReparsePointFilter, with CreateInstance and BuildItems overrides and the
		/// shared list.
		/// </summary>
		public class LocalShellView<ItemType> : FileListView10.ReparsePointFilter<ItemType>
		{
			/// <summary>
			/// Parameterless form.
			/// </summary>
			public LocalShellView() : base() { }
			/// <summary>
			/// Three-flag form passed to ReparsePointFilter.
			/// </summary>
			public LocalShellView(
				bool includeChildren,
				bool includeParent,
				bool includeSelf)
				: base(includeChildren, includeParent, includeSelf) { }
			/// <summary>
			/// Four-flag form passed to ReparsePointFilter.
			/// </summary>
			public LocalShellView(
				bool includeChildren,
				bool includeParent,
				bool includeLocal,
				bool includeSelf)
				: base(includeChildren, includeParent, includeLocal, includeSelf) { }
			
			/// <summary>
			/// Returns a new LocalShellView made with no arguments.
			/// </summary>
			public override AppendResult CreateInstance() { return new LocalShellView<ItemType>(); }
			/// <summary>
			/// Builds the shared ordered list into Items.
			/// </summary>
			protected override void BuildItems()
			{
				var columns = new List<AppendResult>(new AppendResult[]{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false),
				});
				// Fifteen conditional entries, including CompactShellView.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new ArchiveShellItem<ItemType>(false, false, false, true),
					new ContextMenuItem<ItemType>(false, false, false, true),
					new CheckedMenuItem<ItemType>(true, false, false, true),
					new CompactShellRules<ItemType>(true, true, true, false),
					new BitrateLayout<ItemType>(true, false, false, false),
					new ChannelLayout<ItemType>(true, true, false, true),
					new ExportMenuEntry<ItemType>(false, false, true, false),
					new CodecLayout<ItemType>(false, false, true, false),
					new ArchiveMenuEntry<ItemType>(false, false, false, false),
					new DeferredShellItem<ItemType>(true, true, true, false),
					new CompactShellView<ItemType>(true, true, true, false),
					new ExtendedColumnLayout<ItemType>(true, true, false, false),
					new CompactColumnLayout<ItemType>(true, true, false, false),
					new DiscLayout<ItemType>(true, true, false, false),
					new ExtendedShellItem<ItemType>(true, true, false, true),
				});
				}
				// GroupLayout is added last of the built-in entries.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new GroupLayout<ItemType>(false, false, false),
				});
				}
				// Reset and marker search are both skipped when DisableDefaultSort is true.
				if (!DisableDefaultSort)
				{
					foreach (var column in columns)
					{
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					foreach (AppendResult descriptor in ColumnSource.Columns)
					{
						// The scan ends at the first GroupMarker.
						if (descriptor is GroupMarker)
						{
							columns.Add(descriptor);
							break;
						}
					}
				}
				// Assigns the result to Items.
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Column set on ColumnSortChain, overriding CreateInstance and BuildColumns with the
		/// shared list.
		/// </summary>
		public class PrintShellView<ItemType> : FileListView10.ColumnSortChain<ItemType>
		{
			/// <summary>
			/// Parameterless form.
			/// </summary>
			public PrintShellView() : base() { }
			/// <summary>
			/// Three-flag form forwarded to ColumnSortChain.
			/// </summary>
			public PrintShellView(
				bool includeChildren,
				bool includeParent,
				bool includeSelf)
				: base(includeChildren, includeParent, includeSelf) { }
			/// <summary>
			/// Four-flag form; includeLocal is third.
			/// </summary>
			public PrintShellView(
				bool includeChildren,
				bool includeParent,
				bool includeLocal,
				bool includeSelf)
				: base(includeChildren, includeParent, includeLocal, includeSelf) { }
			
			/// <summary>
			/// CreateInstance returns a new PrintShellView with no arguments.
			/// </summary>
			public override AppendResult CreateInstance() { return new PrintShellView<ItemType>(); }
			/// <summary>
			/// Same build as ExpandedShellView, assigned to Items.
			/// </summary>
			protected override void BuildColumns()
			{
				var columns = new List<AppendResult>(new AppendResult[]{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false),
				});
				// Fifteen entries added when FileSystemSyncView is initialized.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new ArchiveShellItem<ItemType>(false, false, false, true),
					new ContextMenuItem<ItemType>(false, false, false, true),
					new CheckedMenuItem<ItemType>(true, false, false, true),
					new CompactShellRules<ItemType>(true, true, true, false),
					new BitrateLayout<ItemType>(true, false, false, false),
					new ChannelLayout<ItemType>(true, true, false, true),
					new ExportMenuEntry<ItemType>(false, false, true, false),
					new CodecLayout<ItemType>(false, false, true, false),
					new ArchiveMenuEntry<ItemType>(false, false, false, false),
					new DeferredShellItem<ItemType>(true, true, true, false),
					new CompactShellView<ItemType>(true, true, true, false),
					new ExtendedColumnLayout<ItemType>(true, true, false, false),
					new CompactColumnLayout<ItemType>(true, true, false, false),
					new DiscLayout<ItemType>(true, true, false, false),
					new ExtendedShellItem<ItemType>(true, true, false, true),
				});
				}
				// GroupLayout added under the same condition.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new GroupLayout<ItemType>(false, false, false),
				});
				}
				// Resets each entry's DisableDefaultSort only when this set's flag is false.
				if (!DisableDefaultSort)
				{
					foreach (var column in columns)
					{
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					foreach (AppendResult descriptor in ColumnSource.Columns)
					{
						// First GroupMarker only.
						if (descriptor is GroupMarker)
						{
							columns.Add(descriptor);
							break;
						}
					}
				}
				// Items receives the finished array.
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Column set on SystemFlagColumn, overriding CreateInstance and BuildColumns with the
		/// shared list.
		/// </summary>
		public class SearchShellView<ItemType> : FileListView10.SystemFlagColumn<ItemType>
		{
			/// <summary>
			/// Parameterless form.
			/// </summary>
			public SearchShellView() : base() { }
			/// <summary>
			/// Three-flag form forwarded to SystemFlagColumn.
			/// </summary>
			public SearchShellView(
				bool includeChildren,
				bool includeParent,
				bool includeSelf)
				: base(includeChildren, includeParent, includeSelf) { }
			/// <summary>
			/// Four-flag form forwarded to SystemFlagColumn.
			/// </summary>
			public SearchShellView(
				bool includeChildren,
				bool includeParent,
				bool includeLocal,
				bool includeSelf)
				: base(includeChildren, includeParent, includeLocal, includeSelf) { }
			
			/// <summary>
			/// Returns a new SearchShellView built without arguments.
			/// </summary>
			public override AppendResult CreateInstance() { return new SearchShellView<ItemType>(); }
			/// <summary>
			/// Builds the same ordered list as the other types and stores it in Items.
			/// </summary>
			protected override void BuildColumns()
			{
				var columns = new List<AppendResult>(new AppendResult[]{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false),
				});
				// Fifteen entries gated on FileSystemSyncView.IsInitialized.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new ArchiveShellItem<ItemType>(false, false, false, true),
					new ContextMenuItem<ItemType>(false, false, false, true),
					new CheckedMenuItem<ItemType>(true, false, false, true),
					new CompactShellRules<ItemType>(true, true, true, false),
					new BitrateLayout<ItemType>(true, false, false, false),
					new ChannelLayout<ItemType>(true, true, false, true),
					new ExportMenuEntry<ItemType>(false, false, true, false),
					new CodecLayout<ItemType>(false, false, true, false),
					new ArchiveMenuEntry<ItemType>(false, false, false, false),
					new DeferredShellItem<ItemType>(true, true, true, false),
					new CompactShellView<ItemType>(true, true, true, false),
					new ExtendedColumnLayout<ItemType>(true, true, false, false),
					new CompactColumnLayout<ItemType>(true, true, false, false),
					new DiscLayout<ItemType>(true, true, false, false),
					new ExtendedShellItem<ItemType>(true, true, false, true),
				});
				}
				// GroupLayout appended after them under the same flag.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]{
					new GroupLayout<ItemType>(false, false, false),
				});
				}
				// The entry reset and the marker search run only if DisableDefaultSort is false.
				if (!DisableDefaultSort)
				{
					foreach (var column in columns)
					{
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					foreach (AppendResult descriptor in ColumnSource.Columns)
					{
						if (descriptor is GroupMarker)
						{
							// Appends the first GroupMarker and stops.
							columns.Add(descriptor);
							break;
						}
					}
				}
				// Items ends with 4, 5, 20 or 21 entries.
				Items = columns.ToArray();
			}
		}
		
		public partial class DefaultColumnLayout<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
		{
			/// <summary>
			/// Unlike the types above, DefaultColumnLayout declares no build override among these
			/// members; it forwards constructors to TemporaryFlagColumn and overrides
			/// CreateInstance.
			/// </summary>
			public DefaultColumnLayout() : base() { }
			/// <summary>
			/// Three-flag form forwarded unchanged.
			/// </summary>
			public DefaultColumnLayout(
				bool includeChildren,
				bool includeParent,
				bool includeSelf)
				: base(includeChildren, includeParent, includeSelf) { }
			/// <summary>
			/// Four-flag form forwarded unchanged.
			/// </summary>
			public DefaultColumnLayout(
				bool includeChildren,
				bool includeParent,
				bool includeLocal,
				bool includeSelf)
				: base(includeChildren, includeParent, includeLocal, includeSelf) { }
			
			/// <summary>
			/// Returns a new DefaultColumnLayout made with the parameterless constructor.
			/// </summary>
			public override AppendResult CreateInstance() { return new DefaultColumnLayout<ItemType>(); }
		}
		#endregion ВложенныеТипы
	}
}
#pragma warning restore 1591
