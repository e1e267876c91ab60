namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Generic;

	/// <summary>
	/// The applications of the audio file's handlers, as its list item (005's FileItemDto) pages them in its
	/// file handler query, with NeedsFileReload the flag that makes the next read build the list again (the
	/// pair FileEntry12, FileEntry5 and FileRecord7 carry under the same names). The first commit's line named
	/// the list Snapshot, which FileAudioStream holds as its copy (FileAudioStream2); a second member of that
	/// name can't stand on a mapped record. The list is read from the file's custom audio stream rows (Backups)
	/// and their handlers' applications (Applications).
	/// </summary>
	public partial class AudioEntity
	{
		private List<DataProcApplication> fileHandlers;

		public List<DataProcApplication> FileHandlers
		{
			get
			{
				if (this.fileHandlers == null || this.needsFileReload)
				{
					this.fileHandlers = new List<DataProcApplication>();
					foreach (FileCustomAudioStream stream in this.Backups)
						this.fileHandlers.AddRange(stream.Applications);
					this.needsFileReload = false;
				}
				return this.fileHandlers;
			}
		}
	}
}
