/*
 * Builds an encoder whose type nests Base64Encoder, GzipCodec and Utf8TextEncoder before the
 * terminal. Each constructor creates the text link, wraps it in the gzip link and passes that link
 * to SetInnerEncoder. CreateNext returns a chain made of the gzip stage alone.
 */
using System.Text;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Compress a string into Base64 string (from byte[])
    /// </summary>
    public class Base64GzipUtf8Encoder : EncoderChain<Base64Encoder, EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>>
    {
        public Base64GzipUtf8Encoder()
        {
            EncoderChain<Utf8TextEncoder, EncodingTerminal> utf8Chain = new EncoderChain<Utf8TextEncoder, EncodingTerminal>();
            EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>> gzipChain = new EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>(utf8Chain);
            SetInnerEncoder(gzipChain);
        }

        /// <summary>
        /// The encoding goes only to the Utf8TextEncoder in the innermost link.
        /// </summary>
        public Base64GzipUtf8Encoder(System.Text.Encoding encoding)
        {
            Utf8TextEncoder textEncoder = new Utf8TextEncoder(encoding);
            EncoderChain<Utf8TextEncoder, EncodingTerminal> utf8Chain = new EncoderChain<Utf8TextEncoder, EncodingTerminal>(textEncoder);
            EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>> gzipChain = new EncoderChain<GzipCodec, EncoderChain<Utf8TextEncoder, EncodingTerminal>>(utf8Chain);
            SetInnerEncoder(gzipChain);
        }

        /// <summary>
        /// Returns a new GzipStep, which nests just GzipCodec and the terminal.
        /// </summary>
        public override EncodingStep CreateNext()
        {
            return new GzipStep();
        }
    }
}
