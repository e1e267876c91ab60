namespace GarreLix.FileSystem.VShell.Models
{
    public partial class NodeRecord
    {
        /// <summary>
        /// The entry's type name, as the filter window searches for it: its suffix without the dot,
        /// or its base name when it has none (our choice).
        /// </summary>
        public string TypeName
        {
            get { return Suffix != null ? Suffix.TrimStart('.') : BaseName; }
        }

        /// <summary>
        /// What kind of application the entry is, when known (null for a plain folder): the node set
        /// view offers the filter window for a disk item unless it is a network or extension
        /// application that is not an access tool.
        /// </summary>
        public DiskSpaceRightApplicationType Descriptor { get; set; }
    }

    /// <summary>An application kind of a disk item (NodeRecord.Descriptor).</summary>
    public class DiskSpaceRightApplicationType
    {
    }

    /// <summary>An application that runs over the network.</summary>
    public class NetworkApplicationType : DiskSpaceRightApplicationType
    {
    }

    /// <summary>An application that extends another (a plug-in).</summary>
    public class ExtensionApplicationType : DiskSpaceRightApplicationType
    {
    }

    /// <summary>An extension that is an access tool (our choice: an extension kind, which the node set view still offers the filter window for).</summary>
    public class AccessToolApplicationType : ExtensionApplicationType
    {
    }
}
