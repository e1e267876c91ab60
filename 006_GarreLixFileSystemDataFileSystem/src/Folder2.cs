/*
 * Maps one row of the FileSys.[Folder] table as a LINQ to SQL entity. Its plain column properties
 * raise change events, while the two link columns behind Path and Description record an UPDATE
 * script for rows that already exist. The child sets are each filled lazily on first read through
 * a shared pattern: the getter sets a per-set flag, lets the observer supply extra records, and
 * passes any it supplied to a static data-context hook. The Parent2 and RootFolder references keep
 * both ends of each association and the matching key column in step. CopyTo builds a Folder graph
 * from this one, reusing copies cached on shared children and, when links are not kept, detaching
 * each child once its last parent has been processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// Name, a string, is the primary key on a UniqueIdentifier column, and every child association
	/// below keys on it, so EntityKey and all child lookups depend on Name being set.
	/// </summary>
	[Table(Name="FileSys.[Folder]")]
	public class Folder2 : FileEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name is sent with every PropertyChanging
		/// event, so handlers learn that something is about to change but not which property.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
		
		

		#region __9_{B88ED95B-B868-457E-8BD4-415A3299DA79}
		
		/// <summary>
		/// Both events override the base FileEntity events, and the two raisers below read these
		/// fields.
		/// </summary>
		public override event PropertyChangingEventHandler PropertyChanging;
		public override event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raised before each tracked change and by every attach and detach callback; with no
		/// subscribers it does nothing.
		/// </summary>
		protected virtual void OnPropertyChanging()
		{
            	if ((this.PropertyChanging != null))
				{
					this.PropertyChanging(this, emptyChangingEventArgs);
				}
		}
		
		/// <summary>
		/// Raised after the new value is stored, with a fresh args object naming the property, e.g.
		/// "Size".
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
            	if ((this.PropertyChanged != null))
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
				}
		}
		
		#endregion
		
		public bool HasChanges
		{
			get { return false; }
		}
			
		/// <summary>
		/// Joins Name and the IsFolder flag with a colon, e.g. Name "abc" with IsFolder true gives
		/// "abc:True"; Name must be non-null here or ToString throws.
		/// </summary>
		public override string EntityKey
		{
			get { return Name.ToString() + ":" + IsFolder.ToString();}
		}
		/// <summary>
		/// Hook consulted by every Load method; while it is null those methods have no records to
		/// add and call no hook.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeHandler observer=null;
		public object tag=null;
                /// <summary>
                /// Each flag records whether the matching collection getter has already run its
                /// Load method; the getter sets it before loading, and only ActiveTargets ever sets
                /// one back to false.
                /// </summary>
                public bool filesLoaded=false;
                public bool otherItemsLoaded=false;
                public bool mappingsLoaded=false;
                public bool reverseMappingsLoaded=false;
                public bool childFoldersLoaded=false;
                public bool ownedItemsLoaded=false;
                public bool hasPendingChanges=false;
                public bool extraItemsLoaded=false;
		/// <summary>
		/// Built on the first read of Parents and reused until Parents is assigned null.
		/// </summary>
		private ScriptibleEntity[] parentsCache = null;
		/// <summary>
		/// Built on the first read of Children and reused until Children is assigned null.
		/// </summary>
		private ScriptibleEntity[] childrenCache = null;
		/// <summary>
		/// Held weakly so a cached copy does not keep that Folder alive; see Copy.
		/// </summary>
		private System.WeakReference copyReference = null;

		#region __2_{4DF3D550-FEEF-4E54-99A1-F7DC64756EFF}
		/// <summary>
		/// Reference to the parent folder; its key is held separately in _Path, and the Parent2
		/// setter keeps the two in step.
		/// </summary>
		private System.Data.Linq.EntityRef<Folder2> _Parent2;
		/// <summary>
		/// Reference to the root folder record; its key is held separately in _Description, and the
		/// RootFolder setter keeps the two in step.
		/// </summary>
		private System.Data.Linq.EntityRef<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRoot> _RootFolder;

		private string _Name;
		
		/// <summary>
		/// Link fields defer loading of the column value; their HasLoadedOrAssignedValue tells the
		/// setters whether a value was present before, which decides whether an update script is
		/// recorded.
		/// </summary>
		private System.Data.Linq.Link<string> _Path;
		
		private System.Data.Linq.Link<string> _Description;
		
		private string _Checksum;
		
		private System.Nullable<bool> _IsHidden;

		private System.Nullable<long> _Size;

		private System.Nullable<long> _CompressedSize;

		private bool _IsFolder;

		private System.Nullable<System.DateTime> _CreatedOn;

		private int _Version;

		private System.Nullable<bool> _IsArchived;

		private System.Nullable<bool> _IsSystem;

		private System.Nullable<bool> _IsTemporary;

		private System.Nullable<bool> _IsEncrypted;

		private System.Nullable<bool> _IsCompressed;

		private System.Nullable<bool> _IsShared;

		private System.Nullable<bool> _IsLocked;

		private System.Nullable<bool> _IsVisible;

		private System.Nullable<bool> _IsExecutable;

		private System.Nullable<bool> _IsReadOnly;

		private System.Nullable<bool> _IsBackedUp;

		private System.Nullable<bool> _IsIndexed;

		private System.Nullable<bool> _IsShortcut;

		private System.Nullable<bool> _IsPinned;

		private System.Nullable<System.DateTime> _ModifiedOn;

		private System.Nullable<long> _AllocatedSize;

		private System.Nullable<System.DateTime> _AccessedOn;

		private System.Nullable<System.DateTime> _DeletedOn;
		/// <summary>
		/// Each set is built in the constructor with attach and detach callbacks that run when a
		/// record is added to or removed from it.
		/// </summary>
		private EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupStore> _Files;

		private EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.ShareRecord> _OtherItems;

		private EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionRecord> _Mappings;

		/// <summary>
		/// Holds PermissionRecord entries like _Mappings, but the ReverseMappings property carries
		/// no association attribute and its callbacks set no back-reference.
		/// </summary>
		private EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionRecord> _ReverseMappings;

		private EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.Folder2> _ChildFolders;

		private EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.NoteRecord> _OwnedItems;

		private EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNote> _ExtraItems;
		
		/// <summary>
		/// Runs last in the constructor, after every set and reference is initialised, and passes
		/// this new object to a static data-context hook.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType19Single(this);
		}

		/// <summary>
		/// Doubles every single quote so a value can sit inside an N'...' literal, e.g. a'b becomes
		/// a''b; null passes through as null.
		/// </summary>
		private static string EscapeSql(string text)
		{
			return text == null ? null : text.Replace("'", "''");
		}

		/// <summary>
		/// Pattern shared by all seven Load methods: start with an empty list and an UnHandled
		/// result, let the observer see the current set and append records to the list, then, only
		/// when the list is non-empty, hand it with the getter's key to a static context hook and
		/// clear IsDataInitializing on each listed record.
		/// </summary>
		private void LoadFiles(ScriptibleEntity sender, System.Data.Linq.EntitySet<FileBackupStore> entities, string specialName)
		{
			List<FileBackupStore> addList = new List<FileBackupStore>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.observer != null)
			{
				// The observer receives this folder, the set itself, the list to fill and the
				// result by reference; whatever it appends to addList is what gets passed on
				// below.
				this.observer.ProcessEntries(this, entities, addList, ref result);
			}
			if (!(result == HandlingResult.Handled))
			{
				List<FileBackupStore> exceptList = new List<FileBackupStore>(entities);
			}
			// With no observer, or nothing appended, the hook is not called at all.
			if ((addList.Count > 0))
			{
				bool resultBoolean = false;
				// The hook receives this folder, the new records and the key passed in by the
				// getter, e.g. "_243820235" for Files.
				FileSystemVShellDataContext.RaiseRuleBatch(this, addList, specialName, out resultBoolean);
				foreach (var entity in addList)
				{
					// Cleared only after the hook returns, so the records stay marked as
					// initialising while the hook runs.
					entity.IsDataInitializing = false;
				}
			}
		}

		/// <summary>
		/// Same pattern as LoadFiles, asking the observer through ProcessRelations and handing the
		/// list to NotifyRecords20.
		/// </summary>
		private void LoadOtherItems(ScriptibleEntity sender, System.Data.Linq.EntitySet<ShareRecord> entities, string specialName)
		{
			List<ShareRecord> addList = new List<ShareRecord>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.observer != null)
			{
				this.observer.ProcessRelations(this, entities, addList, ref result);
			}
			if (!(result == HandlingResult.Handled))
			{
				List<ShareRecord> exceptList = new List<ShareRecord>(entities);
			}
			if ((addList.Count > 0))
			{
				bool resultBoolean = false;
				FileSystemVShellDataContext.NotifyRecords20(this, addList, specialName, out resultBoolean);
				foreach (var entity in addList)
				{
					entity.IsDataInitializing = false;
				}
			}
		}

		/// <summary>
		/// Same pattern, asking through ProcessMirrors; LoadReverseMappings hands its list to the
		/// same RaiseRecordType03List hook.
		/// </summary>
		private void LoadMappings(ScriptibleEntity sender, System.Data.Linq.EntitySet<PermissionRecord> entities, string specialName)
		{
			List<PermissionRecord> addList = new List<PermissionRecord>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.observer != null)
			{
				this.observer.ProcessMirrors(this, entities, addList, ref result);
			}
			if (!(result == HandlingResult.Handled))
			{
				List<PermissionRecord> exceptList = new List<PermissionRecord>(entities);
			}
			if ((addList.Count > 0))
			{
				bool resultBoolean = false;
				FileSystemVShellDataContext.RaiseRecordType03List(this, addList, specialName, out resultBoolean);
				foreach (var entity in addList)
				{
					entity.IsDataInitializing = false;
				}
			}
		}

		/// <summary>
		/// Same pattern as LoadMappings, but asks the observer through ProcessLinks.
		/// </summary>
		private void LoadReverseMappings(ScriptibleEntity sender, System.Data.Linq.EntitySet<PermissionRecord> entities, string specialName)
		{
			List<PermissionRecord> addList = new List<PermissionRecord>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.observer != null)
			{
				this.observer.ProcessLinks(this, entities, addList, ref result);
			}
			if (!(result == HandlingResult.Handled))
			{
				List<PermissionRecord> exceptList = new List<PermissionRecord>(entities);
			}
			if ((addList.Count > 0))
			{
				bool resultBoolean = false;
				FileSystemVShellDataContext.RaiseRecordType03List(this, addList, specialName, out resultBoolean);
				foreach (var entity in addList)
				{
					entity.IsDataInitializing = false;
				}
			}
		}

		/// <summary>
		/// Same pattern for child folders, asking the observer through ProcessItems.
		/// </summary>
		private void LoadChildFolders(ScriptibleEntity sender, System.Data.Linq.EntitySet<Folder2> entities, string specialName)
		{
			List<Folder2> addList = new List<Folder2>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.observer != null)
			{
				this.observer.ProcessItems(this, entities, addList, ref result);
			}
			if (!(result == HandlingResult.Handled))
			{
				List<Folder2> exceptList = new List<Folder2>(entities);
			}
			if ((addList.Count > 0))
			{
				bool resultBoolean = false;
				FileSystemVShellDataContext.RaiseRecordType19List(this, addList, specialName, out resultBoolean);
				foreach (var entity in addList)
				{
					entity.IsDataInitializing = false;
				}
			}
		}

		/// <summary>
		/// Same pattern for notes, asking through ProcessIEItems; ActiveTargets can make it run
		/// again on each read.
		/// </summary>
		private void LoadOwnedItems(ScriptibleEntity sender, System.Data.Linq.EntitySet<NoteRecord> entities, string specialName)
		{
			List<NoteRecord> addList = new List<NoteRecord>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.observer != null)
			{
				this.observer.ProcessIEItems(this, entities, addList, ref result);
			}
			if (!(result == HandlingResult.Handled))
			{
				List<NoteRecord> exceptList = new List<NoteRecord>(entities);
			}
			if ((addList.Count > 0))
			{
				bool resultBoolean = false;
				FileSystemVShellDataContext.RaiseRecordType29List(this, addList, specialName, out resultBoolean);
				foreach (var entity in addList)
				{
					entity.IsDataInitializing = false;
				}
			}
		}

		/// <summary>
		/// Same pattern for folder notes, asking through ProcessTargets.
		/// </summary>
		private void LoadExtraItems(ScriptibleEntity sender, System.Data.Linq.EntitySet<FolderNote> entities, string specialName)
		{
			List<FolderNote> addList = new List<FolderNote>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.observer != null)
			{
				this.observer.ProcessTargets(this, entities, addList, ref result);
			}
			if (!(result == HandlingResult.Handled))
			{
				List<FolderNote> exceptList = new List<FolderNote>(entities);
			}
			if ((addList.Count > 0))
			{
				bool resultBoolean = false;
				FileSystemVShellDataContext.RaiseRecordType31List(this, addList, specialName, out resultBoolean);
				foreach (var entity in addList)
				{
					entity.IsDataInitializing = false;
				}
			}
		}
		
		/// <summary>
		/// References start empty, and each set is wired to its attach and detach callbacks before
		/// OnCreated runs, so the creation hook already sees usable sets.
		/// </summary>
		public Folder2()
		{
			_Parent2 = default(EntityRef<Folder2>);
			_RootFolder = default(EntityRef<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRoot>);
			_Files = new EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupStore>(attach_Files, detach_Files);
			_OtherItems = new EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.ShareRecord>(attach_OtherItems, detach_OtherItems);
			_Mappings = new EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionRecord>(attach_Mappings, detach_Mappings);
			_ReverseMappings = new EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionRecord>(attach_ReverseMappings, detach_ReverseMappings);
			_ChildFolders = new EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.Folder2>(attach_ChildFolders, detach_ChildFolders);
			_OwnedItems = new EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.NoteRecord>(attach_OwnedItems, detach_OwnedItems);
			_ExtraItems = new EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNote>(attach_ExtraItems, detach_ExtraItems);
			OnCreated();
		}
		

		/// <summary>
		/// Primary key column [FolderID]; assigning an equal string raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true, Name="[FolderID]", CanBeNull=false)]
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

		/// <summary>
		/// Column [ParentID], the parent folder's key. Unlike the plain columns, this setter raises
		/// no change events; for rows that already exist it records an SQL script instead.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Path", DbType="UniqueIdentifier NULL", Name="[ParentID]", UpdateCheck=UpdateCheck.WhenChanged)]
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
					// A script is recorded only when a value had already been loaded or assigned
					// and the entity is persisted. Example: value "x" on Name "y" gives Update
					// [FileSys].[Folder] Set ParentID=N'x' Where FolderID=N'y' (with CRLF breaks),
					// and null gives Set ParentID=NULL.
					if ((this._Path.HasLoadedOrAssignedValue && this.IsPersisted))
					{
						string sql = ("\r\nUpdate [FileSys].[Folder] Set ParentID=" + ((value != null) ? ("N\'" + EscapeSql(value.ToString()) + "\'") : "NULL"
							) + ("\r\nWhere FolderID=N\'" + (EscapeSql(this.Name) + "\'\r\n")));
						// The key is fixed, so repeated changes replace the stored script and only
						// the latest value is kept; the entity is added to the shared AllEntities
						// list once.
						if (this.sqlScripts.ContainsKey("__909894591")) this.sqlScripts["__909894591"] = sql; else this.sqlScripts.Add("__909894591", sql);
						if (!ScriptibleEntity.AllEntities.Contains(this)) ScriptibleEntity.AllEntities.Add(this);
					}
					// Stored after the script is built, so the comparison above used the old
					// value.
					this._Path.Value = value;
				}
			}
		}

		/// <summary>
		/// Column [RootID], the root record's key; the same script recording as Path, under its own
		/// fixed key, so the two scripts never replace each other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="UniqueIdentifier NULL", Name="[RootID]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Description
		{
			get
			{
				return this._Description.Value;
			}
			set
			{
				if ((this._Description.Value != value))
				{
					if ((this._Description.HasLoadedOrAssignedValue && this.IsPersisted))
					{
						string sql = ("\r\nUpdate [FileSys].[Folder] Set RootID=" + ((value != null) ? ("N\'" + EscapeSql(value.ToString()) + "\'") : "NULL"
							) + ("\r\nWhere FolderID=N\'" + (EscapeSql(this.Name) + "\'\r\n")));
						if (this.sqlScripts.ContainsKey("_709220720")) this.sqlScripts["_709220720"] = sql; else this.sqlScripts.Add("_709220720", sql);
						if (!ScriptibleEntity.AllEntities.Contains(this)) ScriptibleEntity.AllEntities.Add(this);
					}
					this._Description.Value = value;
				}
			}
		}

		/// <summary>
		/// Column [FolderName], NVarChar(100) NOT NULL: the column holds at most 100 characters and
		/// no null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Checksum", DbType="NVarChar(100) NOT NULL", Name="[FolderName]", UpdateCheck=UpdateCheck.WhenChanged)]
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
					this.OnPropertyChanging();
					this._Checksum = value;
					this.OnPropertyChanged("Checksum");
				}
			}
		}

		/// <summary>
		/// Like every plain column: the nullable comparison treats null, false and true as three
		/// distinct values, so changing null to false raises both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsHidden", DbType="Bit NULL", Name="[IsBackupRoot]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsHidden
		{
			get
			{
				return this._IsHidden;
			}
			set
			{
				if ((this._IsHidden != value))
				{
					this.OnPropertyChanging();
					this._IsHidden = value;
					this.OnPropertyChanged("IsHidden");
				}
			}
		}

		/// <summary>
		/// Column [BytesUnder]; null and 0 count as different values, so moving between them raises
		/// events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Size", DbType="BigInt NULL", Name="[BytesUnder]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<long> Size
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

		/// <summary>
		/// Column [TotalBytes] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompressedSize", DbType="BigInt NULL", Name="[TotalBytes]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<long> CompressedSize
		{
			get
			{
				return this._CompressedSize;
			}
			set
			{
				if ((this._CompressedSize != value))
				{
					this.OnPropertyChanging();
					this._CompressedSize = value;
					this.OnPropertyChanged("CompressedSize");
				}
			}
		}

		/// <summary>
		/// Non-nullable flag on column [FolderExists]; it is half of EntityKey, so changing it
		/// changes the key string.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsFolder", DbType="Bit NOT NULL", Name="[FolderExists]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsFolder
		{
			get
			{
				return this._IsFolder;
			}
			set
			{
				if ((this._IsFolder != value))
				{
					this.OnPropertyChanging();
					this._IsFolder = value;
					this.OnPropertyChanged("IsFolder");
				}
			}
		}

		/// <summary>
		/// Column [CreateTime] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedOn", DbType="DateTime NULL", Name="[CreateTime]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<System.DateTime> CreatedOn
		{
			get
			{
				return this._CreatedOn;
			}
			set
			{
				if ((this._CreatedOn != value))
				{
					this.OnPropertyChanging();
					this._CreatedOn = value;
					this.OnPropertyChanged("CreatedOn");
				}
			}
		}

		/// <summary>
		/// Int NOT NULL column [VisitPriority]; a new instance starts at 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Version", DbType="Int NOT NULL", Name="[VisitPriority]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override int Version
		{
			get
			{
				return this._Version;
			}
			set
			{
				if ((this._Version != value))
				{
					this.OnPropertyChanging();
					this._Version = value;
					this.OnPropertyChanged("Version");
				}
			}
		}

		/// <summary>
		/// Column [IsArchive] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsArchived", DbType="Bit NULL", Name="[IsArchive]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsArchived
		{
			get
			{
				return this._IsArchived;
			}
			set
			{
				if ((this._IsArchived != value))
				{
					this.OnPropertyChanging();
					this._IsArchived = value;
					this.OnPropertyChanged("IsArchived");
				}
			}
		}

		/// <summary>
		/// Column [IsCompressed] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsSystem", DbType="Bit NULL", Name="[IsCompressed]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsSystem
		{
			get
			{
				return this._IsSystem;
			}
			set
			{
				if ((this._IsSystem != value))
				{
					this.OnPropertyChanging();
					this._IsSystem = value;
					this.OnPropertyChanged("IsSystem");
				}
			}
		}

		/// <summary>
		/// Column [IsDevice] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsTemporary", DbType="Bit NULL", Name="[IsDevice]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsTemporary
		{
			get
			{
				return this._IsTemporary;
			}
			set
			{
				if ((this._IsTemporary != value))
				{
					this.OnPropertyChanging();
					this._IsTemporary = value;
					this.OnPropertyChanged("IsTemporary");
				}
			}
		}

		/// <summary>
		/// Column [IsDirectory] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsEncrypted", DbType="Bit NULL", Name="[IsDirectory]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsEncrypted
		{
			get
			{
				return this._IsEncrypted;
			}
			set
			{
				if ((this._IsEncrypted != value))
				{
					this.OnPropertyChanging();
					this._IsEncrypted = value;
					this.OnPropertyChanged("IsEncrypted");
				}
			}
		}

		/// <summary>
		/// Column [IsEncrypted] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsCompressed", DbType="Bit NULL", Name="[IsEncrypted]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsCompressed
		{
			get
			{
				return this._IsCompressed;
			}
			set
			{
				if ((this._IsCompressed != value))
				{
					this.OnPropertyChanging();
					this._IsCompressed = value;
					this.OnPropertyChanged("IsCompressed");
				}
			}
		}

		/// <summary>
		/// Column [IsHidden] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsShared", DbType="Bit NULL", Name="[IsHidden]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsShared
		{
			get
			{
				return this._IsShared;
			}
			set
			{
				if ((this._IsShared != value))
				{
					this.OnPropertyChanging();
					this._IsShared = value;
					this.OnPropertyChanged("IsShared");
				}
			}
		}

		/// <summary>
		/// Column [IsNormal] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsLocked", DbType="Bit NULL", Name="[IsNormal]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsLocked
		{
			get
			{
				return this._IsLocked;
			}
			set
			{
				if ((this._IsLocked != value))
				{
					this.OnPropertyChanging();
					this._IsLocked = value;
					this.OnPropertyChanged("IsLocked");
				}
			}
		}

		/// <summary>
		/// Column [IsNotContentIndexed] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsVisible", DbType="Bit NULL", Name="[IsNotContentIndexed]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsVisible
		{
			get
			{
				return this._IsVisible;
			}
			set
			{
				if ((this._IsVisible != value))
				{
					this.OnPropertyChanging();
					this._IsVisible = value;
					this.OnPropertyChanged("IsVisible");
				}
			}
		}

		/// <summary>
		/// Column [IsOffline] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsExecutable", DbType="Bit NULL", Name="[IsOffline]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsExecutable
		{
			get
			{
				return this._IsExecutable;
			}
			set
			{
				if ((this._IsExecutable != value))
				{
					this.OnPropertyChanging();
					this._IsExecutable = value;
					this.OnPropertyChanged("IsExecutable");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsReadOnly", DbType="Bit NULL", Name="[IsReadOnly]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsReadOnly
		{
			get
			{
				return this._IsReadOnly;
			}
			set
			{
				if ((this._IsReadOnly != value))
				{
					this.OnPropertyChanging();
					this._IsReadOnly = value;
					this.OnPropertyChanged("IsReadOnly");
				}
			}
		}

		/// <summary>
		/// Column [IsReparsePoint] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsBackedUp", DbType="Bit NULL", Name="[IsReparsePoint]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsBackedUp
		{
			get
			{
				return this._IsBackedUp;
			}
			set
			{
				if ((this._IsBackedUp != value))
				{
					this.OnPropertyChanging();
					this._IsBackedUp = value;
					this.OnPropertyChanged("IsBackedUp");
				}
			}
		}

		/// <summary>
		/// Column [IsSparseFile] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsIndexed", DbType="Bit NULL", Name="[IsSparseFile]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsIndexed
		{
			get
			{
				return this._IsIndexed;
			}
			set
			{
				if ((this._IsIndexed != value))
				{
					this.OnPropertyChanging();
					this._IsIndexed = value;
					this.OnPropertyChanged("IsIndexed");
				}
			}
		}

		/// <summary>
		/// Column [IsSystem] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsShortcut", DbType="Bit NULL", Name="[IsSystem]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsShortcut
		{
			get
			{
				return this._IsShortcut;
			}
			set
			{
				if ((this._IsShortcut != value))
				{
					this.OnPropertyChanging();
					this._IsShortcut = value;
					this.OnPropertyChanged("IsShortcut");
				}
			}
		}

		/// <summary>
		/// Column [IsTemporary] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsPinned", DbType="Bit NULL", Name="[IsTemporary]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> IsPinned
		{
			get
			{
				return this._IsPinned;
			}
			set
			{
				if ((this._IsPinned != value))
				{
					this.OnPropertyChanging();
					this._IsPinned = value;
					this.OnPropertyChanged("IsPinned");
				}
			}
		}

		/// <summary>
		/// Column [LastAccess] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ModifiedOn", DbType="DateTime NULL", Name="[LastAccess]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<System.DateTime> ModifiedOn
		{
			get
			{
				return this._ModifiedOn;
			}
			set
			{
				if ((this._ModifiedOn != value))
				{
					this.OnPropertyChanging();
					this._ModifiedOn = value;
					this.OnPropertyChanged("ModifiedOn");
				}
			}
		}

		/// <summary>
		/// BigInt column [LastStay] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AllocatedSize", DbType="BigInt NULL", Name="[LastStay]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<long> AllocatedSize
		{
			get
			{
				return this._AllocatedSize;
			}
			set
			{
				if ((this._AllocatedSize != value))
				{
					this.OnPropertyChanging();
					this._AllocatedSize = value;
					this.OnPropertyChanged("AllocatedSize");
				}
			}
		}

		/// <summary>
		/// Column [LastVisit] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccessedOn", DbType="DateTime NULL", Name="[LastVisit]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<System.DateTime> AccessedOn
		{
			get
			{
				return this._AccessedOn;
			}
			set
			{
				if ((this._AccessedOn != value))
				{
					this.OnPropertyChanging();
					this._AccessedOn = value;
					this.OnPropertyChanged("AccessedOn");
				}
			}
		}

		/// <summary>
		/// Column [LastWrite] in SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeletedOn", DbType="DateTime NULL", Name="[LastWrite]", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<System.DateTime> DeletedOn
		{
			get
			{
				return this._DeletedOn;
			}
			set
			{
				if ((this._DeletedOn != value))
				{
					this.OnPropertyChanging();
					this._DeletedOn = value;
					this.OnPropertyChanged("DeletedOn");
				}
			}
		}

		/// <summary>
		/// Foreign key from Path to the parent's Name. The setter unlinks from the old parent
		/// before linking the new one and writes the link field directly, so changing Path this way
		/// records no SQL script.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__228282320", Storage="_Parent2", ThisKey="Path", OtherKey="Name", IsForeignKey=true)]
		public GarreLix.FileSystem.Data.FileSystemVShellDB.Folder2 Parent2
		{
			get
			{
				return this._Parent2.Entity;
			}
			set
			{
				GarreLix.FileSystem.Data.FileSystemVShellDB.Folder2 previousValue = this._Parent2.Entity;
				if ((previousValue != value))
				{
					this.OnPropertyChanging();
					if ((previousValue != null))
					{
						// Cleared before Remove, so when removal runs detach_ChildFolders and that
						// sets Parent2 to null again, previousValue is already null and the inner
						// call does nothing.
						this._Parent2.Entity = null;
						previousValue.ChildFolders.Remove(this);
					}
					this._Parent2.Entity = value;
					if ((value != null))
					{
						// Reading ChildFolders runs the parent's lazy load the first time. Add
						// runs attach_ChildFolders, which sets Parent2 to this same value; because
						// _Parent2 already holds it, that inner call sees no change.
						value.ChildFolders.Add(this);
						this._Path.Value = value.Name;
					}
					else
					{
						this._Path.Value = default(string);
					}
					this.OnPropertyChanged("Parent2");
				}
			}
		}

		/// <summary>
		/// Exposes Parent2 through the base type.
		/// </summary>
		public override FileEntity Parent
		{
                    get { return Parent2; }
		}

		/// <summary>
		/// Same two-sided update as Parent2, against the root's Notes set, with Description taking
		/// the root's EntryId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1716011570", Storage="_RootFolder", ThisKey="Description", OtherKey="EntryId", IsForeignKey=true)]
		public GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRoot RootFolder
		{
			get
			{
				return this._RootFolder.Entity;
			}
			set
			{
				GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRoot previousValue = this._RootFolder.Entity;
				if ((previousValue != value))
				{
					this.OnPropertyChanging();
					if ((previousValue != null))
					{
						this._RootFolder.Entity = null;
						previousValue.Notes.Remove(this);
					}
					this._RootFolder.Entity = value;
					if ((value != null))
					{
						value.Notes.Add(this);
						this._Description.Value = value.EntryId;
					}
					else
					{
						this._Description.Value = default(string);
					}
					this.OnPropertyChanged("RootFolder");
				}
			}
		}

		/// <summary>
		/// Exposes RootFolder through the base type.
		/// </summary>
		public override FileEntryBase ParentFolder
		{
			get
			{
				return this.RootFolder;
			}
		}
		
		/// <summary>
		/// The first read runs LoadFiles once. The flag is set beforehand, so a read of Files from
		/// inside the load gets the set without loading again.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1804872879", Storage="_Files", ThisKey="Name", OtherKey="StoreName")]
		public EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupStore> Files
		{
			get
			{
                    if (!this.filesLoaded)
                    {
                        this.filesLoaded=true;
                       this.LoadFiles(this, this._Files,"_243820235");
                    }
				return this._Files;
			}
			set
			{
				this._Files.Assign(value);
			}
		}
		
		/// <summary>
		/// Run by the set when a record is added; points the record's Folder at this folder.
		/// </summary>
		private void attach_Files(GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupStore entity)
		{
			this.OnPropertyChanging();
			entity.Folder = this;
		}
		
		/// <summary>
		/// Run by the set when a record is removed; clears the record's Folder.
		/// </summary>
		private void detach_Files(GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupStore entity)
		{
			this.OnPropertyChanging();
			entity.Folder = null;
		}
		
		/// <summary>
		/// Share records whose Folder key equals this Name; their back-reference is named File.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__257810259", Storage="_OtherItems", ThisKey="Name", OtherKey="Folder")]
		public EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.ShareRecord> OtherItems
		{
			get
			{
                    if (!this.otherItemsLoaded)
                    {
                        this.otherItemsLoaded=true;
                       this.LoadOtherItems(this, this._OtherItems,"_1495206089");
                    }
				return this._OtherItems;
			}
			set
			{
				this._OtherItems.Assign(value);
			}
		}
		
		private void attach_OtherItems(GarreLix.FileSystem.Data.FileSystemVShellDB.ShareRecord entity)
		{
			this.OnPropertyChanging();
			entity.File = this;
		}
		
		private void detach_OtherItems(GarreLix.FileSystem.Data.FileSystemVShellDB.ShareRecord entity)
		{
			this.OnPropertyChanging();
			entity.File = null;
		}
		
		/// <summary>
		/// Permission records whose FilePath equals this Name; their back-reference is named
		/// Directory.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_569886764", Storage="_Mappings", ThisKey="Name", OtherKey="FilePath")]
		public EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionRecord> Mappings
		{
			get
			{
                    if (!this.mappingsLoaded)
                    {
                        this.mappingsLoaded=true;
                       this.LoadMappings(this, this._Mappings,"_934740415");
                    }
				return this._Mappings;
			}
			set
			{
				this._Mappings.Assign(value);
			}
		}
		
		private void attach_Mappings(GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionRecord entity)
		{
			this.OnPropertyChanging();
			entity.Directory = this;
		}
		
		private void detach_Mappings(GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionRecord entity)
		{
			this.OnPropertyChanging();
			entity.Directory = null;
		}
		
		/// <summary>
		/// Loaded lazily like the others, but with no association attribute LINQ to SQL does not
		/// fill it from the database; it holds only what is added to it.
		/// </summary>
		public EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionRecord> ReverseMappings
		{
			get
			{
                    if (!this.reverseMappingsLoaded)
                    {
                        this.reverseMappingsLoaded=true;
                       this.LoadReverseMappings(this, this._ReverseMappings,"__1219775200");
                    }
                    return this._ReverseMappings;
			}
			set
			{
                   this._ReverseMappings.Assign(value);
			}
		}
		
		/// <summary>
		/// Raises only PropertyChanging; the added record gets no back-reference.
		/// </summary>
		private void attach_ReverseMappings(GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionRecord entity)
		{
			this.OnPropertyChanging();
		}
		
		private void detach_ReverseMappings(GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionRecord entity)
		{
			this.OnPropertyChanging();
		}
		
		/// <summary>
		/// The folders whose Path equals this Name.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_405848790", Storage="_ChildFolders", ThisKey="Name", OtherKey="Path")]
		public EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.Folder2> ChildFolders
		{
			get
			{
				if ((this.childFoldersLoaded == false))
				{
					this.childFoldersLoaded = true;
					this.LoadChildFolders(this, this._ChildFolders,"__963080342");
				}
                    return this._ChildFolders;
			}
			set
			{
				this._ChildFolders.Assign(value);
			}
		}
		
		/// <summary>
		/// Setting Parent2 on the child also sets the child's Path to this Name and takes it out of
		/// any former parent's set.
		/// </summary>
		private void attach_ChildFolders(GarreLix.FileSystem.Data.FileSystemVShellDB.Folder2 entity)
		{
			this.OnPropertyChanging();
			entity.Parent2 = this;
		}
		
		private void detach_ChildFolders(GarreLix.FileSystem.Data.FileSystemVShellDB.Folder2 entity)
		{
			this.OnPropertyChanging();
			entity.Parent2 = null;
		}
		
		/// <summary>
		/// Note records whose FolderId equals this Name; their back-reference is ParentFolder2.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_927150860", Storage="_OwnedItems", ThisKey="Name", OtherKey="FolderId")]
		public EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.NoteRecord> OwnedItems
		{
			get
			{
				if ((this.ownedItemsLoaded == false))
				{
					this.ownedItemsLoaded = true;
					this.LoadOwnedItems(this, this._OwnedItems,"__485461617");
				}
				return this._OwnedItems;
			}
			set
			{
				this._OwnedItems.Assign(value);
			}
		}
		
		private void attach_OwnedItems(GarreLix.FileSystem.Data.FileSystemVShellDB.NoteRecord entity)
		{
			this.OnPropertyChanging();
			entity.ParentFolder2 = this;
		}
		
		private void detach_OwnedItems(GarreLix.FileSystem.Data.FileSystemVShellDB.NoteRecord entity)
		{
			this.OnPropertyChanging();
			entity.ParentFolder2 = null;
		}
		
		/// <summary>
		/// Builds a new, unattached set on every read, so adding to the result changes nothing on
		/// this folder.
		/// </summary>
		public EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2> ActiveTargets
		{
			get
			{
				var query=new EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2>();
				if (this.OwnedItems != null)
				{
					// The null check above already read OwnedItems, loading it if needed;
					// resetting the flag makes the foreach read run LoadOwnedItems again, leaving
					// the flag true afterwards.
					this.ownedItemsLoaded=false;
					foreach (var entity in this.OwnedItems)
					{
						// Only notes with an owner entry that are not marked deleted contribute
						// that owner.
						if (entity.OwnerEntry != null && entity.IsDeleted == false)
							query.Add(entity.OwnerEntry);
					}
				}
				return query;
			}
		}

		/// <summary>
		/// Folder notes whose FolderId equals this Name; their back-reference is Folder.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__258067918", Storage="_ExtraItems", ThisKey="Name", OtherKey="FolderId")]
		public EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNote> ExtraItems
		{
			get
			{
                    if (!this.extraItemsLoaded)
                    {
                       this.extraItemsLoaded=true;
                       this.LoadExtraItems(this, this._ExtraItems,"__1803334596");
                    }
                    return this._ExtraItems;
			}
			set
			{
				this._ExtraItems.Assign(value);
			}
		}
		
		private void attach_ExtraItems(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNote entity)
		{
			this.OnPropertyChanging();
			entity.Folder = this;
		}
		
		private void detach_ExtraItems(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNote entity)
		{
			this.OnPropertyChanging();
			entity.Folder = null;
		}
		
		#endregion
		

		/// <summary>
		/// Returns null when never set or once the referenced Folder has been collected; each
		/// assignment, even of null, replaces the weak reference.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.Folder Copy
		{
			get
			{
				return copyReference==null?null:copyReference.Target as GarreLix.FileSystem.Data.FileSystemVShellDB.Folder;
			}
			set
			{
                    copyReference = new WeakReference(value);
			}
		}

		/// <summary>
		/// Makes a new Folder and fills it through CopyTo. Visit flags and cached copies stay set
		/// on the child records afterwards, so a later copy reuses those cached child copies.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.Folder CreateCopy(bool keepLinks)
		{
			GarreLix.FileSystem.Data.FileSystemVShellDB.Folder copy=new GarreLix.FileSystem.Data.FileSystemVShellDB.Folder();
			CopyTo(copy,keepLinks);
			return copy;
		}

		/// <summary>
		/// Copies base state first, then each column value, then the child sets in the same order
		/// as Children.
		/// </summary>
		public void CopyTo(Folder target,bool keepLinks)
		{
            CopyBaseStateTo(target);
			target.Name = Name;
			target.Path = Path;
			target.Description = Description;
			target.Checksum = Checksum;
			target.IsHidden = IsHidden;
			target.Size = Size;
			target.CompressedSize = CompressedSize;
			target.IsFolder = IsFolder;
			target.CreatedOn = CreatedOn;
			target.Version = Version;
			target.IsArchived = IsArchived;
			target.IsSystem = IsSystem;
			target.IsTemporary = IsTemporary;
			target.IsEncrypted = IsEncrypted;
			target.IsCompressed = IsCompressed;
			target.IsShared = IsShared;
			target.IsLocked = IsLocked;
			target.IsVisible = IsVisible;
			target.IsExecutable = IsExecutable;
			target.IsReadOnly = IsReadOnly;
			target.IsBackedUp = IsBackedUp;
			target.IsIndexed = IsIndexed;
			target.IsShortcut = IsShortcut;
			target.IsPinned = IsPinned;
			target.ModifiedOn = ModifiedOn;
			target.AllocatedSize = AllocatedSize;
			target.AccessedOn = AccessedOn;
			target.DeletedOn = DeletedOn;
			// ToArray runs the lazy load and takes a snapshot, so detaching records from this
			// folder during the loop cannot disturb the enumeration.
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupStore[] files=Files.ToArray();
			foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupStore file in files)
			{
				GarreLix.FileSystem.Data.FileSystemVShellDB.FileBackupStore2 fileCopy;
				// IsVisited memoises the copy on the source record: the first parent to reach it
				// creates and caches the copy, and later parents add that same copy, so a record
				// shared by several folders is copied once.
				if (file.IsVisited==false)
				{
					fileCopy = file.CreateCopy(keepLinks);
					file.Copy = fileCopy;
					file.IsVisited = true;
				}
				else
					fileCopy = file.Copy;
				target.FileBackupStores.Add(fileCopy);
				file.visitCount++;
				// visitCount counts the parents that have processed the record; when links are not
				// kept and it reaches Parents.Length, the record is detached. Example: with two
				// parents, the first visit copies it (count 1) and the second reuses the copy and
				// detaches it (count 2 == 2).
				if (keepLinks == false && file.visitCount == file.Parents.Length)
					file.DetachFromParents();
			}
			GarreLix.FileSystem.Data.FileSystemVShellDB.ShareRecord[] otherItems=OtherItems.ToArray();
			foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.ShareRecord otherItem in otherItems)
			{
				GarreLix.FileSystem.Data.FileSystemVShellDB.FileDataFeedAgent otherItemCopy;
				if (otherItem.IsVisited==false)
				{
					// For share records the cached copy lives in Owner.
					otherItemCopy = otherItem.CreateCopy(keepLinks);
					otherItem.Owner = otherItemCopy;
					otherItem.IsVisited = true;
				}
				else
					otherItemCopy = otherItem.Owner;
				target.FileDataFeedAgents.Add(otherItemCopy);
				otherItem.visitCount++;
				if (keepLinks == false && otherItem.visitCount == otherItem.Parents.Length)
					otherItem.DetachFromParents();
			}
			GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionRecord[] mappings=Mappings.ToArray();
			foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionRecord mapping in mappings)
			{
				GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode mappingCopy;
				if (mapping.IsVisited==false)
				{
					// For permission records the cached copy lives in CopyCache.
					mappingCopy = mapping.CreateCopy(keepLinks);
					mapping.CopyCache = mappingCopy;
					mapping.IsVisited = true;
				}
				else
					mappingCopy = mapping.CopyCache;
				target.FileNodes.Add(mappingCopy);
				mapping.visitCount++;
				if (keepLinks == false && mapping.visitCount == mapping.Parents.Length)
					mapping.DetachFromParents();
			}
			GarreLix.FileSystem.Data.FileSystemVShellDB.Folder2[] childFolders=ChildFolders.ToArray();
			foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.Folder2 childFolder in childFolders)
			{
				GarreLix.FileSystem.Data.FileSystemVShellDB.Folder childFolderCopy;
				if (childFolder.IsVisited==false)
				{
					// A child folder's CreateCopy runs CopyTo on its own children, so the whole
					// subtree is copied depth-first.
					childFolderCopy = childFolder.CreateCopy(keepLinks);
					childFolder.Copy = childFolderCopy;
					childFolder.IsVisited = true;
				}
				else
					childFolderCopy = childFolder.Copy;
				target.ChildFolders.Add(childFolderCopy);
				childFolder.visitCount++;
				// For a child with both Parent2 and RootFolder, Parents.Length is 2, so one visit
				// from this folder leaves it attached. Detaching sets its Parent2 to null, which
				// removes it from this folder's ChildFolders; the snapshot keeps the loop valid.
				if (keepLinks == false && childFolder.visitCount == childFolder.Parents.Length)
					childFolder.DetachFromParents();
			}
			GarreLix.FileSystem.Data.FileSystemVShellDB.NoteRecord[] ownedItems=OwnedItems.ToArray();
			foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.NoteRecord ownedItem in ownedItems)
			{
				GarreLix.FileSystem.Data.FileSystemVShellDB.FolderLink ownedItemCopy;
				if (ownedItem.IsVisited==false)
				{
					// Notes are copied through Detach, and the result is cached in DetachedOwner.
					ownedItemCopy = ownedItem.Detach(keepLinks);
					ownedItem.DetachedOwner = ownedItemCopy;
					ownedItem.IsVisited = true;
				}
				else
					ownedItemCopy = ownedItem.DetachedOwner;
				target.FolderLinks.Add(ownedItemCopy);
				ownedItem.visitCount++;
				if (keepLinks == false && ownedItem.visitCount == ownedItem.Parents.Length)
					ownedItem.DetachFromParents();
			}
			GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNote[] extraItems=ExtraItems.ToArray();
			foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNote extraItem in extraItems)
			{
				GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNote2 extraItemCopy;
				if (extraItem.IsVisited==false)
				{
					// For folder notes the cached copy lives in Original.
					extraItemCopy = extraItem.CreateCopy(keepLinks);
					extraItem.Original = extraItemCopy;
					extraItem.IsVisited = true;
				}
				else
					extraItemCopy = extraItem.Original;
				target.FolderNotes.Add(extraItemCopy);
				extraItem.visitCount++;
				if (keepLinks == false && extraItem.visitCount == extraItem.Parents.Length)
					extraItem.DetachFromParents();
			}
		}

		/// <summary>
		/// Lists Parent2 then RootFolder, skipping nulls, so the array has 0 to 2 entries. It is
		/// not rebuilt when either reference changes; only assigning null clears it, and any other
		/// assignment is ignored.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if (parentsCache == null)
				{
					var query = new List<ScriptibleEntity>();
					if (this.Parent2 != null)
						query.Add(this.Parent2);
					if (this.RootFolder != null)
						query.Add(this.RootFolder);
					parentsCache = query.ToArray();
				}
				return parentsCache;
			}
			set
			{
				if (value == null)
					parentsCache = null;
			}
		}

		/// <summary>
		/// Concatenates Files, OtherItems, Mappings, ChildFolders, OwnedItems and ExtraItems in
		/// that order, running each lazy load on first build; ReverseMappings is not included.
		/// Cached like Parents and cleared only by assigning null.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if (childrenCache == null)
				{
					var query = new List<ScriptibleEntity>();
					foreach (var entity in this.Files)
						query.Add(  entity);
					foreach (var entity in this.OtherItems)
						query.Add(  entity);
					foreach (var entity in this.Mappings)
						query.Add(entity);
					foreach (var entity in this.ChildFolders)
						query.Add(  entity);
					foreach (var entity in this.OwnedItems)
						query.Add(  entity);
					foreach (var entity in this.ExtraItems)
						query.Add(  entity);
					childrenCache = query.ToArray();
				}
				return childrenCache;
			}
			set
			{
				if (value == null)
					childrenCache = null;
			}
		}

		/// <summary>
		/// Goes through both setters, so this folder leaves its parent's ChildFolders and its
		/// root's Notes, and Path and Description become null without recording scripts; the
		/// Parents cache keeps its current array.
		/// </summary>
		public override void DetachFromParents()
		{
			this.Parent2 = null;
			this.RootFolder = null;
		}
	}
}
#pragma warning restore 1591
