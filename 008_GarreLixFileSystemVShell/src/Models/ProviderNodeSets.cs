using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.DataProviders;
using DataContext = GarreLix.FileSystem.VShell.DataProviders.DataContext;

namespace GarreLix.FileSystem.VShell.Models
{
	/// <summary>
	/// What feeds the shell's node model from the data providers (the hub sets TreeNodeBase.NodeSetSource and
	/// DispatchedOperation.TagSource to these in VirtualShellManager.SetUpHub): the child sets of a node over a
	/// folder record, and the tags of the records those sets and the shell's root sets read.
	/// </summary>
	public static partial class ProviderNodeSets
	{
		/// <summary>
		/// The child sets of a node over a folder record of the data providers (its tag a FilePathTag). A disk
		/// (a node of the shell's disks set, kind Root, over its drive's root folder) has one set holding that
		/// folder, of the kind VShellNode lists under a root: Shares_Root_Folder for a network drive, else
		/// Normal_Folder. Any other folder has its folders (Folder: the directories below it, each resolved to its
		/// record by the providers' DataContext.ResolveFolder) and its files (File: the record's Files, which its
		/// provider lists). The nodes of the shell's root, domain and category sets have the sets ShellRootSetsOf
		/// gives (ProviderNodeSets.ShellRoots.cs). Other nodes have no sets (our choice: the first commit names no source
		/// for them).
		/// </summary>
		public static IEnumerable<DataNode> SetsOf(TreeNodeBase node)
		{
			// The Home node's security stores, a store's or a security domain's sets (SecurityNodeSets), beside the sets
			// of the shell's root, domain and category nodes (ShellRootSetsOf): the Home node has both.
			IEnumerable<DataNode> securitySets = SecurityNodeSets.SetsOf(node);
			IEnumerable<DataNode> rootSets = ShellRootSetsOf(node);
			if (securitySets != null || rootSets != null)
				return (rootSets ?? Enumerable.Empty<DataNode>()).Concat(securitySets ?? Enumerable.Empty<DataNode>()).ToList();

			FilePathTag tag = node.Item as FilePathTag;
			Folder folder = tag == null ? null : tag.PathSource as Folder;
			if (folder == null) return Enumerable.Empty<DataNode>();

			string path = FilePathProvider.Path(folder);
			if (node.Kind == NodeKind.Root)
				return RootFolderSets(folder, path);
			return new DataNode[] { SetOf(NodeKind.Folder, path, set => FoldersOf(folder, path)), SetOf(NodeKind.File, path, set => FilesOf(folder)) };
		}

		/// <summary>
		/// A set of kind at location over the records loader gives. A set made for a node (readNowFor) is read at
		/// once: VirtualShellManager reads the items of the root, domain and category nodes' sets as soon as it has
		/// loaded or expanded the node (RefreshCategories, RebuildDisplayItems, LoadChildrenByPath).
		/// </summary>
		internal static DispatchedOperation SetOf(NodeKind kind, string location, Func<DispatchedOperation, IEnumerable<object>> loader, TreeNodeBase readNowFor = null)
		{
			DispatchedOperation set = new DispatchedOperation(kind, kind, location) { Owner = readNowFor, Loader = loader };
			if (readNowFor != null) set.Populate(null);
			return set;
		}

		/// <summary>
		/// The providers' folder record at path (DataContext.ResolveFolder); null for no path or one no drive holds.
		/// </summary>
		private static Folder FolderAt(string path)
		{
			bool readOnly = false;
			return string.IsNullOrEmpty(path) ? null : DataContext.ResolveFolder(null, path, ref readOnly);
		}

		/// <summary>
		/// The one set of a root (a disk, a folder root) over its root folder, of the kind VShellNode lists under a
		/// root: Shares_Root_Folder for a network drive, else Normal_Folder.
		/// </summary>
		private static IEnumerable<DataNode> RootFolderSets(Folder folder, string path)
		{
			NodeKind kind = folder.Drive != null && folder.Drive.isnetworkdrive ? NodeKind.Shares_Root_Folder : NodeKind.Normal_Folder;
			return new DataNode[] { SetOf(kind, path, set => new object[] { folder }) };
		}

		/// <summary>
		/// The folder records of the directories below folder (at path), in name order, case-insensitive (our choice:
		/// the directory lists its names in no set order).
		/// </summary>
		private static IEnumerable<object> FoldersOf(Folder folder, string path)
		{
			string separator = FilePathProvider.GetSeparator(folder);
			List<object> folders = new List<object>();
			foreach (string name in Directory.GetDirectories(path).Select(d => Path.GetFileName(d)).OrderBy(d => d, StringComparer.OrdinalIgnoreCase))
			{
				Folder child = FolderAt(path.TrimEnd(separator.ToCharArray()) + separator + name);
				if (child != null) folders.Add(child);
			}
			return folders;
		}

		/// <summary>
		/// The file records of folder: its Files, which the folder provider lists once the providers have taken
		/// the record, that pass the shell's file filter (DispatchedOperation.FileFilter, over the record
		/// ShellFolderItem.RecordOf makes of the file at its path; none: every file). A record the shell made
		/// (ResolveFolder) is announced as loaded first, as the data context announces the records it reads, so
		/// that the providers' bindings take it (our choice).
		/// </summary>
		private static IEnumerable<object> FilesOf(Folder folder)
		{
			if (folder.DataProvider == null)
				FileSystemVShellDataContext.RaiseContextEvent(ContextEventKind.Loaded, null, new[] { folder }, "");
			Func<AccessKeyEntry, bool> filter = DispatchedOperation.FileFilter;
			return folder.Files.Where(f => filter == null || filter(ShellFolderItem.RecordOf(new FileInfo(FolderPathProvider.Path(f))))).ToList();
		}

		/// <summary>
		/// The tag a node shows for a record of the data providers: a folder's FilePathTag (its name and id), a
		/// file's FileNode, and for a record of the shell's disks set (a file-system record) a FilePathTag over the
		/// root folder of its drive, titled with the drive's root path; the drive is the providers' drive whose
		/// id is the record's key (our choice). The records of the root, domain and category sets get the tags
		/// ShellRootTagOf makes (ProviderNodeSets.ShellRoots.cs). A record without a drive, or of another kind, gets no tag.
		/// </summary>
		public static INodeItem TagOf(DataNode set, object source)
		{
			// A security domain's, a token's or an account's area's tag (SecurityNodeSets).
			INodeItem securityTag = SecurityNodeSets.TagOf(source);
			if (securityTag != null) return securityTag;

			Folder folder = source as Folder;
			if (folder != null)
				return new FilePathTag(folder, ((EntryDetails)folder).Name, folder.FolderId);

			ChangeSourceContext file = source as ChangeSourceContext;
			if (file != null)
				return new FileNode(file);

			INodeItem rootTag = ShellRootTagOf(set, source);
			if (rootTag != null)
				return rootTag;

			FileSystemTypeRecord disk = source as FileSystemTypeRecord;
			DriveEntry drive = disk == null ? null : FileSystemVShellDataContext.EntryStore._drives.FirstOrDefault(d => d.DriveId == disk.Key);
			Folder root = drive == null ? null : drive.components.FirstOrDefault();
			if (root == null) return null;
			return new FilePathTag(root, drive.RootPath, root.FolderId) { SourceId = disk.Key };
		}
	}
}
