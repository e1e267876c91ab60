/*
 * Builds a decoder that nests GzipCodec and then Utf8Decoder, matching its summary of
 * decompressing bytes into a string. Each constructor passes the text link to SetInnerEncoder.
 */
using System.Text;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Decompress a binary byte[] into a string
    /// </summary>
    public class GzipUtf8Decoder : DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>
    {
        public GzipUtf8Decoder()
        {
            DecoderChain<Utf8Decoder, EncodingTerminal> utf8Chain = new DecoderChain<Utf8Decoder, EncodingTerminal>();
            SetInnerEncoder(utf8Chain);
        }

        /// <summary>
        /// The supplied encoding replaces UTF-8 in the Utf8Decoder link only.
        /// </summary>
        public GzipUtf8Decoder(System.Text.Encoding encoding)
        {
            Utf8Decoder textDecoder = new Utf8Decoder(encoding);
            DecoderChain<Utf8Decoder, EncodingTerminal> utf8Chain = new DecoderChain<Utf8Decoder, EncodingTerminal>(textDecoder);
            SetInnerEncoder(utf8Chain);
        }
    }
}
