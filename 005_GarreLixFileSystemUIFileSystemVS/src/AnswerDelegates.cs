namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public delegate void ProgressHandler(object sender, Answer item);
	public delegate void ItemUpdatedHandler(object sender, Answer item);
}
