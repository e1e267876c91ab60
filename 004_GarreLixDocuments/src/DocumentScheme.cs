using System;
using System.IO;
using System.Text;

namespace GarreLix.Documents
{
    /// <summary>
    /// The uncompressed header at the start of a .uds/.udsz file: the LCID of the document culture
    /// (Int32), its CultureCode (Int32) and the encrypted flag (Boolean), written little-endian as a
    /// BinaryWriter writes them. The serialized body follows it in the same stream.
    /// </summary>
    public class DocumentScheme
    {
        public int LanguageId { get; set; }
        public int Language { get; set; }
        public bool IsEncrypted { get; set; }

        /// <summary>
        /// How the last Load went; the reader shell (ReaderHost.OpenDocument) stops on IOError.
        /// </summary>
        public ParseStatus Status { get; set; }

        /// <summary>
        /// Reads exactly the header, so the stream is left at the start of the body. A short or
        /// unreadable header sets Status to IOError instead of throwing.
        /// </summary>
        public void Load(Stream stream)
        {
            try
            {
                using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
                {
                    LanguageId = reader.ReadInt32();
                    Language = reader.ReadInt32();
                    IsEncrypted = reader.ReadBoolean();
                }
                Status = ParseStatus.Success;
            }
            catch (IOException)
            {
                Status = ParseStatus.IOError;
            }
        }
    }

    /// <summary>
    /// Result of DocumentScheme.Load. ReaderHost.OpenDocument also tests FileLocked, which Load
    /// itself never sets (the stream is already open when it runs).
    /// </summary>
    public enum ParseStatus
    {
        Success,
        IOError,
        FileLocked
    }
}
