namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// An access area of an access token in one domain of a security store, as the data providers (009)
	/// read it: its id (the key), its domain, the token it belongs to and its owner's id. Owner names how
	/// the area is encoded (the EncodingType that DataContext.ReadEncodedEntry stores in EncodingName).
	/// </summary>
	public partial class DomainRecord
	{
		public new string Id { get { return __1649851302; } set { __1649851302 = value; ID = value; } }
		public bool Visible { get { return IsVisible; } set { IsVisible = value; } }
		public string DomainId { get; set; }
		public Domain Domain { get; set; }
		public string OwnerId { get; set; }
		public AssociatedEntity Token { get; set; }
		public new string Owner { get { return EncodingName; } set { EncodingName = value; } }
	}
}
