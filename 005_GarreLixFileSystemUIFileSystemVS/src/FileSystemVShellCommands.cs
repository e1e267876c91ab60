/*
 * Declares five WPF routed commands owned by this type, and a CommandBase<FolderLink> subclass
 * whose private constructors pass an entity handler, a filter and optionally validators to the
 * base, so only code inside the class can create instances.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Windows.Input;

    public class FileSystemVShellCommands : CommandBase<FolderLink>
    {
        #region View Constructors

        private FileSystemVShellCommands(EntityHandler<FolderLink> exe, EntityFilter<FolderLink> ex) 
            : base(exe, ex)
        {
        }

        /// <summary>
        /// This overload also passes the base an array of EntityMatcher validators; the
        /// two-argument overload leaves validators to the base.
        /// </summary>
        private FileSystemVShellCommands(
            EntityHandler<FolderLink> exe,
            EntityFilter<FolderLink> ex,
            EntityMatcher<FolderLink>[] validators)
            : base(exe, ex, validators)
        {
        }

        #endregion View Constructors

        #region Modifying View Commands

        /// <summary>
        /// Each command is identified by its name and this owner type; a RoutedCommand does nothing
        /// itself, so a command binding in the UI must handle it.
        /// </summary>
        public static readonly RoutedCommand FirstCommand =
            new RoutedCommand("FirstCommand", typeof(FileSystemVShellCommands));
        public static readonly RoutedCommand SecondCommand =
            new RoutedCommand("SecondCommand", typeof(FileSystemVShellCommands));
        public static readonly RoutedCommand ThirdCommand =
            new RoutedCommand("ThirdCommand", typeof(FileSystemVShellCommands));
        public static readonly RoutedCommand FourthCommand =
            new RoutedCommand("FourthCommand", typeof(FileSystemVShellCommands));
        public static readonly RoutedCommand FifthCommand =
            new RoutedCommand("FifthCommand", typeof(FileSystemVShellCommands));

        #endregion Modifying View Commands
    }
}
