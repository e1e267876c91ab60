namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The names the hub (FileSystemSyncView) gives a record set view that it hands record notices to:
	/// the page its handlers open (CurrentPage, ActivePage, ActiveGroup: CurrentGroup), the pages
	/// (Pages: Groups), the item of a key (GetItemByKey, FindItem13, FindStoreItem: FindItemByKey) and
	/// the changed items (NotifyItemsChanged: UpdateItems).
	/// </summary>
	public abstract partial class RecordSetView<TPage, TItem>
	{
		public TPage CurrentPage { get { return CurrentGroup; } set { CurrentGroup = value; } }
		public TPage ActivePage { get { return CurrentGroup; } set { CurrentGroup = value; } }
		public TPage ActiveGroup { get { return CurrentGroup; } set { CurrentGroup = value; } }
		public System.Collections.Generic.IList<TPage> Pages { get { return Groups; } }

		public TItem GetItemByKey(string key) { return FindItemByKey(key); }
		public TItem FindItem13(string key) { return FindItemByKey(key); }
		public TItem FindStoreItem(string key) { return FindItemByKey(key); }

		public void NotifyItemsChanged(TItem[] items) { UpdateItems(items); }
	}
}
