namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	// The related records that 005's item views link to these rows when a node is set on them (the setters of
	// FileEntryModel, FileItem13, FileItem3, FileRecordViewModel, ListItem2, FileSystemDataSource,
	// FileSystemNodeViewModel, Item2, PageChange and the thumbnail view): each is held with a change notice, as
	// the rows' other related records are.

	public partial class FileRecord16
	{
		private ApplicationRecord fileChildLink;
		/// <summary>The application whose executable handler row this is.</summary>
		public ApplicationRecord FileChild { get { return fileChildLink; } set { if (fileChildLink != value) { SendPropertyChanging(); fileChildLink = value; SendPropertyChanged("FileChild"); } } }
	}

	public partial class FileRecord8
	{
		private DirectoryRecord2 childNodeLink;
		/// <summary>The directory entry the application's list node shows it under.</summary>
		public DirectoryRecord2 ChildNode { get { return childNodeLink; } set { if (childNodeLink != value) { SendPropertyChanging(); childNodeLink = value; SendPropertyChanged("ChildNode"); } } }
	}

	public partial class FileRecord6
	{
		private AccessIdentityRecordPrimary leftChildLink;
		/// <summary>The identity on the left of the map (its first key).</summary>
		public AccessIdentityRecordPrimary LeftChild { get { return leftChildLink; } set { if (leftChildLink != value) { RaisePropertyChanging(); leftChildLink = value; RaisePropertyChanged("LeftChild"); } } }
		private ColumnInfo rightChildLink;
		/// <summary>The mapped entry on the right of the map (its second key).</summary>
		public ColumnInfo RightChild { get { return rightChildLink; } set { if (rightChildLink != value) { RaisePropertyChanging(); rightChildLink = value; RaisePropertyChanged("RightChild"); } } }
	}

	public partial class FileRecord24
	{
		private ApplicationRecord recordNodeLink;
		/// <summary>The application of the data handler row.</summary>
		public ApplicationRecord RecordNode { get { return recordNodeLink; } set { if (recordNodeLink != value) { RaisePropertyChanging(); recordNodeLink = value; RaisePropertyChanged("RecordNode"); } } }
		private ApplicationRecord fileLink;
		/// <summary>The application of the data handler row, as the list item names it.</summary>
		public ApplicationRecord File { get { return fileLink; } set { if (fileLink != value) { RaisePropertyChanging(); fileLink = value; RaisePropertyChanged("File"); } } }
	}

	public partial class ActiveRecord
	{
		private FolderRecord2 linkedItemLink;
		/// <summary>The folder record its data source links it to.</summary>
		public FolderRecord2 LinkedItem { get { return linkedItemLink; } set { if (linkedItemLink != value) { OnPropertyChanging(); linkedItemLink = value; OnPropertyChanged("LinkedItem"); } } }
	}

	public partial class FileRecord27
	{
		private FolderNode parentNodeLink;
		/// <summary>The folder node the account domain hangs under.</summary>
		public FolderNode ParentNode { get { return parentNodeLink; } set { if (parentNodeLink != value) { RaisePropertyChanging(); parentNodeLink = value; RaisePropertyChanged("ParentNode"); } } }
		private FolderEntry3 relatedNodeLink;
		/// <summary>The security domain the account domain belongs to.</summary>
		public FolderEntry3 RelatedNode { get { return relatedNodeLink; } set { if (relatedNodeLink != value) { RaisePropertyChanging(); relatedNodeLink = value; RaisePropertyChanged("RelatedNode"); } } }
	}

	public partial class FileRecordV2
	{
		private FileNode parentNodeLink;
		/// <summary>The file node the account domain hangs under.</summary>
		public FileNode ParentNode { get { return parentNodeLink; } set { if (parentNodeLink != value) { RaisePropertyChanging(); parentNodeLink = value; RaisePropertyChanged("ParentNode"); } } }
		private FileEntry16 relatedNodeLink;
		/// <summary>The security domain the account domain belongs to.</summary>
		public FileEntry16 RelatedNode { get { return relatedNodeLink; } set { if (relatedNodeLink != value) { RaisePropertyChanging(); relatedNodeLink = value; RaisePropertyChanged("RelatedNode"); } } }
	}

	public partial class FileRecord3
	{
		private FileEntry6 currentFileItemLink;
		/// <summary>The web-url handler item the message file is opened with.</summary>
		public FileEntry6 CurrentFileItem { get { return currentFileItemLink; } set { if (currentFileItemLink != value) { RaisePropertyChanging(); currentFileItemLink = value; RaisePropertyChanged("CurrentFileItem"); } } }
	}

	public partial class FileRecord4
	{
		private LegacyAccessRoleRecord parentItemLink;
		/// <summary>The access role the lock belongs to.</summary>
		public LegacyAccessRoleRecord ParentItem { get { return parentItemLink; } set { if (parentItemLink != value) { RaisePropertyChanging(); parentItemLink = value; RaisePropertyChanged("ParentItem"); } } }
		private FileItem2 pathItemLink;
		/// <summary>The item whose path the lock holds.</summary>
		public FileItem2 PathItem { get { return pathItemLink; } set { if (pathItemLink != value) { RaisePropertyChanging(); pathItemLink = value; RaisePropertyChanged("PathItem"); } } }
		private FileRecord25 aliasItemLink;
		/// <summary>The folder entry the lock is shown under.</summary>
		public FileRecord25 AliasItem { get { return aliasItemLink; } set { if (aliasItemLink != value) { RaisePropertyChanging(); aliasItemLink = value; RaisePropertyChanged("AliasItem"); } } }
	}

	public partial class FileRecord28
	{
		private LinkItem2 thumbnailHandlerLink;
		/// <summary>The handler that draws the application's thumbnails.</summary>
		public LinkItem2 ThumbnailHandler { get { return thumbnailHandlerLink; } set { if (thumbnailHandlerLink != value) { SendPropertyChanging(); thumbnailHandlerLink = value; SendPropertyChanged("ThumbnailHandler"); } } }
	}

	public partial class FileEntry14
	{
		private ApplicationRecord fileNodeLink;
		/// <summary>The application of the image handler row (its ApplicationID).</summary>
		public ApplicationRecord FileNode { get { return fileNodeLink; } set { if (fileNodeLink != value) { SendPropertyChanging(); fileNodeLink = value; SendPropertyChanged("FileNode"); } } }
		private FileEntry9 folderNodeLink;
		/// <summary>The file entry of the image handler row (its FileID).</summary>
		public FileEntry9 FolderNode { get { return folderNodeLink; } set { if (folderNodeLink != value) { SendPropertyChanging(); folderNodeLink = value; SendPropertyChanged("FolderNode"); } } }
	}
}
