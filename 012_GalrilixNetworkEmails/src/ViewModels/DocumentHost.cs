using System.Threading;
using GarreLix.Documents.View;

namespace Galrilix.Network.Emails.ViewModels
{
    /// <summary>
    /// The program's document reader host (019's ReaderHost): the base skin is the document the
    /// reader windows show, named by Settings.CurrentBaseSkin or by the skin menu; after the UI
    /// culture changes, LoadTranslations loads that document again in the new culture.
    /// </summary>
    public class DocumentHost : ReaderHost
    {
        public void ChangeBaseSkin(string skin)
        {
            if (string.IsNullOrEmpty(skin))
                return;

            DocumentFileName = skin;
            OpenDocument(skin);
        }

        public void LoadTranslations()
        {
            CultureName = Thread.CurrentThread.CurrentUICulture.Name;
            LoadDocument();
        }
    }
}
