namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Compress byte[], use AES to encrypt data and then convert it to Base64 string
    /// </summary>
    public class Base64AesGzipEncoder : EncoderChain<Base64Encoder, EncoderChain<AesCipher, EncoderChain<GzipCodec, EncodingTerminal>>>
    {
        /// <summary>
        /// Built inside out: GZIP wrapped by AES, wrapped by Base64. Decode with
        /// Base64AesGzipDecoder and the same SecretKey.
        /// </summary>
        public Base64AesGzipEncoder()
        {
            EncoderChain<GzipCodec, EncodingTerminal> gzipChain = new EncoderChain<GzipCodec, EncodingTerminal>();
            EncoderChain<AesCipher, EncoderChain<GzipCodec, EncodingTerminal>> aesChain = new EncoderChain<AesCipher, EncoderChain<GzipCodec, EncodingTerminal>>(gzipChain);
            SetInnerEncoder(aesChain);
        }
    }
}
