using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models.Interfaces;
using GarreLix.FileSystem.VShell.DataProviders;
using DataContext = GarreLix.FileSystem.VShell.DataProviders.DataContext;

namespace GarreLix.FileSystem.VShell.Models
{
	public static partial class ProviderNodeSets
	{
		/// <summary>
		/// The tags of the records of the shell's root, domain and category sets, which VirtualShellManager reads
		/// by their roles: a folder root's FolderRootTag, a security system's DomainTag (its place in set), an
		/// entry category's CategoryTag, and a category item's NamedItemInfo (a FolderEntry2 row). Null for any
		/// other record.
		/// </summary>
		private static INodeItem ShellRootTagOf(DataNode set, object source)
		{
			if (source is FolderRoot)
				return new FolderRootTag((FolderRoot)source);
			if (source is SecuritySystem)
				return new DomainTag((SecuritySystem)source, set == null ? 0 : set.Items.Count);
			if (source is EntryCategory)
				return new CategoryTag((EntryCategory)source);
			if (source is FolderEntry2)
				return ItemInfoOf(set, (FolderEntry2)source);
			if (source is NoteRecord)
				return PathRootTagOf((NoteRecord)source);
			return null;
		}

		/// <summary>
		/// A root of a category item: a link of the item's entry to a folder (a FileSys.FolderLink row, the row
		/// the providers' ContainerEntry stands for: [DomainPath] its path, [LinkLabel] its label). Its tag is
		/// the FilePathTag of the providers' folder at the link's [DomainPath], titled with its [LinkLabel], else
		/// the folder's name; its SourceId is the link's [LinkID], the root a stored path's SourceId chooses
		/// among several (our choice). A link whose path no drive holds gets no tag (no node).
		/// </summary>
		private static INodeItem PathRootTagOf(NoteRecord link)
		{
			Folder folder = FolderAt(link.DomainPath);
			if (folder == null) return null;
			return new FilePathTag(folder, link.LinkLabel ?? ((EntryDetails)folder).Name, folder.FolderId) { SourceId = link.LinkId };
		}

		/// <summary>
		/// A category item (a FolderEntry2 row): its id is its [EntryID] (Name), its name and application name its
		/// [EntryLabel] (Owner; our choice for AppName, which the row has no column of), its shown name its
		/// [DisplayLabel] (Comment). An item of a category set is in that category (by its TypeKey, the name the
		/// nodes match); an item below another item has that item as its parent.
		/// </summary>
		private static INodeItem ItemInfoOf(DataNode set, FolderEntry2 row)
		{
			object owner = set == null || set.Owner == null ? null : set.Owner.Item;
			NamedItemInfo info = new NamedItemInfo { Source = row, ItemId = row.Name, Name = row.Owner, AppName = row.Owner, DisplayName = row.Comment };
			if (owner is FolderTypeInfo)
				info.Category = new NamedItemCategory { Name = ((FolderTypeInfo)owner).TypeKey };
			info.Parent = owner as NamedItemInfo;
			return info;
		}

		/// <summary>
		/// The child sets of the nodes over those records, of the kinds VirtualShellManager reads them by: the
		/// first root item (kind Home) lists the roots of its set (Root: the folder roots the set was read from,
		/// our choice), a root (kind Root) its root folder (the folder at its [RootPath], resolved by the
		/// providers; none when it has no path or no drive holds it); a domain has one VirtualFolders set, empty
		/// (our choice: no record of a security system names virtual folders); a category lists its items
		/// (CategoryItems: the record's Items) and a category item its child items (its Children) and its roots
		/// (PathRoots, PathRootSets). These sets but the root's are read as they are made (SetOf). Null for
		/// other nodes.
		/// </summary>
		private static IEnumerable<DataNode> ShellRootSetsOf(TreeNodeBase node)
		{
			FolderRootTag root = node.Item as FolderRootTag;
			if (root != null && node.Kind != NodeKind.Root)
			{
				DispatchedOperation roots = node.ParentSet;
				return new DataNode[] { SetOf(NodeKind.Root, node.Title, set => roots == null ? Enumerable.Empty<object>() : roots._2132967262.Select(d => d.__1583061360), node) };
			}
			if (root != null)
			{
				// The path is read as a folder's: with the record's [PathSeparator] (FileName) at its end, as the
				// providers match a drive's root.
				string path = root.Root.Signature, separator = root.Root.FileName ?? "";
				if (!string.IsNullOrEmpty(path) && !path.EndsWith(separator)) path += separator;
				Folder folder = FolderAt(path);
				return folder == null ? Enumerable.Empty<DataNode>() : RootFolderSets(folder, FilePathProvider.Path(folder));
			}
			if (node.Item is DomainTag)
				return new DataNode[] { SetOf(NodeKind.VirtualFolders, node.Title, set => Enumerable.Empty<object>(), node) };

			CategoryTag category = node.Item as CategoryTag;
			NamedItemInfo item = category == null ? node.Item as NamedItemInfo : null;
			FolderEntry2 row = item == null ? null : item.Source as FolderEntry2;
			if (category == null && row == null) return null;
			IEnumerable<DataNode> items = new DataNode[] { SetOf(NodeKind.CategoryItems, node.Title, set => category != null ? category.Category.Items.ToList<object>() : row.Children.ToList<object>(), node) };
			return row == null ? items : items.Concat(PathRootSets(node, row));
		}

		/// <summary>
		/// The roots of a category item (PathRoots, read at once: VirtualShellManager.ParseComplexPath resolves a
		/// stored path from them right after loading the item): its entry's links to folders (the FolderLink
		/// rows, Permissions, but the deleted ones), each a node over the folder the link names (PathRootTagOf).
		/// The nodes are folders, as the shell reads a root (its FullName is a folder's path only for kind Folder,
		/// and a relative path is resolved in its Folder and File sets): a set makes its nodes of its own kind, so
		/// each node takes kind Folder as it comes into the set.
		/// </summary>
		private static IEnumerable<DataNode> PathRootSets(TreeNodeBase node, FolderEntry2 row)
		{
			DispatchedOperation set = new DispatchedOperation(NodeKind.PathRoots, NodeKind.Folder, node.Title) { Owner = node, Loader = s => row.Permissions.Where(d => !d.IsDeleted).ToList<object>() };
			set.Items.CollectionChanged += (s, e) =>
			{
				if (e.NewItems != null)
					foreach (TreeNodeBase root in e.NewItems) root.Kind = NodeKind.Folder;
			};
			set.Populate(null);
			return new DataNode[] { set };
		}
	}
}
