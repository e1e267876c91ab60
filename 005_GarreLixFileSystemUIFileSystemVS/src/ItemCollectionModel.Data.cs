/*
 * Keeps a list of FileItem9 objects in an observable Items collection and builds sorted, filtered
 * copies of it as FilteredItems or AlternateItems. One CollectionChanged handler is attached to
 * whichever of these collections are set. Adds or removes made in a separate copy are passed on to
 * Items. Changes made in Items call per-item hooks on the affected items. ApplySort reads
 * SortColumn and the two direction arrays, builds a new copy, and then advances the toggle state.
 * Each instance also takes a sequential PageCount from a static counter that Reset sets back to
 * zero.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;


using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Resources;


using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;

using System.Data;
using System.Data.Linq;

using System.Xml.Serialization;




#region (Patterns@159£10) Composable Entity Class

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using FolderEntry = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2;
    public partial class ItemCollectionModel : DependencyObject, IPageSource
    {
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount",
                    typeof(int), typeof(ItemCollectionModel), new UIPropertyMetadata(0));

        public int PageCount
        {
            get
            {
                // The getter reads through a delegate so the same read can run directly or be
                // marshalled to the owning dispatcher thread when called from another thread.
                DispatcherOperationCallback getter = v => GetValue(PageCountProperty);
                if (!Dispatcher.CheckAccess())
                    return (int)Dispatcher.Invoke(getter, new object[1]);
                return (int)getter(null);
            }
            set
            {
                SetValue(PageCountProperty, value);
            }
        }

        /// <summary>
        /// This is a one-based string form of PageCount, so PageCount 2 shows as "3". Assigning it
        /// has no effect.
        /// </summary>
        public string DisplayIndex
        {
            get
            {
                return (PageCount + 1).ToString();
            }
            set
            {
            }
        }

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text",
                    typeof(string), typeof(ItemCollectionModel), new UIPropertyMetadata(null));

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        // Loaded
        private bool _isLoaded = false;
        public bool IsLoaded
        {
            get
            {
                return _isLoaded;
            }
            set
            {
                _isLoaded = value;
            }
        }

        public ItemArchivedHandler ItemAdded = null;
        /// <summary>
        /// Sort direction per column, indexed by SortColumn. Both arrays start at Ascending, the
        /// enum's zero value.
        /// </summary>
        public FileItem9 CurrentItem = null; // selected item

        public int SortColumn = -1; // sorted column
        /// <summary>
        /// This holds the direction the next toggling sort will use. PreviousDirections holds the
        /// one the last toggling sort used, which a non-toggling sort reapplies.
        /// </summary>
        private ItemCollectionModel.SortDirection[] _nextDirections = new ItemCollectionModel.SortDirection[7];
        public ItemCollectionModel.SortDirection[] PreviousDirections = new ItemCollectionModel.SortDirection[7];

        // Result DB
        private PagedFileView2 _host = null;
        public PagedFileView2 Host
        {
            get
            {
                 return _host;
            }
            set
            {
                _host = value;
            }
        }

        public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14> RelatedRecords = null;
        public IEnumerable<FolderEntry> DetailRecords = null;
        public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2 DataSource = null;

        private NotifyCollectionChangedEventHandler _collectionChangedHandler;
        private static int _pageCounter = 0;

        // Items
        private ObservableCollection<FileItem9> _items = null;
        public ObservableCollection<FileItem9> Items 
        {
            get
            {
                return _items;
            }
            set
            {
                _compositionCollection_set(ref _items, value);
            }
        }

        // Organized Items
        private ObservableCollection<FileItem9> _filteredItems = null;
        public ObservableCollection<FileItem9> FilteredItems
        {
            get
            {
                return _filteredItems;
            }
            set
            {
                _compositionCollection_set(ref _filteredItems, value);
            }
        }

        private ObservableCollection<FileItem9> _alternateItems = null;
        public ObservableCollection<FileItem9> AlternateItems
        {
            get
            {
                return _alternateItems;
            }
            set
            {
                _compositionCollection_set(ref _alternateItems, value);
            }
        }

        public FileItem9 AnchorItem = null;
        public FileItem9 FocusedItem = null;
       
        /// <summary>
        /// Moves the shared handler from the old collection to the new one. Assigning the same
        /// instance does nothing, and null is allowed on either side. Code that must not detach the
        /// handler from Items first sets the field to null directly, so this method sees no old
        /// collection to detach from.
        /// </summary>
        private void _compositionCollection_set(ref ObservableCollection<FileItem9> _field, ObservableCollection<FileItem9> _value)
        {
            bool changed = _field != _value;
            if ( _field != null && changed ) _field.CollectionChanged -= _collectionChangedHandler;
            if ( changed )
            {
                _field = _value;
                if ( _field != null) _field.CollectionChanged += _collectionChangedHandler;
            }
        }

        public ItemCollectionModel() : base()
        {
            // The handler must exist before Items is assigned, because the setter subscribes it.
            // Subscribing a null handler would add nothing, and Items would go unwatched.
            _collectionChangedHandler = new NotifyCollectionChangedEventHandler(_entityCollection_CollectionChanged);

            Items = new ObservableCollection<FileItem9>();

            // Numbers instances in creation order. After Reset, the first new model gets 0 and the
            // third gets 2.
            PageCount = _pageCounter++;
        }

        public static void Reset()
        {
            _pageCounter = 0;
        }

        public void LoadPages()
        {
            // Removing items one at a time from the end raises a Remove event with OldItems for
            // each item, so the handler calls its removal hook per item. Clear would raise Reset
            // with no OldItems.
            for (int i = Items.Count - 1; i >= 0; i--) Items.RemoveAt(i);
        }

        public IDocumentEntity[] GetPages()
        {
            // Returns a snapshot array, so later changes to Items do not affect it.
            return Items.ToArray();
        }

        private void _entityCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // organized is true once FilteredItems or AlternateItems is a separate copy rather
            // than the same instance as Items. noun tells whether the event came from Items itself.
            var organized = _filteredItems != _items || (_alternateItems != null && _alternateItems != _items);
            var noun = ( sender == _items );

            if (e.NewItems != null && e.NewItems.Count != 0)
            {
                foreach (var item in e.NewItems)
                {
                    FileItem9 _dep_ = item as FileItem9;

                    // An add made in a separate copy is copied into Items and reported through
                    // ItemAdded. That Add raises the handler again with sender equal to Items,
                    // which then calls the item hook below. An add to Items itself is not copied
                    // back into the views.
                    if (organized&&
                        !noun)
                    {
                        _items.Add(_dep_);

                        if (ItemAdded != null)
                            ItemAdded(this, _dep_);
                    }

                    if (noun)
                        _dep_._1760415547();
                }
            }

            if (e.OldItems != null && e.OldItems.Count != 0)
            {
                foreach (var item in e.OldItems)
                {
                    FileItem9 _dep_ = item as FileItem9;

                    if (organized &&
                        !noun)
                        _items.Remove(_dep_);

                    if (noun)
                        _dep_._1022521303();
                }
            }
        }

        public bool CanSelect(int index)
        {
            return true;
        }

        public ObservableCollection<FileItem9> ApplySort(bool toggle)
        {
            return ApplySort(toggle, false);
        }

        /// <summary>
        /// Column 0 to 4 each sort by one FileItem9 member. Any other column, or SortColumn -1,
        /// makes the view share Items again, and the method returns null. Otherwise it returns the
        /// newly built collection.
        /// </summary>
        public ObservableCollection<FileItem9> ApplySort(bool toggle, bool useAlternate)
        {
            // Prepare sorting
            IEnumerable<FileItem9> _static_ = null;
            ItemCollectionModel.SortDirection _order_;

            if (SortColumn == -1)
            {
                if (!useAlternate)
                {
                    // Assigning null through the setter detaches the handler from a separate copy.
                    // The field is then pointed at Items directly, because Items is already
                    // subscribed and would otherwise get the handler twice.
                    if (_filteredItems != _items) FilteredItems = null;
                    _filteredItems = _items;
                }
                else
                {
                    if (_alternateItems != _items) AlternateItems = null;
                    _alternateItems = _items;
                }
            }
            else
            {
                // A toggling call uses the pending direction, and a non-toggling call repeats the
                // last used one.
                _order_ = toggle ? _nextDirections[SortColumn] : PreviousDirections[SortColumn];

                switch(SortColumn)
                {
                    case 0:
                        // The alternate view keeps items whose __1267499714 is false. The normal
                        // view keeps items whose __1267499714 or _1103362735 is true. ToList fixes
                        // the result before it is wrapped in a new collection.
                        if (_order_ == ItemCollectionModel.SortDirection.Ascending)
                            _static_ = _items.Where(d => 
                                (useAlternate && !d.__1267499714) || (!useAlternate && (d.__1267499714 || d._1103362735))
                                ).OrderBy(d => d.__189434894).ToList();
                        else
                            _static_ = _items.Where(d => 
                                (useAlternate && !d.__1267499714) || (!useAlternate && (d.__1267499714 || d._1103362735))
                                ).OrderByDescending(d => d.__189434894).ToList();

                        break;
                    case 1:
                        if (_order_ == ItemCollectionModel.SortDirection.Ascending)
                            _static_ = _items.Where(d => 
                                (useAlternate && !d.__1267499714) || (!useAlternate && (d.__1267499714 || d._1103362735))
                                ).OrderBy(d => d.__390303800).ToList();
                        else
                            _static_ = _items.Where(d => 
                                (useAlternate && !d.__1267499714) || (!useAlternate && (d.__1267499714 || d._1103362735))
                                ).OrderByDescending(d => d.__390303800).ToList();

                        break;
                    case 2:
                        if (_order_ == ItemCollectionModel.SortDirection.Ascending)
                            _static_ = _items.Where(d => 
                                (useAlternate && !d.__1267499714) || (!useAlternate && (d.__1267499714 || d._1103362735))
                                ).OrderBy(d => d.__1486825202).ToList();
                        else
                            _static_ = _items.Where(d => 
                                (useAlternate && !d.__1267499714) || (!useAlternate && (d.__1267499714 || d._1103362735))
                                ).OrderByDescending(d => d.__1486825202).ToList();

                        break;
                    case 3:
                        if (_order_ == ItemCollectionModel.SortDirection.Ascending)
                            _static_ = _items.Where(d => 
                                (useAlternate && !d.__1267499714) || (!useAlternate && (d.__1267499714 || d._1103362735))
                                ).OrderBy(d => d.__433524127).ToList();
                        else
                            _static_ = _items.Where(d => 
                                (useAlternate && !d.__1267499714) || (!useAlternate && (d.__1267499714 || d._1103362735))
                                ).OrderByDescending(d => d.__433524127).ToList();

                        break;
                    case 4:
                        if (_order_ == ItemCollectionModel.SortDirection.Ascending)
                            _static_ = _items.Where(d => 
                                (useAlternate && !d.__1267499714) || (!useAlternate && (d.__1267499714 || d._1103362735))
                                ).OrderBy(d => d._889596124).ToList();
                        else
                            _static_ = _items.Where(d => 
                                (useAlternate && !d.__1267499714) || (!useAlternate && (d.__1267499714 || d._1103362735))
                                ).OrderByDescending(d => d._889596124).ToList();

                        break;
                    default:
                        if (!useAlternate)
                            { if (_filteredItems != _items) FilteredItems = null; _filteredItems = _items; }
                        else
                            { if (_alternateItems != _items) AlternateItems = null; _alternateItems = _items; }

                        break;
                }
            }
  
            // Sorting mode
            if (toggle && SortColumn >= 0)
            {
                // Example for column 2: the first toggle sorts ascending, records Ascending as
                // previous and sets Descending as next. The second toggle sorts descending and
                // flips next back to Ascending.
                PreviousDirections[SortColumn] = _nextDirections[SortColumn];
                if (_nextDirections[SortColumn] == ItemCollectionModel.SortDirection.Ascending)
                    _nextDirections[SortColumn] = ItemCollectionModel.SortDirection.Descending;
                else
                    _nextDirections[SortColumn] = ItemCollectionModel.SortDirection.Ascending;
            }

            // Organize data
            if (_static_ != null)
            {
                if (!useAlternate)
                {
                    // While the view is the same instance as Items, the field is cleared first.
                    // Otherwise the setter would detach the handler from Items.
                    if (_filteredItems == _items) _filteredItems = null;
                    FilteredItems = new ObservableCollection<FileItem9>(_static_.ToList());
                    return _filteredItems;
                }
                else
                {
                    if (_alternateItems == _items) _alternateItems = null;
                    AlternateItems = new ObservableCollection<FileItem9>(_static_.ToList());
                    return _alternateItems;
                }
            }
            return null;
        }

        public void RefreshItems()
        {
            foreach (var item in _items)
            {
                // Calls _2118510386 on every item in Items, not on the filtered or alternate
                // copies.
                item._2118510386();
            }
        }

        public enum SortDirection
        {
            Ascending     = 0x0,
            Descending    = 0x1,
        }
    }
}
#endregion (Patterns@159£10) Composable Entity Class
