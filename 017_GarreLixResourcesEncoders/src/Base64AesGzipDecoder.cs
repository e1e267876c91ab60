namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Base64 string to byte[], use AES to decrypt data and then decompress it
    /// </summary>
    public class Base64AesGzipDecoder : DecoderChain<Base64Decoder, DecoderChain<AesCipher, DecoderChain<GzipCodec, EncodingTerminal>>>
    {
        /// <summary>
        /// The stages are built innermost first: GZIP, then AES around it, with Base64 as this
        /// outer stage. AES needs a SecretKey.
        /// </summary>
        public Base64AesGzipDecoder()
        {
            DecoderChain<GzipCodec, EncodingTerminal> gzipChain = new DecoderChain<GzipCodec, EncodingTerminal>();
            DecoderChain<AesCipher, DecoderChain<GzipCodec, EncodingTerminal>> aesChain = new DecoderChain<AesCipher, DecoderChain<GzipCodec, EncodingTerminal>>(gzipChain);
            SetInnerEncoder(aesChain);
        }
    }
}
