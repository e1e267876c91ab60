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
            DecoderChain<Utf8Decoder, EncodingTerminal> resEncoder1 = new DecoderChain<Utf8Decoder, EncodingTerminal>();
            SetInnerEncoder(resEncoder1);
        }

        public GzipUtf8Decoder(System.Text.Encoding encoding)
        {
            Utf8Decoder encoding1 = new Utf8Decoder(encoding);
            DecoderChain<Utf8Decoder, EncodingTerminal> resEncoder1 = new DecoderChain<Utf8Decoder, EncodingTerminal>(encoding1);
            SetInnerEncoder(resEncoder1);
        }
    }
}
