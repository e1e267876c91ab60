/*
 * Writes bytes as a "0x"-prefixed string of lowercase hex, two digits per byte. HexDecoder can
 * parse this form back.
 */
using System;
using System.Text;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Convert byte[] data to HEX string
    /// </summary>
    public class HexEncoder : BinaryToTextEncoder
    {
        public override string ID
        {
            get { return "HEX"; }
        }

        public HexEncoder()
        {

        }

        public override bool Encode(CipherKey key, byte[] data, out string text)
        {
            StringBuilder sb = new StringBuilder("0x");
            // Values below 0x10 are padded with a leading zero, so every byte takes exactly two
            // characters. For example, {10, 255} becomes "0x0aff", and an empty array becomes just
            // "0x".
            for (int i = 0; i < data.Length; i++) sb.Append(data[i] < 0x10 ? "0" + data[i].ToString("x") : data[i].ToString("x"));
            text = sb.ToString();

            return true;
        }

        public override bool Decode(CipherKey key, byte[] data, out string text)
        {
            throw new NotSupportedException();
        }
    }
}
