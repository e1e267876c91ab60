using GarreLix.Documents.View;

namespace Pop3Downloader
{
    /// <summary>
    /// The program's document reader host (019's ReaderHost): MainWindow configures it with the saved
    /// DocumentHostSettings, the document file name, and Initialize opens that document beside the program.
    /// </summary>
    public class DocumentViewHost : ReaderHost
    {
        public void Configure(string settings)
        {
            if (!string.IsNullOrEmpty(settings))
                DocumentFileName = settings;
        }

        public void Initialize()
        {
            OpenDocument(DocumentFileName);
        }
    }
}
