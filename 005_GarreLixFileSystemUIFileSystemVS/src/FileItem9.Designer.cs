using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using FolderEntry = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2;
    public partial class FileItem9 : global::System.Windows.DependencyObject, global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged {
        protected static readonly global::System.Windows.DependencyPropertyKey IdentifierProperty = global::System.Windows.DependencyProperty.RegisterReadOnly(
            "Identifier", // Name of the property
            typeof(string),
            typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9), // Type we registered the PropertyName for
            new global::System.Windows.UIPropertyMetadata("FileCustomImageHandler"));
        public string Identifier {
            get {
                return (string)GetValue(FileItem9.IdentifierProperty.DependencyProperty);
            }
        }

        public string DisplayName {
            get {
                return FormatDisplayName(true);
            }
        }
        
        private string FormatDisplayName(bool detailed) {
            return string.Format("ApplicationID = {0}, FileID = {1}", this.ApplicationId?.Trim(), this.FileId?.Trim());
        }

        public bool IsHidden {
            get {
                return false;
            }
        }

        public global::System.Collections.Generic.List<global::System.WeakReference> Observers {
            get { return this.observers; }
            set { }
        }

        private global::System.Collections.Generic.List<global::System.WeakReference> observers = new global::System.Collections.Generic.List<global::System.WeakReference>();

        public global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record {
            get { return this.Entity; }
            set { this.Entity = value as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2; }
        }

        global::System.WeakReference parentReference = null;
        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.PagedFileView2.RecordLocator Parent {
            get {
                if (this.parentReference == null)
                    return null;
                return this.parentReference.Target as global::GarreLix.FileSystem.UI.FileSystemVShellDB.PagedFileView2.RecordLocator;
            }

            set {
                this.parentReference = new global::System.WeakReference(value);
            }
        }

        public override string ToString() {
            return this.DisplayName;
        }

        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument Document {
            get {
                return this.Page?.Host;
            }
        }

        global::GarreLix.FileSystem.UI.FileSystemVShellDB.ItemCollectionModel page = null;
        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.ItemCollectionModel Page {
            get {
                return page;
            }

            set {
                page = value;
            }
        }

        public object Tag = null;

        public static readonly global::System.Windows.DependencyProperty ModeProperty = global::System.Windows.DependencyProperty.Register(nameof(Mode),
                typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode), // PropertyValue type
                typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9), // The type to register the PropertyName for
                new global::System.Windows.UIPropertyMetadata(global::GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode.Normal /* default value */));

        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode Mode {
            get {
                return (global::GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode)GetValue(ModeProperty);
            }
            set {
                SetValue(ModeProperty, value);
            }
        }

        public bool IsCollapsed {
            get {
                return false;
            }
        }

        public void PushIdentityToEntity() {
            entity.Name2 = this.ApplicationId;
            entity.Label = this.FileId;
        }

        public static bool IsGlobalDirty = false;

        bool isDirty = false;
        public bool IsDirty
        {
            get { return isDirty; }

            set {
                isDirty = value;
                if (value)
                    IsGlobalDirty = true;
            }
        }

        public bool IsActive {
            get {
                return (Entity != null) ? Entity.IsHidden : true;
            }
            set {
                if (Entity != null)
                Entity.IsHidden = value;
            }
        }

        public bool AutoLoad {
            get {
                return (Entity != null) ? Entity.IsPinned : true;
            }
            set {
                if (Entity != null)
                Entity.IsPinned = value;
            }
        }

        public static readonly global::System.Windows.DependencyProperty IsSelectedProperty = global::System.Windows.DependencyProperty.Register(nameof(IsSelected),
                typeof(bool), // PropertyValue type
                typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9), // The type to register the PropertyName for
                new global::System.Windows.UIPropertyMetadata(
                    false, /* default value */
                    null,
                    null
                ));

        public bool IsSelected {
            get {
                return (bool)GetValue(IsSelectedProperty);
            }
            set {
                SetValue(IsSelectedProperty, value);
            }
        }

        public static readonly global::System.Windows.DependencyProperty NeedsRefreshProperty = global::System.Windows.DependencyProperty.Register(nameof(NeedsRefresh),
                typeof(bool), // PropertyValue type
                typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9), // The type to register the PropertyName for
                new global::System.Windows.UIPropertyMetadata(
                    false, /* default value */
                    null,
                    null
                ));

        public bool NeedsRefresh {
            get {
                if (this.entity == null)
                    return (bool)GetValue(NeedsRefreshProperty);
                return ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)this.entity).NeedsRefresh;
            }
            set {
                ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)this.entity).NeedsRefresh = value;
                SetValue(NeedsRefreshProperty, value);
            }
        }

        global::System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
        global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2 entity = null;

        bool isClearing = false;
        string cachedApplicationId = null;
        string cachedFileId = null;

        public FileItem9() {
            _delChanged = new global::System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
        }

        public FileItem9(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2 entity) : this() 
        {
            this.Entity = entity;
        }

        public global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2 Entity {
            get {
                // lazy loading
                if (this.entity == null && (!this.isClearing))
                {
                    var found = this.Parent?.FindRecord(this.cachedApplicationId, this.cachedFileId);
                    if (found != null)
                        this.Entity = found;
                }
                return this.entity;
            }
            set {
                if ((object.ReferenceEquals(value, this.entity) != true)) {
                    if ((this.entity != null)) {
                        this.entity.PropertyChanged -= this._delChanged;
                    }
                    this.entity = null;

                    if (!global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    {
                        if (value is FolderEntry)
                        {
                            this.entity = value as FolderEntry;

                            if ((this.entity != null)) {
                                this.entity.PropertyChanged += this._delChanged;
                            }
                            this.BindEntity(this.entity);
                        }
                    }
                    else
                    {
                        if (value is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14)
                        {
                            this.entity = value as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14;

                            if ((this.entity != null)) {
                                this.entity.PropertyChanged += this._delChanged;
                            }
                            this.BindEntity(this.entity);
                        }
                    }
                    if (this.entity == null)
                        this.BindEntity(null);
                }
            
            }
        }
        
        protected void BindEntity(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2 value) {
            global::System.Threading.SendOrPostCallback apply;
            if ((this.entity != null)) {
                apply = (object v) => {
                    SetValue(ApplicationIdProperty, this.entity.Name2);
                    cachedApplicationId = this.entity.Name2;
                    SetValue(FileIdProperty, this.entity.Label);
                    cachedFileId = this.entity.Label;
                    SetValue(FileItem9.RatioProperty, this.entity.Size);
                    SetValue(LabelProperty, this.entity.Path2);
                    SetValue(IsCheckedProperty, this.entity.IsSelected);
                };
            }
            else {
                apply = (object v) => {
                    // إلغاء تعيين خصائص كائن مقابل إن ألغيت العنوان المرجعي لكنائن العنصر
                    isClearing = true;

                    ClearValue(FileItem9.ApplicationIdProperty);
                    ClearValue(FileItem9.FileIdProperty);
                    ClearValue(FileItem9.RatioProperty);
                    ClearValue(FileItem9.LabelProperty);
                    ClearValue(FileItem9.IsCheckedProperty);

                    isClearing = false;
                };
            }

            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(apply, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
            else
                apply(null);

            IsDirty = false;
        }
        
        public static readonly global::System.Windows.DependencyProperty ApplicationIdProperty = global::System.Windows.DependencyProperty.Register(nameof(ApplicationId),
                typeof(string), // PropertyValue type
                typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9), // The type to register the PropertyName for
                new global::System.Windows.UIPropertyMetadata(
                    null, /* default value */
                    null, 
                    null
                ));
        
        public static readonly global::System.Windows.DependencyProperty FileIdProperty = global::System.Windows.DependencyProperty.Register(nameof(FileId),
                typeof(string), // PropertyValue type
                typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9), // The type to register the PropertyName for
                new global::System.Windows.UIPropertyMetadata(
                    null, /* default value */
                    null, 
                    null
                ));

        public static readonly global::System.Windows.DependencyProperty RatioProperty = global::System.Windows.DependencyProperty.Register(nameof(Ratio),
                typeof(global::System.Nullable<double>), // PropertyValue type
                typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9), // The type to register the PropertyName for
                new global::System.Windows.UIPropertyMetadata(
                    (double?)null, /* default value */
                    (obj, e) => {
                        var o = obj as global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9;
                        if (o.Entity == null) return;
                        o.Entity.IsDeferred = true;
                        o.Ratio = (double?)e.NewValue;
                        o.Entity.IsDeferred = false;
                    },
                    null
                ));
        
        public static readonly global::System.Windows.DependencyProperty LabelProperty = global::System.Windows.DependencyProperty.Register(nameof(Label),
                typeof(string), // PropertyValue type
                typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9), // The type to register the PropertyName for
                new global::System.Windows.UIPropertyMetadata(
                    null, /* default value */
                    (obj, e) => {
                        var o = obj as global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9;
                        if (o.Entity == null) return;
                        o.Entity.IsDeferred = true;
                        o.Label = (string)e.NewValue;
                        o.Entity.IsDeferred = false;
                    },
                    null
                ));

        public static readonly global::System.Windows.DependencyProperty IsCheckedProperty = global::System.Windows.DependencyProperty.Register(nameof(IsChecked),
                typeof(global::System.Nullable<bool>), // PropertyValue type
                typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9), // The type to register the PropertyName for
                new global::System.Windows.UIPropertyMetadata(
                    (bool?)null, /* default value */
                    (obj, e) => {
                        var o = obj as global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9;
                        if (o.Entity == null) return;
                        o.Entity.IsDeferred = true;
                        o.IsChecked = (bool?)e.NewValue;
                        o.Entity.IsDeferred = false;
                    },
                    null
                ));
        
        public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new global::System.ComponentModel.PropertyChangingEventArgs(string.Empty);

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanging() {
            this.PropertyChanging?.Invoke(this, FileItem9.emptyChangingArgs);
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            this.PropertyChanged?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        
        private void OnEntityPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e) {
            global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2 setValue = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2;
            if ((setValue.IsDeferred)) {                                
                this.PropertyChanged?.Invoke(sender, e);
                return;
            }
            this.DispatchEntityChange(setValue, e);
        }

        protected void DispatchEntityChange(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2 record, 
        global::System.ComponentModel.PropertyChangedEventArgs e) {
            global::System.Threading.SendOrPostCallback apply = (object v) => {
                string propertyName = e.PropertyName;
                switch (propertyName)
                {
                    case "Name2":
                        if ((string)GetValue(ApplicationIdProperty) != entity.Name2) {
                            SetValue(ApplicationIdProperty, entity.Name2);
                            cachedApplicationId = entity.Name2;
                        }
                        break;
                    case "Label":
                        if ((string)GetValue(FileIdProperty) != entity.Label) {
                            SetValue(FileIdProperty, entity.Label);
                            cachedFileId = entity.Label;
                        }
                        break;
                    case "Size":
                        if (((double?)GetValue(FileItem9.RatioProperty)) != entity.Size) {
                            SetValue(FileItem9.RatioProperty, entity.Size);
                        }
                        break;
                    case "Path2":
                        if ((string)GetValue(LabelProperty) != entity.Path2) {
                            SetValue(LabelProperty, entity.Path2);
                        }
                        break;
                    case "IsSelected":
                        if (((bool?)GetValue(FileItem9.IsCheckedProperty)) != entity.IsSelected) {
                            SetValue(FileItem9.IsCheckedProperty, entity.IsSelected);
                        }
                        break;
                }
                this.PropertyChanged?.Invoke(record, e);
            };

            if (!this.Dispatcher.CheckAccess())
                this.Dispatcher.Invoke(apply, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
            else
                apply(null);
        }
        
        public static global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9 Create() {
            return FileItem9.Create(false);
        }
        
        public static global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9 Create(bool withoutEntity) {
            global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9 item = null;
            if (withoutEntity == false)
            {
                if (!global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    item = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9(
                        new FolderEntry());
                else
                    item = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9(
                        new global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14());
                item.IsActive = false;
                item.AutoLoad = false;
            }
            else
                item = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem9();

            if (item != null)
            {
                item.IsDirty = true;
            }
            return item;
        }
        
        public void Activate() {
        }
        
        public void Deactivate() {
        }

        public string ApplicationId {
            get {
                global::System.Windows.Threading.DispatcherOperationCallback read = (object v) => {
                    if (AutoLoad)
                    {
                        if (this.entity == null) {
                            var found = this.Parent?.FindRecord(this.cachedApplicationId, this.cachedFileId);
                            if (found != null)
                                this.Entity = found;
                        }

                        if (entity != null)
                            return this.entity.Name2;
                    }
                    return (string)GetValue(FileItem9.ApplicationIdProperty);
                };
                if (!this.Dispatcher.CheckAccess())
                    return (string)this.Dispatcher.Invoke(read, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                return (string)read(null);
            }
            set {
            }
        }
        
        public string FileId {
            get {
                global::System.Windows.Threading.DispatcherOperationCallback read = (object v) => {
                    if (AutoLoad)
                    {
                        if (this.entity == null) {
                            var found = this.Parent?.FindRecord(this.cachedApplicationId, this.cachedFileId);
                            if (found != null)
                                this.Entity = found;
                        }

                        if (entity != null)
                            return this.entity.Label;
                    }
                    return (string)GetValue(FileItem9.FileIdProperty);
                };
                if (!this.Dispatcher.CheckAccess())
                    return (string)this.Dispatcher.Invoke(read, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                return (string)read(null);
            }
            set {
            }
        }
        
        public global::System.Nullable<double> Ratio {
            get {
                global::System.Windows.Threading.DispatcherOperationCallback read = (object v) => {
                    if (AutoLoad)
                    {
                        if (this.entity == null) {
                            var found = this.Parent?.FindRecord(this.cachedApplicationId, this.cachedFileId);
                            if (found != null)
                                this.Entity = found;
                        }

                        if (entity != null)
                            return this.entity.Size;
                    }
                    return (double?)GetValue(FileItem9.RatioProperty);
                };
                if (!this.Dispatcher.CheckAccess())
                    return (double?)this.Dispatcher.Invoke(read, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                return (double?)read(null);
            }
            set {
                global::System.Threading.SendOrPostCallback apply = (object v) => {
                    if ((this.entity.Size.HasValue != value.HasValue || (value.HasValue && this.entity.Size.Value != value.Value))) {
                        entity.Size = value;
                        IsDirty = true;
                        IsGlobalDirty = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(apply, System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
                else
                    apply(value);
            }
        }
        
        public string Label {
            get {
                global::System.Windows.Threading.DispatcherOperationCallback read = (object v) => {
                    if (AutoLoad)
                    {
                        if (this.entity == null) {
                            var found = this.Parent?.FindRecord(this.cachedApplicationId, this.cachedFileId);
                            if (found != null)
                                this.Entity = found;
                        }

                        if (entity != null)
                            return this.entity.Path2;
                    }
                    return (string)GetValue(FileItem9.LabelProperty);
                };
                if (!this.Dispatcher.CheckAccess())
                    return (string)this.Dispatcher.Invoke(read, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                return (string)read(null);
            }
            set {
                global::System.Threading.SendOrPostCallback apply = (object v) => {
                    if ((this.entity.Path2 != value)) {
                        entity.Path2 = value;
                        IsDirty = true;
                        IsGlobalDirty = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(apply, System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
                else
                    apply(value);
            }
        }

        public global::System.Nullable<bool> IsChecked {
            get {
                global::System.Windows.Threading.DispatcherOperationCallback read = (object v) => {
                    if (AutoLoad)
                    {
                        if (this.entity == null) {
                            var found = this.Parent?.FindRecord(this.cachedApplicationId, this.cachedFileId);
                            if (found != null)
                                this.Entity = found;
                        }

                        if (entity != null)
                            return this.entity.IsSelected;
                    }
                    return (bool?)GetValue(FileItem9.IsCheckedProperty);
                };
                if (!this.Dispatcher.CheckAccess())
                    return (bool?)this.Dispatcher.Invoke(read, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                return (bool?)read(null);
            }
            set {
                global::System.Threading.SendOrPostCallback apply = (object v) => {
                    if ((this.entity.IsSelected.HasValue != value.HasValue || (value.HasValue && this.entity.IsSelected.Value != value.Value))) {
                        entity.IsSelected = value;
                        IsDirty = true;
                        IsGlobalDirty = true;
                    }
                };
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(apply, System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
                else
                    apply(value);
            }
        }

        global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeWrapper folderNode = null;
        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileChangeWrapper FolderNode {
            get {
                if ((folderNode != null) && !((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)folderNode.Entity).NeedsRefresh)
                    return folderNode;
                this.folderNode = global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.TaskTree.FindEntry(this.ApplicationId);
                return this.folderNode;
            }
            set {
                if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    // FileEntry14 keeps the application node (found by ApplicationId) as FileNode; its FolderNode is the file entry.
                    (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14).FileNode = 
                        value.Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord;
                else
                    (Entity as FolderEntry).FolderNode = 
                        value.Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8;                
                this.folderNode = value;
            }
        }

        global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemViewModel childNode = null;
        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemViewModel ChildNode {
            get {
                if ((childNode != null) && !((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)childNode.DataContext).NeedsRefresh)
                    return childNode;
                this.childNode = global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.ShareSink.FindEntry(this.FileId);
                return this.childNode;
            }
            set {
                if (!global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                    (Entity as FolderEntry).ChildNode = 
                        value.DataContext as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8;
                this.childNode = value;
            }
        }

        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Children {
            get {
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] r;
                if (ExtraNodes == null || ExtraNodes.Length == 0) {
                    r = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[2];
                    r[0] = FolderNode;
                    r[1] = ChildNode;
                    return  r;
                }
                else {
                    r = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[2];
                    r[0] = FolderNode;
                    r[1] = ChildNode;
                    return r.Union(ExtraNodes).ToArray();
                }
            }
        }

        public void Save(RecordKind[] kinds = null) {
        }
        
        public void Discard() {
        }
        
        protected global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] ExtraNodes {
            get {
                return null;
            }
        }

        public bool IsReadOnly2 {
            get { return false; }
        }

        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Siblings {
            get {
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[0];
            }
        }
        
        global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost[] filters = null;
        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost[] Filters {
            get {
                if (filters == null)
                {
                    filters = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost[0];
                }
                return filters;
            }
            set {
                if (value == null) filters = null;
            }
        }

        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Select(
            global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view,
            string key,
            bool Refresh) {
            return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[0];
        }

        public System.IAsyncResult BeginSelect(global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view,
            string key,
            bool Refresh,
            System.Windows.Threading.Dispatcher dispatcher,
            System.AsyncCallback callback,
            object state) {
            return null;
        }

        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Collect(global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view,
            string key,
            bool Refresh) {
            return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[0];
        }
        
        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Search(
            global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view,
            string key,
            bool Refresh) {
            return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
        }

        public System.IAsyncResult BeginSearch(global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view,
            string key,
            bool Refresh,
            System.Windows.Threading.Dispatcher dispatcher,
            System.AsyncCallback callback,
            object state) {
            return null;
        }

        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Lookup(
            global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view,
            string key,
            bool Refresh) {
            return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
        }
        
        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Resolve(
            global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view,
            string key,
            bool Refresh) {
            return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
        }

        public System.IAsyncResult BeginResolve(global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view,
            string key,
            bool Refresh,
            System.Windows.Threading.Dispatcher dispatcher,
            System.AsyncCallback callback,
            object state) {
            return null;
        }

        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Find(
            global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view,
            string key,
            bool Refresh) {
            return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
        }

        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] FindByName(
            string key) {
            return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
        }
        
        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] FindByPath(
            string key) {
            return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[0];
        }
        
        public void Commit() {   
            ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).NeedsRefresh = true;
        }
    }
}
