/*
 * WPF application class holding a mailbox view model field and replacing its merged resource
 * dictionaries with one loaded from a URI.
 */
using System;

namespace Galrilix.Network.Emails {
    public partial class EmailApplication {

        public Galrilix.Network.Emails.ViewModels.MailboxViewModel ViewModel = null;
        protected override void OnStartup(System.Windows.StartupEventArgs e) {
            base.OnStartup(e);
        }

        public void MergeResourceDictionary(Uri source) {
            System.Windows.ResourceDictionary dictionary = System.Windows.Application.LoadComponent(source) as System.Windows.ResourceDictionary;
            System.Collections.ObjectModel.Collection<System.Windows.ResourceDictionary> merged = Resources.MergedDictionaries;
            // Clears every earlier merged dictionary first, so after each call the newly loaded
            // one is the only entry.
            if (merged.Count > 0)
                merged.Clear();
            merged.Add(dictionary);
        }
    }
}
