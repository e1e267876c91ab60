-- FileSystemVShell: the database of the file-system shell (006, LINQ to SQL), one table per [Table] class,
-- with the column types, keys and nullability that its [Column] attributes give. Run on SQL Server:
--   sqlcmd -S (local) -E -i FileSystemVShell.sql
IF DB_ID(N'FileSystemVShell') IS NULL CREATE DATABASE [FileSystemVShell];
GO
USE [FileSystemVShell];
GO
CREATE SCHEMA [Access];
GO
CREATE SCHEMA [FileSys];
GO

CREATE TABLE [Access].[AccessAccount] (
	[AccountID] UniqueIdentifier NOT NULL,
	[AccessorID] UniqueIdentifier NOT NULL,
	[SiteID] UniqueIdentifier NOT NULL,
	[IsDataRecovered] Bit NOT NULL,
	[AccountName] NVarChar(80) NULL,
	[AccountNote] NVarChar(3000) NULL,
	[AccountQuota] BigInt NULL,
	[IsLoggedIn] Bit NULL,
	[NameOfUser] NVarChar(120) NULL,
	[PwdString] NVarChar(100) NULL,
	CONSTRAINT [PK_Access_AccessAccount] PRIMARY KEY ([AccountID])
);
GO

CREATE TABLE [Access].[AccessAccountDomain] (
	[AssocID] UniqueIdentifier NOT NULL,
	[AccountID] UniqueIdentifier NOT NULL,
	[GroupID] UniqueIdentifier NOT NULL,
	[Available] Bit NOT NULL,
	[AcountData] Text NULL,
	[EncodingType] NVarChar(50) NULL,
	CONSTRAINT [PK_Access_AccessAccountDomain] PRIMARY KEY ([AssocID])
);
GO

CREATE TABLE [Access].[AccessIdentity] (
	[IdentityID] UniqueIdentifier NOT NULL,
	[AdminAccountSysID] UniqueIdentifier NULL,
	[AccessorName] NVarChar(100) NOT NULL,
	[IsInAdminGroup] Bit NOT NULL,
	[IsInAdminRole] Bit NOT NULL,
	[IsAuthSuccess] Bit NULL,
	CONSTRAINT [PK_Access_AccessIdentity] PRIMARY KEY ([IdentityID])
);
GO

CREATE TABLE [Access].[AccessRole] (
	[RoleID] UniqueIdentifier NOT NULL,
	[AccountSysID] UniqueIdentifier NOT NULL,
	[RoleName] NVarChar(50) NOT NULL,
	CONSTRAINT [PK_Access_AccessRole] PRIMARY KEY ([RoleID])
);
GO

CREATE TABLE [Access].[AccessSecurity] (
	[AccessID] UniqueIdentifier NOT NULL,
	[SystemID] UniqueIdentifier NOT NULL,
	[AccessorID] UniqueIdentifier NULL,
	[GlobalID] UniqueIdentifier NULL,
	[ContainerID] UniqueIdentifier NULL,
	[ControlType] NVarChar(50) NOT NULL,
	[IsDataRecovered] Bit NOT NULL,
	[TokenName] NVarChar(100) NOT NULL,
	[KeyData] Image NULL,
	[SessionState] NVarChar(50) NULL,
	[UserNote] NVarChar(3000) NULL,
	CONSTRAINT [PK_Access_AccessSecurity] PRIMARY KEY ([AccessID])
);
GO

CREATE TABLE [Access].[AccessSecurityDomain] (
	[AssocID] UniqueIdentifier NOT NULL,
	[AccessID] UniqueIdentifier NOT NULL,
	[AccessData] Image NULL,
	[EncodingType] NVarChar(50) NULL,
	[GroupID] UniqueIdentifier NOT NULL,
	[Available] Bit NOT NULL,
	CONSTRAINT [PK_Access_AccessSecurityDomain] PRIMARY KEY ([AssocID])
);
GO

