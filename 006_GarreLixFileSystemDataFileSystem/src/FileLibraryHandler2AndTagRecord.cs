using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileLibraryHandler]")]
	public class FileLibraryHandler2 : ApplicationEntityBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private System.ComponentModel.PropertyChangingEventHandler PropertyChangingEvent;
		
		private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;
		
		private EntityRef<DataProcApplication> _Application;
		
		private EntityRef<FileLibrary> _File;
		
		private string _ApplicationID;
		
		private string _FileId;
		
		private System.Nullable<double> _AssocWeight;
		
		private string _CmdLineParameters;
		
		private System.Nullable<bool> _RunAsAdmin;

		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord34(this);
		}
		
		public bool IsReadOnly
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
				if ((PropertyChangingEvent == null))
				{
					this.PropertyChangingEvent = value;
				}
				else
				{
					this.PropertyChangingEvent = ((PropertyChangingEventHandler)(Delegate.Combine(PropertyChangingEvent, value)));
				}
			}
			remove
			{
				this.PropertyChangingEvent = ((PropertyChangingEventHandler)(Delegate.Remove(PropertyChangingEvent, value)));
			}
		}
		
		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				if ((PropertyChangedEvent == null))
				{
					this.PropertyChangedEvent = value;
				}
				else
				{
					this.PropertyChangedEvent = ((PropertyChangedEventHandler)(Delegate.Combine(PropertyChangedEvent, value)));
				}
			}
			remove
			{
				this.PropertyChangedEvent = ((PropertyChangedEventHandler)(Delegate.Remove(PropertyChangedEvent, value)));
			}
		}
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChangingEvent != null))
			{
				this.PropertyChangingEvent(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChangedEvent != null))
			{
				this.PropertyChangedEvent(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		public override string EntityKey
		{
			get
			{
				return (this.ApplicationID.ToString() + ":" + this.FileId.ToString());
			}
		}

        public object UserData = null;
        private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] _parents = null;
        private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] _children = null;

        private global::System.WeakReference _copyTargetRef = null;

        public FileLibraryHandler2()
		{
			this._Application = default(EntityRef<DataProcApplication>);
			this._File = default(EntityRef<FileLibrary>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ApplicationID]", Storage="_ApplicationID", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ApplicationID
		{
			get
			{
				return this._ApplicationID;
			}
			set
			{
				if ((this._ApplicationID != value))
				{
                    this.SendPropertyChanging();
					this._ApplicationID = value;
                    this.SendPropertyChanged("ApplicationID");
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
		public override System.Nullable<double> AssocWeight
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
		public override System.Nullable<bool> RunAsAdmin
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_362716197", Storage="_Application", ThisKey="ApplicationID", OtherKey="ApplId", IsForeignKey=true)]
		public DataProcApplication Application
		{
			get
			{
				return this._Application.Entity;
			}
			set
			{
				DataProcApplication previousValue = this._Application.Entity;
				if (((previousValue != value) 
							|| (this._Application.HasLoadedOrAssignedValue == false)))
				{
                    this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Application.Entity = null;
						previousValue.Tasks.Remove(this);
					}
					this._Application.Entity = value;
					if ((value != null))
					{
						value.Tasks.Add(this);
						this._ApplicationID = value.ApplId;
					}
					else
					{
						this._ApplicationID = default(string);
					}
                    this.SendPropertyChanged("Application");
                }
			}
		}
		
		public override SecurityEntryBase FileTarget
		{
			get
			{
				return this.Application;
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__407457967", Storage="_File", ThisKey="FileId", OtherKey="FileId", IsForeignKey=true)]
		public FileLibrary File
		{
			get
			{
				return this._File.Entity;
			}
			set
			{
				FileLibrary previousValue = this._File.Entity;
				if (((previousValue != value) 
							|| (this._File.HasLoadedOrAssignedValue == false)))
				{
                    this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._File.Entity = null;
						previousValue.Entries.Remove(this);
					}
					this._File.Entity = value;
					if ((value != null))
					{
						value.Entries.Add(this);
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
		
		public override FileRecordBase3 ApplicationTarget
		{
			get
			{
				return this.File;
			}
		}

        public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Parents
        {
            get
            {
                if (_parents == null)
                {
                    global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> items = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();
                    if (this.Application != null) items.Add((global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity)this.Application);
                    if (this.File != null) items.Add((global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity)this.File); 
                    _parents = items.ToArray();
                }
                return _parents;
            }
            set { if (value == null) _parents = null; }

        }
        public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Children
        {

            get
            {
                if (_children == null)
                {
                    global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> items = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();
                    _children = items.ToArray();
                }
                return _children;
            }
            set { if (value == null) _children = null; }
        }
        public override void DetachFromParents()
        {
            this.Application = null;
            this.File = null;
        }
        
        public FileLibraryHandler CopyTarget
        {
            get
            {
                return _copyTargetRef == null ? null : _copyTargetRef.Target as FileLibraryHandler;
            }
            set
            {
                _copyTargetRef = new global::System.WeakReference(value);
            }
        }

        public FileLibraryHandler CreateCopy(bool deep)
        {
            var copy = new FileLibraryHandler();
            this.CopyTo(copy, deep);
            return copy;
        }
        public void CopyTo(FileLibraryHandler target, bool deep)

        {
            this.CopyBaseStateTo(target);
            target.ApplicationID = this.ApplicationID;
            target.FileId = this.FileId;
            target.AssocWeight = this.AssocWeight;
            target.CmdLineParameters = this.CmdLineParameters;
            target.RunAsAdmin = this.RunAsAdmin;

        }
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileLink]")]
	public class TagRecord : LinkEntityBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private System.ComponentModel.PropertyChangingEventHandler PropertyChangingEvent;
		
		private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;
		
		private EntityRef<PermissionRecord> _File;
		
		private EntityRef<FolderEntry2> _Entry;
		
		private string _LinkID;
		
		private Link<string> _EntryID;
		
		private Link<string> _FileId;

		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord36(this);
		}
		
		public bool IsReadOnly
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
				if ((PropertyChangingEvent == null))
				{
					this.PropertyChangingEvent = value;
				}
				else
				{
					this.PropertyChangingEvent = ((PropertyChangingEventHandler)(Delegate.Combine(PropertyChangingEvent, value)));
				}
			}
			remove
			{
				this.PropertyChangingEvent = ((PropertyChangingEventHandler)(Delegate.Remove(PropertyChangingEvent, value)));
			}
		}
		
		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				if ((PropertyChangedEvent == null))
				{
					this.PropertyChangedEvent = value;
				}
				else
				{
					this.PropertyChangedEvent = ((PropertyChangedEventHandler)(Delegate.Combine(PropertyChangedEvent, value)));
				}
			}
			remove
			{
				this.PropertyChangedEvent = ((PropertyChangedEventHandler)(Delegate.Remove(PropertyChangedEvent, value)));
			}
		}
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChangingEvent != null))
			{
				this.PropertyChangingEvent(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChangedEvent != null))
			{
				this.PropertyChangedEvent(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		public override string EntityKey
		{
			get
			{
				return this.LinkID.ToString();
			}
		}

        public object UserData = null;
        private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] _parents = null;
        private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] _children = null;

        private global::System.WeakReference _copyTargetRef = null;

        public TagRecord()
		{
			this._File = default(EntityRef<PermissionRecord>);
			this._Entry = default(EntityRef<FolderEntry2>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[LinkID]", Storage="_LinkID", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string LinkID
		{
			get
			{
				return this._LinkID;
			}
			set
			{
				if ((this._LinkID != value))
				{
                    this.SendPropertyChanging();
					this._LinkID = value;
                    this.SendPropertyChanged("LinkID");
                }
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[EntryID]", Storage="_EntryID", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string EntryID
		{
			get
			{
				return this._EntryID.Value;
			}
			set
			{
				if ((this._EntryID.Value != value))
				{
					if (this._Entry.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
                    this.SendPropertyChanging();
					this._EntryID.Value = value;
                    this.SendPropertyChanged("EntryID");
                }
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FileID]", Storage="_FileId", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string FileId
		{
			get
			{
				return this._FileId.Value;
			}
			set
			{
				if ((this._FileId.Value != value))
				{
				    if (this._FileId.HasLoadedOrAssignedValue && this.IsPersisted)
				    {
				        var str = "\r\nUpdate [FileSys].[FileLink] Set FileID=N'" + (value == null ? null : value.Replace("'", "''")) + "'\r\nWhere LinkID=N'" + (this.LinkID == null ? null : this.LinkID.Replace("'", "''")) + "'\r\n";
				        if (this.sqlScripts.ContainsKey("_1957450080")) this.sqlScripts["_1957450080"] = str; else this.sqlScripts.Add("_1957450080", str);
				        if(!ScriptibleEntity.AllEntities.Contains(this)) ScriptibleEntity.AllEntities.Add(this);

				    }
					this._FileId.Value = value;
                }
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1328151017", Storage="_File", ThisKey="FileId", OtherKey="FileName", IsForeignKey=true)]
		public PermissionRecord File
		{
			get
			{
				return this._File.Entity;
			}
			set
			{
				PermissionRecord previousValue = this._File.Entity;
				if ((previousValue != value))
				{
                    this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._File.Entity = null;
						previousValue.Tags.Remove(this);
					}
					this._File.Entity = value;
					if ((value != null))
					{
						value.Tags.Add(this);
						this._FileId.Value = value.FileName;
					}
					else
					{
						this._FileId.Value = ((string)(null));
					}
					
					this.SendPropertyChanged("File");
                }
			}
		}
		
		public override FileRecordBase2 LinkSource
		{
			get
			{
				return this.File;
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__420688630", Storage="_Entry", ThisKey="EntryID", OtherKey="Name", IsForeignKey=true)]
		public FolderEntry2 Entry
		{
			get
			{
				return this._Entry.Entity;
			}
			set
			{
				FolderEntry2 previousValue = this._Entry.Entity;
				if (((previousValue != value) 
							|| (this._Entry.HasLoadedOrAssignedValue == false)))
				{
                    this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Entry.Entity = null;
						previousValue.TagLinks.Remove(this);
					}
					this._Entry.Entity = value;
					if ((value != null))
					{
						value.TagLinks.Add(this);
						this._EntryID.Value = value.Name;
					}
					else
					{
						this._EntryID.Value = default(string);
					}
                    this.SendPropertyChanged("Entry");
                }
			}
		}
		
		public override RecordBase LinkTarget
		{
			get
			{
				return this.Entry;
			}
		}

        public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Parents
        {
            get
            {
                if (_parents == null)
                {
                    global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> items = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();
                    if (this.File != null) items.Add((global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity)this.File);
                    if (this.Entry != null) items.Add((global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity)this.Entry); 
                    _parents = items.ToArray();
                }
                return _parents;
            }
            set { if (value == null) _parents = null; }

        }
        public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Children
        {

            get
            {
                if (_children == null)
                {
                    global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> items = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();
                    _children = items.ToArray();
                }
                return _children;
            }
            set { if (value == null) _children = null; }
        }
        public override void DetachFromParents()
        {
            this.File = null;
            this.Entry = null;
        }
        
        public FileLink CopyTarget
        {
            get
            {
                return _copyTargetRef == null ? null : _copyTargetRef.Target as FileLink;
            }
            set
            {
                _copyTargetRef = new global::System.WeakReference(value);
            }
        }

        public FileLink CreateCopy(bool deep)
        {
            var copy = new FileLink();
            this.CopyTo(copy, deep);
            return copy;
        }
        public void CopyTo(FileLink target, bool deep)

        {
            this.CopyBaseStateTo(target);
            target.LinkID = this.LinkID;
            target.EntryID = this.EntryID;
            target.FileId = this.FileId;

        }
	}
	
}
#pragma warning restore 1591
