/*
 * Wraps one file record as a WPF dependency object for data binding. Only an AudioEntity is kept
 * as the record; it supplies FileId through its Label, and its property changes are passed on to
 * this object's listeners on the object's dispatcher. A released record can be found again by its
 * last Label through the weakly held Owner provider. Two cached collections, Pages and Snapshot,
 * are built from the record, either synchronously through EnsurePages and EnsureSnapshot or on a
 * background thread through the Begin and End pairs. Select, Search, Resolve and their variants
 * route the set name "FileCustomAudioHandlers" or "FileHandlers" to one of the two collections and
 * hand it to a PageHost.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	
	public partial class FileItemDto : System.Windows.DependencyObject, GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
		
		/// <summary>
		/// Schema xml objectName for this type.
		/// </summary>
		public string Identifier {
			get {
				// Reads through the key's public DependencyProperty, so unless a holder of
				// IdentifierProperty sets it, this returns the default registered with the key.
				return ((string)(this.GetValue(IdentifierProperty.DependencyProperty)));
			}
		}
		
		/// <summary>
		/// informal name for the instance of this class.
		/// </summary>
		public string DisplayName {
			get {
				return this.FormatDisplayName(true);
			}
		}
		
		/// <summary>
		/// FileId is trimmed, so "  a1 " shows as "FileID = a1". A null FileId shows as empty. The
		/// detailed flag does not change the result.
		/// </summary>
		private string FormatDisplayName(bool detailed) {
			return string.Format("FileID = {0}", this.FileId?.Trim());
		}
		
		public bool IsHidden {
			get {
				return false;
			}
		}
		
		/// <summary>
		/// Bindings supporting model.
		/// </summary>
		public System.Collections.Generic.List<System.WeakReference> Observers {
			// Returns the same per-instance list on every read. Its items are weak references, so
			// an observer listed here can still be collected, which leaves an entry whose Target
			// is null.
			get {
				return this.observers;
			}
			set {
			}
		}
		
		/// <summary>
		/// Data source backing this model view.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record {
			get {
				// Goes through Entity, so reading it while no record is held may attach one looked
				// up by entityKey.
				return this.Entity;
			}
		}

		/// <summary>
		/// DataProvider.
		/// </summary>
		public GarreLix.FileSystem.UI.FileSystemVShellDB.AudioStreamViewModel.EntryProvider Owner {
			get {
				// The owner is held weakly, so this becomes null once the provider is collected,
				// and also when the target is of another type. Setting null stores a WeakReference
				// with no target, which reads back as null.
				return (this.ownerRef == null ? null : (this.ownerRef.Target as GarreLix.FileSystem.UI.FileSystemVShellDB.AudioStreamViewModel.EntryProvider));
			}
			set {
				this.ownerRef = new System.WeakReference(value);
			}
		}
		
		/// <summary>
		/// Informal name for the instance of FileItemDto.
		/// </summary>
		public override string ToString() {
			return this.DisplayName;
		}
		
		/// <summary>
		/// Paging.
		/// </summary>
		public IPagedDocument Document {
			get {
				// Null when no page is assigned; otherwise the current page's container, which may
				// itself be null.
				if ((this.page == null)) {
					return null;
				}
				return this.page.Container;
			}
		}
		
		/// <summary>
		/// Displays a page of the set of data this model view was created from.
		/// </summary>
		public SortableItemList10 page {
			// Document and the parameterless EnsurePages, EnsureSnapshot and BeginLoad methods
			// take their paging values from this page's Container.
			get {
				return this.currentPage;
			}
			set {
				this.currentPage = value;
			}
		}
		
		public ContentMode DisplayMode {
			get {
				return ((ContentMode)(this.GetValue(DisplayModeProperty)));
			}
			set {
				this.SetValue(DisplayModeProperty, value);
			}
		}
		
		public bool IsHidden13 {
			get {
				return false;
			}
		}
		
		/// <summary>
		/// FileId returns the record's own Label while UseEntityValue is true, so this write
		/// changes the record only when UseEntityValue is false and FileIdProperty holds a
		/// different value.
		/// </summary>
		public void CommitFileId() {
			((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord12)(this.entity)).Label = this.FileId;
		}
		
		public bool IsLoading {
			get {
				return this.isLoading;
			}
			// Setting true also raises the static IsGlobalLoading. Setting false leaves it as is.
			set {
				this.isLoading = value;
				if (value) {
					IsGlobalLoading = true;
				}
			}
		}
		
		/// <summary>
		/// With no record, the getter returns true and the setter does nothing; with a record, both
		/// map straight onto its IsHidden flag.
		/// </summary>
		public bool IsVisible {
			get {
				if ((this.Entity == null)) {
					return true;
				}
				return this.Entity.IsHidden;
			}
			set {
				if ((this.Entity != null)) {
					((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(this.Entity)).IsHidden = value;
				}
			}
		}
		
		/// <summary>
		/// Maps onto the record's IsPinned flag. With no record it reads true and writes are
		/// dropped. FileId checks it to choose between the record's Label and the FileIdProperty
		/// value.
		/// </summary>
		public bool UseEntityValue {
			get {
				if ((this.Entity == null)) {
					return true;
				}
				return ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(this.Entity)).IsPinned;
			}
			set {
				if ((this.Entity != null)) {
					((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(this.Entity)).IsPinned = value;
				}
			}
		}
		
		public bool IsSelected {
			get {
				return ((bool)(this.GetValue(IsSelectedProperty)));
			}
			set {
				this.SetValue(IsSelectedProperty, value);
			}
		}
		
		/// <summary>
		/// The getter reads the field directly, so unlike Entity it does no lookup by entityKey and
		/// needs a record to be held. The setter writes the record first and then copies the value
		/// into IsDirtyProperty so bindings see it.
		/// </summary>
		public bool IsDirty {
			get {
				return this.entity.IsDirty;
			}
			set {
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(this.entity)).IsDirty = value;
				this.SetValue(IsDirtyProperty, value);
			}
		}
		
		/// <summary>
		/// Registered read-only, so only code holding this key can set the value; otherwise
		/// Identifier returns this default string.
		/// </summary>
		protected static readonly System.Windows.DependencyPropertyKey IdentifierProperty = System.Windows.DependencyProperty.RegisterReadOnly(
				"Identifier", typeof(string), typeof(FileItemDto), new System.Windows.UIPropertyMetadata("FileCustomAudioStream"));
		
		public static readonly System.Windows.DependencyProperty DisplayModeProperty = System.Windows.DependencyProperty.Register(
				"DisplayMode", typeof(ContentMode), typeof(FileItemDto), new System.Windows.UIPropertyMetadata(ContentMode.Normal));
		
		private System.Collections.Generic.List<System.WeakReference> observers = new System.Collections.Generic.List<System.WeakReference>();
		
		/// <summary>
		/// Held weakly so that this item does not keep its provider alive.
		/// </summary>
		private System.WeakReference ownerRef = null;
		
		private SortableItemList10 currentPage = null;
		
		/// <summary>
		/// Custom, set this object to tag anything to this model view.
		/// </summary>
		public object Tag = null;
		
		/// <summary>
		/// Per-instance flag. Create raises it, and every AttachEntity clears it at the end.
		/// </summary>
		private bool isLoading = false;
		
		/// <summary>
		/// Shared by every FileItemDto; an instance finishing an attach leaves it as it was.
		/// </summary>
		public static bool IsGlobalLoading = false;
		
		/// <summary>
		/// One delegate instance is built in the constructor and reused, so the -= in the Entity
		/// setter removes exactly the handler that += added.
		/// </summary>
		private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
		
		/// <summary>
		/// Holds only an AudioEntity or null, because the Entity setter stores no other record
		/// type.
		/// </summary>
		private GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity entity = null;

        /// <summary>
        /// True only while AttachEntity clears FileIdProperty. During that time the Entity getter
        /// skips its lookup by entityKey.
        /// </summary>
        private bool isClearing = false;
        /// <summary>
        /// Last Label copied from a held record. It is kept when the record is released, so Entity
        /// and FileId can find the record again through Owner.FindById.
        /// </summary>
        private string entityKey = null;

		/// <summary>
		/// Set by each BeginLoadPages and BeginLoadSnapshot call that gets past the cache check.
		/// Both End methods marshal to it, so the dispatcher from the latest such call is the one
		/// used.
		/// </summary>
		private System.Windows.Threading.Dispatcher loadDispatcher = null;

		/// <summary>
		/// Set by EndLoadPages. The background pages load reads it under the lock to decide whether
		/// to skip its work.
		/// </summary>
		private bool pagesLoaded = false;

		/// <summary>
		/// Set by EndLoadSnapshot. The background snapshot load reads it under the lock, in the
		/// same way as pagesLoaded.
		/// </summary>
		private bool snapshotLoaded = false;

		public static readonly System.Windows.DependencyProperty IsSelectedProperty = System.Windows.DependencyProperty.Register(
				"IsSelected", typeof(bool), typeof(FileItemDto), new System.Windows.UIPropertyMetadata(false));
		
		public static readonly System.Windows.DependencyProperty IsDirtyProperty = System.Windows.DependencyProperty.Register(
				"IsDirty", typeof(bool), typeof(FileItemDto), new System.Windows.UIPropertyMetadata(false));
		
		/// <summary>
		/// Creates the handler before any record can be attached. The record-taking constructor
		/// chains here, so the handler already exists when its Entity assignment subscribes.
		/// </summary>
		public FileItemDto() {
			_delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
        }

        /// <summary>
        /// A record that is not an AudioEntity is ignored by the Entity setter, which leaves this
        /// item with no record.
        /// </summary>
        public FileItemDto(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord12 entity) : this() {
            this.Entity = entity;
		}
		
		/// <summary>
		/// Gets the current entity backing this model view.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord12 Entity {
			get {
				// When no record is held and no clear is in progress, asks the owner for the
				// record whose key is entityKey and attaches it through the setter. A null Owner
				// or a failed lookup makes this return null.
				if ((this.entity == null)) {
                    if (!this.isClearing) {
                        GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord12 e = this.Owner?.FindById(this.entityKey);
                        if ((e != null)) {
							this.Entity = e;
						}
					}
				}
				return this.entity;
			}
			set {
				// Assigning the record already held does nothing, so AttachEntity does not run
				// again and the handler is not added twice.
				if ((value == this.entity)) {
					return;
				}
				// Unsubscribes from the old record only when it is actually replaced or released.
				if ((this.entity != null) && (value == null || value is GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity)) {
					this.entity.PropertyChanged -= _delChanged;
				}
				// Releasing the record does not call AttachEntity and leaves entityKey and
				// FileIdProperty unchanged. The next read of Entity can therefore find the same
				// record again through Owner.
				if (value == null) this.entity = null;
				// Only AudioEntity values are stored; null releases the held record, and any other
				// record leaves it and its handler unchanged.
				if ((value is GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity)) {
					this.entity = (value as GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity);
					if ((this.entity != null)) {
						this.entity.PropertyChanged += _delChanged;
                    }
                    // AttachEntity is given the record but works from this.entity, which holds the
                    // same value at this point.
                    AttachEntity(this.entity);
				}
            }
        }
		
        /// <summary>
        /// Copies the record's Label into FileIdProperty and entityKey, or clears FileIdProperty
        /// when there is no record. Dependency properties may only be touched on the object's own
        /// dispatcher thread, so work from other threads is sent there with a synchronous Invoke
        /// and is done before this method returns. Ends by clearing the instance loading flag; the
        /// global one is shared by every item, so it is left as is because other items may have
        /// raised it.
        /// </summary>
        protected void AttachEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord12 value) {
            if ((this.entity != null)) {
                System.Threading.SendOrPostCallback d = delegate(object v) {
                    this.SetValue(FileIdProperty, this.entity.Label);
                    this.entityKey = this.entity.Label;
                };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                else d(null);
            } else {
                System.Threading.SendOrPostCallback d = delegate(object v) {
                    this.isClearing = true;
                    this.ClearValue(FileIdProperty);
                    this.isClearing = false;
                };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
                else d(null);
            }
            this.IsLoading = false;
        }
        #region NotifyPropertyChange
		
		private System.ComponentModel.PropertyChangingEventHandler propertyChanging;
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging {
            add {
                System.ComponentModel.PropertyChangingEventHandler oldHandler;
                System.ComponentModel.PropertyChangingEventHandler newHandler;
                // Lock-free subscribe: builds the combined delegate from a snapshot of the field
                // and swaps it in only if the field still holds that snapshot, retrying otherwise.
                // This keeps concurrent adds and removes from being lost.
                do {
                    oldHandler = this.propertyChanging;
                    newHandler = ((System.ComponentModel.PropertyChangingEventHandler)(System.Delegate.Combine(oldHandler, value)));
                }
                    while ((System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, newHandler, oldHandler) != oldHandler));
            }
            remove {
                System.ComponentModel.PropertyChangingEventHandler oldHandler;
                System.ComponentModel.PropertyChangingEventHandler newHandler;
                // Same retry loop as add. Removing a handler that is not subscribed leaves the
                // invocation list unchanged.
                do {
                    oldHandler = this.propertyChanging;
                    newHandler = ((System.ComponentModel.PropertyChangingEventHandler)(System.Delegate.Remove(oldHandler, value)));
                }
                    while ((System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, newHandler, oldHandler) != oldHandler));
            }
        }

		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler oldHandler;
                System.ComponentModel.PropertyChangedEventHandler newHandler;
                // Same compare-and-swap loop as the PropertyChanging accessors.
                do {
                    oldHandler = this.propertyChanged;
                    newHandler = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(oldHandler, value)));
                }
                    while ((System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, newHandler, oldHandler) != oldHandler));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler oldHandler;
                System.ComponentModel.PropertyChangedEventHandler newHandler;
                do {
                    oldHandler = this.propertyChanged;
                    newHandler = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(oldHandler, value)));
                }
                    while ((System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, newHandler, oldHandler) != oldHandler));
            }
        }
		
		/// <summary>
		/// One shared args instance with an empty property name. RaisePropertyChanging sends it on
		/// every call, so listeners learn that a change is coming but not which property.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		
		protected void RaisePropertyChanging() {
			if ((this.propertyChanging != null)) {
				this.propertyChanging(this, emptyChangingArgs);
			}
		}
		
		/// <summary>
		/// The sender here is this item, whereas forwarded record events pass the record itself as
		/// sender.
		/// </summary>
		protected void RaisePropertyChanged(string propertyName) {
			if ((this.propertyChanged != null)) {
				this.propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Handles changes raised by the held record and expects the sender to be a FileRecord12. A
		/// deferred record's change is forwarded at once on the raising thread without touching
		/// FileIdProperty. Any other change goes through RaiseChangedOnDispatcher, which also keeps
		/// FileId in step with Label.
		/// </summary>
		private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord12 item = (sender as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord12);
			if (item.IsDeferred) {
				if ((this.propertyChanged != null)) {
					this.propertyChanged(sender, e);
				}
			}
			else {
				this.RaiseChangedOnDispatcher(item, e);
			}
		}
		
		/// <summary>
		/// Runs synchronously on this object's dispatcher, because FileIdProperty may only be
		/// touched there. For a Label change it copies the new Label into FileIdProperty and
		/// entityKey only when they differ; for example, FileIdProperty "a1" with Label "b2" leaves
		/// "b2" in both. It then forwards the event with the record as sender.
		/// </summary>
		protected void RaiseChangedOnDispatcher(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord12 item, System.ComponentModel.PropertyChangedEventArgs e) {
			System.Threading.SendOrPostCallback d = delegate(object v) {
				if ((e.PropertyName == "Label")) {
					if (((string)(this.GetValue(FileIdProperty)) != this.entity.Label)) {
                        this.SetValue(FileItemDto.FileIdProperty, this.entity.Label);
                        this.entityKey = this.entity.Label;
                    }
				}
                if ((this.propertyChanged != null)) {
                    this.propertyChanged(item, e);
                }
			};
			if (!this.Dispatcher.CheckAccess())
				this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null);
			else d(null);
		}
		#endregion
		
		/// <summary>
		/// Construct a new entity within this model view.
		/// </summary>
		/// <returns></returns>
		public static FileItemDto Create() {
			// Same as Create(false): builds an item around a new AudioEntity.
			return Create(false);
		}
		
		/// <summary>
		/// Construct a new entity within this model view.  If the argument is true then the entity is not added to the model view yet.  Otherwise the entity is automatically added to itself.
		/// </summary>
		/// <param name="detached">Indicates whether or not to <b>not</b> auto-add itself to the resulting instance.  True means do not auto-add.</param>
		/// <returns>The result of construction, the new model view instance.</returns>
		public static FileItemDto Create(bool detached) {
			FileItemDto m = null;
			if (!detached) {
                // A new record is made only while FileSystemSyncView is not initialized. Once it
                // is initialized, a non-detached Create throws instead.
                if (!FileSystemSyncView.IsInitialized)
                    m = new FileItemDto(new GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity());
                else throw new System.Exception("");
                // These set the new record's IsHidden and IsPinned to false. With UseEntityValue
                // false, FileId then returns FileIdProperty rather than the record's Label.
                m.IsVisible = false;
                m.UseEntityValue = false;
            } else {
                // A detached item holds no record, so IsVisible and UseEntityValue read true and
                // writes to them are dropped.
                m = new FileItemDto();
            }
            if ((m != null)) {
                // This runs after the constructor's AttachEntity has already cleared the loading
                // flag, so a new instance stays loading, and raises IsGlobalLoading, until the next
                // attach.
                m.IsLoading = true;
            }
            return m;
        }
		
		public void Initialize() {
		}

		public void Shutdown() {
		}
		
		public string FileId {
			get {
				// Runs on the dispatcher thread, through a synchronous Invoke when called from
				// another thread. With UseEntityValue true it prefers the record's Label, first
				// looking the record up by entityKey if none is held. Otherwise, or when no record
				// is found, it returns FileIdProperty. For example, a detached item with no Owner
				// falls through to FileIdProperty, whose default null makes DisplayName "FileID =
				// ".
				System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) {
					if (this.UseEntityValue) {
						if ((this.entity == null)) {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord12 e = this.Owner?.FindById(entityKey);
							if ((e != null)) {
								this.Entity = e;
							}
						}
						if ((this.entity != null)) {
							return this.entity.Label;
						}
					}
					return ((string)(this.GetValue(FileIdProperty)));
				};
				if (!this.Dispatcher.CheckAccess())
					return (string)(this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, d, null));
				else return (string)(d(null));
			}
			set {
			}
		}
		
        public ListItem CurrentNode {
            get {
                // Reuses the cached node while that node's record is not dirty. A null cache or a
                // dirty record triggers a new FindItem12 by FileId, and the result is cached even
                // when null, so a miss is retried on the next read.
                if (((this.currentNode != null) 
                                && (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(this.currentNode.Entity)).IsDirty == false))) {
                    return (this.currentNode);
                }
                this.currentNode = FileSystemSyncView.PartApplier.FindItem12(this.FileId);
                return (this.currentNode);
            }
            set {
                // While FileSystemSyncView is not initialized, the node's record is also stored on
                // the held AudioEntity. The as cast stores null for any record that is not an
                // AudioRecordAlt.
                if ((FileSystemSyncView.IsInitialized == false))
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity)(this.Entity)).CurrentNode = (value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt);
                this.currentNode = value;
            }
        }
        private ListItem currentNode = null;
		
		/// <summary>
		/// Dynamic protperty for using model views as DataSources.  Notifies observers via the INotifyPropertyChanged interface.
		/// </summary>
		public static readonly System.Windows.DependencyProperty FileIdProperty = System.Windows.DependencyProperty.Register(
				"FileId", typeof(string), typeof(FileItemDto), new System.Windows.UIPropertyMetadata(null));
		public IDocumentEntity[] Children {
			get {
				// ExtraChildren here always returns null, so this yields a one-element array
				// holding CurrentNode, which may be null. If extras were present, Union would drop
				// duplicates and keep CurrentNode first.
				if (((this.ExtraChildren == null) 
							|| (this.ExtraChildren.Length == 0))) {
					return new IDocumentEntity[] {
                            this.CurrentNode};
                } else {
					return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Union(new IDocumentEntity[] {
                            this.CurrentNode}, this.ExtraChildren));
                }
            }
        }
		/// <summary>
		/// Drops cached collections by kind, and null means both. Value19 clears pages and marks
		/// the record's pages unloaded; Value67 clears snapshot and flags the record for file
		/// reload. For example, Save(new[] { RecordKind.Value67 }) keeps pages. The record flags
		/// are set only while FileSystemSyncView is not initialized.
		/// </summary>
		public void Save(RecordKind[] kinds = null) {
			if (((kinds == null) || System.Linq.Enumerable.Contains(kinds, RecordKind.Value19))) {
				this.pages = null;
                if ((FileSystemSyncView.IsInitialized == false))
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity)(this.Entity)).IsPagesLoaded = false;
            }
			if (((kinds == null) || System.Linq.Enumerable.Contains(kinds, RecordKind.Value67))) {
				this.snapshot = null;
                if ((FileSystemSyncView.IsInitialized == false))
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity)(this.Entity)).NeedsFileReload = true;
            }
		}
		/// <summary>
		/// Does what Save with both kinds does, and also empties the record's Pages list while
		/// FileSystemSyncView is not initialized.
		/// </summary>
		public void Discard() {
			this.pages = null;
			if ((FileSystemSyncView.IsInitialized == false)) {
				((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity)(this.Entity)).IsPagesLoaded = false;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity)(this.Entity)).Pages.Clear();
			}
			this.snapshot = null;
			if ((FileSystemSyncView.IsInitialized == false)) {
				((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity)(this.Entity)).NeedsFileReload = true;
			}
		}
		
		private ColumnSorting pages = null;
		/// <summary>
		/// Built on first read by EnsurePages. The setter acts only on null, which drops the cache
		/// so that the next read rebuilds it; any other value leaves the cache as it is.
		/// </summary>
		public ColumnSorting Pages {
			get {
				if ((this.pages == null)) {
                    this.EnsurePages();
				}
				return (this.pages);
			}
			set {
				if ((value == null)) {
					this.pages = null;
				}
			}
		}
		/// <summary>
		/// Takes paging values from the current page's container when one exists. Otherwise it
		/// passes the fixed pair 20 and 50 as pageIndex and pageCount.
		/// </summary>
		public void EnsurePages() {
            if (((this.page != null)
                        && (this.page.Container != null))) {
                this.EnsurePages(this.page.Container.PageIndex
                            , this.page.Container.CurrentPageIndex
                            , false);
            } else {
                this.EnsurePages(20, 50, false);
            }
		}
		/// <summary>
		/// Without Refresh, an existing cache is kept untouched even if its paging values differ
		/// from the arguments. Otherwise the collection is created if needed; PageIndex and
		/// PageWindow both take pageIndex, and CurrentPageIndex takes pageCount, so (3, 10) gives
		/// 3, 3 and 10. Unlike EnsureSnapshot, it does not call Reload.
		/// </summary>
		public void EnsurePages(int pageIndex, int pageCount, bool Refresh) {
			if (((Refresh == false) 
						&& (this.pages != null))) {
				return;
            }
			if ((this.pages == null)) {
                this.pages = new ColumnSorting();
			}
			if ((this.pages.PageIndex != pageIndex)) {
				this.pages.PageIndex = pageIndex;
				this.pages.PageWindow = pageIndex;
			}
			if ((this.pages.CurrentPageIndex != pageCount)) {
				this.pages.CurrentPageIndex = pageCount;
            }
			// The record's Pages list becomes the item set only while FileSystemSyncView is not
			// initialized. With Refresh, the record's pages are first marked unloaded.
			if ((FileSystemSyncView.IsInitialized == false)) {
				if (Refresh) {
					((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity)(this.Entity)).IsPagesLoaded = false;
                }
                this.pages.ItemSet = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity)(this.Entity)).Pages;
            }
        }
        /// <summary>
        /// Uses the same fallback paging values as EnsurePages().
        /// </summary>
        public System.IAsyncResult BeginLoadPages(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            if (((this.page != null)
                        && (this.page.Container != null))) {
                return this.BeginLoadPages(this.page.Container.PageIndex
                            , this.page.Container.CurrentPageIndex
                            , false
                            , dispatcher
                            , callback
                            , state);
            } else {
                return this.BeginLoadPages(20
                            , 50
                            , false
                            , dispatcher
                            , callback
                            , state);
            }
        }
		public System.IAsyncResult BeginLoadPages(int pageIndex, int pageCount, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
			// When a cache exists and Refresh is false, the callback runs synchronously on the
			// caller's thread with a completed result that carries state, and the method returns
			// null rather than an IAsyncResult.
			if (((Refresh == false) 
						&& (this.pages != null))) {
				if ((callback != null)) {
					CompletedAsyncResult ar = new CompletedAsyncResult();
					ar.AsyncState = state;
					callback(ar);
				}
				return null;
            }
            // Stored for EndLoadPages, which marshals back to this dispatcher.
            this.loadDispatcher = dispatcher;
			bool pagesSkipped = false;
			// Runs on a background thread. Page and snapshot loads of the same item both lock this
			// item, so the lock makes them run one at a time.
			System.Action d = delegate() {
				this.pagesLoaded = false;
				bool wasLocked = false;
				try {
					System.Threading.Monitor.Enter(this, ref wasLocked);
					// pagesLoaded is cleared before the lock is taken, so it reads true here only
					// if an EndLoadPages ran in between. The load is then skipped, and this path
					// completes the callback in place of the BeginInvoke completion.
					if (this.pagesLoaded) {
						CompletedAsyncResult ar = new CompletedAsyncResult();
						ar.AsyncState = state;
						pagesSkipped = true;
						this.EndLoadPages(ar, callback);
						return;
					}
					// The new collection is created synchronously on the given dispatcher's
					// thread; the rest of the setup stays on the background thread.
					dispatcher.Invoke(((System.Action)(() => {
                                this.pages = new ColumnSorting();
                            })));
					if ((this.pages.PageIndex != pageIndex)) {
						this.pages.PageIndex = pageIndex;
						this.pages.PageWindow = pageIndex;
					}
					if ((this.pages.CurrentPageIndex != pageCount)) {
						this.pages.CurrentPageIndex = pageCount;
					}
					if ((FileSystemSyncView.IsInitialized == false)) {
						if (Refresh) {
							((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity)(this.Entity)).IsPagesLoaded = false;
                        }
                        this.pages.ItemSet = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity)(this.Entity)).Pages;
                    }
                } finally {
					if (wasLocked)
						System.Threading.Monitor.Exit(this);
				}
			};
			// Call asynchronously
			return d.BeginInvoke(delegate(System.IAsyncResult ar) {
					// pagesSkipped is set by the skip path inside d, so each load runs
					// EndLoadPages once either way.
					if (!pagesSkipped) this.EndLoadPages(ar, callback);
				}, state);
		}
		/// <summary>
		/// Marks the pages loaded. When called from another thread it re-enters itself on
		/// loadDispatcher with a synchronous Invoke, so Reload and the callback always run on that
		/// dispatcher.
		/// </summary>
		public void EndLoadPages(System.IAsyncResult result, System.AsyncCallback callback) {
			this.pagesLoaded = true;
			if (!this.loadDispatcher.CheckAccess()) {
				this.loadDispatcher.Invoke(new System.Threading.ThreadStart(() => {
							this.EndLoadPages(result, callback);
						}));
			}
			else {
				this.pages.Reload();
				if ((callback != null)) {
					callback(result);
				}
			}
		}
		
		private ShellDataQuery snapshot = null;
		/// <summary>
		/// Built on first read by EnsureSnapshot. The setter acts only on null, which drops the
		/// cache.
		/// </summary>
		public ShellDataQuery Snapshot {
			get {
				if ((this.snapshot == null)) {
                    this.EnsureSnapshot();
				}
				return (this.snapshot);
			}
			set {
				if ((value == null)) {
					this.snapshot = null;
				}
			}
		}
		/// <summary>
		/// Uses the same fallback paging values as EnsurePages().
		/// </summary>
		public void EnsureSnapshot() {
            if (((this.page != null)
                        && (this.page.Container != null))) {
                this.EnsureSnapshot(this.page.Container.PageIndex
                            , this.page.Container.CurrentPageIndex
                            , false);
            } else {
                this.EnsureSnapshot(20, 50, false);
            }
		}
		/// <summary>
		/// Follows the same steps as EnsurePages(int, int, bool), using the record's FileHandlers
		/// as the item set and NeedsFileReload as the refresh flag. It ends with Reload, so every
		/// call that gets past the cache check reloads the snapshot.
		/// </summary>
		public void EnsureSnapshot(int pageIndex, int pageCount, bool Refresh) {
			if (((Refresh == false) 
						&& (this.snapshot != null))) {
				return;
            }
			if ((this.snapshot == null)) {
                this.snapshot = new ShellDataQuery();
			}
			if ((this.snapshot.PageIndex != pageIndex)) {
				this.snapshot.PageIndex = pageIndex;
				this.snapshot.PageWindow = pageIndex;
			}
			if ((this.snapshot.CurrentPageIndex != pageCount)) {
				this.snapshot.CurrentPageIndex = pageCount;
            }
			if ((FileSystemSyncView.IsInitialized == false)) {
				if (Refresh) {
					((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity)(this.Entity)).NeedsFileReload = true;
                }
                this.snapshot.ItemSet = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity)(this.Entity)).FileHandlers;
			}
            this.snapshot.Reload();
		}
        public System.IAsyncResult BeginLoadSnapshot(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            if (((this.page != null)
                        && (this.page.Container != null))) {
                return this.BeginLoadSnapshot(this.page.Container.PageIndex
                            , this.page.Container.CurrentPageIndex
                            , false
                            , dispatcher
                            , callback
                            , state);
            } else {
                return this.BeginLoadSnapshot(20
                            , 50
                            , false
                            , dispatcher
                            , callback
                            , state);
            }
        }
		/// <summary>
		/// Mirrors BeginLoadPages for the snapshot: the same cached shortcut that returns null, the
		/// same lock on this item and the same loadDispatcher field. A pages load and a snapshot
		/// load started with different dispatchers therefore both end on whichever dispatcher was
		/// stored last.
		/// </summary>
		public System.IAsyncResult BeginLoadSnapshot(int pageIndex, int pageCount, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
			if (((Refresh == false) 
						&& (this.snapshot != null))) {
				if ((callback != null)) {
					CompletedAsyncResult ar = new CompletedAsyncResult();
					ar.AsyncState = state;
					callback(ar);
				}
				return null;
            }
            this.loadDispatcher = dispatcher;
			bool snapshotSkipped = false;
			System.Action d = delegate() {
				this.snapshotLoaded = false;
				bool wasLocked = false;
				try {
					System.Threading.Monitor.Enter(this, ref wasLocked);
					// Same skip check as the pages load, using snapshotLoaded.
					if (this.snapshotLoaded) {
						CompletedAsyncResult ar = new CompletedAsyncResult();
						ar.AsyncState = state;
						snapshotSkipped = true;
						this.EndLoadSnapshot(ar, callback);
						return;
					}
					dispatcher.Invoke(((System.Action)(() => {
                                this.snapshot = new ShellDataQuery();
                            })));
					if ((this.snapshot.PageIndex != pageIndex)) {
						this.snapshot.PageIndex = pageIndex;
						this.snapshot.PageWindow = pageIndex;
					}
					if ((this.snapshot.CurrentPageIndex != pageCount)) {
						this.snapshot.CurrentPageIndex = pageCount;
					}
					if ((FileSystemSyncView.IsInitialized == false)) {
						if (Refresh) {
							((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity)(this.Entity)).NeedsFileReload = true;
                        }
                        this.snapshot.ItemSet = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity)(this.Entity)).FileHandlers;
                    }
                } finally {
					if (wasLocked)
						System.Threading.Monitor.Exit(this);
				}
			};
			// Call asynchronously
			return d.BeginInvoke(delegate(System.IAsyncResult ar) {
					if (!snapshotSkipped) this.EndLoadSnapshot(ar, callback);
				}, state);
		}
		/// <summary>
		/// Marshals the same way as EndLoadPages and reloads the snapshot on loadDispatcher before
		/// running the callback.
		/// </summary>
		public void EndLoadSnapshot(System.IAsyncResult result, System.AsyncCallback callback) {
			this.snapshotLoaded = true;
			if (!this.loadDispatcher.CheckAccess()) {
				this.loadDispatcher.Invoke(new System.Threading.ThreadStart(() => {
							this.EndLoadSnapshot(result, callback);
						}));
			}
			else {
				this.snapshot.Reload();
				if ((callback != null)) {
					callback(result);
				}
			}
		}
		
		/// <summary>
		/// Always null here, which limits Children to CurrentNode.
		/// </summary>
		protected GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] ExtraChildren {
			get {
				return null;
			}
		}
		public bool IsReadOnly2 {
			get {
				return true;
			}
		}
		/// <summary>
		/// Reading Pages and Snapshot builds either cache if it is missing, so this can load both.
		/// Documents from pages come first, followed by those from the snapshot.
		/// </summary>
		public IDocumentEntity[] Siblings {
			get {
				IPagedDocument[] documents = new IPagedDocument[] {
                        this.Pages};
				System.Collections.Generic.List<IDocumentEntity> retval = new System.Collections.Generic.List<IDocumentEntity>();
				foreach (IPagedDocument all in documents)
						retval.AddRange(all.GetDocuments());
				retval.AddRange(this.Snapshot.GetDocuments());
				return retval.ToArray();
			}
		}
		
		/// <summary>
		/// Our UIPropertyGroup descriptions.
		/// </summary>
		private PageHost[] filters = null;
		/// <summary>
		/// Built once and cached: two hosts, taken from FileSystemSyncView.ViewFactory when one is
		/// set and otherwise plain PageHost instances. Their Identifier strings are the set names
		/// that Select, Search, Resolve and their variants switch on. The setter only clears the
		/// cache.
		/// </summary>
		public PageHost[] Filters {
			get {
				if ((this.filters == null)) {
					System.Collections.Generic.List<PageHost> groups = new System.Collections.Generic.List<PageHost>();
					PageHost group = ((FileSystemSyncView.ViewFactory == null) ? new PageHost() : FileSystemSyncView.ViewFactory.Create());
                    group.Kind = RecordKind.Value19;
					group.ChildKind = RecordKind.Value19;
					group.Identifier = "FileCustomAudioHandlers";
					group.IsExpanded = false;
					groups.Add(group);
					group = ((FileSystemSyncView.ViewFactory == null) ? new PageHost() : FileSystemSyncView.ViewFactory.Create());
					group.Kind = RecordKind.Value67;
					group.ChildKind = RecordKind.Value10;
					group.Identifier = "FileHandlers";
					group.IsExpanded = false;
					groups.Add(group);
					this.filters = groups.ToArray();
				}
				return this.filters;
			}
			set {
				if ((value == null)) {
					this.filters = null;
				}
			}
		}
		/// <summary>
		/// Synchronous path. For the pages set, the work is bracketed by OnActivated and
		/// OnDeactivated on the page container; the snapshot set gets neither call. Paging values
		/// come from host, Refresh drops the cache first, and an unknown set name returns an empty
		/// array.
		/// </summary>
		public IDocumentEntity[] Select(PageHost host, string setName, bool Refresh) {
			switch (setName) {
				case "FileCustomAudioHandlers":
					if ((this.page != null)) {
						this.page.Container.OnActivated();
					}
					if (Refresh) {
						this.pages = null;
					}
					this.EnsurePages(host.PageIndex, host.CurrentPageIndex, Refresh);
					if ((host != null)) {
						host.DataSource = this.Pages; ;
					}
					IDocumentEntity[] items = this.Pages.GetDocuments();
					if ((this.page != null)) {
						this.page.Container.OnDeactivated();
					}
					return items;
				case "FileHandlers":
					if (Refresh) {
						this.Snapshot = null;
					}
					this.EnsureSnapshot(host.PageIndex, host.CurrentPageIndex, Refresh);
					if ((host != null)) {
						host.DataSource = this.Snapshot; ;
					}
					return this.Snapshot.GetDocuments();
			}
			return new IDocumentEntity[0];
		}
		/// <summary>
		/// Starts the background load for the named set. For the pages set it calls OnActivated
		/// without a matching OnDeactivated; Collect below deactivates without activating. An
		/// unknown set name returns null.
		/// </summary>
		public System.IAsyncResult BeginSelect(PageHost host, string setName, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
			switch (setName) {
				case "FileCustomAudioHandlers":
					if ((this.page != null)) {
						this.page.Container.OnActivated();
					}
					if (Refresh) {
						this.pages = null;
					}
					return this.BeginLoadPages(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "FileHandlers":
					if (Refresh) {
						this.Snapshot = null;
					}
					return this.BeginLoadSnapshot(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			}
			return null;
		}
		
		/// <summary>
		/// Reads whatever the named collection holds, building it through Pages or Snapshot if
		/// missing but without passing host paging values to EnsurePages.
		/// </summary>
		public IDocumentEntity[] Collect(PageHost host, string setName, bool Refresh) {
			switch (setName) {
				case "FileCustomAudioHandlers":
					if ((host != null)) {
						host.DataSource = this.Pages; ;
					}
					IDocumentEntity[] items = this.Pages.GetDocuments();
					if ((this.page != null)) {
						this.page.Container.OnDeactivated();
					}
					return items;
				case "FileHandlers":
					if ((host != null)) {
						host.DataSource = this.Snapshot; ;
					}
					return this.Snapshot.GetDocuments();
			}
            return new IDocumentEntity[0];
		}
		/// <summary>
		/// Same flow as Select, but returns every page of the collection through GetAllPages
		/// instead of its documents.
		/// </summary>
		public IPageSource[] Search(PageHost host, string setName, bool Refresh) {
			switch (setName) {
				case "FileCustomAudioHandlers":
					if ((this.page != null)) {
						this.page.Container.OnActivated();
					}
					if (Refresh) {
						this.pages = null;
					}
					this.EnsurePages(host.PageIndex, host.CurrentPageIndex, Refresh);
					if ((host != null)) {
						host.DataSource = this.Pages; ;
					}
					IPageSource[] items = this.Pages.GetAllPages();
					if ((this.page != null)) {
						this.page.Container.OnDeactivated();
					}
					return items;
				case "FileHandlers":
					if (Refresh) {
						this.Snapshot = null;
					}
					this.EnsureSnapshot(host.PageIndex, host.CurrentPageIndex, Refresh);
					if ((host != null)) {
						host.DataSource = this.Snapshot; ;
					}
					return this.Snapshot.GetAllPages();
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// Same steps as BeginSelect.
		/// </summary>
		public System.IAsyncResult BeginSearch(PageHost host, string setName, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
			switch (setName) {
				case "FileCustomAudioHandlers":
					if ((this.page != null)) {
						this.page.Container.OnActivated();
					}
					if (Refresh) {
						this.pages = null;
					}
					return this.BeginLoadPages(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "FileHandlers":
					if (Refresh) {
						this.Snapshot = null;
					}
					return this.BeginLoadSnapshot(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			}
			return null;
		}
		
		/// <summary>
		/// Counterpart of Collect that returns GetAllPages. For the pages set it ends with
		/// OnDeactivated, as Collect does.
		/// </summary>
		public IPageSource[] Lookup(PageHost host, string setName, bool Refresh) {
			switch (setName) {
				case "FileCustomAudioHandlers":
					if ((host != null)) {
						host.DataSource = this.Pages; ;
					}
					IPageSource[] items = this.Pages.GetAllPages();
					if ((this.page != null)) {
						this.page.Container.OnDeactivated();
					}
					return items;
				case "FileHandlers":
					if ((host != null)) {
						host.DataSource = this.Snapshot; ;
					}
					return this.Snapshot.GetAllPages();
			}
            return new IPageSource[0];
		}
		/// <summary>
		/// Same as Search, but returns only the active pages through GetActivePages.
		/// </summary>
		public IPageSource[] Resolve(PageHost host, string setName, bool Refresh) {
			switch (setName) {
				case "FileCustomAudioHandlers":
					if ((this.page != null)) {
						this.page.Container.OnActivated();
					}
					if (Refresh) {
						this.pages = null;
					}
					this.EnsurePages(host.PageIndex, host.CurrentPageIndex, Refresh);
					if ((host != null)) {
						host.DataSource = this.Pages; ;
					}
					IPageSource[] items = this.Pages.GetActivePages();
					if ((this.page != null)) {
						this.page.Container.OnDeactivated();
					}
					return items;
				case "FileHandlers":
					if (Refresh) {
						this.Snapshot = null;
					}
					this.EnsureSnapshot(host.PageIndex, host.CurrentPageIndex, Refresh);
					if ((host != null)) {
						host.DataSource = this.Snapshot; ;
					}
					return this.Snapshot.GetActivePages();
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// Same steps as BeginSelect and BeginSearch.
		/// </summary>
		public System.IAsyncResult BeginResolve(PageHost host, string setName, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
			switch (setName) {
				case "FileCustomAudioHandlers":
					if ((this.page != null)) {
						this.page.Container.OnActivated();
					}
					if (Refresh) {
						this.pages = null;
					}
					return this.BeginLoadPages(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "FileHandlers":
					if (Refresh) {
						this.Snapshot = null;
					}
					return this.BeginLoadSnapshot(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			}
			return null;
		}
		/// <summary>
		/// Same as Lookup, but returns GetActivePages.
		/// </summary>
		public IPageSource[] Find(PageHost host, string setName, bool Refresh) {
			switch (setName) {
				case "FileCustomAudioHandlers":
					if ((host != null)) {
						host.DataSource = this.Pages; ;
					}
					IPageSource[] items = this.Pages.GetActivePages();
					if ((this.page != null)) {
						this.page.Container.OnDeactivated();
					}
					return items;
				case "FileHandlers":
					if ((host != null)) {
						host.DataSource = this.Snapshot; ;
					}
					return this.Snapshot.GetActivePages();
			}
            return new IPageSource[0];
        }
        /// <summary>
        /// Passes PageIndex to ShiftWindowLocked when CanUndo allows, then returns the active
        /// pages. There are three outcomes: an empty array when CanUndo is false or the set name is
        /// unknown, null when ShiftWindowLocked reports no move, and otherwise the active pages.
        /// </summary>
        public IPageSource[] FindByName(string setName) {
			bool moved = true;
			switch (setName) {
				case "FileCustomAudioHandlers":
					System.Collections.Generic.List<IPageSource> list = new System.Collections.Generic.List<IPageSource>();
					if ((this.Pages.CanUndo == false)) {
						break;
					}
					this.Pages.ShiftWindowLocked(this.Pages.PageIndex, out moved);
					if ((moved == false)) {
						return null;
					}
					foreach (FileListModel pageItem in this.Pages.ActivePages) {
                        IPageSource source = pageItem;
						list.Add(source);
					}
					return (moved ? list.ToArray() : null);
				case "FileHandlers":
					list = new System.Collections.Generic.List<IPageSource>();
					if ((this.Snapshot.CanUndo == false)) {
						break;
					}
					this.Snapshot.ShiftWindowLocked(this.Snapshot.PageIndex, out moved);
					if ((moved == false)) {
						return null;
					}
					foreach (SortableItemList13 pageItem in this.Snapshot.ActivePages) {
                        IPageSource source = pageItem;
						list.Add(source);
					}
					return (moved ? list.ToArray() : null);
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// Mirrors FindByName, gated by CanRedo and passing the negated PageIndex; for example,
		/// PageIndex 3 passes -3. It has the same three outcomes.
		/// </summary>
		public IPageSource[] FindByPath(string setName) {
			bool moved = true;
			switch (setName) {
				case "FileCustomAudioHandlers":
					System.Collections.Generic.List<IPageSource> list = new System.Collections.Generic.List<IPageSource>();
					if ((this.Pages.CanRedo == false)) {
						break;
					}
					this.Pages.ShiftWindowLocked(-this.Pages.PageIndex, out moved);
					if ((moved == false)) {
						return null;
					}
					foreach (FileListModel pageItem in this.Pages.ActivePages) {
                        IPageSource source = pageItem;
						list.Add(source);
					}
					return (moved ? list.ToArray() : null);
				case "FileHandlers":
					list = new System.Collections.Generic.List<IPageSource>();
					if ((this.Snapshot.CanRedo == false)) {
						break;
					}
					this.Snapshot.ShiftWindowLocked(-this.Snapshot.PageIndex, out moved);
					if ((moved == false)) {
						return null;
					}
					foreach (SortableItemList13 pageItem in this.Snapshot.ActivePages) {
                        IPageSource source = pageItem;
						list.Add(source);
					}
					return (moved ? list.ToArray() : null);
			}
			return new IPageSource[0];
        }
        /// <summary>
        /// Marks only the record dirty, going through Entity so that a missing record is first
        /// looked up by entityKey. Unlike the IsDirty setter, it does not update IsDirtyProperty.
        /// </summary>
        public void Commit() {
            this.Entity.IsDirty = true;
		}
    }
}

#pragma warning restore 1591
