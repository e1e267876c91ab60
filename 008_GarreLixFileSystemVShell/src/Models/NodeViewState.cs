namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// How a node set was last shown (PluginPaths.ViewStates, by the set's Id): recursively or not,
    /// and the index of the view option chosen. The node set view restores it when it shows the set
    /// again with no option chosen.
    /// </summary>
    public class NodeViewState
    {
        public bool IsRecursive { get; set; }
        public int SelectedIndex { get; set; }
    }
}
