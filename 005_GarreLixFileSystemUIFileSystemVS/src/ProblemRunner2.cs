/*
 * Declares six WPF routed commands owned by a command type over FileEntryModel entries, and gives
 * that type two private constructors that pass a handler, a filter and optional matchers to
 * CommandBase.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    #region Internal or Private Declaration
    public class ProblemRunner2 : CommandBase< FileEntryModel > {
        /// <summary>
        /// Being private, this constructor can be called only from inside this class.
        /// </summary>
        private ProblemRunner2( EntityHandler<FileEntryModel> exe, EntityFilter<FileEntryModel> prob ) : base( exe, prob ) { }
        /// <summary>
        /// Also forwards the matcher array to the base.
        /// </summary>
        private ProblemRunner2( EntityHandler<FileEntryModel> exe, EntityFilter<FileEntryModel> prob, EntityMatcher<FileEntryModel>[] validators ) : base( exe, prob, validators ) { }
        #endregion
        #region Commands
        /// <summary>
        /// WPF matches a CommandBinding by command instance, not by name, so bindings must refer to
        /// these static fields.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand FirstCommand = new System.Windows.Input.RoutedCommand( "FirstCommand", typeof( FileSystemVShellDB.ProblemRunner2 ) );
        public static readonly System.Windows.Input.RoutedCommand SecondCommand = new System.Windows.Input.RoutedCommand( "SecondCommand", typeof( FileSystemVShellDB.ProblemRunner2 ) );
        public static readonly System.Windows.Input.RoutedCommand ThirdCommand = new System.Windows.Input.RoutedCommand( "ThirdCommand", typeof( FileSystemVShellDB.ProblemRunner2 ) );
        public static readonly System.Windows.Input.RoutedCommand FourthCommand = new System.Windows.Input.RoutedCommand( "FourthCommand", typeof( FileSystemVShellDB.ProblemRunner2 ) );
        public static readonly System.Windows.Input.RoutedCommand FifthCommand = new System.Windows.Input.RoutedCommand( "FifthCommand", typeof( FileSystemVShellDB.ProblemRunner2 ) );
        public static readonly System.Windows.Input.RoutedCommand SixthCommand = new System.Windows.Input.RoutedCommand( "SixthCommand", typeof( FileSystemVShellDB.ProblemRunner2 ) );
        #endregion
    }
}
