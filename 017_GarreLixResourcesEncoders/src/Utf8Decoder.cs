/*
 * Decodes bytes into a string with a configurable encoding, UTF-8 by default. The text is stored
 * in Options.data when Options is set. This class works in one direction only: Encode throws.
 */
using System;
using System.Text;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Convert byte[] to a string with UTF-8 (or the given) encoding
    /// </summary>
    public class Utf8Decoder : BinaryToTextEncoder
    {
        private System.Text.Encoding encoding;

        public override string ID
        {
            get { return "UTF8"; }
        }

        public Utf8Decoder()
        {
            encoding = System.Text.Encoding.UTF8;
        }

        /// <summary>
        /// The encoding is stored without a null check. A null encoding therefore fails only later,
        /// when Decode calls GetString.
        /// </summary>
        public Utf8Decoder(Encoding encoding)
        {
            this.encoding = encoding;
        }

        public override bool Encode(CipherKey key, byte[] data, out string text)
        {
            throw new NotSupportedException();
        }

        public override bool Decode(CipherKey key, byte[] data, out string text)
        {
            // Invalid byte sequences do not throw here; the encoding's own fallback decides how
            // they appear in the string.
            text = encoding.GetString(data);
            if (Options != null) Options.data = text;
            return true;
        }
    }
}
