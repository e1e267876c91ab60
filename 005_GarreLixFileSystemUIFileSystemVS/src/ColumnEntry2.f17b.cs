namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The first two columns ItemListModel sorts its domains by (columns 0 and 1, the domain's columns after
	/// its key in table order, as ColumnEntry2.f19b.cs gives the others): StorageID and ParentID, which the
	/// domain records hold as DomainName and Protocol.
	/// </summary>
	public partial class ColumnEntry2
	{
		public string _904802850 { get { return Domain != null ? Domain.DomainName : Domain2 != null ? Domain2.DomainName : null; } }
		public string _1271614141 { get { return Domain != null ? Domain.Protocol : Domain2 != null ? Domain2.Protocol : null; } }
	}
}