CREATE TABLE [Access].[AccountSystem] (
	[AccountSysID] UniqueIdentifier NOT NULL,
	[SystemName] NVarChar(50) NOT NULL,
	CONSTRAINT [PK_Access_AccountSystem] PRIMARY KEY ([AccountSysID])
);
GO

CREATE TABLE [Access].[GlobalIdentity] (
	[GlobalID] UniqueIdentifier NOT NULL,
	[AccountSysID] UniqueIdentifier NULL,
	[EntityGID] UniqueIdentifier NULL,
	[EntityKeyID] Int NULL,
	[GlobalName] NVarChar(100) NULL,
	CONSTRAINT [PK_Access_GlobalIdentity] PRIMARY KEY ([GlobalID])
);
GO

CREATE TABLE [Access].[IdentityMap] (
	[AssocID] UniqueIdentifier NOT NULL,
	[GlobalID] UniqueIdentifier NOT NULL,
	[LocalID] UniqueIdentifier NOT NULL,
	[Note] NVarChar(2500) NULL,
	CONSTRAINT [PK_Access_IdentityMap] PRIMARY KEY ([AssocID])
);
GO

CREATE TABLE [Access].[RemoteSite] (
	[SiteID] UniqueIdentifier NOT NULL,
	[DomainNameOrIP] NVarChar(120) NOT NULL,
	[ProtocolType] NVarChar(50) NOT NULL,
	[SiteName] NVarChar(50) NOT NULL,
	[PortNumber] Int NULL,
	CONSTRAINT [PK_Access_RemoteSite] PRIMARY KEY ([SiteID])
);
GO

CREATE TABLE [Access].[SecurityDomain] (
	[GroupID] UniqueIdentifier NOT NULL,
	[StorageID] UniqueIdentifier NULL,
	[ParentID] UniqueIdentifier NULL,
	[InheritParentKey] Bit NOT NULL,
	[IsDataRecovered] Bit NOT NULL,
	[NameOfUser] NVarChar(120) NOT NULL,
	[DomainLabel] NVarChar(50) NULL,
	[GroupData] Text NULL,
	[IsDefaultDomain] Bit NULL,
	[LastKeyLoaded] DateTime NULL,
	[PwdString] NVarChar(100) NULL,
	[SessionExpireTime] Int NULL,
	CONSTRAINT [PK_Access_SecurityDomain] PRIMARY KEY ([GroupID])
);
GO

CREATE TABLE [Access].[SecurityStorage] (
	[StoreID] UniqueIdentifier NOT NULL,
	[AccntSysID] UniqueIdentifier NOT NULL,
	[ApplCntxtID] UniqueIdentifier NOT NULL,
	[AllocationFailed] Bit NOT NULL,
	[IsStoreActive] Bit NOT NULL,
	[IsUpdatePending] Bit NOT NULL,
	[StoreEntry] NVarChar(100) NOT NULL,
	[StoreEntryDisplay] NVarChar(100) NOT NULL,
	[StoreEntryKind] NVarChar(50) NOT NULL,
	[StoreEntryKindDispl] NVarChar(50) NOT NULL,
	[StoreName] NVarChar(70) NOT NULL,
	[IsDefaultStore] Bit NULL,
	[IsStoreAvailable] Bit NULL,
	[StorePath] NVarChar(150) NULL,
	[StoreRoot] NVarChar(100) NULL,
	[TempFilePath] NVarChar(120) NULL,
	CONSTRAINT [PK_Access_SecurityStorage] PRIMARY KEY ([StoreID])
);
GO

CREATE TABLE [Access].[SecurityStorageLog] (
	[LogID] UniqueIdentifier NOT NULL,
	[AccessorID] UniqueIdentifier NOT NULL,
	[StorageID] UniqueIdentifier NOT NULL,
	[LogDateTime] DateTime NOT NULL,
	[LogLevel] NVarChar(50) NOT NULL,
	[LogMsg] NVarChar(2500) NOT NULL,
	CONSTRAINT [PK_Access_SecurityStorageLog] PRIMARY KEY ([LogID])
);
GO

