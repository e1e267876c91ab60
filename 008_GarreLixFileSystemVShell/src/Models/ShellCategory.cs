using System.Collections.ObjectModel;
using System.ComponentModel;

namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// One category of the shell (a node of the category root set, VirtualShellManager.Categories): its
    /// folder node and the stores of its category items (Observers), which VirtualShellManager refills
    /// in place on every refresh, so that bound views keep this instance.
    /// </summary>
    public class ShellCategory : INotifyPropertyChanged
    {
        private string name;
        private ObservableCollection<BackupStore> observers = new ObservableCollection<BackupStore>();

        public event PropertyChangedEventHandler PropertyChanged;

        public ShellCategory(VShellNode folder)
        {
            Folder = folder;
            if (folder != null)
                name = folder.Name;
        }

        /// <summary>
        /// The category's node in the category root set.
        /// </summary>
        public VShellNode Folder { get; private set; }

        /// <summary>
        /// The category's node under the name the settings dialog reads it by (one node with Folder).
        /// </summary>
        public VShellNode Source
        {
            get { return Folder; }
        }

        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// The stores of the category's items, ordered by name.
        /// </summary>
        public ObservableCollection<BackupStore> Observers
        {
            get { return observers; }
        }

        protected void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
    }
}
