namespace GarreLix.UIControls
{
    /// <summary>
    /// The list of cultures in the document reader's drop-down (DocSchemaView.xaml).
    /// </summary>
    public class CultureItemsControl : System.Windows.Controls.ItemsControl
    {
    }
}
