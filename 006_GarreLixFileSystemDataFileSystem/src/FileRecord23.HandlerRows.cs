namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;

	/// <summary>
	/// The library's handler rows in the form its file view pages them (005's FileRecord3 hands them to a view
	/// typed on FileRecord11, the handler table's row). The library is the DataContract row, which no table
	/// maps, so the list is held in memory, filled on its first read after it was dropped (set to null, as the
	/// view does to load it again) with the columns of the library's own handler rows (FileLibraryHandlers).
	/// </summary>
	public partial class FileRecord23
	{
		private EntitySet<FileRecord11> libraryRows;

		public EntitySet<FileRecord11> Libraries
		{
			get
			{
				if (libraryRows == null)
				{
					libraryRows = new EntitySet<FileRecord11>();
					foreach (FileLibraryHandler handler in FileLibraryHandlers)
						libraryRows.Add(new FileRecord11 { ApplicationID = handler.ApplicationID, FileId = handler.FileId, AssocWeight = handler.AssocWeight, CmdLineParameters = handler.CmdLineParameters, RunAsAdmin = handler.RunAsAdmin });
				}
				return libraryRows;
			}
			set { libraryRows = value; }
		}
	}
}
