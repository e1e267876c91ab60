using System.Text;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Base64 decompress string to a string
    /// </summary>
    public class Base64GzipUtf8Decoder : DecoderChain<Base64Decoder, DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>>
    {
        public Base64GzipUtf8Decoder()
        {
            DecoderChain<Utf8Decoder, EncodingTerminal> resEncoder1 = new DecoderChain<Utf8Decoder, EncodingTerminal>();
            DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>> resEncoder2 = new DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>(resEncoder1);
            SetInnerEncoder(resEncoder2);
        }

        public Base64GzipUtf8Decoder(System.Text.Encoding encoding)
        {
            Utf8Decoder encoding1 = new Utf8Decoder(encoding);
            DecoderChain<Utf8Decoder, EncodingTerminal> resEncoder1 = new DecoderChain<Utf8Decoder, EncodingTerminal>(encoding1);
            DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>> resEncoder2 = new DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>(resEncoder1);
            SetInnerEncoder(resEncoder2);
        }

        public override EncodingStep CreateNext()
        {
            return new GzipDecodeStep();
        }
    }
}
