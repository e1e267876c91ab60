using System.Collections.Generic;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// One permission of a node kind (VirtualShellManager.PermissionsByKey): a child kind the node's sets
    /// may show (Type), and the paths under which the set counts as shared (Scope; null: none). A node
    /// limits its child sets to the kinds of its kind's permissions.
    /// </summary>
    public class PermissionEntry
    {
        public PermissionEntry()
        {
        }

        public PermissionEntry(NodeKind type, PermissionScope scope = null)
        {
            Type = type;
            Scope = scope;
        }

        public NodeKind Type { get; set; }

        public PermissionScope Scope { get; set; }

        /// <summary>
        /// The owner paths a permission is shared under.
        /// </summary>
        public class PermissionScope
        {
            private readonly List<string> paths = new List<string>();

            public List<string> Paths
            {
                get { return paths; }
            }
        }
    }

    /// <summary>
    /// The model registered for a node kind (VirtualShellManager.ModelsByKey): a set of that kind that is
    /// not populated yet is marked as having a model.
    /// </summary>
    public class NodeModel
    {
        public NodeModel(NodeKind kind)
        {
            Kind = kind;
        }

        public NodeKind Kind { get; private set; }
    }
}
