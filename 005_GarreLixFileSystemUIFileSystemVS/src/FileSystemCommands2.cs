/*
 * Declares six WPF routed commands as shared static fields owned by this class; its constructors
 * hand an ExportedItemArgs handler, filter and optional matchers straight to CommandBase.
 */
using System.Windows.Input;
using System.Windows;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class FileSystemCommands2
        : CommandBase<ExportedItemArgs>
    {
        FileSystemCommands2(EntityHandler<ExportedItemArgs> exe, EntityFilter<ExportedItemArgs> prob): base(exe, prob)
        {
        }
        /// <summary>
        /// Same as the two-argument form, but also passes an array of matchers to the base.
        /// </summary>
        FileSystemCommands2(EntityHandler<ExportedItemArgs> exe, EntityFilter<ExportedItemArgs> prob, EntityMatcher<ExportedItemArgs>[] validators) : base(exe, prob, validators)
        {
        }
        /// <summary>
        /// Routed commands hold no logic: invoking one routes through the element tree to a
        /// CommandBinding. Being static readonly, every binding shares the same instance.
        /// </summary>
        public static readonly RoutedCommand
            PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(FileSystemCommands2)),
            SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(FileSystemCommands2)),
            TertiaryCommand = new RoutedCommand("TertiaryCommand", typeof(FileSystemCommands2)),
            QuaternaryCommand = new RoutedCommand("QuaternaryCommand", typeof(FileSystemCommands2)),
            QuinaryCommand = new RoutedCommand("QuinaryCommand", typeof(FileSystemCommands2)),
            SenaryCommand = new RoutedCommand("SenaryCommand", typeof(FileSystemCommands2));
    }
}
