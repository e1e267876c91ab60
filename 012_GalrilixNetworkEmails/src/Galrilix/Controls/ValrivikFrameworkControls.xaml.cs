/*
 * Draws a translucent rubber-band rectangle over a ListBox while the left button is dragged, and
 * marks each item whose on-screen container intersects it as selected. RubberbandSelectionBehavior
 * puts a RubberbandAdorner on the list's adorner layer when the list loads. The adorner listens to
 * mouse events on the list itself. Button down records the start point and captures the mouse;
 * each move updates the stop point, shifts the start when the pointer is past the top or bottom
 * edge, redraws and recomputes selection; release resets both points. The two points and the
 * dragging flag are the state these handlers share.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interactivity;
using System.ComponentModel;

namespace Galrilix.Controls
{
    public class RubberbandAdorner : Adorner
    {
        private Point m_moveStart = new Point(0, 0);
        private Point m_moveStop = new Point(0, 0);
        private Brush m_frame_color;
        private bool m_isDragging;
        private ScrollViewer m_ScrollViewer;
        private ScrollBar m_Scrollbar;

        public RubberbandAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // The adorner takes no mouse input itself, so clicks reach the list, and all drag
            // input arrives through the handlers hooked on the list below.
            IsHitTestVisible = false;
            adornedElement.MouseMove += AdornedElement_MouseMove;
            adornedElement.MouseLeftButtonDown += AdornedElement_MouseLeftButtonDown;
            // Uses the tunneling Preview event, so any left-button release over the list ends the
            // drag before handlers on the list or its items see the release.
            adornedElement.PreviewMouseLeftButtonUp += OnRubberbandCanceled;
            m_frame_color = new SolidColorBrush(Color.FromArgb(0x88, 0x77, 0xAF, 0xE5));
            // Brush opacity multiplies with the color's own alpha, so the fill is fainter than the
            // 0x88 alpha alone would make it.
            m_frame_color.Opacity = 0.3;
        }

        private void OnRubberbandCanceled(object sender, MouseButtonEventArgs e)
        {
            CancelSelection();
        }

        private void AdornedElement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var adornedElement = AdornedElement as ListBox;
            // The clear happens only in Extended or Multiple mode, so in those modes a new drag
            // starts from an empty selection.
            if (adornedElement.SelectedItems != null && (adornedElement.SelectionMode == SelectionMode.Extended || adornedElement.SelectionMode == SelectionMode.Multiple))
            {
                adornedElement.SelectedItems.Clear();
            }

            // The start point is in the list's own coordinates, the same space as the stop point
            // and the item rectangles computed during moves.
            m_moveStart = Mouse.GetPosition(AdornedElement);
            // Capture keeps MouseMove coming while the pointer is outside the list, which the edge
            // checks during moves depend on (Y above the height or below 0).
            Mouse.Capture(adornedElement);
            m_isDragging = true;
        }

        /// <summary>
        /// Depth-first search that tests each child before descending into it, and returns the
        /// first match in child order, or null when none is found.
        /// </summary>
        public static childItem FindVisualChild<childItem>(DependencyObject parent)
            where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child != null && child is childItem)
                    return (childItem)child;

                childItem childOfChild = FindVisualChild<childItem>(child);
                if (childOfChild != null)
                    return childOfChild;
            }
            return null;
        }

        private void AdornedElement_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && m_isDragging)
            {
                m_moveStop = Mouse.GetPosition(AdornedElement);

                var listbox = AdornedElement as Selector;
                // The scroll viewer and scroll bar are looked up on the first drag move and then
                // reused for the adorner's lifetime.
                if (m_ScrollViewer == null)
                {
                    m_ScrollViewer = FindVisualChild<ScrollViewer>(listbox);
                }
                if (m_Scrollbar == null)
                {
                    m_Scrollbar = FindVisualChild<ScrollBar>(m_ScrollViewer);
                }
                if (listbox.Items.Count > 0)
                {
                    // Past the bottom edge with room left to scroll, the anchor moves 50 units up
                    // on each move event, so the rectangle stretches beyond the top; e.g. start Y
                    // 120 becomes 20 after two such moves. VerticalOffset itself is not changed
                    // here.
                    if (m_moveStop.Y > ((FrameworkElement)AdornedElement).ActualHeight && m_ScrollViewer.VerticalOffset < m_ScrollViewer.ScrollableHeight && m_Scrollbar.Visibility == Visibility.Visible)
                    {
                        m_moveStart.Y -= 50;
                    }
                    else if (m_moveStop.Y < 0 && m_ScrollViewer.VerticalOffset > 0 && m_Scrollbar.Visibility == Visibility.Visible)
                    {
                        m_moveStart.Y += 50;
                    }
                }

                // Schedules OnRender so the rectangle follows the new stop point.
                InvalidateVisual();

                foreach (var item in listbox.Items)
                {
                    // Items with no realized ListBoxItem container are skipped and keep their
                    // current IsSelected value.
                    if (listbox.ItemContainerGenerator.ContainerFromItem(item) is ListBoxItem listBoxItem)
                    {
                        // Selection is written to the item's own IsSelected, not to the ListBox's
                        // selection.
                        var email = item as Network.Emails.PopMessage;
                        // The container's top-left corner, converted into the list's coordinates.
                        var ListboxItemRect = listBoxItem.TransformToAncestor(AdornedElement).Transform(new Point(0, 0));

                        // Rect(Point, Point) normalizes its corners, so dragging in any direction
                        // works; start (50,80) and stop (10,20) give x 10, y 20, width 40, height
                        // 60.
                        var selectionRect = new Rect(m_moveStart, m_moveStop);
                        var ListboxItemPosnRect = new Rect(ListboxItemRect.X, ListboxItemRect.Y, listBoxItem.ActualWidth, listBoxItem.ActualHeight);
                        if (selectionRect.IntersectsWith(ListboxItemPosnRect))
                        {
                            email.IsSelected = true;
                        }
                        else
                        {
                            email.IsSelected = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After a cancel both points are (0,0), so the rectangle drawn then has zero size.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            var rect = new Rect(m_moveStart, m_moveStop);
            dc.DrawGeometry(m_frame_color, new Pen(SystemColors.HighlightBrush, 1.0), new RectangleGeometry(rect));
            base.OnRender(dc);
        }

        /// <summary>
        /// Only the drag state is reset; items keep the IsSelected values set during the drag.
        /// </summary>
        private void CancelSelection()
        {
            m_moveStop = new Point(0, 0);
            m_moveStart = new Point(0, 0);
            AdornedElement.ReleaseMouseCapture();
            InvalidateVisual();
            m_isDragging = false;
        }
    }

    [Description("Enable Rubberband selection for a WPF listbox object.")]
    public class RubberbandSelectionBehavior : Behavior<ListBox>
    {
        protected override void OnAttached()
        {
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            base.OnAttached();
        }

        private RubberbandAdorner m_adorner;
        /// <summary>
        /// The layer the adorner was last added to, so it can be removed from that same layer.
        /// </summary>
        private AdornerLayer m_layer;

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // The adorner is made on the first load only; its handlers sit on the list, so a
            // later load moves the same adorner to the layer found then.
            RemoveAdorner();
            if (m_adorner == null)
                m_adorner = new RubberbandAdorner(AssociatedObject);
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(AssociatedObject);
            layer.Add(m_adorner);
            m_layer = layer;
        }

        /// <summary>
        /// Takes the adorner off its layer but keeps the instance, so the next load can add it
        /// again.
        /// </summary>
        private void RemoveAdorner()
        {
            if (m_adorner != null && m_layer != null)
                m_layer.Remove(m_adorner);
            m_layer = null;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            RemoveAdorner();
            // Dropping the reference makes a later attach build a fresh adorner.
            m_adorner = null;
            base.OnDetaching();
        }
    }
}
