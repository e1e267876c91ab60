namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Use AES to decrypt byte[] and then decompress it
    /// </summary>
    public class AesGzipDecodeStep : DecoderChain<AesCipher, DecoderChain<GzipCodec, EncodingTerminal>>
    {
        /// <summary>
        /// Only the inner GZIP chain is built here. AES is this class's own outer stage.
        /// </summary>
        public AesGzipDecodeStep()
        {
            DecoderChain<GzipCodec, EncodingTerminal> gzipChain = new DecoderChain<GzipCodec, EncodingTerminal>();
            SetInnerEncoder(gzipChain);
        }
    }
}
