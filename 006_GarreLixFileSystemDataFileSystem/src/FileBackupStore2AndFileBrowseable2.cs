/*
 * Defines data-bound entities for a file-system data context, plus base classes of hooks that run
 * when their child sets load or are assigned. A collection getter runs its loading step lazily.
 * That step asks the entity's ChangeHandler for a list of changes, passes any non-empty list to a
 * static batch notifier on FileSystemVShellDataContext, and then clears IsDataInitializing on each
 * changed child. Scalar setters raise PropertyChanging and PropertyChanged only when the value
 * actually differs. The CopyTo methods fill a new record from this entity and copy each child
 * once, reusing that copy for later parents. They count visits so a child detaches when every one
 * of its parents has copied it, and last attach the new record to the matching context table.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System;

#region Classes

	/// <summary>
	/// Each hook is an empty virtual method, so a subclass overrides only the ones it needs. Each
	/// hook gets the owning node, the current set, a change list to fill and a ref status. The
	/// Assigning variants take the set by ref, so an override can also replace the set the caller
	/// goes on to assign.
	/// </summary>
	public abstract class ChangeHandlerBase9
	{
		public virtual void OnFileBackupsLoading(GarreLix.FileSystem.Data.FileSystemVShellDB. FileNode entity, EntitySet<FileBackup> items, List<FileBackup> changes, ref HandlingResult status) {}
		public virtual void OnFileBackupsAssigning(GarreLix.FileSystem.Data.FileSystemVShellDB. FileNode entity, ref EntitySet<FileBackup> items, List<FileBackup> changes, ref HandlingResult status) {}
		public virtual void OnFileBackupsLoaded(GarreLix.FileSystem.Data.FileSystemVShellDB. FileNode entity, EntitySet<FileBackup> items, List<FileBackup> changes, ref HandlingResult status) {}
		public virtual void OnFileBackupsLoadedAssigning(GarreLix.FileSystem.Data.FileSystemVShellDB. FileNode entity, ref EntitySet<FileBackup> items, List<FileBackup> changes, ref HandlingResult status) {}
		public virtual void OnFileRecordsLoading(GarreLix.FileSystem.Data.FileSystemVShellDB. FileNode entity, EntitySet<FileLink> items, List<FileLink> changes, ref HandlingResult status) {}
		public virtual void OnFileRecordsAssigning(GarreLix.FileSystem.Data.FileSystemVShellDB. FileNode entity, ref EntitySet<FileLink> items, List<FileLink> changes, ref HandlingResult status) {}
		public virtual void OnFolderRecordsLoading(GarreLix.FileSystem.Data.FileSystemVShellDB. FileNode entity, EntitySet<FileDataStream> items, List<FileDataStream> changes, ref HandlingResult status) {}
		public virtual void OnFolderRecordsAssigning(GarreLix.FileSystem.Data.FileSystemVShellDB. FileNode entity, ref EntitySet<FileDataStream> items, List<FileDataStream> changes, ref HandlingResult status) {}
		public virtual void OnStoreRecordsLoading(GarreLix.FileSystem.Data.FileSystemVShellDB. FileNode entity, EntitySet<FileNote2> items, List<FileNote2> changes, ref HandlingResult status) {}
		public virtual void OnStoreRecordsAssigning(GarreLix.FileSystem.Data.FileSystemVShellDB. FileNode entity, ref EntitySet<FileNote2> items, List<FileNote2> changes, ref HandlingResult status) {}
	}

	/// <summary>
	/// Adds the two hooks that FileCustomAppData calls for its handler set; the owning entity is
	/// passed as FileCustomAppData rather than FileNode.
	/// </summary>
	public abstract class FileCustomChangeHandler : GarreLix.FileSystem.Data.FileSystemVShellDB. ChangeHandlerBase9
	{
		public virtual void OnCustomDataHandlersLoading(GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomAppData entity, EntitySet<FileCustomDataHandler2> items, List<FileCustomDataHandler2> changes, ref HandlingResult status) {}
		public virtual void OnCustomDataHandlersAssigning(GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomAppData entity, ref EntitySet<FileCustomDataHandler2> items, List<FileCustomDataHandler2> changes, ref HandlingResult status) {}
	}
	
	[DataContract(Name="FileBackupStore")]
	public partial class FileBackupStore2 : StoreRecordBase, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance is reused for every changing notification from this class, and its
		/// property name is empty, so PropertyChanging listeners are not told which property is
		/// about to change.
		/// </summary>
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		
		private global::System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler;
		
		private global::System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
		
		/// <summary>
		/// Held weakly, so this record does not keep its store alive; once the store is collected,
		/// Store reads as null.
		/// </summary>
		private System.WeakReference storeRef;
		
		/// <summary>
		/// Held weakly like storeRef; a collected folder makes Folder read as null.
		/// </summary>
		private System.WeakReference folderRef;
		
		private string storeId;
		
		private string domainId;
		
		private string storeName;
		
		private bool isDefault;
		
		private string storeKind;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// Runs from the constructor after fileBackups has been built, so RaiseTokenChange receives
		/// an entity whose set already exists.
		/// </summary>
		private void OnCreated()
        {
            FileSystemVShellDataContext.RaiseTokenChange(this);
        }
        /// <summary>
        /// The change list starts empty, and only entries that the owner hook adds are sent on.
        /// Example: the hook adds two backups, which leads to one RaiseSectorBatch call with both
        /// and then both IsDataInitializing flags set to false. With no ChangeHandler the list
        /// stays empty and nothing is raised.
        /// </summary>
        void OnFileBackupsAdding(ScriptibleEntity sender, EntitySet<FileBackup> items, string propertyName)
        {
            List<FileBackup> changes = new List<FileBackup>();
            HandlingResult e = HandlingResult.UnHandled;
            if (ChangeHandler != null)
            {
                ChangeHandler.OnOwnerFileBackupsAdding(this, items, changes, ref e);
            }
            if (e != HandlingResult.Handled)
            {
                var connectedValues = new List<FileBackup>(items);

            }
            if (changes.Count > 0)
            {
                bool bo;
                FileSystemVShellDataContext.RaiseSectorBatch(sender, changes, propertyName, out bo);
                foreach (FileBackup o in changes)
                    o.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Unlike the loading step, the change list starts as a copy of every incoming item. With
        /// no ChangeHandler, all assigned backups therefore go to RaiseSectorBatchRef. The hook
        /// receives items by ref, so the setter assigns whatever set the hook leaves in value.
        /// </summary>
        void OnFileBackupsAssigning(ScriptibleEntity sender, ref EntitySet<FileBackup> items, string propertyName)
        {
            var changes = items.ToList();
            HandlingResult e = HandlingResult.UnHandled;
            if (ChangeHandler != null)
                ChangeHandler.OnOwnerFileBackupsAssigning(this, ref items, changes, ref e);
            if (e != HandlingResult.Handled)
            {
                var connectedValues = new List<FileBackup>(items);
            }
            if (changes.Count > 0)
            {
                bool bo;
                // The change list is passed by ref, so the loop clears flags on whichever list the
                // notifier leaves behind.
                FileSystemVShellDataContext.RaiseSectorBatchRef(sender, ref changes, propertyName, out bo);
                foreach (FileBackup o in changes)
                    o.IsDataInitializing = false;
            }
        }
        #endregion

		/// <summary>
		/// Arrays are held strongly, and any other object is held weakly. Reads prefer the strong
		/// target and otherwise return the weak target, which is null once it has been collected.
		/// Assigning null drops both references.
		/// </summary>
		public object WeakTarget
		{
			get
			{
				if (this.strongTarget != null)
				{
				   return this.strongTarget;
				}
				else
				{
				   return this.weakTargetRef == null ? null : this.weakTargetRef.Target;
				}
			}
			set
			{
				if (value != null)
				{
					// When an array is stored, weakTargetRef keeps its earlier value, but the
					// getter checks strongTarget first, so that value is hidden until a non-array
					// or null is assigned.
					if (value.GetType().IsArray)
						this.strongTarget = value;
					else
					{
						this.strongTarget = null;
						this.weakTargetRef = new System.WeakReference(value);
					}
				}
				else
				{
					this.strongTarget = null;
					this.weakTargetRef = null;
				}
			}
		}

		/// <summary>
		/// Returns false for every instance, whatever its state.
		/// </summary>
		public bool IsMarkedForDelete
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Adds the handler without a lock. It combines the handler with a snapshot of the field
		/// and publishes the result only if the field still holds that snapshot; otherwise it
		/// retries with the value another thread wrote.
		/// </summary>
		public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				global::System.ComponentModel.PropertyChangingEventHandler h2 = this.propertyChangingHandler;
				global::System.ComponentModel.PropertyChangingEventHandler h1;
				do
				{
					h1 = h2;
					global::System.ComponentModel.PropertyChangingEventHandler h3 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Combine(h1, value);
					h2 = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, h3, h1);
				} while ((object)h2 != (object)h1);
			}
			// Uses the same retry loop with Delegate.Remove. Removing a handler that was never
			// added leaves the list unchanged.
			remove
			{
				System.ComponentModel.PropertyChangingEventHandler h2 = this.propertyChangingHandler;
				System.ComponentModel.PropertyChangingEventHandler h1;
				do
				{
					h1 = h2;
					System.ComponentModel.PropertyChangingEventHandler h3 = (System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Remove(h1, value);
					h2 = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, h3, h1);
				} while ((object)h2 != (object)h1);
			}
		}
		
		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				global::System.ComponentModel.PropertyChangedEventHandler h2 = this.propertyChangedHandler;
				global::System.ComponentModel.PropertyChangedEventHandler h1;
				do
				{
					h1 = h2;
					global::System.ComponentModel.PropertyChangedEventHandler h3 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(h1, value);
					h2 = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, h3, h1);
				} while ((object)h2 != (object)h1);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangedEventHandler h2 = this.propertyChangedHandler;
				global::System.ComponentModel.PropertyChangedEventHandler h1;
				do
				{
					h1 = h2;
					global::System.ComponentModel.PropertyChangedEventHandler h3 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(h1, value);
					h2 = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, h3, h1);
				} while ((object)h2 != (object)h1);
			}
		}
		
		/// <summary>
		/// Copies the field into a local before the null check, so a handler removed on another
		/// thread cannot make the invoked delegate null between the check and the call.
		/// </summary>
		protected virtual void OnPropertyChanging()
		{
			global::System.ComponentModel.PropertyChangingEventHandler h = this.propertyChangingHandler;
			if ((object)h != null)
			{
				h(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void OnPropertyChanged(string propertyName)
		{
			global::System.ComponentModel.PropertyChangedEventHandler h = this.propertyChangedHandler;
			if ((object)h != null)
			{
				h(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
        /// <summary>
        /// Built from StoreId, so reading the key while StoreId is null throws a
        /// NullReferenceException.
        /// </summary>
        public override string EntityKey
        {
            get
            {
                return this.StoreId.ToString();
            }
        }
			
		/// <summary>
		/// Null by default. While it is null, the loading step produces no changes, and the
		/// assigning step forwards every assigned item.
		/// </summary>
		public FileBackupOwnerHooks ChangeHandler = null;
		private System.WeakReference weakTargetRef = null;
		private object strongTarget = null;
        private EntitySet<FileBackup> fileBackups = null;
        private bool fileBackupsLoaded = false;
        /// <summary>
        /// Setting this to true from outside makes the next FileBackups read rerun the loading
        /// hook. The getter resets it on every read.
        /// </summary>
        public bool FileBackupsStale = false;
		/// <summary>
		/// Makes the assigning hook run only for the first non-null assignment; later assignments
		/// go straight to Assign.
		/// </summary>
		private bool fileBackupsAssigned = false;
		/// <summary>
		/// Both arrays are built on first read and then cached, and only assigning null to Parents
		/// or Children clears them.
		/// </summary>
		private ScriptibleEntity[] parents = null;
		private ScriptibleEntity[] children = null;
		private System.WeakReference copyTargetRef = null;
		/// <summary>
		/// The set is built with attach and detach callbacks, so adding a backup points its Entry
		/// at this store and removing it sets Entry back to null.
		/// </summary>
		public FileBackupStore2()
		{
			this.storeRef = null;
			this.folderRef = null;
            this.fileBackups = new EntitySet<FileBackup>(new Action<FileBackup>(this.AttachFileBackup), new Action<FileBackup>(this.DetachFileBackup));
			OnCreated();
		}
		
		[DataMember(Name="StoreID")]
		public override string StoreId
		{
			get
			{
				return this.storeId;
			}
			set
			{
				// Compares strings by value, so assigning an equal string raises no events.
				if ((this.storeId != value))
				{
					this.OnPropertyChanging();
					this.storeId = value;
					this.OnPropertyChanged("StoreId");
				}
			}
		}
		
		[DataMember(Name="DomainID")]
		public override string DomainId
		{
			get
			{
				return this.domainId;
			}
			set
			{
				if ((this.domainId != value))
				{
					this.OnPropertyChanging();
					this.domainId = value;
					this.OnPropertyChanged("DomainId");
				}
			}
		}
		
		/// <summary>
		/// Serialized under the data-member name FolderID although the property is StoreName, and
		/// IsDefault and StoreKind likewise use other names. Renaming either side changes the
		/// serialized shape.
		/// </summary>
		[DataMember(Name="FolderID")]
		public override string StoreName
		{
			get
			{
				return this.storeName;
			}
			set
			{
				if ((this.storeName != value))
				{
					this.OnPropertyChanging();
					this.storeName = value;
					this.OnPropertyChanged("StoreName");
				}
			}
		}
		
		[DataMember(Name="IsStoreActive")]
		public override bool IsDefault
		{
			get
			{
				return this.isDefault;
			}
			set
			{
				if ((this.isDefault != value))
				{
					this.OnPropertyChanging();
					this.isDefault = value;
					this.OnPropertyChanged("IsDefault");
				}
			}
		}
		
		[DataMember(Name="RootName")]
		public override string StoreKind
		{
			get
			{
				return this.storeKind;
			}
			set
			{
				if ((this.storeKind != value))
				{
					this.OnPropertyChanging();
					this.storeKind = value;
					this.OnPropertyChanged("StoreKind");
				}
			}
		}
		
		public FileBackupDomain Store
		{
			get
			{
				return this.storeRef == null ? null : this.storeRef.Target as FileBackupDomain;
			}
			set
			{
				// Raises events only on a real change: null to a value, any value to null, or a
				// different target compared by reference. If the old target was collected and null
				// is assigned, storeRef is still non-null, so events fire and the reference is
				// cleared.
				if (this.storeRef == null && value != null || this.storeRef != null && (value == null || (object)(this.storeRef.Target as FileBackupDomain) != (object)value))
				{
					this.OnPropertyChanging();
					this.storeRef = value != null ? new System.WeakReference(value) : null;
					this.OnPropertyChanged("Store");
				}
			}
		}
			
		/// <summary>
		/// Exposes Store through the base record's Domain property.
		/// </summary>
		public override DomainRecordBase Domain {
			get {
				return this.Store;
			}
		}
			
		public Folder Folder
		{
			get
			{
				return this.folderRef == null ? null : this.folderRef.Target as Folder;
			}
			set
			{
				// Uses the same change test as Store, applied to the folder's weak reference.
				if (this.folderRef == null && value != null || this.folderRef != null && (value == null || (object)(this.folderRef.Target as Folder) != (object)value))
				{
					this.OnPropertyChanging();
					this.folderRef = value != null ? new System.WeakReference(value) : null;
					this.OnPropertyChanged("Folder");
				}
			}
		}
			
		/// <summary>
		/// Exposes Folder through the base record's DomainHandle property.
		/// </summary>
		public override FileEntity DomainHandle {
			get {
				return this.Folder;
			}
		}
			
        [DataMember(Name = "FileBackup")]
        public EntitySet<FileBackup> FileBackups
		{
			get
			{
                // The first read runs the loading hook on the set built in the constructor. Later
                // reads rerun the hook on that set only while FileBackupsStale is set. Each read
                // clears the stale flag.
                if (!fileBackupsLoaded)
                {
                    fileBackupsLoaded = true;
                    OnFileBackupsAdding(this, fileBackups, "_1543464279");
                }
                else if (FileBackupsStale)
                {
                    OnFileBackupsAdding(this, fileBackups, "_1543464279");
                }
                FileBackupsStale = false;
				return this.fileBackups;
			}
			set
			{
                // Null clears the current set and marks it unloaded, so the next read reruns the
                // loading hook on it.
                if (value == null)
                {
                    fileBackupsLoaded = false;
                    // Clearing the set runs DetachFileBackup for each removed backup, which nulls
                    // its Entry. Because the loaded flag was just reset, the next read reruns the
                    // loading hook.
                    fileBackups.Clear();
                }
                else
                {
                    if (!fileBackupsAssigned)
                    {
                        fileBackupsAssigned = true;
                        OnFileBackupsAssigning(this, ref value, "_1543464279");
                    }
                    // Assign refills the existing set instance instead of swapping it, so the
                    // attach and detach callbacks from the constructor stay in place.
                    fileBackups.Assign(value);
                }
			}
		}
			
		/// <summary>
		/// Raises PropertyChanging on this store before the backup's Entry is pointed at it.
		/// </summary>
		private void AttachFileBackup(FileBackup entity)
		{
			this.OnPropertyChanging();
			entity.Entry = this;
		}
			
		private void DetachFileBackup(FileBackup entity)
		{
			this.OnPropertyChanging();
			entity.Entry = null;
		}

		/// <summary>
		/// Lists Store first and then Folder, skipping any that are unset or collected. The array
		/// is cached, so later changes to Store or Folder show only after Parents is set to null. A
		/// non-null assignment is ignored.
		/// </summary>
		public override ScriptibleEntity[] Parents {
			get {
				if((this.parents == null))
                {
                        var lst = new List<ScriptibleEntity>();
			
						if ((this.Store != null))
						{
						    lst.Add(this.Store);
						}
			
						if ((this.Folder != null))
						{
						    lst.Add(this.Folder);
						}

                    this.parents = lst.ToArray();
                }
                return this.parents;
			}
			set {
				if (value == null)
                {
                    this.parents = null;
                }
			}
		}
			
		/// <summary>
		/// Reads FileBackups, so the first build may run the loading hook. The result is cached
		/// until Children is set to null.
		/// </summary>
		public override ScriptibleEntity[] Children {
			get {
				if((this.children == null))
                {
			
						var lst = new List<ScriptibleEntity>();
						
						foreach (FileBackup backup in this.FileBackups)
						{
						    lst.Add(backup);
						}

                    this.children = lst.ToArray();
                }
                return this.children;
			}
			set {
				if (value == null)
                {
                    this.children = null;
                }
			}
		}
			
		/// <summary>
		/// A Store or Folder that is unset or collected is skipped. Each parent drops this entry
		/// from its set before the reference is cleared.
		/// </summary>
		public override void DetachFromParents() {
			FileBackupDomain store = this.Store;
			if (store != null) store.FileBackups.Remove(this);
			this.Store = null;
			Folder folder = this.Folder;
			if (folder != null) folder.FileBackupStores.Remove(this);
			this.Folder = null;
		}

        /// <summary>
        /// Holds the target record weakly, so it reads as null once that record has been collected.
        /// </summary>
        public FileBackupStore CopyTarget
        {
            get
            {
                return copyTargetRef == null ? null : copyTargetRef.Target as FileBackupStore;
            }
            set
            {
                var obj = new System.WeakReference(value);
                this.copyTargetRef = obj;
            }
        }
        /// <summary>
        /// CopyTo fills the new record and also attaches it to the context, so the caller gets an
        /// attached record.
        /// </summary>
        public FileBackupStore CreateCopy(FileSystemVShellDataContext Context, bool isEntityFieldDetailLimited)
        {
            FileBackupStore obj = new FileBackupStore();
            this.CopyTo(Context, obj, isEntityFieldDetailLimited);
            return obj;
        }
        /// <summary>
        /// Copies the base state and the scalar fields, then the backups. A backup already marked
        /// IsVisited reuses its Snapshot, so a backup shared by several stores gets a single copy.
        /// Example: a backup with two parents gets its copy and visitCount 1 from the first store;
        /// the second store reuses that copy, visitCount reaches 2, which equals Parents.Length,
        /// and the backup detaches (unless detail is limited).
        /// </summary>
        public void CopyTo(FileSystemVShellDataContext Context, FileBackupStore obj, bool isEntityFieldDetailLimited)
        {
            CopyBaseStateTo(obj);
            obj.StoreId = StoreId;
            obj.DomainId = DomainId;
            obj.StoreName = StoreName;
            obj.IsDefault = IsDefault;
            obj.StoreKind = StoreKind;
            // Takes an array snapshot first, because DetachFromParents during the loop can remove
            // a backup from this very set.
            FileBackup[] backups = this.FileBackups.ToArray();
            FileBackup2 copy;
            foreach (FileBackup o1 in backups)
            {
                if (!o1.IsVisited)
                {
                    copy = o1.CreateCopy(Context, isEntityFieldDetailLimited);
                    o1.Snapshot = copy;
                    o1.IsVisited = true;
                }
                else
                    copy = o1.Snapshot;
                obj.Items.Add(copy);
                o1.visitCount++;
                if (!isEntityFieldDetailLimited && o1.visitCount == o1.Parents.Length)
                    o1.DetachFromParents();
            }
            // Attached only after every copied backup has been added to Items.
            Context.FileBackupStores.Attach(obj);
        }
		}
	/// <summary>
	/// Extension data whose only carried value is ContentUriEx. The two CopyPropertiesTo overloads
	/// copy it into another extension or into a FileBrowseable2's ContentUri. ResetProperties
	/// clears it back to null.
	/// </summary>
	public abstract class IFileBrowseableDataExt
	{
		public abstract string ContentUriEx { get; set; }

		public abstract IFileBrowseableDataExt CreateNextItem();

		public abstract bool LoadFromSource(Uri SrcUri, out object obj);

		/// <summary>
		/// Overloads are picked by the argument's compile-time type, so a FileBrowseable2 passed as
		/// object-typed data would not reach the second overload.
		/// </summary>
		public virtual void CopyPropertiesTo(IFileBrowseableDataExt item)
		{
			item.ContentUriEx = this.ContentUriEx;
		}
		
		public virtual void CopyPropertiesTo(FileBrowseable2 obj)
		{
			obj.ContentUri = this.ContentUriEx;
		}

        public virtual void ResetProperties()
        {
            ContentUriEx = null;
        }
	}
	
	/// <summary>
	/// A FileNode holding a FileName and a ContentUri. Its Parents and Children are always empty
	/// arrays and DetachFromParents does nothing. The base class's setters reach its notifications
	/// through the overridden Raise methods.
	/// </summary>
	[DataContract(Name="FileBrowseable")]
	public class FileBrowseable2 : FileNode, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		
		private global::System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler;
		
		private global::System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
		
		private string fileName;
		
		private string contentUri;
		
		#region Extensibility Method Definitions
		/// <summary>
		/// Runs from the constructor, including when a FileCustomAppData is constructed, and in
		/// that case before the subclass's own creation step.
		/// </summary>
		private void OnCreated()
        {
            FileSystemVShellDataContext.RaiseAlertChange(this);
        }
		#endregion
		
		public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				global::System.ComponentModel.PropertyChangingEventHandler h2 = this.propertyChangingHandler;
				global::System.ComponentModel.PropertyChangingEventHandler h1;
				do
				{
					h1 = h2;
					global::System.ComponentModel.PropertyChangingEventHandler h3 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Combine(h1, value);
					h2 = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, h3, h1);
				} while ((object)h2 != (object)h1);
			}
			remove
			{
				System.ComponentModel.PropertyChangingEventHandler h2 = this.propertyChangingHandler;
				System.ComponentModel.PropertyChangingEventHandler h1;
				do
				{
					h1 = h2;
					System.ComponentModel.PropertyChangingEventHandler h3 = (System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Remove(h1, value);
					h2 = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, h3, h1);
				} while ((object)h2 != (object)h1);
			}
		}
		
		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				global::System.ComponentModel.PropertyChangedEventHandler h2 = this.propertyChangedHandler;
				global::System.ComponentModel.PropertyChangedEventHandler h1;
				do
				{
					h1 = h2;
					global::System.ComponentModel.PropertyChangedEventHandler h3 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(h1, value);
					h2 = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, h3, h1);
				} while ((object)h2 != (object)h1);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangedEventHandler h2 = this.propertyChangedHandler;
				global::System.ComponentModel.PropertyChangedEventHandler h1;
				do
				{
					h1 = h2;
					global::System.ComponentModel.PropertyChangedEventHandler h3 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(h1, value);
					h2 = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, h3, h1);
				} while ((object)h2 != (object)h1);
			}
		}
		
		protected override void RaisePropertyChanging()
		{
			global::System.ComponentModel.PropertyChangingEventHandler h = this.propertyChangingHandler;
			if ((object)h != null)
			{
				h(this, emptyChangingEventArgs);
			}
		}
		
		protected override void RaisePropertyChanged(string propertyName)
		{
			global::System.ComponentModel.PropertyChangedEventHandler h = this.propertyChangedHandler;
			if ((object)h != null)
			{
				h(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
        /// <summary>
        /// Uses FileName as the key, so reading the key while FileName is null throws a
        /// NullReferenceException.
        /// </summary>
        public override string EntityKey
        {
            get
            {
                return this.FileName.ToString();
            }
        }

		/// <summary>
		/// Nothing is ever added to these lists, so both caches hold empty arrays once built.
		/// </summary>
		private ScriptibleEntity[] parents = null;
		private ScriptibleEntity[] children = null;
		private System.WeakReference ownerRecordRef = null;
		public FileBrowseable2()
		{
			OnCreated();
		}
		
		[DataMember(Name="FileID")]
		public override string FileName
		{
			get
			{
				return this.fileName;
			}
			set
			{
				if ((this.fileName != value))
				{
					this.RaisePropertyChanging();
					this.fileName = value;
					this.RaisePropertyChanged("FileName");
				}
			}
		}
		
		[DataMember(Name="ContentUri")]
		public string ContentUri
		{
			get
			{
				return this.contentUri;
			}
			set
			{
				if ((this.contentUri != value))
				{
					this.RaisePropertyChanging();
					this.contentUri = value;
					this.RaisePropertyChanged("ContentUri");
				}
			}
		}

		public override ScriptibleEntity[] Parents {
			get {
				if((this.parents == null))
                {
                        var lst = new List<ScriptibleEntity>();
			

                        
                        this.parents = lst.ToArray();
                }
                return this.parents;
			}
			set {
				if (value == null)
                {
                    this.parents = null;
                }
			}
		}
			
		public override ScriptibleEntity[] Children {
			get {
				if((this.children == null))
                {
			
						var lst = new List<ScriptibleEntity>();

                        this.children = lst.ToArray();
                }
                return this.children;
			}
			set {
				if (value == null)
                {
                    this.children = null;
                }
			}
		}
			
		public override void DetachFromParents() {
		}

        /// <summary>
        /// Held weakly like CopyTarget; it reads as null after collection.
        /// </summary>
        public FileBrowseable OwnerRecord
        {
            get
            {
                return ownerRecordRef == null ? null : ownerRecordRef.Target as FileBrowseable;
            }
            set
            {
                var obj = new System.WeakReference(value);
                this.ownerRecordRef = obj;
            }
        }
        public FileBrowseable CreateRecord(FileSystemVShellDataContext Context, bool isEntityFieldDetailLimited)
        {
            FileBrowseable obj = new FileBrowseable();
            this.CopyTo(Context, obj, isEntityFieldDetailLimited);
            return obj;
        }
        /// <summary>
        /// Order matters. A new PermissionRecord becomes the parent, with obj added to its
        /// Histories, and this node's state is copied into that parent through the CopyTo overload
        /// for the parent's type. Then the keys are set from FileName and ContentUri, and obj is
        /// attached to the context last.
        /// </summary>
        public void CopyTo(FileSystemVShellDataContext Context, FileBrowseable obj, bool isEntityFieldDetailLimited)
        {
            CopyBaseStateTo(obj);
            obj.Parent = new PermissionRecord();
            obj.Parent.Histories.Add(obj);
            this.CopyTo(Context, obj.Parent, isEntityFieldDetailLimited);
            obj.Key = FileName;
            obj.SecondaryKey = ContentUri;
            Context.FileBrowseables.Attach(obj);
        }
		}
	/// <summary>
	/// Both overloads forward to the base. A FileCustomAppData is a FileBrowseable2, so the second
	/// one ends by setting its ContentUri.
	/// </summary>
	public abstract class IFileCustomAppDataDataExt : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileBrowseableDataExt
	{
		public virtual void CopyPropertiesTo(IFileCustomAppDataDataExt item)
		{
			base.CopyPropertiesTo(item);
		}
		
		public virtual void CopyPropertiesTo(FileCustomAppData obj)
		{
			base.CopyPropertiesTo(obj);
		}

        public override void ResetProperties()
        {
            base.ResetProperties();
        }
	}
	
	/// <summary>
	/// Keeps its own fileName field and its own event handler fields, separate from the base's.
	/// Because the Raise methods are overridden, the inherited ContentUri setter also notifies
	/// subscribers of this class's events. It adds a lazily loaded set of data handlers and a
	/// derived DataItems list.
	/// </summary>
	[DataContract(Name="FileCustomAppData")]
	public class FileCustomAppData : GarreLix.FileSystem.Data.FileSystemVShellDB.FileBrowseable2, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		
		private global::System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler;
		
		private global::System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
		
		private string fileName;
		
		#region Extensibility Method Definitions
        /// <summary>
        /// The base constructor's RaiseAlertChange runs before this step. NotifyRecord03 comes
        /// after the handler set is built.
        /// </summary>
        private void OnCreated()
        {
            FileSystemVShellDataContext.NotifyRecord03(this);
        }
        /// <summary>
        /// Follows the same path as the backup loading step. Only handlers the hook puts in the
        /// change list are sent to NotifySelectedRecords09, and then each of them is marked as no
        /// longer initializing.
        /// </summary>
        void OnCustomDataHandlersLoading(ScriptibleEntity sender, EntitySet<FileCustomDataHandler2> items, string propertyName)
        {
            List<FileCustomDataHandler2> changes = new List<FileCustomDataHandler2>();
            HandlingResult e = HandlingResult.UnHandled;
            if (ChangeHandler != null)
                ChangeHandler.OnCustomDataHandlersLoading(this, items, changes, ref e);
            if (e != HandlingResult.Handled)
            {
                var connectedValues = new List<FileCustomDataHandler2>(items);
            }
            if (changes.Count > 0)
            {
                bool bo;
                FileSystemVShellDataContext.NotifySelectedRecords09(sender, changes, propertyName, out bo);
                foreach (FileCustomDataHandler2 o in changes)
                    o.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// The change list starts as every incoming handler, so with no ChangeHandler all of them
        /// are forwarded. The hook may replace items, and the setter then assigns that replacement.
        /// </summary>
        void OnCustomDataHandlersAssigning(ScriptibleEntity sender, ref EntitySet<FileCustomDataHandler2> items, string propertyName)
        {
            var changes = items.ToList();
            HandlingResult e = HandlingResult.UnHandled;
            if (ChangeHandler != null)
                ChangeHandler.OnCustomDataHandlersAssigning(this, ref items, changes, ref e);
            if (e != HandlingResult.Handled)
            {
                var connectedValues = new List<FileCustomDataHandler2>(items);
            }
            if (changes.Count > 0)
            {
                bool bo;
                FileSystemVShellDataContext.NotifySelectedRecordsByRef09(sender, ref changes, propertyName, out bo);
                foreach (FileCustomDataHandler2 o in changes)
                    o.IsDataInitializing = false;
            }
        }
		#endregion
		
		public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				global::System.ComponentModel.PropertyChangingEventHandler h2 = this.propertyChangingHandler;
				global::System.ComponentModel.PropertyChangingEventHandler h1;
				do
				{
					h1 = h2;
					global::System.ComponentModel.PropertyChangingEventHandler h3 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Combine(h1, value);
					h2 = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, h3, h1);
				} while ((object)h2 != (object)h1);
			}
			remove
			{
				System.ComponentModel.PropertyChangingEventHandler h2 = this.propertyChangingHandler;
				System.ComponentModel.PropertyChangingEventHandler h1;
				do
				{
					h1 = h2;
					System.ComponentModel.PropertyChangingEventHandler h3 = (System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Remove(h1, value);
					h2 = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, h3, h1);
				} while ((object)h2 != (object)h1);
			}
		}
		
		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				global::System.ComponentModel.PropertyChangedEventHandler h2 = this.propertyChangedHandler;
				global::System.ComponentModel.PropertyChangedEventHandler h1;
				do
				{
					h1 = h2;
					global::System.ComponentModel.PropertyChangedEventHandler h3 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(h1, value);
					h2 = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, h3, h1);
				} while ((object)h2 != (object)h1);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangedEventHandler h2 = this.propertyChangedHandler;
				global::System.ComponentModel.PropertyChangedEventHandler h1;
				do
				{
					h1 = h2;
					global::System.ComponentModel.PropertyChangedEventHandler h3 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(h1, value);
					h2 = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, h3, h1);
				} while ((object)h2 != (object)h1);
			}
		}
		
		protected override void RaisePropertyChanging()
		{
			global::System.ComponentModel.PropertyChangingEventHandler h = this.propertyChangingHandler;
			if ((object)h != null)
			{
				h(this, emptyChangingEventArgs);
			}
		}
		
		protected override void RaisePropertyChanged(string propertyName)
		{
			global::System.ComponentModel.PropertyChangedEventHandler h = this.propertyChangedHandler;
			if ((object)h != null)
			{
				h(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
        public override string EntityKey
        {
            get
            {
                return this.FileName.ToString();
            }
        }
			
		/// <summary>
		/// Null by default. While it is null, loading forwards nothing and assigning forwards every
		/// item.
		/// </summary>
		public FileCustomChangeHandler ChangeHandler = null;
		private EntitySet<FileCustomDataHandler2> fileCustomDataHandlers = null;
		private bool fileCustomDataHandlersLoaded = false;
		/// <summary>
		/// Set by outside code or by DataItems to make the next FileCustomDataHandlers read rerun
		/// the loading hook; each read clears it.
		/// </summary>
		public bool CustomDataHandlersStale = false;
		/// <summary>
		/// Makes the assigning hook run only for the first non-null assignment.
		/// </summary>
		private bool fileCustomDataHandlersAssigned = false;
		/// <summary>
		/// A cache derived from the handler set; DataItems decides when to rebuild it.
		/// </summary>
		private List<ApplicationEntity> dataItems = null;
		public bool DataItemsStale = false;
		private ScriptibleEntity[] parents = null;
		private ScriptibleEntity[] children = null;
		private System.WeakReference ownerRecordRef = null;
		public FileCustomAppData()
		{
			this.fileCustomDataHandlers = new EntitySet<FileCustomDataHandler2>(new Action<FileCustomDataHandler2>(this.AttachFileCustomDataHandler), new Action<FileCustomDataHandler2>(this.DetachFileCustomDataHandler));
			OnCreated();
		}
		
		[DataMember(Name="FileID")]
		public override string FileName
		{
			get
			{
				return this.fileName;
			}
			set
			{
				if ((this.fileName != value))
				{
					this.RaisePropertyChanging();
					this.fileName = value;
					this.RaisePropertyChanged("FileName");
				}
			}
		}
		
		[DataMember(Name="FileCustomDataHandler")]
		public EntitySet<FileCustomDataHandler2> FileCustomDataHandlers
		{
			get
			{
                if (!fileCustomDataHandlersLoaded)
                {
                    fileCustomDataHandlersLoaded = true;
                    // The first read runs the loading hook on the set built in the constructor,
                    // and later reads rerun it only while CustomDataHandlersStale is set.
                    OnCustomDataHandlersLoading(this, fileCustomDataHandlers, "__1857816256");
                }
                else if (CustomDataHandlersStale)
                {
                    OnCustomDataHandlersLoading(this, fileCustomDataHandlers, "__1857816256");
                }
                CustomDataHandlersStale = false;
				return this.fileCustomDataHandlers;
			}
			set
			{
                // Null clears the set, which runs the detach callback for each handler, and marks
                // it unloaded, so the next read reloads it.
                if (value == null)
                {
                    fileCustomDataHandlersLoaded = false;
                    fileCustomDataHandlers.Clear();
                }
                else
                {
                    if (!fileCustomDataHandlersAssigned)
                    {
                        fileCustomDataHandlersAssigned = true;
                        OnCustomDataHandlersAssigning(this,ref value, "__1857816256");
                    }
                    fileCustomDataHandlers.Assign(value);
                }
			}
		}
			
		/// <summary>
		/// Raises PropertyChanging before the handler's DataStream is pointed at this entity.
		/// </summary>
		private void AttachFileCustomDataHandler(FileCustomDataHandler2 entity)
		{
			this.RaisePropertyChanging();
			entity.DataStream = this;
		}
			
		private void DetachFileCustomDataHandler(FileCustomDataHandler2 entity)
		{
			this.RaisePropertyChanging();
			entity.DataStream = null;
		}
			
		public List<ApplicationEntity> DataItems {
			get {
                // Rebuilds when there is no cache yet, when DataItemsStale is set, or when the
                // handler count differs from the cached count. Each FileCustomDataHandlers read in
                // this test may run the loading hook.
                if (dataItems == null || FileCustomDataHandlers != null && FileCustomDataHandlers.Count != dataItems.Count || DataItemsStale)
				{
					var lst = new List<ApplicationEntity>();
					if (FileCustomDataHandlers != null)
					{
						// Marks the set stale right before enumerating it, so the foreach read
						// reruns the loading hook and the list is built from fresh contents.
						CustomDataHandlersStale = true;
						foreach (var itm in FileCustomDataHandlers)
						{
							// Keeps only handlers that have an AudioParent and are not deleted.
							// Example: three handlers with one deleted give two items. The count
							// test then sees 3 against 2, so every read rebuilds the list.
							if (itm.AudioParent != null && !itm.IsDeleted)
								lst.Add(itm.AudioParent);
						}
					}

                    	this.dataItems = lst;
					DataItemsStale = false;
				}
				return this.dataItems;
			}
			set
			{
				// Only null is honored, and it forces a rebuild on the next read.
				if (value == null)
                {
                    this.dataItems = null;
                }
			}
		}
			
		public override ScriptibleEntity[] Parents {
			get {
				if((this.parents == null))
                {
                        var lst = new List<ScriptibleEntity>();
			

                        
                        this.parents = lst.ToArray();
                }
                return this.parents;
			}
			set {
				if (value == null)
                {
                    this.parents = null;
                }
			}
		}
			
		/// <summary>
		/// Built from FileCustomDataHandlers, so the first build may trigger loading. It stays
		/// cached until set to null.
		/// </summary>
		public override ScriptibleEntity[] Children {
			get {
				if((this.children == null))
                {
			
						var lst = new List<ScriptibleEntity>();
						
						foreach (FileCustomDataHandler2 handler in this.FileCustomDataHandlers)
						{
						    lst.Add(handler);
						}

                        this.children = lst.ToArray();
                }
                return this.children;
			}
			set {
				if (value == null)
                {
                    this.children = null;
                }
			}
		}
			
		public override void DetachFromParents() {
		}

        /// <summary>
        /// Held weakly; it reads as null once collected.
        /// </summary>
        public FileCustomAppData2 OwnerRecord
        {
            get
            {
                return ownerRecordRef == null ? null : ownerRecordRef.Target as FileCustomAppData2;
            }
            set
            {
                var obj = new System.WeakReference(value);
                this.ownerRecordRef = obj;
            }
        }
        /// <summary>
        /// The returned record is already attached to the context by CopyTo.
        /// </summary>
        public FileCustomAppData2 CreateRecord(FileSystemVShellDataContext Context, bool isEntityFieldDetailLimited)
        {
            FileCustomAppData2 obj = new FileCustomAppData2();
            this.CopyTo(Context, obj, isEntityFieldDetailLimited);
            return obj;
        }
        /// <summary>
        /// A new FileBrowseable becomes the parent, and obj is added to its CustomAppDataItems. The
        /// inherited CopyTo for FileBrowseable then fills that parent, gives it a PermissionRecord
        /// parent of its own and attaches it. Handlers are copied with the same visit rule as
        /// backups: reuse Copy once visited, and detach when visitCount equals Parents.Length and
        /// detail is not limited.
        /// </summary>
        public void CopyTo(FileSystemVShellDataContext Context, FileCustomAppData2 obj, bool isEntityFieldDetailLimited)
        {
            CopyBaseStateTo(obj);
            obj.Parent = new FileBrowseable();
            obj.Parent.CustomAppDataItems.Add(obj);
            this.CopyTo(Context, obj.Parent, isEntityFieldDetailLimited);
            obj.FileId = FileName;
            // Takes an array snapshot because a handler's DetachFromParents can change this set
            // while the loop runs.
            FileCustomDataHandler2[] arr = FileCustomDataHandlers.ToArray();
            FileCustomDataHandler copy;
            foreach (FileCustomDataHandler2 o1 in arr)
            {
                if (!o1.IsVisited)
                {
                    copy = o1.CreateCopy(Context,isEntityFieldDetailLimited);
                    o1.Copy = copy;
                    o1.IsVisited = true;
                }
                else
                    copy = o1.Copy;
                obj.AppDataItems.Add(copy);
                o1.visitCount++;
                if (!isEntityFieldDetailLimited && o1.visitCount == o1.Parents.Length)
                    o1.DetachFromParents();
            }
            // Attached after the parent chain and all handler copies are in place.
            Context.FileCustomAppDatas.Attach(obj);
        }
		}

#endregion
}
#pragma warning restore 1591
