using System;
using System.Xml;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.DataProviders
{
	/// <summary>
	/// What the shell asks of a folder's path source under this generation's names. A folder record (the source
	/// VShellNode's folder tags hand over) is handed on to 009's VirtualFolderExtensions: its path (the names of
	/// its folders under its drive's root), the separator of its drive, whether it is busy (RunLocked: the backup
	/// check under the providers' lock, waiting with waitAction, or with a time-out when useTimeout), setting it
	/// (SetBackupFlag) and its primary XML node.
	/// </summary>
	public static class FilePathProvider
	{
		public static string Path(Folder source)
		{
			return VirtualFolderExtensions.Path(source);
		}

		/// <summary>
		/// The separator of the folder's nearest drive (009's GetRootName), "\" when the drive gives none, as 009's paths use.
		/// </summary>
		public static string Separator(Folder source)
		{
			string separator = VirtualFolderExtensions.GetRootName(source);
			return string.IsNullOrEmpty(separator) ? "\\" : separator;
		}

		public static string GetSeparator(Folder source)
		{
			return Separator(source);
		}

		public static bool IsBusy(Folder source, Action waitAction, bool useTimeout)
		{
			return VirtualFolderExtensions.RunLocked(source, waitAction, useTimeout);
		}

		public static void SetBusy(Folder source, bool value)
		{
			VirtualFolderExtensions.SetBackupFlag(source, value);
		}

		public static XmlNode XmlData(Folder source)
		{
			return VirtualFolderExtensions.GetPrimaryNode(source);
		}

		public static void SetXmlData(Folder source, XmlNode value)
		{
			VirtualFolderExtensions.SetPrimaryNode(source, value);
		}
	}
}
