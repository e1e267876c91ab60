namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    #region Value Objects
    #region GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry Value Objects.

    public partial class FileItemView : System.Windows.DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        public partial class ItemBinder : System.Windows.DependencyObject
        {
            public static readonly System.Windows.DependencyProperty FlagEnabledProperty = System.Windows.DependencyProperty.Register("FlagEnabled", typeof(System.Boolean), typeof(ItemBinder), new System.Windows.UIPropertyMetadata(false, (obj, e) =>
            {
                var d = obj as ItemBinder;
                if (d.DataSource == null) return;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = true;
                d.FlagEnabled = (System.Boolean)e.NewValue;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = false;
            }));
            #region Preparing IsReadOnly Dependency Property for UI refresh.

            public static readonly System.Windows.DependencyProperty IsReadOnlyProperty = System.Windows.DependencyProperty.Register("IsReadOnly", typeof(System.Boolean), typeof(ItemBinder), new System.Windows.UIPropertyMetadata(false, (obj, e) =>
            {
                var d = obj as ItemBinder;
                if (d.DataSource == null) return;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = true;
                d.IsReadOnly = (System.Boolean)e.NewValue;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = false;
            }));
            #endregion Preparing IsReadOnly Dependency Property for UI refresh.
            #region Preparing IsSelected Nullable property for UI refresh.
            public static readonly System.Windows.DependencyProperty IsSelectedProperty = System.Windows.DependencyProperty.Register("IsSelected", typeof(System.Nullable<System.Boolean>), typeof(ItemBinder), new System.Windows.UIPropertyMetadata(default(System.Nullable<System.Boolean>), (obj, e) =>
            {
                var d = obj as ItemBinder;
                if (d.DataSource == null) return;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = true;
                d.IsSelected = (System.Nullable<System.Boolean>)e.NewValue;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = false;
            }));
            #endregion Preparing IsSelected Nullable property for UI refresh.
            #region Preparing IsExpanded Nullable property for UI refresh.
            public static readonly System.Windows.DependencyProperty IsExpandedProperty = System.Windows.DependencyProperty.Register("IsExpanded", typeof(System.Nullable<System.Boolean>), typeof(ItemBinder), new System.Windows.UIPropertyMetadata(default(System.Nullable<System.Boolean>), (obj, e) =>
            {
                var d = obj as ItemBinder;
                if (d.DataSource == null) return;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = true;
                d.IsExpanded = (System.Nullable<System.Boolean>)e.NewValue;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = false;
            }));
            #endregion Preparing IsExpanded Nullable property for UI refresh.
            #region Preparing IsHidden Nullable property for UI refresh.
            public static readonly System.Windows.DependencyProperty IsHiddenProperty = System.Windows.DependencyProperty.Register("IsHidden", typeof(System.Nullable<System.Boolean>), typeof(ItemBinder), new System.Windows.UIPropertyMetadata(default(System.Nullable<System.Boolean>), (obj, e) =>
            {
                var d = obj as ItemBinder;
                if (d.DataSource == null) return;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = true;
                d.IsHidden = (System.Nullable<System.Boolean>)e.NewValue;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = false;
            }));
            #endregion Preparing IsHidden Nullable property for UI refresh.
            #region Preparing IsLocked Nullable property for UI refresh.
            public static readonly System.Windows.DependencyProperty IsLockedProperty = System.Windows.DependencyProperty.Register("IsLocked", typeof(System.Nullable<System.Boolean>), typeof(ItemBinder), new System.Windows.UIPropertyMetadata(default(System.Nullable<System.Boolean>), (obj, e) =>
            {
                var d = obj as ItemBinder;
                if (d.DataSource == null) return;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = true;
                d.IsLocked = (System.Nullable<System.Boolean>)e.NewValue;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = false;
            }));
            #endregion Preparing IsLocked Nullable property for UI refresh.
            #region Preparing IsFavorite Nullable property for UI refresh.
            public static readonly System.Windows.DependencyProperty IsFavoriteProperty = System.Windows.DependencyProperty.Register("IsFavorite", typeof(System.Nullable<System.Boolean>), typeof(ItemBinder), new System.Windows.UIPropertyMetadata(default(System.Nullable<System.Boolean>), (obj, e) =>
            {
                var d = obj as ItemBinder;
                if (d.DataSource == null) return;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = true;
                d.IsFavorite = (System.Nullable<System.Boolean>)e.NewValue;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = false;
            }));
            #endregion Preparing IsFavorite Nullable property for UI refresh.
            #region Preparing IsArchived Nullable property for UI refresh.
            public static readonly System.Windows.DependencyProperty IsArchivedProperty = System.Windows.DependencyProperty.Register("IsArchived", typeof(System.Nullable<System.Boolean>), typeof(ItemBinder), new System.Windows.UIPropertyMetadata(default(System.Nullable<System.Boolean>), (obj, e) =>
            {
                var d = obj as ItemBinder;
                if (d.DataSource == null) return;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = true;
                d.IsArchived = (System.Nullable<System.Boolean>)e.NewValue;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = false;
            }));
            #endregion Preparing IsArchived Nullable property for UI refresh.
            #region Preparing IsDeleted Nullable property for UI refresh.
            public static readonly System.Windows.DependencyProperty IsDeletedProperty = System.Windows.DependencyProperty.Register("IsDeleted", typeof(System.Nullable<System.Boolean>), typeof(ItemBinder), new System.Windows.UIPropertyMetadata(default(System.Nullable<System.Boolean>), (obj, e) =>
            {
                var d = obj as ItemBinder;
                if (d.DataSource == null) return;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = true;
                d.IsDeleted = (System.Nullable<System.Boolean>)e.NewValue;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = false;
            }));
            #endregion Preparing IsDeleted Nullable property for UI refresh.
            #region Preparing IsShared Nullable property for UI refresh.
            public static readonly System.Windows.DependencyProperty IsSharedProperty = System.Windows.DependencyProperty.Register("IsShared", typeof(System.Nullable<System.Boolean>), typeof(ItemBinder), new System.Windows.UIPropertyMetadata(default(System.Nullable<System.Boolean>), (obj, e) =>
            {
                var d = obj as ItemBinder;
                if (d.DataSource == null) return;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = true;
                d.IsShared = (System.Nullable<System.Boolean>)e.NewValue;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = false;
            }));
            #endregion Preparing IsShared Nullable property for UI refresh.
            #region Preparing IsEncrypted Nullable property for UI refresh.
            public static readonly System.Windows.DependencyProperty IsEncryptedProperty = System.Windows.DependencyProperty.Register("IsEncrypted", typeof(System.Nullable<System.Boolean>), typeof(ItemBinder), new System.Windows.UIPropertyMetadata(default(System.Nullable<System.Boolean>), (obj, e) =>
            {
                var d = obj as ItemBinder;
                if (d.DataSource == null) return;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = true;
                d.IsEncrypted = (System.Nullable<System.Boolean>)e.NewValue;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = false;
            }));
            #endregion Preparing IsEncrypted Nullable property for UI refresh.
            #region Preparing IsCompressed Nullable property for UI refresh.
            public static readonly System.Windows.DependencyProperty IsCompressedProperty = System.Windows.DependencyProperty.Register("IsCompressed", typeof(System.Nullable<System.Boolean>), typeof(ItemBinder), new System.Windows.UIPropertyMetadata(default(System.Nullable<System.Boolean>), (obj, e) =>
            {
                var d = obj as ItemBinder;
                if (d.DataSource == null) return;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = true;
                d.IsCompressed = (System.Nullable<System.Boolean>)e.NewValue;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = false;
            }));
            #endregion Preparing IsCompressed Nullable property for UI refresh.
            #region Preparing IsVerified Nullable property for UI refresh.
            public static readonly System.Windows.DependencyProperty IsVerifiedProperty = System.Windows.DependencyProperty.Register("IsVerified", typeof(System.Nullable<System.Boolean>), typeof(ItemBinder), new System.Windows.UIPropertyMetadata(default(System.Nullable<System.Boolean>), (obj, e) =>
            {
                var d = obj as ItemBinder;
                if (d.DataSource == null) return;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = true;
                d.IsVerified = (System.Nullable<System.Boolean>)e.NewValue;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = false;
            }));
            #endregion Preparing IsVerified Nullable property for UI refresh.
            #region Preparing IsMarked Nullable property for UI refresh.
            public static readonly System.Windows.DependencyProperty IsMarkedProperty = System.Windows.DependencyProperty.Register("IsMarked", typeof(System.Nullable<System.Boolean>), typeof(ItemBinder), new System.Windows.UIPropertyMetadata(default(System.Nullable<System.Boolean>), (obj, e) =>
            {
                var d = obj as ItemBinder;
                if (d.DataSource == null) return;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = true;
                d.IsMarked = (System.Nullable<System.Boolean>)e.NewValue;
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)d.DataSource).IsUpdatingFromUI = false;
            }));
            #endregion Preparing IsMarked Nullable property for UI refresh.
        }
        public partial class DateSettingsView : System.Windows.DependencyObject
        {
            #region Constructors
            public DateSettingsView() { _delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnItemPropertyChanged); }

            public DateSettingsView(FileItemView owner) { _delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnItemPropertyChanged); Owner = owner; }
            #endregion Constructors
            #region Properties
            private FileItemView ownerModel = null;
            public FileItemView Owner { get { return ownerModel; } set { ownerModel = value; } }

            private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
            #region DataSource property Backing Field.
            private GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry currentItem = null;
            public GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry DataSource
            {
                get { return currentItem; }
                set
                {
                    if (value == currentItem) return;
                    if (value != null && !(FileSystemSyncView.IsInitialized ? value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem : value is GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)) return;
                    if (currentItem != null) currentItem.PropertyChanged -= _delChanged;
                    currentItem = null;
                    if (!FileSystemSyncView.IsInitialized)
                    {
                        if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)
                        {
                            currentItem = value as GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry;
                            if (currentItem != null) currentItem.PropertyChanged += _delChanged;
                            ApplySource(value);
                        }
                        else ApplySource(null);
                    }
                    else
                    {
                        if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem)
                        {
                            currentItem = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem;
                            if (currentItem != null) currentItem.PropertyChanged += _delChanged;
                            ApplySource(value);
                        }
                        else ApplySource(null);
                    }
                }
            }
            #region 	SetProperties method for part Value Object property.
            protected void ApplySource(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry value)
            {
                {
                    if (value != null)
                    {
                        System.Threading.SendOrPostCallback doDele = delegate(object v)
                        {
                            SetValue(FirstDateProperty, ConvertKind(currentItem.FirstDate, true));
                            SetValue(ModifiedDateProperty, ConvertKind(currentItem.ModifiedDate, true));
                            SetValue(AccessedDateProperty, ConvertKind(currentItem.AccessedDate, true));
                            SetValue(SizeProperty, currentItem.Size);
                        };
                        if (!this.Dispatcher.CheckAccess())
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, doDele, null);
                        else
                            doDele(null);
                    }
                    else
                    {
                        System.Threading.SendOrPostCallback doDele = delegate(object v)
                        {
                            ClearValue(FirstDateProperty);
                            ClearValue(ModifiedDateProperty);
                            ClearValue(AccessedDateProperty);
                            ClearValue(SizeProperty);
                        };
                        if (!this.Dispatcher.CheckAccess())
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, doDele, null);
                        else
                            doDele(null);
                    }

                    Owner.IsEntityChanged = false;
                }
            }
            #endregion 	SetProperties method for part Value Object property.
            #endregion DataSource property Backing Field.
            #endregion Properties
        }
    }
    #endregion GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry Value Objects.
    #endregion Value Objects
}
