#pragma warning disable 1591

using System.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileSysType]")]
	public class FileSystemTypeRecord : KeyValueBase, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(string.Empty);

		private global::System.ComponentModel.PropertyChangingEventHandler _PropertyChanging;
		
		private global::System.ComponentModel.PropertyChangedEventHandler _PropertyChanged;

		private string _key;
		
		private string _value;
		
		private global::System.Data.Linq.EntitySet<VersionRecord> _fileSysItems;
		
		private global::System.Data.Linq.EntitySet<FileSystemVShellDB.FolderEntry2> _fileVectorItems;

		#region Extensibility Method Definitions
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType09Single(this);
		}

		private void OnFileSysItemsLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<VersionRecord> entitySet, string setName)
		{
			var removes = new System.Collections.Generic.List<VersionRecord>();

			HandlingResult DisposeActions = HandlingResult.UnHandled;

			if (Tracker != null)
				Tracker.ApplyStreamChanges(this, entitySet, removes, ref DisposeActions);

			if (DisposeActions == HandlingResult.Handled){ }
			else
			{ 
				// Default Behaviour
				var removesOld = new System.Collections.Generic.List<VersionRecord>(entitySet);
			}

			if (removes.Count > 0)
			{
				bool aborted;
				FileSystemVShellDataContext.RaiseTicketBatch(this, removes, setName,out aborted);
				foreach(var item in removes)
					item.IsDataInitializing = false;
			}
		}
		
		private void OnFileVectorItemsLoading(ScriptibleEntity sender, System.Data.Linq.EntitySet<FolderEntry2> entitySet, string setName)
		{
			var removes = new System.Collections.Generic.List<FileSystemVShellDB.FolderEntry2>();

			HandlingResult DisposeActions = HandlingResult.UnHandled;

			if (Tracker != null)
				Tracker.ApplyNoteChanges(this, entitySet, removes, ref DisposeActions);

			if (DisposeActions == HandlingResult.Handled){ }
			else
			{ 
				// Default Behaviour
				var removesOld = new System.Collections.Generic.List<FileSystemVShellDB.FolderEntry2>(entitySet);
			}

			if (removes.Count > 0)
			{
				bool aborted;
				FileSystemVShellDataContext.RaiseRecordType21List(this, removes, setName,out aborted);
				foreach(var item in removes)
					item.IsDataInitializing = false;
			}
		}
		#endregion
		
		public bool IsDeleted8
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
				global::System.ComponentModel.PropertyChangingEventHandler _PropertyChanging2 = this._PropertyChanging;
				global::System.ComponentModel.PropertyChangingEventHandler _PropertyChanging3;
				do
				{
					_PropertyChanging3 = _PropertyChanging2;
					global::System.ComponentModel.PropertyChangingEventHandler value2 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Combine(_PropertyChanging3, value);
					_PropertyChanging2 = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangingEventHandler>(ref this._PropertyChanging, value2, _PropertyChanging3);
				}
				while (_PropertyChanging2 != _PropertyChanging3);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangingEventHandler _PropertyChanging2 = this._PropertyChanging;
				global::System.ComponentModel.PropertyChangingEventHandler _PropertyChanging3;
				do
				{
					_PropertyChanging3 = _PropertyChanging2;
					global::System.ComponentModel.PropertyChangingEventHandler value2 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Remove(_PropertyChanging3, value);
					_PropertyChanging2 = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangingEventHandler>(ref this._PropertyChanging, value2, _PropertyChanging3);
				}
				while (_PropertyChanging2 != _PropertyChanging3);
			}
		}
		
		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				global::System.ComponentModel.PropertyChangedEventHandler _PropertyChanged2 = this._PropertyChanged;
				global::System.ComponentModel.PropertyChangedEventHandler _PropertyChanged3;
				do
				{
					_PropertyChanged3 = _PropertyChanged2;
					global::System.ComponentModel.PropertyChangedEventHandler value2 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(_PropertyChanged3, value);
					_PropertyChanged2 = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref this._PropertyChanged, value2, _PropertyChanged3);
				}
				while (_PropertyChanged2 != _PropertyChanged3);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangedEventHandler _PropertyChanged2 = this._PropertyChanged;
				global::System.ComponentModel.PropertyChangedEventHandler _PropertyChanged3;
				do
				{
					_PropertyChanged3 = _PropertyChanged2;
					global::System.ComponentModel.PropertyChangedEventHandler value2 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(_PropertyChanged3, value);
					_PropertyChanged2 = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref this._PropertyChanged, value2, _PropertyChanged3);
				}
				while (_PropertyChanged2 != _PropertyChanged3);
			}
		}
		
		protected virtual void SendPropertyChanging()
		{
			if ((this._PropertyChanging != null))
			{
				this._PropertyChanging(this, FileSystemTypeRecord.emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this._PropertyChanged != null))
			{
				this._PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		
		public override string EntityKey
		{
			get
			{
				return Key.ToString();
			}
		}
		
		public EntityChangeHandler5 Tracker = null;

		public object Tag = null;

		public bool ItemsLoaded = false;

		public bool VectorItemsLoaded = false;

		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] _parents = null;

		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] _children = null;

		private global::System.WeakReference _cachedCopy = null;

		public FileSystemTypeRecord()
		{
			this._fileSysItems = new global::System.Data.Linq.EntitySet<VersionRecord>(new global::System.Action<VersionRecord>(this.attach_FileSysItems), new global::System.Action<VersionRecord>(this.detach_FileSysItems));
			this._fileVectorItems = new global::System.Data.Linq.EntitySet<FileSystemVShellDB.FolderEntry2>(new global::System.Action<FileSystemVShellDB.FolderEntry2>(this.attach_FileVectorItems), new global::System.Action<FileSystemVShellDB.FolderEntry2>(this.detach_FileVectorItems));
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FileSysID]", Storage="_key", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string Key
		{
			get
			{
				return this._key;
			}
			set
			{
				if ((this._key != value))
				{
					this.SendPropertyChanging();
					this._key = value;
					this.SendPropertyChanged("Key");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FileSysType]", Storage="_value", DbType="NVarChar(50) NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string Value
		{
			get
			{
				return this._value;
			}
			set
			{
				if ((this._value != value))
				{
					this.SendPropertyChanging();
					this._value = value;
					this.SendPropertyChanged("Value");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1216293470", Storage="_fileSysItems", OtherKey="FileSysId", ThisKey="Key")]
		public global::System.Data.Linq.EntitySet<VersionRecord> FileSysItems
		{
			get
			{
				if ((!(this.ItemsLoaded == true)))
				{
					this.ItemsLoaded = true;
					this.OnFileSysItemsLoading(this, this._fileSysItems, "_1603896808");
				}
				return this._fileSysItems;
			}
			set
			{
				this._fileSysItems.Assign(value);
			}
		}
		
		private void attach_FileSysItems(VersionRecord entity)
		{
			this.SendPropertyChanging();
			entity.FileSystem = this;
		}
		
		private void detach_FileSysItems(VersionRecord entity)
		{
			this.SendPropertyChanging();
			entity.FileSystem = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__62083326", Storage="_fileVectorItems", OtherKey="Description", ThisKey="Key")]
		public global::System.Data.Linq.EntitySet<FileSystemVShellDB.FolderEntry2> FileVectorItems
		{
			get
			{
				if ((!(this.VectorItemsLoaded == true)))
				{
					this.VectorItemsLoaded = true;
					this.OnFileVectorItemsLoading(this, this._fileVectorItems, "_1268989865");
				}
				return this._fileVectorItems;
			}
			set
			{
				this._fileVectorItems.Assign(value);
			}
		}
		
		private void attach_FileVectorItems(FileSystemVShellDB.FolderEntry2 entity)
		{
			this.SendPropertyChanging();
			entity.FileSys = this;
		}
		
		private void detach_FileVectorItems(FileSystemVShellDB.FolderEntry2 entity)
		{
			this.SendPropertyChanging();
			entity.FileSys = null;
		}

		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Parents
		{
			get
			{
				if (_parents == null)
				{
					System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> array = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();
					_parents = array.ToArray();
				}
				return _parents;
			}
			set
			{
				if (value == null) _parents = null;
			}
		}

		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Children
		{
			get
			{
				if (_children == null)
				{
					System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> array = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();
					foreach (var domain in FileSysItems) array.Add(domain);
					foreach (var entry in FileVectorItems) array.Add(entry);
					_children = array.ToArray();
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

		public FileSystemFolder CachedCopy
		{
			get {return _cachedCopy == null ? null : _cachedCopy.Target as FileSystemFolder; }
			set { _cachedCopy = new System.WeakReference(value); }
		}

		public FileSystemFolder CreateCopy(bool keepAttached)
		{
			var copy = new FileSystemFolder();
			CopyInto(copy,keepAttached);
			return copy;
		}

		public void CopyInto(FileSystemFolder target,bool keepAttached)
		{
			this.CopyBaseStateTo(target);
			target.Key = Key;
			target.Value = Value;
			var domains = FileSysItems.ToArray();
			foreach(var domain in domains)
			{
				FileBackupDomain domainCopy;
				if (domain.IsVisited == false)
				{
					domainCopy = domain.CreateCopy(keepAttached);
					domain.Copy = domainCopy;
					domain.IsVisited=true;
				}
				else domainCopy = domain.Copy;

				target.BackupDomains.Add(domainCopy);
				domain.visitCount = domain.visitCount + 1; 
				if (keepAttached == false && domain.visitCount == domain.Parents.Length) domain.DetachFromParents();
			}
			var entries = FileVectorItems.ToArray();
			foreach(var entry in entries)	
			{
				FolderEntry entryCopy;
				if (entry.IsVisited == false)
				{
					entryCopy = entry.CreateCopy(keepAttached);
					entry.CopyTarget = entryCopy;
					entry.IsVisited=true;
				}
				else entryCopy = entry.CopyTarget;

				target.FolderEntries.Add(entryCopy);
				entry.visitCount = entry.visitCount + 1; 
				if (keepAttached == false && entry.visitCount == entry.Parents.Length) entry.DetachFromParents();
			}
		}
	}

	public abstract class FileEntityBase3 : ScriptibleEntity
	{
		public abstract event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public abstract event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		
		public abstract string FileId
		{
			get;
			set;
		}
		
		public abstract string InfoPlaceholder
		{
			get;
			set;
		}

		public abstract FileEntityBase4 Parent
		{
			get;
		}

		public bool IsSameFileAs(FileEntityBase3 other)
		{
			return FileId == other.FileId;
		}
		
		public virtual void CopyFieldsTo(FileEntityBase3 other)
		{
			this.CopyBaseStateTo(other);
			other.FileId = FileId;
			other.InfoPlaceholder = InfoPlaceholder;
		}

		public override void ResetVisited()
		{
			if (this.IsVisited)
			{
				this.IsVisited = false;
				visitCount = 0;
				foreach(var item in Children) item.ResetVisited();
			}
		}
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileVectorGraphics]")]
	public class ConfigEntry : FileEntityBase3, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(string.Empty);

		private global::System.ComponentModel.PropertyChangingEventHandler _PropertyChanging;
		
		private global::System.ComponentModel.PropertyChangedEventHandler _PropertyChanged;

		private global::System.Data.Linq.EntityRef<FileSystemVShellDB.FileImage> _image;

		private string _fileId;
		
		private string _infoPlaceholder;

		#region Extensibility Method Definitions
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType11Single(this);
		}
		#endregion
		
		public bool IsReadOnly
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
				global::System.ComponentModel.PropertyChangingEventHandler _PropertyChanging2 = this._PropertyChanging;
				global::System.ComponentModel.PropertyChangingEventHandler _PropertyChanging3;
				do
				{
					_PropertyChanging3 = _PropertyChanging2;
					global::System.ComponentModel.PropertyChangingEventHandler value2 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Combine(_PropertyChanging3, value);
					_PropertyChanging2 = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangingEventHandler>(ref this._PropertyChanging, value2, _PropertyChanging3);
				}
				while (_PropertyChanging2 != _PropertyChanging3);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangingEventHandler _PropertyChanging2 = this._PropertyChanging;
				global::System.ComponentModel.PropertyChangingEventHandler _PropertyChanging3;
				do
				{
					_PropertyChanging3 = _PropertyChanging2;
					global::System.ComponentModel.PropertyChangingEventHandler value2 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Remove(_PropertyChanging3, value);
					_PropertyChanging2 = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangingEventHandler>(ref this._PropertyChanging, value2, _PropertyChanging3);
				}
				while (_PropertyChanging2 != _PropertyChanging3);
			}
		}
		
		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				global::System.ComponentModel.PropertyChangedEventHandler _PropertyChanged2 = this._PropertyChanged;
				global::System.ComponentModel.PropertyChangedEventHandler _PropertyChanged3;
				do
				{
					_PropertyChanged3 = _PropertyChanged2;
					global::System.ComponentModel.PropertyChangedEventHandler value2 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(_PropertyChanged3, value);
					_PropertyChanged2 = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref this._PropertyChanged, value2, _PropertyChanged3);
				}
				while (_PropertyChanged2 != _PropertyChanged3);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangedEventHandler _PropertyChanged2 = this._PropertyChanged;
				global::System.ComponentModel.PropertyChangedEventHandler _PropertyChanged3;
				do
				{
					_PropertyChanged3 = _PropertyChanged2;
					global::System.ComponentModel.PropertyChangedEventHandler value2 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(_PropertyChanged3, value);
					_PropertyChanged2 = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref this._PropertyChanged, value2, _PropertyChanged3);
				}
				while (_PropertyChanged2 != _PropertyChanged3);
			}
		}
		
		protected virtual void SendPropertyChanging()
		{
			if ((this._PropertyChanging != null))
			{
				this._PropertyChanging(this, ConfigEntry.emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this._PropertyChanged != null))
			{
				this._PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		public override string EntityKey
		{
			get
			{
				return FileId.ToString();
			}
		}

		public object Tag = null;

		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] _parents = null;

		private global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] _children = null;

		private global::System.WeakReference _cachedCopy = null;

		public ConfigEntry()
		{
			this._image = default(global::System.Data.Linq.EntityRef<FileSystemVShellDB.FileImage>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FileID]", Storage="_fileId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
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
					this.SendPropertyChanging();
					this._fileId = value;
					this.SendPropertyChanged("FileId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[InfoPlaceHolder]", Storage="_infoPlaceholder", DbType="NVarChar(50) NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string InfoPlaceholder
		{
			get
			{
				return this._infoPlaceholder;
			}
			set
			{
				if ((this._infoPlaceholder != value))
				{
					this.SendPropertyChanging();
					this._infoPlaceholder = value;
					this.SendPropertyChanged("InfoPlaceholder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_649024499", Storage="_image", ThisKey="FileId", OtherKey="FileId", IsForeignKey=true)]
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileImage Image
		{
			get
			{
				return this._image.Entity;
			}
			set
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileImage entity = this._image.Entity;
				if (((entity != value) 
							|| (this._image.HasLoadedOrAssignedValue != true)))
				{
					this.SendPropertyChanging();
					if ((entity != null))
					{
						this._image.Entity = default(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileImage);
						entity.Tags.Remove(this);
					}
					this._image.Entity = value;
					if ((value != null))
					{
						value.Tags.Add(this);
						this._fileId = value.FileId;
					}
					else
					{
						this._fileId = default(string);
					}
					this.SendPropertyChanged("Image");
				}
			}
		}

		public override FileEntityBase4 Parent
		{
			get
			{
				return Image;
			}
		}

		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Parents
		{
			get
			{
				if (_parents == null)
				{
					System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> array = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();
					if (Image != null) array.Add(Image);
					_parents = array.ToArray();
				}
				return _parents;
			}
			set
			{
				if (value == null) _parents = null;
			}
		}

		public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity[] Children
		{
			get
			{
				if (_children == null)
				{
					System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity> array = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity>();
					_children = array.ToArray();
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
			Image=null;
		}

		public VectorGraphicFile CachedCopy
		{
			get {return _cachedCopy == null ? null : _cachedCopy.Target as VectorGraphicFile; }
			set { _cachedCopy = new System.WeakReference(value); }
		}

		public VectorGraphicFile CreateCopy(bool keepAttached)
		{
			var copy = new VectorGraphicFile();
			CopyInto(copy,keepAttached);
			return copy;
		}

		public void CopyInto(VectorGraphicFile target,bool keepAttached)
		{
			this.CopyBaseStateTo(target);
			Image.CopyTo(target,keepAttached);
			target.FileName = FileId;
			target.InfoPlaceHolder = InfoPlaceholder;
		}


	}

	public abstract class ChangeHandlerBase2
	{
		public virtual void ProcessChanges(FileVideoStream2 entity, System.Data.Linq.EntitySet<FileCustomVideoStream2> entitySet, System.Collections.Generic.List<FileCustomVideoStream2> changes, ref HandlingResult result)
		{
		}
	}

	public abstract class TimedRecordBase : ScriptibleEntity
	{
		public abstract event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public abstract event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		
		public abstract string  RecordId
		{
			get;
			set;
		}
		
		public abstract string Description
		{
			get;
			set;
		}
		
		public abstract System.Nullable<System.TimeSpan> Duration
		{
			get;
			set;
		}
		
		public abstract System.Nullable<int> FirstIndex
		{
			get;
			set;
		}
		
		public abstract System.Nullable<int> SecondIndex
		{
			get;
			set;
		}
		
		public abstract System.Nullable<int> ThirdIndex
		{
			get;
			set;
		}
		
		public abstract System.Nullable<int> FourthIndex
		{
			get;
			set;
		}
		
		public abstract FileEntityBase Timing
		{
			get;
		}

		public bool IsSameRecordId(TimedRecordBase other)
		{
			return this.RecordId == other.RecordId;
		}
		
		public virtual void CopyFieldsTo(TimedRecordBase other)
		{
			this.CopyBaseStateTo(other);
			other.RecordId = RecordId;
			other.Description = Description;
			other.Duration = Duration;
			other.FirstIndex = FirstIndex;
			other.SecondIndex = SecondIndex;
			other.ThirdIndex = ThirdIndex;
			other.FourthIndex = FourthIndex;
		}

		public override void ResetVisited()
		{
			if (this.IsVisited)
			{
				this.IsVisited = false;
				visitCount = 0;
				foreach(var item in Children) item.ResetVisited();
			}
		}
	}
}
#pragma warning restore 1591
