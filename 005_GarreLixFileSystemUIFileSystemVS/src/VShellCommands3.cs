/*
 * Declares six WPF routed commands owned by this class, plus a command type over FileItem9 whose
 * private constructors pass a handler, a filter and optional matchers to CommandBase. The commands
 * do nothing on their own; CommandBinding objects on UI elements supply their behavior.
 */
using System.Windows;
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class VShellCommands3 : CommandBase<FileItem9>
    {
        #region Variables

        /// <summary>
        /// Private, so only code in this class can create instances; no matchers are passed.
        /// </summary>
        private VShellCommands3(EntityHandler<FileItem9> exe, EntityFilter<FileItem9> prob)
            :
            base(exe, prob)
        {
        }

        /// <summary>
        /// Passes the matcher array through to the base as given.
        /// </summary>
        private VShellCommands3(EntityHandler<FileItem9> exe, EntityFilter<FileItem9> prob,
                            EntityMatcher<FileItem9>[] validators)
            :
                base(exe, prob, validators)
        {
        }
        #endregion
        #region Statics
        /// <summary>
        /// The name and owner type identify each command when WPF routes it up the element tree.
        /// </summary>
        public static readonly RoutedCommand FirstCommand = new RoutedCommand("FirstCommand",
                                                                           typeof(VShellCommands3));
        public static readonly RoutedCommand SecondCommand = new RoutedCommand("SecondCommand",
                                                                            typeof(VShellCommands3));
        public static readonly RoutedCommand ThirdCommand = new RoutedCommand("ThirdCommand",
                                                                            typeof(VShellCommands3));
        public static readonly RoutedCommand FourthCommand = new RoutedCommand("FourthCommand",
                                                                           typeof(VShellCommands3));
        public static readonly RoutedCommand FifthCommand = new RoutedCommand("FifthCommand",
                                                                           typeof(VShellCommands3));
        public static readonly RoutedCommand SixthCommand = new RoutedCommand("SixthCommand",
                                                                            typeof(VShellCommands3));
        #endregion

    }
}
