/*
 * A page source holding FileChangeWrapper items plus two derived views. PrimaryResults keeps
 * matched or included items and SecondaryResults keeps unmatched ones, each filtered and ordered
 * by one of four columns chosen by SortIndex. Every list is assigned through SetCollection, which
 * moves one shared CollectionChanged handler between lists. That handler copies result-list
 * additions and removals into Items and calls Attach or Detach for changes to Items itself.
 * PageCount is a dependency property numbered from a static counter at construction, so instances
 * are numbered 0, 1, 2 and so on until Reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;   //ObservableCollection
using System.Linq;                      //Classes for Linq
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Media.Animation;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows.Threading;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public class SortableItemList13 : DependencyObject, IPageSource {
        /// <summary>
        /// Defaults to 0 and is overwritten in the constructor.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.SortableItemList13), new UIPropertyMetadata(0));
        public int PageCount {
            get {
                // GetValue must run on the object's dispatcher thread, so reads from other threads
                // are marshalled through Dispatcher.Invoke. The setter does no such marshalling
                // and must be called on the owning thread.
                DispatcherOperationCallback getter = new DispatcherOperationCallback(delegate(object v) { return (int)GetValue(PageCountProperty); });
                if (!(Dispatcher.CheckAccess()))
                {
                    // The one-element array passes a single null argument, which the delegate
                    // ignores.
                    return (int)Dispatcher.Invoke(getter, new object[1]);
                }

                else
                    return (int)getter(null);
            }
            set {
                SetValue(PageCountProperty, value);
            }
        }

        /// <summary>
        /// One-based text of PageCount, e.g. PageCount 0 gives "1". The setter discards its value.
        /// </summary>
        public string DisplayIndex {
            get {
                return (PageCount + 1).ToString();
            }
            set {

            }
        }

        public static readonly System.Windows.DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.SortableItemList13), new UIPropertyMetadata(null));
        public string Title {
            get {
                return (string)GetValue(TitleProperty);
            }
            set {
                SetValue(TitleProperty, value);
            }
        }
        private bool isLoaded = false;
        public bool IsLoaded {
            get {

                return isLoaded;
            }
            set {

                isLoaded = value;
            }

        }

        public ShellDataQuery ViewState {
            get {
                return viewState;
            }
            set {
                viewState = value;
            }
        }
        /// <summary>
        /// Invoked for each item copied from a result list into Items.
        /// </summary>
        public ItemSentHandler ItemSelected = null;

        public FileChangeWrapper CurrentItem = null;
        private ShellDataQuery viewState = null;
        /// <summary>
        /// -1 means unsorted; 1 to 4 pick Column1 to Column4; 0 and 5 take the default branch.
        /// Values above 5 throw at the direction array lookup.
        /// </summary>
        public int SortIndex = -1;
        public IEnumerable<ApplicationRecord> SourceRecords = null;
        public IEnumerable<FileRecord8> SourceItems = null;
        public FileChangeItem ExtraSource = null;

        public enum SortDirection:int {
            Ascending=0,
            Descending=1
        }
        /// <summary>
        /// nextDirections is the direction applied on a toggling call, and PreviousDirections is
        /// the one last applied. Both start as Ascending, the enum's zero value.
        /// </summary>
        private SortDirection[] nextDirections = new SortDirection[6];
        public SortDirection[] PreviousDirections = new SortDirection[6];
        private ObservableCollection<FileChangeWrapper> items = null;
        private ObservableCollection<FileChangeWrapper> primaryResults = null;
        private ObservableCollection<FileChangeWrapper> secondaryResults = null;
        public ObservableCollection<FileChangeWrapper> Items {
            get {
                return items;
            }
            set {
                SetCollection(ref items, value);
            }
        }
        public ObservableCollection<FileChangeWrapper> PrimaryResults {
            get {
                return primaryResults;
            }
            set {
                SetCollection(ref primaryResults, value);
            }
        }

        public ObservableCollection<FileChangeWrapper> SecondaryResults {
            get {
                return secondaryResults;
            }
            set {
                SetCollection(ref secondaryResults, value);
            }
        }

        /// <summary>
        /// Acts only when the reference changes: it unsubscribes the old list and subscribes the
        /// new one, so a list is never subscribed twice through one field.
        /// </summary>
        private void SetCollection(ref ObservableCollection<FileChangeWrapper> current, ObservableCollection<FileChangeWrapper> newValue) {
            bool SetListener = current != newValue;
            if (current != null && SetListener)
                current.CollectionChanged -= collectionChangedHandler;
            if (SetListener)
            {
                current = newValue;
                if (current != null)
                {
                    current.CollectionChanged += collectionChangedHandler;
                }
            }
        }

        private NotifyCollectionChangedEventHandler collectionChangedHandler;
        /// <summary>
        /// When Items and PrimaryResults (or SecondaryResults, unless unset) are separate lists,
        /// additions and removals in the result lists are copied into Items. Attach runs for every
        /// item added to Items itself, and Detach runs only for items removed from Items itself.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // True when any result list is a different collection from Items, e.g. primaryResults
            // built by a sort while secondaryResults is null.
            bool isSeparate = items != primaryResults || (secondaryResults != null && items != secondaryResults);
            bool fromItems = sender == items;

            FileChangeWrapper item = null;
            if (e.NewItems != null)
                foreach (var obj in e.NewItems)
                {
                    item = (FileChangeWrapper)obj;
                    if (isSeparate && !fromItems)
                    {
                        // Adding to Items raises this handler again with sender == items, and that
                        // nested call runs Attach for the item.
                        items.Add(item);
                        if (ItemSelected != null)
                            ItemSelected(this, item);
                    }
                    if (fromItems)
                        item.Attach();
                }

            if (e.OldItems != null)
                foreach (var obj in e.OldItems)
                {
                    item = (FileChangeWrapper)obj;
                    // Removing from Items likewise re-enters the handler, which runs Detach.
                    if (isSeparate && !fromItems)
                        items.Remove(item);

                    if (fromItems)
                        item.Detach();
                }

        }

        public bool IsNonZero(int value) {
            return value != 0;
        }

        public ObservableCollection<FileChangeWrapper> BuildSortedView(bool toggleDirection) {
            return BuildSortedView(toggleDirection, false);
        }
        /// <summary>
        /// The filter splits items: the primary view keeps IsMatch or IsIncluded, and the secondary
        /// view keeps items that are not IsMatch.
        /// </summary>
        public ObservableCollection<FileChangeWrapper> BuildSortedView(bool toggleDirection, bool useSecondary) {
            IEnumerable<FileChangeWrapper> Enum = null;
            Func<FileChangeWrapper, bool> filter = d => (useSecondary && !d.IsMatch) || (!useSecondary && (d.IsMatch || d.IsIncluded));
            if (SortIndex == -1)
            {
                if (!useSecondary)
                    { if (primaryResults != items) PrimaryResults = null; primaryResults = items; }
                else
                    { if (secondaryResults != items) SecondaryResults = null; secondaryResults = items; }
            }
            else
            {
                // Trace for SortIndex 2 on a new list: a toggling call sorts Ascending, then sets
                // previous to Ascending and next to Descending. The next toggling call sorts
                // Descending, and a non-toggling call repeats the last applied direction.
                var orderType = toggleDirection ? nextDirections[SortIndex] : PreviousDirections[SortIndex];
                switch (SortIndex) {
                    case 1:
                        if (orderType == SortDirection.Ascending)
                            Enum = items.Where(filter).OrderBy(d => d.Column1);
                        else
                            Enum = items.Where(filter).OrderByDescending(d => d.Column1);
                        break;
                    case 2:
                        if (orderType == SortDirection.Ascending)
                            Enum = items.Where(filter).OrderBy(d => d.Column2);
                        else
                            Enum = items.Where(filter).OrderByDescending(d => d.Column2);
                        break;
                    case 3:
                        if (orderType == SortDirection.Ascending)
                            Enum = items.Where(filter).OrderBy(d => d.Column3);
                        else
                            Enum = items.Where(filter).OrderByDescending(d => d.Column3);
                        break;
                    case 4:
                        if (orderType == SortDirection.Ascending)
                            Enum = items.Where(filter).OrderBy(d => d.Column4);
                        else
                            Enum = items.Where(filter).OrderByDescending(d => d.Column4);
                        break;
                    // Indices 0 and 5 leave the chosen view aliased to items and build no sorted
                    // list.
                    default:
                        if (!useSecondary)
                            { if (primaryResults != items) PrimaryResults = null; primaryResults = items; }
                        else
                            { if (secondaryResults != items) SecondaryResults = null; secondaryResults = items; }
                        break;
                }
            }
            // The flip also happens on the default branch, so toggling with index 0 or 5 still
            // changes their stored directions.
            if(toggleDirection && SortIndex != -1)
            {
                PreviousDirections[SortIndex] = nextDirections[SortIndex];
                if(nextDirections[SortIndex] == SortDirection.Ascending)
                    nextDirections[SortIndex] = SortDirection.Descending;
                else
                    nextDirections[SortIndex] = SortDirection.Ascending;
            }
            if (Enum != null)
            {
                if (!useSecondary)
                {
                    // Clearing an aliased field first keeps SetCollection from unsubscribing the
                    // handler from items itself.
                    if (primaryResults == items) primaryResults = null;
                    // The view is a snapshot list; later additions or removals in it are copied
                    // into Items by the handler.
                    PrimaryResults = new ObservableCollection<FileChangeWrapper>(Enum.ToList<FileChangeWrapper>());
                    return primaryResults;
                }
                else
                {
                    if (secondaryResults == items) secondaryResults = null;
                    SecondaryResults = new ObservableCollection<FileChangeWrapper>(Enum.ToList<FileChangeWrapper>());
                    return secondaryResults;
                }
            }
            else
                return null;
        }

        public void RefreshItems() {
            foreach (var item in items)
            {
                item.Refresh();
            }
        }
        public FileChangeWrapper PinnedItem = null;
        public FileChangeWrapper DefaultItem = null;

        /// <summary>
        /// The handler must exist before Items is assigned, since SetCollection subscribes it.
        /// </summary>
        public SortableItemList13() {
            collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnCollectionChanged);
            Items = new ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeWrapper>();
            // Numbering starts at 0 after a Reset, so the first instance shows DisplayIndex "1".
            this.PageCount = instanceCounter++;
        }

        static int instanceCounter = 0;

        public static void Reset() {
            instanceCounter = 0;
        }

        /// <summary>
        /// Clear raises a Reset notification with no OldItems, so the handler would not detach
        /// anything; each item is detached explicitly first.
        /// </summary>
        public void LoadPages() {
            foreach (FileChangeWrapper item in Items) item.Detach();
            Items.Clear();
        }

        /// <summary>
        /// Returns an array copy of Items at the time of the call.
        /// </summary>
        public IDocumentEntity[] GetPages() {
            return Items.ToArray();
        }
    }
}
