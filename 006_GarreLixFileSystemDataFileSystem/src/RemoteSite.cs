/*
 * RemoteSite is a data-contract entity holding five scalar values and three lazily loaded child
 * collections. Each collection is an EntitySet whose add and remove callbacks set or clear the
 * child's back reference to this site. Reading a collection property loads it through a Load
 * method, which lets the Handler supply changes and then raises a batch event on
 * FileSystemVShellDataContext. Setting a collection runs an Assign method, but only on the first
 * non-null assignment. Children flattens the three collections into a cached array.
 * PopulateSnapshot copies the scalars and each child into a RemoteSite2, using each child's
 * IsVisited flag and visitCount so that shared children are copied once and detached after their
 * last parent.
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

	[global::System.Runtime.Serialization.DataContractAttribute(Name="RemoteSite")]
	public class RemoteSite : AccessRecordBase, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		
		/// <summary>
		/// Allocated once and reused by every SendPropertyChanging call.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		/// <summary>
		/// Optional hook object; when null, the Load and Assign methods skip the handler step and
		/// go straight to the change-count check.
		/// </summary>
		public ChangeHandlers Handler = null;

		/// <summary>
		/// Holds a non-array owner weakly, so this entity does not keep that owner alive; see
		/// Owner.
		/// </summary>
		private System.WeakReference ownerReference = null;

		/// <summary>
		/// Holds an array owner strongly; when set, the Owner getter returns it ahead of
		/// ownerReference.
		/// </summary>
		private object ownerArray = null;


		private EntitySet<AccessAccount> accessAccounts = null;

		/// <summary>
		/// Set on the first read of AccessAccounts so the initial load runs once; it is reset only
		/// by assigning null to the property.
		/// </summary>
		private bool accessAccountsLoaded = false;

		/// <summary>
		/// Public so outside code can request a reload; the next AccessAccounts read reloads and
		/// then clears the flag.
		/// </summary>
		public bool accessAccountsStale = false;

		/// <summary>
		/// Once true, later non-null assignments skip AssignAccessAccounts and only call
		/// EntitySet.Assign; nothing shown here resets it.
		/// </summary>
		private bool accessAccountsAssigned = false;

		private EntitySet<FolderEntry> folderEntries = null;

		private bool folderEntriesLoaded = false;

		/// <summary>
		/// Same stale-reload protocol as accessAccountsStale, applied to FolderEntries.
		/// </summary>
		public bool folderEntriesStale = false;

		private bool folderEntriesAssigned = false;

		private EntitySet<FolderRoot2> folderRoots = null;

		private bool folderRootsLoaded = false;

		/// <summary>
		/// Same stale-reload protocol as accessAccountsStale, applied to FolderRoots.
		/// </summary>
		public bool folderRootsStale = false;

		private bool folderRootsAssigned = false;

		/// <summary>
		/// Cache for the Parents getter; null means it has not been built yet.
		/// </summary>
		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] parents = null;

		/// <summary>
		/// Cache for the Children getter; null means it is rebuilt from the three collections on
		/// the next read.
		/// </summary>
		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] children = null;

		/// <summary>
		/// Weak, so storing a snapshot here does not keep it alive; see Snapshot.
		/// </summary>
		private System.WeakReference snapshotReference = null;

		private string _code;

		private string _title;

		private string _label;

		private string _description;

		private System.Nullable<int> _keyNumber;

		/// <summary>
		/// Each EntitySet gets this instance's Attach and Detach methods as its add and remove
		/// callbacks, so adding or removing a child sets or clears the child's back reference.
		/// OnCreated runs last, once all three sets exist.
		/// </summary>
		public RemoteSite()
		{
			this.accessAccounts = new EntitySet<AccessAccount>(new System.Action<AccessAccount>(this.AttachAccessAccount), new System.Action<AccessAccount>(this.DetachAccessAccount));
			this.folderEntries = new EntitySet<FolderEntry>(new System.Action<FolderEntry>(this.AttachFolderEntry), new System.Action<FolderEntry>(this.DetachFolderEntry));
			this.folderRoots = new EntitySet<FolderRoot2>(new System.Action<FolderRoot2>(this.AttachFolderRoot), new System.Action<FolderRoot2>(this.DetachFolderRoot));
			OnCreated();
		}

		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType38Single(this);
		}

		/// <summary>
		/// Starts with an empty changes list and an UnHandled result, then lets the Handler fill
		/// the list and set the result. The batch event is raised only when changes is non-empty.
		/// Example: a handler that adds two accounts leads to one batch of two, after which both
		/// have IsDataInitializing cleared. With no Handler, changes stays empty and nothing is
		/// raised.
		/// </summary>
		private void LoadAccessAccounts(ScriptibleEntity sender, EntitySet<AccessAccount> entities, string propertyName)
		{
			List<AccessAccount> changes = new List<AccessAccount>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.Handler != null))
			{
				this.Handler.OnAccessSecurityItemAdding(this, entities, changes, ref result);
			}
			if ((result != HandlingResult.Handled))
			{
				List<AccessAccount> unhandled = new List<AccessAccount>(entities);
			}
			if ((changes.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseFolderBatch(sender, changes, propertyName, out handled);
				// Cleared only after the batch event has run.
				foreach (AccessAccount item in changes)
					item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Unlike the Load path, changes starts as a copy of every item being assigned. So a
		/// three-item assignment raises a batch of three even with no Handler, unless a handler
		/// empties the list. entities is passed by ref, so a Handler can substitute the set that
		/// the AccessAccounts setter then assigns.
		/// </summary>
		private void AssignAccessAccounts(ScriptibleEntity sender, ref EntitySet<AccessAccount> entities, string propertyName)
		{
			List<AccessAccount> changes = System.Linq.Enumerable.ToList(entities);
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.Handler != null))
				this.Handler.OnAccessSecurityItemChanging(this, ref entities, changes, ref result);
			if ((result != HandlingResult.Handled))
			{
				List<AccessAccount> unhandled = new List<AccessAccount>(entities);
			}
			if ((changes.Count > 0))
			{
				bool handled;
				// changes is passed by ref, so the loop below clears IsDataInitializing on
				// whatever list the call leaves in changes.
				FileSystemVShellDataContext.RaiseFolderBatchRef(sender, ref changes, propertyName, out handled);
				foreach (AccessAccount item in changes)
					item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Same flow as LoadAccessAccounts for FolderEntry items, using OnGroupMemberAdding and
		/// RaiseRecordType20List.
		/// </summary>
		private void LoadFolderEntries(ScriptibleEntity sender, EntitySet<FolderEntry> entities, string propertyName)
		{
			List<FolderEntry> changes = new List<FolderEntry>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.Handler != null))
			{
				this.Handler.OnGroupMemberAdding(this, entities, changes, ref result);
			}
			if ((result != HandlingResult.Handled))
			{
				List<FolderEntry> unhandled = new List<FolderEntry>(entities);
			}
			if ((changes.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType20List(sender, changes, propertyName, out handled);
				foreach (FolderEntry item in changes)
					item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Same flow as AssignAccessAccounts for FolderEntry items; the handler may replace
		/// entities through the ref parameter.
		/// </summary>
		private void AssignFolderEntries(ScriptibleEntity sender, ref EntitySet<FolderEntry> entities, string propertyName)
		{
			List<FolderEntry> changes = System.Linq.Enumerable.ToList(entities);
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.Handler != null))
				this.Handler.OnGroupMemberChanging(this, ref entities, changes, ref result);
			if ((result != HandlingResult.Handled))
			{
				List<FolderEntry> unhandled = new List<FolderEntry>(entities);
			}
			if ((changes.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType20RefList(sender, ref changes, propertyName, out handled);
				foreach (FolderEntry item in changes)
					item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Same flow as LoadAccessAccounts for FolderRoot2 items, using OnGroupRecordAdding and
		/// RaiseRecordType32List.
		/// </summary>
		private void LoadFolderRoots(ScriptibleEntity sender, EntitySet<FolderRoot2> entities, string propertyName)
		{
			List<FolderRoot2> changes = new List<FolderRoot2>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.Handler != null))
			{
				this.Handler.OnGroupRecordAdding(this, entities, changes, ref result);
			}
			if ((result != HandlingResult.Handled))
			{
				List<FolderRoot2> unhandled = new List<FolderRoot2>(entities);
			}
			if ((changes.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType32List(sender, changes, propertyName, out handled);
				foreach (FolderRoot2 item in changes)
					item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Same flow as AssignAccessAccounts for FolderRoot2 items; the handler may replace
		/// entities through the ref parameter.
		/// </summary>
		private void AssignFolderRoots(ScriptibleEntity sender, ref EntitySet<FolderRoot2> entities, string propertyName)
		{
			List<FolderRoot2> changes = System.Linq.Enumerable.ToList(entities);
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.Handler != null))
				this.Handler.OnGroupRecordChanging(this, ref entities, changes, ref result);
			if ((result != HandlingResult.Handled))
			{
				List<FolderRoot2> unhandled = new List<FolderRoot2>(entities);
			}
			if ((changes.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType32RefList(sender, ref changes, propertyName, out handled);
				foreach (FolderRoot2 item in changes)
					item.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Serialized under the data-member name SiteID. The setters of all five scalar properties
		/// compare before writing, so assigning the current value raises neither PropertyChanging
		/// nor PropertyChanged.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="SiteID")]
		public override string Code
		{
			get
			{
				return this._code;
			}
			set
			{
				if ((this._code != value))
				{
					this.SendPropertyChanging();
					this._code = value;
					this.SendPropertyChanged("Code");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="DomainNameOrIP")]
		public override string Title
		{
			get
			{
				return this._title;
			}
			set
			{
				if ((this._title != value))
				{
					this.SendPropertyChanging();
					this._title = value;
					this.SendPropertyChanged("Title");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ProtocolType")]
		public override string Label
		{
			get
			{
				return this._label;
			}
			set
			{
				if ((this._label != value))
				{
					this.SendPropertyChanging();
					this._label = value;
					this.SendPropertyChanged("Label");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="SiteName")]
		public override string Description
		{
			get
			{
				return this._description;
			}
			set
			{
				if ((this._description != value))
				{
					this.SendPropertyChanging();
					this._description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		/// <summary>
		/// Uses nullable comparison: null to 5 or 5 to null counts as a change and raises both
		/// events, while null to null does not.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="PortNumber")]
		public override System.Nullable<int> KeyNumber
		{
			get
			{
				return this._keyNumber;
			}
			set
			{
				if ((this._keyNumber != value))
				{
					this.SendPropertyChanging();
					this._keyNumber = value;
					this.SendPropertyChanged("KeyNumber");
				}
			}
		}
		
		/// <summary>
		/// The first read loads the set and marks it loaded; later reads reload only when
		/// accessAccountsStale is set, and every read clears that flag. Example: read (loads), read
		/// (no load), stale set to true, read (reloads).
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AccessAccount")]
		public EntitySet<AccessAccount> AccessAccounts
		{
			get
			{
				if ((this.accessAccountsLoaded == false))
				{
					this.accessAccountsLoaded = true;
					this.LoadAccessAccounts(this, this.accessAccounts, "_1840858387");
				}
				else
					if ((this.accessAccountsStale == true))
					this.LoadAccessAccounts(this, this.accessAccounts, "_1840858387");
				this.accessAccountsStale = false;
				return this.accessAccounts;
			}
			// Null clears the set, which fires DetachAccessAccount for each removed item, and
			// resets the loaded flag so the next read loads again. A non-null value replaces the
			// contents through EntitySet.Assign, and AssignAccessAccounts runs only before the
			// first such assignment.
			set
			{
				if ((value == null))
				{
					this.accessAccountsLoaded = false;
					this.accessAccounts.Clear();
				}
				else
				{
					if ((this.accessAccountsAssigned == false))
					{
						this.accessAccountsAssigned = true;
						this.AssignAccessAccounts(this, ref value, "_1840858387");
					}
					this.accessAccounts.Assign(value);
				}
			}
		}
		
		/// <summary>
		/// Invoked by the EntitySet when an account is added; raises PropertyChanging on this site
		/// before pointing the account's FolderLink at it.
		/// </summary>
		private void AttachAccessAccount(AccessAccount entity)
		{
			this.SendPropertyChanging();
			entity.FolderLink = this;
		}
		
		private void DetachAccessAccount(AccessAccount entity)
		{
			this.SendPropertyChanging();
			entity.FolderLink = null;
		}
		/// <summary>
		/// Same load, stale and assign protocol as AccessAccounts; these children point back to
		/// this site through Drive.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FolderEntry")]
		public EntitySet<FolderEntry> FolderEntries
		{
			get
			{
				if ((this.folderEntriesLoaded == false))
				{
					this.folderEntriesLoaded = true;
					this.LoadFolderEntries(this, this.folderEntries, "_1268989865");
				}
				else
					if ((this.folderEntriesStale == true))
					this.LoadFolderEntries(this, this.folderEntries, "_1268989865");
				this.folderEntriesStale = false;
				return this.folderEntries;
			}
			set
			{
				if ((value == null))
				{
					this.folderEntriesLoaded = false;
					this.folderEntries.Clear();
				}
				else
				{
					if ((this.folderEntriesAssigned == false))
					{
						this.folderEntriesAssigned = true;
						this.AssignFolderEntries(this, ref value, "_1268989865");
					}
					this.folderEntries.Assign(value);
				}
			}
		}
		
		private void AttachFolderEntry(FolderEntry entity)
		{
			this.SendPropertyChanging();
			entity.Drive = this;
		}
		
		private void DetachFolderEntry(FolderEntry entity)
		{
			this.SendPropertyChanging();
			entity.Drive = null;
		}
		/// <summary>
		/// Same load, stale and assign protocol as AccessAccounts for FolderRoot2 children, whose
		/// back reference is Site.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FolderRoot")]
		public EntitySet<FolderRoot2> FolderRoots
		{
			get
			{
				if ((this.folderRootsLoaded == false))
				{
					this.folderRootsLoaded = true;
					this.LoadFolderRoots(this, this.folderRoots, "_1789914260");
				}
				else
					if ((this.folderRootsStale == true))
					this.LoadFolderRoots(this, this.folderRoots, "_1789914260");
				this.folderRootsStale = false;
				return this.folderRoots;
			}
			set
			{
				if ((value == null))
				{
					this.folderRootsLoaded = false;
					this.folderRoots.Clear();
				}
				else
				{
					if ((this.folderRootsAssigned == false))
					{
						this.folderRootsAssigned = true;
						this.AssignFolderRoots(this, ref value, "_1789914260");
					}
					this.folderRoots.Assign(value);
				}
			}
		}
		
		private void AttachFolderRoot(FolderRoot2 entity)
		{
			this.SendPropertyChanging();
			entity.Site = this;
		}
		
		private void DetachFolderRoot(FolderRoot2 entity)
		{
			this.SendPropertyChanging();
			entity.Site = null;
		}
		/// <summary>
		/// Built as an empty array and cached. The setter acts only on null, which drops the cache
		/// so the next read rebuilds it.
		/// </summary>
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Parents
		{
			get
			{
				if ((this.parents == null))
				{
					List<ScriptibleEntity> parentList = new List<ScriptibleEntity>();
					this.parents = parentList.ToArray();
				}
				return this.parents;
			}
			set
			{
				if ((value == null))
					this.parents = null;
			}
		}
		
		/// <summary>
		/// The first build reads all three collection properties, which can trigger their lazy
		/// loads. The array lists accounts, then folder entries, then folder roots. It is not
		/// refreshed when the collections change; setting Children to null forces a rebuild.
		/// </summary>
		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Children
		{
			get
			{
				if ((this.children == null))
				{
					List<ScriptibleEntity> childList = new List<ScriptibleEntity>();
					foreach (AccessAccount item in this.AccessAccounts)
						childList.Add(item);
					foreach (FolderEntry item in this.FolderEntries)
						childList.Add(item);
					foreach (FolderRoot2 item in this.FolderRoots)
						childList.Add(item);
					this.children = childList.ToArray();
				}
				return this.children;
			}
			set
			{
				if ((value == null))
					this.children = null;
			}
		}

		/// <summary>
		/// An array is stored strongly and returned as-is. Any other object is stored through a
		/// WeakReference, so the getter returns null once that owner has been collected. Setting
		/// null clears both fields.
		/// </summary>
		public object Owner
		{
			get
			{
				if ((this.ownerArray != null))
					return this.ownerArray;
				else
					return this.ownerReference == null ? null : this.ownerReference.Target;
			}
			set
			{
				if ((value != null))
				{
					if (value.GetType().IsArray)
						this.ownerArray = value;
					else
					{
						this.ownerArray = null;
						this.ownerReference = new System.WeakReference(value);
					}
				}
				else
				{
					this.ownerArray = null;
					this.ownerReference = null;
				}
			}
		}

		/// <summary>
		/// Always reports false; no field here tracks changes.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				return false;
			}
		}
		
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Sends the shared args object whichever property is about to change, so listeners cannot
		/// tell which property it is.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Derived from Code, so Code must be set; if it is null, the ToString call throws
		/// NullReferenceException.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				return Code.ToString();
			}
		}

		/// <summary>
		/// Does nothing, matching Parents, which is always empty for a site.
		/// </summary>
		public override void DetachFromParents()
		{
		}

		/// <summary>
		/// Held weakly: returns null when nothing was set, when the snapshot has been collected, or
		/// when the stored target is not a RemoteSite2.
		/// </summary>
		public RemoteSite2 Snapshot
		{
			get
			{
				return snapshotReference == null ? null : snapshotReference.Target as RemoteSite2;
			}
			set
			{
				snapshotReference = new System.WeakReference(value);
			}
		}

		/// <summary>
		/// Creates an empty RemoteSite2 and fills it through PopulateSnapshot, which also attaches
		/// it to the context.
		/// </summary>
		public RemoteSite2 CreateSnapshot(FileSystemVShellDataContext context, bool keepConnected)
		{
			RemoteSite2 snapshot = new RemoteSite2();
			PopulateSnapshot(context, snapshot, keepConnected);
			return snapshot;
		}

		/// <summary>
		/// Copies base state and the five scalars, then each collection in turn. Reading the
		/// collection properties here may trigger their lazy loads.
		/// </summary>
		public void PopulateSnapshot(FileSystemVShellDataContext context, RemoteSite2 target, bool keepConnected)
		{
			CopyBaseStateTo(target);
			target.Code = Code;
			target.Title = Title;
			target.Label = Label;
			target.Description = Description;
			target.KeyNumber = KeyNumber;
			// The loop runs over a fixed array rather than the live EntitySet, so changes to the
			// set while children are copied or detached do not affect it.
			AccessAccount[] accountItems = System.Linq.Enumerable.ToArray(AccessAccounts);
			for (int i = 0; (i < accountItems.Length); i++)
			{
				AccessAccount account = accountItems[i];
				AccessAccount2 accountCopy;
				// IsVisited makes each account copied only once per pass, even when several
				// parents reach it; later visits reuse the cached Copy.
				if ((account.IsVisited == false))
				{
					accountCopy = account.CreateCopy(context, keepConnected);
					account.Copy = accountCopy;
					account.IsVisited = true;
				}
				else
					accountCopy = account.Copy;
				target.Rules.Add(accountCopy);
				// Counts how many parents have reached this child. Example: for an account with
				// two parents, the first visit makes the copy and sets visitCount to 1. The second
				// visit reuses the copy and reaches 2, which equals Parents.Length, so without
				// keepConnected the account is detached.
				account.visitCount = (account.visitCount + 1);
				if (((keepConnected == false) 
							&& (account.visitCount == account.Parents.Length)))
					account.DetachFromParents();
			}
			FolderEntry[] entryItems = System.Linq.Enumerable.ToArray(FolderEntries);
			for (int i = 0; (i < entryItems.Length); i++)
			{
				FolderEntry entry = entryItems[i];
				FolderEntry2 entryCopy;
				// Folder entries follow the same copy-once and detach-after-last-parent rule,
				// copied with CreateSnapshot and cached in Snapshot.
				if ((entry.IsVisited == false))
				{
					entryCopy = entry.CreateSnapshot(context, keepConnected);
					entry.Snapshot = entryCopy;
					entry.IsVisited = true;
				}
				else
					entryCopy = entry.Snapshot;
				target.Bindings.Add(entryCopy);
				entry.visitCount = (entry.visitCount + 1);
				if (((keepConnected == false) 
							&& (entry.visitCount == entry.Parents.Length)))
					entry.DetachFromParents();
			}
			FolderRoot2[] rootItems = System.Linq.Enumerable.ToArray(FolderRoots);
			for (int i = 0; (i < rootItems.Length); i++)
			{
				FolderRoot2 root = rootItems[i];
				FolderRoot rootCopy;
				// Folder roots follow the same rule, copied with CreateClone and cached in
				// CachedClone.
				if ((root.IsVisited == false))
				{
					rootCopy = root.CreateClone(context, keepConnected);
					root.CachedClone = rootCopy;
					root.IsVisited = true;
				}
				else
					rootCopy = root.CachedClone;
				target.Leases.Add(rootCopy);
				root.visitCount = (root.visitCount + 1);
				if (((keepConnected == false) 
							&& (root.visitCount == root.Parents.Length)))
					root.DetachFromParents();
			}
			// Runs after every child list of the target has been filled.
			context.AttachmentTable.Attach(target);
		}
	}
}
