/*
 * Presents one file record to WPF as a bindable list item. Five dependency properties mirror the
 * record's date, title, author, category and description fields, and the CLR properties of the
 * same names read and write the record on the item's dispatcher. Change events from the record
 * flow back into the dependency properties and out again as PropertyChanged. Six related child
 * collections are built lazily, either synchronously or through Begin/End pairs that finish on a
 * caller's dispatcher. A switch on each ChildView identifier routes the Select, Collect, Search,
 * Lookup, Resolve and Find families to the matching collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows;
using System.Threading;
using System.Windows.Threading;
using System.ComponentModel;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ListingItem : ActionArg, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// When the value changes, for example through a binding, the callback pushes it into the
        /// record through the CreatedDate setter. IsDeferred is held true around that write, so
        /// entity_PropertyChanged forwards the record's event as it is and does not copy the value
        /// back into this property. With no record bound, the change stays only in the dependency
        /// property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty CreatedDateProperty =
            System.Windows.DependencyProperty.Register("CreatedDate", typeof(System.Nullable<System.DateTime>), typeof(ListingItem),
            new System.Windows.UIPropertyMetadata(default(System.Nullable<System.DateTime>), new System.Windows.PropertyChangedCallback((obj, e) =>
            {
                // WPF raises this callback for instances of the owner type, ListingItem or a
                // subclass, so the cast yields the item.
                ListingItem scope = obj as ListingItem;
                // Reading Entity can itself try a Query lookup by entityKey. While OnEntityChanged
                // is clearing values it returns null, and the callback stops here.
                if (scope.Entity == null)
                    return;
                ((RecordBase)scope.Entity).IsDeferred = true;
                // The setter compares ticks only, because DateTime equality ignores Kind. A value
                // that OnEntityChanged just copied out of the record is therefore equal and is not
                // written back.
                scope.CreatedDate = (System.Nullable<System.DateTime>)e.NewValue;
                ((RecordBase)scope.Entity).IsDeferred = false;
            })));

        /// <summary>
        /// Same two-way pattern as CreatedDateProperty, for the record's Title. A value copied from
        /// the record matches it, so no write and no IsInitializing flag follow.
        /// </summary>
        public static readonly System.Windows.DependencyProperty TitleProperty =
            System.Windows.DependencyProperty.Register("Title", typeof(string), typeof(ListingItem),
            new System.Windows.UIPropertyMetadata(default(string), new System.Windows.PropertyChangedCallback((obj, e) =>
            {
                // The registered owner type makes this cast yield the item.
                ListingItem scope = obj as ListingItem;
                // With no record, the new Title lives only in the dependency property.
                if (scope.Entity == null)
                    return;
                ((RecordBase)scope.Entity).IsDeferred = true;
                // The Title setter writes only when the string differs from the record's, and then
                // raises IsInitializing.
                scope.Title = (string)e.NewValue;
                ((RecordBase)scope.Entity).IsDeferred = false;
            })));

        /// <summary>
        /// Same two-way pattern, for the record's Author field.
        /// </summary>
        public static readonly System.Windows.DependencyProperty AuthorProperty =
            System.Windows.DependencyProperty.Register("Author", typeof(string), typeof(ListingItem),
            new System.Windows.UIPropertyMetadata(default(string), new System.Windows.PropertyChangedCallback((obj, e) =>
            {
                // The owner type guarantees a ListingItem here.
                ListingItem scope = obj as ListingItem;
                // With no record, the change is kept only in the dependency property.
                if (scope.Entity == null)
                    return;
                ((RecordBase)scope.Entity).IsDeferred = true;
                // IsDeferred is true during this write, so the record's event is forwarded without
                // a second SetValue.
                scope.Author = (string)e.NewValue;
                ((RecordBase)scope.Entity).IsDeferred = false;
            })));

        /// <summary>
        /// Same two-way pattern, for the record's Category field.
        /// </summary>
        public static readonly System.Windows.DependencyProperty CategoryProperty =
            System.Windows.DependencyProperty.Register("Category", typeof(string), typeof(ListingItem),
            new System.Windows.UIPropertyMetadata(default(string), new System.Windows.PropertyChangedCallback((obj, e) =>
            {
                // The owner type guarantees a ListingItem here.
                ListingItem scope = obj as ListingItem;
                // With no record bound, nothing is written through.
                if (scope.Entity == null)
                    return;
                ((RecordBase)scope.Entity).IsDeferred = true;
                // The write goes to the record only if the string differs. IsDeferred keeps
                // entity_PropertyChanged from re-entering this property.
                scope.Category = (string)e.NewValue;
                ((RecordBase)scope.Entity).IsDeferred = false;
            })));

        /// <summary>
        /// Same two-way pattern, for the record's Description field.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DescriptionProperty =
            System.Windows.DependencyProperty.Register("Description", typeof(string), typeof(ListingItem),
            new System.Windows.UIPropertyMetadata(default(string), new System.Windows.PropertyChangedCallback((obj, e) =>
            {
                // The owner type guarantees a ListingItem here.
                ListingItem scope = obj as ListingItem;
                // With no record bound, the value stays in the dependency property.
                if (scope.Entity == null)
                    return;
                ((RecordBase)scope.Entity).IsDeferred = true;
                // A differing string is written to the record, and the IsInitializing and
                // suppressNotifications flags are raised.
                scope.Description = (string)e.NewValue;
                ((RecordBase)scope.Entity).IsDeferred = false;
            })));

        /// <summary>
        /// Returns the base display name unchanged.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                // The argument has no effect, because GetDisplayName does not read it.
                return GetDisplayName(true);
            }
        }
        /// <summary>
        /// Returns base.DisplayName whatever useBase holds.
        /// </summary>
        string GetDisplayName(bool useBase)
        {
            return base.DisplayName;
        }

        /// <summary>
        /// Provides the page's Document to the loaders and the Select family. Its WindowOffset and
        /// CurrentPageIndex become the window size and page size, and it receives OnSourceChanged
        /// and OnDataLoaded.
        /// </summary>
        public ListingPage Page
        {
            get
            {
                return page;
            }

            set
            {
                // Plain store; it neither notifies nor reloads anything.
                page = value;
            }
        }
        /// <summary>
        /// Internal backing field, so code in the same assembly can set the page without going
        /// through the property.
        /// </summary>
        internal ListingPage page = null;

        /// <summary>
        /// A single handler instance is kept so that the Entity setter can detach exactly what it
        /// attached to the record's PropertyChanged.
        /// </summary>
        PropertyChangedEventHandler _delChanged = null;

        /// <summary>
        /// The bound record, or null when none is bound. The Entity setter assigns it only
        /// FileRecord7 instances or null, and OnEntityChanged assigns it value-as-FileRecord7.
        /// </summary>
        GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7 fileRecord = null;
        /// <summary>
        /// True only while OnEntityChanged clears the dependency properties. The Entity getter
        /// checks it so that the ClearValue callbacks do not trigger a Query lookup and rebind
        /// partway through clearing.
        /// </summary>
        bool clearingValues = false;
        /// <summary>
        /// Key handed to Query whenever a read finds no record bound.
        /// </summary>
        private string entityKey = null;

        /// <summary>
        /// Wraps the query so the item does not keep it reachable; see Query.
        /// </summary>
        private WeakReference queryRef = null;

        /// <summary>
        /// The query the record was loaded from, which finds it again by key; the list (FileListControl)
        /// sets it. Held weakly so that the item does not keep the query alive.
        /// </summary>
        public FileListView10.ColumnFilter Query
        {
            // Returns null when no query was set or when the query has been collected. Lookups
            // then find nothing, and the item stays unbound.
            get { return queryRef == null ? null : queryRef.Target as FileListView10.ColumnFilter; }
            // A null value still makes a WeakReference whose Target is null, which reads back as
            // no query.
            set { queryRef = new WeakReference(value); }
        }

        /// <summary>
        /// The record, under the name the list hands it over by.
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry Entry
        {
            // Reads through Entity, so it can trigger the same lookup by entityKey.
            get { return Entity; }
            // Writes through the Entity setter, so only FileRecord7 values bind.
            set { Entity = value; }
        }

        /// <summary>
        /// Creates the item with no record; properties read their dependency-property defaults
        /// until Entity is set.
        /// </summary>
        public ListingItem()
            : base()
        {
            // Built once here and reused for every subscribe and unsubscribe on the record.
            _delChanged = new PropertyChangedEventHandler(entity_PropertyChanged);
        }

        /// <summary>
        /// Binds at construction. The Entity setter subscribes to the record and calls
        /// OnEntityChanged, which copies the record into the dependency properties and resets
        /// IsInitializing.
        /// </summary>
        public ListingItem(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entity)
            : this()
        {
            Entity = entity;
        }

        /// <summary>
        /// Database Entity Object
        /// </summary>
        public override GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry Entity
        {
            get
            {
                // Lazy rebinding: when nothing is bound, each read asks the query for the record
                // under entityKey.
                if (fileRecord == null && !clearingValues)
                {
                    // With no query, or a collected one, ent is null and fileRecord stays null.
                    var ent = Query?.FindRecord(entityKey);
                    // Goes through the setter, which subscribes and fills the dependency
                    // properties. A result that is not a FileRecord7 is ignored there, so
                    // fileRecord stays null and the next read searches again.
                    if (ent != null)
                        Entity = ent;
                }
                return fileRecord;
            }

            set
            {
                // Re-assigning the same record returns early, so the handler is never attached
                // twice.
                if (value == fileRecord) return;

                // The old record is detached only when the new value is null or a FileRecord7. For
                // any other IFileEntry, the old record stays bound and subscribed.
                if (fileRecord != null && (value == null || value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7))
                    fileRecord.PropertyChanged -= _delChanged;
                // Assigning null unbinds the record but calls no OnEntityChanged here, so the
                // dependency properties keep their last values.
                if (value == null) fileRecord = null;

                // Only FileRecord7 values bind.
                if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)
                {
                    // The type test just passed, so this cast is not null.
                    fileRecord = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7;
                    if (fileRecord != null)
                        fileRecord.PropertyChanged += _delChanged;
                    // Copies the record's fields into the dependency properties on the dispatcher.
                    OnEntityChanged(fileRecord);
                }
            }
        }

        /// <summary>
        /// Copies the record into the dependency properties, or clears them when the value is not a
        /// FileRecord7. The work runs synchronously on the item's dispatcher; a call from another
        /// thread blocks until the Background-priority work has run there. It ends by resetting
        /// IsInitializing, which the property setters raise after a real edit.
        /// </summary>
        protected override void OnEntityChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry value)
        {
            // Base handling runs first, before this class rebinds and copies values.
            base.OnEntityChanged(value);

            // Re-derives the bound record from the argument. A non-FileRecord7 value leaves
            // fileRecord null and takes the clearing branch.
            fileRecord = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7;
            if (fileRecord != null)
            {
                // The closure reads fileRecord when it runs, which is after any marshalling to the
                // dispatcher.
                SendOrPostCallback d = delegate(object v)
                {
                    // The date is stored with Kind Utc. Each SetValue fires the property callback,
                    // but the copied values equal the record's, so the setters write nothing and
                    // raise no flags.
                    SetValue(CreatedDateProperty, ConvertDateKind(fileRecord.CreatedDate, true));
                    // For example, a record Title already "A" sets the property to "A". The
                    // callback's Title setter sees "A" == "A" and does nothing.
                    SetValue(TitleProperty, fileRecord.Title);
                    SetValue(AuthorProperty, fileRecord.Author);
                    SetValue(CategoryProperty, fileRecord.Category);
                    SetValue(DescriptionProperty, fileRecord.Description);
                };

                // Dispatcher.Invoke blocks the calling thread until the delegate has run on the
                // dispatcher thread at Background priority.
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { null });
                else
                    d(null);
            }
            else
            {
                // With no FileRecord7, the five properties fall back to their registered defaults.
                SendOrPostCallback d = delegate(object v)
                {
                    // Makes the Entity getter return null during the clear, so each ClearValue
                    // callback exits early and does not look the record up again.
                    clearingValues = true;
                    // ClearValue removes the local value, and the callback sees the default, which
                    // is null.
                    ClearValue(CreatedDateProperty);
                    ClearValue(TitleProperty);
                    ClearValue(AuthorProperty);
                    ClearValue(CategoryProperty);
                    ClearValue(DescriptionProperty);
                    // Reset after the last ClearValue, so lazy lookups through Entity are possible
                    // again.
                    clearingValues = false;
                };

                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { null });
                else
                    d(null);
            }
            // Reset on every rebind; the setters set it back to true after a real edit. The shared
            // FileItemView.suppressNotifications, which they raise too, is left as is because other
            // items may have raised it.
            IsInitializing = false;

        }

        /// <summary>
        /// Backing delegate for PropertyChanging; OnPropertyChanging invokes it.
        /// </summary>
        PropertyChangingEventHandler propertyChanging;
        /// <summary>
        /// Custom accessors keep the handler list in a field and update it without locks.
        /// </summary>
        public override event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                // Takes a snapshot of the current list to combine against.
                PropertyChangingEventHandler handler = this.propertyChanging;
                PropertyChangingEventHandler handler2;
                do
                {
                    // Remembers the snapshot that the compare-exchange must still find in the
                    // field.
                    handler2 = handler;
                    // Delegate.Combine builds a new invocation list; the old one is left
                    // untouched.
                    PropertyChangingEventHandler value2 = (PropertyChangingEventHandler)Delegate.Combine(handler2, value);
                    // Stores value2 only if the field still holds handler2, and returns what the
                    // field held.
                    handler = Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.propertyChanging, value2, handler2);
                }
                while (handler != handler2);
            }
            // Removal uses the same compare-exchange loop. Removing a handler that is not in the
            // list leaves the list unchanged.
            remove
            {
                PropertyChangingEventHandler handler = this.propertyChanging;
                PropertyChangingEventHandler handler2;
                do
                {
                    handler2 = handler;
                    // Delegate.Remove returns null when the last handler is removed.
                    PropertyChangingEventHandler value2 = (PropertyChangingEventHandler)Delegate.Remove(handler2, value);
                    handler = Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.propertyChanging, value2, handler2);
                }
                while (handler != handler2);
            }
        }

        /// <summary>
        /// Backing delegate for PropertyChanged. OnPropertyChanged, entity_PropertyChanged and
        /// RaisePropertyChanged invoke it directly.
        /// </summary>
        PropertyChangedEventHandler propertyChanged;
        /// <summary>
        /// Same lock-free add and remove pattern as PropertyChanging.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Takes a snapshot of the current list.
                PropertyChangedEventHandler handler = this.propertyChanged;
                PropertyChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(handler2, value);
                    // Commits only if no other thread swapped the list since the snapshot.
                    handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, value2, handler2);
                }
                while (handler != handler2);
            }
            // Same retry loop, removing instead of combining.
            remove
            {
                PropertyChangedEventHandler handler = this.propertyChanged;
                PropertyChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(handler2, value);
                    handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, value2, handler2);
                }
                while (handler != handler2);
            }
        }

        /// <summary>
        /// One static args instance is shared by every item for each PropertyChanging raise.
        /// </summary>
        static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(string.Empty);

        /// <summary>
        /// Raises PropertyChanging with the shared args, so subscribers get no property name.
        /// </summary>
        protected override void OnPropertyChanging()
        {
            // Without subscribers nothing is raised.
            if (propertyChanging != null)
                propertyChanging(this, emptyChangingArgs);
        }

        /// <summary>
        /// Allocates new args for each raise, carrying the given name.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Receives PropertyChanged from the bound record and decides whether the dependency
        /// properties must be updated.
        /// </summary>
        void entity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender is the subscribed record; the next line treats it as a RecordBase.
            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entity = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry;

            // IsDeferred is true only while a dependency-property callback is writing the record.
            // The property already holds the value then, so the event is just passed on with the
            // record as sender.
            if (((RecordBase)entity).IsDeferred)
            {
                if (propertyChanged != null)
                    propertyChanged(sender, e);
                return;
            }

            // Otherwise the record changed from somewhere else. The base class handles the change
            // first, then this class's RaisePropertyChanged syncs the matching dependency property
            // and re-raises.
            base.RaisePropertyChanged(entity, e);
            RaisePropertyChanged(entity, e);

        }

        /// <summary>
        /// Runs on the item's dispatcher. For the five mirrored names it copies the record's value
        /// into the dependency property only when it differs, then raises PropertyChanged with
        /// Item2 as sender. Any other name only raises the event.
        /// </summary>
        protected override void RaisePropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry Item2, PropertyChangedEventArgs e)
        {
            SendOrPostCallback d = delegate(object v)
            {
                // The switch uses e.PropertyName exactly as given, so a null or empty name matches
                // no case.
                switch (e.PropertyName)
                {
                    case "CreatedDate":
                        // The comparison is on ticks; Kind is ignored. A new CreatedDate on the
                        // record updates the property as Utc, and the callback's setter then finds
                        // equal ticks and skips writing back.
                        if ((System.Nullable<System.DateTime>)GetValue(CreatedDateProperty) != ConvertDateKind(fileRecord.CreatedDate, true))
                        {
                            SetValue(CreatedDateProperty, ConvertDateKind(fileRecord.CreatedDate, true));
                        }
                        break;
                    case "Title":
                        // String != compares by value. Only a real text change leads to SetValue
                        // and the callback round trip.
                        if ((string)GetValue(TitleProperty) != fileRecord.Title)
                        {
                            SetValue(TitleProperty, fileRecord.Title);
                        }
                        break;
                    case "Author":
                        // Same compare-then-set for Author.
                        if ((string)GetValue(AuthorProperty) != fileRecord.Author)
                        {
                            SetValue(AuthorProperty, fileRecord.Author);
                        }
                        break;
                    case "Category":
                        // Same compare-then-set for Category.
                        if ((string)GetValue(CategoryProperty) != fileRecord.Category)
                        {
                            SetValue(CategoryProperty, fileRecord.Category);
                        }
                        break;
                    case "Description":
                        // Same compare-then-set for Description.
                        if ((string)GetValue(DescriptionProperty) != fileRecord.Description)
                        {
                            SetValue(DescriptionProperty, fileRecord.Description);
                        }
                        break;
                }
                // Raised after the property update, so listeners that read the dependency property
                // see the new value.
                if (propertyChanged != null)
                    propertyChanged(Item2, e);
            };

            // Synchronous marshal; a call from a worker thread waits until the update and the
            // event have run on the dispatcher.
            if (!Dispatcher.CheckAccess())
                Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { null });
            else
                d(null);
        }

        /// <summary>
        /// Shortcut for Create(false), which builds an item around a new record.
        /// </summary>
        public static ListingItem Create()
        {
            return Create(false);
        }

        /// <summary>
        /// With withoutEntity false, it needs FileSystemSyncView initialized and returns a hidden,
        /// non-editable item bound to a new FileRecord7. With true, it returns an unbound item.
        /// Both leave IsInitializing true.
        /// </summary>
        public static ListingItem Create(bool withoutEntity)
        {
            ListingItem item = null;
            if (!withoutEntity)
            {
                // Throws when the sync view has not been initialized.
                if (!FileSystemSyncView.IsInitialized)
                    throw new System.Exception("");
                // The constructor binds through the Entity setter, and OnEntityChanged ends by
                // resetting IsInitializing to false.
                item = new ListingItem(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7());

                item.IsVisible = false;
                // Non-editable items read every field from the dependency properties, not from the
                // record.
                item.IsEditable = false;
            }
            else
                item = new ListingItem();

            // item is assigned on both branches, so this test always passes.
            if (item != null)
            {
                // Set after construction because binding in the constructor has just reset it to
                // false.
                item.IsInitializing = true;
            }
            return item;
        }

        /// <summary>
        /// Activation has no effect for this item type.
        /// </summary>
        public override void Activate()
        {
        }

        /// <summary>
        /// Deactivation has no effect for this item type.
        /// </summary>
        public override void Deactivate()
        {
        }

        /// <summary>
        /// Reads and writes the record's creation date, converting Kind: the value is read back as
        /// Utc and stored as Unspecified.
        /// </summary>
        public System.Nullable<System.DateTime> CreatedDate
        {
            get
            {
                // Runs on the dispatcher and returns its value through Invoke.
                DispatcherOperationCallback d = delegate(object v)
                {
                    // Only editable items consult the record; others return whatever the
                    // dependency property holds.
                    if (IsEditable)
                    {
                        if (fileRecord == null)
                        {
                            // Same lookup as the Entity getter, but without the clearingValues
                            // check.
                            var ent = Query?.FindRecord(entityKey);
                            if (ent != null)
                                Entity = ent;
                        }
                        // For example, a stored date with Kind Unspecified comes back with the
                        // same ticks and Kind Utc.
                        if (fileRecord != null)
                            return ConvertDateKind(fileRecord.CreatedDate, true);
                        else
                            return (System.Nullable<System.DateTime>)GetValue(CreatedDateProperty);
                    }
                    else
                        return (System.Nullable<System.DateTime>)GetValue(CreatedDateProperty);
                };

                // Invoke returns the delegate's object result, which is cast back to a nullable
                // date.
                if (!Dispatcher.CheckAccess())
                    return (System.Nullable<System.DateTime>)Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { null });
                else
                    return (System.Nullable<System.DateTime>)d(null);
            }

            // Reads fileRecord without a null check, so a record must be bound. The
            // dependency-property callbacks check Entity first.
            set
            {
                SendOrPostCallback d = delegate(object v)
                {
                    // Equality ignores Kind. A value that differs only in Kind is not written, and
                    // no flags are raised.
                    if (fileRecord.CreatedDate != value)
                    {
                        // Stored with Kind Unspecified and the same ticks.
                        fileRecord.CreatedDate = ConvertDateKind(value, false);
                        // Marks the item as edited. OnEntityChanged clears this flag again on the
                        // next rebind.
                        IsInitializing = true;
                        // The flag is shared and static, so it is raised for every item, not just
                        // this one.
                        FileItemView.suppressNotifications = true;
                    }
                };

                // The delegate uses the captured value; the argument passed to Invoke is not read.
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { value });
                else
                    d(value);
            }
        }

        /// <summary>
        /// Same read and write rules as CreatedDate, with no Kind conversion.
        /// </summary>
        public string Title
        {
            get
            {
                // Editable items return the bound record's Title, looking it up by entityKey if
                // needed. Other items, or editable items without a record, return the dependency
                // property.
                DispatcherOperationCallback d = delegate(object v)
                {
                    if (IsEditable)
                    {
                        if (fileRecord == null)
                        {
                            var ent = Query?.FindRecord(entityKey);
                            if (ent != null)
                                Entity = ent;
                        }
                        if (fileRecord != null)
                            return fileRecord.Title;
                        else
                            return (string)GetValue(TitleProperty);
                    }
                    else
                        return (string)GetValue(TitleProperty);
                };

                // Blocks a caller on another thread until the dispatcher has produced the value.
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { null });
                else
                    return (string)d(null);
            }

            // Expects a bound record. Writes only on a change of text, and then raises
            // IsInitializing and the shared suppressNotifications flag.
            set
            {
                SendOrPostCallback d = delegate(object v)
                {
                    // Ordinal value comparison: null versus "" counts as a change, while equal
                    // strings do not.
                    if (fileRecord.Title != value)
                    {
                        fileRecord.Title = value;
                        IsInitializing = true;
                        FileItemView.suppressNotifications = true;
                    }
                };

                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { value });
                else
                    d(value);
            }
        }

        /// <summary>
        /// Same rules as Title, for the record's Author.
        /// </summary>
        public string Author
        {
            get
            {
                // Returns the record's Author for editable items with a record, and otherwise the
                // dependency property.
                DispatcherOperationCallback d = delegate(object v)
                {
                    if (IsEditable)
                    {
                        if (fileRecord == null)
                        {
                            var ent = Query?.FindRecord(entityKey);
                            if (ent != null)
                                Entity = ent;
                        }
                        if (fileRecord != null)
                            return fileRecord.Author;
                        else
                            return (string)GetValue(AuthorProperty);
                    }
                    else
                        return (string)GetValue(AuthorProperty);
                };

                // Synchronous marshal to the item's dispatcher.
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { null });
                else
                    return (string)d(null);
            }

            // Requires a bound record; an unchanged value is not written and leaves the flags as
            // they are.
            set
            {
                SendOrPostCallback d = delegate(object v)
                {
                    if (fileRecord.Author != value)
                    {
                        fileRecord.Author = value;
                        // Marks the item edited until the next rebind resets the flag.
                        IsInitializing = true;
                        FileItemView.suppressNotifications = true;
                    }
                };

                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { value });
                else
                    d(value);
            }
        }

        /// <summary>
        /// Same rules as Title, for the record's Category.
        /// </summary>
        public string Category
        {
            get
            {
                // Editable items try a lookup by entityKey when unbound, then fall back to the
                // dependency property.
                DispatcherOperationCallback d = delegate(object v)
                {
                    if (IsEditable)
                    {
                        if (fileRecord == null)
                        {
                            var ent = Query?.FindRecord(entityKey);
                            if (ent != null)
                                Entity = ent;
                        }
                        if (fileRecord != null)
                            return fileRecord.Category;
                        else
                            return (string)GetValue(CategoryProperty);
                    }
                    else
                        return (string)GetValue(CategoryProperty);
                };

                // Synchronous marshal to the item's dispatcher.
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { null });
                else
                    return (string)d(null);
            }

            // Requires a bound record; writes and raises the flags only when the text differs.
            set
            {
                SendOrPostCallback d = delegate(object v)
                {
                    if (fileRecord.Category != value)
                    {
                        fileRecord.Category = value;
                        // Marks the item edited until the next rebind resets the flag.
                        IsInitializing = true;
                        FileItemView.suppressNotifications = true;
                    }
                };

                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { value });
                else
                    d(value);
            }
        }

        /// <summary>
        /// Same rules as Title, for the record's Description.
        /// </summary>
        public string Description
        {
            get
            {
                // Editable items read the record, and others read the dependency property.
                DispatcherOperationCallback d = delegate(object v)
                {
                    if (IsEditable)
                    {
                        if (fileRecord == null)
                        {
                            var ent = Query?.FindRecord(entityKey);
                            if (ent != null)
                                Entity = ent;
                        }
                        if (fileRecord != null)
                            return fileRecord.Description;
                        else
                            return (string)GetValue(DescriptionProperty);
                    }
                    else
                        return (string)GetValue(DescriptionProperty);
                };

                // Synchronous marshal to the item's dispatcher.
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { null });
                else
                    return (string)d(null);
            }

            // Requires a bound record; only a changed value is written and raises the edit flags.
            set
            {
                SendOrPostCallback d = delegate(object v)
                {
                    if (fileRecord.Description != value)
                    {
                        fileRecord.Description = value;
                        // Marks the item edited until the next rebind resets the flag.
                        IsInitializing = true;
                        FileItemView.suppressNotifications = true;
                    }
                };

                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { value });
                else
                    d(value);
            }
        }

        /// <summary>
        /// Relabels Kind without converting the time: Utc when frm is true, Unspecified when it is
        /// false. For example, 10:00 with Kind Local becomes 10:00 with Kind Utc, with identical
        /// ticks.
        /// </summary>
        private System.DateTime ConvertDateKind(System.DateTime dt, bool frm)
        {
            if (frm)
            {
                // Only non-Utc values are relabelled; Utc ones are returned as they are.
                if (dt.Kind != DateTimeKind.Utc) return DateTime.SpecifyKind(dt, DateTimeKind.Utc); else
                    return dt;
            }
            else
            {
                // Only values not already Unspecified are relabelled.
                if (dt.Kind != DateTimeKind.Unspecified) return DateTime.SpecifyKind(dt, DateTimeKind.Unspecified); else
                    return dt;
            }
        }

        /// <summary>
        /// Nullable overload: null passes through unchanged, and other values go through the
        /// DateTime overload.
        /// </summary>
        private DateTime? ConvertDateKind(System.Nullable<System.DateTime> dt, bool frm)
        {
            if (!dt.HasValue) return dt;
            return new DateTime?(ConvertDateKind(dt.Value, frm));
        }

        /// <summary>
        /// After the base save, for each kind listed, or for all kinds when kinds is null, it drops
        /// the cached collection and flags the record to reload it. FileWebUrlIes is left cached.
        /// </summary>
        public override void Save(RecordKind[] kinds = null)
        {
            base.Save(kinds);
            // For example, kinds {Value71} clears only the file handlers; Value25 maps to the page
            // results.
            if (kinds == null || kinds.Contains(RecordKind.Value25))
            {
                // The next PageResults read rebuilds the view through LoadPageResults.
                pageResults = null;
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7).NeedsPageResultsReload = true;
            }
            // Value71 maps to the file handlers.
            if (kinds == null || kinds.Contains(RecordKind.Value71))
            {
                fileHandlers = null;
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7).NeedsFileReload = true;
            }
            // Value61 maps to two collections: the file IDs here and the reference IDs below.
            if (kinds == null || kinds.Contains(RecordKind.Value61))
            {
                webUrlGraphFileIds = null;
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7).NeedsFileIdsReload = true;
            }
            // Value86 maps to the hyperlinks.
            if (kinds == null || kinds.Contains(RecordKind.Value86))
            {
                hyperLinks = null;
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7).NeedsHyperLinksReload = true;
            }
            // The second Value61 test clears the reference IDs.
            if (kinds == null || kinds.Contains(RecordKind.Value61))
            {
                webUrlGraphReferenceIds = null;
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7).NeedsReferenceIdsReload = true;
            }
        }

        /// <summary>
        /// After the base discard, it drops every cached collection except FileWebUrlIes and clears
        /// the record's copies too. The record must be a bound FileRecord7.
        /// </summary>
        public override void Discard()
        {
            base.Discard();
            // The cached view goes first; the record's own list is cleared next.
            pageResults = null;
            (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7).PageResults = null;
            // The file handlers are cleared in the same two steps.
            fileHandlers = null;
            (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7).FileHandlers = null;
            // The file IDs are cleared in the same two steps.
            webUrlGraphFileIds = null;
            (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7).WebUrlGraphFileIds = null;
            // The hyperlinks are cleared in the same two steps.
            hyperLinks = null;
            (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7).HyperLinks = null;
            // The reference IDs are cleared in the same two steps.
            webUrlGraphReferenceIds = null;
            (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7).WebUrlGraphReferenceIds = null;
        }

        /// <summary>
        /// Cached page-results view; null means not loaded yet.
        /// </summary>
        FileListVShellView pageResults = null;
        /// <summary>
        /// Loads on first read. The setter only clears: assigning null drops the cache, and any
        /// other value is ignored.
        /// </summary>
        public FileListVShellView PageResults
        {
            get
            {
                if (pageResults == null)
                    LoadPageResults();
                return pageResults;
            }

            set
            {
                if (value == null)
                    pageResults = null;
            }
        }

        /// <summary>
        /// Uses the page's document settings when there is a page, and otherwise passes 20 as
        /// windowSize and 50 as pageSize.
        /// </summary>
        public void LoadPageResults()
        {
            if (Page != null && Page.Document != null)
                LoadPageResults(Page.Document.WindowOffset, Page.Document.CurrentPageIndex, false);
            else
                LoadPageResults(20, 50, false);
        }

        /// <summary>
        /// Raised by EndLoadPageResults and cleared at the start of each background load.
        /// </summary>
        bool pageResultsCompleted = false;
        /// <summary>
        /// One dispatcher is shared by all six Begin/End pairs; the most recent Begin call sets it,
        /// and every End marshals to it.
        /// </summary>
        System.Windows.Threading.Dispatcher loadDispatcher = null;
        /// <summary>
        /// Synchronous load. It does nothing when a view is cached and Refresh is false. Otherwise
        /// it creates or reuses the view, applies the sizes, points it at the record's PageResults
        /// and calls ShowQuery.
        /// </summary>
        public void LoadPageResults(int windowSize, int pageSize, bool Refresh)
        {
            // A cached view is kept as it is unless Refresh is true.
            if (!Refresh && pageResults != null)
                return;

            if (pageResults == null)
                pageResults = new FileListVShellView();

            // windowSize goes into both LeadingPages and TrailingPages, but only when LeadingPages
            // differs. For example, with LeadingPages already 20 and windowSize 20, both stay
            // untouched.
            if (pageResults.LeadingPages != windowSize)
            {
                pageResults.LeadingPages = windowSize;
                pageResults.TrailingPages = windowSize;
            }

            // pageSize is written only on a change.
            if (pageResults.PageSize != pageSize)
                pageResults.PageSize = pageSize;

            // The reload flag is raised before the record's PageResults is read on the next line.
            if (Refresh)
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).NeedsPageResultsReload = true;

            // Requires a bound FileRecord7; the cast throws otherwise.
            pageResults.FileSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).PageResults;
            // Runs the query with the settings applied above.
            pageResults.ShowQuery();

        }

        /// <summary>
        /// Asynchronous form with the same defaults as LoadPageResults.
        /// </summary>
        public System.IAsyncResult BeginLoadPageResults(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            if (Page != null && Page.Document != null)
                return BeginLoadPageResults(Page.Document.WindowOffset, Page.Document.CurrentPageIndex, false, dispatcher, callback, state);
            else
                return BeginLoadPageResults(20, 50, false, dispatcher, callback, state);
        }

        /// <summary>
        /// When a view is cached and Refresh is false, it invokes the callback at once with a
        /// completed result and returns null, so callers must handle a null IAsyncResult. Otherwise
        /// the setup runs on a pool thread, and EndLoadPageResults finishes on the dispatcher.
        /// </summary>
        public System.IAsyncResult BeginLoadPageResults(int windowSize, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            if (!Refresh && pageResults != null)
            {
                if (callback != null)
                {
                    var lret = new CompletedAsyncResult();
                    lret.AsyncState = state;
                    callback(lret);
                }
                return null;
            }

            // Remembered so that EndLoadPageResults can marshal ShowQuery and the callback onto
            // this dispatcher.
            loadDispatcher = dispatcher;
            // Captured by both the action and the completion delegate, so a run that ends early
            // calls End only once.
            bool pageResultsSkipped = false;
            System.Action act = delegate
            {
                // Cleared outside the lock, before waiting for it.
                pageResultsCompleted = false;
                // Locks the item itself. Background loads of all six collections on one item run
                // one at a time.
                lock (this)
                {
                    // True if an End call set the flag after the clear above. This run then
                    // finishes at once through End and builds no new view.
                    if (pageResultsCompleted)
                    {
                        var lret = new CompletedAsyncResult();
                        lret.AsyncState = state;
                        pageResultsSkipped = true;
                        // Called on the pool thread; End marshals itself to the dispatcher.
                        EndLoadPageResults(lret, callback);
                        return;
                    }
                    // The view is created on the dispatcher's thread and the pool thread waits for
                    // it. A fresh instance replaces any cached one even without Refresh.
                    dispatcher.Invoke(new Action(() => { pageResults = new FileListVShellView(); }), null);

                    // Same size rules as the synchronous load, applied on the pool thread.
                    if (pageResults.LeadingPages != windowSize)
                    {
                        pageResults.LeadingPages = windowSize;
                        pageResults.TrailingPages = windowSize;
                    }

                    if (pageResults.PageSize != pageSize)
                        pageResults.PageSize = pageSize;

                    // Refresh flags the record before its PageResults is read below.
                    if (Refresh)
                        ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).NeedsPageResultsReload = true;

                    // ShowQuery is left to EndLoadPageResults on the dispatcher.
                    pageResults.FileSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).PageResults;
                }
            };
            // Runs on the pool thread once the action returns.
            AsyncCallback completed = delegate(System.IAsyncResult ar)
            {
                // Skipped runs have already called End themselves.
                if (!pageResultsSkipped) EndLoadPageResults(ar, callback);
            };
            // Delegate BeginInvoke queues the action on the thread pool and passes state through
            // to the returned IAsyncResult.
            return act.BeginInvoke(completed, state);
        }

        /// <summary>
        /// Marks the load complete, hops to loadDispatcher if needed, then shows the query and
        /// invokes the callback there. A Begin call must have set loadDispatcher first.
        /// </summary>
        public void EndLoadPageResults(System.IAsyncResult result, System.AsyncCallback callback)
        {
            pageResultsCompleted = true;
            // Invoke is synchronous, so the caller waits while this same method runs again on the
            // dispatcher thread.
            if (!loadDispatcher.CheckAccess())
            {
                // Re-entry with the same arguments; CheckAccess is true on the second pass.
                loadDispatcher.Invoke(new AsyncInvoker(EndLoadPageResults), new object[] { result, callback });
                return;
            }
            // Runs the query on the dispatcher thread after the background setup.
            pageResults.ShowQuery();
            // The callback is optional; without one the load simply completes.
            if (callback != null)
                callback(result);

        }

        /// <summary>
        /// Raised by EndLoadFileHandlers and cleared at the start of each background load.
        /// </summary>
        bool fileHandlersCompleted = false;
        /// <summary>
        /// Cached file-handler query; null means not loaded.
        /// </summary>
        ShellDataQuery fileHandlers = null;
        /// <summary>
        /// Loads on first read; the setter only clears the cache when given null.
        /// </summary>
        public ShellDataQuery FileHandlers
        {
            get
            {
                if (fileHandlers == null)
                    LoadFileHandlers();
                return fileHandlers;
            }

            set
            {
                if (value == null)
                    fileHandlers = null;
            }
        }

        /// <summary>
        /// Uses the page's document settings when there is a page, and otherwise 20 and 50.
        /// </summary>
        public void LoadFileHandlers()
        {
            if (Page != null && Page.Document != null)
                LoadFileHandlers(Page.Document.WindowOffset, Page.Document.CurrentPageIndex, false);
            else
                LoadFileHandlers(20, 50, false);
        }

        /// <summary>
        /// Same lazy rules as LoadPageResults, but pageSize goes into CurrentPageIndex and the
        /// query ends with Reload.
        /// </summary>
        public void LoadFileHandlers(int windowSize, int pageSize, bool Refresh)
        {
            if (!Refresh && fileHandlers != null)
                return;

            if (fileHandlers == null)
                fileHandlers = new ShellDataQuery();

            // windowSize sets both WindowOffset and PagesToLoad, only when WindowOffset differs.
            if (fileHandlers.WindowOffset != windowSize)
            {
                fileHandlers.WindowOffset = windowSize;
                fileHandlers.PagesToLoad = windowSize;
            }

            // The pageSize argument is stored as CurrentPageIndex.
            if (fileHandlers.CurrentPageIndex != pageSize)
                fileHandlers.CurrentPageIndex = pageSize;

            // Refresh flags the record before its FileHandlers list is read.
            if (Refresh)
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).NeedsFileReload = true;

            // Requires a bound FileRecord7.
            fileHandlers.FileItems = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).FileHandlers;
            // Reloads the query from the assigned items.
            fileHandlers.Reload();

        }

        /// <summary>
        /// Asynchronous form with the same defaults.
        /// </summary>
        public System.IAsyncResult BeginLoadFileHandlers(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            if (Page != null && Page.Document != null)
                return BeginLoadFileHandlers(Page.Document.WindowOffset, Page.Document.CurrentPageIndex, false, dispatcher, callback, state);
            else
                return BeginLoadFileHandlers(20, 50, false, dispatcher, callback, state);
        }

        /// <summary>
        /// Mirrors BeginLoadPageResults. It completes at once and returns null for a cached query
        /// without Refresh; otherwise it sets up on a pool thread and reloads in
        /// EndLoadFileHandlers.
        /// </summary>
        public System.IAsyncResult BeginLoadFileHandlers(int windowSize, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            if (!Refresh && fileHandlers != null)
            {
                if (callback != null)
                {
                    var lret = new CompletedAsyncResult();
                    lret.AsyncState = state;
                    callback(lret);
                }
                return null;
            }

            // Shared with the other loaders; the last Begin call decides where End runs.
            loadDispatcher = dispatcher;
            bool fileHandlersSkipped = false;
            System.Action act = delegate
            {
                fileHandlersCompleted = false;
                // Same item-wide lock as the other background loads.
                lock (this)
                {
                    // An End call that already finished is reused, and no new query is built.
                    if (fileHandlersCompleted)
                    {
                        var lret = new CompletedAsyncResult();
                        lret.AsyncState = state;
                        fileHandlersSkipped = true;
                        EndLoadFileHandlers(lret, callback);
                        return;
                    }
                    // Always builds a fresh query on the dispatcher's thread.
                    dispatcher.Invoke(new Action(() => { fileHandlers = new ShellDataQuery(); }), null);

                    // Same size rules as the synchronous load.
                    if (fileHandlers.WindowOffset != windowSize)
                    {
                        fileHandlers.WindowOffset = windowSize;
                        fileHandlers.PagesToLoad = windowSize;
                    }

                    if (fileHandlers.CurrentPageIndex != pageSize)
                        fileHandlers.CurrentPageIndex = pageSize;

                    // Refresh flags the record before its list is read.
                    if (Refresh)
                        ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).NeedsFileReload = true;

                    // Reload is left to EndLoadFileHandlers.
                    fileHandlers.FileItems = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).FileHandlers;
                }
            };
            AsyncCallback completed = delegate(System.IAsyncResult ar)
            {
                if (!fileHandlersSkipped) EndLoadFileHandlers(ar, callback);
            };
            // Queued on the thread pool; the completion delegate calls End unless the run was
            // skipped.
            return act.BeginInvoke(completed, state);
        }

        /// <summary>
        /// Marks the load complete, hops to loadDispatcher, reloads the query and invokes the
        /// callback.
        /// </summary>
        public void EndLoadFileHandlers(System.IAsyncResult result, System.AsyncCallback callback)
        {
            fileHandlersCompleted = true;
            // A synchronous hop; the caller waits for the dispatcher.
            if (!loadDispatcher.CheckAccess())
            {
                loadDispatcher.Invoke(new AsyncInvoker(EndLoadFileHandlers), new object[] { result, callback });
                return;
            }
            // Runs on the dispatcher thread.
            fileHandlers.Reload();
            if (callback != null)
                callback(result);

        }

        /// <summary>
        /// Raised by EndLoadWebUrlGraphFileIds and cleared at the start of each background load.
        /// </summary>
        bool webUrlGraphFileIdsCompleted = false;
        /// <summary>
        /// Cached file-ID view; null means not loaded.
        /// </summary>
        PagedFileView3 webUrlGraphFileIds = null;
        /// <summary>
        /// Loads on first read; the setter only clears the cache when given null.
        /// </summary>
        public PagedFileView3 WebUrlGraphFileIds
        {
            get
            {
                if (webUrlGraphFileIds == null)
                    LoadWebUrlGraphFileIds();
                return webUrlGraphFileIds;
            }

            set
            {
                if (value == null)
                    webUrlGraphFileIds = null;
            }
        }

        /// <summary>
        /// Uses the page's document settings when there is a page, and otherwise 20 and 50.
        /// </summary>
        public void LoadWebUrlGraphFileIds()
        {
            if (Page != null && Page.Document != null)
                LoadWebUrlGraphFileIds(Page.Document.WindowOffset, Page.Document.CurrentPageIndex, false);
            else
                LoadWebUrlGraphFileIds(20, 50, false);
        }

        /// <summary>
        /// Same lazy rules as LoadFileHandlers, reading the record's WebUrlGraphFileIds and
        /// flagging NeedsFileIdsReload on Refresh.
        /// </summary>
        public void LoadWebUrlGraphFileIds(int windowSize, int pageSize, bool Refresh)
        {
            if (!Refresh && webUrlGraphFileIds != null)
                return;

            if (webUrlGraphFileIds == null)
                webUrlGraphFileIds = new PagedFileView3();

            // windowSize sets WindowOffset and PagesToLoad together, only on a change.
            if (webUrlGraphFileIds.WindowOffset != windowSize)
            {
                webUrlGraphFileIds.WindowOffset = windowSize;
                webUrlGraphFileIds.PagesToLoad = windowSize;
            }

            // pageSize is stored as CurrentPageIndex.
            if (webUrlGraphFileIds.CurrentPageIndex != pageSize)
                webUrlGraphFileIds.CurrentPageIndex = pageSize;

            if (Refresh)
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).NeedsFileIdsReload = true;

            // Requires a bound FileRecord7.
            webUrlGraphFileIds.FileItems = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).WebUrlGraphFileIds;
            webUrlGraphFileIds.Reload();

        }

        /// <summary>
        /// Asynchronous form with the same defaults.
        /// </summary>
        public System.IAsyncResult BeginLoadWebUrlGraphFileIds(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            if (Page != null && Page.Document != null)
                return BeginLoadWebUrlGraphFileIds(Page.Document.WindowOffset, Page.Document.CurrentPageIndex, false, dispatcher, callback, state);
            else
                return BeginLoadWebUrlGraphFileIds(20, 50, false, dispatcher, callback, state);
        }

        /// <summary>
        /// Same Begin pattern: an immediate callback and a null result when cached, otherwise
        /// pool-thread setup and a Reload in EndLoadWebUrlGraphFileIds.
        /// </summary>
        public System.IAsyncResult BeginLoadWebUrlGraphFileIds(int windowSize, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            if (!Refresh && webUrlGraphFileIds != null)
            {
                if (callback != null)
                {
                    var lret = new CompletedAsyncResult();
                    lret.AsyncState = state;
                    callback(lret);
                }
                return null;
            }

            // Shared dispatcher field; the last Begin call across all loaders wins.
            loadDispatcher = dispatcher;
            bool webUrlGraphFileIdsSkipped = false;
            System.Action act = delegate
            {
                webUrlGraphFileIdsCompleted = false;
                // Same item-wide lock.
                lock (this)
                {
                    // Reuses a completed End instead of building again.
                    if (webUrlGraphFileIdsCompleted)
                    {
                        var lret = new CompletedAsyncResult();
                        lret.AsyncState = state;
                        webUrlGraphFileIdsSkipped = true;
                        EndLoadWebUrlGraphFileIds(lret, callback);
                        return;
                    }
                    // A fresh view is created on the dispatcher's thread.
                    dispatcher.Invoke(new Action(() => { webUrlGraphFileIds = new PagedFileView3(); }), null);

                    if (webUrlGraphFileIds.WindowOffset != windowSize)
                    {
                        webUrlGraphFileIds.WindowOffset = windowSize;
                        webUrlGraphFileIds.PagesToLoad = windowSize;
                    }

                    if (webUrlGraphFileIds.CurrentPageIndex != pageSize)
                        webUrlGraphFileIds.CurrentPageIndex = pageSize;

                    // Refresh flags the record before its list is read.
                    if (Refresh)
                        ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).NeedsFileIdsReload = true;

                    webUrlGraphFileIds.FileItems = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).WebUrlGraphFileIds;
                }
            };
            AsyncCallback completed = delegate(System.IAsyncResult ar)
            {
                if (!webUrlGraphFileIdsSkipped) EndLoadWebUrlGraphFileIds(ar, callback);
            };
            // Queued on the thread pool.
            return act.BeginInvoke(completed, state);
        }

        /// <summary>
        /// Marks the load complete, marshals to loadDispatcher, reloads and calls back.
        /// </summary>
        public void EndLoadWebUrlGraphFileIds(System.IAsyncResult result, System.AsyncCallback callback)
        {
            webUrlGraphFileIdsCompleted = true;
            if (!loadDispatcher.CheckAccess())
            {
                loadDispatcher.Invoke(new AsyncInvoker(EndLoadWebUrlGraphFileIds), new object[] { result, callback });
                return;
            }
            // Runs on the dispatcher thread.
            webUrlGraphFileIds.Reload();
            if (callback != null)
                callback(result);

        }

        /// <summary>
        /// Raised by EndLoadHyperLinks and cleared at the start of each background load.
        /// </summary>
        bool hyperLinksCompleted = false;
        /// <summary>
        /// Cached hyperlink list; null means not loaded.
        /// </summary>
        FileListControl hyperLinks = null;
        /// <summary>
        /// Loads on first read; the setter only clears the cache when given null.
        /// </summary>
        public FileListControl HyperLinks
        {
            get
            {
                if (hyperLinks == null)
                    LoadHyperLinks();
                return hyperLinks;
            }

            set
            {
                if (value == null)
                    hyperLinks = null;
            }
        }

        /// <summary>
        /// Uses the page's document settings when there is a page, and otherwise 20 and 50.
        /// </summary>
        public void LoadHyperLinks()
        {
            if (Page != null && Page.Document != null)
                LoadHyperLinks(Page.Document.WindowOffset, Page.Document.CurrentPageIndex, false);
            else
                LoadHyperLinks(20, 50, false);
        }

        /// <summary>
        /// Same lazy rules as the other loaders; here pageSize goes into TakeCount.
        /// </summary>
        public void LoadHyperLinks(int windowSize, int pageSize, bool Refresh)
        {
            if (!Refresh && hyperLinks != null)
                return;

            if (hyperLinks == null)
                hyperLinks = new FileListControl();

            // windowSize sets WindowOffset and PagesToLoad together, only on a change.
            if (hyperLinks.WindowOffset != windowSize)
            {
                hyperLinks.WindowOffset = windowSize;
                hyperLinks.PagesToLoad = windowSize;
            }

            // pageSize becomes TakeCount, written only on a change.
            if (hyperLinks.TakeCount != pageSize)
                hyperLinks.TakeCount = pageSize;

            // Refresh flags the record before its HyperLinks list is read.
            if (Refresh)
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).NeedsHyperLinksReload = true;

            // Requires a bound FileRecord7.
            hyperLinks.FileItems = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).HyperLinks;
            hyperLinks.Reload();

        }

        /// <summary>
        /// Asynchronous form with the same defaults.
        /// </summary>
        public System.IAsyncResult BeginLoadHyperLinks(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            if (Page != null && Page.Document != null)
                return BeginLoadHyperLinks(Page.Document.WindowOffset, Page.Document.CurrentPageIndex, false, dispatcher, callback, state);
            else
                return BeginLoadHyperLinks(20, 50, false, dispatcher, callback, state);
        }

        /// <summary>
        /// Same Begin pattern, ending in Reload within EndLoadHyperLinks.
        /// </summary>
        public System.IAsyncResult BeginLoadHyperLinks(int windowSize, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            if (!Refresh && hyperLinks != null)
            {
                if (callback != null)
                {
                    var lret = new CompletedAsyncResult();
                    lret.AsyncState = state;
                    callback(lret);
                }
                return null;
            }

            // Shared dispatcher field for all End methods.
            loadDispatcher = dispatcher;
            bool hyperLinksSkipped = false;
            System.Action act = delegate
            {
                hyperLinksCompleted = false;
                // Same item-wide lock.
                lock (this)
                {
                    // A completed End is reused, so no new list is built.
                    if (hyperLinksCompleted)
                    {
                        var lret = new CompletedAsyncResult();
                        lret.AsyncState = state;
                        hyperLinksSkipped = true;
                        EndLoadHyperLinks(lret, callback);
                        return;
                    }
                    // A fresh list is created on the dispatcher's thread.
                    dispatcher.Invoke(new Action(() => { hyperLinks = new FileListControl(); }), null);

                    if (hyperLinks.WindowOffset != windowSize)
                    {
                        hyperLinks.WindowOffset = windowSize;
                        hyperLinks.PagesToLoad = windowSize;
                    }

                    // pageSize is stored as TakeCount.
                    if (hyperLinks.TakeCount != pageSize)
                        hyperLinks.TakeCount = pageSize;

                    if (Refresh)
                        ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).NeedsHyperLinksReload = true;

                    hyperLinks.FileItems = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).HyperLinks;
                }
            };
            AsyncCallback completed = delegate(System.IAsyncResult ar)
            {
                if (!hyperLinksSkipped) EndLoadHyperLinks(ar, callback);
            };
            // Queued on the thread pool.
            return act.BeginInvoke(completed, state);
        }

        /// <summary>
        /// Marks the load complete, marshals to loadDispatcher, reloads and calls back.
        /// </summary>
        public void EndLoadHyperLinks(System.IAsyncResult result, System.AsyncCallback callback)
        {
            hyperLinksCompleted = true;
            if (!loadDispatcher.CheckAccess())
            {
                loadDispatcher.Invoke(new AsyncInvoker(EndLoadHyperLinks), new object[] { result, callback });
                return;
            }
            // Runs on the dispatcher thread.
            hyperLinks.Reload();
            if (callback != null)
                callback(result);

        }

        /// <summary>
        /// Raised by EndLoadWebUrlGraphReferenceIds and cleared at the start of each background
        /// load.
        /// </summary>
        bool webUrlGraphReferenceIdsCompleted = false;
        /// <summary>
        /// Cached reference-ID view; null means not loaded.
        /// </summary>
        PagedFileView3 webUrlGraphReferenceIds = null;
        /// <summary>
        /// Loads on first read; the setter only clears the cache when given null.
        /// </summary>
        public PagedFileView3 WebUrlGraphReferenceIds
        {
            get
            {
                if (webUrlGraphReferenceIds == null)
                    LoadWebUrlGraphReferenceIds();
                return webUrlGraphReferenceIds;
            }

            set
            {
                if (value == null)
                    webUrlGraphReferenceIds = null;
            }
        }

        /// <summary>
        /// Uses the page's document settings when there is a page, and otherwise 20 and 50.
        /// </summary>
        public void LoadWebUrlGraphReferenceIds()
        {
            if (Page != null && Page.Document != null)
                LoadWebUrlGraphReferenceIds(Page.Document.WindowOffset, Page.Document.CurrentPageIndex, false);
            else
                LoadWebUrlGraphReferenceIds(20, 50, false);
        }

        /// <summary>
        /// Same lazy rules as LoadWebUrlGraphFileIds, reading the record's WebUrlGraphReferenceIds
        /// and flagging NeedsReferenceIdsReload on Refresh.
        /// </summary>
        public void LoadWebUrlGraphReferenceIds(int windowSize, int pageSize, bool Refresh)
        {
            if (!Refresh && webUrlGraphReferenceIds != null)
                return;

            if (webUrlGraphReferenceIds == null)
                webUrlGraphReferenceIds = new PagedFileView3();

            // windowSize sets WindowOffset and PagesToLoad, only on a change.
            if (webUrlGraphReferenceIds.WindowOffset != windowSize)
            {
                webUrlGraphReferenceIds.WindowOffset = windowSize;
                webUrlGraphReferenceIds.PagesToLoad = windowSize;
            }

            // pageSize is stored as CurrentPageIndex.
            if (webUrlGraphReferenceIds.CurrentPageIndex != pageSize)
                webUrlGraphReferenceIds.CurrentPageIndex = pageSize;

            if (Refresh)
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).NeedsReferenceIdsReload = true;

            // Requires a bound FileRecord7.
            webUrlGraphReferenceIds.FileItems = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).WebUrlGraphReferenceIds;
            webUrlGraphReferenceIds.Reload();

        }

        /// <summary>
        /// Asynchronous form with the same defaults.
        /// </summary>
        public System.IAsyncResult BeginLoadWebUrlGraphReferenceIds(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            if (Page != null && Page.Document != null)
                return BeginLoadWebUrlGraphReferenceIds(Page.Document.WindowOffset, Page.Document.CurrentPageIndex, false, dispatcher, callback, state);
            else
                return BeginLoadWebUrlGraphReferenceIds(20, 50, false, dispatcher, callback, state);
        }

        /// <summary>
        /// Same Begin pattern, ending in Reload within EndLoadWebUrlGraphReferenceIds.
        /// </summary>
        public System.IAsyncResult BeginLoadWebUrlGraphReferenceIds(int windowSize, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            if (!Refresh && webUrlGraphReferenceIds != null)
            {
                if (callback != null)
                {
                    var lret = new CompletedAsyncResult();
                    lret.AsyncState = state;
                    callback(lret);
                }
                return null;
            }

            // Shared dispatcher field.
            loadDispatcher = dispatcher;
            bool webUrlGraphReferenceIdsSkipped = false;
            System.Action act = delegate
            {
                webUrlGraphReferenceIdsCompleted = false;
                // Same item-wide lock.
                lock (this)
                {
                    if (webUrlGraphReferenceIdsCompleted)
                    {
                        var lret = new CompletedAsyncResult();
                        lret.AsyncState = state;
                        webUrlGraphReferenceIdsSkipped = true;
                        EndLoadWebUrlGraphReferenceIds(lret, callback);
                        return;
                    }
                    // A fresh view is created on the dispatcher's thread.
                    dispatcher.Invoke(new Action(() => { webUrlGraphReferenceIds = new PagedFileView3(); }), null);

                    if (webUrlGraphReferenceIds.WindowOffset != windowSize)
                    {
                        webUrlGraphReferenceIds.WindowOffset = windowSize;
                        webUrlGraphReferenceIds.PagesToLoad = windowSize;
                    }

                    if (webUrlGraphReferenceIds.CurrentPageIndex != pageSize)
                        webUrlGraphReferenceIds.CurrentPageIndex = pageSize;

                    if (Refresh)
                        ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).NeedsReferenceIdsReload = true;

                    webUrlGraphReferenceIds.FileItems = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7)Entity).WebUrlGraphReferenceIds;
                }
            };
            AsyncCallback completed = delegate(System.IAsyncResult ar)
            {
                if (!webUrlGraphReferenceIdsSkipped) EndLoadWebUrlGraphReferenceIds(ar, callback);
            };
            // Queued on the thread pool.
            return act.BeginInvoke(completed, state);
        }

        /// <summary>
        /// Marks the load complete, marshals to loadDispatcher, reloads and calls back.
        /// </summary>
        public void EndLoadWebUrlGraphReferenceIds(System.IAsyncResult result, System.AsyncCallback callback)
        {
            webUrlGraphReferenceIdsCompleted = true;
            if (!loadDispatcher.CheckAccess())
            {
                loadDispatcher.Invoke(new AsyncInvoker(EndLoadWebUrlGraphReferenceIds), new object[] { result, callback });
                return;
            }
            // Runs on the dispatcher thread.
            webUrlGraphReferenceIds.Reload();
            if (callback != null)
                callback(result);

        }

        /// <summary>
        /// Raised by EndLoadFileWebUrlIes and cleared at the start of each background load.
        /// </summary>
        bool fileWebUrlIesCompleted = false;
        /// <summary>
        /// Cached view for the FileWebUrlIEs identifier; Save and Discard do not clear it.
        /// </summary>
        FileListView8 fileWebUrlIes = null;
        /// <summary>
        /// Loads on first read; the setter only clears the cache when given null.
        /// </summary>
        public FileListView8 FileWebUrlIes
        {
            get
            {
                if (fileWebUrlIes == null)
                    LoadFileWebUrlIes();
                return fileWebUrlIes;
            }

            set
            {
                if (value == null)
                    fileWebUrlIes = null;
            }
        }

        /// <summary>
        /// Uses the page's document settings when there is a page, and otherwise 20 and 50.
        /// </summary>
        public void LoadFileWebUrlIes()
        {
            if (Page != null && Page.Document != null)
                LoadFileWebUrlIes(Page.Document.WindowOffset, Page.Document.CurrentPageIndex, false);
            else
                LoadFileWebUrlIes(20, 50, false);
        }

        /// <summary>
        /// Unlike the other synchronous loaders, it only creates and sizes the view. It takes no
        /// items from the record and calls no Reload, and Refresh only bypasses the cached-view
        /// check.
        /// </summary>
        public void LoadFileWebUrlIes(int windowSize, int pageSize, bool Refresh)
        {
            if (!Refresh && fileWebUrlIes != null)
                return;

            if (fileWebUrlIes == null)
                fileWebUrlIes = new FileListView8();

            // windowSize sets CurrentPageIndex5 and MinPages together, only when CurrentPageIndex5
            // differs.
            if (fileWebUrlIes.CurrentPageIndex5 != windowSize)
            {
                fileWebUrlIes.CurrentPageIndex5 = windowSize;
                fileWebUrlIes.MinPages = windowSize;
            }

            // pageSize is stored as CurrentPageIndex.
            if (fileWebUrlIes.CurrentPageIndex != pageSize)
                fileWebUrlIes.CurrentPageIndex = pageSize;

        }

        /// <summary>
        /// Asynchronous form with the same defaults.
        /// </summary>
        public System.IAsyncResult BeginLoadFileWebUrlIes(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            if (Page != null && Page.Document != null)
                return BeginLoadFileWebUrlIes(Page.Document.WindowOffset, Page.Document.CurrentPageIndex, false, dispatcher, callback, state);
            else
                return BeginLoadFileWebUrlIes(20, 50, false, dispatcher, callback, state);
        }

        /// <summary>
        /// Same Begin pattern. The background part only creates and sizes the view, and Reload
        /// happens in EndLoadFileWebUrlIes.
        /// </summary>
        public System.IAsyncResult BeginLoadFileWebUrlIes(int windowSize, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            if (!Refresh && fileWebUrlIes != null)
            {
                if (callback != null)
                {
                    var lret = new CompletedAsyncResult();
                    lret.AsyncState = state;
                    callback(lret);
                }
                return null;
            }

            // Shared dispatcher field.
            loadDispatcher = dispatcher;
            bool fileWebUrlIesSkipped = false;
            System.Action act = delegate
            {
                fileWebUrlIesCompleted = false;
                // Same item-wide lock.
                lock (this)
                {
                    if (fileWebUrlIesCompleted)
                    {
                        var lret = new CompletedAsyncResult();
                        lret.AsyncState = state;
                        fileWebUrlIesSkipped = true;
                        EndLoadFileWebUrlIes(lret, callback);
                        return;
                    }
                    // A fresh view is created on the dispatcher's thread.
                    dispatcher.Invoke(new Action(() => { fileWebUrlIes = new FileListView8(); }), null);

                    if (fileWebUrlIes.CurrentPageIndex5 != windowSize)
                    {
                        fileWebUrlIes.CurrentPageIndex5 = windowSize;
                        fileWebUrlIes.MinPages = windowSize;
                    }

                    if (fileWebUrlIes.CurrentPageIndex != pageSize)
                        fileWebUrlIes.CurrentPageIndex = pageSize;

                }
            };
            AsyncCallback completed = delegate(System.IAsyncResult ar)
            {
                if (!fileWebUrlIesSkipped) EndLoadFileWebUrlIes(ar, callback);
            };
            // Queued on the thread pool.
            return act.BeginInvoke(completed, state);
        }

        /// <summary>
        /// Marks the load complete, marshals to loadDispatcher, reloads and calls back.
        /// </summary>
        public void EndLoadFileWebUrlIes(System.IAsyncResult result, System.AsyncCallback callback)
        {
            fileWebUrlIesCompleted = true;
            if (!loadDispatcher.CheckAccess())
            {
                loadDispatcher.Invoke(new AsyncInvoker(EndLoadFileWebUrlIes), new object[] { result, callback });
                return;
            }
            // This is the only place that reloads this view.
            fileWebUrlIes.Reload();
            if (callback != null)
                callback(result);

        }

        /// <summary>
        /// Adds nothing to the base children.
        /// </summary>
        protected override IDocumentEntity[] BaseChildren
        {
            get
            {
                return base.BaseChildren;
            }
        }

        /// <summary>
        /// Items of this type report true here regardless of state.
        /// </summary>
        public override bool IsReadOnly2
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gathers documents from every related collection: each filter view's data source, the
        /// page results and both graph views, then FileWebUrlIes when the sync view is not
        /// initialized, then file handlers and hyperlinks. Reading these properties loads any
        /// collection not loaded yet.
        /// </summary>
        public override IDocumentEntity[] Siblings
        {
            get
            {
                var list = new List<IPagedDocument>();
                // Reading Filters builds the view list on first use.
                foreach (var view in Filters)
                    list.Add(view.DataSource);
                var sets = new IPagedDocument[] { PageResults, WebUrlGraphFileIds, WebUrlGraphReferenceIds };
                // Union drops duplicate references, so a view whose DataSource is already one of
                // the three sets contributes once.
                var ret = list.Union(sets).ToArray();
                var lret = new List<IDocumentEntity>();
                foreach (var gret in ret)
                    lret.AddRange(gret.GetDocuments());
                // Included only before sync initialization, matching the view that Filters
                // registers under the same condition.
                if (!FileSystemSyncView.IsInitialized)
                {
                    var ignore_pre_cached_sets = new IPagedDocument[] { FileWebUrlIes };
                    foreach (var gret in ignore_pre_cached_sets)
                        lret.AddRange(gret.GetDocuments());
                }
                // These two are appended after the union and are not deduplicated against filter
                // data sources.
                lret.AddRange(FileHandlers.GetDocuments());
                lret.AddRange(HyperLinks.GetDocuments());
                return lret.ToArray();
            }
        }

        /// <summary>
        /// Cached filter list; null until Filters is first read.
        /// </summary>
        PageHost[] filters = null;

        /// <summary>
        /// On first read it copies the base filters and appends one inactive ChildView per
        /// collection. Each identifier matches a case in the Select family.
        /// </summary>
        public override PageHost[] Filters
        {
            get
            {
                if (filters == null)
                {
                    var list = new List<PageHost>(base.Filters);
                    // Views come from ChildViewFactory when one is set, otherwise plain ChildView
                    // instances.
                    ChildView view = FileSystemSyncView.ChildViewFactory == null ? new ChildView() : FileSystemSyncView.ChildViewFactory.Create();
                    // Source and target kinds match for the first four views; FileHandlers and
                    // HyperLinks use different target kinds.
                    view.SourceKind = RecordKind.Value25;
                    view.TargetKind = RecordKind.Value25;
                    view.Identifier = "FileCustomWebUrlHandlers";
                    // Each view starts inactive.
                    view.IsActive = false;
                    list.Add(view);
                    view = FileSystemSyncView.ChildViewFactory == null ? new ChildView() : FileSystemSyncView.ChildViewFactory.Create();
                    view.SourceKind = RecordKind.Value61;
                    view.TargetKind = RecordKind.Value61;
                    view.Identifier = "WebUrlGraph_FileIDs";
                    view.IsActive = false;
                    list.Add(view);
                    view = FileSystemSyncView.ChildViewFactory == null ? new ChildView() : FileSystemSyncView.ChildViewFactory.Create();
                    view.SourceKind = RecordKind.Value61;
                    view.TargetKind = RecordKind.Value61;
                    view.Identifier = "WebUrlGraph_ReferenceIDs";
                    view.IsActive = false;
                    list.Add(view);
                    // Tested only when the list is first built. A later change of IsInitialized
                    // affects the list only after Filters is reset to null.
                    if (!FileSystemSyncView.IsInitialized)
                    {
                        view = FileSystemSyncView.ChildViewFactory == null ? new ChildView() : FileSystemSyncView.ChildViewFactory.Create();
                        view.SourceKind = RecordKind.Value45;
                        view.TargetKind = RecordKind.Value45;
                        view.Identifier = "FileWebUrlIEs";
                        view.IsActive = false;
                        list.Add(view);
                    }
                    view = FileSystemSyncView.ChildViewFactory == null ? new ChildView() : FileSystemSyncView.ChildViewFactory.Create();
                    view.SourceKind = RecordKind.Value71;
                    // The file-handler view maps Value71 onto Value10.
                    view.TargetKind = RecordKind.Value10;
                    view.Identifier = "FileHandlers";
                    view.IsActive = false;
                    list.Add(view);
                    view = FileSystemSyncView.ChildViewFactory == null ? new ChildView() : FileSystemSyncView.ChildViewFactory.Create();
                    view.SourceKind = RecordKind.Value86;
                    // The hyperlink view maps Value86 onto Value44.
                    view.TargetKind = RecordKind.Value44;
                    view.Identifier = "HyperLinks";
                    view.IsActive = false;
                    list.Add(view);
                    // Cached until the setter is given null.
                    filters = list.ToArray();
                }
                return filters;
            }

            // Only null is accepted; it forces a rebuild on the next read.
            set
            {
                if (value == null)
                    filters = null;
            }
        }

        /// <summary>
        /// For each identifier it notifies the document, drops the cache on Refresh, loads
        /// synchronously with the view's WindowOffset and CurrentPageIndex, binds the view and
        /// returns the documents. For known names host must be a ChildView, because view is read
        /// before its null check.
        /// </summary>
        public override IDocumentEntity[] Select(PageHost host, string name, bool Refresh)
        {
            ChildView view = host as ChildView;
            switch (name)
            {
                // When Page is set, its Document must be non-null.
                case "FileCustomWebUrlHandlers":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        // Dropping the cache forces the loader to build a new view and flag the
                        // record.
                        if (Refresh)
                            pageResults = null;
                        LoadPageResults(view.WindowOffset, view.CurrentPageIndex, Refresh);
                        if (view != null)
                            view.DataSource = PageResults;
                        // Page results expose GetItems; the other collections use GetDocuments.
                        var lret = PageResults.GetItems();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                // Same sequence for the file-ID view.
                case "WebUrlGraph_FileIDs":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            webUrlGraphFileIds = null;
                        LoadWebUrlGraphFileIds(view.WindowOffset, view.CurrentPageIndex, Refresh);
                        if (view != null)
                            view.DataSource = WebUrlGraphFileIds;
                        var lret = WebUrlGraphFileIds.GetDocuments();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                // Same sequence for the reference-ID view.
                case "WebUrlGraph_ReferenceIDs":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            webUrlGraphReferenceIds = null;
                        LoadWebUrlGraphReferenceIds(view.WindowOffset, view.CurrentPageIndex, Refresh);
                        if (view != null)
                            view.DataSource = WebUrlGraphReferenceIds;
                        var lret = WebUrlGraphReferenceIds.GetDocuments();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                // Answers only before sync initialization, and returns null afterwards.
                case "FileWebUrlIEs":
                    {
                        if (!FileSystemSyncView.IsInitialized)
                        {
                            if (Page != null)
                                Page.Document.OnSourceChanged();
                            if (Refresh)
                                fileWebUrlIes = null;
                            LoadFileWebUrlIes(view.WindowOffset, view.CurrentPageIndex, Refresh);
                            if (view != null)
                                view.DataSource = FileWebUrlIes;
                            var lret = FileWebUrlIes.GetDocuments();
                            if (Page != null)
                                Page.Document.OnDataLoaded();
                            return lret;
                        }
                        return null;
                    }
                // No document notifications for this case; the cache is cleared through the
                // property setter.
                case "FileHandlers":
                    {
                        if (Refresh)
                            FileHandlers = null;
                        LoadFileHandlers(view.WindowOffset, view.CurrentPageIndex, Refresh);
                        if (view != null)
                            view.DataSource = FileHandlers;
                        return FileHandlers.GetDocuments();
                    }
                // Same as FileHandlers, for hyperlinks.
                case "HyperLinks":
                    {
                        if (Refresh)
                            HyperLinks = null;
                        LoadHyperLinks(view.WindowOffset, view.CurrentPageIndex, Refresh);
                        if (view != null)
                            view.DataSource = HyperLinks;
                        return HyperLinks.GetDocuments();
                    }
                default:
                    // Passes the cast view, which is null when host is not a ChildView, and not
                    // host itself.
                    return base.Select(view, name, Refresh);
            }
        }

        /// <summary>
        /// Same routing as Select, but it starts the matching Begin loader and returns its
        /// IAsyncResult. That result is null when the cache already served the callback, or for
        /// FileWebUrlIEs after initialization. OnDataLoaded is not raised here.
        /// </summary>
        public override System.IAsyncResult BeginSelect(PageHost host, string name, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            ChildView view = host as ChildView;
            switch (name)
            {
                // Notifies the document and drops the cache on Refresh before starting the load.
                case "FileCustomWebUrlHandlers":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            pageResults = null;
                        return BeginLoadPageResults(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                    }
                case "WebUrlGraph_FileIDs":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            webUrlGraphFileIds = null;
                        return BeginLoadWebUrlGraphFileIds(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                    }
                case "WebUrlGraph_ReferenceIDs":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            webUrlGraphReferenceIds = null;
                        return BeginLoadWebUrlGraphReferenceIds(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                    }
                // Null once the sync view is initialized, and no callback is invoked then.
                case "FileWebUrlIEs":
                    {
                        if (!FileSystemSyncView.IsInitialized)
                        {
                            if (Page != null)
                                Page.Document.OnSourceChanged();
                            if (Refresh)
                                fileWebUrlIes = null;
                            return BeginLoadFileWebUrlIes(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                        }
                        return null;
                    }
                // No document notifications for this case.
                case "FileHandlers":
                    {
                        if (Refresh)
                            FileHandlers = null;
                        return BeginLoadFileHandlers(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                    }
                case "HyperLinks":
                    {
                        if (Refresh)
                            HyperLinks = null;
                        return BeginLoadHyperLinks(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                    }
                default:
                    // Unknown names go to the base class with the cast view.
                    return base.BeginSelect(view, name, Refresh, dispatcher, callback, state);
            }
        }

        /// <summary>
        /// Returns what is already there without explicit loading. Refresh is ignored for known
        /// names, and the property getters load with the page's or the default sizes only if the
        /// cache is empty.
        /// </summary>
        public override IDocumentEntity[] Collect(PageHost host, string name, bool Refresh)
        {
            ChildView view = host as ChildView;
            switch (name)
            {
                // Binds the view and raises OnDataLoaded, but not OnSourceChanged.
                case "FileCustomWebUrlHandlers":
                    {
                        if (view != null)
                            view.DataSource = PageResults;
                        var lret = PageResults.GetItems();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                case "WebUrlGraph_FileIDs":
                    {
                        if (view != null)
                            view.DataSource = WebUrlGraphFileIds;
                        var lret = WebUrlGraphFileIds.GetDocuments();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                case "WebUrlGraph_ReferenceIDs":
                    {
                        if (view != null)
                            view.DataSource = WebUrlGraphReferenceIds;
                        var lret = WebUrlGraphReferenceIds.GetDocuments();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                // Null once the sync view is initialized.
                case "FileWebUrlIEs":
                    {
                        if (!FileSystemSyncView.IsInitialized)
                        {
                            if (view != null)
                                view.DataSource = FileWebUrlIes;
                            var lret = FileWebUrlIes.GetDocuments();
                            if (Page != null)
                                Page.Document.OnDataLoaded();
                            return lret;
                        }
                        return null;
                    }
                // Binds and returns with no document notifications.
                case "FileHandlers":
                    {
                        if (view != null)
                            view.DataSource = FileHandlers;
                        return FileHandlers.GetDocuments();
                    }
                case "HyperLinks":
                    {
                        if (view != null)
                            view.DataSource = HyperLinks;
                        return HyperLinks.GetDocuments();
                    }
                default:
                    // Unknown names go to the base class.
                    return base.Collect(view, name, Refresh);
            }
        }

        /// <summary>
        /// Same load sequence as Select, but returns page sources: GetPages for page results and
        /// GetAllPages for the others.
        /// </summary>
        public override IPageSource[] Search(PageHost host, string name, bool Refresh)
        {
            ChildView view = host as ChildView;
            switch (name)
            {
                // Notifies the document, optionally drops the cache, then loads with the view's
                // settings.
                case "FileCustomWebUrlHandlers":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            pageResults = null;
                        LoadPageResults(view.WindowOffset, view.CurrentPageIndex, Refresh);
                        if (view != null)
                            view.DataSource = PageResults;
                        // Pages rather than items are returned.
                        var lret = PageResults.GetPages();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                case "WebUrlGraph_FileIDs":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            webUrlGraphFileIds = null;
                        LoadWebUrlGraphFileIds(view.WindowOffset, view.CurrentPageIndex, Refresh);
                        if (view != null)
                            view.DataSource = WebUrlGraphFileIds;
                        var lret = WebUrlGraphFileIds.GetAllPages();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                case "WebUrlGraph_ReferenceIDs":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            webUrlGraphReferenceIds = null;
                        LoadWebUrlGraphReferenceIds(view.WindowOffset, view.CurrentPageIndex, Refresh);
                        if (view != null)
                            view.DataSource = WebUrlGraphReferenceIds;
                        var lret = WebUrlGraphReferenceIds.GetAllPages();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                // Null once the sync view is initialized.
                case "FileWebUrlIEs":
                    {
                        if (!FileSystemSyncView.IsInitialized)
                        {
                            if (Page != null)
                                Page.Document.OnSourceChanged();
                            if (Refresh)
                                fileWebUrlIes = null;
                            LoadFileWebUrlIes(view.WindowOffset, view.CurrentPageIndex, Refresh);
                            if (view != null)
                                view.DataSource = FileWebUrlIes;
                            var lret = FileWebUrlIes.GetAllPages();
                            if (Page != null)
                                Page.Document.OnDataLoaded();
                            return lret;
                        }
                        return null;
                    }
                // No document notifications for this case.
                case "FileHandlers":
                    {
                        if (Refresh)
                            FileHandlers = null;
                        LoadFileHandlers(view.WindowOffset, view.CurrentPageIndex, Refresh);
                        if (view != null)
                            view.DataSource = FileHandlers;
                        return FileHandlers.GetAllPages();
                    }
                case "HyperLinks":
                    {
                        if (Refresh)
                            HyperLinks = null;
                        LoadHyperLinks(view.WindowOffset, view.CurrentPageIndex, Refresh);
                        if (view != null)
                            view.DataSource = HyperLinks;
                        return HyperLinks.GetAllPages();
                    }
                default:
                    // Unknown names go to the base class.
                    return base.Search(view, name, Refresh);
            }
        }

        /// <summary>
        /// Same asynchronous routing as BeginSelect; the returned pages come later through the
        /// loader's callback.
        /// </summary>
        public override System.IAsyncResult BeginSearch(PageHost host, string name, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            ChildView view = host as ChildView;
            switch (name)
            {
                case "FileCustomWebUrlHandlers":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            pageResults = null;
                        return BeginLoadPageResults(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                    }
                case "WebUrlGraph_FileIDs":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            webUrlGraphFileIds = null;
                        return BeginLoadWebUrlGraphFileIds(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                    }
                case "WebUrlGraph_ReferenceIDs":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            webUrlGraphReferenceIds = null;
                        return BeginLoadWebUrlGraphReferenceIds(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                    }
                // Null once the sync view is initialized.
                case "FileWebUrlIEs":
                    {
                        if (!FileSystemSyncView.IsInitialized)
                        {
                            if (Page != null)
                                Page.Document.OnSourceChanged();
                            if (Refresh)
                                fileWebUrlIes = null;
                            return BeginLoadFileWebUrlIes(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                        }
                        return null;
                    }
                case "FileHandlers":
                    {
                        if (Refresh)
                            FileHandlers = null;
                        return BeginLoadFileHandlers(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                    }
                case "HyperLinks":
                    {
                        if (Refresh)
                            HyperLinks = null;
                        return BeginLoadHyperLinks(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                    }
                default:
                    // Unknown names go to the base class.
                    return base.BeginSearch(view, name, Refresh, dispatcher, callback, state);
            }
        }

        /// <summary>
        /// Page-returning counterpart of Collect: it binds and returns pages without explicit
        /// loading, and Refresh is ignored for known names.
        /// </summary>
        public override IPageSource[] Lookup(PageHost host, string name, bool Refresh)
        {
            ChildView view = host as ChildView;
            switch (name)
            {
                case "FileCustomWebUrlHandlers":
                    {
                        // Getting PageResults loads it with the page's or default sizes if it is
                        // not cached.
                        if (view != null)
                            view.DataSource = PageResults;
                        var lret = PageResults.GetPages();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                case "WebUrlGraph_FileIDs":
                    {
                        if (view != null)
                            view.DataSource = WebUrlGraphFileIds;
                        var lret = WebUrlGraphFileIds.GetAllPages();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                case "WebUrlGraph_ReferenceIDs":
                    {
                        if (view != null)
                            view.DataSource = WebUrlGraphReferenceIds;
                        var lret = WebUrlGraphReferenceIds.GetAllPages();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                // Null once the sync view is initialized.
                case "FileWebUrlIEs":
                    {
                        if (!FileSystemSyncView.IsInitialized)
                        {
                            if (view != null)
                                view.DataSource = FileWebUrlIes;
                            var lret = FileWebUrlIes.GetAllPages();
                            if (Page != null)
                                Page.Document.OnDataLoaded();
                            return lret;
                        }
                        return null;
                    }
                case "FileHandlers":
                    {
                        if (view != null)
                            view.DataSource = FileHandlers;
                        return FileHandlers.GetAllPages();
                    }
                case "HyperLinks":
                    {
                        if (view != null)
                            view.DataSource = HyperLinks;
                        return HyperLinks.GetAllPages();
                    }
                default:
                    // Unknown names go to the base class.
                    return base.Lookup(view, name, Refresh);
            }
        }

        /// <summary>
        /// Same load sequence as Search, but returns the current window of pages: GetPendingPages,
        /// GetPagesWindow, or GetDisplayPages for FileWebUrlIes.
        /// </summary>
        public override IPageSource[] Resolve(PageHost host, string name, bool Refresh)
        {
            ChildView view = host as ChildView;
            switch (name)
            {
                case "FileCustomWebUrlHandlers":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            pageResults = null;
                        LoadPageResults(view.WindowOffset, view.CurrentPageIndex, Refresh);
                        if (view != null)
                            view.DataSource = PageResults;
                        // Pending pages rather than all pages are returned.
                        var lret = PageResults.GetPendingPages();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                case "WebUrlGraph_FileIDs":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            webUrlGraphFileIds = null;
                        LoadWebUrlGraphFileIds(view.WindowOffset, view.CurrentPageIndex, Refresh);
                        if (view != null)
                            view.DataSource = WebUrlGraphFileIds;
                        var lret = WebUrlGraphFileIds.GetPagesWindow();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                case "WebUrlGraph_ReferenceIDs":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            webUrlGraphReferenceIds = null;
                        LoadWebUrlGraphReferenceIds(view.WindowOffset, view.CurrentPageIndex, Refresh);
                        if (view != null)
                            view.DataSource = WebUrlGraphReferenceIds;
                        var lret = WebUrlGraphReferenceIds.GetPagesWindow();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                // Null once the sync view is initialized.
                case "FileWebUrlIEs":
                    {
                        if (!FileSystemSyncView.IsInitialized)
                        {
                            if (Page != null)
                                Page.Document.OnSourceChanged();
                            if (Refresh)
                                fileWebUrlIes = null;
                            LoadFileWebUrlIes(view.WindowOffset, view.CurrentPageIndex, Refresh);
                            if (view != null)
                                view.DataSource = FileWebUrlIes;
                            var lret = FileWebUrlIes.GetDisplayPages();
                            if (Page != null)
                                Page.Document.OnDataLoaded();
                            return lret;
                        }
                        return null;
                    }
                // No document notifications for this case.
                case "FileHandlers":
                    {
                        if (Refresh)
                            FileHandlers = null;
                        LoadFileHandlers(view.WindowOffset, view.CurrentPageIndex, Refresh);
                        if (view != null)
                            view.DataSource = FileHandlers;
                        return FileHandlers.GetPagesWindow();
                    }
                case "HyperLinks":
                    {
                        if (Refresh)
                            HyperLinks = null;
                        LoadHyperLinks(view.WindowOffset, view.CurrentPageIndex, Refresh);
                        if (view != null)
                            view.DataSource = HyperLinks;
                        return HyperLinks.GetPagesWindow();
                    }
                default:
                    // Unknown names go to the base class.
                    return base.Resolve(view, name, Refresh);
            }
        }

        /// <summary>
        /// Same asynchronous routing as BeginSelect and BeginSearch.
        /// </summary>
        public override System.IAsyncResult BeginResolve(PageHost host, string name, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            ChildView view = host as ChildView;
            switch (name)
            {
                case "FileCustomWebUrlHandlers":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            pageResults = null;
                        return BeginLoadPageResults(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                    }
                case "WebUrlGraph_FileIDs":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            webUrlGraphFileIds = null;
                        return BeginLoadWebUrlGraphFileIds(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                    }
                case "WebUrlGraph_ReferenceIDs":
                    {
                        if (Page != null)
                            Page.Document.OnSourceChanged();
                        if (Refresh)
                            webUrlGraphReferenceIds = null;
                        return BeginLoadWebUrlGraphReferenceIds(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                    }
                // Null once the sync view is initialized.
                case "FileWebUrlIEs":
                    {
                        if (!FileSystemSyncView.IsInitialized)
                        {
                            if (Page != null)
                                Page.Document.OnSourceChanged();
                            if (Refresh)
                                fileWebUrlIes = null;
                            return BeginLoadFileWebUrlIes(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                        }
                        return null;
                    }
                case "FileHandlers":
                    {
                        if (Refresh)
                            FileHandlers = null;
                        return BeginLoadFileHandlers(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                    }
                case "HyperLinks":
                    {
                        if (Refresh)
                            HyperLinks = null;
                        return BeginLoadHyperLinks(view.WindowOffset, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
                    }
                default:
                    // Unknown names go to the base class.
                    return base.BeginResolve(view, name, Refresh, dispatcher, callback, state);
            }
        }

        /// <summary>
        /// Non-loading counterpart of Resolve: it binds and returns the current window of pages
        /// from what is cached or lazily loaded.
        /// </summary>
        public override IPageSource[] Find(PageHost host, string name, bool Refresh)
        {
            ChildView view = host as ChildView;
            switch (name)
            {
                case "FileCustomWebUrlHandlers":
                    {
                        if (view != null)
                            view.DataSource = PageResults;
                        var lret = PageResults.GetPendingPages();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                case "WebUrlGraph_FileIDs":
                    {
                        if (view != null)
                            view.DataSource = WebUrlGraphFileIds;
                        var lret = WebUrlGraphFileIds.GetPagesWindow();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                case "WebUrlGraph_ReferenceIDs":
                    {
                        if (view != null)
                            view.DataSource = WebUrlGraphReferenceIds;
                        var lret = WebUrlGraphReferenceIds.GetPagesWindow();
                        if (Page != null)
                            Page.Document.OnDataLoaded();
                        return lret;
                    }
                // Null once the sync view is initialized.
                case "FileWebUrlIEs":
                    {
                        if (!FileSystemSyncView.IsInitialized)
                        {
                            if (view != null)
                                view.DataSource = FileWebUrlIes;
                            var lret = FileWebUrlIes.GetDisplayPages();
                            if (Page != null)
                                Page.Document.OnDataLoaded();
                            return lret;
                        }
                        return null;
                    }
                case "FileHandlers":
                    {
                        if (view != null)
                            view.DataSource = FileHandlers;
                        return FileHandlers.GetPagesWindow();
                    }
                case "HyperLinks":
                    {
                        if (view != null)
                            view.DataSource = HyperLinks;
                        return HyperLinks.GetPagesWindow();
                    }
                default:
                    // Unknown names go to the base class.
                    return base.Find(view, name, Refresh);
            }
        }

        /// <summary>
        /// Moves the named collection's window forward by its own size and returns the pages now
        /// visible. It returns an empty array when the collection cannot move, and null when the
        /// shift reports failure.
        /// </summary>
        public override IPageSource[] FindByName(string name)
        {
            // Starts true, so a collection that cannot move returns an empty array rather than
            // null.
            var _function_return_value = true;
            switch (name)
            {
                case "FileCustomWebUrlHandlers":
                    {
                        var list = new List<IPageSource>();
                        // For example, with LeadingPages 20 the window shifts by +20 and the
                        // selected groups are collected.
                        if (PageResults.CanGoToNextPage)
                        {
                            PageResults.ShiftWindowSynced(PageResults.LeadingPages, out _function_return_value);
                            if (_function_return_value)
                            {
                                foreach (SortableItemList20 group in PageResults.SelectedGroups)
                                {
                                    IPageSource source = group;
                                    list.Add(source);
                                }
                            }
                        }
                        // The out flag from the shift decides between the collected pages and
                        // null.
                        return _function_return_value ? list.ToArray() : null;
                    }
                case "WebUrlGraph_FileIDs":
                    {
                        var list = new List<IPageSource>();
                        // The move is gated on CanUndo, and the shift uses WindowOffset as its
                        // step.
                        if (WebUrlGraphFileIds.CanUndo)
                        {
                            WebUrlGraphFileIds.ShiftWindowLocked(WebUrlGraphFileIds.WindowOffset, out _function_return_value);
                            if (_function_return_value)
                            {
                                foreach (SortableItemList11 group in WebUrlGraphFileIds.VisiblePages)
                                {
                                    IPageSource source = group;
                                    list.Add(source);
                                }
                            }
                        }
                        return _function_return_value ? list.ToArray() : null;
                    }
                case "WebUrlGraph_ReferenceIDs":
                    {
                        var list = new List<IPageSource>();
                        // Same forward move for the reference-ID view.
                        if (WebUrlGraphReferenceIds.CanUndo)
                        {
                            WebUrlGraphReferenceIds.ShiftWindowLocked(WebUrlGraphReferenceIds.WindowOffset, out _function_return_value);
                            if (_function_return_value)
                            {
                                foreach (SortableItemList11 group in WebUrlGraphReferenceIds.VisiblePages)
                                {
                                    IPageSource source = group;
                                    list.Add(source);
                                }
                            }
                        }
                        return _function_return_value ? list.ToArray() : null;
                    }
                case "FileWebUrlIEs":
                    {
                        // Returns null before touching the property, so the view is never loaded
                        // after initialization.
                        if (FileSystemSyncView.IsInitialized)
                            return null;
                        var list = new List<IPageSource>();
                        if (FileWebUrlIes.CanUndo)
                        {
                            // Steps by CurrentPageIndex5 and collects DisplayPages.
                            FileWebUrlIes.ShiftPageWindow(FileWebUrlIes.CurrentPageIndex5, out _function_return_value);
                            if (_function_return_value)
                            {
                                foreach (DocumentPage entry in FileWebUrlIes.DisplayPages)
                                {
                                    IPageSource source = entry;
                                    list.Add(source);
                                }
                            }
                        }
                        return _function_return_value ? list.ToArray() : null;
                    }
                case "FileHandlers":
                    {
                        var list = new List<IPageSource>();
                        // Same forward move for the file handlers.
                        if (FileHandlers.CanUndo)
                        {
                            FileHandlers.ShiftWindowLocked(FileHandlers.WindowOffset, out _function_return_value);
                            if (_function_return_value)
                            {
                                foreach (SortableItemList13 group in FileHandlers.VisiblePages)
                                {
                                    IPageSource source = group;
                                    list.Add(source);
                                }
                            }
                        }
                        return _function_return_value ? list.ToArray() : null;
                    }
                case "HyperLinks":
                    {
                        var list = new List<IPageSource>();
                        // Same forward move for the hyperlinks, collecting ListingPage entries.
                        if (HyperLinks.CanUndo)
                        {
                            HyperLinks.ShiftWindowLocked(HyperLinks.WindowOffset, out _function_return_value);
                            if (_function_return_value)
                            {
                                foreach (ListingPage entry in HyperLinks.VisiblePages)
                                {
                                    IPageSource source = entry;
                                    list.Add(source);
                                }
                            }
                        }
                        return _function_return_value ? list.ToArray() : null;
                    }
                default:
                    // Unknown names go to the base class.
                    return base.FindByName(name);
            }
        }

        /// <summary>
        /// Backward counterpart of FindByName: it shifts by the negated window size and returns the
        /// visible pages, an empty array when it cannot move, or null on failure.
        /// </summary>
        public override IPageSource[] FindByPath(string name)
        {
            // Starts true, so an unmoved collection yields an empty array.
            var _function_return_value = true;
            switch (name)
            {
                case "FileCustomWebUrlHandlers":
                    {
                        var list = new List<IPageSource>();
                        if (PageResults.CanGoToPreviousPage)
                        {
                            // For example, with LeadingPages 20 the window shifts by -20.
                            PageResults.ShiftWindowSynced(-PageResults.LeadingPages, out _function_return_value);
                            if (_function_return_value)
                            {
                                foreach (SortableItemList20 group in PageResults.SelectedGroups)
                                {
                                    IPageSource source = group;
                                    list.Add(source);
                                }
                            }
                        }
                        return _function_return_value ? list.ToArray() : null;
                    }
                case "WebUrlGraph_FileIDs":
                    {
                        var list = new List<IPageSource>();
                        // The backward move is gated on CanRedo, and the shift uses the negated
                        // WindowOffset.
                        if (WebUrlGraphFileIds.CanRedo)
                        {
                            WebUrlGraphFileIds.ShiftWindowLocked(-WebUrlGraphFileIds.WindowOffset, out _function_return_value);
                            if (_function_return_value)
                            {
                                foreach (SortableItemList11 group in WebUrlGraphFileIds.VisiblePages)
                                {
                                    IPageSource source = group;
                                    list.Add(source);
                                }
                            }
                        }
                        return _function_return_value ? list.ToArray() : null;
                    }
                case "WebUrlGraph_ReferenceIDs":
                    {
                        var list = new List<IPageSource>();
                        // Same backward move for the reference-ID view.
                        if (WebUrlGraphReferenceIds.CanRedo)
                        {
                            WebUrlGraphReferenceIds.ShiftWindowLocked(-WebUrlGraphReferenceIds.WindowOffset, out _function_return_value);
                            if (_function_return_value)
                            {
                                foreach (SortableItemList11 group in WebUrlGraphReferenceIds.VisiblePages)
                                {
                                    IPageSource source = group;
                                    list.Add(source);
                                }
                            }
                        }
                        return _function_return_value ? list.ToArray() : null;
                    }
                case "FileWebUrlIEs":
                    {
                        // Null after initialization, without loading the view.
                        if (FileSystemSyncView.IsInitialized)
                            return null;
                        var list = new List<IPageSource>();
                        if (FileWebUrlIes.CanRedo)
                        {
                            // Steps back by CurrentPageIndex5.
                            FileWebUrlIes.ShiftPageWindow(-FileWebUrlIes.CurrentPageIndex5, out _function_return_value);
                            if (_function_return_value)
                            {
                                foreach (DocumentPage entry in FileWebUrlIes.DisplayPages)
                                {
                                    IPageSource source = entry;
                                    list.Add(source);
                                }
                            }
                        }
                        return _function_return_value ? list.ToArray() : null;
                    }
                case "FileHandlers":
                    {
                        var list = new List<IPageSource>();
                        // Same backward move for the file handlers.
                        if (FileHandlers.CanRedo)
                        {
                            FileHandlers.ShiftWindowLocked(-FileHandlers.WindowOffset, out _function_return_value);
                            if (_function_return_value)
                            {
                                foreach (SortableItemList13 group in FileHandlers.VisiblePages)
                                {
                                    IPageSource source = group;
                                    list.Add(source);
                                }
                            }
                        }
                        return _function_return_value ? list.ToArray() : null;
                    }
                case "HyperLinks":
                    {
                        var list = new List<IPageSource>();
                        // Same backward move for the hyperlinks.
                        if (HyperLinks.CanRedo)
                        {
                            HyperLinks.ShiftWindowLocked(-HyperLinks.WindowOffset, out _function_return_value);
                            if (_function_return_value)
                            {
                                foreach (ListingPage entry in HyperLinks.VisiblePages)
                                {
                                    IPageSource source = entry;
                                    list.Add(source);
                                }
                            }
                        }
                        return _function_return_value ? list.ToArray() : null;
                    }
                default:
                    // Unknown names go to the base class.
                    return base.FindByPath(name);
            }
        }
    }
}
