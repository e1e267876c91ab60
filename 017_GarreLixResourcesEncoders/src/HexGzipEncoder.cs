namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Compress byte[] data and convert it to HEX string
    /// </summary>
    public class HexGzipEncoder : EncoderChain<HexEncoder, EncoderChain<GzipCodec, EncodingTerminal>>
    {
        public HexGzipEncoder()
        {
            EncoderChain<GzipCodec, EncodingTerminal> gzipChain = new EncoderChain<GzipCodec, EncodingTerminal>();
            SetInnerEncoder(gzipChain);
        }
    }
}
