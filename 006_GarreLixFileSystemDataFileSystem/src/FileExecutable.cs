/*
 * Maps two LINQ to SQL tables: executable file rows (FileExecutable) and the link rows
 * (FileExecutableHandler) that join an executable to a DataProcApplication. It also declares an
 * abstract hook class and an abstract column base class. Every mapped setter raises
 * PropertyChanging before storing and PropertyChanged after, so a DataContext change tracker sees
 * edits. Association setters keep both sides in step: a child moves between the parents'
 * collections and copies the parent's key into its own key field. Collections run an optional
 * change-handler hook on first read, guarded by Loaded flags. CopyTo builds a parallel "2" graph,
 * using IsVisited and visitCount so a child shared by two parents is cloned once.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Threading;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using System;
	using System.Linq.Expressions;
	using System.ComponentModel;

	/// <summary>
	/// Rows of FileSys.[FileExecutable], keyed by FileId. The ExeParameters and MetaInfo columns
	/// are exposed through the base class's Label and Category properties.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileExecutable]")]
	public class FileExecutable : FileItemBase, INotifyPropertyChanging, INotifyPropertyChanged
	{

		/// <summary>
		/// Backing delegate for PropertyChanging. It is changed only through the compare-exchange
		/// add and remove accessors below.
		/// </summary>
		private PropertyChangingEventHandler propertyChangingHandler;

		private PropertyChangedEventHandler propertyChangedHandler;

		/// <summary>
		/// One shared args instance with an empty property name is reused for every
		/// PropertyChanging raise, so no allocation happens per change. Listeners cannot learn from
		/// it which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty)
		;

		/// <summary>
		/// Holds the parent FileApplication2. The default value counts as not loaded or assigned,
		/// which the FileEntry setter checks through HasLoadedOrAssignedValue.
		/// </summary>
		private EntityRef<FileApplication2> _fileEntry;

		private string _fileId;

		/// <summary>
		/// Deferred column value. HasLoadedOrAssignedValue stays false until the value is read or
		/// assigned.
		/// </summary>
		private Link<string> _exeParameters;

		private Link<string> _metaInfo;

		/// <summary>
		/// Filled through the Applications property. The attach and detach callbacks set in the
		/// constructor keep each member's back-reference pointing at this executable.
		/// </summary>
		private EntitySet<DataProcApplication> _applications;

		private EntitySet<FileExecutableHandler> _handlers;

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		#region Расширяемость

		/// <summary>
		/// Runs as the last step of the constructor, after both entity sets exist, and hands the
		/// new instance to the data context's static notifier.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord24(this);
		}

		#endregion

		/// <summary>
		/// Lets ChangeHandler process the set. The handler may fill added and may set action
		/// through the ref parameter. Whatever action ends up as, a non-empty added list is passed
		/// to RaiseLabelBatch with the relation key, and then IsDataInitializing is cleared on each
		/// entity in it. With no ChangeHandler, added stays empty and nothing further happens.
		/// </summary>
		private void ApplyApplicationChanges (ScriptibleEntity sender, EntitySet<DataProcApplication> entitySet, string relationKey)
		{
			var added = new List<DataProcApplication>();
			HandlingResult action = HandlingResult.UnHandled;
			if (ChangeHandler != null)
				ChangeHandler.ApplyFileEntityChanges(this, entitySet, added, ref action);
			if (action != HandlingResult.Handled)
				{
					var newList = new List<DataProcApplication>(entitySet);
				}
				if (added.Count > 0)
				{
						bool batchResult;
						FileSystemVShellDataContext.RaiseLabelBatch(this, added, relationKey, out batchResult);
						// Clears the flag only after the batch call, so each added entity is still
						// marked as initializing while RaiseLabelBatch sees it.
						foreach (DataProcApplication deletedEntity in added)
					deletedEntity.IsDataInitializing = false;
				}
		}

		/// <summary>
		/// Same pattern as ApplyApplicationChanges, for handler rows. It goes through
		/// ApplyChildChanges and then NotifyRecords26.
		/// </summary>
		private void ApplyHandlerChanges (ScriptibleEntity sender, EntitySet<FileExecutableHandler> entitySet, string relationKey)
		{
			var added = new List<FileExecutableHandler>();
			HandlingResult action = HandlingResult.UnHandled;
			if (ChangeHandler != null)
				ChangeHandler.ApplyChildChanges(this, entitySet, added, ref action);
			if (action != HandlingResult.Handled)
				{
					var newList = new List<FileExecutableHandler>(entitySet);
				}
				if (added.Count > 0)
				{
						bool batchResult;
						FileSystemVShellDataContext.NotifyRecords26(this, added, relationKey, out batchResult);
						foreach (FileExecutableHandler deletedEntity in added)
					deletedEntity.IsDataInitializing = false;
				}
		}

		/// <summary>
		/// Lock-free subscribe and unsubscribe. Each pass reads the current delegate, builds the
		/// combined or reduced one, and swaps it in only if the field still holds what was read.
		/// Otherwise it retries, so concurrent callers do not lose each other's handlers.
		/// </summary>
		public override event PropertyChangingEventHandler PropertyChanging { add { PropertyChangingEventHandler h = this.propertyChangingHandler; PropertyChangingEventHandler n = null; do { n = h; PropertyChangingEventHandler t = (PropertyChangingEventHandler) global::System.Delegate.Combine(n, value); h = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, t, n); } while ((h != n)); } remove { PropertyChangingEventHandler h = this.propertyChangingHandler; PropertyChangingEventHandler n = null; do { n = h; PropertyChangingEventHandler t = (PropertyChangingEventHandler) global::System.Delegate.Remove(n, value); h = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, t, n); } while ((h != n)); } }

		public override event PropertyChangedEventHandler PropertyChanged { add { PropertyChangedEventHandler h = this.propertyChangedHandler; PropertyChangedEventHandler n = null; do { n = h; PropertyChangedEventHandler t = (PropertyChangedEventHandler) global::System.Delegate.Combine(n, value); h = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, t, n); } while ((h != n)); } remove { PropertyChangedEventHandler h = this.propertyChangedHandler; PropertyChangedEventHandler n = null; do { n = h; PropertyChangedEventHandler t = (PropertyChangedEventHandler) global::System.Delegate.Remove(n, value); h = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, t, n); } while ((h != n)); } }

		/// <summary>
		/// Does nothing when nobody is subscribed. It always passes the shared empty-name args.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.propertyChangingHandler != null))
			{
				this.propertyChangingHandler(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// Allocates fresh args on each call so the property name reaches the listener.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.propertyChangedHandler != null))
			{
				this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Calls ToString on FileId, so FileId must be set before this is read.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				return (FileId.ToString() );
			}
		}

		/// <summary>
		/// Optional hook that the Applications and Handlers getters consult on their first read.
		/// When it is null, that first read only sets the Loaded flag.
		/// </summary>
		public EntityChangeHandler2 ChangeHandler = null;

		public object Tag = null;

		/// <summary>
		/// Set to true on the first read of Applications so the hook runs once. Setting it back to
		/// false makes the next read run the hook again.
		/// </summary>
		public bool ApplicationsLoaded = false;

		/// <summary>
		/// The same guard for Handlers. LinkedApplications resets it on every read.
		/// </summary>
		public bool HandlersLoaded = false;

		public bool IsModified = false;

		/// <summary>
		/// Lazily built arrays for Parents and Children. Assigning null to those properties is the
		/// only way to rebuild them.
		/// </summary>
		private ScriptibleEntity[] parentsCache = null;

		private ScriptibleEntity[] childrenCache = null;

		/// <summary>
		/// Weak, so a snapshot no longer referenced elsewhere can be garbage-collected.
		/// </summary>
		private WeakReference snapshotRef = null;

		/// <summary>
		/// Wiring the attach and detach callbacks here means that adding an application to
		/// Applications sets its Application property to this, and removing it clears that
		/// property.
		/// </summary>
		public FileExecutable()
		{
			this._fileEntry = default(EntityRef<FileApplication2>);
			this._applications = new EntitySet<DataProcApplication>(new Action<DataProcApplication>(this.attach_Applications), new Action<DataProcApplication>(detach_Applications));
			this._handlers = new EntitySet<FileExecutableHandler>(new Action<FileExecutableHandler>(this.attach_Handlers), new Action<FileExecutableHandler>(detach_Handlers));
			OnCreated();
		}

		/// <summary>
		/// Primary key column. The setter raises events only when the string actually differs.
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
					this.SendPropertyChanging();
					this._fileId = value;
					this.SendPropertyChanged("FileId");
				}
			}
		}

		/// <summary>
		/// Deferred column. When not yet loaded, reading Value loads it, and the read is wrapped in
		/// Changing and Changed events for "Label", so listeners see the first load as a change.
		/// Later reads return the value directly.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ExeParameters]", Storage="_exeParameters", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Label
		{
			get
			{
				if ((this._exeParameters.HasLoadedOrAssignedValue == false))
				{
					this.SendPropertyChanging();
					string ___qtemp = this._exeParameters.Value;
					this.SendPropertyChanged("Label");
					return ___qtemp;
				}
				else
				{
					return this._exeParameters.Value;
				}
			}
			set
			{
				// Reading Value for the comparison may itself trigger the deferred load first.
				if ((this._exeParameters.Value != value))
				{
					this.SendPropertyChanging();
					this._exeParameters.Value = value;
					this.SendPropertyChanged("Label");
				}
			}
		}

		/// <summary>
		/// Reports whether the deferred value is present. Assignments to it are ignored.
		/// </summary>
		public bool ExeParametersLoaded
		{
			get
			{
				return this._exeParameters.HasLoadedOrAssignedValue;
			}
			set
			{
			}
		}

		/// <summary>
		/// Same deferred pattern as Label, backed by the MetaInfo column (up to 2500 characters)
		/// and raising "Category".
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[MetaInfo]", Storage="_metaInfo", DbType="NVarChar(2500) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Category
		{
			get
			{
				if ((this._metaInfo.HasLoadedOrAssignedValue == false))
				{
					this.SendPropertyChanging();
					string ___qtemp = this._metaInfo.Value;
					this.SendPropertyChanged("Category");
					return ___qtemp;
				}
				else
				{
					return this._metaInfo.Value;
				}
			}
			set
			{
				if ((this._metaInfo.Value != value))
				{
					this.SendPropertyChanging();
					this._metaInfo.Value = value;
					this.SendPropertyChanged("Category");
				}
			}
		}

		/// <summary>
		/// Reports whether MetaInfo has been loaded or assigned. Assignments to it are ignored.
		/// </summary>
		public bool MetaInfoLoaded
		{
			get
			{
				return this._metaInfo.HasLoadedOrAssignedValue;
			}
			set
			{
			}
		}

		/// <summary>
		/// Foreign key to FileApplication2, matched on FileId on both sides. The setter also runs
		/// when the reference was never loaded or assigned, so a first assignment of an equal value
		/// still registers. Moving from parent Q to parent P with FileId "A" removes this from
		/// Q.ApplicationChildren, adds it to P.ApplicationChildren, sets _fileId to "A" without
		/// raising FileId events, then raises "FileEntry".
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1089347374", Storage="_fileEntry", ThisKey="FileId", OtherKey="FileId", IsForeignKey=true)]
		public FileApplication2 FileEntry
		{
			get
			{
				return this._fileEntry.Entity;
			}
			set
			{
				FileApplication2 v = this._fileEntry.Entity;
				if (((v != value) 
							|| (this._fileEntry.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((v != null))
					{
						// The reference is cleared before the Remove, so a callback that sets
						// FileEntry to null again finds nothing to change.
						this._fileEntry.Entity = null;
						v.ApplicationChildren.Remove(this);
					}
					this._fileEntry.Entity = value;
					if ((value != null))
					{
						value.ApplicationChildren.Add(this);
						this._fileId = value.FileId;
					}
					else
					{
						// Clearing the parent also clears the key field.
						this._fileId = default(string);
					}
					this.SendPropertyChanged("FileEntry");
				}
			}
		}

		public override AppInfoBase DetailRecord
		{
			get
			{
				return this.FileEntry;
			}
		}

		/// <summary>
		/// Applications whose ApplId equals this FileId. The flag is set before the hook runs, so a
		/// read of Applications from inside the hook does not run it again.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1234372371", Storage="_applications", OtherKey="ApplId", ThisKey="FileId")]
		public EntitySet<DataProcApplication> Applications
		{
			get
			{
               if (ApplicationsLoaded == false)
               {
                  ApplicationsLoaded = true;
                  ApplyApplicationChanges(this, this._applications, "__481689859");
               }
					return this._applications;
			}
			set
			{
				// Assign replaces the set's contents, which fires the attach and detach callbacks
				// for the entities it adds and removes.
				this._applications.Assign(value);
			}
		}

		/// <summary>
		/// Called by the EntitySet when an entity is added. It raises Changing on this executable,
		/// then points the entity back at it.
		/// </summary>
		private void attach_Applications(DataProcApplication entity)
		{
			this.SendPropertyChanging();
			entity.Application = this;
		}

		/// <summary>
		/// Called by the EntitySet when an entity is removed. It raises Changing on this executable
		/// and clears the entity's back-reference.
		/// </summary>
		private void detach_Applications(DataProcApplication entity)
		{
			this.SendPropertyChanging();
			entity.Application = null;
		}

		/// <summary>
		/// Handler rows whose FileId equals this FileId. The first-read hook behaves as it does for
		/// Applications.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1499959786", Storage="_handlers", OtherKey="FileId", ThisKey="FileId")]
		public EntitySet<FileExecutableHandler> Handlers
		{
			get
			{
               if (HandlersLoaded == false)
               {
                  HandlersLoaded = true;
                  ApplyHandlerChanges(this, this._handlers, "_312344100");
               }
					return this._handlers;
			}
			set
			{
				this._handlers.Assign(value);
			}
		}

		/// <summary>
		/// Called by the EntitySet on add. When reached through the Executable setter, that setter
		/// has already stored the entity, so setting Executable again finds nothing to change.
		/// </summary>
		private void attach_Handlers(FileExecutableHandler entity)
		{
			this.SendPropertyChanging();
			entity.Executable = this;
		}

		/// <summary>
		/// Called by the EntitySet on remove. It raises Changing on this executable and clears the
		/// handler's Executable.
		/// </summary>
		private void detach_Handlers(FileExecutableHandler entity)
		{
			this.SendPropertyChanging();
			entity.Executable = null;
		}

		/// <summary>
		/// Builds a new, unattached set on every read. It contains the Application2 of each handler
		/// that has one and is not marked deleted.
		/// </summary>
		public EntitySet<DataProcApplication> LinkedApplications
		{
			get
			{
					EntitySet<DataProcApplication> calcReturnValue = new EntitySet< DataProcApplication>();
					if ((this.Handlers != null))
					{
								// Clearing the flag makes the loop's read of Handlers run
								// ApplyHandlerChanges again, so every read of this property
								// consults the change handler.
								HandlersLoaded = false;
								foreach (FileExecutableHandler handler in this.Handlers)
						{
							if 	((handler.Application2 != null) 
										&& (handler.IsDeleted == false))
							{
								calcReturnValue.Add (handler.Application2);
							}
						}
			 	 	}
					return calcReturnValue;
			}
		}

		/// <summary>
		/// Holds FileEntry alone, or nothing when it is null. The array is not rebuilt when
		/// FileEntry later changes until null is assigned.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if 	(this.parentsCache == null)
				{
					var tempList = new List<ScriptibleEntity>();
					if 	(this.FileEntry != null)
					tempList.Add((ScriptibleEntity)this.FileEntry);
					this.parentsCache = tempList.ToArray();
				}
				return this.parentsCache;
			}
			set
			{
				// Only null is honoured, and it invalidates the cache. Any other value is ignored.
				if 	(value == null)
				this.parentsCache = null;
			}
		}

		/// <summary>
		/// Applications first, then handlers. Building the array reads both collections and so runs
		/// their first-read hooks.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if 	(this.childrenCache == null)
				{
					var tempList = new List<ScriptibleEntity>();
					foreach (DataProcApplication application in this.Applications)
					tempList.Add((ScriptibleEntity)application);
					foreach (FileExecutableHandler handler in this.Handlers)
					tempList.Add((ScriptibleEntity)handler);
					this.childrenCache = tempList.ToArray();
				}
				return this.childrenCache;
			}
			set
			{
				if	(value == null)
				this.childrenCache = null;
			}
		}

		/// <summary>
		/// Clearing FileEntry removes this executable from the parent's ApplicationChildren and
		/// resets _fileId to null.
		/// </summary>
		public override void DetachFromParents()
		{
			this.FileEntry = null;
		}

		/// <summary>
		/// Returns null when no snapshot was set or it has been collected.
		/// </summary>
		public FileExecutable2 Snapshot
		{
			get
			{
				return snapshotRef == null ? null : snapshotRef.Target as FileExecutable2;
			}
			set
			{
				this.snapshotRef = new WeakReference(value);
			}
		}

		/// <summary>
		/// Creates an empty FileExecutable2 and fills it through CopyTo.
		/// </summary>
		public FileExecutable2 CreateSnapshot(bool keepSource)
		{
			var newEntity = new FileExecutable2();
			CopyTo(newEntity, keepSource);
			return newEntity;
		}

		/// <summary>
		/// FileEntry must be non-null, because its CopyTo fills the same target. Reading Label and
		/// Category may load deferred columns. The child arrays are captured with ToArray before
		/// each loop because a child's DetachFromParents can remove it from this collection during
		/// the loop. A child already visited in this traversal reuses its earlier clone, so a child
		/// reached through two parents appears once in the target graph. ResetVisited must run
		/// before a later traversal.
		/// </summary>
		public void CopyTo(FileExecutable2 target, bool keepSource)
		{
			this.CopyBaseStateTo(target);
			
			this.FileEntry.CopyTo(target, keepSource);
			target.FileName = this.FileId;
			
			target.ExeParameters = this.Label;
			target.MetaInfo = this.Category;
			DataProcApplication[] oldArray1 = this.Applications.ToArray();
			foreach (DataProcApplication oldEntity0 in oldArray1)
			{
				ApplicationEntity newContainer0;
				if (oldEntity0.IsVisited == false)
				{
					newContainer0 = oldEntity0.Clone(keepSource);
					oldEntity0.CloneTarget = newContainer0;
					oldEntity0.IsVisited = true;
				}
				else
				{
					newContainer0 = oldEntity0.CloneTarget;
				}
				target.Applications.Add(newContainer0);
				oldEntity0.visitCount++;
				// Detaches a source child only once every one of its parents has copied it. A
				// handler with both Application2 and Executable has Parents.Length 2: the first
				// parent's copy leaves the count at 1 and keeps it, and the second reaches 2 and
				// detaches it.
				if ((keepSource == false) && (oldEntity0.visitCount == oldEntity0.Parents.Length))
				oldEntity0.DetachFromParents();
			}
			FileExecutableHandler[] oldArray2 = this.Handlers.ToArray();
			foreach (FileExecutableHandler oldEntity1 in oldArray2)
			{
				FileExecutableHandler2 newContainer1;
				if (oldEntity1.IsVisited == false)
				{
					newContainer1 = oldEntity1.CreateSnapshot(keepSource);
					oldEntity1.Snapshot = newContainer1;
					oldEntity1.IsVisited = true;
				}
				else
				{
					newContainer1 = oldEntity1.Snapshot;
				}
				
				target.Handlers.Add(newContainer1);
				oldEntity1.visitCount++;
				// Same rule for handlers. DetachFromParents clears both of the handler's parent
				// links.
				if ((keepSource == false) && (oldEntity1.visitCount == oldEntity1.Parents.Length))
				oldEntity1.DetachFromParents();
			}
		}
	}

	/// <summary>
	/// Link row keyed by the pair ApplicationId and FileId. It joins a DataProcApplication to a
	/// FileExecutable and carries a weight, command-line parameters and a run-as-admin flag.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileExecutableHandler]")]
	public class FileExecutableHandler : ExecutableItemBase, INotifyPropertyChanging, INotifyPropertyChanged
	{

		private PropertyChangingEventHandler propertyChangingHandler;

		private PropertyChangedEventHandler propertyChangedHandler;

		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty)
		;

		/// <summary>
		/// One EntityRef per parent. Each association setter keeps the matching key string in step
		/// with it.
		/// </summary>
		private EntityRef<DataProcApplication> _application;

		private EntityRef<FileExecutable> _executable;

		private string _applicationId;

		private string _fileId;

		private double? _assocWeight;

		private string _cmdLineParameters;

		private bool? _runAsAdmin;

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		#region Расширяемость

		/// <summary>
		/// Runs last in the constructor and hands the instance to the data context's static
		/// notifier.
		/// </summary>
		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord26(this);
		}

		#endregion
		public override event PropertyChangingEventHandler PropertyChanging { add { PropertyChangingEventHandler h = this.propertyChangingHandler; PropertyChangingEventHandler n = null; do { n = h; PropertyChangingEventHandler t = (PropertyChangingEventHandler) global::System.Delegate.Combine(n, value); h = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, t, n); } while ((h != n)); } remove { PropertyChangingEventHandler h = this.propertyChangingHandler; PropertyChangingEventHandler n = null; do { n = h; PropertyChangingEventHandler t = (PropertyChangingEventHandler) global::System.Delegate.Remove(n, value); h = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangingHandler, t, n); } while ((h != n)); } }

		public override event PropertyChangedEventHandler PropertyChanged { add { PropertyChangedEventHandler h = this.propertyChangedHandler; PropertyChangedEventHandler n = null; do { n = h; PropertyChangedEventHandler t = (PropertyChangedEventHandler) global::System.Delegate.Combine(n, value); h = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, t, n); } while ((h != n)); } remove { PropertyChangedEventHandler h = this.propertyChangedHandler; PropertyChangedEventHandler n = null; do { n = h; PropertyChangedEventHandler t = (PropertyChangedEventHandler) global::System.Delegate.Remove(n, value); h = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, t, n); } while ((h != n)); } }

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
				this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Joins both keys with a colon. ApplicationId "a1" and FileId "f9" give "a1:f9", and both
		/// must be non-null.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				return (ApplicationId.ToString() 
						+ (":" 
						+ FileId.ToString()));
			}
		}

		public object Tag = null;

		private ScriptibleEntity[] parentsCache = null;

		private ScriptibleEntity[] childrenCache = null;

		private WeakReference snapshotRef = null;

		public FileExecutableHandler()
		{
			this._application = default(EntityRef<DataProcApplication>);
			this._executable = default(EntityRef<FileExecutable>);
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
					this.SendPropertyChanging();
					this._applicationId = value;
					this.SendPropertyChanged("ApplicationId");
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
					this.SendPropertyChanging();
					this._fileId = value;
					this.SendPropertyChanged("FileId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AssocWeight]", Storage="_assocWeight", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override double? AssocWeight
		{
			get
			{
				return this._assocWeight;
			}
			set
			{
				// The comparison is lifted over nullable values: null to null raises nothing,
				// while null to 0.5 raises both events.
				if ((this._assocWeight != value))
				{
					this.SendPropertyChanging();
					this._assocWeight = value;
					this.SendPropertyChanged("AssocWeight");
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
					this.SendPropertyChanging();
					this._cmdLineParameters = value;
					this.SendPropertyChanged("CmdLineParameters");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[RunAsAdmin]", Storage="_runAsAdmin", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? RunAsAdmin
		{
			get
			{
				return this._runAsAdmin;
			}
			set
			{
				if ((this._runAsAdmin != value))
				{
					this.SendPropertyChanging();
					this._runAsAdmin = value;
					this.SendPropertyChanged("RunAsAdmin");
				}
			}
		}

		/// <summary>
		/// Foreign key from ApplicationId to the application's ApplId. It keeps the application's
		/// Schedules collection in step, the same way the Executable setter keeps Handlers in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1800252308", Storage="_application", ThisKey="ApplicationId", OtherKey="ApplId", IsForeignKey=true)]
		public DataProcApplication Application2
		{
			get
			{
				return this._application.Entity;
			}
			set
			{
				DataProcApplication v = this._application.Entity;
				if (((v != value) 
							|| (this._application.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((v != null))
					{
						this._application.Entity = null;
						v.Schedules.Remove(this);
					}
					this._application.Entity = value;
					if ((value != null))
					{
						value.Schedules.Add(this);
						this._applicationId = value.ApplId;
					}
					else
					{
						this._applicationId = default(string);
					}
					this.SendPropertyChanged("Application2");
				}
			}
		}

		/// <summary>
		/// Exposes Application2 through the base-class type.
		/// </summary>
		public override SecurityEntryBase Application
		{
			get
			{
				return this.Application2;
			}
		}

		/// <summary>
		/// Foreign key on FileId. The new parent is stored before value.Handlers.Add, so
		/// attach_Handlers sets Executable to the same value and changes nothing. Reading
		/// value.Handlers may run that executable's first-read hook. The parent's FileId is copied
		/// into _fileId without FileId events.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__759143022", Storage="_executable", ThisKey="FileId", OtherKey="FileId", IsForeignKey=true)]
		public FileExecutable Executable
		{
			get
			{
				return this._executable.Entity;
			}
			set
			{
				FileExecutable v = this._executable.Entity;
				if (((v != value) 
							|| (this._executable.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((v != null))
					{
						this._executable.Entity = null;
						v.Handlers.Remove(this);
					}
					this._executable.Entity = value;
					if ((value != null))
					{
						value.Handlers.Add(this);
						this._fileId = value.FileId;
					}
					else
					{
						this._fileId = default(string);
					}
					this.SendPropertyChanged("Executable");
				}
			}
		}

		public override FileItemBase ExecutableLink
		{
			get
			{
				return this.Executable;
			}
		}

		/// <summary>
		/// Application2 first, then Executable, skipping nulls. The result therefore has zero to
		/// two entries, and CopyTo compares visitCount against that count.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if 	(this.parentsCache == null)
				{
					var tempList = new List<ScriptibleEntity>();
					if 	(this.Application2 != null)
					tempList.Add((ScriptibleEntity)this.Application2);
					if 	(this.Executable != null)
					tempList.Add((ScriptibleEntity)this.Executable);
					this.parentsCache = tempList.ToArray();
				}
				return this.parentsCache;
			}
			set
			{
				if 	(value == null)
				this.parentsCache = null;
			}
		}

		/// <summary>
		/// A link row has no children, so the cached array is always empty.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if 	(this.childrenCache == null)
				{
					var tempList = new List<ScriptibleEntity>();
					this.childrenCache = tempList.ToArray();
				}
				return this.childrenCache;
			}
			set
			{
				if	(value == null)
				this.childrenCache = null;
			}
		}

		/// <summary>
		/// Clears both links. This removes the row from the application's Schedules and from the
		/// executable's Handlers, and resets both key fields to null.
		/// </summary>
		public override void DetachFromParents()
		{
			this.Application2 = null;
			this.Executable = null;
		}

		/// <summary>
		/// Returns null when no snapshot was set or it has been collected.
		/// </summary>
		public FileExecutableHandler2 Snapshot
		{
			get
			{
				return snapshotRef == null ? null : snapshotRef.Target as FileExecutableHandler2;
			}
			set
			{
				this.snapshotRef = new WeakReference(value);
			}
		}

		public FileExecutableHandler2 CreateSnapshot(bool keepSource)
		{
			var newEntity = new FileExecutableHandler2();
			CopyTo(newEntity, keepSource);
			return newEntity;
		}

		/// <summary>
		/// Copies keys and scalar columns only. The snapshot refers to its parents by key values,
		/// not by references.
		/// </summary>
		public void CopyTo(FileExecutableHandler2 target, bool keepSource)
		{
			this.CopyBaseStateTo(target);
			
			target.ApplicationId = this.ApplicationId;
			target.FileId = this.FileId;
			
			target.AssocWeight = this.AssocWeight;
			target.CmdLineParameters = this.CmdLineParameters;
			target.RunAsAdmin = this.RunAsAdmin;
		}
	}

	/// <summary>
	/// Hook base whose methods default to doing nothing, leaving result and changes as passed in. A
	/// subclass overrides only the collections it needs to process.
	/// </summary>
	public abstract class ChildEntityHandler 
	{
		public virtual void ProcessFileAssociations(FileImage entity, System.Data.Linq.EntitySet<FileCustomImageHandler> entitySet, System.Collections.Generic.List<FileCustomImageHandler> changes, ref HandlingResult result)
		{
		}
		public virtual void ProcessProcessLinks(FileImage entity, System.Data.Linq.EntitySet<FileImageExif> entitySet, System.Collections.Generic.List<FileImageExif> changes, ref HandlingResult result)
		{
		}
		public virtual void ProcessConfigEntries(FileImage entity, System.Data.Linq.EntitySet<ConfigEntry> entitySet, System.Collections.Generic.List<ConfigEntry> changes, ref HandlingResult result)
		{
		}
	}

	/// <summary>
	/// Abstract column set for file entities, plus shared helpers to copy values and reset
	/// traversal marks.
	/// </summary>
	public abstract class FileEntityBase4 : ScriptibleEntity
	{
		public abstract event PropertyChangingEventHandler PropertyChanging;

		public abstract event PropertyChangedEventHandler PropertyChanged;

		public abstract string FileId{get;set;}

		public abstract string Label{get;set;}

		public abstract string Location{get;set;}

		public abstract string Revision{get;set;}

		public abstract System.Nullable<double> Priority{get;set;}

		public abstract string Checksum{get;set;}

		public abstract string Description{get;set;}

		public abstract string Caption{get;set;}

		public abstract string Owner{get;set;}

		public abstract System.Data.Linq.Binary Payload{get;set;}

		public abstract System.Nullable<double> Size{get;set;}

		public abstract string Note{get;set;}

		public abstract System.Nullable<double> Score{get;set;}

		public abstract FileRecordBase2 Reference{get;}

		/// <summary>
		/// String equality, so two null checksums count as equal. other must be non-null.
		/// </summary>
		public bool HasSameChecksum(FileEntityBase4 other)
		{
			return (this.Checksum == other.Checksum);
		}

		/// <summary>
		/// Copies base state, then every column declared above, in declaration order. A subclass
		/// can override it to copy more.
		/// </summary>
		public virtual void CopyValuesTo(FileEntityBase4 target)
		{
			this.CopyBaseStateTo(target);
			target.FileId = this.FileId;
			target.Label = this.Label;
			target.Location = this.Location;
			target.Revision = this.Revision;
			target.Priority = this.Priority;
			target.Checksum = this.Checksum;
			target.Description = this.Description;
			target.Caption = this.Caption;
			target.Owner = this.Owner;
			target.Payload = this.Payload;
			target.Size = this.Size;
			target.Note = this.Note;
			target.Score = this.Score;
		}

		/// <summary>
		/// Recurses only from visited nodes, which stops it at nodes already reset and so ends on
		/// cycles. Resetting visitCount as well matters because CopyTo counts parent visits from
		/// zero.
		/// </summary>
		public override void ResetVisited()
		{
			if (this.IsVisited)
			{
				this.IsVisited = false;
				this.visitCount = 0;
				foreach (ScriptibleEntity deepEntity0 in this.Children)
				deepEntity0.ResetVisited();
			}
		}
	}
}
