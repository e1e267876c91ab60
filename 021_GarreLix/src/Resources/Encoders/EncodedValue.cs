/*
 * Holds a value produced by an encoder, and the encoder's output format decides whether the
 * payload is read as a string or as a byte array. AreEqual and ToString both branch on that
 * format, so Transformer must be set before either is used.
 */
using System.Text;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace GarreLix.Resources.Encoders
{
    public class EncodedValue
    {
        public IEncoder Transformer;
        public DataFormat type
        {
            get
            {
                return Transformer.OutputFormat;
            }
        }

        public object data;

        public static bool AreEqual(EncodedValue first, EncodedValue second)
        {
            // Values of different formats are never equal, even when their payloads match.
            if (first.type != second.type)
                return false;

            if (first.type == DataFormat.Text)
                return first.data as string == second.data as string;

            byte[] firstBytes = first.data as byte[];
            byte[] secondBytes = second.data as byte[];
            if (firstBytes.Length != secondBytes.Length) return false;
            for (int n = 0; n < firstBytes.Length; n++)
            {
                if (firstBytes[n] != secondBytes[n])
                    return false;
            }
            return true;
        }

        public override string ToString()
        {
            if (type == DataFormat.Text)
                return data as string;

            byte[] bi_bytes = data as byte[];
            StringBuilder builder = new StringBuilder("0x");
            // Bytes print as two-digit lowercase hex in groups of four, and each group after the
            // first starts with ",0x", with a line break every 80 bytes. For example,
            // {0A,1B,2C,3D,4E} gives "0x0a1b2c3d,0x4e", and an empty array gives "0x".
            for (int n = 0; n < bi_bytes.Length; n++)
            {
                if (n > 0)
                {
                    if (n % 80 == 0)
                        builder.Append(",\r\n0x");
                    else if (n % 4 == 0)
                        builder.Append(",0x");
                }
                string hex = bi_bytes[n].ToString("x");
                if (hex.Length == 1) hex = '0' + hex;
                builder.Append(hex);
            }

            return builder.ToString();
        }
    }
}
