/*
 * Keeps drive entries and their XML settings nodes in step, and rebuilds a drive's folder list.
 * HandlePropertyChanged copies two drive properties into attributes of the drive's primary node.
 * SyncDirectoryEntries leaves one root folder entry for the drive (refreshed, reused or newly
 * built), marks every other folder in the set deleted, and reports each touched folder in changed.
 */
using System;
using System.Xml;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.ComponentModel;

namespace GarreLix.FileSystem.VShell.DataProviders
{
	public class VShellNodeSynchronizer : ISyncHandler
	{
		public void HandlePropertyChanged
		(Object sender, PropertyChangedEventArgs e)
		{
			DriveEntry drive = sender as DriveEntry;
			// Edits made while the drive is loading, or before it has an owner, are not written
			// back to XML.
			if (drive.IsLoading || drive.Owner == null) return;
			switch (e.PropertyName)
			{
				case "_430396452":
					{
						return;
					}
				case "__136334446":
					{
						return;
					}
				case "_337662738":
					{
						XmlNode node = VirtualFolderExtensions.GetPrimaryNode(drive);
						XmlAttribute path_separator = node.Attributes["path_separator"];
						// Writing only when the value is missing or different keeps an unchanged
						// assignment from setting SettingsDirty.
						if (path_separator == null || path_separator.Value != drive._337662738)
						{
							if (path_separator == null)
							{
								path_separator = node.OwnerDocument.CreateAttribute("path_separator");
								node.Attributes.Append(path_separator);
							}
							path_separator.Value = drive._337662738;
							DataProviderStore.SettingsDirty = true;
						}
						return;
					}
				case "_45053195":
					{
						return;
					}
				case "_420817314":
					{
						return;
					}
				case "_766767337":
					{
						return;
					}
				case "_1093615574":
					{
						return;
					}
				case "__298866115":
					{
						XmlNode node = VirtualFolderExtensions.GetPrimaryNode(drive);
						XmlAttribute name = node.Attributes["name"];
						if (name == null || name.Value != drive.__298866115)
						{
							if (name == null)
							{
								name = node.OwnerDocument.CreateAttribute("name");
								node.Attributes.Append(name);
							}
							name.Value = drive.__298866115;
							// A name change also raises __OnDriveCreated before the settings are
							// flagged dirty.
							DataContext.__OnDriveCreated(drive);
							DataProviderStore.SettingsDirty = true;
						}
						return;
					}
				case "_1058252998":
					{
						return;
					}
			}
		}
		public override void SyncDirectoryEntries
		(DriveEntry drive, EntitySet<Folder> entries,
  List<Folder> changed, ref HandlingResult result)
		{
			// When drive._420817314 is false nothing is synced, but result is still Success.
			if (drive._420817314)
			{
				// Folders still left in this copy at the end are marked deleted.
				List<Folder> exist = new List<Folder>(entries);
				System.IO.DirectoryInfo directory = new System.IO.DirectoryInfo(drive.RootPath);
				Folder entry = entries.Where(d => d.Drive != null &&
					d.Drive.RootPath == drive.RootPath).SingleOrDefault();
				if (entry == null || entry.IsDeleted)
				{
					// A deleted entry found in the set is dropped and, still being deleted, is
					// replaced below by a new folder; the deleted-folder store is searched only
					// when the set had no match.
					bool f = entry != null;
					if (f)
					{
						entries.Remove(entry);
						exist.Remove(entry);
					}
					else
					{
						entry = FileSystemVShellDataContext.EntryStore.DeletedFolders.Where(d => d.Drive != null && d.Drive.RootPath == drive.RootPath).SingleOrDefault();
					}
					if (entry == null || entry.IsDeleted)
					{
						entry = new Folder();
						entry.IsNew = true;
						entry.IsRoot = true;
						entry.DiskId = drive.DiskId;
						entry.Drive = drive;
						byte[] hash = null;
						// The Id comes from a hash of the lowercased full path, so it is the same
						// for any casing of the directory; the hash must be 16 bytes for the Guid
						// constructor.
						HashUtil.ComputeHash(directory.FullName.ToLower(), ref hash);
						Guid guid = new Guid(hash);
						entry.Id = guid.ToString();
						DataContext.FillFileEntry(entry, directory);
						entry.Comment = "";
						changed.Add(entry);
					}
					entries.Add(entry);
				}
				else
				{
					// The entry that matched the drive is refreshed here and taken out of the
					// copy, so it is not marked deleted below.
					exist.Remove(entry);
					if (DataContext.RefreshFileEntry(entry, directory))
					{
						changed.Add(entry);
					}
				}
				foreach (var folder in exist)
				{
					folder.IsDeleted = true;
					changed.Add(folder);
				}
			}
			result = HandlingResult.Success;
		}
	}
}
