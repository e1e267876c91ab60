namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	/// <summary>
	/// How changes are written to the store.
	/// </summary>
	public enum WriteMode {
		/// <summary>
		/// The explicit values suggest these enums are stored or compared as integers.
		/// </summary>
		Direct = 0,
		Staged = 1,
	}
	
	/// <summary>
	/// How content is shown.
	/// </summary>
	public enum ContentMode {
		Normal = 0,
		Compact = 1,
		Expanded = 2,
		Collapsed = 3,
		Hidden = 4,
		Preview = 5,
		// The mode a view gives an item once it is inserted; the other views set Compact there.
		Inserted = Compact,
	}
	
	/// <summary>
	/// The kind of a node.
	/// </summary>
	public enum NodeKind {
		/// <summary>
		/// Root is zero, so an unassigned NodeKind defaults to Root.
		/// </summary>
		Root = 0,
		Folder = 1,
		File = 2,
		Link = 3,
		Section = 4,
		Item = 5,
		Group = 6,
		Leaf = 7,
		// The kinds of the shell's node model (008 VShellNode and its child sets), in name order after 005's
		// eight (our choice: the first commit gives no numbers).
		AccountDomain = 8,
		BackupStore = 9,
		Backup_File = 10,
		Backup_File_Info = 11,
		Backup_Files = 12,
		Backup_Folder = 13,
		Backup_Folder_Notes = 14,
		Backup_Folders = 15,
		CategoryItems = 16,
		ChildList = 17,
		ClassShellBackupSet = 18,
		ClassShellDataStream = 19,
		ClassShellFileSet = 20,
		ClassShellFileSetPage = 21,
		ClassShellFileSetView = 22,
		ClassShellFolder = 23,
		DB_Manager_Windows = 24,
		DataApplicationRegistrations = 25,
		DataSource = 26,
		Database_Folder = 27,
		Database_Folders = 28,
		Domain = 29,
		DomainGroup = 30,
		EncryptedContentsView = 31,
		FileLink = 32,
		FilePath = 33,
		FileVersion = 34,
		File_Notes = 35,
		Filegrid_Folder = 36,
		FolderFile = 37,
		FolderPath = 38,
		Folder_Notes = 39,
		GoUp = 40,
		Home = 41,
		Identity_Group = 42,
		Machine = 43,
		Normal_Folder = 44,
		PathRoots = 45,
		RemoteSite = 46,
		Route = 47,
		SecurityDomain = 48,
		SecurityItem = 49,
		SecurityStore = 50,
		ShareSet = 51,
		Shared_Identity = 52,
		Shares_Root_Folder = 53,
		UserProfile_DB = 54,
		VirtualFolders = 55,
		Virtual_Folder = 56,
		Workspace = 57,
		XML_Record = 58,
	}
}
