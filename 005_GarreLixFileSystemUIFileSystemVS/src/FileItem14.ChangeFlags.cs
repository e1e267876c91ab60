namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The folder account item under the names the folder link view's record changes give its dirty flags and
	/// its factory.
	/// </summary>
	public partial class FileItem14
	{
		public bool IsModified { get { return IsDirty; } set { IsDirty = value; } }

		public static bool HasChanges { get { return PendingGlobalSync; } set { PendingGlobalSync = value; } }

		public static FileItem14 CreateChild(bool withoutEntity) { return Create(withoutEntity); }
	}
}
