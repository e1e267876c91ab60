using System;
using System.Xml;

namespace GarreLix.FileSystem.VShell.DataProviders
{
	/// <summary>
	/// What the shell's nodes ask of a file's path source (a change-source context) under this generation's
	/// names, handed on to 009's ItemPathExtensions: its path (and the separator of its drive), whether it is
	/// busy (RunLocked: the backup check under the providers' lock, waiting with waitAction, or with a time-out
	/// when useTimeout), setting it busy (SetBackupFlag, which a file keeps nowhere) and its primary XML node.
	/// </summary>
	public static class FolderPathProvider
	{
		public static string Path(FolderPathSource source)
		{
			return ItemPathExtensions.Path(source);
		}

		public static string Path(FolderPathSource source, out string separator)
		{
			return ItemPathExtensions.Path(source, out separator);
		}

		public static bool IsBusy(FolderPathSource source, Action waitAction, bool useTimeout)
		{
			return ItemPathExtensions.RunLocked(source, waitAction, useTimeout);
		}

		public static void SetBusy(FolderPathSource source, bool value)
		{
			ItemPathExtensions.SetBackupFlag(source, value);
		}

		public static XmlNode XmlData(FolderPathSource source)
		{
			return ItemPathExtensions.GetPrimaryNode(source);
		}

		public static void SetXmlData(FolderPathSource source, XmlNode value)
		{
			ItemPathExtensions.SetPrimaryNode(source, value);
		}
	}
}
