/*
 * Builds an encoder whose type nests AesCipher, then GzipCodec, then Utf8TextEncoder, then the
 * terminal, matching its summary of turning text into bytes, compressing and encrypting them. Each
 * constructor creates the links innermost first and passes the gzip link to SetInnerEncoder,
 * because the AES link is the class itself.
 */
using System.Text;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Compress a string to byte[] and then use AES to encrypt data
    /// </summary>
    public class AesGzipUtf8Encoder : EncoderChain<AesCipher, EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>>
    {
        public AesGzipUtf8Encoder()
        {
            EncoderChain<Utf8TextEncoder, EncodingTerminal> utf8Chain = new EncoderChain<Utf8TextEncoder, EncodingTerminal>();
            EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>> gzipChain = new EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>(utf8Chain);
            SetInnerEncoder(gzipChain);
        }

        /// <summary>
        /// Only the Utf8TextEncoder receives the supplied encoding; it is passed to the innermost
        /// chain link, and the gzip link is then wrapped around that link.
        /// </summary>
        public AesGzipUtf8Encoder(System.Text.Encoding encoding)
        {
            Utf8TextEncoder textEncoder = new Utf8TextEncoder(encoding);
            EncoderChain<Utf8TextEncoder, EncodingTerminal> utf8Chain = new EncoderChain<Utf8TextEncoder, EncodingTerminal>(textEncoder);
            EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>> gzipChain = new EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>(utf8Chain);
            SetInnerEncoder(gzipChain);
        }
    }
}
