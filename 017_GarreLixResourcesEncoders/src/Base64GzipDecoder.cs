using System;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Convert a Base64 string to byte[] and decompress it
    /// </summary>
    public class Base64GzipDecoder : DecoderChain<Base64Decoder, DecoderChain<GzipCodec, EncodingTerminal>>
    {
        /// <summary>
        /// Base64 is removed first, then the inner GZIP stage restores the bytes.
        /// </summary>
        public Base64GzipDecoder()
        {
            DecoderChain<GzipCodec, EncodingTerminal> gzipChain = new DecoderChain<GzipCodec, EncodingTerminal>();
            SetInnerEncoder(gzipChain);
        }
    }
}
