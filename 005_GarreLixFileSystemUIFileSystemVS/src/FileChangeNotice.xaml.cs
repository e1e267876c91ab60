/*
 * Wraps one file change record as a WPF DependencyObject and mirrors its FileId, ReferenceId and
 * Title into dependency properties that bindings can read. The Entity setter accepts a
 * FileItemChange before FileSystemSyncView is initialized and a FileChange after it, subscribes to
 * the record's PropertyChanged, and has SwitchEntity copy or clear the mirrored values on the
 * dispatcher thread. When no record is held, Entity and the value getters ask the weakly held
 * Owner for one by the cached fileId and referenceId. Record changes come back through
 * OnModifiedPropertyChanged, and edits raise IsModified and the static GlobalModified flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileChangeNotice : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns the list instance held in the observers field itself, so callers add or remove
        /// weak references on that shared list.
        /// </summary>
        public List<WeakReference> Observers {
            get {
                return observers;
            }
            set {
            }
        }

        private List<WeakReference> observers = new List<WeakReference>();

        public Data.FileSystemVShellDB.RecordBase Record {
            get {
                return Entity;
            }
            set {
                Entity = value as Data.FileSystemVShellDB.FileChangeSource;
            }
        }

        /// <summary>
        /// Holds the owner weakly so this item does not keep its query source alive; Owner yields
        /// null when nothing was set or the target has been collected.
        /// </summary>
        private WeakReference ownerRef = null;

        public PagedFileView3.QuerySourceBase Owner {
            get {
                return ownerRef == null ? null : ownerRef.Target as PagedFileView3.QuerySourceBase;
            }
            set {
                // Assigning null still stores a WeakReference, whose null target makes Owner
                // return null.
                ownerRef = new WeakReference(value);
            }
        }

        private SortableItemList11 page = null;

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Null while no page is assigned; otherwise the page's State.
        /// </summary>
        public IPagedDocument Document {
            get {
                return Page == null ? null : Page.State;
            }
        }

        public SortableItemList11 Page {
            get {
                return page;
            }
            set {
                page = value;
            }
        }

        public object Tag = null;

        public static readonly System.Windows.DependencyProperty ModeProperty
            = System.Windows.DependencyProperty.Register(
            "Mode", typeof(ContentMode),
            typeof(FileChangeNotice),
            new System.Windows.UIPropertyMetadata(ContentMode.Normal));

        public ContentMode Mode {
            get {
                return (ContentMode)GetValue(ModeProperty);
            }
            set {
                SetValue(ModeProperty, value);
            }
        }

        public bool IsPublished {
            get {
                return false;
            }
        }

        public bool IsHidden {
            get {
                return isHidden;
            }
            set {
                isHidden = value;
            }
        }

        /// <summary>
        /// Reads through the FileId and ReferenceId getters, which return the record's own values
        /// while UseEntityValues is true, so the copy only changes the record when UseEntityValues
        /// is false; a record must be attached.
        /// </summary>
        public void CopyValuesToEntity()
        {
            entity.FileId = FileId;
            entity.ReferenceId = ReferenceId;
        }

        private bool isModified = false;

        /// <summary>
        /// Raising the flag also raises GlobalModified, but clearing it leaves GlobalModified as it
        /// is.
        /// </summary>
        public bool IsModified {
            get {
                return isModified;
            }
            set {
                isModified = value;
                if (value) GlobalModified = true;
            }
        }

        /// <summary>
        /// With no record this reads as true and writes are dropped; the Entity getter may first
        /// try to fetch a record from Owner.
        /// </summary>
        public bool IsVisible {
            get {
                return Entity != null ? Entity.IsVisible : true;
            }
            set {
                if (Entity != null) Entity.IsVisible = value;
            }
        }

        public bool UseEntityValues {
            get {
                return Entity != null ? Entity.UseEntityValues : true;
            }
            set {
                if (Entity != null) Entity.UseEntityValues = value;
            }
        }

        /// <summary>
        /// Kept in a field so the same delegate instance can be removed from the old record when
        /// Entity changes.
        /// </summary>
        private PropertyChangedEventHandler _delChanged = null;

        public FileChangeNotice()
        {
            _delChanged = this.OnModifiedPropertyChanged;
        }

        public FileChangeNotice(Data.FileSystemVShellDB.FileChangeSource entity)
            : this()
        {
            Entity = entity;
        }

        private Data.FileSystemVShellDB.FileChangeSource entity = null;

        /// <summary>
        /// Lazy re-fetch: with no record attached, the getter asks Owner for one by the cached ids
        /// and attaches it through the setter, unless SwitchEntity is in the middle of clearing
        /// values.
        /// </summary>
        public Data.FileSystemVShellDB.FileChangeSource Entity {
            get {
                if (entity == null && !isClearing) {
                    var owner = Owner;
                    // fileId and referenceId were stored by SwitchEntity or NotifyOnDispatcher
                    // when a record was last attached, and clearing does not reset them, so the
                    // lookup uses the last known ids.
                    var d = owner == null ? null : owner.FindRecord(fileId, referenceId);
                    if (d != null)
                        Entity = d;
                }
                return entity;
            }
            set {
                // Re-assigning the same record does nothing: no resubscription, no copy and no
                // reset of IsModified.
                if (value == entity) return;

                // The old record is unsubscribed before it is dropped, so it no longer pushes
                // changes into this item.
                if (entity != null) entity.PropertyChanged -= _delChanged;
                entity = null;

                // The accepted record type depends on FileSystemSyncView.IsInitialized; a value of
                // another type, like null, leaves entity null, and the values are then cleared
                // below.
                if (!FileSystemSyncView.IsInitialized) {
                    if (value is Data.FileSystemVShellDB.FileItemChange) {
                        entity = value as Data.FileSystemVShellDB.FileItemChange;
                        if (entity != null)
                            entity.PropertyChanged += _delChanged;

                        SwitchEntity(entity);
                    }
                } else {
                    if (value is Data.FileSystemVShellDB.FileChange) {
                        entity = value as Data.FileSystemVShellDB.FileChange;
                        if (entity != null)
                            entity.PropertyChanged += _delChanged;

                        SwitchEntity(entity);
                    }
                }
                // Covers both a null value and a value of the wrong type, e.g. a FileItemChange
                // assigned after initialization.
                if (entity == null) SwitchEntity(null);
            }
        }

        /// <summary>
        /// Copies the record's ids and title into the dependency properties and caches the ids in
        /// plain fields for later lookups. Dispatcher.Invoke blocks until this is done, so the
        /// flag reset at the end runs after the copy.
        /// </summary>
        protected void SwitchEntity(Data.FileSystemVShellDB.FileChangeSource value)
        {

            // Reads the entity field, which every caller in this class has just set to the value
            // passed in.
            if (entity != null) {
                SendOrPostCallback d = (v) => {
                    this.SetValue(FileIdProperty, entity.FileId);
                    fileId = entity.FileId;

                    this.SetValue(ReferenceIdProperty, entity.ReferenceId);
                    referenceId = entity.ReferenceId;

                    this.SetValue(TitleProperty, entity.Title);
                };

                // Dependency properties may only be set on the object's dispatcher thread, so
                // other threads block in Invoke while the UI thread runs the copy inline.
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                else
                    d(null);
            } else {
                SendOrPostCallback d = (v) => {
                    // While this flag is set, the Title property's change callback reads Entity
                    // without asking Owner for the record that was just released.
                    isClearing = true;

                    this.ClearValue(FileIdProperty);
                    this.ClearValue(ReferenceIdProperty);
                    this.ClearValue(TitleProperty);

                    isClearing = false;
                };

                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                else
                    d(null);
            }

            // Loading or clearing a record is not an edit. GlobalModified is static and shared by every
            // item, so it is left as is because other items may have raised it.
            IsModified = false;
        }


        /// <summary>
        /// Read-only property registered with a fixed default; no code in this class sets it
        /// through the key, so Identifier returns that default.
        /// </summary>
        protected static readonly System.Windows.DependencyPropertyKey IdentifierProperty
            = System.Windows.DependencyProperty.RegisterReadOnly(
            "Identifier", typeof(string),
            typeof(FileChangeNotice),
            new System.Windows.UIPropertyMetadata(
            ("WebUrlGraph")));

        public string Identifier {
            get {
                return (string)GetValue(IdentifierProperty.DependencyProperty);
            }
        }

        /// <summary>
        /// Example: FileId " a1 " and ReferenceId null give "FileID = a1, ReferenceID = ". The ids
        /// are read through their getters, which may hop to the dispatcher.
        /// </summary>
        public string DisplayName {
            get {
                return ToString(true);
            }
        }

        private string ToString(bool full)
        {
            // The full argument is not used. A missing id is shown as empty.
            return string.Format("FileID = {0}, ReferenceID = {1}", (FileId ?? string.Empty).Trim(), (ReferenceId ?? string.Empty).Trim());
        }

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// One shared instance with an empty property name is reused for every PropertyChanging
        /// raise, so listeners are not told which property is changing.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(string.Empty);

        protected void OnPropertyChanging()
        {
            if ((this.PropertyChanging != null))
                this.PropertyChanging(this, emptyChangingArgs);
        }

        protected void OnPropertyChanged(String info)
        {
            if ((this.PropertyChanged != null))
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
        }

        /// <summary>
        /// A deferred record is being written from the Title property's callback, so its event is
        /// forwarded as is and the value is not copied back into TitleProperty. Otherwise the
        /// change is applied on the dispatcher. The sender passed on is the record, not this item.
        /// </summary>
        private void OnModifiedPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var sourceEntity = sender as Data.FileSystemVShellDB.FileChangeSource;

            if (sourceEntity.IsDeferred) {
                if ((this.PropertyChanged != null))
                    this.PropertyChanged(sender, e);
            } else NotifyOnDispatcher(sourceEntity, e);
        }

        /// <summary>
        /// Copies the changed record value into the matching dependency property on the UI thread,
        /// then re-raises PropertyChanged with the record as sender.
        /// </summary>
        protected void NotifyOnDispatcher(Data.FileSystemVShellDB.FileChangeSource sourceEntity, PropertyChangedEventArgs e)
        {
            SendOrPostCallback d = (v) => {
                switch (e.PropertyName) {
                    case ("FileId"):
                        // String != compares values, so an unchanged value is not set again;
                        // setting Title again would run the Title property callback once more.
                        if ((string)this.GetValue(FileIdProperty) != entity.FileId) {
                            this.SetValue(FileIdProperty, entity.FileId);
                            fileId = entity.FileId;
                        }
                        break;
                    case ("ReferenceId"):
                        if ((string)this.GetValue(ReferenceIdProperty) != entity.ReferenceId) {
                            this.SetValue(ReferenceIdProperty, entity.ReferenceId);
                            referenceId = entity.ReferenceId;
                        }
                        break;
                    case ("Title"):
                        if ((string)this.GetValue(TitleProperty) != entity.Title) {
                            this.SetValue(TitleProperty, entity.Title);
                        }
                        break;
                }
                // Raised for every property name, including names with no mirrored dependency
                // property.
                if (this.PropertyChanged != null)
                    this.PropertyChanged(sourceEntity, e);
            };

            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
            else
                d(null);
        }

        public static FileChangeNotice Create()
        {
            return Create(false);
        }

        /// <summary>
        /// A non-blank item gets a new, empty record of the type that suits
        /// FileSystemSyncView.IsInitialized. It is hidden, and UseEntityValues is off so that
        /// getters read the dependency properties rather than the empty record. A blank item has no
        /// record.
        /// </summary>
        public static FileChangeNotice Create(bool blank)
        {
            FileChangeNotice item = null;

            if (!blank) {
                if (!FileSystemSyncView.IsInitialized) item = new FileChangeNotice(new Data.FileSystemVShellDB.FileItemChange());
                else item = new FileChangeNotice(new Data.FileSystemVShellDB.FileChange());
                item.IsVisible = false;
                item.UseEntityValues = false;
            } else item = new FileChangeNotice();

            if (item != null) {
                // Must follow construction: attaching the record in the constructor runs
                // SwitchEntity, which resets IsModified to false. Setting it here also raises
                // GlobalModified.
                item.IsModified = true;
            }

            return item;
        }

        public void Initialize()
        {
        }

        public void Shutdown()
        {
        }

        /// <summary>
        /// Evaluated on the dispatcher thread. With UseEntityValues on, it tries to attach a record
        /// through Owner and returns the record's value; otherwise, or with no record found, it
        /// returns FileIdProperty. Example: an item from Create() has UseEntityValues off, so it
        /// returns the dependency value.
        /// </summary>
        public string FileId {
            get {
                DispatcherOperationCallback d = (v) => {
                    if (UseEntityValues) {
                        if (entity == null) {
                            var owner = Owner;
                            var source = owner == null ? null : owner.FindRecord(fileId, referenceId);
                            if (source != null) Entity = source;
                        }
                        if (entity != null) return entity.FileId;
                    }

                    return (string)GetValue(FileIdProperty);
                };

                if (!this.Dispatcher.CheckAccess())
                    return (string)this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                else
                    return (string)d(null);
            }
            set {

            }
        }

        /// <summary>
        /// Same lookup order as FileId, using the record's ReferenceId or ReferenceIdProperty.
        /// </summary>
        public string ReferenceId {
            get {
                DispatcherOperationCallback d = (v) => {
                    if (UseEntityValues) {
                        if (entity == null) {
                            var owner = Owner;
                            var source = owner == null ? null : owner.FindRecord(fileId, referenceId);
                            if (source != null) Entity = source;
                        }
                        if (entity != null) return entity.ReferenceId;
                    }

                    return (string)GetValue(ReferenceIdProperty);
                };

                if (!this.Dispatcher.CheckAccess())
                    return (string)this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                else
                    return (string)d(null);
            }
            set {

            }
        }

        /// <summary>
        /// Same lookup order as FileId, using the record's Title or TitleProperty.
        /// </summary>
        public string Title {
            get {
                DispatcherOperationCallback d = (v) => {
                    if (UseEntityValues) {
                        if (entity == null) {
                            var owner = Owner;
                            var source = owner == null ? null : owner.FindRecord(fileId, referenceId);
                            if (source != null) Entity = source;
                        }
                        if (entity != null) return entity.Title;
                    }

                    return (string)GetValue(TitleProperty);
                };

                if (!this.Dispatcher.CheckAccess())
                    return (string)this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
                else
                    return (string)d(null);
            }
            // Writes to the record only when the value differs, then marks the item and
            // GlobalModified as changed; any event the record raises comes back through
            // OnModifiedPropertyChanged. A record must be attached.
            set {
                SendOrPostCallback d = (v) => {
                    if (entity.Title != value) {
                        entity.Title = value;

                        IsModified = true;
                        GlobalModified = true;
                    }
                };

                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
                else
                    d(value);

            }
        }

        /// <summary>
        /// The cached node is reused until its record is stale; then it is looked up again in
        /// ListingTree by FileId and the result is cached, even when it is null.
        /// </summary>
        public ListingItem FileNode {
            get {
                if (fileNode != null && !((Data.FileSystemVShellDB.RecordBase)fileNode.Entity).IsStale) return fileNode; else {
                    fileNode = FileSystemSyncView.ListingTree.FindItem(FileId);
                    return fileNode;
                }
            }
            set {
                // After initialization the node's record is also stored on the FileChange, so the
                // record and this item refer to the same node.
                if (FileSystemSyncView.IsInitialized)
                    (Entity as Data.FileSystemVShellDB.FileChange).FileNode = value.Entity as Data.FileSystemVShellDB.FileRecord7;

                fileNode = value;
            }

        }

        private ListingItem fileNode = null;

        /// <summary>
        /// Same caching rule as FileNode, keyed by ReferenceId.
        /// </summary>
        public ListingItem ReferenceNode {
            get {
                if (referenceNode != null && !((Data.FileSystemVShellDB.RecordBase)referenceNode.Entity).IsStale) return referenceNode; else {
                    referenceNode = FileSystemSyncView.ListingTree.FindItem(ReferenceId);
                    return referenceNode;
                }
            }
            set {
                if (FileSystemSyncView.IsInitialized)
                    (Entity as Data.FileSystemVShellDB.FileChange).ReferenceNode = value.Entity as Data.FileSystemVShellDB.FileRecord7;

                referenceNode = value;
            }

        }

        private ListingItem referenceNode = null;

        /// <summary>
        /// ExtraChildren returns null here, so the first branch is taken: an array of the two
        /// nodes, which may hold nulls or the same node twice; only the Union path drops
        /// duplicates.
        /// </summary>
        public IDocumentEntity[] Children {
            get {
                if (ExtraChildren == null || ExtraChildren.Length == 0) {
                    return new IDocumentEntity[] { FileNode, ReferenceNode };
                } else {
                    return new IDocumentEntity[] { FileNode, ReferenceNode }.Union(ExtraChildren).ToArray();
                }
            }
        }

        public void Save(RecordKind[] kinds = null)
        {
        }

        public void Discard()
        {
        }

        protected IDocumentEntity[] ExtraChildren {
            get {
                return null;
            }
        }

        public bool IsReadOnly2 {
            get {
                return false;
            }
        }

        public IDocumentEntity[] Siblings {
            get { return new IDocumentEntity[] { }; }
        }

        private PageHost[] filters = null;


        /// <summary>
        /// Created on first read as an empty array. The setter only acts on null, which resets the
        /// field so the next read creates a fresh empty array; other values are ignored.
        /// </summary>
        public PageHost[] Filters {
            get {
                if (filters == null) {
                    filters = new PageHost[] { };
                }
                return filters;
            }
            set {
                if (value == null)
                    filters = null;
            }
        }

        /// <summary>
        /// The select, collect, search, lookup, resolve and find members all return empty arrays,
        /// and the Begin variants return null without calling the callback.
        /// </summary>
        public IDocumentEntity[] Select(PageHost host, string filter, bool Refresh)
        {
            return new IDocumentEntity[] { };
        }

        public IAsyncResult BeginSelect(PageHost host, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            return null;
        }


        public IDocumentEntity[] Collect(PageHost host, string filter, bool Refresh)
        {
            return new IDocumentEntity[] { };
        }

        public IPageSource[] Search(PageHost host, string filter, bool Refresh)
        {
            return new IPageSource[] { };
        }

        public IAsyncResult BeginSearch(PageHost host, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            return null;
        }

        public IPageSource[] Lookup(PageHost host, string filter, bool Refresh)
        {
            return new IPageSource[] { };
        }

        public IPageSource[] Resolve(PageHost host, string filter, bool Refresh)
        {
            return new IPageSource[] { };
        }

        public IAsyncResult BeginResolve(PageHost host, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            return null;
        }


        public IPageSource[] Find(PageHost host, string filter, bool Refresh)
        {
            return new IPageSource[] { };
        }


        public IPageSource[] FindByName(string filter)
        {
            return new IPageSource[] { };
        }

        public IPageSource[] FindByPath(string filter)
        {
            return new IPageSource[] { };
        }

        public bool IsExpanded {
            get {
                return (bool)GetValue(IsExpandedProperty);
            }
            set {
                SetValue(IsExpandedProperty, value);
            }
        }

        public static readonly System.Windows.DependencyProperty IsExpandedProperty
    = System.Windows.DependencyProperty.Register(
            "IsExpanded", typeof(bool),
            typeof(FileChangeNotice),
            new System.Windows.UIPropertyMetadata(
            (false)));

        /// <summary>
        /// Static, so one flag is shared by every FileChangeNotice. This class only sets it to true
        /// and never clears it.
        /// </summary>
        public static bool GlobalModified = false;

        public static readonly System.Windows.DependencyProperty FileIdProperty
= System.Windows.DependencyProperty.Register(
        "FileId", typeof(string),
        typeof(FileChangeNotice),
        new System.Windows.UIPropertyMetadata(
        null));

        public static readonly System.Windows.DependencyProperty ReferenceIdProperty
= System.Windows.DependencyProperty.Register(
        "ReferenceId", typeof(string),
        typeof(FileChangeNotice),
        new System.Windows.UIPropertyMetadata(
        null));

        /// <summary>
        /// The change callback pushes a new Title, e.g. from a binding, into the record through the
        /// Title setter. IsDeferred is on meanwhile, so the record's event is forwarded and not
        /// copied back into TitleProperty. When SwitchEntity or NotifyOnDispatcher set this
        /// property, the record already holds the same title, so the setter changes nothing.
        /// </summary>
        public static readonly System.Windows.DependencyProperty TitleProperty
= System.Windows.DependencyProperty.Register(
        "Title", typeof(string),
        typeof(FileChangeNotice),
        new System.Windows.UIPropertyMetadata(
        null, (obj, e) => {
            var v = obj as FileChangeNotice;
            if (v.Entity == null) return;
            ((Data.FileSystemVShellDB.RecordBase)v.Entity).IsDeferred = true;
            v.Title = (string)e.NewValue;
            v.Entity.IsDeferred = false;
        }));

        public static readonly System.Windows.DependencyProperty IsStaleProperty
= System.Windows.DependencyProperty.Register(
        "IsStale", typeof(bool),
        typeof(FileChangeNotice),
        new System.Windows.UIPropertyMetadata(
        false));

        /// <summary>
        /// Reads and writes the record's flag; the setter also mirrors the value into
        /// IsStaleProperty for bindings.
        /// </summary>
        public bool IsStale {
            get {
                return entity.IsStale;
            }
            set {
                entity.IsStale = value;
                SetValue(IsStaleProperty, value);
            }
        }

        /// <summary>
        /// Sets the flag on the record directly, so unlike the IsStale setter it leaves
        /// IsStaleProperty unchanged.
        /// </summary>
        public void Commit()
        {
            Entity.IsStale = true;
        }


        /// <summary>
        /// Set only while SwitchEntity clears the dependency properties.
        /// </summary>
        private bool isClearing = false;
        /// <summary>
        /// Cached ids used as lookup keys for Owner.FindRecord; they keep their last values after
        /// the record is cleared.
        /// </summary>
        private string fileId = null;
        private string referenceId = null;
    }
}