CREATE TABLE [Access].[SecuritySystem] (
	[SecSysID] UniqueIdentifier NOT NULL,
	[SecSysName] NVarChar(80) NOT NULL,
	CONSTRAINT [PK_Access_SecuritySystem] PRIMARY KEY ([SecSysID])
);
GO

CREATE TABLE [FileSys].[ApplContext] (
	[ContextID] UniqueIdentifier NOT NULL,
	[ContextName] NVarChar(50) NOT NULL,
	CONSTRAINT [PK_FileSys_ApplContext] PRIMARY KEY ([ContextID])
);
GO

CREATE TABLE [FileSys].[ApplEntry] (
	[AppEntryID] UniqueIdentifier NOT NULL,
	[ApplCntxtID] UniqueIdentifier NOT NULL,
	[EntryDisplayName] NVarChar(100) NOT NULL,
	[EntryName] NVarChar(100) NOT NULL,
	CONSTRAINT [PK_FileSys_ApplEntry] PRIMARY KEY ([AppEntryID])
);
GO

CREATE TABLE [FileSys].[DataProcApplication] (
	[ApplID] UniqueIdentifier NOT NULL,
	[ApplPath] NVarChar(250) NOT NULL,
	[DataAppName] NVarChar(50) NOT NULL,
	[FileExtSet] NVarChar(100) NOT NULL,
	[AppEdition] NVarChar(50) NULL,
	[AppVersion] NVarChar(50) NULL,
	CONSTRAINT [PK_FileSys_DataProcApplication] PRIMARY KEY ([ApplID])
);
GO

CREATE TABLE [FileSys].[EntryCategory] (
	[CategoryID] UniqueIdentifier NOT NULL,
	[ParentID] UniqueIdentifier NULL,
	[CategName] NVarChar(100) NOT NULL,
	[CategDisplay] NVarChar(100) NULL,
	CONSTRAINT [PK_FileSys_EntryCategory] PRIMARY KEY ([CategoryID])
);
GO

CREATE TABLE [FileSys].[FileApplication] (
	[FileID] UniqueIdentifier NOT NULL,
	[AppTitleStr] NVarChar(150) NULL,
	[AppVersion] NVarChar(100) NULL,
	[AppCopyright] NVarChar(150) NULL,
	[AppDescription] NVarChar(2500) NULL,
	[AppProducer] NVarChar(150) NULL,
	[AppRuntimeType] NVarChar(50) NULL,
	[AppRuntimeVersion] NVarChar(100) NULL,
	[AppTargetFramework] NVarChar(150) NULL,
	CONSTRAINT [PK_FileSys_FileApplication] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileAudioStream] (
	[FileID] UniqueIdentifier NOT NULL,
	[AudioTitle] NVarChar(150) NULL,
	[AudioAlbum] NVarChar(80) NULL,
	[AudioGenre] NVarChar(50) NULL,
	[AudioAuthor] NVarChar(100) NULL,
	[AudioLength] Time NULL,
	[AduioTrackNumber] Int NULL,
	[AudioAlbumAuthor] NVarChar(100) NULL,
	[AudioBitRate] Int NULL,
	[AudioPicture] Image NULL,
	[AudioYear] NVarChar(20) NULL,
	CONSTRAINT [PK_FileSys_FileAudioStream] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileBackup] (
	[BackupID] UniqueIdentifier NOT NULL,
	[FileID] UniqueIdentifier NOT NULL,
	[StoreID] UniqueIdentifier NOT NULL,
	[SavedFileID] UniqueIdentifier NULL,
	[BackupDate] DateTime NOT NULL,
	[VersionInfo] NVarChar(80) NOT NULL,
	CONSTRAINT [PK_FileSys_FileBackup] PRIMARY KEY ([BackupID])
);
GO

