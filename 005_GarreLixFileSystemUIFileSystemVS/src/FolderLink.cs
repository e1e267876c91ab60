using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Threading;
using System.Windows;
using System.ComponentModel;
using System.IO;
using System.Windows.Controls;
using System.Windows.Documents;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class FolderLink : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {

        #region PropertiesDependency

        //
        // Id : Id
        //
        public static readonly DependencyProperty IdProperty = DependencyProperty.Register(
            "Id",
            typeof(string),
            typeof(FolderLink),
            new UIPropertyMetadata(
                null
            )
        );

        //
        // Name : Name
        //
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register(
            "Name",
            typeof(string),
            typeof(FolderLink),
            new UIPropertyMetadata(
                null,
                delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
                {
                    FolderLink d = obj as FolderLink;
                    if (d.Entity == null) return;
                    d.Entity.IsDeferred = true;
                    d.Name = (string)e.NewValue;
                    d.Entity.IsDeferred = false;
                }
            )
        );

        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool),
            typeof(FolderLink), new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsCommittedProperty = DependencyProperty.Register("IsCommitted", typeof(bool),
            typeof(FolderLink), new UIPropertyMetadata(false));

        #endregion PropertiesDependency

        #region Properties
        #region CalculatedeProperty
        #region Identifier
        //
        // Identifier : Identifier
        //
        protected static readonly DependencyPropertyKey IdentifierPropertyKey = DependencyProperty.RegisterReadOnly(
            "Identifier",
            typeof(string),
            typeof(FolderLink),
            new UIPropertyMetadata(
                "FileSysType"
            )
        );

        public string Identifier
        {
            get
            {
                return (string)GetValue(IdentifierPropertyKey.DependencyProperty);
            }

        }
        #endregion Identifier
        #region DisplayName

        public string DisplayName { get { return FormatDisplayName(true); } }

        private string FormatDisplayName(bool full)
        {
            return string.Format("{0}", Name?.Trim());
        }

        #endregion DisplayName

        public bool IsHidden { get { return false; } }

        #endregion CalculatedeProperty
        #region StanderdProperty
        #region Mode
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode),
            typeof(FolderLink), new UIPropertyMetadata(ContentMode.Normal));

        public GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode Mode
        {
            get { return (GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }
        #endregion Mode

        public List<WeakReference> Observers { get { return observers; } set { } }

        private List<WeakReference> observers = new List<WeakReference>();

        public FileSysTypeCatalog.EntityFinder EntityFinderRef { get { return entityFinderRef == null ? null : entityFinderRef.Target as FileSysTypeCatalog.EntityFinder; } set { entityFinderRef = new WeakReference(value); } }

        public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record { get { return Entity; } }

        private WeakReference entityFinderRef = null;

        public object Tag = null;

        public override string ToString()
        {
            return DisplayName;
        }

        public IPagedDocument Document { get { return Host == null ? null : Host.Document; } }

        public ShellPage Host { get { return host; } set { host = value; } }

        private ShellPage host = null;

        public bool IsExpanded { get { return false; } }

        public void CopyToEntity()
        {
            // The record's Id is its key, the FileSysID column (_41793214), which takes the item's Id.
            boundEntity._41793214 = Id;
        }

        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                isDirty = value;
                if (value) AnyDirty = true;
            }
        }

        public static bool AnyDirty = false;

        public bool IsVisible
        {
            get { return Entity != null ? Entity.IsHidden : true; }
            set { if (Entity != null) Entity.IsHidden = value; }
        }

        public bool IsEntityLoaded
        {
            get { return Entity != null ? Entity.IsPinned : true; }
            set { if (Entity != null) Entity.IsPinned = value; }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public bool IsCommitted
        {
            get { return boundEntity.IsCommitted; }
            set
            {
                boundEntity.IsCommitted = value;
                SetValue(IsCommittedProperty, value);
            }
        }

        private bool isDirty = false;

        private PropertyChangedEventHandler _delChanged = null;

        private GarreLix.FileSystem.Data.FileSystemVShellDB.TokenRecord boundEntity = null;

        private bool isClearing = false;

        private string entityKey = null;

        private Dispatcher callbackDispatcher = null;

        private ColumnSort filesCollection = null;

        private bool filesLoaded = false;

        private EntryQueryView foldersCollection = null;

        private bool foldersLoaded = false;

        private PageHost[] filters = null;

        private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(string.Empty);

        public FolderLink()
        {
            _delChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged);
        }

        public FolderLink(GarreLix.FileSystem.Data.FileSystemVShellDB.TokenRecord entity) : this()
        {
            Entity = entity;
        }

        public GarreLix.FileSystem.Data.FileSystemVShellDB.TokenRecord Entity
        {
            get
            {
                if (boundEntity == null && !isClearing)
                {
                    GarreLix.FileSystem.Data.FileSystemVShellDB.TokenRecord newEntity = EntityFinderRef?.FindByKey(entityKey);
                    if (newEntity != null) Entity = newEntity;
                }
                return boundEntity;
            }
            set
            {
                if (value == boundEntity) return;
                if (boundEntity != null && (value == null || (FileSystemSyncView.IsInitialized ? value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord : value is GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry))) boundEntity.PropertyChanged -= _delChanged;
                if (value == null) boundEntity = null;
                if (!FileSystemSyncView.IsInitialized)
                {
                    if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry)
                    {
                        boundEntity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry;
                        if (boundEntity != null) boundEntity.PropertyChanged += _delChanged;
                        BindEntity(boundEntity);
                    }
                }
                else
                {
                    if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord)
                    {
                        boundEntity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord;
                        if (boundEntity != null) boundEntity.PropertyChanged += _delChanged;
                        BindEntity(boundEntity);
                    }
                }
            }
        }

        protected void BindEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.TokenRecord value)
        {
            SendOrPostCallback callback;
            if (boundEntity != null)
            {
                callback = (object v) =>
                {
                    SetValue(IdProperty, boundEntity.Id);
                    entityKey = boundEntity.Id;
                    SetValue(NameProperty, boundEntity.Name);
                };
            }
            else
            {
                callback = (object v) =>
                {
                    isClearing = true;
                    ClearValue(IdProperty);
                    ClearValue(NameProperty);
                    isClearing = false;
                };
            }

            if (!this.Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
            }
            else
            {
                callback(null);
            }

            IsDirty = false;
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanging()
        {
            if (PropertyChanging != null) PropertyChanging(this, emptyChangingArgs);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GarreLix.FileSystem.Data.FileSystemVShellDB.TokenRecord record = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.TokenRecord;
            if (record.IsDeferred)
            {
                if (PropertyChanged != null) PropertyChanged(sender, e);
            }
            else
            {
                RaisePropertyChangedOnDispatcher(record, e);
            }
        }

        protected void RaisePropertyChangedOnDispatcher(GarreLix.FileSystem.Data.FileSystemVShellDB.TokenRecord Item2, PropertyChangedEventArgs e)
        {
            #region Redispatch
            SendOrPostCallback callback = (object v) => {
                switch (e.PropertyName)
                {
                    case "Id":
                        if ((string)GetValue(IdProperty) != boundEntity.Id)
                        {
                            SetValue(IdProperty, boundEntity.Id);

                            entityKey = boundEntity.Id;
                        }
                        break;
                    case "Name":
                        if ((string)GetValue(NameProperty) != boundEntity.Name)
                        {
                            SetValue(NameProperty, boundEntity.Name);
                        }
                        break;

                }
                if (PropertyChanged != null) PropertyChanged(Item2, e);
            };

            if (!this.Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { null });
            }
            else
            {
                callback(null);
            }
            #endregion Redispatch
        }

        public static FolderLink Create()
        {
            return Create(false);
        }

        public static FolderLink Create(bool empty)
        {
            FolderLink value = null;
            if (!empty)
            {
                if (!FileSystemSyncView.IsInitialized)
                {
                    value = new FolderLink(new GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry());
                }
                else
                {
                    value = new FolderLink(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord());
                }

                value.IsVisible = false;
                value.IsEntityLoaded = false;
            }
            else
            {
                value = new FolderLink();
            }

            if (value != null)
            {
                value.IsDirty = true;
            }

            return value;
        }

        public void Initialize()
        {
        }

        public void Reset()
        {
        }


        public string Id
        {
            get
            {
                DispatcherOperationCallback dlgt = delegate
                {
                    if (IsEntityLoaded)
                    {
                        if (boundEntity == null)
                        {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.TokenRecord newEntity = EntityFinderRef?.FindByKey(entityKey);
                            if (newEntity != null) Entity = newEntity;
                        }
                        if (boundEntity != null) return boundEntity.Id;
                    }

                    return (string)GetValue(IdProperty);
                };

                if (!this.Dispatcher.CheckAccess())
                {
                    return (string)this.Dispatcher.Invoke(dlgt, DispatcherPriority.Background, new object[] { null });
                }
                else
                {
                    return (string)dlgt(null);
                }
            }
            set
            {
            }
        }


        public string Name
        {
            get
            {
                DispatcherOperationCallback dlgt = delegate
                {
                    if (IsEntityLoaded)
                    {
                        if (boundEntity == null)
                        {
                            GarreLix.FileSystem.Data.FileSystemVShellDB.TokenRecord newEntity = EntityFinderRef?.FindByKey(entityKey);
                            if (newEntity != null) Entity = newEntity;
                        }
                        if (boundEntity != null) return boundEntity.Name;
                    }

                    return (string)GetValue(NameProperty);
                };

                if (!this.Dispatcher.CheckAccess())
                {
                    return (string)this.Dispatcher.Invoke(dlgt, DispatcherPriority.Background, new object[] { null });
                }
                else
                {
                    return (string)dlgt(null);
                }
            }
            set
            {
                #region Redispatch
                SendOrPostCallback callback = delegate
                {
                    if (boundEntity.Name != value)
                    {
                        boundEntity.Name = value;
                        IsDirty = true;
                        AnyDirty = true;
                    }
                };

                if (!this.Dispatcher.CheckAccess())
                {
                    Dispatcher.Invoke(callback, DispatcherPriority.Background, new object[] { value });
                }
                else
                {
                    callback(value);
                }
                #endregion Redispatch
            }
        }



        public static string[] DefaultRoots { get { return new string[] { "Windows" }; } }

        public IDocumentEntity[] Children
        {
            get
            {
                if (BaseChildren == null || BaseChildren.Length == 0) return new IDocumentEntity[] { };
                return new IDocumentEntity[] { }.Union(BaseChildren).ToArray();
            }
        }

        public void Save(RecordKind[] kinds = null)
        {
            if (kinds == null || kinds.Contains(RecordKind.Value15))
            {
                filesCollection = null;
                if (!FileSystemSyncView.IsInitialized)
                    (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry).DomainsLoaded = false;
                else
                    (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord).DomainsStale = true;
            }
            if (kinds == null || kinds.Contains(RecordKind.Value47))
            {
                foldersCollection = null;
                if (!FileSystemSyncView.IsInitialized)
                    (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry).EntriesLoaded = false;
                else
                    (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord).EntriesStale = true;
            }
        }

        public void Discard()
        {
            filesCollection = null;
            if (!FileSystemSyncView.IsInitialized)
            {
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry).DomainsLoaded = false;
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry).Domains.Clear();
            }
            else
            {
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord).Domains = null;
            }
            foldersCollection = null;
            if (!FileSystemSyncView.IsInitialized)
            {
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry).EntriesLoaded = false;
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry).Entries.Clear();
            }
            else
            {
                (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord).Entries = null;
            }
        }

        public ColumnSort FilesCollection
        {
            get
            {
                if (this.filesCollection == null) this.EnsureFiles();
                return this.filesCollection;
            }
            set
            {
                if (value == null) this.filesCollection = null;
            }
        }

        public void EnsureFiles()
        {
            if (Host != null && Host.Document != null)
            {
                EnsureFiles(Host.Document.PageSize, Host.Document.CurrentPageIndex, false);
            }
            else
            {
                EnsureFiles(20, 50, false);
            }
        }

        public void EnsureFiles(int pageSize, int bufferSize, bool Refresh)
        {
            if (!Refresh && this.filesCollection != null) return;

            if (this.filesCollection == null) this.filesCollection = new ColumnSort();

            if (this.filesCollection.PageSize != pageSize)
            {
                this.filesCollection.PageSize = pageSize;
                this.filesCollection.PageStep = pageSize;
            }
            if (this.filesCollection.CurrentPageIndex != bufferSize) this.filesCollection.CurrentPageIndex = bufferSize;

            if (!FileSystemSyncView.IsInitialized)
            {
                if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry).DomainsLoaded = false;
                this.filesCollection.EntitySource = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry).Domains;
            }
            else
            {
                if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord).DomainsStale = true;
                this.filesCollection.RecordSource = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord).Domains;
            }

            this.filesCollection.Reload();
        }

        public IAsyncResult BeginLoadFiles(Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            if (Host != null && Host.Document != null)
            {
                return BeginLoadFiles(Host.Document.PageSize, Host.Document.CurrentPageIndex, false, dispatcher, callback, state);
            }
            else
            {
                return BeginLoadFiles(20, 50, false, dispatcher, callback, state);
            }
        }
        public IAsyncResult BeginLoadFiles(int pageSize, int bufferSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            #region CacheCheck

            if (!Refresh && this.filesCollection != null)
            {
                if (callback != null)
                {
                    CompletedAsyncResult ar = new CompletedAsyncResult();
                    ar.AsyncState = state;
                    callback(ar);
                }

                return null;
            }

            #endregion CacheCheck

            callbackDispatcher = dispatcher;

            bool filesSkipped = false;
            Action action = new Action(delegate
            {
                filesLoaded = false;

                lock (this)
                {
                    if (filesLoaded)
                    {
                        CompletedAsyncResult ar = new CompletedAsyncResult();
                        ar.AsyncState = state;
                        filesSkipped = true;
                        this.EndLoadFiles(ar, callback);

                        return;
                    }

                    dispatcher.Invoke(delegate
                    {
                        this.filesCollection = new ColumnSort();
                    });


                    if (this.filesCollection.PageSize != pageSize)
                    {
                        this.filesCollection.PageSize = pageSize;
                        this.filesCollection.PageStep = pageSize;
                    }
                    if (this.filesCollection.CurrentPageIndex != bufferSize) this.filesCollection.CurrentPageIndex = bufferSize;

                    if (!FileSystemSyncView.IsInitialized)
                    {
                        if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry).DomainsLoaded = false;
                        this.filesCollection.EntitySource = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry).Domains;
                    }
                    else
                    {
                        if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord).DomainsStale = true;
                        this.filesCollection.RecordSource = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord).Domains;
                    }
                }
            });

            AsyncCallback cb = new AsyncCallback(delegate(IAsyncResult ar)
            {
                if (!filesSkipped) EndLoadFiles(ar, callback);
            });
            return action.BeginInvoke(cb, state);
        }

        public void EndLoadFiles(IAsyncResult result, AsyncCallback callback)
        {
            filesLoaded = true;

            if (!callbackDispatcher.CheckAccess())
            {
                callbackDispatcher.Invoke(new AsyncInvoker(EndLoadFiles), new object[] { result, callback });

                return;
            }

            this.filesCollection.Reload();

            if (callback != null) callback(result);

            return;
        }

        public EntryQueryView FoldersCollection
        {
            get
            {
                if (this.foldersCollection == null) this.EnsureFolders();
                return this.foldersCollection;
            }
            set
            {
                if (value == null) this.foldersCollection = null;
            }
        }

        public void EnsureFolders()
        {
            if (Host != null && Host.Document != null)
            {
                EnsureFolders(Host.Document.PageSize, Host.Document.CurrentPageIndex, false);
            }
            else
            {
                EnsureFolders(20, 50, false);
            }
        }

        public void EnsureFolders(int pageSize, int bufferSize, bool Refresh)
        {
            if (!Refresh && this.foldersCollection != null) return;

            if (this.foldersCollection == null) this.foldersCollection = new EntryQueryView();

            if (this.foldersCollection.PageSize != pageSize)
            {
                this.foldersCollection.PageSize = pageSize;
                this.foldersCollection.PageStep = pageSize;
            }
            if (this.foldersCollection.CurrentPageIndex != bufferSize) this.foldersCollection.CurrentPageIndex = bufferSize;

            if (!FileSystemSyncView.IsInitialized)
            {
                if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry).EntriesLoaded = false;
                this.foldersCollection.EntitySource = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry).Entries;
            }
            else
            {
                if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord).EntriesStale = true;
                this.foldersCollection.RecordSource = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord).Entries;
            }

            this.foldersCollection.Reload();
        }

        public IAsyncResult BeginLoadFolders(Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            if (Host != null && Host.Document != null)
            {
                return BeginLoadFolders(Host.Document.PageSize, Host.Document.CurrentPageIndex, false, dispatcher, callback, state);
            }
            else
            {
                return BeginLoadFolders(20, 50, false, dispatcher, callback, state);
            }
        }
        public IAsyncResult BeginLoadFolders(int pageSize, int bufferSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            #region CacheCheck

            if (!Refresh && this.foldersCollection != null)
            {
                if (callback != null)
                {
                    CompletedAsyncResult ar = new CompletedAsyncResult();
                    ar.AsyncState = state;
                    callback(ar);
                }

                return null;
            }

            #endregion CacheCheck

            callbackDispatcher = dispatcher;

            bool foldersSkipped = false;
            Action action = new Action(delegate
            {
                foldersLoaded = false;

                lock (this)
                {
                    if (foldersLoaded)
                    {
                        CompletedAsyncResult ar = new CompletedAsyncResult();
                        ar.AsyncState = state;
                        foldersSkipped = true;
                        this.EndLoadFolders(ar, callback);

                        return;
                    }

                    dispatcher.Invoke(delegate
                    {
                        this.foldersCollection = new EntryQueryView();
                    });


                    if (this.foldersCollection.PageSize != pageSize)
                    {
                        this.foldersCollection.PageSize = pageSize;
                        this.foldersCollection.PageStep = pageSize;
                    }
                    if (this.foldersCollection.CurrentPageIndex != bufferSize) this.foldersCollection.CurrentPageIndex = bufferSize;

                    if (!FileSystemSyncView.IsInitialized)
                    {
                        if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry).EntriesLoaded = false;
                        this.foldersCollection.EntitySource = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry).Entries;
                    }
                    else
                    {
                        if (Refresh) (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord).EntriesStale = true;
                        this.foldersCollection.RecordSource = (Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord).Entries;
                    }
                }
            });

            AsyncCallback cb = new AsyncCallback(delegate(IAsyncResult ar)
            {
                if (!foldersSkipped) EndLoadFolders(ar, callback);
            });
            return action.BeginInvoke(cb, state);
        }

        public void EndLoadFolders(IAsyncResult result, AsyncCallback callback)
        {
            foldersLoaded = true;

            if (!callbackDispatcher.CheckAccess())
            {
                callbackDispatcher.Invoke(new AsyncInvoker(EndLoadFolders), new object[] { result, callback });

                return;
            }


            this.foldersCollection.Reload();

            if (callback != null) callback(result);

            return;
        }




        protected IDocumentEntity[] BaseChildren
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
                return true;
            }
        }

        public IDocumentEntity[] Siblings
        {
            get
            {
                IPagedDocument[] viewSets =
                {
                    FilesCollection ,
                    FoldersCollection 
                   
                };

                List<IDocumentEntity> items = new List<IDocumentEntity>();
                foreach (IPagedDocument view in viewSets) items.AddRange(view.GetDocuments());

                return items.ToArray();
            }
        }

        public PageHost[] Filters
        {
            get
            {

                if (filters == null)
                {
                    List<PageHost> filterList = new List<PageHost>();

                    PageHost filter = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();

                    filter.SourceKind = RecordKind.Value15;
                    filter.TargetKind = RecordKind.Value15;
                    filter.Title = "FileBackupDomains";
                    filter.IsDefault = false;

                    filterList.Add(filter);

                    filter = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();

                    filter.SourceKind = RecordKind.Value47;
                    filter.TargetKind = RecordKind.Value47;
                    filter.Title = "FolderEntrys";
                    filter.IsDefault = false;

                    filterList.Add(filter);

                    filters = filterList.ToArray();
                }
                return filters;
            }
            set
            {
                if (value == null) filters = null;
            }

        }



        public IDocumentEntity[] Select(PageHost filter, string name, bool Refresh)
        {
            IDocumentEntity[] result;

            switch (name)
            {

                case "FileBackupDomains":
                    if (Host != null) Host.Document.BeginLoading();
                    if (Refresh) this.filesCollection = null;
                    EnsureFiles(filter.PageSize, filter.CurrentPageIndex, Refresh);
                    if (filter != null) filter.CurrentDocument = FilesCollection;
                    result = FilesCollection.GetDocuments();
                    if (Host != null) Host.Document.EndLoading();
                    return result;
                case "FolderEntrys":
                    if (Host != null) Host.Document.BeginLoading();
                    if (Refresh) this.foldersCollection = null;
                    EnsureFolders(filter.PageSize, filter.CurrentPageIndex, Refresh);
                    if (filter != null) filter.CurrentDocument = FoldersCollection;
                    result = FoldersCollection.GetDocuments();
                    if (Host != null) Host.Document.EndLoading();
                    return result;
                default:
                    return new IDocumentEntity[] { };
            }
        }

        public IAsyncResult BeginSelect(PageHost filter, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            switch (name)
            {

                case "FileBackupDomains":
                    if (Host != null) Host.Document.BeginLoading();
                    if (Refresh) this.filesCollection = null;
                    return BeginLoadFiles(filter.PageSize, filter.CurrentPageIndex, Refresh, dispatcher, callback, state);
                case "FolderEntrys":
                    if (Host != null) Host.Document.BeginLoading();
                    if (Refresh) this.foldersCollection = null;
                    return BeginLoadFolders(filter.PageSize, filter.CurrentPageIndex, Refresh, dispatcher, callback, state);
                default:
                    return null;
            }
        }

        public IDocumentEntity[] Collect(PageHost filter, string name, bool Refresh)
        {
            IDocumentEntity[] result;

            switch (name)
            {

                case "FileBackupDomains":
                    if (filter != null) filter.CurrentDocument = FilesCollection;
                    result = FilesCollection.GetDocuments();
                    if (Host != null) Host.Document.EndLoading();
                    return result;
                case "FolderEntrys":
                    if (filter != null) filter.CurrentDocument = FoldersCollection;
                    result = FoldersCollection.GetDocuments();
                    if (Host != null) Host.Document.EndLoading();
                    return result;
                default:
                    return new IDocumentEntity[] { };
            }
        }

        public IPageSource[] Search(PageHost filter, string name, bool Refresh)
        {
            IPageSource[] result;

            switch (name)
            {

                case "FileBackupDomains":
                    if (Host != null) Host.Document.BeginLoading();
                    if (Refresh) this.filesCollection = null;
                    EnsureFiles(filter.PageSize, filter.CurrentPageIndex, Refresh);
                    if (filter != null) filter.CurrentDocument = FilesCollection;
                    result = FilesCollection.GetAllPages();
                    if (Host != null) Host.Document.EndLoading();
                    return result;
                case "FolderEntrys":
                    if (Host != null) Host.Document.BeginLoading();
                    if (Refresh) this.foldersCollection = null;
                    EnsureFolders(filter.PageSize, filter.CurrentPageIndex, Refresh);
                    if (filter != null) filter.CurrentDocument = FoldersCollection;
                    result = FoldersCollection.GetAllPages();
                    if (Host != null) Host.Document.EndLoading();
                    return result;
                default:
                    return new IPageSource[] { };
            }
        }

        public IAsyncResult BeginSearch(PageHost filter, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            switch (name)
            {

                case "FileBackupDomains":
                    if (Host != null) Host.Document.BeginLoading();
                    if (Refresh) this.filesCollection = null;
                    return BeginLoadFiles(filter.PageSize, filter.CurrentPageIndex, Refresh, dispatcher, callback, state);
                case "FolderEntrys":
                    if (Host != null) Host.Document.BeginLoading();
                    if (Refresh) this.foldersCollection = null;
                    return BeginLoadFolders(filter.PageSize, filter.CurrentPageIndex, Refresh, dispatcher, callback, state);
                default:
                    return null;
            }
        }

        public IPageSource[] Lookup(PageHost filter, string name, bool Refresh)
        {
            IPageSource[] result;

            switch (name)
            {

                case "FileBackupDomains":
                    if (filter != null) filter.CurrentDocument = FilesCollection;
                    result = FilesCollection.GetAllPages();
                    if (Host != null) Host.Document.EndLoading();
                    return result;
                case "FolderEntrys":
                    if (filter != null) filter.CurrentDocument = FoldersCollection;
                    result = FoldersCollection.GetAllPages();
                    if (Host != null) Host.Document.EndLoading();
                    return result;
                default:
                    return new IPageSource[] { };
            }
        }

        public IPageSource[] Resolve(PageHost filter, string name, bool Refresh)
        {
            IPageSource[] result;

            switch (name)
            {

                case "FileBackupDomains":
                    if (Host != null) Host.Document.BeginLoading();
                    if (Refresh) this.filesCollection = null;
                    EnsureFiles(filter.PageSize, filter.CurrentPageIndex, Refresh);
                    if (filter != null) filter.CurrentDocument = FilesCollection;
                    result = FilesCollection.GetPageItems();
                    if (Host != null) Host.Document.EndLoading();
                    return result;
                case "FolderEntrys":
                    if (Host != null) Host.Document.BeginLoading();
                    if (Refresh) this.foldersCollection = null;
                    EnsureFolders(filter.PageSize, filter.CurrentPageIndex, Refresh);
                    if (filter != null) filter.CurrentDocument = FoldersCollection;
                    result = FoldersCollection.GetPageItems();
                    if (Host != null) Host.Document.EndLoading();
                    return result;
                default:
                    return new IPageSource[] { };
            }
        }

        public IAsyncResult BeginResolve(PageHost filter, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            switch (name)
            {

                case "FileBackupDomains":
                    if (Host != null) Host.Document.BeginLoading();
                    if (Refresh) this.filesCollection = null;
                    return BeginLoadFiles(filter.PageSize, filter.CurrentPageIndex, Refresh, dispatcher, callback, state);
                case "FolderEntrys":
                    if (Host != null) Host.Document.BeginLoading();
                    if (Refresh) this.foldersCollection = null;
                    return BeginLoadFolders(filter.PageSize, filter.CurrentPageIndex, Refresh, dispatcher, callback, state);
                default:
                    return null;
            }
        }

        public IPageSource[] Find(PageHost filter, string name, bool Refresh)
        {
            IPageSource[] result;

            switch (name)
            {

                case "FileBackupDomains":
                    if (filter != null) filter.CurrentDocument = FilesCollection;
                    result = FilesCollection.GetPageItems();
                    if (Host != null) Host.Document.EndLoading();
                    return result;
                case "FolderEntrys":
                    if (filter != null) filter.CurrentDocument = FoldersCollection;
                    result = FoldersCollection.GetPageItems();
                    if (Host != null) Host.Document.EndLoading();
                    return result;
                default:
                    return new IPageSource[] { };
            }
        }

        public IPageSource[] FindByName(string name)
        {
            List<IPageSource> items;
            bool succeeded = true;

            switch (name)
            {

                case "FileBackupDomains":
                    items = new List<IPageSource>();
                    if (FilesCollection.CanUndo == true)
                    {
                        FilesCollection.MovePage(FilesCollection.PageSize, out succeeded);
                        if (succeeded == true)
                        {
                            foreach (ShellItemGroup item in FilesCollection.CurrentItems)
                            {
                                IPageSource viewItem = item;
                                items.Add(viewItem);
                            }
                        }
                    }
                    return (succeeded ? items.ToArray() : null);
                case "FolderEntrys":
                    items = new List<IPageSource>();
                    if (FoldersCollection.CanUndo == true)
                    {
                        FoldersCollection.MovePage(FoldersCollection.PageSize, out succeeded);
                        if (succeeded == true)
                        {
                            foreach (FileListView11 item in FoldersCollection.CurrentItems)
                            {
                                IPageSource viewItem = item;
                                items.Add(viewItem);
                            }
                        }
                    }
                    return (succeeded ? items.ToArray() : null);
                default:
                    return new IPageSource[] { };
            }
        }

        public IPageSource[] FindByPath(string name)
        {
            List<IPageSource> items;
            bool succeeded = true;

            switch (name)
            {

                case "FileBackupDomains":
                    items = new List<IPageSource>();
                    if (FilesCollection.CanRedo == true)
                    {
                        FilesCollection.MovePage(-FilesCollection.PageSize, out succeeded);
                        if (succeeded == true)
                        {
                            foreach (ShellItemGroup item in FilesCollection.CurrentItems)
                            {
                                IPageSource viewItem = item;
                                items.Add(viewItem);
                            }
                        }
                    }
                    return (succeeded ? items.ToArray() : null);
                case "FolderEntrys":
                    items = new List<IPageSource>();
                    if (FoldersCollection.CanRedo == true)
                    {
                        FoldersCollection.MovePage(-FoldersCollection.PageSize, out succeeded);
                        if (succeeded == true)
                        {
                            foreach (FileListView11 item in FoldersCollection.CurrentItems)
                            {
                                IPageSource viewItem = item;
                                items.Add(viewItem);
                            }
                        }
                    }
                    return (succeeded ? items.ToArray() : null);
                default:
                    return new IPageSource[] { };
            }
        }

        public void Commit()
        {
            Entity.IsCommitted = true;
        }

        #endregion StanderdProperty
        #endregion Properties
    }
}
