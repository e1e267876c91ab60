/*
 * Maps a LINQ to SQL entity onto the FileSys.[FolderEntry] table. It holds a folder entry's scalar
 * columns, four foreign-key references (category, file system type, parent entry, site) and the
 * child collections that hang off its key. Each collection getter loads lazily: on first read it
 * sets its Loaded flag and runs a Load method, which lets ChangeNotifier pick out pending records
 * and then raises them in a batch through a static FileSystemVShellDataContext method. Scalar and
 * reference setters raise change events only when the value really differs, and reference setters
 * keep both ends of an association in step. CopyTo walks the same graph to build a FolderEntry,
 * using visit marks on each child so that shared records are copied once.
 */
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FolderEntry]")]
	public partial class FolderEntry2 : FolderRowBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name, passed by SendPropertyChanging on every
		/// change, so PropertyChanging handlers cannot tell which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Consulted by every Load method. When it is null, no records are ever put in the pending
		/// list, so loading raises nothing.
		/// </summary>
		public RelationSyncHandler ChangeNotifier;
		
		/// <summary>
		/// Nothing in this class reads or writes it, so callers can attach their own state to the
		/// entity here.
		/// </summary>
		public object UserData;
		
		/// <summary>
		/// Set to true by the Attributes getter before it loads, so the load runs at most once.
		/// Setting it back to false makes the next read load again. The other Loaded flags work the
		/// same way for their own collections.
		/// </summary>
		public bool AttributesLoaded;
		
		public bool SecondaryAttributesLoaded;
		
		public bool TagsLoaded;
		
		public bool NotesLoaded;
		
		public bool FilesLoaded;
		
		public bool TagLinksLoaded;
		
		public bool LinkedTagsStale;
		
		public bool ChildrenLoaded;
		
		public bool HistoriesLoaded;
		
		public bool CommentsLoaded;
		
		public bool PermissionsLoaded;
		
		public bool IsNew;
		
		/// <summary>
		/// Cache that Parents fills on first read. Only assigning null to Parents clears it, so it
		/// keeps the old references after any reference setter changes them.
		/// </summary>
		private ScriptibleEntity[] parentReferences;
		
		/// <summary>
		/// Cache that ChildReferences fills on first read. As with parentReferences, only assigning
		/// null clears it.
		/// </summary>
		private ScriptibleEntity[] childReferences;
		
		/// <summary>
		/// Held weakly, so recording a copy does not keep that copy alive. Once it is collected,
		/// CopyTarget returns null.
		/// </summary>
		private System.WeakReference copyTargetReference;

		/// <summary>
		/// Runs as the last step of the constructor, so the static hook receives an entity whose
		/// EntitySets already exist.
		/// </summary>
		private void OnCreated()
		{
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.RaiseRecordType21Single(this);
		}

		/// <summary>
		/// All Load methods share one pattern. The pending list starts empty and only
		/// ChangeNotifier can fill it. Any pending records are passed, with setName, to a
		/// batch-raise method whose out result is ignored. Their IsDataInitializing flag is cleared
		/// only after that call. Example: if the notifier adds 3 records, RaiseNodeBatch receives
		/// all 3 and then each is marked initialized; if it adds none, nothing is raised.
		/// </summary>
		private void LoadAttributes(ScriptibleEntity sender, System.Data.Linq.EntitySet<DocumentRecord> entities, string setName)
		{
			var pending = new System.Collections.Generic.List<DocumentRecord>();
			var action = HandlingResult.UnHandled;
			if (this.ChangeNotifier != null) {
				this.ChangeNotifier.ProcessDocumentsFirst(this, entities, pending, ref action);
			}
			if(action != HandlingResult.Handled) {
				var loaded = new System.Collections.Generic.List<DocumentRecord>(entities);
			}
			if(pending.Count > 0) {
				bool result;
				FileSystemVShellDataContext.RaiseNodeBatch(this, pending, setName, out result);
				foreach( DocumentRecord item in pending) item.IsDataInitializing = false;
			}
		}
		/// <summary>
		/// Same pattern as LoadAttributes, but the notifier step is ProcessDocumentsSecond. Both
		/// DocumentRecord sets go to RaiseNodeBatch and differ only in the setName they pass.
		/// </summary>
		private void LoadSecondaryAttributes(ScriptibleEntity sender, System.Data.Linq.EntitySet<DocumentRecord> entities, string setName)
		{
			var pending = new System.Collections.Generic.List<DocumentRecord>();
			var action = HandlingResult.UnHandled;
			if (this.ChangeNotifier != null) {
				this.ChangeNotifier.ProcessDocumentsSecond(this, entities, pending, ref action);
			}
			if(action != HandlingResult.Handled) {
				var loaded = new System.Collections.Generic.List<DocumentRecord>(entities);
			}
			if(pending.Count > 0) {
				bool result;
				FileSystemVShellDataContext.RaiseNodeBatch(this, pending, setName, out result);
				foreach( DocumentRecord item in pending) item.IsDataInitializing = false;
			}
		}
		/// <summary>
		/// Loads the PermissionRecord set behind Tags through ProcessPermissions and raises it with
		/// RaiseRecordType03List.
		/// </summary>
		private void LoadTags(ScriptibleEntity sender, System.Data.Linq.EntitySet<PermissionRecord> entities, string setName)
		{
			var pending = new System.Collections.Generic.List<PermissionRecord>();
			var action = HandlingResult.UnHandled;
			if (this.ChangeNotifier != null) {
				this.ChangeNotifier.ProcessPermissions(this, entities, pending, ref action);
			}
			if(action != HandlingResult.Handled) {
				var loaded = new System.Collections.Generic.List<PermissionRecord>(entities);
			}
			if(pending.Count > 0) {
				bool result;
				FileSystemVShellDataContext.RaiseRecordType03List(this, pending, setName, out result);
				foreach( PermissionRecord item in pending) item.IsDataInitializing = false;
			}
		}
		/// <summary>
		/// Loads the VersionRecord set behind Notes2 through ProcessVersions. Despite the method
		/// name, the batch is raised with RaiseTicketBatch.
		/// </summary>
		private void LoadNotes2(ScriptibleEntity sender, System.Data.Linq.EntitySet<VersionRecord> entities, string setName)
		{
			var pending = new System.Collections.Generic.List<VersionRecord>();
			var action = HandlingResult.UnHandled;
			if (this.ChangeNotifier != null) {
				this.ChangeNotifier.ProcessVersions(this, entities, pending, ref action);
			}
			if(action != HandlingResult.Handled) {
				var loaded = new System.Collections.Generic.List<VersionRecord>(entities);
			}
			if(pending.Count > 0) {
				bool result;
				FileSystemVShellDataContext.RaiseTicketBatch(this, pending, setName, out result);
				foreach( VersionRecord item in pending) item.IsDataInitializing = false;
			}
		}
		/// <summary>
		/// Loads the ShareRecord set behind Files through ProcessShares and raises it with
		/// NotifyRecords20.
		/// </summary>
		private void LoadFiles(ScriptibleEntity sender, System.Data.Linq.EntitySet<ShareRecord> entities, string setName)
		{
			var pending = new System.Collections.Generic.List<ShareRecord>();
			var action = HandlingResult.UnHandled;
			if (this.ChangeNotifier != null) {
				this.ChangeNotifier.ProcessShares(this, entities, pending, ref action);
			}
			if(action != HandlingResult.Handled) {
				var loaded = new System.Collections.Generic.List<ShareRecord>(entities);
			}
			if(pending.Count > 0) {
				bool result;
				FileSystemVShellDataContext.NotifyRecords20(this, pending, setName, out result);
				foreach( ShareRecord item in pending) item.IsDataInitializing = false;
			}
		}
		/// <summary>
		/// Loads the TagRecord set behind TagLinks through ProcessTags and raises it with
		/// NotifyRecords36.
		/// </summary>
		private void LoadTagLinks(ScriptibleEntity sender, System.Data.Linq.EntitySet<TagRecord> entities, string setName)
		{
			var pending = new System.Collections.Generic.List<TagRecord>();
			var action = HandlingResult.UnHandled;
			if (this.ChangeNotifier != null) {
				this.ChangeNotifier.ProcessTags(this, entities, pending, ref action);
			}
			if(action != HandlingResult.Handled) {
				var loaded = new System.Collections.Generic.List<TagRecord>(entities);
			}
			if(pending.Count > 0) {
				bool result;
				FileSystemVShellDataContext.NotifyRecords36(this, pending, setName, out result);
				foreach( TagRecord item in pending) item.IsDataInitializing = false;
			}
		}
		/// <summary>
		/// Loads subfolder entries of the same type through ProcessSubfolders and raises them with
		/// RaiseRecordType21List, the list form of the hook OnCreated uses for single entities.
		/// </summary>
		private void LoadChildren(ScriptibleEntity sender, System.Data.Linq.EntitySet<FolderEntry2> entities, string setName)
		{
			var pending = new System.Collections.Generic.List<FolderEntry2>();
			var action = HandlingResult.UnHandled;
			if (this.ChangeNotifier != null) {
				this.ChangeNotifier.ProcessSubfolders(this, entities, pending, ref action);
			}
			if(action != HandlingResult.Handled) {
				var loaded = new System.Collections.Generic.List<FolderEntry2>(entities);
			}
			if(pending.Count > 0) {
				bool result;
				FileSystemVShellDataContext.RaiseRecordType21List(this, pending, setName, out result);
				foreach( FolderEntry2 item in pending) item.IsDataInitializing = false;
			}
		}
		/// <summary>
		/// Loads the LockRecord set behind Histories through ProcessLocks and raises it with
		/// RaiseRecordType23List.
		/// </summary>
		private void LoadHistories(ScriptibleEntity sender, System.Data.Linq.EntitySet<LockRecord> entities, string setName)
		{
			var pending = new System.Collections.Generic.List<LockRecord>();
			var action = HandlingResult.UnHandled;
			if (this.ChangeNotifier != null) {
				this.ChangeNotifier.ProcessLocks(this, entities, pending, ref action);
			}
			if(action != HandlingResult.Handled) {
				var loaded = new System.Collections.Generic.List<LockRecord>(entities);
			}
			if(pending.Count > 0) {
				bool result;
				FileSystemVShellDataContext.RaiseRecordType23List(this, pending, setName, out result);
				foreach( LockRecord item in pending) item.IsDataInitializing = false;
			}
		}
		/// <summary>
		/// Loads the AuditRecord set behind Comments through ProcessAudits and raises it with
		/// RaiseRecordType27List.
		/// </summary>
		private void LoadComments(ScriptibleEntity sender, System.Data.Linq.EntitySet<AuditRecord> entities, string setName)
		{
			var pending = new System.Collections.Generic.List<AuditRecord>();
			var action = HandlingResult.UnHandled;
			if (this.ChangeNotifier != null) {
				this.ChangeNotifier.ProcessAudits(this, entities, pending, ref action);
			}
			if(action != HandlingResult.Handled) {
				var loaded = new System.Collections.Generic.List<AuditRecord>(entities);
			}
			if(pending.Count > 0) {
				bool result;
				FileSystemVShellDataContext.RaiseRecordType27List(this, pending, setName, out result);
				foreach( AuditRecord item in pending) item.IsDataInitializing = false;
			}
		}
		/// <summary>
		/// Loads the NoteRecord set behind Permissions through ProcessNotes and raises it with
		/// RaiseRecordType29List.
		/// </summary>
		private void LoadPermissions(ScriptibleEntity sender, System.Data.Linq.EntitySet<NoteRecord> entities, string setName)
		{
			var pending = new System.Collections.Generic.List<NoteRecord>();
			var action = HandlingResult.UnHandled;
			if (this.ChangeNotifier != null) {
				this.ChangeNotifier.ProcessNotes(this, entities, pending, ref action);
			}
			if(action != HandlingResult.Handled) {
				var loaded = new System.Collections.Generic.List<NoteRecord>(entities);
			}
			if(pending.Count > 0) {
				bool result;
				FileSystemVShellDataContext.RaiseRecordType29List(this, pending, setName, out result);
				foreach( NoteRecord item in pending) item.IsDataInitializing = false;
			}
		}
		
		/// <summary>
		/// Has no setter and is fixed at false for this type. LinkedTags and LinkedPermissions test
		/// the IsDeleted of the child records, not this one.
		/// </summary>
		public bool IsDeleted
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// The EntityRefs start at their default, with no value loaded or assigned, so the
		/// foreign-key scalar setters accept changes until a reference is set. Each EntitySet gets
		/// attach and detach callbacks, so Add and Remove on the set run the matching Attach or
		/// Detach method.
		/// </summary>
		public FolderEntry2()
		{
			this.categoryEntity = default(EntityRef<EntryCategory>);
			this.fileSysEntity = default(EntityRef<FileSystemTypeRecord>);
			this.parentEntity = default(EntityRef<FolderEntry2>);
			this.siteEntity = default(EntityRef<RemoteSite2>);
			this.attributes = new EntitySet<DocumentRecord>(new Action<DocumentRecord>(this.AttachAttribute), new Action<DocumentRecord>(this.DetachAttribute));
			this.secondaryAttributes = new EntitySet<DocumentRecord>(new Action<DocumentRecord>(this.AttachSecondaryAttribute), new Action<DocumentRecord>(this.DetachSecondaryAttribute));
			this.tags = new EntitySet<PermissionRecord>(new Action<PermissionRecord>(this.AttachTag), new Action<PermissionRecord>(this.DetachTag));
			this.notes2 = new EntitySet<VersionRecord>(new Action<VersionRecord>(this.AttachNote2), new Action<VersionRecord>(this.DetachNote2));
			this.files = new EntitySet<ShareRecord>(new Action<ShareRecord>(this.AttachFile), new Action<ShareRecord>(this.DetachFile));
			this.tagLinks = new EntitySet<TagRecord>(new Action<TagRecord>(this.AttachTagLink), new Action<TagRecord>(this.DetachTagLink));
			this.children = new EntitySet<FolderEntry2>(new Action<FolderEntry2>(this.AttachChild), new Action<FolderEntry2>(this.DetachChild));
			this.histories = new EntitySet<LockRecord>(new Action<LockRecord>(this.AttachHistory), new Action<LockRecord>(this.DetachHistory));
			this.comments = new EntitySet<AuditRecord>(new Action<AuditRecord>(this.AttachComment), new Action<AuditRecord>(this.DetachComment));
			this.permissions = new EntitySet<NoteRecord>(new Action<NoteRecord>(this.AttachPermission), new Action<NoteRecord>(this.DetachPermission));
			OnCreated();
		}
		
		/// <summary>
		/// Primary-key storage for EntryID. It is mapped as a UniqueIdentifier column but held as a
		/// string.
		/// </summary>
		private System.String name;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="name", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true, Name="[EntryID]")]
		public override System.String Name
		{
			get
			{
				return this.name;
			}
			set
			{
				// String inequality is ordinal, so a change in letter case alone still counts as a
				// change and raises both events.
				if ((this.name != value))
				{
					this.SendPropertyChanging();
					this.name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		/// <summary>
		/// Holds the loaded or assigned EntryCategory. While it has a value, the Label setter
		/// refuses changes.
		/// </summary>
		private EntityRef<EntryCategory> categoryEntity;
		
		/// <summary>
		/// Link storage for the CategoryID key. Category3 keeps it in step by writing the Value
		/// directly.
		/// </summary>
		private System.Data.Linq.Link<System.String> label;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="label", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[CategoryID]")]
		public override System.String Label
		{
			get
			{
				return this.label.Value;
			}
			set
			{
				if ((this.label.Value != value))
				{
					// While the category reference is loaded or assigned, a change throws
					// ForeignKeyReferenceAlreadyHasValueException.
					// Category3 writes the link directly and is not bound by this check.
					if (this.categoryEntity.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this.label.Value = value;
					this.SendPropertyChanged("Label");
				}
			}
		}
		
		/// <summary>
		/// Holds the FileSystemTypeRecord reference whose state guards Description.
		/// </summary>
		private EntityRef<FileSystemTypeRecord> fileSysEntity;
		
		private System.Data.Linq.Link<System.String> description;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="description", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[FileSysID]")]
		public override System.String Description
		{
			get
			{
				return this.description.Value;
			}
			set
			{
				if ((this.description.Value != value))
				{
					// Same rule as Label, on its own reference.
					if (this.fileSysEntity.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this.description.Value = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		/// <summary>
		/// Holds the RemoteSite2 reference whose state guards Category.
		/// </summary>
		private EntityRef<RemoteSite2> siteEntity;
		
		private System.Data.Linq.Link<System.String> category;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="category", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[SiteID]")]
		public override System.String Category
		{
			get
			{
				return this.category.Value;
			}
			set
			{
				if ((this.category.Value != value))
				{
					// Same rule as Label, on its own reference.
					if (this.siteEntity.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this.category.Value = value;
					this.SendPropertyChanged("Category");
				}
			}
		}
		
		/// <summary>
		/// Holds the parent entry. Unlike the other three references, it puts no guard on its
		/// scalar key Reference.
		/// </summary>
		private EntityRef<FolderEntry2> parentEntity;
		
		private System.Data.Linq.Link<System.String> reference;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="reference", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[ParentID]")]
		public override System.String Reference
		{
			get
			{
				return this.reference.Value;
			}
			set
			{
				if ((this.reference.Value != value))
				{
					// This setter raises no change events and has no foreign-key guard. Instead,
					// once the link already holds a value and the row is persisted, it queues an
					// UPDATE for ParentID. A fresh or unpersisted entity gets only the in-memory
					// change.
					if (this.reference.HasLoadedOrAssignedValue && this.IsPersisted)
					{
						// Example: value "abc" and Name "x'y" give Set ParentID=N'abc' Where
						// EntryID=N'x''y'. A null value writes ParentID=NULL instead of a quoted
						// literal.
						string script = @"
Update [FileSys].[FolderEntry] Set ParentID=" + ((value != null) ? "N\'" + EscapeSqlLiteral(value.ToString()) + "\'" : "NULL") + @"
Where EntryID=N'" + EscapeSqlLiteral(this.Name) + @"'
";
						// The script is stored under a fixed key, so several parent changes before
						// the scripts run leave only the latest statement.
						if(this.sqlScripts.ContainsKey("__909894591")) this.sqlScripts["__909894591"] = script; else this.sqlScripts.Add("__909894591", script);
						// The Contains check keeps this entity from being listed twice in the
						// shared AllEntities collection.
						if (!ScriptibleEntity.AllEntities.Contains(this)) ScriptibleEntity.AllEntities.Add(this);
					}
					// The new value is stored whether or not a script was queued.
					this.reference.Value = value;
				}
			}
		}
		
		/// <summary>
		/// Doubles each single quote so the text can sit inside N'...' without ending the literal.
		/// For example, O'Brien becomes O''Brien. Null passes through as null.
		/// </summary>
		private static string EscapeSqlLiteral(string text)
		{
			return text == null ? null : text.Replace("'", "''");
		}
		
		private System.String comment;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="comment", DbType="NVarChar(100) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[DisplayLabel]")]
		public override System.String Comment
		{
			get
			{
				return this.comment;
			}
			set
			{
				if ((this.comment != value))
				{
					this.SendPropertyChanging();
					this.comment = value;
					this.SendPropertyChanged("Comment");
				}
			}
		}
		
		private System.Int32 priority;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="priority", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[DisplayOrder]")]
		public override System.Int32 Priority
		{
			get
			{
				return this.priority;
			}
			set
			{
				if ((this.priority != value))
				{
					this.SendPropertyChanging();
					this.priority = value;
					this.SendPropertyChanged("Priority");
				}
			}
		}
		
		private System.String owner;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="owner", DbType="NVarChar(100) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[EntryLabel]")]
		public override System.String Owner
		{
			get
			{
				return this.owner;
			}
			set
			{
				if ((this.owner != value))
				{
					this.SendPropertyChanging();
					this.owner = value;
					this.SendPropertyChanged("Owner");
				}
			}
		}
		
		private Nullable<System.DateTime> createdOn;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="createdOn", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[LastVisit]")]
		public override Nullable<System.DateTime> CreatedOn
		{
			get
			{
				return this.createdOn;
			}
			set
			{
				Nullable<System.DateTime> oldValue = this.createdOn;
				Nullable<System.DateTime> newValue = value;
				// A change means one side is null and the other is not, or both have values that
				// differ. Assigning null over null raises nothing.
				if ((oldValue. HasValue != newValue. HasValue) || (oldValue. HasValue && (oldValue. Value != newValue. Value)))
				{
					this.SendPropertyChanging();
					this.createdOn = value;
					this.SendPropertyChanged("CreatedOn");
				}
			}
		}
		
		private System.String notes;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="notes", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[SchemaUri]")]
		public override System.String Notes
		{
			get
			{
				return this.notes;
			}
			set
			{
				if ((this.notes != value))
				{
					this.SendPropertyChanging();
					this.notes = value;
					this.SendPropertyChanged("Notes");
				}
			}
		}
		
		private Nullable<double> score;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="score", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[Score]")]
		public override Nullable<double> Score
		{
			get
			{
				return this.score;
			}
			set
			{
				Nullable<double> oldValue = this.score;
				Nullable<double> newValue = value;
				// Null and 0.0 give the same GetValueOrDefault, so the HasValue test is what tells
				// them apart. Storing NaN over NaN counts as a change every time, because NaN
				// never equals itself.
				if (((double)(oldValue.GetValueOrDefault()) != (double)(newValue.GetValueOrDefault())) || (oldValue.HasValue != newValue.HasValue))
				{
					this.SendPropertyChanging();
					this.score = value;
					this.SendPropertyChanged("Score");
				}
			}
		}
		
		private Nullable<long> startTicks;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="startTicks", DbType="BigInt NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[TimeOfStay]")]
		public override Nullable<long> StartTicks
		{
			get
			{
				return this.startTicks;
			}
			set
			{
				Nullable<long> oldValue = this.startTicks;
				Nullable<long> newValue = value;
				// As with Score, null and 0 are told apart only by the HasValue comparison.
				if ((oldValue.GetValueOrDefault() != newValue.GetValueOrDefault()) || (oldValue.HasValue != newValue.HasValue))
				{
					this.SendPropertyChanging();
					this.startTicks = value;
					this.SendPropertyChanged("StartTicks");
				}
			}
		}
		
		private Nullable<long> endTicks;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="endTicks", DbType="BigInt NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[TotalBytes]")]
		public override Nullable<long> EndTicks
		{
			get
			{
				return this.endTicks;
			}
			set
			{
				Nullable<long> oldValue = this.endTicks;
				Nullable<long> newValue = value;
				// Uses the same comparison as StartTicks.
				if ((oldValue.GetValueOrDefault() != newValue.GetValueOrDefault()) || (oldValue.HasValue != newValue.HasValue))
				{
					this.SendPropertyChanging();
					this.endTicks = value;
					this.SendPropertyChanged("EndTicks");
				}
			}
		}
		
		/// <summary>
		/// The setter runs even when the same value is assigned, as long as nothing has been loaded
		/// or assigned yet. This lets a first assignment of null still reset label to null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_34232428", Storage="categoryEntity", ThisKey="Label", OtherKey="CategoryId", IsForeignKey=true)]
		public EntryCategory Category3
		{
			get
			{
				return this.categoryEntity.Entity;
			}
			set
			{
				EntryCategory previous = this.categoryEntity.Entity;
				if (((previous != value) || (this.categoryEntity.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previous != null))
					{
						// The reference is emptied before the entry is removed from the old
						// category's Items, so code reacting to that removal already finds it
						// unset.
						this.categoryEntity.Entity = null;
						previous.Items.Remove(this);
					}
					this.categoryEntity.Entity = value;
					if ((value != null))
					{
						value.Items.Add(this);
						// Writes the link directly, which skips the Label setter and its
						// ForeignKeyReferenceAlreadyHasValueException check. That check would
						// throw here, because the reference was just assigned.
						this.label.Value = value.CategoryId;
					}
					else
					{
						this.label.Value = default(System.String);
					}
					this.SendPropertyChanged("Category3");
				}
			}
		}
		
		/// <summary>
		/// Exposes Category3 through the base-class type, so shared code can reach it without
		/// knowing this class.
		/// </summary>
		public override CategoryBase PrimaryLink
		{
			get
			{
				return this.Category3;
			}
		}
		
		/// <summary>
		/// Follows the Category3 pattern, but keeps the old and new FileSystemTypeRecord's
		/// FileVectorItems and the description key in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__2126547615", Storage="fileSysEntity", ThisKey="Description", OtherKey="Key", IsForeignKey=true)]
		public FileSystemTypeRecord FileSys
		{
			get
			{
				return this.fileSysEntity.Entity;
			}
			set
			{
				FileSystemTypeRecord previous = this.fileSysEntity.Entity;
				if (((previous != value) || (this.fileSysEntity.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previous != null))
					{
						this.fileSysEntity.Entity = null;
						previous.FileVectorItems.Remove(this);
					}
					this.fileSysEntity.Entity = value;
					if ((value != null))
					{
						value.FileVectorItems.Add(this);
						this.description.Value = value.Key;
					}
					else
					{
						this.description.Value = default(System.String);
					}
					this.SendPropertyChanged("FileSys");
				}
			}
		}
		
		public override KeyValueBase SecondaryLink
		{
			get
			{
				return this.FileSys;
			}
		}
		
		/// <summary>
		/// Unlike the other reference setters, this one only checks whether previous differs from
		/// value. Assigning null while no parent is set does nothing and leaves reference
		/// untouched.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_470978256", Storage="parentEntity", ThisKey="Reference", OtherKey="Name", IsForeignKey=true)]
		public FolderEntry2 Parent
		{
			get
			{
				return this.parentEntity.Entity;
			}
			set
			{
				FolderEntry2 previous = this.parentEntity.Entity;
				if ((previous != value))
				{
					this.SendPropertyChanging();
					if ((previous != null))
					{
						this.parentEntity.Entity = null;
						previous.Children.Remove(this);
					}
					// The entity is set before Children.Add. When Add runs the parent's
					// AttachChild, that method assigns Parent = this again, finds previous ==
					// value and returns, so the recursion stops after one step.
					this.parentEntity.Entity = value;
					if ((value != null))
					{
						// Reading value.Children here can trigger that entry's lazy LoadChildren
						// before the add.
						value.Children.Add(this);
						// Writes reference.Value directly instead of through the Reference setter.
						// Re-parenting through Parent therefore queues no ParentID UPDATE script.
						this.reference.Value = value.Name;
					}
					else
					{
						this.reference.Value = default(System.String);
					}
					this.SendPropertyChanged("Parent");
				}
			}
		}
		
		public override RecordBase ParentLink
		{
			get
			{
				return this.Parent;
			}
		}
		
		/// <summary>
		/// Follows the Category3 pattern, keeping RemoteSite2.Bindings and the category link (the
		/// SiteID column) in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_238914581", Storage="siteEntity", ThisKey="Category", OtherKey="Code", IsForeignKey=true)]
		public RemoteSite2 Site
		{
			get
			{
				return this.siteEntity.Entity;
			}
			set
			{
				RemoteSite2 previous = this.siteEntity.Entity;
				if (((previous != value) || (this.siteEntity.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previous != null))
					{
						this.siteEntity.Entity = null;
						previous.Bindings.Remove(this);
					}
					this.siteEntity.Entity = value;
					if ((value != null))
					{
						value.Bindings.Add(this);
						this.category.Value = value.Code;
					}
					else
					{
						this.category.Value = default(System.String);
					}
					this.SendPropertyChanged("Site");
				}
			}
		}
		
		public override AccessRecordBase ExtraLink
		{
			get
			{
				return this.Site;
			}
		}
		
		/// <summary>
		/// Association on Name against DocumentRecord.CreatedBy. AttachAttribute and
		/// DetachAttribute keep each record's Container pointing at this entry.
		/// </summary>
		private System.Data.Linq.EntitySet<DocumentRecord> attributes;
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1811516739", Storage="attributes", OtherKey="CreatedBy", ThisKey="Name")]
		public EntitySet<DocumentRecord> Attributes
		{
			get
			{
				if ((this.AttributesLoaded == false))
				{
					this.AttributesLoaded = true;
					this.LoadAttributes(this, this.attributes, "_275277214");
				}
				return this.attributes;
			}
			set
			{
				this.attributes.Assign(value);
			}
		}
		
		private void AttachAttribute(DocumentRecord entity)
		{
			this.SendPropertyChanging();
			entity.Container = this;
		}
		
		private void DetachAttribute(DocumentRecord entity)
		{
			this.SendPropertyChanging();
			entity.Container = null;
		}
		
		private System.Data.Linq.EntitySet<DocumentRecord> secondaryAttributes;
		
		/// <summary>
		/// Has no association mapping, so LINQ to SQL does not fill it from the database. Its
		/// contents come from Assign or from the notifier.
		/// </summary>
		public EntitySet<DocumentRecord> SecondaryAttributes
		{
			get
			{
				if ((this.SecondaryAttributesLoaded == false))
				{
					this.SecondaryAttributesLoaded = true;
					this.LoadSecondaryAttributes(this, this.secondaryAttributes, "_1936980916");
				}
				return this.secondaryAttributes;
			}
			set
			{
				this.secondaryAttributes.Assign(value);
			}
		}
		
		/// <summary>
		/// Unlike AttachAttribute, this sets no back-reference on the record and only raises
		/// PropertyChanging.
		/// </summary>
		private void AttachSecondaryAttribute(DocumentRecord entity)
		{
			this.SendPropertyChanging();
		}
		
		private void DetachSecondaryAttribute(DocumentRecord entity)
		{
			this.SendPropertyChanging();
		}
		
		private System.Data.Linq.EntitySet<PermissionRecord> tags;
		
		/// <summary>
		/// Like SecondaryAttributes, it has no association mapping, and its attach and detach
		/// callbacks set no back-reference.
		/// </summary>
		public EntitySet<PermissionRecord> Tags
		{
			get
			{
				if ((this.TagsLoaded == false))
				{
					this.TagsLoaded = true;
					this.LoadTags(this, this.tags, "__927588852");
				}
				return this.tags;
			}
			set
			{
				this.tags.Assign(value);
			}
		}
		
		private void AttachTag(PermissionRecord entity)
		{
			this.SendPropertyChanging();
		}
		
		private void DetachTag(PermissionRecord entity)
		{
			this.SendPropertyChanging();
		}
		
		private System.Data.Linq.EntitySet<VersionRecord> notes2;
		
		/// <summary>
		/// Joins this entry's Name to VersionRecord.EntryId. The getter is guarded by the
		/// NotesLoaded flag.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1806861776", Storage="notes2", OtherKey="EntryId", ThisKey="Name")]
		public EntitySet<VersionRecord> Notes2
		{
			get
			{
				if ((this.NotesLoaded == false))
				{
					this.NotesLoaded = true;
					this.LoadNotes2(this, this.notes2, "_1603896808");
				}
				return this.notes2;
			}
			set
			{
				this.notes2.Assign(value);
			}
		}
		
		private void AttachNote2(VersionRecord entity)
		{
			this.SendPropertyChanging();
			entity.Entry = this;
		}
		
		private void DetachNote2(VersionRecord entity)
		{
			this.SendPropertyChanging();
			entity.Entry = null;
		}
		
		private System.Data.Linq.EntitySet<ShareRecord> files;
		
		/// <summary>
		/// Joins Name to ShareRecord.Path. The attach and detach callbacks set and clear each
		/// record's FolderEntry.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1538136989", Storage="files", OtherKey="Path", ThisKey="Name")]
		public EntitySet<ShareRecord> Files
		{
			get
			{
				if ((this.FilesLoaded == false))
				{
					this.FilesLoaded = true;
					this.LoadFiles(this, this.files, "_1495206089");
				}
				return this.files;
			}
			set
			{
				this.files.Assign(value);
			}
		}
		
		private void AttachFile(ShareRecord entity)
		{
			this.SendPropertyChanging();
			entity.FolderEntry = this;
		}
		
		private void DetachFile(ShareRecord entity)
		{
			this.SendPropertyChanging();
			entity.FolderEntry = null;
		}
		
		private System.Data.Linq.EntitySet<TagRecord> tagLinks;
		
		/// <summary>
		/// Joins Name to TagRecord.EntryID. The attach and detach callbacks maintain each link's
		/// Entry.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1702495982", Storage="tagLinks", OtherKey="EntryID", ThisKey="Name")]
		public EntitySet<TagRecord> TagLinks
		{
			get
			{
				if ((this.TagLinksLoaded == false))
				{
					this.TagLinksLoaded = true;
					this.LoadTagLinks(this, this.tagLinks, "_1389758217");
				}
				return this.tagLinks;
			}
			set
			{
				this.tagLinks.Assign(value);
			}
		}
		
		private void AttachTagLink(TagRecord entity)
		{
			this.SendPropertyChanging();
			entity.Entry = this;
		}
		
		private void DetachTagLink(TagRecord entity)
		{
			this.SendPropertyChanging();
			entity.Entry = null;
		}
		
		/// <summary>
		/// Builds a new EntitySet on every read, so adding to the result does not change TagLinks.
		/// It keeps each link's File when that file is non-null and the link is not deleted.
		/// </summary>
		public EntitySet<PermissionRecord> LinkedTags
		{
			get
			{
				EntitySet<PermissionRecord> result = new EntitySet<PermissionRecord>();
				// The null check reads TagLinks and may load it. Resetting the flag afterwards
				// makes the foreach read run LoadTagLinks again, so each call gives the notifier a
				// fresh pass.
				if((this.TagLinks != null))
				{
					this.TagLinksLoaded = false;
					foreach(var item in this.TagLinks)
					{
						if(item.File != null  && item.IsDeleted == false) result.Add(item.File);
					}
				}
				return result;
			}
		}
		
		private System.Data.Linq.EntitySet<FolderEntry2> children;
		
		/// <summary>
		/// Self-association: Name here is matched against the Reference of other entries.
		/// AttachChild and DetachChild set the child's Parent to this entry or to null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_784794492", Storage="children", OtherKey="Reference", ThisKey="Name")]
		public EntitySet<FolderEntry2> Children
		{
			get
			{
				if ((this.ChildrenLoaded == false))
				{
					this.ChildrenLoaded = true;
					this.LoadChildren(this, this.children, "_1268989865");
				}
				return this.children;
			}
			set
			{
				this.children.Assign(value);
			}
		}
		
		private void AttachChild(FolderEntry2 entity)
		{
			this.SendPropertyChanging();
			entity.Parent = this;
		}
		
		private void DetachChild(FolderEntry2 entity)
		{
			this.SendPropertyChanging();
			entity.Parent = null;
		}
		
		private System.Data.Linq.EntitySet<LockRecord> histories;
		
		/// <summary>
		/// Joins Name to LockRecord.EntryId. The callbacks maintain each record's FolderRef.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__431275502", Storage="histories", OtherKey="EntryId", ThisKey="Name")]
		public EntitySet<LockRecord> Histories
		{
			get
			{
				if ((this.HistoriesLoaded == false))
				{
					this.HistoriesLoaded = true;
					this.LoadHistories(this, this.histories, "_1661460496");
				}
				return this.histories;
			}
			set
			{
				this.histories.Assign(value);
			}
		}
		
		private void AttachHistory(LockRecord entity)
		{
			this.SendPropertyChanging();
			entity.FolderRef = this;
		}
		
		private void DetachHistory(LockRecord entity)
		{
			this.SendPropertyChanging();
			entity.FolderRef = null;
		}
		
		private System.Data.Linq.EntitySet<AuditRecord> comments;
		
		/// <summary>
		/// Joins Name to AuditRecord.EntryId. The callbacks maintain each record's OwnerEntry.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1307698394", Storage="comments", OtherKey="EntryId", ThisKey="Name")]
		public EntitySet<AuditRecord> Comments
		{
			get
			{
				if ((this.CommentsLoaded == false))
				{
					this.CommentsLoaded = true;
					this.LoadComments(this, this.comments, "__1896715286");
				}
				return this.comments;
			}
			set
			{
				this.comments.Assign(value);
			}
		}
		
		private void AttachComment(AuditRecord entity)
		{
			this.SendPropertyChanging();
			entity.OwnerEntry = this;
		}
		
		private void DetachComment(AuditRecord entity)
		{
			this.SendPropertyChanging();
			entity.OwnerEntry = null;
		}
		
		private System.Data.Linq.EntitySet<NoteRecord> permissions;
		
		/// <summary>
		/// Joins Name to NoteRecord.EntryId. The callbacks maintain OwnerEntry, as Comments does.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1857077061", Storage="permissions", OtherKey="EntryId", ThisKey="Name")]
		public EntitySet<NoteRecord> Permissions
		{
			get
			{
				if ((this.PermissionsLoaded == false))
				{
					this.PermissionsLoaded = true;
					this.LoadPermissions(this, this.permissions, "__485461617");
				}
				return this.permissions;
			}
			set
			{
				this.permissions.Assign(value);
			}
		}
		
		private void AttachPermission(NoteRecord entity)
		{
			this.SendPropertyChanging();
			entity.OwnerEntry = this;
		}
		
		private void DetachPermission(NoteRecord entity)
		{
			this.SendPropertyChanging();
			entity.OwnerEntry = null;
		}
		
		/// <summary>
		/// Works like LinkedTags: reads Permissions, resets PermissionsLoaded so the loop reloads
		/// them, and collects each non-deleted record's ParentFolder2 into a new set.
		/// </summary>
		public EntitySet<Folder2> LinkedPermissions
		{
			get
			{
				EntitySet<Folder2> result = new EntitySet<Folder2>();
				if((this.Permissions != null))
				{
					this.PermissionsLoaded = false;
					foreach(var item in this.Permissions)
					{
						if(item.ParentFolder2 != null  && item.IsDeleted == false) result.Add(item.ParentFolder2);
					}
				}
				return result;
			}
		}
		
		/// <summary>
		/// Lists the non-null references in a fixed order: Category3, FileSys, Parent, Site. The
		/// length ranges from 0 to 4. Child records compare their visitCount with this kind of
		/// count in CopyTo.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if(this.parentReferences == null)
				{
					var references = new List<ScriptibleEntity>();
					if (this.Category3 != null) references.Add(this.Category3);
					if (this.FileSys != null) references.Add(this.FileSys);
					if (this.Parent != null) references.Add(this.Parent);
					if (this.Site != null) references.Add(this.Site);
					this.parentReferences = references.ToArray();
				}
				return this.parentReferences;
			}
			set
			{
				// Only null is accepted, to clear the cache. Assigning any array is ignored.
				if(value == null) parentReferences = null;
			}
		}
		
		/// <summary>
		/// Reading this forces the lazy load of every mapped child collection. SecondaryAttributes
		/// and Tags are left out, so their records are never listed here.
		/// </summary>
		public override ScriptibleEntity[] ChildReferences
		{
			get
			{
				if(this.childReferences == null)
				{
					var references = new List<ScriptibleEntity>();
					foreach(DocumentRecord item in this.Attributes) references.Add(item);
					foreach(VersionRecord item in this.Notes2) references.Add(item);
					foreach(ShareRecord item in this.Files) references.Add(item);
					foreach(TagRecord item in this.TagLinks) references.Add(item);
					foreach(FolderEntry2 item in this.Children) references.Add(item);
					foreach(LockRecord item in this.Histories) references.Add(item);
					foreach(AuditRecord item in this.Comments) references.Add(item);
					foreach(NoteRecord item in this.Permissions) references.Add(item);
					this.childReferences = references.ToArray();
				}
				return this.childReferences;
			}
			set
			{
				if(value == null) childReferences = null;
			}
		}
		
		/// <summary>
		/// Each assignment goes through the reference setter, so this entry leaves each parent's
		/// collection and the matching key link is cleared. The Parents cache is not reset.
		/// </summary>
		public override void DetachFromParents()
		{
			this.Category3 = default(EntryCategory);
			this.FileSys = default(FileSystemTypeRecord);
			this.Parent = default(FolderEntry2);
			this.Site = default(RemoteSite2);
		}
		
		
		#region Original design method
		/// <summary>
		/// Read back by CopyTo when another parent reaches this entry again, so all parents share
		/// one copy.
		/// </summary>
		public FolderEntry CopyTarget
		{
			get { return this.copyTargetReference == null ? null : this.copyTargetReference.Target as FolderEntry; }
			set { this.copyTargetReference = new System.WeakReference(value); }
		}
		
		/// <summary>
		/// Builds an empty FolderEntry and fills it through CopyTo. With keepAttached false, the
		/// children reached only from this entry are detached from it.
		/// </summary>
		public FolderEntry CreateCopy(bool keepAttached)
		{
			var copy = new FolderEntry();
			this.CopyTo(copy, keepAttached);
			return copy;
		}
		
		/// <summary>
		/// Copies the scalar state first, then each child collection in turn. On a child's first
		/// visit it creates the copy and stores it on the child, and later visits reuse that copy.
		/// Each visit bumps visitCount. Nothing here resets IsVisited or visitCount, so a second
		/// copy pass reuses the first pass's copies.
		/// </summary>
		public void CopyTo(FolderEntry target, bool keepAttached)
		{
            // Base-class state is copied before the mapped columns.
            this.CopyBaseStateTo(target);
			target.Name = this.Name;
			target.Label = this.Label;
			target.Description = this.Description;
			target.Category = this.Category;
			target.Reference = this.Reference;
			target.Comment = this.Comment;
			target.Priority = this.Priority;
			target.Owner = this.Owner;
			target.CreatedOn = this.CreatedOn;
			target.Notes = this.Notes;
			target.Score = this.Score;
			target.StartTicks = this.StartTicks;
			target.EndTicks = this.EndTicks;
			// ToArray takes a snapshot first, because detaching a record during the loop removes
			// it from this collection.
			foreach(DocumentRecord attribute in System.Linq.Enumerable.ToArray(this.Attributes))
			{
				AccessSecurityRecord attributeCopy;
				if (attribute.IsVisited == false)
				{
				    attributeCopy = attribute.CreateCopy(keepAttached);
				    attribute.CopyReference = attributeCopy;
					attribute.IsVisited = true;
				}
				else attributeCopy = attribute.CopyReference;
				target.AccessSecurity.Add(attributeCopy);
				attribute.visitCount++;
				// Example: a record with two non-null parents is copied on the first parent's
				// visit, with count 1. On the second visit it is reused, reaches count 2 == 2, and
				// only then is detached from both parents.
				if (keepAttached == false && attribute.visitCount == attribute.Parents.Length) attribute.DetachFromParents();
			}
			foreach(VersionRecord note in System.Linq.Enumerable.ToArray(this.Notes2))
			{
				FileBackupDomain noteCopy;
				if (note.IsVisited == false)
				{
				    noteCopy = note.CreateCopy(keepAttached);
				    note.Copy = noteCopy;
					note.IsVisited = true;
				}
				else noteCopy = note.Copy;
				// Version records are copied into the target's FileBackupDomains.
				target.FileBackupDomains.Add(noteCopy);
				note.visitCount++;
				if (keepAttached == false && note.visitCount == note.Parents.Length) note.DetachFromParents();
			}
			foreach(ShareRecord file in System.Linq.Enumerable.ToArray(this.Files))
			{
				FileDataFeedAgent fileCopy;
				if (file.IsVisited == false)
				{
				    fileCopy = file.CreateCopy(keepAttached);
				    file.Owner = fileCopy;
					file.IsVisited = true;
				}
				else fileCopy = file.Owner;
				// For ShareRecord, the copy is kept in the record's Owner member, which CopyTo
				// then reads back as the cached copy.
				target.FileDataFeedAgents.Add(fileCopy);
				file.visitCount++;
				if (keepAttached == false && file.visitCount == file.Parents.Length) file.DetachFromParents();
			}
			foreach(TagRecord tagLink in System.Linq.Enumerable.ToArray(this.TagLinks))
			{
				FileLink tagLinkCopy;
				if (tagLink.IsVisited == false)
				{
				    tagLinkCopy = tagLink.CreateCopy(keepAttached);
				    tagLink.CopyTarget = tagLinkCopy;
					tagLink.IsVisited = true;
				}
				else tagLinkCopy = tagLink.CopyTarget;
				// Tag links go into target.FileLinks, cached through the link's CopyTarget.
				target.FileLinks.Add(tagLinkCopy);
				tagLink.visitCount++;
				if (keepAttached == false && tagLink.visitCount == tagLink.Parents.Length) tagLink.DetachFromParents();
			}
			foreach(FolderEntry2 child in System.Linq.Enumerable.ToArray(this.Children))
			{
				FolderEntry childCopy;
				if (child.IsVisited == false)
				{
				    childCopy = child.CreateCopy(keepAttached);
				    child.CopyTarget = childCopy;
					child.IsVisited = true;
				}
				else childCopy = child.CopyTarget;
				// Subfolder copies are built recursively through child.CreateCopy, which applies
				// the same visit rules one level down.
				target.ChildEntries.Add(childCopy);
				child.visitCount++;
				// Child entries are cut loose with DetachFromParents, which also removes them from
				// this entry's Children. The snapshot keeps the loop valid while that happens.
				if (keepAttached == false && child.visitCount == child.Parents.Length) child.DetachFromParents();
			}
			foreach(LockRecord history in System.Linq.Enumerable.ToArray(this.Histories))
			{
				FolderEntryAccess historyCopy;
				if (history.IsVisited == false)
				{
				    historyCopy = history.CreateCopy(keepAttached);
				    history.EntityCopy = historyCopy;
					history.IsVisited = true;
				}
				else historyCopy = history.EntityCopy;
				// Lock records become FolderEntryAccesses on the target.
				target.FolderEntryAccesses.Add(historyCopy);
				history.visitCount++;
				if (keepAttached == false && history.visitCount == history.Parents.Length) history.DetachFromParents();
			}
			foreach(AuditRecord comment in System.Linq.Enumerable.ToArray(this.Comments))
			{
				FolderEntryNote commentCopy;
				if (comment.IsVisited == false)
				{
				    // For AuditRecord and NoteRecord, the copy comes from Detach(keepAttached)
				    // instead of CreateCopy, and it is cached in DetachedOwner.
				    commentCopy = comment.Detach(keepAttached);
				    comment.DetachedOwner = commentCopy;
					comment.IsVisited = true;
				}
				else commentCopy = comment.DetachedOwner;
				target.FolderEntryNotes.Add(commentCopy);
				comment.visitCount++;
				if (keepAttached == false && comment.visitCount == comment.Parents.Length) comment.DetachFromParents();
			}
			foreach(NoteRecord permission in System.Linq.Enumerable.ToArray(this.Permissions))
			{
				FolderLink permissionCopy;
				if (permission.IsVisited == false)
				{
				    // Uses the same Detach and DetachedOwner caching as Comments, and places the
				    // copy in target.FolderLinks.
				    permissionCopy = permission.Detach(keepAttached);
				    permission.DetachedOwner = permissionCopy;
					permission.IsVisited = true;
				}
				else permissionCopy = permission.DetachedOwner;
				target.FolderLinks.Add(permissionCopy);
				permission.visitCount++;
				if (keepAttached == false && permission.visitCount == permission.Parents.Length) permission.DetachFromParents();
			}
		}
		#endregion
		#region INotifyPropertyChanging Members

		public override event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Every setter calls this before storing its new value, so handlers see the old state.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, FolderEntry2.emptyChangingEventArgs);
			}
		}
		#endregion
		#region INotifyPropertyChanged Members

		public override event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Builds fresh args with the property's name on every call, unlike the shared args used
		/// for PropertyChanging.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
		/// <summary>
		/// Returns the key text from Name. If Name is still null, the ToString call throws
		/// NullReferenceException.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				return this.Name.ToString();
			}
		}
	}
}
