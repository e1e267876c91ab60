/*
 * Builds a decoder whose type nests AesCipher, then GzipCodec, then Utf8Decoder, then the
 * terminal, matching its summary of decrypting, decompressing and producing text. Each constructor
 * creates the inner links innermost first and passes the gzip link to SetInnerEncoder; the AES
 * link is the class itself.
 */
using System.Text;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Use AES to decrypt byte[] and then decompress it into a string
    /// </summary>
    public class AesGzipUtf8Decoder : DecoderChain<AesCipher, DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>>
    {
        public AesGzipUtf8Decoder()
        {
            DecoderChain<Utf8Decoder, EncodingTerminal> utf8Chain = new DecoderChain<Utf8Decoder, EncodingTerminal>();
            DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>> gzipChain = new DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>(utf8Chain);
            SetInnerEncoder(gzipChain);
        }

        /// <summary>
        /// The caller's encoding goes only to the Utf8Decoder instance, which is placed in the
        /// innermost link; the AES and gzip links are built the same way as in the parameterless
        /// constructor.
        /// </summary>
        public AesGzipUtf8Decoder(System.Text.Encoding encoding)
        {
            Utf8Decoder textDecoder = new Utf8Decoder(encoding);
            DecoderChain<Utf8Decoder, EncodingTerminal> utf8Chain = new DecoderChain<Utf8Decoder, EncodingTerminal>(textDecoder);
            DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>> gzipChain = new DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>(utf8Chain);
            SetInnerEncoder(gzipChain);
        }
    }
}
