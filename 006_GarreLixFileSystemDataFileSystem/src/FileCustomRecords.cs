/*
 * Maps three LINQ to SQL tables in the FileSys schema to entity classes that keep both ends of
 * each foreign-key link in step and raise property-change notifications. A FileCustomAudioStream
 * owns an EntitySet of FileCustomAudioHandler2 rows, and each handler also points at a
 * DataProcApplication; FileCustomDataHandler links an application to a FileCustomAppData2 in the
 * same way. Setting a reference property on a handler removes it from the old parent's collection,
 * adds it to the new one, and copies the parent's key into the handler's key column. A copy pass
 * starts at FileCustomAudioStream.CopyTo, which copies each handler once by using IsVisited,
 * visitCount and a weak CopyTarget. EntityBase3.ResetVisited clears those marks by walking
 * Children.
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
	
	/// <summary>
	/// Row keyed by the pair ApplicationId and FileId, a child of both a DataProcApplication and a
	/// FileCustomAudioStream, with no children of its own.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileCustomAudioHandler]")]
	public class FileCustomAudioHandler2 : FileCustomHandlerBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every OnPropertyChanging call; the empty property name names no single
		/// property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Backing delegate for PropertyChanging, changed only through the compare-and-swap
		/// accessors below.
		/// </summary>
		private PropertyChangingEventHandler propertyChangingHandler;
		
		private PropertyChangedEventHandler propertyChangedHandler;
		
		private EntityRef<DataProcApplication> _application;
		
		private EntityRef<FileCustomAudioStream> _audioStream;

		private string _applicationId;
		
		private string _fileId;
		
		private System.Nullable<double> _assocWeight;
		
		private string _cmdLineParameters;
		
		private System.Nullable<bool> _runAsAdmin;
		
		#region Extensibility Method Definitions

		/// <summary>
		/// Runs at the end of the constructor, after both EntityRef fields are set, and passes the
		/// new instance to NotifyRecord06.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord06(this);
		}

		public bool IsLocked
		{
			get
			{
				return false;
			}
		}

		#endregion
		
		public override event PropertyChangingEventHandler PropertyChanging
		{
			// Reads the current delegate, builds the combined one and stores it only if no other
			// thread replaced the field meanwhile; when CompareExchange returns a different
			// delegate, the loop retries from that value, so a concurrent subscription is not
			// lost.
			add
			{
				PropertyChangingEventHandler current = this.propertyChangingHandler;
				PropertyChangingEventHandler previous;
				
				do
				{
					previous = current;
					PropertyChangingEventHandler combined = (PropertyChangingEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, combined, previous);
				}
				while((object)current != (object)previous);
			}
			
			// Same retry loop with Delegate.Remove; removing a handler that was never added
			// returns the same delegate, so the swap succeeds at once and nothing changes.
			remove
			{
				PropertyChangingEventHandler current = this.propertyChangingHandler;
				PropertyChangingEventHandler previous;
				
				do
				{
					previous = current;
					PropertyChangingEventHandler reduced = (PropertyChangingEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, reduced, previous);
				}
				while((object)current != (object)previous);
			}
		}
		
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			// Same compare-and-swap pattern as PropertyChanging, applied to the PropertyChanged
			// delegate.
			add
			{
				System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
				System.ComponentModel.PropertyChangedEventHandler previous;
				
				do
				{
					previous = current;
					System.ComponentModel.PropertyChangedEventHandler combined = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, combined, previous);
				}
				while((object)current != (object)previous);
			}
			
			remove
			{
				System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
				System.ComponentModel.PropertyChangedEventHandler previous;
				
				do
				{
					previous = current;
					System.ComponentModel.PropertyChangedEventHandler reduced = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, reduced, previous);
				}
				while((object)current != (object)previous);
			}
		}
		
		/// <summary>
		/// Called before a field is overwritten; nothing is raised when no one has subscribed.
		/// </summary>
		protected virtual void OnPropertyChanging()
		{
			if (this.propertyChangingHandler != null)
				this.propertyChangingHandler(this, emptyChangingEventArgs);
		}
		
		/// <summary>
		/// Called after the field is stored, with the property's name, so listeners read the new
		/// value.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.propertyChangedHandler != null)
				this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Joins the two key parts with a colon: ApplicationId "A" and FileId "F" give "A:F". Both
		/// must be non-null, because ToString is called on each.
		/// </summary>
		public override string EntityKey {
			get {
				return ApplicationId.ToString () + ":" + FileId.ToString ();
			}
		}

		public object LinkedObject = null;
		/// <summary>
		/// Cached result of Parents, built on the first read and rebuilt only after Parents is set
		/// to null.
		/// </summary>
		private ScriptibleEntity [] parents = null;
		private ScriptibleEntity [] children = null;
		/// <summary>
		/// Weak link to this handler's copy in the current copy pass, so this record does not keep
		/// that copy alive.
		/// </summary>
		private WeakReference copyTargetRef = null;

		/// <summary>
		/// Both references start neither loaded nor assigned, which lets the first set of
		/// Application or AudioStream run even when it assigns null.
		/// </summary>
		public FileCustomAudioHandler2()
		{
			this._application = default(EntityRef<DataProcApplication>);
			this._audioStream = default(EntityRef<FileCustomAudioStream>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ApplicationID]", Storage="_applicationId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ApplicationId
		{
			get
			{
				return this._applicationId;
			}
			set
			{
				// Strings compare by value, so assigning an equal id raises no events; this setter
				// changes only the key field and leaves the Application reference as it is.
				if ((this._applicationId != value))
				{
					this.OnPropertyChanging();
					this._applicationId = value;
					this.OnPropertyChanged("ApplicationId");
				}
			}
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
					this.OnPropertyChanging();
					this._fileId = value;
					this.OnPropertyChanged("FileId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AssocWeight]", Storage="_assocWeight", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<double> AssocWeight
		{
			get
			{
				return this._assocWeight;
			}
			set
			{
				// Nullable comparison: null to null is no change, while null to 0.5 or 0.5 to null
				// is a change.
				if ((this._assocWeight != value))
				{
					this.OnPropertyChanging();
					this._assocWeight = value;
					this.OnPropertyChanged("AssocWeight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[CmdLineParameters]", Storage="_cmdLineParameters", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string CmdLineParameters
		{
			get
			{
				return this._cmdLineParameters;
			}
			set
			{
				// The NVarChar(250) length is not checked here.
				if ((this._cmdLineParameters != value))
				{
					this.OnPropertyChanging();
					this._cmdLineParameters = value;
					this.OnPropertyChanged("CmdLineParameters");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RunAsAdmin]", Storage="_runAsAdmin", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> RunAsAdmin
		{
			get
			{
				return this._runAsAdmin;
			}
			set
			{
				if ((this._runAsAdmin != value))
				{
					this.OnPropertyChanging();
					this._runAsAdmin = value;
					this.OnPropertyChanged("RunAsAdmin");
				}
			}
		}
		
		/// <summary>
		/// The setter keeps three things in step: this reference, the application's Steps
		/// collection and the ApplicationId column.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__689475278", Storage="_application", ThisKey="ApplicationId", OtherKey="ApplId", IsForeignKey=true)]
		public DataProcApplication Application
		{
			get
			{
				return this._application.Entity;
			}
			set
			{
				DataProcApplication previous = this._application.Entity;
				
				// Assigning the same object again is skipped, except before the first load or
				// assignment, so an initial null still clears the key.
				if (((object)(previous) != (object)(value)) 
							|| (this._application.HasLoadedOrAssignedValue == false))
				{
					this.OnPropertyChanging();
					
					if ((previous != null))
					{
						// The reference is cleared before the old collection is told, so if that
						// removal sets this property back to null, the setter finds previous
						// already null and returns without recursing.
						this._application.Entity = null;
						previous.Steps.Remove(this);
					}
					
					// Stored before adding to the new collection, so an add callback that assigns
					// this same application finds it already in place and does nothing.
					this._application.Entity = value;
					
					if ((value != null))
					{
						value.Steps.Add(this);
						// Copies the parent key straight into the field, so only the Application
						// event is raised, not one for ApplicationId.
						this._applicationId = value.ApplId;
					}
					
					else
					{
						// With no application, the key becomes null and EntityKey cannot be read
						// until a new id is set.
						this._applicationId = default(string);
					}
					
					this.OnPropertyChanged("Application");
				}
			}
		}

		/// <summary>
		/// Exposes the application as the SecurityEntryBase parent.
		/// </summary>
		public override SecurityEntryBase Parent {
			get {
				return this.Application;
			}
		}
		
		/// <summary>
		/// Same pattern as Application, over FileId and the stream's AudioHandlers set. That set's
		/// attach and detach callbacks assign this property again, and the ordering below is what
		/// ends that loop.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1255919836", Storage="_audioStream", ThisKey="FileId", OtherKey="FileId", IsForeignKey=true)]
		public FileCustomAudioStream AudioStream
		{
			get
			{
				return this._audioStream.Entity;
			}
			set
			{
				FileCustomAudioStream previous = this._audioStream.Entity;
				
				if (((object)(previous) != (object)(value)) 
							|| (this._audioStream.HasLoadedOrAssignedValue == false))
				{
					this.OnPropertyChanging();
					
					if ((previous != null))
					{
						this._audioStream.Entity = null;
						// Fires the stream's DetachAudioHandler, which sets AudioStream to null on
						// this handler; because the reference is already null, that inner call
						// changes nothing.
						previous.AudioHandlers.Remove(this);
					}
					
					this._audioStream.Entity = value;
					
					if ((value != null))
					{
						// Goes through the AudioHandlers getter, which may first run the stream's
						// loading hook; the Add then fires AttachAudioHandler, whose assignment
						// finds this stream already set.
						value.AudioHandlers.Add(this);
						this._fileId = value.FileId;
					}
					
					else
					{
						this._fileId = default(string);
					}
					
					this.OnPropertyChanged("AudioStream");
				}
			}
		}

		/// <summary>
		/// Exposes the stream as the EntityBase3 child.
		/// </summary>
		public override EntityBase3 Child {
			get {
				return this.AudioStream;
			}
		}

		
		/// <summary>
		/// Lazily lists the non-null links, application first and stream second, so the array holds
		/// zero to two entries; later link changes are not seen until Parents is set to null.
		/// </summary>
		public override ScriptibleEntity [] Parents {
			get {
				if ((this.parents == null)) 
				{
					System.Collections.Generic.List<ScriptibleEntity> l = new System.Collections.Generic.List<ScriptibleEntity>();
					
					if ((this.Application != null))
						l.Add(this.Application);
					
					if ((this.AudioStream != null))
						l.Add(this.AudioStream);
					this.parents = l.ToArray();
				}
				return this.parents;
			}
			
			set {
				// Only a null assignment has an effect; a non-null array is ignored.
				if ((value == null)) {
					this.parents = null;
				}
			}
		}

		/// <summary>
		/// A handler has no children, so this always caches an empty array.
		/// </summary>
		public override ScriptibleEntity [] Children {
			get {
				if ((this.children == null)) 
				{
					System.Collections.Generic.List<ScriptibleEntity> l = new System.Collections.Generic.List<ScriptibleEntity>();
					this.children = l.ToArray();
				}
				return this.children;
			}
			
			set {
				if ((value == null)) {
					this.children = null;
				}
			}
		}

		/// <summary>
		/// Goes through both setters, so the handler leaves the application's Steps and the
		/// stream's AudioHandlers, and both key columns become null.
		/// </summary>
		public override void DetachFromParents()
		{
			Application = null;
			AudioStream = null;
		}
		
        /// <summary>
        /// Returns null when no copy was recorded, when the copy has been collected, or when the
        /// target is not a FileCustomAudioHandler.
        /// </summary>
        public FileCustomAudioHandler CopyTarget {
			get {
                if (copyTargetRef == null) return null;
				return copyTargetRef.Target as FileCustomAudioHandler ;
			}
			
			set {
				copyTargetRef = new WeakReference(value);
			}
		}

		/// <summary>
		/// Builds a new FileCustomAudioHandler and fills it through CopyTo.
		/// </summary>
		public FileCustomAudioHandler CreateCopy(bool preserveLinks)
		{
			FileCustomAudioHandler copy = new FileCustomAudioHandler ();
			CopyTo (copy, preserveLinks);
			return copy;
		}
		
		/// <summary>
		/// Copies the base state, the two key columns and the three data columns; the Application
		/// and AudioStream references are not copied, only their ids.
		/// </summary>
		public void CopyTo(FileCustomAudioHandler target, bool preserveLinks)
		{
			this.CopyBaseStateTo(target);
			target.ApplicationId = ApplicationId;
			target.FileId = FileId;
			target.AssocWeight = AssocWeight;
			target.CmdLineParameters = CmdLineParameters;
			target.RunAsAdmin = RunAsAdmin;
		}
	}

	/// <summary>
	/// Hook consulted by FileCustomAudioStream when its AudioHandlers set is loaded; the default
	/// leaves result as UnHandled and changes empty.
	/// </summary>
	public abstract class AssociationHandler
	{
		
		#region Extensibility Method Definitions

		/// <summary>
		/// An override can inspect entity and entities, put rows to be reported into changes, and
		/// set result to Handled.
		/// </summary>
		public virtual void HandleEntitySetChanging(FileCustomAudioStream entity, System.Data.Linq.EntitySet<FileCustomAudioHandler2> entities, List<FileCustomAudioHandler2> changes, ref HandlingResult result)
		{
		}

		#endregion
	}

	/// <summary>
	/// Base for entities keyed by FileId that sit below an AudioFileBase reached through FileLink.
	/// </summary>
	public abstract class EntityBase3 : ScriptibleEntity
	{
		
		public abstract event PropertyChangingEventHandler PropertyChanging;

		public abstract event PropertyChangedEventHandler PropertyChanged;

		public abstract string FileId {get; set;}

		public abstract AudioFileBase FileLink {get;}

		/// <summary>
		/// Value equality of the two ids, so two null ids count as equal; other must not be null.
		/// </summary>
		public bool HasSameFileId(EntityBase3 other)
		{
			return this.FileId == other.FileId;
		}

		/// <summary>
		/// Copies the base state first, then the id; the target's FileId setter raises its own
		/// events.
		/// </summary>
		public virtual void CopyIdTo(EntityBase3 other) 
		{
			this.CopyBaseStateTo(other);
			other.FileId = this.FileId;		}

		/// <summary>
		/// Recurses only while IsVisited is true, so a node already reset is skipped when it is
		/// reached again through another parent.
		/// </summary>
		public override void ResetVisited() {
			if (IsVisited) {
				IsVisited = false;
				visitCount = 0;
				foreach (ScriptibleEntity l in this.Children) {
					l.ResetVisited ();
				}
			}
		}
	}

	/// <summary>
	/// Row keyed by FileId alone, a child of a FileAudioStream through File and the parent of the
	/// handlers in AudioHandlers.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileCustomAudioStream]")]
	public class FileCustomAudioStream : EntityBase3, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private PropertyChangingEventHandler propertyChangingHandler;
		
		private PropertyChangedEventHandler propertyChangedHandler;
		
		private EntityRef<FileAudioStream> _file;
		
		private string _fileId;
		
		/// <summary>
		/// Its attach and detach callbacks set each handler's AudioStream, so adding or removing a
		/// handler here also relinks the handler.
		/// </summary>
		private EntitySet<FileCustomAudioHandler2> _audioHandlers;
		
		#region Extensibility Method Definitions

        /// <summary>
        /// Optional hook asked by OnAudioHandlersLoading; when it is null, no handler is consulted.
        /// </summary>
        public AssociationHandler changeHandler = null;
		/// <summary>
		/// Runs at the end of the constructor, after the handler set exists, and passes the new
		/// stream to NotifyRecord08.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord08(this);
		}

		/// <summary>
		/// Called from the AudioHandlers getter whenever audioHandlersLoaded is false. Rows that
		/// changeHandler puts into changes are reported to NotifyRecords06 with setName; when
		/// changes is empty, nothing is reported.
		/// </summary>
		private void OnAudioHandlersLoading(ScriptibleEntity sender, EntitySet<FileCustomAudioHandler2> entities, string setName)
		{
			List<FileCustomAudioHandler2> changes = new List<FileCustomAudioHandler2> ();
			HandlingResult result = HandlingResult.UnHandled;
			// result starts as UnHandled and is passed by reference so the hook can change it.
			if (changeHandler != null) changeHandler.HandleEntitySetChanging(this, entities, changes, ref result);
			if (result != HandlingResult.Handled)
			{
                var loaded = new List<FileCustomAudioHandler2>(entities);
			}
			// IsDataInitializing is cleared on each row only after the data context has received
			// the whole batch.
			if (changes.Count > 0) {
				bool changed;
				FileSystemVShellDataContext.NotifyRecords06(this, changes, setName, out changed);
				foreach (FileCustomAudioHandler2 handler in changes) {
					handler.IsDataInitializing = false;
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

		#endregion
		
		public override event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				PropertyChangingEventHandler current = this.propertyChangingHandler;
				PropertyChangingEventHandler previous;
				
				do
				{
					previous = current;
					PropertyChangingEventHandler combined = (PropertyChangingEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, combined, previous);
				}
				while((object)current != (object)previous);
			}
			
			remove
			{
				PropertyChangingEventHandler current = this.propertyChangingHandler;
				PropertyChangingEventHandler previous;
				
				do
				{
					previous = current;
					PropertyChangingEventHandler reduced = (PropertyChangingEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, reduced, previous);
				}
				while((object)current != (object)previous);
			}
		}
		
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
				System.ComponentModel.PropertyChangedEventHandler previous;
				
				do
				{
					previous = current;
					System.ComponentModel.PropertyChangedEventHandler combined = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, combined, previous);
				}
				while((object)current != (object)previous);
			}
			
			remove
			{
				System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
				System.ComponentModel.PropertyChangedEventHandler previous;
				
				do
				{
					previous = current;
					System.ComponentModel.PropertyChangedEventHandler reduced = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, reduced, previous);
				}
				while((object)current != (object)previous);
			}
		}
		
		protected virtual void OnPropertyChanging()
		{
			if (this.propertyChangingHandler != null)
				this.propertyChangingHandler(this, emptyChangingEventArgs);
		}
		
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.propertyChangedHandler != null)
				this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// The key is the FileId alone, which must be non-null.
		/// </summary>
		public override string EntityKey {
			get {
				return FileId.ToString ();
			}
		}

		/// <summary>
		/// Stays false until AudioHandlers is first read; Applications sets it back to false so the
		/// loading hook runs again.
		/// </summary>
		public bool audioHandlersLoaded = false;
		public bool IsDetached = false;
		public object LinkedObject = null;
		private ScriptibleEntity [] parents = null;
		private ScriptibleEntity [] children = null;
		private WeakReference copyTargetRef = null;

		/// <summary>
		/// The handler set and its callbacks are created before OnCreated runs.
		/// </summary>
		public FileCustomAudioStream()
		{
			this._file = default(EntityRef<FileAudioStream>);
			this._audioHandlers = new EntitySet<FileCustomAudioHandler2>(new Action<FileCustomAudioHandler2>(this.AttachAudioHandler), new Action<FileCustomAudioHandler2>(this.DetachAudioHandler));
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
				// Changing FileId here does not update FileId on the handlers already in
				// AudioHandlers.
				if ((this._fileId != value))
				{
					this.OnPropertyChanging();
					this._fileId = value;
					this.OnPropertyChanged("FileId");
				}
			}
		}
		
		/// <summary>
		/// Same link-syncing setter as on the handlers, over the file's Backups collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1572076025", Storage="_file", ThisKey="FileId", OtherKey="FileId", IsForeignKey=true)]
		public FileAudioStream File
		{
			get
			{
				return this._file.Entity;
			}
			set
			{
				FileAudioStream previous = this._file.Entity;
				
				if (((object)(previous) != (object)(value)) 
							|| (this._file.HasLoadedOrAssignedValue == false))
				{
					this.OnPropertyChanging();
					
					if ((previous != null))
					{
						this._file.Entity = null;
						previous.Backups.Remove(this);
					}
					
					this._file.Entity = value;
					
					if ((value != null))
					{
						value.Backups.Add(this);
						// Copies the file's key into this row's key field without raising a FileId
						// event.
						this._fileId = value.FileId;
					}
					
					else
					{
						this._fileId = default(string);
					}
					
					this.OnPropertyChanged("File");
				}
			}
		}

		/// <summary>
		/// Exposes File as the AudioFileBase required by EntityBase3.
		/// </summary>
		public override AudioFileBase FileLink {
			get {
				return this.File;
			}
		}
		
		/// <summary>
		/// Holds the handlers whose FileId equals this stream's FileId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1365012527", Storage="_audioHandlers", OtherKey="FileId", ThisKey="FileId")]
		public System.Data.Linq.EntitySet<FileCustomAudioHandler2> AudioHandlers
		{
			get
			{
				// The flag is set before the hook runs, so reading AudioHandlers from inside the
				// hook returns the set without loading again.
				if ((this.audioHandlersLoaded == false))
				{
					this.audioHandlersLoaded = true;
					this.OnAudioHandlersLoading(this, this._audioHandlers, "__1106786302");
				}
				return this._audioHandlers;
			}
			set
			{
				// Assign fills the existing set instead of replacing the object, so the callbacks
				// wired in the constructor stay in use.
				this._audioHandlers.Assign(value);
			}
		}
		
		/// <summary>
		/// Callback for additions: raises this stream's PropertyChanging, then points the handler
		/// here, and the handler's setter copies this FileId into it.
		/// </summary>
		private void AttachAudioHandler(FileCustomAudioHandler2 entity)
		{
			this.OnPropertyChanging();
			entity.AudioStream = this;
		}
		
		/// <summary>
		/// Callback for removals: clears the handler's link, which also sets its FileId to null.
		/// </summary>
		private void DetachAudioHandler(FileCustomAudioHandler2 entity)
		{
			this.OnPropertyChanging();
			entity.AudioStream = null;
		}
		
		/// <summary>
		/// Builds a new, unattached EntitySet on every read from the handlers' applications,
		/// skipping handlers that have no application or are marked deleted.
		/// </summary>
		public System.Data.Linq.EntitySet<DataProcApplication> Applications
		{
			get
			{
				EntitySet<DataProcApplication> apps = new EntitySet<DataProcApplication>();
				if(AudioHandlers != null)
				{
					// The null check above has already read AudioHandlers; resetting the flag
					// makes the foreach read run the loading hook again, so one call can run it
					// twice.
					audioHandlersLoaded = false;
					foreach(FileCustomAudioHandler2 handler in AudioHandlers)
					{
						if(handler.Application != null && handler.IsDeleted == false)
						{
							apps.Add(handler.Application);
						}
					}
				}
				return apps;
			}
		}
		
		/// <summary>
		/// Lists only File, so the array holds zero or one entry; it is cached until Parents is set
		/// to null.
		/// </summary>
		public override ScriptibleEntity [] Parents {
			get {
				if ((this.parents == null)) 
				{
					System.Collections.Generic.List<ScriptibleEntity> l = new System.Collections.Generic.List<ScriptibleEntity>();
					
					if ((this.File != null))
						l.Add(this.File);
					this.parents = l.ToArray();
				}
				return this.parents;
			}
			
			set {
				if ((value == null)) {
					this.parents = null;
				}
			}
		}

		/// <summary>
		/// Snapshot of AudioHandlers taken on the first read, which may also run the loading hook;
		/// handlers added later appear only after Children is set to null.
		/// </summary>
		public override ScriptibleEntity [] Children {
			get {
				if ((this.children == null)) 
				{
					System.Collections.Generic.List<ScriptibleEntity> l = new System.Collections.Generic.List<ScriptibleEntity>();
					
					foreach (FileCustomAudioHandler2 c in AudioHandlers)
						l.Add(c);
					this.children = l.ToArray();
				}
				return this.children;
			}
			
			set {
				if ((value == null)) {
					this.children = null;
				}
			}
		}

		/// <summary>
		/// Detaches from the file only; the handlers in AudioHandlers stay linked to this stream.
		/// </summary>
		public override void DetachFromParents()
		{
			File = null;
		}
		
        /// <summary>
        /// Weak link to this stream's copy; returns null if no copy was recorded, if it was
        /// collected, or if the target is of another type.
        /// </summary>
        public FileCustomAudioStream2 CopyTarget {
			get {
                if (copyTargetRef == null) return null;
				return copyTargetRef.Target as FileCustomAudioStream2 ;
			}
			
			set {
				copyTargetRef = new WeakReference(value);
			}
		}

		/// <summary>
		/// Builds a new FileCustomAudioStream2 and fills it through CopyTo.
		/// </summary>
		public FileCustomAudioStream2 CreateCopy(bool preserveLinks)
		{
			FileCustomAudioStream2 copy = new FileCustomAudioStream2 ();
			CopyTo (copy, preserveLinks);
			return copy;
		}
		
		/// <summary>
		/// Copies this stream into target: the file snapshot, then the id as FileName, then one
		/// copy of each handler, with a handler shared between parents copied only once per pass.
		/// </summary>
		public void CopyTo(FileCustomAudioStream2 target, bool preserveLinks)
		{
			this.CopyBaseStateTo(target);
			// File must be non-null here; it writes its own snapshot into target before the
			// handlers are added.
			File.CopyToSnapshot (target, preserveLinks);
			target.FileName = FileId;
			// Taken as an array first because DetachFromParents below removes handlers from
			// AudioHandlers, and changing the set while enumerating it would fail.
			FileCustomAudioHandler2[] handlers = System.Linq.Enumerable.ToArray(AudioHandlers);
			foreach (FileCustomAudioHandler2 handler in handlers) {
				FileCustomAudioHandler copy;
				// A handler marked by an earlier visit in the same pass reuses the copy recorded
				// then, so every target that reaches it shares one copy.
				if (handler.IsVisited == false) {
					copy = handler.CreateCopy (preserveLinks);
					handler.CopyTarget = copy;
					handler.IsVisited = true;
				}
				
				else
					copy = handler.CopyTarget;
				target.AudioHandlers.Add(copy);
				// With preserveLinks false, a handler is detached once visitCount reaches
				// Parents.Length. For example, a handler with an application and this stream has
				// two Parents: this visit brings the count to 1 and leaves it linked, and a second
				// visit in the same pass brings it to 2 and detaches it. A handler with no
				// application has one Parent and is detached at once.
				handler.visitCount++;
				if (preserveLinks == false && handler.visitCount == handler.Parents.Length) handler.DetachFromParents();
			}
		}
	}

	/// <summary>
	/// Same shape as FileCustomAudioHandler2 for FileCustomDataHandler rows: keyed by ApplicationId
	/// and FileId, linked to an application through its Inputs and to a FileCustomAppData2 through
	/// its AppDataItems.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileCustomDataHandler]")]
	public class FileCustomDataHandler : FileCustomDataHandlerBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every OnPropertyChanging call; the empty name names no single property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private PropertyChangingEventHandler propertyChangingHandler;
		
		private PropertyChangedEventHandler propertyChangedHandler;
		
		private EntityRef<DataProcApplication> _application;
		
		private EntityRef<FileCustomAppData2> _dataFile;

		private string _applicationId;
		
		private string _fileId;
		
		private System.Nullable<double> _assocWeight;
		
		private string _cmdLineParameters;
		
		private System.Nullable<bool> _runAsAdmin;
		
		#region Extensibility Method Definitions

		/// <summary>
		/// Runs at the end of the constructor and passes the new instance to NotifyRecord10.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord10(this);
		}

		public bool IsLocked
		{
			get
			{
				return false;
			}
		}

		#endregion
		
		public override event PropertyChangingEventHandler PropertyChanging
		{
			// Compare-and-swap loop that retries until no other thread has changed the delegate
			// between the read and the store.
			add
			{
				PropertyChangingEventHandler current = this.propertyChangingHandler;
				PropertyChangingEventHandler previous;
				
				do
				{
					previous = current;
					PropertyChangingEventHandler combined = (PropertyChangingEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, combined, previous);
				}
				while((object)current != (object)previous);
			}
			
			remove
			{
				PropertyChangingEventHandler current = this.propertyChangingHandler;
				PropertyChangingEventHandler previous;
				
				do
				{
					previous = current;
					PropertyChangingEventHandler reduced = (PropertyChangingEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, reduced, previous);
				}
				while((object)current != (object)previous);
			}
		}
		
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
				System.ComponentModel.PropertyChangedEventHandler previous;
				
				do
				{
					previous = current;
					System.ComponentModel.PropertyChangedEventHandler combined = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, combined, previous);
				}
				while((object)current != (object)previous);
			}
			
			remove
			{
				System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
				System.ComponentModel.PropertyChangedEventHandler previous;
				
				do
				{
					previous = current;
					System.ComponentModel.PropertyChangedEventHandler reduced = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, reduced, previous);
				}
				while((object)current != (object)previous);
			}
		}
		
		protected virtual void OnPropertyChanging()
		{
			if (this.propertyChangingHandler != null)
				this.propertyChangingHandler(this, emptyChangingEventArgs);
		}
		
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.propertyChangedHandler != null)
				this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// The key is "ApplicationId:FileId"; both parts must be non-null.
		/// </summary>
		public override string EntityKey {
			get {
				return ApplicationId.ToString () + ":" + FileId.ToString ();
			}
		}

		public object LinkedObject = null;
		private ScriptibleEntity [] parents = null;
		private ScriptibleEntity [] children = null;
		private WeakReference copyTargetRef = null;

		/// <summary>
		/// Both references start neither loaded nor assigned, so the first assignment always runs,
		/// even one of null.
		/// </summary>
		public FileCustomDataHandler()
		{
			this._application = default(EntityRef<DataProcApplication>);
			this._dataFile = default(EntityRef<FileCustomAppData2>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ApplicationID]", Storage="_applicationId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ApplicationId
		{
			get
			{
				return this._applicationId;
			}
			set
			{
				if ((this._applicationId != value))
				{
					this.OnPropertyChanging();
					this._applicationId = value;
					this.OnPropertyChanged("ApplicationId");
				}
			}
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
					this.OnPropertyChanging();
					this._fileId = value;
					this.OnPropertyChanged("FileId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AssocWeight]", Storage="_assocWeight", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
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
					this.OnPropertyChanging();
					this._assocWeight = value;
					this.OnPropertyChanged("AssocWeight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[CmdLineParameters]", Storage="_cmdLineParameters", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string CmdLineParameters
		{
			get
			{
				return this._cmdLineParameters;
			}
			set
			{
				if ((this._cmdLineParameters != value))
				{
					this.OnPropertyChanging();
					this._cmdLineParameters = value;
					this.OnPropertyChanged("CmdLineParameters");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RunAsAdmin]", Storage="_runAsAdmin", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<bool> RunAsAdmin
		{
			get
			{
				return this._runAsAdmin;
			}
			set
			{
				if ((this._runAsAdmin != value))
				{
					this.OnPropertyChanging();
					this._runAsAdmin = value;
					this.OnPropertyChanged("RunAsAdmin");
				}
			}
		}
		
		/// <summary>
		/// Keeps this reference, the application's Inputs and ApplicationId in step, using the same
		/// ordering as the audio handler, so a re-entrant reset from the collection finds nothing
		/// to change.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_436259912", Storage="_application", ThisKey="ApplicationId", OtherKey="ApplId", IsForeignKey=true)]
		public DataProcApplication Application
		{
			get
			{
				return this._application.Entity;
			}
			set
			{
				DataProcApplication previous = this._application.Entity;
				
				if (((object)(previous) != (object)(value)) 
							|| (this._application.HasLoadedOrAssignedValue == false))
				{
					this.OnPropertyChanging();
					
					if ((previous != null))
					{
						this._application.Entity = null;
						previous.Inputs.Remove(this);
					}
					
					this._application.Entity = value;
					
					if ((value != null))
					{
						value.Inputs.Add(this);
						// Copies the parent key straight into the field without an ApplicationId
						// event.
						this._applicationId = value.ApplId;
					}
					
					else
					{
						this._applicationId = default(string);
					}
					
					this.OnPropertyChanged("Application");
				}
			}
		}

		public override SecurityEntryBase Parent {
			get {
				return this.Application;
			}
		}
		
		/// <summary>
		/// Same pattern over FileId and the data file's AppDataItems collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__2126683870", Storage="_dataFile", ThisKey="FileId", OtherKey="FileId", IsForeignKey=true)]
		public FileCustomAppData2 DataFile
		{
			get
			{
				return this._dataFile.Entity;
			}
			set
			{
				FileCustomAppData2 previous = this._dataFile.Entity;
				
				if (((object)(previous) != (object)(value)) 
							|| (this._dataFile.HasLoadedOrAssignedValue == false))
				{
					this.OnPropertyChanging();
					
					if ((previous != null))
					{
						this._dataFile.Entity = null;
						previous.AppDataItems.Remove(this);
					}
					
					this._dataFile.Entity = value;
					
					if ((value != null))
					{
						value.AppDataItems.Add(this);
						// Copies the data file's key into this row's key field without a FileId
						// event.
						this._fileId = value.FileId;
					}
					
					else
					{
						this._fileId = default(string);
					}
					
					this.OnPropertyChanged("DataFile");
				}
			}
		}

		/// <summary>
		/// Exposes the data file as the DataEntityBase child.
		/// </summary>
		public override DataEntityBase Child {
			get {
				return this.DataFile;
			}
		}

		
		/// <summary>
		/// Lazily lists the non-null links, application first and data file second; the array is
		/// cached until Parents is set to null.
		/// </summary>
		public override ScriptibleEntity [] Parents {
			get {
				if ((this.parents == null)) 
				{
					System.Collections.Generic.List<ScriptibleEntity> l = new System.Collections.Generic.List<ScriptibleEntity>();
					
					if ((this.Application != null))
						l.Add(this.Application);
					
					if ((this.DataFile != null))
						l.Add(this.DataFile);
					this.parents = l.ToArray();
				}
				return this.parents;
			}
			
			set {
				if ((value == null)) {
					this.parents = null;
				}
			}
		}

		/// <summary>
		/// A data handler has no children, so this always caches an empty array.
		/// </summary>
		public override ScriptibleEntity [] Children {
			get {
				if ((this.children == null)) 
				{
					System.Collections.Generic.List<ScriptibleEntity> l = new System.Collections.Generic.List<ScriptibleEntity>();
					this.children = l.ToArray();
				}
				return this.children;
			}
			
			set {
				if ((value == null)) {
					this.children = null;
				}
			}
		}

		/// <summary>
		/// Goes through both setters, so the handler leaves both parent collections and both key
		/// columns become null.
		/// </summary>
		public override void DetachFromParents()
		{
			Application = null;
			DataFile = null;
		}
		
        /// <summary>
        /// Weak link to this handler's copy; returns null if it is missing, collected or of another
        /// type.
        /// </summary>
        public FileCustomDataHandler2 CopyTarget {
			get {
                if (copyTargetRef == null) return null;
				return copyTargetRef.Target as FileCustomDataHandler2 ;
			}
			
			set {
				copyTargetRef = new WeakReference(value);
			}
		}

		/// <summary>
		/// Builds a new FileCustomDataHandler2 and fills it through CopyTo.
		/// </summary>
		public FileCustomDataHandler2 CreateCopy(bool preserveLinks)
		{
			FileCustomDataHandler2 copy = new FileCustomDataHandler2 ();
			CopyTo (copy, preserveLinks);
			return copy;
		}
		
		/// <summary>
		/// Copies the base state, the key columns and the data columns; the parent references are
		/// not copied.
		/// </summary>
		public void CopyTo(FileCustomDataHandler2 target, bool preserveLinks)
		{
			this.CopyBaseStateTo(target);
			target.ApplicationId = ApplicationId;
			target.FileId = FileId;
			target.AssocWeight = AssocWeight;
			target.CmdLineParameters = CmdLineParameters;
			target.RunAsAdmin = RunAsAdmin;
		}
	}
}
#pragma warning restore 1591
