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
	
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileCustomWebUrlHandler]")]
	public class WebUrlHandler : FileHandlerBase, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		
		private global::System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler;
		
		private global::System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
		
		private EntityRef<DataProcApplication> _File;
		
		private EntityRef<FileWebUrl2> _FileDetail;
		
		private string _ApplicationId;
		
		private string _FileId;

		private global::System.Nullable<double> _AssocWeight;
		
		private string _CmdLineParameters;

		private global::System.Nullable<bool> _RunAsAdmin;

		public object Tag = null;

		private ScriptibleEntity[] _parents = null;

		private ScriptibleEntity[] _children = null;

		private global::System.WeakReference ownerRef = null;

		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		#region Extensibility Method Definitions
		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord18(this);
		}
		#endregion
		
		public bool IsDeleted4
		{
			get
			{
				return false;
			}
		}
		
		public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				global::System.ComponentModel.PropertyChangingEventHandler handler = this.propertyChangingHandler;
				global::System.ComponentModel.PropertyChangingEventHandler previous;
				do
				{
					previous = handler;
					global::System.ComponentModel.PropertyChangingEventHandler updated = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Combine(previous, value);
					handler = 
						System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangingEventHandler>(ref this.propertyChangingHandler, updated, previous);
				}
				while ((object)handler != (object)previous);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangingEventHandler handler = this.propertyChangingHandler;
				global::System.ComponentModel.PropertyChangingEventHandler previous;
				do
				{
					previous = handler;
					global::System.ComponentModel.PropertyChangingEventHandler updated = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Remove(previous, value);
					handler = 
						System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangingEventHandler>(ref this.propertyChangingHandler, updated, previous);
				}
				while ((object)handler != (object)previous);
			}
		}
		
		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				global::System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
				global::System.ComponentModel.PropertyChangedEventHandler previous;
				do
				{
					previous = handler;
					global::System.ComponentModel.PropertyChangedEventHandler updated = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(previous, value);
					handler = 
						System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChangedHandler, updated, previous);
				}
				while ((object)handler != (object)previous);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
				global::System.ComponentModel.PropertyChangedEventHandler previous;
				do
				{
					previous = handler;
					global::System.ComponentModel.PropertyChangedEventHandler updated = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(previous, value);
					handler = 
						System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChangedHandler, updated, previous);
				}
				while ((object)handler != (object)previous);
			}
		}
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.propertyChangingHandler != null))
			{
				this.propertyChangingHandler(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.propertyChangedHandler != null))
			{
				this.propertyChangedHandler(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		public override string EntityKey
		{
			get
			{
				return this.ApplicationId.ToString() + ":" + this.FileId.ToString();
			}
		}
		
		public WebUrlHandler()
		{
			this._File = default(EntityRef<DataProcApplication>);
			this._FileDetail = default(EntityRef<FileWebUrl2>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ApplicationID]", Storage="_ApplicationId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ApplicationId
		{
			get
			{
				return this._ApplicationId;
			}
			set
			{
				if ((this._ApplicationId != value))
				{
					this.SendPropertyChanging();
					this._ApplicationId = value;
					this.SendPropertyChanged("ApplicationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FileID]", Storage="_FileId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId
		{
			get
			{
				return this._FileId;
			}
			set
			{
				if ((this._FileId != value))
				{
					this.SendPropertyChanging();
					this._FileId = value;
					this.SendPropertyChanged("FileId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AssocWeight]", Storage="_AssocWeight", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override global::System.Nullable<double> AssocWeight
		{
			get
			{
				return this._AssocWeight;
			}
			set
			{
				if ((this._AssocWeight != value))
				{
					this.SendPropertyChanging();
					this._AssocWeight = value;
					this.SendPropertyChanged("AssocWeight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[CmdLineParameters]", Storage="_CmdLineParameters", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string CmdLineParameters
		{
			get
			{
				return this._CmdLineParameters;
			}
			set
			{
				if ((this._CmdLineParameters != value))
				{
					this.SendPropertyChanging();
					this._CmdLineParameters = value;
					this.SendPropertyChanged("CmdLineParameters");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RunAsAdmin]", Storage="_RunAsAdmin", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override global::System.Nullable<bool> RunAsAdmin
		{
			get
			{
				return this._RunAsAdmin;
			}
			set
			{
				if ((this._RunAsAdmin != value))
				{
					this.SendPropertyChanging();
					this._RunAsAdmin = value;
					this.SendPropertyChanged("RunAsAdmin");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1165590303", Storage="_File", ThisKey="ApplicationId", OtherKey="ApplId", IsForeignKey=true)]
		public DataProcApplication File
		{
			get
			{
				return this._File.Entity;
			}
			set
			{
				DataProcApplication previousValue = this._File.Entity;
				if (((previousValue != value) 
							|| (this._File.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._File.Entity = null;
						previousValue.Rules.Remove(this);
					}
					this._File.Entity = value;
					if ((value != null))
					{
						value.Rules.Add(this);
						this._ApplicationId = value.ApplId;
					}
					else
					{
						this._ApplicationId = default(string);
					}
					this.SendPropertyChanged("File");
				}
			}
		}
		
		public override SecurityEntryBase Reference
		{
			get
			{
				return this.File;
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__436280105", Storage="_FileDetail", ThisKey="FileId", OtherKey="FileId", IsForeignKey=true)]
		public FileWebUrl2 FileDetail
		{
			get
			{
				return this._FileDetail.Entity;
			}
			set
			{
				FileWebUrl2 previousValue = this._FileDetail.Entity;
				if (((previousValue != value) 
							|| (this._FileDetail.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._FileDetail.Entity = null;
						previousValue.Entries.Remove(this);
					}
					this._FileDetail.Entity = value;
					if ((value != null))
					{
						value.Entries.Add(this);
						this._FileId = value.FileId;
					}
					else
					{
						this._FileId = default(string);
					}
					this.SendPropertyChanged("FileDetail");
				}
			}
		}
		
		public override FileEntityBase2 Group
		{
			get
			{
				return this.FileDetail;
			}
		}

		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this._parents == null))
				{
					global::System.Collections.Generic.List<ScriptibleEntity> list = new global::System.Collections.Generic.List<ScriptibleEntity>();
					if ((this.File != null))
					{
						list.Add(this.File);
					}
					if ((this.FileDetail != null))
					{
						list.Add(this.FileDetail);
					}
					this._parents = list.ToArray();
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
				if ((this._children == null))
				{
					global::System.Collections.Generic.List<ScriptibleEntity> list = new global::System.Collections.Generic.List<ScriptibleEntity>();
					this._children = list.ToArray();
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
			this.File = null;
			this.FileDetail = null;
		}
		
		public FileCustomWebUrlHandler Owner
		{
			get
			{
				return ((FileCustomWebUrlHandler)(this.ownerRef == null ? null : this.ownerRef.Target));
			}
			set
			{
				this.ownerRef = new System.WeakReference(value);
			}
		}
		
		public FileCustomWebUrlHandler CreateCopy(bool deep)
		{
			FileCustomWebUrlHandler t = new FileCustomWebUrlHandler();
			CopyTo(t, deep);
			return t;
		}
		
		public void CopyTo(FileCustomWebUrlHandler target, bool deep)
		{
			this.CopyBaseStateTo(target);
			target.ApplicationId = this.ApplicationId;
			target.FileId = this.FileId;
			target.AssocWeight = this.AssocWeight;
			target.CmdLineParameters = this.CmdLineParameters;
			target.RunAsAdmin = this.RunAsAdmin;
		}
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileDataFeedAgent]")]
	public class ShareRecord : FileItemBase2, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		private global::System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler;

		private global::System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;

		private EntityRef<Folder2> _File;

		private EntityRef<FolderEntry2> _FolderEntry;

		private string _KeyName;

		private System.Data.Linq.Link<string> _Path;

		private System.Data.Linq.Link<string> _Folder;

		private string _Tag;

		private string _Checksum;

		public object Tag2 = null;

		private ScriptibleEntity[] _parents = null;

		private ScriptibleEntity[] _children = null;

		private global::System.WeakReference ownerRef = null;

		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		#region Extensibility Method Definitions
		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord20(this);
		}
		#endregion

		public bool IsDeleted6
		{
			get
			{
				return false;
			}
		}

		public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				global::System.ComponentModel.PropertyChangingEventHandler handler = this.propertyChangingHandler;
				global::System.ComponentModel.PropertyChangingEventHandler previous;
				do
				{
					previous = handler;
					global::System.ComponentModel.PropertyChangingEventHandler updated = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Combine(previous, value);
					handler = 
						System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangingEventHandler>(ref this.propertyChangingHandler, updated, previous);
				}
				while ((object)handler != (object)previous);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangingEventHandler handler = this.propertyChangingHandler;
				global::System.ComponentModel.PropertyChangingEventHandler previous;
				do
				{
					previous = handler;
					global::System.ComponentModel.PropertyChangingEventHandler updated = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Remove(previous, value);
					handler = 
						System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangingEventHandler>(ref this.propertyChangingHandler, updated, previous);
				}
				while ((object)handler != (object)previous);
			}
		}

		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				global::System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
				global::System.ComponentModel.PropertyChangedEventHandler previous;
				do
				{
					previous = handler;
					global::System.ComponentModel.PropertyChangedEventHandler updated = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(previous, value);
					handler = 
						System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChangedHandler, updated, previous);
				}
				while ((object)handler != (object)previous);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
				global::System.ComponentModel.PropertyChangedEventHandler previous;
				do
				{
					previous = handler;
					global::System.ComponentModel.PropertyChangedEventHandler updated = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(previous, value);
					handler = 
						System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChangedHandler, updated, previous);
				}
				while ((object)handler != (object)previous);
			}
		}

		protected virtual void SendPropertyChanging()
		{
			if ((this.propertyChangingHandler != null))
			{
				this.propertyChangingHandler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.propertyChangedHandler != null))
			{
				this.propertyChangedHandler(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		public override string EntityKey
		{
			get
			{
				return this.KeyName.ToString();
			}
		}

		public ShareRecord()
		{
			this._File = default(EntityRef<Folder2>);
			this._FolderEntry = default(EntityRef<FolderEntry2>);
			OnCreated();
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AgentID]", Storage="_KeyName", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string KeyName
		{
			get
			{
				return this._KeyName;
			}
			set
			{
				if ((this._KeyName != value))
				{
					this.SendPropertyChanging();
					this._KeyName = value;
					this.SendPropertyChanged("KeyName");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FolderEntryID]", Storage="_Path", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Path
		{
			get
			{
				return this._Path.Value;
			}
			set
			{
				if ((this._Path.Value != value))
				{
					if (this._FolderEntry.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._Path.Value = value;
					this.SendPropertyChanged("Path");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FolderID]", Storage="_Folder", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Folder
		{
			get
			{
				return this._Folder.Value;
			}
			set
			{
				if ((this._Folder.Value != value))
				{
					if (this._File.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._Folder.Value = value;
					this.SendPropertyChanged("Folder");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AgentName]", Storage="_Tag", DbType="NVarChar(100) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Tag
		{
			get
			{
				return this._Tag;
			}
			set
			{
				if ((this._Tag != value))
				{
					this.SendPropertyChanging();
					this._Tag = value;
					this.SendPropertyChanged("Tag");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AgentPath]", Storage="_Checksum", DbType="NVarChar(200) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Checksum
		{
			get
			{
				return this._Checksum;
			}
			set
			{
				if ((this._Checksum != value))
				{
					this.SendPropertyChanging();
					this._Checksum = value;
					this.SendPropertyChanged("Checksum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__882785723", Storage="_File", ThisKey="Folder", OtherKey="Name", IsForeignKey=true)]
		public Folder2 File
		{
			get
			{
				return this._File.Entity;
			}
			set
			{
				Folder2 previousValue = this._File.Entity;
				if (((previousValue != value) 
							|| (this._File.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._File.Entity = null;
						previousValue.OtherItems.Remove(this);
					}
					this._File.Entity = value;
					if ((value != null))
					{
						value.OtherItems.Add(this);
						this._Folder.Value = value.Name;
					}
					else
					{
						this._Folder.Value = default(string);
					}
					this.SendPropertyChanged("File");
				}
			}
		}

		public override FileEntity Handler
		{
			get
			{
				return this.File;
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_866286173", Storage="_FolderEntry", ThisKey="Path", OtherKey="Name", IsForeignKey=true)]
		public FolderEntry2 FolderEntry
		{
			get
			{
				return this._FolderEntry.Entity;
			}
			set
			{
				FolderEntry2 previousValue = this._FolderEntry.Entity;
				if (((previousValue != value) 
							|| (this._FolderEntry.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._FolderEntry.Entity = null;
						previousValue.Files.Remove(this);
					}
					this._FolderEntry.Entity = value;
					if ((value != null))
					{
						value.Files.Add(this);
						this._Path.Value = value.Name;
					}
					else
					{
						this._Path.Value = default(string);
					}
					this.SendPropertyChanged("FolderEntry");
				}
			}
		}
		
		public override RecordBase Link
		{
			get
			{
				return this.FolderEntry;
			}
		}

		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this._parents == null))
				{
					global::System.Collections.Generic.List<ScriptibleEntity> list = new global::System.Collections.Generic.List<ScriptibleEntity>();
					if ((this.File != null))
					{
						list.Add(this.File);
					}
					if ((this.FolderEntry != null))
					{
						list.Add(this.FolderEntry);
					}
					this._parents = list.ToArray();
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
				if ((this._children == null))
				{
					global::System.Collections.Generic.List<ScriptibleEntity> list = new global::System.Collections.Generic.List<ScriptibleEntity>();
					this._children = list.ToArray();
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
			this.File = null;
			this.FolderEntry = null;
		}
		
		public FileDataFeedAgent Owner
		{
			get
			{
				return ((FileDataFeedAgent)(this.ownerRef == null ? null : this.ownerRef.Target));
			}
			set
			{
				this.ownerRef = new System.WeakReference(value);
			}
		}
		
		public FileDataFeedAgent CreateCopy(bool deep)
		{
			FileDataFeedAgent t = new FileDataFeedAgent();
			CopyTo(t, deep);
			return t;
		}
		
		public void CopyTo(FileDataFeedAgent target, bool deep)
		{
			this.CopyBaseStateTo(target);
			target.KeyName = this.KeyName;
			target.Path = this.Path;
			target.Folder = this.Folder;
			target.Tag = this.Tag;
			target.Checksum = this.Checksum;
		}
	}
	
	public abstract class FileMailBase : ScriptibleEntity
	{
		
		public abstract event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public abstract event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		public abstract string FileId
		{
			get;
			set;
		}
		
		public abstract string MsgTo
		{
			get;
			set;
		}
		
		public abstract string MsgCc
		{
			get;
			set;
		}
		
		public abstract string MsgBcc
		{
			get;
			set;
		}
		
		public abstract global::System.Nullable<int> MsgPriority
		{
			get;
			set;
		}
		
		public abstract MessageBase FileLink
		{
			get;
		}

		public bool SameFileAs(FileMailBase other)
		{
			return (this.FileId == other.FileId);
		}
		
		public virtual void CopyTo(FileMailBase other)
		{
			this.CopyBaseStateTo(other);
			other.FileId = this.FileId;
			other.MsgTo = this.MsgTo;
			other.MsgCc = this.MsgCc;
			other.MsgBcc = this.MsgBcc;
			other.MsgPriority = this.MsgPriority;
		}
		
		public override void ResetVisited()
		{
			if ((this.IsVisited == true))
			{
				this.IsVisited = false;
				this.visitCount = 0;
				ScriptibleEntity[] objs = this.Children;
				int i = 0;
				for (
				; (i < objs.Length); 
				)
				{
					ScriptibleEntity obj = objs[i];
					obj.ResetVisited();
					i = (i + 1);
				}
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileEMail]")]
	public class FileEmail : FileMailBase, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		private global::System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler;
		private global::System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
		private EntityRef<FileMessage> _File;
		private string _FileId;
		private string _MsgTo;
		private string _MsgCc;
		private string _MsgBcc;
		private global::System.Nullable<int> _MsgPriority;
		public object Tag = null;
		private ScriptibleEntity[] _parents = null;
		private ScriptibleEntity[] _children = null;
		private global::System.WeakReference ownerRef = null;
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
		#region Extensibility Method Definitions
		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord22(this);
		}
		#endregion

		public bool IsDeleted2
		{
			get
			{
				return false;
			}
		}

		public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				global::System.ComponentModel.PropertyChangingEventHandler handler = this.propertyChangingHandler;
				global::System.ComponentModel.PropertyChangingEventHandler previous;
				do
				{
					previous = handler;
					global::System.ComponentModel.PropertyChangingEventHandler updated = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Combine(previous, value);
					handler = 
						System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangingEventHandler>(ref this.propertyChangingHandler, updated, previous);
				}
				while ((object)handler != (object)previous);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangingEventHandler handler = this.propertyChangingHandler;
				global::System.ComponentModel.PropertyChangingEventHandler previous;
				do
				{
					previous = handler;
					global::System.ComponentModel.PropertyChangingEventHandler updated = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Remove(previous, value);
					handler = 
						System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangingEventHandler>(ref this.propertyChangingHandler, updated, previous);
				}
				while ((object)handler != (object)previous);
			}
		}

		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				global::System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
				global::System.ComponentModel.PropertyChangedEventHandler previous;
				do
				{
					previous = handler;
					global::System.ComponentModel.PropertyChangedEventHandler updated = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(previous, value);
					handler = 
						System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChangedHandler, updated, previous);
				}
				while ((object)handler != (object)previous);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
				global::System.ComponentModel.PropertyChangedEventHandler previous;
				do
				{
					previous = handler;
					global::System.ComponentModel.PropertyChangedEventHandler updated = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(previous, value);
					handler = 
						System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChangedHandler, updated, previous);
				}
				while ((object)handler != (object)previous);
			}
		}

		protected virtual void SendPropertyChanging()
		{
			if ((this.propertyChangingHandler != null))
			{
				this.propertyChangingHandler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.propertyChangedHandler != null))
			{
				this.propertyChangedHandler(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		public override string EntityKey
		{
			get
			{
				return this.FileId.ToString();
			}
		}

		public FileEmail()
		{
			this._File = default(EntityRef<FileMessage>);
			OnCreated();
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FileID]", Storage="_FileId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId
		{
			get
			{
				return this._FileId;
			}
			set
			{
				if ((this._FileId != value))
				{
					this.SendPropertyChanging();
					this._FileId = value;
					this.SendPropertyChanged("FileId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[MsgTo]", Storage="_MsgTo", DbType="NVarChar(120) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string MsgTo
		{
			get
			{
				return this._MsgTo;
			}
			set
			{
				if ((this._MsgTo != value))
				{
					this.SendPropertyChanging();
					this._MsgTo = value;
					this.SendPropertyChanged("MsgTo");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[MsgCc]", Storage="_MsgCc", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string MsgCc
		{
			get
			{
				return this._MsgCc;
			}
			set
			{
				if ((this._MsgCc != value))
				{
					this.SendPropertyChanging();
					this._MsgCc = value;
					this.SendPropertyChanged("MsgCc");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[MsgBcc]", Storage="_MsgBcc", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string MsgBcc
		{
			get
			{
				return this._MsgBcc;
			}
			set
			{
				if ((this._MsgBcc != value))
				{
					this.SendPropertyChanging();
					this._MsgBcc = value;
					this.SendPropertyChanged("MsgBcc");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[MsgPriority]", Storage="_MsgPriority", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override global::System.Nullable<int> MsgPriority
		{
			get
			{
				return this._MsgPriority;
			}
			set
			{
				if ((this._MsgPriority != value))
				{
					this.SendPropertyChanging();
					this._MsgPriority = value;
					this.SendPropertyChanged("MsgPriority");
				}
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_915469401", Storage="_File", ThisKey="FileId", OtherKey="FileId", IsForeignKey=true)]
		public FileMessage File
		{
			get
			{
				return this._File.Entity;
			}
			set
			{
				FileMessage previousValue = this._File.Entity;
				if (((previousValue != value) 
							|| (this._File.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._File.Entity = null;
						previousValue.Attachments.Remove(this);
					}
					this._File.Entity = value;
					if ((value != null))
					{
						value.Attachments.Add(this);
						this._FileId = value.FileId;
					}
					else
					{
						this._FileId = default(string);
					}
					this.SendPropertyChanged("File");
				}
			}
		}

		public override MessageBase FileLink
		{
			get
			{
				return this.File;
			}
		}

		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this._parents == null))
				{
					global::System.Collections.Generic.List<ScriptibleEntity> list = new global::System.Collections.Generic.List<ScriptibleEntity>();
					if ((this.File != null))
					{
						list.Add(this.File);
					}
					this._parents = list.ToArray();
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
				if ((this._children == null))
				{
					global::System.Collections.Generic.List<ScriptibleEntity> list = new global::System.Collections.Generic.List<ScriptibleEntity>();
					this._children = list.ToArray();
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
			this.File = null;
		}

		public FileEMail Owner
		{
			get
			{
				return ((FileEMail)(this.ownerRef == null ? null : this.ownerRef.Target));
			}
			set
			{
				this.ownerRef = new System.WeakReference(value);
			}
		}

		public FileEMail CreateCopy(bool deep)
		{
			FileEMail t = new FileEMail();
			CopyTo(t, deep);
			return t;
		}

		public void CopyTo(FileEMail target, bool deep)
		{
			this.CopyBaseStateTo(target);
			this.File.CopyTo(target, deep);
			target.FileName = this.FileId;
			target.MsgTo = this.MsgTo;
			target.MsgCc = this.MsgCc;
			target.MsgBcc = this.MsgBcc;
			target.MsgPriority = this.MsgPriority;
		}
	}

	public abstract class EntityChangeHandler2
	{
		
		public virtual void ApplyFileEntityChanges(FileExecutable entity, System.Data.Linq.EntitySet<DataProcApplication> items, System.Collections.Generic.List<DataProcApplication> changes, ref HandlingResult result)
		{
		}
		
		public virtual void ApplyChildChanges(FileExecutable entity, System.Data.Linq.EntitySet<FileExecutableHandler> items, System.Collections.Generic.List<FileExecutableHandler> changes, ref HandlingResult result)
		{
		}
	}

	public abstract class FileItemBase : ScriptibleEntity
	{
		public abstract event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public abstract event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		public abstract string FileId
		{
			get;
			set;
		}
		
		public abstract string Label
		{
			get;
			set;
		}
		
		public abstract string Category
		{
			get;
			set;
		}
		
		public abstract AppInfoBase DetailRecord
		{
			get;
		}

		public bool SameFileAs(FileItemBase other)
		{
			return (this.FileId == other.FileId);
		}
		
		public virtual void CopyTo(FileItemBase other)
		{
			this.CopyBaseStateTo(other);
			other.FileId = this.FileId;
			other.Label = this.Label;
			other.Category = this.Category;
		}
		
		public override void ResetVisited()
		{
			if ((this.IsVisited == true))
			{
				this.IsVisited = false;
				this.visitCount = 0;
				ScriptibleEntity[] objs = this.Children;
				int i = 0;
				for (
				; (i < objs.Length); 
				)
				{
					ScriptibleEntity obj = objs[i];
					obj.ResetVisited();
					i = (i + 1);
				}
			}
		}
	}
}
