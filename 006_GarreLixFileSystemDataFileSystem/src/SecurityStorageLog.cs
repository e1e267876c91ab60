/*
 * Defines three data-context entities: a security storage log, a security system, and a web URL
 * graph link. It also defines their abstract bases and the rule classes whose hooks they call.
 * Every scalar setter follows the same steps: it raises PropertyChanging, writes the field, then
 * raises PropertyChanged, and only when the value actually differs. Parent links are held through
 * WeakReference, so a parent that has been collected reads as null. Each entity can copy itself
 * into a record type and attach that copy to a table of FileSystemVShellDataContext. The copy pass
 * shares visit flags (IsVisited, visitCount, CopyRecord) that ResetVisited must clear before the
 * next pass.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	#pragma warning disable 1591

	
	/// <summary>
	/// The data-contract member names (LogID, AccessorID, StorageID, LogDateTime, LogLevel, LogMsg)
	/// differ from the C# property names. Serialized data uses the contract names, while change
	/// notifications use the property names.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name="SecurityStorageLog")]
	public  class SecurityStorageLog : FileFilter, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// TryLoad passes this instance to the callback. It runs at most once until IsLoaded is set
		/// back to false.
		/// </summary>
		public System.Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorageLog> Loader = null;
		private bool isLoaded = false;

		#region Private Fields

		
		/// <summary>
		/// Storage and Target read through these weak references, so a parent that has been
		/// garbage-collected comes back as null rather than staying alive because of this log.
		/// </summary>
		private global::System.WeakReference storageRef;
		private global::System.WeakReference targetRef;
		/// <summary>
		/// Backing pair for Reference: arrays are kept strongly in referenceValue, and any other
		/// object is kept weakly in referenceRef.
		/// </summary>
		private global::System.WeakReference referenceRef = null;
		private object referenceValue = null;

		/// <summary>
		/// This one shared instance is used for every PropertyChanging raise, so listeners are not
		/// told which property is about to change; the name arrives only with PropertyChanged.
		/// </summary>
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		//字段
		
		private string entryId;
		
		private string entryKind;
		
		private string entryPath;
		
		private System.DateTime lastModified;
		
		private string description;
		
		private string notes;

		#endregion
		
    #region Extensibility Method Declarations
    /// <summary>
    /// Called last in the constructor, so the static hook receives an instance whose weak-reference
    /// fields are already set.
    /// </summary>
    private void OnCreated()
    {
        global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.OnEntitySaving02(this);
    }
    #endregion

		
		public SecurityStorageLog()
		{
			
			// Both references start as null, so Storage, Target and the Parents list built from
			// them are empty until something is assigned.
			this.storageRef = default(global::System.WeakReference);
			this.targetRef = default(global::System.WeakReference);

			OnCreated();
		}

		
		#region Entity Property Holder
		
		/// <summary>
		/// In this and the following setters, assigning an equal value (null to null included)
		/// raises neither event. Otherwise the changing event fires before the field is written and
		/// the changed event fires after it.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="LogID")]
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
					this.RaisePropertyChanging();
					this.entryId = value;
					this.RaisePropertyChanged("EntryId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AccessorID")]
		public override string EntryKind
		{
			get
			{
				return this.entryKind;
			}
			set
			{
				if ((this.entryKind != value))
				{
					this.RaisePropertyChanging();
					this.entryKind = value;
					this.RaisePropertyChanged("EntryKind");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="StorageID")]
		public override string EntryPath
		{
			get
			{
				return this.entryPath;
			}
			set
			{
				if ((this.entryPath != value))
				{
					this.RaisePropertyChanging();
					this.entryPath = value;
					this.RaisePropertyChanged("EntryPath");
				}
			}
		}
		
		/// <summary>
		/// DateTime inequality compares ticks only. A value that differs only in Kind therefore
		/// counts as equal and is not stored.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="LogDateTime")]
		public override System.DateTime LastModified
		{
			get
			{
				return this.lastModified;
			}
			set
			{
				if ((this.lastModified != value))
				{
					this.RaisePropertyChanging();
					this.lastModified = value;
					this.RaisePropertyChanged("LastModified");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="LogLevel")]
		public override string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				if ((this.description != value))
				{
					this.RaisePropertyChanging();
					this.description = value;
					this.RaisePropertyChanged("Description");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="LogMsg")]
		public override string Notes
		{
			get
			{
				return this.notes;
			}
			set
			{
				if ((this.notes != value))
				{
					this.RaisePropertyChanging();
					this.notes = value;
					this.RaisePropertyChanged("Notes");
				}
			}
		}
		
		#endregion
		#region System Object Type Extension Properties
		
		/// <summary>
		/// Example: assigning an int[] keeps it alive through referenceValue. Assigning a plain
		/// object only keeps a weak reference, and the getter returns null once that object has
		/// been collected.
		/// </summary>
		public object Reference
		{
			get { return this.referenceValue ?? (this.referenceRef == null ? null : this.referenceRef.Target); }
			set
			{
				if (value != null)
				{
					// Storing an array leaves referenceRef as it was. The getter returns
					// referenceValue first, so the old weak target stays hidden while an array is
					// held.
					if (value.GetType().IsArray) this.referenceValue = value; 
					else { this.referenceValue = null; this.referenceRef = new WeakReference(value); }
				}
				else
				{
					this.referenceValue = null;
					this.referenceRef = null; 
				}
			}
		}
		
		public bool IsReadOnly { get { return false; } }
		
		/// <summary>
		/// The key is the EntryId text, so EntryId must be set before the key is read.
		/// </summary>
		public override string EntityKey { get { return this.EntryId.ToString(); } }
		
		#endregion
		
		public bool IsLoaded { get { return isLoaded; } set { isLoaded = value; } }
		/// <summary>
		/// Returns false only when no Loader is set. isLoaded is set after the call, so if Loader
		/// throws, the next TryLoad runs it again.
		/// </summary>
		public bool TryLoad() { if (Loader != null) { if (!isLoaded) { Loader(this); isLoaded = true; } return true; } return false; }
		
		#region Parents
		
		/// <summary>
		/// The setter raises events when going from unset to set, from set to null, or to an object
		/// other than the current target. If the old parent was collected, the cast gives null,
		/// which differs from any new non-null value, so that value is stored.
		/// </summary>
		public AccessIdentity Storage
		{
			get { return this.storageRef == null ? null : this.storageRef.Target as AccessIdentity; }
			set
			{
				if ((this.storageRef == null && value != null) || 
					(this.storageRef != null && (value == null || ((AccessIdentity)this.storageRef.Target) != value)))
				{
					this.RaisePropertyChanging();
					this.storageRef = value != null ? new WeakReference(value) : null;
					this.RaisePropertyChanged("Storage");
				}
			}
		}

		/// <summary>
		/// Parent exposes Storage through the base type, so code working on AccountRecordBase
		/// reaches the same weakly held object.
		/// </summary>
		public override AccountRecordBase Parent { get { return this.Storage; } }

		
		public SecurityStorage Target
		{
			get { return this.targetRef == null ? null : this.targetRef.Target as SecurityStorage; }
			set
			{
				if ((this.targetRef == null && value != null) || 
					(this.targetRef != null && (value == null || ((SecurityStorage)this.targetRef.Target) != value)))
				{
					this.RaisePropertyChanging();
					this.targetRef = value != null ? new WeakReference(value) : null;
					this.RaisePropertyChanged("Target");
				}
			}
		}

		/// <summary>
		/// Store exposes Target through the base type StoreBase.
		/// </summary>
		public override StoreBase Store { get { return this.Target; } }

		
		#endregion
		#region Children
		
		
		#endregion
		
		#region Ischemical
		
		/// <summary>
		/// Caches for Parents and Children, built on the first read and rebuilt only after the
		/// property is assigned null.
		/// </summary>
		private ScriptibleEntity[] parents = null;
		private ScriptibleEntity[] children = null;

		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		protected virtual void RaisePropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Built once, Storage first and then Target, skipping whichever is null. For example, with
		/// only Storage set the array has one element. Changing Storage or Target later leaves the
		/// cache as it is until Parents is assigned null; a non-null assignment is ignored.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{ 
				if (this.parents == null)
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					if (this.Storage != null) list.Add(this.Storage);
					if (this.Target != null) list.Add(this.Target);
					this.parents = list.ToArray();
				}
				return this.parents; 
			}
			set { if (value == null) this.parents = null; }
		}
		/// <summary>
		/// This entity has no children, so the cached array is always empty.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{ 
				if (this.children == null)
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();

					this.children = list.ToArray();
				}
				return this.children; 
			}
			set { if (value == null) this.children = null; }
		}
		public override void DetachFromParents()
		{
			// Each parent's collection is updated before its link is cleared, because Storage and
			// Target read null once the weak reference is dropped. A parent that is unset or
			// collected is skipped.
			AccessIdentity storage = this.Storage;
			if (storage != null) storage.SecurityStorageLogs.Remove(this);
			this.Storage = null;
			SecurityStorage target = this.Target;
			if (target != null) target.LogRecords.Remove(this);
			this.Target = null;
		}
		
		
		private WeakReference recordRef = null;
		#endregion
		
		/// <summary>
		/// Holds the record copy weakly. The setter wraps whatever it is given, null included, so
		/// the getter returns null both then and once the copy is collected.
		/// </summary>
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorageLog2 Record { get { return this.recordRef == null ? null : this.recordRef.Target as global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorageLog2; } set { this.recordRef = new WeakReference(value); } }
		
		/// <summary>
		/// Creates an empty SecurityStorageLog2 and fills it through CopyTo, which also attaches it
		/// to the context.
		/// </summary>
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorageLog2 CreateRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext context, bool keepLinks)
		{
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorageLog2 copy = new global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorageLog2();
			this.CopyTo(context, copy, keepLinks);
			return copy;
		}
		
		/// <summary>
		/// Copies the base state and the six scalar fields. Storage, Target and Reference are not
		/// carried over to the copy.
		/// </summary>
		public void CopyTo(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext context, global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorageLog2 copy, bool keepLinks)
		{
			CopyBaseStateTo(copy);
			copy.EntryId = EntryId;
			copy.EntryKind = EntryKind;
			copy.EntryPath = EntryPath;
			copy.LastModified = LastModified;
			copy.Description = Description;
			copy.Notes = Notes;
			
			// Attaching last means the copy enters TagTable with all its fields already filled.
			context.TagTable.Attach(copy);
		}
	}

	/// <summary>
	/// Hook points for SecuritySystem2's AccessSecurity set. The base methods do nothing, leaving
	/// changes empty and result as UnHandled, so only an override can add records for the batch
	/// handler.
	/// </summary>
	public abstract class SecuritySystemAssociationRules
	{
		
		/// <summary>
		/// Called on each load or stale reload of the set. Records an override adds to changes are
		/// passed to RaiseGroupBatch.
		/// </summary>
		public virtual void OnAccessSecurityChanging(global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecuritySystem2 entity, System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord> entitySet, System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) { }
		
		/// <summary>
		/// Called on the first non-null assignment of the set. entitySet is passed by ref, so an
		/// override can replace the set that is then assigned.
		/// </summary>
		public virtual void OnAccessSecurityAssigning(global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecuritySystem2 entity, ref System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord> entitySet, System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) { }
    }
	/// <summary>
	/// Holds the shared id and name of a security system and the copy and visit-reset steps that do
	/// not depend on the concrete type.
	/// </summary>
	public abstract class SecuritySystemBase : TableRecord
	{
		#region System Object Type Extension Properties
		
		public abstract override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public abstract override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		
		#endregion
		
		#region Entity Property Holder
		
		public abstract string SecSysId { get; set; }
		public abstract string SecSysName { get; set; }
		#endregion
		
		/// <summary>
		/// Uses string equality, so two null ids count as the same. other must not be null.
		/// </summary>
		public bool HasSameId(SecuritySystemBase other) { return this.SecSysId == other.SecSysId; }
		/// <summary>
		/// Copies the base state before the id and name, so a derived override can call this first
		/// and then add its own fields.
		/// </summary>
		public virtual void CopyBaseTo(SecuritySystemBase other)
		{
			CopyBaseStateTo(other);
			other.SecSysId = this.SecSysId;
			other.SecSysName = this.SecSysName;
		}

		/// <summary>
		/// Descends only from visited nodes. A node that is already reset is not entered again, so
		/// shared children or cycles do not cause repeated recursion. Reading Children can trigger
		/// a lazy load, such as AccessSecurity's changing hook.
		/// </summary>
		public override void ResetVisited()
		{
			if (this.IsVisited)
			{
				this.IsVisited = false;
				this.visitCount = 0;
				ScriptibleEntity[] children = this.Children;
				foreach (ScriptibleEntity child in children) child.ResetVisited();
			}
		}
	}

	/// <summary>
	/// Root entity that owns a set of AccessSecurityRecord children. Adding or removing a record
	/// updates that record's Session back-link.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name="SecuritySystem")]
	public  class SecuritySystem2 : SecuritySystemBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		#region Private Fields
		
		
		private global::System.WeakReference referenceRef = null;
		private object referenceValue = null;

		
		/// <summary>
		/// Created in the constructor with attach and detach callbacks, and then kept for the life
		/// of the object; the property setter clears or assigns into it rather than replacing it.
		/// </summary>
		private System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord> accessSecurity;
		
		#endregion

		/// <summary>
		/// accessSecurityLoaded records whether the getter has raised the changing hook.
		/// accessSecurityStale is public so outside code can force one more raise on the next read.
		/// </summary>
		private bool accessSecurityLoaded = false;
		public bool accessSecurityStale = false;
		/// <summary>
		/// Optional rule object. When null, a load adds nothing to the set. An assignment still
		/// sends the whole assigned set to the batch handler, because that path starts from the
		/// set's contents.
		/// </summary>
		public SecuritySystemAssociationRules AssociationRules = null;
		
		#region Private Static Fields
		
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
		
		#endregion

		
		//字段
		
		private string secSysId;
		
		private string secSysName;
		
		#region pre-Define
		
		/// <summary>
		/// Starts from an empty change list and an UnHandled result, then lets the rules add
		/// records. The batch handler is called only if at least one record was added.
		/// </summary>
		private void RaiseAccessSecurityChanging(ScriptibleEntity sender, System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord> entitySet, string memberName)
		{
			var changes = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord>();
			var result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (AssociationRules != null)
			{
				AssociationRules.OnAccessSecurityChanging(this, entitySet, changes, ref result);
			}
			if (!(result == global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Handled))
			{
				var actions = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord>(entitySet);
			}
			if (changes.Count > 0)
			{
				bool handled;
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.RaiseGroupBatch(sender, changes, memberName, out handled);
				// After the batch call, every record in the change list has IsDataInitializing set
				// to false.
				foreach (var action in changes) action.IsDataInitializing = false;
			}
		}
		/// <summary>
		/// The change list starts as a copy of the incoming set, taken before the rules can swap
		/// entitySet. Example: assigning a set of three records with no rules sends all three to
		/// RaiseGroupBatchRef, and each ends with IsDataInitializing false.
		/// </summary>
		private void RaiseAccessSecurityAssigning(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord> entitySet, string memberName)
		{
			var changes = System.Linq.Enumerable.ToList(entitySet);
			var result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if (AssociationRules != null) AssociationRules.OnAccessSecurityAssigning(this, ref entitySet, changes, ref result);
			if (!(result == global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Handled))
			{
				var actions = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord>(entitySet);
			}
			if (changes.Count > 0)
			{
				bool handled;
				// The batch handler receives the list by ref, so the loop below clears flags on
				// whichever list it leaves behind.
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.RaiseGroupBatchRef(sender, ref changes, memberName, out handled);
                    foreach (var change1 in changes)
                        change1.IsDataInitializing = false;
				
			}
		}		
		#endregion
		
		#region System Object Type Extension Properties
		
		/// <summary>
		/// Same split as in SecurityStorageLog: arrays are held strongly, other objects weakly.
		/// </summary>
		public object Reference
		{
			get { return this.referenceValue ?? (this.referenceRef == null ? null : this.referenceRef.Target); }
			set
			{
				if (value != null)
				{
					if (value.GetType().IsArray) this.referenceValue = value; 
					else { this.referenceValue = null; this.referenceRef = new WeakReference(value); }
				}
				else
				{
					this.referenceValue = null;
					this.referenceRef = null; 
				}
			}
		}
		
		public bool IsReadOnly { get { return false; } }
		
		/// <summary>
		/// The key is the SecSysId text, so the id must be set before the key is read.
		/// </summary>
		public override string EntityKey { get { return this.SecSysId.ToString(); } }
		
		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		protected virtual void RaisePropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		#endregion
		
    #region Extensibility Method Declarations
    /// <summary>
    /// Runs after accessSecurity is created, so the static hook sees a non-null child set.
    /// </summary>
    private void OnCreated()
    {
        global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.OnEntitySaving04(this);
    }
    #endregion

		
		public SecuritySystem2()
		{
			
			// EntitySet calls the first callback for each added record and the second for each
			// removed one. These callbacks keep each record's Session in step with membership.
			this.accessSecurity = new System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord>(new Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord>(this.AttachAccessSecurity), new Action<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord>(this.DetachAccessSecurity));
			OnCreated();
		}
		
		#region Entity Property Holder
		
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="SecSysID")]
		public override string SecSysId
		{
			get
			{
				return this.secSysId;
			}
			set
			{
				if ((this.secSysId != value))
				{
					this.RaisePropertyChanging();
					this.secSysId = value;
					this.RaisePropertyChanged("SecSysId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="SecSysName")]
		public override string SecSysName
		{
			get
			{
				return this.secSysName;
			}
			set
			{
				if ((this.secSysName != value))
				{
					this.RaisePropertyChanging();
					this.secSysName = value;
					this.RaisePropertyChanged("SecSysName");
				}
			}
		}
		#endregion
		#region Children
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AccessSecurity")]
		public global::System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord> AccessSecurity
		{
			get 
			{
				// The first read keeps the constructor's set and raises the changing
				// hook, so association rules and the batch handler can fill it. Later reads raise
				// the hook again only while accessSecurityStale is set.
				if (!accessSecurityLoaded)
				{
					accessSecurityLoaded = true;
					this.RaiseAccessSecurityChanging(this, this.accessSecurity, "_275277214");
				}
				else if (accessSecurityStale)
				{
					this.RaiseAccessSecurityChanging(this, this.accessSecurity, "_275277214");
				}
				// The flag is cleared on every read, including the first. A stale flag set before
				// the first load therefore does not cause a second raise.
				accessSecurityStale = false;
				return this.accessSecurity; 
			}
			set 
			{ 
				// Assigning null marks the set unloaded, so the next read reloads it through the
				// changing hook.
				if (value == null)
				{
					accessSecurityLoaded = false;
					this.accessSecurity.Clear();
				}
				else
				{
					// The assigning hook runs only on the first non-null assignment in the
					// object's lifetime. accessSecurityAssigned is never reset, not even by
					// assigning null.
					if (!accessSecurityAssigned) 
					{
						this.accessSecurityAssigned = true;
						this.RaiseAccessSecurityAssigning(this, ref value, "_275277214");
					}
					// Uses value as it stands after the hook, so a set replaced by the rules is
					// the one assigned.
					this.accessSecurity.Assign(value);
				}
			}
		}

		private bool accessSecurityAssigned = false;
		
		/// <summary>
		/// Raises PropertyChanging on this owner only, with no matching PropertyChanged, then
		/// points the record's Session at this system.
		/// </summary>
		private void AttachAccessSecurity(global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord entity)
		{
			this.RaisePropertyChanging();
			entity.Session = this;
		}
		
		/// <summary>
		/// Raises PropertyChanging on this owner, then clears the removed record's Session.
		/// </summary>
		private void DetachAccessSecurity(global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord entity)
		{
			this.RaisePropertyChanging();
			entity.Session = null;
		}
		#endregion
		
		#region Ischemical
		
		private ScriptibleEntity[] parents = null;
		private ScriptibleEntity[] children = null;

		/// <summary>
		/// A security system has no parents, so the cached array is always empty.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{ 
				if (this.parents == null)
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();

					this.parents = list.ToArray();
				}
				return this.parents; 
			}
			set { if (value == null) this.parents = null; }
		}
		/// <summary>
		/// Built from AccessSecurity on the first read, so reading Children can raise the set's
		/// changing hook. Records added later are not listed until Children is assigned null.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{ 
				if (this.children == null)
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					foreach (var item in this.AccessSecurity) list.Add(item);
					this.children = list.ToArray();
				}
				return this.children; 
			}
			set { if (value == null) this.children = null; }
		}
		/// <summary>
		/// There are no parent links to remove.
		/// </summary>
		public override void DetachFromParents()
		{
		}
		
		
		private WeakReference recordRef = null;
		#endregion
		
		/// <summary>
		/// Holds the SecuritySystem copy weakly; the setter wraps even a null value.
		/// </summary>
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecuritySystem Record { get { return this.recordRef == null ? null : this.recordRef.Target as global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecuritySystem; } set { this.recordRef = new WeakReference(value); } }
		
		/// <summary>
		/// Creates an empty SecuritySystem and fills it through CopyTo, which also attaches it to
		/// the context.
		/// </summary>
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecuritySystem CreateRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext context, bool keepLinks)
		{
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecuritySystem copy = new global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecuritySystem();
			this.CopyTo(context, copy, keepLinks);
			return copy;
		}
		
		/// <summary>
		/// Copies each child record only on its first visit and caches the copy in CopyRecord.
		/// Later visits reuse the cached copy. Example: a record with two parents is copied during
		/// the first parent's pass (visitCount 1); the second pass reuses the copy, reaches
		/// visitCount 2, which equals Parents.Length, and detaches the record when keepLinks is
		/// false.
		/// </summary>
		public void CopyTo(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext context, global::GarreLix.FileSystem.Data.FileSystemVShellDB.SecuritySystem copy, bool keepLinks)
		{
			CopyBaseStateTo(copy);
			copy.SecSysId = this.SecSysId;
			copy.SecSysName = this.SecSysName;
			// Loops over a snapshot, so the loop stays valid if detaching a record changes
			// AccessSecurity.
			foreach (var item in System.Linq.Enumerable.ToArray(this.AccessSecurity))
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.DocumentRecord itemCopy;
				if (!item.IsVisited)
				{
					itemCopy = item.CreateCopy(context, keepLinks);
					item.CopyRecord = itemCopy;
					item.IsVisited = true;
				}
				else itemCopy = item.CopyRecord;
				copy.Rules.Add(itemCopy);

				item.visitCount++;
				// The record detaches only after every parent has visited it, so no parent's later
				// copy misses the record's cached copy.
				if (!keepLinks && item.visitCount == item.Parents.Length) item.DetachFromParents();
			}
			// Attached after the rules are added, so the copy enters VolumeMountTable with its
			// child copies in place.
			context.VolumeMountTable.Attach(copy);
		}
	}	

	/// <summary>
	/// Base for link entities keyed by the pair FileId and ReferenceId. Both parts must match for
	/// HasSameKey to return true.
	/// </summary>
	public abstract class WebUrlBase : ScriptibleEntity
	{
		#region System Object Type Extension Properties
		
		public abstract event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public abstract event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		
		#endregion
		
		#region Entity Property Holder
		
		public abstract string FileId { get; set; }
		public abstract string ReferenceId { get; set; }
		public abstract string Placeholder { get; set; }
		
		public abstract global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntityBase2 SourceLink { get; }
		public abstract global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntityBase2 TargetLink { get; }
		#endregion
		
		public bool HasSameKey(WebUrlBase other) { return this.FileId == other.FileId && this.ReferenceId == other.ReferenceId; }
		/// <summary>
		/// Copies the base state first, then the key pair and Placeholder.
		/// </summary>
		public virtual void CopyBaseTo(WebUrlBase other)
		{
			CopyBaseStateTo(other);
			other.FileId = this.FileId;
			other.ReferenceId = this.ReferenceId;
			other.Placeholder = this.Placeholder;
		}

		/// <summary>
		/// Same visit reset as in SecuritySystemBase: only visited nodes are cleared and descended
		/// into.
		/// </summary>
		public override void ResetVisited()
		{
			if (this.IsVisited)
			{
				this.IsVisited = false;
				this.visitCount = 0;
				ScriptibleEntity[] children = this.Children;
				foreach (ScriptibleEntity child in children) child.ResetVisited();
			}
		}
	}

	/// <summary>
	/// Link entity between two FileWebUrl objects, both held weakly. Its SourceLink and TargetLink
	/// return null, so code using the FileEntityBase2 links sees no endpoints.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name="WebUrlGraph")]
	public  class WebUrlGraph2 : WebUrlBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		#region Private Fields
		
		private global::System.WeakReference sourceRef;
		private global::System.WeakReference targetRef;
		private global::System.WeakReference referenceRef = null;
		private object referenceValue = null;

		/// <summary>
		/// Shared, nameless changing arguments, used the same way as in SecurityStorageLog.
		/// </summary>
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		//字段
		
		private string fileId;
		
		private string referenceId;
		
		private string placeholder;
		
		#endregion

		
    #region Extensibility Method Declarations
    /// <summary>
    /// Called last in the constructor, after both weak references have been set.
    /// </summary>
    private void OnCreated()
    {
        global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.OnEntitySaving06(this);
    }
    #endregion

		
		public WebUrlGraph2()
		{
			
			this.sourceRef = default(global::System.WeakReference);
			this.targetRef = default(global::System.WeakReference);

			OnCreated();
		}

		
		#region Entity Property Holder
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileID")]
		public override string FileId
		{
			get
			{
				return this.fileId;
			}
			set
			{
				if ((this.fileId != value))
				{
					this.RaisePropertyChanging();
					this.fileId = value;
					this.RaisePropertyChanged("FileId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ReferenceID")]
		public override string ReferenceId
		{
			get
			{
				return this.referenceId;
			}
			set
			{
				if ((this.referenceId != value))
				{
					this.RaisePropertyChanging();
					this.referenceId = value;
					this.RaisePropertyChanged("ReferenceId");
				}
			}
		}
		
		/// <summary>
		/// The data-contract name of Placeholder differs from the property name, so serialized data
		/// uses the contract name.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Dumy")]
		public override string Placeholder
		{
			get
			{
				return this.placeholder;
			}
			set
			{
				if ((this.placeholder != value))
				{
					this.RaisePropertyChanging();
					this.placeholder = value;
					this.RaisePropertyChanged("Placeholder");
				}
			}
		}
		
		#endregion
		#region Parents
		
		/// <summary>
		/// The setter uses the same change test as the other weak parent links: a collected old
		/// target counts as different from any new non-null value.
		/// </summary>
		public FileWebUrl Source
		{
			get { return this.sourceRef == null ? null : this.sourceRef.Target as FileWebUrl; }
			set
			{
				if ((this.sourceRef == null && value != null) || 
					(this.sourceRef != null && (value == null || ((FileWebUrl)this.sourceRef.Target) != value)))
				{
					this.RaisePropertyChanging();
					this.sourceRef = value != null ? new WeakReference(value) : null;
					this.RaisePropertyChanged("Source");
				}
			}
		}

		public override FileEntityBase2 SourceLink { get { return null; } }

		
		public FileWebUrl Target
		{
			get { return this.targetRef == null ? null : this.targetRef.Target as FileWebUrl; }
			set
			{
				if ((this.targetRef == null && value != null) || 
					(this.targetRef != null && (value == null || ((FileWebUrl)this.targetRef.Target) != value)))
				{
					this.RaisePropertyChanging();
					this.targetRef = value != null ? new WeakReference(value) : null;
					this.RaisePropertyChanged("Target");
				}
			}
		}

		public override FileEntityBase2 TargetLink { get { return null; } }

		
		#endregion
		#region Children
		
		
		#endregion
		#region System Object Type Extension Properties
		
		public object Reference
		{
			get { return this.referenceValue ?? (this.referenceRef == null ? null : this.referenceRef.Target); }
			set
			{
				if (value != null)
				{
					if (value.GetType().IsArray) this.referenceValue = value; 
					else { this.referenceValue = null; this.referenceRef = new WeakReference(value); }
				}
				else
				{
					this.referenceValue = null;
					this.referenceRef = null; 
				}
			}
		}
		
		public bool IsReadOnly { get { return false; } }
		
		/// <summary>
		/// Joins the two ids with a colon. For example, FileId "a1" and ReferenceId "b2" give
		/// "a1:b2". Both ids must be set.
		/// </summary>
		public override string EntityKey { get { return this.FileId.ToString() + ":" + this.ReferenceId.ToString(); } }
		
		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		protected virtual void RaisePropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		#endregion
		#region Ischemical
		
		private ScriptibleEntity[] parents = null;
		private ScriptibleEntity[] children = null;

		/// <summary>
		/// Built once from Source and then Target, skipping nulls. Assigning null clears the cache
		/// so the next read rebuilds it.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{ 
				if (this.parents == null)
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					if (this.Source != null) list.Add(this.Source);
					if (this.Target != null) list.Add(this.Target);
					this.parents = list.ToArray();
				}
				return this.parents; 
			}
			set { if (value == null) this.parents = null; }
		}
		/// <summary>
		/// This link has no children, so the cached array is always empty.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{ 
				if (this.children == null)
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();

					this.children = list.ToArray();
				}
				return this.children; 
			}
			set { if (value == null) this.children = null; }
		}
		public override void DetachFromParents()
		{
			// Same order as in the other link entities. A Source or Target that is unset or
			// collected is skipped.
			FileWebUrl source = this.Source;
			if (source != null) source.WebUrlGraphs.Remove(this);
			this.Source = null;
			FileWebUrl target = this.Target;
			if (target != null) target.ReferenceLinks.Remove(this);
			this.Target = null;
		}
		
		
		private WeakReference recordRef = null;
		#endregion
		
		/// <summary>
		/// Holds the WebUrlGraph copy weakly; the setter wraps even a null value.
		/// </summary>
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.WebUrlGraph Record { get { return this.recordRef == null ? null : this.recordRef.Target as global::GarreLix.FileSystem.Data.FileSystemVShellDB.WebUrlGraph; } set { this.recordRef = new WeakReference(value); } }
		
		/// <summary>
		/// Creates an empty WebUrlGraph and fills it through CopyTo.
		/// </summary>
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.WebUrlGraph CreateRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext context, bool keepLinks)
		{
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.WebUrlGraph copy = new global::GarreLix.FileSystem.Data.FileSystemVShellDB.WebUrlGraph();
			this.CopyTo(context, copy, keepLinks);
			return copy;
		}
		
		/// <summary>
		/// Copies the base state, the key pair and Placeholder, then attaches the copy to
		/// AuditLogTable. Source, Target and Reference are not carried over.
		/// </summary>
		public void CopyTo(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext context, global::GarreLix.FileSystem.Data.FileSystemVShellDB.WebUrlGraph copy, bool keepLinks)
		{
			CopyBaseStateTo(copy);
			copy.FileId = this.FileId;
			copy.ReferenceId = this.ReferenceId;
			copy.Placeholder = this.Placeholder;
			
			context.AuditLogTable.Attach(copy);
		}
	}

	/// <summary>
	/// Hook points over AccessAccount2 sets. The base methods leave changes empty and result
	/// unchanged, so only an override has any effect.
	/// </summary>
	public abstract class WebUrlGraphAssociationRules
	{
		
		public virtual void OnLinksChanging(global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccount2 entity, System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain2> entitySet, System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccountDomain2> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) { }
		
		public virtual void OnChildrenChanging(global::GarreLix.FileSystem.Data.FileSystemVShellDB.AccessAccount2 entity, System.Data.Linq.EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntryAccount2> entitySet, System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntryAccount2> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) { }
    }
	#pragma warning restore 1591
}
