/*
 * Declares encoder contracts: IEncoder converts between string and byte forms in both directions
 * under an EncryptionKey, reporting success through a bool, and IEncoderChain extends it with
 * ordered descriptors and a direction.
 */
using System.Collections.Generic;
using System.Text;
using GarreLix.Resources.Shared;

namespace GarreLix.Resources.Encoders
{
    public enum EncodingDirection
    {
        Encoding,
        Decoding,
        Both
    }

    public enum DataFormat
    {
        Text,
        Binary,
        Unknown
    }

    /// <summary>
    /// Because it inherits IEncoder, a chain can be passed wherever a single encoder is expected;
    /// Next returns another IEncoderChain and Inner exposes a plain IEncoder.
    /// </summary>
    public interface IEncoderChain : IEncoder
    {
        List<EncoderDescriptor> Chain { get; }
        EncodingDirection Direction { get; }

        IEncoderChain Next();
        IEncoder Inner { get; }
    }

    public interface IEncoder
    {
        /// <summary>
        /// Four Encode and four Decode overloads cover every pairing of string and byte[] input and
        /// output; check the bool before using the out value.
        /// </summary>
        bool Encode(EncryptionKey key, string text, out string encoded);
        bool Encode(EncryptionKey key, string text, out byte[] encoded);
        bool Encode(EncryptionKey key, byte[] data, out string encoded);
        bool Encode(EncryptionKey key, byte[] data, out byte[] encoded);

        bool Decode(EncryptionKey key, string encoded, out string text);
        bool Decode(EncryptionKey key, byte[] encoded, out string text);
        bool Decode(EncryptionKey key, string encoded, out byte[] data);
        bool Decode(EncryptionKey key, byte[] encoded, out byte[] data);

        string ID { get; }
        bool Enabled { get; set; }
        EncoderDescriptor Descriptor { get; }
        DataFormat InputFormat { get; }
        DataFormat OutputFormat { get; }
    }
}
