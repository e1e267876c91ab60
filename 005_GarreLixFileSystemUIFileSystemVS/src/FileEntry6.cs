/*
 * Wraps one file record for a WPF paged document view and keeps the record and a set of dependency
 * properties in step. The record is held strongly, and the page provider that can supply it again
 * is held only weakly. When the record is released, it is found again through the provider by the
 * Name2 and Label keys cached at load time. Record changes reach the dependency properties on the
 * UI thread through OnEntityPropertyChanged. UI edits to the Size, Path2 and IsSelected dependency
 * properties go back to the record through their change callbacks, which set IsDeferred so the
 * resulting notification is only forwarded. The record type accepted, created and linked depends
 * on FileSystemSyncView.IsInitialized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
public partial class FileEntry6:DependencyObject,IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Reads the read-only dependency property registered at IdentifierPropertyKey, so it
		/// yields the registered default unless a holder of that protected key sets it.
		/// </summary>
		public string Identifier
		{
			get { return (string)GetValue(IdentifierPropertyKey.DependencyProperty); }
		}

		/// <summary>
		/// Example: Name2 " a " and Label "b" give "ApplicationID = a, FileID = b"; a null key
		/// prints as empty.
		/// </summary>
		public string DisplayName
		{
			get { return FormatDisplayName(true); }
		}

		private string FormatDisplayName(bool trimmed)
		{
			return string.Format("ApplicationID = {0}, FileID = {1}", Name2?.Trim(), Label?.Trim());
		}

		public bool IsHidden
		{
			get { return false; }
		}

		/// <summary>
		/// Returns the same list instance every time, so callers add their weak references to it
		/// directly.
		/// </summary>
		public System.Collections.Generic.List<System.WeakReference> Observers {
			get { return observers; }
			set { }
		}

		public RecordBase Record
		{
			get { return Entity; }
		}

		//<summary>
		//The record provider stored as a weak reference
		//</summary>
		public FileListVShellView.PageProvider EntityRepository {
			// Returns null when the provider was never set, has been collected, or is not a
			// PageProvider.
			get { return (repositoryRef == null) ? null : repositoryRef.Target as FileListVShellView.PageProvider; }
			set {
				// Each assignment makes a new weak reference; assigning null leaves a reference
				// whose target is null, so the getter returns null.
				repositoryRef = new WeakReference(value);
			}
		}

		public override string ToString()
		{
			return DisplayName;
		}

		public IPagedDocument Document
		{
			// Null when the entry is not on a page.
			get { return ((this.Page != null) ? this.Page.ParentNode : null); } 
		}

		public SortableItemList20 Page { 
			get 
			{
				return page;
			} 
			set 
			{
				page = value;
			} 
		}

        public ContentMode ViewTypeCurrent
        {
            get { return (ContentMode)GetValue(ViewTypeCurrentProperty); }
            set { SetValue(ViewTypeCurrentProperty, value); }
        }

		public bool IsValuesLoadedFromDB { 
			get { return false; } 
		}

		/// <summary>
		/// Name2 and Label come from the getters, so they are the record's values when IsPinned and
		/// a record is present, otherwise the dependency property values.
		/// </summary>
		public void UpdateEntityKeys()
		{
			entity.Name2 = Name2;
			entity.Label = Label;
		}

		/// <summary>
		/// Setting true also raises the static HasAnyEntityDataChanged flag; setting false leaves
		/// that flag alone.
		/// </summary>
		public bool IsEntityChanged
		{
			get { return isEntityChanged; }
			set
			{
				isEntityChanged = value;
				if (value) HasAnyEntityDataChanged = true;
			}
		}

		public bool IsEntityHidden
		{
			// Reading Entity may reload the record from the provider; with no record the entry
			// reports itself hidden.
			get { return (Entity != null) ? Entity.IsHidden : true; }
			set { if (Entity != null) Entity.IsHidden = value; }
		}

		public bool IsPinned
		{
			// With no record this reports true, which makes the column getters below try a reload
			// before falling back to the dependency properties.
			get { return (Entity != null) ? Entity.IsPinned : true; }
			set { if (Entity != null) Entity.IsPinned = value; }
		}

	    public bool NameEditable 
	    {
	        get { return (bool)GetValue(NameEditableProperty); }
	        set { SetValue(NameEditableProperty, value); }
	    }

		public bool IsCommitted
		{
			// The getter reads the record field directly, while the setter also mirrors the value
			// into IsCommittedProperty for binding.
			get { return entity.IsCommitted; }
			set
			{
				((RecordBase)entity).IsCommitted = value;
				SetValue(IsCommittedProperty, value);
			}
		}

		private List<WeakReference> observers = new List<System.WeakReference>();  
		private System.WeakReference repositoryRef = null;  
		private SortableItemList20 page = null;  
		public object Tag = null;  
		private bool isEntityChanged = false;
		/// <summary>
		/// One delegate instance is kept so that the -= in the Entity setter removes exactly the
		/// handler that += attached.
		/// </summary>
		private PropertyChangedEventHandler _delChanged = null;
		private FileRecord10 entity = null;
		/// <summary>
		/// True only while SetEntity clears the dependency properties, so the Entity getter does
		/// not reload during that time.
		/// </summary>
		private bool isClearing = false;
		/// <summary>
		/// The last key values copied from a record; they are the lookup keys used to find the
		/// record again after it is released.
		/// </summary>
		private string cachedName2 = null;
		private string cachedLabel = null;
		/// <summary>
		/// Cached links, reused by LinkedEntry and LinkedItem only while their records are not
		/// committed.
		/// </summary>
		private FileChangeWrapper linkedEntry = null;
		private ListingItem linkedItem = null;
		private PageHost[] filters = null;

		public FileEntry6()
		{
			// The handler is created once here, so every constructor path can attach and detach
			// the same delegate.
			_delChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged);
		}

		public FileEntry6(FileRecord10 entity) : this()
		{
			// Assigned through the setter, so a record of the wrong type for the current
			// IsInitialized state is ignored and the entry stays empty.
			Entity = entity;
		}

		public FileRecord10 Entity
		{
			get
			{
				// If the record was dropped, it is fetched again from the provider by the cached
				// Name2 and Label keys. isClearing stops this while SetEntity clears the
				// dependency properties, whose change callbacks read Entity. The provider is only
				// weakly held; if it is not set or gone, no reload is tried.
				FileListVShellView.PageProvider repository = EntityRepository;
				if (entity == null && !isClearing && repository != null)
				{
					FileRecord10 d = repository.FindRecord(cachedName2, cachedLabel);
					// Assigning through the setter attaches the change handler and refreshes the
					// dependency properties and cached keys.
					if (d != null) Entity = d;
				}
				return entity;
			}
			set
			{
				// The accepted type depends on FileSystemSyncView.IsInitialized: a DirectoryRecord
				// before initialization, an ApplicationRecord2 after. When the value is accepted or
				// null, the handler is detached first, so the old record stops notifying this
				// wrapper; null also releases it. A value of the other type changes nothing.
				if (value == entity) return;
				if (entity != null && (value == null || (FileSystemSyncView.IsInitialized ? value is ApplicationRecord2 : value is DirectoryRecord))) entity.PropertyChanged -= _delChanged;
				// Null releases the record but does not call SetEntity, so the dependency
				// properties and cached keys keep their last values and the getter can reload by
				// those keys.
				if (value == null) entity = null;
				if (!FileSystemSyncView.IsInitialized)
				{
					if (value is DirectoryRecord)
					{
						entity = value as DirectoryRecord;
						if (entity != null) entity.PropertyChanged += _delChanged;
						SetEntity(entity);
					}
				}
				else
				{
					if (value is ApplicationRecord2)
					{
						entity = value as ApplicationRecord2;
						if (entity != null) entity.PropertyChanged += _delChanged;
						SetEntity(entity);
					}
				}
			}
		}

		/// <summary>
		/// The branch is chosen by the entity field, which the setter assigns before calling, not
		/// by the parameter.
		/// </summary>
		protected void SetEntity(FileRecord10 value)
		{
			SendOrPostCallback act;
			if (entity != null)
			{
				act = delegate(object v)
				{
					// Setting Size, Path2 or IsSelected fires their change callbacks, which write
					// the same value back to the record; the setters find it equal, so no edit is
					// marked.
					SetValue(Name2Property, entity.Name2);
					cachedName2 = entity.Name2;
					SetValue(LabelProperty, entity.Label);
					cachedLabel = entity.Label;
					SetValue(SizeProperty, entity.Size);
					SetValue(Path2Property, entity.Path2);
					SetValue(IsSelectedProperty, entity.IsSelected);
				};
			}
			else
			{
				act = delegate(object v)
				{
					// ClearValue fires the column callbacks, which read Entity; with isClearing
					// set the getter skips the reload, the field is null, and the callbacks return
					// early.
					isClearing = true;
					ClearValue(Name2Property);
					ClearValue(LabelProperty);
					ClearValue(SizeProperty);
					ClearValue(Path2Property);
					ClearValue(IsSelectedProperty);
					isClearing = false;
				};
			}
			// Dispatcher.Invoke is synchronous, so the dependency properties and cached keys are
			// set before the change flag below is reset.
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(act, DispatcherPriority.Background, new object[] { null });
			}
			else
			{
				act(null);
			}
			// A freshly loaded record counts as unchanged. HasAnyEntityDataChanged is static and
			// shared by every entry, so it is left as is because other entries may have raised it.
			IsEntityChanged = false;
		}

		#region INotifyPropertyChanging Members

        public event PropertyChangingEventHandler PropertyChanging;
        protected void RaisePropertyChanging()
        {
            // A single shared args object with an empty property name is passed on every call.
            if ((this.PropertyChanging != null)) this.PropertyChanging(this, emptyChangingEventArgs);
        }

        #endregion
#region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null)) this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// If the change was made through the UI it is passed on as it is,
        /// otherwise the UI values are brought in line with the record first.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			// IsDeferred is set by the dependency property callbacks while they write a UI edit
			// into the record, so such a change is forwarded with the record as sender and is not
			// copied back.
			FileRecord10 record = sender as FileRecord10;
			if(record.IsDeferred)
			{
            if ((PropertyChanged != null)) PropertyChanged(sender, e);
			}
			else
			{
				DispatchEntityPropertyChanged(record, e);
			}
        }

		/// <summary>
		/// Copies a value changed on the record into the matching dependency property 
		/// on the UI thread and passes the notification on.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="e"></param>
		protected void DispatchEntityPropertyChanged(FileRecord10 item, PropertyChangedEventArgs e)
		{
				// Each case writes only when the dependency property differs, then updates the
				// cached key for Name2 and Label; other property names change nothing, and the
				// notification is forwarded in every case with the record as sender.
				SendOrPostCallback act = delegate(object v)
				{
					string propertyName = e.PropertyName;
                    switch (propertyName)
                    {
                        case "Name2":
                            if ((string)GetValue(Name2Property) != entity.Name2)
                            {
                                SetValue(Name2Property, entity.Name2);
                                cachedName2 = entity.Name2;
                            }
                            break;
                        case "Label":
                            if ((string)GetValue(LabelProperty) != entity.Label)
                            {
                                SetValue(LabelProperty, entity.Label);
                                cachedLabel = entity.Label;
                            }
                            break;
                        case "Size":
                            // Lifted nullable comparison: two nulls count as equal, and null
                            // against a number counts as different.
                            if ((double?)GetValue(SizeProperty) != entity.Size)
                            {
                                SetValue(SizeProperty, entity.Size);
                            }
                            break;
                        case "Path2":
                            if ((string)GetValue(Path2Property) != entity.Path2)
                            {
                                SetValue(Path2Property, entity.Path2);
                            }
                            break;
                        case "IsSelected":
                            if ((System.Nullable<bool>)GetValue(IsSelectedProperty) != entity.IsSelected)
                            {
                                SetValue(IsSelectedProperty, entity.IsSelected);
                            }
                            break;
                    }		

					if(PropertyChanged != null)  PropertyChanged(item, e);
				};

			if ((!this.Dispatcher.CheckAccess()))
			{
				// Invoke blocks the calling thread until the UI thread has run the copy at
				// Background priority.
				this.Dispatcher.Invoke(act, DispatcherPriority.Background, new object[] { null });
			}
			else
			{
				act(null);
			}
        }

        #endregion

		public static FileEntry6 Create()
		{
			return Create(false);
		}

		/// <summary>
		/// Both paths set IsEntityChanged, so a created entry always counts as new and also raises
		/// the static flag.
		/// </summary>
		public static FileEntry6 Create(bool withoutEntity)
		{
			FileEntry6 d = null;
			if (!withoutEntity)
			{
				if (!FileSystemSyncView.IsInitialized)
					d = new FileEntry6(new DirectoryRecord());
				else
					d = new FileEntry6(new ApplicationRecord2());
				// A new record starts visible and unpinned; after this the column getters read the
				// dependency properties instead of the record.
				d.IsEntityHidden = false;
				d.IsPinned = false;
			}
			else
			{
				d = new FileEntry6();
			}
			if (d != null)
			{
				d.IsEntityChanged = true;
			}
			return d;
		}

		public void OnLoaded()
		{
		}

		public void OnUnloaded()
		{
		}

		public string Name2
		{
			get
			{
				// When pinned, or when no record is present, a reload is tried and the record
				// value returned; otherwise the value last copied into the dependency property is
				// returned.
				DispatcherOperationCallback act = delegate(object v)
				{
					if (IsPinned)
					{
						if (entity == null && EntityRepository != null)
						{
							FileRecord10 e = EntityRepository.FindRecord(cachedName2, cachedLabel);
							if (e != null) Entity = e;
						}
						if (entity != null) return entity.Name2;
					}
					return (string)GetValue(Name2Property);
				};
				if (!this.Dispatcher.CheckAccess())
				{
					// Invoke returns the delegate's result, so a background caller gets the value
					// read on the UI thread.
					return (string)this.Dispatcher.Invoke(act, DispatcherPriority.Background, new object[] { null });
				}
				else
				{
					return (string)act(null);
				}
			}
			set
			{
			}
		}

		public string Label
		{
			get
			{
				DispatcherOperationCallback act = delegate(object v)
				{
					if (IsPinned)
					{
						if (entity == null && EntityRepository != null)
						{
							FileRecord10 e = EntityRepository.FindRecord(cachedName2, cachedLabel);
							if (e != null) Entity = e;
						}
						if (entity != null) return entity.Label;
					}
					return (string)GetValue(LabelProperty);
				};
				if (!this.Dispatcher.CheckAccess())
				{
					return (string)this.Dispatcher.Invoke(act, DispatcherPriority.Background, new object[] { null });
				}
				else
				{
					return (string)act(null);
				}
			}
			set
			{
			}
		}

		public System.Nullable<double> Size
		{
			get
			{
				DispatcherOperationCallback act = delegate(object v)
				{
					if (IsPinned)
					{
						if (entity == null && EntityRepository != null)
						{
							FileRecord10 e = EntityRepository.FindRecord(cachedName2, cachedLabel);
							if (e != null) Entity = e;
						}
						if (entity != null) return entity.Size;
					}
					return (System.Nullable<double>)GetValue(SizeProperty);
				};
				if (!this.Dispatcher.CheckAccess())
				{
					return (System.Nullable<double>)this.Dispatcher.Invoke(act, DispatcherPriority.Background, new object[] { null });
				}
				else
				{
					return (System.Nullable<double>)act(null);
				}
			}
			set
			{
				// Writes to the record field only when the value differs, marking both change
				// flags; the dependency property is updated only if the record then raises
				// PropertyChanged.
				SendOrPostCallback act = delegate(object v)
				{
					if (entity.Size != value)
					{
						entity.Size = value;
						IsEntityChanged = true;
						HasAnyEntityDataChanged = true;
					}
				};
				if (!this.Dispatcher.CheckAccess())
				{
					this.Dispatcher.Invoke(act, DispatcherPriority.Background, new object[] { value });
				}
				else
				{
					act(value);
				}
			}
		}

		public string Path2
		{
			get
			{
				DispatcherOperationCallback act = delegate(object v)
				{
					if (IsPinned)
					{
						if (entity == null && EntityRepository != null)
						{
							FileRecord10 e = EntityRepository.FindRecord(cachedName2, cachedLabel);
							if (e != null) Entity = e;
						}
						if (entity != null) return entity.Path2;
					}
					return (string)GetValue(Path2Property);
				};
				if (!this.Dispatcher.CheckAccess())
				{
					return (string)this.Dispatcher.Invoke(act, DispatcherPriority.Background, new object[] { null });
				}
				else
				{
					return (string)act(null);
				}
			}
			set
			{
				SendOrPostCallback act = delegate(object v)
				{
					// Same rule as Size: equal values mark nothing, so the callback write-back at
					// load time never counts as an edit.
					if (entity.Path2 != value)
					{
						entity.Path2 = value;
						IsEntityChanged = true;
						HasAnyEntityDataChanged = true;
					}
				};
				if (!this.Dispatcher.CheckAccess())
				{
					this.Dispatcher.Invoke(act, DispatcherPriority.Background, new object[] { value });
				}
				else
				{
					act(value);
				}
			}
		}

		public System.Nullable<bool> IsSelected
		{
			get
			{
				DispatcherOperationCallback act = delegate(object v)
				{
					if (IsPinned)
					{
						if (entity == null && EntityRepository != null)
						{
							FileRecord10 e = EntityRepository.FindRecord(cachedName2, cachedLabel);
							if (e != null) Entity = e;
						}
						if (entity != null) return entity.IsSelected;
					}
					return (System.Nullable<bool>)GetValue(IsSelectedProperty);
				};
				if (!this.Dispatcher.CheckAccess())
				{
					return (System.Nullable<bool>)this.Dispatcher.Invoke(act, DispatcherPriority.Background, new object[] { null });
				}
				else
				{
					return (System.Nullable<bool>)act(null);
				}
			}
			set
			{
				SendOrPostCallback act = delegate(object v)
				{
					// Lifted nullable comparison, so setting null over null is treated as no
					// change.
					if (entity.IsSelected != value)
					{
						entity.IsSelected = value;
						IsEntityChanged = true;
						HasAnyEntityDataChanged = true;
					}
				};
				if (!this.Dispatcher.CheckAccess())
				{
					this.Dispatcher.Invoke(act, DispatcherPriority.Background, new object[] { value });
				}
				else
				{
					act(value);
				}
			}
		}

		public FileChangeWrapper LinkedEntry
		{
			get
			{
				// A cached link is reused while its record is uncommitted; otherwise it is looked
				// up again in TaskTree by Name2 and the result, which may be null, is cached.
				if (linkedEntry != null && !((RecordBase)linkedEntry.Entity).IsCommitted)
				{
					return linkedEntry;
				}
				else
				{
					linkedEntry = FileSystemSyncView.TaskTree.FindItem(Name2);
					return linkedEntry;
				}
			}
			set
			{
				// The record link type follows the mode: a FileRecord8 on a DirectoryRecord before
				// initialization, an ApplicationRecord on an ApplicationRecord2 after.
				if (!FileSystemSyncView.IsInitialized)
					(Entity as DirectoryRecord).LinkedEntry = value.Entity as FileRecord8;
				else
					(Entity as ApplicationRecord2).LinkedEntry = value.Entity as ApplicationRecord;
				linkedEntry = value;
			}
		}

		public ListingItem LinkedItem
		{
			get
			{
				if (linkedItem != null && !((RecordBase)linkedItem.Entity).IsCommitted)
				{
					return linkedItem;
				}
				else
				{
					// Looked up in ListingTree by Label, unlike LinkedEntry, which uses Name2.
					linkedItem = FileSystemSyncView.ListingTree.FindItem(Label);
					return linkedItem;
				}
			}
			set
			{
				// Before initialization only the cached link is set; the record is not given one.
				if (FileSystemSyncView.IsInitialized)
					(Entity as ApplicationRecord2).LinkedItem = value.Entity as FileRecord7;
				linkedItem = value;
			}
		}

		public IDocumentEntity[] Children 
		{
			get
			{
				IDocumentEntity[] d;
				// Both branches start with the same two slots, either of which may be null.
				if (ExtraChildren == null || ExtraChildren.Length == 0)
				{
					d = new IDocumentEntity[2];
					d[0] = LinkedEntry;
					d[1] = LinkedItem;
					return d;
				}
				else
				{
					d = new IDocumentEntity[2];
					d[0] = LinkedEntry;
					d[1] = LinkedItem;					
					// Union uses default equality and keeps first occurrences: LinkedEntry A,
					// LinkedItem null and extras [A, B] give [A, null, B].
					return d.Union(ExtraChildren).ToArray();
				}
			}
		}

		public void Save(RecordKind[] kinds = null)
		{
		}

		public void Discard()
		{
		}

		/// <summary>
		/// Derived entries override this to add children after the two linked ones; null or empty
		/// adds none.
		/// </summary>
		protected virtual IDocumentEntity[] ExtraChildren
		{
			get
			{
				return null;
			}
		}

		public bool IsReadOnly2 { 
			get { return false; } 
		}

		public IDocumentEntity[] Siblings {
			get { return new IDocumentEntity[0]; }
		}

		public PageHost[] Filters
		{
			get
			{
				// Created on demand, so the getter never returns null, even after null is
				// assigned.
				if (filters == null)
				{
					filters = new PageHost[0];
				}
				return filters;
			}
			set
			{
				filters = value;
			}
		}

		/// <summary>
		/// The query members return empty arrays and the Begin variants return null, so the entry
		/// supplies no results of its own.
		/// </summary>
		public IDocumentEntity[] Select(PageHost host, string pattern, bool Refresh)
		{
			return new IDocumentEntity[0];
		}

        public System.IAsyncResult BeginSelect(PageHost host, string pattern, bool Refresh, Dispatcher dispatcher,
            AsyncCallback callback,
            Object state)
        {
            return null;
        }

		public IDocumentEntity[] Collect(PageHost host, string pattern, bool Refresh)
		{
			return new IDocumentEntity[0];
		}

		public IPageSource[] Search(PageHost host, string pattern, bool Refresh)
		{
			return new IPageSource[0];
		}

        public System.IAsyncResult BeginSearch(PageHost host, string pattern, bool Refresh, Dispatcher dispatcher,
            AsyncCallback callback,
            Object state)
        {
            return null;
        }

		public IPageSource[] Lookup(PageHost host, string pattern, bool Refresh)
		{
			return new IPageSource[0];
		}

		public IPageSource[] Resolve(PageHost host, string pattern, bool Refresh)
		{
			return new IPageSource[0];
		}

        public System.IAsyncResult BeginResolve(PageHost host, string pattern, bool Refresh, Dispatcher dispatcher,
            AsyncCallback callback,
            Object state)
        {
            return null;
        }

		public IPageSource[] Find(PageHost host, string pattern, bool Refresh)
		{
			return new IPageSource[0];
		}

		public IPageSource[] FindByName(string pattern)
		{
			return new IPageSource[0];
		}

		public IPageSource[] FindByPath(string pattern)
		{
			return new IPageSource[0];
		}

		public void Commit()
		{
			((RecordBase)Entity).IsCommitted = true;
		}

		#region Dependency Properties

        /// <summary>
        /// Read-only registration with a fixed default; Identifier reads it through this key.
        /// </summary>
        protected static readonly DependencyPropertyKey IdentifierPropertyKey = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileEntry6), new UIPropertyMetadata("FileCustomWebUrlHandler"));

        public static readonly DependencyProperty ViewTypeCurrentProperty =
            DependencyProperty.Register("ViewTypeCurrent", typeof(ContentMode), typeof(FileEntry6), new UIPropertyMetadata(ContentMode.Normal));

		/// <summary>
		/// Shared by all entries: any entry marking an edit sets it, and loading a record into an
		/// entry leaves it as it was.
		/// </summary>
		public static bool HasAnyEntityDataChanged = false;

	    public static readonly DependencyProperty NameEditableProperty =
	        DependencyProperty.Register("NameEditable", typeof(bool), typeof(FileEntry6), new UIPropertyMetadata(false));

	    public static readonly DependencyProperty IsCommittedProperty =
	        DependencyProperty.Register("IsCommitted", typeof(bool), typeof(FileEntry6), new UIPropertyMetadata(false));

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(System.String.Empty);

        /// <summary>
        /// Name2 and Label have no change callback, so UI changes to them do not reach the record.
        /// </summary>
        public static readonly DependencyProperty Name2Property = DependencyProperty.Register("Name2", typeof(string), 
			typeof(FileEntry6),
			new UIPropertyMetadata(null));

        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), 
			typeof(FileEntry6),
			new UIPropertyMetadata(null));

        /// <summary>
        /// Dependency property for the column value bound to UI
        /// </summary>		
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(double?), 
			typeof(FileEntry6),
			new UIPropertyMetadata(
				((double?)null), 
				(obj, e) => 
				{
					// Runs when the value actually changes; it returns when no record can be
					// found, as during clearing, and otherwise writes through the Size setter with
					// IsDeferred set around the write.
					FileEntry6 item = obj as FileEntry6;
					if(item.Entity==null) return;
					((RecordBase)(item.Entity)).IsDeferred = true;
					item.Size = (double?)e.NewValue;
					((RecordBase)(item.Entity)).IsDeferred = false;
				}
				)
			);

        /// <summary>
        /// Dependency property for the column value bound to UI
        /// </summary>		
        public static readonly DependencyProperty Path2Property = DependencyProperty.Register("Path2", typeof(string), 
			typeof(FileEntry6),
			new UIPropertyMetadata(
				((string)null), 
				(obj, e) => 
				{
					// Same pattern as Size: the write goes through the Path2 setter, which ignores
					// equal values.
					FileEntry6 item = obj as FileEntry6;
					if(item.Entity==null) return;
					((RecordBase)(item.Entity)).IsDeferred = true;
					item.Path2 = (string)e.NewValue;
					((RecordBase)(item.Entity)).IsDeferred = false;
				}
				)
			);

        /// <summary>
        /// Dependency property for the column value bound to UI
        /// </summary>		
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(System.Nullable<bool>), 
			typeof(FileEntry6),
			new UIPropertyMetadata(
				((System.Nullable<bool>)null), 
				(obj, e) => 
				{
					// Same pattern as Size, using the IsSelected setter with its nullable
					// comparison.
					FileEntry6 item = obj as FileEntry6;
					if(item.Entity==null) return;
					((RecordBase)(item.Entity)).IsDeferred = true;
					item.IsSelected = (System.Nullable<bool>)e.NewValue;
					((RecordBase)(item.Entity)).IsDeferred = false;
				}
				)
			);

		#endregion
}
}
