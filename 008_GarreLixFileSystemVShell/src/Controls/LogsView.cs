using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GarreLix.FileSystem.VShell.Controls
{
    /// <summary>
    /// The log list of a SecurityStoreEditor: its DataContext is the store's loaded SecurityStore page (a
    /// DispatchedOperation), whose child nodes are the log entries, each shown with LogTemplate.
    /// </summary>
    public class LogsView : ItemsControl
    {
        public LogsView()
        {
            // The entries are the page's child nodes (our choice: the editor binds the page, not a list).
            SetBinding(ItemsSourceProperty, new Binding("ChildNodes"));
        }

        /// <summary>The template each log entry is shown with.</summary>
        public DataTemplate LogTemplate
        {
            get { return ItemTemplate; }
            set { ItemTemplate = value; }
        }
    }
}
