/*
 * Declares six shared routed commands (open, close, save, delete, rename and refresh) whose owner
 * type is ShellCommands9, so WPF elements can bind to these static instances. The class itself
 * only forwards a handler, a filter and optional matchers to CommandBase.
 */
using System.Windows;
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
  public class ShellCommands9: CommandBase<FileEntry6> {
    /// <summary>
    /// Both constructors are private, so code outside this class cannot create an instance and
    /// reaches only the static command fields.
    /// </summary>
    private ShellCommands9  (EntityHandler<FileEntry6> exe, EntityFilter<FileEntry6> prob) : base  (exe, prob) {}
    private ShellCommands9  (EntityHandler<FileEntry6> exe, EntityFilter<FileEntry6> prob
      , EntityMatcher<FileEntry6>[] validators) : base (exe, prob, validators) {}

    public static readonly RoutedCommand OpenCommand = new RoutedCommand ("OpenCommand", typeof(ShellCommands9));
    public static readonly RoutedCommand CloseCommand = new RoutedCommand ("CloseCommand", typeof(ShellCommands9));
    public static readonly RoutedCommand SaveCommand = new RoutedCommand ("SaveCommand", typeof(ShellCommands9));
    public static readonly RoutedCommand DeleteCommand = new RoutedCommand ("DeleteCommand", typeof(ShellCommands9));
    public static readonly RoutedCommand RenameCommand = new RoutedCommand ("RenameCommand", typeof(ShellCommands9));
    public static readonly RoutedCommand RefreshCommand = new RoutedCommand ("RefreshCommand", typeof(ShellCommands9));
  }
}
