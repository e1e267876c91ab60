/*
 * Wraps one directory record (a DirectoryRecord2) in a WPF dependency object for the folder lists.
 * It copies the record's Label, Title and Subtitle into dependency properties and forwards the
 * record's change events as its own. The record's PropertyChanged goes through
 * OnRecordPropertyChanged and DispatchPropertyChanged onto the item's dispatcher thread. Writes to
 * Title and Subtitle go back into the record and raise the item's PendingUpdate and the static
 * SavePending flag. Three child lists are built lazily from the record, either in one call through
 * the Ensure methods or on a worker through the BeginLoad/EndLoad pairs. The three names in
 * Filters choose a list in Select, Search, Resolve and their Begin forms, while Collect, Lookup
 * and Find read a list that is already loaded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// A DependencyObject may only be read or written on the thread of its Dispatcher. That is why
	/// most getters and setters below wrap their work in a delegate and run it through
	/// Dispatcher.Invoke when they are called from another thread.
	/// </summary>
	public class StoreItem : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
        /// <summary>
        /// Reads the value behind the read-only key. It stays at its registered default
        /// "FileExecutable" unless this class or a subclass writes it through the protected
        /// IdentifierProperty key.
        /// </summary>
        public String Identifier
        {
            get
            {
                return (String)(GetValue(IdentifierProperty.DependencyProperty) ?? default(String));
            }
        }

        /// <summary>
        /// RegisterReadOnly hands back a key rather than the property. Keeping the key protected
        /// means only this class and its subclasses can call SetValue on it, while the getter reads
        /// through key.DependencyProperty.
        /// </summary>
        protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("__1601966735", typeof(String), typeof(StoreItem), new UIPropertyMetadata("FileExecutable"));

        /// <summary>
        /// A plain dependency property with default ContentMode.Normal. State is another name for
        /// it.
        /// </summary>
        public ContentMode Mode
        {
            get
            {
                return (ContentMode)GetValue(ModeProperty);
            }
            set
            {
                SetValue(ModeProperty, value);
            }
        }
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("_1657455573", typeof(ContentMode), typeof(StoreItem), new UIPropertyMetadata(ContentMode.Normal));

        /// <summary>
        /// A plain dependency property with default false. Nothing in this class sets it.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return (bool)GetValue(IsBusyProperty);
            }
            set
            {
                SetValue(IsBusyProperty, value);
            }
        }
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("__465272469", typeof(bool), typeof(StoreItem), new UIPropertyMetadata(false));

        /// <summary>
        /// The getter reads the record's flag, not the dependency property. The setter writes both
        /// so that bindings on IsStaleProperty see the change. Commit sets only the record's flag,
        /// so after Commit this getter reads true while IsStaleProperty keeps its old value.
        /// </summary>
        public bool IsStale
        {
            get
            {
                return entity.IsStale;
            }
            set
            {
                entity.IsStale = value;
                SetValue(IsStaleProperty, value);
            }
        }
        public static readonly DependencyProperty IsStaleProperty = DependencyProperty.Register("_52993035", typeof(bool), typeof(StoreItem), new UIPropertyMetadata(false));

        /// <summary>
        /// Shared by every instance. Any item raising PendingUpdate sets it, and BindRecord
        /// leaves it as it was.
        /// </summary>
        public static Boolean SavePending = false;

        /// <summary>
        /// A constant false that does not follow PendingUpdate. Change tracking goes through
        /// PendingUpdate and the shared SavePending.
        /// </summary>
        public Boolean IsDirty
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Set by FileListView2 on a saved item while it waits in its pending list (its pages leave it
        /// off), cleared when the pending list is dropped.
        /// </summary>
        public Boolean IsHidden
        {
            get
            {
                return isHidden;
            }
            set
            {
                isHidden = value;
            }
        }
        private Boolean isHidden = false;

        /// <summary>
        /// Setting true also raises the shared SavePending. Setting false clears only this item, so
        /// SavePending stays true once any item has raised it.
        /// </summary>
        public Boolean PendingUpdate
        {
            get
            {
                return pendingUpdate;
            }
            set
            {
                pendingUpdate = value;
                if (value)
                {
                    StoreItem.SavePending = value;
                }
            }
        }

        /// <summary>
        /// The record, its query, the two record flags and the change flags under the names the
        /// folder lists (FileListView2) use: the stored flag is IsEnabled, the pinned flag
        /// IsEntityBacked, the shared change flag SavePending.
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryEntity Entity { get { return Record3; } set { Record3 = value; } }
        /// <summary>
        /// A second name for Record3. Reading it, like any read of Record3, may re-attach a record
        /// through the repository lookup.
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryEntity Data { get { return Record3; } set { Record3 = value; } }
        /// <summary>
        /// A name for EntityRepository, so the owner passed here is held only through a
        /// WeakReference.
        /// </summary>
        public FileListView2.SearchFilterBase Source { get { return EntityRepository; } set { EntityRepository = value; } }
        /// <summary>
        /// Goes through IsEnabled to the record's IsHidden flag. It reads true when there is no
        /// record.
        /// </summary>
        public Boolean IsSaved { get { return IsEnabled; } set { IsEnabled = value; } }
        public Boolean IsPersisted { get { return IsEnabled; } set { IsEnabled = value; } }
        public Boolean IsPinned { get { return IsEntityBacked; } set { IsEntityBacked = value; } }
        /// <summary>
        /// Reads false when there is no record, and a write with no record is dropped.
        /// </summary>
        public Boolean IsDeleted
        {
            get { return Record3 != null && Record3.IsDeleted; }
            set { if (Record3 != null) Record3.IsDeleted = value; }
        }
        /// <summary>
        /// Goes through PendingUpdate, so setting it true also raises the shared SavePending.
        /// </summary>
        public Boolean IsChanged { get { return PendingUpdate; } set { PendingUpdate = value; } }
        /// <summary>
        /// Static, like SavePending: it reports and sets one flag for every item at once.
        /// </summary>
        public static Boolean HasChanges { get { return SavePending; } set { SavePending = value; } }
        public static Boolean HasPendingChanges { get { return SavePending; } set { SavePending = value; } }
        public ContentMode State { get { return Mode; } set { Mode = value; } }
        /// <summary>
        /// Copies the item's current Label into the record. See PushFileIdToRecord for what that
        /// writes in each case.
        /// </summary>
        public void EndEdit() { PushFileIdToRecord(); }

        /// <summary>
        /// Maps to the record's IsHidden flag. With no record it reads true and a write is dropped.
        /// Create sets it false on a new record.
        /// </summary>
        public Boolean IsEnabled
        {
            get
            {
                return Record3 != null ? Record3.IsHidden : true;
            }
            set
            {
                if (Record3 != null)
                {
                    Record3.IsHidden = value;
                }
            }
        }

        /// <summary>
        /// Maps to the record's IsPinned flag, which decides whether Label, Title and Subtitle read
        /// from the record or from the dependency properties. With no record it reads true, so the
        /// Label getter still tries the repository lookup for a detached item.
        /// </summary>
        public Boolean IsEntityBacked
        {
            get
            {
                return Record3 != null ? Record3.IsPinned : true;
            }
            set
            {
                if (Record3 != null)
                {
                    Record3.IsPinned = value;
                }
            }
        }

        /// Вспомогательные поля данных для выполнения их своиства 'Get' и 'Set' аксессоров
        private List<WeakReference> observers = new List<WeakReference>();

        /// <summary>
        /// The setter ignores its value, so each instance keeps the one list it was created with.
        /// </summary>
        public List<WeakReference> Observers
        {
            get
            {
                return observers;
            }
            set
            {
            }
        }

        /// <summary>
        /// A read-only view of Record3 typed as RecordBase. Reading it may re-attach a record.
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record
        {
            get
            {
                return Record3;
            }
        }

        private Boolean pendingUpdate = false;

        /// Указатель WeakReference предка объекта
        private System.WeakReference ownerReference = null;
        /// <summary>
        /// Возвращает и задает предок объекта
        /// </summary>
        public FileListView2.SearchFilterBase EntityRepository
        {
            // Returns null when no owner was ever set, or once the owner has been
            // garbage-collected, because it is only weakly referenced. Then the Record3 and Label
            // lookups find nothing.
            get
            {
                return
                    ownerReference == null ?
                    null :
                    ownerReference.Target as FileListView2.SearchFilterBase;
            }
            // Wraps even a null value, which reads back as null.
            set
            {
                ownerReference = new WeakReference(value);
            }
        }

        /// <summary>
        /// Goes through DisplayName and so reads Label. That read may marshal to the dispatcher and
        /// may re-attach the record.
        /// </summary>
        public override String ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Null when the item sits on no page (a FileGroup); otherwise that page's document.
        /// EnsureDataProcList and the other parameterless Ensure and BeginLoad methods use it for
        /// page sizes.
        /// </summary>
        public IPagedDocument Document
        {
            get
            {
                return page != null ? page.Document : null;
            }
        }

        /// Вспомогательные поля данных для выполнения их своиства 'Get' и 'Set' аксессоров
        private FileGroup pageItem = null;

        /// Возвращает и задает страницу объекта
        public FileGroup page
        {
            get { return pageItem; }
            set { pageItem = value; }
        }

        /// Возвращает и задает дополнительное поле данных для пользователя
        public Object Tag = null;

        /// Возвращает атрибуты ключа объекта
        public String DisplayName
        {
             get
             {
                 return BuildKey(true);
             }
        }

        /// Возвращает атрибуты ключа объекта
        private String BuildKey(Boolean withTags)
        {
			// Label is trimmed, and a null one shows as empty. For example, the label "  docs " gives
			// "FileID = docs".
			return String.Format("FileID = {0}", Label?.Trim());
        }

        /// <summary>
        /// Needs an attached record, because it writes to the entity field directly. When the item
        /// is entity-backed, Label already returns entity.Label, so this writes the same value
        /// back. It changes the record only when Label comes from LabelProperty, as for an item
        /// made by Create.
        /// </summary>
        public void PushFileIdToRecord()
        {
            entity.Label = Label;
        }

        /// <summary>
        /// The last label seen from the record, set by BindRecord and by the label case of
        /// DispatchPropertyChanged. It is the key for the lazy lookup in Record3 and Label, and it
        /// is null until a record has been bound once.
        /// </summary>
        private System.String entityKey = null;

        /// <summary>
        /// True only while BindRecord's clearing branch runs. The Record3 getter checks it to skip
        /// the repository lookup.
        /// </summary>
        private bool isClearing = false;

        /// <summary>
        /// One shared instance reused for every PropertyChanging raise, since it carries no
        /// per-call data.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(String.Empty);

        /// Вызывает активацию обработчиков события 'PropertyChanging'
        protected void RaisePropertyChanging()
        {
            if (propertyChanging != null)
            {
                propertyChanging(this, emptyChangingArgs);
            }

        }

        /// Вызывает активацию обработчиков события 'PropertyChanged'
        protected void RaisePropertyChanged(String propertyName)
        {
            // Raises the event with this item as sender. Events forwarded from the record carry
            // the record as sender instead.
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// Создает новый экземпляр класса и подготавливает обработчик изменения значения свойства
        public StoreItem()
        {
            // The handler is built once and stored, so the Record3 setter adds and removes the
            // same delegate on each record it attaches.
            _delChanged = new PropertyChangedEventHandler(OnRecordPropertyChanged);
        }

        /// Инициализирует класс новой сущностью GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryEntity
        public StoreItem(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryEntity entity)
            : this()
        {
            // Goes through the Record3 setter, so a DirectoryRecord2 is subscribed and bound, and
            // PendingUpdate ends up false. An entity that is not a DirectoryRecord2 is ignored
            // there, which leaves the item with no record.
            Record3 = entity;
		}

        /// <summary>
        /// The record the item mirrors. Only DirectoryRecord2 instances are stored, and a record
        /// found by the getter's lookup is attached through the setter like any other.
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryEntity Record3
        {
            get
            {
                // Lazy re-attach: with no entity, the record is looked up by the last known label
                // through EntityRepository. It finds nothing when no owner is set. The lookup is
                // suppressed while properties are being cleared.
                if (entity == null && isClearing == false)
                {
                    GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryEntity found = EntityRepository?.FindDirectory(entityKey);
                    if (found != null)
                    {
                        // Assigning through the setter subscribes to the found record and runs
                        // BindRecord, which also clears this item's PendingUpdate on re-attach.
                        Record3 = found;
                    }
                }
                return entity;
            }
            set
            {
                // Assigning the same record again does nothing, so it is not rebound and
                // PendingUpdate keeps its value.
                if (value == entity)
                {
                    return;
                }
                // The old handler is removed only when the new value is null or another
                // DirectoryRecord2. Any other value leaves the current record and its subscription
                // as they are.
                if (entity != null && (value == null || value is GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2))
                {
                    entity.PropertyChanged -= _delChanged;
                }
                // Clearing skips BindRecord, so Label, Title and Subtitle keep their last values.
                // entityKey still holds the last label, so the next read of Record3 may find and
                // attach a record by that label again.
                if (value == null) entity = null;
                if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2)
                {
                    entity = (value as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2);
                    if (entity != null)
                    {
                        // From here on, every PropertyChanged of the record reaches
                        // OnRecordPropertyChanged.
                        entity.PropertyChanged += _delChanged;
                    }


                    // Copies the record's values into the dependency properties and resets
                    // PendingUpdate.
                    BindRecord(entity);
                }
            }
        }

        /// Инициализирует класс экземпляром сущности GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryEntity
        protected void BindRecord(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryEntity value)
        {
            // Branches on the stored record field. When called from the Record3 setter, the field
            // has just been set to the new record.
            if (entity != null)
            {
                // Label and entityKey are updated on every bind. Title and Subtitle are copied
                // only when the record's sync flag is on and the value differs.
                SendOrPostCallback p = delegate(Object v)
                {
                    SetValue(LabelProperty, entity.Label);
                    entityKey = entity.Label;
                    if (SyncTitle)
                    {
                        if ((String)GetValue(TitleProperty) != entity.Title)
                        {
                            // Setting TitleProperty fires its change callback. SyncTitle is true
                            // and a record is present, so the callback writes the same title back
                            // through the Title setter. The values are equal, so no PendingUpdate
                            // is raised and only IsTitleSyncing becomes true.
                            SetValue(TitleProperty, entity.Title);
                        }
                    }
                    if (SyncSubtitle)
                    {
                        if ((String)GetValue(SubtitleProperty) != entity.Subtitle)
                        {
                            SetValue(SubtitleProperty, entity.Subtitle);
                        }
                    }
                };
                // Invoke blocks the calling thread until the delegate has run on the owning
                // thread, so BindRecord returns only after the values are in place. Background
                // priority lets queued input and render work on that thread run first.
                if (this.Dispatcher.CheckAccess() == false)
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Background, p, null);
                }
                else
                {
                    p(null);
                }
            }
            else
            {
				// Clearing Title and Subtitle fires their change callbacks, which read
				// IsEntityBacked and Record3. With no record, the Record3 getter would look one up
				// again by entityKey. isClearing stops that lookup for the length of the clear.
				Action d = delegate()
				{
					isClearing = true;
                    ClearValue(LabelProperty);
                    ClearValue(TitleProperty);
                    ClearValue(SubtitleProperty);
                    isClearing = false;
				};
                if (this.Dispatcher.CheckAccess() == false)
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Background, d);
                }
                else
                {
                    d();
                }
            }

            // Binding resets PendingUpdate. SavePending is static and shared by every item, so it is
            // left as is because other items may have raised it.
            PendingUpdate = false;
        }

        /// Вспомогательные поля данных для выполнения их своиства 'Get' и 'Set' аксессоров
        private GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2 entity = null;

        /// <summary>
        /// Created in the constructor and reused for every subscribe and unsubscribe on a record.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;

		/// <summary>
		/// The backing field for the custom PropertyChanged accessors. It is also raised directly
		/// by OnRecordPropertyChanged and DispatchPropertyChanged.
		/// </summary>
		private System.ComponentModel.PropertyChangedEventHandler propertyChanged = null;

        private System.ComponentModel.PropertyChangingEventHandler propertyChanging = null;

        /// Сигнализирует об изменениях свойства
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging
        {
            // Adds the handler without a lock. It reads the current list, builds a combined list,
            // and swaps it in only if the field still holds what was read.
            add
            {

                System.ComponentModel.PropertyChangingEventHandler expected;
                System.ComponentModel.PropertyChangingEventHandler current = this.propertyChanging;
                do
                {
                    expected = current;
                    System.ComponentModel.PropertyChangingEventHandler combined = (System.ComponentModel.PropertyChangingEventHandler)System.Delegate.Combine(expected, value);
                    // If another thread changed the field after it was read, CompareExchange
                    // returns that newer list. The newer list differs from expected, so the loop
                    // retries from it and neither handler is lost.
                    current = System.Threading.Interlocked.CompareExchange <System.ComponentModel.PropertyChangingEventHandler>(ref this.propertyChanging, combined, expected);
                }
                while (current != (object)expected);

            }
            // The same compare-and-swap loop as add, using Delegate.Remove. Removing a handler
            // that is not in the list leaves the list unchanged.
            remove
            {
                System.ComponentModel.PropertyChangingEventHandler expected;
                System.ComponentModel.PropertyChangingEventHandler current = this.propertyChanging;
                do
                {
                    expected = current;
                    System.ComponentModel.PropertyChangingEventHandler combined = (System.ComponentModel.PropertyChangingEventHandler)System.Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangingEventHandler>(ref this.propertyChanging, combined, expected);
                }
                while (current != (object)expected);


            }
        }

        /// Сигнализирует об изменениях свойства
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            // The same lock-free combine and swap as the PropertyChanging accessors, on the
            // PropertyChanged field.
            add
            {
				System.ComponentModel.PropertyChangedEventHandler expected;
				System.ComponentModel.PropertyChangedEventHandler current = this.propertyChanged;
				do
				{
					expected = current;
					System.ComponentModel.PropertyChangedEventHandler combined = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, combined, expected);
				}
				while (current != (object)expected);
                
			}
			// Lock-free removal, retried whenever another thread replaced the list between the
			// read and the swap.
			remove
			{
				System.ComponentModel.PropertyChangedEventHandler expected;
				System.ComponentModel.PropertyChangedEventHandler current = this.propertyChanged;
				do
				{
					expected = current;
					System.ComponentModel.PropertyChangedEventHandler combined = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, combined, expected);
				}
				while (current != (object)expected);
            
            }
        }

        /// <summary>
        /// Receives every change event of the attached record.
        /// </summary>
        private void OnRecordPropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryEntity record = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryEntity;
            // The Title and Subtitle getters and the dependency property callbacks set IsDeferred
            // while they write into the record. A change raised in that window is passed on at
            // once on the current thread, without being copied back into the dependency
            // properties.
            if (record.IsDeferred)
            {
                if (propertyChanged != null)
                {
                    propertyChanged(sender, e);
                }
            }
            else
            {
                // Any other change is copied into the dependency properties and forwarded on the
                // dispatcher thread.
                DispatchPropertyChanged(record, e);
            }
        }

        /// Вызывает активацию обработчиков события 'PropertyChanged'
        protected void DispatchPropertyChanged
        (
            GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryEntity source,
            System.ComponentModel.PropertyChangedEventArgs e
        )
        {
            // The switch compares e.PropertyName with the names under which LabelProperty,
            // TitleProperty and SubtitleProperty are registered. Any other name updates no
            // dependency property but is still forwarded. Values are read from the entity field,
            // not from source.
            SendOrPostCallback caller = delegate(Object x)
            {
                String propertyName = e.PropertyName;
                switch (propertyName)
                {
                case "__390303800":
                    {
                        // Compares before writing, so an unchanged label causes no property write.
                        // The label case also refreshes entityKey, which keeps the re-attach
                        // lookup on the record's newest label.
                        if ((String)GetValue(LabelProperty) != entity.Label)
                        {
                            SetValue(LabelProperty, entity.Label);
                            entityKey = entity.Label;
                        }
                        break;
                    }
                case "_1420770185":
                    {
                        if ((String)GetValue(TitleProperty) != entity.Title)
                        {
                            // Writing TitleProperty fires its callback. That callback may push the
                            // same title back through the Title setter, where the equal value
                            // raises no PendingUpdate.
                            SetValue(TitleProperty, entity.Title);
                        }
                        break;
                    }
                case "__423359324":
                    {
                        if ((String)GetValue(SubtitleProperty) != entity.Subtitle)
                        {
                            SetValue(SubtitleProperty, entity.Subtitle);
                        }
                        break;
                    }
                }
                // Forwarded with the record as sender, after the dependency properties have been
                // updated.
                if (propertyChanged != null)
                {
                    propertyChanged(source, e);
                }
            };
            // Runs inline on the owning thread. Otherwise it blocks on Invoke until the dispatcher
            // has run it.
            if (Dispatcher.CheckAccess())
            {
                caller(null);
            }
            else
            {
                Dispatcher.Invoke(DispatcherPriority.Background, caller, null);
            }
        }

        /// <summary>
        /// The same as Create(false): a new item with a fresh record.
        /// </summary>
        public static StoreItem Create()
        {
            return Create(false);
        }

        /// <summary>
        /// With empty false, the item wraps a fresh record. With empty true, it has no record and
        /// its IsEnabled and IsEntityBacked read true. Either way it comes back with PendingUpdate
        /// raised, and so SavePending too.
        /// </summary>
        public static StoreItem Create(Boolean empty)
        {
            StoreItem item = null;
            if (empty == false)
            {
                // New records are made only while FileSystemSyncView.IsInitialized is false.
                // Otherwise an Exception is thrown and no item is returned.
                if (FileSystemSyncView.IsInitialized == false)
                {
                    item = new StoreItem(new GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2());
                }
                else
                {
                    throw new Exception("");
                }
                // Clears the record's IsHidden and IsPinned flags, so the item is not
                // entity-backed. Label, Title and Subtitle then read from the dependency
                // properties, and setting TitleProperty pushes the value into the record.
                item.IsEnabled = false;
                item.IsEntityBacked = false;
            }
            else
            {
                // No record is attached, so no record values are bound.
                item = new StoreItem();
            }
            if (item != null)
            {
                // PendingUpdate is raised last. The constructor's BindRecord clears it, so setting it
                // earlier would be undone.
                item.PendingUpdate = true;
            }
            return item;
        }

        public void Reload()
        {
        }

        public void Detach()
        {
        }

        /// <summary>
        /// When entity-backed, the label comes from the record, which is looked up by entityKey
        /// first if it is missing. Otherwise it comes from LabelProperty.
        /// </summary>
        public System.String Label
        {
            get
            {
                DispatcherOperationCallback caller = delegate(Object x)
                {
                    if (IsEntityBacked == true)
                    {
                        if (entity == null)
                        {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryEntity found = EntityRepository?.FindDirectory(entityKey);
                            if (found != null)
                            {
                                Record3 = found;
                            }
                        }
                        if (entity != null)
                        {
                            return entity.Label;
                        }
                    }
                    return (String)GetValue(LabelProperty);
                };
                // A call from another thread blocks until the dispatcher has run the delegate at
                // Background priority.
                if (Dispatcher.CheckAccess())
                {
                    return (String)caller(null);
                }
                else
                {
                    return (String)Dispatcher.Invoke(DispatcherPriority.Background, caller, null);
                }

            }
            // Assignments have no effect. The label changes only through the record, by way of
            // BindRecord or DispatchPropertyChanged.
            set { }
        }

        /// <summary>
        /// Has no change callback, so writing it never pushes a value into the record, unlike
        /// TitleProperty and SubtitleProperty.
        /// </summary>
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("__390303800", typeof(String), typeof(StoreItem), new UIPropertyMetadata((String)null));

        public System.String Title
        {
            get
            {
                DispatcherOperationCallback caller = delegate(Object x)
                {
                    // Taken while not syncing. It copies the record's title into TitleProperty and
                    // sets IsTitleSyncing to SyncTitle. With SyncTitle true, the first read copies
                    // and later reads take the next branch, returning entity.Title directly. With
                    // SyncTitle false, the copy is repeated on every read.
                    if (IsEntityBacked == true && IsTitleSyncing == false)
                    {
                        // Marks the record for the length of SetValue, so the record change raised
                        // through TitleProperty's callback is forwarded raw.
                        entity.IsDeferred = true;
                        if (entity.Title != null)
                        {
                            System.String s = entity.Title;
                            IsTitleSyncing = SyncTitle;
                            SetValue(TitleProperty, s);
                            entity.IsDeferred = false;
                            return s;
                        }
                        else
                        {
                            entity.IsDeferred = false;
                            IsTitleSyncing = SyncTitle;
                            return null;
                        }
                    }
                    else if (IsEntityBacked == true && entity != null)
                    {
							return entity.Title;
                    }
                    // Reached when the item is not entity-backed, or is entity-backed with no
                    // record left.
                    return (String)GetValue(TitleProperty);
                };
                if (Dispatcher.CheckAccess())
                {
                    return (String)caller(null);
                }
                else
                {
                    return (String)Dispatcher.Invoke(DispatcherPriority.Background, caller, null);
                }

            }
            // Needs an attached record. It runs on the dispatcher thread, and off-thread callers
            // block until it is done.
            set
            {
				SendOrPostCallback setter = delegate(Object v)
                {
                    // Only a real change writes the record and raises PendingUpdate and
                    // SavePending. Assigning the same title raises neither.
                    if (entity.Title != value)
                    {
                        entity.Title = value;
                        PendingUpdate = true;
                        StoreItem.SavePending = true;
                    }
                    // Set even when nothing changed, so later reads skip the copy branch of the
                    // getter.
                    IsTitleSyncing = true;
                };
                if (Dispatcher.CheckAccess())
                {
                    setter(value);
                }
                else
                {
                    Dispatcher.Invoke(DispatcherPriority.Background, setter, value);
                }

            }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the callback returns when the record is missing, or
        /// when SyncTitle is off on an entity-backed item. For example, SyncTitle false with
        /// IsEntityBacked true leaves a display-only title; IsEntityBacked false sends it into the
        /// record whatever SyncTitle is.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("_1420770185", typeof(String), typeof(StoreItem), new UIPropertyMetadata((String)null, (d, e) =>
        {
            StoreItem item = (d as StoreItem);
            if (item.SyncTitle == false && item.IsEntityBacked || item.Record3 == null)
            {
                return;
            }
            // IsDeferred is held around the setter, so the record's change event is forwarded
            // without being copied back into TitleProperty.
            item.Record3.IsDeferred = true;
            item.Title = (System.String)e.NewValue;
            item.Record3.IsDeferred = false;
        }));

        /// <summary>
        /// Decides which branch the Title getter takes. The Title setter sets it true, and the
        /// getter's copy branch sets it to SyncTitle.
        /// </summary>
        public System.Boolean IsTitleSyncing
        {
            get
            {
                return isTitleSyncing;
            }
            set
            {
                isTitleSyncing = value;
            }
        }
        private bool isTitleSyncing = false;

        /// <summary>
        /// Stored on the record. It reads false with no record, and a write with no record is
        /// dropped.
        /// </summary>
        public System.Boolean SyncTitle
        {
            get
            {
                return entity == null ? false : entity.SyncTitle;
            }
            set
            {
                if (entity != null)
                {
                    entity.SyncTitle = value;
                }
            }
        }

        /// <summary>
        /// Works like Title, using SyncSubtitle, IsSubtitleSyncing and SubtitleProperty: the first
        /// read while not syncing copies the record's subtitle into the property, and later reads
        /// go to the record when syncing.
        /// </summary>
        public System.String Subtitle
        {
            get
            {
                DispatcherOperationCallback caller = delegate(Object x)
                {
                    // With SyncSubtitle false, IsSubtitleSyncing stays false, so every read
                    // repeats the copy into SubtitleProperty.
                    if (IsEntityBacked == true && IsSubtitleSyncing == false)
                    {
                        entity.IsDeferred = true;
                        if (entity.Subtitle != null)
                        {
                            System.String s1 = entity.Subtitle;
                            IsSubtitleSyncing = SyncSubtitle;
                            SetValue(SubtitleProperty, s1);
                            entity.IsDeferred = false;
                            return s1;
                        }
                        else
                        {
                            entity.IsDeferred = false;
                            IsSubtitleSyncing = SyncSubtitle;
                            return null;
                        }
                    }
                    else if (IsEntityBacked == true && entity != null)
                    {
							return entity.Subtitle;
                    }
                    return (String)GetValue(SubtitleProperty);
                };
                if (Dispatcher.CheckAccess())
                {
                    return (String)caller(null);
                }
                else
                {
                    return (String)Dispatcher.Invoke(DispatcherPriority.Background, caller, null);
                }

            }
            // Needs an attached record. A changed value raises PendingUpdate and SavePending.
            // IsSubtitleSyncing is set even when the value is the same.
            set
            {
				SendOrPostCallback setter = delegate(Object v)
                {
                    if (entity.Subtitle != value)
                    {
                        entity.Subtitle = value;
                        PendingUpdate = true;
                        StoreItem.SavePending = true;
                    }
                    IsSubtitleSyncing = true;
                };
                if (Dispatcher.CheckAccess())
                {
                    setter(value);
                }
                else
                {
                    Dispatcher.Invoke(DispatcherPriority.Background, setter, value);
                }

            }
        }

        /// <summary>
        /// The same rule as TitleProperty's callback: it returns with no record, or with
        /// SyncSubtitle off on an entity-backed item. Otherwise it writes the new value into the
        /// record under IsDeferred.
        /// </summary>
        public static readonly DependencyProperty SubtitleProperty = DependencyProperty.Register("__423359324", typeof(String), typeof(StoreItem), new UIPropertyMetadata((String)null, (d, e) =>
        {
            StoreItem item = (d as StoreItem);
            if (item.SyncSubtitle == false && item.IsEntityBacked || item.Record3 == null)
            {
                return;
            }
            item.Record3.IsDeferred = true;
            item.Subtitle = (System.String)e.NewValue;
            item.Record3.IsDeferred = false;
        }));

        /// <summary>
        /// Decides which branch the Subtitle getter takes, set by the Subtitle setter and by the
        /// getter's copy branch.
        /// </summary>
        public System.Boolean IsSubtitleSyncing
        {
            get
            {
                return isSubtitleSyncing;
            }
            set
            {
                isSubtitleSyncing = value;
            }
        }

        /// <summary>
        /// Stored on the record. It reads false with no record, and a write with no record is
        /// dropped.
        /// </summary>
        public System.Boolean SyncSubtitle
        {
            get
            {
                return entity == null ? false : entity.SyncSubtitle;
            }
            set
            {
                if (entity != null)
                {
                    entity.SyncSubtitle = value;
                }
            }
        }

        private bool isSubtitleSyncing = false;

        /// <summary>
        /// Reset by each executable-list worker and set by EndLoadExecutableList. A waiting worker
        /// checks it under the lock to reuse a load that has already finished.
        /// </summary>
        private bool executableLoadCompleted = false;

        /// Вспомогательные поля данных для выполнения их своиства 'Get' и 'Set' аксессоров
        private bool handlerLoadCompleted = false;
                
        /// <summary>
        /// The cached value behind Proxy, refreshed whenever its entity is stale.
        /// </summary>
        private FileChangeRecord proxy = null;

        /// <summary>
        /// A cached FileChangeRecord for this item's label, looked up again once the cached one
        /// goes stale.
        /// </summary>
        public FileChangeRecord Proxy
        {
            get
            {
                // The cached proxy is reused until its own entity reports IsStale.
                if (proxy != null && proxy.Entity.IsStale == false)
                {
                    return proxy;
                }
                // Looked up by Label, which may marshal to the dispatcher. A miss caches and
                // returns whatever FindItem2 gives back for that label.
                proxy = FileSystemSyncView.FileApplier.FindItem2(Label);
                return proxy;
            }
            set
            {
                // The value is linked into the record only while not initialized. The value must
                // be non-null. An entity that is not an ApplicationRecordAlt is stored on the
                // record as null.
                if (FileSystemSyncView.IsInitialized == false)
                {
                    (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).Proxy = value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt;
                }
                proxy = value;
            }
        }

        /// Указатель на Dispatcher с которого можно обращаться к объекту
        private System.Windows.Threading.Dispatcher loadDispatcher = null;

        /// <summary>
        /// Reads Proxy, which may trigger its lookup.
        /// </summary>
        public IDocumentEntity[] Children
        {
            get
            {
                // ExtraChildren returns null here, so the result is a one-element array holding
                // Proxy.
                if (ExtraChildren == null || ExtraChildren.Length == 0)
                {
                    return new IDocumentEntity[] { Proxy };
                }
                else
                {
                    IDocumentEntity[] own = new IDocumentEntity[] { Proxy };
                    // Union drops duplicates, so a Proxy also found in ExtraChildren appears once.
                    return own.Union(ExtraChildren).ToArray();
                }
            }
        }

        /// Вспомогательные поля данных для выполнения их своиства 'Get' и 'Set' аксессоров
        private FileListPanel dataProcList = null;

        /// <summary>
        /// Built on first read through EnsureDataProcList, using the page's sizes or the defaults.
        /// </summary>
        public FileListPanel DataProcList
        {
            get
            {
                if (dataProcList == null) EnsureDataProcList();
                return dataProcList;
            }
            // Only null is accepted, which drops the cache so the next read rebuilds the list. Any
            // other value is ignored.
            set
            {
                if (value == null) dataProcList = null;
            }
        }

        /// <summary>
        /// A null kinds array acts on all three lists. Each chosen list has its cache dropped and
        /// its record flag reset, so the next read rebuilds it. Value10 selects the data-proc list,
        /// Value29 the executable list and Value72 the handler list.
        /// </summary>
        public void Save(RecordKind[] kinds = null)
        {
            if (kinds == null || kinds.Contains(RecordKind.Value10))
            {
                dataProcList = null;
                if (FileSystemSyncView.IsInitialized == false)
                {
                    (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).IsDataProcListLoaded = false;
                }
            }
            if (kinds == null || kinds.Contains(RecordKind.Value29))
            {
                executableList = null;
                if (FileSystemSyncView.IsInitialized == false)
                {
                    (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).IsExecutableListLoaded = false;
                }
            }
            if (kinds == null || kinds.Contains(RecordKind.Value72))
            {
                // For the handler list the record flag is NeedsFileReload set to true, the
                // opposite sense of the loaded flags set false for the other two.
                handlerList = null;
                if (FileSystemSyncView.IsInitialized == false)
                {
                    (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).NeedsFileReload = true;
                }
            }
        }

        /// <summary>
        /// Drops all three caches like Save with null. While not initialized, it also empties the
        /// record's data-proc and executable collections, but only flags the handler list for
        /// reload.
        /// </summary>
        public void Discard()
        {
            dataProcList = null;
            if (FileSystemSyncView.IsInitialized == false)
            {
                (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).IsDataProcListLoaded = false;
                (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).DataProcList.Clear();
            }
            executableList = null;
            if (FileSystemSyncView.IsInitialized == false)
            {
                (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).IsExecutableListLoaded = false;
                (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).ExecutableList.Clear();
            }
            handlerList = null;
            if (FileSystemSyncView.IsInitialized == false)
            {
                (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).NeedsFileReload = true;
            }
        }

        /// <summary>
        /// Uses the page's CurrentPageIndex2 as pageSize and CurrentPageIndex as maxCount when the
        /// item sits on a page. Otherwise it passes 20 and 50.
        /// </summary>
        public void EnsureDataProcList()
        {
            if (page != null && page.Document != null)
            {
                // Получить данные происходит на основании параметров page
                EnsureDataProcList(page.Document.CurrentPageIndex2, page.Document.CurrentPageIndex, false);
            }
            else
            {
                // Получить данные происходит как обычный объект
                EnsureDataProcList(20, 50, false);
            }
        }

        /// <summary>
        /// Builds or reconfigures the data-proc list. It does not reload it, unlike
        /// EnsureHandlerList.
        /// </summary>
        public void EnsureDataProcList
        (
            Int32 pageSize,
            Int32 maxCount,
            Boolean Refresh
        )
        {
            // Without Refresh, an existing list is kept as it is, even if the sizes differ.
            if (Refresh == false && dataProcList != null)
            {
                return;
            }

            // With Refresh, an existing list is reconfigured rather than replaced. Callers that
            // want a new list set the field to null first, as Select does.
            if (dataProcList == null)
            {
                dataProcList = new FileListPanel();
            }
            // pageSize goes into both fields. For example, pageSize 20 sets MinPageSpan and
            // PagePadding to 20.
            if (dataProcList.MinPageSpan != pageSize)
            {
                dataProcList.MinPageSpan = pageSize;
                dataProcList.PagePadding = pageSize;
            }
            if (dataProcList.CurrentPageIndex != maxCount)
            {
                dataProcList.CurrentPageIndex = maxCount;
            }
            // The list is tied to the record's collection only while not initialized. Otherwise it
            // stays without source items.
            if (FileSystemSyncView.IsInitialized == false)
            {
                if (Refresh)
                {
                    (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).IsDataProcListLoaded = false;
                }
                dataProcList.SecondaryItems = (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).DataProcList;
            }
        }

        /// <summary>
        /// Picks the sizes the same way as EnsureDataProcList(): the page's values, or 20 and 50.
        /// </summary>
        public IAsyncResult BeginLoadDataProcList(Dispatcher targetDispatcher, AsyncCallback callback, object asyncState)
        {
            if (page != null && page.Document != null)
            {
                // Получить данные происходит на основании параметров page
                return BeginLoadDataProcList(page.Document.CurrentPageIndex2, page.Document.CurrentPageIndex, false, targetDispatcher, callback, asyncState);
            }
            else
            {
                // Получить данные происходит как обычный объект
                return BeginLoadDataProcList(20, 50, false, targetDispatcher, callback, asyncState);
            }
        }

        /// <summary>
        /// Loads the data-proc list on a worker. When the work is done, EndLoadDataProcList runs on
        /// targetDispatcher and then invokes callback.
        /// </summary>
        public IAsyncResult BeginLoadDataProcList
        (
            Int32 pageSize,
            Int32 maxCount,
            Boolean Refresh,
            Dispatcher targetDispatcher,
            AsyncCallback callback,
            object asyncState
        )
        {
            // With a cached list and no Refresh, callback runs at once on the calling thread with
            // a completed result carrying asyncState, and null is returned. Callers must accept a
            // null IAsyncResult.
            if (Refresh == false && dataProcList != null)
            {
                if (callback != null)
                {
                    CompletedAsyncResult ar = new CompletedAsyncResult();
                    ar.AsyncState = asyncState;
                    callback(ar);
                }
                return null;
            }
            // One field shared by all three loads, so the latest Begin call decides the thread the
            // next End step marshals to.
            loadDispatcher = targetDispatcher;
            bool dataProcListSkipped = false;
            // Runs on a thread-pool thread through the delegate's BeginInvoke.
            Action d = delegate()
            {
                dataProcLoadCompleted = false;
                // Locking on the item serializes this load with the executable and handler loads
                // of the same item.
                lock (this)
                {
                    // True only if an End step ran between this worker's reset and its entry into
                    // the lock. This happens when a worker waiting behind another load finds that
                    // load already finished. It then reuses that result and calls End itself,
                    // setting the skip flag.
                    if (dataProcLoadCompleted)
                    {
                        CompletedAsyncResult ar = new CompletedAsyncResult();
                        ar.AsyncState = asyncState;
                        dataProcListSkipped = true;
                        EndLoadDataProcList(ar, callback);
                        return;
                    }
                    // The list is created on targetDispatcher through a synchronous Invoke at Send
                    // priority, so that thread owns it. The rest of the setup runs on the worker
                    // under the lock.
                    targetDispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
                    {
                        dataProcList = new FileListPanel();
                    }));
                    if (dataProcList.MinPageSpan != pageSize)
                    {
                        dataProcList.MinPageSpan = pageSize;
                        dataProcList.PagePadding = pageSize;
                    }
                    if (dataProcList.CurrentPageIndex != maxCount)
                    {
                        dataProcList.CurrentPageIndex = maxCount;
                    }
                    if (FileSystemSyncView.IsInitialized == false)
                    {
                        if (Refresh)
                        {
                            (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).IsDataProcListLoaded = false;
                        }
                        dataProcList.SecondaryItems = (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).DataProcList;
                    }
                }
            };
            // The skip flag stops a second End call when the worker already called End itself.
            AsyncCallback completed = delegate(IAsyncResult ar)
            {
                if (!dataProcListSkipped) EndLoadDataProcList(ar, callback);
            };
            return d.BeginInvoke(completed, asyncState);
        }

        /// Вспомогательные поля данных для выполнения их своиства 'Get' и 'Set' аксессоров
        private Boolean dataProcLoadCompleted = false;
        
        /// <summary>
        /// Marks the load done. It re-enters itself on loadDispatcher when called from another
        /// thread, then reloads the list and invokes callback on that thread. loadDispatcher must
        /// have been set by a Begin call.
        /// </summary>
        public void EndLoadDataProcList(IAsyncResult result, AsyncCallback callback)
        {
            dataProcLoadCompleted = true;
            if (loadDispatcher.CheckAccess() == false)
            {
                loadDispatcher.Invoke(new AsyncInvoker(EndLoadDataProcList), new object[] { result, callback });
                return;
            }
            dataProcList.Reload();
            if (callback != null)
			{
				callback(result);
			}
        }

        /// Вспомогательные поля данных для выполнения их своиства 'Get' и 'Set' аксессоров
        private ItemStatus executableList = null;

        /// <summary>
        /// Built on first read through EnsureExecutableList.
        /// </summary>
        public ItemStatus ExecutableList
        {
            get
            {
                if (executableList == null) EnsureExecutableList();
				return executableList;
            }
            // Only null is accepted, which drops the cache. Any other value is ignored.
            set
            {
                if (value == null) executableList = null;
            }
        }

        /// <summary>
        /// The page's sizes when on a page, otherwise 20 and 50, as for the data-proc list.
        /// </summary>
        public void EnsureExecutableList()
        {
            if (page != null && page.Document != null)
            {
                // Получить данные происходит на основании параметров page
                EnsureExecutableList(page.Document.CurrentPageIndex2, page.Document.CurrentPageIndex, false);
            }
            else
            {
                // Получить данные происходит как обычный объект
                EnsureExecutableList(20, 50, false);
            }
        }

        /// <summary>
        /// The same build-or-reconfigure rules as EnsureDataProcList, using PageWindow, PageStep
        /// and CurrentRecords. It does not reload the list.
        /// </summary>
        public void EnsureExecutableList
        (
            Int32 pageSize,
            Int32 maxCount,
            Boolean Refresh
        )
        {
            if (Refresh == false && executableList != null)
            {
                return;
            }

            if (executableList == null)
            {
                executableList = new ItemStatus();
            }
            // pageSize goes into both PageWindow and PageStep.
            if (executableList.PageWindow != pageSize)
            {
                executableList.PageWindow = pageSize;
                executableList.PageStep = pageSize;
            }
            if (executableList.CurrentPageIndex != maxCount)
            {
                executableList.CurrentPageIndex = maxCount;
            }
            // While not initialized, Refresh clears the record's IsExecutableListLoaded, and the
            // list takes the record's ExecutableList as its records.
            if (FileSystemSyncView.IsInitialized == false)
            {
                if (Refresh)
                {
                    (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).IsExecutableListLoaded = false;
                }
                executableList.CurrentRecords = (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).ExecutableList;
            }
        }

        /// <summary>
        /// Chooses sizes like BeginLoadDataProcList and hands off to the full overload.
        /// </summary>
        public IAsyncResult BeginLoadExecutableList(Dispatcher targetDispatcher, AsyncCallback callback, object asyncState)
        {
            if (page != null && page.Document != null)
            {
                // Получить данные происходит на основании параметров page
                return BeginLoadExecutableList(page.Document.CurrentPageIndex2, page.Document.CurrentPageIndex, false, targetDispatcher, callback, asyncState);
            }
            else
            {
                // Получить данные происходит как обычный объект
                return BeginLoadExecutableList(20, 50, false, targetDispatcher, callback, asyncState);
            }
        }

        /// <summary>
        /// The same flow as BeginLoadDataProcList for the executable list. It shares loadDispatcher
        /// and the lock on this item with the other two loads.
        /// </summary>
        public IAsyncResult BeginLoadExecutableList
        (
            Int32 pageSize,
            Int32 maxCount,
            Boolean Refresh,
            Dispatcher targetDispatcher,
            AsyncCallback callback,
            object asyncState
        )
        {
            // A cached list with no Refresh completes at once on the calling thread and returns
            // null.
            if (Refresh == false && executableList != null)
            {
                if (callback != null)
                {
                    CompletedAsyncResult ar = new CompletedAsyncResult();
                    ar.AsyncState = asyncState;
                    callback(ar);
                }
                return null;
            }
            loadDispatcher = targetDispatcher;
            bool executableListSkipped = false;
            Action d = delegate()
            {
                executableLoadCompleted = false;
                lock (this)
                {
                    // Set only if an End step ran while this worker waited for the lock. The
                    // worker then reuses that result instead of rebuilding.
                    if (executableLoadCompleted)
                    {
                        CompletedAsyncResult ar = new CompletedAsyncResult();
                        ar.AsyncState = asyncState;
                        executableListSkipped = true;
                        EndLoadExecutableList(ar, callback);
                        return;
                    }
                    // Created on targetDispatcher so that thread owns the new list.
                    targetDispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
                    {
                        executableList = new ItemStatus();
                    }));
                    if (executableList.PageWindow != pageSize)
                    {
                        executableList.PageWindow = pageSize;
                        executableList.PageStep = pageSize;
                    }
                    if (executableList.CurrentPageIndex != maxCount)
                    {
                        executableList.CurrentPageIndex = maxCount;
                    }
                    if (FileSystemSyncView.IsInitialized == false)
                    {
                        if (Refresh)
                        {
                            (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).IsExecutableListLoaded = false;
                        }
                        executableList.CurrentRecords = (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).ExecutableList;
                    }
                }
            };
            AsyncCallback completed = delegate(IAsyncResult ar)
            {
                if (!executableListSkipped) EndLoadExecutableList(ar, callback);
            };
            return d.BeginInvoke(completed, asyncState);
        }
        
        /// <summary>
        /// Marshals to loadDispatcher if needed, then reloads the executable list and invokes
        /// callback there.
        /// </summary>
        public void EndLoadExecutableList(IAsyncResult result, AsyncCallback callback)
        {
            executableLoadCompleted = true;
            if (loadDispatcher.CheckAccess() == false)
            {
                loadDispatcher.Invoke(new AsyncInvoker(EndLoadExecutableList), new object[] { result, callback });
                return;
            }
            executableList.Reload();
            if (callback != null)
			{
				callback(result);
			}
        }

        /// Вспомогательные поля данных для выполнения их своиства 'Get' и 'Set' аксессоров
        private ShellDataQuery handlerList = null;

        /// <summary>
        /// Built on first read through EnsureHandlerList, which also reloads it.
        /// </summary>
        public ShellDataQuery HandlerList
        {
            get
            {
                if (handlerList == null) EnsureHandlerList();
				return handlerList;
            }
            // Only null is accepted, which drops the cache. Any other value is ignored.
            set
            {
                if (value == null) handlerList = null;
            }
        }

        /// <summary>
        /// The page's sizes when on a page, otherwise 20 and 50.
        /// </summary>
        public void EnsureHandlerList()
        {
            if (page != null && page.Document != null)
            {
                // Получить данные происходит на основании параметров page
                EnsureHandlerList(page.Document.CurrentPageIndex2, page.Document.CurrentPageIndex, false);
            }
            else
            {
                // Получить данные происходит как обычный объект
                EnsureHandlerList(20, 50, false);
            }
        }

        /// <summary>
        /// The same build-or-reconfigure rules as EnsureDataProcList, except that it ends with a
        /// reload.
        /// </summary>
        public void EnsureHandlerList
        (
            Int32 pageSize,
            Int32 maxCount,
            Boolean Refresh
        )
        {
            if (Refresh == false && handlerList != null)
            {
                return;
            }

            if (handlerList == null)
            {
                handlerList = new ShellDataQuery();
            }
            if (handlerList.MinPageSpan != pageSize)
            {
                handlerList.MinPageSpan = pageSize;
                handlerList.PagePadding = pageSize;
            }
            if (handlerList.CurrentPageIndex != maxCount)
            {
                handlerList.CurrentPageIndex = maxCount;
            }
            if (FileSystemSyncView.IsInitialized == false)
            {
                // For this list a refresh sets NeedsFileReload to true rather than clearing a
                // loaded flag.
                if (Refresh)
                {
                    (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).NeedsFileReload = true;
                }
                handlerList.SecondaryItems = (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).HandlerList;
            }
            // Unlike the other two Ensure methods, this reloads the list on every call that gets
            // past the early return.
            handlerList.Reload();
        }

        /// <summary>
        /// Chooses sizes like the other parameterless BeginLoad methods.
        /// </summary>
        public IAsyncResult BeginLoadHandlerList(Dispatcher targetDispatcher, AsyncCallback callback, object asyncState)
        {
            if (page != null && page.Document != null)
            {
                // Получить данные происходит на основании параметров page
                return BeginLoadHandlerList(page.Document.CurrentPageIndex2, page.Document.CurrentPageIndex, false, targetDispatcher, callback, asyncState);
            }
            else
            {
                // Получить данные происходит как обычный объект
                return BeginLoadHandlerList(20, 50, false, targetDispatcher, callback, asyncState);
            }
        }

        /// <summary>
        /// The same flow as BeginLoadDataProcList for the handler list. The reload happens in
        /// EndLoadHandlerList on loadDispatcher.
        /// </summary>
        public IAsyncResult BeginLoadHandlerList
        (
            Int32 pageSize,
            Int32 maxCount,
            Boolean Refresh,
            Dispatcher targetDispatcher,
            AsyncCallback callback,
            object asyncState
        )
        {
            // A cached list with no Refresh completes at once on the calling thread and returns
            // null.
            if (Refresh == false && handlerList != null)
            {
                if (callback != null)
                {
                    CompletedAsyncResult ar = new CompletedAsyncResult();
                    ar.AsyncState = asyncState;
                    callback(ar);
                }
                return null;
            }
            loadDispatcher = targetDispatcher;
            bool handlerListSkipped = false;
            Action d = delegate()
            {
                handlerLoadCompleted = false;
                lock (this)
                {
                    // Set only when an End step ran while this worker waited for the lock.
                    if (handlerLoadCompleted)
                    {
                        CompletedAsyncResult ar = new CompletedAsyncResult();
                        ar.AsyncState = asyncState;
                        handlerListSkipped = true;
                        EndLoadHandlerList(ar, callback);
                        return;
                    }
                    targetDispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
                    {
                        handlerList = new ShellDataQuery();
                    }));
                    if (handlerList.MinPageSpan != pageSize)
                    {
                        handlerList.MinPageSpan = pageSize;
                        handlerList.PagePadding = pageSize;
                    }
                    if (handlerList.CurrentPageIndex != maxCount)
                    {
                        handlerList.CurrentPageIndex = maxCount;
                    }
                    if (FileSystemSyncView.IsInitialized == false)
                    {
                        if (Refresh)
                        {
                            (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).NeedsFileReload = true;
                        }
                        handlerList.SecondaryItems = (Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2).HandlerList;
                    }
                }
            };
            AsyncCallback completed = delegate(IAsyncResult ar)
            {
                if (!handlerListSkipped) EndLoadHandlerList(ar, callback);
            };
            return d.BeginInvoke(completed, asyncState);
        }
        
        /// <summary>
        /// Marshals to loadDispatcher if needed, then reloads the handler list and invokes callback
        /// there.
        /// </summary>
        public void EndLoadHandlerList(IAsyncResult result, AsyncCallback callback)
        {
            handlerLoadCompleted = true;
            if (loadDispatcher.CheckAccess() == false)
            {
                loadDispatcher.Invoke(new AsyncInvoker(EndLoadHandlerList), new object[] { result, callback });
                return;
            }
            handlerList.Reload();
            if (callback != null)
			{
				callback(result);
			}
        }

        /// Возвращает список зависимых объектов для текущего объекта 
        protected IDocumentEntity[] ExtraChildren
        {
            // Returns null, so Children holds Proxy alone.
            get
            {
                return null;
            }
        }

        /// <summary>
        /// A constant true.
        /// </summary>
        public bool IsReadOnly2
        {
            get
            {
                return true;
            }
        }

        /// Возвращает список зависимых объектов для текущего объекта 
        public IDocumentEntity[] Siblings
        {
            // Reads the three list getters, so any list not yet loaded is built here
            // synchronously. Documents come in this order: data-proc, executable, handler.
            get
            {
                IPagedDocument[] lists = new IPagedDocument[] { DataProcList, ExecutableList };
                List<IDocumentEntity> p = new List<IDocumentEntity>();
                foreach (IPagedDocument list in lists) p.AddRange(list.GetDocuments());
                p.AddRange(HandlerList.GetDocuments());
                return p.ToArray();
            }
        }

        /// Описание всех страниц объекта
        private PageHost[] filters = null;
        /// Описание всех страниц объекта
        public PageHost[] Filters
        {
            get
            {

                // Built on first read and then reused until the setter is given null.
                if (filters == null)
                {

                    List<PageHost> hosts = new List<PageHost>();
                    // Uses FileSystemSyncView.ViewFactory when one is set, otherwise a plain
                    // PageHost.
                    PageHost host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
                    host.Kind = RecordKind.Value10;
                    host.GroupKind = RecordKind.Value10;
                    // These three names are the filterName keys that Select, Search, Resolve and
                    // the other lookups switch on.
                    host.Name = "DataProcApplications";
                    host.IsLoaded = false;
					hosts.Add(host);
                    host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
                    host.Kind = RecordKind.Value29;
                    host.GroupKind = RecordKind.Value29;
                    host.Name = "FileExecutableHandlers";
                    host.IsLoaded = false;
					hosts.Add(host);
                    host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
                    host.Kind = RecordKind.Value72;
                    // The third host has Kind Value72 but GroupKind Value10, so it groups with the
                    // first host.
                    host.GroupKind = RecordKind.Value10;
                    host.Name = "FileHandlers";
                    host.IsLoaded = false;
					hosts.Add(host);
                    filters = hosts.ToArray();
                }
                return filters;
            }
            // Only null is accepted, forcing a rebuild. Any other value is ignored.
            set
            {
                if (value == null) filters = null;
            }
        }

        /// <summary>
        /// Loads one list and returns its documents. An unknown filterName gives an empty array.
        /// </summary>
        public IDocumentEntity[] Select(PageHost host, string filterName, bool Refresh)
        {
            switch (filterName)
            {
                case "DataProcApplications":
                    {
                        // Only the data-proc and executable cases wrap their work in
                        // SubscribeDataEvents and UnsubscribeDataEvents; the handler case does
                        // neither.
                        if (page != null) page.Document.SubscribeDataEvents(); // Снять замок обновлений
                        // Dropping the cache first makes the Ensure call build a new list instead
                        // of reconfiguring the old one.
                        if (Refresh) dataProcList = null;
                        // host is read for PageSize and MaxCount here, so it must be non-null.
                        EnsureDataProcList(host.PageSize, host.MaxCount, Refresh);
                        if (host != null) host.Source = DataProcList;
						IDocumentEntity[] p = DataProcList.GetDocuments();
                        if (page != null) page.Document.UnsubscribeDataEvents(); // Поставить замок обновлений
                        return p;
                    }
                case "FileExecutableHandlers":
                    {
                        if (page != null) page.Document.SubscribeDataEvents(); // Снять замок обновлений
                        if (Refresh) executableList = null;
                        EnsureExecutableList(host.PageSize, host.MaxCount, Refresh);
                        if (host != null) host.Source = ExecutableList;
						IDocumentEntity[] p = ExecutableList.GetDocuments();
                        if (page != null) page.Document.UnsubscribeDataEvents(); // Поставить замок обновлений
                        return p;
                    }
                case "FileHandlers":
                    {
                        // Goes through the HandlerList setter, which has the same effect as
                        // clearing the field.
                        if (Refresh) HandlerList = null;
                        EnsureHandlerList(host.PageSize, host.MaxCount, Refresh);
                        if (host != null) host.Source = HandlerList;
                        return HandlerList.GetDocuments();
                    }
            }
            return new IDocumentEntity[0];
        }

        /// <summary>
        /// The asynchronous form of Select. It returns the load's IAsyncResult, null when the
        /// cached list completes at once, and null for an unknown filterName.
        /// </summary>
        public IAsyncResult BeginSelect
        (
            PageHost host,
            string filterName,
            bool Refresh,
            Dispatcher targetDispatcher,
            AsyncCallback callback,
            object asyncState
        )
        {
            switch (filterName)
            {
                case "DataProcApplications": 
                    {
                        // SubscribeDataEvents is called here without the matching
                        // UnsubscribeDataEvents. Collect, Lookup and Find make that call once the
                        // loaded list is read.
                        if (page != null) page.Document.SubscribeDataEvents(); // Снять замок обновлений
                        if (Refresh) dataProcList = null;
                        return BeginLoadDataProcList(host.PageSize, host.MaxCount, Refresh, targetDispatcher, callback, asyncState);
                    }
                case "FileExecutableHandlers": 
                    {
                        if (page != null) page.Document.SubscribeDataEvents(); // Снять замок обновлений
                        if (Refresh) executableList = null;
                        return BeginLoadExecutableList(host.PageSize, host.MaxCount, Refresh, targetDispatcher, callback, asyncState);
                    }
                case "FileHandlers": 
                    {
                        if (Refresh) HandlerList = null;
                        return BeginLoadHandlerList(host.PageSize, host.MaxCount, Refresh, targetDispatcher, callback, asyncState);
                    }
            }
            return null;
        }

        /// <summary>
        /// Reads a list after BeginSelect has loaded it. Refresh is ignored. A list that is not
        /// loaded yet is built synchronously by its getter.
        /// </summary>
        public IDocumentEntity[] Collect(PageHost host, string filterName, bool Refresh)
        {
            switch (filterName)
            {
                case "DataProcApplications":
                    {
                        if (host != null) host.Source = DataProcList;
						IDocumentEntity[] p = DataProcList.GetDocuments();
                        // The UnsubscribeDataEvents that closes the SubscribeDataEvents made in
                        // BeginSelect.
                        if (page != null) page.Document.UnsubscribeDataEvents(); // Поставить замок обновлений
                        return p;
                    }
                case "FileExecutableHandlers":
                    {
                        if (host != null) host.Source = ExecutableList;
						IDocumentEntity[] p = ExecutableList.GetDocuments();
                        if (page != null) page.Document.UnsubscribeDataEvents(); // Поставить замок обновлений
                        return p;
                    }
                case "FileHandlers":
                    {
                        if (host != null) host.Source = HandlerList;
                        return HandlerList.GetDocuments();
                    }
            }
            return new IDocumentEntity[0];
        }

        /// <summary>
        /// Like Select, but returns every page of the list through GetAllPages.
        /// </summary>
        public IPageSource[] Search(PageHost host, string filterName, bool Refresh)
        {
            switch (filterName)
            {
                case "DataProcApplications":
                    {
                        if (page != null) page.Document.SubscribeDataEvents(); // Снять замок обновлений
                        if (Refresh) dataProcList = null;
                        EnsureDataProcList(host.PageSize, host.MaxCount, Refresh);
                        if (host != null) host.Source = DataProcList;
                        IPageSource[] p = DataProcList.GetAllPages();
                        if (page != null) page.Document.UnsubscribeDataEvents(); // Поставить замок обновлений
                        return p;
                    }
                case "FileExecutableHandlers":
                    {
                        if (page != null) page.Document.SubscribeDataEvents(); // Снять замок обновлений
                        if (Refresh) executableList = null;
                        EnsureExecutableList(host.PageSize, host.MaxCount, Refresh);
                        if (host != null) host.Source = ExecutableList;
                        IPageSource[] p = ExecutableList.GetAllPages();
                        if (page != null) page.Document.UnsubscribeDataEvents(); // Поставить замок обновлений
                        return p;
                    }
                case "FileHandlers":
                    {
                        if (Refresh) HandlerList = null;
                        EnsureHandlerList(host.PageSize, host.MaxCount, Refresh);
                        if (host != null) host.Source = HandlerList;
                        return HandlerList.GetAllPages();
                    }
            }
            return new IPageSource[0];
        }

        /// <summary>
        /// The asynchronous form of Search. Lookup reads the result and makes the closing
        /// UnsubscribeDataEvents call.
        /// </summary>
        public IAsyncResult BeginSearch
        (
            PageHost host,
            string filterName,
            bool Refresh,
            Dispatcher targetDispatcher,
            AsyncCallback callback,
            object asyncState
        )
        {
            switch (filterName)
            {
                case "DataProcApplications": 
                    {
                        if (page != null) page.Document.SubscribeDataEvents(); // Снять замок обновлений
                        if (Refresh) dataProcList = null;
                        return BeginLoadDataProcList(host.PageSize, host.MaxCount, Refresh, targetDispatcher, callback, asyncState);
                    }
                case "FileExecutableHandlers": 
                    {
                        if (page != null) page.Document.SubscribeDataEvents(); // Снять замок обновлений
                        if (Refresh) executableList = null;
                        return BeginLoadExecutableList(host.PageSize, host.MaxCount, Refresh, targetDispatcher, callback, asyncState);
                    }
                case "FileHandlers": 
                    {
                        if (Refresh) HandlerList = null;
                        return BeginLoadHandlerList(host.PageSize, host.MaxCount, Refresh, targetDispatcher, callback, asyncState);
                    }
            }
            return null;
        }

        /// <summary>
        /// Reads all pages of a list that BeginSearch has loaded. Refresh is ignored.
        /// </summary>
        public IPageSource[] Lookup(PageHost host, string filterName, bool Refresh)
        {
            switch (filterName)
            {
                case "DataProcApplications":
                    {
                        if (host != null) host.Source = DataProcList;
                        IPageSource[] p = DataProcList.GetAllPages();
                        if (page != null) page.Document.UnsubscribeDataEvents(); // Поставить замок обновлений
                        return p;
                    }
                case "FileExecutableHandlers":
                    {
                        if (host != null) host.Source = ExecutableList;
                        IPageSource[] p = ExecutableList.GetAllPages();
                        if (page != null) page.Document.UnsubscribeDataEvents(); // Поставить замок обновлений
                        return p;
                    }
                case "FileHandlers":
                    {
                        if (host != null) host.Source = HandlerList;
                        return HandlerList.GetAllPages();
                    }
            }
            return new IPageSource[0];
        }

        /// <summary>
        /// Like Select, but returns only the visible pages through GetVisiblePages.
        /// </summary>
        public IPageSource[] Resolve(PageHost host, string filterName, bool Refresh)
        {
            switch (filterName)
            {
                case "DataProcApplications":
                    {
                        if (page != null) page.Document.SubscribeDataEvents(); // Снять замок обновлений
                        if (Refresh) dataProcList = null;
                        EnsureDataProcList(host.PageSize, host.MaxCount, Refresh);
                        if (host != null) host.Source = DataProcList;
                        IPageSource[] p = DataProcList.GetVisiblePages();
                        if (page != null) page.Document.UnsubscribeDataEvents(); // Поставить замок обновлений
                        return p;
                    }
                case "FileExecutableHandlers":
                    {
                        if (page != null) page.Document.SubscribeDataEvents(); // Снять замок обновлений
                        if (Refresh) executableList = null;
                        EnsureExecutableList(host.PageSize, host.MaxCount, Refresh);
                        if (host != null) host.Source = ExecutableList;
                        IPageSource[] p = ExecutableList.GetVisiblePages();
                        if (page != null) page.Document.UnsubscribeDataEvents(); // Поставить замок обновлений
                        return p;
                    }
                case "FileHandlers":
                    {
                        if (Refresh) HandlerList = null;
                        EnsureHandlerList(host.PageSize, host.MaxCount, Refresh);
                        if (host != null) host.Source = HandlerList;
                        return HandlerList.GetVisiblePages();
                    }
            }
            return new IPageSource[0];
        }

        /// <summary>
        /// The asynchronous form of Resolve. Find reads the result and makes the closing
        /// UnsubscribeDataEvents call.
        /// </summary>
        public IAsyncResult BeginResolve
        (
            PageHost host,
            string filterName,
            bool Refresh,
            Dispatcher targetDispatcher,
            AsyncCallback callback,
            object asyncState
        )
        {
            switch (filterName)
            {
                case "DataProcApplications": 
                    {
                        if (page != null) page.Document.SubscribeDataEvents(); // Снять замок обновлений
                        if (Refresh) dataProcList = null;
                        return BeginLoadDataProcList(host.PageSize, host.MaxCount, Refresh, targetDispatcher, callback, asyncState);
                    }
                case "FileExecutableHandlers": 
                    {
                        if (page != null) page.Document.SubscribeDataEvents(); // Снять замок обновлений
                        if (Refresh) executableList = null;
                        return BeginLoadExecutableList(host.PageSize, host.MaxCount, Refresh, targetDispatcher, callback, asyncState);
                    }
                case "FileHandlers": 
                    {
                        if (Refresh) HandlerList = null;
                        return BeginLoadHandlerList(host.PageSize, host.MaxCount, Refresh, targetDispatcher, callback, asyncState);
                    }
            }
            return null;
        }

        /// <summary>
        /// Reads the visible pages of a list that BeginResolve has loaded. Refresh is ignored.
        /// </summary>
        public IPageSource[] Find(PageHost host, string filterName, bool Refresh)
        {
            switch (filterName)
            {
                case "DataProcApplications":
                    {
                        if (host != null) host.Source = DataProcList;
                        IPageSource[] p = DataProcList.GetVisiblePages();
                        if (page != null) page.Document.UnsubscribeDataEvents(); // Поставить замок обновлений
                        return p;
                    }
                case "FileExecutableHandlers":
                    {
                        if (host != null) host.Source = ExecutableList;
                        IPageSource[] p = ExecutableList.GetVisiblePages();
                        if (page != null) page.Document.UnsubscribeDataEvents(); // Поставить замок обновлений
                        return p;
                    }
                case "FileHandlers":
                    {
                        if (host != null) host.Source = HandlerList;
                        return HandlerList.GetVisiblePages();
                    }
            }
            return new IPageSource[0];
        }

        /// <summary>
        /// Moves a list's page window forward by one span and returns its pages. An empty array
        /// means the list cannot move or the name is unknown; null means the shift reported
        /// failure.
        /// </summary>
        public IPageSource[] FindByName(string filterName)
        {
            bool f;
            switch (filterName)
            {
                case "DataProcApplications":
                    {
                        List<IPageSource> p = new List<IPageSource>();
                        // break leaves the switch, so the method returns the empty array at the
                        // end.
                        if (DataProcList.CanUndo == false) break;

                        // Moves by one span. For example, MinPageSpan 20 shifts the window by +20.
                        DataProcList.ShiftWindowSynchronized(DataProcList.MinPageSpan, out f);
                        if (f == false) return null;

                        // The foreach casts each element to SortableItemView, so an element of
                        // another type would throw InvalidCastException.
                        foreach (SortableItemView j in DataProcList.PageIndexes)
                        { IPageSource q = j; p.Add(q); }
                        return p.ToArray();
                    }
                case "FileExecutableHandlers":
                    {
                        List<IPageSource> p = new List<IPageSource>();
                        if (ExecutableList.CanUndo == false) break;

                        // The executable list moves with ShiftWindowLocked by PageWindow and
                        // reports its VisiblePages instead of PageIndexes.
                        ExecutableList.ShiftWindowLocked(ExecutableList.PageWindow, out f);
                        if (f == false) return null;

                        foreach (SortedItemList j in ExecutableList.VisiblePages)
                        { IPageSource q = j; p.Add(q); }
                        return p.ToArray();
                    }
                case "FileHandlers":
                    {
                        List<IPageSource> p = new List<IPageSource>();
                        if (HandlerList.CanUndo == false) break;

                        // The handler list moves like the data-proc list, using MinPageSpan and
                        // PageIndexes.
                        HandlerList.ShiftWindowSynchronized(HandlerList.MinPageSpan, out f);
                        if (f == false) return null;

                        foreach (SortableItemList13 j in HandlerList.PageIndexes)
                        { IPageSource q = j; p.Add(q); }
                        return p.ToArray();
                    }
            }
            return new IPageSource[0];
        }

        /// <summary>
        /// The mirror of FindByName. It checks CanRedo and moves the window back by one span. It
        /// gives an empty array when the list cannot move, and null on a failed shift.
        /// </summary>
        public IPageSource[] FindByPath(string filterName)
        {
            bool p;
            switch (filterName)
            {
                case "DataProcApplications":
                    {
                        List<IPageSource> q = new List<IPageSource>();
                        if (DataProcList.CanRedo == false) break;

                        // A negative span moves the window backward. For example, MinPageSpan 20
                        // shifts it by -20.
                        DataProcList.ShiftWindowSynchronized(-DataProcList.MinPageSpan, out p);
                        if (p == false) return null;

                        foreach (SortableItemView j in DataProcList.PageIndexes)
                        { IPageSource r = j; q.Add(r); }
                        return q.ToArray();
                    }
                case "FileExecutableHandlers":
                    {
                        List<IPageSource> q = new List<IPageSource>();
                        if (ExecutableList.CanRedo == false) break;

                        // The executable list moves back by PageWindow through ShiftWindowLocked.
                        ExecutableList.ShiftWindowLocked(-ExecutableList.PageWindow, out p);
                        if (p == false) return null;

                        foreach (SortedItemList j in ExecutableList.VisiblePages)
                        { IPageSource r = j; q.Add(r); }
                        return q.ToArray();
                    }
                case "FileHandlers":
                    {
                        List<IPageSource> q = new List<IPageSource>();
                        if (HandlerList.CanRedo == false) break;

                        // The handler list moves back by MinPageSpan, like the data-proc list.
                        HandlerList.ShiftWindowSynchronized(-HandlerList.MinPageSpan, out p);
                        if (p == false) return null;

                        foreach (SortableItemList13 j in HandlerList.PageIndexes)
                        { IPageSource r = j; q.Add(r); }
                        return q.ToArray();
                    }
            }
            return new IPageSource[0];
        }

        /// <summary>
        /// Sets only the record's IsStale. The IsStale getter then reads true, while
        /// IsStaleProperty keeps its old value. Reaching the record through Record3 may re-attach
        /// one first.
        /// </summary>
        public void Commit()
        {
            Record3.IsStale = true;
        }

	}
}
