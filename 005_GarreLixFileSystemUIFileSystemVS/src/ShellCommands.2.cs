using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// The command class of the shell.
    /// <para>
    /// Holds the routed commands that can be bound within xaml.
    /// </para>
    /// </summary>
    public class ShellCommands : CommandBase<BindingArgs>
    {
        /// <summary>
        /// Private, so only code inside this class can build an instance. The routed commands below
        /// are static and can be bound in xaml without any instance. This overload passes the
        /// handler and the filter to the base class unchanged.
        /// </summary>
        private ShellCommands(EntityHandler<BindingArgs> exe, EntityFilter<BindingArgs> prob) : base(exe, prob)
        {
        }
        
        /// <summary>
        /// Same as the two-argument overload, but also forwards the validators array as given. This
        /// class does no checking or copying of the array, so whatever rules apply to a null or
        /// empty array are those of the base class.
        /// </summary>
        private ShellCommands(EntityHandler<BindingArgs> exe, EntityFilter<BindingArgs> prob, EntityMatcher<BindingArgs>[] validators) : base(exe, prob, validators)
        {
        }
        
        /// <summary>
        /// The RoutedCommand for FirstCommand within xaml.
        /// </summary>
        public static readonly RoutedCommand FirstCommand = new RoutedCommand("FirstCommand", typeof(ShellCommands));
        
        /// <summary>
        /// The RoutedCommand for SecondCommand within xaml.
        /// </summary>
        public static readonly RoutedCommand SecondCommand = new RoutedCommand("SecondCommand", typeof(ShellCommands));
        
        /// <summary>
        /// The RoutedCommand for ThirdCommand within xaml.
        /// </summary>
        public static readonly RoutedCommand ThirdCommand = new RoutedCommand("ThirdCommand", typeof(ShellCommands));
        
        /// <summary>
        /// The RoutedCommand for FourthCommand within xaml.
        /// </summary>
        public static readonly RoutedCommand FourthCommand = new RoutedCommand("FourthCommand", typeof(ShellCommands));
        
        /// <summary>
        /// The RoutedCommand for FifthCommand within xaml.
        /// </summary>
        public static readonly RoutedCommand FifthCommand = new RoutedCommand("FifthCommand", typeof(ShellCommands));
        
        /// <summary>
        /// The RoutedCommand for SixthCommand within xaml.
        /// </summary>
        public static readonly RoutedCommand SixthCommand = new RoutedCommand("SixthCommand", typeof(ShellCommands));
        
        /// <summary>
        /// The RoutedCommand for SeventhCommand within xaml.
        /// </summary>
        public static readonly RoutedCommand SeventhCommand = new RoutedCommand("SeventhCommand", typeof(ShellCommands));
        
        /// <summary>
        /// The RoutedCommand for EighthCommand within xaml.
        /// </summary>
        public static readonly RoutedCommand EighthCommand = new RoutedCommand("EighthCommand", typeof(ShellCommands));
    }
}
