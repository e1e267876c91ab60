using System;
using System.Collections.ObjectModel;

namespace GarreLix.FileSystem.VShell
{
    /// <summary>
    /// The shell's settings hub of the PluginPaths generation (FileSelectionStrip.4, the node set
    /// view, the browser launcher and the path parser read it). Holds the members the built files
    /// call.
    /// </summary>
    public static partial class PluginPaths
    {
        /// <summary>
        /// The folder PluginLoader.LoadPlugins() probes for plug-ins: Extensions\Batch under the
        /// application base, the shell's batch-processor folder (VirtualShellManager.BatchFolder).
        /// </summary>
        public static string _1857978494 = AppDomain.CurrentDomain.BaseDirectory.TrimEnd() + "\\Extensions\\Batch";

        /// <summary>
        /// The roots of the folder tree, the first names a path is written with (VShellTextParser).
        /// </summary>
        public static ObservableCollection<Models.FolderNode> Roots = new ObservableCollection<Models.FolderNode>();
    }
}
