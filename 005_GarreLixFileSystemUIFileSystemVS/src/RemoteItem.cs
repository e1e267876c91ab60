/*
 * Binds a WPF item to a FileEntry2 record and keeps four dependency properties (FileName,
 * FilePath, Owner, SortOrder) in step with the record's values in both directions. The record
 * comes from the constructor, or the DataContext getter fetches it from Repository by EntryId;
 * binding it subscribes to its PropertyChanged and runs OnEntityChanged, which copies or clears
 * the four properties. Record changes flow through OnEntityPropertyChanged and
 * ForwardPropertyChanged into the dependency properties, while dependency property changes flow
 * through their callbacks into the CLR setters, which write the record. Reads and writes run
 * synchronously on the item's Dispatcher at Background priority.
 */
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class RemoteItem : FilterItem, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		public override string DisplayName { 
			get {
				return this.GetDisplayName(true);
			}
		}

		private string GetDisplayName(bool refresh)
		{
			return base.DisplayName;
		}

		public EMailItem page
		{
			get;
			set;
		}
		
		#region Model stuff

		private PropertyChangedEventHandler _delChanged = null;
		private FileEntry2 fileEntry = null;
		private bool isClearing = false;
		// The key the record is found again by: the item's EntryId (ItemId), which follows the record's
		// Label; an item made without a record is given it through ItemId.
		private string entityKey { get { return this.EntryId; } }

		public RemoteItem()
		{
			this._delChanged = new PropertyChangedEventHandler(this.OnEntityPropertyChanged);
		}

		public RemoteItem(IFileEntry entity) : this()
		{
			this.DataContext = entity;
		}
		
		public override IFileEntry DataContext
		{
			get
			{
				// With no record bound, asks Repository for one by EntryId and binds it through
				// the setter, which also copies its values in. If Repository is null or nothing is
				// found, null is returned and the lookup is tried again on the next read.
				if (this.fileEntry == null && !this.isClearing)
				{
					IFileEntry newValue = Repository?.FindRecord(entityKey);
					if (newValue != null)
						this.DataContext = newValue;
				}
				return this.fileEntry;
			}
			set
			{
				if (value != this.fileEntry)
				{
					// The old record is unsubscribed only when null or another FileEntry2 replaces
					// it; any other IFileEntry value leaves the old record bound and subscribed.
					if (this.fileEntry != null && (value == null || value is FileEntry2))
						this.fileEntry.PropertyChanged -= this._delChanged;
					// Null detaches the record without calling OnEntityChanged, so the four
					// dependency properties keep their last values.
					if (value == null) this.fileEntry = null;
					if (value is FileEntry2)
					{
						this.fileEntry = value as FileEntry2;
						if (this.fileEntry != null)
							this.fileEntry.PropertyChanged += this._delChanged;
						this.OnEntityChanged(this.fileEntry);
					}
				}
			}
		}

		protected override void OnEntityChanged(IFileEntry value)
		{
			base.OnEntityChanged(value);
			
			if (this.fileEntry != null)
			{
				// Each SetValue fires that property's change callback, which writes the value back
				// through the CLR setter; the setter finds it equal to the record's and so changes
				// nothing.
				SendOrPostCallback f = delegate(object v)
				{
					this.SetValue(RemoteItem.FileNameProperty, this.fileEntry.FileName);
					this.SetValue(RemoteItem.FilePathProperty, this.fileEntry.FilePath);
		this.SetValue(RemoteItem.OwnerProperty, this.fileEntry.Owner);
					this.SetValue(RemoteItem.SortOrderProperty, this.fileEntry.SortOrder);
				};
				// Invoke blocks until the copy finishes, so the values are in place before
				// IsInitializing is reset below.
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(DispatcherPriority.Background, f, new object[] { null });
				else
					f(null);
			}
			else
			{
				SendOrPostCallback f = delegate(object v)
				{
					// Each ClearValue fires the property's callback, which reads DataContext; with
					// this flag set the getter does not fetch the record again by EntryId, so it
					// returns null and the callback stops there.
					this.isClearing = true;
					this.ClearValue(RemoteItem.FileNameProperty);
					this.ClearValue(RemoteItem.FilePathProperty);
		this.ClearValue(RemoteItem.OwnerProperty);
					this.ClearValue(RemoteItem.SortOrderProperty);
					this.isClearing = false;
				};
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(DispatcherPriority.Background, f, new object[] { null });
				else
					f(null);
			}
			// Ends the initializing state that Create and the property setters turned on. The shared
			// suppressed state is left as is because other items may have raised it.
			this.IsInitializing = false;
		}
		
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
		protected override void RaisePropertyChanging()
		{
			if (this.PropertyChanging != null)
				this.PropertyChanging(this, RemoteItem.emptyChangingArgs);
		}

		protected override void RaisePropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var d = sender as IFileEntry;
			// The dependency property callbacks set IsDeferred while they write into the record,
			// so a change arriving in that state came from this item: it is only re-raised, with
			// the record as sender, because the dependency property already holds the value. Any
			// other change goes to the base class's handling and then to the override below.
			if (((RecordBase)d).IsDeferred)
			{
				if (this.PropertyChanged != null)
					this.PropertyChanged(sender, e);
			}
			else
			{
				base.ForwardPropertyChanged(d, e);
				this.ForwardPropertyChanged(d, e);
			}
		}

		/// <summary>
		/// For the four mirrored names, copies the record's value into the dependency property when
		/// the two differ; other names are only re-raised. Example: the record's FileName goes from
		/// "a" to "b"; the property still holds "a", so it is set to "b", and its callback runs the
		/// setter, which finds "b" already in the record and writes nothing; then PropertyChanged
		/// is raised with the record as sender.
		/// </summary>
		protected override void ForwardPropertyChanged(IFileEntry entity, PropertyChangedEventArgs e)
		{
			SendOrPostCallback f = delegate(object v)
			{
				string pn = e.PropertyName;
				switch(pn)
				{
					case "FileName":
						if ((string)this.GetValue(RemoteItem.FileNameProperty) != this.fileEntry.FileName)
						{
							this.SetValue(RemoteItem.FileNameProperty, this.fileEntry.FileName);
						}
						break;
					case "FilePath":
						if ((string)this.GetValue(RemoteItem.FilePathProperty) != this.fileEntry.FilePath)
						{
							this.SetValue(RemoteItem.FilePathProperty, this.fileEntry.FilePath);
						}
						break;
					case "Owner":
						if ((string)this.GetValue(RemoteItem.OwnerProperty) != this.fileEntry.Owner)
						{
							this.SetValue(RemoteItem.OwnerProperty, this.fileEntry.Owner);
						}
						break;
					case "SortOrder":
						// The lifted int? comparison counts null against null as equal and null
						// against 3 as different.
						if ((int?)this.GetValue(RemoteItem.SortOrderProperty) != this.fileEntry.SortOrder)
						{
							this.SetValue(RemoteItem.SortOrderProperty, this.fileEntry.SortOrder);
						}
						break;
					default:
					break;
				}
				if (this.PropertyChanged != null)
					this.PropertyChanged(entity, e);
			};
			if (!this.Dispatcher.CheckAccess())
				this.Dispatcher.Invoke(DispatcherPriority.Background, f, new object[] { null });
			else
				f(null);
		}

		private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(string.Empty);
		
		public static RemoteItem Create()
		{
			return RemoteItem.Create(false);
		}

		/// <summary>
		/// With noEntity false, requires FileSystemSyncView.IsInitialized and throws otherwise;
		/// with true, the item has no record until the DataContext getter finds one by EntryId.
		/// </summary>
		public static RemoteItem Create(bool noEntity)
		{
			RemoteItem item = null;
			if (!noEntity)
			{
				if (!FileSystemSyncView.IsInitialized)
					throw new Exception("");
				item = new RemoteItem(new FileEntry2());
				item.IsVisible = false;
				// With IsEditable false the property getters return the dependency property values
				// and do not read the record.
				item.IsEditable = false;
			}
			else
			{
				item = new RemoteItem();
			}
			// The constructor's OnEntityChanged has already cleared IsInitializing, so setting it
			// here keeps the new item initializing until OnEntityChanged runs again.
			if (item != null)
				item.IsInitializing = true;
			return item;
		}

		#region UI Logic (ViewModel)

		public override void BeginLoad()
		{
		}

		public override void EndLoad()
		{
		}

		#endregion
		
		#region Dependency properties
		
		/// <summary>
		/// Returns at once when no record can be found; otherwise it sets IsDeferred around the CLR
		/// setter, so the record's resulting PropertyChanged is only re-raised and not copied back.
		/// Reading DataContext here may itself bind a record found by EntryId.
		/// </summary>
		public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register("FileName", typeof(string), typeof(RemoteItem), new UIPropertyMetadata(null, new PropertyChangedCallback(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var target = obj as RemoteItem;
			if (target.DataContext == null)
				return;
			((RecordBase)target.DataContext).IsDeferred = true;
			target.FileName = (string)e.NewValue;
			((RecordBase)target.DataContext).IsDeferred = false;
		})));
		public string FileName
		{
			get
			{
				// When IsEditable is set, reads the record, first fetching it by EntryId if none
				// is bound, so the value reflects the record even before ForwardPropertyChanged
				// has copied it; otherwise, or with no record found, returns the dependency
				// property value.
				DispatcherOperationCallback f = delegate(object v)
				{
					if (this.IsEditable)
					{
						if (this.fileEntry == null)
						{
							IFileEntry nv = Repository?.FindRecord(entityKey);
							if (nv != null)
								this.DataContext = nv;
						}
						if (this.fileEntry != null)
							return this.fileEntry.FileName;
					}
					return (string)this.GetValue(RemoteItem.FileNameProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(DispatcherPriority.Background, f, new object[] { null });
				else
					return (string)f(null);
			}
			set
			{
				// The record must be set here because it is read without a check. A real change
				// flags IsInitializing until OnEntityChanged runs again, and raises the shared
				// suppressNotifications.
				SendOrPostCallback f = delegate(object v)
				{
					// A write from code changes the record, whose PropertyChanged leads
					// ForwardPropertyChanged to set the dependency property; its callback calls
					// this setter again with the same value, and this check ends the round trip.
					if (this.fileEntry.FileName != value)
					{
						this.fileEntry.FileName = value;
						this.IsInitializing = true;
						FileItemView.suppressNotifications = true;
					}
				};
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(f, DispatcherPriority.Background, new object[] { value });
				else
					f.Invoke(value);
			}
		}

		/// <summary>
		/// Same write-back as FileNameProperty, for FilePath.
		/// </summary>
		public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(RemoteItem), new UIPropertyMetadata(null, new PropertyChangedCallback(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var target = obj as RemoteItem;
			if (target.DataContext == null)
				return;
			((RecordBase)target.DataContext).IsDeferred = true;
			target.FilePath = (string)e.NewValue;
			((RecordBase)target.DataContext).IsDeferred = false;
		})));
		public string FilePath
		{
			get
			{
				DispatcherOperationCallback f = delegate(object v)
				{
					if (this.IsEditable)
					{
						if (this.fileEntry == null)
						{
							IFileEntry nv = Repository?.FindRecord(entityKey);
							if (nv != null)
								this.DataContext = nv;
						}
						if (this.fileEntry != null)
							return this.fileEntry.FilePath;
					}
					return (string)this.GetValue(RemoteItem.FilePathProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(DispatcherPriority.Background, f, new object[] { null });
				else
					return (string)f(null);
			}
			set
			{
				SendOrPostCallback f = delegate(object v)
				{
					// Same equality check and flags as the FileName setter.
					if (this.fileEntry.FilePath != value)
					{
						this.fileEntry.FilePath = value;
						this.IsInitializing = true;
						FileItemView.suppressNotifications = true;
					}
				};
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(f, DispatcherPriority.Background, new object[] { value });
				else
					f.Invoke(value);
			}
		}

		public static readonly DependencyProperty OwnerProperty = DependencyProperty.Register("Owner", typeof(string), typeof(RemoteItem), new UIPropertyMetadata(null, new PropertyChangedCallback(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var target = obj as RemoteItem;
			if (target.DataContext == null)
				return;
			((RecordBase)target.DataContext).IsDeferred = true;
			target.Owner = (string)e.NewValue;
			((RecordBase)target.DataContext).IsDeferred = false;
		})));
		public string Owner
		{
			get
			{
				DispatcherOperationCallback f = delegate(object v)
				{
					if (this.IsEditable)
					{
						if (this.fileEntry == null)
						{
							IFileEntry nv = Repository?.FindRecord(entityKey);
							if (nv != null)
								this.DataContext = nv;
						}
						if (this.fileEntry != null)
							return this.fileEntry.Owner;
					}
					return (string)this.GetValue(RemoteItem.OwnerProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (string)this.Dispatcher.Invoke(DispatcherPriority.Background, f, new object[] { null });
				else
					return (string)f(null);
			}
			set
			{
				SendOrPostCallback f = delegate(object v)
				{
					if (this.fileEntry.Owner != value)
					{
						this.fileEntry.Owner = value;
						this.IsInitializing = true;
						FileItemView.suppressNotifications = true;
					}
				};
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(f, DispatcherPriority.Background, new object[] { value });
				else
					f.Invoke(value);
			}
		}

		/// <summary>
		/// Same write-back for the nullable SortOrder, whose default is null.
		/// </summary>
		public static readonly DependencyProperty SortOrderProperty = DependencyProperty.Register("SortOrder", typeof(int?), typeof(RemoteItem), new UIPropertyMetadata(default(int?), new PropertyChangedCallback(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var target = obj as RemoteItem;
			if (target.DataContext == null)
				return;
			((RecordBase)target.DataContext).IsDeferred = true;
			target.SortOrder = (int?)e.NewValue;
			((RecordBase)target.DataContext).IsDeferred = false;
		})));
		public int? SortOrder
		{
			get
			{
				DispatcherOperationCallback f = delegate(object v)
				{
					if (this.IsEditable)
					{
						if (this.fileEntry == null)
						{
							IFileEntry nv = Repository?.FindRecord(entityKey);
							if (nv != null)
								this.DataContext = nv;
						}
						if (this.fileEntry != null)
							return this.fileEntry.SortOrder;
					}
					return (int?)this.GetValue(RemoteItem.SortOrderProperty);
				};
				if (!this.Dispatcher.CheckAccess())
					return (int?)this.Dispatcher.Invoke(DispatcherPriority.Background, f, new object[] { null });
				else
					return (int?)f(null);
			}
			set
			{
				SendOrPostCallback f = delegate(object v)
				{
					// Compares HasValue first, so .Value is read only when both sides hold a
					// number. Example: record null and value 5 differ in HasValue and cause a
					// write; record 5 and value 5 skip; record 5 and value null write null.
					if (this.fileEntry.SortOrder.HasValue != value.HasValue || value.HasValue && this.fileEntry.SortOrder.Value != value.Value)
					{
						this.fileEntry.SortOrder = value;
						this.IsInitializing = true;
						FileItemView.suppressNotifications = true;
					}
				};
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(f, DispatcherPriority.Background, new object[] { value });
				else
					f.Invoke(value);
			}
		}
		
		#endregion

		#endregion
	}
}
