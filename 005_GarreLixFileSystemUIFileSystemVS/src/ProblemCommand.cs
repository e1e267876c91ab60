/*
 * Wraps a handler, filter and optional matchers for FileClosedArgs in CommandBase, and exposes two
 * WPF routed commands owned by this class.
 */
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class ProblemCommand: CommandBase<FileClosedArgs>
    {
        /// <summary>
        /// Both commands name this class as owner, which WPF uses to identify them.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand RunCommand = new System.Windows.Input.RoutedCommand("RunCommand", typeof(ProblemCommand));
        public static readonly System.Windows.Input.RoutedCommand StopCommand = new System.Windows.Input.RoutedCommand("StopCommand", typeof(ProblemCommand));
    
        /// <summary>
        /// Private, so only this class can create instances.
        /// </summary>
        private ProblemCommand(EntityHandler<FileClosedArgs> exe, EntityFilter<FileClosedArgs> prob)
            :base(exe, prob)
        {

        }
        /// <summary>
        /// Also forwards the matcher array to the base.
        /// </summary>
        private ProblemCommand(EntityHandler<FileClosedArgs> exe, EntityFilter<FileClosedArgs> prob, EntityMatcher<FileClosedArgs>[] validators)
            : base(exe, prob, validators)
        {

        }
    }
}
