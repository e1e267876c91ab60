using System.Windows.Media.Imaging;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell
{
    public static partial class PluginPaths
    {
        /// <summary>
        /// The icon of the file key (an executable's own icon, through the shell), the PluginPaths
        /// generation's name for VirtualShellManager.LoadIcon, which it hands on to. The folder-tree item has no
        /// thumbnail to fill, so node is not written to (our choice; its one caller, the browser launcher, hands in
        /// none).
        /// </summary>
        public static BitmapSource GetShellIcon(string key, TreeItem node, bool useCache = true)
        {
            return VirtualShellManager.LoadIcon(key, null, useCache);
        }
    }
}
