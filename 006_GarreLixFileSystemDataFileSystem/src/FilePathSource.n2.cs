using System.Collections.Generic;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// Asks whether an action on a path may go on (the shell sets FilePathSource.ConfirmHandler).
	/// </summary>
	public delegate bool ConfirmPathHandler(FilePathSource source);

	/// <summary>
	/// Asks whether an action on a batch of paths may go on (the shell sets FilePathBatch.ConfirmHandler).
	/// </summary>
	public delegate bool ConfirmBatchHandler(FilePathBatch batch);

	/// <summary>
	/// The source of a file path: a step of the path under its Parent, up to an ancestor that stands at a
	/// Location (a root folder of a disk or store); steps below it have no Location of their own.
	/// </summary>
	public class FilePathSource
	{
		/// <summary>
		/// Set by the shell (008's VirtualShellManager): asks the user to confirm an action on a path.
		/// </summary>
		public static ConfirmPathHandler ConfirmHandler;

		/// <summary>
		/// Where the source stands (a root path); null for a step below its ancestor's Location.
		/// </summary>
		public string Location { get; set; }

		public FilePathSource Parent { get; set; }
	}

	/// <summary>
	/// Several path sources that one action handles together.
	/// </summary>
	public class FilePathBatch
	{
		private readonly List<FilePathSource> sources = new List<FilePathSource>();

		/// <summary>
		/// Set by the shell (008's VirtualShellManager): asks the user to confirm an action on a batch.
		/// </summary>
		public static ConfirmBatchHandler ConfirmHandler;

		public List<FilePathSource> Sources
		{
			get { return sources; }
		}
	}
}
