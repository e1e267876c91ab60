namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// GZIP compression step
    /// </summary>
    public class GzipStep : EncoderChain<GzipCodec, EncodingTerminal>
    {
        /// <summary>
        /// This is a single-stage chain, and its output decodes with GzipDecodeStep.
        /// </summary>
        public GzipStep()
        {
        }
    }
}
