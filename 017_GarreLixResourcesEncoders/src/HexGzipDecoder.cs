using System;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Convert a HEX string to byte[] and decompress it
    /// </summary>
    public class HexGzipDecoder : DecoderChain<HexDecoder, DecoderChain<GzipCodec, EncodingTerminal>>
    {
        public HexGzipDecoder()
        {
            DecoderChain<GzipCodec, EncodingTerminal> gzipChain = new DecoderChain<GzipCodec, EncodingTerminal>();
            SetInnerEncoder(gzipChain);
        }
    }
}
