/*
 * Wraps one file record as a WPF dependency object, so list views can bind to its fields and edits
 * flow back into the record. Assigning Entity subscribes to the record's PropertyChanged and
 * copies Name2, Label, Size, Path2 and IsSelected into dependency properties on the dispatcher
 * thread. After that, record changes are relayed into those properties and on to this entry's own
 * PropertyChanged subscribers. Writes to the Score, Label and IsApproved properties run the CLR
 * setters under the record's IsDeferred flag. The record type accepted depends on
 * FileSystemSyncView.IsInitialized, and a missing record can be loaded lazily from a weakly held
 * parent page source by the cached identifiers.
 */
using System;
using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Threading;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Ink;
using System.Windows.Shell;
using System.Windows.Interop;
using System.Linq;
using System.ComponentModel;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ListEntry2 : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// A read-only key: only code holding the key can set the value, so public readers always
		/// get the metadata default unless this class sets it.
		/// </summary>
		protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(ListEntry2), new UIPropertyMetadata("FileCustomWebUrlHandler"));
		public string Identifier
		{
			get
			{
				return (string)GetValue(IdentifierProperty.DependencyProperty);
			}
		}
		public string DisplayName
		{
			get
			{
				return GetDisplayName(true);
			}
		}
		/// <summary>
		/// The full flag is not consulted. Nulls become empty and both ids are trimmed, e.g. " a "
		/// and null give "ApplicationID = a, FileID = ". Reading the ids runs the
		/// dispatcher-marshalled getters, which may load the record from the parent context.
		/// </summary>
		private string GetDisplayName(bool full)
		{
		 	return string.Format("ApplicationID = {0}, FileID = {1}", (ApplicationId ?? string.Empty).Trim(), (FileId ?? string.Empty).Trim());
		}
		public bool IsHidden
		{
			get
			{
				return false;
			}
		}
		public System.Collections.Generic.List<System.WeakReference> Observers
		{
			get
			{
				return _observers;
			}
			set
			{
			}
		}
		/// <summary>
		/// The Observers setter drops assignments, so this list instance is the one every caller
		/// sees.
		/// </summary>
		private System.Collections.Generic.List<System.WeakReference> _observers = new System.Collections.Generic.List<System.WeakReference>();
		/// <summary>
		/// Held weakly so an entry does not keep its page source alive; ParentContext returns null
		/// once the target is collected.
		/// </summary>
		private System.WeakReference _parentContextRef = null;
		public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record
		{
			get
			{
				return Entity;
			}
		}
		public FileListQueryHost.PageSourceBase ParentContext
		{
			get
			{
				return _parentContextRef == null ? null : (_parentContextRef.Target as FileListQueryHost.PageSourceBase);
			}
			set
			{
				_parentContextRef = new System.WeakReference(value);
			}
		}
		/// <summary>
		/// Looks up by the cached _applicationId and _fileId fields, not the properties, because
		/// the property getters call this method themselves and would re-enter. Those fields stay
		/// null until a record has been copied in, and the result is null when no parent context is
		/// set.
		/// </summary>
		private FileRecord10 FindInParentContext()
		{
			FileListQueryHost.PageSourceBase context = ParentContext;
			return context == null ? null : context.FindSourceItem(_applicationId, _fileId);
		}
		public override string ToString() { return DisplayName; }
		private SortableItemList14 _page = null;
		/// <summary>
		/// Null when no page is attached.
		/// </summary>
		public IPagedDocument Document { get { return Page == null ? null : Page.PageLoadTracker; } }
		public SortableItemList14 Page
		{
			get
			{
				return _page;
			}
			set
			{
				_page = value;
			}
		}
		public static readonly DependencyProperty DisplayModeValueProperty = DependencyProperty.Register("DisplayModeValue", typeof(ContentMode), typeof(ListEntry2),new UIPropertyMetadata(ContentMode.Normal));
		public ContentMode DisplayModeValue
		{
			get
			{
				return (ContentMode)GetValue(DisplayModeValueProperty);
			}
			set
			{
				SetValue(DisplayModeValueProperty, value);
			}
		}
		public bool IsSelectable
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Writes the current ApplicationId and FileId back into the record's Name2 and Label;
		/// requires _entity to be set.
		/// </summary>
		public void SyncIdentifiers()
		{
			_entity.Name2 = ApplicationId;
			_entity.Label = FileId;
		}
		private bool _isModified = false;
		/// <summary>
		/// Setting true also raises the shared AnyModified flag; setting false leaves that flag
		/// untouched.
		/// </summary>
		public bool IsModified
		{
			get { return _isModified; }
			set
			{
				_isModified = value;
				if (value)
					AnyModified = true;
			}
		}
		/// <summary>
		/// Mirrors the record's IsHidden flag. With no record it reads true and writes are dropped;
		/// reading goes through Entity and may trigger a lazy load.
		/// </summary>
		public bool IsActive
		{
			get { return Entity == null ? true : Entity.IsHidden; }
			set
			{
				if (Entity != null)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsHidden = value;
			}
		}
		/// <summary>
		/// Mirrors the record's IsPinned flag. When true, the data getters below prefer record
		/// values over the dependency property values. It reads true with no record, so those
		/// getters then try a lazy load.
		/// </summary>
		public bool ReadFromEntity
		{
			get { return Entity == null ? true : Entity.IsPinned; }
			set
			{
				if (Entity != null)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).IsPinned = value;
			}
		}
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(ListEntry2), new UIPropertyMetadata(false));
		public bool IsSelected
		{
			get
			{
				return (bool)GetValue(IsSelectedProperty);
			}
			set
			{
				SetValue(IsSelectedProperty, value);
			}
		}
		public static readonly DependencyProperty IsStaleProperty = DependencyProperty.Register("IsStale", typeof(bool), typeof(ListEntry2), new UIPropertyMetadata(false));
		/// <summary>
		/// The getter reads the record directly, not IsStaleProperty; the setter writes both and
		/// requires a record.
		/// </summary>
		public bool IsStale
		{
			get
			{
				return _entity.IsStale;
			}
			set
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)_entity).IsStale = value;
				SetValue(IsStaleProperty, value);
				
			}
		}
		public object Tag = null;
		private FileRecord10 _entity = null;
		/// <summary>
		/// True only while clearValues runs. The Entity getter skips its lazy load while it is set,
		/// so property callbacks fired by ClearValue see a null Entity and return instead of
		/// reloading a record.
		/// </summary>
		private bool _delChangedHooked = false;
		/// <summary>
		/// Built once in the constructor so the same delegate instance is both added to and removed
		/// from each record's PropertyChanged.
		/// </summary>
		private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
		/// <summary>
		/// Shared by all entries. Any edit sets it, and OnEntityChanged leaves it as it was.
		/// </summary>
		public static bool AnyModified = false;
		/// <summary>
		/// Cached copies of the record's Name2 and Label, used as lookup keys when the record must
		/// be found again in the parent context.
		/// </summary>
		private string _applicationId = null;
		private string _fileId = null;
		private System.ComponentModel.PropertyChangingEventHandler _propertyChanging = null;
		private System.ComponentModel.PropertyChangedEventHandler _propertyChanged = null;
		/// <summary>
		/// Cached tree nodes, re-resolved once their record reports IsStale.
		/// </summary>
		private FileChangeWrapper _applicationNode = null;
		private FileItem12 _fileNode = null;
		private PageHost[] _filters = null;
		public ListEntry2()
			: base()
		{
			_delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
		}
		/// <summary>
		/// Goes through the Entity setter, so a record of the wrong type for the current mode is
		/// ignored and the entry stays empty.
		/// </summary>
		public ListEntry2(FileRecord10 entity) : this()
		{
			Entity = entity;
		}
		public FileRecord10 Entity
		{
			get
			{
				// Lazy load when no record is held, skipped while values are being cleared.
				if (_entity == null && !_delChangedHooked)
				{
					FileRecord10 loaded = FindInParentContext();
					if (loaded != null)
						Entity = loaded;
				}
				return _entity;
			}
			set
			{
				// Reassigning the current record does nothing, so the handler is never subscribed
				// twice.
				if (value == _entity)
					return;
				// Only ApplicationRecord2 is accepted when FileSystemSyncView.IsInitialized is
				// true, and only DirectoryRecord otherwise. Any other type returns here, keeping
				// the current record and its subscription.
				if (value != null && !(FileSystemSyncView.IsInitialized ? value is ApplicationRecord2 : value is DirectoryRecord))
					return;
				// Unsubscribes from the old record before switching, so it no longer drives this
				// entry.
				if (_entity != null)
					_entity.PropertyChanged -= _delChanged;
				// Null detaches the record and clears the bound values.
				if (value == null)
				{
					_entity = null;
					OnEntityChanged(null);
					return;
				}
				if (!FileSystemSyncView.IsInitialized)
				{
					if (value is DirectoryRecord)
					{
						_entity = value as DirectoryRecord;
						if (_entity != null)
							_entity.PropertyChanged += _delChanged;
					
						OnEntityChanged(_entity);
					}
				}
				else
				{
					if (value is ApplicationRecord2)
					{
						_entity = value as ApplicationRecord2;
						if (_entity != null)
							_entity.PropertyChanged += _delChanged;
					
						OnEntityChanged(_entity);
					}
				}
			}
		}
		/// <summary>
		/// Reads the _entity field rather than the parameter. It runs the copy or clear
		/// synchronously on the dispatcher thread: Invoke blocks the caller until the delegate has
		/// run at Background priority.
		/// </summary>
		protected void OnEntityChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10 value)
		{
			if (_entity != null)
			{
				System.Threading.SendOrPostCallback copyValues = (System.Threading.SendOrPostCallback)delegate(object v)
				{
					// These SetValue calls fire the Score, Label and IsApproved callbacks, which
					// write the same values back into the record. Because they already match, the
					// setters change nothing and IsModified stays untouched.
					SetValue(ApplicationIdProperty, _entity.Name2);
					_applicationId = _entity.Name2;
					SetValue(FileIdProperty, _entity.Label);
					_fileId = _entity.Label;
					SetValue(ScoreProperty, _entity.Size);
					SetValue(LabelProperty, _entity.Path2);
					SetValue(IsApprovedProperty, _entity.IsSelected);
				};
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(copyValues, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
				else
					copyValues(null);
			}
			else
			{
				System.Threading.SendOrPostCallback clearValues = (System.Threading.SendOrPostCallback)delegate(object v)
				{
					// Raised around the clears so the callbacks fired by ClearValue cannot
					// lazy-load a record through Entity.
					_delChangedHooked = true;
					ClearValue(ApplicationIdProperty);
					ClearValue(FileIdProperty);
					ClearValue(ScoreProperty);
					ClearValue(LabelProperty);
					ClearValue(IsApprovedProperty);
					_delChangedHooked = false;
				};
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(clearValues, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
				else
					clearValues(null);
			}
			// Copying a record's values counts as a load, not an edit. AnyModified is static and
			// shared by every entry, so it is left as is because other entries may have raised it.
			IsModified = false;
		}
		private static System.ComponentModel.PropertyChangingEventArgs EmptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			// Lock-free add: if another thread replaces _propertyChanging between the read and
			// CompareExchange, the exchange returns that newer value and the loop combines again
			// with it.
			add
			{
				System.ComponentModel.PropertyChangingEventHandler current = null;
				System.ComponentModel.PropertyChangingEventHandler previous = null;
				current = _propertyChanging;
				System.ComponentModel.PropertyChangingEventHandler combined;
				do
				{
					previous = current;
					combined = (System.ComponentModel.PropertyChangingEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangingEventHandler>(ref _propertyChanging, combined, previous);
				} while (current != (object)previous);
			}
			// Same compare-and-swap retry as add, using Delegate.Remove.
			remove
			{
				System.ComponentModel.PropertyChangingEventHandler current = null;
				System.ComponentModel.PropertyChangingEventHandler previous = null;
				current = _propertyChanging;
				System.ComponentModel.PropertyChangingEventHandler remaining;
				do
				{
					previous = current;
					remaining = (System.ComponentModel.PropertyChangingEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangingEventHandler>(ref _propertyChanging, remaining, previous);
				} while (current != (object)previous);
			}
		}
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				System.ComponentModel.PropertyChangedEventHandler current = null;
				System.ComponentModel.PropertyChangedEventHandler previous = null;
				current = _propertyChanged;
				System.ComponentModel.PropertyChangedEventHandler combined;
				do
				{
					previous = current;
					combined = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref _propertyChanged, combined, previous);
				} while (current != (object)previous);
			}
			remove
			{
				System.ComponentModel.PropertyChangedEventHandler current = null;
				System.ComponentModel.PropertyChangedEventHandler previous = null;
				current = _propertyChanged;
				System.ComponentModel.PropertyChangedEventHandler remaining;
				do
				{
					previous = current;
					remaining = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref _propertyChanged, remaining, previous);
				} while (current != (object)previous);
			}
		}
		/// <summary>
		/// Sends one shared args object with an empty name, which in INotifyPropertyChanging means
		/// all properties may change.
		/// </summary>
		protected void RaisePropertyChanging()
		{
			if (_propertyChanging != null)
				_propertyChanging(this, EmptyChangingArgs);
		}
		protected void RaisePropertyChanged(string propertyName)
		{
			if (_propertyChanged != null)
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		/// <summary>
		/// IsDeferred is set while this entry's own property callbacks write the record. That echo
		/// is forwarded immediately, with the record as sender, without syncing dependency
		/// properties again. Other changes go through the dispatcher. The sender must be a
		/// FileRecord10.
		/// </summary>
		private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			FileRecord10 entity = sender as FileRecord10;
			if (entity.IsDeferred)
			{
				if (_propertyChanged != null)
					_propertyChanged(sender, e);
			}
			else
				NotifyPropertyChangedOnUi(entity, e);
		}
		/// <summary>
		/// Each case compares before SetValue, so an unchanged value does not re-fire the property
		/// callbacks that write into the record. Names not listed are only forwarded. Subscribers
		/// receive the record, not this entry, as sender.
		/// </summary>
		protected void NotifyPropertyChangedOnUi(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10 entity, System.ComponentModel.PropertyChangedEventArgs e)
		{
	        System.Threading.SendOrPostCallback relay = (System.Threading.SendOrPostCallback)delegate(object v)
			{
				switch(e.PropertyName)
				{
					case "Name2":
						if ((string)GetValue(ApplicationIdProperty) != _entity.Name2)
						{
							SetValue(ApplicationIdProperty, _entity.Name2);
							_applicationId = _entity.Name2;
						}
						break;
					case "Label":
						if ((string)GetValue(FileIdProperty) != _entity.Label)
						{
							SetValue(FileIdProperty, _entity.Label);
							_fileId = _entity.Label;
						}
						break;
					case "Size":
						if ((System.Nullable<double>)GetValue(ScoreProperty) != _entity.Size)
							SetValue(ScoreProperty, _entity.Size);
						break;
					case "Path2":
						if ((string)GetValue(LabelProperty) != _entity.Path2)
							SetValue(LabelProperty, _entity.Path2);
						break;
					case "IsSelected":
						if ((System.Nullable<bool>)GetValue(IsApprovedProperty) != _entity.IsSelected)
							SetValue(IsApprovedProperty, _entity.IsSelected);
						break;
				}
				if (this._propertyChanged != null)
					this._propertyChanged(entity, e);
			};
			if (!this.Dispatcher.CheckAccess())
				this.Dispatcher.Invoke(relay, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
			else
				relay(null);
		}
		/// <summary>
		/// Equivalent to Create(false): a new entry backed by a new record.
		/// </summary>
		public static ListEntry2 Create()
		{
			return Create(false);
		}
		/// <summary>
		/// With a record, the type follows the IsInitialized mode. The record's IsHidden and
		/// IsPinned are cleared, so data getters then read the dependency properties. The
		/// constructor's Entity assignment resets IsModified to false first; the line below then
		/// sets it true and raises AnyModified on both paths.
		/// </summary>
		public static ListEntry2 Create(bool withoutEntity)
		{
			ListEntry2 item = null;
			if (withoutEntity == false)
			{
				if (!FileSystemSyncView.IsInitialized)
					item = new ListEntry2(new DirectoryRecord());
				else
					item = new ListEntry2(new ApplicationRecord2());
				item.IsActive = false;
				item.ReadFromEntity = false;
			}
			else
				item = new ListEntry2();
			if (item != null) { item.IsModified = true; }
		
			return item;
		}
		public void Initialize() {  }
		public void Release() {  }
		public static readonly DependencyProperty ApplicationIdProperty = DependencyProperty.Register("ApplicationId", typeof(string), typeof(ListEntry2), new UIPropertyMetadata((object)null));
		/// <summary>
		/// Evaluated on the dispatcher thread. When ReadFromEntity holds, it returns the record's
		/// Name2, loading the record from the parent context if needed. Otherwise, or with no
		/// record found, it returns the dependency property value.
		/// </summary>
		public string ApplicationId
		{
			get
			{
			 	System.Windows.Threading.DispatcherOperationCallback getter = delegate(object v) {
					if (ReadFromEntity)
					{
						if (_entity == null)
						{
							FileRecord10 loaded = FindInParentContext();
							if (loaded != null)
								Entity = loaded;
						}
						if (_entity != null)
							return _entity.Name2;
					}
					return (string)GetValue(ApplicationIdProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(getter, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
				else
					return (string)getter(null);
			}
			set
			{

			}
		}
		public static readonly DependencyProperty FileIdProperty = DependencyProperty.Register("FileId", typeof(string), typeof(ListEntry2), new UIPropertyMetadata((object)null));
		/// <summary>
		/// Same pattern as ApplicationId, sourced from the record's Label.
		/// </summary>
		public string FileId
		{
			get
			{
			 	System.Windows.Threading.DispatcherOperationCallback getter = delegate(object v) {
					if (ReadFromEntity)
					{
						if (_entity == null)
						{
							FileRecord10 loaded = FindInParentContext();
							if (loaded != null)
								Entity = loaded;
						}
						if (_entity != null)
							return _entity.Label;
					}
					return (string)GetValue(FileIdProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(getter, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
				else
					return (string)getter(null);
			}
			set
			{

			}
		}
		/// <summary>
		/// Runs after the bound value changes. It writes the new value through the Score setter
		/// with the record's IsDeferred raised, so the record's resulting PropertyChanged is
		/// forwarded directly instead of being synced again. Returns early when no record exists.
		/// </summary>
		public static readonly DependencyProperty ScoreProperty = DependencyProperty.Register("Score", typeof(System.Nullable<double>), typeof(ListEntry2), new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			ListEntry2 item = obj as ListEntry2;
			if (item.Entity == null)
				return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
			item.Score = (System.Nullable<double>)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
		}));
		/// <summary>
		/// The getter follows the ApplicationId pattern using the record's Size.
		/// </summary>
		public System.Nullable<double> Score
		{
			get
			{
			 	System.Windows.Threading.DispatcherOperationCallback getter = delegate(object v) {
					if (ReadFromEntity)
					{
						if (_entity == null)
						{
							FileRecord10 loaded = FindInParentContext();
							if (loaded != null)
								Entity = loaded;
						}
						if (_entity != null)
							return _entity.Size;
					}
					return (System.Nullable<double>)GetValue(ScoreProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (System.Nullable<double>)this.Dispatcher.Invoke(getter, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
				else
					return (System.Nullable<double>)getter(null);
			}
			set
			{
			 	System.Threading.SendOrPostCallback setter = delegate(object v) {
					
					// Writes only on a real change: null against 3.0 differs in HasValue and is
					// written, while 3.0 against 3.0 is skipped. Requires a record.
					if (_entity.Size.HasValue != value.HasValue || (value.HasValue && (_entity.Size.Value != value.Value)))
					{
						_entity.Size = value;
						IsModified = true;
						AnyModified = true;
					}
				};
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(setter, System.Windows.Threading.DispatcherPriority.Background, new object[] { value }); 
				else
					setter(value);
			}
		}
		/// <summary>
		/// Same deferred write-back as Score, for the record's Path2.
		/// </summary>
		public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(ListEntry2), new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			ListEntry2 item = obj as ListEntry2;
			if (item.Entity == null)
				return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
			item.Label = (string)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
		}));
		public string Label
		{
			get
			{
			 	System.Windows.Threading.DispatcherOperationCallback getter = delegate(object v) {
					if (ReadFromEntity)
					{
						if (_entity == null)
						{
							FileRecord10 loaded = FindInParentContext();
							if (loaded != null)
								Entity = loaded;
						}
						if (_entity != null)
							return _entity.Path2;
					}
					return (string)GetValue(LabelProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(getter, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
				else
					return (string)getter(null);
			}
			set
			{
			 	System.Threading.SendOrPostCallback setter = delegate(object v) {
					
					// Ordinal string equality; a write marks this entry and the shared flag
					// modified.
					if (_entity.Path2 != value)
					{
						_entity.Path2 = value;
						IsModified = true;
						AnyModified = true;
					}
				};
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(setter, System.Windows.Threading.DispatcherPriority.Background, new object[] { value }); 
				else
					setter(value);
			}
		}
		/// <summary>
		/// Same deferred write-back as Score, for the record's IsSelected.
		/// </summary>
		public static readonly DependencyProperty IsApprovedProperty = DependencyProperty.Register("IsApproved", typeof(System.Nullable<bool>), typeof(ListEntry2), new UIPropertyMetadata(null, delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			ListEntry2 item = obj as ListEntry2;
			if (item.Entity == null)
				return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = true;
			item.IsApproved = (System.Nullable<bool>)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Entity).IsDeferred = false;
		}));
		public System.Nullable<bool> IsApproved
		{
			get
			{
			 	System.Windows.Threading.DispatcherOperationCallback getter = delegate(object v) {
					if (ReadFromEntity)
					{
						if (_entity == null)
						{
							FileRecord10 loaded = FindInParentContext();
							if (loaded != null)
								Entity = loaded;
						}
						if (_entity != null)
							return _entity.IsSelected;
					}
					return (System.Nullable<bool>)GetValue(IsApprovedProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (System.Nullable<bool>)this.Dispatcher.Invoke(getter, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
				else
					return (System.Nullable<bool>)getter(null);
			}
			set
			{
			 	System.Threading.SendOrPostCallback setter = delegate(object v) {
					
					// Same nullable comparison as Score: a null/value mismatch or differing values
					// trigger the write.
					if (_entity.IsSelected.HasValue != value.HasValue || (value.HasValue && (_entity.IsSelected.Value != value.Value)))
					{
						_entity.IsSelected = value;
						IsModified = true;
						AnyModified = true;
					}
				};
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(setter, System.Windows.Threading.DispatcherPriority.Background, new object[] { value }); 
				else
					setter(value);
			}
		}
		/// <summary>
		/// Returns the cached node until its record reports IsStale, then looks it up again by
		/// ApplicationId in TaskTree; the lookup result, which may be null, is cached.
		/// </summary>
		public FileChangeWrapper ApplicationNodeValue
		{
			get
			{
				if (_applicationNode != null && ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)_applicationNode.Entity).IsStale == false)
					return _applicationNode;
				else
				{
					_applicationNode = FileSystemSyncView.TaskTree.FindItem(ApplicationId);
					return _applicationNode;
				}
			}
			set
			{
				// Stores the node's record on this entry's record using the type for the current
				// mode; value and Entity must be non-null.
				if (!FileSystemSyncView.IsInitialized)
					(Entity as DirectoryRecord).ApplicationNodeValue = value.Entity as FileRecord8;
				else
					(Entity as ApplicationRecord2).ApplicationNodeValue = value.Entity as ApplicationRecord;
				_applicationNode = value;
			}
		}
		public FileItem12 FileNodeValue
		{
			// Cached until stale, then re-resolved by FileId through NodeProvider.
			get
			{
				if (_fileNode != null && _fileNode.Entity.IsStale == false)
					return _fileNode;
				else
				{
					_fileNode = FileSystemSyncView.NodeProvider.GetNode(FileId);
					return _fileNode;
				}
			}
			set
			{
				// The record link is written only when FileSystemSyncView is not initialized; the
				// cached node is updated in both modes.
				if (!FileSystemSyncView.IsInitialized)
					(Entity as DirectoryRecord).FileNodeValue = value.Entity as PolicyEntry;
				_fileNode = value;
			}
		}
		public IDocumentEntity[] Children
		{
			get
			{
				// ExtraChildren returns null here, so this yields the two node values, either of
				// which may be null.
				if (ExtraChildren == null || ExtraChildren.Length == 0)
				 return new IDocumentEntity[] {ApplicationNodeValue,FileNodeValue};
				else
				 return (new IDocumentEntity[] {ApplicationNodeValue,FileNodeValue}).Union(ExtraChildren).ToArray();
			}
		}
		public void Save(RecordKind[] kinds = null) {  }
		public void Discard() {  }
		protected IDocumentEntity[] ExtraChildren { get { return null; } }
		public bool IsReadOnly2
		{
			get
			{
				return false;
			}
		}
		public IDocumentEntity[] Siblings
		{
			get
			{
				return new IDocumentEntity[] {};
			}
		}
		public PageHost[] Filters
		{
			get
			{
				// Created lazily as an empty array and kept.
				if(_filters == null)
				{
					_filters = new PageHost[] {
					};
				}
				return _filters;
			}
			set
			{
				// Only null is stored; it makes the next read create a fresh empty array, and
				// non-null assignments are dropped.
				if (value == null) _filters = null;
			}
		}
		/// <summary>
		/// The query members return empty arrays, and the Begin variants return null without
		/// invoking the callback.
		/// </summary>
		public IDocumentEntity[] Select(PageHost view, string filter, bool Refresh) { return new IDocumentEntity[]{}; }
		public System.IAsyncResult BeginSelect(PageHost view, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object state) { return null; }
		public IDocumentEntity[] Collect(PageHost view, string filter, bool Refresh) { return new IDocumentEntity[]{}; }
		public IPageSource[] Search(PageHost view, string filter, bool Refresh) { return new IPageSource[]{}; }
		public System.IAsyncResult BeginSearch(PageHost view, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object state) { return null; }
		public IPageSource[] Lookup(PageHost view, string filter, bool Refresh) { return new IPageSource[]{}; }
		public IPageSource[] Resolve(PageHost view, string filter, bool Refresh) { return new IPageSource[]{}; }
		public System.IAsyncResult BeginResolve(PageHost view, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object state) { return null; }
		public IPageSource[] Find(PageHost view, string filter, bool Refresh) { return new IPageSource[]{}; }
		public IPageSource[] FindByName(string filter) { return new IPageSource[]{}; }
		public IPageSource[] FindByPath(string filter) { return new IPageSource[]{}; }
		/// <summary>
		/// Marks this entry's record stale, so IsStale reads true and any cached node whose record
		/// is this one gets looked up again. Requires a record.
		/// </summary>
		public void Commit()
		{
			((RecordBase)Entity).IsStale = true;
		}
	}
}
