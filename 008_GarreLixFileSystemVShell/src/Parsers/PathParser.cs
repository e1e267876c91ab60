using System;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Parsers
{
    /// <summary>
    /// The plug-ins control's parser of a context expression: a path of the shell's folder tree read
    /// as VShellTextParser reads one (joined by deriving), with the separator the control gives it
    /// (_1174380328), over the node set whose plug-in entry it edits (_828799205). A value that the
    /// expression leaves to be loaded later is asked of __1496696560 (the source describing the value,
    /// and this filter; the answer is the list of values, or null when there is none).
    /// </summary>
    public partial class PathParser : VShellTextParser
    {
        public string _1174380328
        {
            get { return _337662738; }
            set { _337662738 = value; }
        }

        public Models.FileNode _828799205 { get; set; }

        public Func<object, FilterResult, object> __1496696560 { get; set; }

        /// <summary>The context parameter whose value is being read (its key, _1966518363).</summary>
        public ParameterKey __1411830145 { get; set; }

        /// <summary>The key of a context parameter, as the expression names it before the separator.</summary>
        public class ParameterKey
        {
            public string _1966518363 { get; set; }
        }
    }
}
