/*
 * Builds an encoder that nests GzipCodec and then Utf8TextEncoder, matching its summary of turning
 * a string into bytes and compressing them. Each constructor passes the text link to
 * SetInnerEncoder.
 */
using System;
using System.Text;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Convert a string to byte[] and compress it with GZIP
    /// </summary>
    public class GzipUtf8Encoder : EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>
    {
        public GzipUtf8Encoder()
        {
            EncoderChain<Utf8TextEncoder, EncodingTerminal> utf8Chain = new EncoderChain<Utf8TextEncoder, EncodingTerminal>();
            SetInnerEncoder(utf8Chain);
        }

        /// <summary>
        /// The supplied encoding replaces UTF-8 in the Utf8TextEncoder link only.
        /// </summary>
        public GzipUtf8Encoder(System.Text.Encoding encoding)
        {
            Utf8TextEncoder textEncoder = new Utf8TextEncoder(encoding);
            EncoderChain<Utf8TextEncoder, EncodingTerminal> utf8Chain = new EncoderChain<Utf8TextEncoder, EncodingTerminal>(textEncoder);
            SetInnerEncoder(utf8Chain);
        }
    }
}
