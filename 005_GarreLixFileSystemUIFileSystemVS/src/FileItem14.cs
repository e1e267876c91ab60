/*
 * Wraps a FileRecord17 data record in a WPF dependency object and mirrors the record's Name,
 * Subtitle, Location and Alias into dependency properties so the UI can bind to them. Assigning
 * Entity subscribes OnEntityPropertyChanged to the record and calls BindEntity, which copies the
 * record's values into the dependency properties on the dispatcher thread. Later record changes
 * travel through OnEntityPropertyChanged and NotifyOnUiThread back into those properties and on to
 * this item's PropertyChanged subscribers. While no record is held, the getters can fetch one from
 * the weakly held Provider using the last known name key. Parent and PageRoot are loaded by key
 * from FileSystemSyncView sets and cached until their records turn stale, and FolderCommands
 * declares six routed commands for this item type.
 */
using GarreLix.FileSystem.Data.FileSystemVShellDB;
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileItem14 : System.Windows.DependencyObject, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged, IDocumentEntity
	{
		
		/// <summary>
		/// One shared instance with an empty property name is passed on every PropertyChanging
		/// raise, so listeners learn that something is changing but not which property.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs _emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		
		/// <summary>
		/// Registered read-only, so only code holding this key can set Identifier; readers use
		/// IdentifierProperty.DependencyProperty.
		/// </summary>
		protected static readonly System.Windows.DependencyPropertyKey IdentifierProperty = System.Windows.DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileItem14), new System.Windows.UIPropertyMetadata("FolderEntryAccount"));
		
		/// <summary>
		/// Mode is a plain dependency property with ContentMode.Normal as its default; nothing else
		/// in the class reads it.
		/// </summary>
		public static readonly System.Windows.DependencyProperty ModeProperty = System.Windows.DependencyProperty.Register("Mode", typeof(ContentMode), typeof(FileItem14), new System.Windows.UIPropertyMetadata(ContentMode.Normal));

		public static readonly System.Windows.DependencyProperty NameProperty = System.Windows.DependencyProperty.Register("Name", typeof(string), typeof(FileItem14), new System.Windows.UIPropertyMetadata(null));
		
		public static readonly System.Windows.DependencyProperty SubtitleProperty = System.Windows.DependencyProperty.Register("Subtitle", typeof(string), typeof(FileItem14), new System.Windows.UIPropertyMetadata(null));
		
		public static readonly System.Windows.DependencyProperty LocationProperty = System.Windows.DependencyProperty.Register("Location", typeof(string), typeof(FileItem14), new System.Windows.UIPropertyMetadata(null));
		
		/// <summary>
		/// When the Alias dependency property changes and a record is bound, the new value is
		/// pushed into the record through the Alias setter.
		/// </summary>
		public static readonly System.Windows.DependencyProperty AliasProperty = System.Windows.DependencyProperty.Register("Alias", typeof(string), typeof(FileItem14), new System.Windows.UIPropertyMetadata(null, delegate(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
			FileItem14 child = obj as FileItem14;
			// The Entity getter may itself look the record up here; if none is found, the value
			// stays only in the dependency property.
			if ((child.Entity == null)) 
			{
				return;
			}
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(child.Entity)).IsDeferred = true;
			// The setter writes to the record only when the value differs; otherwise IsDirty is
			// left as it is.
			child.Alias = ((string)(e.NewValue));
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(child.Entity)).IsDeferred = false;
		}));
		
		public string Identifier
		{
			get
			{
				return (string)(this.GetValue(IdentifierProperty.DependencyProperty));
			}
		}

		public string DisplayName
		{
			get
			{
				return BuildDisplayName(true);
			}
		}
		
		/// <summary>
		/// Produces "&lt;PageRoot display name&gt; &gt; [&lt;Parent display name&gt;]", using empty
		/// text for a missing side. For example, PageRoot "Docs" with no Parent gives "Docs &gt;
		/// []". Reading PageRoot and Parent may reload them by key.
		/// </summary>
		private string BuildDisplayName(bool full)
		{
			string displayName;
			displayName = null;
			displayName = string.Format("{0} > [{1}]", ((PageRoot != null) ? PageRoot.DisplayName : ""), ((Parent != null) ? Parent.DisplayName : ""));
			return displayName;
		}
		
		/// <summary>
		/// Weak references, so that listing an observer here does not keep it alive.
		/// </summary>
		private System.Collections.Generic.List<System.WeakReference> _observers = new System.Collections.Generic.List<System.WeakReference>();
		
		/// <summary>
		/// Held weakly so the item does not keep its provider alive; Provider reads through it.
		/// </summary>
		private System.WeakReference _ownerRef = null;
		
		private FileListView5 _page = null;
		
		public object Tag = null;
		
		public bool IsHidden
		{
			get
			{
				return _isHidden;
			}
			set
			{
				_isHidden = value;
			}
		}
		
		/// <summary>
		/// The setter ignores assignments, so callers add to or remove from the returned list
		/// instead of replacing it.
		/// </summary>
		public System.Collections.Generic.List<System.WeakReference> Observers
		{
			get
			{
				return _observers;
			}
			set
			{
				return;
			}
		}
		
		public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord17 Record
		{
			get
			{
				return Entity;
			}
			set
			{
				Entity = value;
			}
		}

		/// <summary>
		/// Explicit interface member that exposes the same record, typed as RecordBase.
		/// </summary>
		GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase IDocumentEntity.Record { get { return Entity; } }
		
		public FolderPager.EntryProvider Provider
		{
			get
			{
				// Returns null when no provider was set, when it has been collected, or when the
				// target is not an EntryProvider.
				return (_ownerRef == null) ? null : _ownerRef.Target as FolderPager.EntryProvider;
			}
			set
			{
				// Each assignment replaces the weak reference; assigning null makes Provider
				// return null from then on.
				_ownerRef = new System.WeakReference(value);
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
				// Null when the item has no page.
				return (Page != null) ? Page.Host : null;
			}
		}
		
		public FileListView5 Page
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
		
		public ContentMode Mode
		{
			get
			{
				return (ContentMode)(this.GetValue(ModeProperty));
			}
			set
			{
				this.SetValue(ModeProperty,value);
			}
		}
		
		public bool IsExpanded
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Pushes the current values back into the record. A record must be bound, because _entity
		/// is dereferenced without a check; when AutoLoad is true, the getters return the record's
		/// own values.
		/// </summary>
		public void CopyValuesToRecord()
		{
			_entity.Name = Name;
			_entity.Subtitle = Subtitle;
			_entity.Location = Location;
		}
		
		private bool _isDirty = false;
		
		/// <summary>
		/// Setting true also raises the shared PendingGlobalSync flag; setting false leaves that
		/// flag untouched.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				return _isDirty;
			}
			set
			{
				_isDirty = value;
				if ((value == true)) 
				{
					PendingGlobalSync = true;
				}
			}
		}
		
		/// <summary>
		/// Static and shared by every item; IsDirty and the Alias setter raise it whenever an item
		/// changes.
		/// </summary>
		public static bool PendingGlobalSync = false;
		
		private  System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
		
		private GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord17 _entity = null;
		
		private bool _clearing = false;
		
		private string _nameKey = null;
		
		/// <summary>
		/// Backed by the record's IsHidden flag; reads true and ignores writes while no record is
		/// bound. Reading Entity here may trigger a provider lookup.
		/// </summary>
		public bool CanRead
		{
			get
			{
				return (Entity != null) ? Entity.IsHidden : true;
			}
			set
			{
				if ((Entity != null)) 
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(Entity)).IsHidden = value;
				}
			}
		}
		
		/// <summary>
		/// Backed by the record's IsPinned flag and true when no record is bound. Only while it is
		/// true do the Name, Subtitle, Location and Alias getters prefer the record's values over
		/// the dependency properties.
		/// </summary>
		public bool AutoLoad
		{
			get
			{
				return (Entity != null) ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(Entity)).IsPinned : true;
			}
			set
			{
				if ((Entity != null)) 
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(Entity)).IsPinned = value;
				}
			}
		}
		
		public bool IsVisible
		{
			get
			{
				return (bool)(this.GetValue(IsVisibleProperty));
			}
			set
			{
				this.SetValue(IsVisibleProperty,value);
			}
		}
		

		
		public static readonly System.Windows.DependencyProperty IsVisibleProperty = System.Windows.DependencyProperty.Register("IsVisible", typeof(bool), typeof(FileItem14), new System.Windows.UIPropertyMetadata(false));
		
		/// <summary>
		/// The getter reads the record directly and so needs a bound record. The setter updates
		/// both the record flag and the dependency property, so bindings see the change too.
		/// </summary>
		public bool IsStale
		{
			get
			{
				return _entity.IsStale;
			}
			set
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(_entity)).IsStale = value;
				this.SetValue(IsStaleProperty,value);
			}
		}
		
		public static readonly System.Windows.DependencyProperty IsStaleProperty = System.Windows.DependencyProperty.Register("IsStale", typeof(bool), typeof(FileItem14), new System.Windows.UIPropertyMetadata(false));
		
		private System.ComponentModel.PropertyChangingEventHandler _changingHandler = null;
		
		private System.ComponentModel.PropertyChangedEventHandler _changedHandler = null;
		
		private AccessAccountViewModel _parent = null;
		
		private FolderLinkViewModel _pageRoot = null;
		
		public FileItem14()
		{
			// Created once and stored, so the same handler instance is attached to and detached
			// from each record's PropertyChanged.
			_delChanged = new  System.ComponentModel.PropertyChangedEventHandler(this.OnEntityPropertyChanged);
		}
		
		public FileItem14(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord17 entity) : 
				this()
		{
			// Goes through the Entity setter, so a record of the type not accepted in the current
			// initialization state leaves the item without a record.
			Entity = entity;
		}
		
		public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord17 Entity
		{
			get
			{
				
				// The lookup is skipped while _clearing is set. This is needed because clearing
				// AliasProperty in BindEntity fires its change callback, which reads Entity and
				// would otherwise fetch a record again.
				if (((_entity == null) 
							&& (_clearing == false) && (Provider != null)))
				{
					GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord17 value = Provider?.FindRecord(_nameKey);
					if ((value != null))
					{
						// Assigning inside the getter runs the setter, which subscribes to the
						// record and copies its values through BindEntity.
						Entity =  value;
					}
				}
				return _entity;
			}
			set
			{
				// Re-assigning the same record does nothing, so it is never subscribed twice.
				if ((value == _entity))
				{
					return;
				}
				// The old record is detached only when the new value is null or of the accepted
				// type. For example, after initialization, passing a LegacyFolderRecord keeps the
				// current record bound and subscribed.
				if ((_entity != null) && (value == null || (!FileSystemSyncView.IsInitialized ? value is GarreLix.FileSystem.Data.FileSystemVShellDB.LegacyFolderRecord : value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry11)))
				{
					_entity.PropertyChanged -= _delChanged;
				}
				if (value == null) _entity = null;
				// The record type accepted depends on FileSystemSyncView.IsInitialized. Only a
				// LegacyFolderRecord is taken before initialization, and only a FileEntry11 after
				// it. Null releases _entity; a value of any other type does not replace it.
				if ((FileSystemSyncView.IsInitialized
							== false))
				{
					if ((value is GarreLix.FileSystem.Data.FileSystemVShellDB.LegacyFolderRecord))
					{
						_entity =  (value as GarreLix.FileSystem.Data.FileSystemVShellDB.LegacyFolderRecord);
						if ((_entity != null))
						{
							_entity.PropertyChanged += _delChanged;
						}
						BindEntity(_entity);
					}
				}
				else
				{
					if ((value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry11))
					{
						_entity =  (value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry11);
						if ((_entity != null))
						{
							_entity.PropertyChanged += _delChanged;
						}
						BindEntity(_entity);
					}
				}
			}
		}
		
		/// <summary>
		/// Works from _entity, which the Entity setter has just assigned. A bound record's values
		/// are copied into the dependency properties; with no record, those properties are cleared
		/// back to their defaults.
		/// </summary>
		protected void BindEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord17 value)
		{
			if ((_entity != null))
			{
				System.Threading.SendOrPostCallback method = delegate(object v) {
					SetValue(NameProperty, _entity.Name);
					// Remembers the name so FindRecord can locate the record again later.
					_nameKey = _entity.Name;
					SetValue(SubtitleProperty, _entity.Subtitle);
					SetValue(LocationProperty, _entity.Location);
					// This fires the Alias change callback, which writes the same value back; the
					// setter sees no difference, so the item is not marked dirty.
					SetValue(AliasProperty, _entity.Alias);
				};
				// A DependencyObject may only be changed on its own dispatcher thread. Invoke
				// blocks until the work is done, so the values are in place when BindEntity
				// returns.
				if ((this.Dispatcher.CheckAccess() == false))
				{
					this.Dispatcher.Invoke(method, System.Windows.Threading.DispatcherPriority.Background, new object[] {
								null});
				}
				else
				{
					method(null);
				}
			}
			else
			{
				System.Threading.SendOrPostCallback method = delegate(object v) {
					// Keeps the Entity getter from fetching a record while the Alias change
					// callback runs during clearing.
					_clearing = true;
					ClearValue(NameProperty);
					ClearValue(SubtitleProperty);
					ClearValue(LocationProperty);
					ClearValue(AliasProperty);
					_clearing = false;
				};
				if ((this.Dispatcher.CheckAccess() == false))
				{
					this.Dispatcher.Invoke(method, System.Windows.Threading.DispatcherPriority.Background, new object[] {
								null});
				}
				else
				{
					method(null);
				}
			}
			// A freshly bound record counts as unchanged. The static PendingGlobalSync is shared by
			// every item, so it is left as is because other items may have raised it.
			IsDirty = false;
		}
		
		/// <summary>
		/// With AutoLoad on, a bound or freshly fetched record supplies the value; otherwise the
		/// dependency property does. The work runs on the dispatcher thread, and the setter
		/// discards assignments.
		/// </summary>
		public string Name
		{
			get
			{
				System.Windows.Threading.DispatcherOperationCallback method = delegate(object v) {
					if ((AutoLoad == true))
					{
						if ((_entity == null) && (Provider != null))
						{
							GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord17 value = Provider?.FindRecord(_nameKey);
							if ((value != null))
							{
								Entity =  value;
							}
						}
						if ((_entity != null))
						{
							return _entity.Name;
						}
					}
					return (string)(this.GetValue(NameProperty));
				};
				if ((this.Dispatcher.CheckAccess() == false))
				{
					return (string)(this.Dispatcher.Invoke(
								method, 
								System.Windows.Threading.DispatcherPriority.Background, 
								new object[] {
										null}));
				}
				return (string)(method(null));
			}
			set
			{
				return;
			}
		}
		
		/// <summary>
		/// Same pattern as Name, returning the record's or the dependency property's Subtitle.
		/// </summary>
		public string Subtitle
		{
			get
			{
				System.Windows.Threading.DispatcherOperationCallback method = delegate(object v) {
					if ((AutoLoad == true))
					{
						if ((_entity == null) && (Provider != null))
						{
							GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord17 value = Provider?.FindRecord(_nameKey);
							if ((value != null))
							{
								Entity =  value;
							}
						}
						if ((_entity != null))
						{
							return _entity.Subtitle;
						}
					}
					return (string)(this.GetValue(SubtitleProperty));
				};
				if ((this.Dispatcher.CheckAccess() == false))
				{
					return (string)(this.Dispatcher.Invoke(
								method, 
								System.Windows.Threading.DispatcherPriority.Background, 
								new object[] {
										null}));
				}
				return (string)(method(null));
			}
			set
			{
				return;
			}
		}
		
		/// <summary>
		/// Same pattern as Name, for Location.
		/// </summary>
		public string Location
		{
			get
			{
				System.Windows.Threading.DispatcherOperationCallback method = delegate(object v) {
					if ((AutoLoad == true))
					{
						if ((_entity == null) && (Provider != null))
						{
							GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord17 value = Provider?.FindRecord(_nameKey);
							if ((value != null))
							{
								Entity =  value;
							}
						}
						if ((_entity != null))
						{
							return _entity.Location;
						}
					}
					return (string)(this.GetValue(LocationProperty));
				};
				if ((this.Dispatcher.CheckAccess() == false))
				{
					return (string)(this.Dispatcher.Invoke(
								method, 
								System.Windows.Threading.DispatcherPriority.Background, 
								new object[] {
										null}));
				}
				return (string)(method(null));
			}
			set
			{
				return;
			}
		}
		
		/// <summary>
		/// Same pattern as Name, for Alias; unlike the others, this setter writes to the record.
		/// </summary>
		public string Alias
		{
			get
			{
				System.Windows.Threading.DispatcherOperationCallback method = delegate(object v) {
					if ((AutoLoad == true))
					{
						if ((_entity == null) && (Provider != null))
						{
							GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord17 value = Provider?.FindRecord(_nameKey);
							if ((value != null))
							{
								Entity =  value;
							}
						}
						if ((_entity != null))
						{
							return _entity.Alias;
						}
					}
					return (string)(this.GetValue(AliasProperty));
				};
				if ((this.Dispatcher.CheckAccess() == false))
				{
					return (string)(this.Dispatcher.Invoke(
								method, 
								System.Windows.Threading.DispatcherPriority.Background, 
								new object[] {
										null}));
				}
				return (string)(method(null));
			}
			set
			{
				// Runs on the dispatcher thread and needs a bound record. The record changes only
				// when the value differs, and then both the item and PendingGlobalSync are
				// flagged. For example, setting "x" when the record already holds "x" changes
				// nothing.
				System.Threading.SendOrPostCallback method = delegate(object v) {
					if ((_entity.Alias != value))
					{
						_entity.Alias = value;
						IsDirty = true;
						FileItem14.PendingGlobalSync = true;
					}
				};
				if ((this.Dispatcher.CheckAccess() == false))
				{
					this.Dispatcher.Invoke(
								method, 
								System.Windows.Threading.DispatcherPriority.Background, 
								new object[] {
										value});
				}
				else
				{
					method(value);
				}
			}
		}
		
		/// <summary>
		/// Lock-free subscription: it builds the combined delegate and swaps it in only if the
		/// field still holds the delegate it started from. If another thread changed the field in
		/// between, CompareExchange returns that newer delegate and the loop retries with it.
		/// </summary>
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				System.ComponentModel.PropertyChangingEventHandler handler2;
				System.ComponentModel.PropertyChangingEventHandler handler = this._changingHandler;
				do
				{
					handler2 = handler;
					System.ComponentModel.PropertyChangingEventHandler handler3 = ((System.ComponentModel.PropertyChangingEventHandler)(System.Delegate.Combine(handler2, value)));
					handler = System.Threading.Interlocked.CompareExchange(ref this._changingHandler, handler3, handler2);
				}
				while ((handler != handler2));
			}
			// Same compare-and-retry loop as add, using Delegate.Remove.
			remove
			{
				System.ComponentModel.PropertyChangingEventHandler handler2;
				System.ComponentModel.PropertyChangingEventHandler handler = this._changingHandler;
				do
				{
					handler2 = handler;
					System.ComponentModel.PropertyChangingEventHandler handler3 = ((System.ComponentModel.PropertyChangingEventHandler)(System.Delegate.Remove(handler2, value)));
					handler = System.Threading.Interlocked.CompareExchange(ref this._changingHandler, handler3, handler2);
				}
				while ((handler != handler2));
			}
		}
		
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				System.ComponentModel.PropertyChangedEventHandler handler2;
				System.ComponentModel.PropertyChangedEventHandler handler = this._changedHandler;
				do
				{
					handler2 = handler;
					System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(handler2, value)));
					handler = System.Threading.Interlocked.CompareExchange(ref this._changedHandler, handler3, handler2);
				}
				while ((handler != handler2));
			}
			remove
			{
				System.ComponentModel.PropertyChangedEventHandler handler2;
				System.ComponentModel.PropertyChangedEventHandler handler = this._changedHandler;
				do
				{
					handler2 = handler;
					System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(handler2, value)));
					handler = System.Threading.Interlocked.CompareExchange(ref this._changedHandler, handler3, handler2);
				}
				while ((handler != handler2));
			}
		}
		
		/// <summary>
		/// Raised with the shared empty-name args; nothing happens when there are no subscribers.
		/// </summary>
		protected void RaisePropertyChanging()
		{
			if ((this._changingHandler != null))
			{
				this._changingHandler(this, _emptyChangingArgs);
			}
		}
		
		/// <summary>
		/// Builds new args for each call; nothing happens when there are no subscribers.
		/// </summary>
		protected void RaisePropertyChanged(string 
				propertyName)
		{
			if ((this._changedHandler != null))
			{
				this._changedHandler(this, new System.ComponentModel.PropertyChangedEventArgs(
								propertyName));
			}
		}
		
		/// <summary>
		/// Assumes the sender is a FileRecord17, because record is used without a null check.
		/// Subscribers receive the record as the sender, not this item.
		/// </summary>
		private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs 
				e)
		{
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord17 record = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord17;
			if (record.IsDeferred)
			{
				if ((this._changedHandler != null))
				{
					this._changedHandler(sender, e);
				}
			}
			else
			{
				// Normal changes first update the matching dependency property on the UI thread
				// and then forward the event.
				NotifyOnUiThread(record, e);
			}
		}
		
		/// <summary>
		/// Updates only the dependency property named by the event, and only when its value
		/// differs, so unchanged values raise no binding updates. A "Name" change also refreshes
		/// _nameKey, and other property names are only forwarded. Everything runs synchronously on
		/// the dispatcher thread.
		/// </summary>
		protected void NotifyOnUiThread(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord17 source, System.ComponentModel.PropertyChangedEventArgs 
				e)
		{
			System.Threading.SendOrPostCallback method = delegate(object v) {
				string name = e.PropertyName;
				if ((name == "Name"))
				{
					if ((((string)(GetValue(NameProperty))) != _entity.Name))
					{
						SetValue(NameProperty, _entity.Name);
						_nameKey = _entity.Name;
					}
				}
				else
				{
					if ((name == "Subtitle"))
					{
						if ((((string)(GetValue(SubtitleProperty))) != _entity.Subtitle))
						{
							SetValue(SubtitleProperty, _entity.Subtitle);
						}
					}
					else
					{
						if ((name == "Location"))
						{
							if ((((string)(GetValue(LocationProperty))) != _entity.Location))
							{
								SetValue(LocationProperty, _entity.Location);
							}
						}
						else
						{
							if ((name == "Alias"))
							{
								if ((((string)(GetValue(AliasProperty))) != _entity.Alias))
								{
									SetValue(AliasProperty, _entity.Alias);
								}
							}
						}
					}
				}
				// Forwarded after the property update, so subscribers already see the new
				// dependency property values.
				if ((this._changedHandler != null))
				{
					this._changedHandler(source, e);
				}
			};
			if ((this.Dispatcher.CheckAccess() == false))
			{
				this.Dispatcher.Invoke(method, System.Windows.Threading.DispatcherPriority.Background, new object[] {
							null});
			}
			else
			{
				method(null);
			}
		}
