/*
 * Wraps an AudioRecord in a WPF dependency object: it mirrors ten record members into dependency
 * properties and writes UI edits back to the record. Setting DataContext attaches the record and
 * subscribes OnRecordPropertyChanged, and OnEntityChanged then copies every value, or clears them
 * all, on the dispatcher thread. Later record notifications reach ForwardPropertyChanged, which
 * refreshes only the matching property. The dependency property callbacks write changes back
 * through the CLR properties with the record's IsDeferred raised, and those setters set
 * IsInitializing and the shared FileItemView.IsDirty2. The rest serves the
 * "FileCustomAudioStreams" child table through a cached filter host and a FileSystemVShellView
 * paging object, which is loaded synchronously by EnsurePaging or asynchronously by
 * BeginLoadPaging and EndLoadPaging, and is bypassed whenever FileSystemSyncView.IsEnabled is
 * true.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileEntry4 : TempItem, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Takes its text from the base class through GetDisplayName.
		/// </summary>
		public override string DisplayName
		{
			get
			{
				return GetDisplayName(true);
			}
		}
		private string GetDisplayName(bool full)
		{
			return base.DisplayName;
		}
		/// <summary>
		/// The list whose Owner supplies the paging size and index defaults and brackets table
		/// loads with BeginUpdate and EndUpdate; it may be null, and every use checks for that
		/// first.
		/// </summary>
		public SortableFileList page
		{
			get
			{
				return _page;
			}
			set
			{
				_page = value;
			}
		}
		private SortableFileList _page = null;
		/// <summary>
		/// One handler instance, built in the constructor, so the same delegate is subscribed to
		/// each new record and unsubscribed from the old one.
		/// </summary>
		private PropertyChangedEventHandler _delChanged = null;
		/// <summary>
		/// The attached record, or null when none is attached; getters try to reload it through
		/// recordKey when it is null.
		/// </summary>
		private AudioRecord record = null;
		/// <summary>
		/// True only while the clearing callback in OnEntityChanged runs. ClearValue fires the
		/// property callbacks, which read DataContext, and this flag stops that getter from
		/// reloading a record in the middle of the clear.
		/// </summary>
		private Boolean clearing = false;
		/// <summary>
		/// Key handed to ParentContextRef.LoadEntity whenever a getter finds no record attached.
		/// </summary>
		private String recordKey = null;
		/// <summary>
		/// Backing stores for the custom PropertyChanging and PropertyChanged accessors below; both
		/// are read directly when raising.
		/// </summary>
		private PropertyChangingEventHandler propertyChangingHandler = null;
		private PropertyChangedEventHandler propertyChangedHandler = null;
		private Boolean artworkLoaded = false;
		/// <summary>
		/// Dispatcher given to the latest BeginLoadPaging; EndLoadPaging marshals to it, so it must
		/// be set before EndLoadPaging runs.
		/// </summary>
		private System.Windows.Threading.Dispatcher loadDispatcher = null;
		/// <summary>
		/// Created lazily; null means not yet built or discarded by a Refresh request.
		/// </summary>
		private FileSystemVShellView paging = null;
		/// <summary>
		/// Set by EndLoadPaging and reset at the start of each asynchronous load body.
		/// </summary>
		private Boolean loadCompleted = false;
		/// <summary>
		/// One shared args instance, so raising PropertyChanging allocates nothing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(String.Empty);
		/// <summary>
		/// Cached result of Filters; cleared only by assigning null to Filters.
		/// </summary>
		private PageHost[] filters = null;

		public FileEntry4()
		{
			_delChanged = new PropertyChangedEventHandler(OnRecordPropertyChanged);
		}
		/// <summary>
		/// Goes through the DataContext setter, so an entity that is not an AudioRecord leaves the
		/// item with no record.
		/// </summary>
		public FileEntry4(IFileEntry entity)
			: this()
		{
			this.DataContext = entity;
		}
		/// <summary>
		/// The getter reloads lazily. With no record and no clear in progress it asks
		/// ParentContextRef for recordKey; a null ParentContextRef yields null through ?. and
		/// nothing changes. A found entity passes through the setter, which subscribes to it and
		/// calls OnEntityChanged.
		/// </summary>
		public override IFileEntry DataContext
		{
			get
			{
				if (record == null && !clearing)
				{
					IFileEntry entry = ParentContextRef?.LoadEntity(recordKey);
					if (entry != null) this.DataContext = entry;
				}
				return record;
			}
			set
			{
				// Only an AudioRecord is attached, and null releases the record and clears the
				// fields; any other value leaves the record and its handler as they were. The
				// change handler is taken off the old record first, so that record's later changes
				// no longer reach this view.
				if (value != this.record && (value == null || value is AudioRecord))
				{
					if (record != null) record.PropertyChanged -= _delChanged;
					record = value as AudioRecord;
					if (record != null) record.PropertyChanged += _delChanged;
					this.OnEntityChanged(record);
				}
			}
		}
		/// <summary>
		/// Copies the record into the dependency properties, or clears them when there is no
		/// record. It runs the work on the dispatcher thread and blocks until it finishes. Each
		/// SetValue fires that property's callback, which writes the same value back. The setter's
		/// inequality check makes that write a no-op on the record, so loading doesn't mark
		/// anything dirty.
		/// </summary>
		protected override void OnEntityChanged(IFileEntry value)
		{
			base.OnEntityChanged(value);
			// Reassigned from value so that calls reaching this override directly, not through the
			// DataContext setter, still leave record in step.
			record = value as AudioRecord;
			if (record != null)
			{
				SendOrPostCallback update =
					new SendOrPostCallback(
						(v) =>
						{
							SetValue(NameProperty, record.__2101080005);
							SetValue(PathProperty, record.__41956771);
							SetValue(CategoryProperty, record.__733666463);
							SetValue(LabelProperty, record._588733331);
							SetValue(DurationProperty, record.__1564892966);
							SetValue(BitrateProperty, record._1405470689);
							SetValue(LanguageProperty, record.__1968144817);
							SetValue(ChannelsProperty, record.__2001715417);
							// Artwork is copied only when enabled on the record; null bytes become
							// a null bitmap.
							if (IsArtworkEnabled)
							{
								if (!((BitmapSource)GetValue(ArtworkProperty) == ToBitmap((record.__2101075771 != null)
									? record.__2101075771.ToArray() : null)))
									SetValue(ArtworkProperty, ToBitmap((record.__2101075771 != null)
										? record.__2101075771.ToArray() : null));
							}
							SetValue(TagProperty, record._1879619971);
						}
					);
				// Dispatcher.Invoke is synchronous, so by the time OnEntityChanged returns, the
				// properties hold the new values on either path.
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(update,
						System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
				else
					update(null);
			}
			else
			{
				SendOrPostCallback update =
					new SendOrPostCallback(
						(v) =>
						{
							// Raised before the ClearValue calls and lowered after them; see the
							// field for why.
							clearing = true;
							ClearValue(NameProperty);
							ClearValue(PathProperty);
							ClearValue(CategoryProperty);
							ClearValue(LabelProperty);
							ClearValue(DurationProperty);
							ClearValue(BitrateProperty);
							ClearValue(LanguageProperty);
							ClearValue(ChannelsProperty);
							ClearValue(ArtworkProperty);
							ClearValue(TagProperty);
							clearing = false;
						}
					);
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(update,
						System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
				else
					update(null);
			}
			// A freshly loaded or cleared record does not count as an edit. The shared IsDirty2 is
			// left as is because other items may have raised it.
			this.IsInitializing = false;
		}

		/// <summary>
		/// The add and remove accessors update the handler field without a lock. Each one reads the
		/// field, builds the combined or reduced delegate, and swaps it in only if the field still
		/// holds the value it read. If another thread changed the field in between, CompareExchange
		/// returns that newer value and the loop retries with it, so no concurrent subscription is
		/// lost.
		/// </summary>
		public override event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				PropertyChangingEventHandler handler2;
				PropertyChangingEventHandler PropertyChanging = this.propertyChangingHandler;
				do
				{
					handler2 = PropertyChanging;
					PropertyChangingEventHandler handler3 = (PropertyChangingEventHandler)
						Delegate.Combine(handler2, value);
					PropertyChanging =
						System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>
							(ref this.propertyChangingHandler, handler3, handler2);
				}
				while (PropertyChanging != handler2);
			}
			remove
			{
				PropertyChangingEventHandler handler2;
				PropertyChangingEventHandler PropertyChanging = this.propertyChangingHandler;
				do
				{
					handler2 = PropertyChanging;
					PropertyChangingEventHandler handler3 = (PropertyChangingEventHandler)
						Delegate.Remove(handler2, value);
					PropertyChanging =
						System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>
							(ref this.propertyChangingHandler, handler3, handler2);
				}
				while (PropertyChanging != handler2);
			}
		}

		/// <summary>
		/// Same lock-free pattern as PropertyChanging, applied to the PropertyChanged store.
		/// </summary>
		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler handler2;
				PropertyChangedEventHandler propertyChanged = this.propertyChangedHandler;
				do
				{
					handler2 = propertyChanged;
					PropertyChangedEventHandler handler3 = (PropertyChangedEventHandler)
						Delegate.Combine(handler2, value);
					propertyChanged =
						System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>
							(ref this.propertyChangedHandler, handler3, handler2);
				}
				while (propertyChanged != handler2);
			}
			remove
			{
				PropertyChangedEventHandler handler2;
				PropertyChangedEventHandler propertyChanged = this.propertyChangedHandler;
				do
				{
					handler2 = propertyChanged;
					PropertyChangedEventHandler handler3 = (PropertyChangedEventHandler)
						Delegate.Remove(handler2, value);
					propertyChanged =
						System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>
							(ref this.propertyChangedHandler, handler3, handler2);
				}
				while (propertyChanged != handler2);
			}
		}

		protected override void RaisePropertyChanging()
		{
			// Every raise passes the same static args object.
			if (this.propertyChangingHandler != null) this.propertyChangingHandler(this, emptyChangingArgs);
		}
		protected override void RaisePropertyChanged(String propertyName)
		{
			if (this.propertyChangedHandler != null) this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// IsDeferred is raised by the dependency property callbacks while they write into the
		/// record. A change that arrives under that flag came from this view, so it is only
		/// re-raised to listeners; copying it back into the dependency property would start the
		/// round trip again. Other changes go through both the base forwarding and this class's
		/// forwarding. The sender must be a RecordBase because of the cast.
		/// </summary>
		private void OnRecordPropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			IFileEntry entry = sender as IFileEntry;
			if (((RecordBase)entry).IsDeferred)
			{
				if (this.propertyChangedHandler != null) this.propertyChangedHandler(sender, e);
			}
			else
			{
				base.ForwardPropertyChanged(entry, e);
				this.ForwardPropertyChanged(entry, e);
			}
		}
		/// <summary>
		/// Runs on the dispatcher thread, blocking the caller. It matches the changed member name
		/// to one dependency property and calls SetValue only when the values differ, because
		/// SetValue fires the callback that writes back to the record. Names outside the switch
		/// skip straight to re-raising PropertyChanged, with the entity as sender.
		/// </summary>
		protected override void ForwardPropertyChanged(IFileEntry entity, PropertyChangedEventArgs e)
		{
			SendOrPostCallback update =
				new SendOrPostCallback(
					(v) =>
					{
						switch (e.PropertyName)
						{
							case "__2101080005":
								if (((String)GetValue(NameProperty)) != record.__2101080005)
								{
									SetValue(NameProperty, record.__2101080005);
								}
								break;
							case "__41956771":
								if (((String)GetValue(PathProperty)) != record.__41956771)
								{
									SetValue(PathProperty, record.__41956771);
								}
								break;
							case "__733666463":
								if (((String)GetValue(CategoryProperty)) != record.__733666463)
								{
									SetValue(CategoryProperty, record.__733666463);
								}
								break;
							case "_588733331":
								if (((String)GetValue(LabelProperty)) != record._588733331)
								{
									SetValue(LabelProperty, record._588733331);
								}
								break;
							case "__1564892966":
								// Lifted nullable comparison: two nulls count as equal, so no
								// SetValue happens for them.
								if (((Nullable<TimeSpan>)GetValue(DurationProperty)) != record.__1564892966)
								{
									SetValue(DurationProperty, record.__1564892966);
								}
								break;
							case "_1405470689":
								if (((Nullable<Int32>)GetValue(BitrateProperty)) != record._1405470689)
								{
									SetValue(BitrateProperty, record._1405470689);
								}
								break;
							case "__1968144817":
								if (((String)GetValue(LanguageProperty)) != record.__1968144817)
								{
									SetValue(LanguageProperty, record.__1968144817);
								}
								break;
							case "__2001715417":
								if (((Nullable<Int32>)GetValue(ChannelsProperty)) != record.__2001715417)
								{
									SetValue(ChannelsProperty, record.__2001715417);
								}
								break;
							case "__2101075771":
								// Compares the current bitmap with a freshly decoded one from the
								// record bytes.
								if (((BitmapSource)GetValue(ArtworkProperty)) !=
									ToBitmap((record.__2101075771 != null)
									? record.__2101075771.ToArray() : null))
								{
									SetValue(ArtworkProperty, ToBitmap((record.__2101075771 != null)
										? record.__2101075771.ToArray() : null));
								}
								break;
							case "_1879619971":
								if (((String)GetValue(TagProperty)) != record._1879619971)
								{
									SetValue(TagProperty, record._1879619971);
								}
								break;
						}
						if (this.propertyChangedHandler != null) this.propertyChangedHandler(entity, e);
					}
				);
			if (!this.Dispatcher.CheckAccess())
				this.Dispatcher.Invoke(update,
					System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
			else
				update(null);
		}

		public static FileEntry4 Create()
		{
			return Create(false);
		}
		/// <summary>
		/// With empty false, it throws while FileSystemSyncView.IsEnabled is true; otherwise it
		/// wraps a new AudioRecord and leaves the item hidden and not editable. With empty true, no
		/// record is attached, and later reads fall back to the recordKey reload. Both paths finish
		/// with IsInitializing set.
		/// </summary>
		public static FileEntry4 Create(Boolean empty)
		{
			FileEntry4 _link = null;
			if (!empty)
			{
				if (FileSystemSyncView.IsEnabled) throw new Exception("");
				_link = new FileEntry4(new AudioRecord());
				_link.IsVisible = false;
				_link.IsEditable = false;
			}
			else
			{
				_link = new FileEntry4();
			}
			if (_link != null)
			{
				_link.IsInitializing = true;
			}
			return _link;
		}

		/// <summary>
		/// BeginLoad and EndLoad do nothing here.
		/// </summary>
		public override void BeginLoad()
		{
		}
		public override void EndLoad()
		{
		}

		/// <summary>
		/// The getter reads from the record only when IsEditable is set, reloading the record first
		/// if needed; otherwise, or if no record can be had, it returns the dependency property
		/// value. The setter writes to the record only on a real change and then sets
		/// IsInitializing and FileItemView.IsDirty2. Calls from another thread are sent through
		/// Dispatcher.Invoke at Background priority and block. Example: changing "a" to "b" updates
		/// the record member; if the record raises a change while not deferred,
		/// ForwardPropertyChanged sees "a" != "b" and sets the property. Its callback calls this
		/// setter, which finds "b" equal and stops.
		/// </summary>
		public String Name
		{
			get
			{
				DispatcherOperationCallback getter =
					delegate(Object v)
					{
						if (IsEditable)
						{
							if (record == null)
							{
								IFileEntry entry = ParentContextRef?.LoadEntity(recordKey);
								if (entry != null) DataContext = entry;
							}
							if (record != null) return record.__2101080005;
						}
						return (String)GetValue(NameProperty);
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					return (String)Dispatcher.Invoke(
						getter,
						System.Windows.Threading.DispatcherPriority.Background, new Object[] { null });
				}
				else
				{
					return (String)getter(null);
				}
			}
			set
			{
				SendOrPostCallback setter =
					delegate(Object v)
					{
						if (record.__2101080005 != value)
						{
							record.__2101080005 = value;
							IsInitializing = true;
							FileItemView.IsDirty2 = true;
						}
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					Dispatcher.Invoke(
						setter,
						System.Windows.Threading.DispatcherPriority.Background,
						new Object[] { value });
				}
				else
				{
					setter(value);
				}
			}
		}

		/// <summary>
		/// Same read and write path as Name, for the record member behind PathProperty.
		/// </summary>
		public String Path2
		{
			get
			{
				DispatcherOperationCallback getter =
					delegate(Object v)
					{
						if (IsEditable)
						{
							if (record == null)
							{
								IFileEntry entry = ParentContextRef?.LoadEntity(recordKey);
								if (entry != null) DataContext = entry;
							}
							if (record != null) return record.__41956771;
						}
						return (String)GetValue(PathProperty);
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					return (String)Dispatcher.Invoke(
						getter,
						System.Windows.Threading.DispatcherPriority.Background, new Object[] { null });
				}
				else
				{
					return (String)getter(null);
				}
			}
			set
			{
				SendOrPostCallback setter =
					delegate(Object v)
					{
						if (record.__41956771 != value)
						{
							record.__41956771 = value;
							IsInitializing = true;
							FileItemView.IsDirty2 = true;
						}
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					Dispatcher.Invoke(
						setter,
						System.Windows.Threading.DispatcherPriority.Background,
						new Object[] { value });
				}
				else
				{
					setter(value);
				}
			}
		}

		/// <summary>
		/// Same read and write path as Name, for the record member behind CategoryProperty.
		/// </summary>
		public String Category
		{
			get
			{
				DispatcherOperationCallback getter =
					delegate(Object v)
					{
						if (IsEditable)
						{
							if (record == null)
							{
								IFileEntry entry = ParentContextRef?.LoadEntity(recordKey);
								if (entry != null) DataContext = entry;
							}
							if (record != null) return record.__733666463;
						}
						return (String)GetValue(CategoryProperty);
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					return (String)Dispatcher.Invoke(
						getter,
						System.Windows.Threading.DispatcherPriority.Background, new Object[] { null });
				}
				else
				{
					return (String)getter(null);
				}
			}
			set
			{
				SendOrPostCallback setter =
					delegate(Object v)
					{
						if (record.__733666463 != value)
						{
							record.__733666463 = value;
							IsInitializing = true;
							FileItemView.IsDirty2 = true;
						}
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					Dispatcher.Invoke(
						setter,
						System.Windows.Threading.DispatcherPriority.Background,
						new Object[] { value });
				}
				else
				{
					setter(value);
				}
			}
		}

		/// <summary>
		/// Same read and write path as Name, for the record member behind LabelProperty.
		/// </summary>
		public String Label
		{
			get
			{
				DispatcherOperationCallback getter =
					delegate(Object v)
					{
						if (IsEditable)
						{
							if (record == null)
							{
								IFileEntry entry = ParentContextRef?.LoadEntity(recordKey);
								if (entry != null) DataContext = entry;
							}
							if (record != null) return record._588733331;
						}
						return (String)GetValue(LabelProperty);
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					return (String)Dispatcher.Invoke(
						getter,
						System.Windows.Threading.DispatcherPriority.Background, new Object[] { null });
				}
				else
				{
					return (String)getter(null);
				}
			}
			set
			{
				SendOrPostCallback setter =
					delegate(Object v)
					{
						if (record._588733331 != value)
						{
							record._588733331 = value;
							IsInitializing = true;
							FileItemView.IsDirty2 = true;
						}
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					Dispatcher.Invoke(
						setter,
						System.Windows.Threading.DispatcherPriority.Background,
						new Object[] { value });
				}
				else
				{
					setter(value);
				}
			}
		}

		/// <summary>
		/// Same path as Name. The setter's != is the lifted nullable comparison, so null to null is
		/// not a change and marks nothing dirty.
		/// </summary>
		public Nullable<TimeSpan> Duration
		{
			get
			{
				DispatcherOperationCallback getter =
					delegate(Object v)
					{
						if (IsEditable)
						{
							if (record == null)
							{
								IFileEntry entry = ParentContextRef?.LoadEntity(recordKey);
								if (entry != null) DataContext = entry;
							}
							if (record != null) return record.__1564892966;
						}
						return (Nullable<TimeSpan>)GetValue(DurationProperty);
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					return (Nullable<TimeSpan>)Dispatcher.Invoke(
						getter,
						System.Windows.Threading.DispatcherPriority.Background, new Object[] { null });
				}
				else
				{
					return (Nullable<TimeSpan>)getter(null);
				}
			}
			set
			{
				SendOrPostCallback setter =
					delegate(Object v)
					{
						if (record.__1564892966 != value)
						{
							record.__1564892966 = value;
							IsInitializing = true;
							FileItemView.IsDirty2 = true;
						}
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					Dispatcher.Invoke(
						setter,
						System.Windows.Threading.DispatcherPriority.Background,
						new Object[] { value });
				}
				else
				{
					setter(value);
				}
			}
		}

		/// <summary>
		/// Same path as Name, for a nullable integer compared with lifted !=.
		/// </summary>
		public Nullable<Int32> Bitrate
		{
			get
			{
				DispatcherOperationCallback getter =
					delegate(Object v)
					{
						if (IsEditable)
						{
							if (record == null)
							{
								IFileEntry entry = ParentContextRef?.LoadEntity(recordKey);
								if (entry != null) DataContext = entry;
							}
							if (record != null) return record._1405470689;
						}
						return (Nullable<Int32>)GetValue(BitrateProperty);
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					return (Nullable<Int32>)Dispatcher.Invoke(
						getter,
						System.Windows.Threading.DispatcherPriority.Background, new Object[] { null });
				}
				else
				{
					return (Nullable<Int32>)getter(null);
				}
			}
			set
			{
				SendOrPostCallback setter =
					delegate(Object v)
					{
						if (record._1405470689 != value)
						{
							record._1405470689 = value;
							IsInitializing = true;
							FileItemView.IsDirty2 = true;
						}
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					Dispatcher.Invoke(
						setter,
						System.Windows.Threading.DispatcherPriority.Background,
						new Object[] { value });
				}
				else
				{
					setter(value);
				}
			}
		}

		/// <summary>
		/// Same read and write path as Name, for the record member behind LanguageProperty.
		/// </summary>
		public String Language
		{
			get
			{
				DispatcherOperationCallback getter =
					delegate(Object v)
					{
						if (IsEditable)
						{
							if (record == null)
							{
								IFileEntry entry = ParentContextRef?.LoadEntity(recordKey);
								if (entry != null) DataContext = entry;
							}
							if (record != null) return record.__1968144817;
						}
						return (String)GetValue(LanguageProperty);
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					return (String)Dispatcher.Invoke(
						getter,
						System.Windows.Threading.DispatcherPriority.Background, new Object[] { null });
				}
				else
				{
					return (String)getter(null);
				}
			}
			set
			{
				SendOrPostCallback setter =
					delegate(Object v)
					{
						if (record.__1968144817 != value)
						{
							record.__1968144817 = value;
							IsInitializing = true;
							FileItemView.IsDirty2 = true;
						}
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					Dispatcher.Invoke(
						setter,
						System.Windows.Threading.DispatcherPriority.Background,
						new Object[] { value });
				}
				else
				{
					setter(value);
				}
			}
		}

		/// <summary>
		/// Same path as Name, for a nullable integer compared with lifted !=.
		/// </summary>
		public Nullable<Int32> Channels
		{
			get
			{
				DispatcherOperationCallback getter =
					delegate(Object v)
					{
						if (IsEditable)
						{
							if (record == null)
							{
								IFileEntry entry = ParentContextRef?.LoadEntity(recordKey);
								if (entry != null) DataContext = entry;
							}
							if (record != null) return record.__2001715417;
						}
						return (Nullable<Int32>)GetValue(ChannelsProperty);
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					return (Nullable<Int32>)Dispatcher.Invoke(
						getter,
						System.Windows.Threading.DispatcherPriority.Background, new Object[] { null });
				}
				else
				{
					return (Nullable<Int32>)getter(null);
				}
			}
			set
			{
				SendOrPostCallback setter =
					delegate(Object v)
					{
						if (record.__2001715417 != value)
						{
							record.__2001715417 = value;
							IsInitializing = true;
							FileItemView.IsDirty2 = true;
						}
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					Dispatcher.Invoke(
						setter,
						System.Windows.Threading.DispatcherPriority.Background,
						new Object[] { value });
				}
				else
				{
					setter(value);
				}
			}
		}

		/// <summary>
		/// The first editable read decodes the stored bytes, caches the bitmap in ArtworkProperty
		/// and sets IsArtworkLoaded to IsArtworkEnabled. IsDeferred is raised around the SetValue
		/// so the write-back isn't forwarded again. When artwork is disabled the flag stays false
		/// and each read repeats that branch. Later editable reads decode again from the record;
		/// non-editable reads return the cached property.
		/// </summary>
		public BitmapSource Artwork
		{
			get
			{
				DispatcherOperationCallback getter =
					delegate(Object v)
					{
						if (IsEditable && !IsArtworkLoaded)
						{
							((RecordBase)record).IsDeferred = true;
							if (record.__2101075771 != null)
							{
								BitmapSource bitmap =
									ToBitmap((record.__2101075771 != null)
										? record.__2101075771.ToArray() : null);
								IsArtworkLoaded = IsArtworkEnabled;
								SetValue(ArtworkProperty, bitmap);
								((RecordBase)record).IsDeferred = false;
								return bitmap;
							}
							else
							{
								((RecordBase)record).IsDeferred = false;
								IsArtworkLoaded = IsArtworkEnabled;
								return null;
							}
						}
						else if (IsEditable && record != null)
							return ToBitmap((record.__2101075771 != null)
									? record.__2101075771.ToArray() : null);
						else
							return (BitmapSource)GetValue(ArtworkProperty);
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					return (BitmapSource)Dispatcher.Invoke(
						getter,
						System.Windows.Threading.DispatcherPriority.Background, new Object[] { null });
				}
				else
				{
					return (BitmapSource)getter(null);
				}
			}
			// Encodes the bitmap as PNG and stores it as a Binary, or stores null for a null
			// value. Unlike the other setters, this one has no equality check, so every assignment
			// marks the item dirty. It also sets IsArtworkLoaded, so the getter's first-load
			// branch no longer runs.
			set
			{
				SendOrPostCallback setter =
					delegate(Object v)
					{
						record.__2101075771 = (value != null) ? new System.Data.Linq.Binary(
							ToImageBytes(value, "png")) : null;
						IsInitializing = true;
						FileItemView.IsDirty2 = true;
						IsArtworkLoaded = true;
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					Dispatcher.Invoke(
						setter,
						System.Windows.Threading.DispatcherPriority.Background,
						new Object[] { value });
				}
				else
				{
					setter(value);
				}
			}
		}

		public Boolean IsArtworkLoaded
		{
			get
			{
				return artworkLoaded;
			}
			set
			{
				artworkLoaded = value;
			}
		}

		/// <summary>
		/// Stored on the record. It reads false when no record is attached, and a write without a
		/// record is dropped.
		/// </summary>
		public Boolean IsArtworkEnabled
		{
			get
			{
				return (record != null) ? record._74344928 : false;
			}
			set
			{
				if (record != null)
				{
					record._74344928 = value;
				}
			}
		}

		/// <summary>
		/// Same read and write path as Name, for the record member behind TagProperty.
		/// </summary>
		public String Tag3
		{
			get
			{
				DispatcherOperationCallback getter =
					delegate(Object v)
					{
						if (IsEditable)
						{
							if (record == null)
							{
								IFileEntry entry = ParentContextRef?.LoadEntity(recordKey);
								if (entry != null) DataContext = entry;
							}
							if (record != null) return record._1879619971;
						}
						return (String)GetValue(TagProperty);
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					return (String)Dispatcher.Invoke(
						getter,
						System.Windows.Threading.DispatcherPriority.Background, new Object[] { null });
				}
				else
				{
					return (String)getter(null);
				}
			}
			set
			{
				SendOrPostCallback setter =
					delegate(Object v)
					{
						if (record._1879619971 != value)
						{
							record._1879619971 = value;
							IsInitializing = true;
							FileItemView.IsDirty2 = true;
						}
					};
				if (Dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					Dispatcher.Invoke(
						setter,
						System.Windows.Threading.DispatcherPriority.Background,
						new Object[] { value });
				}
				else
				{
					setter(value);
				}
			}
		}
		/// <summary>
		/// Decodes image bytes through ImageSourceConverter. Any exception is swallowed and a
		/// non-bitmap result fails the as cast, so null or undecodable bytes give null.
		/// </summary>
		private BitmapSource ToBitmap(byte[] data)
		{
			ImageSourceConverter converter=new ImageSourceConverter();
			try
			{
				return converter.ConvertFrom(null, null, data) as BitmapSource;
			}
			catch (Exception)
			{
			}
			return null;
		}
		/// <summary>
		/// Picks the encoder by codec name, using PNG for any other name, and writes the bitmap as
		/// a single frame. MemoryStream.ToArray returns the whole written buffer whatever the
		/// stream position is.
		/// </summary>
		private byte[] ToImageBytes(BitmapSource data, String codec)
		{
			BitmapEncoder encoder;
			switch(codec)
			{
				case "png": encoder=new PngBitmapEncoder(); break;
				case "gif": encoder=new GifBitmapEncoder(); break;
				case "jpeg": encoder=new JpegBitmapEncoder(); break;
				case "tiff": encoder=new TiffBitmapEncoder(); break;
				case "bmp": encoder=new BmpBitmapEncoder(); break;
				default: encoder=new PngBitmapEncoder(); break;
			}
			encoder.Frames.Add(BitmapFrame.Create(data));
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			encoder.Save(stream);
			return stream.ToArray();
		}
		public override void Save(RecordKind[] kinds = null)
		{
			base.Save(kinds);
		}
		public override void Discard()
		{
			base.Discard();
		}

		/// <summary>
		/// The getter builds the view on first use. The setter accepts only null, which discards
		/// the view; non-null values are ignored.
		/// </summary>
		public FileSystemVShellView Paging
		{
			get
			{
				if (paging == null) EnsurePaging();
				return paging;
			}
			set
			{
				if (value == null) paging = null;
			}
		}
		/// <summary>
		/// Uses the owner's row count and page index when page and its Owner exist, and the fixed
		/// values 20 and 50 otherwise.
		/// </summary>
		public void EnsurePaging()
		{
			if (page != null && page.Owner != null)
				EnsurePaging(page.Owner.MinimumRows, page.Owner.CurrentPageIndex, false);
			else
				EnsurePaging(20, 50, false);
		}
		/// <summary>
		/// Without Refresh, an existing view is returned untouched. Otherwise a view is created if
		/// missing and its size and index are brought in line. The size is written to MinimumRows
		/// and VisibleCount together; for example, pageSize 20 against MinimumRows 10 sets both to
		/// 20.
		/// </summary>
		public void EnsurePaging(Int32 pageSize, Int32 pageOffset, Boolean Refresh)
		{
			if (!Refresh && paging != null) return;
			if(paging==null) paging=new FileSystemVShellView();
			if (paging.MinimumRows != pageSize)
			{
				paging.MinimumRows = pageSize;
				paging.VisibleCount = pageSize;
			}
			if (paging.CurrentPageIndex != pageOffset) paging.CurrentPageIndex = pageOffset;
		}
		/// <summary>
		/// Picks defaults the same way as the parameterless EnsurePaging.
		/// </summary>
		public IAsyncResult BeginLoadPaging(System.Windows.Threading.Dispatcher targetDispatcher, AsyncCallback callback, Object asyncState)
		{
			if (page != null && page.Owner != null)
				return BeginLoadPaging(page.Owner.MinimumRows, page.Owner.CurrentPageIndex, false, targetDispatcher, callback, asyncState);
			else
				return BeginLoadPaging(20, 50, false, targetDispatcher, callback, asyncState);
		}
		/// <summary>
		/// When a view already exists and no refresh is asked for, the callback runs at once on the
		/// caller's thread with a CompletedAsyncResult, and null is returned, so callers must
		/// accept a null IAsyncResult. Otherwise the load body runs asynchronously through the
		/// delegate's BeginInvoke. The view is constructed on targetDispatcher's thread, while its
		/// size and index are set from the worker.
		/// </summary>
		public IAsyncResult BeginLoadPaging(Int32 pageSize, Int32 pageOffset, Boolean Refresh, System.Windows.Threading.Dispatcher targetDispatcher, AsyncCallback callback, Object asyncState)
		{
			if (!Refresh && paging != null)
			{
				if (callback != null)
				{
					CompletedAsyncResult completed=new CompletedAsyncResult();
					completed.AsyncState = asyncState;
					callback(completed);
				}
				return null;
			}
			loadDispatcher = targetDispatcher;
			bool pagingSkipped = false;
			Action load =
				new Action(
					delegate()
					{
						// Reset before taking the lock. If an EndLoadPaging from an overlapping
						// load sets it before the check inside the lock, this load stops at once
						// and reports completion. pagingSkipped then stops the completion callback
						// from calling EndLoadPaging a second time.
						loadCompleted = false;
						lock (this)
						{
							if (loadCompleted)
							{
								CompletedAsyncResult completed=new CompletedAsyncResult();
								completed.AsyncState = asyncState;
								pagingSkipped = true;
								EndLoadPaging(completed, callback);
								return;
							}
							targetDispatcher.Invoke(
								(Action)delegate()
								{
									paging = new FileSystemVShellView();
								}
							);
							if (paging.MinimumRows != pageSize)
							{
								paging.MinimumRows = pageSize;
								paging.VisibleCount = pageSize;
							}
							if (paging.CurrentPageIndex != pageOffset) paging.CurrentPageIndex = pageOffset;
						}
					}
				);
			// Runs when the load body ends, on the worker thread; EndLoadPaging moves the rest
			// onto loadDispatcher.
			AsyncCallback loaded =
				new AsyncCallback(
					delegate(IAsyncResult ar)
					{
						if (!pagingSkipped) EndLoadPaging(ar, callback);
					}
				);
			return load.BeginInvoke(loaded,asyncState);
		}
		/// <summary>
		/// Sets loadCompleted, then re-invokes itself synchronously on loadDispatcher when called
		/// from another thread. On that thread it reloads the view and then calls the caller's
		/// callback, so the callback sees loaded data.
		/// </summary>
		public void EndLoadPaging(IAsyncResult result, AsyncCallback callback)
		{
			loadCompleted = true;
			if (!loadDispatcher.CheckAccess())
			{
				loadDispatcher.Invoke(
					new AsyncInvoker(EndLoadPaging),
					new Object[] { result, callback });
			}
			else
			{
				paging.Reload();
				if (callback != null) callback(result);
			}
		}

		protected override IDocumentEntity[] AdditionalItems
		{
			get
			{
				return base.AdditionalItems;
			}
		}
		/// <summary>
		/// Always true for this type.
		/// </summary>
		public override Boolean IsReadOnly2
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Collects the documents of every filter host's paged document. Union with the empty array
		/// drops repeats, so two hosts sharing one paged document contribute its documents once.
		/// When the sync view is disabled, the documents of this item's own Paging view are
		/// appended after that.
		/// </summary>
		public override IDocumentEntity[] Siblings
		{
			get
			{
				List<IPagedDocument> documents = new List<IPagedDocument>();
				PageHost[] _list = Filters;
				foreach (PageHost _source in _list)
				{
					documents.Add(_source.PagedDocument);
				}
				IPagedDocument[] empty = new IPagedDocument[0];
				IPagedDocument[] sources =
					documents.Union(empty).ToArray();
				List<IDocumentEntity> entities = new List<IDocumentEntity>();
				foreach (IPagedDocument source in sources)
				{
					entities.AddRange(source.GetDocuments());
				}
				if (FileSystemSyncView.IsEnabled == false)
				{
					IPagedDocument[] own = new IPagedDocument[]{
						Paging};
					foreach (IPagedDocument source in own)
					{
						entities.AddRange(source.GetDocuments());
					}
				}
				return entities.ToArray();
			}
		}
		/// <summary>
		/// Built once, from the base filters plus, while the sync view is disabled, one collapsed
		/// host for "FileCustomAudioStreams". That host comes from ViewFactory when one is set and
		/// is a plain PageHost otherwise. The IsEnabled check happens only at build time, and the
		/// cache persists until null is assigned; non-null assignments are ignored.
		/// </summary>
		public override PageHost[] Filters
		{
			get
			{
				if (filters == null)
				{
					List<PageHost> hosts =
						new List<PageHost>(base.Filters);
					if (FileSystemSyncView.IsEnabled == false)
					{
						PageHost host = (FileSystemSyncView.ViewFactory == null) ? new PageHost() :
							FileSystemSyncView.ViewFactory.Create();
						host.SourceKind = RecordKind.Value20;
						host.TargetKind = RecordKind.Value20;
						host.TableName = "FileCustomAudioStreams";
						host.IsExpanded = false;
						hosts.Add(host);
					}
					filters = hosts.ToArray();
				}
				return filters;
			}
			set
			{
				if (value == null) filters = null;
			}
		}
		/// <summary>
		/// For the audio table it refreshes the view synchronously inside the owner's BeginUpdate
		/// and EndUpdate. Refresh discards the view first, so EnsurePaging builds a new one from
		/// the host's size and index. The view is then published on the host, and its documents are
		/// returned. It returns null while the sync view is enabled, and other table names go to
		/// the base class.
		/// </summary>
		public override IDocumentEntity[] Select(PageHost host, String tableName, Boolean Refresh)
		{
			switch (tableName)
			{
				case "FileCustomAudioStreams":
					if (FileSystemSyncView.IsEnabled == false)
					{
						if (page != null) page.Owner.BeginUpdate();
						if (Refresh) paging = null;
						EnsurePaging(host.MinimumRows, host.CurrentPageIndex, Refresh);
						if (host != null) host.PagedDocument = Paging;
						IDocumentEntity[] result = Paging.GetDocuments();
						if (page != null) page.Owner.EndUpdate();
						return result;
					}
					else
						return null;
			}
			return base.Select(host, tableName, Refresh);
		}
		/// <summary>
		/// Opens the owner's update and starts the asynchronous load but does not close the update.
		/// Collect calls EndUpdate, so the two are used as a pair.
		/// </summary>
		public override IAsyncResult BeginSelect(PageHost host, String tableName, Boolean Refresh, System.Windows.Threading.Dispatcher targetDispatcher, AsyncCallback callback, Object asyncState)
		{
			switch (tableName)
			{
				case "FileCustomAudioStreams":
					if (FileSystemSyncView.IsEnabled == false)
					{
						if (page != null) page.Owner.BeginUpdate();
						if (Refresh) paging = null;
						return BeginLoadPaging(host.MinimumRows, host.CurrentPageIndex, Refresh, targetDispatcher, callback, asyncState);
					}
					return null;
			}
			return base.BeginSelect(host, tableName, Refresh, targetDispatcher, callback, asyncState);
		}
		/// <summary>
		/// Closes the update opened by BeginSelect and returns the loaded view's documents without
		/// reloading.
		/// </summary>
		public override IDocumentEntity[] Collect(PageHost host, String tableName, Boolean Refresh)
		{
			switch (tableName)
			{
				case "FileCustomAudioStreams":
					if (FileSystemSyncView.IsEnabled == false)
					{
						if (host != null) host.PagedDocument = Paging;
						IDocumentEntity[] result = Paging.GetDocuments();
						if (page != null) page.Owner.EndUpdate();
						return result;
					}
					return null;
			}
			return base.Collect(host, tableName, Refresh);
		}
		/// <summary>
		/// Same flow as Select, but returns every page of the view instead of its documents.
		/// </summary>
		public override IPageSource[] Search(PageHost host, String tableName, Boolean Refresh)
		{
			switch (tableName)
			{
				case "FileCustomAudioStreams":
					if (FileSystemSyncView.IsEnabled == false)
					{
						if (page != null) page.Owner.BeginUpdate();
						if (Refresh) paging = null;
						EnsurePaging(host.MinimumRows, host.CurrentPageIndex, Refresh);
						if (host != null) host.PagedDocument = Paging;
						IPageSource[] pages = Paging.GetAllPages();
						if (page != null) page.Owner.EndUpdate();
						return pages;
					}
					return null;
			}
			return base.Search(host, tableName, Refresh);
		}
		/// <summary>
		/// Asynchronous half of Search; the update it opens is closed by Lookup.
		/// </summary>
		public override IAsyncResult BeginSearch(PageHost host, String tableName, Boolean Refresh, System.Windows.Threading.Dispatcher targetDispatcher, AsyncCallback callback, Object asyncState)
		{
			switch (tableName)
			{
				case "FileCustomAudioStreams":
					if (FileSystemSyncView.IsEnabled == false)
					{
						if (page != null) page.Owner.BeginUpdate();
						if (Refresh) paging = null;
						return BeginLoadPaging(host.MinimumRows, host.CurrentPageIndex, Refresh, targetDispatcher, callback, asyncState);
					}
					return null;
			}
			return base.BeginSearch(host, tableName, Refresh, targetDispatcher, callback, asyncState);
		}
		/// <summary>
		/// Closes the update opened by BeginSearch and returns all pages of the current view.
		/// </summary>
		public override IPageSource[] Lookup(PageHost host, String tableName, Boolean Refresh)
		{
			switch (tableName)
			{
				case "FileCustomAudioStreams":
					if (FileSystemSyncView.IsEnabled == false)
					{
						if (host != null) host.PagedDocument = Paging;
						IPageSource[] pages = Paging.GetAllPages();
						if (page != null) page.Owner.EndUpdate();
						return pages;
					}
					return null;
			}
			return base.Lookup(host, tableName, Refresh);
		}
		/// <summary>
		/// Same flow as Select, but returns only the view's current pages.
		/// </summary>
		public override IPageSource[] Resolve(PageHost host, String tableName, Boolean Refresh)
		{
			switch (tableName)
			{
				case "FileCustomAudioStreams":
					if (FileSystemSyncView.IsEnabled == false)
					{
						if (page != null) page.Owner.BeginUpdate();
						if (Refresh) paging = null;
						EnsurePaging(host.MinimumRows, host.CurrentPageIndex, Refresh);
						if (host != null) host.PagedDocument = Paging;
						IPageSource[] pages = Paging.GetCurrentPages();
						if (page != null) page.Owner.EndUpdate();
						return pages;
					}
					return null;
			}
			return base.Resolve(host, tableName, Refresh);
		}
		/// <summary>
		/// Asynchronous half of Resolve; the update it opens is closed by Find.
		/// </summary>
		public override IAsyncResult BeginResolve(PageHost host, String tableName, Boolean Refresh, System.Windows.Threading.Dispatcher targetDispatcher, AsyncCallback callback, Object asyncState)
		{
			switch (tableName)
			{
				case "FileCustomAudioStreams":
					if (FileSystemSyncView.IsEnabled == false)
					{
						if (page != null) page.Owner.BeginUpdate();
						if (Refresh) paging = null;
						return BeginLoadPaging(host.MinimumRows, host.CurrentPageIndex, Refresh, targetDispatcher, callback, asyncState);
					}
					return null;
			}
			return base.BeginResolve(host, tableName, Refresh, targetDispatcher, callback, asyncState);
		}
		/// <summary>
		/// Closes the update opened by BeginResolve and returns the current pages.
		/// </summary>
		public override IPageSource[] Find(PageHost host, String tableName, Boolean Refresh)
		{
			switch (tableName)
			{
				case "FileCustomAudioStreams":
					if (FileSystemSyncView.IsEnabled == false)
					{
						if (host != null) host.PagedDocument = Paging;
						IPageSource[] pages = Paging.GetCurrentPages();
						if (page != null) page.Owner.EndUpdate();
						return pages;
					}
					return null;
			}
			return base.Find(host, tableName, Refresh);
		}
		/// <summary>
		/// Moves the view forward by one page size when CanUndo allows it, then returns its groups.
		/// For example, with MinimumRows 20 it calls MovePage(20). A failed move returns null.
		/// Because succeeded starts true, the case where CanUndo is false returns an empty array
		/// rather than null.
		/// </summary>
		public override IPageSource[] FindByName(String tableName)
		{
			Boolean succeeded=true;
			List<IPageSource> found = null;
			switch(tableName)
			{
				case "FileCustomAudioStreams":
					if (FileSystemSyncView.IsEnabled) { return null; }
					found = new List<IPageSource>();
					if (Paging.CanUndo)
					{
						Paging.MovePage
							(Paging.MinimumRows, out succeeded);
						if (!succeeded)
						{
							break;
						}
						foreach (
							IPageSource pageSource
							in Paging.Groups
							)
							found.Add(pageSource);
					}
					break;
				default:
					return base.FindByName(tableName);
			}
			return succeeded ? found.ToArray() : null;
		}
		/// <summary>
		/// Mirror of FindByName: it checks CanRedo and moves by minus one page size, for example
		/// MovePage(-20). Results are the same: null on a failed move, an empty array when no move
		/// is allowed.
		/// </summary>
		public override IPageSource[] FindByPath(String tableName)
		{
			Boolean succeeded=true;
			List<IPageSource> found = null;
			switch(tableName)
			{
				case "FileCustomAudioStreams":
					if (FileSystemSyncView.IsEnabled) { return null; }
					found = new List<IPageSource>();
					if (Paging.CanRedo)
					{
						Paging.MovePage
							(-Paging.MinimumRows, out succeeded);
						if (!succeeded)
						{
							break;
						}
						foreach (
							IPageSource pageSource
							in Paging.Groups
							)
							found.Add(pageSource);
					}
					break;
				default:
					return base.FindByPath(tableName);
			}
			return succeeded ? found.ToArray() : null;
		}

		/// <summary>
		/// Each callback writes a UI change back into the record through the matching CLR property,
		/// with IsDeferred raised so OnRecordPropertyChanged only re-raises the change. Reading
		/// DataContext may itself reload the record; when none is found, the write is dropped. The
		/// registered name matches the CLR property name.
		/// </summary>
		public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(String), typeof(FileEntry4),
			new UIPropertyMetadata(null, new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
			{
				FileEntry4 view = obj as FileEntry4;
				if (view.DataContext == null) return;
				((RecordBase)view.DataContext).IsDeferred = true;
				view.Name = (String)e.NewValue;
				((RecordBase)view.DataContext).IsDeferred = false;
			})));
		/// <summary>
		/// Registered as "Path2", matching the CLR property, and written back the same way as Name.
		/// </summary>
		public static readonly DependencyProperty PathProperty = DependencyProperty.Register("Path2", typeof(String), typeof(FileEntry4),
			new UIPropertyMetadata(null, new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
			{
				FileEntry4 view = obj as FileEntry4;
				if (view.DataContext == null) return;
				((RecordBase)view.DataContext).IsDeferred = true;
				view.Path2 = (String)e.NewValue;
				((RecordBase)view.DataContext).IsDeferred = false;
			})));
		public static readonly DependencyProperty CategoryProperty = DependencyProperty.Register("Category", typeof(String), typeof(FileEntry4),
			new UIPropertyMetadata(null, new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
			{
				FileEntry4 view = obj as FileEntry4;
				if (view.DataContext == null) return;
				((RecordBase)view.DataContext).IsDeferred = true;
				view.Category = (String)e.NewValue;
				((RecordBase)view.DataContext).IsDeferred = false;
			})));
		public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(String), typeof(FileEntry4),
			new UIPropertyMetadata(null, new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
			{
				FileEntry4 view = obj as FileEntry4;
				if (view.DataContext == null) return;
				((RecordBase)view.DataContext).IsDeferred = true;
				view.Label = (String)e.NewValue;
				((RecordBase)view.DataContext).IsDeferred = false;
			})));
		public static readonly DependencyProperty DurationProperty = DependencyProperty.Register("Duration", typeof(Nullable<TimeSpan>), typeof(FileEntry4),
			new UIPropertyMetadata(null, new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
			{
				FileEntry4 view = obj as FileEntry4;
				if (view.DataContext == null) return;
				((RecordBase)view.DataContext).IsDeferred = true;
				view.Duration = (Nullable<TimeSpan>)e.NewValue;
				((RecordBase)view.DataContext).IsDeferred = false;
			})));
		public static readonly DependencyProperty BitrateProperty = DependencyProperty.Register("Bitrate", typeof(Nullable<Int32>), typeof(FileEntry4),
			new UIPropertyMetadata(null, new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
			{
				FileEntry4 view = obj as FileEntry4;
				if (view.DataContext == null) return;
				((RecordBase)view.DataContext).IsDeferred = true;
				view.Bitrate = (Nullable<Int32>)e.NewValue;
				((RecordBase)view.DataContext).IsDeferred = false;
			})));
		public static readonly DependencyProperty LanguageProperty = DependencyProperty.Register("Language", typeof(String), typeof(FileEntry4),
			new UIPropertyMetadata(null, new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
			{
				FileEntry4 view = obj as FileEntry4;
				if (view.DataContext == null) return;
				((RecordBase)view.DataContext).IsDeferred = true;
				view.Language = (String)e.NewValue;
				((RecordBase)view.DataContext).IsDeferred = false;
			})));
		public static readonly DependencyProperty ChannelsProperty = DependencyProperty.Register("Channels", typeof(Nullable<Int32>), typeof(FileEntry4),
			new UIPropertyMetadata(null, new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
			{
				FileEntry4 view = obj as FileEntry4;
				if (view.DataContext == null) return;
				((RecordBase)view.DataContext).IsDeferred = true;
				view.Channels = (Nullable<Int32>)e.NewValue;
				((RecordBase)view.DataContext).IsDeferred = false;
			})));
		/// <summary>
		/// By operator precedence, this skips when artwork is disabled on an editable item, or when
		/// there is no DataContext. For example, a non-editable item with artwork disabled and a
		/// record attached still writes back.
		/// </summary>
		public static readonly DependencyProperty ArtworkProperty = DependencyProperty.Register("Artwork", typeof(BitmapSource), typeof(FileEntry4),
			new UIPropertyMetadata(null, new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
			{
				FileEntry4 view = obj as FileEntry4;
				if (!view.IsArtworkEnabled && view.IsEditable || view.DataContext == null) return;
				((RecordBase)view.DataContext).IsDeferred = true;
				view.Artwork = (BitmapSource)e.NewValue;
				((RecordBase)view.DataContext).IsDeferred = false;
			})));
		/// <summary>
		/// Registered as "Tag3", matching the CLR property, and written back the same way as Name.
		/// </summary>
		public static readonly DependencyProperty TagProperty = DependencyProperty.Register("Tag3", typeof(String), typeof(FileEntry4),
			new UIPropertyMetadata(null, new PropertyChangedCallback((DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
			{
				FileEntry4 view = obj as FileEntry4;
				if (view.DataContext == null) return;
				((RecordBase)view.DataContext).IsDeferred = true;
				view.Tag3 = (String)e.NewValue;
				((RecordBase)view.DataContext).IsDeferred = false;
			})));
	}
}
