/*
 * Maps two database tables to LINQ to SQL entity classes, FolderNote and FolderRoot, and adds two
 * abstract sync-hook bases whose virtual methods do nothing by default. Every column setter
 * returns early when the value is unchanged; otherwise it raises PropertyChanging before the store
 * and PropertyChanged after it, which is what LINQ to SQL change tracking relies on. Each
 * foreign-key association setter keeps both sides in step: it removes this entity from the old
 * parent's collection, adds it to the new one and copies the parent's key into the id column.
 * FolderRoot fills its Notes set lazily through an optional SyncHandler on first read, and its
 * CopyTo copies notes using visit flags and counters stored on each note.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Entity for one note row, keyed by NoteId, that belongs to a Folder2 through FolderId and
	/// optionally to an Accessor through AuthorId.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FolderNote]")]
	public class FolderNote : FolderNoteBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name, reused by every RaisePropertyChanging
		/// call, so listeners are told that something changes but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Holds the Accessor side of the AuthorId key; the AuthorId setter and the Author2 setter
		/// both check or update it.
		/// </summary>
		private System.Data.Linq.EntityRef<Accessor> _author2;
		
		private System.Data.Linq.EntityRef<Folder2> _folder;

		private string _noteId;

		/// <summary>
		/// The FolderId value sits in a Link rather than a plain field, so it can be held as a
		/// deferred value.
		/// </summary>
		private System.Data.Linq.Link<string> _folderId;

		private System.Data.Linq.Link<string> _authorId;

		private System.DateTime _createTime;

		private System.Nullable<System.DateTime> _lastModified;

		/// <summary>
		/// The NText note body is kept in a Link so it can be loaded on demand; IsNoteLoaded
		/// reports whether that has happened.
		/// </summary>
		private System.Data.Linq.Link<string> _note;

		private string _title;

		#region Extensibility Method Definitions
		/// <summary>
		/// Runs as the last step of the constructor, after both references are reset, and passes
		/// the new instance to the data context's static hook.
		/// </summary>
		private void OnCreated() {
			FileSystemVShellDataContext.RaiseRecordType31Single(this);
		}
		/// <summary>
		/// Returns a constant false; no state of the note feeds it.
		/// </summary>
		public bool IsDeleted5 {
			get {
				return false;
			}
		}
		#endregion
		
		public FolderNote() {
			_author2 = default(EntityRef<Accessor>);
			_folder = default(EntityRef<Folder2>);
			OnCreated();
		}
		
		/// <summary>
		/// Primary key, stored as UniqueIdentifier in the database but held as a string here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[NoteID]", Storage="_noteId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string NoteId {
			get {
				return this._noteId;
			}
			set {
				// Assigning the value it already holds raises no events, so the change tracker
				// does not see a change.
				if ((this._noteId != value)) {
					// Changing has to fire before the store so a tracker listening to it can
					// capture the old state first.
					this.RaisePropertyChanging();
					this._noteId = value;
					this.RaisePropertyChanged("NoteId");
				}
			}
		}
		
		/// <summary>
		/// WhenChanged makes this column take part in the optimistic concurrency check only when
		/// its value has been modified.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FolderID]", Storage="_folderId", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string FolderId {
			get {
				return this._folderId.Value;
			}
			set {
				if ((this._folderId.Value != value)) {
					// While the folder reference is loaded or assigned, a different value throws. Such
					// changes go through the association property, which writes the link directly.
					if (this._folder.HasLoadedOrAssignedValue) {
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					this._folderId.Value = value;
					this.RaisePropertyChanged("FolderId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AuthorID]", Storage="_authorId", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AuthorId {
			get {
				return this._authorId.Value;
			}
			set {
				if ((this._authorId.Value != value)) {
					// Same rule as FolderId: once Author2 is loaded or assigned, a different
					// AuthorId throws, and the change has to go through Author2.
					if (this._author2.HasLoadedOrAssignedValue) {
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					this._authorId.Value = value;
					this.RaisePropertyChanged("AuthorId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[CreateTime]", Storage="_createTime", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.DateTime CreateTime {
			get {
				return this._createTime;
			}
			set {
				if ((this._createTime != value)) {
					this.RaisePropertyChanging();
					this._createTime = value;
					this.RaisePropertyChanged("CreateTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[LastModified]", Storage="_lastModified", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<System.DateTime> LastModified {
			get {
				return this._lastModified;
			}
			set {
				if ((this._lastModified != value)) {
					this.RaisePropertyChanging();
					this._lastModified = value;
					this.RaisePropertyChanged("LastModified");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never leaves the large text column out of concurrency checks.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[Note]", Storage="_note", DbType="NText NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public override string Note {
			get {
				// On the first read the Link fetches the value, and the getter wraps that fetch in
				// Changing and Changed events for "Note", so a plain read can raise notifications.
				if ((this._note.HasLoadedOrAssignedValue == false)) {
					this.RaisePropertyChanging();
					string result = this._note.Value;
					this.RaisePropertyChanged("Note");
					return result;
				}
				return this._note.Value;
			}
			set {
				if ((this._note.Value != value)) {
					this.RaisePropertyChanging();
					this._note.Value = value;
					this.RaisePropertyChanged("Note");
				}
			}
		}
		
		/// <summary>
		/// Tells whether the deferred Note has been fetched or assigned; anything assigned to it is
		/// discarded.
		/// </summary>
		public bool IsNoteLoaded {
			get {
				return this._note.HasLoadedOrAssignedValue;
			}
			set {
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[Title]", Storage="_title", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Title {
			get {
				return this._title;
			}
			set {
				if ((this._title != value)) {
					this.RaisePropertyChanging();
					this._title = value;
					this.RaisePropertyChanged("Title");
				}
			}
		}
		
		/// <summary>
		/// Joins AuthorId to Accessor.RecordKey.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1898042436", Storage="_author2", ThisKey="AuthorId", OtherKey="RecordKey", IsForeignKey=true)]
		public Accessor Author2 {
			get {
				return this._author2.Entity;
			}
			set {
				Accessor previousValue = this._author2.Entity;
				// Also runs when nothing has been loaded or assigned yet, so a first assignment of
				// null still records the reference and clears AuthorId.
				if (((previousValue != value) 
							|| (this._author2.HasLoadedOrAssignedValue == false))) {
					this.RaisePropertyChanging();
					// The reference is cleared before the old parent's Permissions is changed, so
					// a nested call back into this setter with null finds the values equal and
					// does nothing.
					this._author2.Entity = null;
					if ((previousValue != null)) {
						previousValue.Permissions.Remove(this);
					}
					this._author2.Entity = value;
					if ((value != null)) {
						// The new parent's RecordKey is copied into the link so the key and the
						// reference agree; assigning null sets AuthorId to null.
						value.Permissions.Add(this);
						this._authorId.Value = value.RecordKey;
					} else {
						this._authorId.Value = default(string);
					}
					this.RaisePropertyChanged("Author2");
				}
			}
		}
		
		public override AccountRecordBase Author {
			get {
				return this.Author2;
			}
		}
		
		/// <summary>
		/// Joins FolderId to Folder2.Name and keeps Folder2.ExtraItems in step, the same way
		/// Author2 does with Permissions.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1853336604", Storage="_folder", ThisKey="FolderId", OtherKey="Name", IsForeignKey=true)]
		public Folder2 Folder {
			get {
				return this._folder.Entity;
			}
			set {
				Folder2 previousValue = this._folder.Entity;
				if (((previousValue != value) 
							|| (this._folder.HasLoadedOrAssignedValue == false))) {
					this.RaisePropertyChanging();
					this._folder.Entity = null;
					if ((previousValue != null)) {
						previousValue.ExtraItems.Remove(this);
					}
					this._folder.Entity = value;
					if ((value != null)) {
						value.ExtraItems.Add(this);
						this._folderId.Value = value.Name;
					} else {
						this._folderId.Value = default(string);
					}
					this.RaisePropertyChanged("Folder");
				}
			}
		}
		
		public override FileEntity ParentFolder {
			get {
				return this.Folder;
			}
		}

		/// <summary>
		/// Built once on first read from whichever of Author2 and Folder are set, in that order,
		/// and not rebuilt when they change later. Assigning null clears the cache; any other
		/// assigned value is ignored. For example, a note with only an author yields a one-element
		/// array.
		/// </summary>
		private ScriptibleEntity[] _parents = null;
		public override ScriptibleEntity[] Parents {
			get {
				if (_parents == null) {
					List<ScriptibleEntity> newList = new List<ScriptibleEntity>();
					if (Author2 != null) newList.Add((ScriptibleEntity)Author2);
					if (Folder != null) newList.Add((ScriptibleEntity)Folder);
					_parents = newList.ToArray();
				}
				return _parents;
			}
			set {
				if (value == null) {
					_parents = null;
				}
			}
		}

		/// <summary>
		/// A note has no children, so the cached array is always empty; the same null-reset rule
		/// applies as for Parents.
		/// </summary>
		private ScriptibleEntity[] _children = null;
		public override ScriptibleEntity[] Children {
			get {
				if (_children == null) {
					List<ScriptibleEntity> newList = new List<ScriptibleEntity>();
					_children = newList.ToArray();
				}
				return _children;
			}
			set {
				if (value == null) {
					_children = null;
				}
			}
		}
		
		/// <summary>
		/// Goes through both association setters, so the note leaves the author's Permissions and
		/// the folder's ExtraItems, and both key values become null.
		/// </summary>
		public override void DetachFromParents() {
			Author2 = null;
			Folder = null;
		}
		
		/// <summary>
		/// Held weakly so this entity does not keep Original alive; the getter returns null before
		/// any assignment and after the target has been collected.
		/// </summary>
		private global::System.WeakReference _original = null;
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNote2 Original {
			get {
				return (this._original == null ? null : this._original.Target as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNote2);
			}
			set {
				this._original = new global::System.WeakReference(value);
			}
		}
		/// <summary>
		/// Creates an empty FolderNote2 and fills it through CopyTo.
		/// </summary>
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNote2 CreateCopy(bool keepLinks) {
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNote2 It = new global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNote2();
			this.CopyTo(It, keepLinks);
			return It;
		}
		/// <summary>
		/// Copies base state and then the scalar columns and key values; no association objects are
		/// copied, only their keys. Reading Note here fetches the deferred text if it has not been
		/// loaded yet.
		/// </summary>
		public void CopyTo(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNote2 target, bool keepLinks) {
			this.CopyBaseStateTo(target);
			target.NoteId = this.NoteId;
			target.FolderId = this.FolderId;
			target.AuthorId = this.AuthorId;
			target.CreateTime = this.CreateTime;
			target.LastModified = this.LastModified;
			target.Note = this.Note;
			target.Title = this.Title;
		}
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void RaisePropertyChanging() {
			if ((this.PropertyChanging != null)) {
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike Changing, each call allocates new arguments that carry the property name.
		/// </summary>
		protected virtual void RaisePropertyChanged(string propertyName) {
			if ((this.PropertyChanged != null)) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// The NoteId text serves as the entity key.
		/// </summary>
		public override string EntityKey {
			get {
				return this.NoteId.ToString();
			}
		}

		public object UserData = null;
	}
}

namespace GarreLix.FileSystem.Data.FileSystemVShellDB {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Hook that FolderRoot.LoadNotes calls on the first read of Notes. The default SyncNotes does
	/// nothing, so result stays UnHandled and changes stays empty; a subclass can add entities to
	/// changes and set result.
	/// </summary>
	public abstract class FolderRootSyncBase
	{

		public virtual void SyncNotes(FolderRoot entity, System.Data.Linq.EntitySet<Folder2> entities, List<Folder2> changes, ref HandlingResult result) {
		}

		protected FolderRootSyncBase() {
		}
	}
}

namespace GarreLix.FileSystem.Data.FileSystemVShellDB {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Entity for one root row, linked to a RemoteSite2 through OwnerId and owning a set of Folder2
	/// notes. Property names do not match column names, and the attributes decide the mapping; for
	/// example, Size holds [AvailableSpace] and Length holds [FreeSpace].
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FolderRoot]")]
	public class FolderRoot : FileEntryBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.Data.Linq.EntityRef<RemoteSite2> _site;

		private string _entryId;

		private System.Data.Linq.Link<string> _ownerId;

		private long _size;

		private long _length;

		private string _fileName;

		private string _filePath;

		private bool _isEncrypted;

		private string _mimeType;

		private long _version;

		private string _checksum;

		private string _description;

		private string _signature;

		/// <summary>
		/// Created in the constructor with attach and detach callbacks, and filled lazily through
		/// the Notes getter.
		/// </summary>
		private System.Data.Linq.EntitySet<Folder2> _notes;
		
		#region Extensibility Method Definitions
		private void OnCreated() {
			FileSystemVShellDataContext.RaiseRecordType33Single(this);
		}
		/// <summary>
		/// Asks SyncHandler to report changed entities and a result; with no handler, the list
		/// stays empty and nothing else happens.
		/// </summary>
		private void LoadNotes(ScriptibleEntity sender, EntitySet<Folder2> entities, string memberName) {
			var changedEntities = new List<Folder2>();
			var result = HandlingResult.UnHandled;
			if (this.SyncHandler != null) {
				this.SyncHandler.SyncNotes(this, entities, changedEntities, ref result);
			}
			if ((result != HandlingResult.Handled)) {
				var removedEntities = new List<Folder2>(entities);
			}
			// Entities reported by the handler go to the data context's static list hook along
			// with memberName, and after that each one has IsDataInitializing cleared.
			if ((changedEntities.Count > 0)) {
				bool succeeded;
				FileSystemVShellDataContext.RaiseRecordType19List(this, changedEntities, memberName, out succeeded);
				foreach (var entity in changedEntities) {
					entity.IsDataInitializing = false;
				}
			}
		}
		/// <summary>
		/// Returns a constant false; no state of the root feeds it.
		/// </summary>
		public bool IsDeleted7 {
			get {
				return false;
			}
		}
		#endregion
		
		public FolderRoot() {
			_site = default(EntityRef<RemoteSite2>);
			// The set calls AttachNote and DetachNote, so adding or removing a Folder2 sets or
			// clears its RootFolder back reference.
			_notes = new EntitySet<Folder2>(new Action<Folder2>(this.AttachNote), new Action<Folder2>(this.DetachNote));
			OnCreated();
		}
		
		/// <summary>
		/// Primary key, mapped to the [RootID] column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RootID]", Storage="_entryId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string EntryId {
			get {
				return this._entryId;
			}
			set {
				if ((this._entryId != value)) {
					this.RaisePropertyChanging();
					this._entryId = value;
					this.RaisePropertyChanged("EntryId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[SiteID]", Storage="_ownerId", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string OwnerId {
			get {
				return this._ownerId.Value;
			}
			set {
				if ((this._ownerId.Value != value)) {
					// While Site is loaded or assigned, a different OwnerId throws; that change
					// has to go through Site.
					if (this._site.HasLoadedOrAssignedValue) {
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.RaisePropertyChanging();
					this._ownerId.Value = value;
					this.RaisePropertyChanged("OwnerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AvailableSpace]", Storage="_size", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override long Size {
			get {
				return this._size;
			}
			set {
				if ((this._size != value)) {
					this.RaisePropertyChanging();
					this._size = value;
					this.RaisePropertyChanged("Size");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FreeSpace]", Storage="_length", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override long Length {
			get {
				return this._length;
			}
			set {
				if ((this._length != value)) {
					this.RaisePropertyChanging();
					this._length = value;
					this.RaisePropertyChanged("Length");
				}
			}
		}
		
		/// <summary>
		/// Holds the single-character [PathSeparator] column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[PathSeparator]", Storage="_fileName", DbType="NChar(1) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string FileName {
			get {
				return this._fileName;
			}
			set {
				if ((this._fileName != value)) {
					this.RaisePropertyChanging();
					this._fileName = value;
					this.RaisePropertyChanged("FileName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RootFormat]", Storage="_filePath", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string FilePath {
			get {
				return this._filePath;
			}
			set {
				if ((this._filePath != value)) {
					this.RaisePropertyChanging();
					this._filePath = value;
					this.RaisePropertyChanged("FilePath");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RootIsReady]", Storage="_isEncrypted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsEncrypted {
			get {
				return this._isEncrypted;
			}
			set {
				if ((this._isEncrypted != value)) {
					this.RaisePropertyChanging();
					this._isEncrypted = value;
					this.RaisePropertyChanged("IsEncrypted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RootName]", Storage="_mimeType", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string MimeType {
			get {
				return this._mimeType;
			}
			set {
				if ((this._mimeType != value)) {
					this.RaisePropertyChanging();
					this._mimeType = value;
					this.RaisePropertyChanged("MimeType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RootSize]", Storage="_version", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override long Version {
			get {
				return this._version;
			}
			set {
				if ((this._version != value)) {
					this.RaisePropertyChanging();
					this._version = value;
					this.RaisePropertyChanged("Version");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RootType]", Storage="_checksum", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Checksum {
			get {
				return this._checksum;
			}
			set {
				if ((this._checksum != value)) {
					this.RaisePropertyChanging();
					this._checksum = value;
					this.RaisePropertyChanged("Checksum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RootLabel]", Storage="_description", DbType="NVarChar(70) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Description {
			get {
				return this._description;
			}
			set {
				if ((this._description != value)) {
					this.RaisePropertyChanging();
					this._description = value;
					this.RaisePropertyChanged("Description");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RootPath]", Storage="_signature", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Signature {
			get {
				return this._signature;
			}
			set {
				if ((this._signature != value)) {
					this.RaisePropertyChanging();
					this._signature = value;
					this.RaisePropertyChanged("Signature");
				}
			}
		}
		
		/// <summary>
		/// Joins OwnerId to RemoteSite2.Code and keeps the site's Leases set in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_674383342", Storage="_site", ThisKey="OwnerId", OtherKey="Code", IsForeignKey=true)]
		public RemoteSite2 Site {
			get {
				return this._site.Entity;
			}
			set {
				RemoteSite2 previousValue = this._site.Entity;
				if (((previousValue != value) 
							|| (this._site.HasLoadedOrAssignedValue == false))) {
					this.RaisePropertyChanging();
					this._site.Entity = null;
					if ((previousValue != null)) {
						previousValue.Leases.Remove(this);
					}
					this._site.Entity = value;
					if ((value != null)) {
						value.Leases.Add(this);
						this._ownerId.Value = value.Code;
					} else {
						this._ownerId.Value = default(string);
					}
					this.RaisePropertyChanged("Site");
				}
			}
		}
		
		public override AccessRecordBase Container {
			get {
				return this.Site;
			}
		}

		/// <summary>
		/// Optional; when null, LoadNotes only marks the set as loaded.
		/// </summary>
		public FolderRootSyncBase SyncHandler = null;
		/// <summary>
		/// Set before LoadNotes runs, so a read of Notes during the load returns the set without
		/// loading again; it becomes true after the first read even when no handler is set.
		/// </summary>
		public bool NotesLoaded = false;
		/// <summary>
		/// Joins EntryId to Folder2.Description.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__229401423", Storage="_notes", OtherKey="Description", ThisKey="EntryId")]
		public EntitySet<Folder2> Notes {
			get {
				if (!this.NotesLoaded) {
					this.NotesLoaded = true;
					this.LoadNotes(this, this._notes, "__963080342");
				}
				return this._notes;
			}
			set {
				// Assign replaces the set's contents but leaves NotesLoaded alone, so the next
				// read still runs LoadNotes once.
				this._notes.Assign(value);
			}
		}
		
		/// <summary>
		/// Raises Changing on the root before the note's RootFolder is pointed at it.
		/// </summary>
		private void AttachNote(Folder2 entity) {
			this.RaisePropertyChanging();
			entity.RootFolder = this;
		}
		
		private void DetachNote(Folder2 entity) {
			this.RaisePropertyChanging();
			entity.RootFolder = null;
		}

		/// <summary>
		/// Cached from Site on first read; the same null-reset rule as FolderNote applies.
		/// </summary>
		private ScriptibleEntity[] _parents = null;
		public override ScriptibleEntity[] Parents {
			get {
				if (_parents == null) {
					List<ScriptibleEntity> newList = new List<ScriptibleEntity>();
					if (Site != null) newList.Add((ScriptibleEntity)Site);
					_parents = newList.ToArray();
				}
				return _parents;
			}
			set {
				if (value == null) {
					_parents = null;
				}
			}
		}

		private ScriptibleEntity[] _children = null;
		public override ScriptibleEntity[] Children {
			get {
				if (_children == null) {
					List<ScriptibleEntity> newList = new List<ScriptibleEntity>();
					// Reading Notes here triggers its lazy load if that has not already run.
					foreach (var ei in Notes) newList.Add((ScriptibleEntity)ei);
					_children = newList.ToArray();
				}
				return _children;
			}
			set {
				if (value == null) {
					_children = null;
				}
			}
		}
		
		/// <summary>
		/// Goes through the Site setter, so the root leaves the site's Leases and OwnerId becomes
		/// null.
		/// </summary>
		public override void DetachFromParents() {
			Site = null;
		}
		
		private global::System.WeakReference _original = null;
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRoot2 Original {
			get {
				return (this._original == null ? null : this._original.Target as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRoot2);
			}
			set {
				this._original = new global::System.WeakReference(value);
			}
		}
		public global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRoot2 CreateCopy(bool keepLinks) {
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRoot2 It = new global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRoot2();
			this.CopyTo(It, keepLinks);
			return It;
		}
		/// <summary>
		/// Copies base state and scalar columns, then each note. A note seen for the first time is
		/// copied and its copy is cached on the note; later visits reuse that copy. Every visit
		/// adds the copy to target.Folders and increments visitCount. The flags are not reset here.
		/// </summary>
		public void CopyTo(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRoot2 target, bool keepLinks) {
			this.CopyBaseStateTo(target);
			target.EntryId = this.EntryId;
			target.OwnerId = this.OwnerId;
			target.Size = this.Size;
			target.Length = this.Length;
			target.FileName = this.FileName;
			target.FilePath = this.FilePath;
			target.IsEncrypted = this.IsEncrypted;
			target.MimeType = this.MimeType;
			target.Version = this.Version;
			target.Checksum = this.Checksum;
			target.Description = this.Description;
			target.Signature = this.Signature;
			// Takes a snapshot so the loop is not disturbed if detaching a note changes the Notes
			// set.
			Folder2[] tempArray128 = Notes.ToArray();
			Folder2 The;
			Folder Its;
			foreach (Folder2 The_loopVariable in tempArray128) {
				The = The_loopVariable;
				if ((The.IsVisited == false)) {
					Its = The.CreateCopy(keepLinks);
					The.Copy = Its;
					The.IsVisited = true;
				} else {
					Its = The.Copy;
				}
				target.Folders.Add(Its);
				The.visitCount = (The.visitCount + 1);
				// Without keepLinks, a note detaches once every parent has copied it. For example,
				// a note with two parents reuses its copy on the second visit, reaches visitCount
				// 2, which equals Parents.Length, and detaches.
				if (((keepLinks == false) 
							&& (The.visitCount == The.Parents.Length))) {
					The.DetachFromParents();
				}
			}
		}
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void RaisePropertyChanging() {
			if ((this.PropertyChanging != null)) {
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void RaisePropertyChanged(string propertyName) {
			if ((this.PropertyChanged != null)) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// The EntryId text serves as the entity key.
		/// </summary>
		public override string EntityKey {
			get {
				return this.EntryId.ToString();
			}
		}

		public object UserData = null;
	}
}

namespace GarreLix.FileSystem.Data.FileSystemVShellDB {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Sync hooks for GlobalIdentity items and links, following the same pattern as
	/// FolderRootSyncBase; the default methods leave result and changes untouched.
	/// </summary>
	public abstract class RootSyncBase
	{

		public virtual void SyncItems(GlobalIdentity entity, System.Data.Linq.EntitySet<DocumentRecord> entities, List<DocumentRecord> changes, ref HandlingResult result) {
		}

		public virtual void SyncLinks(GlobalIdentity entity, System.Data.Linq.EntitySet<IdentityMap2> entities, List<IdentityMap2> changes, ref HandlingResult result) {
		}

		protected RootSyncBase() {
		}
	}
}
