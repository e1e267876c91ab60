namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What SitePager's handlers of the folder entry rows (table _1268989865) call on the items they hand
	/// to the hub's DataSourcePager: an item without a record (Create(true)), and the changed flag, the
	/// model's IsDirty, which also sets the shared IsInitialized, as the handlers set both.
	/// </summary>
	public partial class FileSystemViewModel
	{
		public static FileSystemViewModel CreateChild(bool withoutEntity) { return Create(withoutEntity); }
		public bool IsChanged { get { return IsDirty; } set { IsDirty = value; } }
	}
}
