using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace GarreLix.FileSystem.VShell.PInvokes
{
    public class ShellIconHelper
    {
        private const int MAX_PATH = 260;
        private const int MAX_TYPE = 80;
        
        private ShellIconHelper(){}

        /// <summary>
        /// With UseFileAttributes the file need not exist; the icon is chosen from the path's
        /// extension and the attribute value passed.
        /// </summary>
        public static Icon GetFileIcon(string path, bool smallIcon)
        {
            ShellFileInfo shinfo = new ShellFileInfo(true);
            int sizeOfShinfo = Marshal.SizeOf(shinfo);
            ShellFileInfoFlags fi;
            if (smallIcon)
                fi = ShellFileInfoFlags.Icon | ShellFileInfoFlags.SmallIconSize | ShellFileInfoFlags.UseFileAttributes;
            else
                fi = ShellFileInfoFlags.Icon | ShellFileInfoFlags.UseFileAttributes;
                
            // The return value is not checked, so on failure IconHandle stays zero from the
            // constructor.
            ShellIconHelper.SHGetFileInfo(path, 256, out shinfo, (uint)sizeOfShinfo, fi);
            // Icon.FromHandle does not take ownership, so the icon is cloned and the native
            // icon handle is released here.
            Icon icon;
            using (Icon source = Icon.FromHandle(shinfo.IconHandle))
            {
                icon = (Icon)source.Clone();
            }
            DestroyIcon(shinfo.IconHandle);
            return icon;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern int SHGetFileInfo(string pszPath, int dwFileAttributes, out ShellFileInfo psfi, uint cbFileInfo, ShellFileInfoFlags uFlags);

        /// <summary>
        /// Field order and fixed string sizes must match the native SHFILEINFO layout, or
        /// Marshal.SizeOf and the output are wrong.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct ShellFileInfo
        {
            /// <summary>
            /// A struct cannot declare a parameterless constructor, so a dummy argument is used to
            /// give every field a starting value.
            /// </summary>
            public ShellFileInfo(bool b)
            {
                IconHandle = IntPtr.Zero;
                IconIndex = 0;
                Attributes2 = 0;
                DisplayName2 = "";
                TypeName2 = "";
            }
            public IntPtr IconHandle;
            public int IconIndex;             // out: icon index
            public uint Attributes2;   // out: SFGAO_ flags
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string DisplayName2;  // out: display name (or path)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_TYPE)]
            public string TypeName2;     // out: type name
        };

        [Flags]
        private enum ShellFileInfoFlags : int
        {
            Icon = 0x000000100,           // get icon
            DisplayName = 0x000000200,    // get display name
            TypeName = 0x000000400,       // get type name
            Attributes = 0x000000800,     // get attributes
            IconLocation = 0x000001000,   // get icon location
            ExeType = 0x000002000,        // return exe type
            SystemIconIndex = 0x000004000,   // get system icon index
            LinkOverlay = 0x000008000,    // put a link overlay on icon
            Selected = 0x000010000,       // show icon in selected state
            AttributesSpecified = 0x000020000,  // get only specified attributes
            /// <summary>
            /// Zero, so combining it with other flags changes nothing; leaving out SmallIconSize
            /// gives the large icon.
            /// </summary>
            LargeIconSize = 0x00000,		// get large icon
            SmallIconSize = 0x00001,            // get small icon
            OpenIcon = 0x00002,            // get open icon
            ShellIconSize = 0x00004,            // get shell size icon
            PidlInput = 0x00008,            // pszPath is a pidl
            UseFileAttributes = 0x00010,            // use passed dwFileAttribute
            AddOverlays = 0x00020,            // apply the appropriate overlays
            OverlayIndex = 0x00040,            // Get the index of the overlay
        };
    }
}
