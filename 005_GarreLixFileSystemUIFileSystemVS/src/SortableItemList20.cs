/*
 * Holds one page of file entries as a WPF dependency object, with a master Items collection and up
 * to two sorted views derived from it. Sort builds a filtered, ordered snapshot of Items for the
 * chosen column, with folders and links in the primary view and non-folder entries in the
 * secondary one. For unsorted columns, Sort makes the view the Items instance itself. One
 * collection-changed handler is shared by all three collections: changes made in a separate view
 * are copied into Items, and changes to Items attach or detach entries. Each instance takes its
 * page number from a static counter that Reset sets back to zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data.Linq;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

using GarreLix.FileSystem.UI;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class SortableItemList20 : DependencyObject, IPageSource
	{
		/// <summary>
		/// The default of 0 is overwritten in the constructor with the instance counter.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty =
		    DependencyProperty.Register(
		        "PageCount",
		        typeof(int),
		        typeof(SortableItemList20),
		        new UIPropertyMetadata(0)
		    );
		public int PageCount
		{
			get {
                // The read is wrapped in a callback so it can run on the object's owning thread,
                // where GetValue is allowed.
                DispatcherOperationCallback d = new DispatcherOperationCallback(delegate {

				    return (int)GetValue(PageCountProperty);

                });

                // Invoke blocks until the dispatcher thread runs the callback; the one-element
                // array passes a single null argument, which the callback ignores.
                if (!Dispatcher.CheckAccess())
                    return (int)Dispatcher.Invoke(d, new object[1]);

                return (int)d(null);
            }
			// The setter is not marshalled, so WPF throws InvalidOperationException if it is
			// called off the owning thread.
			set { SetValue(PageCountProperty, value); }
		}
		public String DisplayNumber
		{
             // Gives a 1-based page number computed on each read, e.g. PageCount 0 gives "1";
             // assignments are discarded.
             get { return (PageCount + 1).ToString(); }
             set { }
		}

        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(
                "Caption",
                typeof(String),
                typeof(SortableItemList20),
                new UIPropertyMetadata(null)
            );
		public String Caption
		{
			get { return (String)GetValue(CaptionProperty); }
			set { SetValue(CaptionProperty, value); }
		}

        /* topology */
        private Boolean _isLoaded = false;
        public Boolean IsLoaded { get { return _isLoaded; } set { _isLoaded = value; } }

        /// <summary>
        /// Raised only after an entry added to a separate sorted view has been copied into Items.
        /// </summary>
        public ItemStoppedHandler ItemAdded = null;

        private FileListVShellView _parentNode = null;
        public FileListVShellView ParentNode { get { return _parentNode; } set { _parentNode = value; } }

        public FileEntry6 SelectedItem = null;

		/// <summary>
		/// -1 means unsorted, 0 to 4 pick a sort key, and 5 or 6 leave the view unsorted; because
		/// the direction arrays hold 7 entries, any other value makes Sort throw
		/// IndexOutOfRangeException.
		/// </summary>
		public Int32 SortColumnIndex = -1; // for ListView column sorting

        public IEnumerable<ApplicationRecord2> AuxiliaryRecords = null;
        public IEnumerable<DirectoryRecord> AuxiliaryEntries = null;
        public FileRecord10 Context = null;

        public enum SortDirection
        {
            Ascending, Descending
        }

        /// <summary>
        /// Holds the direction the next toggling sort will use for each column; both arrays start
        /// as Ascending, the enum's default value.
        /// </summary>
        private SortDirection[] _nextSortDirections = new SortDirection[7];
        /// <summary>
        /// Holds the direction last applied by a toggling sort; a non-toggling sort reuses it.
        /// </summary>
        public SortDirection[] SortDirections = new SortDirection[7];

        /* data */
        private ObservableCollection<FileEntry6> _items = null;
        public ObservableCollection<FileEntry6> Items
        {
            get { return this._items; }
            // Replacing a collection only moves the handler, so entries in the old or new
            // collection are not attached or detached.
            set { SetCollection(ref this._items, value); }
        }
        private ObservableCollection<FileEntry6> _sortedItems = null;
        public ObservableCollection<FileEntry6> SortedItems
        {
            get { return _sortedItems; }
            set { SetCollection(ref _sortedItems, value); }
        }
        private ObservableCollection<FileEntry6> _secondarySortedItems = null;
        public ObservableCollection<FileEntry6> SecondarySortedItems
        {
            get { return this._secondarySortedItems; }
            set { SetCollection(ref this._secondarySortedItems, value); }
        }

        /// <summary>
        /// A single delegate serves Items and both sorted views; the constructor creates it before
        /// Items is assigned, so Items gets subscribed.
        /// </summary>
        private NotifyCollectionChangedEventHandler _collectionChangedHandler;

        public FileEntry6 HoverItem = null;
        public FileEntry6 FocusedItem = null;

        /* ╔════════╗
         * ║ tier I ║
         * ╚========╝
         * COLLECTIONS */
		private void SetCollection(
            ref ObservableCollection<FileEntry6> field
          , ObservableCollection<FileEntry6>     value
         )
		{
			// This compares references, so assigning the instance already held does nothing and
			// never subscribes the handler twice.
			Boolean differs = !(field == value);

			if (field != null && differs)
				field.CollectionChanged -= _collectionChangedHandler;

			if (differs)
			{
				field = value;

				if (field != null)
					field.CollectionChanged += _collectionChangedHandler;

			}
		}

		/// <summary>
		/// Items is compared with SortedItems and, unless unset, with SecondarySortedItems. When
		/// the sorts aliased Items, "differs" is false and nothing is mirrored.
		/// </summary>
		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			Boolean differs = Items != SortedItems || (SecondarySortedItems != null && Items != SecondarySortedItems);

			// f is true when Items itself raised the event and false when a separate sorted view
			// did.
			Boolean f = (sender == Items);

			if (e.NewItems != null)
				foreach(FileEntry6 d in e.NewItems)
				{
					// An entry added to a separate view is copied into Items, which raises Items'
					// own event and attaches the entry there before ItemAdded fires.
					if (differs && !f)
					{
						Items.Add(d);

						if (ItemAdded != null)
							ItemAdded(this
							         , d
                                      );

					}

					// Entries are attached only when they enter Items, so entries copied from a
					// view are attached exactly once.
					if (f) { d.Attach(); }
				}

			if (e.OldItems != null)
				foreach (FileEntry6 d in e.OldItems)
				{
					// A removal from a separate view is repeated on Items, and Items' event then
					// detaches the entry.
					if (differs && !f)
						Items.Remove(d);

					// Entries are detached only when they leave Items. Clear raises a Reset with
					// no OldItems, so LoadPages detaches the entries before it clears.
					if (f) { d.Detach(); }
				}
		}

        /* ╔═════════════════════════════╗
         * ║ tier I: behavioural methods ║
         * ╚═════════════════════════════╝ */
        public Boolean CanSelectIndex(Int32 index)
        {
            // Every index is accepted.
            return true;

        }

        /// <summary>
        /// Sorts into the primary view, SortedItems.
        /// </summary>
        public ObservableCollection<FileEntry6> Sort(Boolean toggle)
        {
            return Sort(toggle, false);

        }

        public ObservableCollection<FileEntry6> Sort(Boolean toggle, Boolean secondary)
        {
            IEnumerable<FileEntry6> e = null;


                 // Index -1 means unsorted. The previous view's handler is released, then the field
                 // is assigned directly, so no handler is added and the sorted view is the same
                 // instance as Items. No query is built, so the method returns null.
                 if (SortColumnIndex == -1) { if (!secondary) { if (_sortedItems != Items) SortedItems = null; _sortedItems = Items; }
                                           else              { if (_secondarySortedItems != Items) SecondarySortedItems = null; _secondarySortedItems = Items; }
                                         }
            else { SortDirection f = toggle ? _nextSortDirections[SortColumnIndex]
                                              : SortDirections[SortColumnIndex];


                // Cases 0 to 4 build a deferred query over Items that differs only in its sort
                // key; the filter is the same in every case.
                switch (SortColumnIndex)
                {
                    // The filter reduces to (secondary and not folder) or (not secondary and
                    // (folder or link)). For example, with secondary false, a folder and a link
                    // pass but a plain file does not; with secondary true, a plain file and a
                    // non-folder link pass but a folder does not. A link that is not a folder
                    // passes both filters.
                    case 0: if (f == SortDirection.Ascending) { e = Items.Where(

                                                          d =>  !(!(secondary) || d.IsFolder)
                                                             || (!(secondary) && (d.IsFolder ||    d.IsLink) )

                                                                                ).OrderBy(d => d.Name);
                            } else { e = Items.Where(

                                                          d =>  !(!(secondary) || d.IsFolder)
                                                             || (!(secondary) && (d.IsFolder ||    d.IsLink) )

                                                                                ).OrderByDescending(d => d.Name);

                            }
                            break;

                    case 1: if (f == SortDirection.Ascending) { e = Items.Where(

                                                          d =>  !(!(secondary) || d.IsFolder)
                                                             || (!(secondary) && (d.IsFolder ||    d.IsLink) )

                                                                                ).OrderBy(d => d.TypeName);
                            } else { e = Items.Where(

                                                          d =>  !(!(secondary) || d.IsFolder)
                                                             || (!(secondary) && (d.IsFolder ||    d.IsLink) )

                                                                                ).OrderByDescending(d => d.TypeName);
                            }
                            break;

                    case 2: if (f == SortDirection.Ascending) { e = Items.Where(

                                                          d =>  !(!(secondary) || d.IsFolder)
                                                             || (!(secondary) && (d.IsFolder ||    d.IsLink) )

                                                                                ).OrderBy(d => d.Size);
                            } else { e = Items.Where(

                                                          d =>  !(!(secondary) || d.IsFolder)
                                                             || (!(secondary) && (d.IsFolder ||    d.IsLink) )

                                                                                ).OrderByDescending(d => d.Size);

                            }
                            break;

                    case 3: if (f == SortDirection.Ascending) { e = Items.Where(

                                                          d =>  !(!(secondary) || d.IsFolder)
                                                             || (!(secondary) && (d.IsFolder ||    d.IsLink) )

                                                                                ).OrderBy(d => d.DateModified);
                            } else { e = Items.Where(

                                                          d =>  !(!(secondary) || d.IsFolder)
                                                             || (!(secondary) && (d.IsFolder ||    d.IsLink) )

                                                                                ).OrderByDescending(d => d.DateModified);

                            }
                            break;

                    case 4: if (f == SortDirection.Ascending) { e = Items.Where(

                                                          d =>  !(!(secondary) || d.IsFolder)
                                                             || (!(secondary) && (d.IsFolder ||    d.IsLink) )

                                                                                ).OrderBy(d => d.IsChecked);
                            } else { e = Items.Where(

                                                          d =>  !(!(secondary) || d.IsFolder)
                                                             || (!(secondary) && (d.IsFolder ||    d.IsLink) )

                                                                                ).OrderByDescending(d => d.IsChecked);

                            }
                            break;

                    default:
                        // The setter runs only when the view is a separate instance, because
                        // SetCollection on an aliased field would remove the handler from Items
                        // itself.
                        if (!secondary) { if (_sortedItems != Items) SortedItems = null; _sortedItems = Items; }
                        else              { if (_secondarySortedItems != Items) SecondarySortedItems = null; _secondarySortedItems = Items;}
                        break;
                } // end switch


            } // into results

            // After a toggling sort, the direction used is recorded and the next one is flipped.
            // For example, the first toggle on a column sorts Ascending and sets the next
            // direction to Descending, and the second toggle sorts Descending. This happens for
            // columns 5 and 6 too, even though they are not sorted.
            if (toggle && SortColumnIndex != -1) { SortDirections[SortColumnIndex] = _nextSortDirections[SortColumnIndex];
                                   if (_nextSortDirections[SortColumnIndex] == SortDirection
                                                                      .Ascending)
                                   { _nextSortDirections[SortColumnIndex] = SortDirection
                                                                      .Descending; }

                                        else                     { _nextSortDirections[SortColumnIndex] = SortDirection
                                                                                               .Ascending; }
                             }

             // An aliased field is cleared directly so that SetCollection does not unsubscribe
             // Items. ToList runs the query once, so the new view is a snapshot, and later changes
             // to Items are not copied into it.
             if (e != null) { if (!(secondary)) { if (_sortedItems == Items) _sortedItems = null; SortedItems = new ObservableCollection<FileEntry6>(e.ToList());
                                                                      return _sortedItems; }

                                              else {  if (_secondarySortedItems == Items) _secondarySortedItems = null; SecondarySortedItems = new ObservableCollection<FileEntry6>(e.ToList());
                                                                      return _secondarySortedItems; }
                            }

            // Reached for unsorted columns, where the view is Items itself and no new collection
            // is built.
            return null;
        }

        public void RefreshAll()
        {
            // Refreshes each entry in Items; entries held only in a sorted view are not visited.
            foreach (FileEntry6 d in Items)
                                       { d.Refresh(); }
        }

        private static Int32 _instanceCount = 0;

        public SortableItemList20()
        {
            // Must come before Items is assigned, because SetCollection subscribes this delegate.
            _collectionChangedHandler = OnCollectionChanged;
            Items = new ObservableCollection<FileEntry6>();

            // Instances are numbered 0, 1, 2, and so on in creation order since the last Reset.
            PageCount = _instanceCount++;
        }

        /// <summary>
        /// The next instance created gets PageCount 0 again.
        /// </summary>
        public static void Reset() { _instanceCount = 0; }

		/// <summary>
		/// Empties Items but leaves it subscribed; separate sorted views keep their entries until
		/// the next Sort replaces them.
		/// </summary>
		public void LoadPages()
		{
				foreach (FileEntry6 item in Items) item.Detach();
				Items.Clear();
		}

		public IDocumentEntity[] GetPages()
		{
			// Copies the current entries into a new array, so later changes to Items do not alter
			// the result.
			return Items.ToArray();
		}

	} // end SortableItemList20
}