CREATE TABLE [FileSys].[FileBackupDomain] (
	[DomainID] UniqueIdentifier NOT NULL,
	[EntryID] UniqueIdentifier NOT NULL,
	[FileSysID] UniqueIdentifier NULL,
	[DomainName] NVarChar(50) NOT NULL,
	[DomainType] NVarChar(50) NULL,
	[EncodingType] NVarChar(50) NULL,
	CONSTRAINT [PK_FileSys_FileBackupDomain] PRIMARY KEY ([DomainID])
);
GO

CREATE TABLE [FileSys].[FileBackupStore] (
	[StoreID] UniqueIdentifier NOT NULL,
	[DomainID] UniqueIdentifier NOT NULL,
	[FolderID] UniqueIdentifier NOT NULL,
	[IsStoreActive] Bit NOT NULL,
	[RootName] NVarChar(80) NULL,
	CONSTRAINT [PK_FileSys_FileBackupStore] PRIMARY KEY ([StoreID])
);
GO

CREATE TABLE [FileSys].[FileBrowseable] (
	[FileID] UniqueIdentifier NOT NULL,
	[ContentUri] NVarChar(150) NOT NULL,
	CONSTRAINT [PK_FileSys_FileBrowseable] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileCustomAppData] (
	[FileID] UniqueIdentifier NOT NULL,
	CONSTRAINT [PK_FileSys_FileCustomAppData] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileCustomAudioHandler] (
	[ApplicationID] UniqueIdentifier NOT NULL,
	[FileID] UniqueIdentifier NOT NULL,
	[AssocWeight] Float NULL,
	[CmdLineParameters] NVarChar(250) NULL,
	[RunAsAdmin] Bit NULL,
	CONSTRAINT [PK_FileSys_FileCustomAudioHandler] PRIMARY KEY ([ApplicationID], [FileID])
);
GO

CREATE TABLE [FileSys].[FileCustomAudioStream] (
	[FileID] UniqueIdentifier NOT NULL,
	CONSTRAINT [PK_FileSys_FileCustomAudioStream] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileCustomDataHandler] (
	[ApplicationID] UniqueIdentifier NOT NULL,
	[FileID] UniqueIdentifier NOT NULL,
	[AssocWeight] Float NULL,
	[CmdLineParameters] NVarChar(250) NULL,
	[RunAsAdmin] Bit NULL,
	CONSTRAINT [PK_FileSys_FileCustomDataHandler] PRIMARY KEY ([ApplicationID], [FileID])
);
GO

CREATE TABLE [FileSys].[FileCustomImageHandler] (
	[ApplicationID] UniqueIdentifier NOT NULL,
	[FileID] UniqueIdentifier NOT NULL,
	[AssocWeight] Float NULL,
	[CmdLineParameters] NVarChar(250) NULL,
	[RunAsAdmin] Bit NULL,
	CONSTRAINT [PK_FileSys_FileCustomImageHandler] PRIMARY KEY ([ApplicationID], [FileID])
);
GO

CREATE TABLE [FileSys].[FileCustomVideoHandler] (
	[ApplicationID] UniqueIdentifier NOT NULL,
	[FileID] UniqueIdentifier NOT NULL,
	[AssocWeight] Float NULL,
	[CmdLineParameters] NVarChar(250) NULL,
	[RunAsAdmin] Bit NULL,
	CONSTRAINT [PK_FileSys_FileCustomVideoHandler] PRIMARY KEY ([ApplicationID], [FileID])
);
GO

CREATE TABLE [FileSys].[FileCustomVideoStream] (
	[FileID] UniqueIdentifier NOT NULL,
	CONSTRAINT [PK_FileSys_FileCustomVideoStream] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileCustomWebUrlHandler] (
	[ApplicationID] UniqueIdentifier NOT NULL,
	[FileID] UniqueIdentifier NOT NULL,
	[AssocWeight] Float NULL,
	[CmdLineParameters] NVarChar(250) NULL,
	[RunAsAdmin] Bit NULL,
	CONSTRAINT [PK_FileSys_FileCustomWebUrlHandler] PRIMARY KEY ([ApplicationID], [FileID])
);
GO

