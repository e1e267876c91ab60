/*
 * Declares FileItem as a dependency object that exposes a data record to the UI and reports
 * changes through INotifyPropertyChanging and INotifyPropertyChanged. It registers the item's
 * dependency properties, including the change callbacks that push UI edits of Size, Path2 and
 * IsSelected into the record, and a static dirty flag shared by every item. Flags such as
 * AllowWrite, ReadFromEntity and IsCommitted are stored on the loaded record rather than on the
 * item. Owner and Page link the item to the provider that finds its record and to the list model
 * that holds it.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    using System.Windows.Controls;
    using System.Data.Linq.Mapping;
    
    
    public partial class FileItem : System.Windows.DependencyObject, IDocumentEntity, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Backed by a read-only property registered with a key, so only code holding
        /// IdentifierProperty can set it; until then, the registered default is returned.
        /// </summary>
        public string Identifier {
            get {
                return ((string)(this.GetValue(IdentifierProperty.DependencyProperty)));
            }
        }
        
        // The instance's display text.
        public string DisplayName {
            get {
                // Built from the Label and Name2 getters, which may run on the Dispatcher and load
                // the record.
                return this.BuildDisplayName(true);
            }
        }
        
        // Returns the instance's identifier text built from its key values.
        private string BuildDisplayName(bool detailed) {
            // Label and Name2 are each trimmed, and a null one shows as empty. For example,
            // Label " a " and Name2 "b" give "FileID = a, ApplicationID = b".
            return string.Format("FileID = {0}, ApplicationID = {1}", this.Label?.Trim(), this.Name2?.Trim());
        }
        
        public bool IsHidden {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Hands out the item's own list, so callers adding or removing weak references change it
        /// directly.
        /// </summary>
        public System.Collections.Generic.List<System.WeakReference> Observers {
            get {
                return this.listRelations;
            }
            set {
            }
        }
        
        // The loaded entity as its base record.
        public global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord Record {
            get {
                return this.LoadedEntity;
            }
            // ColumnSorting's pages hand a reloaded record to the item they keep for it.
            set {
                this.LoadedEntity = value;
            }
        }
        
        global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase IDocumentEntity.Record {
            get {
                return this.Record;
            }
        }
        
        // The provider that loads the instance's entity.
        public ColumnSorting.ProviderBase Owner {
            // Null when never set or when the provider has been collected; the weak reference
            // keeps the item from holding the provider alive.
            get {
                return ((this.dbContext == null) 
                            ? null 
                            : (this.dbContext.Target as ColumnSorting.ProviderBase));
            }
            set {
                // Each assignment makes a new WeakReference; assigning null makes the getter
                // return null.
                this.dbContext = new System.WeakReference(value);
            }
        }

        public override string ToString() {
            return this.DisplayName;
        }

        public IPagedDocument Document {
            get {
                // Null when no Page is set; otherwise the page's Filter.
                return ((this.Page == null) 
                            ? null 
                            : this.Page.Filter);
            }
        }
        
        public FileListModel Page {
            get {
                return this.page;
            }
            set {
                this.page = value;
            }
        }
        
        // The display mode of the instance.
        public ContentMode DisplayMode {
            get {
                return ((ContentMode)(this.GetValue(DisplayModeProperty)));
            }
            set {
                this.SetValue(DisplayModeProperty, value);
            }
        }
        
        public bool IsHidden3 {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Copies what the Name2 and Label getters return into the record. With ReadFromEntity
        /// false, as Create sets it, those are the dependency property values, so edits to
        /// Name2Property and LabelProperty, which have no change callback, reach the record here.
        /// Needs an attached record.
        /// </summary>
        public void CommitKeys() {
            this.linqEntity.Name2 = this.Name2;
            this.linqEntity.Label = this.Label;
        }
        
        public bool IsDirty {
            get {
                return this.isDirty;
            }
            // Setting true also raises the static IsGlobalDirty; setting false affects only this
            // item.
            set {
                this.isDirty = value;
                if (value) {
                    global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem.IsGlobalDirty = true;
                }
            }
        }
        
        public bool AllowWrite {
            get {
                // Stored on the record as IsHidden. It reads true without a record, and a write
                // made without a record is dropped.
                return ((this.LoadedEntity != null) 
                            ? this.LoadedEntity.IsHidden 
                            : true);
            }
            set {
                if ((this.LoadedEntity != null)) {
                    this.LoadedEntity.IsHidden = value;
                }
            }
        }
        
        public bool ReadFromEntity {
            get {
                // Stored on the record as IsPinned, with the same no-record behaviour as
                // AllowWrite. It decides whether the value getters read the record or the
                // dependency properties.
                return ((this.LoadedEntity != null) 
                            ? this.LoadedEntity.IsPinned 
                            : true);
            }
            set {
                if ((this.LoadedEntity != null)) {
                    this.LoadedEntity.IsPinned = value;
                }
            }
        }
        
        public bool IsHighlighted {
            get {
                return ((bool)(this.GetValue(IsHighlightedProperty)));
            }
            set {
                this.SetValue(IsHighlightedProperty, value);
            }
        }

        public bool IsCommitted {
            get {
                // Reads and writes the attached record directly; the setter also mirrors the value
                // into IsCommittedProperty.
                return this.linqEntity.IsCommitted;
            }
            set {
                this.linqEntity.IsCommitted = value;
                this.SetValue(IsCommittedProperty, value);
            }
        }
        
        #region Static Member Declaration
        protected static readonly System.Windows.DependencyPropertyKey IdentifierProperty = System.Windows.DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileItem), new System.Windows.UIPropertyMetadata(("FileCustomAudioHandler")));
        
        public static readonly System.Windows.DependencyProperty DisplayModeProperty = System.Windows.DependencyProperty.Register("DisplayMode", typeof(ContentMode), typeof(FileItem), new System.Windows.UIPropertyMetadata(ContentMode.Normal));

        /// <summary>
        /// Shared by every FileItem and set by IsDirty and by the value setters; the code here only
        /// ever sets it to true.
        /// </summary>
        public static bool IsGlobalDirty = false;
        
        public static readonly System.Windows.DependencyProperty IsHighlightedProperty = System.Windows.DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(FileItem), new System.Windows.UIPropertyMetadata(false));
        
        public static readonly System.Windows.DependencyProperty IsCommittedProperty = System.Windows.DependencyProperty.Register("IsCommitted", typeof(bool), typeof(FileItem), new System.Windows.UIPropertyMetadata(false));

        /// <summary>
        /// A single shared args object with an empty property name, used for every PropertyChanging
        /// event.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Name2 and Label have no change callback, so setting them changes only the dependency
        /// property; CommitKeys carries them to the record.
        /// </summary>
        public static readonly System.Windows.DependencyProperty Name2Property = System.Windows.DependencyProperty.Register("Name2", typeof(string), typeof(FileItem), new System.Windows.UIPropertyMetadata(((object)(null))));

        public static readonly System.Windows.DependencyProperty LabelProperty = System.Windows.DependencyProperty.Register("Label", typeof(string), typeof(FileItem), new System.Windows.UIPropertyMetadata(((object)(null))));

        public static readonly System.Windows.DependencyProperty SizeProperty = System.Windows.DependencyProperty.Register("Size", typeof(System.Nullable<double>), typeof(FileItem), new System.Windows.UIPropertyMetadata(null
                                , new System.Windows.PropertyChangedCallback((obj, e) => {
                                          FileItem _pobj_ = (obj as FileItem);
                                          if (_pobj_.LoadedEntity == null) return;
                                          ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)_pobj_.LoadedEntity).IsDeferred = true;
                                          _pobj_.Size = ((System.Nullable<double>)(e.NewValue));
                                          ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)_pobj_.LoadedEntity).IsDeferred = false;
                                      })));
        
        /// <summary>
        /// Same write-through as SizeProperty, for Path2.
        /// </summary>
        public static readonly System.Windows.DependencyProperty Path2Property = System.Windows.DependencyProperty.Register("Path2", typeof(string), typeof(FileItem), new System.Windows.UIPropertyMetadata(null
                                , new System.Windows.PropertyChangedCallback((obj, e) => {
                                          FileItem _pobj_ = (obj as FileItem);
                                          if (_pobj_.LoadedEntity == null) return;
                                          ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)_pobj_.LoadedEntity).IsDeferred = true;
                                          _pobj_.Path2 = ((string)(e.NewValue));
                                          ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)_pobj_.LoadedEntity).IsDeferred = false;
                                      })));
        
        /// <summary>
        /// Same write-through as SizeProperty, for IsSelected.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsSelectedProperty = System.Windows.DependencyProperty.Register("IsSelected", typeof(System.Nullable<bool>), typeof(FileItem), new System.Windows.UIPropertyMetadata(null
                                , new System.Windows.PropertyChangedCallback((obj, e) => {
                                          FileItem _pobj_ = (obj as FileItem);
                                          if (_pobj_.LoadedEntity == null) return;
                                          ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)_pobj_.LoadedEntity).IsDeferred = true;
                                          _pobj_.IsSelected = ((System.Nullable<bool>)(e.NewValue));
                                          ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)_pobj_.LoadedEntity).IsDeferred = false;
                                      })));
        #endregion
    }
}
