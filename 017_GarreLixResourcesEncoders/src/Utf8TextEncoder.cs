/*
 * Encodes a string into bytes with a configurable encoding, UTF-8 by default. The bytes are stored
 * in Options.data when Options is set. This class works in one direction only: Decode throws.
 */
using System;
using System.Text;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Convert string to byte[] array with UTF8 encoding
    /// </summary>
    public class Utf8TextEncoder : TextToBinaryEncoder
    {
        private Encoding encoding;

        public override string ID
        {
            get { return "UTF8"; }
        }

        public Utf8TextEncoder()
        {
            encoding = System.Text.Encoding.UTF8;
        }

        /// <summary>
        /// The encoding is stored without a null check. A null encoding therefore fails only later,
        /// when Encode calls GetBytes.
        /// </summary>
        public Utf8TextEncoder(Encoding encoding)
        {
            this.encoding = encoding;
        }

        public override bool Encode(CipherKey key, string text, out byte[] data)
        {
            // GetBytes throws ArgumentNullException for a null string, and an empty string gives
            // an empty array.
            data = encoding.GetBytes(text);
            if (Options != null) Options.data = data;
            return true;
        }

        public override bool Decode(CipherKey key, string text, out byte[] data)
        {
            throw new NotSupportedException();
        }
    }
}
