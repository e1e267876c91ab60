/*
 * Represents a file entry as a change-notifying data entity: each scalar property raises a
 * changing event before and a changed event after storing a new value, and only when that value
 * differs. Five child collections are EntitySets whose attach and detach callbacks set or clear
 * the child's back reference to this node, and whose getters run a load hook through the optional
 * Handler on first read or when a preload flag is set. LinkedNodes and Labels are cached
 * projections over two of these sets, and Parents and Children are cached arrays built from the
 * directory and all five sets. CopyTo builds a PermissionRecord from this node, copying shared
 * children once through per-item visited flags and optionally detaching them, then hands the
 * record to the data context.
 */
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

	[DataContract (Name = "FileNode")]
	public partial class FileNode : FileRecordBase2, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Optional hook object consulted by every load and assign hook below. While it is null,
		/// the load hooks raise nothing, because the list of items to raise stays empty.
		/// </summary>
		public ChangeHandlerBase9 Handler = null;
		
		/// <summary>
		/// One shared instance is passed by every RaisePropertyChanging call, so listeners of
		/// PropertyChanging always receive an empty property name and cannot tell which property is
		/// about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Held weakly, so this node does not keep its folder alive; once the folder is collected,
		/// Directory reads as null.
		/// </summary>
		private WeakReference _Directory;
		
		private string _FileName;
		
		private string _FilePath;
		
		private string _FileType;
		
		private long _FileSize;
		
		private string _FileOwner;
		
		private System.Nullable<bool> _IsHidden;
		
		private System.Nullable<bool> _IsArchived;
		
		private string _Comment;
		
		private System.Nullable<System.DateTime> _CreatedDate;
		
		private System.Nullable<bool> _IsSystem;
		
		private bool _IsFavorite;
		
		private bool _IsReadOnly;
		
		private int _Priority;
		
		private System.Nullable<bool> _IsShared;
		
		private System.Nullable<bool> _IsLocked;
		
		private System.Nullable<bool> _IsPinned;
		
		private System.Nullable<bool> _IsIndexed;
		
		private System.Nullable<bool> _IsEncrypted;
		
		private System.Nullable<bool> _IsCompressed;
		
		private System.Nullable<bool> _IsSynced;
		
		private System.Nullable<bool> _IsBackedUp;
		
		private System.Nullable<bool> _IsVerified;
		
		private System.Nullable<bool> _IsTrashed;
		
		private System.Nullable<bool> _IsExported;
		
		private System.Nullable<bool> _IsImported;
		
		private System.Nullable<System.DateTime> _ModifiedDate;
		
		private System.Nullable<long> _Revision;
		
		private System.Nullable<System.DateTime> _AccessedDate;
		
		private System.Nullable<System.DateTime> _ExpiryDate;
		
		/// <summary>
		/// UserData storage: non-array objects are held only through this weak reference, while
		/// arrays are held strongly in the next field.
		/// </summary>
		private WeakReference _UserDataRef;
		
		private object _UserDataArray;
		
		/// <summary>
		/// Each EntitySet is created in the constructor with attach and detach callbacks; the
		/// _loaded flag marks whether the getter has run the load hook, the preload flag asks the
		/// getter to run it again once, and the _collection_loaded flag marks whether the setter
		/// has run the assign hook.
		/// </summary>
		private EntitySet<FileBackup> _FileBackup_FileID;
		
		/// <summary>
		/// Cache behind LinkedNodes; rebuilt by its getter and dropped by assigning null to
		/// LinkedNodes.
		/// </summary>
		private List<FileNode> fileNodes;
		
		/// <summary>
		/// Setting this true makes the next LinkedNodes read rebuild the cache; the getter resets
		/// it to false after rebuilding.
		/// </summary>
		public bool linkedNodesInvalidated;
		
		private bool _FileBackup_FileID_loaded;

		public bool preload_FileBackup_FileID;

		private bool _FileBackup_FileID_collection_loaded;
		
		private EntitySet<FileBackup> _FileBackup_SavedFileID;
		
		private bool _FileBackup_SavedFileID_loaded;

		public bool preload_FileBackup_SavedFileID;

		private bool _FileBackup_SavedFileID_collection_loaded;
		
		private EntitySet<FileLink> _FileLink;
		
		/// <summary>
		/// Cache behind Labels, built from the Tags set in the same way fileNodes is built from
		/// FileLinks.
		/// </summary>
		private List<FolderEntry> labels;
		
		/// <summary>
		/// Setting this true makes the next Labels read rebuild the list; the getter clears it
		/// afterwards.
		/// </summary>
		public bool labelsInvalidated;
		
		private bool _FileLink_loaded;

		public bool preload_FileLink;

		private bool _FileLink_collection_loaded;
		
		private EntitySet<FileDataStream> _FileNodeDataStream;
		
		private bool _FileNodeDataStream_loaded;

		public bool preload_FileNodeDataStream;

		private bool _FileNodeDataStream_collection_loaded;
		
		private EntitySet<FileNote2> _FileNote;
		
		private bool _FileNote_loaded;

		public bool preload_FileNote;

		private bool _FileNote_collection_loaded;
		
		/// <summary>
		/// Caches for the Parents and Children arrays; once built they are returned unchanged until
		/// null is assigned through the property.
		/// </summary>
		private ScriptibleEntity[] parents;
		
		private ScriptibleEntity[] children;

		/// <summary>
		/// Weakly held record returned by OwnerRecord.
		/// </summary>
		private WeakReference _OwnerRecord;
		
		public FileNode()
		{
			// The callbacks passed here run when an entity is added to or removed from the set,
			// keeping each child's reference back to this node in step with set membership.
			this._FileBackup_FileID = new EntitySet<FileBackup>(new Action<FileBackup>(this._FileBackup_FileID_Attach), new Action<FileBackup>(this._FileBackup_FileID_Detach));
			this._FileBackup_SavedFileID = new EntitySet<FileBackup>(new Action<FileBackup>(this._FileBackup_SavedFileID_Attach), new Action<FileBackup>(this._FileBackup_SavedFileID_Detach));
			this._FileLink = new EntitySet<FileLink>(new Action<FileLink>(this._FileLink_Attach), new Action<FileLink>(this._FileLink_Detach));
			this._FileNodeDataStream = new EntitySet<FileDataStream>(new Action<FileDataStream>(this._FileNodeDataStream_Attach), new Action<FileDataStream>(this._FileNodeDataStream_Detach));
			this._FileNote = new EntitySet<FileNote2>(new Action<FileNote2>(this._FileNote_Attach), new Action<FileNote2>(this._FileNote_Detach));
			// Runs last, after all five sets exist, so whatever RaiseRecordType02Single does with
			// this node can read its collections.
			OnCreated();
		}
		
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType02Single(this);
		}
		
		/// <summary>
		/// Load hook for the FileLinks set. The Handler gets the current set and an empty list to
		/// fill; only the items it puts into that list are passed to RaiseSectorBatch and then have
		/// IsDataInitializing cleared. With no Handler, or a Handler that adds nothing, the call
		/// has no effect on the items.
		/// </summary>
		private void _FileBackup_FileID_Attach(ScriptibleEntity sender, EntitySet<FileBackup> targetSet, string source)
		{
			List<FileBackup> winnowedItems = new System.Collections.Generic.List<FileBackup>();
			HandlingResult winnowActionType = HandlingResult.UnHandled;            
			if (Handler != null)
			{
				Handler.OnFileBackupsLoading(this, targetSet, winnowedItems, ref winnowActionType);
			}
            
			if (HandlingResult.Handled != winnowActionType)
			{
				var cachedItems = new List<FileBackup>(targetSet);
			}
			
			// An empty list means nothing to raise, so the event call and the flag reset are both
			// skipped.
			if (winnowedItems.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseSectorBatch(sender, winnowedItems, source, out handled);

				foreach(FileBackup item in winnowedItems)
				{
					// Cleared only after RaiseSectorBatch returns, so code run by that call still
					// sees the items as initializing.
					item.IsDataInitializing = false;
				}
			}
		}
		
		/// <summary>
		/// Assign hook used by the FileLinks setter. The incoming set is snapshotted first; the
		/// Handler may replace the set through ref and edit the snapshot list, and whichever list
		/// RaiseSectorBatchRef leaves in cachedItems is the one whose items have IsDataInitializing
		/// cleared.
		/// </summary>
		private void _FileBackup_FileID_Attach(ScriptibleEntity sender, ref EntitySet<FileBackup> targetSet, string source)
		{
			// Taken before the Handler runs, so replacing targetSet inside the Handler does not
			// change which items are raised; only edits to this list do.
			List<FileBackup> cachedItems = targetSet.ToList();
			HandlingResult actionType = HandlingResult.UnHandled;
			
			if (Handler != null) Handler.OnFileBackupsAssigning(this, ref targetSet, cachedItems, ref actionType);
            
			if (HandlingResult.Handled != actionType)
			{
				var deferLoadCollection = new System.Collections.Generic.List<FileBackup>(targetSet);
			}
			
			// An empty incoming set skips raising, so assigning an empty collection only reaches
			// the Handler.
			if (cachedItems.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseSectorBatchRef(sender, ref cachedItems, source, out handled);
				foreach(FileBackup item in cachedItems)
				{
					item.IsDataInitializing = false;
				}
			}
		}
		
		/// <summary>
		/// Load hook for BackLinks; same flow as the FileLinks load hook, but the Handler is asked
		/// through OnFileBackupsLoaded.
		/// </summary>
		private void _FileBackup_SavedFileID_Attach(ScriptibleEntity sender, EntitySet<FileBackup> targetSet, string source)
		{
			List<FileBackup> winnowedItems = new System.Collections.Generic.List<FileBackup>();
			HandlingResult winnowActionType = HandlingResult.UnHandled;            
			if (Handler != null)
			{
				Handler.OnFileBackupsLoaded(this, targetSet, winnowedItems, ref winnowActionType);
			}
            
			if (HandlingResult.Handled != winnowActionType)
			{
				var cachedItems = new List<FileBackup>(targetSet);
			}
			
			if (winnowedItems.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseSectorBatch(sender, winnowedItems, source, out handled);

				foreach(FileBackup item in winnowedItems)
				{
					item.IsDataInitializing = false;
				}
			}
		}
		
		/// <summary>
		/// Assign hook for BackLinks; same flow as the FileLinks assign hook, with
		/// OnFileBackupsLoadedAssigning as the Handler call.
		/// </summary>
		private void _FileBackup_SavedFileID_Attach(ScriptibleEntity sender, ref EntitySet<FileBackup> targetSet, string source)
		{
			List<FileBackup> cachedItems = targetSet.ToList();
			HandlingResult actionType = HandlingResult.UnHandled;
			
			if (Handler != null) Handler.OnFileBackupsLoadedAssigning(this, ref targetSet, cachedItems, ref actionType);
            
			if (HandlingResult.Handled != actionType)
			{
				var deferLoadCollection = new System.Collections.Generic.List<FileBackup>(targetSet);
			}
			
			if (cachedItems.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseSectorBatchRef(sender, ref cachedItems, source, out handled);
				foreach(FileBackup item in cachedItems)
				{
					item.IsDataInitializing = false;
				}
			}
		}
		
		/// <summary>
		/// Load hook for Tags; the items the Handler selects are raised through
		/// NotifySelectedRecords35 instead of RaiseSectorBatch.
		/// </summary>
		private void _FileLink_Attach(ScriptibleEntity sender, EntitySet<FileLink> targetSet, string source)
		{
			List<FileLink> winnowedItems = new System.Collections.Generic.List<FileLink>();
			HandlingResult winnowActionType = HandlingResult.UnHandled;            
			if (Handler != null)
			{
				Handler.OnFileRecordsLoading(this, targetSet, winnowedItems, ref winnowActionType);
			}
            
			if (HandlingResult.Handled != winnowActionType)
			{
				var cachedItems = new List<FileLink>(targetSet);
			}
			
			if (winnowedItems.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecords35(sender, winnowedItems, source, out handled);

				foreach(FileLink item in winnowedItems)
				{
					item.IsDataInitializing = false;
				}
			}
		}
		
		/// <summary>
		/// Assign hook for Tags, raising the snapshot through NotifySelectedRecordsByRef35.
		/// </summary>
		private void _FileLink_Attach(ScriptibleEntity sender, ref EntitySet<FileLink> targetSet, string source)
		{
			List<FileLink> cachedItems = targetSet.ToList();
			HandlingResult actionType = HandlingResult.UnHandled;
			
			if (Handler != null) Handler.OnFileRecordsAssigning(this, ref targetSet, cachedItems, ref actionType);
            
			if (HandlingResult.Handled != actionType)
			{
				var deferLoadCollection = new System.Collections.Generic.List<FileLink>(targetSet);
			}
			
			if (cachedItems.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecordsByRef35(sender, ref cachedItems, source, out handled);
				foreach(FileLink item in cachedItems)
				{
					item.IsDataInitializing = false;
				}
			}
		}
		
		/// <summary>
		/// Load hook for Shares; selected items go to RaiseRecordType04List.
		/// </summary>
		private void _FileNodeDataStream_Attach(ScriptibleEntity sender, EntitySet<FileDataStream> targetSet, string source)
		{
			List<FileDataStream> winnowedItems = new System.Collections.Generic.List<FileDataStream>();
			HandlingResult winnowActionType = HandlingResult.UnHandled;            
			if (Handler != null)
			{
				Handler.OnFolderRecordsLoading(this, targetSet, winnowedItems, ref winnowActionType);
			}
            
			if (HandlingResult.Handled != winnowActionType)
			{
				var cachedItems = new List<FileDataStream>(targetSet);
			}
			
			if (winnowedItems.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType04List(sender, winnowedItems, source, out handled);

				foreach(FileDataStream item in winnowedItems)
				{
					item.IsDataInitializing = false;
				}
			}
		}
		
		/// <summary>
		/// Assign hook for Shares, raising the snapshot through RaiseRecordType04RefList.
		/// </summary>
		private void _FileNodeDataStream_Attach(ScriptibleEntity sender, ref EntitySet<FileDataStream> targetSet, string source)
		{
			List<FileDataStream> cachedItems = targetSet.ToList();
			HandlingResult actionType = HandlingResult.UnHandled;
			
			if (Handler != null) Handler.OnFolderRecordsAssigning(this, ref targetSet, cachedItems, ref actionType);
            
			if (HandlingResult.Handled != actionType)
			{
				var deferLoadCollection = new System.Collections.Generic.List<FileDataStream>(targetSet);
			}
			
			if (cachedItems.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType04RefList(sender, ref cachedItems, source, out handled);
				foreach(FileDataStream item in cachedItems)
				{
					item.IsDataInitializing = false;
				}
			}
		}
		
		/// <summary>
		/// Load hook for Versions; selected items go to RaiseRecordType06List.
		/// </summary>
		private void _FileNote_Attach(ScriptibleEntity sender, EntitySet<FileNote2> targetSet, string source)
		{
			List<FileNote2> winnowedItems = new System.Collections.Generic.List<FileNote2>();
			HandlingResult winnowActionType = HandlingResult.UnHandled;            
			if (Handler != null)
			{
				Handler.OnStoreRecordsLoading(this, targetSet, winnowedItems, ref winnowActionType);
			}
            
			if (HandlingResult.Handled != winnowActionType)
			{
				var cachedItems = new List<FileNote2>(targetSet);
			}
			
			if (winnowedItems.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType06List(sender, winnowedItems, source, out handled);

				foreach(FileNote2 item in winnowedItems)
				{
					item.IsDataInitializing = false;
				}
			}
		}
		
		/// <summary>
		/// Assign hook for Versions, raising the snapshot through RaiseRecordType06RefList.
		/// </summary>
		private void _FileNote_Attach(ScriptibleEntity sender, ref EntitySet<FileNote2> targetSet, string source)
		{
			List<FileNote2> cachedItems = targetSet.ToList();
			HandlingResult actionType = HandlingResult.UnHandled;
			
			if (Handler != null) Handler.OnStoreRecordsAssigning(this, ref targetSet, cachedItems, ref actionType);
            
			if (HandlingResult.Handled != actionType)
			{
				var deferLoadCollection = new System.Collections.Generic.List<FileNote2>(targetSet);
			}
			
			if (cachedItems.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.RaiseRecordType06RefList(sender, ref cachedItems, source, out handled);
				foreach(FileNote2 item in cachedItems)
				{
					item.IsDataInitializing = false;
				}
			}
		}

		/// <summary>
		/// Arrays are kept strongly and everything else weakly. Storing an int[] keeps it alive as
		/// long as this node; storing a non-array object clears any held array and keeps only a
		/// weak reference, so a later read may return null once that object is collected.
		/// </summary>
		public object UserData
		{
			get
			{
				// A held array takes priority over the weak reference, since storing an array
				// leaves the previous weak reference in place.
				if (_UserDataArray != null)
					return _UserDataArray;
				else
					return _UserDataRef == null ? null : _UserDataRef.Target;
			}
			set
			{
				if (value != null)
				{
					if (value.GetType().IsArray)
						_UserDataArray = value;
					else
					{
						_UserDataArray = null;
						_UserDataRef = new WeakReference(value);
					}
				}
				else
				{
					// Null drops both stores, so the next read returns null.
					_UserDataArray = null;
					_UserDataRef = null;
				}
			}
		}
		
		public bool IsSyncPending
		{
			get
			{
				// Constant false; nothing in this class sets a pending state.
				return false;
			}
		}

		#region INotifyPropertyChanging Members
		/// <summary>
		/// Overrides the base event, so handlers attached through a base-typed reference are raised
		/// here by RaisePropertyChanging.
		/// </summary>
		public override event PropertyChangingEventHandler PropertyChanging;        
		#endregion
		
		#region INotifyPropertyChanged Members
		public override event PropertyChangedEventHandler PropertyChanged;        
		#endregion
		
		/// <summary>
		/// Called by every setter and every attach or detach callback before the change is applied.
		/// </summary>
		protected virtual void RaisePropertyChanging()
		{
			if((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new event args object is built on each call, carrying the property name that the
		/// setter passes in.
		/// </summary>
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Uses FileName as the key; reading it while FileName is null throws a
		/// NullReferenceException from the ToString call.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				return FileName.ToString();
			}
		}

		/// <summary>
		/// Every scalar property below follows this pattern: the setter compares with the stored
		/// value, and only when they differ raises the changing event, stores the value, then
		/// raises the changed event with the property's own name. The DataMember name sets the
		/// serialized element name, which here differs from the property name.
		/// </summary>
		[DataMember(Name = "FileID")]
		public override string FileName
		{
			get
			{
				return this._FileName;
			}
			set
			{
				if ((this._FileName != value))
				{
					this.RaisePropertyChanging();
					this._FileName = value;
					this.RaisePropertyChanged("FileName");
				}
			}
		}
		
		/// <summary>
		/// ?Foreign key for identifing Directory in which it exists
		/// </summary>
		[DataMember(Name = "DirectoryID")]
		public override string FilePath
		{
			get
			{
				return this._FilePath;
			}
			// String comparison here is by value, so assigning an equal string built elsewhere
			// raises no events.
			set
			{
				if ((this._FilePath != value))
				{
					this.RaisePropertyChanging();
					this._FilePath = value;
					this.RaisePropertyChanged("FilePath");
				}
			}
		}
		
		/// <summary>
		/// ?Name of file
		/// </summary>
		[DataMember(Name = "NameOfFile")]
		public override string FileType
		{
			get
			{
				return this._FileType;
			}
			set
			{
				if ((this._FileType != value))
				{
					this.RaisePropertyChanging();
					this._FileType = value;
					this.RaisePropertyChanged("FileType");
				}
			}
		}
		
		/// <summary>
		/// ?Size of file
		/// </summary>
		[DataMember(Name = "FileSize")]
		public override long FileSize
		{
			get
			{
				return this._FileSize;
			}
			// Compared as long values; assigning the current size, for example 0 to 0, raises
			// nothing.
			set
			{
				if ((this._FileSize != value))
				{
					this.RaisePropertyChanging();
					this._FileSize = value;
					this.RaisePropertyChanged("FileSize");
				}
			}
		}
		
		/// <summary>
		/// ?Extension of file
		/// </summary>
		[DataMember(Name = "FileExt")]
		public override string FileOwner
		{
			get
			{
				return this._FileOwner;
			}
			set
			{
				if ((this._FileOwner != value))
				{
					this.RaisePropertyChanging();
					this._FileOwner = value;
					this.RaisePropertyChanged("FileOwner");
				}
			}
		}
		
		/// <summary>
		/// ?True if the file has a backup available
		/// </summary>
		[DataMember(Name = "HasBackup")]
		public override System.Nullable<bool> IsHidden
		{
			get
			{
				return this._IsHidden;
			}
			// Nullable comparison treats null as different from false, so changing null to false
			// raises both events.
			set
			{
				if ((this._IsHidden != value))
				{
					this.RaisePropertyChanging();
					this._IsHidden = value;
					this.RaisePropertyChanged("IsHidden");
				}
			}
		}
		
		[DataMember(Name = "IsUptodate")]
		public override System.Nullable<bool> IsArchived
		{
			get
			{
				return this._IsArchived;
			}
			set
			{
				if ((this._IsArchived != value))
				{
					this.RaisePropertyChanging();
					this._IsArchived = value;
					this.RaisePropertyChanged("IsArchived");
				}
			}
		}
		
		/// <summary>
		/// ?Storage for Mime Type of File
		/// </summary>
		[DataMember(Name = "MimeType")]
		public override string Comment
		{
			get
			{
				return this._Comment;
			}
			set
			{
				if ((this._Comment != value))
				{
					this.RaisePropertyChanging();
					this._Comment = value;
					this.RaisePropertyChanged("Comment");
				}
			}
		}
		
		/// <summary>
		/// ?Creation Time
		/// </summary>
		[DataMember(Name = "CreateTime")]
		public override System.Nullable<System.DateTime> CreatedDate
		{
			get
			{
				return this._CreatedDate;
			}
			// Lifted DateTime comparison: null to a date, a date to null, or two different dates
			// all count as a change.
			set
			{
				if ((this._CreatedDate != value))
				{
					this.RaisePropertyChanging();
					this._CreatedDate = value;
					this.RaisePropertyChanged("CreatedDate");
				}
			}
		}
		
		/// <summary>
		/// ?True if this is Directory
		/// </summary>
		[DataMember(Name = "IsDirectory")]
		public override System.Nullable<bool> IsSystem
		{
			get
			{
				return this._IsSystem;
			}
			set
			{
				if ((this._IsSystem != value))
				{
					this.RaisePropertyChanging();
					this._IsSystem = value;
					this.RaisePropertyChanged("IsSystem");
				}
			}
		}
		
		/// <summary>
		/// ?True if File Exists
		/// </summary>
		[DataMember(Name = "FileExists")]
		public override bool IsFavorite
		{
			get
			{
				return this._IsFavorite;
			}
			set
			{
				if ((this._IsFavorite != value))
				{
					this.RaisePropertyChanging();
					this._IsFavorite = value;
					this.RaisePropertyChanged("IsFavorite");
				}
			}
		}
		
		/// <summary>
		/// ?True if file is Read Only
		/// </summary>
		[DataMember(Name = "IsReadOnly")]
		public override bool IsReadOnly
		{
			get
			{
				return this._IsReadOnly;
			}
			set
			{
				if ((this._IsReadOnly != value))
				{
					this.RaisePropertyChanging();
					this._IsReadOnly = value;
					this.RaisePropertyChanged("IsReadOnly");
				}
			}
		}
		
		[DataMember(Name = "VisitPriority")]
		public override int Priority
		{
			get
			{
				return this._Priority;
			}
			// Any int change raises both events; no range is enforced.
			set
			{
				if ((this._Priority != value))
				{
					this.RaisePropertyChanging();
					this._Priority = value;
					this.RaisePropertyChanged("Priority");
				}
			}
		}
		
		/// <summary>
		/// ?True if file is Archive
		/// </summary>
		[DataMember(Name = "IsArchive")]
		public override System.Nullable<bool> IsShared
		{
			get
			{
				return this._IsShared;
			}
			set
			{
				if ((this._IsShared != value))
				{
					this.RaisePropertyChanging();
					this._IsShared = value;
					this.RaisePropertyChanged("IsShared");
				}
			}
		}
		
		/// <summary>
		/// ?True if file is compressed
		/// </summary>
		[DataMember(Name = "IsCompressed")]
		public override System.Nullable<bool> IsLocked
		{
			get
			{
				return this._IsLocked;
			}
			set
			{
				if ((this._IsLocked != value))
				{
					this.RaisePropertyChanging();
					this._IsLocked = value;
					this.RaisePropertyChanged("IsLocked");
				}
			}
		}
		
		/// <summary>
		/// ?True if file is Device
		/// </summary>
		[DataMember(Name = "IsDevice")]
		public override System.Nullable<bool> IsPinned
		{
			get
			{
				return this._IsPinned;
			}
			set
			{
				if ((this._IsPinned != value))
				{
					this.RaisePropertyChanging();
					this._IsPinned = value;
					this.RaisePropertyChanged("IsPinned");
				}
			}
		}
		
		/// <summary>
		/// ?True if file is Encryted
		/// </summary>
		[DataMember(Name = "IsEncrypted")]
		public override System.Nullable<bool> IsIndexed
		{
			get
			{
				return this._IsIndexed;
			}
			set
			{
				if ((this._IsIndexed != value))
				{
					this.RaisePropertyChanging();
					this._IsIndexed = value;
					this.RaisePropertyChanged("IsIndexed");
				}
			}
		}
		
		/// <summary>
		/// ?True if file is Hidden
		/// </summary>
		[DataMember(Name = "IsHidden")]
		public override System.Nullable<bool> IsEncrypted
		{
			get
			{
				return this._IsEncrypted;
			}
			set
			{
				if ((this._IsEncrypted != value))
				{
					this.RaisePropertyChanging();
					this._IsEncrypted = value;
					this.RaisePropertyChanged("IsEncrypted");
				}
			}
		}
		
		/// <summary>
		/// ?True if file is Normal
		/// </summary>
		[DataMember(Name = "IsNormal")]
		public override System.Nullable<bool> IsCompressed
		{
			get
			{
				return this._IsCompressed;
			}
			set
			{
				if ((this._IsCompressed != value))
				{
					this.RaisePropertyChanging();
					this._IsCompressed = value;
					this.RaisePropertyChanged("IsCompressed");
				}
			}
		}
		
		/// <summary>
		/// ?True if file is Not Content Indexed
		/// </summary>
		[DataMember(Name = "IsNotContentIndexed")]
		public override System.Nullable<bool> IsSynced
		{
			get
			{
				return this._IsSynced;
			}
			set
			{
				if ((this._IsSynced != value))
				{
					this.RaisePropertyChanging();
					this._IsSynced = value;
					this.RaisePropertyChanged("IsSynced");
				}
			}
		}
		
		/// <summary>
		/// ?True if file is Offline
		/// </summary>
		[DataMember(Name = "IsOffline")]
		public override System.Nullable<bool> IsBackedUp
		{
			get
			{
				return this._IsBackedUp;
			}
			set
			{
				if ((this._IsBackedUp != value))
				{
					this.RaisePropertyChanging();
					this._IsBackedUp = value;
					this.RaisePropertyChanged("IsBackedUp");
				}
			}
		}
		
		/// <summary>
		/// ?True if file is ReparsePoint
		/// </summary>
		[DataMember(Name = "IsReparsePoint")]
		public override System.Nullable<bool> IsVerified
		{
			get
			{
				return this._IsVerified;
			}
			set
			{
				if ((this._IsVerified != value))
				{
					this.RaisePropertyChanging();
					this._IsVerified = value;
					this.RaisePropertyChanged("IsVerified");
				}
			}
		}
		
		/// <summary>
		/// ?True if file is Sparse File
		/// </summary>
		[DataMember(Name = "IsSparseFile")]
		public override System.Nullable<bool> IsTrashed
		{
			get
			{
				return this._IsTrashed;
			}
			set
			{
				if ((this._IsTrashed != value))
				{
					this.RaisePropertyChanging();
					this._IsTrashed = value;
					this.RaisePropertyChanged("IsTrashed");
				}
			}
		}
		
		/// <summary>
		/// ?True if file is System
		/// </summary>
		[DataMember(Name = "IsSystem")]
		public override System.Nullable<bool> IsExported
		{
			get
			{
				return this._IsExported;
			}
			set
			{
				if ((this._IsExported != value))
				{
					this.RaisePropertyChanging();
					this._IsExported = value;
					this.RaisePropertyChanged("IsExported");
				}
			}
		}
		
		/// <summary>
		/// ?True if the file is Temporary
		/// </summary>
		[DataMember(Name = "IsTemporary")]
		public override System.Nullable<bool> IsImported
		{
			get
			{
				return this._IsImported;
			}
			set
			{
				if ((this._IsImported != value))
				{
					this.RaisePropertyChanging();
					this._IsImported = value;
					this.RaisePropertyChanged("IsImported");
				}
			}
		}
		
		/// <summary>
		/// ?Last access of OS of this file
		/// </summary>
		[DataMember(Name = "LastAccess")]
		public override System.Nullable<System.DateTime> ModifiedDate
		{
			get
			{
				return this._ModifiedDate;
			}
			set
			{
				if ((this._ModifiedDate != value))
				{
					this.RaisePropertyChanging();
					this._ModifiedDate = value;
					this.RaisePropertyChanged("ModifiedDate");
				}
			}
		}
		
		[DataMember(Name = "LastStay")]
		public override System.Nullable<long> Revision
		{
			get
			{
				return this._Revision;
			}
			// Nullable long; null and 0 are different values for the change check.
			set
			{
				if ((this._Revision != value))
				{
					this.RaisePropertyChanging();
					this._Revision = value;
					this.RaisePropertyChanged("Revision");
				}
			}
		}
		
		[DataMember(Name = "LastVisit")]
		public override System.Nullable<System.DateTime> AccessedDate
		{
			get
			{
				return this._AccessedDate;
			}
			set
			{
				if ((this._AccessedDate != value))
				{
					this.RaisePropertyChanging();
					this._AccessedDate = value;
					this.RaisePropertyChanged("AccessedDate");
				}
			}
		}
		
		/// <summary>
		/// ?Last write of OS on this file
		/// </summary>
		[DataMember(Name = "LastWrite")]
		public override System.Nullable<System.DateTime> ExpiryDate
		{
			get
			{
				return this._ExpiryDate;
			}
			set
			{
				if ((this._ExpiryDate != value))
				{
					this.RaisePropertyChanging();
					this._ExpiryDate = value;
					this.RaisePropertyChanged("ExpiryDate");
				}
			}
		}
		
		/// <summary>
		/// Read through the weak reference, so it returns null both when no folder was set and when
		/// the folder has been collected.
		/// </summary>
		public Folder Directory
		{
			get
			{
				return this._Directory == null ? null : this._Directory.Target as Folder;
			}
			set
			{
				// A change is raised when a folder is set over none, when null is set over a
				// stored reference, or when the stored target is a different folder. If the stored
				// folder was collected and null is assigned, the second case applies and events
				// still fire.
				if ((this._Directory == null && value != null)
				||  (this._Directory != null && (value == null || this._Directory.Target as Folder != value)))
				{
					this.RaisePropertyChanging();
					// Each new folder gets a fresh WeakReference, and null clears the field rather
					// than wrapping null.
					this._Directory = value != null ? new WeakReference(value) : null;
					this.RaisePropertyChanged("Directory");
				}
			}
		}
		
		public override FileEntity Metadata
		{
			get
			{
				// Exposes the containing folder through the base class's Metadata slot; it is null
				// whenever Directory is null.
				return this.Directory;
			}
		}
		
		[DataMember(Name = "FileBackup_FileID")]
		public EntitySet<FileBackup> FileLinks
		{
			get
			{
				// The first read runs the load hook on the existing set. Later reads rerun the
				// hook only while the preload flag is set, and every read clears the flag, so one
				// preload request covers exactly one read.
				if (this._FileBackup_FileID_loaded == false)
				{
					this._FileBackup_FileID_loaded = true;
					
					this._FileBackup_FileID_Attach(this, this._FileBackup_FileID, "__1521270244");
				}
				else if (this.preload_FileBackup_FileID)
				{                	
					this._FileBackup_FileID_Attach(this, this._FileBackup_FileID, "__1521270244");
				}
				this.preload_FileBackup_FileID = false;
				
				return this._FileBackup_FileID;
			}
			set
			{
				// Null clears the current items and marks the set unloaded, so the next read
				// reruns the load hook on the emptied set.
				if(value == null)
				{
					this._FileBackup_FileID_loaded = false;
					this._FileBackup_FileID.Clear();
				}
				else
				{
					// The assign hook runs only on the first non-null assignment for the node's
					// lifetime; assigning null resets _loaded but not _collection_loaded, so later
					// assignments skip the hook and only copy items.
					if (!_FileBackup_FileID_collection_loaded)
					{
						_FileBackup_FileID_collection_loaded = true;
						this._FileBackup_FileID_Attach(this, ref value, "__1521270244");
					}
					// Assign replaces the set's contents, which runs the detach callback for
					// removed items and the attach callback for added ones.
					this._FileBackup_FileID.Assign(value);
				}
			}
		}
		
		/// <summary>
		/// Attach callback: raises the changing event on this node, then points the added backup's
		/// Source back here.
		/// </summary>
		private void _FileBackup_FileID_Attach(FileBackup entity)
		{
			this.RaisePropertyChanging();
			entity.Source = this;
		}
		
		/// <summary>
		/// Detach callback: clears Source on the removed backup after raising the changing event.
		/// </summary>
		private void _FileBackup_FileID_Detach(FileBackup entity)
		{
			this.RaisePropertyChanging();
			entity.Source = null;
		}
		
		public List<FileNode> LinkedNodes
		{
			get 
			{
				// Rebuilt when there is no cache, when its size differs from FileLinks, or after
				// invalidation. Links with a null Target or marked deleted are skipped, so if 3
				// links include 1 deleted, the list holds 2, 3 differs from 2, and every later
				// read rebuilds the list.
				if (fileNodes == null
				|| (FileLinks != null && FileLinks.Count != fileNodes.Count) 
				|| this.linkedNodesInvalidated)
				{
					fileNodes = new List<FileNode>();
					if (FileLinks != null)
					{
						// Set just before the foreach reads FileLinks, so that read reruns the
						// load hook and clears the flag again.
						preload_FileBackup_FileID = true;
						foreach(var item in FileLinks)
						{
							if (item.Target != null && !(item.IsDeleted))
								fileNodes.Add(item.Target);
						}
					}
                    
					// Reset after rebuilding so the next read reuses the cache unless the counts
					// differ.
					this.linkedNodesInvalidated = false;
				}
                
				return fileNodes;
			}
			
			// Only null is acted on, dropping the cache; any non-null assignment is ignored.
			set
			{
				if(value == null)
					fileNodes = null;
			}
		}
		
		[DataMember(Name = "FileBackup_SavedFileID")]
		public EntitySet<FileBackup> BackLinks
		{
			get
			{
				// Same first-read and preload logic as FileLinks, applied to the BackLinks set.
				if (this._FileBackup_SavedFileID_loaded == false)
				{
					this._FileBackup_SavedFileID_loaded = true;
					
					this._FileBackup_SavedFileID_Attach(this, this._FileBackup_SavedFileID, "__1972852877");
				}
				else if (this.preload_FileBackup_SavedFileID)
				{                	
					this._FileBackup_SavedFileID_Attach(this, this._FileBackup_SavedFileID, "__1972852877");
				}
				this.preload_FileBackup_SavedFileID = false;
				
				return this._FileBackup_SavedFileID;
			}
			set
			{
				// Null empties the set and marks it unloaded; the assign hook still runs only on
				// the first non-null assignment.
				if(value == null)
				{
					this._FileBackup_SavedFileID_loaded = false;
					this._FileBackup_SavedFileID.Clear();
				}
				else
				{
					if (!_FileBackup_SavedFileID_collection_loaded)
					{
						_FileBackup_SavedFileID_collection_loaded = true;
						this._FileBackup_SavedFileID_Attach(this, ref value, "__1972852877");
					}
					this._FileBackup_SavedFileID.Assign(value);
				}
			}
		}
		
		/// <summary>
		/// Backups in this set point at this node through Target, while backups in FileLinks point
		/// at it through Source.
		/// </summary>
		private void _FileBackup_SavedFileID_Attach(FileBackup entity)
		{
			this.RaisePropertyChanging();
			entity.Target = this;
		}
		
		private void _FileBackup_SavedFileID_Detach(FileBackup entity)
		{
			this.RaisePropertyChanging();
			entity.Target = null;
		}
		
		[DataMember(Name = "FileLink")]
		public EntitySet<FileLink> Tags
		{
			get
			{
				// Same first-read and preload logic as FileLinks, applied to the Tags set.
				if (this._FileLink_loaded == false)
				{
					this._FileLink_loaded = true;
					
					this._FileLink_Attach(this, this._FileLink, "_1389758217");
				}
				else if (this.preload_FileLink)
				{                	
					this._FileLink_Attach(this, this._FileLink, "_1389758217");
				}
				this.preload_FileLink = false;
				
				return this._FileLink;
			}
			set
			{
				if(value == null)
				{
					this._FileLink_loaded = false;
					this._FileLink.Clear();
				}
				else
				{
					if (!_FileLink_collection_loaded)
					{
						_FileLink_collection_loaded = true;
						this._FileLink_Attach(this, ref value, "_1389758217");
					}
					this._FileLink.Assign(value);
				}
			}
		}
		
		/// <summary>
		/// Added links get Source set to this node; removed ones have it cleared.
		/// </summary>
		private void _FileLink_Attach(FileLink entity)
		{
			this.RaisePropertyChanging();
			entity.Source = this;
		}
		
		private void _FileLink_Detach(FileLink entity)
		{
			this.RaisePropertyChanging();
			entity.Source = null;
		}
		
		/// <summary>
		/// Built from Tags the same way LinkedNodes is built from FileLinks: entries with a null
		/// Target or marked deleted are left out, and a size mismatch with Tags causes a rebuild.
		/// </summary>
		public List<FolderEntry> Labels
		{
			get 
			{
				if (labels == null
				|| (Tags != null && Tags.Count != labels.Count) 
				|| this.labelsInvalidated)
				{
					labels = new List<FolderEntry>();
					if (Tags != null)
					{
						// Makes the foreach read of Tags rerun the load hook once.
						preload_FileLink = true;
						foreach(var item in Tags)
						{
							if (item.Target != null && !(item.IsDeleted))
								labels.Add(item.Target);
						}
					}
                    
					this.labelsInvalidated = false;
				}
                
				return labels;
			}
			
			// Non-null values are ignored; null forces the next read to rebuild.
			set
			{
				if(value == null)
					labels = null;
			}
		}
		
		[DataMember(Name = "FileNodeDataStream")]
		public EntitySet<FileDataStream> Shares
		{
			get
			{
				// Same first-read and preload logic as FileLinks, applied to the Shares set.
				if (this._FileNodeDataStream_loaded == false)
				{
					this._FileNodeDataStream_loaded = true;
					
					this._FileNodeDataStream_Attach(this, this._FileNodeDataStream, "_559916691");
				}
				else if (this.preload_FileNodeDataStream)
				{                	
					this._FileNodeDataStream_Attach(this, this._FileNodeDataStream, "_559916691");
				}
				this.preload_FileNodeDataStream = false;
				
				return this._FileNodeDataStream;
			}
			set
			{
				if(value == null)
				{
					this._FileNodeDataStream_loaded = false;
					this._FileNodeDataStream.Clear();
				}
				else
				{
					if (!_FileNodeDataStream_collection_loaded)
					{
						_FileNodeDataStream_collection_loaded = true;
						this._FileNodeDataStream_Attach(this, ref value, "_559916691");
					}
					this._FileNodeDataStream.Assign(value);
				}
			}
		}
		
		/// <summary>
		/// Added streams get File set to this node; removed ones have it cleared.
		/// </summary>
		private void _FileNodeDataStream_Attach(FileDataStream entity)
		{
			this.RaisePropertyChanging();
			entity.File = this;
		}
		
		private void _FileNodeDataStream_Detach(FileDataStream entity)
		{
			this.RaisePropertyChanging();
			entity.File = null;
		}
		
		[DataMember(Name = "FileNote")]
		public EntitySet<FileNote2> Versions
		{
			get
			{
				// Same first-read and preload logic as FileLinks, applied to the Versions set.
				if (this._FileNote_loaded == false)
				{
					this._FileNote_loaded = true;
					
					this._FileNote_Attach(this, this._FileNote, "__1820692243");
				}
				else if (this.preload_FileNote)
				{                	
					this._FileNote_Attach(this, this._FileNote, "__1820692243");
				}
				this.preload_FileNote = false;
				
				return this._FileNote;
			}
			set
			{
				if(value == null)
				{
					this._FileNote_loaded = false;
					this._FileNote.Clear();
				}
				else
				{
					if (!_FileNote_collection_loaded)
					{
						_FileNote_collection_loaded = true;
						this._FileNote_Attach(this, ref value, "__1820692243");
					}
					this._FileNote.Assign(value);
				}
			}
		}
		
		/// <summary>
		/// Added notes get OwnerFile set to this node; removed ones have it cleared.
		/// </summary>
		private void _FileNote_Attach(FileNote2 entity)
		{
			this.RaisePropertyChanging();
			entity.OwnerFile = this;
		}
		
		private void _FileNote_Detach(FileNote2 entity)
		{
			this.RaisePropertyChanging();
			entity.OwnerFile = null;
		}

		public override ScriptibleEntity[] Parents
		{
			get
			{
				// Built once with either zero or one element, the directory. Changing Directory
				// later does not rebuild it; assign null to Parents to force a rebuild.
				if (parents == null)
				{
					var arDes = new List<ScriptibleEntity>();
					if (Directory != null)
						arDes.Add((ScriptibleEntity)this.Directory);
					
					parents = arDes.ToArray();
				}
                
				return parents;
			}
			
			set
			{
				if(value == null)
					parents = null;
			}
		}
		
		public override ScriptibleEntity[] Children
		{
			get
			{
				// Gathers all five sets in a fixed order: FileLinks, BackLinks, Tags, Shares,
				// Versions. Each property read can run that set's load hook. The array is kept
				// until null is assigned to Children.
				if (children == null)
				{
					var arEnt = new List<ScriptibleEntity>();
                    
					foreach(var item in this.FileLinks)
						arEnt.Add((ScriptibleEntity)item);
					foreach(var item in this.BackLinks)
						arEnt.Add((ScriptibleEntity)item);
					foreach(var item in this.Tags)
						arEnt.Add((ScriptibleEntity)item);
					foreach(var item in this.Shares)
						arEnt.Add((ScriptibleEntity)item);
					foreach(var item in this.Versions)
						arEnt.Add((ScriptibleEntity)item);
                    
					children = arEnt.ToArray();
				}
                
				return children;
			}
			
			set
			{
				if(value == null)
					children = null;
			}
		}
		
		/// <summary>
		/// ?Perform neccessary routine for removing an entity.
		/// </summary>
		public override void DetachFromParents()
		{
			// Read once into a local because Directory goes through a weak reference that could be
			// collected between two reads.
			var directory = this.Directory;
			if (directory != null)
				directory.FileNodes.Remove(this);
			// Cleared after removal; this raises the changing and changed events for Directory if
			// a reference was held.
			this.Directory =  null;
		}
        
		public PermissionRecord OwnerRecord
		{
			get
			{
				return this._OwnerRecord == null ? null : this._OwnerRecord.Target as PermissionRecord;
			}
            
			set
			{
				// Null is wrapped too, so the field is never reset; the getter still returns null
				// because the wrapped target is null.
				this._OwnerRecord = new WeakReference(value);
			}
		}
        
		/// <summary>
		/// Builds a new record and fills it through CopyTo with the same context and keepAttached
		/// setting.
		/// </summary>
		public PermissionRecord CreateRecord(FileSystemVShellDataContext db, bool keepAttached)
		{
			PermissionRecord xElement = new PermissionRecord();
			this.CopyTo(db, xElement, keepAttached);
			return xElement;
		}
        
		/// <summary>
		/// Copies base state and every scalar property, then each child collection. Children
		/// already visited during this copy reuse their stored copy, so a child shared by several
		/// nodes is copied only once. Afterwards the record is attached to the context through
		/// db.FileNode.
		/// </summary>
		public void CopyTo(FileSystemVShellDataContext db, PermissionRecord xElement, bool keepAttached)
		{
			this.CopyBaseStateTo(xElement);
            
			xElement.FileName = this.FileName;
			xElement.FilePath = this.FilePath;
			xElement.FileType = this.FileType;
			xElement.FileSize = this.FileSize;
			xElement.FileOwner = this.FileOwner;
			xElement.IsHidden = this.IsHidden;
			xElement.IsArchived = this.IsArchived;
			xElement.Comment = this.Comment;
			xElement.CreatedDate = this.CreatedDate;
			xElement.IsSystem = this.IsSystem;
			xElement.IsFavorite = this.IsFavorite;
			xElement.IsReadOnly = this.IsReadOnly;
			xElement.Priority = this.Priority;
			xElement.IsShared = this.IsShared;
			xElement.IsLocked = this.IsLocked;
			xElement.IsPinned = this.IsPinned;
			xElement.IsIndexed = this.IsIndexed;
			xElement.IsEncrypted = this.IsEncrypted;
			xElement.IsCompressed = this.IsCompressed;
			xElement.IsSynced = this.IsSynced;
			xElement.IsBackedUp = this.IsBackedUp;
			xElement.IsVerified = this.IsVerified;
			xElement.IsTrashed = this.IsTrashed;
			xElement.IsExported = this.IsExported;
			xElement.IsImported = this.IsImported;
			xElement.ModifiedDate = this.ModifiedDate;
			xElement.Revision = this.Revision;
			xElement.AccessedDate = this.AccessedDate;
			xElement.ExpiryDate = this.ExpiryDate;

			// Iterates over a snapshot array because DetachFromParents can remove the item from
			// this set during the loop.
			foreach(var item in this.FileLinks.ToArray())
			{
				FileBackup2 copy;
                
				// First visit makes and stores the copy; later visits, from this node or another
				// one sharing the item, reuse it. The visited flags are not reset in this method.
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(db, keepAttached);
                    
					item.Snapshot = copy;
					item.IsVisited = true;
				}
				else copy = item.Snapshot;
                
				xElement.FileLinks.Add(copy);
                
				// Each item counts its own visits. With keepAttached false, an item is detached
				// from its parents only on the pass where its visit count equals its own parent
				// count.
				++item.visitCount;
				// Example: an item with two parents is detached only on the second pass, when
				// visitCount reaches 2; a third visit would not detach again because the count no
				// longer matches.
				if (!keepAttached && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}

			// BackLinks copies are stored in Snapshot, the same slot FileLinks uses, so a backup
			// present in both sets is copied once.
			foreach(var item in this.BackLinks.ToArray())
			{
				FileBackup2 copy;
                
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(db, keepAttached);
                    
					item.Snapshot = copy;
					item.IsVisited = true;
				}
				else copy = item.Snapshot;
                
				xElement.BackLinks.Add(copy);
                
				++item.visitCount;
				if (!keepAttached && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}

			// Tags keep their copy in LinkCopy instead of Snapshot.
			foreach(var item in this.Tags.ToArray())
			{
				TagRecord copy;
                
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(db, keepAttached);
                    
					item.LinkCopy = copy;
					item.IsVisited = true;
				}
				else copy = item.LinkCopy;
                
				xElement.Tags.Add(copy);
                
				++item.visitCount;
				if (!keepAttached && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}

			// Shares and Versions keep their copies in the item's OwnerRecord.
			foreach(var item in this.Shares.ToArray())
			{
				FileNodeDataStream copy;
                
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(db, keepAttached);
                    
					item.OwnerRecord = copy;
					item.IsVisited = true;
				}
				else copy = item.OwnerRecord;
                
				xElement.Shares.Add(copy);
                
				++item.visitCount;
				if (!keepAttached && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}

			foreach(var item in this.Versions.ToArray())
			{
				FileNote copy;
                
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(db, keepAttached);
                    
					item.OwnerRecord = copy;
					item.IsVisited = true;
				}
				else copy = item.OwnerRecord;
                
				xElement.Versions.Add(copy);
                
				++item.visitCount;
				if (!keepAttached && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}
            
			// Runs last, after every child copy has been added to the record's collections.
			db.FileNode.Attach(xElement);
		}
	}
}
