namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The remote site's columns that the site pager (005's SitePager, whose queries take EntityBase items)
	/// translates, filters and sorts by, as __146044633 its key: SiteName, DomainNameOrIP, ProtocolType and
	/// PortNumber under their hidden names. The remote-site records (RemoteSiteRecord, LegacyRemoteSiteRecord)
	/// map them to their columns; on an EntityBase without those columns they are plain values.
	/// </summary>
	public abstract partial class EntityBase
	{
		/// <summary>SiteName.</summary>
		public virtual string _1892205282 { get; set; }

		/// <summary>DomainNameOrIP.</summary>
		public virtual string _738640145 { get; set; }

		/// <summary>ProtocolType.</summary>
		public virtual string __732929687 { get; set; }

		/// <summary>PortNumber.</summary>
		public virtual System.Nullable<int> _527734837 { get; set; }
	}
}
