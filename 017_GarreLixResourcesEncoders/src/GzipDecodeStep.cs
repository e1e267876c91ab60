namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// GZIP decompression step
    /// </summary>
    public class GzipDecodeStep : DecoderChain<GzipCodec, EncodingTerminal>
    {
        /// <summary>
        /// There is no inner stage. Decompressed bytes go straight to the terminal.
        /// </summary>
        public GzipDecodeStep()
        {
        }
    }
}
