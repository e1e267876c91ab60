/*
 * Wraps a file record as a WPF dependency object, so views can bind to its identifier, selection,
 * dirty state and view mode. The record is kept in _entity and attached through the Entity setter,
 * which moves the change subscription to it and then calls AttachEntity to copy its FileId into
 * FileIdProperty and _fileId. When no record is attached, Entity and FileId load one by _fileId
 * from the weakly held DataContext. Record change events return through OnEntityPropertyChanged
 * and are raised again, on the dispatcher thread unless the record is deferred. Most of the query
 * members return empty arrays.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.ComponentModel;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class FileEntryViewModel3 : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
		/// <summary>
		/// Read-only dependency property: it can be set only through the protected key, so code
		/// outside this class and its subclasses cannot change it.
		/// </summary>
		public System.String Identifier
        {
            get
            {
                return (System.String)GetValue(IdentifierPropertyKey.DependencyProperty);
            }
        }
        public System.String DisplayName
    	{
            get
            {
                return FormatDisplayName(true);
            }
        }
		
        /// <summary>
        /// Trims the FileId and treats null as empty, so " 42 " gives "FileID = 42" and null gives
        /// "FileID = ".
        /// </summary>
        private string FormatDisplayName(System.Boolean full)
        {
            return string.Format("FileID = {0}", (FileId ?? string.Empty).Trim());
        }
        public System.Boolean IsHidden
        {
            get 
            {
                return false;
            }
        }
        private System.Collections.Generic.List<System.WeakReference> _observers = new System.Collections.Generic.List<System.WeakReference>();
        /// <summary>
        /// Assigning this property has no effect; callers add to or remove from the returned list
        /// itself.
        /// </summary>
        public System.Collections.Generic.List<System.WeakReference> Observers 
        {
            get
            {
               return _observers; 
            }
            set
            {
            }
        }

        /// <summary>
        /// Goes through the Entity getter, so reading it can load a record from the DataContext.
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record 
        {
            get
            {
                return Entity;
            }
        }
        /// <summary>
        /// Held weakly so this view model does not keep the data context alive.
        /// </summary>
        private System.WeakReference _dataContextRef = null;
        
        public IePage.FileDataContext DataContext
        {
            get
            {
                // Returns null when no context was assigned, when the context has been collected,
                // or when the target is not a FileDataContext.
                return (_dataContextRef!=null && _dataContextRef.Target is IePage.FileDataContext) ? (IePage.FileDataContext)(_dataContextRef.Target) : null;
            }
            set
            {
                _dataContextRef = new WeakReference(value);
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
                // Null when no page is attached; otherwise the page's parent.
                return page != null ? page.Parent : null;
            }
        }
        
        private FilterableItemList2 _page = null;
        public FilterableItemList2 page
        {
            get
            {
                return _page;
            }
            set
            {
                _page = value;
            }
        }
        
        public object Tag = null;

        /// DependencyProperty for Identifier
        protected static readonly DependencyPropertyKey IdentifierPropertyKey = DependencyProperty.RegisterReadOnly("Identifier", typeof(System.String), typeof(FileEntryViewModel3), new UIPropertyMetadata("FileWebUrlIE"));

    	/// DependencyProperty for ViewMode
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewMode", typeof(ContentMode), typeof(FileEntryViewModel3), new UIPropertyMetadata(ContentMode.Normal));

        public ContentMode ViewMode  
        {
            get
            {
                return (ContentMode)GetValue(ViewModeProperty);
            }
            set
            {
                SetValue(ViewModeProperty, value);
            }
        }
        
        public System.Boolean IsHidden11
        {
            get
            {
                return false;
            }
        }
        

        /// <summary>
        /// Copies the FileId getter's result onto the attached record, so a record must be
        /// attached. When CanSave is true this is the record's own FileId; otherwise it is the
        /// FileIdProperty value.
        /// </summary>
        public void ApplyFileId()
        {
            _entity.FileId = FileId;
        }
                
        private System.Boolean _isRefreshing = false;
        public System.Boolean IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }
            set
            {
                // Setting true also raises the shared static RefreshInProgress flag. Setting false
                // leaves that flag alone.
                _isRefreshing = value;
                if (value) RefreshInProgress = true;
            }
        }

        /// <summary>
        /// With no record, reads return true and writes are dropped; CanSave below follows the same
        /// rule.
        /// </summary>
        public System.Boolean CanEdit
        {
            get
            {
                return Entity != null ? Entity.CanEdit : true;
            }
            set
            {
                if (Entity != null) Entity.CanEdit = value;
            }
        }

        public System.Boolean CanSave
        {
            get
            {
                return Entity != null ? Entity.CanSave : true;
            }
            set
            {
                if (Entity != null) Entity.CanSave = value;
            }
        }
        
        private PropertyChangedEventHandler _delChanged = null;
        private GarreLix.FileSystem.Data.FileSystemVShellDB.IFileQuerySource _entity = null;
        private System.Boolean _isClearing = false;
        private System.String _fileId = null;
        /// <summary>
        /// The getter loads lazily: if no record is attached, no clear is running and a context is
        /// available, it asks the context for the record with _fileId and attaches it through the
        /// setter.
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity3 Entity
        {
            get
            {
                IePage.FileDataContext context = DataContext;
                if(_entity == null && _isClearing==false && context != null)
                {
                   GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity3 loaded = context.GetFileEntity(_fileId); ;
                   if(loaded!=null)
                     Entity = loaded;
                }
                return _entity;
            }
            set
            {
                // Setting the same record again returns early, so it is not subscribed twice.
                if(value == _entity) return;
                // Unsubscribes from the old record first, so it no longer forwards changes to this
                // view model.
                if (_entity != null)  
                  _entity.PropertyChanged -= _delChanged;
                // A value that is not an IFileQuerySource is handled like null: the field is
                // cleared and the FileId property is reset.
                if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.IFileQuerySource)
                {
                    _entity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.IFileQuerySource;
                    if (_entity != null) _entity.PropertyChanged += _delChanged;
                    AttachEntity(_entity);
                }
                else
                {
                    _entity = null;
                    AttachEntity(null);
                }
            }
        }
        
        /// <summary>
        /// Reads the _entity field rather than its argument, so the caller must assign _entity
        /// first. Off the UI thread it runs the update synchronously through Dispatcher.Invoke at
        /// Background priority; on the UI thread it runs the same delegate directly.
        /// </summary>
        protected void AttachEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity3 value)
        {
            if (_entity != null)
            {
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new System.Threading.SendOrPostCallback(delegate(object v)
                                                                                                                                        {
                                                                                                                                            SetValue(FileIdProperty,((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity3)_entity).FileId);
                                                                                                                                            _fileId = _entity.FileId;
                                                                                                                                        }), null);
                else
                    new System.Threading.SendOrPostCallback(delegate(object v)
                                                                {
                                                                    SetValue(FileIdProperty,((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity3)_entity).FileId);
                                                                    _fileId = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity3)_entity).FileId;
                                                                })(null);
                                           
            }
            else
            {
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new System.Threading.SendOrPostCallback(delegate(object v)
                                                                                                                                        {
                                                                                                                                            // While _isClearing is true the Entity getter does
                                                                                                                                            // not reload a record, so code that reads Entity
                                                                                                                                            // during the clear gets null back.
                                                                                                                                            _isClearing = true;
                                                                                                                                            ClearValue(FileIdProperty);
                                                                                                                                            _isClearing = false;
                                                                                                                                        }), null);
                else
                    new System.Threading.SendOrPostCallback(delegate(object v)
                                                                {
                                                                    _isClearing = true;
                                                                    ClearValue(FileIdProperty);
                                                                    _isClearing = false;
                                                                })(null);
            }
            // Attaching or clearing always ends this instance's refresh. RefreshInProgress is shared by
            // every instance, so it is left as is because other instances may have raised it.
            IsRefreshing = false;
        }
        
        /// <summary>
        /// Shared by every instance and assigned only by the IsRefreshing setter, which only ever
        /// sets it to true; this class never lowers it.
        /// </summary>
        public static bool RefreshInProgress = false;
        
        /// <summary>
        /// Property for IsSelected
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(System.Boolean), typeof(FileEntryViewModel3), new UIPropertyMetadata(false));
        
        public System.Boolean IsSelected
        {
            get
            {
               return (System.Boolean)GetValue(IsSelectedProperty);
            }
            set
            {
              SetValue(IsSelectedProperty,value);
            }
        }
                
        /// <summary>
        /// Property for IsDirty
        /// </summary>
        public static readonly DependencyProperty IsDirtyProperty = DependencyProperty.Register("IsDirty", typeof(System.Boolean), typeof(FileEntryViewModel3), new UIPropertyMetadata(false));
        
        /// <summary>
        /// Both the getter and the setter use _entity directly, without the lazy load that Entity
        /// performs, so a record must already be attached. The setter updates the record first and
        /// then the bound dependency property.
        /// </summary>
        public System.Boolean IsDirty
        {
            get
            {
                return _entity.IsDirty;
            }
            set
            {
              ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)_entity).IsDirty = value;
              SetValue(IsDirtyProperty,value);
            }
        }
                
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// One shared args instance with an empty property name, passed on every PropertyChanging
		/// call.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs EmptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		protected void OnPropertyChanging()
		{
			if (this.PropertyChanging != null)
			{
				this.PropertyChanging(this, FileEntryViewModel3.EmptyChangingArgs);
			}
		}
		/// <summary>
		/// Builds new args on each call, carrying the given property name.
		/// </summary>
		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// The sender must be a FileEntity3, because it is cast without a check. Deferred records
		/// have their event forwarded at once on the calling thread; the rest go through the
		/// dispatcher. In both cases the record stays the sender, not this view model.
		/// </summary>
		private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity3 mobj = (GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity3)sender;
			if (mobj.IsDeferred)
			{
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(sender, e);
				}
			}
			else
			{
				this.RaisePropertyChangedOnDispatcher(mobj, e);
			}
		}
		/// <summary>
		/// For a "FileId" change, copies the record's FileId into FileIdProperty and _fileId, but
		/// only when it differs from the value already held, so equal values cause no extra
		/// SetValue. The event is forwarded afterwards, so handlers see the updated value.
		/// </summary>
		protected void RaisePropertyChangedOnDispatcher(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity3 record, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new System.Threading.SendOrPostCallback(delegate(object v)
				{
					string propertyName = e.PropertyName;
					if (propertyName == "FileId")
					{
						if ((string)this.GetValue(FileEntryViewModel3.FileIdProperty) != ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity3)this._entity).FileId)
						{
							this.SetValue(FileEntryViewModel3.FileIdProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity3)this._entity).FileId);
							this._fileId = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity3)this._entity).FileId;
						}
					}
					if (this.PropertyChanged != null)
					{
						this.PropertyChanged(record, e);
					}
				}), null);
			}
			else
			{
				new System.Threading.SendOrPostCallback(delegate(object v)
				{
					string propertyName = e.PropertyName;
					if (propertyName == "FileId")
					{
						if ((string)this.GetValue(FileEntryViewModel3.FileIdProperty) != ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity3)this._entity).FileId)
						{
							this.SetValue(FileEntryViewModel3.FileIdProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity3)this._entity).FileId);
							this._fileId = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity3)this._entity).FileId;
						}
					}
					if (this.PropertyChanged != null)
					{
						this.PropertyChanged(record, e);
					}
				})(null);
			}
		}
        /// <summary>
        /// Creates the handler before any record can be assigned, because the Entity setter
        /// subscribes with _delChanged, and the constructor below relies on it.
        /// </summary>
        public FileEntryViewModel3()
        {
            _delChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged);
        }
        
        public FileEntryViewModel3(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity3 entity)
            : this()
        {

            // Goes through the setter, so the record is subscribed and its FileId is copied in; a
            // null entity returns early and nothing is attached.
            Entity = entity;

        }
        
        
        public static FileEntryViewModel3 Create()
        {
            return Create(false);
        }
        
        /// <summary>
        /// With withoutEntity false, it throws when FileSystemSyncView.IsInitialized is true.
        /// Otherwise it builds a view model over a new IFileQuerySource and turns CanEdit and
        /// CanSave off on that record. The constructor's AttachEntity sets IsRefreshing to false,
        /// and the IsRefreshing = true below then sets it again. A new instance therefore starts
        /// out refreshing, which also raises RefreshInProgress.
        /// </summary>
        public static FileEntryViewModel3 Create(System.Boolean withoutEntity)
        {
            FileEntryViewModel3 created = null;
            if (!withoutEntity)
            {
                if (FileSystemSyncView.IsInitialized)
                    throw new Exception("");
                else created = new FileEntryViewModel3(new GarreLix.FileSystem.Data.FileSystemVShellDB.IFileQuerySource());
                created.CanEdit = false;
                created.CanSave = false;
            }
            else
                created = new FileEntryViewModel3();

            if (created != null)
            {
                created.IsRefreshing = true;
            }

            return created;
        }
                
        public void Reload() 
        { 
        }
         
        public void Flush() 
        { 
        }
                
        /// <summary>
        /// The getter runs on the dispatcher thread, synchronously at Background priority when it
        /// is called from elsewhere. With CanSave true it may load the record and return the
        /// record's FileId. With CanSave false, as after Create, or with no record, it returns the
        /// FileIdProperty value. The setter discards its value.
        /// </summary>
        public System.String FileId
        {
            get 
            {
                System.Windows.Threading.DispatcherOperationCallback getter = new System.Windows.Threading.DispatcherOperationCallback(delegate (object v)
                        {
                            if (CanSave)
                            {
                                IePage.FileDataContext context = DataContext;
                                // Loads by _fileId, the copy kept by AttachEntity and the change
                                // handler, because FileIdProperty can only be read on the
                                // dispatcher thread.
                                if (_entity == null && context != null)
                                {
                                    FileEntity3 loaded = context.GetFileEntity(_fileId);
                                    if (loaded != null)
                                        Entity = loaded;
                                }
                                if (_entity != null)
                                    return _entity.FileId;
                            }
                            return (System.String)GetValue(FileIdProperty);
                      });
                if (!Dispatcher.CheckAccess())
                    return (System.String)Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, getter, null);
                else
                    return (System.String)getter(null);
            }
            set 
            { 
            }
        }
            	/// DependencyProperty for FileId
		public static readonly DependencyProperty FileIdProperty = DependencyProperty.Register("FileId", typeof(System.String), typeof(FileEntryViewModel3), new UIPropertyMetadata((System.String)null));
        
        private GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem12 _currentNode = null;
        
        /// <summary>
        /// The cached node is reused while its record is not dirty. Otherwise it is fetched again
        /// from FileSystemSyncView.NodeProvider by FileId, which itself may go through the
        /// dispatcher.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem12 CurrentNode
        {
            get
            {
                if(_currentNode != null && _currentNode.Entity.IsDirty == false)
                   return _currentNode;
                else
                {
                   _currentNode = FileSystemSyncView.NodeProvider.GetNode(FileId);
                   return _currentNode;
                }
            }
            set
            {
                // When the sync view is not initialized, the setter also stores the node's entity,
                // cast to PolicyEntry, on the record. In that case value must not be null, because
                // value.Entity is read.
                if(!  FileSystemSyncView.IsInitialized)
                     ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileQuerySource)Entity).CurrentNode = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.PolicyEntry;
                _currentNode = value;  
            }
        }
        /// <summary>
        /// CurrentNode always comes first. Extra nodes are merged with Union, which drops
        /// duplicates, so an extra node equal to CurrentNode appears only once.
        /// </summary>
        public IDocumentEntity[] Children
        {
            get
            {
                IDocumentEntity[] children = null;
                if (ExtraChildNodes == null || ExtraChildNodes.Length == 0)
                {
                    children = new IDocumentEntity[1];
                    children[0] = CurrentNode;
                    return children;
                }
                else
                {
                    children = new IDocumentEntity[1];
                    children[0] = CurrentNode;
                    return children.Union(ExtraChildNodes).ToArray<IDocumentEntity>();
                }
            }
        }

        public void Save(RecordKind[] kinds = null)
        {
        }
        public void Discard()
        {
        }
        
        protected IDocumentEntity[] ExtraChildNodes
        {
            get
            {
                return null;
            }
        }        
        public System.Boolean IsReadOnly2
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// Returns a new empty array on each call, never null.
        /// </summary>
        public IDocumentEntity[] Siblings
        {
            get 
            {
                return new IDocumentEntity[0];
            }
        }
                
        private PageHost[] _filters = null;
        /// <summary>
        /// The getter creates an empty array on first read, so callers never get null.
        /// </summary>
        public PageHost[] Filters
        {
            get
            {
                if (_filters == null)
                {
                    _filters = new PageHost[0];
                }
                return _filters;
            }
            set
            {
                // Null resets the value to a fresh empty array on the
                // next read.
                if (value == null)
                    _filters = null;
                else
                    _filters = value;
            }
        }
        
        /// <summary>
        /// Returns a new empty array on each call; Collect, Search, Lookup, Resolve, Find,
        /// FindByName and FindByPath behave the same way.
        /// </summary>
        public IDocumentEntity[] Select(PageHost view, String filter, Boolean Refresh)
        {
            return new IDocumentEntity[0];
        }
        
        /// <summary>
        /// Returns null, so callers cannot wait on the result or read it; BeginSearch and
        /// BeginResolve do the same.
        /// </summary>
        public System.IAsyncResult BeginSelect(PageHost view, String filter, Boolean Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {  
            return null;
        }
        
        public IDocumentEntity[] Collect(PageHost view, String filter, Boolean Refresh)
        {
            return new IDocumentEntity[0];
        }
        
        public IPageSource[] Search(PageHost view , String filter , Boolean Refresh)
        {
            return new IPageSource[0];
        }
        
        public System.IAsyncResult BeginSearch(PageHost view, String filter, Boolean Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {  
            return null;
        }
        
        public IPageSource[] Lookup(PageHost view , String filter , Boolean Refresh)
        {
            return new IPageSource[0];
        }
        
        public IPageSource[] Resolve(PageHost view, String filter, Boolean Refresh)
        {
            return new IPageSource[0];
        }

        public System.IAsyncResult BeginResolve(PageHost view, String filter, Boolean Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
        {
            return null;
        }
        
        public IPageSource[] Find(PageHost view , String filter , Boolean Refresh)
        {
            return new IPageSource[0];
        }
        
        public IPageSource[] FindByName(String filter)
        {
            return new IPageSource[0];
        }
                
        public IPageSource[] FindByPath(String filter)
        {
            return new IPageSource[0];
        }
                
        /// <summary>
        /// Goes through the Entity getter, so the record may be loaded first. When no record can be
        /// found, Entity is null and the assignment throws.
        /// </summary>
        public void Commit()
        {
            Entity.IsDirty = true;
        }
    }
}
