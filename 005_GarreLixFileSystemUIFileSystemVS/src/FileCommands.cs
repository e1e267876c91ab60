/*
 * Declares two WPF routed commands owned by the FileCommands type, alongside a CommandBase
 * subclass over ExecutableItem whose constructors pass a handler, a filter and optionally
 * validators straight to the base.
 */
#region Using Directives

using System.Windows.Input;

#endregion

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    #region FileCommands

    public class FileCommands : CommandBase<ExecutableItem>
    {
        #region Constructors

        /// <summary>
        /// Private, so only code inside FileCommands can create an instance; both constructors
        /// forward their arguments to CommandBase unchanged.
        /// </summary>
        private FileCommands(EntityHandler<ExecutableItem> exe, EntityFilter<ExecutableItem> prob)
            : base(exe, prob)
        {
        }

        private FileCommands(EntityHandler<ExecutableItem> exe, EntityFilter<ExecutableItem> prob, EntityMatcher<ExecutableItem>[] validators)
            : base(exe, prob, validators)
        {
        }

        #endregion

        #region Commands

        public static readonly RoutedCommand PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(FileCommands));

        public static readonly RoutedCommand SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(FileCommands));

        #endregion
    }

    #endregion
}
