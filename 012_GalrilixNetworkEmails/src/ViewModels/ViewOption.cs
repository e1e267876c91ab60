/*
 * Pairs a display name with a ViewLayout; MailView builds three of these and saves the chosen one
 * as its index in that array.
 */
namespace Galrilix.Network.Emails.ViewModels
{
    public class ViewOption
    {
        private string displayName;
        private ViewLayout layout;

        public ViewOption(string displ, ViewLayout layout)
        {
            DisplayName = displ;
            Layout = layout;
        }

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        public ViewLayout Layout
        {
            get { return layout; }
            set { layout = value; }
        }
    }
}
