/*
 * Builds the longest decoding chain, nesting Base64Decoder, AesCipher, GzipCodec and Utf8Decoder
 * in that type order before the terminal. Both constructors create the links innermost first: the
 * text link is wrapped by the gzip link, and that is wrapped by the AES link, which goes to
 * SetInnerEncoder. CreateNext supplies a separate, shorter chain.
 */
using System.Text;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Base64 string to byte[], use AES to decrypt data and then decompress it into a string
    /// </summary>
    public class Base64AesGzipUtf8Decoder : DecoderChain<Base64Decoder, DecoderChain<AesCipher, DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>>>
    {
        public Base64AesGzipUtf8Decoder()
        {
            DecoderChain<Utf8Decoder, EncodingTerminal> utf8Chain = new DecoderChain<Utf8Decoder, EncodingTerminal>();
            DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>> gzipChain = new DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>(utf8Chain);
            DecoderChain<AesCipher, DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>> aesChain = new DecoderChain<AesCipher, DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>>(gzipChain);
            SetInnerEncoder(aesChain);
        }

        /// <summary>
        /// The encoding reaches only the Utf8Decoder at the innermost link; the Base64, AES and
        /// gzip stages stay as in the parameterless constructor.
        /// </summary>
        public Base64AesGzipUtf8Decoder(System.Text.Encoding encoding)
        {
            Utf8Decoder textDecoder = new Utf8Decoder(encoding);
            DecoderChain<Utf8Decoder, EncodingTerminal> utf8Chain = new DecoderChain<Utf8Decoder, EncodingTerminal>(textDecoder);
            DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>> gzipChain = new DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>(utf8Chain);
            DecoderChain<AesCipher, DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>> aesChain = new DecoderChain<AesCipher, DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>>(gzipChain);
            SetInnerEncoder(aesChain);
        }

        /// <summary>
        /// Returns a new AesGzipDecodeStep on each call. That chain nests only AesCipher and
        /// GzipCodec, so it has neither the Base64 link nor the text link of this class.
        /// </summary>
        public override EncodingStep CreateNext()
        {
            return new AesGzipDecodeStep();
        }
    }
}
