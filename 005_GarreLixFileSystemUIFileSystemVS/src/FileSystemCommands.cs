/*
 * Declares the routed commands for copy, cut, paste, delete, rename and refresh, plus a command
 * class over DbItem. Its private constructors hand a handler, a filter and optional validators
 * straight to the base class.
 */
using System.Linq.Expressions;

//Bindings
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Effects;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class FileSystemCommands:CommandBase<DbItem>
    {
        //Constructors
		private FileSystemCommands(EntityHandler<DbItem> exe, EntityFilter<DbItem> prob) : 
			base(exe, prob)
        {
        }

        /// <summary>
        /// Differs from the two-argument form only in also passing the validator array to the base
        /// class.
        /// </summary>
        private FileSystemCommands(EntityHandler<DbItem> exe, EntityFilter<DbItem> prob, EntityMatcher<DbItem>[] validators) : 
			base(exe, prob, validators)
		{
		}

        //Instance Command
		public static readonly RoutedCommand CopyCommand = new RoutedCommand("CopyCommand", typeof(FileSystemCommands));
        public static readonly RoutedCommand CutCommand = new RoutedCommand("CutCommand", typeof(FileSystemCommands));

        //Modification Command
        public static readonly RoutedCommand PasteCommand = new RoutedCommand("PasteCommand", typeof(FileSystemCommands));
        public static readonly RoutedCommand DeleteCommand = new RoutedCommand("DeleteCommand", typeof(FileSystemCommands));
        public static readonly RoutedCommand RenameCommand = new RoutedCommand("RenameCommand", typeof(FileSystemCommands));
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(FileSystemCommands));
    }
}
