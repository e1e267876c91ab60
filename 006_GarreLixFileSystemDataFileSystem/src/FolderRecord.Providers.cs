using System;
using System.Collections.Generic;
using System.Data.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// What the data providers (009) read on a folder record: a virtual folder, a site zone, a site
	/// folder or an application folder of the settings, with the sets VShellDataProvider fills on
	/// their first read (child folders, root folders, backup stores, virtual folder contents).
	/// Parent and ChildFolders are folder records here.
	/// </summary>
	public partial class FolderRecord : FolderRecordBase
	{
		private string folderIdValue, virtualIdValue, _860114865Value, _1537474387Value;
		private EntitySet<FolderRecord> childFolders = new EntitySet<FolderRecord>();
		private EntitySet<ContainerEntry> containers = new EntitySet<ContainerEntry>();
		private EntitySet<FolderGroup> groups = new EntitySet<FolderGroup>();
		private EntitySet<ChangeSourceContext> files = new EntitySet<ChangeSourceContext>();
		private bool childFoldersLoaded, containersLoaded, groupsLoaded, filesLoaded;
		private HandlingResult syncResult;

		public new DataProviderBase DataProvider { get; set; }

		/// <summary>A folder record is keyed by its own id, not by Folder's columns.</summary>
		public override string EntityKey { get { return FolderId; } }
		public new string Id { get { return FolderId; } set { FolderId = value; } }
		public new string FolderId { get { return folderIdValue; } set { if (folderIdValue != value) { SendPropertyChanging(); folderIdValue = value; SendPropertyChanged("FolderId"); } } }
		public string folderId { get { return FolderId; } set { FolderId = value; } }
		public string RecordId { get { return FolderId; } set { FolderId = value; } }
		public string _folderId { get { return FolderId; } set { FolderId = value; } }
		public string VirtualId { get { return virtualIdValue ?? FolderId; } set { virtualIdValue = value; } }
		public string ParentFolderId { get { return ParentId; } set { ParentId = value; } }
		public new FolderRecord Parent { get; set; }
		public new FolderRecord ParentFolder { get { return Parent; } set { Parent = value; } }
		public new FolderRecord parent { get { return Parent; } set { Parent = value; } }
		public string ApplicationId { get; set; }
		public string OwnerId { get; set; }
		public string DisplayName { get; set; }
		public string displayName { get { return DisplayName; } set { DisplayName = value; } }
		public string DisplayText { get; set; }
		public string ModelElementTypeId { get; set; }
		public ParentLookup ModelElementTypes { get; set; }
		public string domainId { get; set; }
		public ParentLookup domain { get; set; }
		public string siteId { get; set; }
		public ChildRecord site { get; set; }
		public FolderEntity Kind { get; set; }
		public FolderEntity NodeKind { get { return Kind; } set { Kind = value; } }
		public ParentLookup LookupRoot { get; set; }
		public string __190550969 { get; set; }
		public long? TotalSize { get; set; }
		public bool Changed { get; set; }
		public bool NewAdd { get; set; }
		public bool Refresh { get; set; }
		public bool IsFromConfig { get; set; }
		public bool _toBeRefreshed { get; set; }

		/// <summary>
		/// The folders on the disk a virtual folder takes its files from, as the watchers and the
		/// backup lookups read them.
		/// </summary>
		public new List<Folder> Folders { get; set; }
		public List<Folder> SourceFolders { get { return Folders; } set { Folders = value; } }
		public List<Folder> LinkedFiles { get { return Folders; } set { Folders = value; } }

		/// <summary>
		/// The remote instances a folder record stands in for, with where each keeps its containers;
		/// null for a folder of this machine, whose sources are file URIs.
		/// </summary>
		public FolderStub Stub { get; set; }
		public string name { get { return Name; } set { Name = value; } }

		/// <summary>
		/// The folder's name and path attributes as the settings' folder element holds them;
		/// VShellDataProvider writes them back when they change.
		/// </summary>
		public string _860114865 { get { return _860114865Value; } set { if (_860114865Value != value) { SendPropertyChanging(); _860114865Value = value; SendPropertyChanged("_860114865"); } } }
		public string _1537474387 { get { return _1537474387Value; } set { if (_1537474387Value != value) { SendPropertyChanging(); _1537474387Value = value; SendPropertyChanged("_1537474387"); } } }

		public new EntitySet<FolderRecord> ChildFolders { get { if (Loading(ref childFoldersLoaded)) DataProvider.LoadChildFolders(this, childFolders, new List<FolderRecord>(), ref syncResult); return childFolders; } }
		public new EntitySet<ChangeSourceContext> Files { get { if (Loading(ref filesLoaded)) DataProvider.LoadVirtualFolderContents(this, files, new List<ChangeSourceContext>(), ref syncResult); return files; } }
		public EntitySet<ContainerEntry> Containers { get { if (Loading(ref containersLoaded)) DataProvider.LoadRootFolders(this, containers, new List<ContainerEntry>(), ref syncResult); return containers; } }
		public EntitySet<FolderGroup> Groups { get { if (Loading(ref groupsLoaded)) DataProvider.LoadBackupStores(this, groups, new List<FolderGroup>(), ref syncResult); return groups; } }

		/// <summary>
		/// True on the first read of a set once a provider is attached.
		/// </summary>
		private bool Loading(ref bool loaded)
		{
			if (loaded || DataProvider == null)
				return false;
			loaded = true;
			return true;
		}
	}

	/// <summary>The remote instances of a folder record (FolderRecord.Stub).</summary>
	public class FolderStub
	{
		public List<FolderStubInstance> Instances = new List<FolderStubInstance>();
	}

	/// <summary>A remote instance: the places it keeps the folder's containers.</summary>
	public class FolderStubInstance
	{
		public List<FolderStubContainer> Containers = new List<FolderStubContainer>();
	}

	/// <summary>A container of an instance: its local path and the domains below it.</summary>
	public class FolderStubContainer
	{
		public string LocalPath;
		public List<FolderStubDomain> Domains = new List<FolderStubDomain>();
	}

	/// <summary>A domain of a container: the sub folder it keeps its sources in (empty: none).</summary>
	public class FolderStubDomain
	{
		public string SubFolder;
	}
}
