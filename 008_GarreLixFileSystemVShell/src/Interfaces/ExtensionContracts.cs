using System;
using System.Windows;

namespace GarreLix.FileSystem.VShell.Interfaces
{
    // Contracts of the viewer plug-ins that the hosts (008 Extensions, 012 MailReaderPage, 014 MailViewerWindow)
    // import with MEF from the Extensions\Visual folder; the plug-ins themselves ship outside this program.

    /// <summary>
    /// A mail reader: shows the message found at SourceUri, or the parsed MIME entity it is handed.
    /// </summary>
    public interface IEMailReader
    {
        Uri SourceUri { get; set; }
        /// <summary>The parsed message; the mail programs read and write a LumiSoft.Net.Mime.Mime here.</summary>
        object MessageEntity { get; set; }
    }

    public interface IBrowseableExplorer
    {
        Uri SourceUri { get; set; }
    }

    public interface IImageViewer
    {
        Uri SourceUri { get; set; }
    }

    public interface IMediaStreamPlayer
    {
        Uri SourceUri { get; set; }
    }

    /// <summary>
    /// An Office document view; MicrosoftOfficeHost hands it its document through IBrowseableExplorer.
    /// </summary>
    public interface IMicrosoftOfficeView
    {
    }

    /// <summary>
    /// Raised by a plug-in (ComponentEvents.TransCompSelectFolderEvent) to ask its host for a folder: the host
    /// shows a folder dialog and writes the answer back.
    /// </summary>
    public class TransCompSelectFolderEventArgs : RoutedEventArgs
    {
        public TransCompSelectFolderEventArgs() : base() { }
        public TransCompSelectFolderEventArgs(RoutedEvent ev, object source) : base(ev, source) { }

        public string InitialFolderPath { get; set; }
        public string EventTitle { get; set; }
        public string SelectedFolderPath { get; set; }
        public bool IsSelectionMade { get; set; }
    }

    public delegate void TransCompSelectFolderEventHandler(object sender, TransCompSelectFolderEventArgs e);
}
