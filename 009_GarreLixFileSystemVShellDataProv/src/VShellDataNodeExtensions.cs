/*
 * Lets a ChildRecord's stored data value be read and written as an XmlNode.
 */
using System.Xml;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public static class VShellDataNodeExtensions
    {
        public static XmlNode GetDataXmlNode(this GarreLix.FileSystem.Data.FileSystemVShellDB.ChildRecord record)

        {

            // The as cast returns null instead of throwing when the stored value is not an
            // XmlNode.
            return (record._450225586 as System.Xml.XmlNode);

        }

        public static void SetDataXmlNode(this GarreLix.FileSystem.Data.FileSystemVShellDB.ChildRecord record, System.Xml.XmlNode value)
        {

            record._450225586 = value;

        }
    }
}
