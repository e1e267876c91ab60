namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;

	/// <summary>
	/// The audio stream's custom audio handlers in the form its item view pages them once the hub is initialized
	/// (005's DirectoryItem hands them to FileSystemShellView, typed on ArchiveRecord, the handler row of the
	/// current views). The handler rows (AudioHandlers) are the first commit's FileCustomAudioHandler, of no
	/// class ArchiveRecord derives from, so the list is held in memory and filled with the columns of the
	/// stream's handler rows while it is empty, while it counts other rows than they, or after NeedsAudioReload
	/// was set, as the view sets it to load it again. Edits to the list are not written back to the handler rows.
	/// The list stands under the handler table's name, as ApplicationRecord's and FileRecord8's lists of these
	/// rows do, and DirectoryItem reads it so: a member named AudioHandlers can't hide the association, since
	/// Mono's LINQ to SQL refuses two members of one name in AudioRecord's chain (our choice).
	/// </summary>
	public partial class FileEntry12
	{
		private EntitySet<ArchiveRecord> archiveRows = new EntitySet<ArchiveRecord>();

		public EntitySet<ArchiveRecord> FileCustomAudioHandlers
		{
			get
			{
				if (this.AudioHandlersDirty || archiveRows.Count != this.AudioHandlers.Count)
				{
					archiveRows.Clear();
					foreach (FileCustomAudioHandler handler in this.AudioHandlers)
						archiveRows.Add(new ArchiveRecord { __189434894 = handler.ApplicationId, __390303800 = handler.FileId, __1486825202 = handler.AssocWeight, __433524127 = handler.CmdLineParameters, _889596124 = handler.RunAsAdmin });
				}
				return archiveRows;
			}
			set { archiveRows.Assign(value); }
		}
	}
}
