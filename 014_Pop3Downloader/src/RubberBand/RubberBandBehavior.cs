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
        /// Created on Loaded, once the list is in a visual tree where an adorner layer above it can
        /// be found.
        /// </summary>
        void AssociatedObject_Loaded(object sender, RoutedEventArgs e) {
            var adorner = new RubberBandAdorner(AssociatedObject);
            var layer = AdornerLayer.GetAdornerLayer(AssociatedObject);
            layer.Add(adorner);
        }

        protected override void OnDetaching() {
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            base.OnDetaching();
        }
    }
}
