/*
 * Builds the longest encoding chain, nesting Base64Encoder, AesCipher, GzipCodec and
 * Utf8TextEncoder in that type order. Both constructors create the links innermost first: the text
 * link goes into the gzip link, and the gzip link goes into the AES link, which is handed to
 * SetInnerEncoder. CreateNext supplies a separate, shorter chain.
 */
using System.Text;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// compress and encrypt string into Base64 string (from byte[])
    /// </summary>
    public class Base64AesGzipUtf8Encoder : EncoderChain<Base64Encoder, EncoderChain<AesCipher, EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>>>
    {
        public Base64AesGzipUtf8Encoder()
        {
            EncoderChain<Utf8TextEncoder, EncodingTerminal> utf8Chain = new EncoderChain<Utf8TextEncoder, EncodingTerminal>();
            EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>> gzipChain = new EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>(utf8Chain);
            EncoderChain<AesCipher, EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>> aesChain = new EncoderChain<AesCipher, EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>>(gzipChain);
            SetInnerEncoder(aesChain);
        }

        /// <summary>
        /// Only the Utf8TextEncoder receives the supplied encoding. The outer links are built
        /// exactly as in the parameterless constructor.
        /// </summary>
        public Base64AesGzipUtf8Encoder(System.Text.Encoding encoding)
        {
            Utf8TextEncoder textEncoder = new Utf8TextEncoder(encoding);
            EncoderChain<Utf8TextEncoder, EncodingTerminal> utf8Chain = new EncoderChain<Utf8TextEncoder, EncodingTerminal>(textEncoder);
            EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>> gzipChain = new EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>(utf8Chain);
            EncoderChain<AesCipher, EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>> aesChain = new EncoderChain<AesCipher, EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>>(gzipChain);
            SetInnerEncoder(aesChain);
        }

        /// <summary>
        /// Returns a fresh AesGzipStep on each call. That chain nests only AesCipher and GzipCodec,
        /// without this class's Base64 and text links.
        /// </summary>
        public override EncodingStep CreateNext()
        {
            return new AesGzipStep();
        }
    }
}