#region wrappers
		
		/// <summary>
		/// Same as Create(false): the item gets a new record.
		/// </summary>
		public static FileItem14 Create()
		{
			return Create(false);
		}
		
		/// <summary>
		/// Picks the record type by initialization state, matching what the Entity setter accepts.
		/// New records get CanRead and AutoLoad set to false, so the getters read the dependency
		/// properties that BindEntity filled.
		/// </summary>
		public static FileItem14 Create(bool withoutEntity)
		{
			FileItem14 item;
			item = null;
			if ((withoutEntity == false))
			{
				if ((FileSystemSyncView.IsInitialized
							== false))
				{
					item = new FileItem14(new GarreLix.FileSystem.Data.FileSystemVShellDB.LegacyFolderRecord());
				}
				else
				{
					item = new FileItem14(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry11());
				}
				item.CanRead = false;
				item.AutoLoad = false;
			}
			else
			{
				item = new FileItem14();
			}
			if ((item != null))
			{
				// Set after construction, because BindEntity in the constructor reset IsDirty to
				// false; every created item starts dirty and raises PendingGlobalSync.
				item.IsDirty = true;
			}
			return  item;
		}
		
		public void Refresh()
		{
		}
		
		public void Release()
		{
		}
		
		/// <summary>
		/// Reloads from AccessAccountSet by Subtitle when nothing is cached or the cached record is
		/// stale, and may return null. The setter links the record to the parent's entity, using
		/// the record type for the current initialization state; it needs both a bound record and a
		/// non-null value.
		/// </summary>
		public AccessAccountViewModel Parent
		{
			get
			{
				if (((_parent != null) 
							&& (_parent.Entity.IsStale == false)))
				{
					return _parent;
				}
				else
				{
					_parent = FileSystemSyncView.AccessAccountSet.LoadByKey(Subtitle);
					return _parent;
				}
			}
			set
			{
				if ((FileSystemSyncView.IsInitialized == false))
				{
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.LegacyFolderRecord).Parent = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNode;
				}
				else
				{
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry11).Parent = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode;
				}
				_parent = value;
			}
		}
		
		/// <summary>
		/// Works like Parent, but loads from FolderLinkSet by Location. The setter links the
		/// record's PageRoot, so it needs a bound record and a non-null value.
		/// </summary>
		public FolderLinkViewModel PageRoot
		{
			get
			{
				if (((_pageRoot != null) 
							&& (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(_pageRoot.Entity)).IsStale == false)))
				{
					return _pageRoot;
				}
				else
				{
					_pageRoot = FileSystemSyncView.FolderLinkSet.LoadByKey(Location);
					return _pageRoot;
				}
			}
			set
			{
				if ((FileSystemSyncView.IsInitialized == false))
				{
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.LegacyFolderRecord).PageRoot = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSortOption;
				}
				else
				{
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry11).PageRoot = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileFilterOption;
				}
				_pageRoot = value;
			}
		}
		
		/// <summary>
		/// Always starts with Parent then PageRoot, either of which may be null. When extra
		/// children exist, Union also drops duplicates, so an entry appearing in both lists is
		/// returned once.
		/// </summary>
		public IDocumentEntity[] Children
		{
			get
			{
				IDocumentEntity[] items;
				if (((ExtraChildren == null) 
							|| (ExtraChildren.Length == 0)))
				{
					items = new IDocumentEntity[2];
					items[0] = Parent;
					items[1] = PageRoot;
					return items;
				}
				else
				{
					items = new IDocumentEntity[2];
					items[0] = Parent;
					items[1] = PageRoot;
					return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Union(items, ExtraChildren));
				}
			}
		}
		
		public void Save(RecordKind[] kinds = null)
		{
		}
		
		public void Discard()
		{
		}
		
		protected IDocumentEntity[] ExtraChildren
		{
			get
			{
				return null;
			}
		}
		
		public bool IsReadOnly2
		{
			get
			{
				return false;
			}
		}
		
		public IDocumentEntity[] Siblings
		{
			get
			{
				return new IDocumentEntity [0];
			}
		}
		
		private PageHost[] _filters = null;
		
		/// <summary>
		/// Never returns null: a missing array is replaced by a new empty one. Assigning null makes
		/// the next read create another empty array.
		/// </summary>
		public PageHost[] Filters
		{
			get
			{
				if ((_filters == null))
				{
					_filters = new PageHost[0]{};
				}
				return _filters;
			}
			set
			{
				if ((value == null))
				{
					_filters = null;
				}
				else
				{
					_filters = value;
				}
			}
		}
		
		public IDocumentEntity[] Select(PageHost view, 
				string filter, 
				bool Refresh)
		{
			return new IDocumentEntity [0];
		}
		
		public System.IAsyncResult BeginSelect(PageHost view, 
				string filter, 
				bool Refresh, 
				System.Windows.Threading.Dispatcher dispatcher, 
				System.AsyncCallback callback, 
				object state)
		{
			return null;
		}
		
		public IDocumentEntity[] Collect(PageHost view, 
				string filter, 
				bool Refresh)
		{
			return new IDocumentEntity [0];
		}
		
		public IPageSource[] Search(PageHost view, 
				string filter, 
				bool Refresh)
		{
			return new IPageSource [0];
		}
		
		public System.IAsyncResult BeginSearch(PageHost view, 
				string filter, 
				bool Refresh, 
				System.Windows.Threading.Dispatcher dispatcher, 
				System.AsyncCallback callback, 
				object state)
		{
			return null;
		}
		
		public IPageSource[] Lookup(PageHost view, 
				string filter, 
				bool Refresh)
		{
			return new IPageSource [0];
		}
		
		public IPageSource[] Resolve(PageHost view, 
				string filter, 
				bool Refresh)
		{
			return new IPageSource [0];
		}
		
		public System.IAsyncResult BeginResolve(PageHost view, 
				string filter, 
				bool Refresh, 
				System.Windows.Threading.Dispatcher dispatcher, 
				System.AsyncCallback callback, 
				object state)
		{
			return null;
		}
		
		public IPageSource[] Find(PageHost view, 
				string filter, 
				bool Refresh)
		{
			return new IPageSource [0];
		}
		
		public IPageSource[] FindByName(string filter)
		{
			return new IPageSource [0];
		}
		
		public IPageSource[] FindByPath(string filter)
		{
			return new IPageSource [0];
		}
		
		/// <summary>
		/// Needs a bound record. A Parent or PageRoot cache whose view model wraps this record
		/// reloads by key on its next read.
		/// </summary>
		public void Commit()
		{
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(Entity)).IsStale = true;
		}
