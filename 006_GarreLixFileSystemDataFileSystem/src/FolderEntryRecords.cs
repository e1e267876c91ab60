#pragma warning disable 1591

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

	public abstract class FolderEntryAccessBase : TableRecord
	{
		
		public abstract override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public abstract override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		public abstract string AssocId { get; set; }
		public abstract string AccessId { get; set; }
		public abstract string EntryId { get; set; }
		public abstract string RoleId { get; set; }
		public abstract bool IsNotDisabled { get; set; }
		public abstract AccessRoleBase RoleLink { get; }
		public abstract DataRecordBase AccountLink { get; }
		public abstract RecordBase FolderLink { get; }

		public bool IsSameAssoc(FolderEntryAccessBase other)
		{
			return (this.AssocId == other.AssocId);
		}

		public virtual void CopyTo(FolderEntryAccessBase destination)
		{
			this.CopyBaseStateTo(destination);
			destination.AssocId = AssocId;
			destination.AccessId = AccessId;
			destination.EntryId = EntryId;
			destination.RoleId = RoleId;
			destination.IsNotDisabled = IsNotDisabled;
		}

		public override void ResetVisited()
		{
			if (IsVisited)
			{
				IsVisited = false;
				visitCount = 0;

				foreach(ScriptibleEntity child in Children)
				{
					child.ResetVisited();
				}
			}
		}

		protected FolderEntryAccessBase()
		{
		}
	}

	[global::System.Runtime.Serialization.DataContractAttribute(Name="FolderEntryAccess")]
	public class FolderEntryAccess : FolderEntryAccessBase, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{

		#region Events

		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);

		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		#endregion

		private System.WeakReference _roleRef;
		private System.WeakReference _accountRef;
		private System.WeakReference _folderRef;
		private string _assocId;
		private string _accessId;
		private string _entryId;
		private string _roleId;
		private bool _isNotDisabled;
		private System.WeakReference _payloadRef = null;
		private object _payloadArray = null;
		private ScriptibleEntity[] _parents = null;
		private ScriptibleEntity[] _children = null;
		private System.WeakReference _rowRef = null;

		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType22Single(this);
		}

		public object Payload
		{
			get
			{
				if ((this._payloadArray != null))
				{
					return this._payloadArray;
				}
				return ((this._payloadRef == null) ? null : this._payloadRef.Target);
			}
			set
			{
				if ((value != null))
				{
					if (value.GetType().IsArray)
					{
						this._payloadArray = value;
					}
					else
					{
						this._payloadArray = null;
						this._payloadRef = new System.WeakReference(value);
					}
				}
				else
				{
					this._payloadArray = null;
					this._payloadRef = null;
				}
			}
		}

		public bool IsLocked
		{
			get
			{
				return false;
			}
		}

		protected virtual void RaisePropertyChanging()
		{
			System.ComponentModel.PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void RaisePropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null))
			{
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		public override string EntityKey
		{
			get
			{
				return this.AssocId.ToString();
			}
		}

		public FolderEntryAccess()
		{
			this._roleRef = null;
			this._accountRef = null;
			this._folderRef = null;
			this.OnCreated();
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AssocID")]
		public override string AssocId
		{
			get
			{
				return this._assocId;
			}
			set
			{
				if ((this._assocId != value))
				{
					this.RaisePropertyChanging();
					this._assocId = value;
					this.RaisePropertyChanged("AssocId");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AccessID")]
		public override string AccessId
		{
			get
			{
				return this._accessId;
			}
			set
			{
				if ((this._accessId != value))
				{
					this.RaisePropertyChanging();
					this._accessId = value;
					this.RaisePropertyChanged("AccessId");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="EntryID")]
		public override string EntryId
		{
			get
			{
				return this._entryId;
			}
			set
			{
				if ((this._entryId != value))
				{
					this.RaisePropertyChanging();
					this._entryId = value;
					this.RaisePropertyChanged("EntryId");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="RoleID")]
		public override string RoleId
		{
			get
			{
				return this._roleId;
			}
			set
			{
				if ((this._roleId != value))
				{
					this.RaisePropertyChanging();
					this._roleId = value;
					this.RaisePropertyChanged("RoleId");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="IsNotDisabled")]
		public override bool IsNotDisabled
		{
			get
			{
				return this._isNotDisabled;
			}
			set
			{
				if ((this._isNotDisabled != value))
				{
					this.RaisePropertyChanging();
					this._isNotDisabled = value;
					this.RaisePropertyChanged("IsNotDisabled");
				}
			}
		}
		
		public AccessRole RoleRef
		{
			get
			{
				return ((this._roleRef == null) ? null : (this._roleRef.Target as AccessRole));
			}
			set
			{
				if (((this._roleRef == null) && (value != null))
							|| ((this._roleRef != null) && ((value == null) || ((object)(this._roleRef.Target as AccessRole) != (object)value))))
				{
					this.RaisePropertyChanging();
					this._roleRef = ((value != null) ? new System.WeakReference(value) : null);
					this.RaisePropertyChanged("RoleRef");
				}
			}
		}

		public override AccessRoleBase RoleLink
		{
			get
			{
				return this.RoleRef;
			}
		}
		
		public AccessSecurityRecord AccountRef
		{
			get
			{
				return ((this._accountRef == null) ? null : (this._accountRef.Target as AccessSecurityRecord));
			}
			set
			{
				if (((this._accountRef == null) && (value != null))
							|| ((this._accountRef != null) && ((value == null) || ((object)(this._accountRef.Target as AccessSecurityRecord) != (object)value))))
				{
					this.RaisePropertyChanging();
					this._accountRef = ((value != null) ? new System.WeakReference(value) : null);
					this.RaisePropertyChanged("AccountRef");
				}
			}
		}

		public override DataRecordBase AccountLink
		{
			get
			{
				return this.AccountRef;
			}
		}
		
		public FolderEntry FolderRef
		{
			get
			{
				return ((this._folderRef == null) ? null : (this._folderRef.Target as FolderEntry));
			}
			set
			{
				if (((this._folderRef == null) && (value != null))
							|| ((this._folderRef != null) && ((value == null) || ((object)(this._folderRef.Target as FolderEntry) != (object)value))))
				{
					this.RaisePropertyChanging();
					this._folderRef = ((value != null) ? new System.WeakReference(value) : null);
					this.RaisePropertyChanged("FolderRef");
				}
			}
		}

		public override RecordBase FolderLink
		{
			get
			{
				return this.FolderRef;
			}
		}
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this._parents == null))
				{
					global::System.Collections.Generic.List<ScriptibleEntity> temp = new global::System.Collections.Generic.List<ScriptibleEntity>();
					if ((this.RoleRef != null))
					{
						temp.Add(this.RoleRef);
					}
					if ((this.AccountRef != null))
					{
						temp.Add(this.AccountRef);
					}
					if ((this.FolderRef != null))
					{
						temp.Add(this.FolderRef);
					}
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

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public override ScriptibleEntity[] Children
		{
			get
			{
				if ((this._children == null))
				{
					global::System.Collections.Generic.List<ScriptibleEntity> temp = new global::System.Collections.Generic.List<ScriptibleEntity>();
					this._children = temp.ToArray();
				}
				return this._children;
			}
			set
			{
				if ((value == null))
				{
					this._children = null;
				}
			}
		}

		public override void DetachFromParents()
		{
			AccessRole role = this.RoleRef;
			if ((role != null))
			{
				role.FolderEntries.Remove(this);
			}
			this.RoleRef = null;
			AccessSecurityRecord account = this.AccountRef;
			if ((account != null))
			{
				account.FolderEntryAccesses.Remove(this);
			}
			this.AccountRef = null;
			FolderEntry folder = this.FolderRef;
			if ((folder != null))
			{
				folder.FolderEntryAccesses.Remove(this);
			}
			this.FolderRef = null;
		}
		
		public LockRecord Row
		{
			get
			{
				return ((this._rowRef == null) ? null : (this._rowRef.Target as LockRecord));
			}
			set
			{
				this._rowRef = new System.WeakReference(value);
			}
		}
		
		public LockRecord CreateRow(FileSystemVShellDataContext dataContext, bool repetition)
		{
			LockRecord tempAssoc = new LockRecord();
			this.CopyToRow(dataContext, tempAssoc, repetition);
			return tempAssoc;
		}
		
		public void CopyToRow(FileSystemVShellDataContext dataContext, LockRecord association, bool repetition)
		{
			this.CopyBaseStateTo(association);
			association.AssocId = this.AssocId;
			association.AccessId = this.AccessId;
			association.EntryId = this.EntryId;
			association.RoleId = this.RoleId;
			association.IsNotDisabled = this.IsNotDisabled;
			dataContext.NotificationTable.Attach(association);
		}
	}
	
	public abstract class FolderEntryAccountBase : TableRecord
	{
		
		public abstract override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public abstract override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		public abstract string AssocId { get; set; }
		public abstract string AccountId { get; set; }
		public abstract string EntryId { get; set; }
		public abstract string BasePath { get; set; }
		public abstract AccessAccountBase EntryLink { get; }
		public abstract FolderLinkBase ParentFolderLink { get; }

		public bool IsSameAssoc(FolderEntryAccountBase other)
		{
			return (this.AssocId == other.AssocId);
		}

		public virtual void CopyTo(FolderEntryAccountBase destination)
		{
			this.CopyBaseStateTo(destination);
			destination.AssocId = AssocId;
			destination.AccountId = AccountId;
			destination.EntryId = EntryId;
			destination.BasePath = BasePath;
		}

		public override void ResetVisited()
		{
			if (IsVisited)
			{
				IsVisited = false;
				visitCount = 0;

				foreach(ScriptibleEntity child in Children)
				{
					child.ResetVisited();
				}
			}
		}

		protected FolderEntryAccountBase()
		{
		}
	}

	[global::System.Runtime.Serialization.DataContractAttribute(Name="FolderEntryAccount")]
	public class FolderEntryAccount : FolderEntryAccountBase, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		
		#region Events
		
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		
		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		#endregion

		private System.WeakReference _entryRef;
		private System.WeakReference _parentFolderRef;
		private string _assocId;
		private string _accountId;
		private string _entryId;
		private string _basePath;
		private System.WeakReference _payloadRef = null;
		private object _payloadArray = null;
		private ScriptibleEntity[] _parents = null;
		private ScriptibleEntity[] _children = null;
		private System.WeakReference _rowRef = null;

		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType24Single(this);
		}

		public object Payload
		{
			get
			{
				if ((this._payloadArray != null))
				{
					return this._payloadArray;
				}
				return ((this._payloadRef == null) ? null : this._payloadRef.Target);
			}
			set
			{
				if ((value != null))
				{
					if (value.GetType().IsArray)
					{
						this._payloadArray = value;
					}
					else
					{
						this._payloadArray = null;
						this._payloadRef = new System.WeakReference(value);
					}
				}
				else
				{
					this._payloadArray = null;
					this._payloadRef = null;
				}
			}
		}

		public bool IsLocked
		{
			get
			{
				return false;
			}
		}

		protected virtual void RaisePropertyChanging()
		{
			System.ComponentModel.PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void RaisePropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null))
			{
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		public override string EntityKey
		{
			get
			{
				return this.AssocId.ToString();
			}
		}
		
		public FolderEntryAccount()
		{
			this._entryRef = null;
			this._parentFolderRef = null;
			this.OnCreated();
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AssocID")]
		public override string AssocId
		{
			get
			{
				return this._assocId;
			}
			set
			{
				if ((this._assocId != value))
				{
					this.RaisePropertyChanging();
					this._assocId = value;
					this.RaisePropertyChanged("AssocId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AccountID")]
		public override string AccountId
		{
			get
			{
				return this._accountId;
			}
			set
			{
				if ((this._accountId != value))
				{
					this.RaisePropertyChanging();
					this._accountId = value;
					this.RaisePropertyChanged("AccountId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="EntryID")]
		public override string EntryId
		{
			get
			{
				return this._entryId;
			}
			set
			{
				if ((this._entryId != value))
				{
					this.RaisePropertyChanging();
					this._entryId = value;
					this.RaisePropertyChanged("EntryId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="BasePath")]
		public override string BasePath
		{
			get
			{
				return this._basePath;
			}
			set
			{
				if ((this._basePath != value))
				{
					this.RaisePropertyChanging();
					this._basePath = value;
					this.RaisePropertyChanged("BasePath");
				}
			}
		}
		
		public AccessAccount EntryRef
		{
			get
			{
				return ((this._entryRef == null) ? null : (this._entryRef.Target as AccessAccount));
			}
			set
			{
				if (((this._entryRef == null) && (value != null))
							|| ((this._entryRef != null) && ((value == null) || ((object)(this._entryRef.Target as AccessAccount) != (object)value))))
				{
					this.RaisePropertyChanging();
					this._entryRef = ((value != null) ? new System.WeakReference(value) : null);
					this.RaisePropertyChanged("EntryRef");
				}
			}
		}

		public override AccessAccountBase EntryLink
		{
			get
			{
				return this.EntryRef;
			}
		}
		
		public FolderLink ParentFolderRef
		{
			get
			{
				return ((this._parentFolderRef == null) ? null : (this._parentFolderRef.Target as FolderLink));
			}
			set
			{
				if (((this._parentFolderRef == null) && (value != null))
							|| ((this._parentFolderRef != null) && ((value == null) || ((object)(this._parentFolderRef.Target as FolderLink) != (object)value))))
				{
					this.RaisePropertyChanging();
					this._parentFolderRef = ((value != null) ? new System.WeakReference(value) : null);
					this.RaisePropertyChanged("ParentFolderRef");
				}
			}
		}

		public override FolderLinkBase ParentFolderLink
		{
			get
			{
				return this.ParentFolderRef;
			}
		}
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this._parents == null))
				{
					global::System.Collections.Generic.List<ScriptibleEntity> temp = new global::System.Collections.Generic.List<ScriptibleEntity>();
					if ((this.EntryRef != null))
					{
						temp.Add(this.EntryRef);
					}
					if ((this.ParentFolderRef != null))
					{
						temp.Add(this.ParentFolderRef);
					}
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

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public override ScriptibleEntity[] Children
		{
			get
			{
				if ((this._children == null))
				{
					global::System.Collections.Generic.List<ScriptibleEntity> temp = new global::System.Collections.Generic.List<ScriptibleEntity>();
					this._children = temp.ToArray();
				}
				return this._children;
			}
			set
			{
				if ((value == null))
				{
					this._children = null;
				}
			}
		}

		public override void DetachFromParents()
		{
			AccessAccount entry = this.EntryRef;
			if ((entry != null))
			{
				entry.FolderEntries.Remove(this);
			}
			this.EntryRef = null;
			FolderLink parentFolder = this.ParentFolderRef;
			if ((parentFolder != null))
			{
				parentFolder.FolderEntryAccounts.Remove(this);
			}
			this.ParentFolderRef = null;
		}
		
		public FolderEntryAccount2 Row
		{
			get
			{
				return ((this._rowRef == null) ? null : (this._rowRef.Target as FolderEntryAccount2));
			}
			set
			{
				this._rowRef = new System.WeakReference(value);
			}
		}
		
		public FolderEntryAccount2 CreateRow(FileSystemVShellDataContext dataContext, bool repetition)
		{
			FolderEntryAccount2 tempAssoc = new FolderEntryAccount2();
			this.CopyToRow(dataContext, tempAssoc, repetition);
			return tempAssoc;
		}
		
		public void CopyToRow(FileSystemVShellDataContext dataContext, FolderEntryAccount2 association, bool repetition)
		{
			this.CopyBaseStateTo(association);
			association.AssocId = this.AssocId;
			association.AccountId = this.AccountId;
			association.EntryId = this.EntryId;
			association.BasePath = this.BasePath;
			dataContext.VolumeTable.Attach(association);
		}
	}

	public abstract class FolderEntryNoteBase : TableRecord
	{
		
		public abstract override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public abstract override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		public abstract string NoteId { get; set; }
		public abstract string EntryId { get; set; }
		public abstract string AuthorId { get; set; }
		public abstract System.DateTime CreateTime { get; set; }
		public abstract System.Nullable<System.DateTime> LastModified { get; set; }
		public abstract string Note { get; set; }
		public abstract string Title { get; set; }
		public abstract AccountRecordBase NoteLink { get; }
		public abstract RecordBase FolderLink { get; }

		public bool IsSameAssoc(FolderEntryNoteBase other)
		{
			return (this.NoteId == other.NoteId);
		}

		public virtual void CopyTo(FolderEntryNoteBase destination)
		{
			this.CopyBaseStateTo(destination);
			destination.NoteId = NoteId;
			destination.EntryId = EntryId;
			destination.AuthorId = AuthorId;
			destination.CreateTime = CreateTime;
			destination.LastModified = LastModified;
			destination.Note = Note;
			destination.Title = Title;
		}

		public override void ResetVisited()
		{
			if (IsVisited)
			{
				IsVisited = false;
				visitCount = 0;

				foreach(ScriptibleEntity child in Children)
				{
					child.ResetVisited();
				}
			}
		}

		protected FolderEntryNoteBase()
		{
		}
	}

	[global::System.Runtime.Serialization.DataContractAttribute(Name="FolderEntryNote")]
	public class FolderEntryNote : ItemSummary2, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		
		#region Events
		
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		
		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		#endregion

		private System.WeakReference _noteRef;
		private System.WeakReference _folderRef;
		private string _noteId;
		private string _entryId;
		private string _authorId;
		private System.DateTime _createTime;
		private System.Nullable<System.DateTime> _lastModified;
		private string _note;
		private string _title;
		private System.WeakReference _payloadRef = null;
		private object _payloadArray = null;
		private ScriptibleEntity[] _parents = null;
		private ScriptibleEntity[] _children = null;
		private System.WeakReference _rowRef = null;

		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType26Single(this);
		}

		public object Payload
		{
			get
			{
				if ((this._payloadArray != null))
				{
					return this._payloadArray;
				}
				return ((this._payloadRef == null) ? null : this._payloadRef.Target);
			}
			set
			{
				if ((value != null))
				{
					if (value.GetType().IsArray)
					{
						this._payloadArray = value;
					}
					else
					{
						this._payloadArray = null;
						this._payloadRef = new System.WeakReference(value);
					}
				}
				else
				{
					this._payloadArray = null;
					this._payloadRef = null;
				}
			}
		}

		public bool IsLocked
		{
			get
			{
				return false;
			}
		}

		protected virtual void RaisePropertyChanging()
		{
			System.ComponentModel.PropertyChangingEventHandler handler = this.PropertyChanging;
			if ((handler != null))
			{
				handler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void RaisePropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
			if ((handler != null))
			{
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		public override string EntityKey
		{
			get
			{
				return this.NoteId.ToString();
			}
		}
		
		public FolderEntryNote()
		{
			this._noteRef = null;
			this._folderRef = null;
			this.OnCreated();
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="NoteID")]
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
					this.RaisePropertyChanging();
					this._noteId = value;
					this.RaisePropertyChanged("NoteId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="EntryID")]
		public override string EntryId
		{
			get
			{
				return this._entryId;
			}
			set
			{
				if ((this._entryId != value))
				{
					this.RaisePropertyChanging();
					this._entryId = value;
					this.RaisePropertyChanged("EntryId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AuthorID")]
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
					this.RaisePropertyChanging();
					this._authorId = value;
					this.RaisePropertyChanged("AuthorId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="CreateTime")]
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
					this.RaisePropertyChanging();
					this._createTime = value;
					this.RaisePropertyChanged("CreateTime");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="LastModified")]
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
					this.RaisePropertyChanging();
					this._lastModified = value;
					this.RaisePropertyChanged("LastModified");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Note")]
		public override string Note
		{
			get
			{
				return this._note;
			}
			set
			{
				if ((this._note != value))
				{
					this.RaisePropertyChanging();
					this._note = value;
					this.RaisePropertyChanged("Note");
				}
			}
		}

		public System.Action<FolderEntryNote> LoadCallback = null;
		private bool _isLoaded = false;
		public bool IsLoaded
		{
			get { return _isLoaded; }
			set { _isLoaded = value; }
		}

		public bool TryLoad()
		{
			if (LoadCallback != null)
			{
				if (!_isLoaded)
				{
					LoadCallback(this);
					_isLoaded = true;
				}
				return true;
			}
			return false;
		}
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Title")]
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
					this.RaisePropertyChanging();
					this._title = value;
					this.RaisePropertyChanged("Title");
				}
			}
		}
		
		public AccessIdentity NoteRef
		{
			get
			{
				return ((this._noteRef == null) ? null : (this._noteRef.Target as AccessIdentity));
			}
			set
			{
				if (((this._noteRef == null) && (value != null))
							|| ((this._noteRef != null) && ((value == null) || ((object)(this._noteRef.Target as AccessIdentity) != (object)value))))
				{
					this.RaisePropertyChanging();
					this._noteRef = ((value != null) ? new System.WeakReference(value) : null);
					this.RaisePropertyChanged("NoteRef");
				}
			}
		}

		public override AccountRecordBase NoteLink
		{
			get
			{
				return this.NoteRef;
			}
		}
		
		public FolderEntry FolderRef
		{
			get
			{
				return ((this._folderRef == null) ? null : (this._folderRef.Target as FolderEntry));
			}
			set
			{
				if (((this._folderRef == null) && (value != null))
							|| ((this._folderRef != null) && ((value == null) || ((object)(this._folderRef.Target as FolderEntry) != (object)value))))
				{
					this.RaisePropertyChanging();
					this._folderRef = ((value != null) ? new System.WeakReference(value) : null);
					this.RaisePropertyChanged("FolderRef");
				}
			}
		}

		public override RecordBase FolderLink
		{
			get
			{
				return this.FolderRef;
			}
		}
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this._parents == null))
				{
					global::System.Collections.Generic.List<ScriptibleEntity> temp = new global::System.Collections.Generic.List<ScriptibleEntity>();
					if ((this.NoteRef != null))
					{
						temp.Add(this.NoteRef);
					}
					if ((this.FolderRef != null))
					{
						temp.Add(this.FolderRef);
					}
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

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public override ScriptibleEntity[] Children
		{
			get
			{
				if ((this._children == null))
				{
					global::System.Collections.Generic.List<ScriptibleEntity> temp = new global::System.Collections.Generic.List<ScriptibleEntity>();
					this._children = temp.ToArray();
				}
				return this._children;
			}
			set
			{
				if ((value == null))
				{
					this._children = null;
				}
			}
		}

		public override void DetachFromParents()
		{
			AccessIdentity note = this.NoteRef;
			if ((note != null))
			{
				note.FolderEntryNotes.Remove(this);
			}
			this.NoteRef = null;
			FolderEntry folder = this.FolderRef;
			if ((folder != null))
			{
				folder.FolderEntryNotes.Remove(this);
			}
			this.FolderRef = null;
		}
		
		public AuditRecord Row
		{
			get
			{
				return ((this._rowRef == null) ? null : (this._rowRef.Target as AuditRecord));
			}
			set
			{
				this._rowRef = new System.WeakReference(value);
			}
		}
		
		public AuditRecord CreateRow(FileSystemVShellDataContext dataContext, bool repetition)
		{
			AuditRecord tempAssoc = new AuditRecord();
			this.CopyToRow(dataContext, tempAssoc, repetition);
			return tempAssoc;
		}
		
		public void CopyToRow(FileSystemVShellDataContext dataContext, AuditRecord association, bool repetition)
		{
			this.CopyBaseStateTo(association);
			association.NoteId = this.NoteId;
			association.EntryId = this.EntryId;
			association.AuthorId = this.AuthorId;
			association.CreateTime = this.CreateTime;
			association.LastModified = this.LastModified;
			association.Note = this.Note;
			association.Title = this.Title;
			dataContext.ProfileTable.Attach(association);
		}
	}
}
#pragma warning restore 1591
