using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Indexing
{
    /// <summary>
    /// The shell's text indexing provider, handed to the file filters at load
    /// (API.SetTextIndexingProvider, 005's __1410256358._1111892649). The filters call no member of it.
    /// </summary>
    public class TextIndexProvider : __1410256358._1111892649
    {
    }
}
