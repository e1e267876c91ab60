/*
 * Declares seven WPF routed commands owned by FileSystemCommands9; the class also extends
 * CommandBase over FileItem8, but only code inside it can build an instance.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Windows.Input;
    
    
    public class FileSystemCommands9 : CommandBase<FileItem8>
    {

        /// <summary>
        /// Private, so only this class can create instances; both arguments pass straight to
        /// CommandBase.
        /// </summary>
        private FileSystemCommands9(EntityHandler<FileItem8> exe, EntityFilter<FileItem8> prob) :
                base(exe, prob)
        {
        }

        /// <summary>
        /// Also hands CommandBase an array of EntityMatcher validators.
        /// </summary>
        private FileSystemCommands9(EntityHandler<FileItem8> exe, EntityFilter<FileItem8> prob, EntityMatcher<FileItem8>[] validators) :
                base(exe, prob, validators)
        {
        }

        /// <summary>
        /// Each command gets its own name and this class as owner type; a RoutedCommand does no
        /// work itself but is routed through the element tree to a CommandBinding that handles it.
        /// </summary>
        public static readonly RoutedCommand FileSystemCommand1 = new RoutedCommand("FileSystemCommand1", typeof(FileSystemCommands9));

        public static readonly RoutedCommand FileSystemCommand2 = new RoutedCommand("FileSystemCommand2", typeof(FileSystemCommands9));

        public static readonly RoutedCommand FileSystemCommand3 = new RoutedCommand("FileSystemCommand3", typeof(FileSystemCommands9));

        public static readonly RoutedCommand FileSystemCommand4 = new RoutedCommand("FileSystemCommand4", typeof(FileSystemCommands9));

        public static readonly RoutedCommand FileSystemCommand5 = new RoutedCommand("FileSystemCommand5", typeof(FileSystemCommands9));

        public static readonly RoutedCommand FileSystemCommand6 = new RoutedCommand("FileSystemCommand6", typeof(FileSystemCommands9));

        /// <summary>
        /// Last of the seven; a new command would follow the same name-and-owner pattern.
        /// </summary>
        public static readonly RoutedCommand FileSystemCommand7 = new RoutedCommand("FileSystemCommand7", typeof(FileSystemCommands9));
    }
}
