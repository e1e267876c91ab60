namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;

	/// <summary>
	/// The browseable file's custom app data and web URL rows in the forms its share view pages them (005's
	/// ShareEntryChangeRecord hands them to PagedFileView's Source7, typed on FileIdOnlyRecord, the file read by
	/// its FileID only, and to DataSourceView's Source2, typed on PolicyEntry, the web link of the current views).
	/// The rows (CustomAppDataItems, FileHistories) are the first commit's FileCustomAppData2 and FileWebUrl2, of
	/// no class those forms derive from, so each list is held in memory and filled with the columns of the file's
	/// own rows while it is empty or after its loaded flag was cleared, as the view clears it (or the list) to load
	/// it again. Edits to the lists are not written back to the rows.
	/// </summary>
	public partial class FileEntry18
	{
		private EntitySet<FileIdOnlyRecord> fileItemRows = new EntitySet<FileIdOnlyRecord>();
		private EntitySet<PolicyEntry> webUrlItemRows = new EntitySet<PolicyEntry>();

		public EntitySet<FileIdOnlyRecord> FileItems
		{
			get
			{
				if (!this.IsFileItemsLoaded || fileItemRows.Count == 0)
				{
					fileItemRows.Clear();
					foreach (FileCustomAppData2 item in this.CustomAppDataItems)
						fileItemRows.Add(new FileIdOnlyRecord { FileId = item.FileId });
				}
				return fileItemRows;
			}
			set { fileItemRows.Assign(value); }
		}

		public EntitySet<PolicyEntry> WebUrlItems
		{
			get
			{
				if (!this.IsWebUrlItemsLoaded || webUrlItemRows.Count == 0)
				{
					webUrlItemRows.Clear();
					foreach (FileWebUrl2 link in this.FileHistories)
						webUrlItemRows.Add(new PolicyEntry { FileName = link.FileId, AddDate = link.AddDate, BaseUrl = link.BaseUrl, ContentUrl = link.ContentUrl, IconUrl = link.IconUrl, LinkTitle = link.LinkTitle });
				}
				return webUrlItemRows;
			}
			set { webUrlItemRows.Assign(value); }
		}
	}
}
