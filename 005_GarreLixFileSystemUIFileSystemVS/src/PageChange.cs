/*
 * Wraps a file-system data record as a WPF DependencyObject that views can bind to, and declares
 * the routed commands that act on such entries. Before FileSystemSyncView is initialized the
 * record is a FileRecord4; after that it is an AssocRecord. PageChange copies the record's Name,
 * DisplayPath, Comment, Location and IsSelected into dependency properties through SyncFromEntity.
 * It then listens to the record's PropertyChanged, replays each change on the dispatcher thread
 * and raises it again. A dropped record can be fetched again by its last synced Name from a weakly
 * held EntityRepository, and the lazy value getters do this on demand. Linked entries are found by
 * key in FileSystemSyncView lookups and cached until their record reports NeedsRefresh, while
 * dirty state is kept per instance and in one static flag shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{

/// <summary>
/// The attached record is the source of truth and the dependency properties are a copy that
/// bindings see. Most reads and writes of these copies go through a callback that runs inline on
/// the dispatcher's thread. From any other thread the callback goes to the blocking
/// Dispatcher.Invoke, so worker threads wait for the UI thread to run it.
/// </summary>
public class PageChange : DependencyObject
	, IDocumentEntity
    , System.ComponentModel.INotifyPropertyChanging
    , System.ComponentModel.INotifyPropertyChanged
{
    /// <summary>
    /// Handed out by reference through Observers. Weak references let listed entries still be
    /// garbage-collected.
    /// </summary>
    private List<System.WeakReference> observers = new List<WeakReference>();
    /// <summary>
    /// Held weakly, so once the repository is collected Repository returns null and lazy reloads
    /// find nothing.
    /// </summary>
    private WeakReference repositoryReference = null;
	/// <summary>
	/// Identifies the read-only <see cref="DependencyProperty"/> for the <see cref="Identifier"/> property
	/// </summary>
    protected static readonly System.Windows.DependencyPropertyKey IdentifierProperty = System.Windows.DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(PageChange),new System.Windows.UIPropertyMetadata("FolderEntryAccess"));
    /// <summary>
    /// Nothing in this class sets the read-only key, so this returns the default given at
    /// registration.
    /// </summary>
    public string Identifier
    {
        get { return (string)GetValue(IdentifierProperty.DependencyProperty); }
    }

	/// <summary>
	/// Key string for current entity
	/// </summary>
    public string DisplayName
    {
        // Goes through FormatKey, which reads Name, so it can trigger a lazy reload and block on
        // the dispatcher just as Name does.
        get { return FormatKey(true); }
    }
    public EntityRepository Repository
    {
        // A null reference and a collected target both yield null.
        get { return repositoryReference == null ? null : repositoryReference.Target as EntityRepository; }
        // Even null is wrapped, and the getter then reads it back as null.
        set { repositoryReference = new System.WeakReference(value); }
    }

    private string FormatKey(bool quoted)
    {
        // A null Name shows as empty. For Name "  A12 " this gives "AssocID
        // = A12".
        return string.Format("AssocID = {0}",Name?.Trim());
    }

    /// <summary>
    /// Same text as DisplayName, so it can also block on the dispatcher.
    /// </summary>
    public override string ToString()
    {
        return DisplayName;
    }
	/// <summary>
	/// Always false
	/// </summary>
    public bool IsHidden
    {
        get
        {
            return false;
        }
    }
	/// <summary>
	/// Backing delegates for the two events; the add and remove accessors below swap them
	/// atomically.
	/// </summary>
	private PropertyChangingEventHandler propertyChanging = null;
	private PropertyChangedEventHandler propertyChanged = null;
	///<inheritdoc cref="IDocumentEntity.Observers"/>
    public List<System.WeakReference> Observers
    {
        // Assignments are discarded; callers change observers by editing the list the getter
        // returns.
        set
        {
        }
        get
        {
            return observers;
        }
    }
	///<inheritdoc cref="IDocumentEntity.Record"/>
    public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record
    {
        get
        {
            // Goes through Entity, so this may load the record from the repository first; null
            // when none is attached or found.
            return (GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity;
        }
    }

    public FolderEntryAccessItem page
	{
		get
		{
			return pageItem;
		}
		set
		{
			pageItem = value;
		}
	}
    public IPagedDocument Document
    {
        // Null when no page item has been assigned.
        get { return page != null ? page.Document : null; }
    }
    /// <summary>
    /// Dependency property for <see cref="Access"/> property
    /// </summary>
    public static readonly System.Windows.DependencyProperty AccessProperty =
        System.Windows.DependencyProperty.Register("Access", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode), typeof(PageChange), new System.Windows.UIPropertyMetadata(GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode.Normal));

    /// <summary>
    /// <see cref="GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode"/> for current entity
    /// </summary>
    public GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode Access
    {
        get
        {
            return ((GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode)GetValue(AccessProperty));
        }
        set
        {
            SetValue(AccessProperty, value);
        }
    }
    /// <summary>
    /// Always returns false
    /// </summary>
	public bool IsHidden5
	{
		get
		{
			return false;
		}
	}

    /// <summary>
	/// For Assigning local Dependency Property value back to member Data class
    /// </summary>
    public void CopyValuesTo()
    {
		// Each value is read through its property getter: with IsLazyLoaded that is the record's
		// own value, otherwise the dependency property copy. It needs an attached record, since
		// currentEntity is written without a check.
		currentEntity.Name = Name;
		currentEntity.DisplayPath = DisplayPath;
		currentEntity.Comment = Comment;
		currentEntity.Location = Location;
    }

    /// <summary>
    /// Static and shared by every PageChange: any instance's IsDirty = true raises it, and nothing
    /// in this class lowers it.
    /// </summary>
    public static bool IsGlobalDirty = false;

    public PageChange()
    {
        // The handler is stored once so the Entity setter subscribes and unsubscribes the same
        // delegate.
        _delChanged = Handle_delChanged;
    }

    public PageChange(GarreLix.FileSystem.Data.FileSystemVShellDB.PageRecord entity)
        : this()
    {
        // Goes through the Entity setter, so the record is taken only if its type matches the
        // current FileSystemSyncView mode. Otherwise the instance starts with no entity.
        Entity = entity;
    }
    private bool isDirty = false;
    /// <summary>
    /// Per-instance flag. SyncFromEntity clears it; Create and the IsSelected setter set it.
    /// </summary>
    public bool IsDirty
    {
        get
        {
            return isDirty;
        }
        set
        {
            isDirty = value;
            // Setting true also raises the shared IsGlobalDirty. Setting false leaves it
            // unchanged.
            if (value == true) GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.IsGlobalDirty = true;
        }
    }

    public bool IsEnabled
    {
        get
        {
            // Without an entity the getter reports true and the setter ignores the value. Reading
            // Entity here can lazily load the record.
            return Entity != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsEnabled : true;
        }
        set
        {
            if (Entity != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsEnabled = value;
        }
    }

    public bool IsLazyLoaded
    {
        get
        {
            // Also true when no entity is attached, which makes the value getters below try a
            // repository load by entityKey.
            return Entity != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsLazyLoaded : true;
        }
        set
        {
            if (Entity != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsLazyLoaded = value;
        }
    }

	public static readonly System.Windows.DependencyProperty IsExpandedProperty =
		System.Windows.DependencyProperty.Register("IsExpanded", typeof(bool), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange), new System.Windows.UIPropertyMetadata(false));
    public bool IsExpanded
    {
        get
        {
            // Pure view state; it is never copied to or from the record.
            return (bool)GetValue(IsExpandedProperty);
        }
        set
        {
            SetValue(IsExpandedProperty, value);
        }
    }

	public static readonly System.Windows.DependencyProperty NeedsRefreshProperty =
		System.Windows.DependencyProperty.Register("NeedsRefresh", typeof(bool), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange), new System.Windows.UIPropertyMetadata(false));
    public bool NeedsRefresh
    {
        get
        {
            // Reads currentEntity directly, so unlike most properties here it never triggers a
            // repository load.
            return ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)currentEntity).NeedsRefresh;
        }
        set
        {
            ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)currentEntity).NeedsRefresh = value;
            // The record flag is written first, then the dependency property, on the calling
            // thread without dispatcher marshalling.
            SetValue(NeedsRefreshProperty, value);
        }
    }

    public IDocumentEntity[] Children
    {
        get
        {
            // ExtraChildren is null in this class, so this branch is taken. The array then always
            // has three slots, each null when its link lookup found nothing.
            if (ExtraChildren == null || ExtraChildren.Length == 0)
            {
                return new IDocumentEntity[] { ParentItem, PathItem, AliasItem };
            }
            else
            {
                // Union drops duplicates, so an extra that is already among the three links
                // appears only once.
                return new IDocumentEntity[] { ParentItem, PathItem, AliasItem }.Union(ExtraChildren).ToArray();
            }
        }
    }

    public void Save(RecordKind[] kinds = null)
	{
	}
	public void Discard()
	{
	}
	protected IDocumentEntity[] ExtraChildren
	{
		get
		{
			return null;
		}
	}
	public bool IsReadOnly2
	{
		get
		{
			return false;
		}
	}
	public IDocumentEntity[] Siblings
    {
        get
        {
            return new IDocumentEntity[0];
        }
    }
    /// <summary>
    /// Lock-free add: read the current delegate, build the combined one, and swap it in only if no
    /// other thread changed the field in between; otherwise retry. Remove works the same way with
    /// Delegate.Remove.
    /// </summary>
    public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging { add { System.ComponentModel.PropertyChangingEventHandler prevHandler; System.ComponentModel.PropertyChangingEventHandler newHandler; do { prevHandler = this.propertyChanging; newHandler = (System.ComponentModel.PropertyChangingEventHandler)System.Delegate.Combine(prevHandler, value); } while (System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, newHandler, prevHandler) != prevHandler); } remove { System.ComponentModel.PropertyChangingEventHandler prevHandler; System.ComponentModel.PropertyChangingEventHandler newHandler; do { prevHandler = this.propertyChanging; newHandler = (System.ComponentModel.PropertyChangingEventHandler)System.Delegate.Remove(prevHandler, value); } while (System.Threading.Interlocked.CompareExchange(ref this.propertyChanging, newHandler, prevHandler) != prevHandler); } }
    /// <summary>
    /// Same compare-and-swap loop as PropertyChanging.
    /// </summary>
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged { add { System.ComponentModel.PropertyChangedEventHandler prevHandler; System.ComponentModel.PropertyChangedEventHandler newHandler; do { prevHandler = this.propertyChanged; newHandler = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(prevHandler, value); } while (System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, newHandler, prevHandler) != prevHandler); } remove { System.ComponentModel.PropertyChangedEventHandler prevHandler; System.ComponentModel.PropertyChangedEventHandler newHandler; do { prevHandler = this.propertyChanged; newHandler = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(prevHandler, value); } while (System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, newHandler, prevHandler) != prevHandler); } }
    /// <summary>
    /// Passes the shared emptyChangingArgs, whose property name is an empty string.
    /// </summary>
    protected void RaisePropertyChanging() { if (this.propertyChanging != null) this.propertyChanging(this, emptyChangingArgs); }
    protected void RaisePropertyChanged(string propertyName) { if (this.propertyChanged != null) this.propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName)); }
    private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
    private GarreLix.FileSystem.Data.FileSystemVShellDB.PageRecord currentEntity = null;
    /// <summary>
    /// True only while SyncFromEntity clears the mirrored properties. Meanwhile the Entity getter
    /// skips its repository reload, so change callbacks fired by ClearValue cannot pull the record
    /// back mid-clear; the IsSelected callback is one that reads Entity.
    /// </summary>
    private bool isClearing = false;
    /// <summary>
    /// Last Name seen from the record, set in SyncFromEntity and when a Name change is replayed. It
    /// is the repository key used when the record has to be fetched again.
    /// </summary>
    private string entityKey = null;
	/// <summary>
	/// Entity for current entry
	/// </summary>
	public GarreLix.FileSystem.Data.FileSystemVShellDB.PageRecord Entity
	{
		get
		{
			// Lazy reload runs only when no record is held. A found record goes through the
			// setter, which subscribes and syncs. Example: with entityKey "A12" and a repository
			// that returns a record for it, the first read attaches that record and later reads
			// return the field directly.
			if (currentEntity == null && !isClearing)
			{
				var result = Repository?.GetByKey(entityKey);
				if (result != null)
				{
					Entity = result;
				}
			}
			return currentEntity;
		}
		set
		{
		// Same instance: nothing to do. The old record's handler is removed only when the new
		// value is null or of the type the current mode accepts. A value of the other record type
		// leaves the old record attached and subscribed.
		if (value == currentEntity) return; if (currentEntity != null && (value == null || (!FileSystemSyncView.IsInitialized ? value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord4 : value is GarreLix.FileSystem.Data.FileSystemVShellDB.AssocRecord))) currentEntity.PropertyChanged -= _delChanged;
		// Null drops the record without calling SyncFromEntity, because null passes neither type
		// test below, so the dependency properties keep their last values.
		if (value == null) currentEntity = null;
		// Before FileSystemSyncView is initialized only FileRecord4 values are taken, afterwards
		// only AssocRecord; anything else is ignored.
		if (FileSystemSyncView.IsInitialized == false)
		{
				if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord4)
				{
					currentEntity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord4;
					if (currentEntity != null) currentEntity.PropertyChanged += _delChanged;
					SyncFromEntity(currentEntity);
				}
			}
		else
		{
				if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.AssocRecord)
				{
					currentEntity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.AssocRecord;
					if (currentEntity != null) currentEntity.PropertyChanged += _delChanged;
					SyncFromEntity(currentEntity);
				}
			}
		}
	}
	/// <summary>
	/// Works from currentEntity, which the Entity setter has already assigned. With a record it
	/// copies the five mirrored values into dependency properties and records Name as entityKey;
	/// without one it clears them to their defaults. Both paths finish before IsDirty is reset at
	/// the end, because Dispatcher.Invoke is synchronous.
	/// </summary>
	protected void SyncFromEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.PageRecord value)
    {
        if (currentEntity != null)
        {
            SendOrPostCallback d = (v) => {
				SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.NameProperty, currentEntity.Name);
				// Kept in step with the Name just mirrored, so a later reload looks up this
				// record.
				entityKey = currentEntity.Name;

				SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.DisplayPathProperty, currentEntity.DisplayPath);
				SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.CommentProperty, currentEntity.Comment);
				SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.LocationProperty, currentEntity.Location);
				SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.IsSelectedProperty, currentEntity.IsSelected);
			};

			// A worker thread waits here until the UI thread has run the copy at Background
			// priority.
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, (object)null);
			}
			else d.Invoke(null);

        }
        else
        {
            SendOrPostCallback d = (v) =>
            {
				isClearing = true;
				ClearValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.NameProperty);
				ClearValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.DisplayPathProperty);
				ClearValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.CommentProperty);
				ClearValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.LocationProperty);
				// Clearing IsSelected can fire its change callback; that callback finds Entity
				// null and returns.
				ClearValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.IsSelectedProperty);
				isClearing = false;
			};

			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, (object)null);
			}
			else d.Invoke(null);


		}
        

        // IsDirty is cleared after every sync. IsGlobalDirty is static and shared by all entries,
        // so it is left as is because other entries may have raised it.
        IsDirty = false;
    }
	/// <summary>
	/// Handler for the record's PropertyChanged. When the record's IsDeferred flag is set, the
	/// change is forwarded at once on the raising thread, with the record as sender and no mirror
	/// update. The IsSelected property callback sets that flag around its own write. Any other
	/// change goes through NotifyPropertyChangedOnUi.
	/// </summary>
	private void Handle_delChanged(object sender, PropertyChangedEventArgs e)
    {
        var s = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.PageRecord;
        if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)s).IsDeferred == true)
        {
            if (this.propertyChanged != null) this.propertyChanged(sender, e);
        }
        else NotifyPropertyChangedOnUi(s, e);
    }

    /// <summary>
    /// Replays one record change on the dispatcher thread. For the five mirrored names it copies
    /// the record's new value into the matching dependency property only when the two differ, then
    /// raises PropertyChanged with the record as sender. Other names are only forwarded. Example:
    /// the record's Comment goes from "a" to "b"; the mirror still holds "a", so it becomes "b" and
    /// listeners get PropertyName "Comment".
    /// </summary>
    protected void NotifyPropertyChangedOnUi(GarreLix.FileSystem.Data.FileSystemVShellDB.PageRecord entity, System.ComponentModel.PropertyChangedEventArgs e)
    {
        SendOrPostCallback d = (v) =>
        {
            switch (e.PropertyName)
            {
                
                case "Name":
                    // Name also refreshes entityKey, so a later reload uses the new key.
                    if ((string)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.NameProperty) != this.currentEntity.Name)
                    {
                        this.SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.NameProperty, this.currentEntity.Name);
                        this.entityKey = this.currentEntity.Name;
                    }
                    break;
                
                case "DisplayPath":
                    if ((string)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.DisplayPathProperty) != this.currentEntity.DisplayPath)
                    {
                        this.SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.DisplayPathProperty, this.currentEntity.DisplayPath);
                    }
                    break;
                
                case "Comment":
                    if ((string)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.CommentProperty) != this.currentEntity.Comment)
                    {
                        this.SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.CommentProperty, this.currentEntity.Comment);
                    }
                    break;
                
                case "Location":
                    if ((string)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.LocationProperty) != this.currentEntity.Location)
                    {
                        this.SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.LocationProperty, this.currentEntity.Location);
                    }
                    break;
                
                case "IsSelected":
                    // Setting IsSelectedProperty fires its callback, which writes the same value
                    // back to the record. IsSelected's setter sees no difference there and stops,
                    // so the replay does not loop.
                    if ((bool)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.IsSelectedProperty) != this.currentEntity.IsSelected)
                    {
                        this.SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.IsSelectedProperty, this.currentEntity.IsSelected);
                    }
                    break;
                
                default: break;
            }

            // Raised after the mirror update, so handlers reading the dependency properties
            // already see the new value.
            if (this.propertyChanged != null) this.propertyChanged(entity, e);
        };

        if (!Dispatcher.CheckAccess())
        {
            Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, (object)null);
        }
        else d.Invoke(null);
    }
    /// <summary>
    /// One instance reused by every RaisePropertyChanging call on every PageChange.
    /// </summary>
    private static System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);

    public static PageChange Create()
    {
        return Create(false);
    }
    /// <summary>
    /// Bound, the default: a new empty record of the type the current mode accepts, so the Entity
    /// setter takes it. It is marked disabled and not lazy-loaded, which makes the value getters
    /// return the dependency property mirror. Unbound: no record at all, so IsEnabled and
    /// IsLazyLoaded report true. Either way the result starts dirty, which also raises
    /// IsGlobalDirty.
    /// </summary>
    public static PageChange Create(bool unbound)
    {
        PageChange result = null;
        if (unbound != true)
	{
            if (FileSystemSyncView.IsInitialized == false)
                result = new PageChange(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord4());
            else
                result = new PageChange(new GarreLix.FileSystem.Data.FileSystemVShellDB.AssocRecord());

            result.IsEnabled = false;
			result.IsLazyLoaded = false;
        }
        else
        {
            result = new PageChange();
        }
        if (result != null)
        {

            result.IsDirty = true;

        }
        return result;
    }
    public void Reload()
    {
    }
        
    public void Detach()
    {
    }
	public static readonly System.Windows.DependencyProperty NameProperty =
		System.Windows.DependencyProperty.Register("Name", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange), new System.Windows.UIPropertyMetadata(null));
    /// <summary>
    /// Read through a dispatcher callback that returns a value. With IsLazyLoaded it reloads a
    /// missing record by entityKey and returns that record's Name, falling back to the dependency
    /// property when none is found. Without IsLazyLoaded it returns the dependency property mirror,
    /// and a caller on a worker thread blocks until the UI thread answers.
    /// </summary>
    public string Name
    {
        get {
            System.Windows.Threading.DispatcherOperationCallback d = (v) =>
            {
                if (IsLazyLoaded == true)
                {
                    if (currentEntity == null)
                    {
                        var result = Repository?.GetByKey(entityKey);
                        if (result != null)
                        {
                            Entity = result;
                        }
                    }
                    if (currentEntity != null) return currentEntity.Name;
                }
                return (string)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.NameProperty);
            };
            if (!Dispatcher.CheckAccess())
            {
                var reta = Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, (object)null);
                return (string)reta;
            }
            else return (string)d(null); }
        // Assignments are discarded; the value changes only through the record and is mirrored
        // back by SyncFromEntity or NotifyPropertyChangedOnUi.
        set {  }
    }
	public static readonly System.Windows.DependencyProperty DisplayPathProperty =
		System.Windows.DependencyProperty.Register("DisplayPath", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange), new System.Windows.UIPropertyMetadata(null));
    /// <summary>
    /// Same lazy lookup and fallback as Name, for DisplayPath; its setter likewise discards values.
    /// </summary>
    public string DisplayPath
    {
        get {
            System.Windows.Threading.DispatcherOperationCallback d = (v) =>
            {
                if (IsLazyLoaded == true)
                {
                    if (currentEntity == null)
                    {
                        var result = Repository?.GetByKey(entityKey);
                        if (result != null)
                        {
                            Entity = result;
                        }
                    }
                    if (currentEntity != null) return currentEntity.DisplayPath;
                }
                return (string)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.DisplayPathProperty);
            };
            if (!Dispatcher.CheckAccess())
            {
                var reta = Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, (object)null);
                return (string)reta;
            }
            else return (string)d(null); }
        set {  }
    }
	public static readonly System.Windows.DependencyProperty CommentProperty =
		System.Windows.DependencyProperty.Register("Comment", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange), new System.Windows.UIPropertyMetadata(null));
    /// <summary>
    /// Same lazy lookup and fallback as Name, for Comment, which is also the key AliasItem looks
    /// up.
    /// </summary>
    public string Comment
    {
        get {
            System.Windows.Threading.DispatcherOperationCallback d = (v) =>
            {
                if (IsLazyLoaded == true)
                {
                    if (currentEntity == null)
                    {
                        var result = Repository?.GetByKey(entityKey);
                        if (result != null)
                        {
                            Entity = result;
                        }
                    }
                    if (currentEntity != null) return currentEntity.Comment;
                }
                return (string)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.CommentProperty);
            };
            if (!Dispatcher.CheckAccess())
            {
                var reta = Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, (object)null);
                return (string)reta;
            }
            else return (string)d(null); }
        set {  }
    }
	public static readonly System.Windows.DependencyProperty LocationProperty =
		System.Windows.DependencyProperty.Register("Location", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange), new System.Windows.UIPropertyMetadata(null));
    /// <summary>
    /// Same lazy lookup and fallback as Name, for Location, which is also the key ParentItem looks
    /// up.
    /// </summary>
    public string Location
    {
        get {
            System.Windows.Threading.DispatcherOperationCallback d = (v) =>
            {
                if (IsLazyLoaded == true)
                {
                    if (currentEntity == null)
                    {
                        var result = Repository?.GetByKey(entityKey);
                        if (result != null)
                        {
                            Entity = result;
                        }
                    }
                    if (currentEntity != null) return currentEntity.Location;
                }
                return (string)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.LocationProperty);
            };
            if (!Dispatcher.CheckAccess())
            {
                var reta = Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, (object)null);
                return (string)reta;
            }
            else return (string)d(null); }
        set {  }
    }

	/// <summary>
	/// When the dependency property changes, a non-null Entity gets the new value through
	/// IsSelected's setter. IsDeferred is raised around that write, so any PropertyChanged the
	/// record raises meanwhile is forwarded by Handle_delChanged instead of being replayed into the
	/// mirror.
	/// </summary>
	public static readonly System.Windows.DependencyProperty IsSelectedProperty =
		System.Windows.DependencyProperty.Register("IsSelected", typeof(bool), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange), new System.Windows.UIPropertyMetadata(false, (obj, e) =>
	   {
           var me = obj as GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange;
           // Reading Entity may load the record from the repository; with none found the change
           // stays only in the dependency property.
           if (me.Entity == null) return;
           ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)me.Entity).IsDeferred = true;
           me.IsSelected = (bool)e.NewValue;
           ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)me.Entity).IsDeferred = false;

       }));

    /// <summary>
    /// Read like Name: the record's value when lazy-loaded and present, the mirror otherwise.
    /// </summary>
    public bool IsSelected
    {
        get
        {
            System.Windows.Threading.DispatcherOperationCallback d = (v) =>
            {
                if (IsLazyLoaded == true)
                {
                    if (currentEntity == null)
                    {
                        var result = Repository?.GetByKey(entityKey);
                        if (result != null)
                        {
                            Entity = result;
                        }
                    }
                    if (currentEntity != null) return currentEntity.IsSelected;
                }
                return (bool)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.IsSelectedProperty);
            };
            if (!Dispatcher.CheckAccess())
            {
                var reta = Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, (object)null);
                return (bool)reta;
            }
            else return (bool)d(null); }
        set
        {

            // Runs on the dispatcher thread and needs an attached record. It writes only when the
            // value differs, then marks this instance dirty, which also raises IsGlobalDirty. The
            // dependency property is not set here; it follows if the record raises PropertyChanged
            // and the change is replayed.
            SendOrPostCallback d = (v) =>
            {
                if (currentEntity.IsSelected != value)
                {
                    currentEntity.IsSelected = value;
                    IsDirty = true;
                    GarreLix.FileSystem.UI.FileSystemVShellDB.PageChange.IsGlobalDirty = true;

                }
            };
            if (!Dispatcher.CheckAccess())
                Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, value);
            else d.Invoke(value);
            
        }
    }


	/// <summary>
	/// Linked entry found by <see cref="Location"/>
	/// </summary>
	public FileEntry9 ParentItem
	{
		get
		{
		// A cached link is reused until its record reports NeedsRefresh. With no Location, null is
		// returned and the cache is left as it is. Otherwise the entry with key Location is
		// fetched from PendingView and cached, even when the lookup yields null.
		if (parentItem != null && !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)parentItem.Record4).NeedsRefresh) return parentItem; if (Location == null) return null;
			{
				parentItem = FileSystemSyncView.PendingView.FindByKey(Location);

				return parentItem;
			}
		}
		set
		{
			// Needs a non-null value and an attached record of the mode's type. The linked record
			// is stored on the entity through an as cast, so a record of another type is stored as
			// null; the wrapper is cached either way.
			if (FileSystemSyncView.IsInitialized == false) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord4).ParentItem = (object)value.Record4 as GarreLix.FileSystem.Data.FileSystemVShellDB.LegacyAccessRoleRecord; else (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.AssocRecord).ParentItem = (object)value.Record4 as GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRoleRecord;
			parentItem = value;
		}
	}

	/// <summary>
	/// Linked folder found by <see cref="DisplayPath"/>
	/// </summary>
	public FolderNode PathItem
	{
		get
		{
		// Same cache rule as ParentItem, keyed by DisplayPath in FolderTree, with no check for a
		// null key.
		if (pathItem != null && !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)pathItem.Entity).NeedsRefresh) return pathItem;
			{
				pathItem = FileSystemSyncView.FolderTree.FindByKey(DisplayPath);

				return pathItem;
			}
		}
		set
		{
			// Same write-through as ParentItem's setter, for the folder link.
			if (FileSystemSyncView.IsInitialized == false) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord4).PathItem = (object)value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2; else (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.AssocRecord).PathItem = (object)value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2;
			pathItem = value;
		}
	}

	/// <summary>
	/// Linked entry found by <see cref="Comment"/>
	/// </summary>
	public FileSystemViewModel AliasItem
	{
		get
		{
		// Same cache rule, keyed by Comment in ViewModels.
		if (aliasItem != null && !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)aliasItem.Source).NeedsRefresh) return aliasItem;
			{
				aliasItem = FileSystemSyncView.ViewModels.FindByKey(Comment);

				return aliasItem;
			}
		}
		set
		{
			// Same write-through as ParentItem's setter, for the alias link.
			if (FileSystemSyncView.IsInitialized == false) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord4).AliasItem = (object)value.Source as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25; else (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.AssocRecord).AliasItem = (object)value.Source as GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem;
			aliasItem = value;
		}
	}
	private FolderEntryAccessItem pageItem = null;
	private FileEntry9 parentItem = null;
	private FolderNode pathItem = null;
	private FileSystemViewModel aliasItem = null;
    public object Tag = null;

	private PageHost[] filters = null;
	public PageHost[] Filters
	{
		set
		{
			// Only null is acted on, resetting the field; any other value is ignored. The getter
			// then creates an empty array once and hands out that same instance on later reads.
			if (value == null) filters = null;
		}
		get
		{

			if (filters == null)
			{
				filters = new GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost[0];
			}

			return filters;
		}
	}
	/// <summary>
	/// The query methods from here on ignore their arguments: the synchronous ones return empty
	/// arrays, and the Begin variants return null without calling the callback.
	/// </summary>
	public IDocumentEntity[] Select(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,string text,bool Refresh)
	{
		return new IDocumentEntity[0];
	}
	public System.IAsyncResult BeginSelect(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,
	string text,bool Refresh,System.Windows.Threading.Dispatcher dispatcher,System.AsyncCallback callback,object state)
	{	
			return null;
	}
	public GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Collect(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,
	string text,bool Refresh)
	{	
		return new GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[0];
	}
	public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Search(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,
	string text,bool Refresh)
	{	
		return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
	}
	public System.IAsyncResult BeginSearch(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,
	string text,bool Refresh,System.Windows.Threading.Dispatcher dispatcher,System.AsyncCallback callback,object state)
	{	
			return null;
	}
	public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Lookup(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,
	string text,bool Refresh)
	{	
		return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
	}
	public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Resolve(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,
	string text,bool Refresh)
	{	
		return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
	}
	public System.IAsyncResult BeginResolve(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,
	string text,bool Refresh,System.Windows.Threading.Dispatcher dispatcher,System.AsyncCallback callback,object state)
	{	
			return null;
	}
	public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Find(GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host,
	string text,bool Refresh)
	{	
		return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
	}
	public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] FindByName(string text)
	{	
		return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
	}
	public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] FindByPath(string text)
	{	
		return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
	}
	/// <summary>
	/// Flags the record as needing refresh; the link getters in this class treat a linked record
	/// flagged this way as stale and look the link up again. The NeedsRefresh dependency property
	/// is not updated here, and reading Entity may load the record first.
	/// </summary>
	public void Commit()
	{
		((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).NeedsRefresh = true;
	}
}

	/// <summary>
	/// Holds routed commands for PageChange entries. Both constructors are private, so the class is
	/// reached only through its static command fields.
	/// </summary>
	public class FileCommands4 : 
            CommandBase<PageChange>
	{
		private FileCommands4(EntityHandler<PageChange> exe, EntityFilter<PageChange> prob) : base(exe, prob) { }
		private FileCommands4(EntityHandler<PageChange> exe, EntityFilter<PageChange> prob, EntityMatcher<PageChange> [] validators) : base(exe, prob, validators) { }


/// <summary>
/// Each command carries its own name and FileCommands4 as owner type. Command bindings must use
/// these static instances, because routed commands are matched by object identity.
/// </summary>
public static readonly System.Windows.Input.RoutedCommand NewEntryCommand = new System.Windows.Input.RoutedCommand("NewEntryCommand", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileCommands4));
public static readonly System.Windows.Input.RoutedCommand MoveCommand = new System.Windows.Input.RoutedCommand("MoveCommand", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileCommands4));
public static readonly System.Windows.Input.RoutedCommand PasteCommand = new System.Windows.Input.RoutedCommand("PasteCommand", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileCommands4));
public static readonly System.Windows.Input.RoutedCommand CopyCommand = new System.Windows.Input.RoutedCommand("CopyCommand", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileCommands4));
public static readonly System.Windows.Input.RoutedCommand RefreshCommand = new System.Windows.Input.RoutedCommand("RefreshCommand", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileCommands4));
public static readonly System.Windows.Input.RoutedCommand PropertiesCommand = new System.Windows.Input.RoutedCommand("PropertiesCommand", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileCommands4));
public static readonly System.Windows.Input.RoutedCommand DeleteCommand = new System.Windows.Input.RoutedCommand("DeleteCommand", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileCommands4));
public static readonly System.Windows.Input.RoutedCommand RenameCommand = new System.Windows.Input.RoutedCommand("RenameCommand", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileCommands4));
	}
}
