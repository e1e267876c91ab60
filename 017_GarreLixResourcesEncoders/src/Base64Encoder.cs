/*
 * Turns bytes into a Base64 string with Convert.ToBase64String. The text is stored in Options.data
 * when Options is set. This class works in one direction only: Decode throws.
 */
using System;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Convert byte[] data to Base64 string
    /// </summary>
    public class Base64Encoder : BinaryToTextEncoder
    {
        public override string ID
        {
            get { return "BASE64"; }
        }

        public Base64Encoder()
        {

        }

        /// <summary>
        /// An empty array gives an empty string, and a null array throws ArgumentNullException.
        /// </summary>
        public override bool Encode(CipherKey key, byte[] data, out string text)
        {
            text = Convert.ToBase64String(data);
            if (Options != null) Options.data = text;
            return true;
        }

        public override bool Decode(CipherKey key, byte[] data, out string text)
        {
            throw new NotSupportedException();
        }
    }
}
