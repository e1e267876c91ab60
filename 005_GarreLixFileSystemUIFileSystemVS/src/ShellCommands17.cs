/*
 * Declares four WPF routed commands owned by ShellCommands17, beside a FileItem5 command type that
 * only its own members can construct.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Windows.Input;

    public class ShellCommands17 : CommandBase<FileItem5>
    {
        #region Constructors

        /// <summary>
        /// Private, so instances come only from inside this class; handler and filter pass
        /// unchanged to CommandBase.
        /// </summary>
        private ShellCommands17(EntityHandler<FileItem5> exe, EntityFilter<FileItem5> prob)
            : base(exe, prob)
        {
        }

        /// <summary>
        /// Also hands the matcher array to the base.
        /// </summary>
        private ShellCommands17(EntityHandler<FileItem5> exe, EntityFilter<FileItem5> prob, EntityMatcher<FileItem5>[] validators)
            : base(exe, prob, validators)
        {
        }

        #endregion

        /// <summary>
        /// Bindings route through these shared static instances, each named and owned by
        /// ShellCommands17.
        /// </summary>
        public static readonly RoutedCommand PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(ShellCommands17));
        public static readonly RoutedCommand SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(ShellCommands17));
        public static readonly RoutedCommand TertiaryCommand = new RoutedCommand("TertiaryCommand", typeof(ShellCommands17));
        public static readonly RoutedCommand QuaternaryCommand = new RoutedCommand("QuaternaryCommand", typeof(ShellCommands17));
    }
}
