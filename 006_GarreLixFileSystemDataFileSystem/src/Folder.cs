/*
 * Defines the Folder entity: a folder's scalar attributes, weak links to its containing folder and
 * its root, and seven lazily loaded sets of related entities, all serialized by data contract.
 * Each scalar setter raises PropertyChanging and then PropertyChanged, and only when the value
 * really changes. Each set is filled on its first read, or again after its public Stale flag is
 * set. The fill asks RelationHandler for items, reports them through static
 * FileSystemVShellDataContext hooks, and then clears their IsDataInitializing flag. Parents and
 * Children flatten these links into cached arrays. CopyTo walks the same sets to build a Folder2
 * graph, copying each shared related entity once and optionally detaching the originals.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data.SqlClient;
	using System.Linq;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	
	[global::System.Runtime.Serialization.DataContractAttribute(Name = "Folder")]
	public partial class Folder : FileEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Backing delegate for PropertyChanging. It is written only by the lock-free add and
		/// remove accessors below and invoked by SendPropertyChanging.
		/// </summary>
		private PropertyChangingEventHandler _propertyChanging;
		/// <summary>
		/// Backing delegate for PropertyChanged, maintained the same way as _propertyChanging and
		/// invoked by SendPropertyChanged.
		/// </summary>
		private PropertyChangedEventHandler _propertyChanged;
		/// <summary>
		/// Held weakly, so this folder does not keep its containing folder alive. The
		/// ContainingFolder getter returns null once that folder has been collected.
		/// </summary>
		private System.WeakReference _containingFolderRef;

		/// <summary>
		/// Weak link to the root folder, read and written only through RootFolder, with the same
		/// collection behaviour as _containingFolderRef.
		/// </summary>
		private System.WeakReference _rootFolderRef;

		/// <summary>
		/// The backing fields from here down are written only by their property setters, which
		/// raise the change events around each write.
		/// </summary>
		private string _name;

		private string _path;

		private string _description;

		private string _checksum;

		private System.Nullable<bool> _isHidden;

		private System.Nullable<long> _size;

		private System.Nullable<long> _compressedSize;

		/// <summary>
		/// _isFolder is the one non-nullable flag, and its value is part of EntityKey.
		/// </summary>
		private bool _isFolder;

		private System.Nullable<System.DateTime> _createdOn;

		/// <summary>
		/// Plain int exposed as Version, starting at 0.
		/// </summary>
		private int _version;

		private System.Nullable<bool> _isArchived;

		private System.Nullable<bool> _isSystem;

		private System.Nullable<bool> _isTemporary;

		private System.Nullable<bool> _isEncrypted;

		private System.Nullable<bool> _isCompressed;

		private System.Nullable<bool> _isShared;

		private System.Nullable<bool> _isLocked;

		private System.Nullable<bool> _isVisible;

		private System.Nullable<bool> _isExecutable;

		private System.Nullable<bool> _isReadOnly;

		private System.Nullable<bool> _isBackedUp;

		private System.Nullable<bool> _isIndexed;

		private System.Nullable<bool> _isShortcut;

		private System.Nullable<bool> _isPinned;

		private System.Nullable<System.DateTime> _modifiedOn;

		private System.Nullable<long> _allocatedSize;

		private System.Nullable<System.DateTime> _accessedOn;

		private System.Nullable<System.DateTime> _deletedOn;

    /// <summary>
    /// Runs as the last step of the constructor, after every EntitySet has been created, and hands
    /// the finished folder to a static hook on the context.
    /// </summary>
    private void OnCreated()
    {
        FileSystemVShellDataContext.RaiseRecordType18Single(this);
    }

		/// <summary>
		/// Every *Loading method follows this pattern. `added` starts empty and the relation
		/// handler may put newly loaded items into it. Only when it holds items are they reported
		/// to the context and then marked as no longer initializing. With no RelationHandler
		/// nothing is loaded and no hook runs.
		/// </summary>
		private void OnFileBackupStoresLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<FileBackupStore2> value, string propertyPath)
		{
			System.Collections.Generic.List<FileBackupStore2> added = new System.Collections.Generic.List<FileBackupStore2>();
			HandlingResult accepted = HandlingResult.UnHandled;

			if (this.RelationHandler != null)
			{
				this.RelationHandler.OnHandlerLinksLoading(this, value, added, ref accepted);
			}
      // The context hook runs before IsDataInitializing is cleared, so code reached from the hook
      // still sees each new item as initializing.
      if(added.Count > 0)
      {
        bool isBinaryActionExist;
        FileSystemVShellDataContext.RaiseTokenBatch(
          sender, added, propertyPath, out isBinaryActionExist);
        foreach(FileBackupStore2 _t in added) _t.IsDataInitializing = false;
      }
    }

		/// <summary>
		/// Every *Assigning method follows this pattern. `added` is a snapshot of the incoming set,
		/// and the handler receives both by reference. It may change the list or swap the set that
		/// the property setter then assigns. If the incoming set is non-empty, the hook runs even
		/// without a RelationHandler.
		/// </summary>
		private void OnFileBackupStoresAssigning(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<FileBackupStore2> value, string propertyPath)
		{
			// ToList copies the items now, so later changes to value do not change this list.
			System.Collections.Generic.List<FileBackupStore2> added = System.Linq.Enumerable.ToList<FileBackupStore2>(value);
			HandlingResult accepted = HandlingResult.UnHandled;

			if (this.RelationHandler != null) this.RelationHandler.OnHandlerLinksAssigning(this, ref value, added, ref accepted);
      if(added.Count > 0)
      {
        bool isBinaryActionExist;
        // The Ref variant takes the list by reference, so the hook may replace it. The loop below
        // then walks whatever list the hook left behind.
        FileSystemVShellDataContext.RaiseTokenBatchRef(
          sender, ref added, propertyPath, out isBinaryActionExist);
        foreach(FileBackupStore2 _t in added) _t.IsDataInitializing = false;
      }
    }

		/// <summary>
		/// Same flow as OnFileBackupStoresLoading, but it asks the handler for target links and
		/// reports through NotifySelectedRecords19.
		/// </summary>
		private void OnFileDataFeedAgentsLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<FileDataFeedAgent> value, string propertyPath)
		{
			System.Collections.Generic.List<FileDataFeedAgent> added = new System.Collections.Generic.List<FileDataFeedAgent>();
			HandlingResult accepted = HandlingResult.UnHandled;

			if (this.RelationHandler != null)
			{
				this.RelationHandler.OnHandlerTargetsLoading(this, value, added, ref accepted);
			}
      if(added.Count > 0)
      {
        bool isBinaryActionExist;
        FileSystemVShellDataContext.NotifySelectedRecords19(
          sender, added, propertyPath, out isBinaryActionExist);
        foreach(FileDataFeedAgent _t in added) _t.IsDataInitializing = false;
      }
    }

		/// <summary>
		/// Same flow as OnFileBackupStoresAssigning, for feed agents, reporting through the by-ref
		/// NotifySelectedRecords hook.
		/// </summary>
		private void OnFileDataFeedAgentsAssigning(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<FileDataFeedAgent> value, string propertyPath)
		{
			System.Collections.Generic.List<FileDataFeedAgent> added = System.Linq.Enumerable.ToList<FileDataFeedAgent>(value);
			HandlingResult accepted = HandlingResult.UnHandled;

			if (this.RelationHandler != null) this.RelationHandler.OnHandlerTargetsAssigning(this, ref value, added, ref accepted);
      if(added.Count > 0)
      {
        bool isBinaryActionExist;
        FileSystemVShellDataContext.NotifySelectedRecordsByRef19(
          sender, ref added, propertyPath, out isBinaryActionExist);
        foreach(FileDataFeedAgent _t in added) _t.IsDataInitializing = false;
      }
    }

		/// <summary>
		/// Same loading flow for FileNodes, using the handler's graph-link callback.
		/// </summary>
		private void OnFileNodesLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<FileNode> value, string propertyPath)
		{
			System.Collections.Generic.List<FileNode> added = new System.Collections.Generic.List<FileNode>();
			HandlingResult accepted = HandlingResult.UnHandled;

			if (this.RelationHandler != null)
			{
				this.RelationHandler.OnGraphLinksLoading(this, value, added, ref accepted);
			}
      if(added.Count > 0)
      {
        bool isBinaryActionExist;
        // FileNodes and ExtFileNodes both report through RaiseRecordType02List, since both sets
        // hold FileNode items.
        FileSystemVShellDataContext.RaiseRecordType02List(
          sender, added, propertyPath, out isBinaryActionExist);
        foreach(FileNode _t in added) _t.IsDataInitializing = false;
      }
    }

		private void OnFileNodesAssigning(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<FileNode> value, string propertyPath)
		{
			System.Collections.Generic.List<FileNode> added = System.Linq.Enumerable.ToList<FileNode>(value);
			HandlingResult accepted = HandlingResult.UnHandled;

			if (this.RelationHandler != null) this.RelationHandler.OnGraphLinksAssigning(this, ref value, added, ref accepted);
      if(added.Count > 0)
      {
        bool isBinaryActionExist;
        FileSystemVShellDataContext.RaiseRecordType02RefList(
          sender, ref added, propertyPath, out isBinaryActionExist);
        foreach(FileNode _t in added) _t.IsDataInitializing = false;
      }
    }

		/// <summary>
		/// Loading for ExtFileNodes, with an extra veto step through the static ExtFileNodeFilter
		/// before the handler is asked.
		/// </summary>
		private void OnExtFileNodesLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<FileNode> value, string propertyPath)
		{
			System.Collections.Generic.List<FileNode> added = new System.Collections.Generic.List<FileNode>();
			HandlingResult accepted = HandlingResult.UnHandled;

			if (this.RelationHandler != null)
			{
				// When the static filter is set and returns false for this folder, the handler is
				// skipped, `added` stays empty and no hook runs. The filter is consulted only when
				// RelationHandler is set.
				if (ExtFileNodeFilter != null && !ExtFileNodeFilter(this)) accepted = HandlingResult.Handled;
				else this.RelationHandler.OnReferenceLinksLoading(this, value, added, ref accepted);
			}
      if(added.Count > 0)
      {
        bool isBinaryActionExist;
        FileSystemVShellDataContext.RaiseRecordType02List(
          sender, added, propertyPath, out isBinaryActionExist);
        foreach(FileNode _t in added) _t.IsDataInitializing = false;
      }
    }

		/// <summary>
		/// Assigning for ExtFileNodes does not consult ExtFileNodeFilter; only loading can be
		/// vetoed.
		/// </summary>
		private void OnExtFileNodesAssigning(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<FileNode> value, string propertyPath)
		{
			System.Collections.Generic.List<FileNode> added = System.Linq.Enumerable.ToList<FileNode>(value);
			HandlingResult accepted = HandlingResult.UnHandled;

			if (this.RelationHandler != null) this.RelationHandler.OnReferenceLinksAssigning(this, ref value, added, ref accepted);
      if(added.Count > 0)
      {
        bool isBinaryActionExist;
        FileSystemVShellDataContext.RaiseRecordType02RefList(
          sender, ref added, propertyPath, out isBinaryActionExist);
        foreach(FileNode _t in added) _t.IsDataInitializing = false;
      }
    }

		/// <summary>
		/// Same loading flow for child folders, reporting them through the list hook for Folder
		/// records.
		/// </summary>
		private void OnChildFoldersLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<Folder> value, string propertyPath)
		{
			System.Collections.Generic.List<Folder> added = new System.Collections.Generic.List<Folder>();
			HandlingResult accepted = HandlingResult.UnHandled;

			if (this.RelationHandler != null)
			{
				this.RelationHandler.OnNodeChildrenLoading(this, value, added, ref accepted);
			}
      if(added.Count > 0)
      {
        bool isBinaryActionExist;
        FileSystemVShellDataContext.RaiseRecordType18List(
          sender, added, propertyPath, out isBinaryActionExist);
        foreach(Folder _t in added) _t.IsDataInitializing = false;
      }
    }

		private void OnChildFoldersAssigning(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<Folder> value, string propertyPath)
		{
			System.Collections.Generic.List<Folder> added = System.Linq.Enumerable.ToList<Folder>(value);
			HandlingResult accepted = HandlingResult.UnHandled;

			if (this.RelationHandler != null) this.RelationHandler.OnNodeChildrenAssigning(this, ref value, added, ref accepted);
      if(added.Count > 0)
      {
        bool isBinaryActionExist;
        FileSystemVShellDataContext.RaiseRecordType18RefList(
          sender, ref added, propertyPath, out isBinaryActionExist);
        foreach(Folder _t in added) _t.IsDataInitializing = false;
      }
    }

		/// <summary>
		/// Same loading flow for FolderLinks, using the handler's reference-target callback.
		/// </summary>
		private void OnFolderLinksLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<FolderLink> value, string propertyPath)
		{
			System.Collections.Generic.List<FolderLink> added = new System.Collections.Generic.List<FolderLink>();
			HandlingResult accepted = HandlingResult.UnHandled;

			if (this.RelationHandler != null)
			{
				this.RelationHandler.OnReferenceTargetsLoading(this, value, added, ref accepted);
			}
      if(added.Count > 0)
      {
        bool isBinaryActionExist;
        FileSystemVShellDataContext.RaiseRecordType28List(
          sender, added, propertyPath, out isBinaryActionExist);
        foreach(FolderLink _t in added) _t.IsDataInitializing = false;
      }
    }

		private void OnFolderLinksAssigning(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<FolderLink> value, string propertyPath)
		{
			System.Collections.Generic.List<FolderLink> added = System.Linq.Enumerable.ToList<FolderLink>(value);
			HandlingResult accepted = HandlingResult.UnHandled;

			if (this.RelationHandler != null) this.RelationHandler.OnReferenceTargetsAssigning(this, ref value, added, ref accepted);
      if(added.Count > 0)
      {
        bool isBinaryActionExist;
        FileSystemVShellDataContext.RaiseRecordType28RefList(
          sender, ref added, propertyPath, out isBinaryActionExist);
        foreach(FolderLink _t in added) _t.IsDataInitializing = false;
      }
    }

		/// <summary>
		/// Same loading flow for FolderNotes, using the handler's child-link callback.
		/// </summary>
		private void OnFolderNotesLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<FolderNote2> value, string propertyPath)
		{
			System.Collections.Generic.List<FolderNote2> added = new System.Collections.Generic.List<FolderNote2>();
			HandlingResult accepted = HandlingResult.UnHandled;

			if (this.RelationHandler != null)
			{
				this.RelationHandler.OnChildLinksLoading(this, value, added, ref accepted);
			}
      if(added.Count > 0)
      {
        bool isBinaryActionExist;
        FileSystemVShellDataContext.RaiseRecordType30List(
          sender, added, propertyPath, out isBinaryActionExist);
        foreach(FolderNote2 _t in added) _t.IsDataInitializing = false;
      }
    }

		private void OnFolderNotesAssigning(ScriptibleEntity sender, ref System.Data.Linq.EntitySet<FolderNote2> value, string propertyPath)
		{
			System.Collections.Generic.List<FolderNote2> added = System.Linq.Enumerable.ToList<FolderNote2>(value);
			HandlingResult accepted = HandlingResult.UnHandled;

			if (this.RelationHandler != null) this.RelationHandler.OnChildLinksAssigning(this, ref value, added, ref accepted);
      if(added.Count > 0)
      {
        bool isBinaryActionExist;
        FileSystemVShellDataContext.RaiseRecordType30RefList(
          sender, ref added, propertyPath, out isBinaryActionExist);
        foreach(FolderNote2 _t in added) _t.IsDataInitializing = false;
      }
    }

		/// <summary>
		/// Arrays are held strongly; any other object is held only weakly and can disappear once no
		/// one else references it. Assigning a non-array clears an earlier array. Assigning null
		/// clears both.
		/// </summary>
		public object UserData
		{
			get
			{
				// Assigning an array does not clear an earlier weak reference. The strong slot
				// must therefore be checked first for the array to take precedence.
				if (this._userDataStrong != null) return this._userDataStrong;
				else return this._userDataRef == null ? null : this._userDataRef.Target;
      }
			set
			{
				if (value != null)
				{
					// IsArray is true for any array type, for example byte[] or string[][]. All of
					// them take the strong path.
					if (value.GetType().IsArray) this._userDataStrong = value;
					else { this._userDataStrong = null; this._userDataRef = new System.WeakReference(value); }
        }
        else
        {
          this._userDataStrong = null;
          this._userDataRef = null;
        }
      }
    }

		/// <summary>
		/// Always reports false; nothing in this class tracks edits for it.
		/// </summary>
		public bool HasChanges
		{
			get
			{
				return false;
      }
    }

		public override event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				// Lock-free add. The handler is combined into a snapshot of the field, and the
				// result is published with CompareExchange only if the field still holds that
				// snapshot. Suppose another thread subscribed B between the read and the exchange.
				// CompareExchange then returns the newer delegate, the loop retries with it, and
				// neither subscription is lost.
				PropertyChangingEventHandler handler = this._propertyChanging;
				PropertyChangingEventHandler handler2;
				do
						{
							handler2 = handler;
					PropertyChangingEventHandler value2 = (PropertyChangingEventHandler)System.Delegate.Combine(handler2, value);
					handler = System.Threading.Interlocked.CompareExchange(ref this._propertyChanging, value2, handler2);
				}
				while (handler != handler2);
			}
			remove
			{
				// Same retry loop, using Delegate.Remove. Removing a handler that is not
				// subscribed leaves the list unchanged, and removing the last one leaves the field
				// null.
				PropertyChangingEventHandler handler = this._propertyChanging;
				PropertyChangingEventHandler handler2;
				do
						{
							handler2 = handler;
					PropertyChangingEventHandler value2 = (PropertyChangingEventHandler)System.Delegate.Remove(handler2, value);
					handler = System.Threading.Interlocked.CompareExchange(ref this._propertyChanging, value2, handler2);
				}
				while (handler != handler2);
			}
		}

		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				// Mirrors the PropertyChanging add loop for the PropertyChanged delegate.
				PropertyChangedEventHandler handler = this._propertyChanged;
				PropertyChangedEventHandler handler2;
				do
						{
							handler2 = handler;
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)System.Delegate.Combine(handler2, value);
					handler = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, value2, handler2);
				}
				while (handler != handler2);
			}
			remove
			{
				// Mirrors the PropertyChanging remove loop for the PropertyChanged delegate.
				PropertyChangedEventHandler handler = this._propertyChanged;
				PropertyChangedEventHandler handler2;
				do
						{
							handler2 = handler;
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)System.Delegate.Remove(handler2, value);
					handler = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, value2, handler2);
				}
				while (handler != handler2);
			}
		}

		/// <summary>
		/// Passes one shared args object whose property name is empty, so listeners are not told
		/// which property is about to change.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if (this._propertyChanging != null)
			{
				this._propertyChanging(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// Unlike SendPropertyChanging, this builds a new args object carrying the actual property
		/// name, for example "Name" or "ContainingFolder".
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if (this._propertyChanged != null)
			{
				this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

		public override string EntityKey
		{
			// Built from Name and the IsFolder flag. For example, Name "docs" with IsFolder true
			// gives "docs:True". Renaming the folder or flipping IsFolder therefore changes its
			// key.
			get { return this.Name + ":" + this.IsFolder; }
    }

		/// <summary>
		/// Public and null by default. While it is null, the loading methods add nothing, but the
		/// assigning methods still report the items of an incoming set.
		/// </summary>
		public RelationChangeHandlerBase RelationHandler = null;

    /// <summary>
    /// Weak slot behind UserData, used for non-array values.
    /// </summary>
    private System.WeakReference _userDataRef = null;
    /// <summary>
    /// Strong slot behind UserData, used only for arrays.
    /// </summary>
    private object _userDataStrong = null;
    /// <summary>
    /// Each relation has three flags. Loaded means the first read has run its loading method. The
    /// public Stale flag forces one reload on the next read. Assigned means the assigning method
    /// has already run; the setter sets it once and never clears it.
    /// </summary>
    private EntitySet<FileBackupStore2> _fileBackupStores = null;
		private bool _fileBackupStoresLoaded = false;

		/// <summary>
		/// Set by outside code to force the next FileBackupStores read to reload; that read always
		/// resets it to false.
		/// </summary>
		public bool FileBackupStoresStale = false;

		private bool _fileBackupStoresAssigned = false;

		private EntitySet<FileDataFeedAgent> _fileDataFeedAgents = null;
		private bool _fileDataFeedAgentsLoaded = false;

		public bool FileDataFeedAgentsStale = false;

		private bool _fileDataFeedAgentsAssigned = false;

		private EntitySet<FileNode> _fileNodes = null;
		private bool _fileNodesLoaded = false;

		public bool FileNodesStale = false;

		private bool _fileNodesAssigned = false;

		private EntitySet<FileNode> _extFileNodes = null;
		private bool _extFileNodesLoaded = false;

		public bool ExtFileNodesStale = false;

		private bool _extFileNodesAssigned = false;

		private EntitySet<Folder> _childFolders = null;
		private bool _childFoldersLoaded = false;

		public bool ChildFoldersStale = false;

		private bool _childFoldersAssigned = false;

		private EntitySet<FolderLink> _folderLinks = null;
		private bool _folderLinksLoaded = false;

		public bool FolderLinksStale = false;

		private bool _folderLinksAssigned = false;

		/// <summary>
		/// Cache for LinkedFolderEntries, rebuilt from FolderLinks on demand.
		/// </summary>
		private System.Collections.Generic.List<FolderEntry> _linkedFolderEntries = null;

		public bool LinkedFolderEntriesStale = false;

		private EntitySet<FolderNote2> _folderNotes = null;
		private bool _folderNotesLoaded = false;

		public bool FolderNotesStale = false;

		private bool _folderNotesAssigned = false;

		/// <summary>
		/// Cached result of the Parents getter. It stays in place until null is assigned to
		/// Parents.
		/// </summary>
		private ScriptibleEntity[] _parents = null;

		/// <summary>
		/// Cached result of the Children getter, kept until null is assigned to Children.
		/// </summary>
		private ScriptibleEntity[] _children = null;

		/// <summary>
		/// Weak link to the Folder2 produced from this folder during CopyTo, read back when the
		/// folder is reached again.
		/// </summary>
		private System.WeakReference _copyRef = null;

		public Folder()
		{
			this._containingFolderRef = null;
			this._rootFolderRef = null;
			// Each EntitySet gets add and remove callbacks, which it invokes when an item joins or
			// leaves the set. These callbacks keep the item's back-reference to this folder in
			// step.
			this._fileBackupStores = new EntitySet<FileBackupStore2>(this.AttachFileBackupStore, this.DetachFileBackupStore);
			this._fileDataFeedAgents = new EntitySet<FileDataFeedAgent>(this.AttachFileDataFeedAgent, this.DetachFileDataFeedAgent);
			this._fileNodes = new EntitySet<FileNode>(this.AttachFileNode, this.DetachFileNode);
			this._extFileNodes = new EntitySet<FileNode>(this.AttachExtFileNode, this.DetachExtFileNode);
			this._childFolders = new EntitySet<Folder>(this.AttachChildFolder, this.DetachChildFolder);
			this._folderLinks = new EntitySet<FolderLink>(this.AttachFolderLink, this.DetachFolderLink);
			this._folderNotes = new EntitySet<FolderNote2>(this.AttachFolderNote, this.DetachFolderNote);
			// Called last so that the creation hook sees all seven sets already built.
			OnCreated();
		}

		/// <summary>
		/// Serialized under the data-member name FolderID. It is part of EntityKey.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "FolderID")]
		public override string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				// String != compares values, so assigning an equal string raises no events.
				if ((this._name != value))
				{
					this.SendPropertyChanging();
					this._name = value;
					this.SendPropertyChanged("Name");
				}
      }
    }

		/// <summary>
		/// Data-member names on these properties differ from the property names; for example, Path
		/// is serialized as ParentID. Serialized data follows the attribute names.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "ParentID")]
		public override string Path
		{
			get
			{
				return this._path;
			}
			set
			{
				if ((this._path != value))
				{
					this.SendPropertyChanging();
					this._path = value;
					this.SendPropertyChanged("Path");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "RootID")]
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

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "FolderName")]
		public override string Checksum
		{
			get
			{
				return this._checksum;
			}
			set
			{
				if ((this._checksum != value))
				{
					this.SendPropertyChanging();
					this._checksum = value;
					this.SendPropertyChanged("Checksum");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsBackupRoot")]
		public override System.Nullable<bool> IsHidden
		{
			get
			{
				return this._isHidden;
			}
			set
			{
				System.Nullable<bool> value2 = this._isHidden;
				System.Nullable<bool> value3 = value;
				// Comparing values alone would miss a change between null and false, because
				// GetValueOrDefault gives false for both. The HasValue test catches that case.
				// Example: null to false has equal values but a different HasValue, so the change
				// is raised.
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._isHidden = value;
					this.SendPropertyChanged("IsHidden");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "BytesUnder")]
		public override System.Nullable<long> Size
		{
			get
			{
				return this._size;
			}
			set
			{
				System.Nullable<long> value2 = this._size;
				System.Nullable<long> value3 = value;
				// Same test for long?. Going from null to 0 counts as a change, while going from 5
				// to 5 raises nothing.
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._size = value;
					this.SendPropertyChanged("Size");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "TotalBytes")]
		public override System.Nullable<long> CompressedSize
		{
			get
			{
				return this._compressedSize;
			}
			set
			{
				System.Nullable<long> value2 = this._compressedSize;
				System.Nullable<long> value3 = value;
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._compressedSize = value;
					this.SendPropertyChanged("CompressedSize");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "FolderExists")]
		public override bool IsFolder
		{
			get
			{
				return this._isFolder;
			}
			set
			{
				// A plain bool needs only a direct inequality test.
				if ((this._isFolder != value))
				{
					this.SendPropertyChanging();
					this._isFolder = value;
					this.SendPropertyChanged("IsFolder");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "CreateTime")]
		public override System.Nullable<System.DateTime> CreatedOn
		{
			get
			{
				return this._createdOn;
			}
			set
			{
				System.Nullable<System.DateTime> value2 = this._createdOn;
				System.Nullable<System.DateTime> value3 = value;
				// HasValue is compared first, and Value is read only when both sides have one. If
				// the first test is false and the old value has one, the new one has one too, so
				// reading .Value is valid. Null to null raises nothing.
				if (((value2.HasValue != value3.HasValue) 
							|| ((value2.HasValue == true) 
										&& (value2.Value != value3.Value))))
				{
					this.SendPropertyChanging();
					this._createdOn = value;
					this.SendPropertyChanged("CreatedOn");
        }
      }
    }

		/// <summary>
		/// Serialized as VisitPriority. The setter raises events only for a different int.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "VisitPriority")]
		public override int Version
		{
			get
			{
				return this._version;
			}
			set
			{
				if ((this._version != value))
				{
					this.SendPropertyChanging();
					this._version = value;
					this.SendPropertyChanged("Version");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsArchive")]
		public override System.Nullable<bool> IsArchived
		{
			get
			{
				return this._isArchived;
			}
			set
			{
				System.Nullable<bool> value2 = this._isArchived;
				System.Nullable<bool> value3 = value;
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._isArchived = value;
					this.SendPropertyChanged("IsArchived");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsCompressed")]
		public override System.Nullable<bool> IsSystem
		{
			get
			{
				return this._isSystem;
			}
			set
			{
				System.Nullable<bool> value2 = this._isSystem;
				System.Nullable<bool> value3 = value;
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._isSystem = value;
					this.SendPropertyChanged("IsSystem");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsDevice")]
		public override System.Nullable<bool> IsTemporary
		{
			get
			{
				return this._isTemporary;
			}
			set
			{
				System.Nullable<bool> value2 = this._isTemporary;
				System.Nullable<bool> value3 = value;
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._isTemporary = value;
					this.SendPropertyChanged("IsTemporary");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsDirectory")]
		public override System.Nullable<bool> IsEncrypted
		{
			get
			{
				return this._isEncrypted;
			}
			set
			{
				System.Nullable<bool> value2 = this._isEncrypted;
				System.Nullable<bool> value3 = value;
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._isEncrypted = value;
					this.SendPropertyChanged("IsEncrypted");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsEncrypted")]
		public override System.Nullable<bool> IsCompressed
		{
			get
			{
				return this._isCompressed;
			}
			set
			{
				System.Nullable<bool> value2 = this._isCompressed;
				System.Nullable<bool> value3 = value;
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._isCompressed = value;
					this.SendPropertyChanged("IsCompressed");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsHidden")]
		public override System.Nullable<bool> IsShared
		{
			get
			{
				return this._isShared;
			}
			set
			{
				System.Nullable<bool> value2 = this._isShared;
				System.Nullable<bool> value3 = value;
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._isShared = value;
					this.SendPropertyChanged("IsShared");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsNormal")]
		public override System.Nullable<bool> IsLocked
		{
			get
			{
				return this._isLocked;
			}
			set
			{
				System.Nullable<bool> value2 = this._isLocked;
				System.Nullable<bool> value3 = value;
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._isLocked = value;
					this.SendPropertyChanged("IsLocked");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsNotContentIndexed")]
		public override System.Nullable<bool> IsVisible
		{
			get
			{
				return this._isVisible;
			}
			set
			{
				System.Nullable<bool> value2 = this._isVisible;
				System.Nullable<bool> value3 = value;
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._isVisible = value;
					this.SendPropertyChanged("IsVisible");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsOffline")]
		public override System.Nullable<bool> IsExecutable
		{
			get
			{
				return this._isExecutable;
			}
			set
			{
				System.Nullable<bool> value2 = this._isExecutable;
				System.Nullable<bool> value3 = value;
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._isExecutable = value;
					this.SendPropertyChanged("IsExecutable");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsReadOnly")]
		public override System.Nullable<bool> IsReadOnly
		{
			get
			{
				return this._isReadOnly;
			}
			set
			{
				System.Nullable<bool> value2 = this._isReadOnly;
				System.Nullable<bool> value3 = value;
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._isReadOnly = value;
					this.SendPropertyChanged("IsReadOnly");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsReparsePoint")]
		public override System.Nullable<bool> IsBackedUp
		{
			get
			{
				return this._isBackedUp;
			}
			set
			{
				System.Nullable<bool> value2 = this._isBackedUp;
				System.Nullable<bool> value3 = value;
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._isBackedUp = value;
					this.SendPropertyChanged("IsBackedUp");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsSparseFile")]
		public override System.Nullable<bool> IsIndexed
		{
			get
			{
				return this._isIndexed;
			}
			set
			{
				System.Nullable<bool> value2 = this._isIndexed;
				System.Nullable<bool> value3 = value;
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._isIndexed = value;
					this.SendPropertyChanged("IsIndexed");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsSystem")]
		public override System.Nullable<bool> IsShortcut
		{
			get
			{
				return this._isShortcut;
			}
			set
			{
				System.Nullable<bool> value2 = this._isShortcut;
				System.Nullable<bool> value3 = value;
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._isShortcut = value;
					this.SendPropertyChanged("IsShortcut");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsTemporary")]
		public override System.Nullable<bool> IsPinned
		{
			get
			{
				return this._isPinned;
			}
			set
			{
				System.Nullable<bool> value2 = this._isPinned;
				System.Nullable<bool> value3 = value;
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._isPinned = value;
					this.SendPropertyChanged("IsPinned");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "LastAccess")]
		public override System.Nullable<System.DateTime> ModifiedOn
		{
			get
			{
				return this._modifiedOn;
			}
			set
			{
				System.Nullable<System.DateTime> value2 = this._modifiedOn;
				System.Nullable<System.DateTime> value3 = value;
				if (((value2.HasValue != value3.HasValue) 
							|| ((value2.HasValue == true) 
										&& (value2.Value != value3.Value))))
				{
					this.SendPropertyChanging();
					this._modifiedOn = value;
					this.SendPropertyChanged("ModifiedOn");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "LastStay")]
		public override System.Nullable<long> AllocatedSize
		{
			get
			{
				return this._allocatedSize;
			}
			set
			{
				System.Nullable<long> value2 = this._allocatedSize;
				System.Nullable<long> value3 = value;
				if (((value2.GetValueOrDefault() != value3.GetValueOrDefault()) 
							|| (value2.HasValue != value3.HasValue)))
				{
					this.SendPropertyChanging();
					this._allocatedSize = value;
					this.SendPropertyChanged("AllocatedSize");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "LastVisit")]
		public override System.Nullable<System.DateTime> AccessedOn
		{
			get
			{
				return this._accessedOn;
			}
			set
			{
				System.Nullable<System.DateTime> value2 = this._accessedOn;
				System.Nullable<System.DateTime> value3 = value;
				if (((value2.HasValue != value3.HasValue) 
							|| ((value2.HasValue == true) 
										&& (value2.Value != value3.Value))))
				{
					this.SendPropertyChanging();
					this._accessedOn = value;
					this.SendPropertyChanged("AccessedOn");
        }
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "LastWrite")]
		public override System.Nullable<System.DateTime> DeletedOn
		{
			get
			{
				return this._deletedOn;
			}
			set
			{
				System.Nullable<System.DateTime> value2 = this._deletedOn;
				System.Nullable<System.DateTime> value3 = value;
				if (((value2.HasValue != value3.HasValue) 
							|| ((value2.HasValue == true) 
										&& (value2.Value != value3.Value))))
				{
					this.SendPropertyChanging();
					this._deletedOn = value;
					this.SendPropertyChanged("DeletedOn");
        }
      }
    }

		public Folder ContainingFolder
		{
			get
      {
        // Returns null both when no folder was set and when the weakly held folder has been
        // collected.
        return this._containingFolderRef == null ? null :
          this._containingFolderRef.Target as Folder;
      }
			set
			{
				// A change is raised when the link goes from none to a folder, from a folder to
				// none, or to a different object. The object casts force a reference comparison.
				// If the old target was collected, Target is null, so assigning any folder counts
				// as a change.
				if ((this._containingFolderRef == null && value != null) || (this._containingFolderRef != null && (
            value == null ||
            (object)(this._containingFolderRef.Target as Folder) != (object)value)))
				{
					this.SendPropertyChanging();
          // Null clears the reference entirely rather than storing a WeakReference to nothing.
          this._containingFolderRef = value == null ? null :
            new System.WeakReference(value);
          this.SendPropertyChanged("ContainingFolder");
        }
      }
    }

		public override FileEntity Parent
		{
			get
			{
				// Exposes the containing folder through the base type. It is null when unset or
				// collected.
				return this.ContainingFolder;
			}
		}

		public FolderRoot2 RootFolder
		{
			get
      {
        return this._rootFolderRef == null ? null : this._rootFolderRef.Target as FolderRoot2;
      }
      set
      {
        // Same change test as ContainingFolder, for the root. Setting the same root object again
        // raises nothing.
        if ((this._rootFolderRef == null && value != null) ||
          (this._rootFolderRef != null && (value == null ||
          (object)(this._rootFolderRef.Target as FolderRoot2) != (object)value)))
				{
					this.SendPropertyChanging();
					this._rootFolderRef = value == null ? null :
            new System.WeakReference(value);
          this.SendPropertyChanged("RootFolder");
        }
      }
    }

		public override FileEntryBase ParentFolder
		{
			get
			{
				// The base-typed ParentFolder is the root folder, not the containing folder.
				return this.RootFolder;
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "FileBackupStore")]
		public global::System.Data.Linq.EntitySet<FileBackupStore2> FileBackupStores
		{
			get
			{
				// Loaded is set before the loading method runs. A read of this property from
				// inside a handler therefore finds it loaded and does not start a second load.
				if ((this._fileBackupStoresLoaded == false))
				{
					this._fileBackupStoresLoaded = true;
					this.OnFileBackupStoresLoading(this, this._fileBackupStores, "_243820235");
        }
        else
        {
          // A Stale flag reloads into the same set, so the handler decides whether existing items
          // stay.
          if (this.FileBackupStoresStale)
          {
            this.OnFileBackupStoresLoading(
              this, this._fileBackupStores, "_243820235");
          }
        }
        // Cleared on every read, whether or not a reload ran.
        this.FileBackupStoresStale = false;
        return this._fileBackupStores;
      }
			set
			{
				// Null clears the set, which runs the detach callback for each item, and resets
				// Loaded so the next read loads again.
				if ((value == null))
				{
					this._fileBackupStoresLoaded = false;
					this._fileBackupStores.Clear();
        }
        else
        {
          // Only the first non-null assignment passes through the assigning method. Later
          // assignments go straight to Assign.
          if ((this._fileBackupStoresAssigned == false))
          {
            this._fileBackupStoresAssigned = true;
            this.OnFileBackupStoresAssigning(
              this, ref value, "_243820235");
          }
          // Assign replaces the current items with those of value, which may be the set the
          // handler swapped in. The remove and add callbacks run for the items that leave and
          // join.
          this._fileBackupStores.Assign(value);
        }
      }
    }

		/// <summary>
		/// Invoked by the EntitySet when a store joins. PropertyChanging is raised before the
		/// store's Folder is pointed at this folder.
		/// </summary>
		private void AttachFileBackupStore(FileBackupStore2 entity)
		{
      this.SendPropertyChanging();
      entity.Folder = this;
    }

		/// <summary>
		/// Invoked when a store leaves the set; it clears the store's Folder back-reference.
		/// </summary>
		private void DetachFileBackupStore(FileBackupStore2 entity)
		{
      this.SendPropertyChanging();
      entity.Folder = null;
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "FileDataFeedAgent")]
		public global::System.Data.Linq.EntitySet<FileDataFeedAgent> FileDataFeedAgents
		{
			// Same lazy-load and stale-reload flow as FileBackupStores, for feed agents.
			get
			{
				if ((this._fileDataFeedAgentsLoaded == false))
				{
					this._fileDataFeedAgentsLoaded = true;
					this.OnFileDataFeedAgentsLoading(this, this._fileDataFeedAgents, "_1495206089");
        }
        else
        {
          if (this.FileDataFeedAgentsStale)
          {
            this.OnFileDataFeedAgentsLoading(
              this, this._fileDataFeedAgents, "_1495206089");
          }
        }
        this.FileDataFeedAgentsStale = false;
        return this._fileDataFeedAgents;
      }
			// Same null-reset and one-time assigning flow as the FileBackupStores setter.
			set
			{
				if ((value == null))
				{
					this._fileDataFeedAgentsLoaded = false;
					this._fileDataFeedAgents.Clear();
        }
        else
        {
          if ((this._fileDataFeedAgentsAssigned == false))
          {
            this._fileDataFeedAgentsAssigned = true;
            this.OnFileDataFeedAgentsAssigning(
              this, ref value, "_1495206089");
          }
          this._fileDataFeedAgents.Assign(value);
        }
      }
    }

		/// <summary>
		/// Back-reference for feed agents is their Folder2 property.
		/// </summary>
		private void AttachFileDataFeedAgent(FileDataFeedAgent entity)
		{
      this.SendPropertyChanging();
      entity.Folder2 = this;
    }

		private void DetachFileDataFeedAgent(FileDataFeedAgent entity)
		{
      this.SendPropertyChanging();
      entity.Folder2 = null;
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "FileNode")]
		public global::System.Data.Linq.EntitySet<FileNode> FileNodes
		{
			// Same lazy-load and stale-reload flow as FileBackupStores, for file nodes.
			get
			{
				if ((this._fileNodesLoaded == false))
				{
					this._fileNodesLoaded = true;
					this.OnFileNodesLoading(this, this._fileNodes, "_934740415");
        }
        else
        {
          if (this.FileNodesStale)
          {
            this.OnFileNodesLoading(
              this, this._fileNodes, "_934740415");
          }
        }
        this.FileNodesStale = false;
        return this._fileNodes;
      }
			// Same null-reset and one-time assigning flow as the FileBackupStores setter.
			set
			{
				if ((value == null))
				{
					this._fileNodesLoaded = false;
					this._fileNodes.Clear();
        }
        else
        {
          if ((this._fileNodesAssigned == false))
          {
            this._fileNodesAssigned = true;
            this.OnFileNodesAssigning(
              this, ref value, "_934740415");
          }
          this._fileNodes.Assign(value);
        }
      }
    }

		/// <summary>
		/// A node joining FileNodes gets this folder as its Directory.
		/// </summary>
		private void AttachFileNode(FileNode entity)
		{
      this.SendPropertyChanging();
      entity.Directory = this;
    }

		private void DetachFileNode(FileNode entity)
		{
      this.SendPropertyChanging();
      entity.Directory = null;
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "Ext_FileNode")]
		public global::System.Data.Linq.EntitySet<FileNode> ExtFileNodes
		{
			// Same lazy-load and stale-reload flow as FileBackupStores, but loading can be vetoed
			// by ExtFileNodeFilter.
			get
			{
				if ((this._extFileNodesLoaded == false))
				{
					this._extFileNodesLoaded = true;
					this.OnExtFileNodesLoading(this, this._extFileNodes, "__1219775200");
        }
        else
        {
          if (this.ExtFileNodesStale)
          {
            this.OnExtFileNodesLoading(
              this, this._extFileNodes, "__1219775200");
          }
        }
        this.ExtFileNodesStale = false;
        return this._extFileNodes;
      }
			// Same null-reset and one-time assigning flow as the FileBackupStores setter.
			set
			{
				if ((value == null))
				{
					this._extFileNodesLoaded = false;
					this._extFileNodes.Clear();
        }
        else
        {
          if ((this._extFileNodesAssigned == false))
          {
            this._extFileNodesAssigned = true;
            this.OnExtFileNodesAssigning(
              this, ref value, "__1219775200");
          }
          this._extFileNodes.Assign(value);
        }
      }
    }

		/// <summary>
		/// Only raises PropertyChanging. Unlike AttachFileNode, it does not set the node's
		/// Directory, so a node in both sets keeps the Directory given by FileNodes.
		/// </summary>
		private void AttachExtFileNode(FileNode entity)
		{
      this.SendPropertyChanging();
    }

		/// <summary>
		/// Likewise leaves the node's Directory untouched on removal.
		/// </summary>
		private void DetachExtFileNode(FileNode entity)
		{
      this.SendPropertyChanging();
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "Folder")]
		public global::System.Data.Linq.EntitySet<Folder> ChildFolders
		{
			// Same lazy-load and stale-reload flow as FileBackupStores, for child folders.
			get
			{
				if ((this._childFoldersLoaded == false))
				{
					this._childFoldersLoaded = true;
					this.OnChildFoldersLoading(this, this._childFolders, "__963080342");
        }
        else
        {
          if (this.ChildFoldersStale)
          {
            this.OnChildFoldersLoading(
              this, this._childFolders, "__963080342");
          }
        }
        this.ChildFoldersStale = false;
        return this._childFolders;
      }
			// Same null-reset and one-time assigning flow as the FileBackupStores setter.
			set
			{
				if ((value == null))
				{
					this._childFoldersLoaded = false;
					this._childFolders.Clear();
        }
        else
        {
          if ((this._childFoldersAssigned == false))
          {
            this._childFoldersAssigned = true;
            this.OnChildFoldersAssigning(
              this, ref value, "__963080342");
          }
          this._childFolders.Assign(value);
        }
      }
    }

		/// <summary>
		/// Sets the child's weak ContainingFolder link, which the child's Parents getter and
		/// DetachFromParents read.
		/// </summary>
		private void AttachChildFolder(Folder entity)
		{
      this.SendPropertyChanging();
      entity.ContainingFolder = this;
    }

		/// <summary>
		/// Clearing the child's link here is what lets DetachFromParents rely on
		/// ChildFolders.Remove.
		/// </summary>
		private void DetachChildFolder(Folder entity)
		{
      this.SendPropertyChanging();
      entity.ContainingFolder = null;
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "FolderLink")]
		public global::System.Data.Linq.EntitySet<FolderLink> FolderLinks
		{
			// Same lazy-load and stale-reload flow as FileBackupStores, for folder links.
			get
			{
				if ((this._folderLinksLoaded == false))
				{
					this._folderLinksLoaded = true;
					this.OnFolderLinksLoading(this, this._folderLinks, "__485461617");
        }
        else
        {
          if (this.FolderLinksStale)
          {
            this.OnFolderLinksLoading(
              this, this._folderLinks, "__485461617");
          }
        }
        this.FolderLinksStale = false;
        return this._folderLinks;
      }
			// Same null-reset and one-time assigning flow as the FileBackupStores setter.
			set
			{
				if ((value == null))
				{
					this._folderLinksLoaded = false;
					this._folderLinks.Clear();
        }
        else
        {
          if ((this._folderLinksAssigned == false))
          {
            this._folderLinksAssigned = true;
            this.OnFolderLinksAssigning(
              this, ref value, "__485461617");
          }
          this._folderLinks.Assign(value);
        }
      }
    }

		private void AttachFolderLink(FolderLink entity)
		{
      this.SendPropertyChanging();
      entity.Folder = this;
    }

		private void DetachFolderLink(FolderLink entity)
		{
      this.SendPropertyChanging();
      entity.Folder = null;
    }

		public System.Collections.Generic.List<FolderEntry> LinkedFolderEntries
		{
			get
			{
        // The cache is rebuilt when it was never built, when the number of links differs from the
        // cached count, or when LinkedFolderEntriesStale is set. Each check reads FolderLinks,
        // which may trigger its first load.
        if (this._linkedFolderEntries == null || (this.FolderLinks != null &&
            this.FolderLinks.Count != this._linkedFolderEntries.Count) || this.LinkedFolderEntriesStale) {
          this._linkedFolderEntries = new List<FolderEntry>();
          if (this.FolderLinks != null) {
						// Marking the links stale makes the FolderLinks read in the foreach reload
						// them once before iterating. That read also clears the flag again.
						this.FolderLinksStale = true;
            foreach (FolderLink n in
                this.FolderLinks) {
              // Links whose Entry is null, or that are marked deleted, are skipped. For example,
              // three links with one deleted give two entries.
              if (n.Entry != null && !n.IsDeleted)
								this._linkedFolderEntries.Add(n.Entry);
            }
          }
          this.LinkedFolderEntriesStale = false;
				}
				return this._linkedFolderEntries;
      }
			set
			{
				// Only null has an effect: it drops the cache so the next read rebuilds it. A
				// non-null value is ignored.
				if (value == null) this._linkedFolderEntries = null;
      }
    }

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "FolderNote")]
		public global::System.Data.Linq.EntitySet<FolderNote2> FolderNotes
		{
			// Same lazy-load and stale-reload flow as FileBackupStores, for folder notes.
			get
			{
				if ((this._folderNotesLoaded == false))
				{
					this._folderNotesLoaded = true;
					this.OnFolderNotesLoading(this, this._folderNotes, "__1803334596");
        }
        else
        {
          if (this.FolderNotesStale)
          {
            this.OnFolderNotesLoading(
              this, this._folderNotes, "__1803334596");
          }
        }
        this.FolderNotesStale = false;
        return this._folderNotes;
      }
			// Same null-reset and one-time assigning flow as the FileBackupStores setter.
			set
			{
				if ((value == null))
				{
					this._folderNotesLoaded = false;
					this._folderNotes.Clear();
        }
        else
        {
          if ((this._folderNotesAssigned == false))
          {
            this._folderNotesAssigned = true;
            this.OnFolderNotesAssigning(
              this, ref value, "__1803334596");
          }
          this._folderNotes.Assign(value);
        }
      }
    }

		private void AttachFolderNote(FolderNote2 entity)
		{
      this.SendPropertyChanging();
      entity.Folder = this;
    }

		private void DetachFolderNote(FolderNote2 entity)
		{
      this.SendPropertyChanging();
      entity.Folder = null;
    }

		public override ScriptibleEntity[] Parents
		{
			get
			{
				// Built once, with the containing folder first and then the root, giving zero to
				// two entries. The array is not refreshed when those links change; assign null to
				// force a rebuild.
				if ((this._parents == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> temp =
            new System.Collections.Generic.List<ScriptibleEntity>();
          if (this.ContainingFolder != null)
            temp.Add(
              (ScriptibleEntity)this.ContainingFolder);
          if (this.RootFolder != null)
            temp.Add(
              (ScriptibleEntity)this.RootFolder);
          this._parents = temp.ToArray();
        }
        return this._parents;
      }
			set
			{
				if ((value == null))
				{
					this._parents = null;
        }
      }
    }

		public override ScriptibleEntity[] Children
		{
			get
			{
				// Reading each set here triggers its lazy load. Items appear in a fixed order:
				// backup stores, feed agents, file nodes, ext file nodes, child folders, links,
				// then notes. A node held by both node sets appears twice.
				if ((this._children == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> temp =
						new System.Collections.Generic.List<ScriptibleEntity>();
					foreach (FileBackupStore2 __t in this.FileBackupStores)
						temp.Add((ScriptibleEntity)__t);
					foreach (FileDataFeedAgent _t in
							this.FileDataFeedAgents)
						temp.Add((ScriptibleEntity)_t);
					foreach (FileNode __t in
							this.FileNodes)
						temp.Add((ScriptibleEntity)__t);
					foreach (FileNode __t in
							this.ExtFileNodes)
						temp.Add((ScriptibleEntity)__t);
					foreach (Folder __t in this.ChildFolders)
						temp.Add((ScriptibleEntity)__t);
					foreach (FolderLink __t in this.FolderLinks)
						temp.Add((ScriptibleEntity)__t);
					foreach (FolderNote2 __t in this.FolderNotes)
						temp.Add((ScriptibleEntity)__t);
					this._children = temp.ToArray();
				}
				return this._children;
      }
			set
			{
				// Only null is honoured; it drops the cache so the next read rebuilds it from the
				// current sets.
				if ((value == null))
				{
					this._children = null;
        }
      }
    }

		public override void DetachFromParents()
		{
      // The parent is captured first because removing this folder from the parent's ChildFolders
      // runs DetachChildFolder, which already sets ContainingFolder to null.
      Folder containingFolder = this.ContainingFolder;
      if (containingFolder != null) containingFolder.ChildFolders.Remove(this);
      // Clears the link even when the captured parent was null, in which case no event is raised.
      this.ContainingFolder = null;
      // The root is captured and cleared the same way, through the root's Folders collection.
      FolderRoot2 rootFolder = this.RootFolder;
      if (rootFolder != null) rootFolder.Folders.Remove(this);
      this.RootFolder = null;
    }

		public Folder2 Copy
		{
			get
			{
				// Weakly held, so the copy can be collected. CopyTo reads this to reuse a folder
				// copy already made through another parent.
				return this._copyRef == null ? null : this._copyRef.Target as Folder2;
      }
			set
			{
				// Null is accepted: the new WeakReference then has a null Target and the getter
				// returns null.
				this._copyRef = new System.WeakReference(value);
      }
    }

		public Folder2 CreateCopy(FileSystemVShellDataContext
				context, bool keepAttached)
		{
			// Creates an empty Folder2 and fills it through CopyTo. Child folders recurse back
			// into this method, so a whole subtree is copied.
			Folder2 copy = new Folder2();
      this.CopyTo(
        context, copy, keepAttached);
      return copy;
    }

		public void CopyTo(FileSystemVShellDataContext
				context, Folder2 target, bool keepAttached)
		{
			// Base state is copied before the scalar properties and relations.
			this.CopyBaseStateTo(target);
			target.Name = this.Name;
			target.Path = this.Path;
			target.Description = this.Description;
			target.Checksum = this.Checksum;
			target.IsHidden = this.IsHidden;
			target.Size = this.Size;
			target.CompressedSize = this.CompressedSize;
			target.IsFolder = this.IsFolder;
			target.CreatedOn = this.CreatedOn;
			target.Version = this.Version;
			target.IsArchived = this.IsArchived;
			target.IsSystem = this.IsSystem;
			target.IsTemporary = this.IsTemporary;
			target.IsEncrypted = this.IsEncrypted;
			target.IsCompressed = this.IsCompressed;
			target.IsShared = this.IsShared;
			target.IsLocked = this.IsLocked;
			target.IsVisible = this.IsVisible;
			target.IsExecutable = this.IsExecutable;
			target.IsReadOnly = this.IsReadOnly;
			target.IsBackedUp = this.IsBackedUp;
			target.IsIndexed = this.IsIndexed;
			target.IsShortcut = this.IsShortcut;
			target.IsPinned = this.IsPinned;
			target.ModifiedOn = this.ModifiedOn;
			target.AllocatedSize = this.AllocatedSize;
			target.AccessedOn = this.AccessedOn;
			target.DeletedOn = this.DeletedOn;
			// Iterates a snapshot, because DetachFromParents can remove the item from this very
			// set while the loop is running.
			foreach (FileBackupStore2 __t in this.FileBackupStores.ToArray())
      {
        FileBackupStore temp;
				// IsVisited memoizes the copy. An item reached through several parents is copied
				// once, and the cached copy is added to each target. For example, a store with two
				// parents is copied on its first visit and reused on its second.
				if (!__t.IsVisited)
				{
					temp = __t.CreateCopy(context,
              keepAttached);
          __t.CopyTarget = temp;
          __t.IsVisited = true;
        }
        else temp = __t.CopyTarget;
        target.Files.Add(temp);
				// Each related entity counts its own visits. When keepAttached is false, it is
				// detached as soon as its count equals the number of its own parents.
				__t.visitCount++;
				// With two parents, the first visit leaves the count at 1 and the item attached.
				// The second visit makes it 2, which equals Parents.Length, so with keepAttached
				// false the item detaches.
				if ((keepAttached == false) 
						&& (__t.visitCount == __t.Parents.Length)) __t.DetachFromParents();
      }
      foreach (FileDataFeedAgent _t in
          this.FileDataFeedAgents.ToArray())
      {
        ShareRecord temp;
				if (!_t.IsVisited)
				{
					// Feed agents produce a ShareRecord through CreateRecord and cache it in
					// AgentRecord, and it is added to the target's OtherItems.
					temp = _t.CreateRecord(context,
              keepAttached);
          _t.AgentRecord = temp;
          _t.IsVisited = true;
        }
        else temp = _t.AgentRecord;
        target.OtherItems.Add(temp);
				_t.visitCount++;
				if ((keepAttached == false) 
						&& (_t.visitCount == _t.Parents.Length)) _t.DetachFromParents();
      }
      foreach (FileNode __t in
          this.FileNodes.ToArray())
      {
        PermissionRecord temp;
				if (!__t.IsVisited)
				{
					// File nodes produce a PermissionRecord cached in OwnerRecord, and it is added
					// to the target's Mappings.
					temp =
              __t.CreateRecord(context, keepAttached);
          __t.OwnerRecord = temp;
          __t.IsVisited = true;
        }
        else temp = __t.OwnerRecord;
        target.Mappings.Add(temp);
				__t.visitCount++;
				if ((keepAttached == false) 
						&& (__t.visitCount == __t.Parents.Length)) __t.DetachFromParents();
      }
      foreach (Folder _t in
          this.ChildFolders.ToArray())
      {
        Folder2 temp;
				if (!_t.IsVisited)
				{
					// Child folders recurse into CreateCopy, and the weak Copy link serves as the
					// memo for later visits.
					temp = _t.CreateCopy(context,
              keepAttached);
          _t.Copy = temp;
          _t.IsVisited = true;
        }
        else temp = _t.Copy;
        target.ChildFolders.Add(temp);
				_t.visitCount++;
				if ((keepAttached == false) 
						&& (_t.visitCount == _t.Parents.Length)) _t.DetachFromParents();
      }
      foreach (FolderLink __t in this.FolderLinks.ToArray())
      {
        NoteRecord temp;
				if (!__t.IsVisited)
				{
					// Folder links produce a NoteRecord cached in CopyCache, and it is added to
					// the target's OwnedItems.
					temp =
              __t.CreateCopy(context, keepAttached);
          __t.CopyCache = temp;
          __t.IsVisited = true;
        }
        else temp = __t.CopyCache;
        target.OwnedItems.Add(temp);
				__t.visitCount++;
				if ((keepAttached == false) 
						&& (__t.visitCount == __t.Parents.Length)) __t.DetachFromParents();
      }
      foreach (FolderNote2 __t in this.FolderNotes.ToArray())
      {
        FolderNote temp;
				if (!__t.IsVisited)
				{
					// Folder notes produce a FolderNote cached in CopyCache, and it is added to
					// the target's ExtraItems.
					temp =
              __t.CreateCopy(context, keepAttached);
          __t.CopyCache = temp;
          __t.IsVisited = true;
        }
        else temp = __t.CopyCache;
        target.ExtraItems.Add(temp);
				__t.visitCount++;
				if ((keepAttached == false) 
						&& (__t.visitCount == __t.Parents.Length)) __t.DetachFromParents();
      }
      // The copy goes into the context's VersionTable only after all its relation sets have been
      // filled.
      context.VersionTable.Attach(target);
		}

		/// <summary>
		/// Static, so one filter applies to every Folder. Null means no filtering. The filter is
		/// called with the folder whose ExtFileNodes are loading.
		/// </summary>
		public static OnFolderRelationFiltering ExtFileNodeFilter = null;

    /// <summary>
    /// One shared instance, reused by every SendPropertyChanging call on every folder.
    /// </summary>
    private static PropertyChangingEventArgs emptyChangingEventArgs =
            new PropertyChangingEventArgs(string.Empty);
  }
}
