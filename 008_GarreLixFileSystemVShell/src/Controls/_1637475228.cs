using System.Windows;

namespace GarreLix.FileSystem.VShell.Controls
{
    /// <summary>
    /// The node tree view (FileSystemNodeTreeView) under the name the audio host gives it, with its
    /// node-selected event (__187992654, NodeSelectedEvent).
    /// </summary>
    public class _1637475228 : FileSystemNodeTreeView
    {
        public static readonly RoutedEvent __187992654 = NodeSelectedEvent;
    }
}
