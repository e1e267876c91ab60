namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{

	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileNodeDataStream]")]
	public class FileNodeDataStream : FileStreamBase, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		private System.Data.Linq.EntityRef<PermissionRecord> _ParentFileNode;

		private string _StreamId;

		private System.Data.Linq.Link<string> _FileId;

		private long _Size;

		private string _TypeName;

		private int _TypeId;

		private string _Name;

		public object Tag = null;

		private ScriptibleEntity[] _parents = null;

		private ScriptibleEntity[] _children = null;

		private System.WeakReference _snapshot = null;
		
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType05Single(this);
		}

		public FileNodeDataStream()
		{
            this._ParentFileNode = default(System.Data.Linq.EntityRef<PermissionRecord>);

			OnCreated();
		}

		public override string EntityKey
		{
			get
			{
				return this.StreamId.ToString();
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StreamId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true, Name="[StreamID]")]
		public override string StreamId
		{
			get
			{
				return this._StreamId;
			}
			set
			{
				if ((this._StreamId != value))
				{
					this.OnPropertyChanging();
					this._StreamId = value;
					this.OnPropertyChanged("StreamId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileId", DbType="UniqueIdentifier NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged, Name="[FileID]")]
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
					if (this._ParentFileNode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnPropertyChanging();
					this._FileId.Value = value;
					this.OnPropertyChanged("FileId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Size", DbType="BigInt NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged, Name="[FileStreamSize]")]
		public override long Size
		{
			get
			{
				return this._Size;
			}
			set
			{
				if ((this._Size != value))
				{
					this.OnPropertyChanging();
					this._Size = value;
					this.OnPropertyChanged("Size");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TypeName", DbType="NVarChar(50) NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged, Name="[FileStreamType]")]
		public override string TypeName
		{
			get
			{
				return this._TypeName;
			}
			set
			{
				if ((this._TypeName != value))
				{
					this.OnPropertyChanging();
					this._TypeName = value;
					this.OnPropertyChanged("TypeName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TypeId", DbType="Int NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged, Name="[FileStreamTypeID]")]
		public override int TypeId
		{
			get
			{
				return this._TypeId;
			}
			set
			{
				if ((this._TypeId != value))
				{
					this.OnPropertyChanging();
					this._TypeId = value;
					this.OnPropertyChanged("TypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(50) NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged, Name="[FileStreamName]")]
		public override string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.OnPropertyChanging();
					this._Name = value;
					this.OnPropertyChanged("Name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1839732527", Storage="_ParentFileNode", ThisKey="FileId", OtherKey="FileName", IsForeignKey=true)]
		public PermissionRecord ParentFileNode
		{
			get
			{
				return this._ParentFileNode.Entity;
			}
            set
            {
                PermissionRecord previousValue = this._ParentFileNode.Entity;                

                if (((previousValue != value)
                            || (this._ParentFileNode.HasLoadedOrAssignedValue == false)))
                {
                    this.OnPropertyChanging();                          
                    

                    if ((previousValue != null))
                    {
                        this._ParentFileNode.Entity = null;
                        previousValue.Shares.Remove(this);
                    }
                    
                    this._ParentFileNode.Entity = value;
                    
                    if ((value != null))
                    {
                        value.Shares.Add(this);
                        this._FileId.Value = value.FileName;
                    }
                    else
                    {
                        this._FileId.Value = default(string);
                    }

                    this.OnPropertyChanged("ParentFileNode");
                }
            }
		}

        public override FileRecordBase2 Parent
        {
            get { return this.ParentFileNode; }
        }

        public override ScriptibleEntity[] Parents
        {
            get
            {
                if (this._parents == null)
                {                    
                    System.Collections.Generic.List<ScriptibleEntity> nodeEntities = new System.Collections.Generic.List<ScriptibleEntity>();

                    if (this.ParentFileNode != null)
                        nodeEntities.Add(this.ParentFileNode);

                    this._parents = nodeEntities.ToArray();
                }

                return this._parents;
            }
            set
            {
                if (value == null)
                {
                    this._parents = null;
                }
            }
        }

        public override ScriptibleEntity[] Children
        {
            get
            {
                if (this._children == null)
                {
                    System.Collections.Generic.List<ScriptibleEntity> nodeEntities = new System.Collections.Generic.List<ScriptibleEntity>();

                    this._children = nodeEntities.ToArray();
                }

                return this._children;
            }
            set
            {
                if (value == null)
                {
                    this._children = null;
                }
            }
        }

        public override void DetachFromParents()
        {
            this.ParentFileNode = null;
        }


        public bool IsDeleted9
        {
            get { return false; }
        }


        public FileDataStream Snapshot
        {
            get { return _snapshot == null ? ((FileDataStream)null) : _snapshot.Target as FileDataStream; }
            set { _snapshot = new System.WeakReference(value); }
        }


        public FileDataStream CreateSnapshot(bool deepCopy)
        {
            FileDataStream entity = new FileDataStream();
            this.CopyTo(entity, deepCopy);

            return entity;
        }

        public void CopyTo(
            FileDataStream entity,
            bool deepCopy)
        {
            this.CopyBaseStateTo(entity);


            entity.StreamId= this.StreamId;
            entity.FileId= this.FileId;
            entity.Size= this.Size;
            entity.TypeName= this.TypeName;
            entity.TypeId= this.TypeId;
            entity.Name= this.Name;            
        }
		
		#region INotifyPropertyChanging Members

        private System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler;

		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				System.ComponentModel.PropertyChangingEventHandler temp = this.propertyChangingHandler;
                System.ComponentModel.PropertyChangingEventHandler next;

                do
                {
                    next = temp;
                    System.ComponentModel.PropertyChangingEventHandler invokeHandler = (System.ComponentModel.PropertyChangingEventHandler)(object)System.Delegate.Combine(next, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, invokeHandler, next);

                } while ((object)temp != (object)next);
			}
			remove
			{
                System.ComponentModel.PropertyChangingEventHandler temp = this.propertyChangingHandler;
                System.ComponentModel.PropertyChangingEventHandler next;

                do
                {
                    next = temp;
                    System.ComponentModel.PropertyChangingEventHandler invokeHandler = (System.ComponentModel.PropertyChangingEventHandler)(object)System.Delegate.Remove(next, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, invokeHandler, next);
                
                } while ((object)temp != (object)next);
			}
		}

        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(global::System.String.Empty);

		protected virtual void OnPropertyChanging()
		{
			System.ComponentModel.PropertyChangingEventHandler h = this.propertyChangingHandler;
			if ((h != null))
			{
				h(this, emptyChangingEventArgs);
			}
		}

		#endregion

        #region INotifyPropertyChanged Members

        private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;        

		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				System.ComponentModel.PropertyChangedEventHandler temp = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler next;

                do
                {
                    next = temp;
                    System.ComponentModel.PropertyChangedEventHandler invokeHandler = (System.ComponentModel.PropertyChangedEventHandler)(object)System.Delegate.Combine(next, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, invokeHandler, next);

                } while ((object)temp != (object)next);
			}
			remove
			{
                System.ComponentModel.PropertyChangedEventHandler temp = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler next;

                do
                {
                    next = temp;
                    System.ComponentModel.PropertyChangedEventHandler invokeHandler = (System.ComponentModel.PropertyChangedEventHandler)(object)System.Delegate.Remove(next, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, invokeHandler, next);
                
                } while ((object)temp != (object)next);
			}
		}
		
		protected virtual void OnPropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler h = this.propertyChangedHandler;
			if ((h != null))
			{
				h(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		#endregion

	}

	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileNote]")]
	public class FileNote : NoteBase, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		private System.Data.Linq.EntityRef<Accessor> _AuthorLink;

		private System.Data.Linq.EntityRef<PermissionRecord> _ParentFileNode;

		private string _NoteId;

		private System.Data.Linq.Link<string> _FileId;

		private System.Data.Linq.Link<string> _AuthorId;

		private System.DateTime _CreateTime;

		private System.Nullable<System.DateTime> _LastModified;

		private System.Data.Linq.Link<string> _Body;

		private string _Title;

		public object Tag = null;

		private ScriptibleEntity[] _parents = null;

		private ScriptibleEntity[] _children = null;

		private System.WeakReference _snapshot = null;
		
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType07Single(this);
		}

		public FileNote()
		{
            this._AuthorLink = default(System.Data.Linq.EntityRef<Accessor>);
            this._ParentFileNode = default(System.Data.Linq.EntityRef<PermissionRecord>);

			OnCreated();
		}

		public override string EntityKey
		{
			get
			{
				return this.NoteId.ToString();
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NoteId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true, Name="[NoteID]")]
		public override string NoteId
		{
			get
			{
				return this._NoteId;
			}
			set
			{
				if ((this._NoteId != value))
				{
					this.OnPropertyChanging();
					this._NoteId = value;
					this.OnPropertyChanged("NoteId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileId", DbType="UniqueIdentifier NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged, Name="[FileID]")]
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
					if (this._ParentFileNode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnPropertyChanging();
					this._FileId.Value = value;
					this.OnPropertyChanged("FileId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AuthorId", DbType="UniqueIdentifier NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged, Name="[AuthorID]")]
		public override string AuthorId
		{
			get
			{
				return this._AuthorId.Value;
			}
			set
			{
				if ((this._AuthorId.Value != value))
				{
					if (this._AuthorLink.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnPropertyChanging();
					this._AuthorId.Value = value;
					this.OnPropertyChanged("AuthorId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreateTime", DbType="DateTime NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged, Name="[CreateTime]")]
		public override System.DateTime CreateTime
		{
			get
			{
				return this._CreateTime;
			}
			set
			{
				if ((this._CreateTime != value))
				{
					this.OnPropertyChanging();
					this._CreateTime = value;
					this.OnPropertyChanged("CreateTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged, Name="[LastModified]")]
		public override System.Nullable<System.DateTime> LastModified
		{
			get
			{
				return this._LastModified;
			}
			set
			{
				if ((this._LastModified != value))
				{
					this.OnPropertyChanging();
					this._LastModified = value;
					this.OnPropertyChanged("LastModified");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Body", DbType="NText NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.Never, Name="[Note]")]
		public override string Body
		{
			get
			{
				if ((this._Body.HasLoadedOrAssignedValue == false))
				{
					this.OnPropertyChanging();
					string value = this._Body.Value;
					this.OnPropertyChanged("Body");
					return value;
				}
				else
				{
					return this._Body.Value;
				}
			}
			set
			{
				if ((this._Body.Value != value))
				{
					this.OnPropertyChanging();
					this._Body.Value = value;
					this.OnPropertyChanged("Body");
				}
			}
		}
		
		public bool IsNoteLoaded
		{
			get
			{
				return this._Body.HasLoadedOrAssignedValue;
			}
			set
			{
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Title", DbType="NVarChar(150) NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged, Name="[Title]")]
		public override string Title
		{
			get
			{
				return this._Title;
			}
			set
			{
				if ((this._Title != value))
				{
					this.OnPropertyChanging();
					this._Title = value;
					this.OnPropertyChanged("Title");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1726098750", Storage="_AuthorLink", ThisKey="AuthorId", OtherKey="RecordKey", IsForeignKey=true)]
		public Accessor AuthorLink
		{
			get
			{
				return this._AuthorLink.Entity;
			}
			set
			{
                Accessor previousValue = this._AuthorLink.Entity;                

                if (((previousValue != value) 
                            || (this._AuthorLink.HasLoadedOrAssignedValue == false)))
                {
                    this.OnPropertyChanging();                    
                    
                    if ((previousValue != null))
                    {
                        this._AuthorLink.Entity = null;
                        previousValue.Tokens.Remove(this);
                    }
                    
                    this._AuthorLink.Entity = value;
                    
                    if ((value != null))
                    {
                        value.Tokens.Add(this);
                        this._AuthorId.Value = value.RecordKey;
                    }
                    else
                    {
                        this._AuthorId.Value = default(string);
                    }

                    this.OnPropertyChanged("AuthorLink");
                }
            }
		}

        public override AccountRecordBase Group
        {
            get { return this.AuthorLink; }
        }
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_815902912", Storage="_ParentFileNode", ThisKey="FileId", OtherKey="FileName", IsForeignKey=true)]
		public PermissionRecord ParentFileNode
		{
			get
			{
				return this._ParentFileNode.Entity;
			}
			set
			{
                PermissionRecord previousValue = this._ParentFileNode.Entity;                

                if (((previousValue != value)
                            || (this._ParentFileNode.HasLoadedOrAssignedValue == false)))
                {
                    this.OnPropertyChanging();                          
                    

                    if ((previousValue != null))
                    {
                        this._ParentFileNode.Entity = null;
                        previousValue.Versions.Remove(this);
                    }
                    
                    this._ParentFileNode.Entity = value;
                    
                    if ((value != null))
                    {
                        value.Versions.Add(this);
                        this._FileId.Value = value.FileName;
                    }
                    else
                    {
                        this._FileId.Value = default(string);
                    }

                    this.OnPropertyChanged("ParentFileNode");
                }
            }
		}

        public override FileRecordBase2 File
        {
            get { return this.ParentFileNode; }
        }

        public override ScriptibleEntity[] Parents
        {
            get
            {
                if (this._parents == null)
                {                    
                    System.Collections.Generic.List<ScriptibleEntity> nodeEntities = new System.Collections.Generic.List<ScriptibleEntity>();

                    if (this.AuthorLink != null)
                        nodeEntities.Add(this.AuthorLink);
                    if (this.ParentFileNode != null)
                        nodeEntities.Add(this.ParentFileNode);

                    this._parents = nodeEntities.ToArray();
                }

                return this._parents;
            }
            set
            {
                if (value == null)
                {
                    this._parents = null;
                }
            }
        }

        public override ScriptibleEntity[] Children
        {
            get
            {
                if (this._children == null)
                {
                    System.Collections.Generic.List<ScriptibleEntity> nodeEntities = new System.Collections.Generic.List<ScriptibleEntity>();

                    this._children = nodeEntities.ToArray();
                }

                return this._children;
            }
            set
            {
                if (value == null)
                {
                    this._children = null;
                }
            }
        }

        public override void DetachFromParents()
        {
            this.AuthorLink = null;
            this.ParentFileNode = null;
        }


        public bool IsDeleted10
        {
            get { return false; }
        }


        public FileNote2 Snapshot
        {
            get { return _snapshot == null ? ((FileNote2)null) : _snapshot.Target as FileNote2; }
            set { _snapshot = new System.WeakReference(value); }
        }


        public FileNote2 CreateSnapshot(bool deepCopy)
        {
            FileNote2 entity = new FileNote2();
            this.CopyTo(entity, deepCopy);

            return entity;
        }

        public void CopyTo(
            FileNote2 entity,
            bool deepCopy)
        {
            this.CopyBaseStateTo(entity);


            entity.NoteId= this.NoteId;
            entity.FileId= this.FileId;
            entity.AuthorId= this.AuthorId;
            entity.CreateTime= this.CreateTime;
            entity.LastModified= this.LastModified;
            entity.Body= this.Body;            
            entity.Title= this.Title;            
        }
		
		#region INotifyPropertyChanging Members

        private System.ComponentModel.PropertyChangingEventHandler propertyChangingHandler;

		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				System.ComponentModel.PropertyChangingEventHandler temp = this.propertyChangingHandler;
                System.ComponentModel.PropertyChangingEventHandler next;

                do
                {
                    next = temp;
                    System.ComponentModel.PropertyChangingEventHandler invokeHandler = (System.ComponentModel.PropertyChangingEventHandler)(object)System.Delegate.Combine(next, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, invokeHandler, next);

                } while ((object)temp != (object)next);
			}
			remove
			{
                System.ComponentModel.PropertyChangingEventHandler temp = this.propertyChangingHandler;
                System.ComponentModel.PropertyChangingEventHandler next;

                do
                {
                    next = temp;
                    System.ComponentModel.PropertyChangingEventHandler invokeHandler = (System.ComponentModel.PropertyChangingEventHandler)(object)System.Delegate.Remove(next, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, invokeHandler, next);
                
                } while ((object)temp != (object)next);
			}
		}

        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(global::System.String.Empty);

		protected virtual void OnPropertyChanging()
		{
			System.ComponentModel.PropertyChangingEventHandler h = this.propertyChangingHandler;
			if ((h != null))
			{
				h(this, emptyChangingEventArgs);
			}
		}

		#endregion

        #region INotifyPropertyChanged Members

        private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;        

		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				System.ComponentModel.PropertyChangedEventHandler temp = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler next;

                do
                {
                    next = temp;
                    System.ComponentModel.PropertyChangedEventHandler invokeHandler = (System.ComponentModel.PropertyChangedEventHandler)(object)System.Delegate.Combine(next, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, invokeHandler, next);

                } while ((object)temp != (object)next);
			}
			remove
			{
                System.ComponentModel.PropertyChangedEventHandler temp = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler next;

                do
                {
                    next = temp;
                    System.ComponentModel.PropertyChangedEventHandler invokeHandler = (System.ComponentModel.PropertyChangedEventHandler)(object)System.Delegate.Remove(next, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, invokeHandler, next);
                
                } while ((object)temp != (object)next);
			}
		}
		
		protected virtual void OnPropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler h = this.propertyChangedHandler;
			if ((h != null))
			{
				h(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		#endregion

	}

	
	public abstract class EntityChangeHandler5
	{

        public virtual void ApplyStreamChanges(FileSystemTypeRecord entity, System.Data.Linq.EntitySet<VersionRecord> entitySet, System.Collections.Generic.List<VersionRecord> changes, ref HandlingResult result)
        {
        }

        public virtual void ApplyNoteChanges(FileSystemTypeRecord entity, System.Data.Linq.EntitySet<FolderEntry2> entitySet, System.Collections.Generic.List<FolderEntry2> changes, ref HandlingResult result)
        {
        }
	}
}
#pragma warning restore 1591
