namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The backup store's key as its list item (005's FileItem8) copies it to and from the record: the StoreID
	/// column, which RecordBase's Key reads and this one also writes.
	/// </summary>
	public abstract partial class ItemSummary
	{
		public new string Key
		{
			get { return this._1422317499; }
			set { this._1422317499 = value; }
		}
	}
}
