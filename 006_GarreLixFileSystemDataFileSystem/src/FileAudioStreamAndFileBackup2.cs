/*
 * Maps audio-stream metadata rows and file-backup rows to LINQ to SQL entities, with an abstract
 * audio base class and a change-handler base. Each column setter skips equal values and otherwise
 * raises PropertyChanging with shared empty arguments, stores the value, then raises
 * PropertyChanged with the property name. Association setters keep both sides consistent: they
 * move this record between parents' collections and copy the parent's key into the foreign-key
 * field. Parents and Children build cached arrays that graph walks such as ResetVisited follow.
 * Snapshots copy column values into separate objects held only by weak references.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// Abstract base for audio metadata records. Concrete classes supply the storage and change
	/// notification for each column. This class holds the shared behaviour: comparing by FileId,
	/// copying values, and clearing visit marks through Children.
	/// </summary>
	public abstract class AudioFileBase : TableRecord
	{
		public abstract override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public abstract override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		public abstract string FileId {get; set;}
		public abstract string AudioTitle {get; set;}
		public abstract string AudioAlbum {get; set;}
		public abstract string AudioGenre {get; set;}
		public abstract string AudioAuthor {get; set;}
		public abstract System.Nullable<System.TimeSpan> AudioLength {get; set;}
		public abstract System.Nullable<int> TrackNumber {get; set;}
		public abstract string AudioAlbumAuthor {get; set;}
		public abstract System.Nullable<int> AudioBitRate {get; set;}
		public abstract System.Data.Linq.Binary AudioPicture {get; set;}
		public abstract string AudioYear {get; set;}
		public abstract FileEntityBase FileEntity {get;}
		/// <summary>
		/// Compares by FileId alone, using ordinal string equality, so two records whose FileId is
		/// null also count as the same file; a null entity throws NullReferenceException.
		/// </summary>
		public bool IsSameFile(AudioFileBase entity)
		{
			return this.FileId == entity.FileId;
		}
		/// <summary>
		/// Runs CopyBaseStateTo first, then copies each column property, so every target setter
		/// fires its change events where the value differs. Associations such as StoredFile are not
		/// copied. Reading AudioPicture here can trigger its deferred load on the source.
		/// </summary>
		public virtual void CopyValuesTo(AudioFileBase target)
		{
			this.CopyBaseStateTo(target);
			target.FileId = this.FileId;
			target.AudioTitle = this.AudioTitle;
			target.AudioAlbum = this.AudioAlbum;
			target.AudioGenre = this.AudioGenre;
			target.AudioAuthor = this.AudioAuthor;
			target.AudioLength = this.AudioLength;
			target.TrackNumber = this.TrackNumber;
			target.AudioAlbumAuthor = this.AudioAlbumAuthor;
			target.AudioBitRate = this.AudioBitRate;
			target.AudioPicture = this.AudioPicture;
			target.AudioYear = this.AudioYear;
		}
		/// <summary>
		/// Clears IsVisited before recursing, and a node already cleared returns at once, so graphs
		/// with cycles or shared children finish. Example: A has child B, and B has child A.
		/// Resetting A clears A and recurses into B; B clears itself and calls A.ResetVisited,
		/// which sees IsVisited false and stops.
		/// </summary>
		public override void ResetVisited()
		{
			if ((this.IsVisited == true))
			{
				this.IsVisited = false;
				this.visitCount = 0;
				// Reading Children may build and cache the child array; for FileAudioStream this
				// reads Backups and can run ProcessBackups once.
				foreach (ScriptibleEntity _item in this.Children)
				{
					_item.ResetVisited();
				}
			}
		}
	}
}
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// One row per file, keyed by FileID, which is also the foreign key to the stored file.
	/// </summary>
	[System.Data.Linq.Mapping.Table(Name="FileSys.[FileAudioStream]")]
	public class FileAudioStream : AudioFileBase, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging
	{
		/// <summary>
		/// Backing delegates for the two events; the custom add and remove accessors update them
		/// with compare-and-swap.
		/// </summary>
		private System.ComponentModel.PropertyChangingEventHandler __PropertyChanging;
		private System.ComponentModel.PropertyChangedEventHandler __PropertyChanged;
		
		// Fields
		private System.Data.Linq.EntityRef<FileMediaStream2> _StoredFile;
		/// <summary>
		/// _StoredFile (above) starts at its default, meaning not loaded or assigned, which the
		/// StoredFile setter checks; FileID is both this row's key and the link to that parent.
		/// </summary>
		private string _FileID;
		private string _AudioTitle;
		private string _AudioAlbum;
		private string _AudioGenre;
		private string _AudioAuthor;
		private System.Nullable<System.TimeSpan> _AudioLength;
		private System.Nullable<int> _AduioTrackNumber;
		private string _AudioAlbumAuthor;
		private System.Nullable<int> _AudioBitRate;
		/// <summary>
		/// Deferred column: the picture is read from the database only when Value is first
		/// accessed.
		/// </summary>
		private System.Data.Linq.Link<System.Data.Linq.Binary> _AudioPicture;
		private string _AudioYear;
		/// <summary>
		/// Child backup rows; the constructor wires attach and detach callbacks so each child's
		/// File back-reference follows membership.
		/// </summary>
		private System.Data.Linq.EntitySet<FileCustomAudioStream> _Backups;
		
		// OnCreated method
		private void OnCreated()
		{
			// Called from the constructor after _Backups exists, handing the new instance to the
			// data context's stream hook.
			FileSystemVShellDataContext.RaiseStreamChange(this);
		}
		/// <summary>
		/// Lets changeHandler fill changes from the backup set. When any items were produced, the
		/// data context is notified with handlerName, and only after that notification returns is
		/// IsDataInitializing cleared on each changed item. With no changeHandler, changes stays
		/// empty and nothing is notified.
		/// </summary>
		private void ProcessBackups(ScriptibleEntity sender, System.Data.Linq.EntitySet<FileCustomAudioStream> entitySet, string handlerName)
		{
			System.Collections.Generic.List<FileCustomAudioStream> changes = new System.Collections.Generic.List<FileCustomAudioStream>();
			HandlingResult handled = HandlingResult.UnHandled;
			if (this.changeHandler != null)
			{
				// The handler may add items to changes and may set handled, which starts as
				// UnHandled.
				this.changeHandler.ProcessItems(this, entitySet, changes, ref handled);
			}
			if ((handled != HandlingResult.Handled))
			{
				System.Collections.Generic.List<FileCustomAudioStream> __origChange = new System.Collections.Generic.List<FileCustomAudioStream>(entitySet);
			}
			if ((changes.Count > 0))
			{
				bool __handlerWasFound;
				FileSystemVShellDataContext.NotifyRecords08(this, changes, handlerName, out __handlerWasFound);
				foreach (FileCustomAudioStream item in changes)
					item.IsDataInitializing = false;
			}
		}
		
		/// <summary>
		/// Always returns false.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		
		// PropertyChanging event
		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			// Lock-free subscribe: combines the handler with a snapshot of the list and publishes
			// the result only if the field still holds that snapshot. If another thread changed
			// the field meanwhile, CompareExchange returns the newer list and the loop retries
			// with it. Adding null leaves the list unchanged.
			add
			{
				System.ComponentModel.PropertyChangingEventHandler inInvocationList;
				System.ComponentModel.PropertyChangingEventHandler previousInvocationList = this.__PropertyChanging;
				do
				{
					inInvocationList = previousInvocationList;;
					System.ComponentModel.PropertyChangingEventHandler combinedSudokuPiece = (System.ComponentModel.PropertyChangingEventHandler)(object)System.Delegate.Combine(inInvocationList, value);
					previousInvocationList = System.Threading.Interlocked.CompareExchange(ref this.__PropertyChanging, combinedSudokuPiece, inInvocationList);
				}
				while (previousInvocationList != inInvocationList);
			}
			// Same compare-and-swap retry using Delegate.Remove. Removing a handler that isn't
			// subscribed leaves the list unchanged, and removing the last one sets the field to
			// null.
			remove
			{
				System.ComponentModel.PropertyChangingEventHandler inInvocationList;
				System.ComponentModel.PropertyChangingEventHandler previousInvocationList = this.__PropertyChanging;
				do
				{
					inInvocationList = previousInvocationList;;
					System.ComponentModel.PropertyChangingEventHandler removedSudokuPiece = (System.ComponentModel.PropertyChangingEventHandler)(object)System.Delegate.Remove(inInvocationList, value);
					previousInvocationList = System.Threading.Interlocked.CompareExchange(ref this.__PropertyChanging, removedSudokuPiece, inInvocationList);
				}
				while (previousInvocationList != inInvocationList);
			}
		}
		
		// PropertyChanged event
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			// Same compare-and-swap pattern, applied to the PropertyChanged list.
			add
			{
				System.ComponentModel.PropertyChangedEventHandler inInvocationList;
				System.ComponentModel.PropertyChangedEventHandler previousInvocationList = this.__PropertyChanged;
				do
				{
					inInvocationList = previousInvocationList;;
					System.ComponentModel.PropertyChangedEventHandler combinedSudokuPiece = (System.ComponentModel.PropertyChangedEventHandler)(object)System.Delegate.Combine(inInvocationList, value);
					previousInvocationList = System.Threading.Interlocked.CompareExchange(ref this.__PropertyChanged, combinedSudokuPiece, inInvocationList);
				}
				while (previousInvocationList != inInvocationList);
			}
			remove
			{
				System.ComponentModel.PropertyChangedEventHandler inInvocationList;
				System.ComponentModel.PropertyChangedEventHandler previousInvocationList = this.__PropertyChanged;
				do
				{
					inInvocationList = previousInvocationList;;
					System.ComponentModel.PropertyChangedEventHandler removedSudokuPiece = (System.ComponentModel.PropertyChangedEventHandler)(object)System.Delegate.Remove(inInvocationList, value);
					previousInvocationList = System.Threading.Interlocked.CompareExchange(ref this.__PropertyChanged, removedSudokuPiece, inInvocationList);
				}
				while (previousInvocationList != inInvocationList);
			}
		}
		
		// sendPropertyChanging method
		protected virtual void SendPropertyChanging()
		{
			// Raised before a value changes, with one shared arguments object whose property name
			// is empty, so listeners learn that something changes but not which property.
			if ((this.__PropertyChanging != null))
			{
				this.__PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		// sendPropertyChanged method
		protected virtual void SendPropertyChanged(string propertyName)
		{
			// Raised after a change with the property's public name, which can differ from the
			// column, e.g. TrackNumber for column AduioTrackNumber.
			if ((this.__PropertyChanged != null))
			{
				this.__PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Uses FileId as the key; while FileId is null the ToString call throws
		/// NullReferenceException.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				return this._FileID.ToString();
			}
		}
		
		/// <summary>
		/// Optional hook consulted by ProcessBackups; while null, no backup changes are produced.
		/// </summary>
		public ItemChangeHandler changeHandler = null;
		public object UserData = null;
		/// <summary>
		/// Set by the first Backups read; setting it back to false makes the next read run
		/// ProcessBackups again.
		/// </summary>
		public bool backupsLoaded = false;
		/// <summary>
		/// Built lazily by Parents and Children; assigning null to those properties clears the
		/// cache so the next read rebuilds it.
		/// </summary>
		private ScriptibleEntity[] parentsCache = null;
		private ScriptibleEntity[] childrenCache = null;
		/// <summary>
		/// Weak, so a snapshot referenced only here can be collected, after which Snapshot returns
		/// null.
		/// </summary>
		private System.WeakReference snapshotRef = null;
		
		// Constructor
		public FileAudioStream()
		{
			this._StoredFile = default(System.Data.Linq.EntityRef<FileMediaStream2>);
			// The set calls these callbacks whenever an entity is added to or removed from it.
			this._Backups = new System.Data.Linq.EntitySet<FileCustomAudioStream>(new System.Action<FileCustomAudioStream>(this._Backups_Attach), new System.Action<FileCustomAudioStream>(this._Backups_Detach));
			OnCreated();
		}
		
		/// <summary>
		/// Primary key, held as a string though the database type is uniqueidentifier.
		/// </summary>
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[FileID]", Storage="_FileID", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId
		{
			get
			{
				return this._FileID;
			}
			set
			{
				// Every column setter follows this pattern: equal values are ignored, so assigning
				// the current value raises no events.
				if ((this._FileID != value))
				{
					this.SendPropertyChanging();
					this._FileID = value;
					this.SendPropertyChanged("FileId");
				}
			}
		}
		
		/// <summary>
		/// WhenChanged puts this column in the optimistic-concurrency check only when it was
		/// modified; the NVarChar length limit is enforced by the database, not by the setter.
		/// </summary>
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[AudioTitle]", Storage="_AudioTitle", DbType="NVarChar(150) NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string AudioTitle
		{
			get
			{
				return this._AudioTitle;
			}
			set
			{
				if ((this._AudioTitle != value))
				{
					this.SendPropertyChanging();
					this._AudioTitle = value;
					this.SendPropertyChanged("AudioTitle");
				}
			}
		}
		
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[AudioAlbum]", Storage="_AudioAlbum", DbType="NVarChar(80) NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string AudioAlbum
		{
			get
			{
				return this._AudioAlbum;
			}
			set
			{
				if ((this._AudioAlbum != value))
				{
					this.SendPropertyChanging();
					this._AudioAlbum = value;
					this.SendPropertyChanged("AudioAlbum");
				}
			}
		}
		
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[AudioGenre]", Storage="_AudioGenre", DbType="NVarChar(50) NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string AudioGenre
		{
			get
			{
				return this._AudioGenre;
			}
			set
			{
				if ((this._AudioGenre != value))
				{
					this.SendPropertyChanging();
					this._AudioGenre = value;
					this.SendPropertyChanged("AudioGenre");
				}
			}
		}
		
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[AudioAuthor]", Storage="_AudioAuthor", DbType="NVarChar(100) NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string AudioAuthor
		{
			get
			{
				return this._AudioAuthor;
			}
			set
			{
				if ((this._AudioAuthor != value))
				{
					this.SendPropertyChanging();
					this._AudioAuthor = value;
					this.SendPropertyChanged("AudioAuthor");
				}
			}
		}
		
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[AudioLength]", Storage="_AudioLength", DbType="Time NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override System.Nullable<System.TimeSpan> AudioLength
		{
			get
			{
				return this._AudioLength;
			}
			set
			{
				if ((this._AudioLength != value))
				{
					this.SendPropertyChanging();
					this._AudioLength = value;
					this.SendPropertyChanged("AudioLength");
				}
			}
		}
		
		/// <summary>
		/// The database column AduioTrackNumber is mapped to property TrackNumber, and the change
		/// event uses the property name.
		/// </summary>
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[AduioTrackNumber]", Storage="_AduioTrackNumber", DbType="Int NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override System.Nullable<int> TrackNumber
		{
			get
			{
				return this._AduioTrackNumber;
			}
			set
			{
				if ((this._AduioTrackNumber != value))
				{
					this.SendPropertyChanging();
					this._AduioTrackNumber = value;
					this.SendPropertyChanged("TrackNumber");
				}
			}
		}
		
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[AudioAlbumAuthor]", Storage="_AudioAlbumAuthor", DbType="NVarChar(100) NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string AudioAlbumAuthor
		{
			get
			{
				return this._AudioAlbumAuthor;
			}
			set
			{
				if ((this._AudioAlbumAuthor != value))
				{
					this.SendPropertyChanging();
					this._AudioAlbumAuthor = value;
					this.SendPropertyChanged("AudioAlbumAuthor");
				}
			}
		}
		
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[AudioBitRate]", Storage="_AudioBitRate", DbType="Int NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override System.Nullable<int> AudioBitRate
		{
			get
			{
				return this._AudioBitRate;
			}
			set
			{
				if ((this._AudioBitRate != value))
				{
					this.SendPropertyChanging();
					this._AudioBitRate = value;
					this.SendPropertyChanged("AudioBitRate");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never keeps the picture out of concurrency checks, so the image is never
		/// compared on update.
		/// </summary>
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[AudioPicture]", Storage="_AudioPicture", DbType="Image NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.Never)]
		public override System.Data.Linq.Binary AudioPicture
		{
			get
			{
				// On first read, the deferred value loads between PropertyChanging and
				// PropertyChanged, so listeners see the load as a change. Later reads return the
				// loaded value with no events.
				if (!this._AudioPicture.HasLoadedOrAssignedValue)
				{
					this.SendPropertyChanging();
					System.Data.Linq.Binary retVal = this._AudioPicture.Value;
					this.SendPropertyChanged("AudioPicture");
					return retVal;
				}
				else
					return this._AudioPicture.Value;
			}
			set
			{
				// Reading Value forces the deferred load if it has not happened yet; Binary then
				// compares by content.
				if ((this._AudioPicture.Value != value))
				{
					this.SendPropertyChanging();
					this._AudioPicture.Value = value;
					this.SendPropertyChanged("AudioPicture");
				}
			}
		}
		
		/// <summary>
		/// True once the picture has been loaded or assigned.
		/// </summary>
		public bool LoadCompleted
		{
			get
			{
				return this._AudioPicture.HasLoadedOrAssignedValue;
			}
			set
			{
			}
		}
		
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[AudioYear]", Storage="_AudioYear", DbType="NVarChar(20) NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string AudioYear
		{
			get
			{
				return this._AudioYear;
			}
			set
			{
				if ((this._AudioYear != value))
				{
					this.SendPropertyChanging();
					this._AudioYear = value;
					this.SendPropertyChanged("AudioYear");
				}
			}
		}
		
		/// <summary>
		/// Foreign key from this FileId to the stored file's FileId.
		/// </summary>
		[System.Data.Linq.Mapping.AssociationAttribute(Name="FK_FileAudioStream_FileStore", Storage="_StoredFile", ThisKey="FileId", OtherKey="FileId", IsForeignKey=true)]
		public FileMediaStream2 StoredFile
		{
			get
			{
				return this._StoredFile.Entity;
			}
			set
			{
				FileMediaStream2 previousValue = this._StoredFile.Entity;
				// Also runs when the reference was never loaded or assigned, so the first
				// assignment always links, even to a value equal to the current one.
				if (((previousValue != value) 
							|| (this._StoredFile.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// The old parent loses this from MediaStreamLinks and the new parent gains it,
					// so both sides of the link stay consistent.
					if ((previousValue != null))
					{
						this._StoredFile.Entity = null;
						previousValue.MediaStreamLinks.Remove(this);
					}
					this._StoredFile.Entity = value;
					if ((value != null))
					{
						value.MediaStreamLinks.Add(this);
						// Key copied from the new parent; assigning null resets FileID to null.
						this._FileID = value.FileId;
					}
					else
					{
						this._FileID = default(string);
					}
					this.SendPropertyChanged("StoredFile");
				}
			}
		}
		
		/// <summary>
		/// Exposes StoredFile through the base type.
		/// </summary>
		public override FileEntityBase FileEntity
		{
			get
			{
				return this.StoredFile;
			}
		}
		
		/// <summary>
		/// One-to-many from this FileId to each backup's FileId.
		/// </summary>
		[System.Data.Linq.Mapping.AssociationAttribute(Name="FileAudioStream_FileStoreTag_FK", Storage="_Backups", OtherKey="FileId", ThisKey="FileId")]
		public System.Data.Linq.EntitySet<FileCustomAudioStream> Backups
		{
			get
			{
				// The flag is set before ProcessBackups, so a read of Backups during processing
				// returns the set instead of processing again.
				if ((this.backupsLoaded == false))
				{
					this.backupsLoaded = true;
					this.ProcessBackups(this, this._Backups, "GarreLix_FileSystem_Data_FileSystemVShellDB_FileStoreTag");
				}
				return this._Backups;
			}
			set
			{
				// Assign replaces the contents with value's items, firing detach for removed
				// entries and attach for added ones.
				this._Backups.Assign(value);
			}
		}
		
		/// <summary>
		/// Sets each added child's back-reference to this; the detach callback sets it to null.
		/// </summary>
		private void _Backups_Attach(FileCustomAudioStream entity)
		{
			this.SendPropertyChanging();
			entity.File = this;
		}
		
		private void _Backups_Detach(FileCustomAudioStream entity)
		{
			this.SendPropertyChanging();
			entity.File = null;
		}
		
		/// <summary>
		/// Contains at most the stored file. The array is cached after the first read, so a later
		/// StoredFile change shows only after Parents is set to null.
		/// </summary>
		public override ScriptibleEntity[] Parents {
			get
			{
				if (this.parentsCache == null)
				{
					System.Collections.Generic.List<ScriptibleEntity> rssTmp = new System.Collections.Generic.List<ScriptibleEntity>();
					if ((this.StoredFile != null))
						rssTmp.Add(this.StoredFile);
					this.parentsCache = rssTmp.ToArray();
				}
				return this.parentsCache;
			}
			// Only null is accepted, as a cache reset; any other value is ignored.
			set
			{
				if ((value == null))
					this.parentsCache = null;
			}
		}
		
		/// <summary>
		/// Backup rows serve as children; the first read goes through Backups and so can trigger
		/// ProcessBackups.
		/// </summary>
		public override ScriptibleEntity[] Children {
			get
			{
				if (this.childrenCache == null)
				{
					System.Collections.Generic.List<ScriptibleEntity> rssTmp = new System.Collections.Generic.List<ScriptibleEntity>();
					foreach (FileCustomAudioStream item in this.Backups)
						rssTmp.Add(item);
					this.childrenCache = rssTmp.ToArray();
				}
				return this.childrenCache;
			}
			set
			{
				if ((value == null))
					this.childrenCache = null;
			}
		}
		
		/// <summary>
		/// Through the StoredFile setter, this removes the record from the stored file's
		/// MediaStreamLinks and sets FileID to null.
		/// </summary>
		public override void DetachFromParents()
		{
			this.StoredFile = null;
		}
		
		/// <summary>
		/// Returns null when never set, when set to null, or after the target was collected.
		/// </summary>
		public FileAudioStream2 Snapshot
		{
			get
			{
				return ((this.snapshotRef == null) ? null : (this.snapshotRef.Target as FileAudioStream2));
			}
			set
			{
				this.snapshotRef = new System.WeakReference(value);
			}
		}
		
		/// <summary>
		/// Builds a new FileAudioStream2 and fills it through CopyToSnapshot; the result is not
		/// stored in Snapshot.
		/// </summary>
		public FileAudioStream2 CreateSnapshot(bool deep)
		{
			FileAudioStream2 retVal = new FileAudioStream2();
			this.CopyToSnapshot(retVal, deep);
			return retVal;
		}
		
		/// <summary>
		/// StoredFile must be non-null, because its CopyTo runs before the audio columns are
		/// copied; this FileId goes to the target's FileName. Reading AudioPicture may trigger the
		/// deferred load.
		/// </summary>
		public void CopyToSnapshot(FileAudioStream2 target, bool deep)
		{
			this.CopyBaseStateTo(target);
			this.StoredFile.CopyTo(target, deep);
			target.FileName = this.FileId;
			target.AudioTitle = this.AudioTitle;
			target.AudioAlbum = this.AudioAlbum;
			target.AudioGenre = this.AudioGenre;
			target.AudioAuthor = this.AudioAuthor;
			target.AudioLength = this.AudioLength;
			target.TrackNumber = this.TrackNumber;
			target.AudioAlbumAuthor = this.AudioAlbumAuthor;
			target.AudioBitRate = this.AudioBitRate;
			target.AudioPicture = this.AudioPicture;
			target.AudioYear = this.AudioYear;
		}
		
		/// <summary>
		/// Shared by every PropertyChanging raise in this class.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
	}
}
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// One row per backup, keyed by BackupID, linking a store, an owning file and an optional saved
	/// file. Base-class property names map to the columns: RecordKey to BackupID, Label to StoreID,
	/// Summary to SavedFileID, Timestamp to BackupDate and Comment to VersionInfo.
	/// </summary>
	[System.Data.Linq.Mapping.Table(Name="FileSys.[FileBackup]")]
	public class FileBackup2 : FileRecordBase, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging
	{
		private System.ComponentModel.PropertyChangingEventHandler __PropertyChanging;
		private System.ComponentModel.PropertyChangedEventHandler __PropertyChanged;
		
		// Fields
		private System.Data.Linq.EntityRef<FileBackupStore> _Store;
		/// <summary>
		/// Three parent references; each foreign-key column property refuses a different value
		/// while its reference is loaded or assigned.
		/// </summary>
		private System.Data.Linq.EntityRef<PermissionRecord> _OwnerFile;
		private System.Data.Linq.EntityRef<PermissionRecord> _SavedFile;
		private string _BackupID;
		/// <summary>
		/// Deferred links for the three foreign-key columns, read and written through Value.
		/// </summary>
		private System.Data.Linq.Link<string> _FileID;
		private System.Data.Linq.Link<string> _StoreID;
		private System.Data.Linq.Link<string> _SavedFileID;
		private System.DateTime _BackupDate;
		private string _VersionInfo;
		
		// OnCreated method
		private void OnCreated()
		{
			// Hands the new instance to the data context's object hook after the three references
			// are initialised.
			FileSystemVShellDataContext.RaiseObjectChange(this);
		}
		
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		
		// PropertyChanging event
		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			// Same compare-and-swap subscribe loop as in FileAudioStream.
			add
			{
				System.ComponentModel.PropertyChangingEventHandler inInvocationList;
				System.ComponentModel.PropertyChangingEventHandler previousInvocationList = this.__PropertyChanging;
				do
				{
					inInvocationList = previousInvocationList;;
					System.ComponentModel.PropertyChangingEventHandler combinedSudokuPiece = (System.ComponentModel.PropertyChangingEventHandler)(object)System.Delegate.Combine(inInvocationList, value);
					previousInvocationList = System.Threading.Interlocked.CompareExchange(ref this.__PropertyChanging, combinedSudokuPiece, inInvocationList);
				}
				while (previousInvocationList != inInvocationList);
			}
			remove
			{
				System.ComponentModel.PropertyChangingEventHandler inInvocationList;
				System.ComponentModel.PropertyChangingEventHandler previousInvocationList = this.__PropertyChanging;
				do
				{
					inInvocationList = previousInvocationList;;
					System.ComponentModel.PropertyChangingEventHandler removedSudokuPiece = (System.ComponentModel.PropertyChangingEventHandler)(object)System.Delegate.Remove(inInvocationList, value);
					previousInvocationList = System.Threading.Interlocked.CompareExchange(ref this.__PropertyChanging, removedSudokuPiece, inInvocationList);
				}
				while (previousInvocationList != inInvocationList);
			}
		}
		
		// PropertyChanged event
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				System.ComponentModel.PropertyChangedEventHandler inInvocationList;
				System.ComponentModel.PropertyChangedEventHandler previousInvocationList = this.__PropertyChanged;
				do
				{
					inInvocationList = previousInvocationList;;
					System.ComponentModel.PropertyChangedEventHandler combinedSudokuPiece = (System.ComponentModel.PropertyChangedEventHandler)(object)System.Delegate.Combine(inInvocationList, value);
					previousInvocationList = System.Threading.Interlocked.CompareExchange(ref this.__PropertyChanged, combinedSudokuPiece, inInvocationList);
				}
				while (previousInvocationList != inInvocationList);
			}
			remove
			{
				System.ComponentModel.PropertyChangedEventHandler inInvocationList;
				System.ComponentModel.PropertyChangedEventHandler previousInvocationList = this.__PropertyChanged;
				do
				{
					inInvocationList = previousInvocationList;;
					System.ComponentModel.PropertyChangedEventHandler removedSudokuPiece = (System.ComponentModel.PropertyChangedEventHandler)(object)System.Delegate.Remove(inInvocationList, value);
					previousInvocationList = System.Threading.Interlocked.CompareExchange(ref this.__PropertyChanged, removedSudokuPiece, inInvocationList);
				}
				while (previousInvocationList != inInvocationList);
			}
		}
		
		// sendPropertyChanging method
		protected virtual void SendPropertyChanging()
		{
			if ((this.__PropertyChanging != null))
			{
				this.__PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		// sendPropertyChanged method
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.__PropertyChanged != null))
			{
				this.__PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Uses RecordKey; while it is null the ToString call throws NullReferenceException.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				return this._BackupID.ToString();
			}
		}
		
		public object UserData = null;
		private ScriptibleEntity[] parentsCache = null;
		private ScriptibleEntity[] childrenCache = null;
		private System.WeakReference snapshotRef = null;
		
		// Constructor
		public FileBackup2()
		{
			this._Store = default(System.Data.Linq.EntityRef<FileBackupStore>);
			this._OwnerFile = default(System.Data.Linq.EntityRef<PermissionRecord>);
			this._SavedFile = default(System.Data.Linq.EntityRef<PermissionRecord>);
			OnCreated();
		}
		
		/// <summary>
		/// Primary key BackupID exposed as RecordKey; this setter has no reference guard.
		/// </summary>
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[BackupID]", Storage="_BackupID", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string RecordKey
		{
			get
			{
				return this._BackupID;
			}
			set
			{
				if ((this._BackupID != value))
				{
					this.SendPropertyChanging();
					this._BackupID = value;
					this.SendPropertyChanged("RecordKey");
				}
			}
		}
		
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[FileID]", Storage="_FileID", DbType="UniqueIdentifier NOT NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string FileId
		{
			get
			{
				return this._FileID.Value;
			}
			set
			{
				// While OwnerFile is loaded or assigned, assigning a
				// different value throws ForeignKeyReferenceAlreadyHasValueException, while
				// assigning the same value does nothing. OwnerFile writes the link directly and
				// bypasses this check.
				if ((this._FileID.Value != value))
				{
					if (this._OwnerFile.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._FileID.Value = value;
					this.SendPropertyChanged("FileId");
				}
			}
		}
		
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[StoreID]", Storage="_StoreID", DbType="UniqueIdentifier NOT NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string Label
		{
			get
			{
				return this._StoreID.Value;
			}
			set
			{
				// Same rule as FileId, on Store; the Store setter writes the link directly instead.
				if ((this._StoreID.Value != value))
				{
					if (this._Store.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._StoreID.Value = value;
					this.SendPropertyChanged("Label");
				}
			}
		}
		
		/// <summary>
		/// Nullable, since the saved file is optional. It follows the same rule against a loaded
		/// SavedFile, whose setter writes the link directly.
		/// </summary>
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[SavedFileID]", Storage="_SavedFileID", DbType="UniqueIdentifier NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string Summary
		{
			get
			{
				return this._SavedFileID.Value;
			}
			set
			{
				if ((this._SavedFileID.Value != value))
				{
					if (this._SavedFile.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SavedFileID.Value = value;
					this.SendPropertyChanged("Summary");
				}
			}
		}
		
		/// <summary>
		/// BackupDate exposed as Timestamp; a non-nullable DateTime matches the NOT NULL column.
		/// </summary>
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[BackupDate]", Storage="_BackupDate", DbType="DateTime NOT NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override System.DateTime Timestamp
		{
			get
			{
				return this._BackupDate;
			}
			set
			{
				if ((this._BackupDate != value))
				{
					this.SendPropertyChanging();
					this._BackupDate = value;
					this.SendPropertyChanged("Timestamp");
				}
			}
		}
		
		/// <summary>
		/// VersionInfo exposed as Comment; the column is NOT NULL, while the setter itself accepts
		/// null.
		/// </summary>
		[System.Data.Linq.Mapping.ColumnAttribute(Name="[VersionInfo]", Storage="_VersionInfo", DbType="NVarChar(80) NOT NULL", UpdateCheck=System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string Comment
		{
			get
			{
				return this._VersionInfo;
			}
			set
			{
				if ((this._VersionInfo != value))
				{
					this.SendPropertyChanging();
					this._VersionInfo = value;
					this.SendPropertyChanged("Comment");
				}
			}
		}
		
		/// <summary>
		/// Foreign key from Label (StoreID) to the store's StoreId.
		/// </summary>
		[System.Data.Linq.Mapping.AssociationAttribute(Name="FileBackup_BackupMedia_FK", Storage="_Store", ThisKey="Label", OtherKey="StoreId", IsForeignKey=true)]
		public FileBackupStore Store
		{
			get
			{
				return this._Store.Entity;
			}
			set
			{
				FileBackupStore previousValue = this._Store.Entity;
				// Same rule as the other association setters: also runs on the first assignment,
				// and it moves this record between the stores' Items collections.
				if (((previousValue != value) 
							|| (this._Store.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Store.Entity = null;
						previousValue.Items.Remove(this);
					}
					this._Store.Entity = value;
					if ((value != null))
					{
						value.Items.Add(this);
						// Writes the link directly, so it bypasses the guard in Label and
						// raises no "Label" event.
						this._StoreID.Value = value.StoreId;
					}
					else
					{
						this._StoreID.Value = default(string);
					}
					this.SendPropertyChanged("Store");
				}
			}
		}
		
		/// <summary>
		/// Exposes Store through the base type.
		/// </summary>
		public override StoreRecordBase OwnerLink
		{
			get
			{
				return this.Store;
			}
		}
		
		/// <summary>
		/// Matches this FileId to the PermissionRecord's FileName.
		/// </summary>
		[System.Data.Linq.Mapping.AssociationAttribute(Name="FileBackup_FileStore_FK", Storage="_OwnerFile", ThisKey="FileId", OtherKey="FileName", IsForeignKey=true)]
		public PermissionRecord OwnerFile
		{
			get
			{
				return this._OwnerFile.Entity;
			}
			set
			{
				PermissionRecord previousValue = this._OwnerFile.Entity;
				if (((previousValue != value) 
							|| (this._OwnerFile.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._OwnerFile.Entity = null;
						previousValue.FileLinks.Remove(this);
					}
					this._OwnerFile.Entity = value;
					if ((value != null))
					{
						value.FileLinks.Add(this);
						// Written through the link directly, so it bypasses the FileId guard and
						// raises no FileId event.
						this._FileID.Value = value.FileName;
					}
					else
					{
						this._FileID.Value = default(string);
					}
					this.SendPropertyChanged("OwnerFile");
				}
			}
		}
		
		public override FileRecordBase2 PrimaryLink
		{
			get
			{
				return this.OwnerFile;
			}
		}
		
		/// <summary>
		/// Matches Summary to FileName. The parent tracks this record in BackLinks rather than
		/// FileLinks, so one PermissionRecord can own some backups and be the saved file of others.
		/// </summary>
		[System.Data.Linq.Mapping.AssociationAttribute(Name="FileBackup_FileStore2_FK", Storage="_SavedFile", ThisKey="Summary", OtherKey="FileName", IsForeignKey=true)]
		public PermissionRecord SavedFile
		{
			get
			{
				return this._SavedFile.Entity;
			}
			set
			{
				PermissionRecord previousValue = this._SavedFile.Entity;
				if (((previousValue != value) 
							|| (this._SavedFile.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SavedFile.Entity = null;
						previousValue.BackLinks.Remove(this);
					}
					this._SavedFile.Entity = value;
					if ((value != null))
					{
						value.BackLinks.Add(this);
						this._SavedFileID.Value = value.FileName;
					}
					else
					{
						this._SavedFileID.Value = default(string);
					}
					this.SendPropertyChanged("SavedFile");
				}
			}
		}
		
		public override FileRecordBase2 SecondaryLink
		{
			get
			{
				return this.SavedFile;
			}
		}
		
		/// <summary>
		/// Lists whichever of Store, OwnerFile and SavedFile are set, in that order, giving zero to
		/// three entries; the array is cached until Parents is set to null.
		/// </summary>
		public override ScriptibleEntity[] Parents {
			get
			{
				if (this.parentsCache == null)
				{
					System.Collections.Generic.List<ScriptibleEntity> rssTmp = new System.Collections.Generic.List<ScriptibleEntity>();
					if ((this.Store != null))
						rssTmp.Add(this.Store);
					if ((this.OwnerFile != null))
						rssTmp.Add(this.OwnerFile);
					if ((this.SavedFile != null))
						rssTmp.Add(this.SavedFile);
					this.parentsCache = rssTmp.ToArray();
				}
				return this.parentsCache;
			}
			set
			{
				if ((value == null))
					this.parentsCache = null;
			}
		}
		
		/// <summary>
		/// Always an empty array, so walks over Children stop at this node.
		/// </summary>
		public override ScriptibleEntity[] Children {
			get
			{
				if (this.childrenCache == null)
				{
					System.Collections.Generic.List<ScriptibleEntity> rssTmp = new System.Collections.Generic.List<ScriptibleEntity>();
					this.childrenCache = rssTmp.ToArray();
				}
				return this.childrenCache;
			}
			set
			{
				if ((value == null))
					this.childrenCache = null;
			}
		}
		
		/// <summary>
		/// Clears all three references in turn. Each setter removes this record from that parent's
		/// collection and resets the matching foreign-key column to null.
		/// </summary>
		public override void DetachFromParents()
		{
			this.Store = null;
			this.OwnerFile = null;
			this.SavedFile = null;
		}
		
		/// <summary>
		/// Weakly held, as in FileAudioStream, and null once the target was collected.
		/// </summary>
		public FileBackup Snapshot
		{
			get
			{
				return ((this.snapshotRef == null) ? null : (this.snapshotRef.Target as FileBackup));
			}
			set
			{
				this.snapshotRef = new System.WeakReference(value);
			}
		}
		
		/// <summary>
		/// Builds a new FileBackup and fills it through CopyToSnapshot, without storing it in
		/// Snapshot.
		/// </summary>
		public FileBackup CreateSnapshot(bool deep)
		{
			FileBackup retVal = new FileBackup();
			this.CopyToSnapshot(retVal, deep);
			return retVal;
		}
		
		/// <summary>
		/// Runs CopyBaseStateTo, then copies the six column values; no parent objects are copied.
		/// </summary>
		public void CopyToSnapshot(FileBackup target, bool deep)
		{
			this.CopyBaseStateTo(target);
			target.RecordKey = this.RecordKey;
			target.FileId = this.FileId;
			target.Label = this.Label;
			target.Summary = this.Summary;
			target.Timestamp = this.Timestamp;
			target.Comment = this.Comment;
		}
		
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
	}
}
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// Base for change handlers whose virtual hooks do nothing by default; overrides can fill
	/// changes and set handled.
	/// </summary>
	public abstract class ChangeHandlerBase
	{		
		/// <summary>
		/// The default leaves changes and handled untouched, so a caller that checks them sees no
		/// changes and an unhandled result.
		/// </summary>
		public virtual void ProcessChildChanges(GarreLix.FileSystem.Data.FileSystemVShellDB.VersionRecord entity, System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupStore> entitySet, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupStore> changes, ref HandlingResult handled)
		{
		}
		
	}
}
