using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GarreLix.Documents.View;

namespace Pop3Downloader
{
    /// <summary>
    /// Shows one document of the DocumentViewHost (MailboxViewModel.ShowDocument opens it by its id) in 019's reader
    /// control, zoomed by the ZoomFactor setting. Closing only hides it, unless _mustClose is set on exit.
    /// </summary>
    public class DocumentWindow : Window
    {
        public DocumentViewHost Host = null;
        public bool _mustClose = false;
        public ZoomContent _zmContent = new ZoomContent();
        private DocumentReaderControl reader = null;

        public Brush _bckground
        {
            get { return Background; }
            set { Background = value; }
        }

        public DocumentWindow()
        {
            Content = _zmContent;
            Closing += (s, e) =>
            {
                if (!_mustClose)
                {
                    e.Cancel = true;
                    Hide();
                }
            };
        }

        public void OpenAttachmentBackrand(string address)
        {
            if (reader == null)
                _zmContent.Content = reader = new DocumentReaderControl(Host);
            reader.NavigateTo(address);
            Title = reader.Title;
        }

        /// <summary>Scales its content by Factor.</summary>
        public class ZoomContent : ContentControl
        {
            public double Factor
            {
                get { return LayoutTransform is ScaleTransform scale ? scale.ScaleX : 1; }
                set { LayoutTransform = new ScaleTransform(value, value); }
            }
        }
    }
}
