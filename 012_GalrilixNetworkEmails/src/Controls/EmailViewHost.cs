using System.Windows.Controls;

namespace Galrilix.Network.Emails.Controls
{
    /// <summary>
    /// The item of the fisheye account list: shows its account (the item's DataContext) as its
    /// content; FisheyeView keeps the host that loaded last.
    /// </summary>
    public class EmailViewHost : ContentControl
    {
        public EmailViewHost()
        {
            SetBinding(ContentProperty, new System.Windows.Data.Binding());
        }
    }
}
