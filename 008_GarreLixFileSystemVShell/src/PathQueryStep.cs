using System;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell
{
    /// <summary>
    /// One step of a path through the shell's node tree (a queue of them is handed to FindByPath): the
    /// kind of the child set to go into and the test the node of that set must pass. A recursive step
    /// also looks at the nodes of the same kind nested under the set's nodes (security items hold
    /// security items; our choice for the flag's meaning).
    /// </summary>
    public class PathQueryStep
    {
        public PathQueryStep(NodeKind kind, Func<TreeNodeBase, bool> match, bool recursive = false)
        {
            Kind = kind;
            Match = match;
            Recursive = recursive;
        }

        public NodeKind Kind { get; private set; }

        public Func<TreeNodeBase, bool> Match { get; private set; }

        public bool Recursive { get; private set; }
    }
}
