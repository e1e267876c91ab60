/*
 * A WrapPanel that, when StretchEqual is true, gives every child the same slot size along its
 * orientation. During measure it measures each child against the full available size and takes the
 * largest finite desired width (horizontal) or height (vertical). It writes that value to
 * ItemWidth or ItemHeight, then lets the base WrapPanel measure with that fixed slot size. With no
 * children, or with StretchEqual false, the current ItemWidth and ItemHeight are left unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
namespace Galrilix.Network.Emails.Controls
{
    public class UniformWrapPanel : System.Windows.Controls.WrapPanel
    {
        /// <summary>
        /// Defaults to true, so equal sizing is on unless turned off.
        /// </summary>
        public static readonly DependencyProperty StretchEqualProperty =
           DependencyProperty.Register("StretchEqual", typeof(bool),
            typeof(UniformWrapPanel), new FrameworkPropertyMetadata(true,
           new PropertyChangedCallback(OnStretchEqualChanged)));

        public bool StretchEqual
        {
            get { return (bool)GetValue(StretchEqualProperty); }
            set { SetValue(StretchEqualProperty, value); }
        }
        private static void OnStretchEqualChanged(DependencyObject obj,
                                        DependencyPropertyChangedEventArgs args)
        {
            if (obj is UniformWrapPanel)
            {
                ((UniformWrapPanel)obj).InvalidateVisual();
            }
        }
        protected override Size MeasureOverride(Size availableSize)
        {
            if (this.Children.Count > 0 && this.StretchEqual == true)
            {
                if (this.Orientation == Orientation.Horizontal)
                {
                    // Reset before each pass so the maximum comes from the current children only
                    // and the slot can shrink; e.g. widths 80, 120 and 95 give ItemWidth 120.
                    this.ItemWidth = 0;
                    foreach (UIElement uc in this.Children)
                    {
                        uc.Measure(availableSize);
                        Size ucSize = uc.DesiredSize;
                        // Infinite or NaN widths are skipped; if every child is skipped, ItemWidth
                        // stays 0.
                        if (!double.IsInfinity(ucSize.Width) && !double.IsNaN(ucSize.Width))
                        {
                            this.ItemWidth = Math.Max(ucSize.Width, this.ItemWidth);
                        }
                    }
                }

                else
                {
                    this.ItemHeight = 0;
                    foreach (UIElement uc in this.Children)
                    {
                        uc.Measure(availableSize);
                        Size ucSize = uc.DesiredSize;
                        if (!double.IsInfinity(ucSize.Height) && !double.IsNaN(ucSize.Height))
                        {
                            this.ItemHeight = Math.Max(ucSize.Height, this.ItemHeight);
                        }
                    }
                }
            }

            // The base measure uses the ItemWidth or ItemHeight just computed.
            return base.MeasureOverride(availableSize);
        }
    }
}
