using System.Windows;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell.RoutedEvents
{
    /// <summary>
    /// Data of the node list's option-changed event (NodeListControl.OptionChangedEvent): the view
    /// option that was chosen. The node set view switches to it, or flips it when it is the current one.
    /// </summary>
    public class NodeChangedArgs : RoutedEventArgs
    {
        public NodeChangedArgs()
            : base()
        {
        }

        public NodeChangedArgs(RoutedEvent ev)
            : base(ev)
        {
        }

        public NodeChangedArgs(RoutedEvent ev, object source)
            : base(ev, source)
        {
        }

        public FilterOption Option { get; set; }
    }
}
