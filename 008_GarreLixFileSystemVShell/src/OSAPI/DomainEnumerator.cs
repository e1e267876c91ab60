using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GarreLix.FileSystem.VShell.OSAPI
{
    /// <summary>
    /// Lists the LAN's servers or domains through the Windows network API (netapi32 NetServerEnum), for the
    /// application launcher's logon domains. Windows-only, as the API is.
    /// </summary>
    public static class DomainEnumerator
    {
        /// <summary>What NetServerEnum lists (its server type flag).</summary>
        public enum DomainSource : uint
        {
            /// <summary>The primary domains (SV_TYPE_DOMAIN_ENUM).</summary>
            DomainEnum = 0x80000000
        }

        /// <summary>One listed server or domain.</summary>
        public class DomainInfo
        {
            public string DomainName { get; set; }
        }

        private const int MAX_PREFERRED_LENGTH = -1;
        private const int NERR_Success = 0;
        private const int ERROR_MORE_DATA = 234;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SERVER_INFO_100
        {
            public int sv100_platform_id;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string sv100_name;
        }

        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetServerEnum(string servername, int level, out IntPtr bufptr, int prefmaxlen,
            out int entriesread, out int totalentries, uint servertype, string domain, IntPtr resume_handle);

        [DllImport("netapi32.dll")]
        private static extern int NetApiBufferFree(IntPtr buffer);

        /// <summary>The names NetServerEnum lists for the source; an empty list when the call fails.</summary>
        public static List<DomainInfo> GetLANServersAndDomains(DomainSource source)
        {
            List<DomainInfo> result = new List<DomainInfo>();
            IntPtr buffer = IntPtr.Zero;
            int read, total;
            int status = NetServerEnum(null, 100, out buffer, MAX_PREFERRED_LENGTH, out read, out total, (uint)source, null, IntPtr.Zero);
            try
            {
                if (status == NERR_Success || status == ERROR_MORE_DATA)
                {
                    int size = Marshal.SizeOf(typeof(SERVER_INFO_100));
                    for (int i = 0; i < read; i++)
                    {
                        SERVER_INFO_100 info = (SERVER_INFO_100)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + i * size), typeof(SERVER_INFO_100));
                        result.Add(new DomainInfo { DomainName = info.sv100_name });
                    }
                }
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                    NetApiBufferFree(buffer);
            }
            return result;
        }
    }
}
