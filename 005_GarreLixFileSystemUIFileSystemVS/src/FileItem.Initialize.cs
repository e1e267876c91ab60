/*
 * Adds a parameterless, empty Initialize method to FileItem.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Windows;
    
    
    public partial class FileItem
    {
        public void Initialize()
        {
        }
	}
}
