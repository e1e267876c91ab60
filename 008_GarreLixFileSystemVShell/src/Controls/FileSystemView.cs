using GarreLix.FileSystem.View.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Controls
{
    /// <summary>
    /// The plug-ins control's context-expression line: 007's one-line path text view (joined by
    /// deriving), whose text (_1881675745) is the entry's context expression, read with the control's
    /// path parser (__1667894839, the view's filter).
    /// </summary>
    public class FileSystemView : PathTextView
    {
        public Parsers.PathParser __1667894839
        {
            get { return __1885785428 as Parsers.PathParser; }
            set { __1885785428 = value; }
        }
    }
}
