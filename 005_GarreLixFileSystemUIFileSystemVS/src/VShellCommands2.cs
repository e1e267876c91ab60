/*
 * Defines fourteen WPF routed commands as shared static fields, plus a CommandBase subclass over
 * FileItem13 whose only code forwards a handler, a filter and optional matchers to the base
 * constructor. The commands contain no logic of their own: WPF routes each one through the element
 * tree until a CommandBinding for that exact command object handles it. Both constructors are
 * private, so only code inside this class can create an instance.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    
    
    public class VShellCommands2 : CommandBase<FileItem13> {
        
        /// <summary>
        /// Each command object is created once, when the type initializes, and the field is
        /// readonly. Bindings and inputs therefore match it by object identity: two commands built
        /// with the same name and owner type are still different commands.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand CommandOne = new System.Windows.Input.RoutedCommand("CommandOne", typeof(VShellCommands2));
        
        public static readonly System.Windows.Input.RoutedCommand CommandTwo = new System.Windows.Input.RoutedCommand("CommandTwo", typeof(VShellCommands2));
        
        public static readonly System.Windows.Input.RoutedCommand CommandThree = new System.Windows.Input.RoutedCommand("CommandThree", typeof(VShellCommands2));
        
        public static readonly System.Windows.Input.RoutedCommand CommandFour = new System.Windows.Input.RoutedCommand("CommandFour", typeof(VShellCommands2));
        
        public static readonly System.Windows.Input.RoutedCommand CommandFive = new System.Windows.Input.RoutedCommand("CommandFive", typeof(VShellCommands2));
        
        public static readonly System.Windows.Input.RoutedCommand CommandSix = new System.Windows.Input.RoutedCommand("CommandSix", typeof(VShellCommands2));
        
        public static readonly System.Windows.Input.RoutedCommand CommandSeven = new System.Windows.Input.RoutedCommand("CommandSeven", typeof(VShellCommands2));
        
        public static readonly System.Windows.Input.RoutedCommand CommandEight = new System.Windows.Input.RoutedCommand("CommandEight", typeof(VShellCommands2));
        
        public static readonly System.Windows.Input.RoutedCommand CommandNine = new System.Windows.Input.RoutedCommand("CommandNine", typeof(VShellCommands2));
        
        public static readonly System.Windows.Input.RoutedCommand CommandTen = new System.Windows.Input.RoutedCommand("CommandTen", typeof(VShellCommands2));
        
        public static readonly System.Windows.Input.RoutedCommand CommandEleven = new System.Windows.Input.RoutedCommand("CommandEleven", typeof(VShellCommands2));
        
        public static readonly System.Windows.Input.RoutedCommand CommandTwelve = new System.Windows.Input.RoutedCommand("CommandTwelve", typeof(VShellCommands2));
        
        public static readonly System.Windows.Input.RoutedCommand CommandThirteen = new System.Windows.Input.RoutedCommand("CommandThirteen", typeof(VShellCommands2));
        
        public static readonly System.Windows.Input.RoutedCommand CommandFourteen = new System.Windows.Input.RoutedCommand("CommandFourteen", typeof(VShellCommands2));
        
        /// <summary>
        /// Forwards the handler and filter unchanged to the base constructor, with no matchers.
        /// </summary>
        private VShellCommands2(EntityHandler<FileItem13> exe, EntityFilter<FileItem13> prob) : 
                base(exe, prob) {
        }
        
        /// <summary>
        /// Works like the two-argument form, but also forwards the matcher array to the base
        /// unchanged.
        /// </summary>
        private VShellCommands2(EntityHandler<FileItem13> exe, EntityFilter<FileItem13> prob, EntityMatcher<FileItem13>[] validators) : 
                base(exe, prob, validators) {
        }
    }
}
