namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemViewModel
	{
		/// <summary>
		/// The changed mark and the factory under the names the site pager's loaders use on its folder entry
		/// items (SitePager: item.IsChanged = true, CreateChild(true)): IsDirty, which also marks the models
		/// initialized, and Create.
		/// </summary>
		public bool IsChanged { get { return IsDirty; } set { IsDirty = value; } }

		public static FileSystemViewModel CreateChild(bool withoutEntity)
		{
			return Create(withoutEntity);
		}
	}
}
