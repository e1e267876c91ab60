/*
 * Keeps a master list of Item2 entries and builds filtered, sorted copies of it for a primary and
 * a secondary view. GetSortedItems either points a view at Items itself or fills a new collection
 * ordered by one of four columns. Every collection set through the properties shares one change
 * handler. Through it, items added to or removed from a separate view are mirrored into Items, and
 * items entering or leaving Items are attached or detached. Each new instance takes the next
 * number from a static counter as its PageCount.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Collections;
using System.Windows.Threading;

using System.Xml.Linq;
using System.Xml.XPath;
using System.Collections.Specialized;

using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Linq;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class SortableItemList4 : System.Windows.DependencyObject, IPageSource
	{
		private bool isLoaded = false;

		/// <summary>
		/// Raised with this list and the item after an item added to a separate view has been
		/// copied into Items; when null, nobody is notified.
		/// </summary>
		public ShadingHandler ItemAdded = null;

		public Item2 CurrentItem = null;

		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(SortableItemList4), new UIPropertyMetadata(0));
		public int PageCount
		{
			get
			{
				// Reads on the owning dispatcher thread, invoking synchronously from other
				// threads, since a DependencyObject's values may only be read on its own thread.
				System.Windows.Threading.DispatcherOperationCallback getter = delegate(Object obj) 
				{
					return (int) GetValue(PageCountProperty);
				};

				if (!Dispatcher.CheckAccess ())
					return (int) Dispatcher.Invoke (getter, new object [] { null });
				else
					return (int) getter (null);
			}
			set
			{
				SetValue(PageCountProperty, value);
			}
		}

		public string DisplayNumber
		{
			// One-based form of PageCount, so the list numbered 0 shows "1"; the setter discards
			// its value.
			get { return (PageCount + 1).ToString(); }
			set {}
		}

		public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(SortableItemList4), new UIPropertyMetadata((string)null));
		public string Caption
		{
			get { return (string)GetValue(CaptionProperty); }
			set { SetValue(CaptionProperty, value); }
		}

		/// <summary>
		/// Column used by GetSortedItems: 0 Name, 1 TypeName, 2 Date, 3 Size; -1 leaves the views
		/// unsorted.
		/// </summary>
		public int SortIndex = -1;

		public bool IsLoaded
		{
			get { return isLoaded; }
			set { isLoaded = value; }
		}

		private ShellDatabaseView picker = null;
		public ShellDatabaseView Picker
		{
			get { return picker; }
			set { picker = value; }
		}

		public IEnumerable<Data.FileSystemVShellDB.FileRecord3> Records = null;
		public FileRecord30 Database = null;

		public enum SortOrder
		{
			Ascending = 0,
			Descending  = 1
		}

		/// <summary>
		/// Order the next toggling sort uses per column; entries start as Ascending, the enum's
		/// zero value.
		/// </summary>
		SortOrder [] nextSortOrders = new SortOrder [4];
		/// <summary>
		/// Order used by the last toggling sort per column, repeated by non-toggling calls.
		/// </summary>
		public SortOrder [] SavedSortOrders = new SortOrder [4];

		private ObservableCollection<Item2> items = null;		
		private ObservableCollection<Item2> primaryView = null;
		private ObservableCollection<Item2> secondaryView = null;

		public ObservableCollection<Item2> Items
		{
			get { return items; }
			set { SetCollection (ref items, value); }
		}

		public ObservableCollection<Item2> PrimaryView
		{
			get { return primaryView; }
			set { SetCollection (ref primaryView, value); }
		}

		public ObservableCollection<Item2> SecondaryView
		{
			get { return secondaryView; }
			set { SetCollection (ref secondaryView, value); }
		}

		private NotifyCollectionChangedEventHandler collectionChangedHandler;

		public Item2 FirstPivot = null;
		public Item2 SecondPivot = null;

		/// <summary>
		/// Moves the shared handler from the old collection to the new one and does nothing when
		/// the same instance is set again. Fields assigned directly bypass this, which
		/// GetSortedItems relies on.
		/// </summary>
		private void SetCollection(ref ObservableCollection<Item2> field, ObservableCollection<Item2> value)
		{
			bool changed = (field != value);

			if (field != null && changed)

				field.CollectionChanged -= collectionChangedHandler;

			if (changed)
			{
				field = value;

				if (field != null)

					field.CollectionChanged += collectionChangedHandler;
			}
		}

		public SortableItemList4()
		{
			// The handler must exist before Items is set, or SetCollection would subscribe a null
			// delegate and Items would raise nothing here.
			collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnCollectionChanged);

			this.Items = new ObservableCollection<Item2>();
			// The first list after Reset gets PageCount 0, the next 1, and so on.
			PageCount = instanceCounter++;
		}

		/// <summary>
		/// Resets the counter that numbers newly created lists.
		/// </summary>
		public static void Reset()
		{
			instanceCounter = 0;
		}

		private static int instanceCounter = 0;

		/// <summary>
		/// Copies items added to or removed from a view into the Items collection and notifies the affected items.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// A view that is the same instance as Items is never copied back into Items, because
			// that would add each item a second time. Attach runs for every item that enters Items,
			// as Detach runs for every item that leaves it.
			bool isMirrored = (items != primaryView) || (secondaryView != null && items != secondaryView);
			bool fromItems = (sender == items);

			if (e.NewItems != null)
			{
				foreach (Item2 item in e.NewItems)
				{
					// Example: adding to a sorted PrimaryView copies the item into Items; that Add
					// re-enters this method with Items as sender, which attaches it, and only then
					// is ItemAdded raised.
					if (isMirrored && !fromItems)
					{
						items.Add(item);

						if (ItemAdded != null)

							ItemAdded (this, item);
					}
					
					if (fromItems)
					
						item.Attach ();
				}
			}

			if (e.OldItems != null)
			{
				foreach (Item2 item in e.OldItems)
				{
					// Removing the item from Items re-enters this method, which detaches it.
					if (isMirrored && !fromItems)
						items.Remove(item);

					if (fromItems)
					
						item.Detach ();
				}
			}
		}

		public void LoadPages()
		{
			// Clear raises a Reset event carrying neither NewItems nor OldItems, so the handler
			// would detach nothing; items are detached here first.
			foreach (Item2 item in this.Items) item.Detach();
			this.Items.Clear();
		}

		public IDocumentEntity [] GetPages()
		{
			return Items.ToArray<Item2>();
		}

		public bool CanSelect (int index)
		{
			return true;
		}

		public ObservableCollection<Item2> GetSortedItems(bool toggle)
		{
			return GetSortedItems(toggle, false);
		}

		public ObservableCollection<Item2> GetSortedItems(bool toggle, bool useSecondary)
		{
			IEnumerable<Item2> sorted = null;

			// Unsorted: the view becomes Items itself. A separate old view is cleared through the
			// property to drop its handler, but Items goes into the field directly because it is
			// already subscribed.
			if (SortIndex == -1)
			{
				if (!useSecondary)

					{ if (primaryView != items) PrimaryView = null; primaryView = items; }
				else

					{ if (secondaryView != items) SecondaryView = null; secondaryView = items; }
			}
			else
			{
				SortOrder order = (toggle ? nextSortOrders [SortIndex] : SavedSortOrders [SortIndex]);

				switch (SortIndex)
				{
					case 0:
						// Primary keeps items flagged ShowInPrimary or ShowInBoth; secondary keeps
						// those not flagged ShowInPrimary, so ShowInBoth alone puts an item in
						// both.
						if (order == SortOrder.Ascending)
							sorted = items.Where(d => (useSecondary && !d.ShowInPrimary) || (!useSecondary && (d.ShowInPrimary || d.ShowInBoth))).OrderBy(d => d.Name);

						else
							sorted = items.Where(d => (useSecondary && !d.ShowInPrimary) || (!useSecondary && (d.ShowInPrimary || d.ShowInBoth))).OrderByDescending(d => d.Name);

						break;
					case 1:
						if (order == SortOrder.Ascending)
							sorted = items.Where(d => (useSecondary && !d.ShowInPrimary) || (!useSecondary && (d.ShowInPrimary || d.ShowInBoth))).OrderBy(d => d.TypeName);

						else
							sorted = items.Where(d => (useSecondary && !d.ShowInPrimary) || (!useSecondary && (d.ShowInPrimary || d.ShowInBoth))).OrderByDescending(d => d.TypeName);

						break;
					case 2:
						if (order == SortOrder.Ascending)
							sorted = items.Where(d => ((useSecondary && !d.ShowInPrimary) || (!useSecondary && (d.ShowInPrimary || d.ShowInBoth)))).OrderBy(d => d.Date);

						else
							sorted = items.Where(d => ((useSecondary && !d.ShowInPrimary) || (!useSecondary && (d.ShowInPrimary || d.ShowInBoth)))).OrderByDescending(d => d.Date);

						break;
					case 3:
						if (order == SortOrder.Ascending)
							sorted = items.Where(d => ((useSecondary && !d.ShowInPrimary) || (!useSecondary && (d.ShowInPrimary || d.ShowInBoth)))).OrderBy(d => d.Size);

						else
							sorted = items.Where(d => ((useSecondary && !d.ShowInPrimary) || (!useSecondary && (d.ShowInPrimary || d.ShowInBoth)))).OrderByDescending(d => d.Size);

						break;
					default:
						if (!useSecondary)

							{ if (primaryView != items) PrimaryView = null; primaryView = items; }
						else

							{ if (secondaryView != items) SecondaryView = null; secondaryView = items; }

						break;
				}
			}

			if (toggle && SortIndex != -1)
			{
				// Trace for one column: the first toggling call sorts Ascending, saves Ascending
				// and sets next to Descending; the second sorts Descending.
				SavedSortOrders [SortIndex] = nextSortOrders [SortIndex];

				if (nextSortOrders [SortIndex] == SortOrder.Ascending)

					nextSortOrders [SortIndex] = SortOrder.Descending;
				else

					nextSortOrders [SortIndex] = SortOrder.Ascending;
			}

			// Sorted stays null in the unsorted case; the view then equals Items, yet null is
			// returned, so callers read PrimaryView or SecondaryView.
			if (sorted != null)
			{
				if (!useSecondary)
				{
					// Clearing the field directly keeps the setter from unsubscribing the shared
					// handler from Items.
					if (primaryView == items)
						primaryView = null;
					// The query is materialized into a fresh collection, so later changes to Items
					// do not reorder it until another call.
					PrimaryView = new ObservableCollection<Item2>(sorted.ToList());
					return primaryView;
				}
				else
				{
					if (secondaryView == items)
						secondaryView = null;
					SecondaryView = new ObservableCollection<Item2>(sorted.ToList());
					return secondaryView;
				}
			}
			else
				return null;
		}

		public void RefreshItems()
		{
			// Views hold the same instances, so refreshing Items covers them.
			foreach (Item2 item in Items)

				item.Refresh ();
		}
	}
}
