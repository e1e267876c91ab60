using System.Collections.Generic;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// Asks whether an action on a folder's path may go on (the shell sets Folder.ConfirmHandler).
	/// </summary>
	public delegate bool ConfirmPathHandler(Folder source);

	/// <summary>
	/// Asks whether an action on a batch of folders may go on (the shell sets FilePathBatch.ConfirmHandler).
	/// </summary>
	public delegate bool ConfirmBatchHandler(FilePathBatch batch);

	/// <summary>
	/// A folder is the path source of a folder node (008 names it FilePathSource): the folders of a path lead up
	/// through their containing folders to the drive's root folder, which stands at a Location (its drive's root
	/// path); folders below the root have none.
	/// </summary>
	public partial class Folder
	{
		/// <summary>
		/// Set by the shell (008's VirtualShellManager): asks the user to confirm an action on a folder's path.
		/// </summary>
		public static ConfirmPathHandler ConfirmHandler;

		/// <summary>
		/// The root path of the folder's drive, for a drive's root folder; null below the root.
		/// </summary>
		public string Location
		{
			get { return Drive == null ? null : Drive.RootPath; }
		}
	}

	/// <summary>
	/// Several folders that one action handles together.
	/// </summary>
	public class FilePathBatch
	{
		private readonly List<Folder> sources = new List<Folder>();

		/// <summary>
		/// Set by the shell (008's VirtualShellManager): asks the user to confirm an action on a batch.
		/// </summary>
		public static ConfirmBatchHandler ConfirmHandler;

		public List<Folder> Sources
		{
			get { return sources; }
		}
	}
}
