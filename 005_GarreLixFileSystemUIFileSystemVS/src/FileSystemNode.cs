/*
 * Keeps a node's file items in one observable source collection and builds filtered, sorted copies
 * of it for a primary and a secondary view. Every collection assigned through a property gets the
 * same change handler. Adds and removes made on a view are mirrored into the source, while changes
 * to the source call per-item hooks on each FileItem10. GetSortedItems picks a column and
 * direction, filters by view, and installs the result as that view; with no column the view is the
 * source itself and null is returned. A static counter numbers nodes in creation order until Reset
 * restarts it.
 */
using System.Linq;
using System.Linq.Expressions;
using System.Dynamic;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;

using System.Xml.Linq;

using GarreLix;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// Serves its items as pages through IPageSource, and PageCount holds the node's creation
    /// number.
    /// </summary>
    public class FileSystemNode : DependencyObject, IPageSource
    {
        public static readonly DependencyProperty PageCountProperty
            = DependencyProperty.Register(
                "PageCount", typeof( int ), typeof( FileSystemNode )
                , new UIPropertyMetadata(0)
                );

        public int PageCount
        {
            get
            {
                // Off the dispatcher thread the read is marshalled through Dispatcher.Invoke,
                // which blocks until the value is read; the one-element array is the callback's
                // argument.
                return
                    this.Dispatcher.CheckAccess() ?
                    (int)GetValue(PageCountProperty) :
                    (int)this.Dispatcher.Invoke(
                        new DispatcherOperationCallback( delegate { return (int)GetValue(PageCountProperty); } )
                        , new object[1]
                        );
            }
            set
            {
                // Not marshalled, so the setter must run on the object's own thread, because
                // DependencyObject.SetValue checks access.
                SetValue( PageCountProperty, value );
            }
        }

        public static readonly DependencyProperty LabelProperty
            = DependencyProperty.Register(
                "Label", typeof( string ), typeof( FileSystemNode )
                , new UIPropertyMetadata( (string)null )
                );

        public string Label
        {
            get { return (string)GetValue( LabelProperty ); }
            set { SetValue( LabelProperty, value ); }
        }

        /// <summary>
        /// Example: a node with PageCount 0 shows "1"; the setter discards any value.
        /// </summary>
        public string DisplayIndex { get { return (PageCount + 1).ToString( ); } set { } }


        public bool IsLoaded { get; set; }

        /// <summary>
        /// Shared by all nodes; holds the next number the constructor hands out.
        /// </summary>
        private static int nodeCount = 0;


        public NoteTreeModel ViewFilter { get; set; }

        /// <summary>
        /// A single delegate instance, so the -= in AttachCollection removes exactly the handler
        /// that += added.
        /// </summary>
        private NotifyCollectionChangedEventHandler collectionChangedHandler;

        public ObservableCollection<FileItem10> Items
        {
            get { return items; }
            set { AttachCollection( ref items, value ); }
        }

        public ObservableCollection<FileItem10> PrimarySortedItems
        {
            get { return primarySortedItems; }
            set { AttachCollection( ref primarySortedItems, value ); }
        }

        public ObservableCollection<FileItem10> SecondarySortedItems
        {
            get { return secondarySortedItems; }
            set { AttachCollection( ref secondarySortedItems, value ); }
        }

        public FileSystemNode( )
        {
            // Must exist before Items is assigned, or the setter would subscribe a null handler
            // and source changes would go unnoticed.
            collectionChangedHandler = new NotifyCollectionChangedEventHandler( OnCollectionChanged );
            Items = new ObservableCollection<FileItem10>( );
            // Example: after Reset, the first node gets 0 and the second gets 1.
            PageCount = nodeCount++;
        }

        /// <summary>
        /// Only later nodes are affected; existing nodes keep their numbers.
        /// </summary>
        public static void Reset()
        {
            nodeCount = 0;
        }

        public void LoadPages()
        {
            // Clear raises a Reset event without OldItems, so the per-item _1022521303 call is
            // made here first.
            foreach (FileItem10 item in Items) item._1022521303();
            // The resulting Reset event has no NewItems or OldItems, so OnCollectionChanged does
            // nothing for it.
            Items.Clear();
        }

        public IDocumentEntity [ ] GetPages()
        {
            // Returns a copy, so later changes to Items don't show in it; the FileItem10 array is
            // returned as IDocumentEntity[] through array covariance.
            return Items.ToArray();
        }

        /// <summary>
        /// Compares by reference; passing the same instance changes nothing, so the handler is
        /// never added twice, and passing null only detaches the old collection.
        /// </summary>
        private void AttachCollection(ref ObservableCollection<FileItem10> field
            , ObservableCollection<FileItem10> value)
        {
            var notEqual = !(field == value);

            if(field != null && notEqual)
                field.CollectionChanged -= collectionChangedHandler;

            if(notEqual)
            {
                field = value;

                if(field != null) 
                    field.CollectionChanged += collectionChangedHandler;
            }
        }

        public bool IsValidIndex( int index ) { return true; }

        void OnCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
        {
            // Equal only when the primary view (and the secondary one, unless unset) is the same
            // instance as items, as after unsorted GetSortedItems calls; then adds and removes are
            // not mirrored back.
            var notEqual = !(items == primarySortedItems) || (secondarySortedItems != null && items != secondarySortedItems);
            // Tells source changes, which only call item hooks, apart from view changes, which are
            // copied into items.
            var itemsAreSender = sender == items;
            FileItem10 fileItem = null;

            if(e.NewItems != null)
            {
                foreach(object item in e.NewItems)
                {
                    fileItem = item as FileItem10;

                    // Adding to items re-enters this handler with items as sender, which calls
                    // _1760415547 on the item before ItemAdded is raised.
                    if(notEqual && !itemsAreSender)
                    {
                        items.Add( fileItem );

                        if(ItemAdded != null) 
                            ItemAdded( this, fileItem );
                    }

                    if(itemsAreSender)
                        fileItem._1760415547( );
                }
            }

            // A Replace on a view carries both lists, so the new item is added to items and the
            // old one removed.
            if(e.OldItems != null)
            {
                foreach( object item in e.OldItems )
                {
                    fileItem = item as FileItem10;

                    if(notEqual && !itemsAreSender) 
                        items.Remove( fileItem );

                    if(itemsAreSender) 
                        fileItem._1022521303( );
                }
            }
        }

        /// <summary>
        /// Targets the primary view.
        /// </summary>
        public ObservableCollection<FileItem10> GetSortedItems( bool toggle )
        {
            return GetSortedItems( toggle, false );
        }

        public ObservableCollection<FileItem10> GetSortedItems( bool toggle, bool secondary )
        {
            IEnumerable<FileItem10> sorted = null;
            var context = new SortFilterContext( );
            // The flag selects both the view and the filter in SortFilterContext, not the order
            // direction.
            context.descending = secondary;

            if(sortColumn == -1)
            {
                if(!context.descending)
                {
                    // The property detaches the handler from the old view; the raw field
                    // assignment then keeps items from getting a second handler.
                    if(primarySortedItems != items)
                        PrimarySortedItems = null;
                    primarySortedItems = items;
                }
                else
                {
                    if(secondarySortedItems != items)
                        SecondarySortedItems = null;
                    secondarySortedItems = items;
                }
            }
            else
            {
                // sortColumn must be 0 to 2 here, since both arrays have three entries; each entry
                // starts as Ascending, the enum's default.
                var direction = toggle ? nextSortDirections[sortColumn] : sortDirections[sortColumn];

                switch(sortColumn)
                {
                    case 0:
                        if(direction == SortDirection.Ascending)
                            sorted = items.Where( context.MatchesNameOrder ).OrderBy( d => d._1271614141 );
                        else
                            sorted = items.Where( context.MatchesNameOrderReverse ).OrderByDescending( d => d._1271614141 );
                        break;
                    case 1:
                        if(direction == SortDirection.Ascending)
                            sorted = items.Where( context.MatchesDateOrder ).OrderBy( d => d.__343819060 );
                        else
                            sorted = items.Where( context.MatchesDateOrderReverse ).OrderByDescending( d => d.__343819060 );
                        break;
                    // Column 2 is treated like unsorted, but a toggle still flips its direction
                    // below.
                    default:
                        if(!context.descending)
                            { if(primarySortedItems != items) PrimarySortedItems = null; primarySortedItems = items; }
                        else
                            { if(secondarySortedItems != items) SecondarySortedItems = null; secondarySortedItems = items; }
                        break;
                }
            }

            // Skipped when sortColumn is -1, where there is no column to flip.
            if(toggle && sortColumn != -1)
            {
                // Example for column 0 from the defaults: the first toggle sorts ascending and
                // sets next to Descending; the second sorts descending and sets next back to
                // Ascending.
                sortDirections[sortColumn] = nextSortDirections[sortColumn];

                if(nextSortDirections[sortColumn] == SortDirection.Ascending)
                    nextSortDirections[sortColumn] = SortDirection.Descending;
                else
                    nextSortDirections[sortColumn] = SortDirection.Ascending;
            }

            // Null means no column was sorted; the view field then refers to items itself.
            if(sorted == null)
                return null;

            if(!context.descending)
            {
                // Goes through the property so the handler moves from the old view to the new one;
                // a view that is items itself is cleared from the field first, so items keeps its
                // handler.
                if(primarySortedItems == items)
                    primarySortedItems = null;
                // The view is a snapshot: later changes to items don't reach it, but adds and
                // removes on it are mirrored into items.
                PrimarySortedItems = new ObservableCollection<FileItem10>( sorted.ToList( ) );
                return primarySortedItems;
            }

            if(secondarySortedItems == items)
                secondarySortedItems = null;
            SecondarySortedItems = new ObservableCollection<FileItem10>( sorted.ToList( ) );
            return secondarySortedItems;
        }

        /// <summary>
        /// Runs the hook on source items only, not on the views.
        /// </summary>
        public void RefreshItems()
        {
            foreach(FileItem10 item in items)
            {
                item._2118510386( );
            }
        }

        /// <summary>
        /// Raised only for items mirrored from a view into items, not for direct adds to Items.
        /// </summary>
        public ItemAssignedHandler ItemAdded = null;

        public FileItem10 SelectedItem = null;

        ///the currently selected sort column, -1 when unsorted
        public int sortColumn = -1;

        /// <summary>
        /// The direction the next toggled call uses; each toggle alternates it.
        /// </summary>
        private SortDirection[] nextSortDirections = new SortDirection[3];

        ///the sort direction in use for each column
        public SortDirection[] sortDirections = new SortDirection[3];

        ///holds the files as they are
        private ObservableCollection<FileItem10> items = null;

        ///holds the filtered and sorted items of the primary view
        private ObservableCollection<FileItem10> primarySortedItems = null;

        ///holds the filtered and sorted items of the secondary view
        private ObservableCollection<FileItem10> secondarySortedItems = null;

        public FileItem10 previousNode = null;
        public FileItem10 nextNode = null;

        public enum SortDirection
        {
            Ascending,
            Descending
        }

        /// <summary>
        /// Created fresh for each GetSortedItems call; descending is true for the secondary view.
        /// </summary>
        private sealed class SortFilterContext
        {
            public bool descending;

            public bool MatchesNameOrder( FileItem10 d ) { return Matches( d ); }

            public bool MatchesNameOrderReverse( FileItem10 d ) { return Matches( d ); }

            public bool MatchesDateOrder( FileItem10 d ) { return Matches( d ); }

            public bool MatchesDateOrderReverse( FileItem10 d ) { return Matches( d ); }

            /// <summary>
            /// The secondary view keeps items whose __1267499714 is false; the primary keeps items
            /// where __1267499714 or _1103362735 is true, so an item with both flags false appears
            /// only in the secondary view.
            /// </summary>
            private bool Matches( FileItem10 d )
            {
                return (descending && !d.__1267499714)
                    || (!descending && (d.__1267499714 || d._1103362735));
            }
        }

        //data holders
        public IEnumerable<CategoryRecord> entries = null;
        public IEnumerable<CategoryLegacyRecord> tags = null;
        public FileOwner owner = null;
    }
}
