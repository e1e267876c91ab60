/*
 * Holds one access-security row as a change-notifying entity. It has scalar columns with change
 * events, weak links to four parent objects, and two child collections filled lazily through an
 * optional FolderRules Handler. Each child collection is loaded on its first read and reloaded
 * while its Stale flag is set. The derived views Subjects, Folders and Children are rebuilt from
 * those collections. Load and save each run once through caller-supplied delegates until their
 * done flags are reset. CopyTo turns the record into a DocumentRecord, copying each shared child
 * once across its parents by visited state and visit count, then attaches the result to the
 * context.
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

	/// <summary>
	/// Serialized under the data-contract name AccessSecurity, and each data member below has its
	/// own contract name; serialized output uses those names, not the property names.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name="AccessSecurity")]
    public class AccessSecurityRecord : DataRecordBase, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {

		private string recordId;

		private string code;

		private string label;

		private string notes;

		private string createdBy;

		private string title;

		private bool isActive;

		private string category;

		private System.Data.Linq.Binary content;

		private string reference;

		private string version;

		/// <summary>
		/// Parent links are held as weak references, so a link does not keep its parent alive and
		/// reads null once the parent is collected.
		/// </summary>
		private System.WeakReference containerRef;

		private System.WeakReference folderRef;

		private System.WeakReference accessorRef;

		private System.WeakReference sessionRef;

		/// <summary>
		/// Both child sets are replaced in the constructor by sets with attach and detach callbacks
		/// that maintain each child's back-reference, so the null initializer is never seen through
		/// the properties.
		/// </summary>
		private System.Data.Linq.EntitySet<AccessSecurityDomain2> accessSecurityDomains = null;

		private System.Data.Linq.EntitySet<FolderEntryAccess> folderEntryAccesses = null;

		/// <summary>
		/// Optional loader; when it is null, the load and assign helpers produce an empty list and
		/// raise no link events.
		/// </summary>
		public FolderRules Handler = null;

		/// <summary>
		/// Non-array values given to StoredValue are held weakly here, while arrays go in
		/// storedArray and are held strongly.
		/// </summary>
		private System.WeakReference storedValueRef = null;

		private object storedArray = null;

		/// <summary>
		/// Set by TryLoad after LoadHandler returns; while it is true, TryLoad does not call the
		/// handler again.
		/// </summary>
		private bool isLoadDone = false;

		public System.Action<AccessSecurityRecord> LoadHandler = null;

		private bool isSaveDone = false;

		public System.Action<AccessSecurityRecord> SaveHandler = null;

		/// <summary>
		/// The Loaded flags record whether the first read of each child set has run its load; the
		/// Assigned flags limit Handler-driven assignment to the first non-null set.
		/// </summary>
		private bool accessSecurityDomainsLoaded = false;

		/// <summary>
		/// Public so outside code can request a reload on the next read; the getter clears it after
		/// that read.
		/// </summary>
		public bool AccessSecurityDomainsStale = false;

		private bool accessSecurityDomainsAssigned = false;

		private bool folderEntryAccessesLoaded = false;

		public bool FolderEntryAccessesStale = false;

		private bool folderEntryAccessesAssigned = false;

		#region Extensibility Method Definitions

		/// <summary>
		/// Runs at the end of the constructor, after both child sets exist, so anything reached
		/// from the group-change notification sees initialized collections.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseGroupChange(this);
		}

        #endregion

		public AccessSecurityRecord()
		{
			this.containerRef = null;
			this.folderRef = null;
			this.accessorRef = null;
			this.sessionRef = null;
			// EntitySet calls the attach callback when an entity is added and the detach callback
			// when it is removed, which keeps each child's back-reference in step with membership.
			this.accessSecurityDomains = new System.Data.Linq.EntitySet<AccessSecurityDomain2>(new System.Action<AccessSecurityDomain2>(this.AttachAccessSecurityDomain), new System.Action<AccessSecurityDomain2>(this.DetachAccessSecurityDomain));
			this.folderEntryAccesses = new System.Data.Linq.EntitySet<FolderEntryAccess>(new System.Action<FolderEntryAccess>(this.AttachFolderEntryAccess), new System.Action<FolderEntryAccess>(this.DetachFolderEntryAccess));
			this.OnCreated();
		}

		/// <summary>
		/// Asks the Handler to collect domain links for this record into a new list. If any were
		/// produced, it raises the link batch under the given key and ends initialization on each
		/// entity. With no Handler, or a Handler that adds nothing, the method has no effect, and
		/// the handled flag and result are not used afterwards.
		/// </summary>
		private void LoadRelatedEntries(ScriptibleEntity sender, System.Data.Linq.EntitySet<AccessSecurityDomain2> entities, string key)
		{
			System.Collections.Generic.List<AccessSecurityDomain2> list = new System.Collections.Generic.List<AccessSecurityDomain2>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.Handler != null))
			{
				this.Handler.LoadRelatedEntries(this, entities, list, ref result);
			}
			if ((list.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseLinkBatch(sender, list, key, out handled);
				foreach (var entity in list) entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Seeds the list with the entities being assigned so the Handler can inspect or change it.
		/// The set is passed by ref, so the Handler may substitute another one and the caller's
		/// variable then refers to whatever the Handler left. An empty assignment raises no batch.
		/// </summary>
		private void AssignRelatedEntries(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<AccessSecurityDomain2> entities, string key)
		{
			System.Collections.Generic.List<AccessSecurityDomain2> list = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.Handler != null))
			{
				this.Handler.AssignRelatedEntries(this, ref entities, list, ref result);
			}
			if ((list.Count > 0))
			{
				bool handled;
				// The list is also passed by ref, so initialization is cleared on the entities
				// that are in the list after the event returns.
				FileSystemVShellDataContext.RaiseLinkBatchRef(sender, ref list, key, out handled);
				foreach (var entity in list) entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Same flow as LoadRelatedEntries, for the folder-access links, using the folder-specific
		/// Handler call and event.
		/// </summary>
		private void LoadFolderEntries(ScriptibleEntity sender, System.Data.Linq.EntitySet<FolderEntryAccess> entities, string key)
		{
			System.Collections.Generic.List<FolderEntryAccess> list = new System.Collections.Generic.List<FolderEntryAccess>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.Handler != null))
			{
				this.Handler.LoadFolderEntries(this, entities, list, ref result);
			}
			if ((list.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType22List(sender, list, key, out handled);
				foreach (var entity in list) entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Same flow as AssignRelatedEntries for folder-access links; the set may be replaced
		/// through the ref parameter.
		/// </summary>
		private void AssignFolderEntries(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<FolderEntryAccess> entities, string key)
		{
			System.Collections.Generic.List<FolderEntryAccess> list = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.Handler != null))
			{
				this.Handler.AssignFolderEntries(this, ref entities, list, ref result);
			}
			if ((list.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType22RefList(sender, ref list, key, out handled);
				foreach (var entity in list) entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// A stored array takes precedence. Setting a non-array value clears it, and setting null
		/// clears both slots.
		/// </summary>
		public object StoredValue
		{
			// Example: after setting new int[2] the getter returns that array; after then setting
			// a string, the array is dropped and the string is returned only while something else
			// keeps it alive.
			get
			{
				if ((this.storedArray != null))
				{
					return this.storedArray;
				}
				else
				{
					return this.storedValueRef == null ? null : this.storedValueRef.Target;
				}
			}
			set
			{
				if ((value != null))
				{
					// Setting an array leaves any earlier weak reference in place, but that
					// reference is hidden while the array is held.
					if (value.GetType().IsArray)
					{
						this.storedArray = value;
					}
					else
					{
						this.storedArray = null;
						this.storedValueRef = new System.WeakReference(value);
					}
				}
				else
				{
					this.storedArray = null;
					this.storedValueRef = null;
				}
			}
		}

		/// <summary>
		/// Always false; nothing in this class checks it before a write.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public override string EntityKey
		{
			get
			{
				// Requires RecordId to be set, because calling ToString on a null RecordId throws
				// NullReferenceException.
				return this.RecordId.ToString();
			}
		}

        [System.Runtime.Serialization.DataMemberAttribute(Name="AccessID")]
        public override string RecordId
        {
            get
            {
                return this.recordId;
            }
            set
            {
                // Every column setter follows this pattern. An equal value raises no events;
                // otherwise PropertyChanging without a name fires before the store and
                // PropertyChanged with the property name fires after it. Strings compare by value,
                // so assigning an equal string raises nothing.
                if ((this.recordId != value))
                {
                    this.OnPropertyChanging();
                    this.recordId = value;
                    this.OnPropertyChanged("RecordId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name="SystemID")]
        public override string Code
        {
            get
            {
                return this.code;
            }
            set
            {
                if ((this.code != value))
                {
                    this.OnPropertyChanging();
                    this.code = value;
                    this.OnPropertyChanged("Code");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name="AccessorID")]
        public override string Label
        {
            get
            {
                return this.label;
            }
            set
            {
                if ((this.label != value))
                {
                    this.OnPropertyChanging();
                    this.label = value;
                    this.OnPropertyChanged("Label");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name="GlobalID")]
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
                    this.OnPropertyChanging();
                    this.notes = value;
                    this.OnPropertyChanged("Notes");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "ContainerID")]
        public override string CreatedBy
        {
            get
            {
                return this.createdBy;
            }
            set
            {
                if ((this.createdBy != value))
                {
                    // Like the other columns, this setter raises PropertyChanging and
                    // PropertyChanged.
                    this.OnPropertyChanging();
                    this.createdBy = value;
                    this.OnPropertyChanged("CreatedBy");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name="ControlType")]
        public override string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                if ((this.title != value))
                {
                    this.OnPropertyChanging();
                    this.title = value;
                    this.OnPropertyChanged("Title");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name="IsDataRecovered")]
        public override bool IsActive
        {
            get
            {
                return this.isActive;
            }
            set
            {
                if ((this.isActive != value))
                {
                    this.OnPropertyChanging();
                    this.isActive = value;
                    this.OnPropertyChanged("IsActive");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name="TokenName")]
        public override string Category
        {
            get
            {
                return this.category;
            }
            set
            {
                if ((this.category != value))
                {
                    this.OnPropertyChanging();
                    this.category = value;
                    this.OnPropertyChanged("Category");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name="KeyData")]
        public override System.Data.Linq.Binary Content
        {
            get
            {
                return this.content;
            }
            set
            {
                if ((this.content != value))
                {
                    this.OnPropertyChanging();
                    this.content = value;
                    this.OnPropertyChanged("Content");
                }
            }
        }

        public bool IsLoadDone
        {
			get
			{
				return this.isLoadDone;
			}
			set
			{
				this.isLoadDone = value;
			}
		}

		/// <summary>
		/// Returns true whenever a LoadHandler is set, even when loading was already done, and
		/// returns false only when none is set. If the handler throws, isLoadDone stays false and
		/// the next call retries.
		/// </summary>
		public bool TryLoad()
		{
			if (this.LoadHandler != null)
			{
				if ((this.isLoadDone == false))
				{
					this.LoadHandler(this);
					this.isLoadDone = true;
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		[System.Runtime.Serialization.DataMemberAttribute(Name="SessionState")]
        public override string Reference
        {
            get
            {
                return this.reference;
            }
            set
            {
                if ((this.reference != value))
                {
                    this.OnPropertyChanging();
                    this.reference = value;
                    this.OnPropertyChanged("Reference");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name="UserNote")]
        public override string Version
        {
            get
            {
                return this.version;
            }
            set
            {
                if ((this.version != value))
                {
                    this.OnPropertyChanging();
                    this.version = value;
                    this.OnPropertyChanged("Version");
                }
            }
        }

        public bool IsSaveDone
        {
			get
			{
				return this.isSaveDone;
			}
			set
			{
				this.isSaveDone = value;
			}
		}

		/// <summary>
		/// Mirrors TryLoad with SaveHandler and isSaveDone; resetting IsSaveDone to false allows
		/// one more call to the save delegate.
		/// </summary>
		public bool TrySave()
		{
			if (this.SaveHandler != null)
			{
				if ((this.isSaveDone == false))
				{
					this.SaveHandler(this);
					this.isSaveDone = true;
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		public AccessIdentity Container
        {
            get
            {
                return this.containerRef == null ? null : this.containerRef.Target as AccessIdentity;
            }
            set
            {
                // A change is detected in three cases: no link and a non-null value, a link and a
                // null value, or a link whose live target is a different object from value. A link
                // whose target was collected counts as different from any non-null value. Setting
                // null on such a link clears it with events, while setting null with no link
                // raises nothing.
                if (((this.containerRef == null) 
                            && (value != null)) 
                            || ((this.containerRef != null) 
                            && ((value == null) 
                            || ((object)(this.containerRef.Target as AccessIdentity) != (object)value))))
                {
                    this.OnPropertyChanging();
					if ((value != null))
					{
						// A new WeakReference is created on each change rather than retargeting
						// the old one.
						this.containerRef = new System.WeakReference(value);
					}
					else
					{
						this.containerRef = null;
					}
					this.OnPropertyChanged("Container");
                }
            }
        }

        /// <summary>
        /// Exposes the typed Container link through the base-class property; OwnerLink, Attributes
        /// and Details do the same for Folder, Accessor and Session.
        /// </summary>
        public override AccountRecordBase FolderLink
        {
            get
            {
                return this.Container;
            }
        }

        public FolderEntry Folder
        {
            get
            {
                return this.folderRef == null ? null : this.folderRef.Target as FolderEntry;
            }
            set
            {
                if (((this.folderRef == null) 
                            && (value != null)) 
                            || ((this.folderRef != null) 
                            && ((value == null) 
                            || ((object)(this.folderRef.Target as FolderEntry) != (object)value))))
                {
                    this.OnPropertyChanging();
					if ((value != null))
					{
						this.folderRef = new System.WeakReference(value);
					}
					else
					{
						this.folderRef = null;
					}
					this.OnPropertyChanged("Folder");
                }
            }
        }

        public override RecordBase OwnerLink
        {
            get
            {
                return this.Folder;
            }
        }

        public GlobalIdentity2 Accessor
        {
            get
            {
                return this.accessorRef == null ? null : this.accessorRef.Target as GlobalIdentity2;
            }
            set
            {
                if (((this.accessorRef == null) 
                            && (value != null)) 
                            || ((this.accessorRef != null) 
                            && ((value == null) 
                            || ((object)(this.accessorRef.Target as GlobalIdentity2) != (object)value))))
                {
                    this.OnPropertyChanging();
					if ((value != null))
					{
						this.accessorRef = new System.WeakReference(value);
					}
					else
					{
						this.accessorRef = null;
					}
					this.OnPropertyChanged("Accessor");
                }
            }
        }

        public override ItemBase Attributes
        {
            get
            {
                return this.Accessor;
            }
        }

        public SecuritySystem2 Session
        {
            get
            {
                return this.sessionRef == null ? null : this.sessionRef.Target as SecuritySystem2;
            }
            set
            {
                if (((this.sessionRef == null) 
                            && (value != null)) 
                            || ((this.sessionRef != null) 
                            && ((value == null) 
                            || ((object)(this.sessionRef.Target as SecuritySystem2) != (object)value))))
                {
                    this.OnPropertyChanging();
					if ((value != null))
					{
						this.sessionRef = new System.WeakReference(value);
					}
					else
					{
						this.sessionRef = null;
					}
					this.OnPropertyChanged("Session");
                }
            }
        }

        public override SecuritySystemBase Details
        {
            get
            {
                return this.Session;
            }
        }

        /// <summary>
        /// The first read fills the constructor's set, with any entries assigned before it, through
        /// the Handler. Later reads reload only while AccessSecurityDomainsStale is set, and every
        /// read clears that flag.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="AccessSecurityDomain")]
        public System.Data.Linq.EntitySet<AccessSecurityDomain2> AccessSecurityDomains
        {
            get
            {
				if ((this.accessSecurityDomainsLoaded == false))
				{
					this.accessSecurityDomainsLoaded = true;
					this.LoadRelatedEntries(this, this.accessSecurityDomains, "__994720292");
				}
				else
				{
					if (this.AccessSecurityDomainsStale)
					{
						this.LoadRelatedEntries(this, this.accessSecurityDomains, "__994720292");
					}
				}
				this.AccessSecurityDomainsStale = false;
                return this.accessSecurityDomains;
            }
            // Assigning null clears the set and resets the loaded flag, so the next read runs a
            // fresh first load through the Handler.
            set
            {
				if ((value == null))
				{
					this.accessSecurityDomainsLoaded = false;
					this.accessSecurityDomains.Clear();
				}
				else
				{
					// Only the first non-null assignment goes through the Handler, which may
					// replace value; later assignments are copied in directly.
					if ((this.accessSecurityDomainsAssigned == false))
					{
						this.accessSecurityDomainsAssigned = true;
						this.AssignRelatedEntries(this, ref value, "__994720292");
					}
					// Assign replaces the contents of the existing set, so the attach and detach
					// callbacks run for added and removed domains while the same set instance is
					// kept.
					this.accessSecurityDomains.Assign(value);
				}
			}
        }

		/// <summary>
		/// Raises PropertyChanging on this record before setting the back-reference, so listeners
		/// hear of the change before the child points here.
		/// </summary>
		private void AttachAccessSecurityDomain(AccessSecurityDomain2 entity)
		{
			this.OnPropertyChanging();
			entity.Parent = this;
		}

		private void DetachAccessSecurityDomain(AccessSecurityDomain2 entity)
		{
			this.OnPropertyChanging();
			entity.Parent = null;
		}

		/// <summary>
		/// Cached list of the live child entities behind AccessSecurityDomains; set Subjects to
		/// null or isPendingSubjects to true to force a rebuild.
		/// </summary>
		private System.Collections.Generic.List<SecurityDomain2> subjects = null;

		public bool isPendingSubjects = false;

		public System.Collections.Generic.List<SecurityDomain2> Subjects
		{
			get
			{
				// The list is rebuilt when it is missing, when its size differs from the domain
				// set's, or when a rebuild is pending, and reading AccessSecurityDomains here can
				// itself trigger a load. Entries with no Child or marked deleted are skipped, so a
				// set holding any of them never matches the count. For example, 3 domains with 1
				// deleted give 2 subjects, so every read rebuilds.
				if ((((this.subjects == null) 
					|| ((this.AccessSecurityDomains != null) 
					&& (this.AccessSecurityDomains.Count != this.subjects.Count)) 
					|| this.isPendingSubjects)))
				{
					this.subjects = new System.Collections.Generic.List<SecurityDomain2>();
					if ((this.AccessSecurityDomains != null))
					{
						// Setting the stale flag before the loop makes the AccessSecurityDomains
						// read in the foreach reload through the Handler, and that read clears the
						// flag again.
						this.AccessSecurityDomainsStale = true;
						foreach (var entity in this.AccessSecurityDomains)
						{
							if (((entity.Child != null) 
								&& (entity.IsDeleted == false)))
							{
								this.subjects.Add(entity.Child);
							}
						}
					}
					this.isPendingSubjects = false;
				}
				return this.subjects;
			}
			set
			{
				// Only null is accepted, as an invalidation; any other value is ignored.
				if ((value == null))
				{
					this.subjects = null;
				}
			}
		}

		/// <summary>
		/// Works like AccessSecurityDomains. The first read loads through the Handler, later reads
		/// reload only while FolderEntryAccessesStale is set, and each read clears that flag.
		/// Assigning null clears the set and forces a fresh first load.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(Name="FolderEntryAccess")]
        public System.Data.Linq.EntitySet<FolderEntryAccess> FolderEntryAccesses
        {
            get
            {
				if ((this.folderEntryAccessesLoaded == false))
				{
					this.folderEntryAccessesLoaded = true;
					this.LoadFolderEntries(this, this.folderEntryAccesses, "_1661460496");
				}
				else
				{
					if (this.FolderEntryAccessesStale)
					{
						this.LoadFolderEntries(this, this.folderEntryAccesses, "_1661460496");
					}
				}
				this.FolderEntryAccessesStale = false;
                return this.folderEntryAccesses;
            }
            set
            {
				if ((value == null))
				{
					this.folderEntryAccessesLoaded = false;
					this.folderEntryAccesses.Clear();
				}
				else
				{
					if ((this.folderEntryAccessesAssigned == false))
					{
						this.folderEntryAccessesAssigned = true;
						this.AssignFolderEntries(this, ref value, "_1661460496");
					}
					this.folderEntryAccesses.Assign(value);
				}
			}
        }

		/// <summary>
		/// Keeps entity.AccountRef pointing at this record while the entity is in
		/// FolderEntryAccesses, raising PropertyChanging first.
		/// </summary>
		private void AttachFolderEntryAccess(FolderEntryAccess entity)
		{
			this.OnPropertyChanging();
			entity.AccountRef = this;
		}

		private void DetachFolderEntryAccess(FolderEntryAccess entity)
		{
			this.OnPropertyChanging();
			entity.AccountRef = null;
		}

		/// <summary>
		/// Cached array of the live folders behind FolderEntryAccesses; assigning null or setting
		/// isPendingFolders forces a rebuild.
		/// </summary>
		private FolderEntry[] folders = null;

		public bool isPendingFolders = false;

		public FolderEntry[] Folders
		{
			get
			{
				// Rebuilt under the same rules as Subjects: a missing cache, a length that differs
				// from the access count, or a pending rebuild. Accesses that are deleted or have
				// no FolderRef are left out, so a set containing them rebuilds on every read.
				if ((((this.folders == null) 
					|| ((this.FolderEntryAccesses != null) 
					&& (this.folders.Length != this.FolderEntryAccesses.Count)) 
					|| this.isPendingFolders)))
				{
					System.Collections.Generic.List<FolderEntry> list = new System.Collections.Generic.List<FolderEntry>();
					if ((this.FolderEntryAccesses != null))
					{
						// Forces the FolderEntryAccesses read in the loop to reload through the
						// Handler before the array is built.
						this.FolderEntryAccessesStale = true;
						foreach (var entity in this.FolderEntryAccesses)
						{
							if (((entity.FolderRef != null) 
								&& (entity.IsDeleted == false)))
							{
								list.Add(entity.FolderRef);
							}
						}
					}
					this.folders = list.ToArray();
					this.isPendingFolders = false;
				}
				return this.folders;
			}
			set
			{
				if ((value == null))
				{
					this.folders = null;
				}
			}
		}

		private ScriptibleEntity[] parents = null;

		/// <summary>
		/// Built once from the links that are alive at the first read, in the order Container,
		/// Folder, Accessor, Session, and kept until Parents is set to null. Later link changes do
		/// not update the cached array.
		/// </summary>
		public override ScriptibleEntity[] Parents
        {
            get
            {
					if ((this.parents == null))
					{
						var list = new System.Collections.Generic.List<ScriptibleEntity>();
						if ((Container != null)) list.Add((ScriptibleEntity)Container);
						if ((Folder != null)) list.Add((ScriptibleEntity)Folder);
						if ((Accessor != null)) list.Add((ScriptibleEntity)Accessor);
						if ((Session != null)) list.Add((ScriptibleEntity)Session);
						this.parents = list.ToArray();
					}return parents;
            }
			set
            {
					if ((value == null))
					{
						this.parents = null;
					}
				
			}
		}

		private ScriptibleEntity[] children = null;

		/// <summary>
		/// Built on the first read from all domain links followed by all folder-access links, and
		/// reading both sets here runs their loads. The array is kept until Children is set to
		/// null, so entities added later are missing until then.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
					if ((this.children == null))
					{
						var list = new System.Collections.Generic.List<ScriptibleEntity>();
						
						foreach (var entity in this.AccessSecurityDomains) list.Add((ScriptibleEntity)entity);
						foreach (var entity in this.FolderEntryAccesses) list.Add((ScriptibleEntity)entity);
						this.children = list.ToArray();
					}
					return children;
				
			}
			set
			{
					if ((value == null))
					{
						this.children = null;
					}
				
			}
		}

		/// <summary>
		/// A link that is unset or collected is skipped. The record is removed from each parent's
		/// collection before the link is cleared.
		/// </summary>
		public override void DetachFromParents()
		{
			// Each link is read once into a local, so the removal and the check use the same
			// strong reference even if the weak target is collected between reads.
			AccessIdentity container = Container;
			if ((container != null)) container.AccessSecurities.Remove(this);
			this.Container = null;
			FolderEntry folder = Folder;
			if ((folder != null)) folder.AccessSecurity.Remove(this);
			this.Folder = null;
			GlobalIdentity2 accessor = Accessor;
			if ((accessor != null)) accessor.AccessSecurity.Remove(this);
			this.Accessor = null;
			SecuritySystem2 session = Session;
			if ((session != null)) session.AccessSecurity.Remove(this);
			this.Session = null;
		}

		private System.ComponentModel.PropertyChangingEventHandler propertyChanging;
		/// <summary>
		/// Handlers are combined and removed with a compare-and-swap loop instead of a lock. If
		/// another thread changed the field between the read and the swap, the loop retries with
		/// the new value, so no subscription is lost.
		/// </summary>
		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				System.ComponentModel.PropertyChangingEventHandler h1 = this.propertyChanging;
				System.ComponentModel.PropertyChangingEventHandler h0;
				do
				{
					h0 = h1;
					System.ComponentModel.PropertyChangingEventHandler h2 = ((System.ComponentModel.PropertyChangingEventHandler)(System.Delegate.Combine(h0, value)));
					h1 = System.Threading.Interlocked.CompareExchange(ref propertyChanging, h2, h0);
				} while (((object)h1 != (object)h0));
			}
			remove
			{
				System.ComponentModel.PropertyChangingEventHandler h1 = this.propertyChanging;
				System.ComponentModel.PropertyChangingEventHandler h0;
				do
				{
					h0 = h1;
					System.ComponentModel.PropertyChangingEventHandler h2 = ((System.ComponentModel.PropertyChangingEventHandler)(System.Delegate.Remove(h0, value)));
					h1 = System.Threading.Interlocked.CompareExchange(ref propertyChanging, h2, h0);
				} while (((object)h1 != (object)h0));
			}
		}

		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				System.ComponentModel.PropertyChangedEventHandler h1 = this.propertyChanged;
				System.ComponentModel.PropertyChangedEventHandler h0;
				do
				{
					h0 = h1;
					System.ComponentModel.PropertyChangedEventHandler h2 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(h0, value)));
					h1 = System.Threading.Interlocked.CompareExchange(ref propertyChanged, h2, h0);
				} while (((object)h1 != (object)h0));
			}
			remove
			{
				System.ComponentModel.PropertyChangedEventHandler h1 = this.propertyChanged;
				System.ComponentModel.PropertyChangedEventHandler h0;
				do
				{
					h0 = h1;
					System.ComponentModel.PropertyChangedEventHandler h2 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(h0, value)));
					h1 = System.Threading.Interlocked.CompareExchange(ref propertyChanged, h2, h0);
				} while (((object)h1 != (object)h0));
			}
		}

		/// <summary>
		/// Every changing notification reuses one shared argument object whose property name is
		/// empty, so subscribers cannot tell which property is about to change.
		/// </summary>
		protected virtual void OnPropertyChanging()
		{
			if ((this.propertyChanging != null))
			{
				this.propertyChanging(this, emptyChangingEventArgs);
			}
		}

		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		/// <summary>
		/// Unlike the changing event, each changed notification carries the name passed by the
		/// setter.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if ((this.propertyChanged != null))
			{
				this.propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Held weakly, so the last copy made is reachable here only while something else
		/// references it.
		/// </summary>
		private System.WeakReference copyRecordRef = null;

		public DocumentRecord CopyRecord
        {
            get
            {
				return copyRecordRef == null ? null : copyRecordRef.Target as DocumentRecord;
				
            }
            set
            {
							// Wraps even a null value, and the getter then returns null.
							copyRecordRef = new System.WeakReference(value);
            }
		}

		/// <summary>
		/// Creates an empty DocumentRecord and fills it through CopyTo, which also attaches it to
		/// the context.
		/// </summary>
		public DocumentRecord CreateCopy(FileSystemVShellDataContext context, bool keepAttached)
		{
			var e = new DocumentRecord();
			CopyTo(context, e, keepAttached);
			return e;
		}

		/// <summary>
		/// Copies base state and each column, then copies or reuses each child. A child already
		/// visited through another parent contributes its earlier copy, so a shared child maps to
		/// one copy. visitCount counts the parents that have copied a child; when keepAttached is
		/// false and that count reaches the child's parent count, the child is detached. Example: a
		/// domain with two parents gets its copy on the first visit (count 1) and is reused and
		/// detached on the second (count 2 of 2). Visited state must be cleared before another
		/// pass, or old copies are reused.
		/// </summary>
		public void CopyTo(FileSystemVShellDataContext context, DocumentRecord target, bool keepAttached)
		{
			this.CopyBaseStateTo(target);
			target.RecordId = RecordId;
			target.Code = Code;
			target.Label = Label;
			target.Notes = Notes;
			target.CreatedBy = CreatedBy;
			target.Title = Title;
			target.IsActive = IsActive;
			target.Category = Category;
			target.Content = Content;
			target.Reference = Reference;
			target.Version = Version;
			
			// ToArray takes a snapshot, so the loop does not enumerate the live set while children
			// may be detached during it.
			foreach (AccessSecurityDomain2 entity in this.AccessSecurityDomains.ToArray())
			{
				AccessSecurityDomain copy;
				if ((false == entity.IsVisited))
				{
					copy = entity.CreateRecord(context, keepAttached);
					entity.Record = copy;
					entity.IsVisited = true;
				}else copy = entity.Record;
				target.Entries.Add(copy);
				entity.visitCount = (entity.visitCount + 1);
				if ((false == keepAttached) && (entity.visitCount == entity.Parents.Length)) entity.DetachFromParents();
				
			}
			
			// Same copy-once and detach-on-last-visit handling as the loop above, with
			// folder-access links mapped to LockRecord copies in OtherEntries.
			foreach (FolderEntryAccess entity in this.FolderEntryAccesses.ToArray())
			{
				LockRecord copy;
				if ((false == entity.IsVisited))
				{
					 copy = entity.CreateRow(context, keepAttached);
					entity.Row = copy;
					entity.IsVisited = true;
				}else copy = entity.Row;
				target.OtherEntries.Add(copy);
				entity.visitCount = (entity.visitCount + 1);
				if ((false == keepAttached) && (entity.visitCount == entity.Parents.Length)) entity.DetachFromParents();
				
			}

			// The finished target is attached to the context's DocumentRecords table as the last
			// step.
			context.DocumentRecords.Attach(target);

		}


	}
		
	
}
