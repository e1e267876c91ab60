using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.DataProviders;

namespace GarreLix.FileSystem.VShell
{
    /// <summary>
    /// The shell's root sets by name, as 007's API.LoadSet/UpdateSet/ReloadSet take them (005's
    /// __1916223759, kinds 1 to 7 over the entity kinds accountsystem, applcontext, entrycategory,
    /// filesystype, folderroot, remotesite and securitysystem). Which shell set is which kind is our
    /// choice: User = accounts (1), System = application contexts (2), Categories = entry categories (3),
    /// Disks = file-system types (4), Root = folder roots (5), Remote = remote sites (6), Domains =
    /// security systems (7). The data providers ask for a reload by their own kinds (ReloadRootSetKinds):
    /// their security stores and root set are the Root set (the stores hang under the root node), their
    /// remote sites the Remote set.
    /// </summary>
    public struct RootSetKind
    {
        private readonly int kind;

        private RootSetKind(int kind)
        {
            this.kind = kind;
        }

        public static readonly RootSetKind User = new RootSetKind(1);
        public static readonly RootSetKind System = new RootSetKind(2);
        public static readonly RootSetKind Categories = new RootSetKind(3);
        public static readonly RootSetKind Disks = new RootSetKind(4);
        public static readonly RootSetKind Root = new RootSetKind(5);
        public static readonly RootSetKind Remote = new RootSetKind(6);
        public static readonly RootSetKind Domains = new RootSetKind(7);

        public static implicit operator __1916223759(RootSetKind set)
        {
            return (__1916223759)set.kind;
        }

        public static explicit operator RootSetKind(ReloadRootSetKinds reload)
        {
            return reload == ReloadRootSetKinds.RemoteSites ? Remote : Root;
        }

        public static bool operator ==(RootSetKind a, RootSetKind b)
        {
            return a.kind == b.kind;
        }

        public static bool operator !=(RootSetKind a, RootSetKind b)
        {
            return a.kind != b.kind;
        }

        public static bool operator ==(ReloadRootSetKinds reload, RootSetKind set)
        {
            return (RootSetKind)reload == set;
        }

        public static bool operator !=(ReloadRootSetKinds reload, RootSetKind set)
        {
            return (RootSetKind)reload != set;
        }

        public override bool Equals(object obj)
        {
            return obj is RootSetKind && ((RootSetKind)obj).kind == kind;
        }

        public override int GetHashCode()
        {
            return kind;
        }
    }
}
