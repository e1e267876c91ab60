/*
 * Declares WPF dependency properties for a file-system view model, plus a lookup that moves one of
 * the model's paged collections backwards by name and returns the items then in view. Nine of the
 * properties share one change-callback shape. When the model has a Source record, the callback
 * raises that record's IsEntityChanged flag, writes the new value through the model's CLR
 * property, then lowers the flag. FindByPath maps a fixed set of case-sensitive names to
 * collection members and shifts the chosen collection by a negative amount when it reports it can
 * move back. It then copies the resulting items into an IPageSource array. Commit raises the same
 * flag on Source and leaves it raised.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Automation.Peers;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Markup;
	using System.Windows.Media.Animation;
	using System.Diagnostics.CodeAnalysis;
	using GarreLix.FileSystem.Data;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;


	public partial class FileSystemViewModel : System.Windows.DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Read-only dependency property. Only code holding this protected key, meaning this class
		/// or a subclass, can set it; readers reach it through the key's DependencyProperty. An
		/// instance reports FolderEntry until a value is set through the key.
		/// </summary>
		protected static readonly System.Windows.DependencyPropertyKey IdentifierProperty = System.Windows.DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemViewModel), new System.Windows.UIPropertyMetadata("FolderEntry"));

		/// <summary>
		/// Mode starts at ContentMode.Normal and has no change callback, so setting it leaves
		/// Source untouched.
		/// </summary>
		public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemViewModel), new System.Windows.UIPropertyMetadata(ContentMode.Normal));

		/// <summary>
		/// Static and not readonly, so one value is shared by all instances and any code may change
		/// it. The gated branches of FindByPath test FileSystemSyncView.IsInitialized rather than
		/// this field.
		/// </summary>
		public static bool IsInitialized = false;

		/// <summary>
		/// IsExpanded and IsModified both default to false and have no callbacks, so changing
		/// either does not mark the Source record.
		/// </summary>
		public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(FileSystemViewModel), new System.Windows.UIPropertyMetadata(false));

		public static readonly DependencyProperty IsModifiedProperty = DependencyProperty.Register("IsModified", typeof(bool), typeof(FileSystemViewModel), new System.Windows.UIPropertyMetadata(false));

		/// <summary>
		/// Built once when the type initializes and shared by every instance, so any code that
		/// raises PropertyChanging with it avoids allocating new event args.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		/// <summary>
		/// Name, Path, Owner and Description2 are plain string properties with null defaults and no
		/// callback. Unlike Caption below, edits to them are not written back through the model's
		/// setters with the Source flag raised.
		/// </summary>
		public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileSystemViewModel), new System.Windows.UIPropertyMetadata(((object)(null))));

		public static readonly DependencyProperty PathProperty = DependencyProperty.Register("Path", typeof(string), typeof(FileSystemViewModel), new System.Windows.UIPropertyMetadata(((object)(null))));

		public static readonly DependencyProperty OwnerProperty = DependencyProperty.Register("Owner", typeof(string), typeof(FileSystemViewModel), new System.Windows.UIPropertyMetadata(((object)(null))));

		public static readonly DependencyProperty Description2Property = DependencyProperty.Register("Description2", typeof(string), typeof(FileSystemViewModel), new System.Windows.UIPropertyMetadata(((object)(null))));

		/// <summary>
		/// WPF invokes this callback after the stored Caption value changes. With a null Source
		/// nothing further happens. Otherwise Source is cast to RecordBase, and the cast throws
		/// InvalidCastException if it is another type. Its IsEntityChanged flag is set true around
		/// the write-back and then set false unconditionally, so a true value present beforehand is
		/// not restored. No try/finally surrounds the write-back, so if the setter throws, the flag
		/// is left true.
		/// </summary>
		public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(FileSystemViewModel), new System.Windows.UIPropertyMetadata(null, delegate(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
			FileSystemViewModel model = obj as FileSystemViewModel;
			// Without a Source record the new value lives only in the dependency property and no
			// record is marked.
			if (model.Source != null)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = true;
				// The write-back runs while the flag is true; that window is when the record is
				// seen as changed.
				model.Caption = ((string)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = false;
			}
		}));

		/// <summary>
		/// Same callback shape as Caption, for the Comment string.
		/// </summary>
		public static readonly DependencyProperty CommentProperty = DependencyProperty.Register("Comment", typeof(string), typeof(FileSystemViewModel), new System.Windows.UIPropertyMetadata(null, delegate(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
			FileSystemViewModel model = obj as FileSystemViewModel;
			if (model.Source != null)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = true;
				// Written back through the model's Comment property while the record's flag is
				// raised.
				model.Comment = ((string)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = false;
			}
		}));

		/// <summary>
		/// Rank is an int with default 0. Its callback unboxes e.NewValue with an int cast, which
		/// matches the registered type, so a value stored through this property always unboxes
		/// cleanly.
		/// </summary>
		public static readonly DependencyProperty RankProperty = DependencyProperty.Register("Rank", typeof(int), typeof(FileSystemViewModel), new System.Windows.UIPropertyMetadata(0, delegate(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
			FileSystemViewModel model = obj as FileSystemViewModel;
			if (model.Source != null)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = true;
				model.Rank = ((int)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = false;
			}
		}));

		/// <summary>
		/// Same callback shape as Caption, for the Subject string.
		/// </summary>
		public static readonly DependencyProperty SubjectProperty = DependencyProperty.Register("Subject", typeof(string), typeof(FileSystemViewModel), new System.Windows.UIPropertyMetadata(null, delegate(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
			FileSystemViewModel model = obj as FileSystemViewModel;
			if (model.Source != null)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = true;
				model.Subject = ((string)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = false;
			}
		}));

		/// <summary>
		/// Registered under the name Modified even though the field is ModifiedDateProperty, so
		/// bindings and styles must say Modified. The type is a nullable DateTime with a null
		/// default. The callback casts e.NewValue back to that nullable type, which yields null
		/// when the value was cleared.
		/// </summary>
		public static readonly DependencyProperty ModifiedDateProperty = DependencyProperty.Register("Modified", typeof(System.Nullable<System.DateTime>), typeof(FileSystemViewModel), new System.Windows.UIPropertyMetadata(default(System.Nullable<System.DateTime>), delegate(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
			FileSystemViewModel model = obj as FileSystemViewModel;
			if (model.Source != null)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = true;
				model.Modified = ((System.Nullable<System.DateTime>)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = false;
			}
		}));

		/// <summary>
		/// Registered under the name Description, so bindings use Description, and the callback
		/// writes through the model's Description property. LocationProperty is only the C# handle
		/// for it.
		/// </summary>
		public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("Description", typeof(string), typeof(FileSystemViewModel), new System.Windows.UIPropertyMetadata(null, delegate(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
			FileSystemViewModel model = obj as FileSystemViewModel;
			if (model.Source != null)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = true;
				model.Description = ((string)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = false;
			}
		}));

		/// <summary>
		/// Score is a nullable double defaulting to null. Unboxing a null NewValue into the
		/// nullable cast gives a null Score rather than throwing.
		/// </summary>
		public static readonly DependencyProperty ScoreProperty = DependencyProperty.Register("Score", typeof(System.Nullable<double>), typeof(FileSystemViewModel), new System.Windows.UIPropertyMetadata(default(System.Nullable<double>), delegate(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
			FileSystemViewModel model = obj as FileSystemViewModel;
			if (model.Source != null)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = true;
				model.Score = ((System.Nullable<double>)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = false;
			}
		}));

		/// <summary>
		/// Length is a nullable long with a null default. It follows the same raise-write-lower
		/// steps on the Source record as the properties above.
		/// </summary>
		public static readonly DependencyProperty LengthProperty = DependencyProperty.Register("Length", typeof(System.Nullable<long>), typeof(FileSystemViewModel), new System.Windows.UIPropertyMetadata(default(System.Nullable<long>), delegate(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
			FileSystemViewModel model = obj as FileSystemViewModel;
			if (model.Source != null)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = true;
				model.Length = ((System.Nullable<long>)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = false;
			}
		}));

		/// <summary>
		/// AllocatedSize mirrors Length: a nullable long, null by default, written back with the
		/// record flag raised.
		/// </summary>
		public static readonly DependencyProperty AllocatedSizeProperty = DependencyProperty.Register("AllocatedSize", typeof(System.Nullable<long>), typeof(FileSystemViewModel), new System.Windows.UIPropertyMetadata(default(System.Nullable<long>), delegate(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) {
			FileSystemViewModel model = obj as FileSystemViewModel;
			if (model.Source != null)
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = true;
				model.AllocatedSize = ((System.Nullable<long>)(e.NewValue));
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(model.Source)).IsEntityChanged = false;
			}
		}));

		/// <summary>
		/// The caller can get three kinds of result. Null means a backward shift reported failure,
		/// or a gated Ext_ branch found FileSystemSyncView not initialized. An empty array means
		/// the name is unknown, the path is null, or the collection could not move back. Otherwise
		/// the result holds the items of the shifted page, in the order the collection yields them.
		/// </summary>
		public IPageSource[] FindByPath(string path)
		{
			// Starts true so that a branch whose collection cannot move back skips the shift and
			// still returns an empty, non-null array. Only a shift that reports false turns the
			// result into null.
			bool loaded = true;
			// A C# string switch compares ordinally and case-sensitively, so names must match
			// exactly, including spellings such as AccessSecuritys and FolderEntryAccesss. A null
			// path matches no case and falls through to the empty array.
			switch (path)
			{
				// Each branch tests whether its collection can move back, then shifts it by the
				// negated size value so the move goes backwards. If the shift succeeds, it copies
				// the collection's current items. For example, if PageWindow is 10 the call
				// receives -10, and SubGroups is read afterwards.
				case "AccessSecuritys":
					System.Collections.Generic.List<IPageSource> accessSecurityItems = new System.Collections.Generic.List<IPageSource>();
					if (AccessSecurities.CanGoPrevious)
					{
						AccessSecurities.LoadWindow(-AccessSecurities.PageWindow,out loaded);
						if (loaded)
						{
							// Because the loop variable is declared as FolderGroup, each element
							// is cast at run time, and any element of another type throws
							// InvalidCastException.
							foreach (FolderGroup e in AccessSecurities.SubGroups)
							{
								accessSecurityItems.Add(e);
							}
						}
					}
					// The list was filled only when loaded is true, so the array holds nothing
					// beyond the shifted page.
					return loaded ? accessSecurityItems.ToArray() : null;
				// Same steps on ExtAccessSecurities, with the same CanGoPrevious guard and
				// PageWindow amount.
				case "Ext_AccessSecuritys":
					System.Collections.Generic.List<IPageSource> extAccessSecurityItems = new System.Collections.Generic.List<IPageSource>();
					if (ExtAccessSecurities.CanGoPrevious)
					{
						ExtAccessSecurities.LoadWindow(-ExtAccessSecurities.PageWindow,out loaded);
						if (loaded)
						{
							foreach (FolderGroup e in ExtAccessSecurities.SubGroups)
							{
								extAccessSecurityItems.Add(e);
							}
						}
					}
					return loaded ? extAccessSecurityItems.ToArray() : null;
				// This branch and Files use CanRedo as the guard and LoadRange for the shift, then
				// read VisiblePages as ShellItemsPanel elements.
				case "Ext_Folder_FileNodes":
					System.Collections.Generic.List<IPageSource> extFolderFileNodeItems = new System.Collections.Generic.List<IPageSource>();
					if (ExtFolderFileNodes.CanRedo)
					{
						ExtFolderFileNodes.LoadRange(-ExtFolderFileNodes.VisiblePageCount,out loaded);
						if (loaded)
						{
							foreach (ShellItemsPanel e in ExtFolderFileNodes.VisiblePages)
							{
								extFolderFileNodeItems.Add(e);
							}
						}
					}
					return loaded ? extFolderFileNodeItems.ToArray() : null;
				// Shifted through ShiftWindowLocked by -VisiblePageCount. If VisiblePageCount is
				// 2, the window moves back by 2 before VisiblePages is read.
				case "FileBackupDomains":
					System.Collections.Generic.List<IPageSource> fileBackupDomainItems = new System.Collections.Generic.List<IPageSource>();
					if (FileBackupDomains.CanRedo)
					{
						FileBackupDomains.ShiftWindowLocked(-FileBackupDomains.VisiblePageCount,out loaded);
						if (loaded)
						{
							foreach (ShellItemGroup e in FileBackupDomains.VisiblePages)
							{
								fileBackupDomainItems.Add(e);
							}
						}
					}
					return loaded ? fileBackupDomainItems.ToArray() : null;
				// Same pattern as FileBackupDomains; elements are cast to SortableFileList2 before
				// being stored as IPageSource.
				case "FileDataFeedAgents":
					System.Collections.Generic.List<IPageSource> fileDataFeedAgentItems = new System.Collections.Generic.List<IPageSource>();
					if (FileDataFeedAgents.CanRedo)
					{
						FileDataFeedAgents.ShiftWindowLocked(-FileDataFeedAgents.VisiblePageCount,out loaded);
						if (loaded)
						{
							foreach (SortableFileList2 e in FileDataFeedAgents.VisiblePages)
							{
								fileDataFeedAgentItems.Add(e);
							}
						}
					}
					return loaded ? fileDataFeedAgentItems.ToArray() : null;
				case "FileLinks":
					System.Collections.Generic.List<IPageSource> fileLinkItems = new System.Collections.Generic.List<IPageSource>();
					if (FileLinks.CanRedo)
					{
						FileLinks.ShiftWindowLocked(-FileLinks.VisiblePageCount,out loaded);
						if (loaded)
						{
							foreach (LinkItem e in FileLinks.VisiblePages)
							{
								fileLinkItems.Add(e);
							}
						}
					}
					return loaded ? fileLinkItems.ToArray() : null;
				// The name FolderEntrys selects the FolderEntries member, whose pages are cast to
				// FileListView11.
				case "FolderEntrys":
					System.Collections.Generic.List<IPageSource> folderEntryItems = new System.Collections.Generic.List<IPageSource>();
					if (FolderEntries.CanRedo)
					{
						FolderEntries.ShiftWindowLocked(-FolderEntries.VisiblePageCount,out loaded);
						if (loaded)
						{
							foreach (FileListView11 e in FolderEntries.VisiblePages)
							{
								folderEntryItems.Add(e);
							}
						}
					}
					return loaded ? folderEntryItems.ToArray() : null;
				// Unlike its neighbours, this shift uses PageWindow rather than VisiblePageCount
				// as the amount.
				case "FolderEntryAccesss":
					System.Collections.Generic.List<IPageSource> folderEntryAccessItems = new System.Collections.Generic.List<IPageSource>();
					if (FolderEntryAccesses.CanRedo)
					{
						FolderEntryAccesses.ShiftWindowLocked(-FolderEntryAccesses.PageWindow,out loaded);
						if (loaded)
						{
							foreach (FolderEntryAccessItem e in FolderEntryAccesses.VisiblePages)
							{
								folderEntryAccessItems.Add(e);
							}
						}
					}
					return loaded ? folderEntryAccessItems.ToArray() : null;
				case "FolderEntryNotes":
					System.Collections.Generic.List<IPageSource> folderEntryNoteItems = new System.Collections.Generic.List<IPageSource>();
					if (FolderEntryNotes.CanRedo)
					{
						FolderEntryNotes.ShiftWindowLocked(-FolderEntryNotes.VisiblePageCount,out loaded);
						if (loaded)
						{
							foreach (ItemListViewModel e in FolderEntryNotes.VisiblePages)
							{
								folderEntryNoteItems.Add(e);
							}
						}
					}
					return loaded ? folderEntryNoteItems.ToArray() : null;
				// FolderLinks is moved with ShiftPagesLocked instead of ShiftWindowLocked; the
				// items are still taken from VisiblePages.
				case "FolderLinks":
					System.Collections.Generic.List<IPageSource> folderLinkItems = new System.Collections.Generic.List<IPageSource>();
					if (FolderLinks.CanRedo)
					{
						FolderLinks.ShiftPagesLocked(-FolderLinks.VisiblePageCount,out loaded);
						if (loaded)
						{
							foreach (FileListModel2 e in FolderLinks.VisiblePages)
							{
								folderLinkItems.Add(e);
							}
						}
					}
					return loaded ? folderLinkItems.ToArray() : null;
				// Every branch from here through Ext_FileEMails first checks
				// FileSystemSyncView.IsInitialized. When that is false, the branch returns null
				// without touching the collection, which differs from the empty array an unknown
				// name gets.
				case "Ext_FileApplications":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileApplicationItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileApplications.CanRedo)
						{
							ExtFileApplications.ShiftWindowLocked(-ExtFileApplications.VisiblePageCount,out loaded);
							if (loaded)
							{
								foreach (SortableGridModel e in ExtFileApplications.VisiblePages)
								{
									extFileApplicationItems.Add(e);
								}
							}
						}
						// Reached only when the sync view is initialized, so a null here means the
						// shift itself failed.
						return loaded ? extFileApplicationItems.ToArray() : null;
					}
					return null;
				case "Ext_FileBrowseables":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileBrowseableItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileBrowseables.CanRedo)
						{
							ExtFileBrowseables.ShiftWindowLocked(-ExtFileBrowseables.VisiblePageCount,out loaded);
							if (loaded)
							{
								foreach (ShellItemModel e in ExtFileBrowseables.VisiblePages)
								{
									extFileBrowseableItems.Add(e);
								}
							}
						}
						return loaded ? extFileBrowseableItems.ToArray() : null;
					}
					return null;
				// Shifted with MovePagesLocked, and the items come from PageRows as ImageItem
				// rather than from VisiblePages.
				case "Ext_FileImages":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileImageItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileImages.CanRedo)
						{
							ExtFileImages.MovePagesLocked(-ExtFileImages.VisiblePageCount,out loaded);
							if (loaded)
							{
								foreach (ImageItem e in ExtFileImages.PageRows)
								{
									extFileImageItems.Add(e);
								}
							}
						}
						return loaded ? extFileImageItems.ToArray() : null;
					}
					return null;
				// Guarded by CanGoPrevious instead of CanRedo, with items read from MatchedItems.
				case "Ext_FileMediaStreams":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileMediaStreamItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileMediaStreams.CanGoPrevious)
						{
							ExtFileMediaStreams.ShiftWindowLocked(-ExtFileMediaStreams.VisiblePageCount,out loaded);
							if (loaded)
							{
								foreach (SortableItemList6 e in ExtFileMediaStreams.MatchedItems)
								{
									extFileMediaStreamItems.Add(e);
								}
							}
						}
						return loaded ? extFileMediaStreamItems.ToArray() : null;
					}
					return null;
				// The shift amount is PagingThreshold and the items come from PageIndexes. With a
				// threshold of 5, for example, the call receives -5.
				case "Ext_FileMessages":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileMessageItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileMessages.CanRedo)
						{
							ExtFileMessages.ShiftWindowLocked(-ExtFileMessages.PagingThreshold,out loaded);
							if (loaded)
							{
								foreach (ItemGroup e in ExtFileMessages.PageIndexes)
								{
									extFileMessageItems.Add(e);
								}
							}
						}
						return loaded ? extFileMessageItems.ToArray() : null;
					}
					return null;
				// Guarded by HasPreviousPage and shifted by -PageIndex, with items taken from
				// LoadedPages. With PageIndex 4 the window moves back by 4; with PageIndex 0 the
				// amount is 0.
				case "Ext_FileExecutables":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileExecutableItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileExecutables.HasPreviousPage)
						{
							ExtFileExecutables.ShiftWindowLocked(-ExtFileExecutables.PageIndex,out loaded);
							if (loaded)
							{
								foreach (DocumentPage2 e in ExtFileExecutables.LoadedPages)
								{
									extFileExecutableItems.Add(e);
								}
							}
						}
						return loaded ? extFileExecutableItems.ToArray() : null;
					}
					return null;
				// Shifted with ShiftPagesLocked by -PageOffset, with items read from GroupedItems
				// as TreeNode3.
				case "Ext_FileLibrarys":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileLibraryItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileLibraries.CanRedo)
						{
							ExtFileLibraries.ShiftPagesLocked(-ExtFileLibraries.PageOffset,out loaded);
							if (loaded)
							{
								foreach (TreeNode3 e in ExtFileLibraries.GroupedItems)
								{
									extFileLibraryItems.Add(e);
								}
							}
						}
						return loaded ? extFileLibraryItems.ToArray() : null;
					}
					return null;
				case "Ext_FileCustomAppDatas":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileCustomAppDataItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileCustomAppDatas.CanRedo)
						{
							ExtFileCustomAppDatas.ShiftWindowLocked(-ExtFileCustomAppDatas.VisiblePageCount,out loaded);
							if (loaded)
							{
								foreach (StepSequencer e in ExtFileCustomAppDatas.VisiblePages)
								{
									extFileCustomAppDataItems.Add(e);
								}
							}
						}
						return loaded ? extFileCustomAppDataItems.ToArray() : null;
					}
					return null;
				// Moved with ScrollPagesLocked by -PageIndex, with items read from Selection.
				case "Ext_FileMicrosoftOffices":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileMicrosoftOfficeItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileMicrosoftOffices.CanRedo)
						{
							ExtFileMicrosoftOffices.ScrollPagesLocked(-ExtFileMicrosoftOffices.PageIndex,out loaded);
							if (loaded)
							{
								foreach (MicrosoftOfficeItem e in ExtFileMicrosoftOffices.Selection)
								{
									extFileMicrosoftOfficeItems.Add(e);
								}
							}
						}
						return loaded ? extFileMicrosoftOfficeItems.ToArray() : null;
					}
					return null;
				case "Ext_FileWebUrls":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileWebUrlItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileWebUrls.CanRedo)
						{
							ExtFileWebUrls.ShiftWindowLocked(-ExtFileWebUrls.VisiblePageCount,out loaded);
							if (loaded)
							{
								foreach (ListingPage e in ExtFileWebUrls.VisiblePages)
								{
									extFileWebUrlItems.Add(e);
								}
							}
						}
						return loaded ? extFileWebUrlItems.ToArray() : null;
					}
					return null;
				// Moved with ShiftPageWindow by -CurrentPageIndex5, with items read from
				// DisplayPages as DocumentPage.
				case "Ext_FileWebUrlIEs":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileWebUrlIEItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileWebUrlIEs.CanRedo)
						{
							ExtFileWebUrlIEs.ShiftPageWindow(-ExtFileWebUrlIEs.CurrentPageIndex5,out loaded);
							if (loaded)
							{
								foreach (DocumentPage e in ExtFileWebUrlIEs.DisplayPages)
								{
									extFileWebUrlIEItems.Add(e);
								}
							}
						}
						return loaded ? extFileWebUrlIEItems.ToArray() : null;
					}
					return null;
				case "Ext_FileImageExifs":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileImageExifItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileImageExifs.CanRedo)
						{
							ExtFileImageExifs.ShiftWindowLocked(-ExtFileImageExifs.VisiblePageCount,out loaded);
							if (loaded)
							{
								foreach (ImageExifItem e in ExtFileImageExifs.VisiblePages)
								{
									extFileImageExifItems.Add(e);
								}
							}
						}
						return loaded ? extFileImageExifItems.ToArray() : null;
					}
					return null;
				// Moved with MovePagesLocked by -Offset, with items read from Groups as
				// SortableList.
				case "Ext_FileVectorGraphics":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileVectorGraphicItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileVectorGraphics.CanRedo)
						{
							ExtFileVectorGraphics.MovePagesLocked(-ExtFileVectorGraphics.Offset,out loaded);
							if (loaded)
							{
								foreach (SortableList e in ExtFileVectorGraphics.Groups)
								{
									extFileVectorGraphicItems.Add(e);
								}
							}
						}
						return loaded ? extFileVectorGraphicItems.ToArray() : null;
					}
					return null;
				case "Ext_FileAudioStreams":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileAudioStreamItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileAudioStreams.CanRedo)
						{
							ExtFileAudioStreams.ShiftWindowLocked(-ExtFileAudioStreams.VisiblePageCount,out loaded);
							if (loaded)
							{
								foreach (SortableFileList e in ExtFileAudioStreams.VisiblePages)
								{
									extFileAudioStreamItems.Add(e);
								}
							}
						}
						return loaded ? extFileAudioStreamItems.ToArray() : null;
					}
					return null;
				case "Ext_FileVideoStreams":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileVideoStreamItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileVideoStreams.CanRedo)
						{
							ExtFileVideoStreams.ShiftWindowLocked(-ExtFileVideoStreams.VisiblePageCount,out loaded);
							if (loaded)
							{
								foreach (SortableItemList5 e in ExtFileVideoStreams.VisiblePages)
								{
									extFileVideoStreamItems.Add(e);
								}
							}
						}
						return loaded ? extFileVideoStreamItems.ToArray() : null;
					}
					return null;
				// The shift amount is MinimumRows, and the items come from Groups cast to
				// SortableListControl.
				case "Ext_FileCustomAudioStreams":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileCustomAudioStreamItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileCustomAudioStreams.CanRedo)
						{
							ExtFileCustomAudioStreams.ShiftWindowLocked(-ExtFileCustomAudioStreams.MinimumRows,out loaded);
							if (loaded)
							{
								foreach (SortableListControl e in ExtFileCustomAudioStreams.Groups)
								{
									extFileCustomAudioStreamItems.Add(e);
								}
							}
						}
						return loaded ? extFileCustomAudioStreamItems.ToArray() : null;
					}
					return null;
				case "Ext_FileCustomVideoStreams":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileCustomVideoStreamItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileCustomVideoStreams.CanRedo)
						{
							ExtFileCustomVideoStreams.ShiftWindowLocked(-ExtFileCustomVideoStreams.VisiblePageCount,out loaded);
							if (loaded)
							{
								foreach (SortableItemList15 e in ExtFileCustomVideoStreams.VisiblePages)
								{
									extFileCustomVideoStreamItems.Add(e);
								}
							}
						}
						return loaded ? extFileCustomVideoStreamItems.ToArray() : null;
					}
					return null;
				// Last of the gated branches; it follows the common ShiftWindowLocked and
				// VisiblePages pattern.
				case "Ext_FileEMails":
					if (FileSystemSyncView.IsInitialized)
					{
						System.Collections.Generic.List<IPageSource> extFileEMailItems = new System.Collections.Generic.List<IPageSource>();
						if (ExtFileEMails.CanRedo)
						{
							ExtFileEMails.ShiftWindowLocked(-ExtFileEMails.VisiblePageCount,out loaded);
							if (loaded)
							{
								foreach (EMailItem e in ExtFileEMails.VisiblePages)
								{
									extFileEMailItems.Add(e);
								}
							}
						}
						return loaded ? extFileEMailItems.ToArray() : null;
					}
					return null;
				// The name Files selects the Files2 member. Like the other non-Ext_ branches, it
				// is not gated on the sync view.
				case "Files":
					System.Collections.Generic.List<IPageSource> fileItems = new System.Collections.Generic.List<IPageSource>();
					if (Files2.CanRedo)
					{
						Files2.LoadRange(-Files2.VisiblePageCount,out loaded);
						if (loaded)
						{
							foreach (ShellItemsPanel e in Files2.VisiblePages)
							{
								fileItems.Add(e);
							}
						}
					}
					return loaded ? fileItems.ToArray() : null;
				// Folders moves with MovePagesSynchronized by -MinPages and reads PageIndexes as
				// PageContext.
				case "Folders":
					System.Collections.Generic.List<IPageSource> folderItems = new System.Collections.Generic.List<IPageSource>();
					if (Folders.CanRedo)
					{
						Folders.MovePagesSynchronized(-Folders.MinPages,out loaded);
						if (loaded)
						{
							foreach (PageContext e in Folders.PageIndexes)
							{
								folderItems.Add(e);
							}
						}
					}
					return loaded ? folderItems.ToArray() : null;
			}

			// Reached for any name not listed above, including null. An empty array here lets
			// callers tell an unknown name apart from a failed load, which returns null.
			return new IPageSource[0];
		}

		/// <summary>
		/// Sets the Source record's IsEntityChanged flag and leaves it set, unlike the property
		/// callbacks, which lower it again. Source must be a non-null RecordBase; otherwise the
		/// access or cast throws.
		/// </summary>
		public void Commit()
		{
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(this.Source)).IsEntityChanged = true;
		}

		private sealed partial class PropertyChangeState
		{
			/// <summary>
			/// The nested class is private, so only FileSystemViewModel code can create these or
			/// read this view model reference.
			/// </summary>
			public FileSystemViewModel Owner;

			/// <summary>
			/// Typed as the data layer's DataSource.
			/// </summary>
			public GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource Data;

			/// <summary>
			/// Event args stored with the owner and data, so one instance can be passed along
			/// wherever this state goes.
			/// </summary>
			public System.ComponentModel.PropertyChangedEventArgs ChangeArgs;
		}
	}
}
