/*
 * Code-behind for the attachment input control; its constructor only loads the XAML-defined layout
 * and adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;




namespace Galrilix.Network.Emails.Controls
{
    /// <summary>
    /// Interaction logic for AttachmentInput.xaml
    /// </summary>
    public partial class AttachmentInput : UserControl
    {
        public AttachmentInput()
        {
            InitializeComponent();
        }
    }
}
