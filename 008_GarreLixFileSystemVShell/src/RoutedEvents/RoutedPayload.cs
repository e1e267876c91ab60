namespace GarreLix.FileSystem.VShell.RoutedEvents
{
    /// <summary>
    /// What a RegistrationRoutedEventArgs carries along with its event: FileSystemNodeListView hands over the
    /// data of the clicked column header (its ListItemData's Data). Nothing reads more of it than the object.
    /// </summary>
    public class RoutedPayload
    {
    }
}
