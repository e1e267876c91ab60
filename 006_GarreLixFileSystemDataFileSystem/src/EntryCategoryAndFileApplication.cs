/*
 * Maps two LINQ to SQL tables to entity classes and defines the abstract hooks that can take over
 * their child loading. EntryCategory is a tree node: its Parent link and Children2 set refer to
 * the same table, and its Items set holds FolderEntry2 rows. FileApplication2 hangs under a
 * PermissionRecord owner and holds sets of FileExecutable and FileLibrary rows. Each child set
 * loads on its first read. A ChangeHandler may fill the set itself, and any entities it reports
 * are then sent in one batch through FileSystemVShellDataContext. Parents and Children give a
 * cached, generic view of the graph. CopyTo and ResetVisited use IsVisited, visitCount and the
 * weak clone so that a node reached along several paths is copied only once.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    ///   for EntryCategory
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[EntryCategory]")]
    public class EntryCategory : CategoryBase, INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// One shared instance with an empty property name is raised before every change, so
        /// PropertyChanging listeners learn that the entity is about to change but not which
        /// member.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        /// <summary>
        ///   for EntryCategory
        /// </summary>
        public override event PropertyChangingEventHandler PropertyChanging;
        
        /// <summary>
        ///   for EntryCategory
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Holds the loaded or assigned parent category. The Parent setter keeps it and _ParentId
        /// in step, and the ParentId setter refuses changes while this reference has a value.
        /// </summary>
        private EntityRef<EntryCategory> _Parent;

        private string _CategoryId;

        /// <summary>
        /// Storage for the nullable ParentID column; it is read and written through the Link's
        /// Value.
        /// </summary>
        private Link<string> _ParentId;

        private string _CategName;

        private string _CategDisplay;

        /// <summary>
        /// Created in the constructor with AttachChild and DetachChild as callbacks, so adding or
        /// removing a category here also rewrites that child's Parent.
        /// </summary>
        private EntitySet<EntryCategory> _Children2;

        /// <summary>
        /// Created with AttachItem and DetachItem as callbacks, so membership changes also set or
        /// clear each item's Category3.
        /// </summary>
        private EntitySet<FolderEntry2> _Items;

        /// <summary>
        /// Optional hook consulted on the first read of Children2 and of Items; when null, both
        /// sets simply load through LINQ to SQL.
        /// </summary>
        public ChangeHandlerBase7 ChangeHandler = null;

        public object Tag = null;

        /// <summary>
        /// Set to true just before the first load of Children2. Setting it back to false makes the
        /// next read run LoadChildCategories again, and setting it to true beforehand skips both
        /// the handler and the forced load.
        /// </summary>
        public bool ChildrenLoaded = false;

        public bool ItemsLoaded = false;

        /// <summary>
        /// Built on the first read of Parents and kept until someone assigns null to Parents; later
        /// Parent changes are not reflected until then.
        /// </summary>
        private ScriptibleEntity[] parentsCache = null;

        private ScriptibleEntity[] childrenCache = null;

        /// <summary>
        /// Points weakly at the copy made by CreateClone during a CopyTo walk, so the copy does not
        /// stay alive just because the source entity does.
        /// </summary>
        private global::System.WeakReference weakClone = null;

        public EntryCategory()
        {
            this._Parent = default(EntityRef<EntryCategory>);
            // Passing these callbacks means EntitySet.Add and Remove route through AttachChild and
            // DetachChild instead of only changing the collection.
            this._Children2 = new EntitySet<EntryCategory>(new Action<EntryCategory>(this.AttachChild), new Action<EntryCategory>(this.DetachChild));
            this._Items = new EntitySet<FolderEntry2>(new Action<FolderEntry2>(this.AttachItem), new Action<FolderEntry2>(this.DetachItem));
            // Runs after both sets exist, so the registration call receives a fully built entity.
            this.OnCreated();
        }

        private void OnCreated()
        {
            // Every instance passes through here, whether code creates it or LINQ to SQL
            // materializes it from a query, since both use this parameterless constructor.
            FileSystemVShellDataContext.RaiseMountChange(this);
        }

        /// <summary>
        /// First-load routine for Children2. The handler may add entities to changes and may claim
        /// the load; otherwise enumerating the set runs its deferred query. Any entities collected
        /// in changes are then reported in one batch and marked as initialized.
        /// </summary>
        private void LoadChildCategories(ScriptibleEntity sender, EntitySet<EntryCategory> entities, string setName)
        {
            List<EntryCategory> changes = new List<EntryCategory>();
            HandlingResult result = HandlingResult.UnHandled;
            if ((this.ChangeHandler != null))
            {
                // The handler receives the live set, an empty list to fill and the result by
                // reference. Setting result to Handled skips the database enumeration below.
                this.ChangeHandler.HandleCategoriesChanging(this, entities, changes, ref result);
            }
            // With no handler, result stays UnHandled, so the set is always enumerated and its
            // rows fetched at this point.
            if ((result != HandlingResult.Handled))
            {
                // enumerating the set forces its deferred load
                new List<EntryCategory>(entities);
            }
            // Nothing is raised when changes is empty, which is always the case without a handler,
            // since only the handler can add to it.
            if ((changes.Count > 0))
            {
                bool handled;
                // The handled output is not read; the flags below are cleared whatever it returns.
                FileSystemVShellDataContext.RaiseMountBatch(this, changes, setName, out handled);
                foreach (EntryCategory item in changes)
                {
                    // The flag is cleared only after the batch call returns, so code run during
                    // that call still sees the entities with their earlier IsDataInitializing
                    // value.
                    item.IsDataInitializing = false;
                }
            }
        }

        /// <summary>
        /// Same flow as LoadChildCategories, for Items: the handler goes through
        /// HandleFolderEntriesChanging and the batch through RaiseRecordType21List.
        /// </summary>
        private void LoadItems(ScriptibleEntity sender, EntitySet<FolderEntry2> entities, string setName)
        {
            List<FolderEntry2> changes = new List<FolderEntry2>();
            HandlingResult result = HandlingResult.UnHandled;
            if ((this.ChangeHandler != null))
            {
                this.ChangeHandler.HandleFolderEntriesChanging(this, entities, changes, ref result);
            }
            if ((result != HandlingResult.Handled))
            {
                // enumerating the set forces its deferred load
                new List<FolderEntry2>(entities);
            }
            if ((changes.Count > 0))
            {
                bool handled;
                FileSystemVShellDataContext.RaiseRecordType21List(this, changes, setName, out handled);
                foreach (FolderEntry2 item in changes)
                {
                    item.IsDataInitializing = false;
                }
            }
        }

        /// <summary>
        /// Always false; nothing in this class blocks writes.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// LINQ to SQL subscribes to PropertyChanging on INotifyPropertyChanging entities to
        /// snapshot original values, so each setter calls this before it writes a field.
        /// </summary>
        protected virtual void OnPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Each call allocates new event arguments that carry the given property name.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns the CategoryId string itself, since ToString on a string returns that string. A
        /// null CategoryId throws NullReferenceException here.
        /// </summary>
        public override string EntityKey
        {
            get
            {
                return this.CategoryId.ToString();
            }
        }

        /// <summary>
        ///   for EntryCategory
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="[CategoryID]", Storage="_CategoryId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
        public override string CategoryId
        {
            get
            {
                return this._CategoryId;
            }
            set
            {
                // The values are compared by string content. Assigning an equal value raises no
                // events and leaves the change tracker untouched.
                if ((this._CategoryId != value))
                {
                    this.OnPropertyChanging();
                    this._CategoryId = value;
                    this.OnPropertyChanged("CategoryId");
                }
            }
        }
        
        /// <summary>
        ///   for EntryCategory
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ParentID]", Storage="_ParentId", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
        public override string ParentId
        {
            get
            {
                // A null result means the row has no parent category, which the nullable ParentID
                // column allows.
                return this._ParentId.Value;
            }
            set
            {
                if ((this._ParentId.Value != value))
                {
                    // While Parent is loaded or assigned, any different value throws
                    // ForeignKeyReferenceAlreadyHasValueException. To move such a category, set Parent,
                    // which writes the link without this check.
                    if (this._Parent.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.OnPropertyChanging();
                    this._ParentId.Value = value;
                    this.OnPropertyChanged("ParentId");
                }
            }
        }
        
        /// <summary>
        ///   for EntryCategory
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="[CategName]", Storage="_CategName", DbType="NVarChar(100) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
        public override string CategName
        {
            get
            {
                return this._CategName;
            }
            set
            {
                if ((this._CategName != value))
                {
                    this.OnPropertyChanging();
                    this._CategName = value;
                    this.OnPropertyChanged("CategName");
                }
            }
        }
        
        /// <summary>
        ///   for EntryCategory
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="[CategDisplay]", Storage="_CategDisplay", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
        public override string CategDisplay
        {
            get
            {
                return this._CategDisplay;
            }
            set
            {
                if ((this._CategDisplay != value))
                {
                    this.OnPropertyChanging();
                    this._CategDisplay = value;
                    this.OnPropertyChanged("CategDisplay");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="_884117074", Storage="_Parent", ThisKey="ParentId", OtherKey="CategoryId", IsForeignKey=true)]
        public EntryCategory Parent
        {
            get
            {
                return this._Parent.Entity;
            }
            set
            {
                // Captured before any change, because the old parent has to drop this category
                // from its Children2.
                EntryCategory previousValue = this._Parent.Entity;
                // Also runs when the value is unchanged but the reference was never loaded or
                // assigned. Setting null on a fresh category therefore still marks the reference
                // as assigned, and later ParentId writes will throw.
                if (((previousValue != value) 
                            || (this._Parent.HasLoadedOrAssignedValue == false)))
                {
                    this.OnPropertyChanging();
                    if ((previousValue != null))
                    {
                        // Clearing the reference before Remove matters. Remove calls DetachChild,
                        // which sets Parent back to null; that nested call finds previousValue
                        // null and the reference already assigned, so its condition is false and
                        // it returns at once instead of recursing.
                        this._Parent.Entity = null;
                        // Reading Children2 here can trigger the old parent's first load, with its
                        // handler call, if that set has not been read yet.
                        previousValue.Children2.Remove(this);
                    }
                    // Set before the Add below for the same reason: AttachChild sets Parent to the
                    // value it already holds, so the nested call does nothing.
                    this._Parent.Entity = value;
                    if ((value != null))
                    {
                        value.Children2.Add(this);
                        // Writes the foreign key straight into the link. This bypasses the
                        // ParentId setter, its loaded-reference check and its events, and only the
                        // Parent event is raised.
                        this._ParentId.Value = value.CategoryId;
                    }
                    else
                    {
                        // A null parent leaves ParentId null, which makes this a root category.
                        this._ParentId.Value = default(string);
                    }
                    this.OnPropertyChanged("Parent");
                }
            }
        }
        
        /// <summary>
        ///   for EntryCategory
        /// </summary>
        public override CategoryBase ParentLink
        {
            // Exposes Parent as CategoryBase, so base-class code can walk up the tree without
            // knowing this type.
            get
            {
                return this.Parent;
            }
        }
        
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1517898433", Storage="_Children2", OtherKey="ParentId", ThisKey="CategoryId")]
        public EntitySet<EntryCategory> Children2
        {
            get
            {
                // The flag is set before loading, so if Children2 is read again during
                // LoadChildCategories, for example by the handler, it returns the set as it stands
                // instead of recursing.
                if ((this.ChildrenLoaded == false))
                {
                    this.ChildrenLoaded = true;
                    this.LoadChildCategories(this, this._Children2, "__509372990");
                }
                return this._Children2;
            }
            set
            {
                // Replaces the set's contents with those of value; the set object itself stays the
                // same instance.
                this._Children2.Assign(value);
            }
        }
        
        /// <summary>
        /// Called by EntitySet when a category is added to Children2. It announces this category's
        /// change and then lets the child's Parent setter record the link and the foreign key.
        /// </summary>
        private void AttachChild(EntryCategory entity)
        {
            this.OnPropertyChanging();
            entity.Parent = this;
        }
        
        /// <summary>
        /// Called on removal. Clearing the child's Parent also sets its ParentId to null, which
        /// turns the child into a root.
        /// </summary>
        private void DetachChild(EntryCategory entity)
        {
            this.OnPropertyChanging();
            entity.Parent = null;
        }
        
        /// <summary>
        /// A FolderEntry2 belongs to this category when its Label equals this CategoryId.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1430107225", Storage="_Items", OtherKey="Label", ThisKey="CategoryId")]
        public EntitySet<FolderEntry2> Items
        {
            get
            {
                // The same one-time lazy load as Children2. Reset ItemsLoaded to false to reload.
                if ((this.ItemsLoaded == false))
                {
                    this.ItemsLoaded = true;
                    this.LoadItems(this, this._Items, "_1268989865");
                }
                return this._Items;
            }
            set
            {
                this._Items.Assign(value);
            }
        }
        
        /// <summary>
        /// Called when an item is added to Items, and points the item's Category3 at this category.
        /// </summary>
        private void AttachItem(FolderEntry2 entity)
        {
            this.OnPropertyChanging();
            entity.Category3 = this;
        }
        
        /// <summary>
        /// Called when an item is removed from Items, and clears the item's Category3.
        /// </summary>
        private void DetachItem(FolderEntry2 entity)
        {
            this.OnPropertyChanging();
            entity.Category3 = null;
        }
        
        /// <summary>
        /// Returns an array of zero or one element, because a category has at most one parent.
        /// CopyTo compares visitCount with its length.
        /// </summary>
        public override ScriptibleEntity[] Parents
        {
            get
            {
                if ((this.parentsCache == null))
                {
                    List<ScriptibleEntity> r = new List<ScriptibleEntity>();
                    if ((this.Parent != null))
                    {
                        r.Add(this.Parent);
                    }
                    this.parentsCache = r.ToArray();
                }
                return this.parentsCache;
            }
            set
            {
                // Only null is accepted, as a request to rebuild the cache on the next read. A
                // non-null value is ignored.
                if ((value == null))
                {
                    this.parentsCache = null;
                }
            }
        }
        
        /// <summary>
        /// Lists child categories first, then items. The first read forces both lazy loads, and the
        /// result is cached until null is assigned.
        /// </summary>
        public override ScriptibleEntity[] Children
        {
            get
            {
                if ((this.childrenCache == null))
                {
                    List<ScriptibleEntity> r = new List<ScriptibleEntity>();
                    foreach (EntryCategory category in this.Children2)
                    {
                        r.Add(category);
                    }
                    foreach (FolderEntry2 item in this.Items)
                    {
                        r.Add(item);
                    }
                    this.childrenCache = r.ToArray();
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
        /// Setting Parent to null removes this category from the old parent's Children2 and sets
        /// ParentId to null.
        /// </summary>
        public override void DetachFromParents()
        {
            this.Parent = null;
        }
        
        /// <summary>
        ///   for EntryCategory
        /// </summary>
        public CategoryEntry WeakClone
        {
            get
            {
                // Returns null if no clone was stored, if the clone has been garbage-collected, or
                // if the target is not a CategoryEntry.
                return this.weakClone == null ? null : this.weakClone.Target as CategoryEntry;
            }
            set
            {
                this.weakClone = new WeakReference(value);
            }
        }

        /// <summary>
        /// Builds a CategoryEntry and lets CopyTo fill it, which copies the whole subtree below
        /// this category recursively.
        /// </summary>
        public CategoryEntry CreateClone(bool keepLinks)
        {
            CategoryEntry Out = new CategoryEntry();
            this.CopyTo(Out, keepLinks);
            return Out;
        }

        /// <summary>
        /// Copies this category's columns and then copies every child category and item into the
        /// target's collections. A child already marked IsVisited is not copied again; its earlier
        /// copy is reused. The flags stay set until ResetVisited clears them, so call ResetVisited
        /// before starting another copy of the same graph.
        /// </summary>
        public void CopyTo(CategoryEntry target, bool keepLinks)
        {
            this.CopyBaseStateTo(target);
            target.CategoryId = this.CategoryId;
            target.ParentId = this.ParentId;
            target.CategName = this.CategName;
            target.CategDisplay = this.CategDisplay;
            // A snapshot array is used because DetachFromParents, called inside the loop when
            // keepLinks is false, removes children from this.Children2 while the loop walks over
            // them.
            EntryCategory[] copy1 = this.Children2.ToArray();
            EntryCategory[] reference1 = copy1;
            int i1 = 0;
            for (; (i1 < reference1.Length); i1 = (i1 + 1))
            {
                EntryCategory child = reference1[i1];
                CategoryEntry child_copy;
                // For an unvisited child, the clone is made recursively and then stored weakly.
                // Each later parent that reaches the same child takes that stored copy instead of
                // cloning it again.
                if ((child.IsVisited == false))
                {
                    child_copy = child.CreateClone(keepLinks);
                    child.WeakClone = child_copy;
                    child.IsVisited = true;
                }
                else
                {
                    child_copy = child.WeakClone;
                }
                target.CategoryEntries.Add(child_copy);
                // The child's own visitCount is not reset here; ResetVisited sets it back to zero.
                // A child is detached only when keepLinks is false and its count equals its own
                // Parents.Length, that is, once every one of its parents has copied it.
                child.visitCount += 1;
                // For a category, Parents.Length is at most 1. With keepLinks false, the first
                // copy raises visitCount from 0 to 1, which equals 1, so the child is detached
                // right away.
                if (((keepLinks == false) 
                            && (child.visitCount == child.Parents.Length)))
                {
                    child.DetachFromParents();
                }
            }
            // Snapshot for the same reason as above, since DetachFromParents runs during the loop.
            FolderEntry2[] copy2 = this.Items.ToArray();
            FolderEntry2[] reference2 = copy2;
            i1 = 0;
            for (; (i1 < reference2.Length); i1 = (i1 + 1))
            {
                FolderEntry2 child = reference2[i1];
                FolderEntry child_copy;
                if ((child.IsVisited == false))
                {
                    // Items are copied through their own CreateCopy, and the result is remembered
                    // in CopyTarget, the counterpart of WeakClone.
                    child_copy = child.CreateCopy(keepLinks);
                    child.CopyTarget = child_copy;
                    child.IsVisited = true;
                }
                else
                {
                    child_copy = child.CopyTarget;
                }
                target.FolderEntries.Add(child_copy);
                // Example: for an item whose Parents has two entries, the first copy gives a count
                // of 1 and nothing happens. The second copy gives 2, which equals 2, so the item
                // is detached only then.
                child.visitCount += 1;
                if (((keepLinks == false) 
                            && (child.visitCount == child.Parents.Length)))
                {
                    child.DetachFromParents();
                }
            }
        }
    }
}

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// Hooks for FileApplication2's lazy child loads. Both methods are empty by default, so result
    /// stays UnHandled and the sets load normally; a subclass overrides only the hooks it needs.
    /// </summary>
    public abstract class ApplicationChangeHandler
    {
        
        /// <summary>
        /// Called on the first read of ApplicationChildren with the live set. It may add entities
        /// to changes and may set result to Handled to skip the database enumeration.
        /// </summary>
        public virtual void ProcessAppChildren(FileApplication2 entity, EntitySet<FileExecutable> entities, List<FileExecutable> changes, ref HandlingResult result)
        {
        }
        
        /// <summary>
        /// Called on the first read of ApplicationLinks, with the same contract as
        /// ProcessAppChildren.
        /// </summary>
        public virtual void ProcessFileChildren(FileApplication2 entity, EntitySet<FileLibrary> entities, List<FileLibrary> changes, ref HandlingResult result)
        {
        }
    }

    /// <summary>
    /// The column contract for application rows, plus the copy and reset logic that does not depend
    /// on the concrete table class.
    /// </summary>
    public abstract class AppInfoBase : TableRecord
    {
        
        public abstract override event PropertyChangingEventHandler PropertyChanging;
        
        public abstract override event PropertyChangedEventHandler PropertyChanged;
        
        public abstract string FileId
        {
            get;
            set;
        }
        
        public abstract string AppTitle
        {
            get;
            set;
        }
        
        public abstract string AppVersion
        {
            get;
            set;
        }
        
        public abstract string AppCopyright
        {
            get;
            set;
        }
        
        public abstract string AppDescription
        {
            get;
            set;
        }
        
        public abstract string AppProducer
        {
            get;
            set;
        }
        
        public abstract string AppRuntimeType
        {
            get;
            set;
        }
        
        public abstract string AppRuntimeVersion
        {
            get;
            set;
        }
        
        public abstract string AppTargetFramework
        {
            get;
            set;
        }
        
        /// <summary>
        /// The owning record, seen through its base type. FileApplication2 returns its Owner.
        /// </summary>
        public abstract FileRecordBase2 OwnerLink
        {
            get;
        }

        /// <summary>
        /// Compares FileId values by string content. Two null FileIds count as the same file, and a
        /// null other throws.
        /// </summary>
        public bool IsSameFile(AppInfoBase other)
        {
            return (this.FileId == other.FileId);
        }
        
        /// <summary>
        /// Copies the base state and then the nine column values. The owner link and any child sets
        /// are not copied.
        /// </summary>
        public virtual void CopyAppInfoTo(AppInfoBase other)
        {
            this.CopyBaseStateTo(other);
            other.FileId = this.FileId;
            other.AppTitle = this.AppTitle;
            other.AppVersion = this.AppVersion;
            other.AppCopyright = this.AppCopyright;
            other.AppDescription = this.AppDescription;
            other.AppProducer = this.AppProducer;
            other.AppRuntimeType = this.AppRuntimeType;
            other.AppRuntimeVersion = this.AppRuntimeVersion;
            other.AppTargetFramework = this.AppTargetFramework;
        }
        
        /// <summary>
        /// Recurses only while IsVisited is true, so a node shared by several parents, or reached
        /// along a cycle, is reset once and the walk ends there. Reading Children can trigger lazy
        /// loads and fill the children cache.
        /// </summary>
        public override void ResetVisited()
        {
            if ((this.IsVisited == true))
            {
                this.IsVisited = false;
                // The count goes back to zero, because CopyTo detaches a node when its count
                // reaches Parents.Length and would misjudge a count left over from an earlier
                // walk.
                this.visitCount = 0;
                ScriptibleEntity[] reference1 = this.Children;
                int i1 = 0;
                for (; (i1 < reference1.Length); i1 = (i1 + 1))
                {
                    ScriptibleEntity child = reference1[i1];
                    child.ResetVisited();
                }
            }
        }
    }
}

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// FileId serves as the primary key, as the foreign key to the owning PermissionRecord, and as
    /// the key that matches both child sets.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileApplication]")]
    public class FileApplication2 : AppInfoBase, INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Shared arguments with an empty name, passed to every PropertyChanging raise.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        public override event PropertyChangingEventHandler PropertyChanging;
        
        public override event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Holds the owning PermissionRecord. The Owner setter keeps it and _FileId in step.
        /// </summary>
        private EntityRef<PermissionRecord> _Owner;

        private string _FileId;

        private string _AppTitle;

        private string _AppVersion;

        private string _AppCopyright;

        private string _AppDescription;

        private string _AppProducer;

        private string _AppRuntimeType;

        private string _AppRuntimeVersion;

        private string _AppTargetFramework;

        /// <summary>
        /// Created with AttachApplicationChild and DetachApplicationChild as callbacks, so
        /// membership changes also set or clear each executable's FileEntry.
        /// </summary>
        private EntitySet<FileExecutable> _ApplicationChildren;

        /// <summary>
        /// Created with callbacks that set or clear each library's Parent.
        /// </summary>
        private EntitySet<FileLibrary> _ApplicationLinks;

        /// <summary>
        /// Optional hook used on the first read of ApplicationChildren and ApplicationLinks. When
        /// null, both sets load through LINQ to SQL.
        /// </summary>
        public ApplicationChangeHandler ChangeHandler = null;

        public object Tag = null;

        /// <summary>
        /// Guards the one-time load of ApplicationChildren. Set it to false to force a reload on
        /// the next read.
        /// </summary>
        public bool ChildrenLoaded = false;

        /// <summary>
        /// Guards the one-time load of ApplicationLinks, like ChildrenLoaded.
        /// </summary>
        public bool LinksLoaded = false;

        private ScriptibleEntity[] parentsCache = null;

        private ScriptibleEntity[] childrenCache = null;

        /// <summary>
        /// Weak reference to the FileApplication produced by CreateClone, read back through
        /// WeakClone.
        /// </summary>
        private global::System.WeakReference weakClone = null;

        public FileApplication2()
        {
            this._Owner = default(EntityRef<PermissionRecord>);
            // The callbacks make Add and Remove on these sets also update the back-reference on
            // each child.
            this._ApplicationChildren = new EntitySet<FileExecutable>(new Action<FileExecutable>(this.AttachApplicationChild), new Action<FileExecutable>(this.DetachApplicationChild));
            this._ApplicationLinks = new EntitySet<FileLibrary>(new Action<FileLibrary>(this.AttachApplicationLink), new Action<FileLibrary>(this.DetachApplicationLink));
            this.OnCreated();
        }

        private void OnCreated()
        {
            // Each new instance, including those LINQ to SQL materializes, is passed to
            // RaiseBlobChange once its sets exist.
            FileSystemVShellDataContext.RaiseBlobChange(this);
        }

        /// <summary>
        /// Same flow as EntryCategory.LoadChildCategories: the handler goes through
        /// ProcessAppChildren, the forced enumeration runs unless the handler claims the load, and
        /// collected changes go to NotifyRecords24 before their IsDataInitializing flag is cleared.
        /// </summary>
        private void LoadApplicationChildren(ScriptibleEntity sender, EntitySet<FileExecutable> entities, string setName)
        {
            List<FileExecutable> changes = new List<FileExecutable>();
            HandlingResult result = HandlingResult.UnHandled;
            if ((this.ChangeHandler != null))
            {
                this.ChangeHandler.ProcessAppChildren(this, entities, changes, ref result);
            }
            if ((result != HandlingResult.Handled))
            {
                // enumerating the set forces its deferred load
                new List<FileExecutable>(entities);
            }
            if ((changes.Count > 0))
            {
                bool handled;
                FileSystemVShellDataContext.NotifyRecords24(this, changes, setName, out handled);
                foreach (FileExecutable item in changes)
                {
                    item.IsDataInitializing = false;
                }
            }
        }

        /// <summary>
        /// The counterpart for ApplicationLinks, using ProcessFileChildren and NotifyRecords32.
        /// </summary>
        private void LoadApplicationLinks(ScriptibleEntity sender, EntitySet<FileLibrary> entities, string setName)
        {
            List<FileLibrary> changes = new List<FileLibrary>();
            HandlingResult result = HandlingResult.UnHandled;
            if ((this.ChangeHandler != null))
            {
                this.ChangeHandler.ProcessFileChildren(this, entities, changes, ref result);
            }
            if ((result != HandlingResult.Handled))
            {
                // enumerating the set forces its deferred load
                new List<FileLibrary>(entities);
            }
            if ((changes.Count > 0))
            {
                bool handled;
                FileSystemVShellDataContext.NotifyRecords32(this, changes, setName, out handled);
                foreach (FileLibrary item in changes)
                {
                    item.IsDataInitializing = false;
                }
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Raised before each field write so that the LINQ to SQL change tracker can snapshot the
        /// original values.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns the FileId string itself, and throws if FileId is null.
        /// </summary>
        public override string EntityKey
        {
            get
            {
                return this.FileId.ToString();
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FileID]", Storage="_FileId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
        public override string FileId
        {
            get
            {
                return this._FileId;
            }
            set
            {
                // An equal value raises no events. Note that the Owner setter writes _FileId
                // directly and never passes through here.
                if ((this._FileId != value))
                {
                    this.SendPropertyChanging();
                    this._FileId = value;
                    this.SendPropertyChanged("FileId");
                }
            }
        }
        
        /// <summary>
        /// The setter does not check the value's length against the NVarChar(150) column size.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AppTitleStr]", Storage="_AppTitle", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
        public override string AppTitle
        {
            get
            {
                return this._AppTitle;
            }
            set
            {
                if ((this._AppTitle != value))
                {
                    this.SendPropertyChanging();
                    this._AppTitle = value;
                    this.SendPropertyChanged("AppTitle");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AppVersion]", Storage="_AppVersion", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
        public override string AppVersion
        {
            get
            {
                return this._AppVersion;
            }
            set
            {
                if ((this._AppVersion != value))
                {
                    this.SendPropertyChanging();
                    this._AppVersion = value;
                    this.SendPropertyChanged("AppVersion");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AppCopyright]", Storage="_AppCopyright", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
        public override string AppCopyright
        {
            get
            {
                return this._AppCopyright;
            }
            set
            {
                if ((this._AppCopyright != value))
                {
                    this.SendPropertyChanging();
                    this._AppCopyright = value;
                    this.SendPropertyChanged("AppCopyright");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AppDescription]", Storage="_AppDescription", DbType="NVarChar(2500) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
        public override string AppDescription
        {
            get
            {
                return this._AppDescription;
            }
            set
            {
                if ((this._AppDescription != value))
                {
                    this.SendPropertyChanging();
                    this._AppDescription = value;
                    this.SendPropertyChanged("AppDescription");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AppProducer]", Storage="_AppProducer", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
        public override string AppProducer
        {
            get
            {
                return this._AppProducer;
            }
            set
            {
                if ((this._AppProducer != value))
                {
                    this.SendPropertyChanging();
                    this._AppProducer = value;
                    this.SendPropertyChanged("AppProducer");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AppRuntimeType]", Storage="_AppRuntimeType", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
        public override string AppRuntimeType
        {
            get
            {
                return this._AppRuntimeType;
            }
            set
            {
                if ((this._AppRuntimeType != value))
                {
                    this.SendPropertyChanging();
                    this._AppRuntimeType = value;
                    this.SendPropertyChanged("AppRuntimeType");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AppRuntimeVersion]", Storage="_AppRuntimeVersion", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
        public override string AppRuntimeVersion
        {
            get
            {
                return this._AppRuntimeVersion;
            }
            set
            {
                if ((this._AppRuntimeVersion != value))
                {
                    this.SendPropertyChanging();
                    this._AppRuntimeVersion = value;
                    this.SendPropertyChanged("AppRuntimeVersion");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AppTargetFramework]", Storage="_AppTargetFramework", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
        public override string AppTargetFramework
        {
            get
            {
                return this._AppTargetFramework;
            }
            set
            {
                if ((this._AppTargetFramework != value))
                {
                    this.SendPropertyChanging();
                    this._AppTargetFramework = value;
                    this.SendPropertyChanged("AppTargetFramework");
                }
            }
        }
        
        /// <summary>
        /// The owner is the PermissionRecord whose FileName equals this row's FileId.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="_940866340", Storage="_Owner", ThisKey="FileId", OtherKey="FileName", IsForeignKey=true)]
        public PermissionRecord Owner
        {
            get
            {
                return this._Owner.Entity;
            }
            set
            {
                PermissionRecord previousValue = this._Owner.Entity;
                // Runs on an actual change, or on the first assignment even of the same value, so
                // null can be recorded explicitly on a fresh entity.
                if (((previousValue != value) 
                            || (this._Owner.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // The reference is cleared before the Locks removal. If that removal sets
                        // Owner back to null on this entity, the nested call finds nothing to
                        // change and returns.
                        this._Owner.Entity = null;
                        previousValue.Locks.Remove(this);
                    }
                    this._Owner.Entity = value;
                    if ((value != null))
                    {
                        // The reference is set before the Add, so a nested assignment of the same
                        // owner from Locks becomes a no-op.
                        value.Locks.Add(this);
                        // Copies the owner's FileName into the key field directly, raising only
                        // the Owner events and not a FileId change.
                        this._FileId = value.FileName;
                    }
                    else
                    {
                        // Because FileId is also this row's primary key, clearing the owner leaves
                        // the key null.
                        this._FileId = default(string);
                    }
                    this.SendPropertyChanged("Owner");
                }
            }
        }
        
        /// <summary>
        /// Exposes Owner through the base type required by AppInfoBase.
        /// </summary>
        public override FileRecordBase2 OwnerLink
        {
            get
            {
                return this.Owner;
            }
        }
        
        /// <summary>
        /// Executables whose FileId matches this application's FileId.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="_977936981", Storage="_ApplicationChildren", OtherKey="FileId", ThisKey="FileId")]
        public EntitySet<FileExecutable> ApplicationChildren
        {
            get
            {
                // The flag is flipped before loading, so a read of this property during the load
                // returns the set without recursing.
                if ((this.ChildrenLoaded == false))
                {
                    this.ChildrenLoaded = true;
                    this.LoadApplicationChildren(this, this._ApplicationChildren, "_1771692845");
                }
                return this._ApplicationChildren;
            }
            set
            {
                this._ApplicationChildren.Assign(value);
            }
        }
        
        /// <summary>
        /// Called when an executable is added, and points its FileEntry at this application.
        /// </summary>
        private void AttachApplicationChild(FileExecutable entity)
        {
            this.SendPropertyChanging();
            entity.FileEntry = this;
        }
        
        /// <summary>
        /// Called on removal, and clears the executable's FileEntry.
        /// </summary>
        private void DetachApplicationChild(FileExecutable entity)
        {
            this.SendPropertyChanging();
            entity.FileEntry = null;
        }
        
        /// <summary>
        /// Libraries whose FileId matches this application's FileId.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1033382907", Storage="_ApplicationLinks", OtherKey="FileId", ThisKey="FileId")]
        public EntitySet<FileLibrary> ApplicationLinks
        {
            get
            {
                // The same one-time lazy load, guarded by LinksLoaded.
                if ((this.LinksLoaded == false))
                {
                    this.LinksLoaded = true;
                    this.LoadApplicationLinks(this, this._ApplicationLinks, "__964187363");
                }
                return this._ApplicationLinks;
            }
            set
            {
                this._ApplicationLinks.Assign(value);
            }
        }
        
        /// <summary>
        /// Called when a library is added, and sets its Parent to this application.
        /// </summary>
        private void AttachApplicationLink(FileLibrary entity)
        {
            this.SendPropertyChanging();
            entity.Parent = this;
        }
        
        /// <summary>
        /// Called on removal, and clears the library's Parent.
        /// </summary>
        private void DetachApplicationLink(FileLibrary entity)
        {
            this.SendPropertyChanging();
            entity.Parent = null;
        }
        
        /// <summary>
        /// Holds at most one element, the Owner, cached until null is assigned.
        /// </summary>
        public override ScriptibleEntity[] Parents
        {
            get
            {
                if ((this.parentsCache == null))
                {
                    List<ScriptibleEntity> r = new List<ScriptibleEntity>();
                    if ((this.Owner != null))
                    {
                        r.Add(this.Owner);
                    }
                    this.parentsCache = r.ToArray();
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
        /// Lists executables first, then libraries. The first read forces both lazy loads, and the
        /// array is cached until null is assigned.
        /// </summary>
        public override ScriptibleEntity[] Children
        {
            get
            {
                if ((this.childrenCache == null))
                {
                    List<ScriptibleEntity> r = new List<ScriptibleEntity>();
                    foreach (FileExecutable executable in this.ApplicationChildren)
                    {
                        r.Add(executable);
                    }
                    foreach (FileLibrary library in this.ApplicationLinks)
                    {
                        r.Add(library);
                    }
                    this.childrenCache = r.ToArray();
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
        /// Clearing Owner removes this row from the owner's Locks and sets FileId to null.
        /// </summary>
        public override void DetachFromParents()
        {
            this.Owner = null;
        }
        
        public FileApplication WeakClone
        {
            get
            {
                // Returns null if nothing was stored, if the clone has been collected, or if the
                // target is not a FileApplication.
                return this.weakClone == null ? null : this.weakClone.Target as FileApplication;
            }
            set
            {
                this.weakClone = new WeakReference(value);
            }
        }

        /// <summary>
        /// Creates an empty FileApplication and fills it through CopyTo.
        /// </summary>
        public FileApplication CreateClone(bool keepLinks)
        {
            FileApplication Out = new FileApplication();
            this.CopyTo(Out, keepLinks);
            return Out;
        }

        /// <summary>
        /// Owner must be non-null, because its CopyTo runs first on the same target. keepLinks is
        /// passed only to that call, and the child sets are not copied here.
        /// </summary>
        public void CopyTo(FileApplication target, bool keepLinks)
        {
            this.CopyBaseStateTo(target);
            this.Owner.CopyTo(target, keepLinks);
            // Written after Owner.CopyTo, so this row's FileId replaces whatever that call put
            // into FileName.
            target.FileName = this.FileId;
            target.AppTitle = this.AppTitle;
            target.AppVersion = this.AppVersion;
            target.AppCopyright = this.AppCopyright;
            target.AppDescription = this.AppDescription;
            target.AppProducer = this.AppProducer;
            target.AppRuntimeType = this.AppRuntimeType;
            target.AppRuntimeVersion = this.AppRuntimeVersion;
            target.AppTargetFramework = this.AppTargetFramework;
        }
    }
}

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// Hook for loading a FileCustomAudioStream set that belongs to a FileAudioStream. The base
    /// method does nothing, so result stays UnHandled unless a subclass overrides it.
    /// </summary>
    public abstract class ItemChangeHandler
    {
        
        public virtual void ProcessItems(FileAudioStream entity, EntitySet<FileCustomAudioStream> entities, List<FileCustomAudioStream> changes, ref HandlingResult result)
        {
        }
    }
}
