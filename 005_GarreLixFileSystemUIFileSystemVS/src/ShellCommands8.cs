/*
 * Declares two WPF routed commands owned by ShellCommands8, and a ChangeItem command whose private
 * constructors pass a handler, a filter and, optionally, matchers to CommandBase.
 */
using System.Windows;
using System.Windows.Input;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class ShellCommands8 : CommandBase<ChangeItem>
    {
        public static readonly RoutedCommand PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(ShellCommands8));
        public static readonly RoutedCommand SecondaryCommand    = new RoutedCommand("SecondaryCommand", typeof    (ShellCommands8));
        private ShellCommands8(EntityHandler<ChangeItem> exe, EntityFilter<ChangeItem> prob)
            : base(exe, prob) { }
        /// <summary>
        /// Same as the two-argument form, except the matcher array also goes to the base.
        /// </summary>
        private ShellCommands8(EntityHandler<ChangeItem> exe, EntityFilter<ChangeItem> prob, EntityMatcher<ChangeItem>[] validators)
            : base(exe, prob, validators) { }


    }
}
