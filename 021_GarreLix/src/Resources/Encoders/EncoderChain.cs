/*
 * Builds an encoding pipeline in which an optional inner chained encoder runs first and the
 * wrapped transformer of type T runs on its output. The chain's input format comes from the
 * innermost link and its output format from the transformer, so compatibility between adjacent
 * links is checked whenever either side is assigned. Each Encode overload uses the transformer's
 * input format to choose which inner overload to call, then hands that intermediate text or bytes
 * to the transformer. IDs and reversible option sets are collected from the inner links outward,
 * and every Decode call throws.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Text or byte encoding transformation. Can be standalone or be based on
    /// another type or transformation (a.k.a. chaining).
    /// </summary>
    public class EncoderChain<T, C> : EncoderWrapper<T, C>
        where T : class, IEncoder, new()
        where C : class, IChainedEncoder
    {
        /// <summary>
        /// The outermost step of the chain. It stays null after the parameterless or chain-only
        /// constructor until Inner is assigned, and the formats, ID and Encode all dereference it.
        /// </summary>
        protected T transformer;

        public override CodecDirection Direction { get { return CodecDirection.Encoding; } }
        public override DataFormat InputFormat { get
        {
            // With no inner link the chain accepts whatever the transformer accepts; otherwise
            // input enters at the inner link, which recurses to the innermost one.
            if (InnerEncoder == null) return transformer.InputFormat;
            return InnerEncoder.InputFormat; //enter the chain
        } }
        public override DataFormat OutputFormat { get
        {
            return transformer.OutputFormat;
        } }


        /// <summary>
        /// Returns the idetifier token for the this transformation, including any underlying
        /// chain component token.
        /// </summary>
        public override string ID { get
        {
            // Inner IDs come first, joined by '|': an inner ID "x|a" and a transformer ID "b" give
            // "x|a|b".
            string id = "";
            if (InnerEncoder != null) id = InnerEncoder.ID + "|";
            id += transformer.ID;
            return id;
        } }

        /// <summary>
        /// Text in, text out. When an inner link exists, the transformer's input format decides
        /// whether that link must produce text or bytes; any inner failure yields null and false
        /// without running the transformer.
        /// </summary>
        public override bool Encode(CipherKey key, string text, out string result)
        {
            if (InnerEncoder != null)
            {
                byte[] base64;
                switch (transformer.InputFormat)
                {
                    case DataFormat.Text:
                        // The inner output replaces text, and the break lets the shared final call
                        // feed it to the transformer.
                        if (!InnerEncoder.Encode(key, text, out text))
                        {
                            result = null;
                            return false;
                        }
                        break;
                    case DataFormat.Binary:
                        if (!InnerEncoder.Encode(key, text, out base64))
                        {
                            result = null;
                            return false;
                        }
                        return transformer.Encode(key, base64, out result);
                    // Formats other than Text and Binary are not handled and report failure.
                    default:
                        result = null;
                        return false;
                }
            }

            return transformer.Encode(key, text, out result);
        }

        /// <summary>
        /// Text in, bytes out. The dispatch matches the text-to-text overload, but every successful
        /// path returns directly from inside the switch.
        /// </summary>
        public override bool Encode(CipherKey key, string text, out byte[] result)
        {
            if (InnerEncoder != null)
            {
                byte[] base64;
                switch (transformer.InputFormat)
                {
                    case DataFormat.Text:

                        //1. process the chain
                        if (!InnerEncoder.Encode(key, text, out text))
                        {
                            result = null;
                            return false;
                        }
                        return transformer.Encode(key, text, out result);
                    case DataFormat.Binary:

                        //1. process the chain
                        if (!InnerEncoder.Encode(key, text, out base64))
                        {
                            result = null;
                            return false;
                        }

                        //2. process us
                        return transformer.Encode(key, base64, out result);
                    default:
                        result = null;
                        return false;
                }
            }

            return transformer.Encode(key, text, out result);
        }

        /// <summary>
        /// Bytes in, text out. The inner link turns the bytes into text or into new bytes,
        /// depending on what the transformer takes, and the Binary case reuses data for the
        /// intermediate bytes.
        /// </summary>
        public override bool Encode(CipherKey key, byte[] data, out string result)
        {
            if (InnerEncoder != null)
            {
                string text;
                switch (transformer.InputFormat)
                {
                    case DataFormat.Text:

                        //1. process the chain
                        if (!InnerEncoder.Encode(key, data, out text))
                        {
                            result = null;
                            return false;
                        }

                        //2. process us
                        return transformer.Encode(key, text, out result);

                    case DataFormat.Binary:

                        //1. process the chain
                        if (!InnerEncoder.Encode(key, data, out data))
                        {
                            result = null;
                            return false;
                        }

                        //2. process us
                        return transformer.Encode(key, data, out result);

                    default:
                        result = null;
                        return false;
                }
            }

            return transformer.Encode(key, data, out result);
        }


        public override bool Encode(CipherKey key, byte[] data, out byte[] result)
        {
            if (InnerEncoder != null)
            {
                string text;
                switch (transformer.InputFormat)
                {
                    case DataFormat.Text:

                        //1. process the chain
                        if (!InnerEncoder.Encode(key, data, out text))
                        {
                            result = null;
                            return false;
                        }

                        //2. process us
                        return transformer.Encode(key, text, out result);

                    case DataFormat.Binary:

                        //1. process the chain
                        if (!InnerEncoder.Encode(key, data, out data))
                        {
                            result = null;
                            return false;
                        }

                        //2. process us
                        return transformer.Encode(key, data, out result);

                    default:
                        result = null;
                        return false;
                }
            }

            return transformer.Encode(key, data, out result);
        }


        /// <summary>
        /// Reading returns the transformer. Assigning replaces it and, if an inner link exists,
        /// checks that the new transformer takes the format that link produces.
        /// </summary>
        public override IEncoder Inner
        {
            get
            {
                return transformer;
            }
            set
            {
                // A value that is not a T becomes null here.
                transformer = value as T;
                if (InnerEncoder != null)
                {
                    if (transformer.InputFormat != InnerEncoder.OutputFormat)
                    {
                        throw new Exception("The current type: <" + value.GetType().FullName + "> is incompatible with the existing chain: " + InnerEncoder.GetType() + ">");
                    }

                    // Runs only when Direction reports Decoding, which this class's own Direction
                    // never does.
                    if (Direction == CodecDirection.Decoding && transformer.OutputFormat != InnerEncoder.Inner.InputFormat)
                    {
                        throw new Exception("The current type: <" + value.GetType().FullName + "> is incompatible with the existing chain: " + InnerEncoder.GetType().FullName + ">");
                    }
                }
            }
        }


        public EncoderChain() { }

        public EncoderChain(T encoder)
        {
            transformer = encoder;
        }


        /// <summary>
        /// The transformer is still null here, so the InnerEncoder setter applies only its
        /// direction check; Inner must be assigned before the chain is used.
        /// </summary>
        public EncoderChain(C chain)
        {
            InnerEncoder = chain;
        }

        public EncoderChain(T encoder, C chain)
        {
            transformer = encoder;
            // Compares against the output format of the chain's own transformer. The InnerEncoder
            // setter then also checks chain.OutputFormat and the direction.
            if (transformer.InputFormat != chain.Inner.OutputFormat)
            {
                throw new Exception("The current chain: <" + chain.GetType().FullName + "> is incompatible with the transformer: " + encoder.GetType().FullName + ">");
            }
            InnerEncoder = chain;
        }

        /// <summary>
        /// Options are gathered from the innermost link outward and end with this transformer's
        /// Options. A non-reversible transformer yields an empty list even when inner links have
        /// entries.
        /// </summary>
        public override List<EncodedValue> Encoders
        {
            get
            {
                if (transformer.IsReversible)
                {
                    var list = new List<EncodedValue>();
                    if (InnerEncoder != null)
                        list.AddRange(InnerEncoder.Encoders.ToArray());

                    list.Add(transformer.Options);
                    return list;
                }
                return new List<EncodedValue>();
            }
        }

        /// <summary>
        /// Holds encoding artifacts for the user to utilize.
        /// </summary>
        public override EncodedValue Options
        {
            // The chain itself contributes no options; its links' options are exposed through
            // Encoders.
            get { return null; }
        }
        private C innerEncoder = null;
        protected override C InnerEncoder
        {
            get
            {
                return innerEncoder;
            }
            // Null is accepted and removes the inner link. A non-null value must produce the
            // transformer's input format (when a transformer is set) and run in the same
            // direction, or an exception is thrown before anything is stored.
            set
            {
                if (value != null)
                {
                    if (transformer != null && transformer.InputFormat != value.OutputFormat)
                    {
                        throw new Exception("The current chain: <" + value.GetType().FullName + "> is incompatible with the existing transformer: " + transformer.GetType().FullName + ">");
                    }

                    if (value.Direction != Direction)
                    {
                        throw new Exception("The current chain: <" + GetType().FullName + "> is incompatible with the extension: " + value.GetType().FullName + ">");
                    }
                }

                innerEncoder = value;
            }
        }

        /// <summary>
        /// An encoder chain only encodes; the decoder chains run the other direction.
        /// </summary>
        public override bool Decode(CipherKey key, string encoded, out string text) { throw new NotSupportedException(); }
        public override bool Decode(CipherKey key, byte[] encoded, out string text) { throw new NotSupportedException(); }
        public override bool Decode(CipherKey key, string encoded, out byte[] data) { throw new NotSupportedException(); }
        public override bool Decode(CipherKey key, byte[] encoded, out byte[] data) { throw new NotSupportedException(); }

        public override IChainedEncoder Clone()
        {
            // MemberwiseClone is shallow, so the copy shares its transformer and inner link
            // objects with the original.
            return (IChainedEncoder)MemberwiseClone();
        }
    }
}
