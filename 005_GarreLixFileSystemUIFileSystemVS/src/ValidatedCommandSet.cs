/*
 * Declares six WPF routed commands owned by a command class for FileEntry3 items, whose
 * constructors pass an execute handler, a filter and optionally matchers to CommandBase.
 */
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class ValidatedCommandSet : CommandBase<FileEntry3>
    {
        /// <summary>
        /// Private, so only code inside this class can create instances; both overloads forward
        /// their arguments unchanged.
        /// </summary>
        private ValidatedCommandSet(EntityHandler<FileEntry3> exe, EntityFilter<FileEntry3> prob) : base(exe, prob) { }
        private ValidatedCommandSet(EntityHandler<FileEntry3> exe, EntityFilter<FileEntry3> prob, EntityMatcher<FileEntry3>[] validators) : base(exe, prob, validators) { }

        /// <summary>
        /// Each command names this class as its owner type and is shared through a static field.
        /// </summary>
        public static readonly RoutedCommand FirstCommand = new RoutedCommand("_374765115", typeof(ValidatedCommandSet));
        public static readonly RoutedCommand SecondCommand = new RoutedCommand("__110778824", typeof(ValidatedCommandSet));
        public static readonly RoutedCommand ThirdCommand = new RoutedCommand("_1890143693", typeof(ValidatedCommandSet));
        public static readonly RoutedCommand FourthCommand = new RoutedCommand("_830665501", typeof(ValidatedCommandSet));
        public static readonly RoutedCommand FifthCommand = new RoutedCommand("_116438422", typeof(ValidatedCommandSet));
        public static readonly RoutedCommand SixthCommand = new RoutedCommand("_2021210569", typeof(ValidatedCommandSet));
    }
}
