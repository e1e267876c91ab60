/*
 * Wraps one FileEntry8 record as a WPF DependencyObject whose dependency properties mirror the
 * record's fields in both directions. Record changes reach the dependency values through
 * OnEntityPropertyChanged and DispatchPropertyChanged. A changed dependency value runs a callback
 * that writes it back through the CLR setter with the record's IsDeferred raised, and that setter
 * marks IsModified. Field accessors run on the object's Dispatcher and read the record while
 * IsLoaded holds, else the stored dependency value. The rest serves four child collections as
 * lazily built paged sources, loaded directly or by Begin/End pairs and picked by the titles
 * Filters assigns.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Data.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.ComponentModel;
using System.Collections.Generic;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// Dependency values belong to the thread that created the instance. The CheckAccess and
	/// Dispatcher.Invoke branches in the field accessors exist so that other threads reach those
	/// values only through that thread.
	/// </summary>
	public class FileItemViewModel : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Registered read-only with the default "FileImage". Only code holding this protected key
		/// can change it, and this class never does, so Identifier returns that default here.
		/// </summary>
		protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileItemViewModel), new UIPropertyMetadata("FileImage", null));
		public string Identifier
		{
			get
			{
				return (string)GetValue(IdentifierProperty.DependencyProperty);
			}
		}
		public virtual string DisplayName
		{
			get
			{
				// The flag is not used. Label is trimmed; a null Label shows as empty. Example: a
				// Label of "  abc " gives "FileID = abc".
				return FormatDisplayName(true);
			}
		}
		string FormatDisplayName(bool full)
		{
			return string.Format("FileID = {0}", Label?.Trim());
		}
		public bool IsHidden
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// The setter discards its value, so every caller gets the one list created with the
		/// instance. Entries are WeakReferences and keep nothing alive.
		/// </summary>
		public List<WeakReference> Observers
		{
			get
			{
				return observers;
			}
			set
			{
			}
		}
		List<WeakReference> observers = new List<WeakReference>();
		/// <summary>
		/// A weak reference, so the view model never keeps its repository alive. Repository reads
		/// null before the first assignment and again once the target has been collected, and then
		/// the re-lookup of a released record finds nothing.
		/// </summary>
		WeakReference repositoryRef = null;
		/// <summary>
		/// Goes through the DataContext getter, so reading it can attach a record found by
		/// entityKey as a side effect. It is null when nothing is attached.
		/// </summary>
		public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record
		{
			get
			{
				return this.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase;
			}
		}
		public ImageSortColumns.FileRepository Repository
		{
			get
			{
				return repositoryRef == null ? null : repositoryRef.Target as ImageSortColumns.FileRepository;
			}
			set
			{
				// Assigning null stores a weak reference to null, which reads back as null just
				// like an unset reference.
				repositoryRef = new WeakReference(value);
			}
		}
		public override string ToString()
		{
			return DisplayName;
		}
		/// <summary>
		/// Exposes the owning page's filter, or null while no Page is assigned. The parameterless
		/// Load and Begin methods read PageIndex and CurrentPageIndex from this same filter.
		/// </summary>
		public IPagedDocument Document
		{
			get
			{
				return Page == null ? null : Page.Filter;
			}
		}
		/// <summary>
		/// Owning page, stored with no notification. When it has a Filter, the filter's indices
		/// replace the fixed values 20 and 50 used by the parameterless Load and Begin methods.
		/// </summary>
		SortableItemList12 page = null;
		public SortableItemList12 Page
		{
			get
			{
				return page;
			}
			set
			{
				page = value;
			}
		}
		/// <summary>
		/// A plain dependency property with default ContentMode.Normal and no change callback, so
		/// it never touches the record.
		/// </summary>
		public ContentMode ViewMode
		{
			get { return (ContentMode)GetValue(ViewModeProperty); }
			set { SetValue(ViewModeProperty, value); }
		}
		public object Tag = null;
		public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewMode", typeof(ContentMode), typeof(FileItemViewModel), new UIPropertyMetadata(ContentMode.Normal, null));
		/// <summary>
		/// Shared by all instances: any edit on any item sets it, and UpdateFromEntity leaves it
		/// as it was.
		/// </summary>
		public static bool AnyModified = false;
		public bool IsNew
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Writes the current Label and SecondaryKey into the record. Both getters return the
		/// record's own field while IsLoaded is true, so the copy only changes the record when
		/// IsLoaded is false and the dependency values differ. A record must be attached: fileEntry
		/// is cast and dereferenced without a null check.
		/// </summary>
		public void CopyToEntity()
		{
			((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Label = Label;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).SecondaryKey = SecondaryKey;
		}
		bool isModified = false;
		public bool IsModified
		{
			get
			{
				return isModified;
			}
			set
			{
				// Only a true value touches the shared AnyModified. Resetting an item to false
				// leaves that flag as it was for every instance.
				isModified = value;
				if (value) AnyModified = true;
			}
		}
		/// <summary>
		/// Stored on the attached record's IsHidden flag, not in the view model. With no record the
		/// getter reports true and the setter drops the value. The getter goes through DataContext,
		/// so reading it can attach a record from the repository.
		/// </summary>
		public bool IsExpanded
		{
			get
			{
				return DataContext == null ? true : ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)DataContext).IsHidden;
			}
			set
			{
				if (DataContext != null)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)DataContext).IsHidden = value;
			}
		}
		/// <summary>
		/// Stored on the record's IsPinned flag. It gates every field getter: true makes them read
		/// the record, false makes them return the dependency value last copied in. With no record
		/// it reports true, and reading it goes through DataContext, which tries to re-find the
		/// record by entityKey.
		/// </summary>
		public bool IsLoaded
		{
			get
			{
				return DataContext == null ? true : ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)DataContext).IsPinned;
			}
			set
			{
				if (DataContext != null)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)DataContext).IsPinned = value;
			}
		}
		/// <summary>
		/// One delegate instance is kept so that the -= in the DataContext setter removes exactly
		/// what += added.
		/// </summary>
		PropertyChangedEventHandler _delChanged = null;
		public bool IsLoading
		{
			get { return (bool)GetValue(IsLoadingProperty); }
			set { SetValue(IsLoadingProperty, value); }
		}
		public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.Register("IsLoading", typeof(bool), typeof(FileItemViewModel), new UIPropertyMetadata(false, null));
		/// <summary>
		/// The getter reads the record, not IsDirtyProperty. The setter writes both, so bindings on
		/// IsDirtyProperty only see changes made through this setter. Both accessors need an
		/// attached record.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				return fileEntry.IsDirty;
			}
			set
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDirty = value;
				SetValue(IsDirtyProperty, value);
			}
		}
		public static readonly DependencyProperty IsDirtyProperty = DependencyProperty.Register("IsDirty", typeof(bool), typeof(FileItemViewModel), new UIPropertyMetadata(false, null));
		/// <summary>
		/// The attached record, or null. Only the DataContext setter and UpdateFromEntity assign
		/// it. The field accessors cast it to ShareEntity, and its own flags back FileNameLoaded,
		/// ThumbnailLoaded and ExtensionLoaded.
		/// </summary>
		GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8 fileEntry = null;
		/// <summary>
		/// Raised only while the clear delegate in UpdateFromEntity runs. ClearValue fires the
		/// change callbacks, which read model.DataContext. Without this flag, that getter would
		/// look the record up by entityKey again and reattach it in the middle of the clear.
		/// </summary>
		bool suppressLoad = false;
		/// <summary>
		/// The Label last copied from the record, kept after the record is let go, and the key
		/// passed to Repository.FindEntity. It stays null until a record has been loaded, and Label
		/// changes reported by the record update it.
		/// </summary>
		string entityKey = null;
		public FileItemViewModel()
		{
			// Builds the handler once so the same instance can later be removed from the record.
			_delChanged = new PropertyChangedEventHandler(OnEntityPropertyChanged);
		}
		/// <summary>
		/// Goes through the DataContext setter, so a FileEntry8 is subscribed to and copied in. Any
		/// other ShareEntity leaves the view model without a record.
		/// </summary>
		public FileItemViewModel(GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity entity)
			: this()
		{
			this.DataContext = entity;
		}
		/// <summary>
		/// Virtual, so a subclass can change how records are attached. Every change callback reads
		/// this getter, so those callbacks can also trigger the repository lookup.
		/// </summary>
		public virtual GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity DataContext
		{
			get
			{
				// A record that was let go is looked up again by entityKey, which holds the last
				// Label seen, when Repository is set. suppressLoad turns the lookup off during a
				// clear.
				if (fileEntry == null && !suppressLoad)
				{
					GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity query = Repository?.FindEntity(entityKey);
					if (query != null)
						DataContext = query;
				}
				return fileEntry;
			}
			set
			{
				// Assigning the same instance does nothing. The handler is always detached from
				// the old record before a new one is taken, so a record never calls back into more
				// than one view model through this delegate. A null value detaches the handler and
				// releases fileEntry; a value that is not a FileEntry8 leaves fileEntry and its
				// handler as they were. In both cases no values are copied or cleared.
				if (value == fileEntry) return;
				if (fileEntry != null && (value == null || value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8))
					fileEntry.PropertyChanged -= _delChanged;
				if (value == null) fileEntry = null;
				if (value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8)
				{
					fileEntry = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8;
					if (fileEntry != null)
						fileEntry.PropertyChanged += _delChanged;
					UpdateFromEntity(fileEntry);
				}
			}
		}
		/// <summary>
		/// Copies every field of a FileEntry8 into the dependency properties on the UI thread, or
		/// clears them all for any other value. Each SetValue runs that field's change callback,
		/// which writes the same value back through the CLR setter. The setters compare first, so
		/// this round trip leaves the record and IsModified as they were. Unlike the DataContext
		/// setter, this method attaches no handler.
		/// </summary>
		protected virtual void UpdateFromEntity(GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity value)
		{
			// Reassigns fileEntry, so any value that is not a FileEntry8, null included, leaves
			// the view model without a record and takes the clear branch.
			fileEntry = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8;
			if (fileEntry != null)
			{
				var apply = new System.Threading.SendOrPostCallback(delegate(object v)
				{
					SetValue(LabelProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Label);
					// entityKey follows the Label at once, so a lookup after the record is
					// released uses the newest key.
					entityKey = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Label;
					SetValue(CaptionProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Caption);
					SetValue(SummaryProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Summary);
					SetValue(KeywordsProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Keywords);
					SetValue(WidthProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Width);
					SetValue(SecondaryKeyProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).SecondaryKey);
					SetValue(CommentProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Comment);
					// FileName is copied only once the record reports it loaded, and only if it
					// differs. Otherwise the dependency value keeps what it had, and the FileName
					// getter fetches it lazily.
					if (FileNameLoaded)
					{
						if ((string)GetValue(FileNameProperty) != ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).FileName)
							SetValue(FileNameProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).FileName);
					}
					SetValue(LocationProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Location);
					if (ThumbnailLoaded)
					{
						// The Thumbnail setter re-encodes and writes without comparing, and it
						// marks the item modified. copyingThumbnail makes ThumbnailProperty's
						// callback return early, so pushing the record's image into the view does
						// not write it back.
						copyingThumbnail = true;
						if ((BitmapSource)GetValue(ThumbnailProperty) != ToBitmap(((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail.ToArray() : null))
							SetValue(ThumbnailProperty, ToBitmap(((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail.ToArray() : null));
						copyingThumbnail = false;
					}
					SetValue(HeightProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Height);
					// Extension follows the FileName rule: copied only when the record reports it
					// loaded and the value differs.
					if (ExtensionLoaded)
					{
						if ((string)GetValue(ExtensionProperty) != ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Extension)
							SetValue(ExtensionProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Extension);
					}
					SetValue(SizeProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Size);
				});
				// Runs inline on the owning thread. From any other thread, the caller waits until
				// the UI thread runs the delegate at Background priority, which comes after input
				// and rendering work.
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(apply, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
				else
					apply.Invoke(null);
			}
			else
			{
				var clear = new System.Threading.SendOrPostCallback(delegate(object v)
				{
					// Clearing returns each property to its registered default, which is null for
					// every field here. entityKey is not cleared, so a later read can still find
					// the record by its last Label.
					suppressLoad = true;
					ClearValue(LabelProperty);
					ClearValue(CaptionProperty);
					ClearValue(SummaryProperty);
					ClearValue(KeywordsProperty);
					ClearValue(WidthProperty);
					ClearValue(SecondaryKeyProperty);
					ClearValue(CommentProperty);
					ClearValue(FileNameProperty);
					ClearValue(LocationProperty);
					ClearValue(ThumbnailProperty);
					ClearValue(HeightProperty);
					ClearValue(ExtensionProperty);
					ClearValue(SizeProperty);
					suppressLoad = false;
				});
				if (!this.Dispatcher.CheckAccess())
					this.Dispatcher.Invoke(clear, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
				else
					clear.Invoke(null);
			}
			// Loading or clearing a record counts as a clean state. Any modified flag raised by
			// the callbacks during the copy is dropped. The static AnyModified is shared by every
			// instance, so it is left as is because other instances may have raised it.
			IsModified = false;
		}
		public virtual event PropertyChangingEventHandler PropertyChanging;
		static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(String.Empty);
		/// <summary>
		/// Uses one static args object with an empty name. No args are allocated per call, and
		/// listeners learn nothing about which property is changing.
		/// </summary>
		protected virtual void RaisePropertyChanging()
		{
			if (PropertyChanging != null)
				PropertyChanging(this, emptyChangingArgs);
		}
		public virtual event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Allocates fresh args per call, with this instance as sender. The record-forwarding paths
		/// below instead raise PropertyChanged with the record as sender.
		/// </summary>
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		/// <summary>
		/// Handler attached to the current record. This class raises IsDeferred around its own
		/// writes to the record and around its lazy reads. Such a change is only forwarded,
		/// synchronously on the raising thread with the record as sender, and nothing is copied
		/// back into a dependency property whose callback may be running. Any other change is
		/// copied through DispatchPropertyChanged.
		/// </summary>
		void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var changed = sender as GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity;
			if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)changed).IsDeferred)
			{
				if (PropertyChanged != null)
					PropertyChanged(sender, e);
				return;
			}
			DispatchPropertyChanged(changed, e);
		}
		/// <summary>
		/// Copies the one field named by the event from fileEntry into its dependency property on
		/// the UI thread, then raises PropertyChanged with the record as sender. Unknown names are
		/// only forwarded. Each case compares first, so an unchanged value sets nothing and runs no
		/// change callback.
		/// </summary>
		protected virtual void DispatchPropertyChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity Item2, PropertyChangedEventArgs e)
		{
			var dispatch = new System.Threading.SendOrPostCallback(delegate(object v)
			{
				switch (e.PropertyName)
				{
					// A rename updates entityKey along with the dependency value. For example, a
					// Label going from "a" to "b" makes later repository lookups use "b".
					case "Label":
						if ((string)GetValue(LabelProperty) != ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Label)
						{
							SetValue(LabelProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Label);
							entityKey = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Label;
						}
						break;
					case "Caption":
						if ((string)GetValue(CaptionProperty) != ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Caption)
							SetValue(CaptionProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Caption);
						break;
					case "Summary":
						if ((string)GetValue(SummaryProperty) != ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Summary)
							SetValue(SummaryProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Summary);
						break;
					case "Keywords":
						if ((string)GetValue(KeywordsProperty) != ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Keywords)
							SetValue(KeywordsProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Keywords);
						break;
					// Lifted nullable comparison: null against 12.5 counts as changed, and null
					// against null does not. Height and Size below compare the same way.
					case "Width":
						if ((double?)GetValue(WidthProperty) != ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Width)
							SetValue(WidthProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Width);
						break;
					case "SecondaryKey":
						if ((string)GetValue(SecondaryKeyProperty) != ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).SecondaryKey)
							SetValue(SecondaryKeyProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).SecondaryKey);
						break;
					case "Comment":
						if ((string)GetValue(CommentProperty) != ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Comment)
							SetValue(CommentProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Comment);
						break;
					case "FileName":
						if ((string)GetValue(FileNameProperty) != ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).FileName)
							SetValue(FileNameProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).FileName);
						break;
					case "Location":
						if ((string)GetValue(LocationProperty) != ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Location)
							SetValue(LocationProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Location);
						break;
					// copyingThumbnail keeps ThumbnailProperty's callback from re-encoding the
					// freshly decoded image into the record and marking the item modified.
					case "Thumbnail":
						copyingThumbnail = true;
						if ((BitmapSource)GetValue(ThumbnailProperty) != ToBitmap(((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail.ToArray() : null))
							SetValue(ThumbnailProperty, ToBitmap(((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail.ToArray() : null));
						copyingThumbnail = false;
						break;
					case "Height":
						if ((double?)GetValue(HeightProperty) != ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Height)
							SetValue(HeightProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Height);
						break;
					case "Extension":
						if ((string)GetValue(ExtensionProperty) != ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Extension)
							SetValue(ExtensionProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Extension);
						break;
					case "Size":
						if ((double?)GetValue(SizeProperty) != ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Size)
							SetValue(SizeProperty, ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Size);
						break;
					default:
						break;
				}
				// Raised after the copy, so a listener that reads the view model sees the new
				// dependency value.
				if (this.PropertyChanged != null)
					this.PropertyChanged(Item2, e);
			});
			if (!this.Dispatcher.CheckAccess())
				this.Dispatcher.Invoke(dispatch, System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
			else
				dispatch.Invoke(null);
		}
		/// <summary>
		/// Same as Create(false): a new view model wrapping a fresh FileEntry8.
		/// </summary>
		public static FileItemViewModel Create()
		{
			return Create(false);
		}
		/// <summary>
		/// With withoutEntity false, wraps a new FileEntry8 and turns off its IsHidden and IsPinned
		/// flags through IsExpanded and IsLoaded. The field getters then return dependency values.
		/// While FileSystemSyncView.IsInitialized is true, that branch throws instead. With
		/// withoutEntity true there is no record, so IsExpanded and IsLoaded read true. Both
		/// results start with IsModified true, which also raises AnyModified.
		/// </summary>
		public static FileItemViewModel Create(bool withoutEntity)
		{
			FileItemViewModel created = null;
			if (!withoutEntity)
			{
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					created = new FileItemViewModel(new GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8());
				else
					throw new Exception("");
				created.IsExpanded = false;
				created.IsLoaded = false;
			}
			else
				created = new FileItemViewModel();
			if (created != null)
			{
				created.IsModified = true;
			}
			return created;
		}
		/// <summary>
		/// Empty hooks that subclasses can override.
		/// </summary>
		public virtual void OnActivated()
		{
		}
		public virtual void OnDeactivated()
		{
		}
		/// <summary>
		/// Evaluates the same delegate either inline on the owning thread or through a blocking
		/// Dispatcher.Invoke at Background priority. While IsLoaded holds, it re-finds a released
		/// record by entityKey and returns the record's Label. Otherwise, or when no record turns
		/// up, it returns LabelProperty, which holds whatever UpdateFromEntity or
		/// DispatchPropertyChanged last stored.
		/// </summary>
		public string Label
		{
			get
			{
				return
					this.Dispatcher.CheckAccess()
					? (string)new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = this.Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Label;
						}
						return (string)GetValue(LabelProperty);
					}).Invoke(null)
					: (string)this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Label;
						}
						return (string)GetValue(LabelProperty);
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
			}
			set
			{
			}
		}
		/// <summary>
		/// No change callback: setting it, as UpdateFromEntity and DispatchPropertyChanged do,
		/// never writes the record.
		/// </summary>
		public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(FileItemViewModel), new UIPropertyMetadata(null, null));
		/// <summary>
		/// The getter follows the Label pattern. The setter writes the record only when the value
		/// differs, and only then raises IsModified and AnyModified. A record must be attached,
		/// because fileEntry is dereferenced unchecked.
		/// </summary>
		public string Caption
		{
			get
			{
				return
					this.Dispatcher.CheckAccess()
					? (string)new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = this.Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Caption;
						}
						return (string)GetValue(CaptionProperty);
					}).Invoke(null)
					: (string)this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Caption;
						}
						return (string)GetValue(CaptionProperty);
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
			}
			set
			{
				// Both branches run the same comparison. The off-thread branch blocks until the UI
				// thread has applied it.
				if (this.Dispatcher.CheckAccess())
					new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Caption != value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Caption = value;
							IsModified = true;
							AnyModified = true;
						}
					}).Invoke(value);
				else
					this.Dispatcher.Invoke(new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Caption != value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Caption = value;
							IsModified = true;
							AnyModified = true;
						}
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
			}
		}
		/// <summary>
		/// Pushes a changed dependency value into the record through the Caption setter, with
		/// IsDeferred raised around the write so that any PropertyChanged the record raises
		/// meanwhile is only forwarded. Example: a binding changes Caption from "A" to "B"; the
		/// setter sees "A" != "B", writes it and marks the item modified. When UpdateFromEntity
		/// sets "A" while the record already holds "A", nothing is marked. With no record the
		/// callback returns at once.
		/// </summary>
		public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(FileItemViewModel), new UIPropertyMetadata((string)null, (obj, e) =>
		{
			var model = obj as FileItemViewModel;
			if (model.DataContext == null) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = true;
			model.Caption = (string)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = false;
		}));
		/// <summary>
		/// Same getter and setter scheme as Caption, applied to the record's Summary.
		/// </summary>
		public string Summary
		{
			get
			{
				return
					this.Dispatcher.CheckAccess()
					? (string)new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = this.Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Summary;
						}
						return (string)GetValue(SummaryProperty);
					}).Invoke(null)
					: (string)this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Summary;
						}
						return (string)GetValue(SummaryProperty);
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
			}
			set
			{
				if (this.Dispatcher.CheckAccess())
					new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Summary != value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Summary = value;
							IsModified = true;
							AnyModified = true;
						}
					}).Invoke(value);
				else
					this.Dispatcher.Invoke(new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Summary != value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Summary = value;
							IsModified = true;
							AnyModified = true;
						}
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
			}
		}
		/// <summary>
		/// Same round trip as CaptionProperty, through the Summary setter.
		/// </summary>
		public static readonly DependencyProperty SummaryProperty = DependencyProperty.Register("Summary", typeof(string), typeof(FileItemViewModel), new UIPropertyMetadata((string)null, (obj, e) =>
		{
			var model = obj as FileItemViewModel;
			if (model.DataContext == null) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = true;
			model.Summary = (string)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = false;
		}));
		/// <summary>
		/// Same getter and setter scheme as Caption, applied to the record's Keywords.
		/// </summary>
		public string Keywords
		{
			get
			{
				return
					this.Dispatcher.CheckAccess()
					? (string)new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = this.Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Keywords;
						}
						return (string)GetValue(KeywordsProperty);
					}).Invoke(null)
					: (string)this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Keywords;
						}
						return (string)GetValue(KeywordsProperty);
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
			}
			set
			{
				if (this.Dispatcher.CheckAccess())
					new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Keywords != value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Keywords = value;
							IsModified = true;
							AnyModified = true;
						}
					}).Invoke(value);
				else
					this.Dispatcher.Invoke(new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Keywords != value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Keywords = value;
							IsModified = true;
							AnyModified = true;
						}
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
			}
		}
		/// <summary>
		/// Same round trip as CaptionProperty, through the Keywords setter.
		/// </summary>
		public static readonly DependencyProperty KeywordsProperty = DependencyProperty.Register("Keywords", typeof(string), typeof(FileItemViewModel), new UIPropertyMetadata((string)null, (obj, e) =>
		{
			var model = obj as FileItemViewModel;
			if (model.DataContext == null) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = true;
			model.Keywords = (string)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = false;
		}));
		/// <summary>
		/// Nullable number using the Caption scheme. The getter's double? result is boxed through
		/// the callback's object return and unboxed by the cast.
		/// </summary>
		public double? Width
		{
			get
			{
				return
					this.Dispatcher.CheckAccess()
					? (double?)new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = this.Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Width;
						}
						return (double?)GetValue(WidthProperty);
					}).Invoke(null)
					: (double?)this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Width;
						}
						return (double?)GetValue(WidthProperty);
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
			}
			set
			{
				if (this.Dispatcher.CheckAccess())
					new System.Threading.SendOrPostCallback((object v) =>
					{
						// Presence is compared first and values only when both are present. A
						// record holding 3.0 and a new value of null counts as a change, and null
						// against null does not.
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Width.HasValue != value.HasValue ||
						value.HasValue && ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Width.Value != value.Value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Width = value;
							IsModified = true;
							AnyModified = true;
						}
					}).Invoke(value);
				else
					this.Dispatcher.Invoke(new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Width.HasValue != value.HasValue ||
						value.HasValue && ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Width.Value != value.Value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Width = value;
							IsModified = true;
							AnyModified = true;
						}
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
			}
		}
		/// <summary>
		/// Same round trip as CaptionProperty, through the Width setter.
		/// </summary>
		public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(double?), typeof(FileItemViewModel), new UIPropertyMetadata((double?)null, (obj, e) =>
		{
			var model = obj as FileItemViewModel;
			if (model.DataContext == null) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = true;
			model.Width = (double?)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = false;
		}));
		/// <summary>
		/// Read like Label, preferring the record while IsLoaded holds.
		/// </summary>
		public string SecondaryKey
		{
			get
			{
				return
					this.Dispatcher.CheckAccess()
					? (string)new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = this.Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).SecondaryKey;
						}
						return (string)GetValue(SecondaryKeyProperty);
					}).Invoke(null)
					: (string)this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).SecondaryKey;
						}
						return (string)GetValue(SecondaryKeyProperty);
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
			}
			set
			{
			}
		}
		/// <summary>
		/// No change callback, so values reach this property only from UpdateFromEntity and
		/// DispatchPropertyChanged.
		/// </summary>
		public static readonly DependencyProperty SecondaryKeyProperty = DependencyProperty.Register("SecondaryKey", typeof(string), typeof(FileItemViewModel), new UIPropertyMetadata(null, null));
		/// <summary>
		/// Same getter and setter scheme as Caption, applied to the record's Comment.
		/// </summary>
		public string Comment
		{
			get
			{
				return
					this.Dispatcher.CheckAccess()
					? (string)new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = this.Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Comment;
						}
						return (string)GetValue(CommentProperty);
					}).Invoke(null)
					: (string)this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Comment;
						}
						return (string)GetValue(CommentProperty);
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
			}
			set
			{
				if (this.Dispatcher.CheckAccess())
					new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Comment != value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Comment = value;
							IsModified = true;
							AnyModified = true;
						}
					}).Invoke(value);
				else
					this.Dispatcher.Invoke(new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Comment != value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Comment = value;
							IsModified = true;
							AnyModified = true;
						}
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
			}
		}
		/// <summary>
		/// Same round trip as CaptionProperty, through the Comment setter.
		/// </summary>
		public static readonly DependencyProperty CommentProperty = DependencyProperty.Register("Comment", typeof(string), typeof(FileItemViewModel), new UIPropertyMetadata((string)null, (obj, e) =>
		{
			var model = obj as FileItemViewModel;
			if (model.DataContext == null) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = true;
			model.Comment = (string)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = false;
		}));
		/// <summary>
		/// Loaded lazily. Until FileNameFetched is true, a read while IsLoaded holds raises
		/// IsDeferred and reads the record's FileName; a non-null value is stored in
		/// FileNameProperty, and a null is returned without touching it. FileNameFetched then takes
		/// the record's FileNameLoaded, so the fetch repeats on every read until the record reports
		/// the field loaded. After that the record is read directly. With IsLoaded false, the
		/// stored dependency value is returned.
		/// </summary>
		public string FileName
		{
			get
			{
				return
					this.Dispatcher.CheckAccess()
					? (string)new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded && !FileNameFetched)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = true;
							if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).FileName != null)
							{
								var result = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).FileName;
								FileNameFetched = FileNameLoaded;
								// SetValue runs FileNameProperty's callback, which returns early
								// while the record has not reported the field loaded. Otherwise
								// the setter it calls sees an equal value and only sets
								// FileNameFetched.
								SetValue(FileNameProperty, result);
								((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = false;
								return result;
							}
							else
							{
								((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = false;
								FileNameFetched = FileNameLoaded;
								return null;
							}
						}
						else if (IsLoaded && fileEntry != null)
							return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).FileName;
						return (string)GetValue(FileNameProperty);
					}).Invoke(null)
					: (string)this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded && !FileNameFetched)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = true;
							if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).FileName != null)
							{
								var result = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).FileName;
								FileNameFetched = FileNameLoaded;
								SetValue(FileNameProperty, result);
								((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = false;
								return result;
							}
							else
							{
								((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = false;
								FileNameFetched = FileNameLoaded;
								return null;
							}
						}
						else if (IsLoaded && fileEntry != null)
							return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).FileName;
						return (string)GetValue(FileNameProperty);
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
			}
			// Writes the record only when the value differs, but it always sets FileNameFetched,
			// so later reads take the direct path even after an unchanged assignment.
			set
			{
				if (this.Dispatcher.CheckAccess())
					new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).FileName != value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).FileName = value;
							IsModified = true;
							AnyModified = true;
						}
						FileNameFetched = true;
					}).Invoke(value);
				else
					this.Dispatcher.Invoke(new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).FileName != value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).FileName = value;
							IsModified = true;
							AnyModified = true;
						}
						FileNameFetched = true;
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
			}
		}
		/// <summary>
		/// Skips the write-back while IsLoaded holds and the record has not reported FileName
		/// loaded, and also when there is no record. Example: IsLoaded true with FileNameLoaded
		/// false returns; IsLoaded false with a record attached writes through the setter.
		/// </summary>
		public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register("FileName", typeof(string), typeof(FileItemViewModel), new UIPropertyMetadata((string)null, (obj, e) =>
		{
			var model = obj as FileItemViewModel;
			if (!model.FileNameLoaded && model.IsLoaded || model.DataContext == null) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = true;
			model.FileName = (string)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = false;
		}));
		/// <summary>
		/// Kept on the view model, not the record. The lazy getter sets it from FileNameLoaded, and
		/// the setter sets it to true.
		/// </summary>
		bool fileNameFetched = false;
		public bool FileNameFetched
		{
			get
			{
				return fileNameFetched;
			}
			set
			{
				fileNameFetched = value;
			}
		}
		/// <summary>
		/// Proxies the record's own FileNameLoaded. It reads false without a record, and
		/// assignments are dropped without one.
		/// </summary>
		public bool FileNameLoaded
		{
			get
			{
				return fileEntry != null ? fileEntry.FileNameLoaded : false;
			}
			set
			{
				if (fileEntry != null)
				{
					fileEntry.FileNameLoaded = value;
				}
			}
		}
		/// <summary>
		/// Same getter and setter scheme as Caption, applied to the record's Location.
		/// </summary>
		public string Location
		{
			get
			{
				return
					this.Dispatcher.CheckAccess()
					? (string)new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = this.Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Location;
						}
						return (string)GetValue(LocationProperty);
					}).Invoke(null)
					: (string)this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Location;
						}
						return (string)GetValue(LocationProperty);
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
			}
			set
			{
				if (this.Dispatcher.CheckAccess())
					new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Location != value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Location = value;
							IsModified = true;
							AnyModified = true;
						}
					}).Invoke(value);
				else
					this.Dispatcher.Invoke(new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Location != value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Location = value;
							IsModified = true;
							AnyModified = true;
						}
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
			}
		}
		/// <summary>
		/// Same round trip as CaptionProperty, through the Location setter.
		/// </summary>
		public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("Location", typeof(string), typeof(FileItemViewModel), new UIPropertyMetadata((string)null, (obj, e) =>
		{
			var model = obj as FileItemViewModel;
			if (model.DataContext == null) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = true;
			model.Location = (string)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = false;
		}));
		/// <summary>
		/// Same lazy fetch as FileName. The record's bytes are decoded by ToBitmap, and once
		/// fetched, every direct read decodes them again.
		/// </summary>
		public BitmapSource Thumbnail
		{
			get
			{
				return
					this.Dispatcher.CheckAccess()
					? (BitmapSource)new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded && !ThumbnailFetched)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = true;
							if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail != null)
							{
								var result = ToBitmap(((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail.ToArray() : null);
								ThumbnailFetched = ThumbnailLoaded;
								SetValue(ThumbnailProperty, result);
								((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = false;
								return result;
							}
							else
							{
								((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = false;
								ThumbnailFetched = ThumbnailLoaded;
								return null;
							}
						}
						else if (IsLoaded && fileEntry != null)
							return ToBitmap(((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail.ToArray() : null);
						return (BitmapSource)GetValue(ThumbnailProperty);
					}).Invoke(null)
					: (BitmapSource)this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded && !ThumbnailFetched)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = true;
							if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail != null)
							{
								var result = ToBitmap(((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail.ToArray() : null);
								ThumbnailFetched = ThumbnailLoaded;
								SetValue(ThumbnailProperty, result);
								((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = false;
								return result;
							}
							else
							{
								((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = false;
								ThumbnailFetched = ThumbnailLoaded;
								return null;
							}
						}
						else if (IsLoaded && fileEntry != null)
							return ToBitmap(((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail != null ? ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail.ToArray() : null);
						return (BitmapSource)GetValue(ThumbnailProperty);
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
			}
			set
			{
				// Encodes the image as PNG and writes it without comparing, so every assignment
				// marks the item modified, even one carrying the same picture. A null value stores
				// no bytes. ThumbnailFetched is set so that later reads decode the record
				// directly.
				if (this.Dispatcher.CheckAccess())
					new System.Threading.SendOrPostCallback((object v) =>
					{
						((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail = value == null ? null : new System.Data.Linq.Binary(EncodeImage(value, "png"));
						IsModified = true;
						AnyModified = true;
						ThumbnailFetched = true;
					}).Invoke(value);
				else
					this.Dispatcher.Invoke(new System.Threading.SendOrPostCallback((object v) =>
					{
						((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Thumbnail = value == null ? null : new System.Data.Linq.Binary(EncodeImage(value, "png"));
						IsModified = true;
						AnyModified = true;
						ThumbnailFetched = true;
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
			}
		}
		/// <summary>
		/// Returns early when IsLoaded holds but the record has not reported the thumbnail loaded,
		/// while copyingThumbnail is set, or when there is no record. Otherwise the new image goes
		/// through the Thumbnail setter.
		/// </summary>
		public static readonly DependencyProperty ThumbnailProperty = DependencyProperty.Register("Thumbnail", typeof(BitmapSource), typeof(FileItemViewModel), new UIPropertyMetadata((BitmapSource)null, (obj, e) =>
		{
			var model = obj as FileItemViewModel;
			if (!model.ThumbnailLoaded && model.IsLoaded || model.copyingThumbnail || model.DataContext == null) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = true;
			model.Thumbnail = (BitmapSource)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = false;
		}));
		bool thumbnailFetched = false;
		/// <summary>
		/// Raised only around the two places that push the record's image into ThumbnailProperty,
		/// so the callback can tell those copies apart from other changes.
		/// </summary>
		bool copyingThumbnail = false;
		public bool ThumbnailFetched
		{
			get
			{
				return thumbnailFetched;
			}
			set
			{
				thumbnailFetched = value;
			}
		}
		/// <summary>
		/// Proxies the record's ThumbnailLoaded. It reads false without a record, and assignments
		/// are dropped without one.
		/// </summary>
		public bool ThumbnailLoaded
		{
			get
			{
				return fileEntry != null ? fileEntry.ThumbnailLoaded : false;
			}
			set
			{
				if (fileEntry != null)
				{
					fileEntry.ThumbnailLoaded = value;
				}
			}
		}
		/// <summary>
		/// Nullable number using the Width scheme, applied to the record's Height.
		/// </summary>
		public double? Height
		{
			get
			{
				return
					this.Dispatcher.CheckAccess()
					? (double?)new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = this.Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Height;
						}
						return (double?)GetValue(HeightProperty);
					}).Invoke(null)
					: (double?)this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Height;
						}
						return (double?)GetValue(HeightProperty);
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
			}
			set
			{
				if (this.Dispatcher.CheckAccess())
					new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Height.HasValue != value.HasValue ||
						value.HasValue && ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Height.Value != value.Value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Height = value;
							IsModified = true;
							AnyModified = true;
						}
					}).Invoke(value);
				else
					this.Dispatcher.Invoke(new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Height.HasValue != value.HasValue ||
						value.HasValue && ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Height.Value != value.Value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Height = value;
							IsModified = true;
							AnyModified = true;
						}
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
			}
		}
		/// <summary>
		/// Same round trip as CaptionProperty, through the Height setter.
		/// </summary>
		public static readonly DependencyProperty HeightProperty = DependencyProperty.Register("Height", typeof(double?), typeof(FileItemViewModel), new UIPropertyMetadata((double?)null, (obj, e) =>
		{
			var model = obj as FileItemViewModel;
			if (model.DataContext == null) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = true;
			model.Height = (double?)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = false;
		}));
		/// <summary>
		/// Same lazy fetch and always-set fetched flag as FileName, applied to the record's
		/// Extension.
		/// </summary>
		public string Extension
		{
			get
			{
				return
					this.Dispatcher.CheckAccess()
					? (string)new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded && !ExtensionFetched)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = true;
							if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Extension != null)
							{
								var result = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Extension;
								ExtensionFetched = ExtensionLoaded;
								SetValue(ExtensionProperty, result);
								((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = false;
								return result;
							}
							else
							{
								((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = false;
								ExtensionFetched = ExtensionLoaded;
								return null;
							}
						}
						else if (IsLoaded && fileEntry != null)
							return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Extension;
						return (string)GetValue(ExtensionProperty);
					}).Invoke(null)
					: (string)this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded && !ExtensionFetched)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = true;
							if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Extension != null)
							{
								var result = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Extension;
								ExtensionFetched = ExtensionLoaded;
								SetValue(ExtensionProperty, result);
								((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = false;
								return result;
							}
							else
							{
								((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)fileEntry).IsDeferred = false;
								ExtensionFetched = ExtensionLoaded;
								return null;
							}
						}
						else if (IsLoaded && fileEntry != null)
							return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Extension;
						return (string)GetValue(ExtensionProperty);
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
			}
			set
			{
				if (this.Dispatcher.CheckAccess())
					new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Extension != value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Extension = value;
							IsModified = true;
							AnyModified = true;
						}
						ExtensionFetched = true;
					}).Invoke(value);
				else
					this.Dispatcher.Invoke(new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Extension != value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Extension = value;
							IsModified = true;
							AnyModified = true;
						}
						ExtensionFetched = true;
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
			}
		}
		/// <summary>
		/// Same guard as FileNameProperty's callback, using ExtensionLoaded.
		/// </summary>
		public static readonly DependencyProperty ExtensionProperty = DependencyProperty.Register("Extension", typeof(string), typeof(FileItemViewModel), new UIPropertyMetadata((string)null, (obj, e) =>
		{
			var model = obj as FileItemViewModel;
			if (!model.ExtensionLoaded && model.IsLoaded || model.DataContext == null) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = true;
			model.Extension = (string)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = false;
		}));
		/// <summary>
		/// Kept on the view model. The lazy getter sets it from ExtensionLoaded, and the setter
		/// sets it to true.
		/// </summary>
		bool extensionFetched = false;
		public bool ExtensionFetched
		{
			get
			{
				return extensionFetched;
			}
			set
			{
				extensionFetched = value;
			}
		}
		/// <summary>
		/// Proxies the record's ExtensionLoaded. It reads false without a record, and assignments
		/// are dropped without one.
		/// </summary>
		public bool ExtensionLoaded
		{
			get
			{
				return fileEntry != null ? fileEntry.ExtensionLoaded : false;
			}
			set
			{
				if (fileEntry != null)
				{
					fileEntry.ExtensionLoaded = value;
				}
			}
		}
		/// <summary>
		/// Nullable number using the Width scheme, applied to the record's Size.
		/// </summary>
		public double? Size
		{
			get
			{
				return
					this.Dispatcher.CheckAccess()
					? (double?)new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = this.Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Size;
						}
						return (double?)GetValue(SizeProperty);
					}).Invoke(null)
					: (double?)this.Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(delegate(object v)
					{
						if (IsLoaded)
						{
							if (fileEntry == null)
							{
								GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity q = Repository?.FindEntity(entityKey);
								if (q != null)
									DataContext = q;
							}
							if (fileEntry != null)
								return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Size;
						}
						return (double?)GetValue(SizeProperty);
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { null });
			}
			set
			{
				if (this.Dispatcher.CheckAccess())
					new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Size.HasValue != value.HasValue ||
						value.HasValue && ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Size.Value != value.Value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Size = value;
							IsModified = true;
							AnyModified = true;
						}
					}).Invoke(value);
				else
					this.Dispatcher.Invoke(new System.Threading.SendOrPostCallback((object v) =>
					{
						if (((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Size.HasValue != value.HasValue ||
						value.HasValue && ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Size.Value != value.Value)
						{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareEntity)fileEntry).Size = value;
							IsModified = true;
							AnyModified = true;
						}
					}), System.Windows.Threading.DispatcherPriority.Background, new object[] { value });
			}
		}
		/// <summary>
		/// Same round trip as CaptionProperty, through the Size setter.
		/// </summary>
		public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(double?), typeof(FileItemViewModel), new UIPropertyMetadata((double?)null, (obj, e) =>
		{
			var model = obj as FileItemViewModel;
			if (model.DataContext == null) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = true;
			model.Size = (double?)e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)model.DataContext).IsDeferred = false;
		}));
		/// <summary>
		/// Decodes stored image bytes with ImageSourceConverter. Null data, undecodable data and a
		/// result that is not a BitmapSource all give null: any converter exception is caught, and
		/// the result is cast with as.
		/// </summary>
		BitmapSource ToBitmap(byte[] data)
		{
			var converter = new ImageSourceConverter();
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
		/// Wraps the image in one BitmapFrame and returns the bytes the chosen encoder writes. The
		/// switch is case-sensitive, and unlisted names fall back to PNG, so "PNG" in capitals also
		/// yields PNG. This class only passes "png".
		/// </summary>
		byte[] EncodeImage(BitmapSource data, string codec)
		{
			BitmapEncoder encoder;
			switch (codec)
			{
				case "png":
					encoder = new PngBitmapEncoder();
					break;
				case "gif":
					encoder = new GifBitmapEncoder();
					break;
				case "jpeg":
					encoder = new JpegBitmapEncoder();
					break;
				case "tiff":
					encoder = new TiffBitmapEncoder();
					break;
				case "bmp":
					encoder = new BmpBitmapEncoder();
					break;
				default:
					encoder = new PngBitmapEncoder();
					break;
			}
			encoder.Frames.Add(BitmapFrame.Create(data));
			var stream = new System.IO.MemoryStream();
			encoder.Save(stream);
			return stream.ToArray();
		}
		/// <summary>
		/// Cached handler group, plus the dispatcher that the End methods move onto.
		/// </summary>
		FileItemView handlerGroup = null;
		Dispatcher callbackDispatcher = null;
		/// <summary>
		/// Reuses the cached group while its record is not dirty. Once that record is dirty, or
		/// nothing is cached, it looks the group up again by Label in
		/// FileSystemSyncView.HandlerGroups and caches whatever comes back, null included.
		/// </summary>
		public FileItemView HandlerGroupProp
		{
			get
			{
				if (handlerGroup != null && !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)handlerGroup.DataContext).IsDirty)
					return handlerGroup;
				else
				{
					handlerGroup = GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.HandlerGroups.FindItemByKey(Label);
					return handlerGroup;
				}
			}
			// Caches the value. While IsInitialized is false, it also stores the group's
			// AccessKeyEntry on the record, so value must not be null there, because its
			// DataContext is read unchecked.
			set
			{
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).HandlerGroup = value.DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry;
				handlerGroup = value;
			}
		}
		/// <summary>
		/// Always puts HandlerGroupProp first. Extra nodes are merged with Union, which keeps first
		/// occurrences in order and drops repeats: group H with extras [A, H, A] gives [H, A].
		/// </summary>
		public virtual IDocumentEntity[] Children
		{
			get
			{
				if (ExtraChildNodes == null || ExtraChildNodes.Length == 0)
					return new IDocumentEntity[]
			{
				HandlerGroupProp,
			};
				else
					return new IDocumentEntity[]
			{
				HandlerGroupProp,
			}.Union(ExtraChildNodes).ToArray();
			}
		}
		/// <summary>
		/// Cached custom-handler page: null until first built, and null again after Save, Discard
		/// or a Refresh drops it. The done flag is shared by the End method and the async worker.
		/// </summary>
		PagedFileView2 customHandlerPage = null;
		bool customHandlerLoadDone = false;
		/// <summary>
		/// Drops the cached page of each listed kind, or of all four when kinds is null, so the
		/// next access rebuilds it. While IsInitialized is false, it also flags the record to
		/// reload that collection. Image maps to custom handlers and Handlers to file handlers.
		/// Example: Save(new[] { RecordKind.Exifs }) clears exifPage and sets ExifsLoaded to false,
		/// and the other three pages stay cached.
		/// </summary>
		public virtual void Save(RecordKind[] kinds = null)
		{
			if (kinds == null || kinds.Contains(RecordKind.Image))
			{
				customHandlerPage = null;
				if (!FileSystemSyncView.IsInitialized)
					(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).CustomHandlersLoaded = false;
			}
			if (kinds == null || kinds.Contains(RecordKind.Handlers))
			{
				fileHandlerPage = null;
				if (!FileSystemSyncView.IsInitialized)
					(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).NeedsFileReload = true;
			}
			if (kinds == null || kinds.Contains(RecordKind.Exifs))
			{
				exifPage = null;
				if (!FileSystemSyncView.IsInitialized)
					(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).ExifsLoaded = false;
			}
			if (kinds == null || kinds.Contains(RecordKind.VectorGraphics))
			{
				vectorPage = null;
				if (!FileSystemSyncView.IsInitialized)
					(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).VectorGraphicsLoaded = false;
			}
		}
		/// <summary>
		/// Drops all four cached pages, like Save with no kinds. While IsInitialized is false, it
		/// also empties the record's CustomImageHandlers, ImageExifs and VectorGraphics
		/// collections. File handlers are only flagged for reload, not emptied.
		/// </summary>
		public virtual void Discard()
		{
			customHandlerPage = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).CustomHandlersLoaded = false;
				(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).CustomImageHandlers.Clear();
			}
			fileHandlerPage = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).NeedsFileReload = true;
			}
			exifPage = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).ExifsLoaded = false;
				(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).ImageExifs.Clear();
			}
			vectorPage = null;
			if (!FileSystemSyncView.IsInitialized)
			{
				(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).VectorGraphicsLoaded = false;
				(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).VectorGraphics.Clear();
			}
		}
		/// <summary>
		/// Built on first read. The setter accepts only null, which drops the cache; any other
		/// value is ignored.
		/// </summary>
		public PagedFileView2 CustomHandlerPage
		{
			get
			{
				if (customHandlerPage == null)
					LoadCustomHandlerPage();
				return customHandlerPage;
			}
			set
			{
				if (value == null)
					customHandlerPage = null;
			}
		}
		/// <summary>
		/// Takes the indices from the owning page's filter when there is one, else the fixed values
		/// 20 and 50.
		/// </summary>
		public void LoadCustomHandlerPage()
		{
			if (Page != null && Page.Filter != null)
				LoadCustomHandlerPage(Page.Filter.PageIndex, Page.Filter.CurrentPageIndex, false);
			else
				LoadCustomHandlerPage(20, 50, false);
		}
		/// <summary>
		/// Returns at once when a page is cached and Refresh is false. Otherwise it creates the
		/// page if needed, applies the indices and binds the record's collection. It calls no
		/// Reload. Example: a cached page at PageIndex 20, called with (20, 3, true), keeps
		/// PageIndex, takes CurrentPageIndex 3, clears CustomHandlersLoaded and rebinds.
		/// </summary>
		public void LoadCustomHandlerPage(int pageIndex, int currentPageIndex, bool Refresh)
		{
			if (!Refresh && customHandlerPage != null)
				return;
			if (customHandlerPage == null)
				customHandlerPage = new PagedFileView2();
			// Only differing values are assigned. pageIndex goes to both PageIndex and
			// PrefetchPages.
			if (!(customHandlerPage.PageIndex == pageIndex))
			{
				customHandlerPage.PageIndex = pageIndex;
				customHandlerPage.PrefetchPages = pageIndex;
			}
			if (!(customHandlerPage.CurrentPageIndex == currentPageIndex))
				customHandlerPage.CurrentPageIndex = currentPageIndex;
			// The record's collection is bound only while IsInitialized is false, and Refresh then
			// also clears CustomHandlersLoaded.
			if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).CustomHandlersLoaded = false;
				customHandlerPage.AppRowSource = (DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).CustomImageHandlers;
			}
		}
		public IAsyncResult BeginLoadCustomHandlerPage(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (Page != null && Page.Filter != null)
				return BeginLoadCustomHandlerPage(Page.Filter.PageIndex, Page.Filter.CurrentPageIndex, false, dispatcher, callback, state);
			else
				return BeginLoadCustomHandlerPage(20, 50, false, dispatcher, callback, state);
		}
		/// <summary>
		/// When a page is cached and Refresh is false, it calls the callback synchronously with a
		/// CompletedAsyncResult and returns null, so callers must accept a null result. Otherwise
		/// it runs the load on a worker, and completion goes through EndLoadCustomHandlerPage,
		/// which reloads the page and calls the callback on the given dispatcher's thread.
		/// </summary>
		public IAsyncResult BeginLoadCustomHandlerPage(int pageIndex, int currentPageIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && customHandlerPage != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult { AsyncState = state });
				return null;
			}
			// Stored for the End method. Every Begin method writes this same field, so the
			// dispatcher from the latest Begin call is the one the next End uses.
			callbackDispatcher = dispatcher;
			bool customHandlerPageSkipped = false;
			var load = new Action(delegate()
			{
				// The done flag is cleared outside the lock. If an End call sets it while this
				// worker waits on the lock, the worker skips its work and completes through End
				// with a fresh CompletedAsyncResult. It marks itself skipped so the completion
				// callback does not call End a second time.
				customHandlerLoadDone = false;
				lock (this)
				{
					if (customHandlerLoadDone)
					{
						customHandlerPageSkipped = true;
						EndLoadCustomHandlerPage(new CompletedAsyncResult { AsyncState = state }, callback);
						return;
					}
					// The page object is created on the dispatcher's thread and then configured
					// from this worker thread under the lock.
					dispatcher.Invoke(new Action(() => { customHandlerPage = new PagedFileView2(); }), (object[])null);
					if (!(customHandlerPage.PageIndex == pageIndex))
					{
						customHandlerPage.PageIndex = pageIndex;
						customHandlerPage.PrefetchPages = pageIndex;
					}
					if (!(customHandlerPage.CurrentPageIndex == currentPageIndex))
						customHandlerPage.CurrentPageIndex = currentPageIndex;
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (Refresh)
							(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).CustomHandlersLoaded = false;
						customHandlerPage.AppRowSource = (DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).CustomImageHandlers;
					}
				}
			});
			var completed = new AsyncCallback(delegate(IAsyncResult ar)
			{
				if (!customHandlerPageSkipped) EndLoadCustomHandlerPage(ar, callback);
			});
			// Delegate BeginInvoke runs the load on a thread-pool thread and calls completed when
			// the load returns. The IAsyncResult returned is that of the delegate call.
			return load.BeginInvoke(completed, state);
		}
		/// <summary>
		/// Sets the done flag, then moves itself onto callbackDispatcher's thread with a blocking
		/// Invoke if needed, so Reload and the callback run there. A Begin call must have set
		/// callbackDispatcher first. The callback receives the result passed in: the delegate's
		/// IAsyncResult, or a CompletedAsyncResult from the skipped path.
		/// </summary>
		public void EndLoadCustomHandlerPage(IAsyncResult result, AsyncCallback callback)
		{
			customHandlerLoadDone = true;
			if (!callbackDispatcher.CheckAccess())
			{
				callbackDispatcher.Invoke(new AsyncInvoker(EndLoadCustomHandlerPage), new object[] { result, callback });
				return;
			}
			customHandlerPage.Reload();
			if (callback != null)
				callback(result);
		}
		/// <summary>
		/// Cached file-handler query and its done flag, handled like the custom-handler pair.
		/// </summary>
		ShellDataQuery fileHandlerPage = null;
		bool fileHandlerLoadDone = false;
		public ShellDataQuery FileHandlerPage
		{
			get
			{
				if (fileHandlerPage == null)
					LoadFileHandlerPage();
				return fileHandlerPage;
			}
			set
			{
				if (value == null)
					fileHandlerPage = null;
			}
		}
		public void LoadFileHandlerPage()
		{
			if (Page != null && Page.Filter != null)
				LoadFileHandlerPage(Page.Filter.PageIndex, Page.Filter.CurrentPageIndex, false);
			else
				LoadFileHandlerPage(20, 50, false);
		}
		/// <summary>
		/// Same steps as LoadCustomHandlerPage, but on a ShellDataQuery that uses Offset and
		/// PageGap, and Refresh sets NeedsFileReload. It ends with Reload, so every call that gets
		/// past the early return reloads the query.
		/// </summary>
		public void LoadFileHandlerPage(int pageIndex, int currentPageIndex, bool Refresh)
		{
			if (!Refresh && fileHandlerPage != null)
				return;
			if (fileHandlerPage == null)
				fileHandlerPage = new ShellDataQuery();
			if (!(fileHandlerPage.Offset == pageIndex))
			{
				fileHandlerPage.Offset = pageIndex;
				fileHandlerPage.PageGap = pageIndex;
			}
			if (!(fileHandlerPage.CurrentPageIndex == currentPageIndex))
				fileHandlerPage.CurrentPageIndex = currentPageIndex;
			if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).NeedsFileReload = true;
				fileHandlerPage.SourceItems = (DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).FileHandlers;
			}
			fileHandlerPage.Reload();
		}
		public IAsyncResult BeginLoadFileHandlerPage(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (Page != null && Page.Filter != null)
				return BeginLoadFileHandlerPage(Page.Filter.PageIndex, Page.Filter.CurrentPageIndex, false, dispatcher, callback, state);
			else
				return BeginLoadFileHandlerPage(20, 50, false, dispatcher, callback, state);
		}
		/// <summary>
		/// Same flow as BeginLoadCustomHandlerPage for the file-handler query. The worker only
		/// configures it, and EndLoadFileHandlerPage reloads it on the dispatcher thread.
		/// </summary>
		public IAsyncResult BeginLoadFileHandlerPage(int pageIndex, int currentPageIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && fileHandlerPage != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult { AsyncState = state });
				return null;
			}
			callbackDispatcher = dispatcher;
			bool fileHandlerPageSkipped = false;
			var load = new Action(delegate()
			{
				fileHandlerLoadDone = false;
				lock (this)
				{
					if (fileHandlerLoadDone)
					{
						fileHandlerPageSkipped = true;
						EndLoadFileHandlerPage(new CompletedAsyncResult { AsyncState = state }, callback);
						return;
					}
					dispatcher.Invoke(new Action(() => { fileHandlerPage = new ShellDataQuery(); }), (object[])null);
					if (!(fileHandlerPage.Offset == pageIndex))
					{
						fileHandlerPage.Offset = pageIndex;
						fileHandlerPage.PageGap = pageIndex;
					}
					if (!(fileHandlerPage.CurrentPageIndex == currentPageIndex))
						fileHandlerPage.CurrentPageIndex = currentPageIndex;
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (Refresh)
							(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).NeedsFileReload = true;
						fileHandlerPage.SourceItems = (DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).FileHandlers;
					}
				}
			});
			var completed = new AsyncCallback(delegate(IAsyncResult ar)
			{
				if (!fileHandlerPageSkipped) EndLoadFileHandlerPage(ar, callback);
			});
			return load.BeginInvoke(completed, state);
		}
		/// <summary>
		/// Same as EndLoadCustomHandlerPage, for the file-handler query and its done flag.
		/// </summary>
		public void EndLoadFileHandlerPage(IAsyncResult result, AsyncCallback callback)
		{
			fileHandlerLoadDone = true;
			if (!callbackDispatcher.CheckAccess())
			{
				callbackDispatcher.Invoke(new AsyncInvoker(EndLoadFileHandlerPage), new object[] { result, callback });
				return;
			}
			fileHandlerPage.Reload();
			if (callback != null)
				callback(result);
		}
		/// <summary>
		/// Cached exif page and its done flag, handled like the custom-handler pair.
		/// </summary>
		ColumnCatalog2 exifPage = null;
		bool exifLoadDone = false;
		public ColumnCatalog2 ExifPage
		{
			get
			{
				if (exifPage == null)
					LoadExifPage();
				return exifPage;
			}
			set
			{
				if (value == null)
					exifPage = null;
			}
		}
		public void LoadExifPage()
		{
			if (Page != null && Page.Filter != null)
				LoadExifPage(Page.Filter.PageIndex, Page.Filter.CurrentPageIndex, false);
			else
				LoadExifPage(20, 50, false);
		}
		/// <summary>
		/// Same steps as LoadCustomHandlerPage on a ColumnCatalog2 that uses Offset and PageGap,
		/// and Refresh clears ExifsLoaded. There is no Reload here; the async path reloads in
		/// EndLoadExifPage.
		/// </summary>
		public void LoadExifPage(int pageIndex, int currentPageIndex, bool Refresh)
		{
			if (!Refresh && exifPage != null)
				return;
			if (exifPage == null)
				exifPage = new ColumnCatalog2();
			if (!(exifPage.Offset == pageIndex))
			{
				exifPage.Offset = pageIndex;
				exifPage.PageGap = pageIndex;
			}
			if (!(exifPage.CurrentPageIndex == currentPageIndex))
				exifPage.CurrentPageIndex = currentPageIndex;
			if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).ExifsLoaded = false;
				exifPage.SourceItems = (DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).ImageExifs;
			}
		}
		public IAsyncResult BeginLoadExifPage(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (Page != null && Page.Filter != null)
				return BeginLoadExifPage(Page.Filter.PageIndex, Page.Filter.CurrentPageIndex, false, dispatcher, callback, state);
			else
				return BeginLoadExifPage(20, 50, false, dispatcher, callback, state);
		}
		/// <summary>
		/// Same flow as BeginLoadCustomHandlerPage for the exif page, completed by EndLoadExifPage.
		/// </summary>
		public IAsyncResult BeginLoadExifPage(int pageIndex, int currentPageIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && exifPage != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult { AsyncState = state });
				return null;
			}
			callbackDispatcher = dispatcher;
			bool exifPageSkipped = false;
			var load = new Action(delegate()
			{
				exifLoadDone = false;
				lock (this)
				{
					if (exifLoadDone)
					{
						exifPageSkipped = true;
						EndLoadExifPage(new CompletedAsyncResult { AsyncState = state }, callback);
						return;
					}
					dispatcher.Invoke(new Action(() => { exifPage = new ColumnCatalog2(); }), (object[])null);
					if (!(exifPage.Offset == pageIndex))
					{
						exifPage.Offset = pageIndex;
						exifPage.PageGap = pageIndex;
					}
					if (!(exifPage.CurrentPageIndex == currentPageIndex))
						exifPage.CurrentPageIndex = currentPageIndex;
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (Refresh)
							(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).ExifsLoaded = false;
						exifPage.SourceItems = (DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).ImageExifs;
					}
				}
			});
			var completed = new AsyncCallback(delegate(IAsyncResult ar)
			{
				if (!exifPageSkipped) EndLoadExifPage(ar, callback);
			});
			return load.BeginInvoke(completed, state);
		}
		/// <summary>
		/// Same as EndLoadCustomHandlerPage, for the exif page and its done flag.
		/// </summary>
		public void EndLoadExifPage(IAsyncResult result, AsyncCallback callback)
		{
			exifLoadDone = true;
			if (!callbackDispatcher.CheckAccess())
			{
				callbackDispatcher.Invoke(new AsyncInvoker(EndLoadExifPage), new object[] { result, callback });
				return;
			}
			exifPage.Reload();
			if (callback != null)
				callback(result);
		}
		/// <summary>
		/// Cached vector-graphics page and its done flag, handled like the custom-handler pair.
		/// </summary>
		ColumnLayouts vectorPage = null;
		bool vectorLoadDone = false;
		public ColumnLayouts VectorPage
		{
			get
			{
				if (vectorPage == null)
					LoadVectorPage();
				return vectorPage;
			}
			set
			{
				if (value == null)
					vectorPage = null;
			}
		}
		public void LoadVectorPage()
		{
			if (Page != null && Page.Filter != null)
				LoadVectorPage(Page.Filter.PageIndex, Page.Filter.CurrentPageIndex, false);
			else
				LoadVectorPage(20, 50, false);
		}
		/// <summary>
		/// Same steps as LoadExifPage on a ColumnLayouts bound to the record's VectorGraphics, and
		/// Refresh clears VectorGraphicsLoaded.
		/// </summary>
		public void LoadVectorPage(int pageIndex, int currentPageIndex, bool Refresh)
		{
			if (!Refresh && vectorPage != null)
				return;
			if (vectorPage == null)
				vectorPage = new ColumnLayouts();
			if (!(vectorPage.Offset == pageIndex))
			{
				vectorPage.Offset = pageIndex;
				vectorPage.PageGap = pageIndex;
			}
			if (!(vectorPage.CurrentPageIndex == currentPageIndex))
				vectorPage.CurrentPageIndex = currentPageIndex;
			if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
			{
				if (Refresh)
					(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).VectorGraphicsLoaded = false;
				vectorPage.SourceItems = (DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).VectorGraphics;
			}
		}
		public IAsyncResult BeginLoadVectorPage(Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (Page != null && Page.Filter != null)
				return BeginLoadVectorPage(Page.Filter.PageIndex, Page.Filter.CurrentPageIndex, false, dispatcher, callback, state);
			else
				return BeginLoadVectorPage(20, 50, false, dispatcher, callback, state);
		}
		/// <summary>
		/// Same flow as BeginLoadCustomHandlerPage for the vector page, completed by
		/// EndLoadVectorPage.
		/// </summary>
		public IAsyncResult BeginLoadVectorPage(int pageIndex, int currentPageIndex, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			if (!Refresh && vectorPage != null)
			{
				if (callback != null)
					callback(new CompletedAsyncResult { AsyncState = state });
				return null;
			}
			callbackDispatcher = dispatcher;
			bool vectorPageSkipped = false;
			var load = new Action(delegate()
			{
				vectorLoadDone = false;
				lock (this)
				{
					if (vectorLoadDone)
					{
						vectorPageSkipped = true;
						EndLoadVectorPage(new CompletedAsyncResult { AsyncState = state }, callback);
						return;
					}
					dispatcher.Invoke(new Action(() => { vectorPage = new ColumnLayouts(); }), (object[])null);
					if (!(vectorPage.Offset == pageIndex))
					{
						vectorPage.Offset = pageIndex;
						vectorPage.PageGap = pageIndex;
					}
					if (!(vectorPage.CurrentPageIndex == currentPageIndex))
						vectorPage.CurrentPageIndex = currentPageIndex;
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (Refresh)
							(DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).VectorGraphicsLoaded = false;
						vectorPage.SourceItems = (DataContext as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8).VectorGraphics;
					}
				}
			});
			var completed = new AsyncCallback(delegate(IAsyncResult ar)
			{
				if (!vectorPageSkipped) EndLoadVectorPage(ar, callback);
			});
			return load.BeginInvoke(completed, state);
		}
		/// <summary>
		/// Same as EndLoadCustomHandlerPage, for the vector page and its done flag.
		/// </summary>
		public void EndLoadVectorPage(IAsyncResult result, AsyncCallback callback)
		{
			vectorLoadDone = true;
			if (!callbackDispatcher.CheckAccess())
			{
				callbackDispatcher.Invoke(new AsyncInvoker(EndLoadVectorPage), new object[] { result, callback });
				return;
			}
			vectorPage.Reload();
			if (callback != null)
				callback(result);
		}
		/// <summary>
		/// Null in this class. A subclass returns nodes that Children appends after the handler
		/// group.
		/// </summary>
		protected virtual IDocumentEntity[] ExtraChildNodes
		{
			get
			{
				return null;
			}
		}
		public virtual bool IsReadOnly2
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Gathers the documents of the child pages in a fixed order: custom handlers first, then
		/// exifs and vector graphics while IsInitialized is false, then file handlers. Reading each
		/// page property builds that page synchronously if it is not cached.
		/// </summary>
		public virtual IDocumentEntity[] Siblings
		{
			get
			{
				var sources = new IPagedDocument[]{
					CustomHandlerPage,
				};
				var siblings = new List<IDocumentEntity>();
				foreach (var pageSource in sources)
					siblings.AddRange(pageSource.GetDocuments());
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					sources = new IPagedDocument[]{
					ExifPage,
					VectorPage
				};
					foreach (var pageSource in sources)
						siblings.AddRange(pageSource.GetDocuments());
				}
				siblings.AddRange(FileHandlerPage.GetDocuments());
				return siblings.ToArray();
			}
		}
		PageHost[] filters = null;
		/// <summary>
		/// Built once and cached: one collapsed PageHost per child collection, from ViewFactory
		/// when there is one. That gives four hosts while IsInitialized is false and two otherwise,
		/// and a later change of IsInitialized shows only after the setter is given null. The
		/// titles are the names that Select and the other routing methods switch on.
		/// </summary>
		public virtual PageHost[] Filters
		{
			get
			{
				if (filters == null)
				{
					var hosts = new List<PageHost>();
					var host = GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.ViewFactory == null ? new PageHost() : GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.ViewFactory.Create();
					host.ItemKind = RecordKind.Image;
					host.TargetKind = RecordKind.Image;
					host.Title = "FileCustomImageHandlers";
					host.IsExpanded = false;
					hosts.Add(host);
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						host = GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.ViewFactory == null ? new PageHost() : GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.ViewFactory.Create();
						host.ItemKind = RecordKind.Exifs;
						host.TargetKind = RecordKind.Exifs;
						host.Title = "FileImageExifs";
						host.IsExpanded = false;
						hosts.Add(host);
					}
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						host = GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.ViewFactory == null ? new PageHost() : GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.ViewFactory.Create();
						host.ItemKind = RecordKind.VectorGraphics;
						host.TargetKind = RecordKind.VectorGraphics;
						host.Title = "FileVectorGraphics";
						host.IsExpanded = false;
						hosts.Add(host);
					}
					host = GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.ViewFactory == null ? new PageHost() : GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.ViewFactory.Create();
					host.ItemKind = RecordKind.Handlers;
					// This host's TargetKind differs from its ItemKind, unlike the other three
					// hosts.
					host.TargetKind = RecordKind.DataProcApplications;
					host.Title = "FileHandlers";
					host.IsExpanded = false;
					hosts.Add(host);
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
		/// Routes a host title to its page. It tells the owning filter a load starts, drops the
		/// cache on Refresh, loads with the host's indices, hands the page to host.PagedSource and
		/// returns its documents. host must not be null, since it is read for its indices. Exif and
		/// vector names return null while IsInitialized is true, and unknown names return an empty
		/// array.
		/// </summary>
		public virtual IDocumentEntity[] Select(PageHost host, string name, bool Refresh)
		{
			switch (name)
			{
				case "FileCustomImageHandlers":
					// NotifyLoaded here is matched by NotifyUnloaded before the return. The
					// FileHandlers case sends neither.
					if (Page != null)
						Page.Filter.NotifyLoaded();
					if (Refresh)
						customHandlerPage = null;
					LoadCustomHandlerPage(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.PagedSource = CustomHandlerPage;
					var pages = CustomHandlerPage.GetDocuments();
					if (Page != null)
						Page.Filter.NotifyUnloaded();
					return pages;
				case "FileImageExifs":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
							Page.Filter.NotifyLoaded();
						if (Refresh)
							exifPage = null;
						LoadExifPage(host.PageIndex, host.CurrentPageIndex, Refresh);
						if (host != null)
							host.PagedSource = ExifPage;
						pages = ExifPage.GetDocuments();
						if (Page != null)
							Page.Filter.NotifyUnloaded();
						return pages;
					}
					return null;
				case "FileVectorGraphics":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
							Page.Filter.NotifyLoaded();
						if (Refresh)
							vectorPage = null;
						LoadVectorPage(host.PageIndex, host.CurrentPageIndex, Refresh);
						if (host != null)
							host.PagedSource = VectorPage;
						pages = VectorPage.GetDocuments();
						if (Page != null)
							Page.Filter.NotifyUnloaded();
						return pages;
					}
					return null;
				case "FileHandlers":
					if (Refresh)
						FileHandlerPage = null;
					LoadFileHandlerPage(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.PagedSource = FileHandlerPage;
					return FileHandlerPage.GetDocuments();
			}
			return new IDocumentEntity[0];
		}
		/// <summary>
		/// Async form of Select. Refresh drops the cache first, so the Begin call then always
		/// starts a worker. The result is null when the page was served from cache (the callback
		/// has already run), for exif and vector names while IsInitialized is true, and for unknown
		/// names. The matching NotifyUnloaded is in Collect.
		/// </summary>
		public virtual IAsyncResult BeginSelect(PageHost host, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			switch (name)
			{
				case "FileCustomImageHandlers":
					if (Page != null)
						Page.Filter.NotifyLoaded();
					if (Refresh)
						customHandlerPage = null;
					return BeginLoadCustomHandlerPage(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "FileImageExifs":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
							Page.Filter.NotifyLoaded();
						if (Refresh)
							exifPage = null;
						return BeginLoadExifPage(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
					}
					return null;
				case "FileVectorGraphics":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
							Page.Filter.NotifyLoaded();
						if (Refresh)
							vectorPage = null;
						return BeginLoadVectorPage(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
					}
					return null;
				case "FileHandlers":
					if (Refresh)
						FileHandlerPage = null;
					return BeginLoadFileHandlerPage(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			}
			return null;
		}
		/// <summary>
		/// Second half of BeginSelect: hands the loaded page to the host, returns its documents and
		/// sends NotifyUnloaded. If no page is cached, reading the property builds one
		/// synchronously.
		/// </summary>
		public virtual IDocumentEntity[] Collect(PageHost host, string name, bool Refresh)
		{
			switch (name)
			{
				case "FileCustomImageHandlers":
					if (host != null)
						host.PagedSource = CustomHandlerPage;
					var pages = CustomHandlerPage.GetDocuments();
					if (Page != null)
						Page.Filter.NotifyUnloaded();
					return pages;
				case "FileImageExifs":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (host != null)
							host.PagedSource = ExifPage;
						pages = ExifPage.GetDocuments();
						if (Page != null)
							Page.Filter.NotifyUnloaded();
						return pages;
					}
					return null;
				case "FileVectorGraphics":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (host != null)
							host.PagedSource = VectorPage;
						pages = VectorPage.GetDocuments();
						if (Page != null)
							Page.Filter.NotifyUnloaded();
						return pages;
					}
					return null;
				case "FileHandlers":
					if (host != null)
						host.PagedSource = FileHandlerPage;
					return FileHandlerPage.GetDocuments();
			}
			return new IDocumentEntity[0];
		}
		/// <summary>
		/// Same routing as Select, but it returns every page of the source through GetAllPages
		/// instead of its documents.
		/// </summary>
		public virtual IPageSource[] Search(PageHost host, string name, bool Refresh)
		{
			switch (name)
			{
				case "FileCustomImageHandlers":
					if (Page != null)
						Page.Filter.NotifyLoaded();
					if (Refresh)
						customHandlerPage = null;
					LoadCustomHandlerPage(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.PagedSource = CustomHandlerPage;
					var pages = CustomHandlerPage.GetAllPages();
					if (Page != null)
						Page.Filter.NotifyUnloaded();
					return pages;
				case "FileImageExifs":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
							Page.Filter.NotifyLoaded();
						if (Refresh)
							exifPage = null;
						LoadExifPage(host.PageIndex, host.CurrentPageIndex, Refresh);
						if (host != null)
							host.PagedSource = ExifPage;
						pages = ExifPage.GetAllPages();
						if (Page != null)
							Page.Filter.NotifyUnloaded();
						return pages;
					}
					return null;
				case "FileVectorGraphics":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
							Page.Filter.NotifyLoaded();
						if (Refresh)
							vectorPage = null;
						LoadVectorPage(host.PageIndex, host.CurrentPageIndex, Refresh);
						if (host != null)
							host.PagedSource = VectorPage;
						pages = VectorPage.GetAllPages();
						if (Page != null)
							Page.Filter.NotifyUnloaded();
						return pages;
					}
					return null;
				case "FileHandlers":
					if (Refresh)
						FileHandlerPage = null;
					LoadFileHandlerPage(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.PagedSource = FileHandlerPage;
					return FileHandlerPage.GetAllPages();
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// Async form of Search, with the same null results as BeginSelect. Its pages are read by
		/// Lookup.
		/// </summary>
		public virtual IAsyncResult BeginSearch(PageHost host, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			switch (name)
			{
				case "FileCustomImageHandlers":
					if (Page != null)
						Page.Filter.NotifyLoaded();
					if (Refresh)
						customHandlerPage = null;
					return BeginLoadCustomHandlerPage(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "FileImageExifs":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
							Page.Filter.NotifyLoaded();
						if (Refresh)
							exifPage = null;
						return BeginLoadExifPage(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
					}
					return null;
				case "FileVectorGraphics":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
							Page.Filter.NotifyLoaded();
						if (Refresh)
							vectorPage = null;
						return BeginLoadVectorPage(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
					}
					return null;
				case "FileHandlers":
					if (Refresh)
						FileHandlerPage = null;
					return BeginLoadFileHandlerPage(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			}
			return null;
		}
		/// <summary>
		/// Second half of BeginSearch: assigns the page to the host, returns all its pages and
		/// sends NotifyUnloaded, except for file handlers.
		/// </summary>
		public virtual IPageSource[] Lookup(PageHost host, string name, bool Refresh)
		{
			switch (name)
			{
				case "FileCustomImageHandlers":
					if (host != null)
						host.PagedSource = CustomHandlerPage;
					var pages = CustomHandlerPage.GetAllPages();
					if (Page != null)
						Page.Filter.NotifyUnloaded();
					return pages;
				case "FileImageExifs":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (host != null)
							host.PagedSource = ExifPage;
						pages = ExifPage.GetAllPages();
						if (Page != null)
							Page.Filter.NotifyUnloaded();
						return pages;
					}
					return null;
				case "FileVectorGraphics":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (host != null)
							host.PagedSource = VectorPage;
						pages = VectorPage.GetAllPages();
						if (Page != null)
							Page.Filter.NotifyUnloaded();
						return pages;
					}
					return null;
				case "FileHandlers":
					if (host != null)
						host.PagedSource = FileHandlerPage;
					return FileHandlerPage.GetAllPages();
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// Same routing as Search. The custom-handler page returns GetVisiblePages, and the other
		/// three return GetFilteredPages.
		/// </summary>
		public virtual IPageSource[] Resolve(PageHost host, string name, bool Refresh)
		{
			switch (name)
			{
				case "FileCustomImageHandlers":
					if (Page != null)
						Page.Filter.NotifyLoaded();
					if (Refresh)
						customHandlerPage = null;
					LoadCustomHandlerPage(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.PagedSource = CustomHandlerPage;
					var pages = CustomHandlerPage.GetVisiblePages();
					if (Page != null)
						Page.Filter.NotifyUnloaded();
					return pages;
				case "FileImageExifs":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
							Page.Filter.NotifyLoaded();
						if (Refresh)
							exifPage = null;
						LoadExifPage(host.PageIndex, host.CurrentPageIndex, Refresh);
						if (host != null)
							host.PagedSource = ExifPage;
						// The exif and vector pages expose filtered pages, where the
						// custom-handler case above asks for visible ones.
						pages = ExifPage.GetFilteredPages();
						if (Page != null)
							Page.Filter.NotifyUnloaded();
						return pages;
					}
					return null;
				case "FileVectorGraphics":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
							Page.Filter.NotifyLoaded();
						if (Refresh)
							vectorPage = null;
						LoadVectorPage(host.PageIndex, host.CurrentPageIndex, Refresh);
						if (host != null)
							host.PagedSource = VectorPage;
						pages = VectorPage.GetFilteredPages();
						if (Page != null)
							Page.Filter.NotifyUnloaded();
						return pages;
					}
					return null;
				case "FileHandlers":
					if (Refresh)
						FileHandlerPage = null;
					LoadFileHandlerPage(host.PageIndex, host.CurrentPageIndex, Refresh);
					if (host != null)
						host.PagedSource = FileHandlerPage;
					return FileHandlerPage.GetFilteredPages();
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// Async form of Resolve, with the same null results as BeginSelect. Its pages are read by
		/// Find.
		/// </summary>
		public virtual IAsyncResult BeginResolve(PageHost host, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			switch (name)
			{
				case "FileCustomImageHandlers":
					if (Page != null)
						Page.Filter.NotifyLoaded();
					if (Refresh)
						customHandlerPage = null;
					return BeginLoadCustomHandlerPage(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
				case "FileImageExifs":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
							Page.Filter.NotifyLoaded();
						if (Refresh)
							exifPage = null;
						return BeginLoadExifPage(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
					}
					return null;
				case "FileVectorGraphics":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
							Page.Filter.NotifyLoaded();
						if (Refresh)
							vectorPage = null;
						return BeginLoadVectorPage(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
					}
					return null;
				case "FileHandlers":
					if (Refresh)
						FileHandlerPage = null;
					return BeginLoadFileHandlerPage(host.PageIndex, host.CurrentPageIndex, Refresh, dispatcher, callback, state);
			}
			return null;
		}
		/// <summary>
		/// Second half of BeginResolve, returning the same page sets as Resolve without loading.
		/// </summary>
		public virtual IPageSource[] Find(PageHost host, string name, bool Refresh)
		{
			switch (name)
			{
				case "FileCustomImageHandlers":
					if (host != null)
						host.PagedSource = CustomHandlerPage;
					var pages = CustomHandlerPage.GetVisiblePages();
					if (Page != null)
						Page.Filter.NotifyUnloaded();
					return pages;
				case "FileImageExifs":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (host != null)
							host.PagedSource = ExifPage;
						pages = ExifPage.GetFilteredPages();
						if (Page != null)
							Page.Filter.NotifyUnloaded();
						return pages;
					}
					return null;
				case "FileVectorGraphics":
					if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					{
						if (host != null)
							host.PagedSource = VectorPage;
						pages = VectorPage.GetFilteredPages();
						if (Page != null)
							Page.Filter.NotifyUnloaded();
						return pages;
					}
					return null;
				case "FileHandlers":
					if (host != null)
						host.PagedSource = FileHandlerPage;
					return FileHandlerPage.GetFilteredPages();
			}
			return new IPageSource[0];
		}
		/// <summary>
		/// When the page reports CanUndo, it calls ShiftPagesLocked or FetchPagesSynchronized with
		/// the current PageIndex or Offset and collects the resulting groups or filtered pages.
		/// succeeded starts true, so CanUndo false gives an empty array, and only a reported
		/// failure gives null. Example: file handlers with Offset 20 call
		/// FetchPagesSynchronized(20). Exif and vector names give null while IsInitialized is true.
		/// </summary>
		public virtual IPageSource[] FindByName(string name)
		{
			bool succeeded = true;
			List<IPageSource> items;
			switch (name)
			{
				case "FileCustomImageHandlers":
					items = new List<IPageSource>();
					if (CustomHandlerPage.CanUndo)
					{
						CustomHandlerPage.ShiftPagesLocked(CustomHandlerPage.PageIndex, out succeeded);
						if (succeeded)
						{
							foreach (ItemCollectionModel group in CustomHandlerPage.SecondaryGroups)
							{
								IPageSource item = group;
								items.Add(item);
							}
						}
					}
					// Null signals a failed fetch. An empty array means nothing was attempted or
					// nothing came back.
					return succeeded ? items.ToArray() : null;
				case "FileImageExifs":
					if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
						return null;
					items = new List<IPageSource>();
					if (ExifPage.CanUndo)
					{
						ExifPage.FetchPagesSynchronized(ExifPage.Offset, out succeeded);
						if (succeeded)
						{
							foreach (SortableItemList8 list in ExifPage.FilteredPages)
							{
								IPageSource item = list;
								items.Add(item);
							}
						}
					}
					return succeeded ? items.ToArray() : null;
				case "FileVectorGraphics":
					if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
						return null;
					items = new List<IPageSource>();
					if (VectorPage.CanUndo)
					{
						VectorPage.FetchPagesSynchronized(VectorPage.Offset, out succeeded);
						if (succeeded)
						{
							foreach (DataPage dataPage in VectorPage.FilteredPages)
							{
								IPageSource item = dataPage;
								items.Add(item);
							}
						}
					}
					return succeeded ? items.ToArray() : null;
				case "FileHandlers":
					items = new List<IPageSource>();
					if (FileHandlerPage.CanUndo)
					{
						FileHandlerPage.FetchPagesSynchronized(FileHandlerPage.Offset, out succeeded);
						if (succeeded)
						{
							foreach (SortableItemList13 list in FileHandlerPage.FilteredPages)
							{
								IPageSource item = list;
								items.Add(item);
							}
						}
					}
					return succeeded ? items.ToArray() : null;
				default:
					return new IPageSource[0];
			}
		}
		/// <summary>
		/// Mirror of FindByName, gated on CanRedo and passing the negated index. Example: Offset 20
		/// calls FetchPagesSynchronized(-20).
		/// </summary>
		public virtual IPageSource[] FindByPath(string name)
		{
			bool succeeded = true;
			List<IPageSource> items;
			switch (name)
			{
				case "FileCustomImageHandlers":
					items = new List<IPageSource>();
					if (CustomHandlerPage.CanRedo)
					{
						// The same index as in FindByName, negated, so PageIndex 20 becomes -20.
						CustomHandlerPage.ShiftPagesLocked(-CustomHandlerPage.PageIndex, out succeeded);
						if (succeeded)
						{
							foreach (ItemCollectionModel group in CustomHandlerPage.SecondaryGroups)
							{
								IPageSource item = group;
								items.Add(item);
							}
						}
					}
					return succeeded ? items.ToArray() : null;
				case "FileImageExifs":
					if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
						return null;
					items = new List<IPageSource>();
					if (ExifPage.CanRedo)
					{
						ExifPage.FetchPagesSynchronized(-ExifPage.Offset, out succeeded);
						if (succeeded)
						{
							foreach (SortableItemList8 list in ExifPage.FilteredPages)
							{
								IPageSource item = list;
								items.Add(item);
							}
						}
					}
					return succeeded ? items.ToArray() : null;
				case "FileVectorGraphics":
					if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
						return null;
					items = new List<IPageSource>();
					if (VectorPage.CanRedo)
					{
						VectorPage.FetchPagesSynchronized(-VectorPage.Offset, out succeeded);
						if (succeeded)
						{
							foreach (DataPage dataPage in VectorPage.FilteredPages)
							{
								IPageSource item = dataPage;
								items.Add(item);
							}
						}
					}
					return succeeded ? items.ToArray() : null;
				case "FileHandlers":
					items = new List<IPageSource>();
					if (FileHandlerPage.CanRedo)
					{
						FileHandlerPage.FetchPagesSynchronized(-FileHandlerPage.Offset, out succeeded);
						if (succeeded)
						{
							foreach (SortableItemList13 list in FileHandlerPage.FilteredPages)
							{
								IPageSource item = list;
								items.Add(item);
							}
						}
					}
					return succeeded ? items.ToArray() : null;
				default:
					return new IPageSource[0];
			}
		}
		/// <summary>
		/// Sets the record's IsDirty directly rather than through the IsDirty property, so
		/// IsDirtyProperty keeps its old value. Requires an attached record.
		/// </summary>
		public virtual void Commit()
		{
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)DataContext).IsDirty = true;
		}
	}
}
