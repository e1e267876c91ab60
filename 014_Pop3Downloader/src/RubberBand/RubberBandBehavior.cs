using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interactivity;
using System.ComponentModel;

namespace RubberBand {
    /// <summary>
    /// Attach to a ListBox whose items are MailItem objects.
    /// </summary>
    [Description("Enable Rubberband selection for a WPF listbox object.")]
    public class RubberBandBehavior : Behavior<ListBox> 
    {
        protected override void OnAttached() {
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            base.OnAttached();
        }

        /// <summary>
        /// Created on the first Loaded, once the list is in a visual tree where an adorner layer above
        /// it can be found; a later load moves the same adorner, whose handlers sit on the list, to
        /// the layer found then.
        /// </summary>
        void AssociatedObject_Loaded(object sender, RoutedEventArgs e) {
            RemoveAdorner();
            if (_adorner == null) _adorner = new RubberBandAdorner(AssociatedObject);
            var layer = AdornerLayer.GetAdornerLayer(AssociatedObject);
            layer.Add(_adorner);
            _layer = layer;
        }

        private RubberBandAdorner _adorner;
        private AdornerLayer _layer;

        private void RemoveAdorner() {
            if (_adorner != null && _layer != null)
                _layer.Remove(_adorner);
            _layer = null;
        }

        protected override void OnDetaching() {
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            RemoveAdorner();
            _adorner = null;
            base.OnDetaching();
        }
    }
}
