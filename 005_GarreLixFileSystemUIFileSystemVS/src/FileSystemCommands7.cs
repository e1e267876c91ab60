/*
 * Defines a command type over DeclinedItemArgs whose private constructors hand a handler, a filter
 * and optionally an array of matchers to CommandBase, and exposes two static WPF routed commands
 * owned by this type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Linq.Expressions;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using stringId = System.UInt64;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class FileSystemCommands7 : CommandBase<DeclinedItemArgs>
    {
        /// <summary>
        /// Being private, these constructors can only be called from inside this class; this
        /// overload gives the base no matchers.
        /// </summary>
        private FileSystemCommands7(EntityHandler<DeclinedItemArgs> exe,
            EntityFilter<DeclinedItemArgs> prob)
            : base(exe, prob)
        {
        }

        private FileSystemCommands7(EntityHandler<DeclinedItemArgs> exe,
            EntityFilter<DeclinedItemArgs> prob,
            EntityMatcher<DeclinedItemArgs>[] validators)
            : base(exe, prob, validators)
        {
        }

        // Commands
        public static readonly RoutedCommand PrimaryCommand = new RoutedCommand("PrimaryCommand", typeof(FileSystemCommands7));
        /// <summary>
        /// The name and owner type passed here identify the command to WPF command routing.
        /// </summary>
        public static readonly RoutedCommand SecondaryCommand = new RoutedCommand("SecondaryCommand", typeof(FileSystemCommands7));
    };
}
