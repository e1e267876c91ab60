/*
 * Routed event arguments that carry a RoutedPayload alongside the standard routed-event data. The
 * three constructors only forward to RoutedEventArgs, so Payload stays null until whoever raises
 * the event sets it.
 */
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.DataProviders;
using GarreLix.FileSystem.VShell.Controls;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell.RoutedEvents
{
    public class RegistrationRoutedEventArgs : RoutedEventArgs
    {
        public RegistrationRoutedEventArgs()
            : base()
        {
        }

        public RegistrationRoutedEventArgs(RoutedEvent ev)
            : base(ev)
        {
        }

        public RegistrationRoutedEventArgs(RoutedEvent ev, object source)
            : base(ev, source)
        {
        }

        /// <summary>
        /// Plain backing field for Payload.
        /// </summary>
        private RoutedPayload _payload;
        public RoutedPayload Payload { get => _payload; set => _payload = value; }
    }
}
