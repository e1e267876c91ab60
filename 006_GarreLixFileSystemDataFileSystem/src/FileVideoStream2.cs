/*
 * Maps a row of FileSys.[FileVideoStream] through LINQ to SQL, with columns bound to properties
 * whose names differ from the column names. Each column setter raises PropertyChanging and
 * PropertyChanged only when the value really changes. FileRoot is the foreign-key side of the link
 * to a FileMediaStream2: assigning it keeps RecordId and the parent's MediaStreamNotes in step.
 * FileVideoFiles runs a loading hook on its first read, and Parents and Children build cached
 * arrays that are dropped only by assigning null. CopyTo transfers everything into a
 * FileVideoStream, starting with the FileRoot copy.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileVideoStream]")]
	public class FileVideoStream2 : TimedRecordBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
        /// <summary>
        /// When set, it receives the child set on the first read of FileVideoFiles, can fill the
        /// list of children to keep, and can mark the load as handled.
        /// </summary>
        public ChangeHandlerBase2 ChangeHandler = null;

        public object FileVideoStreamXDAssociation = null;

        /// <summary>
        /// Set to true on the first read of FileVideoFiles so the loading hook runs once; because
        /// the field is public, resetting it to false makes the next read run the hook again.
        /// </summary>
        public bool _FileVideoFilesFilled = false;

        /// <summary>
        /// Cache for Parents, built on first read and cleared only by assigning null to Parents.
        /// </summary>
        private ScriptibleEntity[] _FileTables = null;

        /// <summary>
        /// Cache for Children, built on first read and cleared only by assigning null to Children.
        /// </summary>
        private ScriptibleEntity[] _FileTablesInverse = null;

        /// <summary>
        /// Held weakly, so this entity does not keep the linked FileVideoStream alive.
        /// </summary>
        private WeakReference _FileVideoStreamToFileVideoStreamXD = null;

        /// <summary>
        /// A single shared instance with an empty property name is reused for every
        /// PropertyChanging, so listeners cannot tell which property is about to change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private PropertyChangingEventHandler PropertyChangingHandler;

        private PropertyChangedEventHandler PropertyChangedHandler;
        
        private EntityRef<FileMediaStream2> _FileRoot;
        private string _RecordId;
		
		private string _Description;
		
		private System.Nullable<System.TimeSpan> _Duration;
		
		private System.Nullable<int> _FirstIndex;
		
		private System.Nullable<int> _SecondIndex;
		
		private System.Nullable<int> _ThirdIndex;
		
		private System.Nullable<int> _FourthIndex;
		
		private EntitySet<FileCustomVideoStream2> _FileVideoFiles;

        #region Extensibility Method Definitions
        private void OnCreated()
        {
            // Runs from the constructor after both association fields are initialised.
            FileSystemVShellDataContext.RaiseRecordType13Single(this);
        }

        /// <summary>
        /// Builds the list of children to keep through ChangeHandler, if one is set. Those children
        /// are then passed to NotifyRecords16, and each one has IsDataInitializing cleared.
        /// </summary>
        private void OnFileVideoFilesLoading(ScriptibleEntity sender, EntitySet<FileCustomVideoStream2> source, string propertyValue)
        {
            List<FileCustomVideoStream2> childrenToKeep = new List<FileCustomVideoStream2>();
            HandlingResult isHandled = HandlingResult.UnHandled;
            if ((null != this.ChangeHandler))
                this.ChangeHandler.ProcessChanges(this, source, childrenToKeep, ref isHandled);
            if (isHandled != HandlingResult.Handled)
            {
                List<FileCustomVideoStream2> copyOfcChildrenToKeep = new List<FileCustomVideoStream2>(source);
            }
            // With no handler, or a handler that adds nothing, the list stays empty and no
            // notification is sent.
            if (childrenToKeep.Count > 0)
            {
                bool cancelAction = false;
                FileSystemVShellDataContext.NotifyRecords16(this, childrenToKeep, propertyValue, out cancelAction);
                foreach (FileCustomVideoStream2 fileVideoFile in childrenToKeep)
                    fileVideoFile.IsDataInitializing = false;
            }
        }
        #endregion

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
                // Requires RecordId to be set; a null RecordId makes ToString throw
                // NullReferenceException.
                return RecordId.ToString();
            }
        }
        
		public FileVideoStream2()
		{
		    this._FileRoot = default(EntityRef<FileMediaStream2>);
			// The attach and detach callbacks run when entities enter or leave the set, so adding
			// a child to FileVideoFiles sets that child's File to this.
			this._FileVideoFiles = new EntitySet<FileCustomVideoStream2>(new Action<FileCustomVideoStream2>(this.attach_FileVideoFiles), new Action<FileCustomVideoStream2>(this.detach_FileVideoFiles));
            OnCreated();
		}

        public override event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                // Lock-free subscribe: builds the combined delegate from a snapshot and stores it
                // only if the field still holds that snapshot; otherwise it retries with the newer
                // value, so concurrent subscribers do not overwrite each other.
                PropertyChangingEventHandler h = this.PropertyChangingHandler;
                PropertyChangingEventHandler h2;
                do
                {
                    h2 = h;
                    PropertyChangingEventHandler h3 = (PropertyChangingEventHandler)System.Delegate.Combine(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangingHandler, h3, h2);
                }
                while ((object)h != (object)h2);
            }
            remove
            {
                // Same compare-exchange retry loop as add, using Delegate.Remove.
                PropertyChangingEventHandler h = this.PropertyChangingHandler;
                PropertyChangingEventHandler h2;
                do
                {
                    h2 = h;
                    PropertyChangingEventHandler h3 = (PropertyChangingEventHandler)System.Delegate.Remove(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangingHandler, h3, h2);
                }
                while ((object)h != (object)h2);
            }
        }

        public override event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler h = this.PropertyChangedHandler;
                PropertyChangedEventHandler h2;
                do
                {
                    h2 = h;
                    PropertyChangedEventHandler h3 = (PropertyChangedEventHandler)System.Delegate.Combine(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedHandler, h3, h2);
                }
                while ((object)h != (object)h2);
            }
            remove
            {
                PropertyChangedEventHandler h = this.PropertyChangedHandler;
                PropertyChangedEventHandler h2;
                do
                {
                    h2 = h;
                    PropertyChangedEventHandler h3 = (PropertyChangedEventHandler)System.Delegate.Remove(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedHandler, h3, h2);
                }
                while ((object)h != (object)h2);
            }
        }

        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChangingHandler != null))
            {
                this.PropertyChangingHandler(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (this.PropertyChangedHandler != null)
            {
                // Unlike the changing event, each changed event gets fresh args carrying the
                // property name.
                this.PropertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

		/// <summary>
		/// Primary key column [FileID]; the UniqueIdentifier is held as a string.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FileID]", Storage="_RecordId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string RecordId
		{
			get
			{
				return this._RecordId;
			}
			set
			{
				// Equal values are skipped, so assigning the current value raises neither event;
				// every column setter below follows the same pattern.
				if ((this._RecordId != value))
				{
					this.SendPropertyChanging();
					this._RecordId = value;
					this.SendPropertyChanged("RecordId");
				}
			}
		}
		
		/// <summary>
		/// Columns map as follows: Description to [VideoTitle], FirstIndex to [VideoDataRate],
		/// SecondIndex to [VideoFrameHeight], ThirdIndex to [VideoFrameRate] and FourthIndex to
		/// [VideoFrameWidth]. With UpdateCheck.WhenChanged, a column is used in the update's
		/// concurrency check only when it has changed.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[VideoTitle]", Storage="_Description", DbType="NVarChar(80) NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[VideoLength]", Storage="_Duration", DbType="Time NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override System.Nullable<System.TimeSpan> Duration
		{
			get
			{
				return this._Duration;
			}
			set
			{
				if ((this._Duration != value))
				{
					this.SendPropertyChanging();
					this._Duration = value;
					this.SendPropertyChanged("Duration");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[VideoDataRate]", Storage="_FirstIndex", DbType="Int NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override System.Nullable<int> FirstIndex
		{
			get
			{
				return this._FirstIndex;
			}
			set
			{
				if ((this._FirstIndex != value))
				{
					this.SendPropertyChanging();
					this._FirstIndex = value;
					this.SendPropertyChanged("FirstIndex");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[VideoFrameHeight]", Storage="_SecondIndex", DbType="Int NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override System.Nullable<int> SecondIndex
		{
			get
			{
				return this._SecondIndex;
			}
			set
			{
				if ((this._SecondIndex != value))
				{
					this.SendPropertyChanging();
					this._SecondIndex = value;
					this.SendPropertyChanged("SecondIndex");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[VideoFrameRate]", Storage="_ThirdIndex", DbType="Int NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override System.Nullable<int> ThirdIndex
		{
			get
			{
				return this._ThirdIndex;
			}
			set
			{
				if ((this._ThirdIndex != value))
				{
					this.SendPropertyChanging();
					this._ThirdIndex = value;
					this.SendPropertyChanged("ThirdIndex");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[VideoFrameWidth]", Storage="_FourthIndex", DbType="Int NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override System.Nullable<int> FourthIndex
		{
			get
			{
				return this._FourthIndex;
			}
			set
			{
				if ((this._FourthIndex != value))
				{
					this.SendPropertyChanging();
					this._FourthIndex = value;
					this.SendPropertyChanged("FourthIndex");
				}
			}
		}
		
		/// <summary>
		/// The foreign key pairs this RecordId with the parent's FileId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_FileVideoStream_FileRoot", Storage="_FileRoot", ThisKey="RecordId", OtherKey="FileId", IsForeignKey=true)]
		public FileMediaStream2 FileRoot
		{
			get
			{
				return this._FileRoot.Entity;
			}
			set
			{
				FileMediaStream2 previousValue = this._FileRoot.Entity;
				// Runs when the referenced object differs, or when the reference has never been
				// loaded or assigned, so a first assignment of null to an unloaded reference still
				// goes through.
				if ((((object)previousValue != (object)value) 
							|| (this._FileRoot.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before removal from the old parent's
						// MediaStreamNotes, so if that removal sets FileRoot back to null, the
						// nested call finds nothing to change.
						this._FileRoot.Entity = null;
						previousValue.MediaStreamNotes.Remove(this);
					}
					this._FileRoot.Entity = value;
					if ((value != null))
					{
						value.MediaStreamNotes.Add(this);
						// Writes the field directly, so RecordId raises no change events of its
						// own while it is kept equal to the parent's FileId.
						this._RecordId = value.FileId;
					}
					else
					{
						this._RecordId = default(string);
					}
					this.SendPropertyChanged("FileRoot");
				}
			}
		}

        public override FileEntityBase Timing
        {
            get
            {
                // The parent is returned as the timing entity, so its value follows FileRoot.
                return this.FileRoot;
            }
        }
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_FileVideoFiles_FileRoot", Storage="_FileVideoFiles", OtherKey="FileId", ThisKey="RecordId")]
		public EntitySet<FileCustomVideoStream2> FileVideoFiles
		{
			get
			{
				// The first read runs the loading hook before the set is returned.
				if (this._FileVideoFilesFilled == false)
				{
					this._FileVideoFilesFilled = true;
					OnFileVideoFilesLoading(this, this._FileVideoFiles, "FileVideoStrams");
				}
				return this._FileVideoFiles;
			}
			set
			{
				// Assign replaces the set's contents but leaves _FileVideoFilesFilled as it is.
				this._FileVideoFiles.Assign(value);
			}
		}
			
		private void attach_FileVideoFiles(FileCustomVideoStream2 entity)
		{
			this.SendPropertyChanging();
			// Setting the child's File links it to this entity when it is added to FileVideoFiles.
			entity.File = this;
		}
		
		private void detach_FileVideoFiles(FileCustomVideoStream2 entity)
		{
			this.SendPropertyChanging();
			// Clears the child's File when it leaves FileVideoFiles.
			entity.File = null;
		}

        /// <summary>
        /// Holds at most one entry, FileRoot, when present. The cached array is not rebuilt if
        /// FileRoot changes later until Parents is set to null.
        /// </summary>
        public override ScriptibleEntity[] Parents
        {
            get
            {
                if (this._FileTables == null)
                {
                    List<ScriptibleEntity> __FileTables = new List<ScriptibleEntity>();
                    if ((this._FileRoot.Entity != null)) 
                        __FileTables.Add(this._FileRoot.Entity);
                    this._FileTables = __FileTables.ToArray();
                }
                return this._FileTables;
            }
            set
            {
                // Non-null values are ignored; the setter only drops the cache.
                if ((value == null))
                    this._FileTables = null;
            }
        }

        public override ScriptibleEntity[] Children
        {
            get
            {
                if (this._FileTablesInverse == null)
                {
                    List<ScriptibleEntity> __FileInverseTables = new List<ScriptibleEntity>();
                    // Reads through the FileVideoFiles property, so this can run the loading hook
                    // on its first call.
                    foreach (FileCustomVideoStream2 fileInverseTable in this.FileVideoFiles)
                        __FileInverseTables.Add(fileInverseTable);
                    this._FileTablesInverse = __FileInverseTables.ToArray();
                }
                return this._FileTablesInverse;
            }
            set
            {
                if ((value == null))
                    this._FileTablesInverse = null;
            }
        }

        public override void DetachFromParents()
        {
            // Goes through the FileRoot setter, which removes this entity from the parent's
            // MediaStreamNotes and sets RecordId to null.
            this.FileRoot = null;
        }

        public FileVideoStream FileVideoStreamToFileVideoStreamXD
        {
            get
            {
                // Yields null when nothing was assigned or when the target has been garbage
                // collected.
                return this._FileVideoStreamToFileVideoStreamXD == null ? null : this._FileVideoStreamToFileVideoStreamXD.Target as FileVideoStream; 
            }
            set
            {
                // Assigning null still stores a WeakReference whose Target is null, so the getter
                // then returns null.
                this._FileVideoStreamToFileVideoStreamXD = new WeakReference(value);
            }
        }

        /// <summary>
        /// Create a new disconnected <see cref="FileVideoStream"/> object from the values of this object.
        /// </summary> 
        /// <param name="recursive">If the method is to be called recursively to create copies of all associated objects.</param>
        /// <returns>The disconnected copy.</returns>
        public FileVideoStream GetCopy(bool recursive) 
        { 
            // Fills a new FileVideoStream through CopyTo; recursive is passed on unchanged.
            FileVideoStream copy = new FileVideoStream();
            CopyTo(copy,recursive);
            return copy;
        }

        /// <summary>
        /// Copy values from this object and its associated objects to the designated <paramref name="copy"/>.
        /// </summary>
        /// <param name="copy">The object to receive the values.</param>
        /// <param name="recursive">If the method is to be called recursively to create copies of all associated objects.</param>
        public void CopyTo(FileVideoStream copy, bool recursive)
        { 
            CopyBaseStateTo(copy); 
            // FileRoot must be set here, or this call throws. Its copy runs first and the column
            // values below are written after it, so they win over any of the same properties that
            // call sets. Only this call receives the recursive flag.
            FileRoot.CopyTo(copy, recursive);
            // Each property is written to the copy under its column-style name, for example
            // FirstIndex to VideoDataRate.
            copy.FileName = this.RecordId; 
            copy.VideoTitle = this.Description; 
            copy.VideoLength = this.Duration; 
            copy.VideoDataRate = this.FirstIndex; 
            copy.VideoFrameHeight = this.SecondIndex; 
            copy.VideoFrameRate = this.ThirdIndex; 
            copy.VideoFrameWidth = this.FourthIndex;
        }
	}
}
