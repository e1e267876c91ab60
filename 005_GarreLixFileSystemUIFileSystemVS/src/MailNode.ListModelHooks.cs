namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What FileListViewModel (PagedFileView4's page) calls on its mail nodes under the names its sorts and
	/// hooks give them: the three sort columns ApplCntxtID, EntryDisplayName and EntryName (PagedFileView4's
	/// column names for _1354540479, _854037631 and __1930203297; our choice: the node's Path, Title, the
	/// text it is shown by, and Name), the hooks it calls when a node enters its list (Reset) and
	/// leaves it (Flush), and the rebind from the record that its RefreshItems asks for.
	/// </summary>
	public partial class MailNode
	{
		public string _1354540479 { get { return Path; } }
		public string _854037631 { get { return Title; } }
		public string __1930203297 { get { return Name; } }
		public void _1760415547() { Reset(); }
		public void _1022521303() { Flush(); }
		public void _2118510386() { AttachEntity(entity); }
	}
}
