/*
 * Wraps one file-system record (a FileNode2 before FileSystemSyncView.IsInitialized is set, a
 * FileInfoItem after) in a WPF DependencyObject, so its LookupKey, Path, Size, Title, Rank and
 * Subtitle can be bound through dependency properties. Setting Entity subscribes to the record's
 * PropertyChanged and copies every field into the dependency properties. Later record changes come
 * back through OnEntityPropertyChanged and DispatchPropertyChanged, which update only the changed
 * dependency property and re-raise the event. Edits made through the dependency properties travel
 * the other way: their changed callbacks bracket the CLR setter with IsDeferred, and the setter
 * writes the record and marks the item dirty. All reads and writes of these values are marshalled
 * onto the object's Dispatcher with synchronous Invoke calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Data.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Data.Common;
using System.Data.Linq.Provider;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileEntryViewModel : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Reads the read-only dependency property through its key; until the key is used to set
        /// it, the value is the registered default.
        /// </summary>
        public string Identifier
        {
	        get
	        {
		        return (string)GetValue(IdentifierProperty.DependencyProperty); 
	        }

        }
        /// <summary>
        /// The key is protected, so only this class or a derived one can set Identifier; everyone
        /// else reads "FileNodeDataStream" unless that happens.
        /// </summary>
        protected static readonly DependencyPropertyKey IdentifierProperty =  DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileEntryViewModel), new UIPropertyMetadata("FileNodeDataStream"));

        /// <summary>
        /// Builds its text from Title and Subtitle, whose getters may resolve the record through
        /// Context and run on the Dispatcher.
        /// </summary>
        public string DisplayName
        {
	        get
	        {
		        return FormatDisplayName( true);
	        }

        } 
      
		/// <summary>
		/// Null parts become empty and the rest are trimmed: Title " Docs " with Subtitle null
		/// gives "Docs: ", and both null gives ": ".
		/// </summary>
		string FormatDisplayName(bool detailed)
		{
			return String.Format("{0}: {1}", (Title == null ? "" : Title.Trim()), (Subtitle == null ? "" : Subtitle.Trim()));
		}

		/// <summary>
		/// The record's hidden flag, by which the data stream view (FileNodeDataStream) tells the
		/// entries it has written (set on commit) from the ones still to insert; false without a
		/// record, which drops writes.
		/// </summary>
		public bool IsHidden
		{
			get
			{
				return Entity != null && ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsHidden;
			}
			set
			{
				if (Entity != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsHidden = value;
			}
		}

		/// <summary>
		/// The record's pinned flag, by which the data stream view keeps an entry's view model over
		/// reloads; without a record it reads true and drops writes, as the other flags do.
		/// </summary>
		public bool IsPinned
		{
			get { return Entity != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsPinned : true; }
			set { if (Entity != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsPinned = value; }
		}

		/// <summary>
		/// The stream key (StreamID) under the name the data stream view's filters read it by.
		/// </summary>
		public string _297584970
		{
			get { return LookupKey; }
		}
		
		
		

        /// <summary>
        /// The getter always returns the same list instance, and the setter discards what it is
        /// given, so callers add to and remove from the list in place.
        /// </summary>
        public List<WeakReference> Observers 
        { 
			get
			{
				return observers;
			}
			
			set
			{

			} 
		}	
		#region om
		private List<WeakReference> observers = new List<WeakReference>();


		public DataStreamItem Page
        {
	        get
	        {
		        return page;
	        }
	        set
	        {
		        page = value;
	        }

        }
		private DataStreamItem page = null;

		#endregion

		#region FileNode





		
		
        
		/// <summary>
		/// Goes through Entity, so a read may first resolve the record by key; returns null when no
		/// record is attached.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record
		{
			get
			{
				return Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase;
			}
		}
		
		/// <summary>
		/// Held weakly, so this item does not keep the data source alive; the getter returns null
		/// once the source has been collected, and setting null stores a weak reference to null.
		/// </summary>
		public FileNodeDataStream.DataSourceBase Context
		{
			get
			{
				return (contextRef == null ? null : contextRef.Target as FileNodeDataStream.DataSourceBase);
			}
			set
			{
				contextRef = new WeakReference(value);
			}
		}
		private WeakReference contextRef = null;
		
		
		
		/// <summary>
		/// Null when no Page is set.
		/// </summary>
		public IPagedDocument Document
		{
			get
			{
				return Page?.Document;
			}			
		}
		
		
		
		public object Tag = null;
		
		
		
		public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register("DisplayMode", typeof(ContentMode), typeof(FileEntryViewModel), new UIPropertyMetadata(ContentMode.Normal));
		
		public ContentMode DisplayMode
		{
			get
			{
				return (ContentMode)GetValue(DisplayModeProperty);
			}
			set
			{
				SetValue(DisplayModeProperty, value);
			}
		}
		
		
        
        
		public override string ToString()
		{
			return DisplayName;
		}
		
        public bool IsCollapsed
        {
	        get
	        {
		        return false;
	        } 
        }
        
        /// <summary>
        /// Requires a record in the field, because it does not go through the lazy Entity lookup.
        /// When IsLoaded is true the LookupKey and Path getters return the record's own values, so
        /// this writes back what is already there; when IsLoaded is false they return the cached
        /// dependency property values, which are then copied into the record.
        /// </summary>
        public void PushToEntity()
        {
			((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry)entity).LookupKey = LookupKey;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry)entity).Path = Path;
        }
        
        
		private bool isDirty = false;
		public bool IsDirty
		{
			get
			{
				return isDirty;
			}
			set
			{
				isDirty = value;
				// Only raises the static flag. Setting false leaves it as is, and so does
				// OnEntityChanged.
				if(value)
					HasPendingChanges = true;
			}
		}
		
		
		
		/// <summary>
		/// Static and shared by every instance; it is set by IsDirty and by the value setters, and
		/// nothing shown here clears it.
		/// </summary>
		public static bool HasPendingChanges = false;		
		
		
		
		/// <summary>
		/// The record's deleted flag, by which the data stream view (FileNodeDataStream) chooses its
		/// entries.
		/// </summary>
		public bool IsDeleted
		{
			get { return Entity != null && ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsDeleted; }
			set { if (Entity != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsDeleted = value; }
		}

		/// <summary>
		/// Reads true and drops writes when no record can be found, matching IsLoaded and IsPinned.
		/// </summary>
		public bool IsExpanded
		{
			get
			{
				return (Entity != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsExpanded : true);
			}
			set
			{
				if(Entity != null)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsExpanded = value;
			}
		}
		
		
		
		public bool IsLoaded
		{
			get
			{
				return (Entity != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsLoaded : true);
			}
			set
			{
				if(Entity != null)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsLoaded = value;
			}
		}
		
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(FileEntryViewModel), new UIPropertyMetadata(false));
		
		public bool IsSelected
		{
			get
			{
				return (bool)GetValue(IsSelectedProperty);
			}
			set
			{
				SetValue(IsSelectedProperty, value);
			}
		}
		
		
        public static readonly DependencyProperty IsStaleProperty = DependencyProperty.Register("IsStale", typeof(bool), typeof(FileEntryViewModel), new UIPropertyMetadata(false));
        
		
		/// <summary>
		/// Uses the entity field directly, so a record must already be attached. The setter also
		/// mirrors the value into IsStaleProperty so bindings see the change.
		/// </summary>
		public bool IsStale
		{
			get
			{
				return ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entity).IsStale;
			}
			set
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entity).IsStale = value;
				SetValue(IsStaleProperty, value);
			}
		}
		#endregion		

        #region Data Layer
        /// <summary>
        /// Created once in the constructor; the Entity setter uses this same delegate to subscribe
        /// to and unsubscribe from the record.
        /// </summary>
        private PropertyChangedEventHandler _delChanged = null;

        private GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry entity = null;
		
		
        
        /// <summary>
        /// The getter resolves lazily: with no record attached, it asks Context.FindByKey for
        /// lookupKey and attaches the result through the setter.
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry Entity
        {
            get
            {
			    // Skipped while OnEntityChanged is clearing values, so the changed callbacks that
			    // ClearValue triggers cannot re-attach a record partway through.
			    if(entity==null && !isClearing)
			    {
				    GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry found = Context?.FindByKey(lookupKey);
				    if(found != null)
                        Entity = found;
			    }
                return entity;
            }
            set 
            {
                if(value == entity)
                    return;

                // Unsubscribes from the current record only when the new value is null or of the
                // type the current mode accepts. A value of the other type leaves the current
                // record attached and subscribed.
                if (entity != null && (value == null || (!FileSystemSyncView.IsInitialized ? value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode2 : value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileInfoItem)))
                    entity.PropertyChanged -= _delChanged;
                if (value == null) entity = null;

                // Which entry type is accepted depends on FileSystemSyncView.IsInitialized:
                // FileNode2 before it is set, FileInfoItem after. Null releases the current entry; a
                // value of the other type does not replace it. OnEntityChanged is not called.
                if (!FileSystemSyncView.IsInitialized)
                {
                    if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode2)
                    {
                        entity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode2;
                        if (entity != null)
                            entity.PropertyChanged += _delChanged;
                            
                            
                        // Called after subscribing, so the full copy into the dependency
                        // properties sees the newly attached record.
                        OnEntityChanged(entity);
                    }
                    
                }
                else
                {
                    if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileInfoItem)
                    {
                        entity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileInfoItem;
                        if (entity != null)
                            entity.PropertyChanged += _delChanged;
                            
                            
                        OnEntityChanged(entity);
                    }
                    
                }
 
            }
        }
        /// <summary>
        /// Set only while the clear branch of OnEntityChanged runs.
        /// </summary>
        private bool isClearing = false;

        /// <summary>
        /// Key used to find the record again through Context; the full copy and
        /// DispatchPropertyChanged keep it in step with the record's LookupKey.
        /// </summary>
        private string lookupKey = null;

        /// <summary>
        /// Copies all six record fields into their dependency properties, or clears them when no
        /// record is attached, then resets IsDirty. SetValue on Size, Title, Rank or Subtitle runs
        /// that property's changed callback, which writes the same value back to the record;
        /// because the setters skip equal values, this copy does not mark the item dirty.
        /// </summary>
        protected void OnEntityChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry value)
        {
            if (entity != null)
            {
                SendOrPostCallback update = (v) =>
                {

                    SetValue(LookupKeyProperty, entity.LookupKey);
				    lookupKey = entity.LookupKey;
				    SetValue(PathProperty, entity.Path);
				    SetValue(SizeProperty, entity.Size);
				    SetValue(TitleProperty, entity.Title);
				    SetValue(RankProperty, entity.Rank);
				    SetValue(SubtitleProperty, entity.Subtitle);
                };
                // Dispatcher.Invoke is synchronous, so a caller on another thread blocks until the
                // UI thread has run the copy at Background priority.
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(update, DispatcherPriority.Background, new object[1]);
                else
                    update(null);

            }
			else
			{
			    SendOrPostCallback clear = (v) =>
			    {
    			    // ClearValue on Size, Title, Rank and Subtitle runs their changed callbacks,
    			    // which read Entity; with this flag set, Entity skips FindByKey during the
    			    // clear.
    			    isClearing = true;
				    ClearValue(LookupKeyProperty);
				    ClearValue(PathProperty);
				    ClearValue(SizeProperty);
				    ClearValue(TitleProperty);
				    ClearValue(RankProperty);
				    ClearValue(SubtitleProperty);
				    isClearing = false;
			    };
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(clear, DispatcherPriority.Background, new object[1]);
                else
                    clear(null);
			}
			
			// Reset after the copy so values loaded from the entry don't count as edits.
			// HasPendingChanges is static and shared by every instance, so it is left as is because
			// other instances may have raised it.
			IsDirty = false;
		
        }
        #endregion 
        #region Object List

        #endregion
        #region Property Change/Model Events



		/// <summary>
		/// Sets _delChanged before anything else, because the Entity setter subscribes with it.
		/// </summary>
		public FileEntryViewModel() {_delChanged = OnEntityPropertyChanged;}


        /// <summary>
        /// Chains to the parameterless constructor so _delChanged exists before Entity is assigned.
        /// </summary>
        public FileEntryViewModel(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry entity) : this()
        {
			
			Entity = entity;
        }

        public static FileEntryViewModel Create()
        {
            return Create(false);
        }
        
        /// <summary>
        /// With empty false, creates a fresh record of the type the current mode accepts and
        /// attaches it; with empty true, no record is attached and the record-backed flags fall
        /// back to their defaults.
        /// </summary>
        public static FileEntryViewModel Create(bool empty)
        {
            FileEntryViewModel item = null;
            
            if(!empty)
            {        
                if(!FileSystemSyncView.IsInitialized)
				    item = new FileEntryViewModel(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode2());
                else
				    item = new FileEntryViewModel(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileInfoItem());
				// Written to the new record, so these read false; an item created with empty true
				// reads both as true instead.
				item.IsExpanded = false;
				item.IsLoaded = false;
            }
            else
                 item = new FileEntryViewModel();

            FileEntryViewModel result = item;

            // Marked dirty after construction because attaching the record through the constructor
            // resets IsDirty; setting it also raises the static HasPendingChanges.
            if(result != null)

                result.IsDirty = true;
            return result;
        }

        public void Reset()
        {
        }
        public void Release()
        {
        }
        
		public event PropertyChangingEventHandler PropertyChanging;
		 

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event with one shared argument object instead of naming a property.
        /// </summary>
        protected void OnPropertyChanging()
        {
            if(PropertyChanging != null)
                PropertyChanging(this, emptyChangingArgs);
        }        

        protected void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The empty property name follows the usual convention that every property may be about to
        /// change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// When the record has IsDeferred set, the change came from this item's own dependency
        /// property callback. In that case the event is only forwarded, and the dependency property
        /// that started the write is not written again.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry changed = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry;

            if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)changed).IsDeferred) {
                if (PropertyChanged != null)
                    PropertyChanged(sender, e);
            }
            else
                DispatchPropertyChanged(changed, e);
        }

        /// <summary>
        /// Reads new values from the entity field rather than from source, and re-raises
        /// PropertyChanged with the record, not this item, as sender. Unknown property names update
        /// nothing but are still forwarded.
        /// </summary>
        protected void DispatchPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry source,  PropertyChangedEventArgs e)
		{
			SendOrPostCallback forward = (v) =>
			{
				switch (e.PropertyName)
				{
					case "LookupKey":					
						// Compares before SetValue so an unchanged value does not start another
						// round trip. For example, if the record's Title goes from "a" to "b", the
						// property holds "a", SetValue("b") runs the Title callback, and the
						// setter finds the record already at "b", so nothing is marked dirty.
						if((string)GetValue(LookupKeyProperty) != entity.LookupKey)
						{
							SetValue(LookupKeyProperty, entity.LookupKey);
							lookupKey = entity.LookupKey;
						}					
						
						break;		
					case "Path":					
						if((string)GetValue(PathProperty) != entity.Path)
						{
							SetValue(PathProperty, entity.Path);
						}					
						
						break;		
					case "Size":					
						if((long)GetValue(SizeProperty) != entity.Size)
						{
							SetValue(SizeProperty, entity.Size);
						}					
						
						break;		
					case "Title":					
						if((string)GetValue(TitleProperty) != entity.Title)
						{
							SetValue(TitleProperty, entity.Title);
						}					
						
						break;		
					case "Rank":					
						if((int)GetValue(RankProperty) != entity.Rank)
						{
							SetValue(RankProperty, entity.Rank);
						}					
						
						break;		
					case "Subtitle":					
						if((string)GetValue(SubtitleProperty) != entity.Subtitle)
						{
							SetValue(SubtitleProperty, entity.Subtitle);
						}					
						
						break;		
					default:					
						break;
				}
				// Raised on the Dispatcher thread after the dependency property has been updated.
				if(PropertyChanged != null)
					PropertyChanged(source, e);			
			};
			if (!Dispatcher.CheckAccess())
				Dispatcher.Invoke(forward, DispatcherPriority.Background, new object[1]);
			else
				forward(null);
		}
		#endregion		
		//properties	
		public string LookupKey
		{
			// Runs on the Dispatcher and returns the record's value while IsLoaded holds. If the
			// record is not loaded, or none can be found, it returns the cached dependency
			// property value.
			get
			{
			    DispatcherOperationCallback read = (v) =>
			    {					
					// IsLoaded goes through Entity and reads true when no record can be found, so
					// a further FindByKey is tried here before falling back.
					if (IsLoaded)
					{
						if (entity == null)
						{
							Data.FileSystemVShellDB.FileEntry found = Context?.FindByKey(lookupKey);
							if (found != null)
								Entity = found;
						}
						if (entity != null)
							return entity.LookupKey;						
					}		
					return (string)GetValue(LookupKeyProperty);			
			    };
			    if (!Dispatcher.CheckAccess())
			        return (string)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
			    return (string)read(null);
			}
			// Assignments are discarded; the key changes only through the record or the copies
			// into LookupKeyProperty.
			set
			{
				
			}
		}
		public static readonly DependencyProperty LookupKeyProperty = DependencyProperty.Register("LookupKey", typeof(string), typeof(FileEntryViewModel), new UIPropertyMetadata(null));


		/// <summary>
		/// Read the same way as LookupKey; the setter also discards its value.
		/// </summary>
		public string Path
		{
			get
			{
                DispatcherOperationCallback read = (v) =>
                {					
					if (IsLoaded)
					{
						if (entity == null)
						{
							Data.FileSystemVShellDB.FileEntry found = Context?.FindByKey(lookupKey);
							if (found != null)
								Entity = found;
						}
						if (entity != null)
							return entity.Path;						
					}		
					return (string)GetValue(PathProperty);			
				};
			    if (!Dispatcher.CheckAccess())
			        return (string)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
			    return (string)read(null);
			}
			set
			{
				
			}
		}
		public static readonly DependencyProperty PathProperty = DependencyProperty.Register("Path", typeof(string), typeof(FileEntryViewModel), new UIPropertyMetadata(null));


		/// <summary>
		/// Read the same way as LookupKey, falling back to the cached value when the record is not
		/// loaded.
		/// </summary>
		public long Size
		{
			get
			{
                DispatcherOperationCallback read = (v) =>
                {					
					if (IsLoaded)
					{
						if (entity == null)
						{
							Data.FileSystemVShellDB.FileEntry found = Context?.FindByKey(lookupKey);
							if (found != null)
								Entity = found;
						}
						if (entity != null)
							return entity.Size;						
					}		
					return (long)GetValue(SizeProperty);			
                };
			    if (!Dispatcher.CheckAccess())
			        return (long)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
			    return (long)read(null);
			}
			// Writes straight to the entity field on the Dispatcher, so a record must already be
			// attached. Equal values are skipped, which keeps the property callbacks from marking
			// the item dirty when they copy values back.
			set
			{
                SendOrPostCallback write = (v) =>
                {
				    if(((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry)entity).Size!=value)
				    {
				    	((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry)entity).Size = value;
					    // IsDirty already raises HasPendingChanges; setting it again here gives
					    // the same result.
					    IsDirty = true;

					    HasPendingChanges = true;
				    }
				};
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(write, DispatcherPriority.Background, new object[] { value });
                else
                    write(value);
			}
		}
		/// <summary>
		/// Changed callback. It sets IsDeferred on the record around the CLR setter, so any
		/// PropertyChanged the record raises during the write is only forwarded by
		/// OnEntityPropertyChanged and is not copied back into this property.
		/// </summary>
		public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(long), typeof(FileEntryViewModel), new UIPropertyMetadata(0L, (obj, e) => {
            var item = obj as FileEntryViewModel;
            // Without a record, the new value stays only in the dependency property.
            if(item.Entity == null)
                return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
			item.Size = (long) e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
		}));


		public string Title
		{
			get
			{
                DispatcherOperationCallback read = (v) =>
                {					
					if (IsLoaded)
					{
						if (entity == null)
						{
							Data.FileSystemVShellDB.FileEntry found = Context?.FindByKey(lookupKey);
							if (found != null)
								Entity = found;
						}
						if (entity != null)
							return entity.Title;						
					}		
					return (string)GetValue(TitleProperty);			
                };
			    if (!Dispatcher.CheckAccess())
			        return (string)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
			    return (string)read(null);
			}
			set
			{
                SendOrPostCallback write = (v) =>
                {
				    if(((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry)entity).Title!=value)
				    {
				    	((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry)entity).Title = value;
					    IsDirty = true;

					    HasPendingChanges = true;
				    }
				};
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(write, DispatcherPriority.Background, new object[] { value });
                else
                    write(value);
			}
		}
		/// <summary>
		/// Same deferred write-through as Size, for Title.
		/// </summary>
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(FileEntryViewModel), new UIPropertyMetadata(null, (obj, e) => {
            var item = obj as FileEntryViewModel;
            if(item.Entity == null)
                return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
			item.Title = (string) e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
		}));
		
		/// <summary>
		/// Returns a new array of nine names on each read, so a caller changing its copy does not
		/// affect other callers.
		/// </summary>
		public static string[] StreamNames
		{
			get { return new string[] { "Data", "ExternalData", "SecurityData", "AlternateData", "Link", "PropertyData", "ObjectID", "ReparseData", "SparseDock" }; }
		}

		/// <summary>
		/// Read the same way as LookupKey, falling back to the cached value when the record is not
		/// loaded.
		/// </summary>
		public int Rank
		{
			get
			{
                DispatcherOperationCallback read = (v) =>
                {					
					if (IsLoaded)
					{
						if (entity == null)
						{
							Data.FileSystemVShellDB.FileEntry found = Context?.FindByKey(lookupKey);
							if (found != null)
								Entity = found;
						}
						if (entity != null)
							return entity.Rank;						
					}		
					return (int)GetValue(RankProperty);			
                };
			    if (!Dispatcher.CheckAccess())
			        return (int)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
			    return (int)read(null);
			}
			set
			{
                SendOrPostCallback write = (v) =>
                {
				    if(((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry)entity).Rank!=value)
				    {
				    	((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry)entity).Rank = value;
					    IsDirty = true;

					    HasPendingChanges = true;
				    }
				};
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(write, DispatcherPriority.Background, new object[] { value });
                else
                    write(value);
			}
		}
		/// <summary>
		/// Same deferred write-through as Size, for Rank.
		/// </summary>
		public static readonly DependencyProperty RankProperty = DependencyProperty.Register("Rank", typeof(int), typeof(FileEntryViewModel), new UIPropertyMetadata(0, (obj, e) => {
            var item = obj as FileEntryViewModel;
            if(item.Entity == null)
                return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
			item.Rank = (int) e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
		}));


		/// <summary>
		/// Read and written the same way as Title.
		/// </summary>
		public string Subtitle
		{
			get
			{
                DispatcherOperationCallback read = (v) =>
                {					
					if (IsLoaded)
					{
						if (entity == null)
						{
							Data.FileSystemVShellDB.FileEntry found = Context?.FindByKey(lookupKey);
							if (found != null)
								Entity = found;
						}
						if (entity != null)
							return entity.Subtitle;						
					}		
					return (string)GetValue(SubtitleProperty);			
                };
			    if (!Dispatcher.CheckAccess())
			        return (string)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
			    return (string)read(null);
			}
			set
			{
                SendOrPostCallback write = (v) =>
                {
				    if(((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry)entity).Subtitle!=value)
				    {
				    	((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry)entity).Subtitle = value;
					    IsDirty = true;

					    HasPendingChanges = true;
				    }
				};
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(write, DispatcherPriority.Background, new object[] { value });
                else
                    write(value);
			}
		}
		/// <summary>
		/// Same deferred write-through as Size, for Subtitle.
		/// </summary>
		public static readonly DependencyProperty SubtitleProperty = DependencyProperty.Register("Subtitle", typeof(string), typeof(FileEntryViewModel), new UIPropertyMetadata(null, (obj, e) => {
            var item = obj as FileEntryViewModel;
            if(item.Entity == null)
                return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
			item.Subtitle = (string) e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
		}));



		/// <summary>
		/// Looked up by Path in FileSystemSyncView.Icons and cached; the cache is refreshed when it
		/// is empty or when the cached view's record reports IsStale.
		/// </summary>
		public FileItemView Icon
        {
            get
            {
				if(icon==null || ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)icon.DataContext).IsStale)
				{
					icon = FileSystemSyncView.Icons.FindItemByKey(Path);
				}
                return icon;
            }
			set
			{
				// The record field set depends on the mode: FileNode2 takes an AccessKeyEntry,
				// FileInfoItem takes a FileSystemItem. A DataContext of any other type is stored
				// as null.
				if(!FileSystemSyncView.IsInitialized)
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode2).Icon = value.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry;
				else
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileInfoItem).Icon = value.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem;
				icon = value;
			}
        }
        private FileItemView icon = null;
        
        
        
		
		/// <summary>
		/// The Icon getter may run a lookup. With AdditionalChildren returning null here, the
		/// result is a one-element array holding Icon, which may be null.
		/// </summary>
		public IDocumentEntity[] Children
		{
			get
			{				
				if(AdditionalChildren == null || AdditionalChildren.Length == 0)
                    return new IDocumentEntity[] {Icon};
				
				// Union drops duplicates, so an extra child equal to Icon would appear only once.
				return new IDocumentEntity[] { Icon }.Union(AdditionalChildren).ToArray();
			}
		}
		
		


		public void Save(RecordKind[] kinds = null)
		{
			
		}
		
		public void Discard()
		{
		}
		
        /// <summary>
        /// Returns null in this class, which sends Children down its Icon-only path.
        /// </summary>
        protected IDocumentEntity[] AdditionalChildren
		{
			get
			{
			    return null;
			}
			
        }
        
		
		

		

		public bool IsReadOnly2 
		{
			get{return false;}
		}

		public IDocumentEntity[] Siblings 
		{
			get{return new IDocumentEntity[0];}
		}
		
        private PageHost[] filters = null;
        /// <summary>
        /// Created lazily as an empty array and kept until a null is assigned.
        /// </summary>
        public PageHost[] Filters 
        {
             get
            {
                if(filters == null)
                {
                    filters = new PageHost[0];
                }
                return filters;
            }
            set
            {
                // Null drops the cached array so the next read creates a new
                // empty one.
                if (value == null)
                    filters = null;
                else
                    filters = value;
            }
        }
        
        
        
        
        
		/// <summary>
		/// Returns a new empty array on each call; the view and query are not read.
		/// </summary>
		public IDocumentEntity[] Select(PageHost view, string query, bool Refresh)
		{
            return new IDocumentEntity[0];
		}
		

		
		


		
		



		


		/// <summary>
		/// Returns null, and the callback is never invoked.
		/// </summary>
		public System.IAsyncResult BeginSelect(PageHost view, string query, bool Refresh, System.Windows.Threading.Dispatcher  dispatcher, AsyncCallback callback, object state)
		{
		    return null;
		}

		public IDocumentEntity[] Collect(PageHost view, string query, bool Refresh)
		{
            return new IDocumentEntity[0];
		}

		
		public IPageSource[] Search(PageHost view, string query, bool Refresh)
		{
            return new IPageSource[0];
		}

		
		


		
		



		public System.IAsyncResult BeginSearch(PageHost view, string query, bool Refresh, System.Windows.Threading.Dispatcher  dispatcher, AsyncCallback callback, object state)
		{
		    return null;
		}

		public IPageSource[] Lookup(PageHost view, string query, bool Refresh)
		{
            return new IPageSource[0];
		}

		public IPageSource[] Resolve(PageHost view, string query, bool Refresh)
		{
            return new IPageSource[0];
		}
		
		

		public System.IAsyncResult BeginResolve(PageHost view, string query, bool Refresh, System.Windows.Threading.Dispatcher  dispatcher, AsyncCallback callback, object state)
		{
            return null;
		}

		public IPageSource[] Find(PageHost view, string query, bool Refresh)
		{
            return new IPageSource[0];
		}
		
		public IPageSource[] FindByName(string query)
		{
            return new IPageSource[0];
		}
		
		public IPageSource[] FindByPath(string query)
		{
		    return new IPageSource[0];
		}

		
		
		
		
		/// <summary>
		/// Goes through Entity, so the record may be looked up by key first; the cast needs a
		/// record to be found.
		/// </summary>
		public void Commit()
		{
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsStale = true;
		}
		
				

    }
}
