/*
 * Holds the containers of one category leaf and keeps each container's OwningLeaf pointing back at
 * this group.
 */
namespace GarreLix.UIControls.Containers
{
    using System.Collections.ObjectModel;
    using System.Windows;

    public class PropertyGridGroup : DependencyObject
    {
        /// <summary>
        /// Only AddItem and the Properties setter assign OwningLeaf; items added straight to the
        /// collection keep whatever owner they had.
        /// </summary>
        public void AddItem(ContainerType item)
        {
            this.Properties.Add(item);
            item.OwningLeaf = this;
        }

        public System.Collections.ObjectModel.ObservableCollection<ContainerType> Properties
        {
            // The collection is created lazily, so reading never returns null, even after null has
            // been assigned.
            get
            {
                if (items == null)
                    items = new ObservableCollection<ContainerType>();

                return items;
            }
            set
            {
                items = value;

                if (value != null)
                {
                    foreach (var d in value)
                        d.OwningLeaf = this;
                }
            }
        }
        private ObservableCollection<ContainerType> items = null;
    }

}
