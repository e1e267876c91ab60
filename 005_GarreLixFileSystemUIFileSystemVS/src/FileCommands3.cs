/*
 * Defines a command type for FileEntryViewModel3 items on top of CommandBase, plus two static
 * routed commands that WPF elements can bind to. Both constructors are private and hand a handler,
 * a filter and optionally validators to the base class, so only code inside this class can create
 * instances.
 */
using System.Windows.Input;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows.Controls;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using System.Windows;
using System.Data.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class FileCommands3 : CommandBase<FileEntryViewModel3>
    {
        private FileCommands3(EntityHandler<FileEntryViewModel3> exe, EntityFilter<FileEntryViewModel3> prob) : base(exe, prob) {}
        
        private FileCommands3(EntityHandler<FileEntryViewModel3> exe, EntityFilter<FileEntryViewModel3> prob, EntityMatcher<FileEntryViewModel3>[] validators) : base(exe, prob, validators) {}        
        
        public static readonly RoutedCommand PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(FileCommands3));
        
        public static readonly RoutedCommand SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(FileCommands3));
    }
}
