/*
 * Declares three WPF routed commands owned by this type that views can bind to, on a command base
 * over FileItemView whose private constructors pass an executor, a filter and optional validators
 * straight to the base.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class CommandSet4 : CommandBase<FileItemView>
    {
        private CommandSet4(EntityHandler<FileItemView> exe, EntityFilter<FileItemView> prob) : base(exe, prob) { }
        private CommandSet4(EntityHandler<FileItemView> exe, EntityFilter<FileItemView> prob, EntityMatcher<FileItemView>[] validators)
            : base(exe, prob, validators) { }

        public static readonly RoutedCommand PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(CommandSet4));
        public static readonly RoutedCommand SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(CommandSet4));
        public static readonly RoutedCommand TertiaryCommand = new RoutedCommand("TertiaryCommand", typeof(CommandSet4));
    }
}
