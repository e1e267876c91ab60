/*
 * Exposes the Windows PlaySound function from winmm.dll through P/Invoke.
 */
using System;
using System.Runtime.InteropServices;

namespace GarreLix.Resources
{
    public class SoundPlayer
    {
        /// <summary>
        /// Values pass straight to PlaySound and combine with |; some contain other bits, as
        /// AliasId holds the Alias bit and Resource holds the Memory bit.
        /// </summary>
        [Flags]
        public enum Flags
        {
            Sync = 0x0000,
            Async = 0x0001,
            NoDefault = 0x0002,
            Memory = 0x0004,
            Loop = 0x0008,
            NoStop = 0x0010,
            NoWait = 0x00002000,
            Alias = 0x00010000,
            AliasId = 0x00110000,
            FileName = 0x00020000,
            Resource = 0x00040004
        }

        [DllImport ( "winmm.dll" , EntryPoint = "PlaySound" , SetLastError = true )]
        public static extern
          bool PlaySound ( string pszSound , IntPtr hmod , Flags fdwSound );
    }
}
