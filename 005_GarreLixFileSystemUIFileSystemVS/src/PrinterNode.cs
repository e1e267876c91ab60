/*
 * Wraps one record as a WPF dependency object: a FolderRecord while FileSystemSyncView is not
 * initialized, a FileRecord19 once it is. Setting Entity subscribes to the record and calls
 * AttachEntity, which copies two record values into the Label and Caption dependency properties
 * and clears the node's dirty flag. Record change notifications come back through
 * OnEntityPropertyChanged and DispatchPropertyChanged, which update those properties on the UI
 * thread and pass the event on. Two related lists, Entries and Storages, are built lazily from
 * record collections. They are built either at once through EnsureEntries and EnsureStorages, or
 * on a worker through the BeginLoad and EndLoad pairs. The Select, Search, Resolve and FindBy
 * families pick one list by the names "ApplEntrys" or "SecurityStorages", which Filters also
 * assigns.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using GarreLix.FileSystem.UI;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Threading;
using System.Windows.Threading;

public partial class PrinterNode: DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
{
#region Variables    
    /// <summary>
    /// Exposed through Observers, whose setter ignores assignments, so this list instance stays
    /// with the node for its whole life.
    /// </summary>
    private List<WeakReference> observers = new List<WeakReference>();
    /// <summary>
    /// Holds Host weakly, so the node does not keep the host alive; once the host is collected,
    /// Host returns null and the lazy record lookups find nothing.
    /// </summary>
    private WeakReference hostReference = null;
    /// <summary>
    /// Backing field for page; Document is derived from its Owner, and the Ensure and Select
    /// methods read the owner's paging values and loading events from it.
    /// </summary>
    private SortableItemList18 pageList = null;
    public object Tag = null;
    private bool isDirty = false;
    /// <summary>
    /// One shared instance with an empty property name, reused by every RaisePropertyChanging call
    /// instead of allocating new arguments each time.
    /// </summary>
    private static System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
    // _delChanged - инициализовать при необходимости "PropertyChanged"-событий
	private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
    /// <summary>
    /// Backing field for Entity. The Entity, Label and Caption getters may fill it lazily from Host
    /// using cachedLabel.
    /// </summary>
    private PrinterRecord entity = null;
    /// <summary>
    /// True only while AttachEntity clears Label and Caption. Clearing Caption runs its changed
    /// callback, which reads node.Entity; this flag stops that getter from fetching a record again
    /// in the middle of the clear.
    /// </summary>
    private bool clearingValues = false;
    /// <summary>
    /// The last label copied from a record. It survives when entity is reset and serves as the
    /// lookup key passed to Host.__1354163301 when the record has to be fetched again.
    /// </summary>
    private string cachedLabel = null;
    /// <summary>
    /// Handler lists for the two events, replaced as a whole by the CompareExchange loops in the
    /// event accessors.
    /// </summary>
    private System.ComponentModel.PropertyChangingEventHandler propertyChanging = null;
    private System.ComponentModel.PropertyChangedEventHandler propertyChanged = null;
    /// <summary>
    /// Set by each BeginLoadEntries or BeginLoadStorages call and shared by both. EndLoadEntries
    /// and EndLoadStorages marshal back to whichever dispatcher the latest Begin call supplied.
    /// </summary>
    private Dispatcher loadDispatcher = null;
    /// <summary>
    /// Cached lists. Null means not built yet; the getters, Ensure methods and Begin methods create
    /// them on demand, and Save, Discard and the Refresh paths set them back to null.
    /// </summary>
    private PagedFileView4 entries = null;
    /// <summary>
    /// Set true by EndLoadEntries and cleared at the start of each background load; the load checks
    /// it again under the lock, so a load finished elsewhere in between makes this one skip.
    /// </summary>
    private bool entriesLoaded = false;
    private FileListControl4 storages = null;
    private bool storagesLoaded = false;
    /// <summary>
    /// Registered read-only with the default "ApplContext". No code here sets it through the key,
    /// so Identifier returns that default unless a value is set elsewhere.
    /// </summary>
    protected static readonly System.Windows.DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(PrinterNode), new UIPropertyMetadata("ApplContext"));
    /// <summary>
    /// Cached by the Filters getter on first read; its setter only accepts null, which forces the
    /// two hosts to be rebuilt.
    /// </summary>
    private PageHost[] filters = null;
    #endregion
    
#region Variables_DepProp  
    /// <summary>
    /// Defaults to ContentMode.Normal and is read and written through the Mode property.
    /// </summary>
    public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(ContentMode), typeof(PrinterNode), new UIPropertyMetadata(ContentMode.Normal)); 
    /// <summary>
    /// Shared by all nodes. Any node's IsDirty = true sets it, and AttachEntity leaves it as it
    /// was.
    /// </summary>
    public static bool GlobalDirty = false;
    /// <summary>
    /// Plain dependency property with a false default; IsExpanded reads and writes it and no record
    /// value is involved.
    /// </summary>
    public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(PrinterNode), new UIPropertyMetadata(false));
    /// <summary>
    /// Holds only a display copy. IsChecked writes here and to the record flag, but reads only the
    /// record flag.
    /// </summary>
    public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(PrinterNode), new UIPropertyMetadata(false)); 
    /// <summary>
    /// Holds the displayed copy of the record's _1529132875. The Label getter falls back to it when
    /// IsLoaded is false or no record can be found.
    /// </summary>
    public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(PrinterNode), new UIPropertyMetadata(null)); 
    /// <summary>
    /// The changed callback pushes a new Caption value into the record. It sets the record's
    /// __766678623 flag around the write so that OnEntityPropertyChanged forwards the resulting
    /// notification directly instead of going through DispatchPropertyChanged.
    /// </summary>
    public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(PrinterNode), new UIPropertyMetadata(null,
            (obj, e) =>
            {
                // With no record attached, the callback stops here, so the dependency property
                // changes alone and nothing is written or marked dirty.
                PrinterNode node = obj as PrinterNode; if (node.Entity == null) return;
                ((RecordBase)node.Entity).__766678623 = true;
                // This goes through the Caption setter, which writes and marks the node dirty only
                // when the value differs from the record's. A value that came from the record
                // itself, as in AttachEntity or DispatchPropertyChanged, therefore leaves the
                // dirty flags alone.
                node.Caption = (string)e.NewValue;
                ((RecordBase)node.Entity).__766678623 = false;
            }));
#endregion


#region Constructors
    /// <summary>
    /// Конструктор без аргументов, создает неинициализированный экземпляр класса .
    /// </summary>
	public PrinterNode()
	{
		// Created once per node so the same delegate instance can later be removed from the old
		// record in the Entity setter.
		_delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
	}

    /// <summary>
    /// Создает частично инициализированный экземпляр класса, используя предоставленную сущность.
    /// </summary>
    /// <param name="entity">Сущность, представляющая запись в таблице.</param>
	public PrinterNode(PrinterRecord entity) : this()
	{
        // Goes through the Entity setter, so the record type check applies. A record of the type
        // the current mode does not accept leaves the node with no record.
        Entity = entity;
    }
#endregion

#region Properties

  #region Properties_Entity
  /// <summary>
  /// The getter can fetch a record lazily, and the setter switches subscriptions between records.
  /// Reading Entity can therefore change state and run AttachEntity.
  /// </summary>
  public PrinterRecord Entity
    {
        get
        {
            // With no record, and not in the middle of clearing, the record is fetched by
            // cachedLabel, when Host is set.
            if ((entity == null && clearingValues == false))
            {
                // If Host is unset or already collected, the lookup yields null and entity stays
                // null. A record that is found is assigned through the setter, so it gets
                // subscribed and attached.
                PrinterRecord record = Host?.__1354163301(cachedLabel);
                if (record != null) Entity = record;
            }
            return entity;
        }
        set
        {
            // Assigning the same instance again returns early, which avoids a second subscription
            // to that record's events.
            if (value == entity) return;
            
            // The handler is removed from the old record only when it is being replaced by null or
            // by a record of the type the current mode accepts. A rejected value leaves the old
            // record attached and subscribed.
            if (entity != null && (value == null || (!FileSystemSyncView.IsInitialized ? value is FolderRecord : value is FileRecord19))) entity.PropertyChanged -= _delChanged;
            // Clearing the record does not call AttachEntity, so Label, Caption and cachedLabel
            // keep the values of the last record.
            if (value == null) entity = null;

            // The accepted record type depends on FileSystemSyncView.IsInitialized. Null releases
            // entity; a record of the other type never replaces it. Neither calls AttachEntity.
            if (!FileSystemSyncView.IsInitialized)
            {
                if (value is FolderRecord)
                {
                    entity = (value as FolderRecord);

                    // Subscribe before AttachEntity, so changes the record raises from now on are
                    // forwarded.
                    if (entity != null) entity.PropertyChanged += _delChanged;
                    AttachEntity(entity);
                }
            }
            else
            {
                if (value is FileRecord19)
                {
                    entity = (value as FileRecord19);

                    // Same subscribe and attach order as the FolderRecord branch.
                    if (entity != null) entity.PropertyChanged += _delChanged;
                    AttachEntity(entity);
                }
            }
        }
    }     
  #endregion
  
  #region Properties_Entity_Privates
    /// <summary>
    /// Copies the key and value into the dependency properties, or clears them when no record is
    /// attached. This runs on the UI thread and blocks the caller until done. Either way the node
    /// ends up not dirty; the shared GlobalDirty is left as is because other nodes may have
    /// raised it.
    /// </summary>
    protected void AttachEntity(PrinterRecord value)
    {
        if (entity != null)
        {
            Action<object> apply = v =>
            {
                // cachedLabel is refreshed together with Label, so a later lazy lookup uses the
                // key of the record that was just attached.
                SetValue(LabelProperty, entity._1529132875);
                cachedLabel = entity._1529132875;
                // Setting Caption runs its changed callback, which writes the same value back
                // through the Caption setter. The setter finds no difference, so nothing becomes
                // dirty here.
                SetValue(CaptionProperty, entity.__347377997);
                
            };
            System.Threading.SendOrPostCallback callback = 
                new System.Threading.SendOrPostCallback(apply);
            // From a worker thread, Invoke waits for the UI thread. This thread check and dispatch
            // pattern repeats wherever the node touches its dependency properties.
            if (!Dispatcher.CheckAccess()) Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, null);
            else callback(null);
        }
        else
        {
            Action<object> apply = v =>
            {
                // clearingValues must be set before ClearValue(CaptionProperty), because the
                // Caption callback reads Entity. It has to be reset afterwards, or the Entity
                // getter would stop fetching records for good.
                clearingValues = true;
                ClearValue(LabelProperty);
                ClearValue(CaptionProperty);
                clearingValues = false;
            };
            System.Threading.SendOrPostCallback callback = 
                new System.Threading.SendOrPostCallback(apply);
            if (!Dispatcher.CheckAccess()) Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, null);
            else callback(null);
        }
        IsDirty = false;
    }
  #endregion
  
  #region Properties_Interfaces
    			#region Properties_Interfaces_Methods
				#region Support Read-only Properties
							/// <summary>
							/// Флаг, указывающий, есть ли несохраненные изменения
							/// </summary>
							public bool IsDirty
							{
								get { return isDirty; }
								// Setting false clears only this node. GlobalDirty stays set.
								set { isDirty = value; if (value) GlobalDirty = true; }
							}							
							/// <summary>
							/// Флаг, указывающий, активна ли запись
							/// </summary>
							public bool IsActive
							{
								// With no record, IsActive reports true and assignments are
								// dropped. Reading it goes through Entity, which may fetch a
								// record first.
								get { return Entity != null ? ((RecordBase)Entity).__1267499714 : true; }
								set { if (Entity != null) ((RecordBase)Entity).__1267499714 = value; }
							}								
							/// <summary>
							/// Кэшировать ли значения
							/// </summary>
							public bool IsLoaded
							{
								// Chooses where Label and Caption read from: the record when true,
								// the dependency properties when false. With no record it reports
								// true, which makes those getters try a lazy fetch.
								get { return Entity != null ? ((RecordBase)Entity)._1103362735 : true; }
								set { if (Entity != null)((RecordBase)Entity)._1103362735 = value; }
							}							
							/// <summary>
							/// Выбрана ли запись
							/// </summary>
							public bool IsExpanded
							{
								get { return (bool)GetValue(IsExpandedProperty);	}
								set { SetValue(IsExpandedProperty, value); }				
							}							
							/// <summary>
							/// Сохранение на сервере
							/// </summary>
							public bool IsChecked
							{
								// Reads and writes the record's _52993035 flag through the entity
								// field, without the lazy fetch Entity does, so a record must
								// already be attached. The setter also mirrors the value into
								// IsCheckedProperty.
								get { return ((RecordBase)entity)._52993035; }
								set { ((RecordBase)entity)._52993035 = value; SetValue(IsCheckedProperty, value); }				
							}							
				#endregion
                #region Public
						public void CopyLabelToEntity()
						{
              // Label returns the record's own value when IsLoaded is true. In that case this
              // writes the same value back; only when IsLoaded is false does the dependency
              // property copy reach the record.
              entity._1529132875 = Label;
            }
						/// <summary>
						/// Reads the read-only property through its key's DependencyProperty, since
						/// Identifier has no setter.
						/// </summary>
						public string Identifier { get { return (string)GetValue(IdentifierProperty.DependencyProperty); } }
						/// <summary>
						/// For example, a Label of "abc" gives "ContextID = abc"; ToString returns
						/// this same text.
						/// </summary>
						public string DisplayName { get { return FormatDisplayName(true); } }
					
						private string FormatDisplayName(bool full)
                        { 
                          // A null Label shows as empty. For example, a Label of " 42 " gives
                          // "ContextID = 42".
                          return $"ContextID = {Label?.Trim()}";
                        }
						
						public bool IsHidden { get { return false; } }
						/// <summary>
						/// Assignments are discarded, so callers always work on the node's own list
						/// of weak references.
						/// </summary>
						public List<WeakReference> Observers { get { return observers; } set { } }
                        /// <summary>
                        /// Goes through the Entity getter, so reading Record can fetch and attach a
                        /// record from Host.
                        /// </summary>
                        public RecordBase Record { get { return Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase; } }
                        public ApplContextCollection.ViewHost Host 
                        { 
                            get 
                            { 
                                // Returns null both when no host was ever set and when the weakly
                                // held host has been collected.
                                return hostReference == null ? null : hostReference.Target as ApplContextCollection.ViewHost; 
                            } 
                            set 
                            {
                                // A new weak reference on each assignment; assigning null stores
                                // one whose Target is null, which Host then reports as null.
                                hostReference = new WeakReference(value);
                            }
                        }
						
						/// <summary>
						/// Lists and the debugger show the DisplayName text, "ContextID = "
						/// followed by the trimmed Label.
						/// </summary>
						public override string ToString() { return DisplayName; }

                    /// <summary>
                    /// Документ страницы, к которой привязана данная сущность
                    /// </summary>
                    public IPagedDocument Document { get { return page != null ? page.Owner : null; } }

                    /// <summary>
                    /// Страница, к которой привязана данная сущность
                    /// </summary>
                    public SortableItemList18 page { get { return pageList; } set { pageList = value; } }
						
             /// <summary>
             /// Флаги в стеке
             /// </summary>
             public ContentMode Mode { get { return (ContentMode)GetValue(ModeProperty); } set { SetValue(ModeProperty, value); } }
            /// <summary>
            /// Constant false, like IsHidden.
            /// </summary>
            public bool
            IsHidden8 { get { return false; } }
       #endregion
   #endregion
  #endregion
#endregion
  
  #region Properties_PropertyChanged
    /// <summary>
    /// The accessors update the handler field without a lock. Each pass reads the current list,
    /// builds a combined list, and CompareExchange stores it only if the field still holds what was
    /// read; otherwise the loop retries with the newer list.
    /// </summary>
    public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging
    {
        add
        {
            System.ComponentModel.PropertyChangingEventHandler expected; 
            System.ComponentModel.PropertyChangingEventHandler current = propertyChanging;
            do
            {
                expected = current;
                System.ComponentModel.PropertyChangingEventHandler combined = 
                    (System.ComponentModel.PropertyChangingEventHandler)System.Delegate.Combine(expected, value);
                current = 
                    System.Threading.Interlocked.CompareExchange(ref propertyChanging
                                                                ,combined
                                                                ,expected);
            }
            while (current != expected);
        }
        // Same retry loop for removal. Delegate.Remove of a handler that is not present yields the
        // list unchanged, so the loop then stores the same value.
        remove
        {
            System.ComponentModel.PropertyChangingEventHandler expected; 
            System.ComponentModel.PropertyChangingEventHandler current = propertyChanging;
            do
            {
                expected = current;
                System.ComponentModel.PropertyChangingEventHandler combined = 
                    (System.ComponentModel.PropertyChangingEventHandler)System.Delegate.Remove(expected, value);
                current = 
                    System.Threading.Interlocked.CompareExchange(ref propertyChanging
                                                                ,combined
                                                                ,expected);
            }
            while (current != expected);
        }
    }	

	/// <summary>
	/// Same lock-free pattern as PropertyChanging, applied to the propertyChanged field that
	/// DispatchPropertyChanged and OnEntityPropertyChanged raise.
	/// </summary>
	public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler expected; 
                System.ComponentModel.PropertyChangedEventHandler current = propertyChanged;
            do
                {
                expected = current;
                System.ComponentModel.PropertyChangedEventHandler combined = 
                    (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(expected, value);
                current = 
                    System.Threading.Interlocked.CompareExchange(ref propertyChanged
                                                                ,combined
                                                                ,expected);
            }
                while (current != expected);
            }
            // Removal counterpart; it retries until no other thread has replaced the list between
            // the read and the swap.
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler expected; 
                System.ComponentModel.PropertyChangedEventHandler current = propertyChanged;
            do
                {
                expected = current;
                System.ComponentModel.PropertyChangedEventHandler combined = 
                    (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(expected, value);
                current = 
                    System.Threading.Interlocked.CompareExchange(ref propertyChanged
                                                                ,combined
                                                                ,expected);
            }
                while (current != expected);
            }
        }
  #endregion
  
    
    #region PropertyChanged
        /// <summary>
        /// Copies the field to a local first, so a handler removed between the null check and the
        /// call cannot cause a null call. Every raise passes the shared empty-name arguments.
        /// </summary>
        protected void RaisePropertyChanging()
        {
            System.ComponentModel.PropertyChangingEventHandler handler = propertyChanging;
            if (handler != null) handler(this, emptyChangingArgs);
        }
        /// <summary>
        /// Builds new arguments per call with the given name and the node as sender, unlike the
        /// forwarding paths, which pass the record as sender.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = propertyChanged;
            if (handler != null) handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    
        /// <summary>
        /// While the record's __766678623 flag is set (this file sets it only inside the Caption
        /// callback), the event is forwarded at once on the current thread. Otherwise it goes
        /// through DispatchPropertyChanged to the UI thread. Both paths keep the record as sender.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            PrinterRecord record = sender as PrinterRecord;
            if (((RecordBase)record).__766678623) { var handler = propertyChanged; if (handler != null) handler(sender, e); } else DispatchPropertyChanged(record, e);
        }

        /// <summary>
        /// Runs on the UI thread. For the two mirrored record properties it copies the new value
        /// into the matching dependency property only when it differs. Every notification, mirrored
        /// or not, is then re-raised with the record as sender.
        /// </summary>
        protected void DispatchPropertyChanged(PrinterRecord source, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Action<object> apply = v =>
            {
                string propertyName = e.PropertyName;
                switch (propertyName)
                {
                    // Case labels are the record's property names as they appear in
                    // PropertyChangedEventArgs, not the node's names.
                    case "_1529132875":
                        if ((string)GetValue(LabelProperty) != entity._1529132875)
                        {
                            SetValue(LabelProperty, entity._1529132875);
                            // Keeps the lookup key in step with the record, so a lazy fetch after
                            // entity is reset asks Host for the current label.
                            cachedLabel = entity._1529132875;
                        }
                        break;
                    case "__347377997":
                        if ((string)GetValue(CaptionProperty) != entity.__347377997)
                        {
                            // Runs the Caption callback, which writes the same value back; the
                            // Caption setter sees no difference, so a change coming from the
                            // record does not dirty the node.
                            SetValue(CaptionProperty, entity.__347377997);
                        }
                        break;
                }
                var handler = propertyChanged;
                if (handler != null) handler(source, e);
            };
            System.Threading.SendOrPostCallback callback = 
                new System.Threading.SendOrPostCallback(apply);
            // Invoke blocks a worker thread until the UI thread has updated the properties and
            // raised the event.
            if (!Dispatcher.CheckAccess()) Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, null);
            else callback(null);
        }
    #endregion
  
	#region Properties_Initialization
        /// <summary>
        /// Same as Create(false): the node gets a new, empty record.
        /// </summary>
        public static PrinterNode Create()
        {
            return Create(false);
        }

        /// <summary>
        /// With empty true the node has no record and may fetch one later through Host. Otherwise
        /// it gets a new record of the type the current mode accepts, with IsActive and IsLoaded
        /// false, so Label and Caption read the dependency properties. In both cases the node
        /// starts dirty.
        /// </summary>
        public static PrinterNode Create(bool empty)
        {
            PrinterNode node = null;
            if (empty)
            {
                node = new PrinterNode();
            }
            else
            {
                if (!FileSystemSyncView.IsInitialized) node = new PrinterNode(new FolderRecord());
                else node = new PrinterNode(new FileRecord19());

                // These reach the new record through Entity, which is set by the constructor just
                // above.
                node.IsActive = false;
                node.IsLoaded = false;
            }
            if (node != null)
            {
				// Marking the node dirty also sets the shared GlobalDirty.
				node.IsDirty = true;
			}
			return node;
        }
    #endregion
  
	#region Properties_ISupportInitialize
        public void Initialize()
        {
        }

        public void Shutdown()
        {
        }
    #endregion
  
    #region ValueProperties
      /// <summary>
      /// Идентификатор записи в базе данных
      /// </summary>
      public string Label
        {
            get
            {
                // The read runs on the UI thread. When IsLoaded is true it tries the same lazy
                // fetch as the Entity getter and returns the record's _1529132875. Otherwise, or
                // with no record, it returns the dependency property copy.
                System.Windows.Threading.DispatcherOperationCallback read = v =>
                {
                    if (IsLoaded == true)
                    {
                        if (entity == null)
                        {
                            PrinterRecord record = Host?.__1354163301(cachedLabel);
                            if (record != null) Entity = record;
                        }
                        if (entity != null)
                            return entity._1529132875;
                    }
                    return (string)GetValue(LabelProperty);
                };
                if (Dispatcher.CheckAccess() == false)
                {
                    // Invoke blocks the calling worker until the UI thread has run the read and
                    // returns its result as an object.
                    return (string)Dispatcher.Invoke(read, System.Windows.Threading.DispatcherPriority.Background, null);
                }
                else return (string)read(null);
            }
            // Assignments are discarded; Label changes only through AttachEntity and
            // DispatchPropertyChanged.
            set
            {
            }
        }

        /// <summary>
        /// Значение в контексте
        /// </summary>
        public string Caption
        {
            get
            {
                // Same pattern as Label, reading the record's __347377997 or the Caption
                // dependency property.
                System.Windows.Threading.DispatcherOperationCallback read = v =>
                {
                    if (IsLoaded == true)
                    {
                        if (entity == null)
                        {
                            PrinterRecord record = Host?.__1354163301(cachedLabel);
                            if (record != null) Entity = record;
                        }
                        if (entity != null)
                            return entity.__347377997;
                    }
                    return (string)GetValue(CaptionProperty);
                };
                if (Dispatcher.CheckAccess() == false)
                {
                    return (string)Dispatcher.Invoke(read, System.Windows.Threading.DispatcherPriority.Background, null);
                }
                else return (string)read(null);
            }
            // Writes into the record, not the dependency property, and needs a record attached.
            // When the record then reports the change, DispatchPropertyChanged or the Caption
            // callback's direct forward brings the property in line.
            set
            {
                Action<object> apply = new Action<object>(v3 => 
                {
                    // An equal value changes nothing. This is what stops the Caption callback's
                    // write-back from marking the node dirty.
                    if (entity.__347377997 != value)
                    {
                        entity.__347377997 = value;
                        IsDirty = true;
                        GlobalDirty = true;
                    }
                });
                // From a worker, Invoke waits for the UI thread. The lambda uses the captured
                // value; the value passed as the argument is only carried along.
                if (!Dispatcher.CheckAccess()) Dispatcher.Invoke(apply, System.Windows.Threading.DispatcherPriority.Background, value);
                else apply(value);
            }
        }

    /// <summary>
    /// A new array on each read, so callers can change it without affecting later reads.
    /// </summary>
    public static string[] DefaultNames
      {
        get
        {
            return new string[] 
            { 
                "Default" 
            };
        }
    }
    #endregion
  
    #region ReferenceProperties
        /// <summary>
        /// Always null here, so Children always returns an empty array.
        /// </summary>
        protected IDocumentEntity[] ChildItems { get { return null; } }

        public IDocumentEntity[] Children
        {
            get
            {
                // A new empty array per call; when there are child items, Union would also drop
                // duplicate entries.
                if (ChildItems == null || ChildItems.Length == 0) return new IDocumentEntity[] { };
                else return new IDocumentEntity[] { }.Union(ChildItems).ToArray();
            }
        }

        public bool IsReadOnly2 { get { return true; } }
    #endregion

    #region Entity_Properties_Ext
        /// <summary>
        /// Сброс "состояния load" сбрасывает признаки отложенной загрузки сущностей, связанных с данной сущностью
        /// </summary>
        public void Save(RecordKind[] kinds = null)
        {
                // A null kinds array means both lists. Each selected list is dropped, and the
                // record flag is set to the same value the Refresh path of EnsureEntries or
                // EnsureStorages uses: false on FolderRecord, true on FileRecord19.
                if(kinds == null || kinds.Contains(RecordKind.Value9))
                {
                    entries = null;
                    if (!FileSystemSyncView.IsInitialized) ((FolderRecord)Entity)._1430201615 = false;
                    else ((FileRecord19)Entity).__914044169 = true;
                }
                // Same reset for the storages list and its record flag.
                if(kinds == null || kinds.Contains(RecordKind.Value58))
                {
                    storages = null;
                    if (!FileSystemSyncView.IsInitialized) ((FolderRecord)Entity).__1646724598 = false;
                    else ((FileRecord19)Entity)._718517293 = true;
                }
        }
        public void Discard()
        {
			// Unlike Save, this always drops both lists and also empties the record's backing
			// collections. FolderRecord collections are cleared in place; FileRecord19 fields are
			// set to null.
			entries = null;
            if (!FileSystemSyncView.IsInitialized) { ((FolderRecord)Entity)._1430201615 = false; ((FolderRecord)Entity).__974136528.Clear(); }
            else ((FileRecord19)Entity).__974136528 = null;
			storages = null;
            if (!FileSystemSyncView.IsInitialized) { ((FolderRecord)Entity).__1646724598 = false; ((FolderRecord)Entity).__140903484.Clear(); }
            else ((FileRecord19)Entity).__140903484 = null;
        }
    #endregion
  
    #region Relationships
        #region Relationships_Instance
        /// <summary>
        /// The getter builds the list on first read using the owner page's paging values. The
        /// setter only accepts null, which drops the cache so the next read builds a new list.
        /// </summary>
        public PagedFileView4 Entries
        {
            get
            {
                if (entries == null) EnsureEntries();
                return entries;
            }
            set
            {
                if (value == null) entries = null;
            }
        }
		
		public void EnsureEntries()
		{
            // With no owner page the defaults apply, so CacheWindowPages and PagesPerFetch become
            // 20 and CurrentPageIndex becomes 50.
            if (page != null && page.Owner != null) EnsureEntries(page.Owner.CacheWindowPages, page.Owner.CurrentPageIndex, false);
            else EnsureEntries(20, 50, false);
		}

        /// <summary>
        /// Returns early when a list exists and no refresh is asked for. On refresh the existing
        /// instance is reused and reconfigured rather than replaced. pageSize sets both
        /// CacheWindowPages and PagesPerFetch, and each is written only when it differs, before the
        /// record collection is bound and Reload runs.
        /// </summary>
        public void EnsureEntries(int pageSize, int pageLimit, bool Refresh)
        {
            if (!Refresh && entries != null) return;

            if (entries == null) entries = new PagedFileView4();
            if (entries.CacheWindowPages != pageSize)
            {
                entries.CacheWindowPages = pageSize;
                entries.PagesPerFetch = pageSize;
            }
            if (entries.CurrentPageIndex != pageLimit) entries.CurrentPageIndex = pageLimit;

            if (!FileSystemSyncView.IsInitialized)
            {
                if (Refresh) ((FolderRecord)Entity)._1430201615 = false; 
                // Which list field receives the record's collection depends on the same mode
                // switch as the record type.
                entries._1177747530 = ((FolderRecord)Entity).__974136528;
            }
            else
            {
                if (Refresh) ((FileRecord19)Entity).__914044169 = true;
                entries._310500694 = ((FileRecord19)Entity).__974136528;
            }
            // Reload runs last, after the paging values and the collection are in place.
            entries.Reload();
		}
		
		/// <summary>
		/// Uses the same paging defaults of 20 and 50 as EnsureEntries when no owner page is set.
		/// </summary>
		public System.IAsyncResult BeginLoadEntries(System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (page != null && page.Owner != null) return BeginLoadEntries(page.Owner.CacheWindowPages, page.Owner.CurrentPageIndex, false, dispatcher, callback, asyncState);
			else return BeginLoadEntries(20, 50, false, dispatcher, callback, asyncState);
		}

		/// <summary>
		/// A cached list with no refresh completes at once: the callback runs synchronously with a
		/// CompletedAsyncResult and the method returns null. Otherwise the list is built on a
		/// thread pool delegate, and EndLoadEntries reloads it on the dispatcher.
		/// </summary>
		public System.IAsyncResult BeginLoadEntries(int pageSize, int pageLimit, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (!Refresh && entries != null)
			{
				if (callback != null)
				{
					var completed = new CompletedAsyncResult();
					completed.AsyncState = asyncState;
					callback(completed);
				}
				return null;
			}

			// Stored for EndLoadEntries. A later BeginLoadStorages call overwrites it, since both
			// loads share the field.
			loadDispatcher = dispatcher;
			bool entriesSkipped = false;
			System.Action load = delegate()
			{
                // The flag is cleared before the lock and tested inside it. If another load's
                // EndLoadEntries sets it while this call waits for the lock, this call does not
                // build a list and completes through EndLoadEntries with a CompletedAsyncResult.
                entriesLoaded = false;
				lock (this)
				{
					if (entriesLoaded)
					{
						var completed = new CompletedAsyncResult();
						completed.AsyncState = asyncState;
						// Marks this call as already completed, so onLoaded does not run
						// EndLoadEntries a second time.
						entriesSkipped = true;
						EndLoadEntries(completed, callback);
						return;
					}
					// The list is created through Invoke, which blocks this worker until the UI
					// thread has run it; the configuration below then runs on the worker.
					dispatcher.Invoke(new System.Action(() => 
					{
						entries = new PagedFileView4();
					}));
					if (entries.CacheWindowPages != pageSize)
					{
						entries.CacheWindowPages = pageSize;
						entries.PagesPerFetch = pageSize;
					}
					if (entries.CurrentPageIndex != pageLimit) entries.CurrentPageIndex = pageLimit;
	                if (!FileSystemSyncView.IsInitialized)
	                {
	                    if (Refresh) ((FolderRecord)Entity)._1430201615 = false;
	                    entries._1177747530 = ((FolderRecord)Entity).__974136528;
	                }
	                else
	                {
	                    if (Refresh) ((FileRecord19)Entity).__914044169 = true;
	                    entries._310500694 = ((FileRecord19)Entity).__974136528;
	                }
				}
			};
            // Runs on the pool thread after the load delegate returns and hands the real async
            // result to EndLoadEntries, unless the load already completed itself.
            System.AsyncCallback onLoaded = ar => { if (!entriesSkipped) EndLoadEntries(ar, callback); };
            return load.BeginInvoke(onLoaded, asyncState);
		}

		/// <summary>
		/// Needs a prior Begin call to have set loadDispatcher. Called off that thread, it
		/// re-invokes itself there with the same arguments; on that thread it reloads the list and
		/// then calls the callback.
		/// </summary>
		public void EndLoadEntries(System.IAsyncResult result, AsyncCallback callback)
		{
            entriesLoaded = true;
			if (!loadDispatcher.CheckAccess())
			{
				loadDispatcher.Invoke(new AsyncInvoker(EndLoadEntries), result, callback);
			}
			else
			{
				entries.Reload();
				if (callback != null) callback(result);
			}
		}
		
        /// <summary>
        /// Same lazy build and null-only setter as Entries, for the storages list.
        /// </summary>
        public FileListControl4 Storages
        {
            get
            {
                if (storages == null) EnsureStorages();
                return storages;
            }
            set
            {
                if (value == null) storages = null;
            }
        }
		
		/// <summary>
		/// Same defaults as EnsureEntries: 20 for the page window and 50 for the page index.
		/// </summary>
		public void EnsureStorages()
		{
            if (page != null && page.Owner != null) EnsureStorages(page.Owner.CacheWindowPages, page.Owner.CurrentPageIndex, false);
            else EnsureStorages(20, 50, false);
		}

        /// <summary>
        /// Same steps as EnsureEntries, using the record's __140903484 collection and its own
        /// refresh flags.
        /// </summary>
        public void EnsureStorages(int pageSize, int pageLimit, bool Refresh)
        {
            if (!Refresh && storages != null) return;
            
            if (storages == null) storages = new FileListControl4();
            
            if (storages.CacheWindowPages != pageSize)
            {
                storages.CacheWindowPages = pageSize;
                storages.PagesPerFetch = pageSize;
            }
            if (storages.CurrentPageIndex != pageLimit) storages.CurrentPageIndex = pageLimit;

            if (!FileSystemSyncView.IsInitialized)
            {
                if (Refresh) ((FolderRecord)Entity).__1646724598 = false; 
                storages._1177747530 = ((FolderRecord)Entity).__140903484;
            }
            else
            {
                if (Refresh) ((FileRecord19)Entity)._718517293 = true;
                storages._310500694 = ((FileRecord19)Entity).__140903484;
            }
            storages.Reload();
		}
		
		/// <summary>
		/// Storage counterpart of BeginLoadEntries, with the same defaults.
		/// </summary>
		public System.IAsyncResult BeginLoadStorages(System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (page != null && page.Owner != null) return BeginLoadStorages(page.Owner.CacheWindowPages, page.Owner.CurrentPageIndex, false, dispatcher, callback, asyncState);
			else return BeginLoadStorages(20, 50, false, dispatcher, callback, asyncState);
		}

		/// <summary>
		/// Same flow as BeginLoadEntries, using storagesLoaded and storagesSkipped. The cached,
		/// no-refresh case also calls the callback synchronously and returns null.
		/// </summary>
		public System.IAsyncResult BeginLoadStorages(int pageSize, int pageLimit, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object asyncState)
		{
			if (!Refresh && storages != null)
			{
				if (callback != null)
				{
					var completed = new CompletedAsyncResult();
					completed.AsyncState = asyncState;
					callback(completed);
				}
				return null;
			}

			loadDispatcher = dispatcher;
			bool storagesSkipped = false;
			System.Action load = delegate()
			{
                // Same clear-then-check-under-lock pattern as the entries load; a completion
                // recorded while this call waits makes it skip the build.
                storagesLoaded = false;
				lock (this)
				{
					if (storagesLoaded)
					{
						var completed = new CompletedAsyncResult();
						completed.AsyncState = asyncState;
						storagesSkipped = true;
						EndLoadStorages(completed, callback);
						return;
					}
					dispatcher.Invoke(new System.Action(() => 
					{
						storages = new FileListControl4();
					}));
					if (storages.CacheWindowPages != pageSize)
					{
						storages.CacheWindowPages = pageSize;
						storages.PagesPerFetch = pageSize;
					}
					if (storages.CurrentPageIndex != pageLimit) storages.CurrentPageIndex = pageLimit;
	                if (!FileSystemSyncView.IsInitialized)
	                {
	                    if (Refresh) ((FolderRecord)Entity).__1646724598 = false;
	                    storages._1177747530 = ((FolderRecord)Entity).__140903484;
	                }
	                else
	                {
	                    if (Refresh) ((FileRecord19)Entity)._718517293 = true;
	                    storages._310500694 = ((FileRecord19)Entity).__140903484;
	                }
				}
			};
            // Skipped loads have already completed through EndLoadStorages, so this does not
            // repeat it.
            System.AsyncCallback onLoaded = ar => { if (!storagesSkipped) EndLoadStorages(ar, callback); };
            return load.BeginInvoke(onLoaded, asyncState);
		}

		/// <summary>
		/// Marshals itself to loadDispatcher and then reloads storages and calls the callback
		/// there. That dispatcher is whichever one the latest Begin call stored.
		/// </summary>
		public void EndLoadStorages(System.IAsyncResult result, AsyncCallback callback)
		{
            storagesLoaded = true;
			if (!loadDispatcher.CheckAccess())
			{
				loadDispatcher.Invoke(new AsyncInvoker(EndLoadStorages), result, callback);
			}
			else
			{
				storages.Reload();
				if (callback != null) callback(result);
			}
		}
        
        #endregion
        #region Relationships_Methods
          /// <summary>
          /// Reading Entries and Storages builds either list if needed. The result lists all entry
          /// documents first, then all storage documents.
          /// </summary>
          public IDocumentEntity[] Siblings
          {
            get
            {
                    List<IDocumentEntity> documents = new List<IDocumentEntity>();
                    foreach (IPagedDocument pagedDocument in new IPagedDocument[] 
                  {
                        Entries, Storages,})
                    {
                        documents.AddRange(pagedDocument.GetDocuments());
                    }
                    return documents.ToArray();
            }
          }
        #endregion
    #endregion

  #region Entities
        /// <summary>
        /// Builds the two hosts once and caches them. Their names "ApplEntrys" and
        /// "SecurityStorages" are the keys that Select, Search, Resolve and the other lookups
        /// switch on.
        /// </summary>
        public PageHost[] Filters 
        { 
            get 
            { 
                if (filters == null)
                {
                    List<PageHost> hosts = new List<PageHost>();
                    // Uses the factory's host when FileSystemSyncView.ViewFactory is set,
                    // otherwise a plain PageHost; the second host below is created the same way.
                    PageHost pageHost = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory._1730369528();
					pageHost._342056737 = RecordKind.Value9;
                    pageHost.__45953973 = RecordKind.Value9;
                    pageHost.__1601966735 = "ApplEntrys";
                    pageHost._1154576520 = false;
                    hosts.Add(pageHost);
                    pageHost = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory._1730369528();
					pageHost._342056737 = RecordKind.Value58;
                    pageHost.__45953973 = RecordKind.Value58;
                    pageHost.__1601966735 = "SecurityStorages";
                    pageHost._1154576520 = false;
                    hosts.Add(pageHost);
                    filters = hosts.ToArray();
                }
                return filters; 
            }
            set 
            { 
                if (value == null) filters = null;
            }
        }

        /// <summary>
        /// With Refresh the cached list is dropped, so the Ensure call builds a new one. view
        /// supplies the page size and index and receives the list in __1583061360. Loading is
        /// bracketed by the owner's OnLoadingStarted and OnLoadingFinished; an unknown name returns
        /// an empty array and raises neither.
        /// </summary>
        public IDocumentEntity[] Select(PageHost view, string name, bool Refresh)
        {
            switch (name)
            {
                case "ApplEntrys":
					if (page != null) page.Owner.OnLoadingStarted();
					if (Refresh) entries = null;
					EnsureEntries(view._1032660142, view.__2107222399, Refresh);
					if (view != null) view.__1583061360 = Entries;
					var entryDocuments = Entries.GetDocuments();
					if (page != null) page.Owner.OnLoadingFinished();
					return entryDocuments;
                case "SecurityStorages":
					if (page != null) page.Owner.OnLoadingStarted();
					if (Refresh) storages = null;
					EnsureStorages(view._1032660142, view.__2107222399, Refresh);
					if (view != null) view.__1583061360 = Storages;
					var storageDocuments = Storages.GetDocuments();
					if (page != null) page.Owner.OnLoadingFinished();
					return storageDocuments;
            }
            return new IDocumentEntity[] { };
        }

        /// <summary>
        /// Starts loading but does not finish it: OnLoadingFinished is raised later by Collect,
        /// Lookup or Find, which the completion callback is expected to call. An unknown name
        /// returns null.
        /// </summary>
        public System.IAsyncResult BeginSelect(PageHost view, string name, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object asyncState)
        {
            switch (name)
            {
                case "ApplEntrys":
					if (page != null) page.Owner.OnLoadingStarted();
					if (Refresh) entries = null;
					return BeginLoadEntries(view._1032660142, view.__2107222399, Refresh, dispatcher, callback, asyncState);
                case "SecurityStorages":
					if (page != null) page.Owner.OnLoadingStarted();
					if (Refresh) storages = null;
					return BeginLoadStorages(view._1032660142, view.__2107222399, Refresh, dispatcher, callback, asyncState);
            }
            return null;
        }

        /// <summary>
        /// Completion half of BeginSelect. It hands the loaded list to view and returns its
        /// documents, and raises only OnLoadingFinished, to match the OnLoadingStarted raised by
        /// the Begin call.
        /// </summary>
        public IDocumentEntity[] Collect(PageHost view, string name, bool Refresh)
        {
            switch (name)
            {
                case "ApplEntrys":
							if (view != null) view.__1583061360 = Entries;
							var entryDocuments = Entries.GetDocuments();
							if (page != null) page.Owner.OnLoadingFinished();
							return entryDocuments;
                case "SecurityStorages":
							if (view != null) view.__1583061360 = Storages;
							var storageDocuments = Storages.GetDocuments();
							if (page != null) page.Owner.OnLoadingFinished();
							return storageDocuments;
            }
            return new IDocumentEntity[] { };
        }
        
        /// <summary>
        /// Same steps as Select, but returns every page source of the list through GetAllPages
        /// instead of its documents.
        /// </summary>
        public IPageSource[] Search(PageHost view, string name, bool Refresh)
        {
            switch (name)
            {
                case "ApplEntrys":
					if (page != null) page.Owner.OnLoadingStarted();
					if (Refresh) entries = null;
					EnsureEntries(view._1032660142, view.__2107222399, Refresh);
					if (view != null) view.__1583061360 = Entries;
					var entryPages = Entries.GetAllPages();
					if (page != null) page.Owner.OnLoadingFinished();
					return entryPages;
                case "SecurityStorages":
					if (page != null) page.Owner.OnLoadingStarted();
					if (Refresh) storages = null;
					EnsureStorages(view._1032660142, view.__2107222399, Refresh);
					if (view != null) view.__1583061360 = Storages;
					var storagePages = Storages.GetAllPages();
					if (page != null) page.Owner.OnLoadingFinished();
					return storagePages;
            }
            return new IPageSource[] { };
        }

        /// <summary>
        /// Same start path as BeginSelect; Lookup is its completion half.
        /// </summary>
        public System.IAsyncResult BeginSearch(PageHost view, string name, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object asyncState)
        {
            switch (name)
            {
                case "ApplEntrys":
					if (page != null) page.Owner.OnLoadingStarted();
					if (Refresh) entries = null;
					return BeginLoadEntries(view._1032660142, view.__2107222399, Refresh, dispatcher, callback, asyncState);
                case "SecurityStorages":
					if (page != null) page.Owner.OnLoadingStarted();
					if (Refresh) storages = null;
					return BeginLoadStorages(view._1032660142, view.__2107222399, Refresh, dispatcher, callback, asyncState);
            }
            return null;
        }

        /// <summary>
        /// Completion half of BeginSearch, returning all pages and raising only OnLoadingFinished.
        /// </summary>
        public IPageSource[] Lookup(PageHost view, string name, bool Refresh)
        {
            switch (name)
            {
                case "ApplEntrys":
							if (view != null) view.__1583061360 = Entries;
							var entryPages = Entries.GetAllPages();
							if (page != null) page.Owner.OnLoadingFinished();
							return entryPages;
                case "SecurityStorages":
							if (view != null) view.__1583061360 = Storages;
							var storagePages = Storages.GetAllPages();
							if (page != null) page.Owner.OnLoadingFinished();
							return storagePages;
            }
            return new IPageSource[] { };
        }
        
        /// <summary>
        /// Same as Search, but returns only the list's visible pages.
        /// </summary>
        public IPageSource[] Resolve(PageHost view, string name, bool Refresh)
        {
            switch (name)
            {
                case "ApplEntrys":
					if (page != null) page.Owner.OnLoadingStarted();
					if (Refresh) entries = null;
					EnsureEntries(view._1032660142, view.__2107222399, Refresh);
					if (view != null) view.__1583061360 = Entries;
					var entryPages = Entries.GetVisiblePages();
					if (page != null) page.Owner.OnLoadingFinished();
					return entryPages;
                case "SecurityStorages":
					if (page != null) page.Owner.OnLoadingStarted();
					if (Refresh) storages = null;
					EnsureStorages(view._1032660142, view.__2107222399, Refresh);
					if (view != null) view.__1583061360 = Storages;
					var storagePages = Storages.GetVisiblePages();
					if (page != null) page.Owner.OnLoadingFinished();
					return storagePages;
            }
            return new IPageSource[] { };
        }

        /// <summary>
        /// Same start path as BeginSelect and BeginSearch; Find is its completion half.
        /// </summary>
        public System.IAsyncResult BeginResolve(PageHost view, string name, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object asyncState)
        {
            switch (name)
            {
                case "ApplEntrys":
					if (page != null) page.Owner.OnLoadingStarted();
					if (Refresh) entries = null;
					return BeginLoadEntries(view._1032660142, view.__2107222399, Refresh, dispatcher, callback, asyncState);
                case "SecurityStorages":
					if (page != null) page.Owner.OnLoadingStarted();
					if (Refresh) storages = null;
					return BeginLoadStorages(view._1032660142, view.__2107222399, Refresh, dispatcher, callback, asyncState);
            }
            return null;
        }

        /// <summary>
        /// Completion half of BeginResolve, returning the visible pages.
        /// </summary>
        public IPageSource[] Find(PageHost view, string name, bool Refresh)
        {
            switch (name)
            {
                case "ApplEntrys":
							if (view != null) view.__1583061360 = Entries;
							var entryPages = Entries.GetVisiblePages();
							if (page != null) page.Owner.OnLoadingFinished();
							return entryPages;
                case "SecurityStorages":
							if (view != null) view.__1583061360 = Storages;
							var storagePages = Storages.GetVisiblePages();
							if (page != null) page.Owner.OnLoadingFinished();
							return storagePages;
            }
            return new IPageSource[] { };
        }

        /// <summary>
        /// Shifts the chosen list forward by one cache window, only when CanUndo allows it. For
        /// example, with CacheWindowPages 20 it shifts by +20 and returns the new visible pages. If
        /// CanUndo is false, success stays true and an empty array comes back; a failed shift
        /// returns null.
        /// </summary>
        public IPageSource[] FindByName(string name)
        {
            bool success = true;
            switch (name)
            {
				case "ApplEntrys":
					List<IPageSource> entryPages = new List<IPageSource>();
                        if(Entries.CanUndo)
                        {
                          Entries.ShiftPagesLocked(Entries.CacheWindowPages, out success);
                          if(success) foreach (FileListViewModel item in Entries.VisiblePages) { var pageSource = item;
                              entryPages.Add(pageSource);
                          }
                        }
                    return success ? entryPages.ToArray() : null;
				case "SecurityStorages":
					List<IPageSource> storagePages = new List<IPageSource>();
                        if(Storages.CanUndo)
                        {
                          Storages.ShiftPagesLocked(Storages.CacheWindowPages, out success);
                          if(success) foreach (SortGroup item in Storages.VisiblePages) { var pageSource = item;
                              storagePages.Add(pageSource);
                          }
                        }
                    return success ? storagePages.ToArray() : null;
            }
            return new IPageSource[] { };
        }

        /// <summary>
        /// Mirror of FindByName. It is gated by CanRedo and shifts by the negative cache window, so
        /// 20 becomes -20, with the same empty-array and null results.
        /// </summary>
        public IPageSource[] FindByPath(string name)
        {
            bool success = true;
            switch (name)
            {
				case "ApplEntrys":
					List<IPageSource> entryPages = new List<IPageSource>();
                        if(Entries.CanRedo)
                        {
                          Entries.ShiftPagesLocked(-Entries.CacheWindowPages, out success);
                          if(success) foreach (FileListViewModel item in Entries.VisiblePages) { var pageSource = item;
                              entryPages.Add(pageSource);
                          }
                        }
                    return success ? entryPages.ToArray() : null;
				case "SecurityStorages":
					List<IPageSource> storagePages = new List<IPageSource>();
                        if(Storages.CanRedo)
                        {
                          Storages.ShiftPagesLocked(-Storages.CacheWindowPages, out success);
                          if(success) foreach (SortGroup item in Storages.VisiblePages) { var pageSource = item;
                              storagePages.Add(pageSource);
                          }
                        }
                    return success ? storagePages.ToArray() : null;
            }
            return new IPageSource[] { };
        }
  #endregion
  
	/// <summary>
	/// Сохранение записи в базе данных
	/// </summary>
	public void Commit()
	{
      ((RecordBase)Entity)._52993035 = true;
	}
}

}
