/*
 * Keeps database records in step with the live file system and builds display strings and URLs
 * from the XML settings tree. The Fill methods copy every tracked value from a DriveInfo or
 * FileSystemInfo into a record. Each Refresh method first compares the record with the live item,
 * calls the matching Fill only when something differs, and returns whether it did.
 * NormalizeUtcTime is applied to every timestamp on both the writing and the comparing side, so
 * they agree. Static properties expose shared state of this partial class: the settings and
 * category documents, two flags, and the current account id.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;
using System.IO;
using Microsoft.Win32;

namespace GarreLix.FileSystem.VShell.DataProviders
{
	using GarreLix.FileSystem.Data;
	using EntryDetails = GarreLix.FileSystem.Data.FileSystemVShellDB.EntryDetails;
	using FileFields = GarreLix.FileSystem.Data.FileSystemVShellDB.FileFields;
	using DriveRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.DriveRecord;
	using DriveEntry = GarreLix.FileSystem.Data.FileSystemVShellDB.DriveEntry;
	using DomainInfo = GarreLix.FileSystem.Data.FileSystemVShellDB.DomainInfo;
	using ConnectionSettings = GarreLix.FileSystem.Data.FileSystemVShellDB.ConnectionSettings;
	using FolderRecordBase = GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecordBase;

	public partial class DataContext
	{
		public static string DatabasePath { get; set; }
		public static bool HasSettingsDocument { get { return RootDocument != null; } }
		public static bool HasCategoriesDocument { get { return CategoryDocument != null; } }
		/// <summary>
		/// True when any category element anywhere in the category document has at least one folder
		/// child, since the XPath starts with //.
		/// </summary>
		public static bool HasFolders { get { return CategoryDocument != null && CategoryDocument.SelectNodes("//category/folder").Count > 0; } }
		public const string DatabaseFileExtension = ".vfsdb";
		public const string PrimaryManifestName = "__cgwdb.1";
		public const string SecondaryManifestName = "__cgwdb.2";
		public const string TextIndicesName = "text-indices";

		// The principals found (a PrincipalSearchResult), kept as a plain sequence so that the class loads where
		// System.DirectoryServices.AccountManagement is missing (Mono); only the account lookups read it.
		private static System.Collections.IEnumerable cachedPrincipalResults;

		/// <summary>
		/// Both flags only rename other static members: reading or writing EnumerateNetworkShares
		/// reads or writes IsInitialized, and IsSearchEnabled does the same with IsLoaded.
		/// </summary>
		public static bool EnumerateNetworkShares { get { return IsInitialized; } set { IsInitialized = value; } }
		public static bool IsSearchEnabled { get { return IsLoaded; } set { IsLoaded = value; } }

		/// <summary>
		/// Resolved lazily and cached in CurrentPath; the setter writes that cache directly, so a
		/// value set there skips the account search.
		/// </summary>
		public static string CurrentAccountId
		{
			get
			{
				// On a cache miss, every user principal of the local machine is listed and the one
				// whose SID equals the current Windows identity's user SID is picked. If none
				// matches, CurrentPath stays null and the search runs again on the next read.
				if (CurrentPath == null)
				{
					using (var pc = new System.DirectoryServices.AccountManagement.PrincipalContext(
						System.DirectoryServices.AccountManagement.ContextType.Machine, Environment.MachineName))
					{
						var qry = new System.DirectoryServices.AccountManagement.UserPrincipal(pc);
						qry.Name = "*";
						var searcher = new System.DirectoryServices.AccountManagement.PrincipalSearcher(qry);
						var results = searcher.FindAll();
						var wid = System.Security.Principal.WindowsIdentity.GetCurrent();
						var result =
							results.Where(p => p.Sid.Value == wid.User.Value).SingleOrDefault();
						if (result != null)
							CurrentPath = ComputePrincipalId(result);
					}
				}
				return CurrentPath;
			}
			set { CurrentPath = value; }
		}
		/// <summary>
		/// Lowercase text form of the principal's Guid when it has one. Otherwise a Guid built from
		/// HashAlgorithm's hash of the UTF-8 name, so the same name always yields the same id.
		/// </summary>
		public static string ComputePrincipalId(System.DirectoryServices.AccountManagement.Principal p)
		{
			if (!p.Guid.HasValue)
				return new Guid(HashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(p.Name))).ToString();
			return p.Guid.ToString().ToLower();
		}

		/// <summary>
		/// Produces "[grandparent name|parent name] value" from the option node's ancestors. Each
		/// of those nodes must carry the attribute read from it.
		/// </summary>
		public static string FormatValueLabel(XmlNode xOption)
		{
			return "[" + xOption.ParentNode.ParentNode.Attributes["name"].Value + "|" + xOption.ParentNode.Attributes["name"].Value + "] " +
				xOption.Attributes["value"].Value;
		}
		/// <summary>
		/// Same pattern one level higher: "[great-grandparent name|grandparent name] name" of the
		/// fixed-path node itself.
		/// </summary>
		public static string FormatDisplayName(XmlNode xFixedPath)
		{
			return "[" + xFixedPath.ParentNode.ParentNode.ParentNode.Attributes["name"].Value + "|" + xFixedPath.ParentNode.ParentNode.Attributes["name"].Value + "] " +
				 xFixedPath.Attributes["name"].Value;
		}
		/// <summary>
		/// Writes "[connection name|root folder name] volume label" into drive.DisplayName. The
		/// root folder comes from the domain of the owner folder that VirtualFolderExtensions finds
		/// for the drive.
		/// </summary>
		public static void FormatDisplayName(DriveEntry drive)
		{
			DomainInfo ownerInfo = VirtualFolderExtensions.GetOwnerFolder(drive);
			drive.DisplayName = "[" + drive.Connection.Name + "|" +
				((FolderRecordBase)ownerInfo.Domain.RootFolder).Name + "] " + drive.VolumeLabel;
		}

		/// <summary>
		/// Size, format and label are read only from a ready drive, because DriveInfo throws for
		/// those properties otherwise. A drive that is not ready gets zero sizes and "??" for its
		/// format and label instead.
		/// </summary>
		public static void FillDriveRecord(DriveRecord drive, DriveInfo driveInfo)
		{
			drive.IsReady = driveInfo.IsReady;
			drive.DriveType = driveInfo.DriveType.ToString();
			if (driveInfo.IsReady)
			{
				drive.AvailableFreeSpace = driveInfo.AvailableFreeSpace;
				drive.DriveFormat = driveInfo.DriveFormat;
				drive.TotalFreeSpace = driveInfo.TotalFreeSpace;
				drive.TotalSize = driveInfo.TotalSize;
				drive.VolumeLabel = driveInfo.VolumeLabel;
			}
			else
			{
				drive.AvailableFreeSpace = 0;
				drive.DriveFormat = "??";
				drive.TotalFreeSpace = 0;
				drive.TotalSize = 0;
				drive.VolumeLabel = "??";
			}
		}
		/// <summary>
		/// Reports a change only while the drive is ready now. That happens when the stored
		/// readiness or type differ, or when the stored record was ready and any size, the format
		/// or the label differ. A drive that goes from ready to not ready returns false and leaves
		/// the old values in place. Example: stored TotalFreeSpace 500 and live 400 on a ready
		/// drive gives true, and the record is refilled.
		/// </summary>
		public static bool RefreshDriveRecord(DriveRecord drive, DriveInfo driveInfo)
		{
			bool _isModified =
				driveInfo.IsReady &&
				(
					!(drive.IsReady == driveInfo.IsReady && !(drive.DriveType != driveInfo.DriveType.ToString())) ||
					(drive.IsReady &&
						(
							!(
								drive.AvailableFreeSpace == driveInfo.AvailableFreeSpace &&
								drive.DriveFormat == driveInfo.DriveFormat &&
								drive.TotalFreeSpace == driveInfo.TotalFreeSpace &&
								drive.TotalSize == driveInfo.TotalSize
							)
							|| drive.VolumeLabel != driveInfo.VolumeLabel
						)
					)
				);
			if (!_isModified) return false;
			FillDriveRecord(drive, driveInfo);
			return true;
		}

		/// <summary>
		/// Fills a generic entry record: attribute flags and timestamps only when the item exists,
		/// name and existence always.
		/// </summary>
		public static void FillFileEntry(EntryDetails dbFileInDB, FileSystemInfo sysFileItem)
		{
			// Attribute flags are set from the item's current attributes when it exists, so a
			// flag removed on disk is cleared in the record.
			if (sysFileItem.Exists)
			{
				dbFileInDB.IsArchive = (sysFileItem.Attributes & FileAttributes.Archive) == FileAttributes.Archive;
				dbFileInDB.IsCompressed = (sysFileItem.Attributes & FileAttributes.Compressed) == FileAttributes.Compressed;
				dbFileInDB.IsDevice = (sysFileItem.Attributes & FileAttributes.Device) == FileAttributes.Device;
				dbFileInDB.IsDirectory = (sysFileItem.Attributes & FileAttributes.Directory) == FileAttributes.Directory;
				dbFileInDB.IsEncrypted = (sysFileItem.Attributes & FileAttributes.Encrypted) == FileAttributes.Encrypted;
				dbFileInDB.IsHidden = (sysFileItem.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
				dbFileInDB.IsNormal = (sysFileItem.Attributes & FileAttributes.Normal) == FileAttributes.Normal;
				dbFileInDB.IsNotContentIndexed = (sysFileItem.Attributes & FileAttributes.NotContentIndexed) == FileAttributes.NotContentIndexed;
				dbFileInDB.IsOffline = (sysFileItem.Attributes & FileAttributes.Offline) == FileAttributes.Offline;
				dbFileInDB.IsReadOnly = (sysFileItem.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
				dbFileInDB.IsReparsePoint = (sysFileItem.Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint;
				dbFileInDB.IsSparseFile = (sysFileItem.Attributes & FileAttributes.SparseFile) == FileAttributes.SparseFile;
				dbFileInDB.IsSystem = (sysFileItem.Attributes & FileAttributes.System) == FileAttributes.System;
				dbFileInDB.IsTemporary = (sysFileItem.Attributes & FileAttributes.Temporary) == FileAttributes.Temporary;
			}

			dbFileInDB.Name = sysFileItem.Name;
			dbFileInDB.Exists = sysFileItem.Exists;
			
			// Reading the timestamps can throw. The exception is swallowed, which leaves whatever
			// timestamps the record already held.
			try
			{
				if (sysFileItem.Exists)
				{
					dbFileInDB.CreatedOn = new DateTime?(NormalizeUtcTime(sysFileItem.CreationTimeUtc));
					dbFileInDB.LastAccessedOn = new DateTime?(NormalizeUtcTime(sysFileItem.LastAccessTimeUtc));
					dbFileInDB.LastWrittenOn = new DateTime?(NormalizeUtcTime(sysFileItem.LastWriteTimeUtc));
				}
			}
			catch { }
		}

		/// <summary>
		/// A missing item is compared only on name and existence. An existing one is also compared
		/// on all fourteen attribute flags and the three normalized timestamps. Any difference
		/// triggers a full FillFileEntry.
		/// </summary>
		public static bool RefreshFileEntry(EntryDetails dbFileInDB, FileSystemInfo sysFileItem)
		{
			bool _IsModified =
				(sysFileItem.Name != dbFileInDB.Name) ||
				(sysFileItem.Exists != dbFileInDB.Exists) ||
				(sysFileItem.Exists &&
				!(
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Archive) == FileAttributes.Archive, dbFileInDB.IsArchive) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Compressed) == FileAttributes.Compressed, dbFileInDB.IsCompressed) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Device) == FileAttributes.Device, dbFileInDB.IsDevice) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Directory) == FileAttributes.Directory, dbFileInDB.IsDirectory) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Encrypted) == FileAttributes.Encrypted, dbFileInDB.IsEncrypted) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden, dbFileInDB.IsHidden) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Normal) == FileAttributes.Normal, dbFileInDB.IsNormal) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.NotContentIndexed) == FileAttributes.NotContentIndexed, dbFileInDB.IsNotContentIndexed) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Offline) == FileAttributes.Offline, dbFileInDB.IsOffline) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly, dbFileInDB.IsReadOnly) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint, dbFileInDB.IsReparsePoint) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.SparseFile) == FileAttributes.SparseFile, dbFileInDB.IsSparseFile) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.System) == FileAttributes.System, dbFileInDB.IsSystem) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Temporary) == FileAttributes.Temporary, dbFileInDB.IsTemporary) &&
					(NormalizeUtcTime(sysFileItem.CreationTimeUtc) == dbFileInDB.CreatedOn) &&
					(NormalizeUtcTime(sysFileItem.LastAccessTimeUtc) == dbFileInDB.LastAccessedOn) &&
					(NormalizeUtcTime(sysFileItem.LastWriteTimeUtc) == dbFileInDB.LastWrittenOn) &&
					(sysFileItem.Exists == dbFileInDB.Exists)
				));
			if (!_IsModified) return false;
			FillFileEntry(dbFileInDB, sysFileItem);
			return true;
		}

		/// <summary>
		/// Fills a file record: flags, name split from extension, size and timestamps for an
		/// existing item, then the MIME type from the registry. An existing item must be a
		/// FileInfo, since its Length is read.
		/// </summary>
		public static void FillFileRecord(FileFields dbFileInDB, FileSystemInfo sysFileItem)
		{
			if (sysFileItem.Exists)
			{
				dbFileInDB.IsArchive = (sysFileItem.Attributes & FileAttributes.Archive) == FileAttributes.Archive;
				dbFileInDB.IsCompressed = (sysFileItem.Attributes & FileAttributes.Compressed) == FileAttributes.Compressed;
				dbFileInDB.IsDevice = (sysFileItem.Attributes & FileAttributes.Device) == FileAttributes.Device;
				dbFileInDB.IsDirectory = (sysFileItem.Attributes & FileAttributes.Directory) == FileAttributes.Directory;
				dbFileInDB.IsEncrypted = (sysFileItem.Attributes & FileAttributes.Encrypted) == FileAttributes.Encrypted;
				dbFileInDB.IsHidden = (sysFileItem.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
				dbFileInDB.IsNormal = (sysFileItem.Attributes & FileAttributes.Normal) == FileAttributes.Normal;
				dbFileInDB.IsNotContentIndexed = (sysFileItem.Attributes & FileAttributes.NotContentIndexed) == FileAttributes.NotContentIndexed;
				dbFileInDB.IsOffline = (sysFileItem.Attributes & FileAttributes.Offline) == FileAttributes.Offline;
				dbFileInDB.IsReadOnly = (sysFileItem.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
				dbFileInDB.IsReparsePoint = (sysFileItem.Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint;
				dbFileInDB.IsSparseFile = (sysFileItem.Attributes & FileAttributes.SparseFile) == FileAttributes.SparseFile;
				dbFileInDB.IsSystem = (sysFileItem.Attributes & FileAttributes.System) == FileAttributes.System;
				dbFileInDB.IsTemporary = (sysFileItem.Attributes & FileAttributes.Temporary) == FileAttributes.Temporary;
			}

			// The name stops before the last dot. "report.tar.gz" is stored as "report.tar", and
			// ".gitignore" becomes the empty string because its only dot is at index 0.
			dbFileInDB.Name = sysFileItem.Name.LastIndexOf('.') != -1 ?
				sysFileItem.Name.Substring(0, sysFileItem.Name.LastIndexOf('.')) : sysFileItem.Name;
			dbFileInDB.Extension = sysFileItem.Extension.Trim();
			dbFileInDB.Exists = sysFileItem.Exists;
			FileInfo fileItem;
			
			if (sysFileItem.Exists)
			{
				fileItem = sysFileItem as FileInfo;
				dbFileInDB.Size = fileItem.Length;
				// This overwrites the ReadOnly flag set from the attributes above with
				// FileInfo.IsReadOnly.
				dbFileInDB.IsReadOnly = fileItem.IsReadOnly;
				dbFileInDB.CreatedOn = new DateTime?(NormalizeUtcTime(sysFileItem.CreationTimeUtc));
				dbFileInDB.LastAccessedOn = new DateTime?(NormalizeUtcTime(sysFileItem.LastAccessTimeUtc));
				dbFileInDB.LastWrittenOn = new DateTime?(NormalizeUtcTime(sysFileItem.LastWriteTimeUtc));
			}

			RegistryKey rKey;
			// The lowercased extension (for example ".gz") is looked up as a key under
			// HKEY_CLASSES_ROOT. Its "Content Type" value is copied only when present, so a
			// missing key or value keeps the previous CurrentContentType.
			rKey = Registry.ClassesRoot.OpenSubKey(dbFileInDB.Extension.ToLower());
			if (rKey != null)
			{
				if (rKey.GetValue("Content Type") != null)
					dbFileInDB.CurrentContentType = rKey.GetValue("Content Type") as string;
				rKey.Close();
			}
		}
		/// <summary>
		/// Works like RefreshFileEntry, but compares the name without its extension, and for an
		/// existing file also its extension, length and read-only state. It needs a FileInfo for an
		/// existing item.
		/// </summary>
		public static bool RefreshFileRecord(FileFields dbFileInDB, FileSystemInfo sysFileItem)
		{
			FileInfo fileItem = sysFileItem as FileInfo;
			string nameWithoutExtension = sysFileItem.Name.LastIndexOf('.') != -1 ?
				sysFileItem.Name.Substring(0, sysFileItem.Name.LastIndexOf('.')) : sysFileItem.Name;

			bool _IsModified =
				(nameWithoutExtension != dbFileInDB.Name) ||
				(sysFileItem.Exists != dbFileInDB.Exists) ||
				(sysFileItem.Exists &&
				!(
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Archive) == FileAttributes.Archive, dbFileInDB.IsArchive) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Compressed) == FileAttributes.Compressed, dbFileInDB.IsCompressed) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Device) == FileAttributes.Device, dbFileInDB.IsDevice) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Directory) == FileAttributes.Directory, dbFileInDB.IsDirectory) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Encrypted) == FileAttributes.Encrypted, dbFileInDB.IsEncrypted) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden, dbFileInDB.IsHidden) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Normal) == FileAttributes.Normal, dbFileInDB.IsNormal) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.NotContentIndexed) == FileAttributes.NotContentIndexed, dbFileInDB.IsNotContentIndexed) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Offline) == FileAttributes.Offline, dbFileInDB.IsOffline) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly, dbFileInDB.IsReadOnly) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint, dbFileInDB.IsReparsePoint) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.SparseFile) == FileAttributes.SparseFile, dbFileInDB.IsSparseFile) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.System) == FileAttributes.System, dbFileInDB.IsSystem) &&
					AttributeMatches((sysFileItem.Attributes & FileAttributes.Temporary) == FileAttributes.Temporary, dbFileInDB.IsTemporary) &&
					(NormalizeUtcTime(sysFileItem.CreationTimeUtc) == dbFileInDB.CreatedOn) &&
					(NormalizeUtcTime(sysFileItem.LastAccessTimeUtc) == dbFileInDB.LastAccessedOn) &&
					(NormalizeUtcTime(sysFileItem.LastWriteTimeUtc) == dbFileInDB.LastWrittenOn) &&
					(sysFileItem.Exists == dbFileInDB.Exists) &&
					(sysFileItem.Extension == dbFileInDB.Extension) &&
					((sysFileItem as FileInfo).Length == dbFileInDB.Size) &&
					(fileItem.IsReadOnly == dbFileInDB.IsReadOnly)
				));
			if (!_IsModified) return false;
			// FileText is set to false only on this change path, before the record is refilled. An
			// unchanged file keeps its current FileText value.
			dbFileInDB.FileText = false;
			FillFileRecord(dbFileInDB, sysFileItem);
			return true;
		}

		/// <summary>
		/// A stored null counts as false. Live true matches only a stored true, and live false
		/// matches a stored false or null. For example, (false, null) gives true, and (true, null)
		/// gives false.
		/// </summary>
		private static bool AttributeMatches(bool sysAttItem, bool? dbAttItem)
		{
			if ((sysAttItem == true) && (dbAttItem.HasValue) && (dbAttItem.Value == true))
				return true;
			if ((sysAttItem == false) && ((!dbAttItem.HasValue) || (dbAttItem.Value == false)))
				return true;
			return false;
		}

		/// <summary>
		/// Formats the time to whole milliseconds and parses it back with a +00:00 offset. Parse
		/// returns local time, and ToUniversalTime turns it back into UTC. Ticks below one
		/// millisecond are dropped, so 10:15:30.1234567 becomes 10:15:30.123. A value normalized
		/// for storage then compares equal to the same live time normalized again.
		/// </summary>
		public static DateTime NormalizeUtcTime(DateTime dateTimeUtc)
		{
			string dateTime = dateTimeUtc.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

			return DateTime.Parse(dateTime + "+00:00").ToUniversalTime();
		}

		/// <summary>
		/// Only the exact lowercase text "true" counts as true, so "True" or "1" count as false.
		/// The result says whether the attribute agrees with attributeFixedValue.
		/// </summary>
		public static bool GetIsTrueAttributeValue(XmlAttribute a, bool attributeFixedValue)
		{
			return
				(
					(attributeFixedValue == true && a.Value == @"true") ||
					(attributeFixedValue == false && a.Value != @"true")
				);
		}

		/// <summary>
		/// With no fixed value and no attribute the result is true; otherwise it compares the same
		/// way as the bool overload.
		/// </summary>
		public static bool GetIsTrueAttributeValue(XmlAttribute a, bool? attributeFixedValue)
		{
			return !attributeFixedValue.HasValue && a == null || 
					((attributeFixedValue.Value == true && a.Value == @"true") ||
					(attributeFixedValue.Value == false && a.Value != @"true"));
		}

		#region List of CSIDL_XXX folders

		/// <summary>
		/// Maps each known "__Name__" token to its fixed identifier by exact, case-sensitive match.
		/// Any other string returns null.
		/// </summary>
		public static string MapSpecialFolderId(string folderName)
		{
			switch (folderName)
			{
				case "__Desktop__": return "__1066744708";
				case "__Programs__": return "_1989326462";
				case "__Personal__": return "__1011860447";
				case "__MyDocuments__": return "__906215250";
				case "__Favorites__": return "__568319275";
				case "__Startup__": return "_1195384961";
				case "__Recent__": return "_331864822";
				case "__SendTo__": return "_1626641449";
				case "__StartMenu__": return "_1635344151";
				case "__MyMusic__": return "_200358455";
				case "__MyVideos__": return "_1685163658";
				case "__DesktopDirectory__": return "__543393124";
				case "__MyComputer__": return "__1041736032";
				case "__NetworkShortcuts__": return "_767962568";
				case "__Fonts__": return "_1315242759";
				case "__Templates__": return "__1679889028";
				case "__CommonStartMenu__": return "_2053992655";
				case "__CommonPrograms__": return "_718036601";
				case "__CommonStartup__": return "_466333699";
				case "__CommonDesktopDirectory__": return "_1641446139";
				case "__ApplicationData__": return "_1212673499";
				case "__PrinterShortcuts__": return "_209087761";
				case "__LocalApplicationData__": return "_112619949";
				case "__InternetCache__": return "__1635771466";
				case "__Cookies__": return "__1837893192";
				case "__History__": return "_1968004687";
				case "__CommonApplicationData__": return "_675663023";
				case "__Windows__": return "__1323549886";
				case "__System__": return "_132501144";
				case "__ProgramFiles__": return "_671959813";
				case "__MyPictures__": return "__854587335";
				case "__UserProfile__": return "_434186360";
				case "__SystemX86__": return "__74411646";
				case "__ProgramFilesX86__": return "__1984380405";
				case "__CommonProgramFiles__": return "__1118731196";
				case "__CommonProgramFilesX86__": return "__232165993";
				case "__CommonTemplates__": return "_763572717";
				case "__CommonDocuments__": return "_1735568595";
				case "__CommonAdminTools__": return "__2000829438";
				case "__AdminTools__": return "__426079011";
				case "__CommonMusic__": return "__1178277180";
				case "__CommonPictures__": return "_1422723846";
				case "__CommonVideos__": return "_319096118";
				case "__Resources__": return "__755906118";
				case "__LocalizedResources__": return "__1472473994";
				case "__CommonOemLinks__": return "__1652267638";
				case "__CDBurning__": return "__1124729357";
				default: return null;
			}
		}

		#endregion

		public static string BuildFolderUrl(XmlNode xFixedPath, string dirChar)
		{
			XmlNode xServerConnectivity = xFixedPath.ParentNode.ParentNode.ParentNode;
			string path = xServerConnectivity.Attributes["protocol"].Value + @"://" + xServerConnectivity.Attributes["domain"].Value;
			int __p;
			// The port is added only when it parses as an integer above zero, so "0", a negative
			// value or non-numeric text leaves it out.
			if (xServerConnectivity.Attributes["port"] != null && Int32.TryParse(xServerConnectivity.Attributes["port"].Value, out __p) && __p > 0)
				path += ":" + __p;
			// A segment made only of spaces, tabs and dirChar is skipped, which avoids a doubled
			// separator. Otherwise only dirChar is trimmed from its ends before it is appended.
			if ((xFixedPath.ParentNode.Attributes["path"].Value).Trim((" \t" + dirChar).ToCharArray()) != "")
				path += dirChar + xFixedPath.ParentNode.Attributes["path"].Value.Trim(dirChar.ToCharArray());
			if (xFixedPath.Attributes["base_path"] != null && xFixedPath.Attributes["base_path"].Value.Trim((" \t" + dirChar).ToCharArray()) != "")
				path += dirChar + xFixedPath.Attributes["base_path"].Value.Trim(dirChar.ToCharArray());
			return path;
		}
	}
}
