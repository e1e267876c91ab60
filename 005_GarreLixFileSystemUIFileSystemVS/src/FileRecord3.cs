/*
 * Wraps a file record as a WPF view item: the record's string field __423359324 is mirrored into a
 * dependency property, and the record's change events are relayed to this item's listeners.
 * Assigning DataContext subscribes OnEntityPropertyChanged to a FileRecord23. While the record is
 * deferred, that handler passes events on directly; otherwise it updates the property through
 * ForwardPropertyChanged on the UI thread. Two child collections, Libraries and Handlers, are
 * built lazily, either synchronously or through BeginLoad methods that finish on a stored
 * dispatcher. The query methods switch on the set names of the two hosts that Filters appends and
 * pass every other name to the base class.
 */
using System;
using System.Threading;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GarreLix;
using GarreLix.FileSystem;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileRecord3 : FileItemView, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// The full flag has no effect; the result is always the base class's display name.
        /// </summary>
        private string GetDisplayName(bool full)
        {
            return base.DisplayName;
        }

        /// <summary>
        /// Routes through GetDisplayName, so overriding the name here means changing that helper,
        /// which today yields exactly base.DisplayName.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return this.GetDisplayName(true);
            }
        }

        /// <summary>
        /// Tree node whose Settings supply paging values. When the node or its Settings is null,
        /// the argument-free load methods fall back to 20 and 50. The query methods call
        /// Settings.Activate and Deactivate only when the node is set.
        /// </summary>
        public TreeNode3 page
        {
            get
            {
                return this.currentPage;
            }
            set
            {
                this.currentPage = value;
            }
        }

        private TreeNode3 currentPage = null;
        /// <summary>
        /// Created once in the constructor, so the identical delegate that was added to a record
        /// can later be removed from it when the binding changes.
        /// </summary>
        private PropertyChangedEventHandler _delChanged = null;
        /// <summary>
        /// Bound record. The DataContext setter stores nothing but a FileRecord23 here, so the many
        /// "as FileRecord23" casts of DataContext below give null only when no record is bound.
        /// </summary>
        private GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23 fileEntity = null;
        /// <summary>
        /// True only while OnEntityChanged clears the dependency property. ClearValue fires the
        /// property's change callback, which reads DataContext, and this flag stops that read from
        /// looking up an entity by key mid-clear.
        /// </summary>
        private bool isResetting = false;
        /// <summary>
        /// Key handed to EntityLoader.LoadEntity when DataContext is read while no record is bound.
        /// </summary>
        private string entityKey = null;
        /// <summary>
        /// Backing delegate list for PropertyChanging, updated only through the compare-exchange
        /// loops in the event accessors.
        /// </summary>
        private PropertyChangingEventHandler propertyChanging = null;
        /// <summary>
        /// Backing delegate list for PropertyChanged. It is raised with either this item or the
        /// record as sender, depending on the path taken.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged = null;
        /// <summary>
        /// Once true, reads of __423359324 on an editable item return the record's value instead of
        /// copying it into the dependency property again.
        /// </summary>
        private bool isValueSynced = false;
        /// <summary>
        /// Dispatcher of the most recent BeginLoadLibraries or BeginLoadHandlers call. It is shared
        /// by both, so a later call of either replaces it for the other's completion step.
        /// </summary>
        private System.Windows.Threading.Dispatcher loadDispatcher = null;
        /// <summary>
        /// Cached library collection; null means the next read of Libraries builds it again.
        /// </summary>
        private FileLibraryViewModel libraries = null;
        /// <summary>
        /// Set by CompleteLibraryLoad on each pass, and reset to false at the start of each
        /// asynchronous library setup.
        /// </summary>
        private bool libraryLoadCompleted = false;
        /// <summary>
        /// Cached handler collection; null means the next read of Handlers builds it again.
        /// </summary>
        private ShellDataQuery handlers = null;
        /// <summary>
        /// Handler counterpart of libraryLoadCompleted, set by CompleteHandlerLoad.
        /// </summary>
        private bool handlerLoadCompleted = false;

        public FileRecord3()
        {
            this._delChanged = new PropertyChangedEventHandler(this.OnEntityPropertyChanged);
        }

        /// <summary>
        /// Goes through the DataContext setter. A FileRecord23 is subscribed and announced at once,
        /// while any other IFileEntry leaves the item unbound.
        /// </summary>
        public FileRecord3(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entity)
            : this()
        {
            this.DataContext = entity;
        }

        public override GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry DataContext
        {
            get
            {
                // An unbound item tries to find its record lazily by entityKey, except during a
                // reset. A record that is found is bound through the setter, which subscribes to
                // it and calls OnEntityChanged.
                if ((this.fileEntity == null) && (!this.isResetting))
                {
                    // With no EntityLoader the null-conditional yields null, and the property
                    // returns null.
                    GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry d = EntityLoader?.LoadEntity(this.entityKey);
                    if ((d != null))
                    {
                        this.DataContext = d;
                    }
                }
                return this.fileEntity;
            }
            set
            {
                // Assigning the record already bound does nothing, so its handler is never
                // attached twice.
                if ((value == this.fileEntity))
                {
                    return;
                }
                // The old record is unsubscribed only when it is being cleared or replaced by a
                // FileRecord23. Assigning some other IFileEntry keeps the old record bound and
                // subscribed.
                if ((this.fileEntity != null) && (value == null || value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23))
                {
                    this.fileEntity.PropertyChanged -= this._delChanged;
                }
                if (value == null) this.fileEntity = null;
                // Only a FileRecord23 is stored and announced. Null releases the record; any other
                // value is not stored.
                if ((value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23))
                {
                    this.fileEntity = (value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23);
                    if ((this.fileEntity != null))
                    {
                        // Subscribed before OnEntityChanged runs, so changes the record reports
                        // from then on reach OnEntityPropertyChanged.
                        this.fileEntity.PropertyChanged += this._delChanged;
                    }
                    this.OnEntityChanged(this.fileEntity);
                }
            }
        }

        /// <summary>
        /// Base handling runs first. The dependency property is then brought in line with the bound
        /// record, or cleared when none is bound, always on the item's own dispatcher thread.
        /// </summary>
        protected override void OnEntityChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry value)
        {
            base.OnEntityChanged(value);
            if ((this.fileEntity != null))
            {
                SendOrPostCallback d = delegate(object v)
                {
                    // Copied only when the record's IsEditable2 is set. SetValue is skipped when
                    // the text already matches.
                    if (this.IsEditable2)
                    {
                        if (((string)(this.GetValue(__423359324Property)) != this.fileEntity.__423359324))
                        {
                            this.SetValue(__423359324Property, this.fileEntity.__423359324);
                        }
                    }
                };
                // Dispatcher.Invoke blocks the calling thread until the delegate has run at
                // Background priority, so the caller sees the updated property when this returns.
                if (!this.Dispatcher.CheckAccess())
                {
                    this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                null});
                }
                else
                {
                    d(null);
                }
            }
            else
            {
                SendOrPostCallback d = delegate(object v)
                {
                    // The change callback fired by ClearValue reads DataContext. With the flag
                    // set, that read returns null instead of loading by key, so the callback
                    // returns early.
                    this.isResetting = true;
                    this.ClearValue(__423359324Property);
                    this.isResetting = false;
                };
                if (!this.Dispatcher.CheckAccess())
                {
                    this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                null});
                }
                else
                {
                    d(null);
                }
            }
            // Loading or clearing an entity is not an edit. FileItemView.IsDirty2 is static and shared
            // by every view, so it is left as is because other items may have raised it.
            this.IsInitializing = false;
        }

        /// <summary>
        /// Handlers are combined into the backing field in a compare-exchange loop. If another
        /// thread changed the field between the read and the write, CompareExchange returns the
        /// newer list and the combine is retried on it, so a concurrent add or remove is not lost.
        /// </summary>
        public override event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler d = this.propertyChanging;
                PropertyChangingEventHandler e;
                do
                {
                    e = d;
                    PropertyChangingEventHandler f = ((PropertyChangingEventHandler)(Delegate.Combine(e, value)));
                    d = System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, f, e);
                }
                while ((d != e));
            }
            // Removal retries the same way. Removing a handler that was never added leaves the
            // list unchanged.
            remove
            {
                PropertyChangingEventHandler d = this.propertyChanging;
                PropertyChangingEventHandler e;
                do
                {
                    e = d;
                    PropertyChangingEventHandler f = ((PropertyChangingEventHandler)(Delegate.Remove(e, value)));
                    d = System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, f, e);
                }
                while ((d != e));
            }
        }

        /// <summary>
        /// A single shared args object with an empty name is reused for every PropertyChanging
        /// raise, so no property name is ever reported and nothing is allocated per call.
        /// </summary>
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);

        /// <summary>
        /// Raised with this item as sender and the shared empty-name args.
        /// </summary>
        protected override void RaisePropertyChanging()
        {
            if ((this.propertyChanging != null))
            {
                this.propertyChanging(this, emptyChangingArgs);
            }
        }

        public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler d = this.propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler e;
                do
                {
                    e = d;
                    System.ComponentModel.PropertyChangedEventHandler f = ((System.ComponentModel.PropertyChangedEventHandler)(Delegate.Combine(e, value)));
                    d = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, f, e);
                }
                while ((d != e));
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler d = this.propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler e;
                do
                {
                    e = d;
                    System.ComponentModel.PropertyChangedEventHandler f = ((System.ComponentModel.PropertyChangedEventHandler)(Delegate.Remove(e, value)));
                    d = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, f, e);
                }
                while ((d != e));
            }
        }

        /// <summary>
        /// Unlike the changing event, this allocates new args carrying the given property name on
        /// each raise.
        /// </summary>
        protected override void RaisePropertyChanged(string propertyName)
        {
            if ((this.propertyChanged != null))
            {
                this.propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Handler attached to the bound record. While the record is deferred, the event is passed
        /// on as is, with the record as sender, and the dependency property is left alone. The
        /// getter of __423359324 and the property's change callback set IsDeferred around their own
        /// writes, so events raised in that window are not copied back into SetValue.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry d = (sender as GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry);
            // The sender must be a RecordBase, since the cast is unchecked.
            if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(d)).IsDeferred)
            {
                if ((this.propertyChanged != null))
                {
                    this.propertyChanged(sender, e);
                }
            }
            else
            {
                // Both forwards run. The base call is explicit because the virtual call on the
                // next line reaches only this override.
                base.ForwardPropertyChanged(d, e);
                this.ForwardPropertyChanged(d, e);
            }
        }

        /// <summary>
        /// On the item's dispatcher thread, copies __423359324 from the bound record into the
        /// dependency property when that is the property named. It then raises PropertyChanged with
        /// the record, not this item, as sender. Other property names are only relayed.
        /// </summary>
        protected override void ForwardPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entity, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SendOrPostCallback d = delegate(object v)
            {
                switch (e.PropertyName)
                {
                    case "__423359324":
                        // Needs a bound record, since fileEntity is read without a null check.
                        // SetValue fires the property's change callback, which, unless it returns
                        // early, writes the same text back through the setter; the setter finds it
                        // equal and only marks IsValueSynced.
                        if (((string)(this.GetValue(__423359324Property)) != this.fileEntity.__423359324))
                        {
                            this.SetValue(__423359324Property, this.fileEntity.__423359324);
                        }
                        break;

                    default:
                        break;

                }
                // Relayed for every property name, including ones this class does not mirror.
                if ((this.propertyChanged != null))
                {
                    this.propertyChanged(entity, e);
                }
            };
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                            null});
            }
            else
            {
                d(null);
            }
        }

        /// <summary>
        /// Same as Create(false): a hidden, non-editable item around a new FileRecord23.
        /// </summary>
        public static FileRecord3 Create()
        {
            return FileRecord3.Create(false);
        }

        /// <summary>
        /// With noEntity false, FileSystemSyncView.IsEnabled must be true or an exception is
        /// thrown; the item gets a new FileRecord23 and starts hidden and not editable. With
        /// noEntity true, nothing is bound until DataContext is assigned or found through
        /// EntityLoader. Either way IsInitializing is true on return.
        /// </summary>
        public static FileRecord3 Create(bool noEntity)
        {
            FileRecord3 d = null;
            if ((noEntity == false))
            {
                if ((FileSystemSyncView.IsEnabled == false))
                {
                    throw new System.Exception("");
                }
                // The constructor binds this record through the DataContext setter, so
                // OnEntityChanged has already run, and set IsInitializing to false, before the
                // flags below are set.
                d = new FileRecord3(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23());
                d.IsVisible = false;
                d.IsEditable = false;
            }
            else
            {
                d = new FileRecord3();
            }
            if ((d != null))
            {
                // Set after construction, because OnEntityChanged resets it to false while
                // binding.
                d.IsInitializing = true;
            }
            return d;
        }

        public override void BeginLoad()
        {
        }

        public override void EndLoad()
        {
        }

        /// <summary>
        /// Every read and write runs on the item's dispatcher thread, because both the dependency
        /// property and the bound record are touched.
        /// </summary>
        public string __423359324
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback d = delegate(object v)
                {
                    // The first read of an editable item that is not yet synced copies the
                    // record's value into the dependency property. Later reads of an editable item
                    // with a record return the record's value directly. All other reads return the
                    // dependency property.
                    if ((this.IsEditable && (!this.IsValueSynced)))
                    {
                        // Needs a bound record at this point. IsDeferred is set while the value is
                        // copied, so change events the record raises meanwhile are relayed as is
                        // by OnEntityPropertyChanged.
                        this.fileEntity.IsDeferred = true;
                        if ((this.fileEntity.__423359324 != null))
                        {
                            string e = this.fileEntity.__423359324;
                            // The synced flag follows the record's IsEditable2. When that is
                            // false, the copy is repeated on every read, e.g. two reads with
                            // IsEditable2 false call SetValue twice.
                            this.IsValueSynced = this.IsEditable2;
                            this.SetValue(__423359324Property, e);
                            this.fileEntity.IsDeferred = false;
                            return e;
                        }
                        else
                        {
                            // A null value in the record is not copied, so the dependency property
                            // keeps what it held, yet the read returns null.
                            this.fileEntity.IsDeferred = false;
                            this.IsValueSynced = this.IsEditable2;
                            return null;
                        }
                    }
                    else
                    {
                        // Reached once synced, or when the item is not editable; only an editable
                        // item with a record reads the record.
                        if ((this.IsEditable && (this.fileEntity != null)))
                        {
                            return this.fileEntity.__423359324;
                        }
                        else
                        {
                            return ((string)(this.GetValue(__423359324Property)));
                        }
                    }
                };
                // From another thread, the value is fetched with a blocking Invoke and cast back
                // from object.
                if (!this.Dispatcher.CheckAccess())
                {
                    return ((string)(this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                null})));
                }
                else
                {
                    return ((string)(d(null)));
                }
            }
            // Needs a bound record. Writes to it only when the text differs, and then sets
            // IsInitializing and the static FileItemView.IsDirty2 to mark an edit.
            set
            {
                SendOrPostCallback d = delegate(object v)
                {
                    if ((this.fileEntity.__423359324 != value))
                    {
                        this.fileEntity.__423359324 = value;
                        this.IsInitializing = true;
                        FileItemView.IsDirty2 = true;
                    }
                    // Set even when nothing changed, so later reads take the record's value
                    // instead of copying it again.
                    this.IsValueSynced = true;
                };
                if (!this.Dispatcher.CheckAccess())
                {
                    this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                value});
                }
                else
                {
                    d(value);
                }
            }
        }

        /// <summary>
        /// Default value is null. The change callback returns at once when no record is bound, or
        /// when the item is editable but the record's IsEditable2 is false. For example, IsEditable
        /// true and IsEditable2 false leaves the record untouched. Otherwise the new value goes
        /// into the record through the __423359324 setter, with IsDeferred set around the write so
        /// the record's events are relayed without being copied back.
        /// </summary>
        public static readonly System.Windows.DependencyProperty __423359324Property = DependencyProperty.Register("__423359324", typeof(string), typeof(FileRecord3), new UIPropertyMetadata(null, (obj, e) =>
        { FileRecord3 d = (obj as FileRecord3);if ((((d.IsEditable2 == false)
                            && (d.IsEditable == true))
                            || (d.DataContext == null))) return; ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(d.DataContext)).IsDeferred = true; d.__423359324 = ((string)(e.NewValue));((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(d.DataContext)).IsDeferred = false; }));

        public bool IsValueSynced
        {
            get
            {
                return this.isValueSynced;
            }
            set
            {
                this.isValueSynced = value;
            }
        }

        /// <summary>
        /// Stored on the record, not the item. It reads false while no record is bound, and writes
        /// are dropped then.
        /// </summary>
        public bool IsEditable2
        {
            get
            {
                if ((this.fileEntity != null))
                {
                    return this.fileEntity.IsEditable2;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if ((this.fileEntity != null))
                {
                    this.fileEntity.IsEditable2 = value;
                }
            }
        }

        /// <summary>
        /// After the base save, each cached collection whose kind is listed, or both when kinds is
        /// null, is dropped, and its record is flagged for reload. For example, kinds = {Library}
        /// keeps Handlers cached. Needs a bound record whenever a branch runs.
        /// </summary>
        public override void Save(RecordKind[] kinds = null)
        {
            base.Save(kinds);
            // Clearing the cache and setting the flag together makes the next Libraries read
            // rebuild the collection with NeedsLibraryReload already set on the record.
            if (((kinds == null) || kinds.Contains(RecordKind.Library)))
            {
                this.libraries = null;
                (this.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23).NeedsLibraryReload = true;
            }
            // Value73 is the set kind of the FileHandlers host built in Filters.
            if (((kinds == null) || kinds.Contains(RecordKind.Value73)))
            {
                this.handlers = null;
                (this.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23).NeedsFileReload = true;
            }
        }

        /// <summary>
        /// Drops both caches and sets the record's Libraries and Handlers to null, so the next read
        /// builds each collection on whatever the record then supplies. Needs a bound record.
        /// </summary>
        public override void Discard()
        {
            base.Discard();
            this.libraries = null;
            (this.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23).Libraries = null;
            this.handlers = null;
            (this.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23).Handlers = null;
        }

        /// <summary>
        /// Built on first read through LoadLibraries. The setter only accepts null, which clears
        /// the cache; any other value is ignored.
        /// </summary>
        public FileLibraryViewModel Libraries
        {
            get
            {
                if ((this.libraries == null))
                {
                    this.LoadLibraries();
                }
                return this.libraries;
            }
            set
            {
                if ((value == null))
                {
                    this.libraries = null;
                }
            }
        }

        /// <summary>
        /// Paging values come from the page's Settings, or 20 and 50 without a page or Settings.
        /// The first becomes MinPageItems and MaxPageItems, the second CurrentPageIndex.
        /// </summary>
        public void LoadLibraries()
        {
            if (((this.page != null)
                        && (this.page.Settings != null)))
            {
                this.LoadLibraries(this.page.Settings.MinPageItems, this.page.Settings.CurrentPageIndex, false);
            }
            else
            {
                this.LoadLibraries(20, 50, false);
            }
        }

        /// <summary>
        /// Without Refresh, an existing collection is kept and the arguments are ignored. Otherwise
        /// the collection is created if needed, pageIndex is stored as MinPageItems and
        /// MaxPageItems, and pageSize as CurrentPageIndex; the record's Libraries becomes the data
        /// source before Reload. For example, (20, 50, false) on a fresh item gives MinPageItems =
        /// MaxPageItems = 20 and CurrentPageIndex = 50.
        /// </summary>
        public void LoadLibraries(int pageIndex, int pageSize, bool Refresh)
        {
            if (((Refresh == false)
                        && (this.libraries != null)))
            {
                return;
            }
            if ((this.libraries == null))
            {
                this.libraries = new FileLibraryViewModel();
            }
            // MaxPageItems is only written together with MinPageItems. When MinPageItems already
            // equals pageIndex, MaxPageItems keeps whatever value it has.
            if ((this.libraries.MinPageItems != pageIndex))
            {
                this.libraries.MinPageItems = pageIndex;
                this.libraries.MaxPageItems = pageIndex;
            }
            if ((this.libraries.CurrentPageIndex != pageSize))
            {
                this.libraries.CurrentPageIndex = pageSize;
            }
            // The reload flag is set on the record before its Libraries is read as the data source
            // below.
            if ((Refresh == true))
            {
                (this.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23).NeedsLibraryReload = true;
            }
            // Needs a bound record, since the cast result is dereferenced directly.
            this.libraries.DataSource = (this.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23).Libraries;
            this.libraries.Reload();
        }

        /// <summary>
        /// Same fallback values as LoadLibraries.
        /// </summary>
        public System.IAsyncResult BeginLoadLibraries(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            if (((this.page != null) && (this.page.Settings != null)))
            {
                return this.BeginLoadLibraries(this.page.Settings.MinPageItems, this.page.Settings.CurrentPageIndex, false, dispatcher, callback, state);
            }
            else
            {
                return this.BeginLoadLibraries(20, 50, false, dispatcher, callback, state);
            }
        }

        /// <summary>
        /// When a collection exists and Refresh is false, nothing is loaded: any callback is called
        /// at once on this thread with a completed result carrying state, and null is returned.
        /// Otherwise setup runs through the delegate's BeginInvoke on a pool thread, and
        /// CompleteLibraryLoad finishes it on the given dispatcher.
        /// </summary>
        public System.IAsyncResult BeginLoadLibraries(int pageIndex, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            if (((Refresh == false) && (this.libraries != null)))
            {
                if ((callback != null))
                {
                    CompletedAsyncResult d = new CompletedAsyncResult();
                    d.AsyncState = state;
                    callback(d);
                }
                return null;
            }
            // Stored before the work starts, because CompleteLibraryLoad marshals onto it.
            this.loadDispatcher = dispatcher;
            Action e = delegate()
            {
                this.libraryLoadCompleted = false;
                // The same lock is taken by BeginLoadHandlers, so library and handler setups on
                // one item never run at the same time.
                lock (this)
                {
                    if ((this.libraryLoadCompleted == true))
                    {
                        CompletedAsyncResult d = new CompletedAsyncResult();
                        d.AsyncState = state;
                        this.CompleteLibraryLoad(d, callback);
                        return;
                    }
                    // The blocking Invoke builds the collection on the dispatcher thread and
                    // returns only after it exists, so the lines below see the new instance.
                    // Unlike LoadLibraries, this always replaces any previous collection.
                    dispatcher.Invoke(new Action(delegate()
                    {
                        this.libraries = new FileLibraryViewModel();
                    }
                    ));
                    // Paging values are set from the worker thread, with the same MinPageItems and
                    // MaxPageItems rule as LoadLibraries.
                    if ((this.libraries.MinPageItems != pageIndex))
                    {
                        this.libraries.MinPageItems = pageIndex;
                        this.libraries.MaxPageItems = pageIndex;
                    }
                    if ((this.libraries.CurrentPageIndex != pageSize))
                    {
                        this.libraries.CurrentPageIndex = pageSize;
                    }
                    if ((Refresh == true))
                    {
                        (this.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23).NeedsLibraryReload = true;
                    }
                    // Only the data source is set here; Reload is left to CompleteLibraryLoad on
                    // the dispatcher thread.
                    this.libraries.DataSource = (this.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23).Libraries;
                }
            }
            ;
            // Runs when the worker delegate ends, and hands its result and the caller's callback
            // to CompleteLibraryLoad.
            AsyncCallback f = delegate(System.IAsyncResult ar)
            {
                this.CompleteLibraryLoad(ar, callback);
            };
            return e.BeginInvoke(f, state);
        }

        /// <summary>
        /// Called from another thread, it re-enters itself on loadDispatcher through a blocking
        /// Invoke, so Reload and the caller's callback always run on that dispatcher. The completed
        /// flag is set on both passes. Needs loadDispatcher, which the BeginLoad methods set.
        /// </summary>
        public void CompleteLibraryLoad(System.IAsyncResult result, System.AsyncCallback callback)
        {
            this.libraryLoadCompleted = true;
            // The cross-thread pass only marshals; the work happens in the else branch of the
            // re-entered call.
            if (!this.loadDispatcher.CheckAccess())
            {
                this.loadDispatcher.Invoke(new AsyncInvoker(this.CompleteLibraryLoad), new object[] {
                            result,
                            callback});
            }
            else
            {
                this.libraries.Reload();
                if (callback != null)
                {
                    callback(result);
                }
            }
        }

        /// <summary>
        /// Handler counterpart of Libraries: built on first read through LoadHandlers, and the
        /// setter only clears it.
        /// </summary>
        public ShellDataQuery Handlers
        {
            get
            {
                if ((this.handlers == null))
                {
                    this.LoadHandlers();
                }
                return this.handlers;
            }
            set
            {
                if ((value == null))
                {
                    this.handlers = null;
                }
            }
        }

        /// <summary>
        /// Same fallback values, 20 and 50, and the same use of the page's Settings as
        /// LoadLibraries.
        /// </summary>
        public void LoadHandlers()
        {
            if (((this.page != null)
                        && (this.page.Settings != null)))
            {
                this.LoadHandlers(this.page.Settings.MinPageItems, this.page.Settings.CurrentPageIndex, false);
            }
            else
            {
                this.LoadHandlers(20, 50, false);
            }
        }

        /// <summary>
        /// Same steps as the LoadLibraries overload, except that the record is flagged with
        /// NeedsFileReload and its Handlers is used as the data source.
        /// </summary>
        public void LoadHandlers(int pageIndex, int pageSize, bool Refresh)
        {
            if (((Refresh == false)
                        && (this.handlers != null)))
            {
                return;
            }
            if ((this.handlers == null))
            {
                this.handlers = new ShellDataQuery();
            }
            if ((this.handlers.MinPageItems != pageIndex))
            {
                this.handlers.MinPageItems = pageIndex;
                this.handlers.MaxPageItems = pageIndex;
            }
            if ((this.handlers.CurrentPageIndex != pageSize))
            {
                this.handlers.CurrentPageIndex = pageSize;
            }
            if ((Refresh == true))
            {
                (this.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23).NeedsFileReload = true;
            }
            this.handlers.DataSource = (this.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23).Handlers;
            this.handlers.Reload();
        }

        /// <summary>
        /// Same fallback rule as BeginLoadLibraries.
        /// </summary>
        public System.IAsyncResult BeginLoadHandlers(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            if (((this.page != null) && (this.page.Settings != null)))
            {
                return this.BeginLoadHandlers(this.page.Settings.MinPageItems, this.page.Settings.CurrentPageIndex, false, dispatcher, callback, state);
            }
            else
            {
                return this.BeginLoadHandlers(20, 50, false, dispatcher, callback, state);
            }
        }

        /// <summary>
        /// Follows BeginLoadLibraries step for step, including the early return with null, but uses
        /// the handler flag, collection and completion method.
        /// </summary>
        public System.IAsyncResult BeginLoadHandlers(int pageIndex, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            if (((Refresh == false) && (this.handlers != null)))
            {
                if ((callback != null))
                {
                    CompletedAsyncResult d = new CompletedAsyncResult();
                    d.AsyncState = state;
                    callback(d);
                }
                return null;
            }
            this.loadDispatcher = dispatcher;
            // Runs on a pool thread through BeginInvoke.
            Action e = delegate()
            {
                this.handlerLoadCompleted = false;
                // The same lock as the library setup.
                lock (this)
                {
                    if ((this.handlerLoadCompleted == true))
                    {
                        CompletedAsyncResult d = new CompletedAsyncResult();
                        d.AsyncState = state;
                        this.CompleteHandlerLoad(d, callback);
                        return;
                    }
                    // Blocks until the new collection exists on the dispatcher thread, replacing
                    // any earlier one.
                    dispatcher.Invoke(new Action(delegate()
                    {
                        this.handlers = new ShellDataQuery();
                    }
                    ));
                    if ((this.handlers.MinPageItems != pageIndex))
                    {
                        this.handlers.MinPageItems = pageIndex;
                        this.handlers.MaxPageItems = pageIndex;
                    }
                    if ((this.handlers.CurrentPageIndex != pageSize))
                    {
                        this.handlers.CurrentPageIndex = pageSize;
                    }
                    if ((Refresh == true))
                    {
                        (this.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23).NeedsFileReload = true;
                    }
                    this.handlers.DataSource = (this.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23).Handlers;
                }
            }
            ;
            AsyncCallback f = delegate(System.IAsyncResult ar)
            {
                this.CompleteHandlerLoad(ar, callback);
            };
            return e.BeginInvoke(f, state);
        }

        /// <summary>
        /// Same marshalling as CompleteLibraryLoad, reloading the handler collection instead.
        /// </summary>
        public void CompleteHandlerLoad(System.IAsyncResult result, System.AsyncCallback callback)
        {
            this.handlerLoadCompleted = true;
            if (!this.loadDispatcher.CheckAccess())
            {
                this.loadDispatcher.Invoke(new AsyncInvoker(this.CompleteHandlerLoad), new object[] {
                            result,
                            callback});
            }
            else
            {
                this.handlers.Reload();
                if (callback != null)
                {
                    callback(result);
                }
            }
        }

        protected override IDocumentEntity[] AdditionalItems { get { return base.AdditionalItems; } }

        /// <summary>
        /// Always true for this item, whatever the bound record holds.
        /// </summary>
        public override bool IsReadOnly2 { get { return true; } }

        /// <summary>
        /// Gathers the paged documents of every filter host plus Libraries, with Union dropping
        /// repeats by their default equality. It then flattens their documents and appends
        /// Handlers' documents. Reading this builds Filters, Libraries and Handlers when they are
        /// not cached, so it can trigger synchronous loads.
        /// </summary>
        public override IDocumentEntity[] Siblings { get { return Enumerable.ToArray(Enumerable.Union(this.Filters.Select(i => i.PagedDocument), new IPagedDocument[] { this.Libraries }))
                .SelectMany(i => i.GetDocuments()).Concat(this.Handlers.GetDocuments()).ToArray(); } }

        private PageHost[] filters = null;

        /// <summary>
        /// Built once: the base hosts, followed by a library host and a handler host whose
        /// identifiers are the set names the query methods switch on. For example, three base hosts
        /// give five, with FileLibraryHandlers and FileHandlers last. The setter only accepts null,
        /// which forces a rebuild, including a fresh read of base.Filters.
        /// </summary>
        public override PageHost[] Filters
        {
            get
            {
                if ((this.filters == null))
                {
                    List<PageHost> d = new List<PageHost>(base.Filters);
                    // A host comes from FileSystemSyncView.ViewFactory when one is set, and is a
                    // plain PageHost otherwise.
                    PageHost e = (FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create());
                    e.SetKind = RecordKind.Library;
                    e.ItemKind = RecordKind.Library;
                    e.Identifier = "FileLibraryHandlers";
                    e.IsExpanded = false;
                    d.Add(e);
                    e = (FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create());
                    // The handler host's set kind, Value73, is the kind Save checks before
                    // dropping Handlers; its item kind differs from its set kind.
                    e.SetKind = RecordKind.Value73;
                    e.ItemKind = RecordKind.DataProcApplications;
                    e.Identifier = "FileHandlers";
                    e.IsExpanded = false;
                    d.Add(e);
                    this.filters = d.ToArray();
                }
                return this.filters;
            }
            set
            {
                if ((value == null))
                {
                    this.filters = null;
                }
            }
        }

        /// <summary>
        /// For the two set names of this class, loads the collection with the host's paging values,
        /// points the host at it and returns its current documents. Only the library branch is
        /// wrapped in Settings.Activate and Deactivate. With Refresh, the cache is dropped first,
        /// so a new collection is built and the record flagged for reload.
        /// </summary>
        public override IDocumentEntity[] Select(PageHost host, string setName, bool Refresh)
        {
            switch (setName)
            {
                case "FileLibraryHandlers":
                    // Settings is not checked for null here, unlike in the load methods.
                    if (this.page != null)
                        this.page.Settings.Activate();

                    if (Refresh)
                        this.libraries = null;

                    // The host's MinPageItems and CurrentPageIndex become the collection's
                    // MinPageItems and CurrentPageIndex.
                    this.LoadLibraries(host.MinPageItems, host.CurrentPageIndex, Refresh);
                    if ((host != null))
                        host.PagedDocument = this.Libraries;

                    var r = this.Libraries.GetDocuments();
                    if ((this.page != null))
                        this.page.Settings.Deactivate();

                    return r;

                case "FileHandlers":
                    if (Refresh)
                        this.Handlers = null;

                    this.LoadHandlers(host.MinPageItems, host.CurrentPageIndex, Refresh);
                    if ((host != null))
                        host.PagedDocument = this.Handlers;

                    return this.Handlers.GetDocuments();
            }
            return base.Select(host, setName, Refresh);
        }

        /// <summary>
        /// Starts the same loads asynchronously and returns what BeginLoadLibraries or
        /// BeginLoadHandlers returns, which is null when nothing needs loading. Activate is called
        /// here with no matching Deactivate; within this class, Collect, Lookup and Find call
        /// Deactivate without calling Activate.
        /// </summary>
        public override IAsyncResult BeginSelect(PageHost host, string setName, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            switch (setName)
            {
                case "FileLibraryHandlers":
                    if (this.page != null)
                        this.page.Settings.Activate();

                    if (Refresh)
                        this.libraries = null;

                    return this.BeginLoadLibraries(host.MinPageItems, host.CurrentPageIndex, Refresh, dispatcher, callback, state);

                case "FileHandlers":
                    if (Refresh)
                        this.Handlers = null;

                    return this.BeginLoadHandlers(host.MinPageItems, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
            }
            return base.BeginSelect(host, setName, Refresh, dispatcher, callback, state);
        }

        /// <summary>
        /// Returns documents without loading by paging values and without Activate. Reading
        /// Libraries or Handlers still builds a collection synchronously when none is cached. Only
        /// the library branch calls Deactivate.
        /// </summary>
        public override IDocumentEntity[] Collect(PageHost host, string setName, bool Refresh)
        {
            switch (setName)
            {
                // The host is pointed at the collection before its documents are read.
                case "FileLibraryHandlers":
                    if ((host != null))
                        host.PagedDocument = this.Libraries;

                    var r = this.Libraries.GetDocuments();
                    if ((this.page != null))
                        this.page.Settings.Deactivate();
                    return r;

                case "FileHandlers":
                    if ((host != null))
                        host.PagedDocument = this.Handlers;

                    return this.Handlers.GetDocuments();
            }

            return base.Collect(host, setName, Refresh);
        }

        /// <summary>
        /// Same flow as Select, but returns every page of the collection instead of its documents.
        /// </summary>
        public override IPageSource[] Search(PageHost host, string setName, bool Refresh)
        {
            switch (setName)
            {
                case "FileLibraryHandlers":
                    if (this.page != null)
                        this.page.Settings.Activate();

                    if (Refresh)
                        this.libraries = null;

                    this.LoadLibraries(host.MinPageItems, host.CurrentPageIndex, Refresh);
                    if ((host != null))
                        host.PagedDocument = this.Libraries;

                    // The pages are read before Deactivate runs.
                    var r = this.Libraries.GetAllPages();
                    if ((this.page != null))
                        this.page.Settings.Deactivate();

                    return r;

                case "FileHandlers":
                    if (Refresh)
                        this.Handlers = null;

                    this.LoadHandlers(host.MinPageItems, host.CurrentPageIndex, Refresh);
                    if ((host != null))
                        host.PagedDocument = this.Handlers;

                    return this.Handlers.GetAllPages();
            }
            return base.Search(host, setName, Refresh);
        }

        /// <summary>
        /// Same body as BeginSelect; the pages come later from Lookup or Search.
        /// </summary>
        public override System.IAsyncResult BeginSearch(PageHost host, string setName, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            switch (setName)
            {
                case "FileLibraryHandlers":
                    if (this.page != null)
                        this.page.Settings.Activate();

                    if (Refresh)
                        this.libraries = null;

                    return this.BeginLoadLibraries(host.MinPageItems, host.CurrentPageIndex, Refresh, dispatcher, callback, state);

                case "FileHandlers":
                    if (Refresh)
                        this.Handlers = null;

                    return this.BeginLoadHandlers(host.MinPageItems, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
            }
            return base.BeginSearch(host, setName, Refresh, dispatcher, callback, state);
        }

        /// <summary>
        /// Same flow as Collect, but returns every page instead of the documents.
        /// </summary>
        public override IPageSource[] Lookup(PageHost host, string setName, bool Refresh)
        {
            switch (setName)
            {
                case "FileLibraryHandlers":
                    if ((host != null))
                        host.PagedDocument = this.Libraries;

                    var r = this.Libraries.GetAllPages();
                    if ((this.page != null))
                        this.page.Settings.Deactivate();
                    return r;

                case "FileHandlers":
                    if ((host != null))
                        host.PagedDocument = this.Handlers;

                    return this.Handlers.GetAllPages();
            }
            return base.Lookup(host, setName, Refresh);
        }

        /// <summary>
        /// Same flow as Select, but returns only the selected pages.
        /// </summary>
        public override IPageSource[] Resolve(PageHost host, string setName, bool Refresh)
        {
            switch (setName)
            {
                case "FileLibraryHandlers":
                    if (this.page != null)
                        this.page.Settings.Activate();

                    if (Refresh)
                        this.libraries = null;

                    this.LoadLibraries(host.MinPageItems, host.CurrentPageIndex, Refresh);
                    if ((host != null))
                        host.PagedDocument = this.Libraries;

                    // The selected pages are read before Deactivate runs.
                    var r = this.Libraries.GetSelectedPages();
                    if ((this.page != null))
                        this.page.Settings.Deactivate();
                    return r;

                case "FileHandlers":
                    if (Refresh)
                        this.Handlers = null;

                    this.LoadHandlers(host.MinPageItems, host.CurrentPageIndex, Refresh);
                    if ((host != null))
                        host.PagedDocument = this.Handlers;

                    return this.Handlers.GetSelectedPages();
            }
            return base.Resolve(host, setName, Refresh);
        }

        /// <summary>
        /// Same body as BeginSelect and BeginSearch.
        /// </summary>
        public override System.IAsyncResult BeginResolve(PageHost host, string setName, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            switch (setName)
            {
                case "FileLibraryHandlers":
                    if (this.page != null)
                        this.page.Settings.Activate();

                    if (Refresh)
                        this.libraries = null;

                    return this.BeginLoadLibraries(host.MinPageItems, host.CurrentPageIndex, Refresh, dispatcher, callback, state);

                case "FileHandlers":
                    if (Refresh)
                        this.Handlers = null;

                    return this.BeginLoadHandlers(host.MinPageItems, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
            }
            return base.BeginResolve(host, setName, Refresh, dispatcher, callback, state);
        }

        /// <summary>
        /// Same flow as Collect, but returns only the selected pages.
        /// </summary>
        public override IPageSource[] Find(PageHost host, string setName, bool Refresh)
        {
            switch (setName)
            {
                case "FileLibraryHandlers":
                    if ((host != null))
                        host.PagedDocument = this.Libraries;

                    var r = this.Libraries.GetSelectedPages();
                    if ((this.page != null))
                        this.page.Settings.Deactivate();
                    return r;

                case "FileHandlers":
                    if ((host != null))
                        host.PagedDocument = this.Handlers;

                    return this.Handlers.GetSelectedPages();
            }
            return base.Find(host, setName, Refresh);
        }

        /// <summary>
        /// For the two set names of this class, returns every page after ScrollSynchronized moves
        /// by +MinPageItems; the move happens only when CanUndo is true. If CanUndo is false the
        /// move is skipped and an empty array comes back, while a failed scroll gives null. Other
        /// names go to the base class.
        /// </summary>
        public override IPageSource[] FindByName(string setName)
        {
            bool succeeded = true;
            List<IPageSource> TList = null;
            switch (setName)
            {
                case "FileLibraryHandlers":
                    TList = new List<IPageSource>();

                    // succeeded starts true, so skipping the scroll here still ends in a non-null,
                    // empty result.
                    if (!this.Libraries.CanUndo)
                        break;
                    else
                        this.Libraries.ScrollSynchronized(this.Libraries.MinPageItems, out succeeded);

                    // A failed scroll leaves the list empty and makes the method return null.
                    if (!succeeded)
                        break;

                    // foreach casts each page to SortableItemCollection, so AllPages must hold
                    // only that type.
                    foreach (SortableItemCollection I in this.Libraries.AllPages)
                    {
                        IPageSource T = I;
                        TList.Add(T);
                    }
                    break;

                case "FileHandlers":
                    TList = new List<IPageSource>();
                    if (!this.Handlers.CanUndo)
                        break;
                    else
                        this.Handlers.ScrollSynchronized(this.Handlers.MinPageItems, out succeeded);

                    if (!succeeded)
                        break;

                    foreach (SortableItemList13 I in this.Handlers.AllPages)
                    {
                        IPageSource T = I;
                        TList.Add(T);
                    }
                    break;

                default:
                    return base.FindByName(setName);
            }
            // Distinguishes a failed scroll (null) from no scroll at all (empty array).
            return succeeded ? TList.ToArray() : null;
        }

        /// <summary>
        /// Same as FindByName, but gated by CanRedo and moving by the negated MinPageItems, e.g.
        /// -20 when MinPageItems is 20.
        /// </summary>
        public override IPageSource[] FindByPath(string setName)
        {
            bool succeeded = true;
            List<IPageSource> TList = null;
            switch (setName)
            {
                case "FileLibraryHandlers":
                    TList = new List<IPageSource>();

                    // Skipping the scroll leaves succeeded true, so the result is an empty array.
                    if (!this.Libraries.CanRedo)
                        break;
                    else
                        this.Libraries.ScrollSynchronized(-this.Libraries.MinPageItems, out succeeded);

                    if (!succeeded)
                        break;

                    foreach (SortableItemCollection I in this.Libraries.AllPages)
                    {
                        IPageSource T = I;
                        TList.Add(T);
                    }
                    break;

                case "FileHandlers":
                    TList = new List<IPageSource>();

                    if (!this.Handlers.CanRedo)
                        break;
                    else
                        this.Handlers.ScrollSynchronized(-this.Handlers.MinPageItems, out succeeded);

                    if (!succeeded)
                        break;

                    foreach (SortableItemList13 I in this.Handlers.AllPages)
                    {
                        IPageSource T = I;
                        TList.Add(T);
                    }
                    break;

                default:
                    return base.FindByPath(setName);
            }
            return succeeded ? TList.ToArray() : null;
        }
    }
}
