/*
 * Wraps a file record for WPF binding, mirroring the record's Name2, Label, Size, Path2 and
 * IsSelected in the dependency properties ApplicationId, FileId, NumericValue, Label and
 * FlagState. Which record type is accepted depends on FileSystemSyncView.IsInitialized. The Entity
 * setter subscribes to the record's PropertyChanged and OnEntityChanged copies the record into the
 * dependency properties on the UI thread; later record changes come back through
 * FileEntry_PropertyChanged and ForwardPropertyChanged. Dependency property changes go the other
 * way through change callbacks that raise the record's IsDeferred flag around the CLR setter, so
 * the resulting record notification is only relayed, not mirrored again. When no record is
 * attached, reads ask the weakly held Parent to find one by the last remembered keys.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using FolderEntry = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2;
    #region class FileItem6

    public partial class FileItem6 : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Properities

        /// <summary>
        /// Read-only dependency property: only code holding IdentifierProperty can set it, and the
        /// shown code never does, so it reads the registered default string.
        /// </summary>
        public string Identifier { get { return (string)GetValue(IdentifierProperty.DependencyProperty); } }
        protected static readonly DependencyPropertyKey IdentifierProperty =
            DependencyProperty.RegisterReadOnly(
                "Identifier", typeof(string), typeof(FileItem6), new UIPropertyMetadata(
                    "FileCustomImageHandler"));

        /// <summary>
        /// Built by GetModelName from the ApplicationId and FileId getters, so reading it can
        /// re-look up the record and block on the UI thread.
        /// </summary>
        public string DisplayName { get { return GetModelName(true); } }
        /// <summary>
        /// Example: ApplicationId " A1 " and FileId "F2" give "ApplicationID = A1, FileID = F2".
        /// Both keys are trimmed; a null key shows as empty.
        /// </summary>
        private string GetModelName(bool NoNull)
        {
            return string.Format("ApplicationID = {0}, FileID = {1}", this.ApplicationId?.Trim(), this.FileId?.Trim());
        }
        public bool IsHidden { get { return false; } }
        public List<WeakReference> Observers { get { return m_UIDependObjects; } set { ; } }

        /// <summary>
        /// Goes through the Entity getter, so reading it may reattach a record found by Parent.
        /// </summary>
        public RecordBase Record { get { return Entity; } }
        /// <summary>
        /// Held through a WeakReference so the item does not keep its filter alive; reads null if
        /// it was never set or has been collected.
        /// </summary>
        public CustomImageHandler.FilterBase Parent
        {
            get { return (slaveEditor == null ? null : slaveEditor.Target as CustomImageHandler.FilterBase); }
            set { slaveEditor = new WeakReference(value); }
        }
        public Object Tag = null;
        public override string ToString() { return DisplayName; }

        /// <summary>
        /// Null until a Page is assigned; otherwise the page's ViewContext.
        /// </summary>
        public IPagedDocument Document
        {
            get { return (this.Page == null ? null : this.Page.ViewContext); }
        }
        public FileListModel3 Page { get { return m_page; } set { m_page = value; } }
        /// <summary>
        /// Plain dependency property with Normal as its default; nothing in this class reacts to
        /// it.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
                DependencyProperty.Register("Mode",
                typeof(ContentMode), typeof(FileItem6), 
                new UIPropertyMetadata(ContentMode.Normal));
        public ContentMode Mode
        {
            get { return (ContentMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }
        public bool IsExpandable { get { return false; } }
        #endregion
        #region Methods

        /// <summary>
        /// When IsEnabled is true and a record is attached, the getters return the record's own
        /// Name2 and Label, so the same values are written back; when IsEnabled is false they
        /// return the cached dependency values, which are then copied into the record.
        /// </summary>
        public void PushLastLoadedRow()
        {
            c_FileDataEntry.Name2 = ApplicationId;
            c_FileDataEntry.Label = FileId;
        }
        private bool UpdateProcessed = false;
        /// <summary>
        /// Setting true also raises the shared IsGlobalDirty; setting false clears only this item.
        /// </summary>
        public bool IsDirty
        {
            get { return UpdateProcessed; }
            set
            {
                UpdateProcessed = value;
                if (value) IsGlobalDirty = true;
            }
        }
        /// <summary>
        /// With no record it reads true and a set is dropped; otherwise it reads and writes the
        /// record's IsHidden flag.
        /// </summary>
        public bool IsVisible
        {
            get { return (Entity != null ? Entity.IsHidden : true); }
            set { if (Entity != null) Entity.IsHidden = value; }
        }
        /// <summary>
        /// Also decides where the value getters read from: the record when true, the cached
        /// dependency values when false. With no record it reads true.
        /// </summary>
        public bool IsEnabled
        {
            get { return (Entity != null ? Entity.IsPinned : true); }
            set { if (Entity != null) Entity.IsPinned = value; }
        }
        /// <summary>
        /// Shared by all instances. Any item becoming dirty sets it, and OnEntityChanged leaves
        /// it as it was.
        /// </summary>
        public static bool IsGlobalDirty = false;
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded",
            typeof(bool), typeof(FileItem6), new UIPropertyMetadata(false));
        public bool IsExpanded
        {
            get
            {
                return (bool)GetValue(IsExpandedProperty);
            }
            set
            {
                SetValue(IsExpandedProperty, value);
            }
        }
        #endregion
        #region new methods
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected2",
            typeof(bool), typeof(FileItem6), new UIPropertyMetadata(false));
        /// <summary>
        /// The getter reads the record's IsModified, not the dependency property; the setter writes
        /// both, so the two agree only through this setter.
        /// </summary>
        public bool IsSelected2
        {
            get { return c_FileDataEntry.IsModified; }
            set
            {
                c_FileDataEntry.IsModified = value;
                SetValue(IsSelectedProperty, value);
            }
        }
        #endregion
        #region constructor
        /// <summary>
        /// Weak references returned by Observers; entries do not keep their targets alive.
        /// </summary>
        List<WeakReference> m_UIDependObjects = new List<WeakReference>();
        WeakReference slaveEditor = null;
        private FileListModel3 m_page = null;
        /// <summary>
        /// Stored once in the constructor so the very same delegate instance is added to and
        /// removed from each record.
        /// </summary>
        private PropertyChangedEventHandler CommonPropertyChanged = null;
        /// <summary>
        /// The attached record; null when released or not yet found again.
        /// </summary>
        private FileRecord2 c_FileDataEntry = null;
        /// <summary>
        /// True while the clearing delegate in OnEntityChanged resets the dependency properties, so
        /// the Entity getter does not look the record up again in the middle.
        /// </summary>
        private bool isClearing = false;
        /// <summary>
        /// Keys of the last loaded record, used with lastFileID to find the record again through
        /// Parent.FindRecord.
        /// </summary>
        private string lastApplicationID = null;
        private string lastFileID = null;
        /// <summary>
        /// Cached results of the FileNode and FolderNode lookups.
        /// </summary>
        private FileChangeWrapper m_FileDataModel = null;
        private EncryptedItem m_FileNameModel = null;
        private PageHost[] m_Filters = null;

        public FileItem6()
            : base()
        {
            // Without a record, every value getter falls back to its dependency property until
            // Entity is set.
            this.CommonPropertyChanged = FileEntry_PropertyChanged;
        }
        public FileItem6(FileRecord2 _entry)
            : this()
        {
            // Runs the Entity setter, so a record of the wrong type for the current mode is
            // silently not attached.
            this.Entity = _entry;
        }
        #endregion

        #region Entity
        public FileRecord2 Entity
        {
            get
            {
                // Lazy reattach: with no record attached and no clear in progress, ask the parent
                // for the record matching the remembered keys. Assigning it runs the setter and
                // OnEntityChanged.
                if (c_FileDataEntry == null && !isClearing)
                {
                    CustomImageHandler.FilterBase _parent = Parent;
                    FileRecord2 _tmpDataEntry = (_parent == null ? null : _parent.FindRecord(lastApplicationID, lastFileID));
                    if (_tmpDataEntry != null)
                        Entity = _tmpDataEntry;
                }
                return c_FileDataEntry;
            }
            set
            {
                // Reassigning the same record does nothing, so it is not subscribed twice.
                if (value == c_FileDataEntry) return;
                // The old handler is detached only when the new value will replace the record:
                // null, or a type the current mode accepts. Otherwise the old record keeps its
                // subscription.
                if (c_FileDataEntry != null && (value == null || (!FileSystemSyncView.IsInitialized ? value is FolderEntry : value is FileEntry14)))
                    c_FileDataEntry.PropertyChanged -= CommonPropertyChanged;
                if (value == null) c_FileDataEntry = null;
                // The accepted record type depends on the mode: FolderEntry before
                // FileSystemSyncView is initialized, FileEntry14 after. Null releases the record; a
                // value of any other type is not stored and leaves the record and its handler.
                if (!FileSystemSyncView.IsInitialized)
                {
                    if (value is FolderEntry)
                    {
                        c_FileDataEntry = value;
                        if (c_FileDataEntry != null)
                            c_FileDataEntry.PropertyChanged += CommonPropertyChanged;
                        OnEntityChanged(c_FileDataEntry);
                    }
                }
                else
                {
                    if (value is FileEntry14)
                    {
                        c_FileDataEntry = value as FileEntry14;
                        if (c_FileDataEntry != null)
                            c_FileDataEntry.PropertyChanged += CommonPropertyChanged;
                        OnEntityChanged(c_FileDataEntry);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the record's fields into the dependency properties on the UI thread and remembers
        /// the keys for later lookup. The item is then marked clean; the shared IsGlobalDirty flag
        /// is left as it was.
        /// </summary>
        protected void OnEntityChanged(FileRecord2 _entity)
        {
            SendOrPostCallback _del;
            if (c_FileDataEntry != null)
            {
                _del = delegate(object v)
                {
                    // Each SetValue fires the property's change callback, which calls the CLR
                    // setter with the same value; the setter compares first, so nothing is marked
                    // dirty. Example: Size 12.5 goes to NumericValue, the callback sets
                    // NumericValue 12.5, and Size != 12.5 is false.
                    SetValue(ApplicationIdProperty, c_FileDataEntry.Name2);
                    lastApplicationID = c_FileDataEntry.Name2;
                    SetValue(FileIdProperty, c_FileDataEntry.Label);
                    lastFileID = c_FileDataEntry.Label;
                    SetValue(NumericValueProperty, c_FileDataEntry.Size);
                    SetValue(LabelProperty, c_FileDataEntry.Path2);
                    SetValue(FlagStateProperty, c_FileDataEntry.IsSelected);
                };
            }
            else
            {
                _del = delegate(object v)
                {
                    // Clearing fires the change callbacks too; with isClearing set, their Entity
                    // read returns null and they stop at once.
                    isClearing = true;
                    ClearValue(ApplicationIdProperty);
                    ClearValue(FileIdProperty);
                    ClearValue(NumericValueProperty);
                    ClearValue(LabelProperty);
                    ClearValue(FlagStateProperty);
                    isClearing = false;
                };
            }

            // Dispatcher.Invoke waits for the UI thread, so the copy has finished before IsDirty
            // is reset; on the UI thread the delegate runs directly.
            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(
                    _del,
                    DispatcherPriority.Background,
                    new object[1]);
            else
                _del(null);

            // Reset only after the copy has run, so the item starts clean against the values just
            // loaded. IsGlobalDirty is static and shared by every item, so it is left as is because
            // other items may have raised it.
            IsDirty = false;
        }
        #endregion

        #region public static methods
        /// <summary>
        /// Creates an item with a new empty record for the current mode.
        /// </summary>
        public static FileItem6 Create()
        {
            return Create(false);
        }
        /// <summary>
        /// NoNull false gives a new record of the mode's type; NoNull true gives an item with no
        /// record. Either way the item starts dirty, and so IsGlobalDirty is raised.
        /// </summary>
        public static FileItem6 Create(bool NoNull)
        {
            FileItem6 _tmpInstance = null;

            if (!NoNull)
            {
                if (!FileSystemSyncView.IsInitialized)
                    _tmpInstance = new FileItem6(new FolderEntry());
                else
                    _tmpInstance = new FileItem6(new FileEntry14());
                // Sets the record's IsHidden and IsPinned to false; with IsPinned false, IsEnabled
                // reads false and the getters serve the cached dependency values.
                _tmpInstance.IsVisible = false;
                _tmpInstance.IsEnabled = false;
            }
            else
                _tmpInstance = new FileItem6();

            if (_tmpInstance != null)
            {
                // Set after the constructor's OnEntityChanged has reset IsDirty, so the new item
                // stays marked dirty.
                _tmpInstance.IsDirty = true;
            }

            return _tmpInstance;
        }
        #endregion
        public void BeginLoad()
        {
        }
        public void EndLoad()
        {
        }

        #region Primary Key
        #region ApplicationId
        /// <summary>
        /// Holds the cached copy of the record's Name2, written by OnEntityChanged and
        /// ForwardPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty ApplicationIdProperty =
            DependencyProperty.Register("ApplicationId", typeof(string), typeof(FileItem6),
            new UIPropertyMetadata(null));
        /// <summary>
        /// Read pattern shared by FileId, NumericValue, Label and FlagState: on the UI thread,
        /// reattach the record if needed, return the live record field when IsEnabled, else the
        /// cached dependency value.
        /// </summary>
        public string ApplicationId
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback _del = delegate(object v)
                    {
                        // IsEnabled reads Entity, which may itself reattach the record before the
                        // explicit check below.
                        if (IsEnabled)
                        {
                            if (c_FileDataEntry == null)
                            {
                                CustomImageHandler.FilterBase _parent = Parent;
                                FileRecord2 _tmpDataEntry = (_parent == null ? null : _parent.FindRecord(lastApplicationID, lastFileID));
                                if (_tmpDataEntry != null)
                                    Entity = _tmpDataEntry;
                            }

                            if (c_FileDataEntry != null) return c_FileDataEntry.Name2;
                        }

                        // Reached when IsEnabled is false or no record could be found; null if
                        // nothing was ever loaded.
                        return (string)GetValue(ApplicationIdProperty);
                    };

                // Dispatcher.Invoke blocks a background caller until the UI thread returns the
                // value.
                if (!this.Dispatcher.CheckAccess())
                    return (string)this.Dispatcher.Invoke(
                        _del,
                        DispatcherPriority.Background,
                        new object[1]);
                else
                    return (string)_del(null);
            }
            set
            {

            }
        }
        #endregion

        #region FileId
        public static readonly DependencyProperty FileIdProperty =
            DependencyProperty.Register("FileId", typeof(string), typeof(FileItem6),
            new UIPropertyMetadata(null));
        /// <summary>
        /// Same read path as ApplicationId, backed by the record's Label.
        /// </summary>
        public string FileId
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback _del = delegate(object v)
                    {
                        if (IsEnabled)
                        {
                            if (c_FileDataEntry == null)
                            {
                                CustomImageHandler.FilterBase _parent = Parent;
                                FileRecord2 _tmpDataEntry = (_parent == null ? null : _parent.FindRecord(lastApplicationID, lastFileID));
                                if (_tmpDataEntry != null)
                                    Entity = _tmpDataEntry;
                            }

                            if (c_FileDataEntry != null) return c_FileDataEntry.Label;
                        }

                        return (string)GetValue(FileIdProperty);
                    };

                if (!this.Dispatcher.CheckAccess())
                    return (string)this.Dispatcher.Invoke(
                        _del,
                        DispatcherPriority.Background,
                        new object[1]);
                else
                    return (string)_del(null);
            }
            set
            {
            }
        }
        #endregion
        #endregion

        #region Properities

        /// <summary>
        /// Same read path as ApplicationId, backed by the record's Size.
        /// </summary>
        public double? NumericValue
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback _del = delegate(object v)
                    {
                        if (IsEnabled)
                        {
                            if (c_FileDataEntry == null)
                            {
                                CustomImageHandler.FilterBase _parent = Parent;
                                FileRecord2 _tmpDataEntry = (_parent == null ? null : _parent.FindRecord(lastApplicationID, lastFileID));
                                if (_tmpDataEntry != null)
                                    Entity = _tmpDataEntry;
                            }

                            if (c_FileDataEntry != null) return c_FileDataEntry.Size;
                        }

                        return (double?)GetValue(NumericValueProperty);
                    };

                if (!this.Dispatcher.CheckAccess())
                    return (double?)this.Dispatcher.Invoke(
                        _del,
                        DispatcherPriority.Background,
                        new object[1]);
                else
                    return (double?)_del(null);
            }
            set
            {
                // Unlike the getter, the setter does not try to reattach a record; it writes into
                // the one currently held.
                SendOrPostCallback _del = delegate(object v1)
                {
                    // Only a real change writes to the record and marks the item and the shared
                    // flag dirty; an equal value, as from the change callback or OnEntityChanged,
                    // leaves both flags alone.
                    if (c_FileDataEntry.Size != value)
                    {
                        c_FileDataEntry.Size = value;
                        IsDirty = true;
                        FileItem6.IsGlobalDirty = true;
                    }
                };

                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(
                        _del,
                        DispatcherPriority.Background,
                        new object[] { value });
                else
                    _del(value);
            }
        }
        /// <summary>
        /// Same read and write path as NumericValue, backed by the record's Path2.
        /// </summary>
        public string Label
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback _del = delegate(object v)
                    {
                        if (IsEnabled)
                        {
                            if (c_FileDataEntry == null)
                            {
                                CustomImageHandler.FilterBase _parent = Parent;
                                FileRecord2 _tmpDataEntry = (_parent == null ? null : _parent.FindRecord(lastApplicationID, lastFileID));
                                if (_tmpDataEntry != null)
                                    Entity = _tmpDataEntry;
                            }

                            if (c_FileDataEntry != null) return c_FileDataEntry.Path2;
                        }

                        return (string)GetValue(LabelProperty);
                    };

                if (!this.Dispatcher.CheckAccess())
                    return (string)this.Dispatcher.Invoke(
                        _del,
                        DispatcherPriority.Background,
                        new object[1]);
                else
                    return (string)_del(null);
            }
            set
            {
                SendOrPostCallback _del = delegate(object v1)
                {
                    if (c_FileDataEntry.Path2 != value)
                    {
                        c_FileDataEntry.Path2 = value;
                        IsDirty = true;
                        FileItem6.IsGlobalDirty = true;
                    }
                };

                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(
                        _del,
                        DispatcherPriority.Background,
                        new object[] { value });
                else
                    _del(value);
            }
        }
        /// <summary>
        /// Same read and write path as NumericValue, backed by the record's IsSelected.
        /// </summary>
        public bool? FlagState
        {
            get
            {
                System.Windows.Threading.DispatcherOperationCallback _del = delegate(object v)
                    {
                        if (IsEnabled)
                        {
                            if (c_FileDataEntry == null)
                            {
                                CustomImageHandler.FilterBase _parent = Parent;
                                FileRecord2 _tmpDataEntry = (_parent == null ? null : _parent.FindRecord(lastApplicationID, lastFileID));
                                if (_tmpDataEntry != null)
                                    Entity = _tmpDataEntry;
                            }

                            if (c_FileDataEntry != null) return c_FileDataEntry.IsSelected;
                        }

                        return (bool?)GetValue(FlagStateProperty);
                    };

                if (!this.Dispatcher.CheckAccess())
                    return (bool?)this.Dispatcher.Invoke(
                        _del,
                        DispatcherPriority.Background,
                        new object[1]);
                else
                    return (bool?)_del(null);
            }
            set
            {
                SendOrPostCallback _del = delegate(object v1)
                {
                    if (c_FileDataEntry.IsSelected != value)
                    {
                        c_FileDataEntry.IsSelected = value;
                        IsDirty = true;
                        FileItem6.IsGlobalDirty = true;
                    }
                };

                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(
                        _del,
                        DispatcherPriority.Background,
                        new object[] { value });
                else
                    _del(value);
            }
        }

        #endregion

        #region implement IDocumentEntity
        #region Step 3 To Modify
        /// <summary>
        /// Wrapper for the node keyed by ApplicationId in FileSystemSyncView.TaskTree.
        /// </summary>
        public FileChangeWrapper FileNode
        {
            get
            {
                // A cached wrapper is reused until its record reports IsModified; then the lookup
                // runs again.
                if (m_FileDataModel != null && !((RecordBase)m_FileDataModel.Entity).IsModified)
                    return m_FileDataModel;

                m_FileDataModel = FileSystemSyncView.TaskTree.FindItem(ApplicationId);
                return m_FileDataModel;
            }
            // Links the record to the node's record, as FileRecord8 before initialization and
            // ApplicationRecord on a FileEntry14 after, then caches the wrapper.
            set
            {
                if (!FileSystemSyncView.IsInitialized)
                    Entity.FileNode = value.Entity as FileRecord8;
                else
                    (Entity as FileEntry14).FileNode = value.Entity as ApplicationRecord;
                m_FileDataModel = value;
            }
        }
        /// <summary>
        /// Wrapper for the node keyed by FileId in FileSystemSyncView.ShareTree2, cached the same
        /// way as FileNode.
        /// </summary>
        public EncryptedItem FolderNode
        {
            get
            {
                if (m_FileNameModel != null && !((RecordBase)m_FileNameModel.DataContext).IsModified)
                    return m_FileNameModel;

                m_FileNameModel = FileSystemSyncView.ShareTree2.GetItem(FileId);
                return m_FileNameModel;
            }
            set
            {
                // Only after initialization is the folder link stored in the record; before it,
                // the wrapper is just cached.
                if (FileSystemSyncView.IsInitialized)
                    (Entity as FileEntry14).FolderNode = value.DataContext as Data.FileSystemVShellDB.FileEntry9;
                m_FileNameModel = value;
            }
        }
        /// <summary>
        /// Always starts with FileNode then FolderNode, either of which may be null.
        /// </summary>
        public IDocumentEntity[] Children
        {
            get
            {
                IDocumentEntity[] _entities;
                if (ExtraChildren == null || ExtraChildren.Length == 0)
                {
                    _entities = new IDocumentEntity[2];
                    _entities[0] = FileNode;
                    _entities[1] = FolderNode;
                    return _entities;
                }
                else
                {
                    _entities = new IDocumentEntity[2];
                    _entities[0] = FileNode;
                    _entities[1] = FolderNode;
                    // Union also drops duplicates, so a child equal to one of the first two
                    // appears once.
                    return _entities.Union(ExtraChildren).ToArray();
                }
            }
        }
        public void Save(RecordKind[] _entries = null)
        {
        }
        public void Discard()
        {
        }
        /// <summary>
        /// Always null here, so Children takes the two-element branch.
        /// </summary>
        protected IDocumentEntity[] ExtraChildren { get { return null; } }
        public bool IsReadOnly2 { get { return false; } }
        public IDocumentEntity[] Siblings { get { return new IDocumentEntity[0]; } }
        /// <summary>
        /// Never returns null: an empty array is created on demand. Setting null
        /// resets the array.
        /// </summary>
        public PageHost[] Filters
        {
            get
            {
                if (m_Filters == null)
                {
                    m_Filters = new PageHost[0];
                }
                return m_Filters;
            }
            set
            {
                m_Filters = value;
            }
        }
        /// <summary>
        /// The query methods return empty arrays; the Begin variants return null.
        /// </summary>
        public IDocumentEntity[] Select(PageHost _host, string _appID, bool Refresh)
        {
			return new IDocumentEntity[0];
        }
        public IAsyncResult BeginSelect(PageHost _host, string _appID, bool Refresh, Dispatcher __uiDispatcher, AsyncCallback _userCallback, object _userState)
        {
			return null;
		}
        public IDocumentEntity[] Collect(PageHost _host, string _appID, bool Refresh)
        {
			return new IDocumentEntity[0];
        }
        public IPageSource[] Search(PageHost _host, string _appID, bool Refresh)
        {
			return new IPageSource[0];
        }
        public IAsyncResult BeginSearch(PageHost _host, string _appID, bool Refresh, Dispatcher __uiDispatcher, AsyncCallback _userCallback, object _userState)
        {
			return null;
		}
        public IPageSource[] Lookup(PageHost _host, string _appID, bool Refresh)
        {
			return new IPageSource[0];
        }
        public IPageSource[] Resolve(PageHost _host, string _appID, bool Refresh)
        {
			return new IPageSource[0];
        }
        public IAsyncResult BeginResolve(PageHost _host, string _appID, bool Refresh, Dispatcher __uiDispatcher, AsyncCallback _userCallback, object _userState)
        {
			return null;
		}
        public IPageSource[] Find(PageHost _host, string _appID, bool Refresh)
        {
			return new IPageSource[0];
        }
        public IPageSource[] FindByName(String _Name)
        {
			return new IPageSource[0];
        }
        public IPageSource[] FindByPath(string _appID)
        {
			return new IPageSource[0];
        }
        /// <summary>
        /// Only flags the record as modified; with no record attached this throws.
        /// </summary>
        public void Commit()
        {
			Entity.IsModified = true;
        }
        #endregion
		#region Step 6 To Modify
		#region proprties

		#region NumericValue
		/// <summary>
		/// Change callback: pushes a new NumericValue into the record. IsDeferred is raised around
		/// the write so that any PropertyChanged the record raises is only relayed by
		/// FileEntry_PropertyChanged, not mirrored back into the dependency property.
		/// </summary>
		public static readonly DependencyProperty NumericValueProperty =
            DependencyProperty.Register("NumericValue", typeof(double?), typeof(FileItem6),
            new UIPropertyMetadata(null, new PropertyChangedCallback(
            	(DependencyObject obj, DependencyPropertyChangedEventArgs e) => 
		{
                    FileItem6 _self = obj as FileItem6;
                    // No record means nothing to write; the new value stays only in the dependency
                    // property.
                    if (_self.Entity == null) return;
                    _self.Entity.IsDeferred = true;
                    _self.NumericValue = (double?)e.NewValue;
                    _self.Entity.IsDeferred = false;
                }
        	)));

		#endregion
		#region Label
		/// <summary>
		/// Same deferred write-back as NumericValue, for the record's Path2.
		/// </summary>
		public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(FileItem6),
            new UIPropertyMetadata(null, new PropertyChangedCallback(
            	(DependencyObject obj, DependencyPropertyChangedEventArgs e) => 
		{
                    FileItem6 _self = obj as FileItem6;
                    if (_self.Entity == null) return;
                    _self.Entity.IsDeferred = true;
                    _self.Label = (string)e.NewValue;
                    _self.Entity.IsDeferred = false;
                }
        	)));

		#endregion
		#region FlagState
		/// <summary>
		/// Same deferred write-back as NumericValue, for the record's IsSelected.
		/// </summary>
		public static readonly DependencyProperty FlagStateProperty =
            DependencyProperty.Register("FlagState", typeof(bool?), typeof(FileItem6),
            new UIPropertyMetadata(null, new PropertyChangedCallback(
            	(DependencyObject obj, DependencyPropertyChangedEventArgs e) => 
		{
                    FileItem6 _self = obj as FileItem6;
                    if (_self.Entity == null) return;
                    _self.Entity.IsDeferred = true;
                    _self.FlagState = (bool?)e.NewValue;
                    _self.Entity.IsDeferred = false;
                }
        	)));

		#endregion
		#endregion

		#endregion
        #region implement INotifyPropertyDependChanging

		#region Event ProertyChanging

		/// <summary>
		/// Shared instance with an empty property name, used for every PropertyChanging raise.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs =
            new PropertyChangingEventArgs(String.Empty);
        private PropertyChangingEventHandler _PropertyChanging;
        /// <summary>
        /// Lock-free add and remove: combine with the current list, then publish with
        /// CompareExchange only if no other thread changed it meanwhile; otherwise retry with the
        /// newer list.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler _local;
                PropertyChangingEventHandler _changing = _PropertyChanging;
                do
                {
                    _local = _changing;
                    PropertyChangingEventHandler _new =
                        (PropertyChangingEventHandler)Delegate.Combine(_local,
                        value);
                    _changing = Interlocked.CompareExchange(ref _PropertyChanging,
                        _new, _local);
                } while (_changing != _local);
            }
            remove
            {
                PropertyChangingEventHandler _local;
                PropertyChangingEventHandler _changing = _PropertyChanging;
                do
                {
                    _local = _changing;
                    PropertyChangingEventHandler _new =
                        (PropertyChangingEventHandler)Delegate.Remove(_local,
                        value);
                    _changing = Interlocked.CompareExchange(ref _PropertyChanging,
                        _new, _local);
                } while (_changing != _local);
            }
        }
        /// <summary>
        /// Raises PropertyChanging with the shared empty-name arguments.
        /// </summary>
        protected void RaisePropertyChanging()
        {
            if ((_PropertyChanging != null))
            {
                _PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        #endregion

        #region Event PropertyChanged
        private PropertyChangedEventHandler _PropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler _local;
                PropertyChangedEventHandler _changing = _PropertyChanged;
                do
                {
                    _local = _changing;
                    PropertyChangedEventHandler _new =
                        (PropertyChangedEventHandler)Delegate.Combine(_local,
                        value);
                    _changing = Interlocked.CompareExchange(ref _PropertyChanged,
                        _new, _local);
                } while (_changing != _local);
            }
            remove
            {
                PropertyChangedEventHandler _local;
                PropertyChangedEventHandler _changing = _PropertyChanged;
                do
                {
                    _local = _changing;
                    PropertyChangedEventHandler _new =
                        (PropertyChangedEventHandler)Delegate.Remove(_local,
                        value);
                    _changing = Interlocked.CompareExchange(ref _PropertyChanged,
                        _new, _local);
                } while (_changing != _local);
            }
        }
        /// <summary>
        /// Raises PropertyChanged with this item as sender, unlike the relayed record events.
        /// </summary>
        protected void RaisePropertyChanged(String propertyName)
        {
            if ((_PropertyChanged != null))
            {
                _PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
 
        /// <summary>
        /// Handler attached to the record. Subscribers receive the record, not this item, as
        /// sender.
        /// </summary>
        private void FileEntry_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            FileRecord2 _dataEntry = sender as FileRecord2;
            // A deferred change came from this item's own change callback, so the dependency
            // property already has the value and the event is only relayed.
            if (_dataEntry.IsDeferred)
            {
                if (_PropertyChanged != null)
                    _PropertyChanged(sender, e);
            }
            else
                ForwardPropertyChanged(_dataEntry, e);
        }


        /// <summary>
        /// Maps record property names to the mirrored dependency properties: Name2 to
        /// ApplicationId, Label to FileId, Size to NumericValue, Path2 to Label, IsSelected to
        /// FlagState.
        /// </summary>
        protected void ForwardPropertyChanged(FileRecord2 _dataEntry, PropertyChangedEventArgs e)
        {
            SendOrPostCallback _del = delegate(object v)
            {
                switch (e.PropertyName)
                {
                    case "Name2":
                        {
                            // Comparing first avoids a redundant SetValue and its change callback.
                            // Name2 and Label also refresh the remembered keys used for
                            // reattaching.
                            if ((string)GetValue(ApplicationIdProperty) != c_FileDataEntry.Name2)
                            {
                                SetValue(ApplicationIdProperty, c_FileDataEntry.Name2);
                                lastApplicationID = c_FileDataEntry.Name2;
                            }
                        }
                        break;
                    case "Label":
                        {
                            if ((string)GetValue(FileIdProperty) != c_FileDataEntry.Label)
                            {
                                SetValue(FileIdProperty, c_FileDataEntry.Label);
                                lastFileID = c_FileDataEntry.Label;
                            }
                        }
                        break;
                    case "Size":
                        {
                            if ((double?)GetValue(NumericValueProperty) != c_FileDataEntry.Size)
                            {
                                SetValue(NumericValueProperty, c_FileDataEntry.Size);
                            }
                        }
                        break;
                    case "Path2":
                        {
                            if ((string)GetValue(LabelProperty) != c_FileDataEntry.Path2)
                            {
                                SetValue(LabelProperty, c_FileDataEntry.Path2);
                            }
                        }
                        break;
                    case "IsSelected":
                        {
                            if ((bool?)GetValue(FlagStateProperty) != c_FileDataEntry.IsSelected)
                            {
                                SetValue(FlagStateProperty, c_FileDataEntry.IsSelected);
                            }
                        }
                        break;
                    default:
                        break;
                }

                // Every record change is relayed, including names not in the switch.
                if (_PropertyChanged != null)
                    _PropertyChanged(_dataEntry, e);
            };

            // Runs synchronously on the UI thread, because the dependency properties may only be
            // touched there.
            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(
                    _del,
                    DispatcherPriority.Background,
                    new object[1]);
            else
                _del(null);
        }
        #endregion
        #endregion
    }
    #endregion
}
