/*
 * Wraps one VShellNode in a DependencyObject; Node is a plain CLR property backed by a field, so
 * changing it raises no property-change notification.
 */
using System.Windows;
using GarreLix.FileSystem.VShell.Models;
using Microsoft.Win32;

namespace GarreLix.FileSystem.VShell.Models
{
    public class NodeHolder : DependencyObject
    {
        private VShellNode item;

        public NodeHolder()
        {

        }

        public NodeHolder(VShellNode _item)
        {
            Node = _item;
        }

        public VShellNode Node
        {
            get { return this.item; }
            set { this.item = value; }
        }


    }
}
