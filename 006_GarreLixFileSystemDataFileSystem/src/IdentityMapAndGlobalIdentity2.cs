/*
 * Implements two linked record types whose relations are held through weak references and lazily
 * loaded sets. An IdentityMap points up to an AccessIdentity group and a GlobalIdentity2 owner. A
 * GlobalIdentity2 points up to an AccountSystem2 and owns two EntitySet collections whose add and
 * remove callbacks set or clear each member's back reference. Reading a collection loads it once
 * through an optional handler, and the first assignment runs an assign hook; both pass changed
 * records to static raise methods on the data context. CopyTo walks the child graph, cloning each
 * child once and detaching originals after their last parent has been copied.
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
	using System.Runtime.Serialization;

	[global::System.Runtime.Serialization.DataContractAttribute(Name="IdentityMap")]
	public class IdentityMap : IdentityRecordBase, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		private string assocId;
		
		private string globalId;
		
		private string localId;
		
		private string note;
		
		/// <summary>
		/// Both up-references are weak, so MapGroup and Owner read null once the referenced object
		/// is collected, even without an explicit reset.
		/// </summary>
		private System.WeakReference mapGroup;
		
		private System.WeakReference owner;
		
		private bool isLoaded;
		
		/// <summary>
		/// Holder keeps arrays strongly in strongHolder and any other object only weakly here, so a
		/// non-array holder can be collected and Holder then returns null.
		/// </summary>
		private System.WeakReference weakHolder = null;
		
		private object strongHolder = null;
		
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public object Holder
		{
			get
			{
				// The strong reference is checked first; assigning a non-array clears it.
				if (this.strongHolder != null)
					return this.strongHolder;

				if (this.weakHolder == null)
					return null;

				return this.weakHolder.Target;
			}
			// Null clears both slots; a non-array value replaces weakHolder and drops
			// strongHolder.
			set
			{
				if ((value != null))
				{
					if (value.GetType().IsArray)
						this.strongHolder = value;
					else
					{
						this.strongHolder = null;
						this.weakHolder = new System.WeakReference(value);
					}
				}
				else
				{
					this.strongHolder = null;
					this.weakHolder = null;
				}
			}
		}
		
		#region Extensibility Method Definitions
		/// <summary>
		/// Runs at the end of the constructor, after the weak references are reset, and hands the
		/// new instance to the context's static creation hook.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType36Single(this);
		}
		#endregion
		
		public IdentityMap()
		{
			this.mapGroup = default(System.WeakReference);
			this.owner = default(System.WeakReference);
			OnCreated();
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AssocID")]
		public override string AssocId
		{
			get
			{
				return this.assocId;
			}
			set
			{
				// Events fire only on a real change: Changing before the field is written, with
				// empty property-name arguments, and Changed afterwards with the property name.
				if ((this.assocId != value))
				{
					this.RaisePropertyChanging();
					this.assocId = value;
					this.RaisePropertyChanged("AssocId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="GlobalID")]
		public override string GlobalId
		{
			get
			{
				return this.globalId;
			}
			set
			{
				if ((this.globalId != value))
				{
					this.RaisePropertyChanging();
					this.globalId = value;
					this.RaisePropertyChanged("GlobalId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="LocalID")]
		public override string LocalId
		{
			get
			{
				return this.localId;
			}
			set
			{
				if ((this.localId != value))
				{
					this.RaisePropertyChanging();
					this.localId = value;
					this.RaisePropertyChanged("LocalId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Note")]
		public override string Note
		{
			get
			{
				return this.note;
			}
			set
			{
				if ((this.note != value))
				{
					this.RaisePropertyChanging();
					this.note = value;
					this.RaisePropertyChanged("Note");
				}
			}
		}
		
		/// <summary>
		/// TryLoad sets this after LoadAction returns; setting it back to false lets the next
		/// TryLoad run LoadAction again.
		/// </summary>
		public bool IsLoaded
		{
			get
			{
				return this.isLoaded;
			}
			set
			{
				this.isLoaded = value;
			}
		}

		/// <summary>
		/// The return value reports whether a LoadAction exists, not whether loading happened. With
		/// an action set, every call returns true, but the action runs only while IsLoaded is
		/// false. IsLoaded is set after the action returns, so if the action throws, the flag stays
		/// false and the next call tries again.
		/// </summary>
		public bool TryLoad()
		{
			if (this.LoadAction != null)
			{
				if (!this.IsLoaded)
				{
					this.LoadAction(this);
					this.IsLoaded=true;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Invoked with this instance; while it is null, TryLoad returns false and does nothing.
		/// </summary>
		public System.Action<IdentityMap> LoadAction = null;

		public AccessIdentity MapGroup
		{
			get
			{
				return this.mapGroup==null ? null : this.mapGroup.Target as AccessIdentity;
			}
			set
			{
				// A change is detected in three cases: no reference and a non-null value, a
				// reference and a null value, or a reference whose live target is not value. A
				// collected target reads as null, so assigning any group replaces it, while
				// assigning null over a collected reference still raises both events.
				if (this.mapGroup==null && value != null || this.mapGroup!=null && (value==null || (object)(this.mapGroup.Target as AccessIdentity) != (object)value ) )
				{
					this.RaisePropertyChanging();
					this.mapGroup = ( value == null ? (System.WeakReference)null : new System.WeakReference(value) );
					this.RaisePropertyChanged("MapGroup");
				}
			}
		}
		
		/// <summary>
		/// Exposes MapGroup through the base type, with no setter.
		/// </summary>
		public override AccountRecordBase Group
		{
			get
			{
				return this.MapGroup;
			}
		}
		
		public GlobalIdentity2 Owner
		{
			get
			{
				return this.owner==null ? null : this.owner.Target as GlobalIdentity2;
			}
			set
			{
				// Same three-case change test as MapGroup.
				if (this.owner==null && value != null || this.owner!=null && (value==null || (object)(this.owner.Target as GlobalIdentity2) != (object)value ) )
				{
					this.RaisePropertyChanging();
					this.owner = ( value == null ? (System.WeakReference)null : new System.WeakReference(value) );
					this.RaisePropertyChanged("Owner");
				}
			}
		}
		
		public override ItemBase Parent
		{
			get
			{
				return this.Owner;
			}
		}
		
		private ScriptibleEntity[] parents= null;
		private ScriptibleEntity[] children= null;

		/// <summary>
		/// Built on first read from MapGroup, then Owner, skipping either when null, so it holds
		/// zero to two entries. The array is cached and not rebuilt when those references change.
		/// Only assigning null clears the cache; a non-null assignment is ignored.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if (( this.parents == null ) ) 
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					if (this.MapGroup != null)
					{
						list.Add(this.MapGroup);
					}
					if (this.Owner != null)
					{
						list.Add(this.Owner);
					}
					this.parents = list.ToArray();
				}
				return this.parents;
			}
			set
			{
				if ( value == null ) 
				{
					this.parents = null;
				}
			}
		}
		
		/// <summary>
		/// Always an empty array, so ResetVisited on an IdentityMap never recurses further.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if (( this.children == null ) ) 
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					this.children = list.ToArray();
				}
				return this.children;
			}
			set
			{
				if ( value == null ) 
				{
					this.children = null;
				}
			}
		}
		
		/// <summary>
		/// Each parent's set is updated before the reference to that parent is cleared, because
		/// clearing first would leave nothing to remove from. A MapGroup or Owner that is unset or
		/// collected is skipped.
		/// </summary>
		public override void DetachFromParents()
		{
			AccessIdentity mapGroup = this.MapGroup;
			if (mapGroup != null) mapGroup.IdentityMaps.Remove(this);
			this.MapGroup = null;
			GlobalIdentity2 owner = this.Owner;
			if (owner != null) owner.IdentityMap.Remove(this);
			this.Owner = null;
		}
		
		#region INotifyPropertyChanging Members
		
		/// <summary>
		/// One shared instance with an empty property name serves every Changing notification, so
		/// listeners are not told which property is about to change.
		/// </summary>
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
		
		private global::System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler;
		
		public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
            // Lock-free subscribe: combine onto the snapshot and publish with CompareExchange. If
            // another thread changed the field meanwhile, CompareExchange returns that newer
            // value, which differs from original, and the loop retries on it.
            add
            {
                global::System.ComponentModel.PropertyChangingEventHandler current = this.propertyChangingHandler;
                global::System.ComponentModel.PropertyChangingEventHandler original;
                do
                {
                    original = current;
                    System.ComponentModel.PropertyChangingEventHandler updated = (System.ComponentModel.PropertyChangingEventHandler)System.Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, updated, original);
                }
                while ((object)current != (object)original);
            }
            // Same retry loop using Delegate.Remove; removing a handler that is not subscribed
            // leaves the field unchanged.
            remove
            {
                global::System.ComponentModel.PropertyChangingEventHandler current = this.propertyChangingHandler;
                global::System.ComponentModel.PropertyChangingEventHandler original;
                do
                {
                    original = current;
                    System.ComponentModel.PropertyChangingEventHandler updated = (System.ComponentModel.PropertyChangingEventHandler)System.Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, updated, original);
                }
                while ((object)current != (object)original);
            }
		}

		/// <summary>
		/// Passes the shared empty arguments, and does nothing when nobody has subscribed.
		/// </summary>
		protected virtual void RaisePropertyChanging()
		{
			if ((this.propertyChangingHandler != null))
			{
				this.propertyChangingHandler(this, IdentityMap.emptyChangingEventArgs);
			}
		}
		#endregion
		
		#region INotifyPropertyChanged Members
		
		private global::System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
		
		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
            add
            {
                global::System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
                global::System.ComponentModel.PropertyChangedEventHandler original;
                do
                {
                    original = current;
                    System.ComponentModel.PropertyChangedEventHandler updated = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, updated, original);
                }
                while ((object)current != (object)original);
            }
            remove
            {
                global::System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
                global::System.ComponentModel.PropertyChangedEventHandler original;
                do
                {
                    original = current;
                    System.ComponentModel.PropertyChangedEventHandler updated = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, updated, original);
                }
                while ((object)current != (object)original);
            }
		}
		
		/// <summary>
		/// Allocates new arguments carrying propertyName on each call.
		/// </summary>
		protected virtual void RaisePropertyChanged(string propertyName)
		{
            if ((this.propertyChangedHandler != null))
			{
				this.propertyChangedHandler(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
		
		/// <summary>
		/// AssocId must be non-null here, since ToString is called on it.
		/// </summary>
		public override string EntityKey {
			get {
				return AssocId.ToString();
			}
		}

		/// <summary>
		/// Weak cache for the clone made during a copy pass; it reads null if never set or once the
		/// clone is collected.
		/// </summary>
		public IdentityMap2 CachedClone {
			get {
				return this.cachedClone==null ? null : this.cachedClone.Target as IdentityMap2;
			}
			set {
				this.cachedClone = new System.WeakReference(value);
			}
		}
		
		private System.WeakReference cachedClone= null;
		/// <summary>
		/// Builds a fresh IdentityMap2 and fills it through CopyTo. GlobalIdentity2.CopyTo calls
		/// this once per map per pass and reuses the result through CachedClone.
		/// </summary>
		public IdentityMap2 CreateClone(FileSystemVShellDataContext context, bool keepOriginal)
		{
			IdentityMap2 target = new IdentityMap2();
			this.CopyTo(context, target, keepOriginal);
			return target;
		}
		
		/// <summary>
		/// Base state comes first, then the four identity strings. The target is attached to
		/// DocumentTable only after its fields are set. The MapGroup and Owner links are not
		/// carried over.
		/// </summary>
		public void CopyTo(FileSystemVShellDataContext context, IdentityMap2 target, bool keepOriginal)
		{
			this.CopyBaseStateTo(target);
			target.AssocId = AssocId;
			target.GlobalId = GlobalId;
			target.LocalId = LocalId;
			target.Note = Note;
			context.DocumentTable.Attach(target);
		}
	}
	
	[global::System.Runtime.Serialization.DataContractAttribute(Name="GlobalIdentity")]
	public class GlobalIdentity2 : ItemBase, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		private string globalId;
		
		private string accountSysId;
		
		private string entityGid;
		
		private System.Nullable<int> entityKeyId;
		
		private string globalName;
		
		/// <summary>
		/// Weak up-reference to the owning account, reading null after collection.
		/// </summary>
		private System.WeakReference account;
		
		/// <summary>
		/// Set on the first AccessSecurity read, before loading, and cleared when null is assigned.
		/// </summary>
		private bool accessSecurityLoaded;

        /// <summary>
        /// When true, the next AccessSecurity read reloads an already loaded set; that read then
        /// resets the flag to false.
        /// </summary>
        public bool AccessSecurityPending;

        /// <summary>
        /// Lets AssignAccessSecurity run only for the first non-null assignment; nothing here
        /// clears it, so later assignments go straight to EntitySet.Assign.
        /// </summary>
        private bool accessSecurityAssigned;

        private System.WeakReference weakHolder;

        /// <summary>
        /// Optional hooks consulted by the load and assign methods; when null, those methods go on
        /// with an unhandled result.
        /// </summary>
        public ChangeHandlerBase5 Handler;

        private object strongHolder;

		private bool identityMapLoaded;

        /// <summary>
        /// Works like AccessSecurityPending, for the IdentityMap set.
        /// </summary>
        public bool IdentityMapPending;

        private bool identityMapAssigned;

        /// <summary>
        /// Both sets are created in the constructor with attach and detach callbacks, so these
        /// fields are never null.
        /// </summary>
        private System.Data.Linq.EntitySet<AccessSecurityRecord> accessSecurity;

        private System.Data.Linq.EntitySet<IdentityMap> identityMap;

        private ScriptibleEntity[] parents= null;
		private ScriptibleEntity[] children= null;
		
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

        /// <summary>
        /// Same storage rule as IdentityMap.Holder: arrays are held strongly, anything else weakly.
        /// </summary>
        public object Holder
        {
            get
            {
                if (this.strongHolder != null)
                    return this.strongHolder;

                if (this.weakHolder == null)
                    return null;

                return this.weakHolder.Target;
            }
            set
            {
                if ((value != null))
                {
                    if (value.GetType().IsArray)
                        this.strongHolder = value;
                    else
                    {
                        this.strongHolder = null;
                        this.weakHolder = new System.WeakReference(value);
                    }
                }
                else
                {
                    this.strongHolder = null;
                    this.weakHolder = null;
                }
            }
        }
		
		#region Extensibility Method Definitions
		/// <summary>
		/// Called last in the constructor, once both sets exist, and hands the instance to the
		/// context's static creation hook.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType34Single(this);
		}
		#endregion

        /// <summary>
        /// Starts with an empty change list that only Handler can fill. When Handler adds records,
        /// they go to RaiseGroupBatch under memberKey, and each then has IsDataInitializing
        /// cleared. With no handler, nothing is raised.
        /// </summary>
        private void LoadAccessSecurity(ScriptibleEntity sender, System.Data.Linq.EntitySet<AccessSecurityRecord> entities, string memberKey)
        {
            List<AccessSecurityRecord> changes = new List<AccessSecurityRecord>();
            HandlingResult result = HandlingResult.UnHandled;
            if (this.Handler != null)
                this.Handler.OnAccessSecurityRecordsLoading(this, entities, changes, ref result);

            if (result != HandlingResult.Handled)
            {
                List<AccessSecurityRecord> existing = new List<AccessSecurityRecord>(entities);
            }

            if (changes.Count > 0)
            {
                bool handled;

                FileSystemVShellDataContext.RaiseGroupBatch(sender, changes, memberKey, out handled);
                foreach (var change in changes)
                    change.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Starts the change list as a copy of every incoming record, so without a handler all of
        /// them are raised through RaiseGroupBatchRef; for example, assigning three records raises
        /// one batch of three. entities is passed by ref so Handler can substitute the set, and the
        /// setter then assigns that substitute. RaiseGroupBatchRef may also replace the list, and
        /// the flags are cleared on whichever list it leaves.
        /// </summary>
        private void AssignAccessSecurity(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<AccessSecurityRecord> entities, string memberKey)
        {
            List<AccessSecurityRecord> changes = entities.ToList();
            HandlingResult result = HandlingResult.UnHandled;
            if (this.Handler != null)
                this.Handler.OnAccessSecurityRecordsAssigning(this, ref entities, changes, ref result);
            if (result != HandlingResult.Handled)
            {
                List<AccessSecurityRecord> existing = new List<AccessSecurityRecord>(entities);
            }

            if (changes.Count > 0)
            {
                bool handled;

                FileSystemVShellDataContext.RaiseGroupBatchRef(sender, ref changes, memberKey, out handled);
                foreach (var change in changes)
                    change.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Same flow as LoadAccessSecurity, for IdentityMap records raised through
        /// RaiseRecordType36List.
        /// </summary>
        private void LoadIdentityMap(ScriptibleEntity sender, System.Data.Linq.EntitySet<IdentityMap> entities, string memberKey)
        {
            List<IdentityMap> changes = new List<IdentityMap>();
            HandlingResult result = HandlingResult.UnHandled;
            if (this.Handler != null)
                this.Handler.OnIdentityMapsLoading(this, entities, changes, ref result);

            if (result != HandlingResult.Handled)
            {
                List<IdentityMap> existing = new List<IdentityMap>(entities);
            }

            if (changes.Count > 0)
            {
                bool handled;

                FileSystemVShellDataContext.RaiseRecordType36List(sender, changes, memberKey, out handled);
                foreach (var change in changes)
                    change.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Same flow as AssignAccessSecurity, for IdentityMap records raised through
        /// RaiseRecordType36RefList.
        /// </summary>
        private void AssignIdentityMap(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<IdentityMap> entities, string memberKey)
        {
            List<IdentityMap> changes = entities.ToList();
            HandlingResult result = HandlingResult.UnHandled;
            if (this.Handler != null)
                this.Handler.OnIdentityMapsAssigning(this, ref entities, changes, ref result);
            if (result != HandlingResult.Handled)
            {
                List<IdentityMap> existing = new List<IdentityMap>(entities);
            }

            if (changes.Count > 0)
            {
                bool handled;

                FileSystemVShellDataContext.RaiseRecordType36RefList(sender, ref changes, memberKey, out handled);
                foreach (var change in changes)
                    change.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Each EntitySet calls its attach callback when a record is added and its detach callback
        /// when one is removed. This keeps each member's Accessor or Owner pointing at this
        /// instance.
        /// </summary>
        public GlobalIdentity2()
		{
			this.account = default(System.WeakReference);
			this.accessSecurity = new System.Data.Linq.EntitySet<AccessSecurityRecord>(new System.Action<AccessSecurityRecord>(this.AttachAccessSecurity), new System.Action<AccessSecurityRecord>(this.DetachAccessSecurity));
			this.identityMap = new System.Data.Linq.EntitySet<IdentityMap>(new System.Action<IdentityMap>(this.AttachIdentityMap), new System.Action<IdentityMap>(this.DetachIdentityMap));
			OnCreated();
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="GlobalID")]
		public override string GlobalId
		{
			get
			{
				return this.globalId;
			}
			set
			{
				// Same change test and event order as the IdentityMap setters; the other scalar
				// setters below follow it too.
				if ((this.globalId != value))
				{
					this.RaisePropertyChanging();
					this.globalId = value;
					this.RaisePropertyChanged("GlobalId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AccountSysID")]
		public override string AccountSysId
		{
			get
			{
				return this.accountSysId;
			}
			set
			{
				if ((this.accountSysId != value))
				{
					this.RaisePropertyChanging();
					this.accountSysId = value;
					this.RaisePropertyChanged("AccountSysId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="EntityGID")]
		public override string EntityGid
		{
			get
			{
				return this.entityGid;
			}
			set
			{
				if ((this.entityGid != value))
				{
					this.RaisePropertyChanging();
					this.entityGid = value;
					this.RaisePropertyChanged("EntityGid");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="EntityKeyID")]
		public override System.Nullable<int> EntityKeyId
		{
			get
			{
				return this.entityKeyId;
			}
			set
			{
				if ((this.entityKeyId != value))
				{
					this.RaisePropertyChanging();
					this.entityKeyId = value;
					this.RaisePropertyChanged("EntityKeyId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="GlobalName")]
		public override string GlobalName
		{
			get
			{
				return this.globalName;
			}
			set
			{
				if ((this.globalName != value))
				{
					this.RaisePropertyChanging();
					this.globalName = value;
					this.RaisePropertyChanged("GlobalName");
				}
			}
		}
		
		public AccountSystem2 Account
		{
			get
			{
				return this.account==null ? null : this.account.Target as AccountSystem2;
			}
			set
			{
				// Same three-case change test as IdentityMap.MapGroup.
				if (this.account==null && value != null || this.account!=null && (value==null || (object)(this.account.Target as AccountSystem2) != (object)value ) )
				{
					this.RaisePropertyChanging();
					this.account = ( value == null ? (System.WeakReference)null : new System.WeakReference(value) );
					this.RaisePropertyChanged("Account");
				}
			}
		}

		/// <summary>
		/// Exposes Account through the base type, read-only.
		/// </summary>
		public override NamedEntity AccountLink
		{
			get
			{
				return this.Account;
			}
		}

        [global::System.Runtime.Serialization.DataMemberAttribute(Name="AccessSecurity")]
		public System.Data.Linq.EntitySet<AccessSecurityRecord> AccessSecurity
		{
			get
			{
				// The loaded flag is set before the loader is called, so a read of AccessSecurity
				// from inside the load does not start a second load. Example: on a new instance
				// the first read loads and a second read does not. After AccessSecurityPending is
				// set to true, the next read loads again and resets the flag.
				if ((this.accessSecurityLoaded != true))
				{
                    this.accessSecurityLoaded = true;
						this.LoadAccessSecurity(this, this.accessSecurity, "_275277214");
                } else if (this.AccessSecurityPending)
				{
						this.LoadAccessSecurity(this, this.accessSecurity, "_275277214");
				}

                // Cleared on every read, including the first-load path, so a flag set before the
                // first read does not cause a second load.
                this.AccessSecurityPending = false;

                return this.accessSecurity;
            }
			set
			{
				// Assigning null empties the set and marks it unloaded, so the next read loads it
				// again.
				if ((value == null))
				{
					this.accessSecurityLoaded = false;
					this.accessSecurity.Clear();
				}
				else
				{
					// Only the first non-null assignment goes through AssignAccessSecurity, which
					// can replace value by ref. Assign then replaces the set's contents, running
					// the detach and attach callbacks.
					if (this.accessSecurityAssigned != true)
					{
						this.accessSecurityAssigned = true;
                        this.AssignAccessSecurity(this, ref value, "_275277214");
                    }
					this.accessSecurity.Assign(value);
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="IdentityMap")]
		public System.Data.Linq.EntitySet<IdentityMap> IdentityMap
		{
			get
			{
				// Same load-once and pending logic as AccessSecurity.
				if ((this.identityMapLoaded != true))
				{
                    this.identityMapLoaded = true;
						this.LoadIdentityMap(this, this.identityMap, "__782487184");
                } else if (this.IdentityMapPending)
				{
						this.LoadIdentityMap(this, this.identityMap, "__782487184");
				}

                this.IdentityMapPending = false;

                return this.identityMap;
            }
			set
			{
				// Clearing runs DetachIdentityMap on every member, so each Owner becomes null, and
				// the set is marked unloaded so the next read loads afresh.
				if ((value == null))
				{
					this.identityMapLoaded = false;
					this.identityMap.Clear();
				}
				else
				{
					if (this.identityMapAssigned != true)
					{
						this.identityMapAssigned = true;
                        this.AssignIdentityMap(this, ref value, "__782487184");
                    }
					this.identityMap.Assign(value);
				}
			}
		}

		/// <summary>
		/// Raises only PropertyChanging on this instance, then sets the member's Owner, which
		/// raises the member's own Changing and Changed events.
		/// </summary>
		private void AttachIdentityMap(IdentityMap entity)
		{
			this.RaisePropertyChanging();
			entity.Owner = this;
		}
		
		private void DetachIdentityMap(IdentityMap entity)
		{
			this.RaisePropertyChanging();
			entity.Owner = null;
		}
		
		/// <summary>
		/// Same pattern for AccessSecurityRecord, setting its Accessor.
		/// </summary>
		private void AttachAccessSecurity(AccessSecurityRecord entity)
		{
			this.RaisePropertyChanging();
			entity.Accessor = this;
		}
		
		private void DetachAccessSecurity(AccessSecurityRecord entity)
		{
			this.RaisePropertyChanging();
			entity.Accessor = null;
		}

		/// <summary>
		/// Cached like IdentityMap.Parents, holding the Account when it is live; only a null
		/// assignment forces a rebuild.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if (( this.parents == null ) ) 
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					if (this.Account != null)
					{
						list.Add(this.Account);
					}
					this.parents = list.ToArray();
				}
				return this.parents;
			}
			set
			{
				if ( value == null ) 
				{
					this.parents = null;
				}
			}
		}
		
		public override ScriptibleEntity[] Children
		{
			get
			{
				// The first read goes through the AccessSecurity and IdentityMap getters, so it
				// loads both sets if needed; security records come first, then identity maps. The
				// array does not follow later changes to the sets until null is assigned.
				if (( this.children == null ) ) 
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					foreach (var child in this.AccessSecurity)
					{
						list.Add(child);
					}
					foreach (var child in this.IdentityMap)
					{
						list.Add(child);
					}
					this.children = list.ToArray();
				}
				return this.children;
			}
			set
			{
				if ( value == null ) 
				{
					this.children = null;
				}
			}
		}
		
		/// <summary>
		/// An unset or collected Account is skipped.
		/// </summary>
		public override void DetachFromParents()
		{
			AccountSystem2 account = this.Account;
			if (account != null) account.GlobalIdentities.Remove(this);
			this.Account = null;
		}

		/// <summary>
		/// Weak cache, reading null when never set or once collected.
		/// </summary>
		public GlobalIdentity CachedClone {
			get {
				return this.cachedClone==null ? null : this.cachedClone.Target as GlobalIdentity;
			}
			set {
				this.cachedClone = new System.WeakReference(value);
			}
		}
		
		private System.WeakReference cachedClone= null;
		/// <summary>
		/// keepOriginal decides whether CopyTo detaches the original children from their parents.
		/// </summary>
		public GlobalIdentity CreateClone(FileSystemVShellDataContext context, bool keepOriginal)
		{
			GlobalIdentity target = new GlobalIdentity();
			this.CopyTo(context, target, keepOriginal);
			return target;
		}
		
		/// <summary>
		/// Each child is cloned by the first parent that reaches it, which stores the copy on the
		/// child; later parents reuse that copy, so each child is copied once per pass. IsVisited
		/// and visitCount stay set afterwards until ResetVisited clears them for another pass.
		/// </summary>
		public void CopyTo(FileSystemVShellDataContext context, GlobalIdentity target, bool keepOriginal)
		{
			this.CopyBaseStateTo(target);
			target.GlobalId = GlobalId;
			target.AccountSysId = AccountSysId;
			target.EntityGid = EntityGid;
			target.EntityKeyId = EntityKeyId;
			target.GlobalName = GlobalName;
			// Looped over an array copy, as with the identity maps below, so detaching during the
			// loop does not touch the sequence being walked.
			AccessSecurityRecord[] securityItems = this.AccessSecurity.ToArray();
			foreach( var item in securityItems)
			{
				DocumentRecord copy;
				if (item.IsVisited != true)
				{
					copy = item.CreateCopy(context, keepOriginal);
					item.CopyRecord = copy;
					item.IsVisited = true;
				}
				else
					copy = item.CopyRecord;
				target.Entities.Add(copy);
				// visitCount counts the parents that have copied this child. When keepOriginal is
				// false and the count reaches Parents.Length, every parent has its copy and the
				// child is detached.
				item.visitCount++;
				if (keepOriginal != true && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}
			// IdentityMap.DetachFromParents removes the map from Owner.IdentityMap, which is this
			// set, so the loop must run over a snapshot rather than the live set.
			IdentityMap[] mapItems = this.IdentityMap.ToArray();
			foreach( var mapItem in mapItems)
			{
				IdentityMap2 mapCopy;
				if (mapItem.IsVisited != true)
				{
					mapCopy = mapItem.CreateClone(context, keepOriginal);
					mapItem.CachedClone = mapCopy;
					mapItem.IsVisited = true;
				}
				else
					mapCopy = mapItem.CachedClone;
				target.Identities.Add(mapCopy);
				mapItem.visitCount++;
				// Example: a map with both MapGroup and Owner has Parents.Length 2. The first
				// parent to copy it brings visitCount to 1 and keeps it attached; the second
				// brings it to 2 and detaches it. A map with only this Owner is detached on its
				// first visit.
				if (keepOriginal != true && mapItem.visitCount == mapItem.Parents.Length)
					mapItem.DetachFromParents();
			}
			// The target is attached only after every child copy has been added to it.
			context.StreamTable.Attach(target);
		}

		#region INotifyPropertyChanging Members
		
		/// <summary>
		/// Shared empty-name arguments, as in IdentityMap.
		/// </summary>
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
		
		private global::System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler;
		
		public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
            // Same compare-and-swap retry loop as IdentityMap's subscription, and the same for
            // remove and PropertyChanged below.
            add
            {
                global::System.ComponentModel.PropertyChangingEventHandler current = this.propertyChangingHandler;
                global::System.ComponentModel.PropertyChangingEventHandler original;
                do
                {
                    original = current;
                    System.ComponentModel.PropertyChangingEventHandler updated = (System.ComponentModel.PropertyChangingEventHandler)System.Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, updated, original);
                }
                while ((object)current != (object)original);
            }
            remove
            {
                global::System.ComponentModel.PropertyChangingEventHandler current = this.propertyChangingHandler;
                global::System.ComponentModel.PropertyChangingEventHandler original;
                do
                {
                    original = current;
                    System.ComponentModel.PropertyChangingEventHandler updated = (System.ComponentModel.PropertyChangingEventHandler)System.Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, updated, original);
                }
                while ((object)current != (object)original);
            }
		}

		protected virtual void RaisePropertyChanging()
		{
			if ((this.propertyChangingHandler != null))
			{
				this.propertyChangingHandler(this, GlobalIdentity2.emptyChangingEventArgs);
			}
		}
		#endregion
		
		#region INotifyPropertyChanged Members
		
		private global::System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
		
		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
            add
            {
                global::System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
                global::System.ComponentModel.PropertyChangedEventHandler original;
                do
                {
                    original = current;
                    System.ComponentModel.PropertyChangedEventHandler updated = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, updated, original);
                }
                while ((object)current != (object)original);
            }
            remove
            {
                global::System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
                global::System.ComponentModel.PropertyChangedEventHandler original;
                do
                {
                    original = current;
                    System.ComponentModel.PropertyChangedEventHandler updated = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, updated, original);
                }
                while ((object)current != (object)original);
            }
		}
		
		protected virtual void RaisePropertyChanged(string propertyName)
		{
            if ((this.propertyChangedHandler != null))
			{
				this.propertyChangedHandler(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
		
		/// <summary>
		/// GlobalId must be non-null here, since ToString is called on it.
		/// </summary>
		public override string EntityKey {
			get {
				return GlobalId.ToString();
			}
		}
	}
}
