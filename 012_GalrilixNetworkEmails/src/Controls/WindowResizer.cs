using System;
using System.Windows;
using System.Windows.Input;

namespace Galrilix.Network.Emails.Controls
{
    /// <summary>
    /// Resizes a window without a frame (ChromeWindow) by dragging the elements that stand for its edges:
    /// right, left, bottom and the two bottom corners.
    /// </summary>
    public class WindowResizer
    {
        [Flags]
        enum Edge { Left = 1, Right = 2, Bottom = 4 }

        readonly Window window;
        Point start;
        Rect startBounds;

        public WindowResizer(Window window) { this.window = window; }

        public void SetRightEdgeElem(FrameworkElement element) { Attach(element, Edge.Right, Cursors.SizeWE); }
        public void SetLeftEdgeElem(FrameworkElement element) { Attach(element, Edge.Left, Cursors.SizeWE); }
        public void SetBottomEdgeElem(FrameworkElement element) { Attach(element, Edge.Bottom, Cursors.SizeNS); }
        public void SetLeftBottomEdgeElem(FrameworkElement element) { Attach(element, Edge.Left | Edge.Bottom, Cursors.SizeNESW); }
        public void SetRightBottomEdgeElem(FrameworkElement element) { Attach(element, Edge.Right | Edge.Bottom, Cursors.SizeNWSE); }

        void Attach(FrameworkElement element, Edge edge, Cursor cursor)
        {
            element.Cursor = cursor;
            element.MouseLeftButtonDown += (s, e) =>
            {
                start = window.PointToScreen(e.GetPosition(window));
                startBounds = new Rect(window.Left, window.Top, window.ActualWidth, window.ActualHeight);
                element.CaptureMouse();
                e.Handled = true;
            };
            element.MouseLeftButtonUp += (s, e) => element.ReleaseMouseCapture();
            element.MouseMove += (s, e) =>
            {
                if (!element.IsMouseCaptured) return;
                Point now = window.PointToScreen(e.GetPosition(window));
                double dx = now.X - start.X, dy = now.Y - start.Y;
                if ((edge & Edge.Right) != 0)
                    window.Width = Math.Max(window.MinWidth, startBounds.Width + dx);
                if ((edge & Edge.Left) != 0)
                {
                    double width = Math.Max(window.MinWidth, startBounds.Width - dx);
                    window.Left = startBounds.Right - width;
                    window.Width = width;
                }
                if ((edge & Edge.Bottom) != 0)
                    window.Height = Math.Max(window.MinHeight, startBounds.Height + dy);
            };
        }
    }
}
