/*
 * Declares thirteen WPF routed commands (open, save, save as, close, new, delete, rename, copy,
 * paste, cut, undo, redo and refresh) as static fields, so that UI elements can bind to them and
 * handlers can be attached through command bindings. The class derives from
 * CommandBase<EncryptedItem>. Its constructors hand a handler, a filter and optionally a validator
 * array to that base. Because both constructors are private, instances can be created only from
 * code inside this class.
 */
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  //
  public class ShellCommands4
    :
      CommandBase<EncryptedItem>
  {
    //
    //
    private ShellCommands4(EntityHandler<EncryptedItem> handler, EntityFilter<EncryptedItem> filter)
      : base(handler, filter)
    {
    }
    
    /// <summary>
    /// Passes the validator array to the base along with the handler and filter; the two-argument
    /// overload passes no validators.
    /// </summary>
    private ShellCommands4(EntityHandler<EncryptedItem> handler, EntityFilter<EncryptedItem> filter, EntityMatcher<EncryptedItem>[] validators)
      : base(handler, filter, validators)
    {
    }
    //
    public static readonly RoutedCommand
      OpenCommand
        = new RoutedCommand("OpenCommand", typeof(ShellCommands4));
    
    /// <summary>
    /// Each command is created with a name string equal to its field name and with this class as
    /// its owner type, like OpenCommand above.
    /// </summary>
    public static readonly RoutedCommand
      SaveCommand
        = new RoutedCommand("SaveCommand", typeof(ShellCommands4));
    
    public static readonly RoutedCommand
      SaveAsCommand
        = new RoutedCommand("SaveAsCommand", typeof(ShellCommands4));
    
    public static readonly RoutedCommand
      CloseCommand
        = new RoutedCommand("CloseCommand", typeof(ShellCommands4));
    
    public static readonly RoutedCommand
      NewCommand
        = new RoutedCommand("NewCommand", typeof(ShellCommands4));
    
    public static readonly RoutedCommand
      DeleteCommand
        = new RoutedCommand("DeleteCommand", typeof(ShellCommands4));
    
    public static readonly RoutedCommand
      RenameCommand
        = new RoutedCommand("RenameCommand", typeof(ShellCommands4));
    
    public static readonly RoutedCommand
      CopyCommand
        = new RoutedCommand("CopyCommand", typeof(ShellCommands4));
    
    public static readonly RoutedCommand
      PasteCommand
        = new RoutedCommand("PasteCommand", typeof(ShellCommands4));
    
    public static readonly RoutedCommand
      CutCommand
        = new RoutedCommand("CutCommand", typeof(ShellCommands4));
    
    public static readonly RoutedCommand
      UndoCommand
        = new RoutedCommand("UndoCommand", typeof(ShellCommands4));
    
    public static readonly RoutedCommand
      RedoCommand
        = new RoutedCommand("RedoCommand", typeof(ShellCommands4));
    
    public static readonly RoutedCommand
      RefreshCommand
        = new RoutedCommand("RefreshCommand", typeof(ShellCommands4));
    //
  }
  
}
