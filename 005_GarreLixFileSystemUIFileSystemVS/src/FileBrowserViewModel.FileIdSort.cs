/*
 * Declares an empty generic AppendResult subtype with only a parameterless constructor.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileBrowserViewModel
    {
        public partial class FileIdSort<ItemType> : AppendResult
        {
            public FileIdSort()
            {

            }
        }
    }
}
