using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	// The file records under the names that the UI layer (005) gives them. The ones that 005 sorts and filters as
	// query items (IFileEntry) derive from the [DataContract] FileNode family that carries IFileEntry (FileNode,
	// FileBrowseable2, FileWebUrl, FileApplication, FileLibrary2, FileMessage2, FileEMail, FileAudioStream2); the others
	// derive from the [Table] class of their table and map it themselves (see FileRecords.Handlers.cs). Hidden names
	// are those that 005's field descriptors and column switches give the columns.

	/// <summary>A catalogued file (the [DataContract] FileBrowseable2) as FileListView8 and the file dialog sort and create
	/// it: its date and size under the names those sorts read. The browseable and web-url records (FileRecord31,
	/// FileRecord7) derive from it, as FileListView8's sorts cast its items to them.</summary>
	public partial class FileRecord13 : FileBrowseable2
	{
		public DateTime? DateValue { get { return ModifiedDate; } set { if (ModifiedDate != value) { ModifiedDate = value; RaisePropertyChanged("DateValue"); } } }
		public long SizeValue { get { return FileSize; } set { if (FileSize != value) { FileSize = value; RaisePropertyChanged("SizeValue"); } } }
	}

	/// <summary>A browseable file (FileSys.FileBrowseable, the [DataContract] FileBrowseable2; the Office file OfficeFile is one) as FileQueryNode, FileColumns
	/// and FileBrowserViewModel read it; the hidden names are those of its field descriptors (FileID, ContentUri).</summary>
	public class FileRecord31 : FileRecord13
	{
		public string __411199474 { get { return ContentUri; } set { if (ContentUri != value) { ContentUri = value; RaisePropertyChanged("__411199474"); } } }
	}

	/// <summary>A web link (FileSys.FileWebUrl, the [DataContract] FileWebUrl) as ListingItem and FileListControl read it:
	/// its five related lists and their reload flags under ListingItem's names, its columns under the hidden names
	/// that FileListControl's column switch gives them, and the listing's title and author.</summary>
	public partial class FileRecord7 : FileWebUrl
	{
		private string _author;

		public List<ApplicationEntity> FileHandlers { get { return HandlerTargets; } set { HandlerTargets = value; } }
		public List<FileRecord7> HyperLinks { get { return GraphTargets == null ? null : GraphTargets.OfType<FileRecord7>().ToList(); } set { GraphTargets = value == null ? null : new List<FileWebUrl>(value); } }
		public bool NeedsPageResultsReload { get { return handlersDirty; } set { handlersDirty = value; } }
		public bool NeedsFileReload { get { return handlerTargetsDirty; } set { handlerTargetsDirty = value; } }
		public bool NeedsFileIdsReload { get { return graphsDirty; } set { graphsDirty = value; } }
		public bool NeedsHyperLinksReload { get { return graphTargetsDirty; } set { graphTargetsDirty = value; } }
		public bool NeedsReferenceIdsReload { get { return referencesDirty; } set { referencesDirty = value; } }
		public string _2049225517 { get { return BaseUrl; } set { if (BaseUrl != value) { BaseUrl = value; RaisePropertyChanged("_2049225517"); } } }
		public string _739430690 { get { return LinkTitle; } set { if (LinkTitle != value) { LinkTitle = value; RaisePropertyChanged("_739430690"); } } }
		public string _922657072 { get { return ContentUrl; } set { if (ContentUrl != value) { ContentUrl = value; RaisePropertyChanged("_922657072"); } } }
		public string __2110921807 { get { return IconUrl; } set { if (IconUrl != value) { IconUrl = value; RaisePropertyChanged("__2110921807"); } } }
		public DateTime? __1976995655 { get { return AddDate; } set { if (AddDate != value) { AddDate = value; RaisePropertyChanged("__1976995655"); } } }
		public string Title { get { return LinkTitle; } set { if (LinkTitle != value) { LinkTitle = value; RaisePropertyChanged("Title"); } } }
		public string Author { get { return _author; } set { if (_author != value) { RaisePropertyChanging(); _author = value; RaisePropertyChanged("Author"); } } }
	}

	/// <summary>An application file (FileSys.FileApplication, the [DataContract] FileApplication) as ItemEntry and
	/// FileQueryView read it: the eight application columns under their hidden descriptor names, under ItemEntry's
	/// names (in column order) and as the second and third sort keys, and the file's extension and path.</summary>
	public class FileRecord26 : FileApplication
	{
		public string __616637907 { get { return AppTitle; } set { if (AppTitle != value) { AppTitle = value; RaisePropertyChanged("__616637907"); } } }
		public string __1507389540 { get { return AppVersion; } set { if (AppVersion != value) { AppVersion = value; RaisePropertyChanged("__1507389540"); } } }
		public string __285682996 { get { return AppCopyright; } set { if (AppCopyright != value) { AppCopyright = value; RaisePropertyChanged("__285682996"); } } }
		public string _22386139 { get { return AppDescription; } set { if (AppDescription != value) { AppDescription = value; RaisePropertyChanged("_22386139"); } } }
		public string __1995697734 { get { return AppProducer; } set { if (AppProducer != value) { AppProducer = value; RaisePropertyChanged("__1995697734"); } } }
		public string _709795905 { get { return AppRuntimeType; } set { if (AppRuntimeType != value) { AppRuntimeType = value; RaisePropertyChanged("_709795905"); } } }
		public string __28005136 { get { return AppRuntimeVersion; } set { if (AppRuntimeVersion != value) { AppRuntimeVersion = value; RaisePropertyChanged("__28005136"); } } }
		public string __577856699 { get { return AppTargetFramework; } set { if (AppTargetFramework != value) { AppTargetFramework = value; RaisePropertyChanged("__577856699"); } } }
		public string Caption3 { get { return AppTitle; } set { if (AppTitle != value) { AppTitle = value; RaisePropertyChanged("Caption3"); } } }
		public string Summary { get { return AppVersion; } set { if (AppVersion != value) { AppVersion = value; RaisePropertyChanged("Summary"); } } }
		public string Path3 { get { return AppCopyright; } set { if (AppCopyright != value) { AppCopyright = value; RaisePropertyChanged("Path3"); } } }
		public string Note { get { return AppDescription; } set { if (AppDescription != value) { AppDescription = value; RaisePropertyChanged("Note"); } } }
		public string Owner3 { get { return AppProducer; } set { if (AppProducer != value) { AppProducer = value; RaisePropertyChanged("Owner3"); } } }
		public string Group { get { return AppRuntimeType; } set { if (AppRuntimeType != value) { AppRuntimeType = value; RaisePropertyChanged("Group"); } } }
		public string Remark { get { return AppRuntimeVersion; } set { if (AppRuntimeVersion != value) { AppRuntimeVersion = value; RaisePropertyChanged("Remark"); } } }
		public string Extra { get { return AppTargetFramework; } set { if (AppTargetFramework != value) { AppTargetFramework = value; RaisePropertyChanged("Extra"); } } }
		public string SecondaryKey { get { return AppTitle; } set { if (AppTitle != value) { AppTitle = value; RaisePropertyChanged("SecondaryKey"); } } }
		public string TertiaryKey { get { return AppVersion; } set { if (AppVersion != value) { AppVersion = value; RaisePropertyChanged("TertiaryKey"); } } }
		public string Extension { get { return FileOwner; } set { if (FileOwner != value) { FileOwner = value; RaisePropertyChanged("Extension"); } } }
		public string Path { get { return FilePath; } set { if (FilePath != value) { FilePath = value; RaisePropertyChanged("Path"); } } }
	}

	/// <summary>A library file (FileSys.FileLibrary, the [DataContract] FileLibrary2) as the UI layer's FileRecord3 and
	/// FileListControl2 read it: its handler rows (Libraries) and their applications (Handlers) with their reload
	/// flags, MetaInfo under its hidden name, the check and edit marks, and the modification date.</summary>
	public partial class FileRecord23 : FileLibrary2
	{
		private bool? _isChecked;
		private bool _isEditable2;

		public bool NeedsLibraryReload { get { return HandlersNeedRefresh; } set { HandlersNeedRefresh = value; } }
		public List<ApplicationEntity> Handlers { get { return FileRecords; } set { FileRecords = value; } }
		public bool NeedsFileReload { get { return FileRecordsStale; } set { FileRecordsStale = value; } }
		public string __423359324 { get { return MetaInfo; } set { if (MetaInfo != value) { MetaInfo = value; RaisePropertyChanged("__423359324"); } } }
		public DateTime? LastModified { get { return ModifiedDate; } set { if (ModifiedDate != value) { ModifiedDate = value; RaisePropertyChanged("LastModified"); } } }
		public bool? IsChecked { get { return _isChecked; } set { if (_isChecked != value) { RaisePropertyChanging(); _isChecked = value; RaisePropertyChanged("IsChecked"); } } }
		public bool IsEditable2 { get { return _isEditable2; } set { if (_isEditable2 != value) { RaisePropertyChanging(); _isEditable2 = value; RaisePropertyChanged("IsEditable2"); } } }
	}

	/// <summary>A mail message file (FileSys.FileMessage, the [DataContract] FileMessage2) as FileListView16, FilterItem and
	/// the message lists read it: its columns under the hidden names of its field descriptors, and its send date
	/// and size as text for the text sorts.</summary>
	public class FileRecord29 : FileMessage2
	{
		public string _1924989523 { get { return MsgSender; } set { if (MsgSender != value) { MsgSender = value; RaisePropertyChanged("_1924989523"); } } }
		public string _2141031626 { get { return ReplyToMsgID; } set { if (ReplyToMsgID != value) { ReplyToMsgID = value; RaisePropertyChanged("_2141031626"); } } }
		public string _332149393 { get { return OriginalMsgID; } set { if (OriginalMsgID != value) { OriginalMsgID = value; RaisePropertyChanged("_332149393"); } } }
		public string _865653210 { get { return GroupID; } set { if (GroupID != value) { GroupID = value; RaisePropertyChanged("_865653210"); } } }
		public string __1123658831 { get { return MessageUri; } set { if (MessageUri != value) { MessageUri = value; RaisePropertyChanged("__1123658831"); } } }
		public string __1212549068 { get { return MsgFrom; } set { if (MsgFrom != value) { MsgFrom = value; RaisePropertyChanged("__1212549068"); } } }
		public DateTime? __130370852 { get { return ReceivedDateTime; } set { if (ReceivedDateTime != value) { ReceivedDateTime = value; RaisePropertyChanged("__130370852"); } } }
		public string __187430618 { get { return MsgFromAlias; } set { if (MsgFromAlias != value) { MsgFromAlias = value; RaisePropertyChanged("__187430618"); } } }
		public string __301142522 { get { return MsgSubject; } set { if (MsgSubject != value) { MsgSubject = value; RaisePropertyChanged("__301142522"); } } }
		public DateTime? __702496624 { get { return SendDateTime; } set { if (SendDateTime != value) { SendDateTime = value; RaisePropertyChanged("__702496624"); } } }
		public string DateText { get { return SendDateTime == null ? null : SendDateTime.Value.ToString(); } }
		public string SizeText { get { return FileSize.ToString(); } }
	}

	/// <summary>A mail file (FileSys.FileEMail, the [DataContract] FileEMail) as ShellDatabaseView and Item2 read it: its
	/// columns as the second to fourth sort keys and under their hidden descriptor names.</summary>
	public class FileRecord30 : FileEMail
	{
		public string FileId { get { return FileName; } set { if (FileName != value) { FileName = value; RaisePropertyChanged("FileId"); } } }
		public string SecondKey { get { return MsgTo; } set { if (MsgTo != value) { MsgTo = value; RaisePropertyChanged("SecondKey"); } } }
		public string ThirdKey { get { return MsgCc; } set { if (MsgCc != value) { MsgCc = value; RaisePropertyChanged("ThirdKey"); } } }
		public string FourthKey { get { return MsgBcc; } set { if (MsgBcc != value) { MsgBcc = value; RaisePropertyChanged("FourthKey"); } } }
		public string _1894252926 { get { return MsgTo; } set { if (MsgTo != value) { MsgTo = value; RaisePropertyChanged("_1894252926"); } } }
		public string _1198777124 { get { return MsgCc; } set { if (MsgCc != value) { MsgCc = value; RaisePropertyChanged("_1198777124"); } } }
		public string _1593787413 { get { return MsgBcc; } set { if (MsgBcc != value) { MsgBcc = value; RaisePropertyChanged("_1593787413"); } } }
		public int? __1340673056 { get { return MsgPriority; } set { if (MsgPriority != value) { MsgPriority = value; RaisePropertyChanged("__1340673056"); } } }
	}

	/// <summary>The FileEMail record as the hub and Item2 load it, with the file's extension, description and revision.</summary>
	public partial class FileRecord3 : FileRecord30
	{
		private string _fileDescription;
		private int? _fileRevision;

		public string FileExtension { get { return FileOwner; } set { if (FileOwner != value) { FileOwner = value; RaisePropertyChanged("FileExtension"); } } }
		public string FileDescription { get { return _fileDescription; } set { if (_fileDescription != value) { RaisePropertyChanging(); _fileDescription = value; RaisePropertyChanged("FileDescription"); } } }
		public int? FileRevision { get { return _fileRevision; } set { if (_fileRevision != value) { RaisePropertyChanging(); _fileRevision = value; RaisePropertyChanged("FileRevision"); } } }
	}

	/// <summary>A media file (FileSys.FileMediaStream, the [DataContract] FileMediaStream) as FileGridView's queries and its
	/// pages (SortableItemViewModel, DeclinedItemArgs) read it, with its FileID as FileId. Inside 006 the name stood
	/// for the slot-39 placeholder, FileDataStream; those uses now name that class.</summary>
	public class FileRecord : FileMediaStream
	{
		public string FileId { get { return FileName; } set { if (FileName != value) { FileName = value; RaisePropertyChanged("FileId"); } } }
	}

	/// <summary>An audio file (FileSys.FileAudioStream, the [DataContract] FileAudioStream2) as ListItem and AudioColumns
	/// read it: its columns under the list's names, as the second and third sort keys and under their hidden
	/// descriptor names.</summary>
	public class FileRecord22 : FileAudioStream2
	{
		public string FileId { get { return FileName; } set { if (FileName != value) { FileName = value; RaisePropertyChanged("FileId"); } } }
		public string Title { get { return AudioTitle; } set { if (AudioTitle != value) { AudioTitle = value; RaisePropertyChanged("Title"); } } }
		public string Artist { get { return AudioAuthor; } set { if (AudioAuthor != value) { AudioAuthor = value; RaisePropertyChanged("Artist"); } } }
		public TimeSpan? Duration { get { return AudioLength; } set { if (AudioLength != value) { AudioLength = value; RaisePropertyChanged("Duration"); } } }
		public int? SampleRate { get { return AudioBitRate; } set { if (AudioBitRate != value) { AudioBitRate = value; RaisePropertyChanged("SampleRate"); } } }
		public Binary Thumbnail { get { return AudioPicture; } set { if (AudioPicture != value) { AudioPicture = value; RaisePropertyChanged("Thumbnail"); } } }
		public int? AudioTrackNumber { get { return TrackNumber; } set { if (TrackNumber != value) { TrackNumber = value; RaisePropertyChanged("AudioTrackNumber"); } } }
		public string SecondaryKey { get { return AudioTitle; } set { if (AudioTitle != value) { AudioTitle = value; RaisePropertyChanged("SecondaryKey"); } } }
		public string TertiaryKey { get { return AudioAlbum; } set { if (AudioAlbum != value) { AudioAlbum = value; RaisePropertyChanged("TertiaryKey"); } } }
		public int? _1405470689 { get { return TrackNumber; } set { if (TrackNumber != value) { TrackNumber = value; RaisePropertyChanged("_1405470689"); } } }
		public string _1879619971 { get { return AudioYear; } set { if (AudioYear != value) { AudioYear = value; RaisePropertyChanged("_1879619971"); } } }
		public string _588733331 { get { return AudioAuthor; } set { if (AudioAuthor != value) { AudioAuthor = value; RaisePropertyChanged("_588733331"); } } }
		public TimeSpan? __1564892966 { get { return AudioLength; } set { if (AudioLength != value) { AudioLength = value; RaisePropertyChanged("__1564892966"); } } }
		public string __1968144817 { get { return AudioAlbumAuthor; } set { if (AudioAlbumAuthor != value) { AudioAlbumAuthor = value; RaisePropertyChanged("__1968144817"); } } }
		public int? __2001715417 { get { return AudioBitRate; } set { if (AudioBitRate != value) { AudioBitRate = value; RaisePropertyChanged("__2001715417"); } } }
		public string __733666463 { get { return AudioGenre; } set { if (AudioGenre != value) { AudioGenre = value; RaisePropertyChanged("__733666463"); } } }
		public bool Deleted { get { return IsDeleted; } set { IsDeleted = value; } }
	}

	/// <summary>A row of FileSys.FileAudioStream as AudioStreamViewModel pages it, keyed by its FileID (Id, Label).</summary>
	[Table(Name="FileSys.[FileAudioStream]")]
	public class FileRecord12 : FileAudioStream
	{
		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId { get { return base.FileId; } set { base.FileId = value; } }
		[Column(Name="[AudioTitle]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AudioTitle { get { return base.AudioTitle; } set { base.AudioTitle = value; } }
		[Column(Name="[AudioAlbum]", DbType="NVarChar(80) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AudioAlbum { get { return base.AudioAlbum; } set { base.AudioAlbum = value; } }
		[Column(Name="[AudioGenre]", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AudioGenre { get { return base.AudioGenre; } set { base.AudioGenre = value; } }
		[Column(Name="[AudioAuthor]", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AudioAuthor { get { return base.AudioAuthor; } set { base.AudioAuthor = value; } }
		[Column(Name="[AudioLength]", DbType="Time NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override TimeSpan? AudioLength { get { return base.AudioLength; } set { base.AudioLength = value; } }
		[Column(Name="[AduioTrackNumber]", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override int? TrackNumber { get { return base.TrackNumber; } set { base.TrackNumber = value; } }
		[Column(Name="[AudioAlbumAuthor]", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AudioAlbumAuthor { get { return base.AudioAlbumAuthor; } set { base.AudioAlbumAuthor = value; } }
		[Column(Name="[AudioBitRate]", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override int? AudioBitRate { get { return base.AudioBitRate; } set { base.AudioBitRate = value; } }
		[Column(Name="[AudioPicture]", DbType="Image NULL", UpdateCheck=UpdateCheck.Never)]
		public override Binary AudioPicture { get { return base.AudioPicture; } set { base.AudioPicture = value; } }
		[Column(Name="[AudioYear]", DbType="NVarChar(20) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AudioYear { get { return base.AudioYear; } set { base.AudioYear = value; } }

		private bool _isPinned;

		public string Id { get { return FileId; } set { if (FileId != value) { FileId = value; SendPropertyChanged("Id"); } } }
		public string Label { get { return FileId; } set { if (FileId != value) { FileId = value; SendPropertyChanged("Label"); } } }
		public bool IsPinned { get { return _isPinned; } set { if (_isPinned != value) { SendPropertyChanging(); _isPinned = value; SendPropertyChanged("IsPinned"); } } }
	}

	/// <summary>A row of FileSys.FileApplication as AppInfoGrid and FileChangeRecord read it: the application columns
	/// under their column and hidden descriptor names, keyed by FileID (Label), and the change record's file fields.</summary>
	[Table(Name="FileSys.[FileApplication]")]
	public class FileRecord15 : FileApplication2
	{
		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId { get { return base.FileId; } set { base.FileId = value; } }
		[Column(Name="[AppTitleStr]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AppTitle { get { return base.AppTitle; } set { base.AppTitle = value; } }
		[Column(Name="[AppVersion]", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AppVersion { get { return base.AppVersion; } set { base.AppVersion = value; } }
		[Column(Name="[AppCopyright]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AppCopyright { get { return base.AppCopyright; } set { base.AppCopyright = value; } }
		[Column(Name="[AppDescription]", DbType="NVarChar(2500) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AppDescription { get { return base.AppDescription; } set { base.AppDescription = value; } }
		[Column(Name="[AppProducer]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AppProducer { get { return base.AppProducer; } set { base.AppProducer = value; } }
		[Column(Name="[AppRuntimeType]", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AppRuntimeType { get { return base.AppRuntimeType; } set { base.AppRuntimeType = value; } }
		[Column(Name="[AppRuntimeVersion]", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AppRuntimeVersion { get { return base.AppRuntimeVersion; } set { base.AppRuntimeVersion = value; } }
		[Column(Name="[AppTargetFramework]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AppTargetFramework { get { return base.AppTargetFramework; } set { base.AppTargetFramework = value; } }

		private bool _needsReload;
		private bool _isRemoved;
		private string _filePath;
		private string _folderName;
		private string _owner;
		private string _extension;
		private string _created;
		private string _comment;
		private string _hash;
		private string _location;

		public string AppTitleStr { get { return AppTitle; } set { if (AppTitle != value) { AppTitle = value; SendPropertyChanged("AppTitleStr"); } } }
		public string __616637907 { get { return AppTitle; } set { if (AppTitle != value) { AppTitle = value; SendPropertyChanged("__616637907"); } } }
		public string __1507389540 { get { return AppVersion; } set { if (AppVersion != value) { AppVersion = value; SendPropertyChanged("__1507389540"); } } }
		public string __285682996 { get { return AppCopyright; } set { if (AppCopyright != value) { AppCopyright = value; SendPropertyChanged("__285682996"); } } }
		public string _22386139 { get { return AppDescription; } set { if (AppDescription != value) { AppDescription = value; SendPropertyChanged("_22386139"); } } }
		public string __1995697734 { get { return AppProducer; } set { if (AppProducer != value) { AppProducer = value; SendPropertyChanged("__1995697734"); } } }
		public string _709795905 { get { return AppRuntimeType; } set { if (AppRuntimeType != value) { AppRuntimeType = value; SendPropertyChanged("_709795905"); } } }
		public string __28005136 { get { return AppRuntimeVersion; } set { if (AppRuntimeVersion != value) { AppRuntimeVersion = value; SendPropertyChanged("__28005136"); } } }
		public string __577856699 { get { return AppTargetFramework; } set { if (AppTargetFramework != value) { AppTargetFramework = value; SendPropertyChanged("__577856699"); } } }
		public string __390303800 { get { return FileId; } set { if (FileId != value) { FileId = value; SendPropertyChanged("__390303800"); } } }
		public string Label { get { return FileId; } set { if (FileId != value) { FileId = value; SendPropertyChanged("Label"); } } }
		public bool NeedsReload { get { return _needsReload; } set { if (_needsReload != value) { SendPropertyChanging(); _needsReload = value; SendPropertyChanged("NeedsReload"); } } }
		public bool IsRemoved { get { return _isRemoved; } set { if (_isRemoved != value) { SendPropertyChanging(); _isRemoved = value; SendPropertyChanged("IsRemoved"); } } }
		public string FilePath { get { return _filePath; } set { if (_filePath != value) { SendPropertyChanging(); _filePath = value; SendPropertyChanged("FilePath"); } } }
		public string FolderName { get { return _folderName; } set { if (_folderName != value) { SendPropertyChanging(); _folderName = value; SendPropertyChanged("FolderName"); } } }
		public string Owner { get { return _owner; } set { if (_owner != value) { SendPropertyChanging(); _owner = value; SendPropertyChanged("Owner"); } } }
		public string Extension { get { return _extension; } set { if (_extension != value) { SendPropertyChanging(); _extension = value; SendPropertyChanged("Extension"); } } }
		public string Created { get { return _created; } set { if (_created != value) { SendPropertyChanging(); _created = value; SendPropertyChanged("Created"); } } }
		public string Comment { get { return _comment; } set { if (_comment != value) { SendPropertyChanging(); _comment = value; SendPropertyChanged("Comment"); } } }
		public string Hash { get { return _hash; } set { if (_hash != value) { SendPropertyChanging(); _hash = value; SendPropertyChanged("Hash"); } } }
		public string Location { get { return _location; } set { if (_location != value) { SendPropertyChanging(); _location = value; SendPropertyChanged("Location"); } } }
	}

	/// <summary>A row of FileSys.FileImageExif as FileEntryViewModel4 shows it (its nine text columns, in column order) and
	/// as ColumnCatalog2 and FileListPanel sort it (its first and second columns).</summary>
	[Table(Name="FileSys.[FileImageExif]")]
	public class FileRecord20 : FileImageExif
	{
		[Column(DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true, Name="[FileID]")]
		public override string FileId { get { return base.FileId; } set { base.FileId = value; } }
		[Column(DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[CameraModel]")]
		public override string ImageTitle { get { return base.ImageTitle; } set { base.ImageTitle = value; } }
		[Column(DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[CameraManufacturer]")]
		public override string ImageSubject { get { return base.ImageSubject; } set { base.ImageSubject = value; } }
		[Column(DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[GPSAltitude]")]
		public override string ImageTakenOn { get { return base.ImageTakenOn; } set { base.ImageTakenOn = value; } }
		[Column(DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[GPSAltitudeRef]")]
		public override string ImageUri { get { return base.ImageUri; } set { base.ImageUri = value; } }
		[Column(DbType="NVarChar(80) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[GPSLatitude]")]
		public override string ImageAuthor { get { return base.ImageAuthor; } set { base.ImageAuthor = value; } }
		[Column(DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[GPSLatitudeRef]")]
		public override string ImageComments { get { return base.ImageComments; } set { base.ImageComments = value; } }
		[Column(DbType="NVarChar(80) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[GPSLongitude]")]
		public override string ImageCopyright { get { return base.ImageCopyright; } set { base.ImageCopyright = value; } }
		[Column(DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[GPSLongitudeRef]")]
		public override string ImageKeywords { get { return base.ImageKeywords; } set { base.ImageKeywords = value; } }
		[Column(DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged, Name="[GPSTimeStamp]")]
		public override string ImageCaption { get { return base.ImageCaption; } set { base.ImageCaption = value; } }

		public string DetailText1 { get { return ImageTitle; } set { if (ImageTitle != value) { ImageTitle = value; NotifyPropertyChanged("DetailText1"); } } }
		public string DetailText2 { get { return ImageSubject; } set { if (ImageSubject != value) { ImageSubject = value; NotifyPropertyChanged("DetailText2"); } } }
		public string DetailText3 { get { return ImageTakenOn; } set { if (ImageTakenOn != value) { ImageTakenOn = value; NotifyPropertyChanged("DetailText3"); } } }
		public string DetailText4 { get { return ImageUri; } set { if (ImageUri != value) { ImageUri = value; NotifyPropertyChanged("DetailText4"); } } }
		public string DetailText5 { get { return ImageAuthor; } set { if (ImageAuthor != value) { ImageAuthor = value; NotifyPropertyChanged("DetailText5"); } } }
		public string DetailText6 { get { return ImageComments; } set { if (ImageComments != value) { ImageComments = value; NotifyPropertyChanged("DetailText6"); } } }
		public string DetailText7 { get { return ImageCopyright; } set { if (ImageCopyright != value) { ImageCopyright = value; NotifyPropertyChanged("DetailText7"); } } }
		public string DetailText8 { get { return ImageKeywords; } set { if (ImageKeywords != value) { ImageKeywords = value; NotifyPropertyChanged("DetailText8"); } } }
		public string DetailText9 { get { return ImageCaption; } set { if (ImageCaption != value) { ImageCaption = value; NotifyPropertyChanged("DetailText9"); } } }
		public string PrimarySortKey { get { return FileId; } set { if (FileId != value) { FileId = value; NotifyPropertyChanged("PrimarySortKey"); } } }
		public string SecondarySortKey { get { return ImageTitle; } set { if (ImageTitle != value) { ImageTitle = value; NotifyPropertyChanged("SecondarySortKey"); } } }
	}
}
