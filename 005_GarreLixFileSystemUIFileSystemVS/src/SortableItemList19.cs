/*
 * Keeps an observable Items collection of FileItem12 together with a primary and a secondary
 * sorted view built from it, and keeps them in step. Items added to or removed from a separate
 * sorted view are copied into or out of Items, and each item gets one call on entering Items and
 * another on leaving it. GetSortedItemsWithMode filters and orders Items by one of six columns,
 * flipping that column's stored direction when asked to toggle. PageCount comes from a static
 * counter shared by all instances.
 */
using System.Windows;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Specialized;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {       
	using DataItem = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7;
    
	//this class is a container collection for item's collections
	public class SortableItemList19 : DependencyObject, IPageSource
	{
		/// <summary>
		/// Each constructor stores the current value as PageCount and then increments it, so after
		/// Reset the next three lists built get 0, 1 and 2.
		/// </summary>
		static int instanceCounter = 0;
		
		#region dependency properties

		public int PageCount
		{
			get {
				
				var  pageCountCallback = 
					new DispatcherOperationCallback(
						delegate
						{ 
							return (int)GetValue(PageCountProperty);
						}
					);
				
				// GetValue may only be called on the object's own dispatcher thread, so calls from
				// other threads are marshalled there with a blocking Invoke.
				if(!Dispatcher.CheckAccess())
					return (int)Dispatcher.Invoke(pageCountCallback, new object[] { null });
				
				else
					return (int)pageCountCallback(null);
			}				
			set {
				
				SetValue (PageCountProperty, value);
			}
		}
	
		//this is only for display purpose
		public string DisplayIndex
		{
			get
			{
				// One-based form of PageCount, so the first list built after Reset shows "1";
				// assignments are discarded.
				return (PageCount+1).ToString();
			}
			
			set{}
		}

		public string Title
		{
			get
			{
				return (string)GetValue(TitleProperty);
			}
			set{
				SetValue(TitleProperty, value);
			}
		}
		
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register(
				"PageCount", 
				typeof(int), 
				typeof(SortableItemList19), 
				new UIPropertyMetadata(0)
			);
		
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
				"Title", 
				typeof(string), 
				typeof(SortableItemList19), 
				new UIPropertyMetadata(null)
			);
		#endregion
	
		public bool IsLoaded
		{
			get { return isLoaded; }
			set { isLoaded = value; }
		}

		public DataSourceView Host
		{
			get { return host; }
			set { host = value; }
		}

		bool isLoaded = false;
		
		public FieldCodeHandler ItemAdded = null;
		
		public FileItem12 SelectedItem = null;

		public int SortColumn = -1;
		
		DataSourceView host = null;
		
		public IEnumerable<PolicyEntry> Records = null;

		public DataItem Context = null;
		
		public FileItem12 Anchor = null;
		
		public FileItem12 CurrentItem = null;
		
		#region bindable collections

		ObservableCollection<FileItem12> items = null;
		public ObservableCollection<FileItem12> Items
		{
			get { return items; }
			set { SetCollection(ref items, value); }
		}

		ObservableCollection<FileItem12> primarySortedItems = null;
		public ObservableCollection<FileItem12> PrimarySortedItems
		{
			get { return primarySortedItems; }
			set { SetCollection(ref primarySortedItems, value); }
		}

		ObservableCollection<FileItem12> secondarySortedItems = null;
		public ObservableCollection<FileItem12> SecondarySortedItems
		{
			get { return secondarySortedItems; }
			set { SetCollection(ref secondarySortedItems, value); }
		}

		/// <summary>
		/// Moves the shared change handler from the old collection to the new one only when the
		/// reference changes, so reassigning the same instance never subscribes twice; assigning
		/// null just unsubscribes.
		/// </summary>
		private void SetCollection(ref ObservableCollection<FileItem12> target, ObservableCollection<FileItem12> value)
		{
			if(target != null && target != value)
				target.CollectionChanged -= collectionChangedHandler;

			if(target != value)
			{
				target = value;

				if(target != null)
					target.CollectionChanged += collectionChangedHandler;
			}
		}

		NotifyCollectionChangedEventHandler collectionChangedHandler;

		private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// When Items and PrimarySortedItems (and SecondarySortedItems, unless unset) are the same
			// collection, every change arrives from Items and nothing is mirrored back.
			bool isSeparate = items != primarySortedItems || (secondarySortedItems != null && items != secondarySortedItems);
			bool fromItems = sender == items;

			FileItem12 obj;

			if(e.NewItems != null)
				foreach(object item in e.NewItems)
				{
					obj = (FileItem12)item;

					// A change made in a separate sorted view is copied into Items; that Add
					// raises Items' own event and re-enters this handler with fromItems true,
					// which is where the entry call below runs.
					if(isSeparate && !fromItems)
					{
						items.Add(obj);
						
						if(ItemAdded != null)
							ItemAdded(this, obj);
					}

					// The per-item add call runs once, when the item enters Items, as the removal call
					// runs when it leaves Items.
					if(fromItems)
						obj._1760415547();
				}

			if(e.OldItems != null)
				foreach(object item in e.OldItems)
				{
					obj = (FileItem12)item;

					// Removals from a sorted view are mirrored the same way, and the nested event
					// from Items runs the exit call.
					if(isSeparate && !fromItems)
						items.Remove(obj);

					if(fromItems)
						obj._1022521303();
				}
		}
		#endregion

		public bool CanSortColumn(int column)
		{
			return true;
		}
		
		public ObservableCollection<FileItem12> GetSortedItems(bool toggle)
		{
			return GetSortedItemsWithMode(toggle, false);
		}

		public ObservableCollection<FileItem12> GetSortedItemsWithMode(bool toggle, bool isSecondary)
		{
			IEnumerable<FileItem12> data = null;

			// -1 means unsorted; any other value must be 0 to 5, as both direction arrays have six
			// entries and the switch handles no other column.
			if(SortColumn != -1)
			{
				// A toggle applies the column's pending direction; otherwise the last applied one
				// is reused. With fresh arrays, a first toggle on column 2 sorts ascending and
				// leaves Descending pending, a second toggle sorts descending, and a later
				// non-toggle call stays descending.
				bool ascending = (toggle ? sortDirections[SortColumn] : SavedDirections[SortColumn]) == SortDirection.Ascending;

				switch(SortColumn)
				{
					case 0:
					// The primary view keeps items with __1267499714 or _1103362735 true, the
					// secondary view those with __1267499714 false, so an item with only
					// _1103362735 true appears in both views.
					if(ascending)
						data =
						from d in items
						where isSecondary ?
							!d.__1267499714 :
							(d.__1267499714 || d._1103362735)
						orderby d.__390303800
						select d;
					else
						data =
						from d in items
						where isSecondary ?
							!d.__1267499714 :
							(d.__1267499714 || d._1103362735)
						orderby d.__390303800 descending
						select d;

					break;
				
					case 1:
					if(ascending)
						data =
						from d in items
						where isSecondary ?
							!d.__1267499714 :
							(d.__1267499714 || d._1103362735)
						orderby d.__1976995655
						select d;
					else
						data =
						from d in items
						where isSecondary ?
							!d.__1267499714 :
							(d.__1267499714 || d._1103362735)
						orderby d.__1976995655 descending
						select d;

					break;
				
					case 2:
					if(ascending)
						data =
						from d in items
						where isSecondary ?
							!d.__1267499714 :
							(d.__1267499714 || d._1103362735)
						orderby d._2049225517
						select d;
					else
						data =
						from d in items
						where isSecondary ?
							!d.__1267499714 :
							(d.__1267499714 || d._1103362735)
						orderby d._2049225517 descending
						select d;

					break;
				
					case 3:
					if(ascending)
						data =
						from d in items
						where isSecondary ?
							!d.__1267499714 :
							(d.__1267499714 || d._1103362735)
						orderby d._922657072
						select d;
					else
						data =
						from d in items
						where isSecondary ?
							!d.__1267499714 :
							(d.__1267499714 || d._1103362735)
						orderby d._922657072 descending
						select d;

					break;
				
					case 4:
					if(ascending)
						data =
						from d in items
						where isSecondary ?
							!d.__1267499714 :
							(d.__1267499714 || d._1103362735)
						orderby d.__2110921807
						select d;
					else
						data =
						from d in items
						where isSecondary ?
							!d.__1267499714 :
							(d.__1267499714 || d._1103362735)
						orderby d.__2110921807 descending
						select d;

					break;
				
					case 5:
					if(ascending)
						data =
						from d in items
						where isSecondary ?
							!d.__1267499714 :
							(d.__1267499714 || d._1103362735)
						orderby d._739430690
						select d;
					else
						data =
						from d in items
						where isSecondary ?
							!d.__1267499714 :
							(d.__1267499714 || d._1103362735)
						orderby d._739430690 descending
						select d;

					break;
				}

				if(toggle)
				{
					SavedDirections[SortColumn] = sortDirections[SortColumn];
			
					sortDirections[SortColumn] = ascending? SortDirection.Descending : SortDirection.Ascending;
				}
			}

			if(data == null)
			{
				// Assigning null through the setter detaches the handler from an old separate
				// view; the field is then set directly, so Items, which already has the handler,
				// is not subscribed twice.
				if(!isSecondary)
					{ if (primarySortedItems != items) PrimarySortedItems = null; primarySortedItems = items; }
				else
					{ if (secondarySortedItems != items) SecondarySortedItems = null; secondarySortedItems = items; }
			}
			else
			{
				if(!isSecondary)
				{
					// Clearing the field first stops the setter from detaching the handler from
					// Items when the view was Items itself.
					if (primarySortedItems == items) primarySortedItems = null;
					// ToList snapshots the ordered items; building the collection from a list
					// raises no change events, and the setter then subscribes to it.
					PrimarySortedItems = new ObservableCollection<FileItem12>(data.ToList());
					return primarySortedItems;
				}
				else
				{
					if (secondarySortedItems == items) secondarySortedItems = null;
					SecondarySortedItems = new ObservableCollection<FileItem12>(data.ToList());
					return secondarySortedItems;
				}
			}

			return null;
		}

		public void UpdateAll()
		{
			foreach(FileItem12 obj in items)
				obj._2118510386();
		}

		public SortableItemList19()
		{
			// Must come before assigning Items, because adding a null delegate to the event
			// subscribes nothing.
			collectionChangedHandler = OnItemsCollectionChanged;
			Items = new ObservableCollection<FileItem12>();

			PageCount = instanceCounter++;
		}

		public static void Reset()
		{
			instanceCounter = 0;
		}

		public void LoadPages()
		{
			// Clear raises a Reset change whose OldItems is null, so the handler would not make
			// the exit call; it is made here for each item first.
			foreach (FileItem12 item in Items) item._1022521303();
			Items.Clear();
		}
		
		public IDocumentEntity[] GetPages()
		{
			return Items.ToArray();
		}
	
		public enum SortDirection : int { Ascending, Descending };
		/// <summary>
		/// One entry per column 0 to 5, starting at Ascending, the enum's zero value;
		/// sortDirections holds the direction the next toggle applies, and SavedDirections holds
		/// the one last applied.
		/// </summary>
		SortDirection[] sortDirections = new SortDirection[6];
		public SortDirection[] SavedDirections = new SortDirection[6];
		
	}
}
