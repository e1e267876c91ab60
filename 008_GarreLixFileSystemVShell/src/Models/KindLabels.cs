namespace GarreLix.FileSystem.VShell
{
    // The descriptions the node set view shows for a disk, site or host group (NodeKindLabels), a
    // folder (FolderKindLabels) and a library (LibraryKindLabels), each under the hidden key
    // _1784405684. The first commit gives no text for them, so, as with the resource keys (BUILD.md),
    // the text is the key.

    public static class NodeKindLabels
    {
        public static string _1784405684
        {
            get { return "_1784405684"; }
        }
    }

    public static class FolderKindLabels
    {
        public static string _1784405684
        {
            get { return "_1784405684"; }
        }
    }

    public static class LibraryKindLabels
    {
        public static string _1784405684
        {
            get { return "_1784405684"; }
        }
    }
}
