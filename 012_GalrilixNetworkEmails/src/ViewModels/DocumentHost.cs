using System;
using System.Threading;
using GarreLix.Documents.View;

namespace Galrilix.Network.Emails.ViewModels
{
    /// <summary>
    /// The program's document reader host (019's ReaderHost): the base skin is a page (a node id)
    /// of the document the reader windows show, named by Settings.CurrentBaseSkin or by the Layout
    /// menu, and the main view model shows the Document window at it (PageRequested); after the UI
    /// culture changes, LoadTranslations loads the document again in the new culture.
    /// </summary>
    public class DocumentHost : ReaderHost
    {
        public event Action<string> PageRequested;

        public void ChangeBaseSkin(string skin)
        {
            if (string.IsNullOrEmpty(skin) || PageRequested == null)
                return;

            PageRequested(skin);
        }

        public void LoadTranslations()
        {
            CultureName = Thread.CurrentThread.CurrentUICulture.Name;
            LoadDocument();
        }
    }
}
