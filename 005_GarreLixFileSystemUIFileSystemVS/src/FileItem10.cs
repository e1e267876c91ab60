/*
 * Wraps one file-system record (a FileOwner, either CategoryLegacyRecord or CategoryRecord
 * depending on FileSystemSyncView.IsInitialized) as a WPF DependencyObject. It mirrors the
 * record's Name, FullPath, Description and Label into dependency properties, and relays the
 * record's change events onto the dispatcher thread. Getters fall back to looking the record up
 * again in a weakly held Context by the last copied name. Two paged child collections, Entries and
 * FolderEntries, are built on demand, either synchronously or through Begin/End pairs that run on
 * the thread pool and finish on a dispatcher. Filter-name methods then expose them: BeginSelect,
 * BeginSearch and BeginResolve open a ViewFilter update that Collect, Lookup and Find close. The
 * static PendingChanges flag is shared by every item.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileItem10 : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
		/// <summary>
		/// Registered read-only, so only code holding this protected key can set the value; until
		/// then Identifier reads the metadata default "EntryCategory".
		/// </summary>
		protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(String), typeof(FileItem10), new UIPropertyMetadata("EntryCategory"));
		public String Identifier
		{
			get
			{
				// A read-only registration exposes its DependencyProperty only through the key, so
				// the value is read via IdentifierProperty.DependencyProperty.
				return (String)GetValue(IdentifierProperty.DependencyProperty);
			}
		}
		public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register("DisplayMode", typeof(ContentMode), typeof(FileItem10), new UIPropertyMetadata(ContentMode.Normal));
		public String DisplayName
		{
			get
			{
				// DisplayName is the trimmed Label, so reading it can run the Label getter on the
				// dispatcher and may trigger a record lookup.
				return FormatLevel(true);
			}
		}
		/// <summary>
		/// The result is the trimmed Label, or an empty string when Label is null; for example, a
		/// Label of " Docs " gives "Docs". BuildPath calls this once for each level of the path.
		/// </summary>
		private String FormatLevel(Boolean includeAll)
		{
			return String.Format("{0}", (Label != null ? Label.Trim() : ""));
		}
		/// <summary>
		/// This flag is static, so one item raising it marks the whole set as changed. It is raised
		/// by IsDirty and by the Description and Label setters.
		/// </summary>
		public static Boolean PendingChanges = false;
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(Boolean), typeof(FileItem10), new UIPropertyMetadata(false));
		public Boolean IsHidden
		{
			get
			{
				return false;
			}
		}
		private List<System.WeakReference> observers = new List<System.WeakReference>();
		/// <summary>
		/// Assigning Observers has no effect; callers change the returned list in place.
		/// </summary>
		public List<System.WeakReference> Observers
		{
			get
			{
				return observers;
			}
			set
			{
			}
		}
		/// <summary>
		/// Record goes through Entity, so reading it can also re-resolve a missing record from
		/// Context.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record
		{
			get
			{
				return Entity;
			}
		}
		/// <summary>
		/// Held weakly so that an item does not keep its context alive. Once the context is
		/// collected, Context returns null and the record lookups in Entity and the string getters
		/// stop.
		/// </summary>
		private WeakReference contextReference = null;
		public NoteTreeModel.EntityContext Context
		{
			get
			{
				return contextReference == null ? null : contextReference.Target as NoteTreeModel.EntityContext;
			}
			set
			{
				// Assigning null stores a weak reference to null, which the getter reports as
				// null.
				contextReference = new WeakReference(value);
			}
		}
		public override String ToString()
		{
			// List controls that fall back to ToString show the trimmed label.
			return DisplayName;
		}
		private FileSystemNode pageNode = null;
		/// <summary>
		/// Document is the ViewFilter of the attached page, or null when no page is attached.
		/// </summary>
		public IPagedDocument Document
		{
			get
			{
				return page != null ? page.ViewFilter : null;
			}
		}
		public FileSystemNode page
		{
			get
			{
				return pageNode;
			}
			set
			{
				pageNode = value;
			}
		}
		/// <summary>
		/// This property is written only by the NeedsRefresh setter; the NeedsRefresh getter reads
		/// the record, not this property.
		/// </summary>
		public static readonly DependencyProperty NeedsRefreshProperty = DependencyProperty.Register("NeedsRefresh", typeof(Boolean), typeof(FileItem10), new UIPropertyMetadata(false));
		public Object Tag = null;
		public ContentMode DisplayMode
		{
			get
			{
				return (ContentMode)GetValue(DisplayModeProperty);
			}
			set
			{
				SetValue(DisplayModeProperty, value);
			}
		}
		public Boolean IsDisabled
		{
			get
			{
				return false;
			}
		}
		Boolean isDirty = false;
		/// <summary>
		/// currentEntity is read before the Name and FullPath getters run. A record must therefore
		/// already be attached; the lookup inside those getters does not help this call.
		/// </summary>
		public void CopyValuesToEntity()
		{
			currentEntity.Name = Name;
			currentEntity.FullPath = FullPath;
		}
		/// <summary>
		/// Kept in a field so that the same delegate instance used with += can later be removed
		/// with -=.
		/// </summary>
		PropertyChangedEventHandler _delChanged = null;
		public Boolean IsDirty
		{
			get
			{
				return isDirty;
			}
			// Setting true also raises the static PendingChanges. Setting false clears only this
			// item's flag.
			set
			{
				isDirty = value;
				if (value) PendingChanges = true;
			}
		}
		/// <summary>
		/// With no record, IsExpanded reads as true and assignments are dropped. Reading Entity
		/// here can itself re-resolve the record.
		/// </summary>
		public Boolean IsExpanded
		{
			get
			{
				return Entity != null ? Entity.IsExpanded : true;
			}
			set
			{
				if (Entity != null) Entity.IsExpanded = value;
			}
		}
		/// <summary>
		/// Same fallback as IsExpanded. Create sets this to false on a new record, which makes the
		/// string getters return the dependency-property copies instead of live record values.
		/// </summary>
		public Boolean IsLazyLoaded
		{
			get
			{
				return Entity != null ? Entity.IsLazyLoaded : true;
			}
			set
			{
				if (Entity != null) Entity.IsLazyLoaded = value;
			}
		}
		public Boolean IsSelected
		{
			get
			{
				return (Boolean)GetValue(IsSelectedProperty);
			}
			set
			{
				SetValue(IsSelectedProperty, value);
			}
		}
		/// <summary>
		/// The backing field for Entity. It holds a CategoryLegacyRecord or a CategoryRecord,
		/// matching the mode that was active when it was assigned.
		/// </summary>
		private GarreLix.FileSystem.Data.FileSystemVShellDB.FileOwner currentEntity = null;
		/// <summary>
		/// The getter reads the record directly and throws when none is attached. The setter writes
		/// the record first and then the dependency property.
		/// </summary>
		public Boolean NeedsRefresh
		{
			get
			{
				return currentEntity.NeedsRefresh;
			}
			set
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)currentEntity).NeedsRefresh = value;
				SetValue(NeedsRefreshProperty, value);
			}
		}
		/// <summary>
		/// isClearing blocks the Entity lookup while AttachEntity clears values. cachedName is the
		/// last record name copied in, and it is the key for every Context.FindEntity lookup.
		/// </summary>
		Boolean isClearing = false;
		String cachedName = null;
		/// <summary>
		/// One shared args object is reused for every PropertyChanging event, so handlers cannot
		/// tell which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs changingArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(String), typeof(FileItem10), new UIPropertyMetadata(null));
		public static readonly DependencyProperty FullPathProperty = DependencyProperty.Register("FullPath", typeof(String), typeof(FileItem10), new UIPropertyMetadata(null));
		/// <summary>
		/// Description and Label have change callbacks that push UI edits into the record. Name and
		/// FullPath have none, so edits to their dependency properties never reach the record.
		/// </summary>
		public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(String), typeof(FileItem10), new UIPropertyMetadata(null, OnDescriptionChanged));
		public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(String), typeof(FileItem10), new UIPropertyMetadata(null, OnLabelChanged));
		/// <summary>
		/// This runs when the Description dependency property changes, for example from a binding.
		/// With no record it does nothing. Otherwise it writes through the Description setter while
		/// IsDeferred is raised, so any change event the record raises in the meantime is forwarded
		/// as is by OnEntityPropertyChanged instead of being copied back. When the value already
		/// equals the record's, the setter skips the write and the item stays clean.
		/// </summary>
		private static void OnDescriptionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			FileItem10 item = obj as FileItem10;
			if (item.Entity == null) return;
			((RecordBase)item.Entity).IsDeferred = true;
			item.Description = (String)e.NewValue;
			((RecordBase)item.Entity).IsDeferred = false;
		}
		/// <summary>
		/// This is the Label counterpart of OnDescriptionChanged, with the same deferral around the
		/// write and the same early return when no record is attached.
		/// </summary>
		private static void OnLabelChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			FileItem10 item = obj as FileItem10;
			if (item.Entity == null) return;
			((RecordBase)item.Entity).IsDeferred = true;
			item.Label = (String)e.NewValue;
			((RecordBase)item.Entity).IsDeferred = false;
		}
        protected void OnPropertyChanging()
        {
            if (PropertyChanging != null) PropertyChanging(this, changingArgs);
        }
        protected void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Record events raised while IsDeferred is set are forwarded at once with the record as
        /// sender. All other events first go through the copy-back in
        /// RaisePropertyChangedOnDispatcher.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileOwner item = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.FileOwner;
			if (item.IsDeferred)
			{
				if (PropertyChanged != null) PropertyChanged(sender, e);
			}
			else RaisePropertyChangedOnDispatcher(item, e);
        }
		/// <summary>
		/// Both branches run the same switch. The first is used off the UI thread and waits on
		/// Dispatcher.Invoke at Background priority, so the dependency properties are updated
		/// before this method returns. Each case copies the record value only when it differs. Both
		/// operands are String, so != compares the text. Copying Description or Label fires their
		/// change callbacks, whose setters then find equal values and leave IsDirty alone. Unknown
		/// property names are only forwarded. The event's sender is the record, not this item.
		/// </summary>
		protected void RaisePropertyChangedOnDispatcher(GarreLix.FileSystem.Data.FileSystemVShellDB.FileOwner item, PropertyChangedEventArgs e)
		{
			if (!this.Dispatcher.CheckAccess())
				this.Dispatcher.Invoke(DispatcherPriority.Background, new SendOrPostCallback((v) =>
				{
					switch (e.PropertyName)
					{
						case "Name":
							if ((String)GetValue(NameProperty) != currentEntity.Name)
							{
								SetValue(NameProperty, currentEntity.Name);
								// The cache follows renames so that a later lookup by name finds
								// the record under its new name.
								cachedName = currentEntity.Name;
							}
							break;
						case "FullPath":
							if ((String)GetValue(FullPathProperty) != currentEntity.FullPath)
							{
								SetValue(FullPathProperty, currentEntity.FullPath);
							}
							break;
						case "Description":
							if ((String)GetValue(DescriptionProperty) != currentEntity.Description)
							{
								SetValue(DescriptionProperty, currentEntity.Description);
							}
							break;
						case "Label":
							if ((String)GetValue(LabelProperty) != currentEntity.Label)
							{
								SetValue(LabelProperty, currentEntity.Label);
							}
							break;
						default:
							break;
					}
					if (PropertyChanged != null) PropertyChanged(item, e);
				}), null);
			else
			{
				switch (e.PropertyName)
				{
					case "Name":
						if ((String)GetValue(NameProperty) != currentEntity.Name)
						{
							SetValue(NameProperty, currentEntity.Name);
							cachedName = currentEntity.Name;
						}
						break;
					case "FullPath":
						if ((String)GetValue(FullPathProperty) != currentEntity.FullPath)
						{
							SetValue(FullPathProperty, currentEntity.FullPath);
						}
						break;
					case "Description":
						if ((String)GetValue(DescriptionProperty) != currentEntity.Description)
						{
							SetValue(DescriptionProperty, currentEntity.Description);
						}
						break;
					case "Label":
						if ((String)GetValue(LabelProperty) != currentEntity.Label)
						{
							SetValue(LabelProperty, currentEntity.Label);
						}
						break;
					default:
						break;
				}
				if (PropertyChanged != null) PropertyChanged(item, e);
			}
		}
		public static FileItem10 Create()
		{
			return Create(false);
		}
		/// <summary>
		/// When empty is true, the item has no record. Otherwise it gets a new record of the type
		/// for the current mode, with IsExpanded and IsLazyLoaded both false. The constructor's
		/// AttachEntity resets IsDirty to false, so IsDirty is set last to mark the new item as
		/// unsaved; this also raises PendingChanges.
		/// </summary>
		public static FileItem10 Create(Boolean empty)
		{
			FileItem10 RetVal = null;
			if (!empty)
			{
				if (!FileSystemSyncView.IsInitialized) RetVal = new FileItem10(new CategoryLegacyRecord());
				else RetVal = new FileItem10(new CategoryRecord());
				RetVal.IsExpanded = false;
				RetVal.IsLazyLoaded = false;
			}
			else RetVal = new FileItem10();
			if (RetVal != null)
			{
				RetVal.IsDirty = true;
			}
			return RetVal;
		}
		public void PrepareForUse()
		{
		}
		public void Release()
		{
		}
		/// <summary>
		/// The handler delegate is created here once, so that later subscription and unsubscription
		/// use the same instance.
		/// </summary>
		public FileItem10()
		{
			_delChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged);
		}
		public FileItem10(GarreLix.FileSystem.Data.FileSystemVShellDB.FileOwner entity)
			: this()
		{
			Entity = entity;
		}
		public GarreLix.FileSystem.Data.FileSystemVShellDB.FileOwner Entity
		{
			get
			{
				// A missing record is looked up again in the context by the last known name.
				// isClearing suppresses this while the bound values are being cleared, because
				// ClearValue fires the Label and Description callbacks, and those read Entity
				// again. Without a live context no lookup is made.
				if (currentEntity == null && !isClearing && Context != null)
				{
					GarreLix.FileSystem.Data.FileSystemVShellDB.FileOwner d = Context?.FindEntity(cachedName);
					if (d != null)
						Entity = d;
				}
				return currentEntity;
			}
			set
			{
				// Assigning the same instance again returns early, so no second handler is added
				// and no values are copied.
				if (value == currentEntity)
					return;
				// The old record's handler is removed only when the value is null or of the type
				// for the current mode. The removal happens before the new record is subscribed,
				// so the item never listens to two records at once.
				if (currentEntity != null && (value == null || (!FileSystemSyncView.IsInitialized ? value is CategoryLegacyRecord : value is CategoryRecord)))
				{
					currentEntity.PropertyChanged -= _delChanged;
				}
				// Null only drops the reference; it never reaches AttachEntity, so the dependency
				// properties and cachedName keep their last values. While Context is alive, the
				// next Entity read can find the same record again by that name.
				if (value == null) currentEntity = null;
				// Only the record type that matches the current mode is accepted: legacy records
				// before FileSystemSyncView is initialized, CategoryRecord after. Null releases
				// currentEntity; any other value leaves it and its handler as they are.
				if (!FileSystemSyncView.IsInitialized)
				{
					if (value is CategoryLegacyRecord)
					{
						currentEntity = (value as CategoryLegacyRecord);
						if (currentEntity != null)
						{
							currentEntity.PropertyChanged += _delChanged;
						}
						// Copies the new record's values into the dependency properties and resets
						// IsDirty.
						AttachEntity(currentEntity);
					}
				}
				else
				{
					if (value is CategoryRecord)
					{
						currentEntity = (value as CategoryRecord);
						if (currentEntity != null)
						{
							currentEntity.PropertyChanged += _delChanged;
						}
						AttachEntity(currentEntity);
					}
				}
			}
		}
		/// <summary>
		/// The record's values are copied into the dependency properties on the UI thread. The
		/// dirty flag is then reset, so a freshly attached record counts as unedited. PendingChanges
		/// is static and shared by every item, so it is left as is because other items may have
		/// raised it.
		/// </summary>
		protected void AttachEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.FileOwner value)
		{
			if (currentEntity != null)
			{
				// cachedName is updated together with Name, so lookups use the name of the record
				// that is now attached. Setting Description and Label fires their callbacks, but
				// the values equal the record's, so the record is not written.
				SendOrPostCallback copyValues = new SendOrPostCallback((v) =>
				{
					SetValue(NameProperty, currentEntity.Name);
					cachedName = currentEntity.Name;
					SetValue(FullPathProperty, currentEntity.FullPath);
					SetValue(DescriptionProperty, currentEntity.Description);
					SetValue(LabelProperty, currentEntity.Label);
				});
				// Invoke waits for the copy to finish, so IsDirty is reset only after the values
				// are in place.
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(DispatcherPriority.Background, copyValues, null);
				else
					copyValues(null);
			}
			else
			{
				SendOrPostCallback clearValues = new SendOrPostCallback((v) =>
				{
					isClearing = true;
					ClearValue(NameProperty);
					ClearValue(FullPathProperty);
					ClearValue(DescriptionProperty);
					ClearValue(LabelProperty);
					isClearing = false;
				});
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(DispatcherPriority.Background, clearValues, null);
				else
					clearValues(null);
			}
			IsDirty = false;
		}
        /// <summary>
        /// When IsLazyLoaded is true, Name returns the live record value, first trying to
        /// re-resolve a missing record by cachedName. Otherwise, or when no record is found, it
        /// returns the dependency-property copy. The work runs on the dispatcher, and callers on
        /// other threads block until it is done. Assigning Name has no effect.
        /// </summary>
        public String Name
		{
			get
			{
				DispatcherOperationCallback getName = new DispatcherOperationCallback((v) =>
				{
					if (IsLazyLoaded)
					{
						if (currentEntity == null && Context != null)
						{
							GarreLix.FileSystem.Data.FileSystemVShellDB.FileOwner entity = Context?.FindEntity(cachedName);
							if (entity != null)
								this.Entity = entity;
						}
						if (currentEntity != null) return currentEntity.Name;
					}
					return (String)GetValue(NameProperty);
				});
				if (!Dispatcher.CheckAccess())
					return (String)Dispatcher.Invoke(DispatcherPriority.Background, getName, null);
				else
					return (String)getName(null);
			}
			set
			{
			}
		}
        /// <summary>
        /// Uses the same lookup and fallback as Name, returning FullPath. Assigning it is also
        /// ignored.
        /// </summary>
        public String FullPath
		{
			get
			{
				DispatcherOperationCallback getFullPath = new DispatcherOperationCallback((v) =>
				{
					if (IsLazyLoaded)
					{
						if (currentEntity == null && Context != null)
						{
							GarreLix.FileSystem.Data.FileSystemVShellDB.FileOwner entity = Context?.FindEntity(cachedName);
							if (entity != null)
								this.Entity = entity;
						}
						if (currentEntity != null) return currentEntity.FullPath;
					}
					return (String)GetValue(FullPathProperty);
				});
				if (!Dispatcher.CheckAccess())
					return (String)Dispatcher.Invoke(DispatcherPriority.Background, getFullPath, null);
				else
					return (String)getFullPath(null);
			}
			set
			{
			}
		}
		/// <summary>
		/// Uses the same lookup and fallback as Name, returning Description.
		/// </summary>
		public String Description
		{
			get
			{
				DispatcherOperationCallback getDescription = new DispatcherOperationCallback((v) =>
				{
					if (IsLazyLoaded)
					{
						if (currentEntity == null && Context != null)
						{
							GarreLix.FileSystem.Data.FileSystemVShellDB.FileOwner entity = Context?.FindEntity(cachedName);
							if (entity != null)
								this.Entity = entity;
						}
						if (currentEntity != null) return currentEntity.Description;
					}
					return (String)GetValue(DescriptionProperty);
				});
				if (!Dispatcher.CheckAccess())
					return (String)Dispatcher.Invoke(DispatcherPriority.Background, getDescription, null);
				else
					return (String)getDescription(null);
			}
			// Needs an attached record, or it throws. Only a real change marks the item dirty, so
			// assigning the same text leaves IsDirty as it was. The dependency property is not set
			// here; it changes only if the record raises PropertyChanged and that event is copied
			// back.
			set
			{
				SendOrPostCallback setDescription = new SendOrPostCallback((v) =>
				{
					if (currentEntity.Description != value)
					{
						currentEntity.Description = value;
						IsDirty = true;
						PendingChanges = true;
					}
				});
				if (!Dispatcher.CheckAccess())
					Dispatcher.Invoke(DispatcherPriority.Background, setDescription, value);
				else
					setDescription(value);
			}
		}
		/// <summary>
		/// Uses the same lookup and fallback as Name, returning Label.
		/// </summary>
		public String Label
		{
			get
			{
				DispatcherOperationCallback getLabel = new DispatcherOperationCallback((v) =>
				{
					if (IsLazyLoaded)
					{
						if (currentEntity == null && Context != null)
						{
							GarreLix.FileSystem.Data.FileSystemVShellDB.FileOwner entity = Context?.FindEntity(cachedName);
							if (entity != null)
								this.Entity = entity;
						}
						if (currentEntity != null) return currentEntity.Label;
					}
					return (String)GetValue(LabelProperty);
				});
				if (!Dispatcher.CheckAccess())
					return (String)Dispatcher.Invoke(DispatcherPriority.Background, getLabel, null);
				else
					return (String)getLabel(null);
			}
			// Works like the Description setter: it needs a record, writes only on a real change,
			// and marks the item dirty and PendingChanges true.
			set
			{
				SendOrPostCallback setLabel = new SendOrPostCallback((v) =>
				{
					if (currentEntity.Label != value)
					{
						currentEntity.Label = value;
						IsDirty = true;
						PendingChanges = true;
					}
				});
				if (!Dispatcher.CheckAccess())
					Dispatcher.Invoke(DispatcherPriority.Background, setLabel, value);
				else
					setLabel(value);
			}
		}
        private FileItem10 parent = null;
        public FileItem10 Parent
        {
			get
			{
				// The cached parent is reused until its record's NeedsRefresh is set, for example
				// by Commit on the parent. Then, or when nothing is cached, the result of
				// NoteTree.FindByFullPath for this item's FullPath is cached. A null FullPath
				// returns null without touching the cache.
				if (parent != null && !parent.Entity.NeedsRefresh) return parent;
				else if (FullPath == null) return null;
				else
				{
					parent = FileSystemSyncView.NoteTree.FindByFullPath(FullPath);
					return parent;
				}
			}
            set
            {
				// value must be non-null, and both records must match the current mode's type;
				// otherwise the cast or the access throws.
				if (!FileSystemSyncView.IsInitialized) ((CategoryLegacyRecord)Entity).Parent = value.Entity as CategoryLegacyRecord;
				else ((CategoryRecord)Entity).Parent = value.Entity as CategoryRecord;
                parent = value;
            }
        }
        /// <summary>
        /// Walks up the Parent chain and puts each ancestor's trimmed label in front. For example,
        /// item "C" under "B" under "A" with separator "/" gives "A/B/C". The walk stops at the
        /// first null Parent.
        /// </summary>
        public String BuildPath(String separator)
        {
            String sLevel = FormatLevel(false);

            for (FileItem10 ancestor = this.Parent; ancestor != null; ancestor = ancestor.Parent)
            {
                sLevel  = ancestor.FormatLevel(false) + separator + sLevel;
            }

            return sLevel;
        }
        public IDocumentEntity[] Children
        {
			get
			{
				IDocumentEntity[] children;
				// AdditionalAncestors returns null, so this branch returns a one-element array
				// holding Parent, which may be null. The Union branch would also drop duplicates.
				if (AdditionalAncestors == null || AdditionalAncestors.Length == 0)
				{
					children = new IDocumentEntity[] { Parent };
					return children;
				}
				children = new IDocumentEntity[] { Parent };
				return children.Union(AdditionalAncestors).ToArray();
			}
        }
        /// <summary>
        /// Each Begin call sets this dispatcher, and both End methods use it. The last Begin call
        /// therefore decides where every pending completion runs.
        /// </summary>
        private Dispatcher callbackDispatcher = null;
		/// <summary>
		/// Invalidates cached collections without loading anything. When kinds is null, or contains
		/// the matching kind, that cache is dropped and the record is flagged to reload its list.
		/// The next read of Entries or FolderEntries then rebuilds it.
		/// </summary>
		public void Save(RecordKind[] kinds = null)
		{
			if (kinds == null || kinds.Contains(RecordKind.Value11))
			{
				entries = null;
				if (!FileSystemSyncView.IsInitialized)
					((CategoryLegacyRecord)Entity).EntriesLoaded = false;
				else
					((CategoryRecord)Entity).ReloadEntries = true;
			}
			if (kinds == null || kinds.Contains(RecordKind.Value47))
			{
				folderEntries = null;
				if (!FileSystemSyncView.IsInitialized)
					((CategoryLegacyRecord)Entity).FolderEntriesLoaded = false;
				else
					((CategoryRecord)Entity).ReloadFolderEntries = true;
			}
		}
        /// <summary>
        /// Drops both caches and empties the record's lists: legacy records clear theirs in place,
        /// and CategoryRecord lists are set to null. An attached record is required.
        /// </summary>
        public void Discard()
		{
            entries = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				((CategoryLegacyRecord)Entity).EntriesLoaded = false;
				((CategoryLegacyRecord)Entity).Entries.Clear();
			}
			else
				((CategoryRecord)Entity).Entries = null;
            folderEntries = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				((CategoryLegacyRecord)Entity).FolderEntriesLoaded = false;
				((CategoryLegacyRecord)Entity).FolderEntries.Clear();
			}
			else
				((CategoryRecord)Entity).FolderEntries = null;
		}
        private NoteTreeModel entries = null;
        /// <summary>
        /// The getter loads on first read. The setter only accepts null, which invalidates the
        /// cache; other values are ignored.
        /// </summary>
        public NoteTreeModel Entries
        {
            get
            {
                if (entries == null)
                    LoadEntries();
                return entries;
            }
            set
            {
                if (value == null)
                    entries = null;
            }
        }
        public void LoadEntries()
        {
            // Paging comes from the attached page's ViewFilter; without one, 20 is passed as the
            // page size and 50 as the page index.
            if(page != null && page.ViewFilter != null)
            LoadEntries(page.ViewFilter.PageSize, page.ViewFilter.CurrentPageIndex, false);
            else
            LoadEntries(20, 50, false);
        }
        /// <summary>
        /// Without Refresh, an existing model is kept as is. With Refresh, the same model is reused
        /// and the record is flagged to reload before its list is read. Page size is set only on a
        /// change and also becomes the default size. For example, with Refresh false and no model
        /// yet, a new model gets size 20 and index 50, takes the mode's source, and Reload fills
        /// it.
        /// </summary>
        public void LoadEntries(int pageSize, int currentPageIndex, Boolean Refresh)
        {
            if (!Refresh && entries != null) return;
            if (entries == null)
                entries = new NoteTreeModel();
            if (entries.PageSize != pageSize)
            {
                entries.PageSize = pageSize;
                entries.DefaultPageSize = pageSize;
            }
            if (entries.CurrentPageIndex != currentPageIndex)
                entries.CurrentPageIndex = currentPageIndex;
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					((CategoryLegacyRecord)Entity).EntriesLoaded = false;
				entries.LegacySource = ((CategoryLegacyRecord)Entity).Entries;
			}
			else
			{
				if (Refresh)
					((CategoryRecord)Entity).ReloadEntries = true;
				entries.EntitySource = ((CategoryRecord)Entity).Entries;
			}
			entries.Reload();
        }
		/// <summary>
		/// Uses the same paging defaults as LoadEntries.
		/// </summary>
		public IAsyncResult BeginLoadEntries(Dispatcher dispatcher, AsyncCallback callback, Object state)
		{
			if (page != null && page.ViewFilter != null)
				return BeginLoadEntries(page.ViewFilter.PageSize, page.ViewFilter.CurrentPageIndex, false, dispatcher, callback, state);
			else
				return BeginLoadEntries(20, 50, false, dispatcher, callback, state);
		}
        /// <summary>
        /// If a model is cached and Refresh is false, the callback runs at once with a completed
        /// result, and null is returned. A null result therefore does not mean that work is
        /// pending. Otherwise the body runs on the thread pool through delegate BeginInvoke. The
        /// completion callback ends the call, sends any failure to the dispatcher, and otherwise
        /// finishes through EndLoadEntries on callbackDispatcher.
        /// </summary>
        public IAsyncResult BeginLoadEntries(int pageSize, int currentPageIndex, Boolean Refresh, Dispatcher dispatcher, AsyncCallback callback, Object state)
        {
            if (!Refresh && entries != null)
            {
                if (callback != null)
                {
                    var completed = new CompletedAsyncResult();
                    completed.AsyncState = state;
                    callback(completed);
                }
                return null;
            }
            callbackDispatcher = dispatcher;
            // Captured by both lambdas. The worker sets it when it finishes early, so the
            // completion callback does not run EndLoadEntries a second time.
            Boolean endedEarly = false;
            return new Action(() =>
            {
                // The flag is cleared before the lock is taken and checked inside it. It is
                // therefore true only if an EndLoadEntries call finished while this worker waited
                // for the lock; in that case the worker completes at once without rebuilding the
                // model.
                entriesLoadCompleted = false;
                lock (this)
                {
                    if (entriesLoadCompleted)
                    {
                        var completed = new CompletedAsyncResult();
                        completed.AsyncState = state;
                        endedEarly = true;
                        EndLoadEntries(completed, callback);
                        return;
                    }
                    // The model is created on the dispatcher thread and waited for. Its paging and
                    // source are then set on the worker thread inside the lock.
                    dispatcher.Invoke(new Action(() =>
                    {
                        entries = new NoteTreeModel();
                    }));
                    if (entries.PageSize != pageSize)
                    {
                        entries.PageSize = pageSize;
                        entries.DefaultPageSize = pageSize;
                    }
                    if (entries.CurrentPageIndex != currentPageIndex)
                        entries.CurrentPageIndex = currentPageIndex;
					if (!FileSystemSyncView.IsInitialized)
					{
						if (Refresh)
							((CategoryLegacyRecord)Entity).EntriesLoaded = false;
						entries.LegacySource = ((CategoryLegacyRecord)Entity).Entries;
					}
					else
					{
						if (Refresh)
							((CategoryRecord)Entity).ReloadEntries = true;
						entries.EntitySource = ((CategoryRecord)Entity).Entries;
					}
				}
            }).BeginInvoke(new AsyncCallback((ar) =>
                {
                    try
                    {
                        ((Action)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate).EndInvoke(ar);
                    }
                    catch (Exception error)
                    {
                        // The failure is raised on the dispatcher thread and no reload follows.
                        dispatcher.BeginInvoke(new Action(() => { throw new InvalidOperationException(error.Message, error); }));
                        return;
                    }
                    if (!endedEarly) EndLoadEntries(ar, callback);
                }), state);
        }
        /// <summary>
        /// Marks the load as finished, then calls itself again synchronously on callbackDispatcher
        /// when needed. On that thread it reloads the model and then runs the callback. A preceding
        /// Begin call must have set callbackDispatcher and created the model.
        /// </summary>
        public void EndLoadEntries(IAsyncResult result, AsyncCallback callback)
        {
            entriesLoadCompleted = true;
            if (!callbackDispatcher.CheckAccess())
            {
                callbackDispatcher.Invoke(new AsyncInvoker(EndLoadEntries), result, callback);
            }
            else
            {
                entries.Reload();
                if (callback != null) callback(result);
            }
        }
        Boolean entriesLoadCompleted = false;
		/// <summary>
		/// Works like Entries, but for the folder-entry view.
		/// </summary>
		public EntryQueryView FolderEntries
		{
			get
			{
				if (folderEntries == null)
					LoadFolderEntries();
				return folderEntries;
			}
			set
			{
				if (value == null)
					folderEntries = null;
			}
		}
		/// <summary>
		/// Uses the same paging defaults as LoadEntries.
		/// </summary>
		public void LoadFolderEntries()
		{
			if (page != null && page.ViewFilter != null)
				LoadFolderEntries(page.ViewFilter.PageSize, page.ViewFilter.CurrentPageIndex, false);
			else
				LoadFolderEntries(20, 50, false);
		}
		/// <summary>
		/// The folder counterpart of LoadEntries, using the record's FolderEntries list and its own
		/// reload flags.
		/// </summary>
		public void LoadFolderEntries(int pageSize, int currentPageIndex, Boolean Refresh)
		{
			if (!Refresh && folderEntries != null) return;
			if (folderEntries == null)
				folderEntries = new EntryQueryView();
			if (folderEntries.PageSize != pageSize)
			{
				folderEntries.PageSize = pageSize;
				folderEntries.DefaultPageSize = pageSize;
			}
			if (folderEntries.CurrentPageIndex != currentPageIndex)
				folderEntries.CurrentPageIndex = currentPageIndex;
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					((CategoryLegacyRecord)Entity).FolderEntriesLoaded = false;
				folderEntries.LegacySource = ((CategoryLegacyRecord)Entity).FolderEntries;
			}
			else
			{
				if (Refresh)
					((CategoryRecord)Entity).ReloadFolderEntries = true;
				folderEntries.EntitySource = ((CategoryRecord)Entity).FolderEntries;
			}
			folderEntries.Reload();
		}
		public IAsyncResult BeginLoadFolderEntries(Dispatcher dispatcher, AsyncCallback callback, Object state)
		{
			if (page != null && page.ViewFilter != null)
				return BeginLoadFolderEntries(page.ViewFilter.PageSize, page.ViewFilter.CurrentPageIndex, false, dispatcher, callback, state);
			else
				return BeginLoadFolderEntries(20, 50, false, dispatcher, callback, state);
		}
		/// <summary>
		/// The folder counterpart of BeginLoadEntries: the same fast path, lock and flag check,
		/// with the view created on the dispatcher and completion through EndLoadFolderEntries.
		/// </summary>
		public IAsyncResult BeginLoadFolderEntries(int pageSize, int currentPageIndex, Boolean Refresh, Dispatcher dispatcher, AsyncCallback callback, Object state)
		{
			if (!Refresh && folderEntries != null)
			{
				if (callback != null)
				{
					var completed = new CompletedAsyncResult();
					completed.AsyncState = state;
					callback(completed);
				}
				return null;
			}
			callbackDispatcher = dispatcher;
			Boolean endedEarly = false;
			return new Action(() =>
			{
				folderEntriesLoadCompleted = false;
				lock (this)
				{
					if (folderEntriesLoadCompleted)
					{
						var completed = new CompletedAsyncResult();
						completed.AsyncState = state;
						endedEarly = true;
						EndLoadFolderEntries(completed, callback);
						return;
					}
					dispatcher.Invoke(new Action(() =>
					{
						folderEntries = new EntryQueryView();
					}));
					if (folderEntries.PageSize != pageSize)
					{
						folderEntries.PageSize = pageSize;
						folderEntries.DefaultPageSize = pageSize;
					}
					if (folderEntries.CurrentPageIndex != currentPageIndex)
						folderEntries.CurrentPageIndex = currentPageIndex;
					if (!FileSystemSyncView.IsInitialized)
					{
						if (Refresh)
							((CategoryLegacyRecord)Entity).FolderEntriesLoaded = false;
						folderEntries.LegacySource = ((CategoryLegacyRecord)Entity).FolderEntries;
					}
					else
					{
						if (Refresh)
							((CategoryRecord)Entity).ReloadFolderEntries = true;
						folderEntries.EntitySource = ((CategoryRecord)Entity).FolderEntries;
					}
				}
			}).BeginInvoke(new AsyncCallback((ar) =>
			{
				try
				{
					((Action)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate).EndInvoke(ar);
				}
				catch (Exception error)
				{
					// The failure is raised on the dispatcher thread and no reload follows.
					dispatcher.BeginInvoke(new Action(() => { throw new InvalidOperationException(error.Message, error); }));
					return;
				}
				if (!endedEarly) EndLoadFolderEntries(ar, callback);
			}), state);
		}
		/// <summary>
		/// The folder counterpart of EndLoadEntries, with the same marshalling to
		/// callbackDispatcher.
		/// </summary>
		public void EndLoadFolderEntries(IAsyncResult result, AsyncCallback callback)
		{
			folderEntriesLoadCompleted = true;
			if (!callbackDispatcher.CheckAccess())
			{
				callbackDispatcher.Invoke(new AsyncInvoker(EndLoadFolderEntries), result, callback);
			}
			else
			{
				folderEntries.Reload();
				if (callback != null) callback(result);
			}
		}
		Boolean folderEntriesLoadCompleted = false;
		EntryQueryView folderEntries = null;
		protected IDocumentEntity[] AdditionalAncestors
		{
			get
			{
				return null;
			}
		}
		/// <summary>
		/// Always returns true.
		/// </summary>
		public Boolean IsReadOnly2
		{
			get
			{
				return true;
			}
		}
        /// <summary>
        /// Entries come first, then folder entries. Reading either property loads it synchronously
        /// if it is not cached, so this can trigger two loads.
        /// </summary>
        public IDocumentEntity[] Siblings
        {
			get
			{
				IPagedDocument[] documents = new IPagedDocument[] { Entries, FolderEntries };
                List<IDocumentEntity> siblings = new List<IDocumentEntity>();
                foreach (IPagedDocument document in documents) siblings.AddRange(document.GetDocuments());
                return siblings.ToArray();
            }
        }
        /// <summary>
        /// Flags the record, so children whose cached Parent is this item find it again on their
        /// next Parent read.
        /// </summary>
        public void Commit()
        {
            Entity.NeedsRefresh = true;
        }
		private PageHost[] filters = null;
		public PageHost[] Filters
		{
			get
			{
				// Two hosts are built once and cached. Their Identifier strings match the
				// filterName cases used by Select and the other lookup methods. ViewFactory is
				// used when it is set. Assigning null to Filters rebuilds them on the next read.
				if (filters == null)
				{
					List<PageHost> list = new List<PageHost>();
					PageHost host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
					host.Kind = RecordKind.Value11;
					host.DefaultKind = RecordKind.Value11;
					host.Identifier = "EntryCategorys";
					host.IsSelected = false;
					list.Add(host);
					host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
					host.Kind = RecordKind.Value47;
					host.DefaultKind = RecordKind.Value47;
					host.Identifier = "FolderEntrys";
					host.IsSelected = false;
					list.Add(host);
					filters = list.ToArray();
				}
				return filters;
			}
			set
			{
				if (value == null)
					filters = null;
			}
		}
		/// <summary>
		/// The filter name picks a collection, and the load runs between BeginUpdate and EndUpdate
		/// on the page's ViewFilter. Refresh drops the cache first, so a new model is built and the
		/// record is flagged to reload. host.PageSize is read before the null check, so host must
		/// be non-null. An unknown name returns an empty array without touching the update.
		/// </summary>
		public IDocumentEntity[] Select(PageHost host, String filterName, Boolean Refresh)
		{
			switch (filterName)
			{
				case "EntryCategorys":
					if (page != null) page.ViewFilter.BeginUpdate();
					if (Refresh) entries = null;
					LoadEntries(host.PageSize, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.PagedSource = Entries;
					IDocumentEntity[] categoryItems = Entries.GetDocuments();
					if (page != null) page.ViewFilter.EndUpdate();
					return categoryItems;
				case "FolderEntrys":
					if (page != null) page.ViewFilter.BeginUpdate();
					if (Refresh) folderEntries = null;
					LoadFolderEntries(host.PageSize, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.PagedSource = FolderEntries;
					IDocumentEntity[] folderItems = FolderEntries.GetDocuments();
					if (page != null) page.ViewFilter.EndUpdate();
					return folderItems;
			}
			return new IDocumentEntity[0];
		}
		/// <summary>
		/// Opens the update and starts the async load, leaving EndUpdate to Collect. An unknown
		/// name returns null, and so does the cached fast path.
		/// </summary>
		public IAsyncResult BeginSelect(PageHost host, String filterName, Boolean Refresh, Dispatcher dispatcher, AsyncCallback callback, Object state)
		{
			switch (filterName)
			{
				case "EntryCategorys":
					if (page != null) page.ViewFilter.BeginUpdate();
					if (Refresh) entries = null;
					return BeginLoadEntries(host.PageSize, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "FolderEntrys":
					if (page != null) page.ViewFilter.BeginUpdate();
					if (Refresh) folderEntries = null;
					return BeginLoadFolderEntries(host.PageSize, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			}
			return null;
		}
		/// <summary>
		/// Closes the update that BeginSelect opened. Reading Entries or FolderEntries loads
		/// synchronously if the async load has not yet created the model.
		/// </summary>
		public IDocumentEntity[] Collect(PageHost host, String filterName, Boolean Refresh)
		{
			switch (filterName)
			{
				case "EntryCategorys":
					if (host != null)
						host.PagedSource = Entries;
					IDocumentEntity[] categoryItems = Entries.GetDocuments();
					if (page != null) page.ViewFilter.EndUpdate();
					return categoryItems;
				case "FolderEntrys":
					if (host != null)
						host.PagedSource = FolderEntries;
					IDocumentEntity[] folderItems = FolderEntries.GetDocuments();
					if (page != null) page.ViewFilter.EndUpdate();
					return folderItems;
			}
			return new IDocumentEntity[0];
		}
		/// <summary>
		/// Works like Select, but returns every page through GetAllPages instead of the current
		/// documents.
		/// </summary>
		public IPageSource[] Search(PageHost host, String filterName, Boolean Refresh)
		{
			switch (filterName)
			{
				case "EntryCategorys":
					if (page != null) page.ViewFilter.BeginUpdate();
					if (Refresh) entries = null;
					LoadEntries(host.PageSize, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.PagedSource = Entries;
					IPageSource[] categoryItems = Entries.GetAllPages();
					if (page != null) page.ViewFilter.EndUpdate();
					return categoryItems;
				case "FolderEntrys":
					if (page != null) page.ViewFilter.BeginUpdate();
					if (Refresh) folderEntries = null;
					LoadFolderEntries(host.PageSize, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.PagedSource = FolderEntries;
					IPageSource[] folderItems = FolderEntries.GetAllPages();
					if (page != null) page.ViewFilter.EndUpdate();
					return folderItems;
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// Works like BeginSelect, and is meant to be paired with Lookup.
		/// </summary>
		public IAsyncResult BeginSearch(PageHost host, String filterName, Boolean Refresh, Dispatcher dispatcher, AsyncCallback callback, Object state)
		{
			switch (filterName)
			{
				case "EntryCategorys":
					if (page != null) page.ViewFilter.BeginUpdate();
					if (Refresh) entries = null;
					return BeginLoadEntries(host.PageSize, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "FolderEntrys":
					if (page != null) page.ViewFilter.BeginUpdate();
					if (Refresh) folderEntries = null;
					return BeginLoadFolderEntries(host.PageSize, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			}
			return null;
		}
		/// <summary>
		/// Closes the update that BeginSearch opened and returns all pages.
		/// </summary>
		public IPageSource[] Lookup(PageHost host, String filterName, Boolean Refresh)
		{
			switch (filterName)
			{
				case "EntryCategorys":
					if (host != null)
						host.PagedSource = Entries;
					IPageSource[] categoryItems = Entries.GetAllPages();
					if (page != null) page.ViewFilter.EndUpdate();
					return categoryItems;
				case "FolderEntrys":
					if (host != null)
						host.PagedSource = FolderEntries;
					IPageSource[] folderItems = FolderEntries.GetAllPages();
					if (page != null) page.ViewFilter.EndUpdate();
					return folderItems;
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// Works like Select, but returns only the loaded pages.
		/// </summary>
		public IPageSource[] Resolve(PageHost host, String filterName, Boolean Refresh)
		{
			switch (filterName)
			{
				case "EntryCategorys":
					if (page != null) page.ViewFilter.BeginUpdate();
					if (Refresh) entries = null;
					LoadEntries(host.PageSize, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.PagedSource = Entries;
					IPageSource[] categoryItems = Entries.GetLoadedPages();
					if (page != null) page.ViewFilter.EndUpdate();
					return categoryItems;
				case "FolderEntrys":
					if (page != null) page.ViewFilter.BeginUpdate();
					if (Refresh) folderEntries = null;
					LoadFolderEntries(host.PageSize, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.PagedSource = FolderEntries;
					IPageSource[] folderItems = FolderEntries.GetLoadedPages();
					if (page != null) page.ViewFilter.EndUpdate();
					return folderItems;
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// Works like BeginSelect, and is meant to be paired with Find.
		/// </summary>
		public IAsyncResult BeginResolve(PageHost host, String filterName, Boolean Refresh, Dispatcher dispatcher, AsyncCallback callback, Object state)
		{
			switch (filterName)
			{
				case "EntryCategorys":
					if (page != null) page.ViewFilter.BeginUpdate();
					if (Refresh) entries = null;
					return BeginLoadEntries(host.PageSize, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "FolderEntrys":
					if (page != null) page.ViewFilter.BeginUpdate();
					if (Refresh) folderEntries = null;
					return BeginLoadFolderEntries(host.PageSize, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			}
			return null;
		}
		/// <summary>
		/// Closes the update that BeginResolve opened and returns the loaded pages.
		/// </summary>
		public IPageSource[] Find(PageHost host, String filterName, Boolean Refresh)
		{
			switch (filterName)
			{
				case "EntryCategorys":
					if (host != null)
						host.PagedSource = Entries;
					IPageSource[] categoryItems = Entries.GetLoadedPages();
					if (page != null) page.ViewFilter.EndUpdate();
					return categoryItems;
				case "FolderEntrys":
					if (host != null)
						host.PagedSource = FolderEntries;
					IPageSource[] folderItems = FolderEntries.GetLoadedPages();
					if (page != null) page.ViewFilter.EndUpdate();
					return folderItems;
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// When CanUndo is true, the view shifts forward by one page size. The current items are
		/// then returned, or null if the shift reported no move. When CanUndo is false, moved stays
		/// true and an empty array comes back, not null. The foreach casts each item to
		/// FileSystemNode or FileListView11 and throws on any other type.
		/// </summary>
		public IPageSource[] FindByName(String filterName)
		{
			Boolean moved = true;
			switch (filterName)
			{
				case "EntryCategorys":
					List<IPageSource> items = new List<IPageSource>();
					if (Entries.CanUndo)
					{
						Entries.ShiftPages(Entries.PageSize, out moved);
						if (moved)
						{
							foreach (FileSystemNode node in Entries.CurrentItems)
							{
								IPageSource source = node;
								items.Add(source);
							}
						}
					}
					return moved ? items.ToArray() : null;
				case "FolderEntrys":
					items = new List<IPageSource>();
					if (FolderEntries.CanUndo)
					{
						FolderEntries.ShiftPages(FolderEntries.PageSize, out moved);
						if (moved)
						{
							foreach (FileListView11 view in FolderEntries.CurrentItems)
							{
								IPageSource source = view;
								items.Add(source);
							}
						}
					}
					return moved ? items.ToArray() : null;
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// Mirrors FindByName, but is gated on CanRedo and shifts backward. For example, a page
		/// size of 20 gives ShiftPages(-20).
		/// </summary>
		public IPageSource[] FindByPath(String filterName)
		{
			Boolean moved = true;
			switch (filterName)
			{
				case "EntryCategorys":
					List<IPageSource> items = new List<IPageSource>();
					if (Entries.CanRedo)
					{
						Entries.ShiftPages(-Entries.PageSize, out moved);
						if (moved)
						{
							foreach (FileSystemNode node in Entries.CurrentItems)
							{
								IPageSource source = node;
								items.Add(source);
							}
						}
					}
					return moved ? items.ToArray() : null;
				case "FolderEntrys":
					items = new List<IPageSource>();
					if (FolderEntries.CanRedo)
					{
						FolderEntries.ShiftPages(-FolderEntries.PageSize, out moved);
						if (moved)
						{
							foreach (FileListView11 view in FolderEntries.CurrentItems)
							{
								IPageSource source = view;
								items.Add(source);
							}
						}
					}
					return moved ? items.ToArray() : null;
			}
			return new IPageSource[0];
		}
	}
}