CREATE TABLE [FileSys].[FileDataFeedAgent] (
	[AgentID] UniqueIdentifier NOT NULL,
	[FolderEntryID] UniqueIdentifier NULL,
	[FolderID] UniqueIdentifier NULL,
	[AgentName] NVarChar(100) NOT NULL,
	[AgentPath] NVarChar(200) NOT NULL,
	CONSTRAINT [PK_FileSys_FileDataFeedAgent] PRIMARY KEY ([AgentID])
);
GO

CREATE TABLE [FileSys].[FileEMail] (
	[FileID] UniqueIdentifier NOT NULL,
	[MsgTo] NVarChar(120) NULL,
	[MsgCc] NVarChar(150) NULL,
	[MsgBcc] NVarChar(150) NULL,
	[MsgPriority] Int NULL,
	CONSTRAINT [PK_FileSys_FileEMail] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileExecutable] (
	[FileID] UniqueIdentifier NOT NULL,
	[ExeParameters] NVarChar(250) NULL,
	[MetaInfo] NVarChar(2500) NULL,
	CONSTRAINT [PK_FileSys_FileExecutable] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileExecutableHandler] (
	[ApplicationID] UniqueIdentifier NOT NULL,
	[FileID] UniqueIdentifier NOT NULL,
	[AssocWeight] Float NULL,
	[CmdLineParameters] NVarChar(250) NULL,
	[RunAsAdmin] Bit NULL,
	CONSTRAINT [PK_FileSys_FileExecutableHandler] PRIMARY KEY ([ApplicationID], [FileID])
);
GO

CREATE TABLE [FileSys].[FileImage] (
	[FileID] UniqueIdentifier NOT NULL,
	[ImageTitle] NVarChar(120) NULL,
	[ImageSubject] NVarChar(120) NULL,
	[ImageTakenOn] NVarChar(100) NULL,
	[ImageRating] Float NULL,
	[ImageUri] NVarChar(150) NULL,
	[ImageAuthor] NVarChar(100) NULL,
	[ImageComments] NVarChar(1500) NULL,
	[ImageCopyright] NVarChar(200) NULL,
	[ImageData] Image NULL,
	[ImageHeight] Float NULL,
	[ImageKeywords] NVarChar(250) NULL,
	[ImageWidth] Float NULL,
	CONSTRAINT [PK_FileSys_FileImage] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileImageExif] (
	[FileID] UniqueIdentifier NOT NULL,
	[CameraModel] NVarChar(50) NULL,
	[CameraManufacturer] NVarChar(150) NULL,
	[GPSAltitude] NVarChar(50) NULL,
	[GPSAltitudeRef] NVarChar(50) NULL,
	[GPSLatitude] NVarChar(80) NULL,
	[GPSLatitudeRef] NVarChar(50) NULL,
	[GPSLongitude] NVarChar(80) NULL,
	[GPSLongitudeRef] NVarChar(50) NULL,
	[GPSTimeStamp] NVarChar(50) NULL,
	CONSTRAINT [PK_FileSys_FileImageExif] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileLibrary] (
	[FileID] UniqueIdentifier NOT NULL,
	[MetaInfo] NVarChar(2500) NULL,
	CONSTRAINT [PK_FileSys_FileLibrary] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileLibraryHandler] (
	[ApplicationID] UniqueIdentifier NOT NULL,
	[FileID] UniqueIdentifier NOT NULL,
	[AssocWeight] Float NULL,
	[CmdLineParameters] NVarChar(250) NULL,
	[RunAsAdmin] Bit NULL,
	CONSTRAINT [PK_FileSys_FileLibraryHandler] PRIMARY KEY ([ApplicationID], [FileID])
);
GO

