/*
 * Holds one folder-entry row and lazily keeps its part of a larger object graph in memory. Scalar
 * properties raise change events only when the new value differs. The four parent links (Site,
 * Category2, ParentFolder, Drive) are held through weak references. Ten child collections are
 * EntitySets: each is filled on its first read, or again after its public Stale flag is set, by
 * passing it to the instance's Handler and then announcing the filled records through static
 * FileSystemVShellDataContext methods. CopyTo walks eight of those collections to build a
 * FolderEntry2, and uses per-record visit counts so that each child copy is shared by every parent
 * that reaches it.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Runtime.Serialization;

	
	/// <summary>
	/// Exposed to data-contract serialization under the contract name given here. The DataMember
	/// names on the properties below differ from the property names, so serialized payloads use
	/// those mapped names.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name="FolderEntry")]
	public class FolderEntry : FolderRowBase, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		
		/// <summary>
		/// This single instance, with an empty property name, is shared by every setter and
		/// collection callback. PropertyChanging listeners are therefore told that something is
		/// about to change, but not which property.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		/// <summary>
		/// The object that fills and adjusts the child collections. While it is null, every Load
		/// method leaves its set untouched and raises no batch event, and every Assign method
		/// passes the incoming items to the context unchanged.
		/// </summary>
		public AssociationSyncBase Handler = null;
		
		/// <summary>
		/// Static, so one filter applies to every FolderEntry. Only LoadExtAccessSecurity consults
		/// it, and only when Handler is set. If it returns false for an entry, that load is skipped
		/// and the set keeps whatever it already holds.
		/// </summary>
		public static FolderEntryFilter EntryFilter = null; 
		/// <summary>
		/// Static filter for LoadFileNodes, applied the same way as EntryFilter: a false result for
		/// an entry skips the handler call, so no file nodes are loaded for that entry.
		/// </summary>
		public static FileNodeFilter FileNodeFilterHandler = null;

		/// <summary>
		/// Parent links are weak, so an entry does not keep its parents alive. Once a parent is
		/// collected, its property reads as null, even though nothing cleared the reference.
		/// </summary>
		private System.WeakReference siteRef;
		private System.WeakReference category2Ref;
		private System.WeakReference parentFolderRef;
		private System.WeakReference driveRef;
		private string name;
		private string label;
		private string description;
		private string category;
		private string reference;
		private string comment;
		private int priority;
		private string owner;
		private System.Nullable<System.DateTime> createdOn;
		private string notes;
		private System.Nullable<double> score;
		private System.Nullable<long> startTicks;
		private System.Nullable<long> endTicks;

		/// <summary>
		/// Each child collection uses four fields: the EntitySet itself, a loaded flag that makes
		/// the first getter read load it, a public Stale flag that makes the next read reload it,
		/// and an assigned flag that sends only the first non-null setter value through the
		/// handler.
		/// </summary>
		private EntitySet<AccessSecurityRecord> accessSecurity = null;
		private bool accessSecurityLoaded = false;
		public bool AccessSecurityStale = false;
		private bool accessSecurityAssigned = false;
		private EntitySet<AccessSecurityRecord> extAccessSecurity = null;
		private bool extAccessSecurityLoaded = false;
		public bool ExtAccessSecurityStale = false;
		private bool extAccessSecurityAssigned = false;
		private EntitySet<FileNode> fileNodes = null;
		private bool fileNodesLoaded = false;
		public bool FileNodesStale = false;
		private bool fileNodesAssigned = false;
		private EntitySet<FileBackupDomain> fileBackupDomains = null;
		private bool fileBackupDomainsLoaded = false;
		public bool FileBackupDomainsStale = false;
		private bool fileBackupDomainsAssigned = false;
		private EntitySet<FileDataFeedAgent> fileDataFeedAgents = null;
		private bool fileDataFeedAgentsLoaded = false;
		public bool FileDataFeedAgentsStale = false;
		private bool fileDataFeedAgentsAssigned = false;
		private EntitySet<FileLink> fileLinks = null;
		private bool fileLinksLoaded = false;
		public bool FileLinksStale = false;
		private bool fileLinksAssigned = false;
		/// <summary>
		/// Cache of the Source nodes reached through FileLinks. The LinkedFileNodes getter builds
		/// it and rebuilds it as needed.
		/// </summary>
		private System.Collections.Generic.List<FileNode> linkedFileNodes = null;
		/// <summary>
		/// Read and cleared by the LinkedFileNodes getter, not by LinkedFolders. Setting it true
		/// forces the next LinkedFileNodes read to rebuild its list.
		/// </summary>
		public bool LinkedFoldersStale = false;
		private EntitySet<FolderEntry> childEntries = null;
		private bool childEntriesLoaded = false;
		public bool ChildEntriesStale = false;
		private bool childEntriesAssigned = false;
		private EntitySet<FolderEntryAccess> folderEntryAccesses = null;
		private bool folderEntryAccessesLoaded = false;
		public bool FolderEntryAccessesStale = false;
		private bool folderEntryAccessesAssigned = false;
		private EntitySet<FolderEntryNote> folderEntryNotes = null;
		private bool folderEntryNotesLoaded = false;
		public bool FolderEntryNotesStale = false;
		private bool folderEntryNotesAssigned = false;
		private EntitySet<FolderLink> folderLinks = null;
		private bool folderLinksLoaded = false;
		public bool FolderLinksStale = false;
		private bool folderLinksAssigned = false;
		/// <summary>
		/// Cache of the Folder objects reached through FolderLinks. LinkedFolders rebuilds it, and
		/// LinkedFolderListStale forces the next rebuild.
		/// </summary>
		private System.Collections.Generic.List<Folder> linkedFolders = null;
		public bool LinkedFolderListStale = false;
		
		/// <summary>
		/// Announces the new instance to the data context. The constructor calls it last, so
		/// listeners receive an object whose collections already exist.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType20Single(this);
		}
		
		public FolderEntry()
		{
			this.siteRef = null;
			this.category2Ref = null;
			this.parentFolderRef = null;
			this.driveRef = null;
			// Each set is given an add callback and a remove callback. EntitySet calls the first
			// for every item added (including through Assign) and the second for every item
			// removed or cleared, and that is where back-references are kept in step.
			this.accessSecurity = new EntitySet<AccessSecurityRecord>(new Action<AccessSecurityRecord>(this.AttachAccessSecurity), new Action<AccessSecurityRecord>(this.DetachAccessSecurity));
			this.extAccessSecurity = new EntitySet<AccessSecurityRecord>(new Action<AccessSecurityRecord>(this.AttachExtAccessSecurity), new Action<AccessSecurityRecord>(this.DetachExtAccessSecurity));
			this.fileNodes = new EntitySet<FileNode>(new Action<FileNode>(this.AttachFileNode), new Action<FileNode>(this.DetachFileNode));
			this.fileBackupDomains = new EntitySet<FileBackupDomain>(new Action<FileBackupDomain>(this.AttachFileBackupDomain), new Action<FileBackupDomain>(this.DetachFileBackupDomain));
			this.fileDataFeedAgents = new EntitySet<FileDataFeedAgent>(new Action<FileDataFeedAgent>(this.AttachFileDataFeedAgent), new Action<FileDataFeedAgent>(this.DetachFileDataFeedAgent));
			this.fileLinks = new EntitySet<FileLink>(new Action<FileLink>(this.AttachFileLink), new Action<FileLink>(this.DetachFileLink));
			this.childEntries = new EntitySet<FolderEntry>(new Action<FolderEntry>(this.AttachChildEntry), new Action<FolderEntry>(this.DetachChildEntry));
			this.folderEntryAccesses = new EntitySet<FolderEntryAccess>(new Action<FolderEntryAccess>(this.AttachFolderEntryAccess), new Action<FolderEntryAccess>(this.DetachFolderEntryAccess));
			this.folderEntryNotes = new EntitySet<FolderEntryNote>(new Action<FolderEntryNote>(this.AttachFolderEntryNote), new Action<FolderEntryNote>(this.DetachFolderEntryNote));
			this.folderLinks = new EntitySet<FolderLink>(new Action<FolderLink>(this.AttachFolderLink), new Action<FolderLink>(this.DetachFolderLink));
			// Must stay after the EntitySet initialisation above; otherwise a listener that
			// touches a collection during the creation event would find it null.
			OnCreated();
		}

		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Fired before every scalar or link change and from each collection callback. The shared
		/// empty-name args are passed every time.
		/// </summary>
		protected virtual void RaisePropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// Fired after the field has been updated, with the property's name, so listeners read the
		/// new value.
		/// </summary>
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// The key is the Name string. A null Name makes this getter throw a
		/// NullReferenceException, because ToString is called on it.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				return this.Name.ToString();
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
		/// The Load pattern shared by all ten collections: start with an empty list, let the
		/// handler fill the given set and record what it added in that list, then announce the list
		/// once to the context with the association key, and finally clear IsDataInitializing on
		/// each announced record.
		/// </summary>
		private void LoadAccessSecurity(ScriptibleEntity sender, EntitySet<AccessSecurityRecord> entities, string associationKey)
		{
			List<AccessSecurityRecord> loaded = new List<AccessSecurityRecord>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
			{
				this.Handler.AttachChildRecordOne(this, entities, loaded, ref result);
			}
			// With nothing loaded, neither the batch event nor the flag reset happens. A handler
			// that adds items to the set without listing them in loaded leaves those items
			// unannounced.
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseGroupBatch(sender, loaded, associationKey, out handled);
				// The flag is cleared only after the batch notification has returned, so listeners
				// run while the records still carry whatever initializing state the handler gave
				// them.
				foreach (AccessSecurityRecord entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// The Assign pattern: loaded starts as a copy of the incoming items. The handler receives
		/// the set by reference and may replace it, and the list that is announced is also passed
		/// by reference. Because the caller passes the property setter's value by reference, any
		/// replacement the handler makes is what the setter then assigns.
		/// </summary>
		private void AssignAccessSecurity(ScriptibleEntity sender, ref EntitySet<AccessSecurityRecord> entities, string associationKey)
		{
			List<AccessSecurityRecord> loaded = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
				this.Handler.AttachChildRecordOneByRef(this, ref entities, loaded, ref result);
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseGroupBatchRef(sender, ref loaded, associationKey, out handled);
				foreach (AccessSecurityRecord entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Loads the second access-security set. It goes through the handler's DetachChildRecordOne
		/// rather than the method LoadAccessSecurity uses, and it is gated by the static
		/// EntryFilter.
		/// </summary>
		private void LoadExtAccessSecurity(ScriptibleEntity sender, EntitySet<AccessSecurityRecord> entities, string associationKey)
		{
			List<AccessSecurityRecord> loaded = new List<AccessSecurityRecord>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
			{
				// The filter is checked only when a handler exists. A false result marks the local
				// result as handled and adds nothing, so the following batch step is skipped
				// because loaded stays empty.
				if (EntryFilter != null && !EntryFilter.Invoke(this))
					result = HandlingResult.Handled;
				else
					this.Handler.DetachChildRecordOne(this, entities, loaded, ref result);
			}
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseGroupBatch(sender, loaded, associationKey, out handled);
				foreach (AccessSecurityRecord entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Same Assign pattern, routed through the handler's DetachChildRecordOneByRef so that
		/// assignment matches how this set is loaded.
		/// </summary>
		private void AssignExtAccessSecurity(ScriptibleEntity sender, ref EntitySet<AccessSecurityRecord> entities, string associationKey)
		{
			List<AccessSecurityRecord> loaded = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
				this.Handler.DetachChildRecordOneByRef(this, ref entities, loaded, ref result);
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseGroupBatchRef(sender, ref loaded, associationKey, out handled);
				foreach (AccessSecurityRecord entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Loads file nodes through AttachChildRecordTwo, unless FileNodeFilterHandler rejects this
		/// entry. The announcement goes through the list-typed RecordType02 event rather than a
		/// batch event.
		/// </summary>
		private void LoadFileNodes(ScriptibleEntity sender, EntitySet<FileNode> entities, string associationKey)
		{
			List<FileNode> loaded = new List<FileNode>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
			{
				// Example: if the filter returns false for this entry, the handler is never
				// called, loaded stays at 0 items, and the FileNodes set keeps its previous
				// contents.
				if (FileNodeFilterHandler != null && !FileNodeFilterHandler.Invoke(this))
					result = HandlingResult.Handled;
				else
					this.Handler.AttachChildRecordTwo(this, entities, loaded, ref result);
			}
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType02List(sender, loaded, associationKey, out handled);
				foreach (FileNode entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		private void AssignFileNodes(ScriptibleEntity sender, ref EntitySet<FileNode> entities, string associationKey)
		{
			List<FileNode> loaded = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
				this.Handler.AttachChildRecordTwoByRef(this, ref entities, loaded, ref result);
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType02RefList(sender, ref loaded, associationKey, out handled);
				foreach (FileNode entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Loads backup domains through AttachChildRecordThree and announces them with
		/// RaiseSegmentBatch. There is no filter on this path.
		/// </summary>
		private void LoadFileBackupDomains(ScriptibleEntity sender, EntitySet<FileBackupDomain> entities, string associationKey)
		{
			List<FileBackupDomain> loaded = new List<FileBackupDomain>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
			{
				this.Handler.AttachChildRecordThree(this, entities, loaded, ref result);
			}
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseSegmentBatch(sender, loaded, associationKey, out handled);
				foreach (FileBackupDomain entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		private void AssignFileBackupDomains(ScriptibleEntity sender, ref EntitySet<FileBackupDomain> entities, string associationKey)
		{
			List<FileBackupDomain> loaded = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
				this.Handler.AttachChildRecordThreeByRef(this, ref entities, loaded, ref result);
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseSegmentBatchRef(sender, ref loaded, associationKey, out handled);
				foreach (FileBackupDomain entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Loads feed agents through AttachChildRecordFour. The announcement uses
		/// NotifySelectedRecords19, and the ByRef variant is used on assignment.
		/// </summary>
		private void LoadFileDataFeedAgents(ScriptibleEntity sender, EntitySet<FileDataFeedAgent> entities, string associationKey)
		{
			List<FileDataFeedAgent> loaded = new List<FileDataFeedAgent>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
			{
				this.Handler.AttachChildRecordFour(this, entities, loaded, ref result);
			}
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecords19(sender, loaded, associationKey, out handled);
				foreach (FileDataFeedAgent entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		private void AssignFileDataFeedAgents(ScriptibleEntity sender, ref EntitySet<FileDataFeedAgent> entities, string associationKey)
		{
			List<FileDataFeedAgent> loaded = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
				this.Handler.AttachChildRecordFourByRef(this, ref entities, loaded, ref result);
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecordsByRef19(sender, ref loaded, associationKey, out handled);
				foreach (FileDataFeedAgent entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Loads file links through AttachChildRecordFive and announces them with
		/// NotifySelectedRecords35. LinkedFileNodes depends on this set.
		/// </summary>
		private void LoadFileLinks(ScriptibleEntity sender, EntitySet<FileLink> entities, string associationKey)
		{
			List<FileLink> loaded = new List<FileLink>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
			{
				this.Handler.AttachChildRecordFive(this, entities, loaded, ref result);
			}
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecords35(sender, loaded, associationKey, out handled);
				foreach (FileLink entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		private void AssignFileLinks(ScriptibleEntity sender, ref EntitySet<FileLink> entities, string associationKey)
		{
			List<FileLink> loaded = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
				this.Handler.AttachChildRecordFiveByRef(this, ref entities, loaded, ref result);
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecordsByRef35(sender, ref loaded, associationKey, out handled);
				foreach (FileLink entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Child folder entries come from the handler's AttachNode. They are announced with the
		/// same RecordType20 family that OnCreated uses for a single entry.
		/// </summary>
		private void LoadChildEntries(ScriptibleEntity sender, EntitySet<FolderEntry> entities, string associationKey)
		{
			List<FolderEntry> loaded = new List<FolderEntry>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
			{
				this.Handler.AttachNode(this, entities, loaded, ref result);
			}
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType20List(sender, loaded, associationKey, out handled);
				foreach (FolderEntry entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		private void AssignChildEntries(ScriptibleEntity sender, ref EntitySet<FolderEntry> entities, string associationKey)
		{
			List<FolderEntry> loaded = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
				this.Handler.AttachNodeByRef(this, ref entities, loaded, ref result);
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType20RefList(sender, ref loaded, associationKey, out handled);
				foreach (FolderEntry entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Loads access rows through AttachChildRecordSix and announces them with
		/// RaiseRecordType22List.
		/// </summary>
		private void LoadFolderEntryAccesses(ScriptibleEntity sender, EntitySet<FolderEntryAccess> entities, string associationKey)
		{
			List<FolderEntryAccess> loaded = new List<FolderEntryAccess>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
			{
				this.Handler.AttachChildRecordSix(this, entities, loaded, ref result);
			}
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType22List(sender, loaded, associationKey, out handled);
				foreach (FolderEntryAccess entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		private void AssignFolderEntryAccesses(ScriptibleEntity sender, ref EntitySet<FolderEntryAccess> entities, string associationKey)
		{
			List<FolderEntryAccess> loaded = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
				this.Handler.AttachChildRecordSixByRef(this, ref entities, loaded, ref result);
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType22RefList(sender, ref loaded, associationKey, out handled);
				foreach (FolderEntryAccess entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Loads notes through AttachChildRecordSeven and announces them with
		/// RaiseRecordType26List.
		/// </summary>
		private void LoadFolderEntryNotes(ScriptibleEntity sender, EntitySet<FolderEntryNote> entities, string associationKey)
		{
			List<FolderEntryNote> loaded = new List<FolderEntryNote>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
			{
				this.Handler.AttachChildRecordSeven(this, entities, loaded, ref result);
			}
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType26List(sender, loaded, associationKey, out handled);
				foreach (FolderEntryNote entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		private void AssignFolderEntryNotes(ScriptibleEntity sender, ref EntitySet<FolderEntryNote> entities, string associationKey)
		{
			List<FolderEntryNote> loaded = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
				this.Handler.AttachChildRecordSevenByRef(this, ref entities, loaded, ref result);
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType26RefList(sender, ref loaded, associationKey, out handled);
				foreach (FolderEntryNote entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		/// <summary>
		/// Loads folder links through AttachChildRecordEight and announces them with
		/// RaiseRecordType28List. LinkedFolders reads from this set.
		/// </summary>
		private void LoadFolderLinks(ScriptibleEntity sender, EntitySet<FolderLink> entities, string associationKey)
		{
			List<FolderLink> loaded = new List<FolderLink>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
			{
				this.Handler.AttachChildRecordEight(this, entities, loaded, ref result);
			}
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType28List(sender, loaded, associationKey, out handled);
				foreach (FolderLink entity in loaded)
					entity.IsDataInitializing = false;
			}
		}

		private void AssignFolderLinks(ScriptibleEntity sender, ref EntitySet<FolderLink> entities, string associationKey)
		{
			List<FolderLink> loaded = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null)
				this.Handler.AttachChildRecordEightByRef(this, ref entities, loaded, ref result);
			if (loaded.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType28RefList(sender, ref loaded, associationKey, out handled);
				foreach (FolderLink entity in loaded)
					entity.IsDataInitializing = false;
			}
		}
		
		/// <summary>
		/// Serialized as EntryID, and also the source of EntityKey. Setter pattern used by every
		/// scalar: strings are compared with !=, which compares by value, so assigning an equal
		/// string raises no events. Changing fires before the field is written and Changed after.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="EntryID")]
		public override string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				if ((this.name != value))
				{
					this.RaisePropertyChanging();
					this.name = value;
					this.RaisePropertyChanged("Name");
				}
			}
		}
		
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="CategoryID")]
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
					this.RaisePropertyChanging();
					this.label = value;
					this.RaisePropertyChanged("Label");
				}
			}
		}
		
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileSysID")]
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
		
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="SiteID")]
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
					this.RaisePropertyChanging();
					this.category = value;
					this.RaisePropertyChanged("Category");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "ParentID")]
		public override string Reference
		{
			get
			{
				return this.reference;
			}
			set
			{
				// Like the other fields, this setter raises the change events, so listeners and
				// change tracking see edits to Reference.
				if ((this.reference != value))
				{
					this.RaisePropertyChanging();
					this.reference = value;
					this.RaisePropertyChanged("Reference");
				}
			}
		}
		
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="DisplayLabel")]
		public override string Comment
		{
			get
			{
				return this.comment;
			}
			set
			{
				if ((this.comment != value))
				{
					this.RaisePropertyChanging();
					this.comment = value;
					this.RaisePropertyChanged("Comment");
				}
			}
		}
		
		
		/// <summary>
		/// Int comparison, so assigning the current value (for example 0 to a fresh entry) raises
		/// nothing.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="DisplayOrder")]
		public override int Priority
		{
			get
			{
				return this.priority;
			}
			set
			{
				if ((this.priority != value))
				{
					this.RaisePropertyChanging();
					this.priority = value;
					this.RaisePropertyChanged("Priority");
				}
			}
		}
		
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="EntryLabel")]
		public override string Owner
		{
			get
			{
				return this.owner;
			}
			set
			{
				if ((this.owner != value))
				{
					this.RaisePropertyChanging();
					this.owner = value;
					this.RaisePropertyChanged("Owner");
				}
			}
		}
		
		
		/// <summary>
		/// Lifted nullable comparison: null to null is no change, while null to a value or a value
		/// to null raises both events.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="LastVisit")]
		public override System.Nullable<System.DateTime> CreatedOn
		{
			get
			{
				return this.createdOn;
			}
			set
			{
				if ((this.createdOn != value))
				{
					this.RaisePropertyChanging();
					this.createdOn = value;
					this.RaisePropertyChanged("CreatedOn");
				}
			}
		}
		
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="SchemaUri")]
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
		
		
		/// <summary>
		/// Nullable double compare. A NaN never equals itself, so assigning NaN over NaN still
		/// raises both events.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Score")]
		public override System.Nullable<double> Score
		{
			get
			{
				return this.score;
			}
			set
			{
				if ((this.score != value))
				{
					this.RaisePropertyChanging();
					this.score = value;
					this.RaisePropertyChanged("Score");
				}
			}
		}
		
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="TimeOfStay")]
		public override System.Nullable<long> StartTicks
		{
			get
			{
				return this.startTicks;
			}
			set
			{
				if ((this.startTicks != value))
				{
					this.RaisePropertyChanging();
					this.startTicks = value;
					this.RaisePropertyChanged("StartTicks");
				}
			}
		}
		
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="TotalBytes")]
		public override System.Nullable<long> EndTicks
		{
			get
			{
				return this.endTicks;
			}
			set
			{
				if ((this.endTicks != value))
				{
					this.RaisePropertyChanging();
					this.endTicks = value;
					this.RaisePropertyChanged("EndTicks");
				}
			}
		}
		
		/// <summary>
		/// Reads through the weak reference; a collected target reads as null. The setter always
		/// creates a new WeakReference rather than reusing the old one.
		/// </summary>
		public CategoryEntry Site
		{
			get
			{
				return ((this.siteRef == null) ? null : (this.siteRef.Target as CategoryEntry));
			}
			set
			{
				// A change is detected in three cases: no reference and a non-null value; an
				// existing reference and null; or an existing reference whose live target is a
				// different object. A collected target counts as different from any non-null
				// value. Setting null when already null does nothing.
				if ((((this.siteRef == null) && (value != null)) 
							|| ((this.siteRef != null) && ((value == null) || !object.ReferenceEquals(this.siteRef.Target as CategoryEntry, value)))))
				{
					this.RaisePropertyChanging();
					this.siteRef = ((value != null) ? new System.WeakReference(value) : null);
					this.RaisePropertyChanged("Site");
				}
			}
		}

		/// <summary>
		/// Exposes Site under the base-class type. Because the value comes from the weak reference,
		/// it can turn null without any change event.
		/// </summary>
		public override CategoryBase PrimaryLink
		{
			get
			{
				return this.Site;
			}
		}

		/// <summary>
		/// Same weak-link pattern as Site, for the FileSystemFolder parent. SecondaryLink exposes
		/// it.
		/// </summary>
		public FileSystemFolder Category2
		{
			get
			{
				return ((this.category2Ref == null) ? null : (this.category2Ref.Target as FileSystemFolder));
			}
			set
			{
				if ((((this.category2Ref == null) && (value != null)) 
							|| ((this.category2Ref != null) && ((value == null) || !object.ReferenceEquals(this.category2Ref.Target as FileSystemFolder, value)))))
				{
					this.RaisePropertyChanging();
					this.category2Ref = ((value != null) ? new System.WeakReference(value) : null);
					this.RaisePropertyChanged("Category2");
				}
			}
		}

		public override KeyValueBase SecondaryLink
		{
			get
			{
				return this.Category2;
			}
		}
		
		/// <summary>
		/// Child-to-parent link. AttachChildEntry on the parent sets it and DetachChildEntry clears
		/// it, so adding or removing through the parent's ChildEntries keeps this property in step.
		/// </summary>
		public FolderEntry ParentFolder
		{
			get
			{
				return ((this.parentFolderRef == null) ? null : (this.parentFolderRef.Target as FolderEntry));
			}
			set
			{
				if ((((this.parentFolderRef == null) && (value != null)) 
							|| ((this.parentFolderRef != null) && ((value == null) || !object.ReferenceEquals(this.parentFolderRef.Target as FolderEntry, value)))))
				{
					this.RaisePropertyChanging();
					this.parentFolderRef = ((value != null) ? new System.WeakReference(value) : null);
					this.RaisePropertyChanged("ParentFolder");
				}
			}
		}

		public override RecordBase ParentLink
		{
			get
			{
				return this.ParentFolder;
			}
		}
		
		/// <summary>
		/// Same weak-link pattern, for the RemoteSite parent. ExtraLink exposes it.
		/// </summary>
		public RemoteSite Drive
		{
			get
			{
				return ((this.driveRef == null) ? null : (this.driveRef.Target as RemoteSite));
			}
			set
			{
				if ((((this.driveRef == null) && (value != null)) 
							|| ((this.driveRef != null) && ((value == null) || !object.ReferenceEquals(this.driveRef.Target as RemoteSite, value)))))
				{
					this.RaisePropertyChanging();
					this.driveRef = ((value != null) ? new System.WeakReference(value) : null);
					this.RaisePropertyChanged("Drive");
				}
			}
		}

		public override AccessRecordBase ExtraLink
		{
			get
			{
				return this.Drive;
			}
		}

		/// <summary>
		/// Arrays are held strongly in payloadArray, and any other object weakly in payloadRef. The
		/// getter prefers the array.
		/// </summary>
		private System.WeakReference payloadRef = null;
		private object payloadArray = null;
		public object Payload
		{
			get
			{
				if (payloadArray != null) return payloadArray;
				return payloadRef == null ? null : payloadRef.Target;
			}
			set
			{
				if (value != null)
				{
					// Example: assigning a byte array keeps it alive and leaves any earlier weak
					// reference in place, but the getter returns the array. Assigning a string
					// next clears the array and stores a weak reference to the string.
					if (value.GetType().IsArray)
						payloadArray = value;
					else
					{
						payloadArray = null;
						payloadRef = new System.WeakReference(value);
					}
				}
				else
				{
					// Null clears both slots, so the getter returns null.
					payloadArray = null;
					payloadRef = null;
				}
			}
		}

		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AccessSecurity")]
		public EntitySet<AccessSecurityRecord> AccessSecurity
		{
			get
			{
				// The first read loads the constructor's set, callbacks and all, through the
				// handler. Later reads reload into the same set only while
				// AccessSecurityStale is true. The stale flag is cleared on every read.
				if ((this.accessSecurityLoaded == false))
				{
					this.accessSecurityLoaded = true;
					// The association key is an opaque string. It is only handed on to the
					// context's batch event, and each collection passes its own fixed key on both
					// load and assign.
					this.LoadAccessSecurity(this, this.accessSecurity, "_275277214");
				}
				else
				{
					if (this.AccessSecurityStale)
					{
						this.LoadAccessSecurity(this, this.accessSecurity, "_275277214");
					}
				}
				this.AccessSecurityStale = false;
				return this.accessSecurity;
			}
			set
			{
				// Null marks the collection unloaded and empties the current set, so the next read
				// loads it again. A non-null value goes through the handler only on
				// the first assignment for this instance; later assignments just copy the items
				// in.
				if ((value == null))
				{
					this.accessSecurityLoaded = false;
					// EntitySet.Clear runs DetachAccessSecurity for each item, so every removed
					// record's Folder is set to null as well.
					this.accessSecurity.Clear();
				}
				else
				{
					if ((this.accessSecurityAssigned == false))
					{
						this.accessSecurityAssigned = true;
						this.AssignAccessSecurity(this, ref value, "_275277214");
					}
					// Assign replaces the set's contents. The remove callback runs for items taken
					// out and the add callback for items put in, which re-points each record's
					// Folder at this entry.
					this.accessSecurity.Assign(value);
				}
			}
		}
		
		/// <summary>
		/// Add callback for AccessSecurity: raises the change notice and points the record's Folder
		/// back at this entry.
		/// </summary>
		private void AttachAccessSecurity(AccessSecurityRecord entity)
		{
			this.RaisePropertyChanging();
			entity.Folder = this;
		}
		
		/// <summary>
		/// Remove callback: clears the record's Folder, so a record removed from this set no longer
		/// names this entry.
		/// </summary>
		private void DetachAccessSecurity(AccessSecurityRecord entity)
		{
			this.RaisePropertyChanging();
			entity.Folder = null;
		}

		/// <summary>
		/// Same lazy-load, stale and assign rules as AccessSecurity, but loading goes through
		/// LoadExtAccessSecurity and is therefore subject to EntryFilter.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "Ext_AccessSecurity")]
		public EntitySet<AccessSecurityRecord> ExtAccessSecurity
		{
			get
			{
				if ((this.extAccessSecurityLoaded == false))
				{
					this.extAccessSecurityLoaded = true;
					this.LoadExtAccessSecurity(this, this.extAccessSecurity, "_1936980916");
				}
				else
				{
					if (this.ExtAccessSecurityStale)
					{
						this.LoadExtAccessSecurity(this, this.extAccessSecurity, "_1936980916");
					}
				}
				this.ExtAccessSecurityStale = false;
				return this.extAccessSecurity;
			}
			set
			{
				if ((value == null))
				{
					this.extAccessSecurityLoaded = false;
					this.extAccessSecurity.Clear();
				}
				else
				{
					if ((this.extAccessSecurityAssigned == false))
					{
						this.extAccessSecurityAssigned = true;
						this.AssignExtAccessSecurity(this, ref value, "_1936980916");
					}
					this.extAccessSecurity.Assign(value);
				}
			}
		}
		
		/// <summary>
		/// Unlike AccessSecurity, these callbacks only raise the change notice and set no
		/// back-reference on the record.
		/// </summary>
		private void AttachExtAccessSecurity(AccessSecurityRecord entity)
		{
			this.RaisePropertyChanging();
		}
		
		private void DetachExtAccessSecurity(AccessSecurityRecord entity)
		{
			this.RaisePropertyChanging();
		}

		/// <summary>
		/// Lazily loaded under FileNodeFilterHandler. Its add and remove callbacks only raise the
		/// change notice.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "Ext_Folder_FileNode")]
		public EntitySet<FileNode> FileNodes
		{
			get
			{
				if ((this.fileNodesLoaded == false))
				{
					this.fileNodesLoaded = true;
					this.LoadFileNodes(this, this.fileNodes, "__927588852");
				}
				else
				{
					if (this.FileNodesStale)
					{
						this.LoadFileNodes(this, this.fileNodes, "__927588852");
					}
				}
				this.FileNodesStale = false;
				return this.fileNodes;
			}
			set
			{
				if ((value == null))
				{
					this.fileNodesLoaded = false;
					this.fileNodes.Clear();
				}
				else
				{
					if ((this.fileNodesAssigned == false))
					{
						this.fileNodesAssigned = true;
						this.AssignFileNodes(this, ref value, "__927588852");
					}
					this.fileNodes.Assign(value);
				}
			}
		}
		
		private void AttachFileNode(FileNode entity)
		{
			this.RaisePropertyChanging();
		}
		
		private void DetachFileNode(FileNode entity)
		{
			this.RaisePropertyChanging();
		}
		
		/// <summary>
		/// Same load, stale and assign rules. Items added have their Owner pointed at this entry,
		/// and items removed have it cleared.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileBackupDomain")]
		public EntitySet<FileBackupDomain> FileBackupDomains
		{
			get
			{
				if ((this.fileBackupDomainsLoaded == false))
				{
					this.fileBackupDomainsLoaded = true;
					this.LoadFileBackupDomains(this, this.fileBackupDomains, "_1603896808");
				}
				else
				{
					if (this.FileBackupDomainsStale)
					{
						this.LoadFileBackupDomains(this, this.fileBackupDomains, "_1603896808");
					}
				}
				this.FileBackupDomainsStale = false;
				return this.fileBackupDomains;
			}
			set
			{
				if ((value == null))
				{
					this.fileBackupDomainsLoaded = false;
					this.fileBackupDomains.Clear();
				}
				else
				{
					if ((this.fileBackupDomainsAssigned == false))
					{
						this.fileBackupDomainsAssigned = true;
						this.AssignFileBackupDomains(this, ref value, "_1603896808");
					}
					this.fileBackupDomains.Assign(value);
				}
			}
		}
		
		private void AttachFileBackupDomain(FileBackupDomain entity)
		{
			this.RaisePropertyChanging();
			// This is the FileBackupDomain's own Owner reference, not this entry's string Owner
			// property.
			entity.Owner = this;
		}
		
		private void DetachFileBackupDomain(FileBackupDomain entity)
		{
			this.RaisePropertyChanging();
			entity.Owner = null;
		}

		/// <summary>
		/// Same load, stale and assign rules. The callbacks set and clear each agent's Store.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "FileDataFeedAgent")]
		public EntitySet<FileDataFeedAgent> FileDataFeedAgents
		{
			get
			{
				if ((this.fileDataFeedAgentsLoaded == false))
				{
					this.fileDataFeedAgentsLoaded = true;
					this.LoadFileDataFeedAgents(this, this.fileDataFeedAgents, "_1495206089");
				}
				else
				{
					if (this.FileDataFeedAgentsStale)
					{
						this.LoadFileDataFeedAgents(this, this.fileDataFeedAgents, "_1495206089");
					}
				}
				this.FileDataFeedAgentsStale = false;
				return this.fileDataFeedAgents;
			}
			set
			{
				if ((value == null))
				{
					this.fileDataFeedAgentsLoaded = false;
					this.fileDataFeedAgents.Clear();
				}
				else
				{
					if ((this.fileDataFeedAgentsAssigned == false))
					{
						this.fileDataFeedAgentsAssigned = true;
						this.AssignFileDataFeedAgents(this, ref value, "_1495206089");
					}
					this.fileDataFeedAgents.Assign(value);
				}
			}
		}
		
		private void AttachFileDataFeedAgent(FileDataFeedAgent entity)
		{
			this.RaisePropertyChanging();
			entity.Store = this;
		}
		
		private void DetachFileDataFeedAgent(FileDataFeedAgent entity)
		{
			this.RaisePropertyChanging();
			entity.Store = null;
		}

		/// <summary>
		/// Same load, stale and assign rules. The callbacks set and clear each link's Target, and
		/// LinkedFileNodes reads each link's Source.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "FileLink")]
		public EntitySet<FileLink> FileLinks
		{
			get
			{
				if ((this.fileLinksLoaded == false))
				{
					this.fileLinksLoaded = true;
					this.LoadFileLinks(this, this.fileLinks, "_1389758217");
				}
				else
				{
					if (this.FileLinksStale)
					{
						this.LoadFileLinks(this, this.fileLinks, "_1389758217");
					}
				}
				this.FileLinksStale = false;
				return this.fileLinks;
			}
			set
			{
				if ((value == null))
				{
					this.fileLinksLoaded = false;
					this.fileLinks.Clear();
				}
				else
				{
					if ((this.fileLinksAssigned == false))
					{
						this.fileLinksAssigned = true;
						this.AssignFileLinks(this, ref value, "_1389758217");
					}
					this.fileLinks.Assign(value);
				}
			}
		}
		
		private void AttachFileLink(FileLink entity)
		{
			this.RaisePropertyChanging();
			entity.Target = this;
		}
		
		private void DetachFileLink(FileLink entity)
		{
			this.RaisePropertyChanging();
			entity.Target = null;
		}
		
		/// <summary>
		/// The cache is rebuilt when it is missing, when its count differs from FileLinks.Count, or
		/// when LinkedFoldersStale is set. Links with a null Source or marked deleted are skipped.
		/// Example: 3 links with 1 deleted give 2 nodes; 2 differs from 3, so every read rebuilds
		/// the list.
		/// </summary>
		public System.Collections.Generic.List<FileNode> LinkedFileNodes
		{
			get
			{
				if (((this.linkedFileNodes == null) 
							|| ((this.FileLinks != null) 
							&& (this.FileLinks.Count != this.linkedFileNodes.Count)) 
							|| (this.LinkedFoldersStale == true)))
				{
					this.linkedFileNodes = new System.Collections.Generic.List<FileNode>();
					if ((this.FileLinks != null))
					{
						// Setting the stale flag here makes the FileLinks read in the foreach
						// reload through the handler before the nodes are gathered. The reads just
						// above had already cleared it.
						this.FileLinksStale = true;
						foreach (FileLink link in this.FileLinks)
						{
							if (((link.Source != null) 
										&& (link.IsDeleted == false)))
							{
								this.linkedFileNodes.Add(link.Source);
							}
						}
					}
					this.LinkedFoldersStale = false;
				}
				return this.linkedFileNodes;
			}
			// Only null is acted on: it drops the cache so the next read rebuilds it. Any other
			// assigned list is ignored.
			set
			{
				if ((value == null))
				{
					this.linkedFileNodes = null;
				}
			}
		}
		
		/// <summary>
		/// Same load, stale and assign rules. The add callback sets each child's ParentFolder, so
		/// assigning a list here re-parents every item in it.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FolderEntry")]
		public EntitySet<FolderEntry> ChildEntries
		{
			get
			{
				if ((this.childEntriesLoaded == false))
				{
					this.childEntriesLoaded = true;
					this.LoadChildEntries(this, this.childEntries, "_1268989865");
				}
				else
				{
					if (this.ChildEntriesStale)
					{
						this.LoadChildEntries(this, this.childEntries, "_1268989865");
					}
				}
				this.ChildEntriesStale = false;
				return this.childEntries;
			}
			set
			{
				if ((value == null))
				{
					this.childEntriesLoaded = false;
					this.childEntries.Clear();
				}
				else
				{
					if ((this.childEntriesAssigned == false))
					{
						this.childEntriesAssigned = true;
						this.AssignChildEntries(this, ref value, "_1268989865");
					}
					this.childEntries.Assign(value);
				}
			}
		}
		
		/// <summary>
		/// The parent holds children strongly through the set, while the child holds the parent
		/// only weakly through parentFolderRef.
		/// </summary>
		private void AttachChildEntry(FolderEntry entity)
		{
			this.RaisePropertyChanging();
			entity.ParentFolder = this;
		}
		
		private void DetachChildEntry(FolderEntry entity)
		{
			this.RaisePropertyChanging();
			entity.ParentFolder = null;
		}

		/// <summary>
		/// Same load, stale and assign rules. The callbacks set and clear each access row's
		/// FolderRef.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "FolderEntryAccess")]
		public EntitySet<FolderEntryAccess> FolderEntryAccesses
		{
			get
			{
				if ((this.folderEntryAccessesLoaded == false))
				{
					this.folderEntryAccessesLoaded = true;
					this.LoadFolderEntryAccesses(this, this.folderEntryAccesses, "_1661460496");
				}
				else
				{
					if (this.FolderEntryAccessesStale)
					{
						this.LoadFolderEntryAccesses(this, this.folderEntryAccesses, "_1661460496");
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
						this.AssignFolderEntryAccesses(this, ref value, "_1661460496");
					}
					this.folderEntryAccesses.Assign(value);
				}
			}
		}
		
		private void AttachFolderEntryAccess(FolderEntryAccess entity)
		{
			this.RaisePropertyChanging();
			entity.FolderRef = this;
		}
		
		private void DetachFolderEntryAccess(FolderEntryAccess entity)
		{
			this.RaisePropertyChanging();
			entity.FolderRef = null;
		}

		/// <summary>
		/// Same load, stale and assign rules. The callbacks set and clear each note's FolderRef.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "FolderEntryNote")]
		public EntitySet<FolderEntryNote> FolderEntryNotes
		{
			get
			{
				if ((this.folderEntryNotesLoaded == false))
				{
					this.folderEntryNotesLoaded = true;
					this.LoadFolderEntryNotes(this, this.folderEntryNotes, "__1896715286");
				}
				else
				{
					if (this.FolderEntryNotesStale)
					{
						this.LoadFolderEntryNotes(this, this.folderEntryNotes, "__1896715286");
					}
				}
				this.FolderEntryNotesStale = false;
				return this.folderEntryNotes;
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
		
		private void AttachFolderEntryNote(FolderEntryNote entity)
		{
			this.RaisePropertyChanging();
			entity.FolderRef = this;
		}
		
		private void DetachFolderEntryNote(FolderEntryNote entity)
		{
			this.RaisePropertyChanging();
			entity.FolderRef = null;
		}

		/// <summary>
		/// Same load, stale and assign rules. The callbacks set and clear each link's Entry, and
		/// LinkedFolders reads each link's Folder.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "FolderLink")]
		public EntitySet<FolderLink> FolderLinks
		{
			get
			{
				if ((this.folderLinksLoaded == false))
				{
					this.folderLinksLoaded = true;
					this.LoadFolderLinks(this, this.folderLinks, "__485461617");
				}
				else
				{
					if (this.FolderLinksStale)
					{
						this.LoadFolderLinks(this, this.folderLinks, "__485461617");
					}
				}
				this.FolderLinksStale = false;
				return this.folderLinks;
			}
			set
			{
				if ((value == null))
				{
					this.folderLinksLoaded = false;
					this.folderLinks.Clear();
				}
				else
				{
					if ((this.folderLinksAssigned == false))
					{
						this.folderLinksAssigned = true;
						this.AssignFolderLinks(this, ref value, "__485461617");
					}
					this.folderLinks.Assign(value);
				}
			}
		}
		
		private void AttachFolderLink(FolderLink entity)
		{
			this.RaisePropertyChanging();
			entity.Entry = this;
		}
		
		private void DetachFolderLink(FolderLink entity)
		{
			this.RaisePropertyChanging();
			entity.Entry = null;
		}
		
		/// <summary>
		/// Mirrors LinkedFileNodes over FolderLinks. Links with a null Folder or marked deleted are
		/// left out, and a count mismatch or LinkedFolderListStale triggers a rebuild.
		/// </summary>
		public System.Collections.Generic.List<Folder> LinkedFolders
		{
			get
			{
				if (((this.linkedFolders == null) 
							|| ((this.FolderLinks != null) 
							&& (this.FolderLinks.Count != this.linkedFolders.Count)) 
							|| (this.LinkedFolderListStale == true)))
				{
					this.linkedFolders = new System.Collections.Generic.List<Folder>();
					if ((this.FolderLinks != null))
					{
						// Forces the FolderLinks read in the loop to reload through the handler,
						// just as LinkedFileNodes does for FileLinks.
						this.FolderLinksStale = true;
						foreach (FolderLink link in this.FolderLinks)
						{
							if (((link.Folder != null) 
										&& (link.IsDeleted == false)))
							{
								this.linkedFolders.Add(link.Folder);
							}
						}
					}
					this.LinkedFolderListStale = false;
				}
				return this.linkedFolders;
			}
			set
			{
				if ((value == null))
				{
					this.linkedFolders = null;
				}
			}
		}
		
		/// <summary>
		/// Built once from the live parent links, in the order Site, Category2, ParentFolder,
		/// Drive, leaving out any that are null or collected. Later link changes do not refresh it;
		/// only assigning null does. CopyTo on other entries compares visit counts with its Length.
		/// </summary>
		private ScriptibleEntity[] parents = null;
		public override ScriptibleEntity[] Parents
		{
			get 
			{
				if ((this.parents == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
					if ((this.Site != null))
					{
						list.Add(this.Site);
					}
					if ((this.Category2 != null))
					{
						list.Add(this.Category2);
					}
					if ((this.ParentFolder != null))
					{
						list.Add(this.ParentFolder);
					}
					if ((this.Drive != null))
					{
						list.Add(this.Drive);
					}
					this.parents = list.ToArray();
				}
				return this.parents;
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
		/// The first read touches every collection getter in turn, so it triggers lazy loading (and
		/// any pending Stale reload) of all ten sets before the array is cached. Assigning null
		/// drops the cache.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get 
			{
				if ((this.children == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
					foreach (AccessSecurityRecord accessRecord in AccessSecurity)
					{
						list.Add(accessRecord);
					}
					foreach (AccessSecurityRecord extAccessRecord in ExtAccessSecurity)
					{
						list.Add(extAccessRecord);
					}
					foreach (FileNode fileNode in FileNodes)
					{
						list.Add(fileNode);
					}
					foreach (FileBackupDomain backupDomain in FileBackupDomains)
					{
						list.Add(backupDomain);
					}
					foreach (FileDataFeedAgent feedAgent in FileDataFeedAgents)
					{
						list.Add(feedAgent);
					}
					foreach (FileLink fileLink in FileLinks)
					{
						list.Add(fileLink);
					}
					foreach (FolderEntry childEntry in ChildEntries)
					{
						list.Add(childEntry);
					}
					foreach (FolderEntryAccess entryAccess in FolderEntryAccesses)
					{
						list.Add(entryAccess);
					}
					foreach (FolderEntryNote entryNote in FolderEntryNotes)
					{
						list.Add(entryNote);
					}
					foreach (FolderLink folderLink in FolderLinks)
					{
						list.Add(folderLink);
					}
					this.children = list.ToArray();
				}
				return this.children;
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
		/// Removes this entry from each live parent's collection, then clears the link. For
		/// ParentFolder, the Remove already runs DetachChildEntry, which clears ParentFolder, so
		/// the following assignment finds nothing to change. Reading a parent's collection can
		/// itself trigger that parent's lazy load. The Parents cache is not reset here.
		/// </summary>
		public override void DetachFromParents()
		{
			if (this.Site != null)
			{
				this.Site.FolderEntries.Remove(this);
				this.Site = null;
			}
			if (this.Category2 != null)
			{
				this.Category2.FolderEntries.Remove(this);
				this.Category2 = null;
			}
			if (this.ParentFolder != null)
			{
				this.ParentFolder.ChildEntries.Remove(this);
				this.ParentFolder = null;
			}
			if (this.Drive != null)
			{
				this.Drive.FolderEntries.Remove(this);
				this.Drive = null;
			}
		}
		/// <summary>
		/// Weak cache of the FolderEntry2 made for this entry during a CopyTo walk. The setter
		/// wraps even null, and the getter then returns null.
		/// </summary>
		private System.WeakReference snapshotRef = null;
		public FolderEntry2 Snapshot
		{
			get
			{
				return ((this.snapshotRef == null) ? null : (this.snapshotRef.Target as FolderEntry2));
			}
			set
			{
				this.snapshotRef = new System.WeakReference(value);
			}
		}
		/// <summary>
		/// Creates an empty FolderEntry2 and fills it through CopyTo, which recurses into child
		/// entries.
		/// </summary>
		public FolderEntry2 CreateSnapshot(FileSystemVShellDataContext context, bool keepAttached)
		{
			FolderEntry2 snapshot = new FolderEntry2();
			this.CopyTo(context, snapshot, keepAttached);
			return snapshot;
		}
		/// <summary>
		/// Copies base state and scalars first, then for each of eight collections creates or
		/// reuses a copy of each child record, adds it to the matching target collection, counts
		/// the visit, and attaches the target to LockTable at the end. Nothing in this method
		/// resets IsVisited or visitCount, so those markers persist on the source records after the
		/// walk.
		/// </summary>
		public void CopyTo(FileSystemVShellDataContext context, FolderEntry2 target, bool keepAttached)
		{
			this.CopyBaseStateTo(target);
			target.Name = this.Name;
			target.Label = this.Label;
			target.Description = this.Description;
			target.Category = this.Category;
			target.Reference = this.Reference;
			target.Comment = this.Comment;
			target.Priority = this.Priority;
			target.Owner = this.Owner;
			target.CreatedOn = this.CreatedOn;
			target.Notes = this.Notes;
			target.Score = this.Score;
			target.StartTicks = this.StartTicks;
			target.EndTicks = this.EndTicks;
			// Enumerating a copied array matters here: DetachFromParents removes the record from
			// this same set, and removing items while enumerating the EntitySet itself would fail.
			AccessSecurityRecord[] accessRecords = this.AccessSecurity.ToArray();
			foreach (AccessSecurityRecord accessRecord in accessRecords)
			{
				DocumentRecord accessCopy;
				// The first parent to reach a record creates its copy and caches it on the record,
				// and later parents reuse that copy. A record shared by two entries therefore
				// appears as one copy under both targets.
				if ((accessRecord.IsVisited == false))
				{
					accessCopy = accessRecord.CreateCopy(context, keepAttached);
					accessRecord.CopyRecord = accessCopy;
					accessRecord.IsVisited = true;
				}
				else
				{
					accessCopy = accessRecord.CopyRecord;
				}
				target.Attributes.Add(accessCopy);
				accessRecord.visitCount = (accessRecord.visitCount + 1);
				// Example: a record with Parents.Length 2. The first visit brings visitCount to 1,
				// so it stays attached. The second visit brings it to 2, which equals 2, so the
				// record is detached from every parent, but only when keepAttached is false.
				if (((keepAttached == false) 
							&& (accessRecord.visitCount == accessRecord.Parents.Length)))
				{
					accessRecord.DetachFromParents();
				}
			}
			// Backup domains follow the same create-once, count and detach steps, caching their
			// copy in Snapshot and adding it to the target's Notes2.
			FileBackupDomain[] backupDomains = this.FileBackupDomains.ToArray();
			foreach (FileBackupDomain backupDomain in backupDomains)
			{
				VersionRecord domainCopy;
				if ((backupDomain.IsVisited == false))
				{
					domainCopy = backupDomain.CreateCopy(context, keepAttached);
					backupDomain.Snapshot = domainCopy;
					backupDomain.IsVisited = true;
				}
				else
				{
					domainCopy = backupDomain.Snapshot;
				}
				target.Notes2.Add(domainCopy);
				backupDomain.visitCount = (backupDomain.visitCount + 1);
				if (((keepAttached == false) 
							&& (backupDomain.visitCount == backupDomain.Parents.Length)))
				{
					backupDomain.DetachFromParents();
				}
			}
			// Feed agents are copied with CreateRecord, cached in AgentRecord, and added to the
			// target's Files.
			FileDataFeedAgent[] feedAgents = this.FileDataFeedAgents.ToArray();
			foreach (FileDataFeedAgent feedAgent in feedAgents)
			{
				ShareRecord agentCopy;
				if ((feedAgent.IsVisited == false))
				{
					agentCopy = feedAgent.CreateRecord(context, keepAttached);
					feedAgent.AgentRecord = agentCopy;
					feedAgent.IsVisited = true;
				}
				else
				{
					agentCopy = feedAgent.AgentRecord;
				}
				target.Files.Add(agentCopy);
				feedAgent.visitCount = (feedAgent.visitCount + 1);
				if (((keepAttached == false) 
							&& (feedAgent.visitCount == feedAgent.Parents.Length)))
				{
					feedAgent.DetachFromParents();
				}
			}
			// File links are copied with CreateCopy, cached in LinkCopy, and added to TagLinks.
			FileLink[] fileLinkArray = this.FileLinks.ToArray();
			foreach (FileLink fileLink in fileLinkArray)
			{
				TagRecord linkCopy;
				if ((fileLink.IsVisited == false))
				{
					linkCopy = fileLink.CreateCopy(context, keepAttached);
					fileLink.LinkCopy = linkCopy;
					fileLink.IsVisited = true;
				}
				else
				{
					linkCopy = fileLink.LinkCopy;
				}
				target.TagLinks.Add(linkCopy);
				fileLink.visitCount = (fileLink.visitCount + 1);
				if (((keepAttached == false) 
							&& (fileLink.visitCount == fileLink.Parents.Length)))
				{
					fileLink.DetachFromParents();
				}
			}
			FolderEntry[] childEntryArray = this.ChildEntries.ToArray();
			foreach (FolderEntry childEntry in childEntryArray)
			{
				FolderEntry2 childCopy;
				if ((childEntry.IsVisited == false))
				{
					// CreateSnapshot runs CopyTo on the child, so the walk descends the whole
					// child-entry tree depth first before this loop moves on to the next child.
					childCopy = childEntry.CreateSnapshot(context, keepAttached);
					childEntry.Snapshot = childCopy;
					childEntry.IsVisited = true;
				}
				else
				{
					childCopy = childEntry.Snapshot;
				}
				target.Children.Add(childCopy);
				childEntry.visitCount = (childEntry.visitCount + 1);
				if (((keepAttached == false) 
							&& (childEntry.visitCount == childEntry.Parents.Length)))
				{
					// A child entry's Parents array can include this entry, Site, Category2 and
					// Drive. It is detached only once all of those have visited it.
					childEntry.DetachFromParents();
				}
			}
			// Access rows are copied with CreateRow, cached in Row, and added to Histories.
			FolderEntryAccess[] entryAccesses = this.FolderEntryAccesses.ToArray();
			foreach (FolderEntryAccess entryAccess in entryAccesses)
			{
				LockRecord accessRow;
				if ((entryAccess.IsVisited == false))
				{
					accessRow = entryAccess.CreateRow(context, keepAttached);
					entryAccess.Row = accessRow;
					entryAccess.IsVisited = true;
				}
				else
				{
					accessRow = entryAccess.Row;
				}
				target.Histories.Add(accessRow);
				entryAccess.visitCount = (entryAccess.visitCount + 1);
				if (((keepAttached == false) 
							&& (entryAccess.visitCount == entryAccess.Parents.Length)))
				{
					entryAccess.DetachFromParents();
				}
			}
			// Notes are copied with CreateRow, cached in Row, and added to Comments.
			FolderEntryNote[] entryNotes = this.FolderEntryNotes.ToArray();
			foreach (FolderEntryNote entryNote in entryNotes)
			{
				AuditRecord noteRow;
				if ((entryNote.IsVisited == false))
				{
					noteRow = entryNote.CreateRow(context, keepAttached);
					entryNote.Row = noteRow;
					entryNote.IsVisited = true;
				}
				else
				{
					noteRow = entryNote.Row;
				}
				target.Comments.Add(noteRow);
				entryNote.visitCount = (entryNote.visitCount + 1);
				if (((keepAttached == false) 
							&& (entryNote.visitCount == entryNote.Parents.Length)))
				{
					entryNote.DetachFromParents();
				}
			}
			// Folder links are copied with CreateCopy, cached in CopyCache, and added to
			// Permissions.
			FolderLink[] folderLinkArray = this.FolderLinks.ToArray();
			foreach (FolderLink folderLink in folderLinkArray)
			{
				NoteRecord folderLinkCopy;
				if ((folderLink.IsVisited == false))
				{
					folderLinkCopy = folderLink.CreateCopy(context, keepAttached);
					folderLink.CopyCache = folderLinkCopy;
					folderLink.IsVisited = true;
				}
				else
				{
					folderLinkCopy = folderLink.CopyCache;
				}
				target.Permissions.Add(folderLinkCopy);
				folderLink.visitCount = (folderLink.visitCount + 1);
				if (((keepAttached == false) 
							&& (folderLink.visitCount == folderLink.Parents.Length)))
				{
					folderLink.DetachFromParents();
				}
			}
			// The target is attached only after all of its collections are filled. With recursion,
			// this means the deepest child copies are attached to LockTable first.
			context.LockTable.Attach(target);
		}
	}
}
