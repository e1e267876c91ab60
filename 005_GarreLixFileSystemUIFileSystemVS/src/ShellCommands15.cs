/*
 * Declares nine WPF routed commands as static fields owned by ShellCommands15, and a CommandBase
 * subclass for LinkChangeRecord whose two private constructors forward a handler, a filter and
 * optionally an array of matchers to the base class. The commands belong to the type rather than
 * to any instance.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{

public class ShellCommands15 : CommandBase<LinkChangeRecord>
{
/// <summary>
/// Each command is built once, when the class is initialized, from its string name and this class
/// as owner type; RoutedCommand rejects a null or empty name.
/// </summary>
public static readonly System.Windows.Input.RoutedCommand FirstCommand = 
    new System.Windows.Input.RoutedCommand("_374765115", typeof(ShellCommands15));
public static readonly System.Windows.Input.RoutedCommand SecondCommand = 
    new System.Windows.Input.RoutedCommand("__110778824", typeof(ShellCommands15));
public static readonly System.Windows.Input.RoutedCommand ThirdCommand = 
    new System.Windows.Input.RoutedCommand("__976696642", typeof(ShellCommands15));
public static readonly System.Windows.Input.RoutedCommand FourthCommand = 
    new System.Windows.Input.RoutedCommand("_2035038590", typeof(ShellCommands15));
public static readonly System.Windows.Input.RoutedCommand FifthCommand = 
    new System.Windows.Input.RoutedCommand("__624315084", typeof(ShellCommands15));
public static readonly System.Windows.Input.RoutedCommand SixthCommand = 
    new System.Windows.Input.RoutedCommand("_1831983325", typeof(ShellCommands15));
public static readonly System.Windows.Input.RoutedCommand SeventhCommand = 
    new System.Windows.Input.RoutedCommand("_171445853", typeof(ShellCommands15));
public static readonly System.Windows.Input.RoutedCommand EighthCommand = 
    new System.Windows.Input.RoutedCommand("__1638233560", typeof(ShellCommands15));
public static readonly System.Windows.Input.RoutedCommand NinthCommand = 
    new System.Windows.Input.RoutedCommand("__546327471", typeof(ShellCommands15));
/// <summary>
/// Hands the handler and filter unchanged to CommandBase; being private, it can be called only from
/// code inside this class.
/// </summary>
private ShellCommands15(
    EntityHandler<LinkChangeRecord> exe,
    EntityFilter<LinkChangeRecord> prob)
    : base(exe, prob)
{
}
/// <summary>
/// Same as the other constructor, but also passes the array of matchers on to the base class.
/// </summary>
private ShellCommands15(
    EntityHandler<LinkChangeRecord> exe,
    EntityFilter<LinkChangeRecord> prob,
    EntityMatcher<LinkChangeRecord>[] validators)
    : base(exe, prob, validators)
{
}
}

}
