/*
 * Draws a drag-selection rectangle over a list control and marks the items it touches as selected.
 * The constructor hooks mouse events on the adorned element. Pressing the left button clears any
 * multiple selection, records the start point and captures the mouse. Each move while the button
 * is held updates the end point, shifts the start point by 50 units when the pointer is past the
 * top or bottom edge of a scrollable list, redraws, and sets IsSelected on every realised
 * VShellNode item according to whether it meets the rectangle. Releasing the button clears both
 * points and ends the drag.
 */
namespace GarreLix.FileSystem.VShell.Adorners
{
    using GarreLix.FileSystem.VShell.Models;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;

    public class SelectionAdorner : Adorner
    {
        private Point startPoint;
        private Point endPoint;
        private Brush fillBrush;
        private bool isSelecting;
        private ScrollViewer scrollViewer;
        private ScrollBar scrollBar;

        public SelectionAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // Hit testing is off so the adorner never takes mouse input from the list; all input
            // arrives through the handlers attached to the adorned element.
            base.IsHitTestVisible = false;
            adornedElement.MouseMove += new MouseEventHandler(OnMouseMove);
            adornedElement.MouseLeftButtonDown += new MouseButtonEventHandler(OnMouseLeftButtonDown);
            // The Preview (tunnelling) form of the event is raised before the element's own
            // button-up handling, so the drag ends then.
            adornedElement.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(OnPreviewMouseLeftButtonUp);
            this.fillBrush = new SolidColorBrush(Color.FromArgb(0x88, 0x77, 0xaf, 0xe5));
            this.fillBrush.Opacity = 0.3;
        }

        private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.ResetSelection();
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The adorned element is expected to be a ListBox. Single-selection lists keep their
            // current selection because the list is cleared only in Extended or Multiple mode.
            ListBox adornedElement = base.AdornedElement as ListBox;
            if ((adornedElement.SelectedItems != null) && ((adornedElement.SelectionMode == SelectionMode.Extended) || (adornedElement.SelectionMode == SelectionMode.Multiple)))
            {
                adornedElement.SelectedItems.Clear();
            }
            this.startPoint = Mouse.GetPosition(base.AdornedElement);
            // Capturing the mouse keeps move events arriving after the pointer leaves the list,
            // which is how the end point can go below zero or past ActualHeight.
            Mouse.Capture(adornedElement);
            this.isSelecting = true;
        }

        /// <summary>
        /// Searches depth first and returns the first match in pre-order, checking each child
        /// before that child's descendants. Returns null (default) when nothing matches.
        /// </summary>
        public static childItem FindVisualChild<childItem>(DependencyObject parent) where childItem: DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if ((child != null) && (child is childItem))
                {
                    return (childItem) child;
                }
                childItem itemptr = FindVisualChild<childItem>(child);
                if (itemptr != null)
                {
                    return itemptr;
                }
            }
            return default(childItem);
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if ((e.LeftButton == MouseButtonState.Pressed) && this.isSelecting)
            {
                Selector adornedElement;
                this.endPoint = Mouse.GetPosition(base.AdornedElement);
                adornedElement = base.AdornedElement as Selector;
                // The ScrollViewer and ScrollBar are looked up once and then cached for the rest
                // of the adorner's life.
                if (this.scrollViewer == null)
                {
                    this.scrollViewer = SelectionAdorner.FindVisualChild<ScrollViewer>(adornedElement);
                }
                if (this.scrollViewer != null)
                {
                    if (this.scrollBar == null)
                    {
                        this.scrollBar = SelectionAdorner.FindVisualChild<ScrollBar>(this.scrollViewer);
                    }
                    if (adornedElement.Items.Count > 0)
                    {
                        // The shift happens once per move event. For example, a start Y of 100
                        // becomes 50, then 0, then -50 while the pointer stays below the bottom
                        // and more content remains. The rectangle grows upward only until
                        // VerticalOffset reaches ScrollableHeight.
                        if (this.endPoint.Y > ((FrameworkElement)base.AdornedElement).ActualHeight && this.scrollViewer.VerticalOffset < this.scrollViewer.ScrollableHeight && this.scrollBar.Visibility == Visibility.Visible)
                        {
                            this.startPoint.Y = this.startPoint.Y - 50.0;
                        }
                        else if (this.endPoint.Y < 0.0 && this.scrollViewer.VerticalOffset > 0.0 && this.scrollBar.Visibility == Visibility.Visible)
                        {
                            this.startPoint.Y = this.startPoint.Y + 50.0;
                        }
                    }
                    base.InvalidateVisual();
                    foreach (object item in adornedElement.Items)
                    {
                        // ContainerFromItem returns null for items that have no generated
                        // container, for example virtualised ones. Those items are skipped and
                        // keep their IsSelected value.
                        if (adornedElement.ItemContainerGenerator.ContainerFromItem(item) is ListBoxItem)
                        {
                            Point point2;
                            ListBoxItem item2 = adornedElement.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
                            if ((item2 != null) && (item is VShellNode))
                            {
                                VShellNode node = item as VShellNode;
                                // The container's top-left corner is mapped into the adorned
                                // element's coordinates, the same space as startPoint and
                                // endPoint.
                                GeneralTransform transform = item2.TransformToAncestor(base.AdornedElement);
                                point2 = transform.Transform(new Point(0.0, 0.0));
                                // Rect built from two points normalises the corners, so a drag in
                                // any direction works. For example, a start of (100,80) and an end
                                // of (20,10) give X 20, Y 10, width 80, height 70.
                                Rect rect = new Rect(this.startPoint, this.endPoint);
                                Rect rect2 = new Rect(point2.X, point2.Y, item2.ActualWidth, item2.ActualHeight);
                                if (rect.IntersectsWith(rect2))
                                {
                                    node.IsSelected = true;
                                }
                                else
                                {
                                    node.IsSelected = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // After ResetSelection both points are (0,0), so an empty rectangle is drawn.
            Rect rect = new Rect(this.startPoint, this.endPoint);
            drawingContext.DrawGeometry(this.fillBrush, new Pen(SystemColors.HighlightBrush, 1.0), new RectangleGeometry(rect));
            base.OnRender(drawingContext);
        }

        private void ResetSelection()
        {
            // Zeroing the points together with InvalidateVisual removes the visible rectangle.
            this.endPoint = new Point(0.0, 0.0);
            this.startPoint = new Point(0.0, 0.0);
            base.AdornedElement.ReleaseMouseCapture();
            base.InvalidateVisual();
            this.isSelecting = false;
        }
    }
}
