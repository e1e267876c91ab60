/*
 * Declares hook classes through which callers can fill or replace backup-store collections, the
 * abstract bases for store and domain records, and FileBackupDomain. FileBackupDomain holds weak
 * links to a folder and an owner, plus a lazily filled EntitySet of FileBackupStore2. Reading
 * FileBackups runs the adding hook on the first read and again whenever StoreDirty is set, and the
 * first non-null assignment runs the assigning hook once. Stores that a hook reports in its
 * changes list go to the data context as a batch and are then marked as no longer initializing.
 * CopyTo uses visit flags so that a store shared by several domains is copied only once, and
 * ResetVisited clears those flags down the Children tree.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Both methods do nothing by default, which leaves result as UnHandled and the changes list as
	/// it was passed in. An override can append stores to changes or set result to Handled.
	/// </summary>
	public abstract class FileBackupDomainHooks {

		/// <summary>
		/// entities is the domain's own live set. Stores appended to changes are the ones
		/// RaiseFileBackupsAdding forwards to the context.
		/// </summary>
		public virtual void OnFileBackupsAdding ( FileBackupDomain entity , EntitySet<FileBackupStore2> entities , List<FileBackupStore2> changes , ref HandlingResult result ) {}

		/// <summary>
		/// entities is passed by ref, so an override can substitute the whole set that the
		/// FileBackups setter then assigns. changes arrives as a copy of the incoming set.
		/// </summary>
		public virtual void OnFileBackupsAssigning ( FileBackupDomain entity , ref EntitySet<FileBackupStore2> entities , List<FileBackupStore2> changes, ref HandlingResult result ) {}
	}

	/// <summary>
	/// Same pattern as FileBackupDomainHooks, but for the FileBackup set of a FileBackupStore2.
	/// Both methods do nothing unless overridden.
	/// </summary>
	public abstract class FileBackupOwnerHooks {

		public virtual void OnOwnerFileBackupsAdding ( FileBackupStore2 entity , EntitySet<FileBackup> entities , List<FileBackup> changes , ref HandlingResult result ) {}

		public virtual void OnOwnerFileBackupsAssigning ( FileBackupStore2 entity , ref EntitySet<FileBackup> entities , List<FileBackup> changes, ref HandlingResult result ) {}
	}

	public abstract partial class StoreRecordBase : TableRecord {

		public abstract override event PropertyChangingEventHandler PropertyChanging;

		public abstract override event PropertyChangedEventHandler PropertyChanged;
		public abstract string StoreId {get;set;}
		
		public abstract string DomainId {get;set;}
		
		public abstract string StoreName {get;set;}
		
		public abstract bool IsDefault {get;set;}

		public abstract string StoreKind {get;set;}

		public abstract DomainRecordBase Domain {get;}

        public abstract FileEntity DomainHandle { get; }

        /// <summary>
        /// Compares only the StoreId strings, by value. A null argument throws when StoreId is read
        /// from it.
        /// </summary>
        public bool IsSameStore(StoreRecordBase other) {
            return StoreId == other.StoreId;
        }

        /// <summary>
        /// Copies the base state and the five scalar fields. The Domain link is not copied.
        /// </summary>
        public virtual void CopyValuesTo(StoreRecordBase other) {
            CopyBaseStateTo(other);
            other.StoreId = StoreId;
            other.DomainId = DomainId;
            other.StoreName = StoreName;
            other.IsDefault = IsDefault;
            other.StoreKind = StoreKind;
        }

        /// <summary>
        /// The walk descends only from a node that is marked visited, and it clears the flag before
        /// recursing. A cycle back to this node therefore stops there, and a child that has already
        /// been reset is skipped. visitCount returns to zero together with the flag.
        /// </summary>
        public override void ResetVisited() {   if( IsVisited ) { IsVisited = false;visitCount=0; foreach( var child in Children ){ child.ResetVisited(); } } }
    }

	public abstract class DomainRecordBase : ScriptibleEntity {

		public abstract event PropertyChangingEventHandler PropertyChanging;

		public abstract event PropertyChangedEventHandler PropertyChanged;
		public abstract string DomainId {get;set;}
		
		public abstract string EntryId {get;set;}
		
		public abstract string FileSysId {get;set;}
		
		public abstract string DomainName {get;set;}
		
		public abstract string DomainType {get;set;}

		public abstract string EncodingType { get; set; }

        public abstract KeyValueBase DomainKindLink { get; }

        public abstract RecordBase OwnerLink { get; }

        /// <summary>
        /// Compares only the DomainId strings. A null argument throws.
        /// </summary>
        public bool IsSameDomain(DomainRecordBase other) {
            return DomainId == other.DomainId;
        }

        /// <summary>
        /// Copies the base state and the six scalar fields. The DomainKindLink and OwnerLink
        /// references are not copied.
        /// </summary>
        public virtual void CopyValuesTo(DomainRecordBase other) {
            CopyBaseStateTo(other);
            other.DomainId = DomainId;
            other.EntryId = EntryId;
            other.FileSysId = FileSysId;
            other.DomainName = DomainName;
            other.DomainType = DomainType;
            other.EncodingType = EncodingType;
        }

        /// <summary>
        /// Same reset rule as for store records: the flag is cleared before recursing, so cycles
        /// and shared children are visited at most once per reset.
        /// </summary>
        public override void ResetVisited() {   if( IsVisited ) { IsVisited = false;visitCount=0; foreach( var child in Children ){ child.ResetVisited(); } } }
    }

	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileBackupDomain")]
	public class FileBackupDomain : DomainRecordBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One empty-name args instance is shared by every PropertyChanging call on this type.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private string domainId;
		
		private string entryId;
		
		private string fileSysId;
		
		private string domainName;
		
		private string domainType;
		
		private string encodingType;
		
		/// <summary>
		/// Weak link behind DomainKind, so the folder can be collected while this domain still
		/// exists.
		/// </summary>
		private System.WeakReference domainKindRef;

		/// <summary>
		/// Weak link behind Owner, with the same collection behaviour as domainKindRef.
		/// </summary>
		private System.WeakReference ownerRef;

		/// <summary>
		/// Held strongly and owned by this domain. The constructor gives it the callbacks that set
		/// or clear each store's Store link.
		/// </summary>
		private EntitySet<FileBackupStore2> fileBackups;

        /// <summary>
        /// False until the first read of FileBackups. Assigning null sets it back to false, so the
        /// next read runs the adding hook again.
        /// </summary>
        private bool fileBackupsLoaded;
    
		/// <summary>
		/// A caller sets this so the next read of FileBackups reruns the adding hook. Every read
		/// resets it.
		/// </summary>
		public bool StoreDirty;

        /// <summary>
        /// Set by the first non-null assignment, and later assignments skip the assigning hook.
        /// </summary>
        private bool fileBackupsAssigned;

		/// <summary>
		/// Optional. When it is null, both raise methods go straight to the changes check.
		/// </summary>
		public FileBackupDomainHooks DomainHooks = null;

		private System.WeakReference valueRef = null;

		private object valueHolder = null;

		private ScriptibleEntity[] parents = null;

		private ScriptibleEntity[] children = null;

		private System.WeakReference snapshotRef = null;

		#region 扩展点

        private void OnCreated()
        {
            // Every new domain is reported to the data context from the constructor, after the set
            // has been created.
            FileSystemVShellDataContext.RaiseSegmentChange(this);
        }

		#endregion

		public FileBackupDomain()
		{
			domainKindRef = null;
			ownerRef = null;
			// Adding a store to the set calls AttachFileBackup and removing one calls
			// DetachFileBackup, which keeps each store's Store link in step with its membership.
			fileBackups = new EntitySet<FileBackupStore2>(this.AttachFileBackup, this.DetachFileBackup);
			OnCreated();
		}

        #region 派发关系事件

        /// <summary>
        /// Raises PropertyChanging on the domain before the store's link is pointed here. No
        /// matching PropertyChanged is raised.
        /// </summary>
        private void AttachFileBackup(FileBackupStore2 entity) {
            OnPropertyChanging();
            entity.Store = this;
        }
        private void DetachFileBackup(FileBackupStore2 entity) {
            OnPropertyChanging();
            entity.Store = null;
        } 

        #endregion
        
        /// <summary>
        /// changes starts empty, so with no hook nothing is forwarded. Only stores that a hook
        /// appends reach RaiseTokenBatch, along with sender and relationKey. Each forwarded store
        /// then has IsDataInitializing set to false.
        /// </summary>
        private void RaiseFileBackupsAdding(ScriptibleEntity sender, EntitySet<FileBackupStore2> entities , string relationKey ) {

            var changes = new List<FileBackupStore2>();

            HandlingResult result = HandlingResult.UnHandled;

            if (DomainHooks != null) {

                DomainHooks.OnFileBackupsAdding(this, entities, changes, ref result);
            }

            if (result != HandlingResult.Handled) {
                var pending = new List<FileBackupStore2>(entities);
            }

            if (changes.Count > 0) {
                bool done;
                FileSystemVShellDataContext.RaiseTokenBatch(sender, changes, relationKey, out done);
                foreach (var item in changes) {
                    item.IsDataInitializing = false;
                }
            }
        }

		/// <summary>
		/// Unlike the adding path, changes starts as a copy of the incoming set. With no hook,
		/// every assigned store is forwarded. Example: assigning a set of three stores with
		/// DomainHooks null sends all three through RaiseTokenBatchRef and then clears
		/// IsDataInitializing on each.
		/// </summary>
		private void RaiseFileBackupsAssigning(ScriptibleEntity sender, ref EntitySet<FileBackupStore2> entities , string relationKey ) {

            var changes = entities.ToList();

            HandlingResult result = HandlingResult.UnHandled;

            // Because entities is passed by ref, a hook can replace the set that the caller goes
            // on to assign.
            if (DomainHooks != null) DomainHooks.OnFileBackupsAssigning(this, ref entities, changes, ref result);
		
            if (result != HandlingResult.Handled) {
                var pending = new List<FileBackupStore2>(entities);
            }

            if (changes.Count > 0) {
                bool done;
                // changes is passed by ref, so the loop below marks whatever list the context
                // leaves in it.
                FileSystemVShellDataContext.RaiseTokenBatchRef(sender , ref changes , relationKey , out done);
                foreach (var item in changes) {
                    item.IsDataInitializing = false;
                }
            }
		}
    
        #region 领域

        /// <summary>
        /// Arrays are held strongly and other objects only weakly, so a non-array value can read
        /// back as null after collection. Assigning null clears both holders.
        /// </summary>
        public object Value {
            get {
                if (valueHolder != null) return valueHolder; else return (valueRef == null) ? null : valueRef.Target;
            }
            set {
                if (value != null) { if (value.GetType().IsArray) valueHolder = value; else { valueHolder = null; valueRef = new System.WeakReference(value); } }
                else { valueHolder = null; valueRef = null; }
            }
        }

        public bool IsReadOnly { get { return false; } }

        #endregion

        #region INotifyPropertyChanging, INotifyPropertyChanged

        /// <summary>
        /// Subscribing uses the same compare-and-swap loop as the backup record. Changing
        /// notifications carry an empty name, and changed notifications name the property.
        /// </summary>
        private PropertyChangingEventHandler propertyChangingHandler;      private PropertyChangedEventHandler propertyChangedHandler;                                      public override event PropertyChangingEventHandler PropertyChanging                                       {                                          add {                                              PropertyChangingEventHandler current = propertyChangingHandler;                                              PropertyChangingEventHandler previous;                                              do {                                                  previous = current;                                                  PropertyChangingEventHandler updated = ( PropertyChangingEventHandler )System.Delegate.Combine( ( System.Delegate )previous , ( System.Delegate )value );                                                  current = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>( ref propertyChangingHandler , updated , previous );                                              }                                              while ( ( object )current != ( object )previous );                                          }                                           remove {                                              PropertyChangingEventHandler current = propertyChangingHandler;                                              PropertyChangingEventHandler previous;                                              do {                                                  previous = current;                                                  PropertyChangingEventHandler updated = ( PropertyChangingEventHandler )System.Delegate.Remove( ( System.Delegate )previous , ( System.Delegate )value );                                                  current = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>( ref propertyChangingHandler , updated , previous );                                              }                                              while ( ( object )current != ( object )previous );                                          }                                      }            public override event PropertyChangedEventHandler PropertyChanged                                   {                                       add {                                           PropertyChangedEventHandler current = propertyChangedHandler;                                           PropertyChangedEventHandler previous;                                           do {                                               previous = current;                                               PropertyChangedEventHandler updated = ( PropertyChangedEventHandler )System.Delegate.Combine( ( System.Delegate )previous , ( System.Delegate )value );                                               current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>( ref propertyChangedHandler , updated , previous );                                           }                                           while ( ( object )current != ( object )previous );                                       }                                        remove {                                           PropertyChangedEventHandler current = propertyChangedHandler;                                           PropertyChangedEventHandler previous;                                           do {                                               previous = current;                                               PropertyChangedEventHandler updated = ( PropertyChangedEventHandler )System.Delegate.Remove( ( System.Delegate )previous , ( System.Delegate )value );                                               current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>( ref propertyChangedHandler , updated , previous );                                           }                                           while ( ( object )current != ( object )previous );                                       }                                   }                protected virtual void OnPropertyChanging ( ) {                                            if ( ( object )propertyChangingHandler != null ) {                                                propertyChangingHandler.Invoke( this , emptyChangingEventArgs );                                            }                                        }                        protected virtual void OnPropertyChanged ( string propertyName ) {                                     if ( ( object )propertyChangedHandler != null ) {                                         propertyChangedHandler.Invoke( this , new PropertyChangedEventArgs( propertyName ) );                                     }                                  }

		#endregion

        public override string EntityKey {
            get {
                // A null DomainId throws here.
                return this.DomainId.ToString();
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name="DomainID")]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="EntryID")]
        public override string EntryId
        {
            get
            {
                return this.entryId;
            }
            set
            {
                if ((this.entryId != value))
                {
					this.OnPropertyChanging();
                    this.entryId = value;
                    this.OnPropertyChanged("EntryId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="FileSysID")]
        public override string FileSysId
        {
            get
            {
                return this.fileSysId;
            }
            set
            {
                if ((this.fileSysId != value))
                {
					this.OnPropertyChanging();
                    this.fileSysId = value;
                    this.OnPropertyChanged("FileSysId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="DomainName")]
        public override string DomainName
        {
            get
            {
                return this.domainName;
            }
            set
            {
                if ((this.domainName != value))
                {
					this.OnPropertyChanging();
                    this.domainName = value;
                    this.OnPropertyChanged("DomainName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="DomainType")]
        public override string DomainType
        {
            get
            {
                return this.domainType;
            }
            set
            {
                if ((this.domainType != value))
                {
					this.OnPropertyChanging();
                    this.domainType = value;
                    this.OnPropertyChanged("DomainType");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name="EncodingType")]
		public override string EncodingType
		{
			get
			{
				return this.encodingType;
			}
			set
			{
				if ((this.encodingType != value))
				{
					this.OnPropertyChanging();
					this.encodingType = value;
					this.OnPropertyChanged("EncodingType");
				} 
			}
		}

        public FileSystemFolder DomainKind
        {
            get
            {
                return this.domainKindRef == null ? null : this.domainKindRef.Target as FileSystemFolder;
            }
            set
            {
				// Fires only when the link goes from empty to set, from set to empty, or to a
				// different object by reference. A link whose folder was collected counts as set.
				if (((this.domainKindRef == null && value != null) 
							|| (this.domainKindRef != null && (value == null || (object)(this.domainKindRef.Target as FileSystemFolder) != (object)value))))
				{
                    this.OnPropertyChanging();
                    this.domainKindRef = value != null ? new System.WeakReference(value) : null;
                    this.OnPropertyChanged("DomainKind");
                }
            }
        }

        public override KeyValueBase DomainKindLink {
            get {
                return this.DomainKind;
            }
        }
        
        public FolderEntry Owner
        {
            get
            {
                return this.ownerRef == null ? null : this.ownerRef.Target as FolderEntry;
            }
            set
            {
				// Same change rule as DomainKind, but for the weakly held FolderEntry.
				if (((this.ownerRef == null && value != null) 
							|| (this.ownerRef != null && (value == null || (object)(this.ownerRef.Target as FolderEntry) != (object)value))))
				{
                    this.OnPropertyChanging();
                    this.ownerRef = value != null ? new System.WeakReference(value) : null;
                    this.OnPropertyChanged("Owner");
                }
            }
        }

        /// <summary>
        /// Exposes Owner as the base record type and is null whenever Owner is null or has been
        /// collected.
        /// </summary>
        public override RecordBase OwnerLink {
            get {
                return this.Owner;
            }
        }
        
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileBackupStore")]
		public EntitySet<FileBackupStore2> FileBackups {
            get {
                // On first read, the adding hook fills the existing set. Later
                // reads rerun the hook only when StoreDirty is set. Otherwise the cached set is
                // returned as it is.
                if (!fileBackupsLoaded){

					fileBackupsLoaded = true;
					RaiseFileBackupsAdding(this, fileBackups , "_243820235");

				}

				else if (StoreDirty) {

					RaiseFileBackupsAdding(this, fileBackups , "_243820235");
				}

				// This runs on every read, the first included, so a StoreDirty set before the
				// first read does not cause a second hook call.
				StoreDirty = false;
				return fileBackups;
            }
            set {
                // Clearing removes every store, which runs DetachFileBackup for each one, and
                // marking the set unloaded makes the next read rerun the adding hook.
                if (value == null) {
                    fileBackupsLoaded = false;
                    fileBackups.Clear();
                } else {
                    // The assigning hook runs only for the first non-null assignment. Assigning
                    // null does not reset fileBackupsAssigned.
                    if (!fileBackupsAssigned) {
                        fileBackupsAssigned = true;
                        RaiseFileBackupsAssigning(this, ref value , "_243820235");
					}
                    // Replaces the current contents with the items of value, which may be a set
                    // the hook substituted through ref.
                    fileBackups.Assign(value);
                }
            }
        }
        
        /// <summary>
        /// Built once in the order DomainKind, Owner, skipping links that are unset or collected.
        /// It stays cached until the setter receives null, and a non-null value given to the setter
        /// is ignored.
        /// </summary>
        public override ScriptibleEntity[] Parents {
            get {
                if (parents == null) {
                    var list = new System.Collections.Generic.List<ScriptibleEntity>();
                    if (DomainKind != null) list.Add(DomainKind);
                    if ( Owner != null ) list.Add( Owner );

                    parents = list.ToArray();
                }
                return parents;
            }
            set {
                if (value == null) parents = null;
            }
        }

        /// <summary>
        /// Reading Children goes through FileBackups, so the first call can run the adding hook.
        /// The cached array does not follow later changes to the set until the setter receives
        /// null.
        /// </summary>
        public override ScriptibleEntity[] Children {
            get {
                if (children == null) {
                    var list = new System.Collections.Generic.List<ScriptibleEntity>();
                    foreach ( var child in FileBackups ) list.Add( child );
                    children = list.ToArray();
                }
                return children;
            }
            set {
                if (value == null) children = null;
            }
        }

        public override void DetachFromParents() {
            // A parent that is unset or collected is skipped. Each removal goes through the link,
            // so it has to come before that link is cleared.
            FileSystemFolder domainKind = this.DomainKind;
            if (domainKind != null) domainKind.BackupDomains.Remove(this);
            DomainKind = null;
            FolderEntry owner = this.Owner;
            if (owner != null) owner.FileBackupDomains.Remove(this);
            Owner = null;
        }

        /// <summary>
        /// The getter returns null if nothing was assigned or if the snapshot has been collected.
        /// Each assignment, null included, replaces the weak reference.
        /// </summary>
        public VersionRecord Snapshot {
            get {
                return snapshotRef == null ? null : snapshotRef.Target as VersionRecord;
            }
            set {
                snapshotRef = new System.WeakReference(value);
            }
        }

        /// <summary>
        /// Returns a new VersionRecord filled and attached by CopyTo, including copies of the
        /// stores.
        /// </summary>
        public VersionRecord CreateCopy ( FileSystemVShellDataContext context , bool keepSource ) {
				VersionRecord copy = new VersionRecord();
				CopyTo( context , copy , keepSource );
				return copy;
			}

		/// <summary>
		/// The first domain to reach a store creates its copy and records it in CopyTarget, and
		/// later domains reuse that copy. A store shared by two domains therefore appears as one
		/// copy in both targets' Stores. The flags stay set afterwards, so a later CopyTo over the
		/// same stores would reuse the earlier CopyTarget unless ResetVisited clears them first.
		/// </summary>
		public void CopyTo ( FileSystemVShellDataContext context , VersionRecord target , bool keepSource ) {
				CopyBaseStateTo( target );
				target.DomainId = DomainId;
				target.EntryId = EntryId;
				target.FileSysId = FileSysId;
				target.DomainName = DomainName;
				target.DomainType = DomainType;
				target.EncodingType = EncodingType;
				// The loop runs over an array copy, so any change that DetachFromParents makes to
				// FileBackups inside the loop does not disturb the enumeration. Reading
				// FileBackups here can also run the adding hook.
				var items = FileBackups.ToArray();
				foreach ( var item in items ) {
					FileBackupStore storeCopy;
					if ( !item.IsVisited ) {
						storeCopy = item.CreateCopy( context , keepSource );
						item.CopyTarget = storeCopy;
						item.IsVisited = true;
					} else storeCopy = item.CopyTarget;
					target.Stores.Add( storeCopy );
					// Example: a store whose Parents holds this domain and one other reaches
					// visitCount 1 here. With keepSource false, it is detached only when the other
					// parent's copy brings the count to 2.
					item.visitCount ++;
					// keepSource set to true leaves the source graph linked. When it is false, a
					// source store is detached once its own visits reach its own parents.
					if ( ! keepSource && item.visitCount == item.Parents.Length ) item.DetachFromParents();
				}
				// The target is attached only after every store copy has been added to its Stores.
				context.__1972481260.Attach( target );
			}
	}
}
