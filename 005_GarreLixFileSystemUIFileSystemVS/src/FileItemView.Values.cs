using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The item's values that its pages (ShellItemsPanel) and binders read and no file held: the CLR
	/// properties of its dependency properties, in the shape of the family's items (FileEntryViewModel):
	/// while the item is pinned they read the record, else the property; the owner, read-only, hidden and
	/// checksum values are written to the record through the setters FileItemView.LoadContexts.cs holds (TextHolder,
	/// NullableFlagSetter, OptionalFlagSetter, LabelPropertySetter). Also the two flags a page's views choose
	/// items by, the hooks it calls as an item enters or leaves its list, and the shared and own change flags
	/// under the names the items give them.
	/// </summary>
	public partial class FileItemView
	{
		private sealed partial class TextHolder
		{
			public FileItemView Owner;
			public string value;
		}

		/// <summary>
		/// Set by every item when a value is edited and left as is when a record is loaded or cleared: the flag
		/// the setters raise as suppressNotifications.
		/// </summary>
		public static bool IsDirty2
		{
			get { return suppressNotifications; }
			set { suppressNotifications = value; }
		}

		/// <summary>
		/// The item's own change flag, which its setters raise and its binders clear after a load.
		/// </summary>
		public bool IsModified
		{
			get { return hasChanges; }
			set { hasChanges = value; }
		}

		/// <summary>
		/// The item views' (EncryptedItem, FilterItem, ItemEntry, FileEntry4, DirectoryItem, RemoteItem ...)
		/// names for what the item holds: the read-through flag (IsPinned), the own change flag, which their
		/// setters raise and OnEntityChanged clears, and the query the record is found again through
		/// (Repository).
		/// </summary>
		public bool IsEditable
		{
			get { return IsPinned; }
			set { IsPinned = value; }
		}

		public bool IsInitializing
		{
			get { return hasChanges; }
			set { hasChanges = value; }
		}

		public FileListView10.ColumnFilter ParentContextRef
		{
			get { return Repository; }
			set { Repository = value; }
		}

		/// <summary>
		/// The item's stored flag, as the family's other items hold it (FileEntry3, FileEntryModel): the
		/// record's IsHidden; with no record it reads true and drops writes. A new record's item starts
		/// with it cleared.
		/// </summary>
		public bool IsVisible
		{
			get { return Record == null || Record.IsHidden; }
			set { if (Record != null) Record.IsHidden = value; }
		}

		/// <summary>
		/// The stored flag under the name the lists (FileSystemVShellView, FileListControl2) commit their
		/// items by: an item not yet persisted is inserted on commit and then marked persisted.
		/// </summary>
		public bool IsPersisted
		{
			get { return IsVisible; }
			set { IsVisible = value; }
		}

		/// <summary>
		/// The flags a page's views choose the item by: its stored flag and pinned to live data.
		/// </summary>
		public bool IsPrimary
		{
			get { return IsVisible; }
		}

		public bool IsShared
		{
			get { return IsPinned; }
		}

		/// <summary>
		/// An item leaving its page's list lets its record go (the record is found again by EntryId when
		/// read); one entering a view takes it back.
		/// </summary>
		public void OnDetached()
		{
			DataContext = null;
		}

		public void OnAttached()
		{
			if (DataContext == null && Repository != null)
				DataContext = Repository.FindRecord(EntryId);
		}

		/// <summary>
		/// Copies the record's values into the properties again.
		/// </summary>
		public void Refresh()
		{
			OnEntityChanged(DataContext);
		}

		private object ReadValue(DependencyProperty property, Func<IFileEntry, object> field)
		{
			DispatcherOperationCallback read = v =>
			{
				IFileEntry record = IsPinned ? DataContext : null;
				return record != null && field != null ? field(record) : GetValue(property);
			};
			if (!Dispatcher.CheckAccess())
				return Dispatcher.Invoke(DispatcherPriority.Background, read, null);
			return read(null);
		}

		private void WriteValue(DependencyProperty property, object value)
		{
			SendOrPostCallback write = v => SetValue(property, value);
			if (!Dispatcher.CheckAccess())
				Dispatcher.Invoke(DispatcherPriority.Background, write, null);
			else
				write(null);
		}

		/// <summary>
		/// Runs a record setter of FileItemView.LoadContexts.cs on the item's thread, when there is a record.
		/// </summary>
		private void WriteRecord(SendOrPostCallback setter)
		{
			if (currentItem == null) return;
			if (!Dispatcher.CheckAccess())
				Dispatcher.Invoke(DispatcherPriority.Background, setter, null);
			else
				setter(null);
		}

		public string Caption
		{
			get { return (string)ReadValue(CaptionProperty, d => d.Caption); }
			set { WriteValue(CaptionProperty, value); }
		}

		public string Description
		{
			get { return (string)ReadValue(DescriptionProperty, null); }
			set { WriteValue(DescriptionProperty, value); }
		}

		public string Path
		{
			get { return (string)ReadValue(PathProperty, null); }
			set { WriteValue(PathProperty, value); }
		}

		public long Size
		{
			get { return (long)ReadValue(SizeProperty, d => d.Size); }
			set { WriteValue(SizeProperty, value); }
		}

		public string Owner
		{
			get { return (string)ReadValue(OwnerProperty, null); }
			set { WriteRecord(new TextHolder { Owner = this, value = value }.SetText); }
		}

		public bool? IsReadOnly3
		{
			get { return (bool?)ReadValue(IsReadOnlyProperty2, d => (bool?)d.IsReadOnly); }
			set { WriteRecord(new NullableFlagSetter { Owner = this, value = value }.SetFlag); }
		}

		public bool? IsHidden2
		{
			get { return (bool?)ReadValue(IsHidden2Property, d => d.IsHidden); }
			set { WriteRecord(new OptionalFlagSetter { Owner = this, value = value }.SetOptionalFlag); }
		}

		public string Checksum
		{
			get { return (string)ReadValue(ChecksumProperty, null); }
			set { WriteRecord(new LabelPropertySetter { Owner = this, value = value }.SetLabel); }
		}

		public DateTime? ModifiedDate
		{
			get { return (DateTime?)ReadValue(ModifiedDateProperty, d => d.ModifiedDate); }
			set { WriteValue(ModifiedDateProperty, value); }
		}

		public bool? IsArchived
		{
			get { return (bool?)ReadValue(IsArchivedProperty, d => d.IsArchived); }
			set { WriteValue(IsArchivedProperty, value); }
		}
	}
}
