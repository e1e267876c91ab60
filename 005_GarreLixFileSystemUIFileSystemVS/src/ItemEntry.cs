/*
 * Presents one FileRecord26 as a WPF element, mirroring eight string fields of the record into
 * dependency properties and keeping the two in step in both directions. Assigning DataContext
 * hooks the record's PropertyChanged. OnRecordPropertyChanged then either relays the event or,
 * through ForwardPropertyChanged, copies the changed value into its dependency property on the
 * dispatcher thread before relaying it. In the other direction, each dependency property callback
 * sets the record's IsDeferred flag around a write through the matching CLR property, so the
 * record's echo is only relayed. The paging members serve two child lists, "FileExecutables" and
 * "FileLibrarys", creating them lazily and passing every other member name to the base class.
 */
using System;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	
	public partial class ItemEntry : GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView, GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged {
		
		/// <summary>
		/// One args object is reused by every RaisePropertyChanging call, so PropertyChanging never
		/// names the property involved.
		/// </summary>
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// When Caption3 changes on the element, the callback pushes the new value into the record
		/// through the Caption3 setter. The change can come from a binding or from SetValue in
		/// OnEntityChanged or ForwardPropertyChanged. IsDeferred is true during the write, so
		/// OnRecordPropertyChanged only relays the record's notification instead of copying the
		/// value back here. Example: OnEntityChanged sets the property to the record's own "a". The
		/// setter finds "a" equal to the record value and writes nothing, so IsDirty2 is not
		/// raised.
		/// </summary>
		public static readonly global::System.Windows.DependencyProperty Caption3Property = global::System.Windows.DependencyProperty.Register("Caption3", typeof(string), typeof(ItemEntry), new global::System.Windows.UIPropertyMetadata(null, new global::System.Windows.PropertyChangedCallback((d, e) => {
				ItemEntry obj = d as ItemEntry;
				// Reading DataContext may itself try to load a record. It is null while values are
				// being cleared or when no record can be loaded, and then the record is left
				// untouched.
				if (obj.DataContext == null) return;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj.DataContext).IsDeferred = true;
				// Property callbacks run on the element's dispatcher thread, so the setter
				// performs its write inline instead of marshalling.
				obj.Caption3 = ((string)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj.DataContext).IsDeferred = false;
			})));
		
		/// <summary>
		/// Summary uses the same write-back rule as Caption3Property: IsDeferred brackets the
		/// setter call so the record's echo is only relayed.
		/// </summary>
		public static readonly global::System.Windows.DependencyProperty SummaryProperty = global::System.Windows.DependencyProperty.Register("Summary", typeof(string), typeof(ItemEntry), new global::System.Windows.UIPropertyMetadata(null, new global::System.Windows.PropertyChangedCallback((d, e) => {
				ItemEntry obj = d as ItemEntry;
				if (obj.DataContext == null) return;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj.DataContext).IsDeferred = true;
				obj.Summary = ((string)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj.DataContext).IsDeferred = false;
			})));
		
		/// <summary>
		/// Path3 uses the same callback pattern, and a null DataContext stops the write.
		/// </summary>
		public static readonly global::System.Windows.DependencyProperty Path3Property = global::System.Windows.DependencyProperty.Register("Path3", typeof(string), typeof(ItemEntry), new global::System.Windows.UIPropertyMetadata(null, new global::System.Windows.PropertyChangedCallback((d, e) => {
				ItemEntry obj = d as ItemEntry;
				if (obj.DataContext == null) return;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj.DataContext).IsDeferred = true;
				obj.Path3 = ((string)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj.DataContext).IsDeferred = false;
			})));
		
		/// <summary>
		/// Note uses the same pattern, writing through the Note setter.
		/// </summary>
		public static readonly global::System.Windows.DependencyProperty NoteProperty = global::System.Windows.DependencyProperty.Register("Note", typeof(string), typeof(ItemEntry), new global::System.Windows.UIPropertyMetadata(null, new global::System.Windows.PropertyChangedCallback((d, e) => {
				ItemEntry obj = d as ItemEntry;
				if (obj.DataContext == null) return;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj.DataContext).IsDeferred = true;
				obj.Note = ((string)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj.DataContext).IsDeferred = false;
			})));
		
		/// <summary>
		/// Owner3 uses the same pattern, writing through the Owner3 setter.
		/// </summary>
		public static readonly global::System.Windows.DependencyProperty Owner3Property = global::System.Windows.DependencyProperty.Register("Owner3", typeof(string), typeof(ItemEntry), new global::System.Windows.UIPropertyMetadata(null, new global::System.Windows.PropertyChangedCallback((d, e) => {
				ItemEntry obj = d as ItemEntry;
				if (obj.DataContext == null) return;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj.DataContext).IsDeferred = true;
				obj.Owner3 = ((string)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj.DataContext).IsDeferred = false;
			})));
		
		/// <summary>
		/// Group uses the same pattern, writing through the Group setter.
		/// </summary>
		public static readonly global::System.Windows.DependencyProperty GroupProperty = global::System.Windows.DependencyProperty.Register("Group", typeof(string), typeof(ItemEntry), new global::System.Windows.UIPropertyMetadata(null, new global::System.Windows.PropertyChangedCallback((d, e) => {
				ItemEntry obj = d as ItemEntry;
				if (obj.DataContext == null) return;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj.DataContext).IsDeferred = true;
				obj.Group = ((string)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj.DataContext).IsDeferred = false;
			})));
		
		/// <summary>
		/// Remark uses the same pattern, writing through the Remark setter.
		/// </summary>
		public static readonly global::System.Windows.DependencyProperty RemarkProperty = global::System.Windows.DependencyProperty.Register("Remark", typeof(string), typeof(ItemEntry), new global::System.Windows.UIPropertyMetadata(null, new global::System.Windows.PropertyChangedCallback((d, e) => {
				ItemEntry obj = d as ItemEntry;
				if (obj.DataContext == null) return;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj.DataContext).IsDeferred = true;
				obj.Remark = ((string)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj.DataContext).IsDeferred = false;
			})));
		
		/// <summary>
		/// Extra is the last of the eight mirrored fields. It matches the eight cases in
		/// ForwardPropertyChanged and the eight SetValue calls in OnEntityChanged.
		/// </summary>
		public static readonly global::System.Windows.DependencyProperty ExtraProperty = global::System.Windows.DependencyProperty.Register("Extra", typeof(string), typeof(ItemEntry), new global::System.Windows.UIPropertyMetadata(null, new global::System.Windows.PropertyChangedCallback((d, e) => {
				ItemEntry obj = d as ItemEntry;
				if (obj.DataContext == null) return;
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj.DataContext).IsDeferred = true;
				obj.Extra = ((string)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)obj.DataContext).IsDeferred = false;
			})));
		
		/// <summary>
		/// Gets or sets the page.
		/// </summary>
		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.SortableGridModel page {
			get {
				return this._page;
			}
			set {
				this._page = value;
			}
		}

		/// <summary>
		/// Grid model whose ViewState supplies the page index and size for the parameterless
		/// EnsureExecutablePages, EnsureLibraryPages and BeginLoad overloads. When it or its
		/// ViewState is null, those overloads fall back to page number 20 and page size 50. When it
		/// is set, the Select, Search and Resolve families also call SubscribeEvents and
		/// UnsubscribeEvents on its ViewState.
		/// </summary>
		private global::GarreLix.FileSystem.UI.FileSystemVShellDB.SortableGridModel _page = null;

		/// <summary>
		/// Gets the string representation of the item entry.
		/// </summary>
		public override string DisplayName {
			get {
				return this.GetDisplayName(true);
			}
		}

		private string GetDisplayName(bool includeBase) {
			return base.DisplayName;
		}

		/// <summary>
		/// Handler added to the current record's PropertyChanged by the DataContext setter and
		/// removed when that record is replaced or released. It is built in the parameterless
		/// constructor, so it exists before the entity constructor assigns DataContext.
		/// </summary>
		private global::System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
		
		/// <summary>
		/// The attached record, or null. Without it, the property getters fall back to dependency
		/// property values. The setters read it without a null check, so they must only run once a
		/// record is attached.
		/// </summary>
		private GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26 _record = null;

		/// <summary>
		/// True only while OnEntityChanged clears the dependency properties. The ClearValue calls
		/// fire the property callbacks, which read DataContext, and this flag keeps that getter
		/// from loading an entity in the middle of clearing.
		/// </summary>
		private bool _isClearing = false;

		/// <summary>
		/// Key passed to ParentContextRef.LoadEntity whenever a record is needed and none is
		/// attached.
		/// </summary>
		private string _entityKey = null;

		/// <summary>
		/// Default class constructor.
		/// </summary>
		public ItemEntry() {
			this._delChanged = new global::System.ComponentModel.PropertyChangedEventHandler(this.OnRecordPropertyChanged);
		}

		/// <summary>
		/// this() runs first, so _delChanged is ready when the DataContext setter hooks it onto the
		/// entity.
		/// </summary>
		public ItemEntry(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entity) : 
				this() {
			this.DataContext = entity;
		}

		public override GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry DataContext {
			get {
				// Lazy load: with no record and no clearing in progress, an entity is fetched
				// through ParentContextRef and assigned through the setter, which hooks it and
				// fills the dependency properties. A null ParentContextRef or a null result leaves
				// the getter returning null.
				if ((this._record == null)
						&& this._isClearing == false) {
					GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry ___instance = this.ParentContextRef?.LoadEntity(_entityKey);
					if ((___instance != null)) {
						this.DataContext = ___instance;
					}
				}
				return this._record;
			}
			// Only null or a FileRecord26 changes anything, and assigning any other IFileEntry
			// leaves the record, its handler and the displayed values as they were. Assigning null
			// unhooks and drops the record but does not call OnEntityChanged, so the dependency
			// properties keep their last values. Assigning a new FileRecord26 unhooks the old
			// record, hooks the new one and refills every mirrored field.
			set {
				// Reassigning the same record does nothing, so it neither rehooks the handler nor
				// refills the dependency properties.
				if ((object.ReferenceEquals(this._record, value) != true)) {
					if ((this._record != null) && (value == null || value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)) {
						// The handler is unhooked from a replaced or released (null) record, so it
						// no longer drives this view. Any other value leaves the record and its
						// handler as they were.
						this._record.PropertyChanged -= this._delChanged;
					}
					if (value == null) this._record = null;
					if ((value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26)) {
						this._record = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26;
						if ((this._record != null)) {
							this._record.PropertyChanged += this._delChanged;
						}
						// OnEntityChanged copies the new record's values into the dependency
						// properties and ends with IsInitializing false.
						this.OnEntityChanged(this._record);
					}
				}
			}
		}

		/// <summary>
		/// Base handling runs first, then the dependency properties are filled from the record or
		/// cleared, in either case on the dispatcher thread. This method does not add or remove the
		/// PropertyChanged handler; only the DataContext setter does that.
		/// </summary>
		protected override void OnEntityChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry value) {
			base.OnEntityChanged(value);
			// The record is taken from the argument, so a null or non-FileRecord26 value selects
			// the clearing branch below.
			this._record = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26;
			Action<object> __update;
			if ((this._record != null)) {
				__update = new Action<object>((v) => {
							// Each SetValue fires the property callback, which calls the setter
							// with the record's own value. The setter's equality check then skips
							// the write, so filling the view neither changes the record nor raises
							// IsDirty2.
							this.SetValue(ItemEntry.Caption3Property, this._record.Caption3);
							this.SetValue(ItemEntry.SummaryProperty, this._record.Summary);
							this.SetValue(ItemEntry.Path3Property, this._record.Path3);
							this.SetValue(ItemEntry.NoteProperty, this._record.Note);
							this.SetValue(ItemEntry.Owner3Property, this._record.Owner3);
							this.SetValue(ItemEntry.GroupProperty, this._record.Group);
							this.SetValue(ItemEntry.RemarkProperty, this._record.Remark);
							this.SetValue(ItemEntry.ExtraProperty, this._record.Extra);
						});
			}
			else {
				__update = new Action<object>((v) => {
							// Set before the first ClearValue because clearing fires each
							// callback, which reads DataContext. Without this flag that getter
							// would load an entity and refill the view while it is being cleared.
							// With it, the callbacks see a null DataContext and return.
							this._isClearing = true;
							this.ClearValue(ItemEntry.Caption3Property);
							this.ClearValue(ItemEntry.SummaryProperty);
							this.ClearValue(ItemEntry.Path3Property);
							this.ClearValue(ItemEntry.NoteProperty);
							this.ClearValue(ItemEntry.Owner3Property);
							this.ClearValue(ItemEntry.GroupProperty);
							this.ClearValue(ItemEntry.RemarkProperty);
							this.ClearValue(ItemEntry.ExtraProperty);
							// Reset only after all eight clears, so the next DataContext read may
							// load an entity again.
							this._isClearing = false;
						});
			}
			// Dispatcher.Invoke blocks the calling thread until the UI thread has run the update
			// at Background priority, so the fields are filled before IsInitializing is reset below.
			if ((this.Dispatcher.CheckAccess() != true)) {
				this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __update, null);
			}
			else {
				__update(null);
			}
			// IsDirty2 is static and shared by every FileItemView, so it is left as is because other
			// items may have raised it.
			this.IsInitializing = false;
		}

		/// <summary>
		/// Holds the Filters array in slot 0. A null slot means the next Filters read rebuilds it,
		/// and assigning null to Filters empties the slot.
		/// </summary>
		private GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost[][] _filterCache = new GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost[1][];

		/// <summary>
		/// Backing delegate list for PropertyChanging, replaced as a whole by the add and remove
		/// accessors.
		/// </summary>
		private global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;

		private global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

		/// <summary>
		/// Lock-free add: the current list is read, combined with the new handler, and stored with
		/// CompareExchange only if the field still holds what was read. Example: thread A reads
		/// null, then thread B stores handler X before A's exchange. The exchange returns X, which
		/// differs from A's null, so A retries by combining X with its handler.
		/// </summary>
		public override event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging {
			add {
				global::System.ComponentModel.PropertyChangingEventHandler h1 = this._propertyChanging;
				global::System.ComponentModel.PropertyChangingEventHandler h2;
				do {
					h2 = h1;
					global::System.ComponentModel.PropertyChangingEventHandler h3 = ((global::System.ComponentModel.PropertyChangingEventHandler)(global::System.Delegate.Combine(h2, value)));
					h1 = global::System.Threading.Interlocked.CompareExchange(ref this._propertyChanging, h3, h2);
				}
				while ((object.ReferenceEquals(h1, h2) != true));
			}
			// Same retry loop using Delegate.Remove. Removing a handler that is not in the list
			// stores the list unchanged and ends after one pass.
			remove {
				global::System.ComponentModel.PropertyChangingEventHandler h1 = this._propertyChanging;
				global::System.ComponentModel.PropertyChangingEventHandler h2;
				do {
					h2 = h1;
					global::System.ComponentModel.PropertyChangingEventHandler h3 = ((global::System.ComponentModel.PropertyChangingEventHandler)(global::System.Delegate.Remove(h2, value)));
					h1 = global::System.Threading.Interlocked.CompareExchange(ref this._propertyChanging, h3, h2);
				}
				while ((object.ReferenceEquals(h1, h2) != true));
			}
		}
		
		/// <summary>
		/// Same compare-and-swap add for PropertyChanged, so a subscription made concurrently on
		/// another thread is kept.
		/// </summary>
		public override event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
			add {
				global::System.ComponentModel.PropertyChangedEventHandler h1 = this._propertyChanged;
				global::System.ComponentModel.PropertyChangedEventHandler h2;
				do {
					h2 = h1;
					global::System.ComponentModel.PropertyChangedEventHandler h3 = ((global::System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Combine(h2, value)));
					h1 = global::System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, h3, h2);
				}
				while ((object.ReferenceEquals(h1, h2) != true));
			}
			// Remove counterpart of the loop above, retrying until the field holds the list it
			// read.
			remove {
				global::System.ComponentModel.PropertyChangedEventHandler h1 = this._propertyChanged;
				global::System.ComponentModel.PropertyChangedEventHandler h2;
				do {
					h2 = h1;
					global::System.ComponentModel.PropertyChangedEventHandler h3 = ((global::System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Remove(h2, value)));
					h1 = global::System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, h3, h2);
				}
				while ((object.ReferenceEquals(h1, h2) != true));
			}
		}

		/// <summary>
		/// Raises with the shared empty args and does nothing when no handler is attached.
		/// </summary>
		protected override void RaisePropertyChanging() {
			if ((this._propertyChanging != null)) {
				this._propertyChanging(this, emptyChangingArgs);
			}
		}

		/// <summary>
		/// Unlike RaisePropertyChanging, each call builds fresh args carrying the given name, with
		/// this view as sender.
		/// </summary>
		protected override void RaisePropertyChanged(string propertyName) {
			if ((this._propertyChanged != null)) {
				this._propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// IsDeferred is the flag the property callbacks set around their writes. When it is set,
		/// the property already holds the value, so the event is only relayed with the record as
		/// sender. Otherwise both the base and this class's ForwardPropertyChanged run, so the
		/// dependency property is updated before listeners hear of the change. The sender is cast
		/// to RecordBase without a fallback, so it must be one.
		/// </summary>
		private void OnRecordPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry __callerObject = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry;
			if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)__callerObject).IsDeferred) {
				if ((this._propertyChanged != null)) {
					this._propertyChanged(sender, e);
				}
			}
			else {
				base.ForwardPropertyChanged(__callerObject, e);
				// This class's override does not call base, so base.ForwardPropertyChanged is
				// called explicitly first. The second call is virtual and reaches the most derived
				// override.
				this.ForwardPropertyChanged(__callerObject, e);
			}
		}

		/// <summary>
		/// For the eight mirrored names, compares the element's current value with the record's and
		/// calls SetValue only when they differ. It then relays the event to this view's
		/// PropertyChanged listeners with the record as sender, and names outside the switch are
		/// only relayed. Example: the record's Note goes from "x" to "y" while the property holds
		/// "x". The property is set to "y", and its callback writes "y" back through the setter,
		/// which finds the values equal and does nothing.
		/// </summary>
		protected override void ForwardPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry changedEntity, System.ComponentModel.PropertyChangedEventArgs e) {
			Action<object> __sync = new Action<object>((v) => {
						switch (e.PropertyName) {
						case "Caption3":
							if ((((string)(this.GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry.Caption3Property))) 
										!= this._record.Caption3)) {
								this.SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry.Caption3Property, this._record.Caption3);
							}
							break;
						case "Summary":
							if ((((string)(this.GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry.SummaryProperty))) 
										!= this._record.Summary)) {
								this.SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry.SummaryProperty, this._record.Summary);
							}
							break;
						case "Path3":
							if ((((string)(this.GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry.Path3Property))) 
										!= this._record.Path3)) {
								this.SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry.Path3Property, this._record.Path3);
							}
							break;
						case "Note":
							if ((((string)(this.GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry.NoteProperty))) 
										!= this._record.Note)) {
								this.SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry.NoteProperty, this._record.Note);
							}
							break;
						case "Owner3":
							if ((((string)(this.GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry.Owner3Property))) 
										!= this._record.Owner3)) {
								this.SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry.Owner3Property, this._record.Owner3);
							}
							break;
						case "Group":
							if ((((string)(this.GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry.GroupProperty))) 
										!= this._record.Group)) {
								this.SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry.GroupProperty, this._record.Group);
							}
							break;
						case "Remark":
							if ((((string)(this.GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry.RemarkProperty))) 
										!= this._record.Remark)) {
								this.SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry.RemarkProperty, this._record.Remark);
							}
							break;
						case "Extra":
							if ((((string)(this.GetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry.ExtraProperty))) 
										!= this._record.Extra)) {
								this.SetValue(GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry.ExtraProperty, this._record.Extra);
							}
							break;		
						}
						// The relay follows the property update inside the same dispatcher call,
						// so listeners that read this view already see the new value.
						if ((this._propertyChanged != null)) {
							this._propertyChanged(changedEntity, e);
						}
});
			// Invoke blocks until the dispatcher has run the sync, so the record's change is
			// reflected in the element when this returns.
			if ((this.Dispatcher.CheckAccess() != true)) {
				this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __sync, null);
			}
			else {
				__sync(null);
			}
		}
		
		/// <summary>
		/// Creates an instance of the entity.
		/// </summary>
		public static global::GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry Create() {
			return ItemEntry.Create(false);
		}
		
		/// <summary>
		/// Creates an instance of the entity, specifying whether or not the entity should be cached.
		/// </summary>
		public static global::GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry Create(bool cached) {
			GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry __loadInstance = null;
			if ((cached == false)) {
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					throw new global::System.Exception("Application is in design mode and caching is set to 'false'");
				}
				__loadInstance = new GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26());
				__loadInstance.IsVisible = false;
				__loadInstance.IsEditable = false;
			}
			else {
				__loadInstance = new GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry();
			}
			if ((__loadInstance != null)) {
				__loadInstance.IsInitializing = true;
			}
			return __loadInstance;
		}	
		
		/// <summary>
		/// Empty override: BeginLoad and EndLoad do nothing for this type, and the base versions
		/// are not called.
		/// </summary>
		public override void BeginLoad() {
		}

		public override void EndLoad() {
		}
		
		/// <summary>
		/// Reads run on the dispatcher thread; from another thread, Invoke blocks and returns the
		/// lambda's result. When IsEditable is true, the record is the source and is loaded on
		/// demand if missing. Otherwise, or when no record can be loaded, the value comes from the
		/// dependency property. Example: an instance from Create(false) is not editable, so it
		/// reports the property value copied from its record.
		/// </summary>
		public string Caption3 {
			get {
				Func<object, object> __read = new Func<object, object>((v) => {
									if ((this.IsEditable == true)) {
										if ((this._record == null)) {
											GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry ___instance = this.ParentContextRef?.LoadEntity(_entityKey);
											if ((___instance != null)) {
												this.DataContext = ___instance;
											}
										}
										if ((this._record != null)) {
											return this._record.Caption3;
										}
									}
									return ((string)(this.GetValue(ItemEntry.Caption3Property)));
								});
				if ((this.Dispatcher.CheckAccess() != true)) {
					return ((string)(this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __read, null)));
				}
				return ((string)(__read(null)));
			}
			set {
				// Writes only on a real change. After a write, IsInitializing goes true and the
				// static IsDirty2 flag shared by all FileItemView instances is raised. If the
				// record raises PropertyChanged for the change, OnRecordPropertyChanged either
				// relays it (when a callback set IsDeferred) or syncs the property back.
				Action<object> __write = new Action<object>((v) => {
							if ((this._record.Caption3 != value)) {
								this._record.Caption3 = value;
								this.IsInitializing = true;
								GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.IsDirty2 = true;
							}
						});
				if ((this.Dispatcher.CheckAccess() != true)) {
					this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __write, value);
				}
				else {
					__write(value);
				}
			}
		}
		
		/// <summary>
		/// Same read and write rules as Caption3, applied to the record's Summary.
		/// </summary>
		public string Summary {
			get {
				Func<object, object> __read = new Func<object, object>((v) => {
									if ((this.IsEditable == true)) {
										if ((this._record == null)) {
											GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry ___instance = this.ParentContextRef?.LoadEntity(_entityKey);
											if ((___instance != null)) {
												this.DataContext = ___instance;
											}
										}
										if ((this._record != null)) {
											return this._record.Summary;
										}
									}
									return ((string)(this.GetValue(ItemEntry.SummaryProperty)));
								});
				if ((this.Dispatcher.CheckAccess() != true)) {
					return ((string)(this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __read, null)));
				}
				return ((string)(__read(null)));
			}
			set {
				Action<object> __write = new Action<object>((v) => {
							if ((this._record.Summary != value)) {
								this._record.Summary = value;
								this.IsInitializing = true;
								GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.IsDirty2 = true;
							}
						});
				if ((this.Dispatcher.CheckAccess() != true)) {
					this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __write, value);
				}
				else {
					__write(value);
				}
			}
		}
		
		/// <summary>
		/// Same read and write rules as Caption3, applied to the record's Path3.
		/// </summary>
		public string Path3 {
			get {
				Func<object, object> __read = new Func<object, object>((v) => {
									if ((this.IsEditable == true)) {
										if ((this._record == null)) {
											GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry ___instance = this.ParentContextRef?.LoadEntity(_entityKey);
											if ((___instance != null)) {
												this.DataContext = ___instance;
											}
										}
										if ((this._record != null)) {
											return this._record.Path3;
										}
									}
									return ((string)(this.GetValue(ItemEntry.Path3Property)));
								});
				if ((this.Dispatcher.CheckAccess() != true)) {
					return ((string)(this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __read, null)));
				}
				return ((string)(__read(null)));
			}
			set {
				Action<object> __write = new Action<object>((v) => {
							if ((this._record.Path3 != value)) {
								this._record.Path3 = value;
								this.IsInitializing = true;
								GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.IsDirty2 = true;
							}
						});
				if ((this.Dispatcher.CheckAccess() != true)) {
					this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __write, value);
				}
				else {
					__write(value);
				}
			}
		}
		
		/// <summary>
		/// Same read and write rules as Caption3, applied to the record's Note.
		/// </summary>
		public string Note {
			get {
				Func<object, object> __read = new Func<object, object>((v) => {
									if ((this.IsEditable == true)) {
										if ((this._record == null)) {
											GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry ___instance = this.ParentContextRef?.LoadEntity(_entityKey);
											if ((___instance != null)) {
												this.DataContext = ___instance;
											}
										}
										if ((this._record != null)) {
											return this._record.Note;
										}
									}
									return ((string)(this.GetValue(ItemEntry.NoteProperty)));
								});
				if ((this.Dispatcher.CheckAccess() != true)) {
					return ((string)(this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __read, null)));
				}
				return ((string)(__read(null)));
			}
			set {
				Action<object> __write = new Action<object>((v) => {
							if ((this._record.Note != value)) {
								this._record.Note = value;
								this.IsInitializing = true;
								GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.IsDirty2 = true;
							}
						});
				if ((this.Dispatcher.CheckAccess() != true)) {
					this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __write, value);
				}
				else {
					__write(value);
				}
			}
		}
		
		/// <summary>
		/// Same read and write rules as Caption3, applied to the record's Owner3.
		/// </summary>
		public string Owner3 {
			get {
				Func<object, object> __read = new Func<object, object>((v) => {
									if ((this.IsEditable == true)) {
										if ((this._record == null)) {
											GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry ___instance = this.ParentContextRef?.LoadEntity(_entityKey);
											if ((___instance != null)) {
												this.DataContext = ___instance;
											}
										}
										if ((this._record != null)) {
											return this._record.Owner3;
										}
									}
									return ((string)(this.GetValue(ItemEntry.Owner3Property)));
								});
				if ((this.Dispatcher.CheckAccess() != true)) {
					return ((string)(this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __read, null)));
				}
				return ((string)(__read(null)));
			}
			set {
				Action<object> __write = new Action<object>((v) => {
							if ((this._record.Owner3 != value)) {
								this._record.Owner3 = value;
								this.IsInitializing = true;
								GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.IsDirty2 = true;
							}
						});
				if ((this.Dispatcher.CheckAccess() != true)) {
					this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __write, value);
				}
				else {
					__write(value);
				}
			}
		}
		
		/// <summary>
		/// Same read and write rules as Caption3, applied to the record's Group.
		/// </summary>
		public string Group {
			get {
				Func<object, object> __read = new Func<object, object>((v) => {
									if ((this.IsEditable == true)) {
										if ((this._record == null)) {
											GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry ___instance = this.ParentContextRef?.LoadEntity(_entityKey);
											if ((___instance != null)) {
												this.DataContext = ___instance;
											}
										}
										if ((this._record != null)) {
											return this._record.Group;
										}
									}
									return ((string)(this.GetValue(ItemEntry.GroupProperty)));
								});
				if ((this.Dispatcher.CheckAccess() != true)) {
					return ((string)(this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __read, null)));
				}
				return ((string)(__read(null)));
			}
			set {
				Action<object> __write = new Action<object>((v) => {
							if ((this._record.Group != value)) {
								this._record.Group = value;
								this.IsInitializing = true;
								GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.IsDirty2 = true;
							}
						});
				if ((this.Dispatcher.CheckAccess() != true)) {
					this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __write, value);
				}
				else {
					__write(value);
				}
			}
		}
		
		/// <summary>
		/// Gets the platforms.
		/// </summary>
		public static string[] Platforms {
			// Builds a new two-element array on every read, so changes a caller makes to it do not
			// reach other callers.
			get {
				return new string[2] {
						"Native",
						".Net"};
			}
		}
		
		/// <summary>
		/// Same read and write rules as Caption3, applied to the record's Remark.
		/// </summary>
		public string Remark {
			get {
				Func<object, object> __read = new Func<object, object>((v) => {
									if ((this.IsEditable == true)) {
										if ((this._record == null)) {
											GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry ___instance = this.ParentContextRef?.LoadEntity(_entityKey);
											if ((___instance != null)) {
												this.DataContext = ___instance;
											}
										}
										if ((this._record != null)) {
											return this._record.Remark;
										}
									}
									return ((string)(this.GetValue(ItemEntry.RemarkProperty)));
								});
				if ((this.Dispatcher.CheckAccess() != true)) {
					return ((string)(this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __read, null)));
				}
				return ((string)(__read(null)));
			}
			set {
				Action<object> __write = new Action<object>((v) => {
							if ((this._record.Remark != value)) {
								this._record.Remark = value;
								this.IsInitializing = true;
								GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.IsDirty2 = true;
							}
						});
				if ((this.Dispatcher.CheckAccess() != true)) {
					this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __write, value);
				}
				else {
					__write(value);
				}
			}
		}
		
		/// <summary>
		/// Same read and write rules as Caption3, applied to the record's Extra.
		/// </summary>
		public string Extra {
			get {
				Func<object, object> __read = new Func<object, object>((v) => {
									if ((this.IsEditable == true)) {
										if ((this._record == null)) {
											GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry ___instance = this.ParentContextRef?.LoadEntity(_entityKey);
											if ((___instance != null)) {
												this.DataContext = ___instance;
											}
										}
										if ((this._record != null)) {
											return this._record.Extra;
										}
									}
									return ((string)(this.GetValue(ItemEntry.ExtraProperty)));
								});
				if ((this.Dispatcher.CheckAccess() != true)) {
					return ((string)(this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __read, null)));
				}
				return ((string)(__read(null)));
			}
			set {
				Action<object> __write = new Action<object>((v) => {
							if ((this._record.Extra != value)) {
								this._record.Extra = value;
								this.IsInitializing = true;
								GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView.IsDirty2 = true;
							}
						});
				if ((this.Dispatcher.CheckAccess() != true)) {
					this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, __write, value);
				}
				else {
					__write(value);
				}
			}
		}

		public override void Save(RecordKind[] kinds = null) {
			base.Save(kinds);
		}

		public override void Discard() {
			base.Discard();
		}

		/// <summary>
		/// Dispatcher from the latest BeginLoadExecutables or BeginLoadLibraries call that got past
		/// its early return. Both EndLoad methods marshal to its thread, so the two loads share it
		/// and the latest call wins.
		/// </summary>
		private global::System.Windows.Threading.Dispatcher _dispatcher = null;

		/// <summary>
		/// Executables list: null until first needed, and set back to null by the Refresh paths and
		/// the null-only setter.
		/// </summary>
		private global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView3 _executablePages = null;

		/// <summary>
		/// Set true by EndLoadExecutables and false at the start of each background executables
		/// load.
		/// </summary>
		private bool _executablesLoadDone = false;

		/// <summary>
		/// Libraries list, with the same lifetime rules as the executables list.
		/// </summary>
		private global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl2 _libraryPages = null;

		/// <summary>
		/// Set true by EndLoadLibraries and false at the start of each background libraries load.
		/// </summary>
		private bool _librariesLoadDone = false;
		
		/// <summary>
		/// Reading creates the list on demand through EnsureExecutablePages. The setter only
		/// honours null, which drops the list so the next read builds a new one; any other value is
		/// ignored.
		/// </summary>
		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView3 ExecutablePages {
			get {
				if ((this._executablePages == null)) {
					this.EnsureExecutablePages();
				}
				return this._executablePages;
			}
			set {
				if ((System.Object.ReferenceEquals(value, null) == true)) {
					this._executablePages = null;
				}
			}
		}
		
		/// <summary>
		/// Uses the grid's current page index and size when available, else 20 and 50, and never
		/// forces a refresh.
		/// </summary>
		public void EnsureExecutablePages() {
			if (((this.page != null)
						&& (this.page.ViewState != null))) {
				this.EnsureExecutablePages(this.page.ViewState.PageIndex, this.page.ViewState.PageSize, false);
			}
			else {
				this.EnsureExecutablePages(20, 50, false);
			}
		}

		/// <summary>
		/// Without Refresh, an existing list is returned untouched. With Refresh, the existing
		/// instance is kept and only its paging is updated. Example: Ensure(3, 25, true) on a list
		/// at index 1 and size 50 sets PageIndex and PageWindow to 3 and PageSize to 25. Ensure(3,
		/// 25, false) on the same list changes nothing.
		/// </summary>
		public void EnsureExecutablePages(int pageNumber, int pageSize, bool Refresh) {
			if (((Refresh == false)
						&& (this._executablePages != null))) {
				return;
			}
			if ((this._executablePages == null)) {
				this._executablePages = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView3();
			}
			// PageWindow follows PageIndex and is written only when the index changes.
			if ((this._executablePages.PageIndex != pageNumber)) {
				this._executablePages.PageIndex = pageNumber;
				this._executablePages.PageWindow = pageNumber;
			}
			if ((this._executablePages.PageSize != pageSize)) {
				this._executablePages.PageSize = pageSize;
			}
		}

		/// <summary>
		/// Same page defaults as EnsureExecutablePages, without forcing a refresh.
		/// </summary>
		public global::System.IAsyncResult BeginLoadExecutables(global::System.Windows.Threading.Dispatcher dispatcher, global::System.AsyncCallback callback, object asyncState) {
			if (((this.page != null)
						&& (this.page.ViewState != null))) {
				return this.BeginLoadExecutables(this.page.ViewState.PageIndex, this.page.ViewState.PageSize, false, dispatcher, callback, asyncState);
			}
			else {
				return this.BeginLoadExecutables(20, 50, false, dispatcher, callback, asyncState);
			}
		}

		/// <summary>
		/// When the list exists and no refresh is asked, this completes synchronously. The
		/// callback, if any, gets a CompletedAsyncResult carrying asyncState, and null is returned,
		/// so callers must handle a null IAsyncResult. Otherwise the dispatcher is remembered and
		/// the work runs through the delegate's BeginInvoke. Its completion calls
		/// EndLoadExecutables unless the work already did.
		/// </summary>
		public global::System.IAsyncResult BeginLoadExecutables(int pageNumber, int pageSize, bool Refresh, global::System.Windows.Threading.Dispatcher dispatcher, global::System.AsyncCallback callback, object asyncState) {
			if (((Refresh == false)
						&& (this._executablePages != null))) {
				if ((callback != null)) {
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult ___result = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
					___result.AsyncState = asyncState;
					callback(___result);
				}
				return null;
			}
			this._dispatcher = dispatcher;
			// Shared by the work lambda and the completion lambda. The work sets it when it
			// finishes through EndLoadExecutables itself, so the completion does not call that
			// method a second time.
			bool executablesSkipped = false;
			return new global::System.Action(() => {
						this._executablesLoadDone = false;
						// Locking on this serialises background loads of this view, including
						// library loads, which lock the same object.
						lock (this) {
							// True only if an EndLoadExecutables call ran between the reset just
							// above and taking the lock. The load then finishes at once without
							// building a new list.
							if (this._executablesLoadDone) {
								global::GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult ___result = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
								___result.AsyncState = asyncState;
								executablesSkipped = true;
								EndLoadExecutables(___result, callback);
								return;
							}
							// The new list is created on the dispatcher thread, and Invoke waits
							// for it, so the paging values below are applied to that new instance.
							dispatcher.Invoke(new Action(() => {
										this._executablePages = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView3();
									}));
							if ((this._executablePages.PageIndex != pageNumber)) {
								this._executablePages.PageIndex = pageNumber;
								this._executablePages.PageWindow = pageNumber;
							}
							if ((this._executablePages.PageSize != pageSize)) {
								this._executablePages.PageSize = pageSize;
							}
						}
					}).BeginInvoke(new global::System.AsyncCallback((ar) => {
									if (!executablesSkipped) this.EndLoadExecutables(ar, callback);
								}), asyncState);
		}

		/// <summary>
		/// Marks the executables load finished. Off the dispatcher thread, it re-enters itself
		/// through the dispatcher and returns. On that thread, it refreshes the list and then runs
		/// the callback, so callbacks passed here run on the dispatcher thread. It needs
		/// _dispatcher, which is set only by a BeginLoad call that got past its early return.
		/// </summary>
		public void EndLoadExecutables(global::System.IAsyncResult asyncResult, global::System.AsyncCallback callback) {
			this._executablesLoadDone = true;
			if ((object.ReferenceEquals(this._dispatcher.Thread, System.Threading.Thread.CurrentThread) != true)) {
				this._dispatcher.Invoke(new Action<global::System.IAsyncResult, global::System.AsyncCallback>(EndLoadExecutables), asyncResult, callback);
			}
			else {
				this._executablePages.Refresh();
				if ((callback != null)) {
					callback(asyncResult);
				}
			}
		}
		
		/// <summary>
		/// Same lazy, null-only pattern as ExecutablePages, applied to the libraries list.
		/// </summary>
		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl2 LibraryPages {
			get {
				if ((this._libraryPages == null)) {
					this.EnsureLibraryPages();
				}
				return this._libraryPages;
			}
			set {
				if ((System.Object.ReferenceEquals(value, null) == true)) {
					this._libraryPages = null;
				}
			}
		}
		
		/// <summary>
		/// Same defaults, 20 and 50, as EnsureExecutablePages, without forcing a refresh.
		/// </summary>
		public void EnsureLibraryPages() {
			if (((this.page != null)
						&& (this.page.ViewState != null))) {
				this.EnsureLibraryPages(this.page.ViewState.PageIndex, this.page.ViewState.PageSize, false);
			}
			else {
				this.EnsureLibraryPages(20, 50, false);
			}
		}

		/// <summary>
		/// Same Refresh rules as EnsureExecutablePages, but with a different field mapping:
		/// pageNumber goes to PageOffset and PageSpan, and pageSize goes to CurrentPageIndex.
		/// Example: (2, 50, true) on a list holding other values gives PageOffset 2, PageSpan 2 and
		/// CurrentPageIndex 50.
		/// </summary>
		public void EnsureLibraryPages(int pageNumber, int pageSize, bool Refresh) {
			if (((Refresh == false)
						&& (this._libraryPages != null))) {
				return;
			}
			if ((this._libraryPages == null)) {
				this._libraryPages = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl2();
			}
			if ((this._libraryPages.PageOffset != pageNumber)) {
				this._libraryPages.PageOffset = pageNumber;
				this._libraryPages.PageSpan = pageNumber;
			}
			if ((this._libraryPages.CurrentPageIndex != pageSize)) {
				this._libraryPages.CurrentPageIndex = pageSize;
			}
		}

		/// <summary>
		/// Same page defaults as EnsureLibraryPages, without forcing a refresh.
		/// </summary>
		public global::System.IAsyncResult BeginLoadLibraries(global::System.Windows.Threading.Dispatcher dispatcher, global::System.AsyncCallback callback, object asyncState) {
			if (((this.page != null)
						&& (this.page.ViewState != null))) {
				return this.BeginLoadLibraries(this.page.ViewState.PageIndex, this.page.ViewState.PageSize, false, dispatcher, callback, asyncState);
			}
			else {
				return this.BeginLoadLibraries(20, 50, false, dispatcher, callback, asyncState);
			}
		}

		/// <summary>
		/// Follows BeginLoadExecutables for the libraries list, sharing _dispatcher and the lock on
		/// this.
		/// </summary>
		public global::System.IAsyncResult BeginLoadLibraries(int pageNumber, int pageSize, bool Refresh, global::System.Windows.Threading.Dispatcher dispatcher, global::System.AsyncCallback callback, object asyncState) {
			if (((Refresh == false)
						&& (this._libraryPages != null))) {
				if ((callback != null)) {
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult ___result = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
					___result.AsyncState = asyncState;
					callback(___result);
				}
				return null;
			}
			this._dispatcher = dispatcher;
			bool librariesSkipped = false;
			return new global::System.Action(() => {
						this._librariesLoadDone = false;
						lock (this) {
							if (this._librariesLoadDone) {
								global::GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult ___result = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
								___result.AsyncState = asyncState;
								librariesSkipped = true;
								EndLoadLibraries(___result, callback);
								return;
							}
							dispatcher.Invoke(new Action(() => {
										this._libraryPages = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl2();
									}));
							// Same field mapping as EnsureLibraryPages, applied to the list just
							// created on the dispatcher thread.
							if ((this._libraryPages.PageOffset != pageNumber)) {
								this._libraryPages.PageOffset = pageNumber;
								this._libraryPages.PageSpan = pageNumber;
							}
							if ((this._libraryPages.CurrentPageIndex != pageSize)) {
								this._libraryPages.CurrentPageIndex = pageSize;
							}
						}
					}).BeginInvoke(new global::System.AsyncCallback((ar) => {
									if (!librariesSkipped) this.EndLoadLibraries(ar, callback);
								}), asyncState);
		}

		/// <summary>
		/// Counterpart of EndLoadExecutables. On the dispatcher thread it calls Reload on the list
		/// rather than Refresh, then runs the callback.
		/// </summary>
		public void EndLoadLibraries(global::System.IAsyncResult asyncResult, global::System.AsyncCallback callback) {
			this._librariesLoadDone = true;
			if ((object.ReferenceEquals(this._dispatcher.Thread, System.Threading.Thread.CurrentThread) != true)) {
				this._dispatcher.Invoke(new Action<global::System.IAsyncResult, global::System.AsyncCallback>(EndLoadLibraries), asyncResult, callback);
			}
			else {
				this._libraryPages.Reload();
				if ((callback != null)) {
					callback(asyncResult);
				}
			}
		}

		protected override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] AdditionalItems {
			get {
				return base.AdditionalItems;
			}
		}

		/// <summary>
		/// Reported as read-only for every instance of this type, whatever its record or
		/// editability.
		/// </summary>
		public override bool IsReadOnly2 {
			get {
				return true;
			}
		}

		/// <summary>
		/// Collects the PagedSource of every filter, drops duplicates with Union, and concatenates
		/// their documents. When the sync view is disabled, the executables and libraries documents
		/// are appended afterwards. Reading those properties creates the lists if needed, and they
		/// are not de-duplicated against the filter sources.
		/// </summary>
		public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Siblings {
			get {
				System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument> __list = new global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument>();
				foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost __c in this.Filters) {
					__list.Add(__c.PagedSource);
				}
				GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument[] __arr0 = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument[0];
				// Union with an empty array only removes repeated sources, keeping them in
				// first-seen order.
				GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument[] __arr1 = __list.Union(__arr0).ToArray();
				System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity> __list2 = new global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity>();
				foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument __d in __arr1) {
					__list2.AddRange(__d.GetDocuments());
				}
				// With the sync view enabled, only the filter documents are returned.
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument[] __arrHidden = new global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument[] { this.ExecutablePages, this.LibraryPages };
					foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument __dHidden in __arrHidden) {
						__list2.AddRange(__dHidden.GetDocuments());
					}
				}
				return __list2.ToArray();
			}
		}

		/// <summary>
		/// Built once and cached in _filterCache: the base filters, followed by one host per child
		/// list when the sync view is disabled. Each host comes from ViewFactory when one is set,
		/// else a plain PageHost. Its MemberName is the key the Select, Search, Resolve and Find
		/// families switch on, and IsLoaded starts false. IsEnabled is read only at build time, so
		/// a later change needs the null reset.
		/// </summary>
		public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost[] Filters {
			get {
				if ((this._filterCache[0] == null)) {
					System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost> __list = new global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost>(base.Filters);
					GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost c;
					if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
						c = (FileSystemSyncView.ViewFactory == null) ? new global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost() : GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.ViewFactory.Create();
						c.SourceKind = RecordKind.Value28;
						c.TargetKind = RecordKind.Value28;
						c.MemberName = "FileExecutables";
						c.IsLoaded = false;
						__list.Add(c);
					}
					if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
						c = (FileSystemSyncView.ViewFactory == null) ? new global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost() : GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.ViewFactory.Create();
						c.SourceKind = RecordKind.Value32;
						c.TargetKind = RecordKind.Value32;
						c.MemberName = "FileLibrarys";
						c.IsLoaded = false;
						__list.Add(c);
					}
					this._filterCache[0] = __list.ToArray();
				}
				return this._filterCache[0];
			}
			set {
				// Only null is honoured, forcing a rebuild on the next read; other values are
				// ignored.
				if ((value == null)) {
					this._filterCache[0] = null;
				}
			}
		}
		
		/// <summary>
		/// For each child list, this subscribes the grid's view-state events and drops the list
		/// when Refresh is set, so Ensure builds a new one. It then sizes the list from the view,
		/// points the view at it, reads the result and unsubscribes. view is required, because its
		/// PageIndex is read before anything else uses it. Executables return GetChangedRecords and
		/// libraries return GetDocuments. With the sync view enabled both return null, and other
		/// names go to the base class.
		/// </summary>
		public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Select(global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string memberName, bool Refresh) {
			switch (memberName) {
			case "FileExecutables":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((this.page != null)) {
						this.page.ViewState.SubscribeEvents();
					}
					if (Refresh) {
						this._executablePages = null;
					}
					this.EnsureExecutablePages(view.PageIndex, view.PageSize, Refresh);
					if ((view != null)) {
						view.PagedSource = this.ExecutablePages;
					}
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] __ret = this.ExecutablePages.GetChangedRecords();
					if ((this.page != null)) {
						this.page.ViewState.UnsubscribeEvents();
					}
					return __ret;
				}
				return null;
			case "FileLibrarys":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((this.page != null)) {
						this.page.ViewState.SubscribeEvents();
					}
					if (Refresh) {
						this._libraryPages = null;
					}
					// Same reset and sizing for the libraries list, where EnsureLibraryPages maps
					// pageSize to CurrentPageIndex.
					this.EnsureLibraryPages(view.PageIndex, view.PageSize, Refresh);
					if ((view != null)) {
						view.PagedSource = this.LibraryPages;
					}
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] __ret = this.LibraryPages.GetDocuments();
					if ((this.page != null)) {
						this.page.ViewState.UnsubscribeEvents();
					}
					return __ret;
				}
				return null;
			default:
				return base.Select(view, memberName, Refresh);
			}
		}
		
		/// <summary>
		/// Starts the same sequence asynchronously: it subscribes, resets on Refresh and hands off
		/// to BeginLoadExecutables or BeginLoadLibraries. It does not unsubscribe; Collect ends
		/// with that step. When the list exists and Refresh is false, the callback runs before this
		/// returns and the result is null.
		/// </summary>
		public override global::System.IAsyncResult BeginSelect(global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string memberName, bool Refresh, global::System.Windows.Threading.Dispatcher dispatcher, global::System.AsyncCallback callback, object asyncState) {
			switch (memberName) {
			case "FileExecutables":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((this.page != null)) {
						this.page.ViewState.SubscribeEvents();
					}
					if (Refresh) {
						this._executablePages = null;
					}
					return this.BeginLoadExecutables(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, asyncState);
				}
				return null;
			case "FileLibrarys":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((this.page != null)) {
						this.page.ViewState.SubscribeEvents();
					}
					if (Refresh) {
						this._libraryPages = null;
					}
					return this.BeginLoadLibraries(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, asyncState);
				}
				return null;
			default:
				return base.BeginSelect(view, memberName, Refresh, dispatcher, callback, asyncState);
			}
		}
		
		/// <summary>
		/// Returns what Select returns for the same member. It skips the subscribe, reset and
		/// sizing steps and ends with the unsubscribe that BeginSelect leaves open. Reading the
		/// list properties still creates a list if none exists.
		/// </summary>
		public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] Collect(global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string memberName, bool Refresh) {
			switch (memberName) {
			case "FileExecutables":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((view != null)) {
						view.PagedSource = this.ExecutablePages;
					}
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] __ret = this.ExecutablePages.GetChangedRecords();
					if ((this.page != null)) {
						this.page.ViewState.UnsubscribeEvents();
					}
					return __ret;
				}
				return null;
			case "FileLibrarys":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((view != null)) {
						view.PagedSource = this.LibraryPages;
					}
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] __ret = this.LibraryPages.GetDocuments();
					if ((this.page != null)) {
						this.page.ViewState.UnsubscribeEvents();
					}
					return __ret;
				}
				return null;
			default:
				return base.Collect(view, memberName, Refresh);
			}
		}

		/// <summary>
		/// Same steps as Select, but returns page sources: GetPages for executables and GetAllPages
		/// for libraries.
		/// </summary>
		public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Search(global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string memberName, bool Refresh) {
			switch (memberName) {
			case "FileExecutables":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((this.page != null)) {
						this.page.ViewState.SubscribeEvents();
					}
					if (Refresh) {
						this._executablePages = null;
					}
					this.EnsureExecutablePages(view.PageIndex, view.PageSize, Refresh);
					if ((view != null)) {
						view.PagedSource = this.ExecutablePages;
					}
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] __ret = this.ExecutablePages.GetPages();
					if ((this.page != null)) {
						this.page.ViewState.UnsubscribeEvents();
					}
					return __ret;
				}
				return null;
			case "FileLibrarys":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((this.page != null)) {
						this.page.ViewState.SubscribeEvents();
					}
					if (Refresh) {
						this._libraryPages = null;
					}
					this.EnsureLibraryPages(view.PageIndex, view.PageSize, Refresh);
					if ((view != null)) {
						view.PagedSource = this.LibraryPages;
					}
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] __ret = this.LibraryPages.GetAllPages();
					if ((this.page != null)) {
						this.page.ViewState.UnsubscribeEvents();
					}
					return __ret;
				}
				return null;
			default:
				return base.Search(view, memberName, Refresh);
			}
		}
		
		/// <summary>
		/// Asynchronous start for Search, doing the same as BeginSelect. Lookup then returns the
		/// pages and performs the closing unsubscribe.
		/// </summary>
		public override global::System.IAsyncResult BeginSearch(global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string memberName, bool Refresh, global::System.Windows.Threading.Dispatcher dispatcher, global::System.AsyncCallback callback, object asyncState) {
			switch (memberName) {
			case "FileExecutables":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((this.page != null)) {
						this.page.ViewState.SubscribeEvents();
					}
					if (Refresh) {
						this._executablePages = null;
					}
					return this.BeginLoadExecutables(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, asyncState);
				}
				return null;
			case "FileLibrarys":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((this.page != null)) {
						this.page.ViewState.SubscribeEvents();
					}
					if (Refresh) {
						this._libraryPages = null;
					}
					return this.BeginLoadLibraries(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, asyncState);
				}
				return null;
			default:
				return base.BeginSearch(view, memberName, Refresh, dispatcher, callback, asyncState);
			}
		}
		
		/// <summary>
		/// Counterpart of Collect for Search: the same page calls as Search, with only the closing
		/// unsubscribe.
		/// </summary>
		public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Lookup(global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string memberName, bool Refresh) {
			switch (memberName) {
			case "FileExecutables":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((view != null)) {
						view.PagedSource = this.ExecutablePages;
					}
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] __ret = this.ExecutablePages.GetPages();
					if ((this.page != null)) {
						this.page.ViewState.UnsubscribeEvents();
					}
					return __ret;
				}
				return null;
			case "FileLibrarys":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((view != null)) {
						view.PagedSource = this.LibraryPages;
					}
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] __ret = this.LibraryPages.GetAllPages();
					if ((this.page != null)) {
						this.page.ViewState.UnsubscribeEvents();
					}
					return __ret;
				}
				return null;
			default:
				return base.Lookup(view, memberName, Refresh);
			}
		}

		/// <summary>
		/// Same steps as Search, but returns GetLoadedPages for executables and GetVisiblePages for
		/// libraries.
		/// </summary>
		public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Resolve(global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string memberName, bool Refresh) {
			switch (memberName) {
			case "FileExecutables":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((this.page != null)) {
						this.page.ViewState.SubscribeEvents();
					}
					if (Refresh) {
						this._executablePages = null;
					}
					this.EnsureExecutablePages(view.PageIndex, view.PageSize, Refresh);
					if ((view != null)) {
						view.PagedSource = this.ExecutablePages;
					}
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] __ret = this.ExecutablePages.GetLoadedPages();
					if ((this.page != null)) {
						this.page.ViewState.UnsubscribeEvents();
					}
					return __ret;
				}
				return null;
			case "FileLibrarys":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((this.page != null)) {
						this.page.ViewState.SubscribeEvents();
					}
					if (Refresh) {
						this._libraryPages = null;
					}
					this.EnsureLibraryPages(view.PageIndex, view.PageSize, Refresh);
					if ((view != null)) {
						view.PagedSource = this.LibraryPages;
					}
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] __ret = this.LibraryPages.GetVisiblePages();
					if ((this.page != null)) {
						this.page.ViewState.UnsubscribeEvents();
					}
					return __ret;
				}
				return null;
			default:
				return base.Resolve(view, memberName, Refresh);
			}
		}
		
		/// <summary>
		/// Asynchronous start for Resolve. Find supplies the result and the closing unsubscribe.
		/// </summary>
		public override global::System.IAsyncResult BeginResolve(global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string memberName, bool Refresh, global::System.Windows.Threading.Dispatcher dispatcher, global::System.AsyncCallback callback, object asyncState) {
			switch (memberName) {
			case "FileExecutables":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((this.page != null)) {
						this.page.ViewState.SubscribeEvents();
					}
					if (Refresh) {
						this._executablePages = null;
					}
					return this.BeginLoadExecutables(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, asyncState);
				}
				return null;
			case "FileLibrarys":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((this.page != null)) {
						this.page.ViewState.SubscribeEvents();
					}
					if (Refresh) {
						this._libraryPages = null;
					}
					return this.BeginLoadLibraries(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, asyncState);
				}
				return null;
			default:
				return base.BeginResolve(view, memberName, Refresh, dispatcher, callback, asyncState);
			}
		}

		/// <summary>
		/// Resolve's page calls without subscribing, resetting or sizing, ending with the
		/// unsubscribe.
		/// </summary>
		public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] Find(global::GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost view, string memberName, bool Refresh) {
			switch (memberName) {
			case "FileExecutables":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((view != null)) {
						view.PagedSource = this.ExecutablePages;
					}
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] __ret = this.ExecutablePages.GetLoadedPages();
					if ((this.page != null)) {
						this.page.ViewState.UnsubscribeEvents();
					}
					return __ret;
				}
				return null;
			case "FileLibrarys":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					if ((view != null)) {
						view.PagedSource = this.LibraryPages;
					}
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] __ret = this.LibraryPages.GetVisiblePages();
					if ((this.page != null)) {
						this.page.ViewState.UnsubscribeEvents();
					}
					return __ret;
				}
				return null;
			default:
				return base.Find(view, memberName, Refresh);
			}
		}
		
		/// <summary>
		/// __found starts true, so with no next page (or, for libraries, no undo) the result is an
		/// empty array, not null. The method returns null only when ShiftWindowLocked or
		/// ShiftPagesLocked reports nothing found. Executables shift by their current PageIndex and
		/// return LoadedPages; libraries shift by PageOffset and return GroupedItems. Example:
		/// HasNextPage false gives an empty array without any shift.
		/// </summary>
		public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] FindByName(string memberName) {
			bool __found = true;
			switch (memberName) {
			case "FileExecutables":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource> __list = new global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();
					if ((this.ExecutablePages.HasNextPage == true)) {
						// The shift amount equals the current PageIndex, so at index 3 the window
						// is shifted by 3.
						this.ExecutablePages.ShiftWindowLocked(this.ExecutablePages.PageIndex, out __found);
						if ((__found == true)) {
							foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.DocumentPage2 __f in this.ExecutablePages.LoadedPages) {
								GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource __delItem = __f;
								__list.Add(__delItem);
							}
						}
					}
					return ((__found == true)) ? __list.ToArray() : null;
				}
				return null;
			case "FileLibrarys":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource> __list = new global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();
					if ((this.LibraryPages.CanUndo == true)) {
						this.LibraryPages.ShiftPagesLocked(this.LibraryPages.PageOffset, out __found);
						if ((__found == true)) {
							foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.TreeNode3 __f in this.LibraryPages.GroupedItems) {
								GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource __delItem = __f;
								__list.Add(__delItem);
							}
						}
					}
					return ((__found == true)) ? __list.ToArray() : null;
				}
				return null;
			default:
				return base.FindByName(memberName);
			}
		}
		
		/// <summary>
		/// Mirrors FindByName in the other direction. The guards are HasPreviousPage and CanRedo,
		/// and the shift is the negated index or offset. Example: PageIndex 3 with a previous page
		/// shifts by -3 and, when found, returns LoadedPages. With no previous page, the result is
		/// an empty array.
		/// </summary>
		public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] FindByPath(string memberName) {
			bool __found = true;
			switch (memberName) {
			case "FileExecutables":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource> __list = new global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();
					if ((this.ExecutablePages.HasPreviousPage == true)) {
						this.ExecutablePages.ShiftWindowLocked((ExecutablePages.PageIndex * -1), out __found);
						if ((__found == true)) {
							foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.DocumentPage2 __f in this.ExecutablePages.LoadedPages) {
								GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource __delItem = __f;
								__list.Add(__delItem);
							}
						}
					}
					return ((__found == true)) ? __list.ToArray() : null;
				}
				return null;
			case "FileLibrarys":
				if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled != true)) {
					System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource> __list = new global::System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();
					if ((this.LibraryPages.CanRedo == true)) {
						this.LibraryPages.ShiftPagesLocked((LibraryPages.PageOffset * -1), out __found);
						if ((__found == true)) {
							foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.TreeNode3 __f in this.LibraryPages.GroupedItems) {
								GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource __delItem = __f;
								__list.Add(__delItem);
							}
						}
					}
					return ((__found == true)) ? __list.ToArray() : null;
				}
				return null;
			default:
				return base.FindByPath(memberName);
			}
		}
	}
}
