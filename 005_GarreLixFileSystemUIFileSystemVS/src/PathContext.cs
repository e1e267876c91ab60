namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// A path of 008's folder tree: the name of a file entry (the Data of a file's TreeItem, which
    /// VShellTextParser completes) or, as 008's plug-ins control reads it off the folder of its node
    /// set (TreeItem.__1583061360), the folder's full path, the base its plug-in entries are made and
    /// saved under. _935924381 is Path under the plug-ins control's name. (It stood in 008's Models
    /// namespace; the plug-ins control names it in 005's, so it is one class here.)
    /// </summary>
    public class PathContext
    {
        public string Path { get; set; }

        public string _935924381
        {
            get { return Path; }
            set { Path = value; }
        }
    }
}
