using System;
using System.Collections.Generic;
using System.Data.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// A folder (FileSys.Folder) as the data providers (009) keep it in the entry store: a folder of a disk (the
	/// drive's root folder holds the drive, every other folder its containing folder), found by its id, its
	/// parent's id and its name, with the files the folder provider lists in it and the folder records (virtual
	/// folders of a kind, e.g. "Backup_Folders") that tag it. The class keeps each column under another
	/// property (its DataMember names say which: Name holds FolderID, Path ParentID, Checksum FolderName ...);
	/// the providers read the columns through EntryDetails and the names below.
	/// </summary>
	public partial class Folder : EntryDetails
	{
		private EntitySet<ChangeSourceContext> files = new EntitySet<ChangeSourceContext>();
		private bool filesLoaded;
		private string pathKey;
		private HandlingResult filesResult;

		public string FolderId { get { return Name; } set { Name = value; } }
		public string Id { get { return Name; } set { Name = value; } }
		public string id { get { return Name; } set { Name = value; } }
		public string _935924381 { get { return Name; } set { Name = value; } }
		public string ParentId { get { return Path; } set { Path = value; } }
		public string parent_id { get { return Path; } set { Path = value; } }
		public string _1271614141 { get { return Path; } set { Path = value; } }
		public Folder parent { get { return ContainingFolder; } set { ContainingFolder = value; } }
		public string __1866732736 { get { return Checksum; } set { Checksum = value; } }

		/// <summary>The name the containing folder's tracking file lists the folder under.</summary>
		public string virtualPath { get { return Checksum; } }

		/// <summary>The drive of a root folder; null below the root.</summary>
		public DriveEntry Drive { get; set; }
		public string DiskId { get; set; }
		public bool IsRoot { get; set; }
		/// <summary>The folder's name (FolderName) as the drive synchronizer blanks it on a drive's root folder.</summary>
		public string Comment { get { return Checksum; } set { Checksum = value; } }
		public bool readOnly { get; set; }
		public bool deviceIndependent { get; set; }
		public bool deleted { get { return IsDeleted; } set { IsDeleted = value; } }
		public object CustomData { get; set; }

		/// <summary>The folder records that tag the folder.</summary>
		public List<FolderRecord> Folders { get; set; }
		public IEnumerable<FolderRecord> Tags { get { return Folders ?? new List<FolderRecord>(); } }

		public ISyncHandler DataProvider { get; set; }
		public ISyncHandler Provider { get { return DataProvider; } set { DataProvider = value; } }

		/// <summary>
		/// The folder's files, listed by its provider on the first read once one is attached.
		/// </summary>
		public EntitySet<ChangeSourceContext> Files
		{
			get
			{
				if (!filesLoaded && DataProvider != null)
				{
					filesLoaded = true;
					DataProvider.LoadContents(this, files, new List<ChangeSourceContext>(), ref filesResult);
				}
				return files;
			}
		}

		private EntitySet<ChangeSourceContext> allFiles = new EntitySet<ChangeSourceContext>();

		/// <summary>
		/// The files of the folder and of the folders below it that a view of its nested files shows; the
		/// data providers' folder watchers (009) add the files created below the folder. Our choice: no
		/// provider lists it from the disk (the first commit has no nested-files load), so it holds what the
		/// watchers add.
		/// </summary>
		public EntitySet<ChangeSourceContext> AllFiles
		{
			get { return allFiles; }
		}

		string EntryDetails.Name { get { return Checksum; } set { Checksum = value; } }
		bool? EntryDetails.Exists { get { return IsFolder; } set { IsFolder = value ?? false; } }
		bool? EntryDetails.IsArchive { get { return IsArchived; } set { IsArchived = value; } }
		bool? EntryDetails.IsCompressed { get { return IsSystem; } set { IsSystem = value; } }
		bool? EntryDetails.IsDevice { get { return IsTemporary; } set { IsTemporary = value; } }
		bool? EntryDetails.IsDirectory { get { return IsEncrypted; } set { IsEncrypted = value; } }
		bool? EntryDetails.IsEncrypted { get { return IsCompressed; } set { IsCompressed = value; } }
		bool? EntryDetails.IsHidden { get { return IsShared; } set { IsShared = value; } }
		bool? EntryDetails.IsNormal { get { return IsLocked; } set { IsLocked = value; } }
		bool? EntryDetails.IsNotContentIndexed { get { return IsVisible; } set { IsVisible = value; } }
		bool? EntryDetails.IsOffline { get { return IsExecutable; } set { IsExecutable = value; } }
		bool? EntryDetails.IsReadOnly { get { return IsReadOnly; } set { IsReadOnly = value; } }
		bool? EntryDetails.IsReparsePoint { get { return IsBackedUp; } set { IsBackedUp = value; } }
		bool? EntryDetails.IsSparseFile { get { return IsIndexed; } set { IsIndexed = value; } }
		bool? EntryDetails.IsSystem { get { return IsShortcut; } set { IsShortcut = value; } }
		bool? EntryDetails.IsTemporary { get { return IsPinned; } set { IsPinned = value; } }
		DateTime? EntryDetails.CreatedOn { get { return CreatedOn; } set { CreatedOn = value; } }
		DateTime? EntryDetails.LastAccessedOn { get { return ModifiedOn; } set { ModifiedOn = value; } }
		DateTime? EntryDetails.LastWrittenOn { get { return DeletedOn; } set { DeletedOn = value; } }
		string EntryDetails.PathKey { get { return pathKey; } set { pathKey = value; } }
		string EntryDetails.RootId { get { return Description; } set { Description = value; } }
		long? EntryDetails.TotalSize { get { return CompressedSize; } set { CompressedSize = value; } }
		bool EntryDetails.IsBackupFolder { get { return IsHidden ?? false; } set { IsHidden = value; } }
	}
}
