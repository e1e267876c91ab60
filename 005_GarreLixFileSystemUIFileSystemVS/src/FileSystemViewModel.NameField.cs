namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemViewModel
	{
		/// <summary>
		/// The name's backing field, which the entity's Name change writes besides the dependency property.
		/// </summary>
		private string nameField = null;
	}
}
