namespace GarreLix.FileSystem.VShell.Plugins
{
    /// <summary>
    /// The per-file handlers PluginLoader hands the plug-in domain's adaptor (Processing_ and
    /// Processed_): the pipeline calls them from that domain before and after a processor handles
    /// a record, and they announce it through FileOperationNotifier's events
    /// (FileProcessStarted, FileProcessCompleted), which is marshalled by reference, so the call
    /// comes back into the shell's domain.
    /// </summary>
    public class FileProcessingHandlers : FileOperationNotifier
    {
        public void __1164247116(FileSysNodeRecord file)
        {
            RaiseFileProcessStarted(file);
        }

        public void _1738478146(FileSysNodeRecord file)
        {
            RaiseFileProcessCompleted(file);
        }
    }
}
