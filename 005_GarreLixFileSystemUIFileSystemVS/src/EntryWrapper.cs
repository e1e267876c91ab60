/*
 * Wraps one file record (FileRecord11) in a WPF dependency object and mirrors five of its fields
 * into dependency properties that views can bind to: Name2 as FileId, Label as ApplicationId, Size
 * as Score, Path2 as Label and IsSelected as IsChecked. The Entity setter hooks the record's
 * PropertyChanged and copies the fields in through SyncFromEntity. Later record changes come back
 * through OnEntityPropertyChanged and PropertyChangeHandler, which set only the values that
 * differ. Writes go the other way: a dependency-property callback marks the record IsDeferred and
 * sets the CLR property, whose setter class writes the record and raises IsModified and the static
 * HasPendingChanges. Work runs on the object's Dispatcher, through a synchronous Invoke when the
 * caller is on another thread, and cached keys let a released record be found again through the
 * weakly held EntryProvider.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
 	using AuditRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11;
 	public partial class EntryWrapper : System.Windows.DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
 		/// <summary>
 		/// Backed by a read-only dependency property that can only be set through
 		/// IdentifierPropertyKey; until that happens it reads the registered default.
 		/// </summary>
 		public string Identifier {
 			get {
 				return (string)GetValue(IdentifierPropertyKey.DependencyProperty);
 			}
 		}
 		/// <summary>
 		/// Reads both keys through their getters, so it may marshal to the UI thread and trigger a
 		/// lazy reload of the record; a null key stays null after ?.Trim() and string.Format writes
 		/// it as empty text.
 		/// </summary>
 		public string DisplayName {
 			get {
 				return FormatDisplayName(true);
 			}
 		}
 		private string FormatDisplayName(bool detailed) {
 			return string.Format("FileID = {0}, ApplicationID = {1}", ApplicationId?.Trim(), FileId?.Trim());
 		}
 		// Settable: the library view hides the entries it takes off its groups (RemoveHiddenItems)
 		// and keeps hidden entries in its index (AddItems).
 		public bool IsHidden {
 			get {
 				return isHidden;
 			}
 			set {
 				isHidden = value;
 			}
 		}
 		private bool isHidden = false;
 		/// <summary>
 		/// Holds weak references, so the objects listed here can still be collected; the getter
 		/// hands out the instance's own list.
 		/// </summary>
 		public System.Collections.Generic.List<System.WeakReference> Observers {
 			get {
 				return observers;
 			}
 			set {
 			}
 		}
 		public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 Record {
 			get {
 				return Entity;
 			}
 			set {
 				Entity = value;
 			}
 		}
 		/// <summary>
 		/// Goes through the Entity getter, so reading the record through the interface can also
 		/// trigger the lazy reload.
 		/// </summary>
 		GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase IDocumentEntity.Record { get { return Entity; } }
 		/// <summary>
 		/// Held weakly so the wrapper does not keep its provider alive; the getter yields null when
 		/// the provider was never set, was set to null or has been collected, and lazy reloads then
 		/// find nothing.
 		/// </summary>
 		public FileLibraryViewModel.EntryProviderBase EntryProvider {
 			get {
 				return providerReference == null ? null : providerReference.Target as FileLibraryViewModel.EntryProviderBase;
 			}
 			set {
 				providerReference = new System.WeakReference(value);
 			}
 		}
 		public override string ToString() {
 			return DisplayName;
 		}
 		/// <summary>
 		/// Null while the entry belongs to no page.
 		/// </summary>
 		public IPagedDocument Document {
 			get {
 				return page != null ? page.Filter : null;
 			}
 		}
 		public SortableItemCollection page {
 			get {
 				return owningPage;
 			}
 			set {
 				owningPage = value;
 			}
 		}
 		public ContentMode Mode {
 			get {
 				return (ContentMode)GetValue(ModeProperty);
 			}
 			set {
 				SetValue(ModeProperty, value);
 			}
 		}
 		public bool IsSelectable {
 			get {
 				return false;
 			}
 		}
 		/// <summary>
 		/// FileId and ApplicationId are read through their getters, which return the record's own
 		/// Name2 and Label when IsLazyLoad is set and the dependency-property values otherwise.
 		/// </summary>
 		public void PushKeysToEntity() {
 			entity.Name2 = FileId;
 			entity.Label = ApplicationId;
 		}
 		/// <summary>
 		/// Setting true also raises the static HasPendingChanges; setting false leaves it as it is.
 		/// </summary>
 		public bool IsModified {
 			get {
 				return isModified;
 			}
 			set {
 				isModified = value;
 				if (value) HasPendingChanges = true;
 			}
 		}
 		/// <summary>
 		/// Reads and writes the record's IsHidden flag; with no record it reports true and ignores
 		/// writes.
 		/// </summary>
 		/// <summary>
		/// The record's deleted flag, by which the library view (FileLibraryViewModel) chooses its
		/// entries.
		/// </summary>
		public bool IsDeleted {
			// With no record the flag reads false and a write is dropped.
			get { return entity != null && entity.IsDeleted; }
			set { if (entity != null) entity.IsDeleted = value; }
		}
		/// <summary>
		/// The record, its provider and its deleted flag under the names the library view
		/// (FileLibraryViewModel) sets and reads them by.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 _960416491 {
			get { return Entity; }
			set { Entity = value; }
		}
		public FileLibraryViewModel.EntryProviderBase __175856770 {
			get { return EntryProvider; }
			set { EntryProvider = value; }
		}
		public bool _52993035 {
			get { return IsDeleted; }
			set { IsDeleted = value; }
		}
		/// <summary>
		/// Create sets this to false on every record it builds; with no record the getter reports
		/// true.
		/// </summary>
		public bool IsActive {
 			get {
 				return Entity != null ? Entity.IsHidden : true;
 			}
 			set {
 				if (Entity != null) Entity.IsHidden = value;
 			}
 		}
 		/// <summary>
 		/// Maps to the record's IsPinned; with no record it reports true, so the five mirrored
 		/// getters try a reload first. The getter goes through Entity, which may already reload the
 		/// record itself.
 		/// </summary>
 		public bool IsLazyLoad {
 			get {
 				return Entity != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsPinned : true;
 			}
 			set {
 				if (Entity != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsPinned = value;
 			}
 		}
 		public bool IsSelected {
 			get {
 				return (bool)GetValue(IsSelectedProperty);
 			}
 			set {
 				SetValue(IsSelectedProperty, value);
 			}
 		}
 		public bool NeedsRefresh {
 			get {
 				return entity.NeedsRefresh;
 			}
 			// The flag is written to the record and also mirrored into NeedsRefreshProperty so
 			// that bindings see it; the getter reads only the record.
 			set {
 				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entity).NeedsRefresh = value;
 				SetValue(NeedsRefreshProperty, value);
 			}
 		}
 		private System.Collections.Generic.List<System.WeakReference> observers = new System.Collections.Generic.List<System.WeakReference>();
 		private System.WeakReference providerReference = null;
 		private SortableItemCollection owningPage = null;
 		public object Tag = null;
 		private bool isModified = false;
 		/// <summary>
 		/// One delegate instance is kept so that the -= in the Entity setter removes exactly the
 		/// delegate that += added.
 		/// </summary>
 		private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
 		private GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 entity = null;
 		/// <summary>
 		/// True while SyncFromEntity clears values; clearing Score, Label or IsChecked fires their
 		/// callbacks, which read Entity, and this stops that read from reloading a record in the
 		/// middle of a clear.
 		/// </summary>
 		private bool isClearing = false;
 		/// <summary>
 		/// Keys saved at the last sync or record change; FindEntry gets them when the record has to
 		/// be looked up again.
 		/// </summary>
 		private string cachedFileId = null;
 		private string cachedApplicationId = null;
 		/// <summary>
 		/// Node caches for FileNode and FolderNode, refetched once their own record reports
 		/// NeedsRefresh.
 		/// </summary>
 		private FileChangeWrapper fileNode = null;
 		private FileRecord3 folderNode = null;
 		private PageHost[] filters = null;
 		public EntryWrapper() {
 			// Created once per instance so every hook and unhook in the Entity setter uses the
 			// same handler.
 			_delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
 		}
 		public EntryWrapper(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 entity) : this() {
 			Entity = entity;
 		}
 		public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 Entity {
 			get {
 				// Lazy reload: with keys "a" and "b" cached and no record held, reading Entity
 				// calls FindEntry("a", "b"), and a hit is assigned through the setter so it is
 				// hooked and synced.
 				if (entity == null && !isClearing) {
 					GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 loaded = EntryProvider?.FindEntry(cachedFileId, cachedApplicationId);
 					if (loaded != null) Entity = loaded;
 				}
 				return entity;
 			}
 			// The old handler is removed before the new record is hooked, so one record never
 			// raises into this wrapper twice. Only an AuditRecord is taken before the sync view is
 			// initialized, and only a ColumnDescriptor after; null releases the record, and a
 			// value of another type leaves the field and its handler as they were.
 			set {
 				// Returns at once for the same record, so the handler is not hooked twice and the
 				// sync is not repeated.
 				if (value == entity) return;
 				if (entity != null && (value == null || (FileSystemSyncView.IsInitialized ? value is GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor : value is AuditRecord))) entity.PropertyChanged -= _delChanged;
 				if (value == null) entity = null;
 				if (!FileSystemSyncView.IsInitialized) {
 					if (value is AuditRecord) {
 						entity = value;
 						if (entity != null) entity.PropertyChanged += _delChanged;
 						SyncFromEntity(entity);
 					}
 				} else {
 					if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor) {
 						entity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor;
 						if (entity != null) entity.PropertyChanged += _delChanged;
 						SyncFromEntity(entity);
 					}
 				}
 			}
 		}
 		/// <summary>
 		/// Reads the entity field rather than the parameter. Each SetValue for Score, Label or
 		/// IsChecked fires a callback that writes back through a setter class, but the value
 		/// already equals the record's, so nothing is written.
 		/// </summary>
 		protected void SyncFromEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 value) {
 			System.Threading.SendOrPostCallback callback;
 			if (entity != null) {
 				callback = new System.Threading.SendOrPostCallback((object state) => {
 					SetValue(FileIdProperty, entity.Name2);
 					cachedFileId = entity.Name2;
 					SetValue(ApplicationIdProperty, entity.Label);
 					cachedApplicationId = entity.Label;
 					SetValue(ScoreProperty, entity.Size);
 					SetValue(LabelProperty, entity.Path2);
 					SetValue(IsCheckedProperty, entity.IsSelected);
 				} );
 				// Invoke is synchronous, so the values are in place when this returns; new
 				// object[1] passes a single null state to the callback.
 				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[1]); else callback.Invoke(null);
 			} else {
 				callback = new System.Threading.SendOrPostCallback((object state) => {
 					isClearing = true;
 					ClearValue(FileIdProperty);
 					ClearValue(ApplicationIdProperty);
 					ClearValue(ScoreProperty);
 					ClearValue(LabelProperty);
 					ClearValue(IsCheckedProperty);
 					isClearing = false;
 				} );
 				// Same marshalling as the load branch, so clearing has finished before IsModified
 				// is reset below.
 				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[1]); else callback.Invoke(null);
 			}
 			// IsModified is reset after loading. HasPendingChanges is static and shared by every
 			// wrapper, so it is left as is because other wrappers may have raised it.
 			IsModified = false;
 		}
 		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
 		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
 		protected void OnPropertyChanging() {
 			if (PropertyChanging != null) PropertyChanging(this, emptyChangingArgs);
 		}
 		protected void OnPropertyChanged(string propertyName) {
 			if (PropertyChanged != null) PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
 		}
 		/// <summary>
 		/// IsDeferred is set by the dependency-property callbacks while this wrapper writes the
 		/// record; the property already holds the value, so the event is only passed on. Otherwise
 		/// the values are copied over on the UI thread first. Listeners receive the record, not the
 		/// wrapper, as sender.
 		/// </summary>
 		private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
 			GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 source = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11;
 			if (source.IsDeferred) {
 				if (PropertyChanged != null) PropertyChanged(sender, e);
 			} else DispatchPropertyChanged(source, e);
 		}
 		/// <summary>
 		/// Packs the record and arguments into a handler object so the copy can run on the UI
 		/// thread; the call blocks until it has run.
 		/// </summary>
 		protected void DispatchPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 sourceEntity, System.ComponentModel.PropertyChangedEventArgs e) {
 			EntryWrapper.PropertyChangeHandler handler = new EntryWrapper.PropertyChangeHandler();
 			handler.sourceEntity = sourceEntity;
 			handler.eventArgs = e;
 			handler.owner = this;
 			System.Threading.SendOrPostCallback callback = new System.Threading.SendOrPostCallback(handler.OnEntityChanged);
 			if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[1]); else callback.Invoke(null);
 		}
 		public static EntryWrapper Create() {
 			return Create(false);
 		}
 		/// <summary>
 		/// Passing true gives a wrapper with no record, which then relies on Entity's lazy lookup
 		/// or a later assignment.
 		/// </summary>
 		public static EntryWrapper Create(bool empty) {
 			EntryWrapper item = null;
 			if (!empty) {
 				// The record type matches what the Entity setter accepts in the current state; a
 				// record of the other type would be ignored and leave the wrapper empty.
 				if (!FileSystemSyncView.IsInitialized) item = new EntryWrapper(new AuditRecord()); else item = new EntryWrapper(new GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor());
 				// Clears the record's IsHidden and IsPinned flags; with IsLazyLoad false the
 				// mirrored getters return the dependency-property values rather than reading the
 				// record.
 				item.IsActive = false;
 				item.IsLazyLoad = false;
 			} else item = new EntryWrapper();
 			if (item != null) {
 				// Every wrapper made here, empty ones too, starts modified, which also raises
 				// HasPendingChanges.
 				item.IsModified = true;
 			}
 			return item;
 		}
 		public void Activate() {
 		}
 		public void Deactivate() {
 		}
 		/// <summary>
 		/// With IsLazyLoad true the record's Name2 is returned, after a reload if needed. If there
 		/// is still no record, or IsLazyLoad is false, the getter falls back to FileIdProperty,
 		/// which holds the value from the last sync or record change.
 		/// </summary>
 		public string FileId {
 			get {
 				System.Windows.Threading.DispatcherOperationCallback callback = new System.Windows.Threading.DispatcherOperationCallback((object state) => {
 					if (IsLazyLoad) {
 						if (entity == null) {
 							GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 loaded = EntryProvider?.FindEntry(cachedFileId, cachedApplicationId);
 							if (loaded != null) Entity = loaded;
 						}
 						if (entity != null) return entity.Name2;
 					}
 					return (string)GetValue(FileIdProperty);
 				} );
 				if (!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
 				else return (string)callback.Invoke(null);
 			}
 			set {
 			}
 		}
 		/// <summary>
 		/// Follows the same path as FileId, reading Label from the record or ApplicationIdProperty
 		/// as the fallback.
 		/// </summary>
 		public string ApplicationId {
 			get {
 				System.Windows.Threading.DispatcherOperationCallback callback = new System.Windows.Threading.DispatcherOperationCallback((object state) => {
 					if (IsLazyLoad) {
 						if (entity == null) {
 							GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 loaded = EntryProvider?.FindEntry(cachedFileId, cachedApplicationId);
 							if (loaded != null) Entity = loaded;
 						}
 						if (entity != null) return entity.Label;
 					}
 					return (string)GetValue(ApplicationIdProperty);
 				} );
 				if (!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
 				else return (string)callback.Invoke(null);
 			}
 			set {
 			}
 		}
 		/// <summary>
 		/// Follows the same path as FileId, reading the record's Size or ScoreProperty.
 		/// </summary>
 		public System.Nullable<double> Score {
 			get {
 				System.Windows.Threading.DispatcherOperationCallback callback = new System.Windows.Threading.DispatcherOperationCallback((object state) => {
 					if (IsLazyLoad) {
 						if (entity == null) {
 							GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 loaded = EntryProvider?.FindEntry(cachedFileId, cachedApplicationId);
 							if (loaded != null) Entity = loaded;
 						}
 						if (entity != null) return entity.Size;
 					}
 					return (System.Nullable<double>)GetValue(ScoreProperty);
 				} );
 				if (!this.Dispatcher.CheckAccess()) return (System.Nullable<double>)this.Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
 				else return (System.Nullable<double>)callback.Invoke(null);
 			}
 			set {
 				// The setter object carries the value and the owner into the UI-thread callback;
 				// ApplyScore reads its own field and ignores the argument passed with it.
 				EntryWrapper.ScoreSetter setter = new EntryWrapper.ScoreSetter();
 				setter.value = value;
 				setter.owner = this;
 				System.Threading.SendOrPostCallback callback = new System.Threading.SendOrPostCallback(setter.ApplyScore);
 				// Only the record is written here; ScoreProperty follows if the record raises a
 				// Size change, through PropertyChangeHandler.
 				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[]{setter.value}); else callback.Invoke(setter.value);
 			}
 		}
 		public string Label {
 			get {
 				System.Windows.Threading.DispatcherOperationCallback callback = new System.Windows.Threading.DispatcherOperationCallback((object state) => {
 					if (IsLazyLoad) {
 						if (entity == null) {
 							GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 loaded = EntryProvider?.FindEntry(cachedFileId, cachedApplicationId);
 							if (loaded != null) Entity = loaded;
 						}
 						if (entity != null) return entity.Path2;
 					}
 					return (string)GetValue(LabelProperty);
 				} );
 				if (!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
 				else return (string)callback.Invoke(null);
 			}
 			set {
 				// Mirrors the Score setter: only Path2 on the record is written, and LabelProperty
 				// follows through a record change event.
 				EntryWrapper.LabelSetter setter = new EntryWrapper.LabelSetter();
 				setter.value = value;
 				setter.owner = this;
 				System.Threading.SendOrPostCallback callback = new System.Threading.SendOrPostCallback(setter.ApplyLabel);
 				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[]{setter.value}); else callback.Invoke(setter.value);
 			}
 		}
 		public System.Nullable<bool> IsChecked {
 			get {
 				System.Windows.Threading.DispatcherOperationCallback callback = new System.Windows.Threading.DispatcherOperationCallback((object state) => {
 					if (IsLazyLoad) {
 						if (entity == null) {
 							GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 loaded = EntryProvider?.FindEntry(cachedFileId, cachedApplicationId);
 							if (loaded != null) Entity = loaded;
 						}
 						if (entity != null) return entity.IsSelected;
 					}
 					return (System.Nullable<bool>)GetValue(IsCheckedProperty);
 				} );
 				if (!this.Dispatcher.CheckAccess()) return (System.Nullable<bool>)this.Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
 				else return (System.Nullable<bool>)callback.Invoke(null);
 			}
 			set {
 				// Mirrors the Score setter for the record's IsSelected flag.
 				EntryWrapper.FlagSetter setter = new EntryWrapper.FlagSetter();
 				setter.value = value;
 				setter.owner = this;
 				System.Threading.SendOrPostCallback callback = new System.Threading.SendOrPostCallback(setter.ApplyFlag);
 				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(callback, System.Windows.Threading.DispatcherPriority.Background, new object[]{setter.value}); else callback.Invoke(setter.value);
 			}
 		}
 		public FileChangeWrapper FileNode {
 			get {
 				// The cached node is returned until its own record reports NeedsRefresh; then it
 				// is looked up again in TaskTree by the current FileId, which may itself reload
 				// this wrapper's record.
 				if (fileNode != null && !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileNode.Entity).NeedsRefresh) return fileNode; else {
 					fileNode = FileSystemSyncView.TaskTree.FindItem(FileId);
 					return fileNode;
 				}
 			}
 			set {
 				// The record's link type depends on the sync view state; the as casts give null
 				// when the node's entity is not the expected type.
 				if (!FileSystemSyncView.IsInitialized) Entity.FileNode = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8; else (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor).FileNode = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord;
 				fileNode = value;
 			}
 		}
 		public FileRecord3 FolderNode {
 			get {
 				// Same caching as FileNode, refetched from LinkTree by ApplicationId once the
 				// node's record reports NeedsRefresh.
 				if (folderNode != null && !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)folderNode.DataContext).NeedsRefresh) return folderNode; else {
 					folderNode = FileSystemSyncView.LinkTree.GetPageItem(ApplicationId);
 					return folderNode;
 				}
 			}
 			set {
 				// The record's link is only written after initialization; before that only the
 				// cached node changes.
 				if (FileSystemSyncView.IsInitialized) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor).FolderNode = value.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23;
 				folderNode = value;
 			}
 		}
 		public IDocumentEntity[] Children {
 			get {
 				IDocumentEntity[] items;
 				// Either slot may hold null when a lookup finds nothing.
 				if (ExtraChildren == null || ExtraChildren.Length == 0) {
 					items = new IDocumentEntity[2];
 					items[0] = FileNode;
 					items[1] = FolderNode;
 					return items;
 				} else {
 					items = new IDocumentEntity[2];
 					items[0] = FileNode;
 					items[1] = FolderNode;
 					// Union removes duplicates and keeps the first occurrence, so a node already
 					// in the two slots is not repeated.
 					return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Union(items, ExtraChildren));
 				}
 			}
 		}
 		public void Save(RecordKind[] kinds = null) {
 		}
 		public void Discard() {
 		}
 		protected IDocumentEntity[] ExtraChildren {
 			get {
 				return null;
 			}
 		}
 		public bool IsReadOnly2 {
 			get {
 				return false;
 			}
 		}
 		public IDocumentEntity[] Siblings {
 			get {
 				return new IDocumentEntity[0];
 			}
 		}
 		/// <summary>
 		/// Created empty on first read. Setting null drops the array so the
 		/// next read makes a fresh one.
 		/// </summary>
 		public PageHost[] Filters {
 			get {
 				if (filters == null) {
 					filters = new PageHost[0];
 				}
 				return filters;
 			}
 			set {
 				filters = value;
 			}
 		}
 		/// <summary>
 		/// Every query member returns an empty array, and each Begin member returns null.
 		/// </summary>
 		public IDocumentEntity[] Select(PageHost view, string filter, bool Refresh) {
 			return new IDocumentEntity[0];
 		}
 		public System.IAsyncResult BeginSelect(PageHost view, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
 			return null;
 		}
 		public IDocumentEntity[] Collect(PageHost view, string filter, bool Refresh) {
 			return new IDocumentEntity[0];
 		}
 		public IPageSource[] Search(PageHost view, string filter, bool Refresh) {
 			return new IPageSource[0];
 		}
 		public System.IAsyncResult BeginSearch(PageHost view, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
 			return null;
 		}
 		public IPageSource[] Lookup(PageHost view, string filter, bool Refresh) {
 			return new IPageSource[0];
 		}
 		public IPageSource[] Resolve(PageHost view, string filter, bool Refresh) {
 			return new IPageSource[0];
 		}
 		public System.IAsyncResult BeginResolve(PageHost view, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
 			return null;
 		}
 		public IPageSource[] Find(PageHost view, string filter, bool Refresh) {
 			return new IPageSource[0];
 		}
 		public IPageSource[] FindByName(string filter) {
 			return new IPageSource[0];
 		}
 		public IPageSource[] FindByPath(string filter) {
 			return new IPageSource[0];
 		}
 		public void Commit() {
 			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).NeedsRefresh = true;
 		}
 		protected static readonly System.Windows.DependencyPropertyKey IdentifierPropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(EntryWrapper), new System.Windows.UIPropertyMetadata("FileLibraryHandler"));
 		public static readonly System.Windows.DependencyProperty ModeProperty = System.Windows.DependencyProperty.Register("Mode", typeof(ContentMode), typeof(EntryWrapper), new System.Windows.UIPropertyMetadata(ContentMode.Normal));
 		/// <summary>
 		/// Static and shared by every wrapper; the setter classes and IsModified set it to true.
 		/// </summary>
 		public static bool HasPendingChanges = false;
 		public static readonly System.Windows.DependencyProperty IsSelectedProperty = System.Windows.DependencyProperty.Register("IsSelected", typeof(bool), typeof(EntryWrapper), new System.Windows.UIPropertyMetadata(false));
 		public static readonly System.Windows.DependencyProperty NeedsRefreshProperty = System.Windows.DependencyProperty.Register("NeedsRefresh", typeof(bool), typeof(EntryWrapper), new System.Windows.UIPropertyMetadata(false));
 		/// <summary>
 		/// One instance is reused for every PropertyChanging event, since it carries no per-call
 		/// data.
 		/// </summary>
 		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
 		public static readonly System.Windows.DependencyProperty FileIdProperty = System.Windows.DependencyProperty.Register("FileId", typeof(string), typeof(EntryWrapper), new System.Windows.UIPropertyMetadata(null));
 		public static readonly System.Windows.DependencyProperty ApplicationIdProperty = System.Windows.DependencyProperty.Register("ApplicationId", typeof(string), typeof(EntryWrapper), new System.Windows.UIPropertyMetadata(null));
 		/// <summary>
 		/// Example: a binding sets Score to 4.0; the callback marks the record deferred, item.Score
 		/// writes Size = 4.0 through ApplyScore, any record event is passed on as it is, and the
 		/// flag is cleared. With no record the value stays only in the property.
 		/// </summary>
 		public static readonly System.Windows.DependencyProperty ScoreProperty = System.Windows.DependencyProperty.Register("Score", typeof(System.Nullable<double>), typeof(EntryWrapper), new System.Windows.UIPropertyMetadata(default(System.Nullable<double>), new System.Windows.PropertyChangedCallback((System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) => {
 			EntryWrapper item = obj as EntryWrapper;
 			if (item.Entity == null) return;
 			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
 			item.Score = (System.Nullable<double>)e.NewValue;
 			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
 		} )));
 		/// <summary>
 		/// Same round trip as Score, writing Path2 through LabelSetter.
 		/// </summary>
 		public static readonly System.Windows.DependencyProperty LabelProperty = System.Windows.DependencyProperty.Register("Label", typeof(string), typeof(EntryWrapper), new System.Windows.UIPropertyMetadata(null, new System.Windows.PropertyChangedCallback((System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) => {
 			EntryWrapper item = obj as EntryWrapper;
 			if (item.Entity == null) return;
 			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
 			item.Label = (string)e.NewValue;
 			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
 		} )));
 		/// <summary>
 		/// Same round trip as Score, writing IsSelected through FlagSetter.
 		/// </summary>
 		public static readonly System.Windows.DependencyProperty IsCheckedProperty = System.Windows.DependencyProperty.Register("IsChecked", typeof(System.Nullable<bool>), typeof(EntryWrapper), new System.Windows.UIPropertyMetadata(default(System.Nullable<bool>), new System.Windows.PropertyChangedCallback((System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) => {
 			EntryWrapper item = obj as EntryWrapper;
 			if (item.Entity == null) return;
 			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
 			item.IsChecked = (System.Nullable<bool>)e.NewValue;
 			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
 		} )));
 		/// <summary>
 		/// Carries one record change onto the UI thread and copies the changed field into its
 		/// dependency property.
 		/// </summary>
 		private sealed class PropertyChangeHandler {
 			public EntryWrapper owner;
 			public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 sourceEntity;
 			public System.ComponentModel.PropertyChangedEventArgs eventArgs;
 			public PropertyChangeHandler() {
 			}
 			/// <summary>
 			/// Each property is compared before it is set, so its callback (which writes back to
 			/// the record) fires only on a real change. Name2 and Label also refresh the cached
 			/// keys, and any other or null name is only forwarded.
 			/// </summary>
 			public void OnEntityChanged(object state) {
 				string name = eventArgs.PropertyName;
 				if (name != null) {
 					switch (name) {
 					case "Name2":
 						if ((string)owner.GetValue(EntryWrapper.FileIdProperty) != owner.entity.Name2) {
 							owner.SetValue(EntryWrapper.FileIdProperty, owner.entity.Name2);
 							owner.cachedFileId = owner.entity.Name2;
 						}
 						break;
 					case "Label":
 						if ((string)owner.GetValue(EntryWrapper.ApplicationIdProperty) != owner.entity.Label) {
 							owner.SetValue(EntryWrapper.ApplicationIdProperty, owner.entity.Label);
 							owner.cachedApplicationId = owner.entity.Label;
 						}
 						break;
 					case "Size":
 						if ((System.Nullable<double>)owner.GetValue(EntryWrapper.ScoreProperty) != owner.entity.Size) {
 							owner.SetValue(EntryWrapper.ScoreProperty, owner.entity.Size);
 						}
 						break;
 					case "Path2":
 						if ((string)owner.GetValue(EntryWrapper.LabelProperty) != owner.entity.Path2) {
 							owner.SetValue(EntryWrapper.LabelProperty, owner.entity.Path2);
 						}
 						break;
 					case "IsSelected":
 						if ((System.Nullable<bool>)owner.GetValue(EntryWrapper.IsCheckedProperty) != owner.entity.IsSelected) {
 							owner.SetValue(EntryWrapper.IsCheckedProperty, owner.entity.IsSelected);
 						}
 						break;
 					}
 				}
 				// Forwarded for every property name, with the record as sender.
 				if (owner.PropertyChanged != null) owner.PropertyChanged(sourceEntity, eventArgs);
 			}
 		}
 		private sealed class ScoreSetter {
 			public EntryWrapper owner;
 			public System.Nullable<double> value;
 			public ScoreSetter() {
 			}
 			public void ApplyScore(object state) {
 				// Differs when exactly one side is null or both hold different numbers: Size null
 				// and value 3.5 writes, while 3.5 and 3.5 leaves the record and IsModified
 				// untouched. This check also ends the record-to-property-to-record round trip.
 				if (owner.entity.Size.HasValue != value.HasValue || value.HasValue && owner.entity.Size.Value != value.Value) {
 					owner.entity.Size = value;
 					owner.IsModified = true;
 					EntryWrapper.HasPendingChanges = true;
 				}
 			}
 		}
 		private sealed class LabelSetter {
 			public EntryWrapper owner;
 			public string value;
 			public LabelSetter() {
 			}
 			public void ApplyLabel(object state) {
 				// String != compares values, so null and empty count as different and cause a
 				// write.
 				if (owner.entity.Path2 != value) {
 					owner.entity.Path2 = value;
 					owner.IsModified = true;
 					EntryWrapper.HasPendingChanges = true;
 				}
 			}
 		}
 		private sealed class FlagSetter {
 			public EntryWrapper owner;
 			public System.Nullable<bool> value;
 			public FlagSetter() {
 			}
 			public void ApplyFlag(object state) {
 				// Same three-state test as ApplyScore: null against false counts as a change,
 				// while false against false does not.
 				if (owner.entity.IsSelected.HasValue != value.HasValue || value.HasValue && owner.entity.IsSelected.Value != value.Value) {
 					owner.entity.IsSelected = value;
 					owner.IsModified = true;
 					EntryWrapper.HasPendingChanges = true;
 				}
 			}
 		}
 	}
 }
