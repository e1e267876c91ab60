/*
 * Maps two LINQ to SQL entities, an access account row and the link rows that tie an account to a
 * security domain, and keeps both ends of each association in step. Each property setter raises
 * PropertyChanging before a real change and PropertyChanged after it. Foreign-key setters refuse a
 * new value while the matching entity reference is loaded or assigned. Child sets load lazily
 * through a change hook that can supply rows, which are then passed to the data context in one
 * batch. CopyInto walks an account and its links, copying each link once and detaching it when
 * every parent has been copied. An abstract handler with empty hooks for accessor collections
 * closes the file.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq;
	using System.Linq.Expressions;
	/// <summary>
	/// Entity for one row of Access.[AccessAccount]. It has two parent references (SiteLink,
	/// FolderLink) and two child sets (Domains, FolderEntries), each wired so that a change on one
	/// side updates the other.
	/// </summary>
	[Table(Name="Access.[AccessAccount]")]
	public class AccessAccount2 : FileEntity2, INotifyPropertyChanging, INotifyPropertyChanged
	{
		private System.ComponentModel.PropertyChangingEventHandler propertyChanging;
		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
		/// <summary>
		/// Backs SiteLink. The SiteLink setter keeps its Entity and the accessorID key in step.
		/// </summary>
		private EntityRef<Accessor> siteLink;
		private EntityRef<RemoteSite2> folderLink;
		private string accountID;
		/// <summary>
		/// Foreign-key value held in a Link so the AccessorID setter can check siteLink before it
		/// writes.
		/// </summary>
		private Link<string> accessorID;
		private Link<string> siteID;
		private bool isDataRecovered;
		private string accountName;
		/// <summary>
		/// Link-backed so the note column can be read on demand; the AccountNote getter reports
		/// that first read as a change.
		/// </summary>
		private Link<string> accountNote;
		private System.Nullable<long> accountQuota;
		private System.Nullable<bool> isLoggedIn;
		private string nameOfUser;
		private string pwdString;
		private EntitySet<AccessAccountDomain2> domains;
		private EntitySet<FolderEntryAccount2> folderEntries;
		/// <summary>
		/// One shared instance with an empty property name, so PropertyChanging listeners learn
		/// only that something on this entity is about to change, not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		/// <summary>
		/// Called last in the constructor, after both child sets exist, so the context call gets a
		/// fully built entity.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseVolumeChange(this);
		}
		/// <summary>
		/// Runs once per load of Domains. ChangeHandler may add rows to changes and set result. If
		/// ChangeHandler is null, changes stays empty and result stays UnHandled. The member name
		/// is passed through to the batch call unchanged.
		/// </summary>
		private void OnLinksChanging(ScriptibleEntity sender, EntitySet<AccessAccountDomain2> entitySet, string memberName)
		{
			List<AccessAccountDomain2> changes = new List<AccessAccountDomain2>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.ChangeHandler != null)
				this.ChangeHandler.OnLinksChanging(this, entitySet, changes, ref result);
			// Unless the handler reports Handled, copying the set into a list enumerates it, and
			// enumerating an EntitySet makes LINQ to SQL load a deferred set.
			if (result != HandlingResult.Handled)
            {
                var loaded = new List<AccessAccountDomain2>(entitySet);
            }
			// With an empty changes list nothing is raised. Otherwise the rows go to the context
			// in a single call, and only after that is IsDataInitializing cleared on each one.
			if (changes.Count > 0)
			{
				Boolean handled = default(Boolean);
				FileSystemVShellDataContext.RaiseShareBatch(this, changes, memberName, out handled);
				foreach (AccessAccountDomain2 item in changes) item.IsDataInitializing = false;
			}
		}
		/// <summary>
		/// Same flow as OnLinksChanging, for the FolderEntries set, with its own handler hook and
		/// its own batch call on the data context.
		/// </summary>
		private void OnChildrenChanging(ScriptibleEntity sender, EntitySet<FolderEntryAccount2> entitySet, string memberName)
		{
			List<FolderEntryAccount2> changes = new List<FolderEntryAccount2>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.ChangeHandler != null)
				this.ChangeHandler.OnChildrenChanging(this, entitySet, changes, ref result);
			if (result != HandlingResult.Handled)
            {
                var loaded = new List<FolderEntryAccount2>(entitySet);
            }
			if (changes.Count > 0)
			{
				Boolean handled = default(Boolean);
				FileSystemVShellDataContext.RaiseRecordType25List(this, changes, memberName, out handled);
				foreach (FolderEntryAccount2 item in changes) item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Fixed at false; no code in this class checks it before a write.
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}
		public override event PropertyChangingEventHandler PropertyChanging
		{
			// Lock-free subscribe. It combines with the handler it read and swaps that in only if
			// the field still holds it; if another thread got there first, it retries with the
			// newer value.
			add
			{
				PropertyChangingEventHandler current = this.propertyChanging;
				PropertyChangingEventHandler original;
				do
				{
					original = current;
					PropertyChangingEventHandler combined = (PropertyChangingEventHandler)Delegate.Combine(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, combined, original);
				} while ((current != original));
			}
			// Same compare-and-swap retry as add, using Delegate.Remove. Removing a handler that
			// was never added leaves the list unchanged.
			remove
			{
				PropertyChangingEventHandler current = this.propertyChanging;
				PropertyChangingEventHandler original;
				do
				{
					original = current;
					PropertyChangingEventHandler combined = (PropertyChangingEventHandler)Delegate.Remove(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, combined, original);
				} while ((current != original));
			}
		}

		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler current = this.propertyChanged;
				PropertyChangedEventHandler original;
				do
				{
					original = current;
					PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, combined, original);
				} while ((current != original));
			}
			remove
			{
				PropertyChangedEventHandler current = this.propertyChanged;
				PropertyChangedEventHandler original;
				do
				{
					original = current;
					PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Remove(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, combined, original);
				} while ((current != original));
			}
		}

		/// <summary>
		/// Called by every setter before the backing field changes, and by the attach and detach
		/// callbacks of both child sets.
		/// </summary>
		protected virtual void RaisePropertyChanging()
		{
			if ((this.propertyChanging != null))
			{
				this.propertyChanging(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// Allocates fresh event args per call, unlike the shared empty args used for
		/// PropertyChanging.
		/// </summary>
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if ((this.propertyChanged != null))
			{
				this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Uses the primary key as the entity key. While AccountID is null, reading this throws.
		/// </summary>
		public override string EntityKey
		{
			get { return this.AccountID.ToString(); }
		}

        /// <summary>
        /// Optional hook consulted by OnLinksChanging and OnChildrenChanging. Null means no rows
        /// are supplied by a handler.
        /// </summary>
        public WebUrlGraphAssociationRules ChangeHandler = null;
        public object CachedValue = null;
        /// <summary>
        /// Gate for the Domains getter. While false, the next read of Domains runs OnLinksChanging
        /// and sets it true. Folders sets it back to false.
        /// </summary>
        public bool DomainsLoaded = false;
        public bool FoldersDirty = false;
        public bool FolderEntriesLoaded = false;
        public bool EntriesDirty = false;

        /// <summary>
        /// Lazy caches for Parents and Children. They are built on first read and cleared only when
        /// null is assigned.
        /// </summary>
        private ScriptibleEntity[] parents = null;
        private ScriptibleEntity[] children = null;
        /// <summary>
        /// Held weakly, so this entity does not keep its copy alive. Copy returns null once the
        /// copy has been collected.
        /// </summary>
        private System.WeakReference copyReference = null;
        /// <summary>
        /// Both child sets get attach and detach callbacks, so adding or removing a row through the
        /// set also sets or clears that row's back-reference.
        /// </summary>
        public AccessAccount2()
        {
            this.siteLink = default(EntityRef<Accessor>);
            this.folderLink = default(EntityRef<RemoteSite2>);
            this.domains = new EntitySet<AccessAccountDomain2>(new Action<AccessAccountDomain2>(this.AttachDomain), new Action<AccessAccountDomain2>(this.DetachDomain));
            this.folderEntries = new EntitySet<FolderEntryAccount2>(new Action<FolderEntryAccount2>(this.AttachFolderEntry), new Action<FolderEntryAccount2>(this.DetachFolderEntry));
            this.OnCreated();
        }

		/// <summary>
		/// Primary key. The SQL UniqueIdentifier is carried as a string, and the setter does
		/// nothing when the value is unchanged.
		/// </summary>
		[Column(Name="[AccountID]", Storage="accountID", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string AccountID
		{
			get
			{
				return this.accountID;
			}
			set
			{
				if ((this.accountID != value))
				{
					this.RaisePropertyChanging();
					this.accountID = value;
					this.RaisePropertyChanged("AccountID");
				}
			}
		}
		/// <summary>
		/// Foreign key to the accessor's RecordKey; SiteLink writes the backing value directly and
		/// so bypasses the check below.
		/// </summary>
		[Column(Name="[AccessorID]", Storage="accessorID", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AccessorID
		{
			get
			{
				return this.accessorID.Value;
			}
			set
			{
				if ((this.accessorID.Value != value))
				{
					// While SiteLink is loaded or assigned, setting a different value here
					// throws ForeignKeyReferenceAlreadyHasValueException; change it through
					// SiteLink instead. Setting the same value does nothing and never throws.
					if (this.siteLink.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					this.accessorID.Value = value;
					this.RaisePropertyChanged("AccessorID");
				}
			}
		}
		/// <summary>
		/// Foreign key to FolderLink's Code. While FolderLink is loaded or assigned, a different
		/// value throws ForeignKeyReferenceAlreadyHasValueException, as AccessorID does with
		/// SiteLink.
		/// </summary>
		[Column(Name="[SiteID]", Storage="siteID", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string SiteID
		{
			get
			{
				return this.siteID.Value;
			}
			set
			{
				if ((this.siteID.Value != value))
				{
					if (this.folderLink.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					this.siteID.Value = value;
					this.RaisePropertyChanged("SiteID");
				}
			}
		}
		[Column(Name="[IsDataRecovered]", Storage="isDataRecovered", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsDataRecovered
		{
			get
			{
				return this.isDataRecovered;
			}
			set
			{
				if ((this.isDataRecovered != value))
				{
					this.RaisePropertyChanging();
					this.isDataRecovered = value;
					this.RaisePropertyChanged("IsDataRecovered");
				}
			}
		}
		[Column(Name="[AccountName]", Storage="accountName", DbType="NVarChar(80) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AccountName
		{
			get
			{
				return this.accountName;
			}
			set
			{
				if ((this.accountName != value))
				{
					this.RaisePropertyChanging();
					this.accountName = value;
					this.RaisePropertyChanged("AccountName");
				}
			}
		}
		/// <summary>
		/// UpdateCheck.WhenChanged means LINQ to SQL puts the original value into its concurrency
		/// check only when this column was modified.
		/// </summary>
		[Column(Name="[AccountNote]", Storage="accountNote", DbType="NVarChar(3000) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AccountNote
		{
			get
			{
				// On the first read, before the Link holds a value, reading Value loads it. The
				// getter wraps that load in PropertyChanging and PropertyChanged("AccountNote"),
				// so listeners see the load as a change. Later reads return the value directly.
				if ((this.accountNote.HasLoadedOrAssignedValue == false))
				{
					this.RaisePropertyChanging();
					string note = this.accountNote.Value;
					this.RaisePropertyChanged("AccountNote");
					return note;
				}
				else
					return this.accountNote.Value;
			}
			set
			{
				if ((this.accountNote.Value != value))
				{
					this.RaisePropertyChanging();
					this.accountNote.Value = value;
					this.RaisePropertyChanged("AccountNote");
				}
			}
		}

        /// <summary>
        /// True once the note has been loaded or assigned. Assigning to this property has no
        /// effect.
        /// </summary>
        public bool IsLoadRequested { get { return this.accountNote.HasLoadedOrAssignedValue; } set { } }
		[Column(Name="[AccountQuota]", Storage="accountQuota", DbType="BigInt NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<long> AccountQuota
		{
			get
			{
				return this.accountQuota;
			}
			set
			{
				if ((this.accountQuota != value))
				{
					this.RaisePropertyChanging();
					this.accountQuota = value;
					this.RaisePropertyChanged("AccountQuota");
				}
			}
		}
		[Column(Name="[IsLoggedIn]", Storage="isLoggedIn", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsLoggedIn
		{
			get
			{
				return this.isLoggedIn;
			}
			set
			{
				if ((this.isLoggedIn != value))
				{
					this.RaisePropertyChanging();
					this.isLoggedIn = value;
					this.RaisePropertyChanged("IsLoggedIn");
				}
			}
		}
		[Column(Name="[NameOfUser]", Storage="nameOfUser", DbType="NVarChar(120) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string NameOfUser
		{
			get
			{
				return this.nameOfUser;
			}
			set
			{
				if ((this.nameOfUser != value))
				{
					this.RaisePropertyChanging();
					this.nameOfUser = value;
					this.RaisePropertyChanged("NameOfUser");
				}
			}
		}
		[Column(Name="[PwdString]", Storage="pwdString", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string PwdString
		{
			get
			{
				return this.pwdString;
			}
			set
			{
				if ((this.pwdString != value))
				{
					this.RaisePropertyChanging();
					this.pwdString = value;
					this.RaisePropertyChanged("PwdString");
				}
			}
		}

		/// <summary>
		/// Reference to the accessor whose RecordKey matches AccessorID. Setting it also updates
		/// that accessor's GroupLinks and the AccessorID key.
		/// </summary>
		[Association(Name="_1693102646", Storage="siteLink", ThisKey="AccessorID", OtherKey="RecordKey", IsForeignKey=true)]
		public Accessor SiteLink
		{
			get
			{
				return this.siteLink.Entity;
			}
			set
			{
				Accessor previous = this.siteLink.Entity;
				// Runs when the entity differs, and also when it is the same but the reference was
				// never loaded or assigned, so the first assignment always records a value.
				if (((previous != value) || (this.siteLink.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previous != null))
					{
						// The reference is cleared before removal from the old accessor's set. Any
						// callback from that set that assigns this property again then finds the
						// reference already changed and does nothing.
						this.siteLink.Entity = null;
						previous.GroupLinks.Remove(this);
					}
					this.siteLink.Entity = value;
					if ((value != null))
					{
						value.GroupLinks.Add(this);
						// Writes the key's backing value directly. Going through AccessorID would
						// throw, because siteLink now holds a value.
						this.accessorID.Value = value.RecordKey;
					}
					else
					{
						this.accessorID.Value = default(string);
					}
					this.RaisePropertyChanged("SiteLink");
				}
			}
		}
		/// <summary>
		/// Exposes SiteLink under the base type's property; a read-only view.
		/// </summary>
		public override AccountRecordBase Site
		{
			get { return this.SiteLink; }
		}
		/// <summary>
		/// Same pattern as SiteLink, against RemoteSite2.Rules. The SiteID key takes the site's
		/// Code, or null when the reference is cleared.
		/// </summary>
		[Association(Name="_1773238685", Storage="folderLink", ThisKey="SiteID", OtherKey="Code", IsForeignKey=true)]
		public RemoteSite2 FolderLink
		{
			get
			{
				return this.folderLink.Entity;
			}
			set
			{
				RemoteSite2 previous = this.folderLink.Entity;
				if (((previous != value) || (this.folderLink.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previous != null))
					{
						this.folderLink.Entity = null;
						previous.Rules.Remove(this);
					}
					this.folderLink.Entity = value;
					if ((value != null))
					{
						value.Rules.Add(this);
						this.siteID.Value = value.Code;
					}
					else
					{
						this.siteID.Value = default(string);
					}
					this.RaisePropertyChanged("FolderLink");
				}
			}
		}
		public override AccessRecordBase Folder
		{
			get { return this.FolderLink; }
		}
		/// <summary>
		/// Rows of Access.[AccessAccountDomain] whose AccountID equals this account's. The first
		/// read after DomainsLoaded is false runs OnLinksChanging before the set is returned.
		/// </summary>
		[Association(Name="__1303045347", Storage="domains", OtherKey="AccountID", ThisKey="AccountID")]
		public EntitySet<AccessAccountDomain2> Domains
		{
			get
			{
				if ((this.DomainsLoaded == false))
				{
					this.DomainsLoaded = true;
					this.OnLinksChanging(this, this.domains, "__253591882");
				}
				return this.domains;
			}
			set
			{
				// Assign replaces the set's contents. Through the detach and attach callbacks,
				// removed rows get Group cleared and added rows get Group set to this account.
				this.domains.Assign(value);
			}
		}
		/// <summary>
		/// Invoked by the Domains set on add. Setting entity.Group to this finds Group already
		/// equal (see the Group setter), so it records the link without adding the row a second
		/// time.
		/// </summary>
		private void AttachDomain(AccessAccountDomain2 entity)
		{
			this.RaisePropertyChanging();
			entity.Group = this;
		}
		private void DetachDomain(AccessAccountDomain2 entity)
		{
			this.RaisePropertyChanging();
			entity.Group = null;
		}
		/// <summary>
		/// Builds a new set on each read, holding the SecurityDomain of every link in Domains that
		/// has one and is not marked deleted. Adding to the returned set does not change Domains.
		/// </summary>
		public EntitySet<SecurityDomain> Folders
		{
			get 
			{ 
				EntitySet<SecurityDomain> result = new EntitySet<SecurityDomain>();
				if (this.Domains != null)
				{
					// After this, the next read of Domains runs OnLinksChanging again.
					this.DomainsLoaded = false;
					foreach (AccessAccountDomain2 link in this.Domains)
					{
						if (link.Account2 != null && !link.IsDeleted) result.Add(link.Account2); 
					}
				}
				return result;
			}
		}
		/// <summary>
		/// Folder-entry rows whose AccountId equals this account's AccountID. They load lazily
		/// through OnChildrenChanging, gated by FolderEntriesLoaded the same way Domains is.
		/// </summary>
		[Association(Name="_1902467473", Storage="folderEntries", OtherKey="AccountId", ThisKey="AccountID")]
		public EntitySet<FolderEntryAccount2> FolderEntries
		{
			get
			{
				if ((this.FolderEntriesLoaded == false))
				{
					this.FolderEntriesLoaded = true;
					this.OnChildrenChanging(this, this.folderEntries, "_812978475");
				}
				return this.folderEntries;
			}
			set
			{
				this.folderEntries.Assign(value);
			}
		}
		/// <summary>
		/// Invoked by the FolderEntries set on add; sets the entry's EntryRef back-reference.
		/// </summary>
		private void AttachFolderEntry(FolderEntryAccount2 entity)
		{
			this.RaisePropertyChanging();
			entity.EntryRef = this;
		}
		private void DetachFolderEntry(FolderEntryAccount2 entity)
		{
			this.RaisePropertyChanging();
			entity.EntryRef = null;
		}
		/// <summary>
		/// Like Folders: a new set of each non-deleted entry's ParentFolderRef, skipping nulls. It
		/// also resets FolderEntriesLoaded.
		/// </summary>
		public EntitySet<NoteRecord> Entries
		{
			get 
			{ 
				EntitySet<NoteRecord> result = new EntitySet<NoteRecord>();
				if (this.FolderEntries != null)
				{
					this.FolderEntriesLoaded = false;
					foreach (FolderEntryAccount2 link in this.FolderEntries)
					{
						if (link.ParentFolderRef != null && !link.IsDeleted) result.Add(link.ParentFolderRef); 
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Cached on first read as SiteLink then FolderLink, omitting null ones, so Length is 0, 1
		/// or 2. Later link changes do not update the cache until null is assigned.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this.parents == null))
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					if (this.SiteLink != null) list.Add(this.SiteLink);
					if (this.FolderLink != null) list.Add(this.FolderLink);
					this.parents = list.ToArray();
				}
				return this.parents;
			}
			set
			{
				// Only null is accepted and it drops the cache; any other array is ignored.
				if ((value == null)) this.parents = null;
			}
		}
		/// <summary>
		/// Cached on first read as all Domains rows followed by all FolderEntries rows. Reading it
		/// loads both sets through their change hooks if they are not yet loaded.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if ((this.children == null))
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					foreach (AccessAccountDomain2 domain in this.Domains) list.Add(domain);
					foreach (FolderEntryAccount2 entry in this.FolderEntries) list.Add(entry);
					this.children = list.ToArray();
				}
				return this.children;
			}
			set
			{
				if ((value == null)) this.children = null;
			}
		}
		/// <summary>
		/// Clearing each reference through its setter also removes this account from the parent's
		/// collection and nulls the matching key.
		/// </summary>
		public override void DetachFromParents()
		{
			this.SiteLink = null;
			this.FolderLink = null;
		}
		/// <summary>
		/// Reads the weakly held copy; null if none was set or it has been collected.
		/// </summary>
		public AccessAccount Copy
        {
            get { return copyReference == null ? null : copyReference.Target as AccessAccount; }
            set { copyReference = new System.WeakReference(value); }
        }

		/// <summary>
		/// Builds a new AccessAccount and fills it through CopyInto, with the same keepAttached
		/// meaning.
		/// </summary>
		public AccessAccount CreateCopy(bool keepAttached)
		{
            AccessAccount copy = new AccessAccount();
			this.CopyInto(copy, keepAttached);
			return copy;
		}
		/// <summary>
		/// Copies base state and every column, then child links. A link reachable from more than
		/// one parent is copied only once: the first visit creates the copy and marks the link
		/// visited, and later visits reuse the stored copy. When keepAttached is false, a link is
		/// detached once its visit count reaches its parent count. Example: a domain link with both
		/// Group and Account2 set has Parents.Length 2. The first parent copied raises visitCount
		/// to 1 and leaves it attached; copying the second raises it to 2 and detaches it.
		/// </summary>
		public void CopyInto(AccessAccount target, bool keepAttached)
		{
			this.CopyBaseStateTo(target);
			target.AccountID = this.AccountID;
			target.AccessorID = this.AccessorID;
			target.SiteID = this.SiteID;
			target.IsDataRecovered = this.IsDataRecovered;
			target.AccountName = this.AccountName;
			target.AccountNote = this.AccountNote;
			target.AccountQuota = this.AccountQuota;
			target.IsLoggedIn = this.IsLoggedIn;
			target.NameOfUser = this.NameOfUser;
			target.PwdString = this.PwdString;
			// The array is taken before the loop because DetachFromParents removes the link from
			// this.Domains, which would otherwise change the set while it is being enumerated.
			AccessAccountDomain2[] domainArray = (this.Domains.ToArray());
            AccessAccountDomain2[] domainItems = domainArray;
			foreach (AccessAccountDomain2 domain in domainItems)
			{
				AccessAccountDomain domainCopy;
				// IsVisited and Snapshot are not reset here, so a later CopyInto over the same
				// links reuses the earlier copies.
				if (!domain.IsVisited)
				{
                    domainCopy = domain.CreateCopy(keepAttached);
					domain.Snapshot = domainCopy;
					domain.IsVisited = true;
				}
				else
					domainCopy = domain.Snapshot;
				target.Domains.Add(domainCopy);
				domain.visitCount++;
				if (!keepAttached && domain.visitCount == domain.Parents.Length)
					domain.DetachFromParents();
			}
            // Same snapshot and visit logic for folder entries, with EntityCopy in place of
            // Snapshot.
            FolderEntryAccount2[] entryArray = (this.FolderEntries.ToArray());
            FolderEntryAccount2[] entryItems = entryArray;
			foreach (FolderEntryAccount2 entry in entryItems)
			{
				FolderEntryAccount entryCopy;
				if (!entry.IsVisited)
				{
                    entryCopy = entry.CreateCopy(keepAttached);
					entry.EntityCopy = entryCopy;
					entry.IsVisited = true;
				}
				else
					entryCopy = entry.EntityCopy;
				target.FolderEntries.Add(entryCopy);
				entry.visitCount++;
				if (!keepAttached && entry.visitCount == entry.Parents.Length)
					entry.DetachFromParents();
			}
		}
	}
	/// <summary>
	/// Link row in Access.[AccessAccountDomain] between one AccessAccount2 (Group) and one
	/// SecurityDomain (Account2). It has no children.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Access.[AccessAccountDomain]")]
	public class AccessAccountDomain2 : FolderEntryBase, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		private System.ComponentModel.PropertyChangingEventHandler propertyChanging;
		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
		private EntityRef<AccessAccount2> account;
		private EntityRef<SecurityDomain> domain;
		private string entryId;
		private Link<string> accountID;
		private Link<string> folderName;
		private bool isHidden;
		private Link<string> description;
		private string path;
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
		/// <summary>
		/// Called at the end of the constructor, after both references are initialized.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseShareChange(this);
		}
		public bool IsReadOnly
		{
			get { return false; }
		}
		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				PropertyChangingEventHandler current = this.propertyChanging;
				PropertyChangingEventHandler original;
				do
				{
					original = current;
					PropertyChangingEventHandler combined = (PropertyChangingEventHandler)Delegate.Combine(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, combined, original);
				} while ((current != original));
			}
			remove
			{
				PropertyChangingEventHandler current = this.propertyChanging;
				PropertyChangingEventHandler original;
				do
				{
					original = current;
					PropertyChangingEventHandler combined = (PropertyChangingEventHandler)Delegate.Remove(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, combined, original);
				} while ((current != original));
			}
		}

		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler current = this.propertyChanged;
				PropertyChangedEventHandler original;
				do
				{
					original = current;
					PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, combined, original);
				} while ((current != original));
			}
			remove
			{
				PropertyChangedEventHandler current = this.propertyChanged;
				PropertyChangedEventHandler original;
				do
				{
					original = current;
					PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Remove(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, combined, original);
				} while ((current != original));
			}
		}

		protected virtual void RaisePropertyChanging()
		{
			if ((this.propertyChanging != null))
			{
				this.propertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if ((this.propertyChanged != null))
			{
				this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Keyed by EntryId; while EntryId is null, reading this throws.
		/// </summary>
		public override string EntityKey
		{
			get { return this.EntryId.ToString(); }
		}

        public object Owner = null;

        private ScriptibleEntity[] parents = null;
        private ScriptibleEntity[] children = null;
        private System.WeakReference snapshotReference = null;
        public AccessAccountDomain2()
        {
            this.account = default(EntityRef<AccessAccount2>);
            this.domain = default(EntityRef<SecurityDomain>);
            this.OnCreated();
        }

		/// <summary>
		/// Primary key, stored in column [AssocID].
		/// </summary>
		[Column(Name="[AssocID]", Storage="entryId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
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
		/// <summary>
		/// Foreign key to the owning account. While Group is loaded or assigned, a different value
		/// throws ForeignKeyReferenceAlreadyHasValueException; change Group instead.
		/// </summary>
		[Column(Name="[AccountID]", Storage="accountID", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AccountID
		{
			get
			{
				return this.accountID.Value;
			}
			set
			{
				if ((this.accountID.Value != value))
				{
					if (this.account.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					this.accountID.Value = value;
					this.RaisePropertyChanged("AccountID");
				}
			}
		}
		/// <summary>
		/// Stored in column [GroupID] and used as the key to SecurityDomain.Id. While Account2 is
		/// loaded or assigned, a different value throws.
		/// </summary>
		[Column(Name="[GroupID]", Storage="folderName", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string FolderName
		{
			get
			{
				return this.folderName.Value;
			}
			set
			{
				if ((this.folderName.Value != value))
				{
					if (this.domain.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					this.folderName.Value = value;
					this.RaisePropertyChanged("FolderName");
				}
			}
		}
		/// <summary>
		/// Stored in column [Available]; the setter writes the bool as given, with no inversion.
		/// </summary>
		[Column(Name="[Available]", Storage="isHidden", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsHidden
		{
			get
			{
				return this.isHidden;
			}
			set
			{
				if ((this.isHidden != value))
				{
					this.RaisePropertyChanging();
					this.isHidden = value;
					this.RaisePropertyChanged("IsHidden");
				}
			}
		}
		/// <summary>
		/// UpdateCheck.Never keeps this Text column out of the concurrency check. The getter
		/// reports the first, loading read as a change, as AccountNote does.
		/// </summary>
		[Column(Name="[AcountData]", Storage="description", DbType="Text NULL", UpdateCheck=UpdateCheck.Never)]
		public override string Description
		{
			get
			{
				if ((this.description.HasLoadedOrAssignedValue == false))
				{
					this.RaisePropertyChanging();
					string text = this.description.Value;
					this.RaisePropertyChanged("Description");
					return text;
				}
				else
					return this.description.Value;
			}
			set
			{
				if ((this.description.Value != value))
				{
					this.RaisePropertyChanging();
					this.description.Value = value;
					this.RaisePropertyChanged("Description");
				}
			}
		}

        /// <summary>
        /// True once Description has been loaded or assigned. Assigning to this property has no
        /// effect.
        /// </summary>
        public bool IsLoaded { get { return this.description.HasLoadedOrAssignedValue; } set { } }
		[Column(Name="[EncodingType]", Storage="path", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Path
		{
			get
			{
				return this.path;
			}
			set
			{
				if ((this.path != value))
				{
					this.RaisePropertyChanging();
					this.path = value;
					this.RaisePropertyChanged("Path");
				}
			}
		}

		/// <summary>
		/// Owning account, joined on AccountID. The setter cooperates with the Domains set's
		/// callbacks to avoid re-entry. It clears the reference before calling
		/// previous.Domains.Remove, whose DetachDomain callback sets Group to null; that callback
		/// then finds no change and returns. It sets the new reference before value.Domains.Add,
		/// whose AttachDomain callback sets Group to the same account, again a no-op.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1791885522", Storage="account", ThisKey="AccountID", OtherKey="AccountID", IsForeignKey=true)]
		public AccessAccount2 Group
		{
			get
			{
				return this.account.Entity;
			}
			set
			{
				AccessAccount2 previous = this.account.Entity;
				if (((previous != value) 
							|| (this.account.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previous != null))
					{
						this.account.Entity = null;
						previous.Domains.Remove(this);
					}
					this.account.Entity = value;
					if ((value != null))
					{
						value.Domains.Add(this);
						// Writes the key's backing value directly, since the AccountID setter
						// would throw now that account holds a value.
						this.accountID.Value = value.AccountID;
					}
					else
					{
						this.accountID.Value = default(string);
					}
					this.RaisePropertyChanged("Group");
				}
			}
		}
		public override AccessAccountBase Account
		{
			get { return this.Group; }
		}
		/// <summary>
		/// The linked security domain, joined from FolderName to SecurityDomain.Id. It follows the
		/// same clear, reassign and key-sync order as Group, against SecurityDomain.AccessAccounts.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1435318043", Storage="domain", ThisKey="FolderName", OtherKey="Id", IsForeignKey=true)]
		public SecurityDomain Account2
		{
			get
			{
				return this.domain.Entity;
			}
			set
			{
				SecurityDomain previous = this.domain.Entity;
				if (((previous != value) || (this.domain.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((previous != null))
					{
						this.domain.Entity = null;
						previous.AccessAccounts.Remove(this);
					}
					this.domain.Entity = value;
					if ((value != null))
					{
						value.AccessAccounts.Add(this);
						this.folderName.Value = value.Id;
					}
					else
					{
						this.folderName.Value = default(string);
					}
					this.RaisePropertyChanged("Account2");
				}
			}
		}
		/// <summary>
		/// Exposes Account2 under the base type's property; a read-only view.
		/// </summary>
		public override SiteEntityBase Folder
		{
			get { return this.Account2; }
		}

		/// <summary>
		/// Cached on first read as Group then Account2, omitting nulls. CopyInto compares visit
		/// counts against this Length.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this.parents == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
					if (this.Group != null) list.Add(this.Group);
					if (this.Account2 != null) list.Add(this.Account2);
					this.parents = list.ToArray();
				}
				return this.parents;
			}
			set
			{
				if ((value == null)) this.parents = null;
			}
		}
		/// <summary>
		/// A link row has no children, so the cached array is always empty.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if ((this.children == null))
				{
                    List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					this.children = list.ToArray();
				}
				return this.children;
			}
			set
			{
				if ((value == null)) this.children = null;
			}
		}
		/// <summary>
		/// Clears both references through their setters, which removes this row from the account's
		/// Domains and the domain's AccessAccounts and nulls both keys.
		/// </summary>
		public override void DetachFromParents()
		{
			this.Group = null;
			this.Account2 = null;
		}
		/// <summary>
		/// Copy made during the current CopyInto traversal, held weakly; null once collected or
		/// before any copy.
		/// </summary>
		public AccessAccountDomain Snapshot
        {
            get { return snapshotReference == null ? null : snapshotReference.Target as AccessAccountDomain; }
            set { snapshotReference = new System.WeakReference(value); }
        }

		public AccessAccountDomain CreateCopy(bool keepAttached)
		{

            AccessAccountDomain copy = new AccessAccountDomain();
			this.CopyTo(copy, keepAttached);
			return copy;
		}
		/// <summary>
		/// Copies base state and scalar columns only; a link has no children to follow. Reading
		/// Description here loads it if it is still deferred.
		/// </summary>
		public void CopyTo(AccessAccountDomain target, bool keepAttached)
		{
			this.CopyBaseStateTo(target);
			target.EntryId = this.EntryId;
			target.AccountID = this.AccountID;
			target.FolderName = this.FolderName;
			target.IsHidden = this.IsHidden;
			target.Description = this.Description;
			target.Path = this.Path;
		}
	}
    /// <summary>
    /// Hooks for the lazy loading of an accessor's child sets. Each hook receives the entity, its
    /// set, a changes list to fill and a result to set. The defaults do nothing, so changes stays
    /// empty and result stays as the caller set it; subclasses override only the hooks they need.
    /// </summary>
    public abstract class EntityChangeHandler4
    {
        public virtual void OnAccessAccountsChanging(Accessor entity, EntitySet<AccessAccount2> entitySet, List<AccessAccount2> changes, ref HandlingResult result)
        {
        }
        public virtual void OnDocumentRecordsChanging(Accessor entity, EntitySet<DocumentRecord> entitySet, List<DocumentRecord> changes, ref HandlingResult result)
        {
        }
        public virtual void OnFileNotesChanging(Accessor entity, EntitySet<FileNote> entitySet, List<FileNote> changes, ref HandlingResult result)
        {
        }
        public virtual void OnAuditRecordsChanging(Accessor entity, EntitySet<AuditRecord> entitySet, List<AuditRecord> changes, ref HandlingResult result)
        {
        }
        public virtual void OnFolderNotesChanging(Accessor entity, EntitySet<FolderNote> entitySet, List<FolderNote> changes, ref HandlingResult result)
        {
        }
        public virtual void OnIdentityMapsChanging(Accessor entity, EntitySet<IdentityMap2> entitySet, List<IdentityMap2> changes, ref HandlingResult result)
        {
        }
        public virtual void OnStorageLogsChanging(Accessor entity, EntitySet<SecurityStorageLog2> entitySet, List<SecurityStorageLog2> changes, ref HandlingResult result)
        {
        }
    }
}
