/*
 * Wraps one file-system record (FileRecord18) as a WPF dependency object so its fields can be
 * bound in the UI. Assigning Data attaches a PropertyChanged handler to the record, and BindEntity
 * then copies the record's fields into dependency properties on the object's own dispatcher thread
 * and passes the record on to the Options, Stats and Sorting helpers. CopyToEntity later writes
 * the edited values back. FileSystemSyncView.IsInitialized decides which record type Data accepts.
 * After the record is released, the Data getter can fetch it again from the weakly held Context,
 * using the title remembered in entityKey as the lookup key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Markup;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemDataSource : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {

    #region Class & Property Declarations

        #region Calculated Properties

        /// <summary>
        /// There is no setter, so this is read-only from here. The value is read through the
        /// DependencyProperty that IdentifierProperty exposes, so it changes only when that
        /// property is set on this object.
        /// </summary>
        public string Identifier
        {
            get { return (string)GetValue(IdentifierProperty.DependencyProperty); }
        }

        #endregion

        /// <summary>
        /// Nothing is stored here; each read formats DisplayName2 again, so the value always
        /// follows the current DisplayName2 dependency property.
        /// </summary>
        public string DisplayName
        {
            get { return FormatDisplayName(true); }
        }

        /// <summary>
        /// When DisplayName2 is null, ?. gives null and string.Format writes an empty string in its
        /// place. For example, "  report.txt " becomes "report.txt" and null becomes "".
        /// </summary>
        private string FormatDisplayName(bool full)
        {
            return string.Format("{0}", DisplayName2?.Trim());
        }

        /// <summary>
        /// This ignores the record and reads false for every item. The record's own hidden flag is
        /// reached through IsHidden10.
        /// </summary>
        public bool IsHidden
        {
            get { return false; }
        }

        /// <summary>
        /// The value is kept in a dependency property, so it can be bound or styled, and it falls
        /// back to the property's default until it is set.
        /// </summary>
        public ContentMode ViewMode
        {
            get { return (ContentMode)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }

        #region Implementation

        private List<WeakReference> weakObservers = new List<WeakReference>();
        /// <summary>
        /// The getter hands out the same list instance each time, so callers add and remove weak
        /// entries on it directly. Because entries are weak, an observer listed here can still be
        /// garbage collected.
        /// </summary>
        public List<WeakReference> Observers
        {
            get { return weakObservers; }
            set
            {

            }
        }


        /// <summary>
        /// This goes through the Data getter, so reading it can trigger a reload from Context. A
        /// null record gives null, and a record that is not a RecordBase makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record
        {
            get { return (GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Data; }
        }

        /// <summary>
        /// Holding the filter only weakly means this item does not keep it alive. Once the filter
        /// is collected, Context reads null and the Data getter can no longer reload a record.
        /// </summary>
        WeakReference contextReference = null;

        public FileFilterCatalog.ColumnFilterBase Context
        {
            get { return contextReference == null ? null : contextReference.Target as FileFilterCatalog.ColumnFilterBase; }
            // Assigning null still stores a new WeakReference, whose Target is null, so Context
            // reads back null.
            set { contextReference = new WeakReference(value); }
        }

        
		/// <summary>
		/// WPF falls back to ToString when it shows an item without a template, so such an item
		/// appears as its trimmed display name.
		/// </summary>
		public override string ToString()
		{            
		    return DisplayName;
		}

        /// <summary>
        /// The document is reached through the page, so this stays null until page has been
        /// assigned.
        /// </summary>
        public IPagedDocument Document
        {
            get { return page != null ? page.Document : null; }
        }
        
        PageContext pageContext = null;
        public PageContext page
        {
            get { return pageContext; }
            set { pageContext = value; }
        }

        public object Tag = null;

        /// <summary>
        /// Like IsHidden, this is a constant that reads false for every item. The bindable
        /// selection state is IsSelected.
        /// </summary>
        public bool IsSelected2
        {
            get
            {
                return false;
            }
        }
        
		
        /// <summary>
        /// Only Title, IsChecked, IsVisible and Modified are written back. Parent and LinkedItem are then
        /// set again from the record's own Parent and LinkedItem. The record is cast to the same type
        /// that the Data setter accepts for the current IsInitialized state.
        /// </summary>
        public void CopyToEntity()
        {
            dataEntity.Title = Title;
            dataEntity.IsChecked = IsChecked;
            dataEntity.IsVisible = IsVisible;
            dataEntity.Modified = Modified;
            if (!FileSystemSyncView.IsInitialized) {
               
                if (Parent != null) { Parent.Data = (dataEntity as GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord).Parent as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18; }
                
            } else {
                
                if (Parent != null) { Parent.Data = (dataEntity as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).Parent as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18; }
                
            }            
            
            if (!FileSystemSyncView.IsInitialized) {
               
                if (LinkedItem != null) { LinkedItem.Data = (dataEntity as GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord).LinkedItem; }
                
            } else {
                
                if (LinkedItem != null) { LinkedItem.Data = (dataEntity as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).LinkedItem; }
                
            }
        }

        private bool isModified = false;

        /// <summary>
        /// Setting this to true also sets IsRefreshing to true. Setting it to false changes only
        /// this item's own flag.
        /// </summary>
        public bool IsModified {
            get { return isModified; }
            set
            {
                isModified = value;
                if (value) IsRefreshing = true;
            }
        }

        
        /// <summary>
        /// With no record, the getter reads true and the setter drops the value. Because both go
        /// through Data, they may first reload a record from Context.
        /// </summary>
        public bool IsPublished
        {
            get { return Data != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Data).IsPublished : true; }
            set { if (Data != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Data).IsPublished = value; }
        }

        /// <summary>
        /// This follows the same pattern as IsPublished: it reads true when there is no record,
        /// ignores writes when there is no record, and may reload through Data.
        /// </summary>
        public bool IsHidden10
        {
            get { return Data != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Data).IsHidden10 : true; }
            set { if (Data != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Data).IsHidden10 = value; }
        }


        /// <summary>
        /// Selection is kept in a dependency property so the UI can bind to it two-way.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }


        public bool IsEnabled
        {
            // This reads the field dataEntity rather than Data, so it never triggers a reload and
            // needs a record to be bound already.
            get { return ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)dataEntity).IsEnabled; }
            set
            {
                ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)dataEntity).IsEnabled = value;
                SetValue(IsExpandedProperty, value);
            }
        }

        #endregion
        
        #region Original code

        /// <summary>
        /// Each view field below is paired with a bool flag that starts false. The Alt fields hold
        /// a second set of the same view types.
        /// </summary>
        private System.Windows.Threading.Dispatcher uiDispatcher = null;
        private FileBackupStoreView backupStoreView = null;
        private bool backupStoreViewLoaded = false;
        private DataFeedAgent dataFeedAgent = null;
        private bool dataFeedAgentLoaded = false;
        private FileListView10 sortView = null;
        private bool sortViewLoaded = false;
        private FileListView10 sortView2 = null;
        private bool sortView2Loaded = false;
        private FileFilterCatalog filterCatalog = null;
        private bool filterCatalogLoaded = false;
        private FolderLinkView folderLinkView = null;
        private bool folderLinkViewLoaded = false;
        private EntryQueryView entryQueryView = null;
        private bool entryQueryViewLoaded = false;
        private FolderNoteList folderNoteList = null;
        private bool folderNoteListLoaded = false;
        private FileQueryView fileQueryView = null;
        private bool fileQueryViewLoaded = false;
        private FileColumns fileColumns = null;
        private bool fileColumnsLoaded = false;
        private FileListView17 fileListView17 = null;
        private bool fileListView17Loaded = false;
        private FileListView9 fileListView9 = null;
        private bool fileListView9Loaded = false;
        private FileListView16 fileListView16 = null;
        private bool fileListView16Loaded = false;
        private FileListView3 fileListView3 = null;
        private bool fileListView3Loaded = false;
        private FileListControl2 fileListControl2 = null;
        private bool fileListControl2Loaded = false;
        private FileListView4 fileListView4 = null;
        private bool fileListView4Loaded = false;
        private FileListView13 fileListView13 = null;
        private bool fileListView13Loaded = false;
        private FileListControl fileListControl = null;
        private bool fileListControlLoaded = false;
        private FileListView8 fileListView8 = null;
        private bool fileListView8Loaded = false;
        private FileListView12 fileListView12 = null;
        private bool fileListView12Loaded = false;
        private FileListView7 fileListView7 = null;
        private bool fileListView7Loaded = false;
        private FileListView fileListView = null;
        private bool fileListViewLoaded = false;
        private FileListView6 fileListView6 = null;
        private bool fileListView6Loaded = false;
        private FileSystemVShellView shellView = null;
        private bool shellViewLoaded = false;
        private FileListView15 fileListView15 = null;
        private bool fileListView15Loaded = false;
        private FileListFilter fileListFilter = null;
        private bool fileListFilterLoaded = false;
        private FileQueryView fileQueryViewAlt = null;
        private bool fileQueryViewAltLoaded = false;
        private FileColumns fileColumnsAlt = null;
        private bool fileColumnsAltLoaded = false;
        private FileListView17 fileListView17Alt = null;
        private bool fileListView17AltLoaded = false;
        private FileListView9 fileListView9Alt = null;
        private bool fileListView9AltLoaded = false;
        private FileListView16 fileListView16Alt = null;
        private bool fileListView16AltLoaded = false;
        private FileListView3 fileListView3Alt = null;
        private bool fileListView3AltLoaded = false;
        private FileListControl2 fileListControl2Alt = null;
        private bool fileListControl2AltLoaded = false;
        private FileListView4 fileListView4Alt = null;
        private bool fileListView4AltLoaded = false;
        private FileListView13 fileListView13Alt = null;
        private bool fileListView13AltLoaded = false;
        private FileListControl fileListControlAlt = null;
        private bool fileListControlAltLoaded = false;
        private FileListView8 fileListView8Alt = null;
        private bool fileListView8AltLoaded = false;
        private FileListView12 fileListView12Alt = null;
        private bool fileListView12AltLoaded = false;
        private FileListView7 fileListView7Alt = null;
        private bool fileListView7AltLoaded = false;
        private FileListView fileListViewAlt = null;
        private bool fileListViewAltLoaded = false;
        private FileListView6 fileListView6Alt = null;
        private bool fileListView6AltLoaded = false;
        private FileSystemVShellView shellViewAlt = null;
        private bool shellViewAltLoaded = false;
        private FileListView15 fileListView15Alt = null;
        private bool fileListView15AltLoaded = false;
        private FileListFilter fileListFilterAlt = null;
        private bool fileListFilterAltLoaded = false;


        private PageHost[] childPages = null;

        /// <summary>
        /// A single delegate instance is created once in the constructor. The Data setter uses this
        /// same instance for both += and -=, so the removal matches the handler that was added.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;

        /// <summary>
        /// The helpers are created here, before any record arrives, so BindEntity can assign
        /// Options.Data, Stats.Data and Sorting.Data without null checks.
        /// </summary>
        public FileSystemDataSource()
        {
            _delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnRecordPropertyChanged);

            Options = new FileSystemDataSource.ItemOptionsView(this);
            Stats = new FileSystemDataSource.StatsView(this);
            Sorting = new FileSystemDataSource.SortView(this);            
        }
        /// <summary>
        /// Chaining to this() builds _delChanged and the helpers before Data is assigned. An entity
        /// whose type does not match the current IsInitialized state is ignored, and Data stays
        /// null.
        /// </summary>
        public FileSystemDataSource(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 entity) : 
                this()
        {
            Data = entity;
        }
        public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 Data {
            get
            {
                // This reload runs only when no record is held and no clear is in progress.
                // Example: an item bound to a record titled "a.txt" is later given Data = null,
                // which keeps entityKey as "a.txt". The next read calls
                // Context.GetFilterTerm("a.txt"), and a found record is assigned through the
                // setter so the handler and bindings are set up again.
                if (dataEntity == null && !isClearing)
                {
                    FileFilterCatalog.ColumnFilterBase context = Context;
                    GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 entity = context != null ? context.GetFilterTerm(entityKey) : null;
                    // When Context is gone or finds nothing, nothing is assigned and the getter
                    // returns null.
                    if (entity != null) Data = entity;
                }

                return dataEntity;
            }
			set
            {
                // Nothing happens unless the new value is a different reference. The old record's
                // handler is removed first when a record of the accepted type replaces it or null
                // releases it, so it no longer raises OnRecordPropertyChanged on this item.
                if (value != dataEntity)
                {
                    // TrvDeregisterHandlers
                    if (dataEntity != null && (value == null || (FileSystemSyncView.IsInitialized ? value is GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer : value is GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord))) dataEntity.PropertyChanged -= _delChanged;
                    if (value == null) dataEntity = null;

                    // FileSystemSyncView.IsInitialized decides which record type is accepted. Null
                    // releases dataEntity; a value of any other type leaves it unchanged. In both
                    // cases BindEntity is not called.
                    if (!FileSystemSyncView.IsInitialized) {                        
                        if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord) {
                            dataEntity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord;
                            
                            if (dataEntity != null) dataEntity.PropertyChanged += _delChanged;

                            
                            // dataEntity already holds the new record at this point, so BindEntity
                            // takes its copy branch.
                            BindEntity(dataEntity);
                        }
                    } else {
                        if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer) {
                            dataEntity = value as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer;
                            
                            if (dataEntity != null) dataEntity.PropertyChanged += _delChanged;

                            
                            BindEntity(dataEntity);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This holds only a record of the type accepted for the current IsInitialized state, or
        /// null.
        /// </summary>
        private GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 dataEntity = null;
        private bool isClearing = false;
        /// <summary>
        /// This is the Title of the most recently bound record. It is kept after the record is
        /// released so the Data getter can look the record up again.
        /// </summary>
        private string entityKey = null;

        protected void BindEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 value)
        {
            // The branch is chosen by dataEntity, not by the value parameter. The parameter is
            // used only for the helpers below.
            if (dataEntity != null) {

                Action<object> update = new Action<object>(delegate(object v) 
                {
                SetValue(TitleProperty, dataEntity.Title);
                // The reload key is the title at bind time, taken in the same step that fills
                // TitleProperty.
                entityKey = dataEntity.Title;
                SetValue(PathProperty, dataEntity.Path);
                SetValue(DescriptionProperty, dataEntity.Description);
                SetValue(DisplayName2Property, dataEntity.DisplayName2);
                SetValue(IsCheckedProperty, dataEntity.IsChecked);
                SetValue(SizeProperty, dataEntity.Size);
                SetValue(CompressedSizeProperty, dataEntity.CompressedSize);
                SetValue(IsVisibleProperty, dataEntity.IsVisible);
                // Modified is the only field that is not copied as is; it passes through
                // NormalizeKind with true first.
                SetValue(ModifiedProperty, NormalizeKind(dataEntity.Modified, true));

                                        
            });
                // Dependency property values may only be set on the thread that owns this object.
                // Invoke is synchronous, so every value is copied before Options, Stats and
                // Sorting get the record below.
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(update, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                else
                    update(null);

            } else {

                                    
                // The clear steps run through the same dispatcher check as the copy, because
                // ClearValue is also restricted to the owning thread.
                Action<object> clear = new Action<object>(delegate(object v) {                        
                // isClearing stays true until Parent and LinkedItem are also cleared. This keeps the
                // Data getter from loading a record again in the meantime.
                isClearing = true;
                // ClearValue removes the local value rather than storing null, so each property
                // falls back to its registered default.
                ClearValue(TitleProperty);
                ClearValue(PathProperty);
                ClearValue(DescriptionProperty);
                ClearValue(DisplayName2Property);
                ClearValue(IsCheckedProperty);
                ClearValue(SizeProperty);
                ClearValue(CompressedSizeProperty);
                ClearValue(IsVisibleProperty);
                ClearValue(ModifiedProperty);
                // The related items release their records as well. Assigning Data = null on them
                // does not call their BindEntity.
                if (Parent != null) { Parent.Data = null; }
                if (LinkedItem != null) { LinkedItem.Data = null; }
                isClearing = false;

                                        
            });
                // The one-element array holds a single null, which becomes the delegate's object
                // argument. The Background priority only sets the item's place in the dispatcher
                // queue, because Invoke still waits for the delegate to finish.
                if (!this.Dispatcher.CheckAccess())
                    this.Dispatcher.Invoke(clear, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
                else
                    clear(null);

            }
            
            // The helpers receive the parameter in both branches, so they follow the same record
            // as this item, including null.
            Options.Data = value;
            Stats.Data = value;
            Sorting.Data = value;
            // Setting IsModified to false does not touch IsRefreshing, which is static and shared by
            // every item, so it is left as is because other items may have raised it.
            IsModified = false;
        }
        
        /// <summary>
        /// This single instance is shared by every item and every raise. Its property name is
        /// empty, so listeners are not told which property is changing.
        /// </summary>
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// The event is raised only when at least one handler is attached, and it always carries
        /// the shared, unnamed arguments.
        /// </summary>
        protected void OnPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Unlike OnPropertyChanging, this builds new arguments on each call, carrying the given
        /// property name.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        

        #endregion

    #endregion
    }
}