#endregion
	}
	/// <summary>
	/// Both constructors are private, so instances can be created only inside this class; the six
	/// routed commands are its static members.
	/// </summary>
	public class FolderCommands : CommandBase<FileItem14>
	{
		private FolderCommands(EntityHandler<FileItem14> exe, EntityFilter<FileItem14> prob) : 
				base(exe, prob)
		{
		}
		
		private FolderCommands(EntityHandler<FileItem14> exe, EntityFilter<FileItem14> prob, EntityMatcher<FileItem14>[] validators) : 
				base(exe, prob, validators)
		{
		}
		

#region values
		
		/// <summary>
		/// Each command is identified by its name, with FolderCommands as the owner type used for
		/// routing.
		/// </summary>
		public static readonly System.Windows.Input.RoutedCommand FirstEntryCommand = new System.Windows.Input.RoutedCommand("FirstEntryCommand", typeof(FolderCommands));
		
		public static readonly System.Windows.Input.RoutedCommand SecondEntryCommand = new System.Windows.Input.RoutedCommand("SecondEntryCommand", typeof(FolderCommands));
		
		public static readonly System.Windows.Input.RoutedCommand ThirdEntryCommand = new System.Windows.Input.RoutedCommand("ThirdEntryCommand", typeof(FolderCommands));
		
		public static readonly System.Windows.Input.RoutedCommand FourthEntryCommand = new System.Windows.Input.RoutedCommand("FourthEntryCommand", typeof(FolderCommands));
		
		public static readonly System.Windows.Input.RoutedCommand FifthEntryCommand = new System.Windows.Input.RoutedCommand("FifthEntryCommand", typeof(FolderCommands));
		
		public static readonly System.Windows.Input.RoutedCommand SixthEntryCommand = new System.Windows.Input.RoutedCommand("SixthEntryCommand", typeof(FolderCommands));
#endregion
	}
}
