/*
 * Defines data-bound record classes for files, data streams and notes, and the abstract bases they
 * share. Each concrete record keeps its column values in private fields and raises
 * PropertyChanging before a value changes and PropertyChanged after it changes. Links to related
 * records are held through WeakReference, so the getters return null once the target has been
 * collected. Parents and Children arrays are built on first read and then cached until null is
 * assigned. CopyTo methods copy base state and fields onto a record of another type and finish by
 * attaching that record to a table of the given context.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;


namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    /// <summary>
    /// Record whose key is FileName and which adds one nullable flag; it has no links of its own,
    /// so its Parents and Children are always empty.
    /// </summary>
    [DataContract(Name="FileMicrosoftOffice")]
	public class OfficeFile : FileRecord31, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name, so PropertyChanging handlers are not
		/// told which property is changing; PropertyChanged names it.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _FileID;
		
		private System.Nullable<bool> _IsXmlBased;

		/// <summary>
		/// Runs from the constructor, so the static context hook sees each instance before any
		/// field is set.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord41(this);
		}
		
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Does nothing when no handler is subscribed, so setters can call it unconditionally.
		/// </summary>
		protected override void RaisePropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected override void RaisePropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
        /// <summary>
        /// The setter raises no events when the new value equals the current one; otherwise it
        /// raises Changing, writes the field, then raises Changed with "FileName".
        /// </summary>
        [DataMember(Name="FileID")]
        public override string FileName
		{
			get
			{
				return this._FileID;
			}
			set
			{
				if ((this._FileID != value))
				{
					this.RaisePropertyChanging();
					this._FileID = value;
					this.RaisePropertyChanged("FileName");
				}
			}
		}
		
        /// <summary>
        /// Nullable comparison treats null and false as different, so moving from null to false
        /// raises both events.
        /// </summary>
        [DataMember(Name="IsXmlBased")]
        public System.Nullable<bool> IsXmlBased
		{
			get
			{
				return this._IsXmlBased;
			}
			set
			{
				if ((this._IsXmlBased != value))
				{
					this.RaisePropertyChanging();
					this._IsXmlBased = value;
					this.RaisePropertyChanged("IsXmlBased");
				}
			}
		}
		
        /// <summary>
        /// Throws if FileName is null, so a key must be set before this is read.
        /// </summary>
        public override string EntityKey
        {
            get { return this.FileName.ToString(); }
        }

		/// <summary>
		/// Lazily built caches for Parents and Children; null means not yet built.
		/// </summary>
		private ScriptibleEntity[] _parents = null;
		
		private ScriptibleEntity[] _children = null;

		/// <summary>
		/// Weak, so this record does not keep its owner alive.
		/// </summary>
		private System.WeakReference _ownerRecord = null;

		public OfficeFile()
		{
			this.OnCreated();
		}

        /// <summary>
        /// The built list is never filled here, so the cached array is always empty; the setter
        /// ignores non-null values and only clears the cache.
        /// </summary>
        public override ScriptibleEntity[] Parents
        {
            get
            {
                if (_parents == null)
                {
                    System.Collections.Generic.List<ScriptibleEntity> relatedEntities = new System.Collections.Generic.List<ScriptibleEntity>();
                    _parents = relatedEntities.ToArray();
                }
                return _parents;
            }
            set
            {
                if (value == null) _parents = null;
            }
        }

        public override ScriptibleEntity[] Children
        {
            get
            {
                if (_children == null)
                {
                    System.Collections.Generic.List<ScriptibleEntity> relatedEntities = new System.Collections.Generic.List<ScriptibleEntity>();
                    _children = relatedEntities.ToArray();
                }
                return _children;
            }
            set
            {
                if (value == null) _children = null;
            }
        }

        public override void DetachFromParents()
        {
        }

        /// <summary>
        /// The setter wraps even a null value, and the getter then returns null from the empty weak
        /// reference.
        /// </summary>
        public FileMicrosoftOffice OwnerRecord
        {
            get { return _ownerRecord == null ? null : _ownerRecord.Target as FileMicrosoftOffice; }
            set { _ownerRecord = new System.WeakReference(value); }
        }

        /// <summary>
        /// Builds a fresh target and fills it through CopyTo; the target is attached to the context
        /// before it is returned.
        /// </summary>
        public FileMicrosoftOffice CreateRecord(FileSystemVShellDataContext context, bool reverseRecursion /* Reverse Recursion */)
        {
            var _restart = new FileMicrosoftOffice();
            CopyTo(context, _restart, reverseRecursion);
            return _restart;
        }

        /// <summary>
        /// Order matters: base state is copied first, then a new parent is built and linked, then
        /// the columns are written, and the target is attached last with all values in place.
        /// </summary>
        public void CopyTo(FileSystemVShellDataContext context, FileMicrosoftOffice target, bool reverseRecursion /* Reverse Recursion */)
        {
            this.CopyBaseStateTo(target);

            #region Reverse Recursion
            // The target is added to its new parent's FileTags before the parent is itself passed
            // to CopyTo.
            target.Parent = new FileBrowseable();
            target.Parent.FileTags.Add(target);
            
            CopyTo(context, target.Parent, reverseRecursion);
            #endregion

#region New based on table
    		// FileName becomes the target's FileId and IsXmlBased becomes its IsFavorite, null
    		// included.
    		target.FileId = this.FileName;
    		target.IsFavorite = this.IsXmlBased;
#endregion

            context.FileMicrosoftOfficeTable.Attach(target);
        }
	}

    public abstract partial class FileStreamBase : TableRecord
	{
        /// <summary>
        /// Subclasses supply storage for every column; this base supplies key comparison, field
        /// copying and the visited reset.
        /// </summary>
        public abstract override event PropertyChangingEventHandler PropertyChanging;

        public abstract override event PropertyChangedEventHandler PropertyChanged;

        public abstract string StreamId { get; set; }

        public abstract string FileId { get; set; }

        public abstract long Size { get; set; }

        public abstract string TypeName { get; set; }

        public abstract int TypeId { get; set; }

        public abstract override string Name { get; set; }

        public abstract FileRecordBase2 Parent { get; }

        /// <summary>
        /// Compares with string ==, so two null ids count as equal; other must not be null.
        /// </summary>
        public bool HasSameStreamId(FileStreamBase other)
		{
            return
			 StreamId == other.StreamId ;
		}
	
		/// <summary>
		/// Writes through the target's setters, so the target raises change events only for values
		/// that differ.
		/// </summary>
		public virtual void CopyFieldsTo(FileStreamBase other)
		{
            this.CopyBaseStateTo(other);

            other.StreamId = this.StreamId;
			other.FileId = this.FileId;
			other.Size = this.Size;
			other.TypeName = this.TypeName;
			other.TypeId = this.TypeId;
			other.Name = this.Name;
        }

        /// <summary>
        /// IsVisited is cleared before children are walked, so a cycle leading back here stops at
        /// this node; unvisited nodes end the walk early.
        /// </summary>
        public override void ResetVisited()
        {
            if (this.IsVisited == true)
            {
                this.IsVisited = false;
                this.visitCount = 0;
                foreach (var child in this.Children)
                    child.ResetVisited();
            }
        }

	}

    /// <summary>
    /// Stream record keyed by StreamId, with a weak link to its FileNode and an optional in-memory
    /// content object.
    /// </summary>
    [DataContract(Name="FileNodeDataStream")]
	public class FileDataStream : FileStreamBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Null until File is assigned; cleared again when File is set to null.
		/// </summary>
		private System.WeakReference _fileRef;
		
		private string _streamId;
		
		private string _fileId;
		
		private long _size;
		
		private string _typeName;
		
		private int _typeId;
		
		private string _name;

        /// <summary>
        /// Runs from the constructor after _fileRef is cleared.
        /// </summary>
        private void OnCreated()
        {
            FileSystemVShellDataContext.RaiseRecordType04Single(this);
        }
		
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void OnPropertyChanging()
        {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void OnPropertyChanged(string propertyName)
        {
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

        /// <summary>
        /// Throws if StreamId is null.
        /// </summary>
        public override string EntityKey
        {
            get { return this.StreamId.ToString(); }
        }


        public bool IsFolder { get { return false; } }

        /// <summary>
        /// Only one of these is meant to hold the content: arrays go in the strong field, other
        /// objects in the weak one.
        /// </summary>
        private WeakReference _weakContent = null;
        private Object _strongContent = null;

        /// <summary>
        /// The strong value wins when set; otherwise the weak target is returned, which is null
        /// once collected.
        /// </summary>
        public Object Content
        {
            get
            {
                if (_strongContent != null) return _strongContent;
                else
                    return _weakContent == null ? 
                        null as object : _weakContent.Target;
            }
            set
            {
                if (value != null)
                {
                    // Arrays are held strongly and survive collection; any other object can be
                    // collected, after which Content reads null. Assigning an array leaves the
                    // weak field as it was, but the strong field hides it.
                    if (value.GetType().IsArray) _strongContent = value;
                    else { _strongContent = null; _weakContent = new WeakReference(value); }
                }
                else
                {
                    _strongContent = null;
                    _weakContent = null;
                }
            }
        }


		private ScriptibleEntity[] _parents = null;
		
		private ScriptibleEntity[] _children = null;

        private System.WeakReference _ownerRecord = null;

		/// <summary>
		/// _fileRef starts null, so File and Parent read null until assigned.
		/// </summary>
		public FileDataStream()
		{
			this._fileRef = null;
			this.OnCreated();
		}
		
        [DataMember(Name="StreamID")]
        public override string StreamId
		{
			get
			{
				return this._streamId;
			}
			set
			{
				if ((this._streamId != value))
				{
					this.OnPropertyChanging();
					this._streamId = value;
					this.OnPropertyChanged("StreamId");
				}
			}
		}
		
        [DataMember(Name="FileID")]
        public override string FileId
		{
			get
			{
				return this._fileId;
			}
			set
			{
				if ((this._fileId != value))
				{
					this.OnPropertyChanging();
					this._fileId = value;
					this.OnPropertyChanged("FileId");
				}
			}
		}
		
        /// <summary>
        /// Long, so sizes above the int range are kept.
        /// </summary>
        [DataMember(Name="FileStreamSize")]
        public override long Size
		{
			get
			{
				return this._size;
			}
			set
			{
				if ((this._size != value))
				{
					this.OnPropertyChanging();
					this._size = value;
					this.OnPropertyChanged("Size");
				}
			}
		}
		
        [DataMember(Name="FileStreamType")]
        public override string TypeName
		{
			get
			{
				return this._typeName;
			}
			set
			{
				if ((this._typeName != value))
				{
					this.OnPropertyChanging();
					this._typeName = value;
					this.OnPropertyChanged("TypeName");
				}
			}
		}
		
        [DataMember(Name="FileStreamTypeID")]
        public override int TypeId
		{
			get
			{
				return this._typeId;
			}
			set
			{
				if ((this._typeId != value))
				{
					this.OnPropertyChanging();
					this._typeId = value;
					this.OnPropertyChanged("TypeId");
				}
			}
		}
		
        [DataMember(Name="FileStreamName")]
        public override string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				if ((this._name != value))
				{
					this.OnPropertyChanging();
					this._name = value;
					this.OnPropertyChanged("Name");
				}
			}
		}
		
		/// <summary>
		/// Reads the weak target, so a collected file reads as null.
		/// </summary>
		public FileNode File
		{
			get
			{
				return this._fileRef == null ? null : this._fileRef.Target as FileNode;
			}
			set
			{
				// Fires when the link is created, removed, or points at another node; a collected
				// target counts as different, so setting a live node over it fires, while setting
				// the same live node again raises nothing.
				if (((this._fileRef == null && value != null) 
							|| (this._fileRef != null && (value == null || (this._fileRef.Target as FileNode) != value))))
				{
					this.OnPropertyChanging();
					this._fileRef = value != null ? new System.WeakReference(value) : null;
					this.OnPropertyChanged("File");
				}
			}
		}

        /// <summary>
        /// Exposes File through the base-class type.
        /// </summary>
        public override FileRecordBase2 Parent
        {
            get
            {
                return this.File;
            }
        }
		
        /// <summary>
        /// Built once from File; if File later changes, the cached array keeps the old content
        /// until null is assigned to this property.
        /// </summary>
        public override ScriptibleEntity[] Parents
        {
			get
			{
				if (_parents == null) 
				{
                    System.Collections.Generic.List<ScriptibleEntity> relatedEntities = new System.Collections.Generic.List<ScriptibleEntity>();
					if ((this.File != null))
					{
						relatedEntities.Add(this.File);
					}
					_parents = relatedEntities.ToArray();
				}
				return _parents;
			}
			set
			{
				if (value == null) _parents = null;
			}
		}
		
        public override ScriptibleEntity[] Children
        {
			get
			{
				if (_children == null) 
				{
                    System.Collections.Generic.List<ScriptibleEntity> relatedEntities = new System.Collections.Generic.List<ScriptibleEntity>();
					_children = relatedEntities.ToArray();
				}
				return _children;
			}
			set
			{
				if (value == null) _children = null;
			}
		}

        /// <summary>
        /// An unset or collected File is skipped. The stream is removed from the collection first,
        /// while the link is still readable, and the link is cleared after.
        /// </summary>
        public override void DetachFromParents()
        {
            FileNode file = this.File;
            if (file != null) file.Shares.Remove(this);
            this.File = null;
        }
		
        /// <summary>
        /// As in the other records, a null value is still wrapped and reads back as null.
        /// </summary>
        public FileNodeDataStream OwnerRecord
        {
            get { return _ownerRecord == null ? null : _ownerRecord.Target as FileNodeDataStream; }
            set { _ownerRecord = new System.WeakReference(value); }
        }

        /// <summary>
        /// Creates the target, fills it through CopyTo and returns it already attached.
        /// </summary>
        public FileNodeDataStream CreateCopy(FileSystemVShellDataContext context, bool reverseRecursion /* Reverse Recursion */)
        {
            var _restart = new FileNodeDataStream();
            CopyTo(context, _restart, reverseRecursion);
            return _restart;
        }

        /// <summary>
        /// Copies base state first, then each column through the target's setters, and attaches the
        /// target last.
        /// </summary>
        public void CopyTo(FileSystemVShellDataContext context, FileNodeDataStream target, bool reverseRecursion /* Reverse Recursion */)
        {
            this.CopyBaseStateTo(target);

#region New based on table
            target.StreamId = this.StreamId;
            target.FileId = this.FileId;
            target.Size = this.Size;
            target.TypeName = this.TypeName;
            target.TypeId = this.TypeId;
            target.Name = this.Name;
#endregion

            // Attaching happens after all fields are written, so the attached record carries the
            // copied values.
            context.FolderTable.Attach(target);
        }
    }

    /// <summary>
    /// Base for note records: key, owning file id, author, times, body and title, with group and
    /// file links exposed read-only.
    /// </summary>
    public abstract class NoteBase : TableRecord
	{
        public abstract override event PropertyChangingEventHandler PropertyChanging;

        public abstract override event PropertyChangedEventHandler PropertyChanged;

        public abstract string NoteId { get; set; }

        public abstract string FileId { get; set; }

        public abstract string AuthorId { get; set; }

        public abstract System.DateTime CreateTime { get; set; }

        public abstract System.Nullable<System.DateTime> LastModified { get; set; }

        public abstract string Body { get; set; }

        public abstract string Title { get; set; }

        /// <summary>
        /// Read-only here; concrete classes derive these from their own link properties.
        /// </summary>
        public abstract AccountRecordBase Group { get; }

        public abstract FileRecordBase2 File { get; }

        /// <summary>
        /// String == comparison, so two null ids count as equal; other must not be null.
        /// </summary>
        public bool HasSameNoteId(NoteBase other)
		{
            return
			 NoteId == other.NoteId ;
		}
	
		/// <summary>
		/// Copies base state first, then every column, including the nullable LastModified, as is.
		/// </summary>
		public virtual void CopyFieldsTo(NoteBase other)
		{
            this.CopyBaseStateTo(other);

            other.NoteId = this.NoteId;
			other.FileId = this.FileId;
			other.AuthorId = this.AuthorId;
			other.CreateTime = this.CreateTime;
			other.LastModified = this.LastModified;
			other.Body = this.Body;
			other.Title = this.Title;
        }

        /// <summary>
        /// Same cycle-safe walk as in FileStreamBase: the flag is cleared before recursing.
        /// </summary>
        public override void ResetVisited()
        {
            if (this.IsVisited == true)
            {
                this.IsVisited = false;
                this.visitCount = 0;
                foreach (var child in this.Children)
                    child.ResetVisited();
            }
        }

	}

    /// <summary>
    /// Note record with weak links to an owning group and an owning file, optional content, and a
    /// loader delegate for deferred loading.
    /// </summary>
    [DataContract(Name="FileNote")]
	public class FileNote2 : NoteBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Both owner links start null in the constructor and are weak, so owners can be collected
		/// while notes remain.
		/// </summary>
		private System.WeakReference _ownerGroupRef;
		
		private System.WeakReference _ownerFileRef;
		
		private string _noteId;
		
		private string _fileId;
		
		private string _authorId;
		
		private System.DateTime _createTime;
		
		private System.Nullable<System.DateTime> _lastModified;
		
		private string _body;
		
		private string _title;

        private void OnCreated()
        {
            FileSystemVShellDataContext.RaiseRecordType06Single(this);
        } 
		
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void OnPropertyChanging()
        {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void OnPropertyChanged(string propertyName)
        {
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

        public override string EntityKey
        {
            get { return this.NoteId.ToString(); }
        }


        public bool IsFolder { get { return false; } }

        private WeakReference _weakContent = null;
        private Object _strongContent = null;

        public Object Content
        {
            get
            {
                if (_strongContent != null) return _strongContent;
                else
                    return _weakContent == null ? 
                        null as object : _weakContent.Target;
            }
            set
            {
                if (value != null)
                {
                    if (value.GetType().IsArray) _strongContent = value;
                    else { _strongContent = null; _weakContent = new WeakReference(value); }
                }
                else
                {
                    _strongContent = null;
                    _weakContent = null;
                }
            }
        }


		private ScriptibleEntity[] _parents = null;
		
		private ScriptibleEntity[] _children = null;

        private System.WeakReference _ownerRecord = null;

		/// <summary>
		/// Set by TryLoad after Loader returns; can also be reset through IsLoaded to allow another
		/// load.
		/// </summary>
		private bool _isLoaded = false;

        /// <summary>
        /// Receives this note; TryLoad reports false while it is null.
        /// </summary>
        public System.Action<FileNote2> Loader = null;
		
		public FileNote2()
		{
			this._ownerGroupRef = null;
			this._ownerFileRef = null;
			this.OnCreated();
		}

        [DataMember(Name="NoteID")]
        public override string NoteId
		{
			get
			{
				return this._noteId;
			}
			set
			{
				if ((this._noteId != value))
				{
					this.OnPropertyChanging();
					this._noteId = value;
					this.OnPropertyChanged("NoteId");
				}
			}
		}

        [DataMember(Name="FileID")]
        public override string FileId
		{
			get
			{
				return this._fileId;
			}
			set
			{
				if ((this._fileId != value))
				{
					this.OnPropertyChanging();
					this._fileId = value;
					this.OnPropertyChanged("FileId");
				}
			}
		}

        [DataMember(Name="AuthorID")]
        public override string AuthorId
		{
			get
			{
				return this._authorId;
			}
			set
			{
				if ((this._authorId != value))
				{
					this.OnPropertyChanging();
					this._authorId = value;
					this.OnPropertyChanged("AuthorId");
				}
			}
		}
		
        /// <summary>
        /// Non-nullable, so an unset value is DateTime's default rather than null.
        /// </summary>
        [DataMember(Name="CreateTime")]
        public override System.DateTime CreateTime
		{
			get
			{
				return this._createTime;
			}
			set
			{
				if ((this._createTime != value))
				{
					this.OnPropertyChanging();
					this._createTime = value;
					this.OnPropertyChanged("CreateTime");
				}
			}
		}
		
        /// <summary>
        /// Null and a value compare as different, so setting either way raises events.
        /// </summary>
        [DataMember(Name="LastModified")]
        public override System.Nullable<System.DateTime> LastModified
		{
			get
			{
				return this._lastModified;
			}
			set
			{
				if ((this._lastModified != value))
				{
					this.OnPropertyChanging();
					this._lastModified = value;
					this.OnPropertyChanged("LastModified");
				}
			}
		}
		
        /// <summary>
        /// Serialized under the name "Note" while the property is Body.
        /// </summary>
        [DataMember(Name="Note")]
        public override string Body
		{
			get
			{
				return this._body;
			}
			set
			{
				if ((this._body != value))
				{
					this.OnPropertyChanging();
					this._body = value;
					this.OnPropertyChanged("Body");
				}
			}
		}

        /// <summary>
        /// Plain flag with no change events; setting it false lets the next TryLoad run Loader
        /// again.
        /// </summary>
        public bool IsLoaded
        {
            get { return _isLoaded; }
            set { _isLoaded = value; }
        }

        /// <summary>
        /// Returns true whenever Loader is set, even when nothing is loaded because the note is
        /// already loaded. If Loader throws, _isLoaded stays false and the next call retries.
        /// </summary>
        public bool TryLoad()
        {
            if (Loader != null)
            {
                if (!_isLoaded)
                {
                    Loader(this);
                    _isLoaded = true;
                }
                return true;
            }
            else return false;
        }

        [DataMember(Name="Title")]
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
					this.OnPropertyChanging();
					this._title = value;
					this.OnPropertyChanged("Title");
				}
			}
		}
		
		/// <summary>
		/// Same change test as FileDataStream.File: a collected target counts as different from any
		/// live value.
		/// </summary>
		public AccessIdentity OwnerGroup
		{
			get
			{
				return this._ownerGroupRef == null ? null : this._ownerGroupRef.Target as AccessIdentity;
			}
			set
			{
				if (((this._ownerGroupRef == null && value != null) 
							|| (this._ownerGroupRef != null && (value == null || (this._ownerGroupRef.Target as AccessIdentity) != value))))
				{
					this.OnPropertyChanging();
					this._ownerGroupRef = value != null ? new System.WeakReference(value) : null;
					this.OnPropertyChanged("OwnerGroup");
				}
			}
		}

		/// <summary>
		/// Exposes OwnerGroup through the base-class type.
		/// </summary>
		public override AccountRecordBase Group
		{
			get
			{
				return this.OwnerGroup;
			}
		}
		
		public FileNode OwnerFile
		{
			get
			{
				return this._ownerFileRef == null ? null : this._ownerFileRef.Target as FileNode;
			}
			set
			{
				if (((this._ownerFileRef == null && value != null) 
							|| (this._ownerFileRef != null && (value == null || (this._ownerFileRef.Target as FileNode) != value))))
				{
					this.OnPropertyChanging();
					this._ownerFileRef = value != null ? new System.WeakReference(value) : null;
					this.OnPropertyChanged("OwnerFile");
				}
			}
		}

        public override FileRecordBase2 File
        {
            get
            {
                return this.OwnerFile;
            }
        }
		
        /// <summary>
        /// Built once, with the group before the file when both are set; assign null to rebuild
        /// after either link changes.
        /// </summary>
        public override ScriptibleEntity[] Parents
        {
			get
			{
				if (_parents == null) 
				{
                    System.Collections.Generic.List<ScriptibleEntity> relatedEntities = new System.Collections.Generic.List<ScriptibleEntity>();
					if ((this.OwnerGroup != null))
					{
						relatedEntities.Add(this.OwnerGroup);
					}
					if ((this.OwnerFile != null))
					{
						relatedEntities.Add(this.OwnerFile);
					}
					_parents = relatedEntities.ToArray();
				}
				return _parents;
			}
			set
			{
				if (value == null) _parents = null;
			}
		}
		
        public override ScriptibleEntity[] Children
        {
			get
			{
				if (_children == null) 
				{
                    System.Collections.Generic.List<ScriptibleEntity> relatedEntities = new System.Collections.Generic.List<ScriptibleEntity>();
					_children = relatedEntities.ToArray();
				}
				return _children;
			}
			set
			{
				if (value == null) _children = null;
			}
		}

        /// <summary>
        /// An OwnerGroup or OwnerFile that is unset or collected is skipped. Each side is removed
        /// from its collection before its link is cleared.
        /// </summary>
        public override void DetachFromParents()
        {
            AccessIdentity ownerGroup = this.OwnerGroup;
            if (ownerGroup != null) ownerGroup.FileNotes.Remove(this);
            this.OwnerGroup = null;
            FileNode ownerFile = this.OwnerFile;
            if (ownerFile != null) ownerFile.Versions.Remove(this);
            this.OwnerFile = null;
        }
			
		/// <summary>
		/// A null value is still wrapped and reads back as null.
		/// </summary>
		public FileNote OwnerRecord
        {
            get { return _ownerRecord == null ? null : _ownerRecord.Target as FileNote; }
            set { _ownerRecord = new System.WeakReference(value); }
        }

        /// <summary>
        /// Creates the target, fills it through CopyTo and returns it already attached.
        /// </summary>
        public FileNote CreateCopy(FileSystemVShellDataContext context, bool reverseRecursion /* Reverse Recursion */)
        {
            var _restart = new FileNote();
            CopyTo(context, _restart, reverseRecursion);
            return _restart;
        }

        /// <summary>
        /// Copies base state, then each column, and attaches the target only after all values are
        /// written.
        /// </summary>
        public void CopyTo(FileSystemVShellDataContext context, FileNote target, bool reverseRecursion /* Reverse Recursion */)
        {
            this.CopyBaseStateTo(target);

#region New based on table
            target.NoteId = this.NoteId;
            target.FileId = this.FileId;
            target.AuthorId = this.AuthorId;
            target.CreateTime = this.CreateTime;
            target.LastModified = this.LastModified;
            target.Body = this.Body;
            target.Title = this.Title;
#endregion

            context.LinkTable.Attach(target);
        }
    }

    /// <summary>
    /// Base whose hooks are all empty; a subclass overrides only the ones it needs, and the base
    /// leaves set, changes and result untouched.
    /// </summary>
    public abstract class AssociationSyncBase3
    {
        public virtual void AttachChildren(FileSystemFolder entity, EntitySet<FileBackupDomain> set, List<FileBackupDomain> changes, ref HandlingResult result)
        {
        }

        /// <summary>
        /// Unlike the Attach hooks, these receive set by ref, so an override can replace the
        /// collection itself.
        /// </summary>
        public virtual void SetChildren(FileSystemFolder entity, ref EntitySet<FileBackupDomain> set, List<FileBackupDomain> changes, ref HandlingResult result)
        {
        }

        public virtual void AttachNotes(FileSystemFolder entity, EntitySet<FolderEntry> set, List<FolderEntry> changes, ref HandlingResult result)
        {
        }

        public virtual void SetNotes(FileSystemFolder entity, ref EntitySet<FolderEntry> set, List<FolderEntry> changes, ref HandlingResult result)
        {
        }
    }

    /// <summary>
    /// Base for key/value entries; subclasses supply storage and change events, while this class
    /// supplies key comparison, copying and the visited reset.
    /// </summary>
    public abstract class KeyValueBase : ScriptibleEntity
    {
        public abstract event PropertyChangingEventHandler PropertyChanging;

        public abstract event PropertyChangedEventHandler PropertyChanged;

        public abstract string Key { get; set; }

        public abstract string Value { get; set; }

        /// <summary>
        /// Compares keys only, with string ==, so entries with different values but equal keys
        /// match.
        /// </summary>
        public bool HasSameKey(KeyValueBase other)
        {
            return
             Key == other.Key ;
        }

        /// <summary>
        /// Copies base state first, then Key and Value through the target's setters.
        /// </summary>
        public virtual void CopyFieldsTo(KeyValueBase other)
        {
            this.CopyBaseStateTo(other);

            other.Key = this.Key;
            other.Value = this.Value;
        }

        /// <summary>
        /// Same cycle-safe walk as the other bases: the flag is cleared before children are
        /// visited.
        /// </summary>
        public override void ResetVisited()
        {
            if (this.IsVisited == true)
            {
                this.IsVisited = false;
                this.visitCount = 0;
                foreach (var child in this.Children)
                    child.ResetVisited();
            }
        }
    }
}
