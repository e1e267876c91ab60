/*
 * Keeps record collections in sync for a paged step view: Items is the master list, and
 * VisibleItems or BackupItems may point at it or at separate collections. SetCollection subscribes
 * every assigned collection to one shared handler, and OnItemsChanged copies adds and removes from
 * a separate view into Items, where each record's OnAdded or OnRemoved hook runs. Two parallel
 * arrays hold each step's on/off state and its prior value, indexed by SelectedIndex.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using Data;
    using Data.FileSystemVShellDB;
    using System.Windows;
    using System.Windows.Threading;

    partial class StepSequencer
    {
        public enum StepState
        {
            Off,
            On
        }
        private bool isLoaded = false;
        public ViewChangedHandler ItemAdded = null;
        public ItemRecord CurrentItem = null;
        public int SelectedIndex = -1;
        private FileListView4 options = null;
        public IEnumerable<FileEntry5> ItemRecords = null;
        public IFileEntry SequenceRecord = null;
        /// <summary>
        /// One state per step, indexed by SelectedIndex, so a selected index must lie in 0..16;
        /// previousStates holds each step's value from before its last flip.
        /// </summary>
        private StepState[] currentStates = new StepState[17];
        public StepState[] previousStates = new StepState[17];
        /// <summary>
        /// A single delegate is shared by all three collections, so SetCollection detaches exactly
        /// what it attached; the constructor sets it before Items is first assigned.
        /// </summary>
        private NotifyCollectionChangedEventHandler itemsChangedHandler;
        private ObservableCollection<ItemRecord> items = null;
        private ObservableCollection<ItemRecord> visibleItems = null;
        /// <summary>
        /// Backing fields are also pointed at Items directly in RebuildView, after a separate old
        /// view is released through SetCollection, so Items keeps its single subscription.
        /// </summary>
        private ObservableCollection<ItemRecord> backupItems = null;
        public ItemRecord HeadItem = null;
        public ItemRecord TailItem = null;

        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(int), typeof(StepSequencer),
            new UIPropertyMetadata(0));
        private static int instanceCounter = 0;

        public int PageCount
        {
            get
            {
                // The getter reads the property on the object's dispatcher thread: from another
                // thread it blocks in Dispatcher.Invoke with one null argument, and on the owning
                // thread it calls the delegate directly.
                DispatcherOperationCallback d = delegate(object v) { return GetValue(StepSequencer.PageCountProperty); };
                if (!this.Dispatcher.CheckAccess())
                {
                    return (int)this.Dispatcher.Invoke(d, new object[1]);
                }
                return (int)d(null);
            }
            set
            {
                SetValue(StepSequencer.PageCountProperty, value);
            }
        }

        public string DisplayIndex
        {
            get
            {
                // One-based text of PageCount, so PageCount 0 shows "1"; the setter discards any
                // value.
                return (PageCount + 1).ToString();
            }
            set
            {
            }
        }
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(StepSequencer),
            new UIPropertyMetadata(null));
        public string Label
        {
            get
            {
                return (string)GetValue(StepSequencer.LabelProperty);
            }
            set
            {
                SetValue(StepSequencer.LabelProperty, value);
            }
        }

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

        public FileListView4 Options
        {
            get
            {
                return this.options;
            }
            set
            {
                this.options = value;
            }
        }


        public ObservableCollection<ItemRecord> Items
        {
            get { return items; }
            set { SetCollection(ref items, value); }
        }
        public ObservableCollection<ItemRecord> VisibleItems
        {
            get { return visibleItems; }
            set { SetCollection(ref visibleItems, value); }
        }
        public ObservableCollection<ItemRecord> BackupItems
        {
            get { return backupItems; }
            set { SetCollection(ref backupItems, value); }
        }

        private void SetCollection(ref ObservableCollection<ItemRecord> target, ObservableCollection<ItemRecord> value)
        {
            // Reference comparison: assigning the collection already held does nothing, so the
            // handler is never attached twice to one collection.
            bool changed = target != value;

            // The old collection is detached first so it stops feeding OnItemsChanged; a null
            // value leaves no subscription.
            if (target != null && changed)
                target.CollectionChanged -= itemsChangedHandler;

            if (changed)
            {
                target = value;
                if (target != null)
                    target.CollectionChanged += itemsChangedHandler;
            }
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // True when at least one view is a collection separate from Items; while every view
            // points at Items there is nothing to copy.
            bool changed = items != visibleItems || (backupItems != null && items != backupItems);
            bool fromItems = sender == items;

            if (e.NewItems != null)
                foreach (var n in e.NewItems)
                {
                    var u = (ItemRecord)n;
                    // Records added to a separate view are copied into Items, and that Add
                    // re-enters this handler with fromItems true, so ItemAdded fires once per
                    // copy.
                    if (changed && !fromItems)
                    {
                        items.Add(u);
                        if (ItemAdded != null) ItemAdded(this, u);
                    }
                    // OnAdded runs once, when the record reaches Items (directly or through the
                    // copy above).
                    if (fromItems) u.OnAdded();
                }

            if (e.OldItems != null)
                foreach (var c in e.OldItems)
                {
                    var u = (ItemRecord)c;
                    // Removal mirrors the add path: removing from Items re-enters the handler,
                    // which runs OnRemoved.
                    if (changed && !fromItems) items.Remove(u);
                    if (fromItems) u.OnRemoved();
                }
        }
    }
}
