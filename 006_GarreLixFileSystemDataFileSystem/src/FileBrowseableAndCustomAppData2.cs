/*
 * Maps two linked database tables to entity classes: a file row (FileBrowseable) and its custom
 * app-data rows (FileCustomAppData2), both built on LINQ to SQL attributes, EntityRef and
 * EntitySet. Each child set is loaded lazily: on the first read of its property, a loading hook
 * lets an optional change handler collect changed children, and the data context is then notified
 * with the set's name. Setting a child's Parent and adding to or removing from a parent's set both
 * end up in the same setter, so the two sides of each link and the copied key stay in step. Cached
 * Parents and Children arrays plus visit flags let a traversal walk the entity graph. CopyTo
 * copies each entry into a target graph, making one copy per shared child.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// One row per file, keyed by FileID, with one PermissionRecord parent and three child sets
	/// that load lazily through the hooks below.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileBrowseable]")]
	public class FileBrowseable : KeyedEntityBase, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		private global::System.ComponentModel.PropertyChangingEventHandler propertyChanging;

		private global::System.ComponentModel.PropertyChangedEventHandler propertyChanged;

		private global::System.Data.Linq.EntityRef<PermissionRecord> _parent;

		private string _key;

		private string _secondaryKey;

		/// <summary>
		/// The child sets are created in the constructor with attach and detach callbacks, which
		/// EntitySet runs when an entity is added or removed.
		/// </summary>
		private global::System.Data.Linq.EntitySet<FileCustomAppData2> _customAppDataItems;

		private global::System.Data.Linq.EntitySet<FileMicrosoftOffice> _fileTags;

		private global::System.Data.Linq.EntitySet<FileWebUrl2> _fileHistories;

		#region Definições de Extensibilidade
    void OnCreated()
    {
    // Runs at the end of the constructor, after all three child sets exist, so the data context
    // sees a fully built instance.
    FileSystemVShellDataContext.RaiseReportChange(this);
    }
    /// <summary>
    /// Loading hook for CustomAppDataItems, called once from the property getter. The handler may
    /// fill changes and set result; with no handler, result stays UnHandled and changes stays
    /// empty, so nothing more happens.
    /// </summary>
    void OnCustomAppDataItemsLoading(ScriptibleEntity sender, global::System.Data.Linq.EntitySet<FileCustomAppData2> entities, string setName)
    {

      var changes=new System.Collections.Generic.List<FileCustomAppData2>();
      HandlingResult result=HandlingResult.UnHandled;
      if(changeHandler!=null)changeHandler.ProcessItemChanges(this, entities, changes, ref result);
      if(result != HandlingResult.Handled)
      {
      var entry=new System.Collections.Generic.List<FileCustomAppData2>(entities);
      }
      // Notification and the IsDataInitializing reset run only when the handler reported at least
      // one changed child, and the reset comes after the data context has been told.
      if(changes.Count > 0)
      {
      bool processed;
      FileSystemVShellDataContext.NotifyRecords04(this, changes, setName, out processed);
      foreach( var child in changes)child.IsDataInitializing = false;
      }
    }
    /// <summary>
    /// Same pattern as the hook above, for FileTags, using the handler's ProcessFolderChanges and
    /// the context's NotifyRecords42.
    /// </summary>
    void OnFileTagsLoading(ScriptibleEntity sender, global::System.Data.Linq.EntitySet<FileMicrosoftOffice> entities, string setName)
    {

      var changes=new System.Collections.Generic.List<FileMicrosoftOffice>();
      HandlingResult result=HandlingResult.UnHandled;
      if(changeHandler!=null)changeHandler.ProcessFolderChanges(this, entities, changes, ref result);
      if(result != HandlingResult.Handled)
      {
      var entry=new System.Collections.Generic.List<FileMicrosoftOffice>(entities);
      }
      if(changes.Count > 0)
      {
      bool processed;
      FileSystemVShellDataContext.NotifyRecords42(this, changes, setName, out processed);
      foreach( var child in changes)child.IsDataInitializing = false;
      }
    }
    /// <summary>
    /// Same pattern again, for FileHistories, using ProcessChildChanges and RaiseRecordType15List.
    /// </summary>
    void OnFileHistoriesLoading(ScriptibleEntity sender, global::System.Data.Linq.EntitySet<FileWebUrl2> entities, string setName)
    {

      var changes=new System.Collections.Generic.List<FileWebUrl2>();
      HandlingResult result=HandlingResult.UnHandled;
      if(changeHandler!=null)changeHandler.ProcessChildChanges(this, entities, changes, ref result);
      if(result != HandlingResult.Handled)
      {
      var entry=new System.Collections.Generic.List<FileWebUrl2>(entities);
      }
      if(changes.Count > 0)
      {
      bool processed;
      FileSystemVShellDataContext.RaiseRecordType15List(this, changes, setName, out processed);
      foreach( var child in changes)child.IsDataInitializing = false;
      }
    }
    #endregion
		
		/// <summary>
		/// Always false for this type; nothing in this class blocks writes.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// When this is null, all three loading hooks skip the handler, and the sets are returned
		/// without any notification.
		/// </summary>
		public ChildChangeProcessor changeHandler = null;
		public object userState = null;
		/// <summary>
		/// Set to true on the first read of the matching set property, before its hook runs, so
		/// each hook runs at most once unless a flag is cleared again.
		/// </summary>
		public bool customAppDataLoaded = false;
		public bool fileTagsLoaded = false;
		public bool fileHistoryLoaded = false;
		/// <summary>
		/// Built on first read of Parents or Children and kept until a caller assigns null to that
		/// property.
		/// </summary>
		private ScriptibleEntity[] parentsCache = null;
		private ScriptibleEntity[] childrenCache = null;
		
		/// <summary>
		/// The handler is added lock-free: read the current delegate, combine, and swap it in with
		/// CompareExchange; if another thread changed the field in between, the loop retries with
		/// the new value.
		/// </summary>
		public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				global::System.ComponentModel.PropertyChangingEventHandler temp0 =  propertyChanging;
				global::System.ComponentModel.PropertyChangingEventHandler temp1 =  null;
				do
				{
					temp1 = temp0;
					global::System.ComponentModel.PropertyChangingEventHandler temp2 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Combine(temp1, value);
					temp0 = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangingEventHandler>(ref propertyChanging, temp2, temp1);
				}
				while ((object)temp0 != (object)temp1);
			}
			// Removal follows the same compare-and-swap loop as add, using Delegate.Remove.
			remove
			{
				global::System.ComponentModel.PropertyChangingEventHandler temp0 =  propertyChanging;
				global::System.ComponentModel.PropertyChangingEventHandler temp1 =  null;
				do
				{
					temp1 = temp0;
					global::System.ComponentModel.PropertyChangingEventHandler temp2 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Remove(temp1, value);
					temp0 = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangingEventHandler>(ref propertyChanging, temp2, temp1);
				}
				while ((object)temp0 != (object)temp1);
			}
		}
		
		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				global::System.ComponentModel.PropertyChangedEventHandler temp0 =  propertyChanged;
				global::System.ComponentModel.PropertyChangedEventHandler temp1 =  null;
				do
				{
					temp1 = temp0;
					global::System.ComponentModel.PropertyChangedEventHandler temp2 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(temp1, value);
					temp0 = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref propertyChanged, temp2, temp1);
				}
				while ((object)temp0 != (object)temp1);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangedEventHandler temp0 =  propertyChanged;
				global::System.ComponentModel.PropertyChangedEventHandler temp1 =  null;
				do
				{
					temp1 = temp0;
					global::System.ComponentModel.PropertyChangedEventHandler temp2 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(temp1, value);
					temp0 = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref propertyChanged, temp2, temp1);
				}
				while ((object)temp0 != (object)temp1);
			}
		}
		
		/// <summary>
		/// Every changing notification reuses one shared args object with an empty property name,
		/// so listeners learn that something is about to change but not which property.
		/// </summary>
		protected virtual void RaisePropertyChanging()
		{
			if ((this.propertyChanging != null))
			{
				this.propertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if ((this.propertyChanged != null))
			{
				this.propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// String ToString returns the same string, so this is just Key; it throws if Key is null.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				return this.Key.ToString();
			}
		}
		
		/// <summary>
		/// EntityRef is left at its default, so HasLoadedOrAssignedValue is false until Parent is
		/// first assigned or loaded.
		/// </summary>
		public FileBrowseable()
		{
			this._parent = default(global::System.Data.Linq.EntityRef<PermissionRecord>);
			this._customAppDataItems = new global::System.Data.Linq.EntitySet<FileCustomAppData2>(new global::System.Action<FileCustomAppData2>(this.AttachCustomAppData), new global::System.Action<FileCustomAppData2>(this.DetachCustomAppData));
			this._fileTags = new global::System.Data.Linq.EntitySet<FileMicrosoftOffice>(new global::System.Action<FileMicrosoftOffice>(this.AttachFileTag), new global::System.Action<FileMicrosoftOffice>(this.DetachFileTag));
			this._fileHistories = new global::System.Data.Linq.EntitySet<FileWebUrl2>(new global::System.Action<FileWebUrl2>(this.AttachFileHistory), new global::System.Action<FileWebUrl2>(this.DetachFileHistory));
			OnCreated();
		}
		
		/// <summary>
		/// Primary key column, a uniqueidentifier in the database but held as a string here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FileID]", Storage="_key", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string Key
		{
			get
			{
				return this._key;
			}
			set
			{
				// String inequality compares values, so assigning an equal string raises no
				// events; changing is raised before the write and changed after it.
				if ((this._key != value))
				{
					this.RaisePropertyChanging();
					this._key = value;
					this.RaisePropertyChanged("Key");
				}
			}
		}
		
		/// <summary>
		/// With UpdateCheck.WhenChanged, LINQ to SQL includes this column in the update's
		/// concurrency check only when the value was modified.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ContentUri]", Storage="_secondaryKey", DbType="NVarChar(150) NOT NULL", UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.WhenChanged)]
		public override string SecondaryKey
		{
			get
			{
				return this._secondaryKey;
			}
			set
			{
				if ((this._secondaryKey != value))
				{
					this.RaisePropertyChanging();
					this._secondaryKey = value;
					this.RaisePropertyChanged("SecondaryKey");
				}
			}
		}
		
		/// <summary>
		/// Foreign-key link: this row's Key matches the parent's FileName.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1816834913", Storage="_parent", ThisKey="Key", OtherKey="FileName", IsForeignKey=true)]
		public PermissionRecord Parent
		{
			get
			{
				return this._parent.Entity;
			}
			set
			{
				PermissionRecord temp =  this._parent.Entity;
				// The second test makes the first assignment go through even when the value equals
				// the current one, for example assigning null to an unloaded reference.
				if (((temp != value) 
							|| (this._parent.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					// The old link is cleared before this row is removed from the old parent's
					// Histories set, and only then is the new parent attached.
					if ((temp != null))
					{
						this._parent.Entity = null;
						temp.Histories.Remove(this);
					}
					this._parent.Entity = value;
					if ((value != null))
					{
						value.Histories.Add(this);
						// Key is written through the field, so no Key changing or changed events
						// fire; only the Parent events bracket the whole change.
						this._key = value.FileName;
					}
					else
					{
						this._key = default(string);
					}
					this.RaisePropertyChanged("Parent");
				}
			}
		}
		
		public override FileRecordBase2 KeyInfo
		{
			get
			{
				return this.Parent;
			}
		}
		
		/// <summary>
		/// One-to-many: child rows whose FileId equals this Key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1374627102", Storage="_customAppDataItems", OtherKey="FileId", ThisKey="Key")]
		public global::System.Data.Linq.EntitySet<FileCustomAppData2> CustomAppDataItems
		{
			get
			{
				if ((this.customAppDataLoaded == false))
				{
					// The flag is set before the hook runs, so a read of this property inside the
					// hook returns the set without running the hook again.
					this.customAppDataLoaded = true;
					this.OnCustomAppDataItemsLoading(this, this._customAppDataItems, "_141897536");
				}
				return this._customAppDataItems;
			}
			set
			{
				// Assign replaces the set's contents with the given items, and the attach and
				// detach callbacks run for them.
				this._customAppDataItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Called by the EntitySet on Add; setting the child's Parent runs its setter, which
		/// records this row's Key on the child.
		/// </summary>
		private void AttachCustomAppData(FileCustomAppData2 entity)
		{
			this.RaisePropertyChanging();
			entity.Parent = this;
		}
		
		private void DetachCustomAppData(FileCustomAppData2 entity)
		{
			this.RaisePropertyChanging();
			entity.Parent = null;
		}
		
		/// <summary>
		/// Same lazy pattern as CustomAppDataItems, for the FileMicrosoftOffice rows keyed by
		/// FileId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1455515157", Storage="_fileTags", OtherKey="FileId", ThisKey="Key")]
		public global::System.Data.Linq.EntitySet<FileMicrosoftOffice> FileTags
		{
			get
			{
				if ((this.fileTagsLoaded == false))
				{
					this.fileTagsLoaded = true;
					this.OnFileTagsLoading(this, this._fileTags, "__35571851");
				}
				return this._fileTags;
			}
			set
			{
				this._fileTags.Assign(value);
			}
		}
		
		private void AttachFileTag(FileMicrosoftOffice entity)
		{
			this.RaisePropertyChanging();
			entity.Parent = this;
		}
		
		private void DetachFileTag(FileMicrosoftOffice entity)
		{
			this.RaisePropertyChanging();
			entity.Parent = null;
		}
		
		/// <summary>
		/// Same lazy pattern again, for the FileWebUrl2 rows.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1182174955", Storage="_fileHistories", OtherKey="FileId", ThisKey="Key")]
		public global::System.Data.Linq.EntitySet<FileWebUrl2> FileHistories
		{
			get
			{
				if ((this.fileHistoryLoaded == false))
				{
					this.fileHistoryLoaded = true;
					this.OnFileHistoriesLoading(this, this._fileHistories, "_317933627");
				}
				return this._fileHistories;
			}
			set
			{
				this._fileHistories.Assign(value);
			}
		}
		
		private void AttachFileHistory(FileWebUrl2 entity)
		{
			this.RaisePropertyChanging();
			entity.Parent = this;
		}
		
		private void DetachFileHistory(FileWebUrl2 entity)
		{
			this.RaisePropertyChanging();
			entity.Parent = null;
		}
		
		/// <summary>
		/// Holds one element when Parent is set and is empty otherwise; it is not rebuilt when
		/// Parent changes until a caller clears it.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this.parentsCache == null))
				{
						global::System.Collections.Generic.List<ScriptibleEntity> temp =  new global::System.Collections.Generic.List<ScriptibleEntity>();
					if ((this.Parent != null))
					{
						temp.Add(this.Parent);
					}
					this.parentsCache = temp.ToArray();
				}
				return this.parentsCache;
			}
			// Only null is acted on, and it clears the cache; any other assigned array is ignored.
			set
			{
				if ((value == null))
				{
					this.parentsCache = null;
				}
			}
		}
		
		/// <summary>
		/// Reading the three set properties here triggers any of their loading hooks that have not
		/// run yet. The array lists custom app data, then tags, then histories, in that order.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if ((this.childrenCache == null))
				{
						global::System.Collections.Generic.List<ScriptibleEntity> temp =  new global::System.Collections.Generic.List<ScriptibleEntity>();
					foreach ( FileCustomAppData2 e in this.CustomAppDataItems)
					{
						temp.Add(e);
					}
					foreach ( FileMicrosoftOffice e in this.FileTags)
					{
						temp.Add(e);
					}
					foreach ( FileWebUrl2 e in this.FileHistories)
					{
						temp.Add(e);
					}
					this.childrenCache = temp.ToArray();
				}
				return this.childrenCache;
			}
			set
			{
				if ((value == null))
				{
					this.childrenCache = null;
				}
			}
		}
		
		/// <summary>
		/// Goes through the Parent setter, so this row leaves its parent's Histories set and its
		/// Key becomes null.
		/// </summary>
		public override void DetachFromParents()
		{
			this.Parent = null;
		}
		
		/// <summary>
		/// Held weakly so that recording a copy does not keep that copy alive; CopyTarget returns
		/// null once the copy is collected or if none was set.
		/// </summary>
		private global::System.WeakReference copyTargetRef = null;
		
		public FileBrowseable2 CopyTarget
		{
			get
			{
				return this.copyTargetRef == null ? null : this.copyTargetRef.Target as FileBrowseable2;
			}
			set
			{
				this.copyTargetRef = new global::System.WeakReference(value);
			}
		}
		
		/// <summary>
		/// Builds a new target and fills it by CopyTo, so the same precondition applies: Parent
		/// must not be null.
		/// </summary>
		public FileBrowseable2 CreateClone(bool keepSource)
		{
			FileBrowseable2 target =  new FileBrowseable2();
			this.CopyTo(target, keepSource);
			return target;
		}
		
		public void CopyTo(FileBrowseable2 target, bool keepSource)
		{
			base.CopyBaseStateTo(target);
			// Dereferences Parent, so calling this on a row without a parent throws
			// NullReferenceException.
			this.Parent.CopyTo(target, keepSource);
			// These two fields are assigned after the parent's CopyTo, so they hold this row's
			// values whatever that call wrote into the same target.
			target.FileName = this.Key;
			target.ContentUri = this.SecondaryKey;
		}
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(string.Empty);
	}
	/// <summary>
	/// The default ProcessChanges leaves changes and result untouched, so a subclass that does not
	/// override it makes loading behave as if there were no handler.
	/// </summary>
	public abstract class AppDataItemChangeHandler
	{
		
		public virtual void ProcessChanges(FileCustomAppData2 entity, global::System.Data.Linq.EntitySet<FileCustomDataHandler> entities, global::System.Collections.Generic.List<FileCustomDataHandler> changes, ref HandlingResult result)
		{
		}
	}
	/// <summary>
	/// Base for rows keyed by FileId that hang off a KeyedEntityBase parent.
	/// </summary>
	public abstract class DataEntityBase : ScriptibleEntity
	{
		public abstract event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public abstract event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public abstract string FileId
		{
			get;
			set;
		}
		
		public abstract KeyedEntityBase ParentEntry
		{
			get;
		}
		
		/// <summary>
		/// Compares the ids by string value; passing null for other throws.
		/// </summary>
		public bool HasSameId(DataEntityBase other)
		{
			return this.FileId == other.FileId;
		}
		
		/// <summary>
		/// FileId is written through the other entity's setter, so its change events fire.
		/// </summary>
		public virtual void CopyIdTo(DataEntityBase other)
		{
			base.CopyBaseStateTo(other);
			other.FileId = this.FileId;
		}
		
		/// <summary>
		/// Recursion happens only while the node is still marked visited, so a node reached twice,
		/// or through a cycle, is reset once and the walk ends there. visitCount goes back to 0
		/// along with the flag.
		/// </summary>
		public override void ResetVisited()
		{
			if (this.IsVisited)
			{
				this.IsVisited = false;
				this.visitCount = 0;
				foreach ( ScriptibleEntity child in this.Children)
				{
					child.ResetVisited();
				}
			}
		}
	}
	/// <summary>
	/// One row per file in FileCustomAppData, sharing FileID with its FileBrowseable parent as both
	/// primary key and foreign key.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileCustomAppData]")]
	public class FileCustomAppData2 : DataEntityBase, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		private global::System.ComponentModel.PropertyChangingEventHandler propertyChanging;

		private global::System.ComponentModel.PropertyChangedEventHandler propertyChanged;

		private global::System.Data.Linq.EntityRef<FileBrowseable> _parent;

		private string _fileId;

		private global::System.Data.Linq.EntitySet<FileCustomDataHandler> _appDataItems;

		#region Definições de Extensibilidade
    /// <summary>
    /// Reports the new instance to the data context at the end of construction, after AppDataItems
    /// exists.
    /// </summary>
    void OnCreated()
    {
    FileSystemVShellDataContext.NotifyRecord04(this);
    }
    /// <summary>
    /// Same loading pattern as the FileBrowseable hooks: the optional handler collects changed
    /// items, then NotifyRecords10 is called and IsDataInitializing is cleared only when there are
    /// changes.
    /// </summary>
    void OnAppDataItemsLoading(ScriptibleEntity sender, global::System.Data.Linq.EntitySet<FileCustomDataHandler> entities, string setName)
    {

      var changes=new System.Collections.Generic.List<FileCustomDataHandler>();
      HandlingResult result=HandlingResult.UnHandled;
      if(changeHandler!=null)changeHandler.ProcessChanges(this, entities, changes, ref result);
      if(result != HandlingResult.Handled)
      {
      var entry=new System.Collections.Generic.List<FileCustomDataHandler>(entities);
      }
      if(changes.Count > 0)
      {
      bool processed;
      FileSystemVShellDataContext.NotifyRecords10(this, changes, setName, out processed);
      foreach( var child in changes)child.IsDataInitializing = false;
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
		
		/// <summary>
		/// When null, the AppDataItems hook skips straight past the handler and sends no
		/// notification.
		/// </summary>
		public AppDataItemChangeHandler changeHandler = null;
		public object userState = null;
		public bool appDataItemsLoaded = false;
		public bool isMerging = false;
		private ScriptibleEntity[] parentsCache = null;
		private ScriptibleEntity[] childrenCache = null;
		
		public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				global::System.ComponentModel.PropertyChangingEventHandler temp0 =  propertyChanging;
				global::System.ComponentModel.PropertyChangingEventHandler temp1 =  null;
				do
				{
					temp1 = temp0;
					global::System.ComponentModel.PropertyChangingEventHandler temp2 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Combine(temp1, value);
					temp0 = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangingEventHandler>(ref propertyChanging, temp2, temp1);
				}
				while ((object)temp0 != (object)temp1);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangingEventHandler temp0 =  propertyChanging;
				global::System.ComponentModel.PropertyChangingEventHandler temp1 =  null;
				do
				{
					temp1 = temp0;
					global::System.ComponentModel.PropertyChangingEventHandler temp2 = (global::System.ComponentModel.PropertyChangingEventHandler)global::System.Delegate.Remove(temp1, value);
					temp0 = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangingEventHandler>(ref propertyChanging, temp2, temp1);
				}
				while ((object)temp0 != (object)temp1);
			}
		}
		
		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				global::System.ComponentModel.PropertyChangedEventHandler temp0 =  propertyChanged;
				global::System.ComponentModel.PropertyChangedEventHandler temp1 =  null;
				do
				{
					temp1 = temp0;
					global::System.ComponentModel.PropertyChangedEventHandler temp2 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(temp1, value);
					temp0 = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref propertyChanged, temp2, temp1);
				}
				while ((object)temp0 != (object)temp1);
			}
			remove
			{
				global::System.ComponentModel.PropertyChangedEventHandler temp0 =  propertyChanged;
				global::System.ComponentModel.PropertyChangedEventHandler temp1 =  null;
				do
				{
					temp1 = temp0;
					global::System.ComponentModel.PropertyChangedEventHandler temp2 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(temp1, value);
					temp0 = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref propertyChanged, temp2, temp1);
				}
				while ((object)temp0 != (object)temp1);
			}
		}
		
		protected virtual void RaisePropertyChanging()
		{
			if ((this.propertyChanging != null))
			{
				this.propertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if ((this.propertyChanged != null))
			{
				this.propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		public override string EntityKey
		{
			get
			{
				return this.FileId.ToString();
			}
		}
		
		public FileCustomAppData2()
		{
			this._parent = default(global::System.Data.Linq.EntityRef<FileBrowseable>);
			this._appDataItems = new global::System.Data.Linq.EntitySet<FileCustomDataHandler>(new global::System.Action<FileCustomDataHandler>(this.AttachAppDataItem), new global::System.Action<FileCustomDataHandler>(this.DetachAppDataItem));
			OnCreated();
		}
		
		/// <summary>
		/// Primary key column, also the value copied from the parent's Key when Parent is set.
		/// </summary>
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
					this.RaisePropertyChanging();
					this._fileId = value;
					this.RaisePropertyChanged("FileId");
				}
			}
		}
		
		/// <summary>
		/// This row's FileId matches the parent's Key; the setter mirrors FileBrowseable.Parent,
		/// moving the row between parents' CustomAppDataItems sets.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_435721804", Storage="_parent", ThisKey="FileId", OtherKey="Key", IsForeignKey=true)]
		public FileBrowseable Parent
		{
			get
			{
				return this._parent.Entity;
			}
			set
			{
				FileBrowseable temp =  this._parent.Entity;
				if (((temp != value) 
							|| (this._parent.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					if ((temp != null))
					{
						this._parent.Entity = null;
						temp.CustomAppDataItems.Remove(this);
					}
					this._parent.Entity = value;
					if ((value != null))
					{
						value.CustomAppDataItems.Add(this);
						// The field is written directly, so assigning Parent raises only Parent
						// events and no FileId events.
						this._fileId = value.Key;
					}
					else
					{
						this._fileId = default(string);
					}
					this.RaisePropertyChanged("Parent");
				}
			}
		}
		
		public override KeyedEntityBase ParentEntry
		{
			get
			{
				return this.Parent;
			}
		}
		
		/// <summary>
		/// Items whose FileId equals this row's FileId; read lazily through OnAppDataItemsLoading.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__100523230", Storage="_appDataItems", OtherKey="FileId", ThisKey="FileId")]
		public global::System.Data.Linq.EntitySet<FileCustomDataHandler> AppDataItems
		{
			get
			{
				if ((this.appDataItemsLoaded == false))
				{
					this.appDataItemsLoaded = true;
					this.OnAppDataItemsLoading(this, this._appDataItems, "__1857816256");
				}
				return this._appDataItems;
			}
			set
			{
				this._appDataItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Called on Add to the set; the item's DataFile setter links it back to this row.
		/// </summary>
		private void AttachAppDataItem(FileCustomDataHandler entity)
		{
			this.RaisePropertyChanging();
			entity.DataFile = this;
		}
		
		private void DetachAppDataItem(FileCustomDataHandler entity)
		{
			this.RaisePropertyChanging();
			entity.DataFile = null;
		}
		
		/// <summary>
		/// A new set is built on each read, so adding to or removing from the returned set does not
		/// change this row.
		/// </summary>
		public global::System.Data.Linq.EntitySet<DataProcApplication> RelatedTargets
		{
			get
			{
					global::System.Data.Linq.EntitySet<DataProcApplication> targets =  new global::System.Data.Linq.EntitySet<DataProcApplication>();
				if ((this.AppDataItems != null))
				{
					// The null check above has already loaded the set; clearing the flag here
					// makes the getter in the foreach run the loading hook a second time, so every
					// read of this property offers the set to the handler again.
					this.appDataItemsLoaded = false;
					foreach ( FileCustomDataHandler e in this.AppDataItems)
					{
						// Only items that have an Application and are not marked deleted
						// contribute a target.
						if (((e.Application != null) 
									&& (e.IsDeleted == false)))
						{
							targets.Add(e.Application);
						}
					}
				}
				return targets;
			}
		}
		
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this.parentsCache == null))
				{
						global::System.Collections.Generic.List<ScriptibleEntity> temp =  new global::System.Collections.Generic.List<ScriptibleEntity>();
					if ((this.Parent != null))
					{
						temp.Add(this.Parent);
					}
					this.parentsCache = temp.ToArray();
				}
				return this.parentsCache;
			}
			set
			{
				if ((value == null))
				{
					this.parentsCache = null;
				}
			}
		}
		
		/// <summary>
		/// Reading AppDataItems here triggers its loading hook if it has not run yet.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if ((this.childrenCache == null))
				{
						global::System.Collections.Generic.List<ScriptibleEntity> temp =  new global::System.Collections.Generic.List<ScriptibleEntity>();
					foreach ( FileCustomDataHandler e in this.AppDataItems)
					{
						temp.Add(e);
					}
					this.childrenCache = temp.ToArray();
				}
				return this.childrenCache;
			}
			set
			{
				if ((value == null))
				{
					this.childrenCache = null;
				}
			}
		}
		
		public override void DetachFromParents()
		{
			this.Parent = null;
		}
		
		private global::System.WeakReference copyTargetRef = null;
		
		/// <summary>
		/// Same weak-reference pattern as FileBrowseable.CopyTarget: it gives null when the copy
		/// was never set, has been collected, or is not a FileCustomAppData.
		/// </summary>
		public FileCustomAppData CopyTarget
		{
			get
			{
				return this.copyTargetRef == null ? null : this.copyTargetRef.Target as FileCustomAppData;
			}
			set
			{
				this.copyTargetRef = new global::System.WeakReference(value);
			}
		}
		
		public FileCustomAppData CreateClone(bool keepSource)
		{
			FileCustomAppData target =  new FileCustomAppData();
			this.CopyTo(target, keepSource);
			return target;
		}
		
		/// <summary>
		/// Base state and the parent's fields are copied first, and then each app-data item. Parent
		/// must not be null.
		/// </summary>
		public void CopyTo(FileCustomAppData target, bool keepSource)
		{
			base.CopyBaseStateTo(target);
			this.Parent.CopyTo(target, keepSource);
			target.FileName = this.FileId;
			// Loops over a snapshot array, since detaching an entry further down may remove it
			// from this set while the loop runs.
			FileCustomDataHandler[] entries = global::System.Linq.Enumerable.ToArray(this.AppDataItems);
			foreach ( FileCustomDataHandler entry in entries)
			{
				FileCustomDataHandler2 copy;
				// The first visit to an item makes its copy, records it as CopyTarget and marks
				// the item visited; later visits from other parents reuse that copy, so an item
				// shared by several parents ends up as one copy in the target graph.
				if (!entry.IsVisited)
				{
					copy = entry.CreateCopy(keepSource);
					entry.CopyTarget = copy;
					entry.IsVisited = true;
				}
				else
				{
					copy = entry.CopyTarget;
				}
				target.FileCustomDataHandlers.Add(copy);
				// Counts how many parents have copied this item. For example, with two parents and
				// keepSource false, the first copy leaves visitCount at 1, and the second raises
				// it to 2, which equals Parents.Length, so the item is detached. ResetVisited must
				// run before a new copy pass.
				entry.visitCount++;
				if (!keepSource && entry.visitCount == entry.Parents.Length)
				{
					entry.DetachFromParents();
				}
			}
		}
		/// <summary>
		/// Shared, static args object used by RaisePropertyChanging for every change event of this
		/// class.
		/// </summary>
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(string.Empty);
	}
}
