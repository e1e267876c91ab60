/*
 * Keeps a list of file-change notices and builds sorted, filtered copies of it for display, with
 * folders and pinned entries in a primary copy and non-folders in a secondary one. One handler
 * watches Items and both copies: additions and removals made in a separate copy are repeated in
 * Items, and items entering or leaving Items get OnAttached or OnDetached. Sort picks the key from
 * SortColumn and the direction from two per-column arrays. The instance is also a WPF dependency
 * object whose PageCount comes from a static counter, and PageCount can be read from any thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows.Interop;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class SortableItemList11 : System.Windows.DependencyObject, IPageSource
	{
        bool isLoaded = false;
        public bool IsLoaded { get { return isLoaded; } set { isLoaded = value; } }
        
		/// <summary>
		/// Raised only when an item reaches Items through a separate sorted copy, not when it is
		/// added to Items directly.
		/// </summary>
		public ItemUntaggedHandler ItemAdded = null;

        public FileChangeNotice CurrentItem;
        public int SortColumn = -1;
        PagedFileView3 state;
        public PagedFileView3 State { get { return state; } set { state = value; } }

        public enum SortDirection { Ascending = 0, Descending = 1 }

        public IEnumerable<FileChange> FilterCriteria = null;
        public IEnumerable<FileItemChange> GroupCriteria = null;
        public FileChangeSource ViewOptions = null;

        /// <summary>
        /// Both arrays are indexed by SortColumn, so Sort needs SortColumn to be -1 or 0 to 4;
        /// every slot starts as Ascending because that enum value is 0.
        /// </summary>
        SortDirection[] nextSortDirections = new SortDirection[5];
        public SortDirection[] SavedSortDirections = new SortDirection[5];

        static Int32 instanceCounter = 0;
        
        ObservableCollection<FileChangeNotice> items = null;
        ObservableCollection<FileChangeNotice> primaryOrderedItems = null;
        ObservableCollection<FileChangeNotice> secondaryOrderedItems = null;

        

        /// <summary>
        /// The setters go through SetCollection so the shared change handler moves with the
        /// collection that is assigned.
        /// </summary>
        public ObservableCollection<FileChangeNotice> Items { get { return items; } set { SetCollection(ref items, value); } }
        public ObservableCollection<FileChangeNotice> PrimaryOrderedItems { get { return primaryOrderedItems; } set { SetCollection(ref primaryOrderedItems, value); } }
        public ObservableCollection<FileChangeNotice> SecondaryOrderedItems { get { return secondaryOrderedItems; } set { SetCollection(ref secondaryOrderedItems, value); } }

        /// <summary>
        /// Acts only when the reference changes: it unhooks the old collection and hooks the new
        /// one, so assigning the same instance again never subscribes the handler twice.
        /// </summary>
        void SetCollection(ref ObservableCollection<FileChangeNotice> field, ObservableCollection<FileChangeNotice> newValue)
		{
            bool changed = field != newValue;

            if (field != null && changed)
                field.CollectionChanged -= collectionChangedHandler;

            if (changed)
            {
                field = newValue;

                if (field != null)
                    field.CollectionChanged += collectionChangedHandler;
            }
		}

        /// <summary>
        /// Kept in a field so the same delegate instance that was added can later be removed.
        /// </summary>
        NotifyCollectionChangedEventHandler collectionChangedHandler;

        void OnCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
            // While no sort is active the primary view (and the secondary one, unless unset) is
            // Items itself, so its changes are not copied back into Items.
            bool changed = items != primaryOrderedItems || (secondaryOrderedItems != null && items != secondaryOrderedItems);
            bool fromItems = sender == items;

            // A Replace carries both NewItems and OldItems, so it is repeated in Items as an add
            // followed by a remove. Changes made to Items itself are never copied into a separate
            // sorted copy, because that copy is a snapshot.
            if (e.NewItems != null)
                foreach (FileChangeNotice item in e.NewItems)
			    {
                    if (changed && !fromItems)
                    {
                        items.Add(item);

                        if (ItemAdded != null)
                            ItemAdded(this, item);
                    }

                    // OnAttached runs once for every added item, when it reaches Items.
                    if (fromItems)
                        item.OnAttached();
			    }

            if (e.OldItems != null)
                foreach (FileChangeNotice item in e.OldItems)
                {
                    if (changed && !fromItems)
                        items.Remove(item);

                    if (fromItems)
                        item.OnDetached();
                }
		}

        public bool IsSelectable(int index)
		{
            return true;
		}

        public FileChangeNotice HoveredItem;
        public FileChangeNotice FocusedItem;

		/// <summary>
		/// Sorts the primary (folders and pinned) copy.
		/// </summary>
		public ObservableCollection<FileChangeNotice> Sort(bool toggle)
		{
            return Sort(toggle, false);
		}

        public ObservableCollection<FileChangeNotice> Sort(bool toggle, Boolean secondary)
		{
            IEnumerable<FileChangeNotice> ordered = null;

            // The field is set directly so Items is not subscribed a second time; the property
            // call before it unhooks a separate copy that is being dropped.
            if (SortColumn == -1)
            {
                if (!secondary)
                    { if (primaryOrderedItems != items) PrimaryOrderedItems = null; primaryOrderedItems = items; }
                else
                    { if (secondaryOrderedItems != items) SecondaryOrderedItems = null; secondaryOrderedItems = items; }
            }
            else
            {
                // Toggle uses the next direction, otherwise the last applied one. For example,
                // column 0 starts Ascending; the first toggle sorts ascending and stores
                // Descending as next, and the second toggle sorts descending.
                SortDirection direction = toggle ? nextSortDirections[SortColumn] : SavedSortDirections[SortColumn];

                switch (SortColumn)
                {
                    // Primary keeps folders and pinned items, secondary keeps all non-folders, so
                    // a pinned non-folder appears in both.
                    case (0): if (direction == SortDirection.Ascending) ordered = items.Where(d => secondary && !d.IsFolder || !secondary && (d.IsFolder || d.IsPinned)).OrderBy(d => d.Name); else ordered = items.Where(d => secondary && !d.IsFolder || !secondary && (d.IsFolder || d.IsPinned)).OrderByDescending(d => d.Name); break;
                    case (1): if (direction == SortDirection.Ascending) ordered = items.Where(d => secondary && !d.IsFolder || !secondary && (d.IsFolder || d.IsPinned)).OrderBy(d => d.TypeName); else ordered = items.Where(d => secondary && !d.IsFolder || !secondary && (d.IsFolder || d.IsPinned)).OrderByDescending(d => d.TypeName); break;
                    case (2): if (direction == SortDirection.Ascending) ordered = items.Where(d => secondary && !d.IsFolder || !secondary && (d.IsFolder || d.IsPinned)).OrderBy(d => d.SizeText); else ordered = items.Where(d => secondary && !d.IsFolder || !secondary && (d.IsFolder || d.IsPinned)).OrderByDescending(d => d.SizeText); break;

                    // Columns 3 and 4 fall here: the copy becomes Items itself and the method
                    // returns null.
                    default: if (!secondary) { if (primaryOrderedItems != items) PrimaryOrderedItems = null; primaryOrderedItems = items; } else { if (secondaryOrderedItems != items) SecondaryOrderedItems = null; secondaryOrderedItems = items; } break;
                }
            }

            if (toggle && SortColumn != -1)
            {
                SavedSortDirections[SortColumn] = nextSortDirections[SortColumn];
                nextSortDirections[SortColumn] = nextSortDirections[SortColumn] == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
            }

            if (ordered != null)
            {
                if (!secondary)
                {
                    // Clearing the field first stops the property setter from unhooking the
                    // handler from Items, which still needs it.
                    if (primaryOrderedItems == items) primaryOrderedItems = null;
                    PrimaryOrderedItems = new ObservableCollection<FileChangeNotice>(ordered.ToList());
                    return primaryOrderedItems;
                }
                else
                {
                    if (secondaryOrderedItems == items) secondaryOrderedItems = null;
                    SecondaryOrderedItems = new ObservableCollection<FileChangeNotice>(ordered.ToList());
                    return secondaryOrderedItems;
                }
            }
            else
                return null;
		}

        public void RefreshAll()
		{
            foreach (FileChangeNotice item in items)
			{
                item.Refresh();
			}
		}

		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(Int32), typeof(SortableItemList11), new UIPropertyMetadata(0));
		public Int32 PageCount
		{
			get
			{
                // A local function turned into a dispatcher callback; the one-element argument
                // array only satisfies the callback's single parameter.
                Object getValue(Object arg) { return (Int32)GetValue(PageCountProperty); }

                // Reads from another thread are marshalled to the owning dispatcher, because a
                // dependency property can only be read on that thread.
                if (!Dispatcher.CheckAccess())
                    return (Int32)Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(getValue), new Object[1]);
                else
                    return (Int32)getValue(null);
			}
			set { SetValue(PageCountProperty, value); }
		}

        /// <summary>
        /// One-based label: an instance with PageCount 0 shows "1". Assigned values are discarded.
        /// </summary>
        public String DisplayNumber { get { return (PageCount + 1).ToString(); } set { } }

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(SortableItemList11), new UIPropertyMetadata(null));
        public String Caption { get { return (string)GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }

		public SortableItemList11()
		{
            // Created before Items is assigned, because SetCollection subscribes this delegate and
            // would otherwise hook nothing.
            collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnCollectionChanged);

            Items = new ObservableCollection<FileChangeNotice>();

            // Each new instance takes the next counter value, so they get 0, 1, 2 and so on until
            // Reset.
            PageCount = instanceCounter++;
        }

        public static void Reset() { instanceCounter = 0; }

        public void LoadPages()
        {
            // Clear raises a Reset event with no OldItems, so the handler would not detach
            // anything; the loop does it beforehand.
            foreach (FileChangeNotice item in Items) item.OnDetached();
            Items.Clear();
        }

        public IDocumentEntity[] GetPages()
        {
            // Returns a snapshot array, so later changes to Items do not affect it.
            return Items.ToArray();
        }
	}
}
