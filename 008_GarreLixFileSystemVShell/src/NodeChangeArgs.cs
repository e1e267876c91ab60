using System;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell
{
    /// <summary>
    /// Tells a handler which node changed (VirtualShellManager.AddDisplayItemsFromNode adds the stores of
    /// a changed domain node's virtual folders); Node is null when no node is named.
    /// </summary>
    public class NodeChangeArgs : EventArgs
    {
        public NodeChangeArgs()
        {
        }

        public NodeChangeArgs(TreeNodeBase node)
        {
            Node = node;
        }

        public TreeNodeBase Node { get; set; }
    }
}
