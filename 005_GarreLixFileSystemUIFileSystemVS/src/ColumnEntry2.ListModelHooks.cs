namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What ItemListModel reads on its items: the hooks it calls when an item enters and
	/// leaves its list (the item's PrepareToLoad and ReleaseLoad, as ItemHooks.cs gives them for the other
	/// items), the rebind from its record, and the record's columns under the hidden names it sorts by, which
	/// the domain records derived from the item's DataRecord7 (FolderEntry3, FileEntry16) carry.
	/// </summary>
	public partial class ColumnEntry2
	{
		public void _1760415547() { PrepareToLoad(); }
		public void _1022521303() { ReleaseLoad(); }
		public void _2118510386() { AttachEntity(entity); }

		private GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry3 Domain { get { return entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry3; } }
		private GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry16 Domain2 { get { return entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry16; } }

		public bool __203576630 { get { return Domain != null ? Domain.__203576630 : Domain2 != null && Domain2.__203576630; } }
		public bool __538537694 { get { return Domain != null ? Domain.__538537694 : Domain2 != null && Domain2.__538537694; } }
		public string _1002456835 { get { return Domain != null ? Domain._1002456835 : Domain2 != null ? Domain2._1002456835 : null; } }
		public string __67752258 { get { return Domain != null ? Domain.__67752258 : Domain2 != null ? Domain2.__67752258 : null; } }
		public bool? __1615371091 { get { return Domain != null ? Domain.__1615371091 : Domain2 != null ? Domain2.__1615371091 : null; } }
		public System.DateTime? __1425929487 { get { return Domain != null ? Domain.__1425929487 : Domain2 != null ? Domain2.__1425929487 : null; } }
		public string __1687683897 { get { return Domain != null ? Domain.__1687683897 : Domain2 != null ? Domain2.__1687683897 : null; } }
		public int? _1322469778 { get { return Domain != null ? Domain._1322469778 : Domain2 != null ? Domain2._1322469778 : null; } }
	}
}
