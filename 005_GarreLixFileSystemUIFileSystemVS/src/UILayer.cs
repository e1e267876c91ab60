namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The UI layer's entry object, created by the view layer (007 App.UILayerReference).
	/// </summary>
	public class _1979174488
	{
	}
}
