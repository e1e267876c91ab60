namespace Pop3Downloader.ViewModels
{
    /// <summary>
    /// The view-model base of 014: the mail program's ObservableViewModel under the name its
    /// callers use for raising PropertyChanged.
    /// </summary>
    public class ObservableViewModel : Galrilix.Network.Emails.ViewModels.ObservableViewModel
    {
        protected void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }
    }
}
