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
            DecoderChain<GzipCodec, EncodingTerminal> resEncoder1 = new DecoderChain<GzipCodec, EncodingTerminal>();
            SetInnerEncoder(resEncoder1);
        }
    }
}
