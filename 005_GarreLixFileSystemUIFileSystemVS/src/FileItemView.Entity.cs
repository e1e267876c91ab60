using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The entity side of FileItemView that its other files read and its item views (EncryptedItem, FileEntry,
	/// FilterItem, ItemEntry) override: the record it wraps and how it is found again, the change notices,
	/// the relation caches, and the IDocumentEntity lookups over its relations, in the form of
	/// BeginResolve/Find (FileItemView.Finders.cs) and of the other item views (FileItemViewModel).
	/// </summary>
	public partial class FileItemView
	{
		#region Relation caches
		private BackupPageView fileIdsCache = null;
		private bool itemsLoadDone = false;
		private FileListView10 commentsLoader = null;
		private bool commentsLoadDone = false;
		private BackupPageView pagesLoader = null;
		private bool pagesLoadDone = false;
		private FileLinkList linksCache = null;
		private bool tagsLoadDone = false;
		private EntryQueryView statusesLoader = null;
		private bool statusesLoadDone = false;
		private FileNodeDataStream dataStreamsCache = null;
		private bool dataStreamsLoadDone = false;
		private FileNoteViewModel notesCache = null;
		private bool notesLoadDone = false;
		private FileQueryView applicationsCache = null;
		private bool applicationsLoadDone = false;
		private FileColumns browseablesCache = null;
		private bool browseablesLoadDone = false;
		private FileListView17 imagesCache = null;
		private bool imagesLoadDone = false;
		private FileListView9 mediaStreamsCache = null;
		private bool mediaStreamsLoadDone = false;
		private FileListView16 historiesLoader = null;
		private bool historiesLoadDone = false;
		/// <summary>
		/// The dispatcher the last asynchronous load was started for; every End method marshals to it.
		/// </summary>
		private Dispatcher dispatcher = null;
		private FileSystemDataSource currentPage = null;
		#endregion

		#region Record
		private IFileEntry currentItem = null;
		private bool clearing = false;
		private bool hasChanges = false;
		private WeakReference repositoryRef = null;
		private List<WeakReference> observers = new List<WeakReference>();
		private PropertyChangedEventHandler entityChanged = null;
		private DateSettingsView record2 = null;

		public FileItemView()
		{
			// One handler instance, so that the same delegate is taken off the old record.
			entityChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged);
		}

		public FileItemView(IFileEntry entity)
			: this()
		{
			DataContext = entity;
		}

		public string Identifier
		{
			get { return (string)GetValue(IdentifierProperty.DependencyProperty); }
		}

		public virtual string DisplayName
		{
			get { return DataContext == null ? string.Empty : DataContext.DisplayName; }
		}

		public override string ToString()
		{
			return DisplayName;
		}

		public bool IsHidden
		{
			get { return false; }
		}

		/// <summary>
		/// The setter discards its value, so the list instance never changes.
		/// </summary>
		public List<WeakReference> Observers
		{
			get { return observers; }
			set { }
		}

		public RecordBase Record
		{
			get { return DataContext as RecordBase; }
		}

		/// <summary>
		/// The page the item sits on; its ActiveFilter is the view that shows the page.
		/// </summary>
		public ShellItemsPanel page { get; set; }

		public IPagedDocument Document
		{
			get { return page == null ? null : page.ActiveFilter; }
		}

		public ContentMode ViewMode
		{
			get { return (ContentMode)GetValue(ViewModeProperty); }
			set { SetValue(ViewModeProperty, value); }
		}

		/// <summary>
		/// While set, the binders read through to the record, and find it again through Repository by EntryId
		/// when it was let go.
		/// </summary>
		public bool IsPinned { get; set; }

		/// <summary>
		/// The query the record was loaded from, held weakly so that the item does not keep it alive.
		/// </summary>
		public FileListView10.ColumnFilter Repository
		{
			get { return repositoryRef == null ? null : repositoryRef.Target as FileListView10.ColumnFilter; }
			set { repositoryRef = new WeakReference(value); }
		}

		/// <summary>
		/// The record's label, under which Repository finds it again; it follows the record's Label.
		/// </summary>
		public string EntryId { get; set; }

		/// <summary>
		/// Set by the binders and setters when they write to the record; loading or clearing a record resets
		/// it.
		/// </summary>
		public bool IsEntityChanged
		{
			get { return hasChanges; }
			set { hasChanges = value; }
		}

		/// <summary>
		/// The date binder over the record, made on first use.
		/// </summary>
		public DateSettingsView Record2
		{
			get
			{
				if (record2 == null)
					record2 = new DateSettingsView(this);
				return record2;
			}
		}

		/// <summary>
		/// A record that was let go is found again through Repository by EntryId; clearing turns that off
		/// while the values are reset. Assigning the same record does nothing; the handler always leaves the
		/// old record before the new one is taken.
		/// </summary>
		public virtual IFileEntry DataContext
		{
			get
			{
				if (currentItem == null && !clearing && Repository != null)
				{
					IFileEntry found = Repository?.FindRecord(EntryId);
					if (found != null)
						DataContext = found;
				}
				return currentItem;
			}
			set
			{
				if (value == currentItem)
					return;
				if (currentItem != null)
					currentItem.PropertyChanged -= entityChanged;
				currentItem = value;
				if (currentItem != null)
					currentItem.PropertyChanged += entityChanged;
				OnEntityChanged(currentItem);
			}
		}

		/// <summary>
		/// Copies the record's values into the dependency properties, or clears them for no record, on the
		/// item's dispatcher thread. A load or a clear is a clean state for this item; the flag shared by all
		/// of them is left as is because other items may have raised it.
		/// </summary>
		protected virtual void OnEntityChanged(IFileEntry value)
		{
			System.Threading.SendOrPostCallback apply;
			if (value != null)
			{
				apply = delegate(object v)
				{
					EntryId = value.Label;
					SetValue(CaptionProperty, value.Caption);
					SetValue(SizeProperty, value.Size);
					SetValue(IsReadOnlyProperty2, (bool?)value.IsReadOnly);
					SetValue(IsHidden2Property, value.IsHidden);
					SetValue(ModifiedDateProperty, value.ModifiedDate);
					SetValue(IsArchivedProperty, value.IsArchived);
				};
			}
			else
			{
				apply = delegate(object v)
				{
					// ClearValue runs the change callbacks, which read DataContext; clearing keeps that read
					// from finding the record again half way.
					clearing = true;
					ClearValue(CaptionProperty);
					ClearValue(SizeProperty);
					ClearValue(IsReadOnlyProperty2);
					ClearValue(IsHidden2Property);
					ClearValue(ModifiedDateProperty);
					ClearValue(IsArchivedProperty);
					clearing = false;
				};
			}
			if (!Dispatcher.CheckAccess())
				Dispatcher.Invoke(apply, DispatcherPriority.Background, new object[1]);
			else
				apply(null);
			hasChanges = false;
		}
		#endregion

		#region Change notices
		public virtual event PropertyChangingEventHandler PropertyChanging;
		public virtual event PropertyChangedEventHandler PropertyChanged;

		protected virtual void RaisePropertyChanging()
		{
			if (PropertyChanging != null)
				PropertyChanging(this, emptyChangingArgs);
		}

		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// A change the record raises while it is deferred was started by this item itself (a binder or
		/// setter writing to it), so it is only passed on, not copied back.
		/// </summary>
		private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			IFileEntry changed = sender as IFileEntry;
			if (((RecordBase)changed).IsDeferred)
			{
				if (PropertyChanged != null)
					PropertyChanged(sender, e);
				return;
			}
			ForwardPropertyChanged(changed, e);
		}

		/// <summary>
		/// Copies the one changed value when the dependency property holds another, then passes the notice on
		/// with the record as sender, on the item's dispatcher thread.
		/// </summary>
		protected virtual void ForwardPropertyChanged(IFileEntry entity, PropertyChangedEventArgs e)
		{
			System.Threading.SendOrPostCallback forward = delegate(object v)
			{
				switch (e.PropertyName)
				{
					case "Label":
						EntryId = entity.Label;
						break;
					case "Caption":
						if ((string)GetValue(CaptionProperty) != entity.Caption)
							SetValue(CaptionProperty, entity.Caption);
						break;
					case "Size":
						if ((long)GetValue(SizeProperty) != entity.Size)
							SetValue(SizeProperty, entity.Size);
						break;
					case "IsReadOnly":
						if ((bool?)GetValue(IsReadOnlyProperty2) != entity.IsReadOnly)
							SetValue(IsReadOnlyProperty2, (bool?)entity.IsReadOnly);
						break;
					case "IsHidden":
						if ((bool?)GetValue(IsHidden2Property) != entity.IsHidden)
							SetValue(IsHidden2Property, entity.IsHidden);
						break;
					case "ModifiedDate":
						if ((DateTime?)GetValue(ModifiedDateProperty) != entity.ModifiedDate)
							SetValue(ModifiedDateProperty, entity.ModifiedDate);
						break;
					case "IsArchived":
						if ((bool?)GetValue(IsArchivedProperty) != entity.IsArchived)
							SetValue(IsArchivedProperty, entity.IsArchived);
						break;
				}
				if (PropertyChanged != null)
					PropertyChanged(entity, e);
			};
			if (!Dispatcher.CheckAccess())
				Dispatcher.Invoke(forward, DispatcherPriority.Background, new object[1]);
			else
				forward(null);
		}

		/// <summary>
		/// Run by the page around a load of the item's values; the base item has nothing to prepare.
		/// </summary>
		public virtual void BeginLoad()
		{
		}

		public virtual void EndLoad()
		{
		}
		#endregion

		#region Relations
		/// <summary>
		/// Override hook: the documents Children lists after the current page. Null means none.
		/// </summary>
		protected virtual IDocumentEntity[] AdditionalItems
		{
			get { return null; }
		}

		public virtual bool IsReadOnly2
		{
			get { return true; }
		}

		/// <summary>
		/// The documents of every relation, in the order of Filters; reading them loads the ones not built
		/// yet. The relations that are off while FileSystemSyncView is initialized are left out then.
		/// </summary>
		public virtual IDocumentEntity[] Siblings
		{
			get
			{
				var sources = new List<IPagedDocument> { FileIds, Pages, Links, DataStreams, Notes };
				if (!FileSystemSyncView.IsInitialized)
					sources.AddRange(new IPagedDocument[] { Applications, Browseables, Images, MediaStreams, Histories });
				sources.Add(Backups);
				sources.Add(Entries);
				var siblings = new List<IDocumentEntity>();
				foreach (var source in sources)
					siblings.AddRange(source.GetDocuments());
				return siblings.ToArray();
			}
		}

		private PageHost[] filters = null;

		/// <summary>
		/// One host per relation, built once. The captions are the names Select, Search, Resolve and their
		/// Begin and lookup forms switch on. Only null is taken, and it has the hosts built again.
		/// </summary>
		public virtual PageHost[] Filters
		{
			get
			{
				if (filters == null)
				{
					var hosts = new List<PageHost>();
					AddFilter(hosts, RecordKind.Value14, "FileBackup_FileIDs");
					AddFilter(hosts, RecordKind.Value14, "FileBackup_SavedFileIDs");
					AddFilter(hosts, RecordKind.Value34, "FileLinks");
					AddFilter(hosts, RecordKind.Value39, "FileNodeDataStreams");
					AddFilter(hosts, RecordKind.Value40, "FileNotes");
					if (!FileSystemSyncView.IsInitialized)
					{
						AddFilter(hosts, RecordKind.Value12, "FileApplications");
						AddFilter(hosts, RecordKind.Value17, "FileBrowseables");
						AddFilter(hosts, RecordKind.Value30, "FileImages");
						AddFilter(hosts, RecordKind.Value35, "FileMediaStreams");
						AddFilter(hosts, RecordKind.Value36, "FileMessages");
					}
					AddFilter(hosts, RecordKind.Value66, "Backups");
					AddFilter(hosts, RecordKind.Value75, "Entries");
					filters = hosts.ToArray();
				}
				return filters;
			}
			set
			{
				if (value == null)
					filters = null;
			}
		}

		private static void AddFilter(List<PageHost> hosts, RecordKind kind, string caption)
		{
			var host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
			host.Kind = kind;
			host.TargetKind = kind;
			host.Caption = caption;
			host.IsRequired = false;
			hosts.Add(host);
		}

		/// <summary>
		/// The relation under its name, made the host's active source; null for an unknown name and for the
		/// relations that are off while FileSystemSyncView is initialized.
		/// </summary>
		private IPagedDocument OpenRelation(PageHost host, string relationName)
		{
			IPagedDocument source;
			switch (relationName)
			{
				case "FileBackup_FileIDs": source = FileIds; break;
				case "FileBackup_SavedFileIDs": source = Pages; break;
				case "FileLinks": source = Links; break;
				case "FileNodeDataStreams": source = DataStreams; break;
				case "FileNotes": source = Notes; break;
				case "FileApplications": source = FileSystemSyncView.IsInitialized ? null : Applications; break;
				case "FileBrowseables": source = FileSystemSyncView.IsInitialized ? null : Browseables; break;
				case "FileImages": source = FileSystemSyncView.IsInitialized ? null : Images; break;
				case "FileMediaStreams": source = FileSystemSyncView.IsInitialized ? null : MediaStreams; break;
				case "FileMessages": source = FileSystemSyncView.IsInitialized ? null : Histories; break;
				case "Backups": source = Backups; break;
				case "Entries": source = Entries; break;
				default: source = null; break;
			}
			if (source != null && host != null)
				host.ActiveSource = source;
			return source;
		}

		private static bool IsKnownRelation(string relationName)
		{
			switch (relationName)
			{
				case "FileBackup_FileIDs": case "FileBackup_SavedFileIDs": case "FileLinks": case "FileNodeDataStreams":
				case "FileNotes": case "FileApplications": case "FileBrowseables": case "FileImages":
				case "FileMediaStreams": case "FileMessages": case "Backups": case "Entries":
					return true;
			}
			return false;
		}

		/// <summary>
		/// The idle notice that answers the busy notice of a load; Backups and Entries send neither.
		/// </summary>
		private void NotifyLoaded(string relationName)
		{
			if (relationName != "Backups" && relationName != "Entries" && null != page)
				page.ActiveFilter.NotifyIdle();
		}

		/// <summary>
		/// Loads the relation now, with the host's paging, as BeginResolve starts it: the busy notice, the
		/// cache dropped on Refresh, then the load. Unknown and switched-off relations load nothing.
		/// </summary>
		private void LoadRelation(PageHost host, string relationName, bool Refresh)
		{
			if (!IsKnownRelation(relationName))
				return;
			bool off = FileSystemSyncView.IsInitialized;
			switch (relationName)
			{
				case "FileApplications": case "FileBrowseables": case "FileImages": case "FileMediaStreams": case "FileMessages":
					if (off) return;
					break;
			}
			if (relationName != "Backups" && relationName != "Entries" && null != page)
				page.ActiveFilter.NotifyBusy();
			switch (relationName)
			{
				case "FileBackup_FileIDs": if (Refresh) fileIdsCache = null; LoadItems(host.VisiblePageCount, host.CurrentPageIndex, Refresh); break;
				case "FileBackup_SavedFileIDs": if (Refresh) pagesLoader = null; LoadPages(host.VisiblePageCount, host.CurrentPageIndex, Refresh); break;
				case "FileLinks": if (Refresh) linksCache = null; LoadTags(host.VisiblePageCount, host.CurrentPageIndex, Refresh); break;
				case "FileNodeDataStreams": if (Refresh) dataStreamsCache = null; LoadLogs(host.VisiblePageCount, host.CurrentPageIndex, Refresh); break;
				case "FileNotes": if (Refresh) notesCache = null; LoadNotes(host.VisiblePageCount, host.CurrentPageIndex, Refresh); break;
				case "FileApplications": if (Refresh) applicationsCache = null; LoadApplications(host.VisiblePageCount, host.CurrentPageIndex, Refresh); break;
				case "FileBrowseables": if (Refresh) browseablesCache = null; LoadBrowseables(host.VisiblePageCount, host.CurrentPageIndex, Refresh); break;
				case "FileImages": if (Refresh) imagesCache = null; LoadImages(host.VisiblePageCount, host.CurrentPageIndex, Refresh); break;
				case "FileMediaStreams": if (Refresh) mediaStreamsCache = null; LoadMediaStreams(host.VisiblePageCount, host.CurrentPageIndex, Refresh); break;
				case "FileMessages": if (Refresh) historiesLoader = null; LoadHistories(host.VisiblePageCount, host.CurrentPageIndex, Refresh); break;
				case "Backups": if (Refresh) Backups = null; LoadComments(host.VisiblePageCount, host.CurrentPageIndex, Refresh); break;
				case "Entries": if (Refresh) Entries = null; LoadStatuses(host.VisiblePageCount, host.CurrentPageIndex, Refresh); break;
			}
		}

		/// <summary>
		/// Loads the relation and returns its documents. Unknown names give an empty array, the relations
		/// that are off while FileSystemSyncView is initialized give null.
		/// </summary>
		public virtual IDocumentEntity[] Select(PageHost host, string relationName, bool Refresh)
		{
			LoadRelation(host, relationName, Refresh);
			return Collect(host, relationName, Refresh);
		}

		/// <summary>
		/// Starts the load as BeginResolve does; Collect reads the result and sends the idle notice.
		/// </summary>
		public virtual IAsyncResult BeginSelect(PageHost host, string relationName, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			return BeginResolve(host, relationName, Refresh, dispatcher, callback, state);
		}

		/// <summary>
		/// Second half of BeginSelect: the documents of the relation as loaded (its getter loads it when
		/// nothing is cached), and the idle notice.
		/// </summary>
		public virtual IDocumentEntity[] Collect(PageHost host, string relationName, bool Refresh)
		{
			IPagedDocument source = OpenRelation(host, relationName);
			if (source == null)
				return IsKnownRelation(relationName) ? null : new IDocumentEntity[0];
			IDocumentEntity[] documents = source.GetDocuments();
			NotifyLoaded(relationName);
			return documents;
		}

		/// <summary>
		/// Loads the relation and returns all its pages, where Select returns its documents.
		/// </summary>
		public virtual IPageSource[] Search(PageHost host, string relationName, bool Refresh)
		{
			LoadRelation(host, relationName, Refresh);
			return Lookup(host, relationName, Refresh);
		}

		public virtual IAsyncResult BeginSearch(PageHost host, string relationName, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			return BeginResolve(host, relationName, Refresh, dispatcher, callback, state);
		}

		/// <summary>
		/// Second half of BeginSearch: all pages of the relation as loaded, and the idle notice.
		/// </summary>
		public virtual IPageSource[] Lookup(PageHost host, string relationName, bool Refresh)
		{
			IPagedDocument source = OpenRelation(host, relationName);
			if (source == null)
				return IsKnownRelation(relationName) ? null : new IPageSource[0];
			IPageSource[] pages = source.GetAllPages();
			NotifyLoaded(relationName);
			return pages;
		}

		/// <summary>
		/// BeginResolve and Find in one call: loads the relation now and returns the pages Find returns.
		/// </summary>
		public virtual IPageSource[] Resolve(PageHost host, string relationName, bool Refresh)
		{
			LoadRelation(host, relationName, Refresh);
			return Find(host, relationName, Refresh);
		}
		#endregion
	}
}
