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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileMediaStream]")]
	public class FileMediaStream2 : FileEntityBase, INotifyPropertyChanging, INotifyPropertyChanged
	{		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private PropertyChangingEventHandler propertyChanging;
		
		private PropertyChangedEventHandler propertyChanged;
		
		private EntityRef<PermissionRecord> _parentFile;
		
		private string _fileId;
		
		private string _title;
		
		private string _path;
		
		private string _comments;
		
		private System.Nullable<double> _assocWeight;
		
		private EntitySet<FileAudioStream> _mediaStreamLinks;
		
		private EntitySet<FileVideoStream2> _mediaStreamNotes;
		
		#region 可扩展方法定义
    private void OnCreated()
    {
      FileSystemVShellDataContext.NotifyRecord38(this);
    }
    #endregion

		
		private void LoadMediaStreamLinks(ScriptibleEntity sender, EntitySet<FileAudioStream> entitySet, string setName)
		{
			List<FileAudioStream> changes = new List<FileAudioStream>();
      HandlingResult handled = HandlingResult.UnHandled;
			if (ChangeListener != null) ChangeListener.ProcessInserts(this, entitySet, changes, ref handled);

			if (handled != HandlingResult.Handled)
			{
			    var attachChanges = new List<FileAudioStream> ( entitySet );
			}
	    if (changes.Count > 0) { bool dummyBusy;
        FileSystemVShellDataContext.RaiseStreamBatch(this, changes, setName, out dummyBusy); foreach (var change in changes) change.IsDataInitializing = false; }
    }
    private void LoadMediaStreamNotes(ScriptibleEntity sender, EntitySet<FileVideoStream2> entitySet, string setName)
		{
			List<FileVideoStream2> changes = new List<FileVideoStream2>();
      HandlingResult handled = HandlingResult.UnHandled;
			if (ChangeListener != null) ChangeListener.ProcessDeletes(this, entitySet, changes, ref handled);

			if (handled != HandlingResult.Handled)
			{
			    var attachChanges = new List<FileVideoStream2> ( entitySet );
			}
	    if (changes.Count > 0) { bool dummyBusy;
        FileSystemVShellDataContext.RaiseRecordType13List(this, changes, setName, out dummyBusy); foreach (var change in changes) change.IsDataInitializing = false; }
    }
    public 		Boolean IsReadOnly { get { return false; } }

		#region Events
		public override 	event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				PropertyChangingEventHandler handler = this.propertyChanging;
				PropertyChangingEventHandler previous;
				do 
				{
					previous = handler;
					PropertyChangingEventHandler combined; 
					combined = (PropertyChangingEventHandler)System.Delegate.Combine(previous, value);
					handler = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.propertyChanging, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				PropertyChangingEventHandler handler = this.propertyChanging;
				PropertyChangingEventHandler previous;
				do 
				{
					previous = handler;
					PropertyChangingEventHandler combined; 
					combined = (PropertyChangingEventHandler)System.Delegate.Remove(previous, value);
					handler = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.propertyChanging, combined, previous);
				}
				while (handler != previous);
			}
		}
		
		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler handler = this.propertyChanged;
				PropertyChangedEventHandler previous;
				do 
				{
					previous = handler;
					PropertyChangedEventHandler combined; 
					combined = (PropertyChangedEventHandler)System.Delegate.Combine(previous, value);
					handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				PropertyChangedEventHandler handler = this.propertyChanged;
				PropertyChangedEventHandler previous;
				do 
				{
					previous = handler;
					PropertyChangedEventHandler combined; 
					combined = (PropertyChangedEventHandler)System.Delegate.Remove(previous, value);
					handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, combined, previous);
				}
				while (handler != previous);
			}
		}
		#endregion
		
		/// <summary>
        /// 在突变之前由生成的代码调用。
        /// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.propertyChanging != null))
			{
				this.propertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
        /// 在完成突变后由生成的代码调用。
        /// </summary>
        /// <param name="propertyName">要更改的属性的名称。</param>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.propertyChanged != null))
			{
				this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
    public 		override			string EntityKey { 
      get { return this._fileId.ToString(); }
		}
		#region 更改跟踪
    public EntityChangeProcessor ChangeListener = null;
		
		public object UserState = null;
		
		public bool mediaStreamLinksLoaded = false;
		
		public bool mediaStreamNotesLoaded = false;
	  #endregion

		private ScriptibleEntity[] _parents = null;
    public			override void DetachFromParents()
    {
      this.ParentFile = null;
    }

    public			override ScriptibleEntity[] Parents 
    { 
      get
      {
		    if (this._parents == null)
		    {
          var e = new List<ScriptibleEntity> ();
          if (ParentFile != null)
            e.Add (ParentFile);
          
          _parents = e.ToArray ();
        }

	      return _parents;
	    }
      set
      {
        if (value == null)
          this._parents = null;
      }
    }
		private ScriptibleEntity[] _children = null;
    public			override ScriptibleEntity[] Children 
    { 
      get
      {
		    if (this._children == null)
		    {
          var e = new List<ScriptibleEntity> ();
          foreach (var link in MediaStreamLinks) e.Add (link);
          foreach (var note in MediaStreamNotes) e.Add (note);
          _children = e.ToArray ();
        }

	      return _children;
	    }
      set
      {
        if (value == null)
          this._children = null;
      }
    }
		private WeakReference _snapshot = null;
    public FileMediaStream Snapshot
    {
      get
      {
        return this._snapshot == null ? null : this._snapshot.Target as FileMediaStream;
      }
      set
      {
        this._snapshot = new WeakReference (value);
      }
    }
    public 				FileMediaStream CreateCopy (bool deepCopy)
    {
      var e = new FileMediaStream ();
      
      this.CopyTo (e, deepCopy);

      return e;
    }
    public 				void CopyTo(FileMediaStream target, bool deepCopy)
    {
      this.CopyBaseStateTo (target);

			this.ParentFile.CopyTo(target, deepCopy);

			target.FileName			= this._fileId;

			target.MediaUri			= this._title;

			target.MediaCopyright		= this._path;

			target.MediaDescription		= this._comments;

			target.MediaRating						= this._assocWeight;
    }

    public FileMediaStream2()
    {
      this._parentFile = default(EntityRef<PermissionRecord>);
      this._mediaStreamLinks = new EntitySet<FileAudioStream>(new Action<FileAudioStream>(this.attach_MediaStreamLinks), new Action<FileAudioStream>(this.detach_MediaStreamLinks));
      this._mediaStreamNotes = new EntitySet<FileVideoStream2>(new Action<FileVideoStream2>(this.attach_MediaStreamNotes), new Action<FileVideoStream2>(this.detach_MediaStreamNotes));
      OnCreated();
    }
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_fileId", Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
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
          this.SendPropertyChanging ();
          this._fileId = value;
          this.SendPropertyChanged ("FileId");
          }
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_title", Name="[MediaUri]", DbType="NVarChar(150) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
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
          this.SendPropertyChanging ();
          this._title = value;
          this.SendPropertyChanged ("Title");
          }
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_path", Name="[MediaCopyright]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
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
          this.SendPropertyChanging ();
          this._path = value;
          this.SendPropertyChanged ("Path");
          }
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_comments", Name="[MediaDescription]", DbType="NVarChar(1500) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Comments
		{
			get
			{
				return this._comments;
			}
			set
			{
				if ((this._comments != value))
				{
          this.SendPropertyChanging ();
          this._comments = value;
          this.SendPropertyChanged ("Comments");
          }
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_assocWeight", Name="[MediaRating]", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<double> AssocWeight
		{
			get
			{
				return this._assocWeight;
			}
			set
			{
				if ((this._assocWeight != value))
				{
          this.SendPropertyChanging ();
          this._assocWeight = value;
          this.SendPropertyChanged ("AssocWeight");
          }
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1575070350", Storage="_parentFile", ThisKey="FileId", OtherKey="FileName", IsForeignKey=true)]
		public PermissionRecord ParentFile
		{
			get
			{
				return this._parentFile.Entity;
			}
			set
			{
				PermissionRecord previousValue = this._parentFile.Entity;
				if (((previousValue != value) 
							|| (this._parentFile.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._parentFile.Entity = null;
						previousValue.Audits.Remove(this);
					}
					this._parentFile.Entity = value;
					if ((value != null))
					{
						value.Audits.Add(this);
						this._fileId = value.FileName;
					}
					else
					{
						this._fileId = default(string);
					}
					this.SendPropertyChanged("ParentFile");
				}
			}
		}
    public 		override		FileRecordBase2 OwnerFile { get { return this.ParentFile; } }
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1823196164", Storage="_mediaStreamLinks", ThisKey="FileId", OtherKey="FileId")]
		public EntitySet<FileAudioStream> MediaStreamLinks
		{
			get
			{
				if ((this.mediaStreamLinksLoaded == false))
				{
					this.mediaStreamLinksLoaded = true;
					this.LoadMediaStreamLinks(this, this._mediaStreamLinks, "__631476310");
				}
				return this._mediaStreamLinks;
			}
			set
			{
				this._mediaStreamLinks.Assign(value);
			}
		}
		
		private void attach_MediaStreamLinks(FileAudioStream entity)
		{
			this.SendPropertyChanging();
			entity.StoredFile = this;
		}
		
		private void detach_MediaStreamLinks(FileAudioStream entity)
		{
			this.SendPropertyChanging();
			entity.StoredFile = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_522290714", Storage="_mediaStreamNotes", ThisKey="FileId", OtherKey="RecordId")]
		public EntitySet<FileVideoStream2> MediaStreamNotes
		{
			get
			{
				if ((this.mediaStreamNotesLoaded == false))
				{
					this.mediaStreamNotesLoaded = true;
					this.LoadMediaStreamNotes(this, this._mediaStreamNotes, "_618282912");
				}
				return this._mediaStreamNotes;
			}
			set
			{
				this._mediaStreamNotes.Assign(value);
			}
		}
		
		private void attach_MediaStreamNotes(FileVideoStream2 entity)
		{
			this.SendPropertyChanging();
			entity.FileRoot = this;
		}
		
		private void detach_MediaStreamNotes(FileVideoStream2 entity)
		{
			this.SendPropertyChanging();
			entity.FileRoot = null;
		}
	}

	public abstract class MessageChangeHandler
  {
    public virtual void HandleAttachmentsChanging(FileMessage entity, EntitySet<FileEmail> entitySet, List<FileEmail> changes, ref HandlingResult handled)
    {
    }
  }

	public abstract class MessageBase : TableRecord
  {
		#region Events
		public abstract override event PropertyChangingEventHandler PropertyChanging;

		public abstract override event PropertyChangedEventHandler PropertyChanged;
		#endregion
    public abstract		string FileId {get;set;}
    
    public abstract		string MessageUri {get;set;}
    
    public abstract		string MsgFromAlias {get;set;}
    
    public abstract		string MsgFrom {get;set;}
    
    public abstract		string MsgSubject {get;set;}
    
    public abstract		System.Nullable<System.DateTime> ReceivedDateTime {get;set;}
    
    public abstract		string GroupId {get;set;}
    
    public abstract		string OriginalMsgId {get;set;}
    
    public abstract		string ReplyToMsgId {get;set;}
    
    public abstract		string MsgSender {get;set;}
    
    public abstract		System.Nullable<System.DateTime> SendDateTime {get;set;}
    
		public abstract FileRecordBase2 FileParent {get;}

    public bool IsSameKey(MessageBase other)
    {
      return FileId == other.FileId ;
    }
    public virtual void CopyTo(MessageBase other)
    {
      this.CopyBaseStateTo (other);

      other.FileId 				= FileId;

      other.MessageUri				= MessageUri;

      other.MsgFromAlias				= MsgFromAlias;

      other.MsgFrom				= MsgFrom;

      other.MsgSubject				= MsgSubject;

      other.ReceivedDateTime				= ReceivedDateTime;

      other.GroupId				= GroupId;

      other.OriginalMsgId				= OriginalMsgId;

      other.ReplyToMsgId				= ReplyToMsgId;

      other.MsgSender				= MsgSender;

      other.SendDateTime				= SendDateTime;
    }    
    public override void ResetVisited()
    {
      if (IsVisited)
      {
        IsVisited = false;
        visitCount = 0;
        
        ScriptibleEntity relatedMember;
        ScriptibleEntity [] s = this.Children;
        for (int i = 0; i < s.Length; relatedMember.ResetVisited(), i++) relatedMember = s [i] ;
      }
    }
  }
  
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileMessage]")]
	public class FileMessage : MessageBase, INotifyPropertyChanging, INotifyPropertyChanged
	{		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private PropertyChangingEventHandler propertyChanging;
		
		private PropertyChangedEventHandler propertyChanged;
		
		private EntityRef<PermissionRecord> _parentFile;
		
		private string _fileId;
		
		private string _messageUri;
		
		private string _msgFromAlias;
		
		private string _msgFrom;
		
		private string _msgSubject;
		
		private System.Nullable<System.DateTime> _receivedDateTime;
		
		private string _groupId;
		
		private string _originalMsgId;
		
		private string _replyToMsgId;
		
		private string _msgSender;
		
		private System.Nullable<System.DateTime> _sendDateTime;
		
		private EntitySet<FileEmail> _attachments;
		
		#region 可扩展方法定义
    private void OnCreated()
    {
      FileSystemVShellDataContext.NotifyRecord40(this);
    }
    #endregion

		
		private void LoadAttachments(ScriptibleEntity sender, EntitySet<FileEmail> entitySet, string setName)
		{
			List<FileEmail> changes = new List<FileEmail>();
      HandlingResult handled = HandlingResult.UnHandled;
			if (ChangeListener != null) ChangeListener.HandleAttachmentsChanging(this, entitySet, changes, ref handled);

			if (handled != HandlingResult.Handled)
			{
			    var attachChanges = new List<FileEmail> ( entitySet );
			}
	    if (changes.Count > 0) { bool dummyBusy;
        FileSystemVShellDataContext.NotifyRecords22(this, changes, setName, out dummyBusy); foreach (var change in changes) change.IsDataInitializing = false; }
    }
    public 		Boolean IsReadOnly { get { return false; } }

		#region Events
		public override 	event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				PropertyChangingEventHandler handler = this.propertyChanging;
				PropertyChangingEventHandler previous;
				do 
				{
					previous = handler;
					PropertyChangingEventHandler combined; 
					combined = (PropertyChangingEventHandler)System.Delegate.Combine(previous, value);
					handler = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.propertyChanging, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				PropertyChangingEventHandler handler = this.propertyChanging;
				PropertyChangingEventHandler previous;
				do 
				{
					previous = handler;
					PropertyChangingEventHandler combined; 
					combined = (PropertyChangingEventHandler)System.Delegate.Remove(previous, value);
					handler = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.propertyChanging, combined, previous);
				}
				while (handler != previous);
			}
		}
		
		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler handler = this.propertyChanged;
				PropertyChangedEventHandler previous;
				do 
				{
					previous = handler;
					PropertyChangedEventHandler combined; 
					combined = (PropertyChangedEventHandler)System.Delegate.Combine(previous, value);
					handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				PropertyChangedEventHandler handler = this.propertyChanged;
				PropertyChangedEventHandler previous;
				do 
				{
					previous = handler;
					PropertyChangedEventHandler combined; 
					combined = (PropertyChangedEventHandler)System.Delegate.Remove(previous, value);
					handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, combined, previous);
				}
				while (handler != previous);
			}
		}
		#endregion
		
		/// <summary>
        /// 在突变之前由生成的代码调用。
        /// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.propertyChanging != null))
			{
				this.propertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
        /// 在完成突变后由生成的代码调用。
        /// </summary>
        /// <param name="propertyName">要更改的属性的名称。</param>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.propertyChanged != null))
			{
				this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
    public 		override			string EntityKey { 
      get { return this._fileId.ToString(); }
		}
		#region 更改跟踪
    public MessageChangeHandler ChangeListener = null;
		
		public object UserState = null;
		
		public bool attachmentsLoaded = false;

	  #endregion

		private ScriptibleEntity[] _parents = null;
    public			override void DetachFromParents()
    {
      this.ParentFile = null;
    }

    public			override ScriptibleEntity[] Parents 
    { 
      get
      {
		    if (this._parents == null)
		    {
          var e = new List<ScriptibleEntity> ();
          if (ParentFile != null)
            e.Add (ParentFile);
          
          _parents = e.ToArray ();
        }

	      return _parents;
	    }
      set
      {
        if (value == null)
          this._parents = null;
      }
    }
		private ScriptibleEntity[] _children = null;
    public			override ScriptibleEntity[] Children 
    { 
      get
      {
		    if (this._children == null)
		    {
          var e = new List<ScriptibleEntity> ();
          foreach (var attachment in Attachments) e.Add (attachment);
          _children = e.ToArray ();
        }

	      return _children;
	    }
      set
      {
        if (value == null)
          this._children = null;
      }
    }
		private WeakReference _snapshot = null;
    public FileMessage2 Snapshot
    {
      get
      {
        return this._snapshot == null ? null : this._snapshot.Target as FileMessage2;
      }
      set
      {
        this._snapshot = new WeakReference (value);
      }
    }
    public 				FileMessage2 CreateCopy (bool deepCopy)
    {
      var e = new FileMessage2 ();
      
      this.CopyTo (e, deepCopy);

      return e;
    }
    public 				void CopyTo(FileMessage2 target, bool deepCopy)
    {
      this.CopyBaseStateTo (target);

			this.ParentFile.CopyTo(target, deepCopy);

			target.FileName			= this._fileId;

			target.MessageUri			= this._messageUri;

			target.MsgFromAlias		= this._msgFromAlias;

			target.MsgFrom		= this._msgFrom;

			target.MsgSubject			= this._msgSubject;

			target.ReceivedDateTime			= this._receivedDateTime;

			target.GroupID		= this._groupId;

			target.OriginalMsgID		= this._originalMsgId;

			target.ReplyToMsgID		= this._replyToMsgId;

			target.MsgSender		= this._msgSender;

			target.SendDateTime			= this._sendDateTime;
    }

    public FileMessage()
    {
      this._parentFile = default(EntityRef<PermissionRecord>);
      this._attachments = new EntitySet<FileEmail>(new Action<FileEmail>(this.attach_Attachments), new Action<FileEmail>(this.detach_Attachments));
      OnCreated();
    }
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_fileId", Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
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
          this.SendPropertyChanging ();
          this._fileId = value;
          this.SendPropertyChanged ("FileId");
          }
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_messageUri", Name="[MessageUri]", DbType="NVarChar(150) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string MessageUri
		{
			get
			{
				return this._messageUri;
			}
			set
			{
				if ((this._messageUri != value))
				{
          this.SendPropertyChanging ();
          this._messageUri = value;
          this.SendPropertyChanged ("MessageUri");
          }
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_msgFromAlias", Name="[MsgFromAlias]", DbType="NVarChar(80) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string MsgFromAlias
		{
			get
			{
				return this._msgFromAlias;
			}
			set
			{
				if ((this._msgFromAlias != value))
				{
          this.SendPropertyChanging ();
          this._msgFromAlias = value;
          this.SendPropertyChanged ("MsgFromAlias");
          }
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_msgFrom", Name="[MsgFrom]", DbType="NVarChar(120) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string MsgFrom
		{
			get
			{
				return this._msgFrom;
			}
			set
			{
				if ((this._msgFrom != value))
				{
          this.SendPropertyChanging ();
          this._msgFrom = value;
          this.SendPropertyChanged ("MsgFrom");
          }
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_msgSubject", Name="[MsgSubject]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string MsgSubject
		{
			get
			{
				return this._msgSubject;
			}
			set
			{
				if ((this._msgSubject != value))
				{
          this.SendPropertyChanging ();
          this._msgSubject = value;
          this.SendPropertyChanged ("MsgSubject");
          }
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_receivedDateTime", Name="[ReceivedDateTime]", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<System.DateTime> ReceivedDateTime
		{
			get
			{
				return this._receivedDateTime;
			}
			set
			{
				if ((this._receivedDateTime != value))
				{
          this.SendPropertyChanging ();
          this._receivedDateTime = value;
          this.SendPropertyChanged ("ReceivedDateTime");
          }
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_groupId", Name="[GroupID]", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string GroupId
		{
			get
			{
				return this._groupId;
			}
			set
			{
				if ((this._groupId != value))
				{
          this.SendPropertyChanging ();
          this._groupId = value;
          this.SendPropertyChanged ("GroupId");
          }
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_originalMsgId", Name="[OriginalMsgID]", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string OriginalMsgId
		{
			get
			{
				return this._originalMsgId;
			}
			set
			{
				if ((this._originalMsgId != value))
				{
          this.SendPropertyChanging ();
          this._originalMsgId = value;
          this.SendPropertyChanged ("OriginalMsgId");
          }
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_replyToMsgId", Name="[ReplyToMsgID]", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string ReplyToMsgId
		{
			get
			{
				return this._replyToMsgId;
			}
			set
			{
				if ((this._replyToMsgId != value))
				{
          this.SendPropertyChanging ();
          this._replyToMsgId = value;
          this.SendPropertyChanged ("ReplyToMsgId");
          }
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_msgSender", Name="[MsgSender]", DbType="NVarChar(120) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string MsgSender
		{
			get
			{
				return this._msgSender;
			}
			set
			{
				if ((this._msgSender != value))
				{
          this.SendPropertyChanging ();
          this._msgSender = value;
          this.SendPropertyChanged ("MsgSender");
          }
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_sendDateTime", Name="[SendDateTime]", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<System.DateTime> SendDateTime
		{
			get
			{
				return this._sendDateTime;
			}
			set
			{
				if ((this._sendDateTime != value))
				{
          this.SendPropertyChanging ();
          this._sendDateTime = value;
          this.SendPropertyChanged ("SendDateTime");
          }
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_369091301", Storage="_parentFile", ThisKey="FileId", OtherKey="FileName", IsForeignKey=true)]
		public PermissionRecord ParentFile
		{
			get
			{
				return this._parentFile.Entity;
			}
			set
			{
				PermissionRecord previousValue = this._parentFile.Entity;
				if (((previousValue != value) 
							|| (this._parentFile.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._parentFile.Entity = null;
						previousValue.Checkpoints.Remove(this);
					}
					this._parentFile.Entity = value;
					if ((value != null))
					{
						value.Checkpoints.Add(this);
						this._fileId = value.FileName;
					}
					else
					{
						this._fileId = default(string);
					}
					this.SendPropertyChanged("ParentFile");
				}
			}
		}
    public 		override		FileRecordBase2 FileParent { get { return this.ParentFile; } }
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1007890811", Storage="_attachments", ThisKey="FileId", OtherKey="FileId")]
		public EntitySet<FileEmail> Attachments
		{
			get
			{
				if ((this.attachmentsLoaded == false))
				{
					this.attachmentsLoaded = true;
					this.LoadAttachments(this, this._attachments, "__1567697164");
				}
				return this._attachments;
			}
			set
			{
				this._attachments.Assign(value);
			}
		}
		
		private void attach_Attachments(FileEmail entity)
		{
			this.SendPropertyChanging();
			entity.File = this;
		}
		
		private void detach_Attachments(FileEmail entity)
		{
			this.SendPropertyChanging();
			entity.File = null;
		}
	}
  
	public abstract class FolderBase : TableRecord
  {
		#region Events
		public abstract override event PropertyChangingEventHandler PropertyChanging;

		public abstract override event PropertyChangedEventHandler PropertyChanged;
		#endregion
    public abstract		string FileId {get;set;}
    
    public abstract		System.Nullable<Boolean> IsFavorite {get;set;}
    
		public abstract KeyedEntityBase FolderParent {get;}

    public bool IsSameKey(FolderBase other)
    {
      return FileId == other.FileId ;
    }
    public virtual void CopyTo(FolderBase other)
    {
      this.CopyBaseStateTo (other);

      other.FileId 				= FileId;

      other.IsFavorite					= IsFavorite;
    }    
    public override void ResetVisited()
    {
      if (IsVisited)
      {
        IsVisited = false;
        visitCount = 0;
        
        ScriptibleEntity relatedMember;
        ScriptibleEntity [] s = this.Children;
        for (int i = 0; i < s.Length; relatedMember.ResetVisited(), i++) relatedMember = s [i] ;
      }
    }
  }
}
