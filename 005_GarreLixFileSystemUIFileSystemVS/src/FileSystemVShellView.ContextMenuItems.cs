/*
 * Nested generic entry types of FileSystemVShellView each assemble a fixed list of sibling entries
 * and publish it through Items. Every build override follows the same path: start from
 * unconditional entries, append further groups when FileSystemSyncView.IsInitialized is true,
 * then, only when the owner's DisableDefaultSort is false, clear that flag on every collected
 * entry and append the first GroupMarker found in ColumnSource.Columns. Each list leaves out the
 * owning type itself, so an entry never lists another instance of its own kind. The factory
 * overrides return a new instance from the parameterless constructor, and the other constructors
 * only pass their flags on to the base type.
 */
using System.Collections.Generic;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemVShellView : DependencyObject, IPagedDocument
	{
		#region INNERCLASS: ModeLayout
		public partial class ModeLayout<ItemType> : FileListView.PropertySortColumn<ItemType>
		{
			/// <summary>
			/// Assembles ModeLayout's child entries. Only BasicMenuItem is unconditional, so when
			/// FileSystemSyncView.IsInitialized is false the result holds that one entry, or two if
			/// a GroupMarker is appended at the end. With the flag true, the four blocks add 8, 3,
			/// 15 and 1 entries, giving 28 before the optional GroupMarker. Positions in Items
			/// follow the order of the AddRange calls, so moving a block shifts every entry after
			/// it.
			/// </summary>
			protected override void BuildColumns()
			{
				// Seeds the list with BasicMenuItem, passing false for all four flags. It is the
				// only entry this override adds regardless of the sync state.
				List<AppendResult> __items =
					new List<AppendResult>(new AppendResult[] {
						new FileSystemVShellView.BasicMenuItem<ItemType>(false, false, false, false),
					});
				// All four blocks test the same FileSystemSyncView.IsInitialized flag. If the flag
				// does not change during the call, the groups are added together or not at all.
				if (FileSystemSyncView.IsInitialized)
				{
					// Adds the eight entries from NewMenuEntry through PathLayout. Only
					// TypeLayout, LengthLayout and PathLayout pass true as the second argument.
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.NewMenuEntry<ItemType>(true, false, false, true),
							new FileSystemVShellView.ColumnLayout<ItemType>(true, false, false, true),
							new FileSystemVShellView.FileMenuEntry<ItemType>(true, false, false, true),
							new FileSystemVShellView.DateLayout<ItemType>(true, false, false, true),
							new FileSystemVShellView.TypeLayout<ItemType>(true, true, false, true),
							new FileSystemVShellView.LengthLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.HelpMenuEntry<ItemType>(true, false, false, false),
							new FileSystemVShellView.PathLayout<ItemType>(true, true, false, false),
						});
				}
				// Adds AttrLayout, ActionMenuItem and ComboColumn. Their four-argument
				// constructors below take pEnabled, pExpanded, pChecked and pVisible in that
				// order, so ComboColumn is created enabled and expanded, with the last two flags
				// false.
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.AttrLayout<ItemType>(true, false, false, false),
							new FileSystemVShellView.ActionMenuItem<ItemType>(true, false, false, false),
							new FileSystemVShellView.ComboColumn<ItemType>(true, true, false, false),
						});
				}
				// Adds fifteen entries. Only CompactShellRules, ExportMenuEntry, CodecLayout,
				// DeferredShellItem and CompactShellView pass true as the third argument.
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.ArchiveShellItem<ItemType>(false, false, false, true),
							new FileSystemVShellView.ContextMenuItem<ItemType>(false, false, false, true),
							new FileSystemVShellView.CheckedMenuItem<ItemType>(true, false, false, true),
							new FileSystemVShellView.CompactShellRules<ItemType>(true, true, true, false),
							new FileSystemVShellView.BitrateLayout<ItemType>(true, false, false, false),
							new FileSystemVShellView.ChannelLayout<ItemType>(true, true, false, true),
							new FileSystemVShellView.ExportMenuEntry<ItemType>(false, false, true, false),
							new FileSystemVShellView.CodecLayout<ItemType>(false, false, true, false),
							new FileSystemVShellView.ArchiveMenuEntry<ItemType>(false, false, false, false),
							new FileSystemVShellView.DeferredShellItem<ItemType>(true, true, true, false),
							new FileSystemVShellView.CompactShellView<ItemType>(true, true, true, false),
							new FileSystemVShellView.ExtendedColumnLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.CompactColumnLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.DiscLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.ExtendedShellItem<ItemType>(true, true, false, true),
						});
				}
				// GroupLayout is created through a three-argument constructor, unlike every other
				// entry in these lists.
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.GroupLayout<ItemType>(false, false, false),
						});
				}
				// The reset and the GroupMarker lookup run only when this owner's own
				// DisableDefaultSort is false. When it is true, each child keeps whatever value
				// its constructor left, and no GroupMarker is appended.
				if (!DisableDefaultSort)
				{
					// Clears the flag on every entry collected so far, so the children match their
					// owner's false setting.
					foreach (AppendResult __item in __items)
					{
						__item.DisableDefaultSort = false;
					}
					// A null ColumnSource skips the lookup and leaves the list as built.
					if (ColumnSource != null)
					{
						// Scans ColumnSource.Columns in order and stops at the first entry that is
						// a GroupMarker. If there is none, nothing is added.
						foreach (AppendResult __column in ColumnSource.Columns)
						{
							if (__column is GroupMarker)
							{
								// Adds the entry found in ColumnSource.Columns, not a new
								// instance, as the last element. Because this happens after the
								// reset loop, its DisableDefaultSort is left untouched.
								__items.Add(__column);
								// Leaving at the first match means at most one GroupMarker is
								// appended per build, even if ColumnSource.Columns holds several.
								break;
							}
						}
					}
				}
				// Replaces Items with an array built from the local list. A later build assigns a
				// fresh array instead of editing this one.
				Items = __items.ToArray();
			}
		}
		#endregion

		#region INNERCLASS: ListShellRules
		/// <summary>
		/// Entry type whose InitializeColumns differs from ModeLayout.BuildColumns mainly in making
		/// its ten leading entries, ModeLayout among them, unconditional.
		/// </summary>
		public class ListShellRules<ItemType> : FileListView9.MediaUriSortColumn<ItemType>
		{
			/// <summary>
			/// Parameterless constructor used by CreateInstance; the flags keep the base type's
			/// defaults.
			/// </summary>
			public ListShellRules()
			{
			}

			/// <summary>
			/// Three-flag form passes pEnabled, pExpanded and pVisible straight to the base
			/// constructor, with no pChecked value.
			/// </summary>
			public ListShellRules(bool pEnabled, bool pExpanded, bool pVisible)
				: base(pEnabled, pExpanded, pVisible)
			{
			}

			/// <summary>
			/// Four-flag form, matching the argument order used in the lists of this file.
			/// </summary>
			public ListShellRules(bool pEnabled, bool pExpanded, bool pChecked, bool pVisible)
				: base(pEnabled, pExpanded, pChecked, pVisible)
			{
			}

			/// <summary>
			/// Returns a new ListShellRules from the parameterless constructor. None of this
			/// instance's flags are passed to it.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileSystemVShellView.ListShellRules<ItemType>();
			}

			/// <summary>
			/// With FileSystemSyncView.IsInitialized false, the list holds only the ten
			/// unconditional entries. With it true, 3 + 15 + 1 more make 29, and a GroupMarker may
			/// add a thirtieth.
			/// </summary>
			protected override void InitializeColumns()
			{
				// These ten entries are added whatever the sync state. By contrast, ModeLayout's
				// own build adds only BasicMenuItem unconditionally.
				List<AppendResult> __items =
					new List<AppendResult>(new AppendResult[] {
						new FileSystemVShellView.BasicMenuItem<ItemType>(false, false, false, false),
						new FileSystemVShellView.NewMenuEntry<ItemType>(true, false, false, true),
						new FileSystemVShellView.ColumnLayout<ItemType>(true, false, false, true),
						new FileSystemVShellView.FileMenuEntry<ItemType>(true, false, false, true),
						new FileSystemVShellView.DateLayout<ItemType>(true, false, false, true),
						new FileSystemVShellView.TypeLayout<ItemType>(true, true, false, true),
						new FileSystemVShellView.LengthLayout<ItemType>(true, true, false, false),
						new FileSystemVShellView.HelpMenuEntry<ItemType>(true, false, false, false),
						new FileSystemVShellView.PathLayout<ItemType>(true, true, false, false),
						new FileSystemVShellView.ModeLayout<ItemType>(true, false, false, true),
					});
				// Same three entries, with the same flags, as the second block of
				// ModeLayout.BuildColumns.
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.AttrLayout<ItemType>(true, false, false, false),
							new FileSystemVShellView.ActionMenuItem<ItemType>(true, false, false, false),
							new FileSystemVShellView.ComboColumn<ItemType>(true, true, false, false),
						});
				}
				// The fifteen-entry group, identical in order and flags to the one in
				// ModeLayout.BuildColumns.
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.ArchiveShellItem<ItemType>(false, false, false, true),
							new FileSystemVShellView.ContextMenuItem<ItemType>(false, false, false, true),
							new FileSystemVShellView.CheckedMenuItem<ItemType>(true, false, false, true),
							new FileSystemVShellView.CompactShellRules<ItemType>(true, true, true, false),
							new FileSystemVShellView.BitrateLayout<ItemType>(true, false, false, false),
							new FileSystemVShellView.ChannelLayout<ItemType>(true, true, false, true),
							new FileSystemVShellView.ExportMenuEntry<ItemType>(false, false, true, false),
							new FileSystemVShellView.CodecLayout<ItemType>(false, false, true, false),
							new FileSystemVShellView.ArchiveMenuEntry<ItemType>(false, false, false, false),
							new FileSystemVShellView.DeferredShellItem<ItemType>(true, true, true, false),
							new FileSystemVShellView.CompactShellView<ItemType>(true, true, true, false),
							new FileSystemVShellView.ExtendedColumnLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.CompactColumnLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.DiscLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.ExtendedShellItem<ItemType>(true, true, false, true),
						});
				}
				// GroupLayout is always the last constructed entry, ahead of any GroupMarker
				// appended below.
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.GroupLayout<ItemType>(false, false, false),
						});
				}
				// Same reset and single GroupMarker append as in ModeLayout. Keep the loop before
				// the append so the entry taken from ColumnSource is not modified.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult __item in __items)
					{
						__item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult __column in ColumnSource.Columns)
						{
							if (__column is GroupMarker)
							{
								__items.Add(__column);
								break;
							}
						}
					}
				}
				// Publishes the finished list as a new array.
				Items = __items.ToArray();
			}
		}
		#endregion

		#region INNERCLASS: AttrLayout
		/// <summary>
		/// Entry type whose InitializeChildren list contains ActionMenuItem and ComboColumn but not
		/// AttrLayout itself.
		/// </summary>
		public class AttrLayout<ItemType> : FileListView9.FileIdEqualityFilter<ItemType>
		{
			/// <summary>
			/// Parameterless constructor, the one CreateInstance relies on.
			/// </summary>
			public AttrLayout()
			{
			}

			/// <summary>
			/// Three-flag constructor forwarding to FileIdEqualityFilter without a pChecked value.
			/// </summary>
			public AttrLayout(bool pEnabled, bool pExpanded, bool pVisible)
				: base(pEnabled, pExpanded, pVisible)
			{
			}

			/// <summary>
			/// Four-flag constructor. Every list in this file calls it as (true, false, false,
			/// false), that is, enabled only.
			/// </summary>
			public AttrLayout(bool pEnabled, bool pExpanded, bool pChecked, bool pVisible)
				: base(pEnabled, pExpanded, pChecked, pVisible)
			{
			}

			/// <summary>
			/// Returns a new AttrLayout built with default flags instead of this instance's values.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileSystemVShellView.AttrLayout<ItemType>();
			}

			/// <summary>
			/// Builds 10 unconditional entries, then 2 + 15 + 1 when the sync flag is set, for 28
			/// in total, plus an optional GroupMarker. With the flag false, the result is the 10
			/// entries, or 11 with a GroupMarker.
			/// </summary>
			protected override void InitializeChildren()
			{
				// The ten leading entries match ListShellRules, ModeLayout included.
				List<AppendResult> __items =
					new List<AppendResult>(new AppendResult[] {
						new FileSystemVShellView.BasicMenuItem<ItemType>(false, false, false, false),
						new FileSystemVShellView.NewMenuEntry<ItemType>(true, false, false, true),
						new FileSystemVShellView.ColumnLayout<ItemType>(true, false, false, true),
						new FileSystemVShellView.FileMenuEntry<ItemType>(true, false, false, true),
						new FileSystemVShellView.DateLayout<ItemType>(true, false, false, true),
						new FileSystemVShellView.TypeLayout<ItemType>(true, true, false, true),
						new FileSystemVShellView.LengthLayout<ItemType>(true, true, false, false),
						new FileSystemVShellView.HelpMenuEntry<ItemType>(true, false, false, false),
						new FileSystemVShellView.PathLayout<ItemType>(true, true, false, false),
						new FileSystemVShellView.ModeLayout<ItemType>(true, false, false, true),
					});
				// This block adds only two entries because AttrLayout is left out of its own list.
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.ActionMenuItem<ItemType>(true, false, false, false),
							new FileSystemVShellView.ComboColumn<ItemType>(true, true, false, false),
						});
				}
				// The fifteen-entry group, unchanged from the other builds.
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.ArchiveShellItem<ItemType>(false, false, false, true),
							new FileSystemVShellView.ContextMenuItem<ItemType>(false, false, false, true),
							new FileSystemVShellView.CheckedMenuItem<ItemType>(true, false, false, true),
							new FileSystemVShellView.CompactShellRules<ItemType>(true, true, true, false),
							new FileSystemVShellView.BitrateLayout<ItemType>(true, false, false, false),
							new FileSystemVShellView.ChannelLayout<ItemType>(true, true, false, true),
							new FileSystemVShellView.ExportMenuEntry<ItemType>(false, false, true, false),
							new FileSystemVShellView.CodecLayout<ItemType>(false, false, true, false),
							new FileSystemVShellView.ArchiveMenuEntry<ItemType>(false, false, false, false),
							new FileSystemVShellView.DeferredShellItem<ItemType>(true, true, true, false),
							new FileSystemVShellView.CompactShellView<ItemType>(true, true, true, false),
							new FileSystemVShellView.ExtendedColumnLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.CompactColumnLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.DiscLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.ExtendedShellItem<ItemType>(true, true, false, true),
						});
				}
				// Appends GroupLayout under the same sync condition as the earlier blocks.
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.GroupLayout<ItemType>(false, false, false),
						});
				}
				// Children are reset only when this AttrLayout's own DisableDefaultSort is false.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult __item in __items)
					{
						__item.DisableDefaultSort = false;
					}
					// The GroupMarker lookup is skipped when ColumnSource is null.
					if (ColumnSource != null)
					{
						foreach (AppendResult __column in ColumnSource.Columns)
						{
							if (__column is GroupMarker)
							{
								__items.Add(__column);
								break;
							}
						}
					}
				}
				// Stores the result as a new array in Items.
				Items = __items.ToArray();
			}
		}
		#endregion

		#region INNERCLASS: ActionMenuItem
		/// <summary>
		/// Entry type built like AttrLayout, but it overrides CreateCopy instead of CreateInstance
		/// and leaves itself, rather than AttrLayout, out of its list.
		/// </summary>
		public class ActionMenuItem<ItemType> : FileListView9.FileIdOrderFilter<ItemType>
		{
			/// <summary>
			/// Parameterless constructor used by CreateCopy.
			/// </summary>
			public ActionMenuItem()
			{
			}

			/// <summary>
			/// Forwards three flags to FileIdOrderFilter without a pChecked value.
			/// </summary>
			public ActionMenuItem(bool pEnabled, bool pExpanded, bool pVisible)
				: base(pEnabled, pExpanded, pVisible)
			{
			}

			/// <summary>
			/// Forwards all four flags. Callers in this file pass (true, false, false, false).
			/// </summary>
			public ActionMenuItem(bool pEnabled, bool pExpanded, bool pChecked, bool pVisible)
				: base(pEnabled, pExpanded, pChecked, pVisible)
			{
			}

			/// <summary>
			/// Returns a fresh ActionMenuItem from the parameterless constructor. No flags or child
			/// list from this instance are passed to it.
			/// </summary>
			public override AppendResult CreateCopy()
			{
				return new FileSystemVShellView.ActionMenuItem<ItemType>();
			}

			/// <summary>
			/// Gives 10 entries when FileSystemSyncView.IsInitialized is false and 28 when it is
			/// true, each count plus one if a GroupMarker is appended.
			/// </summary>
			protected override void InitializeChildren()
			{
				List<AppendResult> __items =
					new List<AppendResult>(new AppendResult[] {
						new FileSystemVShellView.BasicMenuItem<ItemType>(false, false, false, false),
						new FileSystemVShellView.NewMenuEntry<ItemType>(true, false, false, true),
						new FileSystemVShellView.ColumnLayout<ItemType>(true, false, false, true),
						new FileSystemVShellView.FileMenuEntry<ItemType>(true, false, false, true),
						new FileSystemVShellView.DateLayout<ItemType>(true, false, false, true),
						new FileSystemVShellView.TypeLayout<ItemType>(true, true, false, true),
						new FileSystemVShellView.LengthLayout<ItemType>(true, true, false, false),
						new FileSystemVShellView.HelpMenuEntry<ItemType>(true, false, false, false),
						new FileSystemVShellView.PathLayout<ItemType>(true, true, false, false),
						new FileSystemVShellView.ModeLayout<ItemType>(true, false, false, true),
					});
				// Contains only AttrLayout and ComboColumn; ActionMenuItem is omitted so it does
				// not appear in its own list.
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.AttrLayout<ItemType>(true, false, false, false),
							new FileSystemVShellView.ComboColumn<ItemType>(true, true, false, false),
						});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.ArchiveShellItem<ItemType>(false, false, false, true),
							new FileSystemVShellView.ContextMenuItem<ItemType>(false, false, false, true),
							new FileSystemVShellView.CheckedMenuItem<ItemType>(true, false, false, true),
							new FileSystemVShellView.CompactShellRules<ItemType>(true, true, true, false),
							new FileSystemVShellView.BitrateLayout<ItemType>(true, false, false, false),
							new FileSystemVShellView.ChannelLayout<ItemType>(true, true, false, true),
							new FileSystemVShellView.ExportMenuEntry<ItemType>(false, false, true, false),
							new FileSystemVShellView.CodecLayout<ItemType>(false, false, true, false),
							new FileSystemVShellView.ArchiveMenuEntry<ItemType>(false, false, false, false),
							new FileSystemVShellView.DeferredShellItem<ItemType>(true, true, true, false),
							new FileSystemVShellView.CompactShellView<ItemType>(true, true, true, false),
							new FileSystemVShellView.ExtendedColumnLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.CompactColumnLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.DiscLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.ExtendedShellItem<ItemType>(true, true, false, true),
						});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.GroupLayout<ItemType>(false, false, false),
						});
				}
				// Same rule as the other builds: the flag reset and GroupMarker append depend only
				// on this instance's DisableDefaultSort.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult __item in __items)
					{
						__item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult __column in ColumnSource.Columns)
						{
							if (__column is GroupMarker)
							{
								__items.Add(__column);
								break;
							}
						}
					}
				}
				// Publishes the list as a new array.
				Items = __items.ToArray();
			}
		}
		#endregion

		#region INNERCLASS: ComboColumn
		/// <summary>
		/// Entry type whose list holds AttrLayout and ActionMenuItem but not ComboColumn.
		/// </summary>
		public class ComboColumn<ItemType> : FileListView9.FileIdGroupFilter<ItemType>
		{
			/// <summary>
			/// Parameterless constructor, the one CreateCopy uses.
			/// </summary>
			public ComboColumn()
			{
			}

			/// <summary>
			/// Three-flag constructor forwarding to FileIdGroupFilter.
			/// </summary>
			public ComboColumn(bool pEnabled, bool pExpanded, bool pVisible)
				: base(pEnabled, pExpanded, pVisible)
			{
			}

			/// <summary>
			/// Four-flag constructor. Callers here pass (true, true, false, false), so ComboColumn
			/// is the only entry of the AttrLayout, ActionMenuItem and ComboColumn trio created
			/// expanded.
			/// </summary>
			public ComboColumn(bool pEnabled, bool pExpanded, bool pChecked, bool pVisible)
				: base(pEnabled, pExpanded, pChecked, pVisible)
			{
			}

			/// <summary>
			/// Returns a new ComboColumn with base-default flags.
			/// </summary>
			public override AppendResult CreateCopy()
			{
				return new FileSystemVShellView.ComboColumn<ItemType>();
			}

			/// <summary>
			/// Same counts as AttrLayout's build: 10 entries with the sync flag false, 28 with it
			/// true, plus at most one GroupMarker.
			/// </summary>
			protected override void InitializeChildren()
			{
				List<AppendResult> __items =
					new List<AppendResult>(new AppendResult[] {
						new FileSystemVShellView.BasicMenuItem<ItemType>(false, false, false, false),
						new FileSystemVShellView.NewMenuEntry<ItemType>(true, false, false, true),
						new FileSystemVShellView.ColumnLayout<ItemType>(true, false, false, true),
						new FileSystemVShellView.FileMenuEntry<ItemType>(true, false, false, true),
						new FileSystemVShellView.DateLayout<ItemType>(true, false, false, true),
						new FileSystemVShellView.TypeLayout<ItemType>(true, true, false, true),
						new FileSystemVShellView.LengthLayout<ItemType>(true, true, false, false),
						new FileSystemVShellView.HelpMenuEntry<ItemType>(true, false, false, false),
						new FileSystemVShellView.PathLayout<ItemType>(true, true, false, false),
						new FileSystemVShellView.ModeLayout<ItemType>(true, false, false, true),
					});
				// Omits ComboColumn, leaving AttrLayout followed by ActionMenuItem.
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.AttrLayout<ItemType>(true, false, false, false),
							new FileSystemVShellView.ActionMenuItem<ItemType>(true, false, false, false),
						});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.ArchiveShellItem<ItemType>(false, false, false, true),
							new FileSystemVShellView.ContextMenuItem<ItemType>(false, false, false, true),
							new FileSystemVShellView.CheckedMenuItem<ItemType>(true, false, false, true),
							new FileSystemVShellView.CompactShellRules<ItemType>(true, true, true, false),
							new FileSystemVShellView.BitrateLayout<ItemType>(true, false, false, false),
							new FileSystemVShellView.ChannelLayout<ItemType>(true, true, false, true),
							new FileSystemVShellView.ExportMenuEntry<ItemType>(false, false, true, false),
							new FileSystemVShellView.CodecLayout<ItemType>(false, false, true, false),
							new FileSystemVShellView.ArchiveMenuEntry<ItemType>(false, false, false, false),
							new FileSystemVShellView.DeferredShellItem<ItemType>(true, true, true, false),
							new FileSystemVShellView.CompactShellView<ItemType>(true, true, true, false),
							new FileSystemVShellView.ExtendedColumnLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.CompactColumnLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.DiscLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.ExtendedShellItem<ItemType>(true, true, false, true),
						});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.GroupLayout<ItemType>(false, false, false),
						});
				}
				// The reset loop runs before the GroupMarker append, so only constructed entries
				// have the flag cleared.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult __item in __items)
					{
						__item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult __column in ColumnSource.Columns)
						{
							if (__column is GroupMarker)
							{
								__items.Add(__column);
								break;
							}
						}
					}
				}
				// Stores the finished array in Items.
				Items = __items.ToArray();
			}
		}
		#endregion

		#region INNERCLASS: ArchiveShellItem
		/// <summary>
		/// Entry type with a shorter base list: BasicMenuItem plus AttrLayout, ActionMenuItem and
		/// ComboColumn, without the NewMenuEntry-through-ModeLayout entries.
		/// </summary>
		public class ArchiveShellItem<ItemType> : FileListView10.DateSort<ItemType>
		{
			/// <summary>
			/// Parameterless constructor used by CreateEmpty.
			/// </summary>
			public ArchiveShellItem()
			{
			}

			/// <summary>
			/// Three-flag constructor forwarding to DateSort.
			/// </summary>
			public ArchiveShellItem(bool pEnabled, bool pExpanded, bool pVisible)
				: base(pEnabled, pExpanded, pVisible)
			{
			}

			/// <summary>
			/// Four-flag constructor. Lists in this file call it as (false, false, false, true).
			/// </summary>
			public ArchiveShellItem(bool pEnabled, bool pExpanded, bool pChecked, bool pVisible)
				: base(pEnabled, pExpanded, pChecked, pVisible)
			{
			}

			/// <summary>
			/// Returns a new ArchiveShellItem from the parameterless constructor. Nothing from this
			/// instance is passed to it.
			/// </summary>
			public override AppendResult CreateEmpty()
			{
				return new FileSystemVShellView.ArchiveShellItem<ItemType>();
			}

			/// <summary>
			/// Builds 4 unconditional entries, then 14 + 1 when the sync flag is set, for 19, plus
			/// an optional GroupMarker. With the flag false, the result has 4 or 5 entries.
			/// </summary>
			protected override void BuildColumns()
			{
				// These four are added regardless of FileSystemSyncView.IsInitialized.
				List<AppendResult> __items =
					new List<AppendResult>(new AppendResult[] {
						new FileSystemVShellView.BasicMenuItem<ItemType>(false, false, false, false),
						new FileSystemVShellView.AttrLayout<ItemType>(true, false, false, false),
						new FileSystemVShellView.ActionMenuItem<ItemType>(true, false, false, false),
						new FileSystemVShellView.ComboColumn<ItemType>(true, true, false, false),
					});
				// Fourteen of the fifteen usual entries. ArchiveShellItem itself is left out, so
				// ContextMenuItem comes first.
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.ContextMenuItem<ItemType>(false, false, false, true),
							new FileSystemVShellView.CheckedMenuItem<ItemType>(true, false, false, true),
							new FileSystemVShellView.CompactShellRules<ItemType>(true, true, true, false),
							new FileSystemVShellView.BitrateLayout<ItemType>(true, false, false, false),
							new FileSystemVShellView.ChannelLayout<ItemType>(true, true, false, true),
							new FileSystemVShellView.ExportMenuEntry<ItemType>(false, false, true, false),
							new FileSystemVShellView.CodecLayout<ItemType>(false, false, true, false),
							new FileSystemVShellView.ArchiveMenuEntry<ItemType>(false, false, false, false),
							new FileSystemVShellView.DeferredShellItem<ItemType>(true, true, true, false),
							new FileSystemVShellView.CompactShellView<ItemType>(true, true, true, false),
							new FileSystemVShellView.ExtendedColumnLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.CompactColumnLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.DiscLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.ExtendedShellItem<ItemType>(true, true, false, true),
						});
				}
				// GroupLayout follows the fourteen entries under the same condition.
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.GroupLayout<ItemType>(false, false, false),
						});
				}
				// Clears the flag on all entries only when this owner's DisableDefaultSort is
				// false.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult __item in __items)
					{
						__item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult __column in ColumnSource.Columns)
						{
							if (__column is GroupMarker)
							{
								__items.Add(__column);
								break;
							}
						}
					}
				}
				// Publishes the list as a new array.
				Items = __items.ToArray();
			}
		}
		#endregion

		#region INNERCLASS: ContextMenuItem
		/// <summary>
		/// Entry type with the same short base list as ArchiveShellItem; its list includes
		/// ArchiveShellItem but leaves out ContextMenuItem itself.
		/// </summary>
		public class ContextMenuItem<ItemType> : FileListView10.HiddenFilter<ItemType>
		{
			/// <summary>
			/// Parameterless constructor used by CreateCopy.
			/// </summary>
			public ContextMenuItem()
			{
			}

			/// <summary>
			/// Forwards three flags to HiddenFilter.
			/// </summary>
			public ContextMenuItem(bool pEnabled, bool pExpanded, bool pVisible)
				: base(pEnabled, pExpanded, pVisible)
			{
			}

			/// <summary>
			/// Forwards four flags. Callers here pass (false, false, false, true).
			/// </summary>
			public ContextMenuItem(bool pEnabled, bool pExpanded, bool pChecked, bool pVisible)
				: base(pEnabled, pExpanded, pChecked, pVisible)
			{
			}

			/// <summary>
			/// Returns a fresh ContextMenuItem with base-default flags.
			/// </summary>
			public override AppendResult CreateCopy()
			{
				return new FileSystemVShellView.ContextMenuItem<ItemType>();
			}

			/// <summary>
			/// Yields 4 entries with the sync flag false and 19 with it true, each count plus one
			/// if a GroupMarker is found.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> __items =
					new List<AppendResult>(new AppendResult[] {
						new FileSystemVShellView.BasicMenuItem<ItemType>(false, false, false, false),
						new FileSystemVShellView.AttrLayout<ItemType>(true, false, false, false),
						new FileSystemVShellView.ActionMenuItem<ItemType>(true, false, false, false),
						new FileSystemVShellView.ComboColumn<ItemType>(true, true, false, false),
					});
				// ContextMenuItem is the entry dropped here, so ArchiveShellItem is followed
				// directly by CheckedMenuItem.
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.ArchiveShellItem<ItemType>(false, false, false, true),
							new FileSystemVShellView.CheckedMenuItem<ItemType>(true, false, false, true),
							new FileSystemVShellView.CompactShellRules<ItemType>(true, true, true, false),
							new FileSystemVShellView.BitrateLayout<ItemType>(true, false, false, false),
							new FileSystemVShellView.ChannelLayout<ItemType>(true, true, false, true),
							new FileSystemVShellView.ExportMenuEntry<ItemType>(false, false, true, false),
							new FileSystemVShellView.CodecLayout<ItemType>(false, false, true, false),
							new FileSystemVShellView.ArchiveMenuEntry<ItemType>(false, false, false, false),
							new FileSystemVShellView.DeferredShellItem<ItemType>(true, true, true, false),
							new FileSystemVShellView.CompactShellView<ItemType>(true, true, true, false),
							new FileSystemVShellView.ExtendedColumnLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.CompactColumnLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.DiscLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.ExtendedShellItem<ItemType>(true, true, false, true),
						});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.GroupLayout<ItemType>(false, false, false),
						});
				}
				// Only a false DisableDefaultSort on this owner triggers the reset and the
				// GroupMarker lookup.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult __item in __items)
					{
						__item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult __column in ColumnSource.Columns)
						{
							if (__column is GroupMarker)
							{
								__items.Add(__column);
								break;
							}
						}
					}
				}
				// Stores the result as a new array in Items.
				Items = __items.ToArray();
			}
		}
		#endregion

		#region INNERCLASS: CheckedMenuItem
		/// <summary>
		/// Entry type with the same short base list; its list includes ArchiveShellItem and
		/// ContextMenuItem but not CheckedMenuItem.
		/// </summary>
		public class CheckedMenuItem<ItemType> : FileListView10.FolderFilter<ItemType>
		{
			/// <summary>
			/// Parameterless constructor, the one CreateCopy uses.
			/// </summary>
			public CheckedMenuItem()
			{
			}

			/// <summary>
			/// Three-flag constructor forwarding to FolderFilter.
			/// </summary>
			public CheckedMenuItem(bool pEnabled, bool pExpanded, bool pVisible)
				: base(pEnabled, pExpanded, pVisible)
			{
			}

			/// <summary>
			/// Four-flag constructor. Lists here pass (true, false, false, true).
			/// </summary>
			public CheckedMenuItem(bool pEnabled, bool pExpanded, bool pChecked, bool pVisible)
				: base(pEnabled, pExpanded, pChecked, pVisible)
			{
			}

			/// <summary>
			/// Returns a new CheckedMenuItem from the parameterless constructor.
			/// </summary>
			public override AppendResult CreateCopy()
			{
				return new FileSystemVShellView.CheckedMenuItem<ItemType>();
			}

			/// <summary>
			/// Same 4 and 19 entry counts as ContextMenuItem's build, plus at most one GroupMarker.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> __items =
					new List<AppendResult>(new AppendResult[] {
						new FileSystemVShellView.BasicMenuItem<ItemType>(false, false, false, false),
						new FileSystemVShellView.AttrLayout<ItemType>(true, false, false, false),
						new FileSystemVShellView.ActionMenuItem<ItemType>(true, false, false, false),
						new FileSystemVShellView.ComboColumn<ItemType>(true, true, false, false),
					});
				// Omits CheckedMenuItem, so ContextMenuItem is followed directly by
				// CompactShellRules.
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.ArchiveShellItem<ItemType>(false, false, false, true),
							new FileSystemVShellView.ContextMenuItem<ItemType>(false, false, false, true),
							new FileSystemVShellView.CompactShellRules<ItemType>(true, true, true, false),
							new FileSystemVShellView.BitrateLayout<ItemType>(true, false, false, false),
							new FileSystemVShellView.ChannelLayout<ItemType>(true, true, false, true),
							new FileSystemVShellView.ExportMenuEntry<ItemType>(false, false, true, false),
							new FileSystemVShellView.CodecLayout<ItemType>(false, false, true, false),
							new FileSystemVShellView.ArchiveMenuEntry<ItemType>(false, false, false, false),
							new FileSystemVShellView.DeferredShellItem<ItemType>(true, true, true, false),
							new FileSystemVShellView.CompactShellView<ItemType>(true, true, true, false),
							new FileSystemVShellView.ExtendedColumnLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.CompactColumnLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.DiscLayout<ItemType>(true, true, false, false),
							new FileSystemVShellView.ExtendedShellItem<ItemType>(true, true, false, true),
						});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					__items.AddRange(
						new AppendResult[] {
							new FileSystemVShellView.GroupLayout<ItemType>(false, false, false),
						});
				}
				// The GroupMarker, if any, is appended only after the reset loop and keeps its own
				// flag.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult __item in __items)
					{
						__item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult __column in ColumnSource.Columns)
						{
							if (__column is GroupMarker)
							{
								__items.Add(__column);
								break;
							}
						}
					}
				}
				// Publishes the list as a new array.
				Items = __items.ToArray();
			}
		}
		#endregion

		#region INNERCLASS: CompactShellRules
		public partial class CompactShellRules<ItemType> : FileListView10.ExtensionSort<ItemType>
		{
			/// <summary>
			/// Parameterless constructor used by CreateCopy. This part of the class declares no
			/// build override of its own.
			/// </summary>
			public CompactShellRules()
			{
			}

			/// <summary>
			/// Three-flag constructor passing pEnabled, pExpanded and pVisible to ExtensionSort
			/// unchanged.
			/// </summary>
			public CompactShellRules(bool pEnabled, bool pExpanded, bool pVisible)
				: base(pEnabled, pExpanded, pVisible)
			{
			}

			/// <summary>
			/// Four-flag constructor, called from every list above as (true, true, true, false).
			/// </summary>
			public CompactShellRules(bool pEnabled, bool pExpanded, bool pChecked, bool pVisible)
				: base(pEnabled, pExpanded, pChecked, pVisible)
			{
			}

			/// <summary>
			/// Returns a new CompactShellRules with base-default flags.
			/// </summary>
			public override AppendResult CreateCopy()
			{
				return new FileSystemVShellView.CompactShellRules<ItemType>();
			}
		}
		#endregion
	}
}
