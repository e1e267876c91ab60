using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// The source of a data application registration node (a child of a data source's
    /// DataApplicationRegistrations node): the registration's record (MyObject, an AppEntry) and its extension
    /// sets as one text, "default|audio|video" (Extentions, the record's Extensions).
    /// </summary>
    public class AppSettingsRecord
    {
        public AppSettingsRecord(object record)
        {
            MyObject = record;
        }

        /// <summary>The registration's record.</summary>
        public object MyObject { get; private set; }

        /// <summary>The record's three extension sets, joined by '|' (three empty sets when the record has none).</summary>
        public string Extentions
        {
            get
            {
                ApplicationInfo info = MyObject as ApplicationInfo;
                return info == null || info.Extensions == null ? "||" : info.Extensions;
            }
            set
            {
                ApplicationInfo info = MyObject as ApplicationInfo;
                if (info != null)
                    info.Extensions = value;
            }
        }
    }
}
