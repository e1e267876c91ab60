namespace GarreLix.Documents.View.Models
{
    /// <summary>
    /// The data context of the pop-up reader's document viewer (PopupReaderWindow.ViewModel); the
    /// first commit binds nothing to it yet.
    /// </summary>
    public class PopupViewModel
    {
    }
}
