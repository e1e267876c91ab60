/*
 * Turns XML nodes from the root configuration into in-memory records for stores, secrets, log
 * entries, users, groups and data blocks, marking each as persisted and initialized and binding it
 * to its source node through SetXmlNode. For stores, ReadRoot also derives display titles from the
 * root kind and entry, then calls LoadDocument. LoadDocument picks a file path from the profile
 * folder kind or from ParseCompltexPath and hands it to LoadFromFiles; SaveDocument picks paths
 * the same way and passes the store's document to WriteFiles. The document's IsLoaded and IsSaved
 * flags decide whether WriteFiles writes the main file and the log file. GetStorage builds a store
 * from its store_ref node under SyncRoot when the entry store lacks it or holds a deleted one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Xml;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

using System.IO;
using System.Resources;

using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.DataProviders.Properties;

namespace GarreLix.FileSystem.VShell.DataProviders
{
	public partial class DataContext
	{
		#region общие методы

		/// <summary>
		/// Fills a store from a store_ref node. The id, root_kind, root_entry, name, active,
		/// update_pending and alloc_failed attributes are read without a null check, so the node
		/// must carry each of them; root_select, path, default and temp_file are optional.
		/// root_kind is parsed ignoring case, and a name outside RootKind throws.
		/// </summary>
		public static void ReadRoot(XmlNode node, DataItem storage)
		{
			storage.IsPersisted = true;
			storage.IsInitialized = true;

			storage.StoreId = node.Attributes["id"].Value;
			// Example: root_kind "localdirectory" parses to LocalDirectory, and RootKindName
			// becomes "LocalDirectory", the enum's own spelling.
			RootEnums.RootKind kind = (RootEnums.RootKind)Enum.Parse(typeof(RootEnums.RootKind), node.Attributes["root_kind"].Value, true);
			storage.RootKindName = kind.ToString();
			storage.RootEntry = node.Attributes["root_entry"].Value;
			switch (kind)
			{
				case RootEnums.RootKind.ProfileFolder:
					storage.RootKindTitle = Properties.Resources.ResourceString03;
					RootLocations.FolderKind folderKind;
					// A profile entry that does not parse as a FolderKind, or parses to one other
					// than Roaming or Local, uses the raw entry as its title.
					if (Enum.TryParse(storage.RootEntry, out folderKind))
					{
						switch (folderKind)
						{
							case RootLocations.FolderKind.Roaming:
								storage.RootEntryTitle = Properties.Resources.ResourceString06;
								break;
							case RootLocations.FolderKind.Local:
								storage.RootEntryTitle = Properties.Resources.ResourceString05;
								break;
							default:
								storage.RootEntryTitle = storage.RootEntry;
								break;
						}
					}
					else
						storage.RootEntryTitle = storage.RootEntry;
					break;
				case RootEnums.RootKind.SpecialFolder:
					storage.RootKindTitle = Properties.Resources.ResourceString61;
					// The entry is wrapped in double underscores before being mapped to a resource
					// key; GetString returns null when no resource has that key, which leaves the
					// title null.
					storage.RootEntryTitle = Properties.Resources.ResourceManager.GetString(MapSpecialFolderId("__" + storage.RootEntry + "__"));
					break;
				case RootEnums.RootKind.VirtualFolder:
					storage.RootKindTitle = Properties.Resources.ResourceString65;
					// Without a category document, or when no folder has this id, the raw entry id
					// becomes the title.
					if (CategoryDocument != null)
					{
						XmlNode category = CategoryDocument.DocumentElement.SelectSingleNode("category[@name='Virtual_Folders']");
						XmlNode folder = category.SelectSingleNode(".//folder[@id='" + storage.RootEntry + "']");
						if (folder != null)
						{
							string folderPath = folder.Attributes["name"].Value;
							// Climbs through the enclosing folder elements, prefixing each name. A
							// folder "B" inside folder "A" gets the title "A/B", and climbing
							// stops at the first ancestor that is not a folder element.
							while (folder.ParentNode != null && folder.ParentNode.LocalName == "folder")
							{
								folder = folder.ParentNode;
								folderPath = folder.Attributes["name"].Value + "/" + folderPath;
							}
							storage.RootEntryTitle = folderPath;
						}
						else
							storage.RootEntryTitle = storage.RootEntry;
					}
					else
						storage.RootEntryTitle = storage.RootEntry;
					break;
				case RootEnums.RootKind.LocalDirectory:
					storage.RootKindTitle = Properties.Resources.ResourceString22;
					storage.RootEntryTitle = storage.RootEntry;
					break;
				case RootEnums.RootKind.NetworkShare:
					storage.RootKindTitle = Properties.Resources.ResourceString56;
					storage.RootEntryTitle = storage.RootEntry;
					break;
				default:
					storage.RootKindTitle = storage.RootKindName;
					storage.RootEntryTitle = storage.RootEntry;
					break;
			}

			if (node.Attributes["root_select"] != null)
				storage.RootSelect = node.Attributes["root_select"].Value;

			storage.Name = node.Attributes["name"].Value;
			storage.StorePath = node.Attributes["path"] == null ? null : node.Attributes["path"].Value;

			// Only the exact lowercase string "true" counts as true; "True" or "1" gives false.
			// The same rule holds for every boolean attribute in this class.
			storage.IsActive = node.Attributes["active"].Value == "true" ? true : false;
			// The store_ref holds no other flag that enables a store, so a store is enabled while it is
			// active, as the shell reads a store's IsEnabled (our choice).
			storage.IsEnabled = storage.IsActive;

			storage.UpdatePending = node.Attributes["update_pending"].Value == "true" ? true : false;

			// LoadDocument relies on StoreId, RootEntry and Name, which are set above. AllocFailed
			// and TempFile are assigned below, so the load sees the values this object held
			// before. The alloc_failed attribute then overwrites any AllocFailed change the load
			// made.
			LoadDocument(storage);

			storage.AllocFailed = node.Attributes["alloc_failed"].Value == "true" ? true : false;

			if (node.Attributes["default"] != null)
				storage.IsDefault = node.Attributes["default"].Value == "true" ? true : false;

			if (node.Attributes["temp_file"] != null)
				storage.TempFile = node.Attributes["temp_file"].Value;
			else
				storage.TempFile = null;

			FileSystemVShellHelpers.SetXmlNode(storage, node);
		}

		/// <summary>
		/// The id and name attributes are required. The data element and the username and
		/// expires_after attributes are optional, and expires_after must be an integer or int.Parse
		/// throws. A missing inherit_key means true, while a missing default leaves IsDefault as it
		/// was.
		/// </summary>
		public static void ReadSecret(XmlNode node, Domain secret)
		{
			secret.IsPersisted = true;
			secret.IsInitialized = true;

			secret.Id = node.Attributes["id"].Value;
			secret.Name = node.Attributes["name"].Value;
			secret.IsDirty = false;
			if (node.SelectSingleNode("data") != null)
				secret.Data = node.SelectSingleNode("data").InnerText.Trim();
			if (node.Attributes["username"] != null)
				secret.UserName = node.Attributes["username"].Value;
			if (node.Attributes["expires_after"] != null)
				secret.ExpiresAfter = int.Parse(node.Attributes["expires_after"].Value);
			if (node.Attributes["inherit_key"] != null)
				secret.InheritKey = node.Attributes["inherit_key"].Value == "true" ? true : false;
			else
				secret.InheritKey = true;

			if (node.Attributes["default"] != null)
				secret.IsDefault = node.Attributes["default"].Value == "true" ? true : false;

			FileSystemVShellHelpers.SetXmlNode(secret, node);
		}

		/// <summary>
		/// Does nothing once DocumentCache holds the store id. Roaming and Local entries load
		/// "&lt;Name&gt;.xdb" from MobileAppDataPath or LocalAppDataPath, and any other FolderKind
		/// value loads nothing. Entries that are not a FolderKind go through ParseCompltexPath,
		/// whose fallback marks the store as not found.
		/// </summary>
		public static void LoadDocument(DataItem storage)
		{
			if (DocumentCache.ContainsKey(storage.StoreId)) return;

			ConfigDocuments document = new ConfigDocuments();

			RootLocations.FolderKind folderKind;
			if (Enum.TryParse(storage.RootEntry, out folderKind))
			{
				switch (folderKind)
				{
					case RootLocations.FolderKind.Roaming:
						// Example: a Roaming store named "Work" loads MobileAppDataPath +
						// "\Work.xdb", and "\" is the separator used to find its folder.
						LoadFromFiles(storage, document, FileSystemContextBase.MobileAppDataPath + "\\" + storage.Name + ".xdb", "\\");
						break;

					case RootLocations.FolderKind.Local:
						LoadFromFiles(storage, document, FileSystemContextBase.LocalAppDataPath + "\\" + storage.Name + ".xdb", "\\");
						break;
				}
			}
			else
			{
				FileSystemContextBase.ParseCompltexPath(storage, (x, xml_root_path, child_path) =>
				{
					LoadFromFiles(x, document, xml_root_path, child_path);
				}, (x) => { x.IsFound = false; }, true);
			}
		}

		/// <summary>
		/// Mirrors LoadDocument's choice of path, but takes the document already attached to the
		/// store instead of reading files. The ParseCompltexPath fallback does nothing here, and
		/// the last argument is false rather than true.
		/// </summary>
		public static void SaveDocument(DataItem storage)
		{
			var document = FileSystemVShellHelpers.GetDocument(storage);

			RootLocations.FolderKind folderKind;
			if (Enum.TryParse(storage.RootEntry, out folderKind))
			{
				switch (folderKind)
				{
					case RootLocations.FolderKind.Roaming:
						WriteFiles(storage, document, FileSystemContextBase.MobileAppDataPath + "\\" + storage.Name + ".xdb", "\\");
						break;

					case RootLocations.FolderKind.Local:
						WriteFiles(storage, document, FileSystemContextBase.LocalAppDataPath + "\\" + storage.Name + ".xdb", "\\");
						break;
				}
			}
			else
			{
				FileSystemContextBase.ParseCompltexPath(storage, (x, xml_root_path, child_path) =>
				{
					WriteFiles(x, document, xml_root_path, child_path);
				}, (x) => { }, false);
			}
		}

		internal static void LoadFromFiles(DataItem storage, ConfigDocuments document, string path, string separator)
		{
			// The log sits in a Logs folder beside the main file and is named by store id. For
			// "C:\Data\Work.xdb" and id "s1" it is "C:\Data\Logs\s1.xlog".
			string logPath = path.Substring(0, path.LastIndexOf(separator)) + @"\Logs\" + storage.StoreId + ".xlog";
			XmlDocument logDocument = new XmlDocument();
			// A null XmlResolver keeps the load from resolving external resources such as DTDs.
			logDocument.XmlResolver = null;
			document.BackupDocument = logDocument;
			if (File.Exists(logPath))
				logDocument.Load(logPath);
			else
			{
				logDocument.LoadXml("<log_root></log_root>");
				// A new empty log is flagged IsSaved, so the next WriteFiles writes it out and
				// creates the Logs folder.
				document.IsSaved = true;
			}

			// The main file is tried first, then TempFile. When neither exists, the error is
			// logged and AllocFailed is set only if it was clear, so a store already marked failed
			// logs nothing again.
			if (File.Exists(path))
			{
				XmlDocument mainDocument = new XmlDocument();
				mainDocument.XmlResolver = null;
				mainDocument.Load(path);
				document.MainDocument = mainDocument;
				// After a load IsLoaded is false, so WriteFiles leaves the main file alone until
				// something sets IsLoaded back to true.
				document.IsLoaded = false;

				FileSystemVShellHelpers.SetDocument(storage, document);

				storage.IsFound = true;
				if (storage.AllocFailed)
					storage.AllocFailed = false;
				DataProviderStore.AppendLogItem(storage, LogEnums.LogLevel.Info, Properties.Resources.ResourceString54);
			}
			else if (File.Exists(storage.TempFile))
			{
				XmlDocument mainDocument = new XmlDocument();
				mainDocument.XmlResolver = null;
				mainDocument.Load(storage.TempFile);
				document.MainDocument = mainDocument;
				document.IsLoaded = false;

				FileSystemVShellHelpers.SetDocument(storage, document);

				storage.IsFound = true;
				DataProviderStore.AppendLogItem(storage, LogEnums.LogLevel.Warning, Properties.Resources.ResourceString53);
			}
			else if (storage.AllocFailed == false)
			{
				DataProviderStore.AppendLogItem(storage, LogEnums.LogLevel.Error, Properties.Resources.ResourceString52);

				storage.IsFound = false;
				storage.AllocFailed = true;
			}

			// Attaches the document to the store in every case, so a store without a main file
			// still gets its log document.
			FileSystemVShellHelpers.SetDocument(storage, document);
		}

		/// <summary>
		/// Writes the main document only when IsLoaded is true and the store has a name, then
		/// clears IsLoaded. If that write throws, retryWrite tries once more. The log is written
		/// when IsSaved is true, and that write has no catch, so its exceptions reach the caller.
		/// </summary>
		internal static void WriteFiles(DataItem storage, ConfigDocuments document, string path, string separator)
		{
			// Repeats the main write. A failure inside it is swallowed and leaves IsLoaded true,
			// so a later WriteFiles call tries again.
			var retryWrite = new Action(() =>
				{
					if (document.IsLoaded == true)
					{
						try
						{
							if (!String.IsNullOrEmpty(storage.Name))
							{
								using (XmlTextWriter writer = new XmlTextWriter(new StreamWriter(path)))
								{
									writer.Indentation = 4;
									writer.Formatting = Formatting.Indented;
									DataProviderStore.WriteDocument(document.MainDocument, writer, true);
									writer.Flush();
									writer.Close();
								}

								document.IsLoaded = false;
							}
						}
						catch
						{
							document.IsLoaded = true;
						}
					}
				});

			if (document.IsLoaded == true)
			{
				try
				{
					if (!String.IsNullOrEmpty(storage.Name))
					{
						using (XmlTextWriter writer = new XmlTextWriter(new StreamWriter(path)))
						{
							writer.Indentation = 4;
							writer.Formatting = Formatting.Indented;
							DataProviderStore.WriteDocument(document.MainDocument, writer, true);
							writer.Flush();
							writer.Close();
						}

						document.IsLoaded = false;
					}
					else
						retryWrite();
				}
				catch
				{
					retryWrite();
				}
			}

			// Writing the log clears IsSaved; IsLoaded is left as it is here.
			if (document.IsSaved)
			{
				// Unlike LoadFromFiles, this builds the log folder with the given separator.
				string logFolder = path.Substring(0, path.LastIndexOf(separator)) + separator + "Logs";
				if (!Directory.Exists(logFolder))
					Directory.CreateDirectory(logFolder);
				string logPath = logFolder + separator + storage.StoreId + ".xlog";
				using (XmlTextWriter logWriter = new XmlTextWriter(new StreamWriter(logPath)))
				{
					logWriter.Indentation = 4;
					logWriter.Formatting = Formatting.Indented;
					DataProviderStore.WriteDocument(document.BackupDocument, logWriter, true);
					logWriter.Flush();
					logWriter.Close();
				}
				document.IsSaved = false;
			}
		}

		/// <summary>
		/// The timestamp attribute holds a tick count. new DateTime(ticks) has Unspecified kind,
		/// which ToLocalTime treats as UTC, so stored ticks are read as UTC and shown in local
		/// time. Level takes the enum's spelling, so "warning" becomes "Warning". The data element
		/// is required.
		/// </summary>
		public static void ReadLogEntry(LogItem log, XmlNode node)
		{
			log.IsPersisted = true;
			log.IsInitialized = true;

			log.Id = node.Attributes["id"].Value;
			log.Timestamp = new DateTime(Int64.Parse(node.Attributes["timestamp"].Value)).ToLocalTime();
			log.Level = Enum.Parse(typeof(LogEnums.LogLevel), node.Attributes["log_level"].Value, true).ToString();
			log.LoggerId = node.Attributes["loggerId"].Value;
			log.Data = node.SelectSingleNode("data").InnerText;

			FileSystemVShellHelpers.SetXmlNode(log, node);
		}

		/// <summary>
		/// The name, username and quota attributes are optional, and a quota that fails to parse
		/// leaves Quota unchanged. ParentId comes from the id of the element two levels above the
		/// user node, so the node must sit at that depth.
		/// </summary>
		public static void ReadUser(XmlNode node, AccountEntity user)
		{
			user.IsPersisted = true;
			user.IsInitialized = true;

			user.Id = node.Attributes["id"].Value;
			user.IsDirty = false;
			user.Name = node.Attributes["name"] == null ? null : node.Attributes["name"].Value;
			if (node.Attributes["username"] != null)
				user.UserName = node.Attributes["username"].Value;
			int quota;
			if (node.Attributes["quota"] != null && int.TryParse(node.Attributes["quota"].Value, out quota))
				user.Quota = quota;
			user.ParentId = node.ParentNode.ParentNode.Attributes["id"].Value;

			FileSystemVShellHelpers.SetXmlNode(user, node);
		}

		public static void ReadGroup(XmlNode node, AssociatedEntity group)
		{
			group.IsPersisted = true;
			group.IsInitialized = true;

			group.Id = node.Attributes["id"].Value;
			group.Name = node.Attributes["name"].Value;

			FileSystemVShellHelpers.SetXmlNode(group, node);
		}

		/// <summary>
		/// A missing or unparsable encoding_type falls back to Base64, and this TryParse is
		/// case-sensitive. A numeric string such as "7" parses even when no member has that value,
		/// which gives the EncodingName "7". The available attribute and the data element are
		/// required.
		/// </summary>
		public static void ReadDataBlock(XmlNode node, AccountRecord block)
		{
			block.IsPersisted = true;
			block.IsInitialized = true;

			block.Id = node.Attributes["id"].Value;
			if (node.Attributes["encoding_type"] != null)
			{
				AccessLevel.EncodingType encodingType;
				if (!Enum.TryParse(node.Attributes["encoding_type"].Value, out encodingType))
					encodingType = AccessLevel.EncodingType.Base64;
				block.EncodingName = encodingType.ToString();
			}
			else
				block.EncodingName = AccessLevel.EncodingType.Base64.ToString();

			block.IsAvailable = node.Attributes["available"].Value == "true" ? true : false;

			block.Data = node.SelectSingleNode("data").InnerText.Trim();

			FileSystemVShellHelpers.SetXmlNode(block, node);
		}

		/// <summary>
		/// Uses the same encoding fallback as ReadDataBlock but reads no data element. The
		/// available attribute is required.
		/// </summary>
		public static void ReadEncodedEntry(XmlNode node, DomainRecord entry)
		{
			entry.IsPersisted = true;
			entry.IsInitialized = true;

			entry.Id = node.Attributes["id"].Value;

			if (node.Attributes["encoding_type"] != null)
			{
				AccessLevel.EncodingType encodingType;
				if (!Enum.TryParse(node.Attributes["encoding_type"].Value, out encodingType))
					encodingType = AccessLevel.EncodingType.Base64;
				entry.EncodingName = encodingType.ToString();
			}
			else
				entry.EncodingName = AccessLevel.EncodingType.Base64.ToString();

			entry.IsAvailable = node.Attributes["available"].Value == "true" ? true : false;

			FileSystemVShellHelpers.SetXmlNode(entry, node);
		}

		/// <summary>
		/// Returns the cached store unless it is missing or deleted. Otherwise it reads the
		/// store_ref node with that id, gives it the first access type, adds it to the entry store
		/// and attaches it to the owner. With no node, it returns null, or the deleted store if one
		/// was cached.
		/// </summary>
		public static DataItem GetStorage(ScriptibleEntity owner, string storageId)
		{
			DataItem storage = null;
			// Holding SyncRoot makes the lookup and add a single step for callers that lock it, so
			// two callers cannot both build the same store.
			lock (SyncRoot)
			{
				if (!FileSystemVShellDataContext.EntryStore.Storages.TryGetValue(storageId, out storage) || storage.IsDeleted)
				{
					XmlNode node = RootDocument.DocumentElement.SelectSingleNode("security_storages/store_ref[@id='" + storageId + "']");
					if (node != null)
					{
						AccessTypeEntry accessType = FileSystemVShellDataContext.EntryStore.AccessTypes.FirstOrDefault();
						storage = new DataItem();
						ReadRoot(node, storage);
						storage.AccessTypeId = accessType.TypeId;
						storage.AccessType = accessType;
						FileSystemVShellDataContext.EntryStore.AddStorage(storage);
						bool attached;
						FileSystemVShellDataContext.AttachEntities(owner, new List<DataItem>(new DataItem[] { storage }), "__1868864390", out attached);
					}
				}
			}
			return storage;
		}

		#endregion
	}
}
