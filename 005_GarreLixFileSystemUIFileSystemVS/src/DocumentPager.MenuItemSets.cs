/*
 * Builds the menu sets nested in DocumentPager, each a generic subclass of a FileListView10 base
 * type that assembles an ordered array of AppendResult entries and stores it in Items. Each build
 * override puts a ColumnFlags entry first. It adds sibling sets and panes while
 * FileSystemSyncView.IsInitialized is true, then a FooterPane under the same test. Unless the
 * set's own DisableDefaultSort is true, it then clears that flag on every collected entry and
 * appends a GroupMarker column taken from ColumnSource. Every list shown leaves out the set's own
 * type, and every copy method returns a new instance made with the parameterless constructor.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Data.Linq;

#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class DocumentPager : DependencyObject, IPagedDocument
	{
		public partial class ExtendedMenuItems<ItemType> : FileListView10.ExtensionSort<ItemType>
		{
			/// <summary>
			/// Returns a new ExtendedMenuItems made with the parameterless constructor. Nothing
			/// from this instance, such as Items, DisableDefaultSort or constructor flags, is
			/// passed to the copy.
			/// </summary>
			public override AppendResult CreateCopy()
			{
				return new DocumentPager.ExtendedMenuItems<ItemType>();
			}
			/// <summary>
			/// Fills Items in a fixed order: ColumnFlags, then fourteen sibling sets and panes,
			/// then FooterPane, then possibly one GroupMarker column. Trace: with IsInitialized
			/// true and a marker found, Items holds 1 + 14 + 1 + 1 = 17 entries. With IsInitialized
			/// false it holds ColumnFlags alone, or ColumnFlags and the marker.
			/// </summary>
			protected override void BuildItems()
			{
				// ColumnFlags is added unconditionally, so after this method Items is never empty,
				// whatever IsInitialized and ColumnSource hold.
				var items = new List<AppendResult>
				{
					new DocumentPager.ColumnFlags<ItemType>(false, false, false, false),
				};
			
				// The sibling entries are created only while FileSystemSyncView.IsInitialized is
				// true. This list holds every sibling but ExtendedMenuItems itself.
				if (FileSystemSyncView.IsInitialized)
				{
					// Each entry type gets the same flag values in every list of this file; for
					// example, HiddenMenuItems always gets (true, true, false, true) and
					// FilterPane (true, true, false, true). Changing one occurrence makes that
					// type differ between sets.
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FileSortSetMinimal<ItemType>(false, false, false, true), 
						new DocumentPager.FileSortSetNamed<ItemType>(false, false, false, true), 
						new DocumentPager.FileSortSetExtended<ItemType>(true, false, false, true), 
						new DocumentPager.ReadOnlyMenuItems<ItemType>(true, false, false, false), 
						new DocumentPager.HiddenMenuItems<ItemType>(true, true, false, true), 
						new DocumentPager.ArchivedMenuItems<ItemType>(false, false, true, false), 
						new DocumentPager.SharedMenuItems<ItemType>(false, false, true, false), 
						new DocumentPager.TrashMenuItems<ItemType>(false, false, false, false), 
						new DocumentPager.FavoriteMenuItems<ItemType>(true, true, true, false), 
						new DocumentPager.ToolbarPane<ItemType>(true, true, true, false), 
						new DocumentPager.HistoryPane<ItemType>(true, true, false, false), 
						new DocumentPager.SummaryPane<ItemType>(true, true, false, false), 
						new DocumentPager.PropertiesPane<ItemType>(true, true, false, false), 
						new DocumentPager.FilterPane<ItemType>(true, true, false, true), 
					});
				}
			
				// The property is read a second time here, so FooterPane depends only on this
				// read. If it were false above and true here, the footer would directly follow
				// ColumnFlags.
				if (FileSystemSyncView.IsInitialized)
				{
					// FooterPane takes three flags where the other entries take four, and it
					// always lands after FilterPane when both are added.
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FooterPane<ItemType>(false, false, false), 
					});
				}
			
				// When this set's own DisableDefaultSort is true, the reset and the GroupMarker
				// lookup are both skipped. Each entry keeps the flag it had after construction,
				// and no column is appended.
				if (!DisableDefaultSort)
				{
					// Runs before any GroupMarker is appended, so only entries built in this
					// method are reset. The column taken from ColumnSource keeps its own
					// DisableDefaultSort value.
					foreach (var item in items)
						item.DisableDefaultSort = false;
			
					// A null ColumnSource means no marker is added. Otherwise the foreach casts
					// each element of Columns to AppendResult, so Columns must hold only
					// AppendResult objects or the cast throws InvalidCastException.
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker)
							{
								// Only the first GroupMarker in column order is taken. The break
								// stops the scan, so at most one is appended even if several
								// columns qualify.
								items.Add(item);
								break;
							}
				}
			
				// ToArray copies the list into a fresh array, so later list changes do not reach
				// Items. Each call overwrites Items, and the appended GroupMarker stays in
				// ColumnSource.Columns as well.
				Items = items.ToArray();
			
			}
		}

		/// <summary>
		/// Menu set based on FileListView10.SortChain. Its list has fifteen siblings: the fourteen
		/// used by ExtendedMenuItems plus an ExtendedMenuItems entry placed right after the three
		/// FileSortSet entries.
		/// </summary>
		public class CompactMenuItems<TItem> : FileListView10.SortChain<TItem>
		{
			/// <summary>
			/// The parameterless constructor leaves all base state at its defaults; CreateCopy
			/// relies on it.
			/// </summary>
			public CompactMenuItems()
			{
			}
			
			/// <summary>
			/// The three- and four-flag constructors forward their arguments unchanged to the base
			/// and store nothing here.
			/// </summary>
			public CompactMenuItems(bool first, bool second, bool last) : base(first, second, last)
			{
			}
			
			public CompactMenuItems(bool first, bool second, bool third, bool last) : base(first, second, third, last)
			{
			}
			
			/// <summary>
			/// Overrides CreateCopy as ExtendedMenuItems does, while the sets further down override
			/// Clone instead.
			/// </summary>
			public override AppendResult CreateCopy()
			{
				return new DocumentPager.CompactMenuItems<TItem>();
			}
			/// <summary>
			/// InitializeSteps is the override that fills Items here. Trace: with IsInitialized
			/// true and a GroupMarker in ColumnSource, Items ends with 1 + 15 + 1 + 1 = 18 entries.
			/// </summary>
			protected override void InitializeSteps()
			{
				var items = new List<AppendResult>
				{
					new DocumentPager.ColumnFlags<TItem>(false, false, false, false),
				};
			
				// Differs from the ExtendedMenuItems list only by the added ExtendedMenuItems
				// entry, built with (true, true, true, false).
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FileSortSetMinimal<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetNamed<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetExtended<TItem>(true, false, false, true), 
						new DocumentPager.ExtendedMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.ReadOnlyMenuItems<TItem>(true, false, false, false), 
						new DocumentPager.HiddenMenuItems<TItem>(true, true, false, true), 
						new DocumentPager.ArchivedMenuItems<TItem>(false, false, true, false), 
						new DocumentPager.SharedMenuItems<TItem>(false, false, true, false), 
						new DocumentPager.TrashMenuItems<TItem>(false, false, false, false), 
						new DocumentPager.FavoriteMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.ToolbarPane<TItem>(true, true, true, false), 
						new DocumentPager.HistoryPane<TItem>(true, true, false, false), 
						new DocumentPager.SummaryPane<TItem>(true, true, false, false), 
						new DocumentPager.PropertiesPane<TItem>(true, true, false, false), 
						new DocumentPager.FilterPane<TItem>(true, true, false, true), 
					});
				}
			
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FooterPane<TItem>(false, false, false), 
					});
				}
			
				if (!DisableDefaultSort)
				{
					// Entries from the lists above whose constructors set DisableDefaultSort are
					// cleared here whenever this set's own flag is false.
					foreach (var item in items)
						item.DisableDefaultSort = false;
			
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker)
							{
								// The added entry is the column object read from ColumnSource, not
								// a newly built entry like the others in the list.
								items.Add(item);
								break;
							}
				}
			
				// Items is assigned even when only ColumnFlags was collected, so a set built
				// before FileSystemSyncView is initialized still gets a one-entry array.
				Items = items.ToArray();
			
			}
		}

		/// <summary>
		/// Menu set based on FileListView10.ArchiveFilter2. Its list drops ReadOnlyMenuItems and
		/// keeps ExtendedMenuItems, fourteen siblings in all.
		/// </summary>
		public class ReadOnlyMenuItems<TItem> : FileListView10.ArchiveFilter2<TItem>
		{
			public ReadOnlyMenuItems()
			{
			}
			
			public ReadOnlyMenuItems(bool first, bool second, bool last) : base(first, second, last)
			{
			}
			
			public ReadOnlyMenuItems(bool first, bool second, bool third, bool last) : base(first, second, third, last)
			{
			}
			
			/// <summary>
			/// From this set on, the copy method is Clone. It still uses the parameterless
			/// constructor, so flags such as (true, false, false, false), which the sibling lists
			/// pass to ReadOnlyMenuItems, are not reproduced in the clone.
			/// </summary>
			public override AppendResult Clone()
			{
				return new DocumentPager.ReadOnlyMenuItems<TItem>();
			}
			/// <summary>
			/// Trace: 1 + 14 + 1 = 16 entries when IsInitialized is true, and 17 if a GroupMarker
			/// is also appended.
			/// </summary>
			protected override void InitializeSteps()
			{
				var items = new List<AppendResult>
				{
					new DocumentPager.ColumnFlags<TItem>(false, false, false, false),
				};
			
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FileSortSetMinimal<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetNamed<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetExtended<TItem>(true, false, false, true), 
						new DocumentPager.ExtendedMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.HiddenMenuItems<TItem>(true, true, false, true), 
						new DocumentPager.ArchivedMenuItems<TItem>(false, false, true, false), 
						new DocumentPager.SharedMenuItems<TItem>(false, false, true, false), 
						new DocumentPager.TrashMenuItems<TItem>(false, false, false, false), 
						new DocumentPager.FavoriteMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.ToolbarPane<TItem>(true, true, true, false), 
						new DocumentPager.HistoryPane<TItem>(true, true, false, false), 
						new DocumentPager.SummaryPane<TItem>(true, true, false, false), 
						new DocumentPager.PropertiesPane<TItem>(true, true, false, false), 
						new DocumentPager.FilterPane<TItem>(true, true, false, true), 
					});
				}
			
				// With IsInitialized false both blocks are skipped, leaving ColumnFlags as the
				// only built entry before the GroupMarker step.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FooterPane<TItem>(false, false, false), 
					});
				}
			
				if (!DisableDefaultSort)
				{
					foreach (var item in items)
						item.DisableDefaultSort = false;
			
					// At most one GroupMarker is appended, the first found.
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
				}
			
				Items = items.ToArray();
			
			}
		}

		/// <summary>
		/// Menu set based on FileListView10.CreateTimeSort. Its list drops HiddenMenuItems and
		/// holds fourteen siblings, with ReadOnlyMenuItems directly followed by ArchivedMenuItems.
		/// </summary>
		public class HiddenMenuItems<TItem> : FileListView10.CreateTimeSort<TItem>
		{
			public HiddenMenuItems()
			{
			}
			
			public HiddenMenuItems(bool first, bool second, bool last) : base(first, second, last)
			{
			}
			
			public HiddenMenuItems(bool first, bool second, bool third, bool last) : base(first, second, third, last)
			{
			}
			
			public override AppendResult Clone()
			{
				return new DocumentPager.HiddenMenuItems<TItem>();
			}
			/// <summary>
			/// Same assembly order as the other sets: ColumnFlags, siblings, FooterPane, then the
			/// DisableDefaultSort step. That gives 16 entries when initialized, or 17 with a
			/// marker.
			/// </summary>
			protected override void InitializeSteps()
			{
				var items = new List<AppendResult>
				{
					new DocumentPager.ColumnFlags<TItem>(false, false, false, false),
				};
			
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FileSortSetMinimal<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetNamed<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetExtended<TItem>(true, false, false, true), 
						new DocumentPager.ExtendedMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.ReadOnlyMenuItems<TItem>(true, false, false, false), 
						new DocumentPager.ArchivedMenuItems<TItem>(false, false, true, false), 
						new DocumentPager.SharedMenuItems<TItem>(false, false, true, false), 
						new DocumentPager.TrashMenuItems<TItem>(false, false, false, false), 
						new DocumentPager.FavoriteMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.ToolbarPane<TItem>(true, true, true, false), 
						new DocumentPager.HistoryPane<TItem>(true, true, false, false), 
						new DocumentPager.SummaryPane<TItem>(true, true, false, false), 
						new DocumentPager.PropertiesPane<TItem>(true, true, false, false), 
						new DocumentPager.FilterPane<TItem>(true, true, false, true), 
					});
				}
			
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FooterPane<TItem>(false, false, false), 
					});
				}
			
				// The reset must stay inside this test; moving it out would also clear the flag on
				// entries of a set whose own DisableDefaultSort is true.
				if (!DisableDefaultSort)
				{
					foreach (var item in items)
						item.DisableDefaultSort = false;
			
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
				}
			
				Items = items.ToArray();
			
			}
		}

		/// <summary>
		/// Menu set based on FileListView10.IsDirectorySort. No list in this file creates a
		/// PinnedMenuItems, and its own list equals the fifteen-sibling list of CompactMenuItems.
		/// </summary>
		public class PinnedMenuItems<TItem> : FileListView10.IsDirectorySort<TItem>
		{
			public PinnedMenuItems()
			{
			}
			
			public PinnedMenuItems(bool first, bool second, bool last) : base(first, second, last)
			{
			}
			
			public PinnedMenuItems(bool first, bool second, bool third, bool last) : base(first, second, third, last)
			{
			}
			
			public override AppendResult Clone()
			{
				return new DocumentPager.PinnedMenuItems<TItem>();
			}
			/// <summary>
			/// InitializeChain fills Items for this base. Trace: 1 + 15 + 1 = 17 entries when
			/// initialized, and 18 with a GroupMarker.
			/// </summary>
			protected override void InitializeChain()
			{
				var items = new List<AppendResult>
				{
					new DocumentPager.ColumnFlags<TItem>(false, false, false, false),
				};
			
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FileSortSetMinimal<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetNamed<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetExtended<TItem>(true, false, false, true), 
						new DocumentPager.ExtendedMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.ReadOnlyMenuItems<TItem>(true, false, false, false), 
						new DocumentPager.HiddenMenuItems<TItem>(true, true, false, true), 
						new DocumentPager.ArchivedMenuItems<TItem>(false, false, true, false), 
						new DocumentPager.SharedMenuItems<TItem>(false, false, true, false), 
						new DocumentPager.TrashMenuItems<TItem>(false, false, false, false), 
						new DocumentPager.FavoriteMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.ToolbarPane<TItem>(true, true, true, false), 
						new DocumentPager.HistoryPane<TItem>(true, true, false, false), 
						new DocumentPager.SummaryPane<TItem>(true, true, false, false), 
						new DocumentPager.PropertiesPane<TItem>(true, true, false, false), 
						new DocumentPager.FilterPane<TItem>(true, true, false, true), 
					});
				}
			
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FooterPane<TItem>(false, false, false), 
					});
				}
			
				if (!DisableDefaultSort)
				{
					foreach (var item in items)
						item.DisableDefaultSort = false;
			
					// Only the first GroupMarker is appended, because of the break.
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
				}
			
				Items = items.ToArray();
			
			}
		}

		/// <summary>
		/// Menu set based on FileListView10.FileExistsFilter. Its list drops ArchivedMenuItems, so
		/// HiddenMenuItems is followed directly by SharedMenuItems; fourteen siblings in all.
		/// </summary>
		public class ArchivedMenuItems<TItem> : FileListView10.FileExistsFilter<TItem>
		{
			public ArchivedMenuItems()
			{
			}
			
			public ArchivedMenuItems(bool first, bool second, bool last) : base(first, second, last)
			{
			}
			
			public ArchivedMenuItems(bool first, bool second, bool third, bool last) : base(first, second, third, last)
			{
			}
			
			public override AppendResult Clone()
			{
				return new DocumentPager.ArchivedMenuItems<TItem>();
			}
			/// <summary>
			/// Also overrides InitializeChain. Initialized, it yields 16 entries, or 17 when
			/// DisableDefaultSort is false and ColumnSource has a GroupMarker.
			/// </summary>
			protected override void InitializeChain()
			{
				var items = new List<AppendResult>
				{
					new DocumentPager.ColumnFlags<TItem>(false, false, false, false),
				};
			
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FileSortSetMinimal<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetNamed<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetExtended<TItem>(true, false, false, true), 
						new DocumentPager.ExtendedMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.ReadOnlyMenuItems<TItem>(true, false, false, false), 
						new DocumentPager.HiddenMenuItems<TItem>(true, true, false, true), 
						new DocumentPager.SharedMenuItems<TItem>(false, false, true, false), 
						new DocumentPager.TrashMenuItems<TItem>(false, false, false, false), 
						new DocumentPager.FavoriteMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.ToolbarPane<TItem>(true, true, true, false), 
						new DocumentPager.HistoryPane<TItem>(true, true, false, false), 
						new DocumentPager.SummaryPane<TItem>(true, true, false, false), 
						new DocumentPager.PropertiesPane<TItem>(true, true, false, false), 
						new DocumentPager.FilterPane<TItem>(true, true, false, true), 
					});
				}
			
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FooterPane<TItem>(false, false, false), 
					});
				}
			
				if (!DisableDefaultSort)
				{
					foreach (var item in items)
						item.DisableDefaultSort = false;
			
					// With a non-null ColumnSource that has no GroupMarker, the loop ends without
					// adding anything and the count stays at 16 or 1.
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
				}
			
				Items = items.ToArray();
			
			}
		}

		/// <summary>
		/// Menu set based on FileListView10.CreatedSort. Its list drops SharedMenuItems, so
		/// ArchivedMenuItems is followed directly by TrashMenuItems.
		/// </summary>
		public class SharedMenuItems<TItem> : FileListView10.CreatedSort<TItem>
		{
			public SharedMenuItems()
			{
			}
			
			public SharedMenuItems(bool first, bool second, bool last) : base(first, second, last)
			{
			}
			
			public SharedMenuItems(bool first, bool second, bool third, bool last) : base(first, second, third, last)
			{
			}
			
			public override AppendResult Clone()
			{
				return new DocumentPager.SharedMenuItems<TItem>();
			}
			/// <summary>
			/// Trace: with IsInitialized true, 16 entries, or 17 with a marker. With it false, 1 or
			/// 2.
			/// </summary>
			protected override void InitializeChain()
			{
				var items = new List<AppendResult>
				{
					new DocumentPager.ColumnFlags<TItem>(false, false, false, false),
				};
			
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FileSortSetMinimal<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetNamed<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetExtended<TItem>(true, false, false, true), 
						new DocumentPager.ExtendedMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.ReadOnlyMenuItems<TItem>(true, false, false, false), 
						new DocumentPager.HiddenMenuItems<TItem>(true, true, false, true), 
						new DocumentPager.ArchivedMenuItems<TItem>(false, false, true, false), 
						new DocumentPager.TrashMenuItems<TItem>(false, false, false, false), 
						new DocumentPager.FavoriteMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.ToolbarPane<TItem>(true, true, true, false), 
						new DocumentPager.HistoryPane<TItem>(true, true, false, false), 
						new DocumentPager.SummaryPane<TItem>(true, true, false, false), 
						new DocumentPager.PropertiesPane<TItem>(true, true, false, false), 
						new DocumentPager.FilterPane<TItem>(true, true, false, true), 
					});
				}
			
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FooterPane<TItem>(false, false, false), 
					});
				}
			
				if (!DisableDefaultSort)
				{
					foreach (var item in items)
						item.DisableDefaultSort = false;
			
					// At most one extension entry is added, the first GroupMarker in column
					// order.
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
				}
			
				Items = items.ToArray();
			
			}
		}

		/// <summary>
		/// Menu set based on FileListView10.AccessedSort. Its list drops TrashMenuItems, so
		/// SharedMenuItems is followed directly by FavoriteMenuItems.
		/// </summary>
		public class TrashMenuItems<TItem> : FileListView10.AccessedSort<TItem>
		{
			public TrashMenuItems()
			{
			}
			
			public TrashMenuItems(bool first, bool second, bool last) : base(first, second, last)
			{
			}
			
			public TrashMenuItems(bool first, bool second, bool third, bool last) : base(first, second, third, last)
			{
			}
			
			public override AppendResult Clone()
			{
				return new DocumentPager.TrashMenuItems<TItem>();
			}
			/// <summary>
			/// BuildFilters is the override that fills Items for this base, following the same
			/// order and counts as the other fourteen-sibling sets.
			/// </summary>
			protected override void BuildFilters()
			{
				var items = new List<AppendResult>
				{
					new DocumentPager.ColumnFlags<TItem>(false, false, false, false),
				};
			
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FileSortSetMinimal<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetNamed<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetExtended<TItem>(true, false, false, true), 
						new DocumentPager.ExtendedMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.ReadOnlyMenuItems<TItem>(true, false, false, false), 
						new DocumentPager.HiddenMenuItems<TItem>(true, true, false, true), 
						new DocumentPager.ArchivedMenuItems<TItem>(false, false, true, false), 
						new DocumentPager.SharedMenuItems<TItem>(false, false, true, false), 
						new DocumentPager.FavoriteMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.ToolbarPane<TItem>(true, true, true, false), 
						new DocumentPager.HistoryPane<TItem>(true, true, false, false), 
						new DocumentPager.SummaryPane<TItem>(true, true, false, false), 
						new DocumentPager.PropertiesPane<TItem>(true, true, false, false), 
						new DocumentPager.FilterPane<TItem>(true, true, false, true), 
					});
				}
			
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FooterPane<TItem>(false, false, false), 
					});
				}
			
				// The GroupMarker, when found, is always the last entry, after FooterPane, because
				// it is appended only after both IsInitialized blocks.
				if (!DisableDefaultSort)
				{
					foreach (var item in items)
						item.DisableDefaultSort = false;
			
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
				}
			
				Items = items.ToArray();
			
			}
		}

		/// <summary>
		/// Menu set based on FileListView10.ArchiveFilter. Like PinnedMenuItems, it is never
		/// created by another list here, and its own list holds the same fifteen siblings as
		/// CompactMenuItems.
		/// </summary>
		public class RecentMenuItems<TItem> : FileListView10.ArchiveFilter<TItem>
		{
			public RecentMenuItems()
			{
			}
			
			public RecentMenuItems(bool first, bool second, bool last) : base(first, second, last)
			{
			}
			
			public RecentMenuItems(bool first, bool second, bool third, bool last) : base(first, second, third, last)
			{
			}
			
			public override AppendResult Clone()
			{
				return new DocumentPager.RecentMenuItems<TItem>();
			}
			/// <summary>
			/// Trace: 1 + 15 + 1 = 17 entries when initialized, 18 with a marker, and 1 or 2 when
			/// not initialized.
			/// </summary>
			protected override void BuildFilters()
			{
				var items = new List<AppendResult>
				{
					new DocumentPager.ColumnFlags<TItem>(false, false, false, false),
				};
			
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FileSortSetMinimal<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetNamed<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetExtended<TItem>(true, false, false, true), 
						new DocumentPager.ExtendedMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.ReadOnlyMenuItems<TItem>(true, false, false, false), 
						new DocumentPager.HiddenMenuItems<TItem>(true, true, false, true), 
						new DocumentPager.ArchivedMenuItems<TItem>(false, false, true, false), 
						new DocumentPager.SharedMenuItems<TItem>(false, false, true, false), 
						new DocumentPager.TrashMenuItems<TItem>(false, false, false, false), 
						new DocumentPager.FavoriteMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.ToolbarPane<TItem>(true, true, true, false), 
						new DocumentPager.HistoryPane<TItem>(true, true, false, false), 
						new DocumentPager.SummaryPane<TItem>(true, true, false, false), 
						new DocumentPager.PropertiesPane<TItem>(true, true, false, false), 
						new DocumentPager.FilterPane<TItem>(true, true, false, true), 
					});
				}
			
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FooterPane<TItem>(false, false, false), 
					});
				}
			
				if (!DisableDefaultSort)
				{
					foreach (var item in items)
						item.DisableDefaultSort = false;
			
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
				}
			
				Items = items.ToArray();
			
			}
		}

		/// <summary>
		/// Menu set based on FileListView10.AttributeSort. Its list drops FavoriteMenuItems, so
		/// TrashMenuItems is followed directly by ToolbarPane.
		/// </summary>
		public class FavoriteMenuItems<TItem> : FileListView10.AttributeSort<TItem>
		{
			public FavoriteMenuItems()
			{
			}
			
			public FavoriteMenuItems(bool first, bool second, bool last) : base(first, second, last)
			{
			}
			
			public FavoriteMenuItems(bool first, bool second, bool third, bool last) : base(first, second, third, last)
			{
			}
			
			public override AppendResult Clone()
			{
				return new DocumentPager.FavoriteMenuItems<TItem>();
			}
			/// <summary>
			/// Same build order, giving 16 entries when initialized or 17 with a GroupMarker.
			/// </summary>
			protected override void BuildFilters()
			{
				var items = new List<AppendResult>
				{
					new DocumentPager.ColumnFlags<TItem>(false, false, false, false),
				};
			
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FileSortSetMinimal<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetNamed<TItem>(false, false, false, true), 
						new DocumentPager.FileSortSetExtended<TItem>(true, false, false, true), 
						new DocumentPager.ExtendedMenuItems<TItem>(true, true, true, false), 
						new DocumentPager.ReadOnlyMenuItems<TItem>(true, false, false, false), 
						new DocumentPager.HiddenMenuItems<TItem>(true, true, false, true), 
						new DocumentPager.ArchivedMenuItems<TItem>(false, false, true, false), 
						new DocumentPager.SharedMenuItems<TItem>(false, false, true, false), 
						new DocumentPager.TrashMenuItems<TItem>(false, false, false, false), 
						new DocumentPager.ToolbarPane<TItem>(true, true, true, false), 
						new DocumentPager.HistoryPane<TItem>(true, true, false, false), 
						new DocumentPager.SummaryPane<TItem>(true, true, false, false), 
						new DocumentPager.PropertiesPane<TItem>(true, true, false, false), 
						new DocumentPager.FilterPane<TItem>(true, true, false, true), 
					});
				}
			
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new DocumentPager.FooterPane<TItem>(false, false, false), 
					});
				}
			
				if (!DisableDefaultSort)
				{
					foreach (var item in items)
						item.DisableDefaultSort = false;
			
					if (ColumnSource != null)
						foreach (AppendResult item in ColumnSource.Columns)
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
				}
			
				// As in every set, the array is rebuilt from scratch on each call, so earlier
				// entries are not kept.
				Items = items.ToArray();
			
			}
		}

		public partial class DefaultMenuItems<TItem> : FileListView10.DefaultColumnSet<TItem>
		{
			/// <summary>
			/// DefaultMenuItems defines no build override here and is never created by any list in
			/// this file. Its constructors pass their flags to DefaultColumnSet unchanged.
			/// </summary>
			public DefaultMenuItems()
			{
			}
			
			public DefaultMenuItems(bool first, bool second, bool last) : base(first, second, last)
			{
			}
			
			public DefaultMenuItems(bool first, bool second, bool third, bool last) : base(first, second, third, last)
			{
			}
			
			/// <summary>
			/// Returns a new DefaultMenuItems from the parameterless constructor, so constructor
			/// flags of this instance are not carried over.
			/// </summary>
			public override AppendResult Clone()
			{
				return new DocumentPager.DefaultMenuItems<TItem>();
			}
		}
	}
}
#pragma warning restore 1591
