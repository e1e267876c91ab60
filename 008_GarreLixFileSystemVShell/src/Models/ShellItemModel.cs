/*
 * Subclasses VShellNode without adding any members of its own.
 */
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
    public class ShellItemModel : VShellNode
    {

    }
}
