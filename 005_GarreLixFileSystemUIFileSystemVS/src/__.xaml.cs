/*
 * Declares six WPF routed commands as static fields on a command class for FileItem15 entities,
 * plus two private constructors that pass an execute handler, a filter and optionally an array of
 * matchers to CommandBase<FileItem15>. The commands are static, so they exist once per process and
 * bindings can reference them by field without an instance. Each RoutedCommand's name matches its
 * field, and its owner type is this class.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// A RoutedCommand holds no execution logic of its own. Execute and CanExecute are routed
    /// through the element tree to whichever CommandBinding handles them.
    /// </summary>
    public class FileSystemShellCommands2 : CommandBase<FileItem15> {
        
        #region 常量
        #region Commands
        
        /// <summary>
        /// 定义Commands
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand FirstShellCommand = new System.Windows.Input.RoutedCommand("FirstShellCommand", typeof(FileSystemShellCommands2));
        
        /// <summary>
        /// 定义Commands
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand SecondShellCommand = new System.Windows.Input.RoutedCommand("SecondShellCommand", typeof(FileSystemShellCommands2));
        
        /// <summary>
        /// 定义Commands
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand ThirdShellCommand = new System.Windows.Input.RoutedCommand("ThirdShellCommand", typeof(FileSystemShellCommands2));
        
        /// <summary>
        /// 定义Commands
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand FourthShellCommand = new System.Windows.Input.RoutedCommand("FourthShellCommand", typeof(FileSystemShellCommands2));
        
        /// <summary>
        /// 定义Commands
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand FifthShellCommand = new System.Windows.Input.RoutedCommand("FifthShellCommand", typeof(FileSystemShellCommands2));
        
        /// <summary>
        /// 定义Commands
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand SixthShellCommand = new System.Windows.Input.RoutedCommand("SixthShellCommand", typeof(FileSystemShellCommands2));
        #endregion
        #endregion
        
        /// <summary>
        /// Because the constructors are private, only code inside this class can create instances.
        /// </summary>
        private FileSystemShellCommands2(EntityHandler<FileItem15> exe, EntityFilter<FileItem15> prob) : 
                base(exe, prob) {
        }
        
        /// <summary>
        /// The validators array is passed to the base unchanged.
        /// </summary>
        private FileSystemShellCommands2(EntityHandler<FileItem15> exe, EntityFilter<FileItem15> prob, EntityMatcher<FileItem15>[] validators) : 
                base(exe, prob, validators) {
        }
    }
}
