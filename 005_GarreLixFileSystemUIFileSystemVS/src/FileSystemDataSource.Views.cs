using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The two binders of the folder item that its designer names beside ItemOptionsView (Stats: the file's
	/// times and length, Sorting: its sort key), in ItemOptionsView's shape: each works on the owner's record
	/// (Data), mirrors the record's values into its dependency properties and back, and reads the record,
	/// loading it by the owner's key, while the owner's data is available.
	/// </summary>
	public partial class FileSystemDataSource
	{
		private ItemOptionsView options = null;
		private StatsView stats = null;
		private SortView sorting = null;

		public partial class StatsView : DependencyObject
		{
			private FileSystemDataSource owner = null;
			private PropertyChangedEventHandler _delChanged = null;
			private FileRecord18 itemData = null;

			public StatsView()
			{
				_delChanged = new PropertyChangedEventHandler(OnRecordPropertyChanged);
			}

			public StatsView(FileSystemDataSource dataSource) : this()
			{
				Owner = dataSource;
			}

			public FileSystemDataSource Owner
			{
				get { return owner; }
				set { owner = value; }
			}

			/// <summary>
			/// Only an ActiveRecord before the sync view is initialized, an ItemContainer after, is taken,
			/// as ItemOptionsView takes it.
			/// </summary>
			public FileRecord18 Data
			{
				get { return itemData; }
				set
				{
					if (value == itemData) return;
					if (itemData != null && (value == null || (FileSystemSyncView.IsInitialized ? value is ItemContainer : value is ActiveRecord))) itemData.PropertyChanged -= _delChanged;
					if (value == null) itemData = null;
					if (FileSystemSyncView.IsInitialized ? value is ItemContainer : value is ActiveRecord)
					{
						itemData = value;
						itemData.PropertyChanged += _delChanged;
						UpdateFromData(value);
					}
				}
			}

			public static readonly DependencyProperty CreationTimeProperty = DependencyProperty.Register("CreationTime", typeof(DateTime?), typeof(StatsView), new UIPropertyMetadata(null));
			public static readonly DependencyProperty FileLengthProperty = DependencyProperty.Register("FileLength", typeof(long?), typeof(StatsView), new UIPropertyMetadata(null));
			public static readonly DependencyProperty LastAccessTimeProperty = DependencyProperty.Register("LastAccessTime", typeof(DateTime?), typeof(StatsView), new UIPropertyMetadata(null));
			public static readonly DependencyProperty LastWriteTimeProperty = DependencyProperty.Register("LastWriteTime", typeof(DateTime?), typeof(StatsView), new UIPropertyMetadata(null));

			public DateTime? CreationTime { get { return (DateTime?)Read(CreationTimeProperty, d => d.CreationTime); } set { Write(CreationTimeProperty, value); } }
			public long? FileLength { get { return (long?)Read(FileLengthProperty, d => d.FileLength); } set { Write(FileLengthProperty, value); } }
			public DateTime? LastAccessTime { get { return (DateTime?)Read(LastAccessTimeProperty, d => d.LastAccessTime); } set { Write(LastAccessTimeProperty, value); } }
			public DateTime? LastWriteTime { get { return (DateTime?)Read(LastWriteTimeProperty, d => d.LastWriteTime); } set { Write(LastWriteTimeProperty, value); } }

			private void OnOwnerThread(Action action)
			{
				if (Dispatcher.CheckAccess()) action();
				else Dispatcher.Invoke(DispatcherPriority.Background, action);
			}

			/// <summary>
			/// The record's value while the owner's data is available (the record loaded by the owner's key
			/// when none is held), else the property's own.
			/// </summary>
			private object Read(DependencyProperty property, Func<FileRecord18, object> field)
			{
				object result = null;
				OnOwnerThread(() =>
				{
					if (Owner.IsDataAvailable && itemData == null)
					{
						FileRecord18 record = Owner.RecordSource?.FindRecord(Owner.RecordKey);
						if (record != null) Owner.Data = record;
					}
					result = Owner.IsDataAvailable && itemData != null ? field(itemData) : GetValue(property);
				});
				return result;
			}

			private void Write(DependencyProperty property, object value)
			{
				OnOwnerThread(() => SetValue(property, value));
			}

			protected void UpdateFromData(FileRecord18 value)
			{
				OnOwnerThread(() =>
				{
					SetValue(CreationTimeProperty, value.CreationTime);
					SetValue(FileLengthProperty, value.FileLength);
					SetValue(LastAccessTimeProperty, value.LastAccessTime);
					SetValue(LastWriteTimeProperty, value.LastWriteTime);
				});
			}

			private void OnRecordPropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				if (((RecordBase)sender).IsSyncing) return;
				OnOwnerThread(() =>
				{
					switch (e.PropertyName)
					{
						case "CreationTime": SetValue(CreationTimeProperty, itemData.CreationTime); break;
						case "FileLength": SetValue(FileLengthProperty, itemData.FileLength); break;
						case "LastAccessTime": SetValue(LastAccessTimeProperty, itemData.LastAccessTime); break;
						case "LastWriteTime": SetValue(LastWriteTimeProperty, itemData.LastWriteTime); break;
					}
				});
			}
		}

		public partial class SortView : DependencyObject
		{
			private FileSystemDataSource owner = null;
			private PropertyChangedEventHandler _delChanged = null;
			private FileRecord18 itemData = null;

			public SortView()
			{
				_delChanged = new PropertyChangedEventHandler(OnRecordPropertyChanged);
			}

			public SortView(FileSystemDataSource dataSource) : this()
			{
				Owner = dataSource;
			}

			public FileSystemDataSource Owner
			{
				get { return owner; }
				set { owner = value; }
			}

			public FileRecord18 Data
			{
				get { return itemData; }
				set
				{
					if (value == itemData) return;
					if (itemData != null && (value == null || (FileSystemSyncView.IsInitialized ? value is ItemContainer : value is ActiveRecord))) itemData.PropertyChanged -= _delChanged;
					if (value == null) itemData = null;
					if (FileSystemSyncView.IsInitialized ? value is ItemContainer : value is ActiveRecord)
					{
						itemData = value;
						itemData.PropertyChanged += _delChanged;
						OnOwnerThread(() => SetValue(SortKeyProperty, value.SortKey));
					}
				}
			}

			public static readonly DependencyProperty SortKeyProperty = DependencyProperty.Register("SortKey", typeof(int), typeof(SortView), new UIPropertyMetadata(0));

			/// <summary>
			/// The record's key while the owner's data is available (the record loaded by the owner's key when
			/// none is held), else the property's own.
			/// </summary>
			public int SortKey
			{
				get
				{
					int result = 0;
					OnOwnerThread(() =>
					{
						if (Owner.IsDataAvailable && itemData == null)
						{
							FileRecord18 record = Owner.RecordSource?.FindRecord(Owner.RecordKey);
							if (record != null) Owner.Data = record;
						}
						result = Owner.IsDataAvailable && itemData != null ? itemData.SortKey : (int)GetValue(SortKeyProperty);
					});
					return result;
				}
				set { OnOwnerThread(() => SetValue(SortKeyProperty, value)); }
			}

			private void OnOwnerThread(Action action)
			{
				if (Dispatcher.CheckAccess()) action();
				else Dispatcher.Invoke(DispatcherPriority.Background, action);
			}

			private void OnRecordPropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				if (((RecordBase)sender).IsSyncing || e.PropertyName != "SortKey") return;
				OnOwnerThread(() => SetValue(SortKeyProperty, itemData.SortKey));
			}
		}
	}
}
