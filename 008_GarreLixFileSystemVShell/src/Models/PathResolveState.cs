namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// Called once when VirtualShellManager.ResolvePath/ResolveRelativePath ends, with the walk's state:
    /// Succeeded tells whether every segment matched, last the deepest matched node.
    /// </summary>
    public delegate void PathResolveCallback(PathResolveState state);

    /// <summary>
    /// The state of a text path's walk through the shell's nodes (VirtualShellManager.ResolvePath): the
    /// store whose root the walk starts from, the deepest node matched so far and whether the walk
    /// succeeded.
    /// </summary>
    public class PathResolveState
    {
        /// <summary>
        /// The node the next segment is looked for under; when the walk ends, the deepest matched node.
        /// </summary>
        public VShellNode last;

        /// <summary>
        /// The display store that owns the path's root (null for a relative walk).
        /// </summary>
        public BackupStore Store { get; set; }

        public bool Succeeded { get; set; }
    }

    /// <summary>
    /// Called once when VirtualShellManager.LoadChildrenByPath ends.
    /// </summary>
    public delegate void ChildResolveCallback(ChildResolveState state);

    /// <summary>
    /// The state of a walk down a category's stores by item ids (VirtualShellManager.LoadChildrenByPath):
    /// the last matched store and whether every id matched.
    /// </summary>
    public class ChildResolveState
    {
        public BackupStore Store { get; set; }

        public bool Succeeded { get; set; }
    }
}
