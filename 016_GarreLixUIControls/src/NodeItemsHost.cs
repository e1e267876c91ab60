namespace GarreLix.UIControls
{
    /// <summary>
    /// The row of a node set's items in the node set view's toolbar (008's FileSysNodeSetView.xaml,
    /// which sets its ItemsSource to the set's host items).
    /// </summary>
    public class NodeItemsHost : System.Windows.Controls.ItemsControl
    {
    }
}
