using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using EntityKind = GarreLix.FileSystem.UI.FileSystemVShellDB.__259562463;

namespace GarreLix.FileSystem.VShell.DataProviders
{
	/// <summary>
	/// Provider of the folder records: fills a folder's file entries from the disk. A folder that
	/// keeps a tracking file (.vfsdb\__cgwdb.2) gives its files the ids that file holds, so an entry
	/// keeps its id across scans; files the compiled file filter rejects stay out.
	/// </summary>
	public class FileEntryDataProvider : ISyncHandler
	{
		/// <summary>
		/// A line of a folder's tracking file: name|id|ticks|changed|visited.
		/// </summary>
		public class FileIdRecord
		{
			public string name;
			public string id;
			public long LastWriteTicks;
			public bool Changed;
			public bool Visited;
			/// <summary>
			/// Read from an older four-part line; the next save writes it in five parts.
			/// </summary>
			public bool NeedsUpgrade;
		}

		/// <summary>
		/// The file filter (FilterSettings.FileFilter) as a predicate over file entries, compiled once
		/// by DataProviderStore.InitializeProviders.
		/// </summary>
		public static Expression<Func<ChangeSourceContext, bool>> FilterExpression = null;
		public static Func<ChangeSourceContext, bool> FilterPredicate = null;

		/// <summary>
		/// Copied from FileSystemContextBase.ProgressNotifier when DataProviderStore creates the
		/// shared provider.
		/// </summary>
		public FileNodeProgressRoutedEventHandler ProgressNotifier = null;

		/// <summary>
		/// Every file of the folder gets an entry in entities; new entries and entries whose file
		/// changed go to changes, entries whose file is gone are marked deleted and go there too.
		/// A new entry is also taken into the entry store's files, where the folder watchers find it.
		/// The folder's TotalSize becomes the sum of its files' sizes.
		/// </summary>
		public override void LoadContents(Folder folder, EntitySet<ChangeSourceContext> entities, List<ChangeSourceContext> changes, ref HandlingResult result)
		{
			string path = VirtualFolderExtensions.Path(folder);
			List<ChangeSourceContext> remaining = new List<ChangeSourceContext>(entities.Where(d => d.Folder == folder));
			Dictionary<string, FileIdRecord> records = new Dictionary<string, FileIdRecord>();
			bool isTracked;
			lock (DataContext.SyncRoot)
				isTracked = DataProviderStore.LoadFolderFilterFile(path, DataContext.SecondaryManifestName, records);
			string[] files;
			// A missing folder lists as empty, so its entries are marked deleted below; any other
			// listing failure ends the load without touching the entries or setting Completed. The
			// folder then keeps the size it had, or 0 if it was never listed, as callers read it.
			try
			{
				files = Directory.GetFiles(path);
			}
			catch (DirectoryNotFoundException)
			{
				files = new string[0];
			}
			catch
			{
				if (((EntryDetails)folder).TotalSize == null)
					((EntryDetails)folder).TotalSize = 0;
				return;
			}
			long totalSize = 0;
			foreach (string file in files)
			{
				FileInfo info = new FileInfo(file);
				ChangeSourceContext entry = remaining.Where(d => d.Name + d.Extension == info.Name).FirstOrDefault();
				if (entry == null)
				{
					entry = new ChangeSourceContext();
					entry.IsNew = true;
					entry.Folder = folder;
					DataContext.FillFileRecord(entry, info);
					FileIdRecord record;
					if (isTracked && records.TryGetValue(info.Name, out record))
					{
						record.Visited = true;
						entry.FileId = record.id;
						entry.IsUnchanged = info.LastWriteTimeUtc.Ticks == record.LastWriteTicks;
					}
					else
						entry.FileId = Guid.NewGuid().ToString();
					if (FilterPredicate != null && !FilterPredicate(entry))
						continue;
					entry = Attach(entry, isTracked);
					entities.Add(entry);
					FileSystemVShellDataContext.EntryStore.AddFile(entry);
					changes.Add(entry);
				}
				else
				{
					remaining.Remove(entry);
					if (DataContext.RefreshFileRecord(entry, info))
						changes.Add(entry);
				}
				totalSize += entry.Length;
			}
			foreach (ChangeSourceContext gone in remaining)
			{
				gone.IsDeleted = true;
				changes.Add(gone);
			}
			((EntryDetails)folder).TotalSize = totalSize;
			result = HandlingResult.Completed;
		}

		/// <summary>
		/// Hands back the entry the entry store already holds for the same file (folder, name and
		/// extension), or the new one when it holds none.
		/// </summary>
		public ChangeSourceContext Attach(ChangeSourceContext entry, bool isTracked)
		{
			ChangeSourceContext existing = FileSystemVShellDataContext.EntryStore.Files.Where(d => !d.IsDeleted && d.Folder == entry.Folder && d.Name == entry.Name && d.Extension == entry.Extension).FirstOrDefault();
			if (existing == null)
				return entry;
			existing.IsTracked = isTracked;
			return existing;
		}

		/// <summary>
		/// The entity kind of a file, as the folder watchers match it against a view's member kind and
		/// its specializations (007's API.GetSpecializations): by the major type of its content type
		/// (the registry's "Content Type" of its extension), image, audio or video, and a plain file
		/// node otherwise (also when the extension has no content type, as under Mono). Our choice: the
		/// first commit gives no table for it; these are the kinds 007 names "fileimage",
		/// "fileaudiostream", "filevideostream" and "filenode".
		/// </summary>
		public EntityKind GetEntityKind(string contentType, string extension)
		{
			string major = contentType == null || contentType.IndexOf('/') <= 0 ? null : contentType.Substring(0, contentType.IndexOf('/')).ToLowerInvariant();
			switch (major)
			{
				case "image":
					return EntityKind.Value30;
				case "audio":
					return EntityKind.Value13;
				case "video":
					return EntityKind.Value43;
				default:
					return EntityKind.Value38;
			}
		}

		/// <summary>
		/// The attribute flags a file's entry has no value for after DataContext.FillFileRecord, which
		/// sets only those the file carries, become false (our choice: the file does not carry them).
		/// </summary>
		public static void ApplyDefaults(FileFields entry)
		{
			entry.IsArchive = entry.IsArchive ?? false;
			entry.IsCompressed = entry.IsCompressed ?? false;
			entry.IsDevice = entry.IsDevice ?? false;
			entry.IsDirectory = entry.IsDirectory ?? false;
			entry.IsEncrypted = entry.IsEncrypted ?? false;
			entry.IsHidden = entry.IsHidden ?? false;
			entry.IsNormal = entry.IsNormal ?? false;
			entry.IsNotContentIndexed = entry.IsNotContentIndexed ?? false;
			entry.IsOffline = entry.IsOffline ?? false;
			entry.IsReadOnly = entry.IsReadOnly ?? false;
			entry.IsReparsePoint = entry.IsReparsePoint ?? false;
			entry.IsSparseFile = entry.IsSparseFile ?? false;
			entry.IsSystem = entry.IsSystem ?? false;
			entry.IsTemporary = entry.IsTemporary ?? false;
		}
	}
}
