namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// HEX string to byte[], use AES to decrypt data and then decompress it
    /// </summary>
    public class HexAesGzipDecoder : DecoderChain<HexDecoder, DecoderChain<AesCipher, DecoderChain<GzipCodec, EncodingTerminal>>>
    {
        /// <summary>
        /// Built inside out: GZIP inside AES inside this HEX stage. AES needs a SecretKey.
        /// </summary>
        public HexAesGzipDecoder()
        {
            DecoderChain<GzipCodec, EncodingTerminal> gzipChain = new DecoderChain<GzipCodec, EncodingTerminal>();
            DecoderChain<AesCipher, DecoderChain<GzipCodec, EncodingTerminal>> aesChain = new DecoderChain<AesCipher, DecoderChain<GzipCodec, EncodingTerminal>>(gzipChain);
            SetInnerEncoder(aesChain);
        }
    }
}
