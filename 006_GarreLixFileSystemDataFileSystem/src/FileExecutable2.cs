/*
 * Defines a file-executable data entity, its handler association entity, an abstract base for
 * executable associations, and empty change-handler hooks. FileExecutable2 fills its Applications
 * and Handlers sets lazily through an optional ChangeHandler, then raises a data-context
 * notification for whatever items that handler collected. Each set runs attach and detach
 * callbacks that point the child back at this executable; handlers hold that link only weakly.
 * CopyTo copies the graph into FileExecutable and FileExecutableHandler records. IsVisited,
 * Snapshot and visitCount make a child shared by several parents get copied once, and can detach
 * it after its last parent.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    using System.Data.Linq;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System;

    /// <summary>
    /// File Executable - EXE or program that processes/transforms this file only
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="FileExecutable")]
    public class FileExecutable2 : FileRecord26, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One args instance with an empty property name is shared by every PropertyChanging raise
        /// of this class, so listeners cannot tell which property is about to change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private string _FileName;
        private string _ExeParameters;
        private string _MetaInfo;

        /// <summary>
        /// Optional. When null, the lazy loads and first assignments of Applications and Handlers
        /// collect nothing from a handler.
        /// </summary>
        public EntitySetHandler ChangeHandler = null;
        private bool _exeParametersLoaded = false;
        /// <summary>
        /// Called at most once by LoadExeParameters until ExeParametersLoaded is set back to false.
        /// </summary>
        public System.Action<FileExecutable2> ExeParametersLoader = null;
        private bool _metaInfoLoaded = false;
        public System.Action<FileExecutable2> MetaInfoLoader = null;
        private EntitySet<ApplicationEntity> _Applications = null;
        private bool _applicationsCreated = false;
        public bool ApplicationsDirty = false;
        private bool _applicationsAssigned = false;
        private EntitySet<FileExecutableHandler2> _Handlers = null;
        private bool _handlersCreated = false;
        public bool HandlersDirty = false;
        private bool _handlersAssigned = false;
        private System.Collections.Generic.List<ApplicationEntity> _LinkedApplications = null;
        public bool IsModified = false;
        private ScriptibleEntity[] _Parents = null;
        private ScriptibleEntity[] _Children = null;
        private System.WeakReference _OwnerRecord = null;

        public FileExecutable2()
        {
            // The two callbacks run as items enter or leave the set, setting or clearing each
            // item's Group link to this executable.
            this._Applications = new EntitySet<ApplicationEntity>(new System.Action<ApplicationEntity>(this.AttachApplication), new System.Action<ApplicationEntity>(this.DetachApplication));
            // Same pattern for handlers: the callbacks set or clear each handler's Executable
            // link.
            this._Handlers = new EntitySet<FileExecutableHandler2>(new System.Action<FileExecutableHandler2>(this.AttachHandler), new System.Action<FileExecutableHandler2>(this.DetachHandler));
            this.OnCreated();
        }

        private void OnCreated()
        {
            // Announces every new instance to the data context's static hook as construction ends.
            FileSystemVShellDataContext.NotifyRecord23(this);
        }

        /// <summary>
        /// Only items that the change handler puts into the initially empty changes list are
        /// audited and have IsDataInitializing cleared. With no ChangeHandler the list stays empty
        /// and nothing is raised.
        /// </summary>
        private void LoadApplications(ScriptibleEntity sender, EntitySet<ApplicationEntity> entities, string propertyName)
        {
            System.Collections.Generic.List<ApplicationEntity> changes = new System.Collections.Generic.List<ApplicationEntity>();
            HandlingResult result = HandlingResult.UnHandled;
            if ((this.ChangeHandler != null))
            {
                // The result value is set up but not read after this call.
                this.ChangeHandler.AttachItems(this, entities, changes, ref result);
            }
            if ((changes.Count > 0))
            {
                bool cancel;
                FileSystemVShellDataContext.RaiseAuditBatch(sender, changes, propertyName, out cancel);
                foreach (ApplicationEntity item in changes)
                {
                    item.IsDataInitializing = false;
                }
            }
        }

        /// <summary>
        /// Unlike LoadApplications, changes starts as a copy of the incoming set. So the audit
        /// batch runs for every incoming item even without a ChangeHandler. The handler gets
        /// entities by reference and may replace the set that the caller then assigns.
        /// </summary>
        private void AssignApplications(ScriptibleEntity sender, ref EntitySet<ApplicationEntity> entities, string propertyName)
        {
            System.Collections.Generic.List<ApplicationEntity> changes = global::System.Linq.Enumerable.ToList(entities);
            HandlingResult result = HandlingResult.UnHandled;
            if ((this.ChangeHandler != null))
            {
                this.ChangeHandler.AttachItemsByRef(this, ref entities, changes, ref result);
            }
            if ((changes.Count > 0))
            {
                bool cancel;
                // changes is passed by reference, so the loop below clears IsDataInitializing on
                // whatever list the audit leaves in it.
                FileSystemVShellDataContext.RaiseAuditBatchRef(sender, ref changes, propertyName, out cancel);
                foreach (ApplicationEntity item in changes)
                {
                    item.IsDataInitializing = false;
                }
            }
        }

        /// <summary>
        /// Handler counterpart of LoadApplications. Only items the change handler adds to changes
        /// are announced through NotifySelectedRecords25 and marked as no longer initializing.
        /// </summary>
        private void LoadHandlers(ScriptibleEntity sender, EntitySet<FileExecutableHandler2> entities, string propertyName)
        {
            System.Collections.Generic.List<FileExecutableHandler2> changes = new System.Collections.Generic.List<FileExecutableHandler2>();
            HandlingResult result = HandlingResult.UnHandled;
            if ((this.ChangeHandler != null))
            {
                this.ChangeHandler.AttachMessageItems(this, entities, changes, ref result);
            }
            if ((changes.Count > 0))
            {
                bool cancel;
                FileSystemVShellDataContext.NotifySelectedRecords25(sender, changes, propertyName, out cancel);
                foreach (FileExecutableHandler2 item in changes)
                {
                    item.IsDataInitializing = false;
                }
            }
        }

        /// <summary>
        /// Handler counterpart of AssignApplications. A copy of the incoming set is announced even
        /// when no ChangeHandler is present, and both the set and the list may be replaced by
        /// reference.
        /// </summary>
        private void AssignHandlers(ScriptibleEntity sender, ref EntitySet<FileExecutableHandler2> entities, string propertyName)
        {
            System.Collections.Generic.List<FileExecutableHandler2> changes = global::System.Linq.Enumerable.ToList(entities);
            HandlingResult result = HandlingResult.UnHandled;
            if ((this.ChangeHandler != null))
            {
                this.ChangeHandler.AttachMessageItemsByRef(this, ref entities, changes, ref result);
            }
            if ((changes.Count > 0))
            {
                bool cancel;
                FileSystemVShellDataContext.NotifySelectedRecordsByRef25(sender, ref changes, propertyName, out cancel);
                foreach (FileExecutableHandler2 item in changes)
                {
                    item.IsDataInitializing = false;
                }
            }
        }

        public override event PropertyChangingEventHandler PropertyChanging;
        public override event PropertyChangedEventHandler PropertyChanged;

        protected override void RaisePropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected override void RaisePropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Throws NullReferenceException while FileName is still null, because ToString is called
        /// on it.
        /// </summary>
        public override string EntityKey
        {
            get
            {
                return this.FileName.ToString();
            }
        }

        /// <summary>
        /// There are no comments for FileName in the schema.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="FileID")]
        public override string FileName
        {
            get
            {
                return this._FileName;
            }
            set
            {
                // String equality compares by value, so assigning an equal string raises no
                // events.
                if ((this._FileName != value))
                {
                    this.RaisePropertyChanging();
                    this._FileName = value;
                    this.RaisePropertyChanged("FileName");
                }
            }
        }

        /// <summary>
        /// There are no comments for ExeParameters in the schema.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ExeParameters")]
        public string ExeParameters
        {
            get
            {
                return this._ExeParameters;
            }
            set
            {
                if ((this._ExeParameters != value))
                {
                    this.RaisePropertyChanging();
                    this._ExeParameters = value;
                    this.RaisePropertyChanged("ExeParameters");
                }
            }
        }

        /// <summary>
        /// Setting this back to false makes the next LoadExeParameters call run the loader again.
        /// </summary>
        public bool ExeParametersLoaded
        {
            get
            {
                return this._exeParametersLoaded;
            }
            set
            {
                this._exeParametersLoaded = value;
            }
        }

        /// <summary>
        /// Returns true whenever a loader is present, even if it already ran. Returns false only
        /// when no loader is set. The flag is set after the loader returns, so a loader that throws
        /// leaves it false and is tried again on the next call.
        /// </summary>
        public bool LoadExeParameters()
        {
            if ((this.ExeParametersLoader != null))
            {
                if ((this._exeParametersLoaded == false))
                {
                    this.ExeParametersLoader(this);
                    this._exeParametersLoaded = true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// There are no comments for MetaInfo in the schema.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="MetaInfo")]
        public string MetaInfo
        {
            get
            {
                return this._MetaInfo;
            }
            set
            {
                if ((this._MetaInfo != value))
                {
                    this.RaisePropertyChanging();
                    this._MetaInfo = value;
                    this.RaisePropertyChanged("MetaInfo");
                }
            }
        }

        /// <summary>
        /// Setting this back to false makes the next LoadMetaInfo call run the loader again.
        /// </summary>
        public bool MetaInfoLoaded
        {
            get
            {
                return this._metaInfoLoaded;
            }
            set
            {
                this._metaInfoLoaded = value;
            }
        }

        /// <summary>
        /// Same contract as LoadExeParameters: runs MetaInfoLoader once, returns true whenever a
        /// loader is set, and retries if the loader threw.
        /// </summary>
        public bool LoadMetaInfo()
        {
            if ((this.MetaInfoLoader != null))
            {
                if ((this._metaInfoLoaded == false))
                {
                    this.MetaInfoLoader(this);
                    this._metaInfoLoaded = true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// There are no comments for DataProcApplication in the schema.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="DataProcApplication")]
        public EntitySet<ApplicationEntity> Applications
        {
            // The first read fills the constructor's set through the change handler. Later reads
            // reload only when ApplicationsDirty is set, and every read clears that flag.
            get
            {
                if ((this._applicationsCreated == false))
                {
                    this._applicationsCreated = true;
                    this.LoadApplications(this, this._Applications, "__481689859");
                }
                else
                    if ((this.ApplicationsDirty == true))
                    {
                        this.LoadApplications(this, this._Applications, "__481689859");
                    }
                this.ApplicationsDirty = false;
                return this._Applications;
            }
            set
            {
                // Assigning null empties the set and resets _applicationsCreated, so the next read
                // loads through the change handler again.
                if ((value == null))
                {
                    this._applicationsCreated = false;
                    this._Applications.Clear();
                }
                else
                {
                    // Only the first non-null assignment goes through AssignApplications.
                    // _applicationsAssigned is never reset, so later assignments replace the
                    // contents directly.
                    if ((this._applicationsAssigned == false))
                    {
                        this._applicationsAssigned = true;
                        this.AssignApplications(this, ref value, "__481689859");
                    }
                    // Assign replaces the contents of the constructor's set, so the callbacks
                    // passed in the constructor link the new items and unlink the removed ones.
                    this._Applications.Assign(value);
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanging on this executable before the child's Group is pointed at it.
        /// </summary>
        private void AttachApplication(ApplicationEntity entity)
        {
            this.RaisePropertyChanging();
            entity.Group = this;
        }

        private void DetachApplication(ApplicationEntity entity)
        {
            this.RaisePropertyChanging();
            entity.Group = null;
        }

        /// <summary>
        /// There are no comments for FileExecutableHandler in the schema.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="FileExecutableHandler")]
        public EntitySet<FileExecutableHandler2> Handlers
        {
            get
            {
                if ((this._handlersCreated == false))
                {
                    this._handlersCreated = true;
                    this.LoadHandlers(this, this._Handlers, "_312344100");
                }
                else
                    if ((this.HandlersDirty == true))
                    {
                        this.LoadHandlers(this, this._Handlers, "_312344100");
                    }
                this.HandlersDirty = false;
                return this._Handlers;
            }
            set
            {
                // Assigning null empties the set and resets _handlersCreated, so the next read
                // reloads through LoadHandlers.
                if ((value == null))
                {
                    this._handlersCreated = false;
                    this._Handlers.Clear();
                }
                else
                {
                    // As with Applications, AssignHandlers runs only on the first non-null
                    // assignment for the life of the object.
                    if ((this._handlersAssigned == false))
                    {
                        this._handlersAssigned = true;
                        this.AssignHandlers(this, ref value, "_312344100");
                    }
                    this._Handlers.Assign(value);
                }
            }
        }

        /// <summary>
        /// Setting entity.Executable stores only a weak reference to this executable on the
        /// handler.
        /// </summary>
        private void AttachHandler(FileExecutableHandler2 entity)
        {
            this.RaisePropertyChanging();
            entity.Executable = this;
        }

        private void DetachHandler(FileExecutableHandler2 entity)
        {
            this.RaisePropertyChanging();
            entity.Executable = null;
        }

        /// <summary>
        /// Cached list of the live applications reached through this executable's handlers. A
        /// handler is skipped when its Application2 is unset or collected, or when it is marked
        /// deleted.
        /// </summary>
        public System.Collections.Generic.List<ApplicationEntity> LinkedApplications
        {
            get
            {
                // Rebuilds when there is no cache, when the handler count differs from the cached
                // count, or when IsModified is set. Example: with 3 handlers, one of them deleted,
                // the list holds 2, so 3 != 2 and it is rebuilt on every read.
                if (((this._LinkedApplications == null) 
                            || ((this.Handlers != null) 
                            && (this.Handlers.Count != this._LinkedApplications.Count)) 
                            || (this.IsModified == true)))
                {
                    this._LinkedApplications = new System.Collections.Generic.List<ApplicationEntity>();
                    if ((this.Handlers != null))
                    {
                        // Forces the Handlers getter in the foreach to reload through LoadHandlers
                        // before the list is built.
                        this.HandlersDirty = true;
                        foreach (FileExecutableHandler2 handler in this.Handlers)
                        {
                            if (((handler.Application2 != null) 
                                        && (handler.IsDeleted == false)))
                            {
                                this._LinkedApplications.Add(handler.Application2);
                            }
                        }
                    }
                    this.IsModified = false;
                }
                return this._LinkedApplications;
            }
            set
            {
                // Only null is accepted: it drops the cache so the next read rebuilds it. Any
                // other value is ignored.
                if ((value == null))
                {
                    this._LinkedApplications = null;
                }
            }
        }

        public override ScriptibleEntity[] Parents
        {
            get
            {
                // This entity reports no parents, so the array is always empty once built.
                if ((this._Parents == null))
                {
                    System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
                    this._Parents = list.ToArray();
                }
                return this._Parents;
            }
            set
            {
                if ((value == null))
                {
                    this._Parents = null;
                }
            }
        }

        /// <summary>
        /// Built once, in order: applications first, then handlers. Reading it triggers the lazy
        /// loads of both sets. Later changes to the sets are not reflected until Children is set to
        /// null.
        /// </summary>
        public override ScriptibleEntity[] Children
        {
            get
            {
                if ((this._Children == null))
                {
                    System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
                    foreach (ApplicationEntity application in this.Applications)
                    {
                        list.Add(application);
                    }
                    foreach (FileExecutableHandler2 handler in this.Handlers)
                    {
                        list.Add(handler);
                    }
                    this._Children = list.ToArray();
                }
                return this._Children;
            }
            set
            {
                if ((value == null))
                {
                    this._Children = null;
                }
            }
        }

        public override void DetachFromParents()
        {
        }

        /// <summary>
        /// Held weakly. Returns null if never set or if the target was collected. Assigning null
        /// also yields null on read.
        /// </summary>
        public FileExecutable OwnerRecord
        {
            get
            {
                if ((this._OwnerRecord == null))
                {
                    return null;
                }
                return (this._OwnerRecord.Target as FileExecutable);
            }
            set
            {
                this._OwnerRecord = new System.WeakReference(value);
            }
        }

        /// <summary>
        /// Builds a new FileExecutable and fills it through CopyTo, which also attaches it to the
        /// context.
        /// </summary>
        public FileExecutable CreateRecord(FileSystemVShellDataContext context, bool keepParentLinks)
        {
            FileExecutable record = new FileExecutable();
            this.CopyTo(context, record, keepParentLinks);
            return record;
        }

        /// <summary>
        /// Copies this executable into target and recurses into its applications and handlers. A
        /// child already marked IsVisited reuses its Snapshot rather than being copied again. The
        /// visited flags must be reset, for example with ResetVisited, before another copy pass, or
        /// old snapshots are reused.
        /// </summary>
        public void CopyTo(FileSystemVShellDataContext context, FileExecutable target, bool keepParentLinks)
        {
            this.CopyBaseStateTo(target);
            // Each copy gets its own new FileApplication2 entry. The target is added to that
            // entry's ApplicationChildren before the entry itself is filled from this object.
            target.FileEntry = new FileApplication2();
            target.FileEntry.ApplicationChildren.Add(target);
            this.CopyTo(context, target.FileEntry, keepParentLinks);
            // Field mapping: FileName goes to FileId, ExeParameters to Label and MetaInfo to
            // Category.
            target.FileId = this.FileName;
            target.Label = this.ExeParameters;
            target.Category = this.MetaInfo;
            // The set is copied to an array first, because DetachFromParents on a child may remove
            // it from this set while the loop runs.
            ApplicationEntity[] applications = global::System.Linq.Enumerable.ToArray(this.Applications);
            foreach (ApplicationEntity application in applications)
            {
                DataProcApplication applicationCopy;
                if ((application.IsVisited == false))
                {
                    applicationCopy = application.CreateSnapshot(context, keepParentLinks);
                    application.Snapshot = applicationCopy;
                    application.IsVisited = true;
                }
                else
                {
                    applicationCopy = application.Snapshot;
                }
                target.Applications.Add(applicationCopy);
                application.visitCount++;
                // When parent links are not kept, the source child is detached once the child's
                // visitCount equals its own Parents.Length, that is, once every parent has copied it.
                if (((keepParentLinks == false) 
                            && (application.visitCount == application.Parents.Length)))
                {
                    application.DetachFromParents();
                }
            }
            // Snapshot to an array for the same reason: a handler's DetachFromParents removes it
            // from this executable's Handlers set.
            FileExecutableHandler2[] handlers = global::System.Linq.Enumerable.ToArray(this.Handlers);
            foreach (FileExecutableHandler2 handler in handlers)
            {
                FileExecutableHandler handlerCopy;
                if ((handler.IsVisited == false))
                {
                    handlerCopy = handler.CreateRecord(context, keepParentLinks);
                    handler.Snapshot = handlerCopy;
                    handler.IsVisited = true;
                }
                else
                {
                    handlerCopy = handler.Snapshot;
                }
                target.Handlers.Add(handlerCopy);
                handler.visitCount++;
                // Example: a handler linked to both an application and this executable has
                // Parents.Length 2. It is detached only when the second of those parents copies it
                // and visitCount reaches 2.
                if (((keepParentLinks == false) 
                            && (handler.visitCount == handler.Parents.Length)))
                {
                    handler.DetachFromParents();
                }
            }
            // The finished record is attached to the context's FileExecutables table only after
            // all of its children have been added.
            context.FileExecutables.Attach(target);
        }
    }

    /// <summary>
    /// Shared base for executable associations. It exposes the identity pair ApplicationId and
    /// FileId, a value copy, and a reset of the visit state used by graph copies.
    /// </summary>
    public abstract class ExecutableItemBase : TableRecord
    {
        public abstract override event PropertyChangingEventHandler PropertyChanging;
        public abstract override event PropertyChangedEventHandler PropertyChanged;

        public abstract string ApplicationId { get; set; }

        public abstract string FileId { get; set; }

        public abstract System.Nullable<double> AssocWeight { get; set; }

        public abstract string CmdLineParameters { get; set; }

        public abstract System.Nullable<bool> RunAsAdmin { get; set; }

        public abstract SecurityEntryBase Application { get; }

        public abstract FileItemBase ExecutableLink { get; }

        /// <summary>
        /// Two items match when both ApplicationId and FileId are equal strings, so two unset ids
        /// also match. Throws if other is null.
        /// </summary>
        public bool HasSameIdentity(ExecutableItemBase other)
        {
            return ((this.ApplicationId == other.ApplicationId) 
                        && (this.FileId == other.FileId));
        }

        /// <summary>
        /// Copies base state and the five association values. It does not copy the Application or
        /// ExecutableLink links.
        /// </summary>
        public virtual void CopyValuesTo(ExecutableItemBase target)
        {
            this.CopyBaseStateTo(target);
            target.ApplicationId = this.ApplicationId;
            target.FileId = this.FileId;
            target.AssocWeight = this.AssocWeight;
            target.CmdLineParameters = this.CmdLineParameters;
            target.RunAsAdmin = this.RunAsAdmin;
        }

        /// <summary>
        /// Recurses only from visited nodes, so a child reached through several parents is reset
        /// once and the walk ends at nodes already reset.
        /// </summary>
        public override void ResetVisited()
        {
            if ((this.IsVisited == true))
            {
                this.IsVisited = false;
                // Clearing visitCount restarts the count that CopyTo compares with Parents.Length
                // before detaching.
                this.visitCount = 0;
                foreach (ScriptibleEntity child in this.Children)
                {
                    child.ResetVisited();
                }
            }
        }

        protected ExecutableItemBase()
        {
        }
    }

    /// <summary>
    /// File Executable Association - EXE or program that processes/transforms this file only
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="FileExecutableHandler")]
    public class FileExecutableHandler2 : ExecutableItemBase, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One empty-name args instance is shared by all PropertyChanging raises of handlers.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private System.WeakReference _Application2;
        private System.WeakReference _Executable;
        private string _ApplicationID;
        private string _FileID;
        private System.Nullable<double> _AssocWeight;
        private string _CmdLineParameters;
        private System.Nullable<bool> _RunAsAdmin;
        /// <summary>
        /// Tag storage: arrays are held strongly in _arrayTag, any other object only through this
        /// weak reference.
        /// </summary>
        private System.WeakReference _weakTag = null;
        private object _arrayTag = null;
        private ScriptibleEntity[] _Parents = null;
        private ScriptibleEntity[] _Children = null;
        private System.WeakReference _Snapshot = null;

        public FileExecutableHandler2()
        {
            this._Application2 = null;
            this._Executable = null;
            this.OnCreated();
        }

        private void OnCreated()
        {
            FileSystemVShellDataContext.NotifyRecord25(this);
        }

        /// <summary>
        /// An array tag can always be read back. Any other tag may read as null once it has been
        /// garbage collected. Setting a non-array clears any stored array.
        /// </summary>
        public object Tag
        {
            get
            {
                if ((this._arrayTag != null))
                {
                    return this._arrayTag;
                }
                return ((this._weakTag == null) ? null : this._weakTag.Target);
            }
            set
            {
                if ((value != null))
                {
                    if (value.GetType().IsArray)
                    {
                        this._arrayTag = value;
                    }
                    else
                    {
                        this._arrayTag = null;
                        this._weakTag = new System.WeakReference(value);
                    }
                }
                else
                {
                    this._arrayTag = null;
                    this._weakTag = null;
                }
            }
        }

        /// <summary>
        /// Always false. Nothing on this class is blocked by it.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public override event PropertyChangingEventHandler PropertyChanging;
        public override event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The Id is a string of ApplicationId + ":" + FileId
        /// </summary>
        public override string EntityKey
        {
            get
            {
                // Example: ApplicationId "a" and FileId "f" give "a:f". Throws
                // NullReferenceException if either id is null.
                return (this.ApplicationId.ToString() + (":" + this.FileId.ToString()));
            }
        }

        /// <summary>
        /// There are no comments for ApplicationID in the schema.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ApplicationID")]
        public override string ApplicationId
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
                    this.SendPropertyChanged("ApplicationId");
                }
            }
        }

        /// <summary>
        /// There are no comments for FileID in the schema.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="FileID")]
        public override string FileId
        {
            get
            {
                return this._FileID;
            }
            set
            {
                if ((this._FileID != value))
                {
                    this.SendPropertyChanging();
                    this._FileID = value;
                    this.SendPropertyChanged("FileId");
                }
            }
        }

        /// <summary>
        /// There are no comments for AssocWeight in the schema.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="AssocWeight")]
        public override System.Nullable<double> AssocWeight
        {
            get
            {
                return this._AssocWeight;
            }
            set
            {
                // Nullable comparison treats null and null as equal, but NaN never equals NaN, so
                // assigning NaN raises the events each time.
                if ((this._AssocWeight != value))
                {
                    this.SendPropertyChanging();
                    this._AssocWeight = value;
                    this.SendPropertyChanged("AssocWeight");
                }
            }
        }

        /// <summary>
        /// There are no comments for CmdLineParameters in the schema.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="CmdLineParameters")]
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

        /// <summary>
        /// There are no comments for RunAsAdmin in the schema.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="RunAsAdmin")]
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

        /// <summary>
        /// Held weakly, so it reads as null once the application has been collected. Parents,
        /// LinkedApplications and DetachFromParents all treat that like an unset link.
        /// </summary>
        public ApplicationEntity Application2
        {
            get
            {
                return ((this._Application2 == null) ? null : (this._Application2.Target as ApplicationEntity));
            }
            set
            {
                // Events fire when a link appears, is cleared, or points to another object. A
                // collected target compared with a new non-null value counts as a change.
                if ((((this._Application2 == null) 
                            && (value != null)) 
                            || ((this._Application2 != null) 
                            && ((value == null) 
                            || (object.ReferenceEquals((this._Application2.Target as ApplicationEntity), value) == false)))))
                {
                    this.SendPropertyChanging();
                    this._Application2 = ((value != null) ? new System.WeakReference(value) : null);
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
        /// Weak link to the owning executable, set and cleared by that executable's Handlers set
        /// callbacks.
        /// </summary>
        public FileExecutable2 Executable
        {
            get
            {
                return ((this._Executable == null) ? null : (this._Executable.Target as FileExecutable2));
            }
            set
            {
                if ((((this._Executable == null) 
                            && (value != null)) 
                            || ((this._Executable != null) 
                            && ((value == null) 
                            || (object.ReferenceEquals((this._Executable.Target as FileExecutable2), value) == false)))))
                {
                    this.SendPropertyChanging();
                    this._Executable = ((value != null) ? new System.WeakReference(value) : null);
                    this.SendPropertyChanged("Executable");
                }
            }
        }

        /// <summary>
        /// Always null for this type.
        /// </summary>
        public override FileItemBase ExecutableLink
        {
            get
            {
                return null;
            }
        }

        public override ScriptibleEntity[] Parents
        {
            get
            {
                // Built once from the links present at first read, Application2 first, and cached
                // until set to null. This array's length is what CopyTo compares with visitCount.
                if ((this._Parents == null))
                {
                    System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
                    if ((this.Application2 != null))
                    {
                        list.Add(this.Application2);
                    }
                    if ((this.Executable != null))
                    {
                        list.Add(this.Executable);
                    }
                    this._Parents = list.ToArray();
                }
                return this._Parents;
            }
            set
            {
                if ((value == null))
                {
                    this._Parents = null;
                }
            }
        }

        public override ScriptibleEntity[] Children
        {
            get
            {
                if ((this._Children == null))
                {
                    System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
                    this._Children = list.ToArray();
                }
                return this._Children;
            }
            set
            {
                if ((value == null))
                {
                    this._Children = null;
                }
            }
        }

        /// <summary>
        /// A link that is unset or collected is skipped. The handler is removed from each parent's
        /// set before that link is cleared.
        /// </summary>
        public override void DetachFromParents()
        {
            // Each link is read into a local once, because a weak target could be collected
            // between a second read and its use.
            ApplicationEntity application2 = this.Application2;
            if ((application2 != null)) application2.ExecutableHandlers.Remove(this);
            this.Application2 = null;
            FileExecutable2 executable = this.Executable;
            if ((executable != null)) executable.Handlers.Remove(this);
            this.Executable = null;
        }

        /// <summary>
        /// Weak cache of this handler's copy during a CopyTo pass. Reads null if never set or
        /// collected.
        /// </summary>
        public FileExecutableHandler Snapshot
        {
            get
            {
                if ((this._Snapshot == null))
                {
                    return null;
                }
                return (this._Snapshot.Target as FileExecutableHandler);
            }
            set
            {
                this._Snapshot = new System.WeakReference(value);
            }
        }

        public FileExecutableHandler CreateRecord(FileSystemVShellDataContext context, bool keepParentLinks)
        {
            FileExecutableHandler record = new FileExecutableHandler();
            this.CopyTo(context, record, keepParentLinks);
            return record;
        }

        /// <summary>
        /// Copies the base state and the five association values, then attaches the copy to the
        /// context's FileExecutableHandlers table. Parent links are not copied; parents add the
        /// copy to their own sets.
        /// </summary>
        public void CopyTo(FileSystemVShellDataContext context, FileExecutableHandler target, bool keepParentLinks)
        {
            this.CopyBaseStateTo(target);
            target.ApplicationId = this.ApplicationId;
            target.FileId = this.FileId;
            target.AssocWeight = this.AssocWeight;
            target.CmdLineParameters = this.CmdLineParameters;
            target.RunAsAdmin = this.RunAsAdmin;
            context.FileExecutableHandlers.Attach(target);
        }
    }

    /// <summary>
    /// Hooks for detail changes on FileImage2 custom image handlers. Both default to doing nothing
    /// and leave result unchanged unless overridden.
    /// </summary>
    public abstract class ChangeHandlerBase6 : ChangeHandlerBase9
    {
        public virtual void OnDetailAdding(FileImage2 entity, EntitySet<CustomImageHandler> entities, System.Collections.Generic.List<CustomImageHandler> changes, ref HandlingResult result)
        {
        }

        public virtual void OnDetailAssigning(FileImage2 entity, ref EntitySet<CustomImageHandler> entities, System.Collections.Generic.List<CustomImageHandler> changes, ref HandlingResult result)
        {
        }

        protected ChangeHandlerBase6()
        {
        }
    }
}
