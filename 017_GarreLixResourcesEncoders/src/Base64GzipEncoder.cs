namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Compress byte[] data and convert it to Base64 string
    /// </summary>
    public class Base64GzipEncoder : EncoderChain<Base64Encoder, EncoderChain<GzipCodec, EncodingTerminal>>
    {
        /// <summary>
        /// GZIP is the inner stage. Neither stage reads the key. Pair this with Base64GzipDecoder.
        /// </summary>
        public Base64GzipEncoder()
        {
            EncoderChain<GzipCodec, EncodingTerminal> gzipChain = new EncoderChain<GzipCodec, EncodingTerminal>();
            SetInnerEncoder(gzipChain);
        }
    }
}
