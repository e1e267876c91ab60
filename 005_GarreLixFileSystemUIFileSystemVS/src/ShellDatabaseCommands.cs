/*
 * Declares eleven shared WPF routed commands owned by this class, plus two private constructors
 * that pass a FileItemView handler, a filter and, in one case, an array of matchers straight to
 * CommandBase.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
  public class ShellDatabaseCommands : CommandBase<FileItemView> {
    /// <summary>
    /// Private, so only code inside this class can create instances; it adds nothing beyond the
    /// base constructor.
    /// </summary>
    private ShellDatabaseCommands(EntityHandler<FileItemView> exe, EntityFilter<FileItemView> prob) : base(exe, prob) { }
    /// <summary>
    /// Same as the constructor above, but it also forwards the matcher array unchanged to the base.
    /// </summary>
    private ShellDatabaseCommands(EntityHandler<FileItemView> exe, EntityFilter<FileItemView> prob, EntityMatcher<FileItemView>[] validators) : base(exe, prob, validators) { }
    /// <summary>
    /// A RoutedCommand runs no logic itself; it raises routed events that a CommandBinding in the
    /// element tree handles. Bindings match by instance, so binding and invoking must use this same
    /// static field.
    /// </summary>
    public static readonly RoutedCommand VShellCommand01 = new RoutedCommand("VShellCommand01", typeof(ShellDatabaseCommands));
    public static readonly RoutedCommand VShellCommand02 = new RoutedCommand("VShellCommand02", typeof(ShellDatabaseCommands));
    public static readonly RoutedCommand VShellCommand03 = new RoutedCommand("VShellCommand03", typeof(ShellDatabaseCommands));
    public static readonly RoutedCommand VShellCommand04 = new RoutedCommand("VShellCommand04", typeof(ShellDatabaseCommands));
    public static readonly RoutedCommand VShellCommand05 = new RoutedCommand("VShellCommand05", typeof(ShellDatabaseCommands));
    public static readonly RoutedCommand VShellCommand06 = new RoutedCommand("VShellCommand06", typeof(ShellDatabaseCommands));
    public static readonly RoutedCommand VShellCommand07 = new RoutedCommand("VShellCommand07", typeof(ShellDatabaseCommands));
    public static readonly RoutedCommand VShellCommand08 = new RoutedCommand("VShellCommand08", typeof(ShellDatabaseCommands));
    public static readonly RoutedCommand VShellCommand09 = new RoutedCommand("VShellCommand09", typeof(ShellDatabaseCommands));
    public static readonly RoutedCommand VShellCommand10 = new RoutedCommand("VShellCommand10", typeof(ShellDatabaseCommands));
    /// <summary>
    /// As with each command above, the name string equals the field name, and
    /// typeof(ShellDatabaseCommands) records this class as the owner type.
    /// </summary>
    public static readonly RoutedCommand VShellCommand11 = new RoutedCommand("VShellCommand11", typeof(ShellDatabaseCommands));
  }
}
