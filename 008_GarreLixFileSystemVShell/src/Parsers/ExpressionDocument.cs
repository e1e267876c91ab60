using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Parsers
{
    /// <summary>
    /// The parsed document an ExpressionBlockEditor edits: the grammar root its EditorView hands to 007's
    /// syntax editor (a SyntaxNode), so the editor parses and completes the context expression with it.
    /// </summary>
    public abstract class ExpressionDocument : SyntaxNode
    {
    }
}
