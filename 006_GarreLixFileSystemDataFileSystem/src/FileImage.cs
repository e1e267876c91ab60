/*
 * Maps an image row of the FileSys.[FileImage] table to a LINQ to SQL entity whose columns are
 * exposed under generic base-class property names, with deferred loading for the comments,
 * keywords and binary data columns. Each setter raises PropertyChanging before and PropertyChanged
 * after a real change, and these events are how the data context tracks edits. The entity hangs
 * under a PermissionRecord owner and owns three child sets. Each child set is filled lazily on
 * first read through a listener hook and the data context's notification methods. Parents and
 * Children cache that graph for traversal, and CopyTo walks it into a FileImage2 copy using
 * per-node visit flags, which ResetVisited in FileImageBase clears again before another walk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	#pragma warning disable 1591

	/// <summary>
	/// Is both a FileEntityBase4 and a change-notifying LINQ to SQL entity, so the data context can
	/// follow edits through the events raised below.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileImage]")]
	public class FileImage : FileEntityBase4, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared args instance with an empty property name is passed on every PropertyChanging
		/// raise; the empty name says only that some property is about to change, and no new object
		/// is made per call.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Holds the owning PermissionRecord; Owner2 reads and writes it and keeps _FileID in step
        /// with it.
        /// </summary>
        private EntityRef<PermissionRecord> _PermissionRecord;
        private string _FileID;
        private string _ImageTitle;
        private string _ImageSubject;
        private string _ImageTakenOn;
        private System.Nullable<double> _ImageRating;
        private string _ImageUri;
        private string _ImageAuthor;
        /// <summary>
        /// Link fields defer loading the column until Value is first read; they are used here for
        /// the two long text columns and the binary image data.
        /// </summary>
        private System.Data.Linq.Link<string> _ImageComments;
        private string _ImageCopyright;
        private System.Data.Linq.Link<System.Data.Linq.Binary> _ImageData;
        private System.Nullable<double> _ImageHeight;
        private System.Data.Linq.Link<string> _ImageKeywords;
        private System.Nullable<double> _ImageWidth;
        /// <summary>
        /// Child sets, created in the constructor with attach and detach callbacks; each is filled
        /// lazily by its Load method on first read.
        /// </summary>
        private EntitySet<FileCustomImageHandler> _FileCustomImageHandlers;
        private EntitySet<FileImageExif> _FileImageExifs;
        private EntitySet<ConfigEntry> _ConfigEntries;

        /// <summary>
        /// Optional hook consulted by the three Load methods; when it is null, the hook adds no
        /// child entities.
        /// </summary>
        public ChildEntityHandler listener = null;
        public object userState = null;
        /// <summary>
        /// Guard flag for the lazy load of Links; subtitlesLoaded and tagsLoaded play the same role
        /// for Subtitles and Tags, and each is set true before its Load method runs.
        /// </summary>
        public bool linksLoaded = false;
        public bool isUpdating = false;
        public bool subtitlesLoaded = false;
        public bool tagsLoaded = false;
        /// <summary>
        /// Cached results of Parents and Children; null means not yet built, or dropped so the next
        /// read rebuilds it.
        /// </summary>
        private ScriptibleEntity[] _parents = null;
        private ScriptibleEntity[] _children = null;
        /// <summary>
        /// Weak reference to a FileImage2, so holding it here does not keep that object alive.
        /// </summary>
        private WeakReference _weakTarget = null;
    
    #region Extensibility Method Definitions
    private void OnCreated()
    {
        // Runs last in the constructor, so the data context is notified only after the three child
        // sets exist.
        FileSystemVShellDataContext.NotifyRecord28(this);
    }
    #endregion

        /// <summary>
        /// Gives the listener, if any, the chance to process the Links set and to put new handlers
        /// into added, reporting back through result. Every handler left in added is reported to
        /// the data context under the given name and then has IsDataInitializing cleared. With no
        /// listener, added stays empty and nothing is reported.
        /// </summary>
        private void LoadLinks(ScriptibleEntity sender, EntitySet<FileCustomImageHandler> entities, string name)
        {
            List<FileCustomImageHandler> added = new List<FileCustomImageHandler>();
            HandlingResult result = HandlingResult.UnHandled;
            if (this.listener != null)
                this.listener.ProcessFileAssociations(this, entities, added, ref result);
            if (result != HandlingResult.Handled)
            {
                List<FileCustomImageHandler> loaded = new List<FileCustomImageHandler>(entities);
            }
            if (added.Count > 0)
            {
                bool handled;
                FileSystemVShellDataContext.NotifyRecords12(this, added, name, out handled);
                foreach (FileCustomImageHandler entity in added)
                    entity.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Same flow as LoadLinks for the EXIF set: ProcessProcessLinks may add FileImageExif
        /// entries, which are then reported with NotifyRecords30 and have IsDataInitializing
        /// cleared.
        /// </summary>
        private void LoadSubtitles(ScriptibleEntity sender, EntitySet<FileImageExif> entities, string name)
        {
            List<FileImageExif> added = new List<FileImageExif>();
            HandlingResult result = HandlingResult.UnHandled;
            if (this.listener != null)
                this.listener.ProcessProcessLinks(this, entities, added, ref result);
            if (result != HandlingResult.Handled)
            {
                List<FileImageExif> loaded = new List<FileImageExif>(entities);
            }
            if (added.Count > 0)
            {
                bool handled;
                FileSystemVShellDataContext.NotifyRecords30(this, added, name, out handled);
                foreach (FileImageExif entity in added)
                    entity.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Same flow for the Tags set, with added entries reported through RaiseRecordType11List.
        /// </summary>
        private void LoadTags(ScriptibleEntity sender, EntitySet<ConfigEntry> entities, string name)
        {
            List<ConfigEntry> added = new List<ConfigEntry>();
            HandlingResult result = HandlingResult.UnHandled;
            if (this.listener != null)
                this.listener.ProcessConfigEntries(this, entities, added, ref result);
            if (result != HandlingResult.Handled)
            {
                List<ConfigEntry> loaded = new List<ConfigEntry>(entities);
            }
            if (added.Count > 0)
            {
                bool handled;
                FileSystemVShellDataContext.RaiseRecordType11List(this, added, name, out handled);
                foreach (ConfigEntry entity in added)
                    entity.IsDataInitializing = false;
            }
        }

        public bool IsDetached
        {
            get
            {
                // Returns false whatever the state of this object.
                return false;
            }
        }

        public override event PropertyChangingEventHandler PropertyChanging;

        public override event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised before each real change; because the args are the shared empty-name instance,
        /// listeners are not told which property is changing.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Carries the public property name, such as Label for the ImageTitle column, not the
        /// column or field name.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The key is the FileID primary key column, exposed as FileId.
        /// </summary>
        public override string EntityKey
        {
            get
            {
                return this.FileId;
            }
        }
		
		public FileImage()
		{
			this._PermissionRecord = default(EntityRef<PermissionRecord>);
			// Each set calls the matching attach or detach method when an entity is added or
			// removed, which points the child's back-reference at this image or clears it.
			this._FileCustomImageHandlers = new EntitySet<FileCustomImageHandler>(new Action<FileCustomImageHandler>(this.attach_Links), new Action<FileCustomImageHandler>(this.detach_Links));
			this._FileImageExifs = new EntitySet<FileImageExif>(new Action<FileImageExif>(this.attach_Subtitles), new Action<FileImageExif>(this.detach_Subtitles));
			this._ConfigEntries = new EntitySet<ConfigEntry>(new Action<ConfigEntry>(this.attach_Tags), new Action<ConfigEntry>(this.detach_Tags));
			OnCreated();
		}
		
		/// <summary>
		/// The database type is a GUID but it is held as a string, so == treats the same GUID
		/// written in different letter case as two different keys.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FileID]", Storage="_FileID", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId
		{
			get
			{
				return this._FileID;
			}
			set
			{
				// Setters compare first, so assigning the current value raises no events and the
				// tracker sees no change.
				if ((this._FileID != value))
				{
					this.SendPropertyChanging(); 
					this._FileID = value;
					this.SendPropertyChanged("FileId");
				}
			}
		}
		
		/// <summary>
		/// Column and property names differ: ImageTitle is exposed as Label, and the change events
		/// carry Label.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ImageTitle]", Storage="_ImageTitle", DbType="NVarChar(120) NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override string Label
		{
			get
			{
				return this._ImageTitle;
			}
			set
			{
				if ((this._ImageTitle != value))
				{
					this.SendPropertyChanging(); 
					this._ImageTitle = value;
					this.SendPropertyChanged("Label");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ImageSubject]", Storage="_ImageSubject", DbType="NVarChar(120) NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override string Location
		{
			get
			{
				return this._ImageSubject;
			}
			set
			{
				if ((this._ImageSubject != value))
				{
					this.SendPropertyChanging(); 
					this._ImageSubject = value;
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ImageTakenOn]", Storage="_ImageTakenOn", DbType="NVarChar(100) NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override string Revision
		{
			get
			{
				return this._ImageTakenOn;
			}
			set
			{
				if ((this._ImageTakenOn != value))
				{
					this.SendPropertyChanging(); 
					this._ImageTakenOn = value;
					this.SendPropertyChanged("Revision");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ImageRating]", Storage="_ImageRating", DbType="Float NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override System.Nullable<double> Priority
		{
			get
			{
				return this._ImageRating;
			}
			set
			{
				// Nullable comparison: going from null to 3.0, or from 3.0 to null, counts as a
				// change; null to null does not.
				if ((this._ImageRating != value))
				{
					this.SendPropertyChanging(); 
					this._ImageRating = value;
					this.SendPropertyChanged("Priority");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ImageUri]", Storage="_ImageUri", DbType="NVarChar(150) NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override string Checksum
		{
			get
			{
				return this._ImageUri;
			}
			set
			{
				if ((this._ImageUri != value))
				{
					this.SendPropertyChanging(); 
					this._ImageUri = value;
					this.SendPropertyChanged("Checksum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ImageAuthor]", Storage="_ImageAuthor", DbType="NVarChar(100) NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override string Description
		{
			get
			{
				return this._ImageAuthor;
			}
			set
			{
				if ((this._ImageAuthor != value))
				{
					this.SendPropertyChanging(); 
					this._ImageAuthor = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ImageComments]", Storage="_ImageComments", DbType="NVarChar(1500) NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override string Caption
		{
			get
			{

				// On the first read the Link loads the column from the database, and that read is
				// wrapped in changing and changed events for Caption so observers see the newly
				// loaded value. Later reads return the held value without raising events.
				if ((!this._ImageComments.HasLoadedOrAssignedValue))
				{
					this.SendPropertyChanging(); 
					string v = this._ImageComments.Value;
					this.SendPropertyChanged("Caption");
					return v;
				}
				else
				{
					return this._ImageComments.Value;
				}
			}
			set
			{
				// Reading Value for the comparison also forces the deferred load before the new
				// text is assigned.
				if ((this._ImageComments.Value != value))
				{
					this.SendPropertyChanging(); 
					this._ImageComments.Value = value;
					this.SendPropertyChanged("Caption");
				}
			}
		}

        public bool ImageCommentsLoaded
        {
            get
            {
                // Reports whether the comments column has been loaded or assigned, without
                // triggering a load.
                return this._ImageComments.HasLoadedOrAssignedValue;
            }
            set
            {
            }
        }
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ImageCopyright]", Storage="_ImageCopyright", DbType="NVarChar(200) NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override string Owner
		{
			get
			{
				return this._ImageCopyright;
			}
			set
			{
				if ((this._ImageCopyright != value))
				{
					this.SendPropertyChanging(); 
					this._ImageCopyright = value;
					this.SendPropertyChanged("Owner");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never leaves the image bytes out of the optimistic concurrency check on
		/// update, while the other mapped columns here use WhenChanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ImageData]", Storage="_ImageData", DbType="Image NULL", UpdateCheck = UpdateCheck.Never)]
		public override System.Data.Linq.Binary Payload
		{
			get
			{

				// Same deferred-load pattern as Caption: the first read loads the bytes and raises
				// events for Payload.
				if ((!this._ImageData.HasLoadedOrAssignedValue))
				{
					this.SendPropertyChanging(); 
					System.Data.Linq.Binary v = this._ImageData.Value;
					this.SendPropertyChanged("Payload");
					return v;
				}
				else
				{
					return this._ImageData.Value;
				}
			}
			set
			{
				if ((this._ImageData.Value != value))
				{
					this.SendPropertyChanging(); 
					this._ImageData.Value = value;
					this.SendPropertyChanged("Payload");
				}
			}
		}

        public bool ImageDataLoaded
        {
            get
            {
                return this._ImageData.HasLoadedOrAssignedValue;
            }
            set
            {
            }
        }
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ImageHeight]", Storage="_ImageHeight", DbType="Float NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override System.Nullable<double> Size
		{
			get
			{
				return this._ImageHeight;
			}
			set
			{
				if ((this._ImageHeight != value))
				{
					this.SendPropertyChanging(); 
					this._ImageHeight = value;
					this.SendPropertyChanged("Size");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ImageKeywords]", Storage="_ImageKeywords", DbType="NVarChar(250) NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override string Note
		{
			get
			{

				// Same deferred-load pattern for the keywords column, announced as Note.
				if ((!this._ImageKeywords.HasLoadedOrAssignedValue))
				{
					this.SendPropertyChanging(); 
					string v = this._ImageKeywords.Value;
					this.SendPropertyChanged("Note");
					return v;
				}
				else
				{
					return this._ImageKeywords.Value;
				}
			}
			set
			{
				if ((this._ImageKeywords.Value != value))
				{
					this.SendPropertyChanging(); 
					this._ImageKeywords.Value = value;
					this.SendPropertyChanged("Note");
				}
			}
		}

        public bool ImageKeywordsLoaded
        {
            get
            {
                return this._ImageKeywords.HasLoadedOrAssignedValue;
            }
            set
            {
            }
        }
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ImageWidth]", Storage="_ImageWidth", DbType="Float NULL", UpdateCheck = UpdateCheck.WhenChanged)]
		public override System.Nullable<double> Score
		{
			get
			{
				return this._ImageWidth;
			}
			set
			{
				if ((this._ImageWidth != value))
				{
					this.SendPropertyChanging(); 
					this._ImageWidth = value;
					this.SendPropertyChanged("Score");
				}
			}
		}
		
		/// <summary>
		/// Foreign key from this row's FileId to the owner's FileName; the owner lists this image
		/// in its Snapshots set.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1639715076", Storage="_PermissionRecord", ThisKey="FileId", OtherKey="FileName", IsForeignKey=true)]
		public PermissionRecord Owner2
		{
			get
			{
				return this._PermissionRecord.Entity;
			}
			set
			{
				PermissionRecord previousValue = this._PermissionRecord.Entity;
				// The setter also proceeds when the reference was never loaded or assigned, so a
				// first assignment runs even if the value equals the current Entity.
				if (((previousValue != value) 
							|| (this._PermissionRecord.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging(); 
					// Unlinks from the previous owner first, so the image is removed from the old
					// owner's Snapshots before it is added to the new one.
					if ((previousValue != null))
					{
						this._PermissionRecord.Entity = null;
						previousValue.Snapshots.Remove(this);
					}
					this._PermissionRecord.Entity = value;
					if ((value != null))
					{
						value.Snapshots.Add(this);
						// The key follows the owner: FileID becomes the owner's FileName, or null
						// when the owner is cleared. This direct field write raises no FileId
						// event of its own.
						this._FileID = value.FileName;
					}
					else
					{
						this._FileID = default(string);
					}
					this.SendPropertyChanged("Owner2");
				}
			}
		}

        public override FileRecordBase2 Reference
        {
            get
            {
                return this.Owner2;
            }
        }
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1727396826", Storage="_FileCustomImageHandlers", OtherKey="FileId", ThisKey="FileId")]
		public EntitySet<FileCustomImageHandler> Links
		{
			get
			{
                // The flag is set before LoadLinks runs, so a read of Links made during loading
                // returns the set directly instead of starting another load.
                if ((this.linksLoaded == false))
                {
                    this.linksLoaded = true;
					this.LoadLinks(this, this._FileCustomImageHandlers, "__492322991");
				}
				return this._FileCustomImageHandlers;
			}
			set
			{
				// Assign replaces the set's contents, and the attach and detach callbacks run for
				// the entities added and removed.
				this._FileCustomImageHandlers.Assign(value);
			}
		}
		
		/// <summary>
		/// Points the child's FileRef at the image whose set now holds it; the changing event marks
		/// this image as modified.
		/// </summary>
		private void attach_Links(FileCustomImageHandler entity)
		{
			this.SendPropertyChanging();
			entity.FileRef = this;
		}
		
		private void detach_Links(FileCustomImageHandler entity)
		{
			this.SendPropertyChanging();
			entity.FileRef = null;
		}

        /// <summary>
        /// Collects the Application of each handler in Links, skipping handlers with no Application
        /// and those marked deleted. A fresh set is built on each read, so adding to the result
        /// does not change Links.
        /// </summary>
        public EntitySet<DataProcApplication> LinkedImages
        {
            get
            {
                EntitySet<DataProcApplication> v = new EntitySet<DataProcApplication>();
                if (this.Links != null)
                {
                    // The Links read above has already set linksLoaded; clearing it here makes the
                    // Links read in the loop run LoadLinks again before enumeration starts.
                    this.linksLoaded = false;
                    foreach (FileCustomImageHandler entity in this.Links)
                    {
                        if ((entity.Application != null) && (entity.IsDeleted == false))
                            v.Add(entity.Application);
                    }
                }
                return v;
            }
        }
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1812546936", Storage="_FileImageExifs", OtherKey="FileId", ThisKey="FileId")]
		public EntitySet<FileImageExif> Subtitles
		{
			get
			{
                // Same one-shot load guard as Links, applied to the EXIF entries.
                if ((this.subtitlesLoaded == false))
                {
                    this.subtitlesLoaded = true;
					this.LoadSubtitles(this, this._FileImageExifs, "_1294529678");
				}
				return this._FileImageExifs;
			}
			set
			{
				this._FileImageExifs.Assign(value);
			}
		}
		
		private void attach_Subtitles(FileImageExif entity)
		{
			this.SendPropertyChanging();
			entity.Image = this;
		}
		
		private void detach_Subtitles(FileImageExif entity)
		{
			this.SendPropertyChanging();
			entity.Image = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1813661708", Storage="_ConfigEntries", OtherKey="FileId", ThisKey="FileId")]
		public EntitySet<ConfigEntry> Tags
		{
			get
			{
                // Same one-shot load guard, applied to the config entries.
                if ((this.tagsLoaded == false))
                {
                    this.tagsLoaded = true;
					this.LoadTags(this, this._ConfigEntries, "__1563326129");
				}
				return this._ConfigEntries;
			}
			set
			{
				this._ConfigEntries.Assign(value);
			}
		}
		
		private void attach_Tags(ConfigEntry entity)
		{
			this.SendPropertyChanging();
			entity.Image = this;
		}
		
		private void detach_Tags(ConfigEntry entity)
		{
			this.SendPropertyChanging();
			entity.Image = null;
		}

        public override ScriptibleEntity[] Parents
        {
            get
            {
                // Built once from Owner2 and cached: one entry when an owner is set, empty
                // otherwise.
                if (this._parents == null)
                {
                    List<ScriptibleEntity> tmp = new System.Collections.Generic.List<ScriptibleEntity>();
                    if (this.Owner2 != null)
                        tmp.Add((ScriptibleEntity)this.Owner2);
                    this._parents = tmp.ToArray();
                }
                return this._parents;
            }
            set
            {
                // Only null is accepted, and it drops the cache so the next read rebuilds it; a
                // non-null value is ignored.
                if(value == null) this._parents = null;
            }
        }

        public override ScriptibleEntity[] Children
        {
            get
            {
                // Concatenates Links, Subtitles and Tags in that order, reading each property and
                // so running its lazy load if it has not run yet. The result is cached and reset
                // the same way as Parents.
                if (this._children == null)
                {
                    List<ScriptibleEntity> tmp = new System.Collections.Generic.List<ScriptibleEntity>();
                    foreach (FileCustomImageHandler item in this.Links)
                        tmp.Add((ScriptibleEntity)item);
                    foreach (FileImageExif item in this.Subtitles)
                        tmp.Add((ScriptibleEntity)item);
                    foreach (ConfigEntry item in this.Tags)
                        tmp.Add((ScriptibleEntity)item);
                    this._children = tmp.ToArray();
                }
                return this._children;
            }
            set
            {
                if (value == null) this._children = null;
            }
        }

        public override void DetachFromParents()
        {
            // Clearing Owner2 removes this image from the owner's Snapshots and sets FileID to
            // null.
            this.Owner2 = null;
        }

        public FileImage2 WeakTarget
        {
            get
            {
                // Returns null when the reference was never set, when its target has been
                // collected, or when the target is not a FileImage2.
                return this._weakTarget == null ? null : this._weakTarget.Target as FileImage2;
            }
            set
            {
                this._weakTarget = new WeakReference(value);
            }
        }

        public FileImage2 CreateCopy(bool keepLinks)
        {
            // The new FileImage2 is filled by CopyTo, so the same visit rules apply.
            FileImage2 copy = new FileImage2();
            this.CopyTo(copy, keepLinks);
            return copy;
        }

        public void CopyTo(FileImage2 dest, bool keepLinks)
        {
            // Copies the base state, then the owner, then every column, then the handlers. Owner2
            // must be set, because its CopyTo is called without a null check. Reading Caption,
            // Payload and Note here loads those deferred columns.
            this.CopyBaseStateTo(dest);
            this.Owner2.CopyTo(dest, keepLinks);
            dest.FileName = this.FileId;
            dest.ImageTitle = this.Label;
            dest.ImageSubject = this.Location;
            dest.ImageTakenOn = this.Revision;
            dest.ImageRating = this.Priority;
            dest.ImageUri = this.Checksum;
            dest.ImageAuthor = this.Description;
            dest.ImageComments = this.Caption;
            dest.ImageCopyright = this.Owner;
            dest.ImageData = this.Payload;
            dest.ImageHeight = this.Size;
            dest.ImageKeywords = this.Note;
            dest.ImageWidth = this.Score;
            // Works on a snapshot array, so the loop is not enumerating the live Links set while
            // handlers are detached below.
            FileCustomImageHandler[] handlers = this.Links.ToArray();
            foreach (FileCustomImageHandler handler in handlers)
            {
                CustomImageHandler copy;
                // A handler shared by several images is copied only once. The first visit stores
                // the copy in CopyCache and marks the handler visited, and later visits reuse that
                // copy. Example: a handler with two parents is created while the first parent is
                // copied and added again when the second one is.
                if (!handler.IsVisited)
                {
                    copy = handler.CreateCopy(keepLinks);
                    handler.CopyCache = copy;
                    handler.IsVisited = true;
                }
                else
                {
                    copy = handler.CopyCache;
                }
                dest.CustomImageHandlers.Add(copy);
                // Counts the parents that have reached this handler during the walk; this count
                // and the visited flag stay set until ResetVisited clears them.
                handler.visitCount++;
                // Without keepLinks, a handler is detached once its visitCount reaches its own
                // parent count, that is, after every parent has copied it.
                if (!keepLinks && handler.visitCount == handler.Parents.Length)
                    handler.DetachFromParents();
            }
        }
    }

    /// <summary>
    /// Abstract base that declares the image fields under their column names and provides an id
    /// check, a field copy and the reset that clears visit marks before a new copy walk.
    /// </summary>
    public abstract class FileImageBase : TableRecord
    {
        #region virtual

        public abstract string FileId
        {
            get;
            set;
        }
        public abstract string ImageTitle
        {
            get;
            set;
        }
        public abstract string ImageSubject
        {
            get;
            set;
        }
        public abstract string ImageTakenOn
        {
            get;
            set;
        }
        public abstract string ImageUri
        {
            get;
            set;
        }
        public abstract string ImageAuthor
        {
            get;
            set;
        }
        public abstract string ImageComments
        {
            get;
            set;
        }
        public abstract string ImageCopyright
        {
            get;
            set;
        }
        public abstract string ImageKeywords
        {
            get;
            set;
        }
        public abstract string ImageCaption
        {
            get;
            set;
        }
        public abstract override event PropertyChangingEventHandler PropertyChanging;
        public abstract override event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region virtual_2
        public abstract FileEntityBase4 RootEntity
        {
            get;
        }
        #endregion
        #region EqualityTest
        /// <summary>
        /// 利用FileID来判断两个类是否是属于同一对象。
        /// </summary>
        /// <returns>返回真假</returns>
        public bool HasSameId(FileImageBase source)
        {

            // Plain string equality, which is ordinal and case-sensitive; a null source throws
            // NullReferenceException.
            return this.FileId == source.FileId;
        }
        #endregion
        #region cpy

        public virtual void CopyFieldsTo(FileImageBase dest)
        {

            // Copies the base state and the ten string fields declared here, and dest's setters
            // decide which events are raised. No owner or child entities are copied.
            CopyBaseStateTo(dest);
            dest.FileId = this.FileId;
            dest.ImageTitle = this.ImageTitle;
            dest.ImageSubject = this.ImageSubject;
            dest.ImageTakenOn = this.ImageTakenOn;
            dest.ImageUri = this.ImageUri;
            dest.ImageAuthor = this.ImageAuthor;
            dest.ImageComments = this.ImageComments;
            dest.ImageCopyright = this.ImageCopyright;
            dest.ImageKeywords = this.ImageKeywords;
            dest.ImageCaption = this.ImageCaption;

        }
        #endregion

        public override void ResetVisited()
        {
            // Only a visited node clears itself and recurses, so a node reached a second time
            // through another parent stops at once. Children below an unvisited node are not
            // walked.
            if (this.IsVisited)
            {
                this.IsVisited = false;
                this.visitCount = 0;
                foreach (ScriptibleEntity y in this.Children) { y.ResetVisited(); }
            }
        }
    }
    #pragma warning restore 1591
}