CREATE TABLE [FileSys].[FileLink] (
	[LinkID] UniqueIdentifier NOT NULL,
	[EntryID] UniqueIdentifier NOT NULL,
	[FileID] UniqueIdentifier NOT NULL,
	CONSTRAINT [PK_FileSys_FileLink] PRIMARY KEY ([LinkID])
);
GO

CREATE TABLE [FileSys].[FileMediaStream] (
	[FileID] UniqueIdentifier NOT NULL,
	[MediaUri] NVarChar(150) NOT NULL,
	[MediaCopyright] NVarChar(150) NULL,
	[MediaDescription] NVarChar(1500) NULL,
	[MediaRating] Float NULL,
	CONSTRAINT [PK_FileSys_FileMediaStream] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileMessage] (
	[FileID] UniqueIdentifier NOT NULL,
	[MessageUri] NVarChar(150) NOT NULL,
	[MsgFromAlias] NVarChar(80) NULL,
	[MsgFrom] NVarChar(120) NULL,
	[MsgSubject] NVarChar(150) NULL,
	[ReceivedDateTime] DateTime NULL,
	[GroupID] UniqueIdentifier NULL,
	[OriginalMsgID] NVarChar(100) NULL,
	[ReplyToMsgID] NVarChar(100) NULL,
	[MsgSender] NVarChar(120) NULL,
	[SendDateTime] DateTime NULL,
	CONSTRAINT [PK_FileSys_FileMessage] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileMicrosoftOffice] (
	[FileID] UniqueIdentifier NOT NULL,
	[IsXmlBased] Bit NULL,
	CONSTRAINT [PK_FileSys_FileMicrosoftOffice] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileNode] (
	[FileID] UniqueIdentifier NOT NULL,
	[DirectoryID] UniqueIdentifier NOT NULL,
	[NameOfFile] NVarChar(120) NOT NULL,
	[FileSize] BigInt NOT NULL,
	[FileExt] NVarChar(20) NULL,
	[HasBackup] Bit NULL,
	[IsUptodate] Bit NULL,
	[MimeType] NVarChar(50) NULL,
	[CreateTime] DateTime NULL,
	[IsDirectory] Bit NULL,
	[FileExists] Bit NOT NULL,
	[IsReadOnly] Bit NOT NULL,
	[VisitPriority] Int NOT NULL,
	[IsArchive] Bit NULL,
	[IsCompressed] Bit NULL,
	[IsDevice] Bit NULL,
	[IsEncrypted] Bit NULL,
	[IsHidden] Bit NULL,
	[IsNormal] Bit NULL,
	[IsNotContentIndexed] Bit NULL,
	[IsOffline] Bit NULL,
	[IsReparsePoint] Bit NULL,
	[IsSparseFile] Bit NULL,
	[IsSystem] Bit NULL,
	[IsTemporary] Bit NULL,
	[LastAccess] DateTime NULL,
	[LastStay] BigInt NULL,
	[LastVisit] DateTime NULL,
	[LastWrite] DateTime NULL,
	CONSTRAINT [PK_FileSys_FileNode] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileNodeDataStream] (
	[StreamID] UniqueIdentifier NOT NULL,
	[FileID] UniqueIdentifier NOT NULL,
	[FileStreamSize] BigInt NOT NULL,
	[FileStreamType] NVarChar(50) NOT NULL,
	[FileStreamTypeID] Int NOT NULL,
	[FileStreamName] NVarChar(50) NULL,
	CONSTRAINT [PK_FileSys_FileNodeDataStream] PRIMARY KEY ([StreamID])
);
GO

