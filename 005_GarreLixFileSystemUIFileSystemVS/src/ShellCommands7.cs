/*
 * Defines a FileItem4 command type built on CommandBase and two WPF routed commands registered
 * with ShellCommands7 as their owner.
 */
using SysDiag = System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using Microsoft.Win32;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public class ShellCommands7 : CommandBase<FileItem4> {
        /// <summary>
        /// Both constructors are private, so instances can only be created from inside this class.
        /// </summary>
        private ShellCommands7(EntityHandler<FileItem4> exe, EntityFilter<FileItem4> prob) : base(exe, prob) { }
        private ShellCommands7(EntityHandler<FileItem4> exe, EntityFilter<FileItem4> prob, EntityMatcher<FileItem4>[] validators) : base(exe, prob, validators) { }
        /// <summary>
        /// Static readonly, so every binding shares one instance per command.
        /// </summary>
        public static readonly RoutedCommand PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(ShellCommands7));
        public static readonly RoutedCommand SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(ShellCommands7));
    }
}
