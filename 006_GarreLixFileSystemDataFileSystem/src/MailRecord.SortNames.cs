namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The application entry's two name columns (FileSys.ApplEntry's EntryDisplayName and EntryName) under the
	/// names PagedFileView4's entry sources sort by. The mail node shows the record's values in the table's
	/// order (Name, Path, Title, Subtitle for AppEntryID, ApplCntxtID, EntryDisplayName, EntryName), so they
	/// are its Title and Subtitle (our reading).
	/// </summary>
	public abstract partial class MailRecord
	{
		/// <summary>EntryDisplayName.</summary>
		public string _854037631 { get { return this.Title; } set { this.Title = value; } }

		/// <summary>EntryName.</summary>
		public string __1930203297 { get { return this.Subtitle; } set { this.Subtitle = value; } }
	}
}
