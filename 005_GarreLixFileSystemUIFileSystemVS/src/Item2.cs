/*
 * Wraps one record of the FileEMail table for a WPF view and mirrors the record's Label, FileName,
 * FileExtension, FileDescription and FileRevision into dependency properties. The record is loaded
 * lazily: when none is held, the Entity getter asks the weakly referenced ParentView to resolve it
 * by entityKey, which is the last Label copied from a record. Changes flow both ways. A record
 * change event goes through OnEntityPropertyChanged and DispatchPropertyChanged, which copy the
 * new value into the matching dependency property. A dependency property change runs its metadata
 * callback, which writes back through the proxy setter with the record's IsDeferred flag raised.
 * All reads and writes of these values are marshalled synchronously onto the item's Dispatcher at
 * Background priority. Edits mark the item dirty and raise the static HasPendingChanges flag
 * shared by every Item2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>Представляет одну запись в таблице FileEMail</summary>
    public partial class Item2 : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Статические свойства и поля
        /// <summary>
        /// Only this read-only key can set the value. Identifier reads it through the key's
        /// DependencyProperty, and until it is set it yields the metadata default.
        /// </summary>
        protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(Item2), new UIPropertyMetadata("FileEMail"));
        /// <summary>
        /// Registered with ContentMode.Normal as the default, so a new item reports Normal until
        /// DisplayMode is assigned.
        /// </summary>
        public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register("DisplayMode", typeof(ContentMode), typeof(Item2), new UIPropertyMetadata(ContentMode.Normal));

        public string Identifier
        {
            get { return (string)this.GetValue(IdentifierProperty.DependencyProperty); }
        }
        /// <summary>
        /// Builds the text from the FileId getter, so it follows the record or the dependency
        /// property according to UseDatabaseValues. For example, a FileId of " 42 " gives "FileID =
        /// 42".
        /// </summary>
        public string DisplayName { get { return FormatDisplayName(true); } }

        /// <summary>
        /// Returns DisplayName, so lists and debuggers that call ToString show the "FileID = ..."
        /// text.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        private string FormatDisplayName(bool full)
        {
            // A null FileId is shown as an empty value.
            return string.Format("FileID = {0}", (FileId ?? string.Empty).Trim());
        }
        /// <summary>
        /// A flag local to this item, separate from the record's IsHidden flag that IsVisible reads
        /// and writes.
        /// </summary>
        private bool isHidden = false;
        public bool IsHidden
        {
            get { return isHidden; }
            set { isHidden = value; }
        }
        /// <summary>
        /// The setter ignores what is assigned, so the list created with the item stays in place
        /// and callers add their weak references to the returned list.
        /// </summary>
        public List<WeakReference> Observers
        {
            get { return observers; }
            set { }
        }

        private List<WeakReference> observers = new List<WeakReference>();

        /// <summary>
        /// An alias of Entity: reading can trigger lazy resolution, and writing follows the Entity
        /// setter's rules on accepted types.
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30 Record { get { return Entity; } set { Entity = value; } }

        /// <summary>
        /// Holds the resolver weakly, so the item does not keep the view alive. ParentView yields
        /// null when it was never set or when its target has been collected.
        /// </summary>
        private WeakReference parentViewRef = null;
        public ShellDatabaseView.EntryResolver ParentView
        {
            get
            {
                return (parentViewRef == null ? null : parentViewRef.Target as ShellDatabaseView.EntryResolver);
            }
            set
            {
                // Assigning null still stores a WeakReference whose Target is null, so the getter
                // then returns null.
                parentViewRef = new WeakReference(value);
            }
        }

        /// <summary>
        /// The picker of the current page, or null while the item is on no page.
        /// </summary>
        public IPagedDocument Document { get { return CurrentPage == null ? null : CurrentPage.Picker; } }
        /// <summary>Получает или устанавливает страницу, на которой располагается данная запись</summary>
        public SortableItemList4 CurrentPage
        {
            get { return currentPage; }
            set { currentPage = value; }
        }
        /// <summary>Идентифицирует свойство <see cref="CurrentPage"/></summary>
        private SortableItemList4 currentPage = null;

        /// <summary>Позволяет указать дополнительные данные в объекте</summary>
        public object Tag = null;

        public ContentMode DisplayMode
        {
            get { return (ContentMode)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }
        #endregion

        #region Свойства
        /// <summary>
        /// Always false for this entity type.
        /// </summary>
        public bool IsExpandable { get { return false; } }
        #endregion

        #region Методы
        /// <summary>
        /// Copies the result of the FileId getter into the record's Label. When UseDatabaseValues
        /// is false, this writes the FileId dependency property into the record. When it is true
        /// and a record is held, the getter returns that Label, so the Label is written back
        /// unchanged. The held record must not be null.
        /// </summary>
        public void SyncFileIdToEntity()
        {
            loadedEntity.Label = FileId;
        }
        #endregion

        #region Хранилище полей
        private bool isDirty = false;
        public bool IsDirty
        {
            get { return isDirty; }
            // Only raising the flag touches the static HasPendingChanges. Clearing it resets this
            // item alone and leaves the shared flag raised.
            set
            {
                isDirty = value;
                if (value)
                    GarreLix.FileSystem.UI.FileSystemVShellDB.Item2.HasPendingChanges = true;
            }
        }
        /// <summary>
        /// Reports the record's IsHidden flag, or true while no record can be obtained. Assigning
        /// it without a record does nothing.
        /// </summary>
        public bool IsVisible
        {
            get { return Entity == null ? true : ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsHidden; }
            set { if (Entity != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsHidden = value; }
        }
        /// <summary>
        /// Reports the record's IsPinned flag. When it is true, the proxy getters read the record;
        /// otherwise they read the dependency property values. With no record it reports true, so
        /// the getters still try to resolve one.
        /// </summary>
        public bool UseDatabaseValues
        {
            get
            {
                return Entity == null ? true : ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsPinned;
            }
            set { if (Entity != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsPinned = value; }
        }
        /// <summary>
        /// Backed by IsCheckedProperty, whose default is false.
        /// </summary>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        /// <summary>
        /// A single delegate instance, so the same object that was added to a record's
        /// PropertyChanged can later be removed with -=.
        /// </summary>
        private PropertyChangedEventHandler _delChanged = null;
        /// <summary>
        /// The record actually held. It is typed FileRecord3, while Entity exposes the wider
        /// FileRecord30.
        /// </summary>
        private GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3 loadedEntity = null;
        /// <summary>
        /// Raised while UpdateFromEntity clears the dependency properties. Their change callbacks
        /// read item.Entity, and this flag stops that getter from resolving a record again in the
        /// middle of clearing.
        /// </summary>
        private bool isClearing = false;
        private FileItem4 currentFileItem = null;
        private PageHost[] filters = null;
        /// <summary>
        /// Reads and writes the flag on the held record directly, with no lazy resolution, and
        /// mirrors the value written into NeedsRefreshProperty.
        /// </summary>
        public bool NeedsRefresh
        {
            get { return loadedEntity.NeedsRefresh; }
            set { loadedEntity.NeedsRefresh = value; SetValue(NeedsRefreshProperty, value); }
        }
        #endregion

        #region Константы
        /// <summary>
        /// Shared by every Item2. IsDirty and the proxy setters raise it, and none of the code here
        /// lowers it.
        /// </summary>
        public static bool HasPendingChanges = false;
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(Item2), new UIPropertyMetadata(false));
        public static readonly DependencyProperty NeedsRefreshProperty = DependencyProperty.Register("NeedsRefresh", typeof(bool), typeof(Item2), new UIPropertyMetadata(false));
        /// <summary>
        /// Reused for every PropertyChanging event, so raising it allocates nothing. Its empty name
        /// points to no single property.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(string.Empty);
        #endregion

        #region Конструкторы
        /// <summary>
        /// Creates the handler before anything can assign Entity. The second constructor chains
        /// here, so its Entity assignment subscribes a real delegate.
        /// </summary>
        public Item2()
        {
            _delChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged);
        }

        public Item2(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30 entity)
            :
            this()
        {
            Entity = entity;
        }
        #endregion

        #region Свойства
        public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30 Entity
        {
            get
            {
                // Resolves only when no record is held and no clearing is in progress. The result
                // goes through the setter, so it is subscribed and copied into the dependency
                // properties. If the resolver returns a FileRecord30 that is not a FileRecord3,
                // the setter leaves it out and the getter still returns null.
                if (loadedEntity == null && !isClearing)
                {//Если сущность еще не загружена
                    ShellDatabaseView.EntryResolver parent = ParentView;
                    GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30 loaded = parent == null ? null : parent.ResolveEntry(entityKey);
                    if (loaded != null)
                        Entity = loaded;
                }
                return loadedEntity;
            }
            set
            {
                // Only an instance of FileRecord3 is accepted. Null releases the current record;
                // any other FileRecord30 leaves it and its subscription unchanged.
                if (value != loadedEntity)
                {
                    // Unsubscribes the old record only when it is actually being replaced, that
                    // is, when the new value is null or a FileRecord3.
                    if (loadedEntity != null && (value == null || value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3))
                        loadedEntity.PropertyChanged -= _delChanged;
                    if (value == null) loadedEntity = null;
                    if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3)
                    {
                        loadedEntity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3;
                        if (loadedEntity != null)
                            loadedEntity.PropertyChanged += _delChanged;
                        // Copies the new record's values into the dependency properties and marks
                        // the item clean.
                        UpdateFromEntity(loadedEntity);
                    }

                }
            }
        }

        /// <summary>Ключ для загрузки сущности <see cref="Entity"/></summary>
        private string entityKey = null;

        /// <summary>
        /// Works from the loadedEntity field, which the Entity setter has assigned before calling
        /// this.
        /// </summary>
        protected void UpdateFromEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30 value)
        {
            if (loadedEntity != null)
            {
                // Also stores the Label as entityKey, so the record can be resolved again later.
                // The FileName and other callbacks fire here, but the values equal the record's,
                // so the proxy setters find no difference and mark nothing dirty. FileIdProperty
                // has no change callback.
                SendOrPostCallback callback = delegate(object v)
                {
                    SetValue(FileIdProperty, loadedEntity.Label);
                    entityKey = loadedEntity.Label;
                    SetValue(FileNameProperty, loadedEntity.FileName);
                    SetValue(FileExtensionProperty, loadedEntity.FileExtension);
                    SetValue(FileDescriptionProperty, loadedEntity.FileDescription);
                    SetValue(FileRevisionProperty, loadedEntity.FileRevision);

                };
                // Dispatcher.Invoke blocks until the callback has run, so the values are in place
                // before IsDirty is cleared at the end of the method.
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
                else
                    callback(null);
            }
            else
            {
                SendOrPostCallback callback = delegate(object v)
                {
                    // Kept raised across every ClearValue, because each clear can run a change
                    // callback that reads item.Entity.
                    isClearing = true;
                    ClearValue(FileIdProperty);
                    ClearValue(FileNameProperty);
                    ClearValue(FileExtensionProperty);
                    ClearValue(FileDescriptionProperty);
                    ClearValue(FileRevisionProperty);

                    isClearing = false;
                };
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
                else
                    callback(null);
            }

            // Loading or clearing leaves the item clean. HasPendingChanges is static and shared by
            // every Item2, so it is left as is because other items may have raised it.
            IsDirty = false;
        }
        #endregion

        #region События
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>Возникает, когда изменяется значение свойства определяемой сущности</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Методы
        protected void OnPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingArgs);
        }
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// The sender is taken to be a FileRecord30 and is read without a null check. While its
        /// IsDeferred flag is raised, the change came from this item's own dependency property
        /// callback, so the event is only forwarded. Otherwise the new value is first copied into
        /// the dependency property.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30 m = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30;
            if (m.IsDeferred)
            {
                if (PropertyChanged != null)
                    PropertyChanged(sender, e);
            }
            else
                DispatchPropertyChanged(m, e);
        }

        /// <summary>Обновляет значения и вызывает событие изменения свойства при изменении свойства сущности.</summary>
        /// <param name="record">Экземпляр объекта <see cref="GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30"/> представляющий данные записи.</param>
        /// <param name="e">Объект содержащий аргументы события.</param>
        protected void DispatchPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30 record, PropertyChangedEventArgs e)
        {
            // Runs on the dispatcher thread. For each known property name it compares the
            // dependency property with the record and sets it only when they differ, so the
            // write-back callbacks fire only on a real change. Unknown or null names copy nothing
            // but are still forwarded.
            SendOrPostCallback callback = delegate(object v)
            {

                string s;
                if ((s = e.PropertyName) != null)
                {
                    if (s == "Label")
                    {
                        // Besides FileId, a changed Label also replaces entityKey, so later lazy
                        // resolution uses the new key.
                        if ((string)GetValue(FileIdProperty) != loadedEntity.Label)
                        {
                            SetValue(FileIdProperty, loadedEntity.Label);
                            entityKey = loadedEntity.Label;
                        }
                    }
                    else if (s == "FileName")
                    {
                        if ((string)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.Item2.FileNameProperty) != loadedEntity.FileName)
                        {
                            SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.Item2.FileNameProperty, loadedEntity.FileName);
                        }
                    }
                    else if (s == "FileExtension")
                    {
                        if ((string)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.Item2.FileExtensionProperty) != loadedEntity.FileExtension)
                        {
                            SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.Item2.FileExtensionProperty, loadedEntity.FileExtension);
                        }
                    }
                    else if (s == "FileDescription")
                    {
                        if ((string)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.Item2.FileDescriptionProperty) != loadedEntity.FileDescription)
                        {
                            SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.Item2.FileDescriptionProperty, loadedEntity.FileDescription);
                        }
                    }
                    else if (s == "FileRevision")
                    {
                        // Compares nullable ints: a null against a value counts as a difference,
                        // and two nulls count as equal.
                        if ((int?)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.Item2.FileRevisionProperty) != loadedEntity.FileRevision)
                        {
                            SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.Item2.FileRevisionProperty, loadedEntity.FileRevision);
                        }
                    }
                    }

                // The event is raised with the record as sender, not this item, unlike
                // OnPropertyChanged.
                if (PropertyChanged != null)
                    PropertyChanged(record, e);
            };
            // Invoke is synchronous, so handlers of PropertyChanged have been notified before this
            // method returns.
            if (!Dispatcher.CheckAccess())
                Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
            else
                callback(null);
        }
        #endregion

        #region Статические методы
        public static Item2 CreateInstance() { return CreateInstance(false); }
        /// <summary>
        /// Unless withoutEntity is true, this creates a new FileRecord3, and only while
        /// FileSystemSyncView.IsInitialized is false; otherwise it throws. An item made without a
        /// record resolves one later through ParentView.
        /// </summary>
        public static Item2 CreateInstance(bool withoutEntity)
        {
            Item2 item = null;
            if (!withoutEntity)
            {
                if (!FileSystemSyncView.IsInitialized)
                    item = new Item2(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3());
                else
                    throw new Exception("Нельзя создавать вновь создаваемые объекты в режиме загрузки/выгрузки файла");
                // These write false into the new record's IsHidden and IsPinned flags. With
                // IsPinned false, the proxy getters return the dependency property values rather
                // than the record's.
                item.IsVisible = false;
                item.UseDatabaseValues = false;
            }
            else
                item = new Item2();
            if (item != null)
            {
                // Set after the constructor has run, because UpdateFromEntity resets IsDirty to
                // false. Every created item starts dirty and raises the
                // shared HasPendingChanges flag.
                item.IsDirty = true;
            }
            return item;
        }

        public void RefreshView()
        {
        }

        public void ResetView()
        {
        }
        #endregion

        #region Proxy-Свойства
        /// <summary>Обеспечивает доступ к значению свойства Label сущности представляемой данным объектом</summary>
        public string FileId
        {
            // Runs on the dispatcher thread through DispatcherOperationCallback, whose object
            // result Dispatcher.Invoke returns and the getter casts. When UseDatabaseValues is
            // true, it resolves the record if needed and returns its Label. Otherwise, or when no
            // record can be found, it returns the FileId dependency property.
            get
            {
                DispatcherOperationCallback callback = new DispatcherOperationCallback((object v) =>
                {
                    if (UseDatabaseValues)
                    {
                        if (loadedEntity == null)
                        {
                            ShellDatabaseView.EntryResolver parent = ParentView;
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30 loaded = parent == null ? null : parent.ResolveEntry(entityKey);
                            if (loaded != null)
                                Entity = loaded;
                        }
                        if (loadedEntity != null)
                            return loadedEntity.Label;
                    }
                    return (string)GetValue(FileIdProperty);
                });
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
                else
                    return (string)callback(null);
            }
            set
            {
            }
        }
        /// <summary>Зависимое свойство для безопасного обновления значения свойства FileId</summary>
        public static readonly DependencyProperty FileIdProperty = DependencyProperty.Register("FileId", typeof(string), typeof(Item2), new UIPropertyMetadata((string)null));
        /// <summary>Обеспечивает доступ к значению свойства FileName сущности представляемой данным объектом</summary>
        public string FileName
        {
            get
            {
                DispatcherOperationCallback callback = new DispatcherOperationCallback((object v) =>
                {
                    if (UseDatabaseValues)
                    {
                        if (loadedEntity == null)
                        {
                            ShellDatabaseView.EntryResolver parent = ParentView;
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30 loaded = parent == null ? null : parent.ResolveEntry(entityKey);
                            if (loaded != null)
                                Entity = loaded;
                        }
                        if (loadedEntity != null)
                            return loadedEntity.FileName;
                    }
                    return (string)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.Item2.FileNameProperty);
                });
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
                else
                    return (string)callback(null);
            }
            // Writes to the held record on the dispatcher thread, and only when the value differs,
            // so assigning the same name leaves IsDirty untouched. There is no lazy resolution
            // here, so a record must already be held.
            set
            {
                SendOrPostCallback callback = delegate(object v)
                {
                    if (loadedEntity.FileName != value)
                    {
                        loadedEntity.FileName = value;
                        IsDirty = true;
                        GarreLix.FileSystem.UI.FileSystemVShellDB.Item2.HasPendingChanges = true;
                    }
                };
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(callback, DispatcherPriority.Background, value);
                else
                    callback(value);
            }
        }
        /// <summary>Зависимое свойство для безопасного обновления значения свойства FileName</summary>
        public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register("FileName", typeof(string), typeof(Item2), new UIPropertyMetadata(null, new PropertyChangedCallback(
    delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        // Returns early when no record can be obtained. Raising IsDeferred around the write means
        // the record's resulting change event is forwarded by OnEntityPropertyChanged rather than
        // copied back into this property. For example, a binding that sets "a.txt" writes the
        // record, marks the item dirty, forwards the event, then lowers the flag.
        GarreLix.FileSystem.UI.FileSystemVShellDB.Item2 item = obj as GarreLix.FileSystem.UI.FileSystemVShellDB.Item2;
        if (item.Entity == null)
            return;
        item.Entity.IsDeferred = true;
        item.FileName = (string)e.NewValue;
        item.Entity.IsDeferred = false;
    }
        )));
        /// <summary>Обеспечивает доступ к значению свойства FileExtension сущности представляемой данным объектом</summary>
        public string FileExtension
        {
            // Follows the same path as the FileId getter, but returns FileExtension from the
            // record or from FileExtensionProperty.
            get
            {
                DispatcherOperationCallback callback = new DispatcherOperationCallback((object v) =>
                {
                    if (UseDatabaseValues)
                    {
                        if (loadedEntity == null)
                        {
                            ShellDatabaseView.EntryResolver parent = ParentView;
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30 loaded = parent == null ? null : parent.ResolveEntry(entityKey);
                            if (loaded != null)
                                Entity = loaded;
                        }
                        if (loadedEntity != null)
                            return loadedEntity.FileExtension;
                    }
                    return (string)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.Item2.FileExtensionProperty);
                });
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
                else
                    return (string)callback(null);
            }
            // Like the FileName setter: it writes on the dispatcher thread only on a difference,
            // then marks this item and the shared flag dirty.
            set
            {
                SendOrPostCallback callback = delegate(object v)
                {
                    if (loadedEntity.FileExtension != value)
                    {
                        loadedEntity.FileExtension = value;
                        IsDirty = true;
                        GarreLix.FileSystem.UI.FileSystemVShellDB.Item2.HasPendingChanges = true;
                    }
                };
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(callback, DispatcherPriority.Background, value);
                else
                    callback(value);
            }
        }
        /// <summary>Зависимое свойство для безопасного обновления значения свойства FileExtension</summary>
        public static readonly DependencyProperty FileExtensionProperty = DependencyProperty.Register("FileExtension", typeof(string), typeof(Item2), new UIPropertyMetadata(null, new PropertyChangedCallback(
    delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        // The same write-back as for FileName, with IsDeferred raised only for the duration of the
        // write.
        GarreLix.FileSystem.UI.FileSystemVShellDB.Item2 item = obj as GarreLix.FileSystem.UI.FileSystemVShellDB.Item2;
        if (item.Entity == null)
            return;
        item.Entity.IsDeferred = true;
        item.FileExtension = (string)e.NewValue;
        item.Entity.IsDeferred = false;
    }
        )));
        /// <summary>Обеспечивает доступ к значению свойства FileDescription сущности представляемой данным объектом</summary>
        public string FileDescription
        {
            // Returns the record's FileDescription when UseDatabaseValues is true and a record is
            // held or can be resolved; otherwise it returns FileDescriptionProperty.
            get
            {
                DispatcherOperationCallback callback = new DispatcherOperationCallback((object v) =>
                {
                    if (UseDatabaseValues)
                    {
                        if (loadedEntity == null)
                        {
                            ShellDatabaseView.EntryResolver parent = ParentView;
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30 loaded = parent == null ? null : parent.ResolveEntry(entityKey);
                            if (loaded != null)
                                Entity = loaded;
                        }
                        if (loadedEntity != null)
                            return loadedEntity.FileDescription;
                    }
                    return (string)GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.Item2.FileDescriptionProperty);
                });
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
                else
                    return (string)callback(null);
            }
            // Requires a held record and marks the item dirty only when the description actually
            // changes.
            set
            {
                SendOrPostCallback callback = delegate(object v)
                {
                    if (loadedEntity.FileDescription != value)
                    {
                        loadedEntity.FileDescription = value;
                        IsDirty = true;
                        GarreLix.FileSystem.UI.FileSystemVShellDB.Item2.HasPendingChanges = true;
                    }
                };
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(callback, DispatcherPriority.Background, value);
                else
                    callback(value);
            }
        }
        /// <summary>Зависимое свойство для безопасного обновления значения свойства FileDescription</summary>
        public static readonly DependencyProperty FileDescriptionProperty = DependencyProperty.Register("FileDescription", typeof(string), typeof(Item2), new UIPropertyMetadata(null, new PropertyChangedCallback(
    delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        // Copies the new description into the record under IsDeferred, so the record's event is
        // forwarded instead of being mirrored back.
        GarreLix.FileSystem.UI.FileSystemVShellDB.Item2 item = obj as GarreLix.FileSystem.UI.FileSystemVShellDB.Item2;
        if (item.Entity == null)
            return;
        item.Entity.IsDeferred = true;
        item.FileDescription = (string)e.NewValue;
        item.Entity.IsDeferred = false;
    }
        )));
        /// <summary>Обеспечивает доступ к значению свойства FileRevision сущности представляемой данным объектом</summary>
        public int? FileRevision
        {
            // The result is boxed through Dispatcher.Invoke and cast back to int?, so a null
            // revision comes back as null.
            get
            {
                DispatcherOperationCallback callback = new DispatcherOperationCallback((object v) =>
                {
                    if (UseDatabaseValues)
                    {
                        if (loadedEntity == null)
                        {
                            ShellDatabaseView.EntryResolver parent = ParentView;
                            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord30 loaded = parent == null ? null : parent.ResolveEntry(entityKey);
                            if (loaded != null)
                                Entity = loaded;
                        }
                        if (loadedEntity != null) return loadedEntity.FileRevision;
                    }
                    return (int?)GetValue(FileRevisionProperty);
                });
                if (!Dispatcher.CheckAccess())
                    return (int?)Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
                else
                    return (int?)callback(null);
            }
            // Compares as int?, so changing from null to 0 counts as a change and marks the item
            // dirty.
            set
            {
                SendOrPostCallback callback = delegate(object v)
                {
                    if (loadedEntity.FileRevision != value)
                    {
                        loadedEntity.FileRevision = value;
                        IsDirty = true;
                        GarreLix.FileSystem.UI.FileSystemVShellDB.Item2.HasPendingChanges = true;
                    }
                };
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(callback, DispatcherPriority.Background, value);
                else
                    callback(value);
            }
        }
        /// <summary>Зависимое свойство для безопасного обновления значения свойства FileRevision</summary>
        public static readonly DependencyProperty FileRevisionProperty = DependencyProperty.Register("FileRevision", typeof(int?), typeof(Item2), new UIPropertyMetadata(default(int?), new PropertyChangedCallback(
    delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        // Casts NewValue to int?, which is valid because the property is registered as int? with a
        // null default.
        GarreLix.FileSystem.UI.FileSystemVShellDB.Item2 item = obj as GarreLix.FileSystem.UI.FileSystemVShellDB.Item2;
        if (item.Entity == null)
            return;
        item.Entity.IsDeferred = true;
        item.FileRevision = (int?)e.NewValue;
        item.Entity.IsDeferred = false;
    }
        )));
        #endregion

        #region Связанные объекты
        /// <summary>
        /// Returns the cached item unless none is cached or its entity has NeedsRefresh raised. In
        /// those cases it looks the item up again by FileId through FileSystemSyncView.DatabaseView
        /// and caches the result, which may be null.
        /// </summary>
        public FileItem4 CurrentFileItem
        {
            get
            {
                if (currentFileItem != null && !currentFileItem.Entity.NeedsRefresh)
                    return currentFileItem;
                else
                {
                    currentFileItem = FileSystemSyncView.DatabaseView.FindItemByKey(FileId);
                    return currentFileItem;
                }
            }
            set
            {
                // While the sync view is not initialized, also links the held record to the
                // value's entity as a FileEntry6. The cache is updated in either case.
                if (!FileSystemSyncView.IsInitialized)
                    (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3).CurrentFileItem = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry6;
                currentFileItem = value;
            }
        }

        /// <summary>
        /// The first element is always CurrentFileItem. Extra children are merged with Union, which
        /// drops duplicates. Here ExtraChildren returns null, so the first branch is taken.
        /// </summary>
        public IDocumentEntity[] Children
        {
            get
            {
                IDocumentEntity[] items;
                if (ExtraChildren == null || ExtraChildren.Length == 0)
                {
                    items = new IDocumentEntity[1];
                    items[0] = CurrentFileItem;
                    return items;
                }
                else
                {
                    items = new IDocumentEntity[1];
                    items[0] = CurrentFileItem;
                    return items.Union(ExtraChildren).ToArray();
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
            get { return null; }
        }

        public bool IsReadOnly2
        {
            get { return false; }
        }

        public IDocumentEntity[] Siblings
        {
            get { return new IDocumentEntity[0]; }
        }

        /// <summary>
        /// Creates an empty array on first read and keeps it, so readers never receive null.
        /// </summary>
        public PageHost[] Filters
        {
            get
            {
                if (filters == null)
                {
                    filters = new PageHost[0];
                }
                return filters;
            }
            set
            {
                // Null resets the array so the next read creates a new empty
                // one.
                if (value == null)
                    filters = null;
                else
                    filters = value;
            }
        }

        public IDocumentEntity[] Select(PageHost host, string query, bool Refresh)
        {
            return new IDocumentEntity[0];
        }

        public IAsyncResult BeginSelect(PageHost host, string query, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            return null;
        }

        public IDocumentEntity[] Collect(PageHost host, string query, bool Refresh)
        {
            return new IDocumentEntity[0];
        }

        public IPageSource[] Search(PageHost host, string query, bool Refresh)
        {
            return new IPageSource[0];
        }

        public IAsyncResult BeginSearch(PageHost host, string query, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            return null;
        }

        public IPageSource[] Lookup(PageHost host, string query, bool Refresh)
        {
            return new IPageSource[0];
        }

        public IPageSource[] Resolve(PageHost host, string query, bool Refresh)
        {
            return new IPageSource[0];
        }

        public IAsyncResult BeginResolve(PageHost host, string query, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            return null;
        }

        public IPageSource[] Find(PageHost host, string query, bool Refresh)
        {
            return new IPageSource[0];
        }

        public IPageSource[] FindByName(string query)
        {
            return new IPageSource[0];
        }

        public IPageSource[] FindByPath(string query)
        {
            return new IPageSource[0];
        }

        /// <summary>
        /// Raises NeedsRefresh on the record obtained through Entity, which may be resolved lazily
        /// first. This bypasses the NeedsRefresh property, so NeedsRefreshProperty keeps its old
        /// value.
        /// </summary>
        public void Commit()
        {
            Entity.NeedsRefresh = true;
        }
        #endregion
    }
}
