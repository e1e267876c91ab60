/*
 * Holds one stored web link as a data-contract entity: a file name, an optional add date, three
 * URL strings and a title, plus an IE-specific subclass. Each scalar setter raises
 * PropertyChanging and PropertyChanged only when the value really changes. Three child sets are
 * built in the constructor with callbacks that set each member's back-reference. Each set's getter
 * runs a load hook on first access and again whenever its dirty flag is set; the hook lets an
 * optional changeHandler pick items, which are passed to a data-context notification. CreateRecord
 * and CopyInto turn the entity into a FileWebUrl2 record, copying each shared child only once, and
 * attach it to a context table.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB {
    using System;
    using System.Collections.Generic;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq;
    using System.Linq.Expressions;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;

	/// <summary>
	/// Data-contract entity; every scalar setter compares first, so assigning the current value
	/// raises no events at all.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileWebUrl")]
    public class FileWebUrl : FileRecord31, INotifyPropertyChanging, INotifyPropertyChanged {
        private string fileName;

        private System.Nullable<System.DateTime> addDate;

        private string baseUrl;

        private string contentUrl;

        private string iconUrl;

        private string linkTitle;

        /// <summary>
        /// Created once in the constructor and never replaced; the public setter clears or Assigns
        /// into this same instance, so the attach and detach callbacks given at construction keep
        /// running on its members.
        /// </summary>
        private EntitySet<FileCustomWebUrlHandler> fileCustomWebUrlHandlers;

        /// <summary>
        /// Graph entries whose Source is this entity (see AttachWebUrlGraph).
        /// </summary>
        private EntitySet<WebUrlGraph2> webUrlGraphs;

        /// <summary>
        /// Same WebUrlGraph2 type as webUrlGraphs, but holds entries whose Target is this entity
        /// (see AttachReferenceLink).
        /// </summary>
        private EntitySet<WebUrlGraph2> referenceLinks;

        /// <summary>
        /// Optional hook object. When null, load hooks notify nothing because their change list
        /// stays empty, and assign hooks notify every incoming item.
        /// </summary>
        public EntityChangeHooks changeHandler = null;

        /// <summary>
        /// Runs as the constructor's last step, after the three sets exist, and reports the new
        /// instance to the data context.
        /// </summary>
        private void OnCreated() {
            FileSystemVShellDataContext.RaiseRecordType14Single(this);
        }

        /// <summary>
        /// Load hook for the handler set. The change list starts empty and only changeHandler can
        /// fill it; filled items are passed to the context notification with the relation name,
        /// then have IsDataInitializing cleared.
        /// </summary>
        private void LoadFileCustomWebUrlHandlers(ScriptibleEntity sender, EntitySet<FileCustomWebUrlHandler> entities, string relationName) {
            List<FileCustomWebUrlHandler> changes = new List<FileCustomWebUrlHandler>();
            HandlingResult result = HandlingResult.UnHandled;
            if (changeHandler != null) {
                changeHandler.OnAttachmentAdding(this, entities, changes, ref result);
            }
            if (result != HandlingResult.Handled) {
                List<FileCustomWebUrlHandler> current = new List<FileCustomWebUrlHandler>(entities);
            }
            // An empty list skips the notification, so with no handler a load does nothing
            // visible.
            if (changes.Count > 0) {
                bool handled;
                FileSystemVShellDataContext.NotifySelectedRecords17(sender, changes, relationName, out handled);
                // IsDataInitializing is cleared only after the notification returns; the handled
                // out value is not consulted.
                foreach (FileCustomWebUrlHandler item in changes) item.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Assign hook for the handler set. The change list starts as a snapshot of the incoming
        /// set, so every assigned item is notified unless the handler removes it. The handler gets
        /// the set by ref and may replace it; the caller then Assigns whatever set comes back.
        /// </summary>
        private void AssignFileCustomWebUrlHandlers(ScriptibleEntity sender, ref EntitySet<FileCustomWebUrlHandler> entities, string relationName) {			
            List<FileCustomWebUrlHandler> changes = entities.ToList();
            HandlingResult result = HandlingResult.UnHandled;
            if (changeHandler != null) changeHandler.OnAttachmentAssigning(this, ref entities, changes, ref result);
            if (result != HandlingResult.Handled) {
                List<FileCustomWebUrlHandler> current = new List<FileCustomWebUrlHandler>(entities);
            }
            if (changes.Count > 0) {
                bool handled;
                // The by-ref call lets the context swap the change list, so IsDataInitializing is
                // cleared on the items of the list it returns.
                FileSystemVShellDataContext.NotifySelectedRecordsByRef17(sender, ref changes, relationName, out handled);
                foreach (FileCustomWebUrlHandler item in changes) item.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Same load pattern for the set where this entity is Source; the hook used here is
        /// OnSubItemRemoving.
        /// </summary>
        private void LoadWebUrlGraphs(ScriptibleEntity sender, EntitySet<WebUrlGraph2> entities, string relationName) {
            List<WebUrlGraph2> changes = new List<WebUrlGraph2>();
            HandlingResult result = HandlingResult.UnHandled;
            if (changeHandler != null) {
                changeHandler.OnSubItemRemoving(this, entities, changes, ref result);
            }
            if (result != HandlingResult.Handled) {
                List<WebUrlGraph2> current = new List<WebUrlGraph2>(entities);
            }
            if (changes.Count > 0) {
                bool handled;
                FileSystemVShellDataContext.OnEntitiesSaving06(sender, changes, relationName, out handled);
                foreach (WebUrlGraph2 item in changes) item.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Same assign pattern for the Source-side graph set, through OnSubItemsSetRemoving.
        /// </summary>
        private void AssignWebUrlGraphs(ScriptibleEntity sender, ref EntitySet<WebUrlGraph2> entities, string relationName) {			
            List<WebUrlGraph2> changes = entities.ToList();
            HandlingResult result = HandlingResult.UnHandled;
            if (changeHandler != null) changeHandler.OnSubItemsSetRemoving(this, ref entities, changes, ref result);
            if (result != HandlingResult.Handled) {
                List<WebUrlGraph2> current = new List<WebUrlGraph2>(entities);
            }
            if (changes.Count > 0) {
                bool handled;
                FileSystemVShellDataContext.OnEntitiesSavingByRef06(sender, ref changes, relationName, out handled);
                foreach (WebUrlGraph2 item in changes) item.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Same load pattern for the set where this entity is Target, through OnSubItemAdding.
        /// </summary>
        private void LoadReferenceLinks(ScriptibleEntity sender, EntitySet<WebUrlGraph2> entities, string relationName) {
            List<WebUrlGraph2> changes = new List<WebUrlGraph2>();
            HandlingResult result = HandlingResult.UnHandled;
            if (changeHandler != null) {
                changeHandler.OnSubItemAdding(this, entities, changes, ref result);
            }
            if (result != HandlingResult.Handled) {
                List<WebUrlGraph2> current = new List<WebUrlGraph2>(entities);
            }
            if (changes.Count > 0) {
                bool handled;
                FileSystemVShellDataContext.OnEntitiesSaving06(sender, changes, relationName, out handled);
                foreach (WebUrlGraph2 item in changes) item.IsDataInitializing = false;
            }
        }

        /// <summary>
        /// Same assign pattern for the Target-side set, through OnSubItemsSetAssigning.
        /// </summary>
        private void AssignReferenceLinks(ScriptibleEntity sender, ref EntitySet<WebUrlGraph2> entities, string relationName) {			
            List<WebUrlGraph2> changes = entities.ToList();
            HandlingResult result = HandlingResult.UnHandled;
            if (changeHandler != null) changeHandler.OnSubItemsSetAssigning(this, ref entities, changes, ref result);
            if (result != HandlingResult.Handled) {
                List<WebUrlGraph2> current = new List<WebUrlGraph2>(entities);
            }
            if (changes.Count > 0) {
                bool handled;
                FileSystemVShellDataContext.OnEntitiesSavingByRef06(sender, ref changes, relationName, out handled);
                foreach (WebUrlGraph2 item in changes) item.IsDataInitializing = false;
            }
        }
		
        /// <summary>
        /// Serialised under the member name FileID; EntityKey is built from it.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="FileID")]
        public override string FileName {
            get {
                return fileName;
            }
            set {
                if ((fileName != value)) {
                    RaisePropertyChanging();
                    fileName = value;
                    RaisePropertyChanged("FileName");
                }
            }
        }
		
        /// <summary>
        /// Nullable comparison treats null and null as equal, so setting null twice fires events
        /// only the first time.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="AddDate")]
        public System.Nullable<System.DateTime> AddDate {
            get {
                return addDate;
            }
            set {
                if ((addDate != value)) {
                    RaisePropertyChanging();
                    addDate = value;
                    RaisePropertyChanged("AddDate");
                }
            }
        }
		
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="BaseUrl")]
        public string BaseUrl {
            get {
                return baseUrl;
            }
            set {
                if ((baseUrl != value)) {
                    RaisePropertyChanging();
                    baseUrl = value;
                    RaisePropertyChanged("BaseUrl");
                }
            }
        }
		
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ContentUrl")]
        public string ContentUrl {
            get {
                return contentUrl;
            }
            set {
                if ((contentUrl != value)) {
                    RaisePropertyChanging();
                    contentUrl = value;
                    RaisePropertyChanged("ContentUrl");
                }
            }
        }
		
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="IconUrl")]
        public string IconUrl {
            get {
                return iconUrl;
            }
            set {
                if ((iconUrl != value)) {
                    RaisePropertyChanging();
                    iconUrl = value;
                    RaisePropertyChanged("IconUrl");
                }
            }
        }
		
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="LinkTitle")]
        public string LinkTitle {
            get {
                return linkTitle;
            }
            set {
                if ((linkTitle != value)) {
                    RaisePropertyChanging();
                    linkTitle = value;
                    RaisePropertyChanged("LinkTitle");
                }
            }
        }

        /// <summary>
        /// The loaded flag makes the first get load the set built in the constructor. Setting the
        /// public dirty flag forces one reload on the next get. The assigned flag limits the assign
        /// hook to the first non-null assignment.
        /// </summary>
        private bool handlersLoaded = false;

        /// <summary>
        /// Also set to true by HandlerTargets each time it rebuilds its list.
        /// </summary>
        public bool handlersDirty = false;

        /// <summary>
        /// Never reset, not even by assigning null, so every later non-null assignment skips the
        /// assign hook.
        /// </summary>
        private bool handlersAssigned = false;

        /// <summary>
        /// Cache of handler applications, rebuilt by HandlerTargets.
        /// </summary>
        private System.Collections.Generic.List<ApplicationEntity> handlerTargets = null;

        /// <summary>
        /// Forces HandlerTargets to rebuild on its next get; the rebuild clears it.
        /// </summary>
        public bool handlerTargetsDirty = false;
		
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="FileCustomWebUrlHandler")]
        public EntitySet<FileCustomWebUrlHandler> FileCustomWebUrlHandlers {
            get {
                // The first access runs the load hook on the set built in the constructor. Later
                // accesses reload into the same set only while handlersDirty is true.
                if (!handlersLoaded) {
                    handlersLoaded = true;
                    LoadFileCustomWebUrlHandlers(this, fileCustomWebUrlHandlers, "__1465997938");
                }
                else if (handlersDirty) {
                    LoadFileCustomWebUrlHandlers(this, fileCustomWebUrlHandlers, "__1465997938");
                }
                // Cleared on every get, including the first, so a dirty flag set before first
                // access does not cause a second load.
                handlersDirty = false;
                return fileCustomWebUrlHandlers;
            }
            set {
                // Assigning null clears the current members and resets the loaded flag, so the
                // next get loads the set again.
                if ((value == null)) {
                    handlersLoaded = false;
                    fileCustomWebUrlHandlers.Clear();
                }
                else {
                    // The hook may replace value through ref; that replacement is what gets
                    // Assigned.
                    if (!handlersAssigned) {
                        handlersAssigned = true;
                        AssignFileCustomWebUrlHandlers(this, ref value, "__1465997938");
                    }
                    // Assign replaces the contents of the existing set, so the constructor's
                    // attach and detach callbacks fire for the members added and removed.
                    fileCustomWebUrlHandlers.Assign(value);
                }
            }
        }
	
        /// <summary>
        /// Add callback for the handler set: raises PropertyChanging on this entity, then points
        /// the member's Group2 here.
        /// </summary>
        private void AttachFileCustomWebUrlHandler(FileCustomWebUrlHandler entity) {
            this.RaisePropertyChanging();
            entity.Group2 = this;
        }
	
        /// <summary>
        /// Remove callback: raises PropertyChanging, then clears the member's Group2.
        /// </summary>
        private void DetachFileCustomWebUrlHandler(FileCustomWebUrlHandler entity) {
            this.RaisePropertyChanging();
            entity.Group2 = null;
        }

        /// <summary>
        /// Lists the Application of each handler that has one and is not IsDeleted. Rebuilt when
        /// the cache is null, when its count differs from the handler count, or when
        /// handlerTargetsDirty is set. Example: with 3 handlers of which 1 is deleted, the cache
        /// holds 2, so 3 != 2 and every get rebuilds.
        /// </summary>
        public System.Collections.Generic.List<ApplicationEntity> HandlerTargets {
            get {
                if (((handlerTargets == null) 
                            || ((FileCustomWebUrlHandlers != null) 
                            && (FileCustomWebUrlHandlers.Count != handlerTargets.Count)) 
                            || handlerTargetsDirty)) {
                    handlerTargets = new System.Collections.Generic.List<ApplicationEntity>();
                    if ((FileCustomWebUrlHandlers != null)) {
                        // Makes the getter used by the foreach below rerun the load hook, so the
                        // targets come from a freshly loaded set.
                        handlersDirty = true;
                        foreach (FileCustomWebUrlHandler handler in FileCustomWebUrlHandlers) {
                            if (((handler.Application != null) && !handler.IsDeleted)) handlerTargets.Add(handler.Application);
                        }
                    }
                    handlerTargetsDirty = false;
                }
                return handlerTargets;
            }
            set {
                // Only null is acted on: it drops the cache so the next get rebuilds; any other
                // value is ignored.
                if ((value == null)) handlerTargets = null;
            }
        }

        /// <summary>
        /// Same loaded, dirty and assigned scheme as the handler flags, applied to WebUrlGraphs.
        /// </summary>
        private bool graphsLoaded = false;

        public bool graphsDirty = false;

        private bool graphsAssigned = false;

        private System.Collections.Generic.List<FileWebUrl> graphTargets = null;

        public bool graphTargetsDirty = false;
		
        /// <summary>
        /// Serialised as WebUrlGraph_FileID; holds the graph entries this entity is the Source of.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="WebUrlGraph_FileID")]
        public EntitySet<WebUrlGraph2> WebUrlGraphs {
            get {
                if (!graphsLoaded) {
                    graphsLoaded = true;
                    LoadWebUrlGraphs(this, webUrlGraphs, "_303028443");
                }
                else if (graphsDirty) {
                    LoadWebUrlGraphs(this, webUrlGraphs, "_303028443");
                }
                graphsDirty = false;
                return webUrlGraphs;
            }
            set {
                if ((value == null)) {
                    graphsLoaded = false;
                    webUrlGraphs.Clear();
                }
                else {
                    if (!graphsAssigned) {
                        graphsAssigned = true;
                        AssignWebUrlGraphs(this, ref value, "_303028443");
                    }
                    webUrlGraphs.Assign(value);
                }
            }
        }
	
        /// <summary>
        /// Add callback: makes this entity the member's Source.
        /// </summary>
        private void AttachWebUrlGraph(WebUrlGraph2 entity) {
            this.RaisePropertyChanging();
            entity.Source = this;
        }
	
        /// <summary>
        /// Remove callback: clears the member's Source.
        /// </summary>
        private void DetachWebUrlGraph(WebUrlGraph2 entity) {
            this.RaisePropertyChanging();
            entity.Source = null;
        }

        /// <summary>
        /// Target of each non-deleted graph entry that has one, i.e. the FileWebUrl entities this
        /// one links to; rebuilt under the same three conditions as HandlerTargets, reloading
        /// WebUrlGraphs first.
        /// </summary>
        public System.Collections.Generic.List<FileWebUrl> GraphTargets {
            get {
                if (((graphTargets == null) 
                            || ((WebUrlGraphs != null) 
                            && (WebUrlGraphs.Count != graphTargets.Count)) 
                            || graphTargetsDirty)) {
                    graphTargets = new System.Collections.Generic.List<FileWebUrl>();
                    if ((WebUrlGraphs != null)) {
                        graphsDirty = true;
                        foreach (WebUrlGraph2 graph in WebUrlGraphs) {
                            if (((graph.Target != null) && !graph.IsDeleted)) graphTargets.Add(graph.Target);
                        }
                    }
                    graphTargetsDirty = false;
                }
                return graphTargets;
            }
            set {
                if ((value == null)) graphTargets = null;
            }
        }

        /// <summary>
        /// Same flag scheme for ReferenceLinks; no derived target list exists for this set.
        /// </summary>
        private bool referencesLoaded = false;

        public bool referencesDirty = false;

        private bool referencesAssigned = false;
		
        /// <summary>
        /// Serialised as WebUrlGraph_ReferenceID; holds graph entries that point at this entity as
        /// their Target.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="WebUrlGraph_ReferenceID")]
        public EntitySet<WebUrlGraph2> ReferenceLinks {
            get {
                if (!referencesLoaded) {
                    referencesLoaded = true;
                    LoadReferenceLinks(this, referenceLinks, "__216502810");
                }
                else if (referencesDirty) {
                    LoadReferenceLinks(this, referenceLinks, "__216502810");
                }
                referencesDirty = false;
                return referenceLinks;
            }
            set {
                if ((value == null)) {
                    referencesLoaded = false;
                    referenceLinks.Clear();
                }
                else {
                    if (!referencesAssigned) {
                        referencesAssigned = true;
                        AssignReferenceLinks(this, ref value, "__216502810");
                    }
                    referenceLinks.Assign(value);
                }
            }
        }
	
        /// <summary>
        /// Add callback: makes this entity the member's Target, so one WebUrlGraph2 can sit in one
        /// entity's WebUrlGraphs and another's ReferenceLinks.
        /// </summary>
        private void AttachReferenceLink(WebUrlGraph2 entity) {
            this.RaisePropertyChanging();
            entity.Target = this;
        }
	
        private void DetachReferenceLink(WebUrlGraph2 entity) {
            this.RaisePropertyChanging();
            entity.Target = null;
        }

        private ScriptibleEntity[] parents = null;
		
        /// <summary>
        /// Always an empty array, built once and cached; the setter only accepts null, which drops
        /// the cache.
        /// </summary>
        public override ScriptibleEntity[] Parents {
            get {
                if ((parents == null)) {
                    System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
                    parents = list.ToArray();
                }
                return parents;
            }
            set {
                if ((value == null)) parents = null;
            }
        }

        private ScriptibleEntity[] children = null;
		
        /// <summary>
        /// Built once from the three sets in order (handlers, Source-side graphs, Target-side
        /// graphs) and cached. Reading it triggers each set's load hook if needed; later changes to
        /// the sets stay hidden until null is assigned.
        /// </summary>
        public override ScriptibleEntity[] Children {
            get {
                if ((children == null)) {
                    System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
                    foreach (FileCustomWebUrlHandler handler in FileCustomWebUrlHandlers) list.Add(handler);
                    WebUrlGraph2 graph;
                    foreach (WebUrlGraph2 item in WebUrlGraphs) {
                        graph = item;
                        list.Add(graph);
                    }
                    foreach (WebUrlGraph2 link in ReferenceLinks) {
                        graph = link;
                        list.Add(graph);
                    }
                    children = list.ToArray();
                }
                return children;
            }
            set {
                if ((value == null)) children = null;
            }
        }

        public override void DetachFromParents() {
        }

        /// <summary>
        /// Each set receives callbacks that maintain the member's back-reference; OnCreated runs
        /// last so the context sees a fully built instance.
        /// </summary>
        public FileWebUrl() {
            this.fileCustomWebUrlHandlers = new EntitySet<FileCustomWebUrlHandler>(new Action<FileCustomWebUrlHandler>(this.AttachFileCustomWebUrlHandler), new Action<FileCustomWebUrlHandler>(this.DetachFileCustomWebUrlHandler));
            this.webUrlGraphs = new EntitySet<WebUrlGraph2>(new Action<WebUrlGraph2>(this.AttachWebUrlGraph), new Action<WebUrlGraph2>(this.DetachWebUrlGraph));
            this.referenceLinks = new EntitySet<WebUrlGraph2>(new Action<WebUrlGraph2>(this.AttachReferenceLink), new Action<WebUrlGraph2>(this.DetachReferenceLink));
            this.OnCreated();
        }
		
        public override event PropertyChangingEventHandler PropertyChanging;
		
        public override event PropertyChangedEventHandler PropertyChanged;
		
        /// <summary>
        /// Every changing event carries one shared static argument with an empty property name, so
        /// subscribers cannot tell which property is about to change.
        /// </summary>
        protected override void RaisePropertyChanging() {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
		
        protected override void RaisePropertyChanged(string propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
		
        /// <summary>
        /// Calls ToString on FileName, so a null FileName throws NullReferenceException.
        /// </summary>
        public override string EntityKey {
            get {
                return FileName.ToString();
            }
        }

        /// <summary>
        /// Weak reference: the getter returns null before any set and again once the record has
        /// been garbage collected.
        /// </summary>
        private WeakReference ownerRecordRef = null;

        public FileWebUrl2 OwnerRecord {
            get {
                return (ownerRecordRef == null) ? null : (ownerRecordRef.Target as FileWebUrl2);
            }
            set {
                ownerRecordRef = new WeakReference(value);
            }
        }

        /// <summary>
        /// New FileWebUrl2 filled by CopyInto; the record is already attached to SessionTable2 when
        /// returned.
        /// </summary>
        public FileWebUrl2 CreateRecord(FileSystemVShellDataContext context, bool preserveLinks) {
            FileWebUrl2 record = new FileWebUrl2();
            this.CopyInto(context, record, preserveLinks);
            return record;
        }
		
        /// <summary>
        /// Copies base state, creates a fresh FileBrowseable parent whose FileHistories lists the
        /// target, and lets the base class copy into that parent. It then copies the scalar fields
        /// and all three child sets.
        /// </summary>
        public void CopyInto(FileSystemVShellDataContext context, FileWebUrl2 target, bool preserveLinks) {
            this.CopyBaseStateTo(target);
            target.Parent = new FileBrowseable();
            target.Parent.FileHistories.Add(target);
            this.CopyTo(context, target.Parent, preserveLinks);
            // FileName maps to FileId on the record.
            target.FileId = this.FileName;
            target.AddDate = this.AddDate;
            target.BaseUrl = this.BaseUrl;
            target.ContentUrl = this.ContentUrl;
            target.IconUrl = this.IconUrl;
            target.LinkTitle = this.LinkTitle;
            // ToArray iterates a copy, so changes made to the set during the loop do not disturb
            // enumeration.
            foreach (FileCustomWebUrlHandler handler in this.FileCustomWebUrlHandlers.ToArray()) {
                WebUrlHandler record;
                // A handler already copied from an earlier parent has IsVisited set, so its first
                // copy, kept in Owner, is shared instead of copied again.
                if ((handler.IsVisited == false)) {
                    record = handler.Copy(context, preserveLinks);
                    handler.Owner = record;
                    handler.IsVisited = true;
                }
                else record = handler.Owner;
                target.Entries.Add(record);
                // Each item's counter grows once per parent that copies it. When links are not
                // preserved, the item is detached once its counter equals its own Parents.Length.
                handler.visitCount = (handler.visitCount + 1);
                if ((preserveLinks == false) 
                            && (handler.visitCount == handler.Parents.Length)) handler.DetachFromParents();
            }
            // Source-side graph entries become RelatedItems on the record, with the same copy-once
            // reuse through Record.
            foreach (WebUrlGraph2 graph in this.WebUrlGraphs.ToArray()) {
                WebUrlGraph record;
                if ((graph.IsVisited == false)) {
                    record = graph.CreateRecord(context, preserveLinks);
                    graph.Record = record;
                    graph.IsVisited = true;
                }
                else record = graph.Record;
                target.RelatedItems.Add(record);
                graph.visitCount = (graph.visitCount + 1);
                if ((preserveLinks == false) 
                            && (graph.visitCount == graph.Parents.Length)) graph.DetachFromParents();
            }
            // Target-side entries become Mirrors on the record, using the same visit and detach
            // counting.
            foreach (WebUrlGraph2 link in this.ReferenceLinks.ToArray()) {
                WebUrlGraph record;
                if ((link.IsVisited == false)) {
                    record = link.CreateRecord(context, preserveLinks);
                    link.Record = record;
                    link.IsVisited = true;
                }
                else record = link.Record;
                target.Mirrors.Add(record);
                link.visitCount = (link.visitCount + 1);
                if ((preserveLinks == false) 
                            && (link.visitCount == link.Parents.Length)) link.DetachFromParents();
            }
            // Attached only after every child record has been added to the target.
            context.SessionTable2.Attach(target);
        }

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    }

    /// <summary>
    /// MergeFrom and MergeIe both call the base CopyPropertiesTo, copying this object's properties
    /// into the argument; ResetProperties adds nothing to the base behaviour.
    /// </summary>
    public abstract class IFileWebUrlIEDataExt : IFileWebUrlDataExt {
        public virtual void MergeFrom(IFileWebUrlIEDataExt item) {
            base.CopyPropertiesTo(item);
        }

        public virtual void MergeIe(FileWebUrlIe target) {
            base.CopyPropertiesTo(target);
        }

        public override void ResetProperties() {
            base.ResetProperties();
        }
    }
	
	/// <summary>
	/// Subclass that keeps its own FileName storage and reports no parents or children.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileWebUrlIE")]
    public class FileWebUrlIe : FileWebUrl, INotifyPropertyChanging, INotifyPropertyChanged {
        private string fileName;

        /// <summary>
        /// Runs after the base constructor has run its own OnCreated, so one instance is reported
        /// twice: first through RaiseRecordType14Single, then through RaiseRecordType16Single.
        /// </summary>
        private void OnCreated() {
            FileSystemVShellDataContext.RaiseRecordType16Single(this);
        }
		
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="FileID")]
        public override string FileName {
            get {
                return fileName;
            }
            set {
                if ((fileName != value)) {
                    RaisePropertyChanging();
                    fileName = value;
                    RaisePropertyChanged("FileName");
                }
            }
        }

        private ScriptibleEntity[] parents = null;
		
        public override ScriptibleEntity[] Parents {
            get {
                if ((parents == null)) {
                    System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
                    parents = list.ToArray();
                }
                return parents;
            }
            set {
                if ((value == null)) parents = null;
            }
        }

        private ScriptibleEntity[] children = null;
		
        /// <summary>
        /// Always empty, so the inherited handler and graph sets are not reported as children of
        /// this type.
        /// </summary>
        public override ScriptibleEntity[] Children {
            get {
                if ((children == null)) {
                    System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
                    children = list.ToArray();
                }
                return children;
            }
            set {
                if ((value == null)) children = null;
            }
        }

        public override void DetachFromParents() {
        }

        public FileWebUrlIe() {
            this.OnCreated();
        }
		
        public override event PropertyChangingEventHandler PropertyChanging;
		
        public override event PropertyChangedEventHandler PropertyChanged;
		
        /// <summary>
        /// Overrides the base raiser, so inherited setters such as BaseUrl raise this class's
        /// events.
        /// </summary>
        protected override void RaisePropertyChanging() {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
		
        protected override void RaisePropertyChanged(string propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
		
        public override string EntityKey {
            get {
                return FileName.ToString();
            }
        }

        private WeakReference ownerRecordRef = null;

        /// <summary>
        /// Hides the base OwnerRecord with its own weak reference; which one a caller reaches
        /// depends on the static type it uses.
        /// </summary>
        public FileWebUrlIE OwnerRecord {
            get {
                return (ownerRecordRef == null) ? null : (ownerRecordRef.Target as FileWebUrlIE);
            }
            set {
                ownerRecordRef = new WeakReference(value);
            }
        }

        /// <summary>
        /// Hides the base CreateRecord and returns a FileWebUrlIE instead of a FileWebUrl2.
        /// </summary>
        public FileWebUrlIE CreateRecord(FileSystemVShellDataContext context, bool preserveLinks) {
            FileWebUrlIE record = new FileWebUrlIE();
            this.CopyIeInto(context, record, preserveLinks);
            return record;
        }
		
        /// <summary>
        /// Builds a FileWebUrl2 parent listing the target in its IEUrls and runs the full CopyInto
        /// on it, which attaches that parent to SessionTable2. It then sets FileId and attaches the
        /// target to AuditTable.
        /// </summary>
        public void CopyIeInto(FileSystemVShellDataContext context, FileWebUrlIE target, bool preserveLinks) {
            this.CopyBaseStateTo(target);
            target.Parent = new FileWebUrl2();
            target.Parent.IEUrls.Add(target);
            this.CopyInto(context, target.Parent, preserveLinks);
            // FileName reads this class's own field through the override.
            target.FileId = this.FileName;
            context.AuditTable.Attach(target);
        }

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    }
}
