using System.Windows.Controls;

namespace GarreLix.FileSystem.VShell.Controls
{
    /// <summary>
    /// A list that hands itself to a command as the parameter, with the data of its last selection
    /// change (SelectionArgs): the node set view's select-node command loads the set added to it.
    /// </summary>
    public class NodeSelector : ListBox
    {
        public SelectionChangedEventArgs SelectionArgs { get; private set; }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            SelectionArgs = e;
            base.OnSelectionChanged(e);
        }
    }

    /// <summary>
    /// The box that chooses the value of a view option (its DataContext, a FilterOption): the node
    /// set view's option-value command writes the chosen value (SelectedValue) to the option.
    /// </summary>
    public class ModeSelector : ComboBox
    {
    }

    /// <summary>
    /// The tree of view options: the node set view's select-option command finds the container of
    /// the selected option to unselect it (ContainerFromItem).
    /// </summary>
    public class NodeTreeView : TreeView
    {
        /// <summary>The item container of item at any depth of the tree; null when none is made.</summary>
        public TreeViewItem ContainerFromItem(object item)
        {
            return ContainerFromItem(ItemContainerGenerator, Items, item);
        }

        private static TreeViewItem ContainerFromItem(ItemContainerGenerator generator, ItemCollection items, object item)
        {
            TreeViewItem container = generator.ContainerFromItem(item) as TreeViewItem;
            if (container != null)
                return container;
            foreach (object child in items)
            {
                TreeViewItem parent = generator.ContainerFromItem(child) as TreeViewItem;
                if (parent == null)
                    continue;
                container = ContainerFromItem(parent.ItemContainerGenerator, parent.Items, item);
                if (container != null)
                    return container;
            }
            return null;
        }
    }
}
