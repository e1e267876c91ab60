/*
 * Holds FileItemView's dependency-property registrations and its paged lookups of related items,
 * picked by relation-name strings. Several property-changed callbacks pass the new value on
 * through the view's own property, and set IsSyncing on the RecordBase held in DataContext for the
 * length of that write. Loading a relation takes two steps. BeginResolve marks the page's active
 * filter busy, drops the cached loader on refresh and starts an asynchronous load. Find then
 * points the host at the loaded collection, returns its pages and, for most relations, marks the
 * filter idle. FindByName and FindByPath move a relation's page window forward or back and return
 * the newly visible items.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileItemView : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Dependency Fields

		/// <summary>
		/// Read-only: only code holding this protected key, meaning this class and its subclasses,
		/// can set Identifier; every instance reads "FileNode" until then.
		/// </summary>
		protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly( "Identifier", typeof( string ),
			typeof( FileItemView ), new UIPropertyMetadata( "FileNode" ) );

		#endregion

		#region Auxillary

		/// <summary>
		/// Starts at ContentMode.Normal and has no change callback, so a new mode is stored on the
		/// view only.
		/// </summary>
		public static readonly DependencyProperty ViewModeProperty =
			DependencyProperty.Register( "ViewMode", typeof( ContentMode ), typeof( FileItemView ),
			new UIPropertyMetadata( ContentMode.Normal ) );

		public static bool suppressNotifications = false;

		public static readonly DependencyProperty IsLoadingProperty =
			DependencyProperty.Register( "IsLoading", typeof( bool ), typeof( FileItemView ), new UIPropertyMetadata( false ) );
		/// <summary>
		/// This flag lives on the view and has no callback; Commit below sets the record's IsDirty,
		/// not this property.
		/// </summary>
		public static readonly DependencyProperty IsDirtyProperty =
			DependencyProperty.Register( "IsDirty", typeof( bool ), typeof( FileItemView ), new UIPropertyMetadata( false ) );

		#endregion

		#region Static Constructors

		/// <summary>
		/// Built once for the type and shared by every FileItemView, since it holds no per-instance
		/// data.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(string.Empty);

		#endregion

		#region Dependency Properties

		/// <summary>
		/// Caption and Description have no change callback, so changes to them stay on the view and
		/// never reach the DataContext record.
		/// </summary>
		public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register( "Caption", typeof( string ),
			typeof( FileItemView ), new UIPropertyMetadata( default( string ) ) );
		public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register( "Description", typeof( string ),
			typeof( FileItemView ), new UIPropertyMetadata( default( string ) ) );
		public static readonly DependencyProperty PathProperty = DependencyProperty.Register( "Path", typeof( string ),
			typeof( FileItemView ), new UIPropertyMetadata( default( string ), new PropertyChangedCallback( ( DependencyObject obj, DependencyPropertyChangedEventArgs e ) =>
		{
			// DataContext must be a RecordBase when it is non-null, or the casts below throw
			// InvalidCastException; a null DataContext skips the write entirely.
			var view = obj as FileItemView;
			if( view.DataContext == null ) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)view.DataContext).IsSyncing = true;
			// IsSyncing is raised just before this write and lowered just after, so the record
			// sees the flag set only while the view pushes the value through.
			view.Path = ( string )e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)view.DataContext).IsSyncing = false;
		} ) ) );
		/// <summary>
		/// Same IsSyncing-bracketed write as Path. The default is 0L and not 0 because WPF checks
		/// at registration that the default matches the property type, and an int default for a
		/// long property throws.
		/// </summary>
		public static readonly DependencyProperty SizeProperty = DependencyProperty.Register( "Size", typeof( long ),
			typeof( FileItemView ), new UIPropertyMetadata( 0L, new PropertyChangedCallback( ( DependencyObject obj, DependencyPropertyChangedEventArgs e ) =>
		{
			var view = obj as FileItemView;
			if( view.DataContext == null ) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)view.DataContext).IsSyncing = true;
			view.Size = ( long )e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)view.DataContext).IsSyncing = false;
		} ) ) );
		public static readonly DependencyProperty OwnerProperty = DependencyProperty.Register( "Owner", typeof( string ),
			typeof( FileItemView ), new UIPropertyMetadata( default( string ), new PropertyChangedCallback( ( DependencyObject obj, DependencyPropertyChangedEventArgs e ) =>
		{
			var view = obj as FileItemView;
			if( view.DataContext == null ) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)view.DataContext).IsSyncing = true;
			view.Owner = ( string )e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)view.DataContext).IsSyncing = false;
		} ) ) );
		/// <summary>
		/// The field is named IsReadOnlyProperty2, but the property is registered as "IsReadOnly3",
		/// and that registered name is the one bindings and the callback's view.IsReadOnly3 use;
		/// the default is null.
		/// </summary>
		public static readonly DependencyProperty IsReadOnlyProperty2 = DependencyProperty.Register( "IsReadOnly3", typeof( bool? ),
			typeof( FileItemView ), new UIPropertyMetadata( default( bool? ), new PropertyChangedCallback( ( DependencyObject obj, DependencyPropertyChangedEventArgs e ) =>
		{
			var view = obj as FileItemView;
			if( view.DataContext == null ) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)view.DataContext).IsSyncing = true;
			view.IsReadOnly3 = ( bool? )e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)view.DataContext).IsSyncing = false;
		} ) ) );
		/// <summary>
		/// A nullable bool that starts null, with the same IsSyncing-bracketed write as Path.
		/// </summary>
		public static readonly DependencyProperty IsHidden2Property = DependencyProperty.Register( "IsHidden2", typeof( bool? ),
			typeof( FileItemView ), new UIPropertyMetadata( default( bool? ), new PropertyChangedCallback( ( DependencyObject obj, DependencyPropertyChangedEventArgs e ) =>
		{
			var view = obj as FileItemView;
			if( view.DataContext == null ) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)view.DataContext).IsSyncing = true;
			view.IsHidden2 = ( bool? )e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)view.DataContext).IsSyncing = false;
		} ) ) );
		/// <summary>
		/// Same bracketed write as Path; a null new value is cast and passed on as null.
		/// </summary>
		public static readonly DependencyProperty ChecksumProperty = DependencyProperty.Register( "Checksum", typeof( string ),
			typeof( FileItemView ), new UIPropertyMetadata( default( string ), new PropertyChangedCallback( ( DependencyObject obj, DependencyPropertyChangedEventArgs e ) =>
		{
			var view = obj as FileItemView;
			if( view.DataContext == null ) return;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)view.DataContext).IsSyncing = true;
			view.Checksum = ( string )e.NewValue;
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)view.DataContext).IsSyncing = false;
		} ) ) );
		/// <summary>
		/// ModifiedDate and IsArchived have no callback and are never copied to the DataContext
		/// record.
		/// </summary>
		public static readonly DependencyProperty ModifiedDateProperty = DependencyProperty.Register( "ModifiedDate", typeof( DateTime? ),
			typeof( FileItemView ), new UIPropertyMetadata( default( DateTime? ) ) );
		public static readonly DependencyProperty IsArchivedProperty = DependencyProperty.Register( "IsArchived", typeof( bool? ),
			typeof( FileItemView ), new UIPropertyMetadata( default( bool? ) ) );

		#endregion

		#region Methods

		/// <summary>
		/// Starts the asynchronous load for one relation and returns its IAsyncResult; Find is the
		/// matching second step. host is dereferenced without a null check, so it must be non-null.
		/// An unknown name, or one of the gated relations, returns null and starts nothing.
		/// </summary>
		public virtual IAsyncResult BeginResolve( PageHost host, string relationName, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state )
		{
			switch( relationName )
			{
				// The order of steps matters: the filter is marked busy before the load begins,
				// and the cache is cleared before BeginLoadItems so a refresh cannot reuse old
				// pages. Each load is given the host's VisiblePageCount and CurrentPageIndex.
				case "FileBackup_FileIDs":
					if( null != page ) page.ActiveFilter.NotifyBusy();
					if( Refresh ) fileIdsCache = null;
					return BeginLoadItems( host.VisiblePageCount, host.CurrentPageIndex, Refresh, dispatcher, callback, state );
				case "FileBackup_SavedFileIDs":
					if( null != page ) page.ActiveFilter.NotifyBusy();
					if( Refresh ) pagesLoader = null;
					return BeginLoadPages( host.VisiblePageCount, host.CurrentPageIndex, Refresh, dispatcher, callback, state );
				case "FileLinks":
					if( null != page ) page.ActiveFilter.NotifyBusy();
					if( Refresh ) linksCache = null;
					return BeginLoadTags( host.VisiblePageCount, host.CurrentPageIndex, Refresh, dispatcher, callback, state );
				case "FileNodeDataStreams":
					if( null != page ) page.ActiveFilter.NotifyBusy();
					if( Refresh ) dataStreamsCache = null;
					return BeginLoadDataStreams( host.VisiblePageCount, host.CurrentPageIndex, Refresh, dispatcher, callback, state );
				case "FileNotes":
					if( null != page ) page.ActiveFilter.NotifyBusy();
					if( Refresh ) notesCache = null;
					return BeginLoadNotes( host.VisiblePageCount, host.CurrentPageIndex, Refresh, dispatcher, callback, state );
				case "FileApplications":
					// When FileSystemSyncView.IsInitialized is true, this and the next four
					// relations return null before the filter is marked busy, so no busy state is
					// left waiting for an idle call.
					if( FileSystemSyncView.IsInitialized ) return null;
					if( null != page ) page.ActiveFilter.NotifyBusy();
					if( Refresh ) applicationsCache = null;
					return BeginLoadApplications( host.VisiblePageCount, host.CurrentPageIndex, Refresh, dispatcher, callback, state );
				case "FileBrowseables":
					if( FileSystemSyncView.IsInitialized ) return null;
					if( null != page ) page.ActiveFilter.NotifyBusy();
					if( Refresh ) browseablesCache = null;
					return BeginLoadBrowseables( host.VisiblePageCount, host.CurrentPageIndex, Refresh, dispatcher, callback, state );
				case "FileImages":
					if( FileSystemSyncView.IsInitialized ) return null;
					if( null != page ) page.ActiveFilter.NotifyBusy();
					if( Refresh ) imagesCache = null;
					return BeginLoadImages( host.VisiblePageCount, host.CurrentPageIndex, Refresh, dispatcher, callback, state );
				case "FileMediaStreams":
					if( FileSystemSyncView.IsInitialized ) return null;
					if( null != page ) page.ActiveFilter.NotifyBusy();
					if( Refresh ) mediaStreamsCache = null;
					return BeginLoadMediaStreams( host.VisiblePageCount, host.CurrentPageIndex, Refresh, dispatcher, callback, state );
				case "FileMessages":
					if( FileSystemSyncView.IsInitialized ) return null;
					if( null != page ) page.ActiveFilter.NotifyBusy();
					if( Refresh ) historiesLoader = null;
					return BeginLoadHistories( host.VisiblePageCount, host.CurrentPageIndex, Refresh, dispatcher, callback, state );
				// Backups and Entries skip NotifyBusy and, on refresh, clear the public property
				// itself rather than a private cache field.
				case "Backups":
					if( Refresh ) Backups = null;
					return BeginLoadComments( host.VisiblePageCount, host.CurrentPageIndex, Refresh, dispatcher, callback, state );
				case "Entries":
					if( Refresh ) Entries = null;
					return BeginLoadStatuses( host.VisiblePageCount, host.CurrentPageIndex, Refresh, dispatcher, callback, state );
				default:
					return null;
			}
		}

		/// <summary>
		/// Reads the result that BeginResolve loaded. For each known relation it makes that
		/// collection the host's ActiveSource, returns its current pages and then marks the filter
		/// idle. A null host is allowed here: the pages are still returned. An unknown name gives
		/// an empty array, not null.
		/// </summary>
		public virtual IPageSource[] Find( PageHost host, string relationName, bool Refresh )
		{
			// Each case stores its pages in result before calling NotifyIdle and returns it
			// afterwards, so the filter is marked idle only after the pages have been taken.
			IPageSource[] result;
			switch( relationName )
			{
				case "FileBackup_FileIDs":
					if( null != host ) host.ActiveSource = FileIds;
					result = FileIds.GetVisiblePages();
					if( null != page ) page.ActiveFilter.NotifyIdle();
					return result;
				case "FileBackup_SavedFileIDs":
					if( null != host ) host.ActiveSource = Pages;
					result = Pages.GetVisiblePages();
					if( null != page ) page.ActiveFilter.NotifyIdle();
					return result;
				case "FileLinks":
					if( null != host ) host.ActiveSource = Links;
					result = Links.GetVisiblePages();
					if( null != page ) page.ActiveFilter.NotifyIdle();
					return result;
				case "FileNodeDataStreams":
					if( null != host ) host.ActiveSource = DataStreams;
					result = DataStreams.GetVisiblePages();
					if( null != page ) page.ActiveFilter.NotifyIdle();
					return result;
				case "FileNotes":
					if( null != host ) host.ActiveSource = Notes;
					result = Notes.GetVisiblePages();
					if( null != page ) page.ActiveFilter.NotifyIdle();
					return result;
				case "FileApplications":
					if( FileSystemSyncView.IsInitialized ) return null;
					if( null != host ) host.ActiveSource = Applications;
					result = Applications.GetVisiblePages();
					if( null != page ) page.ActiveFilter.NotifyIdle();
					return result;
				case "FileBrowseables":
					if( FileSystemSyncView.IsInitialized ) return null;
					if( null != host ) host.ActiveSource = Browseables;
					result = Browseables.GetVisiblePages();
					if( null != page ) page.ActiveFilter.NotifyIdle();
					return result;
				case "FileImages":
					if( FileSystemSyncView.IsInitialized ) return null;
					if( null != host ) host.ActiveSource = Images;
					// Images returns its selected pages, not its visible pages like most other
					// relations.
					result = Images.GetSelectedPages();
					if( null != page ) page.ActiveFilter.NotifyIdle();
					return result;
				case "FileMediaStreams":
					if( FileSystemSyncView.IsInitialized ) return null;
					if( null != host ) host.ActiveSource = MediaStreams;
					result = MediaStreams.GetVisiblePages();
					if( null != page ) page.ActiveFilter.NotifyIdle();
					return result;
				case "FileMessages":
					if( FileSystemSyncView.IsInitialized ) return null;
					if( null != host ) host.ActiveSource = Histories;
					// Histories returns its window pages, not its visible pages.
					result = Histories.GetWindowPages();
					if( null != page ) page.ActiveFilter.NotifyIdle();
					return result;
				// Backups and Entries return at once with no NotifyIdle, which matches
				// BeginResolve never marking them busy.
				case "Backups":
					if( null != host ) host.ActiveSource = Backups;
					return Backups.GetVisiblePages();
				case "Entries":
					if( null != host ) host.ActiveSource = Entries;
					return Entries.GetVisiblePages();
				default:
					return new IPageSource[0];
			}
		}

		/// <summary>
		/// Moves a relation's page window forward and gathers the items now in view. If the move
		/// cannot happen (CanUndo false, or CanGoNext for media streams), nothing moves and an
		/// empty array is returned. If the shift reports the range not loaded, the result is null.
		/// For example, with VisiblePageCount 3 and CanUndo true, FileIds shifts by +3; if loaded
		/// comes back true, its VisiblePages are copied into the array.
		/// </summary>
		public virtual IPageSource[] FindByName( string relationName )
		{
			// Starts true so that a case which does not move still returns an empty array rather
			// than null; only the shift call can set it to false.
			bool loaded = true;
			List<IPageSource> list;
			switch( relationName )
			{
				case "FileBackup_FileIDs":
					list = new List<IPageSource>();
					if( FileIds.CanUndo )
					{
						FileIds.ScrollPagesLocked( FileIds.VisiblePageCount, out loaded );
						if( loaded )
							foreach( FileIdItem item in FileIds.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileBackup_SavedFileIDs":
					list = new List<IPageSource>();
					if( Pages.CanUndo )
					{
						Pages.ScrollPagesLocked( Pages.VisiblePageCount, out loaded );
						if( loaded )
							foreach( FileIdItem item in Pages.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileLinks":
					list = new List<IPageSource>();
					if( Links.CanUndo )
					{
						Links.ShiftWindowLocked( Links.VisiblePageCount, out loaded );
						if( loaded )
							foreach( LinkItem item in Links.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileNodeDataStreams":
					list = new List<IPageSource>();
					if( DataStreams.CanUndo )
					{
						// DataStreams moves by PreloadPages rather than VisiblePageCount, so its
						// step size is set on the collection itself.
						DataStreams.ShiftWindowLocked( DataStreams.PreloadPages, out loaded );
						if( loaded )
							foreach( DataStreamItem item in DataStreams.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileNotes":
					list = new List<IPageSource>();
					if( Notes.CanUndo )
					{
						// Notes shifts by CurrentPageIndex3 through ShiftPagesLocked; the step is
						// whatever that property holds when the call is made.
						Notes.ShiftPagesLocked( Notes.CurrentPageIndex3, out loaded );
						if( loaded )
							foreach( FileItemList item in Notes.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileApplications":
					// Like BeginResolve and Find, the five gated relations return null outright
					// while FileSystemSyncView.IsInitialized is true.
					if( FileSystemSyncView.IsInitialized ) return null;
					list = new List<IPageSource>();
					if( Applications.CanUndo )
					{
						Applications.ShiftWindowLocked( Applications.VisiblePageCount, out loaded );
						if( loaded )
							foreach( SortableGridModel item in Applications.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileBrowseables":
					if( FileSystemSyncView.IsInitialized ) return null;
					list = new List<IPageSource>();
					if( Browseables.CanUndo )
					{
						Browseables.ShiftWindowLocked( Browseables.VisiblePageCount, out loaded );
						if( loaded )
							foreach( ShellItemModel item in Browseables.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileImages":
					if( FileSystemSyncView.IsInitialized ) return null;
					list = new List<IPageSource>();
					if( Images.CanUndo )
					{
						// Images moves with MovePagesLocked and reads PageRows rather than
						// VisiblePages.
						Images.MovePagesLocked( Images.VisiblePageCount, out loaded );
						if( loaded )
							foreach( ImageItem item in Images.PageRows ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileMediaStreams":
					if( FileSystemSyncView.IsInitialized ) return null;
					list = new List<IPageSource>();
					// MediaStreams tests CanGoNext instead of CanUndo and collects MatchedItems
					// after the shift.
					if( MediaStreams.CanGoNext )
					{
						MediaStreams.ShiftWindowLocked( MediaStreams.VisiblePageCount, out loaded );
						if( loaded )
							foreach( SortableItemList6 item in MediaStreams.MatchedItems ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileMessages":
					if( FileSystemSyncView.IsInitialized ) return null;
					list = new List<IPageSource>();
					if( Histories.CanUndo )
					{
						// Histories moves by PagingThreshold and collects PageIndexes.
						Histories.ShiftWindowLocked( Histories.PagingThreshold, out loaded );
						if( loaded )
							foreach( ItemGroup item in Histories.PageIndexes ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "Backups":
					list = new List<IPageSource>();
					if( Backups.CanUndo )
					{
						// Backups moves through LoadRange, which uses the same out-loaded contract
						// as the shift calls.
						Backups.LoadRange( Backups.VisiblePageCount, out loaded );
						if( loaded )
							foreach( ShellItemsPanel item in Backups.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "Entries":
					list = new List<IPageSource>();
					if( Entries.CanUndo )
					{
						Entries.ShiftWindowLocked( Entries.VisiblePageCount, out loaded );
						if( loaded )
							foreach( FileListView11 item in Entries.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				default:
					return new IPageSource[0];
			}
		}

		/// <summary>
		/// Backward counterpart of FindByName. It tests CanRedo (CanGoPrevious for media streams)
		/// and passes the same step amounts negated. For example, VisiblePageCount 3 becomes a
		/// shift of -3. It returns null or an empty array in the same cases as FindByName.
		/// </summary>
		public virtual IPageSource[] FindByPath( string relationName )
		{
			bool loaded = true;
			List<IPageSource> list;
			switch( relationName )
			{
				case "FileBackup_FileIDs":
					list = new List<IPageSource>();
					if( FileIds.CanRedo )
					{
						FileIds.ScrollPagesLocked( -FileIds.VisiblePageCount, out loaded );
						if( loaded )
							foreach( FileIdItem item in FileIds.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileBackup_SavedFileIDs":
					list = new List<IPageSource>();
					if( Pages.CanRedo )
					{
						Pages.ScrollPagesLocked( -Pages.VisiblePageCount, out loaded );
						if( loaded )
							foreach( FileIdItem item in Pages.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileLinks":
					list = new List<IPageSource>();
					if( Links.CanRedo )
					{
						Links.ShiftWindowLocked( -Links.VisiblePageCount, out loaded );
						if( loaded )
							foreach( LinkItem item in Links.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileNodeDataStreams":
					list = new List<IPageSource>();
					if( DataStreams.CanRedo )
					{
						DataStreams.ShiftWindowLocked( -DataStreams.PreloadPages, out loaded );
						if( loaded )
							foreach( DataStreamItem item in DataStreams.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileNotes":
					list = new List<IPageSource>();
					if( Notes.CanRedo )
					{
						// The step is the negated CurrentPageIndex3, so a value of 0 gives a shift
						// of zero.
						Notes.ShiftPagesLocked( -Notes.CurrentPageIndex3, out loaded );
						if( loaded )
							foreach( FileItemList item in Notes.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileApplications":
					if( FileSystemSyncView.IsInitialized ) return null;
					list = new List<IPageSource>();
					if( Applications.CanRedo )
					{
						Applications.ShiftWindowLocked( -Applications.VisiblePageCount, out loaded );
						if( loaded )
							foreach( SortableGridModel item in Applications.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileBrowseables":
					if( FileSystemSyncView.IsInitialized ) return null;
					list = new List<IPageSource>();
					if( Browseables.CanRedo )
					{
						Browseables.ShiftWindowLocked( -Browseables.VisiblePageCount, out loaded );
						if( loaded )
							foreach( ShellItemModel item in Browseables.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileImages":
					if( FileSystemSyncView.IsInitialized ) return null;
					list = new List<IPageSource>();
					if( Images.CanRedo )
					{
						Images.MovePagesLocked( -Images.VisiblePageCount, out loaded );
						if( loaded )
							foreach( ImageItem item in Images.PageRows ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileMediaStreams":
					if( FileSystemSyncView.IsInitialized ) return null;
					list = new List<IPageSource>();
					if( MediaStreams.CanGoPrevious )
					{
						MediaStreams.ShiftWindowLocked( -MediaStreams.VisiblePageCount, out loaded );
						if( loaded )
							foreach( SortableItemList6 item in MediaStreams.MatchedItems ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "FileMessages":
					if( FileSystemSyncView.IsInitialized ) return null;
					list = new List<IPageSource>();
					if( Histories.CanRedo )
					{
						Histories.ShiftWindowLocked( -Histories.PagingThreshold, out loaded );
						if( loaded )
							foreach( ItemGroup item in Histories.PageIndexes ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "Backups":
					list = new List<IPageSource>();
					if( Backups.CanRedo )
					{
						Backups.LoadRange( -Backups.VisiblePageCount, out loaded );
						if( loaded )
							foreach( ShellItemsPanel item in Backups.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				case "Entries":
					list = new List<IPageSource>();
					if( Entries.CanRedo )
					{
						Entries.ShiftWindowLocked( -Entries.VisiblePageCount, out loaded );
						if( loaded )
							foreach( FileListView11 item in Entries.VisiblePages ) list.Add( item );
					}
					return loaded ? list.ToArray() : null;
				default:
					return new IPageSource[0];
			}
		}

		/// <summary>
		/// Sets IsDirty on the DataContext record, not on the view's own IsDirty property.
		/// DataContext must be a non-null RecordBase: null throws NullReferenceException and any
		/// other type throws InvalidCastException.
		/// </summary>
		public virtual void Commit()
		{
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)DataContext).IsDirty = true;
		}

		#endregion

		#region Reference Writing

		public partial class ItemBinder : DependencyObject
		{
			#region Static Fields

			private static PropertyChangedCallback propertyCallback1;
			private static PropertyChangedCallback propertyCallback2;
			private static PropertyChangedCallback propertyCallback3;
			private static PropertyChangedCallback propertyCallback4;
			private static PropertyChangedCallback propertyCallback5;
			private static PropertyChangedCallback propertyCallback6;
			private static PropertyChangedCallback propertyCallback7;
			private static PropertyChangedCallback propertyCallback8;
			private static PropertyChangedCallback propertyCallback9;
			private static PropertyChangedCallback propertyCallback10;
			private static PropertyChangedCallback propertyCallback11;
			private static PropertyChangedCallback propertyCallback12;
			private static PropertyChangedCallback propertyCallback13;
			private static PropertyChangedCallback propertyCallback14;

			#endregion

			#region Private Fields

			/// <summary>
			/// Backing field for Owner; this reference is only stored and is never subscribed to.
			/// </summary>
			private FileItemView source2 = null;
			/// <summary>
			/// One delegate per binder, set in each constructor and used both to subscribe to and
			/// to unsubscribe from the current source.
			/// </summary>
			private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
			private GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry source = null;

			#endregion

			#region Constructors

			/// <summary>
			/// Both constructors set _delChanged first, so it is already set when DataSource later
			/// subscribes with it.
			/// </summary>
			public ItemBinder() { _delChanged = OnSourcePropertyChanged; }
			public ItemBinder( FileItemView owner ) { _delChanged = OnSourcePropertyChanged; Owner = owner; }

			#endregion

			#region Relationships

			/// <summary>
			/// The setter only stores the reference; it does not affect the DataSource subscription
			/// or call ApplySource.
			/// </summary>
			public FileItemView Owner
			{
				get { return source2; }
				set
				{
					source2 = value;
				}
			}

			#endregion

			#region Relationship Properties

			/// <summary>
			/// Holds at most one subscribed entry at a time. A replacement unsubscribes the old
			/// entry before the new one is subscribed and applied. Setting null with a source
			/// present unsubscribes and leaves source null, and neither branch below runs, so
			/// ApplySource is not called.
			/// </summary>
			public GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry DataSource
			{
				get { return source; }
				set
				{
					// Setting the same reference again returns at once, so the entry is not
					// unsubscribed, subscribed again and reapplied.
					if( ReferenceEquals( value, source ) ) return;
					// The accepted entry type depends on FileSystemSyncView.IsInitialized:
					// AccessKeyEntry before, FileSystemItem after. Any other non-null value leaves
					// source and its subscription as they were; null drops both.
					if( null != value && !( FileSystemSyncView.IsInitialized ? value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem : value is GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry ) ) return;
					// The old entry is detached before source changes, so it no longer calls
					// OnSourcePropertyChanged after being replaced.
					if( null != source ) { source.PropertyChanged -= _delChanged; source = null; }
					// The flag is checked again to pick the branch; the earlier check has already
					// refused values of the wrong type, so only null passes through here with no
					// branch taken.
					if( !FileSystemSyncView.IsInitialized )
					{
						if( value is GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry )
						{
							source = value as GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry;
							// Subscribing comes before ApplySource, so a change the entry raises
							// during or after the apply still reaches OnSourcePropertyChanged.
							if( null != source ) source.PropertyChanged += _delChanged;
							ApplySource( value );
						}
					}
					else
					{
						if( value is GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem )
						{
							source = value as GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem;
							if( null != source ) source.PropertyChanged += _delChanged;
							ApplySource( value );
						}
					}
				}
			}

			#endregion
		}

		#endregion
	}
}
