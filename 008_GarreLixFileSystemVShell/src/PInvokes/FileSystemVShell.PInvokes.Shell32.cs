using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Drawing;


namespace GarreLix.FileSystem.VShell.PInvokes
{
    public class ShellIcons
    {
        /// <summary>
        /// Auto charset must match the SHGetFileInfo import so the fixed-length strings marshal
        /// with the same character width.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct ShellFileInfo
        {
            public IntPtr IconHandle;
            public Int32 IconIndex;
            public UInt32 Attributes2;
            /// <summary>
            /// The native struct uses these fixed buffer sizes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxPath)]
            public string DisplayName2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxTypeName)]
            public string TypeName2;
            public ShellFileInfo(bool initialize)
            {
                IconHandle = IntPtr.Zero;
                IconIndex = 0;
                Attributes2 = 0;
                DisplayName2 = "";
                TypeName2 = "";
            }
        };
        [Flags]
        private enum ShellFileInfoFlags : int
        {
            Icon = 0x000000100,     // get icon
            DisplayName = 0x000000200,     // get display name
            TypeName = 0x000000400,     // get type name
            Attributes = 0x000000800,     // get attributes
            IconLocation = 0x000001000,     // get icon location
            ExeType = 0x000002000,     // return exe type
            SysIconIndex = 0x000004000,     // get system icon index
            LinkOverlay = 0x000008000,     // put a link overlay on icon
            Selected = 0x000010000,     // show icon in selected state
            AttributesSpecified = 0x000020000,     // get only specified attributes
            /// <summary>
            /// LargeIcon is zero, so it is the default whenever SmallIcon is not set.
            /// </summary>
            LargeIcon = 0x000000000,     // get large icon
            SmallIcon = 0x000000001,     // get small icon
            OpenIcon = 0x000000002,     // get open icon
            ShellIconSize = 0x000000004,     // get shell size icon
            PidlInput = 0x000000008,     // pszPath is a pidl
            UseFileAttributes = 0x000000010,     // use passed dwFileAttribute
            AddOverlays = 0x000000020,     // apply the appropriate overlays
            OverlayIndex = 0x000000040,     // Get the index of the overlay
        };

        private const int MaxPath = 260;
        private const int MaxTypeName = 80;

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        static extern int SHGetFileInfo(
                    string pszPath,
                    int dwFileAttributes,
                    out ShellFileInfo psfi,
                    uint cbFileInfo,
                    ShellFileInfoFlags uFlags);

        [DllImport("user32.dll")]
        static extern bool DestroyIcon(IntPtr hIcon);

        private ShellIcons()
        {
        }

        /// <summary>
        /// Gets the associated icon from the windows shell directory.
        /// </summary>
        public static System.Drawing.Icon GetFileIcon(string path, bool smallIcon)
        {
            // The parameter value is ignored; the constructor exists only to zero every field.
            ShellFileInfo info = new ShellFileInfo(true);
            int fileInfoSize = Marshal.SizeOf(info);
            ShellFileInfoFlags flags;

            if (smallIcon)
                flags = ShellFileInfoFlags.Icon | ShellFileInfoFlags.SmallIcon
                                | ShellFileInfoFlags.UseFileAttributes;
            else
                flags = ShellFileInfoFlags.Icon | ShellFileInfoFlags.UseFileAttributes;

            // With UseFileAttributes the shell reads the passed attribute value instead of the
            // file, so the path need not exist and only its name or extension decides the icon.
            SHGetFileInfo(path, 256, out info,
                    (uint)fileInfoSize, flags);

            // The returned Icon is an owned copy of the native icon; if the call fails the handle stays zero.
            Icon icon = (Icon)Icon.FromHandle(info.IconHandle).Clone();
            DestroyIcon(info.IconHandle);
            return icon;
        }
    }
}
