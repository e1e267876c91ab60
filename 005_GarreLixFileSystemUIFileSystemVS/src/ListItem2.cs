/*
 * Wraps one file record as a WPF dependency object, so that list views can bind to its ids,
 * Weight, Note and Flag. Assigning Entity picks which record type is accepted from
 * FileSystemSyncView.IsInitialized, subscribes to the record's PropertyChanged, and has BindEntity
 * copy the record's values into dependency properties on the dispatcher thread. Changes travel
 * both ways. A record change comes back through OnEntityPropertyChanged and
 * DispatchPropertyChanged into the matching dependency property. A UI write to a Weight, Note or
 * Flag dependency property runs a change callback that marks the record deferred and writes
 * through the CLR setter. When the record reference is null, getters reload it from Repository by
 * the cached ids. The static AnyChanged flag is shared by every instance.
 */
#pragma warning disable 109

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Threading;
    using System.Xml.XPath;
    using FolderItem = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource;
    /// <summary>
	/// Wraps a data record so that it can be bound to and displayed by the UI layer.
    /// </summary>
	public partial class ListItem2: System.Windows.DependencyObject, GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        // Dependency Properties
		protected static readonly DependencyPropertyKey IdentifierProperty =  System.Windows.DependencyProperty.RegisterReadOnly(
                "Identifier", 
                typeof(string), 
                typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.ListItem2),
				new System.Windows.UIPropertyMetadata("FileCustomDataHandler" )
		);
		
		/// <summary>
		/// Reads through the public DependencyProperty of the protected key; unless a value is set
		/// through that key, it returns the registered default string.
		/// </summary>
		public string Identifier
		{
		    get
		    {
                return (string)GetValue(IdentifierProperty.DependencyProperty);
		    }
		}
		
        /// <summary>
        /// Read-write property with no change callback, so Mode is kept on the item only and is
        /// never copied to the record.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ModeProperty =  System.Windows.DependencyProperty.Register(
                "Mode", 
                typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode), 
                typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.ListItem2),
				new System.Windows.UIPropertyMetadata(GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode.Normal));

        public GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode Mode
        {
            get 
            { 
                return (GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode)GetValue(ModeProperty); 
            }
            set 
            { 
                SetValue(ModeProperty, value); 
			}
        }

		public bool IsTemporary
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Produces text such as "FileID = A1, ApplicationID = 7", and ToString returns the same
		/// text.
		/// </summary>
		public string DisplayName
		{
		    get
		    {
		        return FormatDisplayName(true);
		    }
		}
		
		private string FormatDisplayName(bool detailed)
		{
            // The ids are read through the FileId and ApplicationId getters, which may marshal to
            // the dispatcher and load the record; ?.Trim() keeps a null id from throwing, and
            // string.Format prints a null as empty text, giving "FileID = , ApplicationID = 7".
            return string.Format("FileID = {0}, ApplicationID = {1}", FileId?.Trim(), ApplicationId?.Trim());
		}

		public bool IsHidden
		{
			get
            {
                return false;
            }
		}

		/// <summary>
		/// Weak references do not keep their targets alive; the setter below ignores assignments,
		/// so every caller shares this one list.
		/// </summary>
		List<WeakReference> observers = new List<System.WeakReference>();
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
		#region Data
		/// <summary>
		/// Weak reference to the repository; once it has never been set or its target has been
		/// collected, Repository returns null and the lazy loads in Entity and the getters find
		/// nothing.
		/// </summary>
		WeakReference repositoryRef = null;
        public GarreLix.FileSystem.UI.FileSystemVShellDB.ReferenceChainHost.EntityRepository Repository
		{
			get
			{
				return repositoryRef == null ? null : repositoryRef.Target as GarreLix.FileSystem.UI.FileSystemVShellDB.ReferenceChainHost.EntityRepository;
			}
			set
			{
				// A null value is still wrapped; Target is then null and the getter returns null.
				repositoryRef = new WeakReference(value);
			}
		}
		
		public override string ToString()
		{
		    return this.DisplayName;
		}

		/// <summary>
        /// Gets the data object associated with this item.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record
		{
			get
			{
				return Entity;
			}
		}
        public GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument Document
		{
			get
			{
                // Null when the item has no page or the page's Document is not an IPagedDocument.
                return page == null ? null : page.Document as GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument;
			}
		}

		/// <summary>
		/// Gets or sets the page hosting this item.
		/// </summary>
        GarreLix.FileSystem.UI.FileSystemVShellDB.SortableItemsViewModel page = null;
        /// <summary>
        /// Plain field access with no change notification.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.SortableItemsViewModel Page
		{
			get				{ return page; }
			set				{ page= value; }
		}
		
		/// <summary>
		/// This is a reserved Tag property that is guaranteed not to be used.
		/// </summary>
		public object Tag = null;

		#region Property Update Change Tracking
		/// <summary>
        /// Whether this item has unsaved changes.
		/// </summary>
		bool isChanged = false;
		/// <summary>
		/// Setting true also raises the static AnyChanged, while setting false leaves it as it is,
		/// so one clean item never hides another's unsaved edits.
		/// </summary>
		public bool IsChanged
		{
			get
			{
				return isChanged;
			}
			set
            {
                isChanged = value;
                if (value) AnyChanged = true;
            }
		}
		/// <summary>
		/// Shared by every ListItem2. It is raised when any item's IsChanged is set true or any
		/// Weight, Note or Flag setter writes a new value to its record.
		/// </summary>
		static public bool AnyChanged = false;
		
		/// <summary>
		/// Copies the identifying values back to the data object.
		/// </summary>
        public void CopyIdsToEntity()
        {
            // self update
            entity.FileId = FileId;
            // Both ids are read through the item's getters. With AutoLoad false these return the
            // dependency-property values, so this is how those values reach the record; with
            // AutoLoad true they already come from the record.
            entity.ApplicationId = ApplicationId;
        }
		#endregion

		/// <summary>
		/// Reads and writes go through the Entity getter, which may load the record first; without
		/// a record the getter reports true and the setter drops the value.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return Entity != null ? Entity.IsActive : true;
			}
			set
			{
				if (Entity != null) Entity.IsActive = value;
			}
		}

		/// <summary>
		/// Gates the id and value getters below: when false, they return the dependency-property
		/// values instead of reading or loading the record.
		/// </summary>
		public bool AutoLoad
		{
			get
			{
				return Entity != null ? Entity.AutoLoad : true;
			}
			set
			{
				if (Entity != null) Entity.AutoLoad = value;
			}
		}

		/// <summary>
		/// UI selection state stored only on the item; it is not copied to the record.
		/// </summary>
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

		public static readonly System.Windows.DependencyProperty IsSelectedProperty = System.Windows.DependencyProperty.Register(
                "IsSelected", 
                typeof(bool), 
                typeof(ListItem2),
				new System.Windows.UIPropertyMetadata(false)
		);

		/// <summary>
		/// The getter reads the record field directly, without the lazy load that Entity does. The
		/// setter writes the record and mirrors the value into IsStaleProperty so that bindings see
		/// it.
		/// </summary>
		public bool IsStale
		{
			get
			{
				return entity.IsStale;
			}
			set
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entity).IsStale = value;
				SetValue(IsStaleProperty, value);
			}
		}

		public static readonly System.Windows.DependencyProperty IsStaleProperty = System.Windows.DependencyProperty.Register(
                "IsStale", 
                typeof(bool), 
                typeof(ListItem2),
				new System.Windows.UIPropertyMetadata(false)
		);
		#endregion
		
		#region Constructors
		/// <summary>
		/// Created once per item and used for every subscribe and unsubscribe on the record, so the
		/// Entity setter, Attach and Detach all work with one handler.
		/// </summary>
		System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
		
		public ListItem2()
		{
            _delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
		}
        /// <summary>
        /// Chains to the parameterless constructor so that _delChanged exists before the Entity
        /// setter subscribes it.
        /// </summary>
        public ListItem2(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource entity)
			: this()
		{
			// If the record's type does not match the current mode, the setter ignores it and the
			// entity field stays null.
			Entity = entity;
		}
		#endregion

		#region Data Bound Properties
		GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource entity = null;
		bool clearing = false; // set while the values are cleared so that the entity is not reloaded
		/// <summary>
		/// The last ids copied from a bound record, kept as the keys for Repository.LoadEntity
		/// after the record reference becomes null.
		/// </summary>
		string cachedFileId = null;
		string cachedApplicationId = null;
		public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource Entity 
		{
			get
			{
				// Lazy load: if the field is null, Repository is set and the cached ids are, say,
				// "A1" and "7", the repository is asked for that record and, if it returns one,
				// the record is bound through the setter.
				if (entity == null && !clearing)
				{
					// attempt to retrieve the object which this wraps
					GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource loaded = Repository?.LoadEntity(cachedFileId, cachedApplicationId);
					if (loaded != null)
					    Entity = loaded;
				}
				return entity;
			}
			set
			{
			    // Reassigning the same record returns at once, so it is not subscribed twice, not
			    // rebound, and its IsChanged is not reset.
			    if (value == entity) return;
			    // The old record is unsubscribed only when the new value is null or of the type
			    // that the current mode accepts. A value of the wrong type leaves the old record
			    // subscribed and bound, because the branches below ignore it.
			    if (entity != null && (value == null || (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized ? value is FolderItem : value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord24)))
			        entity.PropertyChanged -= _delChanged;
			    // For null, both type tests below are false, so BindEntity is not reached and the
			    // dependency-property values and cached ids keep their last contents.
			    if (value == null) entity = null;
                // FolderItem is an alias for FileRecordSource, so before FileSystemSyncView is
                // initialized any non-null record passes; afterwards only a FileRecord24 is
                // accepted.
                if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    if (value is FolderItem)
                    {
                        entity = value;
                        if (entity != null)
                            entity.PropertyChanged += _delChanged;
                        BindEntity(entity);
                    }
                }
                else
                {
                    // The as-cast cannot fail here because the type was just tested.
                    if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord24)
                    {
                        entity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord24;
                        if (entity != null)
	                        entity.PropertyChanged += _delChanged;
                        BindEntity(entity);
                    }
                }
			}
		}

		/// <summary>
		/// Works from the entity field and, on the dispatcher thread, either copies its five values
		/// into the dependency properties or clears them. It then resets IsChanged.
		/// </summary>
		protected void BindEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource value)
		{
		    System.Threading.SendOrPostCallback update;
		    if (entity != null)
		    {
		        // SetValue on Weight, Note and Flag fires their change callbacks, which write the
		        // value back through the CLR setters. For example, setting Weight to 2.5 reaches
		        // the Weight setter, which finds the record already holds 2.5, so nothing is
		        // written and IsChanged is not raised.
		        update = new System.Threading.SendOrPostCallback((object v) =>
		        {
		            SetValue(FileIdProperty, entity.FileId);cachedFileId = entity.FileId;
		            SetValue(ApplicationIdProperty, entity.ApplicationId);cachedApplicationId = entity.ApplicationId;
		            SetValue(WeightProperty, entity.Weight);
		            SetValue(NoteProperty, entity.Note);
		            SetValue(FlagProperty, entity.Flag);
		        });
		        // Dispatcher.Invoke is synchronous: a background thread blocks until the UI thread
		        // has run the copy at Background priority, so the values are in place once
		        // BindEntity returns.
		        if (!Dispatcher.CheckAccess())
		            Dispatcher.Invoke(update, DispatcherPriority.Background, new object[1]);
		        else
		            update(null);
		    }
		    else
		    {
		        update = new System.Threading.SendOrPostCallback((object v) =>
		        {
					// ClearValue fires the Weight, Note and Flag callbacks, which read
					// item.Entity. While clearing is set, that read cannot load a record by the
					// cached ids, so each callback returns early.
					clearing = true;
					ClearValue(FileIdProperty);
					ClearValue(ApplicationIdProperty);
					ClearValue(WeightProperty);
					ClearValue(NoteProperty);
					ClearValue(FlagProperty);
					clearing = false;
		        });
		        if (!Dispatcher.CheckAccess())
		            Dispatcher.Invoke(update, DispatcherPriority.Background, new object[1]);
		        else
		            update(null);
		    }
			// A freshly bound or cleared item starts clean. The static AnyChanged flag is shared by
			// every item, so it is left as is because other items may have raised it.
			IsChanged = false;
        }
		#endregion
		
		#region INotifyPropertyChanging
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		/// <summary>
		/// One shared instance is enough because it carries only an empty property name, which by
		/// the INotifyPropertyChanging convention means that any property may change.
		/// </summary>
		static System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		
		protected void OnPropertyChanging()
		{
		    if (PropertyChanging != null)
		        PropertyChanging(this, emptyChangingArgs);
		}
		#endregion
		
		#region INotifyPropertyChanged		
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raises the event with this item as the sender, unlike the relays below, which pass the
		/// record.
		/// </summary>
		protected void OnPropertyChanged(string propertyName)
		{
		    if (PropertyChanged != null)
		        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
        /// <summary>
        /// Handler subscribed to the bound record's PropertyChanged. Listeners of this item's
        /// PropertyChanged receive the record, not the item, as the sender.
        /// </summary>
        void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var sourceEntity = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource;
            // A deferred record is being written from one of the item's own dependency-property
            // callbacks, so the dependency property already holds the new value and the event is
            // only forwarded.
            if (sourceEntity.IsDeferred)
            {
                if (PropertyChanged != null)
                    PropertyChanged(sender, e);
            }
            else DispatchPropertyChanged(sourceEntity, e);
        }

		
		/// <summary>
		/// On the dispatcher thread, updates the dependency property named by the event from the
		/// entity field, then forwards the event. Property names other than the five listed here
		/// are only forwarded.
		/// </summary>
		protected void DispatchPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource sourceEntity, System.ComponentModel.PropertyChangedEventArgs e)
		{
		    System.Threading.SendOrPostCallback relay = new System.Threading.SendOrPostCallback((object v) =>
		    {
		        // Example: the record raises "Note" with "x" while NoteProperty holds "y", so
		        // NoteProperty becomes "x". Its callback reaches the Note setter, which sees the
		        // record already holds "x" and writes nothing.
		        switch (e.PropertyName)
		        {
		            case "FileId":
		                // Each case writes only when the values differ, so an unchanged value
		                // fires no dependency-property callback.
		                if (
		                    (string) GetValue(ListItem2.FileIdProperty) != entity.FileId)
		                {
		                    SetValue(ListItem2.FileIdProperty, entity.FileId);
		                    cachedFileId = entity.FileId;
		                }
		               break;
		            case "ApplicationId":
		                if (
		                    (string) GetValue(ListItem2.ApplicationIdProperty) != entity.ApplicationId)
		                {
		                    SetValue(ListItem2.ApplicationIdProperty, entity.ApplicationId);
		                    cachedApplicationId = entity.ApplicationId;
		                }
		                break;
		            case "Weight":
		                // Comparing lifted nullables treats two nulls as equal and a null against
		                // any value as different.
		                if (
		                    (System.Nullable<double>) GetValue(ListItem2.WeightProperty) !=
		                    entity.Weight)
		                {
		                    SetValue(ListItem2.WeightProperty, entity.Weight);
		                }
		                break;
		            case "Note":
		                if (
		                    (string) GetValue(ListItem2.NoteProperty) != entity.Note)
		                {
		                    SetValue(ListItem2.NoteProperty, entity.Note);
		                }
		                break;
		            case "Flag":
		                if (
		                    (System.Nullable<bool>) GetValue(ListItem2.FlagProperty) !=
		                    entity.Flag)
		                {
		                    SetValue(ListItem2.FlagProperty, entity.Flag);
		                }
		                break;
		        }
		        // Raised after the dependency property is updated, so a listener that reads the
		        // item sees the new value.
		        if (PropertyChanged != null)
		            PropertyChanged(sourceEntity, e);
		    });
		    // As in BindEntity, a caller off the UI thread waits until the relay has run.
		    if (!Dispatcher.CheckAccess())
		        Dispatcher.Invoke(relay, DispatcherPriority.Background, new object[1]);
		    else
		        relay(null);
		}
		#endregion

		/// <summary>
		/// Same as Create(false): returns an item with a new record.
		/// </summary>
		public static GarreLix.FileSystem.UI.FileSystemVShellDB.ListItem2 Create()
        {
			return Create(false);
		}

		/// <summary>
		/// With empty, the item has no record. Otherwise it gets a new record of the type the
		/// current mode accepts. Either way it is marked changed, which also raises AnyChanged.
		/// </summary>
		public static GarreLix.FileSystem.UI.FileSystemVShellDB.ListItem2 Create(bool empty)
		{
			GarreLix.FileSystem.UI.FileSystemVShellDB.ListItem2 item = null;
			if (!empty)
			{
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				    item = new GarreLix.FileSystem.UI.FileSystemVShellDB.ListItem2(new FolderItem());
				else
					item = new GarreLix.FileSystem.UI.FileSystemVShellDB.ListItem2(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord24());
				// With AutoLoad false, the value getters return the dependency-property values
				// that BindEntity copied from the new record, rather than reading the record.
				item.IsActive = false;
			    item.AutoLoad = false;
			}
			else
			{
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.ListItem2();
			}
            if (item != null)
            {
                item.IsChanged = true;
            }
            return item;
		}

		public void ResetState()
		{
		}
		public void ReleaseState()
		{
		}



        #region CHash data binding supporting properties
        /// <summary>
        /// The getter runs on the dispatcher thread. With AutoLoad it loads the record by the
        /// cached ids if needed and returns the record's id; otherwise, or with no record, it
        /// returns FileIdProperty. The setter does nothing, so the id changes only through the
        /// record.
        /// </summary>
        public string FileId
        {
            get
            {
                var read = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                {
                    // The load is repeated inside the callback so that it runs on the dispatcher
                    // thread, like the dependency-property reads.
                    if (AutoLoad)
                    {
                    if (entity == null)
                    {
                        // attempt to retrieve the object which this wraps
                        GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource loaded = Repository?.LoadEntity(cachedFileId, cachedApplicationId);
                        if (loaded != null)
                            Entity = loaded;
                    }
                    if (entity != null)
   						return entity.FileId;
                    }
					return (string)GetValue(FileIdProperty);
                });
                // Dispatcher.Invoke returns the callback's result as an object, which is cast back
                // to the property type.
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                return (string)read(null);
            }
            set
            {
            }
        }
		
		public static readonly System.Windows.DependencyProperty FileIdProperty = System.Windows.DependencyProperty.Register(
                "FileId", 
                typeof(string), 
                typeof(ListItem2),
				new System.Windows.UIPropertyMetadata(null)
		);

		
        /// <summary>
        /// Same read pattern as FileId, for the application id; assignments are ignored here as
        /// well.
        /// </summary>
        public string ApplicationId
        {
            get
            {
                var read = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                {
                    if (AutoLoad)
                    {
                    if (entity == null)
                    {
                        // attempt to retrieve the object which this wraps
                        GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource loaded = Repository?.LoadEntity(cachedFileId, cachedApplicationId);
                        if (loaded != null)
                            Entity = loaded;
                    }
                    if (entity != null)
   						return entity.ApplicationId;
                    }
					return (string)GetValue(ApplicationIdProperty);
                });
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                return (string)read(null);
            }
            set
            {
            }
        }
		
		public static readonly System.Windows.DependencyProperty ApplicationIdProperty = System.Windows.DependencyProperty.Register(
                "ApplicationId", 
                typeof(string), 
                typeof(ListItem2),
				new System.Windows.UIPropertyMetadata(null)
		);

		
        /// <summary>
        /// The getter follows the FileId pattern. The setter writes the record only when the value
        /// differs, and does not touch WeightProperty itself.
        /// </summary>
        public System.Nullable<double> Weight
        {
            get
            {
                var read = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                {
                    if (AutoLoad)
                    {
                    if (entity == null)
                    {
                        // attempt to retrieve the object which this wraps
                        GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource loaded = Repository?.LoadEntity(cachedFileId, cachedApplicationId);
                        if (loaded != null)
                            Entity = loaded;
                    }
                    if (entity != null)
   						return entity.Weight;
                    }
					return (System.Nullable<double>)GetValue(WeightProperty);
                });
                if (!Dispatcher.CheckAccess())
                    return (System.Nullable<double>)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                return (System.Nullable<double>)read(null);
            }
            set
            {
                var write = new System.Threading.SendOrPostCallback((object v) =>
                {
	                // Example: the record holds null and the value is 3, so HasValue differs and 3
	                // is written; the record holds 3 and the value is 3, so nothing is written and
	                // IsChanged stays as it was.
	                if (entity.Weight.HasValue != value.HasValue || (value.HasValue && entity.Weight.Value != value.Value))
	                {
				       entity.Weight = value;
                            IsChanged = true;AnyChanged = true;
                    }
                });
                // The new value is captured by the closure, so the argument passed to Invoke is
                // not what the write uses.
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(write, System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
                else
                    write(value);
            }
        }
		
		/// <summary>
		/// The change callback carries UI edits of WeightProperty to the record. Setting IsDeferred
		/// around the write makes OnEntityPropertyChanged only forward the resulting event instead
		/// of relaying it back into this property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty WeightProperty = System.Windows.DependencyProperty.Register(
                "Weight", 
                typeof(System.Nullable<double>), 
                typeof(ListItem2),
				new System.Windows.UIPropertyMetadata(null, (obj, e) =>
				{
				    var item = obj as ListItem2;
				    // Reading item.Entity may load the record first; with no record, the edit
				    // stays on the item only.
				    if (item.Entity == null) return;
				    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
				    item.Weight = (System.Nullable<double>) e.NewValue;
				    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
				})
		);

		
        /// <summary>
        /// Same pattern as Weight. Strings are compared by value, so null and "" count as different
        /// and writing one over the other marks the item changed.
        /// </summary>
        public string Note
        {
            get
            {
                var read = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                {
                    if (AutoLoad)
                    {
                    if (entity == null)
                    {
                        // attempt to retrieve the object which this wraps
                        GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource loaded = Repository?.LoadEntity(cachedFileId, cachedApplicationId);
                        if (loaded != null)
                            Entity = loaded;
                    }
                    if (entity != null)
   						return entity.Note;
                    }
					return (string)GetValue(NoteProperty);
                });
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                return (string)read(null);
            }
            set
            {
                var write = new System.Threading.SendOrPostCallback((object v) =>
                {
	                if (entity.Note != value)
	                {
				       entity.Note = value;
                            IsChanged = true;AnyChanged = true;
                    }
                });
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(write, System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
                else
                    write(value);
            }
        }
		
		/// <summary>
		/// Carries UI edits of NoteProperty to the record with the same IsDeferred bracket as
		/// Weight.
		/// </summary>
		public static readonly System.Windows.DependencyProperty NoteProperty = System.Windows.DependencyProperty.Register(
                "Note", 
                typeof(string), 
                typeof(ListItem2),
				new System.Windows.UIPropertyMetadata(null, (obj, e) =>
				{
				    var item = obj as ListItem2;
				    if (item.Entity == null) return;
				    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
				    item.Note = (string) e.NewValue;
				    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
				})
		);

		
        /// <summary>
        /// Same pattern as Weight, for a nullable bool; null, true and false are three distinct
        /// values.
        /// </summary>
        public System.Nullable<bool> Flag
        {
            get
            {
                var read = new System.Windows.Threading.DispatcherOperationCallback((object v) =>
                {
                    if (AutoLoad)
                    {
                    if (entity == null)
                    {
                        // attempt to retrieve the object which this wraps
                        GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource loaded = Repository?.LoadEntity(cachedFileId, cachedApplicationId);
                        if (loaded != null)
                            Entity = loaded;
                    }
                    if (entity != null)
   						return entity.Flag;
                    }
					return (System.Nullable<bool>)GetValue(FlagProperty);
                });
                if (!Dispatcher.CheckAccess())
                    return (System.Nullable<bool>)Dispatcher.Invoke(read, DispatcherPriority.Background, new object[1]);
                return (System.Nullable<bool>)read(null);
            }
            set
            {
                var write = new System.Threading.SendOrPostCallback((object v) =>
                {
	                if (entity.Flag.HasValue != value.HasValue || (value.HasValue && entity.Flag.Value != value.Value))
	                {
				       entity.Flag = value;
                            IsChanged = true;AnyChanged = true;
                    }
                });
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(write, System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
                else
                    write(value);
            }
        }
		
		/// <summary>
		/// Carries UI edits of FlagProperty to the record with the same IsDeferred bracket as
		/// Weight.
		/// </summary>
		public static readonly System.Windows.DependencyProperty FlagProperty = System.Windows.DependencyProperty.Register(
                "Flag", 
                typeof(System.Nullable<bool>), 
                typeof(ListItem2),
				new System.Windows.UIPropertyMetadata(null, (obj, e) =>
				{
				    var item = obj as ListItem2;
				    if (item.Entity == null) return;
				    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
				    item.Flag = (System.Nullable<bool>) e.NewValue;
				    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
				})
		);

        #endregion

		#region Related entities
		GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeWrapper file = null;
		/// <summary>
		/// Returns the cached wrapper until its record is marked stale, then fetches it again from
		/// TaskTree by the current FileId.
		/// </summary>
		public GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeWrapper File
		{
			get
			{
				if (file != null && !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)file.Entity).IsStale)
					return file;
				file = GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.TaskTree.Get(FileId);
				return file;
			}
			// Before initialization, the wrapper's record is stored on Entity.File as a
			// FileRecord8. Afterwards, Entity is cast to FileRecord24 and given an
			// ApplicationRecord. An as-cast of the wrong type stores null, and the wrapper is
			// cached either way.
			set
			{
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					Entity.File = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8;
				else
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord24).File = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord;
				file = value;
			}
		}

		GarreLix.FileSystem.UI.FileSystemVShellDB.ItemRecord application = null;
		/// <summary>
		/// Cached like File, and fetched again from FolderEntryChanges by ApplicationId once its
		/// record is stale.
		/// </summary>
		public GarreLix.FileSystem.UI.FileSystemVShellDB.ItemRecord Application
		{
			get
			{
				if (application != null && !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)application.Entity).IsStale)
					return application;
				application = GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.FolderEntryChanges.Get(ApplicationId);
				return application;
			}
			set
			{
				// Before initialization, only the cached wrapper is replaced and the record is
				// left untouched.
				if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord24).ApplicationItem = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5;
				application = value;
			}
		}

		/// <summary>
		/// File and Application come first. Union keeps the first occurrence of each element under
		/// default equality, so duplicates from ExtraChildren are dropped.
		/// </summary>
		public GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Children
		{
			get
			{
				var items = new GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] { File, Application };
				if (ExtraChildren == null || ExtraChildren.Length == 0)
					return items;
				return items.Union(ExtraChildren).ToArray();
			}
		}
		#endregion

		#region Document entity members
		public void Save(RecordKind[] kinds = null)
		{
		}

		public void Discard()
		{
		}

		protected GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] ExtraChildren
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

		public GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Siblings
		{
			get
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[0];
			}
		}

		GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost[] filters = null;
		/// <summary>
		/// The getter creates an empty array on first read. The setter only acts on null, which
		/// resets the field so that the next read creates a new empty array; any other assignment
		/// is ignored.
		/// </summary>
		public GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost[] Filters
		{
			get
			{
				if (filters == null)
				{
					filters = new GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost[0];
				}
				return filters;
			}
			set
			{
				if (value == null)
					filters = null;
			}
		}

		/// <summary>
		/// This and the lookup members below return empty arrays, and the Begin members return
		/// null.
		/// </summary>
		public GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Select(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filter, bool Refresh)
		{
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[0];
		}

		public System.IAsyncResult BeginSelect(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
		{
			return null;
		}

		public GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Collect(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filter, bool Refresh)
		{
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[0];
		}

		public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Search(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filter, bool Refresh)
		{
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
		}

		public System.IAsyncResult BeginSearch(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
		{
			return null;
		}

		public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Lookup(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filter, bool Refresh)
		{
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
		}

		public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Resolve(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filter, bool Refresh)
		{
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
		}

		public System.IAsyncResult BeginResolve(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
		{
			return null;
		}

		public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Find(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string filter, bool Refresh)
		{
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
		}

		public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] FindByName(string filter)
		{
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
		}

		public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] FindByPath(string filter)
		{
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
		}

		/// <summary>
		/// Hooks the item to its record again, so the record's changes reach it (a page calls this when
		/// the item enters its list).
		/// </summary>
		public void Attach()
		{
			// Removing before adding leaves exactly one subscription, even when Attach is called
			// twice in a row. Attach uses the field, so it does not load a record.
			if (entity == null) return;
			entity.PropertyChanged -= _delChanged;
			entity.PropertyChanged += _delChanged;
		}

		/// <summary>
		/// Unhooks the item from its record (a page calls this when the item leaves its list).
		/// </summary>
		public void Detach()
		{
			// Like Attach, it uses the field and does nothing when no record is bound.
			if (entity != null) entity.PropertyChanged -= _delChanged;
		}

		/// <summary>
		/// Copies the record's values into the item again.
		/// </summary>
		public void Refresh()
		{
			// Reading Entity may first load the record by the cached ids. Binding also resets
			// IsChanged, so a refresh drops the item's changed mark.
			BindEntity(Entity);
		}

		/// <summary>
		/// Marks the record stale by writing it directly, so IsStale reads true afterwards, but
		/// IsStaleProperty is not updated the way the IsStale setter would update it.
		/// </summary>
		public void Commit()
		{
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsStale = true;
		}
		#endregion
	}
}
#pragma warning restore 109
