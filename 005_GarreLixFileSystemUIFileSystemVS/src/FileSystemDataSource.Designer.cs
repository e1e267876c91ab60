namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
	using System.Linq;
	using System.Windows;
	using System.Windows.Threading;
	using System.Threading;
    using System.ComponentModel;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	
	public partial class FileSystemDataSource : DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		
		void OnRecordPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 x = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18;
			if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)x).IsSynchronous)
			{
				if ((this.PropertyChanged != null))
				{
					this.PropertyChanged(sender, e);
				}
			}
			else
			{
				DispatchRecordPropertyChanged(x, e);
			}
		}
		
		protected void DispatchRecordPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 Item2, PropertyChangedEventArgs e)
		{
			System.Threading.SendOrPostCallback handler =
				delegate(object state){
					if (this.PropertyChanged != null)
					{
						this.PropertyChanged(Item2, e);
					}
				}
				;
			if (!this.Dispatcher.CheckAccess())
				this.Dispatcher.Invoke(handler, DispatcherPriority.Background, new object[1]);
			else
				handler(null);
		}

		public static FileSystemDataSource CreateNew()
		{
			return CreateNew(false);
		}

		public static FileSystemDataSource CreateNew(bool detached)
		{
			FileSystemDataSource item = null;
			if (!detached)
			{
				if (!FileSystemSyncView.IsInitialized)
					item = new FileSystemDataSource(new ActiveRecord());
				else
					item = new FileSystemDataSource(new ItemContainer());
				item.IsDirty = false;
				item.IsPinned = false;
			}
			else
			{
				item = new FileSystemDataSource();
			}
			if (item != null)
			{
				item.IsNewEntity = true;
			}
			return item;
		}

		public void BeginUpdate()
		{
		}

		public void EndUpdate()
		{
		}

		public FileSystemDataSource.ItemOptionsView Options
		{
			get { return options; }
			set { options = value; }
		}

		public FileSystemDataSource.StatsView Stats
		{
			get { return stats; }
			set { stats = value; }
		}

		public FileSystemDataSource.SortView Sorting
		{
			get { return sorting; }
			set { sorting = value; }
		}

		public string Title
		{
			get
			{
				DispatcherOperationCallback getter = delegate(object arg)
				{
					if (IsPinned)
					{
						if (itemData == null)
						{
							FileRecord18 record = entityStore?.LoadRecord(recordKey);
							if (record != null)
								Data = record;
						}
						if (itemData != null)
							return itemData.Title;
					}
					return (string)GetValue(TitleProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (string)getter(null);
			}
			set
			{
			}
		}

		public string Path
		{
			get
			{
				DispatcherOperationCallback getter = delegate(object arg)
				{
					if (IsPinned)
					{
						if (itemData == null)
						{
							FileRecord18 record = entityStore?.LoadRecord(recordKey);
							if (record != null)
								Data = record;
						}
						if (itemData != null)
							return itemData.Path;
					}
					return (string)GetValue(PathProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (string)getter(null);
			}
			set
			{
				SendOrPostCallback setter = delegate(object arg)
				{
					SetValue(PathProperty, value);
				};
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(setter, DispatcherPriority.Background, new object[] { value });
				else
					setter(value);
			}
		}

		public string Description
		{
			get
			{
				DispatcherOperationCallback getter = delegate(object arg)
				{
					if (IsPinned)
					{
						if (itemData == null)
						{
							FileRecord18 record = entityStore?.LoadRecord(recordKey);
							if (record != null)
								Data = record;
						}
						if (itemData != null)
							return itemData.Description;
					}
					return (string)GetValue(DescriptionProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (string)getter(null);
			}
			set
			{
				SendOrPostCallback setter = delegate(object arg)
				{
					SetValue(DescriptionProperty, value);
				};
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(setter, DispatcherPriority.Background, new object[] { value });
				else
					setter(value);
			}
		}

		public string DisplayName2
		{
			get
			{
				DispatcherOperationCallback getter = delegate(object arg)
				{
					if (IsPinned)
					{
						if (itemData == null)
						{
							FileRecord18 record = entityStore?.LoadRecord(recordKey);
							if (record != null)
								Data = record;
						}
						if (itemData != null)
							return itemData.DisplayName2;
					}
					return (string)GetValue(DisplayName2Property);
				};
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (string)getter(null);
			}
			set
			{
				SendOrPostCallback setter = delegate(object arg)
				{
					SetValue(DisplayName2Property, value);
				};
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(setter, DispatcherPriority.Background, new object[] { value });
				else
					setter(value);
			}
		}

		public bool? IsChecked
		{
			get
			{
				DispatcherOperationCallback getter = delegate(object arg)
				{
					if (IsPinned)
					{
						if (itemData == null)
						{
							FileRecord18 record = entityStore?.LoadRecord(recordKey);
							if (record != null)
								Data = record;
						}
						if (itemData != null)
							return itemData.IsChecked;
					}
					return (bool?)GetValue(IsCheckedProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (bool?)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (bool?)getter(null);
			}
			set
			{
			}
		}

		public long? Size
		{
			get
			{
				DispatcherOperationCallback getter = delegate(object arg)
				{
					if (IsPinned)
					{
						if (itemData == null)
						{
							FileRecord18 record = entityStore?.LoadRecord(recordKey);
							if (record != null)
								Data = record;
						}
						if (itemData != null)
							return itemData.Size;
					}
					return (long?)GetValue(SizeProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (long?)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (long?)getter(null);
			}
			set
			{
				SendOrPostCallback setter = delegate(object arg)
				{
					SetValue(SizeProperty, value);
				};
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(setter, DispatcherPriority.Background, new object[] { value });
				else
					setter(value);
			}
		}

		public long? CompressedSize
		{
			get
			{
				DispatcherOperationCallback getter = delegate(object arg)
				{
					if (IsPinned)
					{
						if (itemData == null)
						{
							FileRecord18 record = entityStore?.LoadRecord(recordKey);
							if (record != null)
								Data = record;
						}
						if (itemData != null)
							return itemData.CompressedSize;
					}
					return (long?)GetValue(CompressedSizeProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (long?)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (long?)getter(null);
			}
			set
			{
				SendOrPostCallback setter = delegate(object arg)
				{
					SetValue(CompressedSizeProperty, value);
				};
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(setter, DispatcherPriority.Background, new object[] { value });
				else
					setter(value);
			}
		}

		public bool IsVisible
		{
			get
			{
				DispatcherOperationCallback getter = delegate(object arg)
				{
					if (IsPinned)
					{
						if (itemData == null)
						{
							FileRecord18 record = entityStore?.LoadRecord(recordKey);
							if (record != null)
								Data = record;
						}
						if (itemData != null)
							return itemData.IsVisible;
					}
					return (bool)GetValue(IsVisibleProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (bool)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (bool)getter(null);
			}
			set
			{
			}
		}

		public DateTime? Modified
		{
			get
			{
				DispatcherOperationCallback getter = delegate(object arg)
				{
					if (IsPinned)
					{
						if (itemData == null)
						{
							FileRecord18 record = entityStore?.LoadRecord(recordKey);
							if (record != null)
								Data = record;
						}
						if (itemData != null)
							return NormalizeKind(itemData.Modified, true);
					}
					return (DateTime?)GetValue(ModifiedProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (DateTime?)this.Dispatcher.Invoke(getter, DispatcherPriority.Background, new object[1]);
				return (DateTime?)getter(null);
			}
			set
			{
			}
		}

		public int SortKey
		{
			get { return Sorting.SortKey; }
			set { Sorting.SetValue(FileSystemDataSource.SortView.SortKeyProperty, value); }
		}

		public bool? ArchiveProperty
		{
			get { return Options.Flag4; }
			set { Options.SetValue(FileSystemDataSource.ItemOptionsView.Flag4Property, value); }
		}

		public bool? CompressedProperty
		{
			get { return Options.Flag10; }
			set { Options.SetValue(FileSystemDataSource.ItemOptionsView.Flag10Property, value); }
		}

		public bool? DeviceProperty
		{
			get { return Options.Flag5; }
			set { Options.SetValue(FileSystemDataSource.ItemOptionsView.Flag5Property, value); }
		}

		public bool? Flag3
		{
			get { return Options.Flag3; }
			set { Options.SetValue(FileSystemDataSource.ItemOptionsView.Flag3Property, value); }
		}

		public bool? Flag13
		{
			get { return Options.Flag13; }
			set { Options.SetValue(FileSystemDataSource.ItemOptionsView.Flag13Property, value); }
		}

		public bool? Flag1
		{
			get { return Options.Flag1; }
			set { Options.SetValue(FileSystemDataSource.ItemOptionsView.Flag1Property, value); }
		}

		public bool? Flag6
		{
			get { return Options.Flag6; }
			set { Options.SetValue(FileSystemDataSource.ItemOptionsView.Flag6Property, value); }
		}

		public bool? Flag12
		{
			get { return Options.Flag12; }
			set { Options.SetValue(FileSystemDataSource.ItemOptionsView.Flag12Property, value); }
		}

		public bool? Flag11
		{
			get { return Options.Flag11; }
			set { Options.SetValue(FileSystemDataSource.ItemOptionsView.Flag11Property, value); }
		}

		public bool? IsReadOnly
		{
			get { return Options.IsReadOnly; }
			set { Options.SetValue(FileSystemDataSource.ItemOptionsView.IsReadOnlyProperty, value); }
		}

		public bool? Flag9
		{
			get { return Options.Flag9; }
			set { Options.SetValue(FileSystemDataSource.ItemOptionsView.Flag9Property, value); }
		}

		public bool? Flag8
		{
			get { return Options.Flag8; }
			set { Options.SetValue(FileSystemDataSource.ItemOptionsView.Flag8Property, value); }
		}

		public bool? Flag2
		{
			get { return Options.Flag2; }
			set { Options.SetValue(FileSystemDataSource.ItemOptionsView.Flag2Property, value); }
		}

		public bool? Flag7
		{
			get { return Options.Flag7; }
			set { Options.SetValue(FileSystemDataSource.ItemOptionsView.Flag7Property, value); }
		}

		public DateTime? CreationTime
		{
			get { return Stats.CreationTime; }
			set { Stats.SetValue(FileSystemDataSource.StatsView.CreationTimeProperty, value); }
		}

		public long? FileLength
		{
			get { return Stats.FileLength; }
			set { Stats.SetValue(FileSystemDataSource.StatsView.FileLengthProperty, value); }
		}

		public DateTime? LastAccessTime
		{
			get { return Stats.LastAccessTime; }
			set { Stats.SetValue(FileSystemDataSource.StatsView.LastAccessTimeProperty, value); }
		}

		public DateTime? LastWriteTime
		{
			get { return Stats.LastWriteTime; }
			set { Stats.SetValue(FileSystemDataSource.StatsView.LastWriteTimeProperty, value); }
		}

		private DateTime NormalizeKind(DateTime dt, bool frm)
		{
			if (frm)
				return dt.Kind == DateTimeKind.Utc ? dt : DateTime.SpecifyKind(dt, DateTimeKind.Utc);
			return dt.Kind == DateTimeKind.Unspecified ? dt : DateTime.SpecifyKind(dt, DateTimeKind.Unspecified);
		}

		private DateTime? NormalizeKind(DateTime? dt, bool frm)
		{
			if (!dt.HasValue)
				return dt;
			return NormalizeKind(dt.Value, frm);
		}

		public FileSystemDataSource Parent
		{
			get
			{
				if (parent != null && !((RecordBase)parent.Data).IsEnabled)
					return parent;
				if (Path == null)
					return null;
				parent = FileSystemSyncView.DataSources.FindStoreItem(Path);
				return parent;
			}
			set
			{
				if (!FileSystemSyncView.IsInitialized)
					(Data as ActiveRecord).Parent2 = value.Data as ActiveRecord;
				else
					(Data as ItemContainer).ContainingFolder = value.Data as ItemContainer;
				parent = value;
			}
		}

		public FileItem16 LinkedItem
		{
			get
			{
				if (linkedItem != null && !((RecordBase)linkedItem.Data).IsEnabled)
					return linkedItem;
				if (Description == null)
					return null;
				linkedItem = FileSystemSyncView.LinkedItems.FindStoreItem(Description);
				return linkedItem;
			}
			set
			{
				if (!FileSystemSyncView.IsInitialized)
					(Data as ActiveRecord).LinkedItem = value.Data as FolderRecord2;
				else
					(Data as ItemContainer).LinkedItem = value.Data as FileRecord21;
				linkedItem = value;
			}
		}

		public string GetFullPath(string separator)
		{
			string path = GetDisplayName(false);
			for (FileSystemDataSource item = Parent; item != null; item = item.Parent)
			{
				path = item.GetDisplayName(false) + separator + path;
			}
			return path;
		}

		public IDocumentEntity[] Children
		{
			get
			{
				IDocumentEntity[] items = new IDocumentEntity[2];
				items[0] = Parent;
				items[1] = LinkedItem;
				if (extraChildren == null || extraChildren.Length == 0)
					return items;
				return items.Union<IDocumentEntity>(extraChildren).ToArray();
			}
		}

		public void Save(RecordKind[] kinds = null)
		{
			if (kinds == null || kinds.Contains(RecordKind.Value16))
			{
				fileBackupStores = null;
				if (!FileSystemSyncView.IsInitialized)
					(Data as ActiveRecord).IsFileBackupStoresLoaded = false;
				else
					(Data as ItemContainer).IsFileBackupStoresModified = true;
			}
			if (kinds == null || kinds.Contains(RecordKind.Value26))
			{
				fileDataFeedAgents = null;
				if (!FileSystemSyncView.IsInitialized)
					(Data as ActiveRecord).IsFileDataFeedAgentsLoaded = false;
				else
					(Data as ItemContainer).IsFileDataFeedAgentsModified = true;
			}
			if (kinds == null || kinds.Contains(RecordKind.Value38))
			{
				fileNodes = null;
				if (!FileSystemSyncView.IsInitialized)
					(Data as ActiveRecord).IsFileNodesLoaded = false;
				else
					(Data as ItemContainer).IsFileNodesModified = true;
			}
			if (kinds == null || kinds.Contains(RecordKind.Value76))
			{
				extFileNodes = null;
				if (!FileSystemSyncView.IsInitialized)
					(Data as ActiveRecord).IsExtFileNodesLoaded = false;
				else
					(Data as ItemContainer).IsExtFileNodesModified = true;
			}
			if (kinds == null || kinds.Contains(RecordKind.Value46))
			{
				folders = null;
				if (!FileSystemSyncView.IsInitialized)
					(Data as ActiveRecord).IsFoldersLoaded = false;
				else
					(Data as ItemContainer).IsFoldersModified = true;
			}
			if (kinds == null || kinds.Contains(RecordKind.Value51))
			{
				folderLinks = null;
				if (!FileSystemSyncView.IsInitialized)
					(Data as ActiveRecord).IsFolderLinksLoaded = false;
				else
					(Data as ItemContainer).IsFolderLinksModified = true;
			}
			if (kinds == null || kinds.Contains(RecordKind.Value83))
			{
				noteList = null;
				if (!FileSystemSyncView.IsInitialized)
					(Data as ActiveRecord).EntriesChanged = true;
				else
					(Data as ItemContainer).EntriesChanged = true;
			}
			if (kinds == null || kinds.Contains(RecordKind.Value52))
			{
				folderNotes = null;
				if (!FileSystemSyncView.IsInitialized)
					(Data as ActiveRecord).IsFolderNotesLoaded = false;
				else
					(Data as ItemContainer).IsFolderNotesModified = true;
			}
		}

		public void Discard()
		{
			fileBackupStores = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(Data as ActiveRecord).IsFileBackupStoresLoaded = false;
				(Data as ActiveRecord).FileBackupStores.Clear();
			}
			else
				(Data as ItemContainer).FileBackupStores = null;
			fileDataFeedAgents = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(Data as ActiveRecord).IsFileDataFeedAgentsLoaded = false;
				(Data as ActiveRecord).FileDataFeedAgents.Clear();
			}
			else
				(Data as ItemContainer).FileDataFeedAgents = null;
			fileNodes = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(Data as ActiveRecord).IsFileNodesLoaded = false;
				(Data as ActiveRecord).FileNodes.Clear();
			}
			else
				(Data as ItemContainer).FileNodes = null;
			extFileNodes = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(Data as ActiveRecord).IsExtFileNodesLoaded = false;
				(Data as ActiveRecord).ExtFileNodes.Clear();
			}
			else
				(Data as ItemContainer).ExtFileNodes = null;
			folders = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(Data as ActiveRecord).IsFoldersLoaded = false;
				(Data as ActiveRecord).Folders.Clear();
			}
			else
				(Data as ItemContainer).Folders = null;
			folderLinks = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(Data as ActiveRecord).IsFolderLinksLoaded = false;
				(Data as ActiveRecord).FolderLinks.Clear();
			}
			else
				(Data as ItemContainer).FolderLinks = null;
			noteList = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(Data as ActiveRecord).EntriesChanged = true;
			}
			else
				(Data as ItemContainer).Entries = null;
			folderNotes = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(Data as ActiveRecord).IsFolderNotesLoaded = false;
				(Data as ActiveRecord).FolderNotes.Clear();
			}
			else
				(Data as ItemContainer).FolderNotes = null;
		}

		public FileBackupStoreView FileBackupStores
		{
			get
			{
				if (fileBackupStores == null)
					LoadFileBackupStores();
				return fileBackupStores;
			}
			set
			{
				if (value == null)
					fileBackupStores = null;
			}
		}

		public void LoadFileBackupStores()
		{
			if (page != null && page.Document != null)
				LoadFileBackupStores(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false);
			else
				LoadFileBackupStores(20, 50, false);
		}

		public void LoadFileBackupStores(int pageWindowSize, int pageIndex, bool Refresh)
		{
			if (!Refresh && fileBackupStores != null)
				return;
			if (fileBackupStores == null)
				fileBackupStores = new FileBackupStoreView();
			if (fileBackupStores.PageWindowSize != pageWindowSize)
			{
				fileBackupStores.PageWindowSize = pageWindowSize;
				fileBackupStores.PagesPerFetch = pageWindowSize;
			}
			if (fileBackupStores.CurrentPageIndex != pageIndex)
				fileBackupStores.CurrentPageIndex = pageIndex;
			if (!FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(Data as ActiveRecord).IsFileBackupStoresLoaded = false;
				fileBackupStores.FileItemSource = (Data as ActiveRecord).FileBackupStores;
			}
			else
			{
				if (Refresh)
					(Data as ItemContainer).IsFileBackupStoresModified = true;
				fileBackupStores.ItemSourceNodes = (Data as ItemContainer).FileBackupStores;
			}
			fileBackupStores.Reload();
		}
	}
}
