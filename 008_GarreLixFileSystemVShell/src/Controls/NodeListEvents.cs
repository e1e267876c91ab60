using GarreLix.FileSystem.VShell.RoutedEvents;

namespace GarreLix.FileSystem.VShell.Controls
{
    /// <summary>
    /// The handler type of the node list view's ColumnHeaderClick event, which it raises with the
    /// clicked column's payload.
    /// </summary>
    public delegate void NodeListEvents(object sender, RegistrationRoutedEventArgs e);
}
