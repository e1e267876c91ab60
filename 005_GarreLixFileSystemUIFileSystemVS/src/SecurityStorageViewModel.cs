/*
 * A WPF view model that wraps one FileEntry17 record and mirrors its fields into dependency
 * properties. The record is a ShellEdge when FileSystemSyncView.IsEnabled is false and a
 * RecordEntry when it is true. Assigning Entity subscribes to the record's PropertyChanged and
 * calls RefreshFromEntity to copy every field in; later record changes come back through
 * OnEntityPropertyChanged and DispatchEntityPropertyChanged, while property setters write to the
 * record and raise IsDirty and the static SavePending. Two child lists, a ColumnCatalog of domain
 * entries and a LogPager of storage log entries, are built lazily, either synchronously or on a
 * worker thread through Begin/End pairs that finish on the dispatcher kept in uiDispatcher. The
 * Select, Search and Resolve families route the set names "SecurityDomains" and
 * "SecurityStorageLogs" to one of those lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;

#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// As a DependencyObject, every GetValue, SetValue and ClearValue must run on the thread that
    /// owns Dispatcher. For that reason each path here that can be reached from another thread
    /// wraps its work in a delegate and runs it through Dispatcher.Invoke. Alongside the
    /// dependency-property notifications, the class raises its own INotifyPropertyChanging and
    /// INotifyPropertyChanged events.
    /// </summary>
    public class SecurityStorageViewModel : DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged{
        ///<summary>
        ///Тип записи
        ///</summary>
///<remarks/>
protected static readonly DependencyPropertyKey IdentifierProperty = System.Windows.DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.SecurityStorageViewModel), new System.Windows.UIPropertyMetadata("SecurityStorage",null));

/// <summary>
/// The key is registered with the default value "SecurityStorage", and this class never sets it, so
/// within this class the value stays that default.
/// </summary>
public string Identifier
        {
            get
            {
                // A read-only property is read through the DependencyProperty exposed by its key;
                // GetValue does not accept the key itself.
                return (string)GetValue(IdentifierProperty.DependencyProperty);
            }
        }

///<summary>
///Заголовок
///</summary>
public string DisplayName { get { return FormatDisplayName(true); } }

/// <summary>
/// Both names are trimmed, and a null one shows as empty. For example, "  Alpha " and "Beta"
/// give "Alpha &gt; Beta".
/// </summary>
private string FormatDisplayName(bool full) { return string.Format("{0} > {1}", PrimaryName?.Trim(), SecondaryName?.Trim()); }

///<summary>
///Группируемая
///</summary>
public bool IsHidden { get { return false; } }

///<summary>
///Ссылки на клиента
///</summary>
public System.Collections.Generic.List<WeakReference> Observers{get{return observers;} set{}}

///<summary>
///Данные записи
///</summary>
public global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record { get { return Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase; } }
///<summary>
///Слой доступа к данным
///</summary>
public FileListControl4.SourceBase Owner { get { return (ownerRef == null) ? null : ownerRef.Target as FileListControl4.SourceBase; } set { ownerRef = new WeakReference(value); } }

///<summary>
///Текст отображения записи
///</summary>
///<returns></returns>
public override string ToString() { return DisplayName; }

    /// <summary>
    /// Yields null until Page is assigned; after that it is whatever document that page holds,
    /// which may also be null.
    /// </summary>
    public IPagedDocument Document { get { return (Page != null) ? Page.Document : null; } }
    /// <summary>
    /// A plain field, with no notification. The parameterless load methods read viewport size and
    /// page index from Page.Document, and the set-routing methods call its HandleSourceChanged and
    /// HandleSourceReset. So when Page is set, its Document is expected to be set as well.
    /// </summary>
    public global::GarreLix.FileSystem.UI.FileSystemVShellDB.SortGroup Page { get { return page; } set { page = value; } }
    /// <summary>
    /// Registered without a change callback and with ContentMode.Normal as its default. It is not
    /// linked to any field of the record.
    /// </summary>
    public global::GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode ViewMode { get { return (global::GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode)GetValue(ViewModeProperty); } set { SetValue(ViewModeProperty, value); } }
    public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewMode", typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode), typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.SecurityStorageViewModel), new UIPropertyMetadata(global::GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode.Normal, null));

///<summary>
///Закрытая запись, аналог скрытого файла
///</summary>
public bool IsCollapsed { get { return false; } }
    /// <summary>
    /// Copies the values returned by the Key, Description and Path getters back into the record.
    /// When UseEntityValues is true, those getters already read from the record, so nothing
    /// changes. When it is false, they read from the dependency properties. The method uses the
    /// entity field directly, so it needs a record to be present and never tries the Owner lookup.
    /// </summary>
    public void CopyStateToEntity() { entity.Key = Key; entity.Description = Description; entity.Path = Path; }

    /// <summary>
    /// Exposed through Observers, whose setter discards the assigned value, so callers add to this
    /// list rather than replace it.
    /// </summary>
    private System.Collections.Generic.List<WeakReference> observers = new System.Collections.Generic.List<WeakReference>();
    /// <summary>
    /// Owner is held weakly so this model does not keep the data source alive. Once the source is
    /// collected, Owner returns null and the lazy re-lookup of a released record stops finding
    /// anything.
    /// </summary>
    private WeakReference ownerRef = null;
    private SortGroup page = null;
    /// <summary>
    /// A free slot for callers; nothing in this class reads or writes it.
    /// </summary>
    public object Tag = null;
    private bool isDirty = false;
    /// <summary>
    /// Marks unsaved edits on this instance. The record-backed setters raise it whenever the record
    /// value actually changes, and RefreshFromEntity lowers it after each load or clear.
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
            // Only a true value is passed on to SavePending. Lowering IsDirty on one instance
            // cannot hide edits pending on another.
            if (value)
                SavePending = true;
        }
    }
    /// <summary>
    /// Static and shared by all instances. Any edit sets it; RefreshFromEntity leaves it as it was.
    /// </summary>
    public static bool SavePending = false;
    /// <summary>
    /// A pass-through to the record's IsHidden. With no record, it reads as true and a write is
    /// dropped. Reading Entity here may itself trigger the Owner lookup.
    /// </summary>
    public bool IsAccessible
    {
        get
        {
            return (Entity != null) ? Entity.IsHidden : true;
        }
        set
        {
            if (Entity != null) Entity.IsHidden = value;
        }
    }
    /// <summary>
    /// A pass-through to the record's IsPinned, and the switch ReadEntityValue consults. When it is
    /// true, getters read the record's own fields; when it is false, they read the dependency
    /// properties. With no record it reads as true, so getters still try the record first.
    /// </summary>
    public bool UseEntityValues
    {
        get
        {
            return (Entity != null) ? Entity.IsPinned : true;
        }
        set
        {
            if (Entity != null) Entity.IsPinned = value;
        }
    }
    /// <summary>
    /// A separate dependency property with its own storage. It is not connected to the record's
    /// IsPinned, which UseEntityValues exposes instead.
    /// </summary>
    public bool IsPinned { get { return (bool)GetValue(IsPinnedProperty); } set { SetValue(IsPinnedProperty, value); } }
    public static readonly DependencyProperty IsPinnedProperty = DependencyProperty.Register("IsPinned", typeof(bool), typeof(SecurityStorageViewModel), new UIPropertyMetadata(false, null));
    /// <summary>
    /// Reads and writes go to the entity field, so a record must be present. The setter also
    /// mirrors the value into NeedsRefreshProperty so bindings see it, but a change made directly
    /// on the record, as Commit does, leaves the dependency property unchanged.
    /// </summary>
    public bool NeedsRefresh
    {
        get
        {
            return entity.NeedsRefresh;
        }
        set
        {
            entity.NeedsRefresh = value;
            SetValue(NeedsRefreshProperty, value);
        }
    }
    public static readonly DependencyProperty NeedsRefreshProperty = DependencyProperty.Register("NeedsRefresh", typeof(bool), typeof(SecurityStorageViewModel), new UIPropertyMetadata(false, null));
    /// <summary>
    /// One delegate instance is created per model in the constructor. The Entity setter can then
    /// remove exactly the handler it added, because -= matches delegates by target and method.
    /// </summary>
    private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
    private GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry17 entity = null;
    /// <summary>
    /// Raised while RefreshFromEntity clears the values. Each ClearValue can fire a change callback
    /// that reads model.Entity. With this flag set, the getter skips the Owner lookup, so the
    /// callbacks see null and return early instead of attaching a record mid-clear.
    /// </summary>
    private bool clearing = false;
    /// <summary>
    /// The last Key copied from the record. After the entity field is released, the Entity getter
    /// and ReadEntityValue pass it to Owner.FindByPath to find the record again.
    /// </summary>
    private string entityKey = null;
    /// <summary>
    /// These three have no change callback, and the Key, Description and Path CLR setters are
    /// empty. They only carry values copied from the record by RefreshFromEntity and
    /// DispatchEntityPropertyChanged.
    /// </summary>
    public static readonly DependencyProperty KeyProperty = DependencyProperty.Register("Key", typeof(string), typeof(SecurityStorageViewModel), new UIPropertyMetadata(null, null));
    public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(SecurityStorageViewModel), new UIPropertyMetadata(null, null));
    public static readonly DependencyProperty PathProperty = DependencyProperty.Register("Path", typeof(string), typeof(SecurityStorageViewModel), new UIPropertyMetadata(null, null));
    /// <summary>
    /// Each callback below works the same way. When the dependency property changes and a record
    /// exists, it raises the record's IsDeferred, sends the new value through the CLR setter, which
    /// writes to the record only if it differs, and then lowers IsDeferred. If the record raises
    /// PropertyChanged during that write, OnEntityPropertyChanged sees IsDeferred and only forwards
    /// the event, so the value does not bounce back into the dependency property.
    /// </summary>
    public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(SecurityStorageViewModel), new UIPropertyMetadata(false,new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => { SecurityStorageViewModel model = obj as SecurityStorageViewModel; if (model.Entity == null) return; model.Entity.IsDeferred = true; model.IsVisible = (System.Boolean)e.NewValue; model.Entity.IsDeferred = false; })));
    /// <summary>
    /// When RefreshFromEntity or DispatchEntityPropertyChanged sets these properties from the
    /// record, the callback writes the same value back. The setter's comparison finds no
    /// difference, so the record is not touched and IsDirty stays down.
    /// </summary>
    public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(SecurityStorageViewModel), new UIPropertyMetadata(false,new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => { SecurityStorageViewModel model = obj as SecurityStorageViewModel; if (model.Entity == null) return; model.Entity.IsDeferred = true; model.IsReadOnly = (System.Boolean)e.NewValue; model.Entity.IsDeferred = false; })));
    public static readonly DependencyProperty IsSecureProperty = DependencyProperty.Register("IsSecure", typeof(bool), typeof(SecurityStorageViewModel), new UIPropertyMetadata(false,new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => { SecurityStorageViewModel model = obj as SecurityStorageViewModel; if (model.Entity == null) return; model.Entity.IsDeferred = true; model.IsSecure = (System.Boolean)e.NewValue; model.Entity.IsDeferred = false; })));
    public static readonly DependencyProperty DomainProperty = DependencyProperty.Register("Domain", typeof(string), typeof(SecurityStorageViewModel), new UIPropertyMetadata(null,new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => { SecurityStorageViewModel model = obj as SecurityStorageViewModel; if (model.Entity == null) return; model.Entity.IsDeferred = true; model.Domain = (System.String)e.NewValue; model.Entity.IsDeferred = false; })));
    public static readonly DependencyProperty PrimaryNameProperty = DependencyProperty.Register("PrimaryName", typeof(string), typeof(SecurityStorageViewModel), new UIPropertyMetadata(null,new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => { SecurityStorageViewModel model = obj as SecurityStorageViewModel; if (model.Entity == null) return; model.Entity.IsDeferred = true; model.PrimaryName = (System.String)e.NewValue; model.Entity.IsDeferred = false; })));
    public static readonly DependencyProperty CategoryProperty = DependencyProperty.Register("Category", typeof(string), typeof(SecurityStorageViewModel), new UIPropertyMetadata(null,new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => { SecurityStorageViewModel model = obj as SecurityStorageViewModel; if (model.Entity == null) return; model.Entity.IsDeferred = true; model.Category = (System.String)e.NewValue; model.Entity.IsDeferred = false; })));
    public static readonly DependencyProperty ScopeProperty = DependencyProperty.Register("Scope", typeof(string), typeof(SecurityStorageViewModel), new UIPropertyMetadata(null,new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => { SecurityStorageViewModel model = obj as SecurityStorageViewModel; if (model.Entity == null) return; model.Entity.IsDeferred = true; model.Scope = (System.String)e.NewValue; model.Entity.IsDeferred = false; })));
    public static readonly DependencyProperty SecondaryNameProperty = DependencyProperty.Register("SecondaryName", typeof(string), typeof(SecurityStorageViewModel), new UIPropertyMetadata(null,new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => { SecurityStorageViewModel model = obj as SecurityStorageViewModel; if (model.Entity == null) return; model.Entity.IsDeferred = true; model.SecondaryName = (System.String)e.NewValue; model.Entity.IsDeferred = false; })));
    /// <summary>
    /// IsAllowed and IsDenied are nullable, with null as their default. The callback passes
    /// NewValue on as bool?, so a binding can clear the value to null as well as set true or false.
    /// </summary>
    public static readonly DependencyProperty IsAllowedProperty = DependencyProperty.Register("IsAllowed", typeof(bool?), typeof(SecurityStorageViewModel), new UIPropertyMetadata(default(bool?),new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => { SecurityStorageViewModel model = obj as SecurityStorageViewModel; if (model.Entity == null) return; model.Entity.IsDeferred = true; model.IsAllowed = (System.Nullable<System.Boolean>)e.NewValue; model.Entity.IsDeferred = false; })));
    public static readonly DependencyProperty IsDeniedProperty = DependencyProperty.Register("IsDenied", typeof(bool?), typeof(SecurityStorageViewModel), new UIPropertyMetadata(default(bool?),new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => { SecurityStorageViewModel model = obj as SecurityStorageViewModel; if (model.Entity == null) return; model.Entity.IsDeferred = true; model.IsDenied = (System.Nullable<System.Boolean>)e.NewValue; model.Entity.IsDeferred = false; })));
    public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(string), typeof(SecurityStorageViewModel), new UIPropertyMetadata(null,new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => { SecurityStorageViewModel model = obj as SecurityStorageViewModel; if (model.Entity == null) return; model.Entity.IsDeferred = true; model.Source = (System.String)e.NewValue; model.Entity.IsDeferred = false; })));
    public static readonly DependencyProperty TargetProperty = DependencyProperty.Register("Target", typeof(string), typeof(SecurityStorageViewModel), new UIPropertyMetadata(null,new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => { SecurityStorageViewModel model = obj as SecurityStorageViewModel; if (model.Entity == null) return; model.Entity.IsDeferred = true; model.Target = (System.String)e.NewValue; model.Entity.IsDeferred = false; })));
    public static readonly DependencyProperty NoteProperty = DependencyProperty.Register("Note", typeof(string), typeof(SecurityStorageViewModel), new UIPropertyMetadata(null,new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) => { SecurityStorageViewModel model = obj as SecurityStorageViewModel; if (model.Entity == null) return; model.Entity.IsDeferred = true; model.Note = (System.String)e.NewValue; model.Entity.IsDeferred = false; })));
    /// <summary>
    /// With no record attached, reads fall back to the dependency property defaults unless an Owner
    /// lookup by entityKey attaches a record. The handler delegate must exist before Entity is
    /// assigned, which is why the other constructor chains here first.
    /// </summary>
    public SecurityStorageViewModel()
    {
        _delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
    }
    /// <summary>
    /// Goes through the Entity setter, so the record is subscribed and copied in. A record whose
    /// type does not match the current mode is ignored, and the model stays empty.
    /// </summary>
    public SecurityStorageViewModel(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry17 entity)
        : this()
    {
        Entity = entity;
    }
    /// <summary>
    /// Every PropertyChanging notification from OnPropertyChanging reuses this one instance, whose
    /// property name is empty. Listeners are therefore not told which property is about to change.
    /// </summary>
    private static System.ComponentModel.PropertyChangingEventArgs changingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
    #region INotifyPropertyChanging Members
    /// <summary>
    /// The record this model mirrors. Reading it re-attaches a released record on demand: if the
    /// field is null, Owner is still alive and a clear is not in progress, the record is looked up
    /// by entityKey and assigned through the setter, which subscribes and refreshes. Otherwise the
    /// getter returns null.
    /// </summary>
    public GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry17 Entity
    {
        get
        {
            if ((entity == null) && (!clearing))
            {
                GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry17 d = Owner?.FindByPath(entityKey);
                if (d != null) Entity = d;
            }
            return entity;
        }
        set
        {
            // Reassigning the same record returns early, so the handler is not added twice and the
            // fields are not copied again.
            if (value == entity) return;
            // The handler is detached only in the cases that go on to replace or release the field
            // below. A record kept because the new value has the wrong type stays subscribed.
            if (entity != null && (value == null || (FileSystemSyncView.IsEnabled ? value is global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry : value is global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge)))
                entity.PropertyChanged -= _delChanged;
            // Releasing a record sets only the field. Neither branch below matches null, so
            // RefreshFromEntity does not run: the dependency properties keep their last values and
            // entityKey keeps the key used for a later lookup.
            if (value == null) entity = null;
#pragma warning disable 162
            // The entity type depends on the mode: ShellEdge when FileSystemSyncView.IsEnabled is
            // false, RecordEntry when it is true. Null releases the entity; a value of the other
            // type is ignored, and the field keeps its previous entity and its handler.
            if (!(FileSystemSyncView.IsEnabled))
            {
                if (value is global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge)
                {
                    entity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge;
                    if (entity != null) entity.PropertyChanged += _delChanged;
                    RefreshFromEntity(entity);
                }
            }
            else
            {
                if (value is global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry)
                {
                    entity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry;
                    if (entity != null) entity.PropertyChanged += _delChanged;
                    RefreshFromEntity(entity);
                }
            }
#pragma warning restore 162
        }
    }
    /// <summary>
    /// Uses the entity field rather than its argument. With a record present, all sixteen
    /// record-backed dependency properties are copied from it, and entityKey is set from Key. With
    /// none, those sixteen are cleared back to their registered defaults.
    /// </summary>
    protected void RefreshFromEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry17 value)
    {
        if (entity != null)
        {
            SendOrPostCallback update = delegate(object v)
            {
                // Key is copied first, and entityKey with it, before the properties whose
                // callbacks write values back to the record.
                SetValue(KeyProperty, entity.Key); entityKey = entity.Key;SetValue(DescriptionProperty, entity.Description); SetValue(PathProperty, entity.Path); SetValue(IsVisibleProperty, entity.IsVisible); SetValue(IsReadOnlyProperty, entity.IsReadOnly); SetValue(IsSecureProperty, entity.IsSecure); SetValue(DomainProperty, entity.Domain); SetValue(PrimaryNameProperty, entity.PrimaryName); SetValue(CategoryProperty, entity.Category); SetValue(ScopeProperty, entity.Scope); SetValue(SecondaryNameProperty, entity.SecondaryName); SetValue(IsAllowedProperty, entity.IsAllowed); SetValue(IsDeniedProperty, entity.IsDenied); SetValue(SourceProperty, entity.Source); SetValue(TargetProperty, entity.Target); SetValue(NoteProperty, entity.Note);};
            // Dispatcher.Invoke is synchronous, so the properties are filled before this method
            // moves on to reset the dirty flag. This holds even when the call comes from a worker
            // thread.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(update, System.Windows.Threading.DispatcherPriority.Background, new Object[] { null });
            }
            else
                update(null);
        }
        else
        {
            SendOrPostCallback update = delegate(object v)
            {
                // Set and reset inside the same delegate on the UI thread, so the flag covers
                // exactly the span of the ClearValue calls.
                clearing = true;
                ClearValue(KeyProperty);ClearValue(DescriptionProperty);ClearValue(PathProperty);ClearValue(IsVisibleProperty);ClearValue(IsReadOnlyProperty);ClearValue(IsSecureProperty);ClearValue(DomainProperty);ClearValue(PrimaryNameProperty);ClearValue(CategoryProperty);ClearValue(ScopeProperty);ClearValue(SecondaryNameProperty);ClearValue(IsAllowedProperty);ClearValue(IsDeniedProperty);ClearValue(SourceProperty);ClearValue(TargetProperty);ClearValue(NoteProperty);
                clearing = false;
            };
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(update, System.Windows.Threading.DispatcherPriority.Background, new Object[] { null });
            }
            else
                update(null);
        }
        // Loading or clearing resets IsDirty. SavePending is static and shared by every instance,
        // so it is left as is because other instances may have raised it.
        IsDirty = false;
    }
    /// <summary>
    /// OnPropertyChanging raises this event with the shared changingArgs instance.
    /// </summary>
    public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    protected void OnPropertyChanging()
    {
        if (PropertyChanging != null) PropertyChanging(this, changingArgs);
    }
    /// <summary>
    /// Unlike OnPropertyChanging, each call allocates fresh arguments carrying the given property
    /// name, and the sender is this model.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
        if (PropertyChanged != null) PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }
    #endregion
    #region INotifyPropertyChanged Members
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// The handler the Entity setter attaches to the record; it only ever receives FileEntry17
    /// senders. If IsDeferred is set, the change started from this model's own dependency-property
    /// callback, so the value is already in place and only the event is forwarded. Otherwise the
    /// change came from elsewhere and is pushed into the dependency properties first.
    /// </summary>
    private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry17 d = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry17;
        if (d.IsDeferred)
        {
            if (PropertyChanged != null) PropertyChanged(sender, e);
        }
        else
            DispatchEntityPropertyChanged(d, e);
    }
    /// <summary>
    /// Copies the named field from the entity field into its dependency property on the UI thread,
    /// then raises PropertyChanged with the record as sender. Example: the record's Domain moves
    /// from "A" to "B" outside this model. GetValue returns "A", so SetValue stores "B". The
    /// callback writes "B" through the Domain setter, which finds the record already holding "B"
    /// and does nothing.
    /// </summary>
    protected void DispatchEntityPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry17 item, System.ComponentModel.PropertyChangedEventArgs e)
    {
        SendOrPostCallback update = delegate(object v)
        {
            // A property name not listed here updates nothing but is still forwarded by the event
            // raised after the switch.
            switch (e.PropertyName)
            {
                case ("Key"):
                    // Both sides are typed as string, so != compares text rather than references.
                    // An unchanged value skips SetValue and its callback.
                    if ((string)GetValue(KeyProperty) != entity.Key)
                    {
                        SetValue(KeyProperty, entity.Key);
                        // entityKey follows Key so a later Owner lookup uses the record's current
                        // key.
                        entityKey = entity.Key;
                    }

                    break;
                case ("Description"):
                    if ((string)GetValue(DescriptionProperty) != entity.Description)
                    {
                        SetValue(DescriptionProperty, entity.Description);
                    }

                    break;
                case ("Path"):
                    if ((string)GetValue(PathProperty) != entity.Path)
                    {
                        SetValue(PathProperty, entity.Path);
                    }

                    break;
                case ("IsVisible"):
                    if ((bool)GetValue(IsVisibleProperty) != entity.IsVisible)
                    {
                        SetValue(IsVisibleProperty, entity.IsVisible);
                    }

                    break;
                case ("IsReadOnly"):
                    if ((bool)GetValue(IsReadOnlyProperty) != entity.IsReadOnly)
                    {
                        SetValue(IsReadOnlyProperty, entity.IsReadOnly);
                    }

                    break;
                case ("IsSecure"):
                    if ((bool)GetValue(IsSecureProperty) != entity.IsSecure)
                    {
                        SetValue(IsSecureProperty, entity.IsSecure);
                    }

                    break;
                case ("Domain"):
                    if ((string)GetValue(DomainProperty) != entity.Domain)
                    {
                        SetValue(DomainProperty, entity.Domain);
                    }

                    break;
                case ("PrimaryName"):
                    if ((string)GetValue(PrimaryNameProperty) != entity.PrimaryName)
                    {
                        SetValue(PrimaryNameProperty, entity.PrimaryName);
                    }

                    break;
                case ("Category"):
                    if ((string)GetValue(CategoryProperty) != entity.Category)
                    {
                        SetValue(CategoryProperty, entity.Category);
                    }

                    break;
                case ("Scope"):
                    if ((string)GetValue(ScopeProperty) != entity.Scope)
                    {
                        SetValue(ScopeProperty, entity.Scope);
                    }

                    break;
                case ("SecondaryName"):
                    if ((string)GetValue(SecondaryNameProperty) != entity.SecondaryName)
                    {
                        SetValue(SecondaryNameProperty, entity.SecondaryName);
                    }

                    break;
                case ("IsAllowed"):
                    Nullable<bool> currentAllowed = ((Nullable<bool>)GetValue(IsAllowedProperty));
                    // Two nullables differ when exactly one has a value, or both have values that
                    // differ. Example: null against false gives the same GetValueOrDefault of
                    // false, but HasValue differs, so the update still happens.
                    Nullable<bool> nextAllowed = entity.IsAllowed; if (currentAllowed.GetValueOrDefault() != nextAllowed.GetValueOrDefault() || currentAllowed.HasValue != nextAllowed.HasValue)
                    {
                        SetValue(IsAllowedProperty, entity.IsAllowed);
                    }

                    break;
                case ("IsDenied"):
                    Nullable<bool> currentDenied = ((Nullable<bool>)GetValue(IsDeniedProperty));
                    // The same null-aware comparison as IsAllowed, applied to IsDenied.
                    Nullable<bool> nextDenied = entity.IsDenied; if (currentDenied.GetValueOrDefault() != nextDenied.GetValueOrDefault() || currentDenied.HasValue != nextDenied.HasValue)
                    {
                        SetValue(IsDeniedProperty, entity.IsDenied);
                    }

                    break;
                case ("Source"):
                    if ((string)GetValue(SourceProperty) != entity.Source)
                    {
                        SetValue(SourceProperty, entity.Source);
                    }

                    break;
                case ("Target"):
                    if ((string)GetValue(TargetProperty) != entity.Target)
                    {
                        SetValue(TargetProperty, entity.Target);
                    }

                    break;
                case ("Note"):
                    if ((string)GetValue(NoteProperty) != entity.Note)
                    {
                        SetValue(NoteProperty, entity.Note);
                    }

                    break;
            }
            ;
            // The sender is the record, not this model. Listeners get the record's own arguments,
            // for every property name.
            if (PropertyChanged != null) PropertyChanged(item, e);
        };
        // Invoke waits for the delegate, so the dependency properties and the event are done
        // before the record's PropertyChanged call returns.
        if (!Dispatcher.CheckAccess())
        {
            Dispatcher.Invoke(update, System.Windows.Threading.DispatcherPriority.Background, new Object[] { null });
        }
        else
            update(null);
    }
#endregion
    /// <summary>
    /// The same as CreateNew(false), a model backed by a fresh record.
    /// </summary>
    public static SecurityStorageViewModel CreateNew()
    {
        return CreateNew(false);
    }
    /// <summary>
    /// With blank false, the model gets a new record of the type for the current mode. It then
    /// turns off the record's IsHidden and IsPinned through IsAccessible and UseEntityValues, so
    /// getters read the dependency properties. With blank true, there is no record at all. In both
    /// cases IsDirty is raised, which also sets the shared SavePending.
    /// </summary>
    public static SecurityStorageViewModel CreateNew(bool blank)
    {
        GarreLix.FileSystem.UI.FileSystemVShellDB.SecurityStorageViewModel model = null;
        if (!blank)
        {
#pragma warning disable 162
            if (!(FileSystemSyncView.IsEnabled))
                model = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.SecurityStorageViewModel(new global::GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge());
            else
                model = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.SecurityStorageViewModel(new global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry());
#pragma warning restore 162
            model.IsAccessible = false;
            model.UseEntityValues = false;
        }
        else
            model = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.SecurityStorageViewModel();
        if (model != null)
        {
            // This must come after construction: the Entity assignment in the constructor runs
            // RefreshFromEntity, which lowers IsDirty.
            model.IsDirty = true;
        }
        return model;
    }
    public void ResetState()
    {
    }
    public void ValidateState()
    {
    }
    /// <summary>
    /// Reads one value on the UI thread. If UseEntityValues is true, it tries the record,
    /// re-attaching it by entityKey when the field is null, and returns selector's result.
    /// Otherwise, or if no record can be found, it returns the dependency property's value.
    /// Example: with no record and no Owner, UseEntityValues reads true, the lookup finds nothing,
    /// and GetValue supplies the answer.
    /// </summary>
    private object ReadEntityValue(DependencyProperty property, Func<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry17, object> selector)
    {
        System.Windows.Threading.DispatcherOperationCallback read = delegate(object v)
        {
            if (UseEntityValues)
            {
                if (entity == null)
                {
                    GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry17 d = Owner?.FindByPath(entityKey);
                    if (d != null) Entity = d;
                }
                if (entity != null) return selector(entity);
            }
            return GetValue(property);
        };
        if (!Dispatcher.CheckAccess())
            return Dispatcher.Invoke(read, System.Windows.Threading.DispatcherPriority.Background, new Object[] { null });
        return read(null);
    }
    /// <summary>
    /// Runs a setter's write delegate on the UI thread, synchronously. The delegates in this class
    /// use the entity field directly, so a record must be attached before any of the writable
    /// properties is set.
    /// </summary>
    private void WriteEntityValue(SendOrPostCallback write, object value)
    {
        if (!Dispatcher.CheckAccess())
            Dispatcher.Invoke(write, System.Windows.Threading.DispatcherPriority.Background, new Object[] { value });
        else
            write(value);
    }
    ///<summary>
    ///Распределённый идентификатор
    ///</summary>
    ///<remarks/>
    public string Key { get { return (System.String)ReadEntityValue(KeyProperty, d => d.Key); } set { } }
    ///<summary>
    ///Распределённый идентификатор
    ///</summary>
    ///<remarks/>
    public string Description { get { return (System.String)ReadEntityValue(DescriptionProperty, d => d.Description); } set { } }
    ///<summary>
    ///Полный путь элемента
    ///</summary>
    ///<remarks/>
    public string Path { get { return (System.String)ReadEntityValue(PathProperty, d => d.Path); } set { } }
    ///<summary>
    ///Это область защиты
    ///</summary>
    ///<remarks/>
    public bool IsVisible { get { return (System.Boolean)ReadEntityValue(IsVisibleProperty, d => d.IsVisible); } set { WriteEntityValue(delegate(object v){if (entity.IsVisible != value){entity.IsVisible = value;IsDirty = true;SavePending = true;}}, value); } }
    ///<summary>
    ///Это домен
    ///</summary>
    ///<remarks/>
    public bool IsReadOnly { get { return (System.Boolean)ReadEntityValue(IsReadOnlyProperty, d => d.IsReadOnly); } set { WriteEntityValue(delegate(object v){if (entity.IsReadOnly != value){entity.IsReadOnly = value;IsDirty = true;SavePending = true;}}, value); } }
    ///<summary>
    ///Только для чтения
    ///</summary>
    ///<remarks/>
    public bool IsSecure { get { return (System.Boolean)ReadEntityValue(IsSecureProperty, d => d.IsSecure); } set { WriteEntityValue(delegate(object v){if (entity.IsSecure != value){entity.IsSecure = value;IsDirty = true;SavePending = true;}}, value); } }
    ///<summary>
    ///Ссылка на системную запись
    ///</summary>
    ///<remarks/>
    public string Domain { get { return (System.String)ReadEntityValue(DomainProperty, d => d.Domain); } set { WriteEntityValue(delegate(object v){if (entity.Domain != value){entity.Domain = value;IsDirty = true;SavePending = true;}}, value); } }
    ///<summary>
    ///Ссылка на запись, содержащую папку, в которой заключён файл
    ///</summary>
    ///<remarks/>
    public string PrimaryName { get { return (System.String)ReadEntityValue(PrimaryNameProperty, d => d.PrimaryName); } set { WriteEntityValue(delegate(object v){if (entity.PrimaryName != value){entity.PrimaryName = value;IsDirty = true;SavePending = true;}}, value); } }
    ///<summary>
    ///Имя объекта
    ///</summary>
    ///<remarks/>
    public string Category { get { return (System.String)ReadEntityValue(CategoryProperty, d => d.Category); } set { WriteEntityValue(delegate(object v){if (entity.Category != value){entity.Category = value;IsDirty = true;SavePending = true;}}, value); } }
    ///<summary>
    ///Тип объекта
    ///</summary>
    ///<remarks/>
    public static string[] TabNames { get { return new string[]{"AppEntries","SysEntries","CustomEntries","CompletePath","ServiceProviders"}; } }
    ///<summary>
    ///Тег
    ///</summary>
    ///<remarks/>
    public string Scope { get { return (System.String)ReadEntityValue(ScopeProperty, d => d.Scope); } set { WriteEntityValue(delegate(object v){if (entity.Scope != value){entity.Scope = value;IsDirty = true;SavePending = true;}}, value); } }
    ///<summary>
    ///Ссылка на область регистрации объекта
    ///</summary>
    ///<remarks/>
    public string SecondaryName { get { return (System.String)ReadEntityValue(SecondaryNameProperty, d => d.SecondaryName); } set { WriteEntityValue(delegate(object v){if (entity.SecondaryName != value){entity.SecondaryName = value;IsDirty = true;SavePending = true;}}, value); } }
    ///<summary>
    ///Состояние регистрации объекта
    ///</summary>
    ///<remarks/>
    public bool? IsAllowed { get { return (System.Nullable<System.Boolean>)ReadEntityValue(IsAllowedProperty, d => d.IsAllowed); } set { WriteEntityValue(delegate(object v){if (entity.IsAllowed.HasValue != value.HasValue || (value.HasValue && entity.IsAllowed.Value != value.Value)){entity.IsAllowed = value;IsDirty = true;SavePending = true;}}, value); } }
    ///<summary>
    ///Папка с файлом найдена
    ///</summary>
    ///<remarks/>
    public bool? IsDenied { get { return (System.Nullable<System.Boolean>)ReadEntityValue(IsDeniedProperty, d => d.IsDenied); } set { WriteEntityValue(delegate(object v){if (entity.IsDenied.HasValue != value.HasValue || (value.HasValue && entity.IsDenied.Value != value.Value)){entity.IsDenied = value;IsDirty = true;SavePending = true;}}, value); } }
    ///<summary>
    ///Папка доступна
    ///</summary>
    ///<remarks/>
    public string Source { get { return (System.String)ReadEntityValue(SourceProperty, d => d.Source); } set { WriteEntityValue(delegate(object v){if (entity.Source != value){entity.Source = value;IsDirty = true;SavePending = true;}}, value); } }
    ///<summary>
    ///Относительный путь
    ///</summary>
    ///<remarks/>
    public string Target { get { return (System.String)ReadEntityValue(TargetProperty, d => d.Target); } set { WriteEntityValue(delegate(object v){if (entity.Target != value){entity.Target = value;IsDirty = true;SavePending = true;}}, value); } }
    ///<summary>
    ///Прямая ссылка на файл
    ///</summary>
    ///<remarks/>
    public string Note { get { return (System.String)ReadEntityValue(NoteProperty, d => d.Note); } set { WriteEntityValue(delegate(object v){if (entity.Note != value){entity.Note = value;IsDirty = true;SavePending = true;}}, value); } }

    /// <summary>
    /// Cached until the cached node's own record reports NeedsRefresh. After that, each read looks
    /// the node up again by this model's Description through
    /// FileSystemSyncView.Associations.FindRow, and whatever it returns, including null, becomes
    /// the new cache.
    /// </summary>
    public LinkNode Association
    {
        get
        {
            if (association != null && !association.Entity.NeedsRefresh)
                return association;
            else
            {
                association = FileSystemSyncView.Associations.FindRow(Description);
                return association;
            }
        }
        set
        {
#pragma warning disable 162
            // Stores the node's record on this model's record, as a ShareItem for ShellEdge or a
            // LinkItem for RecordEntry. The value must not be null, and Entity must match the
            // current mode; otherwise the cast yields null and the assignment throws.
            if (!(FileSystemSyncView.IsEnabled))
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge).Association = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem;
            else
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry).Association = value.Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem;
#pragma warning restore 162
            // The cache is updated only after the record accepted the link, so a throwing
            // assignment leaves the previous cache in place.
            association = value;
        }
    }
    private LinkNode association = null;

    /// <summary>
    /// Works like Association, except that the lookup key is Path and the table is
    /// FileSystemSyncView.PrinterTree.
    /// </summary>
    public PrinterNode StorageRoot
    {
        get
        {
            if (storageRoot != null && !storageRoot.Entity.NeedsRefresh)
                return storageRoot;
            else
            {
                storageRoot = FileSystemSyncView.PrinterTree.FindRow(Path);
                return storageRoot;
            }
        }
        set
        {
#pragma warning disable 162
            // Stores the node's record as a FolderRecord for ShellEdge or a FileRecord19 for
            // RecordEntry, with the same non-null value and mode-matching Entity requirements as
            // Association.
            if ((!(FileSystemSyncView.IsEnabled)))
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge).StorageRoot = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord;
            else
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry).StorageRoot = value.Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord19;
#pragma warning restore 162
            storageRoot = value;
        }
    }
    private PrinterNode storageRoot = null;

    /// <summary>
    /// Each read runs the Association and StorageRoot getters, which may trigger FindRow lookups.
    /// Because ExtraRoots returns null in this class, the result is the two-element array, nulls
    /// included. Were ExtraRoots non-empty, Union would append it and drop duplicates.
    /// </summary>
    public IDocumentEntity[] Children { get { if ((ExtraRoots == null) || (ExtraRoots.Length == 0)) { IDocumentEntity[] items = new IDocumentEntity[] { Association, StorageRoot }; return items; } else { IDocumentEntity[] roots = new IDocumentEntity[] { Association, StorageRoot }; return roots.Union(ExtraRoots).ToArray(); } } }

    /// <summary>
    /// Written by every Begin load call and read by both End methods, so domain and log loads share
    /// it and the latest Begin call decides where completion runs.
    /// </summary>
    private System.Windows.Threading.Dispatcher uiDispatcher = null;
    /// <summary>
    /// Null means not loaded. The DomainEntries getter builds the catalog on demand.
    /// </summary>
    private ColumnCatalog domainEntries = null;
    /// <summary>
    /// Drops the cached lists for the requested kinds, both when kinds is null, and flags the
    /// record so its entries are fetched again on next use. In ShellEdge mode it marks the entries
    /// as not loaded; in RecordEntry mode it marks them as changed. Entity must be present and
    /// match the mode.
    /// </summary>
    public void Save(RecordKind[] kinds = null)
    {
        if (kinds == null || kinds.Contains(RecordKind.Domains))
        {
            domainEntries = null;
            
#pragma warning disable 162
            if (!(FileSystemSyncView.IsEnabled))
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge).DomainEntriesLoaded = false;
            else
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry).DomainEntriesChanged = true;
#pragma warning restore 162
        }

        if (kinds == null || kinds.Contains(RecordKind.StorageLogs))
        {
            storageLogEntries = null;
            
#pragma warning disable 162
            if (!(FileSystemSyncView.IsEnabled))
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge).StorageLogEntriesLoaded = false;
            else
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry).StorageLogEntriesChanged = true;
#pragma warning restore 162
        }
    }

    /// <summary>
    /// Drops both cached lists and throws away the record's entries as well. In ShellEdge mode, the
    /// lists are emptied and marked unloaded. In RecordEntry mode, they are set to null.
    /// </summary>
    public void Discard()
    {
        domainEntries = null;
        
#pragma warning disable 162
        if (!(FileSystemSyncView.IsEnabled))
        {
            (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge).DomainEntriesLoaded = false;
            (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge).DomainEntries.Clear();
        }
        else
            (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry).DomainEntries = null;
#pragma warning restore 162

        storageLogEntries = null;

#pragma warning disable 162
        if (!(FileSystemSyncView.IsEnabled))
        {
            (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge).StorageLogEntriesLoaded = false;
            (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge).StorageLogEntries.Clear();
        }
        else
            (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry).StorageLogEntries = null;
#pragma warning restore 162
    }

    /// <summary>
    /// Reading builds the catalog synchronously if needed. The setter only accepts null, to drop
    /// the cache; any other value is ignored.
    /// </summary>
    public ColumnCatalog DomainEntries
    {
        get
        {
            if (domainEntries == null)
                LoadDomainPage();
            return domainEntries;
        }
        set
        {
            if (value == null)
                domainEntries = null;
        }
    }

    /// <summary>
    /// Uses the page's viewport size and page index when a document is available, otherwise 20 and
    /// 50. It never forces a refresh.
    /// </summary>
    public void LoadDomainPage()
    {
        if (Page != null && Page.Document != null)
            LoadDomainPage(Page.Document.ViewportPages, Page.Document.CurrentPageIndex, false);
        else
            LoadDomainPage(20, 50, false);
    }
    /// <summary>
    /// Returns at once when a catalog exists and Refresh is false. Otherwise it creates the catalog
    /// if missing, reusing an existing one on refresh, and applies the sizes. It then attaches the
    /// record's DomainEntries and reloads, all on the calling thread. Example: a new catalog with
    /// arguments 20 and 50 gets ViewportPages and PrefetchPages of 20 and CurrentPageIndex of 50.
    /// </summary>
    public void LoadDomainPage(int viewportPages, int currentPageIndex, bool Refresh)
    {
        if (!Refresh && domainEntries != null) return;
        if (domainEntries == null) domainEntries = new ColumnCatalog();
        // PrefetchPages is kept equal to ViewportPages, and both are written only when the
        // viewport size changes.
        if (domainEntries.ViewportPages != viewportPages)
        {
            domainEntries.ViewportPages = viewportPages;
            domainEntries.PrefetchPages = viewportPages;
        }
        if (domainEntries.CurrentPageIndex != currentPageIndex) domainEntries.CurrentPageIndex = currentPageIndex;
        
#pragma warning disable 162
        if (!(FileSystemSyncView.IsEnabled))
        {
            // The record's flag is set before its list is read, so the record knows to fetch its
            // entries again.
            if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge).DomainEntriesLoaded = false;
            domainEntries.LocalRecords = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge).DomainEntries;
        }
        else
        {
            if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry).DomainEntriesChanged = true;
            domainEntries.RemoteRecords = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry).DomainEntries;
        }
#pragma warning restore 162
        domainEntries.Reload();
    }

    /// <summary>
    /// Raised by EndLoadDomainPage and checked by the worker in BeginLoadDomainPage to skip a
    /// rebuild once a completion has already run.
    /// </summary>
    private bool domainPageLoaded = false;
    /// <summary>
    /// Takes viewport size and page index from the page's document when present, otherwise 20 and
    /// 50, and never forces a refresh.
    /// </summary>
    public System.IAsyncResult BeginLoadDomainPage(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
    {
        if (Page != null && Page.Document != null)
            return BeginLoadDomainPage(Page.Document.ViewportPages, Page.Document.CurrentPageIndex, false, dispatcher, callback, state);
        else
            return BeginLoadDomainPage(20, 50, false, dispatcher, callback, state);
    }
    /// <summary>
    /// When a catalog exists and Refresh is false, the callback runs synchronously with a
    /// CompletedAsyncResult carrying state, and the method returns null. Callers must accept a null
    /// result. Otherwise the dispatcher is saved, and the load delegate runs on a thread-pool
    /// thread through BeginInvoke, which later calls EndLoadDomainPage.
    /// </summary>
    public System.IAsyncResult BeginLoadDomainPage(int viewportPages, int currentPageIndex, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
    {
        if (!Refresh && domainEntries != null)
        {
            if (callback != null)
            {
                CompletedAsyncResult ar = new CompletedAsyncResult();
                ar.AsyncState = state;

                callback(ar);
            }
            return null;
        }
        uiDispatcher = dispatcher;
        // A local captured by both the worker and the completion callback. It tells the completion
        // callback that the worker already called EndLoadDomainPage itself.
        bool domainPageSkipped = false;
        Action load = delegate(){
            // The flag is lowered before the lock and read inside it. It is true there only if an
            // EndLoadDomainPage ran in between, in which case this worker reports completion and
            // skips the rebuild.
            domainPageLoaded = false;
            lock(this)
            {
                if (domainPageLoaded)
                {
                    CompletedAsyncResult ar = new CompletedAsyncResult();
                    ar.AsyncState = state;

                    domainPageSkipped = true;
                    EndLoadDomainPage(ar, callback);
                    return;
                }
                // The worker always creates a fresh catalog, even on refresh, unlike the
                // synchronous path. Creation waits on the dispatcher thread through Invoke, while
                // the setup that follows runs on the worker.
                Action create = delegate(){ domainEntries = new ColumnCatalog();} ; dispatcher.Invoke((Delegate)create);
                if (domainEntries.ViewportPages != viewportPages)
                {
                    domainEntries.ViewportPages = viewportPages;
                    domainEntries.PrefetchPages = viewportPages;
                }
                if (domainEntries.CurrentPageIndex != currentPageIndex) domainEntries.CurrentPageIndex = currentPageIndex;
#pragma warning disable 162
                if (!(FileSystemSyncView.IsEnabled))
                {
                    if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge).DomainEntriesLoaded = false;
                    domainEntries.LocalRecords = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge).DomainEntries;
                }
                else
                {
                    if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry).DomainEntriesChanged = true;
                    domainEntries.RemoteRecords = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry).DomainEntries;
                }
#pragma warning restore 162
            };
        };
        // The completion callback runs on the pool thread. EndLoadDomainPage then moves to the UI
        // thread for the reload and the caller's callback.
        IAsyncResult result = load.BeginInvoke(delegate(IAsyncResult ar){
            if (!domainPageSkipped) EndLoadDomainPage(ar, callback);
        }, state);
        return result;
    }
    /// <summary>
    /// Raises the loaded flag, then, if not already on uiDispatcher's thread, re-enters itself
    /// there synchronously through AsyncInvoker. On the UI thread, it reloads the catalog and calls
    /// the callback with the given result. A Begin call must have set uiDispatcher first.
    /// </summary>
    public void EndLoadDomainPage(IAsyncResult result, System.AsyncCallback callback)
    {
        domainPageLoaded = true;
        if (!uiDispatcher.CheckAccess())
        {
            uiDispatcher.Invoke(new AsyncInvoker(EndLoadDomainPage), new Object[] { result, callback });
            return;
        }
        domainEntries.Reload();
        if (callback != null) callback(result);
    }

    /// <summary>
    /// Null means not loaded. The StorageLogEntries getter builds the pager on demand.
    /// </summary>
    private LogPager storageLogEntries = null;
    /// <summary>
    /// Reading builds the pager synchronously if needed. The setter only accepts null, which drops
    /// the cache; any other value is ignored.
    /// </summary>
    public LogPager StorageLogEntries
    {
        get
        {
            if (storageLogEntries == null)
                LoadStorageLogPage();
            return storageLogEntries;
        }
        set
        {
            if (value == null)
                storageLogEntries = null;
        }
    }


    /// <summary>
    /// Uses the page's viewport size and page index when a document is available, otherwise 20 and
    /// 50. It never forces a refresh.
    /// </summary>
    public void LoadStorageLogPage()
    {
        if (Page != null && Page.Document != null)
            LoadStorageLogPage(Page.Document.ViewportPages, Page.Document.CurrentPageIndex, false);
        else
            LoadStorageLogPage(20, 50, false);
    }
    /// <summary>
    /// The same steps as LoadDomainPage, with a LogPager bound to the record's StorageLogEntries.
    /// It returns early when already loaded and Refresh is false, and reloads on the calling
    /// thread.
    /// </summary>
    public void LoadStorageLogPage(int viewportPages, int currentPageIndex, bool Refresh)
    {
        if (!Refresh && storageLogEntries != null) return;
        if (storageLogEntries == null) storageLogEntries = new LogPager();
        if (storageLogEntries.ViewportPages != viewportPages)
        {
            storageLogEntries.ViewportPages = viewportPages;
            storageLogEntries.PrefetchPages = viewportPages;
        }
        if (storageLogEntries.CurrentPageIndex != currentPageIndex) storageLogEntries.CurrentPageIndex = currentPageIndex;
        
#pragma warning disable 162
        if (!(FileSystemSyncView.IsEnabled))
        {
            if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge).StorageLogEntriesLoaded = false;
            storageLogEntries.LocalRecords = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge).StorageLogEntries;
        }
        else
        {
            if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry).StorageLogEntriesChanged = true;
            storageLogEntries.RemoteRecords = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry).StorageLogEntries;
        }
#pragma warning restore 162
        storageLogEntries.Reload();
    }

    /// <summary>
    /// Raised by EndLoadStorageLogPage and checked under the lock by the worker in
    /// BeginLoadStorageLogPage.
    /// </summary>
    private bool storageLogPageLoaded = false;
    public System.IAsyncResult BeginLoadStorageLogPage(System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
    {
        if (Page != null && Page.Document != null)
            return BeginLoadStorageLogPage(Page.Document.ViewportPages, Page.Document.CurrentPageIndex, false, dispatcher, callback, state);
        else
            return BeginLoadStorageLogPage(20, 50, false, dispatcher, callback, state);
    }
    /// <summary>
    /// Mirrors BeginLoadDomainPage for the log pager: a synchronous callback with a null return
    /// when already loaded, otherwise a worker-thread build that finishes in EndLoadStorageLogPage.
    /// </summary>
    public System.IAsyncResult BeginLoadStorageLogPage(int viewportPages, int currentPageIndex, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
    {
        if (!Refresh && storageLogEntries != null)
        {
            if (callback != null)
            {
                CompletedAsyncResult ar = new CompletedAsyncResult();
                ar.AsyncState = state;

                callback(ar);
            }
            return null;
        }
        uiDispatcher = dispatcher;
        bool storageLogPageSkipped = false;
        Action load = delegate(){
            storageLogPageLoaded = false;
            lock(this)
            {
                if (storageLogPageLoaded)
                {
                    CompletedAsyncResult ar = new CompletedAsyncResult();
                    ar.AsyncState = state;

                    storageLogPageSkipped = true;
                    EndLoadStorageLogPage(ar, callback);
                    return;
                }
                // As on the domain side, a new pager is created on the dispatcher thread even on
                // refresh, and the sizes and record list are applied on the worker.
                Action create = delegate(){ storageLogEntries = new LogPager();} ; dispatcher.Invoke((Delegate)create);
                if (storageLogEntries.ViewportPages != viewportPages)
                {
                    storageLogEntries.ViewportPages = viewportPages;
                    storageLogEntries.PrefetchPages = viewportPages;
                }
                if (storageLogEntries.CurrentPageIndex != currentPageIndex) storageLogEntries.CurrentPageIndex = currentPageIndex;
#pragma warning disable 162
                if (!(FileSystemSyncView.IsEnabled))
                {
                    if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge).StorageLogEntriesLoaded = false;
                    storageLogEntries.LocalRecords = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellEdge).StorageLogEntries;
                }
                else
                {
                    if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry).StorageLogEntriesChanged = true;
                    storageLogEntries.RemoteRecords = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordEntry).StorageLogEntries;
                }
#pragma warning restore 162
            };
        };
        // The skip flag stops a second End call when the worker has already reported completion
        // itself.
        IAsyncResult result = load.BeginInvoke(delegate(IAsyncResult ar){
            if (!storageLogPageSkipped) EndLoadStorageLogPage(ar, callback);
        }, state);
        return result;
    }
    /// <summary>
    /// Raises the loaded flag, moves to uiDispatcher's thread if needed, then reloads the pager and
    /// invokes the callback there.
    /// </summary>
    public void EndLoadStorageLogPage(IAsyncResult result, System.AsyncCallback callback)
    {
        storageLogPageLoaded = true;
        if (!uiDispatcher.CheckAccess())
        {
            uiDispatcher.Invoke(new AsyncInvoker(EndLoadStorageLogPage), new Object[] { result, callback });
            return;
        }
        storageLogEntries.Reload();
        if (callback != null) callback(result);
    }

    /// <summary>
    /// Returns null in this class, so Children holds only Association and StorageRoot.
    /// </summary>
    protected IDocumentEntity[] ExtraRoots { get { return null; } }

    /// <summary>
    /// A constant; it is unrelated to the IsReadOnly property, which is backed by the record.
    /// </summary>
    public bool IsReadOnly2 { get { return true; } }

    /// <summary>
    /// Reading both list properties loads any list not yet built, synchronously. The result lists
    /// domain documents first, then storage log documents.
    /// </summary>
    public IDocumentEntity[] Siblings
    {
        get
        {
            IPagedDocument[] documents = new IPagedDocument[] { DomainEntries, StorageLogEntries };
            List<IDocumentEntity> entities = new List<IDocumentEntity>();
            foreach (IPagedDocument document in documents)
                entities.AddRange(document.GetDocuments());
            return entities.ToArray();
        }
    }
        /// <summary>
        /// Null until Filters is first read. Setting Filters to null resets it so the next read
        /// builds new hosts.
        /// </summary>
        private PageHost[] filters = null;

    /// <summary>
    /// Builds two PageHost instances once, through FileSystemSyncView.ViewFactory when one is set.
    /// One is for domains and one for storage logs, and neither is the default. Their Identifier
    /// values are the set names that Select and the related methods switch on.
    /// </summary>
    public PageHost[] Filters { get{if(filters==null) { List<PageHost> hosts = new List<PageHost>(); PageHost host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create(); host.EntityKind = RecordKind.Domains; host.DataKind = RecordKind.Domains; host.Identifier = "SecurityDomains";host.IsDefault = false;hosts.Add(host); host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create(); host.EntityKind = RecordKind.StorageLogs; host.DataKind = RecordKind.StorageLogs; host.Identifier = "SecurityStorageLogs";host.IsDefault = false;hosts.Add(host);filters = hosts.ToArray(); }return filters;} set{if(value==null)filters=null;} }
        
    ///<summary>
    ///Загрузить записи
    ///</summary>
    ///<param name="Refresh">Перезаказать запрос</param>
    ///<returns>Записи</returns>
    public IDocumentEntity[] Select(PageHost host, string setName, bool Refresh)
    {
        // For a known set name it runs, in order: notify the document that the source changed,
        // drop the list if Refresh is true, load it with the host's sizes, bind it to the host,
        // collect its documents, and notify the reset. The host must be non-null because it is
        // read before the null check. An unknown name returns an empty array with no
        // notifications.
        switch (setName)
        {
            case ("SecurityDomains"):
                if (Page != null) Page.Document.HandleSourceChanged();
                // With the field dropped, the load that follows builds a new list instead of
                // refreshing the old one.
                if (Refresh) domainEntries = null;
                LoadDomainPage(host.ViewportPages,host.CurrentPageIndex,Refresh);
                if (host != null) host.DataSource =DomainEntries;
                IDocumentEntity[] domains =DomainEntries.GetDocuments();
                if (Page != null) Page.Document.HandleSourceReset();
                return domains;
            case ("SecurityStorageLogs"):
                if (Page != null) Page.Document.HandleSourceChanged();
                if (Refresh) storageLogEntries = null;
                LoadStorageLogPage(host.ViewportPages,host.CurrentPageIndex,Refresh);
                if (host != null) host.DataSource =StorageLogEntries;
                IDocumentEntity[] logs =StorageLogEntries.GetDocuments();
                if (Page != null) Page.Document.HandleSourceReset();
                return logs;
        }
        return new IDocumentEntity[0];
    }
    ///<summary>
    ///Загрузить записи
    ///</summary>
    ///<param name="Refresh">Перезаказать запрос</param>
    ///<param name="state">Результат выполнения операции</param>
    ///<param name="callback">Процедура оповещения о выполнении</param>
    ///<returns>Записи</returns>
    public IAsyncResult BeginSelect(PageHost host, string setName, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
    {
        // Starts the same load asynchronously. It signals HandleSourceChanged but not the reset,
        // which Collect sends once the data is in. It returns null for an unknown set name and
        // also when the list was already loaded, in which case the callback has already run.
        switch (setName)
        {
            case ("SecurityDomains"):
                if (Page != null) Page.Document.HandleSourceChanged();
                if (Refresh) domainEntries = null;
                return BeginLoadDomainPage(host.ViewportPages,host.CurrentPageIndex,Refresh, dispatcher, callback,state);
            case ("SecurityStorageLogs"):
                if (Page != null) Page.Document.HandleSourceChanged();
                if (Refresh) storageLogEntries = null;
                return BeginLoadStorageLogPage(host.ViewportPages,host.CurrentPageIndex,Refresh, dispatcher, callback,state);
        }
        return null;
    }
    ///<summary>
    ///Получить загруженные записи
    ///</summary>
    ///<param name="Refresh">Перезаказать запрос</param>
    ///<returns>Записи</returns>
    public IDocumentEntity[] Collect(PageHost host, string setName, bool Refresh)
    {
        // The completing half of BeginSelect. It binds the list to the host, returns its documents
        // and signals HandleSourceReset. It does not reload, apart from the getter's lazy build if
        // the list is still null.
        switch (setName)
        {
            case ("SecurityDomains"):
                if (host != null) host.DataSource =DomainEntries;
                IDocumentEntity[] domains =DomainEntries.GetDocuments();
                if (Page != null) Page.Document.HandleSourceReset();
                return domains;
            case ("SecurityStorageLogs"):
                if (host != null) host.DataSource =StorageLogEntries;
                IDocumentEntity[] logs =StorageLogEntries.GetDocuments();
                if (Page != null) Page.Document.HandleSourceReset();
                return logs;
        }
        return new IDocumentEntity[0];
    }
    ///<summary>
    ///Загрузить записи
    ///</summary>
    ///<param name="Refresh">Перезаказать запрос</param>
    ///<returns>Записи</returns>
    public IPageSource[] Search(PageHost host, string setName, bool Refresh)
    {
        // Follows the same sequence as Select but returns every page of the list, through
        // GetAllPages, instead of its documents.
        switch (setName)
        {
            case ("SecurityDomains"):
                if (Page != null) Page.Document.HandleSourceChanged();
                if (Refresh) domainEntries = null;
                LoadDomainPage(host.ViewportPages,host.CurrentPageIndex,Refresh);
                if (host != null) host.DataSource =DomainEntries;
                IPageSource[] domainPages=DomainEntries.GetAllPages();
                if (Page != null) Page.Document.HandleSourceReset();
                return domainPages;
            case ("SecurityStorageLogs"):
                if (Page != null) Page.Document.HandleSourceChanged();
                if (Refresh) storageLogEntries = null;
                LoadStorageLogPage(host.ViewportPages,host.CurrentPageIndex,Refresh);
                if (host != null) host.DataSource =StorageLogEntries;
                IPageSource[] logPages=StorageLogEntries.GetAllPages();
                if (Page != null) Page.Document.HandleSourceReset();
                return logPages;
        }
        return new IPageSource[0];
    }
    ///<summary>
    ///Загрузить записи
    ///</summary>
    ///<param name="Refresh">Перезаказать запрос</param>
    ///<param name="state">Результат выполнения операции</param>
    ///<param name="callback">Процедура оповещения о выполнении</param>
    ///<returns>Записи</returns>
    public IAsyncResult BeginSearch(PageHost host, string setName, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
    {
        // The asynchronous start for Search, identical to BeginSelect. Lookup completes it.
        switch (setName)
        {
            case ("SecurityDomains"):
                if (Page != null) Page.Document.HandleSourceChanged();
                if (Refresh) domainEntries = null;
                return BeginLoadDomainPage(host.ViewportPages,host.CurrentPageIndex,Refresh, dispatcher, callback,state);
            case ("SecurityStorageLogs"):
                if (Page != null) Page.Document.HandleSourceChanged();
                if (Refresh) storageLogEntries = null;
                return BeginLoadStorageLogPage(host.ViewportPages,host.CurrentPageIndex,Refresh, dispatcher, callback,state);
        }
        return null;
    }
   
    ///<summary>
    ///Получить загруженные записи
    ///</summary>
    ///<param name="Refresh">Перезаказать запрос</param>
    ///<returns>Записи</returns>
    public IPageSource[] Lookup(PageHost host, string setName, bool Refresh)
    {
        // The completing half of BeginSearch. It binds the host, returns all pages and signals the
        // reset, without reloading.
        switch (setName)
        {
            case ("SecurityDomains"):
             if (host != null) host.DataSource =DomainEntries;
                IPageSource[] domainPages=DomainEntries.GetAllPages();
                if (Page != null) Page.Document.HandleSourceReset();
                return domainPages;
            case ("SecurityStorageLogs"):
             if (host != null) host.DataSource =StorageLogEntries;
                IPageSource[] logPages=StorageLogEntries.GetAllPages();
                if (Page != null) Page.Document.HandleSourceReset();
                return logPages;
        }
        return new IPageSource[0];
    }
    ///<summary>
    ///Загрузить записи
    ///</summary>
    ///<param name="Refresh">Перезаказать запрос</param>
    ///<returns>Записи</returns>
    public IPageSource[] Resolve(PageHost host, string setName, bool Refresh)
    {
        // Follows the same sequence as Select but returns only the pages from GetVisiblePages.
        switch (setName)
        {
            case ("SecurityDomains"):
                if (Page != null) Page.Document.HandleSourceChanged();
                if (Refresh) domainEntries = null;
                LoadDomainPage(host.ViewportPages,host.CurrentPageIndex,Refresh);
                if (host != null) host.DataSource =DomainEntries;
                IPageSource[] domainPages=DomainEntries.GetVisiblePages();
                if (Page != null) Page.Document.HandleSourceReset();
                return domainPages;
            case ("SecurityStorageLogs"):
                if (Page != null) Page.Document.HandleSourceChanged();
                if (Refresh) storageLogEntries = null;
                LoadStorageLogPage(host.ViewportPages,host.CurrentPageIndex,Refresh);
                if (host != null) host.DataSource =StorageLogEntries;
                IPageSource[] logPages=StorageLogEntries.GetVisiblePages();
                if (Page != null) Page.Document.HandleSourceReset();
                return logPages;
        }
        return new IPageSource[0];
    }
    ///<summary>
    ///Загрузить записи
    ///</summary>
    ///<param name="Refresh">Перезаказать запрос</param>
    ///<param name="state">Результат выполнения операции</param>
    ///<param name="callback">Процедура оповещения о выполнении</param>
    ///<returns>Записи</returns>
    public IAsyncResult BeginResolve(PageHost host, string setName, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state)
    {
        // The asynchronous start for Resolve, identical to BeginSelect. Find completes it.
        switch (setName)
        {
            case ("SecurityDomains"):
                if (Page != null) Page.Document.HandleSourceChanged();
                if (Refresh) domainEntries = null;
                return BeginLoadDomainPage(host.ViewportPages,host.CurrentPageIndex,Refresh, dispatcher, callback,state);
            case ("SecurityStorageLogs"):
                if (Page != null) Page.Document.HandleSourceChanged();
                if (Refresh) storageLogEntries = null;
                return BeginLoadStorageLogPage(host.ViewportPages,host.CurrentPageIndex,Refresh, dispatcher, callback,state);
        }
        return null;
    }
   
    ///<summary>
    ///Получить загруженные записи
    ///</summary>
    ///<param name="Refresh">Перезаказать запрос</param>
    ///<returns>Записи</returns>
    public global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Find(global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host, string setName, bool Refresh)
    {
        // The completing half of BeginResolve. It binds the host, returns the visible pages and
        // signals the reset, without reloading.
        switch (setName)
        {
            case ("SecurityDomains"):
             if (host != null) host.DataSource =DomainEntries;
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] domainPages=DomainEntries.GetVisiblePages();
                if (Page != null) Page.Document.HandleSourceReset();
                return domainPages;
            case ("SecurityStorageLogs"):
             if (host != null) host.DataSource =StorageLogEntries;
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] logPages=StorageLogEntries.GetVisiblePages();
                if (Page != null) Page.Document.HandleSourceReset();
                return logPages;
        }
        return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
    }
    ///<summary>
    ///Загрузить записи поиска
    ///</summary>
    public global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] FindByName(string setName)
    {
        // There are three outcomes. If CanUndo is false, shifted stays true and an empty array
        // comes back. If the shift by a positive viewport count succeeds, the visible pages come
        // back. If it fails, null comes back. Example: with ViewportPages 20, ShiftWindowLocked
        // receives 20. An unknown set name returns an empty array.
        bool shifted=true;
        switch (setName)
        {
            case ("SecurityDomains"):
                List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource> domainPages = new List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();
                
                if (DomainEntries.CanUndo)
                {
                    shifted=false;
                    DomainEntries.ShiftWindowLocked(DomainEntries.ViewportPages,out shifted);
                    if(shifted)
                        foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.ItemListModel item in DomainEntries.VisiblePages)
                        {
                            global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource source = item;
                            domainPages.Add(source);
                        }
                }

                return shifted ? domainPages.ToArray() : null;
            case ("SecurityStorageLogs"):
                List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource> logPages = new List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();
                if (StorageLogEntries.CanUndo)
                {
                    shifted=false;
                    StorageLogEntries.ShiftWindowLocked(StorageLogEntries.ViewportPages,out shifted);
                    if(shifted)
                        foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.SortableFileList3 item in StorageLogEntries.VisiblePages)
                        {
                            global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource source = item;
                            logPages.Add(source);
                        }
                }

                return shifted ? logPages.ToArray() : null;
        }
        return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
    }
    ///<summary>
    ///Загрузить записи поиска
    ///</summary>
    public global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] FindByPath(string setName)
    {
        // Mirrors FindByName, gated on CanRedo and shifting by the negated viewport count.
        // Example: ViewportPages 20 gives -20. The return is an empty array when CanRedo is false,
        // null when the shift fails, and the visible pages otherwise.
        bool shifted=true;
        switch (setName)
        {
            case ("SecurityDomains"):
                List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource> domainPages = new List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();
                
                if (DomainEntries.CanRedo)
                {
                    shifted=false;
                    DomainEntries.ShiftWindowLocked(-DomainEntries.ViewportPages,out shifted);
                    if(shifted)
                        foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.ItemListModel item in DomainEntries.VisiblePages)
                        {
                            global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource source = item;
                            domainPages.Add(source);
                        }
                }

                return shifted ? domainPages.ToArray() : null;
            case ("SecurityStorageLogs"):
                List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource> logPages = new List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();
                if (StorageLogEntries.CanRedo)
                {
                    shifted=false;
                    StorageLogEntries.ShiftWindowLocked(-StorageLogEntries.ViewportPages,out shifted);
                    if(shifted)
                        foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.SortableFileList3 item in StorageLogEntries.VisiblePages)
                        {
                            global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource source = item;
                            logPages.Add(source);
                        }
                }

                return shifted ? logPages.ToArray() : null;
        }
        return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
    }
    /// <summary>
    /// Flags the record itself through the Entity property, which may re-attach it by entityKey
    /// first. Because this bypasses this model's NeedsRefresh setter, NeedsRefreshProperty keeps
    /// its old value.
    /// </summary>
    public void Commit()
    {
        Entity.NeedsRefresh = true;
    }
}
}
