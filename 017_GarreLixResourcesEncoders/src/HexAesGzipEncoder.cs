namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Compress byte[], use AES to encrypt data and then convert it to HEX string
    /// </summary>
    public class HexAesGzipEncoder : EncoderChain<HexEncoder, EncoderChain<AesCipher, EncoderChain<GzipCodec, EncodingTerminal>>>
    {
        /// <summary>
        /// GZIP is wrapped by AES, which is wrapped by HEX. Decode with HexAesGzipDecoder and the
        /// same SecretKey.
        /// </summary>
        public HexAesGzipEncoder()
        {
            EncoderChain<GzipCodec, EncodingTerminal> gzipChain = new EncoderChain<GzipCodec, EncodingTerminal>();
            EncoderChain<AesCipher, EncoderChain<GzipCodec, EncodingTerminal>> aesChain = new EncoderChain<AesCipher, EncoderChain<GzipCodec, EncodingTerminal>>(gzipChain);
            SetInnerEncoder(aesChain);
        }
    }
}
