/*
 * Holds a page of DbItem objects in one observable Items list and builds sorted, filtered primary
 * and secondary views of it. Each collection assigned through the Items, PrimaryItems or
 * SecondaryItems setters is wired to one shared change handler. Through that handler, additions
 * and removals made in a view are copied back into Items, and items entering or leaving Items get
 * their attach and detach calls. GetSortedItems reads SortColumnIndex and the per-column direction
 * arrays to pick the order, and can flip the direction for the next call. A static counter numbers
 * instances as they are built, and Reset restarts it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Collections.Specialized;
using System.Windows;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  public class SortableItemModel : DependencyObject, IPageSource
  {
    public enum SortDirection { Ascending, Descending };
		
		private bool isLoaded = false;

		public FootnoteHandler ItemAdded = null;
		public DbItem FocusedItem = null;
		/// <summary>
		/// The value -1 means no sort column. Indices 0 to 3 sort by name, path, size or type name
		/// in GetSortedItems, and any other index falls to the unsorted default branch.
		/// </summary>
		public int SortColumnIndex = -1;

		/// <summary>
		/// Shared by all instances; each constructor takes its current value as PageCount and then
		/// increments it.
		/// </summary>
		static int instanceCounter = 0;

			public static readonly DependencyProperty PageCountProperty =
				DependencyProperty.Register ("PageCount", typeof(int),
				typeof(SortableItemModel), new UIPropertyMetadata (0));

			public int PageCount
			{
				get {
					// The callback reads the dependency property. When the getter runs off this
					// object's dispatcher thread, the callback is run there synchronously through
					// Dispatcher.Invoke; otherwise it is called directly.
					System.Windows.Threading.DispatcherOperationCallback callback = new System.Windows.Threading.DispatcherOperationCallback ((object obj) => {
 return (int) GetValue (PageCountProperty);
});
					if (!this.Dispatcher.CheckAccess ())
						return (int)this.Dispatcher.Invoke (callback, new object[1]);
					else
						return (int)callback (null);
				}
				set {
					SetValue (PageCountProperty, value);
				}
			}

			public string DisplayNumber {
				// One-based form of PageCount, so a PageCount of 0 shows as "1". The setter
				// discards its value.
				get { return (PageCount + 1).ToString (); }
				set { }
			}

			public static readonly DependencyProperty CaptionProperty =
				DependencyProperty.Register ("Caption", typeof(string),
				typeof(SortableItemModel), new UIPropertyMetadata (null));

			public string Caption
			{
				get {
					return (string)GetValue (CaptionProperty);
				}
				set {
					SetValue (CaptionProperty, value);
				}
			}

		private PagedDataSource state = null;

		public IEnumerable<ColumnInfo> ColumnInfos = null;
		public IEnumerable<GroupInfo> GroupInfos = null;
		public GlobalIdentity2 Config = null;

		public bool IsLoaded {
			get { return isLoaded; }
			set { isLoaded = value; }
		}
		public PagedDataSource State {
			get { return state; }
			set {
				state = value;
			}
		}

		/// <summary>
		/// Both arrays start at Ascending, the enum's default value, for each of five columns.
		/// nextSortDirections holds the direction a toggling call will use, and SortDirections
		/// holds the one last applied.
		/// </summary>
		private SortableItemModel.SortDirection[] nextSortDirections = new SortableItemModel.SortDirection[5];
		public SortableItemModel.SortDirection[] SortDirections = new SortableItemModel.SortDirection[5];

      /// <summary>
      /// A single delegate instance is shared by every subscribed collection, so the same reference
      /// can later be removed from each of them.
      /// </summary>
      private NotifyCollectionChangedEventHandler collectionChangedHandler;

      private System.Collections.ObjectModel.ObservableCollection<DbItem> items = null;
			public ObservableCollection<DbItem> Items {
				get { return items; }
				set { SwapCollection (ref items, value); }
			}

			private System.Collections.ObjectModel.ObservableCollection<DbItem> primaryItems = null;
			public ObservableCollection<DbItem> PrimaryItems {
				get { return primaryItems; }
				set { SwapCollection (ref primaryItems, value); }
			}

			private System.Collections.ObjectModel.ObservableCollection<DbItem> secondaryItems = null;
			public ObservableCollection<DbItem> SecondaryItems {
				get { return secondaryItems; }
				set { SwapCollection (ref secondaryItems, value); }
			}

			/// <summary>
			/// Moves the shared handler from the old collection to the new one. Assigning the same
			/// instance again does nothing, which keeps the handler from being subscribed twice.
			/// Null is accepted on either side.
			/// </summary>
			private void SwapCollection (ref ObservableCollection<DbItem> current, ObservableCollection<DbItem> replacement) {
					bool changed = !(current == replacement);

					if (current != null && changed)
						current.CollectionChanged -= collectionChangedHandler;

					if (changed) {
						current = replacement;
						if (current != null) {
							current.CollectionChanged += collectionChangedHandler;
						}
					}
			}

			/// <summary>
			/// Mirrors edits made to the primary or secondary list back into Items. When Items and
			/// PrimaryItems (and SecondaryItems, unless unset) are the same collection, nothing is
			/// copied.
			/// </summary>
			private void OnCollectionChanged (object sender, NotifyCollectionChangedEventArgs e) {
					bool isDistinct = !(items == primaryItems) || (secondaryItems != null && items != secondaryItems);
					// True when the event comes from Items itself. The items.Add and items.Remove
					// calls below re-enter this handler with Items as the sender, which is where
					// the attach and detach calls happen.
					bool fromItems = sender == items;
					DbItem d;

					if (e.NewItems != null) {
							foreach (object obj in e.NewItems) {
									d = (DbItem)obj;

									if (isDistinct && !fromItems) {
											items.Add (d);

											if (ItemAdded != null)
													ItemAdded (this, d);
									}

									// Runs once for every added item, when it reaches Items.
									if (fromItems)
											d.OnAttached ();
							}
					}

					if (e.OldItems != null) {
							foreach (object obj in e.OldItems) {
									d = (DbItem)obj;

									if (isDistinct && !fromItems)
											items.Remove (d);

									if (fromItems)
											d.OnDetached ();
							}
					}
			}

      public bool CanSelectIndex (int index) {
            return true;
        }

			public ObservableCollection<DbItem> GetSortedItems (bool toggleDirection) { return GetSortedItems (toggleDirection, false); }
      /// <summary>
      /// Returns a new collection of the filtered, sorted items and stores it as PrimaryItems or
      /// SecondaryItems. When no sort column applies, it returns null and points the chosen view
      /// field straight at Items.
      /// </summary>
      public ObservableCollection<DbItem> GetSortedItems (bool toggleDirection, bool isSecondary) {
        IEnumerable<DbItem> elower = null;

          if (SortColumnIndex == -1)
					{
              // Setting the property to null first unsubscribes a separate view collection. The
              // field is then set directly, so the handler already on Items is not added a second
              // time.
              if (! isSecondary)
                  { if (primaryItems != items) PrimaryItems = null; primaryItems = items; }
              else
                  { if (secondaryItems != items) SecondaryItems = null; secondaryItems = items; }
					}
          else
          {
              // A toggling call uses the pending direction, and a plain call reapplies the last
              // one. For example, the first toggle on column 2 sorts ascending and the second
              // sorts descending.
              SortableItemModel.SortDirection direction = (toggleDirection)
                      ? nextSortDirections[SortColumnIndex]
                      : SortDirections[SortColumnIndex];

              switch (SortColumnIndex)
              {
                  case 0:
                      // The primary filter keeps items that are primary or pinned, and the
                      // secondary filter keeps items that are not primary. A pinned item that is
                      // not primary therefore appears in both views.
                      elower = (direction == SortableItemModel.SortDirection.Ascending)
                                  ? (from d in items where (isSecondary && !d.IsPrimary || !isSecondary && (d.IsPrimary || d.IsPinned)) select d).OrderBy(d => d.PrimaryName)
                                  : (from d in items where (isSecondary && !d.IsPrimary || !isSecondary && (d.IsPrimary || d.IsPinned)) select d).OrderByDescending(d => d.PrimaryName);
                      break;
                  case 1:
                      elower = (direction == SortableItemModel.SortDirection.Ascending)
                                  ? (from d in items where (isSecondary && !d.IsPrimary || !isSecondary && (d.IsPrimary || d.IsPinned)) select d).OrderBy(d => d.Path)
                                  : (from d in items where (isSecondary && !d.IsPrimary || !isSecondary && (d.IsPrimary || d.IsPinned)) select d).OrderByDescending(d => d.Path);
                      break;
                  case 2:
                      elower = (direction == SortableItemModel.SortDirection.Ascending)
                                  ? (from d in items where (isSecondary && !d.IsPrimary || !isSecondary && (d.IsPrimary || d.IsPinned)) select d).OrderBy(d => d.Size)
                                  : (from d in items where (isSecondary && !d.IsPrimary || !isSecondary && (d.IsPrimary || d.IsPinned)) select d).OrderByDescending(d => d.Size);
                      break;
                  case 3:
                      elower = (direction == SortableItemModel.SortDirection.Ascending)
                                  ? (from d in items where (isSecondary && !d.IsPrimary || !isSecondary && (d.IsPrimary || d.IsPinned)) select d).OrderBy(d => d.TypeName)
                                  : (from d in items where (isSecondary && !d.IsPrimary || !isSecondary && (d.IsPrimary || d.IsPinned)) select d).OrderByDescending(d => d.TypeName);
                      break;
                  default:
                      if (! isSecondary)
                          { if (primaryItems != items) PrimaryItems = null; primaryItems = items; }
                      else
                          { if (secondaryItems != items) SecondaryItems = null; secondaryItems = items; }
                      break;
              }
          }

					if (toggleDirection && SortColumnIndex != -1)
					{
            // Records the direction just used and flips the pending one. For example, Ascending
            // becomes SortDirections[2], and nextSortDirections[2] turns to Descending.
            SortDirections[SortColumnIndex] = nextSortDirections[SortColumnIndex];
							if (nextSortDirections[SortColumnIndex] == SortableItemModel.SortDirection.Ascending)
									nextSortDirections[SortColumnIndex] = SortableItemModel.SortDirection.Descending;
							else
                	nextSortDirections[SortColumnIndex] = SortableItemModel.SortDirection.Ascending;
					}

					if (elower != null)
            if (!isSecondary)
            {
                // If the view still points at Items, clearing the field first stops the setter
                // from removing the shared handler from Items.
                if (primaryItems == items)
                    primaryItems = null;
                // ToList runs the query once, so the new collection is a fixed snapshot in this
                // order. Later changes to Items neither refill nor reorder it.
                PrimaryItems = new ObservableCollection<DbItem>(elower.ToList<DbItem>());
                return primaryItems;
            }
            else
            {
                // Same guard as for the primary view, so Items keeps its handler.
                if (secondaryItems == items)
                    secondaryItems = null;
                SecondaryItems = new ObservableCollection<DbItem>(elower.ToList<DbItem>());
                return secondaryItems;
            }
					else
					    return null;
			}

			public void RefreshItems () {
					foreach (DbItem d in items) {
							d.Refresh ();
					}
			}

			public DbItem HoveredItem = null;
      public DbItem AnchorItem = null;

      /// <summary>
      /// The handler must exist before Items is assigned, because the setter subscribes it to the
      /// new collection.
      /// </summary>
      public SortableItemModel () {
          collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnCollectionChanged);

          Items = new ObservableCollection<DbItem>();

          // The first instance gets 0, shown as "1", the next gets 1, and so on until Reset is
          // called.
          PageCount = instanceCounter++;
      }

      /// <summary>
      /// Restarts numbering so the next instance built gets PageCount 0. Instances that already
      /// exist keep their numbers.
      /// </summary>
      public static void Reset()
      {
          instanceCounter = 0;
      }

      public void LoadPages()
      {
          // Clearing raises a reset event that carries no OldItems, so the detach calls for the
          // removed items are made here.
          foreach (DbItem d in Items) d.OnDetached ();
          Items.Clear();
      }

		/// <summary>
		/// Copies the current contents of Items into a new array, so later edits to Items do not
		/// change the returned array.
		/// </summary>
		public IDocumentEntity[] GetPages() {
			return Items.ToArray<DbItem>();
		}
	}
}
