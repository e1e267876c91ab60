/*
 * Gives a security storage record change notification, weakly held links to its two parents, and
 * two record sets that load on demand, and copies it into a SecurityStorage2 snapshot. StoreBase
 * and EntryBase declare their fields as abstract properties and copy them through those accessors.
 * SecurityStorage fills its domain and log sets on first read, or when flagged stale, by asking an
 * optional EntitySetHandler2 for records and passing them to static FileSystemVShellDataContext
 * methods. Parents and Children are built once and cached until set to null. FillSnapshot marks
 * each child with IsVisited and visitCount so a shared child is copied once per pass, and
 * ResetVisited walks Children to clear those marks before another pass.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System.Runtime.Serialization;

	/// <summary>
	/// Empty virtual hooks that a subclass overrides to supply records; SecurityStorage calls them
	/// from its lazy getters and its first non-null set assignment, then passes on whatever ends up
	/// in the changes list. The result argument starts as HandlingResult.UnHandled and
	/// SecurityStorage does not read it after the call.
	/// </summary>
	public abstract class EntitySetHandler2
    {
        /// <summary>
        /// Called with the live set and an empty changes list; any records the override adds to
        /// changes are passed to the data context, and then each one has IsDataInitializing
        /// cleared.
        /// </summary>
        public virtual void OnDomainAdding(SecurityStorage entity, System.Data.Linq.EntitySet<SecurityDomain2> entities, System.Collections.Generic.List<SecurityDomain2> changes, ref HandlingResult result)
        {
        }
        /// <summary>
        /// The set arrives by ref, so an override can swap in another set, which the DomainRecords
        /// setter then assigns; changes arrives already holding a copy of the incoming records.
        /// </summary>
        public virtual void OnDomainReplacing(SecurityStorage entity, ref System.Data.Linq.EntitySet<SecurityDomain2> entities, System.Collections.Generic.List<SecurityDomain2> changes, ref HandlingResult result)
        {
        }
        /// <summary>
        /// Log counterpart of OnDomainAdding, with the same empty-list contract.
        /// </summary>
        public virtual void OnLogAdding(SecurityStorage entity, System.Data.Linq.EntitySet<SecurityStorageLog> entities, System.Collections.Generic.List<SecurityStorageLog> changes, ref HandlingResult result)
        {
        }
        /// <summary>
        /// Log counterpart of OnDomainReplacing; replacing the ref set changes what the LogRecords
        /// setter assigns.
        /// </summary>
        public virtual void OnLogReplacing(SecurityStorage entity, ref System.Data.Linq.EntitySet<SecurityStorageLog> entities, System.Collections.Generic.List<SecurityStorageLog> changes, ref HandlingResult result)
        {
        }
    }
}
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System.Runtime.Serialization;

	public abstract partial class StoreBase : ScriptibleEntity
    {

		/// <summary>
		/// StoreBase works only through the abstract accessors below, so HasSameStoreId and CopyTo
		/// behave the same for every subclass, and a subclass decides whether writes raise
		/// notifications.
		/// </summary>
		public abstract event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public abstract event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public abstract string StoreId
		{
			get;
			set;
		}
		
		public abstract string AccountSystemId
		{
			get;
			set;
		}
		
		public abstract string ApplicationContextId
		{
			get;
			set;
		}
		
		public abstract bool AllocationFailed
		{
			get;
			set;
		}
		
		public abstract bool IsStoreActive
		{
			get;
			set;
		}
		
		public abstract bool IsUpdatePending
		{
			get;
			set;
		}
		
		public abstract string StoreEntry
		{
			get;
			set;
		}
		
		public abstract string StoreEntryDisplay
		{
			get;
			set;
		}
		
		public abstract string StoreEntryKind
		{
			get;
			set;
		}
		
		public abstract string StoreEntryKindDisplay
		{
			get;
			set;
		}
		
		public abstract string StoreName
		{
			get;
			set;
		}
		
		/// <summary>
		/// Nullable, so there are three states; CopyTo carries a null across as null rather than as
		/// false.
		/// </summary>
		public abstract System.Nullable<bool> IsDefaultStore
		{
			get;
			set;
		}
		
		public abstract System.Nullable<bool> IsStoreAvailable
		{
			get;
			set;
		}
		
		public abstract string StorePath
		{
			get;
			set;
		}
		
		public abstract string StoreRoot
		{
			get;
			set;
		}
		
		public abstract string TempFilePath
		{
			get;
			set;
		}

		/// <summary>
		/// Read-only links that a subclass maps to its parent entities; CopyTo does not copy them.
		/// </summary>
		public abstract NamedEntity Owner
		{
			get;
		}

		public abstract NamedEntity2 Log
		{
			get;
		}
		
		/// <summary>
		/// Uses string == on the ids, so the match is ordinal and case-sensitive, and two null ids
		/// count as the same; a null other throws NullReferenceException.
		/// </summary>
		public bool HasSameStoreId(StoreBase other)
		{
			return StoreId == other.StoreId;
		}
		
		/// <summary>
		/// Copies base state first, then each scalar through the target's setters, so a
		/// SecurityStorage target raises change events only for the values that differ. Owner, Log
		/// and any child sets are left as they are on the target.
		/// </summary>
		public virtual void CopyTo(StoreBase other)
		{
			base.CopyBaseStateTo(other);
			other.StoreId = this.StoreId;
			other.AccountSystemId = this.AccountSystemId;
			other.ApplicationContextId = this.ApplicationContextId;
			other.AllocationFailed = this.AllocationFailed;
			other.IsStoreActive = this.IsStoreActive;
			other.IsUpdatePending = this.IsUpdatePending;
			other.StoreEntry = this.StoreEntry;
			other.StoreEntryDisplay = this.StoreEntryDisplay;
			other.StoreEntryKind = this.StoreEntryKind;
			other.StoreEntryKindDisplay = this.StoreEntryKindDisplay;
			other.StoreName = this.StoreName;
			other.IsDefaultStore = this.IsDefaultStore;
			other.IsStoreAvailable = this.IsStoreAvailable;
			other.StorePath = this.StorePath;
			other.StoreRoot = this.StoreRoot;
			other.TempFilePath = this.TempFilePath;
		}
		
		/// <summary>
		/// Descends only from an entity still marked visited, so a node reached along two paths is
		/// cleared once and a cycle ends. On SecurityStorage, reading Children can trigger the lazy
		/// loads of its record sets.
		/// </summary>
		public override void ResetVisited()
		{
			if (this.IsVisited) {
				this.IsVisited = false;
				this.visitCount = 0;
				ScriptibleEntity item = null;
				foreach (ScriptibleEntity item_1 in this.Children) {
					item = item_1;
					item.ResetVisited();
				}
			}
		}
	}
}
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System.Runtime.Serialization;

	/// <summary>
	/// Serialized by DataContractSerializer under the name SecurityStorage; several member names
	/// differ from the property names, for example StoreID and AccntSysID, and these names must
	/// stay stable for data already written.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name="SecurityStorage")]
	public class SecurityStorage : global::GarreLix.FileSystem.Data.FileSystemVShellDB.StoreBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name serves every PropertyChanging raise, so
		/// no allocation is made per write, and listeners cannot tell which property is about to
		/// change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		/// <summary>
		/// The parent links are held weakly, so this entity does not keep its AccountSystem2 or
		/// ApplContext2 alive, and the getters return null once a parent has been collected.
		/// </summary>
		private System.WeakReference accountSystemRef;

		private System.WeakReference applicationContextRef;

		private string storeId;

		private string accountSystemId;

		private string applicationContextId;

		private bool allocationFailed;

		private bool isStoreActive;

		private bool isUpdatePending;

		private string storeEntry;

		private string storeEntryDisplay;

		private string storeEntryKind;

		private string storeEntryKindDisplay;

		private string storeName;

		private System.Nullable<bool> isDefaultStore;

		private System.Nullable<bool> isStoreAvailable;

		private string storePath;

		private string storeRoot;

		private string tempFilePath;

		/// <summary>
		/// Public and optional; while it is null, the lazy loads add nothing and only records
		/// already in the sets are seen.
		/// </summary>
		public EntitySetHandler2 ChangeHandler = null;

		/// <summary>
		/// Weak slot of CachedTarget, used for any non-array value.
		/// </summary>
		private System.WeakReference cachedTargetRef = null;

		/// <summary>
		/// Strong slot of CachedTarget, used for arrays; the getter checks it first.
		/// </summary>
		private object cachedTargetArray = null;

		private System.Data.Linq.EntitySet<SecurityDomain2> domainRecords = null;

		private bool domainRecordsLoaded = false;

		/// <summary>
		/// Setting this true makes the next DomainRecords read run the handler again on the same
		/// set; every read clears it.
		/// </summary>
		public bool DomainStale = false;

		/// <summary>
		/// Lets only the first non-null assignment go through OnDomainReplacing; assigning null
		/// does not reset it, so later assignments skip the handler.
		/// </summary>
		private bool domainRecordsReplaced = false;

		private System.Data.Linq.EntitySet<SecurityStorageLog> logRecords = null;

		private bool logRecordsLoaded = false;

		public bool LogStale = false;

		private bool logRecordsReplaced = false;

		/// <summary>
		/// Parents and Children caches, built on first read and dropped only when null is assigned
		/// to the matching property.
		/// </summary>
		private ScriptibleEntity[] parents = null;

		private ScriptibleEntity[] children = null;

		/// <summary>
		/// Held weakly, so the snapshot lives only while something else references it.
		/// </summary>
		private System.WeakReference snapshotRef = null;
		
		#region Extensibility Method Declarations

		/// <summary>
		/// Runs as the last step of the constructor, so both record sets already exist when the
		/// data context is told about the new entity.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType42Single(this);
		}

		/// <summary>
		/// A handler that supplies three records sends all three to RaiseRecordType40List, then
		/// clears their IsDataInitializing; if it supplies none, the raiser is not called. The
		/// cancelled value is not consulted, so the flags are cleared either way.
		/// </summary>
		private void OnDomainAdding(ScriptibleEntity sender, System.Data.Linq.EntitySet<SecurityDomain2> entities, string propertyName)
		{
			System.Collections.Generic.List<SecurityDomain2> changes = new System.Collections.Generic.List<SecurityDomain2>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.ChangeHandler != null) {
				this.ChangeHandler.OnDomainAdding(this, entities, changes, ref result);
			}
			if (changes.Count > 0) {
				bool cancelled;
				FileSystemVShellDataContext.RaiseRecordType40List(sender, changes, propertyName, out cancelled);
				foreach (SecurityDomain2 item in changes)
					item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// The changes list starts as a copy of the incoming set, so a non-empty assignment reaches
		/// RaiseRecordType40RefList even without a handler. Because the list goes by ref, the
		/// clearing loop runs over whatever list the raiser hands back.
		/// </summary>
		private void OnDomainReplacing(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<SecurityDomain2> entities, string propertyName)
		{
			System.Collections.Generic.List<SecurityDomain2> changes = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.ChangeHandler != null) {
				this.ChangeHandler.OnDomainReplacing(this, ref entities, changes, ref result);
			}
			if (changes.Count > 0) {
				bool cancelled;
				FileSystemVShellDataContext.RaiseRecordType40RefList(sender, ref changes, propertyName, out cancelled);
				foreach (SecurityDomain2 item in changes)
					item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Same flow as OnDomainAdding, but the records go to OnEntitiesSaving02List.
		/// </summary>
		private void OnLogAdding(ScriptibleEntity sender, System.Data.Linq.EntitySet<SecurityStorageLog> entities, string propertyName)
		{
			System.Collections.Generic.List<SecurityStorageLog> changes = new System.Collections.Generic.List<SecurityStorageLog>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.ChangeHandler != null) {
				this.ChangeHandler.OnLogAdding(this, entities, changes, ref result);
			}
			if (changes.Count > 0) {
				bool cancelled;
				FileSystemVShellDataContext.OnEntitiesSaving02List(sender, changes, propertyName, out cancelled);
				foreach (SecurityStorageLog item in changes)
					item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Same flow as OnDomainReplacing, but the list goes by ref to OnEntitiesSavingByRef02List.
		/// </summary>
		private void OnLogReplacing(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<SecurityStorageLog> entities, string propertyName)
		{
			System.Collections.Generic.List<SecurityStorageLog> changes = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.ChangeHandler != null) {
				this.ChangeHandler.OnLogReplacing(this, ref entities, changes, ref result);
			}
			if (changes.Count > 0) {
				bool cancelled;
				FileSystemVShellDataContext.OnEntitiesSavingByRef02List(sender, ref changes, propertyName, out cancelled);
				foreach (SecurityStorageLog item in changes)
					item.IsDataInitializing = false;
			}
		}
		#endregion

		public object CachedTarget
		{
			get
			{
				// After setting an object and then an array, the getter returns the array; after
				// setting null it returns null. If the weakly held object has been collected, the
				// getter returns null.
				if (this.cachedTargetArray != null)
					return this.cachedTargetArray;
				else
					return this.cachedTargetRef == null ? null : this.cachedTargetRef.Target;
			}
			set
			{
				// Arrays are held strongly and any other value weakly. A non-array value clears
				// the array slot, and null clears both slots.
				if (value != null) {
					if (value.GetType().IsArray)
						this.cachedTargetArray = value;
					else {
						this.cachedTargetArray = null;
						this.cachedTargetRef = new System.WeakReference(value);
					}
				}
				else {
					this.cachedTargetArray = null;
					this.cachedTargetRef = null;
				}
			}
		}

		/// <summary>
		/// Always false; nothing in the class blocks writes.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raised before every field write and before each child is attached or detached, so
		/// listeners see the old state.
		/// </summary>
		protected virtual void OnPropertyChanging()
		{
			if (this.PropertyChanging != null) {
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// Allocates fresh event args each time, carrying the property name.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null) {
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Returns the StoreId string itself; a null StoreId makes this throw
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
		/// Each set is built with attach and detach callbacks, so adding a record to it links the
		/// record back to this entity and removing one unlinks it.
		/// </summary>
		public SecurityStorage()
		{
			this.accountSystemRef = null;
			this.applicationContextRef = null;
			this.domainRecords = new System.Data.Linq.EntitySet<SecurityDomain2>(new System.Action<SecurityDomain2>(this.AttachDomain), new System.Action<SecurityDomain2>(this.DetachDomain));
			this.logRecords = new System.Data.Linq.EntitySet<SecurityStorageLog>(new System.Action<SecurityStorageLog>(this.AttachLog), new System.Action<SecurityStorageLog>(this.DetachLog));
			OnCreated();
		}
		
		/// <summary>
		/// Every scalar setter below follows the same pattern: it writes and raises the changing
		/// and changed events only when the new value differs, with string == comparing contents,
		/// so assigning an equal value raises nothing.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="StoreID")]
		public override string StoreId
		{
			get
			{
				return this.storeId;
			}
			set
			{
				if ((this.storeId != value)) {
					this.OnPropertyChanging();
					this.storeId = value;
					this.OnPropertyChanged("StoreId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AccntSysID")]
		public override string AccountSystemId
		{
			get
			{
				return this.accountSystemId;
			}
			set
			{
				if ((this.accountSystemId != value)) {
					this.OnPropertyChanging();
					this.accountSystemId = value;
					this.OnPropertyChanged("AccountSystemId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ApplCntxtID")]
		public override string ApplicationContextId
		{
			get
			{
				return this.applicationContextId;
			}
			set
			{
				if ((this.applicationContextId != value)) {
					this.OnPropertyChanging();
					this.applicationContextId = value;
					this.OnPropertyChanged("ApplicationContextId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AllocationFailed")]
		public override bool AllocationFailed
		{
			get
			{
				return this.allocationFailed;
			}
			set
			{
				if ((this.allocationFailed != value)) {
					this.OnPropertyChanging();
					this.allocationFailed = value;
					this.OnPropertyChanged("AllocationFailed");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="IsStoreActive")]
		public override bool IsStoreActive
		{
			get
			{
				return this.isStoreActive;
			}
			set
			{
				if ((this.isStoreActive != value)) {
					this.OnPropertyChanging();
					this.isStoreActive = value;
					this.OnPropertyChanged("IsStoreActive");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="IsUpdatePending")]
		public override bool IsUpdatePending
		{
			get
			{
				return this.isUpdatePending;
			}
			set
			{
				if ((this.isUpdatePending != value)) {
					this.OnPropertyChanging();
					this.isUpdatePending = value;
					this.OnPropertyChanged("IsUpdatePending");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="StoreEntry")]
		public override string StoreEntry
		{
			get
			{
				return this.storeEntry;
			}
			set
			{
				if ((this.storeEntry != value)) {
					this.OnPropertyChanging();
					this.storeEntry = value;
					this.OnPropertyChanged("StoreEntry");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="StoreEntryDisplay")]
		public override string StoreEntryDisplay
		{
			get
			{
				return this.storeEntryDisplay;
			}
			set
			{
				if ((this.storeEntryDisplay != value)) {
					this.OnPropertyChanging();
					this.storeEntryDisplay = value;
					this.OnPropertyChanged("StoreEntryDisplay");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="StoreEntryKind")]
		public override string StoreEntryKind
		{
			get
			{
				return this.storeEntryKind;
			}
			set
			{
				if ((this.storeEntryKind != value)) {
					this.OnPropertyChanging();
					this.storeEntryKind = value;
					this.OnPropertyChanged("StoreEntryKind");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="StoreEntryKindDispl")]
		public override string StoreEntryKindDisplay
		{
			get
			{
				return this.storeEntryKindDisplay;
			}
			set
			{
				if ((this.storeEntryKindDisplay != value)) {
					this.OnPropertyChanging();
					this.storeEntryKindDisplay = value;
					this.OnPropertyChanged("StoreEntryKindDisplay");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="StoreName")]
		public override string StoreName
		{
			get
			{
				return this.storeName;
			}
			set
			{
				if ((this.storeName != value)) {
					this.OnPropertyChanging();
					this.storeName = value;
					this.OnPropertyChanged("StoreName");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="IsDefaultStore")]
		public override System.Nullable<bool> IsDefaultStore
		{
			get
			{
				return this.isDefaultStore;
			}
			set
			{
				// Lifted nullable comparison: going from null to false counts as a change and
				// raises both events, while false to false does not.
				if ((this.isDefaultStore != value)) {
					this.OnPropertyChanging();
					this.isDefaultStore = value;
					this.OnPropertyChanged("IsDefaultStore");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="IsStoreAvailable")]
		public override System.Nullable<bool> IsStoreAvailable
		{
			get
			{
				return this.isStoreAvailable;
			}
			set
			{
				if ((this.isStoreAvailable != value)) {
					this.OnPropertyChanging();
					this.isStoreAvailable = value;
					this.OnPropertyChanged("IsStoreAvailable");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="StorePath")]
		public override string StorePath
		{
			get
			{
				return this.storePath;
			}
			set
			{
				if ((this.storePath != value)) {
					this.OnPropertyChanging();
					this.storePath = value;
					this.OnPropertyChanged("StorePath");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="StoreRoot")]
		public override string StoreRoot
		{
			get
			{
				return this.storeRoot;
			}
			set
			{
				if ((this.storeRoot != value)) {
					this.OnPropertyChanging();
					this.storeRoot = value;
					this.OnPropertyChanged("StoreRoot");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="TempFilePath")]
		public override string TempFilePath
		{
			get
			{
				return this.tempFilePath;
			}
			set
			{
				if ((this.tempFilePath != value)) {
					this.OnPropertyChanging();
					this.tempFilePath = value;
					this.OnPropertyChanged("TempFilePath");
				}
			}
		}
		
		public AccountSystem2 AccountSystem
		{
			get
			{
				return this.accountSystemRef == null ? null : this.accountSystemRef.Target as AccountSystem2;
			}
			set
			{
				// A write happens when there is no link and the value is non-null, or when a link
				// exists and the value is null or a different object. If the old parent was
				// collected, Target is null, so assigning any object writes. Assigning null with
				// no link raises nothing. The cached Parents array is not rebuilt by this setter.
				if (((this.accountSystemRef == null) 
							&& (value != null)) 
							|| ((this.accountSystemRef != null) 
								&& ((value == null) 
								|| ((object)(this.accountSystemRef.Target as AccountSystem2) != (object)value)))) {
					this.OnPropertyChanging();
					// A new weak reference is made on every write rather than the old one being
					// retargeted.
					this.accountSystemRef = value != null ? new System.WeakReference(value) : null;
					this.OnPropertyChanged("AccountSystem");
				}
			}
		}
		
		/// <summary>
		/// Owner is the weakly held AccountSystem, so it can become null without any setter call.
		/// </summary>
		public override NamedEntity Owner
		{
			get
			{
				return this.AccountSystem;
			}
		}
		
		public ApplContext2 ApplicationContext
		{
			get
			{
				return this.applicationContextRef == null ? null : this.applicationContextRef.Target as ApplContext2;
			}
			set
			{
				// Same change test as AccountSystem, applied to the application context link.
				if (((this.applicationContextRef == null) 
							&& (value != null)) 
							|| ((this.applicationContextRef != null) 
								&& ((value == null) 
								|| ((object)(this.applicationContextRef.Target as ApplContext2) != (object)value)))) {
					this.OnPropertyChanging();
					this.applicationContextRef = value != null ? new System.WeakReference(value) : null;
					this.OnPropertyChanged("ApplicationContext");
				}
			}
		}
		
		/// <summary>
		/// Log is the weakly held ApplicationContext and can become null once that object is
		/// collected.
		/// </summary>
		public override NamedEntity2 Log
		{
			get
			{
				return this.ApplicationContext;
			}
		}

		/// <summary>
		/// Serialized under the name SecurityDomain.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="SecurityDomain")]
		public EntitySet<SecurityDomain2> DomainRecords
		{
			get
			{
				// The first read keeps the set built with the attach and detach callbacks, with any
				// records assigned earlier, and asks the handler to fill it. Later reads refill the
				// same set only while DomainStale is true. Every read clears DomainStale.
				if ((this.domainRecordsLoaded == false)) {
					this.domainRecordsLoaded = true;
					this.OnDomainAdding(this, this.domainRecords, "_752929321");
				}
				else {
					if ((this.DomainStale == true)) {
						this.OnDomainAdding(this, this.domainRecords, "_752929321");
					}
				}
				this.DomainStale = false;
				return this.domainRecords;
			}
			set
			{
				// The handler may swap the value through the ref argument before Assign. Assign
				// changes the contents of the existing set rather than the field, so the callbacks
				// built in the constructor stay in force.
				if ((value != null)) {
					if ((this.domainRecordsReplaced == false)) {
						this.domainRecordsReplaced = true;
						this.OnDomainReplacing(this, ref value, "_752929321");
					}
					this.domainRecords.Assign(value);
				}
				else {
					// Null clears the set and marks it unloaded, so the next read asks the handler
					// to fill it again.
					this.domainRecordsLoaded = false;
					this.domainRecords.Clear();
				}
			}
		}
		
		/// <summary>
		/// Called by the set when a domain record is added; it links the record to this entity
		/// through ParentRecord.
		/// </summary>
		private void AttachDomain(SecurityDomain2 entity)
		{
			this.OnPropertyChanging();
			entity.ParentRecord = this;
		}
		
		/// <summary>
		/// Called by the set when a domain record is removed; it clears the record's ParentRecord.
		/// </summary>
		private void DetachDomain(SecurityDomain2 entity)
		{
			this.OnPropertyChanging();
			entity.ParentRecord = null;
		}

		/// <summary>
		/// Serialized under the name SecurityStorageLog.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="SecurityStorageLog")]
		public EntitySet<SecurityStorageLog> LogRecords
		{
			get
			{
				// Same lazy-load rule as DomainRecords: a fill of the same set on first read, a
				// refill while LogStale is true, and the flag cleared on every read.
				if ((this.logRecordsLoaded == false)) {
					this.logRecordsLoaded = true;
					this.OnLogAdding(this, this.logRecords, "_957696573");
				}
				else {
					if ((this.LogStale == true)) {
						this.OnLogAdding(this, this.logRecords, "_957696573");
					}
				}
				this.LogStale = false;
				return this.logRecords;
			}
			set
			{
				// Mirrors the DomainRecords setter: the handler runs only on the first non-null
				// assignment, and null resets the loaded flag.
				if ((value != null)) {
					if ((this.logRecordsReplaced == false)) {
						this.logRecordsReplaced = true;
						this.OnLogReplacing(this, ref value, "_957696573");
					}
					this.logRecords.Assign(value);
				}
				else {
					this.logRecordsLoaded = false;
					this.logRecords.Clear();
				}
			}
		}
		
		/// <summary>
		/// Called by the set when a log record is added; it points the record's Target at this
		/// entity.
		/// </summary>
		private void AttachLog(SecurityStorageLog entity)
		{
			this.OnPropertyChanging();
			entity.Target = this;
		}
		
		/// <summary>
		/// Called by the set when a log record is removed; it clears the record's Target.
		/// </summary>
		private void DetachLog(SecurityStorageLog entity)
		{
			this.OnPropertyChanging();
			entity.Target = null;
		}
		
		public override ScriptibleEntity[] Parents
		{
			get
			{
				// Built from whichever parents are alive at the first read: with only
				// AccountSystem set, the array has one entry. Later link changes are not reflected
				// until null is assigned.
				if ((this.parents == null)) {
					System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
					if ((this.AccountSystem != null)) list.Add((ScriptibleEntity)(this.AccountSystem));
					if ((this.ApplicationContext != null)) list.Add((ScriptibleEntity)(this.ApplicationContext));
					this.parents = list.ToArray();
				}
				return this.parents;
			}
			set
			{
				// Only null is acted on; a non-null value is ignored and the cache is kept.
				if (value == null) this.parents = null;
			}
		}
		
		public override ScriptibleEntity[] Children
		{
			get
			{
				// Reads DomainRecords and then LogRecords, so the first Children read can run the
				// handler loads; domain records come first in the array.
				if ((this.children == null)) {
					System.Collections.Generic.List<ScriptibleEntity> list_1 = new System.Collections.Generic.List<ScriptibleEntity>();
					foreach (SecurityDomain2 item in this.DomainRecords) {
						list_1.Add((ScriptibleEntity)(item));
					}
					foreach (SecurityStorageLog item_2 in this.LogRecords) {
						list_1.Add((ScriptibleEntity)(item_2));
					}
					this.children = list_1.ToArray();
				}
				return this.children;
			}
			set
			{
				if (value == null) this.children = null;
			}
		}
		
		/// <summary>
		/// Each parent is read once into a local, so the weak link cannot be collected between the
		/// check and the removal. This entity is removed from the parent's collection before the
		/// link is cleared. The cached Parents array is kept.
		/// </summary>
		public override void DetachFromParents()
		{
			AccountSystem2 accountSystem = this.AccountSystem;
			if (accountSystem != null) accountSystem.SecurityStorages.Remove(this);
			this.AccountSystem = null;
			ApplContext2 applicationContext = this.ApplicationContext;
			if (applicationContext != null) applicationContext.SecurityEntries.Remove(this);
			this.ApplicationContext = null;
		}
		
		public SecurityStorage2 Snapshot
		{
			get
			{
				return this.snapshotRef == null ? null : this.snapshotRef.Target as SecurityStorage2;
			}
			set
			{
				// Always wraps the value, even null, so assigning null makes the getter return
				// null.
				this.snapshotRef = new System.WeakReference(value);
			}
		}
		
		public SecurityStorage2 CreateSnapshot(FileSystemVShellDataContext context, bool keepParents)
		{
			// Builds a new SecurityStorage2 and fills it with FillSnapshot.
			SecurityStorage2 d = new SecurityStorage2();
			this.FillSnapshot(context, d, keepParents);
			return d;
		}
		
		/// <summary>
		/// Copies the same scalars as CopyTo onto a SecurityStorage2 and then copies the children.
		/// The record sets are turned into arrays before each loop, so the loops work on fixed
		/// lists even if the sets change while children are copied or detached.
		/// </summary>
		public void FillSnapshot(FileSystemVShellDataContext context, SecurityStorage2 target, bool keepParents)
		{
			base.CopyBaseStateTo(target);
			target.StoreId = this.StoreId;
			target.AccountSystemId = this.AccountSystemId;
			target.ApplicationContextId = this.ApplicationContextId;
			target.AllocationFailed = this.AllocationFailed;
			target.IsStoreActive = this.IsStoreActive;
			target.IsUpdatePending = this.IsUpdatePending;
			target.StoreEntry = this.StoreEntry;
			target.StoreEntryDisplay = this.StoreEntryDisplay;
			target.StoreEntryKind = this.StoreEntryKind;
			target.StoreEntryKindDisplay = this.StoreEntryKindDisplay;
			target.StoreName = this.StoreName;
			target.IsDefaultStore = this.IsDefaultStore;
			target.IsStoreAvailable = this.IsStoreAvailable;
			target.StorePath = this.StorePath;
			target.StoreRoot = this.StoreRoot;
			target.TempFilePath = this.TempFilePath;
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain2[] array = this.DomainRecords.ToArray();
			foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain2 item in array) {
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain v = null;
				// The first visit in a pass creates the copy and caches it in CopyCache, and a
				// later visit from another parent reuses it, so a shared child appears once.
				// ResetVisited must run before the next pass, or the cached copies are reused.
				if (item.IsVisited == false) {
					v = item.CreateCopy(context, keepParents);
					item.CopyCache = v;
					item.IsVisited = true;
				}
				else {
					v = item.CopyCache;
				}
				target.Entries.Add(v);
				// Each child counts the parents that have copied it. When keepParents is false and
				// its count equals its own Parents length, the child is detached from its parents.
				item.visitCount++;
				// A child with two parents is not detached after the first parent's pass, where
				// its count is 1, but is detached after the second, where 2 equals Parents.Length.
				// With keepParents true the count still rises, but nothing is detached.
				if (((keepParents == false) 
							&& (item.visitCount == item.Parents.Length))) {
					item.DetachFromParents();
				}
			}
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorageLog[] logRecords = this.LogRecords.ToArray();
			foreach (SecurityStorageLog log in logRecords) {
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorageLog2 logCopy = null;
				// Same once-per-pass rule as for domain records, with CreateRecord building the
				// copy and Record caching it.
				if (log.IsVisited == false) {
					logCopy = log.CreateRecord(context, keepParents);
					log.Record = logCopy;
					log.IsVisited = true;
				}
				else {
					logCopy = log.Record;
				}
				target.Accesses.Add(logCopy);
				log.visitCount++;
				if (((keepParents == false) 
							&& (log.visitCount == log.Parents.Length))) {
					log.DetachFromParents();
				}
			}
			// Runs after every child copy has been added, so the target is attached to
			// SessionTable with its Entries and Accesses already filled.
			context.SessionTable.Attach(target);
		}
	}
}
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System.Runtime.Serialization;

	/// <summary>
	/// Abstract contract for entry records; like StoreBase, it compares and copies only through its
	/// abstract accessors.
	/// </summary>
	public abstract class EntryBase : TableRecord
    {

		public abstract override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public abstract override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public abstract string EntryId
		{
			get;
			set;
		}
		
		public abstract string EntryKind
		{
			get;
			set;
		}
		
		public abstract string EntryPath
		{
			get;
			set;
		}
		
		/// <summary>
		/// A non-nullable DateTime, so CopyTo always passes a value, including default(DateTime) if
		/// none was set.
		/// </summary>
		public abstract System.DateTime LastModified
		{
			get;
			set;
		}
		
		public abstract override string Description
		{
			get;
			set;
		}
		
		public abstract override string Notes
		{
			get;
			set;
		}

		/// <summary>
		/// Read-only links that a subclass supplies; CopyTo does not copy them.
		/// </summary>
		public abstract AccountRecordBase Parent
		{
			get;
		}

		public abstract StoreBase Store
		{
			get;
		}
		
		/// <summary>
		/// Compares ids with string ==, which is ordinal, so two null ids match; a null other
		/// throws NullReferenceException.
		/// </summary>
		public bool HasSameEntryId(EntryBase other)
		{
			return EntryId == other.EntryId;
		}
		
		/// <summary>
		/// Copies base state first, then the six values through the target's setters; Parent and
		/// Store are left as they are on the target.
		/// </summary>
		public virtual void CopyTo(EntryBase other)
		{
			base.CopyBaseStateTo(other);
			other.EntryId = this.EntryId;
			other.EntryKind = this.EntryKind;
			other.EntryPath = this.EntryPath;
			other.LastModified = this.LastModified;
			other.Description = this.Description;
			other.Notes = this.Notes;
		}
		
		/// <summary>
		/// Same guarded walk as StoreBase.ResetVisited: only a node still marked visited is cleared
		/// and descended into.
		/// </summary>
		public override void ResetVisited()
		{
			if (this.IsVisited) {
				this.IsVisited = false;
				this.visitCount = 0;
				ScriptibleEntity item = null;
				foreach (ScriptibleEntity item_1 in this.Children) {
					item = item_1;
					item.ResetVisited();
				}
			}
		}
	}
}
