/*
 * Turns a Base64 string into bytes with Convert.FromBase64String. The result is stored in
 * Options.data when Options is set. This class works in one direction only: Encode throws.
 */
using System;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Convert Base64 string to byte[]
    /// </summary>
    public class Base64Decoder : TextToBinaryEncoder
    {
        public override string ID
        {
            get { return "BASE64"; }
        }

        public Base64Decoder()
        {
        }

        public override bool Encode(CipherKey key, string text, out byte[] data)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Convert.FromBase64String throws FormatException on malformed input and
        /// ArgumentNullException on null. An empty string gives an empty array.
        /// </summary>
        public override bool Decode(CipherKey key, string text, out byte[] data)
        {
            data = Convert.FromBase64String(text);
            if (Options != null) Options.data = data;
            return true;
        }
    }
}
