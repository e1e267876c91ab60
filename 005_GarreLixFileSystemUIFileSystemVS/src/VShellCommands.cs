/*
 * Declares six WPF routed commands that UI elements can bind to, and wraps a FileItem handler,
 * filter and optional matchers in a CommandBase. The constructors are private, so instances can
 * only be created from inside this class.
 */
using System.Windows.Input;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class VShellCommands : CommandBase<FileItem>
    {
        #region Constructors
        private VShellCommands(EntityHandler<FileItem> exe, EntityFilter<FileItem> prob)
            : base(exe, prob)
        { }
        /// <summary>
        /// Same as the two-argument form, but also hands an array of matchers to the base.
        /// </summary>
        private VShellCommands(EntityHandler<FileItem> exe, EntityFilter<FileItem> prob, EntityMatcher<FileItem>[] validators)
            : base(exe, prob, validators)
        { }

        #endregion

        #region Command

        /// <summary>
        /// Each command's name repeats its field name, and its owner type is this class.
        /// </summary>
        public static readonly RoutedCommand RunCommand = new RoutedCommand("RunCommand", typeof(VShellCommands));
        public static readonly RoutedCommand StopCommand = new RoutedCommand("StopCommand", typeof(VShellCommands));
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(VShellCommands));
        public static readonly RoutedCommand ResetCommand = new RoutedCommand("ResetCommand", typeof(VShellCommands));
        public static readonly RoutedCommand SubmitCommand = new RoutedCommand("SubmitCommand", typeof(VShellCommands));
        public static readonly RoutedCommand CancelCommand = new RoutedCommand("CancelCommand", typeof(VShellCommands));

        #endregion
    }
}
