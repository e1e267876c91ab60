/*
 * Holds a main and a backup XmlDocument plus loaded and saved flags, all of which only callers
 * set.
 */
using System.Xml;
using System.Xml.XPath;
 

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public class ConfigDocuments
    {
        public XmlDocument MainDocument = null;
        public XmlDocument BackupDocument = null;
        public bool IsLoaded = false;
        public bool IsSaved = false;
    }
}
