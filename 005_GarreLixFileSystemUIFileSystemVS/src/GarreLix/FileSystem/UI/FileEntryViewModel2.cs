/*
 * A WPF view model binds one file change record to dependency properties so a tree can show and
 * edit its FileId, ReferenceId and Title. Records are assigned through Entity, which accepts only
 * FileItemChange before FileSystemSyncView is initialized and FileChange after, subscribes to the
 * record's PropertyChanged, and copies its values into the dependency properties on the dispatcher
 * thread. Record changes flow back through OnRecordPropertyChanged and DispatchPropertyChanged.
 * Title edits flow forward through the Title property callback and setter, and the record's
 * IsDeferred flag keeps the two directions from echoing. When no record is held, the remembered
 * key pair lets Entity and the getters fetch it again from the weakly held Loader, and
 * FileCommands2 declares routed commands typed on this view model.
 */
using System;
using System.Linq;
using System.Data;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;

using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using GarreLix;
using GarreLix.FileSystem;
using GarreLix.FileSystem.Data;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI
{
	namespace FileSystemVShellDB
	{
    public partial class FileEntryViewModel2 : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
		/// <summary>
		/// Read-only registration: the getter below reads through the key's DependencyProperty, and
		/// with nothing set it yields the registered default string.
		/// </summary>
		protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileEntryViewModel2), new UIPropertyMetadata(@"WebUrlGraph"));

		public string Identifier {
			get { return (string)base.GetValue(FileEntryViewModel2.IdentifierProperty.DependencyProperty); }
		}

		public string DisplayName {
			get { return this.FormatDisplayName(true); }
		}

		/// <summary>
		/// Null ids become empty and both are trimmed, so FileId " a1 " with ReferenceId null gives
		/// "FileID = a1, ReferenceID = ". Each id read goes through the dispatcher-marshalled
		/// getters.
		/// </summary>
		string FormatDisplayName(bool detailed)
		{
			return string.Format("FileID = {0}, ReferenceID = {1}", (FileId ?? string.Empty).Trim() , (ReferenceId ?? string.Empty).Trim() );
		}

		/// <summary>
		/// The record's hidden flag, which the tree pager (FileTreePager) sets once the entry is submitted.
		/// </summary>
		public bool IsHidden { 
			get { return IsVisible; }
			set { IsVisible = value; }
		}

		/// <summary>
		/// The list instance is fixed for the object's lifetime because the setter below discards
		/// its value; entries are WeakReference, so observers are not kept alive by it.
		/// </summary>
		List<WeakReference> _observers = new List<WeakReference>();
		public List<WeakReference> Observers { 
			get { return _observers; }
      set {}
		}

    public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record {
      get { return Entity; }
    }

    /// <summary>
    /// The loader is held weakly, so once it is collected Loader reads null and the lazy record
    /// lookups in Entity and the getters stop.
    /// </summary>
    System.WeakReference _loaderRef = null;

    public FileTreePager.PageSourceBase Loader {
      get { return _loaderRef == null ? null : _loaderRef.Target as FileTreePager.PageSourceBase; }
      // Every assignment wraps the value in a new WeakReference, so assigning null also makes the
      // getter return null.
      set { _loaderRef = new System.WeakReference(value); }
    }

    public override string ToString()
    {
       return DisplayName;
    }

    public IPagedDocument Document
    {
    	// Null when there is no page or when its ViewState is not an IPagedDocument.
    	get { return (this.page != null) ? ((this.page).ViewState as IPagedDocument) : null; }
    }

    VShellFileList _page = null;
    public VShellFileList page {
      get { return _page; }
      set { _page = value; }
    }

    public object Tag = null; //Non-data state container variable

    public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register("DisplayMode", typeof(ContentMode), typeof(FileEntryViewModel2), new UIPropertyMetadata(ContentMode.Normal)); 
    public ContentMode DisplayMode
    {
      get { return (ContentMode)GetValue(DisplayModeProperty); }
      set { SetValue(DisplayModeProperty, value); }
    }

    public bool IsPinned {
      get { return false; }
    }

    /// <summary>
    /// FileId and ReferenceId read the record itself when caching is enabled, so this copy matters
    /// when IsCacheEnabled is false, as Create sets it: the dependency property values are then
    /// written into the record.
    /// </summary>
    public void CopyToRecord() {
      _entity.Label = FileId;
      _entity.ReferenceId = ReferenceId;
    }

    bool _isDirty = false;
    /// <summary>
    /// Setting true also raises the static AnyDirty. Setting false clears only this instance.
    /// </summary>
    public bool IsDirty {
        get { return _isDirty; }
        set { _isDirty = value;
            if (value) AnyDirty = true;
        }
    }
    public static bool AnyDirty = false;
    /// <summary>
    /// Maps to the record's IsHidden flag. With no record it reads true and writes are dropped, and
    /// going through Entity may first fetch the record from Loader.
    /// </summary>
    public bool IsVisible
    {
      get { return (Entity != null) ? Entity.IsHidden : true; }
      set { if (Entity != null) Entity.IsHidden = value; }
    }
    /// <summary>
    /// Maps to the record's IsPinned flag, with the same no-record behaviour as IsVisible. When
    /// false, the FileId, ReferenceId and Title getters return the dependency property values
    /// instead of the record's.
    /// </summary>
    public bool IsCacheEnabled
    {
      get { return (Entity != null) ? Entity.IsPinned : true; }
      set { if (Entity != null) Entity.IsPinned = value; }
    }

    public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(FileEntryViewModel2), new UIPropertyMetadata(false));

    public bool IsExpanded
    {
      get { return (bool)base.GetValue(IsExpandedProperty); }
      set { base.SetValue(IsExpandedProperty, value); }
    }

    public static readonly DependencyProperty NeedsRefreshProperty = DependencyProperty.Register("NeedsRefresh", typeof(bool), typeof(FileEntryViewModel2), new UIPropertyMetadata(false));

    /// <summary>
    /// The getter reads _entity directly, not Entity, so it does not trigger a Loader lookup. The
    /// dependency property is written only here, so it reflects the last value set through this
    /// property.
    /// </summary>
    public bool NeedsRefresh
    {
      get { return _entity.NeedsRefresh; }
      set { _entity.NeedsRefresh = value; base.SetValue(NeedsRefreshProperty, value); }
    }

    private PropertyChangedEventHandler _delChanged;

    GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeSource _entity = null;
    bool _isClearing = false;
    string _fileIdKey = null; string _referenceIdKey = null;

    /// <summary>
    /// One handler instance is kept for the object's lifetime and used for every subscribe and
    /// unsubscribe on records.
    /// </summary>
    public FileEntryViewModel2()
    {
      _delChanged = new PropertyChangedEventHandler(OnRecordPropertyChanged);
    }

    /// <summary>
    /// The Entity setter filters by type, so a record of the type not accepted in the current
    /// initialization state leaves the view model without a record.
    /// </summary>
    public FileEntryViewModel2(GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeSource entity) : this()
    {
      Entity = entity;
    }

    public GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeSource Entity
    {
      get
      {
            // The lazy lookup is skipped while _isClearing is set. ClearValue on TitleProperty
            // runs the Title callback, which reads Entity, and without the flag that read could
            // reattach a record from Loader in the middle of a clear.
            if(_entity == null && !_isClearing && Loader != null)
            {
              GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeSource record = Loader.FindRecord(_fileIdKey, _referenceIdKey);
              if(record != null)
                 Entity = record;
            }
           return _entity;
      }
      set
      {
         if (value != _entity)
         {
             // When the new value is accepted or null, the handler is detached from the old record
             // first, so that record's changes no longer reach this view model.
             if (_entity != null && (value == null || (FileSystemSyncView.IsInitialized ? value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileChange : value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileItemChange))) _entity.PropertyChanged -= _delChanged;
             if (value == null) _entity = null;
          // Only FileItemChange is accepted before FileSystemSyncView is initialized, and only
          // FileChange after. Null releases _entity; a value of any other type leaves it as it was.
          // Both skip AttachRecord.
          if(!FileSystemSyncView.IsInitialized)
          {
             if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileItemChange)
             {
                _entity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItemChange;
                if (_entity != null) _entity.PropertyChanged += _delChanged;
                AttachRecord(_entity);
             }
          }
          else
          {
             if(value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileChange)
             {
                _entity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileChange;
                if (_entity != null) _entity.PropertyChanged += _delChanged;
                AttachRecord(_entity);
             }
          }
         }
      }
    }

    /// <summary>
    /// Callers pass _entity, and the method tests the field itself. The sync branch records Label
    /// and ReferenceId as the lookup keys that Entity and the getters later pass to
    /// Loader.FindRecord.
    /// </summary>
    protected void AttachRecord(FileChangeSource value) {
      if(_entity != null)
      {
          SendOrPostCallback sync = new SendOrPostCallback(delegate(object v) { //Sync all properties
            SetValue(FileEntryViewModel2.FileIdProperty, _entity.Label);
            _fileIdKey = _entity.Label;
            SetValue(FileEntryViewModel2.ReferenceIdProperty, _entity.ReferenceId);
            _referenceIdKey = _entity.ReferenceId;
            // Setting TitleProperty runs the Title callback, which writes the same string back
            // through the Title setter. Its comparison finds no change, so the record is not
            // rewritten.
            SetValue(FileEntryViewModel2.TitleProperty, _entity.Title);
          });
          // From another thread, Invoke blocks until the dispatcher has run the callback at
          // Background priority, so the values are in place when AttachRecord returns.
          if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(sync, DispatcherPriority.Background, new object[1]);
          else sync(null);
      }
      else
      {
          SendOrPostCallback clear = new SendOrPostCallback(delegate(object v) { //Clear all properties
            _isClearing = true;
            ClearValue(FileEntryViewModel2.FileIdProperty);
            ClearValue(FileEntryViewModel2.ReferenceIdProperty);
            ClearValue(FileEntryViewModel2.TitleProperty);
            _isClearing = false;
          });
          if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(clear, DispatcherPriority.Background, new object[1]);
          else clear(null);
      }
      // Attaching or clearing a record counts as a clean state. AnyDirty is static and shared by
      // every instance, so it is left as is because other instances may have raised it.
      IsDirty = false;
    }

    public event PropertyChangingEventHandler PropertyChanging;
    public event PropertyChangedEventHandler PropertyChanged;
    static PropertyChangingEventArgs _emptyChangingArgs = new PropertyChangingEventArgs(string.Empty);

    protected void RaisePropertyChanging() { if (PropertyChanging != null) PropertyChanging(this, _emptyChangingArgs); }
    protected void RaisePropertyChanged(string propertyName)
    {
       if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    void OnRecordPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
       // A record with IsDeferred set is being written from the Title callback, so its change is
       // forwarded at once on the current thread without syncing dependency properties back.
       FileChangeSource record = sender as FileChangeSource;
       if (record.IsDeferred)
       {
          if (PropertyChanged != null) PropertyChanged(sender, e);
       }
       else DispatchPropertyChanged(record, e);
    }

    protected void DispatchPropertyChanged(FileChangeSource record, PropertyChangedEventArgs e)
    {
       // Each branch compares before SetValue, so an unchanged value causes no write. For Title,
       // the resulting callback writes back a value the record already holds, and the setter's
       // comparison stops it there. Other property names are only forwarded.
       SendOrPostCallback dispatch = new SendOrPostCallback(delegate(object v) {
          switch (e.PropertyName)
          {
             case "Label":
                if ((string)GetValue(FileEntryViewModel2.FileIdProperty) != _entity.Label)
                {
                   SetValue(FileEntryViewModel2.FileIdProperty, _entity.Label);
                   _fileIdKey = _entity.Label;
                }
                break;
             case "ReferenceId":
                if ((string)GetValue(FileEntryViewModel2.ReferenceIdProperty) != _entity.ReferenceId)
                {
                   SetValue(FileEntryViewModel2.ReferenceIdProperty, _entity.ReferenceId);
                   _referenceIdKey = _entity.ReferenceId;
                }
                break;
             case "Title":
                if ((string)GetValue(FileEntryViewModel2.TitleProperty) != _entity.Title)
                {
                   SetValue(FileEntryViewModel2.TitleProperty, _entity.Title);
                }
                break;
          }
          // The event is raised with the record, not this view model, as sender, and with the
          // record's own event args.
          if (PropertyChanged != null) PropertyChanged(record, e);
       });
       if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(dispatch, DispatcherPriority.Background, new object[1]);
       else dispatch(null);
    }

    public static GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntryViewModel2 Create()
    {
      return Create(false);
    }
    
    /// <summary>
    /// A non-detached item gets a new record of the type the current initialization state accepts,
    /// with IsHidden and IsPinned both false. A detached item has no record.
    /// </summary>
    public static GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntryViewModel2 Create(bool detached)
    {
      FileEntryViewModel2 item = null;
      if(!detached)
      {
        if(!FileSystemSyncView.IsInitialized) item = new FileEntryViewModel2(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileItemChange());
        else item = new FileEntryViewModel2(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileChange());
        item.IsVisible = false;
        item.IsCacheEnabled = false;
      }
      else
      {
        item = new FileEntryViewModel2();
      }
      if(item != null)
      {
      // The constructor's AttachRecord left IsDirty false, so it is raised here afterwards, which
      // also sets the static AnyDirty.
      item.IsDirty = true;
      }
      return item;
    }

   public void OnLoaded() {

   }

   public void OnUnloaded() {
   }

   public static readonly DependencyProperty FileIdProperty = DependencyProperty.Register("FileId", typeof(string), typeof(FileEntryViewModel2), new UIPropertyMetadata(null));
   /// <summary>
   /// The read runs on the dispatcher thread and returns the record's Label when caching is enabled
   /// and a record is held or found, else the FileIdProperty value. The setter ignores its value.
   /// </summary>
   public string FileId
   {
     get {
       DispatcherOperationCallback read = new DispatcherOperationCallback(delegate(object v) {
        	    if(IsCacheEnabled) {
		   	      if (_entity == null && Loader != null) {
          				GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeSource record = Loader.FindRecord(_fileIdKey, _referenceIdKey);
          				if (record != null) 
          				    Entity = record;
        			  }
                  if(_entity != null) 
		                   return _entity.Label;
    			}
            return (string)GetValue(FileEntryViewModel2.FileIdProperty); 
         });
       if (!this.Dispatcher.CheckAccess())
         return (string)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
       return (string)read(null);
     }
     set { }
   }

   public static readonly DependencyProperty ReferenceIdProperty = DependencyProperty.Register("ReferenceId", typeof(string), typeof(FileEntryViewModel2), new UIPropertyMetadata(null));
   /// <summary>
   /// Same read path as FileId, returning the record's ReferenceId or the ReferenceIdProperty
   /// value.
   /// </summary>
   public string ReferenceId
   {
     get {
       DispatcherOperationCallback read = new DispatcherOperationCallback(delegate(object v) { 
             if(IsCacheEnabled) {  
		      	if (_entity == null && Loader != null) {
  	    			GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeSource record = Loader.FindRecord(_fileIdKey, _referenceIdKey);
  		    		if (record != null)
  			    	    Entity = record;
  				      }
  		        if(_entity != null)
			            return _entity.ReferenceId; 
            }
            return (string) GetValue(ReferenceIdProperty); 
         });
       if (!this.Dispatcher.CheckAccess())
         return (string)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
       return (string)read(null);
     }
     set { }
   }

   public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(FileEntryViewModel2), new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    		{
			// IsDeferred brackets the write so the record's change notification is forwarded
			// directly instead of re-syncing TitleProperty. With no record the new value stays
			// only in the dependency property.
			FileEntryViewModel2 item = obj as FileEntryViewModel2;
			if(item.Entity != null)
			{
			   ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
			   item.Title = e.NewValue as string;
			   ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
			}
		}));
   public string Title
   {
     get {
       DispatcherOperationCallback read = new DispatcherOperationCallback(delegate(object v) { 
	             if(IsCacheEnabled) {  
		      	    if (_entity == null && Loader != null) {
  	    			  GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeSource record = Loader.FindRecord(_fileIdKey, _referenceIdKey);
  		    		  if (record != null)
  			    	      Entity = record;
  				     }
			        if(_entity != null) 
		                return _entity.Title;
 				}
			    return (string) GetValue(TitleProperty); 
        });
       if (!this.Dispatcher.CheckAccess())
         return (string)this.Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
       return (string)read(null);
     }
     set { 
      SendOrPostCallback apply = new SendOrPostCallback(delegate(object v) {
       // Uses _entity directly, so no Loader lookup happens here. A changed title marks this
       // instance and the shared AnyDirty flag.
       if(_entity.Title != value)
       {
          _entity.Title = value; IsDirty = true; FileEntryViewModel2.AnyDirty = true;
       }
      });
      // The new value is passed along with the callback, and the lambda also captures it.
      if (!this.Dispatcher.CheckAccess()) Dispatcher.Invoke(apply, DispatcherPriority.Background, new object[] { value });
      else apply(value);
     }
   }

   FileItem12 _fileIdNode = null;
   public FileItem12 FileIdNode
   {
     get { 
       // The cached node is reused until its own record reports NeedsRefresh. It is then looked up
       // again, or added, by the current FileId.
       if(_fileIdNode != null && !_fileIdNode.Entity.NeedsRefresh) return _fileIdNode;
       else
       {
          _fileIdNode = FileSystemSyncView.NodeProvider.FindOrAddItem(FileId);
          return _fileIdNode; 
       }
     }
     set { 
     	// Before initialization Entity can only hold a FileItemChange, so the cast targets that
     	// type. The node's record is stored as the path only when it is a PolicyEntry, otherwise
     	// null.
     	if(!FileSystemSyncView.IsInitialized) ((FileItemChange)Entity).WebUrlFileIdPath = value.Entity as PolicyEntry;
     	_fileIdNode = value; }
   }
   
   FileItem12 _referenceIdNode = null;
   public FileItem12 ReferenceIdNode
   {
     get { 
       // Same caching rule as FileIdNode, keyed by ReferenceId.
       if(_referenceIdNode != null && !_referenceIdNode.Entity.NeedsRefresh) return _referenceIdNode;
       else
       {
          _referenceIdNode = FileSystemSyncView.NodeProvider.FindOrAddItem(ReferenceId);
          return _referenceIdNode; 
       }
     }
     set { 
      if(!FileSystemSyncView.IsInitialized) ((FileItemChange)Entity).WebUrlReferenceIdPath = value.Entity as PolicyEntry;
      _referenceIdNode = value; 
     }
   }
   
   	public IDocumentEntity[] Children
    {
    	get
	    {	
    		// Reading the children resolves both nodes through their getters, which may call
    		// FindOrAddItem. Union drops duplicates when extra children are present.
    		if(ExtraChildren != null && ExtraChildren.Length > 0) 
                   return new IDocumentEntity[] {FileIdNode, ReferenceIdNode}.Union(ExtraChildren).ToArray();
            else return new IDocumentEntity[] {FileIdNode, ReferenceIdNode};
     }
   }

    /// <summary>
    /// Save and Discard have empty bodies, so they neither persist the record nor reset IsDirty.
    /// </summary>
    public void Save(RecordKind[] kinds = null) {
    	
    }

   public void Discard() {
   }

   protected IDocumentEntity[] ExtraChildren {
   	get { return null; }
   }

   public bool IsReadOnly2 {
   	get { return false; }
   }

   public IDocumentEntity[] Siblings { 
   	get { return new IDocumentEntity[0]; }
   }

   PageHost[] _filters = null;
   public PageHost[] Filters
   {
     get {
      // Created lazily as an empty array. The setter acts only on null, which resets the field so
      // the next read builds a new empty array; non-null values are ignored.
      if(_filters == null) {
        _filters = new PageHost[] { };
      }
      return _filters;
     }
     set { if(value == null) _filters = null; }
   }

   public IDocumentEntity[] Select(PageHost host, string filter, bool Refresh)
   {
   	// Each query member answers with an empty result. The Begin variants return null without
   	// invoking the callback.
   	return new IDocumentEntity[]{};
   }

    public System.IAsyncResult BeginSelect(PageHost host, string filter, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
    {
    	return null;
    }

   public IDocumentEntity[] Collect(PageHost host, string filter, bool Refresh)
   {
   	return new IDocumentEntity[]{};
   }

   public IPageSource[] Search(PageHost host, string filter, bool Refresh)
   {
   	return new IPageSource[]{};
   }

    public System.IAsyncResult BeginSearch(PageHost host, string filter, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
    {
    	return null;
    }

   public IPageSource[] Lookup(PageHost host, string filter, bool Refresh)
   {
   	return new IPageSource[]{};
   }

   public IPageSource[] Resolve(PageHost host, string filter, bool Refresh)
   {
   	return new IPageSource[]{};
   }

    public System.IAsyncResult BeginResolve(PageHost host, string filter, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
    {
    	return null;
    }

   public IPageSource[] Find(PageHost host, string filter, bool Refresh)
   {
   	return new IPageSource[]{};
   }

   public IPageSource[] FindByName(string filter)
   {
   	return new IPageSource[]{};
   }

   public IPageSource[] FindByPath(string filter)
   {
   	return new IPageSource[]{};
   }
   
   /// <summary>
   /// Goes through Entity, so a missing record may first be fetched from Loader. Only the record's
   /// NeedsRefresh is set; NeedsRefreshProperty is left unchanged.
   /// </summary>
   public void Commit() { Entity.NeedsRefresh = true; }
  }
  
  /// <summary>
  /// Six routed commands owned by this type. The private constructors hand execute and filter
  /// delegates, plus optional validators, to CommandBase, so only this class can create instances.
  /// </summary>
  public class FileCommands2 : CommandBase<FileEntryViewModel2>
  {
    private FileCommands2(EntityHandler<FileEntryViewModel2> exe, EntityFilter<FileEntryViewModel2> prob) : base(exe, prob) { }
    private FileCommands2(EntityHandler<FileEntryViewModel2> exe, EntityFilter<FileEntryViewModel2> prob, EntityMatcher<FileEntryViewModel2>[] validators) : base(exe, prob, validators) { }
    public static readonly RoutedCommand PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(FileCommands2));
    public static readonly RoutedCommand SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(FileCommands2));
    public static readonly RoutedCommand TertiaryCommand = new RoutedCommand("TertiaryCommand", typeof(FileCommands2));
    public static readonly RoutedCommand QuaternaryCommand = new RoutedCommand("QuaternaryCommand", typeof(FileCommands2));
    public static readonly RoutedCommand QuinaryCommand = new RoutedCommand("QuinaryCommand", typeof(FileCommands2));
    public static readonly RoutedCommand SenaryCommand = new RoutedCommand("SenaryCommand", typeof(FileCommands2));
  }
  
 }
}
