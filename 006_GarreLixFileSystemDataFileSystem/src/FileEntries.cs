namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data.Linq;

	// The file kinds as the UI layer (005) names them. Each numbered name is the DataContract twin of its
	// table (FileNode and the kinds derived from it), so a catalogued file keeps one class: the numbered
	// name derives from the twin, or, where other kinds are read through it (an e-mail through its message,
	// an exif record through its image), the twin implements it. A hidden member name is the column that
	// the filters' FieldDescriptor2 gives it.

	/// <summary>
	/// A catalogued file: every FileNode, and so every file kind, is one. The node's related sets are read
	/// under these names; a Stale flag makes the next read of its set load again. CurrentPage is the folder
	/// page its item view shows it on. As the item view's relations name them, FileIds and Pages are the
	/// FileBackup_FileID and FileBackup_SavedFileID rows (ItemEntry.Of) and Backups the nodes of LinkedNodes.
	/// </summary>
	public interface FileSystemItem : IFileEntry
	{
		EntitySet<ItemEntry> FileIds { get; set; }
		bool FileIdsStale { get; set; }
		List<FileNode> Backups { get; set; }
		bool BackupsStale { get; set; }
		EntitySet<ItemEntry> Pages { get; set; }
		bool PagesStale { get; set; }
		EntitySet<FileLink> Links { get; set; }
		bool LinksStale { get; set; }
		List<FolderEntry> Entries { get; }
		bool EntriesStale { get; set; }
		EntitySet<FileInfoItem> DataStreams { get; set; }
		bool DataStreamsStale { get; set; }
		EntitySet<FileNote2> Notes { get; set; }
		bool NotesStale { get; set; }
		ItemContainer CurrentPage { get; set; }
	}

	public partial class FileNode : FileSystemItem
	{
		EntitySet<ItemEntry> FileSystemItem.FileIds { get { return ItemEntry.Of(this.FileLinks); } set { if (value == null) this.FileLinks = null; else this.FileLinks.Assign(System.Linq.Enumerable.Select(value, ItemEntry.RowOf)); } }
		bool FileSystemItem.FileIdsStale { get { return this.preload_FileBackup_FileID; } set { this.preload_FileBackup_FileID = value; } }
		List<FileNode> FileSystemItem.Backups { get { return this.LinkedNodes; } set { this.LinkedNodes = value; } }
		bool FileSystemItem.BackupsStale { get { return this.linkedNodesInvalidated; } set { this.linkedNodesInvalidated = value; } }
		EntitySet<ItemEntry> FileSystemItem.Pages { get { return ItemEntry.Of(this.BackLinks); } set { if (value == null) this.BackLinks = null; else this.BackLinks.Assign(System.Linq.Enumerable.Select(value, ItemEntry.RowOf)); } }
		bool FileSystemItem.PagesStale { get { return this.preload_FileBackup_SavedFileID; } set { this.preload_FileBackup_SavedFileID = value; } }
		EntitySet<FileLink> FileSystemItem.Links { get { return this.Tags; } set { this.Tags = value; } }
		bool FileSystemItem.LinksStale { get { return this.preload_FileLink; } set { this.preload_FileLink = value; } }
		List<FolderEntry> FileSystemItem.Entries { get { return this.Labels; } }
		bool FileSystemItem.EntriesStale { get { return this.labelsInvalidated; } set { this.labelsInvalidated = value; } }
		EntitySet<FileInfoItem> FileSystemItem.DataStreams { get { return NumberedRows.Of<FileDataStream, FileInfoItem>(this.Shares); } set { if (value == null) this.Shares = null; else this.Shares.Assign(value); } }
		bool FileSystemItem.DataStreamsStale { get { return this.preload_FileNodeDataStream; } set { this.preload_FileNodeDataStream = value; } }
		EntitySet<FileNote2> FileSystemItem.Notes { get { return this.Versions; } set { this.Versions = value; } }
		bool FileSystemItem.NotesStale { get { return this.preload_FileNote; } set { this.preload_FileNote = value; } }

		// The folder page the node's item view shows it on (FileItemView.CurrentPage), as AccessKeyEntry keeps its own.
		private ItemContainer currentPage;
		ItemContainer FileSystemItem.CurrentPage { get { return this.currentPage; } set { this.currentPage = value; } }
	}

	/// <summary>
	/// A media stream file (FileMediaStream); the video kinds are read through it. FirstText, SecondText,
	/// ThirdText and NumericValue are its columns in table order, as its list item shows them.
	/// </summary>
	public partial interface FileEntry7 : IFileEntry, INotifyPropertyChanged
	{
		string FirstText { get; set; }
		string SecondText { get; set; }
		string ThirdText { get; set; }
		Nullable<double> NumericValue { get; set; }
		string Path { get; }
		string __1393520307 { get; set; }
		string __147452562 { get; set; }
		string _1679200658 { get; set; }
		Nullable<double> __592675569 { get; set; }
	}

	public partial class FileMediaStream : FileEntry7
	{
		public string FirstText { get { return this.MediaUri; } set { this.MediaUri = value; } }
		public string SecondText { get { return this.MediaCopyright; } set { this.MediaCopyright = value; } }
		public string ThirdText { get { return this.MediaDescription; } set { this.MediaDescription = value; } }
		public Nullable<double> NumericValue { get { return this.MediaRating; } set { this.MediaRating = value; } }
		/// <summary>The file's DirectoryID (FileNode's FilePath); its DisplayName and Size are FileRecordBase2's.</summary>
		public string Path { get { return this.FilePath; } }

		/// <summary>MediaUri.</summary>
		public string __1393520307 { get { return this.MediaUri; } set { this.MediaUri = value; } }

		/// <summary>MediaCopyright.</summary>
		public string __147452562 { get { return this.MediaCopyright; } set { this.MediaCopyright = value; } }

		/// <summary>MediaDescription.</summary>
		public string _1679200658 { get { return this.MediaDescription; } set { this.MediaDescription = value; } }

		/// <summary>MediaRating.</summary>
		public Nullable<double> __592675569 { get { return this.MediaRating; } set { this.MediaRating = value; } }
	}

	/// <summary>
	/// An image file (FileImage2); the exif and vector graphic kinds are read through it. NameKey, SecondKey
	/// and ThirdKey are its first three text columns, the ones its lists sort by.
	/// </summary>
	public partial interface FileEntry9 : IFileEntry, INotifyPropertyChanged
	{
		string ImageTitle { get; set; }
		string ImageSubject { get; set; }
		string ImageTakenOn { get; set; }
		Nullable<double> ImageRating { get; set; }
		string ImageUri { get; set; }
		string ImageAuthor { get; set; }
		string ImageComments { get; set; }
		string ImageCopyright { get; set; }
		Binary ImageData { get; set; }
		Nullable<double> ImageHeight { get; set; }
		string ImageKeywords { get; set; }
		Nullable<double> ImageWidth { get; set; }
		string NameKey { get; }
		string SecondKey { get; }
		string ThirdKey { get; }
		bool IsContentTypeFolder { get; }
		string __1473732534 { get; set; }
		string __2032496829 { get; set; }
		string _1588596689 { get; set; }
		Nullable<double> _424662796 { get; set; }
		string __1287650592 { get; set; }
		string _1935100339 { get; set; }
		string _1999647381 { get; set; }
		string __766415880 { get; set; }
		Nullable<double> __1567855178 { get; set; }
		string _1176270169 { get; set; }
		Nullable<double> _629840058 { get; set; }
	}

	public partial class FileImage2 : FileEntry9
	{
		public string NameKey { get { return this.ImageTitle; } }
		public string SecondKey { get { return this.ImageSubject; } }
		public string ThirdKey { get { return this.ImageTakenOn; } }

		/// <summary>Whether the file is a directory (the IsDirectory column).</summary>
		public bool IsContentTypeFolder { get { return this.IsDirectory == true; } }

		/// <summary>ImageTitle.</summary>
		public string __1473732534 { get { return this.ImageTitle; } set { this.ImageTitle = value; } }

		/// <summary>ImageSubject.</summary>
		public string __2032496829 { get { return this.ImageSubject; } set { this.ImageSubject = value; } }

		/// <summary>ImageTakenOn.</summary>
		public string _1588596689 { get { return this.ImageTakenOn; } set { this.ImageTakenOn = value; } }

		/// <summary>ImageRating.</summary>
		public Nullable<double> _424662796 { get { return this.ImageRating; } set { this.ImageRating = value; } }

		/// <summary>ImageUri.</summary>
		public string __1287650592 { get { return this.ImageUri; } set { this.ImageUri = value; } }

		/// <summary>ImageAuthor.</summary>
		public string _1935100339 { get { return this.ImageAuthor; } set { this.ImageAuthor = value; } }

		/// <summary>ImageComments.</summary>
		public string _1999647381 { get { return this.ImageComments; } set { this.ImageComments = value; } }

		/// <summary>ImageCopyright.</summary>
		public string __766415880 { get { return this.ImageCopyright; } set { this.ImageCopyright = value; } }

		/// <summary>ImageHeight.</summary>
		public Nullable<double> __1567855178 { get { return this.ImageHeight; } set { this.ImageHeight = value; } }

		/// <summary>ImageKeywords.</summary>
		public string _1176270169 { get { return this.ImageKeywords; } set { this.ImageKeywords = value; } }

		/// <summary>ImageWidth.</summary>
		public Nullable<double> _629840058 { get { return this.ImageWidth; } set { this.ImageWidth = value; } }
	}

	/// <summary>
	/// An e-mail file (FileEMail). PrimaryKey, SecondaryKey and TertiaryKey are its address columns in
	/// table order and SortOrder its priority, as its list item reads them.
	/// </summary>
	public partial class FileEntry2 : FileEMail
	{
		public string PrimaryKey { get { return this.MsgTo; } }
		public string SecondaryKey { get { return this.MsgCc; } }
		public string TertiaryKey { get { return this.MsgBcc; } }
		public Nullable<int> SortOrder { get { return this.MsgPriority; } set { this.MsgPriority = value; } }

		/// <summary>MsgTo.</summary>
		public string _1894252926 { get { return this.MsgTo; } set { this.MsgTo = value; } }

		/// <summary>MsgCc.</summary>
		public string _1198777124 { get { return this.MsgCc; } set { this.MsgCc = value; } }

		/// <summary>MsgBcc.</summary>
		public string _1593787413 { get { return this.MsgBcc; } set { this.MsgBcc = value; } }

		/// <summary>MsgPriority.</summary>
		public Nullable<int> __1340673056 { get { return this.MsgPriority; } set { this.MsgPriority = value; } }

		/// <summary>GroupID.</summary>
		public string _865653210 { get { return this.GroupID; } set { this.GroupID = value; } }

		/// <summary>OriginalMsgID.</summary>
		public string _332149393 { get { return this.OriginalMsgID; } set { this.OriginalMsgID = value; } }

		/// <summary>ReplyToMsgID.</summary>
		public string _2141031626 { get { return this.ReplyToMsgID; } set { this.ReplyToMsgID = value; } }
	}

	/// <summary>A vector graphics file (VectorGraphicFile).</summary>
	public partial class FileEntry3 : VectorGraphicFile
	{
		/// <summary>InfoPlaceHolder.</summary>
		public string __1673830117 { get { return this.InfoPlaceHolder; } set { this.InfoPlaceHolder = value; } }
	}

	/// <summary>A Microsoft Office file (OfficeFile).</summary>
	public partial class FileEntry4 : OfficeFile
	{
		/// <summary>IsXmlBased.</summary>
		public Nullable<bool> __528715903 { get { return this.IsXmlBased; } set { this.IsXmlBased = value; } }
	}

	/// <summary>
	/// A file with custom application data (FileCustomAppData): its data handlers and the applications
	/// they link, each with the flag that makes its next read load again.
	/// </summary>
	public partial class FileEntry5 : FileCustomAppData
	{
		public EntitySet<FileCustomDataHandler2> CustomHandlers { get { return this.FileCustomDataHandlers; } set { this.FileCustomDataHandlers = value; } }
		public bool NeedsCustomReload { get { return this.CustomDataHandlersStale; } set { this.CustomDataHandlersStale = value; } }
		public List<ApplicationEntity> FileHandlers { get { return this.DataItems; } set { this.DataItems = value; } }
		public bool NeedsFileReload { get { return this.DataItemsStale; } set { this.DataItemsStale = value; } }
	}

	/// <summary>A video stream file (FileVideoStream).</summary>
	public partial class FileEntry10 : FileVideoStream
	{
	}

	/// <summary>
	/// A video stream file with custom handlers (FileCustomVideoStream). TypeName and Extension are the
	/// file's MimeType and FileExt (FileNode's Comment and FileOwner).
	/// </summary>
	public partial class FileItem : FileCustomVideoStream
	{
		public string TypeName { get { return this.Comment; } }
		public string Extension { get { return this.FileOwner; } }
	}

	/// <summary>
	/// An audio stream file with custom handlers (FileCustomAudioStream2): its audio handlers and the
	/// applications they link, each with the flag that makes its next read load again.
	/// </summary>
	public partial class FileEntry12 : FileCustomAudioStream2
	{
		public bool NeedsAudioReload { get { return this.AudioHandlersDirty; } set { this.AudioHandlersDirty = value; } }
		public List<ApplicationEntity> FileHandlers { get { return this.Applications; } set { this.Applications = value; } }
		public bool NeedsFileReload { get { return this.ApplicationsStale; } set { this.ApplicationsStale = value; } }
	}

	/// <summary>
	/// An executable file (FileExecutable2); its lists sort by the file's NameOfFile, FileSize and LastWrite
	/// (FileNode's FileType, FileSize and ExpiryDate).
	/// </summary>
	public partial class FileEntry13 : FileExecutable2
	{
		public string NameKey { get { return this.FileType; } }
		public long SizeKey { get { return this.FileSize; } }
		public Nullable<DateTime> DateKey { get { return this.ExpiryDate; } }

		/// <summary>ExeParameters.</summary>
		public string _1420770185 { get { return this.ExeParameters; } set { this.ExeParameters = value; } }

		/// <summary>MetaInfo.</summary>
		public string __423359324 { get { return this.MetaInfo; } set { this.MetaInfo = value; } }

		/// <summary>AppDescription.</summary>
		public string _22386139 { get { return this.AppDescription; } set { this.AppDescription = value; } }

		/// <summary>AppCopyright.</summary>
		public string __285682996 { get { return this.AppCopyright; } set { this.AppCopyright = value; } }

		/// <summary>AppProducer.</summary>
		public string __1995697734 { get { return this.AppProducer; } set { this.AppProducer = value; } }
	}

	/// <summary>
	/// An image's exif record (FileImageExif2). SettingOne to SettingNine are its nine columns in table
	/// order, as its list item shows them, and PrimaryKey to TertiaryKey the first three.
	/// </summary>
	public partial class FileEntry15 : FileImageExif2
	{
		public string SettingOne { get { return this.CameraModel; } set { this.CameraModel = value; } }
		public string SettingTwo { get { return this.CameraManufacturer; } set { this.CameraManufacturer = value; } }
		public string SettingThree { get { return this.GPSAltitude; } set { this.GPSAltitude = value; } }
		public string SettingFour { get { return this.GPSAltitudeRef; } set { this.GPSAltitudeRef = value; } }
		public string SettingFive { get { return this.GPSLatitude; } set { this.GPSLatitude = value; } }
		public string SettingSix { get { return this.GPSLatitudeRef; } set { this.GPSLatitudeRef = value; } }
		public string SettingSeven { get { return this.GPSLongitude; } set { this.GPSLongitude = value; } }
		public string SettingEight { get { return this.GPSLongitudeRef; } set { this.GPSLongitudeRef = value; } }
		public string SettingNine { get { return this.GPSTimeStamp; } set { this.GPSTimeStamp = value; } }
		public string PrimaryKey { get { return this.CameraModel; } }
		public string SecondaryKey { get { return this.CameraManufacturer; } }
		public string TertiaryKey { get { return this.GPSAltitude; } }

		/// <summary>CameraModel.</summary>
		public string __1907284182 { get { return this.CameraModel; } set { this.CameraModel = value; } }

		/// <summary>CameraManufacturer.</summary>
		public string __1572714342 { get { return this.CameraManufacturer; } set { this.CameraManufacturer = value; } }

		/// <summary>GPSAltitude.</summary>
		public string _1335598681 { get { return this.GPSAltitude; } set { this.GPSAltitude = value; } }

		/// <summary>GPSAltitudeRef.</summary>
		public string _1356778624 { get { return this.GPSAltitudeRef; } set { this.GPSAltitudeRef = value; } }

		/// <summary>GPSLatitude.</summary>
		public string _2040888423 { get { return this.GPSLatitude; } set { this.GPSLatitude = value; } }

		/// <summary>GPSLatitudeRef.</summary>
		public string __918808099 { get { return this.GPSLatitudeRef; } set { this.GPSLatitudeRef = value; } }

		/// <summary>GPSLongitude.</summary>
		public string _1473782113 { get { return this.GPSLongitude; } set { this.GPSLongitude = value; } }

		/// <summary>GPSLongitudeRef.</summary>
		public string _1382514936 { get { return this.GPSLongitudeRef; } set { this.GPSLongitudeRef = value; } }

		/// <summary>GPSTimeStamp.</summary>
		public string _1764067788 { get { return this.GPSTimeStamp; } set { this.GPSTimeStamp = value; } }
	}

	/// <summary>A file (FileNode) as the file entity view reads it by its FileID (FileNode's FileName).</summary>
	public partial class FileEntity3 : FileNode
	{
		public string FileId { get { return this.FileName; } set { this.FileName = value; } }
	}

	/// <summary>A file (FileNode) as the paged file view keys it by its FileID (FileNode's FileName).</summary>
	public partial class FileMetadata : FileNode
	{
		public string FileId { get { return this.FileName; } set { this.FileName = value; } }
	}

	/// <summary>A file read by its FileID only.</summary>
	public partial class FileIdOnlyRecord : FileMetadata
	{
	}
}
