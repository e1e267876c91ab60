/*
 * Reads and replaces the XmlNode held by a VShellNodeHolder, and sets a shared DataProviderStore
 * flag when the held node changes or MarkDirty is called.
 */
using System.Xml;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

using GarreLix.FileSystem.UI;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public static class VShellXmlNodeExtensions
    { 
        public static XmlNode GetXmlNode(this VShellNodeHolder node)

        {

            return (node._1590307529 as System.Xml.XmlNode);

        }

        public static void SetXmlNode(this VShellNodeHolder node, XmlNode value)
        {
            XmlNode oldNode = (node.GetXmlNode());
            // This compares references, so an equal but distinct node still sets the flag, and
            // reassigning the same instance leaves it alone.
            if ((object)oldNode != (object)value)
                DataProviderStore.__1458375915 = true;
            node._1590307529 = value;
        }

        /// <summary>
        /// Sets the flag without changing the holder.
        /// </summary>
        public static void MarkDirty(this VShellNodeHolder node)
        {
            DataProviderStore.__1458375915 = true;
        }
    }
}
