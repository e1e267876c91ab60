/*
 * A WPF dialog that shows a list of selectable paths and closes with exactly one path chosen, with
 * no path when the remember option is ticked, or with a cancel. The caller fills the list through
 * either write-only setter, SearchResults or NodeSelection. Both store the collection in the
 * shared paths field and bind it to PathList. After the dialog closes, the caller reads the result
 * from the public Accepted and SelectedPath fields. One of the two setters must run before OK is
 * pressed, because the OK handler walks paths.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GarreLix.Documents.Models;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace GarreLix.Documents.Dialogs
{
    /// <summary>
    /// Interaction logic for AlterPathSelector.xaml
    /// </summary>
    public partial class AlterPathSelectorDialog : Window
    {
        public AlterPathSelectorDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared between the two setters, which fill it, and the OK handler, which scans it for
        /// selected entries.
        /// </summary>
        ObservableCollection<SelectablePath> paths = null;
        public GarreLix.Documents.Models.DocumentNode2 SearchResults
        {
            set
            {
                paths = value.SelectablePaths;
                PathList.SetValue(GarreLix.Documents.Controls.PathListControl.PathsProperty, paths);
            }
        }


        /// <summary>
        /// Set only by the OK and Cancel handlers, so it stays null if the window is closed any
        /// other way.
        /// </summary>
        public Nullable<bool> Accepted;
        public SelectablePath SelectedPath = null;

        private void okbutton_Click(object sender, RoutedEventArgs e)
        {
            // A ticked remember box accepts at once with SelectedPath left null, so the caller
            // gets acceptance without a specific path.
            if (RememberChoice.IsChecked.HasValue && RememberChoice.IsChecked.Value)
            {
                Accepted = true;
                SelectedPath = null;
                Close();
                return;
            }

            SelectablePath selItem = null;
            int selectedCount = 0;
            // Counts every selected path and keeps the last one seen. For example, two ticked
            // paths give selectedCount 2, so the message is shown and the dialog stays open. The
            // same happens when no path is ticked.
            foreach (SelectablePath path in paths)
            {
                if (path.IsSelected)
                {
                    selItem = path;
                    selectedCount++;
                }
            }

            if (selectedCount == 1)
            {
                SelectedPath = selItem;
                Accepted = true;
                Close();
            }
            else
                MessageBox.Show(Properties.Resources.SelectOnePathMessage);
        }

        private void cancelbutton_Click(object sender, RoutedEventArgs e)
        {
            Accepted = false;
            Close();
        }

        private void RememberChoice_Click(object sender, RoutedEventArgs e)
        {

        }

        public ContentItem NodeSelection
        {
            set
            {
                // For each path, the loop finds the position of the given item in that path's
                // Source.Items by comparing with ==, or keeps -1 if it is absent. It then stores
                // that index and locks the path. For example, if the item is the third entry,
                // SelectedIndex becomes 2.
                paths = value.Container.SelectablePaths;
                foreach(SelectablePath v in paths)
                {
                    int s = -1;
                    for (int i = 0; i < v.Source.Items.Count; i++)
                    {
                        if (v.Source.Items[i] == value)
                        {
                            s = i;
                            break;
                        }
                    }
                    v.SetValue(SelectablePath.SelectedIndexProperty, s);
                    v.SetValue(SelectablePath.IsLockedProperty, true);
                    
                }
                PathList.SetValue(GarreLix.Documents.Controls.PathListControl.PathsProperty, paths);
            }
        }

        public string Message
        {
            set
            {
                MessageBlock.Text = value;
            }
        }

        public string RememberChoiceText
        {
            set
            {
                RememberChoice.Content = value;
            }
        }
    }
}
