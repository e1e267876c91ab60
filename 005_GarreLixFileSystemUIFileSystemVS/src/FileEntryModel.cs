#region Using Directives

using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Linq.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Collections.Generic;

using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

#endregion

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class FileEntryModel : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Read-only key. Unless it is set through this key, the value stays
		/// "FileExecutableHandler".
		/// </summary>
		protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileEntryModel),
						new UIPropertyMetadata("FileExecutableHandler"));
		/// <summary>
		/// Gets a default string representation of the view
		/// </summary>
		public string Identifier
		{
			get
			{
				return (string)GetValue(IdentifierProperty.DependencyProperty);
			}
		}

		/// <summary>
		/// Gets a detailed string representation of the view
		/// </summary>
		public string DisplayName
		{
			get
			{
				return GetDetails(true);
			}
		}

		private string GetDetails(bool direct)
		{
			// The Label value is shown as FileID and Name2 as ApplicationID. For example, Label "
			// 12 " and Name2 "A1" give "FileID = 12, ApplicationID = A1".
			return string.Format("FileID = {0}, ApplicationID = {1}", Label?.Trim(), Name2?.Trim());
		}

		public bool IsHidden
		{
			get
			{
				return false;
			}
		}
		private List<WeakReference> observers = new List<System.WeakReference>();

		/// <summary>
		/// Gets or sets a list of custom elements that might not be directly bound to the view
		/// </summary>
		public List<WeakReference> Observers
		{
			get { return observers; }
			// Assignments are ignored; callers change the existing list instead.
			set { }
		}

		private WeakReference parentContainerReference = null;

		/// <summary>
		/// Gets the data source associated with the current view
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record
		{
			get
			{
				return Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase;
			}
		}

		/// <summary>
		/// Gets or sets the data manager associated with the current view
		/// </summary>
		public ItemStatus.ParentContainer ParentContainer
		{
			get
			{
				// The container is held weakly, so this view does not keep it alive. Once it has
				// been collected, this returns null.
				return parentContainerReference != null ? parentContainerReference.Target as ItemStatus.ParentContainer : null;
			}
			set
			{
				parentContainerReference = new System.WeakReference(value);
			}
		}

		/// <summary>
		/// Gets a detailed representation of the view
		/// </summary>
		public override string ToString()
		{
			return DisplayName;
		}

		/// <summary>
		/// Gets the data source manager containing base view elements
		/// </summary>
		public IPagedDocument Document
		{
			get
			{
				return page != null ? page.Status : null;
			}
		}

		private SortedItemList currentPage = null;

		/// <summary>
		/// Gets or sets the presenter that is used to display the current view
		/// </summary>
		public SortedItemList page
		{
			get { return currentPage; }
			set { currentPage = value; }
		}

		public object Tag = null;

		public static readonly DependencyProperty PageModeProperty = DependencyProperty.Register("PageMode", typeof(ContentMode), typeof(FileEntryModel),
						new UIPropertyMetadata(ContentMode.Normal));

		public ContentMode PageMode
		{
			get { return (ContentMode)GetValue(PageModeProperty); }
			set { SetValue(PageModeProperty, value); }
		}

		public bool IsLocked
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// A system method that is used to pass key values from the current view to other parts of the application
		/// </summary>
		public void CopyIdentifiers()
		{
			// linkedEntity must already be set. The current key values are written into the
			// record.
			linkedEntity.Name2 = Name2;
			linkedEntity.Label = Label;
		}

		private bool isModified = false;

		public bool IsModified
		{
			get
			{
				return isModified;
			}
			set
			{
				// Setting true also raises the static IsGlobalModified flag. Setting false leaves
				// that flag as it is.
				isModified = value;
				if (value) IsGlobalModified = true;
			}
		}

		public bool IsVisible
		{
			get
			{
				// Maps to the record's IsHidden flag. With no record it reads true and writes are
				// dropped.
				return Entity != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(Entity)).IsHidden : true;
			}
			set
			{
				if (Entity != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(Entity)).IsHidden = value;
			}
		}

		public bool IsBound
		{
			get
			{
				// Maps to the record's IsPinned flag. With no record it reads true and writes are
				// dropped.
				return Entity != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(Entity)).IsPinned : true;
			}
			set
			{
				if (Entity != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(Entity)).IsPinned = value;
			}
		}

		public static readonly DependencyProperty IsGeneratedProperty = DependencyProperty.Register("IsGenerated", typeof(bool), typeof(FileEntryModel),
						new UIPropertyMetadata(false));

		public bool IsGenerated
		{
			get { return (bool)GetValue(IsGeneratedProperty); }
			set { SetValue(IsGeneratedProperty, value); }
		}

		public static readonly DependencyProperty IsDirtyProperty = DependencyProperty.Register("IsDirty", typeof(bool), typeof(FileEntryModel),
						new UIPropertyMetadata(false));
		/// <summary>
		/// Indicates that deletion was made from the current view
		/// </summary>
		public bool IsDirty
		{
			// The getter reads the record's IsDeleted flag, not the dependency property. The
			// setter writes both.
			get { return ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(linkedEntity)).IsDeleted; }
			set
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(linkedEntity)).IsDeleted = value;
				SetValue(IsDirtyProperty, value);
			}
		}

		public static bool IsGlobalModified = false;
		private PropertyChangedEventHandler _delChanged = null;
		/// <summary>
		/// The record shown by this view. It is null until it is bound or loaded through Entity.
		/// </summary>
		private GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 linkedEntity = null;
		private bool isClearing = false;
		private string applicationIdKey = null;
		private string fileIdKey = null;
		private FileChangeWrapper fileChild = null;
		private StoreItem directoryChild = null;

		/// <summary>
		/// Occurs when a property value is changing
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		/// <summary>
		/// A single shared instance is used, and its empty property name means that all properties
		/// may change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(string.Empty);

		/// <summary>
		/// Occurs when a property value changes
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the PropertyChanging event
		/// </summary>
		protected void OnPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingArgs);
			}
		}

		/// <summary>
		/// Raises the PropertyChanged event
		/// </summary>
		protected void OnPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Initializes a new instance of the View class
		/// </summary>
		public FileEntryModel()
		{
			_delChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged);
		}

		/// <summary>
		/// Initializes a new instance of the View class
		/// </summary>
		/// <param name="entity">A linked data source</param>
		public FileEntryModel(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 entity)
			: this()
		{
			Entity = entity;
		}

		/// <summary>
		/// Gets or sets the linked data source
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 Entity
		{
			get
			{
				// Loads the record on demand from the parent container, using the keys cached by
				// the last bind. Nothing is loaded while BindRecord is clearing values.
				if (((linkedEntity == null)
								&& (isClearing == false)))
				{
					GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 d = ParentContainer?.LoadEntity(applicationIdKey, fileIdKey);
					if (d != null)
						Entity = d;
				}
				return linkedEntity;
			}
			set
			{
				// Assigning the same record again does nothing, so the change handler is never
				// attached twice.
				if ((object.ReferenceEquals(value, linkedEntity) != true))
				{
					if ((linkedEntity != null) && (value == null || (!FileSystemSyncView.IsInitialized ? value is GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry : value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16)))
					{
						// The previous record is unhooked first, so its later changes no longer
						// reach this view.
						linkedEntity.PropertyChanged -= _delChanged;
					}
					if (value == null) linkedEntity = null;
					// Only the record type matching the current FileSystemSyncView mode is linked
					// and bound: ApplicationEntry before initialization, FileRecord16 after. Null
					// releases linkedEntity; a value of any other type does not replace it.
					if (!FileSystemSyncView.IsInitialized)
					{
						if ((value is GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry))
						{
							linkedEntity = (value as GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry);
							if ((linkedEntity != null))
							{
								linkedEntity.PropertyChanged += _delChanged;
							}
							BindRecord(linkedEntity);
						}
					}
					else
					{
						if ((value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16))
						{
							linkedEntity = (value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16);
							if ((linkedEntity != null))
							{
								linkedEntity.PropertyChanged += _delChanged;
							}
							BindRecord(linkedEntity);
						}
					}
				}
			}
		}

		/// <summary>
		/// Binds the properties of the View to the corresponding context components using the PropertyChanged event
		/// </summary>
		protected void BindRecord(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 value)
		{
			SendOrPostCallback method;
			if ((linkedEntity != null))
			{
				method = delegate(object v)
				{
					this.SetValue(Name2Property, linkedEntity.Name2);
					// The identifiers are cached as keys so the record can be reloaded through
					// ParentContainer.LoadEntity after it has been dropped.
					this.applicationIdKey = linkedEntity.Name2;
					this.SetValue(LabelProperty, linkedEntity.Label);
					this.fileIdKey = linkedEntity.Label;
					this.SetValue(SizeProperty, linkedEntity.Size);
					this.SetValue(Path2Property, linkedEntity.Path2);
					this.SetValue(IsEnabledProperty, linkedEntity.IsSelected);
				};
				if ((this.Dispatcher.CheckAccess() != true))
				{
					// Invoke blocks until the delegate has run on the interface thread at
					// Background priority. The one-element array passes a single null argument.
					this.Dispatcher.Invoke(method, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
				}
				else
				{
					method(null);
				}
			}
			else
			{
				method = delegate(object v)
				{
					// The ClearValue calls below fire the Size, Path2 and IsSelected change
					// callbacks, which read Entity. The flag stops that getter from reloading the
					// record while it is being cleared.
					isClearing = true;
					this.ClearValue(Name2Property);
					this.ClearValue(LabelProperty);
					this.ClearValue(SizeProperty);
					this.ClearValue(Path2Property);
					this.ClearValue(IsEnabledProperty);
					isClearing = false;
				};
				if ((this.Dispatcher.CheckAccess() != true))
				{
					this.Dispatcher.Invoke(method, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
				}
				else
				{
					method(null);
				}
			}
			// A freshly bound or cleared record counts as unchanged. IsGlobalModified is static and
			// shared by every view, so it is left as is because other views may have raised it.
			IsModified = false;
		}

		private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 entity = (sender as GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2);
			// A deferred record means the change came from this view's own property callbacks. The
			// notice is forwarded unchanged, with the record as sender, and the dependency
			// properties are not touched again.
			if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(entity)).IsDeferred)
			{
				if ((this.PropertyChanged != null))
				{
					this.PropertyChanged(sender, e);
				}
				return;
			}
			DispatchPropertyChanged(entity, e);
		}

		/// <summary>
		/// Updates the View properties according to the detected changes
		/// </summary>
		/// <param name="e">Specifies changed properties</param>
		protected void DispatchPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 entity, PropertyChangedEventArgs e)
		{
			SendOrPostCallback method = delegate(object v)
			{
				string propName = e.PropertyName;
				// With no property name the dependency properties are left alone, but the notice
				// is still relayed.
				if ((propName != null))
				{
					switch (propName)
					{
						case "Name2":
							// The value is compared before SetValue so that an unchanged value
							// does not run the property callback, which would write back into the
							// record.
							if ((((string)(GetValue(Name2Property))) != linkedEntity.Name2))
							{
								SetValue(Name2Property, linkedEntity.Name2);
								// The cached keys must follow the record so that a later lazy load
								// in Entity finds the same row.
								applicationIdKey = linkedEntity.Name2;
							}
							break;

						case "Label":
							if ((((string)(GetValue(LabelProperty))) != linkedEntity.Label))
							{
								SetValue(LabelProperty, linkedEntity.Label);
								fileIdKey = linkedEntity.Label;
							}
							break;

						case "Size":
							// Lifted comparison: two nulls are equal, and null differs from any
							// value.
							if (((((System.Nullable<double>)(GetValue(SizeProperty))) != linkedEntity.Size)))
							{
								SetValue(SizeProperty, linkedEntity.Size);
							}
							break;

						case "Path2":
							if ((((string)(GetValue(Path2Property))) != linkedEntity.Path2))
							{
								SetValue(Path2Property, linkedEntity.Path2);
							}
							break;

						case "IsSelected":
							if (((((System.Nullable<bool>)(GetValue(IsEnabledProperty))) != linkedEntity.IsSelected)))
							{
								SetValue(IsEnabledProperty, linkedEntity.IsSelected);
							}
							break;
					}
				}
				if ((this.PropertyChanged != null))
				{
					// Listeners receive the record, not this view, as sender.
					this.PropertyChanged(entity, e);
				}
			};
			if ((this.Dispatcher.CheckAccess() != true))
			{
				this.Dispatcher.Invoke(method, System.Windows.Threading.DispatcherPriority.Background, new object[1]);
			}
			else
			{
				method(null);
			}
		}

		/// <summary>
		/// Creates a new, empty object
		/// </summary>
		/// <returns>New blank entity</returns>
		public static FileEntryModel Create()
		{
			return Create(false);
		}

		/// <summary>
		/// Creates a new, empty object
		/// </summary>
		/// <returns>New blank entity</returns>
		public static FileEntryModel Create(bool blank)
		{
			FileEntryModel view = null;
			if ((blank == false))
			{
				if (!FileSystemSyncView.IsInitialized)
				{
					// The record type follows the same FileSystemSyncView mode rule as the Entity
					// setter.
					view = new FileEntryModel(new GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry());
				}
				else
				{
					view = new FileEntryModel(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16());
				}
				// A new record starts unbound, so the property getters return the view's own
				// dependency property values rather than the record's.
				view.IsVisible = false;
				view.IsBound = false;
			}
			else
			{
				// A blank view has no record or cached keys. The first read of Entity will ask the
				// parent container to load with null keys.
				view = new FileEntryModel();
			}
			if ((view != null))
			{
				// Every created view, blank or not, starts modified, which also raises
				// IsGlobalModified.
				view.IsModified = true;
			}
			return view;
		}

		#region FormLinq Methods

		public void Reload()
		{
		}

		/// <summary>
		/// Reads the record's values into the model again (its list's RefreshItems).
		/// </summary>
		public void ResetByPropertyChangedEvent()
		{
			BindRecord(linkedEntity);
		}

		public void Flush()
		{
		}
		#endregion

		#region Entity Properties
		public static readonly DependencyProperty Name2Property = DependencyProperty.Register("Name2", typeof(string), typeof(FileEntryModel),
						new UIPropertyMetadata(null));
		/// <summary>
		/// Bound to the "Application ID" context element
		/// </summary>
		public string Name2
		{
			get
			{
				DispatcherOperationCallback method = new DispatcherOperationCallback
				(
					v =>
					{
						// When bound, the value is read from the record, which is loaded first if
						// needed. Otherwise the locally held dependency property value is
						// returned.
						if (IsBound)
						{
							if (linkedEntity == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 d = ParentContainer?.LoadEntity(applicationIdKey, fileIdKey);
								if (d != null)
									Entity = d;
							}
							if (linkedEntity != null)
								return linkedEntity.Name2;
						}
						return (string)GetValue(Name2Property);
					}
				);
				if ((this.Dispatcher.CheckAccess() != true))
					return (string)this.Dispatcher.Invoke(method, DispatcherPriority.Background, new object[1]);
				else
					return (string)method(null);
			}
			// Assignments are ignored. The value reaches the view only from the record, through
			// BindRecord or DispatchPropertyChanged.
			set
			{
			}
		}

		public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(FileEntryModel),
						new UIPropertyMetadata(null));
		/// <summary>
		/// Bound to the "File ID" context element
		/// </summary>
		public string Label
		{
			get
			{
				DispatcherOperationCallback method = new DispatcherOperationCallback
				(
					v =>
					{
						if (IsBound)
						{
							if (linkedEntity == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 d = ParentContainer?.LoadEntity(applicationIdKey, fileIdKey);
								if (d != null)
									Entity = d;
							}
							if (linkedEntity != null)
								return linkedEntity.Label;
						}
						return (string)GetValue(LabelProperty);
					}
				);
				if ((this.Dispatcher.CheckAccess() != true))
					return (string)this.Dispatcher.Invoke(method, DispatcherPriority.Background, new object[1]);
				else
					return (string)method(null);
			}
			set
			{
			}
		}

		public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(System.Nullable<double>), typeof(FileEntryModel),
						new UIPropertyMetadata(default(System.Nullable<double>),
								new PropertyChangedCallback
								(
									delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
									{
										FileEntryModel view = (obj as FileEntryModel);
										if ((view.Entity == null))
											return;
										((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(view.Entity)).IsDeferred = true;
										view.Size = ((System.Nullable<double>)(e.NewValue));
										((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(view.Entity)).IsDeferred = false;
									}
								)
			));

		public System.Nullable<double> Size
		{
			get
			{
				DispatcherOperationCallback method = new DispatcherOperationCallback
				(
					v =>
					{
						if (IsBound)
						{
							if (linkedEntity == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 d = ParentContainer?.LoadEntity(applicationIdKey, fileIdKey);
								if (d != null)
									Entity = d;
							}
							if (linkedEntity != null)
								return linkedEntity.Size;
						}
						return (System.Nullable<double>)GetValue(SizeProperty);
					}
				);
				if ((this.Dispatcher.CheckAccess() != true))
					return (System.Nullable<double>)this.Dispatcher.Invoke(method, DispatcherPriority.Background, new object[1]);
				else
					return (System.Nullable<double>)method(null);
			}
			set
			{
				SendOrPostCallback method = delegate(object v)
				{
					// The record is written and the view flagged only on a real change. For
					// example, null to 5 or 5 to 6 marks it modified, while 5 to 5 or null to null
					// does nothing.
					if (((linkedEntity.Size.HasValue != value.HasValue)
									|| (value.HasValue
										&& (linkedEntity.Size.Value != value.Value))))
					{
						linkedEntity.Size = value;
						IsModified = true;
						FileEntryModel.IsGlobalModified = true;
					}
				};
				if ((this.Dispatcher.CheckAccess() != true))
					this.Dispatcher.Invoke(method, System.Windows.Threading.DispatcherPriority.Background, value);
				else
					method(value);
			}
		}

		public static readonly DependencyProperty Path2Property = DependencyProperty.Register("Path2", typeof(string), typeof(FileEntryModel),
						new UIPropertyMetadata(null,
								new PropertyChangedCallback
								(
									delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
									{
										FileEntryModel view = (obj as FileEntryModel);
										if ((view.Entity == null))
											return;
										((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(view.Entity)).IsDeferred = true;
										view.Path2 = ((string)(e.NewValue));
										((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(view.Entity)).IsDeferred = false;
									}
								)
			));

		public string Path2
		{
			get
			{
				DispatcherOperationCallback method = new DispatcherOperationCallback
				(
					v =>
					{
						if (IsBound)
						{
							if (linkedEntity == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 d = ParentContainer?.LoadEntity(applicationIdKey, fileIdKey);
								if (d != null)
									Entity = d;
							}
							if (linkedEntity != null)
								return linkedEntity.Path2;
						}
						return (string)GetValue(Path2Property);
					}
				);
				if ((this.Dispatcher.CheckAccess() != true))
					return (string)this.Dispatcher.Invoke(method, DispatcherPriority.Background, new object[1]);
				else
					return (string)method(null);
			}
			set
			{
				SendOrPostCallback method = delegate(object v)
				{
					// String inequality compares contents, so an equal path does not mark the view
					// modified.
					if ((linkedEntity.Path2 != value))
					{
						linkedEntity.Path2 = value;
						IsModified = true;
						FileEntryModel.IsGlobalModified = true;
					}
				};
				if ((this.Dispatcher.CheckAccess() != true))
					this.Dispatcher.Invoke(method, System.Windows.Threading.DispatcherPriority.Background, value);
				else
					method(value);
			}
		}

		/// <summary>
		/// Registered as "IsSelected", the same name the record uses in its change notices.
		/// </summary>
		public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsSelected", typeof(System.Nullable<bool>), typeof(FileEntryModel),
						new UIPropertyMetadata(default(System.Nullable<bool>),
								new PropertyChangedCallback
								(
									delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
									{
										FileEntryModel view = (obj as FileEntryModel);
										if ((view.Entity == null))
											return;
										((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(view.Entity)).IsDeferred = true;
										view.IsSelected = ((System.Nullable<bool>)(e.NewValue));
										((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(view.Entity)).IsDeferred = false;
									}
								)
			));

		public System.Nullable<bool> IsSelected
		{
			get
			{
				DispatcherOperationCallback method = new DispatcherOperationCallback
				(
					v =>
					{
						if (IsBound)
						{
							if (linkedEntity == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2 d = ParentContainer?.LoadEntity(applicationIdKey, fileIdKey);
								if (d != null)
									Entity = d;
							}
							if (linkedEntity != null)
								return linkedEntity.IsSelected;
						}
						return (System.Nullable<bool>)GetValue(IsEnabledProperty);
					}
				);
				if ((this.Dispatcher.CheckAccess() != true))
					return (System.Nullable<bool>)this.Dispatcher.Invoke(method, DispatcherPriority.Background, new object[1]);
				else
					return (System.Nullable<bool>)method(null);
			}
			set
			{
				SendOrPostCallback method = delegate(object v)
				{
					if (((linkedEntity.IsSelected.HasValue != value.HasValue)
									|| (value.HasValue
										&& (linkedEntity.IsSelected.Value != value.Value))))
					{
						linkedEntity.IsSelected = value;
						IsModified = true;
						FileEntryModel.IsGlobalModified = true;
					}
				};
				if ((this.Dispatcher.CheckAccess() != true))
					this.Dispatcher.Invoke(method, System.Windows.Threading.DispatcherPriority.Background, value);
				else
					method(value);
			}
		}

		/// <summary>
		/// Represents the "App" association
		/// </summary>
		public FileChangeWrapper FileChild
		{
			get
			{
				// The cached child is reused until its record is marked deleted. After that it is
				// looked up again by Name2.
				if (((fileChild != null)
								&& (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(fileChild.Entity)).IsDeleted != true)))
					return fileChild;
				fileChild = FileSystemSyncView.TaskTree.LoadByKey(Name2);
				return fileChild;
			}
			set
			{
				// The child record is stored in the property of whichever record type is current
				// for the FileSystemSyncView mode.
				if (!FileSystemSyncView.IsInitialized)
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry).FileChild = (value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8);
				else
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16).FileChild = (value.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord);
				fileChild = value;
			}
		}

		public StoreItem DirectoryChild
		{
			get
			{
				// The cached child is reused until its record is marked deleted. After that it is
				// looked up again by Label.
				if (((directoryChild != null)
								&& (directoryChild.Record3.IsDeleted != true)))
					return directoryChild;
				directoryChild = FileSystemSyncView.FileSink.LoadByKey(Label);
				return directoryChild;
			}
			set
			{
				// Only the record type used before initialization receives the directory child. In
				// the other mode only the cached wrapper changes.
				if (!FileSystemSyncView.IsInitialized)
					(Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry).DirectoryChild = (value.Record3 as GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2);
				directoryChild = value;
			}
		}
		#endregion

		#region Reports
		/// <summary>
		/// A set of values within the current view that are used to retrieve nested elements
		/// </summary>
		public IDocumentEntity[] Children
		{
			get
			{
				// ExtraNodes is always null here, so the result is just the two children. Union
				// would drop any duplicates.
				return ((ExtraNodes == null) || (ExtraNodes.Length == 0))
					? new IDocumentEntity[] { FileChild, DirectoryChild }
					: new IDocumentEntity[] { FileChild, DirectoryChild }.Union(ExtraNodes).ToArray();
			}
		}

		public void Save(RecordKind[] kinds = null)
		{
		}

		public void Discard()
		{
		}

		protected IDocumentEntity[] ExtraNodes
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
				return false;
			}
		}

		/// <summary>
		/// A set of values that are used to retrieve the contents of the current view
		/// </summary>
		public IDocumentEntity[] Siblings
		{
			get
			{
				return new IDocumentEntity[0];
			}
		}

		private PageHost[] filters = null;

		public PageHost[] Filters
		{
			get
			{
				// Created lazily, so callers always get an array, possibly empty.
				if (filters == null)
				{
					filters = new PageHost[0];
				}
				return filters;
			}
			set
			{
				// Null resets the list, and the getter then recreates it as
				// an empty array.
				if (value == null)
					filters = null;
				else
					filters = value;
			}
		}

		public IDocumentEntity[] Select(PageHost host, string searchText, bool Refresh)
		{
			return new IDocumentEntity[] { };
		}
		public IAsyncResult BeginSelect(PageHost host, string searchText, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			return null;
		}

		public IDocumentEntity[] Collect(PageHost host, string searchText, bool Refresh)
		{
			return new IDocumentEntity[] { };
		}

		public IPageSource[] Search(PageHost host, string searchText, bool Refresh)
		{
			return new IPageSource[] { };
		}
		public IAsyncResult BeginSearch(PageHost host, string searchText, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			return null;
		}

		public IPageSource[] Lookup(PageHost host, string searchText, bool Refresh)
		{
			return new IPageSource[] { };
		}

		public IPageSource[] Resolve(PageHost host, string searchText, bool Refresh)
		{
			return new IPageSource[] { };
		}
		public IAsyncResult BeginResolve(PageHost host, string searchText, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			return null;
		}

		public IPageSource[] Find(PageHost host, string searchText, bool Refresh)
		{
			return new IPageSource[] { };
		}

		public IPageSource[] FindByName(string searchText)
		{
			return new IPageSource[] { };
		}

		public IPageSource[] FindByPath(string searchText)
		{
			return new IPageSource[] { };
		}
		#endregion

		/// <summary>
		/// Marks the linked record deleted, loading it first if it has not been loaded yet.
		/// </summary>
		public void Commit()
		{
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(Entity)).IsDeleted = true;
		}
	}
}
