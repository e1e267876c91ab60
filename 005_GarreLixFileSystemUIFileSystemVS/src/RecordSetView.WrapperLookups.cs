namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The names the entity wrappers give the lookup of a hub set's item by its record's key
	/// (LoadFolder, FindEntry, GetOrLoad, FindByKey: FindItemByKey).
	/// </summary>
	public abstract partial class RecordSetView<TPage, TItem>
	{
		public TItem LoadFolder(string key) { return FindItemByKey(key); }
		public TItem FindEntry(string key) { return FindItemByKey(key); }
		public TItem GetOrLoad(string key) { return FindItemByKey(key); }
		public TItem FindByKey(string key) { return FindItemByKey(key); }
	}
}
