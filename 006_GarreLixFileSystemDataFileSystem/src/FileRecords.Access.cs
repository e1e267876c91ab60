using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	// The access, security and context records under the names that the UI layer (005) gives them. Each derives
	// from the 006 class of its table; where that class's setters only notify, it maps the table itself (see
	// FileRecords.Handlers.cs). Hidden names are those that 005's field descriptors give the columns.

	/// <summary>A row of FileSys.FileMessage as FileMessageViewModel and FileItem4 read it: the ten message columns in column
	/// order under FileItem4's names and under their hidden descriptor names, and the view's reload mark.</summary>
	[Table(Name="FileSys.[FileMessage]")]
	public class FileRecord14 : FileMessage
	{
		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId { get { return base.FileId; } set { base.FileId = value; } }
		[Column(Name="[MessageUri]", DbType="NVarChar(150) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string MessageUri { get { return base.MessageUri; } set { base.MessageUri = value; } }
		[Column(Name="[MsgFromAlias]", DbType="NVarChar(80) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string MsgFromAlias { get { return base.MsgFromAlias; } set { base.MsgFromAlias = value; } }
		[Column(Name="[MsgFrom]", DbType="NVarChar(120) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string MsgFrom { get { return base.MsgFrom; } set { base.MsgFrom = value; } }
		[Column(Name="[MsgSubject]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string MsgSubject { get { return base.MsgSubject; } set { base.MsgSubject = value; } }
		[Column(Name="[ReceivedDateTime]", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override DateTime? ReceivedDateTime { get { return base.ReceivedDateTime; } set { base.ReceivedDateTime = value; } }
		[Column(Name="[GroupID]", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string GroupId { get { return base.GroupId; } set { base.GroupId = value; } }
		[Column(Name="[OriginalMsgID]", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string OriginalMsgId { get { return base.OriginalMsgId; } set { base.OriginalMsgId = value; } }
		[Column(Name="[ReplyToMsgID]", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string ReplyToMsgId { get { return base.ReplyToMsgId; } set { base.ReplyToMsgId = value; } }
		[Column(Name="[MsgSender]", DbType="NVarChar(120) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string MsgSender { get { return base.MsgSender; } set { base.MsgSender = value; } }
		[Column(Name="[SendDateTime]", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override DateTime? SendDateTime { get { return base.SendDateTime; } set { base.SendDateTime = value; } }

		private bool _needsRefresh;

		public string Name { get { return MessageUri; } set { if (MessageUri != value) { MessageUri = value; SendPropertyChanged("Name"); } } }
		public string Description { get { return MsgFromAlias; } set { if (MsgFromAlias != value) { MsgFromAlias = value; SendPropertyChanged("Description"); } } }
		public string Title { get { return MsgFrom; } set { if (MsgFrom != value) { MsgFrom = value; SendPropertyChanged("Title"); } } }
		public string Subtitle { get { return MsgSubject; } set { if (MsgSubject != value) { MsgSubject = value; SendPropertyChanged("Subtitle"); } } }
		public DateTime? Date { get { return ReceivedDateTime; } set { if (ReceivedDateTime != value) { ReceivedDateTime = value; SendPropertyChanged("Date"); } } }
		public string Code { get { return GroupId; } set { if (GroupId != value) { GroupId = value; SendPropertyChanged("Code"); } } }
		public string Reference { get { return OriginalMsgId; } set { if (OriginalMsgId != value) { OriginalMsgId = value; SendPropertyChanged("Reference"); } } }
		public string Origin { get { return ReplyToMsgId; } set { if (ReplyToMsgId != value) { ReplyToMsgId = value; SendPropertyChanged("Origin"); } } }
		public string Label { get { return MsgSender; } set { if (MsgSender != value) { MsgSender = value; SendPropertyChanged("Label"); } } }
		public DateTime? ExpiryDate { get { return SendDateTime; } set { if (SendDateTime != value) { SendDateTime = value; SendPropertyChanged("ExpiryDate"); } } }
		public string _1924989523 { get { return MsgSender; } set { if (MsgSender != value) { MsgSender = value; SendPropertyChanged("_1924989523"); } } }
		public string _2141031626 { get { return ReplyToMsgId; } set { if (ReplyToMsgId != value) { ReplyToMsgId = value; SendPropertyChanged("_2141031626"); } } }
		public string _332149393 { get { return OriginalMsgId; } set { if (OriginalMsgId != value) { OriginalMsgId = value; SendPropertyChanged("_332149393"); } } }
		public string _865653210 { get { return GroupId; } set { if (GroupId != value) { GroupId = value; SendPropertyChanged("_865653210"); } } }
		public string __1123658831 { get { return MessageUri; } set { if (MessageUri != value) { MessageUri = value; SendPropertyChanged("__1123658831"); } } }
		public string __1212549068 { get { return MsgFrom; } set { if (MsgFrom != value) { MsgFrom = value; SendPropertyChanged("__1212549068"); } } }
		public DateTime? __130370852 { get { return ReceivedDateTime; } set { if (ReceivedDateTime != value) { ReceivedDateTime = value; SendPropertyChanged("__130370852"); } } }
		public string __187430618 { get { return MsgFromAlias; } set { if (MsgFromAlias != value) { MsgFromAlias = value; SendPropertyChanged("__187430618"); } } }
		public string __301142522 { get { return MsgSubject; } set { if (MsgSubject != value) { MsgSubject = value; SendPropertyChanged("__301142522"); } } }
		public DateTime? __702496624 { get { return SendDateTime; } set { if (SendDateTime != value) { SendDateTime = value; SendPropertyChanged("__702496624"); } } }
		public bool NeedsRefresh { get { return _needsRefresh; } set { if (_needsRefresh != value) { SendPropertyChanging(); _needsRefresh = value; SendPropertyChanged("NeedsRefresh"); } } }
	}

	/// <summary>A row of FileSys.ApplContext as PrinterNode reads it: its columns, its entries and storages under their
	/// hidden names, and the marks that make them load again.</summary>
	[Table(Name="FileSys.[ApplContext]")]
	public partial class FileRecord19 : ApplContext
	{
		[Column(Name="[ContextID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string Code { get { return base.Code; } set { base.Code = value; } }
		[Column(Name="[ContextName]", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Label { get { return base.Label; } set { base.Label = value; } }

		private bool _f__914044169;
		private bool _f_718517293;

		public string _1529132875 { get { return Code; } set { if (Code != value) { Code = value; SendPropertyChanged("_1529132875"); } } }
		public string __347377997 { get { return Label; } set { if (Label != value) { Label = value; SendPropertyChanged("__347377997"); } } }
		public EntitySet<SecurityStorage2> __140903484 { get { return SecondaryEntries; } set { SecondaryEntries = value; } }
		public bool __914044169 { get { return _f__914044169; } set { if (_f__914044169 != value) { SendPropertyChanging(); _f__914044169 = value; SendPropertyChanged("__914044169"); } } }
		public bool _718517293 { get { return _f_718517293; } set { if (_f_718517293 != value) { SendPropertyChanging(); _f_718517293 = value; SendPropertyChanged("_718517293"); } } }
	}

	/// <summary>A row of Access.SecurityStorageLog as LogPager reads it: its columns under their hidden descriptor names.</summary>
	[Table(Name="Access.[SecurityStorageLog]")]
	public class FileRecord5 : SecurityStorageLog2
	{
		[Column(Name="[LogID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string EntryId { get { return base.EntryId; } set { base.EntryId = value; } }
		[Column(Name="[AccessorID]", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string EntryKind { get { return base.EntryKind; } set { base.EntryKind = value; } }
		[Column(Name="[StorageID]", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string EntryPath { get { return base.EntryPath; } set { base.EntryPath = value; } }
		[Column(Name="[LogDateTime]", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override DateTime LastModified { get { return base.LastModified; } set { base.LastModified = value; } }
		[Column(Name="[LogLevel]", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Description { get { return base.Description; } set { base.Description = value; } }
		[Column(Name="[LogMsg]", DbType="NVarChar(2500) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Notes { get { return base.Notes; } set { base.Notes = value; } }

		private ChangeKind _change;

		public string _2081337549 { get { return EntryId; } set { if (EntryId != value) { EntryId = value; RaisePropertyChanged("_2081337549"); } } }
		public DateTime _773579376 { get { return LastModified; } set { if (LastModified != value) { LastModified = value; RaisePropertyChanged("_773579376"); } } }
		public string _1967059228 { get { return Description; } set { if (Description != value) { Description = value; RaisePropertyChanged("_1967059228"); } } }
		public string __1971752838 { get { return Notes; } set { if (Notes != value) { Notes = value; RaisePropertyChanged("__1971752838"); } } }
		public ChangeKind Change { get { return _change; } set { if (_change != value) { RaisePropertyChanging(); _change = value; RaisePropertyChanged("Change"); } } }
	}

	/// <summary>A row of Access.SecurityStorage as SecurityStorageViewModel reads it: its columns under their hidden
	/// descriptor names, and its domains and log entries with their load flags under the view model's names.</summary>
	[Table(Name="Access.[SecurityStorage]")]
	public partial class ShellEdge : SecurityStorage2
	{
		[Column(Name="[StoreID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string StoreId { get { return base.StoreId; } set { base.StoreId = value; } }
		[Column(Name="[AccntSysID]", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AccountSystemId { get { return base.AccountSystemId; } set { base.AccountSystemId = value; } }
		[Column(Name="[ApplCntxtID]", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string ApplicationContextId { get { return base.ApplicationContextId; } set { base.ApplicationContextId = value; } }
		[Column(Name="[AllocationFailed]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool AllocationFailed { get { return base.AllocationFailed; } set { base.AllocationFailed = value; } }
		[Column(Name="[IsStoreActive]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsStoreActive { get { return base.IsStoreActive; } set { base.IsStoreActive = value; } }
		[Column(Name="[IsUpdatePending]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsUpdatePending { get { return base.IsUpdatePending; } set { base.IsUpdatePending = value; } }
		[Column(Name="[StoreEntry]", DbType="NVarChar(100) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string StoreEntry { get { return base.StoreEntry; } set { base.StoreEntry = value; } }
		[Column(Name="[StoreEntryDisplay]", DbType="NVarChar(100) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string StoreEntryDisplay { get { return base.StoreEntryDisplay; } set { base.StoreEntryDisplay = value; } }
		[Column(Name="[StoreEntryKind]", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string StoreEntryKind { get { return base.StoreEntryKind; } set { base.StoreEntryKind = value; } }
		[Column(Name="[StoreEntryKindDispl]", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string StoreEntryKindDisplay { get { return base.StoreEntryKindDisplay; } set { base.StoreEntryKindDisplay = value; } }
		[Column(Name="[StoreName]", DbType="NVarChar(70) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string StoreName { get { return base.StoreName; } set { base.StoreName = value; } }
		[Column(Name="[IsDefaultStore]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? IsDefaultStore { get { return base.IsDefaultStore; } set { base.IsDefaultStore = value; } }
		[Column(Name="[IsStoreAvailable]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? IsStoreAvailable { get { return base.IsStoreAvailable; } set { base.IsStoreAvailable = value; } }
		[Column(Name="[StorePath]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string StorePath { get { return base.StorePath; } set { base.StorePath = value; } }
		[Column(Name="[StoreRoot]", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string StoreRoot { get { return base.StoreRoot; } set { base.StoreRoot = value; } }
		[Column(Name="[TempFilePath]", DbType="NVarChar(120) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string TempFilePath { get { return base.TempFilePath; } set { base.TempFilePath = value; } }

		public string _1422317499 { get { return StoreId; } set { if (StoreId != value) { StoreId = value; SendPropertyChanged("_1422317499"); } } }
		public bool _2084052876 { get { return AllocationFailed; } set { if (AllocationFailed != value) { AllocationFailed = value; SendPropertyChanged("_2084052876"); } } }
		public bool _975546977 { get { return IsStoreActive; } set { if (IsStoreActive != value) { IsStoreActive = value; SendPropertyChanged("_975546977"); } } }
		public bool __1712461958 { get { return IsUpdatePending; } set { if (IsUpdatePending != value) { IsUpdatePending = value; SendPropertyChanged("__1712461958"); } } }
		public string __1297394259 { get { return StoreEntry; } set { if (StoreEntry != value) { StoreEntry = value; SendPropertyChanged("__1297394259"); } } }
		public string __1718638501 { get { return StoreEntryDisplay; } set { if (StoreEntryDisplay != value) { StoreEntryDisplay = value; SendPropertyChanged("__1718638501"); } } }
		public string __99687594 { get { return StoreEntryKindDisplay; } set { if (StoreEntryKindDisplay != value) { StoreEntryKindDisplay = value; SendPropertyChanged("__99687594"); } } }
		public string __1178241997 { get { return StoreName; } set { if (StoreName != value) { StoreName = value; SendPropertyChanged("__1178241997"); } } }
		public bool? _1005881434 { get { return IsDefaultStore; } set { if (IsDefaultStore != value) { IsDefaultStore = value; SendPropertyChanged("_1005881434"); } } }
		public bool? __737663749 { get { return IsStoreAvailable; } set { if (IsStoreAvailable != value) { IsStoreAvailable = value; SendPropertyChanged("__737663749"); } } }
		public string _1202491489 { get { return StorePath; } set { if (StorePath != value) { StorePath = value; SendPropertyChanged("_1202491489"); } } }
		public string _2055482249 { get { return StoreRoot; } set { if (StoreRoot != value) { StoreRoot = value; SendPropertyChanged("_2055482249"); } } }
		public string __1867468190 { get { return TempFilePath; } set { if (TempFilePath != value) { TempFilePath = value; SendPropertyChanged("__1867468190"); } } }
		public EntitySet<SecurityDomain> DomainEntries { get { return Entries; } set { Entries = value; } }
		public EntitySet<FolderRecord3> StorageLogEntries { get { return NumberedRows.Of<SecurityStorageLog2, FolderRecord3>(Accesses); } set { if (value == null) Accesses = null; else Accesses.Assign(value); } }
		public bool DomainEntriesLoaded { get { return entriesLoaded; } set { entriesLoaded = value; } }
		public bool StorageLogEntriesLoaded { get { return accessesLoaded; } set { accessesLoaded = value; } }
	}

	/// <summary>A row of Access.SecuritySystem as the security filters read it: its columns under their hidden descriptor names.</summary>
	[Table(Name="Access.[SecuritySystem]")]
	public class ShellLayer : SecuritySystem
	{
		[Column(Name="[SecSysID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string SecSysId { get { return base.SecSysId; } set { base.SecSysId = value; } }
		[Column(Name="[SecSysName]", DbType="NVarChar(80) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string SecSysName { get { return base.SecSysName; } set { base.SecSysName = value; } }

		public string __2122194233 { get { return SecSysId; } set { if (SecSysId != value) { SecSysId = value; RaisePropertyChanged("__2122194233"); } } }
		public string __1540675700 { get { return SecSysName; } set { if (SecSysName != value) { SecSysName = value; RaisePropertyChanged("__1540675700"); } } }
	}

	/// <summary>A row of FileSys.FolderEntryAccess as PageChange and the access filters read it: its columns under their
	/// hidden descriptor names.</summary>
	[Table(Name="FileSys.[FolderEntryAccess]")]
	public partial class FileRecord4 : LockRecord
	{
		[Column(Name="[AssocID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string AssocId { get { return base.AssocId; } set { base.AssocId = value; } }
		[Column(Name="[AccessID]", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AccessId { get { return base.AccessId; } set { base.AccessId = value; } }
		[Column(Name="[EntryID]", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string EntryId { get { return base.EntryId; } set { base.EntryId = value; } }
		[Column(Name="[RoleID]", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string RoleId { get { return base.RoleId; } set { base.RoleId = value; } }
		[Column(Name="[IsNotDisabled]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsNotDisabled { get { return base.IsNotDisabled; } set { base.IsNotDisabled = value; } }

		public string __661386167 { get { return AssocId; } set { if (AssocId != value) { AssocId = value; RaisePropertyChanged("__661386167"); } } }
		public bool __1502042647 { get { return IsNotDisabled; } set { if (IsNotDisabled != value) { IsNotDisabled = value; RaisePropertyChanged("__1502042647"); } } }
	}

	/// <summary>A row of FileSys.FolderEntryAccount as FolderPager and FileItem14 read it: its key and base path under their
	/// hidden descriptor names, its three columns after the key under FileItem14's names (Location is the base path),
	/// the alias that FileItem14 shows, and the pager's pin and skip marks.</summary>
	[Table(Name="FileSys.[FolderEntryAccount]")]
	public class FileRecord17 : FolderEntryAccount2
	{
		[Column(Name="[AssocID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string AssocId { get { return base.AssocId; } set { base.AssocId = value; } }
		[Column(Name="[AccountID]", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AccountId { get { return base.AccountId; } set { base.AccountId = value; } }
		[Column(Name="[EntryID]", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string EntryId { get { return base.EntryId; } set { base.EntryId = value; } }
		[Column(Name="[BasePath]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string BasePath { get { return base.BasePath; } set { base.BasePath = value; } }

		private string _alias;
		private bool _isPinned;
		private bool _f_52993035;

		public string __661386167 { get { return AssocId; } set { if (AssocId != value) { AssocId = value; RaisePropertyChanged("__661386167"); } } }
		public string _462153490 { get { return BasePath; } set { if (BasePath != value) { BasePath = value; RaisePropertyChanged("_462153490"); } } }
		public string Name { get { return AccountId; } set { if (AccountId != value) { AccountId = value; RaisePropertyChanged("Name"); } } }
		public string Subtitle { get { return EntryId; } set { if (EntryId != value) { EntryId = value; RaisePropertyChanged("Subtitle"); } } }
		public string Location { get { return BasePath; } set { if (BasePath != value) { BasePath = value; RaisePropertyChanged("Location"); } } }
		public string Alias { get { return _alias; } set { if (_alias != value) { RaisePropertyChanging(); _alias = value; RaisePropertyChanged("Alias"); } } }
		public bool IsPinned { get { return _isPinned; } set { if (_isPinned != value) { RaisePropertyChanging(); _isPinned = value; RaisePropertyChanged("IsPinned"); } } }
		public bool _52993035 { get { return _f_52993035; } set { if (_f_52993035 != value) { RaisePropertyChanging(); _f_52993035 = value; RaisePropertyChanged("_52993035"); } } }
	}

	/// <summary>A row of Access.AccessSecurityDomain as PagedDataSource2 and AccessSecurityViewModel read it: its columns under
	/// their hidden names and its key as FileKey. It is the base of both layouts' rows (through DocumentItem,
	/// AccessSecurityDomain, and EntryRecord, AccessSecurityDomain2), which the domain pagers page; the columns
	/// notify their own changes. AccessSecurityDomain's key setters queue update scripts, so it does not map the
	/// table again.</summary>
	public abstract class FileRecord9 : EntityBase2
	{
		public string __661386167 { get { return AssocId; } set { AssocId = value; } }
		public string _1499394777 { get { return EncodingType; } set { EncodingType = value; } }
		public Binary _644122018 { get { return AccessData; } set { AccessData = value; } }
		public bool __1970626025 { get { return Available; } set { Available = value; } }
		public string FileKey { get { return AssocId; } }
	}

	/// <summary>A row of Access.AccessAccountDomain as FileSystemNodeViewModel and FileSystemFilterRoot read it before the
	/// hub is initialized: its columns under their hidden descriptor names and the node's content lock.</summary>
	[Table(Name="Access.[AccessAccountDomain]")]
	public partial class FileRecord27 : AccessAccountDomain2
	{
		[Column(Name="[AssocID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string EntryId { get { return base.EntryId; } set { base.EntryId = value; } }
		[Column(Name="[AccountID]", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AccountID { get { return base.AccountID; } set { base.AccountID = value; } }
		[Column(Name="[GroupID]", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string FolderName { get { return base.FolderName; } set { base.FolderName = value; } }
		[Column(Name="[Available]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsHidden { get { return base.IsHidden; } set { base.IsHidden = value; } }
		[Column(Name="[AcountData]", DbType="Text NULL", UpdateCheck=UpdateCheck.Never)]
		public override string Description { get { return base.Description; } set { base.Description = value; } }
		[Column(Name="[EncodingType]", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Path { get { return base.Path; } set { base.Path = value; } }

		private bool _isContentLocked;

		public string __661386167 { get { return EntryId; } set { if (EntryId != value) { EntryId = value; RaisePropertyChanged("__661386167"); } } }
		public bool __1970626025 { get { return IsHidden; } set { if (IsHidden != value) { IsHidden = value; RaisePropertyChanged("__1970626025"); } } }
		public string _1499394777 { get { return Path; } set { if (Path != value) { Path = value; RaisePropertyChanged("_1499394777"); } } }
		public bool IsContentLocked { get { return _isContentLocked; } set { if (_isContentLocked != value) { RaisePropertyChanging(); _isContentLocked = value; RaisePropertyChanged("IsContentLocked"); } } }
	}

	/// <summary>An account domain (Access.AccessAccountDomain, the [DataContract] AccessAccountDomain) as
	/// FileSystemNodeViewModel and FileSystemFilterRoot read it once the hub is initialized.</summary>
	public partial class FileRecordV2 : AccessAccountDomain
	{
		private bool _isContentLocked;

		public string __661386167 { get { return EntryId; } set { if (EntryId != value) { EntryId = value; RaisePropertyChanged("__661386167"); } } }
		public bool __1970626025 { get { return IsHidden; } set { if (IsHidden != value) { IsHidden = value; RaisePropertyChanged("__1970626025"); } } }
		public string _1499394777 { get { return Path; } set { if (Path != value) { Path = value; RaisePropertyChanged("_1499394777"); } } }
		public bool IsContentLocked { get { return _isContentLocked; } set { if (_isContentLocked != value) { RaisePropertyChanging(); _isContentLocked = value; RaisePropertyChanged("IsContentLocked"); } } }
	}

	/// <summary>A row of Access.IdentityMap as FileItem3, FileListControl3 and AssociationFilter read it: its columns under
	/// their hidden descriptor names and the item's update mark.</summary>
	[Table(Name="Access.[IdentityMap]")]
	public partial class FileRecord6 : IdentityMap2
	{
		[Column(Name="[AssocID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string AssocId { get { return base.AssocId; } set { base.AssocId = value; } }
		[Column(Name="[GlobalID]", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string GlobalId { get { return base.GlobalId; } set { base.GlobalId = value; } }
		[Column(Name="[LocalID]", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string LocalId { get { return base.LocalId; } set { base.LocalId = value; } }
		[Column(Name="[Note]", DbType="NVarChar(2500) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Note { get { return base.Note; } set { base.Note = value; } }

		private bool _isUpdating;

		public string __661386167 { get { return AssocId; } set { if (AssocId != value) { AssocId = value; RaisePropertyChanged("__661386167"); } } }
		public string _1307441159 { get { return Note; } set { if (Note != value) { Note = value; RaisePropertyChanged("_1307441159"); } } }
		public bool IsUpdating { get { return _isUpdating; } set { if (_isUpdating != value) { RaisePropertyChanging(); _isUpdating = value; RaisePropertyChanged("IsUpdating"); } } }
	}
}
