using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models.Interfaces;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// A record's list of entries of one kind, read anew each time from the record (RecordEntrySet).
	/// </summary>
	public class RecordEntries<T> : RecordEntrySet<T>
	{
		readonly Func<IEnumerable<T>> _read;

		public RecordEntries(Func<IEnumerable<T>> read)
		{
			_read = read;
		}

		public IEnumerable<T> Entries { get { return _read(); } }
	}

	/// <summary>
	/// The tag of a folder-root record (the shell's root set, API.LoadSet's folder roots), titled with its
	/// [RootName] (the record's MimeType): the root's id is its [RootID] (EntryId), its entries are its folders
	/// (Notes, the Folder2 rows on its [RootID]) and its volumes the data providers' drives (our choice: the
	/// record names no drive). The record has no column for the extended shell or a restriction: both are false
	/// (our choice, the plainest values).
	/// </summary>
	public class FolderRootTag : NodeTag, ShellRootData, VolumeRootData
	{
		public FolderRootTag(FolderRoot root)
			: base(root, root.MimeType)
		{
			RootEntrySet = new RecordEntries<RootEntry>(() => root.Notes.Select(d => (RootEntry)new RootEntryTag(d)).ToList());
			Volumes = new RecordEntries<DriveEntry>(() => FileSystemVShellDataContext.EntryStore._drives.ToList());
		}

		public FolderRoot Root { get { return (FolderRoot)Source; } }

		public string RootId { get { return Root.EntryId; } }

		public bool SupportsExtendedShell { get { return false; } }

		public bool IsRestricted { get { return false; } }

		public RecordEntrySet<RootEntry> RootEntrySet { get; private set; }

		public RecordEntrySet<DriveEntry> Volumes { get; private set; }
	}

	/// <summary>
	/// One folder of a folder root (a Folder2 row), titled with its [FolderName] (the row's Checksum).
	/// </summary>
	public class RootEntryTag : NodeTag, RootEntry
	{
		public RootEntryTag(Folder2 folder)
			: base(folder, folder.Checksum)
		{
		}
	}

	/// <summary>
	/// The tag of an entry-category record (the shell's category root set): its kind is its [CategName]
	/// (TypeKey), its name and title its [CategDisplay], else its [CategName] (our choice for a category without
	/// a display name).
	/// </summary>
	public class CategoryTag : NodeTag, FolderTypeInfo
	{
		public CategoryTag(EntryCategory category)
			: base(category, category.CategDisplay ?? category.CategName)
		{
		}

		public EntryCategory Category { get { return (EntryCategory)Source; } }

		public string TypeKey { get { return Category.CategName; } }

		public string TypeName { get { return Title; } }
	}

	/// <summary>
	/// The tag of a security-system record (the shell's domains root set), titled with its [SecSysName]. The
	/// record has no order column: its SortKey is its place in the set it was read in (our choice), so the
	/// domains keep the set's order (by name).
	/// </summary>
	public class DomainTag : NodeTag, OrderedRecord
	{
		public DomainTag(SecuritySystem domain, int sortKey)
			: base(domain, domain.SecSysName)
		{
			SortKey = sortKey;
		}

		public int SortKey { get; private set; }
	}
}
