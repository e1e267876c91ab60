/*
 * Loads the detailed settings layout from its XAML, with no extra logic.
 */
namespace Galrilix.Network.Emails.Controls
{
    public partial class SettingDetailedControl
    {
        public SettingDetailedControl()
        {
            InitializeComponent();
        }
    }
}
