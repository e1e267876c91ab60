/*
 * Wraps a mail record as a WPF dependency object, mirroring the record's Name, Path, Title and
 * Subtitle as dependency properties that bindings can use. Assigning Entity accepts one record
 * type before FileSystemSyncView is initialized and another after, subscribes to the record's
 * PropertyChanged, and has AttachEntity copy its values on the dispatcher thread. Record changes
 * flow through OnEntityPropertyChanged and DispatchPropertyChanged, which update the matching
 * dependency property and re-raise the event. UI changes to Title and Subtitle flow the other way
 * through their change callbacks, with IsDeferred set on the record meanwhile. When no record is
 * held, reads look it up again in CacheHost using entityKey; ShellItemCommands declares five
 * routed commands for these nodes.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.ComponentModel;
	using W = System.Windows;
	using System.Windows.Input;
	using System.Threading;
	using System.Windows.Threading;

	
	public partial class MailNode : DependencyObject, 
			IDocumentEntity, 
			
			INotifyPropertyChanging, 
			INotifyPropertyChanged {

		/// <summary>
		/// Reads the read-only property registered through IdentifierProperty, so it yields the
		/// registered default unless a holder of the key sets it.
		/// </summary>
		public String Identifier {
            get {return (String)GetValue(IdentifierProperty.DependencyProperty); } 
        }
		
		/// <summary>
		/// The result is the trimmed Title; a null Title formats as an empty string, and the full
		/// argument does not change the result.
		/// </summary>
		public string DisplayName { get { return FormatDisplayName(true); } }
		private string FormatDisplayName(bool full) {
		return string.Format("{0}", this.Title?.Trim()); }

		public bool IsHidden { get { return this.isHidden; } set { this.isHidden = value; } }


		/// <summary>
		/// The getter returns the list created with the node, and assigning to this property leaves
		/// that list in place.
		/// </summary>
		public List<WeakReference> Observers {
			get { return this.observers; }
			set { }
		}

		/// <summary>
		/// Assigning a RecordBase that is not a MailRecord passes null to Entity, which drops the
		/// current record and its subscription.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record { get { return this.
				Entity;} set { this.Entity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.MailRecord; } }
	private List<WeakReference> observers = new List<WeakReference>();

        private 
		WeakReference cacheHostRef = null;

		/// <summary>
		/// The source is held through a WeakReference so the node does not keep it alive; the
		/// getter returns null once it is collected or if the target is not an EntrySourceBase.
		/// </summary>
		public PagedFileView4.EntrySourceBase CacheHost {
		get { return this.cacheHostRef == null ? null : this.cacheHostRef.Target as 
				PagedFileView4.EntrySourceBase; 
		} 
		set { this.
			cacheHostRef = new WeakReference(value); }
		}
    public override string ToString() { return this.DisplayName; }
    /// <summary>
    /// Null when no Page is set; otherwise the page's Context.
    /// </summary>
    public IPagedDocument Document {
            get {
				return this.Page != null ? this.Page.Context : null; }
        }
        private FileListViewModel page = null; public FileListViewModel Page { get { return page; } set { page = value; } }
        /// <summary>
        /// Backed by ModeProperty, whose default is ContentMode.Normal.
        /// </summary>
        public ContentMode Mode { get { return (ContentMode)
				GetValue(ModeProperty);  
		} set { SetValue (ModeProperty, value); } }
		public static readonly DependencyProperty ModeProperty = 
				DependencyProperty.Register("Mode", typeof(ContentMode), typeof(MailNode), new UIPropertyMetadata(ContentMode.Normal )); 
		    public bool IsHidden18 { get { return false; }  } 
    /// <summary>
    /// Reads go through the Name and Path getters, so they may marshal to the dispatcher thread and
    /// may reload the record from CacheHost first.
    /// </summary>
    public void CopyValuesToEntity() {
           this.entity.Name = this.Name;this.entity.Path = this.Path;
    	}
		/// <summary>
		/// Shared by every MailNode; AttachEntity leaves it as it was.
		/// </summary>
		public static bool AnyDirty = false;

  		/// <summary>
  		/// Setting true also raises the shared AnyDirty flag; setting false lowers only this node's
  		/// flag.
  		/// </summary>
  		public bool IsDirty {
            get { return this.isDirty; } 
            set { 
				this.isDirty = value;
				if (value) AnyDirty = value; 
			}
        }

	
    /// <summary>
    /// Forwards to the record; with no record the value reads as true and writes are dropped.
    /// Reading Entity here may reload the record from CacheHost.
    /// </summary>
    public bool IsEnabled {
		get { return this.Entity != null ? this.Entity.IsEnabled : true; } set { if (this.Entity != null) this.Entity.IsEnabled = value; }
	}
	/// <summary>
	/// Same forwarding as IsEnabled; false makes the Name, Path, Title and Subtitle getters read
	/// the dependency properties instead of the record.
	/// </summary>
	public bool IsEntityBacked {
		get { return this.Entity != null ? this.Entity.IsEntityBacked : true; } set { if (this.Entity != null) this.Entity.IsEntityBacked = value; }
	}

		public bool IsSelected { get { return (bool)
				GetValue (IsSelectedProperty); } set { SetValue (IsSelectedProperty, value); } } 
		public static readonly DependencyProperty IsSelectedProperty = 
				DependencyProperty.Register("IsSelected", typeof(bool), typeof(MailNode), new UIPropertyMetadata(false)); 
		
		private bool isDirty = false;
		public object 
					Tag = null;
        /// <summary>
        /// Built once in the constructor so the same handler instance is subscribed to each new
        /// record and unsubscribed from the old one.
        /// </summary>
        private PropertyChangedEventHandler _delChanged = null;
		private GarreLix.FileSystem.Data.FileSystemVShellDB.MailRecord entity = null; 

		/// <summary>
		/// Every constructor passes through here, so _delChanged exists before the Entity setter
		/// tries to subscribe it.
		/// </summary>
		public MailNode() {
			this._delChanged = new PropertyChangedEventHandler(this.OnEntityPropertyChanged);
		}

		public MailNode(GarreLix.FileSystem.Data.FileSystemVShellDB.MailRecord entity) : this() {
			this.Entity = entity;
		}

		/// <summary>
		/// When no record is held and no clear is running, the getter looks the record up in
		/// CacheHost by entityKey and assigns it through the setter, which subscribes and copies
		/// its values. entityKey stays null until a record has been attached.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.MailRecord Entity {  get {
            if (this.entity == null && !this.clearing) {
                GarreLix.FileSystem.Data.FileSystemVShellDB.MailRecord item = this.CacheHost?.FindById (this.entityKey);
                if (item != null) {
                    this.Entity = item;
                }
            }   
            return this.entity; 
            } 
            set {
            // Reassigning the held record is a no-op, so the handler is never subscribed twice.
            if (value == this.entity) return;
            
            // The old record is unsubscribed only when it is about to be replaced: by null, or by
            // a value of the type accepted in the current initialization state. A value of the
            // wrong type leaves the old record held and subscribed.
            if (this.entity != null && (value == null || (!FileSystemSyncView.IsInitialized ? value is GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord : value is GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryRecord))) this.entity.PropertyChanged -= _delChanged;
            if (value == null) this.entity = null;
            
            // Before FileSystemSyncView is initialized only AppEntryLegacyRecord is accepted, and
            // afterwards only AppEntryRecord. Null releases the record; a value of any other type
            // is not stored.
            if(!FileSystemSyncView.IsInitialized)
            {
             if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord) {
                    this.entity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord;
                    if (this.entity != null) this.entity.PropertyChanged += _delChanged;
                    
                    AttachEntity (this.entity);  
                }
            }
            else
            {
            if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryRecord) {
                    this.entity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryRecord;
                    if (this.entity != null) this.entity.PropertyChanged += _delChanged;
                    
                    AttachEntity (this.entity);  
                }
            }
            }
        }
		/// <summary>
		/// True only while the clearing operation in AttachEntity runs, so the Title and Subtitle
		/// change callbacks, which read Entity, do not reload the record in the middle of a clear.
		/// </summary>
		private bool clearing = false;
		/// <summary>
		/// The Name last copied from the record; the getters pass it to CacheHost.FindById to find
		/// the record again.
		/// </summary>
		private string entityKey = null;
	protected void 
		 AttachEntity (GarreLix.FileSystem.Data.FileSystemVShellDB.MailRecord value) {
             // Copying Title and Subtitle fires their change callbacks, which write the same value
             // back through the CLR setters; because the values are equal, no dirty flag is raised
             // there.
             SendOrPostCallback operation;
             if (this.entity != null) {
                operation = delegate (object v) {
				this.SetValue(MailNode.NameProperty, this.entity.Name); 
				this.entityKey = this.entity.Name;
				this.SetValue(MailNode.PathProperty, this.entity.Path);
				this.SetValue(MailNode.TitleProperty, this.entity.Title);
				this.SetValue(MailNode.SubtitleProperty, this.entity.Subtitle);
				};  
             } else {
                operation = delegate (object v) {
                this.clearing = true;
				this.ClearValue(MailNode.NameProperty);
				this.ClearValue(MailNode.PathProperty);
				this.ClearValue(MailNode.TitleProperty);
				this.ClearValue(MailNode.SubtitleProperty);
                this.clearing = false;
				};  
             }
             // Dependency properties can only be touched on the owning dispatcher thread. Invoke
             // is synchronous, so the values are in place before the flag below is reset.
             if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke (operation, DispatcherPriority.Background, new object[1]); else operation (null);
			// Copying values from a freshly attached or cleared record is not a user edit, so the
			// dirty flag is reset after the values are applied. AnyDirty is static and shared by every
			// node, so it is left as is because other nodes may have raised it.
			this.IsDirty = false;
         }        
      
		   /// <summary>
		   /// Backing delegate for PropertyChanging; the accessors below change it without a lock.
		   /// </summary>
		   private PropertyChangingEventHandler propertyChanging = null;
    public event PropertyChangingEventHandler PropertyChanging {
        // Reads the current delegate, combines in the new handler and swaps only if the field is
        // still unchanged; if another thread swapped first, the loop retries with the newer
        // delegate, so no subscription is lost.
        add {
            PropertyChangingEventHandler handler2;
            PropertyChangingEventHandler handler = this.propertyChanging;
            do {
                handler2 = handler;
                PropertyChangingEventHandler handler3 = (PropertyChangingEventHandler)Delegate.Combine(handler2, value);
                handler = Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.propertyChanging, handler3, handler2);
            } while (handler != handler2);
        }
        // Same compare-and-swap retry as add, using Delegate.Remove.
        remove {
            PropertyChangingEventHandler handler2;
            PropertyChangingEventHandler handler = this.propertyChanging;
            do {
                handler2 = handler;
                PropertyChangingEventHandler handler3 = (PropertyChangingEventHandler)Delegate.Remove(handler2, value);
                handler = Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.propertyChanging, handler3, handler2);
            } while (handler != handler2);
        }
    }

	
    /// <summary>
    /// Backing delegate for PropertyChanged, also raised directly by the forwarding paths with the
    /// record as sender.
    /// </summary>
    private PropertyChangedEventHandler propertyChanged = null;
    
	 /// <summary>
	 /// Both accessors use the same compare-and-swap retry as PropertyChanging.
	 /// </summary>
	 public event PropertyChangedEventHandler PropertyChanged {
        add {
            PropertyChangedEventHandler handler2;
            PropertyChangedEventHandler handler = this.propertyChanged;
            do {
                handler2 = handler;
                PropertyChangedEventHandler handler3 = (PropertyChangedEventHandler)Delegate.Combine(handler2, value);
                handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, handler3, handler2);
            } while (handler != handler2);
        }
        remove {
            PropertyChangedEventHandler handler2;
            PropertyChangedEventHandler handler = this.propertyChanged;
            do {
                handler2 = handler;
                PropertyChangedEventHandler handler3 = (PropertyChangedEventHandler)Delegate.Remove(handler2, value);
                handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, handler3, handler2);
            } while (handler != handler2);
        }
    }
    
	/// <summary>
	/// Raises PropertyChanging with one shared args object whose property name is empty, reused for
	/// every call.
	/// </summary>
	protected void OnPropertyChanging() {
        if (this.propertyChanging != null) {
            this.propertyChanging(this, emptyChangingArgs);
        }
    }

    /// <summary>
    /// Raises with the node as sender, whereas the forwarding paths below pass the record as
    /// sender.
    /// </summary>
    protected void OnPropertyChanged(string 
		
	   propertyName) {
        if (this.propertyChanged != null) {
            this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(
			string.Empty);

    
    /// <summary>
    /// Changes made while the record is deferred, as during the Title and Subtitle change
    /// callbacks, are forwarded at once on the current thread without touching the dependency
    /// properties, which already hold the new value.
    /// </summary>
    private void OnEntityPropertyChanged(Object sender, PropertyChangedEventArgs e) {
            GarreLix.FileSystem.Data.FileSystemVShellDB.MailRecord item = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.MailRecord;
                if (item.IsDeferred) {
                    if (this.propertyChanged != null) this.propertyChanged(sender, e);
                    return;
                        }
                
                    DispatchPropertyChanged (item, e);    
        } 
        
    /// <summary>
    /// On the dispatcher thread, copies the changed field into its dependency property only when
    /// the two differ, then re-raises the event with the record as sender. Invoke is synchronous,
    /// so handlers have run before this returns. Example: a worker sets the record's Title from "A"
    /// to "B"; the operation is marshalled, TitleProperty becomes "B", its callback calls the Title
    /// setter, which finds the record already at "B" and raises no dirty flag, and then
    /// PropertyChanged is raised.
    /// </summary>
    protected void DispatchPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.MailRecord 
			source, PropertyChangedEventArgs e) {
        SendOrPostCallback operation = delegate (object v) {
            switch (e.PropertyName) {
             case "Name": 
	            if ((string)this.GetValue(MailNode.NameProperty) !=
	                this.entity.Name) {
		            this.SetValue(MailNode.NameProperty, 
	                this.entity.Name);
		            // A rename also moves the lookup key, so a later reload through CacheHost uses
		            // the new Name.
		            this.entityKey = this.entity.Name;
	            }
	            break;
             case "Path": 
	            if ((string)this.GetValue(MailNode.PathProperty) !=
	                this.entity.Path) {
		            this.SetValue(MailNode.PathProperty, 
	                this.entity.Path);
	            }
	            break;
                case "Title":
	            if ((string)this.GetValue(MailNode.TitleProperty) !=
	                this.entity.Title) {
		            this.SetValue(MailNode.TitleProperty, 
	                this.entity.Title);
	            }
	            break;
                case "Subtitle":
	            if ((string)this.GetValue(MailNode.SubtitleProperty) !=
	                this.entity.Subtitle) {
		            this.SetValue(MailNode.SubtitleProperty, 
	                this.entity.Subtitle);
	            }
	            break;
             // Any other property name is only forwarded.
             default:
                break;
             }
        
             if (this.propertyChanged != null) this.propertyChanged(source, e);
            };
        if (!this.Dispatcher.CheckAccess())
            this.Dispatcher.Invoke (operation, DispatcherPriority.Background, new object[1]); else operation (null);
        }
        
		public static MailNode Create() {
			return Create (false);
        }
		/// <summary>
		/// With empty false, the node gets a new record of the type accepted in the current
		/// initialization state, marked disabled and not entity-backed; with true it gets no
		/// record. The dirty flag is set after construction because AttachEntity resets it, and
		/// setting it also raises AnyDirty.
		/// </summary>
		public static MailNode Create(bool empty) {
            MailNode d = null;
			if (!empty) {
			if(!FileSystemSyncView.IsInitialized) d = new MailNode(new 
				GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord()); else
                d = new MailNode(new 
				GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryRecord());
				d.IsEnabled = false; d.IsEntityBacked = false;
			} else d = new MailNode();

            if (d != null)
            {
            d.IsDirty = true;
            }
            
            return d;
            }
			public void Reset() {}
			public void Flush() { }

            /// <summary>
            /// On the dispatcher thread: an entity-backed node reloads a missing record from
            /// CacheHost and returns its Name; otherwise, or if no record is found, the dependency
            /// property value is returned.
            /// </summary>
            public string Name {
            get { 
		DispatcherOperationCallback operation = delegate (object v) { 
		if (this.IsEntityBacked) { 
		if (
                this.entity == null) {
                    GarreLix.FileSystem.Data.FileSystemVShellDB.MailRecord item = this.CacheHost?.FindById (this.entityKey);
                    if (item != null) {
                        this.Entity = item;
                    }
                }
                if (this.entity != null) 
				return this.entity.Name;
		} 
		return (string)this.GetValue (MailNode.NameProperty);
		}; 
			if (!this.Dispatcher.CheckAccess())
			return (string)this.Dispatcher.Invoke (operation, DispatcherPriority.Background, new object[1]); 
		return (string)operation(null);
		} set {
            }
            }
        /// <summary>
        /// Same lookup order as Name, for Path.
        /// </summary>
        public string Path {
            get { 
		DispatcherOperationCallback operation = delegate (object v) { 
		if (this.IsEntityBacked) { 
		if (
                this.entity == null) {
                    GarreLix.FileSystem.Data.FileSystemVShellDB.MailRecord item = this.CacheHost?.FindById (this.entityKey);
                    if (item != null) {
                        this.Entity = item;
                    }
                }
                if (this.entity != null) 
				return this.entity.Path;
		} 
		return (string)this.GetValue (MailNode.PathProperty);
		}; 
			if (!this.Dispatcher.CheckAccess())
			return (string)this.Dispatcher.Invoke (operation, DispatcherPriority.Background, new object[1]); 
		return (string)operation(null);
		} set {
            }
            }
         /// <summary>
         /// Same lookup order as Name, for Title.
         /// </summary>
         public string Title {
            get { 
		DispatcherOperationCallback operation = delegate (object v) { 
		if (this.IsEntityBacked) { 
		if (
                this.entity == null) {
                    GarreLix.FileSystem.Data.FileSystemVShellDB.MailRecord item = this.CacheHost?.FindById (this.entityKey);
                    if (item != null) {
                        this.Entity = item;
                    }
                }
                if (this.entity != null) 
				return this.entity.Title;
		} 
		return (string)this.GetValue (MailNode.TitleProperty);
		}; 
			if (!this.Dispatcher.CheckAccess())
			return (string)this.Dispatcher.Invoke (operation, DispatcherPriority.Background, new object[1]); 
		return (string)operation(null);
		} set {
		// Needs an attached record. Writes only a differing value to the record and marks the node
		// dirty; the dependency property follows when the record raises PropertyChanged.
		SendOrPostCallback operation = delegate (object v) {
	    if (this.entity.Title != value) {
	    this.entity.Title = value;
	     this.IsDirty = true; AnyDirty = true; }
	     }
	    ;
        if (!this.Dispatcher.CheckAccess())
	    this.Dispatcher.Invoke (operation, DispatcherPriority.Background, value); else	operation (value);}}

         /// <summary>
         /// Same lookup order as Name, for Subtitle; the setter follows the Title setter.
         /// </summary>
         public string Subtitle {
            get { 
		DispatcherOperationCallback operation = delegate (object v) { 
		if (this.IsEntityBacked) { 
		if (
                this.entity == null) {
                    GarreLix.FileSystem.Data.FileSystemVShellDB.MailRecord item = this.CacheHost?.FindById (this.entityKey);
                    if (item != null) {
                        this.Entity = item;
                    }
                }
                if (this.entity != null) 
				return this.entity.Subtitle;
		} 
		return (string)this.GetValue (MailNode.SubtitleProperty);
		}; 
			if (!this.Dispatcher.CheckAccess())
			return (string)this.Dispatcher.Invoke (operation, DispatcherPriority.Background, new object[1]); 
		return (string)operation(null);
		} set {
		SendOrPostCallback operation = delegate (object v) {
	    if (this.entity.Subtitle != value) {
	    this.entity.Subtitle = value;
	     this.IsDirty = true; AnyDirty = true; }
	     }
	    ;
        if (!this.Dispatcher.CheckAccess())
	    this.Dispatcher.Invoke (operation, DispatcherPriority.Background, value); else	operation (value);}}
      

		/// <summary>
		/// Registered read-only; only code holding this protected key can set the value.
		/// </summary>
		protected static readonly DependencyPropertyKey IdentifierProperty =
		DependencyProperty.RegisterReadOnly("Identifier", typeof(String), typeof(MailNode), new UIPropertyMetadata("ApplEntry"));
		/// <summary>
		/// A new array is built on every read, so changing it does not affect other callers.
		/// </summary>
		public static string[] RootFolderNames {
            get {
                return new string[] { "AppData", "LocalAppData" };
            }
        }
		private PrinterNode link = null;
		
		/// <summary>
		/// The cached PrinterNode is reused while its record is not stale; otherwise it is looked
		/// up by Path in FileSystemSyncView.PrinterTree and cached again.
		/// </summary>
		public PrinterNode Link  { 
            get { 
				if (this.link != null && 
				!this.link.Entity.IsStale)
						return this.link;

               this.link = FileSystemSyncView.PrinterTree.LookupEntry(this.Path);
                return this.link;  

            } set { 
				// The setter needs an attached record of the type matching the initialization
				// state and a non-null value; it stores the value's record on this node's record,
				// then caches the value.
				if (!FileSystemSyncView.IsInitialized)
				((this.Entity) as GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord).Link = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord; else
				((this.Entity) as GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryRecord).Link = value.Entity as 
				GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord19;
				this.link = value;
			}
		}

		/// <summary>
		/// Link comes first and Union drops duplicates; with ExtraNodes returning null the result
		/// is a one-element array holding Link, which may be null.
		/// </summary>
		public IDocumentEntity[] Children { get {
            if (this.ExtraNodes == null || this.ExtraNodes.Length == 0)
		   return new IDocumentEntity[] { this.Link};
           return new IDocumentEntity[] { this.Link}.Union(this.ExtraNodes).ToArray<IDocumentEntity>(); } }

        public void Save(RecordKind[] kinds = null) { }

        public void Discard() { }

        protected IDocumentEntity[] ExtraNodes { get { return null; } }

		/// <summary>
		/// When a record is attached, marks it deferred, pushes the new value through the Subtitle
		/// setter and clears the flag. Example: a binding sets Subtitle to "x"; the record's
		/// Subtitle becomes "x", the node is marked dirty, and a change the record raises meanwhile
		/// is forwarded without a second dispatch.
		/// </summary>
		public static readonly DependencyProperty SubtitleProperty =
		DependencyProperty.Register("Subtitle", typeof(string), typeof(MailNode), new UIPropertyMetadata(null, delegate (DependencyObject obj, W.DependencyPropertyChangedEventArgs e) {
			MailNode it = obj as MailNode;
					if (it.Entity == null) return;
					it.Entity.IsDeferred = true;
					it.Subtitle = (string)e.NewValue;
					it.Entity.IsDeferred = false;
		}));

		public bool IsReadOnly2 { get { return
            false;
            } }

            public IDocumentEntity[] Siblings { get { return 
		new IDocumentEntity[0]; } }  
       private PageHost[] filters = null;
        
		/// <summary>
		/// An empty array is created on first read. Setting null makes the
		/// next read create a fresh empty array.
		/// </summary>
		public PageHost[] Filters {
		get {
                if (filters == null) {
                   filters = 
					new PageHost[0];
				}
                    return filters;
            } set {
            filters = value;
            }
        }
		 
		/// <summary>
		/// Returns a new empty array on every call.
		/// </summary>
		public IDocumentEntity[] Select(PageHost host, 
			
		   string filter, 
    bool Refresh) {       
				return new IDocumentEntity[0];
        }

        /// <summary>
        /// Returns null, so callers receive no IAsyncResult to wait on.
        /// </summary>
        public IAsyncResult BeginSelect(PageHost host,
		string filter, 
			
		bool Refresh, Dispatcher dispatcher, AsyncCallback callback, 
					   object state) { 
				return null;
        }
        /// <inheritdoc />
       public IDocumentEntity[] Collect(PageHost host, string filter, 
                bool Refresh) { return new IDocumentEntity[0]; }
		
        /// <inheritdoc />
       public IPageSource[] Search(PageHost host, string filter, 
                bool Refresh) { return new IPageSource[0]; }
        
        /// <inheritdoc />
       public IAsyncResult BeginSearch(PageHost host, string filter, bool Refresh, 
                    Dispatcher
                        dispatcher, AsyncCallback callback, object state) { return null; }

        /// <inheritdoc />
        public IPageSource[] Lookup(PageHost host, string filter, bool Refresh) { return new IPageSource[0]; }
        

        /// <inheritdoc />
        public  IPageSource[] Resolve(PageHost host, string filter, 
                bool Refresh) { return new IPageSource[0]; }

        


        /// <inheritdoc />
        public IAsyncResult BeginResolve(PageHost host, string filter, bool Refresh, 
                    Dispatcher
                        dispatcher, AsyncCallback callback, object state) { return null; }

        /// <inheritdoc />
        public IPageSource[] Find(PageHost host, string filter, bool Refresh) { return new IPageSource[0]; }
        
        
		/// <inheritdoc />        
        public  IPageSource[] FindByName(string filter) { return new IPageSource[0]; }
        
        
        /// <inheritdoc />
        public  IPageSource[] FindByPath(string filter) { return new IPageSource[0]; }


		/// <summary>
		/// Reading Entity may first reload the record from CacheHost. Unlike the IsStale setter,
		/// this leaves IsStaleProperty unchanged, so bindings to it keep the old value.
		/// </summary>
		public void Commit() {
        this.Entity.IsStale = true;
        }

        /// <summary>
        /// The getter reads the record directly; the setter writes both the record and
        /// IsStaleProperty so bindings see the change. Both need an attached record.
        /// </summary>
        public static readonly DependencyProperty IsStaleProperty = 
				DependencyProperty.Register("IsStale", typeof(bool), typeof(MailNode), new UIPropertyMetadata(false)); public bool IsStale {
        get {
			return this.
			entity.IsStale;
            } set {
				this.
			entity.IsStale = value;
            this.SetValue(MailNode.IsStaleProperty, value);
			}
			}
		
        /// <summary>
        /// Name and Path have no change callback, so setting their dependency properties does not
        /// write back to the record, unlike Title and Subtitle.
        /// </summary>
        public static readonly DependencyProperty NameProperty = 
				DependencyProperty.Register("Name", typeof(string), typeof(MailNode), new UIPropertyMetadata(null)); 
		
        public static readonly DependencyProperty PathProperty = 
				DependencyProperty.Register("Path", typeof(string), typeof(MailNode), new UIPropertyMetadata(null));

		/// <summary>
		/// Same write-back callback as SubtitleProperty, for Title.
		/// </summary>
		public static readonly DependencyProperty TitleProperty = 
				DependencyProperty.Register("Title", typeof(String), typeof(MailNode), new UIPropertyMetadata(null, delegate (DependencyObject obj, W.DependencyPropertyChangedEventArgs e) {
					MailNode it = obj as MailNode;
					if (it.Entity == null) return;
					it.Entity.IsDeferred = true;
					it.Title = (string)e.NewValue;
					it.Entity.IsDeferred = false;
				}));
	
	}

    /// <summary>
    /// The constructors are private, so instances of this CommandBase&lt;MailNode&gt; can only be
    /// created inside the class.
    /// </summary>
    public   class ShellItemCommands : CommandBase<MailNode> {

        private ShellItemCommands(EntityHandler<MailNode> exe, EntityFilter<MailNode> prob) : base(exe, prob) { }
        private ShellItemCommands(EntityHandler<MailNode> exe, EntityFilter<MailNode> prob, EntityMatcher<MailNode>[] validators) : base(exe, prob, validators) { }
        


        /// <summary>
        /// The five commands are static and name ShellItemCommands as owner type, so every node
        /// shares the same command instances.
        /// </summary>
        public static readonly RoutedCommand PrimaryCommand = new RoutedCommand(
            "PrimaryCommand", typeof(ShellItemCommands));        
        
        public static readonly RoutedCommand SecondaryCommand = new RoutedCommand(
            "SecondaryCommand", typeof(ShellItemCommands));
        
        public static readonly RoutedCommand TertiaryCommand = new RoutedCommand(
            "TertiaryCommand", typeof(ShellItemCommands));
        
        public static readonly RoutedCommand QuaternaryCommand = new RoutedCommand(
            "QuaternaryCommand", typeof(ShellItemCommands));
        
        public static readonly RoutedCommand QuinaryCommand = new RoutedCommand(
            "QuinaryCommand", typeof(ShellItemCommands));

    }


}

#pragma warning restore 1591
