namespace GarreLix.FileSystem.VShell.Parsers
{
    public partial class PathParser
    {
        /// <summary>
        /// Run when a value of the expression was read (the value's source, this filter, the value,
        /// whether it is new, and the tokens read), so that the control can hand it on.
        /// </summary>
        public ParseValueHandler __962976332 { get; set; }
    }
}
