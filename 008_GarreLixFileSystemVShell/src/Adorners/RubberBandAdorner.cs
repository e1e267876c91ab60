/*
 * Draws a drag-selection rectangle over a list box and marks each list item whose container
 * overlaps it. A left-button press on the adorned element clears any multi-selection, records the
 * start point and captures the mouse. Each move with the button held updates the end point,
 * redraws, and sets __465272469 on every realized TreeItem to whether it overlaps the rectangle.
 * The preview button-up resets both points, releases capture and stops selecting. The ScrollViewer
 * and ScrollBar inside the element are looked up on the first drag move and then cached.
 */
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows;
using System.Windows.Input;

namespace GarreLix.FileSystem.VShell.Adorners
{
    public class RubberBandAdorner : Adorner
    {
        /// <summary>
        /// Anchor of the rectangle in the adorned element's coordinates; it shifts by 50 while the
        /// drag goes past the top or bottom of a scrollable list.
        /// </summary>
        private Point startPoint;

        private Point endPoint;

        /// <summary>
        /// The color's alpha of 136 is reduced further by the Opacity of 0.3 set in the
        /// constructor.
        /// </summary>
        private Brush fillBrush;

        /// <summary>
        /// True from button-down until EndSelection; move events do nothing while it is false.
        /// </summary>
        private bool isSelecting = false;

        private ScrollViewer scrollViewer;

        private System.Windows.Controls.Primitives.ScrollBar scrollBar;

        public RubberBandAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // Keeps the adorner out of hit testing so mouse input reaches the adorned element,
            // where the handlers below are attached.
            this.IsHitTestVisible = false;
            adornedElement.MouseMove += OnMouseMove;
            adornedElement.MouseLeftButtonDown += OnMouseLeftButtonDown;
            // The preview (tunneling) form of button-up still reaches this handler when an element
            // inside the list marks the bubbling event handled.
            adornedElement.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
            fillBrush = new SolidColorBrush(Color.FromArgb(136, 119, 175, 229));
            fillBrush.Opacity = 0.3;
        }

        void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            EndSelection();
        }

        void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The selection is cleared only in Extended or Multiple mode, so each drag there
            // starts from an empty selection.
            System.Windows.Controls.ListBox listBox = AdornedElement as ListBox;
            if (listBox.SelectedItems != null
                && (listBox.SelectionMode == SelectionMode.Extended || listBox.SelectionMode == SelectionMode.Multiple))
            {
                listBox.SelectedItems.Clear();
            }

            startPoint = System.Windows.Input.Mouse.GetPosition(AdornedElement);
            // Capture keeps move events arriving after the pointer leaves the list, which is how
            // endPoint can go above 0 or below ActualHeight in OnMouseMove.
            Mouse.Capture(listBox);
            isSelecting = true;
        }

        /// <summary>
        /// Depth-first search in visual-tree order: each child is tested before its own
        /// descendants, and the first match is returned, or null if the subtree has none.
        /// </summary>
        public static childItem FindVisualChild<childItem>(DependencyObject parent)
            where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }

            return null;
        }

        void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && isSelecting)
            {
                endPoint = System.Windows.Input.Mouse.GetPosition(AdornedElement);
                Selector selector = AdornedElement as Selector;

                if (scrollViewer == null)
                {
                    scrollViewer = FindVisualChild<ScrollViewer>(selector);
                }

                // If the template has no ScrollViewer, nothing is drawn or selected for this move,
                // and the lookup is tried again on the next move.
                if (scrollViewer == null) return;

                if (scrollBar == null)
                {
                    scrollBar = FindVisualChild<ScrollBar>(scrollViewer);
                }

                if (selector.Items.Count > 0)
                {
                    // When the pointer is below the list, the list can still scroll down and the
                    // scrollbar is visible, the anchor moves up 50 units on each move event, so
                    // the rectangle keeps growing. For example, a start Y of 120 becomes 70 after
                    // one move past the bottom. The opposite case moves the anchor down by 50.
                    if (endPoint.Y > ((FrameworkElement)AdornedElement).ActualHeight
                        && scrollViewer.VerticalOffset < scrollViewer.ScrollableHeight
                        && scrollBar.Visibility == System.Windows.Visibility.Visible)
                    {
                        startPoint.Y -= 50d;
                    }
                    else if (endPoint.Y < 0
                        && scrollViewer.VerticalOffset > 0
                        && scrollBar.Visibility == System.Windows.Visibility.Visible)
                    {
                        startPoint.Y += 50d;
                    }
                }

                // Schedules OnRender with the new end point before the items are checked again.
                InvalidateVisual();

                foreach (var item in selector.Items)
                {
                    // Items with no generated container, such as virtualized ones off screen, and
                    // items that are not TreeItems are left unchanged.
                    ListBoxItem container = selector.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
                    if (container != null && item is GarreLix.FileSystem.VShell.Models.TreeItem)
                    {
                        var treeItem = item as GarreLix.FileSystem.VShell.Models.TreeItem;
                        // Maps the container's top-left corner into the adorned element's
                        // coordinates so it can be compared with the selection rectangle.
                        Point itemOrigin = container.TransformToAncestor(AdornedElement).Transform(new Point(0, 0));
                        var selectionRect = new Rect(startPoint, endPoint);
                        var itemRect = new Rect(itemOrigin.X, itemOrigin.Y, container.ActualWidth, container.ActualHeight);
                        // Items lose the mark as soon as they leave the rectangle, so the marked
                        // set follows the current rectangle instead of growing.
                        if (selectionRect.IntersectsWith(itemRect))
                            treeItem.__465272469 = true;
                        else
                            treeItem.__465272469 = false;
                    }
                }
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Rect(Point, Point) normalizes the corners, so a drag up or to the left still gives a
            // positive size.
            Rect selectionRect = new Rect(startPoint, endPoint);
            drawingContext.DrawGeometry(fillBrush, new Pen(System.Windows.SystemColors.HighlightBrush, 1.0),
                new RectangleGeometry(selectionRect));

            base.OnRender(drawingContext);
        }

        void EndSelection()
        {
            // Both points collapse to the origin, so the next render draws a zero-size rectangle.
            endPoint = new Point(0, 0);
            startPoint = new Point(0, 0);
            AdornedElement.ReleaseMouseCapture();

            InvalidateVisual();
            isSelecting = false;
        }
    }
}
