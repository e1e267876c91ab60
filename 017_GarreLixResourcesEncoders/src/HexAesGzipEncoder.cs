namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Compress byte[], use AES to encrypt data and then convert it to HEX string
    /// </summary>
    public class HexAesGzipEncoder : EncoderChain<HexEncoder, EncoderChain<AesCipher, EncoderChain<GzipCodec, EncodingTerminal>>>
    {
        public HexAesGzipEncoder()
        {
            EncoderChain<GzipCodec, EncodingTerminal> resEncoder1 = new EncoderChain<GzipCodec, EncodingTerminal>();
            EncoderChain<AesCipher, EncoderChain<GzipCodec, EncodingTerminal>> resEncoder2 = new EncoderChain<AesCipher, EncoderChain<GzipCodec, EncodingTerminal>>(resEncoder1);
            SetInnerEncoder(resEncoder2);
        }
    }
}
