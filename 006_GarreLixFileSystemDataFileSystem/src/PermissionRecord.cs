/*
 * Maps one file-node row to a LINQ to SQL entity whose scalar properties raise PropertyChanging
 * before and PropertyChanged after each real change, which the DataContext change tracker and any
 * bound views listen to. Ten child collections are EntitySets whose attach and detach callbacks
 * keep each child's back-reference pointing at this record. Each collection is filled lazily on
 * its first read, through the shared loadFilter hook followed by a context notification. Parents
 * and Children expose the folder and all child rows as cached arrays. CopyTo writes the state into
 * a FileNode and copies shared children only once by using their visit markers.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	[Table(Name="FileSys.[FileNode]")]
	public class PermissionRecord : FileRecordBase2, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One instance is allocated once and reused by every SendPropertyChanging call, so raising
		/// the changing event allocates nothing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Backing delegate for PropertyChanging. It is replaced only through the compare-exchange
		/// loops in the event accessors, never written directly.
		/// </summary>
		private PropertyChangingEventHandler propertyChangingHandler;
		
		private PropertyChangedEventHandler propertyChangedHandler;
		
		/// <summary>
		/// Deferred reference to the containing folder. Its HasLoadedOrAssignedValue decides
		/// whether FilePath may still be written through its own setter.
		/// </summary>
		private EntityRef<Folder2> directory;

		private string fileName;

		/// <summary>
		/// Folder key behind FilePath. The Directory setter writes filePath.Value itself, which
		/// keeps this key equal to the assigned folder's Name.
		/// </summary>
		private Link<string> filePath;

		private string fileType;

		private long fileSize;

		private string fileOwner;

		/// <summary>
		/// The nullable flags map Bit NULL columns, so null, false and true are three distinct
		/// stored states.
		/// </summary>
		private bool? isHidden;

		private bool? isArchived;

		private string comment;

		private DateTime? createdDate;

		private bool? isSystem;

		private bool isFavorite;

		private bool isReadOnly;

		private int priority;

		private bool? isShared;

		private bool? isLocked;

		private bool? isPinned;

		private bool? isIndexed;

		private bool? isEncrypted;

		private bool? isCompressed;

		private bool? isSynced;

		private bool? isBackedUp;

		private bool? isVerified;

		private bool? isTrashed;

		private bool? isExported;

		private bool? isImported;

		private DateTime? modifiedDate;

		private long? revision;

		private DateTime? accessedDate;

		private DateTime? expiryDate;

		/// <summary>
		/// fileLinks and backLinks both hold FileBackup2 rows, but they join on different child
		/// keys (FileId and Summary), and their attach callbacks set different back-references
		/// (OwnerFile and SavedFile).
		/// </summary>
		private EntitySet<FileBackup2> fileLinks;
		
		private EntitySet<FileBackup2> backLinks;
		
		private EntitySet<TagRecord> tags;
		
		private EntitySet<FileNodeDataStream> shares;
		
		private EntitySet<FileNote> versions;
		
		private EntitySet<FileApplication2> locks;
		
		private EntitySet<FileBrowseable> histories;
		
		private EntitySet<FileImage> snapshots;
		
		private EntitySet<FileMediaStream2> audits;
		
		private EntitySet<FileMessage> checkpoints;
		
		#region 可扩展性方法定义
    /// <summary>
    /// Runs last in the constructor, after every EntitySet exists, so whatever
    /// RaiseRecordType03Single notifies can already read all the collections.
    /// </summary>
    private void OnCreated()
    {
      FileSystemVShellDataContext.RaiseRecordType03Single(this);
    }
		#endregion
		
		/// <summary>
		/// Lazy-load step for FileLinks. The filter hook gets this record, the live set and an
		/// empty list to fill, and it reports through result whether it handled the load. Whatever
		/// the hook put in entities is announced to the context under setName as one batch. After
		/// that, IsDataInitializing is cleared on each item, marking its load as finished.
		/// </summary>
		void LoadFileLinks(ScriptibleEntity sender, EntitySet<FileBackup2> entitySet, string setName)
		{
			var entities = new System.Collections.Generic.List<FileBackup2>();
      HandlingResult result = HandlingResult.UnHandled;
      // loadFilter is a public field and may be null. In that case entities stays empty and the
      // method has no observable effect.
      if (loadFilter != null)
        loadFilter.AddRelatedEntityA( this, entitySet, entities, ref result );
      if (result != HandlingResult.Handled) 
      {
        var existing = 
          new System.Collections.Generic.List<FileBackup2>( entitySet );
      }
      // The notification and the flag reset run only when the hook produced entities. The
      // notification comes first, so its receivers still see the items marked as initializing.
      if (entities.Count > 0)
      {
        bool cancelled;
        FileSystemVShellDataContext.RaiseObjectBatch(this, entities, setName, 
          out cancelled );
        foreach (var item in entities)
          item.IsDataInitializing = false;
      }
		}
		
		/// <summary>
		/// Same sequence as LoadFileLinks, except that the hook called is the filter's
		/// RemoveRelatedEntityA rather than AddRelatedEntityA.
		/// </summary>
		void LoadBackLinks(ScriptibleEntity sender, EntitySet<FileBackup2> entitySet, string setName)
		{
			var entities = new System.Collections.Generic.List<FileBackup2>();
      HandlingResult result = HandlingResult.UnHandled;
      if (loadFilter != null)
        loadFilter.RemoveRelatedEntityA( this, entitySet, entities, ref result );
      if (result != HandlingResult.Handled) 
      {
        var existing = 
          new System.Collections.Generic.List<FileBackup2>( entitySet );
      }
      if (entities.Count > 0)
      {
        bool cancelled;
        FileSystemVShellDataContext.RaiseObjectBatch(this, entities, setName, 
          out cancelled );
        foreach (var item in entities)
          item.IsDataInitializing = false;
      }
		}
		
		/// <summary>
		/// Same sequence as LoadFileLinks for TagRecord rows, using the B hook and announcing
		/// through NotifyRecords36.
		/// </summary>
		void LoadTags(ScriptibleEntity sender, EntitySet<TagRecord> entitySet, string setName)
		{
			var entities = new System.Collections.Generic.List<TagRecord>();
      HandlingResult result = HandlingResult.UnHandled;
      if (loadFilter != null)
        loadFilter.AddRelatedEntityB( this, entitySet, entities, ref result );
      if (result != HandlingResult.Handled) 
      {
        var existing = 
          new System.Collections.Generic.List<TagRecord>( entitySet );
      }
      if (entities.Count > 0)
      {
        bool cancelled;
        FileSystemVShellDataContext.NotifyRecords36(this, entities, setName, 
          out cancelled );
        foreach (var item in entities)
          item.IsDataInitializing = false;
      }
		}
		
		/// <summary>
		/// Same sequence for FileNodeDataStream rows, using the C hook and RaiseRecordType05List.
		/// </summary>
		void LoadShares(ScriptibleEntity sender, EntitySet<FileNodeDataStream> entitySet, string setName)
		{
			var entities = new System.Collections.Generic.List<FileNodeDataStream>();
      HandlingResult result = HandlingResult.UnHandled;
      if (loadFilter != null)
        loadFilter.AddRelatedEntityC( this, entitySet, entities, ref result );
      if (result != HandlingResult.Handled) 
      {
        var existing = 
          new System.Collections.Generic.List<FileNodeDataStream>( entitySet );
      }
      if (entities.Count > 0)
      {
        bool cancelled;
        FileSystemVShellDataContext.RaiseRecordType05List(this, entities, setName, 
          out cancelled );
        foreach (var item in entities)
          item.IsDataInitializing = false;
      }
		}
		
		/// <summary>
		/// Same sequence for FileNote rows, using the D hook and RaiseRecordType07List.
		/// </summary>
		void LoadVersions(ScriptibleEntity sender, EntitySet<FileNote> entitySet, string setName)
		{
			var entities = new System.Collections.Generic.List<FileNote>();
      HandlingResult result = HandlingResult.UnHandled;
      if (loadFilter != null)
        loadFilter.AddRelatedEntityD( this, entitySet, entities, ref result );
      if (result != HandlingResult.Handled) 
      {
        var existing = 
          new System.Collections.Generic.List<FileNote>( entitySet );
      }
      if (entities.Count > 0)
      {
        bool cancelled;
        FileSystemVShellDataContext.RaiseRecordType07List(this, entities, setName, 
          out cancelled );
        foreach (var item in entities)
          item.IsDataInitializing = false;
      }
		}
		
		/// <summary>
		/// Same sequence for FileApplication2 rows, using the E hook and RaiseBlobBatch.
		/// </summary>
		void LoadLocks(ScriptibleEntity sender, EntitySet<FileApplication2> entitySet, string setName)
		{
			var entities = new System.Collections.Generic.List<FileApplication2>();
      HandlingResult result = HandlingResult.UnHandled;
      if (loadFilter != null)
        loadFilter.AddRelatedEntityE( this, entitySet, entities, ref result );
      if (result != HandlingResult.Handled) 
      {
        var existing = 
          new System.Collections.Generic.List<FileApplication2>( entitySet );
      }
      if (entities.Count > 0)
      {
        bool cancelled;
        FileSystemVShellDataContext.RaiseBlobBatch(this, entities, setName, 
          out cancelled );
        foreach (var item in entities)
          item.IsDataInitializing = false;
      }
		}
		
		/// <summary>
		/// Same sequence for FileBrowseable rows. The hook here is AddFileSystemEntry, and the
		/// notification is NotifyRecords01.
		/// </summary>
		void LoadHistories(ScriptibleEntity sender, EntitySet<FileBrowseable> entitySet, string setName)
		{
			var entities = new System.Collections.Generic.List<FileBrowseable>();
      HandlingResult result = HandlingResult.UnHandled;
      if (loadFilter != null)
        loadFilter.AddFileSystemEntry( this, entitySet, entities, ref result );
      if (result != HandlingResult.Handled) 
      {
        var existing = 
          new System.Collections.Generic.List<FileBrowseable>( entitySet );
      }
      if (entities.Count > 0)
      {
        bool cancelled;
        FileSystemVShellDataContext.NotifyRecords01(this, entities, setName, 
          out cancelled );
        foreach (var item in entities)
          item.IsDataInitializing = false;
      }
		}
		
		/// <summary>
		/// Same sequence for FileImage rows, using the G hook and NotifyRecords28.
		/// </summary>
		void LoadSnapshots(ScriptibleEntity sender, EntitySet<FileImage> entitySet, string setName)
		{
			var entities = new System.Collections.Generic.List<FileImage>();
      HandlingResult result = HandlingResult.UnHandled;
      if (loadFilter != null)
        loadFilter.AddRelatedEntityG( this, entitySet, entities, ref result );
      if (result != HandlingResult.Handled) 
      {
        var existing = 
          new System.Collections.Generic.List<FileImage>( entitySet );
      }
      if (entities.Count > 0)
      {
        bool cancelled;
        FileSystemVShellDataContext.NotifyRecords28(this, entities, setName, 
          out cancelled );
        foreach (var item in entities)
          item.IsDataInitializing = false;
      }
		}
		
		/// <summary>
		/// Same sequence for FileMediaStream2 rows, using the H hook and NotifyRecords38.
		/// </summary>
		void LoadAudits(ScriptibleEntity sender, EntitySet<FileMediaStream2> entitySet, string setName)
		{
			var entities = new System.Collections.Generic.List<FileMediaStream2>();
      HandlingResult result = HandlingResult.UnHandled;
      if (loadFilter != null)
        loadFilter.AddRelatedEntityH( this, entitySet, entities, ref result );
      if (result != HandlingResult.Handled) 
      {
        var existing = 
          new System.Collections.Generic.List<FileMediaStream2>( entitySet );
      }
      if (entities.Count > 0)
      {
        bool cancelled;
        FileSystemVShellDataContext.NotifyRecords38(this, entities, setName, 
          out cancelled );
        foreach (var item in entities)
          item.IsDataInitializing = false;
      }
		}
		
		void LoadCheckpoints(ScriptibleEntity sender, EntitySet<FileMessage> entitySet, string setName)
		{
			var entities = new System.Collections.Generic.List<FileMessage>();
      HandlingResult result = HandlingResult.UnHandled;
      if (loadFilter != null)
        loadFilter.AddRelatedEntityI( this, entitySet, entities, ref result );
      if (result != HandlingResult.Handled) 
      {
        var existing = 
          new System.Collections.Generic.List<FileMessage>( entitySet );
      }
      if (entities.Count > 0)
      {
        bool cancelled;
        FileSystemVShellDataContext.NotifyRecords40(this, entities, setName, 
          out cancelled );
        foreach (var item in entities)
          item.IsDataInitializing = false;
      }
		}
		
		/// <summary>
		/// Constant false; no state of this record changes what it returns.
		/// </summary>
		public bool IsSyncPending
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Lock-free subscribe. The accessor reads the current delegate, builds the combined one,
		/// and publishes it with CompareExchange only if the field still holds what was read. If
		/// another thread subscribed in between, CompareExchange returns that newer delegate and
		/// the loop retries with it, so no subscription is lost. Example: threads A and B both read
		/// H; B publishes H+b first; A's exchange fails and returns H+b; A's next pass publishes
		/// H+b+a.
		/// </summary>
		public override event PropertyChangingEventHandler PropertyChanging {
			add {
				PropertyChangingEventHandler current = this.propertyChangingHandler;
				PropertyChangingEventHandler original;
				do {
					original = current;
					PropertyChangingEventHandler combined = (PropertyChangingEventHandler)System.Delegate.Combine(original, value);
					current = System.Threading.
            Interlocked.CompareExchange<PropertyChangingEventHandler>(
            ref this.propertyChangingHandler, combined, original);
				} while ((object)current != (object)original);
			}
			// Unsubscribe uses the same retry loop with Delegate.Remove. Removing a handler that
			// is not subscribed returns the delegate unchanged, so the exchange succeeds on the
			// first pass.
			remove {
				PropertyChangingEventHandler current = this.propertyChangingHandler;
				PropertyChangingEventHandler original;
				do {
					original = current;
					PropertyChangingEventHandler combined = (PropertyChangingEventHandler)System.Delegate.Remove(original, value);
					current = System.Threading.Interlocked.
            CompareExchange<PropertyChangingEventHandler>(
            ref this.propertyChangingHandler, combined, original);
				} while ((object)current != (object)original);
			}
		}
		
		/// <summary>
		/// Same compare-exchange pattern as PropertyChanging, applied to the changed-event
		/// delegate.
		/// </summary>
		public override event PropertyChangedEventHandler PropertyChanged {
			add {
				PropertyChangedEventHandler current = this.propertyChangedHandler;
				PropertyChangedEventHandler original;
				do {
					original = current;
					PropertyChangedEventHandler combined = (PropertyChangedEventHandler)System.Delegate.Combine(original, value);
					current = System.Threading.Interlocked.
            CompareExchange<PropertyChangedEventHandler>(
            ref this.propertyChangedHandler, combined, original);
				} while ((object)current != (object)original);
			}
			remove {
				PropertyChangedEventHandler current = this.propertyChangedHandler;
				PropertyChangedEventHandler original;
				do {
					original = current;
					PropertyChangedEventHandler combined = (PropertyChangedEventHandler)System.Delegate.Remove(original, value);
					current = System.Threading.Interlocked.
            CompareExchange<PropertyChangedEventHandler>(
            ref this.propertyChangedHandler, combined, original);
				} while ((object)current != (object)original);
			}
		}
		
    /// <summary>
    /// Setters call this before writing a field and SendPropertyChanged after it, so the change
    /// tracker can capture original values. The attach and detach callbacks call only this method.
    /// </summary>
    protected virtual void SendPropertyChanging()
		{
			if ((this.propertyChangingHandler != null))
      {
				this.propertyChangingHandler(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the shared changing args, this allocates new event args on each call so that they
		/// can carry the property name.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.propertyChangedHandler != null))
      {
				this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Uses the primary key FileName. ToString on a null FileName throws, so a record needs its
		/// key before EntityKey is read.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				return this.FileName.ToString();
			}
		}

		/// <summary>
		/// Hook object consulted by every Load method. While it is null, lazy loading adds nothing.
		/// </summary>
		public EntitySetHooks loadFilter = null;
    public object userData = null;

    /// <summary>
    /// Each collection getter sets its flag before calling its loader, so a load runs once until
    /// its flag is cleared again. LinkedNodes and Labels clear linksLoaded and tagsLoaded
    /// respectively.
    /// </summary>
    public bool linksLoaded = false;
    public bool parentLoaded = false;
    public bool backLinksLoaded = false;
    public bool tagsLoaded = false;
    public bool metadataLoaded = false;
    public bool sharesLoaded = false;
    public bool versionsLoaded = false;
    public bool locksLoaded = false;
    public bool historiesLoaded = false;
    public bool snapshotsLoaded = false;
    public bool auditsLoaded = false;
    public bool checkpointsLoaded = false;

    /// <summary>
    /// Built on the first read of Parents and Children, then returned as-is until the property is
    /// set to null.
    /// </summary>
    ScriptibleEntity[] 
      parentsCache = null,
      childrenCache = null;

		/// <summary>
		/// Each EntitySet receives attach and detach callbacks, which LINQ to SQL invokes when an
		/// item is added to or removed from the set. The callbacks point the child's back-reference
		/// at this record or clear it.
		/// </summary>
		public PermissionRecord()
		{
			// A default EntityRef has no loaded or assigned value, so FilePath can be set freely
			// until Directory is assigned.
			this.directory = default(EntityRef<Folder2>);
      this.fileLinks = new EntitySet<FileBackup2>(
          new Action<FileBackup2>(this.AttachFileLink),
          new Action<FileBackup2>(this.DetachFileLink));
      this.backLinks = new EntitySet<FileBackup2>(
          new Action<FileBackup2>(this.AttachBackLink),
          new Action<FileBackup2>(this.DetachBackLink));
      this.tags = new EntitySet<TagRecord>(
          new Action<TagRecord>(this.AttachTag),
          new Action<TagRecord>(this.DetachTag));
      this.shares = new EntitySet<FileNodeDataStream>(
          new Action<FileNodeDataStream>(this.AttachShare),
          new Action<FileNodeDataStream>(this.DetachShare));
      this.versions = new EntitySet<FileNote>(
          new Action<FileNote>(this.AttachVersion),
          new Action<FileNote>(this.DetachVersion));
      this.locks = new EntitySet<FileApplication2>(
          new Action<FileApplication2>(this.AttachLock),
          new Action<FileApplication2>(this.DetachLock));
      this.histories = new EntitySet<FileBrowseable>(
          new Action<FileBrowseable>(this.AttachHistory),
          new Action<FileBrowseable>(this.DetachHistory));
      this.snapshots = new EntitySet<FileImage>(
          new Action<FileImage>(this.AttachSnapshot),
          new Action<FileImage>(this.DetachSnapshot));
      this.audits = new EntitySet<FileMediaStream2>(
          new Action<FileMediaStream2>(this.AttachAudit),
          new Action<FileMediaStream2>(this.DetachAudit));
      this.checkpoints = new EntitySet<FileMessage>(
          new Action<FileMessage>(this.AttachCheckpoint),
          new Action<FileMessage>(this.DetachCheckpoint));
			// Called only after all ten sets exist, for the reason given on OnCreated.
			OnCreated();
		}
		
		/// <summary>
		/// This is the primary key, and it is also the ThisKey of every child association declared
		/// in this class.
		/// </summary>
		[Column(Name="[FileID]", Storage="fileName", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileName
		{
			get
			{
				return this.fileName;
			}
			set
			{
				// Equal values raise no events, so reassigning the current key leaves the tracker
				// untouched.
				if ((this.fileName != value))
				{
					this.SendPropertyChanging();
					this.fileName = value;
					this.SendPropertyChanged("FileName");
				}
			}
		}
		
		[Column(Name="[DirectoryID]", Storage="filePath", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string FilePath
		{
			get
			{
				// Reading the link's Value returns the folder key without touching the Directory
				// reference.
				return this.filePath.Value;
			}
			set
			{
				if ((this.filePath.Value != value))
				{
					// While Directory is loaded or assigned, setting a different value
					// throws. The Directory setter writes the link directly without this check, so
					// assigning Directory is how a node moves to another folder.
					if (this.directory.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this.filePath.Value = value;
					this.SendPropertyChanged("FilePath");
				}
			}
		}
		
		/// <summary>
		/// The column is NVarChar(120) NOT NULL, so a value must be non-null and at most 120
		/// characters to be stored.
		/// </summary>
		[Column(Name="[NameOfFile]", Storage="fileType", DbType="NVarChar(120) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string FileType
		{
			get
			{
				return this.fileType;
			}
			set
			{
				if ((this.fileType != value))
				{
					this.SendPropertyChanging();
					this.fileType = value;
					this.SendPropertyChanged("FileType");
				}
			}
		}
		
		/// <summary>
		/// The column is BigInt NOT NULL, so a new record holds 0 until a size is assigned.
		/// </summary>
		[Column(Name="[FileSize]", Storage="fileSize", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override long FileSize
		{
			get
			{
				return this.fileSize;
			}
			set
			{
				if ((this.fileSize != value))
				{
					this.SendPropertyChanging();
					this.fileSize = value;
					this.SendPropertyChanged("FileSize");
				}
			}
		}
		
		/// <summary>
		/// The column is NVarChar(20) NULL, so null is storable but longer strings are not.
		/// </summary>
		[Column(Name="[FileExt]", Storage="fileOwner", DbType="NVarChar(20) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string FileOwner
		{
			get
			{
				return this.fileOwner;
			}
			set
			{
				if ((this.fileOwner != value))
				{
					this.SendPropertyChanging();
					this.fileOwner = value;
					this.SendPropertyChanged("FileOwner");
				}
			}
		}
		
		[Column(Name="[HasBackup]", Storage="isHidden", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? IsHidden
		{
			get
			{
				return this.isHidden;
			}
			set
			{
				// This is a lifted comparison on bool?. A change from null to false counts as
				// different and raises both events, while null to null raises nothing.
				if ((this.isHidden != value))
				{
					this.SendPropertyChanging();
					this.isHidden = value;
					this.SendPropertyChanged("IsHidden");
				}
			}
		}
		
		[Column(Name="[IsUptodate]", Storage="isArchived", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? IsArchived
		{
			get
			{
				return this.isArchived;
			}
			set
			{
				if ((this.isArchived != value))
				{
					this.SendPropertyChanging();
					this.isArchived = value;
					this.SendPropertyChanged("IsArchived");
				}
			}
		}
		
		/// <summary>
		/// The backing column allows null and at most 50 characters.
		/// </summary>
		[Column(Name="[MimeType]", Storage="comment", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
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
					this.SendPropertyChanging();
					this.comment = value;
					this.SendPropertyChanged("Comment");
				}
			}
		}
		
		[Column(Name="[CreateTime]", Storage="createdDate", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override DateTime? CreatedDate
		{
			get
			{
				return this.createdDate;
			}
			set
			{
				// DateTime? compares both nullness and value, so setting an equal timestamp raises
				// nothing.
				if ((this.createdDate != value))
				{
					this.SendPropertyChanging();
					this.createdDate = value;
					this.SendPropertyChanged("CreatedDate");
				}
			}
		}
		
		[Column(Name="[IsDirectory]", Storage="isSystem", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? IsSystem
		{
			get
			{
				return this.isSystem;
			}
			set
			{
				if ((this.isSystem != value))
				{
					this.SendPropertyChanging();
					this.isSystem = value;
					this.SendPropertyChanged("IsSystem");
				}
			}
		}
		
		/// <summary>
		/// Non-nullable bool on a NOT NULL Bit column, so a new record stores false until it is
		/// set.
		/// </summary>
		[Column(Name="[FileExists]", Storage="isFavorite", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsFavorite
		{
			get
			{
				return this.isFavorite;
			}
			set
			{
				if ((this.isFavorite != value))
				{
					this.SendPropertyChanging();
					this.isFavorite = value;
					this.SendPropertyChanged("IsFavorite");
				}
			}
		}
		
		[Column(Name="[IsReadOnly]", Storage="isReadOnly", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsReadOnly
		{
			get
			{
				return this.isReadOnly;
			}
			set
			{
				if ((this.isReadOnly != value))
				{
					this.SendPropertyChanging();
					this.isReadOnly = value;
					this.SendPropertyChanged("IsReadOnly");
				}
			}
		}
		
		/// <summary>
		/// Int NOT NULL column; a new record holds 0 until it is set.
		/// </summary>
		[Column(Name="[VisitPriority]", Storage="priority", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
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
					this.SendPropertyChanging();
					this.priority = value;
					this.SendPropertyChanged("Priority");
				}
			}
		}

		[Column(Name="[IsArchive]", Storage="isShared", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? IsShared
		{
			get
			{
				return this.isShared;
			}
			set
			{
				// Same null-aware comparison as the other bool? flags.
				if ((this.isShared != value))
				{
					this.SendPropertyChanging();
					this.isShared = value;
					this.SendPropertyChanged("IsShared");
				}
			}
		}

    [Column(Name = "[IsCompressed]", Storage = "isLocked", DbType = "Bit NULL", 
      UpdateCheck=UpdateCheck.WhenChanged )]
		public override bool? IsLocked
		{
			get
			{
				return this.isLocked;
			}
			set
			{
				if ((this.isLocked != value))
				{
					this.SendPropertyChanging();
					this.isLocked = value;
					this.SendPropertyChanged("IsLocked");
				}
			}
		}
		
		[Column(Name="[IsDevice]", Storage="isPinned", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? IsPinned
		{
			get
			{
				return this.isPinned;
			}
			set
			{
				if ((this.isPinned != value))
				{
					this.SendPropertyChanging();
					this.isPinned = value;
					this.SendPropertyChanged("IsPinned");
				}
			}
		}
		
		[Column(Name="[IsEncrypted]", Storage="isIndexed", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? IsIndexed
		{
			get
			{
				return this.isIndexed;
			}
			set
			{
				if ((this.isIndexed != value))
				{
					this.SendPropertyChanging();
					this.isIndexed = value;
					this.SendPropertyChanged("IsIndexed");
				}
			}
		}
		
		[Column(Name="[IsHidden]", Storage="isEncrypted", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? IsEncrypted
		{
			get
			{
				return this.isEncrypted;
			}
			set
			{
				if ((this.isEncrypted != value))
				{
					this.SendPropertyChanging();
					this.isEncrypted = value;
					this.SendPropertyChanged("IsEncrypted");
				}
			}
		}

    [Column(Name = "[IsNormal]", Storage = "isCompressed", DbType = "Bit NULL", 
      UpdateCheck = UpdateCheck.WhenChanged)]
		public override bool? IsCompressed
		{
			get
			{
				return this.isCompressed;
			}
			set
			{
				if ((this.isCompressed != value))
				{
					this.SendPropertyChanging();
					this.isCompressed = value;
					this.SendPropertyChanged("IsCompressed");
				}
			}
		}
		
    [Column(Name = "[IsNotContentIndexed]", Storage = "isSynced", 
      DbType = "Bit NULL", UpdateCheck = UpdateCheck.WhenChanged )]
		public override bool? IsSynced
		{
			get
			{
				return this.isSynced;
			}
			set
			{
				if ((this.isSynced != value))
				{
					this.SendPropertyChanging();
					this.isSynced = value;
					this.SendPropertyChanged("IsSynced");
				}
			}
		}
		
		[Column(Name="[IsOffline]", Storage="isBackedUp", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? IsBackedUp
		{
			get
			{
				return this.isBackedUp;
			}
			set
			{
				if ((this.isBackedUp != value))
				{
					this.SendPropertyChanging();
					this.isBackedUp = value;
					this.SendPropertyChanged("IsBackedUp");
				}
			}
		}
		
		[Column(Name="[IsReparsePoint]", Storage="isVerified", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? IsVerified
		{
			get
			{
				return this.isVerified;
			}
			set
			{
				if ((this.isVerified != value))
				{
					this.SendPropertyChanging();
					this.isVerified = value;
					this.SendPropertyChanged("IsVerified");
				}
			}
		}
		
		[Column(Name="[IsSparseFile]", Storage="isTrashed", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? IsTrashed
		{
			get
			{
				return this.isTrashed;
			}
			set
			{
				if ((this.isTrashed != value))
				{
					this.SendPropertyChanging();
					this.isTrashed = value;
					this.SendPropertyChanged("IsTrashed");
				}
			}
		}
		
		[Column(Name="[IsSystem]", Storage="isExported", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? IsExported
		{
			get
			{
				return this.isExported;
			}
			set
			{
				if ((this.isExported != value))
				{
					this.SendPropertyChanging();
					this.isExported = value;
					this.SendPropertyChanged("IsExported");
				}
			}
		}
		
		[Column(Name="[IsTemporary]", Storage="isImported", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? IsImported
		{
			get
			{
				return this.isImported;
			}
			set
			{
				if ((this.isImported != value))
				{
					this.SendPropertyChanging();
					this.isImported = value;
					this.SendPropertyChanged("IsImported");
				}
			}
		}
		
		[Column(Name="[LastAccess]", Storage="modifiedDate", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override DateTime? ModifiedDate
		{
			get
			{
				return this.modifiedDate;
			}
			set
			{
				if ((this.modifiedDate != value))
				{
					this.SendPropertyChanging();
					this.modifiedDate = value;
					this.SendPropertyChanged("ModifiedDate");
				}
			}
		}
		
		/// <summary>
		/// Nullable long, so null means no stored value and is kept distinct from 0.
		/// </summary>
		[Column(Name="[LastStay]", Storage="revision", DbType="BigInt NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override long? Revision
		{
			get
			{
				return this.revision;
			}
			set
			{
				if ((this.revision != value))
				{
					this.SendPropertyChanging();
					this.revision = value;
					this.SendPropertyChanged("Revision");
				}
			}
		}
		
		/// <summary>
		/// Nullable timestamp; null is written as SQL NULL.
		/// </summary>
		[Column(Name="[LastVisit]", Storage="accessedDate", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override DateTime? AccessedDate
		{
			get
			{
				return this.accessedDate;
			}
			set
			{
				if ((this.accessedDate != value))
				{
					this.SendPropertyChanging();
					this.accessedDate = value;
					this.SendPropertyChanged("AccessedDate");
				}
			}
		}

		[Column(Name="[LastWrite]", Storage="expiryDate", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override DateTime? ExpiryDate
		{
			get
			{
				return this.expiryDate;
			}
			set
			{
				if ((this.expiryDate != value))
				{
					this.SendPropertyChanging();
					this.expiryDate = value;
					this.SendPropertyChanged("ExpiryDate");
				}
			}
		}
		
		/// <summary>
		/// Foreign-key association in which this record's FilePath matches the folder's Name.
		/// </summary>
		[Association(Name="_806586719", Storage="directory", ThisKey="FilePath", OtherKey="Name", IsForeignKey=true)]
		public Folder2 Directory
		{
			get
			{
				return this.directory.Entity;
			}
			set
			{
				Folder2 previousValue;
				
				previousValue = directory.Entity;
        // The second condition lets the first assignment through even when the value matches. For
        // example, on a fresh record Directory = null still runs the body, because nothing has
        // been loaded or assigned yet. That marks the reference as assigned and sets FilePath to
        // null.
        if (previousValue != value || 
          !directory.HasLoadedOrAssignedValue)
				{
					this.SendPropertyChanging();
					// Within this setter, the old folder loses this record from its Mappings
					// before the new folder gains it.
					if (previousValue != null)
          {
						directory.Entity = null;
						previousValue.Mappings.Remove(this);
					}
					directory.Entity = value;
					if (value != null)
          {
						value.Mappings.Add(this);
						// The key goes straight into the link, bypassing the FilePath setter and
						// its exception, so FilePath always equals the new folder's Name.
						filePath.Value = value.Name;
					}
					else
          {
						// Unassigning the folder also clears the key, so FilePath reads null
						// afterwards.
						filePath.Value = null;
					}
					this.SendPropertyChanged("Directory");
				}
			}
		}
		
		/// <summary>
		/// Answers the base Metadata member with the containing folder, or null when there is none.
		/// </summary>
		public override FileEntity Metadata
		{
			get
			{
				return this.Directory;
			}
		}
		
		[Association(Name="_2002208945", Storage="fileLinks", OtherKey="FileId", ThisKey="FileName")]
    public System.Data.Linq.EntitySet<FileBackup2> FileLinks
		{
			get
			{
				// The flag is set before loading, so a read of FileLinks made during the load does
				// not start a second load.
				if (!this.linksLoaded)
        {
					this.linksLoaded = true;
					this.LoadFileLinks(this, this.fileLinks, "__1521270244");
				}
				return this.fileLinks;
			}
			set
			{
				// Assign replaces the set's contents. That fires detach for removed items and
				// attach for added ones, which rewrites their OwnerFile references.
				this.fileLinks.Assign(value);
			}
		}
		
		private void AttachFileLink(FileBackup2 entity)
		{
			// The change is announced before the child's reference is rewritten, so the tracker
			// records this record as modified.
			this.SendPropertyChanging();
			entity.OwnerFile = this;
		}
		
		private void DetachFileLink(FileBackup2 entity)
		{
			this.SendPropertyChanging();
			entity.OwnerFile = null;
		}
		
		/// <summary>
		/// Built fresh on every read from the FileLinks rows: each row that has a SavedFile and is
		/// not deleted contributes that record. The returned set is standalone, so editing it does
		/// not change FileLinks.
		/// </summary>
		public System.Data.Linq.EntitySet<PermissionRecord> LinkedNodes
		{
			get
			{
				EntitySet<PermissionRecord> nodes = new EntitySet<PermissionRecord>();
				if (this.FileLinks != null)
        {
					// Because the flag is cleared here, the FileLinks read in the foreach below
					// runs LoadFileLinks again before enumeration starts.
					this.linksLoaded = false;
					foreach (FileBackup2 entity in this.FileLinks)
          {
						if (((entity.SavedFile != null)
									&& (entity.IsDeleted == false)))
            {
							nodes.Add(entity.SavedFile);
						}
					}
				}
				return nodes;
			}
		}
		
		[Association(Name="_1110834265", Storage="backLinks", OtherKey="Summary", ThisKey="FileName")]
    public System.Data.Linq.EntitySet<FileBackup2> BackLinks
		{
			get
			{
				// Loads at most once per flag reset, as FileLinks does.
				if (!this.backLinksLoaded)
        {
					this.backLinksLoaded = true;
					this.LoadBackLinks(this, this.backLinks, "__1972852877");
				}
				return this.backLinks;
			}
			set
			{
				this.backLinks.Assign(value);
			}
		}
		
		private void AttachBackLink(FileBackup2 entity)
		{
			this.SendPropertyChanging();
			// Rows reached through their Summary key get SavedFile set to this record. This is the
			// same member that LinkedNodes reads from FileLinks rows.
			entity.SavedFile = this;
		}
		
		private void DetachBackLink(FileBackup2 entity)
		{
			this.SendPropertyChanging();
			entity.SavedFile = null;
		}
		
		[Association(Name="__983133719", Storage="tags", OtherKey="FileId", ThisKey="FileName")]
    public System.Data.Linq.EntitySet<TagRecord> 
      Tags
		{
			get
			{
				// Same once-per-reset lazy load as the other collections.
				if ((this.tagsLoaded == false))
        {
					this.tagsLoaded = true;
					this.LoadTags(this, this.tags, "_1389758217");
				}
				return this.tags;
			}
			set
			{
				this.tags.Assign(value);
			}
		}
		
		private void AttachTag(TagRecord entity)
		{
			this.SendPropertyChanging();
			// Each tag's File back-reference is pointed at this record.
			entity.File = this;
		}
		
		private void DetachTag(TagRecord entity)
		{
			this.SendPropertyChanging();
			entity.File = null;
		}
		
		/// <summary>
		/// Built fresh on each read: every non-deleted TagRecord that has an Entry contributes that
		/// Entry. The result is standalone and not tracked as this record's collection.
		/// </summary>
		public System.Data.Linq.EntitySet<FolderEntry2> Labels
		{
			get
			{
				EntitySet<FolderEntry2> labels =
          new EntitySet<FolderEntry2>();
				if (this.Tags != null)
        {
					// Clearing tagsLoaded makes the Tags read in the foreach below call LoadTags
					// again.
					this.tagsLoaded = false;
					foreach (TagRecord lh in this.Tags)
          {
						if (((lh.Entry != null)
									&& (lh.IsDeleted == false)))
            {
							labels.Add(lh.Entry);
						}
					}
				}
				return labels;
			}
		}
		
		[Association(Name="__1830774482", Storage="shares", OtherKey="FileId", ThisKey="FileName")]
    public System.Data.Linq.EntitySet<FileNodeDataStream> 
      Shares
		{
			get
			{
				if ((this.sharesLoaded == false))
        {
					this.sharesLoaded = true;
					this.LoadShares(this, this.shares, "_559916691");
				}
				return this.shares;
			}
			set
			{
				this.shares.Assign(value);
			}
		}
		
		private void AttachShare(FileNodeDataStream entity)
		{
			this.SendPropertyChanging();
			// FileNodeDataStream and FileNote children both use a ParentFileNode back-reference.
			entity.ParentFileNode = this;
		}
		
		private void DetachShare(FileNodeDataStream entity)
		{
			this.SendPropertyChanging();
			entity.ParentFileNode = null;
		}
		
		[Association(Name="__1318052807", Storage="versions", OtherKey="FileId", ThisKey="FileName")]
    public System.Data.Linq.EntitySet<FileNote> Versions
		{
			get
			{
				if ((this.versionsLoaded == false))
        {
					this.versionsLoaded = true;
					this.LoadVersions(this, this.versions, "__1820692243");
				}
				return this.versions;
			}
			set
			{
				this.versions.Assign(value);
			}
		}
		
		private void AttachVersion(FileNote entity)
		{
			this.SendPropertyChanging();
			entity.ParentFileNode = this;
		}
		
		private void DetachVersion(FileNote entity)
		{
			this.SendPropertyChanging();
			entity.ParentFileNode = null;
		}
		
		[Association(Name="_650444318", Storage="locks", OtherKey="FileId", ThisKey="FileName")]
    public System.Data.Linq.EntitySet<FileApplication2> 
      Locks
		{
			get
			{
				if ((this.locksLoaded == false))
        {
					this.locksLoaded = true;
					this.LoadLocks(this, this.locks, "_1388383050");
				}
				return this.locks;
			}
			set
			{
				this.locks.Assign(value);
			}
		}
		
		private void AttachLock(FileApplication2 entity)
		{
			this.SendPropertyChanging();
			// Lock rows point back through their Owner member.
			entity.Owner = this;
		}
		
		private void DetachLock(FileApplication2 entity)
		{
			this.SendPropertyChanging();
			entity.Owner = null;
		}
		
		/// <summary>
		/// Unlike the other child sets, which join on the child's FileId or Summary, this
		/// association joins on the child's Key.
		/// </summary>
		[Association(Name="_2004791316", Storage="histories", OtherKey="Key", ThisKey="FileName")]
    public System.Data.Linq.EntitySet<FileBrowseable> 
      Histories
		{
			get
			{
				if ((this.historiesLoaded == false))
        {
					this.historiesLoaded = true;
					this.LoadHistories(this, this.histories, "__662329053");
				}
				return this.histories;
			}
			set
			{
				this.histories.Assign(value);
			}
		}
		
		private void AttachHistory(FileBrowseable entity)
		{
			this.SendPropertyChanging();
			entity.Parent = this;
		}
		
		private void DetachHistory(FileBrowseable entity)
		{
			this.SendPropertyChanging();
			entity.Parent = null;
		}
		
		[Association(Name="__2065737800", Storage="snapshots", OtherKey="FileId", ThisKey="FileName")]
    public System.Data.Linq.EntitySet<FileImage> Snapshots
		{
			get
			{
				if ((this.snapshotsLoaded == false))
        {
					this.snapshotsLoaded = true;
					this.LoadSnapshots(this, this.snapshots, "__542009722");
				}
				return this.snapshots;
			}
			set
			{
				this.snapshots.Assign(value);
			}
		}
		
		private void AttachSnapshot(FileImage entity)
		{
			this.SendPropertyChanging();
			// Snapshot rows point back through their Owner2 member.
			entity.Owner2 = this;
		}
		
		private void DetachSnapshot(FileImage entity)
		{
			this.SendPropertyChanging();
			entity.Owner2 = null;
		}
		
		[Association(Name="_1165556732", Storage="audits", OtherKey="FileId", ThisKey="FileName")]
    public System.Data.Linq.EntitySet<FileMediaStream2> 
      Audits
		{
			get
			{
				if ((this.auditsLoaded == false))
        {
					this.auditsLoaded = true;
					this.LoadAudits(this, this.audits, "__550223227");
				}
				return this.audits;
			}
			set
			{
				this.audits.Assign(value);
			}
		}
		
		private void AttachAudit(FileMediaStream2 entity)
		{
			this.SendPropertyChanging();
			// FileMediaStream2 and FileMessage children share the ParentFile back-reference name.
			entity.ParentFile = this;
		}
		
		private void DetachAudit(FileMediaStream2 entity)
		{
			this.SendPropertyChanging();
			entity.ParentFile = null;
		}
		
		[Association(Name="_74063232", Storage="checkpoints", OtherKey="FileId", ThisKey="FileName")]
    public System.Data.Linq.EntitySet<FileMessage> Checkpoints
		{
			get
			{
				if ((this.checkpointsLoaded == false))
        {
					this.checkpointsLoaded = true;
					this.LoadCheckpoints(this, this.checkpoints, "_265490663");
				}
				return this.checkpoints;
			}
			set
			{
				this.checkpoints.Assign(value);
			}
		}
		
		private void AttachCheckpoint(FileMessage entity)
		{
			this.SendPropertyChanging();
			entity.ParentFile = this;
		}
		
		private void DetachCheckpoint(FileMessage entity)
		{
     // Announces the change before the back-reference is cleared, as the other detach callbacks
     // do.
     this.SendPropertyChanging();
     entity.ParentFile = null;
		}

    /// <summary>
    /// Holds the folder when one is set, otherwise an empty array. For example, with a folder
    /// Parents.Length is 1 and without one it is 0; CopyTo compares children's visit counts against
    /// their Parents.Length.
    /// </summary>
    public override ScriptibleEntity[] Parents
    {
      get
      {
        if( this.parentsCache == null )
        {
          var list = new System.Collections.Generic.List<ScriptibleEntity>();
          if( this.Directory != null ) 
            list.Add( this.Directory );
          this.parentsCache = list.ToArray();
        }
        return this.parentsCache;
      }
      set
      {
        // Only null is acted on, as an invalidation that makes the next read rebuild from
        // Directory. Any non-null value is ignored.
        if( value == null )
          this.parentsCache = null;
      }
    }

    /// <summary>
    /// Concatenates the ten collections in a fixed order, FileLinks first and Checkpoints last.
    /// Building the array reads each collection getter and so triggers any pending lazy load. The
    /// array stays as built until Children is set to null.
    /// </summary>
    public override ScriptibleEntity[] Children
    {
      get
      {
        if( this.childrenCache == null )
        {
          var list = new System.Collections.Generic.List<ScriptibleEntity>();
          foreach( var collectionEntity in this.FileLinks )
            list.Add( collectionEntity );
          foreach( var collectionEntity in this.BackLinks )
            list.Add( collectionEntity );
          foreach( var collectionEntity in this.Tags )
            list.Add( collectionEntity );
          foreach( var collectionEntity in this.Shares )
            list.Add( collectionEntity );
          foreach( var collectionEntity in this.Versions )
            list.Add( collectionEntity );
          foreach( var collectionEntity in this.Locks )
            list.Add( collectionEntity );
          foreach( var collectionEntity in this.Histories )
            list.Add( collectionEntity );
          foreach( var collectionEntity in this.Snapshots )
            list.Add( collectionEntity );
          foreach( var collectionEntity in this.Audits )
            list.Add( collectionEntity );
          foreach( var collectionEntity in this.Checkpoints )
            list.Add( collectionEntity );
          this.childrenCache = list.ToArray();
        }
        return this.childrenCache;
      }
      set
      {
        if( value == null )
          this.childrenCache = null;
      }
    }

    /// <summary>
    /// Goes through the Directory setter, so the record leaves its folder's Mappings and FilePath
    /// becomes null. parentsCache is left as it is; set Parents to null to rebuild it.
    /// </summary>
    public override void DetachFromParents()
    {
      this.Directory = null;
    }

    /// <summary>
    /// Weak reference, so a copy referenced only here can be garbage-collected, after which
    /// CopyCache reads null.
    /// </summary>
    System.WeakReference copyCacheRef = null;

    public FileNode CopyCache
    {
      get
      {
        return this.copyCacheRef == null ? 
          null : this.copyCacheRef.Target as FileNode;
      }
      set
      {
        // A new wrapper is made on every set, including for null, which then reads back as null.
        this.copyCacheRef = new System.WeakReference( value );
      }
    }

    /// <summary>
    /// Creates an empty FileNode and fills it through CopyTo, so both entry points share the same
    /// copy rules.
    /// </summary>
    public FileNode CreateCopy( bool keepLinks )
    {
      var node = new FileNode();
      this.CopyTo( node, keepLinks );
      return node;
    }

    /// <summary>
    /// Copies base state, every mapped scalar, and five child collections into node. keepLinks is
    /// passed down to each child's copy, and when it is false a child whose parents have all been
    /// copied is detached from them. The visit markers set here are not cleared by this method, so
    /// a later run reuses earlier copies unless something resets the markers first.
    /// </summary>
    public void CopyTo( FileNode node, bool keepLinks )
    {
      // Base-class state is copied first, then each mapped scalar in the order the class declares
      // them.
      this.CopyBaseStateTo( node );
      // Only the folder key is copied; this method gives the copy no Directory reference.
      node.FileName = this.FileName;
      node.FilePath = this.FilePath;
      node.FileType = this.FileType;
      node.FileSize = this.FileSize;
      node.FileOwner = this.FileOwner;
      node.IsHidden = this.IsHidden;
      node.IsArchived = this.IsArchived;
      node.Comment = this.Comment;
      node.CreatedDate = this.CreatedDate;
      node.IsSystem = this.IsSystem;
      node.IsFavorite = this.IsFavorite;
      node.IsReadOnly = this.IsReadOnly;
      node.Priority = this.Priority;
      node.IsShared = this.IsShared;
      node.IsLocked = this.IsLocked;
      node.IsPinned = this.IsPinned;
      node.IsIndexed = this.IsIndexed;
      node.IsEncrypted = this.IsEncrypted;
      node.IsCompressed = this.IsCompressed;
      node.IsSynced = this.IsSynced;
      node.IsBackedUp = this.IsBackedUp;
      node.IsVerified = this.IsVerified;
      node.IsTrashed = this.IsTrashed;
      node.IsExported = this.IsExported;
      node.IsImported = this.IsImported;
      node.ModifiedDate = this.ModifiedDate;
      node.Revision = this.Revision;
      node.AccessedDate = this.AccessedDate;
      node.ExpiryDate = this.ExpiryDate;

      // An array copy is iterated so the loop is not disturbed if DetachFromParents changes the
      // live collection.
      var children = FileLinks.ToArray();
      foreach( var child in children )
      {
        FileBackup backupCopy;
        // A child reached from several parents is copied once. The first visit stores its copy in
        // Snapshot and sets IsVisited, and later visits reuse that copy, so all parent copies
        // share one child copy.
        if( !( child.IsVisited ) )
        {
          backupCopy = child.CreateSnapshot( keepLinks );
          child.Snapshot = backupCopy;
          child.IsVisited = true;
        }
        else
          backupCopy = ( FileBackup ) child.Snapshot;
        node.FileLinks.Add( backupCopy );
        // visitCount counts the parents that have copied this child. Without keepLinks, the child
        // is detached once every parent has done so. Example: a row with Parents.Length 2 is
        // snapshotted on the first visit (count 1) and detached on the second (count 2).
        child.visitCount++;
        if( !keepLinks 
          && child.visitCount == child.Parents.Length )
          child.DetachFromParents();
      }

      // Same visit rule for BackLinks. A row already visited through another parent's FileLinks
      // reuses its Snapshot here.
      children = BackLinks.ToArray();
      foreach( var child in children )
      {
        FileBackup backupCopy;
        if( !( child.IsVisited ) )
        {
          backupCopy = child.CreateSnapshot( keepLinks );
          child.Snapshot = backupCopy;
          child.IsVisited = true;
        }
        else
          backupCopy = ( FileBackup ) child.Snapshot;
        node.BackLinks.Add( backupCopy );
        child.visitCount++;
        if( !keepLinks 
          && child.visitCount == child.Parents.Length )
          child.DetachFromParents();
      }

      // Tags use CreateCopy and CopyTarget in place of CreateSnapshot and Snapshot, under the same
      // once-only rule.
      var tags = this.Tags.ToArray();
      foreach( var tag in tags )
      {
        FileLink linkCopy;
        if( !( tag.IsVisited ) )
        {
          linkCopy = tag.CreateCopy( keepLinks );
          tag.CopyTarget = linkCopy;
          tag.IsVisited = true;
        }
        else
          linkCopy = ( FileLink ) tag.CopyTarget;
        node.Tags.Add( linkCopy );
        tag.visitCount++;
        if( !keepLinks 
          && tag.visitCount == tag.Parents.Length )
          tag.DetachFromParents();
      }

      // Same once-only copy and detach rule for the data-stream children.
      var shares = this.Shares.ToArray();
      foreach( var share in shares )
      {
        FileDataStream streamCopy;
        if( !( share.IsVisited ) )
        {
          streamCopy = share.CreateSnapshot( keepLinks );
          share.Snapshot = streamCopy;
          share.IsVisited = true;
        }
        else
          streamCopy = ( FileDataStream ) share.Snapshot;
        node.Shares.Add( streamCopy );
        share.visitCount++;
        if( !keepLinks 
          && share.visitCount == share.Parents.Length )
          share.DetachFromParents();
      }

      // Same rule for Versions, producing FileNote2 copies added to node.Versions.
      var versions = this.Versions.ToArray();
      foreach( var version in versions )
      {
        FileNote2 noteCopy;
        if( !( version.IsVisited ) )
        {
          noteCopy = version.CreateSnapshot( keepLinks );
          version.Snapshot = noteCopy;
          version.IsVisited = true;
        }
        else
          noteCopy = ( FileNote2 ) version.Snapshot;
        node.Versions.Add( noteCopy );
        version.visitCount++;
        if( !keepLinks 
          && version.visitCount == version.Parents.Length )
          version.DetachFromParents();
      }
    }
  }
}
