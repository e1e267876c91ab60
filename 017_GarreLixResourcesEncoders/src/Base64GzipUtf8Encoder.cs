using System.Text;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Compress a string into Base64 string (from byte[])
    /// </summary>
    public class Base64GzipUtf8Encoder : EncoderChain<Base64Encoder, EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>>
    {
        public Base64GzipUtf8Encoder()
        {
            EncoderChain<Utf8TextEncoder, EncodingTerminal> resEncoder1 = new EncoderChain<Utf8TextEncoder, EncodingTerminal>();
            EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>> resEncoder2 = new EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>(resEncoder1);
            SetInnerEncoder(resEncoder2);
        }

        public Base64GzipUtf8Encoder(System.Text.Encoding encoding)
        {
            Utf8TextEncoder encoding1 = new Utf8TextEncoder(encoding);
            EncoderChain<Utf8TextEncoder, EncodingTerminal> resEncoder1 = new EncoderChain<Utf8TextEncoder, EncodingTerminal>(encoding1);
            EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>> resEncoder2 = new EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>(resEncoder1);
            SetInnerEncoder(resEncoder2);
        }

        public override EncodingStep CreateNext()
        {
            return new GzipStep();
        }
    }
}
