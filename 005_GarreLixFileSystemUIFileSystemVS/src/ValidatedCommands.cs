/*
 * Declares WPF routed commands for item operations (import, export, refresh, rename, move, copy,
 * paste, cut, select all, delete, properties) as static fields on a class built over CommandBase
 * of StoreItem. The routed commands hold no logic: WPF routes each one through the element tree to
 * whatever CommandBinding handles it.
 */
using System.CodeDom.Compiler;
using System.Data.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.XPath;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public class ValidatedCommands : CommandBase<StoreItem> {
        
        /// <summary>
        /// Private, so only code inside this class can create instances; this form passes a handler
        /// and filter to the base with no validators.
        /// </summary>
        private ValidatedCommands(EntityHandler<StoreItem> exe, EntityFilter<StoreItem> prob) : 
                base(exe, prob) {
        }
        
        /// <summary>
        /// Like the two-argument form, but also forwards an array of matchers that the base
        /// receives as validators.
        /// </summary>
        private ValidatedCommands(EntityHandler<StoreItem> exe, EntityFilter<StoreItem> prob, EntityMatcher<StoreItem>[] validators) : 
                base(exe, prob, validators) {
        }

        /// <summary>
        /// Each command is named after its field and owned by this type; being static readonly, one
        /// instance is shared by every binding that refers to it.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand ImportCommand = new System.Windows.Input.RoutedCommand("ImportCommand", typeof(ValidatedCommands));

        public static readonly System.Windows.Input.RoutedCommand ExportCommand = new System.Windows.Input.RoutedCommand("ExportCommand", typeof(ValidatedCommands));

        public static readonly System.Windows.Input.RoutedCommand RefreshCommand = new System.Windows.Input.RoutedCommand("RefreshCommand", typeof(ValidatedCommands));

        public static readonly System.Windows.Input.RoutedCommand RenameCommand = new System.Windows.Input.RoutedCommand("RenameCommand", typeof(ValidatedCommands));

        public static readonly System.Windows.Input.RoutedCommand MoveCommand = new System.Windows.Input.RoutedCommand("MoveCommand", typeof(ValidatedCommands));

        public static readonly System.Windows.Input.RoutedCommand CopyCommand = new System.Windows.Input.RoutedCommand("CopyCommand", typeof(ValidatedCommands));

        public static readonly System.Windows.Input.RoutedCommand PasteCommand = new System.Windows.Input.RoutedCommand("PasteCommand", typeof(ValidatedCommands));

        public static readonly System.Windows.Input.RoutedCommand CutCommand = new System.Windows.Input.RoutedCommand("CutCommand", typeof(ValidatedCommands));

        public static readonly System.Windows.Input.RoutedCommand SelectAllCommand = new System.Windows.Input.RoutedCommand("SelectAllCommand", typeof(ValidatedCommands));

        public static readonly System.Windows.Input.RoutedCommand DeleteCommand = new System.Windows.Input.RoutedCommand("DeleteCommand", typeof(ValidatedCommands));

        public static readonly System.Windows.Input.RoutedCommand PropertiesCommand = new System.Windows.Input.RoutedCommand("PropertiesCommand", typeof(ValidatedCommands));
    }
}
