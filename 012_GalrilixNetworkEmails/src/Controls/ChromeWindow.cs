/*
 * Builds a borderless, transparent window whose frame comes from the application resource "WCT"
 * and wires named parts of that template to window behavior. After the template is applied, the
 * edge and corner rectangles go to a WindowResizer, the top border drags the window, and three
 * buttons maximize or restore, minimize and close it. Each part is looked up by name and skipped
 * if it is absent, so a template may leave any of them out.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
namespace Galrilix.Network.Emails.Controls
{
    public class ChromeWindow : Window
    {
        public ChromeWindow()
        {
            // AllowsTransparency is only allowed with WindowStyle None, so the style is cleared
            // first; both must be set before the window is shown.
            this.WindowStyle = System.Windows.WindowStyle.None;
            this.AllowsTransparency = true;
            // A missing key yields null, so the window keeps its default style and the named parts
            // below may not exist.
            object style = System.Windows.Application.Current.Resources["WCT"];
            if (style != null) this.Style = (Style)style;
        }
        /// <summary>
        /// Template.FindName only finds parts once the template is applied, which is why the wiring
        /// happens here and not in the constructor.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            WindowResizer rThumbs = new WindowResizer(this);
            Rectangle r_right = Template.FindName("___right", this) as Rectangle;
            if (r_right != null) rThumbs.SetRightEdgeElem(r_right);
            Rectangle r_left = Template.FindName("___left", this) as Rectangle;
            if (r_left != null) rThumbs.SetLeftEdgeElem(r_left);
            Rectangle r_bottom = Template.FindName("___bottom", this) as Rectangle;
            if (r_bottom != null) rThumbs.SetBottomEdgeElem(r_bottom);
            Rectangle r_LB = Template.FindName("___leftbottom", this) as Rectangle;
            if (r_LB != null) rThumbs.SetLeftBottomEdgeElem(r_LB);
            Rectangle r_RB = Template.FindName("___rightbottom", this) as Rectangle;
            if (r_RB != null) rThumbs.SetRightBottomEdgeElem(r_RB);
            Border topBar = Template.FindName("___top", this) as Border;
            if (topBar != null)
            {
                // DragMove needs the left mouse button to be down, which this MouseLeftButtonDown
                // handler ensures.
                topBar.MouseLeftButtonDown += delegate(object sender, MouseButtonEventArgs e)
                {
                    DragMove();
                };
            }
            Button btnMax = Template.FindName("btnMax", this) as Button;
            if (btnMax != null)
            {
                btnMax.Click += delegate(object sender, RoutedEventArgs e)
                {
                    // Normal becomes Maximized; any other state, Maximized included, becomes
                    // Normal.
                    WindowState = WindowState == System.Windows.WindowState.Normal? System.Windows.WindowState.Maximized : System.Windows.WindowState.Normal;
                };
            }
            Button btnMin = Template.FindName("btnMin", this) as Button;
            if (btnMin != null)
            {
                btnMin.Click += delegate(object sender, RoutedEventArgs e)
                {
                    WindowState = System.Windows.WindowState.Minimized;
                };
            }
            Button btnClose = Template.FindName("btnClose", this) as Button;
            if (btnClose != null)
            {
                btnClose.Click += delegate(object sender, RoutedEventArgs e)
                {
                    Close();
                };
            }
        }
    }
}
