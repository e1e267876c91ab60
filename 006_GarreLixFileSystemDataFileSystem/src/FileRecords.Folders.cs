using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	// The folder records under the names that the UI layer (005) gives them: the two folder rows (ItemContainer,
	// ActiveRecord) behind the folder record that its folder sources name FileRecord18, the folder entries
	// (FileRecord25, CacheItem) and the folder root (FileRecord21). Hidden names are those that 005's field
	// descriptors and column switches give the columns.

	/// <summary>A folder (FileSys.Folder, the [DataContract] Folder) as the UI layer's folder sources and FileSystemDataSource
	/// read it once the hub is initialized: its related sets and the marks that make them load again (the Stale
	/// flags) under the source's names.</summary>
	public partial class ItemContainer : Folder, FileRecord18
	{
		private bool? _flag1;
		private bool? _flag2;
		private bool? _flag3;
		private bool? _flag4;
		private bool? _flag5;
		private bool? _flag6;
		private bool? _flag7;
		private bool? _flag8;
		private bool? _flag9;
		private bool? _flag10;
		private bool? _flag11;
		private bool? _flag12;
		private bool? _flag13;
		private bool? _flag;
		private bool? _isChecked;
		private string _title;
		private string _displayName2;
		private DateTime? _modified;
		private DateTime? _date;
		private bool _f_52993035;
		private bool _isEnabled;
		private FileRecord21 _linkedItem;
		private ChangeKind _changeState;

		public string _935924381 { get { return Name; } set { if (Name != value) { Name = value; SendPropertyChanged("_935924381"); } } }
		public string _1271614141 { get { return Path; } set { if (Path != value) { Path = value; SendPropertyChanged("_1271614141"); } } }
		public string _2038906551 { get { return Description; } set { if (Description != value) { Description = value; SendPropertyChanged("_2038906551"); } } }
		public string __1866732736 { get { return Checksum; } set { if (Checksum != value) { Checksum = value; SendPropertyChanged("__1866732736"); } } }
		public bool? __1490582052 { get { return IsHidden; } set { if (IsHidden != value) { IsHidden = value; SendPropertyChanged("__1490582052"); } } }
		public long? __1830044452 { get { return Size; } set { if (Size != value) { Size = value; SendPropertyChanged("__1830044452"); } } }
		public long? _1368088964 { get { return CompressedSize; } set { if (CompressedSize != value) { CompressedSize = value; SendPropertyChanged("_1368088964"); } } }
		public DateTime? __1124629653 { get { return CreatedOn; } set { if (CreatedOn != value) { CreatedOn = value; SendPropertyChanged("__1124629653"); } } }
		public int __1911286021 { get { return Version; } set { if (Version != value) { Version = value; SendPropertyChanged("__1911286021"); } } }
		public bool? __834638788 { get { return IsArchived; } set { if (IsArchived != value) { IsArchived = value; SendPropertyChanged("__834638788"); } } }
		public bool? __1149270320 { get { return IsSystem; } set { if (IsSystem != value) { IsSystem = value; SendPropertyChanged("__1149270320"); } } }
		public bool? __1539410377 { get { return IsEncrypted; } set { if (IsEncrypted != value) { IsEncrypted = value; SendPropertyChanged("__1539410377"); } } }
		public bool? __1455719150 { get { return IsCompressed; } set { if (IsCompressed != value) { IsCompressed = value; SendPropertyChanged("__1455719150"); } } }
		public bool? _226531243 { get { return IsShared; } set { if (IsShared != value) { IsShared = value; SendPropertyChanged("_226531243"); } } }
		public bool? __1947635438 { get { return IsLocked; } set { if (IsLocked != value) { IsLocked = value; SendPropertyChanged("__1947635438"); } } }
		public bool? __208263238 { get { return IsVisible; } set { if (IsVisible != value) { IsVisible = value; SendPropertyChanged("__208263238"); } } }
		public bool? _575200213 { get { return IsExecutable; } set { if (IsExecutable != value) { IsExecutable = value; SendPropertyChanged("_575200213"); } } }
		public bool? _685334087 { get { return IsBackedUp; } set { if (IsBackedUp != value) { IsBackedUp = value; SendPropertyChanged("_685334087"); } } }
		public bool? _258222084 { get { return IsIndexed; } set { if (IsIndexed != value) { IsIndexed = value; SendPropertyChanged("_258222084"); } } }
		public bool? _1349288798 { get { return IsShortcut; } set { if (IsShortcut != value) { IsShortcut = value; SendPropertyChanged("_1349288798"); } } }
		public bool? _1614066864 { get { return IsPinned; } set { if (IsPinned != value) { IsPinned = value; SendPropertyChanged("_1614066864"); } } }
		public DateTime? __2089201813 { get { return ModifiedOn; } set { if (ModifiedOn != value) { ModifiedOn = value; SendPropertyChanged("__2089201813"); } } }
		public long? __1918805074 { get { return AllocatedSize; } set { if (AllocatedSize != value) { AllocatedSize = value; SendPropertyChanged("__1918805074"); } } }
		public DateTime? _380215588 { get { return AccessedOn; } set { if (AccessedOn != value) { AccessedOn = value; SendPropertyChanged("_380215588"); } } }
		public DateTime? _1879829469 { get { return DeletedOn; } set { if (DeletedOn != value) { DeletedOn = value; SendPropertyChanged("_1879829469"); } } }
		public bool? ArchiveProperty { get { return IsArchived; } set { if (IsArchived != value) { IsArchived = value; SendPropertyChanged("ArchiveProperty"); } } }
		public bool? CompressedProperty { get { return IsSystem; } set { if (IsSystem != value) { IsSystem = value; SendPropertyChanged("CompressedProperty"); } } }
		public bool? DeviceProperty { get { return IsTemporary; } set { if (IsTemporary != value) { IsTemporary = value; SendPropertyChanged("DeviceProperty"); } } }
		public long? FileSize { get { return Size; } set { if (Size != value) { Size = value; SendPropertyChanged("FileSize"); } } }
		public long? AltSize { get { return CompressedSize; } set { if (CompressedSize != value) { CompressedSize = value; SendPropertyChanged("AltSize"); } } }
		public bool? Flag1 { get { return _flag1; } set { if (_flag1 != value) { SendPropertyChanging(); _flag1 = value; SendPropertyChanged("Flag1"); } } }
		public bool? Flag2 { get { return _flag2; } set { if (_flag2 != value) { SendPropertyChanging(); _flag2 = value; SendPropertyChanged("Flag2"); } } }
		public bool? Flag3 { get { return _flag3; } set { if (_flag3 != value) { SendPropertyChanging(); _flag3 = value; SendPropertyChanged("Flag3"); } } }
		public bool? Flag4 { get { return _flag4; } set { if (_flag4 != value) { SendPropertyChanging(); _flag4 = value; SendPropertyChanged("Flag4"); } } }
		public bool? Flag5 { get { return _flag5; } set { if (_flag5 != value) { SendPropertyChanging(); _flag5 = value; SendPropertyChanged("Flag5"); } } }
		public bool? Flag6 { get { return _flag6; } set { if (_flag6 != value) { SendPropertyChanging(); _flag6 = value; SendPropertyChanged("Flag6"); } } }
		public bool? Flag7 { get { return _flag7; } set { if (_flag7 != value) { SendPropertyChanging(); _flag7 = value; SendPropertyChanged("Flag7"); } } }
		public bool? Flag8 { get { return _flag8; } set { if (_flag8 != value) { SendPropertyChanging(); _flag8 = value; SendPropertyChanged("Flag8"); } } }
		public bool? Flag9 { get { return _flag9; } set { if (_flag9 != value) { SendPropertyChanging(); _flag9 = value; SendPropertyChanged("Flag9"); } } }
		public bool? Flag10 { get { return _flag10; } set { if (_flag10 != value) { SendPropertyChanging(); _flag10 = value; SendPropertyChanged("Flag10"); } } }
		public bool? Flag11 { get { return _flag11; } set { if (_flag11 != value) { SendPropertyChanging(); _flag11 = value; SendPropertyChanged("Flag11"); } } }
		public bool? Flag12 { get { return _flag12; } set { if (_flag12 != value) { SendPropertyChanging(); _flag12 = value; SendPropertyChanged("Flag12"); } } }
		public bool? Flag13 { get { return _flag13; } set { if (_flag13 != value) { SendPropertyChanging(); _flag13 = value; SendPropertyChanged("Flag13"); } } }
		public bool? Flag { get { return _flag; } set { if (_flag != value) { SendPropertyChanging(); _flag = value; SendPropertyChanged("Flag"); } } }
		public bool? IsChecked { get { return _isChecked; } set { if (_isChecked != value) { SendPropertyChanging(); _isChecked = value; SendPropertyChanged("IsChecked"); } } }
		public string Title { get { return _title; } set { if (_title != value) { SendPropertyChanging(); _title = value; SendPropertyChanged("Title"); } } }
		public string DisplayName2 { get { return _displayName2; } set { if (_displayName2 != value) { SendPropertyChanging(); _displayName2 = value; SendPropertyChanged("DisplayName2"); } } }
		public DateTime? Modified { get { return _modified; } set { if (_modified != value) { SendPropertyChanging(); _modified = value; SendPropertyChanged("Modified"); } } }
		public DateTime? Date { get { return _date; } set { if (_date != value) { SendPropertyChanging(); _date = value; SendPropertyChanged("Date"); } } }
		public bool _52993035 { get { return _f_52993035; } set { if (_f_52993035 != value) { SendPropertyChanging(); _f_52993035 = value; SendPropertyChanged("_52993035"); } } }
		public bool IsEnabled { get { return _isEnabled; } set { if (_isEnabled != value) { SendPropertyChanging(); _isEnabled = value; SendPropertyChanged("IsEnabled"); } } }
		public FileEntity _1243042837 { get { return Parent; } }
		public FileEntryBase _1140664790 { get { return ParentFolder; } }
		public FileEntity Link { get { return Parent; } }
		public FileRecord21 LinkedItem { get { return _linkedItem; } set { if (_linkedItem != value) { SendPropertyChanging(); _linkedItem = value; SendPropertyChanged("LinkedItem"); } } }
		public ChangeKind ChangeState { get { return _changeState; } set { if (_changeState != value) { SendPropertyChanging(); _changeState = value; SendPropertyChanged("ChangeState"); } } }
		public EntitySet<FileNode> Items { get { return FileNodes; } }
		public EntitySet<ItemContainer> Folders { get { return NumberedRows.Of<Folder, ItemContainer>(ChildFolders); } set { if (value == null) ChildFolders = null; else ChildFolders.Assign(value); } }
		public List<FolderEntry> Entries { get { return LinkedFolderEntries; } set { LinkedFolderEntries = value; } }
		public bool IsFileBackupStoresModified { get { return FileBackupStoresStale; } set { FileBackupStoresStale = value; } }
		public bool IsFileDataFeedAgentsModified { get { return FileDataFeedAgentsStale; } set { FileDataFeedAgentsStale = value; } }
		public bool IsFileNodesModified { get { return FileNodesStale; } set { FileNodesStale = value; } }
		public bool IsExtFileNodesModified { get { return ExtFileNodesStale; } set { ExtFileNodesStale = value; } }
		public bool IsFoldersModified { get { return ChildFoldersStale; } set { ChildFoldersStale = value; } }
		public bool IsFolderLinksModified { get { return FolderLinksStale; } set { FolderLinksStale = value; } }
		public bool IsFolderNotesModified { get { return FolderNotesStale; } set { FolderNotesStale = value; } }
		public bool RefreshFileDataFeedAgents { get { return FileDataFeedAgentsStale; } set { FileDataFeedAgentsStale = value; } }
		public bool RefreshFileNodes { get { return FileNodesStale; } set { FileNodesStale = value; } }
		public bool RefreshExtFileNodes { get { return ExtFileNodesStale; } set { ExtFileNodesStale = value; } }
		public bool RefreshFolders { get { return ChildFoldersStale; } set { ChildFoldersStale = value; } }
		public bool RefreshFolderLinks { get { return FolderLinksStale; } set { FolderLinksStale = value; } }
		public bool RefreshFolderNotes { get { return FolderNotesStale; } set { FolderNotesStale = value; } }
		public bool RefreshEntries { get { return LinkedFolderEntriesStale; } set { LinkedFolderEntriesStale = value; } }
		public bool EntriesChanged { get { return LinkedFolderEntriesStale; } set { LinkedFolderEntriesStale = value; } }
	}

	/// <summary>A folder row (FileSys.Folder, the [Table] Folder2) as the UI layer's folder sources and FileSystemDataSource
	/// read it: the folder's eight related sets under the source's names. It does not map the table again, since
	/// Folder2's setters queue update scripts, which a load through them would queue for every row read.</summary>
	public partial class ActiveRecord : Folder2, FileRecord18
	{
		private bool? _flag1;
		private bool? _flag2;
		private bool? _flag3;
		private bool? _flag4;
		private bool? _flag5;
		private bool? _flag6;
		private bool? _flag7;
		private bool? _flag8;
		private bool? _flag9;
		private bool? _flag10;
		private bool? _flag11;
		private bool? _flag12;
		private bool? _flag13;
		private bool? _flag;
		private bool? _isChecked;
		private string _title;
		private string _displayName2;
		private DateTime? _modified;
		private DateTime? _date;
		private bool _f_52993035;
		private bool _isEnabled;
		private bool _isFileBackupStoresLoaded;
		private bool _isFileDataFeedAgentsLoaded;
		private bool _isFileNodesLoaded;
		private bool _isExtFileNodesLoaded;
		private bool _isFoldersLoaded;
		private bool _isFolderLinksLoaded;
		private bool _isFolderNotesLoaded;
		private bool _fileDataFeedAgentsLoaded;
		private bool _fileNodesLoaded;
		private bool _extFileNodesLoaded;
		private bool _foldersLoaded;
		private bool _folderLinksLoaded;
		private bool _folderNotesLoaded;
		private bool _entriesChanged;
		private bool _refreshEntries;

		public string _935924381 { get { return Name; } set { if (Name != value) { Name = value; OnPropertyChanged("_935924381"); } } }
		public string _1271614141 { get { return Path; } set { if (Path != value) { Path = value; OnPropertyChanged("_1271614141"); } } }
		public string _2038906551 { get { return Description; } set { if (Description != value) { Description = value; OnPropertyChanged("_2038906551"); } } }
		public string __1866732736 { get { return Checksum; } set { if (Checksum != value) { Checksum = value; OnPropertyChanged("__1866732736"); } } }
		public bool? __1490582052 { get { return IsHidden; } set { if (IsHidden != value) { IsHidden = value; OnPropertyChanged("__1490582052"); } } }
		public long? __1830044452 { get { return Size; } set { if (Size != value) { Size = value; OnPropertyChanged("__1830044452"); } } }
		public long? _1368088964 { get { return CompressedSize; } set { if (CompressedSize != value) { CompressedSize = value; OnPropertyChanged("_1368088964"); } } }
		public DateTime? __1124629653 { get { return CreatedOn; } set { if (CreatedOn != value) { CreatedOn = value; OnPropertyChanged("__1124629653"); } } }
		public int __1911286021 { get { return Version; } set { if (Version != value) { Version = value; OnPropertyChanged("__1911286021"); } } }
		public bool? __834638788 { get { return IsArchived; } set { if (IsArchived != value) { IsArchived = value; OnPropertyChanged("__834638788"); } } }
		public bool? __1149270320 { get { return IsSystem; } set { if (IsSystem != value) { IsSystem = value; OnPropertyChanged("__1149270320"); } } }
		public bool? __1539410377 { get { return IsEncrypted; } set { if (IsEncrypted != value) { IsEncrypted = value; OnPropertyChanged("__1539410377"); } } }
		public bool? __1455719150 { get { return IsCompressed; } set { if (IsCompressed != value) { IsCompressed = value; OnPropertyChanged("__1455719150"); } } }
		public bool? _226531243 { get { return IsShared; } set { if (IsShared != value) { IsShared = value; OnPropertyChanged("_226531243"); } } }
		public bool? __1947635438 { get { return IsLocked; } set { if (IsLocked != value) { IsLocked = value; OnPropertyChanged("__1947635438"); } } }
		public bool? __208263238 { get { return IsVisible; } set { if (IsVisible != value) { IsVisible = value; OnPropertyChanged("__208263238"); } } }
		public bool? _575200213 { get { return IsExecutable; } set { if (IsExecutable != value) { IsExecutable = value; OnPropertyChanged("_575200213"); } } }
		public bool? _685334087 { get { return IsBackedUp; } set { if (IsBackedUp != value) { IsBackedUp = value; OnPropertyChanged("_685334087"); } } }
		public bool? _258222084 { get { return IsIndexed; } set { if (IsIndexed != value) { IsIndexed = value; OnPropertyChanged("_258222084"); } } }
		public bool? _1349288798 { get { return IsShortcut; } set { if (IsShortcut != value) { IsShortcut = value; OnPropertyChanged("_1349288798"); } } }
		public bool? _1614066864 { get { return IsPinned; } set { if (IsPinned != value) { IsPinned = value; OnPropertyChanged("_1614066864"); } } }
		public DateTime? __2089201813 { get { return ModifiedOn; } set { if (ModifiedOn != value) { ModifiedOn = value; OnPropertyChanged("__2089201813"); } } }
		public long? __1918805074 { get { return AllocatedSize; } set { if (AllocatedSize != value) { AllocatedSize = value; OnPropertyChanged("__1918805074"); } } }
		public DateTime? _380215588 { get { return AccessedOn; } set { if (AccessedOn != value) { AccessedOn = value; OnPropertyChanged("_380215588"); } } }
		public DateTime? _1879829469 { get { return DeletedOn; } set { if (DeletedOn != value) { DeletedOn = value; OnPropertyChanged("_1879829469"); } } }
		public bool? ArchiveProperty { get { return IsArchived; } set { if (IsArchived != value) { IsArchived = value; OnPropertyChanged("ArchiveProperty"); } } }
		public bool? CompressedProperty { get { return IsSystem; } set { if (IsSystem != value) { IsSystem = value; OnPropertyChanged("CompressedProperty"); } } }
		public bool? DeviceProperty { get { return IsTemporary; } set { if (IsTemporary != value) { IsTemporary = value; OnPropertyChanged("DeviceProperty"); } } }
		public long? FileSize { get { return Size; } set { if (Size != value) { Size = value; OnPropertyChanged("FileSize"); } } }
		public long? AltSize { get { return CompressedSize; } set { if (CompressedSize != value) { CompressedSize = value; OnPropertyChanged("AltSize"); } } }
		public bool? Flag1 { get { return _flag1; } set { if (_flag1 != value) { OnPropertyChanging(); _flag1 = value; OnPropertyChanged("Flag1"); } } }
		public bool? Flag2 { get { return _flag2; } set { if (_flag2 != value) { OnPropertyChanging(); _flag2 = value; OnPropertyChanged("Flag2"); } } }
		public bool? Flag3 { get { return _flag3; } set { if (_flag3 != value) { OnPropertyChanging(); _flag3 = value; OnPropertyChanged("Flag3"); } } }
		public bool? Flag4 { get { return _flag4; } set { if (_flag4 != value) { OnPropertyChanging(); _flag4 = value; OnPropertyChanged("Flag4"); } } }
		public bool? Flag5 { get { return _flag5; } set { if (_flag5 != value) { OnPropertyChanging(); _flag5 = value; OnPropertyChanged("Flag5"); } } }
		public bool? Flag6 { get { return _flag6; } set { if (_flag6 != value) { OnPropertyChanging(); _flag6 = value; OnPropertyChanged("Flag6"); } } }
		public bool? Flag7 { get { return _flag7; } set { if (_flag7 != value) { OnPropertyChanging(); _flag7 = value; OnPropertyChanged("Flag7"); } } }
		public bool? Flag8 { get { return _flag8; } set { if (_flag8 != value) { OnPropertyChanging(); _flag8 = value; OnPropertyChanged("Flag8"); } } }
		public bool? Flag9 { get { return _flag9; } set { if (_flag9 != value) { OnPropertyChanging(); _flag9 = value; OnPropertyChanged("Flag9"); } } }
		public bool? Flag10 { get { return _flag10; } set { if (_flag10 != value) { OnPropertyChanging(); _flag10 = value; OnPropertyChanged("Flag10"); } } }
		public bool? Flag11 { get { return _flag11; } set { if (_flag11 != value) { OnPropertyChanging(); _flag11 = value; OnPropertyChanged("Flag11"); } } }
		public bool? Flag12 { get { return _flag12; } set { if (_flag12 != value) { OnPropertyChanging(); _flag12 = value; OnPropertyChanged("Flag12"); } } }
		public bool? Flag13 { get { return _flag13; } set { if (_flag13 != value) { OnPropertyChanging(); _flag13 = value; OnPropertyChanged("Flag13"); } } }
		public bool? Flag { get { return _flag; } set { if (_flag != value) { OnPropertyChanging(); _flag = value; OnPropertyChanged("Flag"); } } }
		public bool? IsChecked { get { return _isChecked; } set { if (_isChecked != value) { OnPropertyChanging(); _isChecked = value; OnPropertyChanged("IsChecked"); } } }
		public string Title { get { return _title; } set { if (_title != value) { OnPropertyChanging(); _title = value; OnPropertyChanged("Title"); } } }
		public string DisplayName2 { get { return _displayName2; } set { if (_displayName2 != value) { OnPropertyChanging(); _displayName2 = value; OnPropertyChanged("DisplayName2"); } } }
		public DateTime? Modified { get { return _modified; } set { if (_modified != value) { OnPropertyChanging(); _modified = value; OnPropertyChanged("Modified"); } } }
		public DateTime? Date { get { return _date; } set { if (_date != value) { OnPropertyChanging(); _date = value; OnPropertyChanged("Date"); } } }
		public bool _52993035 { get { return _f_52993035; } set { if (_f_52993035 != value) { OnPropertyChanging(); _f_52993035 = value; OnPropertyChanged("_52993035"); } } }
		public bool IsEnabled { get { return _isEnabled; } set { if (_isEnabled != value) { OnPropertyChanging(); _isEnabled = value; OnPropertyChanged("IsEnabled"); } } }
		public FileEntity _1243042837 { get { return Parent; } }
		public FileEntryBase _1140664790 { get { return ParentFolder; } }
		public EntitySet<ShareRecord> FileDataFeedAgents { get { return OtherItems; } set { OtherItems = value; } }
		public EntitySet<PermissionRecord> FileNodes { get { return Mappings; } set { Mappings = value; } }
		public EntitySet<PermissionRecord> ExtFileNodes { get { return ReverseMappings; } set { ReverseMappings = value; } }
		public EntitySet<ActiveRecord> Folders { get { return NumberedRows.Of<Folder2, ActiveRecord>(ChildFolders); } set { if (value == null) ChildFolders = null; else ChildFolders.Assign(value); } }
		public EntitySet<FileSortOption> FolderLinks { get { return NumberedRows.Of<NoteRecord, FileSortOption>(OwnedItems); } set { if (value == null) OwnedItems = null; else OwnedItems.Assign(value); } }
		public EntitySet<FolderEntry2> Entries { get { return ActiveTargets; } }
		public EntitySet<FolderNote> FolderNotes { get { return ExtraItems; } set { ExtraItems = value; } }
		public FileEntity Link { get { return Parent; } }
		public bool IsFileBackupStoresLoaded { get { return _isFileBackupStoresLoaded; } set { if (_isFileBackupStoresLoaded != value) { OnPropertyChanging(); _isFileBackupStoresLoaded = value; OnPropertyChanged("IsFileBackupStoresLoaded"); } } }
		public bool IsFileDataFeedAgentsLoaded { get { return _isFileDataFeedAgentsLoaded; } set { if (_isFileDataFeedAgentsLoaded != value) { OnPropertyChanging(); _isFileDataFeedAgentsLoaded = value; OnPropertyChanged("IsFileDataFeedAgentsLoaded"); } } }
		public bool IsFileNodesLoaded { get { return _isFileNodesLoaded; } set { if (_isFileNodesLoaded != value) { OnPropertyChanging(); _isFileNodesLoaded = value; OnPropertyChanged("IsFileNodesLoaded"); } } }
		public bool IsExtFileNodesLoaded { get { return _isExtFileNodesLoaded; } set { if (_isExtFileNodesLoaded != value) { OnPropertyChanging(); _isExtFileNodesLoaded = value; OnPropertyChanged("IsExtFileNodesLoaded"); } } }
		public bool IsFoldersLoaded { get { return _isFoldersLoaded; } set { if (_isFoldersLoaded != value) { OnPropertyChanging(); _isFoldersLoaded = value; OnPropertyChanged("IsFoldersLoaded"); } } }
		public bool IsFolderLinksLoaded { get { return _isFolderLinksLoaded; } set { if (_isFolderLinksLoaded != value) { OnPropertyChanging(); _isFolderLinksLoaded = value; OnPropertyChanged("IsFolderLinksLoaded"); } } }
		public bool IsFolderNotesLoaded { get { return _isFolderNotesLoaded; } set { if (_isFolderNotesLoaded != value) { OnPropertyChanging(); _isFolderNotesLoaded = value; OnPropertyChanged("IsFolderNotesLoaded"); } } }
		public bool FileDataFeedAgentsLoaded { get { return _fileDataFeedAgentsLoaded; } set { if (_fileDataFeedAgentsLoaded != value) { OnPropertyChanging(); _fileDataFeedAgentsLoaded = value; OnPropertyChanged("FileDataFeedAgentsLoaded"); } } }
		public bool FileNodesLoaded { get { return _fileNodesLoaded; } set { if (_fileNodesLoaded != value) { OnPropertyChanging(); _fileNodesLoaded = value; OnPropertyChanged("FileNodesLoaded"); } } }
		public bool ExtFileNodesLoaded { get { return _extFileNodesLoaded; } set { if (_extFileNodesLoaded != value) { OnPropertyChanging(); _extFileNodesLoaded = value; OnPropertyChanged("ExtFileNodesLoaded"); } } }
		public bool FoldersLoaded { get { return _foldersLoaded; } set { if (_foldersLoaded != value) { OnPropertyChanging(); _foldersLoaded = value; OnPropertyChanged("FoldersLoaded"); } } }
		public bool FolderLinksLoaded { get { return _folderLinksLoaded; } set { if (_folderLinksLoaded != value) { OnPropertyChanging(); _folderLinksLoaded = value; OnPropertyChanged("FolderLinksLoaded"); } } }
		public bool FolderNotesLoaded { get { return _folderNotesLoaded; } set { if (_folderNotesLoaded != value) { OnPropertyChanging(); _folderNotesLoaded = value; OnPropertyChanged("FolderNotesLoaded"); } } }
		public bool EntriesChanged { get { return _entriesChanged; } set { if (_entriesChanged != value) { OnPropertyChanging(); _entriesChanged = value; OnPropertyChanged("EntriesChanged"); } } }
		public bool RefreshEntries { get { return _refreshEntries; } set { if (_refreshEntries != value) { OnPropertyChanging(); _refreshEntries = value; OnPropertyChanged("RefreshEntries"); } } }
	}

	/// <summary>A folder entry row (FileSys.FolderEntry, the [Table] FolderEntry2) as FileSystemViewModel reads it before the
	/// hub is initialized: its columns under their hidden descriptor names, its parent entry (UpperRef), its related
	/// sets and references under the view model's names, and their load flags under those names and under the hidden
	/// names the view model's Save/Discard give them. Like Folder2, FolderEntry2's setters queue update scripts, so
	/// it does not map the table again.</summary>
	public class FileRecord25 : FolderEntry2
	{
		private bool _f_723439887;

		public string _1416302395 { get { return Name; } set { if (Name != value) { Name = value; SendPropertyChanged("_1416302395"); } } }
		public string _1537474387 { get { return Comment; } set { if (Comment != value) { Comment = value; SendPropertyChanged("_1537474387"); } } }
		public int __2045281002 { get { return Priority; } set { if (Priority != value) { Priority = value; SendPropertyChanged("__2045281002"); } } }
		public string _860114865 { get { return Owner; } set { if (Owner != value) { Owner = value; SendPropertyChanged("_860114865"); } } }
		public DateTime? _380215588 { get { return CreatedOn; } set { if (CreatedOn != value) { CreatedOn = value; SendPropertyChanged("_380215588"); } } }
		public string _1800041906 { get { return Notes; } set { if (Notes != value) { Notes = value; SendPropertyChanged("_1800041906"); } } }
		public long? _2055796050 { get { return StartTicks; } set { if (StartTicks != value) { StartTicks = value; SendPropertyChanged("_2055796050"); } } }
		public long? _1368088964 { get { return EndTicks; } set { if (EndTicks != value) { EndTicks = value; SendPropertyChanged("_1368088964"); } } }
		public FileRecord25 _1243042837 { get { return Parent as FileRecord25; } }
		public EntitySet<FileItem2> AccessSecurities { get { return NumberedRows.Of<DocumentRecord, FileItem2>(Attributes); } set { if (value == null) Attributes = null; else Attributes.Assign(value); } }
		public EntitySet<FileItem2> ExtAccessSecurities { get { return NumberedRows.Of<DocumentRecord, FileItem2>(SecondaryAttributes); } set { if (value == null) SecondaryAttributes = null; else SecondaryAttributes.Assign(value); } }
		public EntitySet<PermissionRecord> ExtFolderFileNodes { get { return Tags; } set { Tags = value; } }
		public EntitySet<VersionRecord> FileBackupDomains { get { return Notes2; } set { Notes2 = value; } }
		public EntitySet<ShareRecord> FileDataFeedAgents { get { return base.Files; } set { base.Files = value; } }
		public EntitySet<TagRecord> FileLinks { get { return TagLinks; } set { TagLinks = value; } }
		public EntitySet<FolderEntry2> FolderEntries { get { return Children; } set { Children = value; } }
		public EntitySet<LockRecord> FolderEntryAccesses { get { return Histories; } set { Histories = value; } }
		public EntitySet<AuditRecord> FolderEntryNotes { get { return Comments; } set { Comments = value; } }
		public EntitySet<AuditRecord> __1458246842 { get { return Comments; } set { Comments = value; } }
		public EntitySet<FileSortOption> FolderLinks { get { return NumberedRows.Of<NoteRecord, FileSortOption>(Permissions); } set { if (value == null) Permissions = null; else Permissions.Assign(value); } }
		public EntitySet<FileSortOption> _1112710522 { get { return NumberedRows.Of<NoteRecord, FileSortOption>(Permissions); } set { if (value == null) Permissions = null; else Permissions.Assign(value); } }
		public bool _1052898402 { get { return AttributesLoaded; } set { AttributesLoaded = value; } }
		public bool __906868827 { get { return SecondaryAttributesLoaded; } set { SecondaryAttributesLoaded = value; } }
		public bool _2136090175 { get { return NotesLoaded; } set { NotesLoaded = value; } }
		public bool __1815651200 { get { return FilesLoaded; } set { FilesLoaded = value; } }
		public bool _1135149590 { get { return TagLinksLoaded; } set { TagLinksLoaded = value; } }
		public bool __1994674963 { get { return ChildrenLoaded; } set { ChildrenLoaded = value; } }
		public bool __1768575747 { get { return HistoriesLoaded; } set { HistoriesLoaded = value; } }
		public bool __481666274 { get { return CommentsLoaded; } set { CommentsLoaded = value; } }
		public bool __975240863 { get { return PermissionsLoaded; } set { PermissionsLoaded = value; } }
		public bool AccessSecuritiesLoaded { get { return AttributesLoaded; } set { AttributesLoaded = value; } }
		public bool ExtAccessSecuritiesLoaded { get { return SecondaryAttributesLoaded; } set { SecondaryAttributesLoaded = value; } }
		public bool FileBackupDomainsLoaded { get { return NotesLoaded; } set { NotesLoaded = value; } }
		public bool FileDataFeedAgentsLoaded { get { return FilesLoaded; } set { FilesLoaded = value; } }
		public bool FileLinksLoaded { get { return TagLinksLoaded; } set { TagLinksLoaded = value; } }
		public bool FolderEntriesLoaded { get { return ChildrenLoaded; } set { ChildrenLoaded = value; } }
		public bool FolderEntryAccessesLoaded { get { return HistoriesLoaded; } set { HistoriesLoaded = value; } }
		public bool FolderEntryNotesLoaded { get { return CommentsLoaded; } set { CommentsLoaded = value; } }
		public bool FolderLinksLoaded { get { return PermissionsLoaded; } set { PermissionsLoaded = value; } }
		public bool IsAccessSecuritiesLoaded { get { return AttributesLoaded; } set { AttributesLoaded = value; } }
		public bool IsExtAccessSecuritiesLoaded { get { return SecondaryAttributesLoaded; } set { SecondaryAttributesLoaded = value; } }
		public bool IsFileBackupDomainsLoaded { get { return NotesLoaded; } set { NotesLoaded = value; } }
		public bool IsFileDataFeedAgentsLoaded { get { return FilesLoaded; } set { FilesLoaded = value; } }
		public bool IsFileLinksLoaded { get { return TagLinksLoaded; } set { TagLinksLoaded = value; } }
		public bool IsFolderEntriesLoaded { get { return ChildrenLoaded; } set { ChildrenLoaded = value; } }
		public bool IsFolderEntryAccessesLoaded { get { return HistoriesLoaded; } set { HistoriesLoaded = value; } }
		public bool IsFolderEntryNotesLoaded { get { return CommentsLoaded; } set { CommentsLoaded = value; } }
		public bool IsFolderLinksLoaded { get { return PermissionsLoaded; } set { PermissionsLoaded = value; } }
		public bool __599072114 { get { return !LinkedTagsStale; } set { LinkedTagsStale = !value; } }
		public bool ExtFolderFileNodesLoaded { get { return !LinkedTagsStale; } set { LinkedTagsStale = !value; } }
		public bool IsExtFolderFileNodesLoaded { get { return !LinkedTagsStale; } set { LinkedTagsStale = !value; } }
		public bool _2121858366 { get { return LinkedTagsStale; } set { LinkedTagsStale = value; } }
		public bool Files2Invalidated { get { return LinkedTagsStale; } set { LinkedTagsStale = value; } }
		public bool Files2RefreshRequested { get { return LinkedTagsStale; } set { LinkedTagsStale = value; } }
		public EntitySet<PermissionRecord> Files2 { get { return LinkedTags; } }
		public EntitySet<ActiveRecord> Folders { get { return NumberedRows.Of<Folder2, ActiveRecord>(LinkedPermissions); } }
		public EntitySet<ActiveRecord> _1168290737 { get { return NumberedRows.Of<Folder2, ActiveRecord>(LinkedPermissions); } }
		public bool _723439887 { get { return _f_723439887; } set { if (_f_723439887 != value) { SendPropertyChanging(); _f_723439887 = value; SendPropertyChanged("_723439887"); } } }
		public bool RefreshFolders { get { return _723439887; } set { _723439887 = value; } }
		// The category, file system type and site records the view model found for the entry by its keys (005
		// hands them the records its category, type and site views list, which no association of this row takes).
		private CategoryLegacyRecord _files;
		private ApiTokenEntry _folders2;
		private LegacyRemoteSiteRecord _attachments;
		public CategoryLegacyRecord Files { get { return _files; } set { if (_files != value) { SendPropertyChanging(); _files = value; SendPropertyChanged("Files"); } } }
		public ApiTokenEntry Folders2 { get { return _folders2; } set { if (_folders2 != value) { SendPropertyChanging(); _folders2 = value; SendPropertyChanged("Folders2"); } } }
		public LegacyRemoteSiteRecord Attachments { get { return _attachments; } set { if (_attachments != value) { SendPropertyChanging(); _attachments = value; SendPropertyChanged("Attachments"); } } }
	}

	/// <summary>A folder entry (FileSys.FolderEntry, the [DataContract] FolderEntry) as FileSystemViewModel and
	/// EntryQueryView read it from the context's cache: its columns under their hidden descriptor names, its parent
	/// entry (UpperRef), its related sets and references under the view model's names, and their Stale flags under
	/// the view model's names and under the hidden names its Save/Discard give them.</summary>
	public partial class CacheItem : FolderEntry
	{
		public string _1416302395 { get { return Name; } set { if (Name != value) { Name = value; RaisePropertyChanged("_1416302395"); } } }
		public string _1537474387 { get { return Comment; } set { if (Comment != value) { Comment = value; RaisePropertyChanged("_1537474387"); } } }
		public int __2045281002 { get { return Priority; } set { if (Priority != value) { Priority = value; RaisePropertyChanged("__2045281002"); } } }
		public string _860114865 { get { return Owner; } set { if (Owner != value) { Owner = value; RaisePropertyChanged("_860114865"); } } }
		public DateTime? _380215588 { get { return CreatedOn; } set { if (CreatedOn != value) { CreatedOn = value; RaisePropertyChanged("_380215588"); } } }
		public string _1800041906 { get { return Notes; } set { if (Notes != value) { Notes = value; RaisePropertyChanged("_1800041906"); } } }
		public long? _2055796050 { get { return StartTicks; } set { if (StartTicks != value) { StartTicks = value; RaisePropertyChanged("_2055796050"); } } }
		public long? _1368088964 { get { return EndTicks; } set { if (EndTicks != value) { EndTicks = value; RaisePropertyChanged("_1368088964"); } } }
		public CacheItem _1243042837 { get { return ParentFolder as CacheItem; } }
		public IEnumerable<FileSystemItem> _907939417 { get { return FileNodes; } }
		public FolderEntry Parent { get { return ParentFolder; } set { ParentFolder = value; } }
		// The category, file system type and site records the view model found for the entry by its keys (see
		// FileRecord25).
		private CategoryRecord _files;
		private FileSysTypeRecord _folders2;
		private RemoteSiteRecord _attachments;
		public CategoryRecord Files { get { return _files; } set { if (_files != value) { RaisePropertyChanging(); _files = value; RaisePropertyChanged("Files"); } } }
		public FileSysTypeRecord Folders2 { get { return _folders2; } set { if (_folders2 != value) { RaisePropertyChanging(); _folders2 = value; RaisePropertyChanged("Folders2"); } } }
		public RemoteSiteRecord Attachments { get { return _attachments; } set { if (_attachments != value) { RaisePropertyChanging(); _attachments = value; RaisePropertyChanged("Attachments"); } } }
		public EntitySet<FolderItem2> AccessSecurities { get { return NumberedRows.Of<AccessSecurityRecord, FolderItem2>(AccessSecurity); } set { if (value == null) AccessSecurity = null; else AccessSecurity.Assign(value); } }
		public EntitySet<FolderItem2> ExtAccessSecurities { get { return NumberedRows.Of<AccessSecurityRecord, FolderItem2>(ExtAccessSecurity); } set { if (value == null) ExtAccessSecurity = null; else ExtAccessSecurity.Assign(value); } }
		public EntitySet<FileNode> ExtFolderFileNodes { get { return FileNodes; } set { FileNodes = value; } }
		public List<FileNode> Files2 { get { return LinkedFileNodes; } set { LinkedFileNodes = value; } }
		public EntitySet<FolderEntry> FolderEntries { get { return ChildEntries; } set { ChildEntries = value; } }
		public List<ItemContainer> Folders { get { return LinkedFolders == null ? null : LinkedFolders.OfType<ItemContainer>().ToList(); } set { LinkedFolders = value == null ? null : new List<Folder>(value); } }
		public EntitySet<FolderEntryNote> __1458246842 { get { return FolderEntryNotes; } set { FolderEntryNotes = value; } }
		public EntitySet<FileFilterOption> _1112710522 { get { return FolderLinks; } set { FolderLinks = value; } }
		public List<ItemContainer> _1168290737 { get { return Folders; } set { Folders = value; } }
		public bool __1483826873 { get { return AccessSecurityStale; } set { AccessSecurityStale = value; } }
		public bool __1273091285 { get { return ExtAccessSecurityStale; } set { ExtAccessSecurityStale = value; } }
		public bool __113528139 { get { return FileNodesStale; } set { FileNodesStale = value; } }
		public bool _2121858366 { get { return LinkedFoldersStale; } set { LinkedFoldersStale = value; } }
		public bool __1954004946 { get { return FileBackupDomainsStale; } set { FileBackupDomainsStale = value; } }
		public bool _198904090 { get { return FileDataFeedAgentsStale; } set { FileDataFeedAgentsStale = value; } }
		public bool _1058227790 { get { return FileLinksStale; } set { FileLinksStale = value; } }
		public bool _1365696553 { get { return ChildEntriesStale; } set { ChildEntriesStale = value; } }
		public bool _1023578900 { get { return FolderEntryAccessesStale; } set { FolderEntryAccessesStale = value; } }
		public bool __1789991430 { get { return FolderEntryNotesStale; } set { FolderEntryNotesStale = value; } }
		public bool _778785651 { get { return FolderLinksStale; } set { FolderLinksStale = value; } }
		public bool _723439887 { get { return LinkedFolderListStale; } set { LinkedFolderListStale = value; } }
		public bool AccessSecuritiesInvalidated { get { return AccessSecurityStale; } set { AccessSecurityStale = value; } }
		public bool ExtAccessSecuritiesInvalidated { get { return ExtAccessSecurityStale; } set { ExtAccessSecurityStale = value; } }
		public bool ExtFolderFileNodesInvalidated { get { return FileNodesStale; } set { FileNodesStale = value; } }
		public bool Files2Invalidated { get { return LinkedFoldersStale; } set { LinkedFoldersStale = value; } }
		public bool FileBackupDomainsInvalidated { get { return FileBackupDomainsStale; } set { FileBackupDomainsStale = value; } }
		public bool FileDataFeedAgentsInvalidated { get { return FileDataFeedAgentsStale; } set { FileDataFeedAgentsStale = value; } }
		public bool FileLinksInvalidated { get { return FileLinksStale; } set { FileLinksStale = value; } }
		public bool FolderEntriesInvalidated { get { return ChildEntriesStale; } set { ChildEntriesStale = value; } }
		public bool FolderEntryAccessesInvalidated { get { return FolderEntryAccessesStale; } set { FolderEntryAccessesStale = value; } }
		public bool FolderEntryNotesInvalidated { get { return FolderEntryNotesStale; } set { FolderEntryNotesStale = value; } }
		public bool FolderLinksInvalidated { get { return FolderLinksStale; } set { FolderLinksStale = value; } }
		public bool FoldersInvalidated { get { return LinkedFolderListStale; } set { LinkedFolderListStale = value; } }
		public bool AccessSecuritiesRefreshRequested { get { return AccessSecurityStale; } set { AccessSecurityStale = value; } }
		public bool ExtAccessSecuritiesRefreshRequested { get { return ExtAccessSecurityStale; } set { ExtAccessSecurityStale = value; } }
		public bool ExtFolderFileNodesRefreshRequested { get { return FileNodesStale; } set { FileNodesStale = value; } }
		public bool Files2RefreshRequested { get { return LinkedFoldersStale; } set { LinkedFoldersStale = value; } }
		public bool FileBackupDomainsRefreshRequested { get { return FileBackupDomainsStale; } set { FileBackupDomainsStale = value; } }
		public bool FileDataFeedAgentsRefreshRequested { get { return FileDataFeedAgentsStale; } set { FileDataFeedAgentsStale = value; } }
		public bool FileLinksRefreshRequested { get { return FileLinksStale; } set { FileLinksStale = value; } }
		public bool FolderEntriesRefreshRequested { get { return ChildEntriesStale; } set { ChildEntriesStale = value; } }
		public bool FolderEntryAccessesRefreshRequested { get { return FolderEntryAccessesStale; } set { FolderEntryAccessesStale = value; } }
		public bool FolderEntryNotesRefreshRequested { get { return FolderEntryNotesStale; } set { FolderEntryNotesStale = value; } }
		public bool FolderLinksRefreshRequested { get { return FolderLinksStale; } set { FolderLinksStale = value; } }
		public bool FoldersRefreshRequested { get { return LinkedFolderListStale; } set { LinkedFolderListStale = value; } }
		public bool RefreshFolderLinks { get { return FolderLinksStale; } set { FolderLinksStale = value; } }
		public bool RefreshFolders { get { return LinkedFolderListStale; } set { LinkedFolderListStale = value; } }
	}

	/// <summary>A row of FileSys.FolderRoot as FileSystemRootFilter and FileSystemDataSource read it: its columns under the
	/// hidden names of the filter's field descriptors.</summary>
	[Table(Name="FileSys.[FolderRoot]")]
	public class FileRecord21 : FolderRoot
	{
		[Column(Name="[RootID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string EntryId { get { return base.EntryId; } set { base.EntryId = value; } }
		[Column(Name="[SiteID]", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string OwnerId { get { return base.OwnerId; } set { base.OwnerId = value; } }
		[Column(Name="[AvailableSpace]", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override long Size { get { return base.Size; } set { base.Size = value; } }
		[Column(Name="[FreeSpace]", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override long Length { get { return base.Length; } set { base.Length = value; } }
		[Column(Name="[PathSeparator]", DbType="NChar(1) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string FileName { get { return base.FileName; } set { base.FileName = value; } }
		[Column(Name="[RootFormat]", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string FilePath { get { return base.FilePath; } set { base.FilePath = value; } }
		[Column(Name="[RootIsReady]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsEncrypted { get { return base.IsEncrypted; } set { base.IsEncrypted = value; } }
		[Column(Name="[RootName]", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string MimeType { get { return base.MimeType; } set { base.MimeType = value; } }
		[Column(Name="[RootSize]", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override long Version { get { return base.Version; } set { base.Version = value; } }
		[Column(Name="[RootType]", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Checksum { get { return base.Checksum; } set { base.Checksum = value; } }
		[Column(Name="[RootLabel]", DbType="NVarChar(70) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Description { get { return base.Description; } set { base.Description = value; } }
		[Column(Name="[RootPath]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Signature { get { return base.Signature; } set { base.Signature = value; } }

		public string _2038906551 { get { return EntryId; } set { if (EntryId != value) { EntryId = value; RaisePropertyChanged("_2038906551"); } } }
		public long _430396452 { get { return Size; } set { if (Size != value) { Size = value; RaisePropertyChanged("_430396452"); } } }
		public long __136334446 { get { return Length; } set { if (Length != value) { Length = value; RaisePropertyChanged("__136334446"); } } }
		public string _337662738 { get { return FileName; } set { if (FileName != value) { FileName = value; RaisePropertyChanged("_337662738"); } } }
		public string _45053195 { get { return FilePath; } set { if (FilePath != value) { FilePath = value; RaisePropertyChanged("_45053195"); } } }
		public bool _420817314 { get { return IsEncrypted; } set { if (IsEncrypted != value) { IsEncrypted = value; RaisePropertyChanged("_420817314"); } } }
		public string __1554702445 { get { return MimeType; } set { if (MimeType != value) { MimeType = value; RaisePropertyChanged("__1554702445"); } } }
		public long _1093615574 { get { return Version; } set { if (Version != value) { Version = value; RaisePropertyChanged("_1093615574"); } } }
		public string _766767337 { get { return Checksum; } set { if (Checksum != value) { Checksum = value; RaisePropertyChanged("_766767337"); } } }
		public string __298866115 { get { return Description; } set { if (Description != value) { Description = value; RaisePropertyChanged("__298866115"); } } }
		public string _1058252998 { get { return Signature; } set { if (Signature != value) { Signature = value; RaisePropertyChanged("_1058252998"); } } }
	}

	/// <summary>
	/// The folder record that the UI layer's folder sources (FileFilterCatalog) and FileSystemDataSource read,
	/// whichever of the two folder rows it is (ItemContainer, ActiveRecord): the folder's columns under their hidden
	/// names, the sort keys and the view's flags.
	/// </summary>
	public partial interface FileRecord18 : INotifyPropertyChanged
	{
		long? CompressedSize { get; set; }
		string Description { get; set; }
		bool? IsPinned { get; set; }
		bool? IsReadOnly { get; set; }
		bool? IsVisible { get; set; }
		string Path { get; set; }
		long? Size { get; set; }
		string _935924381 { get; set; }
		string _1271614141 { get; set; }
		string _2038906551 { get; set; }
		string __1866732736 { get; set; }
		bool? __1490582052 { get; set; }
		long? __1830044452 { get; set; }
		long? _1368088964 { get; set; }
		DateTime? __1124629653 { get; set; }
		int __1911286021 { get; set; }
		bool? __834638788 { get; set; }
		bool? __1149270320 { get; set; }
		bool? __1539410377 { get; set; }
		bool? __1455719150 { get; set; }
		bool? _226531243 { get; set; }
		bool? __1947635438 { get; set; }
		bool? __208263238 { get; set; }
		bool? _575200213 { get; set; }
		bool? _685334087 { get; set; }
		bool? _258222084 { get; set; }
		bool? _1349288798 { get; set; }
		bool? _1614066864 { get; set; }
		DateTime? __2089201813 { get; set; }
		long? __1918805074 { get; set; }
		DateTime? _380215588 { get; set; }
		DateTime? _1879829469 { get; set; }
		bool? ArchiveProperty { get; set; }
		bool? CompressedProperty { get; set; }
		bool? DeviceProperty { get; set; }
		long? FileSize { get; set; }
		long? AltSize { get; set; }
		bool? Flag1 { get; set; }
		bool? Flag2 { get; set; }
		bool? Flag3 { get; set; }
		bool? Flag4 { get; set; }
		bool? Flag5 { get; set; }
		bool? Flag6 { get; set; }
		bool? Flag7 { get; set; }
		bool? Flag8 { get; set; }
		bool? Flag9 { get; set; }
		bool? Flag10 { get; set; }
		bool? Flag11 { get; set; }
		bool? Flag12 { get; set; }
		bool? Flag13 { get; set; }
		bool? Flag { get; set; }
		bool? IsChecked { get; set; }
		string Title { get; set; }
		string DisplayName2 { get; set; }
		DateTime? Modified { get; set; }
		DateTime? Date { get; set; }
		bool _52993035 { get; set; }
	}
}
