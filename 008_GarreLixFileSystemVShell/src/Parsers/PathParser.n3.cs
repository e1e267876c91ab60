namespace GarreLix.FileSystem.VShell.Parsers
{
    /// <summary>
    /// The plug-ins control's parser of a context expression: a path of the shell's folder tree read
    /// as VShellTextParser reads one (joined by deriving), with the separator the control gives it
    /// (_1174380328).
    /// </summary>
    public partial class PathParser : VShellTextParser
    {
        public string _1174380328
        {
            get { return _337662738; }
            set { _337662738 = value; }
        }
    }
}
