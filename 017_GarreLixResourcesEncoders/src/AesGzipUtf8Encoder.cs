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
            EncoderChain<Utf8TextEncoder, EncodingTerminal> resEncoder1 = new EncoderChain<Utf8TextEncoder, EncodingTerminal>();
            EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>> resEncoder2 = new EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>(resEncoder1);
            SetInnerEncoder(resEncoder2);
        }

        public AesGzipUtf8Encoder(System.Text.Encoding encoding)
        {
            Utf8TextEncoder encoding1 = new Utf8TextEncoder(encoding);
            EncoderChain<Utf8TextEncoder, EncodingTerminal> resEncoder1 = new EncoderChain<Utf8TextEncoder, EncodingTerminal>(encoding1);
            EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>> resEncoder2 = new EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>(resEncoder1);
            SetInnerEncoder(resEncoder2);
        }
    }
}
