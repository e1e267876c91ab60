namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// compress byte[] into byte[] and then encrypt it into byte[] again
    /// </summary>
    public class AesGzipStep : EncoderChain<AesCipher, EncoderChain<GzipCodec, EncodingTerminal>>
    {
        /// <summary>
        /// This mirrors AesGzipDecodeStep. Its output decodes with that step and the same
        /// SecretKey.
        /// </summary>
        public AesGzipStep()
        {
            EncoderChain<GzipCodec, EncodingTerminal> gzipChain = new EncoderChain<GzipCodec, EncodingTerminal>();
            SetInnerEncoder(gzipChain);
        }
    }
}
