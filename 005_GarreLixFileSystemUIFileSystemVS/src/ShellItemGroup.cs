/*
 * Holds one page of link change records for a WPF view: a master list plus optional sorted and
 * descending lists derived from it. One collection-changed handler sits on whichever lists are
 * current. Changes made to a distinct derived list are copied into the master list, and changes to
 * the master list click or unclick the affected records. GetSortedItems filters and orders the
 * master list by the current column and direction, replaces the derived list with the result, and
 * flips the stored direction when asked to toggle. Each new group takes its page number from a
 * static counter that Reset restarts; LoadPages unclicks and empties the master list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Collections.ObjectModel;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class ShellItemGroup : DependencyObject, IPageSource
    {
        #region Implementation of Dependency Properties

        /// <summary>
        /// PageCount defaults to 0 but is overwritten in the constructor from the static counter;
        /// UIDescriptor defaults to null.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(Int32), typeof(ShellItemGroup), new UIPropertyMetadata(default(Int32)));
        public static readonly DependencyProperty UIDescriptorProperty = DependencyProperty.Register("UIDescriptor", typeof(String), typeof(ShellItemGroup), new UIPropertyMetadata(default(String)));

        public Int32 PageCount
        {
            get
            {
                DispatcherOperationCallback method = delegate { return (Int32)GetValue(PageCountProperty); };
                // The getter may be called from any thread: off the owning dispatcher's thread it
                // runs the read synchronously through Dispatcher.Invoke with a one-element null
                // argument array. The setter does no such marshalling, so SetValue must be called
                // on the owning thread.
                if (!Dispatcher.CheckAccess())
                {
                    return (Int32)Dispatcher.Invoke(method, new object[1]);
                }
                else
                {
                    return (Int32)method.Invoke(null);
                }
            }
            set { SetValue(PageCountProperty, value); }
        }

        public String Label
        {
            // Label is the one-based form of PageCount, so PageCount 0 gives "1"; values assigned
            // to Label are discarded.
            get { return (PageCount + 1).ToString(); }
            set { }
        }

        public String UIDescriptor
        {
            get { return (String)GetValue(UIDescriptorProperty); }
            set { SetValue(UIDescriptorProperty, value); }
        }

        #endregion

        /// <summary>
        /// Shared by every instance: each constructor takes the current value and then increments
        /// it, so groups created after a Reset are numbered 0, 1, 2 in creation order.
        /// </summary>
        private static Int32 _InstanceCount = 0;

        public ShellItemGroup()
        {
            // Assigning through the property rather than the field attaches the change handler to
            // the new list, and clicking and unclicking depend on that handler.
            Items = new ObservableCollection<LinkChangeRecord>();
            PageCount = _InstanceCount++;
        }

        /// <summary>
        /// Affects only groups constructed afterwards; existing groups keep the PageCount they were
        /// given.
        /// </summary>
        public static void Reset()
        {
            _InstanceCount = 0;
        }

        public Boolean IsLoaded { get; set; }

        public ColumnSort Parent { get; set; }

        public CaptionHandler ItemAdded = null;

        private ObservableCollection<LinkChangeRecord> _Items = null;
        private ObservableCollection<LinkChangeRecord> _SortedItems = null;
        private ObservableCollection<LinkChangeRecord> _DescendingItems = null;

        /// <summary>
        /// Keeps the shared handler on the current list only. When the new reference differs, the
        /// handler comes off the old list (if any) and goes onto the new one (if not null). Passing
        /// the same reference does nothing, so the handler is never attached twice. Direct field
        /// assignments elsewhere bypass this bookkeeping on purpose.
        /// </summary>
        private void _SelectSetObservableCollection(ref ObservableCollection<LinkChangeRecord> _CollectionToUnSet, ObservableCollection<LinkChangeRecord> _CollectionToSet)
        {
            bool _ToDo = !Object.ReferenceEquals(_CollectionToUnSet, _CollectionToSet);
            if (_CollectionToUnSet != null && _ToDo)
                _CollectionToUnSet.CollectionChanged -= _Items_CollectionChanged;
            if (_ToDo)
            {
                _CollectionToUnSet = _CollectionToSet;
                if (_CollectionToUnSet != null)
                    _CollectionToUnSet.CollectionChanged += _Items_CollectionChanged;
            }
        }

        /// <summary>
        /// One handler serves all three lists, so the sender is what tells a change to the master
        /// list apart from a change to a derived list.
        /// </summary>
        void _Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // _SenderIsNotOurs is true only while _Items and _SortedItems (or _DescendingItems,
            // unless unset) are distinct lists; once both alias Items, additions are not mirrored.
            Boolean _SenderIsNotOurs = !Object.ReferenceEquals(_Items, _SortedItems) || (_DescendingItems != null && !Object.ReferenceEquals(_Items, _DescendingItems));
            Boolean _SenderIsOurs = Object.ReferenceEquals(sender, _Items);
            LinkChangeRecord _NewDataRowView;
            if (e.NewItems != null)
                foreach (object NewItem in e.NewItems)
                {
                    _NewDataRowView = (LinkChangeRecord)NewItem;
                    if (_SenderIsNotOurs && !_SenderIsOurs)
                    {
                        // When _Items carries the handler, this Add raises the handler again with
                        // _Items as sender, so the mirrored record is clicked by that nested call
                        // before ItemAdded runs.
                        _Items.Add(_NewDataRowView);
                        if (ItemAdded != null)
                            ItemAdded(this, _NewDataRowView);
                    }
                    if (_SenderIsOurs)
                        _NewDataRowView.ClicksFilter_Click();
                }
            if (e.OldItems != null)
                foreach (object OldItem in e.OldItems)
                {
                    _NewDataRowView = (LinkChangeRecord)OldItem;
                    if (_SenderIsNotOurs && !_SenderIsOurs)
                        _Items.Remove(_NewDataRowView);
                    // Unclick runs only for removals from _Items itself, and click only for
                    // additions to _Items itself.
                    if (_SenderIsOurs)
                        _NewDataRowView.ClicksFilter_UnClick();
                }
        }

        #region Control Filtering

        public ObservableCollection<LinkChangeRecord> Items
        {
            get { return _Items; }
            set { _SelectSetObservableCollection(ref _Items, value); }
        }

        public ObservableCollection<LinkChangeRecord> SortedItems
        {
            get { return _SortedItems; }
            set { _SelectSetObservableCollection(ref _SortedItems, value); }
        }

        public ObservableCollection<LinkChangeRecord> DescendingItems
        {
            get { return _DescendingItems; }
            set { _SelectSetObservableCollection(ref _DescendingItems, value); }
        }

        public LinkChangeRecord SelectedItem = null;
        public LinkChangeRecord Anchor = null;
        public LinkChangeRecord Focused = null;

        public Int32 SortColumn = -1;

        /// <summary>
        /// Every index is reported as selectable; the argument is not consulted.
        /// </summary>
        public Boolean CanSelect(Int32 _Index)
        {
            return true;
        }

        /// <summary>
        /// Builds the non-descending list; see the two-argument overload for how _Descending is
        /// used.
        /// </summary>
        public ObservableCollection<LinkChangeRecord> GetSortedItems(Boolean _Toggle)
        {
            return GetSortedItems(_Toggle, false);
        }

        public enum SortDirection : int
        {
            Ascending = 0,
            Descending = 1
        }

        public IEnumerable<DomainRecord> Columns = null;
        public IEnumerable<DomainRecordAlt> Details = null;
        public LinkInfo Metadata = null;

        /// <summary>
        /// Holds the direction the next toggle will use for each column. Because it is indexed by
        /// SortColumn, SortColumn must be -1 or between 0 and 6.
        /// </summary>
        private SortDirection[] _SortDirections = new SortDirection[7]
	        {
                SortDirection.Ascending,
		        SortDirection.Ascending,
		        SortDirection.Ascending,
		        SortDirection.Ascending,
		        SortDirection.Ascending,
                SortDirection.Ascending,
                SortDirection.Ascending
	        };
        /// <summary>
        /// Holds the direction used by the last toggle on each column, and non-toggle calls read it
        /// to reapply that order. It starts as Ascending because that is the enum's zero value.
        /// </summary>
        public SortDirection[] savedDirections = new SortDirection[7];

        /// <summary>
        /// _Descending chooses which field receives the result and which filter applies, not the
        /// ordering. The ordering comes from the direction arrays, so the descending list can be
        /// sorted ascending.
        /// </summary>
        public ObservableCollection<LinkChangeRecord> GetSortedItems(Boolean _Toggle, Boolean _Descending)
        {
            IEnumerable<LinkChangeRecord> _Linqed = null;
            // The two result lists use different filters: the descending list keeps items that are
            // not hidden, the sorted list keeps items that are not hidden or are archived.
            Func<LinkChangeRecord, Boolean> _Matches = _Item => _Descending ? !_Item.IsHidden : (!_Item.IsHidden || _Item.IsArchived);
            // With no sort column a separate old target list is released through the setter, which
            // takes the handler off it, and the field is then pointed at _Items directly, so _Items
            // keeps its single handler and the filter is not applied; the method then returns null.
            if (SortColumn == -1)
            {
                if (!_Descending)
                    { if (_SortedItems != _Items) SortedItems = null; _SortedItems = _Items; }
                else
                    { if (_DescendingItems != _Items) DescendingItems = null; _DescendingItems = _Items; }
            }
            else
            {
                // For example, the first toggle on column 0 uses Ascending and leaves Descending
                // stored for next time. A second toggle uses Descending. A later non-toggle call
                // reads savedDirections and sorts Descending again.
                SortDirection _Direction = _Toggle ? _SortDirections[SortColumn] : savedDirections[SortColumn];
                switch (SortColumn)
                {
                    // The query is deferred and only runs when ToList is called below, and LINQ
                    // orderby is stable, so records with equal keys keep their master-list order.
                    case 0:
                        if (_Direction == SortDirection.Ascending)
                            _Linqed = (
                                from _Item in _Items
                                where _Matches(_Item)
                                orderby _Item.Name
                                select _Item
                            );
                        else
                            _Linqed = (
                                from _Item in _Items
                                where _Matches(_Item)
                                orderby _Item.Name descending
                                select _Item
                            );
                        break;
                    case 1:
                        if (_Direction == SortDirection.Ascending)
                            _Linqed = (
                                from _Item in _Items
                                where _Matches(_Item)
                                orderby _Item.Path
                                select _Item
                            );
                        else
                            _Linqed = (
                                from _Item in _Items
                                where _Matches(_Item)
                                orderby _Item.Path descending
                                select _Item
                            );
                        break;
                    case 2:
                        if (_Direction == SortDirection.Ascending)
                            _Linqed = (
                                from _Item in _Items
                                where _Matches(_Item)
                                orderby _Item.Type
                                select _Item
                            );
                        else
                            _Linqed = (
                                from _Item in _Items
                                where _Matches(_Item)
                                orderby _Item.Type descending
                                select _Item
                            );
                        break;
                    case 3:
                        if (_Direction == SortDirection.Ascending)
                            _Linqed = (
                                from _Item in _Items
                                where _Matches(_Item)
                                orderby _Item.Size
                                select _Item
                            );
                        else
                            _Linqed = (
                                from _Item in _Items
                                where _Matches(_Item)
                                orderby _Item.Size descending
                                select _Item
                            );
                        break;
                    case 4:
                        if (_Direction == SortDirection.Ascending)
                            _Linqed = (
                                from _Item in _Items
                                where _Matches(_Item)
                                orderby _Item.Date
                                select _Item
                            );
                        else
                            _Linqed = (
                                from _Item in _Items
                                where _Matches(_Item)
                                orderby _Item.Date descending
                                select _Item
                            );
                        break;
                    default:
                        // Only columns 5 and 6 reach this branch, because any index outside the
                        // seven-entry arrays has already failed when the direction was read. Like
                        // -1, they alias the master list unsorted.
                        if (!_Descending)
                            { if (_SortedItems != _Items) SortedItems = null; _SortedItems = _Items; }
                        else
                            { if (_DescendingItems != _Items) DescendingItems = null; _DescendingItems = _Items; }
                        break;
                }
            }
            // The stored direction flips even for columns 5 and 6, which were not sorted.
            if (_Toggle && SortColumn > -1)
            {
                savedDirections[SortColumn] = _SortDirections[SortColumn];
                if (_SortDirections[SortColumn] == SortDirection.Ascending)
                    _SortDirections[SortColumn] = SortDirection.Descending;
                else
                    _SortDirections[SortColumn] = SortDirection.Ascending;
            }
            if (_Linqed != null)
            {
                if (!_Descending)
                {
                    // Clearing the aliased field directly keeps the setter from detaching the
                    // handler from _Items itself. The setter then only attaches the handler to the
                    // new list.
                    if (_SortedItems == _Items) _SortedItems = null;
                    // ToList takes a snapshot, so later changes to _Items do not appear in this
                    // list. Additions and removals made on this list are mirrored back into _Items
                    // by the handler.
                    SortedItems = new ObservableCollection<LinkChangeRecord>(_Linqed.ToList());
                    return _SortedItems;
                }
                else
                {
                    if (_DescendingItems == _Items) _DescendingItems = null;
                    DescendingItems = new ObservableCollection<LinkChangeRecord>(_Linqed.ToList());
                    return _DescendingItems;
                }
            }
            // Reached for column -1 and for columns 5 and 6; the aliased master list is then
            // available through SortedItems or DescendingItems.
            return null;
        }

        public void RefreshItems()
        {
            // Only records in the master list are refreshed; a distinct derived list holds the
            // same record objects, so its entries are covered too.
            foreach (LinkChangeRecord Item in _Items)
                Item.Refresh_This_Item_Binding();
        }

        #endregion

        public void LoadPages()
        {
            // Clearing raises a Reset change whose NewItems and OldItems are null, so the handler
            // mirrors and unclicks nothing: the entries are unclicked here before the clear.
            foreach (LinkChangeRecord item in Items) item.ClicksFilter_UnClick();
            // Only the master list is emptied; a distinct sorted or descending list keeps its
            // earlier snapshot.
            Items.Clear();
        }

        public IDocumentEntity[] GetPages()
        {
            // Returns a copy, so later changes to Items do not alter the returned array.
            return Items.ToArray();
        }
    }
}
