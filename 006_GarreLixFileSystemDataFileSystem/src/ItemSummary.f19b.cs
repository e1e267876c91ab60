namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The backup store's key as its list item (005's FileItem8) reads, compares and writes it back: the
	/// StoreID column, as a text.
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
