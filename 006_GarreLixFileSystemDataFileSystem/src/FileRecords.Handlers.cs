using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	// The application-handler rows and the application under the names that the UI layer (005) gives them.
	// Each handler table holds ApplicationID, FileID, AssocWeight, CmdLineParameters and RunAsAdmin; the UI layer's
	// field descriptors name them Name2, Label, Size, Path2 and IsSelected (005's CriteriaMatchers) and, hidden,
	// __189434894, __390303800, __1486825202, __433524127 and _889596124 (the names the handler rows of 006 raise).
	// Each numbered record derives from the [Table] class of its table and maps that table itself: LINQ to SQL maps
	// only the members that the mapped class declares, so the columns are re-stated as overrides that go through the
	// base's setters (with no Storage, since the base's fields are private to it).

	/// <summary>A row of FileSys.FileCustomImageHandler, as PagedFileView2, CustomImageHandler and FileItem9 read it.</summary>
	[Table(Name="FileSys.[FileCustomImageHandler]")]
	public partial class FileRecord2 : FileCustomImageHandler
	{
		[Column(Name="[ApplicationID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ApplicationId { get { return base.ApplicationId; } set { base.ApplicationId = value; } }
		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId { get { return base.FileId; } set { base.FileId = value; } }
		[Column(Name="[AssocWeight]", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override double? AssocWeight { get { return base.AssocWeight; } set { base.AssocWeight = value; } }
		[Column(Name="[CmdLineParameters]", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string CmdLineParameters { get { return base.CmdLineParameters; } set { base.CmdLineParameters = value; } }
		[Column(Name="[RunAsAdmin]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? RunAsAdmin { get { return base.RunAsAdmin; } set { base.RunAsAdmin = value; } }

		private bool _isDeferred;
		private bool _isModified;
		private bool _isHidden;
		private bool? _isFlagged;
		private bool _isPinned;
		private string _typeName;

		public string Name2 { get { return ApplicationId; } set { if (ApplicationId != value) { ApplicationId = value; SendPropertyChanged("Name2"); } } }
		public string Label { get { return FileId; } set { if (FileId != value) { FileId = value; SendPropertyChanged("Label"); } } }
		public double? Size { get { return AssocWeight; } set { if (AssocWeight != value) { AssocWeight = value; SendPropertyChanged("Size"); } } }
		public string Path2 { get { return CmdLineParameters; } set { if (CmdLineParameters != value) { CmdLineParameters = value; SendPropertyChanged("Path2"); } } }
		public bool? IsSelected { get { return RunAsAdmin; } set { if (RunAsAdmin != value) { RunAsAdmin = value; SendPropertyChanged("IsSelected"); } } }
		public string __189434894 { get { return ApplicationId; } set { if (ApplicationId != value) { ApplicationId = value; SendPropertyChanged("__189434894"); } } }
		public string __390303800 { get { return FileId; } set { if (FileId != value) { FileId = value; SendPropertyChanged("__390303800"); } } }
		public double? __1486825202 { get { return AssocWeight; } set { if (AssocWeight != value) { AssocWeight = value; SendPropertyChanged("__1486825202"); } } }
		public string __433524127 { get { return CmdLineParameters; } set { if (CmdLineParameters != value) { CmdLineParameters = value; SendPropertyChanged("__433524127"); } } }
		public bool? _889596124 { get { return RunAsAdmin; } set { if (RunAsAdmin != value) { RunAsAdmin = value; SendPropertyChanged("_889596124"); } } }
		public string FirstKey { get { return ApplicationId; } set { if (ApplicationId != value) { ApplicationId = value; SendPropertyChanged("FirstKey"); } } }
		public string SecondKey { get { return FileId; } set { if (FileId != value) { FileId = value; SendPropertyChanged("SecondKey"); } } }
		public bool IsDeferred { get { return _isDeferred; } set { if (_isDeferred != value) { SendPropertyChanging(); _isDeferred = value; SendPropertyChanged("IsDeferred"); } } }
		public bool IsModified { get { return _isModified; } set { if (_isModified != value) { SendPropertyChanging(); _isModified = value; SendPropertyChanged("IsModified"); } } }
		public bool IsHidden { get { return _isHidden; } set { if (_isHidden != value) { SendPropertyChanging(); _isHidden = value; SendPropertyChanged("IsHidden"); } } }
		public bool? IsFlagged { get { return _isFlagged; } set { if (_isFlagged != value) { SendPropertyChanging(); _isFlagged = value; SendPropertyChanged("IsFlagged"); } } }
		public bool IsPinned { get { return _isPinned; } set { if (_isPinned != value) { SendPropertyChanging(); _isPinned = value; SendPropertyChanged("IsPinned"); } } }
		public string TypeName { get { return _typeName; } set { if (_typeName != value) { SendPropertyChanging(); _typeName = value; SendPropertyChanged("TypeName"); } } }
	}

	/// <summary>A row of FileSys.FileCustomWebUrlHandler, as FileListVShellView, FileListQueryHost and FileEntry6 read it.
	/// The UI layer reads it as a RecordBase (its pin, hidden and commit marks), so it is a TableRecord that maps
	/// the table's columns itself rather than a WebUrlHandler (whose FileHandlerBase keeps it off RecordBase).</summary>
	[Table(Name="FileSys.[FileCustomWebUrlHandler]")]
	public class FileRecord10 : TableRecord
	{
		private string _ApplicationId;
		private string _FileId;
		private double? _AssocWeight;
		private string _CmdLineParameters;
		private bool? _RunAsAdmin;

		protected void SendPropertyChanging() { RaisePropertyChanging(); }
		protected void SendPropertyChanged(string propertyName) { RaisePropertyChanged(propertyName); }

		[Column(Name="[ApplicationID]", Storage="_ApplicationId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public virtual string ApplicationId { get { return _ApplicationId; } set { SetValue(ref _ApplicationId, value, "ApplicationId"); } }
		[Column(Name="[FileID]", Storage="_FileId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public virtual string FileId { get { return _FileId; } set { SetValue(ref _FileId, value, "FileId"); } }
		[Column(Name="[AssocWeight]", Storage="_AssocWeight", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public virtual double? AssocWeight { get { return _AssocWeight; } set { SetValue(ref _AssocWeight, value, "AssocWeight"); } }
		[Column(Name="[CmdLineParameters]", Storage="_CmdLineParameters", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public virtual string CmdLineParameters { get { return _CmdLineParameters; } set { SetValue(ref _CmdLineParameters, value, "CmdLineParameters"); } }
		[Column(Name="[RunAsAdmin]", Storage="_RunAsAdmin", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public virtual bool? RunAsAdmin { get { return _RunAsAdmin; } set { SetValue(ref _RunAsAdmin, value, "RunAsAdmin"); } }

		/// <summary>The row's key, as WebUrlHandler's: its application and file ids.</summary>
		public override string EntityKey { get { return this.ApplicationId + ":" + this.FileId; } }

		private bool? _isFlagged;

		public string Name2 { get { return ApplicationId; } set { if (ApplicationId != value) { ApplicationId = value; SendPropertyChanged("Name2"); } } }
		public string Label { get { return FileId; } set { if (FileId != value) { FileId = value; SendPropertyChanged("Label"); } } }
		public double? Size { get { return AssocWeight; } set { if (AssocWeight != value) { AssocWeight = value; SendPropertyChanged("Size"); } } }
		public string Path2 { get { return CmdLineParameters; } set { if (CmdLineParameters != value) { CmdLineParameters = value; SendPropertyChanged("Path2"); } } }
		public bool? IsSelected { get { return RunAsAdmin; } set { if (RunAsAdmin != value) { RunAsAdmin = value; SendPropertyChanged("IsSelected"); } } }
		public string __189434894 { get { return ApplicationId; } set { if (ApplicationId != value) { ApplicationId = value; SendPropertyChanged("__189434894"); } } }
		public string __390303800 { get { return FileId; } set { if (FileId != value) { FileId = value; SendPropertyChanged("__390303800"); } } }
		public double? __1486825202 { get { return AssocWeight; } set { if (AssocWeight != value) { AssocWeight = value; SendPropertyChanged("__1486825202"); } } }
		public string __433524127 { get { return CmdLineParameters; } set { if (CmdLineParameters != value) { CmdLineParameters = value; SendPropertyChanged("__433524127"); } } }
		public bool? _889596124 { get { return RunAsAdmin; } set { if (RunAsAdmin != value) { RunAsAdmin = value; SendPropertyChanged("_889596124"); } } }
		public string ApplicationID { get { return ApplicationId; } set { if (ApplicationId != value) { ApplicationId = value; SendPropertyChanged("ApplicationID"); } } }
		public string FileID { get { return FileId; } set { if (FileId != value) { FileId = value; SendPropertyChanged("FileID"); } } }
		public bool? IsFlagged { get { return _isFlagged; } set { if (_isFlagged != value) { SendPropertyChanging(); _isFlagged = value; SendPropertyChanged("IsFlagged"); } } }
	}

	/// <summary>A row of FileSys.FileLibraryHandler, as ChainHost, FileLibraryViewModel, FileEntry3 and EntryWrapper read it.</summary>
	[Table(Name="FileSys.[FileLibraryHandler]")]
	public partial class FileRecord11 : FileLibraryHandler2
	{
		[Column(Name="[ApplicationID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ApplicationID { get { return base.ApplicationID; } set { base.ApplicationID = value; } }
		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId { get { return base.FileId; } set { base.FileId = value; } }
		[Column(Name="[AssocWeight]", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override double? AssocWeight { get { return base.AssocWeight; } set { base.AssocWeight = value; } }
		[Column(Name="[CmdLineParameters]", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string CmdLineParameters { get { return base.CmdLineParameters; } set { base.CmdLineParameters = value; } }
		[Column(Name="[RunAsAdmin]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? RunAsAdmin { get { return base.RunAsAdmin; } set { base.RunAsAdmin = value; } }

		private bool _isTemplateItem;
		private bool _isPinned;

		public string Name2 { get { return ApplicationID; } set { if (ApplicationID != value) { ApplicationID = value; SendPropertyChanged("Name2"); } } }
		public string Label { get { return FileId; } set { if (FileId != value) { FileId = value; SendPropertyChanged("Label"); } } }
		public double? Size { get { return AssocWeight; } set { if (AssocWeight != value) { AssocWeight = value; SendPropertyChanged("Size"); } } }
		public string Path2 { get { return CmdLineParameters; } set { if (CmdLineParameters != value) { CmdLineParameters = value; SendPropertyChanged("Path2"); } } }
		public bool? IsSelected { get { return RunAsAdmin; } set { if (RunAsAdmin != value) { RunAsAdmin = value; SendPropertyChanged("IsSelected"); } } }
		public string __189434894 { get { return ApplicationID; } set { if (ApplicationID != value) { ApplicationID = value; SendPropertyChanged("__189434894"); } } }
		public string __390303800 { get { return FileId; } set { if (FileId != value) { FileId = value; SendPropertyChanged("__390303800"); } } }
		public double? __1486825202 { get { return AssocWeight; } set { if (AssocWeight != value) { AssocWeight = value; SendPropertyChanged("__1486825202"); } } }
		public string __433524127 { get { return CmdLineParameters; } set { if (CmdLineParameters != value) { CmdLineParameters = value; SendPropertyChanged("__433524127"); } } }
		public bool? _889596124 { get { return RunAsAdmin; } set { if (RunAsAdmin != value) { RunAsAdmin = value; SendPropertyChanged("_889596124"); } } }
		public string ApplicationId { get { return ApplicationID; } set { if (ApplicationID != value) { ApplicationID = value; SendPropertyChanged("ApplicationId"); } } }
		public bool? Flag { get { return RunAsAdmin; } set { if (RunAsAdmin != value) { RunAsAdmin = value; SendPropertyChanged("Flag"); } } }
		public double? NumericKey { get { return AssocWeight; } set { if (AssocWeight != value) { AssocWeight = value; SendPropertyChanged("NumericKey"); } } }
		public double? TertiaryKey { get { return AssocWeight; } set { if (AssocWeight != value) { AssocWeight = value; SendPropertyChanged("TertiaryKey"); } } }
		public bool IsTemplateItem { get { return _isTemplateItem; } set { if (_isTemplateItem != value) { SendPropertyChanging(); _isTemplateItem = value; SendPropertyChanged("IsTemplateItem"); } } }
		public bool IsPinned { get { return _isPinned; } set { if (_isPinned != value) { SendPropertyChanging(); _isPinned = value; SendPropertyChanged("IsPinned"); } } }
	}

	/// <summary>A row of FileSys.FileExecutableHandler, as FileSystemDataView, FileEntryModel and CriteriaMatchers read it.</summary>
	[Table(Name="FileSys.[FileExecutableHandler]")]
	public partial class FileRecord16 : FileExecutableHandler
	{
		[Column(Name="[ApplicationID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ApplicationId { get { return base.ApplicationId; } set { base.ApplicationId = value; } }
		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId { get { return base.FileId; } set { base.FileId = value; } }
		[Column(Name="[AssocWeight]", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override double? AssocWeight { get { return base.AssocWeight; } set { base.AssocWeight = value; } }
		[Column(Name="[CmdLineParameters]", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string CmdLineParameters { get { return base.CmdLineParameters; } set { base.CmdLineParameters = value; } }
		[Column(Name="[RunAsAdmin]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? RunAsAdmin { get { return base.RunAsAdmin; } set { base.RunAsAdmin = value; } }

		public string Name2 { get { return ApplicationId; } set { if (ApplicationId != value) { ApplicationId = value; SendPropertyChanged("Name2"); } } }
		public string Label { get { return FileId; } set { if (FileId != value) { FileId = value; SendPropertyChanged("Label"); } } }
		public double? Size { get { return AssocWeight; } set { if (AssocWeight != value) { AssocWeight = value; SendPropertyChanged("Size"); } } }
		public string Path2 { get { return CmdLineParameters; } set { if (CmdLineParameters != value) { CmdLineParameters = value; SendPropertyChanged("Path2"); } } }
		public bool? IsSelected { get { return RunAsAdmin; } set { if (RunAsAdmin != value) { RunAsAdmin = value; SendPropertyChanged("IsSelected"); } } }
		public string __189434894 { get { return ApplicationId; } set { if (ApplicationId != value) { ApplicationId = value; SendPropertyChanged("__189434894"); } } }
		public string __390303800 { get { return FileId; } set { if (FileId != value) { FileId = value; SendPropertyChanged("__390303800"); } } }
		public double? __1486825202 { get { return AssocWeight; } set { if (AssocWeight != value) { AssocWeight = value; SendPropertyChanged("__1486825202"); } } }
		public string __433524127 { get { return CmdLineParameters; } set { if (CmdLineParameters != value) { CmdLineParameters = value; SendPropertyChanged("__433524127"); } } }
		public bool? _889596124 { get { return RunAsAdmin; } set { if (RunAsAdmin != value) { RunAsAdmin = value; SendPropertyChanged("_889596124"); } } }
	}

	/// <summary>A row of FileSys.FileCustomVideoHandler, as FileSystemQuery, FileSearchQueries and FileItem2 read it.</summary>
	[Table(Name="FileSys.[FileCustomVideoHandler]")]
	public partial class FileRecord28 : AppEntry
	{
		[Column(Name="[ApplicationID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ApplicationId { get { return base.ApplicationId; } set { base.ApplicationId = value; } }
		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId { get { return base.FileId; } set { base.FileId = value; } }
		[Column(Name="[AssocWeight]", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override double? AssocWeight { get { return base.AssocWeight; } set { base.AssocWeight = value; } }
		[Column(Name="[CmdLineParameters]", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string CmdLineParameters { get { return base.CmdLineParameters; } set { base.CmdLineParameters = value; } }
		[Column(Name="[RunAsAdmin]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? RunAsAdmin { get { return base.RunAsAdmin; } set { base.RunAsAdmin = value; } }

		private bool _isPinned;

		public string Name2 { get { return ApplicationId; } set { if (ApplicationId != value) { ApplicationId = value; SendPropertyChanged("Name2"); } } }
		public string Label { get { return FileId; } set { if (FileId != value) { FileId = value; SendPropertyChanged("Label"); } } }
		public double? Size { get { return AssocWeight; } set { if (AssocWeight != value) { AssocWeight = value; SendPropertyChanged("Size"); } } }
		public string Path2 { get { return CmdLineParameters; } set { if (CmdLineParameters != value) { CmdLineParameters = value; SendPropertyChanged("Path2"); } } }
		public bool? IsSelected { get { return RunAsAdmin; } set { if (RunAsAdmin != value) { RunAsAdmin = value; SendPropertyChanged("IsSelected"); } } }
		public string __189434894 { get { return ApplicationId; } set { if (ApplicationId != value) { ApplicationId = value; SendPropertyChanged("__189434894"); } } }
		public string __390303800 { get { return FileId; } set { if (FileId != value) { FileId = value; SendPropertyChanged("__390303800"); } } }
		public double? __1486825202 { get { return AssocWeight; } set { if (AssocWeight != value) { AssocWeight = value; SendPropertyChanged("__1486825202"); } } }
		public string __433524127 { get { return CmdLineParameters; } set { if (CmdLineParameters != value) { CmdLineParameters = value; SendPropertyChanged("__433524127"); } } }
		public bool? _889596124 { get { return RunAsAdmin; } set { if (RunAsAdmin != value) { RunAsAdmin = value; SendPropertyChanged("_889596124"); } } }
		public bool IsPinned { get { return _isPinned; } set { if (_isPinned != value) { SendPropertyChanging(); _isPinned = value; SendPropertyChanged("IsPinned"); } } }
		// The handling application (the row's ApplicationID), under the two names its views use.
		public FileRecord8 FileHandler { get { return Application as FileRecord8; } set { Application = value; } }
		public FileRecord8 FileNodeValue { get { return Application as FileRecord8; } set { Application = value; } }
	}

	/// <summary>A row of FileSys.FileCustomDataHandler (FileRecordViewModel, ListItem2, BackupPageView). Its two views
	/// name AssocWeight, CmdLineParameters and RunAsAdmin Scale, Label and IsChecked, and Weight, Note and Flag.</summary>
	[Table(Name="FileSys.[FileCustomDataHandler]")]
	public partial class FileRecordSource : FileCustomDataHandler
	{
		[Column(Name="[ApplicationID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ApplicationId { get { return base.ApplicationId; } set { base.ApplicationId = value; } }
		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId { get { return base.FileId; } set { base.FileId = value; } }
		[Column(Name="[AssocWeight]", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override double? AssocWeight { get { return base.AssocWeight; } set { base.AssocWeight = value; } }
		[Column(Name="[CmdLineParameters]", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string CmdLineParameters { get { return base.CmdLineParameters; } set { base.CmdLineParameters = value; } }
		[Column(Name="[RunAsAdmin]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? RunAsAdmin { get { return base.RunAsAdmin; } set { base.RunAsAdmin = value; } }

		public double? Scale { get { return AssocWeight; } set { if (AssocWeight != value) { AssocWeight = value; OnPropertyChanged("Scale"); } } }
		public string Label { get { return CmdLineParameters; } set { if (CmdLineParameters != value) { CmdLineParameters = value; OnPropertyChanged("Label"); } } }
		public bool? IsChecked { get { return RunAsAdmin; } set { if (RunAsAdmin != value) { RunAsAdmin = value; OnPropertyChanged("IsChecked"); } } }
		public double? Weight { get { return AssocWeight; } set { if (AssocWeight != value) { AssocWeight = value; OnPropertyChanged("Weight"); } } }
		public string Note { get { return CmdLineParameters; } set { if (CmdLineParameters != value) { CmdLineParameters = value; OnPropertyChanged("Note"); } } }
		public bool? Flag { get { return RunAsAdmin; } set { if (RunAsAdmin != value) { RunAsAdmin = value; OnPropertyChanged("Flag"); } } }
	}

	/// <summary>The FileCustomDataHandler row as FileListPanel, PagedFileView and the hub load and list it; its Id is the
	/// row's key ("ApplicationId:FileId").</summary>
	[Table(Name="FileSys.[FileCustomDataHandler]")]
	public partial class FileRecord24 : FileRecordSource
	{
		[Column(Name="[ApplicationID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ApplicationId { get { return base.ApplicationId; } set { base.ApplicationId = value; } }
		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId { get { return base.FileId; } set { base.FileId = value; } }
		[Column(Name="[AssocWeight]", DbType="Float NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override double? AssocWeight { get { return base.AssocWeight; } set { base.AssocWeight = value; } }
		[Column(Name="[CmdLineParameters]", DbType="NVarChar(250) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string CmdLineParameters { get { return base.CmdLineParameters; } set { base.CmdLineParameters = value; } }
		[Column(Name="[RunAsAdmin]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool? RunAsAdmin { get { return base.RunAsAdmin; } set { base.RunAsAdmin = value; } }

		public string Id { get { return EntityKey; } }
	}

	/// <summary>A row of FileSys.DataProcApplication (FileItem13, FileChangeWrapper, FileListPanel): the application with
	/// its seven handler sets, under both names its views give them, and their load flags.</summary>
	[Table(Name="FileSys.[DataProcApplication]")]
	public partial class FileRecord8 : DataProcApplication
	{
		[Column(Name="[ApplID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ApplId { get { return base.ApplId; } set { base.ApplId = value; } }
		[Column(Name="[ApplPath]", DbType="NVarChar(250) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string ApplPath { get { return base.ApplPath; } set { base.ApplPath = value; } }
		[Column(Name="[DataAppName]", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string DataAppName { get { return base.DataAppName; } set { base.DataAppName = value; } }
		[Column(Name="[FileExtSet]", DbType="NVarChar(100) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string FileExtSet { get { return base.FileExtSet; } set { base.FileExtSet = value; } }
		[Column(Name="[AppEdition]", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AppEdition { get { return base.AppEdition; } set { base.AppEdition = value; } }
		[Column(Name="[AppVersion]", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AppVersion { get { return base.AppVersion; } set { base.AppVersion = value; } }

		private ChangeKind _kind;
		private bool _hidden;
		private bool _hasCustomTitle;
		private bool _isDescriptionLoaded;

		public string Id { get { return ApplId; } set { if (ApplId != value) { ApplId = value; SendPropertyChanged("Id"); } } }
		public ChangeKind Kind { get { return _kind; } set { if (_kind != value) { SendPropertyChanging(); _kind = value; SendPropertyChanged("Kind"); } } }
		public bool Hidden { get { return _hidden; } set { if (_hidden != value) { SendPropertyChanging(); _hidden = value; SendPropertyChanged("Hidden"); } } }
		public bool HasCustomTitle { get { return _hasCustomTitle; } set { if (_hasCustomTitle != value) { SendPropertyChanging(); _hasCustomTitle = value; SendPropertyChanged("HasCustomTitle"); } } }
		public bool IsDescriptionLoaded { get { return _isDescriptionLoaded; } set { if (_isDescriptionLoaded != value) { SendPropertyChanging(); _isDescriptionLoaded = value; SendPropertyChanged("IsDescriptionLoaded"); } } }
		public EntitySet<FileCustomDataHandler> FileCustomDataHandlers { get { return Inputs; } set { Inputs = value; } }
		public EntitySet<FileCustomDataHandler> DataHandlers { get { return Inputs; } set { Inputs = value; } }
		public EntitySet<FileExecutableHandler> ExecutableHandlers { get { return Schedules; } set { Schedules = value; } }
		public bool AudioHandlersLoaded { get { return StepsLoaded; } set { StepsLoaded = value; } }
		public bool DataHandlersLoaded { get { return InputsLoaded; } set { InputsLoaded = value; } }
		public bool ImageHandlersLoaded { get { return OutputsLoaded; } set { OutputsLoaded = value; } }
		public bool VideoHandlersLoaded { get { return LogsLoaded; } set { LogsLoaded = value; } }
		public bool WebUrlHandlersLoaded { get { return RulesLoaded; } set { RulesLoaded = value; } }
		public bool ExecutableHandlersLoaded { get { return SchedulesLoaded; } set { SchedulesLoaded = value; } }
		public bool LibraryHandlersLoaded { get { return TasksLoaded; } set { TasksLoaded = value; } }
	}
}
