/*
 * Declares two WPF routed commands owned by this type, and private constructors that pass a
 * handler, a filter and optional validators for share-entry change records to the base command
 * class.
 */
using System.Data.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class FileSystemShellCommands : CommandBase<ShareEntryChangeRecord>
    {
        public static readonly RoutedCommand
            ExecuteCommand = new RoutedCommand("ExecuteCommand", typeof(FileSystemShellCommands)),
            ValidateCommand = new RoutedCommand("ValidateCommand", typeof(FileSystemShellCommands));
        
        private FileSystemShellCommands(EntityHandler<ShareEntryChangeRecord> exe, EntityFilter<ShareEntryChangeRecord> prob) : base( exe, prob ) { }
        /// <summary>
        /// Both constructors are private, so only code inside this class can create instances.
        /// </summary>
        private FileSystemShellCommands(EntityHandler<ShareEntryChangeRecord> exe, EntityFilter<ShareEntryChangeRecord> prob, EntityMatcher<ShareEntryChangeRecord>[] validators) : base( exe, prob, validators ) { }
    }
}
