namespace GarreLix.FileSystem.VShell.RoutedEvents
{
    /// <summary>
    /// The content of a column header of the node list view: the payload its click hands on
    /// (the view raises ColumnHeaderClick with it).
    /// </summary>
    public class ListItemData
    {
        public RoutedPayload Data { get; set; }
    }
}
