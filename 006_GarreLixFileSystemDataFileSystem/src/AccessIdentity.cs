/*
 * Models an access identity as a LINQ to SQL entity with six scalar fields, a weakly held parent
 * and seven child collections. Each collection is an EntitySet whose add and remove callbacks
 * point the child's back-reference at this object. The first read of a collection, and any read
 * after its stale flag is set, runs a load hook: validationHandler may add children, and they are
 * then reported to FileSystemVShellDataContext. The first non-null assignment runs a matching
 * assign hook. Parents and Children cache arrays built from the parent link and the collections,
 * and CopyTo uses per-child visit marks to copy everything into an Accessor.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System.Runtime.Serialization;
    /// <summary>
    /// The class serializes under the contract name AccessIdentity. Each DataMember below uses the
    /// name in its attribute, not the property name, so renaming a property leaves the serialized
    /// form unchanged.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="AccessIdentity")]
	public class AccessIdentity : AccountRecordBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// These are the backing fields of the six overridden scalar properties. Each is written
		/// only through its setter, so every change raises the change events.
		/// </summary>
		private string recordKey;
		
		private string recordName;
		
		private string recordNote;
		
		private bool isEnabled;
		
		private bool isVisible;
		
		/// <summary>
		/// Being nullable, IsPending has three states: null, true and false.
		/// </summary>
		private System.Nullable<bool> isPending;
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="IdentityID")]
        public override string RecordKey
		{
			get
			{
				return this.recordKey;
			}
			set
			{
				// Assigning the current value does nothing and raises no events. String inequality
				// here compares by value, not by reference.
				if ((this.recordKey != value))
				{
					// PropertyChanging is raised before the field is written and PropertyChanged
					// after it, carrying the property name. Every setter in this class keeps this
					// order.
					this.SendPropertyChanging();
					this.recordKey = value;
					this.SendPropertyChanged("RecordKey");
				}
			}
		}
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AdminAccountSysID")]
        public override string RecordName
		{
			get
			{
				return this.recordName;
			}
			set
			{
				if ((this.recordName != value))
				{
					this.SendPropertyChanging();
					this.recordName = value;
					this.SendPropertyChanged("RecordName");
				}
			}
		}
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AccessorName")]
        public override string RecordNote
		{
			get
			{
				return this.recordNote;
			}
			set
			{
				if ((this.recordNote != value))
				{
					this.SendPropertyChanging();
					this.recordNote = value;
					this.SendPropertyChanged("RecordNote");
				}
			}
		}
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="IsInAdminGroup")]
        public override bool IsEnabled
		{
			get
			{
				return this.isEnabled;
			}
			set
			{
				if ((this.isEnabled != value))
				{
					this.SendPropertyChanging();
					this.isEnabled = value;
					this.SendPropertyChanged("IsEnabled");
				}
			}
		}
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="IsInAdminRole")]
        public override bool IsVisible
		{
			get
			{
				return this.isVisible;
			}
			set
			{
				if ((this.isVisible != value))
				{
					this.SendPropertyChanging();
					this.isVisible = value;
					this.SendPropertyChanged("IsVisible");
				}
			}
		}
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="IsAuthSuccess")]
        public override System.Nullable<bool> IsPending
		{
			get
			{
				return this.isPending;
			}
			set
			{
				// Lifted != on bool? treats two nulls as equal. Example: null to false raises both
				// events, while null to null raises neither.
				if ((this.isPending != value))
				{
					this.SendPropertyChanging();
					this.isPending = value;
					this.SendPropertyChanged("IsPending");
				}
			}
		}
		
		public override string EntityKey
		{
			get
			{
				// RecordKey is already a string, so this returns it unchanged. A null RecordKey
				// makes this read throw NullReferenceException.
				return this.RecordKey.ToString();
			}
		}
		
		/// <summary>
		/// Holds an attached object. An array is kept by a strong reference in valueHolder; any
		/// other object is kept only through a WeakReference, so it may read back as null once the
		/// garbage collector reclaims it.
		/// </summary>
		public object Value
		{
			get
			{
				// A held array takes precedence. The weak reference is read only when no array is
				// held, and its Target is null after collection.
				if ((this.valueHolder != null))
				{
					return this.valueHolder;
				}
				return this.valueReference == null ? null : this.valueReference.Target;
			}
			set
			{
				// At most one of the two fields is non-null after any assignment. Assigning null
				// clears both.
				if ((value != null))
				{
					if (value.GetType().IsArray)
					{
						this.valueHolder = value;
						this.valueReference = null;
					}
					else
					{
						this.valueReference = new WeakReference(value);
						this.valueHolder = null;
					}
				}
				else
				{
					this.valueHolder = null;
					this.valueReference = null;
				}
			}
		}
		
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Builds on first read and caches an array whose only element is Parent, or an empty array
		/// when Parent is unset or already collected. The cache is not rebuilt when Parent changes
		/// later.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this.parents == null))
				{
                    List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					if ((this.Parent != null))
					{
						list.Add(((ScriptibleEntity)(this.Parent)));
					}
					this.parents = list.ToArray();
				}
				return this.parents;
			}
            set
            {
                // Only a null assignment has any effect: it drops the cache so the next read
                // rebuilds it. A non-null value is ignored.
                if (value == null)
                    this.parents = null;
            }
        }
		
		/// <summary>
		/// Concatenates all seven child collections into one cached array in a fixed order:
		/// accounts, securities, file notes, folder entry notes, folder notes, identity maps,
		/// storage logs. Each loop reads the public property, so the first read of Children can run
		/// up to seven load hooks.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if ((this.children == null))
				{
                    List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					foreach (AccessAccount account in this.AccessAccounts) list.Add(((ScriptibleEntity)(account)));
					foreach (AccessSecurityRecord security in this.AccessSecurities) list.Add(((ScriptibleEntity)(security)));
					foreach (FileNote2 fileNote in this.FileNotes) list.Add(((ScriptibleEntity)(fileNote)));
					foreach (FolderEntryNote entryNote in this.FolderEntryNotes) list.Add(((ScriptibleEntity)(entryNote)));
					foreach (FolderNote2 folderNote in this.FolderNotes) list.Add(((ScriptibleEntity)(folderNote)));
					foreach (IdentityMap map in this.IdentityMaps) list.Add(((ScriptibleEntity)(map)));
					foreach (SecurityStorageLog log in this.SecurityStorageLogs) list.Add(((ScriptibleEntity)(log)));
					this.children = list.ToArray();
				}
				return this.children;
			}
            set
            {
                // As with Parents, assigning null is the only way to drop the cached array, for
                // example after a collection has changed.
                if (value == null)
                    this.children = null;
            }
        }
		
		/// <summary>
		/// An unset or collected Parent is skipped. The removal from the parent's collection comes
		/// first, because once Parent is cleared that collection can no longer be reached.
		/// </summary>
		public override void DetachFromParents()
		{
			AccountSystem2 parent = this.Parent;
			if ((parent != null)) parent.AccessIdentities.Remove(this);
			this.Parent = null;
		}
		
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// A single shared args instance with an empty property name serves every PropertyChanging
        /// raise. Listeners learn only that this object is about to change, not which property.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing notice, each changed notice allocates new args carrying the actual
		/// property name.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// This optional hook object is consulted by every load and assign routine below. When it
		/// is null, loads add nothing and assigned sets are not replaced, but the context is still
		/// notified of non-empty assignments.
		/// </summary>
		public EntityAssociationHooks validationHandler = null;
		
		/// <summary>
		/// These two fields are the weak half and the strong half of the Value property.
		/// </summary>
		private WeakReference valueReference = null;
        private object valueHolder = null;
		
		/// <summary>
		/// Each collection keeps four things: the EntitySet; a Loaded flag so the load hook runs
		/// once; a public Stale flag that outside code sets to force one more load on the next
		/// read; and an Assigned flag so the assign hook runs only on the first non-null
		/// assignment.
		/// </summary>
		private global::System.Data.Linq.EntitySet<AccessAccount> accessAccounts;
		
		private bool accessAccountsLoaded = false;
        /// <summary>
        /// Every read of AccessAccounts clears this flag, whether or not the read reloaded the set.
        /// </summary>
        public bool accessAccountsStale = false;
		
		private bool accessAccountsAssigned = false;
		
		private global::System.Data.Linq.EntitySet<AccessSecurityRecord> accessSecurities;
		
		private bool accessSecuritiesLoaded = false;
        public bool accessSecuritiesStale = false;
		
		private bool accessSecuritiesAssigned = false;
		
		private global::System.Data.Linq.EntitySet<FileNote2> fileNotes;
		
		private bool fileNotesLoaded = false;
        public bool fileNotesStale = false;
		
		private bool fileNotesAssigned = false;
		
		private global::System.Data.Linq.EntitySet<FolderEntryNote> folderEntryNotes;
		
		private bool folderEntryNotesLoaded = false;
        public bool folderEntryNotesStale = false;
		
		private bool folderEntryNotesAssigned = false;
		
		private global::System.Data.Linq.EntitySet<FolderNote2> folderNotes;
		
		private bool folderNotesLoaded = false;
        public bool folderNotesStale = false;
		
		private bool folderNotesAssigned = false;
		
		private global::System.Data.Linq.EntitySet<IdentityMap> identityMaps;
		
		private bool identityMapsLoaded = false;
        public bool identityMapsStale = false;
		
		private bool identityMapsAssigned = false;
		
		private global::System.Data.Linq.EntitySet<SecurityStorageLog> securityStorageLogs;
		
		private bool securityStorageLogsLoaded = false;
        public bool securityStorageLogsStale = false;
		
		private bool securityStorageLogsAssigned = false;
		
		/// <summary>
		/// These cache the Parents and Children arrays; null means rebuild on the next read.
		/// </summary>
		private ScriptibleEntity[] parents;

        private ScriptibleEntity[] children;

        /// <summary>
        /// Weakly holds whatever was assigned through CopyTarget.
        /// </summary>
        private System.WeakReference copyTargetReference = null;

        /// <summary>
        /// The parent starts unset. Each EntitySet is given this object's attach and detach
        /// callbacks, which the EntitySet calls as children are added or removed. This keeps every
        /// child's back-reference in step with membership. OnCreated runs last, so whatever the
        /// context notifies sees all collections already built.
        /// </summary>
        public AccessIdentity()
        {
            this.parentReference = null;
            accessAccounts = new global::System.Data.Linq.EntitySet<AccessAccount>(new Action<AccessAccount>(this.AttachAccessAccount), new Action<AccessAccount>(this.DetachAccessAccount));
            accessSecurities = new global::System.Data.Linq.EntitySet<AccessSecurityRecord>(new Action<AccessSecurityRecord>(this.AttachAccessSecurity), new Action<AccessSecurityRecord>(this.DetachAccessSecurity));
            fileNotes = new global::System.Data.Linq.EntitySet<FileNote2>(new Action<FileNote2>(this.AttachFileNote), new Action<FileNote2>(this.DetachFileNote));
            folderEntryNotes = new global::System.Data.Linq.EntitySet<FolderEntryNote>(new Action<FolderEntryNote>(this.AttachFolderEntryNote), new Action<FolderEntryNote>(this.DetachFolderEntryNote));
            folderNotes = new global::System.Data.Linq.EntitySet<FolderNote2>(new Action<FolderNote2>(this.AttachFolderNote), new Action<FolderNote2>(this.DetachFolderNote));
            identityMaps = new global::System.Data.Linq.EntitySet<IdentityMap>(new Action<IdentityMap>(this.AttachIdentityMap), new Action<IdentityMap>(this.DetachIdentityMap));
            securityStorageLogs = new global::System.Data.Linq.EntitySet<SecurityStorageLog>(new Action<SecurityStorageLog>(this.AttachSecurityStorageLog), new Action<SecurityStorageLog>(this.DetachSecurityStorageLog));
            OnCreated();
        }
		
		private void OnCreated()
		{
			// Passes the new instance to the context's static RaisePermissionChange.
			FileSystemVShellDataContext.RaisePermissionChange(this);
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AccessAccount")]
        public global::System.Data.Linq.EntitySet<AccessAccount> AccessAccounts
		{
			get
			{
				// On the first read, the flag is set before the hook runs. A read of this property
				// from inside the hook therefore returns the set instead of loading again, unless
				// the stale flag is also set.
				if ((this.accessAccountsLoaded == false))
				{
					this.accessAccountsLoaded = true;
                    this.LoadAccessAccounts(this, accessAccounts, "_1840858387");
				}
                else if (this.accessAccountsStale)
                {
                    this.LoadAccessAccounts(this, accessAccounts, "_1840858387");
                }

                this.accessAccountsStale = false;
				return accessAccounts;
			}
			set
			{
				if ((value == null))
				{
					// Null means unload. Resetting the flag and clearing the set make the next
					// read refill the emptied set and run the load hook again.
					this.accessAccountsLoaded = false;
					this.accessAccounts.Clear();
				}
				else
				{
					// The assign hook runs only for the first non-null assignment on this
					// instance. A null assignment does not reset accessAccountsAssigned, so later
					// assignments, even after an unload, go straight to Assign.
					if ((this.accessAccountsAssigned == false))
					{
						this.accessAccountsAssigned = true;
                        // value is passed by ref, so if the hook swaps in a different set, the
                        // Assign below copies from that set instead of the caller's.
                        this.AssignAccessAccounts(this, ref value, "_1840858387");
					}
					// Assign replaces the set's contents with those of value, so the detach
					// callback runs for children that leave and the attach callback for children
					// that arrive.
					this.accessAccounts.Assign(value);
				}
			}
		}
		
		/// <summary>
		/// Starts from an empty list that validationHandler.InsertGroup may fill with the children
		/// it contributes to entities. Only a non-empty list goes on to the context's
		/// RaiseFolderBatch under the given association name. With no handler, nothing happens.
		/// </summary>
		private void LoadAccessAccounts(ScriptibleEntity sender, global::System.Data.Linq.EntitySet<AccessAccount> entities, string associationName)
		{
			List<AccessAccount> added = new List<AccessAccount>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.validationHandler != null))
			{
				this.validationHandler.InsertGroup(this, entities, added, ref result);
			}
			if ((added.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseFolderBatch(sender, added, associationName, out handled);
				// IsDataInitializing is cleared only after the context has seen the batch, so
				// context handlers still see each child's previous flag value.
				foreach (AccessAccount entity in added) entity.IsDataInitializing = false;
			}
		}
		
		/// <summary>
		/// Snapshots the incoming set into a list before the hook runs, so the list reflects the
		/// caller's entries even if ReplaceGroups swaps entities. The hook may also edit the list.
		/// An empty list skips the context call.
		/// </summary>
		private void AssignAccessAccounts(ScriptibleEntity sender, ref global::System.Data.Linq.EntitySet<AccessAccount> entities, string associationName)
		{
			List<AccessAccount> assigned = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.validationHandler != null))
			{
				this.validationHandler.ReplaceGroups(this, ref entities, assigned, ref result);
			}
			if ((assigned.Count > 0))
			{
				bool handled;
				// The context receives the list by ref and may replace it. The children in
				// whatever list it leaves behind are the ones whose IsDataInitializing is cleared.
				FileSystemVShellDataContext.RaiseFolderBatchRef(sender, ref assigned, associationName, out handled);
				foreach (AccessAccount entity in assigned) entity.IsDataInitializing = false;
			}
		}
		
		/// <summary>
		/// The EntitySet calls this whenever an account enters accessAccounts. It raises
		/// PropertyChanging on this identity, then points the account's SiteLink back here.
		/// </summary>
		private void AttachAccessAccount(AccessAccount entity)
		{
			this.SendPropertyChanging();
			entity.SiteLink = this;
		}
		
		/// <summary>
		/// This mirrors the attach callback. SiteLink is also cleared when a null assignment to
		/// AccessAccounts empties the set.
		/// </summary>
		private void DetachAccessAccount(AccessAccount entity)
		{
			this.SendPropertyChanging();
			entity.SiteLink = null;
		}
		
		/// <summary>
		/// AccessSecurities repeats the AccessAccounts pattern. Its hooks are InsertRelatedOne and
		/// ReplaceRelatedOne, its context notices are RaiseGroupBatch and RaiseGroupBatchRef, and
		/// its back-reference on the child is Container.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AccessSecurity")]
        public global::System.Data.Linq.EntitySet<AccessSecurityRecord> AccessSecurities
		{
			get
			{
				if ((this.accessSecuritiesLoaded == false))
				{
					this.accessSecuritiesLoaded = true;
					this.LoadAccessSecurities(this, accessSecurities, "_275277214");
				}
                else if (this.accessSecuritiesStale)
                {
                    this.LoadAccessSecurities(this, accessSecurities, "_275277214");
                }

                this.accessSecuritiesStale = false;
				return accessSecurities;
			}
			set
			{
				if ((value == null))
				{
					// On unload, accessSecuritiesAssigned is left as it is, so a later non-null
					// assignment skips AssignAccessSecurities.
					this.accessSecuritiesLoaded = false;
					this.accessSecurities.Clear();
				}
				else
				{
					if ((this.accessSecuritiesAssigned == false))
					{
						this.accessSecuritiesAssigned = true;
                        this.AssignAccessSecurities(this, ref value, "_275277214");
					}
					this.accessSecurities.Assign(value);
				}
			}
		}
		
		private void LoadAccessSecurities(ScriptibleEntity sender, global::System.Data.Linq.EntitySet<AccessSecurityRecord> entities, string associationName)
		{
			List<AccessSecurityRecord> added = new List<AccessSecurityRecord>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.validationHandler != null))
			{
				this.validationHandler.InsertRelatedOne(this, entities, added, ref result);
			}
			if ((added.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseGroupBatch(sender, added, associationName, out handled);
				foreach (AccessSecurityRecord entity in added) entity.IsDataInitializing = false;
			}
		}
		
		private void AssignAccessSecurities(ScriptibleEntity sender, ref global::System.Data.Linq.EntitySet<AccessSecurityRecord> entities, string associationName)
		{
			List<AccessSecurityRecord> assigned = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.validationHandler != null))
			{
				this.validationHandler.ReplaceRelatedOne(this, ref entities, assigned, ref result);
			}
			if ((assigned.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseGroupBatchRef(sender, ref assigned, associationName, out handled);
				foreach (AccessSecurityRecord entity in assigned) entity.IsDataInitializing = false;
			}
		}
		
		private void AttachAccessSecurity(AccessSecurityRecord entity)
		{
			this.SendPropertyChanging();
			entity.Container = this;
		}
		
		private void DetachAccessSecurity(AccessSecurityRecord entity)
		{
			this.SendPropertyChanging();
			entity.Container = null;
		}
		
		/// <summary>
		/// FileNotes follows the same pattern. Its hooks are InsertRelatedTwo and
		/// ReplaceRelatedTwo, its context notices are RaiseRecordType06List and
		/// RaiseRecordType06RefList, and its back-reference is OwnerGroup.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileNote")]
        public global::System.Data.Linq.EntitySet<FileNote2> FileNotes
		{
			get
			{
				if ((this.fileNotesLoaded == false))
				{
					this.fileNotesLoaded = true;
					this.LoadFileNotes(this, fileNotes, "__1820692243");
				}
                else if (this.fileNotesStale)
                {
                    this.LoadFileNotes(this, fileNotes, "__1820692243");
                }
                // The flag is reset after every read, so one stale mark gives exactly one extra
                // load.
                this.fileNotesStale = false;
				return fileNotes;
			}
			set
			{
				if ((value == null))
				{
					this.fileNotesLoaded = false;
					this.fileNotes.Clear();
				}
				else
				{
					if ((this.fileNotesAssigned == false))
					{
						this.fileNotesAssigned = true;
                        this.AssignFileNotes(this, ref value, "__1820692243");
					}
					this.fileNotes.Assign(value);
				}
			}
		}
		
		private void LoadFileNotes(ScriptibleEntity sender, global::System.Data.Linq.EntitySet<FileNote2> entities, string associationName)
		{
			List<FileNote2> added = new List<FileNote2>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.validationHandler != null))
			{
				this.validationHandler.InsertRelatedTwo(this, entities, added, ref result);
			}
			if ((added.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType06List(sender, added, associationName, out handled);
				foreach (FileNote2 entity in added) entity.IsDataInitializing = false;
			}
		}
		
		private void AssignFileNotes(ScriptibleEntity sender, ref global::System.Data.Linq.EntitySet<FileNote2> entities, string associationName)
		{
			List<FileNote2> assigned = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.validationHandler != null))
			{
				this.validationHandler.ReplaceRelatedTwo(this, ref entities, assigned, ref result);
			}
			if ((assigned.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType06RefList(sender, ref assigned, associationName, out handled);
				foreach (FileNote2 entity in assigned) entity.IsDataInitializing = false;
			}
		}
		
		private void AttachFileNote(FileNote2 entity)
		{
			this.SendPropertyChanging();
			entity.OwnerGroup = this;
		}
		
		private void DetachFileNote(FileNote2 entity)
		{
			this.SendPropertyChanging();
			entity.OwnerGroup = null;
		}
		
		/// <summary>
		/// FolderEntryNotes follows the same pattern. Its hooks are InsertRelatedThree and
		/// ReplaceRelatedThree, its context notices are RaiseRecordType26List and
		/// RaiseRecordType26RefList, and its back-reference is NoteRef.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FolderEntryNote")]
        public global::System.Data.Linq.EntitySet<FolderEntryNote> FolderEntryNotes
		{
			get
			{
				if ((this.folderEntryNotesLoaded == false))
				{
					this.folderEntryNotesLoaded = true;
					this.LoadFolderEntryNotes(this, folderEntryNotes, "__1896715286");
				}
                else if (this.folderEntryNotesStale)
                {
                    this.LoadFolderEntryNotes(this, folderEntryNotes, "__1896715286");
                }
                this.folderEntryNotesStale = false;
				return folderEntryNotes;
			}
			set
			{
				if ((value == null))
				{
					this.folderEntryNotesLoaded = false;
					this.folderEntryNotes.Clear();
				}
				else
				{
					if ((this.folderEntryNotesAssigned == false))
					{
						this.folderEntryNotesAssigned = true;
                        this.AssignFolderEntryNotes(this, ref value, "__1896715286");
					}
					this.folderEntryNotes.Assign(value);
				}
			}
		}
		
		private void LoadFolderEntryNotes(ScriptibleEntity sender, global::System.Data.Linq.EntitySet<FolderEntryNote> entities, string associationName)
		{
			List<FolderEntryNote> added = new List<FolderEntryNote>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.validationHandler != null))
			{
				this.validationHandler.InsertRelatedThree(this, entities, added, ref result);
			}
			if ((added.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType26List(sender, added, associationName, out handled);
				foreach (FolderEntryNote entity in added) entity.IsDataInitializing = false;
			}
		}
		
		private void AssignFolderEntryNotes(ScriptibleEntity sender, ref global::System.Data.Linq.EntitySet<FolderEntryNote> entities, string associationName)
		{
			List<FolderEntryNote> assigned = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.validationHandler != null))
			{
				this.validationHandler.ReplaceRelatedThree(this, ref entities, assigned, ref result);
			}
			if ((assigned.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType26RefList(sender, ref assigned, associationName, out handled);
				foreach (FolderEntryNote entity in assigned) entity.IsDataInitializing = false;
			}
		}
		
		private void AttachFolderEntryNote(FolderEntryNote entity)
		{
			this.SendPropertyChanging();
			entity.NoteRef = this;
		}
		
		private void DetachFolderEntryNote(FolderEntryNote entity)
		{
			this.SendPropertyChanging();
			entity.NoteRef = null;
		}
		
		/// <summary>
		/// FolderNotes follows the same pattern. Its hooks are InsertRelatedFour and
		/// ReplaceRelatedFour, its context notices are RaiseRecordType30List and
		/// RaiseRecordType30RefList, and its back-reference is AuthorAccount.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FolderNote")]
        public global::System.Data.Linq.EntitySet<FolderNote2> FolderNotes
		{
			get
			{
				if ((this.folderNotesLoaded == false))
				{
					this.folderNotesLoaded = true;
					this.LoadFolderNotes(this, folderNotes, "__1803334596");
				}
                else if (this.folderNotesStale)
                {
                    this.LoadFolderNotes(this, folderNotes, "__1803334596");
                }
                this.folderNotesStale = false;
				return folderNotes;
			}
			set
			{
				if ((value == null))
				{
					this.folderNotesLoaded = false;
					this.folderNotes.Clear();
				}
				else
				{
					if ((this.folderNotesAssigned == false))
					{
						this.folderNotesAssigned = true;
                        this.AssignFolderNotes(this, ref value, "__1803334596");
					}
					this.folderNotes.Assign(value);
				}
			}
		}
		
		private void LoadFolderNotes(ScriptibleEntity sender, global::System.Data.Linq.EntitySet<FolderNote2> entities, string associationName)
		{
			List<FolderNote2> added = new List<FolderNote2>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.validationHandler != null))
			{
				this.validationHandler.InsertRelatedFour(this, entities, added, ref result);
			}
			if ((added.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType30List(sender, added, associationName, out handled);
				foreach (FolderNote2 entity in added) entity.IsDataInitializing = false;
			}
		}
		
		private void AssignFolderNotes(ScriptibleEntity sender, ref global::System.Data.Linq.EntitySet<FolderNote2> entities, string associationName)
		{
			List<FolderNote2> assigned = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.validationHandler != null))
			{
				this.validationHandler.ReplaceRelatedFour(this, ref entities, assigned, ref result);
			}
			if ((assigned.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType30RefList(sender, ref assigned, associationName, out handled);
				foreach (FolderNote2 entity in assigned) entity.IsDataInitializing = false;
			}
		}
		
		private void AttachFolderNote(FolderNote2 entity)
		{
			this.SendPropertyChanging();
			entity.AuthorAccount = this;
		}
		
		private void DetachFolderNote(FolderNote2 entity)
		{
			this.SendPropertyChanging();
			entity.AuthorAccount = null;
		}
		
		/// <summary>
		/// IdentityMaps follows the same pattern. Its hooks are InsertRelatedFive and
		/// ReplaceRelatedFive, its context notices are RaiseRecordType36List and
		/// RaiseRecordType36RefList, and its back-reference is MapGroup.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="IdentityMap")]
        public global::System.Data.Linq.EntitySet<IdentityMap> IdentityMaps
		{
			get
			{
				if ((this.identityMapsLoaded == false))
				{
					this.identityMapsLoaded = true;
					this.LoadIdentityMaps(this, identityMaps, "__782487184");
				}
                else if (this.identityMapsStale)
                {
                    this.LoadIdentityMaps(this, identityMaps, "__782487184");
                }
                this.identityMapsStale = false;
				return identityMaps;
			}
			set
			{
				if ((value == null))
				{
					this.identityMapsLoaded = false;
					this.identityMaps.Clear();
				}
				else
				{
					if ((this.identityMapsAssigned == false))
					{
						this.identityMapsAssigned = true;
                        this.AssignIdentityMaps(this, ref value, "__782487184");
					}
					this.identityMaps.Assign(value);
				}
			}
		}
		
		private void LoadIdentityMaps(ScriptibleEntity sender, global::System.Data.Linq.EntitySet<IdentityMap> entities, string associationName)
		{
			List<IdentityMap> added = new List<IdentityMap>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.validationHandler != null))
			{
				this.validationHandler.InsertRelatedFive(this, entities, added, ref result);
			}
			if ((added.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType36List(sender, added, associationName, out handled);
				foreach (IdentityMap entity in added) entity.IsDataInitializing = false;
			}
		}
		
		private void AssignIdentityMaps(ScriptibleEntity sender, ref global::System.Data.Linq.EntitySet<IdentityMap> entities, string associationName)
		{
			List<IdentityMap> assigned = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.validationHandler != null))
			{
				this.validationHandler.ReplaceRelatedFive(this, ref entities, assigned, ref result);
			}
			if ((assigned.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType36RefList(sender, ref assigned, associationName, out handled);
				foreach (IdentityMap entity in assigned) entity.IsDataInitializing = false;
			}
		}
		
		private void AttachIdentityMap(IdentityMap entity)
		{
			this.SendPropertyChanging();
			entity.MapGroup = this;
		}
		
		private void DetachIdentityMap(IdentityMap entity)
		{
			this.SendPropertyChanging();
			entity.MapGroup = null;
		}
		
		/// <summary>
		/// SecurityStorageLogs follows the same pattern. Its hooks are InsertRelatedSix and
		/// ReplaceRelatedSix, and its back-reference is Storage.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="SecurityStorageLog")]
        public global::System.Data.Linq.EntitySet<SecurityStorageLog> SecurityStorageLogs
		{
			get
			{
				if ((this.securityStorageLogsLoaded == false))
				{
					this.securityStorageLogsLoaded = true;
					this.LoadSecurityStorageLogs(this, securityStorageLogs, "_957696573");
				}
                else if (this.securityStorageLogsStale)
                {
                    this.LoadSecurityStorageLogs(this, securityStorageLogs, "_957696573");
                }
                this.securityStorageLogsStale = false;
				return securityStorageLogs;
			}
			set
			{
				if ((value == null))
				{
					this.securityStorageLogsLoaded = false;
					this.securityStorageLogs.Clear();
				}
				else
				{
					if ((this.securityStorageLogsAssigned == false))
					{
						this.securityStorageLogsAssigned = true;
                        this.AssignSecurityStorageLogs(this, ref value, "_957696573");
					}
					this.securityStorageLogs.Assign(value);
				}
			}
		}
		
		private void LoadSecurityStorageLogs(ScriptibleEntity sender, global::System.Data.Linq.EntitySet<SecurityStorageLog> entities, string associationName)
		{
			List<SecurityStorageLog> added = new List<SecurityStorageLog>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.validationHandler != null))
			{
				this.validationHandler.InsertRelatedSix(this, entities, added, ref result);
			}
			if ((added.Count > 0))
			{
				bool handled;
				// Here the context notice is OnEntitiesSaving02List, and
				// OnEntitiesSavingByRef02List on assignment. The surrounding sequence is the same
				// as for the other collections.
				FileSystemVShellDataContext.OnEntitiesSaving02List(sender, added, associationName, out handled);
				foreach (SecurityStorageLog entity in added) entity.IsDataInitializing = false;
			}
		}
		
		private void AssignSecurityStorageLogs(ScriptibleEntity sender, ref global::System.Data.Linq.EntitySet<SecurityStorageLog> entities, string associationName)
		{
			List<SecurityStorageLog> assigned = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.validationHandler != null))
			{
				this.validationHandler.ReplaceRelatedSix(this, ref entities, assigned, ref result);
			}
			if ((assigned.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.OnEntitiesSavingByRef02List(sender, ref assigned, associationName, out handled);
				foreach (SecurityStorageLog entity in assigned) entity.IsDataInitializing = false;
			}
		}
		
		private void AttachSecurityStorageLog(SecurityStorageLog entity)
		{
			this.SendPropertyChanging();
			entity.Storage = this;
		}
		
		private void DetachSecurityStorageLog(SecurityStorageLog entity)
		{
			this.SendPropertyChanging();
			entity.Storage = null;
		}
		
        /// <summary>
        /// The parent is held only through a WeakReference, so Parent may read as null once the
        /// parent is collected, even though nothing cleared it. Setting Parent does not add this
        /// identity to the parent's AccessIdentities; only DetachFromParents touches that
        /// collection.
        /// </summary>
        public AccountSystem2 Parent
		{
			get
			{
                return parentReference == null ? null : parentReference.Target as AccountSystem2;
			}
			set
			{
                // Events fire only on a real change: unset to set, set to null, or a different
                // target. If the old parent was collected, Target reads null, so any non-null
                // value counts as a change. Assigning null while a reference is held always raises
                // both events.
                if (parentReference == null && value != null ||
                    parentReference != null && (value == null || (object)(parentReference.Target as AccountSystem2) != (object)value))
				{
					this.SendPropertyChanging();
                    parentReference = value != null ? new WeakReference(value) : null;
					this.SendPropertyChanged("Parent");
				}
			}
		}
		
		public override NamedEntity Kind
		{
			get
			{
				// This is null whenever Parent is unset or collected.
				return this.Parent;
			}
		}

        private System.WeakReference parentReference;

        #region DuplicateData
        /// <summary>
        /// The setter wraps even null in a WeakReference. After assigning null, the reference field
        /// is non-null but Target reads back as null. A real target may also vanish once collected.
        /// </summary>
        public Accessor CopyTarget
        {
            get
            {
                return copyTargetReference == null ? null : copyTargetReference.Target as Accessor;
            }
            set
            {
                copyTargetReference = new WeakReference(value);
            }
        }

        /// <summary>
        /// Builds a fresh Accessor and fills it through CopyTo, passing keepOriginal through
        /// unchanged.
        /// </summary>
        public Accessor Copy(FileSystemVShellDataContext context, bool keepOriginal)
        {
            Accessor accessor = new Accessor();
            this.CopyTo(context, accessor, keepOriginal);
            return accessor;
        }

        /// <summary>
        /// Copies base state and the six scalars. It then copies each child collection into target:
        /// accounts to GroupLinks, securities to Sessions, file notes to Tokens, entry notes to
        /// Audits, folder notes to Permissions, maps to Grants, and logs to Logs. IsVisited and
        /// visitCount are not reset here, so a second run reuses the first run's copies.
        /// </summary>
        public void CopyTo(FileSystemVShellDataContext context, Accessor target, bool keepOriginal)
        {
            // Base state is copied first, so the scalar assignments after it win wherever both
            // write the same property.
            this.CopyBaseStateTo(target);
            target.RecordKey = this.RecordKey;
            target.RecordName = this.RecordName;
            target.RecordNote = this.RecordNote;
            target.IsEnabled = this.IsEnabled;
            target.IsVisible = this.IsVisible;
            target.IsPending = this.IsPending;
            // ToArray snapshots the set after its load hook has run, so the loop does not iterate
            // a collection that detaching a child may change.
            foreach (AccessAccount account in this.AccessAccounts.ToArray())
            {
                AccessAccount2 accountCopy;
                // A child shared with another parent is copied only once. The first visit creates
                // the copy and stores it on the child, and later visits reuse it, so the copied
                // graph keeps the original sharing.
                if (!account.IsVisited)
                {
                    accountCopy = account.CreateCopy(context, keepOriginal);
                    account.Copy = accountCopy;
                    account.IsVisited = true;
                }
                else
                    accountCopy = account.Copy;
                target.GroupLinks.Add(accountCopy);
                // Each child counts the parents that have copied it, until ResetVisited. It is
                // detached only when keepOriginal is false and its count equals its own
                // Parents.Length.
                account.visitCount++;
                if (!keepOriginal && account.visitCount == account.Parents.Length)
                    account.DetachFromParents();
            }
            foreach (AccessSecurityRecord security in this.AccessSecurities.ToArray())
            {
                DocumentRecord securityCopy;
                if (!security.IsVisited)
                {
                    securityCopy = security.CreateCopy(context, keepOriginal);
                    security.CopyRecord = securityCopy;
                    security.IsVisited = true;
                }
                else
                    securityCopy = security.CopyRecord;
                target.Sessions.Add(securityCopy);
                // Example: a security record whose Parents.Length is 2 is reached from two
                // identities with keepOriginal false. The first visit brings visitCount to 1 and
                // it stays attached; the second brings it to 2, equal to the length, and it is
                // detached.
                security.visitCount++;
                if (!keepOriginal && security.visitCount == security.Parents.Length)
                    security.DetachFromParents();
            }
            foreach (FileNote2 fileNote in this.FileNotes.ToArray())
            {
                FileNote noteCopy;
                if (!fileNote.IsVisited)
                {
                    noteCopy = fileNote.CreateCopy(context, keepOriginal);
                    // For file notes, the shared copy is cached in OwnerRecord.
                    fileNote.OwnerRecord = noteCopy;
                    fileNote.IsVisited = true;
                }
                else
                    noteCopy = fileNote.OwnerRecord;
                target.Tokens.Add(noteCopy);
                fileNote.visitCount++;
                if (!keepOriginal && fileNote.visitCount == fileNote.Parents.Length)
                    fileNote.DetachFromParents();
            }
            foreach (FolderEntryNote entryNote in this.FolderEntryNotes.ToArray())
            {
                AuditRecord entryCopy;
                if (!entryNote.IsVisited)
                {
                    // Entry notes are copied through CreateRow and cached in Row. The visit and
                    // detach logic matches the other children.
                    entryCopy = entryNote.CreateRow(context, keepOriginal);
                    entryNote.Row = entryCopy;
                    entryNote.IsVisited = true;
                }
                else
                    entryCopy = entryNote.Row;
                target.Audits.Add(entryCopy);
                entryNote.visitCount++;
                if (!keepOriginal && entryNote.visitCount == entryNote.Parents.Length)
                    entryNote.DetachFromParents();
            }
            foreach (FolderNote2 folderNote in this.FolderNotes.ToArray())
            {
                FolderNote folderCopy;
                if (!folderNote.IsVisited)
                {
                    folderCopy = folderNote.CreateCopy(context, keepOriginal);
                    // For folder notes, the shared copy is cached in CopyCache.
                    folderNote.CopyCache = folderCopy;
                    folderNote.IsVisited = true;
                }
                else
                    folderCopy = folderNote.CopyCache;
                target.Permissions.Add(folderCopy);
                folderNote.visitCount++;
                if (!keepOriginal && folderNote.visitCount == folderNote.Parents.Length)
                    folderNote.DetachFromParents();
            }
            foreach (IdentityMap map in this.IdentityMaps.ToArray())
            {
                IdentityMap2 mapCopy;
                if (!map.IsVisited)
                {
                    // Identity maps are duplicated through CreateClone and cached in CachedClone.
                    mapCopy = map.CreateClone(context, keepOriginal);
                    map.CachedClone = mapCopy;
                    map.IsVisited = true;
                }
                else
                    mapCopy = map.CachedClone;
                target.Grants.Add(mapCopy);
                map.visitCount++;
                if (!keepOriginal && map.visitCount == map.Parents.Length)
                    map.DetachFromParents();
            }
            foreach (SecurityStorageLog log in this.SecurityStorageLogs.ToArray())
            {
                SecurityStorageLog2 logCopy;
                if (!log.IsVisited)
                {
                    // Storage logs are duplicated through CreateRecord and cached in Record.
                    logCopy = log.CreateRecord(context, keepOriginal);
                    log.Record = logCopy;
                    log.IsVisited = true;
                }
                else
                    logCopy = log.Record;
                target.Logs.Add(logCopy);
                log.visitCount++;
                if (!keepOriginal && log.visitCount == log.Parents.Length)
                    log.DetachFromParents();
            }
            // The target is attached to context.Accessors only after all scalars and child copies
            // are in place, so it joins the context already populated.
            context.Accessors.Attach(target);
        }
        #endregion
	}
}
#pragma warning restore 1591
