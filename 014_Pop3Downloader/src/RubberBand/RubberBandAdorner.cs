/*
 * Draws a faint selection rectangle over a list box while the left button is dragged, and marks
 * each realized item whose bounds touch the rectangle through its PopMessage.IsSelected. A left
 * press records the start point, clears any multi-selection and captures the mouse. Each later
 * move updates the end point, may shift the start point when the pointer is above or below the
 * list, redraws, and recomputes the selection. The preview button-up resets both points and
 * releases capture; the drag state is the two points plus isInDrag.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Extra.Mail;
using Galrilix.Network.Emails;

namespace RubberBand {
    public class RubberBandAdorner : Adorner
    {
        /// <summary>
        /// Both points are in the adorned element's coordinates; the rectangle between them is used
        /// both for drawing and for testing items.
        /// </summary>
        private Point startPoint;
        private Point endPoint;

        private Brush rubberbandBrush;
        private bool isInDrag = false;
        /// <summary>
        /// Found lazily on the first drag move and reused on every later move.
        /// </summary>
        private ScrollViewer scroll = null;
        private ScrollBar vScroll = null;       
        

        public RubberBandAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            // Without this the adorner layer would take the clicks meant for the list box beneath
            // it.
            this.IsHitTestVisible = false;
            adornedElement.MouseMove += AdornedElement_MouseMove;
            adornedElement.MouseLeftButtonDown += StartRubberbandDrag;
            // The tunnelling preview event reaches the list before any child can mark the release
            // as handled.
            adornedElement.PreviewMouseLeftButtonUp += StopRubberbandDrag;
            // The colour's alpha and the extra 0.3 opacity combine, so the fill stays faint over
            // the items.
            rubberbandBrush = new SolidColorBrush(Color.FromArgb(0x88, 0x77, 0xAF, 0xE5));
            rubberbandBrush.Opacity = 0.3;
        }

        void StopRubberbandDrag(object sender, MouseButtonEventArgs e) {
            DestroyRubberband();
        }

        void StartRubberbandDrag(object sender, MouseButtonEventArgs e)
        {
            ListBox selector = AdornedElement as ListBox;
            
            // Only multi-select modes are cleared, so a Single-mode list keeps its current item.
            if (selector.SelectedItems != null && (selector.SelectionMode == SelectionMode.Extended || selector.SelectionMode == SelectionMode.Multiple))
            {
                selector.SelectedItems.Clear();
            }
                      
            startPoint = Mouse.GetPosition(AdornedElement);
            // Capture keeps MouseMove arriving while the pointer is outside the list, which the
            // scrolling branch in the move handler depends on.
            Mouse.Capture(selector);
            isInDrag = true;
        }

        /// <summary>
        /// Depth-first search: each child is tested, then its whole subtree, before the next
        /// sibling. The object passed in is not tested itself, and null comes back when nothing
        /// matches.
        /// </summary>
        public static childItem FindDescendant<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindDescendant<childItem>(child);

                    if (childOfChild != null)
                        return childOfChild;
                }
            }

            return null;
        }
    
        void AdornedElement_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves without a prior press on the list, or after the release, are ignored.
            if (e.LeftButton == MouseButtonState.Pressed && isInDrag)
            {
                endPoint = Mouse.GetPosition(AdornedElement);
                Selector selector = AdornedElement as Selector;
                if (scroll == null)
                {
                    scroll = FindDescendant<ScrollViewer>(selector);
                }
                if (vScroll == null)
                {
                    vScroll = FindDescendant<ScrollBar>(scroll);
                }
                if (selector.Items.Count > 0)
                {
                    // When the pointer is below the list and the content can still scroll down,
                    // the start point moves up 50 units on each move event, so the rectangle keeps
                    // growing past the visible area; e.g. a start Y of 10 becomes -40 after one
                    // such move.
                    if (endPoint.Y > ((FrameworkElement)AdornedElement).ActualHeight&&
                        scroll.VerticalOffset<scroll.ScrollableHeight&&vScroll.Visibility==Visibility.Visible)
                    {
                        startPoint.Y = startPoint.Y - 50;
                    }
                    else if (endPoint.Y < 0 && scroll.VerticalOffset>0&&vScroll.Visibility == Visibility.Visible) 
                    {
                        // The mirror case above the top edge moves the start point down by 50.
                        startPoint.Y += 50;
                    }
                }
                               
                // Schedules OnRender with the new corners.
                InvalidateVisual();
                foreach (var item in selector.Items)
                {
                    // Only items with a generated container are tested; under virtualization,
                    // items without a container keep their IsSelected value.
                    var listboxItem =
                        selector.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
                    if (listboxItem != null)
                    {
                        PopMessage mail = item as PopMessage;
                        // Maps the container's top-left corner into the list's coordinates, the
                        // same space as the two points.
                        Point listboxItemPosition = listboxItem.TransformToAncestor(AdornedElement).Transform(new Point(0, 0));
                       
                        // A Rect built from two points normalizes them, so dragging up or left
                        // still gives a positive width and height.
                        Rect rect = new Rect(startPoint, endPoint);
                        Rect itemRect = new Rect(listboxItemPosition.X, listboxItemPosition.Y, listboxItem.ActualWidth, listboxItem.ActualHeight);
                        // Items outside the rectangle are deselected, so shrinking the drag undoes
                        // earlier selection.
                        if (rect.IntersectsWith(itemRect))
                        {
                            mail.IsSelected = true;
                        }
                        else
                        {
                            mail.IsSelected= false;
                        }
                    }
                }
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Rect renderRect = new Rect(startPoint, endPoint);
            // One-unit outline in the system highlight colour around the faint fill.
            drawingContext.DrawGeometry(rubberbandBrush, new Pen(SystemColors.HighlightBrush, 1), new RectangleGeometry(renderRect));
            base.OnRender(drawingContext);
        }

        void DestroyRubberband() {
            // Zeroing both corners makes the next render draw an empty rectangle at the origin,
            // which hides the band.
            endPoint = new Point(0, 0);
            startPoint = new Point(0, 0);
            AdornedElement.ReleaseMouseCapture();
            InvalidateVisual();
            isInDrag = false;
        }
    }
}
