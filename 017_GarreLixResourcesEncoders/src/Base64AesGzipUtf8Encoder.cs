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
            EncoderChain<Utf8TextEncoder, EncodingTerminal> resEncoder1 = new EncoderChain<Utf8TextEncoder, EncodingTerminal>();
            EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>> resEncoder2 = new EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>(resEncoder1);
            EncoderChain<AesCipher, EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>> resEncoder3 = new EncoderChain<AesCipher, EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>>(resEncoder2);
            SetInnerEncoder(resEncoder3);
        }

        public Base64AesGzipUtf8Encoder(System.Text.Encoding encoding)
        {
            Utf8TextEncoder encoding1 = new Utf8TextEncoder(encoding);
            EncoderChain<Utf8TextEncoder, EncodingTerminal> resEncoder1 = new EncoderChain<Utf8TextEncoder, EncodingTerminal>(encoding1);
            EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>> resEncoder2 = new EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>(resEncoder1);
            EncoderChain<AesCipher, EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>> resEncoder3 = new EncoderChain<AesCipher, EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>>(resEncoder2);
            SetInnerEncoder(resEncoder3);
        }

        public override EncodingStep CreateNext()
        {
            return new AesGzipStep();
        }
    }
}
