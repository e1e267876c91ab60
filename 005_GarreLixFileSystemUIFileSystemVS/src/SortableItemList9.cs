/*
 * Keeps ListItem objects in one master collection, items, and builds sorted, filtered copies of it
 * as DisplayItems or AlternateItems on request. All three properties route through SetCollection,
 * which hangs one shared CollectionChanged handler on whichever collection each field holds.
 * Additions and removals made in a separate view are copied into items, and the handler calls item
 * hooks when items itself changes. Sort picks a key by SortColumn and a direction from two
 * per-column arrays, then replaces the chosen view. Each instance draws a number from a static
 * counter, exposed as PageCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Threading;

using FSV = GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	///////////////////////////////////////////////////////////////////////////////
	///
	/// SortableItemList9 class
	/// 
	///////////////////////////////////////////////////////////////////////////////
	public partial class SortableItemList9 : DependencyObject, IPageSource
	{
		#region Members

		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(SortableItemList9), new UIPropertyMetadata(0));

		public int PageCount
		{
			// A DependencyObject value can only be read on its owning thread, so off-thread reads
			// are marshalled through Dispatcher.Invoke, which blocks until the value is read; new
			// object[1] passes one null argument to the callback. The setter has no such
			// marshalling and must be called on the owning thread.
			get { return this.Dispatcher.CheckAccess() ? (int)GetValue(PageCountProperty) : (int)this.Dispatcher.Invoke((DispatcherOperationCallback)delegate 
				{
					return (int)GetValue(PageCountProperty);
				}, new object[1]);
			}
			set { SetValue(PageCountProperty, value); }
		}

		public String DisplayNumber
		{
			// One-based form of PageCount, e.g. the first instance after Reset has PageCount 0 and
			// DisplayNumber "1"; assigned values are discarded.
			get { return (PageCount + 1).ToString(); }
			set { } // do nothing
		}

		public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(String), typeof(SortableItemList9), new UIPropertyMetadata(null));

		public String Label
		{
			get { return (String)GetValue(LabelProperty); }
			set { SetValue(LabelProperty, value); }
		}

		private bool isLoaded = false;
		public bool IsLoaded { get { return isLoaded; } set { isLoaded = value; } } 
		public FieldHandler ItemAdded = null;
		public ListItem SelectedItem = null;
		/// <summary>
		/// -1 means unsorted, in which case Sort makes the chosen view the same object as items;
		/// other values index the 11-entry direction arrays, so they must stay within 0 to 10.
		/// </summary>
		public int SortColumn = -1;

		NotifyCollectionChangedEventHandler collectionChangedHandler;

		private FileSystemListView state = null;
		public FileSystemListView State { get { return state; } set { state = value; } }

		public IEnumerable<FSV.FileNode> Records = null;
		public IEnumerable<FSV.FolderNode> Summaries = null;
		public FSV.FileEntity2 Filter = null;

		/// <summary>
		/// Direction used by the next Sort(true) call per column, flipped after each toggled sort.
		/// Example for column 2: Sort(true) sorts ascending and sets this to Descending, the next
		/// Sort(true) sorts descending, and Sort(false) then repeats descending from sortModes.
		/// </summary>
		private SortDirection[] nextSortModes = new SortDirection[11] { SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending };
		/// <summary>
		/// Direction replayed by Sort(false); after a toggled sort it holds the direction that was
		/// just used.
		/// </summary>
		public SortDirection[] sortModes = new SortDirection[11] { SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending, SortDirection.DefaultAscending };

		public ObservableCollection<ListItem> Items 
		{ 
			get { return items; } 
			set 
			{ 
				SetCollection(ref items, value); 
			} 
		}

		private ObservableCollection<ListItem> items = null;
		public ObservableCollection<ListItem> DisplayItems
		{
			get{return displayItems;}
			set
			{
				SetCollection(ref displayItems, value);
			}
		}
		private ObservableCollection<ListItem> displayItems = null;


		public ObservableCollection<ListItem> AlternateItems 
		{ 
			get { return alternateItems; } 
			set 
			{ 
				SetCollection(ref alternateItems, value);
			}
		}
		private ObservableCollection<ListItem> alternateItems = null;

		/// <summary>
		/// Moves the shared handler from the old collection to the new one so each held collection
		/// carries one subscription; assigning the same object again changes nothing, which
		/// prevents double subscription.
		/// </summary>
		private void SetCollection(ref ObservableCollection<ListItem> target, ObservableCollection<ListItem> value)
		{
			bool changed = (target != value);
			if (target != null && changed)
				target.CollectionChanged -= collectionChangedHandler;
			if (changed)
			{
				target = value;
				if (target != null)
					target.CollectionChanged += collectionChangedHandler;
			}
		}

		/// <summary>
		/// Mirroring only happens while the display collection (or the alternate one, unless unset)
		/// is a separate object from items.
		/// Additions to another collection are copied into items and reported through ItemAdded,
		/// and removals are taken out of items. Changes that come from items itself are not copied
		/// back.
		/// </summary>
		private void OnCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			ListItem item;

			// True once Sort has put a new collection in either view field; while both views are
			// items itself, nothing is mirrored.
			bool isSeparateView = (items != displayItems) || (alternateItems != null && items != alternateItems);
			bool isFromItems = (sender == items);

			// A copy into items raises items' own CollectionChanged, and that nested event, with
			// sender items, is where _1760415547 runs for the copied item; the removal branch
			// below works the same way with _1022521303.
			if (e.NewItems != null)
				foreach (var _i in e.NewItems)
				{
					item = (ListItem)_i;
					if (isSeparateView && !isFromItems)
						items.Add(item);
					if (isSeparateView && !isFromItems && ItemAdded != null)
						ItemAdded(this, item);

					if (isFromItems)
						item._1760415547();
				}

			if (e.OldItems != null)
				foreach (var _i in e.OldItems)
				{
					item = (ListItem)_i;
					if (isSeparateView && !isFromItems)
						items.Remove(item);
					if (isFromItems)
						item._1022521303();
				}
		}

		#endregion

		#region Methods

		/// <summary>
		/// The handler must be assigned before Items, because SetCollection subscribes whatever
		/// delegate the field holds at that moment.
		/// </summary>
		public SortableItemList9()
		{
			collectionChangedHandler = OnCollectionChanged;
			Items = new ObservableCollection<ListItem>();
			// Post-increment: the first instance after Reset gets 0, the next 1.
			PageCount = instanceCounter++;
		}

		static int instanceCounter = 0;
		/// <summary>
		/// Affects only instances created afterwards; existing PageCount values are kept.
		/// </summary>
		public static void Reset()
		{ instanceCounter = 0; }

		/// <summary>
		/// ObservableCollection.Clear raises a Reset event whose OldItems is null. The per-item
		/// removal branch in OnCollectionChanged therefore does not run for cleared entries, so
		/// their removal call is made here.
		/// </summary>
		public void LoadPages()
		{ foreach (ListItem item in Items) item._1022521303(); Items.Clear(); }

		/// <summary>
		/// Returns a ListItem[] snapshot seen through array covariance, so storing a different
		/// IDocumentEntity type into it throws ArrayTypeMismatchException.
		/// </summary>
		public IDocumentEntity[] GetPages()
		{ return Items.ToArray();}

		public bool IsNotFourthColumn(int column)
		{
			// Column 4 has no case in Sort and falls to its default branch.
			return (column != 4);
		}

		public ObservableCollection<ListItem> Sort(bool toggle)
		{
			return Sort(toggle, false);
		}

		public ObservableCollection<ListItem> Sort(bool toggle, bool alternate)
		{
			IEnumerable<ListItem> sorted = null;
			// The view field is set directly after any separate view is detached through the
			// property, so items is not subscribed a second time; sorted stays null and the method
			// returns null.
			if (SortColumn == -1)
			{
				if (!alternate)
					{ if (displayItems != items) DisplayItems = null; displayItems = items; }
				else
					{ if (alternateItems != items) AlternateItems = null; alternateItems = items; }
			}
			else
			{
				// A SortColumn above 10 throws here, before the switch is reached.
				var direction = toggle ? nextSortModes[SortColumn] : sortModes[SortColumn];
				switch (SortColumn)
				{
					case 0:
						// The alternate view keeps items whose __1267499714 is false; the main
						// view keeps items where __1267499714 or _1103362735 is true. An item with
						// both flags false appears in neither view, and one with only _1103362735
						// true appears in both. The other cases differ only in the key.
						sorted = direction == SortDirection.DefaultAscending ?
							System.Linq.Enumerable.OrderBy(items.Where(d => (alternate && !d.__1267499714) || (!alternate && (d.__1267499714 || d._1103362735))), d => d.__786262904) :
							System.Linq.Enumerable.OrderByDescending(items.Where(d => (alternate && !d.__1267499714) || (!alternate && (d.__1267499714 || d._1103362735))), d => d.__786262904);
						break;
					case 1:
						sorted = direction == SortDirection.DefaultAscending ?
							System.Linq.Enumerable.OrderBy(items.Where(d => (alternate && !d.__1267499714) || (!alternate && (d.__1267499714 || d._1103362735))), d => d.__146044633) :
							System.Linq.Enumerable.OrderByDescending(items.Where(d => (alternate && !d.__1267499714) || (!alternate && (d.__1267499714 || d._1103362735))), d => d.__146044633);
						break;
					case 2:
						sorted = direction == SortDirection.DefaultAscending ?
							System.Linq.Enumerable.OrderBy(items.Where(d => (alternate && !d.__1267499714) || (!alternate && (d.__1267499714 || d._1103362735))), d => d.__538537694) :
							System.Linq.Enumerable.OrderByDescending(items.Where(d => (alternate && !d.__1267499714) || (!alternate && (d.__1267499714 || d._1103362735))), d => d.__538537694);
						break;
					case 3:
						sorted = direction == SortDirection.DefaultAscending ?
							System.Linq.Enumerable.OrderBy(items.Where(d => (alternate && !d.__1267499714) || (!alternate && (d.__1267499714 || d._1103362735))), d => d.__841572702) :
							System.Linq.Enumerable.OrderByDescending(items.Where(d => (alternate && !d.__1267499714) || (!alternate && (d.__1267499714 || d._1103362735))), d => d.__841572702);
						break;
					case 5:
						sorted = direction == SortDirection.DefaultAscending ?
							System.Linq.Enumerable.OrderBy(items.Where(d => (alternate && !d.__1267499714) || (!alternate && (d.__1267499714 || d._1103362735))), d => d._1828660823) :
							System.Linq.Enumerable.OrderByDescending(items.Where(d => (alternate && !d.__1267499714) || (!alternate && (d.__1267499714 || d._1103362735))), d => d._1828660823);
						break;
					case 6:
						sorted = direction == SortDirection.DefaultAscending ?
							System.Linq.Enumerable.OrderBy(items.Where(d => (alternate && !d.__1267499714) || (!alternate && (d.__1267499714 || d._1103362735))), d => d.__1722053398) :
							System.Linq.Enumerable.OrderByDescending(items.Where(d => (alternate && !d.__1267499714) || (!alternate && (d.__1267499714 || d._1103362735))), d => d.__1722053398);
						break;
					case 7:
						sorted = direction == SortDirection.DefaultAscending ?
							System.Linq.Enumerable.OrderBy(items.Where(d => (alternate && !d.__1267499714) || (!alternate && (d.__1267499714 || d._1103362735))), d => d._1002456835) :
							System.Linq.Enumerable.OrderByDescending(items.Where(d => (alternate && !d.__1267499714) || (!alternate && (d.__1267499714 || d._1103362735))), d => d._1002456835);
						break;
				    case 8:
						sorted = direction == SortDirection.DefaultAscending ?
							System.Linq.Enumerable.OrderBy(items.Where(d => (alternate && !d.__1267499714) || (!alternate && (d.__1267499714 || d._1103362735))), d => d.__1687683897) :
							System.Linq.Enumerable.OrderByDescending(items.Where(d => (alternate && !d.__1267499714) || (!alternate && (d.__1267499714 || d._1103362735))), d => d.__1687683897);
						break;
					// Columns 4, 9 and 10 reset the view to items like -1, but a toggled call
					// still flips their directions below.
					default:
						if (!alternate)
							{ if (displayItems != items) DisplayItems = null; displayItems = items; }
						else
							{ if (alternateItems != items) AlternateItems = null; alternateItems = items; }
						break;
				}
			}
			// The update runs after the direction was read, so the direction just used becomes the
			// one replayed by Sort(false).
			if (toggle && SortColumn != -1)
			{
				sortModes[SortColumn] = nextSortModes[SortColumn];
				nextSortModes[SortColumn] = nextSortModes[SortColumn] == SortDirection.DefaultAscending ? SortDirection.Descending : SortDirection.DefaultAscending;
			}
			if (sorted != null)
			{ 
				if (!alternate)
				{
					// Clearing the field directly keeps SetCollection from unsubscribing items
					// when the view was items itself; the property then subscribes the new copy.
					// ToList runs the lazy query over items before the new collection is built.
					if (displayItems == items) displayItems = null;
					DisplayItems = new ObservableCollection<ListItem>(sorted.ToList());
					return displayItems; 
				}
				else
				{ 
					if (alternateItems == items) alternateItems = null;
					AlternateItems = new ObservableCollection<ListItem>(sorted.ToList()); 
					return alternateItems; 
				}
			}
			return null;
		}

		public enum SortDirection
		{
			DefaultAscending = 0,
			Descending = 1
		}

		public ListItem FirstItem = null;
		public ListItem LastItem = null;

		#endregion

		#region Methods

		public void RefreshAll()
		{
			foreach (var d in items)
			{
				// Iterating items covers every item of both views, since Sort draws views from
				// items and additions to views are copied into items.
				d._2118510386();
			}
		}
		#endregion
	}
}
