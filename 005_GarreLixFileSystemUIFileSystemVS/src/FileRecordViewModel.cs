/*
 * Wraps a file record entity in a WPF dependency object, so a view can bind to FileId,
 * ApplicationId, Scale, Label and IsChecked while the entity holds the stored values. Setting
 * Entity subscribes to the entity's PropertyChanged and copies its values into the dependency
 * properties. Later entity changes come back through DispatchPropertyChanged, and edits made on
 * the bound properties go to the entity through their change callbacks, with IsDeferred raised.
 * Which entity type is accepted depends on FileSystemSyncView.IsInitialized. A released entity is
 * reloaded from Parent using the cached key values. Work that touches dependency properties from
 * another thread goes through RunOnDispatcher or GetOnDispatcher, which wait for the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using FolderItem = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource;
    /// <summary>
    /// This object wraps a file record entity and keeps its values in sync with the bindable properties of the view.
    /// </summary>     
    public class FileRecordViewModel : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Registered read-only, so only code holding this protected key can change the value;
        /// until that happens, Identifier returns the metadata default string.
        /// </summary>
        protected static readonly DependencyPropertyKey IdentifierPropertyKey = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileRecordViewModel), new UIPropertyMetadata("FileCustomDataHandler"));
        public string Identifier
        {
            get { return (string)GetValue(IdentifierPropertyKey.DependencyProperty); }
        }

        public string DisplayName
        {
            get
            {
                // The result reads FileId and ApplicationId through their getters, so formatting
                // can cause a dispatcher call and a lazy entity load; for example, " A1 " and "7"
                // give "FileID = A1, ApplicationID = 7", and a null key formats as empty text.
                return FormatDisplayName(true);
            }
        }

        private string FormatDisplayName(bool includeKeys)
        {
            return string.Format("FileID = {0}, ApplicationID = {1}", FileId?.Trim(), ApplicationId?.Trim());
        }

        public bool IsHidden
        {
            get { return false; }
        }

        public List<WeakReference> Observers
        {
            // Returns the list this instance created, and assignments have no effect, so every
            // caller shares one list per view model.
            get { return lstReferences; }
            set { }
        }

        public RecordBase Record
        {
            get { return Entity; }
        }

        public ItemFilter.FileContainer Parent
        {
            get
            {
                // The parent is held weakly so the view model does not keep its container alive;
                // this returns null if it was never set or has been collected, and in that case
                // lazy loading has no source.
                return weakParent == null ? null : weakParent.Target as ItemFilter.FileContainer;
            }
            set
            {
                weakParent = new WeakReference(value);
            }
        }

        public override string ToString()
        {
            return DisplayName;
        }

        public IPagedDocument Document
        {
            get
            {
                // Null when no page has been assigned.
                return page != null ? page.Filter : null;
            }
        }

        public SortableItemList17 Page
        {
            get { return page; }
            set { page = value; }
        }

        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(ContentMode), typeof(FileRecordViewModel), new UIPropertyMetadata(ContentMode.Normal));
        public ContentMode Mode
        {
            get { return (ContentMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        public bool IsExpandable
        {
            get { return false; }
        }

        public void CopyIdentity()
        {
            // Needs a held entity; it writes back what the getters return, which is the entity's
            // values when lazily loaded and the dependency property values otherwise.
            _entity.FileId = FileId;
            _entity.ApplicationId = ApplicationId;
        }

        public bool IsDirty
        {
            // Backed by _isSaved; setting true also raises the static HasPendingChanges, while
            // setting false leaves that shared flag alone.
            get { return _isSaved; }
            set
            {
                _isSaved = value;
                if (value) HasPendingChanges = true;
            }
        }

        /// <summary>
        /// Static, so one flag covers every instance; this class only ever sets it to true.
        /// </summary>
        public static bool HasPendingChanges = false;

        public bool IsEnabled
        {
            // With no entity (after a load attempt through Entity), this reports true and the
            // setter does nothing.
            get { return Entity != null ? Entity.IsEnabled : true; }
            set { if (Entity != null) Entity.IsEnabled = value; }
        }

        public bool IsLazyLoaded
        {
            // Reporting true when there is no entity makes each bound property getter try
            // EnsureEntityLoaded before it falls back to the dependency property value.
            get { return Entity != null ? Entity.IsLazyLoaded : true; }
            set { if (Entity != null) Entity.IsLazyLoaded = value; }
        }

        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(FileRecordViewModel), new UIPropertyMetadata(false));
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public static readonly DependencyProperty IsStaleProperty = DependencyProperty.Register("IsStale", typeof(bool), typeof(FileRecordViewModel), new UIPropertyMetadata(false));
        public bool IsStale
        {
            // Reads _entity directly rather than Entity, so no lazy load happens and an entity
            // must already be held; the dependency property only mirrors the last value set here.
            get { return _entity.IsStale; }
            set
            {
                _entity.IsStale = value;
                SetValue(IsStaleProperty, value);
            }
        }

        #region private fields

        /// <summary>
        /// The list returned by Observers.
        /// </summary>
        private List<WeakReference> lstReferences = new List<WeakReference>();
        private WeakReference weakParent = null;
        private SortableItemList17 page = null;
        public object Tag = null;

        /// <summary>
        /// Backing field for IsDirty.
        /// </summary>
        private bool _isSaved = false;
        /// <summary>
        /// One delegate instance, so the Entity setter can remove exactly the handler it added.
        /// </summary>
        private PropertyChangedEventHandler _delChanged = null;
        private FileRecordSource _entity = null;
        private bool _isClearing = false;
        /// <summary>
        /// Cached FileId and ApplicationId; they survive releasing the entity and are the keys
        /// passed to Parent.LoadEntity.
        /// </summary>
        private string keyField_1 = null;
        private string keyField_2 = null;
        /// <summary>
        /// Caches for RecordNode and FolderItem, which are replaced once their entity reports
        /// stale.
        /// </summary>
        private FileChangeWrapper _recordNode = null;
        private FileItem5 _folderItem = null;
        private PageHost[] _filters = null;

        #endregion

        #region constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public FileRecordViewModel()
        {
            // Created once per instance, before any entity is attached, so subscribe and
            // unsubscribe always use the same delegate.
            _delChanged = new PropertyChangedEventHandler(_entity_PropertyChanged);
        }

        /// <summary>
        /// Initializes a new instance of the FileRecordViewModel class using a file record entity.
        /// </summary>
        /// <param name="entity">File record entity.</param>  
        public FileRecordViewModel(FileRecordSource entity) : this()
        {
            // If the entity does not pass the type check for the current mode, the view model is
            // left with no entity.
            Entity = entity;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the file record entity.
        /// </summary>
        public FileRecordSource Entity
        {
            get
            {
                // _isClearing stops a reload here while BindEntity clears the dependency
                // properties, because each ClearValue runs a change callback that reads Entity.
                // Without it, clearing would load the record again. Nothing is loaded while Parent is
                // unset or collected; the cached keyField values are the lookup keys.
                if (_entity == null && !_isClearing)
                {
                    var entity = Parent?.LoadEntity(keyField_1, keyField_2);
                    if (entity != null)
                        Entity = entity;
                }
                return _entity;
            }
            set
            {
                // Re-setting the same instance returns early, which avoids a second subscription
                // and a second BindEntity.
                if (value == _entity)
                    return;

                // The old handler is removed only when the new value will actually replace the old
                // entity, which is when it is null or of the accepted type; otherwise the old
                // entity stays subscribed and held.
                if (_entity != null && (value == null || (FileSystemSyncView.IsInitialized ? value is FileRecord24 : value is FolderItem))) _entity.PropertyChanged -= _delChanged;
                // Null fails both type checks below, so BindEntity does not run, and the
                // dependency properties and keyField values keep their last values for a later
                // reload.
                if (value == null) _entity = null;

                // Before FileSystemSyncView is initialized, only FolderItem values are stored;
                // after, only FileRecord24. Null releases the held entity; a value of any other
                // type is not stored and leaves the held entity and its handler as they were.
                if (!FileSystemSyncView.IsInitialized)
                {
                    // Any non-null FileRecordSource passes this test, because FolderItem aliases
                    // that type.
                    if (value is FolderItem)
                    {
                        _entity = value;
                        if (_entity != null) _entity.PropertyChanged += _delChanged;
                        // Subscription comes before BindEntity, so changes raised while binding
                        // are already routed through _entity_PropertyChanged.
                        BindEntity(_entity);
                    }
                }
                else
                {
                    if (value is FileRecord24)
                    {
                        // Once initialized, only FileRecord24 instances get here, and the cast
                        // keeps the field typed as the base class.
                        _entity = value as FileRecord24;
                        if (_entity != null) _entity.PropertyChanged += _delChanged;
                        BindEntity(_entity);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the _entity field, which the Entity setter assigns just before calling here.
        /// </summary>
        protected void BindEntity(FileRecordSource value)
        {
            if (_entity != null)
            {
                RunOnDispatcher((v) =>
                    {
                        // Each key is cached along with its dependency property so a later reload
                        // asks Parent for the record that was last bound.
                        SetValue(FileIdProperty, _entity.FileId);
                        keyField_1 = _entity.FileId;
                        SetValue(ApplicationIdProperty, _entity.ApplicationId);
                        keyField_2 = _entity.ApplicationId;

                        // Each SetValue fires its change callback, which writes the same value
                        // back to the entity with IsDeferred set; the setter then sees no
                        // difference, so nothing is marked dirty. For example, entity Scale 2.0
                        // goes to the dependency property, and the callback assigns 2.0, which is
                        // equal and ignored.
                        SetValue(ScaleProperty, _entity.Scale);
                        SetValue(LabelProperty, _entity.Label);
                        SetValue(IsCheckedProperty, _entity.IsChecked);
                    }, null);
            }
            else
            {
                RunOnDispatcher((v) =>
                	{
	                    _isClearing = true;
	                    ClearValue(FileIdProperty);
	                    ClearValue(ApplicationIdProperty);
	                    ClearValue(ScaleProperty);
	                    ClearValue(LabelProperty);
	                    ClearValue(IsCheckedProperty);
	                    _isClearing = false;
                	}, null);
            }
            // The SetValue and ClearValue calls above run through Invoke, which waits, so the
            // record counts as clean only once the values are copied. HasPendingChanges is static and
            // shared by every instance, so it is left as is because other instances may have raised it.
            IsDirty = false;
        }

        public static readonly DependencyProperty FileIdProperty = DependencyProperty.Register("FileId", typeof(string), typeof(FileRecordViewModel), new UIPropertyMetadata(null));
        public string FileId
        {
            get
            {
                // Runs on the UI thread. When lazily loaded, it loads the entity if needed and
                // returns its value; with no entity, or when not lazily loaded, it returns the
                // dependency property value.
                return (string)GetOnDispatcher((v) =>
                {
                    if (IsLazyLoaded)
                    {
                        EnsureEntityLoaded();
                        if (_entity != null) return _entity.FileId;
                    }
                    return (string)GetValue(FileIdProperty);
                });
            }
            // Assignments are ignored; FileId changes only through the entity, whose change event
            // updates the dependency property.
            set { }
        }

        public static readonly DependencyProperty ApplicationIdProperty = DependencyProperty.Register("ApplicationId", typeof(string), typeof(FileRecordViewModel), new UIPropertyMetadata(null));
        public string ApplicationId
        {
            get
            {
                // Same lookup order as FileId: the loaded entity's value first, then the
                // dependency property.
                return (string)GetOnDispatcher((v) =>
                {
                    if (IsLazyLoaded)
                    {
                        EnsureEntityLoaded();
                        if (_entity != null) return _entity.ApplicationId;
                    }
                    return (string)GetValue(ApplicationIdProperty);
                });
            }
            // Assignments are ignored; the value follows the entity through
            // DispatchPropertyChanged.
            set { }
        }

        /// <summary>
        /// Pushes a new bound value into the entity through the Scale setter while IsDeferred is
        /// true, so a PropertyChanged the entity raises during the assignment is forwarded directly
        /// instead of being copied back into this property.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register("Scale", typeof(double?), typeof(FileRecordViewModel), new UIPropertyMetadata(default(double?), (obj, e) =>
        {
            var item = obj as FileRecordViewModel;
            // With no entity, even after a lazy-load attempt, the new value stays only in the
            // dependency property.
            if (item.Entity == null) return;
            ((RecordBase)item.Entity).IsDeferred = true;
            item.Scale = (double?)e.NewValue;
            item.Entity.IsDeferred = false;
        }));
        public double? Scale
        {
            get
            {
                return (double?)GetOnDispatcher((v) =>
                {
                    if (IsLazyLoaded)
                    {
                        EnsureEntityLoaded();
                        if (_entity != null) return _entity.Scale;
                    }
                    return (double?)GetValue(ScaleProperty);
                });
            }
            set
            {
                // Uses _entity directly, so an entity must be held. The lifted comparison treats
                // null and null as equal: for example, with entity Scale 2.0, assigning 2.0
                // changes nothing, while assigning 3.0 updates the entity and marks this instance
                // and the shared flag dirty.
                RunOnDispatcher((v) =>
                {
                    if (_entity.Scale != value)
                    {
                        _entity.Scale = value;
                        IsDirty = true;
                        HasPendingChanges = true;
                    }
                }, value);
            }
        }

        /// <summary>
        /// Same round trip as Scale: a bound edit reaches the entity with IsDeferred raised, and
        /// the entity's own change notification is forwarded without being written back.
        /// </summary>
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(FileRecordViewModel), new UIPropertyMetadata(null, (obj, e) =>
        {
            var item = obj as FileRecordViewModel;
            if (item.Entity == null) return;
            ((RecordBase)item.Entity).IsDeferred = true;
            item.Label = (string)e.NewValue;
            item.Entity.IsDeferred = false;
        }));
        public string Label
        {
            get
            {
                return (string)GetOnDispatcher((v) =>
                {
                    if (IsLazyLoaded)
                    {
                        EnsureEntityLoaded();
                        if (_entity != null) return _entity.Label;
                    }
                    return (string)GetValue(LabelProperty);
                });
            }
            set
            {
                // String inequality compares text, so assigning equal text from another instance
                // does not mark the record dirty.
                RunOnDispatcher((v) =>
                {
                    if (_entity.Label != value)
                    {
                        _entity.Label = value;
                        IsDirty = true;
                        HasPendingChanges = true;
                    }
                }, value);
            }
        }

        /// <summary>
        /// Same round trip as Scale, for a three-state value.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(FileRecordViewModel), new UIPropertyMetadata(default(bool?), (obj, e) =>
        {
            var item = obj as FileRecordViewModel;
            if (item.Entity == null) return;
            ((RecordBase)item.Entity).IsDeferred = true;
            item.IsChecked = (bool?)e.NewValue;
            item.Entity.IsDeferred = false;
        }));
        public bool? IsChecked
        {
            get
            {
                return (bool?)GetOnDispatcher((v) =>
                {
                    if (IsLazyLoaded)
                    {
                        EnsureEntityLoaded();
                        if (_entity != null) return _entity.IsChecked;
                    }
                    return (bool?)GetValue(IsCheckedProperty);
                });
            }
            set
            {
                RunOnDispatcher((v) =>
                {
                    // Null, true and false are three distinct states here, so moving from null to
                    // false counts as a change and marks the record dirty.
                    if (_entity.IsChecked != value)
                    {
                        _entity.IsChecked = value;
                        IsDirty = true;
                        HasPendingChanges = true;
                    }
                }, value);
            }
        }

        public FileChangeWrapper RecordNode
        {
            get
            {
                // The cached node is reused until its own entity reports stale; then it is
                // reloaded by FileId, which can itself trigger a lazy entity load.
                if (_recordNode != null && !((RecordBase)_recordNode.Entity).IsStale)
                    return _recordNode;
                _recordNode = FileSystemSyncView.TaskTree.LoadItem(FileId);
                return _recordNode;
            }
            set
            {
                // The link is written into the entity under the type that matches the current
                // mode; an `as` cast that does not match stores null.
                if (!FileSystemSyncView.IsInitialized)
                    Entity.RecordNode = value.Entity as FileRecord8;
                else
                    (Entity as FileRecord24).RecordNode = value.Entity as ApplicationRecord;
                _recordNode = value;
            }
        }

        public FileItem5 FolderItem
        {
            get
            {
                // Reused until stale, then reloaded from FolderApplier by ApplicationId.
                if (_folderItem != null && !_folderItem.Entity.IsStale)
                    return _folderItem;
                _folderItem = FileSystemSyncView.FolderApplier.LoadItem(ApplicationId);
                return _folderItem;
            }
            set
            {
                // The entity link is written only before initialization; afterwards only the cache
                // is replaced.
                if (!FileSystemSyncView.IsInitialized)
                    Entity.FileIdRecord = value.Entity as FileIdOnlyRecord;
                _folderItem = value;
            }
        }

        public IDocumentEntity[] Children
        {
            get
            {
                // Two fixed slots, and reading them may load both children; the slots can hold
                // null if a load returns nothing.
                IDocumentEntity[] items = new IDocumentEntity[2];
                items[0] = RecordNode;
                items[1] = FolderItem;
                // ExtraChildren returns null in this class, so this early return is taken; when
                // extra children are supplied, Union also drops duplicates of the first two.
                if (ExtraChildren == null || ExtraChildren.Length == 0)
                    return items;
                return items.Union(ExtraChildren).ToArray();
            }
        }

        protected IDocumentEntity[] ExtraChildren
        {
            get { return null; }
        }

        public bool IsReadOnly2
        {
            get { return false; }
        }

        public IDocumentEntity[] Siblings
        {
            // A new empty array is returned on every call.
            get { return new IDocumentEntity[0]; }
        }

        public PageHost[] Filters
        {
            get
            {
                // Created once on first read and reused afterwards, so callers get the same empty
                // array until a value is assigned.
                if (_filters == null)
                    _filters = new PageHost[0];
                return _filters;
            }
            set
            {
                // Null resets the array so that the next read creates a fresh
                // empty one.
                _filters = value;
            }
        }

        #endregion

        #region public events

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region protected methods

        protected void RaisePropertyChanging()
        {
            // Copying the event into a local first means a handler removed between the check and
            // the call cannot cause a null invocation.
            var ev = PropertyChanging;
            if (ev != null)
                ev(this, _emptyChangingArgs);
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            var ev = PropertyChanged;
            if (ev != null)
                ev(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// One shared instance, because an empty property name stands for all properties and the
        /// arguments carry no other state.
        /// </summary>
        private static PropertyChangingEventArgs _emptyChangingArgs = new PropertyChangingEventArgs(string.Empty);

        /// <summary>
        /// IsDeferred marks a change that started from a dependency property callback, where the
        /// property already holds the value, so only the event is forwarded on the current thread;
        /// any other change is copied into the dependency properties on the UI thread.
        /// </summary>
        private void _entity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var entity = sender as FileRecordSource;
            if (entity.IsDeferred)
            {
                var ev = PropertyChanged;
                if (ev != null) ev(sender, e);
            }
            else DispatchPropertyChanged(entity, e);
        }

        protected void DispatchPropertyChanged(FileRecordSource sourceEntity, PropertyChangedEventArgs e)
        {
            // Each known property name is compared with its dependency property, and SetValue runs
            // only on a difference. A callback that does fire writes back the same value, so the
            // record is not marked dirty. Unknown names are just forwarded.
            RunOnDispatcher((v) =>
            {
                switch (e.PropertyName)
                {
                    case "FileId":
                        
	                        if ((string)GetValue(FileIdProperty) != _entity.FileId)
	                        {
	                            SetValue(FileIdProperty, _entity.FileId);
	                            // Refreshing the cached key keeps a later reload pointed at the
	                            // renamed record.
	                            keyField_1 = _entity.FileId;
	                        }
                        break;

                    case "ApplicationId":
                        
	                        if ((string)GetValue(ApplicationIdProperty) != _entity.ApplicationId)
	                        {
	                            SetValue(ApplicationIdProperty, _entity.ApplicationId);
	                            keyField_2 = _entity.ApplicationId;
	                        }
                        break;

                    case "Scale":
						
                            if ((double?)GetValue(ScaleProperty) != _entity.Scale)
                            {
                                SetValue(ScaleProperty, _entity.Scale);
                            }
                        break;

                    case "Label":
						
                            if ((string)GetValue(LabelProperty) != _entity.Label)
                            {
                                SetValue(LabelProperty, _entity.Label);
                            }
                        break;

                    case "IsChecked":
						
                            if ((bool?)GetValue(IsCheckedProperty) != _entity.IsChecked)
                            {
                                SetValue(IsCheckedProperty, _entity.IsChecked);
                            }
                        break;


                    default:
                        break;
                } 
                    // Raised after the switch on the UI thread, with the entity rather than this
                    // view model as sender.
                    var ev = PropertyChanged;
                    if (ev != null) ev(sourceEntity, e);
            }, null);
        }

        #endregion

        #region private methods

        private void EnsureEntityLoaded()
        {
            // Same load as the Entity getter but without the _isClearing check; it does nothing
            // when an entity is held, when Parent is unset or collected, or when LoadEntity
            // returns null.
            if (_entity == null)
            {
                var loaded = Parent?.LoadEntity(keyField_1, keyField_2);
                if (loaded != null)
                    Entity = loaded;
            }
        }

        private void RunOnDispatcher(SendOrPostCallback callback, object arg)
        {
            // On the UI thread the callback runs inline; from any other thread Invoke blocks the
            // caller until the callback has run at Background priority, after pending
            // higher-priority dispatcher work.
            if (!Dispatcher.CheckAccess())
                Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { arg });
            else
                callback(arg);
        }

        private object GetOnDispatcher(DispatcherOperationCallback callback)
        {
            // Same threading rule as RunOnDispatcher, but it returns the callback's result; the
            // callback always receives null.
            if (!Dispatcher.CheckAccess())
                return Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
            return callback(null);
        }

        #endregion

        #region Factory methods

        /// <summary>
        /// This method creates a new FileRecordViewModel object.
        /// </summary>           
        /// <returns>FileRecordViewModel object is created.</returns>   
        public static FileRecordViewModel Create()
        {
            // Equivalent to Create(false), so the new view model gets an empty entity.
            return Create(false);
        }

        /// <summary>
        /// This method creates a new FileRecordViewModel object.
        /// </summary>
        /// <param name="fastInsert">If true, this method creates a new FileRecordViewModel object without an entity for fastInsert.</param>               
        /// <returns>FileRecordViewModel object is created.</returns>   
        public static FileRecordViewModel Create(bool fastInsert)
        {
            FileRecordViewModel viewModel = null;
            if (!fastInsert)
            {
                // The entity type follows the same mode rule as the Entity setter, so the new
                // entity is always accepted. Turning off IsEnabled and IsLazyLoaded makes the
                // getters read the dependency properties instead of asking Parent to load.
                if (!FileSystemSyncView.IsInitialized)
                    viewModel = new FileRecordViewModel(new FolderItem());
                else
                    viewModel = new FileRecordViewModel(new FileRecord24());
                viewModel.IsEnabled = false;
                viewModel.IsLazyLoaded = false;
            }
            else
            {
                // No entity here, so IsEnabled and IsLazyLoaded report true and the getters try to
                // load through Parent once one is assigned.
                viewModel = new FileRecordViewModel();
            }

            if (viewModel != null)
            {
                // Both paths start dirty, which also raises the static HasPendingChanges for every
                // instance.
                viewModel.IsDirty = true;
            }

            return viewModel;
        }

        #endregion

        #region entity operations

        public void Refresh()
        {
        }

        public void Detach()
        {
        }

        public void Save(RecordKind[] kinds = null)
        {
        }

        public void Discard()
        {
        }

        public void Commit()
        {
            // Reading Entity may lazily load first; the stale flag is set on whatever entity that
            // returns.
            Entity.IsStale = true;
        }

        /// <summary>
        /// This and the query methods below return a new empty array on each call, and the Begin
        /// variants return null, without touching the entity or the dispatcher.
        /// </summary>
        public IDocumentEntity[] Select(PageHost view, string path, bool Refresh)
        {
            return new IDocumentEntity[0];
        }

        public IAsyncResult BeginSelect(PageHost view, string path, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            return null;
        }

        public IDocumentEntity[] Collect(PageHost view, string path, bool Refresh)
        {
            return new IDocumentEntity[0];
        }

        public IPageSource[] Search(PageHost view, string path, bool Refresh)
        {
            return new IPageSource[0];
        }

        public IAsyncResult BeginSearch(PageHost view, string path, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            return null;
        }

        public IPageSource[] Lookup(PageHost view, string path, bool Refresh)
        {
            return new IPageSource[0];
        }

        public IPageSource[] Resolve(PageHost view, string path, bool Refresh)
        {
            return new IPageSource[0];
        }

        public IAsyncResult BeginResolve(PageHost view, string path, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            return null;
        }

        public IPageSource[] Find(PageHost view, string path, bool Refresh)
        {
            return new IPageSource[0];
        }

        public IPageSource[] FindByName(string path)
        {
            return new IPageSource[0];
        }

        public IPageSource[] FindByPath(string path)
        {
            return new IPageSource[0];
        }

        #endregion
    }
}
