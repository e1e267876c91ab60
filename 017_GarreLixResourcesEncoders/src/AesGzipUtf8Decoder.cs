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
            DecoderChain<Utf8Decoder, EncodingTerminal> resEncoder1 = new DecoderChain<Utf8Decoder, EncodingTerminal>();
            DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>> resEncoder2 = new DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>(resEncoder1);
            SetInnerEncoder(resEncoder2);
        }

        public AesGzipUtf8Decoder(System.Text.Encoding encoding)
        {
            Utf8Decoder encoding1 = new Utf8Decoder(encoding);
            DecoderChain<Utf8Decoder, EncodingTerminal> resEncoder1 = new DecoderChain<Utf8Decoder, EncodingTerminal>(encoding1);
            DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>> resEncoder2 = new DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>(resEncoder1);
            SetInnerEncoder(resEncoder2);
        }
    }
}
