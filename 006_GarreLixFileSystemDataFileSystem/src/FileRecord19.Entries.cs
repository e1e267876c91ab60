namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;

	/// <summary>
	/// The context's entries in the form PrinterNode's entry page lists them once the hub is initialized (005's
	/// PrinterNode hands them to PagedFileView4's _310500694, typed on AppEntryRecord, the mail node record of the
	/// current views). The entry rows (Entries) are the first commit's ApplEntry2, of no class AppEntryRecord
	/// derives from, so the list is held in memory and filled with the columns of the context's entry rows, each
	/// linked to this context, while it is empty or after __914044169 was set, as the node sets it to load it
	/// again. The mail node's values in table order are Name, Path, Title and Subtitle (AppEntryID, ApplCntxtID,
	/// EntryDisplayName, EntryName, MailRecord.SortNames.cs); its keys MailKey and _1302352103 are the AppEntryID
	/// (our choice). Setting it to null drops the rows and the list, so that the next read loads them again.
	/// Edits to the list are not written back to the rows.
	/// </summary>
	public partial class FileRecord19
	{
		private EntitySet<AppEntryRecord> entryRows = new EntitySet<AppEntryRecord>();

		public EntitySet<AppEntryRecord> __974136528
		{
			get
			{
				if (this.__914044169 || entryRows.Count == 0)
				{
					entryRows.Clear();
					foreach (ApplEntry2 entry in this.Entries)
						entryRows.Add(new AppEntryRecord { Name = entry.EntryId, Path = entry.ContextId, Title = entry.DisplayName, Subtitle = entry.EntryName, MailKey = entry.EntryId, _1302352103 = entry.EntryId, Link = this });
					this.__914044169 = false;
				}
				return entryRows;
			}
			set
			{
				if (value == null) { this.Entries = null; entryRows.Clear(); }
				else entryRows.Assign(value);
			}
		}
	}
}
