/*
 * Declares five routed commands owned by GatewayCommands, plus a ListItem command type whose
 * constructors pass a handler, a filter and optional matchers to CommandBase.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Windows.Input;

    public class GatewayCommands : CommandBase<ListItem>
    {
        /// <summary>
        /// Each field is a separate static instance, identified by the name and owner type passed
        /// here.
        /// </summary>
        public static readonly RoutedCommand FirstCommand = new RoutedCommand("FirstCommand", typeof(GatewayCommands));
        public static readonly RoutedCommand SecondCommand = new RoutedCommand("SecondCommand", typeof(GatewayCommands));
        public static readonly RoutedCommand ThirdCommand = new RoutedCommand("ThirdCommand", typeof(GatewayCommands));
        public static readonly RoutedCommand FourthCommand = new RoutedCommand("FourthCommand", typeof(GatewayCommands));
        public static readonly RoutedCommand FifthCommand = new RoutedCommand("FifthCommand", typeof(GatewayCommands));

        #region Constructors
        /// <summary>
        /// Both constructors are private, so instances can only be created from inside this class.
        /// </summary>
        private GatewayCommands(EntityHandler<ListItem> exe, EntityFilter<ListItem> prob)
            : base(exe, prob)
        {
        }
        /// <summary>
        /// Like the constructor above, but also forwards the validators array to the base.
        /// </summary>
        private GatewayCommands(EntityHandler<ListItem> exe, EntityFilter<ListItem> prob,
            EntityMatcher<ListItem>[] validators)
            : base(exe, prob, validators)
        {
        }
        #endregion
    }
}
