/*
 * Presents one stored application/file record to WPF bindings as a DependencyObject. Attaching a
 * record through BackingEntity copies its Name2, Label, Size, Path2 and IsSelected into dependency
 * properties and subscribes to its PropertyChanged, so later record changes are pushed into those
 * properties by RaisePropertyChangedOnUi. Changes to the Score, Label and IsFlagged dependency
 * properties flow back through their CLR setters into the record and mark this item and the static
 * IsGlobalDirty flag dirty. Two cached key strings let a released record be found again through
 * the weakly held Owner resolver. The field properties run their record access on the item's
 * Dispatcher, invoking synchronously when called from another thread; the query and search members
 * return empty arrays or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ComponentModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	public partial class FileItem15 :DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged {
		
		#region String methods
		/// <summary>
		/// Nothing here writes this through the key, so it reads the default value registered with
		/// the metadata.
		/// </summary>
		public string Identifier {
			get { return (string)GetValue(IdentifierProperty.DependencyProperty); }
		}
		
		protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileItem15), new UIPropertyMetadata("FileCustomVideoHandler"));
		public string DisplayName {
			get { return FormatDisplayName(true); }
		}

		/// <summary>
		/// Reads ApplicationId and FileId through their properties, so it may resolve the record
		/// through Owner first; a null id prints as empty. Example: ids " A1 " and "F2 " give
		/// "ApplicationID = A1, FileID = F2".
		/// </summary>
		private string FormatDisplayName(bool full) {
			return string.Format("ApplicationID = {0}, FileID = {1}", ApplicationId?.Trim(), FileId?.Trim());
		}
		
		public bool IsHidden {
			get { return false; }
		}
		
		/// <summary>
		/// The same listeners list instance is returned on every read, and assigning has no effect.
		/// </summary>
		public List<WeakReference> Observers {
			get {return listeners;}
			set {}
		}
		
		#endregion
		#region Linq To Entity constructors

		/// <summary>
		/// Held weakly, so the resolver can be collected; Owner then reads null and the ?. lookups
		/// in BackingEntity and the field getters are skipped.
		/// </summary>
		WeakReference ownerReference = null;
		public RecordBase Record {
			get { return BackingEntity; }
			// The file query hands a reloaded record to the item it keeps for that key.
			set { BackingEntity = value as AppEntry; }
		}
		
		public FileSystemQuery.EntryResolver Owner {
			get { return ownerReference == null ? null : ownerReference.Target as FileSystemQuery.EntryResolver; }
			// Even a null value is wrapped, so the getter returns null through the reference's
			// null Target.
			set { ownerReference = new WeakReference(value); }
		}
		
		private List<WeakReference>  listeners = new List<WeakReference>();
		public override string ToString() {
			return DisplayName;
		}

		private SortableItemSource page = null;
		#endregion
		#region Parent Property
		public IPagedDocument Document {
			// Null when no page is set.
			get { return Page!= null ? Page.Owner : null; }
		}
		
		public SortableItemSource Page {
			get { return page; }
			set { page = value; }
		}
		#endregion
		#region State Management
		public bool IsHidden17 { 
			get { return false; }
		}
				
		/// <summary>
		/// Writes straight to the currentEntity field, so there is no lookup and no record means a
		/// NullReferenceException. When ReadFromEntity is true, the getters return the record's own
		/// Name2 and Label, so this writes them back unchanged; only when it is false are the
		/// dependency-property values copied in.
		/// </summary>
		public void CopyIdsToEntity() {
			currentEntity.Name2 = ApplicationId;
			currentEntity.Label = FileId;
		}

		public object Tag = null;
		
		public ContentMode Mode {
			get { return (ContentMode)GetValue(ModeProperty); }
			set { SetValue(ModeProperty, value); }
		}
		/// <summary>
		/// Defaults to ContentMode.Normal; State is an alias of it.
		/// </summary>
		public static readonly DependencyProperty ModeProperty =
			DependencyProperty.Register("Mode", typeof(ContentMode), typeof(FileItem15), new UIPropertyMetadata(ContentMode.Normal));
		#endregion
		#region Entity properties
		

		private bool isDirty = false;
		
		/// <summary>
		/// Setting true also raises the shared IsGlobalDirty flag, while setting false clears only
		/// this item's flag.
		/// </summary>
		public bool IsDirty {
			get { return isDirty; }
			set {
				isDirty = value;
				if (value) IsGlobalDirty = true;
			}
		} public static bool IsGlobalDirty = false;
		
		public bool IsActive {
			// Maps to the record's IsHidden; with no record (after any lookup the BackingEntity
			// getter makes) it reads true and writes are dropped.
			get { return BackingEntity != null ? BackingEntity.IsHidden : true; }
			set { if (BackingEntity != null) BackingEntity.IsHidden = value; }
		}
		public bool ReadFromEntity {
			// Maps to the record's IsPinned and, like IsActive, reads true with no record, which
			// makes every field getter try an Owner lookup and otherwise fall back to the
			// dependency property.
			get { return BackingEntity != null ? BackingEntity.IsPinned : true; }
			set { if (BackingEntity != null) BackingEntity.IsPinned = value; }
		}

		/// <summary>
		/// The same flags, record, keys and hooks under the names the file queries (FileSystemQuery)
		/// and their result pages (SortableItemSource) use: the stored flag is IsActive, the
		/// hold flag ReadFromEntity, State is Mode, and the pages' container-state hooks are the
		/// item's Refresh, Unload and rebind.
		/// </summary>
		public bool IsFileResultsShown { get { return IsActive; } set { IsActive = value; } }
		public bool IsPersisted { get { return IsActive; } set { IsActive = value; } }
		public bool matchPath { get { return ReadFromEntity; } set { ReadFromEntity = value; } }
		public bool IsDiscarded { get { return ReadFromEntity; } set { ReadFromEntity = value; } }
		public bool IsPinned { get { return ReadFromEntity; } set { ReadFromEntity = value; } }
		public bool IsDeleted {
			// Unlike IsActive and ReadFromEntity, this reads false when there is no record.
			get { return BackingEntity != null && BackingEntity.IsDeleted; }
			set { if (BackingEntity != null) BackingEntity.IsDeleted = value; }
		}
		public ContentMode State { get { return Mode; } set { Mode = value; } }
		public static bool IsUpdated { get { return IsGlobalDirty; } set { IsGlobalDirty = value; } }
		public AppEntry Entity { get { return BackingEntity; } set { BackingEntity = value; } }
		public FileSystemQuery.EntryResolver Source { get { return Owner; } set { Owner = value; } }
		public FileSystemQuery.EntryResolver DataSource { get { return Owner; } set { Owner = value; } }
		public string AppKey { get { return ApplicationId; } }
		public string FileKey { get { return FileId; } }
		public void EndEdit() { CopyIdsToEntity(); }
		public void RestoreContainerState() { Refresh(); }
		public void SaveContainerState() { Unload(); }
		/// <summary>
		/// Pushes the attached record's values into the dependency properties again, or clears them
		/// when no record is attached.
		/// </summary>
		public void RestoreChildContainerState() { RefreshFromEntity(currentEntity); }

		public bool IsSelected {
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		public bool NeedsRefresh {
			// Reads and writes currentEntity directly, so a record must be attached; the
			// dependency property only mirrors values written through this setter.
			get { return currentEntity.NeedsRefresh; }
			set { 
				currentEntity.NeedsRefresh = value;
				SetValue(NeedsRefreshProperty, value);
			}
		}
		
		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register("IsSelected", typeof(bool), typeof(FileItem15), new UIPropertyMetadata(false));
		public static readonly DependencyProperty NeedsRefreshProperty =
			DependencyProperty.Register("NeedsRefresh", typeof(bool), typeof(FileItem15), new UIPropertyMetadata(false));
		#endregion

		private AppEntry currentEntity = null;
		/// <summary>
		/// True while RefreshFromEntity clears the dependency properties. ClearValue fires the
		/// Score, Label and IsFlagged callbacks, which read BackingEntity; with this flag set the
		/// getter returns null without a lookup, so the callbacks return early instead of
		/// reattaching a record mid-clear.
		/// </summary>
		private bool clearing = false;
		/// <summary>
		/// One shared instance; an empty property name conventionally means every property may
		/// change.
		/// </summary>
		private readonly static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(String.Empty);
		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Kept in a field so the exact delegate added to a record's PropertyChanged can be removed
		/// again with -=.
		/// </summary>
		private PropertyChangedEventHandler _delChanged = null;

		public static readonly DependencyProperty ApplicationIdProperty =
			DependencyProperty.Register("ApplicationId", typeof(string), typeof(FileItem15), new UIPropertyMetadata(null));
		public static readonly DependencyProperty FileIdProperty =
			DependencyProperty.Register("FileId", typeof(string), typeof(FileItem15), new UIPropertyMetadata(null));
		/// <summary>
		/// Every change of the dependency property, from a refresh, the record or a binding, is
		/// written through the Score setter into the record. IsDeferred is raised around the write
		/// so that, if the record raises PropertyChanged during it, OnEntityPropertyChanged
		/// forwards the event directly instead of updating the dependency property again.
		/// </summary>
		public static readonly DependencyProperty ScoreProperty =
			DependencyProperty.Register("Score", typeof(double?), typeof(FileItem15), new UIPropertyMetadata(default(double?), 
				(DependencyObject obj, DependencyPropertyChangedEventArgs e) => {
					var o = obj as FileItem15;
					if (o.BackingEntity == null) return;
					((RecordBase)o.BackingEntity).IsDeferred = true;
					o.Score = (double?)e.NewValue;
					((RecordBase)o.BackingEntity).IsDeferred = false;
				}));
		/// <summary>
		/// Same pattern as ScoreProperty, writing through the Label setter into the record's Path2.
		/// </summary>
		public static readonly DependencyProperty LabelProperty =
			DependencyProperty.Register("Label", typeof(string), typeof(FileItem15), new UIPropertyMetadata(null,
				(DependencyObject obj, DependencyPropertyChangedEventArgs e) => {
					var o = obj as FileItem15;
					if (o.BackingEntity == null) return;
					((RecordBase)o.BackingEntity).IsDeferred = true;
					o.Label = (string)e.NewValue;
					((RecordBase)o.BackingEntity).IsDeferred = false;
				}));
		/// <summary>
		/// Same pattern as ScoreProperty, writing through the IsFlagged setter into the record's
		/// IsSelected.
		/// </summary>
		public static readonly DependencyProperty IsFlaggedProperty =
			DependencyProperty.Register("IsFlagged", typeof(bool?), typeof(FileItem15), new UIPropertyMetadata(default(bool?), 
				(DependencyObject obj, DependencyPropertyChangedEventArgs e) => {
					var o = obj as FileItem15;
					if (o.BackingEntity == null) return;
					((RecordBase)o.BackingEntity).IsDeferred = true;
					o.IsFlagged = (bool?)e.NewValue;
					((RecordBase)o.BackingEntity).IsDeferred = false;
				}));
				
		public FileItem15() {
			// No record is attached yet; a later BackingEntity read can find one only once Owner
			// is set.
			this._delChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged);
		}

		public FileItem15(AppEntry entity) : this() {
			// Goes through the setter, so a record whose type does not match
			// FileSystemSyncView.IsInitialized is not stored and the item stays empty.
			BackingEntity = entity;
		}

		public AppEntry BackingEntity {
			get {
				// Lazy reattachment: with no record and no clear in progress, the cached keys are
				// looked up through Owner and a hit is assigned through the setter, which
				// subscribes to it and refreshes the dependency properties.
				if (currentEntity == null && !clearing) {
					var _ = Owner?.FindEntry(applicationIdKey, fileIdKey);
					if (_ != null)
						BackingEntity = _;
				}
				return currentEntity;
			}
			// Only the record type that matches FileSystemSyncView.IsInitialized is attached:
			// FileRecord28 before it is set, ForeignRecord after. Null releases the old entity and
			// its handler; the other type is not stored and leaves both as they were.
			set {
				// Assigning the record already held does nothing, so the handler is never added to
				// the same record twice.
				if (value == currentEntity) {
				}
				else {
					if (currentEntity != null && (value == null || (FileSystemSyncView.IsInitialized ? value is ForeignRecord : value is FileRecord28))) currentEntity.PropertyChanged -= _delChanged;
					// Null matches neither is-test below, so RefreshFromEntity is not reached and
					// the dependency properties and cached keys keep the old record's values; that
					// is what lets the getter find the same key again.
					if (value == null) currentEntity = null;
					if (!FileSystemSyncView.IsInitialized) {
						if (value is FileRecord28) {
							currentEntity = value as FileRecord28;
							if (currentEntity != null) currentEntity.PropertyChanged += _delChanged;
							RefreshFromEntity(currentEntity);
						}
					}
					else {
						if (value is ForeignRecord) {
							currentEntity = value as ForeignRecord;
							if (currentEntity != null) currentEntity.PropertyChanged += _delChanged;
							RefreshFromEntity(currentEntity);
						}
					}
				}
			}
		}

		/// <summary>
		/// Copies of Name2 and Label taken whenever those values are pushed into the dependency
		/// properties, used as the FindEntry keys.
		/// </summary>
		string applicationIdKey = null;
		string fileIdKey = null;
		/// <summary>
		/// Works from the currentEntity field, so call it after currentEntity is assigned. On the
		/// UI thread the update runs inline; from another thread Dispatcher.Invoke runs it
		/// synchronously at Background priority before this method goes on.
		/// </summary>
		protected void RefreshFromEntity(AppEntry value) {
			if (currentEntity != null) {
				// The Score, Label and IsFlagged writes fire their callbacks, whose setters write
				// only differing values. Example: record Size 12.5 goes into ScoreProperty, the
				// callback calls the Score setter, 12.5 != 12.5 is false, so nothing is written
				// and nothing is marked dirty.
				if (Dispatcher.CheckAccess()) new Action<object>((v) => {
					SetValue(ApplicationIdProperty, currentEntity.Name2); applicationIdKey = currentEntity.Name2;
					SetValue(FileIdProperty, currentEntity.Label); fileIdKey = currentEntity.Label;
					SetValue(ScoreProperty, currentEntity.Size);
					SetValue(LabelProperty, currentEntity.Path2);
					SetValue(IsFlaggedProperty, currentEntity.IsSelected);
					}).Invoke(null);
				else Dispatcher.Invoke(new Action<object>((v) => {
						SetValue(ApplicationIdProperty, currentEntity.Name2); applicationIdKey = currentEntity.Name2;
						SetValue(FileIdProperty, currentEntity.Label); fileIdKey = currentEntity.Label;
						SetValue(ScoreProperty, currentEntity.Size);
						SetValue(LabelProperty, currentEntity.Path2);
						SetValue(IsFlaggedProperty, currentEntity.IsSelected);
					}), System.Windows.Threading.DispatcherPriority.Background, new object[1]);
			}
			else {
				// Resets the five dependency properties to their registered defaults, with
				// clearing set so the callbacks cannot trigger a lookup.
				if (Dispatcher.CheckAccess()) new Action<object>((v) => {
					clearing = true;
					ClearValue(ApplicationIdProperty);
					ClearValue(FileIdProperty);
					ClearValue(ScoreProperty);
					ClearValue(LabelProperty);
					ClearValue(IsFlaggedProperty);
					clearing = false; }).Invoke(null);
				else Dispatcher.Invoke(new Action<object>((v) => {
						clearing = true;
						ClearValue(ApplicationIdProperty);
						ClearValue(FileIdProperty);
						ClearValue(ScoreProperty);
						ClearValue(LabelProperty);
						ClearValue(IsFlaggedProperty);
						clearing = false;
					}), System.Windows.Threading.DispatcherPriority.Background, new object[1]);
			}
			// This runs after the DP writes, whose callbacks go through the setters. IsGlobalDirty
			// is static and shared by every item, so it is left as is because other items may have
			// raised it.
			IsDirty = false;
		}

		protected void OnPropertyChanging() {
			// Always passes the shared empty-name arguments, never a specific property name.
			if (PropertyChanging != null) PropertyChanging(this, emptyChangingArgs);
		}

		protected void OnPropertyChanged(string propertyName) {
			if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		/// <summary>
		/// Record events come here. A deferred change, one this item is writing itself, is
		/// forwarded at once; any other change first updates the matching dependency property on
		/// the UI thread. In both cases the sender is the record, not this item.
		/// </summary>
		private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e) {
			var changed = sender as AppEntry;
			if (changed.IsDeferred) {
				if (PropertyChanged != null) PropertyChanged(sender, e);
			}
			else RaisePropertyChangedOnUi(changed, e);
		}
		
		/// <summary>
		/// Maps record property names to dependency properties: Name2 to ApplicationId, Label to
		/// FileId (both also updating their cached key), Size to Score, Path2 to Label, IsSelected
		/// to IsFlagged. Values come from currentEntity, not from the entity argument.
		/// </summary>
		protected void RaisePropertyChangedOnUi(AppEntry entity, PropertyChangedEventArgs e) {
			if (Dispatcher.CheckAccess()) new Action<object>((v) => {
			string s; switch (s = e.PropertyName) {
				case "Name2":
					{
						// Comparing first means an unchanged value sets nothing, so the write-back
						// callback is not fired for it.
						if ((string)GetValue(ApplicationIdProperty) != currentEntity.Name2) {
							SetValue(ApplicationIdProperty, currentEntity.Name2); applicationIdKey = currentEntity.Name2;
						}
					} break;
				case "Label":
					{
						if ((string)GetValue(FileIdProperty) != currentEntity.Label) {
							SetValue(FileIdProperty, currentEntity.Label); fileIdKey = currentEntity.Label;
						}
					} break;
				case "Size":
					{
						// Lifted nullable comparison: null against null counts as equal, null
						// against a number as different.
						if ((double?)GetValue(ScoreProperty) != currentEntity.Size) {
							SetValue(ScoreProperty, currentEntity.Size); 
						}
					} break;
				case "Path2":
					{
						if ((string)GetValue(LabelProperty) != currentEntity.Path2) {
							SetValue(LabelProperty, currentEntity.Path2); 
						}
					} break;
				case "IsSelected":
					{
						if ((bool?)GetValue(IsFlaggedProperty) != currentEntity.IsSelected) {
							SetValue(IsFlaggedProperty, currentEntity.IsSelected); 
						}
					} break;
				default:
					break;
			}
				// Raised for every property name, including ones with no mapped dependency
				// property.
				if (PropertyChanged != null) PropertyChanged(entity, e);
			}).Invoke(null);
			else Dispatcher.Invoke(new Action<object>((v) => {
				// Same mapping as the inline branch, run synchronously on the Dispatcher at
				// Background priority.
				switch (e.PropertyName) {
					case "Name2":
					{
						if ((string)GetValue(ApplicationIdProperty) != currentEntity.Name2) {
							SetValue(ApplicationIdProperty, currentEntity.Name2); applicationIdKey = currentEntity.Name2;
						}
					} break;
					case "Label":
					{
						if ((string)GetValue(FileIdProperty) != currentEntity.Label) {
							SetValue(FileIdProperty, currentEntity.Label); fileIdKey = currentEntity.Label;
						}
					} break;
					case "Size":
					{
						if ((double?)GetValue(ScoreProperty) != currentEntity.Size) {
							SetValue(ScoreProperty, currentEntity.Size); 
						}
					} break;
					case "Path2":
					{
						if ((string)GetValue(LabelProperty) != currentEntity.Path2) {
							SetValue(LabelProperty, currentEntity.Path2); 
						}
					} break;
					case "IsSelected":
					{
						if ((bool?)GetValue(IsFlaggedProperty) != currentEntity.IsSelected) {
							SetValue(IsFlaggedProperty, currentEntity.IsSelected); 
						}
					} break;
					default:
						break;
				}
				if (PropertyChanged != null) PropertyChanged(entity, e);
			}), System.Windows.Threading.DispatcherPriority.Background, new object[1]);
		}

		public static FileItem15 Create() {
			return Create(false);
		}

		/// <summary>
		/// A full item gets a record of the type the BackingEntity setter accepts for the current
		/// mode, with IsHidden and IsPinned set false, so its getters read the dependency
		/// properties. An empty item has no record. Both are marked dirty, which also raises
		/// IsGlobalDirty.
		/// </summary>
		public static FileItem15 Create(bool empty) {
			FileItem15 item = null; if (!empty) {
				if (!FileSystemSyncView.IsInitialized)
					item = new FileItem15(new FileRecord28());
				else
					item = new FileItem15(new ForeignRecord());
				item.IsActive = false;
				item.ReadFromEntity = false;
			} else {
				item = new FileItem15();
			}
			if (item != null) {
				item.IsDirty = true;
			}
			 return item;
		}

		/// <summary>
		/// Does nothing; RestoreContainerState calls it.
		/// </summary>
		public void Refresh() {
		}

		/// <summary>
		/// Does nothing; SaveContainerState calls it.
		/// </summary>
		public void Unload() {
		}

		public string ApplicationId {
			// With ReadFromEntity true, the record's Name2 is returned, after an Owner lookup when
			// none is attached; otherwise the dependency property. Example: IsPinned false,
			// property "A1", record Name2 "A2" returns "A1". Assignments are ignored.
			get { return Dispatcher.CheckAccess() ? (string)((System.Windows.Threading.DispatcherOperationCallback)((v) => {
					if (ReadFromEntity) {
						if (currentEntity == null) {
							var _ = Owner?.FindEntry(applicationIdKey, fileIdKey);
							if (_ != null)
								BackingEntity = _;
						}
						if (currentEntity != null) return currentEntity.Name2;
					}
					return (string)GetValue(ApplicationIdProperty);
				}))(null) : (string)Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback((v) => {
					if (ReadFromEntity) {
						if (currentEntity == null) {
							var _ = Owner?.FindEntry(applicationIdKey, fileIdKey);
							if (_ != null)
								BackingEntity = _;
						}
						if (currentEntity != null) return currentEntity.Name2;
					}
					return (string)GetValue(ApplicationIdProperty);
				}), System.Windows.Threading.DispatcherPriority.Background, new object[1]); }
			set { }
		}
		
		public string FileId {
			// Same rules as ApplicationId, reading the record's Label or FileIdProperty.
			get { return Dispatcher.CheckAccess() ? (string)((System.Windows.Threading.DispatcherOperationCallback)((v) => {
					if (ReadFromEntity) {
						if (currentEntity == null) {
							var _ = Owner?.FindEntry(applicationIdKey, fileIdKey);
							if (_ != null)
								BackingEntity = _;
						}
						if (currentEntity != null) return currentEntity.Label;
					}
					return (string)GetValue(FileIdProperty);
				}))(null) : (string)Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback((v) => {
					if (ReadFromEntity) {
						if (currentEntity == null) {
							var _ = Owner?.FindEntry(applicationIdKey, fileIdKey);
							if (_ != null)
								BackingEntity = _;
						}
						if (currentEntity != null) return currentEntity.Label;
					}
					return (string)GetValue(FileIdProperty);
				}), System.Windows.Threading.DispatcherPriority.Background, new object[1]); }
			set { }
		}

		public double? Score {
			// Same rules as ApplicationId, reading the record's Size or ScoreProperty.
			get { return Dispatcher.CheckAccess() ? (double?)((System.Windows.Threading.DispatcherOperationCallback)((v) => {
					if (ReadFromEntity) {
						if (currentEntity == null) {
							var _ = Owner?.FindEntry(applicationIdKey, fileIdKey);
							if (_ != null)
								BackingEntity = _;
						}
						if (currentEntity != null) return currentEntity.Size;
					}
					return (double?)GetValue(ScoreProperty);
				}))(null) : (double?)Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback((v) => {
					if (ReadFromEntity) {
						if (currentEntity == null) {
							var _ = Owner?.FindEntry(applicationIdKey, fileIdKey);
							if (_ != null)
								BackingEntity = _;
						}
						if (currentEntity != null) return currentEntity.Size;
					}
					return (double?)GetValue(ScoreProperty);
				}), System.Windows.Threading.DispatcherPriority.Background, new object[1]); }
			set {
				// Requires an attached record, as it dereferences currentEntity. Only a differing
				// value is written, marking the item and the shared flag dirty.
				if (Dispatcher.CheckAccess()) new Action<object>((v)=> {
					if (currentEntity.Size != value) {
						currentEntity.Size = value;
						IsDirty = true; IsGlobalDirty = true;
					}
				}).DynamicInvoke(value);
				else Dispatcher.Invoke(new Action<object>((v) => {
					if (currentEntity.Size != value) {
						currentEntity.Size = value;
						IsDirty = true; IsGlobalDirty = true;
					}
				}), System.Windows.Threading.DispatcherPriority.Background, value);
			}
		}

		public string Label {
			// Same rules as ApplicationId, reading the record's Path2 or LabelProperty.
			get { return Dispatcher.CheckAccess() ? (string)((System.Windows.Threading.DispatcherOperationCallback)((v) => {
					if (ReadFromEntity) {
						if (currentEntity == null) {
							var _ = Owner?.FindEntry(applicationIdKey, fileIdKey);
							if (_ != null)
								BackingEntity = _;
						}
						if (currentEntity != null) return currentEntity.Path2;
					}
					return (string)GetValue(LabelProperty);
				}))(null) : (string)Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback((v) => {
					if (ReadFromEntity) {
						if (currentEntity == null) {
							var _ = Owner?.FindEntry(applicationIdKey, fileIdKey);
							if (_ != null)
								BackingEntity = _;
						}
						if (currentEntity != null) return currentEntity.Path2;
					}
					return (string)GetValue(LabelProperty);
				}), System.Windows.Threading.DispatcherPriority.Background, new object[1]); }
			set {
				// Same rule as the Score setter, writing Path2 only when it differs.
				if (Dispatcher.CheckAccess()) new Action<object>((v)=> {
					if (currentEntity.Path2 != value) {
						currentEntity.Path2 = value;
						IsDirty = true; IsGlobalDirty = true;
					}
				}).DynamicInvoke(value);
				else Dispatcher.Invoke(new Action<object>((v) => {
					if (currentEntity.Path2 != value) {
						currentEntity.Path2 = value;
						IsDirty = true; IsGlobalDirty = true;
					}
				}), System.Windows.Threading.DispatcherPriority.Background, value);
			}
		}

		public bool? IsFlagged {
			// Same rules as ApplicationId, reading the record's IsSelected or IsFlaggedProperty.
			get { return Dispatcher.CheckAccess() ? (bool?)((System.Windows.Threading.DispatcherOperationCallback)((v) => {
					if (ReadFromEntity) {
						if (currentEntity == null) {
							var _ = Owner?.FindEntry(applicationIdKey, fileIdKey);
							if (_ != null)
								BackingEntity = _;
						}
						if (currentEntity != null) return currentEntity.IsSelected;
					}
					return (bool?)GetValue(IsFlaggedProperty);
				}))(null) : (bool?)Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback((v) => {
					if (ReadFromEntity) {
						if (currentEntity == null) {
							var _ = Owner?.FindEntry(applicationIdKey, fileIdKey);
							if (_ != null)
								BackingEntity = _;
						}
						if (currentEntity != null) return currentEntity.IsSelected;
					}
					return (bool?)GetValue(IsFlaggedProperty);
				}), System.Windows.Threading.DispatcherPriority.Background, new object[1]); }
			set {
				// Same rule as the Score setter, writing IsSelected only when it differs.
				if (Dispatcher.CheckAccess()) new Action<object>((v)=> {
					if (currentEntity.IsSelected != value) {
						currentEntity.IsSelected = value;
						IsDirty = true; IsGlobalDirty = true;
					}
				}).DynamicInvoke(value);
				else Dispatcher.Invoke(new Action<object>((v) => {
					if (currentEntity.IsSelected != value) {
						currentEntity.IsSelected = value;
						IsDirty = true; IsGlobalDirty = true;
					}
				}), System.Windows.Threading.DispatcherPriority.Background, value);
			}
		}

		FileChangeWrapper fileHandler = null;
		public FileChangeWrapper FileHandler {
			get {
				// The cached handler is reused until its own record needs a refresh; then it is
				// looked up again in TaskTree by ApplicationId, which may yield null.
				if (fileHandler != null && !fileHandler.Entity.NeedsRefresh) return fileHandler; else {
					fileHandler = FileSystemSyncView.TaskTree.FindItem(ApplicationId);
					return fileHandler;
				}
			}
			set {
				// Needs a non-null value and an attached record of the type for the current mode;
				// the handler's entity is stored on the record under that mode's record type.
				if (!FileSystemSyncView.IsInitialized)
					(BackingEntity as FileRecord28).FileHandler = value.Entity as FileRecord8;
				else
					(BackingEntity as ForeignRecord).FileHandler = value.Entity as ApplicationRecord;
				fileHandler = value;
			}
		}

		Candidate thumbnailHandler = null;
		public Candidate ThumbnailHandler {
			get {
				// Reused until its record needs a refresh, then looked up again through
				// LinkRecordWriter by FileId.
				if (thumbnailHandler != null && !thumbnailHandler.BackingEntity.NeedsRefresh) return thumbnailHandler; else {
					thumbnailHandler = FileSystemSyncView.LinkRecordWriter.FindItemByKey(FileId);
					return thumbnailHandler;
				}
			}
			set {
				// The record is updated only before IsInitialized is set; afterwards only the
				// cached handler changes.
				if (!FileSystemSyncView.IsInitialized)
					(BackingEntity as FileRecord28).ThumbnailHandler = value.BackingEntity;
				thumbnailHandler = value;
			}
		}

		public IDocumentEntity[] Children {
			get {
				// ExtraChildren returns null here, so the two-handler array is returned; either
				// entry can be null when its lookup fails.
				if (ExtraChildren == null || ExtraChildren.Length == 0) {
					return new IDocumentEntity[] {
						FileHandler, 
						ThumbnailHandler, 
					};
				} else {
					return new IDocumentEntity[] {
						FileHandler, 
						ThumbnailHandler, 
					}.Union(ExtraChildren).ToArray();
				}
			}
		}
		
		/// <summary>
		/// Save and Discard do nothing.
		/// </summary>
		public void Save(RecordKind[] kinds = null) {
		}

		public void Discard() {
		}

		protected IDocumentEntity[] ExtraChildren { get { return null; } }

		public bool IsReadOnly2 { get { return false; } }

		public IDocumentEntity[] Siblings {
			get {
				// A new empty array on every read.
				return new IDocumentEntity[] {
				};
			}
		}

		PageHost[] filters = null;
		public PageHost[] Filters {
			get {
				// Created once and cached; assigning null resets it, so the next read builds a
				// fresh empty array, and non-null assignments are ignored.
				if (filters == null) {
					filters = new PageHost[]
					{
					};
				}
				return filters;
			}
			set {
				if (value == null) filters = null;
			}
		}

		/// <summary>
		/// Select, Collect and the search and lookup members below each return a new empty array.
		/// </summary>
		public IDocumentEntity[] Select(PageHost view, string query, bool Refresh) {
			var _ = new IDocumentEntity[0];
			return _;
		}

		/// <summary>
		/// The Begin methods return null and never invoke the callback.
		/// </summary>
		public IAsyncResult BeginSelect(PageHost view, string query, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, Object state){
			return null;
		}

		public IDocumentEntity[] Collect(PageHost view, string query, bool Refresh) {
			var _ = new IDocumentEntity[0];
			return _;
		}

		public IPageSource[] Search(PageHost view, string query, bool Refresh) {
			var _ = new IPageSource[0];
			return _;
		}

		public IAsyncResult BeginSearch(PageHost view, string query, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, Object state){
			return null;
		}

		public IPageSource[] Lookup(PageHost view, string query, bool Refresh) {
			var _ = new IPageSource[0];
			return _;
		}

		public IAsyncResult BeginResolve(PageHost view, string query, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, Object state){
			return null;
		}

		public IPageSource[] Resolve(PageHost view, string query, bool Refresh) {
			var _ = new IPageSource[0];
			return _;
		}

		public IPageSource[] Find(PageHost view, string query, bool Refresh) {
			var _ = new IPageSource[0];
			return _;
		}

		public IPageSource[] FindByName(string query) {
			var _ = new IPageSource[0];
			return _;
		}

		public IPageSource[] FindByPath(string query) {
			var _ = new IPageSource[0];
			return _;
		}

		/// <summary>
		/// Goes through BackingEntity, so it may resolve the record through Owner first and throws
		/// when none is found; afterwards NeedsRefresh reads true for this item.
		/// </summary>
		public void Commit() {
			BackingEntity.NeedsRefresh = true;
		}
	}
}
