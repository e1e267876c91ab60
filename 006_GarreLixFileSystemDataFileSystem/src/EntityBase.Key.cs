namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The key under the name that the site pager (005's SitePager, whose items are EntityBase) reads and sorts
	/// by: the row's FileId key; the remote-site records, which derive from EntityBase, map it to their SiteID
	/// column and give it as their FileId (our choice: EntityBase's key stands for the remote site's key).
	/// </summary>
	public abstract partial class EntityBase
	{
		public virtual string __146044633
		{
			get { return this.FileId; }
			set { this.FileId = value; }
		}
	}
}
