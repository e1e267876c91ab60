/*
 * Wraps a link record in a WPF dependency object with bindable properties, and serves four paged
 * related collections for the tabs listed in Filters. The Entity setter subscribes to the record
 * and copies its key and title into dependency properties. Record changes come back through
 * OnEntityPropertyChanged, and title edits go forward through the Title callback. When the record
 * field is empty, Entity, Key and Title reload it from the weakly held owner context by the cached
 * key. FileSystemSyncView.IsInitialized decides whether the record is treated as a ShareItem or a
 * LinkItem. Collections load lazily, either synchronously or by Begin/End pairs that finish on a
 * dispatcher.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	
	
	/// <summary>
	/// Key and Title are held twice: in the record and in dependency properties. Code that writes
	/// one side relies on the change paths below to update the other. For both properties, the
	/// getters prefer the record whenever IsLoaded is true.
	/// </summary>
	public class LinkNode : System.Windows.DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		
		/// <summary>
		/// Registered read-only, so outside code can only read it through Identifier. This class
		/// never writes it, so Identifier returns the metadata default unless a subclass sets it
		/// through this protected key.
		/// </summary>
		protected static readonly System.Windows.DependencyPropertyKey IdentifierPropertyKey =
			System.Windows.DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(LinkNode), new System.Windows.UIPropertyMetadata(("AccountSystem")));
		
		/// <summary>
		/// Plain dependency property with ContentMode.Normal as its default. The Mode wrapper below
		/// reads and writes it directly; no callback is attached.
		/// </summary>
		public static readonly System.Windows.DependencyProperty ModeProperty =
			System.Windows.DependencyProperty.Register("Mode", typeof(ContentMode), typeof(LinkNode), new System.Windows.UIPropertyMetadata((ContentMode.Normal)));
		
		/// <summary>
		/// Handed out by Observers. Its setter discards the value, so this same list instance is
		/// kept for the node's whole life.
		/// </summary>
		private System.Collections.Generic.List<System.WeakReference> observers = new System.Collections.Generic.List<System.WeakReference>();
		
		/// <summary>
		/// Held weakly so the node does not keep its owner context alive. Once the target is
		/// collected, OwnerContext returns null and the lazy record reload in Entity, Key and Title
		/// finds nothing.
		/// </summary>
		private System.WeakReference ownerContextRef = null;
		
		/// <summary>
		/// Its Document supplies the page window and page index for the parameterless Load and
		/// Begin overloads. The Select family also uses the Document to subscribe and unsubscribe
		/// events around each load.
		/// </summary>
		private ShareGroup page = null;
		
		/// <summary>
		/// Free slot for callers; nothing in this class reads it.
		/// </summary>
		public object Tag = null;
		
		/// <summary>
		/// Shared by every node. An edit on any node raises it, and BindEntity leaves it as it
		/// was.
		/// </summary>
		public static bool IsGlobalDirty = false;
		
		/// <summary>
		/// Per-node edit flag. The Title setter raises it and BindEntity lowers it.
		/// </summary>
		private bool isDirty = false;
		
		/// <summary>
		/// Created once in the constructor, so the Entity setter attaches and detaches one and the
		/// same delegate instance on each record.
		/// </summary>
		private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
		
		/// <summary>
		/// Stored only in the dependency property. The IsSelected wrapper reads and writes it with
		/// no link to the record.
		/// </summary>
		public static readonly System.Windows.DependencyProperty IsSelectedProperty =
			System.Windows.DependencyProperty.Register("IsSelected", typeof(bool), typeof(LinkNode), new System.Windows.UIPropertyMetadata((false)));
		
		/// <summary>
		/// Written by the IsLocked setter after it locks the record, so bindings see the change.
		/// The IsLocked getter reads the record, not this property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty IsLockedProperty =
			System.Windows.DependencyProperty.Register("IsLocked", typeof(bool), typeof(LinkNode), new System.Windows.UIPropertyMetadata((false)));
		
		/// <summary>
		/// Backing field for Entity. Many members read it directly instead of through Entity, which
		/// avoids triggering the lazy reload from the owner context.
		/// </summary>
		private GarreLix.FileSystem.Data.FileSystemVShellDB.LinkRecord entity = null;
		
		/// <summary>
		/// True only while BindEntity clears the Key and Title properties. It stops the Entity
		/// getter from reloading a record during that clear, which happens because clearing Title
		/// runs the Title callback, and the callback reads Entity.
		/// </summary>
		private bool isClearing = false;
		
		/// <summary>
		/// Last EntityKey copied from the record by BindEntity or by the "Key" branch of
		/// NotifyEntityPropertyChanged. Entity, Key and Title pass it to LoadEntity when they need
		/// to fetch the record again.
		/// </summary>
		private string keyCache = null;
		
		/// <summary>
		/// A single shared instance is reused for every PropertyChanging raise, so no allocation
		/// happens per call. Its empty name refers to no single property.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		
		public static readonly System.Windows.DependencyProperty KeyProperty =
			System.Windows.DependencyProperty.Register("Key", typeof(string), typeof(LinkNode), new System.Windows.UIPropertyMetadata(((object)(null))));
		
		/// <summary>
		/// Runs after every change of the Title dependency property. It writes the new value into
		/// the record with IsDeferred set, so OnEntityPropertyChanged forwards the record's event
		/// as it is instead of calling NotifyEntityPropertyChanged, which would set this property
		/// again.
		/// </summary>
		public static readonly System.Windows.DependencyProperty TitleProperty =
			System.Windows.DependencyProperty.Register("Title", typeof(string), typeof(LinkNode), new System.Windows.UIPropertyMetadata(((object)(null)), new System.Windows.PropertyChangedCallback((System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) => {
                    LinkNode @this = obj as LinkNode;
                    // Entity, not the field, is read here, so a dropped record can be reloaded
                    // first. During BindEntity's clear, isClearing blocks that reload, so this
                    // returns early.
                    if (@this.Entity == null) return;
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(@this.Entity)).IsDeferred = true;
                    // Goes through the Title setter, which writes only when the value differs.
                    // When BindEntity copies "Docs" from a record whose title is already "Docs",
                    // nothing is written and IsDirty stays false.
                    @this.Title = ((string)(e.NewValue));
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(@this.Entity)).IsDeferred = false;
                })));
		
		/// <summary>
		/// Backing delegate for the PropertyChanging event. The add and remove accessors change it
		/// atomically.
		/// </summary>
		private System.ComponentModel.PropertyChangingEventHandler propertyChanging = null;
		
		/// <summary>
		/// Backing delegate for PropertyChanged. It is invoked by RaisePropertyChanged,
		/// OnEntityPropertyChanged and NotifyEntityPropertyChanged.
		/// </summary>
		private System.ComponentModel.PropertyChangedEventHandler propertyChanged = null;
		
		/// <summary>
		/// Dispatcher passed to the most recent Begin load on this node, whichever collection it
		/// was for. Every End method marshals onto this one field, so a later Begin call redirects
		/// the completion of earlier ones.
		/// </summary>
		private System.Windows.Threading.Dispatcher loadDispatcher = null;
		
		/// <summary>
		/// Cached view for the access identities tab. It stays null until a Load or Begin call
		/// creates it, and Discard, Save or Select with Refresh sets it back to null.
		/// </summary>
		private ColumnFilterHost accessIdentities = null;
		
		/// <summary>
		/// Reset at the start of each BeginLoadAccessIdentities worker and set by
		/// EndLoadAccessIdentities. The worker checks it under the node's lock.
		/// </summary>
		private bool accessIdentitiesLoaded = false;
		
		/// <summary>
		/// Cached view for the access roles tab. Its paging properties are WindowSize and
		/// PrefetchCount, where the other three views use PageWindow and PrefetchPages.
		/// </summary>
		private PagedRecordView accessRoles = null;
		
		private bool accessRolesLoaded = false;
		
		/// <summary>
		/// Cached view for the global identities tab. It has the same lifecycle as
		/// accessIdentities.
		/// </summary>
		private PagedDataSource globalIdentities = null;
		
		private bool globalIdentitiesLoaded = false;
		
		/// <summary>
		/// Cached view for the security storages tab. It is filled by LoadStorages and
		/// BeginLoadStorages.
		/// </summary>
		private FileListControl4 securityStorages = null;
		
		private bool securityStoragesLoaded = false;
		
		/// <summary>
		/// Built once by the Filters getter and reused until the Filters setter receives null.
		/// </summary>
		private PageHost[] filters = null;
		
		/// <summary>
		/// Every constructor path runs this first, so _delChanged exists before the Entity setter
		/// can attach it.
		/// </summary>
		public LinkNode()
		{
			_delChanged = new System.ComponentModel.PropertyChangedEventHandler(this.OnEntityPropertyChanged);
		}
		
		/// <summary>
		/// Assigns through the Entity property, not the field, so the record is subscribed and
		/// bound right away.
		/// </summary>
		public LinkNode(GarreLix.FileSystem.Data.FileSystemVShellDB.LinkRecord entity) : 
				this()
		{
			this.Entity = entity;
		}
		
		/// <summary>
		/// Reading this property can reload a record, and writing it rebinds the dependency
		/// properties. Code that only needs the current field value reads the entity field instead.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.LinkRecord Entity
		{
			get
			{
				// Tries a reload only when no record is held and BindEntity is not clearing.
				if (((entity == null) 
							&& (isClearing == false)))
				{
					AccountSystemRefCollection.IOwnerContext context = this.OwnerContext;
					// A null context, or a key the context cannot resolve, leaves the field null,
					// and the getter returns null.
					GarreLix.FileSystem.Data.FileSystemVShellDB.LinkRecord tmp = ((context == null) ? null : context.LoadEntity(this.keyCache));
					if ((tmp != null))
					{
						// Goes through the setter so the reloaded record is subscribed and its key
						// and title are copied.
						this.Entity = tmp;
					}
				}
				return entity;
			}
			set
			{
				// Assigning the record already held returns at once. Without this check, the
				// record would be subscribed a second time.
				if ((value == this.entity))
				{
					return;
				}
				// The old record is detached only if the new value is null or is the subtype the
				// current mode accepts. A value of the other subtype passes no check below, so the
				// old record stays attached and in place.
				if ((entity != null) && (value == null || (!FileSystemSyncView.IsInitialized ? value is GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem : value is GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)))
				{
					entity.PropertyChanged -= this._delChanged;
				}
				// A null value empties the field. Neither type test below matches null, so nothing
				// else runs for it.
				if (value == null) entity = null;
				// With IsInitialized false, only ShareItem values are accepted. With IsInitialized
				// true, only LinkItem values are accepted.
				if ((FileSystemSyncView.IsInitialized == false))
				{
					if ((value is GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem))
					{
						entity = (value as GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem);
						if ((entity != null))
						{
							// Subscribes before BindEntity, so record events raised while binding
							// already reach OnEntityPropertyChanged.
							entity.PropertyChanged += this._delChanged;
						}
						this.BindEntity(entity);
					}
				}
				else
				{
					if ((value is GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem))
					{
						entity = (value as GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem);
						if ((entity != null))
						{
							entity.PropertyChanged += this._delChanged;
						}
						this.BindEntity(entity);
					}
				}
			}
		}
		
		/// <summary>
		/// Read-only view of the value stored under IdentifierPropertyKey.
		/// </summary>
		public string Identifier
		{
			get
			{
				return ((string)(this.GetValue(IdentifierPropertyKey.DependencyProperty)));
			}
		}
		
		/// <summary>
		/// On the UI thread the callback runs inline; elsewhere it runs synchronously through
		/// Dispatcher.Invoke at Background priority. Both branches run the same logic. If IsLoaded
		/// is true and a record is held, or can be reloaded, the record's EntityKey is returned;
		/// otherwise the dependency property value is returned.
		/// </summary>
		public string Key
		{
			get
			{
				// IsLoaded maps to the record's IsPinned flag. A node made by Create() has
				// IsPinned false, so Key returns the value BindEntity copied into KeyProperty, not
				// the live EntityKey.
				return ((string)(this.Dispatcher.CheckAccess() ? new System.Windows.Threading.DispatcherOperationCallback(((object v) => {
                                if ((this.IsLoaded == true))
                                {
                                    if ((entity == null))
                                    {
                                        AccountSystemRefCollection.IOwnerContext context = this.OwnerContext;
                                        GarreLix.FileSystem.Data.FileSystemVShellDB.LinkRecord tmp = ((context == null) ? null : context.LoadEntity(this.keyCache));
                                        if ((tmp != null))
                                        {
                                            this.Entity = tmp;
                                        }
                                    }
                                    if ((entity != null))
                                    {
                                        return entity.EntityKey;
                                    }
                                }
                                return this.GetValue(KeyProperty);
                            }))(null) : this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(((object v) => {
                                if ((this.IsLoaded == true))
                                {
                                    if ((entity == null))
                                    {
                                        AccountSystemRefCollection.IOwnerContext context = this.OwnerContext;
                                        GarreLix.FileSystem.Data.FileSystemVShellDB.LinkRecord tmp = ((context == null) ? null : context.LoadEntity(this.keyCache));
                                        if ((tmp != null))
                                        {
                                            this.Entity = tmp;
                                        }
                                    }
                                    if ((entity != null))
                                    {
                                        return entity.EntityKey;
                                    }
                                }
                                return this.GetValue(KeyProperty);
                            })), System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                null})));
			}
			// Assignments are ignored. The Key property follows the record through BindEntity and
			// the "Key" branch of NotifyEntityPropertyChanged.
			set
			{
			}
		}
		
		/// <summary>
		/// Uses the same thread and IsLoaded logic as Key, and returns the record's Title or the
		/// TitleProperty value.
		/// </summary>
		public string Title
		{
			get
			{
				return ((string)(this.Dispatcher.CheckAccess() ? new System.Windows.Threading.DispatcherOperationCallback(((object v) => {
                                if ((this.IsLoaded == true))
                                {
                                    if ((entity == null))
                                    {
                                        AccountSystemRefCollection.IOwnerContext context = this.OwnerContext;
                                        GarreLix.FileSystem.Data.FileSystemVShellDB.LinkRecord tmp = ((context == null) ? null : context.LoadEntity(this.keyCache));
                                        if ((tmp != null))
                                        {
                                            this.Entity = tmp;
                                        }
                                    }
                                    if ((entity != null))
                                    {
                                        return entity.Title;
                                    }
                                }
                                return this.GetValue(TitleProperty);
                            }))(null) : this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(((object v) => {
                                if ((this.IsLoaded == true))
                                {
                                    if ((entity == null))
                                    {
                                        AccountSystemRefCollection.IOwnerContext context = this.OwnerContext;
                                        GarreLix.FileSystem.Data.FileSystemVShellDB.LinkRecord tmp = ((context == null) ? null : context.LoadEntity(this.keyCache));
                                        if ((tmp != null))
                                        {
                                            this.Entity = tmp;
                                        }
                                    }
                                    if ((entity != null))
                                    {
                                        return entity.Title;
                                    }
                                }
                                return this.GetValue(TitleProperty);
                            })), System.Windows.Threading.DispatcherPriority.Background, new object[] {
                                null})));
			}
			// Writes the record through the field, so a record must already be held. The
			// dependency property is not set here; it follows later through
			// NotifyEntityPropertyChanged when the record raises its change event.
			set
			{
				if (this.Dispatcher.CheckAccess())
				{
					// The comparison makes equal writes no-ops. This is what keeps the round trip
					// from the TitleProperty callback from marking the node dirty.
					if ((entity.Title != value))
					{
						entity.Title = value;
						this.IsDirty = true;
						IsGlobalDirty = true;
					}
				}
				else
				{
					// Runs synchronously on the dispatcher at Background priority with the same
					// compare-and-mark logic. The value is captured by the lambda, and it is also
					// passed in the argument array.
					this.Dispatcher.Invoke(new System.Threading.SendOrPostCallback((object v) => {
                        if ((this.entity.Title != value))
                        {
                            this.entity.Title = value;
                            this.IsDirty = true;
                            LinkNode.IsGlobalDirty = true;
                        }
                    }), System.Windows.Threading.DispatcherPriority.Background, new object[] {
                            value});
				}
			}
		}
		
		/// <summary>
		/// Returns a new one-element array on every read, so callers may change it without
		/// affecting other callers.
		/// </summary>
		public static string[] DefaultNames
		{
			get
			{
				return new string[] {
					"Default"};
			}
		}
		
		/// <summary>
		/// BaseChildren returns null, so this returns an empty array. The Union step would remove
		/// duplicates if it were ever given entries.
		/// </summary>
		public IDocumentEntity[] Children
		{
			get
			{
				if (((BaseChildren == null) 
							|| (BaseChildren.Length == 0)))
				{
					return new IDocumentEntity[0];
				}
				return System.Linq.Enumerable.ToArray<IDocumentEntity>(System.Linq.Enumerable.Union<IDocumentEntity>(new IDocumentEntity[0], BaseChildren));
			}
		}
		
		/// <summary>
		/// First read creates and loads the view through LoadAccessIdentities, using the page's
		/// paging values or the defaults. The setter acts only on null, which drops the cache so
		/// the next read loads it again; non-null values are ignored.
		/// </summary>
		public ColumnFilterHost AccessIdentities
		{
			get
			{
				if ((accessIdentities == null))
				{
					this.LoadAccessIdentities();
				}
				return accessIdentities;
			}
			set
			{
				if ((value == null))
				{
					accessIdentities = null;
				}
			}
		}
		
		/// <summary>
		/// Lazy accessor over LoadAccessRoles. As with the other views, assigning null is the only
		/// way to drop the cache.
		/// </summary>
		public PagedRecordView AccessRoles
		{
			get
			{
				if ((accessRoles == null))
				{
					this.LoadAccessRoles();
				}
				return accessRoles;
			}
			set
			{
				if ((value == null))
				{
					accessRoles = null;
				}
			}
		}
		
		/// <summary>
		/// Lazy accessor over LoadGlobalIdentities. Non-null assignments are ignored.
		/// </summary>
		public PagedDataSource GlobalIdentities
		{
			get
			{
				if ((globalIdentities == null))
				{
					this.LoadGlobalIdentities();
				}
				return globalIdentities;
			}
			set
			{
				if ((value == null))
				{
					globalIdentities = null;
				}
			}
		}
		
		/// <summary>
		/// Exposes the weak-reference list itself, not a copy, so callers add and remove observers
		/// on it directly.
		/// </summary>
		public System.Collections.Generic.List<System.WeakReference> Observers
		{
			get
			{
				return observers;
			}
			set
			{
			}
		}
		
		/// <summary>
		/// Lazy accessor over LoadStorages. Assigning null forces a fresh load on the next read.
		/// </summary>
		public FileListControl4 SecurityStorages
		{
			get
			{
				if ((securityStorages == null))
				{
					this.LoadStorages();
				}
				return securityStorages;
			}
			set
			{
				if ((value == null))
				{
					securityStorages = null;
				}
			}
		}
		
		/// <summary>
		/// Upcasts Entity, so reading it can trigger the same lazy reload from the owner context.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record
		{
			get
			{
				return Entity;
			}
		}
		
		/// <summary>
		/// Builds one PageHost per related collection. Each Identifier must match, letter for
		/// letter, the case labels in Select, Search, Resolve and the other dispatch methods, or
		/// those methods return empty results for that tab.
		/// </summary>
		public PageHost[] Filters
		{
			get
			{
				if ((filters == null))
				{
					System.Collections.Generic.List<PageHost> themeList = new System.Collections.Generic.List<PageHost>();
					// Uses ViewFactory when one is registered, so hosts can be supplied from
					// elsewhere. Otherwise it falls back to a plain PageHost.
					PageHost theme = ((FileSystemSyncView.ViewFactory == null) 
								? new PageHost() : FileSystemSyncView.ViewFactory.Create());
					// Source and target kinds are equal for each host. The same four RecordKind
					// values are what Save maps to these collections.
					theme.SourceKind = RecordKind.Value3;
					theme.TargetKind = RecordKind.Value3;
					theme.Identifier = "AccessIdentitys";
					theme.IsDefault = false;
					themeList.Add(theme);
					theme = ((FileSystemSyncView.ViewFactory == null) ? new PageHost() : FileSystemSyncView.ViewFactory.Create());
					theme.SourceKind = RecordKind.Value4;
					theme.TargetKind = RecordKind.Value4;
					theme.Identifier = "AccessRoles";
					theme.IsDefault = false;
					themeList.Add(theme);
					theme = ((FileSystemSyncView.ViewFactory == null) ? new PageHost() : FileSystemSyncView.ViewFactory.Create());
					theme.SourceKind = RecordKind.Value54;
					theme.TargetKind = RecordKind.Value54;
					theme.Identifier = "GlobalIdentitys";
					theme.IsDefault = false;
					themeList.Add(theme);
					theme = ((FileSystemSyncView.ViewFactory == null) ? new PageHost() : FileSystemSyncView.ViewFactory.Create());
					theme.SourceKind = RecordKind.Value58;
					theme.TargetKind = RecordKind.Value58;
					theme.Identifier = "SecurityStorages";
					theme.IsDefault = false;
					themeList.Add(theme);
					// Cached, so repeated reads return the same hosts until the setter is given
					// null.
					this.filters = themeList.ToArray();
				}
				return filters;
			}
			set
			{
				if ((value == null))
				{
					filters = null;
				}
			}
		}
		
		/// <summary>
		/// Plain read/write access. The paging defaults and event subscription described for the
		/// page field depend on it.
		/// </summary>
		public ShareGroup Page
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
		
		/// <summary>
		/// Used by ToString, so lists that show a node's string form display the trimmed title.
		/// </summary>
		public string DisplayName
		{
			get
			{
				return this.FormatDisplayName(true);
			}
		}
		
		private string FormatDisplayName(bool verbose)
		{
			// Reads Title, with its dispatcher and IsLoaded logic. A title of "  Docs " gives
			// "Docs", and a null title gives an empty string.
			return string.Format("{0}", (this.Title ?? string.Empty).Trim());
		}
		
		/// <summary>
		/// Fixed answers for this node type: never hidden, always read-only by this flag, and never
		/// expanded.
		/// </summary>
		public bool IsHidden
		{
			get
			{
				return false;
			}
		}
		
		public bool IsReadOnly2
		{
			get
			{
				return true;
			}
		}
		
		public override string ToString()
		{
			return this.DisplayName;
		}
		
		/// <summary>
		/// Returns null when no page is set. Callers here read page.Document only after checking
		/// that page is not null.
		/// </summary>
		public IPagedDocument Document
		{
			get
			{
				if ((page != null))
				{
					return page.Document;
				}
				return null;
			}
		}
		
		/// <summary>
		/// The getter returns null when no context was ever set, when the target has been
		/// collected, or when the target does not implement IOwnerContext. The setter always wraps
		/// its value, null included, in a new WeakReference.
		/// </summary>
		public AccountSystemRefCollection.IOwnerContext OwnerContext
		{
			get
			{
				return ((this.ownerContextRef == null) ? null : (this.ownerContextRef.Target as AccountSystemRefCollection.IOwnerContext));
			}
			set
			{
				ownerContextRef = new System.WeakReference(value);
			}
		}
		
		/// <summary>
		/// Plain wrapper over ModeProperty. Changing it does not affect the record.
		/// </summary>
		public ContentMode Mode
		{
			get
			{
				return ((ContentMode)(this.GetValue(ModeProperty)));
			}
			set
			{
				this.SetValue(ModeProperty, value);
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
		/// Reads all four collection properties, which loads any that are not cached yet,
		/// synchronously on the calling thread. It then joins their documents in fixed order:
		/// identities, roles, global identities, storages.
		/// </summary>
		public IDocumentEntity[] Siblings
		{
			get
			{
				IPagedDocument[] child = new IPagedDocument[] {
						AccessIdentities,
						AccessRoles,
						GlobalIdentities,
						SecurityStorages};
				System.Collections.Generic.List<IDocumentEntity> Tabs = new System.Collections.Generic.List<IDocumentEntity>();
				foreach (IPagedDocument tab in child)
				{
					Tabs.AddRange(tab.GetDocuments());
				}
				return Tabs.ToArray();
			}
		}
		
		/// <summary>
		/// Copies the Key getter's result into the record's _1892118731 field. A record must be
		/// held, and the read may block on the dispatcher.
		/// </summary>
		public void SyncKeyToEntity()
		{
			entity._1892118731 = this.Key;
		}
		
		/// <summary>
		/// Setting true also raises the static flag. Setting false clears only this node and leaves
		/// IsGlobalDirty unchanged.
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
				if (value)
				{
					IsGlobalDirty = value;
				}
			}
		}
		
		/// <summary>
		/// Reads and writes the record's IsHidden flag. Without a record the getter returns true
		/// and the setter does nothing. Create() writes false here for new nodes.
		/// </summary>
		public bool CanEdit
		{
			get
			{
				if ((Entity != null))
				{
					return ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(Entity)).IsHidden;
				}
				else
				{
					return true;
				}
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
		/// Maps to the record's IsPinned flag, with true when no record can be obtained. Key and
		/// Title use it to choose between the record and their dependency property.
		/// </summary>
		public bool IsLoaded
		{
			get
			{
				if ((Entity != null))
				{
					return ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(Entity)).IsPinned;
				}
				else
				{
					return true;
				}
			}
			set
			{
				if ((Entity != null))
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(Entity)).IsPinned = value;
				}
			}
		}
		
		public bool IsSelected
		{
			get
			{
				return ((bool)(this.GetValue(IsSelectedProperty)));
			}
			set
			{
				this.SetValue(IsSelectedProperty, value);
			}
		}
		
		/// <summary>
		/// Both accessors use the entity field, so a record must be held. Only the setter updates
		/// IsLockedProperty.
		/// </summary>
		public bool IsLocked
		{
			get
			{
				return ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(entity)).IsLocked;
			}
			set
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(entity)).IsLocked = value;
				this.SetValue(IsLockedProperty, value);
			}
		}
		
		/// <summary>
		/// Works from the entity field, not from its argument. With a record present, it copies
		/// EntityKey into KeyProperty and keyCache and copies Title into TitleProperty. With no
		/// record, it clears both properties while isClearing is set. The update always runs
		/// synchronously on the node's dispatcher.
		/// </summary>
		protected void BindEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.LinkRecord value)
		{
			System.Threading.SendOrPostCallback update;
			if ((entity != null))
			{
				update = new System.Threading.SendOrPostCallback((object v) => {
                    // Key is written before keyCache, and Title last. Setting TitleProperty runs
                    // the Title callback, which writes the same value back to the record and so
                    // changes nothing.
                    this.SetValue(KeyProperty, entity.EntityKey);
                    keyCache = this.entity.EntityKey;
                    this.SetValue(TitleProperty, this.entity.Title);
                });
			}
			else
			{
				update = new System.Threading.SendOrPostCallback((object v) => {
                    // ClearValue(TitleProperty) runs the Title callback, and that callback reads
                    // Entity. The flag keeps that read from reloading a record from the owner
                    // context in the middle of the clear.
                    isClearing = true;
                    this.ClearValue(KeyProperty);
                    this.ClearValue(TitleProperty);
                    isClearing = false;
                });
			}
			// Dispatcher-bound properties may only be set on their own thread. Calls from other
			// threads are therefore sent there and wait for completion.
			if ((this.Dispatcher.CheckAccess() == false))
			{
				this.Dispatcher.Invoke(update, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                        null});
			}
			else
			{
				update(null);
			}
			// Binding a record counts as a load, not an edit, so IsDirty is reset here. The static
			// IsGlobalDirty is left as is because other nodes may still hold unsaved edits.
			IsDirty = false;
		}
		
		/// <summary>
		/// Adds and removes handlers without a lock. The loop reads the current delegate, builds
		/// the combined one, and swaps it in only if nobody changed the field in between. If
		/// another thread added a handler first, CompareExchange returns that newer delegate and
		/// the loop tries again with it.
		/// </summary>
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				System.ComponentModel.PropertyChangingEventHandler handler = this.propertyChanging;
				System.ComponentModel.PropertyChangingEventHandler _original;
				System.ComponentModel.PropertyChangingEventHandler _combined;
				do
				{
					_original = handler;
					_combined = ((System.ComponentModel.PropertyChangingEventHandler)(System.Delegate.Combine(_original, value)));
					handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, _combined, _original);
				}
				while ((handler != _original));
			}
			remove
			{
				System.ComponentModel.PropertyChangingEventHandler handler = this.propertyChanging;
				System.ComponentModel.PropertyChangingEventHandler _original;
				System.ComponentModel.PropertyChangingEventHandler _combined;
				do
				{
					_original = handler;
					_combined = ((System.ComponentModel.PropertyChangingEventHandler)(System.Delegate.Remove(_original, value)));
					handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, _combined, _original);
				}
				while ((handler != _original));
			}
		}
		
		/// <summary>
		/// Same compare-and-swap pattern as PropertyChanging. Handlers added concurrently from
		/// several threads are all kept.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
				System.ComponentModel.PropertyChangedEventHandler _original;
				System.ComponentModel.PropertyChangedEventHandler _combined;
				do
				{
					_original = handler;
					_combined = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(_original, value)));
					handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, _combined, _original);
				}
				while ((handler != _original));
			}
			remove
			{
				System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
				System.ComponentModel.PropertyChangedEventHandler _original;
				System.ComponentModel.PropertyChangedEventHandler _combined;
				do
				{
					_original = handler;
					_combined = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(_original, value)));
					handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, _combined, _original);
				}
				while ((handler != _original));
			}
		}
		
		/// <summary>
		/// Notifies PropertyChanging listeners with the shared empty-name arguments. It does
		/// nothing when there are no listeners.
		/// </summary>
		protected void RaisePropertyChanging()
		{
			if ((this.propertyChanging != null))
			{
				this.propertyChanging(this, emptyChangingArgs);
			}
		}
		
		/// <summary>
		/// Allocates new arguments for each call, with the node itself as the sender.
		/// </summary>
		protected void RaisePropertyChanged(string propertyName)
		{
			if ((this.propertyChanged != null))
			{
				this.propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Handles every change event from the attached record. A deferred record means the change
		/// came from the TitleProperty callback, so the dependency properties already match. The
		/// event is then only passed on, with the record as sender.
		/// </summary>
		private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			GarreLix.FileSystem.Data.FileSystemVShellDB.LinkRecord tmpEntity = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.LinkRecord;
			if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(tmpEntity)).IsDeferred)
			{
				if ((this.propertyChanged != null))
				{
					this.propertyChanged(sender, e);
				}
			}
			else
			{
				// Any other record change goes through NotifyEntityPropertyChanged, which first
				// copies key or title into the dependency properties.
				this.NotifyEntityPropertyChanged(tmpEntity, e);
			}
		}
		
		/// <summary>
		/// Copies the changed "Key" or "Title" from the record into its dependency property, but
		/// only when the values differ. This avoids running the Title callback for nothing. It then
		/// forwards the event with the record as sender. All of this runs synchronously on the
		/// dispatcher.
		/// </summary>
		protected void NotifyEntityPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.LinkRecord item, System.ComponentModel.PropertyChangedEventArgs e)
		{
			System.Threading.SendOrPostCallback update = new System.Threading.SendOrPostCallback((object v) => {
                    switch (e.PropertyName) {
                        case "Key":
                            // Uses the entity field instead of the item argument, so the values
                            // come from the record currently attached to this node.
                            if (((string)(this.GetValue(KeyProperty))) != this.entity.EntityKey)
                            {
                                this.SetValue(KeyProperty, this.entity.EntityKey);
                                // Keeps keyCache equal to the new key, so a later reload asks the
                                // owner context for the renamed record.
                                this.keyCache = this.entity.EntityKey;
                            }
                            break;
                        case "Title":
                            if (((string)(this.GetValue(TitleProperty))) != this.entity.Title)
                            {
                                // Runs the Title callback, which writes the same title back to the
                                // record under IsDeferred. Because the value is unchanged, the
                                // node is not marked dirty.
                                this.SetValue(TitleProperty, this.entity.Title);
                            }
                            break;
                        default:
                            break;
                    }
                    if ((this.propertyChanged != null))
                    {
                        // Listeners get the event after the dependency properties were updated, so
                        // a handler reading Key or Title on this node sees the new value.
                        this.propertyChanged(item, e);
                    }
                });
			if ((this.Dispatcher.CheckAccess() == false))
			{
				this.Dispatcher.Invoke(update, System.Windows.Threading.DispatcherPriority.Background, new object[] {
                        null});
			}
			else
			{
				update(null);
			}
		}
		
		/// <summary>
		/// Shorthand for Create(false): a node with a fresh record.
		/// </summary>
		public static LinkNode Create()
		{
			return Create(false);
		}
		
		/// <summary>
		/// With empty false, it makes a fresh record of the subtype the current mode accepts, binds
		/// it, and sets the record's IsHidden and IsPinned flags to false. With empty true, the
		/// node has no record and no owner context to reload one from.
		/// </summary>
		public static LinkNode Create(bool empty)
		{
			LinkNode node = null;
			if ((empty == false))
			{
				if ((FileSystemSyncView.IsInitialized == false))
				{
					node = new LinkNode(new GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem());
				}
				else
				{
					node = new LinkNode(new GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem());
				}
				node.CanEdit = false;
				node.IsLoaded = false;
			}
			else
			{
				node = new LinkNode();
			}
			if ((node != null))
			{
				// Set after construction on purpose. The constructor's BindEntity clears IsDirty,
				// so without this line a new node would start clean.
				node.IsDirty = true;
			}
			return node;
		}
		
		public void Refresh2()
		{
		}
		
		public void Reload()
		{
		}
		
		/// <summary>
		/// Drops all four cached views and resets the record's related collections. For a ShareItem
		/// it lowers each loaded flag and clears the list; for a LinkItem it sets the collection to
		/// null. Entity must return a record of the mode's subtype, or the casts throw.
		/// </summary>
		public void Discard()
		{
			this.accessIdentities = null;
			if ((FileSystemSyncView.IsInitialized == false))
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(Entity)).AccessIdentitiesLoaded = false;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(Entity)).AccessIdentities.Clear();
			}
			else
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(Entity)).AccessIdentities = null;
			}
			this.accessRoles = null;
			if ((FileSystemSyncView.IsInitialized == false))
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(Entity)).AccessRolesLoaded = false;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(Entity)).AccessRoles.Clear();
			}
			else
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(Entity)).AccessRoles = null;
			}
			this.globalIdentities = null;
			if ((FileSystemSyncView.IsInitialized == false))
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(Entity)).GlobalIdentitiesLoaded = false;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(Entity)).GlobalIdentities.Clear();
			}
			else
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(Entity)).GlobalIdentities = null;
			}
			this.securityStorages = null;
			if ((FileSystemSyncView.IsInitialized == false))
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(Entity)).SecurityStoragesLoaded = false;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(Entity)).SecurityStorages.Clear();
			}
			else
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(Entity)).SecurityStorages = null;
			}
		}
		
		/// <summary>
		/// Sets the record's IsLocked flag directly. Unlike the IsLocked setter, it does not touch
		/// IsLockedProperty.
		/// </summary>
		public void Commit()
		{
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(Entity)).IsLocked = true;
		}
		
		/// <summary>
		/// Takes the page window and page index from the page's document when there is one;
		/// otherwise it passes 20 and 50. It never forces a refresh.
		/// </summary>
		public void LoadAccessIdentities()
		{
			if (((page != null) 
						&& (page.Document != null)))
			{
                this.LoadAccessIdentities(page.Document.PageWindow, page.Document.CurrentPageIndex, false);
			}
			else
			{
                this.LoadAccessIdentities(20, 50, false);
			}
		}
		
		/// <summary>
		/// Returns at once if a view is cached and Refresh is false. Otherwise it reuses or creates
		/// the view and sets PrefetchPages to the same value as PageWindow. It binds the view to
		/// the record's list and reloads. For example, with window 20 and index 3, a view already
		/// at window 20 gets only its index changed.
		/// </summary>
		public void LoadAccessIdentities(int pageWindow, int currentPageIndex, bool Refresh)
		{
			if (((Refresh == false) 
						&& (this.accessIdentities != null)))
			{
				return;
			}
			if ((this.accessIdentities == null))
			{
				this.accessIdentities = new ColumnFilterHost();
			}
			if ((this.accessIdentities.PageWindow != pageWindow))
			{
				this.accessIdentities.PageWindow = pageWindow;
				this.accessIdentities.PrefetchPages = pageWindow;
			}
			if ((this.accessIdentities.CurrentPageIndex != currentPageIndex))
			{
				this.accessIdentities.CurrentPageIndex = currentPageIndex;
			}
			if ((FileSystemSyncView.IsInitialized == false))
			{
				if ((Refresh == true))
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(this.Entity)).AccessIdentitiesLoaded = false;
				}
				this.accessIdentities.GlobalIdSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(Entity)).AccessIdentities;
			}
			else
			{
				if ((Refresh == true))
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(this.Entity)).ReloadAccessIdentities = true;
				}
				this.accessIdentities.EntitySource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(Entity)).AccessIdentities;
			}
			// Runs on every path that passed the early return, so a refresh reloads even when the
			// paging values were unchanged.
			this.accessIdentities.Reload();
		}
		
		/// <summary>
		/// Uses the same paging defaults as LoadAccessIdentities and forwards the dispatcher,
		/// callback and state.
		/// </summary>
		public System.IAsyncResult BeginLoadAccessIdentities(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
		{
			if (((this.page != null) 
						&& (this.page.Document != null)))
			{
				return this.BeginLoadAccessIdentities(this.page.Document.PageWindow, this.page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			}
			else
			{
				return this.BeginLoadAccessIdentities(20, 50, false, dispatcher, callback, state);
			}
		}
		
		/// <summary>
		/// If a view is cached and Refresh is false, the callback runs synchronously with a
		/// CompletedAsyncResult and the method returns null, so callers must expect null. Otherwise
		/// the setup runs on a pool thread through delegate BeginInvoke, and
		/// EndLoadAccessIdentities finishes on the given dispatcher.
		/// </summary>
		public System.IAsyncResult BeginLoadAccessIdentities(int pageWindow, int currentPageIndex, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
		{
			if (((Refresh == false) 
						&& (this.accessIdentities != null)))
			{
				if ((callback != null))
				{
					CompletedAsyncResult completed = new CompletedAsyncResult();
					completed.AsyncState = (state);
					callback(completed);
				}
				return null;
			}
			// Stored before the worker starts, because EndLoadAccessIdentities marshals onto this
			// field, not onto its own argument.
			this.loadDispatcher = dispatcher;
			// Captured by both the worker and the completion callback. When the worker has already
			// called End itself, the completion callback must not call it a second time.
			bool accessIdentitiesSkipped = false;
			System.Action _value = ((System.Action)(() => {
                // The flag is reset before the lock is taken. If another load's End sets it again
                // before this worker gets the lock, this worker finishes at once through End with
                // a CompletedAsyncResult.
                this.accessIdentitiesLoaded = false;
				bool _acquired = false;
				try {
					// Locks on the node itself, so concurrent Begin loads for any collection of
					// this node run their setup one after another.
					System.Threading.Monitor.Enter(this, ref _acquired);
					if ((this.accessIdentitiesLoaded == true)) {
						CompletedAsyncResult completed = new CompletedAsyncResult();
						completed.AsyncState = (state);
						accessIdentitiesSkipped = true;
						this.EndLoadAccessIdentities(completed, callback);
					} else {
						// The view is constructed on the dispatcher's thread while the
						// configuration below runs on the worker. A new view replaces any cached
						// one.
						dispatcher.Invoke(new System.Action(() => {
                            accessIdentities = new ColumnFilterHost();
                        }));
						if ((this.accessIdentities.PageWindow != pageWindow))
						{
							this.accessIdentities.PageWindow = pageWindow;
							this.accessIdentities.PrefetchPages = pageWindow;
						}
						if ((this.accessIdentities.CurrentPageIndex != currentPageIndex))
						{
							this.accessIdentities.CurrentPageIndex = currentPageIndex;
						}
						if ((FileSystemSyncView.IsInitialized == false))
						{
							if ((Refresh == true))
							{
								((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(this.Entity)).AccessIdentitiesLoaded = false;
							}
							this.accessIdentities.GlobalIdSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(this.Entity)).AccessIdentities;
						}
						else
						{
							if ((Refresh == true))
							{
								((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(this.Entity)).ReloadAccessIdentities = true;
							}
							this.accessIdentities.EntitySource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(this.Entity)).AccessIdentities;
						}
					}
				} finally {
					if (_acquired) {
						System.Threading.Monitor.Exit(this);
					}
				}
            }));
			// The completion callback runs after the worker returns and calls End unless the
			// worker already did.
			return _value.BeginInvoke(new System.AsyncCallback(((System.IAsyncResult ar) => {
                        if (!accessIdentitiesSkipped) this.EndLoadAccessIdentities(ar, callback);
                    })), state);
		}
		
		/// <summary>
		/// Runs twice when called off the dispatcher thread: first on the caller's thread, then
		/// again through the AsyncInvoker on the dispatcher thread. Only the dispatcher-thread pass
		/// reloads the view and calls the callback. Setting the loaded flag a second time does no
		/// harm.
		/// </summary>
		public void EndLoadAccessIdentities(System.IAsyncResult result, System.AsyncCallback callback)
		{
			this.accessIdentitiesLoaded = true;
			if ((this.loadDispatcher.CheckAccess() == false))
			{
				this.loadDispatcher.Invoke(new AsyncInvoker(this.EndLoadAccessIdentities), new object[] {
							result,
							callback});
			}
			else
			{
				this.accessIdentities.Reload();
				if ((callback != null))
				{
					callback(result);
				}
			}
		}
		
		/// <summary>
		/// Same defaults as LoadAccessIdentities: the page document's paging values, or 20 and 50
		/// without a page.
		/// </summary>
		public void LoadAccessRoles()
		{
			if (((page != null) 
						&& (page.Document != null)))
			{
                this.LoadAccessRoles(page.Document.PageWindow, page.Document.CurrentPageIndex, false);
			}
			else
			{
                this.LoadAccessRoles(20, 50, false);
			}
		}
		
		/// <summary>
		/// Same flow as LoadAccessIdentities. The differences are that the view uses WindowSize and
		/// PrefetchCount, and binds to AccountItems for a ShareItem and to RoleEntities for a
		/// LinkItem.
		/// </summary>
		public void LoadAccessRoles(int pageWindow, int currentPageIndex, bool Refresh)
		{
			if (((Refresh == false) 
						&& (this.accessRoles != null)))
			{
				return;
			}
			if ((this.accessRoles == null))
			{
				this.accessRoles = new PagedRecordView();
			}
			if ((this.accessRoles.WindowSize != pageWindow))
			{
				this.accessRoles.WindowSize = pageWindow;
				this.accessRoles.PrefetchCount = pageWindow;
			}
			if ((this.accessRoles.CurrentPageIndex != currentPageIndex))
			{
				this.accessRoles.CurrentPageIndex = currentPageIndex;
			}
			if ((FileSystemSyncView.IsInitialized == false))
			{
				if ((Refresh == true))
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(this.Entity)).AccessRolesLoaded = false;
				}
				this.accessRoles.AccountItems = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(Entity)).AccessRoles;
			}
			else
			{
				if ((Refresh == true))
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(this.Entity)).ReloadAccessRoles = true;
				}
				this.accessRoles.RoleEntities = ((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(Entity)).AccessRoles;
			}
			this.accessRoles.Reload();
		}
		
		/// <summary>
		/// Forwards to the full overload with the page's paging values or the 20 and 50 defaults.
		/// </summary>
		public System.IAsyncResult BeginLoadAccessRoles(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
		{
			if (((this.page != null) 
						&& (this.page.Document != null)))
			{
				return this.BeginLoadAccessRoles(this.page.Document.PageWindow, this.page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			}
			else
			{
				return this.BeginLoadAccessRoles(20, 50, false, dispatcher, callback, state);
			}
		}
		
		/// <summary>
		/// Same protocol as BeginLoadAccessIdentities, including the synchronous callback and null
		/// result when the cache is usable, the node-wide lock, and construction on the dispatcher.
		/// </summary>
		public System.IAsyncResult BeginLoadAccessRoles(int pageWindow, int currentPageIndex, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
		{
			if (((Refresh == false) 
						&& (this.accessRoles != null)))
			{
				if ((callback != null))
				{
					CompletedAsyncResult completed = new CompletedAsyncResult();
					completed.AsyncState = (state);
					callback(completed);
				}
				return null;
			}
			this.loadDispatcher = dispatcher;
			// Stops the completion callback from calling EndLoadAccessRoles a second time after
			// the worker's early finish.
			bool accessRolesSkipped = false;
			System.Action _value = ((System.Action)(() => {
                this.accessRolesLoaded = false;
                bool _acquired = false;
                try {
                    System.Threading.Monitor.Enter(this, ref _acquired);
                    if ((this.accessRolesLoaded == true)) {
                        CompletedAsyncResult completed = new CompletedAsyncResult();
                        completed.AsyncState = (state);
                        accessRolesSkipped = true;
                        this.EndLoadAccessRoles(completed, callback);
                    } else {
                        // Each run replaces the roles view with a new PagedRecordView created on
                        // the dispatcher's thread.
                        dispatcher.Invoke(new System.Action(() => {
                            accessRoles = new PagedRecordView();
                        }));
                        if ((this.accessRoles.WindowSize != pageWindow))
                        {
                            this.accessRoles.WindowSize = pageWindow;
                            this.accessRoles.PrefetchCount = pageWindow;
                        }
                        if ((this.accessRoles.CurrentPageIndex != currentPageIndex))
                        {
                            this.accessRoles.CurrentPageIndex = currentPageIndex;
                        }
                        if ((FileSystemSyncView.IsInitialized == false))
                        {
                            if ((Refresh == true))
                            {
                                ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(this.Entity)).AccessRolesLoaded = false;
                            }
                            this.accessRoles.AccountItems = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(this.Entity)).AccessRoles;
                        }
                        else
                        {
                            if ((Refresh == true))
                            {
                                ((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(this.Entity)).ReloadAccessRoles = true;
                            }
                            this.accessRoles.RoleEntities = ((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(this.Entity)).AccessRoles;
                        }
                    }
                } finally {
                    if (_acquired) {
                        System.Threading.Monitor.Exit(this);
                    }
                }
            }));
			return _value.BeginInvoke(new System.AsyncCallback(((System.IAsyncResult ar) => {
                        if (!accessRolesSkipped) this.EndLoadAccessRoles(ar, callback);
                    })), state);
		}
		
		/// <summary>
		/// Re-enters itself on loadDispatcher when needed, then reloads the roles view and calls
		/// the callback on that thread.
		/// </summary>
		public void EndLoadAccessRoles(System.IAsyncResult result, System.AsyncCallback callback)
		{
			this.accessRolesLoaded = true;
			if ((this.loadDispatcher.CheckAccess() == false))
			{
				this.loadDispatcher.Invoke(new AsyncInvoker(this.EndLoadAccessRoles), new object[] {
							result,
							callback});
			}
			else
			{
				this.accessRoles.Reload();
				if ((callback != null))
				{
					callback(result);
				}
			}
		}
		
		/// <summary>
		/// Same defaults as the other parameterless loads.
		/// </summary>
		public void LoadGlobalIdentities()
		{
			if (((this.page != null) 
						&& (this.page.Document != null)))
			{
				this.LoadGlobalIdentities(this.page.Document.PageWindow, this.page.Document.CurrentPageIndex, false);
			}
			else
			{
				this.LoadGlobalIdentities(20, 50, false);
			}
		}
		
		/// <summary>
		/// Same flow as LoadAccessIdentities, fed from the record's GlobalIdentities list through
		/// GlobalIdSource for a ShareItem or EntitySource for a LinkItem.
		/// </summary>
		public void LoadGlobalIdentities(int pageWindow, int currentPageIndex, bool Refresh)
		{
			if (((Refresh == false) 
						&& (this.globalIdentities != null)))
			{
				return;
			}
			if ((this.globalIdentities == null))
			{
				this.globalIdentities = new PagedDataSource();
			}
			if ((this.globalIdentities.PageWindow != pageWindow))
			{
				this.globalIdentities.PageWindow = pageWindow;
				this.globalIdentities.PrefetchPages = pageWindow;
			}
			if ((this.globalIdentities.CurrentPageIndex != currentPageIndex))
			{
				this.globalIdentities.CurrentPageIndex = currentPageIndex;
			}
			if ((FileSystemSyncView.IsInitialized == false))
			{
				if ((Refresh == true))
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(this.Entity)).GlobalIdentitiesLoaded = false;
				}
				this.globalIdentities.GlobalIdSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(Entity)).GlobalIdentities;
			}
			else
			{
				if ((Refresh == true))
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(this.Entity)).ReloadGlobalIdentities = true;
				}
				this.globalIdentities.EntitySource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(Entity)).GlobalIdentities;
			}
			this.globalIdentities.Reload();
		}
		
		public System.IAsyncResult BeginLoadGlobalIdentities(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
		{
			if (((this.page != null) 
						&& (this.page.Document != null)))
			{
				return this.BeginLoadGlobalIdentities(this.page.Document.PageWindow, this.page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			}
			else
			{
				return this.BeginLoadGlobalIdentities(20, 50, false, dispatcher, callback, state);
			}
		}
		
		/// <summary>
		/// Same Begin protocol as the other collections, with its own skipped flag and loaded flag.
		/// </summary>
		public System.IAsyncResult BeginLoadGlobalIdentities(int pageWindow, int currentPageIndex, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
		{
			if (((Refresh == false) 
						&& (this.globalIdentities != null)))
			{
				if ((callback != null))
				{
					CompletedAsyncResult completed = new CompletedAsyncResult();
					completed.AsyncState = (state);
					callback(completed);
				}
				return null;
			}
			this.loadDispatcher = dispatcher;
			bool globalIdentitiesSkipped = false;
			System.Action _value = ((System.Action)(() => {
                this.globalIdentitiesLoaded = false;
                bool _acquired = false;
                try {
                    System.Threading.Monitor.Enter(this, ref _acquired);
                    if ((this.globalIdentitiesLoaded == true)) {
                        CompletedAsyncResult completed = new CompletedAsyncResult();
                        completed.AsyncState = (state);
                        globalIdentitiesSkipped = true;
                        this.EndLoadGlobalIdentities(completed, callback);
                    } else {
                        dispatcher.Invoke(new System.Action(() => {
                            globalIdentities = new PagedDataSource();
                        }));
                        if ((this.globalIdentities.PageWindow != pageWindow))
                        {
                            this.globalIdentities.PageWindow = pageWindow;
                            this.globalIdentities.PrefetchPages = pageWindow;
                        }
                        if ((this.globalIdentities.CurrentPageIndex != currentPageIndex))
                        {
                            this.globalIdentities.CurrentPageIndex = currentPageIndex;
                        }
                        if ((FileSystemSyncView.IsInitialized == false))
                        {
                            if ((Refresh == true))
                            {
                                ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(this.Entity)).GlobalIdentitiesLoaded = false;
                            }
                            this.globalIdentities.GlobalIdSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(this.Entity)).GlobalIdentities;
                        }
                        else
                        {
                            if ((Refresh == true))
                            {
                                ((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(this.Entity)).ReloadGlobalIdentities = true;
                            }
                            this.globalIdentities.EntitySource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(this.Entity)).GlobalIdentities;
                        }
                    }
                } finally {
                    if (_acquired) {
                        System.Threading.Monitor.Exit(this);
                    }
                }
            }));
			return _value.BeginInvoke(new System.AsyncCallback(((System.IAsyncResult ar) => {
                        if (!globalIdentitiesSkipped) this.EndLoadGlobalIdentities(ar, callback);
                    })), state);
		}
		
		/// <summary>
		/// Like the other End methods, it completes on loadDispatcher, so it uses whatever
		/// dispatcher the latest Begin call on this node stored.
		/// </summary>
		public void EndLoadGlobalIdentities(System.IAsyncResult result, System.AsyncCallback callback)
		{
			this.globalIdentitiesLoaded = true;
			if ((this.loadDispatcher.CheckAccess() == false))
			{
				this.loadDispatcher.Invoke(new AsyncInvoker(this.EndLoadGlobalIdentities), new object[] {
							result,
							callback});
			}
			else
			{
				this.globalIdentities.Reload();
				if ((callback != null))
				{
					callback(result);
				}
			}
		}
		
		/// <summary>
		/// Builds the security storages view with the page's paging values, or 20 and 50 without a
		/// page document.
		/// </summary>
		public void LoadStorages()
		{
			if (((this.page != null) 
						&& (this.page.Document != null)))
			{
				this.LoadStorages(this.page.Document.PageWindow, this.page.Document.CurrentPageIndex, false);
			}
			else
			{
				this.LoadStorages(20, 50, false);
			}
		}
		
		/// <summary>
		/// Same flow as LoadAccessIdentities, using a FileListControl4 fed from the record's
		/// SecurityStorages list.
		/// </summary>
		public void LoadStorages(int pageWindow, int currentPageIndex, bool Refresh)
		{
			if (((Refresh == false) 
						&& (this.securityStorages != null)))
			{
				return;
			}
			if ((this.securityStorages == null))
			{
				this.securityStorages = new FileListControl4();
			}
			if ((this.securityStorages.PageWindow != pageWindow))
			{
				this.securityStorages.PageWindow = pageWindow;
				this.securityStorages.PrefetchPages = pageWindow;
			}
			if ((this.securityStorages.CurrentPageIndex != currentPageIndex))
			{
				this.securityStorages.CurrentPageIndex = currentPageIndex;
			}
			if ((FileSystemSyncView.IsInitialized == false))
			{
				if ((Refresh == true))
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(this.Entity)).SecurityStoragesLoaded = false;
				}
				this.securityStorages.GlobalIdSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(Entity)).SecurityStorages;
			}
			else
			{
				if ((Refresh == true))
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(this.Entity)).ReloadSecurityStorages = true;
				}
				this.securityStorages.EntitySource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(Entity)).SecurityStorages;
			}
			this.securityStorages.Reload();
		}
		
		public System.IAsyncResult BeginLoadStorages(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
		{
			if (((this.page != null) 
						&& (this.page.Document != null)))
			{
				return this.BeginLoadStorages(this.page.Document.PageWindow, this.page.Document.CurrentPageIndex, false, dispatcher, callback, state);
			}
			else
			{
				return this.BeginLoadStorages(20, 50, false, dispatcher, callback, state);
			}
		}
		
		/// <summary>
		/// Same Begin protocol. storagesSkipped guards against calling EndLoadStorages twice.
		/// </summary>
		public System.IAsyncResult BeginLoadStorages(int pageWindow, int currentPageIndex, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
		{
			if (((Refresh == false) 
						&& (this.securityStorages != null)))
			{
				if ((callback != null))
				{
					CompletedAsyncResult completed = new CompletedAsyncResult();
					completed.AsyncState = (state);
					callback(completed);
				}
				return null;
			}
			this.loadDispatcher = dispatcher;
			bool storagesSkipped = false;
			System.Action _value = ((System.Action)(() => {
                this.securityStoragesLoaded = false;
                bool _acquired = false;
                try {
                    System.Threading.Monitor.Enter(this, ref _acquired);
                    if ((this.securityStoragesLoaded == true)) {
                        CompletedAsyncResult completed = new CompletedAsyncResult();
                        completed.AsyncState = (state);
                        storagesSkipped = true;
                        this.EndLoadStorages(completed, callback);
                    } else {
                        dispatcher.Invoke(new System.Action(() => {
                            securityStorages = new FileListControl4();
                        }));
                        if ((this.securityStorages.PageWindow != pageWindow))
                        {
                            this.securityStorages.PageWindow = pageWindow;
                            this.securityStorages.PrefetchPages = pageWindow;
                        }
                        if ((this.securityStorages.CurrentPageIndex != currentPageIndex))
                        {
                            this.securityStorages.CurrentPageIndex = currentPageIndex;
                        }
                        if ((FileSystemSyncView.IsInitialized == false))
                        {
                            if ((Refresh == true))
                            {
                                ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(this.Entity)).SecurityStoragesLoaded = false;
                            }
                            this.securityStorages.GlobalIdSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(this.Entity)).SecurityStorages;
                        }
                        else
                        {
                            if ((Refresh == true))
                            {
                                ((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(this.Entity)).ReloadSecurityStorages = true;
                            }
                            this.securityStorages.EntitySource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(this.Entity)).SecurityStorages;
                        }
                    }
                } finally {
                    if (_acquired) {
                        System.Threading.Monitor.Exit(this);
                    }
                }
            }));
			return _value.BeginInvoke(new System.AsyncCallback(((System.IAsyncResult ar) => {
                        if (!storagesSkipped) this.EndLoadStorages(ar, callback);
                    })), state);
		}
		
		/// <summary>
		/// Sets the loaded flag, then reloads the storages view and calls the callback on
		/// loadDispatcher's thread.
		/// </summary>
		public void EndLoadStorages(System.IAsyncResult result, System.AsyncCallback callback)
		{
			this.securityStoragesLoaded = true;
			if ((this.loadDispatcher.CheckAccess() == false))
			{
				this.loadDispatcher.Invoke(new AsyncInvoker(this.EndLoadStorages), new object[] {
							result,
							callback});
			}
			else
			{
				this.securityStorages.Reload();
				if ((callback != null))
				{
					callback(result);
				}
			}
		}
		
		/// <summary>
		/// Always null here, which is why Children is empty.
		/// </summary>
		protected IDocumentEntity[] BaseChildren
		{
			get
			{
				return null;
			}
		}
		
		/// <summary>
		/// Picks a collection by tab name and loads it with the host's paging values. It points the
		/// host at the view and returns the view's documents, with the page document's events
		/// subscribed during the work. host must not be null, because its paging values are read
		/// first. An unknown name returns an empty array.
		/// </summary>
		public IDocumentEntity[] Select(PageHost host, string name, bool Refresh)
		{
			IDocumentEntity[] result;
			switch (name)
			{
				case "AccessIdentitys":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						accessIdentities = null;
					LoadAccessIdentities(host.PageWindow, host.CurrentPageIndex, Refresh);
					if ((host != null))
						host.Source = AccessIdentities;
					result = AccessIdentities.GetDocuments();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "AccessRoles":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						accessRoles = null;
					LoadAccessRoles(host.PageWindow, host.CurrentPageIndex, Refresh);
					if ((host != null))
						host.Source = AccessRoles;
					result = AccessRoles.GetDocuments();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "GlobalIdentitys":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						globalIdentities = null;
					LoadGlobalIdentities(host.PageWindow, host.CurrentPageIndex, Refresh);
					if ((host != null))
						host.Source = GlobalIdentities;
					result = GlobalIdentities.GetDocuments();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "SecurityStorages":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						securityStorages = null;
					LoadStorages(host.PageWindow, host.CurrentPageIndex, Refresh);
					if ((host != null))
						host.Source = SecurityStorages;
					result = SecurityStorages.GetDocuments();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
			}
			return new IDocumentEntity[0];
		}
		
		/// <summary>
		/// Starts the asynchronous load for the named tab and leaves the page document subscribed.
		/// The matching Collect call, made after completion, assigns the host source, reads the
		/// documents and unsubscribes. An unknown name returns null and subscribes nothing.
		/// </summary>
		public System.IAsyncResult BeginSelect(PageHost host, string name, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
		{
			switch (name)
			{
				case "AccessIdentitys":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						accessIdentities = null;
					return BeginLoadAccessIdentities(host.PageWindow, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "AccessRoles":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						accessRoles = null;
					return BeginLoadAccessRoles(host.PageWindow, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "GlobalIdentitys":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						globalIdentities = null;
					return BeginLoadGlobalIdentities(host.PageWindow, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "SecurityStorages":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						securityStorages = null;
					return BeginLoadStorages(host.PageWindow, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			}
			return null;
		}
		
		/// <summary>
		/// Second half of BeginSelect. It loads nothing itself beyond what the lazy property
		/// getters do, and it always unsubscribes when a page is set. For an unknown name it
		/// returns an empty array without unsubscribing.
		/// </summary>
		public IDocumentEntity[] Collect(PageHost host, string name, bool Refresh)
		{
			IDocumentEntity[] result;
			switch (name)
			{
				case "AccessIdentitys":
					if ((host != null))
						host.Source = AccessIdentities;
					result = AccessIdentities.GetDocuments();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "AccessRoles":
					if ((host != null))
						host.Source = AccessRoles;
					result = AccessRoles.GetDocuments();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "GlobalIdentitys":
					if ((host != null))
						host.Source = GlobalIdentities;
					result = GlobalIdentities.GetDocuments();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "SecurityStorages":
					if ((host != null))
						host.Source = SecurityStorages;
					result = SecurityStorages.GetDocuments();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
			}
			return new IDocumentEntity[0];
		}
		
		/// <summary>
		/// Same steps as Select, but returns every page of the view through GetAllPages instead of
		/// its documents.
		/// </summary>
		public IPageSource[] Search(PageHost host, string name, bool Refresh)
		{
			IPageSource[] result;
			switch (name)
			{
				case "AccessIdentitys":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						accessIdentities = null;
					LoadAccessIdentities(host.PageWindow, host.CurrentPageIndex, Refresh);
					if ((host != null))
						host.Source = AccessIdentities;
					result = AccessIdentities.GetAllPages();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "AccessRoles":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						accessRoles = null;
					LoadAccessRoles(host.PageWindow, host.CurrentPageIndex, Refresh);
					if ((host != null))
						host.Source = AccessRoles;
					result = AccessRoles.GetAllPages();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "GlobalIdentitys":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						globalIdentities = null;
					LoadGlobalIdentities(host.PageWindow, host.CurrentPageIndex, Refresh);
					if ((host != null))
						host.Source = GlobalIdentities;
					result = GlobalIdentities.GetAllPages();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "SecurityStorages":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						securityStorages = null;
					LoadStorages(host.PageWindow, host.CurrentPageIndex, Refresh);
					if ((host != null))
						host.Source = SecurityStorages;
					result = SecurityStorages.GetAllPages();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
			}
			return new IPageSource[0];
		}
		
		/// <summary>
		/// Asynchronous start for Search. Its results are collected afterwards with Lookup, which
		/// also ends the event subscription.
		/// </summary>
		public System.IAsyncResult BeginSearch(PageHost host, string name, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
		{
			switch (name)
			{
				case "AccessIdentitys":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						accessIdentities = null;
					return BeginLoadAccessIdentities(host.PageWindow, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "AccessRoles":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						accessRoles = null;
					return BeginLoadAccessRoles(host.PageWindow, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "GlobalIdentitys":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						globalIdentities = null;
					return BeginLoadGlobalIdentities(host.PageWindow, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "SecurityStorages":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						securityStorages = null;
					return BeginLoadStorages(host.PageWindow, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			}
			return null;
		}
		
		/// <summary>
		/// Completes BeginSearch by pointing the host at the view and returning all of its pages.
		/// </summary>
		public IPageSource[] Lookup(PageHost host, string name, bool Refresh)
		{
			IPageSource[] result;
			switch (name)
			{
				case "AccessIdentitys":
					if ((host != null))
						host.Source = AccessIdentities;
					result = AccessIdentities.GetAllPages();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "AccessRoles":
					if ((host != null))
						host.Source = AccessRoles;
					result = AccessRoles.GetAllPages();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "GlobalIdentitys":
					if ((host != null))
						host.Source = GlobalIdentities;
					result = GlobalIdentities.GetAllPages();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "SecurityStorages":
					if ((host != null))
						host.Source = SecurityStorages;
					result = SecurityStorages.GetAllPages();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
			}
			return new IPageSource[0];
		}
		
		/// <summary>
		/// Same steps as Search, but returns only the pages in the current window. The roles view
		/// calls GetLoadedPages for this, and the other three call GetWindowPages.
		/// </summary>
		public IPageSource[] Resolve(PageHost host, string name, bool Refresh)
		{
			IPageSource[] result;
			switch (name)
			{
				case "AccessIdentitys":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						accessIdentities = null;
					LoadAccessIdentities(host.PageWindow, host.CurrentPageIndex, Refresh);
					if ((host != null))
						host.Source = AccessIdentities;
					result = AccessIdentities.GetWindowPages();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "AccessRoles":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						accessRoles = null;
					LoadAccessRoles(host.PageWindow, host.CurrentPageIndex, Refresh);
					if ((host != null))
						host.Source = AccessRoles;
					result = AccessRoles.GetLoadedPages();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "GlobalIdentitys":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						globalIdentities = null;
					LoadGlobalIdentities(host.PageWindow, host.CurrentPageIndex, Refresh);
					if ((host != null))
						host.Source = GlobalIdentities;
					result = GlobalIdentities.GetWindowPages();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "SecurityStorages":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						securityStorages = null;
					LoadStorages(host.PageWindow, host.CurrentPageIndex, Refresh);
					if ((host != null))
						host.Source = SecurityStorages;
					result = SecurityStorages.GetWindowPages();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
			}
			return new IPageSource[0];
		}
		
		/// <summary>
		/// Asynchronous start for Resolve. Find is its completing half.
		/// </summary>
		public System.IAsyncResult BeginResolve(PageHost host, string name, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
		{
			switch (name)
			{
				case "AccessIdentitys":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						accessIdentities = null;
					return BeginLoadAccessIdentities(host.PageWindow, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "AccessRoles":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						accessRoles = null;
					return BeginLoadAccessRoles(host.PageWindow, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "GlobalIdentitys":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						globalIdentities = null;
					return BeginLoadGlobalIdentities(host.PageWindow, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "SecurityStorages":
					if ((page != null))
						page.Document.SubscribeEvents();
					if (Refresh)
						securityStorages = null;
					return BeginLoadStorages(host.PageWindow, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			}
			return null;
		}
		
		/// <summary>
		/// Completes BeginResolve with the current window's pages, using GetLoadedPages for roles
		/// as Resolve does.
		/// </summary>
		public IPageSource[] Find(PageHost host, string name, bool Refresh)
		{
			IPageSource[] result;
			switch (name)
			{
				case "AccessIdentitys":
					if ((host != null))
						host.Source = AccessIdentities;
					result = AccessIdentities.GetWindowPages();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "AccessRoles":
					if ((host != null))
						host.Source = AccessRoles;
					result = AccessRoles.GetLoadedPages();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "GlobalIdentitys":
					if ((host != null))
						host.Source = GlobalIdentities;
					result = GlobalIdentities.GetWindowPages();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
				case "SecurityStorages":
					if ((host != null))
						host.Source = SecurityStorages;
					result = SecurityStorages.GetWindowPages();
					if ((page != null))
						page.Document.UnsubscribeEvents();
					return result;
			}
			return new IPageSource[0];
		}
		
		/// <summary>
		/// When the named view reports CanUndo, it moves the window forward by one window size and
		/// returns the pages now in the window. With PageWindow 20, the shift is +20. If the move
		/// reports incomplete, the result is null. If CanUndo is false, the result is empty,
		/// because complete stays true.
		/// </summary>
		public IPageSource[] FindByName(string name)
		{
			bool complete = true;
			IPageSource obj;
			switch (name)
			{
				case "AccessIdentitys":
					System.Collections.Generic.List<IPageSource> identityRels = new System.Collections.Generic.List<IPageSource>();
					if (AccessIdentities.CanUndo)
					{
						AccessIdentities.ShiftWindowLocked(AccessIdentities.PageWindow, out complete);
						if (complete)
						{
							foreach (PageInfo item in AccessIdentities.WindowPages)
							{
								obj = item;
								identityRels.Add(obj);
							}
						}
					}
					// The method has three outcomes: null means the shift did not complete, an
					// empty array means no shift was attempted, and anything else holds the
					// window's pages.
					return ((complete == false) ? null : identityRels.ToArray());
				case "AccessRoles":
					System.Collections.Generic.List<IPageSource> roleRels = new System.Collections.Generic.List<IPageSource>();
					if (AccessRoles.CanUndo)
					{
						// The roles view moves by WindowSize through MovePagesLocked and lists
						// LoadedPages; the other views use ShiftWindowLocked and WindowPages.
						AccessRoles.MovePagesLocked(AccessRoles.WindowSize, out complete);
						if (complete)
						{
							foreach (FilterableItemList item in AccessRoles.LoadedPages)
							{
								obj = item;
								roleRels.Add(obj);
							}
						}
					}
					return ((complete == false) ? null : roleRels.ToArray());
				case "GlobalIdentitys":
					System.Collections.Generic.List<IPageSource> globalRels = new System.Collections.Generic.List<IPageSource>();
					if (GlobalIdentities.CanUndo)
					{
						GlobalIdentities.ShiftWindowLocked(GlobalIdentities.PageWindow, out complete);
						if (complete)
						{
							foreach (SortableItemModel item in GlobalIdentities.WindowPages)
							{
								obj = item;
								globalRels.Add(obj);
							}
						}
					}
					return ((complete == false) ? null : globalRels.ToArray());
				case "SecurityStorages":
					System.Collections.Generic.List<IPageSource> storageRels = new System.Collections.Generic.List<IPageSource>();
					if (SecurityStorages.CanUndo)
					{
						SecurityStorages.ShiftWindowLocked(SecurityStorages.PageWindow, out complete);
						if (complete)
						{
							foreach (SortGroup item in SecurityStorages.WindowPages)
							{
								obj = item;
								storageRels.Add(obj);
							}
						}
					}
					return ((complete == false) ? null : storageRels.ToArray());
			}
			return new IPageSource[0];
		}
		
		/// <summary>
		/// Mirror of FindByName. It is gated on CanRedo and moves by the negative window size: with
		/// PageWindow 20 the shift is −20. The null and empty results mean the same as in
		/// FindByName.
		/// </summary>
		public IPageSource[] FindByPath(string name)
		{
			bool complete = true;
			IPageSource obj;
			switch (name)
			{
				case "AccessIdentitys":
					System.Collections.Generic.List<IPageSource> identityRels = new System.Collections.Generic.List<IPageSource>();
					if (AccessIdentities.CanRedo)
					{
						AccessIdentities.ShiftWindowLocked((-(AccessIdentities.PageWindow)), out complete);
						if (complete)
						{
							foreach (PageInfo item in AccessIdentities.WindowPages)
							{
								obj = item;
								identityRels.Add(obj);
							}
						}
					}
					return ((complete == false) ? null : identityRels.ToArray());
				case "AccessRoles":
					System.Collections.Generic.List<IPageSource> roleRels = new System.Collections.Generic.List<IPageSource>();
					if (AccessRoles.CanRedo)
					{
						AccessRoles.MovePagesLocked((-(AccessRoles.WindowSize)), out complete);
						if (complete)
						{
							foreach (FilterableItemList item in AccessRoles.LoadedPages)
							{
								obj = item;
								roleRels.Add(obj);
							}
						}
					}
					return ((complete == false) ? null : roleRels.ToArray());
				case "GlobalIdentitys":
					System.Collections.Generic.List<IPageSource> globalRels = new System.Collections.Generic.List<IPageSource>();
					if (GlobalIdentities.CanRedo)
					{
						GlobalIdentities.ShiftWindowLocked((-(GlobalIdentities.PageWindow)), out complete);
						if (complete)
						{
							foreach (SortableItemModel item in GlobalIdentities.WindowPages)
							{
								obj = item;
								globalRels.Add(obj);
							}
						}
					}
					return ((complete == false) ? null : globalRels.ToArray());
				case "SecurityStorages":
					System.Collections.Generic.List<IPageSource> storageRels = new System.Collections.Generic.List<IPageSource>();
					if (SecurityStorages.CanRedo)
					{
						SecurityStorages.ShiftWindowLocked((-(SecurityStorages.PageWindow)), out complete);
						if (complete)
						{
							foreach (SortGroup item in SecurityStorages.WindowPages)
							{
								obj = item;
								storageRels.Add(obj);
							}
						}
					}
					return ((complete == false) ? null : storageRels.ToArray());
			}
			return new IPageSource[0];
		}
		
		/// <summary>
		/// A null array resets all four collections, and a given array resets only the kinds it
		/// lists. Value3 selects identities, Value4 roles, Value54 global identities and Value58
		/// storages. Save(new[] { RecordKind.Value4 }) resets roles only, and an empty array resets
		/// nothing.
		/// </summary>
		public void Save(RecordKind[] kinds = null)
		{
			if (((kinds == null) 
						|| System.Linq.Enumerable.Contains(kinds, RecordKind.Value3)))
			{
				// Each reset drops the cached view and marks the record's collection for
				// reloading, so the next property read loads fresh data. The mode decides whether
				// a loaded flag is lowered or a reload flag is raised.
				this.accessIdentities = null;
				if ((FileSystemSyncView.IsInitialized == false))
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(this.Entity)).AccessIdentitiesLoaded = false;
				}
				else
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(this.Entity)).ReloadAccessIdentities = true;
				}
			}
			if (((kinds == null) 
						|| System.Linq.Enumerable.Contains(kinds, RecordKind.Value4)))
			{
				this.accessRoles = null;
				if ((FileSystemSyncView.IsInitialized == false))
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(this.Entity)).AccessRolesLoaded = false;
				}
				else
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(this.Entity)).ReloadAccessRoles = true;
				}
			}
			if (((kinds == null) 
						|| System.Linq.Enumerable.Contains(kinds, RecordKind.Value54)))
			{
				this.globalIdentities = null;
				if ((FileSystemSyncView.IsInitialized == false))
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(this.Entity)).GlobalIdentitiesLoaded = false;
				}
				else
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(this.Entity)).ReloadGlobalIdentities = true;
				}
			}
			if (((kinds == null) 
						|| System.Linq.Enumerable.Contains(kinds, RecordKind.Value58)))
			{
				this.securityStorages = null;
				if ((FileSystemSyncView.IsInitialized == false))
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem)(this.Entity)).SecurityStoragesLoaded = false;
				}
				else
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem)(this.Entity)).ReloadSecurityStorages = true;
				}
			}
		}
	}
}
#pragma warning restore 1591
