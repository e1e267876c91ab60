// Joins: the UI layer's (005) names for records that 006 holds under another name. Each derives from the
// 006 class of the same table and adds, under the names the UI layer's filters give the table's columns, the
// members its callers read that the class lacks.
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;

	/// <summary>
	/// A catalogued file (FileSys.FileNode) as the file filters query it: FileNode under the property names
	/// the filters give its columns (each the FileNode field whose data member is that column), with the related
	/// sets its item view loads and their load flags (Links is the FileLink set FileNode holds, Backups the nodes
	/// of its LinkedNodes, as the item view's Backups relation lists file nodes) and its current page. The image
	/// kinds derive from it (FileImage2, so the exif record FileEntry15), so the file filter's fields, which the
	/// image filters offer and which name their members on AccessKeyEntry, apply to the records the image lists list.
	/// </summary>
	[Table(Name="FileSys.[FileNode]")]
	public partial class AccessKeyEntry : FileNode
	{
		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public new string __390303800
		{
			get { return this.FileName; }
			set { this.FileName = value; }
		}

		[Column(Name="[NameOfFile]", DbType="NVarChar(120) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public new string __1325259344
		{
			get { return this.FileType; }
			set { this.FileType = value; }
		}

		[Column(Name="[FileSize]", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new long __446967716
		{
			get { return this.FileSize; }
			set { this.FileSize = value; }
		}

		[Column(Name="[FileExt]", DbType="NVarChar(20) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new string __1301504490
		{
			get { return this.FileOwner; }
			set { this.FileOwner = value; }
		}

		[Column(Name="[HasBackup]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<bool> _1216886533
		{
			get { return this.IsHidden; }
			set { this.IsHidden = value; }
		}

		[Column(Name="[IsUptodate]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<bool> __945901087
		{
			get { return this.IsArchived; }
			set { this.IsArchived = value; }
		}

		[Column(Name="[MimeType]", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new string _1826570197
		{
			get { return this.Comment; }
			set { this.Comment = value; }
		}

		[Column(Name="[CreateTime]", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<DateTime> __1124629653
		{
			get { return this.CreatedDate; }
			set { this.CreatedDate = value; }
		}

		[Column(Name="[IsDirectory]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<bool> __1539410377
		{
			get { return this.IsSystem; }
			set { this.IsSystem = value; }
		}

		[Column(Name="[FileExists]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new bool _1278711427
		{
			get { return this.IsFavorite; }
			set { this.IsFavorite = value; }
		}

		[Column(Name="[IsReadOnly]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override bool IsReadOnly
		{
			get { return base.IsReadOnly; }
			set { base.IsReadOnly = value; }
		}

		[Column(Name="[VisitPriority]", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new int __1911286021
		{
			get { return this.Priority; }
			set { this.Priority = value; }
		}

		[Column(Name="[IsArchive]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<bool> __834638788
		{
			get { return this.IsShared; }
			set { this.IsShared = value; }
		}

		[Column(Name="[IsCompressed]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<bool> __1149270320
		{
			get { return this.IsLocked; }
			set { this.IsLocked = value; }
		}

		[Column(Name="[IsDevice]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<bool> _1906627346
		{
			get { return this.IsPinned; }
			set { this.IsPinned = value; }
		}

		[Column(Name="[IsEncrypted]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<bool> __1455719150
		{
			get { return this.IsIndexed; }
			set { this.IsIndexed = value; }
		}

		[Column(Name="[IsHidden]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<bool> _226531243
		{
			get { return this.IsEncrypted; }
			set { this.IsEncrypted = value; }
		}

		[Column(Name="[IsNormal]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<bool> __1947635438
		{
			get { return this.IsCompressed; }
			set { this.IsCompressed = value; }
		}

		[Column(Name="[IsNotContentIndexed]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<bool> __208263238
		{
			get { return this.IsSynced; }
			set { this.IsSynced = value; }
		}

		[Column(Name="[IsOffline]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<bool> _575200213
		{
			get { return this.IsBackedUp; }
			set { this.IsBackedUp = value; }
		}

		[Column(Name="[IsReparsePoint]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<bool> _685334087
		{
			get { return this.IsVerified; }
			set { this.IsVerified = value; }
		}

		[Column(Name="[IsSparseFile]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<bool> _258222084
		{
			get { return this.IsTrashed; }
			set { this.IsTrashed = value; }
		}

		[Column(Name="[IsSystem]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<bool> _1349288798
		{
			get { return this.IsExported; }
			set { this.IsExported = value; }
		}

		[Column(Name="[IsTemporary]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<bool> _1614066864
		{
			get { return this.IsImported; }
			set { this.IsImported = value; }
		}

		[Column(Name="[LastAccess]", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<DateTime> __2089201813
		{
			get { return this.ModifiedDate; }
			set { this.ModifiedDate = value; }
		}

		[Column(Name="[LastStay]", DbType="BigInt NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<long> __1918805074
		{
			get { return this.Revision; }
			set { this.Revision = value; }
		}

		[Column(Name="[LastVisit]", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<DateTime> _380215588
		{
			get { return this.AccessedDate; }
			set { this.AccessedDate = value; }
		}

		[Column(Name="[LastWrite]", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public new Nullable<DateTime> _1879829469
		{
			get { return this.ExpiryDate; }
			set { this.ExpiryDate = value; }
		}

		private EntitySet<EntryChangeArgs> fileIds;
		public EntitySet<EntryChangeArgs> FileIds
		{
			get
			{
				if (this.fileIds == null)
				{
					this.fileIds = new EntitySet<EntryChangeArgs>();
				}
				return this.fileIds;
			}
			set
			{
				if (this.fileIds != value)
				{
					this.RaisePropertyChanging();
					this.fileIds = value;
					this.RaisePropertyChanged("FileIds");
				}
			}
		}

		private bool fileIdsLoaded;
		public bool FileIdsLoaded
		{
			get { return this.fileIdsLoaded; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.fileIdsLoaded, value))
				{
					this.RaisePropertyChanging();
					this.fileIdsLoaded = value;
					this.RaisePropertyChanged("FileIdsLoaded");
				}
			}
		}

		public bool IsFileIdsLoaded
		{
			get { return this.FileIdsLoaded; }
			set { this.FileIdsLoaded = value; }
		}

		public System.Collections.Generic.List<FileNode> Backups
		{
			get { return this.LinkedNodes; }
			set { this.LinkedNodes = value; }
		}

		private bool backupsStale;
		public bool BackupsStale
		{
			get { return this.backupsStale; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.backupsStale, value))
				{
					this.RaisePropertyChanging();
					this.backupsStale = value;
					this.RaisePropertyChanged("BackupsStale");
				}
			}
		}

		public bool IsBackupsChanged
		{
			get { return this.BackupsStale; }
			set { this.BackupsStale = value; }
		}

		private EntitySet<EntryChangeArgs> pages;
		public EntitySet<EntryChangeArgs> Pages
		{
			get
			{
				if (this.pages == null)
				{
					this.pages = new EntitySet<EntryChangeArgs>();
				}
				return this.pages;
			}
			set
			{
				if (this.pages != value)
				{
					this.RaisePropertyChanging();
					this.pages = value;
					this.RaisePropertyChanged("Pages");
				}
			}
		}

		private bool pagesLoaded;
		public bool PagesLoaded
		{
			get { return this.pagesLoaded; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.pagesLoaded, value))
				{
					this.RaisePropertyChanging();
					this.pagesLoaded = value;
					this.RaisePropertyChanged("PagesLoaded");
				}
			}
		}

		public bool IsPagesLoaded
		{
			get { return this.PagesLoaded; }
			set { this.PagesLoaded = value; }
		}

		public EntitySet<FileLink> Links
		{
			get { return this.Tags; }
			set { this.Tags = value; }
		}

		private bool linksLoaded;
		public bool LinksLoaded
		{
			get { return this.linksLoaded; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.linksLoaded, value))
				{
					this.RaisePropertyChanging();
					this.linksLoaded = value;
					this.RaisePropertyChanged("LinksLoaded");
				}
			}
		}

		public bool IsLinksLoaded
		{
			get { return this.LinksLoaded; }
			set { this.LinksLoaded = value; }
		}

		private EntitySet<DataSource> entries;
		public EntitySet<DataSource> Entries
		{
			get
			{
				if (this.entries == null)
				{
					this.entries = new EntitySet<DataSource>();
				}
				return this.entries;
			}
			set
			{
				if (this.entries != value)
				{
					this.RaisePropertyChanging();
					this.entries = value;
					this.RaisePropertyChanged("Entries");
				}
			}
		}

		private bool entriesStale;
		public bool EntriesStale
		{
			get { return this.entriesStale; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.entriesStale, value))
				{
					this.RaisePropertyChanging();
					this.entriesStale = value;
					this.RaisePropertyChanged("EntriesStale");
				}
			}
		}

		public bool IsEntriesChanged
		{
			get { return this.EntriesStale; }
			set { this.EntriesStale = value; }
		}

		private EntitySet<FileNode2> dataStreams;
		public EntitySet<FileNode2> DataStreams
		{
			get
			{
				if (this.dataStreams == null)
				{
					this.dataStreams = new EntitySet<FileNode2>();
				}
				return this.dataStreams;
			}
			set
			{
				if (this.dataStreams != value)
				{
					this.RaisePropertyChanging();
					this.dataStreams = value;
					this.RaisePropertyChanged("DataStreams");
				}
			}
		}

		private bool dataStreamsLoaded;
		public bool DataStreamsLoaded
		{
			get { return this.dataStreamsLoaded; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.dataStreamsLoaded, value))
				{
					this.RaisePropertyChanging();
					this.dataStreamsLoaded = value;
					this.RaisePropertyChanged("DataStreamsLoaded");
				}
			}
		}

		public bool IsDataStreamsLoaded
		{
			get { return this.DataStreamsLoaded; }
			set { this.DataStreamsLoaded = value; }
		}

		private EntitySet<CredentialEntry> notes;
		public EntitySet<CredentialEntry> Notes
		{
			get
			{
				if (this.notes == null)
				{
					this.notes = new EntitySet<CredentialEntry>();
				}
				return this.notes;
			}
			set
			{
				if (this.notes != value)
				{
					this.RaisePropertyChanging();
					this.notes = value;
					this.RaisePropertyChanged("Notes");
				}
			}
		}

		private bool notesLoaded;
		public bool NotesLoaded
		{
			get { return this.notesLoaded; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.notesLoaded, value))
				{
					this.RaisePropertyChanging();
					this.notesLoaded = value;
					this.RaisePropertyChanged("NotesLoaded");
				}
			}
		}

		public bool IsNotesLoaded
		{
			get { return this.NotesLoaded; }
			set { this.NotesLoaded = value; }
		}

		private EntitySet<ApplicationRecordAlt> applications;
		public EntitySet<ApplicationRecordAlt> Applications
		{
			get
			{
				if (this.applications == null)
				{
					this.applications = new EntitySet<ApplicationRecordAlt>();
				}
				return this.applications;
			}
			set
			{
				if (this.applications != value)
				{
					this.RaisePropertyChanging();
					this.applications = value;
					this.RaisePropertyChanged("Applications");
				}
			}
		}

		private bool applicationsLoaded;
		public bool ApplicationsLoaded
		{
			get { return this.applicationsLoaded; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.applicationsLoaded, value))
				{
					this.RaisePropertyChanging();
					this.applicationsLoaded = value;
					this.RaisePropertyChanged("ApplicationsLoaded");
				}
			}
		}

		public bool IsApplicationsLoaded
		{
			get { return this.ApplicationsLoaded; }
			set { this.ApplicationsLoaded = value; }
		}

		private EntitySet<FileEntry18> browseables;
		public EntitySet<FileEntry18> Browseables
		{
			get
			{
				if (this.browseables == null)
				{
					this.browseables = new EntitySet<FileEntry18>();
				}
				return this.browseables;
			}
			set
			{
				if (this.browseables != value)
				{
					this.RaisePropertyChanging();
					this.browseables = value;
					this.RaisePropertyChanged("Browseables");
				}
			}
		}

		private bool browseablesLoaded;
		public bool BrowseablesLoaded
		{
			get { return this.browseablesLoaded; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.browseablesLoaded, value))
				{
					this.RaisePropertyChanging();
					this.browseablesLoaded = value;
					this.RaisePropertyChanged("BrowseablesLoaded");
				}
			}
		}

		public bool IsBrowseablesLoaded
		{
			get { return this.BrowseablesLoaded; }
			set { this.BrowseablesLoaded = value; }
		}

		private EntitySet<FileEntry8> images;
		public EntitySet<FileEntry8> Images
		{
			get
			{
				if (this.images == null)
				{
					this.images = new EntitySet<FileEntry8>();
				}
				return this.images;
			}
			set
			{
				if (this.images != value)
				{
					this.RaisePropertyChanging();
					this.images = value;
					this.RaisePropertyChanged("Images");
				}
			}
		}

		private bool imagesLoaded;
		public bool ImagesLoaded
		{
			get { return this.imagesLoaded; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.imagesLoaded, value))
				{
					this.RaisePropertyChanging();
					this.imagesLoaded = value;
					this.RaisePropertyChanged("ImagesLoaded");
				}
			}
		}

		public bool IsImagesLoaded
		{
			get { return this.ImagesLoaded; }
			set { this.ImagesLoaded = value; }
		}

		private EntitySet<DataRecord4> mediaStreams;
		public EntitySet<DataRecord4> MediaStreams
		{
			get
			{
				if (this.mediaStreams == null)
				{
					this.mediaStreams = new EntitySet<DataRecord4>();
				}
				return this.mediaStreams;
			}
			set
			{
				if (this.mediaStreams != value)
				{
					this.RaisePropertyChanging();
					this.mediaStreams = value;
					this.RaisePropertyChanged("MediaStreams");
				}
			}
		}

		private bool mediaStreamsLoaded;
		public bool MediaStreamsLoaded
		{
			get { return this.mediaStreamsLoaded; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.mediaStreamsLoaded, value))
				{
					this.RaisePropertyChanging();
					this.mediaStreamsLoaded = value;
					this.RaisePropertyChanged("MediaStreamsLoaded");
				}
			}
		}

		public bool IsMediaStreamsLoaded
		{
			get { return this.MediaStreamsLoaded; }
			set { this.MediaStreamsLoaded = value; }
		}

		private EntitySet<FileEntry6> histories;
		public EntitySet<FileEntry6> Histories
		{
			get
			{
				if (this.histories == null)
				{
					this.histories = new EntitySet<FileEntry6>();
				}
				return this.histories;
			}
			set
			{
				if (this.histories != value)
				{
					this.RaisePropertyChanging();
					this.histories = value;
					this.RaisePropertyChanged("Histories");
				}
			}
		}

		private bool historiesLoaded;
		public bool HistoriesLoaded
		{
			get { return this.historiesLoaded; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.historiesLoaded, value))
				{
					this.RaisePropertyChanging();
					this.historiesLoaded = value;
					this.RaisePropertyChanged("HistoriesLoaded");
				}
			}
		}

		public bool IsHistoriesLoaded
		{
			get { return this.HistoriesLoaded; }
			set { this.HistoriesLoaded = value; }
		}

		private ActiveRecord currentPage;
		public ActiveRecord CurrentPage
		{
			get { return this.currentPage; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<ActiveRecord>.Default.Equals(this.currentPage, value))
				{
					this.RaisePropertyChanging();
					this.currentPage = value;
					this.RaisePropertyChanged("CurrentPage");
				}
			}
		}
	}

	/// <summary>
	/// An audio stream file (FileSys.FileAudioStream) as the audio lists sort and filter it: FileAudioStream2
	/// (through FileEntry12, the audio stream with custom handlers, which the lists cast to it) under the
	/// property names the filters give its columns (each the field whose data member is that column), and the
	/// date, flag and artwork the lists show.
	/// </summary>
	[Table(Name="FileSys.[FileAudioStream]")]
	public partial class AudioRecord : FileEntry12
	{
		[Column(Name="[FileID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public new string __390303800
		{
			get { return this.FileName; }
			set { this.FileName = value; }
		}

		[Column(Name="[AudioTitle]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __2101080005
		{
			get { return this.AudioTitle; }
			set { this.AudioTitle = value; }
		}

		[Column(Name="[AudioAlbum]", DbType="NVarChar(80) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __41956771
		{
			get { return this.AudioAlbum; }
			set { this.AudioAlbum = value; }
		}

		[Column(Name="[AudioGenre]", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __733666463
		{
			get { return this.AudioGenre; }
			set { this.AudioGenre = value; }
		}

		[Column(Name="[AudioAuthor]", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string _588733331
		{
			get { return this.AudioAuthor; }
			set { this.AudioAuthor = value; }
		}

		[Column(Name="[AudioLength]", DbType="Time NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<TimeSpan> __1564892966
		{
			get { return this.AudioLength; }
			set { this.AudioLength = value; }
		}

		[Column(Name="[AduioTrackNumber]", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<int> _1405470689
		{
			get { return this.TrackNumber; }
			set { this.TrackNumber = value; }
		}

		[Column(Name="[AudioAlbumAuthor]", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __1968144817
		{
			get { return this.AudioAlbumAuthor; }
			set { this.AudioAlbumAuthor = value; }
		}

		[Column(Name="[AudioBitRate]", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<int> __2001715417
		{
			get { return this.AudioBitRate; }
			set { this.AudioBitRate = value; }
		}

		[Column(Name="[AudioYear]", DbType="NVarChar(20) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string _1879619971
		{
			get { return this.AudioYear; }
			set { this.AudioYear = value; }
		}

		public Nullable<int> AduioTrackNumber
		{
			get { return this.TrackNumber; }
			set { this.TrackNumber = value; }
		}

		private Binary __2101075771Value;
		public Binary __2101075771
		{
			get { return this.__2101075771Value; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<Binary>.Default.Equals(this.__2101075771Value, value))
				{
					this.RaisePropertyChanging();
					this.__2101075771Value = value;
					this.RaisePropertyChanged("__2101075771");
				}
			}
		}

		private bool _74344928Value;
		public bool _74344928
		{
			get { return this._74344928Value; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this._74344928Value, value))
				{
					this.RaisePropertyChanging();
					this._74344928Value = value;
					this.RaisePropertyChanged("_74344928");
				}
			}
		}

		private string date;
		public string Date
		{
			get { return this.date; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.date, value))
				{
					this.RaisePropertyChanging();
					this.date = value;
					this.RaisePropertyChanged("Date");
				}
			}
		}

		private Nullable<DateTime> secondDate;
		public Nullable<DateTime> SecondDate
		{
			get { return this.secondDate; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<Nullable<DateTime>>.Default.Equals(this.secondDate, value))
				{
					this.RaisePropertyChanging();
					this.secondDate = value;
					this.RaisePropertyChanged("SecondDate");
				}
			}
		}
	}

	/// <summary>
	/// A security system (Access.SecuritySystem) as its filter queries it: SecuritySystem2 under the property
	/// names the filter gives its columns.
	/// </summary>
	[Table(Name="Access.[SecuritySystem]")]
	public partial class SecuritySystemRecord : SecuritySystem2
	{
		[Column(Name="[SecSysID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string __2122194233
		{
			get { return this.SecSysId; }
			set { this.SecSysId = value; }
		}

		[Column(Name="[SecSysName]", DbType="NVarChar(80) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string __1540675700
		{
			get { return this.SecSysName; }
			set { this.SecSysName = value; }
		}
	}

	/// <summary>
	/// A global identity (Access.GlobalIdentity) as the global entity filter queries it: GlobalIdentity2 under
	/// the property names the filter gives its columns, with its account system.
	/// </summary>
	[Table(Name="Access.[GlobalIdentity]")]
	public partial class ColumnInfo : GlobalIdentity2
	{
		[Column(Name="[GlobalID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string __477368715
		{
			get { return this.GlobalId; }
			set { this.GlobalId = value; }
		}

		[Column(Name="[GlobalName]", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __1038509522
		{
			get { return this.GlobalName; }
			set { this.GlobalName = value; }
		}

		[Column(Name="[EntityGID]", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __420528092
		{
			get { return this.EntityGid; }
			set { this.EntityGid = value; }
		}

		[Column(Name="[EntityKeyID]", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<int> _812263735
		{
			get { return this.EntityKeyId; }
			set { this.EntityKeyId = value; }
		}

		private LinkItem __1933935310Value;
		public LinkItem __1933935310
		{
			get { return this.__1933935310Value; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<LinkItem>.Default.Equals(this.__1933935310Value, value))
				{
					this.RaisePropertyChanging();
					this.__1933935310Value = value;
					this.RaisePropertyChanged("__1933935310");
				}
			}
		}
	}

	/// <summary>
	/// The legacy form of ColumnInfo: a global identity with its account system as a ShareItem.
	/// </summary>
	[Table(Name="Access.[GlobalIdentity]")]
	public partial class GroupInfo : GlobalIdentity2
	{
		[Column(Name="[GlobalID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string __477368715
		{
			get { return this.GlobalId; }
			set { this.GlobalId = value; }
		}

		[Column(Name="[GlobalName]", DbType="NVarChar(100) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __1038509522
		{
			get { return this.GlobalName; }
			set { this.GlobalName = value; }
		}

		[Column(Name="[EntityGID]", DbType="UniqueIdentifier NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public string __420528092
		{
			get { return this.EntityGid; }
			set { this.EntityGid = value; }
		}

		[Column(Name="[EntityKeyID]", DbType="Int NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<int> _812263735
		{
			get { return this.EntityKeyId; }
			set { this.EntityKeyId = value; }
		}

		private ShareItem __1933935310Value;
		public ShareItem __1933935310
		{
			get { return this.__1933935310Value; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<ShareItem>.Default.Equals(this.__1933935310Value, value))
				{
					this.RaisePropertyChanging();
					this.__1933935310Value = value;
					this.RaisePropertyChanged("__1933935310");
				}
			}
		}
	}

	/// <summary>
	/// An access identity (Access.AccessIdentity) as the identity filters query it: AccessIdentity under the
	/// property names the filters give its columns, with its account system.
	/// </summary>
	[Table(Name="Access.[AccessIdentity]")]
	public partial class AccessIdentityRecordPrimary : AccessIdentity
	{
		[Column(Name="[IdentityID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string _518406885
		{
			get { return this.RecordKey; }
			set { this.RecordKey = value; }
		}

		[Column(Name="[AccessorName]", DbType="NVarChar(100) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string __1314460821
		{
			get { return this.RecordNote; }
			set { this.RecordNote = value; }
		}

		[Column(Name="[IsInAdminGroup]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public bool _1156154523
		{
			get { return this.IsEnabled; }
			set { this.IsEnabled = value; }
		}

		[Column(Name="[IsInAdminRole]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public bool _2097570124
		{
			get { return this.IsVisible; }
			set { this.IsVisible = value; }
		}

		[Column(Name="[IsAuthSuccess]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<bool> _1407646699
		{
			get { return this.IsPending; }
			set { this.IsPending = value; }
		}

		private LinkItem __1933935310Value;
		public LinkItem __1933935310
		{
			get { return this.__1933935310Value; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<LinkItem>.Default.Equals(this.__1933935310Value, value))
				{
					this.SendPropertyChanging();
					this.__1933935310Value = value;
					this.SendPropertyChanged("__1933935310");
				}
			}
		}
	}

	/// <summary>
	/// The legacy form of AccessIdentityRecordPrimary, with its account system as a ShareItem.
	/// </summary>
	[Table(Name="Access.[AccessIdentity]")]
	public partial class AccessIdentityRecordSecondary : AccessIdentity
	{
		[Column(Name="[IdentityID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string _518406885
		{
			get { return this.RecordKey; }
			set { this.RecordKey = value; }
		}

		[Column(Name="[AccessorName]", DbType="NVarChar(100) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string __1314460821
		{
			get { return this.RecordNote; }
			set { this.RecordNote = value; }
		}

		[Column(Name="[IsInAdminGroup]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public bool _1156154523
		{
			get { return this.IsEnabled; }
			set { this.IsEnabled = value; }
		}

		[Column(Name="[IsInAdminRole]", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public bool _2097570124
		{
			get { return this.IsVisible; }
			set { this.IsVisible = value; }
		}

		[Column(Name="[IsAuthSuccess]", DbType="Bit NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<bool> _1407646699
		{
			get { return this.IsPending; }
			set { this.IsPending = value; }
		}

		private ShareItem __1933935310Value;
		public ShareItem __1933935310
		{
			get { return this.__1933935310Value; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<ShareItem>.Default.Equals(this.__1933935310Value, value))
				{
					this.SendPropertyChanging();
					this.__1933935310Value = value;
					this.SendPropertyChanged("__1933935310");
				}
			}
		}
	}

	/// <summary>
	/// A file note (FileSys.FileNote) as the note filter queries it: FileNote2 under the property names the
	/// filter gives its columns, with its author.
	/// </summary>
	[Table(Name="FileSys.[FileNote]")]
	public partial class DataRecord6 : FolderEntry4
	{
		[Column(Name="[NoteID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string _73495553
		{
			get { return this.NoteId; }
			set { this.NoteId = value; }
		}

		[Column(Name="[CreateTime]", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public DateTime __1124629653
		{
			get { return this.CreateTime; }
			set { this.CreateTime = value; }
		}

		[Column(Name="[LastModified]", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<DateTime> __284759458
		{
			get { return this.LastModified; }
			set { this.LastModified = value; }
		}

		[Column(Name="[Title]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Title
		{
			get { return base.Title; }
			set { base.Title = value; }
		}

		private AccessIdentityRecordPrimary _679058750Value;
		public AccessIdentityRecordPrimary _679058750
		{
			get { return this._679058750Value; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<AccessIdentityRecordPrimary>.Default.Equals(this._679058750Value, value))
				{
					this.OnPropertyChanging();
					this._679058750Value = value;
					this.OnPropertyChanged("_679058750");
				}
			}
		}
	}

	/// <summary>
	/// The legacy form of DataRecord6, with its author as an AccessIdentityRecordSecondary.
	/// </summary>
	[Table(Name="FileSys.[FileNote]")]
	public partial class CredentialEntry : FolderEntry4
	{
		[Column(Name="[NoteID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string _73495553
		{
			get { return this.NoteId; }
			set { this.NoteId = value; }
		}

		[Column(Name="[CreateTime]", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public DateTime __1124629653
		{
			get { return this.CreateTime; }
			set { this.CreateTime = value; }
		}

		[Column(Name="[LastModified]", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public Nullable<DateTime> __284759458
		{
			get { return this.LastModified; }
			set { this.LastModified = value; }
		}

		[Column(Name="[Title]", DbType="NVarChar(150) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string Title
		{
			get { return base.Title; }
			set { base.Title = value; }
		}

		private AccessIdentityRecordSecondary _679058750Value;
		public AccessIdentityRecordSecondary _679058750
		{
			get { return this._679058750Value; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<AccessIdentityRecordSecondary>.Default.Equals(this._679058750Value, value))
				{
					this.OnPropertyChanging();
					this._679058750Value = value;
					this.OnPropertyChanged("_679058750");
				}
			}
		}
	}

	/// <summary>
	/// A data feed agent (FileSys.FileDataFeedAgent) as the agent filter queries it: FileDataFeedAgent under
	/// the property names the filter gives its columns, with its folder entry and folder; RecordKey is its id,
	/// by which the context indexes it.
	/// </summary>
	[Table(Name="FileSys.[FileDataFeedAgent]")]
	public partial class AgentRecord : FileDataFeedAgent
	{
		[Column(Name="[AgentID]", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string __294199029
		{
			get { return this.KeyName; }
			set { this.KeyName = value; }
		}

		[Column(Name="[AgentName]", DbType="NVarChar(100) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string __163144513
		{
			get { return this.Tag; }
			set { this.Tag = value; }
		}

		[Column(Name="[AgentPath]", DbType="NVarChar(200) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.WhenChanged)]
		public string _509432520
		{
			get { return this.Checksum; }
			set { this.Checksum = value; }
		}

		public string RecordKey
		{
			get { return this.KeyName; }
		}

		private CacheItem _1300151266Value;
		public CacheItem _1300151266
		{
			get { return this._1300151266Value; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<CacheItem>.Default.Equals(this._1300151266Value, value))
				{
					this.OnPropertyChanging();
					this._1300151266Value = value;
					this.OnPropertyChanged("_1300151266");
				}
			}
		}

		private ItemContainer _232470418Value;
		public ItemContainer _232470418
		{
			get { return this._232470418Value; }
			set
			{
				if (!System.Collections.Generic.EqualityComparer<ItemContainer>.Default.Equals(this._232470418Value, value))
				{
					this.OnPropertyChanging();
					this._232470418Value = value;
					this.OnPropertyChanged("_232470418");
				}
			}
		}
	}
}
