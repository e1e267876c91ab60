using System;
using AccessKeyEntry = GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry;

namespace GarreLix.FileSystem.VShell.Models
{
	public partial class DispatchedOperation
	{
		/// <summary>
		/// The test a file of a folder's File set passes to be listed, over the record ShellFolderItem.RecordOf
		/// makes of the file at its path (ProviderNodeSets.FilesOf reads it each time it reads a File set); null
		/// lists every file. ShellBrowser sets it from DBSQLWHR (ShellFileFilter.Of) while it hosts the shell.
		/// One for all the shell's File sets, as the shell's root-set filters (VirtualShellManager.ScopeFilter,
		/// BackupFilter) are one each (our choice: FilesOf is handed the folder, not the set).
		/// </summary>
		public static Func<AccessKeyEntry, bool> FileFilter { get; set; }
	}
}
