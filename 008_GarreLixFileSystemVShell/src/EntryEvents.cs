using System.Windows;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell
{
    public delegate void EntryChangedHandler(object sender, EntryChangedArgs e);

    public delegate void NodeNameHandler(object sender, NodeNameArgs e);

    /// <summary>
    /// Tells that a store entry changed: OriginNode is the store (a BackupStore) the entry now stands in.
    /// </summary>
    public class EntryChangedArgs : RoutedEventArgs
    {
        public EntryChangedArgs()
            : base()
        {
        }

        public EntryChangedArgs(RoutedEvent ev)
            : base(ev)
        {
        }

        public EntryChangedArgs(RoutedEvent ev, object source)
            : base(ev, source)
        {
        }

        public BackupStore OriginNode { get; set; }
    }

    /// <summary>
    /// Tells the name of a node (OriginNode) that was expanded: a node event like a move's, so it is one
    /// (joined to NodeMoveEventArgs, whose OriginNode it reads).
    /// </summary>
    public class NodeNameArgs : NodeMoveEventArgs
    {
        public NodeNameArgs()
            : base()
        {
        }

        public NodeNameArgs(RoutedEvent ev)
            : base(ev)
        {
        }

        public NodeNameArgs(RoutedEvent ev, object source)
            : base(ev, source)
        {
        }
    }

    /// <summary>The bubbling events raised for entries: a store entry changed, the items of a list changed.</summary>
    public static class EntryEventSource
    {
        public static readonly RoutedEvent EntryChangedEvent = EventManager.RegisterRoutedEvent(
            "EntryChanged", RoutingStrategy.Bubble, typeof(EntryChangedHandler), typeof(EntryEventSource));

        public static readonly RoutedEvent ItemsChangedEvent = EventManager.RegisterRoutedEvent(
            "ItemsChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EntryEventSource));
    }

    /// <summary>The bubbling event raised when a node is expanded, carrying its name (NodeNameArgs).</summary>
    public static class NodeExpandEventSource
    {
        public static readonly RoutedEvent NodeExpandedEvent = EventManager.RegisterRoutedEvent(
            "NodeExpanded", RoutingStrategy.Bubble, typeof(NodeNameHandler), typeof(NodeExpandEventSource));
    }
}
