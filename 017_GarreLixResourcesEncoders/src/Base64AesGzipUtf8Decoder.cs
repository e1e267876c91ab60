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
            DecoderChain<Utf8Decoder, EncodingTerminal> resEncoder1 = new DecoderChain<Utf8Decoder, EncodingTerminal>();
            DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>> resEncoder2 = new DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>(resEncoder1);
            DecoderChain<AesCipher, DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>> resEncoder3 = new DecoderChain<AesCipher, DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>>(resEncoder2);
            SetInnerEncoder(resEncoder3);
        }

        public Base64AesGzipUtf8Decoder(System.Text.Encoding encoding)
        {
            Utf8Decoder encoding1 = new Utf8Decoder(encoding);
            DecoderChain<Utf8Decoder, EncodingTerminal> resEncoder1 = new DecoderChain<Utf8Decoder, EncodingTerminal>(encoding1);
            DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>> resEncoder2 = new DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>(resEncoder1);
            DecoderChain<AesCipher, DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>> resEncoder3 = new DecoderChain<AesCipher, DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>>(resEncoder2);
            SetInnerEncoder(resEncoder3);
        }

        public override EncodingStep CreateNext()
        {
            return new AesGzipDecodeStep();
        }
    }
}
