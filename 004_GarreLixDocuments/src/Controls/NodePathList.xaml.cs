/*
 * Exposes a bindable Items collection of document positions and hands each newly set collection to
 * the inner PathList control for display.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using GarreLix.Documents.Models;

namespace GarreLix.Documents.Controls
{
    public partial class NodePathList : UserControl
    {
        public ObservableCollection<DocumentPosition> Items
        {
            get
            {
                return (ObservableCollection<DocumentPosition>)GetValue(NodePathList.ItemsProperty);
            }
            set
            {
                this.SetValue(NodePathList.ItemsProperty, value);
            }
        }

        public NodePathList()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The change callback runs on every new value, including ones set by bindings that skip
        /// the setter, and assigns it to PathList.ItemsSource; the default is null, so the list
        /// stays empty until a collection arrives.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(ObservableCollection<DocumentPosition>), typeof(NodePathList), new UIPropertyMetadata(null, (d, e) => (d as NodePathList).PathList.ItemsSource = e.NewValue as ObservableCollection<DocumentPosition>));
    }
}
