namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;

	/// <summary>
	/// The link's entry accounts in the form its folder pager pages them once the hub is initialized (005's
	/// FolderLinkViewModel hands them to FolderPager's FolderLinks, typed on FileEntry11, a FileRecord17 row).
	/// The link is the DataContract row, whose entry accounts (FolderEntryAccounts) are the first commit's
	/// FolderEntryAccount, of no class FileEntry11 derives from, so the list is held in memory and filled with
	/// the columns of the link's entry account rows, each under this link (PageRoot), while it is empty or after
	/// _480706126 (EntriesStale) was set, as the view sets it to load it again. Setting it to null drops the rows
	/// and the list, so that the next read loads them again. Edits to the list are not written back to the rows.
	/// </summary>
	public partial class FileFilterOption
	{
		private EntitySet<FileEntry11> accountRows = new EntitySet<FileEntry11>();

		/// <summary>The link's entry accounts.</summary>
		public EntitySet<FileEntry11> __671906469
		{
			get
			{
				if (this.EntriesStale || accountRows.Count == 0)
				{
					accountRows.Clear();
					foreach (FolderEntryAccount account in this.FolderEntryAccounts)
						accountRows.Add(new FileEntry11 { AssocId = account.AssocId, AccountId = account.AccountId, EntryId = account.EntryId, BasePath = account.BasePath, PageRoot = this });
				}
				return accountRows;
			}
			set
			{
				if (value == null) { this.FolderEntryAccounts = null; accountRows.Clear(); }
				else accountRows.Assign(value);
			}
		}
	}
}
