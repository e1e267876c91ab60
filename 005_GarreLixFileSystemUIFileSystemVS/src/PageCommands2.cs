/*
 * Declares six routed commands for pages of FileChangeNotice items on top of CommandBase, which
 * takes handler, filter and optional matcher delegates. Both constructors are private, so only
 * code inside PageCommands2 can create instances.
 */
using System.Windows.Input;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class PageCommands2 : CommandBase<FileChangeNotice>
    {

        private PageCommands2(EntityHandler<FileChangeNotice> exe, EntityFilter<FileChangeNotice> prob) : base(exe, prob) { }
        private PageCommands2(EntityHandler<FileChangeNotice> exe, EntityFilter<FileChangeNotice> prob, EntityMatcher<FileChangeNotice>[] validators) : base(exe, prob, validators) { }


        /// <summary>
        /// Each static field is the command's single identity for every binding to it; the string
        /// becomes the command's Name, and PageCommands2 is its OwnerType.
        /// </summary>
        public static readonly RoutedCommand PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(PageCommands2));

        public static readonly RoutedCommand SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(PageCommands2));

        public static readonly RoutedCommand TertiaryCommand = new RoutedCommand("TertiaryCommand", typeof(PageCommands2));

        public static readonly RoutedCommand QuaternaryCommand = new RoutedCommand("QuaternaryCommand", typeof(PageCommands2));

        public static readonly RoutedCommand QuinaryCommand = new RoutedCommand("QuinaryCommand", typeof(PageCommands2));

        public static readonly RoutedCommand SenaryCommand = new RoutedCommand("SenaryCommand", typeof(PageCommands2));
    }


}
