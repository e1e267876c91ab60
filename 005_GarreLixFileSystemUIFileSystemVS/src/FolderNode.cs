/*
 * Wraps one data record (DataRecord8) in a WPF DependencyObject. The record's fields are mirrored
 * into dependency properties, and edits flow back to the record and mark the node dirty. The
 * static FileSystemSyncView.IsInitialized flag decides, everywhere, whether the record is handled
 * as a FolderItem2 or a FileItem2. Record change notifications enter through
 * OnEntityPropertyChanged and are either forwarded as they are or applied to the dependency
 * properties on the node's Dispatcher. Related nodes (Domains, Parent, Folder, Category) are
 * looked up by key and cached until stale. Four paged child collections load lazily, synchronously
 * or through Begin/End pairs, and the Select/Search/Resolve family serves them by view identifier.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	/// <summary>
	/// The PageHost-typed IDocumentEntity members near the end are implemented explicitly and
	/// forward to the ChildView overloads. A PropertyChanged raised from a record notification
	/// carries the record as sender, not this node, while OnPropertyChanged sends this node.
	/// </summary>
	public class FolderNode :DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged {
		/// <summary>
		/// The key is protected, so only this class or a subclass can set the value. Nothing in
		/// this class sets it, so Identifier reads the metadata default string.
		/// </summary>
		protected static readonly DependencyPropertyKey IdentifierProperty =
			DependencyProperty.RegisterReadOnly("__1601966735", typeof(string), typeof(FolderNode),
				new UIPropertyMetadata("AccessSecurity"));
		
		public string Identifier {
			get { return (string)GetValue(IdentifierProperty.DependencyProperty); }
		}
		#region AccessSecurityAliasName
		/// <summary>
		/// Rebuilt on every read and never cached, so it follows the current Note and Parent path.
		/// Reading it may trigger a Parent lookup by Title and dispatcher hops for Title and Note.
		/// ToString returns it, so any text display of the node shows this path form.
		/// </summary>
		public string DisplayName {
			get {
				return BuildDisplayName(true);
			}
		}
		
		/// <summary>
		/// Example: a parent path of "A &gt; B" and a Note of " x " give "A &gt; B &gt; x". With no
		/// parent the result is " &gt; x". A null Note is shown as an empty value.
		/// </summary>
		private string BuildDisplayName(bool fullPath) {
			return string.Format("{0} > {1}",
				Parent != null ? Parent.GetPath(" > ") : "",
				(Note ?? string.Empty).Trim());
		}
		#endregion
		public bool IsHidden {
			get {
				return false;
			}
		}
		#region EntitySetPartialMethod
		private List<WeakReference> observers = new List<WeakReference>();
		/// <summary>
		/// The setter discards its value, so callers can only change the list in place. Entries are
		/// weak references, so listed observers can still be garbage collected.
		/// </summary>
		public List<WeakReference> Observers {
			get { return observers; }
			set { }
		}
		
		/// <summary>
		/// Reads go through Entity and can re-resolve a detached record. A value that is not a
		/// DataRecord8 becomes null, which detaches the current record exactly as assigning null to
		/// Entity does.
		/// </summary>
		public RecordBase Record {
			get { return Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase; }
			set { Entity = value as DataRecord8; }
		}
		
		/// <summary>
		/// Held weakly so the node does not keep the provider alive. Once the provider is
		/// collected, ContextReference reads null and Entity can no longer re-resolve.
		/// </summary>
		private WeakReference contextReference = null;
		public AccessSecurityViewModel.DataProviderBase ContextReference {
			get { return contextReference == null ? null : (contextReference.Target as AccessSecurityViewModel.DataProviderBase); }
			// Assigning null still stores a WeakReference, and its Target reads null, so the
			// getter returns null either way.
			set { contextReference = new WeakReference(value); }
		}
		#endregion
		#region Page
		/// <summary>
		/// Returns the path-form DisplayName, so lists and templates that fall back to ToString
		/// show the parent chain.
		/// </summary>
		public override string ToString() { return DisplayName; }
		public IPagedDocument Document {
			get {
				// Null whenever no page group is attached. The Load methods use that case to pick
				// the default window of 20 and size of 50.
				return page != null ? page.Document : null;
			}
		}
		private FolderGroup pageField = null;
		/// <summary>
		/// Lower-case public property backing Document. Select, Search and Resolve also use it to
		/// subscribe and unsubscribe the document's context events around a load.
		/// </summary>
		public FolderGroup page {
			get { return pageField; }
			set { pageField = value; }
		}
		#endregion
		/// <summary>
		/// Free-form slot that nothing in this class reads or writes.
		/// </summary>
		public object Tag = null;
		/// <summary>
		/// Plain dependency property with no change callback. It is never copied to or from the
		/// record.
		/// </summary>
		public static readonly DependencyProperty KindProperty =
			DependencyProperty.Register("_1657455573", typeof(ContentMode), typeof(FolderNode),
				new UIPropertyMetadata(ContentMode.Normal));
		
		public ContentMode Kind {
			get { return (ContentMode)GetValue(KindProperty); }
			set { SetValue(KindProperty, value); }
		}
		public bool IsHidden15 {
			get { return false; }
		}
		/// <summary>
		/// Copies Name, Code, Label and Description back into the record. Each getter returns the
		/// record's own value when IsLazy is true and the dependency property copy otherwise. The
		/// record must be present and of the type chosen by FileSystemSyncView.IsInitialized, or
		/// the casts below throw. Reading Parent may first look it up by Title.
		/// </summary>
		public void SaveToEntity() {
			entity.Name = Name;
			entity.Code = Code;
			entity.Label = Label;
			entity.Description = Description;
			// Parent.Source is replaced with the record's own Parent, cast to the concrete type
			// for the current mode.
			if (!FileSystemSyncView.IsInitialized) {
				if (Parent != null)
					Parent.Source = (entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).
						Parent;
			} else {
				if (Parent != null)
					Parent.Source = (entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).
						Parent;
			}
		}
		/// <summary>
		/// Null means the domain collection is not built yet. DomainItems rebuilds it on the next
		/// read, and Save, Discard and Select clear it to force that.
		/// </summary>
		private PagedDataSource2 domainItems = null;
		private bool isDirty = false;
		/// <summary>
		/// Shared by every node. Any node that turns dirty sets it, and setting IsDirty to false
		/// never lowers it; in this class only AttachEntity restores it to an earlier value.
		/// </summary>
		public static bool AnyChangePending = false;
		public bool IsDirty {
			get { return isDirty; }
			set {
				isDirty = value;
				if (value) AnyChangePending = true;
			}
		}
		#region SecAccessProp
		/// <summary>
		/// Reads and writes the record's IsHidden flag. Without a record it reads true and writes
		/// are dropped.
		/// </summary>
		/// <summary>
		/// The record's deleted flag, by which the access view (AccessSecurityViewModel) chooses its
		/// nodes.
		/// </summary>
		public bool IsDeleted {
			// Goes through Entity rather than the field, so reading it on a detached node may
			// first re-resolve the record via ContextReference. With no record it reads false and
			// writes are dropped.
			get { return Entity != null && (Entity as RecordBase).IsDeleted; }
			set { if (Entity != null) (Entity as RecordBase).IsDeleted = value; }
		}
		/// <summary>
		/// Create(false) sets this to false on every record it builds.
		/// </summary>
		public bool IsAllowed {
			get {
				return Entity != null ? (Entity as RecordBase).
					IsHidden : true;
			}
			set {
				if (Entity != null) (Entity as RecordBase).
					IsHidden = value;
			}
		}
		/// <summary>
		/// Maps to the record's IsPinned flag and reads true when there is no record. This flag
		/// steers every field getter: true makes them read the record itself, re-resolving a
		/// detached record first, and false makes them return the dependency property copies. It
		/// also gates the Payload and Reference write-back callbacks.
		/// </summary>
		public bool IsLazy {
			get {
				return Entity != null ? (Entity as RecordBase).
					IsPinned : true;
			}
			set {
				if (Entity != null) (Entity as RecordBase).
					IsPinned = value;
			}
		}
		/// <summary>
		/// UI-only state with a default of false. It is never written to the record.
		/// </summary>
		public static readonly DependencyProperty IsExpandedProperty =
			DependencyProperty.Register("__465272469", typeof(bool), typeof(FolderNode),
				new UIPropertyMetadata(false));
		
		public bool IsExpanded {
			get { return (bool)GetValue(IsExpandedProperty); }
			set { SetValue(IsExpandedProperty, value); }
		}
		/// <summary>
		/// Mirror kept only for bindings. The IsStale getter reads the record, not this property.
		/// </summary>
		public static readonly DependencyProperty IsStaleProperty =
			DependencyProperty.Register("_52993035", typeof(bool), typeof(FolderNode),
				new UIPropertyMetadata(false));
		
		public bool IsStale {
			// Reads the field directly without re-resolving, so it throws when no record is
			// attached.
			get { return (entity as RecordBase).IsStale; }
			set {
				(entity as RecordBase).IsStale = value;
				SetValue(IsStaleProperty, value);
			}
		}
		#endregion
		#region EntityBinding
		/// <summary>
		/// Created once in the constructor and used both to subscribe to the record and to
		/// unsubscribe from it in the Entity setter.
		/// </summary>
		private PropertyChangedEventHandler _delChanged = null;
		/// <summary>
		/// Backing record. Most members read this field directly and so skip the re-resolving
		/// Entity getter; only Entity, the Is* flag properties and the Name-style getters
		/// re-resolve.
		/// </summary>
		private DataRecord8 entity = null;
		/// <summary>
		/// True while AttachEntity clears the dependency properties. ClearValue fires change
		/// callbacks that read s.Entity, and this flag keeps the Entity getter from re-resolving
		/// and re-attaching a record during the clear.
		/// </summary>
		private bool isClearing = false;
		/// <summary>
		/// The record's Name as last copied by AttachEntity or NotifyPropertyChangedOnUi. It is the
		/// key handed to ResolveTarget and stays null until the first attach.
		/// </summary>
		private string entityKey = null;
		/// <summary>
		/// Shared by all four Begin/End pairs. Each Begin call overwrites it, so an End call always
		/// marshals to the dispatcher of the most recent Begin.
		/// </summary>
		private Dispatcher loadDispatcher = null;
		/// <summary>
		/// Each of these per-collection flags is cleared at the start of a background load and set
		/// by the matching End method; the load body checks it to skip work another load already
		/// finished.
		/// </summary>
		private bool domainItemsLoaded = false;
		private ColumnCatalog secDomainItems = null;
		private bool secDomainItemsLoaded = false;
		private FolderEntryAccessList folderEntryItems = null;
		private bool folderEntryItemsLoaded = false;
		private EntryQueryView categoryItems = null;
		private bool categoryItemsLoaded = false;

		public FolderNode() {
			// A parameterless node has no record, IsDirty false, and dependency properties at
			// their metadata defaults.
			_delChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged);
		}

		public FolderNode(DataRecord8 entity) : this() {
			// Assigning through Entity subscribes to the record and copies its values into the
			// dependency properties. AttachEntity then resets IsDirty, so the new node starts
			// clean.
			Entity = entity;
		}

		/// <summary>
		/// Reading Entity while detached re-resolves the record through ContextReference, using
		/// entityKey (the last Name seen). When ContextReference is unset or collected, the read
		/// returns null.
		/// </summary>
		public DataRecord8 Entity {
			get {
				// Read once into a local, because the weak target could be collected between two
				// reads.
				AccessSecurityViewModel.DataProviderBase context = ContextReference;
				if (entity == null && !isClearing && context != null) {
					DataRecord8 loaded = context.ResolveTarget(entityKey);
					if (loaded != null)
						Entity = loaded;
				}
				return entity;
			}
			// Only the record type matching FileSystemSyncView.IsInitialized is accepted. Null
			// releases entity; any other value leaves entity and its handler as they were.
			set {
				// Reassigning the same instance returns here, so the handler is not added twice
				// and the copy in AttachEntity does not run again.
				if (value == entity) return;
				// The old subscription is removed only when the value will replace the field,
				// either null or an accepted type, so the old record stops reaching this node.
				if (entity != null && (value == null || (FileSystemSyncView.IsInitialized ? value is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2 : value is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2)))
					entity.PropertyChanged -= _delChanged;
				// The null path never calls AttachEntity. The dependency properties keep the last
				// copied values and Parent.Source is left as it was.
				if (value == null) entity = null;
				if (!FileSystemSyncView.IsInitialized) {
					if (value is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2) {
						entity = value as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2;
						if (entity != null)
							entity.PropertyChanged += _delChanged;
						// Runs only after the field holds the new record, because AttachEntity
						// reads the field rather than its parameter.
						AttachEntity(entity);
					}
				} else {
					if (value is global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2) {
						entity = value as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2;
						if (entity != null)
							entity.PropertyChanged += _delChanged;
						AttachEntity(entity);
					}
				}
			}
		}

		/// <summary>
		/// With a record, copies every mirrored field into its dependency property on the
		/// dispatcher thread and refreshes entityKey. Without one, clears them all and
		/// Parent.Source. Each SetValue fires that property's change callback, which writes back
		/// through the node's setter. Those setters compare with the record first, so copying equal
		/// values does not normally dirty the node.
		/// </summary>
		protected void AttachEntity(DataRecord8 value) {
			// Captured before the copy, because callbacks fired by the copy can set the static
			// flag.
			bool wasPending = AnyChangePending;
			SendOrPostCallback cback;
			if (entity != null) {
				cback = new SendOrPostCallback((v) => {
					SetValue(NameProperty, entity.Name);
					entityKey = entity.Name;
					SetValue(CodeProperty, entity.Code);
					SetValue(LabelProperty, entity.Label);
					SetValue(DescriptionProperty, entity.Description);
					SetValue(TitleProperty, entity.Title);
					SetValue(SubtitleProperty, entity.Subtitle);
					SetValue(IsEnabledProperty, entity.IsEnabled);
					SetValue(NoteProperty, entity.Note);
					// Payload is copied only when the record reports binary changes. The != on
					// byte[] compares references, and Binary.ToArray returns a new array, so a
					// non-null record payload is always set and only null against null is skipped.
					if (IsBinaryDirty) {
						if ((byte[])GetValue(PayloadProperty) != (entity.Payload != null ? entity.Payload.ToArray() : null))
							SetValue(PayloadProperty, entity.Payload != null ? entity.Payload.ToArray() : null);
					}
					SetValue(CommentProperty, entity.Comment);
					// Reference is copied only when the record reports reference changes. Strings
					// compare by value here, so an equal string is not set again.
					if (IsReferenceDirty) {
						if ((string)GetValue(ReferenceProperty) != entity.Reference)
							SetValue(ReferenceProperty, entity.Reference);
					}
				});
			} else {
				cback = new SendOrPostCallback((v) => {
					isClearing = true;
					ClearValue(NameProperty);
					ClearValue(CodeProperty);
					ClearValue(LabelProperty);
					ClearValue(DescriptionProperty);
					ClearValue(TitleProperty);
					ClearValue(SubtitleProperty);
					ClearValue(IsEnabledProperty);
					ClearValue(NoteProperty);
					ClearValue(PayloadProperty);
					ClearValue(CommentProperty);
					ClearValue(ReferenceProperty);
					if (Parent != null)
						Parent.Source = null;
					isClearing = false;
				});
			}
			// SetValue and ClearValue must run on the thread that owns this DependencyObject.
			// Dispatcher.Invoke is synchronous, so the copy has finished before IsDirty is reset
			// below. The single-element array passed as the argument is ignored by the callback.
			if (!this.Dispatcher.CheckAccess())
				this.Dispatcher.Invoke(cback, DispatcherPriority.Background, new object[1]);
			else
				cback.Invoke(null);
			// The copy can run property callbacks that mark the node dirty. Resetting afterwards
			// keeps an attach from counting as an edit. AnyChangePending is static, so it is put
			// back to the value it had before the attach, keeping other nodes' pending edits.
			IsDirty = false;
			AnyChangePending = wasPending;
		}
		#endregion
		#region EventOpperations
		/// <summary>
		/// One cached instance reused for every PropertyChanging raise. Its empty name does not
		/// point to a single property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(String.Empty);

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Name, Code, Label and Description (this and the next three) have no change callback.
		/// Setting these dependency properties never writes the record, and SaveToEntity is what
		/// copies them back.
		/// </summary>
		public static readonly DependencyProperty NameProperty = DependencyProperty.Register("_1903819935", typeof(string), typeof(FolderNode), new UIPropertyMetadata((object)null));

		public static readonly DependencyProperty CodeProperty = DependencyProperty.Register("_92802998", typeof(string), typeof(FolderNode), new UIPropertyMetadata((object)null));

		public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("__786262904", typeof(string), typeof(FolderNode), new UIPropertyMetadata((object)null));

		public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("__477368715", typeof(string), typeof(FolderNode), new UIPropertyMetadata((object)null));

		/// <summary>
		/// When the bound value changes, it is pushed into the record through the Title setter.
		/// IsDeferred is raised around the write so any PropertyChanged the record raises is
		/// forwarded directly by OnEntityPropertyChanged instead of being applied back to this
		/// property. Example: the record holds "y" and a binding sets "x": IsDeferred becomes true,
		/// the setter stores "x" and marks the node dirty, the record's event is forwarded as it
		/// is, and IsDeferred becomes false.
		/// </summary>
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("_1462804541", typeof(string), typeof(FolderNode), new UIPropertyMetadata((object)null, new PropertyChangedCallback((obj, e) => {
			FolderNode s = obj as FolderNode; if(s.Entity == null)return;
			(s.Entity as RecordBase).IsDeferred = true;
			s.Title = (string)e.NewValue;
			(s.Entity as RecordBase).IsDeferred = false;
		})));

		/// <summary>
		/// Same write-back pattern as Title, for Subtitle.
		/// </summary>
		public static readonly DependencyProperty SubtitleProperty = DependencyProperty.Register("_1400332094", typeof(string), typeof(FolderNode), new UIPropertyMetadata((object)null, new PropertyChangedCallback((obj, e) => {
			FolderNode s = obj as FolderNode; if(s.Entity == null)return;
			(s.Entity as RecordBase).IsDeferred = true;
			s.Subtitle = (string)e.NewValue;
			(s.Entity as RecordBase).IsDeferred = false;
		})));

		/// <summary>
		/// Same write-back pattern as Title, for IsEnabled. Its metadata default is false, so
		/// clearing the property pushes false to an attached record.
		/// </summary>
		public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("__538537694", typeof(bool), typeof(FolderNode), new UIPropertyMetadata(false, new PropertyChangedCallback((obj, e) => {
			FolderNode s = obj as FolderNode; if(s.Entity == null)return;
			(s.Entity as RecordBase).IsDeferred = true;
			s.IsEnabled = (bool)e.NewValue;
			(s.Entity as RecordBase).IsDeferred = false;
		})));

		/// <summary>
		/// Same write-back pattern as Title, for Note, which also feeds DisplayName.
		/// </summary>
		public static readonly DependencyProperty NoteProperty = DependencyProperty.Register("__1804580148", typeof(string), typeof(FolderNode), new UIPropertyMetadata((object)null, new PropertyChangedCallback((obj, e) => {
			FolderNode s = obj as FolderNode; if(s.Entity == null)return;
			(s.Entity as RecordBase).IsDeferred = true;
			s.Note = (string)e.NewValue;
			(s.Entity as RecordBase).IsDeferred = false;
		})));

		public static readonly DependencyProperty PayloadProperty = DependencyProperty.Register("_557062667", typeof(byte[]), typeof(FolderNode), new UIPropertyMetadata((object)null, new PropertyChangedCallback((obj, e) => {
			// Parsed as (!IsBinaryDirty && IsLazy) || Entity == null. Example: IsLazy true and the
			// record's binary not dirty returns early, because lazy reads come from the record
			// anyway. IsLazy false writes back whatever the binary flag says.
			FolderNode s = obj as FolderNode; if (!s.IsBinaryDirty && s.IsLazy ||s.Entity == null)return;
			(s.Entity as RecordBase).IsDeferred = true;
			s.Payload = (byte[])e.NewValue;
			(s.Entity as RecordBase).IsDeferred = false;
		})));

		/// <summary>
		/// Same write-back pattern as Title, for Comment.
		/// </summary>
		public static readonly DependencyProperty CommentProperty = DependencyProperty.Register("_1578177539", typeof(string), typeof(FolderNode), new UIPropertyMetadata((object)null, new PropertyChangedCallback((obj, e) => {
			FolderNode s = obj as FolderNode; if(s.Entity == null)return;
			(s.Entity as RecordBase).IsDeferred = true;
			s.Comment = (string)e.NewValue;
			(s.Entity as RecordBase).IsDeferred = false;
		})));

		public static readonly DependencyProperty ReferenceProperty = DependencyProperty.Register("__429632376", typeof(string), typeof(FolderNode), new UIPropertyMetadata((object)null, new PropertyChangedCallback((obj, e) => {
			// Same guard as Payload, using IsReferenceDirty: a lazy node whose record reference is
			// clean does not write back.
			FolderNode s = obj as FolderNode; if (!s.IsReferenceDirty && s.IsLazy ||s.Entity == null)return;
			(s.Entity as RecordBase).IsDeferred = true;
			s.Reference = (string)e.NewValue;
			(s.Entity as RecordBase).IsDeferred = false;
		})));

		/// <summary>
		/// Always passes the shared empty-name args, so subscribers cannot tell which property is
		/// about to change.
		/// </summary>
		protected void OnPropertyChanging() {
			if (this.PropertyChanging != null)
				this.PropertyChanging(this, emptyChangingArgs);
		}
		
		/// <summary>
		/// Raised with this node as sender, unlike the record-forwarded events, which carry the
		/// record.
		/// </summary>
		protected void OnPropertyChanged(string propertyName) {
			if ((this.PropertyChanged != null))
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// A deferred change came from this node's own write-back, so the dependency property
		/// already holds the value and the event is only forwarded. Any other change originated in
		/// the record and must be copied into the dependency property first. The sender is assumed
		/// to be a RecordBase.
		/// </summary>
		private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e) {
			RecordBase record = (sender as RecordBase);
			if(record.IsDeferred) {
				if (this.PropertyChanged != null)
					this.PropertyChanged(sender, e);
			}
			else
				NotifyPropertyChangedOnUi((DataRecord8)sender, e);
		}

		/// <summary>
		/// The case labels are the same strings the dependency properties were registered with, so
		/// a record has to report changes under those names for a copy to happen. Any other name is
		/// only forwarded. Each case sets the property only when it differs, which avoids firing
		/// its write-back callback needlessly.
		/// </summary>
		protected void NotifyPropertyChangedOnUi(DataRecord8 record, PropertyChangedEventArgs e) {
			SendOrPostCallback callback = delegate {
				switch(e.PropertyName) {
					case "_1903819935":{
						// A record rename also updates entityKey, so a later re-resolve looks the
						// record up under its new name.
						if ((string)GetValue(NameProperty)!= entity.Name) {
							SetValue(NameProperty, entity.Name);
							entityKey = entity.Name;
						} break;
					}
					case "_92802998":{
						if ((string)GetValue(CodeProperty)!= entity.Code) {
							SetValue(CodeProperty, entity.Code);
						} break;
					}
					case "__786262904":{
						if ((string)GetValue(LabelProperty)!= entity.Label) {
							SetValue(LabelProperty, entity.Label);
						} break;
					}
					case "__477368715":{
						if ((string)GetValue(DescriptionProperty)!= entity.Description) {
							SetValue(DescriptionProperty, entity.Description);
						} break;
					}
					// Example: code sets node.Title = "a" with IsDeferred false. The record
					// notifies, and this case sets the Title property to "a". The Title callback
					// then calls the setter, finds "a" equal and stops, so the node is dirtied
					// only once.
					case "_1462804541":{
						if ((string)GetValue(TitleProperty)!= entity.Title) {
							SetValue(TitleProperty, entity.Title);
						} break;
					}
					case "_1400332094":{
						if ((string)GetValue(SubtitleProperty)!= entity.Subtitle) {
							SetValue(SubtitleProperty, entity.Subtitle);
						} break;
					}
					case "__538537694":{
						if ((bool)GetValue(IsEnabledProperty)!= entity.IsEnabled) {
							SetValue(IsEnabledProperty, entity.IsEnabled);
						} break;
					}
					case "__1804580148":{
						if ((string)GetValue(NoteProperty)!= entity.Note) {
							SetValue(NoteProperty, entity.Note);
						} break;
					}
					case "_557062667":{
						// References are compared here too, and ToArray returns a fresh array, so
						// a non-null record payload is always set again.
						byte[] payloadState =(byte[])GetValue(PayloadProperty);
						byte[] newStateProp = entity.Payload != null ? entity.Payload.ToArray() : null;
						if(payloadState != newStateProp) {
							SetValue(PayloadProperty, entity.Payload != null ? entity.Payload.ToArray() : null);
						} break;
					}
					case "_1578177539":{
						if ((string)GetValue(CommentProperty)!= entity.Comment) {
							SetValue(CommentProperty, entity.Comment);
						} break;
					}
					case "__429632376":{
						if ((string)GetValue(ReferenceProperty)!= entity.Reference) {
							SetValue(ReferenceProperty, entity.Reference);
						} break;
					}
					// Listed with no action; an event under this name is only forwarded below.
					case "_1300151266": {
						break;
					}
				}
				// Forwarded after the dependency property is updated, so listeners that read the
				// node see the new value.
				if (this.PropertyChanged != null)
					this.PropertyChanged(record, e);
			};

			// Synchronous hop to the owner thread. The record passed as the argument is ignored by
			// the callback, which reads the field instead.
			if (!this.Dispatcher.CheckAccess( )) {
				this.Dispatcher.Invoke(callback, DispatcherPriority.Background, record);
			}else
				callback.Invoke(null);
		}
		#endregion
		public static FolderNode Create() {
			return Create(false);
		}

		/// <summary>
		/// A non-empty node gets a fresh record of the type chosen by
		/// FileSystemSyncView.IsInitialized, with its hidden and pinned flags cleared. The field
		/// getters therefore serve the dependency properties, and no ContextReference lookup
		/// happens. An empty node has no record at all.
		/// </summary>
		public static FolderNode Create(bool empty) {
			FolderNode node = null;
			if(!empty) {
				if (!FileSystemSyncView.IsInitialized) {
					node = new FolderNode(new global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2());
				} else {
					node = new FolderNode(new global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2());
				}
				node.IsAllowed = false;
				node.IsLazy = false;
			}
			else
				node = new FolderNode();
			if (node != null) {
					// Set after construction, because attaching the record inside the constructor
					// resets IsDirty. Setting it here also raises the static AnyChangePending.
					node.IsDirty = true;
			}
			return node;
		}
		#region AssociationMethods
		public void Initialize() {
		}
		public void Reset() {
		}
		#endregion
		#region TablePropGetterSetter
		#region TableFieldPropertyGetters
		public string Name {
			get {
				// Every plain field getter has this shape, and Code, Label, Description, Title,
				// Subtitle, IsEnabled, Note and Comment repeat it. Example: IsLazy is true, the
				// node is detached and the provider is alive. ResolveTarget(entityKey) returns a
				// record, the Entity setter attaches it, and its Name is returned. If
				// ResolveTarget yields null, the dependency property copy is returned.
				DispatcherOperationCallback cback = new DispatcherOperationCallback((v) => {
					if (IsLazy) {
						if(entity == null) {
							AccessSecurityViewModel.DataProviderBase context = ContextReference;
							DataRecord8 loaded = context == null ? null : context.ResolveTarget(entityKey);
							if (loaded != null)
								Entity = loaded;
						}
						if(entity != null) return entity.Name;
					}
					return (string)GetValue(NameProperty);
				});
				// Reading a dependency property needs the owner thread. Invoke runs the callback
				// synchronously there and hands back its result.
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(cback, DispatcherPriority.Background, new object[1]);
				else
					return (string)cback.Invoke(null);
			}
			set {
			}
		}

		/// <summary>
		/// Same lazy re-resolving read as Name. Category uses this value as its lookup key.
		/// </summary>
		public string Code {
			get {
				DispatcherOperationCallback cback = new DispatcherOperationCallback((v) => {
					if (IsLazy) {
						if(entity == null) {
							AccessSecurityViewModel.DataProviderBase context = ContextReference;
							DataRecord8 loaded = context == null ? null : context.ResolveTarget(entityKey);
							if (loaded != null)
								Entity = loaded;
						}
						if(entity != null) return entity.Code;
					}
					return (string)GetValue(CodeProperty);
				});
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(cback, DispatcherPriority.Background, new object[1]);
				else
					return (string)cback.Invoke(null);
			}
			set {
			}
		}

		/// <summary>
		/// Same lazy re-resolving read as Name. Domains uses this value as its lookup key, and a
		/// null Label skips the lookup.
		/// </summary>
		public string Label {
			get {
				DispatcherOperationCallback cback = new DispatcherOperationCallback((v) => {
					if (IsLazy) {
						if(entity == null) {
							AccessSecurityViewModel.DataProviderBase context = ContextReference;
							DataRecord8 loaded = context == null ? null : context.ResolveTarget(entityKey);
							if (loaded != null)
								Entity = loaded;
						}
						if(entity != null) return entity.Label;
					}
					return (string)GetValue(LabelProperty);
				});
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(cback, DispatcherPriority.Background, new object[1]);
				else
					return (string)cback.Invoke(null);
			}
			set {
			}
		}

		/// <summary>
		/// Same lazy re-resolving read as Name. Folder uses this value as its lookup key.
		/// </summary>
		public string Description {
			get {
				DispatcherOperationCallback cback = new DispatcherOperationCallback((v) => {
					if (IsLazy) {
						if(entity == null) {
							AccessSecurityViewModel.DataProviderBase context = ContextReference;
							DataRecord8 loaded = context == null ? null : context.ResolveTarget(entityKey);
							if (loaded != null)
								Entity = loaded;
						}
						if(entity != null) return entity.Description;
					}
					return (string)GetValue(DescriptionProperty);
				});
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(cback, DispatcherPriority.Background, new object[1]);
				else
					return (string)cback.Invoke(null);
			}
			set {
			}
		}

		/// <summary>
		/// Same lazy re-resolving read as Name. Parent uses this value as its lookup key.
		/// </summary>
		public string Title {
			get {
				DispatcherOperationCallback cback = new DispatcherOperationCallback((v) => {
					if (IsLazy) {
						if(entity == null) {
							AccessSecurityViewModel.DataProviderBase context = ContextReference;
							DataRecord8 loaded = context == null ? null : context.ResolveTarget(entityKey);
							if (loaded != null)
								Entity = loaded;
						}
						if(entity != null) return entity.Title;
					}
					return (string)GetValue(TitleProperty);
				});
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(cback, DispatcherPriority.Background, new object[1]);
				else
					return (string)cback.Invoke(null);
			}
			set {
				// Writes the record only when the value differs and marks the node dirty. The
				// dependency property is not set here; it catches up through the record's
				// notification when the write is not deferred. A record must be attached, because
				// entity is dereferenced.
				SendOrPostCallback cback = new SendOrPostCallback((v) => {
					if (entity.Title != value) {
						entity.Title = value;
						IsDirty = true;
						AnyChangePending = true;
					}
				});
				// Synchronous hop so the record is only touched on the owner thread. The closure
				// uses the captured value, not the argument.
				if (!this.Dispatcher. CheckAccess())
					this.Dispatcher.Invoke(cback, DispatcherPriority.Background, value);
				else
					cback.Invoke(value);

			}
		}

		/// <summary>
		/// Same read and write paths as Title, for Subtitle.
		/// </summary>
		public string Subtitle {
			get {
				DispatcherOperationCallback cback = new DispatcherOperationCallback((v) => {
					if (IsLazy) {
						if(entity == null) {
							AccessSecurityViewModel.DataProviderBase context = ContextReference;
							DataRecord8 loaded = context == null ? null : context.ResolveTarget(entityKey);
							if (loaded != null)
								Entity = loaded;
						}
						if(entity != null) return entity.Subtitle;
					}
					return (string)GetValue(SubtitleProperty);
				});
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(cback, DispatcherPriority.Background, new object[1]);
				else
					return (string)cback.Invoke(null);
			}
			set {
				SendOrPostCallback cback = new SendOrPostCallback((v) => {
					if (entity.Subtitle != value) {
						entity.Subtitle = value;
						IsDirty = true;
						AnyChangePending = true;
					}
				});
				if (!this.Dispatcher. CheckAccess())
					this.Dispatcher.Invoke(cback, DispatcherPriority.Background, value);
				else
					cback.Invoke(value);

			}
		}
		/// <summary>
		/// Builds a new two-element array on every read, so no caller can alter a shared copy.
		/// </summary>
		public static string[] AccessChoices { get { return new String[]{"Allowed","Disallowed"}; } }

		/// <summary>
		/// Same paths as Title, for a bool. The unboxing casts rely on the callback always
		/// returning a bool.
		/// </summary>
		public bool IsEnabled {
			get {
				DispatcherOperationCallback cback = new DispatcherOperationCallback((v) => {
					if (IsLazy) {
						if(entity == null) {
							AccessSecurityViewModel.DataProviderBase context = ContextReference;
							DataRecord8 loaded = context == null ? null : context.ResolveTarget(entityKey);
							if (loaded != null)
								Entity = loaded;
						}
						if(entity != null) return entity.IsEnabled;
					}
					return (bool)GetValue(IsEnabledProperty);
				});
				if (!this.Dispatcher.CheckAccess())
					return (bool)this.Dispatcher.Invoke(cback, DispatcherPriority.Background, new object[1]);
				else
					return (bool)cback.Invoke(null);
			}
			set {
				SendOrPostCallback cback = new SendOrPostCallback((v) => {
					if (entity.IsEnabled != value) {
						entity.IsEnabled = value;
						IsDirty = true;
						AnyChangePending = true;
					}
				});
				if (!this.Dispatcher. CheckAccess())
					this.Dispatcher.Invoke(cback, DispatcherPriority.Background, value);
				else
					cback.Invoke(value);

			}
		}

		/// <summary>
		/// Same read and write paths as Title. DisplayName trims this value, and a null value shows
		/// as empty.
		/// </summary>
		public string Note {
			get {
				DispatcherOperationCallback cback = new DispatcherOperationCallback((v) => {
					if (IsLazy) {
						if(entity == null) {
							AccessSecurityViewModel.DataProviderBase context = ContextReference;
							DataRecord8 loaded = context == null ? null : context.ResolveTarget(entityKey);
							if (loaded != null)
								Entity = loaded;
						}
						if(entity != null) return entity.Note;
					}
					return (string)GetValue(NoteProperty);
				});
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(cback, DispatcherPriority.Background, new object[1]);
				else
					return (string)cback.Invoke(null);
			}
			set {
				SendOrPostCallback cback = new SendOrPostCallback((v) => {
					if (entity.Note != value) {
						entity.Note = value;
						IsDirty = true;
						AnyChangePending = true;
					}
				});
				if (!this.Dispatcher. CheckAccess())
					this.Dispatcher.Invoke(cback, DispatcherPriority.Background, value);
				else
					cback.Invoke(value);

			}
		}

		/// <summary>
		/// In lazy mode, IsBinarySyncing decides between refreshing the dependency property from
		/// the record and reading the record directly; outside lazy mode the dependency property is
		/// returned. The first branch dereferences entity without a null check, so a record must be
		/// attached.
		/// </summary>
		public byte[] Payload {
			get {
				DispatcherOperationCallback cback = new DispatcherOperationCallback((v) => {
					if (IsLazy && !IsBinarySyncing) {
						(entity as RecordBase).IsDeferred = true;
						if(entity.Payload != null) {
							byte[] current = entity.Payload != null ? entity.Payload.ToArray() : null;
							// When the record's binary is dirty, the SetValue below passes the
							// Payload callback's guard. That writes the same bytes back through
							// the setter, which marks the node dirty and sets IsBinarySyncing.
							// Example: with the dirty flag set, the first read syncs, and later
							// reads take the direct-record branch.
							IsBinarySyncing = IsBinaryDirty;
							SetValue(PayloadProperty, current);
							(entity as RecordBase).IsDeferred = false;
							return current;
						}else {
							(entity as RecordBase).IsDeferred = false;
							IsBinarySyncing = IsBinaryDirty;
							return null;
						}
					}else if (IsLazy && entity != null) return entity.Payload != null ? entity.Payload.ToArray() : (byte[])null;else
						return (byte[])GetValue(PayloadProperty);
				});
				if (!this.Dispatcher.CheckAccess())
					return (byte[])this.Dispatcher.Invoke(cback, DispatcherPriority.Background, new object[1]);
				else
					return (byte[])cback.Invoke(null);
			}
			// Wraps the bytes in a Binary and marks the node dirty. If that throws, including a
			// NullReferenceException when no record is attached, the raw bytes go into the
			// dependency property instead and the node stays clean. IsBinarySyncing is set in both
			// cases, so later lazy reads come straight from the record.
			set {
				SendOrPostCallback cback = new SendOrPostCallback((v) => {
					bool iserr = false;
					try{ entity.Payload = new Binary(value); }catch(Exception ee){ iserr = true; SetValue(PayloadProperty, value); }
					if (!iserr)
					{
						IsDirty = true;
						AnyChangePending = true;
					}
					IsBinarySyncing = true;
				});
				if (!this.Dispatcher. CheckAccess())
					this.Dispatcher.Invoke(cback, DispatcherPriority.Background, value);
				else
					cback.Invoke(value);

			}
		}
		/// <summary>
		/// Once true, lazy Payload reads stop writing into the dependency property. The Payload
		/// getter sets it from IsBinaryDirty, and the setter sets it to true.
		/// </summary>
		private bool isBinarySyncing = false;
		public bool IsBinarySyncing { get { return isBinarySyncing; } set { isBinarySyncing = value; } }
		/// <summary>
		/// Reads the record's own flag through the concrete type for the current mode. It reads the
		/// field, so there is no re-resolve, and it returns false with no record. Writes are
		/// dropped when no record is attached.
		/// </summary>
		public bool IsBinaryDirty {
			get {
				if(FileSystemSyncView.IsInitialized)
					return entity != null ? (entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).IsBinaryDirty : false;
				else
					return entity != null ? (entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).IsBinaryDirty : false;
			}
			set{
				if(entity != null)
				if(FileSystemSyncView.IsInitialized)
					(entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).IsBinaryDirty = value;
				else
					(entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).IsBinaryDirty = value;
			}
		}

		/// <summary>
		/// Same read and write paths as Title, for Comment.
		/// </summary>
		public string Comment {
			get {
				DispatcherOperationCallback cback = new DispatcherOperationCallback((v) => {
					if (IsLazy) {
						if(entity == null) {
							AccessSecurityViewModel.DataProviderBase context = ContextReference;
							DataRecord8 loaded = context == null ? null : context.ResolveTarget(entityKey);
							if (loaded != null)
								Entity = loaded;
						}
						if(entity != null) return entity.Comment;
					}
					return (string)GetValue(CommentProperty);
				});
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(cback, DispatcherPriority.Background, new object[1]);
				else
					return (string)cback.Invoke(null);
			}
			set {
				SendOrPostCallback cback = new SendOrPostCallback((v) => {
					if (entity.Comment != value) {
						entity.Comment = value;
						IsDirty = true;
						AnyChangePending = true;
					}
				});
				if (!this.Dispatcher. CheckAccess())
					this.Dispatcher.Invoke(cback, DispatcherPriority.Background, value);
				else
					cback.Invoke(value);

			}
		}
		/// <summary>
		/// Builds a new six-element array on every read.
		/// </summary>
		public static string[] SessionStates { get { return new String[]{"LoggedOut","LoggedIn","Authenticated","LogginFailed","AuthFailed","KickedOut"}; } }

		/// <summary>
		/// Same syncing scheme as Payload, with IsReferenceSyncing and IsReferenceDirty. When the
		/// flag is dirty, the SetValue below fires the write-back. The setter finds the string
		/// equal and does not dirty the node, but it still sets IsReferenceSyncing. The lazy branch
		/// needs an attached record.
		/// </summary>
		public string Reference {
			get {
				DispatcherOperationCallback cback = new DispatcherOperationCallback((v) => {
					if (IsLazy && !IsReferenceSyncing) {
						(entity as RecordBase).IsDeferred = true;
						if(entity.Reference != null) {
							string current = entity.Reference;
							IsReferenceSyncing = IsReferenceDirty;
							SetValue(ReferenceProperty, current);
							(entity as RecordBase).IsDeferred = false;
							return current;
						}else {
							(entity as RecordBase).IsDeferred = false;
							IsReferenceSyncing = IsReferenceDirty;
							return null;
						}
					}else if (IsLazy && entity != null) return entity.Reference;else
						return (string)GetValue(ReferenceProperty);
				});
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(cback, DispatcherPriority.Background, new object[1]);
				else
					return (string)cback.Invoke(null);
			}
			set {
				// Writes the record only on a difference, but always sets IsReferenceSyncing, so
				// later lazy reads bypass the dependency property.
				SendOrPostCallback cback = new SendOrPostCallback((v) => {
						if (entity.Reference != value)
						{
							entity.Reference = value;
							IsDirty = true;
							AnyChangePending = true;
						}
						IsReferenceSyncing = true;
				});
				if (!this.Dispatcher. CheckAccess())
					this.Dispatcher.Invoke(cback, DispatcherPriority.Background, value);
				else
					cback.Invoke(value);

			}
		}
		private bool isReferenceSyncing = false;
		public bool IsReferenceSyncing { get { return isReferenceSyncing; } set { isReferenceSyncing = value; } }
		/// <summary>
		/// Same as IsBinaryDirty, for the record's reference flag.
		/// </summary>
		public bool IsReferenceDirty {
			get {
				if(FileSystemSyncView.IsInitialized)
					return entity != null ? (entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).IsReferenceDirty : false;
				else
					return entity != null ? (entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).IsReferenceDirty : false;
			}
			set{
				if(entity != null)
				if(FileSystemSyncView.IsInitialized)
					(entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).IsReferenceDirty = value;
				else
					(entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).IsReferenceDirty = value;
			}
		}
		#endregion
		#endregion
		#region PublicPropertyProvider
		/// <summary>
		/// Caches for the four related nodes. Each is reused until the record behind it reads
		/// IsStale and is then fetched again by key.
		/// </summary>
		private EntityViewModel domains = null;
		private FileSystemViewModel parent = null;
		private DbItem folder = null;
		private ConfigArgs category = null;
		/// <summary>
		/// Returns the cached node unless its CurrentEntity is stale. A null Label gives null with
		/// no lookup; otherwise the node is fetched from FileSystemSyncView.DomainsSource by Label.
		/// A lookup that returns null is cached as null, so the next read looks up again.
		/// </summary>
		public EntityViewModel Domains {
			get {
				if (domains != null && !domains.CurrentEntity.IsStale)
					return domains;
				else if (Label == null) return null;
				else {
					domains = FileSystemSyncView.DomainsSource.GetItemByKey(Label);
					return domains;
				}
			}
			set {
				// value must be non-null. An entity of the wrong record type becomes null through
				// as, and that null is stored on the record while the cache still keeps value.
				if (!FileSystemSyncView.IsInitialized)
					(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).Domains = value.CurrentEntity as AccessIdentityRecordSecondary;
				else
					(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).Domains = value.CurrentEntity as AccessIdentityRecordPrimary;
				domains = value;
			}
		}
		/// <summary>
		/// Same caching as Domains, keyed by Title and fetched from
		/// FileSystemSyncView.ParentsSource. The staleness check casts Source to RecordBase.
		/// </summary>
		public FileSystemViewModel Parent {
			get {
				if (parent != null && !(parent.Source as RecordBase).IsStale)
					return parent;
				else if (Title == null) return null;
				else {
					parent = FileSystemSyncView.ParentsSource.GetItemByKey(Title);
					return parent;
				}
			}
			set {
				// Same contract as the Domains setter. The record's Parent gets value.Source cast
				// to the type for the current mode.
				if (!FileSystemSyncView.IsInitialized)
					(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).Parent = value.Source as FileRecord25;
				else
					(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).Parent = value.Source as CacheItem;
				parent = value;
			}
		}
		/// <summary>
		/// Same caching as Domains, keyed by Description and fetched from
		/// FileSystemSyncView.FoldersSource.
		/// </summary>
		public DbItem Folder {
			get {
				if (folder != null && !folder.Entity.IsStale)
					return folder;
				else if (Description == null) return null;
				else {
					folder = FileSystemSyncView.FoldersSource.GetItemByKey(Description);
					return folder;
				}
			}
			set {
				if (!FileSystemSyncView.IsInitialized)
					(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).Folder = value.Entity as GroupInfo;
				else
					(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).Folder = value.Entity as ColumnInfo;
				folder = value;
			}
		}
		/// <summary>
		/// Unlike the other three, there is no null-key check. A null Code is passed to
		/// CategoriesSource.GetItemByKey as it is.
		/// </summary>
		public ConfigArgs Category {
			get {
				if (category != null && !category.Entity.IsStale)
					return category;
				else {
					category = FileSystemSyncView.CategoriesSource.GetItemByKey(Code);
					return category;
				}
			}
			set {
				if (!FileSystemSyncView.IsInitialized)
					(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).Category = value.Entity as ShellLayer;
				else
					(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).Category = value.Entity as CategoryRecord;
				category = value;
			}
		}
		/// <summary>
		/// Reading this loads CategoryItems synchronously if needed, through ExtraChildren. Without
		/// extras the array always has four slots, nulls included. Union uses default equality and
		/// drops duplicates. Example: [D, P, null, null] united with [X] gives [D, P, null, X].
		/// </summary>
		public IDocumentEntity[] Children {
			get {
				if (ExtraChildren == null || ExtraChildren.Length == 0)
				return new IDocumentEntity[]{
						Domains,
						Parent,
						Folder,
						Category};
				else
				return new IDocumentEntity[]{
						Domains,
						Parent,
						Folder,
						Category}.Union(ExtraChildren).ToArray();
			}
		}
		#endregion
		/// <summary>
		/// Writes no field values. For each RecordKind listed it drops the cached collection and
		/// marks the record's matching collection for reload; null means all four. Value6 maps to
		/// domain items, Value65 to sec-domain items, Value48 to folder entries and Value79 to
		/// categories. Example: { Value48 } clears only the folder entries. FileItem2 uses a
		/// Loaded=false flag for domain and folder entries, and Stale=true for the others.
		/// </summary>
		public void Save(RecordKind[] kinds = null) {
			if(kinds == null || kinds.Contains(RecordKind.Value6)) {
				domainItems = null;
				if (!FileSystemSyncView.IsInitialized)
					(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).DomainItemsLoaded = false;
				else
					(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).DomainItemsStale = true;
			}
			if(kinds == null || kinds.Contains(RecordKind.Value65)) {
				secDomainItems = null;
				if (!FileSystemSyncView.IsInitialized)
					(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).SecDomainItemsStale = true;
				else
					(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).SecDomainItemsStale = true;
			}
			if(kinds == null || kinds.Contains(RecordKind.Value48)) {
				folderEntryItems = null;
				if (!FileSystemSyncView.IsInitialized)
					(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).FolderEntryItemsLoaded = false;
				else
					(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).FolderEntryItemsStale = true;
			}
			if(kinds == null || kinds.Contains(RecordKind.Value79)) {
				categoryItems = null;
				if (!FileSystemSyncView.IsInitialized)
					(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).CategoryItemsStale = true;
				else
					(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).CategoryItemsStale = true;
			}
		}
		/// <summary>
		/// Like Save with every kind, but it also empties the record side. For FileItem2 the domain
		/// and folder-entry lists are cleared in place; for FolderItem2 all four collections are
		/// set to null. A record must be attached.
		/// </summary>
		public void Discard() {
			domainItems = null;
			if (!FileSystemSyncView.IsInitialized) {
				(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).DomainItemsLoaded = false;
				(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).DomainItems.Clear();
			} else
				(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).DomainItems = null;
			secDomainItems = null;
			if (!FileSystemSyncView.IsInitialized) {
				(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).SecDomainItemsStale = true;
			} else
				(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).SecDomainItems = null;
			folderEntryItems = null;
			if (!FileSystemSyncView.IsInitialized) {
				(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).FolderEntryItemsLoaded = false;
				(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).FolderEntryItems.Clear();
			} else
				(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).FolderEntryItems = null;
			categoryItems = null;
			if (!FileSystemSyncView.IsInitialized) {
				(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).CategoryItemsStale = true;
			} else
				(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).CategoryItems = null;
		}
		#region EntityAccess
		
		/// <summary>
		/// Builds the source on first read with the page or default sizes. The setter accepts only
		/// null, which drops the cache; other values are ignored.
		/// </summary>
		public PagedDataSource2 DomainItems {
			get {
				if (domainItems == null)
					LoadDomainItems();
				return domainItems;
			}
			set { if (value == null) domainItems = null; }
		}
		
		/// <summary>
		/// Takes the window and page size from the attached page's document, or 20 and 50 without
		/// one.
		/// </summary>
		public void LoadDomainItems() {
			if (page != null && page.Document != null)
				LoadDomainItems(page.Document.PageWindow,
					page.Document.ItemsPerPage, false);
			else
				LoadDomainItems(20, 50, false);
		}
		
		/// <summary>
		/// Returns early when a source exists and Refresh is false. Example with the defaults (20,
		/// 50): PageWindow and PrefetchDistance become 20, and the second argument, 50, is stored
		/// in CurrentPageIndex. With Refresh, the record's collection is marked for reload before
		/// it is bound. Reload runs on the calling thread.
		/// </summary>
		public void LoadDomainItems(int pageWindow, int pageSize, bool Refresh) {
				if (!Refresh && domainItems != null) return;
				if(domainItems == null)
					domainItems = new PagedDataSource2();
				if (!(domainItems.PageWindow == pageWindow)) {
					domainItems.PageWindow = pageWindow;
					domainItems.PrefetchDistance = pageWindow;
				}
				if (!(domainItems.CurrentPageIndex == pageSize))
					domainItems.CurrentPageIndex = pageSize;
				if (!FileSystemSyncView.IsInitialized) {
					if (Refresh)
						(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).DomainItemsLoaded=false;
					domainItems.CurrentRecords = (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).DomainItems;
				} else {
					if (Refresh)
						(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).DomainItemsStale=true;
					domainItems.CurrentEntities = (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).DomainItems;
				}
				domainItems.Reload();
		}
		#region AsyncEntityAccess
		/// <summary>
		/// Same default sizes as the synchronous LoadDomainItems overload.
		/// </summary>
		public IAsyncResult BeginLoadDomainItems(Dispatcher dispatcher, AsyncCallback callback, object state) {
			if (page != null && page.Document != null)
				return BeginLoadDomainItems(page.Document.PageWindow,
					page.Document.ItemsPerPage, false
					, dispatcher, callback, state);
			else
				return BeginLoadDomainItems(20, 50, false
					, dispatcher, callback, state
				);
		}

		public IAsyncResult BeginLoadDomainItems(int pageWindow, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) {
			// A cached source completes at once: the callback gets a CompletedAsyncResult carrying
			// state, and null is returned, so callers must accept a null IAsyncResult.
			if (!Refresh && domainItems != null) {
				if(callback != null) {
					CompletedAsyncResult asy=new CompletedAsyncResult();
					asy.AsyncState = state;
					callback(asy);
				}
				return null;
			}
			loadDispatcher = dispatcher;
			bool domainItemsSkipped = false;
			// The body runs on a pool thread through delegate BeginInvoke. The flag is cleared
			// before taking the lock. If another load's EndLoadDomainItems sets it while this one
			// waits on the lock, this load skips its work and completes through EndLoadDomainItems
			// itself.
			Action load = new Action(() => {
				domainItemsLoaded = false;
				lock (this) {
					if (domainItemsLoaded) {
						CompletedAsyncResult asy=new CompletedAsyncResult();
						asy.AsyncState = state;
						domainItemsSkipped = true;
						EndLoadDomainItems(asy, callback);
						return;
					}
					// The source is created on the given dispatcher's thread, which must be
					// non-null. Invoke is synchronous, so the object exists before configuration
					// continues here on the worker thread.
					dispatcher.Invoke((Action)delegate {
					   domainItems = new PagedDataSource2();
					}, null);
					if (!(domainItems.PageWindow == pageWindow)) {
						domainItems.PageWindow = pageWindow;
						domainItems.PrefetchDistance = pageWindow;
					}
					if (!(domainItems.CurrentPageIndex == pageSize))
						domainItems.CurrentPageIndex = pageSize;
					if (!FileSystemSyncView.IsInitialized) {
						if (Refresh)
							(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).DomainItemsLoaded = false;
						domainItems.CurrentRecords = (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).DomainItems;
					} else {
						if (Refresh)
							(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).DomainItemsStale = true;
						domainItems.CurrentEntities = (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).DomainItems;
					}
				}
			});
			// The skipped flag keeps the completion callback from calling EndLoadDomainItems a
			// second time after the skip path already did.
			return load.BeginInvoke(new AsyncCallback((ar) => { if (!domainItemsSkipped) EndLoadDomainItems(ar, callback); }), state);
		}

		/// <summary>
		/// Marks the load done. It then re-enters itself on loadDispatcher's thread, synchronously,
		/// where the reload and the caller's callback run. loadDispatcher must have been set by a
		/// Begin call first.
		/// </summary>
		public void EndLoadDomainItems(IAsyncResult ar, AsyncCallback callback) {
			domainItemsLoaded = true;
			if (!loadDispatcher.CheckAccess()) {
				loadDispatcher.Invoke(new AsyncInvoker(EndLoadDomainItems), new object[] { ar, callback});
				return;
			}
			domainItems.Reload();
			if (callback != null)
				callback(ar);
		}
		#endregion
		
		/// <summary>
		/// Same lazy build as DomainItems, but ColumnCatalog takes PageStep, ItemsPerPage and
		/// RefreshPages.
		/// </summary>
		public ColumnCatalog SecDomainItems {
			get {
				if (secDomainItems == null)
					LoadSecDomainItems();
				return secDomainItems;
			}
			set { if (value == null) secDomainItems = null; }
		}
		
		public void LoadSecDomainItems() {
			if (page != null && page.Document != null)
				LoadSecDomainItems(page.Document.PageWindow,
					page.Document.ItemsPerPage, false);
			else
				LoadSecDomainItems(20, 50, false);
		}
		
		/// <summary>
		/// Example with the defaults: PageWindow and PageStep become 20 and ItemsPerPage 50. For
		/// both record types, Refresh marks the collection with a Stale flag.
		/// </summary>
		public void LoadSecDomainItems(int pageWindow, int pageSize, bool Refresh) {
				if (!Refresh && secDomainItems != null) return;
				if(secDomainItems == null)
					secDomainItems = new ColumnCatalog();
				if (!(secDomainItems.PageWindow == pageWindow)) {
					secDomainItems.PageWindow = pageWindow;
					secDomainItems.PageStep = pageWindow;
				}
				if (!(secDomainItems.ItemsPerPage == pageSize))
					secDomainItems.ItemsPerPage = pageSize;
				if (!FileSystemSyncView.IsInitialized) {
					if (Refresh)
						(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).SecDomainItemsStale=true;
					secDomainItems.CurrentRecords = (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).SecDomainItems;
				} else {
					if (Refresh)
						(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).SecDomainItemsStale=true;
					secDomainItems.CurrentEntities = (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).SecDomainItems;
				}
				secDomainItems.RefreshPages();
		}
		#region AsyncEntityAccess
		public IAsyncResult BeginLoadSecDomainItems(Dispatcher dispatcher, AsyncCallback callback, object state) {
			if (page != null && page.Document != null)
				return BeginLoadSecDomainItems(page.Document.PageWindow,
					page.Document.ItemsPerPage, false
					, dispatcher, callback, state);
			else
				return BeginLoadSecDomainItems(20, 50, false
					, dispatcher, callback, state
				);
		}

		/// <summary>
		/// Same completion protocol as BeginLoadDomainItems, including the null return when the
		/// source is already cached.
		/// </summary>
		public IAsyncResult BeginLoadSecDomainItems(int pageWindow, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) {
			if (!Refresh && secDomainItems != null) {
				if(callback != null) {
					CompletedAsyncResult asy=new CompletedAsyncResult();
					asy.AsyncState = state;
					callback(asy);
				}
				return null;
			}
			loadDispatcher = dispatcher;
			bool secDomainItemsSkipped = false;
			Action load = new Action(() => {
				secDomainItemsLoaded = false;
				lock (this) {
					if (secDomainItemsLoaded) {
						CompletedAsyncResult asy=new CompletedAsyncResult();
						asy.AsyncState = state;
						secDomainItemsSkipped = true;
						EndLoadSecDomainItems(asy, callback);
						return;
					}
					dispatcher.Invoke((Action)delegate {
					   secDomainItems = new ColumnCatalog();
					}, null);
					if (!(secDomainItems.PageWindow == pageWindow)) {
						secDomainItems.PageWindow = pageWindow;
						secDomainItems.PageStep = pageWindow;
					}
					if (!(secDomainItems.ItemsPerPage == pageSize))
						secDomainItems.ItemsPerPage = pageSize;
					if (!FileSystemSyncView.IsInitialized) {
						if (Refresh)
							(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).SecDomainItemsStale = true;
						secDomainItems.CurrentRecords = (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).SecDomainItems;
					} else {
						if (Refresh)
							(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).SecDomainItemsStale = true;
						secDomainItems.CurrentEntities = (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).SecDomainItems;
					}
				}
			});
			return load.BeginInvoke(new AsyncCallback((ar) => { if (!secDomainItemsSkipped) EndLoadSecDomainItems(ar, callback); }), state);
		}

		/// <summary>
		/// Same dispatcher re-entry as EndLoadDomainItems, ending in RefreshPages on the owner
		/// thread.
		/// </summary>
		public void EndLoadSecDomainItems(IAsyncResult ar, AsyncCallback callback) {
			secDomainItemsLoaded = true;
			if (!loadDispatcher.CheckAccess()) {
				loadDispatcher.Invoke(new AsyncInvoker(EndLoadSecDomainItems), new object[] { ar, callback});
				return;
			}
			secDomainItems.RefreshPages();
			if (callback != null)
				callback(ar);
		}
		#endregion
		
		/// <summary>
		/// Same lazy build as DomainItems, with FolderEntryAccessList taking PageStep and
		/// CurrentPageIndex, then Reload.
		/// </summary>
		public FolderEntryAccessList FolderEntryItems {
			get {
				if (folderEntryItems == null)
					LoadFolderEntryItems();
				return folderEntryItems;
			}
			set { if (value == null) folderEntryItems = null; }
		}
		
		public void LoadFolderEntryItems() {
			if (page != null && page.Document != null)
				LoadFolderEntryItems(page.Document.PageWindow,
					page.Document.ItemsPerPage, false);
			else
				LoadFolderEntryItems(20, 50, false);
		}
		
		/// <summary>
		/// Example with the defaults: PageWindow and PageStep become 20, and 50 goes into
		/// CurrentPageIndex.
		/// </summary>
		public void LoadFolderEntryItems(int pageWindow, int pageSize, bool Refresh) {
				if (!Refresh && folderEntryItems != null) return;
				if(folderEntryItems == null)
					folderEntryItems = new FolderEntryAccessList();
				if (!(folderEntryItems.PageWindow == pageWindow)) {
					folderEntryItems.PageWindow = pageWindow;
					folderEntryItems.PageStep = pageWindow;
				}
				if (!(folderEntryItems.CurrentPageIndex == pageSize))
					folderEntryItems.CurrentPageIndex = pageSize;
				if (!FileSystemSyncView.IsInitialized) {
					if (Refresh)
						(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).FolderEntryItemsLoaded=false;
					folderEntryItems.CurrentRecords = (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).FolderEntryItems;
				} else {
					if (Refresh)
						(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).FolderEntryItemsStale=true;
					folderEntryItems.CurrentEntities = (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).FolderEntryItems;
				}
				folderEntryItems.Reload();
		}
		#region AsyncEntityAccess
		public IAsyncResult BeginLoadFolderEntryItems(Dispatcher dispatcher, AsyncCallback callback, object state) {
			if (page != null && page.Document != null)
				return BeginLoadFolderEntryItems(page.Document.PageWindow,
					page.Document.ItemsPerPage, false
					, dispatcher, callback, state);
			else
				return BeginLoadFolderEntryItems(20, 50, false
					, dispatcher, callback, state
				);
		}

		/// <summary>
		/// Same completion protocol as BeginLoadDomainItems.
		/// </summary>
		public IAsyncResult BeginLoadFolderEntryItems(int pageWindow, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) {
			if (!Refresh && folderEntryItems != null) {
				if(callback != null) {
					CompletedAsyncResult asy=new CompletedAsyncResult();
					asy.AsyncState = state;
					callback(asy);
				}
				return null;
			}
			loadDispatcher = dispatcher;
			bool folderEntryItemsSkipped = false;
			Action load = new Action(() => {
				folderEntryItemsLoaded = false;
				lock (this) {
					if (folderEntryItemsLoaded) {
						CompletedAsyncResult asy=new CompletedAsyncResult();
						asy.AsyncState = state;
						folderEntryItemsSkipped = true;
						EndLoadFolderEntryItems(asy, callback);
						return;
					}
					dispatcher.Invoke((Action)delegate {
					   folderEntryItems = new FolderEntryAccessList();
					}, null);
					if (!(folderEntryItems.PageWindow == pageWindow)) {
						folderEntryItems.PageWindow = pageWindow;
						folderEntryItems.PageStep = pageWindow;
					}
					if (!(folderEntryItems.CurrentPageIndex == pageSize))
						folderEntryItems.CurrentPageIndex = pageSize;
					if (!FileSystemSyncView.IsInitialized) {
						if (Refresh)
							(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).FolderEntryItemsLoaded = false;
						folderEntryItems.CurrentRecords = (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).FolderEntryItems;
					} else {
						if (Refresh)
							(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).FolderEntryItemsStale = true;
						folderEntryItems.CurrentEntities = (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).FolderEntryItems;
					}
				}
			});
			return load.BeginInvoke(new AsyncCallback((ar) => { if (!folderEntryItemsSkipped) EndLoadFolderEntryItems(ar, callback); }), state);
		}

		/// <summary>
		/// Same dispatcher re-entry as EndLoadDomainItems, ending in Reload.
		/// </summary>
		public void EndLoadFolderEntryItems(IAsyncResult ar, AsyncCallback callback) {
			folderEntryItemsLoaded = true;
			if (!loadDispatcher.CheckAccess()) {
				loadDispatcher.Invoke(new AsyncInvoker(EndLoadFolderEntryItems), new object[] { ar, callback});
				return;
			}
			folderEntryItems.Reload();
			if (callback != null)
				callback(ar);
		}
		#endregion
		
		/// <summary>
		/// Same lazy build pattern, with EntryQueryView taking PageStep, ItemsPerPage and
		/// RefreshPages. The Select family has no case for it; its items surface through
		/// ExtraChildren and Children.
		/// </summary>
		public EntryQueryView CategoryItems {
			get {
				if (categoryItems == null)
					LoadCategoryItems();
				return categoryItems;
			}
			set { if (value == null) categoryItems = null; }
		}
		
		public void LoadCategoryItems() {
			if (page != null && page.Document != null)
				LoadCategoryItems(page.Document.PageWindow,
					page.Document.ItemsPerPage, false);
			else
				LoadCategoryItems(20, 50, false);
		}
		
		/// <summary>
		/// Example with the defaults: PageWindow and PageStep become 20 and ItemsPerPage 50.
		/// </summary>
		public void LoadCategoryItems(int pageWindow, int pageSize, bool Refresh) {
				if (!Refresh && categoryItems != null) return;
				if(categoryItems == null)
					categoryItems = new EntryQueryView();
				if (!(categoryItems.PageWindow == pageWindow)) {
					categoryItems.PageWindow = pageWindow;
					categoryItems.PageStep = pageWindow;
				}
				if (!(categoryItems.ItemsPerPage == pageSize))
					categoryItems.ItemsPerPage = pageSize;
				if (!FileSystemSyncView.IsInitialized) {
					if (Refresh)
						(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).CategoryItemsStale=true;
					categoryItems.CurrentRecords = (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).CategoryItems;
				} else {
					if (Refresh)
						(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).CategoryItemsStale=true;
					categoryItems.CurrentEntities = (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).CategoryItems;
				}
				categoryItems.RefreshPages();
		}
		#region AsyncEntityAccess
		public IAsyncResult BeginLoadCategoryItems(Dispatcher dispatcher, AsyncCallback callback, object state) {
			if (page != null && page.Document != null)
				return BeginLoadCategoryItems(page.Document.PageWindow,
					page.Document.ItemsPerPage, false
					, dispatcher, callback, state);
			else
				return BeginLoadCategoryItems(20, 50, false
					, dispatcher, callback, state
				);
		}

		/// <summary>
		/// Same completion protocol as BeginLoadDomainItems.
		/// </summary>
		public IAsyncResult BeginLoadCategoryItems(int pageWindow, int pageSize, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) {
			if (!Refresh && categoryItems != null) {
				if(callback != null) {
					CompletedAsyncResult asy=new CompletedAsyncResult();
					asy.AsyncState = state;
					callback(asy);
				}
				return null;
			}
			loadDispatcher = dispatcher;
			bool categoryItemsSkipped = false;
			Action load = new Action(() => {
				categoryItemsLoaded = false;
				lock (this) {
					if (categoryItemsLoaded) {
						CompletedAsyncResult asy=new CompletedAsyncResult();
						asy.AsyncState = state;
						categoryItemsSkipped = true;
						EndLoadCategoryItems(asy, callback);
						return;
					}
					dispatcher.Invoke((Action)delegate {
					   categoryItems = new EntryQueryView();
					}, null);
					if (!(categoryItems.PageWindow == pageWindow)) {
						categoryItems.PageWindow = pageWindow;
						categoryItems.PageStep = pageWindow;
					}
					if (!(categoryItems.ItemsPerPage == pageSize))
						categoryItems.ItemsPerPage = pageSize;
					if (!FileSystemSyncView.IsInitialized) {
						if (Refresh)
							(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).CategoryItemsStale = true;
						categoryItems.CurrentRecords = (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2).CategoryItems;
					} else {
						if (Refresh)
							(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).CategoryItemsStale = true;
						categoryItems.CurrentEntities = (Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2).CategoryItems;
					}
				}
			});
			return load.BeginInvoke(new AsyncCallback((ar) => { if (!categoryItemsSkipped) EndLoadCategoryItems(ar, callback); }), state);
		}

		/// <summary>
		/// Same dispatcher re-entry as EndLoadDomainItems, ending in RefreshPages.
		/// </summary>
		public void EndLoadCategoryItems(IAsyncResult ar, AsyncCallback callback) {
			categoryItemsLoaded = true;
			if (!loadDispatcher.CheckAccess()) {
				loadDispatcher.Invoke(new AsyncInvoker(EndLoadCategoryItems), new object[] { ar, callback});
				return;
			}
			categoryItems.RefreshPages();
			if (callback != null)
				callback(ar);
		}
		#endregion
		#endregion
		#region PrivProps
		/// <summary>
		/// Builds a fresh list on each read. Reading CategoryItems may run a synchronous load
		/// first.
		/// </summary>
		protected IDocumentEntity[] ExtraChildren {
			get {
				List<IDocumentEntity> ls = new List<IDocumentEntity>();
				ls.AddRange(CategoryItems.GetLoadedItems());
				return ls.ToArray();
			}
		}
		#endregion
		#region public PartialMethods
		public bool IsReadOnly2 {
			get { return true; }
		}
		#endregion
		#region AssociatonEntitiesPropsProviders
		/// <summary>
		/// Domain documents come first, then folder-entry documents, then the loaded sec-domain
		/// items. Reading this can trigger up to three synchronous loads.
		/// </summary>
		public IDocumentEntity[] Siblings {
			get {
				List<IDocumentEntity> ls = new List<IDocumentEntity>();
				foreach (IPagedDocument doc in new IPagedDocument[] { DomainItems, FolderEntryItems})
					ls.AddRange(doc.GetDocuments());
				ls.AddRange(SecDomainItems.GetLoadedItems());
				return ls.ToArray();
			}
		}
		private ChildView[] filters = null;
		/// <summary>
		/// Built once with three views: a ChildViewFactory one if it is set, or a plain ChildView
		/// otherwise. Their identifiers match the case labels in Select and the related methods.
		/// The sec-domain view maps Value65 to Value57, while the other two keep the same kind.
		/// Setting null drops the cache, so the next read builds new views with IsLoaded false.
		/// </summary>
		public ChildView[] Filters {
			get {
				if(filters == null) {
				List<ChildView> items = new List<ChildView>();
				ChildView view = FileSystemSyncView.ChildViewFactory == null ? new ChildView() : FileSystemSyncView.ChildViewFactory.Create();
				view.SourceKind = RecordKind.Value6;
				view.TargetKind = RecordKind.Value6;
				view.Identifier = "AccessSecurityDomains";
				view.IsLoaded = false;
				items.Add(view);
				view = FileSystemSyncView.ChildViewFactory == null ? new ChildView() : FileSystemSyncView.ChildViewFactory.Create();
				view.SourceKind = RecordKind.Value48;
				view.TargetKind = RecordKind.Value48;
				view.Identifier = "FolderEntryAccesss";
				view.IsLoaded = false;
				items.Add(view);
				view = FileSystemSyncView.ChildViewFactory == null ? new ChildView() : FileSystemSyncView.ChildViewFactory.Create();
				view.SourceKind = RecordKind.Value65;
				view.TargetKind = RecordKind.Value57;
				view.Identifier = "SecDomains";
				view.IsLoaded = false;
				items.Add(view);
				filters = items.ToArray();
				}
				return filters;
			}
			set {
				if(value == null) filters = null;
			}
		}
		#endregion
		#region EntitiesAccesss
		/// <summary>
		/// Loads the named collection with the view's paging and binds it as the view's DataSource.
		/// For the domain and folder-entry cases it also wraps the work in the page document's
		/// context event subscription. view must be non-null, since its paging values are read
		/// before it is bound. An unknown name returns an empty array.
		/// </summary>
		public IDocumentEntity[] Select(ChildView view,
			string name, bool Refresh) {
			switch (name) {
#region ChildrenColsGetterSetter
				case "AccessSecurityDomains": {
					if (page != null)
						page.Document.SubscribeContextEvents();
					// Dropping the cache first makes the refreshing load below build a new source
					// instead of reconfiguring the old one.
					if (Refresh)
						domainItems = null;
					LoadDomainItems(view.PageWindow,
						view.ItemsPerPage, Refresh);
					if (view != null)
						view.DataSource = DomainItems;
					var result = DomainItems.GetDocuments();
					if (page != null)
						page.Document.UnsubscribeContextEvents();
					return result;
				}
				case "FolderEntryAccesss": {
					if (page != null)
						page.Document.SubscribeContextEvents();
					if (Refresh)
						folderEntryItems = null;
					LoadFolderEntryItems(view.PageWindow,
						view.ItemsPerPage, Refresh);
					if (view != null)
						view.DataSource = FolderEntryItems;
					var result = FolderEntryItems.GetDocuments();
					if (page != null)
						page.Document.UnsubscribeContextEvents();
					return result;
				}
				case "SecDomains": {
					if (Refresh)
						SecDomainItems = null;
					LoadSecDomainItems(view.PageWindow,
						view.ItemsPerPage, Refresh);
					if (view != null)
						view.DataSource = SecDomainItems;
					return SecDomainItems.GetLoadedItems();
				}
#endregion
			}
			return new IDocumentEntity[0];
		}
		/// <summary>
		/// Starts the same loads asynchronously. For domain and folder entries it subscribes to
		/// context events but does not unsubscribe; Collect unsubscribes without subscribing, so
		/// the two balance when called as a pair. An unknown name returns null.
		/// </summary>
		public IAsyncResult BeginSelect(ChildView view,
			string name, bool Refresh
			, Dispatcher dispatcher, AsyncCallback callback, object state) {
			switch (name) {
#region ChildrenColsGetterSetter
				case "AccessSecurityDomains": {
					if (page != null)
						page.Document.SubscribeContextEvents();
					if (Refresh)
						domainItems = null;
					return BeginLoadDomainItems(view.PageWindow,
						view.ItemsPerPage, Refresh
						, dispatcher, callback, state
					);
				}
				case "FolderEntryAccesss": {
					if (page != null)
						page.Document.SubscribeContextEvents();
					if (Refresh)
						folderEntryItems = null;
					return BeginLoadFolderEntryItems(view.PageWindow,
						view.ItemsPerPage, Refresh
						, dispatcher, callback, state
					);
				}
				case "SecDomains": {
					if (Refresh)
						SecDomainItems = null;
					return BeginLoadSecDomainItems(view.PageWindow,
						view.ItemsPerPage, Refresh
						, dispatcher, callback, state
					);
				}
#endregion
			}
			return null;
		}
		/// <summary>
		/// Finishing counterpart of BeginSelect. It binds and returns the cached items, loading
		/// synchronously if a collection is missing, and unsubscribes for the domain and
		/// folder-entry cases.
		/// </summary>
		public IDocumentEntity[] Collect(ChildView view,
			string name, bool Refresh) {
			switch (name) {
#region ChildrenColsGetterSetter
				case "AccessSecurityDomains": {
					if (view != null)
						view.DataSource = DomainItems;
					var result = DomainItems.GetDocuments();
					if (page != null)
						page.Document.UnsubscribeContextEvents();
					return result;
				}
				case "FolderEntryAccesss": {
					if (view != null)
						view.DataSource = FolderEntryItems;
					var result = FolderEntryItems.GetDocuments();
					if (page != null)
						page.Document.UnsubscribeContextEvents();
					return result;
				}
				case "SecDomains": {
					if (view != null)
						view.DataSource = SecDomainItems;
					return SecDomainItems.GetLoadedItems();
				}
#endregion
			}
			return new IDocumentEntity[0];
		}
		/// <summary>
		/// Same flow as Select, but returns pages: GetAllPages for domain and folder entries, and
		/// GetPages for sec domains.
		/// </summary>
		public IPageSource[] Search(ChildView view,
			string name, bool Refresh) {
			switch (name) {
#region ChildrenColsGetterSetter
				case "AccessSecurityDomains": {
					if (page != null)
						page.Document.SubscribeContextEvents();
					if (Refresh)
						domainItems = null;
					LoadDomainItems(view.PageWindow,
						view.ItemsPerPage, Refresh);
					if (view != null)
						view.DataSource = DomainItems;
					var result = DomainItems.GetAllPages();
					if (page != null)
						page.Document.UnsubscribeContextEvents();
					return result;
				}
				case "FolderEntryAccesss": {
					if (page != null)
						page.Document.SubscribeContextEvents();
					if (Refresh)
						folderEntryItems = null;
					LoadFolderEntryItems(view.PageWindow,
						view.ItemsPerPage, Refresh);
					if (view != null)
						view.DataSource = FolderEntryItems;
					var result = FolderEntryItems.GetAllPages();
					if (page != null)
						page.Document.UnsubscribeContextEvents();
					return result;
				}
				case "SecDomains": {
					if (Refresh)
						SecDomainItems = null;
					LoadSecDomainItems(view.PageWindow,
						view.ItemsPerPage, Refresh);
					if (view != null)
						view.DataSource = SecDomainItems;
					return SecDomainItems.GetPages();
				}
#endregion
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// Asynchronous start for Search. Lookup is its finishing counterpart and does the matching
		/// unsubscribe.
		/// </summary>
		public IAsyncResult BeginSearch(ChildView view,
			string name, bool Refresh
			, Dispatcher dispatcher, AsyncCallback callback, object state) {
			switch (name) {
#region ChildrenColsGetterSetter
				case "AccessSecurityDomains": {
					if (page != null)
						page.Document.SubscribeContextEvents();
					if (Refresh)
						domainItems = null;
					return BeginLoadDomainItems(view.PageWindow,
						view.ItemsPerPage, Refresh
						, dispatcher, callback, state
					);
				}
				case "FolderEntryAccesss": {
					if (page != null)
						page.Document.SubscribeContextEvents();
					if (Refresh)
						folderEntryItems = null;
					return BeginLoadFolderEntryItems(view.PageWindow,
						view.ItemsPerPage, Refresh
						, dispatcher, callback, state
					);
				}
				case "SecDomains": {
					if (Refresh)
						SecDomainItems = null;
					return BeginLoadSecDomainItems(view.PageWindow,
						view.ItemsPerPage, Refresh
						, dispatcher, callback, state
					);
				}
#endregion
			}
			return null;
		}
		/// <summary>
		/// Finishing counterpart of BeginSearch. It binds, returns all pages and unsubscribes for
		/// the domain and folder-entry cases.
		/// </summary>
		public IPageSource[] Lookup(ChildView view,
			string name, bool Refresh) {
			switch (name) {
#region ChildrenColsGetterSetter
				case "AccessSecurityDomains": {
					if (view != null)
						view.DataSource = DomainItems;
					var result = DomainItems.GetAllPages();
					if (page != null)
						page.Document.UnsubscribeContextEvents();
					return result;
				}
				case "FolderEntryAccesss": {
					if (view != null)
						view.DataSource = FolderEntryItems;
					var result = FolderEntryItems.GetAllPages();
					if (page != null)
						page.Document.UnsubscribeContextEvents();
					return result;
				}
				case "SecDomains": {
					if (view != null)
						view.DataSource = SecDomainItems;
					return SecDomainItems.GetPages();
				}
#endregion
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// Same flow as Search, limited to the current window: FetchWindowPages for domains, and
		/// GetVisiblePages for folder entries and sec domains.
		/// </summary>
		public IPageSource[] Resolve(ChildView view,
			string name, bool Refresh) {
			switch (name) {
#region ChildrenColsGetterSetter
				case "AccessSecurityDomains": {
					if (page != null)
						page.Document.SubscribeContextEvents();
					if (Refresh)
						domainItems = null;
					LoadDomainItems(view.PageWindow,
						view.ItemsPerPage, Refresh);
					if (view != null)
						view.DataSource = DomainItems;
					var result = DomainItems.FetchWindowPages();
					if (page != null)
						page.Document.UnsubscribeContextEvents();
					return result;
				}
				case "FolderEntryAccesss": {
					if (page != null)
						page.Document.SubscribeContextEvents();
					if (Refresh)
						folderEntryItems = null;
					LoadFolderEntryItems(view.PageWindow,
						view.ItemsPerPage, Refresh);
					if (view != null)
						view.DataSource = FolderEntryItems;
					var result = FolderEntryItems.GetVisiblePages();
					if (page != null)
						page.Document.UnsubscribeContextEvents();
					return result;
				}
				case "SecDomains": {
					if (Refresh)
						SecDomainItems = null;
					LoadSecDomainItems(view.PageWindow,
						view.ItemsPerPage, Refresh);
					if (view != null)
						view.DataSource = SecDomainItems;
					return SecDomainItems.GetVisiblePages();
				}
#endregion
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// Asynchronous start for Resolve. Find is its finishing counterpart.
		/// </summary>
		public IAsyncResult BeginResolve(ChildView view,
			string name, bool Refresh
			, Dispatcher dispatcher, AsyncCallback callback, object state) {
			switch (name) {
#region ChildrenColsGetterSetter
				case "AccessSecurityDomains": {
					if (page != null)
						page.Document.SubscribeContextEvents();
					if (Refresh)
						domainItems = null;
					return BeginLoadDomainItems(view.PageWindow,
						view.ItemsPerPage, Refresh
						, dispatcher, callback, state
					);
				}
				case "FolderEntryAccesss": {
					if (page != null)
						page.Document.SubscribeContextEvents();
					if (Refresh)
						folderEntryItems = null;
					return BeginLoadFolderEntryItems(view.PageWindow,
						view.ItemsPerPage, Refresh
						, dispatcher, callback, state
					);
				}
				case "SecDomains": {
					if (Refresh)
						SecDomainItems = null;
					return BeginLoadSecDomainItems(view.PageWindow,
						view.ItemsPerPage, Refresh
						, dispatcher, callback, state
					);
				}
#endregion
			}
			return null;
		}
		/// <summary>
		/// Finishing counterpart of BeginResolve. It returns the window pages and unsubscribes for
		/// the domain and folder-entry cases.
		/// </summary>
		public IPageSource[] Find(ChildView view,
			string name, bool Refresh) {
			switch (name) {
#region ChildrenColsGetterSetter
				case "AccessSecurityDomains": {
					if (view != null)
						view.DataSource = DomainItems;
					var result = DomainItems.FetchWindowPages();
					if (page != null)
						page.Document.UnsubscribeContextEvents();
					return result;
				}
				case "FolderEntryAccesss": {
					if (view != null)
						view.DataSource = FolderEntryItems;
					var result = FolderEntryItems.GetVisiblePages();
					if (page != null)
						page.Document.UnsubscribeContextEvents();
					return result;
				}
				case "SecDomains": {
					if (view != null)
						view.DataSource = SecDomainItems;
					return SecDomainItems.GetVisiblePages();
				}
#endregion
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// IDocumentEntity takes the views as PageHost: they are the ChildViews that Filters hands out.
		/// </summary>
		PageHost[] IDocumentEntity.Filters {
			// The ChildView[] is handed out through array covariance. Storing an element that is
			// not a ChildView into the returned array throws ArrayTypeMismatchException.
			get { return Filters; }
			set { if (value == null) Filters = null; }
		}
		/// <summary>
		/// These forwarders convert with as ChildView. A PageHost of any other type arrives as null
		/// and fails where its paging values are read.
		/// </summary>
		IDocumentEntity[] IDocumentEntity.Select(PageHost view, string name, bool Refresh) { return Select(view as ChildView, name, Refresh); }
		IAsyncResult IDocumentEntity.BeginSelect(PageHost view, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) { return BeginSelect(view as ChildView, name, Refresh, dispatcher, callback, state); }
		IDocumentEntity[] IDocumentEntity.Collect(PageHost view, string name, bool Refresh) { return Collect(view as ChildView, name, Refresh); }
		IPageSource[] IDocumentEntity.Search(PageHost view, string name, bool Refresh) { return Search(view as ChildView, name, Refresh); }
		IAsyncResult IDocumentEntity.BeginSearch(PageHost view, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) { return BeginSearch(view as ChildView, name, Refresh, dispatcher, callback, state); }
		IPageSource[] IDocumentEntity.Lookup(PageHost view, string name, bool Refresh) { return Lookup(view as ChildView, name, Refresh); }
		IPageSource[] IDocumentEntity.Resolve(PageHost view, string name, bool Refresh) { return Resolve(view as ChildView, name, Refresh); }
		IAsyncResult IDocumentEntity.BeginResolve(PageHost view, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) { return BeginResolve(view as ChildView, name, Refresh, dispatcher, callback, state); }
		IPageSource[] IDocumentEntity.Find(PageHost view, string name, bool Refresh) { return Find(view as ChildView, name, Refresh); }
		/// <summary>
		/// Moves each collection's window forward by its own PageWindow. Outcomes: when the
		/// collection cannot move, ran stays true and an empty array comes back; when the shift
		/// reports it did not run, the result is null; otherwise the newly visible pages are
		/// returned. Sec domains use CanGoNext, LoadWindow and SubGroups. An unknown name returns
		/// an empty array.
		/// </summary>
		public IPageSource[] FindByName(string name) {
			switch (name) {
#region ChildrenEntitesPunch
				case "AccessSecurityDomains": {
					bool ran = true;
					List<IPageSource> lst = new List<IPageSource>();
					if (DomainItems.CanUndo) {
						DomainItems.ShiftWindowLocked(DomainItems.PageWindow, out ran);
						if (ran)
							foreach (SortableItemList16 item in DomainItems.WindowPages)
								lst.Add(item);
					}
					return ran ? lst.ToArray() : null;
				}
				case "FolderEntryAccesss": {
					bool ran = true;
					List<IPageSource> lst = new List<IPageSource>();
					if (FolderEntryItems.CanUndo) {
						FolderEntryItems.ShiftWindowLocked(FolderEntryItems.PageWindow, out ran);
						if (ran)
							foreach (FolderEntryAccessItem item in FolderEntryItems.VisiblePages)
								lst.Add(item);
					}
					return ran ? lst.ToArray() : null;
				}
				case "SecDomains": {
					bool ran = true;
					List<IPageSource> lst = new List<IPageSource>();
					if (SecDomainItems.CanGoNext) {
						SecDomainItems.LoadWindow(SecDomainItems.PageWindow, out ran);
						if (ran)
							foreach (ItemListModel item in SecDomainItems.SubGroups)
								lst.Add(item);
					}
					return ran ? lst.ToArray() : null;
				}
#endregion
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// Mirror of FindByName that moves the window backward by the negated PageWindow, gated by
		/// CanRedo or CanGoPrevious. Example: with a PageWindow of 20 the shift is -20, and the
		/// null, empty and page-list outcomes are the same.
		/// </summary>
		public IPageSource[] FindByPath(string name) {
			switch (name) {
#region ChildrenEntitesPunch
				case "AccessSecurityDomains": {
					bool ran = true;
					List<IPageSource> lst = new List<IPageSource>();
					if (DomainItems.CanRedo) {
						DomainItems.ShiftWindowLocked(-DomainItems.PageWindow, out ran);
						if (ran)
							foreach (SortableItemList16 item in DomainItems.WindowPages)
								lst.Add(item);
					}
					return ran ? lst.ToArray() : null;
				}
				case "FolderEntryAccesss": {
					bool ran = true;
					List<IPageSource> lst = new List<IPageSource>();
					if (FolderEntryItems.CanRedo) {
						FolderEntryItems.ShiftWindowLocked(-FolderEntryItems.PageWindow, out ran);
						if (ran)
							foreach (FolderEntryAccessItem item in FolderEntryItems.VisiblePages)
								lst.Add(item);
					}
					return ran ? lst.ToArray() : null;
				}
				case "SecDomains": {
					bool ran = true;
					List<IPageSource> lst = new List<IPageSource>();
					if (SecDomainItems.CanGoPrevious) {
						SecDomainItems.LoadWindow(-SecDomainItems.PageWindow, out ran);
						if (ran)
							foreach (ItemListModel item in SecDomainItems.SubGroups)
								lst.Add(item);
					}
					return ran ? lst.ToArray() : null;
				}
#endregion
			}
			return new IPageSource[0];
		}
		#endregion
		/// <summary>
		/// Writes nothing to storage. It marks the record stale, so a node that caches this record
		/// as a related Domains, Parent, Folder or Category fetches it again by key on its next
		/// read. A record must be attached.
		/// </summary>
		public void Commit() {
			(Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase).IsStale = true;
		}
	}
}
