/*
 * Holds one page of FileClosedArgs entries for a WPF view: a master Items collection plus two
 * filtered, sorted copies built on demand from it. BuildSortedView picks a sort key from
 * ActiveSortColumn, filters Items for either the primary or the secondary view, and stores a
 * snapshot. A shared CollectionChanged handler copies adds and removes made in that snapshot back
 * into Items. The same handler gives each item its added and removed notices when Items changes,
 * and _setItems moves it from one collection to another. Each instance takes a sequence number
 * from a static counter when constructed, and Reset restarts that count.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

#endregion

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    #region SortableItemList8

    public class SortableItemList8 : DependencyObject, IPageSource
    {
        #region Constructor

        public SortableItemList8()
        {
            // Assigning through the property rather than the field makes _setItems subscribe
            // Items_CollectionChanged to the new collection.
            this.Items = new ObservableCollection<FileClosedArgs>();
            // The counter is static and shared by all instances, so the first list built gets 0,
            // the next 1, and so on until Reset sets it back to 0.
            this.PageCount = _intNextCounter++;
        }

        #endregion

        #region Update

        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The view counts as separate only when FilteredItems (or SecondaryFilteredItems,
            // unless unset) is a different collection from Items. With no sort column the view is
            // Items itself, and then no mirroring happens.
            Boolean _blnIsSeparateView = this._objItems != this._objFilteredItems || (this._objSecondaryFilteredItems != null && this._objItems != this._objSecondaryFilteredItems);
            // Tells events raised by Items itself apart from those raised by FilteredItems or
            // SecondaryFilteredItems, since one handler serves all three.
            Boolean _blnIsFromItems = sender == this._objItems;

            // A Replace fills both NewItems and OldItems, so it runs both loops; a Reset from
            // Clear has neither, so it runs no loop at all.
            if (e.NewItems != null)
                foreach (FileClosedArgs _objItem in e.NewItems)
                {
                    // An add made in a separate view is copied into Items, and that Add raises
                    // Items' own event, which re-enters this handler with sender Items and gives
                    // the item its _OnItemAdded notice. Example: adding X to FilteredItems runs
                    // Items.Add(X), then X._OnItemAdded() in the nested call, and only then
                    // ItemAdded(this, X).
                    if (_blnIsSeparateView && !_blnIsFromItems)
                    {
                        this._objItems.Add(_objItem);

                        if (this.ItemAdded != null)
                            this.ItemAdded(this, _objItem);
                    }

                    // Runs once for every add, when the item reaches Items.
                    if (_blnIsFromItems)
                        _objItem._OnItemAdded();
                }

            if (e.OldItems != null)
                foreach (FileClosedArgs _objItem in e.OldItems)
                {
                    // Collection.Remove drops the first equal entry from Items; if none is there
                    // it returns false and raises no event, so no removal notice follows.
                    if (_blnIsSeparateView && !_blnIsFromItems)
                        this._objItems.Remove(_objItem);

                    if (_blnIsFromItems)
                        _objItem._OnItemRemoved();
                }
        }

        #endregion

        #region Dynamic

        #region PageCount

        public int PageCount
        {
            get
            {
                DispatcherOperationCallback _objDelegate = delegate(Object value)
                {
                    return (Int32)GetValue(PageCountProperty);
                };

                // On the owning thread the value is read directly; from any other thread
                // Dispatcher.Invoke runs the same read on the owning thread and blocks until it
                // returns.
                if (this.Dispatcher.CheckAccess())
                    return (Int32)_objDelegate(null);
                else
                    return (Int32)Dispatcher.Invoke(_objDelegate, new Object[] { null });
            }
            set
            {
                // SetValue is not marshalled the way the getter is, so this setter must run on the
                // thread that owns the object.
                SetValue(PageCountProperty, value);
            }
        }

        public String DisplayOrdinal
        {
            get
            {
                // Turns the zero-based PageCount into a one-based label, e.g. PageCount 0 gives
                // "1".
                return (this.PageCount + 1).ToString();
            }
            // Assignments are discarded; the value always comes from PageCount.
            set
            {
            }
        }

        /// <summary>
        /// Identifies the PageCount dependency property.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty =
           DependencyProperty.Register(
                   "PageCount",
                   typeof(Int32),
                   typeof(SortableItemList8),
                   new UIPropertyMetadata(0));

        private static Int32 _intNextCounter = 0;

        #endregion

        #region DisplayName

        public String DisplayName
        {
            get
            {
                return (String)GetValue(DisplayNameProperty);
            }
            set
            {
                SetValue(DisplayNameProperty, value);
            }
        }

        /// <summary>
        /// Identifies the DisplayName dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayNameProperty =
           DependencyProperty.Register(
                   "DisplayName",
                   typeof(String),
                   typeof(SortableItemList8),
                   new UIPropertyMetadata(null));

        #endregion

        #region IsLoaded

        private bool _blnIsLoaded = false;

        public bool IsLoaded
        {
            get
            {
                return this._blnIsLoaded;
            }
            set
            {
                this._blnIsLoaded = value;
            }
        }

        #endregion

        #region State

        private ColumnCatalog2 _objState = null;

        public ColumnCatalog2 State
        {
            get
            {
                return this._objState;
            }
            set
            {
                this._objState = value;
            }
        }

        #endregion

        #region SelectedItem

        public FileClosedArgs SelectedItem = null;

        public FileClosedArgs FocusedItem = null;

        public FileClosedArgs PreviousItem = null;

        #endregion

        #region ItemAdded

        /// <summary>
        /// Invoked with (this, item) only when an item reaches Items by way of a separate view, not
        /// when it is added to Items directly.
        /// </summary>
        public FileClosedHandler ItemAdded = null;

        #endregion

        #region Items

        private ObservableCollection<FileClosedArgs> _objItems = null;

        public ObservableCollection<FileClosedArgs> Items
        {
            get
            {
                return this._objItems;
            }
            set
            {
                this._setItems(ref this._objItems, value);
            }
        }

        #endregion

        #region Doit

        public IEnumerable<ItemRecord> SourceRecords = null;

        public FileRecord20 DataSource = null;

        /// <summary>
        /// -1 means no sort, and Items itself then serves as the view; 0 to 8 pick a case in
        /// BuildSortedView's switch.
        /// </summary>
        public Int32 ActiveSortColumn = -1;

        #endregion

        #region Kind

        /// <summary>
        /// One slot per sort column, holding the direction the next toggling build will apply;
        /// every slot starts as Ascending because that member is the enum's zero value.
        /// </summary>
        private SortDirection[] _arrSortKinds = new SortDirection[9];

        /// <summary>
        /// Same indexing as _arrSortKinds, holding the direction the latest toggling build applied;
        /// BuildSortedView uses it when _blnChange is false.
        /// </summary>
        public SortDirection[] previousSortDirections = new SortDirection[9];

        /// <summary>
        /// Primary view. Assigning Items itself through this setter would subscribe the handler to
        /// Items a second time, so every add would be handled twice; BuildSortedView sets the field
        /// directly in that case instead.
        /// </summary>
        public ObservableCollection<FileClosedArgs> FilteredItems
        {
            get
            {
                return this._objFilteredItems;
            }
            set
            {
                this._setItems(ref this._objFilteredItems, value);
            }
        }

        public ObservableCollection<FileClosedArgs> SecondaryFilteredItems
        {
            get
            {
                return this._objSecondaryFilteredItems;
            }
            set
            {
                this._setItems(ref this._objSecondaryFilteredItems, value);
            }
        }

        private ObservableCollection<FileClosedArgs> _objFilteredItems = null;

        private ObservableCollection<FileClosedArgs> _objSecondaryFilteredItems = null;

        #endregion

        #endregion

        #region Methods

        #region _setItems

        ///<summary>
        ///Sets the private member to the new value and moves the collection changed handler
        ///from the old collection to the new one.
        ///</summary>
        ///<param name="_objItems">The private member's reference.</param>
        ///<param name="_objValue">The new value.</param>
        private void _setItems(ref ObservableCollection<FileClosedArgs> _objItems, ObservableCollection<FileClosedArgs> _objValue)
        {
            // Reassigning the same reference changes nothing, so the handler is never subscribed
            // twice to one collection through the same field.
            Boolean _blnIsSetting = _objItems != _objValue;

            // When this field and _objItems refer to the same collection, this removes the
            // subscription Items relies on, which is why BuildSortedView clears such a field
            // before assigning a new view through a property.
            if (_objItems != null && _blnIsSetting)
                _objItems.CollectionChanged -= this.Items_CollectionChanged;

            if (_blnIsSetting)
            {
                _objItems = _objValue;

                if (_objItems != null)
                    _objItems.CollectionChanged += this.Items_CollectionChanged;
            }
        }

        #endregion

        #region Sort

        /// <summary>
        /// Returns true for any column number, including ones BuildSortedView cannot index.
        /// </summary>
        public Boolean CanSortColumn(Int32 _intSortKind)
        {
            return true;
        }

        #endregion

        #region BuildSortedView

        /// <summary>
        /// Builds the primary view, the one that keeps entries whose IsToEntriePath or
        /// _blnIsDirectory is set.
        /// </summary>
        public ObservableCollection<FileClosedArgs> BuildSortedView(Boolean _blnChange)
        {
            return this.BuildSortedView(_blnChange, false);
        }

        /// <summary>
        /// With _blnChange true the stored next direction for the column is applied and then
        /// flipped; with false the last applied direction is reused, so the order stays the same.
        /// _blnIsAllList selects the secondary view and its filter. Returns the new view, or null
        /// when no sort column is set and the view is Items itself.
        /// </summary>
        public ObservableCollection<FileClosedArgs> BuildSortedView(Boolean _blnChange, Boolean _blnIsAllList)
        {
            IEnumerable<FileClosedArgs> _objQuery = null;
            SortDirection _enmDirection;

            // Releases the previous view's handler, then assigns the field directly, so the view and
            // Items are the same collection and no handler is added to Items.
            if (this.ActiveSortColumn == -1)
            {
                if (!_blnIsAllList)
                    { if (this._objFilteredItems != this._objItems) this.FilteredItems = null; this._objFilteredItems = this._objItems; }
                else
                    { if (this._objSecondaryFilteredItems != this._objItems) this.SecondaryFilteredItems = null; this._objSecondaryFilteredItems = this._objItems; }
            }
            else
            {
                // Outside -1, ActiveSortColumn must lie in 0 to 8, or this indexing throws
                // IndexOutOfRangeException before the switch runs.
                _enmDirection = _blnChange ? this._arrSortKinds[this.ActiveSortColumn] : this.previousSortDirections[this.ActiveSortColumn];

                switch (this.ActiveSortColumn)
                {
                    case 0:
                        // The primary view keeps items with IsToEntriePath or _blnIsDirectory set,
                        // and the secondary keeps those with IsToEntriePath clear, so a directory
                        // with IsToEntriePath clear appears in both. OrderBy is stable, so items
                        // with equal keys keep their order from Items. Any direction other than
                        // Ascending sorts descending.
                        if (_enmDirection == SortDirection.Ascending)
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem._strFileSystemVShellExeName ascending select _objItem;
                        else
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem._strFileSystemVShellExeName descending select _objItem;
                        break;

                    case 1:
                        if (_enmDirection == SortDirection.Ascending)
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem.FileSystemVShellExePath ascending select _objItem;
                        else
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem.FileSystemVShellExePath descending select _objItem;
                        break;

                    case 2:
                        // Dates compare chronologically, earliest first when ascending.
                        if (_enmDirection == SortDirection.Ascending)
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem._datFileSystemVShellExeModified ascending select _objItem;
                        else
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem._datFileSystemVShellExeModified descending select _objItem;
                        break;

                    case 3:
                        if (_enmDirection == SortDirection.Ascending)
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem._intFileSystemVShellExeNumber ascending select _objItem;
                        else
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem._intFileSystemVShellExeNumber descending select _objItem;
                        break;

                    case 4:
                        if (_enmDirection == SortDirection.Ascending)
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem._strFileSystemVShellExeSize ascending select _objItem;
                        else
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem._strFileSystemVShellExeSize descending select _objItem;
                        break;

                    case 5:
                        if (_enmDirection == SortDirection.Ascending)
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem._strFileSystemVShellExeDeclarationDescription ascending select _objItem;
                        else
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem._strFileSystemVShellExeDeclarationDescription descending select _objItem;
                        break;

                    case 6:
                        if (_enmDirection == SortDirection.Ascending)
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem._strWhat ascending select _objItem;
                        else
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem._strWhat descending select _objItem;
                        break;

                    case 7:
                        if (_enmDirection == SortDirection.Ascending)
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem._strWhere ascending select _objItem;
                        else
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem._strWhere descending select _objItem;
                        break;

                    case 8:
                        // Booleans order false before true, so writable entries come first when
                        // ascending.
                        if (_enmDirection == SortDirection.Ascending)
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem._blnIsReadonly ascending select _objItem;
                        else
                            _objQuery = from _objItem in this._objItems where (_blnIsAllList && !_objItem.IsToEntriePath) || (!_blnIsAllList && (_objItem.IsToEntriePath || _objItem._blnIsDirectory)) orderby _objItem._blnIsReadonly descending select _objItem;
                        break;

                    default:
                        if (!_blnIsAllList)
                            { if (this._objFilteredItems != this._objItems) this.FilteredItems = null; this._objFilteredItems = this._objItems; }
                        else
                            { if (this._objSecondaryFilteredItems != this._objItems) this.SecondaryFilteredItems = null; this._objSecondaryFilteredItems = this._objItems; }
                        break;
                }
            }

            if (_blnChange && this.ActiveSortColumn != -1)
            {
                // With ActiveSortColumn above 8, this indexing throws
                // IndexOutOfRangeException when _blnChange is true.
                this.previousSortDirections[this.ActiveSortColumn] = this._arrSortKinds[this.ActiveSortColumn];

                // Example: column 2 starts at Ascending in both arrays. A call with true sorts
                // ascending, stores Ascending as previous and Descending as next; a call with
                // false then reuses Ascending; the next call with true sorts descending and sets
                // next back to Ascending.
                if (this._arrSortKinds[this.ActiveSortColumn] == SortDirection.Ascending)
                    this._arrSortKinds[this.ActiveSortColumn] = SortDirection.Descending;
                else
                    this._arrSortKinds[this.ActiveSortColumn] = SortDirection.Ascending;
            }

            // The query is deferred and only evaluated by ToList here, after the flip above, but
            // its direction was already fixed by the branch that built it.
            if (_objQuery != null)
            {
                if (!_blnIsAllList)
                {
                    // If the view was Items itself, clearing the field first keeps _setItems from
                    // unsubscribing the handler that Items still needs.
                    if (this._objFilteredItems == this._objItems) this._objFilteredItems = null;
                    // The new view is a snapshot. _setItems subscribes the handler to it, so later
                    // adds and removes in the view flow back into Items, but later changes to
                    // Items do not reach the view.
                    this.FilteredItems = new ObservableCollection<FileClosedArgs>(_objQuery.ToList());

                    return this.FilteredItems;
                }
                else
                {
                    if (this._objSecondaryFilteredItems == this._objItems) this._objSecondaryFilteredItems = null;
                    this.SecondaryFilteredItems = new ObservableCollection<FileClosedArgs>(_objQuery.ToList());

                    return this.SecondaryFilteredItems;
                }
            }

            // Reached when no query was built, with the chosen view field now pointing at Items.
            return null;
        }

        #endregion

        #region RefreshItems

        public void RefreshItems()
        {
            // Each item in Items gets _OnReExecute in collection order; the views are not walked,
            // since they hold the same item objects.
            foreach (FileClosedArgs _objItem in this._objItems)
                _objItem._OnReExecute();
        }

        #endregion

        #region Reset

        public static void Reset()
        {
            // Only numbers given to lists constructed after this call restart from 0; existing
            // instances keep their PageCount.
            _intNextCounter = 0;
        }

        #endregion

        #region LoadPages

        /// <summary>
        /// Clearing raises a reset event with no OldItems, so the items get their removal notice
        /// here.
        /// </summary>
        public void LoadPages()
        {
            // Only Items is emptied; a separate FilteredItems or SecondaryFilteredItems keeps its
            // entries until BuildSortedView runs again.
            foreach (FileClosedArgs item in this.Items) item._OnItemRemoved();
            this.Items.Clear();
        }

        #endregion

        #region GetPages

        public IDocumentEntity[] GetPages()
        {
            // ToArray makes a fresh copy, so later changes to Items don't show in the returned
            // array.
            return this.Items.ToArray();
        }

        #endregion

        #endregion

        #region SortDirection

        public enum SortDirection : int
        {
            /// <summary>
            /// Being the zero value, Ascending is what new SortDirection arrays hold before any
            /// toggle.
            /// </summary>
            Ascending = 0,
            Descending = 1,
        }

        #endregion
    }

    #endregion
}