CREATE TABLE [FileSys].[FileNote] (
	[NoteID] UniqueIdentifier NOT NULL,
	[FileID] UniqueIdentifier NOT NULL,
	[AuthorID] UniqueIdentifier NULL,
	[CreateTime] DateTime NOT NULL,
	[LastModified] DateTime NULL,
	[Note] NText NOT NULL,
	[Title] NVarChar(150) NULL,
	CONSTRAINT [PK_FileSys_FileNote] PRIMARY KEY ([NoteID])
);
GO

CREATE TABLE [FileSys].[FileSysType] (
	[FileSysID] UniqueIdentifier NOT NULL,
	[FileSysType] NVarChar(50) NOT NULL,
	CONSTRAINT [PK_FileSys_FileSysType] PRIMARY KEY ([FileSysID])
);
GO

CREATE TABLE [FileSys].[FileVectorGraphics] (
	[FileID] UniqueIdentifier NOT NULL,
	[InfoPlaceHolder] NVarChar(50) NULL,
	CONSTRAINT [PK_FileSys_FileVectorGraphics] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileVideoStream] (
	[FileID] UniqueIdentifier NOT NULL,
	[VideoTitle] NVarChar(80) NULL,
	[VideoLength] Time NULL,
	[VideoDataRate] Int NULL,
	[VideoFrameHeight] Int NULL,
	[VideoFrameRate] Int NULL,
	[VideoFrameWidth] Int NULL,
	CONSTRAINT [PK_FileSys_FileVideoStream] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileWebUrl] (
	[FileID] UniqueIdentifier NOT NULL,
	[AddDate] DateTime NULL,
	[BaseUrl] NVarChar(199) NULL,
	[ContentUrl] NVarChar(199) NULL,
	[IconUrl] NVarChar(199) NULL,
	[LinkTitle] NVarChar(120) NULL,
	CONSTRAINT [PK_FileSys_FileWebUrl] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[FileWebUrlIE] (
	[FileID] UniqueIdentifier NOT NULL,
	CONSTRAINT [PK_FileSys_FileWebUrlIE] PRIMARY KEY ([FileID])
);
GO

CREATE TABLE [FileSys].[Folder] (
	[FolderID] UniqueIdentifier NOT NULL,
	[ParentID] UniqueIdentifier NULL,
	[RootID] UniqueIdentifier NULL,
	[FolderName] NVarChar(100) NOT NULL,
	[IsBackupRoot] Bit NULL,
	[BytesUnder] BigInt NULL,
	[TotalBytes] BigInt NULL,
	[FolderExists] Bit NOT NULL,
	[CreateTime] DateTime NULL,
	[VisitPriority] Int NOT NULL,
	[IsArchive] Bit NULL,
	[IsCompressed] Bit NULL,
	[IsDevice] Bit NULL,
	[IsDirectory] Bit NULL,
	[IsEncrypted] Bit NULL,
	[IsHidden] Bit NULL,
	[IsNormal] Bit NULL,
	[IsNotContentIndexed] Bit NULL,
	[IsOffline] Bit NULL,
	[IsReadOnly] Bit NULL,
	[IsReparsePoint] Bit NULL,
	[IsSparseFile] Bit NULL,
	[IsSystem] Bit NULL,
	[IsTemporary] Bit NULL,
	[LastAccess] DateTime NULL,
	[LastStay] BigInt NULL,
	[LastVisit] DateTime NULL,
	[LastWrite] DateTime NULL,
	CONSTRAINT [PK_FileSys_Folder] PRIMARY KEY ([FolderID])
);
GO

CREATE TABLE [FileSys].[FolderEntry] (
	[EntryID] UniqueIdentifier NOT NULL,
	[CategoryID] UniqueIdentifier NULL,
	[FileSysID] UniqueIdentifier NULL,
	[SiteID] UniqueIdentifier NULL,
	[ParentID] UniqueIdentifier NULL,
	[DisplayLabel] NVarChar(100) NOT NULL,
	[DisplayOrder] Int NOT NULL,
	[EntryLabel] NVarChar(100) NOT NULL,
	[LastVisit] DateTime NULL,
	[SchemaUri] NVarChar(150) NULL,
	[Score] Float NULL,
	[TimeOfStay] BigInt NULL,
	[TotalBytes] BigInt NULL,
	CONSTRAINT [PK_FileSys_FolderEntry] PRIMARY KEY ([EntryID])
);
GO

CREATE TABLE [FileSys].[FolderEntryAccess] (
	[AssocID] UniqueIdentifier NOT NULL,
	[AccessID] UniqueIdentifier NOT NULL,
	[EntryID] UniqueIdentifier NOT NULL,
	[RoleID] UniqueIdentifier NULL,
	[IsNotDisabled] Bit NOT NULL,
	CONSTRAINT [PK_FileSys_FolderEntryAccess] PRIMARY KEY ([AssocID])
);
GO

CREATE TABLE [FileSys].[FolderEntryAccount] (
	[AssocID] UniqueIdentifier NOT NULL,
	[AccountID] UniqueIdentifier NOT NULL,
	[EntryID] UniqueIdentifier NOT NULL,
	[BasePath] NVarChar(150) NULL,
	CONSTRAINT [PK_FileSys_FolderEntryAccount] PRIMARY KEY ([AssocID])
);
GO

CREATE TABLE [FileSys].[FolderEntryNote] (
	[NoteID] UniqueIdentifier NOT NULL,
	[EntryID] UniqueIdentifier NOT NULL,
	[AuthorID] UniqueIdentifier NOT NULL,
	[CreateTime] DateTime NOT NULL,
	[LastModified] DateTime NULL,
	[Note] NText NOT NULL,
	[Title] NVarChar(150) NULL,
	CONSTRAINT [PK_FileSys_FolderEntryNote] PRIMARY KEY ([NoteID])
);
GO

CREATE TABLE [FileSys].[FolderLink] (
	[LinkID] UniqueIdentifier NOT NULL,
	[EntryID] UniqueIdentifier NOT NULL,
	[FolderID] UniqueIdentifier NOT NULL,
	[DomainPath] NVarChar(150) NULL,
	[LinkLabel] NVarChar(150) NULL,
	CONSTRAINT [PK_FileSys_FolderLink] PRIMARY KEY ([LinkID])
);
GO

CREATE TABLE [FileSys].[FolderNote] (
	[NoteID] UniqueIdentifier NOT NULL,
	[FolderID] UniqueIdentifier NOT NULL,
	[AuthorID] UniqueIdentifier NULL,
	[CreateTime] DateTime NOT NULL,
	[LastModified] DateTime NULL,
	[Note] NText NOT NULL,
	[Title] NVarChar(150) NULL,
	CONSTRAINT [PK_FileSys_FolderNote] PRIMARY KEY ([NoteID])
);
GO

CREATE TABLE [FileSys].[FolderRoot] (
	[RootID] UniqueIdentifier NOT NULL,
	[SiteID] UniqueIdentifier NULL,
	[AvailableSpace] BigInt NOT NULL,
	[FreeSpace] BigInt NOT NULL,
	[PathSeparator] NChar(1) NOT NULL,
	[RootFormat] NVarChar(50) NOT NULL,
	[RootIsReady] Bit NOT NULL,
	[RootName] NVarChar(50) NOT NULL,
	[RootSize] BigInt NOT NULL,
	[RootType] NVarChar(50) NOT NULL,
	[RootLabel] NVarChar(70) NULL,
	[RootPath] NVarChar(150) NULL,
	CONSTRAINT [PK_FileSys_FolderRoot] PRIMARY KEY ([RootID])
);
GO

CREATE TABLE [FileSys].[WebUrlGraph] (
	[FileID] UniqueIdentifier NOT NULL,
	[ReferenceID] UniqueIdentifier NOT NULL,
	[Dumy] NVarChar(50) NULL,
	CONSTRAINT [PK_FileSys_WebUrlGraph] PRIMARY KEY ([FileID], [ReferenceID])
);
GO
