using System.Windows;

namespace GarreLix.FileSystem.VShell
{
    /// <summary>
    /// The node-chosen event: a view raises it when a node is chosen and moved onto another (the node
    /// list view, the backups control and the security store settings handle it, by class).
    /// </summary>
    public static class NodeChosenEventSource
    {
        public static readonly RoutedEvent NodeChosenEvent =
            EventManager.RegisterRoutedEvent("NodeChosen", RoutingStrategy.Bubble, typeof(NodeChosenHandler), typeof(NodeChosenEventSource));
    }

    public delegate void NodeChosenHandler(object sender, NodeChosenArgs e);

    /// <summary>
    /// Data of the node-chosen event: the name of the view that raised it (SourceName), the node
    /// chosen (OriginNode) and the node it goes to (DestinationNode). Its handlers read the pair under
    /// three names: SourceNode/TargetNode (the backups control's transfer) and OldItem/NewItem (the
    /// node list view's selection change, which takes the first as the node moved and the second as
    /// where it goes, as its other callers hand them) are the same two nodes (our choice).
    /// </summary>
    public class NodeChosenArgs : RoutedEventArgs
    {
        public NodeChosenArgs()
            : base()
        {
        }

        public NodeChosenArgs(RoutedEvent ev)
            : base(ev)
        {
        }

        public NodeChosenArgs(RoutedEvent ev, object source)
            : base(ev, source)
        {
        }

        public string SourceName { get; set; }

        public DependencyObject OriginNode { get; set; }

        public DependencyObject DestinationNode { get; set; }

        public DependencyObject SourceNode
        {
            get { return OriginNode; }
            set { OriginNode = value; }
        }

        public DependencyObject TargetNode
        {
            get { return DestinationNode; }
            set { DestinationNode = value; }
        }

        public DependencyObject OldItem
        {
            get { return OriginNode; }
            set { OriginNode = value; }
        }

        public DependencyObject NewItem
        {
            get { return DestinationNode; }
            set { DestinationNode = value; }
        }
    }
}
