using System;
using System.Text;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Convert a string to byte[] and compress it with GZIP
    /// </summary>
    public class GzipUtf8Encoder : EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>
    {
        public GzipUtf8Encoder()
        {
            EncoderChain<Utf8TextEncoder, EncodingTerminal> resEncoder1 = new EncoderChain<Utf8TextEncoder, EncodingTerminal>();
            SetInnerEncoder(resEncoder1);
        }

        public GzipUtf8Encoder(System.Text.Encoding encoding)
        {
            Utf8TextEncoder encoding1 = new Utf8TextEncoder(encoding);
            EncoderChain<Utf8TextEncoder, EncodingTerminal> resEncoder1 = new EncoderChain<Utf8TextEncoder, EncodingTerminal>(encoding1);
            SetInnerEncoder(resEncoder1);
        }
    }
}
