namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class AccessSecurityViewModel
	{
		/// <summary>
		/// The folder node of a key (GetItemByKey), under the name a page change's linked folder is found by.
		/// </summary>
		public FolderNode FindByKey(string key)
		{
			return GetItemByKey(key);
		}
	}
}
