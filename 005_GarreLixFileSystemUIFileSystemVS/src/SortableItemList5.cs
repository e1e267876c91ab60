/*
 * Keeps a master list of file entries and two derived views, a primary one and an alternate one,
 * for a list control. Each view is either the master list itself or a filtered, sorted snapshot of
 * it. One shared collection-changed handler sits on the master list and on every distinct view:
 * entries added to or removed from a view are copied into the master list, and changes to the
 * master list attach or detach the entries. Sort rebuilds a view by column and can flip that
 * column's stored direction, and a static counter numbers each new instance as a page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows.Markup;
using System.Xml.Linq;
using GarreLix.FileSystem.UI;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// PageCount and Label are dependency properties, so an instance belongs to the thread that
	/// created it; the rest of the state is plain fields.
	/// </summary>
	public class SortableItemList5 : DependencyObject, IPageSource
	{
		#region Constructors
		public SortableItemList5()
		{
			collectionChangedHandler = Collection_Changed;
			Items = new ObservableCollection<ListEntry>();
			// Takes the next value of the counter shared by all instances, so instances created
			// after a Reset are numbered 0, 1, 2 and so on in creation order.
			PageCount = pageCounter++;
		}
		#endregion Constructors
		
		#region Methods
		/// <summary>
		/// Only the next constructed instance is affected, which gets PageCount 0; existing
		/// instances keep their numbers.
		/// </summary>
		public static void Reset()
		{
			pageCounter = 0;
		}
		
		public void LoadPages()
   		{
   		    // Clear raises a Reset without old items, so each entry is detached here first.
   		    foreach (ListEntry item in Items) item.Detach();
   		    Items.Clear();
   		}
		
		
		public IDocumentEntity[] GetPages()
   		{
   		    // ToArray builds a new array, so later changes to Items do not show in the returned
   		    // pages.
   		    return Items.ToArray();
   		}
		#endregion Methods
		
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(SortableItemList5), new UIPropertyMetadata(0));
        
		public int PageCount
        {
        	get
			{
	        	// A read from another thread is run synchronously on the object's dispatcher with
	        	// Invoke, blocking until the UI thread returns the value; the setter has no such
	        	// step, so it must be called on the dispatcher thread.
	        	return Dispatcher.CheckAccess()?(int)GetValue(PageCountProperty):(int)Dispatcher.Invoke(
								(DispatcherOperationCallback)delegate
							    {
							        return (int)GetValue(PageCountProperty);
							    },
	    						new object[] { null }
							);
	        }
        	set
        	{
        		SetValue(PageCountProperty, value);
        	}
        }
        
		public string DisplayNumber
        {
        	get
	        {
	        	// One-based display form: PageCount 0 shows as "1". The setter discards its value,
	        	// so this text changes only with PageCount.
	        	return (PageCount + 1).ToString();
	        }
        	set
        	{
        	}
        }
		public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(SortableItemList5), new UIPropertyMetadata(null));
        
		public string Label
        {
        	get
	        {
	        	return (string)GetValue(LabelProperty);
	        }
        	set
        	{
        		SetValue(LabelProperty, value);
        	}
        }
		
		private static int pageCounter = 0;
		
		#region IsLoaded
        public bool IsLoaded
        {
        	get
	        {
	        	return isLoaded;
	        }
        	set
        	{
        		isLoaded = value;
        	}
        }
        #endregion
		private bool isLoaded = false;
		#region ItemAdded
        /// <summary>
        /// Invoked only when an entry added through a view is copied into Items, not for entries
        /// added to Items directly.
        /// </summary>
        public HighlightHandler ItemAdded = null;
        #endregion
		#region SelectedItem
        public ListEntry SelectedItem = null;
        #endregion
		#region SortColumn
        /// <summary>
        /// -1 means unsorted; 0 to 5 select Name, Duration, Count, Size, Date and Tag; 6 to 25 fall
        /// back to unsorted; any other value lies outside the 26-slot direction arrays that Sort
        /// indexes.
        /// </summary>
        public int SortColumn = -1;
        #endregion
		#region Context
        public FileListView6 Context
        {
        	get
	        {
	        	return context;
	        }
        	set
        	{
        		context = value;
        	}
        }
        #endregion
		private FileListView6 context = null;
		#region Records
        public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10> Records = null;
        #endregion
		#region Repository
        public GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry Repository = null;
        #endregion
		public enum SortDirection
		{
			Ascending,
    		Descending	
		}
		#region SortStates
        /// <summary>
        /// Direction the next toggling Sort applies for each column; every slot starts at
        /// Ascending, the enum's zero value.
        /// </summary>
        private SortDirection[] sortStates = new SortDirection[26];
        #endregion
		#region PreviousSortStates
        /// <summary>
        /// Direction last applied for each column, reused by a non-toggling Sort so the current
        /// order is rebuilt without flipping.
        /// </summary>
        public SortDirection[] PreviousSortStates=  new SortDirection[26];
                #endregion
		#region Items
        public ObservableCollection<ListEntry> Items
        {
        	get
	        {
	        	return items;
	        }
        	set
        	{
        		ChangeCollection(ref items, value);
        	}
        }
        #endregion
		private ObservableCollection<ListEntry> items = null;
		#region PrimaryView
        public ObservableCollection<ListEntry> PrimaryView
        {
        	get
	        {
	        	return primaryView;
	        }
        	set
        	{
        		ChangeCollection(ref primaryView, value);
        	}
        }
        #endregion
		private ObservableCollection<ListEntry> primaryView = null;
		#region SecondaryView
        public ObservableCollection<ListEntry> SecondaryView
        {
        	get
	        {
	        	return secondaryView;
	        }
        	set
        	{
        		ChangeCollection(ref secondaryView, value);
        	}
        }
        #endregion
		private ObservableCollection<ListEntry> secondaryView = null;
		private NotifyCollectionChangedEventHandler collectionChangedHandler;
		#region AnchorItem
        public ListEntry AnchorItem = null;
        #endregion
		#region FocusedItem
        public ListEntry FocusedItem = null;
        #endregion
		#region ChangeCollection
		/// <summary>
		/// Moves the shared handler from the old collection to the new one, leaving it on the old
		/// collection while another of the three fields still refers to it. Assigning the same
		/// instance again does nothing, which avoids subscribing twice, and null is accepted on
		/// either side.
		/// </summary>
		private void ChangeCollection(ref ObservableCollection<ListEntry> target, ObservableCollection<ListEntry> value)
		{
			var collChanged = target != value;
			// Counts the fields that hold the old instance, target itself included. With Items and
			// PrimaryView both set to X, assigning PrimaryView = Y gives 2, so X keeps the handler
			// that Items still needs.
			var refs = (items == target ? 1 : 0) + (primaryView == target ? 1 : 0) + (secondaryView == target ? 1 : 0);
			if (target != null && collChanged && refs <= 1)
			    target.CollectionChanged -= collectionChangedHandler;
			if (collChanged)
			{
				target = value;
				if (target != null)
				    target.CollectionChanged += collectionChangedHandler;
			}
		}
		#endregion
		#region Collection_Changed
		private void Collection_Changed(object sender, NotifyCollectionChangedEventArgs e)
		{
			// When PrimaryView (and SecondaryView, unless unset) is the same instance as Items, the
			// lists are one collection, so nothing is mirrored.
			var collChanged = items != primaryView || (secondaryView != null && items != secondaryView);
			// Events raised by Items only attach or detach. Events from a distinct view are copied
			// into Items, which raises a second event with Items as sender, and that event does
			// the attach or detach.
			var itemsChanged = sender == items;
			ListEntry item;
			if (e.NewItems != null)
			    foreach (ListEntry newItem in e.NewItems)
			    {
			        item = newItem;
			       	if (collChanged && !itemsChanged)
			       	{
			        	items.Add(item);
			        	if (ItemAdded != null)
			        		ItemAdded(this, item);
			       	}
			        // Attach runs once for every new entry, when it
			        // reaches Items directly or through the copy from a view. Detach below runs only for removals
			        // from Items, so removing an entry from a view alone leaves it attached.
			        if (itemsChanged)
		       			item.Attach();
			    }
		    if (e.OldItems != null)
			    foreach (ListEntry oldItem in e.OldItems)
			    {
			        item = oldItem;
			     	if (collChanged && !itemsChanged)
			        	items.Remove(item);
			        if (itemsChanged)
			            item.Detach();
			    }
		}
		#endregion
		
		#region CanSelect
		public bool CanSelect(int index)
		{
			return true;
		}
		#endregion
		

		
		
		/// <summary>
		/// Works on the primary view.
		/// </summary>
		public ObservableCollection<ListEntry> Sort(bool toggle)
		{
			return Sort(toggle, false);
		}
		
		
		public ObservableCollection<ListEntry> Sort(bool toggle, bool isAlternate)
		{
			var filteredItems = default(IEnumerable<ListEntry>);
			SortDirection invert;
			
			// Unsorted: the view becomes the Items instance itself and null is returned.
			if (SortColumn == -1)
			{
				// Setting the property to null first unsubscribes a distinct old view through
				// ChangeCollection. The field is then assigned directly, because assigning Items
				// through the property would add the shared handler to Items a second time.
				if (!isAlternate)
					{ if (primaryView != items) PrimaryView = null; primaryView = items; }
				else
					{ if (secondaryView != items) SecondaryView = null; secondaryView = items; }
			}
			else
			{
				// Toggling uses the stored next direction; otherwise the last applied one is
				// reused. For a fresh column 0, Sort(true) sorts ascending and stores Descending,
				// Sort(false) repeats ascending, and the next Sort(true) sorts descending.
				invert = toggle ? sortStates[SortColumn] : PreviousSortStates[SortColumn];
				switch (SortColumn)
				{
					// The primary view keeps entries that are primary or shared, and the alternate
					// view keeps entries that are not primary, so a shared, non-primary entry
					// appears in both views.
					case 0:
						if (invert == SortDirection.Ascending)
							filteredItems = items.Where(d => (isAlternate && !d.IsPrimary) || (!isAlternate && (d.IsPrimary || d.IsShared))).OrderBy(d => d.Name);
						else
							filteredItems = items.Where(d => (isAlternate && !d.IsPrimary) || (!isAlternate && (d.IsPrimary || d.IsShared))).OrderByDescending(d => d.Name);
						break;
					case 1:
						if (invert == SortDirection.Ascending)
							filteredItems = items.Where(d => (isAlternate && !d.IsPrimary) || (!isAlternate && (d.IsPrimary || d.IsShared))).OrderBy(d => d.Duration);
						else
							filteredItems = items.Where(d => (isAlternate && !d.IsPrimary) || (!isAlternate && (d.IsPrimary || d.IsShared))).OrderByDescending(d => d.Duration);
						break;
					case 2:
						if (invert == SortDirection.Ascending)
							filteredItems = items.Where(d => (isAlternate && !d.IsPrimary) || (!isAlternate && (d.IsPrimary || d.IsShared))).OrderBy(d => d.Count);
						else
							filteredItems = items.Where(d => (isAlternate && !d.IsPrimary) || (!isAlternate && (d.IsPrimary || d.IsShared))).OrderByDescending(d => d.Count);
						break;
					case 3:
						if (invert == SortDirection.Ascending)
							filteredItems = items.Where(d => (isAlternate && !d.IsPrimary) || (!isAlternate && (d.IsPrimary || d.IsShared))).OrderBy(d => d.Size);
						else
							filteredItems = items.Where(d => (isAlternate && !d.IsPrimary) || (!isAlternate && (d.IsPrimary || d.IsShared))).OrderByDescending(d => d.Size);
						break;
					case 4:
						if (invert == SortDirection.Ascending)
							filteredItems = items.Where(d => (isAlternate && !d.IsPrimary) || (!isAlternate && (d.IsPrimary || d.IsShared))).OrderBy(d => d.Date);
						else
							filteredItems = items.Where(d => (isAlternate && !d.IsPrimary) || (!isAlternate && (d.IsPrimary || d.IsShared))).OrderByDescending(d => d.Date);
						break;
					case 5:
						if (invert == SortDirection.Ascending)
							filteredItems = items.Where(d => (isAlternate && !d.IsPrimary) || (!isAlternate && (d.IsPrimary || d.IsShared))).OrderBy(d => d.Tag);
						else
							filteredItems = items.Where(d => (isAlternate && !d.IsPrimary) || (!isAlternate && (d.IsPrimary || d.IsShared))).OrderByDescending(d => d.Tag);
						break;
					// Columns 6 to 25 have no sort key and reset the view as -1 does, yet a
					// toggling call still flips their direction slot.
					default:
						if (!isAlternate)
							{ if (primaryView != items) PrimaryView = null; primaryView = items; }
						else
							{ if (secondaryView != items) SecondaryView = null; secondaryView = items; }
						break;
				}
			}

			// The flip happens after the view is built, so this call used the old direction;
			// PreviousSortStates records the direction just applied.
			if (toggle && SortColumn >= 0)
			{
				PreviousSortStates[SortColumn] = sortStates[SortColumn];
				if (sortStates[SortColumn] == SortDirection.Ascending)
					sortStates[SortColumn] = SortDirection.Descending;
				else
					sortStates[SortColumn] = SortDirection.Ascending;
			}
			
			if (filteredItems != null)
			{
				if (!isAlternate)
				{
					// ToList takes a snapshot, so the new view does not follow later changes to
					// Items until Sort runs again. The property setter moves the handler from the
					// old view to this one, so edits made to the view flow back into Items.
					PrimaryView = new ObservableCollection<ListEntry>(filteredItems.ToList());
					return primaryView;
				}
				else
				{
					SecondaryView = new ObservableCollection<ListEntry>(filteredItems.ToList());
					return secondaryView;
				}
			}
				
			// Null means the view now is the Items instance, not a new collection.
			return null;
		}
		public void RefreshItems()
	    {
	    	// The views hold the same entry references as Items, so refreshing Items also
	    	// refreshes the entries shown in either view.
	    	foreach (ListEntry entry in items)
		    {
		    	entry.Refresh();
		    }
	    }
	}
}
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    /// <summary>
    /// Declares two routed commands owned by this type; both constructors are private and pass
    /// their arguments, with or without validators, straight to CommandBase.
    /// </summary>
    public class ItemCommands2 : CommandBase<ListEntry>
    {
        #region Routed Commands
        public static readonly RoutedCommand PrimaryCommand = new
		RoutedCommand("PrimaryCommand", typeof(ItemCommands2));
        public static readonly RoutedCommand SecondaryCommand = new
		RoutedCommand("SecondaryCommand", typeof(ItemCommands2));
        #endregion
		private ItemCommands2(EntityHandler<ListEntry> exe, EntityFilter<ListEntry> prob) : base(exe, prob)
		
		{
        }
		private ItemCommands2(EntityHandler<ListEntry> exe, EntityFilter<ListEntry> prob, EntityMatcher<ListEntry>[] validators) : base(exe, prob, validators)
		
		{
        }
	}
}
