using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Text;
using System.Xml;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.DataProviders
{
	/// <summary>
	/// Kinds of the place a security store lies in (store_ref root_kind).
	/// </summary>
	public static class RootEnums
	{
		public enum RootKind { ApplicationData, ProfileFolder, SpecialFolder, VirtualFolder, LocalDirectory, NetworkShare }
	}

	/// <summary>
	/// Named folders: the profile folders a store's root entry names, and the application folders.
	/// </summary>
	public static class RootLocations
	{
		public enum FolderKind { Roaming, Local, Used_Application, All_Application, Personal, Shared }
	}

	public static class LogEnums
	{
		public enum LogLevel { Info, Warning, Error }
	}

	/// <summary>
	/// How an account or access area keeps its data (the area's owner attribute): Windows and
	/// AccountDefault are the encodings FileSystemVShellHelpers reads and writes.
	/// </summary>
	public static class AccessLevel
	{
		public enum EncodingType { Base64, Encrypted, Windows, AccountDefault }
	}

	/// <summary>
	/// The root sets FileSystemContextBase.ReloadRootSet reloads after the providers changed them.
	/// </summary>
	public enum ReloadRootSetKinds { SecurityStores, RemoteSites, RootSet }

	/// <summary>
	/// The filter that file entries must pass to enter the entry store (a filter-language
	/// expression over ChangeSourceContext); null lets every file in. It is compiled by
	/// DataProviderStore.InitializeProviders, so it is set before that.
	/// </summary>
	public static class FilterSettings
	{
		public static FilterExpression FileFilter { get; set; }
	}

	/// <summary>
	/// The shell's side of the data providers: DataProviderStore.InitializeProviders tells it when
	/// the documents are loaded, and SaveConfig asks it to save its own data. The shell's data root
	/// (008's ShellDataRoot) is one.
	/// </summary>
	public class RootSetGroupHost
	{
		/// <summary>
		/// Raised by NotifyLoaded with the root set group that was loaded (empty: all of them).
		/// </summary>
		public event Action<string> Loaded;

		/// <summary>
		/// Raised by SaveRootSetGroupData.
		/// </summary>
		public event Action Saving;

		public virtual void NotifyLoaded(string group)
		{
			if (Loaded != null)
				Loaded(group);
		}

		public virtual void SaveRootSetGroupData()
		{
			if (Saving != null)
				Saving();
		}
	}

	/// <summary>
	/// The 16-byte MD5 hash of a path, from which folder and file ids are made (new Guid(hash)),
	/// so that the same lower-cased path always gets the same id.
	/// </summary>
	public static class HashUtil
	{
		public static void ComputeHash(string text, ref byte[] hash)
		{
			hash = DataContext.HashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(text));
		}
	}

	/// <summary>
	/// The folder kinds the stores and settings name (ConfigKeys holds the same texts), and the
	/// store types of the backup stores.
	/// </summary>
	public static class ReservedNames
	{
		public static readonly string[] TypeNames = new string[] {
			ConfigKeys.SpecialFoldersKey, ConfigKeys.NamedFoldersKey, ConfigKeys.VirtualFoldersKey, ConfigKeys.DataProcFoldersKey,
			ConfigKeys.BackupFoldersKey, ConfigKeys.RemoteDomainsKey, ConfigKeys.AccessTokenFoldersKey };

		public static readonly string[] BackupStoreTypes = new string[] { ConfigKeys.RemoteVirtualKey };
	}

	/// <summary>
	/// The application folders below an "Application_Named_Folders" group.
	/// </summary>
	public static class ApplicationFolderNames
	{
		public static readonly string[] Names = new string[] {
			RootLocations.FolderKind.Used_Application.ToString(), RootLocations.FolderKind.All_Application.ToString() };
	}

	/// <summary>
	/// Domain entries are written back to the domain element of their store document.
	/// </summary>
	public class DomainSyncProvider
	{
		public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Domain domain = sender as Domain;
			if (domain._324679695 || domain.IsInitializing)
				return;
			XmlNode node = FileSystemVShellHelpers.GetXmlNode(domain);
			if (node == null)
				return;
			string attribute;
			string value;
			switch (e.PropertyName)
			{
				case "Name": attribute = "name"; value = domain.Name; break;
				case "UserName": attribute = "username"; value = domain.UserName; break;
				case "ExpiresAfter": attribute = "expires_after"; value = domain.ExpiresAfter.HasValue ? domain.ExpiresAfter.Value.ToString() : null; break;
				case "InheritKey": attribute = "inherit_key"; value = domain.InheritKey ? "true" : "false"; break;
				case "IsDefault": attribute = "default"; value = domain.IsDefault ? "true" : "false"; break;
				default: return;
			}
			XmlAttribute att = node.Attributes[attribute];
			if (att != null && att.Value == value)
				return;
			if (value == null)
				node.Attributes.Remove(att);
			else
			{
				if (att == null)
					att = (XmlAttribute)node.Attributes.Append(node.OwnerDocument.CreateAttribute(attribute));
				att.Value = value;
			}
			// A changed store document is written by the next SaveAccountSystem.
			ConfigDocuments document = FileSystemVShellHelpers.GetDocumentForNode(domain);
			if (document != null)
				document.IsLoaded = true;
		}
	}

	/// <summary>
	/// Item node selectors are file entries; their notes, backups and revisions are filled as any
	/// file entry's.
	/// </summary>
	public class ItemSelectorProvider : VShellDataProvider3
	{
	}

	/// <summary>
	/// The profile folders an "Application_Named_Folders" folder can stand for.
	/// </summary>
	public enum FolderKind { MobileAppDataPath, LocalAppDataPath }

	/// <summary>
	/// Change flags of the annotation sets; SaveAnnotations writes the annotations document when
	/// one of them is set.
	/// </summary>
	public static class BackupFolderAnnotations
	{
		public static bool IsChanged { get; set; }
	}

	public static class ConfigAppAnnotations
	{
		public static bool IsChanged { get; set; }
	}

	public static class ProcessingAppAnnotations
	{
		public static bool IsChanged { get; set; }
	}

	/// <summary>
	/// The tracking files (.vfsdb\__cgwdb.2) of the folders: a file resolved in a folder that keeps
	/// one is recorded there, so that it keeps its id.
	/// </summary>
	public static class FolderFilterCache
	{
		public static void Register(ChangeSourceContext file)
		{
			string path = VirtualFolderExtensions.Path(file.Folder);
			Dictionary<string, FileEntryDataProvider.FileIdRecord> records = new Dictionary<string, FileEntryDataProvider.FileIdRecord>();
			lock (DataContext.SyncRoot)
			{
				if (!DataProviderStore.LoadFolderFilterFile(path, DataContext.SecondaryManifestName, records))
					return;
				string name = file.Name + file.Extension;
				FileEntryDataProvider.FileIdRecord record;
				if (!records.TryGetValue(name, out record))
				{
					record = new FileEntryDataProvider.FileIdRecord();
					record.name = name;
					records.Add(name, record);
				}
				if (record.id != file.FileId)
					record.Changed = true;
				record.id = file.FileId;
				record.LastWriteTicks = file.LastWrittenOn.HasValue ? file.LastWrittenOn.Value.Ticks : 0;
				record.Visited = true;
				DataProviderStore.SaveFolderFilterFile(path, DataContext.SecondaryManifestName, records);
			}
		}
	}

	/// <summary>
	/// The access types a security storage is kept under (DataContext.LoadAccessTypes makes one entry each;
	/// a storage takes the first). The first commit names none: the one default, as the account systems'
	/// default names are (005 LinkNode.DefaultNames).
	/// </summary>
	public static class AccessTypeNames
	{
		public static readonly string[] Names = new string[] { "Default" };
	}

	/// <summary>
	/// The security types an access token is kept under (DataContext.LoadSecurityTypes makes one entry each;
	/// a token takes the first). The first commit names none: the one default.
	/// </summary>
	public static class SecurityTypeNames
	{
		public static readonly string[] Names = new string[] { "Default" };
	}

	/// <summary>
	/// The built-in roles of an access type (SecurityDataProvider.SyncRoleAccounts); an access of a folder
	/// names its role by one of them. They are the access levels the role view offers (005
	/// FileEntry9.AccessLevels).
	/// </summary>
	public static class SecurityRoles
	{
		public static readonly string[] RoleNames = new string[] { "Read", "Write", "All" };
	}
}
