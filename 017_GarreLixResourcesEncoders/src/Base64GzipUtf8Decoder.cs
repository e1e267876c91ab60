/*
 * Builds a decoder whose type nests Base64Decoder, GzipCodec and Utf8Decoder before the terminal.
 * Each constructor creates the text link, wraps it in the gzip link and passes that link to
 * SetInnerEncoder. CreateNext returns a shorter chain made of the gzip stage alone.
 */
using System.Text;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Base64 decompress string to a string
    /// </summary>
    public class Base64GzipUtf8Decoder : DecoderChain<Base64Decoder, DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>>
    {
        public Base64GzipUtf8Decoder()
        {
            DecoderChain<Utf8Decoder, EncodingTerminal> utf8Chain = new DecoderChain<Utf8Decoder, EncodingTerminal>();
            DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>> gzipChain = new DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>(utf8Chain);
            SetInnerEncoder(gzipChain);
        }

        /// <summary>
        /// The encoding is given only to the Utf8Decoder in the innermost link.
        /// </summary>
        public Base64GzipUtf8Decoder(System.Text.Encoding encoding)
        {
            Utf8Decoder textDecoder = new Utf8Decoder(encoding);
            DecoderChain<Utf8Decoder, EncodingTerminal> utf8Chain = new DecoderChain<Utf8Decoder, EncodingTerminal>(textDecoder);
            DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>> gzipChain = new DecoderChain<GzipCodec, DecoderChain<Utf8Decoder, EncodingTerminal>>(utf8Chain);
            SetInnerEncoder(gzipChain);
        }

        /// <summary>
        /// Returns a new GzipDecodeStep, which nests just GzipCodec and the terminal.
        /// </summary>
        public override EncodingStep CreateNext()
        {
            return new GzipDecodeStep();
        }
    }
}
