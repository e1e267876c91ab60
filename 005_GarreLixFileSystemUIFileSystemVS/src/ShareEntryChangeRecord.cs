/*
 * Wraps a file entity (a ShareInfoB held as FileEntry18) in a WPF DependencyObject that copies the
 * entity's FileID and FileTitle into dependency properties and passes the entity's change
 * notifications on to its own listeners on the dispatcher thread. Setting Entity subscribes to the
 * entity and calls SyncEntity. While no entity is held, Entity, FileId and FileTitle try to fetch
 * one by the cached fileId through a weakly held Repository. Three lazily built paged child
 * collections (file, office and web-url items) are fed from the FileEntry18's lists, and the
 * ChildView name passed to Select, Search, Resolve and the related methods picks which one is
 * used. Most child work happens only while FileSystemSyncView.IsInitialized is false.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	using System.IO;
	using System.Windows;
	using System.Windows.Threading;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;


	public partial class ShareEntryChangeRecord : DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{

		#region Constructor

		/// <summary>
		/// Creates the one handler instance that the Entity setter both adds to and removes from
		/// the entity's PropertyChanged, so a subscription can be undone with the same delegate.
		/// </summary>
		public ShareEntryChangeRecord()
		{
			_delChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged);
		}

		/// <summary>
		/// Chains to the parameterless constructor first so _delChanged exists before the Entity
		/// setter subscribes it to the entity.
		/// </summary>
		public ShareEntryChangeRecord(ShareInfoB entity) : this()
		{
			Entity = entity;
		}

		/// <summary>
		/// Same as Create(false): a record built around a new FileEntry18.
		/// </summary>
		public static ShareEntryChangeRecord Create()
		{
			return Create(false);
		}

		/// <summary>
		/// With empty false the record wraps a new FileEntry18; with empty true it has no entity,
		/// so its properties fall back to dependency property values and the defaults of IsShown,
		/// IsEntityBacked and IsDeleted.
		/// </summary>
		public static ShareEntryChangeRecord Create(bool empty)
		{
			ShareEntryChangeRecord item = null;
			if (!empty)
			{
				// A new FileEntry18 is made only while FileSystemSyncView.IsInitialized is false;
				// once it is true, asking for a non-empty record throws.
				if (!FileSystemSyncView.IsInitialized)
					item = new ShareEntryChangeRecord(new FileEntry18());
				else
					throw new Exception("");
				// These two writes reach the new FileEntry18 because Entity is already set. With
				// IsEntityBacked false, the FileId and FileTitle getters read the dependency
				// properties rather than the entity.
				item.IsShown = false;
				item.IsEntityBacked = false;
			}
			else
			{
				item = new ShareEntryChangeRecord();
			}
			if (item != null)
			{
				// Set after construction because SyncEntity, run by the constructor, resets
				// IsModified to false. Setting it here makes every created record start as
				// modified.
				item.IsModified = true;
			}
			return item;
		}

		/// <summary>
		/// Empty hooks that subclasses can override to react to activation and deactivation.
		/// </summary>
		public virtual void OnActivated()
		{
		}

		public virtual void OnDeactivated()
		{
		}

		#endregion

		#region Properties

		private PropertyChangedEventHandler _delChanged = null;
		/// <summary>
		/// The wrapped entity, kept as its concrete FileEntry18. Both the Entity setter and
		/// SyncEntity store values through a FileEntry18 cast, so a ShareInfoB of another type
		/// never lands here.
		/// </summary>
		private FileEntry18 entity = null;

		/// <summary>
		/// The getter resolves lazily. When no entity is held it asks the Repository for the record
		/// keyed by fileId and installs it through the setter. The setter swaps the PropertyChanged
		/// subscription and resyncs the dependency properties.
		/// </summary>
		public virtual ShareInfoB Entity
		{
			get
			{
				// isClearing is true only while SyncEntity clears the dependency properties.
				// Clearing FileTitle runs its change callback, which reads Entity, and this check
				// keeps that read from starting a repository lookup in the middle of the clear.
				if (entity == null && !isClearing)
				{
					// Repository is a weak reference and FindRecord can return nothing. Either way
					// the result is null and the getter returns the still-empty field.
					ShareInfoB result = this.Repository?.FindRecord(this.fileId);
					if (result != null)
					{
						// Goes through the setter rather than the field so the found entity gets
						// subscribed and its values copied into the dependency properties.
						this.Entity = result;
					}
				}
				return this.entity;
			}
			set
			{
				// Assigning the same reference does nothing, which also keeps the handler from
				// being subscribed twice.
				if (value == this.entity) return;
				// The old entity is unsubscribed only when it is actually replaced, by null or by
				// another FileEntry18. A ShareInfoB of any other type leaves the current entity
				// and its subscription as they are.
				if (this.entity != null && (value == null || value is FileEntry18))
				{
					this.entity.PropertyChanged -= _delChanged;
				}
				// SyncEntity is reached only for a FileEntry18, so assigning null empties the
				// field but leaves the FileId and FileTitle dependency properties as they were.
				if (value == null) this.entity = null;

				// The new entity is subscribed before SyncEntity runs, so changes raised on it
				// from then on are relayed.
				if (value is FileEntry18)
				{
					entity = value as FileEntry18;
					if (this.entity != null)
					{
						this.entity.PropertyChanged += _delChanged;
					}
					SyncEntity(this.entity);
				}
			}

		}

		/// <summary>
		/// Copies the entity's FileID and FileTitle into the dependency properties and updates the
		/// fileId lookup key, or clears both properties when the value is not a FileEntry18.
		/// SetValue and ClearValue must run on the object's dispatcher thread. Dispatcher.Invoke is
		/// synchronous, so the values are in place when SyncEntity returns.
		/// </summary>
		protected virtual void SyncEntity(ShareInfoB value)
		{
			this.entity = value as FileEntry18;
			if (this.entity != null)
			{
				var update = new System.Threading.SendOrPostCallback(v =>
				{
					// FileIdProperty has no change callback. Setting FileTitleProperty does fire
					// its callback, which writes the same title back through the FileTitle setter.
					// That setter sees no difference, so IsModified is not raised.
					this.SetValue(FileIdProperty, this.entity.FileID);
					// fileId is the key that the Entity, FileId and FileTitle getters later use to
					// look the record up again once the entity reference is gone.
					this.fileId = this.entity.FileID;
					this.SetValue(FileTitleProperty, this.entity.FileTitle);
				});

				// The Background priority only orders the work on the dispatcher queue. Invoke
				// still blocks the calling thread until the update has run.
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(update, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
				else
					update(null);
			}
			else
			{
				var update = new System.Threading.SendOrPostCallback(v =>
				{
					// The flag brackets both ClearValue calls so the FileTitle callback and the
					// Entity getter do no repository lookup mid-clear. It is reset within the same
					// callback.
					this.isClearing = true;
					this.ClearValue(FileIdProperty);
					this.ClearValue(FileTitleProperty);
					this.isClearing = false;
				});

				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(update, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
				else
					update(null);
			}

			// IsModified is reset after the copy, so a freshly synced record always ends clean.
			// GlobalModified is static and shared by every record, so it is left as is because other
			// records may have raised it.
			this.IsModified = false;
		}

		#endregion

		#region Events

		/// <summary>
		/// Subscribe and unsubscribe without a lock. Each pass reads the current delegate, combines
		/// or removes the handler, and swaps the result in only if the field still holds what was
		/// read. Otherwise the pass retries with the value CompareExchange found, so a change made
		/// by another thread in between is not overwritten.
		/// </summary>
		public virtual event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				PropertyChangingEventHandler original;
				var loc = propertyChanging;
				PropertyChangingEventHandler ret;

				// loc is refreshed by each failed CompareExchange, so the next attempt starts from
				// the latest delegate rather than rereading the field.
				do ret = (original = loc) + value;
				while ((loc = System.Threading.Interlocked.CompareExchange(ref propertyChanging, ret, original)) != original);
			}
			remove
			{
				PropertyChangingEventHandler original;
				var loc = propertyChanging;
				PropertyChangingEventHandler ret;

				do ret = (original = loc) - value;
				while ((loc = System.Threading.Interlocked.CompareExchange(ref propertyChanging, ret, original)) != original);
			}
		}

		public virtual event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler original;
				var loc = propertyChanged;
				PropertyChangedEventHandler ret;

				do ret = (original = loc) + value;
				while ((loc = System.Threading.Interlocked.CompareExchange(ref propertyChanged, ret, original)) != original);
			}
			remove
			{
				PropertyChangedEventHandler original;
				var loc = propertyChanged;
				PropertyChangedEventHandler ret;

				do ret = (original = loc) - value;
				while ((loc = System.Threading.Interlocked.CompareExchange(ref propertyChanged, ret, original)) != original);
			}
		}

		/// <summary>
		/// Passes the one shared static emptyChangingArgs instance instead of allocating arguments
		/// on each call.
		/// </summary>
		protected virtual void RaisePropertyChanging()
		{
			if (this.propertyChanging != null) propertyChanging(this, emptyChangingArgs);
		}

		/// <summary>
		/// Uses this record as the sender. Entity changes relayed by OnEntityPropertyChanged and
		/// DispatchPropertyChanged use the entity as the sender instead.
		/// </summary>
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if (this.propertyChanged != null) propertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region EventListeners

		/// <summary>
		/// Entry point for the entity's own PropertyChanged. A change the view started, through the
		/// FileTitle callback that sets IsUpdatingFromView, is forwarded at once because the
		/// dependency property already holds the new value. Any other change first goes through
		/// DispatchPropertyChanged to update the dependency properties.
		/// </summary>
		private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var source = sender as ShareInfoB;
			// The sender is cast with as and used without a null check, so it is expected to be
			// the subscribed entity.
			if (source.IsUpdatingFromView)
			{
				if (this.propertyChanged != null) propertyChanged(sender, e);
			}
			else
			{
				DispatchPropertyChanged(source, e);
			}
			return;
		}

		/// <summary>
		/// Runs the relay on the dispatcher thread, synchronously, because it writes dependency
		/// properties. Each known property is copied only when its value differs. The notification
		/// is then passed on with the entity as the sender, including property names that the
		/// switch does not handle.
		/// </summary>
		protected virtual void DispatchPropertyChanged(ShareInfoB item, PropertyChangedEventArgs e)
		{
			Action relay = () =>
			{
				switch (e.PropertyName)
				{
					#region FileID
					case "FileID":
						{
							// Both sides are typed string, so != compares the text. Equal values
							// skip SetValue, which also avoids firing the FileTitle change
							// callback for no reason.
							if (this.GetValue(FileIdProperty) as string != this.entity.FileID)
							{
								SetValue(FileIdProperty, this.entity.FileID);
								// Keeps the lookup key in step with the entity's new FileID, as
								// SyncEntity does.
								this.fileId = entity.FileID;
							}
							break;
						}
					#endregion
					#region FileTitle
					case "FileTitle":
						{
							if (this.GetValue(FileTitleProperty) as string != this.entity.FileTitle)
							{
								this.SetValue(FileTitleProperty, this.entity.FileTitle);
							}
							break;
						}
					#endregion
				}
				// Forwarding happens after the dependency properties are updated, so listeners
				// that read FileId or FileTitle see the new values.
				if (this.propertyChanged != null) propertyChanged(item, e);
			};

			// CheckAccess is true on the object's own thread, where the relay runs directly. From
			// any other thread Invoke queues it at Background priority and waits for it.
			if (!this.Dispatcher.CheckAccess())
				this.Dispatcher.Invoke(relay, System.Windows.Threading.DispatcherPriority.Background, null);
			else
				relay();
		}

		#endregion

		#region DependencyProperties
		/// <summary>
		/// Read-only key. Identifier reads its DependencyProperty, and its default is
		/// "FileBrowseable".
		/// </summary>
		protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(ShareEntryChangeRecord), new UIPropertyMetadata("FileBrowseable"));

		/// <summary>
		/// Has no change callback, so edits to this property reach the entity only through
		/// SaveFileId.
		/// </summary>
		public static readonly DependencyProperty FileIdProperty = DependencyProperty.Register("FileId", typeof(string), typeof(ShareEntryChangeRecord), new UIPropertyMetadata((string)null));

		/// <summary>
		/// The callback pushes view-side title edits into the entity through the FileTitle setter.
		/// IsUpdatingFromView is raised around the write so the entity's resulting notification is
		/// forwarded directly instead of being copied back into this property.
		/// </summary>
		public static readonly DependencyProperty FileTitleProperty = DependencyProperty.Register("FileTitle", typeof(string), typeof(ShareEntryChangeRecord), new UIPropertyMetadata((string)null, new PropertyChangedCallback((obj, e) =>
		{
			var record = obj as ShareEntryChangeRecord;
			// Without an entity there is nothing to write to, and the FileTitle setter
			// dereferences the entity field.
			if (record.Entity == null) return;
			((RecordBase)record.Entity).IsUpdatingFromView = true;
			record.FileTitle = (string)e.NewValue;
			((RecordBase)record.Entity).IsUpdatingFromView = false;
		})));

		/// <summary>
		/// One shared instance, reused by every RaisePropertyChanging call on every record.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(String.Empty);

		/// <summary>
		/// This is static, so every record shares it. Setting any IsModified to true raises it, and
		/// SyncEntity leaves it as it was.
		/// </summary>
		public static bool GlobalModified = false;

		/// <summary>
		/// Only reads the value stored under IdentifierProperty, which is its default unless
		/// something sets it.
		/// </summary>
		public string Identifier
		{
			get
			{
				return ((string)base.GetValue(IdentifierProperty.DependencyProperty));
			}
		}

		/// <summary>
		/// Builds the text that ToString also returns, from the FileId property.
		/// </summary>
		public virtual string DisplayName
		{
			get
			{
				return FormatDisplayName(true);
			}
		}

		/// <summary>
		/// Trims the id before formatting. For example, a FileId of " a1 " gives "FileID = a1", and
		/// a null FileId gives "FileID = " because String.Format prints a null argument as empty
		/// text.
		/// </summary>
		private string FormatDisplayName(bool full)
		{
			return String.Format("FileID = {0}", this.FileId?.Trim());
		}

		public bool IsHidden
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Chooses its source by IsEntityBacked. An entity-backed record returns the entity's
		/// FileID, looking the entity up by fileId first if needed; otherwise it returns the
		/// dependency property. IsEntityBacked reports true when no entity can be found, so such a
		/// record still tries the repository before falling back to the property.
		/// </summary>
		public string FileId
		{
			get
			{
				var getter = new DispatcherOperationCallback(v =>
				{
					if (this.IsEntityBacked)
					{
						if (this.entity == null)
						{
							ShareInfoB result = this.Repository?.FindRecord(this.fileId);
							if (result != null) this.Entity = result;
						}
						if (this.entity != null) return this.entity.FileID;
					}
					return (string)this.GetValue(FileIdProperty);
				});

				// DispatcherOperationCallback returns object, which Invoke passes back so the
				// value can be cast to string on the calling thread.
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(getter, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
				else
					return (string)getter(null);
			}
			set
			{
			}
		}

		/// <summary>
		/// Same source choice as FileId: the entity's FileTitle when entity-backed and an entity is
		/// found, otherwise FileTitleProperty.
		/// </summary>
		public string FileTitle
		{
			get
			{
				var getter = new DispatcherOperationCallback(v =>
				{
					if (this.IsEntityBacked)
					{
						if (this.entity == null)
						{
							ShareInfoB result = this.Repository?.FindRecord(this.fileId);
							if (result != null) this.Entity = result;
						}
						if (this.entity != null) return this.entity.FileTitle;
					}
					return (string)this.GetValue(FileTitleProperty);
				});

				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(getter, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
				else
					return (string)getter(null);
			}
			// Writes the title straight to the entity on the dispatcher thread and marks the
			// record and GlobalModified as modified only when the value actually changes. It
			// requires an entity; the FileTitleProperty callback checks for one before calling it.
			set
			{
				var setter = new System.Threading.SendOrPostCallback(v =>
				{
					// Equal titles are ignored, which is what makes the write-back from SyncEntity
					// and the FileTitle callback leave IsModified unchanged.
					if (this.entity.FileTitle != value)
					{
						this.entity.FileTitle = value;
						this.IsModified = true;
						GlobalModified = true;
					}
				});

				// From another thread the setter waits for the write to finish, so the entity
				// already holds the new title when the setter returns.
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(setter, System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
				else
					setter(value);
			}
		}
		#endregion

		/// <summary>
		/// Weak references let the list hold observers without keeping them alive. The setter
		/// ignores assignments, so callers change the list's contents instead of replacing it.
		/// </summary>
		private List<WeakReference> observers = new List<WeakReference>();
		public List<WeakReference> Observers
		{
			get
			{
				return this.observers;
			}
			set
			{
			}
		}

		/// <summary>
		/// Holding the repository weakly keeps this record from keeping it alive. Once it is
		/// collected, Repository returns null and lookups find nothing.
		/// </summary>
		private WeakReference repositoryRef = null;

		/// <summary>
		/// Another name for Entity, with the same lazy lookup, subscription and sync behaviour.
		/// </summary>
		public ShareInfoB Record
		{
			get
			{
				return this.Entity;
			}
			set
			{
				this.Entity = value;
			}
		}

		/// <summary>
		/// The as cast returns null when the entity is not a RecordBase, rather than throwing.
		/// </summary>
		RecordBase IDocumentEntity.Record
		{
			get { return this.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase; }
		}

		/// <summary>
		/// The getter returns null when no repository was ever set or when the one set has been
		/// collected.
		/// </summary>
		public FileBrowserViewModel.QueryBase Repository
		{
			get
			{
				return this.repositoryRef != null ? repositoryRef.Target as FileBrowserViewModel.QueryBase : null;
			}
			// A null value is wrapped too; its Target is null, so the getter returns null.
			set
			{
				this.repositoryRef = new WeakReference(value);
			}
		}

		public override string ToString()
		{
			return this.DisplayName;
		}

		/// <summary>
		/// Returns null while no page is attached.
		/// </summary>
		public IPagedDocument Document
		{
			get
			{
				return this.page != null ? this.page.Owner : null;
			}
		}

		/// <summary>
		/// The tree node this record sits on. Its Owner supplies the page size and page index used
		/// by the parameterless load methods.
		/// </summary>
		private TreeNode page = null;
		public TreeNode Page
		{
			get
			{
				return this.page;
			}
			set
			{
				this.page = value;
			}
		}

		/// <summary>
		/// Registered under the name "ViewModeValue" to match the wrapper property, with
		/// ContentMode.Normal as its default.
		/// </summary>
		public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewModeValue", typeof(ContentMode), typeof(ShareEntryChangeRecord), new UIPropertyMetadata(ContentMode.Normal));
		public ContentMode ViewModeValue
		{
			get
			{
				return (ContentMode)GetValue(ViewModeProperty);
			}
			set
			{
				SetValue(ViewModeProperty, value);
			}
		}

		#region AppNavigators

		#region AppNavigator.Tag
		/// <summary>
		/// A free-form slot that this class never reads.
		/// </summary>
		public object Tag = null;
		#endregion

		#region .PageHome

		#region PageHome.IsBusy
		public bool IsBusy
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region PageHome.SaveFileId
		/// <summary>
		/// Copies FileId into the entity. For an entity-backed record FileId already returns the
		/// entity's FileID, so the write changes nothing. When IsEntityBacked is false it stores
		/// the FileIdProperty value, which is how edits to that property reach the entity.
		/// </summary>
		public void SaveFileId()
		{
			((ShareInfoB)this.entity).FileID = this.FileId;
		}
		#endregion

		#endregion

		#region .NavigatorType

		#region NavigatorType.IsModified
		/// <summary>
		/// Per-record flag; SyncEntity clears it after each copy and Create sets it.
		/// </summary>
		private bool isModified = false;
		/// <summary>
		/// Setting it to false changes only this record and does not lower GlobalModified.
		/// </summary>
		public bool IsModified
		{
			get
			{
				return isModified;
			}
			set
			{
				this.isModified = value;
				if(value) GlobalModified = true;
			}
		}
		#endregion

		#region NavigatorType.ItemsSource.IsShown
		/// <summary>
		/// The record's deleted flag, by which the browser view (FileBrowserViewModel) chooses its
		/// entries.
		/// </summary>
		public bool IsDeleted
		{
			// Reports false when no entity can be found, even after the lazy lookup. Writes are
			// dropped when there is no entity.
			get { return this.Entity != null && ((RecordBase)Entity).IsDeleted; }
			set { if (this.Entity != null) ((RecordBase)Entity).IsDeleted = value; }
		}

		/// <summary>
		/// Defaults to true without an entity. Create(false) sets it to false on the new entity.
		/// </summary>
		public bool IsShown
		{
			get
			{
				return this.Entity == null ? true : ((RecordBase)Entity).IsShown;
			}
			set
			{
				if(this.Entity != null) ((RecordBase)Entity).IsShown = value;
			}
		}
		#endregion

		#region NavigatorType.ItemsSource.IsEntityBacked
		/// <summary>
		/// Defaults to true without an entity. That default is what makes the FileId and FileTitle
		/// getters try a repository lookup for a record that has none.
		/// </summary>
		public bool IsEntityBacked
		{
			get
			{
				return this.Entity == null ? true : ((RecordBase)Entity).IsEntityBacked;
			}
			set
			{
				if(this.Entity != null) ((RecordBase)Entity).IsEntityBacked = value;
			}
		}
		#endregion

		#endregion

		#region .Control

		#region Control.IsSelected
		/// <summary>
		/// Held only in the dependency property, not in the entity.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(ShareEntryChangeRecord), new UIPropertyMetadata(false));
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
		#endregion

		#region Control.NeedsRefresh
		/// <summary>
		/// Guard flag read by the Entity getter; see SyncEntity.
		/// </summary>
		private bool isClearing = false;
		/// <summary>
		/// Cached lookup key for the repository, written by SyncEntity and DispatchPropertyChanged.
		/// </summary>
		private string fileId = null;
		private PropertyChangingEventHandler propertyChanging = null;
		private PropertyChangedEventHandler propertyChanged = null;
		public static readonly DependencyProperty NeedsRefreshProperty = DependencyProperty.Register("NeedsRefresh", typeof(bool), typeof(ShareEntryChangeRecord), new UIPropertyMetadata(false));
		/// <summary>
		/// The getter reads the entity, not NeedsRefreshProperty. The setter writes both, so
		/// bindings to the dependency property see values set here but not changes made on the
		/// entity directly. Both accessors require an entity.
		/// </summary>
		public bool NeedsRefresh
		{
			get
			{
				return this.entity.NeedsRefresh;
			}
			set
			{
				((RecordBase)entity).NeedsRefresh = value;

				SetValue(NeedsRefreshProperty, value);
			}
		}
		#endregion

		#region Control.Node
		/// <summary>
		/// Cached view item for this record. The Node getter replaces it when stale.
		/// </summary>
		private FileItemView node = null;
		/// <summary>
		/// The getter reuses the cached item until its DataContext, taken as a RecordBase, reports
		/// NeedsRefresh. It then looks the item up again by FileId through
		/// FileSystemSyncView.FileList.FindItem5 and caches whatever comes back, which can be null.
		/// </summary>
		public FileItemView Node
		{
			get
			{
				// A null node, or one whose data needs a refresh, falls through to a new lookup.
				if(node != null && !((RecordBase)node.DataContext).NeedsRefresh)
				{
					return this.node;
				}
				else
				{
					this.node = FileSystemSyncView.FileList.FindItem5(this.FileId);
					return this.node;
				}
			}
			set
			{
				// While FileSystemSyncView is not initialized, the item's DataContext is also
				// stored on the FileEntry18 as an AccessKeyEntry. The as cast yields null when the
				// DataContext is of another type.
				if(FileSystemSyncView.IsInitialized == false) (Record as FileEntry18).Node = value.DataContext as AccessKeyEntry;
				this.node = value;
			}
		}

		/// <summary>
		/// Node comes first, and AdditionalChildren is merged in with Union, which drops
		/// duplicates. With the default null AdditionalChildren the result is just Node.
		/// </summary>
		public virtual IDocumentEntity[] Children
		{
			get
			{
				if(AdditionalChildren == null || AdditionalChildren.Length == 0)
				{
					return new IDocumentEntity[] {
						Node
					};
				}
				else
				{
					return new IDocumentEntity[] {
						Node
					}.Union(AdditionalChildren).ToArray();
				}
			}
		}

		/// <summary>
		/// Shared by all three Begin/End pairs. Each Begin call overwrites it, so an End method
		/// posts to the dispatcher passed to the most recent Begin call of any kind.
		/// </summary>
		private Dispatcher callbackDispatcher = null;

		private PagedFileView fileItems = null;
		private bool fileItemsEnded = false;
		/// <summary>
		/// Drops the cached child views of the given kinds and marks the matching lists on the
		/// FileEntry18 as not loaded, so the next access rebuilds them. A null kinds array means
		/// all three. Value18 stands for the file items, Value37 for the office items and Value44
		/// for the web-url items, matching the Kind set on each ChildView in Filters.
		/// </summary>
		public virtual void Save(RecordKind[] kinds = null)
		{
			// Contains is the LINQ extension on the array, so duplicate kinds in the array make no
			// difference.
			if(kinds == null || kinds.Contains(RecordKind.Value18))
			{
				this.fileItems = null;
				if(FileSystemSyncView.IsInitialized == false) (Record as FileEntry18).IsFileItemsLoaded = false;
			}
			if(kinds == null || kinds.Contains(RecordKind.Value37))
			{
				this.officeItems = null;
				if(FileSystemSyncView.IsInitialized == false)
				{
					(Record as FileEntry18).IsOfficeItemsLoaded = false;
				}
			}
			if(kinds == null || kinds.Contains(RecordKind.Value44))
			{
				this.webUrlItems = null;
				if(FileSystemSyncView.IsInitialized == false)
				{
					(Record as FileEntry18).IsWebUrlItemsLoaded = false;
				}
			}
		}

		/// <summary>
		/// Like Save with every kind, but it also empties the FileEntry18's three item lists, while
		/// Save only resets their loaded flags.
		/// </summary>
		public virtual void Discard()
		{
			this.fileItems = null;
			if(FileSystemSyncView.IsInitialized == false)
			{
				(Record as FileEntry18).IsFileItemsLoaded = false;
				(Record as FileEntry18).FileItems.Clear();
			}
			this.officeItems = null;
			if(FileSystemSyncView.IsInitialized == false)
			{
				(Record as FileEntry18).IsOfficeItemsLoaded = false;
				(Record as FileEntry18).OfficeItems.Clear();
			}
			this.webUrlItems = null;
			if(FileSystemSyncView.IsInitialized == false)
			{
				(Record as FileEntry18).IsWebUrlItemsLoaded = false;
				(Record as FileEntry18).WebUrlItems.Clear();
			}
		}

		/// <summary>
		/// The getter builds the view on first read through LoadFileItems. The setter accepts only
		/// null, which drops the cached view; any other value is ignored.
		/// </summary>
		public PagedFileView FileItems
		{
			get
			{
				if(this.fileItems == null) this.LoadFileItems();
				return fileItems;
			}
			set
			{
				if(value == null) this.fileItems = value;
			}
		}

		/// <summary>
		/// Takes the page size and page index from the page owner when one is attached, and
		/// otherwise uses the fixed values 20 and 50.
		/// </summary>
		public void LoadFileItems()
		{
			if(page != null && page.Owner != null)
			{
				this.LoadFileItems(this.page.Owner.BlockSize, this.page.Owner.CurrentPageIndex, false);
			}
			else
			{
				this.LoadFileItems(20, 50, false);
			}
		}

		/// <summary>
		/// Does nothing when a view already exists and no refresh is asked for. Otherwise it
		/// creates the view if missing, sets the page size and index, and binds Source7 to the
		/// entity's FileItems list. For example, pageSize 20 and pageIndex 50 give CursorOffset 20,
		/// PrefetchPages 20 and CurrentPageIndex 50.
		/// </summary>
		public void LoadFileItems(int pageSize, int pageIndex, bool Refresh)
		{
			// With Refresh true an existing view is reused but reconfigured and rebound. Select
			// and the other callers clear the field first, so in their case a new view is built.
			if(!Refresh && this.fileItems != null) return;

			if(this.fileItems == null) this.fileItems = new PagedFileView();
			// CursorOffset and PrefetchPages are both set from pageSize and are changed together
			// only when CursorOffset differs.
			if(this.fileItems.CursorOffset != pageSize)
			{
				this.fileItems.CursorOffset = pageSize;
				this.fileItems.PrefetchPages = pageSize;
			}
			if(this.fileItems.CurrentPageIndex != pageIndex) this.fileItems.CurrentPageIndex = pageIndex;
			// Clearing IsFileItemsLoaded before rebinding marks the entity's list as not loaded,
			// so a refresh does not reuse the earlier load.
			if(FileSystemSyncView.IsInitialized == false)

			{
				if(Refresh) (Record as FileEntry18).IsFileItemsLoaded = false;
				fileItems.Source7 = (Record as FileEntry18).FileItems;
			}
		}

		/// <summary>
		/// Same default page size and page index as LoadFileItems, passed to the asynchronous
		/// overload.
		/// </summary>
		public IAsyncResult BeginLoadFileItems(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if(this.page != null && this.page.Owner != null)
			{
				return this.BeginLoadFileItems(this.page.Owner.BlockSize, this.page.Owner.CurrentPageIndex, false, dispatcher, callback, state);
			}
			else
			{
				return this.BeginLoadFileItems(20, 50, false, dispatcher, callback, state);
			}
		}

		/// <summary>
		/// An existing view without Refresh completes at once: the callback runs synchronously with
		/// a CompletedAsyncResult carrying state, and null is returned instead of an IAsyncResult.
		/// Otherwise funcAsync runs through the delegate's BeginInvoke and builds a new view, and
		/// callAsync then calls EndLoadFileItems, which reloads the view and calls the callback on
		/// callbackDispatcher.
		/// </summary>
		public IAsyncResult BeginLoadFileItems(int pageSize, int pageIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			// Callers must allow for a null return, which means the callback, if any, has already
			// run.
			if(!Refresh && this.fileItems != null)
			{
				if(callback != null)
				{
					IAsyncResult completed = new CompletedAsyncResult();
					(completed as CompletedAsyncResult).AsyncState = state;
					callback(completed);
				}
				return null;
			}
			else
			{
				// Stored before the work starts so EndLoadFileItems can post back to this
				// dispatcher.
				callbackDispatcher = dispatcher;
				bool fileItemsSkipped = false;
				var funcAsync = new Action(() =>
				{
					// The ended flag is cleared, then checked again inside lock(this). It is true
					// there only if an EndLoadFileItems ran in between, and in that case this load
					// finishes at once with a CompletedAsyncResult.
					this.fileItemsEnded = false;
					lock(this)
					{
						// fileItemsSkipped keeps callAsync from calling EndLoadFileItems a second
						// time after this early finish has already called it.
						if(this.fileItemsEnded)
						{
							IAsyncResult completed = new CompletedAsyncResult();
							(completed as CompletedAsyncResult).AsyncState = state;
							fileItemsSkipped = true;
							this.EndLoadFileItems(completed, callback);
							return;
						}
						// The new view is created on the dispatcher's thread while this worker
						// waits. The configuration that follows runs on the worker, still inside
						// the lock.
						dispatcher.Invoke(new Action(() =>
						{
							this.fileItems = new PagedFileView();
						}), new object[] { });

						// Same page size and page index setup as the synchronous LoadFileItems.
						if(this.fileItems.CursorOffset != pageSize)
						{
							this.fileItems.CursorOffset = pageSize;
							this.fileItems.PrefetchPages = pageSize;
						}
						if(this.fileItems.CurrentPageIndex != pageIndex) this.fileItems.CurrentPageIndex = pageIndex;
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(Refresh) (Record as FileEntry18).IsFileItemsLoaded = false;
							fileItems.Source7 = (Record as FileEntry18).FileItems;
						}
					}
				});
				// Runs when funcAsync finishes and receives the delegate's IAsyncResult, which is
				// passed on to EndLoadFileItems and then to the callback.
				AsyncCallback callAsync = (ar) =>
				{
					if (!fileItemsSkipped) EndLoadFileItems(ar, callback);
				};
				// Returns the delegate's IAsyncResult, whose AsyncState is the caller's state.
				return funcAsync.BeginInvoke(callAsync, state);
			}
		}

		/// <summary>
		/// Marks the load as ended and then moves itself onto callbackDispatcher through an
		/// AsyncInvoker delegate, so Reload and the callback run on that dispatcher's thread. A
		/// Begin call must have set callbackDispatcher first.
		/// </summary>
		public void EndLoadFileItems(IAsyncResult result, AsyncCallback callback)
		{
			this.fileItemsEnded = true;

			// Invoke is synchronous, so an End called from a worker returns only after the reload
			// and the callback have run on the dispatcher.
			if(!callbackDispatcher.CheckAccess())
			{
				callbackDispatcher.Invoke(new AsyncInvoker(EndLoadFileItems), new object[] {
					result, callback
				});
			}
			else
			{
				// The callback comes after Reload, so it sees the reloaded view.
				fileItems.Reload(); if(callback != null) callback(result);
			}
		}

		/// <summary>
		/// Same lazy-load and Begin/End scheme as the file items, using a DocumentPager bound to
		/// the entity's OfficeItems list.
		/// </summary>
		private DocumentPager officeItems = null;
		private bool officeItemsEnded = false;
		/// <summary>
		/// As with FileItems, the setter only takes null, which drops the cached pager.
		/// </summary>
		public DocumentPager OfficeItems
		{
			get
			{
				if(this.officeItems == null) this.LoadOfficeItems();
				return officeItems;
			}
			set
			{
				if(value == null) this.officeItems = value;
			}
		}

		public void LoadOfficeItems()
		{
			if(this.page != null && this.page.Owner != null)
			{
				this.LoadOfficeItems(this.page.Owner.BlockSize, this.page.Owner.CurrentPageIndex, false);
			}
			else
			{
				this.LoadOfficeItems(20, 50, false);
			}
		}

		/// <summary>
		/// Mirrors LoadFileItems. PrefetchCount and MaxConcurrentLoads both get pageSize, and the
		/// pager is bound through DataRows.
		/// </summary>
		public void LoadOfficeItems(int pageSize, int pageIndex, bool Refresh)
		{
			if(!Refresh && this.officeItems != null) return;
			if(this.officeItems == null) this.officeItems = new DocumentPager();
			// The two are changed together only when PrefetchCount differs from pageSize.
			if(this.officeItems.PrefetchCount != pageSize)
			{
				this.officeItems.PrefetchCount = pageSize;
				this.officeItems.MaxConcurrentLoads = pageSize;
			}
			if(this.officeItems.CurrentPageIndex != pageIndex) this.officeItems.CurrentPageIndex = pageIndex;
			if(FileSystemSyncView.IsInitialized == false)
			{
				if(Refresh) (Record as FileEntry18).IsOfficeItemsLoaded = false;
				officeItems.DataRows = (Record as FileEntry18).OfficeItems;
			}
		}

		public IAsyncResult BeginLoadOfficeItems(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if(this.page != null && this.page.Owner != null)
			{
				return this.BeginLoadOfficeItems(this.page.Owner.BlockSize, this.page.Owner.CurrentPageIndex, false, dispatcher, callback, state);
			}
			else
			{
				return this.BeginLoadOfficeItems(20, 50, false, dispatcher, callback, state);
			}
		}

		/// <summary>
		/// Same control flow as BeginLoadFileItems, with the officeItemsEnded and
		/// officeItemsSkipped flags, so only one EndLoadOfficeItems runs per load.
		/// </summary>
		public IAsyncResult BeginLoadOfficeItems(int pageSize, int pageIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if(!Refresh && this.officeItems != null)
			{
				if(callback != null)
				{
					IAsyncResult completed = new CompletedAsyncResult();
					(completed as CompletedAsyncResult).AsyncState = state;
					callback(completed);
				}
				return null;
			}
			else
			{
				callbackDispatcher = dispatcher;
				bool officeItemsSkipped = false;
				var funcAsync = new Action(() =>
				{
					// Cleared before the lock and checked inside it; true there only if an
					// EndLoadOfficeItems ran in between.
					this.officeItemsEnded = false;
					lock(this)
					{
						if(this.officeItemsEnded)
						{
							IAsyncResult completed = new CompletedAsyncResult();
							(completed as CompletedAsyncResult).AsyncState = state;
							officeItemsSkipped = true;
							this.EndLoadOfficeItems(completed, callback);
							return;
						}
						// The pager is created on the dispatcher's thread while the worker waits,
						// as for the file items.
						dispatcher.Invoke(new Action(() =>
						{
							this.officeItems = new DocumentPager();
						}), new object[] { });

						if(this.officeItems.PrefetchCount != pageSize)
						{
							this.officeItems.PrefetchCount = pageSize;
							this.officeItems.MaxConcurrentLoads = pageSize;
						}
						if(this.officeItems.CurrentPageIndex != pageIndex) this.officeItems.CurrentPageIndex = pageIndex;
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(Refresh) (Record as FileEntry18).IsOfficeItemsLoaded = false;
							officeItems.DataRows = (Record as FileEntry18).OfficeItems;
						}
					}
				});
				AsyncCallback callAsync = (ar) =>
				{
					if (!officeItemsSkipped) EndLoadOfficeItems(ar, callback);
				};
				return funcAsync.BeginInvoke(callAsync, state);
			}
		}

		/// <summary>
		/// Posts to the dispatcher stored by the most recent Begin call, then reloads the office
		/// pager and calls the callback.
		/// </summary>
		public void EndLoadOfficeItems(IAsyncResult result, AsyncCallback callback)
		{
			this.officeItemsEnded = true;
			if(!callbackDispatcher.CheckAccess())
			{
				callbackDispatcher.Invoke(new AsyncInvoker(EndLoadOfficeItems), new object[] {
					result, callback
				});
			}
			else
			{
				officeItems.Reload(); if(callback != null) callback(result);
			}
		}

		/// <summary>
		/// Same lazy-load and Begin/End scheme again, using a DataSourceView bound to the entity's
		/// WebUrlItems list.
		/// </summary>
		private DataSourceView webUrlItems = null;
		private bool webUrlItemsEnded = false;
		/// <summary>
		/// The setter only takes null, which drops the cached view.
		/// </summary>
		public DataSourceView WebUrlItems
		{
			get
			{
				if(this.webUrlItems == null) this.LoadWebUrlItems();
				return webUrlItems;
			}
			set
			{
				if(value == null) this.webUrlItems = value;
			}
		}

		public void LoadWebUrlItems()
		{
			if(this.page != null && this.page.Owner != null)
			{
				this.LoadWebUrlItems(this.page.Owner.BlockSize, this.page.Owner.CurrentPageIndex, false);
			}
			else
			{
				this.LoadWebUrlItems(20, 50, false);
			}
		}

		/// <summary>
		/// Mirrors LoadFileItems. Offset and PageRadius both get pageSize, and the view is bound
		/// through Source2.
		/// </summary>
		public void LoadWebUrlItems(int pageSize, int pageIndex, bool Refresh)
		{
			if(!Refresh && this.webUrlItems != null) return;

			if(this.webUrlItems == null) this.webUrlItems = new DataSourceView();
			// Changed together only when Offset differs from pageSize.
			if(this.webUrlItems.Offset != pageSize)
			{
				this.webUrlItems.Offset = pageSize;
				this.webUrlItems.PageRadius = pageSize;
			}
			if(this.webUrlItems.CurrentPageIndex != pageIndex) this.webUrlItems.CurrentPageIndex = pageIndex;
			if(FileSystemSyncView.IsInitialized == false)
			{
				if(Refresh) (Record as FileEntry18).IsWebUrlItemsLoaded = false;
				webUrlItems.Source2 = (Record as FileEntry18).WebUrlItems;
			}
		}

		public IAsyncResult BeginLoadWebUrlItems(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if(this.page != null && this.page.Owner != null)
			{
				return this.BeginLoadWebUrlItems(this.page.Owner.BlockSize, this.page.Owner.CurrentPageIndex, false, dispatcher, callback, state);
			}
			else
			{
				return this.BeginLoadWebUrlItems(20, 50, false, dispatcher, callback, state);
			}
		}

		/// <summary>
		/// Same control flow as BeginLoadFileItems, with the webUrlItemsEnded and
		/// webUrlItemsSkipped flags.
		/// </summary>
		public IAsyncResult BeginLoadWebUrlItems(int pageSize, int pageIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if(!Refresh && this.webUrlItems != null)
			{
				if(callback != null)
				{
					IAsyncResult completed = new CompletedAsyncResult();
					(completed as CompletedAsyncResult).AsyncState = state;
					callback(completed);
				}
				return null;
			}
			else
			{
				// Overwrites the shared dispatcher that every End method posts to.
				callbackDispatcher = dispatcher;
				bool webUrlItemsSkipped = false;
				var funcAsync = new Action(() =>
				{
					this.webUrlItemsEnded = false;
					lock(this)
					{
						if(this.webUrlItemsEnded)
						{
							IAsyncResult completed = new CompletedAsyncResult();
							(completed as CompletedAsyncResult).AsyncState = state;
							webUrlItemsSkipped = true;
							this.EndLoadWebUrlItems(completed, callback);
							return;
						}
						dispatcher.Invoke(new Action(() =>
						{
							this.webUrlItems = new DataSourceView();
						}), new object[] { });

						if(this.webUrlItems.Offset != pageSize)
						{
							this.webUrlItems.Offset = pageSize;
							this.webUrlItems.PageRadius = pageSize;
						}
						if(this.webUrlItems.CurrentPageIndex != pageIndex) this.webUrlItems.CurrentPageIndex = pageIndex;
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(Refresh) (Record as FileEntry18).IsWebUrlItemsLoaded = false;
							webUrlItems.Source2 = (Record as FileEntry18).WebUrlItems;
						}
					}
				});
				AsyncCallback callAsync = (ar) =>
				{
					if (!webUrlItemsSkipped) EndLoadWebUrlItems(ar, callback);
				};
				return funcAsync.BeginInvoke(callAsync, state);
			}
		}

		/// <summary>
		/// Same dispatcher hop as the other End methods, then reloads the web-url view and calls
		/// the callback.
		/// </summary>
		public void EndLoadWebUrlItems(IAsyncResult result, AsyncCallback callback)
		{
			this.webUrlItemsEnded = true;
			if(!callbackDispatcher.CheckAccess())
			{
				callbackDispatcher.Invoke(new AsyncInvoker(EndLoadWebUrlItems), new object[] {
					result, callback
				});
			}
			else
			{
				webUrlItems.Reload(); if(callback != null) callback(result);
			}
		}

		#region Control.AdditionalChildren
		/// <summary>
		/// Returns null by default, so Children holds only Node. Subclasses can override it to add
		/// entries.
		/// </summary>
		protected virtual IDocumentEntity[] AdditionalChildren
		{
			get
			{
				return null;
			}
		}
		#endregion

		#region Control.IsReadOnly2
		/// <summary>
		/// Fixed to true here; subclasses can override it.
		/// </summary>
		public virtual bool IsReadOnly2
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region Control.Siblings
		/// <summary>
		/// Gathers the documents of all three child views. Reading FileItems, OfficeItems and
		/// WebUrlItems builds any view that is not yet loaded.
		/// </summary>
		public virtual IDocumentEntity[] Siblings
		{
			get
			{
				var pagers = new IPagedDocument[] { };
				var result = new List<IDocumentEntity>();
				foreach(var pager in pagers) result.AddRange(pager.GetDocuments());

				// While FileSystemSyncView is initialized, the result is an empty array.
				if(FileSystemSyncView.IsInitialized == false)
				{
					var itemPagers = new IPagedDocument[] { FileItems, OfficeItems, WebUrlItems };
					foreach(var pager in itemPagers) result.AddRange(pager.GetDocuments());
				}

				return result.ToArray();
			}
		}
		#endregion

		#region Control.Filters
		/// <summary>
		/// Cache for Filters. Null means the list has not been built yet.
		/// </summary>
		private ChildView[] filters = null;
		/// <summary>
		/// Built once and cached. Each ChildView comes from FileSystemSyncView.ChildViewFactory
		/// when one is set, and is otherwise a plain new ChildView. Its Name is the key that
		/// Select, Search, Resolve and the related methods switch on, and its Kind matches the
		/// kinds that Save understands.
		/// </summary>
		public virtual ChildView[] Filters
		{
			get
			{
				if(filters == null)
				{
					List<ChildView> list = new List<ChildView>();
					ChildView filter;

					// All three blocks test the same flag, so either all three filters are built
					// or none, and an empty array is then cached.
					if(FileSystemSyncView.IsInitialized == false)
					{
						filter = FileSystemSyncView.ChildViewFactory == null ? new ChildView() : FileSystemSyncView.ChildViewFactory.Create();
						filter.Kind = RecordKind.Value18;
						filter.SourceKind = RecordKind.Value18;
						filter.Name = "FileCustomAppDatas";
						filter.IsLast = false;
						list.Add(filter);
					}

					if(FileSystemSyncView.IsInitialized == false)
					{
						filter = FileSystemSyncView.ChildViewFactory == null ? new ChildView() : FileSystemSyncView.ChildViewFactory.Create();
						filter.Kind = RecordKind.Value37;
						filter.SourceKind = RecordKind.Value37;
						filter.Name = "FileMicrosoftOffices";
						filter.IsLast = false;
						list.Add(filter);
					}

					if(FileSystemSyncView.IsInitialized == false)
					{
						filter = FileSystemSyncView.ChildViewFactory == null ? new ChildView() : FileSystemSyncView.ChildViewFactory.Create();
						filter.Kind = RecordKind.Value44;
						filter.SourceKind = RecordKind.Value44;
						filter.Name = "FileWebUrls";
						// Only the web-url filter, added last, is marked IsLast.
						filter.IsLast = true;
						list.Add(filter);
					}

					// The array is cached; assigning null to Filters clears it so the next read
					// rebuilds it.
					filters = list.ToArray();
				}

				return filters;
			}
			set
			{
				if(value == null) filters = null;
			}
		}

		/// <summary>
		/// Loads the named collection and returns its documents. It brackets the work with the page
		/// owner's OnLoaded and OnUnloaded, drops the cached view on Refresh, loads with the view's
		/// PageSize and CurrentPageIndex, and attaches the pager to the view. An unknown name gives
		/// an empty array; while FileSystemSyncView is initialized a known name gives null.
		/// </summary>
		public virtual IDocumentEntity[] Select(ChildView view, string name, bool Refresh)
		{
			switch(name)
			{
				#region FileCustomAppDatas
				case "FileCustomAppDatas":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							// page.Owner is used without a null check here, while the
							// parameterless loaders do check it.
							if(page != null) page.Owner.OnLoaded();

							// Clearing the field before loading makes LoadFileItems build a new
							// view rather than reconfigure the old one.
							if(Refresh) this.fileItems = null;
							LoadFileItems(view.PageSize, view.CurrentPageIndex, Refresh);
							// Hands the live pager to the view so the view's paging works against
							// the same object.
							if(view != null) view.Pager = FileItems;
							var items = FileItems.GetDocuments();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileMicrosoftOffices
				case "FileMicrosoftOffices":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();

							if(Refresh) this.officeItems = null;
							LoadOfficeItems(view.PageSize, view.CurrentPageIndex, Refresh);
							if(view != null) view.Pager = OfficeItems;
							var items = OfficeItems.GetDocuments();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileWebUrls
				case "FileWebUrls":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();

							if(Refresh) this.webUrlItems = null;
							LoadWebUrlItems(view.PageSize, view.CurrentPageIndex, Refresh);
							if(view != null) view.Pager = WebUrlItems;
							var items = WebUrlItems.GetDocuments();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
			}
			// Names that match no filter fall through to here.
			return new IDocumentEntity[] { };
		}

		/// <summary>
		/// Starts the asynchronous form of Select. It calls OnLoaded but not OnUnloaded; Collect,
		/// which calls OnUnloaded without OnLoaded, reads the result once the callback has run. A
		/// known name gives the Begin method's result, which is null when the view was already
		/// loaded.
		/// </summary>
		public virtual IAsyncResult BeginSelect(ChildView view, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			switch(name)
			{
				#region FileCustomAppDatas
				case "FileCustomAppDatas":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();

							if(Refresh) this.fileItems = null;
							// With Refresh the field was just cleared, so BeginLoadFileItems
							// always starts a new load rather than finishing at once.
							return this.BeginLoadFileItems(view.PageSize, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileMicrosoftOffices
				case "FileMicrosoftOffices":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();

							if(Refresh) this.officeItems = null;
							return this.BeginLoadOfficeItems(view.PageSize, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileWebUrls
				case "FileWebUrls":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();

							if(Refresh) this.webUrlItems = null;
							return this.BeginLoadWebUrlItems(view.PageSize, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
						}
						else
						{
							return null;
						}

					}
				#endregion
			}
			// Unknown names give null here, not an empty array as in Select.
			return null;
		}
		/// <summary>
		/// The second half of Select after BeginSelect: it does not load, only attaches the current
		/// pager to the view, returns its documents and calls OnUnloaded. Reading FileItems,
		/// OfficeItems or WebUrlItems still builds a view if none exists.
		/// </summary>
		public virtual IDocumentEntity[] Collect(ChildView view, string name, bool Refresh)
		{
			switch(name)
			{
				#region FileCustomAppDatas
				case "FileCustomAppDatas":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(view != null) view.Pager = FileItems;
							var items = FileItems.GetDocuments();

							// Matches the OnLoaded that BeginSelect called.
							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileMicrosoftOffices
				case "FileMicrosoftOffices":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(view != null) view.Pager = OfficeItems;
							var items = OfficeItems.GetDocuments();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileWebUrls
				case "FileWebUrls":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(view != null) view.Pager = WebUrlItems;
							var items = WebUrlItems.GetDocuments();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
			}
			return new IDocumentEntity[] { };
		}

		/// <summary>
		/// Same steps as Select, but returns every page of the pager through GetAllPages as
		/// IPageSource entries instead of documents.
		/// </summary>
		public virtual IPageSource[] Search(ChildView view, string name, bool Refresh)
		{
			switch(name)
			{
				#region FileCustomAppDatas
				case "FileCustomAppDatas":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();

							if(Refresh) this.fileItems = null;
							LoadFileItems(view.PageSize, view.CurrentPageIndex, Refresh);
							if(view != null) view.Pager = FileItems;
							// GetAllPages is the file-items form; the office and web-url cases
							// call the same method on their pagers.
							var items = FileItems.GetAllPages();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileMicrosoftOffices
				case "FileMicrosoftOffices":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();

							if(Refresh) this.officeItems = null;
							LoadOfficeItems(view.PageSize, view.CurrentPageIndex, Refresh);
							if(view != null) view.Pager = OfficeItems;
							var items = OfficeItems.GetAllPages();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileWebUrls
				case "FileWebUrls":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();

							if(Refresh) this.webUrlItems = null;
							LoadWebUrlItems(view.PageSize, view.CurrentPageIndex, Refresh);
							if(view != null) view.Pager = WebUrlItems;
							var items = WebUrlItems.GetAllPages();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
			}
			return new IPageSource[] { };
		}

		/// <summary>
		/// Asynchronous form of Search; Lookup reads the pages afterwards and calls OnUnloaded.
		/// </summary>
		public virtual IAsyncResult BeginSearch(ChildView view, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			switch(name)
			{
				#region FileCustomAppDatas
				case "FileCustomAppDatas":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();

							if(Refresh) this.fileItems = null;
							return this.BeginLoadFileItems(view.PageSize, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileMicrosoftOffices
				case "FileMicrosoftOffices":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();

							if(Refresh) this.officeItems = null;
							return this.BeginLoadOfficeItems(view.PageSize, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileWebUrls
				case "FileWebUrls":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();
							if(Refresh) this.webUrlItems = null;
							return this.BeginLoadWebUrlItems(view.PageSize, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
						}
						else
						{
							return null;
						}
					}
				#endregion
			}
			return null;
		}
		/// <summary>
		/// The second half of Search after BeginSearch: attaches the pager, returns all its pages
		/// and calls OnUnloaded, with no load step.
		/// </summary>
		public virtual IPageSource[] Lookup(ChildView view, string name, bool Refresh)
		{
			switch(name)
			{
				#region FileCustomAppDatas
				case "FileCustomAppDatas":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(view != null) view.Pager = FileItems;
							var items = FileItems.GetAllPages();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileMicrosoftOffices
				case "FileMicrosoftOffices":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(view != null) view.Pager = OfficeItems;
							var items = OfficeItems.GetAllPages();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileWebUrls
				case "FileWebUrls":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(view != null) view.Pager = WebUrlItems;
							var items = WebUrlItems.GetAllPages();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
			}
			return new IPageSource[] { };
		}

		/// <summary>
		/// Same steps as Search, but each collection returns its own subset of pages: GetPageRange
		/// for file items, GetSelectedPages for office items and GetReadyPages for web-url items.
		/// </summary>
		public virtual IPageSource[] Resolve(ChildView view, string name, bool Refresh)
		{
			switch(name)
			{
				#region FileCustomAppDatas
				case "FileCustomAppDatas":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();

							if(Refresh) this.fileItems = null;
							LoadFileItems(view.PageSize, view.CurrentPageIndex, Refresh);
							if(view != null) view.Pager = FileItems;
							// Pages in the current range, unlike Search, which returns all of
							// them.
							var items = FileItems.GetPageRange();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileMicrosoftOffices
				case "FileMicrosoftOffices":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();

							if(Refresh) this.officeItems = null;
							LoadOfficeItems(view.PageSize, view.CurrentPageIndex, Refresh);
							if(view != null) view.Pager = OfficeItems;
							// The office pager returns its selected pages here.
							var items = OfficeItems.GetSelectedPages();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileWebUrls
				case "FileWebUrls":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();

							if(Refresh) this.webUrlItems = null;
							LoadWebUrlItems(view.PageSize, view.CurrentPageIndex, Refresh);
							if(view != null) view.Pager = WebUrlItems;
							// The web-url view returns its ready pages here.
							var items = WebUrlItems.GetReadyPages();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
			}
			return new IPageSource[] { };
		}

		/// <summary>
		/// Asynchronous form of Resolve; Find reads the page subset afterwards and calls
		/// OnUnloaded.
		/// </summary>
		public virtual System.IAsyncResult BeginResolve(ChildView view, string name, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
		{
			switch(name)
			{
				#region FileCustomAppDatas
				case "FileCustomAppDatas":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();

							if(Refresh) this.fileItems = null;
							return this.BeginLoadFileItems(view.PageSize, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileMicrosoftOffices
				case "FileMicrosoftOffices":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();

							if(Refresh) this.officeItems = null;
							return this.BeginLoadOfficeItems(view.PageSize, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileWebUrls
				case "FileWebUrls":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(page != null) page.Owner.OnLoaded();
							if(Refresh) this.webUrlItems = null;
							return this.BeginLoadWebUrlItems(view.PageSize, view.CurrentPageIndex, Refresh, dispatcher, callback, state);
						}
						else
						{
							return null;
						}
					}
				#endregion
			}
			return null;
		}

		/// <summary>
		/// The second half of Resolve after BeginResolve: returns the same per-collection page
		/// subset without loading, then calls OnUnloaded.
		/// </summary>
		public virtual IPageSource[] Find(ChildView view, string name, bool Refresh)
		{
			switch(name)
			{
				#region FileCustomAppDatas
				case "FileCustomAppDatas":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(view != null) view.Pager = FileItems;
							var items = FileItems.GetPageRange();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileMicrosoftOffices
				case "FileMicrosoftOffices":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(view != null) view.Pager = OfficeItems;
							var items = OfficeItems.GetSelectedPages();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileWebUrls
				case "FileWebUrls":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							if(view != null) view.Pager = WebUrlItems;
							var items = WebUrlItems.GetReadyPages();

							if(page != null) page.Owner.OnUnloaded();

							return items;
						}
						else
						{
							return null;
						}
					}
				#endregion
			}
			return new IPageSource[] { };
		}
		/// <summary>
		/// IDocumentEntity takes the views as PageHost: they are the ChildViews that Filters hands out.
		/// </summary>
		PageHost[] IDocumentEntity.Filters {
			// The cached ChildView array is returned as PageHost[], and only a null assignment is
			// passed on, which resets the cache.
			get { return Filters; }
			set { if (value == null) Filters = null; }
		}
		/// <summary>
		/// Each of these interface members casts the PageHost to ChildView with as and calls the
		/// public method of the same name. A PageHost that is not a ChildView arrives there as
		/// null.
		/// </summary>
		IDocumentEntity[] IDocumentEntity.Select(PageHost view, string name, bool Refresh) { return Select(view as ChildView, name, Refresh); }
		IAsyncResult IDocumentEntity.BeginSelect(PageHost view, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) { return BeginSelect(view as ChildView, name, Refresh, dispatcher, callback, state); }
		IDocumentEntity[] IDocumentEntity.Collect(PageHost view, string name, bool Refresh) { return Collect(view as ChildView, name, Refresh); }
		IPageSource[] IDocumentEntity.Search(PageHost view, string name, bool Refresh) { return Search(view as ChildView, name, Refresh); }
		IAsyncResult IDocumentEntity.BeginSearch(PageHost view, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) { return BeginSearch(view as ChildView, name, Refresh, dispatcher, callback, state); }
		IPageSource[] IDocumentEntity.Lookup(PageHost view, string name, bool Refresh) { return Lookup(view as ChildView, name, Refresh); }
		IPageSource[] IDocumentEntity.Resolve(PageHost view, string name, bool Refresh) { return Resolve(view as ChildView, name, Refresh); }
		IAsyncResult IDocumentEntity.BeginResolve(PageHost view, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) { return BeginResolve(view as ChildView, name, Refresh, dispatcher, callback, state); }
		IPageSource[] IDocumentEntity.Find(PageHost view, string name, bool Refresh) { return Find(view as ChildView, name, Refresh); }

		/// <summary>
		/// Moves the named collection's page window forward by one step (CursorOffset,
		/// PrefetchCount or Offset) when its CanUndo allows, and returns the pages now visible. It
		/// returns null when the move reports that nothing moved. When CanUndo is false, moved
		/// keeps its starting value true, so the result is an empty array rather than null.
		/// </summary>
		public virtual IPageSource[] FindByName(string name)
		{
			// Starts true so that a case where no move is attempted returns an empty array instead
			// of null.
			var moved = true;
			List<IPageSource> items;
			IPageSource Item;

			switch(name)
			{
				#region FileCustomAppDatas
				case "FileCustomAppDatas":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							items = new List<IPageSource>();
							// Reading FileItems here builds the view first if it does not exist
							// yet.
							if(FileItems.CanUndo)
							{
								this.FileItems.ShiftPagesLocked(FileItems.CursorOffset, out moved);
								if(moved)
								{
									var pages = FileItems.VisiblePages;
									foreach(SelectableItem pageItem in pages)
									{
										Item = pageItem;
										items.Add(Item);
									}
								}
							}
							// For example, with CanUndo true and ShiftPagesLocked(20, ...)
							// reporting moved false, the result is null; with moved true it is the
							// current VisiblePages.
							return moved ? items.ToArray() : null;
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileMicrosoftOffices
				case "FileMicrosoftOffices":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							items = new List<IPageSource>();
							if(OfficeItems.CanUndo)
							{
								// The office pager moves by its PrefetchCount and reports the
								// pages in SelectedGroups.
								this.OfficeItems.MovePageWindowLocked(OfficeItems.PrefetchCount, out moved);
								if(moved)
								{
									var pages = OfficeItems.SelectedGroups;
									foreach(FileGroup2 pageItem in pages)
									{
										Item = pageItem;
										items.Add(Item);
									}
								}
							}
							return moved ? items.ToArray() : null;
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileWebUrls
				case "FileWebUrls":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							items = new List<IPageSource>();
							if(WebUrlItems.CanUndo)
							{
								this.WebUrlItems.MovePagesLocked(WebUrlItems.Offset, out moved);
								if(moved)
								{
									var pages = WebUrlItems.ReadyPages;
									foreach(SortableItemList19 pageItem in pages)
									{
										Item = pageItem;
										items.Add(Item);
									}
								}
							}
							return moved ? items.ToArray() : null;
						}
						else
						{
							return null;
						}
					}
				#endregion
			}
			return new IPageSource[] { };
		}

		/// <summary>
		/// The mirror of FindByName: it checks CanRedo and moves each window back by the negated
		/// step, with the same null and empty-array results.
		/// </summary>
		public virtual IPageSource[] FindByPath(string name)
		{
			var moved = true;
			List<IPageSource> items;
			IPageSource Item;

			switch(name)
			{
				#region FileCustomAppDatas
				case "FileCustomAppDatas":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							items = new List<IPageSource>();
							if(FileItems.CanRedo)
							{
								// The negated CursorOffset moves the window the other way, for
								// example by -20 when the offset is 20.
								this.FileItems.ShiftPagesLocked(-FileItems.CursorOffset, out moved);
								if(moved)
								{
									var pages = FileItems.VisiblePages;
									foreach(SelectableItem pageItem in pages)
									{
										Item = pageItem;
										items.Add(Item);
									}
								}
							}
							return moved ? items.ToArray() : null;
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileMicrosoftOffices
				case "FileMicrosoftOffices":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							items = new List<IPageSource>();
							if(OfficeItems.CanRedo)
							{
								this.OfficeItems.MovePageWindowLocked(-OfficeItems.PrefetchCount, out moved);
								if(moved)
								{
									var pages = OfficeItems.SelectedGroups;
									foreach(FileGroup2 pageItem in pages)
									{
										Item = pageItem;
										items.Add(Item);
									}
								}
							}
							return moved ? items.ToArray() : null;
						}
						else
						{
							return null;
						}
					}
				#endregion
				#region FileWebUrls
				case "FileWebUrls":
					{
						if(FileSystemSyncView.IsInitialized == false)
						{
							items = new List<IPageSource>();
							if(WebUrlItems.CanRedo)
							{
								this.WebUrlItems.MovePagesLocked(-WebUrlItems.Offset, out moved);
								if(moved)
								{
									var pages = WebUrlItems.ReadyPages;
									foreach(SortableItemList19 pageItem in pages)
									{
										Item = pageItem;
										items.Add(Item);
									}
								}
							}
							return moved ? items.ToArray() : null;
						}
						else
						{
							return null;
						}
					}
				#endregion
			}
			return new IPageSource[] { };
		}
		#endregion

		#region Control.DataContext

		#region Control.DataContext.Commit
		/// <summary>
		/// Raises NeedsRefresh on the entity, the same flag the NeedsRefresh getter reads. It
		/// requires an entity, found directly or through the lazy lookup.
		/// </summary>
		public virtual void Commit()
		{
			this.Entity.NeedsRefresh = true;
		}
		#endregion

		#endregion

		#endregion

		#endregion

		#endregion

	}

}
