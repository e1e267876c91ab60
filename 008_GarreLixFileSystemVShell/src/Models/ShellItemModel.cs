using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.DB;

namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// Adds no members to VShellNode, so it behaves exactly as its base node.
    /// </summary>
    public class ShellItemModel : VShellNode
    {

    }
}
