/*
 * Parses a hex string into bytes and works in one direction only. Unlike the Base64 and gzip
 * stages, it does not write to Options.
 */
using System;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Convert HEX string to byte[]
    /// </summary>
    public class HexDecoder : TextToBinaryEncoder
    {
        public override string ID
        {
            get { return "HEX"; }
        }

        public HexDecoder()
        {
        }

        public override bool Encode(CipherKey key, string text, out byte[] data)
        {
            throw new NotSupportedException();
        }

        public override bool Decode(CipherKey key, string text, out byte[] data)
        {
            // Only a lowercase "0x" prefix is skipped; "0X" is not removed and would then fail to
            // parse.
            int stripe = text.StartsWith("0x") ? 2 : 0; // remove leading 0x
            // The pair count is rounded down. For "abc" the array holds 1 byte: "ab" is parsed,
            // and the loop condition i + 1 < Length stops before the lone "c", which is dropped.
            data = new byte[(text.Length - stripe) / 2]; // each byte is presented with 2 chars
            // For example, "0x0aff" gives stripe 2, then i = 2 parses "0a" into data[0] and i = 4
            // parses "ff" into data[1]. AllowHexSpecifier accepts either letter case, and any
            // non-hex pair throws FormatException.
            for (int i = stripe; i + 1 < text.Length; i += 2) data[(i - stripe) / 2] = byte.Parse(text.Substring(i, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            return true;
        }
    }
}
