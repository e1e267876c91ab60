using System.Collections.Generic;
using System.Windows.Media.Imaging;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell
{
    public static partial class PluginPaths
    {
        /// <summary>
        /// The icons read so far, by key. A class of its own, so that PluginPaths itself names no
        /// PresentationCore type and loads where WPF does not (the path parser's tests under Mono).
        /// </summary>
        private static class IconCache
        {
            internal static readonly Dictionary<string, BitmapSource> Items = new Dictionary<string, BitmapSource>();
        }

        /// <summary>
        /// The icon of the file key (an executable's own icon, through the shell), the PluginPaths
        /// generation's VirtualShellManager.LoadIcon: keys are compared in lower case, and with
        /// useCache an icon already read is given again and a new one kept. A failed extraction yields
        /// null and is not kept. The folder-tree item has no thumbnail to fill, so node is not written
        /// to (our choice; its one caller, the browser launcher, hands in none).
        /// </summary>
        public static BitmapSource GetShellIcon(string key, TreeItem node, bool useCache = true)
        {
            BitmapSource image = null;
            key = key.ToLower();
            if (useCache && IconCache.Items.TryGetValue(key, out image))
                return image;
            try
            {
                System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(key);
                if (icon != null)
                {
                    System.Drawing.Bitmap bitmap = icon.ToBitmap();
                    System.IO.MemoryStream stream = new System.IO.MemoryStream();
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    stream.Seek(0, System.IO.SeekOrigin.Begin);
                    PngBitmapDecoder decoder = new PngBitmapDecoder(stream, BitmapCreateOptions.None, BitmapCacheOption.Default);
                    image = decoder.Frames[0];
                    if (useCache)
                        IconCache.Items[key] = image;
                }
            }
            catch
            {
            }
            return image;
        }
    }
}
