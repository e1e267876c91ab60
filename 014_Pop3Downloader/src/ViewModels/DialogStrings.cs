namespace Pop3Downloader.ViewModels
{
    /// <summary>The texts that MailboxDialog.xaml shows on its title and buttons.</summary>
    public static class DialogStrings
    {
        public static string Title { get { return "Mailbox"; } }
        public static string OkButtonText { get { return "OK"; } }
        public static string CancelButtonText { get { return "Cancel"; } }
    }
}
