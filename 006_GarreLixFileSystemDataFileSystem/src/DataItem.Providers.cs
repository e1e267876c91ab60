namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// A security storage as the data providers (009) keep it: its access type, its node (the storage's id,
	/// under which its domains and log items hang) and its provider.
	/// </summary>
	public partial class DataItem
	{
		public string AccessTypeId { get; set; }
		public AccessTypeEntry AccessType { get; set; }
		public DataProviderBase3 DataProvider { get; set; }
		public string NodeId { get { return StoreId; } set { StoreId = value; } }
		public string ParentNodeId { get; set; }
	}
}
