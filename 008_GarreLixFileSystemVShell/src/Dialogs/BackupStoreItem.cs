using System.ComponentModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Dialogs
{
    /// <summary>
    /// One row of BackupStoreSelector's list: a backup store record and whether the user ticked it.
    /// </summary>
    public class BackupStoreItem : INotifyPropertyChanged
    {
        internal BackupStoreRecord _backupStore;
        private bool isSelected;

        public BackupStoreItem(BackupStoreRecord store)
        {
            _backupStore = store;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSelected"));
                }
            }
        }
    }
}
