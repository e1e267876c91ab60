/*
 * Wraps a file-system data record as a WPF dependency object that the UI can bind to. Assigning
 * Source subscribes to the record's change events, and BindEntity copies the record's fields into
 * dependency properties, or clears them when the record is null. Each record change is forwarded
 * either directly or through DispatchPropertyChanged onto the object's dispatcher thread. The
 * string getters also run on that thread. When the record is lazy loaded, they find a released
 * record again through DataContext, using the key remembered from its Name. Which record type is
 * accepted depends on FileSystemSyncView.IsInitialized, which Create, Source and PushToEntity all
 * test.
 */
using System; 
using System.Collections.Generic; 
using System.ComponentModel;
using System.Windows; 
using System.Windows.Controls; 

using System.Windows.Threading;
using System.Threading; 
using System.Xml.XPath;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{ 
	public partial class FileSystemViewModel : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{ 
		public FileSystemViewModel()
		{
			// The handler is created once and kept in _delChanged, so the Source setter attaches
			// and detaches the same delegate instance.
			_delChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged);
		}
		
		/// <summary>
		/// Runs the default constructor first so that _delChanged exists before the Source setter
		/// subscribes it; assigning Source also snapshots the record through BindEntity.
		/// </summary>
		public FileSystemViewModel(GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource entity) : this()
		{
			Source = entity;
		}
		
		#region Inserting
		public static FileSystemViewModel Create() {return Create(false);}
		/// <summary>
		/// With withoutEntity false, attaches an empty record: FileRecord25 when FileSystemSyncView
		/// is not initialized, CacheItem when it is. That record is marked unavailable and not lazy
		/// loaded, so the getters serve the values held in the dependency properties.
		/// </summary>
		public static FileSystemViewModel Create(bool withoutEntity)
		{
			FileSystemViewModel viewModel = null;
			
			if (!withoutEntity)
			{
				if (!FileSystemSyncView.IsInitialized) viewModel = new FileSystemViewModel(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25());
				else viewModel = new FileSystemViewModel(new GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem());
				
				viewModel.IsAvailable = false;
				viewModel.IsLazyLoaded = false;
			}
			else viewModel = new FileSystemViewModel();
			
			if (viewModel != null)
			{
				// This must follow construction: the constructor's Source assignment runs
				// BindEntity, which resets IsDirty and IsInitialized to false, and setting IsDirty
				// to true here turns IsInitialized back on.
				viewModel.IsDirty = true;
			}
			
			return viewModel;
		}
		#endregion
		
		#region Processes
		public void Refresh()
		{
			
		}
		#endregion 
		
		#region Querying
		public void Reset()
		{
			
		}
		#endregion
		
		public string Identifier 
		{
			get 
			{
				return (string)GetValue(IdentifierProperty.DependencyProperty);
			}
		}
		
		public string DisplayName
		{
			get {return GetDisplayName(true);}
		}
		
		/// <summary>
		/// Returns the trimmed Comment; a null Comment is formatted as an empty string, so the
		/// result is never null.
		/// </summary>
		private string GetDisplayName(bool brief)
		{
			return string.Format("{0}", Comment?.Trim());
		}
		
		public bool IsHidden
		{
			get {return false;}
		}
		
		/// <summary>
		/// The entries are weak references, so listed observers can still be collected; readers
		/// must check each Target for null.
		/// </summary>
		public List<WeakReference> Observers
		{
			get { return observerRefs; }
			set { }
		}
		
		/// <summary>
		/// Reads through the Source getter, so this may first rebind a released record by key; it
		/// is null when no record is found or the record is not a RecordBase.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record
		{
			get {return Source as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase;}
		}
		
		/// <summary>
		/// The bound record as the change handlers read it; unlike Source it is not looked up by key.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource Entity
		{
			get {return entity;}
		}
		
		private List<WeakReference> observerRefs = new List<WeakReference>();
		
		/// <summary>
		/// Held only through a WeakReference so the view model does not keep the data source alive;
		/// once it is collected this returns null and the by-key lookups find nothing.
		/// </summary>
		public EntryQueryView.SourceBase DataContext
		{
			get { return dataContextRef == null ? null : dataContextRef.Target as EntryQueryView.SourceBase; }
			set {dataContextRef = new WeakReference(value); }
		}
		
		private WeakReference dataContextRef = null;
		
		public override string ToString()
		{
			return DisplayName;
		}
		
		public IPagedDocument Document
		{
			get {return Page != null ? Page.CurrentFolder : null;}
		}
		
		public FileListView11 Page 
		{
			get { return page; }
			set { page = value; }
		}
		
		public ContentMode Mode
		{
			get {return (ContentMode) GetValue(ModeProperty);}
			set {SetValue(ModeProperty, value);}
		}
		
		public bool IsEditing
		{
			get {return false;}
		}

		/// <summary>
		/// Writes the four editable text values into the bound record, then points Parent at the
		/// record's own parent, using the same mode test as Source. A bound entity is required,
		/// because entity is dereferenced unchecked. While IsLazyLoaded is true the getters return
		/// the record's own values, so the record is assigned those; otherwise it receives the
		/// dependency property values.
		/// </summary>
		public void PushToEntity()
		{
			entity.Name = Name;
			entity.Path = Path;
			entity.Owner = Owner;
			entity.Description2 = Description2;
	
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Parent != null) Parent.Source = (entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25).Parent;
			}
			else 
			{
				if (Parent != null) Parent.Source = (entity as GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem).Parent;
			}
		}
		
		private FileListView11 page = null;
		
		public object Tag = null;
		private bool isDirty = false;
		
		/// <summary>
		/// Setting true also sets IsInitialized; setting false leaves IsInitialized unchanged,
		/// which is why BindEntity resets both.
		/// </summary>
		public bool IsDirty
		{
			get 
			{
				return isDirty;
			}
			set 
			{
				isDirty = value;
				if (value) IsInitialized = true;
			}
		}
		
		/// <summary>
		/// Forwards to the record's flag and reports true when there is no record; without one the
		/// setter does nothing. Reading Source here may trigger the lookup by key.
		/// </summary>
		public bool IsAvailable
		{
			get 
			{
				return Source != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase) Source).IsAvailable : true;
			}
			set 
			{
				if (Source != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase) Source).IsAvailable = value;
			}
		}
		
		/// <summary>
		/// Decides whether the string getters read the live record or the dependency-property
		/// snapshot. With no record found it reports true, so an unbound view model keeps retrying
		/// the lookup by key.
		/// </summary>
		public bool IsLazyLoaded
		{
			get 
			{
				return Source != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase) Source).IsLazyLoaded : true;
			}
			set 
			{
				if (Source != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase) Source).IsLazyLoaded = value;
			}
		}
		
		public bool IsExpanded
		{
			get {return (bool) GetValue(IsExpandedProperty);}
			set {SetValue(IsExpandedProperty, value);}
		}
		
		public bool IsModified
		{
			// Unlike IsAvailable, this reads the entity field directly with no lookup, so a record
			// must be bound; the setter also mirrors the value into IsModifiedProperty for
			// bindings.
			get {return ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase) entity).IsModified;}
			set 
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entity).IsModified = value;
				SetValue(IsModifiedProperty, value);
			}
		}
		
		private PropertyChangedEventHandler _delChanged = null;
		
		private FileItem10 filesCache = null;
		private FolderLink folders2Cache = null;
		private FileSystemViewModel parentCache = null;
		private AttachmentLink attachmentsCache = null;
		private Dispatcher dispatcher = null;
		private AccessSecurityViewModel accessSecurities = null;
		private bool pagedQueryLoaded = false;
		private AccessSecurityViewModel extAccessSecurityCache = null;
		private bool pagedQueryRefreshed = false;
		private FileListView10 extFolderFileCache = null;
		private bool itemQueryLoaded = false;
		private ColumnSort fileBackupDomainsCache = null;
		private bool nodeQueryLoaded = false;
		private DataFeedAgent fileDataFeedAgentsCache = null;
		private bool summaryQueryLoaded = false;
		private FileLinkList fileLinksCache = null;
		private bool detailQueryLoaded = false;
		private FileListView10 itemRefreshValue = null;
		private bool itemRefreshLoaded = false;
		private EntryQueryView folderEntriesCache = null;
		private bool historyQueryLoaded = false;
		private FolderEntryAccessList auditQueryValue = null;
		private bool auditQueryLoaded = false;
		private FolderEntryNotePage folderEntryNotesCache = null;
		private bool reportQueryLoaded = false;
		private FolderLinkView folderLinksCache = null;
		private bool listLoaded = false;
		private FileFilterCatalog treeState = null;
		private bool treeLoaded = false;
		private FileQueryView applicationCache = null;
		private bool itemsLoaded = false;
		private FileColumns browseableCache = null;
		private bool gridLoaded = false;
		private FileListView17 extFileImages = null;
		private bool filterLoaded = false;
		private FileListView9 extFileMediaStreams = null;
		private bool sortLoaded = false;
		private FileListView16 extFileMessages = null;
		private bool groupLoaded = false;
		private FileListView3 executableCache = null;
		private bool pagerLoaded = false;
		private FileListControl2 cache = null;
		private bool cacheRefreshed = false;
		private FileListView4 customAppDataCache = null;
		private bool settingsRefreshed = false;
		private FileListView13 countsCache = null;
		private bool countsRefreshed = false;
		private FileListControl extFileWebUrls = null;
		private bool recordsRefreshed = false;
		private FileListView8 extFileWebUrlIEs = null;
		private bool summaryRefreshed = false;
		private FileListView12 detailCache = null;
		private bool detailRefreshed = false;
		private FileListView7 extFileVectorGraphics = null;
		private bool historyRefreshed = false;
		private FileListView audioStreamCache = null;
		private bool statusRefreshed = false;
		private FileListView6 auditCache = null;
		private bool pageStateLoaded = false;
		private FileSystemVShellView customAudioStreamCache = null;
		private bool fileStateLoaded = false;
		private FileListView15 customVideoStreamCache = null;
		private bool folderEntryStateLoaded = false;
		private FileListFilter eMailCache = null;
		private bool folderStateLoaded = false;
		private PageHost[] tableDefinitions = null;
		
		#region Connections

		/// <summary>
		/// The current record, which is null after unbinding; entityKey keeps its Name so Source
		/// and the getters can find it again.
		/// </summary>
		private GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource entity = null; 
		
		public GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource Source 
		{
			get 
			{
				// A missing record is looked up again by the remembered key, except while
				// BindEntity is clearing, when a lookup would rebind the record that was just
				// released.
				if (entity == null && !clearing)
				{
					var found = DataContext?.FindByKey(entityKey);
					if (found != null) Source = found;
				}
				return entity;
			}
			set 
			{
				// Reassigning the current record does nothing, which keeps the handler from being
				// attached twice.
				if (value == entity) return;
				
				// The old handler is detached only when the new value will replace the record:
				// null, or the type the current mode accepts. For example, a CacheItem assigned
				// while FileSystemSyncView is not initialized matches neither, so the old record
				// stays bound and subscribed.
				if (entity != null && (value == null || (!FileSystemSyncView.IsInitialized ? value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25 : value is GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem))) entity.PropertyChanged -= _delChanged;
				// Runs BindEntity with entity already null, which resets every dependency property
				// and unbinds Parent.
				if (value == null) { entity = null; BindEntity(entity); }
				
				if (!FileSystemSyncView.IsInitialized)
				{
					if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25)
					{
						entity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25;
							
						if (entity != null) entity.PropertyChanged += _delChanged;
							
						BindEntity(entity);
					}
				}
				else 
				{
					if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem)
					{
						entity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem;
							
						if (entity != null) entity.PropertyChanged += _delChanged;
							
						BindEntity(entity);
					}
				}
			}
		}
		
		protected void BindEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource value)
		{
			// Works from the entity field, which the Source setter assigns before the call.
			if (entity != null)
			{
				// Snapshots each record field into its dependency property for bindings and for
				// the non-lazy getters. Name also becomes entityKey, the key later passed to
				// FindByKey, and the record's Description feeds LocationProperty.
				Action actDispatcher = delegate()
				{
					SetValue(NameProperty, entity.Name);
					entityKey = entity.Name;
					SetValue(PathProperty, entity.Path);
					SetValue(OwnerProperty, entity.Owner);
					SetValue(Description2Property, entity.Description2);
					SetValue(CaptionProperty, entity.Caption);
					SetValue(CommentProperty, entity.Comment);
					SetValue(RankProperty, entity.Rank);
					SetValue(SubjectProperty, entity.Subject);
					SetValue(ModifiedDateProperty, NormalizeKind(entity.Modified, true));
					SetValue(LocationProperty, entity.Description);
					SetValue(ScoreProperty, entity.Score);
					SetValue(LengthProperty, entity.Length);
					SetValue(AllocatedSizeProperty, entity.AllocatedSize);
				};
				
				// Dependency properties may only be set on their owning thread; Invoke runs the
				// copy there synchronously and blocks the caller until it finishes.
				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(DispatcherPriority.Background, actDispatcher);
				else actDispatcher();	
			}
			else 
			{
				Action actDispatcher = delegate()
				{
					// The flag stays set for the whole reset so no getter run from here rebinds a
					// record. entityKey is kept, so a later read can still find the record again.
					clearing = true;
					ClearValue(NameProperty);
					ClearValue(PathProperty);
					ClearValue(OwnerProperty);
					ClearValue(Description2Property);
					ClearValue(CaptionProperty);
					ClearValue(CommentProperty);
					ClearValue(RankProperty);
					ClearValue(SubjectProperty);
					ClearValue(ModifiedDateProperty);
					ClearValue(LocationProperty);
					ClearValue(ScoreProperty);
					ClearValue(LengthProperty);
					ClearValue(AllocatedSizeProperty);
					if (Parent != null) Parent.Source = null;
					clearing = false;
				};

				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(DispatcherPriority.Background, actDispatcher);
				else actDispatcher();	
			}

			// Binding and clearing both end in a clean, uninitialized state; Create sets IsDirty
			// afterwards for new items.
			IsDirty = false;
			IsInitialized = false;
		}
		#endregion
	
		#region PropertyChanging
		public event PropertyChangingEventHandler PropertyChanging;
		#endregion
		#region PropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion
		
		#region Events
		
		protected void RaisePropertyChanging()
		{
			if (PropertyChanging != null) PropertyChanging(this, emptyChangingArgs);
		}
		
		protected void RaisePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		
		
		private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A deferred record's change is re-raised at once on the calling thread, with the
			// record rather than this view model as sender. Any other change goes through
			// DispatchPropertyChanged. The sender must derive from RecordBase.
			var item = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource;
			
			if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item).IsDeferred) 
			{
				if (PropertyChanged != null) PropertyChanged(sender, e);
			}
			else DispatchPropertyChanged(item, e);
		}
		
		protected void DispatchPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource item, PropertyChangedEventArgs e)
		{
			// Packs the record, the arguments and this owner into one state object so
			// ApplyPropertyChange can run on the dispatcher thread. The call is synchronous, so
			// the change is applied before the record's event returns.
			var changeState = new PropertyChangeState();
			changeState.Data = item;
			changeState.ChangeArgs = e;
			changeState.Owner = this;
			SendOrPostCallback actDispatcher = new SendOrPostCallback(changeState.ApplyPropertyChange);
			
			if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(DispatcherPriority.Background, actDispatcher, null);
			else actDispatcher(null);	
		}
		#endregion
		
		private bool clearing = false;
		private string entityKey = null;
		
		public string Name
		{
			get 
			{
				// With IsLazyLoaded true, a released record is first found again by key and its
				// live Name is returned. Otherwise, or when no record is found, the value copied
				// by the last BindEntity is returned. For example, an item from Create() has
				// IsLazyLoaded false, so it reports NameProperty.
				var actState = new DispatcherOperationCallback(_v => 
				{
					if (IsLazyLoaded)
					{
						if (entity == null)
						{
							var found = DataContext?.FindByKey(entityKey);
							if (found != null) Source = found; 
						}
						
						if (entity != null) return entity.Name;
					}
					
					return (string)GetValue(NameProperty);
				});
				
				// Off the dispatcher thread, Invoke blocks until the lambda has run there and
				// hands back its result as object, hence the cast.
				if (!this.Dispatcher.CheckAccess()) return (string) this.Dispatcher.Invoke(DispatcherPriority.Background, actState);
				else return (string) actState(null);
			}
			set {}
		}
		
		public string Path
		{
			get 
			{
				// Uses the same dispatcher and lazy-lookup path as Name, falling back to
				// PathProperty.
				var actState = new DispatcherOperationCallback(_v => 
				{
					if (IsLazyLoaded)
					{
						if (entity == null)
						{
							var found = DataContext?.FindByKey(entityKey);
							if (found != null) Source = found; 
						}
						
						if (entity != null) return entity.Path;
					}
					
					return (string)GetValue(PathProperty);
				});
				
				if (!this.Dispatcher.CheckAccess()) return (string) this.Dispatcher.Invoke(DispatcherPriority.Background, actState);
				else return (string) actState(null);
			}
			set {}
		}
		
		public string Owner
		{
			get 
			{
				var actState = new DispatcherOperationCallback(_v => 
				{
					if (IsLazyLoaded)
					{
						if (entity == null)
						{
							var found = DataContext?.FindByKey(entityKey);
							if (found != null) Source = found; 
						}
						
						if (entity != null) return entity.Owner;
					}
					
					return (string)GetValue(OwnerProperty);
				});
				
				if (!this.Dispatcher.CheckAccess()) return (string) this.Dispatcher.Invoke(DispatcherPriority.Background, actState);
				else return (string) actState(null);
			}
			set {}
		}

		public string Description2
		{
			get 
			{
				var actState = new DispatcherOperationCallback(_v => 
				{
					if (IsLazyLoaded)
					{
						if (entity == null)
						{
							var found = DataContext?.FindByKey(entityKey);
							if (found != null) Source = found; 
						}
						
						if (entity != null) return entity.Description2;
					}
					
					return (string)GetValue(Description2Property);
				});
				
				if (!this.Dispatcher.CheckAccess()) return (string) this.Dispatcher.Invoke(DispatcherPriority.Background, actState);
				else return (string) actState(null);
			}
			set {}
		}
		
		public string Caption
		{
			get 
			{
				// Uses the same lazy-lookup path as Name; the setter below, unlike the read-only
				// text setters, applies the value.
				var actState = new DispatcherOperationCallback(_v => 
				{
					if (IsLazyLoaded)
					{
						if (entity == null)
						{
							var found = DataContext?.FindByKey(entityKey);
							if (found != null) Source = found; 
						}
						
						if (entity != null) return entity.Caption;
					}
					
					return (string)GetValue(CaptionProperty);
				});
				
				if (!this.Dispatcher.CheckAccess()) return (string) this.Dispatcher.Invoke(DispatcherPriority.Background, actState);
				else return (string) actState(null);
			}
			set
			{
				// The value goes to PrimaryTextUpdater both as its field and as the callback
				// state; it is applied synchronously on the dispatcher thread before the setter
				// returns.
				var updater = new PrimaryTextUpdater();
				updater.value = value;
				updater.Owner = this;
				SendOrPostCallback setState = new SendOrPostCallback(updater.SetPrimaryText);
				
				if (!this.Dispatcher.CheckAccess())  this.Dispatcher.Invoke(DispatcherPriority.Background, setState, updater.value);
				else setState(updater.value);
			}
		}
		
		public string Comment
		{
			get 
			{
				var actState = new DispatcherOperationCallback(_v => 
				{
					if (IsLazyLoaded)
					{
						if (entity == null)
						{
							var found = DataContext?.FindByKey(entityKey);
							if (found != null) Source = found; 
						}
						
						if (entity != null) return entity.Comment;
					}
					
					return (string)GetValue(CommentProperty);
				});
				
				if (!this.Dispatcher.CheckAccess()) return (string) this.Dispatcher.Invoke(DispatcherPriority.Background, actState);
				else return (string) actState(null);
			}
			set
			{
				// Written through SecondaryTextUpdater in the same way; because DisplayName is the
				// trimmed Comment, this also changes what ToString returns.
				var updater = new SecondaryTextUpdater();
				updater.value = value;
				updater.Owner = this;
				SendOrPostCallback setState = new SendOrPostCallback(updater.SetSecondaryText);
				
				if (!this.Dispatcher.CheckAccess())  this.Dispatcher.Invoke(DispatcherPriority.Background, setState, updater.value);
				else setState(updater.value);
			}
		}
	} 
}
