namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// A container of parse tokens, as 008's path line editor sets it up on its parser.
    /// </summary>
    public interface ITokenContainer
    {
        /// <summary>
        /// A switch that the path line editor turns on for its parser; nothing in the build reads it
        /// yet (the first commit's reader is not in it), so it only holds what was set.
        /// </summary>
        bool _1876169660 { get; set; }

        /// <summary>
        /// The switch that 008's plug-ins control turns on for its context-expression parser; as
        /// with _1876169660, nothing in the build reads it, so it only holds what was set.
        /// </summary>
        bool _154846000 { get; set; }
    }

    public abstract partial class PathSeparatorNode : ITokenContainer
    {
        /// <summary>
        /// The separator under the name 008's path line editor gives it (it sets it from its own
        /// Separator, "\" by default, as the node's Separator is).
        /// </summary>
        public string _337662738
        {
            get { return Separator; }
            set { Separator = value; }
        }

        bool ITokenContainer._1876169660 { get; set; }

        bool ITokenContainer._154846000 { get; set; }
    }
}
