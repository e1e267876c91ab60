using System.Windows;

namespace GarreLix.FileSystem.VShell
{
    /// <summary>
    /// The node-selection event's arguments (NodeMoveEventArgs) under the names the audio host gives them:
    /// the item selected (_378564074, OriginNode), the one it left (__920522835, DestinationNode) and whether
    /// the move is dealt with (_170148343, IsHandled).
    /// </summary>
    public class ItemSelectedArgs : NodeMoveEventArgs
    {
        public ItemSelectedArgs(RoutedEvent ev, object source)
            : base(ev, source)
        {
        }

        public DependencyObject _378564074
        {
            get { return OriginNode; }
            set { OriginNode = value; }
        }

        public DependencyObject __920522835
        {
            get { return DestinationNode; }
            set { DestinationNode = value; }
        }

        public bool _170148343
        {
            get { return IsHandled; }
            set { IsHandled = value; }
        }
    }
}
