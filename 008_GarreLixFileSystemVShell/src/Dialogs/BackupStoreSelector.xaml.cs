/*
 * A dialog for picking one backup store. The caller assigns Stores, and each record is wrapped in
 * a BackupStoreItem inside the list bound to StoreListView. OK copies the selected item's record
 * into SelectedStore and sets DialogResult true; Cancel sets it false.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.VShell.Models;
using System.Collections.ObjectModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Dialogs
{
    /// <summary>
    /// Interaction logic for BackupStoreSelector.xaml
    /// </summary>
    public partial class BackupStoreSelector : Window
    {
        public BackupStoreRecord SelectedStore { get; set; }

        /// <summary>
        /// Setter only, and it appends without clearing, so assigning twice shows both sets.
        /// </summary>
        public IEnumerable<BackupStoreRecord> Stores
        {
            set
            {
                foreach (BackupStoreRecord bs in value)
                    BackupStoreList.Add(new BackupStoreItem(bs));
            }
        }

        private ObservableCollection<BackupStoreItem> BackupStoreList { get; set; }

        public BackupStoreSelector()
        {
            InitializeComponent();

            this.BackupStoreList = new ObservableCollection<BackupStoreItem>();
            this.StoreListView.ItemsSource = this.BackupStoreList;
        }

        //Ok Button was clicked.
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Null when no item is selected; SingleOrDefault throws if more than one item has
            // IsSelected.
            BackupStoreItem selected = this.BackupStoreList.Where(d => d.IsSelected).SingleOrDefault();
            this.SelectedStore = selected == null ? null : selected._backupStore;

            this.DialogResult = true;
            this.Close();
        }

        //Cancel Button was clicked.
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

    }
}
