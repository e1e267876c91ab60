namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using LinqLayer = GarreLix.FileSystem.Data.FileSystemVShellDB;

    /// <summary>
    /// The file a view over a FileEntry7 record shows, under the names the shell's explorer hosts (008's
    /// BrowseableExplorerHost, MicrosoftOfficeHost) read it by to make their source Uri: its full path (the
    /// record's Path, the file's path) and its content Uri __411199474.
    /// </summary>
    public partial class FileEntry
    {
        /// <summary>
        /// The record's path; null while the view has no FileEntry7 record.
        /// </summary>
        public string FullPath
        {
            get
            {
                LinqLayer.FileEntry7 record = this.DataContext as LinqLayer.FileEntry7;
                return record == null ? null : record.Path;
            }
        }

        /// <summary>
        /// The content Uri of a browseable record (ShareInfoB, as the file browser reads it); for any other
        /// record the file's full path, which the hosts' Uri takes as a file Uri (our choice).
        /// </summary>
        public string __411199474
        {
            get
            {
                LinqLayer.ShareInfoB browseable = this.DataContext as LinqLayer.ShareInfoB;
                return browseable != null ? browseable.__411199474 : FullPath;
            }
        }
    }
}
