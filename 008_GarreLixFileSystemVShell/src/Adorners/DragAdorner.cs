using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace GarreLix.FileSystem.VShell.Adorners
{
    /// <summary>
    /// The picture of a dragged node that follows the mouse over the drag scope (the node tree view
    /// makes one per drag with the node, its drag template, the scope and the scope's adorner layer,
    /// moves it with SetPosition and removes it from the layer when the drag ends). It shows the node
    /// through the template, is added to the layer when made, and takes no clicks.
    /// </summary>
    public class DragAdorner : Adorner
    {
        private readonly ContentPresenter presenter;
        private readonly AdornerLayer layer;
        private double left;
        private double top;

        public DragAdorner(object data, DataTemplate template, UIElement adornedElement, AdornerLayer layer)
            : base(adornedElement)
        {
            this.layer = layer;
            presenter = new ContentPresenter();
            presenter.Content = data;
            presenter.ContentTemplate = template;
            presenter.Opacity = 0.7;
            AddVisualChild(presenter);
            IsHitTestVisible = false;
            if (layer != null)
                layer.Add(this);
        }

        /// <summary>Moves the picture to the point (relative to the adorned element).</summary>
        public void SetPosition(double left, double top)
        {
            this.left = left;
            this.top = top;
            if (layer != null)
                layer.Update(AdornedElement);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            presenter.Measure(constraint);
            return presenter.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            presenter.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return presenter;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            GeneralTransformGroup result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            result.Children.Add(new TranslateTransform(left, top));
            return result;
        }
    }
}
